/*
 * Edits the spectral table of one coating in a dialog. The constructor picks a working copy for
 * the chosen DialogMode, binds its CoatingData list to the grid and plots one column against
 * wavelength. Grid edits, radio changes, clipboard and file imports, the empty-table generator and
 * the column swap all change or replace currentCoating.CoatingData and then redraw through
 * DrawChart and updateLabel. Save puts the working copy into the shared TORDARIX_Utility.Coatings
 * list, writes every custom coating to an XML file and closes with OK. bDirty drives the
 * confirmation in OnClosing, and Extended switches between a compact and a full window height that
 * SaveSettings and LoadSettings persist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Ports;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

using OpticData;
using ralneDex.TORDARIX_Controls;
using System.Xml.Serialization;
using System.Media;

using ralneDex.Properties;

namespace ralneDex.Dialogs
{
    public partial class frmCoatingCreator : TORDARIX_Controls.TORDARIX_WindowsForm, TORDARIX_ILocalizable, TORDARIX_IFormWithSettings
    {
        
		#region members

        /// <summary>
        /// Working copy that every handler reads and changes; the constructor always assigns it,
        /// and Save adds this same instance to the shared coatings list.
        /// </summary>
        private OpticData.TORDARIX_Coating currentCoating = null;
        private bool bFilling = false;
        /// <summary>
        /// Set to true only by cmdDelete_Click and cleared by Save; OnClosing asks for confirmation
        /// while it is true.
        /// </summary>
        private bool bDirty = false;
        /// <summary>
        /// New and EditCopy differ only in the suffix appended to the name; only Edit makes Save
        /// replace an existing entry.
        /// </summary>
        public enum DialogMode { Edit, New, EditCopy };
        /// <summary>
        /// Read by Save to decide whether a coating with the same InternalName is removed before
        /// the working copy is added.
        /// </summary>
        private DialogMode mode = DialogMode.New;
        /// <summary>
        /// Backing field for Extended; always write it through the property so the height and the
        /// up/down buttons follow.
        /// </summary>
        private bool extended = false;

		#endregion members

		#region properties

        /// <summary>
        /// Plain accessor for the working copy; the setter does not refresh the grid or chart, so
        /// call DisplayCurrentCoating after assigning.
        /// </summary>
        public OpticData.TORDARIX_Coating CurrentCoating
        {
            get
            {
                return currentCoating;
            }
            set
            {
                currentCoating = value;
            }
        }
        /// <summary>
        /// Read-only view of bDirty, used by OnClosing.
        /// </summary>
        public bool BDirty
        {
            get
            {
                return bDirty;
            }
        }

		#endregion properties

		#region constructors
        /// <summary>
        /// Edit mode works on a clone that keeps the passed object's InternalName, so Save replaces
        /// it and Cancel leaves it unchanged. New and EditCopy work on a clone with a fresh GUID as
        /// InternalName, so Save finds no match and the source coating is left unchanged.
        /// </summary>
        public frmCoatingCreator(TORDARIX_Coating argSelectedItem, DialogMode mode)
        {
            // Must run first, because the Extended setter and the mode switch below touch
            // designer-created controls.
            InitializeComponent();
            // Opens at full height; LoadSettings later replaces this with the stored state when it
            // is called.
            Extended = true;
            this.mode = mode;

            this.Opacity = 0;
            // Setting txtName.Text raises txtName_TextChanged while CurrentCoating is still null,
            // so that handler does nothing here; the name reaches the coating through the clone or
            // through CopyCoating.
            switch (mode)
            {
                case DialogMode.Edit:
                    txtName.Text = argSelectedItem.CoatingName;
                    // The override colour and its flag are copied from the source explicitly after
                    // cloning.
                    CurrentCoating = argSelectedItem.clone(false);
                    CurrentCoating.CoatingOverrideColor = argSelectedItem.CoatingOverrideColor;
                    CurrentCoating.bUseOverrideColor = argSelectedItem.bUseOverrideColor;
                    break;
                case DialogMode.New:
                    txtName.Text = argSelectedItem.CoatingName + " new";
                    CurrentCoating = CopyCoating(argSelectedItem, txtName.Text);
                    // IsCustomCoating is what makes Save include this coating in the written XML
                    // file.
                    CurrentCoating.IsCustomCoating = true;
                    CurrentCoating.InternalName = Guid.NewGuid().ToString();
                    break;
                case DialogMode.EditCopy:
                    txtName.Text = argSelectedItem.CoatingName + " copy";
                    CurrentCoating = CopyCoating(argSelectedItem, txtName.Text);
                    CurrentCoating.IsCustomCoating = true;
                    CurrentCoating.InternalName = Guid.NewGuid().ToString();
                    break;

            }
            // The swatch colour is set before the checkbox, because checking the box raises
            // chkCoating_CheckedChanged, which copies the swatch colour back into the coating; in
            // this order it copies the coating's own colour.
            lblOverrideColor.BackColor = CurrentCoating.CoatingOverrideColor.AsSystemDrawingColor();
            chkOverrideColor.Checked = CurrentCoating.bUseOverrideColor;
            
            // Any failure while filling the combo boxes or drawing is logged and swallowed, so the
            // dialog still opens. An empty CoatingData ends up here too, because DrawChart takes
            // Max over an empty list.
            try
            {                
                this.FillSwitchComboBoxes();                
                this.DisplayCurrentCoating();                
            }
            catch
            {
                TORDARIX_Utility.Log("Exception in TORDARIX_CoatingCreator ctor TORDARIX_CoatingCreator");
            }
        }

		#endregion constructors

		#region private methods
        /// <summary>
        /// Draws an empty chart with a fixed 380 to 780 axis, major step 50, and a value axis from
        /// 0 to 100 in steps of 25.
        /// </summary>
        internal void initChart()
        {
            this.tordaRix_Graph1.DrawChart(null, 380.0, 780.0, 50, 0.0, 100.0, 25.0,
               TORDARIX_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"),
               TORDARIX_Utility.LambdaSpectApplication.rm.GetString("strIntensityPercent"), "");
            
        }

        /// <summary>
        /// Builds (wavelength, value) pairs for whichever radio button is checked, widens the
        /// wavelength axis to cover at least 380 to 780, and picks the major tick step from the
        /// span. When no radio is checked, plotData stays empty and Max throws
        /// InvalidOperationException.
        /// </summary>
        internal void DrawChart(List<TORDARIX_CoatingItem> displayData)
        {
            string valueAxisTitle = "";
            List<double[]> plotData = new List<double[]>();
            
            if (radReflection.Checked)
            {
                valueAxisTitle = this.radReflection.Text;

                foreach (TORDARIX_CoatingItem data in displayData)
                {
                    plotData.Add(new double[] { data.Wavelength, data.Reflection });
                }
            }
            else if (radAbsorption.Checked)
            {
                valueAxisTitle = this.radAbsorption.Text;

                foreach (TORDARIX_CoatingItem data in displayData)
                {
                    plotData.Add(new double[] { data.Wavelength, data.Absorption });
                }
            }
            else if (radTransmission.Checked)
            {
                valueAxisTitle = this.radTransmission.Text;

                foreach (TORDARIX_CoatingItem data in displayData)
                {
                    plotData.Add(new double[] { data.Wavelength, data.Transmission });
                }
            }

            // Min and Max run over the wavelength (pair[0]), not over the plotted value.
            double maxValue = plotData.Max(pair => pair[0]);
            double minValue = plotData.Min(pair => pair[0]);
            double MajorX = 50;

            // The axis always shows at least 380 to 780, even when the data covers less.
            if (maxValue < 780)
                maxValue = 780;
            if (minValue > 380)
                minValue = 380;

            // Worked examples: data from 200 to 2500 gives a span of 2300 and a step of 500; data
            // from 300 to 1100 gives 800 and a step of 100; data from 400 to 700 is widened to 380
            // to 780, a span of exactly 400, which is not above 400, so the step stays 50.
            double margin = maxValue - minValue;

            if (margin > 2000)
                MajorX = 500;
            if (margin > 1000 && margin <= 2000)
                MajorX = 250;
            if (margin > 400 && margin <= 1000)
                MajorX = 100;

            // The value axis is fixed at 0 to 100 with a step of 25, whatever the data range.
            this.tordaRix_Graph1.DrawChart(plotData, minValue, maxValue, MajorX, 0.0, 100.0, 25.0, 
                TORDARIX_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"),
                valueAxisTitle, "");           
        }

        /// <summary>
        /// Returns one colour for each whole wavelength from Min to Max inclusive; for example, 380
        /// to 780 gives 401 colours. Convert.ToInt32 rounds the bounds to the nearest integer, with
        /// ties going to the even number. If Min is greater than Max, the array is empty.
        /// </summary>
        public Color[] GetWavelengthGradient(double MinWavelength, double MaxWavelength,
                                                double Gamma, int MaxIntensity)
        {
            Color[] aryReturn = new Color[0];
            int Min = Convert.ToInt32(MinWavelength);
            int Max = Convert.ToInt32(MaxWavelength);
            for (int i = Min; i <= Max; i++)
            {
                Array.Resize(ref aryReturn, aryReturn.Length + 1);
                aryReturn[aryReturn.Length - 1] = GetWavelengthColor(i, Gamma, MaxIntensity);
            }
            return aryReturn;
        }
        /// <summary>
        /// Maps a wavelength to RGB in three steps: piecewise-linear channel values per band, an
        /// intensity factor that fades towards both ends, and then gamma through AdjustFactor. A
        /// negative Gamma falls back to 1, and a MaxIntensity outside 0..255 falls back to 255.
        /// </summary>
        public Color GetWavelengthColor(int Wavelength, double Gamma, int MaxIntensity)
        {
            if (Gamma < 0)
                Gamma = 1;
            if (MaxIntensity < 0 | MaxIntensity > 255)
                MaxIntensity = 255;
            double Red;
            double Green;
            double Blue;
            // The integer band edges (439/440, 489/490 and so on) leave no gaps, and each channel
            // value stays within 0..1. At 350 nm, Red = (440 - 350) / 90 = 1.
            if ((Wavelength >= 350) & (Wavelength <= 439))
            {
                Red = -(Wavelength - 440.0) / (440 - 350);
                Green = 0;
                Blue = 1;
            }
            else if ((Wavelength >= 440) & (Wavelength <= 489))
            {
                Red = 0;
                // Example: at 465 nm Green = (465 - 440) / 50 = 0.5, so the colour is half green
                // and full blue before gamma.
                Green = (Wavelength - 440.0) / (490 - 440);
                Blue = 1;
            }
            else if ((Wavelength >= 490) & (Wavelength <= 509))
            {
                Red = 0;
                Green = 1;
                Blue = -(Wavelength - 510.0) / (510 - 490);
            }
            else if ((Wavelength >= 510) & (Wavelength <= 579))
            {
                Red = (Wavelength - 510.0) / (580 - 510);
                Green = 1;
                Blue = 0;
            }
            else if ((Wavelength >= 580) & (Wavelength <= 644))
            {
                Red = 1;
                Green = -(Wavelength - 645.0) / (645 - 580);
                Blue = 0;
            }
            else if ((Wavelength >= 645) & (Wavelength <= 780))
            {

                Red = 1;
                Green = 0;
                Blue = 0;
            }

            else
            {
                // Any wavelength outside 350..780 is black.
                Red = 0;
                Green = 0;
                Blue = 0;
            }

            // The factor rises from 0.3 at 350 nm to 1.0 at 420, stays at 1.0 up to 700, and falls
            // back to 0.3 at 780. For example, at 385 nm it is 0.3 + 0.7 * 35 / 70 = 0.65.
            double Factor;

            if ((Wavelength >= 350) & (Wavelength <= 419))
            {
                Factor = 0.3 + 0.7 * (Wavelength - 350.0) / (420 - 350);
            }
            else if ((Wavelength >= 420) & (Wavelength <= 700))
            {
                Factor = 1.0;
            }
            else if ((Wavelength >= 701) & (Wavelength <= 780))
            {
                Factor = 0.3 + 0.7 * (780.0 - Wavelength) / (780 - 700);
            }
            else
            {
                Factor = 0;
            }

            // Worked example: 465 nm with Gamma 0.8 and MaxIntensity 255 gives R = 0, G =
            // round(255 * 0.5^0.8) = round(146.47) = 146, B = 255.
            int R = AdjustFactor(Red, Factor, MaxIntensity, Gamma);
            int G = AdjustFactor(Green, Factor, MaxIntensity, Gamma);
            int B = AdjustFactor(Blue, Factor, MaxIntensity, Gamma);

            return Color.FromArgb(R, G, B);
        }
        /// <summary>
        /// Because Color * Factor lies in 0..1 and Gamma is at least 0, the result stays within
        /// 0..MaxIntensity, which Color.FromArgb accepts. A zero channel returns 0 directly,
        /// because Math.Pow(0, 0) is 1 and would otherwise light the channel fully when Gamma is 0.
        /// </summary>
        private int AdjustFactor(double Color, double Factor, int MaxIntensity, double Gamma)
        {
            if (Color == 0.0)
                return 0;
            else
                return (int)Math.Round(MaxIntensity * Math.Pow(Color * Factor, Gamma));
        }

        /// <summary>
        /// With several cells selected, copies the value of the cell just edited into every
        /// selected cell. The grid is bound to CoatingData, so these writes reach the coating
        /// items, and the redraw below reads them from the list.
        /// </summary>
        private void dgvCoatingData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {            
            if (this.dgvCoatingData.SelectedCells.Count > 1)
            {
                foreach (DataGridViewCell cell in this.dgvCoatingData.SelectedCells)
                {
                    cell.Value = this.dgvCoatingData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                }
            }
            this.DrawChart(currentCoating.CoatingData);
            this.updateLabel();
        }

        /// <summary>
        /// Wired to all three radio buttons; redraws the chart with the newly chosen column.
        /// </summary>
        private void rad_CheckedChanged(object sender, EventArgs e)
        {
                     
            this.DrawChart(currentCoating.CoatingData);
            updateLabel();
        }

        /// <summary>
        /// Rebinds the grid before redrawing, which is required whenever CoatingData has been
        /// replaced by a new list; otherwise the grid would keep showing the old one.
        /// </summary>
        private void DisplayCurrentCoating()
        {
            this.dgvCoatingData.DataSource = currentCoating.CoatingData;
            this.DrawChart(currentCoating.CoatingData);
            this.updateLabel();
        }

        #endregion private methods

        #region GUI event handlers

        /// <summary>
        /// Removes the selected entry from cmbSelectedCoating and marks the dialog dirty; the
        /// designer starts cmdDelete disabled and the combo hidden.
        /// </summary>
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            cmbSelectedCoating.Items.Remove(cmbSelectedCoating.SelectedItem);
            bDirty = true;
        }
        /// <summary>
        /// Close runs OnClosing, which asks first only while bDirty is true; the shared coatings
        /// list is not touched.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        private void cmdSave_Click(object sender, EventArgs e)
        {
            this.Save();
        }

        /// <summary>
        /// In Edit mode the working copy keeps the source's InternalName, so the lookup finds the
        /// original entry, which is removed and replaced. New and EditCopy carry a fresh GUID, so
        /// the lookup finds nothing and the copy is simply added. The file is written even when
        /// CurrentCoating is null.
        /// </summary>
        public void Save()
        {
            if (this.CurrentCoating != null)
            {
                TORDARIX_Coating found = TORDARIX_Utility.Coatings.FirstOrDefault(coating => coating.InternalName == this.CurrentCoating.InternalName);
                if (found != null)
                {
                    if (mode == DialogMode.Edit)
                        TORDARIX_Utility.Coatings.Remove(found);
                }
                TORDARIX_Utility.Coatings.Add(this.CurrentCoating);
            }
            // Only coatings with IsCustomCoating set are written to the file; the others stay in
            // memory only.
            string coatingFilePath = Path.Combine(TORDARIX_Utility.SystemFolder, @"Data\Coating\CustomCoatings.xml");

            TORDARIX_Serialization.writeXML<List<TORDARIX_Coating>>(TORDARIX_Utility.Coatings.Where(c => c.IsCustomCoating).ToList(), coatingFilePath);
                        
            // Cleared before Close so that OnClosing does not ask about unsaved changes.
            this.bDirty = false;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion GUI event handlers

        #region file I/O
        /// <summary>
        /// Writes one line per item with Wavelength, Reflection, Absorption and Transmission
        /// separated by tabs, formatted in the current culture. bToFile picks a save dialog or the
        /// clipboard. Returns false for a null coating, a cancelled dialog or a failed write, and
        /// both callers show the same failure warning for any false.
        /// </summary>
        private bool ExportData(bool bToFile)
        {            
            if (currentCoating == null)
                return false;

            StringBuilder builder = new StringBuilder();

            foreach (TORDARIX_CoatingItem val in this.currentCoating.CoatingData)
            {
                builder.Append(val.Wavelength);
                builder.Append("\t");
                builder.Append(val.Reflection);
                builder.Append("\t");
                builder.Append(val.Absorption);
                builder.Append("\t");
                builder.Append(val.Transmission);
                builder.Append(Environment.NewLine);
            }
            if (bToFile)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.DefaultExt = ".txt";
                // The default name joins the short date and the long time of now, with dots,
                // slashes, backslashes and colons removed, so both parts are usable in a file
                // name.
                sfd.FileName = "ExportedCoating_" + System.DateTime.Now.Date.ToShortDateString().Replace(".", "").Replace(@"/", "").Replace(@"\", "")
                            + System.DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                if (sfd.ShowDialog(this) != DialogResult.OK)
                {                    
                    return false; //user canceled dialog
                }

                string folderPath = Path.GetDirectoryName(sfd.FileName);
                // Both branches write the same text and overwrite an existing file; the first one
                // creates the missing folder first.
                if (!Directory.Exists(folderPath))
                {
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(sfd.FileName));
                        File.WriteAllText(sfd.FileName, builder.ToString());
                        return true; //no problem - it is created

                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        File.WriteAllText(sfd.FileName, builder.ToString());
                        return true;  //this is fine - overwrite
                    }
                    catch
                    {
                        return false;
                    }
                }

            }
            else //export to clipboard
            {
                try
                {
                    // The export is placed on the clipboard as plain text; any clipboard exception
                    // becomes false.
                    Clipboard.SetData(DataFormats.Text, builder.ToString());
                    return true;
                }
                catch
                {
                    return false;
                }

            }

        }

        #endregion file I/O

        #region language support

        /// <summary>
        /// Changes captions only when the language is German; in every other case the designer's
        /// English texts stay.
        /// </summary>
        public void InitializeLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                cmdCancel.Text = "Abbruch";
                cmdCopy.Text = "Kopieren";
                cmdDelete.Text = "Löschen";
                cmdNew.Text = "Neu";
                cmdSave.Text = "Speichern";
                frmExport.Text = "Export";

                labGridReflection.Text = "Reflexion";
                labGridWaveLength.Text = "Wellenlänge";
                radReflection.Text = "Reflexion";

                lblMinWave.Text = "von";
                lblMax.Text = "bis";
                lblStep.Text = "Schritt";

                cmdImportFile.Text = cmdExportFile.Text = "Datei";
                this.grpPropertySelection.CaptionText = "Korrektur: Spalten tauschen";
                this.chkOverrideColor.Text = "Farbe";
            }
        }
       
        #endregion language support
        
        /// <summary>
        /// While bDirty is true, answering No cancels the close; Yes, or a clean dialog, lets the
        /// base class close normally.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.BDirty)
            {
                DialogResult ask = MessageBox.Show(this, TORDARIX_Utility.LambdaSpectApplication.rm.GetString("msgCloseWithoutSaving"),
                    "TORDARIX LambdaSpect Custom Coating",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (ask == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Stores the window position and the Extended state in the application settings.
        /// </summary>
        public void SaveSettings()
        {
            AppSettings settings = new AppSettings();
            settings.Settings.frmCoatingCreator = this.Location;
            settings.Settings.frmCoatingCreatorExtended = this.Extended;
            settings.Save();
        }

        /// <summary>
        /// The stored location goes through AppSettings.ValidateLocation before use, and setting
        /// Extended resizes the window straight away.
        /// </summary>
        public void LoadSettings()
        {
            AppSettings settings = new AppSettings();
            this.Location = AppSettings.ValidateLocation(settings.Settings.frmCoatingCreator);
            this.Extended = settings.Settings.frmCoatingCreatorExtended;
        }

  
        private void cmdCreateEmpty_Click(object sender, EventArgs e)
        {
            this.CreateEmptyCoating();
        }


        /// <summary>
        /// Validates the three numeric boxes and stops at the first invalid one, with a message and
        /// focus on that box. It then fills the coating with rows from min to max inclusive at the
        /// given step, each with zeros for the other two constructor values. Example: 380, 780 and
        /// 5 give 81 rows.
        /// </summary>
        private void CreateEmptyCoating()
        {
            double minWavelength = 0;
            double maxWavelength = 0;
            double increment = 0;

            if (txtMinWave.ValidNumber)
            {
                minWavelength = Convert.ToDouble(txtMinWave.Text);
            }
            else
            {
                MessageBox.Show(TORDARIX_Utility.LambdaSpectApplication.rm.GetString("msgMinWLnumeric"));
                txtMinWave.Select();
                return;
            }
            if (txtMaxWave.ValidNumber)
            {
                maxWavelength = Convert.ToDouble(txtMaxWave.Text);
            }
            else
            {
                MessageBox.Show(TORDARIX_Utility.LambdaSpectApplication.rm.GetString("msgMaxWLnumeric"));
                txtMaxWave.Select();
                return;
            }
            if (txtIncrement.ValidNumber)
            {
                increment = Convert.ToDouble(txtIncrement.Text);
            }
            else
            {
                MessageBox.Show(TORDARIX_Utility.LambdaSpectApplication.rm.GetString("msgIncrementNumeric"));
                txtIncrement.Select();
                return;
            }

            // Reversed bounds are swapped in the text boxes too, so the user sees the corrected
            // order. Example: From 780 To 380 becomes From 380 To 780.
            if (maxWavelength < minWavelength)
            {
                txtMinWave.Text = maxWavelength.ToString();
                txtMaxWave.Text = minWavelength.ToString();
                minWavelength = Convert.ToDouble(txtMinWave.Text);
                maxWavelength = Convert.ToDouble(txtMaxWave.Text);
            }

            List<TORDARIX_CoatingItem> importedCoatings = new List<TORDARIX_CoatingItem>();

            for (double value = minWavelength; value <= maxWavelength; value = value + increment)
            {
                importedCoatings.Add(new TORDARIX_CoatingItem(value, 0, 0));
            }

            // A new AdvancedCoating is made only when there is no working coating. Otherwise the
            // existing coating keeps its name and InternalName, and only its data is replaced.
            if (CurrentCoating == null)
            {
                CurrentCoating = new TORDARIX_Coating();
                CurrentCoating.CoatingType = CoatingTypeEnum.AdvancedCoating;
                CurrentCoating.CoatingName = txtName.Text;
            }

            CurrentCoating.CoatingData = importedCoatings;
            this.DisplayCurrentCoating();
            
        }


        /// <summary>
        /// Clones with clone(true) and renames the clone; the callers then set IsCustomCoating and
        /// a new InternalName.
        /// </summary>
        private TORDARIX_Coating CopyCoating(TORDARIX_Coating argSelectedItem, string newName)
        {
            TORDARIX_Coating newCoating = argSelectedItem.clone(true);
            newCoating.CoatingName = newName;
            
            return newCoating;
        }

        /// <summary>
        /// Keeps the coating name in step with the text box; the null check covers the
        /// constructor's first txtName assignment.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            if (currentCoating != null)
                this.CurrentCoating.CoatingName = this.txtName.Text;
        }

        /// <summary>
        /// Replaces the data only when parsing succeeded; after a failure the previous table stays.
        /// </summary>
        private void cmdImportClipboard_Click(object sender, EventArgs e)
        {
            List<TORDARIX_CoatingItem> importedCoatings = new List<TORDARIX_CoatingItem>();
            bool bCoatingsSet = this.ClipBoardtoCoatings(ref importedCoatings);

            if (bCoatingsSet)
            {
                CurrentCoating.CoatingData = importedCoatings;
                this.DisplayCurrentCoating();
            }
    
        }

        /// <summary>
        /// Splits the clipboard text on CRLF and each line on tabs, spaces or semicolons, then
        /// parses up to four numbers per line in the current culture and fills missing ones with 0.
        /// Example: "400\t12;3" gives [400, 12, 3, 0]. Only the first three values go into each
        /// item, but a non-numeric fourth token still fails the import. On any failure the list is
        /// set to null, a message is shown and false is returned.
        /// </summary>
        private bool ClipBoardtoCoatings(ref List<TORDARIX_CoatingItem> myCoatings)
        {
            string clipboardValues = null;

            myCoatings = new List<TORDARIX_CoatingItem>();

            try
            {
                

                clipboardValues = Clipboard.GetText(TextDataFormat.Text);
                List<double[]> clipboardExtract = new List<double[]>();
                string[] valueArr = new string[0];
                double[] extractValues = new double[0];

                foreach (string line in clipboardValues.Split(new string[] { "\r\n" }, int.MaxValue,
                                                    StringSplitOptions.RemoveEmptyEntries))
                {
                    valueArr = line.Split(new string[] { "\t", " ", ";" }, StringSplitOptions.RemoveEmptyEntries);
                    extractValues = new double[4];
                    if (valueArr.Length > 0) extractValues[0] = Convert.ToDouble(valueArr[0]);
                    if (valueArr.Length > 1) extractValues[1] = Convert.ToDouble(valueArr[1]);
                    if (valueArr.Length > 2) extractValues[2] = Convert.ToDouble(valueArr[2]);
                    if (valueArr.Length > 3) extractValues[3] = Convert.ToDouble(valueArr[3]);

                    clipboardExtract.Add(extractValues);
                }

                // Empty clipboard text splits into no lines; throwing here sends that case through
                // the same error message as a parse failure.
                if (clipboardExtract.Count == 0)
                {
                    throw new Exception();
                }

                foreach (double[] lineData in clipboardExtract)
                {
                    myCoatings.Add(new TORDARIX_CoatingItem(lineData[0], lineData[1], lineData[2]));
                }

            }
            catch 
            {
                myCoatings = null;
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    MessageBox.Show(

                        "Fehler beim importieren aus der Zwischenablage - Stellen Sie sicher das die Werte die Sie importieren wollen in der Zwischenablage sind und " +
                        "das sie das erwartete Format aufweisen. Das Programm erwartet zwei bis vier numerische Werte pro Zeile; diese Werte müssen durch " +
                        "Tabulatorzeichen, Leerzeichen oder Strichpunkte getrennt sein.", "TORDARIX LambdaSpect",
                         MessageBoxButtons.OK, MessageBoxIcon.Error
                        );
                }
                else
                {
                    MessageBox.Show(

                    "Import from Clipboard failed. Make sure the values you want to import are on the clipboard and " +
                    "in the expected format. The program expects two to four values per line; the values must be separated by tab characters, " +
                    "space characters or semicolon characters.", "TORDARIX LambdaSpect",
                     MessageBoxButtons.OK, MessageBoxIcon.Error
                    );
                }
                return false;
            }
            return true;

        }

        private void cmdImportFile_Click(object sender, EventArgs e)
        {
            List<TORDARIX_CoatingItem> importedCoatings = new List<TORDARIX_CoatingItem>();
            bool bCoatingsSet = this.ImportCoatingData(ref importedCoatings);


            if (bCoatingsSet)
            {
                CurrentCoating.CoatingData = importedCoatings;
                this.DisplayCurrentCoating();
            }
        }

        /// <summary>
        /// Reads the chosen file line by line and splits each line on spaces, tabs or semicolons.
        /// If the current culture uses a comma as its decimal separator, dots are turned into
        /// commas first so that "400.5" still parses. At most three values per line are parsed and
        /// missing ones become 0, so a blank line adds a (0, 0, 0) row. A cancelled dialog returns
        /// false without a message; a parse or read error returns false with a message and sets the
        /// list to null.
        /// </summary>
        private bool ImportCoatingData(ref List<TORDARIX_CoatingItem> importedCoatings)
        {
            OpenFileDialog fileSelector = new OpenFileDialog();
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                fileSelector.Title = "Wählen Sie eine Datei mit Spektralwerten aus";
            }
            else
            {
                fileSelector.Title = "Select the file that contains the spectral data";
            }

            if (fileSelector.ShowDialog() == DialogResult.OK)
            {
                bool german = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",";
                try
                {
                    importedCoatings = new List<TORDARIX_CoatingItem>();
                    string readLine = "";
                    string[] arrayString = null;
                    double[] arrayValues = null;

                    using (StreamReader sr = new StreamReader(fileSelector.FileName))
                    {
                        while (!sr.EndOfStream)
                        {
                            readLine = sr.ReadLine();
                            arrayString = readLine.Split(new string[] { " ", "\t", ";" }, StringSplitOptions.RemoveEmptyEntries);
                            if (german)
                            {
                                if (arrayString.Length > 0) arrayString[0] = arrayString[0].Replace(".", ",");
                                if (arrayString.Length > 1) arrayString[1] = arrayString[1].Replace(".", ",");
                                if (arrayString.Length > 2) arrayString[2] = arrayString[2].Replace(".", ",");
                                if (arrayString.Length > 3) arrayString[3] = arrayString[3].Replace(".", ",");
                            }

                            arrayValues = new double[3];

                            if (arrayString.Length > 0) arrayValues[0] = Convert.ToDouble(arrayString[0]);
                            if (arrayString.Length > 1) arrayValues[1] = Convert.ToDouble(arrayString[1]);
                            if (arrayString.Length > 2) arrayValues[2] =   Convert.ToDouble(arrayString[2]);

                            importedCoatings.Add(new TORDARIX_CoatingItem(arrayValues[0], arrayValues[1], arrayValues[2]));
                        }
                    }
                }
                catch
                {
                    importedCoatings = null;
                    if (TORDARIX_Utility.Language == "Deutsch")
                    {
                        MessageBox.Show("Fehler beim importieren aus der Datei - Stellen Sie sicher das die ausgewählte Datei Ihre Werte enthält und " +
                                        "das sie das erwartete Format aufweist. Das Programm erwartet zwei numerische Werte pro Zeile; diese Werte müssen " +
                                        "durch ein Tabulatorzeichen, ein Leerzeichen oder einen Strichpunkt getrennt sein.", "TORDARIX LambdaSpect",
                                         MessageBoxButtons.OK, MessageBoxIcon.Error
                        );
                    }
                    else
                    {
                        MessageBox.Show(

                        "Import from File failed. Make sure the selected file contains vour values and is in the expected format. "+
                        "The program expects two values per line; the values must be separated by a single tab character, " +
                        "a single space character or a single semicolon character.", "TORDARIX LambdaSpect",
                         MessageBoxButtons.OK, MessageBoxIcon.Error
                        );
                    }
                    return false;
                }
                return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Shows a warning in the UI language whenever ExportData returns false.
        /// </summary>
        private void cmdExportClipboard_Click(object sender, EventArgs e)
        {
            if (!this.ExportData(false))
            {
                string sMsg = "";
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    sMsg = "Export in die Zwischenablage ist fehlgeschlagen!";
                }
                else
                {
                    sMsg = "Export to Clipboard failed!";
                }       
                MessageBox.Show(sMsg, "TORDARIX LambdaSpect",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            
            }                         
        }



        /// <summary>
        /// Same as the clipboard handler, for export to a file.
        /// </summary>
        private void cmdExportFile_Click(object sender, EventArgs e)
        {
            if (!this.ExportData(true))
            {
                string sMsg = "";
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    sMsg = "Export in die Datei ist fehlgeschlagen!";
                }
                else
                {
                    sMsg = "Export to File failed!";
                }       
                MessageBox.Show(sMsg, "TORDARIX LambdaSpect",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            
            }           
        }

        /// <summary>
        /// Fills both combo boxes with the grid's column names (Wavelength, Reflection, Absorption,
        /// Transmission in the designer) and preselects the first two. The grid therefore needs at
        /// least two columns, or setting SelectedIndex = 1 throws.
        /// </summary>
        private void FillSwitchComboBoxes()
        {
            cmbColumn1.Items.Clear();
            cmbColumn1.BeginUpdate();
            foreach (DataGridViewColumn col in this.dgvCoatingData.Columns)
            {
                cmbColumn1.Items.Add(col.Name);                
            }            
            cmbColumn1.SelectedIndex = 0;
            cmbColumn1.EndUpdate();

            cmbColumn2.Items.Clear();
            cmbColumn2.BeginUpdate();
            foreach (DataGridViewColumn col in this.dgvCoatingData.Columns)
            {
                cmbColumn2.Items.Add(col.Name);
            }
            cmbColumn2.SelectedIndex = 1;
            cmbColumn2.EndUpdate();
        }

        /// <summary>
        /// Swaps the values of the two chosen columns in every row. Both arrays are read before any
        /// write, so neither side sees values that were already overwritten. Example: a row with
        /// Reflection 10 and Absorption 2 becomes Reflection 2 and Absorption 10. The write-back
        /// switches have no Transmission case, so choosing Transmission copies its values into the
        /// other column and leaves Transmission as it was. Choosing the same column twice changes
        /// nothing but still refreshes.
        /// </summary>
        private void cmdSwitch_Click(object sender, EventArgs e)
        {
            if (this.dgvCoatingData.Rows.Count > 0)
            {
                if (this.cmbColumn1.SelectedItem.ToString() != this.cmbColumn2.SelectedItem.ToString())
                {

                    double[] tmpArr = null;
                    switch (this.cmbColumn1.SelectedItem.ToString())
                    {
                        case "Wavelength":
                            tmpArr = this.currentCoating.CoatingData.Select(coat => coat.Wavelength).ToArray();
                            break;
                        case "Transmission":
                            tmpArr = this.currentCoating.CoatingData.Select(coat => coat.Transmission).ToArray();
                            break;
                        case "Reflection":
                            tmpArr = this.currentCoating.CoatingData.Select(coat => coat.Reflection).ToArray();
                            break;
                        case "Absorption":
                            tmpArr = this.currentCoating.CoatingData.Select(coat => coat.Absorption).ToArray();
                            break;
                    }
                    double[] tmpArr2 = null;
                    switch (this.cmbColumn2.SelectedItem.ToString())
                    {
                        case "Wavelength":
                            tmpArr2 = this.currentCoating.CoatingData.Select(coat => coat.Wavelength).ToArray();
                            break;
                        case "Transmission":
                            tmpArr2 = this.currentCoating.CoatingData.Select(coat => coat.Transmission).ToArray();
                            break;
                        case "Reflection":
                            tmpArr2 = this.currentCoating.CoatingData.Select(coat => coat.Reflection).ToArray();
                            break;
                        case "Absorption":
                            tmpArr2 = this.currentCoating.CoatingData.Select(coat => coat.Absorption).ToArray();
                            break;
                    }

                    switch (this.cmbColumn1.SelectedItem.ToString())
                    {
                        case "Wavelength":
                            for (int i = 0; i < tmpArr2.Length; i++)
                            {
                                this.currentCoating.CoatingData[i].Wavelength = tmpArr2[i];
                            }
                            break;
                        case "Reflection":
                            for (int i = 0; i < tmpArr2.Length; i++)
                            {
                                this.currentCoating.CoatingData[i].Reflection = tmpArr2[i];
                            }
                            break;
                        case "Absorption":
                            for (int i = 0; i < tmpArr2.Length; i++)
                            {
                                this.currentCoating.CoatingData[i].Absorption = tmpArr2[i];
                            }
                            break;
                    }
                    switch (this.cmbColumn2.SelectedItem.ToString())
                    {
                        case "Wavelength":
                            for (int i = 0; i < tmpArr.Length; i++)
                            {
                                this.currentCoating.CoatingData[i].Wavelength = tmpArr[i];
                            }
                            break;
                        case "Reflection":
                            for (int i = 0; i < tmpArr.Length; i++)
                            {
                                this.currentCoating.CoatingData[i].Reflection = tmpArr[i];
                            }
                            break;
                        case "Absorption":
                            for (int i = 0; i < tmpArr.Length; i++)
                            {
                                this.currentCoating.CoatingData[i].Absorption = tmpArr[i];
                            }
                            break;
                    }
                }

                // Clearing the DataSource first makes the grid rebuild from the list whose items
                // were changed in place.
                this.dgvCoatingData.DataSource = null;
                this.dgvCoatingData.DataSource = this.currentCoating.CoatingData;
                this.DisplayCurrentCoating();

            }
        }

        /// <summary>
        /// Stores the picked colour as the override colour; it does not change bUseOverrideColor.
        /// </summary>
        private void lblOverrideColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.lblOverrideColor.BackColor = dlg.Color;
                this.CurrentCoating.CoatingOverrideColor = new TORDARIX_Color(this.lblOverrideColor.BackColor);
            }

        }

        /// <summary>
        /// Shows the colour that TORDARIX_Utility.GetColorFromCoating derives for the coating; it
        /// runs after every redraw, so it replaces a colour set by hand on the swatch.
        /// </summary>
        private void updateLabel()
        {
            this.lblOverrideColor.BackColor = TORDARIX_Utility.GetColorFromCoating(this.CurrentCoating);
        }

        /// <summary>
        /// Enables the swatch and copies the checkbox state and the swatch's current colour into
        /// the coating. That colour may be the derived one set by updateLabel, so turning the
        /// override on fixes whatever the swatch shows at that moment.
        /// </summary>
        private void chkCoating_CheckedChanged(object sender, EventArgs e)
        {
            lblOverrideColor.Enabled = chkOverrideColor.Checked;
            CurrentCoating.bUseOverrideColor = chkOverrideColor.Checked;
            CurrentCoating.CoatingOverrideColor = new TORDARIX_Color(lblOverrideColor.BackColor);
        }

        /// <summary>
        /// Collapses the window to its compact height.
        /// </summary>
        private void cmdUp_Click(object sender, EventArgs e)
        {
            Extended = false;
        }
        /// <summary>
        /// Expands the window to its full height.
        /// </summary>
        private void cmdDown_Click(object sender, EventArgs e)
        {
            Extended = true;
        }
        /// <summary>
        /// Sets the window height to 753 (full) or 365 (compact) plus an offset: -39 when the
        /// background is transparent, +5 at 120 DPI and +15 at 144 DPI, with no correction at any
        /// other DPI. Example: transparent background at 144 DPI and extended gives 753 - 39 + 15 =
        /// 729. cmdUp and cmdDown share one location in the designer, so only the button that
        /// reverses the current state is visible.
        /// </summary>
        public bool Extended
        {
            get
            {
                return this.extended;
            }
            set
            {
                this.extended = value;
                int offset = 0;
                if (TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
                {
                    offset = -39;
                }
                float dpi = this.CreateGraphics().DpiX;
                if (dpi == 120)
                    offset += 5;
                else if (dpi == 144)
                    offset += 15;
                if (this.extended)
                {
                    this.Height = 753 + offset;
                    this.cmdUp.Visible = true;
                    this.cmdDown.Visible = false;
                }
                else
                {
                    this.Height = 365 + offset;
                    this.cmdUp.Visible = false;
                    this.cmdDown.Visible = true;
                }
            }
        }
    }
}
