/*
 * Edits an IES light source bound to an Inventor component occurrence. It lists the files ending
 * in "ies" in a configured folder, loads the chosen one, shows its lamp lumens, peak intensity,
 * power, multiplier and photometric type, and draws the distribution of the highlighted horizontal
 * plane. SaveValues writes the checked planes, file path, ray count and spectrum back into the
 * light source and the occurrence. Two flags control saving: bInitializingValues blocks it while
 * controls are filled from code, and bCheckingItems keeps check changes made by code from saving.
 * A face command moves the occurrence onto a picked planar face.
 */
using ralneDex.Classes.Interfaces;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ralneDex
{
    public partial class FX64_IESLightSource : UserControl, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILightSourceControl, FX64_ILocalizable
    {
        #region Event Handler

        public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;
        #endregion

        #region Private variables

        /// <summary>
        /// Exposed through ControlParameters, whose getter returns this same list instance, so a
        /// caller that edits it edits the control's state.
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter> ();

        /// <summary>
        /// Supplies the IES folder; cmdIESFolder_Click and the fallback in GetIESFiles change
        /// IESFolder and persist it with Save.
        /// </summary>
        private AppSettings mySettings = new AppSettings();

        /// <summary>
        /// The file most recently loaded by cmbSelectedIESFiles_SelectedIndexChanged;
        /// FillHorizontalAngles, the graph and SaveValues all read it, so it is null until a file
        /// has been selected.
        /// </summary>
        private IES.FX64_IES currentIESFile;

        private bool _bSettingValues = false;

        private OpticData.FX64_Spectrum _selectedSpectrum;

        /// <summary>
        /// True while the control is filled from code; the IES selection handler, SaveValues and
        /// ItemChecked skip saving while it is set, so loading a light source does not write it
        /// straight back.
        /// </summary>
        private bool bInitializingValues = false;

        /// <summary>
        /// Starts true and turns false only on a mouse press in the angle list, so check changes
        /// made by FillHorizontalAngles or SelectedPlanes do not save, while a user's click on a
        /// checkbox does.
        /// </summary>
        private bool bCheckingItems = true;

        private FX64_LightSourceIES _selectedLightSource;

        #endregion

        #region Construtor

    /// <summary>
    /// The flag is raised before InitializeComponent because GetIESFiles selects the first file,
    /// which fires the selection handler; that file is then loaded and drawn without calling
    /// SaveValues.
    /// </summary>
    public FX64_IESLightSource()
            : base()
        {
            bInitializingValues = true;

            InitializeComponent();

            InitializeLanguage();
      
            SetStyleToControl();

            FillSpectrumComboBox();
      
            GetIESFiles();


            bInitializingValues = false;
        }

     
        /// <summary>
        /// Runs the parameterless constructor first, then wraps the occurrence in a light source
        /// and loads its stored file, planes and ray count into the controls with saving blocked.
        /// </summary>
        public FX64_IESLightSource(Inventor.ComponentOccurrence Data)
            : this ()
        {
            bInitializingValues = true;

            SelectedLightSource = new FX64_LightSourceIES(Data);

            FillControls(SelectedLightSource);


            bInitializingValues = false;
        }

        #endregion

        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        /// <summary>
        /// Reuses the control for another occurrence; the file list is not read again, so the
        /// stored IES file is matched against the names already listed.
        /// </summary>
        public void SetSource(Inventor.ComponentOccurrence Data)
        {   
            bInitializingValues = true;

            SelectedLightSource = new FX64_LightSourceIES(Data);

            FillControls(SelectedLightSource);


            bInitializingValues = false;
        }

        #region IES file management

        /// <summary>
        /// Falls back to Data\IES under FX64_Utility.SystemFolder when the configured folder is
        /// missing or empty, and persists the fallback only if it holds files. If neither folder
        /// exists, Directory.GetFiles throws after the list was cleared, and the exception is only
        /// logged.
        /// </summary>
        private void GetIESFiles()
        {
            try
            {
                if (!Directory.Exists(mySettings.Settings.IESFolder) || Directory.GetFiles(mySettings.Settings.IESFolder).Length == 0)
                {
                    string folderPath = Path.Combine (FX64_Utility.SystemFolder, @"Data\IES");
                    if (Directory.Exists (folderPath) && Directory.GetFiles (folderPath).Length > 0) 
                    {
                        mySettings.Settings.IESFolder = folderPath;
                        mySettings.Save();
                    }
                }
      
                cmbSelectedIESFiles.Items.Clear();

                foreach (string file in Directory.GetFiles(mySettings.Settings.IESFolder))
                {
                    // The match is on the end of the name, ignoring case; the combo box shows
                    // names without extension, and the selection handler rebuilds the path by
                    // appending ".ies".
                    if (file.ToLower().EndsWith("ies"))
                    {
                        cmbSelectedIESFiles.Items.Add(Path.GetFileNameWithoutExtension(file));
                    }

                }



                // Selecting the first entry fires the selection handler, which loads and shows
                // that file.
                if (cmbSelectedIESFiles.Items.Count > 0)
                {
                    cmbSelectedIESFiles.SelectedIndex = 0;
                }
            }
            catch (Exception ex) { FX64_Utility.LogException (ex); }
        }

        /// <summary>
        /// A chosen folder is saved to settings and the list rebuilt; the rebuild selects the first
        /// file, which is then saved into the current light source unless initialization is in
        /// progress.
        /// </summary>
        private void cmdIESFolder_Click(object sender, EventArgs e)
        {
       
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            fbd.Description = "Please select folder with IES files...";
            fbd.SelectedPath = mySettings.Settings.IESFolder;
           
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                mySettings.Settings.IESFolder = fbd.SelectedPath;
                mySettings.Save();

                GetIESFiles();
            }
        }

        private void cmdEdit_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region Spectrum Selector

 
        /// <summary>
        /// The getter always builds a new single-wavelength spectrum from the application's general
        /// settings, labelled like "550 nm", and the setter drops its value, so the assignment in
        /// FillControls has no effect and SaveValues always stores that wavelength.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OpticData.FX64_Spectrum SelectedSpectrum
        {
            get { return new OpticData.FX64_Spectrum(FX64_Utility.LambdaSpectApplication.GeneralSettings.SingleWavelength, FX64_Utility.LambdaSpectApplication.GeneralSettings.SingleWavelength.ToString() + " nm"); }
            set
            {
            }
        }

        private void SetSpectrum()
        {
            _selectedSpectrum = cmbSelectedSpectrum.SelectedItem as OpticData.FX64_Spectrum; 
        }



        private void FX64_SpectrumSelector_SelectedSpectrumChanged(OpticData.FX64_Spectrum newSpectrum)
        {
        }



        /// <summary>
        /// The combo box holds one entry, the same single-wavelength spectrum that the
        /// SelectedSpectrum getter returns.
        /// </summary>
        public void FillSpectrumComboBox()
        {
      
            cmbSelectedSpectrum.Items.Clear();
      
            cmbSelectedSpectrum.Items.Add(new OpticData.FX64_Spectrum(FX64_Utility.LambdaSpectApplication.GeneralSettings.SingleWavelength, FX64_Utility.LambdaSpectApplication.GeneralSettings.SingleWavelength.ToString() + " nm"));
      
            cmbSelectedSpectrum.SelectedIndex = 0;
      
        }

      

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get { return _controlParameters; }
            set { _controlParameters = value; }
        }

        private void cmbSelectedSpectrum_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        #endregion

        #region IES file actions

        /// <summary>
        /// Reloads the chosen file from the folder in freshly read settings, shows its header
        /// values, rebuilds the plane list with every check cleared, saves, and for part
        /// occurrences updates the work axes from the file.
        /// </summary>
        private void cmbSelectedIESFiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            currentIESFile = new IES.FX64_IES(Path.Combine(new AppSettings().Settings.IESFolder, cmbSelectedIESFiles.Text + ".ies"));

            lblMultiplierValue.Text = currentIESFile.CandelaMultiplicator.ToString();
            // The third of the header's ThreeValues is rounded to whole watts, e.g. 35.6 shows as
            // "36 W".
            lblPowerValue.Text = Math.Round(currentIESFile.ThreeValues[2], 0).ToString() + " W";
            lblLampValue.Text = currentIESFile.StartLumen.ToString() + " lm";
            // Only the text "Type" is removed from the enum name, so a value named TypeC would
            // show as "C".
            lblTypeValue.Text = currentIESFile.Photometric_Type.ToString().Replace("Type", "");
            // A StartLumen of -1 shows the peak as N/A instead of dividing by it.
            if (currentIESFile.StartLumen != -1)
            {
                // The largest candela value over all planes is divided by lamp kilolumens; e.g. a
                // 500 cd peak with 2000 lm gives 500 / 2 = 250 cd/klm.
                lblMaxValue.Text = Math.Round(currentIESFile.CandelaValues.Select(values => values.Max()).Max() / (currentIESFile.StartLumen / 1000d), 1).ToString() + " cd/klm";
            }
            else
            {
                lblMaxValue.Text = "N/A";
            }


            // Runs before SaveValues, which reads the checked planes from the list rebuilt here.
            FillHorizontalAngles();

            if (!bInitializingValues)
            {
                SaveValues();
            }

            if (SelectedLightSource != null && SelectedLightSource.LightSourceOccurrence != null && SelectedLightSource.LightSourceOccurrence.Definition is Inventor.PartComponentDefinition)
            {
                IES.frmIES.UpdateWorkAxes(currentIESFile, SelectedLightSource.LightSourceOccurrence);
            }
        }

      
        /// <summary>
        /// bCheckingItems is set so adding unchecked items never saves; the first plane is selected
        /// and its graph drawn, and a file with no horizontal angles leaves the list empty with
        /// nothing drawn.
        /// </summary>
        private void FillHorizontalAngles()
        {

            lvwHorAngles.Items.Clear();
            lvwHorAngles.BeginUpdate();
            bCheckingItems = true;

            foreach (double angle in currentIESFile.HorizontalAngles)
            {
                var newItem = new ListViewItem(angle.ToString());

                newItem.BackColor = Color.FromArgb(53, 54, 56);
                newItem.ForeColor = SystemColors.Control;

                newItem.Checked = false;
                lvwHorAngles.Items.Add(newItem);
            }
            lvwHorAngles.EndUpdate ();
            if (lvwHorAngles.Items.Count > 0)
            {
                lvwHorAngles.Items[0].Selected = true;
            }
            if(lvwHorAngles.SelectedIndices.Count > 0)
            {
                currentIESFile.DrawGraph(picGraph, lvwHorAngles.SelectedIndices[0]);
            }
            Invalidate();
        }


        /// <summary>
        /// Redraws for the highlighted plane; highlighting and checking are separate, so the graph
        /// can show a plane that is not checked.
        /// </summary>
        private void lvwHorAngles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lvwHorAngles.SelectedIndices.Count > 0)
            {
                currentIESFile.DrawGraph(picGraph, lvwHorAngles.SelectedIndices[0]);
            }
        }


        #endregion 

        #region Add/Retrieve light sources

        public FX64_LightSourceIES SelectedLightSource
        {
            get
            {
                return _selectedLightSource;
            }
            set
            {
                _selectedLightSource = value;
            }
        }


        /// <summary>
        /// The IES file must be selected before SelectedPlanes is applied, because the selection
        /// handler rebuilds the angle list and clears every check. Any exception, such as a stored
        /// plane index beyond the new list, is swallowed and leaves the controls partly filled.
        /// </summary>
        private void FillControls(FX64_LightSourceIES SelectedLightSource)
        {
      
            SelectedSpectrum = SelectedLightSource.LightBeam.InitialSpectrum;
      
            txtTotalRays.Value = SelectedLightSource.RayCount;

            try
            {
                // If no listed name matches the stored file, FirstOrDefault yields null and the
                // combo box is left without a selection.
                cmbSelectedIESFiles.SelectedItem = cmbSelectedIESFiles.Items.OfType<string>().FirstOrDefault((string s) => s.Equals(Path.GetFileNameWithoutExtension(SelectedLightSource.IESFile)));

                SelectedPlanes = SelectedLightSource.SelectedPlanes;
            }
            catch { }
        }


        /// <summary>
        /// Copies the checked planes, file path, spectrum and ray count into the light source, then
        /// writes the IES data and the light source's own data into the occurrence; currentIESFile
        /// must already be loaded.
        /// </summary>
        private void SaveValues()
        {
            if (!bInitializingValues && SelectedLightSource != null)
            {
                SelectedLightSource.SelectedPlanes = this.SelectedPlanes; 

                SelectedLightSource.IESFile = currentIESFile.FilePath;

                SelectedLightSource.LightBeam.InitialSpectrum = SelectedSpectrum;


                // The box accepts fractions and the cast truncates them, e.g. 1500.7 is stored as
                // 1500 rays.
                SelectedLightSource.RayCount = (long)txtTotalRays.Value;
                    
                // The flag is raised only for the two writes to the occurrence and lowered right
                // after them.
                FX64_Utility.IgnoreSelectSetEvents = true;
                FX64_LightSourceIES.SaveDataToOccurrence<IES.FX64_IES>(currentIESFile, SelectedLightSource.LightSourceOccurrence, "FX64_IES_Data");
                SelectedLightSource.SaveDataToOccurrence();
                FX64_Utility.IgnoreSelectSetEvents = false;

                // Set after each completed save to mark the application's light sources as
                // changed.
                FX64_Utility.LambdaSpectApplication.LightSourcesChanged = true;
            }
        }

        #endregion

        #region Event Handling

        private void chkLightDistribution_CheckedChanged(object sender, EventArgs e)
        {
            SaveValues();
        }


        /// <summary>
        /// Raises bCheckingItems so the check change of each item does not save, then saves once
        /// after all items are checked.
        /// </summary>
        private void cmdCheckAll_Click(object sender, EventArgs e)
        {
            bCheckingItems = true;

            lvwHorAngles.BeginUpdate ();
            foreach (ListViewItem itm in lvwHorAngles.Items)
            {
                itm.Checked = true;
            }
            lvwHorAngles.EndUpdate ();
            bCheckingItems = false;

            SaveValues();
        }

        private void cmdUncheckAll_Click(object sender, EventArgs e)
        {
            bCheckingItems = true;
            lvwHorAngles.BeginUpdate();
            foreach (ListViewItem itm in lvwHorAngles.Items)
            {
                itm.Checked = false;
            }
            lvwHorAngles.EndUpdate();
            bCheckingItems = false;

            SaveValues();
        }


        /// <summary>
        /// For each checked angle the opposite one is found by adding 180 when it lies in 0..180
        /// and subtracting 180 otherwise; e.g. checked 45 and 270 add checks to 225 and 90. Listed
        /// angles are matched by exact double equality, and existing checks are kept.
        /// </summary>
        private void cmdCheckComplementary_Click(object sender, EventArgs e)
        {
            bCheckingItems = true;

            double dAngle = 0;
            List<double> angles = new List<double>();

            lvwHorAngles.BeginUpdate ();
            foreach (ListViewItem itm in lvwHorAngles.CheckedItems)
            {
                dAngle = Convert.ToDouble(itm.Text);
                if (dAngle >= 0 && dAngle < 180)
                {
                    angles.Add(dAngle + 180);
                }
                else
                {
                    angles.Add(dAngle - 180);
                }
            }


            // The opposite angles are all collected before any new check is made, so items checked
            // here are not mirrored again.
            ListViewItem[] itms = lvwHorAngles.Items.OfType<ListViewItem>().ToArray();
            double itmdAngle = 0;
            for (int i = 0; i < itms.Length; i++)
            {
                itmdAngle = Convert.ToDouble(itms[i].Text);

                for (int j = 0; j < angles.Count; j++)
                {
                    if (angles[j] == itmdAngle)
                    {
                        itms[i].Checked = true;
                        break;
                    }
                }
            }

            lvwHorAngles.EndUpdate ();
            bCheckingItems = false;

            SaveValues();
        }


        /// <summary>
        /// Enables the command only when the last listed angle is above 180, e.g. a list running 0
        /// to 360; a list ending at 90 or 180 disables it.
        /// </summary>
        private void ctxSelections_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            cmdCheckComplementary.Enabled = lvwHorAngles.Items.Count > 0 && Convert.ToDouble(lvwHorAngles.Items[lvwHorAngles.Items.Count - 1].Text) > 180;
        }

        /// <summary>
        /// Saves only check changes made by the user, since bCheckingItems turns false only after a
        /// mouse press in the list, and never during initialization.
        /// </summary>
        private void lvwHorAngles_ItemChecked(object sender, ItemCheckedEventArgs e)
        {

            if (!bCheckingItems && !bInitializingValues)
            {
                SaveValues();
            }
        }

        /// <summary>
        /// Each press re-enables saving for the next check change until code sets the flag back to
        /// true.
        /// </summary>
        private void lvwHorAngles_MouseDown(object sender, MouseEventArgs e)
        {
            bCheckingItems = false;
        }

        #endregion 

        #region Presentation style

        /// <summary>
        /// Applies the theme colors to the control, to every nested control through
        /// recursecontrols, and then to the context menu, whose items are not part of the Controls
        /// tree.
        /// </summary>
        public void SetStyleToControl()
        {
            Color foreColor = FX64_Utility.ForeColor;
            FX64_LambdaSpectApplication.eBackColorStyle backStyle = FX64_Utility.BackColorStyle;

            this.ForeColor = foreColor;
            if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor=FX64_Utility.LightBackground;
            }

            recursecontrols(this, foreColor, backStyle);

            //Context
            ctxSelections.ForeColor = this.ForeColor;
            ctxSelections.BackColor = this.BackColor;

            // The loop casts every menu entry to ToolStripMenuItem, which fits the three entries
            // the designer adds.
            foreach (ToolStripMenuItem item in ctxSelections.Items)
            {
                item.ForeColor = this.ForeColor;
                item.BackColor = this.BackColor;
            }

            Invalidate();
        }

       
        /// <summary>
        /// Depth first: every descendant, labels and the graph box included, gets the same fore
        /// color and the dark or light background chosen by the caller.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, FX64_LambdaSpectApplication.eBackColorStyle backStyle)
        {
            foreach (Control c in parentControl.Controls)
            {
                c.ForeColor = foreColor;
                if (backStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark)
                {
                    c.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    c.BackColor = FX64_Utility.LightBackground;
                }

                if (c.Controls != null)
                {

                    recursecontrols(c, foreColor, backStyle);
                }
            }
        }

     

        #endregion

        #region ISelectedLightSource Member

        public FX64_ILightSource LightSource
        {
            get { return SelectedLightSource; }
        }

        #endregion

        #region FX64_ILocalizable
        
        /// <summary>
        /// Only "Deutsch" changes the labels; for any other language the designer's English texts
        /// stay, and value labels and menu texts are never translated.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                label1.Text = "Spektrum";
                label5.Text = "Datei";
                lblLamp.Text = "Lampe";
                lblMulitplier.Text = "Multipl.";
                lblPower.Text = "Energie";
                lblType.Text = "Typ";
             
            }
        }

        #endregion
        
        public void ResetToDefault()
        {
    
        }

    private void fX64_ButtonMiddle1_Click(object sender, EventArgs e)
    {

      PrepareValues();
    }

    /// <summary>
    /// Builds a 361 x 181 grid, one row per whole horizontal degree 0..360 and one column per
    /// vertical degree 0..180, at index v + 181 * h, so 361 * 181 = 65341 cells. Cells the file
    /// does not cover stay -1, and the rows go space-separated to IES.txt in the temp folder.
    /// </summary>
    private void PrepareValues()
    {
      // Reads the file again from the folder in fresh settings, separately from currentIESFile.
      ralneDex.IES.FX64_IES myIES = new ralneDex.IES.FX64_IES(Path.Combine(new AppSettings().Settings.IESFolder, cmbSelectedIESFiles.Text + ".ies"));
      double[] myValues = new double[360 * 181 + 181];

      for (int h = 0; h <= 360; h++)
      {
        for (int v = 0; v <= 180; v++)
        {
          myValues[v + 181 * h] = -1;
        }
      }
      for (int h = 0; h < myIES.HorizontalAngles.Count; h++)
      {
        for (int v = 0; v < myIES.VerticalAngles.Count; v++)
        {
          // Each file angle is cast to an int before the offset is added, so fractional angles are
          // truncated. For example, vertical 2.5 at horizontal 10 lands in cell 2 + 1810
          // = 1812. Angles outside 0..360 horizontal or 0..180 vertical index out of range.
          myValues[(int)myIES.VerticalAngles[v] + 181 * (int)myIES.HorizontalAngles[h]] = myIES.CandelaValues[h][v];
        }
      }
      StringBuilder sb = new StringBuilder();
      for (int h = 0; h <= 360; h++)
      {
        for (int v = 0; v <= 180; v++)
        {
          sb.Append(myValues[v + 181 * h].ToString());
          sb.Append(" ");
        }
         sb.Append(Environment.NewLine);
      }

      System.IO.File.WriteAllText(Path.Combine(Path.GetTempPath(), "IES.txt"), sb.ToString());
    }

    /// <summary>
    /// Clears the active selection and lets the user pick a planar face; with no face it returns.
    /// Otherwise the face's frame is shown in the parent form's position and rotation fields, and
    /// the occurrence is moved onto it without applying constraints.
    /// </summary>
    private void cmdAlign_MouseDown(object sender, MouseEventArgs e)
    {
      FX64_Utility.InvApp.ActiveDocument.SelectSet.Clear();

      FX64_InventorObjectSelection myObjectSelection = new ralneDex.FX64_InventorObjectSelection();

      Inventor.FaceProxy face = myObjectSelection.SelectInventorEntity<Inventor.FaceProxy>(Inventor.SelectionFilterEnum.kPartFacePlanarFilter);

      if (face == null)
      {
        return;
      }

      double[] myTransformation;
      GetFaceTransformation(face, out myTransformation);

      Inventor.Matrix myInvMatrix = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();

      myInvMatrix.PutMatrixData(ref myTransformation);

      // Euler angles come from the same matrix; the next call passes them and the translation in
      // elements 3, 7 and 11 to the parent form, which must be a frmContentCenter.
      ralneDex.Controls.EulerAngles myEuler = new ralneDex.Controls.EulerAngles(myInvMatrix);
   

      (ParentForm as ralneDex.Controls.frmContentCenter).SetTransformationControls(myTransformation[3], myTransformation[7], myTransformation[11], myEuler.X1, myEuler.Y1, myEuler.Z1);

      if (SelectedLightSource != null)
      {
        SelectedLightSource.LightSourceOccurrence.SetTransformWithoutConstraints(myInvMatrix);
      }
    }

    /// <summary>
    /// Fills a row-major 4x4 matrix: columns 0, 1 and 2 take the unit x axis, y axis and plane
    /// normal, column 3 the origin, and element 15 is 1 while the rest of the bottom row stays 0.
    /// </summary>
    private static void GetFaceTransformation(Inventor.FaceProxy selectedFace, out double[] transformation)
    {
      transformation = new double[16];
      Inventor.Plane plane = selectedFace.Geometry as Inventor.Plane;

      double[] origin = new double[3];
      double[] xAxis;
      double[] yAxis;
      double[] normal = new double[3];

      // vectors

      plane.Normal.GetUnitVectorData(ref normal);

      double[] unnormalizedAxes = new double[6];

      double[] facepoints = new double[9];

      // Three parameter points are evaluated in one call: the center of the parameter range, the
      // midpoint of its low-u edge and the midpoint of its low-v edge; e.g. u 0..4, v 0..2 gives
      // (2,1), (0,1) and (2,0).
      Inventor.Box2d box = selectedFace.Evaluator.ParamRangeRect;
      unnormalizedAxes[0] = (box.MaxPoint.X + box.MinPoint.X) / 2;
      unnormalizedAxes[1] = (box.MaxPoint.Y + box.MinPoint.Y) / 2;
      unnormalizedAxes[2] = box.MinPoint.X;
      unnormalizedAxes[3] = (box.MaxPoint.Y + box.MinPoint.Y) / 2;
      unnormalizedAxes[4] = (box.MaxPoint.X + box.MinPoint.X) / 2;
      unnormalizedAxes[5] = box.MinPoint.Y;
      selectedFace.Evaluator.GetPointAtParam(ref unnormalizedAxes, ref facepoints);

      // Origin
      origin[0] = facepoints[0];
      // The model point at the center of the parameter range becomes the origin.
      origin[1] = facepoints[1];
      origin[2] = facepoints[2];

      xAxis = new double[3];
      yAxis = new double[3];

      // Each axis runs from an edge point toward the center, i.e. the direction of increasing u,
      // and for yAxis of increasing v.
      xAxis[0] = facepoints[0] - facepoints[3];
      xAxis[1] = facepoints[1] - facepoints[4];
      xAxis[2] = facepoints[2] - facepoints[5];

      yAxis[0] = facepoints[0] - facepoints[6];
      yAxis[1] = facepoints[1] - facepoints[7];
      yAxis[2] = facepoints[2] - facepoints[8];

      //set uniform matrix
      xAxis = FX64_Math.SetVectorLength(xAxis, 1);
      // Each vector is rescaled to length 1 before being placed in the matrix.
      yAxis = FX64_Math.SetVectorLength(yAxis, 1);
      normal = FX64_Math.SetVectorLength(normal, 1);

      transformation[3] = origin[0];
      transformation[7] = origin[1];
      transformation[11] = origin[2];

      transformation[0] = xAxis[0];
      transformation[4] = xAxis[1];
      transformation[8] = xAxis[2];

      transformation[1] = yAxis[0];
      transformation[5] = yAxis[1];
      transformation[9] = yAxis[2];

      transformation[2] = normal[0];
      transformation[6] = normal[1];
      transformation[10] = normal[2];

      transformation[15] = 1;
    }
 
    /// <summary>
    /// Saves only once the text parses as a valid number; SaveValues still does nothing during
    /// initialization.
    /// </summary>
    private void txtTotalRays_TextChanged(object sender, EventArgs e)
    {
      if (txtTotalRays.ValidNumber)
      {
        SaveValues();
      }
    }

  
    /// <summary>
    /// The getter returns checked indices in list order; SaveValues stores them, and FillControls
    /// sets them again after the file has been reloaded.
    /// </summary>
    public int[] SelectedPlanes
    {
      get
      {
        return lvwHorAngles.CheckedIndices.OfType<int>().ToArray();
      }
      set
      {
        // Leaves bCheckingItems true, so these check changes never trigger a save. Indices refer
        // to the currently loaded angle list, and earlier checks are cleared first.
        bCheckingItems = true;
        foreach (ListViewItem itm in lvwHorAngles.Items)
        {
          itm.Checked = false;
        }
        for (int i = 0; i<value.Length ; i++)
        {
          lvwHorAngles.Items[value[i]].Checked = true;
        }

      }
    }

  }
}
