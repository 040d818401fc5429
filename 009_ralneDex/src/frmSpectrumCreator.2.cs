/*
 * Runs a dialog that edits a wavelength/intensity spectrum and saves it into the shared spectrum
 * list. The constructor deep-clones the incoming spectrum into currentSpectrum, and every handler
 * then edits only that working copy. Waves come from a generated range, a text file or the
 * clipboard, or from editing the grid directly. After each change, DrawChart_Spectrum redraws the
 * graph and the color swatch is refreshed from the override or spectrum color. On Save, the copy
 * is merged into FX64_Utility.Spectrums, name clashes are resolved by asking the user, and every
 * custom spectrum is written to XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using OpticData;
using System.EnterpriseServices;
using ralneDex.FX64_Controls;
using iLLuminaCore;

namespace ralneDex
{
    public partial class frmSpectrumCreator : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        private FX64_ButtonMiddle cmdCancel;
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
        private FX64_ButtonMiddle cmdCreateEmpty;
        public BindingSource fX64WaveBindingSource;
        private FX64_Graph fX64_Graph1;
        /// <summary>
        /// The working copy every handler edits; outside this form it only reaches the shared list
        /// when Save succeeds.
        /// </summary>
        private FX64_Spectrum currentSpectrum = null;
        private FX64_ButtonMiddle cmdImportClipboard;
        private FX64_GroupBox grpExport;
        private FX64_ButtonMiddle cmdExportFile;
        private FX64_ButtonMiddle cmdExportClipboard;
        private FX64_GroupBox grpImport;
        private FX64_ButtonMiddle cmdImportFile;
        internal FX64_CheckBox chkOverrideColor;
        private FX64_StaticColorLabel lblOverrideColor;
        private Label lblDisplayColor;
        private DataGridViewTextBoxColumn lengthDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn intensityDataGridViewTextBoxColumn;
        private FX64_ButtonSmall cmdSwitch;
        /// <summary>
        /// Set only by a grid cell edit and cleared only by a successful Save; imports, Initialize
        /// and Switch leave it unchanged, so those changes alone do not trigger the close prompt.
        /// </summary>
        private bool bDirty = false;
        private bool bInit = false;
        /// <summary>
        /// Decides how the constructor names and clones the spectrum, and whether Save first
        /// removes the original entry from the shared list.
        /// </summary>
        DialogMode mode = DialogMode.New;

        /// <summary>
        /// selectedSpectrum is dereferenced in every mode, so a null argument throws before the
        /// form is usable.
        /// </summary>
        public frmSpectrumCreator(DialogMode mode, FX64_Spectrum selectedSpectrum)
        {
            InitializeComponent();
            this.mode = mode;
            bInit = true;
            switch (mode)
            {
                // Modify selected spectrum
                case DialogMode.Edit:
                    // In Edit mode the clone keeps the original name and IsCustomSpectrum flag,
                    // which lets cmdSave_Click find and replace the original entry by name.
                    txtName.Text = selectedSpectrum.Name;
                    currentSpectrum = FX64_Utility.DeepClone<FX64_Spectrum>(selectedSpectrum);
                    break;

                // New spectrum based on a copy of the selected one
                case DialogMode.New:
                    // The name suffix is appended to the display name, e.g. "Sun" becomes "Sun
                    // new", and CopySpectrum gives the clone that name.
                    txtName.Text = selectedSpectrum.Name + " new";
                    currentSpectrum = CopySpectrum(selectedSpectrum, txtName.Text);
                    currentSpectrum.IsCustomSpectrum = true;
                    break;
                case DialogMode.EditCopy:
                    txtName.Text = selectedSpectrum.Name + " copy";
                    currentSpectrum = CopySpectrum(selectedSpectrum, txtName.Text);
                    break;
            }

            // The form starts fully transparent, overriding the near-1 opacity the designer
            // assigns in InitializeComponent.
            this.Opacity = 0;
            bInit = false;

            DisplayCurrentSpectrum();
        }

        /// <summary>
        /// Rebinding through null forces the grid to re-read the list; assigning Checked can raise
        /// chkOverrideColor_CheckedChanged, which writes UseOverrideColor back with the same value.
        /// </summary>
        private void DisplayCurrentSpectrum()
        {
            DrawChart_Spectrum(currentSpectrum);
            dgvSpectrumWaves.DataSource = null;
            dgvSpectrumWaves.DataSource = currentSpectrum.Waves;
            chkOverrideColor.Checked = currentSpectrum.UseOverrideColor;
            if (chkOverrideColor.Checked && currentSpectrum.OverrideColor != null)
            {
                lblOverrideColor.BackColor = currentSpectrum.OverrideColor.AsSystemDrawingColor();
            }
            else
            {
                lblOverrideColor.BackColor = currentSpectrum.SpectrumColor.AsSystemDrawingColor();
            }
        }

        /// <summary>
        /// New and EditCopy both produce a renamed custom copy; Edit keeps the identity of the
        /// selected spectrum.
        /// </summary>
        public enum DialogMode
        { New, Edit, EditCopy }

        /// <summary>
        /// Returns the working instance itself, so after a successful Save it is the same object
        /// now held in FX64_Utility.Spectrums.
        /// </summary>
        public FX64_Spectrum CurrentSpectrum
        {
            get
            {
                return currentSpectrum;
            }
        }

        /// <summary>
        /// The swatch is refreshed even when CreateEmptySpectrum returned early on invalid input,
        /// because then it simply redraws the unchanged color.
        /// </summary>
        private void cmdCreateEmpty_Click(object sender, EventArgs e)
        {
            CreateEmptySpectrum();
            if (chkOverrideColor.Checked && currentSpectrum.OverrideColor != null)
            {
                lblOverrideColor.BackColor = currentSpectrum.OverrideColor.AsSystemDrawingColor();
            }
            else
            {
                lblOverrideColor.BackColor = currentSpectrum.SpectrumColor.AsSystemDrawingColor();
            }
        }

        /// <summary>
        /// Deep-cloning keeps later edits from reaching the source spectrum still held in the
        /// shared list.
        /// </summary>
        FX64_Spectrum CopySpectrum(FX64_Spectrum selectedSpectrum, string newName)
        {
            FX64_Spectrum newSpec = FX64_Utility.DeepClone<FX64_Spectrum>(selectedSpectrum);
            newSpec.Name = newName;
            newSpec.IsCustomSpectrum = true;
            return newSpec;
        }

        /// <summary>
        /// Replaces or initialize the current waves.
        /// </summary>
        void CreateEmptySpectrum()
        {
            // Each field is parsed separately so the error message and focus point at the first
            // bad box; any parse failure returns without touching the spectrum.
            double MinLength = 0.0;
            double MaxLength = 0.0;
            double StepLength = 0.0;

            try
            {
                MinLength = Convert.ToDouble(txtMinWave.Text);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(FX64_Utility.LambdaSpectApplication.rm.GetString("msgMinWLnumeric"));
                txtMinWave.Select();
                return;
            }

            try
            {
                MaxLength = Convert.ToDouble(txtMaxWave.Text);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(FX64_Utility.LambdaSpectApplication.rm.GetString("msgMaxWLnumeric"));
                txtMaxWave.Select();
                return;
            }

            try
            {
                StepLength = Convert.ToDouble(txtIncrement.Text);
                // The negated comparison also rejects NaN, and zero or negative steps are routed
                // into the same catch, so FillWaves always gets a step that ends its loop.
                if (!(StepLength > 0)) throw new FormatException();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(FX64_Utility.LambdaSpectApplication.rm.GetString("msgIncrementNumeric"));
                txtIncrement.Select();
                return;
            }

            // check if min-max values are reversed...
            if (MaxLength < MinLength)
            {
                // Reversed bounds are swapped in the text boxes and parsed again, e.g. From 780 To
                // 380 becomes From 380 To 780, so min <= max always holds here and FillWaves
                // returns at least one wave.
                txtMinWave.Text = MaxLength.ToString();
                txtMaxWave.Text = MinLength.ToString();
                MinLength = Convert.ToDouble(txtMinWave.Text);
                MaxLength = Convert.ToDouble(txtMaxWave.Text);
            }

            var waves = FillWaves(MinLength, MaxLength, StepLength);

            if (currentSpectrum == null)
            {
                // Only the wave list is replaced; an existing spectrum keeps its name, colors and
                // flags.
                currentSpectrum = new FX64_Spectrum(txtName.Text);
            }

            currentSpectrum.Waves = waves;
            dgvSpectrumWaves.DataSource = currentSpectrum.Waves;
            DrawChart_Spectrum(currentSpectrum);
        }

        /// <summary>
        /// Builds zero-intensity waves from min upward by step while the value stays &lt;= max; 380
        /// to 780 in steps of 5 gives 81 waves.
        /// </summary>
        private List<OpticData.Wave> FillWaves(double min, double max, double step)
        {
            List<Wave> waves = new List<OpticData.Wave>();
            // The value is accumulated by repeated addition, so with fractional steps rounding can
            // push the last value just past max and it is then not added.
            for (double i = min; i <= max; i += step)
            {
                waves.Add(new Wave(i, 0));
            }
            return waves;
        }

        /// <summary>
        /// Draws an empty chart with a fixed 380–780 axis, 50 per tick, and an intensity axis of
        /// 0–100 in steps of 25.
        /// </summary>
        private void initChart()
        {
            fX64_Graph1.DrawChart(null,
                380,
                780,
                50,
                0,
                100,
                25,
                FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"),
                FX64_Utility.LambdaSpectApplication.rm.GetString("strIntensityPercent"),
                "");
        }

        /// <summary>
        /// Each redraw sets LuminousEfficacy and RelativePower to -1 and empties WaveArray on the
        /// spectrum, so every path that redraws also clears these values.
        /// </summary>
        private void DrawChart_Spectrum(FX64_Spectrum Spectrum)
        {
            if (Spectrum != null)
            {
                List<double[]> pairsList = new List<double[]>();

                Spectrum.LuminousEfficacy = -1;
                Spectrum.RelativePower = -1;

                Spectrum.WaveArray = new double[] { };
                foreach (Wave wave in Spectrum.Waves)
                {
                    pairsList.Add(new double[] { wave.Length, wave.Intensity });
                }

                // Enumerable.Max and Min throw on an empty sequence, so a spectrum with no waves
                // fails here.
                double maxWaveLen = pairsList.Max(pair => pair[0]);
                double minWaveLen = pairsList.Min(pair => pair[0]);

                double WaveDistance = 50;

                // The tick spacing follows the wavelength span, e.g. 380–780 gives a range of 400,
                // which lands in the 200–400 band and gives 50; a span of 15 gives 2.5.
                double range = maxWaveLen - minWaveLen;
                if (range > 2000) WaveDistance = 500;
                if (range > 1000 && range <= 2000) WaveDistance = 250;
                if (range > 400 && range <= 1000) WaveDistance = 100;
                if (range > 200 && range <= 400) WaveDistance = 50;
                if (range > 100 && range <= 200) WaveDistance = 25;
                if (range > 50 && range <= 100) WaveDistance = 10;
                if (range > 20 && range <= 50) WaveDistance = 5;
                if (range > 10 && range <= 20) WaveDistance = 2.5;
                if (range <= 10) WaveDistance = 1;

                // Unlike the X axis, the intensity axis stays fixed at 0–100, so values outside
                // that range (for example after Switch) go past the plotted scale.
                fX64_Graph1.DrawChart(pairsList,
                    minWaveLen,
                    maxWaveLen,
                    WaveDistance,
                    0,
                    100,
                    25,
                    FX64_Utility.LambdaSpectApplication.rm.GetString("strWavelengthnm"),
                    FX64_Utility.LambdaSpectApplication.rm.GetString("strIntensityPercent"),
                    "");
            }
        }

        private void dgvSpectrumWaves_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // When several cells are selected, the value just typed into the edited cell is copied
            // into every selected cell, whatever column each one is in.
            if ((dgvSpectrumWaves.SelectedCells.Count > 1))
            {
                foreach (DataGridViewCell item in dgvSpectrumWaves.SelectedCells)
                {
                    item.Value = dgvSpectrumWaves.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                }
            }

            DrawChart_Spectrum(currentSpectrum);
            if (chkOverrideColor.Checked && currentSpectrum.OverrideColor != null)
            {
                lblOverrideColor.BackColor = currentSpectrum.OverrideColor.AsSystemDrawingColor();
            }
            else
            {
                lblOverrideColor.BackColor = currentSpectrum.SpectrumColor.AsSystemDrawingColor();
            }

            bDirty = true;
        }

        private void FX64_SpectrumCreator_Load(object sender, EventArgs e)
        {
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void labOverrideColor_Click(object sender, EventArgs e)
        {
            // The color picker only opens while override is enabled.
            if (!(chkOverrideColor.Checked)) return;
            ColorDialog frmDialog = new ColorDialog();
            if (frmDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                lblOverrideColor.BackColor = frmDialog.Color;
                // Only the red, green and blue channels are stored; the dialog color's alpha is
                // not kept.
                currentSpectrum.OverrideColor = new FX64_Color(frmDialog.Color.R, frmDialog.Color.G, frmDialog.Color.B);
            }
        }

        /// <summary>
        /// Closing an edited dialog asks for confirmation; answering No cancels the close. Save
        /// clears bDirty before calling Close, so it passes through without asking.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (bDirty)
            {
                DialogResult res = MessageBox.Show(this, FX64_Utility.LambdaSpectApplication.rm.GetString("msgCloseWithoutSaving"), "FX64 LambdaSpect Custom Spectrum", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (res == System.Windows.Forms.DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Only "Deutsch" replaces texts; any other language keeps the designer's English captions.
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
                // Because this resets txtName.Text, calling it after the constructor replaces the
                // name the constructor took from the selected spectrum.
                txtName.Text = "Neues Spektrum";
                cmdImportFile.Text = cmdExportFile.Text = "Datei";
                lblDisplayColor.Text = "Anzeigefarbe";
            }
        }

        /// <summary>
        /// Only the window location is persisted, under the frmSpectrumCreator settings entry.
        /// </summary>
        public void SaveSettings()
{
    AppSettings settings = new AppSettings();
    settings.Settings.frmSpectrumCreator = this.Location;
    settings.Save();
    
}

public void LoadSettings()
{
    AppSettings settings = new AppSettings();

    // The stored location goes through AppSettings.ValidateLocation before it is applied.
    this.Location = AppSettings.ValidateLocation(settings.Settings.frmSpectrumCreator);


}

        private void cmdSave_Click(object sender, EventArgs e)
        {
            // Looks up the entry under the working copy's current name, before the text box name
            // is applied; names are compared with ordinal, case-sensitive string equality.
            FX64_Spectrum spec = FX64_Utility.Spectrums.FirstOrDefault<FX64_Spectrum>(
                delegate(FX64_Spectrum candidate)
                {
                    return candidate.Name == currentSpectrum.Name;
                });
            FX64_Spectrum removedSpec = null;
            string previousName = currentSpectrum.Name;
            // Only Edit mode removes the original, so the rename check below does not report the
            // spectrum as clashing with itself; removedSpec keeps it so it can be restored.
            if (spec != null)
                
                if (mode == DialogMode.Edit)
                {FX64_Utility.Spectrums.Remove(spec); removedSpec = spec; }

            currentSpectrum.Name = txtName.Text;

            // Second lookup, now for the new name; a hit means another spectrum already uses it.
            spec = FX64_Utility.Spectrums.FirstOrDefault<FX64_Spectrum>(
                delegate(FX64_Spectrum candidate)
                {
                    return candidate.Name == currentSpectrum.Name;
                });
            if (spec != null)
            {
                string msgText = "";
                if (FX64_Utility.Language == "Deutsch")
                {
                    msgText = "Ein Spektrum mit diesem Namen existiert schon. Überschreiben?";
                }
                else
                {
                    msgText = "There is already a spectrum with this name in the database. Overwrite?";
                }
                DialogResult dr = System.Windows.Forms.MessageBox.Show
                (
                   msgText, "FX64 LambdaSpect",
                   MessageBoxButtons.YesNo,
                   MessageBoxIcon.Question
                );
                if (dr == System.Windows.Forms.DialogResult.Yes)
                {
                    // On Yes, the other spectrum with the clashing name is removed so the working
                    // copy can replace it.
                    FX64_Utility.Spectrums.Remove(spec);
                }
                else
                {
                    // On No, the removed original is added back, now at the end of the list, and
                    // the name is reverted; the dialog stays open so the user can pick another
                    // name.
                    if (removedSpec != null) FX64_Utility.Spectrums.Add(removedSpec);
                    currentSpectrum.Name = previousName;
                    return;
                }
            }
            currentSpectrum.IsCustomSpectrum = true;
            FX64_Utility.Spectrums.Add(currentSpectrum);
            string fileName = Path.Combine(FX64_Utility.SystemFolder, @"Data\Spectrum\CustomSpectrums.xml");
            // Every spectrum flagged custom is written again, so the XML file always holds the
            // full custom set, not just this one.
            List<FX64_Spectrum> customSpectra = FX64_Utility.Spectrums.Where(sp => sp.IsCustomSpectrum).ToList();
            FX64_Serialization.writeXML<List<FX64_Spectrum>>(customSpectra, fileName);

            bDirty = false;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void chkOverrideColor_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the spectrum's flag in step with the checkbox; the swatch then shows the
            // override color only when it is enabled and set, otherwise the spectrum color.
            currentSpectrum.UseOverrideColor = this.chkOverrideColor.Checked;
            if (chkOverrideColor.Checked && currentSpectrum.OverrideColor != null)
            {
                lblOverrideColor.BackColor = currentSpectrum.OverrideColor.AsSystemDrawingColor();
            }
            else
            {
                lblOverrideColor.BackColor = currentSpectrum.SpectrumColor.AsSystemDrawingColor();
            }
        }

        private void cmdImportClipboard_Click(object sender, EventArgs e)
        {
            System.Collections.Generic.List<Wave> waves = new List<Wave>();
            // ClipBoardtoWaves replaces the list it is given; on failure it has already shown its
            // own message and returns false, leaving the spectrum unchanged.
            if (ClipBoardtoWaves(ref waves))
            {
                CurrentSpectrum.Waves = waves;
                DisplayCurrentSpectrum();
            }
        }

        /// <summary>
        /// Each CRLF-separated line must hold two numbers parsed in the current culture. The values
        /// are scaled so the largest intensity becomes 100, e.g. 400→50 and 500→200 give a factor
        /// of 0.5 and intensities 25 and 100.
        /// </summary>
        private bool ClipBoardtoWaves(ref List<Wave> myWaves)
        {
            string spectraltext = null;
            myWaves = new List<Wave>();
            try
            {
                spectraltext = Clipboard.GetText(TextDataFormat.Text);
                Dictionary<double, double> curveData = new Dictionary<double, double>();
                // The text is split on CRLF only. Blank lines are
                // dropped.
                foreach (string line in spectraltext.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Split keeps empty entries, so two separators in a row yield an empty field
                    // and the parse fails; a repeated wavelength makes Dictionary.Add throw, and a
                    // line with one field throws on index 1.
                    curveData.Add(Convert.ToDouble(line.Split(new string[] { "\t", " ", ";" }, StringSplitOptions.None)[0]),
                        Convert.ToDouble(line.Split(new string[] { "\t", " ", ";" }, StringSplitOptions.None)[1]));
                }
                //Normalize the plot
                double normalizationFactor = 100 / curveData.Values.Max();
                foreach (KeyValuePair<double, double> pair in curveData)
                {
                    // A maximum of zero gives an infinite factor, and a zero value then becomes
                    // NaN.
                    myWaves.Add(new Wave(pair.Key, pair.Value * normalizationFactor));
                }
                if (curveData.Count == 0) throw new Exception();
            }
            catch
            {
                myWaves = null;
                if (FX64_Utility.Language == "Deutsch")
                {
                    System.Windows.Forms.MessageBox.Show("Fehler beim importieren aus der Zwischenablage - Stellen Sie sicher das die Werte die Sie importieren wollen in der Zwischenablage sind und das sie das erwartete Format aufweisen. Das Programm erwartet zwei numerische Werte pro Zeile; diese Werte müssen durch ein Tabulatorzeichen, ein Leerzeichen oder einen Strichpunkt getrennt sein.",
                                                           "FX64 LambdaSpect", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Import from Clipboard failed. Make sure the values you want to import are on the clipboard and in the expected format. The program expects two values per line; the values must be separated by a single tab character, a single space character or a single semicolon character.",
                                                           "FX64 LambdaSpect", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            return true;
        }

        private void cmdImportFile_Click(object sender, EventArgs e)
        {
            System.Collections.Generic.List<Wave> waves = new List<Wave>();
            // Unlike the clipboard path, file import keeps intensities as read, with no scaling to
            // 100.
            if (ImportWaveData(ref waves))
            {
                CurrentSpectrum.Waves = waves;
                DisplayCurrentSpectrum();
            }
        }

        /// <summary>
        /// Import waves data from text file.
        /// </summary>
        bool ImportWaveData(ref List<Wave> importedWaves)
        {
            OpenFileDialog frmDialog = new OpenFileDialog();
            if (FX64_Utility.Language == "Deutsch")
            {
                frmDialog.Title = "Wählen Sie eine Datei mit Spektralwerten aus";
            }
            else
            {
                frmDialog.Title = "Select the file that contains the spectral data";
            }

            if (frmDialog.ShowDialog() == DialogResult.OK)
            {
                //Test for decimal separators

                bool onComma = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",";

                try
                {
                    importedWaves = new List<Wave>();
                    string line = "";
                    string[] splitLine = null;
                    using (StreamReader streamRdr = new StreamReader(frmDialog.FileName))
                    {
                        while (!streamRdr.EndOfStream)
                        {
                            line = streamRdr.ReadLine();
                            // Empty entries are dropped, so runs of separators are allowed, but a
                            // blank line leaves no fields and index 0 throws, which aborts the
                            // whole import. Columns after the second are ignored.
                            splitLine = line.Split(new String[] { " ", "\t", ";" }, StringSplitOptions.RemoveEmptyEntries);
                            if (onComma)
                            {
                                splitLine[0] = splitLine[0].Replace(".", ",");
                                splitLine[1] = splitLine[1].Replace(".", ",");
                            }
                            importedWaves.Add(new Wave(Convert.ToDouble(splitLine[0]), Convert.ToDouble(splitLine[1])));
                        }
                    }
                    // An empty file counts as a failure, so the spectrum never receives an empty
                    // list.
                    if (importedWaves.Count == 0) throw new Exception();
                }
                catch
                {
                    importedWaves = null;
                    if (FX64_Utility.Language == "Deutsch")
                    {
                        System.Windows.Forms.MessageBox.Show("Fehler beim importieren aus der Datei - Stellen Sie sicher das die ausgewählte Datei Ihre Werte enthält und das sie das erwartete Format aufweist. Das Programm erwartet zwei numerische Werte pro Zeile; diese Werte müssen durch ein Tabulatorzeichen, ein Leerzeichen oder einen Strichpunkt getrennt sein.",
                                                           "FX64 LambdaSpect", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Import from File failed. Make sure the selected file contains vour values and is in the expected format. The program expects two values per line; the values must be separated by a single tab character, a single space character or a single semicolon character.",
                                                               "FX64 LambdaSpect", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
            }
            else
            {
                // A cancelled file dialog returns false without showing any message.
                return false;
            }
            return true;
        }

        private void cmdExportClipboard_Click(object sender, EventArgs e)
        {
            if (!ExportData(false))
            {
                string msgText = "";
                if (FX64_Utility.Language == "Deutsch")
                {
                    msgText = "Export in die Zwischenablage ist fehlgeschlagen!";
                }
                else
                {
                    msgText = "Export to Clipboard failed!";
                }

                System.Windows.Forms.MessageBox.Show(msgText, "FX64 LambdaSpect", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cmdExportFile_Click(object sender, EventArgs e)
        {
            if (!ExportData(true))
            {
                string msgText = "";
                if (FX64_Utility.Language == "Deutsch")
                {
                    msgText = "Export in die Datei ist fehlgeschlagen!";
                }
                else
                {
                    msgText = "Export to File failed!";
                }

                System.Windows.Forms.MessageBox.Show(msgText, "FX64 LambdaSpect", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Writes one "length&lt;TAB&gt;intensity" line per wave, with numbers formatted in the
        /// current culture. The text goes to a file when bToFile is true and to the clipboard
        /// otherwise.
        /// </summary>
        private bool ExportData(bool bToFile)
        {
            // A null spectrum, a cancelled save dialog or any I/O or clipboard exception all
            // return false, so the callers show their failure warning in each of these cases.
            if (CurrentSpectrum == null) return false;

            string stext;

            StringBuilder sb = new StringBuilder();

            foreach (Wave wv in CurrentSpectrum.Waves)
            {
                sb.Append(wv.Length);
                sb.Append("\t");
                sb.Append(wv.Intensity);
                sb.Append(Environment.NewLine);
            }

            stext = sb.ToString();

            SaveFileDialog sfd;
            if (bToFile)
            {
                sfd = new SaveFileDialog();
                sfd.DefaultExt = ".txt";
                // The default file name is built from the current date and time with '.', '/', '\'
                // and ':' removed, so it contains no path or drive separators.
                sfd.FileName = "ExportedSpectrum_" + DateTime.Now.Date.ToShortDateString().Replace(".", "").Replace(@"/", "").Replace(@"\", "") +
                    DateTime.Now.ToLongTimeString().Replace(":", "") + ".txt";

                if ((sfd.ShowDialog(this) != System.Windows.Forms.DialogResult.OK))
                {
                    return false;
                }

                // A missing target directory is created before writing.
                if (!Directory.Exists(Path.GetDirectoryName(sfd.FileName)))
                {
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(sfd.FileName));
                        File.WriteAllText(sfd.FileName, stext);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }

                try
                {
                    File.WriteAllText(sfd.FileName, stext);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            try
            {
                System.Windows.Forms.Clipboard.SetData(DataFormats.Text, stext);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Swaps each wave's length and intensity, e.g. (500, 80) becomes (80, 500). Both columns
        /// are copied to arrays first, so every swap reads the original values.
        /// </summary>
        private void cmdSwitch_Click(object sender, EventArgs e)
        {
            if (dgvSpectrumWaves.Rows.Count > 0)
            {
                double[] lengths = currentSpectrum.Waves.Select<Wave, double>(wave => wave.Length).ToArray<double>();
                double[] intensities = currentSpectrum.Waves.Select<Wave, double>(wave => wave.Intensity).ToArray<double>();
                for (int i = 0; i < lengths.Length; i++)
                {
                    currentSpectrum.Waves[i].Intensity = lengths[i];
                    currentSpectrum.Waves[i].Length = intensities[i];
                }

                // The grid is rebound before DisplayCurrentSpectrum redraws the chart and rebinds
                // it again; with no rows, only the redisplay runs.
                dgvSpectrumWaves.DataSource = null;
                dgvSpectrumWaves.DataSource = currentSpectrum.Waves;
            }

            DisplayCurrentSpectrum();
        }
    }
}
