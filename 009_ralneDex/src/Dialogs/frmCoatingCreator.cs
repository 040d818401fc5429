/*
 * Edits a coating's wavelength table in a Windows Forms dialog, where each row holds reflection,
 * absorption and transmission values. The constructor picks a working coating according to the
 * dialog mode, fills the column-swap combo boxes, binds the grid to the coating's CoatingData list
 * and draws the chart. Grid edits, clipboard or file imports, the Initialize button and the column
 * swap all change that list, either in place or by replacing it. They then redraw through
 * DisplayCurrentCoating, or through DrawChart followed by updateLabel. Save puts the working
 * coating into FX64_Utility.Coatings and writes every custom coating to XML. The Extended property
 * switches the form between a tall and a short height.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Diagnostics = System.Diagnostics;
using FX64_TR = ralneDex.Lang;
using ralneDex.FX64_Controls;
using OpticData;
using System.IO;
namespace ralneDex.Dialogs
{
    /// <summary>
    /// Dialog that edits one coating's per-wavelength table. In Edit mode it works on a clone that
    /// keeps the passed coating's InternalName, so Cancel leaves that coating unchanged. New and
    /// EditCopy work on a clone with a new InternalName.
    /// </summary>
    public class frmCoatingCreator : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        /// <summary>
        /// Working coating that the grid, chart and import/export code read and write; the code
        /// uses this field and the CurrentCoating property interchangeably.
        /// </summary>
        private FX64_Coating currentCoating;

        public FX64_Coating CurrentCoating
        {
            get { return currentCoating; }
            set { currentCoating = value; }
        }

        private bool bFilling;

        /// <summary>
        /// Set to true only by cmdDelete_Click and reset by Save; OnClosing asks for confirmation
        /// only while it is true, so grid edits and imports alone never trigger that prompt.
        /// </summary>
        private bool bDirty;

        public bool BDirty
        {
            get { return bDirty; }
        }

        /// <summary>
        /// Replaced by the constructor argument; Save reads it to decide whether an entry with the
        /// same InternalName is removed before the working coating is added.
        /// </summary>
        private DialogMode mode = DialogMode.New;

        /// <summary>
        /// Edit works on the passed coating's own identity; New and EditCopy differ only in the
        /// name suffix they append (" new" or " copy").
        /// </summary>
        public enum DialogMode
        {
            Edit,
            New,
            EditCopy
        }

        #region ctor
        /// <summary>
        /// Setting txtName.Text fires txtName_TextChanged before CurrentCoating is assigned; the
        /// null check in that handler keeps this first change from failing.
        /// </summary>
        public frmCoatingCreator(FX64_Coating argSelectedItem, DialogMode mode)
        {
            InitializeComponent();
            this.Extended = true;
            this.mode = mode;

            Opacity = 0;

            switch (mode)
            {
                case DialogMode.Edit:
                    // In Edit mode the name is copied unchanged, and the override color and its
                    // use flag are copied onto the clone explicitly, because the label and
                    // checkbox below are initialised from the clone.
                    txtName.Text = argSelectedItem.CoatingName;
                    CurrentCoating = argSelectedItem.clone(false);
                    CurrentCoating.CoatingOverrideColor = argSelectedItem.CoatingOverrideColor;
                    CurrentCoating.bUseOverrideColor = argSelectedItem.bUseOverrideColor;
                    break;

                case DialogMode.New:
                    // CopyCoating clones with clone(true) and applies the suffixed name; the fresh
                    // GUID means Save finds no entry with a matching InternalName and adds the
                    // coating next to its source.
                    txtName.Text = argSelectedItem.CoatingName + " new";
                    CurrentCoating = this.CopyCoating(argSelectedItem, txtName.Text);
                    CurrentCoating.IsCustomCoating = true;
                    CurrentCoating.InternalName = Guid.NewGuid().ToString();
                    break;

                case DialogMode.EditCopy:
                    txtName.Text = argSelectedItem.CoatingName + " copy";
                    CurrentCoating = this.CopyCoating(argSelectedItem, txtName.Text);
                    CurrentCoating.IsCustomCoating = true;
                    CurrentCoating.InternalName = Guid.NewGuid().ToString();
                    break;
            }

            // The label colour is set before the checkbox, because changing Checked fires
            // chkCoating_CheckedChanged, which writes the label's BackColor back into the coating;
            // the reverse order would store the label's designer default of white instead.
            lblOverrideColor.BackColor = CurrentCoating.CoatingOverrideColor.AsSystemDrawingColor();
            chkOverrideColor.Checked = CurrentCoating.bUseOverrideColor;

            // Errors here are logged and swallowed so the dialog still opens; for example, an
            // empty CoatingData makes the Max call in DrawChart throw, and that exception is
            // caught at this point.
            try
            {
                FillSwitchComboBoxes();
                DisplayCurrentCoating();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);

                FX64_Utility.Log("Exception in FX64_CoatingCreator ctor FX64_CoatingCreator");
            }
        }

        /// <summary>
        /// Draws an empty chart over the fixed 380–780 nm window in 50 nm steps, with intensity
        /// from 0 to 100 in steps of 25, using the same argument layout as the call at the end of
        /// DrawChart.
        /// </summary>
        internal void initChart()
        {
            fX64_Graph1.DrawChart(null, 380, 780, 50, 0, 100, 25,
                                FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"),
                                FX64_Utility.LambdaSpectApplication.rm.GetString("strIntensityPercent"));
        }

        /// <summary>
        /// Turns the list into [wavelength, value] pairs for whichever of the three radio buttons
        /// is checked, and uses that button's text as the chart title; if none were checked, data
        /// would stay empty and Max would throw.
        /// </summary>
        internal void DrawChart(List<FX64_CoatingItem> displayData)
        {
            string chartTitle = "";
            List<double[]> data = new List<double[]>();

            if (radReflection.Checked)
            {
                chartTitle = radReflection.Text;

                foreach (FX64_CoatingItem item in displayData)
                {
                    data.Add(new double[] { item.Wavelength, item.Reflection });
                }
            }
            else if (radAbsorption.Checked)
            {
                chartTitle = radAbsorption.Text;

                foreach (FX64_CoatingItem item in displayData)
                {
                    data.Add(new double[] { item.Wavelength, item.Absorption });
                }
            }
            else if (radTransmission.Checked)
            {
                chartTitle = radTransmission.Text;

                foreach (FX64_CoatingItem item in displayData)
                {
                    data.Add(new double[] { item.Wavelength, item.Transmission });
                }
            }

            // The x-range always covers at least 380–780 nm and widens to include the data. For
            // example, data spanning 400–1200 gives min 380 and max 1200, a span of 820, so the
            // interval is 100; a span of exactly 400 keeps the interval at 50.
            double maxValue = data.Max(pair => pair[0]);
            double minValue = data.Min(pair => pair[0]);
            double yInterval = 50.0;

            if (maxValue < 780)
                maxValue = 780;
            if (minValue > 380)
                minValue = 380;

            // Span thresholds: above 2000 gives 500, above 1000 gives 250, above 400 gives 100,
            // and anything else stays at 50. The variable is named yInterval, but it is computed
            // from wavelengths and passed in the x-step position.
            double totalRange = maxValue - minValue;
            if (totalRange > 2000)
                yInterval = 500.0;
            if (totalRange > 1000 && totalRange <= 2000)
                yInterval = 250.0;
            if (totalRange > 400 && totalRange <= 1000)
                yInterval = 100.0;

            fX64_Graph1.DrawChart(data, minValue, maxValue, yInterval, 0, 100, 25,
                                FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"),
                                chartTitle);
        }

        /// <summary>
        /// Returns one colour per whole nanometre from the rounded minimum up to the rounded
        /// maximum, inclusive. Convert.ToInt32 rounds halves to the nearest even number, so 380.5
        /// becomes 380. If the minimum is greater than the maximum, the array comes back empty;
        /// Array.Resize copies the array on every step.
        /// </summary>
        public System.Drawing.Color[] GetWavelengthGradient(double MinWavelength, double MaxWavelength, double Gamma, int MaxIntensity)
        {
            Color[] clrColors = new Color[] { };

            int minWavelength = Convert.ToInt32(MinWavelength);
            int maxWavelength = Convert.ToInt32(MaxWavelength);
            for (int wavelength = minWavelength; wavelength <= maxWavelength; wavelength++)
            {
                Array.Resize(ref clrColors, clrColors.Length + 1);

                clrColors[clrColors.Length - 1] = GetWavelengthColor(wavelength, Gamma, MaxIntensity);
            }

            return clrColors;
        }

        /// <summary>
        /// Maps a wavelength to an approximate visible colour using linear ramps between the band
        /// edges 350, 440, 490, 510, 580, 645 and 780 nm, and returns black outside 350–780. For
        /// example, 470 nm gives green (470−440)/50 = 0.6 and blue 1; with Gamma 1, MaxIntensity
        /// 255 and factor 1, the result is (0, 153, 255).
        /// </summary>
        public System.Drawing.Color GetWavelengthColor(int Wavelength, double Gamma, int MaxIntensity)
        {
            double Red, Green, Blue;

            // Only a negative gamma is replaced, so a gamma of 0 stays and is handled by the zero
            // check in AdjustFactor.
            if (Gamma < 0)
            {
                Gamma = 1.0;
            }
            if (MaxIntensity < 0 | MaxIntensity > 255)
            {
                MaxIntensity = 255;
            }

            if (Wavelength >= 350 && Wavelength <= 439)
            {
                Red = -(Wavelength - 440.0) / (440.0 - 350.0);
                Green = 0.0;
                Blue = 1.0;
            }
            else if (Wavelength >= 440 && Wavelength <= 489)
            {
                Red = 0.0;
                Green = (Wavelength - 440.0) / (490.0 - 440.0);
                Blue = 1.0;
            }
            else if (Wavelength >= 490 && Wavelength <= 509)
            {
                Red = 0.0;
                Green = 1.0;
                Blue = -(Wavelength - 510.0) / (510.0 - 490.0);
            }
            else if (Wavelength >= 510 && Wavelength <= 579)
            {
                Red = (Wavelength - 510.0) / (580.0 - 510.0);
                Green = 1.0;
                Blue = 0.0;
            }
            else if (Wavelength >= 580 && Wavelength <= 644)
            {
                Red = 1.0;
                Green = -(Wavelength - 645.0) / (645.0 - 580.0);
                Blue = 0.0;
            }
            else if (Wavelength >= 645 && Wavelength <= 780)
            {
                Red = 1.0;
                Green = 0.0;
                Blue = 0.0;
            }
            else
            {
                Red = 0.0;
                Green = 0.0;
                Blue = 0.0;
            }

            // Dims the ends of the range: the factor rises from 0.3 at 350 nm to 1 at 420 nm and
            // falls back to 0.3 at 780 nm. For example, 385 nm gives 0.3 + 0.7·35/70 = 0.65, and
            // so does 740 nm (0.3 + 0.7·40/80).
            double factor = 0;

            if (Wavelength >= 350 && Wavelength <= 419)
            {
                factor = 0.3 + 0.7 * (Wavelength - 350.0) / (420.0 - 350.0);
            }
            else if (Wavelength >= 420 && Wavelength <= 700)
            {
                factor = 1.0;
            }
            else if (Wavelength >= 701 && Wavelength <= 780)
            {
                factor = 0.3 + 0.7 * (780.0 - Wavelength) / (780.0 - 700.0);
            }
            else
            {
                factor = 0.0;
            }

            Red = (double)AdjustFactor(Red, factor, MaxIntensity, Gamma);
            Green = (double)AdjustFactor(Green, factor, MaxIntensity, Gamma);
            Blue = (double)AdjustFactor(Blue, factor, MaxIntensity, Gamma);

            return Color.FromArgb((int)Red, (int)Green, (int)Blue);
        }

        /// <summary>
        /// Computes round(MaxIntensity · (Color·Factor)^Gamma). A zero channel returns 0 straight
        /// away because Math.Pow(0, 0) is 1, which would otherwise turn an unlit channel fully on
        /// when Gamma is 0.
        /// </summary>
        private int AdjustFactor(double Color, double Factor, int MaxIntensity, double Gamma)
        {
            if (Color == 0.0)
            {
                return 0;
            }
            else
            {
                return (int)Math.Round(MaxIntensity * Math.Pow(Color * Factor, Gamma));
            }
        }

        #endregion

        #region events

        /// <summary>
        /// When several cells are selected, the value of the edited cell is copied into each of
        /// them, even cells in other columns. The grid is bound to CoatingData, so the items are
        /// already updated when the chart is redrawn.
        /// </summary>
        private void dgvCoatingData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvCoatingData.SelectedCells.Count > 1)
            {
                foreach (DataGridViewCell cell in dgvCoatingData.SelectedCells)
                {
                    cell.Value = dgvCoatingData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                }
            }

            DrawChart(currentCoating.CoatingData);
            updateLabel();
        }

        /// <summary>
        /// Shared by all three radio buttons; a switch raises the event on both the button being
        /// unchecked and the one being checked, so the chart is drawn twice.
        /// </summary>
        private void rad_CheckedChanged(object sender, EventArgs e)
        {
            DrawChart(currentCoating.CoatingData);
            updateLabel();
        }

        #endregion

        #region backend

        /// <summary>
        /// Rebinds the grid to the current list before redrawing; callers that replace CoatingData
        /// rely on this to show the new rows.
        /// </summary>
        private void DisplayCurrentCoating()
        {
            dgvCoatingData.DataSource = currentCoating.CoatingData;

            DrawChart(currentCoating.CoatingData);
            updateLabel();
        }

        /// <summary>
        /// Removes only the entry from the hidden coating combo box; the coating list and
        /// CurrentCoating are left unchanged.
        /// </summary>
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            cmbSelectedCoating.Items.Remove(cmbSelectedCoating.SelectedItem);

            bDirty = true;
        }

        /// <summary>
        /// Close runs OnClosing, which prompts only if bDirty is set.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// In Edit mode, the entry with the same InternalName is the coating the dialog was opened
        /// on; it is removed and the edited clone is added. New and EditCopy carry a fresh GUID, so
        /// they are added beside their source. Every custom coating, not only this one, is then
        /// written to CustomCoatings.xml.
        /// </summary>
        public void Save()
        {
            if (CurrentCoating != null)
            {
                FX64_Coating existingCoating = FX64_Utility.Coatings.FirstOrDefault(coating => coating.InternalName == CurrentCoating.InternalName);
                if (existingCoating != null)
                {
                    if (this.mode == DialogMode.Edit)
                    {
                        FX64_Utility.Coatings.Remove(existingCoating);
                    }

                }

                // In Edit mode with no matching InternalName, the clone is still added; outside
                // Edit mode a matching entry is kept and the clone is added next to it.
                FX64_Utility.Coatings.Add(CurrentCoating);
            }

            // The file lives under the application's system folder; the whole custom subset of
            // FX64_Utility.Coatings is written, not only this coating.
            string customCoatingPath = Path.Combine(FX64_Utility.SystemFolder, "Data\\Coating\\CustomCoatings.xml");

            FX64_Serialization.writeXML(FX64_Utility.Coatings.Where(c => c.IsCustomCoating == true).ToList(), customCoatingPath);

            // Cleared before Close so OnClosing does not ask for confirmation after a save.
            bDirty = false;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Writes one line per item with wavelength, reflection, absorption and transmission
        /// separated by tabs; the doubles are formatted in the current culture. It returns false
        /// for a null coating, a dismissed save dialog or any write error, which is logged.
        /// </summary>
        private bool ExportData(bool bToFile)
        {
            if (currentCoating == null)
                return false;

            StringBuilder data = new StringBuilder();

            foreach (FX64_CoatingItem item in currentCoating.CoatingData)
            {
                data.Append(item.Wavelength);
                data.Append("\t");
                data.Append(item.Reflection);
                data.Append("\t");
                data.Append(item.Absorption);
                data.Append("\t");
                data.Append(item.Transmission);
                data.Append(System.Environment.NewLine);
            }

            if (bToFile)
            {
                SaveFileDialog sfd = new SaveFileDialog();

                sfd.DefaultExt = ".txt";
                // The suggested file name is the short date and the long time with '.', '/', '\'
                // and ':' removed, so it contains only characters allowed in a file name.
                sfd.FileName = "ExportedCoating_" + DateTime.Now.Date.ToShortDateString().Replace(".", "").Replace("/", "").Replace("\\", "") + DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    // A missing target folder is created before the file is written; both branches
                    // write the same text.
                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(sfd.FileName)))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(sfd.FileName));
                            System.IO.File.WriteAllText(sfd.FileName, data.ToString());

                            return true;
                        }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                            return false;
                        }
                    }
                    else
                    {
                        try
                        {
                            System.IO.File.WriteAllText(sfd.FileName, data.ToString());

                            return true;
                        }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                            return false;
                        }
                    }
                }
                else
                    return false;
            }
            else
            {
                try
                {
                    // The clipboard branch needs no dialog; a clipboard failure is logged and
                    // reported as false.
                    Clipboard.SetData(DataFormats.Text, data.ToString());

                    return true;
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);

                    return false;
                }
            }
        }

        #endregion

        #region FX64_ILocalizable Members

        /// <summary>
        /// Only the German setting changes any text; every other language keeps the designer's
        /// English captions.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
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

                grpPropertySelection.CaptionText = "Korrektur: Spalten tauschen";
                chkOverrideColor.Text = "Farbe";
            }
        }

        #endregion

        #region events

        /// <summary>
        /// When the user answers No, the close is cancelled and the base handler is skipped; on
        /// Yes, or when nothing is dirty, the base handler runs normally.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.BDirty)
                if (MessageBox.Show(this, FX64_Utility.LambdaSpectApplication.rm.GetString("msgCloseWithoutSaving"), "FX64 LambdaSpect Custom Coating", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }

            base.OnClosing(e);
        }

        #endregion

        #region FX64_IFormWithSettings Members

        /// <summary>
        /// Persists the window position and the extended/collapsed state in a new AppSettings
        /// instance, which is saved immediately.
        /// </summary>
        public void SaveSettings()
        {
            AppSettings apps = new AppSettings();
            apps.Settings.frmCoatingCreator = this.Location;
            apps.Settings.frmCoatingCreatorExtended = this.Extended;
            apps.Save();
        }

        /// <summary>
        /// The saved position passes through AppSettings.ValidateLocation before it is applied;
        /// assigning Extended recomputes the form height.
        /// </summary>
        public void LoadSettings()
        {
            AppSettings apps = new AppSettings();

            this.Location = AppSettings.ValidateLocation(apps.Settings.frmCoatingCreator);

            this.Extended = apps.Settings.frmCoatingCreatorExtended;
        }

        #endregion

        private void cmdCreateEmpty_Click(object sender, EventArgs e)
        {
            CreateEmptyCoating();
        }

        /// <summary>
        /// Rebuilds CoatingData as evenly spaced rows with zero values. The three inputs are
        /// checked in order, and the first invalid one shows its message, receives focus and stops
        /// the method.
        /// </summary>
        private void CreateEmptyCoating()
        {
            double MinWave = 0;
            double MaxWave = 0;
            double Step = 0;

            if (txtMinWave.ValidNumber)
            {
                MinWave = Convert.ToDouble(txtMinWave.Text);
            }
            else
            {
                MessageBox.Show(FX64_Utility.LambdaSpectApplication.rm.GetString("msgMinWLnumeric"));
                txtMinWave.Select();
                return;
            }

            if (txtMaxWave.ValidNumber)
            {
                MaxWave = Convert.ToDouble(txtMaxWave.Text);
            }
            else
            {
                MessageBox.Show(FX64_Utility.LambdaSpectApplication.rm.GetString("msgMaxWLnumeric"));
                txtMaxWave.Select();
                return;
            }

            if (txtIncrement.ValidNumber)
            {
                Step = Convert.ToDouble(txtIncrement.Text);
            }
            else
            {
                MessageBox.Show(FX64_Utility.LambdaSpectApplication.rm.GetString("msgIncrementNumeric"));
                txtIncrement.Select();
                return;
            }

            // Reversed bounds are swapped in both text boxes and read back, so the boxes show the
            // range that was actually used.
            if (MaxWave < MinWave)
            {
                txtMinWave.Text = MaxWave.ToString();
                txtMaxWave.Text = MinWave.ToString();

                MinWave = Convert.ToDouble(txtMinWave.Text);
                MaxWave = Convert.ToDouble(txtMaxWave.Text);
            }

            List<FX64_CoatingItem> items = new List<FX64_CoatingItem>();

            // Both ends are inclusive: with 380, 780 and a step of 5, this gives 81 rows (380,
            // 385, … 780).
            for (double x = MinWave; x <= MaxWave; x += Step)
            {
                items.Add(new FX64_CoatingItem(x, 0, 0));
            }

            // A new AdvancedCoating, named from the name box, is created only when there is no
            // working coating; otherwise only its data list is replaced.
            if (CurrentCoating == null)
            {
                CurrentCoating = new FX64_Coating();
                CurrentCoating.CoatingType = CoatingTypeEnum.AdvancedCoating;
                CurrentCoating.CoatingName = txtName.Text;
            }

            CurrentCoating.CoatingData = items;
            DisplayCurrentCoating();
        }

        /// <summary>
        /// Clones the source with clone(true) and renames it; setting IsCustomCoating and the new
        /// InternalName is left to the constructor.
        /// </summary>
        private FX64_Coating CopyCoating(FX64_Coating argSelectedItem, string newName)
        {
            FX64_Coating coat = argSelectedItem.clone(true);
            coat.CoatingName = newName;

            return coat;
        }

        /// <summary>
        /// Keeps the coating name in step with the text box; the null check covers the assignment
        /// in the constructor that runs before CurrentCoating is set.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            if (currentCoating != null)
            {
                CurrentCoating.CoatingName = txtName.Text;
            }
        }

        /// <summary>
        /// On failure the parser returns false, so the existing data and grid are left as they
        /// were.
        /// </summary>
        private void cmdImportClipboard_Click(object sender, EventArgs e)
        {
            List<FX64_CoatingItem> res = new List<FX64_CoatingItem>();

            if (ClipBoardtoCoatings(ref res))
            {
                CurrentCoating.CoatingData = res;
                DisplayCurrentCoating();
            }
        }

        /// <summary>
        /// Parses the clipboard text into rows. Lines are split only on "\r\n", and fields on tab,
        /// space or semicolon, with empty fields dropped. Up to four fields are converted with the
        /// current culture and missing ones become 0, but only the first three reach the item. For
        /// example, "400;12;3" gives an item built from (400, 12, 3).
        /// </summary>
        private bool ClipBoardtoCoatings(ref List<FX64_CoatingItem> myCoatings)
        {
            string cb = null;
            myCoatings = new List<FX64_CoatingItem>();

            try
            {
                cb = Clipboard.GetText(TextDataFormat.Text);

                List<double[]> parsedData = new List<double[]>();

                string[] splits = new string[] { };
                double[] res = new double[] { };

                foreach (string line in cb.Split(
                             new string[] { "\r\n" },
                             int.MaxValue,
                             StringSplitOptions.RemoveEmptyEntries))
                {
                    splits = line.Split(new string[] { "\t", " ", ";" }, StringSplitOptions.RemoveEmptyEntries);

                    res = new double[] { 0.0, 0.0, 0.0, 0.0 };
                    if (splits.Length > 0)
                        res[0] = Convert.ToDouble(splits[0]);
                    if (splits.Length > 1)
                        res[1] = Convert.ToDouble(splits[1]);
                    if (splits.Length > 2)
                        res[2] = Convert.ToDouble(splits[2]);
                    if (splits.Length > 3)
                        res[3] = Convert.ToDouble(splits[3]);
                    parsedData.Add(res);
                }

                // An empty or missing clipboard text yields no lines, and this throw sends that
                // case to the same error message as a parse failure.
                if (parsedData.Count == 0)
                    throw new Exception();

                foreach (var item in parsedData)
                {
                    myCoatings.Add(new FX64_CoatingItem(item[0], item[1], item[2]));
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                // The out list is set to null so the caller cannot use a partly filled list; the
                // caller checks only the return value.
                myCoatings = null;
                if (FX64_Utility.Language == "Deutsch")
                {
                    MessageBox.Show("Fehler beim importieren aus der Zwischenablage - Stellen Sie sicher das die Werte die Sie importieren wollen in der Zwischenablage sind und das sie das erwartete Format aufweisen. Das Programm erwartet zwei bis vier numerische Werte pro Zeile; diese Werte müssen durch Tabulatorzeichen, Leerzeichen oder Strichpunkte getrennt sein.", "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(Lang.Tr("Import from Clipboard failed. Make sure the values you want to import are on the clipboard and in the expected format. The program expects two to four values per line; the values must be separated by tab characters, space characters or semicolon characters."), Lang.Tr("FX64 LambdaSpect"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return false;
            }

            return true;
        }

        private void cmdImportFile_Click(object sender, EventArgs e)
        {
            List<FX64_CoatingItem> res = new List<FX64_CoatingItem>();

            if (ImportCoatingData(ref res))
            {
                CurrentCoating.CoatingData = res;
                DisplayCurrentCoating();
            }
        }

        /// <summary>
        /// Reads a chosen text file with the same field separators, one item per line; a dismissed
        /// dialog returns false without a message.
        /// </summary>
        private bool ImportCoatingData(ref List<FX64_CoatingItem> importedCoatings)
        {

            OpenFileDialog ofd = new OpenFileDialog();

            if (FX64_Utility.Language == "Deutsch")
            {
                ofd.Title = "Wählen Sie eine Datei mit Spektralwerten aus";
            }
            else
            {
                ofd.Title = Lang.Tr("Select the file that contains the spectral data");
            }

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // When the culture's decimal separator is a comma, dots in the first four fields
                // are turned into commas so that "400.5" parses as 400,5; the clipboard import
                // does no such replacement.
                bool isGermanLocale = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",";

                try
                {
                    importedCoatings = new List<FX64_CoatingItem>();
                    string[] splits = null;
                    double[] res = null;

                    using (StreamReader s = new StreamReader(ofd.FileName))
                    {
                        while (!s.EndOfStream)
                        {
                            splits = s.ReadLine().Split(new string[] { " ", "\t", ";" }, StringSplitOptions.RemoveEmptyEntries);

                            if (isGermanLocale)
                            {
                                if (splits.Length > 0)
                                    splits[0] = splits[0].Replace(".", ",");
                                if (splits.Length > 1)
                                    splits[1] = splits[1].Replace(".", ",");
                                if (splits.Length > 2)
                                    splits[2] = splits[2].Replace(".", ",");
                                if (splits.Length > 3)
                                    splits[3] = splits[3].Replace(".", ",");
                            }

                            // Only three fields are converted and missing ones become 0, so a
                            // blank line adds a row whose fields are all 0.
                            res = new double[] { 0.0, 0.0, 0.0 };
                            if (splits.Length > 0)
                                res[0] = Convert.ToDouble(splits[0]);
                            if (splits.Length > 1)
                                res[1] = Convert.ToDouble(splits[1]);
                            if (splits.Length > 2)
                                res[2] = Convert.ToDouble(splits[2]);

                            importedCoatings.Add(new FX64_CoatingItem(res[0], res[1], res[2]));
                        }
                    }
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    importedCoatings = null;
                    if (FX64_Utility.Language == "Deutsch")
                    {
                        MessageBox.Show("Fehler beim importieren aus der Datei - Stellen Sie sicher das die ausgewählte Datei Ihre Werte enthält und das sie das erwartete Format aufweist. Das Programm erwartet zwei numerische Werte pro Zeile; diese Werte müssen durch ein Tabulatorzeichen, ein Leerzeichen oder einen Strichpunkt getrennt sein.", "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(Lang.Tr("Import from File failed. Make sure the selected file contains vour values and is in the expected format. The program expects two values per line; the values must be separated by a single tab character, a single space character or a single semicolon character."), Lang.Tr("FX64 LambdaSpect"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    return false;
                }

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// ExportData also returns false when nothing is exported, so this warning appears in that
        /// case too.
        /// </summary>
        private void cmdExportClipboard_Click(object sender, EventArgs e)
        {
            if (!ExportData(false))
            {
                string exportFailedMessage = "";

                if (FX64_Utility.Language == "Deutsch")
                {
                    exportFailedMessage = "Export in die Zwischenablage ist fehlgeschlagen!";
                }
                else
                {
                    exportFailedMessage = Lang.Tr("Export to Clipboard failed!");
                }

                MessageBox.Show(exportFailedMessage, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// A dismissed save dialog also returns false from ExportData, so cancelling shows this
        /// warning as well.
        /// </summary>
        private void cmdExportFile_Click(object sender, EventArgs e)
        {
            if (!ExportData(true))
            {
                string exportFailedMessage = "";

                if (FX64_Utility.Language == "Deutsch")
                {
                    exportFailedMessage = "Export in die Datei ist fehlgeschlagen!";
                }
                else
                {
                    exportFailedMessage = Lang.Tr("Export to File failed!");
                }

                MessageBox.Show(exportFailedMessage, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Both combo boxes list the grid's column names in grid order (Wavelength, Reflection,
        /// Absorption, Transmission) and default to the first two; cmdSwitch_Click matches on these
        /// exact names.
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
        /// Swaps the values of two columns across all rows. Both columns are copied into arrays
        /// before anything is written, so the second write does not read values the first write has
        /// already replaced.
        /// </summary>
        private void cmdSwitch_Click(object sender, EventArgs e)
        {
            if (this.dgvCoatingData.Rows.Count > 0)
            {
                if (cmbColumn1.SelectedItem.ToString() != cmbColumn2.SelectedItem.ToString())
                {
                    double[] data1 = null, data2 = null;

                    // Transmission can be read as a source, but the write switches below have no
                    // Transmission case, so a swap that involves it changes only the other column.
                    switch (cmbColumn1.SelectedItem.ToString())
                    {
                        case "Wavelength":
                            data1 = this.CurrentCoating.CoatingData.Select(coat => coat.Wavelength).ToArray();
                            break;
                        case "Transmission":
                            data1 = this.CurrentCoating.CoatingData.Select(coat => coat.Transmission).ToArray();
                            break;
                        case "Reflection":
                            data1 = this.CurrentCoating.CoatingData.Select(coat => coat.Reflection).ToArray();
                            break;
                        case "Absorption":
                            data1 = this.CurrentCoating.CoatingData.Select(coat => coat.Absorption).ToArray();
                            break;
                    }

                    switch (cmbColumn2.SelectedItem.ToString())
                    {
                        case "Wavelength":
                            data2 = this.CurrentCoating.CoatingData.Select(coat => coat.Wavelength).ToArray();
                            break;
                        case "Transmission":
                            data2 = this.CurrentCoating.CoatingData.Select(coat => coat.Transmission).ToArray();
                            break;
                        case "Reflection":
                            data2 = this.CurrentCoating.CoatingData.Select(coat => coat.Reflection).ToArray();
                            break;
                        case "Absorption":
                            data2 = this.CurrentCoating.CoatingData.Select(coat => coat.Absorption).ToArray();
                            break;
                    }

                    switch (cmbColumn1.SelectedItem.ToString())
                    {
                        case "Wavelength":
                            for (int i = 0; i < data2.Length; i++)
                            {
                                CurrentCoating.CoatingData[i].Wavelength = data2[i];
                            }
                            break;
                        case "Reflection":
                            for (int i = 0; i < data2.Length; i++)
                            {
                                CurrentCoating.CoatingData[i].Reflection = data2[i];
                            }
                            break;
                        case "Absorption":
                            for (int i = 0; i < data2.Length; i++)
                            {
                                CurrentCoating.CoatingData[i].Absorption = data2[i];
                            }
                            break;
                    }

                    switch (cmbColumn2.SelectedItem.ToString())
                    {
                        case "Wavelength":
                            for (int i = 0; i < data1.Length; i++)
                            {
                                CurrentCoating.CoatingData[i].Wavelength = data1[i];
                            }
                            break;
                        case "Reflection":
                            for (int i = 0; i < data1.Length; i++)
                            {
                                CurrentCoating.CoatingData[i].Reflection = data1[i];
                            }
                            break;
                        case "Absorption":
                            for (int i = 0; i < data1.Length; i++)
                            {
                                CurrentCoating.CoatingData[i].Absorption = data1[i];
                            }
                            break;
                    }
                }

                // The items were changed in place, so the grid is unbound and rebound to force a
                // refresh; DisplayCurrentCoating then binds it again and redraws.
                this.dgvCoatingData.DataSource = null;
                this.dgvCoatingData.DataSource = CurrentCoating.CoatingData;

                DisplayCurrentCoating();
            }
        }

        /// <summary>
        /// A confirmed colour updates both the label and the coating's override colour; cancelling
        /// the dialog changes nothing.
        /// </summary>
        private void lblOverrideColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlgColor = new ColorDialog();
            if (dlgColor.ShowDialog() == DialogResult.OK)
            {
                lblOverrideColor.BackColor = dlgColor.Color;
                CurrentCoating.CoatingOverrideColor = new FX64_Color(lblOverrideColor.BackColor);
            }
        }

        /// <summary>
        /// Replaces the label colour with whatever FX64_Utility.GetColorFromCoating returns for the
        /// coating; it runs after every redraw.
        /// </summary>
        void updateLabel()
        {
            lblOverrideColor.BackColor = FX64_Utility.GetColorFromCoating(CurrentCoating);
        }

        /// <summary>
        /// Enables colour picking only while the override is checked, and copies the flag and the
        /// label's current colour into the coating.
        /// </summary>
        private void chkCoating_CheckedChanged(object sender, EventArgs e)
        {
            lblOverrideColor.Enabled = chkOverrideColor.Checked;
            CurrentCoating.bUseOverrideColor = chkOverrideColor.Checked;
            CurrentCoating.CoatingOverrideColor = new FX64_Color(lblOverrideColor.BackColor);
        }
        private void cmdUp_Click(object sender, EventArgs e)
        {
            this.Extended = false;
        }

        private void cmdDown_Click(object sender, EventArgs e)
        {
            this.Extended = true;
        }

        /// <summary>
        /// Backing field for Extended; the form height is set only through the property setter.
        /// </summary>
        bool extended;

        /// <summary>
        /// The setter sizes the form to a tall (753) or short (365) base height, scaled by
        /// FX64_Fonts.Fit, and shows the arrow button that toggles the other state. The offset is
        /// −39 with a transparent background, plus 5 at 120 DPI or 15 at 144 DPI; for example,
        /// transparent at 144 DPI gives −24.
        /// </summary>
        public bool Extended
        {
            get { return extended; }
            set
            {
                extended = value;
                int sub = 0;

                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
                {
                    sub = -39;
                }

                float dpiX = this.CreateGraphics().DpiX;
                if (dpiX == 120)
                {
                    sub += 5;
                }
                else if (dpiX == 144)
                {
                    sub += 15;
                }

                if (extended)
                {
                    this.Height = FX64_Fonts.Fit(this, 753) + sub;

                    this.cmdUp.Visible = true;
                    this.cmdDown.Visible = false;
                }
                else
                {
                    this.Height = FX64_Fonts.Fit(this, 365) + sub;

                    this.cmdUp.Visible = false;
                    this.cmdDown.Visible = true;
                }
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls; the grid does not generate columns itself, and its four columns
        /// bind through DataPropertyName to the item properties of the same names, with
        /// Transmission read-only.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCoatingCreator));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.cmdDown = new FX64_ButtonSmall();
            this.cmdUp = new FX64_ButtonSmall();
            this.lblOverrideColor = new FX64_StaticColorLabel();
            this.chkOverrideColor = new FX64_CheckBox();
            this.grpPropertySelection = new FX64_GroupBox();
            this.cmdSwitch = new FX64_ButtonSmall();
            this.cmbColumn1 = new FX64_ComboBox(this.components);
            this.cmbColumn2 = new FX64_ComboBox(this.components);
            this.grpImport = new FX64_GroupBox();
            this.cmdImportFile = new FX64_ButtonMiddle();
            this.cmdImportClipboard = new FX64_ButtonMiddle();
            this.grpExport = new FX64_GroupBox();
            this.cmdExportFile = new FX64_ButtonMiddle();
            this.cmdExportClipboard = new FX64_ButtonMiddle();
            this.cmdCreateEmpty = new FX64_ButtonMiddle();
            this.lblStep = new Label();
            this.txtIncrement = new FX64_NumericBox();
            this.txtMaxWave = new FX64_NumericBox();
            this.txtName = new FX64_TextBox();
            this.lblMax = new Label();
            this.txtMinWave = new FX64_NumericBox();
            this.lblMinWave = new Label();
            this.fX64_Graph1 = new FX64_Graph();
            this.frmExport = new FX64_ButtonMiddle();
            this.cmdImport = new FX64_ButtonMiddle();
            this.lblReadOnly = new Label();
            this.cmdNew = new FX64_ButtonMiddle();
            this.cmdCopy = new FX64_ButtonMiddle();
            this.cmdDelete = new FX64_ButtonMiddle();
            this.radTransmission = new FX64_RadioButton();
            this.labGridAbsorption = new Label();
            this.labGridTransmission = new Label();
            this.radAbsorption = new FX64_RadioButton();
            this.radReflection = new FX64_RadioButton();
            this.cmbSelectedCoating = new FX64_ComboBox(this.components);
            this.cmdCancel = new FX64_ButtonMiddle();
            this.labGridReflection = new Label();
            this.labGridWaveLength = new Label();
            this.dgvCoatingData = new DataGridView();
            this.Wavelength = new DataGridViewTextBoxColumn();
            this.Reflection = new DataGridViewTextBoxColumn();
            this.Absorption = new DataGridViewTextBoxColumn();
            this.Transmission = new DataGridViewTextBoxColumn();
            this.fX64CoatingItemBindingSource = new BindingSource(this.components);
            this.cmdSave = new FX64_ButtonMiddle();
            this.grpPropertySelection.SuspendLayout();
            this.grpImport.SuspendLayout();
            this.grpExport.SuspendLayout();
            ((ISupportInitialize)(this.dgvCoatingData)).BeginInit();
            ((ISupportInitialize)(this.fX64CoatingItemBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdDown
            // 
            this.cmdDown.AutoSize = true;
            this.cmdDown.FlatStyle = FlatStyle.Flat;
            this.cmdDown.Font = new Font("Calibri", 8.25F);
            this.cmdDown.ForeColor = Color.FromArgb(240, 240, 240);
            this.cmdDown.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverDown;
            this.cmdDown.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverDown;
            this.cmdDown.Image = (Image)resources.GetObject("cmdDown.Image");
            this.cmdDown.ImeMode = ImeMode.NoControl;
            this.cmdDown.Location = new Point(7, 291);
            this.cmdDown.MaximumSize = new Size(24, 24);
            this.cmdDown.MinimumSize = new Size(24, 24);
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Selected = false;
            this.cmdDown.Size = new Size(24, 24);
            this.cmdDown.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalDown;
            this.cmdDown.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalDown;
            this.cmdDown.SuppressInventorSelectSetChanges = true;
            this.cmdDown.TabIndex = 215;
            this.cmdDown.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdDown.Click += new EventHandler(this.cmdDown_Click);
            // 
            // cmdUp
            // 
            this.cmdUp.AutoSize = true;
            this.cmdUp.FlatStyle = FlatStyle.Flat;
            this.cmdUp.Font = new Font("Calibri", 8.25F);
            this.cmdUp.ForeColor = Color.FromArgb(240, 240, 240);
            this.cmdUp.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOverUp;
            this.cmdUp.HoverImage_Light = global::ralneDex.Properties.Resources.LightOverUp;
            this.cmdUp.Image = (Image)resources.GetObject("cmdUp.Image");
            this.cmdUp.ImeMode = ImeMode.NoControl;
            this.cmdUp.Location = new Point(7, 291);
            this.cmdUp.MaximumSize = new Size(24, 24);
            this.cmdUp.MinimumSize = new Size(24, 24);
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Selected = false;
            this.cmdUp.Size = new Size(24, 24);
            this.cmdUp.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormalUp;
            this.cmdUp.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormalUp;
            this.cmdUp.SuppressInventorSelectSetChanges = true;
            this.cmdUp.TabIndex = 214;
            this.cmdUp.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdUp.Click += new EventHandler(this.cmdUp_Click);
            // 
            // lblOverrideColor
            // 
            this.lblOverrideColor.BackColor = Color.White;
            this.lblOverrideColor.BorderStyle = BorderStyle.Fixed3D;
            this.lblOverrideColor.Location = new Point(169, 291);
            this.lblOverrideColor.Name = "lblOverrideColor";
            this.lblOverrideColor.Size = new Size(24, 24);
            this.lblOverrideColor.StaticColor = true;
            this.lblOverrideColor.TabIndex = 206;
            this.lblOverrideColor.Click += new EventHandler(this.lblOverrideColor_Click);
            // 
            // chkOverrideColor
            // 
            this.chkOverrideColor.AutoSize = true;
            this.chkOverrideColor.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.chkOverrideColor.ImeMode = ImeMode.NoControl;
            this.chkOverrideColor.Location = new Point(67, 291);
            this.chkOverrideColor.Name = "chkOverrideColor";
            this.chkOverrideColor.RightToLeft = RightToLeft.No;
            this.chkOverrideColor.Size = new Size(67, 17);
            this.chkOverrideColor.TabIndex = 205;
            this.chkOverrideColor.Text = "Override";
            this.chkOverrideColor.UseVisualStyleBackColor = false;
            this.chkOverrideColor.CheckedChanged += new EventHandler(this.chkCoating_CheckedChanged);
            // 
            // grpPropertySelection
            // 
            this.grpPropertySelection.BackColor = Color.Transparent;
            this.grpPropertySelection.CaptionBackColor = Color.FromArgb(53, 56, 56);
            this.grpPropertySelection.CaptionForeColor = Color.Empty;
            this.grpPropertySelection.CaptionText = "Correction: Switch ColumnValues";
            this.grpPropertySelection.Controls.Add(this.cmdSwitch);
            this.grpPropertySelection.Controls.Add(this.cmbColumn1);
            this.grpPropertySelection.Controls.Add(this.cmbColumn2);
            this.grpPropertySelection.ForeColor = SystemColors.Control;
            this.grpPropertySelection.GroupBorderColor = FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpPropertySelection.Location = new Point(2, 642);
            this.grpPropertySelection.MinimumSize = new Size(20, 20);
            this.grpPropertySelection.Name = "grpPropertySelection";
            this.grpPropertySelection.Size = new Size(449, 62);
            this.grpPropertySelection.TabIndex = 204;
            // 
            // cmdSwitch
            // 
            this.cmdSwitch.AutoSize = true;
            this.cmdSwitch.FlatStyle = FlatStyle.Flat;
            this.cmdSwitch.Font = new Font("Calibri", 8.25F);
            this.cmdSwitch.ForeColor = Color.FromArgb(240, 240, 240);
            this.cmdSwitch.HoverImage_Dark = global::ralneDex.Properties.Resources.DarkOver;
            this.cmdSwitch.HoverImage_Light = global::ralneDex.Properties.Resources.LightOver;
            this.cmdSwitch.Image = (Image)resources.GetObject("cmdSwitch.Image");
            this.cmdSwitch.ImeMode = ImeMode.NoControl;
            this.cmdSwitch.Location = new Point(201, 25);
            this.cmdSwitch.MaximumSize = new Size(24, 24);
            this.cmdSwitch.MinimumSize = new Size(24, 24);
            this.cmdSwitch.Name = "cmdSwitch";
            this.cmdSwitch.Selected = false;
            this.cmdSwitch.Size = new Size(24, 24);
            this.cmdSwitch.StandardImage_Dark = global::ralneDex.Properties.Resources.DarkNormal;
            this.cmdSwitch.StandardImage_Light = global::ralneDex.Properties.Resources.LightNormal;
            this.cmdSwitch.SuppressInventorSelectSetChanges = true;
            this.cmdSwitch.TabIndex = 218;
            this.cmdSwitch.Text = "< >";
            this.cmdSwitch.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdSwitch.Click += new EventHandler(this.cmdSwitch_Click);
            // 
            // cmbColumn1
            // 
            this.cmbColumn1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmbColumn1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbColumn1.FlatStyle = FlatStyle.Flat;
            this.cmbColumn1.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmbColumn1.FormattingEnabled = true;
            this.cmbColumn1.Location = new Point(16, 22);
            this.cmbColumn1.Name = "cmbColumn1";
            this.cmbColumn1.Size = new Size(158, 21);
            this.cmbColumn1.TabIndex = 155;
            // 
            // cmbColumn2
            // 
            this.cmbColumn2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmbColumn2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbColumn2.FlatStyle = FlatStyle.Flat;
            this.cmbColumn2.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmbColumn2.FormattingEnabled = true;
            this.cmbColumn2.Location = new Point(253, 22);
            this.cmbColumn2.Name = "cmbColumn2";
            this.cmbColumn2.Size = new Size(158, 21);
            this.cmbColumn2.TabIndex = 156;
            // 
            // grpImport
            // 
            this.grpImport.BackColor = Color.Transparent;
            this.grpImport.CaptionBackColor = Color.FromArgb(53, 56, 56);
            this.grpImport.CaptionForeColor = Color.Empty;
            this.grpImport.CaptionText = "Import";
            this.grpImport.Controls.Add(this.cmdImportFile);
            this.grpImport.Controls.Add(this.cmdImportClipboard);
            this.grpImport.ForeColor = SystemColors.Control;
            this.grpImport.GroupBorderColor = FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpImport.Location = new Point(2, 573);
            this.grpImport.MinimumSize = new Size(20, 20);
            this.grpImport.Name = "grpImport";
            this.grpImport.Size = new Size(223, 66);
            this.grpImport.TabIndex = 192;
            // 
            // cmdImportFile
            // 
            this.cmdImportFile.FlatStyle = FlatStyle.Flat;
            this.cmdImportFile.Font = new Font("Calibri", 8.25F);
            this.cmdImportFile.ForeColor = SystemColors.Control;
            this.cmdImportFile.Image = (Image)resources.GetObject("cmdImportFile.Image");
            this.cmdImportFile.ImeMode = ImeMode.NoControl;
            this.cmdImportFile.Location = new Point(111, 25);
            this.cmdImportFile.MaximumSize = new Size(80, 24);
            this.cmdImportFile.MinimumSize = new Size(80, 24);
            this.cmdImportFile.Name = "cmdImportFile";
            this.cmdImportFile.Selected = false;
            this.cmdImportFile.Size = new Size(80, 24);
            this.cmdImportFile.SuppressInventorSelectSetChanges = true;
            this.cmdImportFile.TabIndex = 166;
            this.cmdImportFile.Text = "File";
            this.cmdImportFile.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdImportFile.Click += new EventHandler(this.cmdImportFile_Click);
            // 
            // cmdImportClipboard
            // 
            this.cmdImportClipboard.FlatStyle = FlatStyle.Flat;
            this.cmdImportClipboard.Font = new Font("Calibri", 8.25F);
            this.cmdImportClipboard.ForeColor = SystemColors.Control;
            this.cmdImportClipboard.Image = (Image)resources.GetObject("cmdImportClipboard.Image");
            this.cmdImportClipboard.ImeMode = ImeMode.NoControl;
            this.cmdImportClipboard.Location = new Point(22, 25);
            this.cmdImportClipboard.MaximumSize = new Size(80, 24);
            this.cmdImportClipboard.MinimumSize = new Size(80, 24);
            this.cmdImportClipboard.Name = "cmdImportClipboard";
            this.cmdImportClipboard.Selected = false;
            this.cmdImportClipboard.Size = new Size(80, 24);
            this.cmdImportClipboard.SuppressInventorSelectSetChanges = true;
            this.cmdImportClipboard.TabIndex = 165;
            this.cmdImportClipboard.Text = "Clipboard";
            this.cmdImportClipboard.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdImportClipboard.Click += new EventHandler(this.cmdImportClipboard_Click);
            // 
            // grpExport
            // 
            this.grpExport.BackColor = Color.Transparent;
            this.grpExport.CaptionBackColor = Color.FromArgb(53, 56, 56);
            this.grpExport.CaptionForeColor = Color.Empty;
            this.grpExport.CaptionText = "Export";
            this.grpExport.Controls.Add(this.cmdExportFile);
            this.grpExport.Controls.Add(this.cmdExportClipboard);
            this.grpExport.ForeColor = SystemColors.Control;
            this.grpExport.GroupBorderColor = FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpExport.Location = new Point(232, 573);
            this.grpExport.MinimumSize = new Size(20, 20);
            this.grpExport.Name = "grpExport";
            this.grpExport.Size = new Size(220, 66);
            this.grpExport.TabIndex = 190;
            // 
            // cmdExportFile
            // 
            this.cmdExportFile.FlatStyle = FlatStyle.Flat;
            this.cmdExportFile.Font = new Font("Calibri", 8.25F);
            this.cmdExportFile.ForeColor = SystemColors.Control;
            this.cmdExportFile.Image = (Image)resources.GetObject("cmdExportFile.Image");
            this.cmdExportFile.ImeMode = ImeMode.NoControl;
            this.cmdExportFile.Location = new Point(109, 24);
            this.cmdExportFile.MaximumSize = new Size(80, 24);
            this.cmdExportFile.MinimumSize = new Size(80, 24);
            this.cmdExportFile.Name = "cmdExportFile";
            this.cmdExportFile.Selected = false;
            this.cmdExportFile.Size = new Size(80, 24);
            this.cmdExportFile.SuppressInventorSelectSetChanges = true;
            this.cmdExportFile.TabIndex = 168;
            this.cmdExportFile.Text = "File";
            this.cmdExportFile.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdExportFile.Click += new EventHandler(this.cmdExportFile_Click);
            // 
            // cmdExportClipboard
            // 
            this.cmdExportClipboard.FlatStyle = FlatStyle.Flat;
            this.cmdExportClipboard.Font = new Font("Calibri", 8.25F);
            this.cmdExportClipboard.ForeColor = SystemColors.Control;
            this.cmdExportClipboard.Image = (Image)resources.GetObject("cmdExportClipboard.Image");
            this.cmdExportClipboard.ImeMode = ImeMode.NoControl;
            this.cmdExportClipboard.Location = new Point(21, 24);
            this.cmdExportClipboard.MaximumSize = new Size(80, 24);
            this.cmdExportClipboard.MinimumSize = new Size(80, 24);
            this.cmdExportClipboard.Name = "cmdExportClipboard";
            this.cmdExportClipboard.Selected = false;
            this.cmdExportClipboard.Size = new Size(80, 24);
            this.cmdExportClipboard.SuppressInventorSelectSetChanges = true;
            this.cmdExportClipboard.TabIndex = 167;
            this.cmdExportClipboard.Text = "Clipboard";
            this.cmdExportClipboard.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdExportClipboard.Click += new EventHandler(this.cmdExportClipboard_Click);
            // 
            // cmdCreateEmpty
            // 
            this.cmdCreateEmpty.FlatStyle = FlatStyle.Flat;
            this.cmdCreateEmpty.Font = new Font("Calibri", 8.25F);
            this.cmdCreateEmpty.ForeColor = SystemColors.Control;
            this.cmdCreateEmpty.Image = (Image)resources.GetObject("cmdCreateEmpty.Image");
            this.cmdCreateEmpty.ImeMode = ImeMode.NoControl;
            this.cmdCreateEmpty.Location = new Point(202, 291);
            this.cmdCreateEmpty.MaximumSize = new Size(80, 24);
            this.cmdCreateEmpty.MinimumSize = new Size(80, 24);
            this.cmdCreateEmpty.Name = "cmdCreateEmpty";
            this.cmdCreateEmpty.Selected = false;
            this.cmdCreateEmpty.Size = new Size(80, 24);
            this.cmdCreateEmpty.SuppressInventorSelectSetChanges = true;
            this.cmdCreateEmpty.TabIndex = 191;
            this.cmdCreateEmpty.Text = "Initialize";
            this.cmdCreateEmpty.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdCreateEmpty.Click += new EventHandler(this.cmdCreateEmpty_Click);
            // 
            // lblStep
            // 
            this.lblStep.AutoSize = true;
            this.lblStep.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblStep.ForeColor = SystemColors.Control;
            this.lblStep.ImeMode = ImeMode.NoControl;
            this.lblStep.Location = new Point(352, 253);
            this.lblStep.Name = "lblStep";
            this.lblStep.Size = new Size(28, 13);
            this.lblStep.TabIndex = 199;
            this.lblStep.Text = "Step";
            // 
            // txtIncrement
            // 
            this.txtIncrement.BackColor = Color.FromArgb(68, 68, 68);
            this.txtIncrement.BorderStyle = BorderStyle.FixedSingle;
            this.txtIncrement.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtIncrement.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtIncrement.IsInteger = false;
            this.txtIncrement.Location = new Point(411, 251);
            this.txtIncrement.MaxValue = 0D;
            this.txtIncrement.MinValue = 0D;
            this.txtIncrement.Name = "txtIncrement";
            this.txtIncrement.ParameterType = FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtIncrement.Precision = 12;
            this.txtIncrement.Size = new Size(40, 21);
            this.txtIncrement.StaticColor = false;
            this.txtIncrement.TabIndex = 195;
            this.txtIncrement.Text = "5";
            this.txtIncrement.TextAlign = HorizontalAlignment.Center;
            this.txtIncrement.UseMinMaxValue = false;
            this.txtIncrement.Value = 5D;
            this.txtIncrement.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // txtMaxWave
            // 
            this.txtMaxWave.BackColor = Color.FromArgb(68, 68, 68);
            this.txtMaxWave.BorderStyle = BorderStyle.FixedSingle;
            this.txtMaxWave.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtMaxWave.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtMaxWave.IsInteger = false;
            this.txtMaxWave.Location = new Point(290, 251);
            this.txtMaxWave.MaxValue = 0D;
            this.txtMaxWave.MinValue = 0D;
            this.txtMaxWave.Name = "txtMaxWave";
            this.txtMaxWave.ParameterType = FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtMaxWave.Precision = 12;
            this.txtMaxWave.Size = new Size(40, 21);
            this.txtMaxWave.StaticColor = false;
            this.txtMaxWave.TabIndex = 194;
            this.txtMaxWave.Text = "780";
            this.txtMaxWave.TextAlign = HorizontalAlignment.Center;
            this.txtMaxWave.UseMinMaxValue = false;
            this.txtMaxWave.Value = 780D;
            this.txtMaxWave.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // txtName
            // 
            this.txtName.BackColor = Color.FromArgb(68, 68, 68);
            this.txtName.BorderStyle = BorderStyle.FixedSingle;
            this.txtName.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtName.ForeColor = SystemColors.Control;
            this.txtName.Location = new Point(4, 251);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(132, 21);
            this.txtName.TabIndex = 193;
            this.txtName.Text = "Component name";
            this.txtName.TextAlign = HorizontalAlignment.Center;
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblMax.ForeColor = SystemColors.Control;
            this.lblMax.ImeMode = ImeMode.NoControl;
            this.lblMax.Location = new Point(253, 253);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new Size(17, 13);
            this.lblMax.TabIndex = 198;
            this.lblMax.Text = "To";
            // 
            // txtMinWave
            // 
            this.txtMinWave.BackColor = Color.FromArgb(68, 68, 68);
            this.txtMinWave.BorderStyle = BorderStyle.FixedSingle;
            this.txtMinWave.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtMinWave.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtMinWave.IsInteger = false;
            this.txtMinWave.Location = new Point(203, 251);
            this.txtMinWave.MaxValue = 0D;
            this.txtMinWave.MinValue = 0D;
            this.txtMinWave.Name = "txtMinWave";
            this.txtMinWave.ParameterType = FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtMinWave.Precision = 12;
            this.txtMinWave.Size = new Size(40, 21);
            this.txtMinWave.StaticColor = false;
            this.txtMinWave.TabIndex = 196;
            this.txtMinWave.Text = "380";
            this.txtMinWave.TextAlign = HorizontalAlignment.Center;
            this.txtMinWave.UseMinMaxValue = false;
            this.txtMinWave.Value = 380D;
            this.txtMinWave.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // lblMinWave
            // 
            this.lblMinWave.AutoSize = true;
            this.lblMinWave.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblMinWave.ForeColor = SystemColors.Control;
            this.lblMinWave.ImeMode = ImeMode.NoControl;
            this.lblMinWave.Location = new Point(156, 253);
            this.lblMinWave.Name = "lblMinWave";
            this.lblMinWave.Size = new Size(31, 13);
            this.lblMinWave.TabIndex = 197;
            this.lblMinWave.Text = "From";
            // 
            // fX64_Graph1
            // 
            this.fX64_Graph1.Location = new Point(2, 3);
            this.fX64_Graph1.Margin = new Padding(4, 5, 4, 5);
            this.fX64_Graph1.Name = "fX64_Graph1";
            this.fX64_Graph1.Size = new Size(449, 204);
            this.fX64_Graph1.TabIndex = 189;
            // 
            // frmExport
            // 
            this.frmExport.FlatStyle = FlatStyle.Flat;
            this.frmExport.Font = new Font("Calibri", 8.25F);
            this.frmExport.ForeColor = SystemColors.Control;
            this.frmExport.Image = (Image)resources.GetObject("frmExport.Image");
            this.frmExport.Location = new Point(827, 753);
            this.frmExport.MaximumSize = new Size(80, 24);
            this.frmExport.MinimumSize = new Size(80, 24);
            this.frmExport.Name = "frmExport";
            this.frmExport.Selected = false;
            this.frmExport.Size = new Size(80, 24);
            this.frmExport.SuppressInventorSelectSetChanges = true;
            this.frmExport.TabIndex = 188;
            this.frmExport.Text = "Export";
            this.frmExport.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // cmdImport
            // 
            this.cmdImport.AutoSize = true;
            this.cmdImport.FlatStyle = FlatStyle.Flat;
            this.cmdImport.Font = new Font("Calibri", 8.25F);
            this.cmdImport.ForeColor = SystemColors.Control;
            this.cmdImport.Image = (Image)resources.GetObject("cmdImport.Image");
            this.cmdImport.ImeMode = ImeMode.NoControl;
            this.cmdImport.Location = new Point(741, 753);
            this.cmdImport.MaximumSize = new Size(80, 24);
            this.cmdImport.MinimumSize = new Size(80, 24);
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.Selected = false;
            this.cmdImport.Size = new Size(80, 24);
            this.cmdImport.SuppressInventorSelectSetChanges = true;
            this.cmdImport.TabIndex = 187;
            this.cmdImport.Text = "Import";
            this.cmdImport.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblReadOnly
            // 
            this.lblReadOnly.AutoSize = true;
            this.lblReadOnly.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblReadOnly.Location = new Point(588, 639);
            this.lblReadOnly.MaximumSize = new Size(250, 0);
            this.lblReadOnly.Name = "lblReadOnly";
            this.lblReadOnly.Size = new Size(237, 39);
            this.lblReadOnly.TabIndex = 185;
            this.lblReadOnly.Text = "This Item is READ-ONLY, you can't change its properties. Use the copy function and change the copy's values instead!";
            this.lblReadOnly.Visible = false;
            // 
            // cmdNew
            // 
            this.cmdNew.AutoSize = true;
            this.cmdNew.FlatStyle = FlatStyle.Flat;
            this.cmdNew.Font = new Font("Calibri", 8.25F);
            this.cmdNew.ForeColor = SystemColors.Control;
            this.cmdNew.Image = (Image)resources.GetObject("cmdNew.Image");
            this.cmdNew.Location = new Point(608, 801);
            this.cmdNew.MaximumSize = new Size(80, 24);
            this.cmdNew.MinimumSize = new Size(80, 24);
            this.cmdNew.Name = "cmdNew";
            this.cmdNew.Selected = false;
            this.cmdNew.Size = new Size(80, 24);
            this.cmdNew.SuppressInventorSelectSetChanges = true;
            this.cmdNew.TabIndex = 184;
            this.cmdNew.Text = "Add New";
            this.cmdNew.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // cmdCopy
            // 
            this.cmdCopy.AutoSize = true;
            this.cmdCopy.Enabled = false;
            this.cmdCopy.FlatStyle = FlatStyle.Flat;
            this.cmdCopy.Font = new Font("Calibri", 8.25F);
            this.cmdCopy.ForeColor = SystemColors.Control;
            this.cmdCopy.Image = (Image)resources.GetObject("cmdCopy.Image");
            this.cmdCopy.Location = new Point(608, 846);
            this.cmdCopy.MaximumSize = new Size(80, 24);
            this.cmdCopy.MinimumSize = new Size(80, 24);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.Selected = false;
            this.cmdCopy.Size = new Size(80, 24);
            this.cmdCopy.SuppressInventorSelectSetChanges = true;
            this.cmdCopy.TabIndex = 183;
            this.cmdCopy.Text = "Copy";
            this.cmdCopy.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // cmdDelete
            // 
            this.cmdDelete.AutoSize = true;
            this.cmdDelete.Enabled = false;
            this.cmdDelete.FlatStyle = FlatStyle.Flat;
            this.cmdDelete.Font = new Font("Calibri", 8.25F);
            this.cmdDelete.ForeColor = SystemColors.Control;
            this.cmdDelete.Image = (Image)resources.GetObject("cmdDelete.Image");
            this.cmdDelete.Location = new Point(608, 880);
            this.cmdDelete.MaximumSize = new Size(80, 24);
            this.cmdDelete.MinimumSize = new Size(80, 24);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Selected = false;
            this.cmdDelete.Size = new Size(80, 24);
            this.cmdDelete.SuppressInventorSelectSetChanges = true;
            this.cmdDelete.TabIndex = 182;
            this.cmdDelete.Text = "Delete";
            this.cmdDelete.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdDelete.Click += new EventHandler(this.cmdDelete_Click);
            // 
            // radTransmission
            // 
            this.radTransmission.AutoSize = true;
            this.radTransmission.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radTransmission.Location = new Point(266, 215);
            this.radTransmission.Name = "radTransmission";
            this.radTransmission.Size = new Size(87, 17);
            this.radTransmission.TabIndex = 178;
            this.radTransmission.Text = "Transmission";
            this.radTransmission.UseVisualStyleBackColor = true;
            this.radTransmission.CheckedChanged += new EventHandler(this.rad_CheckedChanged);
            // 
            // labGridAbsorption
            // 
            this.labGridAbsorption.AutoSize = true;
            this.labGridAbsorption.FlatStyle = FlatStyle.System;
            this.labGridAbsorption.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labGridAbsorption.Location = new Point(195, 326);
            this.labGridAbsorption.Name = "labGridAbsorption";
            this.labGridAbsorption.Size = new Size(58, 13);
            this.labGridAbsorption.TabIndex = 177;
            this.labGridAbsorption.Text = "Absorption";
            // 
            // labGridTransmission
            // 
            this.labGridTransmission.AutoSize = true;
            this.labGridTransmission.FlatStyle = FlatStyle.System;
            this.labGridTransmission.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labGridTransmission.Location = new Point(290, 325);
            this.labGridTransmission.Name = "labGridTransmission";
            this.labGridTransmission.Size = new Size(69, 13);
            this.labGridTransmission.TabIndex = 176;
            this.labGridTransmission.Text = "Transmission";
            // 
            // radAbsorption
            // 
            this.radAbsorption.AutoSize = true;
            this.radAbsorption.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radAbsorption.Location = new Point(131, 215);
            this.radAbsorption.Name = "radAbsorption";
            this.radAbsorption.Size = new Size(76, 17);
            this.radAbsorption.TabIndex = 158;
            this.radAbsorption.Text = "Absorption";
            this.radAbsorption.UseVisualStyleBackColor = true;
            this.radAbsorption.CheckedChanged += new EventHandler(this.rad_CheckedChanged);
            // 
            // radReflection
            // 
            this.radReflection.AutoSize = true;
            this.radReflection.Checked = true;
            this.radReflection.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radReflection.Location = new Point(10, 215);
            this.radReflection.Name = "radReflection";
            this.radReflection.Size = new Size(72, 17);
            this.radReflection.TabIndex = 157;
            this.radReflection.TabStop = true;
            this.radReflection.Text = "Reflection";
            this.radReflection.UseVisualStyleBackColor = true;
            this.radReflection.CheckedChanged += new EventHandler(this.rad_CheckedChanged);
            // 
            // cmbSelectedCoating
            // 
            this.cmbSelectedCoating.BackColor = Color.FromArgb(53, 56, 57);
            this.cmbSelectedCoating.DropDownHeight = 200;
            this.cmbSelectedCoating.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSelectedCoating.FlatStyle = FlatStyle.Flat;
            this.cmbSelectedCoating.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmbSelectedCoating.ForeColor = SystemColors.Control;
            this.cmbSelectedCoating.FormattingEnabled = true;
            this.cmbSelectedCoating.IntegralHeight = false;
            this.cmbSelectedCoating.Location = new Point(591, 604);
            this.cmbSelectedCoating.MaxDropDownItems = 30;
            this.cmbSelectedCoating.Name = "cmbSelectedCoating";
            this.cmbSelectedCoating.Size = new Size(158, 21);
            this.cmbSelectedCoating.TabIndex = 156;
            this.cmbSelectedCoating.Visible = false;
            // 
            // cmdCancel
            // 
            this.cmdCancel.FlatStyle = FlatStyle.Flat;
            this.cmdCancel.Font = new Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = SystemColors.Control;
            this.cmdCancel.Image = (Image)resources.GetObject("cmdCancel.Image");
            this.cmdCancel.Location = new Point(372, 291);
            this.cmdCancel.MaximumSize = new Size(80, 24);
            this.cmdCancel.MinimumSize = new Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 155;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // labGridReflection
            // 
            this.labGridReflection.AutoSize = true;
            this.labGridReflection.FlatStyle = FlatStyle.System;
            this.labGridReflection.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labGridReflection.Location = new Point(100, 326);
            this.labGridReflection.Name = "labGridReflection";
            this.labGridReflection.Size = new Size(54, 13);
            this.labGridReflection.TabIndex = 153;
            this.labGridReflection.Text = "Reflection";
            // 
            // labGridWaveLength
            // 
            this.labGridWaveLength.AutoSize = true;
            this.labGridWaveLength.FlatStyle = FlatStyle.System;
            this.labGridWaveLength.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labGridWaveLength.Location = new Point(5, 326);
            this.labGridWaveLength.Name = "labGridWaveLength";
            this.labGridWaveLength.Size = new Size(64, 13);
            this.labGridWaveLength.TabIndex = 152;
            this.labGridWaveLength.Text = "Wavelength";
            // 
            // dgvCoatingData
            // 
            this.dgvCoatingData.AutoGenerateColumns = false;
            this.dgvCoatingData.BackgroundColor = Color.FromArgb(53, 56, 57);
            this.dgvCoatingData.BorderStyle = BorderStyle.None;
            this.dgvCoatingData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCoatingData.ColumnHeadersVisible = false;
            this.dgvCoatingData.Columns.AddRange(new DataGridViewColumn[] {
            this.Wavelength,
            this.Reflection,
            this.Absorption,
            this.Transmission});
            this.dgvCoatingData.DataSource = this.fX64CoatingItemBindingSource;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(53, 56, 57);
            dataGridViewCellStyle1.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.Control;
            dataGridViewCellStyle1.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.dgvCoatingData.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvCoatingData.Location = new Point(2, 350);
            this.dgvCoatingData.Name = "dgvCoatingData";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(53, 56, 57);
            dataGridViewCellStyle2.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dgvCoatingData.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvCoatingData.RowHeadersVisible = false;
            this.dgvCoatingData.ScrollBars = ScrollBars.Vertical;
            this.dgvCoatingData.Size = new Size(450, 217);
            this.dgvCoatingData.TabIndex = 151;
            this.dgvCoatingData.CellEndEdit += new DataGridViewCellEventHandler(this.dgvCoatingData_CellEndEdit);
            // 
            // Wavelength
            // 
            this.Wavelength.DataPropertyName = "Wavelength";
            this.Wavelength.HeaderText = "Wavelength";
            this.Wavelength.Name = "Wavelength";
            this.Wavelength.Width = 95;
            // 
            // Reflection
            // 
            this.Reflection.DataPropertyName = "Reflection";
            this.Reflection.HeaderText = "Reflection";
            this.Reflection.Name = "Reflection";
            this.Reflection.Width = 95;
            // 
            // Absorption
            // 
            this.Absorption.DataPropertyName = "Absorption";
            this.Absorption.HeaderText = "Absorption";
            this.Absorption.Name = "Absorption";
            this.Absorption.Width = 95;
            // 
            // Transmission
            // 
            this.Transmission.DataPropertyName = "Transmission";
            this.Transmission.HeaderText = "Transmission";
            this.Transmission.Name = "Transmission";
            this.Transmission.ReadOnly = true;
            this.Transmission.Width = 95;
            // 
            // fX64CoatingItemBindingSource
            // 
            this.fX64CoatingItemBindingSource.DataSource = typeof(FX64_CoatingItem);
            // 
            // cmdSave
            // 
            this.cmdSave.FlatStyle = FlatStyle.Flat;
            this.cmdSave.Font = new Font("Calibri", 8.25F);
            this.cmdSave.ForeColor = SystemColors.Control;
            this.cmdSave.Image = (Image)resources.GetObject("cmdSave.Image");
            this.cmdSave.Location = new Point(287, 291);
            this.cmdSave.MaximumSize = new Size(80, 24);
            this.cmdSave.MinimumSize = new Size(80, 24);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Selected = false;
            this.cmdSave.Size = new Size(80, 24);
            this.cmdSave.SuppressInventorSelectSetChanges = true;
            this.cmdSave.TabIndex = 150;
            this.cmdSave.Text = "Save";
            this.cmdSave.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdSave.Click += new EventHandler(this.cmdSave_Click);
            // 
            // frmCoatingCreator
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(53, 56, 57);
            this.ClientSize = new Size(464, 711);
            this.Controls.Add(this.cmdDown);
            this.Controls.Add(this.cmdUp);
            this.Controls.Add(this.lblOverrideColor);
            this.Controls.Add(this.chkOverrideColor);
            this.Controls.Add(this.grpPropertySelection);
            this.Controls.Add(this.grpImport);
            this.Controls.Add(this.grpExport);
            this.Controls.Add(this.cmdCreateEmpty);
            this.Controls.Add(this.lblStep);
            this.Controls.Add(this.txtIncrement);
            this.Controls.Add(this.txtMaxWave);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.txtMinWave);
            this.Controls.Add(this.lblMinWave);
            this.Controls.Add(this.fX64_Graph1);
            this.Controls.Add(this.frmExport);
            this.Controls.Add(this.cmdImport);
            this.Controls.Add(this.lblReadOnly);
            this.Controls.Add(this.cmdNew);
            this.Controls.Add(this.cmdCopy);
            this.Controls.Add(this.cmdDelete);
            this.Controls.Add(this.radTransmission);
            this.Controls.Add(this.labGridAbsorption);
            this.Controls.Add(this.labGridTransmission);
            this.Controls.Add(this.radAbsorption);
            this.Controls.Add(this.radReflection);
            this.Controls.Add(this.cmbSelectedCoating);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.labGridReflection);
            this.Controls.Add(this.labGridWaveLength);
            this.Controls.Add(this.dgvCoatingData);
            this.Controls.Add(this.cmdSave);
            this.ForeColor = SystemColors.Control;
            this.Name = "frmCoatingCreator";
            this.Opacity = 0.9999999999999999D;
            this.Text = "FX64 Coating Creator";
            this.grpPropertySelection.ResumeLayout(false);
            this.grpPropertySelection.PerformLayout();
            this.grpImport.ResumeLayout(false);
            this.grpExport.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvCoatingData)).EndInit();
            ((ISupportInitialize)(this.fX64CoatingItemBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private FX64_ButtonMiddle cmdCancel;
        private Label labGridReflection;
        private Label labGridWaveLength;
        private DataGridView dgvCoatingData;
        private FX64_ButtonMiddle cmdSave;
        private FX64_RadioButton radAbsorption;
        private FX64_RadioButton radReflection;
        private FX64_ComboBox cmbSelectedCoating;
        private DataGridViewTextBoxColumn wavelengthDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn reflectionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn absorptionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn transmissionDataGridViewTextBoxColumn;
        private Label labGridTransmission;
        private Label labGridAbsorption;
        private FX64_RadioButton radTransmission;
        private FX64_ButtonMiddle cmdDelete;
        private FX64_ButtonMiddle cmdCopy;
        private FX64_ButtonMiddle cmdNew;
        private Label lblReadOnly;
        internal BindingSource fX64CoatingItemBindingSource;
        private FX64_ButtonMiddle cmdImport;
        private FX64_ButtonMiddle frmExport;
        private FX64_Graph fX64_Graph1;
        private FX64_GroupBox grpPropertySelection;
        private FX64_ComboBox cmbColumn1;
        private FX64_ComboBox cmbColumn2;
        private FX64_GroupBox grpImport;
        private FX64_ButtonMiddle cmdImportFile;
        private FX64_ButtonMiddle cmdImportClipboard;
        private FX64_GroupBox grpExport;
        private FX64_ButtonMiddle cmdExportFile;
        private FX64_ButtonMiddle cmdExportClipboard;
        private FX64_ButtonMiddle cmdCreateEmpty;
        private Label lblStep;
        private FX64_NumericBox txtIncrement;
        private FX64_NumericBox txtMaxWave;
        private FX64_TextBox txtName;
        private Label lblMax;
        private FX64_NumericBox txtMinWave;
        private Label lblMinWave;
        internal FX64_CheckBox chkOverrideColor;
        private FX64_StaticColorLabel lblOverrideColor;
        private FX64_ButtonSmall cmdSwitch;
        private FX64_ButtonSmall cmdDown;
        private FX64_ButtonSmall cmdUp;
        /// <summary>
        /// The Name values of these four columns are the strings listed in the swap combo boxes and
        /// matched in cmdSwitch_Click.
        /// </summary>
        private DataGridViewTextBoxColumn Wavelength;
        private DataGridViewTextBoxColumn Reflection;
        private DataGridViewTextBoxColumn Absorption;
        private DataGridViewTextBoxColumn Transmission;

        #endregion
    }
}
