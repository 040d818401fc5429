/*
 * A WinForms panel that shows and edits the shared simulation settings object of the LambdaSpect
 * application: the engine label, GPU debug flag, simulation duration and preview ray count, plus
 * read-only estimates of how many rays the scene emits. ShowCurrentSettings must run first. It
 * loads the settings if needed and pushes them into the controls while bInit is true. After that,
 * each change handler writes into the same settings object and calls SaveSettingsToFile, which
 * stores the settings with the active Inventor document and notifies OpticalBrowserController.
 * UpdateNumberOfRays sums per-light-source estimates from GetTotalRayCount over the active
 * occurrences of the current assembly.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Inventor;

using ralneDex.Browser;
using ralneDex.Classes;
using ralneDex.Controls;
using ralneDex.FX64_Controls;
using ralneDex.Controls.Treeview;
using ralneDex.Dialogs;

using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Image = System.Drawing.Image;
using Font = System.Drawing.Font;
using Size = System.Drawing.Size;

namespace ralneDex
{
    public class FX64_SimulationSettings : FX64_UserControl, FX64_ILocalizable
    {

        #region variables

        private Label lblEngine;
        private System.ComponentModel.IContainer components;
        private ralneDex.FX64_Controls.FX64_CheckBox chkOCL;
        private NumericUpDown numDuration;
        private ComboBox cmbDurationUnit;
        private Label labPreview;
        private NumericUpDown numPreview;
        private Label lblNumRaysGPU;
        private Label labDevices;
        private Label labTotalRays;
        private Label lblNumRaysCPU;
        /// <summary>
        /// Seconds per unit, indexed by cmbDurationUnit.SelectedIndex, so the order must match the
        /// "s", "min", "h" items added in InitializeComponent.
        /// </summary>
        private static readonly double[] _unitSeconds = { 1, 60, 3600 };
        private ralneDex.FX64_Controls.FX64_CheckBox chkGPU_Debug;
        internal Label lblNumRaysGPU_Debug;



        private Color originalColor = FX64_Utility.ForeColor;
        /// <summary>
        /// True from construction until ShowCurrentSettings finishes. While it is set, the handlers
        /// do not save, and numDuration_ValueChanged and numPreview_ValueChanged return before
        /// touching the settings.
        /// </summary>
        private bool bInit = true;

        #endregion
        public FX64_SimulationSettings()
        {
            InitializeComponent();
            Enabled = true;
            chkOCL.Enabled = true;
            // These colours match the dark background (53, 56, 57) that InitializeComponent gives
            // the panel itself.
            foreach (var c in new System.Windows.Forms.Control[] {numDuration, numPreview, cmbDurationUnit}) {
                c.BackColor = Color.FromArgb(53, 56, 57);
                c.ForeColor = Color.Gainsboro;
            }
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            FX64_Utility.Log($"FX64_SimulationSettings.OnEnabledChanged: Enabled={Enabled}");
        }

        /// <summary>
        /// Toggles chkOCL only when it is visible and enabled and the point lies in its bounds.
        /// Once ShowEngine has run, chkOCL is hidden, so this no longer toggles anything.
        /// </summary>
        internal void HandleClickAt(Point ptInControl) {
            if (chkOCL.Visible) {
                if (chkOCL.Bounds.Contains(ptInControl) && chkOCL.Enabled) {
                    chkOCL.Checked = !chkOCL.Checked;
                }
            }
        }

        /// <summary>
        /// The order matters. Settings are loaded from the active document only when none are held
        /// yet, the engine is applied and shown, then the controls are filled. Setting Checked,
        /// SelectedIndex and Value fires the handlers, which bInit keeps from saving.
        /// </summary>
        internal void ShowCurrentSettings() {
            bInit = true;
            // Öffne die Simulationseinstellungen, falls noch nicht geschehen
            if (FX64_Utility.LambdaSpectApplication.SimulationSettings == null) {
                FX64_Utility.LambdaSpectApplication.SimulationSettings =
                    FX64_Utility.LambdaSpectApplication.LoadSimulationSettingsFromFile(FX64_Utility.InvApp.ActiveDocument);
            }
            var settings = FX64_Utility.LambdaSpectApplication.SimulationSettings;

            FX64_SimulationEngine.ApplyTo(settings);   // GPU-Auswahl in Checkboxen spiegeln
            ShowEngine();
            chkOCL.Checked = settings.OclSim;
            chkGPU_Debug.Checked = settings.OclDebug;
            ShowDuration(settings.SimulationDurationSeconds);
            numPreview.Value = settings.PreviewRayCount;
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BEnableGPUDebug) {
                chkGPU_Debug.Enabled = chkGPU_Debug.Visible = lblNumRaysGPU_Debug.Visible = true;
            } else {
                chkGPU_Debug.Enabled = chkGPU_Debug.Visible = lblNumRaysGPU_Debug.Visible = false;
                // Unchecking here fires chkGPU_Debug_CheckedChanged, which resets OclDebug to
                // false in the settings object without saving.
                chkGPU_Debug.Checked = false;
            }
            // The OCL checkbox is locked while GPU debug is checked.
            chkOCL.Enabled = !chkGPU_Debug.Checked;
            EnableDuration();
            bInit = false;
        }
        /// <summary>
        /// The first call creates a label at chkOCL's position and in its parent, copying its font
        /// and colours, and hides chkOCL, so the engine shows as read-only text. Later calls only
        /// update the text from FX64_SimulationEngine.UsesGpu.
        /// </summary>
        private void ShowEngine() {
            if (lblEngine == null) {
                lblEngine = new Label {
                    Name = "lblEngine",
                    AutoSize = true,
                    Font = chkOCL.Font,
                    Location = chkOCL.Location,
                    ForeColor = chkOCL.ForeColor,
                    BackColor = chkOCL.BackColor
                };
                chkOCL.Parent.Controls.Add(lblEngine);
                chkOCL.Visible = false;
            }
            lblEngine.Text = FX64_SimulationEngine.UsesGpu ? "GPU" : "CPU";
        }

        public void InitializeLanguage() {
            // Only German is translated; any other language keeps the English designer texts.
            if (FX64_Utility.Language == "Deutsch") {
                labDevices.Text = "Dauer:";
                labTotalRays.Text = "Strahlen der Quellen";
                labPreview.Text = "Vorschaustrahlen";
                chkOCL.Text = "GPU-Beschleunigung";
            }
        }

        #region Event Handlers
        private void chkOCL_CheckedChanged(object sender, System.EventArgs e) {
            var settings = FX64_Utility.LambdaSpectApplication.SimulationSettings;

            // die bisherige Entscheidung beruhte darauf, dass OCL gleichzeitig zu CPU_LambdaSpect ausgeschaltet werden muss. (Programmfehler innerhalb der dll)
            settings.OclSim = chkOCL.Checked;
            // OclSim and LambdaSpectSim are always set as opposites, so exactly one of them is on.
            settings.LambdaSpectSim = !chkOCL.Checked;

            EnableDuration();
            if (!bInit) {
                SaveSettingsToFile();
            }
        }
        private void chkGPU_Debug_CheckedChanged(object sender, EventArgs e) {
            chkOCL.Enabled = !chkGPU_Debug.Checked;
            FX64_Utility.LambdaSpectApplication.SimulationSettings.OclDebug = chkGPU_Debug.Checked;
            if (!bInit) { SaveSettingsToFile(); }
        }
        private void EnableDuration() {
            // Duration is editable only with GPU on. The CPU ray count is shown when GPU is off or
            // when the duration is zero or less.
            numDuration.Enabled = cmbDurationUnit.Enabled = chkOCL.Checked;
            labTotalRays.Visible = lblNumRaysCPU.Visible = !chkOCL.Checked || numDuration.Value <= 0;
        }
        internal void CommitInput() {
            var duration = numDuration.Value;
            var preview = numPreview.Value;
        }
        // convert seconds into a {value|unit} pair readable in the user interface
        private void ShowDuration(double seconds) {
            // Picks the largest unit that divides the seconds evenly. For example, 7200 gives unit
            // 2 and value 2, 120 gives unit 1 and value 2, 90 gives unit 0 and value 90, and 0
            // gives unit 0.
            int unit = seconds >= 3600 && seconds % 3600 == 0 ? 2 :
                       seconds >= 60 && seconds % 60 == 0 ? 1 : 0;
            cmbDurationUnit.SelectedIndex = unit;
            // The shown value is rounded and capped at 100000, the Maximum of numDuration.
            numDuration.Value = (decimal)Math.Min(100000, Math.Round(seconds / _unitSeconds[unit]));
        }

        /// <summary>
        /// Also wired to cmbDurationUnit.SelectedIndexChanged, so changing the unit reinterprets
        /// the current number. For example, 2 with the unit switched from min to h stores 7200
        /// seconds.
        /// </summary>
        private void numDuration_ValueChanged(object sender, EventArgs e) {
            if (bInit || (cmbDurationUnit.SelectedIndex < 0)) { return; }
            FX64_Utility.LambdaSpectApplication.SimulationSettings.SimulationDurationSeconds = (double)numDuration.Value * _unitSeconds[cmbDurationUnit.SelectedIndex];
            EnableDuration();
            SaveSettingsToFile();
        }
        private void numPreview_ValueChanged(object sender, EventArgs e) {
            if (bInit) { return; }
            // numPreview runs up to 100000 in steps of 100, so the cast to long is exact for
            // stepped values.
            FX64_Utility.LambdaSpectApplication.SimulationSettings.PreviewRayCount = (long)numPreview.Value;
            SaveSettingsToFile();
        }

        #endregion

        private void SaveSettingsToFile() {
            FX64_Utility.LambdaSpectApplication.SaveSimulationSettingsToFile(FX64_Utility.InvApp.ActiveDocument, FX64_Utility.LambdaSpectApplication.SimulationSettings);
            OpticalBrowserController.SettingsChanged();
        }

        /// <summary>
        /// Finds occurrences tagged with the light-source GUID attribute in the active document.
        /// Any exception, including a non-assembly active document, is logged and yields 0.
        /// </summary>
        internal static long GetTotalSceneRays() {
            long totalRays = 0;
            try {
				var allLightSourceOccurrences = (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).AttributeManager
					.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_GUID")
					.OfType<ComponentOccurrence>()
					.ToList();
				// Only non-null occurrences that are unsuppressed, visible and enabled count.
				var activeLightSourceOccurrences = allLightSourceOccurrences.ToList().Where(occ => occ != null && !occ.Suppressed && occ.Visible && occ.Enabled).ToList(); // where checked
                if (activeLightSourceOccurrences.Count > 0) {
                    totalRays = activeLightSourceOccurrences.Select(occ => GetTotalRayCount(occ)).Sum(); // this call is slow :(
                } else {
                    totalRays = 0;
                }
            }
            catch (Exception ex) {
                FX64_Utility.LogException(ex);
                totalRays = 0;
            }
            return totalRays;
        }

        private static long GetTotalRayCount(ComponentOccurrence occ) {
            double totalRays = 0;
            // The default of -1 means the attribute is absent, which selects the face-based paths
            // below.
            double fastEstimationOfSurfaceRays = occ.GetAttribute<double>("FX64_LightSource_RayMultiplier", -1);
            if (fastEstimationOfSurfaceRays > 0) {
                // shortcut: this lightsource represents an image, which has fastEstimationOfSurfaceRays as the total number of rays:
                var definition = occ.Definition as PartComponentDefinition;
                var sourceImageDescriptor = definition.Sketches["ImageLightsource"]
                    .SketchImages["SourceImage"]
                    .ReferencedFileDescriptor.FileDescriptor;
                using (var image = Image.FromFile(sourceImageDescriptor.FullFileName)) {
                    // Image sources return early, skipping the dispersion factor. For example, a
                    // 640x480 image with multiplier 0.5 gives 153600 rays.
                    return (long)((double)image.Width * image.Height * fastEstimationOfSurfaceRays);
                }
            } 
                // traditional calculation of surface rays:
                int numFaces = 0;
                // Density type 0 means a fixed ray count per face. For example, TotalRays 1000 on
                // 4 faces gives 4000.
                if (occ.GetAttribute<double>("FX64_LightSource_DensityType") == 0) {
                    // special case:
                    // take number of faces with light source information present 
                    // directly from LightSegment browser dialog:
                    FX64_TreeViewItem lightSourceItem = null;
                    var dlg = FX64_Utility.LambdaSpectApplication.BrowserDialog;
                    if (dlg != null && dlg.trvContentList.Folders.TryGetValue(FX64_TreeViewFolder.OpticDataTypesEnum.LightSource, out var folder)) {
                        // Matches the browser item whose tagged Inventor object is this
                        // occurrence; its sub-items are taken as the light faces.
                        lightSourceItem = folder.Items.FirstOrDefault(item => (item.Tag as FX64_OpticalBrowserItem).InventorObject == occ);
                    }
                    if (lightSourceItem != null) {
                        numFaces = lightSourceItem.SubItems.Count();
                    } else { // fallback: uncached parametric HorizontalLightSource:
                        // Counts faces marked as light faces that either have no Checked attribute
                        // or have it set to true. This uses the same filter as the area sum below.
                        numFaces = occ.SurfaceBodies[1].Faces.OfType<FaceProxy>()
                            .Where(fp => fp.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes")
                            && fp.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("FX64_LightSource_LightFace")
                            && (!fp.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("FX64_LightSource_Checked")
                                || Convert.ToBoolean(fp.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("FX64_LightSource_Checked").Value))
                             )
                            .Count();
                    }
                    totalRays = occ.GetAttribute<double>("FX64_LightSource_TotalRays");
                    totalRays *= numFaces;
                } else {
                    // general case:
                    var totalArea = occ.SurfaceBodies[1].Faces.OfType<FaceProxy>()
                        .Where(fp => fp.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes")
                        && fp.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("FX64_LightSource_LightFace")
                        && (!fp.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("FX64_LightSource_Checked")
                            || Convert.ToBoolean(fp.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("FX64_LightSource_Checked").Value))
                        )
                        .Select(fp => fp.Evaluator.Area)
                        .Sum();
                    totalRays += occ.GetAttribute<double>("FX64_LightSource_RaysPerMM2");
                    // Inventor reports face area in cm², and 100 converts it to mm². For example,
                    // 2 rays/mm² over 3 cm² gives 600.
                    totalRays *= totalArea * 100;
                }
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion) {
                    var SpectrumName = occ.GetAttribute<string>("FX64_LightSource_SpectrumName");
                    var Spectrum = FX64_Utility.GetSpectrumByName(SpectrumName);
                    // With dispersion on, the count is multiplied by the number of wavelengths
                    // with positive intensity. For example, 600 rays with 5 such waves gives 3000.
                    var numWaveLength = Spectrum.Waves.Where(wave => (wave.Intensity > 0)).Count();
                    totalRays *= numWaveLength;
                }
                // Convert.ToInt64 rounds the double to the nearest integer, with ties going to the
                // even value.
                return Convert.ToInt64(totalRays);
        }
        public void UpdateNumberOfRays() {
			long start = DateTime.Now.Ticks;
			long totalRays = GetTotalSceneRays();
            // Logs how long the scan took, since it can be slow.
            FX64_Utility.Log("GetTotalSceneRays: " + TimeSpan.FromTicks(DateTime.Now.Ticks - start).TotalSeconds.ToString() + "s ");
            if (totalRays > 100_000) {
                // Counts above 100000 are shown in scientific notation. For example, 2500000
                // becomes "2.5E+06".
                lblNumRaysCPU.Text = $"{totalRays:0.##E+00}";
            } else {
                lblNumRaysCPU.Text = totalRays.ToString().Trim();
            }
            // The GPU estimate is the scene ray count scaled by GpuRaysMultiplier from the general
            // settings.
            var numRaysPerTimeStep = FX64_Utility.LambdaSpectApplication.GeneralSettings.GpuRaysMultiplier * totalRays;
            if (numRaysPerTimeStep > 100_000) {
                lblNumRaysGPU.Text = $"{numRaysPerTimeStep:0.##E+00}";
            } else {
                // Smaller values are shown with space-grouped digits, and Trim removes the
                // padding. For example, 12345 becomes "12 345".
                lblNumRaysGPU.Text = numRaysPerTimeStep.ToString("### ### ### ### ### ### ### ### ### ###").Trim();
            }
            // The debug label mirrors the CPU count text.
            lblNumRaysGPU_Debug.Text = lblNumRaysCPU.Text;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. chkGPU_Debug, lblNumRaysGPU and lblNumRaysGPU_Debug start hidden, and
        /// the unit combo shares the duration change handler.
        /// </summary>
        private void InitializeComponent() {
            this.chkOCL = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.numDuration = new System.Windows.Forms.NumericUpDown();
            this.cmbDurationUnit = new System.Windows.Forms.ComboBox();
            this.labPreview = new System.Windows.Forms.Label();
            this.numPreview = new System.Windows.Forms.NumericUpDown();
            this.lblNumRaysGPU = new System.Windows.Forms.Label();
            this.labDevices = new System.Windows.Forms.Label();
            this.labTotalRays = new System.Windows.Forms.Label();
            this.lblNumRaysCPU = new System.Windows.Forms.Label();
            this.chkGPU_Debug = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.lblNumRaysGPU_Debug = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // chkOCL
            // 
            this.chkOCL.AutoSize = true;
            this.chkOCL.Enabled = true;
            this.chkOCL.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkOCL.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkOCL.Location = new System.Drawing.Point(268, 4);
            this.chkOCL.Name = "chkOCL";
            this.chkOCL.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkOCL.Size = new System.Drawing.Size(130, 17);
            this.chkOCL.TabIndex = 192;
            this.chkOCL.Text = "GPU acceleration";
            this.chkOCL.UseVisualStyleBackColor = false;
            this.chkOCL.CheckedChanged += new System.EventHandler(this.chkOCL_CheckedChanged);
            // 
            // numDuration
            // 
            this.numDuration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numDuration.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numDuration.Location = new System.Drawing.Point(132, 2);
            this.numDuration.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numDuration.Name = "numDuration";
            this.numDuration.Size = new System.Drawing.Size(66, 21);
            this.numDuration.TabIndex = 191;
            this.numDuration.ValueChanged += new System.EventHandler(this.numDuration_ValueChanged);
            // 
            // cmbDurationUnit
            // 
            this.cmbDurationUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDurationUnit.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbDurationUnit.Items.AddRange(new object[] {
            "s",
            "min",
            "h"});
            this.cmbDurationUnit.Location = new System.Drawing.Point(204, 2);
            this.cmbDurationUnit.Name = "cmbDurationUnit";
            this.cmbDurationUnit.Size = new System.Drawing.Size(50, 21);
            this.cmbDurationUnit.TabIndex = 192;
            this.cmbDurationUnit.SelectedIndexChanged += new System.EventHandler(this.numDuration_ValueChanged);
            // 
            // labPreview
            // 
            this.labPreview.AutoSize = true;
            this.labPreview.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labPreview.ForeColor = System.Drawing.Color.DarkGray;
            this.labPreview.Location = new System.Drawing.Point(4, 31);
            this.labPreview.Name = "labPreview";
            this.labPreview.Size = new System.Drawing.Size(80, 18);
            this.labPreview.TabIndex = 239;
            this.labPreview.Text = "Preview rays";
            this.labPreview.UseCompatibleTextRendering = true;
            // 
            // numPreview
            // 
            this.numPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numPreview.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.numPreview.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numPreview.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numPreview.Location = new System.Drawing.Point(132, 29);
            this.numPreview.Name = "numPreview";
            this.numPreview.Size = new System.Drawing.Size(66, 21);
            this.numPreview.TabIndex = 193;
            this.numPreview.ValueChanged += new System.EventHandler(this.numPreview_ValueChanged);
            // 
            // lblNumRaysGPU
            // 
            this.lblNumRaysGPU.AutoSize = true;
            this.lblNumRaysGPU.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumRaysGPU.ForeColor = System.Drawing.Color.DarkGray;
            this.lblNumRaysGPU.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNumRaysGPU.Location = new System.Drawing.Point(410, 31);
            this.lblNumRaysGPU.Name = "lblNumRaysGPU";
            this.lblNumRaysGPU.Size = new System.Drawing.Size(39, 18);
            this.lblNumRaysGPU.TabIndex = 233;
            this.lblNumRaysGPU.Text = "100000";
            this.lblNumRaysGPU.UseCompatibleTextRendering = true;
            this.lblNumRaysGPU.Visible = false;
            // 
            // labDevices
            // 
            this.labDevices.AutoSize = true;
            this.labDevices.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labDevices.ForeColor = System.Drawing.Color.DarkGray;
            this.labDevices.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labDevices.Location = new System.Drawing.Point(4, 3);
            this.labDevices.Name = "labDevices";
            this.labDevices.Size = new System.Drawing.Size(47, 18);
            this.labDevices.TabIndex = 234;
            this.labDevices.Text = "Duration:";
            this.labDevices.UseCompatibleTextRendering = true;
            // 
            // labTotalRays
            // 
            this.labTotalRays.AutoSize = true;
            this.labTotalRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTotalRays.ForeColor = System.Drawing.Color.DarkGray;
            this.labTotalRays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labTotalRays.Location = new System.Drawing.Point(268, 31);
            this.labTotalRays.Name = "labTotalRays";
            this.labTotalRays.Size = new System.Drawing.Size(51, 18);
            this.labTotalRays.TabIndex = 235;
            this.labTotalRays.Text = "Total Rays";
            this.labTotalRays.UseCompatibleTextRendering = true;
            // 
            // lblNumRaysCPU
            // 
            this.lblNumRaysCPU.AutoSize = true;
            this.lblNumRaysCPU.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumRaysCPU.ForeColor = System.Drawing.Color.DarkGray;
            this.lblNumRaysCPU.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNumRaysCPU.Location = new System.Drawing.Point(390, 31);
            this.lblNumRaysCPU.Name = "lblNumRaysCPU";
            this.lblNumRaysCPU.Size = new System.Drawing.Size(27, 18);
            this.lblNumRaysCPU.TabIndex = 236;
            this.lblNumRaysCPU.Text = "1000";
            this.lblNumRaysCPU.UseCompatibleTextRendering = true;
            // 
            // chkGPU_Debug
            // 
            this.chkGPU_Debug.AutoSize = true;
            this.chkGPU_Debug.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkGPU_Debug.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkGPU_Debug.Location = new System.Drawing.Point(400, 4);
            this.chkGPU_Debug.Name = "chkGPU_Debug";
            this.chkGPU_Debug.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkGPU_Debug.Size = new System.Drawing.Size(78, 17);
            this.chkGPU_Debug.TabIndex = 237;
            this.chkGPU_Debug.Text = "GPU Debug";
            this.chkGPU_Debug.UseVisualStyleBackColor = false;
            this.chkGPU_Debug.Visible = false;
            this.chkGPU_Debug.CheckedChanged += new System.EventHandler(this.chkGPU_Debug_CheckedChanged);
            // 
            // lblNumRaysGPU_Debug
            // 
            this.lblNumRaysGPU_Debug.AutoSize = true;
            this.lblNumRaysGPU_Debug.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumRaysGPU_Debug.ForeColor = System.Drawing.Color.DarkGray;
            this.lblNumRaysGPU_Debug.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNumRaysGPU_Debug.Location = new System.Drawing.Point(410, 31);
            this.lblNumRaysGPU_Debug.Name = "lblNumRaysGPU_Debug";
            this.lblNumRaysGPU_Debug.Size = new System.Drawing.Size(39, 18);
            this.lblNumRaysGPU_Debug.TabIndex = 238;
            this.lblNumRaysGPU_Debug.Text = "100000";
            this.lblNumRaysGPU_Debug.UseCompatibleTextRendering = true;
            this.lblNumRaysGPU_Debug.Visible = false;
            // 
            // FX64_SimulationSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.Controls.Add(this.lblNumRaysGPU_Debug);
            this.Controls.Add(this.chkGPU_Debug);
            this.Controls.Add(this.lblNumRaysCPU);
            this.Controls.Add(this.labTotalRays);
            this.Controls.Add(this.labDevices);
            this.Controls.Add(this.lblNumRaysGPU);
            this.Controls.Add(this.chkOCL);
            this.Controls.Add(this.numDuration);
            this.Controls.Add(this.cmbDurationUnit);
            this.Controls.Add(this.labPreview);
            this.Controls.Add(this.numPreview);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "FX64_SimulationSettings";
            this.Size = new System.Drawing.Size(484, 54);
            ((System.ComponentModel.ISupportInitialize)(this.numDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
