/*
 * A dialog that builds or edits one spectrum as a list of wavelength and intensity points. The
 * constructor picks the working spectrum for the chosen mode, and DisplayCurrentSpectrum pushes it
 * into the grid, the chart and the color swatch. Grid edits, the Initialize button, the two import
 * buttons and the swap button each change or replace currentSpectrum.Waves and redraw. Saving puts
 * currentSpectrum into the shared FX64_Utility.Spectrums list, settling name clashes with the
 * user, and writes every custom spectrum to an XML file. Closing without OK puts back the waves
 * and override color that Edit mode captured at the start.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using OpticData;
using ralneDex.FX64_Controls;
using System.IO;
using System.Globalization;
using System.ComponentModel;

namespace ralneDex
{
    /// <summary>
    /// Once the dialog has closed with DialogResult OK, the saved spectrum is the one exposed by
    /// CurrentSpectrum.
    /// </summary>
    public class frmSpectrumCreator : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        /// <summary>
        /// Only Edit keeps snapshots for restoring; New and EditCopy always start from a renamed
        /// copy.
        /// </summary>
        public enum DialogMode { New, Edit, EditCopy };
        private FX64_Spectrum currentSpectrum = null;
        /// <summary>
        /// Set by a finished grid edit and cleared by a save; while it is set, closing asks for
        /// confirmation. Imports, Initialize, the swap button and color changes leave it untouched.
        /// </summary>
        private bool bDirty = false;
        private bool bInit = false;
        DialogMode mode;
        /// <summary>
        /// Edit mode's starting points, held as new Wave objects so that grid edits to the live
        /// objects do not reach them. It stays null in the other modes, which tells OnClosing there
        /// is nothing to restore.
        /// </summary>
        private List<Wave> originalWaves = null;
        private bool originalUseOverrideColor = false;
        /// <summary>
        /// Holds the same FX64_Color object the spectrum had, not a copy; the color dialog replaces
        /// the object rather than changing it.
        /// </summary>
        private FX64_Color originalOverrideColor = null;
        private System.ComponentModel.IContainer components = null;

        public frmSpectrumCreator(DialogMode mode, FX64_Spectrum selectedSpectrum)
        {
            InitializeComponent();
            this.mode = mode;

            bInit = true;

            // Edit works on the passed instance itself, so grid and color changes reach that
            // object directly; they are undone when the dialog closes without saving. New and
            // EditCopy work on a copy under a suffixed name.
            switch (mode)
            {
                case DialogMode.Edit:
                    txtName.Text = selectedSpectrum.Name;
                    currentSpectrum = selectedSpectrum;
                    // Each Wave is copied rather than only the list, because the grid writes into
                    // the existing Wave objects.
                    originalWaves = selectedSpectrum.Waves.Select(w => new Wave(w.Length, w.Intensity)).ToList();
                    originalUseOverrideColor = selectedSpectrum.UseOverrideColor;
                    originalOverrideColor = selectedSpectrum.OverrideColor;
                    break;

                case DialogMode.New:
                    txtName.Text = selectedSpectrum.Name + " new";
                    currentSpectrum = CopySpectrum(selectedSpectrum, txtName.Text);
                    currentSpectrum.IsCustomSpectrum = true;
                    break;

                case DialogMode.EditCopy:
                    txtName.Text = selectedSpectrum.Name + " copy";
                    currentSpectrum = CopySpectrum(selectedSpectrum, txtName.Text);
                    break;
            }

            Opacity = 0.0;
            bInit = false;
            // Fills the grid, chart and swatch from the spectrum chosen above.
            DisplayCurrentSpectrum();
        }

        /// <summary>
        /// Redraws every view from currentSpectrum. The DataSource is set to null first so the grid
        /// drops its old binding and rebuilds its rows from the list.
        /// </summary>
        private void DisplayCurrentSpectrum()
        {
            DrawChart_Spectrum(currentSpectrum);

            dgvSpectrumWaves.DataSource = null;
            dgvSpectrumWaves.DataSource = currentSpectrum.Waves;

            chkOverrideColor.Checked = currentSpectrum.UseOverrideColor;
            // The swatch shows the override color only when the box is checked and a color exists;
            // otherwise it shows the spectrum's own SpectrumColor.
            if (chkOverrideColor.Checked && currentSpectrum.OverrideColor != null)
                lblOverrideColor.BackColor = currentSpectrum.OverrideColor.AsSystemDrawingColor();
            else
                lblOverrideColor.BackColor = currentSpectrum.SpectrumColor.AsSystemDrawingColor();
        }

        public FX64_Spectrum CurrentSpectrum
        {
            get { return currentSpectrum; }
        }

        /// <summary>
        /// If CreateEmptySpectrum stops on bad input, the waves stay as they were and only the
        /// swatch is repainted.
        /// </summary>
        private void cmdCreateEmpty_Click(object sender, EventArgs e)
        {
            CreateEmptySpectrum();
            if (chkOverrideColor.Checked && currentSpectrum.OverrideColor != null)
                lblOverrideColor.BackColor = currentSpectrum.OverrideColor.AsSystemDrawingColor();
            else
                lblOverrideColor.BackColor = currentSpectrum.SpectrumColor.AsSystemDrawingColor();
        }

        /// <summary>
        /// DeepClone is tried first. When it returns null, the manual copy carries only the name,
        /// fresh Wave objects and the override settings, and it shares the same OverrideColor
        /// object. In both cases the result gets the new name and is marked custom.
        /// </summary>
        private FX64_Spectrum CopySpectrum(FX64_Spectrum selectedSpectrum, string newName)
        {
            FX64_Spectrum sp = FX64_Utility.DeepClone(selectedSpectrum);
            if (sp == null)
            {
                FX64_Utility.Log("CopySpectrum: DeepClone failed, falling back to a manual copy of '" + selectedSpectrum.Name + "'");
                sp = new FX64_Spectrum(selectedSpectrum.Name);
                sp.Waves = selectedSpectrum.Waves.Select(w => new Wave(w.Length, w.Intensity)).ToList();
                sp.UseOverrideColor = selectedSpectrum.UseOverrideColor;
                sp.OverrideColor = selectedSpectrum.OverrideColor;
            }
            sp.Name = newName;
            sp.IsCustomSpectrum = true;
            return sp;
        }

        /// <summary>
        /// Each box is parsed with the current culture. On a failure the method logs the error,
        /// shows a localized message, focuses the offending box and returns without changing the
        /// spectrum. A step that is zero, negative or NaN fails the test !(increment &gt; 0) and is
        /// rejected the same way, so FillWaves always gets a positive step.
        /// </summary>
        private void CreateEmptySpectrum()
        {
            double minW = 0.0, maxW = 0.0, increment = 0.0;

            try { minW = (double)(Convert.ToDouble(txtMinWave.Text)); }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                MessageBox.Show(FX64_Utility.LambdaSpectApplication.rm.GetString("msgMinWLnumeric"));
                txtMinWave.Select(); return;
            }

            try { maxW = (double)(Convert.ToDouble(txtMaxWave.Text)); }
            catch (Exception ex) { FX64_Utility.LogException(ex); MessageBox.Show(FX64_Utility.LambdaSpectApplication.rm.GetString("msgMaxWLnumeric")); txtMaxWave.Select(); return; }

            try { increment = (double)(Convert.ToDouble(txtIncrement.Text)); if (!(increment > 0)) throw new FormatException(); }
            catch (Exception ex) { FX64_Utility.LogException(ex); MessageBox.Show(FX64_Utility.LambdaSpectApplication.rm.GetString("msgIncrementNumeric")); txtIncrement.Select(); return; }

            // Reversed bounds are swapped in the boxes and read back from them, so From 780 To 380
            // behaves like 380 to 780.
            if (maxW < minW) { txtMinWave.Text = "" + maxW; txtMaxWave.Text = "" + minW; minW = Convert.ToDouble(txtMinWave.Text); maxW = Convert.ToDouble(txtMaxWave.Text); }

            List<Wave> newWaves = FillWaves(minW, maxW, increment);
            if (currentSpectrum == null)
                currentSpectrum = new FX64_Spectrum(this.txtName.Text);

            // The whole list is replaced. In Edit mode, originalWaves is then the only record of
            // the starting points.
            currentSpectrum.Waves = newWaves;
            this.dgvSpectrumWaves.DataSource = currentSpectrum.Waves;
            DrawChart_Spectrum(currentSpectrum);            
        }

        /// <summary>
        /// The loop variable grows by repeated addition. With a step such as 0.1, it can drift just
        /// above or below max, so whether a point exactly at max appears depends on that rounding.
        /// </summary>
        private List<Wave> FillWaves(double min, double max, double step)
        {
            List<Wave> l = new List<Wave>();

            // Points start at min and advance by step up to and including max when it is reached
            // exactly. For example, 380 to 780 by 5 gives 81 points, all with intensity 0. step
            // must be greater than zero.
            for (double i = min; i <= max; i += step)
            {
                l.Add(new Wave(i, 0.0));
            }

            return l;
        }

        /// <summary>
        /// Draws empty axes: 380 to 780 by 50 on X, 0 to 100 by 25 on Y, with localized axis
        /// titles.
        /// </summary>
        private void initChart()
        {
            fX64_Graph1.DrawChart(null, 380.0, 780, 50.0, 0.0, 100.0, 25.0, FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"), FX64_Utility.LambdaSpectApplication.rm.GetString("strIntensityPercent"), "");
        }

        /// <summary>
        /// A null spectrum draws nothing. Each redraw sets LuminousEfficacy and RelativePower to -1
        /// and WaveArray to an empty array on the spectrum object itself, and this method does not
        /// recompute them. Max and Min throw when Waves is empty.
        /// </summary>
        private void DrawChart_Spectrum(FX64_Spectrum Spectrum)
        {
            if (Spectrum != null)
            {
                List<double[]> XYvalues = new List<double[]>();

                Spectrum.LuminousEfficacy = -1;
                Spectrum.RelativePower = -1;
                Spectrum.WaveArray = new double[0];

                foreach (var element in Spectrum.Waves)
                {
                    XYvalues.Add(new double[2] { element.Length, element.Intensity });
                }

                double xMax = XYvalues.Max(pair => pair[0]);
                double xMin = XYvalues.Min(pair => pair[0]);

                // The X tick step grows with the plotted range. For example, 380 to 780 gives a
                // range of 400, which falls in (200, 400] and gets 50, while 380 to 781 gives 401
                // and gets 100. The Y axis is always 0 to 100 by 25.
                double xIncr = 50.0;
                double xRange = xMax - xMin;

                if (xRange > 2000) xIncr = 500; 
                if ((xRange > 1000) && (xRange <= 2000)) xIncr = 250;
                if ((xRange > 400) && (xRange <= 1000)) xIncr = 100;
                if ((xRange > 200) && (xRange <= 400)) xIncr = 50;
                if ((xRange > 100) && (xRange <= 200)) xIncr = 25;
                if ((xRange > 50) && (xRange <= 100)) xIncr = 10;
                if ((xRange > 20) && (xRange <= 50)) xIncr = 5;
                if ((xRange > 10) && (xRange <= 20)) xIncr = 2.5;
                if (xRange <= 10) xIncr = 1;

                fX64_Graph1.DrawChart(XYvalues, xMin, xMax, xIncr, 0.0, 100.0, 25.0, FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"), FX64_Utility.LambdaSpectApplication.rm.GetString("strIntensityPercent"), "");
            }
        }

        /// <summary>
        /// When several cells are selected, the value just entered is copied into all of them,
        /// across both columns if both are selected. Because the grid is bound to the Wave list,
        /// the values land in the Wave objects of currentSpectrum, which the redraw then reads.
        /// </summary>
        private void dgvSpectrumWaves_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvSpectrumWaves.SelectedCells.Count > 1)
                foreach (DataGridViewCell c in dgvSpectrumWaves.SelectedCells) 
                    c.Value = dgvSpectrumWaves.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;

            DrawChart_Spectrum(currentSpectrum);

            if (chkOverrideColor.Checked && currentSpectrum.OverrideColor != null)
                lblOverrideColor.BackColor = currentSpectrum.OverrideColor.AsSystemDrawingColor();
            else
                lblOverrideColor.BackColor = currentSpectrum.SpectrumColor.AsSystemDrawingColor();

            bDirty = true;
        }

        private void FX64_SpectrumCreator_Load(object sender, EventArgs e)
        {
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// A Cancel result makes OnClosing restore Edit mode's snapshots.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Does nothing unless the override box is checked. The picked color is stored as a new
        /// FX64_Color from its red, green and blue values only.
        /// </summary>
        private void labOverrideColor_Click(object sender, EventArgs e)
        {
            if (!this.chkOverrideColor.Checked)
                return;
            var cd = new System.Windows.Forms.ColorDialog();
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.lblOverrideColor.BackColor = cd.Color;
                currentSpectrum.OverrideColor = new FX64_Color(cd.Color.R, cd.Color.G, cd.Color.B);
            }
        }

        /// <summary>
        /// On a dirty form the user is asked first, and answering No cancels the close and keeps
        /// every edit. Otherwise the base handlers run first. Only if none of them cancelled and
        /// the result is not OK does Edit mode put the snapshots back. Closing with the window's
        /// close box also counts as not OK.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if ((bDirty) && (MessageBox.Show(this, FX64_Utility.LambdaSpectApplication.rm.GetString("msgCloseWithoutSaving"), "FX64 LambdaSpect Custom Spectrum", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No))
                e.Cancel = true;
            else
            {
                base.OnClosing(e);
                if (!e.Cancel && (DialogResult != DialogResult.OK) && (originalWaves != null))
                {
                    // The snapshot list itself is assigned, not a copy of it.
                    currentSpectrum.Waves = originalWaves;
                    currentSpectrum.UseOverrideColor = originalUseOverrideColor;
                    currentSpectrum.OverrideColor = originalOverrideColor;
                }
            }
        }

        #region Language
        /// <summary>
        /// Only the "Deutsch" setting changes anything; any other value leaves the designer's
        /// English texts. The German branch also overwrites txtName, so calling it after the
        /// constructor replaces the name filled in there.
        /// </summary>
        public void InitializeLanguage()
        {
            if (FX64_Utility.Language == "Deutsch")
            {
                this.Text = "Spektrum Erstellen";
                cmdCancel.Text = "Abbruch";
                cmdCreateEmpty.Text = "Initialisieren";
                cmdSave.Text = "Speichern";
                lblStep.Text = "nm pro Schritt";
                labGridIntensity.Text = "Intensität";
                lblStep.Text = "Abstand";
                lblMaxWavelength.Text = "Bis";
                lblMinWave.Text = "Von";
                txtName.Text = "Neues Spektrum";
                cmdImportFile.Text = cmdExportFile.Text = "Datei";
                lblDisplayColor.Text = "Anzeigefarbe";
            }
        }
        #endregion

        #region IFormWithSettings Members
        /// <summary>
        /// Only the window position is stored.
        /// </summary>
        public void SaveSettings()
        {
            var config = new AppSettings();
            config.Settings.frmSpectrumCreator = this.Location;
            config.Save();
        }

        public void LoadSettings()
        {
            var config = new AppSettings();
            // The stored position goes through ValidateLocation before it is applied.
            this.Location = AppSettings.ValidateLocation(config.Settings.frmSpectrumCreator);
        }
        #endregion

        private void cmdSave_Click(object sender, EventArgs e)
        {
            // The lookup is by exact, case-sensitive name and takes the first match.
            FX64_Spectrum existingItem = FX64_Utility.Spectrums.FirstOrDefault(spec => spec.Name == currentSpectrum.Name);

            // Remove "old" Item if edit
            FX64_Spectrum removedItem = null;
            string oldName = currentSpectrum.Name;
            // In Edit mode the spectrum's own entry is taken out first, so saving under an
            // unchanged name does not clash with itself. For example, editing "A" and saving it as
            // "A" removes "A", finds no clash and adds it back.
            if ((existingItem != null) && (mode == DialogMode.Edit))
            {
                removedItem = existingItem;
                FX64_Utility.Spectrums.Remove(existingItem);
            }

            currentSpectrum.Name = txtName.Text;
            existingItem = FX64_Utility.Spectrums.FirstOrDefault(spec => spec.Name == currentSpectrum.Name);
            // On a clash, Yes removes the other entry. No restores the old name and puts back the
            // entry removed above, now at the end of the list, and the dialog stays open.
            if (existingItem != null)
            {
                string questiontext = "";
                if (FX64_Utility.Language == "Deutsch")
                    questiontext = "Ein Spektrum mit diesem Namen existiert schon. Überschreiben?";
                else
                    questiontext = Lang.Tr("There is already a spectrum with this name in the database. Overwrite?");

                if (MessageBox.Show(questiontext, "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    FX64_Utility.Spectrums.Remove(existingItem);
                else
                {
                    currentSpectrum.Name = oldName;
                    if (removedItem != null)
                        FX64_Utility.Spectrums.Add(removedItem);
                    return;
                }
            }

            // Only the spectra marked custom are written, so the file always holds the full custom
            // set, including this one.
            currentSpectrum.IsCustomSpectrum = true;
            FX64_Utility.Spectrums.Add(currentSpectrum);
            string filename = System.IO.Path.Combine(FX64_Utility.SystemFolder, @"Data\Spectrum\CustomSpectrums.xml");

            FX64_Serialization.writeXML(FX64_Utility.Spectrums.Where(sp => sp.IsCustomSpectrum).ToList(), filename);

            // bDirty is cleared and the result set to OK before Close, so OnClosing neither asks
            // nor restores.
            bDirty = false;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The flag goes onto the spectrum at once; in Edit mode OnClosing undoes it unless the
        /// dialog is saved.
        /// </summary>
        private void chkOverrideColor_CheckedChanged(object sender, EventArgs e)
        {
            this.currentSpectrum.UseOverrideColor = this.chkOverrideColor.Checked;
            if (chkOverrideColor.Checked && currentSpectrum.OverrideColor != null)
                lblOverrideColor.BackColor = currentSpectrum.OverrideColor.AsSystemDrawingColor();
            else
                lblOverrideColor.BackColor = currentSpectrum.SpectrumColor.AsSystemDrawingColor();
        }

        private void cmdImportClipboard_Click(object sender, EventArgs e)
        {
            List<Wave> importedList = new List<Wave>();
            // The list is used only on success. It replaces Waves as a whole and the display is
            // rebuilt; bDirty is not set.
            if (ClipBoardtoWaves(ref importedList))
            {
                CurrentSpectrum.Waves = importedList;
                this.DisplayCurrentSpectrum();
            }
        }

        /// <summary>
        /// On any failure the list is set to null, the error is logged and shown, and false is
        /// returned.
        /// </summary>
        private bool ClipBoardtoWaves(ref List<Wave> myWaves)
        {
            myWaves = new List<Wave>();

            try
            {
                String cb = Clipboard.GetText();
                Dictionary<double, double> importdata = new Dictionary<double, double>();
                // Text is split on CRLF, and each row is split on a
                // single tab, space or semicolon. Empty fields are kept, so two separators in a
                // row leave an empty second field that fails to convert. Wavelengths become
                // dictionary keys, so a repeated wavelength throws and the whole clipboard import
                // is rejected. Numbers are parsed with the current culture.
                foreach (var element in cb.Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)) importdata.Add(Convert.ToDouble(element.Split(new string[] { "\t", " ", ";" }, StringSplitOptions.None)[0]), Convert.ToDouble(element.Split(new string[] { "\t", " ", ";" }, StringSplitOptions.None)[1]));
                // Values are scaled so that the largest becomes 100. For example, with a maximum
                // of 0.5 the factor is 200, so 0.25 becomes 50. Max throws on empty data, so an
                // empty clipboard takes the error path.
                double maxintensityvalue = 100 / importdata.Values.Max();
                foreach (var epy in importdata)
                {
                    myWaves.Add(new Wave(epy.Key, (double)(epy.Value * maxintensityvalue))); // scaled to 100% intensity
                }
                if (importdata.Count == 0) throw new Exception();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                myWaves = null;
                if (FX64_Utility.Language == "Deutsch")
                    MessageBox.Show("Fehler beim importieren aus der Zwischenablage - Stellen Sie sicher das die Werte die Sie importieren wollen in der Zwischenablage sind und das sie das erwartete Format aufweisen. Das Programm erwartet zwei numerische Werte pro Zeile; diese Werte müssen durch ein Tabulatorzeichen, ein Leerzeichen oder einen Strichpunkt getrennt sein.", "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    MessageBox.Show(Lang.Tr("Import from Clipboard failed. Make sure the values you want to import are on the clipboard and in the expected format. The program expects two values per line; the values must be separated by a single tab character, a single space character or a single semicolon character."), Lang.Tr("FX64 LambdaSpect"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }        

        private void cmdImportFile_Click(object sender, EventArgs e)
        {
            List<Wave> importedList = new List<Wave>();
            if(ImportWaveData(ref importedList))
            {
                CurrentSpectrum.Waves = importedList;
                this.DisplayCurrentSpectrum();
            }            
        }

        /// <summary>
        /// Reads the chosen file line by line. Empty fields are dropped here, so repeated
        /// separators are allowed, unlike the clipboard import. Intensities are kept as read, not
        /// scaled, and repeated wavelengths are kept. A blank line or a line with fewer than two
        /// fields throws and fails the whole import. Cancelling the file dialog returns false with
        /// no message.
        /// </summary>
        private bool ImportWaveData(ref List<Wave> importedWaves)
        {
            OpenFileDialog importfile = new OpenFileDialog();

            if (FX64_Utility.Language == "Deutsch")
                importfile.Title = "Wählen Sie eine Datei mit Spektralwerten aus";
            else
                importfile.Title = Lang.Tr("Select the file that contains the spectral data");

            if (importfile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Under a culture whose decimal separator is a comma, dots are turned into commas
                // before parsing, so both 550.5 and 550,5 read as the same number.
                bool germanstyle = (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",");
                try
                {
                    importedWaves = new List<Wave>();
                    string[] values = null;
                    using (StreamReader reader = new StreamReader(importfile.FileName))
                    {
                        while (!reader.EndOfStream)
                        {
                            values = reader.ReadLine().Split(new string[] { " ", "\t", ";" }, StringSplitOptions.RemoveEmptyEntries);
                            if(germanstyle)
                            {
                                values[0] = values[0].Replace(".", ",");
                                values[1] = values[1].Replace(".", ",");
                            }
                            importedWaves.Add(new Wave(Convert.ToDouble(values[0]), Convert.ToDouble(values[1])));
                        }
                    }
                    if (importedWaves.Count == 0) throw new Exception();
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    importedWaves = null;
                    if (FX64_Utility.Language == "Deutsch")
                        MessageBox.Show("Fehler beim importieren aus der Datei - Stellen Sie sicher das die ausgewählte Datei Ihre Werte enthält und das sie das erwartete Format aufweist. Das Programm erwartet zwei numerische Werte pro Zeile; diese Werte müssen durch ein Tabulatorzeichen, ein Leerzeichen oder einen Strichpunkt getrennt sein.", "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        MessageBox.Show(Lang.Tr("Import from File failed. Make sure the selected file contains vour values and is in the expected format. The program expects two values per line; the values must be separated by a single tab character, a single space character or a single semicolon character."), Lang.Tr("FX64 LambdaSpect"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
                return false;
            return true;
        }

        private void cmdExportClipboard_Click(object sender, EventArgs e)
        {
            if (!ExportData(false))
            {              
                string text = "";
                if (FX64_Utility.Language == "Deutsch")
                    text = "Export in die Zwischenablage ist fehlgeschlagen!";
                else
                    text = Lang.Tr("Export to Clipboard failed!");

                MessageBox.Show(text, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cmdExportFile_Click(object sender, EventArgs e)
        {
            if (!ExportData(true))
            {
                string text = "";
                if (FX64_Utility.Language == "Deutsch")
                    text = "Export in die Datei ist fehlgeschlagen!";
                else
                    text = Lang.Tr("Export to File failed!");

                MessageBox.Show(text, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Writes one line per point as wavelength, a tab and intensity, with numbers formatted in
        /// the current culture. It returns false when there is no spectrum, when the save dialog is
        /// not confirmed, or when writing throws.
        /// </summary>
        private bool ExportData(bool bToFile)
        {
            if (CurrentSpectrum == null)
                return false;
            StringBuilder sb = new StringBuilder();
            foreach (var i in CurrentSpectrum.Waves ) 
            {
                sb.Append(i.Length);
                sb.Append("\t");
                sb.Append(i.Intensity);
                sb.Append(System.Environment.NewLine);
            }

            if (bToFile)
            {
                SaveFileDialog exportfile = new SaveFileDialog();
                exportfile.DefaultExt = ".txt";
                // The default name is built from the current date and time, with dots, slashes,
                // backslashes and colons removed; other characters from the culture's format stay.
                exportfile.FileName = "ExportedSpectrum_" + DateTime.Now.Date.ToShortDateString().Replace(".", "").Replace("/", "").Replace("\\", "") + DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                if (exportfile.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    return false;
                // A missing folder is created before the file is written.
                if (!Directory.Exists(Path.GetDirectoryName(exportfile.FileName)))
                {
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(exportfile.FileName));
                        File.WriteAllText(exportfile.FileName, sb.ToString());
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
                        File.WriteAllText(exportfile.FileName, sb.ToString());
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
            {
                try
                {
                    Clipboard.SetData(DataFormats.Text, sb.ToString());
                    return true;
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                    return false;
                }
            }  
        }

        /// <summary>
        /// Swaps wavelength and intensity in every Wave in place. Both columns are copied into
        /// arrays first, so no value is read after it has been overwritten. Nothing is swapped when
        /// the grid has no rows, but the display is redrawn either way.
        /// </summary>
        private void cmdSwitch_Click(object sender, EventArgs e)
        {
            if (dgvSpectrumWaves.Rows.Count > 0)
            {
                double[] lengths = CurrentSpectrum.Waves.Select(wave => wave.Length).ToArray();
                double[] intensities = CurrentSpectrum.Waves.Select(wave => wave.Intensity).ToArray();
                for (int j = 0; j < lengths.Length; j++)
                {
                    CurrentSpectrum.Waves[j].Intensity = lengths[j];    //here, intensities (y-values) are in fact wavelengths (x values)
                    CurrentSpectrum.Waves[j].Length = intensities[j];
                }
                dgvSpectrumWaves.DataSource = null;
                dgvSpectrumWaves.DataSource = CurrentSpectrum.Waves;
            }
            DisplayCurrentSpectrum();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSpectrumCreator));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cmdSwitch = new ralneDex.FX64_Controls.FX64_ButtonSmall();
            this.lblDisplayColor = new System.Windows.Forms.Label();
            this.lblOverrideColor = new ralneDex.FX64_Controls.FX64_StaticColorLabel();
            this.chkOverrideColor = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.grpImport = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.cmdImportFile = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdImportClipboard = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.grpExport = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.cmdExportFile = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdExportClipboard = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdCreateEmpty = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.lblStep = new System.Windows.Forms.Label();
            this.txtIncrement = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtMaxWave = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtName = new ralneDex.FX64_Controls.FX64_TextBox();
            this.fX64_Graph1 = new ralneDex.FX64_Controls.FX64_Graph();
            this.lblMaxWavelength = new System.Windows.Forms.Label();
            this.txtMinWave = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblMinWave = new System.Windows.Forms.Label();
            this.cmdCancel = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.labGridIntensity = new System.Windows.Forms.Label();
            this.labGridWaveLength = new System.Windows.Forms.Label();
            this.dgvSpectrumWaves = new System.Windows.Forms.DataGridView();
            this.lengthDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.intensityDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fX64WaveBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cmdSave = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.grpImport.SuspendLayout();
            this.grpExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSpectrumWaves)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fX64WaveBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdSwitch
            // 
            this.cmdSwitch.AutoSize = true;
            this.cmdSwitch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSwitch.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdSwitch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmdSwitch.HoverImage_Dark = ralneDex.Properties.Resources.DarkOver;
            this.cmdSwitch.HoverImage_Light = ralneDex.Properties.Resources.LightOver;
            this.cmdSwitch.Image = ((System.Drawing.Image)(resources.GetObject("cmdSwitch.Image")));
            this.cmdSwitch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdSwitch.Location = new System.Drawing.Point(536, 15);
            this.cmdSwitch.MaximumSize = new System.Drawing.Size(24, 24);
            this.cmdSwitch.MinimumSize = new System.Drawing.Size(24, 24);
            this.cmdSwitch.Name = "cmdSwitch";
            this.cmdSwitch.Selected = false;
            this.cmdSwitch.Size = new System.Drawing.Size(24, 24);
            this.cmdSwitch.StandardImage_Dark = ralneDex.Properties.Resources.DarkNormal;
            this.cmdSwitch.StandardImage_Light = ralneDex.Properties.Resources.LightNormal;
            this.cmdSwitch.SuppressInventorSelectSetChanges = true;
            this.cmdSwitch.TabIndex = 219;
            this.cmdSwitch.Text = "< >";
            this.cmdSwitch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdSwitch.Click += new System.EventHandler(this.cmdSwitch_Click);
            // 
            // lblDisplayColor
            // 
            this.lblDisplayColor.AutoSize = true;
            this.lblDisplayColor.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisplayColor.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDisplayColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDisplayColor.Location = new System.Drawing.Point(36, 334);
            this.lblDisplayColor.Name = "lblDisplayColor";
            this.lblDisplayColor.Size = new System.Drawing.Size(69, 13);
            this.lblDisplayColor.TabIndex = 208;
            this.lblDisplayColor.Text = "Display Color";
            this.lblDisplayColor.Visible = false;
            // 
            // lblOverrideColor
            // 
            this.lblOverrideColor.BackColor = System.Drawing.Color.White;
            this.lblOverrideColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblOverrideColor.Location = new System.Drawing.Point(155, 329);
            this.lblOverrideColor.Name = "lblOverrideColor";
            this.lblOverrideColor.Size = new System.Drawing.Size(24, 24);
            this.lblOverrideColor.StaticColor = true;
            this.lblOverrideColor.TabIndex = 207;
            this.lblOverrideColor.Click += new System.EventHandler(this.labOverrideColor_Click);
            // 
            // chkOverrideColor
            // 
            this.chkOverrideColor.AutoSize = true;
            this.chkOverrideColor.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkOverrideColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkOverrideColor.Location = new System.Drawing.Point(12, 330);
            this.chkOverrideColor.Name = "chkOverrideColor";
            this.chkOverrideColor.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkOverrideColor.Size = new System.Drawing.Size(94, 17);
            this.chkOverrideColor.TabIndex = 206;
            this.chkOverrideColor.Text = "Override Color";
            this.chkOverrideColor.UseVisualStyleBackColor = false;
            this.chkOverrideColor.CheckedChanged += new System.EventHandler(this.chkOverrideColor_CheckedChanged);
            // 
            // grpImport
            // 
            this.grpImport.BackColor = System.Drawing.Color.Transparent;
            this.grpImport.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpImport.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpImport.CaptionText = "Import";
            this.grpImport.Controls.Add(this.cmdImportFile);
            this.grpImport.Controls.Add(this.cmdImportClipboard);
            this.grpImport.ForeColor = System.Drawing.SystemColors.Control;
            this.grpImport.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpImport.Location = new System.Drawing.Point(8, 373);
            this.grpImport.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpImport.Name = "grpImport";
            this.grpImport.Size = new System.Drawing.Size(226, 64);
            this.grpImport.TabIndex = 139;
            // 
            // cmdImportFile
            // 
            this.cmdImportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdImportFile.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdImportFile.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdImportFile.Image = ((System.Drawing.Image)(resources.GetObject("cmdImportFile.Image")));
            this.cmdImportFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdImportFile.Location = new System.Drawing.Point(120, 24);
            this.cmdImportFile.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdImportFile.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdImportFile.Name = "cmdImportFile";
            this.cmdImportFile.Selected = false;
            this.cmdImportFile.Size = new System.Drawing.Size(80, 24);
            this.cmdImportFile.SuppressInventorSelectSetChanges = true;
            this.cmdImportFile.TabIndex = 166;
            this.cmdImportFile.Text = "File";
            this.cmdImportFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdImportFile.Click += new System.EventHandler(this.cmdImportFile_Click);
            // 
            // cmdImportClipboard
            // 
            this.cmdImportClipboard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdImportClipboard.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdImportClipboard.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdImportClipboard.Image = ((System.Drawing.Image)(resources.GetObject("cmdImportClipboard.Image")));
            this.cmdImportClipboard.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdImportClipboard.Location = new System.Drawing.Point(19, 24);
            this.cmdImportClipboard.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdImportClipboard.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdImportClipboard.Name = "cmdImportClipboard";
            this.cmdImportClipboard.Selected = false;
            this.cmdImportClipboard.Size = new System.Drawing.Size(80, 24);
            this.cmdImportClipboard.SuppressInventorSelectSetChanges = true;
            this.cmdImportClipboard.TabIndex = 165;
            this.cmdImportClipboard.Text = "Clipboard";
            this.cmdImportClipboard.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdImportClipboard.Click += new System.EventHandler(this.cmdImportClipboard_Click);
            // 
            // grpExport
            // 
            this.grpExport.BackColor = System.Drawing.Color.Transparent;
            this.grpExport.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpExport.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpExport.CaptionText = "Export";
            this.grpExport.Controls.Add(this.cmdExportFile);
            this.grpExport.Controls.Add(this.cmdExportClipboard);
            this.grpExport.ForeColor = System.Drawing.SystemColors.Control;
            this.grpExport.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpExport.Location = new System.Drawing.Point(240, 373);
            this.grpExport.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpExport.Name = "grpExport";
            this.grpExport.Size = new System.Drawing.Size(226, 64);
            this.grpExport.TabIndex = 138;
            // 
            // cmdExportFile
            // 
            this.cmdExportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdExportFile.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdExportFile.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdExportFile.Image = ((System.Drawing.Image)(resources.GetObject("cmdExportFile.Image")));
            this.cmdExportFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdExportFile.Location = new System.Drawing.Point(120, 24);
            this.cmdExportFile.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdExportFile.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdExportFile.Name = "cmdExportFile";
            this.cmdExportFile.Selected = false;
            this.cmdExportFile.Size = new System.Drawing.Size(80, 24);
            this.cmdExportFile.SuppressInventorSelectSetChanges = true;
            this.cmdExportFile.TabIndex = 168;
            this.cmdExportFile.Text = "File";
            this.cmdExportFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdExportFile.Click += new System.EventHandler(this.cmdExportFile_Click);
            // 
            // cmdExportClipboard
            // 
            this.cmdExportClipboard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdExportClipboard.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdExportClipboard.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdExportClipboard.Image = ((System.Drawing.Image)(resources.GetObject("cmdExportClipboard.Image")));
            this.cmdExportClipboard.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdExportClipboard.Location = new System.Drawing.Point(19, 24);
            this.cmdExportClipboard.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdExportClipboard.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdExportClipboard.Name = "cmdExportClipboard";
            this.cmdExportClipboard.Selected = false;
            this.cmdExportClipboard.Size = new System.Drawing.Size(80, 24);
            this.cmdExportClipboard.SuppressInventorSelectSetChanges = true;
            this.cmdExportClipboard.TabIndex = 167;
            this.cmdExportClipboard.Text = "Clipboard";
            this.cmdExportClipboard.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdExportClipboard.Click += new System.EventHandler(this.cmdExportClipboard_Click);
            // 
            // cmdCreateEmpty
            // 
            this.cmdCreateEmpty.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCreateEmpty.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCreateEmpty.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCreateEmpty.Image = ((System.Drawing.Image)(resources.GetObject("cmdCreateEmpty.Image")));
            this.cmdCreateEmpty.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCreateEmpty.Location = new System.Drawing.Point(205, 329);
            this.cmdCreateEmpty.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCreateEmpty.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCreateEmpty.Name = "cmdCreateEmpty";
            this.cmdCreateEmpty.Selected = false;
            this.cmdCreateEmpty.Size = new System.Drawing.Size(80, 24);
            this.cmdCreateEmpty.SuppressInventorSelectSetChanges = true;
            this.cmdCreateEmpty.TabIndex = 138;
            this.cmdCreateEmpty.Text = "Initialize";
            this.cmdCreateEmpty.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCreateEmpty.Click += new System.EventHandler(this.cmdCreateEmpty_Click);
            // 
            // lblStep
            // 
            this.lblStep.AutoSize = true;
            this.lblStep.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStep.ForeColor = System.Drawing.SystemColors.Control;
            this.lblStep.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStep.Location = new System.Drawing.Point(370, 289);
            this.lblStep.Name = "lblStep";
            this.lblStep.Size = new System.Drawing.Size(28, 13);
            this.lblStep.TabIndex = 149;
            this.lblStep.Text = "Step";
            // 
            // txtIncrement
            // 
            this.txtIncrement.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtIncrement.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtIncrement.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtIncrement.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtIncrement.IsInteger = false;
            this.txtIncrement.Location = new System.Drawing.Point(417, 287);
            this.txtIncrement.MaxValue = 0D;
            this.txtIncrement.MinValue = 0D;
            this.txtIncrement.Name = "txtIncrement";
            this.txtIncrement.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtIncrement.Precision = 12;
            this.txtIncrement.Size = new System.Drawing.Size(40, 21);
            this.txtIncrement.StaticColor = false;
            this.txtIncrement.TabIndex = 143;
            this.txtIncrement.Text = "5";
            this.txtIncrement.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtIncrement.UseMinMaxValue = false;
            this.txtIncrement.Value = 5D;
            this.txtIncrement.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // txtMaxWave
            // 
            this.txtMaxWave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtMaxWave.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMaxWave.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaxWave.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtMaxWave.IsInteger = false;
            this.txtMaxWave.Location = new System.Drawing.Point(324, 287);
            this.txtMaxWave.MaxValue = 0D;
            this.txtMaxWave.MinValue = 0D;
            this.txtMaxWave.Name = "txtMaxWave";
            this.txtMaxWave.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtMaxWave.Precision = 12;
            this.txtMaxWave.Size = new System.Drawing.Size(40, 21);
            this.txtMaxWave.StaticColor = false;
            this.txtMaxWave.TabIndex = 141;
            this.txtMaxWave.Text = "780";
            this.txtMaxWave.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMaxWave.UseMinMaxValue = false;
            this.txtMaxWave.Value = 780D;
            this.txtMaxWave.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtName.ForeColor = System.Drawing.SystemColors.Control;
            this.txtName.Location = new System.Drawing.Point(8, 289);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(171, 21);
            this.txtName.TabIndex = 139;
            this.txtName.Text = "Component name";
            this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // fX64_Graph1
            // 
            this.fX64_Graph1.Location = new System.Drawing.Point(8, 11);
            this.fX64_Graph1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.fX64_Graph1.Name = "fX64_Graph1";
            this.fX64_Graph1.Size = new System.Drawing.Size(449, 259);
            this.fX64_Graph1.TabIndex = 163;
            // 
            // lblMaxWavelength
            // 
            this.lblMaxWavelength.AutoSize = true;
            this.lblMaxWavelength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxWavelength.ForeColor = System.Drawing.SystemColors.Control;
            this.lblMaxWavelength.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxWavelength.Location = new System.Drawing.Point(291, 289);
            this.lblMaxWavelength.Name = "lblMaxWavelength";
            this.lblMaxWavelength.Size = new System.Drawing.Size(17, 13);
            this.lblMaxWavelength.TabIndex = 147;
            this.lblMaxWavelength.Text = "To";
            // 
            // txtMinWave
            // 
            this.txtMinWave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.txtMinWave.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMinWave.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMinWave.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtMinWave.IsInteger = false;
            this.txtMinWave.Location = new System.Drawing.Point(240, 287);
            this.txtMinWave.MaxValue = 0D;
            this.txtMinWave.MinValue = 0D;
            this.txtMinWave.Name = "txtMinWave";
            this.txtMinWave.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtMinWave.Precision = 12;
            this.txtMinWave.Size = new System.Drawing.Size(40, 21);
            this.txtMinWave.StaticColor = false;
            this.txtMinWave.TabIndex = 145;
            this.txtMinWave.Text = "380";
            this.txtMinWave.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMinWave.UseMinMaxValue = false;
            this.txtMinWave.Value = 380D;
            this.txtMinWave.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // lblMinWave
            // 
            this.lblMinWave.AutoSize = true;
            this.lblMinWave.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinWave.ForeColor = System.Drawing.SystemColors.Control;
            this.lblMinWave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMinWave.Location = new System.Drawing.Point(187, 289);
            this.lblMinWave.Name = "lblMinWave";
            this.lblMinWave.Size = new System.Drawing.Size(31, 13);
            this.lblMinWave.TabIndex = 146;
            this.lblMinWave.Text = "From";
            // 
            // cmdCancel
            // 
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(377, 329);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 155;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // labGridIntensity
            // 
            this.labGridIntensity.AutoSize = true;
            this.labGridIntensity.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labGridIntensity.ForeColor = System.Drawing.SystemColors.Control;
            this.labGridIntensity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labGridIntensity.Location = new System.Drawing.Point(566, 17);
            this.labGridIntensity.Name = "labGridIntensity";
            this.labGridIntensity.Size = new System.Drawing.Size(49, 13);
            this.labGridIntensity.TabIndex = 153;
            this.labGridIntensity.Text = "Intensity";
            // 
            // labGridWaveLength
            // 
            this.labGridWaveLength.AutoSize = true;
            this.labGridWaveLength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labGridWaveLength.ForeColor = System.Drawing.SystemColors.Control;
            this.labGridWaveLength.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labGridWaveLength.Location = new System.Drawing.Point(500, 17);
            this.labGridWaveLength.Name = "labGridWaveLength";
            this.labGridWaveLength.Size = new System.Drawing.Size(12, 13);
            this.labGridWaveLength.TabIndex = 152;
            this.labGridWaveLength.Text = "λ";
            // 
            // dgvSpectrumWaves
            // 
            this.dgvSpectrumWaves.AutoGenerateColumns = false;
            this.dgvSpectrumWaves.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.dgvSpectrumWaves.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvSpectrumWaves.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSpectrumWaves.ColumnHeadersVisible = false;
            this.dgvSpectrumWaves.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.lengthDataGridViewTextBoxColumn,
            this.intensityDataGridViewTextBoxColumn});
            this.dgvSpectrumWaves.DataSource = this.fX64WaveBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSpectrumWaves.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSpectrumWaves.Location = new System.Drawing.Point(476, 42);
            this.dgvSpectrumWaves.Name = "dgvSpectrumWaves";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSpectrumWaves.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSpectrumWaves.RowHeadersVisible = false;
            this.dgvSpectrumWaves.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvSpectrumWaves.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvSpectrumWaves.Size = new System.Drawing.Size(182, 386);
            this.dgvSpectrumWaves.TabIndex = 151;
            this.dgvSpectrumWaves.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSpectrumWaves_CellEndEdit);
            // 
            // lengthDataGridViewTextBoxColumn
            // 
            this.lengthDataGridViewTextBoxColumn.DataPropertyName = "Length";
            this.lengthDataGridViewTextBoxColumn.HeaderText = "Wavelength";
            this.lengthDataGridViewTextBoxColumn.Name = "lengthDataGridViewTextBoxColumn";
            this.lengthDataGridViewTextBoxColumn.Width = 80;
            // 
            // intensityDataGridViewTextBoxColumn
            // 
            this.intensityDataGridViewTextBoxColumn.DataPropertyName = "Intensity";
            this.intensityDataGridViewTextBoxColumn.HeaderText = "Intensity";
            this.intensityDataGridViewTextBoxColumn.Name = "intensityDataGridViewTextBoxColumn";
            this.intensityDataGridViewTextBoxColumn.Width = 80;
            // 
            // fX64WaveBindingSource
            // 
            this.fX64WaveBindingSource.DataSource = typeof(OpticData.Wave);
            // 
            // cmdSave
            // 
            this.cmdSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSave.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdSave.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdSave.Image = ((System.Drawing.Image)(resources.GetObject("cmdSave.Image")));
            this.cmdSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdSave.Location = new System.Drawing.Point(291, 329);
            this.cmdSave.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdSave.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Selected = false;
            this.cmdSave.Size = new System.Drawing.Size(80, 24);
            this.cmdSave.SuppressInventorSelectSetChanges = true;
            this.cmdSave.TabIndex = 150;
            this.cmdSave.Text = "Save";
            this.cmdSave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // frmSpectrumCreator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.ClientSize = new System.Drawing.Size(657, 457);
            this.Controls.Add(this.cmdSwitch);
            this.Controls.Add(this.lblOverrideColor);
            this.Controls.Add(this.chkOverrideColor);
            this.Controls.Add(this.grpImport);
            this.Controls.Add(this.grpExport);
            this.Controls.Add(this.cmdCreateEmpty);
            this.Controls.Add(this.lblStep);
            this.Controls.Add(this.txtIncrement);
            this.Controls.Add(this.txtMaxWave);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.fX64_Graph1);
            this.Controls.Add(this.lblMaxWavelength);
            this.Controls.Add(this.txtMinWave);
            this.Controls.Add(this.lblMinWave);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.labGridIntensity);
            this.Controls.Add(this.labGridWaveLength);
            this.Controls.Add(this.dgvSpectrumWaves);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.lblDisplayColor);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmSpectrumCreator";
            this.Opacity = 0.9999999999999999D;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Spectrum Creator";
            this.Load += new System.EventHandler(this.FX64_SpectrumCreator_Load);
            this.grpImport.ResumeLayout(false);
            this.grpExport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSpectrumWaves)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fX64WaveBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        /// <summary>
        /// The grid's designer-time source; DisplayCurrentSpectrum replaces it with the Waves list.
        /// </summary>
        public BindingSource fX64WaveBindingSource;
        private FX64_Graph fX64_Graph1;
        private Label labGridIntensity;
        private Label labGridWaveLength;
        private DataGridView dgvSpectrumWaves;
        private FX64_ButtonMiddle cmdSave;
        private Label lblStep;
        private Label lblMaxWavelength;
        private Label lblMinWave;
        private FX64_NumericBox txtMinWave;
        private FX64_NumericBox txtIncrement;
        private FX64_NumericBox txtMaxWave;
        private FX64_TextBox txtName;
        private FX64_ButtonMiddle cmdCancel;
        private FX64_ButtonMiddle cmdCreateEmpty;
        private FX64_ButtonMiddle cmdImportClipboard;
        private FX64_GroupBox grpExport;
        private FX64_ButtonMiddle cmdExportFile;
        private FX64_ButtonMiddle cmdExportClipboard;
        private FX64_GroupBox grpImport;
        private FX64_ButtonMiddle cmdImportFile;
        /// <summary>
        /// Internal, so other classes in the same assembly can reach this check box.
        /// </summary>
        internal FX64_CheckBox chkOverrideColor;
        private FX64_StaticColorLabel lblOverrideColor;
        private Label lblDisplayColor;
        private DataGridViewTextBoxColumn lengthDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn intensityDataGridViewTextBoxColumn;
        private FX64_ButtonSmall cmdSwitch;
    }
}
