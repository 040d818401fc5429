/*
 * A user control that lets the user pick an IES photometric file from a folder, shows its key
 * figures and horizontal angle planes, and writes the choice back to an Inventor component
 * occurrence. The file combo box drives the flow: changing it loads the file, fills the labels and
 * the plane list, draws the graph for the first plane and, outside initialisation, saves through
 * SaveValues. Two flags gate saving: bInitializingValues blocks it while constructors, SetSource
 * or FillControls fill the controls, and bCheckingItems stops per-item saves while code checks
 * planes in bulk. The Face button lets the user pick a face, builds a transform from it and passes
 * position and Euler angles to the parent form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ralneDex.IES;
using ralneDex.Templates;
using System.Drawing;
using System.Data;
using ralneDex.Classes.Interfaces;

namespace ralneDex
{
    public partial class FX64_IESLightSource : UserControl
        , FX64_IControlParameters
        , FX64_IPresentationStyle
        , FX64_ILightSourceControl
        , FX64_ILocalizable
    {
        public bool bSettingValues { get; set; } = false;
        /// <summary>
        /// Indices of the checked horizontal-angle planes, as CheckedIndices lists them. The setter
        /// unchecks every item, then checks each given index, and an index beyond the item count
        /// throws. It sets bCheckingItems first so lvwHorAngles_ItemChecked does not save for each
        /// change, and it leaves the flag set.
        /// </summary>
        public int[] SelectedPlanes
        {
            get
            {
                return lvwHorAngles.CheckedIndices.OfType<int>().ToArray();
            }
            set
            {
                bCheckingItems = true;
                foreach (ListViewItem item in lvwHorAngles.Items)
                {
                    item.Checked = false;
                }
                for (int i = 0; i < value.Length; i++)
                {
                    lvwHorAngles.Items[value[i]].Checked = true;
                }
            }
        }
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        /// <summary>
        /// Holds the IES folder setting, which GetIESFiles and the folder button read and save; the
        /// file-change handler and PrepareValues read a fresh AppSettings instead.
        /// </summary>
        private AppSettings mySettings = new AppSettings();
        private FX64_IES currentIESFile = null;
        /// <summary>
        /// While true, checkbox changes in the plane list do not call SaveValues. Bulk operations
        /// set it, and a mouse press on the list clears it so the user's own clicks do save. It
        /// starts true, so no check change saves until the list is first clicked or a bulk action
        /// finishes.
        /// </summary>
        private bool bCheckingItems = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public FX64_IESLightSource()
        {
            // Set before GetIESFiles runs, because selecting the first file raises the file-change
            // handler, which must not call SaveValues during construction.
            bInitializingValues = true;
            this.InitializeComponent();
            InitializeLanguage();
            this.SetStyleToControl();
            FillSpectrumComboBox();
            GetIESFiles();
            bInitializingValues = false;
        }
        public FX64_IESLightSource(Inventor.ComponentOccurrence Data) : this()
        {
            // Set again because the chained constructor clears the flag at its end; without it,
            // the ray count or file selection that FillControls sets could save a half-filled
            // state back to the occurrence.
            bInitializingValues = true;
            // The parameterless constructor runs InitializeComponent and fills the file list before
            // FillControls uses the controls.
            SelectedLightSource = new FX64_LightSourceIES(Data);
            FillControls(SelectedLightSource);
            bInitializingValues = false;
        }
        /// <summary>
        /// Sets the light source of this control from the given component occurrence
        /// and fills the controls with its data.
        /// </summary>
        /// <param name="Data">ComponentOccurrence inside the ActiveDocument</param>
        public void SetSource(Inventor.ComponentOccurrence Data)
        {
            // Same pattern as the constructor: the flag suppresses saves while FillControls pushes
            // the occurrence's stored values into the controls.
            bInitializingValues = true;
            SelectedLightSource = new FX64_LightSourceIES(Data);
            FillControls(SelectedLightSource);
            bInitializingValues = false;
        }
        private void GetIESFiles()
        {
            try
            {
                string path;
                // Falls back to the Data\IES folder under FX64_Utility.SystemFolder when the
                // configured folder is missing or holds no files. The fallback is stored only when
                // it exists and is not empty; otherwise the configured path is kept.
                if (!System.IO.Directory.Exists(mySettings.Settings.IESFolder) ||
                    System.IO.Directory.GetFiles(mySettings.Settings.IESFolder).Length == 0)
                {
                    path = System.IO.Path.Combine(FX64_Utility.SystemFolder, "Data\\IES");
                    if (System.IO.Directory.Exists(path) &&
                        System.IO.Directory.GetFiles(path).Length > 0)
                    {
                        mySettings.Settings.IESFolder = path;
                        mySettings.Save();
                    }
                }

                // The list is cleared before the folder is read, so if GetFiles throws, for
                // example because the folder still does not exist, the catch below leaves the list
                // empty.
                cmbSelectedIESFiles.Items.Clear();
                string[] allFiles = System.IO.Directory.GetFiles(mySettings.Settings.IESFolder);
                foreach (var item in allFiles)
                {
                    // Matches any full path ending in "ies" regardless of case, so "lamp.IES" is
                    // listed as "lamp". Entries are stored without folder or extension, and the
                    // file-change handler rebuilds the path by appending ".ies".
                    if (item.ToLower().EndsWith("ies"))
                    {
                        cmbSelectedIESFiles.Items.Add(System.IO.Path.GetFileNameWithoutExtension(item));
                    }
                }

                // Selecting the first entry raises SelectedIndexChanged, which loads that file and
                // fills the labels and the plane list.
                if (cmbSelectedIESFiles.Items.Count > 0) cmbSelectedIESFiles.SelectedIndex = 0;
            }
            catch
            {
            }

        }

        private void cmdIESFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = "Please select folder with IES files...";
            // The dialog opens at the current folder. After OK, GetIESFiles may still replace the
            // choice with the default folder if the chosen one has no files.
            fb.SelectedPath = mySettings.Settings.IESFolder;
            if (fb.ShowDialog() == DialogResult.OK)
            {
                mySettings.Settings.IESFolder = fb.SelectedPath;
                mySettings.Save();

                GetIESFiles();
            }



        }

        private void cmdEdit_Click(object sender, EventArgs e)
        {

            

        }

        #region Spectrum Handling
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public OpticData.FX64_Spectrum SelectedSpectrum
        {
            get
            {
                // Always built from the global single wavelength, so 550 gives a spectrum labelled
                // "550 nm". A new object is returned on each read, and the setter discards what it
                // is given, so SaveValues stores this value whatever the combo box shows.
                return new OpticData.FX64_Spectrum(
                     FX64_Utility.LambdaSpectApplication.GeneralSettings.SingleWavelength,
                     FX64_Utility.LambdaSpectApplication.GeneralSettings.SingleWavelength.ToString() + " nm");
            }
            set
            {
            }
        }
        private OpticData.FX64_Spectrum _selectedSpectrum = null;
        private void SetSpectrum()
        {
            _selectedSpectrum = cmbSelectedSpectrum.SelectedItem as OpticData.FX64_Spectrum;
        }
        private void FX64_SpectrumSelector_SelectedSpectrumChanged(OpticData.FX64_Spectrum newSpectrum)
        {

        }

        /// <summary>
        /// Fills the spectrum combo box.
        /// </summary>
        public void FillSpectrumComboBox()
        {
            cmbSelectedSpectrum.Items.Clear();
            // Holds exactly one entry, built the same way as SelectedSpectrum, and selects it; the
            // designer disables this combo box, so the user cannot change it.
            cmbSelectedSpectrum.Items.Add(
                new OpticData.FX64_Spectrum(
                    FX64_Utility.LambdaSpectApplication.GeneralSettings.SingleWavelength,
                    FX64_Utility.LambdaSpectApplication.GeneralSettings.SingleWavelength.ToString() + " nm"));
            cmbSelectedSpectrum.SelectedIndex = 0;
        }
        #endregion

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                return _controlParameters;

            }
            set
            {
                _controlParameters = value;
            }
        }




        private void cmbSelectedSpectrum_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cmbSelectedIESFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The path is rebuilt from a freshly loaded AppSettings folder plus the displayed name
            // and ".ies".
            currentIESFile = new FX64_IES(System.IO.Path.Combine(new AppSettings().Settings.IESFolder, cmbSelectedIESFiles.Text + ".ies"));

            lblMultiplierValue.Text = currentIESFile.CandelaMultiplicator.ToString();

            // ThreeValues[2] is shown in watts, rounded to a whole number, so 35.6 gives "36 W".
            lblPowerValue.Text = Math.Round(currentIESFile.ThreeValues[2], 0).ToString() + " W";

            lblLampValue.Text = currentIESFile.StartLumen.ToString() + " lm";

            // Shows the photometric type's enum name with the substring "Type" removed.
            lblTypeValue.Text = currentIESFile.Photometric_Type.ToString().Replace("Type", "");

            // A StartLumen of -1 means there is no lamp lumen value, so no per-kilolumen figure is
            // computed and "N/A" is shown.
            if (currentIESFile.StartLumen != -1)
            {

                // Divides the highest candela over all planes and angles by the lamp's kilolumens
                // and rounds to one decimal: a peak of 500 cd with 2000 lm gives 500 / 2 = 250
                // cd/klm.
                lblMaxValue.Text = Math.Round(currentIESFile.CandelaValues.Select(values =>
                values.Max()).Max() / (currentIESFile.StartLumen / 1000d), 1).ToString() + " cd/klm";
            }
            else
            {
                lblMaxValue.Text = "N/A";
            }



            // Refills the plane list before saving, so SaveValues reads the new file's planes, all
            // of them unchecked.
            FillHorizontalAngles();
            if (!bInitializingValues)
            {
                SaveValues();
            }



            // Work axes are updated only when a light source with an occurrence exists and that
            // occurrence's definition is a PartComponentDefinition.
            if (SelectedLightSource != null)
            {
                if (SelectedLightSource.LightSourceOccurrence != null)
                {
                    if (SelectedLightSource.LightSourceOccurrence.Definition is Inventor.PartComponentDefinition)
                    {
                        frmIES.UpdateWorkAxes(currentIESFile, SelectedLightSource.LightSourceOccurrence);
                    }
                }
            }



        }



        private void FillHorizontalAngles()
        {
            // Every plane is added unchecked, and bCheckingItems is set so the new items do not
            // trigger saves. BeginUpdate comes after Clear and batches only the redrawing of the
            // additions.
            lvwHorAngles.Items.Clear();
            lvwHorAngles.BeginUpdate();
            bCheckingItems = true;
            double value;
            ListViewItem item;
            foreach (double number in currentIESFile.HorizontalAngles)
            {
                value = number;
                item = new ListViewItem(value.ToString());
                item.BackColor = Color.FromArgb(53, 54, 56);
                item.ForeColor = System.Drawing.SystemColors.Control;
                item.Checked = false;
                lvwHorAngles.Items.Add(item);

            }
            lvwHorAngles.EndUpdate();
            // Selects the first plane and draws it into picGraph; an empty angle list leaves the
            // graph untouched.
            if (lvwHorAngles.Items.Count > 0) lvwHorAngles.Items[0].Selected = true;
            if (lvwHorAngles.SelectedIndices.Count > 0) currentIESFile.DrawGraph(picGraph, lvwHorAngles.SelectedIndices[0]);
            this.Invalidate();
        }

        private void lvwHorAngles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Redraws the graph for the newly selected plane; with MultiSelect off there is at
            // most one selected item.
            if (lvwHorAngles.SelectedIndices.Count > 0) currentIESFile.DrawGraph(picGraph, lvwHorAngles.SelectedIndices[0]);
        }


        /// <summary>
        /// Gets or sets a value indicating whether to assign values to the controls
        /// or not.
        /// </summary>
        bool bInitializingValues = false;

        /// <summary>
        /// Gets or sets the selected light source
        /// </summary>
        public FX64_LightSourceIES SelectedLightSource
        {
            get
            {
                return selectedLightSource;
            }
            set
            {
                
                selectedLightSource = value;
            }
        }
        FX64_LightSourceIES selectedLightSource = null;
        /// <summary>
        /// Fills the controls with the data from the lightsource occurrence.
        /// </summary>
        /// <param name="SelectedLightSource">Inventor.ComponentOccurrence in ActiveDocument as FX64_LightSourceIES source</param>
        private void FillControls(FX64_LightSourceIES SelectedLightSource)
        {
            // The spectrum setter discards this value. The ray count may raise TextChanged, which
            // does not save here because the caller has set bInitializingValues.
            SelectedSpectrum = SelectedLightSource.LightBeam.InitialSpectrum;
            txtTotalRays.Value = SelectedLightSource.RayCount;
            try
            {
                // Finds the list entry equal to the stored file name without extension. Selecting
                // it raises the file-change handler, which loads the file and refills the planes
                // with none checked, so the stored planes are applied only afterwards. A missing
                // name or an out-of-range plane index ends in the empty catch.
                cmbSelectedIESFiles.SelectedItem = cmbSelectedIESFiles.Items.OfType<string>().FirstOrDefault(s => s.Equals(
                    System.IO.Path.GetFileNameWithoutExtension(SelectedLightSource.IESFile)));
                SelectedPlanes = SelectedLightSource.SelectedPlanes;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Saves the values to the selected light source data.
        /// </summary>
        private void SaveValues()
        {
            // Copies planes, file path, spectrum and ray count into the light source, then writes
            // the IES data and the source's own data onto the occurrence. Does nothing during
            // initialisation or when no source is set.
            if (!bInitializingValues)
            {
                if (SelectedLightSource != null)
                {
                    SelectedLightSource.SelectedPlanes = this.SelectedPlanes;
                    SelectedLightSource.IESFile = currentIESFile.FilePath;
                    SelectedLightSource.LightBeam.InitialSpectrum = this.SelectedSpectrum;
                    SelectedLightSource.RayCount = (long)this.txtTotalRays.Value;
                    // IgnoreSelectSetEvents is set only for the span of the two occurrence writes.
                    FX64_Utility.IgnoreSelectSetEvents = true;
                    FX64_LightSourceIES.SaveDataToOccurrence(
                        currentIESFile,
                        SelectedLightSource.LightSourceOccurrence, "FX64_IES_Data");
                    SelectedLightSource.SaveDataToOccurrence();

                    FX64_Utility.IgnoreSelectSetEvents = false;
                    // Flags the application that the light sources changed after each completed
                    // save.
                    FX64_Utility.LambdaSpectApplication.LightSourcesChanged = true;
                }
            }
        }
     
        private void chkLightDistribution_CheckedChanged(object sender, EventArgs e)
        {
            SaveValues();
        }

        private void cmdCheckAll_Click(object sender, EventArgs e)
        {
            // The flag keeps each item's ItemChecked event from saving; a single SaveValues call
            // follows once all items are checked.
            bCheckingItems = true;
            lvwHorAngles.BeginUpdate();
            foreach (ListViewItem item in lvwHorAngles.Items)
            {
                item.Checked = true;
            }
            lvwHorAngles.EndUpdate();
            bCheckingItems = false;
            SaveValues();
        }

        private void cmdUncheckAll_Click(object sender, EventArgs e)
        {
            // Same pattern as Check All: one save after every item is cleared.
            bCheckingItems = true;
            lvwHorAngles.BeginUpdate();

            foreach (ListViewItem item in lvwHorAngles.Items)
            {
                item.Checked = false;
            }
            lvwHorAngles.EndUpdate();
            bCheckingItems = false;
            SaveValues();
        }

        private void cmdCheckComplementary_Click(object sender, EventArgs e)
        {
            // Each checked angle maps to its opposite plane: angles from 0 up to but not including
            // 180 gain 180, and all others lose 180. For example, 30 gives 210 and 200 gives 20.
            // Items that are already checked stay checked.
            bCheckingItems = true;
            double value = 0;

            List<double> checkedValues = new List<double>();

            lvwHorAngles.BeginUpdate();
            foreach (ListViewItem item in lvwHorAngles.CheckedItems)
            {
                value = Convert.ToDouble(item.Text);
                if (value >= 0 && value < 180)
                {
                    checkedValues.Add(value + 180);
                }
                else
                {
                    checkedValues.Add(value - 180);
                }
            }


            ListViewItem[] items = lvwHorAngles.Items.OfType<ListViewItem>().ToArray();
            double target = 0;
            for (int i = 0; i < items.Length; i++)
            {
                // An item is checked only when its parsed text equals a target exactly, so the
                // target 210 matches only an item whose text parses to 210.
                target = Convert.ToDouble(items[i].Text);
                for (int j = 0; j < checkedValues.Count; j++)
                {
                    if (checkedValues[j] == target)
                    {
                        items[i].Checked = true;
                        break;
                    }
                }
            }


            lvwHorAngles.EndUpdate();

            bCheckingItems = false;
            SaveValues();
        }


        private void ctxSelections_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Complementary checking is offered only when the last listed angle exceeds 180; an
            // empty list, or one whose last angle is 180 or less, disables it.
            if (lvwHorAngles.Items.Count > 0 &&
                Convert.ToDouble(lvwHorAngles.Items[lvwHorAngles.Items.Count - 1].Text) > 180)
            {
                cmdCheckComplementary.Enabled = true;
            }
            else
            {
                cmdCheckComplementary.Enabled = false;
            }
        }

        private void lvwHorAngles_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Saves only for the user's checkbox clicks, because bulk code sets bCheckingItems and
            // initialisation sets bInitializingValues.
            if (!bCheckingItems && !bInitializingValues)
            {
                SaveValues();
            }
        }

        private void lvwHorAngles_MouseDown(object sender, MouseEventArgs e)
        {
            // A mouse press means the next check change comes from the user, so the bulk flag is
            // cleared to let lvwHorAngles_ItemChecked save.
            bCheckingItems = false;
        }

        /// <summary>
        /// Set the colors to the control (assuming that the form or the parent form has
        /// already the corresponding color scheme applied to it).
        /// </summary>
        public void SetStyleToControl()
        {
            // The dark style uses DarkBackground and any other style uses LightBackground, both
            // for this control and, through recursecontrols, for every nested child.
            Color foreColor = FX64_Utility.ForeColor;

            FX64_LambdaSpectApplication.eBackColorStyle backStyle =
                FX64_Utility.BackColorStyle;

            this.ForeColor = foreColor;
            if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }
            recursecontrols(this, foreColor, backStyle);

            // The context menu is not in the Controls tree, so it and its items are coloured
            // separately; the loop casts each item to ToolStripMenuItem, which all three items
            // are.
            ctxSelections.ForeColor = this.ForeColor;
            ctxSelections.BackColor = this.BackColor;
            foreach (ToolStripMenuItem item in ctxSelections.Items)
            {
                item.ForeColor = this.ForeColor;
                item.BackColor = this.BackColor;
            }
            this.Invalidate();
        }
        /// <summary>
        /// Recursively change the backcolor of the controls in the UserControl.
        /// </summary>
        /// <param name="parentControl"></param>
        /// <param name="foreColor"></param>
        /// <param name="backStyle"></param>
        private void recursecontrols(Control parentControl,
            Color foreColor, FX64_LambdaSpectApplication.eBackColorStyle backStyle)
        {
            // Goes depth first through every child; a control with no children has an empty
            // collection, so the recursion stops there.
            foreach (Control item in parentControl.Controls)
            {
                item.ForeColor = foreColor;
                if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    item.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    item.BackColor = FX64_Utility.LightBackground;
                }
                if (item.Controls != null)
                {
                    this.recursecontrols(item, foreColor, backStyle);
                }

            }
        }

        #region FX64_ILightSourceControl
        /// <summary>
        /// Gets the light source to edit in this object
        /// </summary>
        public FX64_ILightSource LightSource
        {
            get
            {
                // Exposes the edited source through the interface; it stays null until the
                // occurrence constructor or SetSource has run.
                return this.SelectedLightSource;
            }
        }
        #endregion


        #region Localization
        /// <summary>
        /// This method must be implemented for each base control type (UserControl, Form etc.)
        /// when derived from a class that implements <see cref="iLLumina.FX64_ILocalizable"/>.
        /// Initializes the language dependent content of a control.
        /// </summary>
        public void InitializeLanguage()
        {
            // Only the value "Deutsch" changes the texts, and any other language keeps the
            // designer's English labels. The value labels and the menu items are not translated.
            if (FX64_Utility.Language == "Deutsch")
            {
                this.label1.Text = "Spektrum";
                this.label5.Text = "Datei";
                this.lblLamp.Text = "Lampe";
                this.lblMulitplier.Text = "Multipl.";
                this.lblPower.Text = "Energie";
                this.lblType.Text = "Typ";
            }
        }
        #endregion

        public event ralneDex.Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;
        public void ResetToDefault()
        {

        }

        private void fX64_ButtonMiddle1_Click(object sender, EventArgs e)
        {
            PrepareValues();
        }

        private void PrepareValues()
        {
            // Dumps the file's candela table as a dense grid to IES.txt in the temp folder: one
            // line for each whole horizontal degree from 0 to 360, each holding 181
            // space-separated values for vertical degrees 0 to 180.
            FX64_IES ies = new FX64_IES(System.IO.Path.Combine(new AppSettings().Settings.IESFolder, cmbSelectedIESFiles.Text + ".ies"));
            // 361 x 181 = 65341 cells, all preset to -1, so angles absent from the file stay -1 in
            // the output.
            double[] outValues = new double[361 * 181];
            for (int i = 0; i <= 360; i++)
            {
                for (int j = 0; j <= 180; j++)
                {
                    outValues[j + 181 * i] = -1;
                }
            }


            for (int i = 0; i < ies.HorizontalAngles.Count; i++)
            {
                for (int j = 0; j < ies.VerticalAngles.Count; j++)
                {
                    // Maps a (vertical, horizontal) angle pair onto the flat 361 x 181 grid as
                    // vertical + 181 * horizontal, each truncated to int. Example: vertical 90 and
                    // horizontal 45 give index 90 + 8145 = 8235. Angles outside 0..180 vertical or
                    // 0..360 horizontal would land outside the array.
                    outValues[(int)ies.VerticalAngles[j] + 181 * (int)ies.HorizontalAngles[i]] = ies.CandelaValues[i][j];
                }
            }
            System.Text.StringBuilder str = new System.Text.StringBuilder();

            for (int i = 0; i <= 360; i++)
            {
                for (int j = 0; j <= 180; j++)
                {
                    str.Append(outValues[j + 181 * i].ToString());
                    str.Append(" ");
                }
                str.Append(Environment.NewLine);
            }

            // Overwrites any existing IES.txt in the temp folder.
            System.IO.File.WriteAllText(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "IES.txt"), str.ToString());
        }

        private void cmdAlign_MouseDown(object sender, MouseEventArgs e)
        {
            (FX64_Utility.InvApp.ActiveDocument as Inventor.Document).SelectSet.Clear();
            // The selection set is cleared first, then the user picks a part face; a pick that
            // returns null ends the method with nothing changed.
            FX64_InventorObjectSelection NewSelection = new FX64_InventorObjectSelection();

            Inventor.FaceProxy selectedFace = NewSelection.SelectInventorEntity<Inventor.FaceProxy>(
                Inventor.SelectionFilterEnum.kPartFaceFilter, FX64_InventorObjectSelection.EdgeEnum.Any);
            if (selectedFace == null) return;

            double[] arbitraryTransformation;
            // The face transform is loaded into an Inventor matrix, and the Euler angles for the
            // parent form are derived from that matrix.
            GetFaceTransformation(selectedFace, out arbitraryTransformation);
            Inventor.Matrix Matrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
            Matrix.PutMatrixData(ref arbitraryTransformation);
            Controls.EulerAngles Euler = new Controls.EulerAngles(Matrix, true);

            Controls.frmContentCenter LightSourceInsertGeneratorForm = ParentForm as Controls.frmContentCenter;
            // Indices 3, 7 and 11 hold the translation in the row-major 4 x 4 array, and they go
            // to the parent form, cast to frmContentCenter, together with the three Euler angles.
            LightSourceInsertGeneratorForm.SetTransformationControls(
                arbitraryTransformation[3], arbitraryTransformation[7], arbitraryTransformation[11],
                Euler.X1, Euler.Y1, Euler.Z1);
            // The occurrence is moved onto the face without adding constraints, but only when a
            // light source is set.
            if (this.SelectedLightSource != null)
            {
                this.SelectedLightSource.LightSourceOccurrence.SetTransformWithoutConstraints(Matrix);
            }
        }
        private static void GetFaceTransformation(Inventor.FaceProxy selectedFace, out double[] transformation)
        {

            // Builds a row-major 4 x 4 transform whose z axis is the face's plane normal and whose
            // origin is the face point at the middle of its parameter range.
            transformation = new double[16];
            Inventor.Plane plane = selectedFace.Geometry as Inventor.Plane;
            double[] origin = new double[3];
            double[] xVector = new double[3];
            double[] yVector = new double[3];
            double[] zVector = new double[3];
            plane.Normal.GetUnitVectorData(ref zVector);
            double[] param = new double[6];
            double[] PointsOnFace = new double[9];
            Inventor.Box2d Range = selectedFace.Evaluator.ParamRangeRect;
            // Three parameter pairs: the middle of the range, the minimum u at mid v, and mid u at
            // the minimum v. GetPointAtParam returns their model points as three consecutive xyz
            // triples.
            param[0] = (Range.MaxPoint.X + Range.MinPoint.X) / 2;
            param[1] = (Range.MaxPoint.Y + Range.MinPoint.Y) / 2;
            param[2] = Range.MinPoint.X;
            param[3] = (Range.MaxPoint.Y + Range.MinPoint.Y) / 2;
            param[4] = (Range.MaxPoint.X + Range.MinPoint.X) / 2;
            param[5] = Range.MinPoint.Y;
            selectedFace.Evaluator.GetPointAtParam(ref param, ref PointsOnFace);
            origin[0] = PointsOnFace[0];
            origin[1] = PointsOnFace[1];
            origin[2] = PointsOnFace[2];
            // x points from the minimum-u point to the middle point, and y points from the
            // minimum-v point to the middle point; both, and the normal, are then scaled to unit
            // length.
            xVector[0] = PointsOnFace[0] - PointsOnFace[3];
            xVector[1] = PointsOnFace[1] - PointsOnFace[4];
            xVector[2] = PointsOnFace[2] - PointsOnFace[5];
            yVector[0] = PointsOnFace[0] - PointsOnFace[6];
            yVector[1] = PointsOnFace[1] - PointsOnFace[7];
            yVector[2] = PointsOnFace[2] - PointsOnFace[8];
            xVector = FX64_Math.SetVectorLength(xVector, 1);
            yVector = FX64_Math.SetVectorLength(yVector, 1);
            zVector = FX64_Math.SetVectorLength(zVector, 1);
            // Layout: entries 0, 4 and 8 hold x; 1, 5 and 9 hold y; 2, 6 and 10 hold z; 3, 7 and
            // 11 hold the origin; 15 is 1, and 12 to 14 stay 0.
            transformation[3] = origin[0];
            transformation[7] = origin[1];
            transformation[11] = origin[2];
            transformation[0] = xVector[0];
            transformation[4] = xVector[1];
            transformation[8] = xVector[2];
            transformation[1] = yVector[0];
            transformation[5] = yVector[1];
            transformation[9] = yVector[2];
            transformation[2] = zVector[0];
            transformation[6] = zVector[1];
            transformation[10] = zVector[2];
            transformation[15] = 1;

        }

        private void txtTotalRays_TextChanged(object sender, EventArgs e)
        {
            // Saves only when the box holds a valid number, so partial typing is not written to
            // the occurrence.
            if(txtTotalRays.ValidNumber)
            SaveValues();
        }
    }
}
