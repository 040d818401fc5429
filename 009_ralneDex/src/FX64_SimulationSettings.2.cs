/*
 * A WinForms panel where the user picks the simulation devices (CPU, GPU, GPU debug) and sees ray
 * counts for the active Inventor assembly. ShowCurrentSettings loads the shared SimulationSettings
 * object, reading it from the active document if it is not yet loaded, and pushes it into the
 * check boxes while bInit is set. After that, each check-box change writes its flag back into that
 * shared object and saves it to the document. UpdateNumberOfRays sums the rays of the visible
 * tagged light sources and formats the totals into the labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ralneDex.FX64_Controls;
using Inventor;

namespace ralneDex
{
    public class FX64_SimulationSettings : FX64_UserControl, FX64_ILocalizable
    {
        #region Members

        private System.Drawing.Color originalColor = FX64_Utility.ForeColor;
        /// <summary>
        /// While true, the CheckedChanged handlers still update the shared settings but do not save
        /// to file. It starts true, so Checked values set during construction are not saved.
        /// </summary>
        bool bInit = true;

        private FX64_CheckBox chkOCL;
        private FX64_CheckBox chkLS;
        private System.Windows.Forms.Label lblNumRaysGPU;
        private System.Windows.Forms.Label labDevices;
        private System.Windows.Forms.Label labTotalRays;
        private System.Windows.Forms.Label lblNumRaysCPU;
        private FX64_CheckBox chkGPU_Debug;
        internal System.Windows.Forms.Label lblNumRaysGPU_Debug;

        #endregion

        public FX64_SimulationSettings()
        {
            InitializeComponent();
        }

        internal void ShowCurrentSettings()
        {
            // Setting Checked below raises the handlers, which write the same values back into
            // SimulationSettings. The flag keeps each of these assignments from saving the file.
            bInit = true;

            if (FX64_Utility.LambdaSpectApplication.SimulationSettings == null)
            {
                FX64_Utility.LambdaSpectApplication.SimulationSettings = FX64_Utility.LambdaSpectApplication.LoadSimulationSettingsFromFile(FX64_Utility.InvApp.ActiveDocument);
            }

            chkLS.Checked = FX64_Utility.LambdaSpectApplication.SimulationSettings.LambdaSpectSim;
            chkOCL.Checked = FX64_Utility.LambdaSpectApplication.SimulationSettings.OclSim;
            chkGPU_Debug.Checked = FX64_Utility.LambdaSpectApplication.SimulationSettings.OclDebug;

            if(FX64_Utility.LambdaSpectApplication.GeneralSettings.BEnableGPUDebug)
            {
                lblNumRaysGPU_Debug.Visible = chkGPU_Debug.Visible = chkGPU_Debug.Enabled = true;
            }
            else
            {
                // When GPU debug is disabled in the general settings, its box is hidden and forced
                // off. Through its handler this also sets OclDebug to false and re-enables the
                // other two boxes.
                chkGPU_Debug.Visible = lblNumRaysGPU_Debug.Visible = chkGPU_Debug.Enabled = false;
                chkGPU_Debug.Checked = false;
            }

            // GPU debug excludes the other modes. Both boxes are cleared and locked, and their
            // handlers clear LambdaSpectSim and OclSim.
            if (chkGPU_Debug.Checked)
            {
                chkLS.Checked = chkOCL.Checked = false;
                chkLS.Enabled = chkOCL.Enabled = false;
            }

            bInit = false;
        }

        #region Methods

        #region member methods

        #region interface FX64_ILocalizable

        public void InitializeLanguage()
        {
            // Only German is translated. Any other language keeps the English designer text.
            if (FX64_Utility.Language == "Deutsch")
            {
                labDevices.Text = "Simulieren:";
                labTotalRays.Text = "Gesamte Strahlen";
            }
        }

        #endregion

        private void chkLS_CheckedChanged(object sender, EventArgs e)
        {
            FX64_Utility.LambdaSpectApplication.SimulationSettings.LambdaSpectSim = chkLS.Checked;

            if (!bInit)
            {
                SaveSettingsToFile();                
            }
        }

        private void chkOCL_CheckedChanged(object sender, EventArgs e)
        {
            FX64_Utility.LambdaSpectApplication.SimulationSettings.OclSim = chkOCL.Checked;

            if (!bInit)
            {
                SaveSettingsToFile();
            }
        }

        private void chkGPU_Debug_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is saved and then raised, so the cascaded unchecks of chkLS and chkOCL do
            // not each save. It must be restored before the check below, so that a user click
            // still saves exactly once, with OclDebug already updated.
            bool binitOld = bInit;
            bInit = true;
            if (chkGPU_Debug.Checked)
            {
                chkLS.Checked = chkOCL.Checked = false;
                chkLS.Enabled = chkOCL.Enabled = false;
            }
            else
            {
                chkLS.Enabled = chkOCL.Enabled = true;
            }
            bInit = binitOld;

            FX64_Utility.LambdaSpectApplication.SimulationSettings.OclDebug = chkGPU_Debug.Checked;
            if (!bInit)
            {
                SaveSettingsToFile();
            }
        }

        private void SaveSettingsToFile()
        {
            FX64_Utility.LambdaSpectApplication.SaveSimulationSettingsToFile(FX64_Utility.InvApp.ActiveDocument, FX64_Utility.LambdaSpectApplication.SimulationSettings);
        }

        internal long GetTotalSceneRays()
        {
            long totalRays;
            // Light sources are the occurrences carrying the light-source GUID attribute. Only
            // non-suppressed, visible and enabled ones count. Any exception, such as the active
            // document not being an assembly, makes the total 0.
            try
            {
                List<ComponentOccurrence> lightSources = (
            ((AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).AttributeManager.FindObjects(
            "FX64_Optic_Attributes", "FX64_LightSource_GUID", System.Reflection.Missing.Value))
            .OfType<ComponentOccurrence>().ToList();

                List<ComponentOccurrence> visibleLightSources = lightSources.Where(
                    occ => occ != null
                    && !occ.Suppressed
                    && occ.Visible
                    && occ.Enabled).ToList();

                if (visibleLightSources.Count > 0)
                {
                    totalRays = visibleLightSources.Select(
                        occ => GetTotalRayCount(occ)).Sum();

                }
                else
                    totalRays = 0;
            }
            catch
            {
                totalRays = 0;
            }
            return totalRays;
        }

        private long GetTotalRayCount(ComponentOccurrence occ)
        {
            var totalRayCount = 0.0;
            // Density type 0 gives a fixed count per light face: TotalRays times the number of
            // qualifying faces, e.g. 5000 × 3 faces = 15000. A face qualifies if it has the
            // LightFace attribute and either has no Checked attribute or Checked is true. Only the
            // first surface body is examined.
            if (occ.GetAttribute<double>("FX64_LightSource_DensityType") == 0.0)
            {
                var LightSourceInformation = occ.SurfaceBodies[1].Faces.OfType<FaceProxy>();
                int LightFacesCount = LightSourceInformation.Where(fp =>
                    fp.AttributeSets.NameIsUsed["FX64_Optic_Attributes"]
                    && fp.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_LightFace"]
                    && (!fp.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Checked"]
                    || Convert.ToBoolean(fp.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Checked"].Value))).Count();

                totalRayCount = occ.GetAttribute<double>("FX64_LightSource_TotalRays");
                totalRayCount *= LightFacesCount;
            }
            else
            {
                var LightSourceInformation = occ.SurfaceBodies[1].Faces.OfType<FaceProxy>();
                double LightFacesArea = LightSourceInformation.Where(fp =>
                    fp.AttributeSets.NameIsUsed["FX64_Optic_Attributes"]
                    && fp.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_LightFace"]
                    && (!fp.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Checked"]
                    || Convert.ToBoolean(fp.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Checked"].Value))).
                    Select(fp => fp.Evaluator.Area).Sum() ;

                // Otherwise the count is area based: RaysPerMM2 times the summed face area times
                // 100. For example, 10 rays/mm² with an area of 2.5 gives 2500.
                totalRayCount = occ.GetAttribute<double>("FX64_LightSource_RaysPerMM2");
                //RayPerMM2 * Surface Area in mm
                totalRayCount *= (LightFacesArea * 100.0);
            }

            //if dispersion is on multiply rays per raysource with number of spectrum wavelength
            if (FX64_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
            {
                // Each wavelength with positive intensity gets its own rays, e.g. 2500 rays × 4
                // such waves = 10000.
                var spectrum = FX64_Utility.GetSpectrumByName(occ.GetAttribute<string>("FX64_LightSource_SpectrumName"));
                int wavecount =
                    spectrum.Waves.Where((wave) => wave.Intensity > 0).Count();

                totalRayCount *= wavecount;
            }

            // Convert.ToInt64 rounds to the nearest integer. An overflow throws, which
            // GetTotalSceneRays catches and turns into 0.
            long TotalRayCount = Convert.ToInt64(totalRayCount);

            return TotalRayCount;
        }

        public void UpdateNumberOfRays()
        {
            long allRays = GetTotalSceneRays();

            // Totals above 1000 use scientific notation with up to two decimals, e.g. 123456 →
            // "1.23E+05". Smaller totals are shown as plain digits.
            lblNumRaysGPU.Text = allRays > 1000
                ? string.Format("{0:0.##E+00}", allRays).Trim()
                : allRays.ToString().Trim();

            // The debug count is a percentage of the total, e.g. 10% of 123456 = 12345.6 → 12346.
            long debugNumberRays = Convert.ToInt64(FX64_Utility.LambdaSpectApplication.GeneralSettings.DebugRaysPercentage * 0.01 * allRays);

            // At 1000 or below, the unrounded double is shown with space-separated digit groups,
            // e.g. 1000 → "1 000".
            lblNumRaysCPU.Text = debugNumberRays > 1000
                ? string.Format("{0:0.##E+00}", debugNumberRays)
                : ((FX64_Utility.LambdaSpectApplication.GeneralSettings.DebugRaysPercentage * 0.01 * allRays)).ToString("### ### ### ### ### ### ### ### ### ###").Trim();

            // The GPU debug label shows the same reduced count as the CPU label.
            lblNumRaysGPU_Debug.Text = lblNumRaysCPU.Text;
        }

        #endregion

        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkOCL = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.chkLS = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.lblNumRaysGPU = new System.Windows.Forms.Label();
            this.labDevices = new System.Windows.Forms.Label();
            this.labTotalRays = new System.Windows.Forms.Label();
            this.lblNumRaysCPU = new System.Windows.Forms.Label();
            this.chkGPU_Debug = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.lblNumRaysGPU_Debug = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // chkOCL
            // 
            this.chkOCL.AutoSize = true;
            this.chkOCL.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkOCL.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkOCL.Location = new System.Drawing.Point(184, 3);
            this.chkOCL.Name = "chkOCL";
            this.chkOCL.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkOCL.Size = new System.Drawing.Size(46, 17);
            this.chkOCL.TabIndex = 192;
            this.chkOCL.Text = "GPU";
            this.chkOCL.UseVisualStyleBackColor = false;
            this.chkOCL.CheckedChanged += new System.EventHandler(this.chkOCL_CheckedChanged);
            // 
            // chkLS
            // 
            this.chkLS.AutoSize = true;
            this.chkLS.Checked = true;
            this.chkLS.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLS.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLS.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkLS.Location = new System.Drawing.Point(96, 3);
            this.chkLS.Name = "chkLS";
            this.chkLS.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkLS.Size = new System.Drawing.Size(45, 17);
            this.chkLS.TabIndex = 191;
            this.chkLS.Text = "CPU";
            this.chkLS.UseVisualStyleBackColor = false;
            this.chkLS.CheckedChanged += new System.EventHandler(this.chkLS_CheckedChanged);
            // 
            // lblNumRaysGPU
            // 
            this.lblNumRaysGPU.AutoSize = true;
            this.lblNumRaysGPU.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumRaysGPU.ForeColor = System.Drawing.Color.DarkGray;
            this.lblNumRaysGPU.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNumRaysGPU.Location = new System.Drawing.Point(184, 26);
            this.lblNumRaysGPU.Name = "lblNumRaysGPU";
            this.lblNumRaysGPU.Size = new System.Drawing.Size(39, 18);
            this.lblNumRaysGPU.TabIndex = 233;
            this.lblNumRaysGPU.Text = "100000";
            this.lblNumRaysGPU.UseCompatibleTextRendering = true;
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
            this.labDevices.Text = "Simulate:";
            this.labDevices.UseCompatibleTextRendering = true;
            // 
            // labTotalRays
            // 
            this.labTotalRays.AutoSize = true;
            this.labTotalRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTotalRays.ForeColor = System.Drawing.Color.DarkGray;
            this.labTotalRays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labTotalRays.Location = new System.Drawing.Point(4, 26);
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
            this.lblNumRaysCPU.Location = new System.Drawing.Point(94, 26);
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
            this.chkGPU_Debug.Location = new System.Drawing.Point(288, 3);
            this.chkGPU_Debug.Name = "chkGPU_Debug";
            this.chkGPU_Debug.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkGPU_Debug.Size = new System.Drawing.Size(78, 17);
            this.chkGPU_Debug.TabIndex = 237;
            this.chkGPU_Debug.Text = "GPU Debug";
            this.chkGPU_Debug.UseVisualStyleBackColor = false;
            this.chkGPU_Debug.CheckedChanged += new System.EventHandler(this.chkGPU_Debug_CheckedChanged);
            // 
            // lblNumRaysGPU_Debug
            // 
            this.lblNumRaysGPU_Debug.AutoSize = true;
            this.lblNumRaysGPU_Debug.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumRaysGPU_Debug.ForeColor = System.Drawing.Color.DarkGray;
            this.lblNumRaysGPU_Debug.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNumRaysGPU_Debug.Location = new System.Drawing.Point(288, 26);
            this.lblNumRaysGPU_Debug.Name = "lblNumRaysGPU_Debug";
            this.lblNumRaysGPU_Debug.Size = new System.Drawing.Size(39, 18);
            this.lblNumRaysGPU_Debug.TabIndex = 238;
            this.lblNumRaysGPU_Debug.Text = "100000";
            this.lblNumRaysGPU_Debug.UseCompatibleTextRendering = true;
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
            this.Controls.Add(this.chkLS);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "FX64_SimulationSettings";
            this.Size = new System.Drawing.Size(430, 55);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
