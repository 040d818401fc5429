using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using ralneDex.FX64_Controls;


namespace ralneDex
{
    public partial class frmGeneralSettings : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        /// <summary>
        /// Die InitializeComponent-Methode.
        /// Der Inhalt der Methode wird mit dem Windows Form-Designer geändert.
        /// Ändern Sie innerhalb dieser Methode nicht den Code.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGeneralSettings));
            pnlAnimation = new System.Windows.Forms.Panel();
            grpViews = new ralneDex.FX64_Controls.FX64_GroupBox();
            chkIsoBottomLeft = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkIsoTopLeft = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkIsoBottomRight = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkIsoTopRight = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkBottom = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkBack = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkRight = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkTop = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkFront = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkLeft = new ralneDex.FX64_Controls.FX64_CheckBox();
            grpSerialSim = new ralneDex.FX64_Controls.FX64_GroupBox();
            chkDetectorNames = new ralneDex.FX64_Controls.FX64_CheckBox();
            grpFrame = new ralneDex.FX64_Controls.FX64_GroupBox();
            chkRewind = new ralneDex.FX64_Controls.FX64_CheckBox();
            label2 = new System.Windows.Forms.Label();
            lblFrameSize = new System.Windows.Forms.Label();
            txtSizeX = new ralneDex.FX64_Controls.FX64_NumericBox();
            txtSizeY = new ralneDex.FX64_Controls.FX64_NumericBox();
            pnlGUI = new System.Windows.Forms.Panel();
            grpOpenOnSelect = new ralneDex.FX64_Controls.FX64_GroupBox();
            radInventorSelection = new ralneDex.FX64_Controls.FX64_RadioButton();
            radBrowserSelection = new ralneDex.FX64_Controls.FX64_RadioButton();
            grpApplication = new ralneDex.FX64_Controls.FX64_GroupBox();
            labHighlightColor = new ralneDex.FX64_Controls.FX64_StaticColorLabel();
            lblColor = new System.Windows.Forms.Label();
            pnlDarkLight = new System.Windows.Forms.Panel();
            radLight = new ralneDex.FX64_Controls.FX64_RadioButton();
            radDark = new ralneDex.FX64_Controls.FX64_RadioButton();
            panel1 = new System.Windows.Forms.Panel();
            radTransparent = new ralneDex.FX64_Controls.FX64_RadioButton();
            radOpaque = new ralneDex.FX64_Controls.FX64_RadioButton();
            lblBackStyle = new System.Windows.Forms.Label();
            lblBackColor = new System.Windows.Forms.Label();
            grpUnitOfMeasure = new ralneDex.FX64_Controls.FX64_GroupBox();
            cmbLengthUnits = new ralneDex.FX64_Controls.FX64_ComboBox(components);
            lblLengthUnit = new System.Windows.Forms.Label();
            pnlGeneral = new System.Windows.Forms.Panel();
            grpInventorObjects = new ralneDex.FX64_Controls.FX64_GroupBox();
            chkCoatingRenderstyles = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkLighting = new ralneDex.FX64_Controls.FX64_CheckBox();
            grpLsComponentsSavePath = new ralneDex.FX64_Controls.FX64_GroupBox();
            radUserPick = new ralneDex.FX64_Controls.FX64_RadioButton();
            radDefaultPath = new ralneDex.FX64_Controls.FX64_RadioButton();
            grpGlass = new ralneDex.FX64_Controls.FX64_GroupBox();
            cmbLSGlass = new ralneDex.FX64_Controls.FX64_ComboBox(components);
            chkGlassTreatment = new ralneDex.FX64_Controls.FX64_CheckBox();
            grpOnCollision = new ralneDex.FX64_Controls.FX64_GroupBox();
            radThrough = new ralneDex.FX64_Controls.FX64_RadioButton();
            radEndRay = new ralneDex.FX64_Controls.FX64_RadioButton();
            radPickFace = new ralneDex.FX64_Controls.FX64_RadioButton();
            grpLightSim = new ralneDex.FX64_Controls.FX64_GroupBox();
            chkIgnoreInvisible = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkIgnoreDisabled = new ralneDex.FX64_Controls.FX64_CheckBox();
            grpDetectorSize = new ralneDex.FX64_Controls.FX64_GroupBox();
            radFixedSize = new ralneDex.FX64_Controls.FX64_RadioButton();
            numFixedSize = new ralneDex.FX64_Controls.FX64_NumericBox();
            radPixelSize = new ralneDex.FX64_Controls.FX64_RadioButton();
            labPixel = new System.Windows.Forms.Label();
            labMillimeter = new System.Windows.Forms.Label();
            numDetectorResolution = new ralneDex.FX64_Controls.FX64_NumericBox();
            cmdAnimation = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            cmdGeneral = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            cmdGUI = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            chkLogExceptions = new ralneDex.FX64_Controls.FX64_CheckBox();
            lblGpuBackend = new System.Windows.Forms.Label();
            optBackendOpenCL = new ralneDex.FX64_Controls.FX64_RadioButton();
            optBackendCUDA = new ralneDex.FX64_Controls.FX64_RadioButton();
            chkUseRemoteServer = new ralneDex.FX64_Controls.FX64_CheckBox();
            lblRemoteServerUrl = new System.Windows.Forms.Label();
            txtRemoteServerUrl = new System.Windows.Forms.TextBox();
            lblRemoteApiKey = new System.Windows.Forms.Label();
            txtRemoteApiKey = new System.Windows.Forms.TextBox();
            lblRemoteTlsThumbprint = new System.Windows.Forms.Label();
            txtRemoteTlsThumbprint = new System.Windows.Forms.TextBox();
            cmdReset = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            cmdOK = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            cmdCancel = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            cmdSimulation = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            pnlSimulationdefault = new System.Windows.Forms.Panel();
            grpSunLightSource = new ralneDex.FX64_Controls.FX64_GroupBox();
            pnlSunTargetOptions = new System.Windows.Forms.Panel();
            radSunTargetMaterial = new System.Windows.Forms.RadioButton();
            radSunTargetCoating = new System.Windows.Forms.RadioButton();
            radSunTargetBoth = new System.Windows.Forms.RadioButton();
            radSunOpticalItems = new System.Windows.Forms.RadioButton();
            radSunFullAssembly = new System.Windows.Forms.RadioButton();
            grpRichSpectrumHandling = new ralneDex.FX64_Controls.FX64_GroupBox();
            chkFakeColorDispersion = new ralneDex.FX64_Controls.FX64_CheckBox();
            radSplitPolychromaticSpectrums = new System.Windows.Forms.RadioButton();
            labWavelengthOfPolychromaticSpectrum = new System.Windows.Forms.Label();
            numWavelengthOfPolychromaticSpectrum = new ralneDex.FX64_Controls.FX64_NumericBox();
            radTreatRichSpectrumAsOneWavelength = new System.Windows.Forms.RadioButton();
            grpRaysLiveSpan = new ralneDex.FX64_Controls.FX64_GroupBox();
            lblMax = new System.Windows.Forms.Label();
            txtIterations = new ralneDex.FX64_Controls.FX64_NumericBox();
            lblMinIntensity = new System.Windows.Forms.Label();
            txtIntensityThreshold = new ralneDex.FX64_Controls.FX64_NumericBox();
            chkCacheSimulationResults = new ralneDex.FX64_Controls.FX64_CheckBox();
            lblTIR = new System.Windows.Forms.Label();
            txtTIRCap = new ralneDex.FX64_Controls.FX64_NumericBox();
            grpDebugging = new ralneDex.FX64_Controls.FX64_GroupBox();
            numLambdaSpectRays = new ralneDex.FX64_Controls.FX64_NumericBox();
            chkLightOn = new ralneDex.FX64_Controls.FX64_CheckBox();
            labGpuRaysMultiplier = new System.Windows.Forms.Label();
            chkShowVoidRays = new ralneDex.FX64_Controls.FX64_CheckBox();
            txtBeamLength = new ralneDex.FX64_Controls.FX64_NumericBox();
            chkSplitRays = new ralneDex.FX64_Controls.FX64_CheckBox();
            labBeamLength = new System.Windows.Forms.Label();
            pnlSaveGPURays = new ralneDex.FX64_Controls.FX64_GroupBox();
            chkEnableGPUDebug = new ralneDex.FX64_Controls.FX64_CheckBox();
            chkSaveRays = new ralneDex.FX64_Controls.FX64_CheckBox();
            pnlSplines = new ralneDex.FX64_Controls.FX64_GroupBox();
            label1 = new System.Windows.Forms.Label();
            numTolerance = new ralneDex.FX64_Controls.FX64_NumericBox();
            lblPolyLine = new System.Windows.Forms.Label();
            pnlPositioning = new ralneDex.FX64_Controls.FX64_GroupBox();
            optGridRandom = new ralneDex.FX64_Controls.FX64_RadioButton();
            optPositionGrid = new ralneDex.FX64_Controls.FX64_RadioButton();
            optPositionRandom = new ralneDex.FX64_Controls.FX64_RadioButton();
            grpSimulationMethod = new ralneDex.FX64_Controls.FX64_GroupBox();
            radMonteCarloWithoutAbsorbtion = new System.Windows.Forms.RadioButton();
            radReflectionOnly = new System.Windows.Forms.RadioButton();
            radTransmissionOnly = new System.Windows.Forms.RadioButton();
            radMonteCarloWithAbsorbtion = new System.Windows.Forms.RadioButton();
            cmdGPU = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            pnlGPU = new System.Windows.Forms.Panel();
            grpKernel = new ralneDex.FX64_Controls.FX64_GroupBox();
            radDynamicConfig = new ralneDex.FX64_Controls.FX64_RadioButton();
            radFullConfig = new ralneDex.FX64_Controls.FX64_RadioButton();
            pnlUnsupportedFaces = new ralneDex.FX64_Controls.FX64_GroupBox();
            radIgnoreUnsupportedFailed = new ralneDex.FX64_Controls.FX64_RadioButton();
            radAutoApproximation = new ralneDex.FX64_Controls.FX64_RadioButton();
            radShowUnsupported = new ralneDex.FX64_Controls.FX64_RadioButton();
            label3 = new System.Windows.Forms.Label();
            numPolygonTolerance = new ralneDex.FX64_Controls.FX64_NumericBox();
            lblTriangleMeshTolerance = new System.Windows.Forms.Label();
            pnlDetector = new System.Windows.Forms.Panel();
            grpDetectorDisplayImage = new ralneDex.FX64_Controls.FX64_GroupBox();
            lblDetectorOverlay = new System.Windows.Forms.Label();
            optPlotColorimetry = new FX64_Detector.FX64_RadioButton();
            cmbFilters = new System.Windows.Forms.ComboBox();
            optPlotIlluminance = new FX64_Detector.FX64_RadioButton();
            optPlotIrradiance = new FX64_Detector.FX64_RadioButton();
            cmdDetector = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            pnlAnimation.SuspendLayout();
            grpViews.SuspendLayout();
            grpSerialSim.SuspendLayout();
            grpFrame.SuspendLayout();
            pnlGUI.SuspendLayout();
            grpOpenOnSelect.SuspendLayout();
            grpApplication.SuspendLayout();
            pnlDarkLight.SuspendLayout();
            panel1.SuspendLayout();
            grpUnitOfMeasure.SuspendLayout();
            pnlGeneral.SuspendLayout();
            grpInventorObjects.SuspendLayout();
            grpLsComponentsSavePath.SuspendLayout();
            grpGlass.SuspendLayout();
            grpOnCollision.SuspendLayout();
            grpLightSim.SuspendLayout();
            grpDetectorSize.SuspendLayout();
            pnlSimulationdefault.SuspendLayout();
            grpSunLightSource.SuspendLayout();
            pnlSunTargetOptions.SuspendLayout();
            grpRichSpectrumHandling.SuspendLayout();
            grpRaysLiveSpan.SuspendLayout();
            grpDebugging.SuspendLayout();
            pnlSaveGPURays.SuspendLayout();
            pnlSplines.SuspendLayout();
            pnlPositioning.SuspendLayout();
            grpSimulationMethod.SuspendLayout();
            pnlGPU.SuspendLayout();
            grpKernel.SuspendLayout();
            pnlUnsupportedFaces.SuspendLayout();
            pnlDetector.SuspendLayout();
            grpDetectorDisplayImage.SuspendLayout();
            SuspendLayout();
            // 
            // pnlAnimation
            // 
            pnlAnimation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnlAnimation.Controls.Add(grpViews);
            pnlAnimation.Controls.Add(grpSerialSim);
            pnlAnimation.Controls.Add(grpFrame);
            pnlAnimation.ForeColor = System.Drawing.SystemColors.Control;
            pnlAnimation.Location = new System.Drawing.Point(1293, 633);
            pnlAnimation.Name = "pnlAnimation";
            pnlAnimation.Size = new System.Drawing.Size(607, 552);
            pnlAnimation.TabIndex = 196;
            // 
            // grpViews
            // 
            grpViews.BackColor = System.Drawing.Color.Transparent;
            grpViews.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpViews.CaptionForeColor = System.Drawing.SystemColors.Control;
            grpViews.CaptionText = "Additional Views";
            grpViews.Controls.Add(chkIsoBottomLeft);
            grpViews.Controls.Add(chkIsoTopLeft);
            grpViews.Controls.Add(chkIsoBottomRight);
            grpViews.Controls.Add(chkIsoTopRight);
            grpViews.Controls.Add(chkBottom);
            grpViews.Controls.Add(chkBack);
            grpViews.Controls.Add(chkRight);
            grpViews.Controls.Add(chkTop);
            grpViews.Controls.Add(chkFront);
            grpViews.Controls.Add(chkLeft);
            grpViews.ForeColor = System.Drawing.Color.Gray;
            grpViews.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpViews.Location = new System.Drawing.Point(12, 78);
            grpViews.MinimumSize = new System.Drawing.Size(20, 20);
            grpViews.Name = "grpViews";
            grpViews.Size = new System.Drawing.Size(588, 177);
            grpViews.TabIndex = 176;
            // 
            // chkIsoBottomLeft
            // 
            chkIsoBottomLeft.AutoSize = true;
            chkIsoBottomLeft.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkIsoBottomLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkIsoBottomLeft.Location = new System.Drawing.Point(288, 144);
            chkIsoBottomLeft.Name = "chkIsoBottomLeft";
            chkIsoBottomLeft.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkIsoBottomLeft.Size = new System.Drawing.Size(97, 17);
            chkIsoBottomLeft.TabIndex = 155;
            chkIsoBottomLeft.Text = "Iso Bottom-Left";
            chkIsoBottomLeft.UseVisualStyleBackColor = false;
            // 
            // chkIsoTopLeft
            // 
            chkIsoTopLeft.AutoSize = true;
            chkIsoTopLeft.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkIsoTopLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkIsoTopLeft.Location = new System.Drawing.Point(288, 114);
            chkIsoTopLeft.Name = "chkIsoTopLeft";
            chkIsoTopLeft.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkIsoTopLeft.Size = new System.Drawing.Size(79, 17);
            chkIsoTopLeft.TabIndex = 154;
            chkIsoTopLeft.Text = "Iso Top-Left";
            chkIsoTopLeft.UseVisualStyleBackColor = false;
            // 
            // chkIsoBottomRight
            // 
            chkIsoBottomRight.AutoSize = true;
            chkIsoBottomRight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkIsoBottomRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkIsoBottomRight.Location = new System.Drawing.Point(32, 144);
            chkIsoBottomRight.Name = "chkIsoBottomRight";
            chkIsoBottomRight.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkIsoBottomRight.Size = new System.Drawing.Size(103, 17);
            chkIsoBottomRight.TabIndex = 153;
            chkIsoBottomRight.Text = "Iso Bottom-Right";
            chkIsoBottomRight.UseVisualStyleBackColor = false;
            // 
            // chkIsoTopRight
            // 
            chkIsoTopRight.AutoSize = true;
            chkIsoTopRight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkIsoTopRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkIsoTopRight.Location = new System.Drawing.Point(32, 114);
            chkIsoTopRight.Name = "chkIsoTopRight";
            chkIsoTopRight.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkIsoTopRight.Size = new System.Drawing.Size(85, 17);
            chkIsoTopRight.TabIndex = 152;
            chkIsoTopRight.Text = "Iso Top-Right";
            chkIsoTopRight.UseVisualStyleBackColor = false;
            // 
            // chkBottom
            // 
            chkBottom.AutoSize = true;
            chkBottom.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkBottom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkBottom.Location = new System.Drawing.Point(288, 24);
            chkBottom.Name = "chkBottom";
            chkBottom.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkBottom.Size = new System.Drawing.Size(60, 17);
            chkBottom.TabIndex = 149;
            chkBottom.Text = "Bottom";
            chkBottom.UseVisualStyleBackColor = false;
            // 
            // chkBack
            // 
            chkBack.AutoSize = true;
            chkBack.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkBack.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkBack.Location = new System.Drawing.Point(288, 84);
            chkBack.Name = "chkBack";
            chkBack.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkBack.Size = new System.Drawing.Size(48, 17);
            chkBack.TabIndex = 151;
            chkBack.Text = "Back";
            chkBack.UseVisualStyleBackColor = false;
            // 
            // chkRight
            // 
            chkRight.AutoSize = true;
            chkRight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkRight.Location = new System.Drawing.Point(32, 54);
            chkRight.Name = "chkRight";
            chkRight.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkRight.Size = new System.Drawing.Size(50, 17);
            chkRight.TabIndex = 150;
            chkRight.Text = "Right";
            chkRight.UseVisualStyleBackColor = false;
            // 
            // chkTop
            // 
            chkTop.AutoSize = true;
            chkTop.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkTop.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkTop.Location = new System.Drawing.Point(32, 24);
            chkTop.Name = "chkTop";
            chkTop.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkTop.Size = new System.Drawing.Size(42, 17);
            chkTop.TabIndex = 146;
            chkTop.Text = "Top";
            chkTop.UseVisualStyleBackColor = false;
            // 
            // chkFront
            // 
            chkFront.AutoSize = true;
            chkFront.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkFront.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkFront.Location = new System.Drawing.Point(32, 84);
            chkFront.Name = "chkFront";
            chkFront.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkFront.Size = new System.Drawing.Size(51, 17);
            chkFront.TabIndex = 148;
            chkFront.Text = "Front";
            chkFront.UseVisualStyleBackColor = false;
            // 
            // chkLeft
            // 
            chkLeft.AutoSize = true;
            chkLeft.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkLeft.Location = new System.Drawing.Point(288, 54);
            chkLeft.Name = "chkLeft";
            chkLeft.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkLeft.Size = new System.Drawing.Size(44, 17);
            chkLeft.TabIndex = 147;
            chkLeft.Text = "Left";
            chkLeft.UseVisualStyleBackColor = false;
            // 
            // grpSerialSim
            // 
            grpSerialSim.BackColor = System.Drawing.Color.Transparent;
            grpSerialSim.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpSerialSim.CaptionForeColor = System.Drawing.SystemColors.Control;
            grpSerialSim.CaptionText = "Serial Simulation  OPTION IS CURRENTLY NOT SUPPORTED AND SET TO INVISIBLE";
            grpSerialSim.Controls.Add(chkDetectorNames);
            grpSerialSim.ForeColor = System.Drawing.Color.Gray;
            grpSerialSim.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpSerialSim.Location = new System.Drawing.Point(12, 261);
            grpSerialSim.MinimumSize = new System.Drawing.Size(20, 20);
            grpSerialSim.Name = "grpSerialSim";
            grpSerialSim.Size = new System.Drawing.Size(588, 60);
            grpSerialSim.TabIndex = 177;
            grpSerialSim.Visible = false;
            // 
            // chkDetectorNames
            // 
            chkDetectorNames.Checked = true;
            chkDetectorNames.CheckState = System.Windows.Forms.CheckState.Checked;
            chkDetectorNames.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkDetectorNames.ForeColor = System.Drawing.Color.LightGray;
            chkDetectorNames.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkDetectorNames.Location = new System.Drawing.Point(32, 24);
            chkDetectorNames.Name = "chkDetectorNames";
            chkDetectorNames.Size = new System.Drawing.Size(310, 24);
            chkDetectorNames.TabIndex = 219;
            chkDetectorNames.Text = "include detector name and value in detector screenshots";
            chkDetectorNames.UseVisualStyleBackColor = true;
            // 
            // grpFrame
            // 
            grpFrame.BackColor = System.Drawing.Color.Transparent;
            grpFrame.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpFrame.CaptionForeColor = System.Drawing.SystemColors.Control;
            grpFrame.CaptionText = "Frames";
            grpFrame.Controls.Add(chkRewind);
            grpFrame.Controls.Add(label2);
            grpFrame.Controls.Add(lblFrameSize);
            grpFrame.Controls.Add(txtSizeX);
            grpFrame.Controls.Add(txtSizeY);
            grpFrame.ForeColor = System.Drawing.Color.Gray;
            grpFrame.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpFrame.Location = new System.Drawing.Point(12, 12);
            grpFrame.MinimumSize = new System.Drawing.Size(20, 20);
            grpFrame.Name = "grpFrame";
            grpFrame.Size = new System.Drawing.Size(588, 60);
            grpFrame.TabIndex = 175;
            // 
            // chkRewind
            // 
            chkRewind.AutoSize = true;
            chkRewind.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkRewind.ForeColor = System.Drawing.Color.Red;
            chkRewind.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkRewind.Location = new System.Drawing.Point(288, 24);
            chkRewind.Name = "chkRewind";
            chkRewind.Size = new System.Drawing.Size(109, 17);
            chkRewind.TabIndex = 219;
            chkRewind.Text = "Forward + Rewind";
            chkRewind.UseVisualStyleBackColor = true;
            chkRewind.Visible = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label2.ForeColor = System.Drawing.SystemColors.Control;
            label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label2.Location = new System.Drawing.Point(186, 24);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(9, 18);
            label2.TabIndex = 184;
            label2.Text = "x";
            label2.UseCompatibleTextRendering = true;
            // 
            // lblFrameSize
            // 
            lblFrameSize.AutoSize = true;
            lblFrameSize.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblFrameSize.ForeColor = System.Drawing.SystemColors.Control;
            lblFrameSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblFrameSize.Location = new System.Drawing.Point(32, 24);
            lblFrameSize.Name = "lblFrameSize";
            lblFrameSize.Size = new System.Drawing.Size(54, 18);
            lblFrameSize.TabIndex = 183;
            lblFrameSize.Text = "Frame Size";
            lblFrameSize.UseCompatibleTextRendering = true;
            // 
            // txtSizeX
            // 
            txtSizeX.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtSizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtSizeX.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtSizeX.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtSizeX.IsInteger = true;
            txtSizeX.Location = new System.Drawing.Point(119, 22);
            txtSizeX.MaxValue = 0D;
            txtSizeX.MinValue = 0D;
            txtSizeX.Name = "txtSizeX";
            txtSizeX.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            txtSizeX.Precision = 12;
            txtSizeX.Size = new System.Drawing.Size(60, 21);
            txtSizeX.StaticColor = false;
            txtSizeX.TabIndex = 181;
            txtSizeX.Text = "1280";
            txtSizeX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtSizeX.UseMinMaxValue = false;
            txtSizeX.Value = 1280D;
            txtSizeX.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // txtSizeY
            // 
            txtSizeY.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtSizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtSizeY.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtSizeY.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtSizeY.IsInteger = true;
            txtSizeY.Location = new System.Drawing.Point(210, 22);
            txtSizeY.MaxValue = 0D;
            txtSizeY.MinValue = 0D;
            txtSizeY.Name = "txtSizeY";
            txtSizeY.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            txtSizeY.Precision = 12;
            txtSizeY.Size = new System.Drawing.Size(60, 21);
            txtSizeY.StaticColor = false;
            txtSizeY.TabIndex = 182;
            txtSizeY.Text = "720";
            txtSizeY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtSizeY.UseMinMaxValue = false;
            txtSizeY.Value = 720D;
            txtSizeY.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // pnlGUI
            // 
            pnlGUI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnlGUI.Controls.Add(grpOpenOnSelect);
            pnlGUI.Controls.Add(grpApplication);
            pnlGUI.ForeColor = System.Drawing.SystemColors.Control;
            pnlGUI.Location = new System.Drawing.Point(668, 46);
            pnlGUI.Name = "pnlGUI";
            pnlGUI.Size = new System.Drawing.Size(607, 431);
            pnlGUI.TabIndex = 186;
            pnlGUI.Visible = false;
            // 
            // grpOpenOnSelect
            // 
            grpOpenOnSelect.BackColor = System.Drawing.Color.Transparent;
            grpOpenOnSelect.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpOpenOnSelect.CaptionForeColor = System.Drawing.Color.Empty;
            grpOpenOnSelect.CaptionText = "Show LambdaSpect Dialogs for:";
            grpOpenOnSelect.Controls.Add(radInventorSelection);
            grpOpenOnSelect.Controls.Add(radBrowserSelection);
            grpOpenOnSelect.ForeColor = System.Drawing.SystemColors.Control;
            grpOpenOnSelect.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpOpenOnSelect.Location = new System.Drawing.Point(12, 143);
            grpOpenOnSelect.MinimumSize = new System.Drawing.Size(20, 20);
            grpOpenOnSelect.Name = "grpOpenOnSelect";
            grpOpenOnSelect.Size = new System.Drawing.Size(588, 60);
            grpOpenOnSelect.TabIndex = 158;
            // 
            // radInventorSelection
            // 
            radInventorSelection.AutoSize = true;
            radInventorSelection.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radInventorSelection.ForeColor = System.Drawing.SystemColors.Control;
            radInventorSelection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radInventorSelection.Location = new System.Drawing.Point(234, 24);
            radInventorSelection.Name = "radInventorSelection";
            radInventorSelection.Size = new System.Drawing.Size(164, 17);
            radInventorSelection.TabIndex = 170;
            radInventorSelection.Text = "Selected Inventor Occurrence";
            radInventorSelection.UseVisualStyleBackColor = true;
            // 
            // radBrowserSelection
            // 
            radBrowserSelection.AutoSize = true;
            radBrowserSelection.Checked = true;
            radBrowserSelection.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radBrowserSelection.ForeColor = System.Drawing.SystemColors.Control;
            radBrowserSelection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radBrowserSelection.Location = new System.Drawing.Point(32, 24);
            radBrowserSelection.Name = "radBrowserSelection";
            radBrowserSelection.Size = new System.Drawing.Size(131, 17);
            radBrowserSelection.TabIndex = 169;
            radBrowserSelection.TabStop = true;
            radBrowserSelection.Text = "Selected Browser Item";
            radBrowserSelection.UseVisualStyleBackColor = true;
            // 
            // grpApplication
            // 
            grpApplication.BackColor = System.Drawing.Color.Transparent;
            grpApplication.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpApplication.CaptionForeColor = System.Drawing.Color.Empty;
            grpApplication.CaptionText = "Color settings";
            grpApplication.Controls.Add(labHighlightColor);
            grpApplication.Controls.Add(lblColor);
            grpApplication.Controls.Add(pnlDarkLight);
            grpApplication.Controls.Add(panel1);
            grpApplication.Controls.Add(lblBackStyle);
            grpApplication.Controls.Add(lblBackColor);
            grpApplication.ForeColor = System.Drawing.SystemColors.Control;
            grpApplication.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpApplication.Location = new System.Drawing.Point(12, 12);
            grpApplication.MinimumSize = new System.Drawing.Size(20, 20);
            grpApplication.Name = "grpApplication";
            grpApplication.Size = new System.Drawing.Size(588, 125);
            grpApplication.TabIndex = 157;
            // 
            // labHighlightColor
            // 
            labHighlightColor.BackColor = System.Drawing.Color.White;
            labHighlightColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            labHighlightColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F);
            labHighlightColor.ForeColor = System.Drawing.SystemColors.Control;
            labHighlightColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labHighlightColor.Location = new System.Drawing.Point(239, 88);
            labHighlightColor.Name = "labHighlightColor";
            labHighlightColor.Size = new System.Drawing.Size(16, 16);
            labHighlightColor.StaticColor = true;
            labHighlightColor.TabIndex = 174;
            labHighlightColor.Click += labHighlightColor_Click;
            // 
            // lblColor
            // 
            lblColor.AutoSize = true;
            lblColor.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblColor.ForeColor = System.Drawing.SystemColors.Control;
            lblColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblColor.Location = new System.Drawing.Point(32, 88);
            lblColor.Name = "lblColor";
            lblColor.Size = new System.Drawing.Size(106, 13);
            lblColor.TabIndex = 175;
            lblColor.Text = "Highlight Color (Rays)";
            // 
            // pnlDarkLight
            // 
            pnlDarkLight.Controls.Add(radLight);
            pnlDarkLight.Controls.Add(radDark);
            pnlDarkLight.Location = new System.Drawing.Point(221, 20);
            pnlDarkLight.Name = "pnlDarkLight";
            pnlDarkLight.Size = new System.Drawing.Size(320, 32);
            pnlDarkLight.TabIndex = 173;
            // 
            // radLight
            // 
            radLight.AutoSize = true;
            radLight.Checked = true;
            radLight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radLight.ForeColor = System.Drawing.SystemColors.Control;
            radLight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radLight.Location = new System.Drawing.Point(120, 4);
            radLight.Name = "radLight";
            radLight.Size = new System.Drawing.Size(48, 17);
            radLight.TabIndex = 168;
            radLight.TabStop = true;
            radLight.Text = "Light";
            radLight.UseVisualStyleBackColor = true;
            radLight.CheckedChanged += radBackColorChanged;
            // 
            // radDark
            // 
            radDark.AutoSize = true;
            radDark.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radDark.ForeColor = System.Drawing.SystemColors.Control;
            radDark.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radDark.Location = new System.Drawing.Point(16, 4);
            radDark.Name = "radDark";
            radDark.Size = new System.Drawing.Size(47, 17);
            radDark.TabIndex = 166;
            radDark.Text = "Dark";
            radDark.UseVisualStyleBackColor = true;
            radDark.CheckedChanged += radBackColorChanged;
            // 
            // panel1
            // 
            panel1.Controls.Add(radTransparent);
            panel1.Controls.Add(radOpaque);
            panel1.Location = new System.Drawing.Point(221, 52);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(320, 32);
            panel1.TabIndex = 172;
            // 
            // radTransparent
            // 
            radTransparent.AutoSize = true;
            radTransparent.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radTransparent.ForeColor = System.Drawing.SystemColors.Control;
            radTransparent.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radTransparent.Location = new System.Drawing.Point(120, 4);
            radTransparent.Name = "radTransparent";
            radTransparent.Size = new System.Drawing.Size(82, 17);
            radTransparent.TabIndex = 171;
            radTransparent.Text = "transparent";
            radTransparent.UseVisualStyleBackColor = true;
            radTransparent.CheckedChanged += radBackStyleChanged;
            // 
            // radOpaque
            // 
            radOpaque.AutoSize = true;
            radOpaque.Checked = true;
            radOpaque.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radOpaque.ForeColor = System.Drawing.SystemColors.Control;
            radOpaque.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radOpaque.Location = new System.Drawing.Point(16, 4);
            radOpaque.Name = "radOpaque";
            radOpaque.Size = new System.Drawing.Size(59, 17);
            radOpaque.TabIndex = 170;
            radOpaque.TabStop = true;
            radOpaque.Text = "default";
            radOpaque.UseVisualStyleBackColor = true;
            radOpaque.CheckedChanged += radBackStyleChanged;
            // 
            // lblBackStyle
            // 
            lblBackStyle.AutoSize = true;
            lblBackStyle.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblBackStyle.ForeColor = System.Drawing.SystemColors.Control;
            lblBackStyle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblBackStyle.Location = new System.Drawing.Point(32, 56);
            lblBackStyle.Name = "lblBackStyle";
            lblBackStyle.Size = new System.Drawing.Size(87, 13);
            lblBackStyle.TabIndex = 169;
            lblBackStyle.Text = "Background Style";
            // 
            // lblBackColor
            // 
            lblBackColor.AutoSize = true;
            lblBackColor.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblBackColor.ForeColor = System.Drawing.SystemColors.Control;
            lblBackColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblBackColor.Location = new System.Drawing.Point(32, 24);
            lblBackColor.Name = "lblBackColor";
            lblBackColor.Size = new System.Drawing.Size(53, 13);
            lblBackColor.TabIndex = 167;
            lblBackColor.Text = "Backcolor";
            // 
            // grpUnitOfMeasure
            // 
            grpUnitOfMeasure.BackColor = System.Drawing.Color.Transparent;
            grpUnitOfMeasure.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpUnitOfMeasure.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpUnitOfMeasure.CaptionText = "Default Unit of Measure";
            grpUnitOfMeasure.Controls.Add(cmbLengthUnits);
            grpUnitOfMeasure.Controls.Add(lblLengthUnit);
            grpUnitOfMeasure.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpUnitOfMeasure.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            grpUnitOfMeasure.Location = new System.Drawing.Point(12, 370);
            grpUnitOfMeasure.MinimumSize = new System.Drawing.Size(20, 20);
            grpUnitOfMeasure.Name = "grpUnitOfMeasure";
            grpUnitOfMeasure.Size = new System.Drawing.Size(588, 60);
            grpUnitOfMeasure.TabIndex = 214;
            // 
            // cmbLengthUnits
            // 
            cmbLengthUnits.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            cmbLengthUnits.DropDownHeight = 200;
            cmbLengthUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbLengthUnits.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbLengthUnits.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmbLengthUnits.ForeColor = System.Drawing.SystemColors.Control;
            cmbLengthUnits.FormattingEnabled = true;
            cmbLengthUnits.IntegralHeight = false;
            cmbLengthUnits.Location = new System.Drawing.Point(234, 22);
            cmbLengthUnits.MaxDropDownItems = 30;
            cmbLengthUnits.Name = "cmbLengthUnits";
            cmbLengthUnits.Size = new System.Drawing.Size(238, 21);
            cmbLengthUnits.TabIndex = 195;
            cmbLengthUnits.Format += cmbLengthUnits_Format;
            // 
            // lblLengthUnit
            // 
            lblLengthUnit.AutoSize = true;
            lblLengthUnit.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLengthUnit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblLengthUnit.Location = new System.Drawing.Point(33, 24);
            lblLengthUnit.Name = "lblLengthUnit";
            lblLengthUnit.Size = new System.Drawing.Size(97, 18);
            lblLengthUnit.TabIndex = 194;
            lblLengthUnit.Text = "Default Length Unit:";
            lblLengthUnit.UseCompatibleTextRendering = true;
            // 
            // pnlGeneral
            // 
            pnlGeneral.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnlGeneral.Controls.Add(grpUnitOfMeasure);
            pnlGeneral.Controls.Add(grpInventorObjects);
            pnlGeneral.Controls.Add(grpLsComponentsSavePath);
            pnlGeneral.Controls.Add(grpGlass);
            pnlGeneral.Controls.Add(grpOnCollision);
            pnlGeneral.Controls.Add(grpLightSim);
            pnlGeneral.ForeColor = System.Drawing.SystemColors.Control;
            pnlGeneral.Location = new System.Drawing.Point(12, 47);
            pnlGeneral.Name = "pnlGeneral";
            pnlGeneral.Size = new System.Drawing.Size(607, 543);
            pnlGeneral.TabIndex = 185;
            // 
            // grpInventorObjects
            // 
            grpInventorObjects.BackColor = System.Drawing.Color.Transparent;
            grpInventorObjects.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpInventorObjects.CaptionForeColor = System.Drawing.Color.Empty;
            grpInventorObjects.CaptionText = "Inventor Object Rendering";
            grpInventorObjects.Controls.Add(chkCoatingRenderstyles);
            grpInventorObjects.Controls.Add(chkLighting);
            grpInventorObjects.ForeColor = System.Drawing.SystemColors.Control;
            grpInventorObjects.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpInventorObjects.Location = new System.Drawing.Point(12, 272);
            grpInventorObjects.MinimumSize = new System.Drawing.Size(20, 20);
            grpInventorObjects.Name = "grpInventorObjects";
            grpInventorObjects.Size = new System.Drawing.Size(588, 92);
            grpInventorObjects.TabIndex = 163;
            // 
            // chkCoatingRenderstyles
            // 
            chkCoatingRenderstyles.AutoSize = true;
            chkCoatingRenderstyles.Checked = true;
            chkCoatingRenderstyles.CheckState = System.Windows.Forms.CheckState.Checked;
            chkCoatingRenderstyles.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkCoatingRenderstyles.ForeColor = System.Drawing.SystemColors.Control;
            chkCoatingRenderstyles.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkCoatingRenderstyles.Location = new System.Drawing.Point(32, 53);
            chkCoatingRenderstyles.Name = "chkCoatingRenderstyles";
            chkCoatingRenderstyles.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkCoatingRenderstyles.Size = new System.Drawing.Size(212, 17);
            chkCoatingRenderstyles.TabIndex = 155;
            chkCoatingRenderstyles.Text = "Display Coating as Inventor Renderstyle";
            chkCoatingRenderstyles.UseVisualStyleBackColor = true;
            // 
            // chkLighting
            // 
            chkLighting.AutoSize = true;
            chkLighting.Checked = true;
            chkLighting.CheckState = System.Windows.Forms.CheckState.Checked;
            chkLighting.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkLighting.ForeColor = System.Drawing.SystemColors.Control;
            chkLighting.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkLighting.Location = new System.Drawing.Point(32, 24);
            chkLighting.Name = "chkLighting";
            chkLighting.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkLighting.Size = new System.Drawing.Size(211, 17);
            chkLighting.TabIndex = 154;
            chkLighting.Text = "Lighting based on Lightsource Spectrum";
            chkLighting.UseVisualStyleBackColor = true;
            // 
            // grpLsComponentsSavePath
            // 
            grpLsComponentsSavePath.BackColor = System.Drawing.Color.Transparent;
            grpLsComponentsSavePath.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpLsComponentsSavePath.CaptionForeColor = System.Drawing.Color.Empty;
            grpLsComponentsSavePath.CaptionText = "Save LambdaSpect components ";
            grpLsComponentsSavePath.Controls.Add(radUserPick);
            grpLsComponentsSavePath.Controls.Add(radDefaultPath);
            grpLsComponentsSavePath.ForeColor = System.Drawing.SystemColors.Control;
            grpLsComponentsSavePath.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpLsComponentsSavePath.Location = new System.Drawing.Point(12, 206);
            grpLsComponentsSavePath.MinimumSize = new System.Drawing.Size(20, 20);
            grpLsComponentsSavePath.Name = "grpLsComponentsSavePath";
            grpLsComponentsSavePath.Size = new System.Drawing.Size(588, 60);
            grpLsComponentsSavePath.TabIndex = 162;
            // 
            // radUserPick
            // 
            radUserPick.AutoSize = true;
            radUserPick.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radUserPick.ForeColor = System.Drawing.SystemColors.Control;
            radUserPick.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radUserPick.Location = new System.Drawing.Point(361, 24);
            radUserPick.Name = "radUserPick";
            radUserPick.Size = new System.Drawing.Size(74, 17);
            radUserPick.TabIndex = 3;
            radUserPick.Text = "User input";
            radUserPick.UseVisualStyleBackColor = true;
            // 
            // radDefaultPath
            // 
            radDefaultPath.AutoSize = true;
            radDefaultPath.Checked = true;
            radDefaultPath.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radDefaultPath.ForeColor = System.Drawing.SystemColors.Control;
            radDefaultPath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radDefaultPath.Location = new System.Drawing.Point(32, 24);
            radDefaultPath.Name = "radDefaultPath";
            radDefaultPath.Size = new System.Drawing.Size(118, 17);
            radDefaultPath.TabIndex = 2;
            radDefaultPath.TabStop = true;
            radDefaultPath.Text = "Save in default path";
            radDefaultPath.UseVisualStyleBackColor = true;
            // 
            // grpGlass
            // 
            grpGlass.BackColor = System.Drawing.Color.Transparent;
            grpGlass.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpGlass.CaptionForeColor = System.Drawing.Color.Empty;
            grpGlass.CaptionText = "Automatic material recognition";
            grpGlass.Controls.Add(cmbLSGlass);
            grpGlass.Controls.Add(chkGlassTreatment);
            grpGlass.ForeColor = System.Drawing.SystemColors.Control;
            grpGlass.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpGlass.Location = new System.Drawing.Point(12, 12);
            grpGlass.MinimumSize = new System.Drawing.Size(20, 20);
            grpGlass.Name = "grpGlass";
            grpGlass.Size = new System.Drawing.Size(588, 60);
            grpGlass.TabIndex = 114;
            // 
            // cmbLSGlass
            // 
            cmbLSGlass.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            cmbLSGlass.DropDownHeight = 200;
            cmbLSGlass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbLSGlass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbLSGlass.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cmbLSGlass.ForeColor = System.Drawing.SystemColors.Control;
            cmbLSGlass.FormattingEnabled = true;
            cmbLSGlass.IntegralHeight = false;
            cmbLSGlass.Location = new System.Drawing.Point(361, 19);
            cmbLSGlass.MaxDropDownItems = 30;
            cmbLSGlass.Name = "cmbLSGlass";
            cmbLSGlass.Size = new System.Drawing.Size(210, 21);
            cmbLSGlass.TabIndex = 112;
            // 
            // chkGlassTreatment
            // 
            chkGlassTreatment.AutoSize = true;
            chkGlassTreatment.Checked = true;
            chkGlassTreatment.CheckState = System.Windows.Forms.CheckState.Checked;
            chkGlassTreatment.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkGlassTreatment.ForeColor = System.Drawing.SystemColors.Control;
            chkGlassTreatment.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkGlassTreatment.Location = new System.Drawing.Point(32, 24);
            chkGlassTreatment.Name = "chkGlassTreatment";
            chkGlassTreatment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkGlassTreatment.Size = new System.Drawing.Size(186, 17);
            chkGlassTreatment.TabIndex = 115;
            chkGlassTreatment.Text = "Treat Inventor \"Glass\" Material  as";
            chkGlassTreatment.UseVisualStyleBackColor = true;
            chkGlassTreatment.CheckedChanged += chkHighlight_CheckedChanged;
            // 
            // grpOnCollision
            // 
            grpOnCollision.BackColor = System.Drawing.Color.Transparent;
            grpOnCollision.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpOnCollision.CaptionForeColor = System.Drawing.SystemColors.Control;
            grpOnCollision.CaptionText = "On collision with primitives";
            grpOnCollision.Controls.Add(radThrough);
            grpOnCollision.Controls.Add(radEndRay);
            grpOnCollision.Controls.Add(radPickFace);
            grpOnCollision.ForeColor = System.Drawing.Color.Gray;
            grpOnCollision.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpOnCollision.Location = new System.Drawing.Point(12, 140);
            grpOnCollision.MinimumSize = new System.Drawing.Size(20, 20);
            grpOnCollision.Name = "grpOnCollision";
            grpOnCollision.Size = new System.Drawing.Size(588, 60);
            grpOnCollision.TabIndex = 148;
            // 
            // radThrough
            // 
            radThrough.AutoSize = true;
            radThrough.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radThrough.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radThrough.Location = new System.Drawing.Point(361, 24);
            radThrough.Name = "radThrough";
            radThrough.Size = new System.Drawing.Size(82, 19);
            radThrough.TabIndex = 107;
            radThrough.Text = "Pass through";
            radThrough.UseCompatibleTextRendering = true;
            radThrough.UseVisualStyleBackColor = true;
            // 
            // radEndRay
            // 
            radEndRay.AutoSize = true;
            radEndRay.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radEndRay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radEndRay.Location = new System.Drawing.Point(32, 24);
            radEndRay.Name = "radEndRay";
            radEndRay.Size = new System.Drawing.Size(70, 19);
            radEndRay.TabIndex = 106;
            radEndRay.Text = "Terminate";
            radEndRay.UseCompatibleTextRendering = true;
            radEndRay.UseVisualStyleBackColor = true;
            // 
            // radPickFace
            // 
            radPickFace.AutoSize = true;
            radPickFace.Checked = true;
            radPickFace.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radPickFace.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radPickFace.Location = new System.Drawing.Point(220, 24);
            radPickFace.Name = "radPickFace";
            radPickFace.Size = new System.Drawing.Size(105, 19);
            radPickFace.TabIndex = 105;
            radPickFace.TabStop = true;
            radPickFace.Text = "Use adjacent Face";
            radPickFace.UseCompatibleTextRendering = true;
            radPickFace.UseVisualStyleBackColor = true;
            // 
            // grpLightSim
            // 
            grpLightSim.BackColor = System.Drawing.Color.Transparent;
            grpLightSim.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpLightSim.CaptionForeColor = System.Drawing.Color.Empty;
            grpLightSim.CaptionText = "Objects recognition during the light simulation";
            grpLightSim.Controls.Add(chkIgnoreInvisible);
            grpLightSim.Controls.Add(chkIgnoreDisabled);
            grpLightSim.ForeColor = System.Drawing.SystemColors.Control;
            grpLightSim.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpLightSim.Location = new System.Drawing.Point(12, 74);
            grpLightSim.MinimumSize = new System.Drawing.Size(20, 20);
            grpLightSim.Name = "grpLightSim";
            grpLightSim.Size = new System.Drawing.Size(588, 60);
            grpLightSim.TabIndex = 153;
            // 
            // chkIgnoreInvisible
            // 
            chkIgnoreInvisible.AutoSize = true;
            chkIgnoreInvisible.Checked = true;
            chkIgnoreInvisible.CheckState = System.Windows.Forms.CheckState.Checked;
            chkIgnoreInvisible.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkIgnoreInvisible.ForeColor = System.Drawing.SystemColors.Control;
            chkIgnoreInvisible.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkIgnoreInvisible.Location = new System.Drawing.Point(32, 24);
            chkIgnoreInvisible.Name = "chkIgnoreInvisible";
            chkIgnoreInvisible.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkIgnoreInvisible.Size = new System.Drawing.Size(125, 17);
            chkIgnoreInvisible.TabIndex = 154;
            chkIgnoreInvisible.Text = "Ignore invisible parts";
            chkIgnoreInvisible.UseVisualStyleBackColor = true;
            // 
            // chkIgnoreDisabled
            // 
            chkIgnoreDisabled.AutoSize = true;
            chkIgnoreDisabled.Checked = true;
            chkIgnoreDisabled.CheckState = System.Windows.Forms.CheckState.Checked;
            chkIgnoreDisabled.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkIgnoreDisabled.ForeColor = System.Drawing.SystemColors.Control;
            chkIgnoreDisabled.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkIgnoreDisabled.Location = new System.Drawing.Point(361, 24);
            chkIgnoreDisabled.Name = "chkIgnoreDisabled";
            chkIgnoreDisabled.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkIgnoreDisabled.Size = new System.Drawing.Size(126, 17);
            chkIgnoreDisabled.TabIndex = 165;
            chkIgnoreDisabled.Text = "Ignore disabled parts";
            chkIgnoreDisabled.UseVisualStyleBackColor = true;
            // 
            // grpDetectorSize
            // 
            grpDetectorSize.BackColor = System.Drawing.Color.Transparent;
            grpDetectorSize.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpDetectorSize.CaptionForeColor = System.Drawing.Color.Empty;
            grpDetectorSize.CaptionText = "Detector Size";
            grpDetectorSize.Controls.Add(radFixedSize);
            grpDetectorSize.Controls.Add(numFixedSize);
            grpDetectorSize.Controls.Add(radPixelSize);
            grpDetectorSize.Controls.Add(labPixel);
            grpDetectorSize.Controls.Add(labMillimeter);
            grpDetectorSize.Controls.Add(numDetectorResolution);
            grpDetectorSize.ForeColor = System.Drawing.SystemColors.Control;
            grpDetectorSize.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpDetectorSize.Location = new System.Drawing.Point(12, 14);
            grpDetectorSize.MinimumSize = new System.Drawing.Size(20, 20);
            grpDetectorSize.Name = "grpDetectorSize";
            grpDetectorSize.Size = new System.Drawing.Size(588, 95);
            grpDetectorSize.TabIndex = 164;
            // 
            // radFixedSize
            // 
            radFixedSize.AutoSize = true;
            radFixedSize.Checked = true;
            radFixedSize.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radFixedSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radFixedSize.Location = new System.Drawing.Point(32, 24);
            radFixedSize.Name = "radFixedSize";
            radFixedSize.Size = new System.Drawing.Size(75, 17);
            radFixedSize.TabIndex = 234;
            radFixedSize.TabStop = true;
            radFixedSize.Text = "Resolution";
            radFixedSize.UseVisualStyleBackColor = true;
            radFixedSize.CheckedChanged += radFixedSize_CheckedChanged;
            // 
            // numFixedSize
            // 
            numFixedSize.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            numFixedSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numFixedSize.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            numFixedSize.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            numFixedSize.IsInteger = true;
            numFixedSize.Location = new System.Drawing.Point(220, 22);
            numFixedSize.MaxValue = 100D;
            numFixedSize.MinValue = 0D;
            numFixedSize.Name = "numFixedSize";
            numFixedSize.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            numFixedSize.Precision = 10;
            numFixedSize.Size = new System.Drawing.Size(60, 21);
            numFixedSize.StaticColor = false;
            numFixedSize.TabIndex = 229;
            numFixedSize.Text = "512";
            numFixedSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numFixedSize.UseMinMaxValue = false;
            numFixedSize.Value = 512D;
            numFixedSize.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // radPixelSize
            // 
            radPixelSize.AutoSize = true;
            radPixelSize.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radPixelSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radPixelSize.Location = new System.Drawing.Point(32, 56);
            radPixelSize.Name = "radPixelSize";
            radPixelSize.Size = new System.Drawing.Size(68, 17);
            radPixelSize.TabIndex = 233;
            radPixelSize.Text = "Pixel Size";
            radPixelSize.UseVisualStyleBackColor = true;
            radPixelSize.CheckedChanged += radFixedSize_CheckedChanged;
            // 
            // labPixel
            // 
            labPixel.AutoSize = true;
            labPixel.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labPixel.ForeColor = System.Drawing.SystemColors.Control;
            labPixel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labPixel.Location = new System.Drawing.Point(290, 24);
            labPixel.Name = "labPixel";
            labPixel.Size = new System.Drawing.Size(18, 13);
            labPixel.TabIndex = 231;
            labPixel.Text = "px";
            // 
            // labMillimeter
            // 
            labMillimeter.AutoSize = true;
            labMillimeter.Enabled = false;
            labMillimeter.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labMillimeter.ForeColor = System.Drawing.SystemColors.Control;
            labMillimeter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labMillimeter.Location = new System.Drawing.Point(290, 58);
            labMillimeter.Name = "labMillimeter";
            labMillimeter.Size = new System.Drawing.Size(25, 13);
            labMillimeter.TabIndex = 232;
            labMillimeter.Text = "mm";
            // 
            // numDetectorResolution
            // 
            numDetectorResolution.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            numDetectorResolution.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numDetectorResolution.Enabled = false;
            numDetectorResolution.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            numDetectorResolution.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            numDetectorResolution.IsInteger = false;
            numDetectorResolution.Location = new System.Drawing.Point(220, 56);
            numDetectorResolution.MaxValue = 100D;
            numDetectorResolution.MinValue = 0D;
            numDetectorResolution.Name = "numDetectorResolution";
            numDetectorResolution.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            numDetectorResolution.Precision = 10;
            numDetectorResolution.Size = new System.Drawing.Size(60, 21);
            numDetectorResolution.StaticColor = false;
            numDetectorResolution.TabIndex = 230;
            numDetectorResolution.Text = "1";
            numDetectorResolution.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numDetectorResolution.UseMinMaxValue = false;
            numDetectorResolution.Value = 1D;
            numDetectorResolution.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // cmdAnimation
            // 
            cmdAnimation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdAnimation.Font = new System.Drawing.Font("Calibri", 7F);
            cmdAnimation.ForeColor = System.Drawing.SystemColors.Control;
            cmdAnimation.Image = (System.Drawing.Image)resources.GetObject("cmdAnimation.Image");
            cmdAnimation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdAnimation.Location = new System.Drawing.Point(185, 9);
            cmdAnimation.MaximumSize = new System.Drawing.Size(80, 24);
            cmdAnimation.MinimumSize = new System.Drawing.Size(80, 24);
            cmdAnimation.Name = "cmdAnimation";
            cmdAnimation.Selected = false;
            cmdAnimation.Size = new System.Drawing.Size(80, 24);
            cmdAnimation.SuppressInventorSelectSetChanges = true;
            cmdAnimation.TabIndex = 3;
            cmdAnimation.Text = "Animation";
            cmdAnimation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cmdAnimation.Click += cmdAnimation_Click;
            // 
            // cmdGeneral
            // 
            cmdGeneral.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdGeneral.Font = new System.Drawing.Font("Calibri", 7F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            cmdGeneral.ForeColor = System.Drawing.SystemColors.Control;
            cmdGeneral.Image = (System.Drawing.Image)resources.GetObject("cmdGeneral.Image");
            cmdGeneral.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdGeneral.Location = new System.Drawing.Point(13, 9);
            cmdGeneral.MaximumSize = new System.Drawing.Size(80, 24);
            cmdGeneral.MinimumSize = new System.Drawing.Size(80, 24);
            cmdGeneral.Name = "cmdGeneral";
            cmdGeneral.Selected = true;
            cmdGeneral.Size = new System.Drawing.Size(80, 24);
            cmdGeneral.SuppressInventorSelectSetChanges = true;
            cmdGeneral.TabIndex = 1;
            cmdGeneral.Text = "General";
            cmdGeneral.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cmdGeneral.Click += cmdGeneral_Click;
            // 
            // cmdGUI
            // 
            cmdGUI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdGUI.Font = new System.Drawing.Font("Calibri", 7F);
            cmdGUI.ForeColor = System.Drawing.SystemColors.Control;
            cmdGUI.Image = (System.Drawing.Image)resources.GetObject("cmdGUI.Image");
            cmdGUI.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdGUI.Location = new System.Drawing.Point(99, 9);
            cmdGUI.MaximumSize = new System.Drawing.Size(80, 24);
            cmdGUI.MinimumSize = new System.Drawing.Size(80, 24);
            cmdGUI.Name = "cmdGUI";
            cmdGUI.Selected = false;
            cmdGUI.Size = new System.Drawing.Size(80, 24);
            cmdGUI.SuppressInventorSelectSetChanges = true;
            cmdGUI.TabIndex = 2;
            cmdGUI.Text = "GUI";
            cmdGUI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cmdGUI.Click += cmdGUI_Click;
            // 
            // chkLogExceptions
            // 
            chkLogExceptions.AutoSize = true;
            chkLogExceptions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkLogExceptions.ForeColor = System.Drawing.SystemColors.Control;
            chkLogExceptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkLogExceptions.Location = new System.Drawing.Point(62, 657);
            chkLogExceptions.Name = "chkLogExceptions";
            chkLogExceptions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkLogExceptions.Size = new System.Drawing.Size(121, 17);
            chkLogExceptions.TabIndex = 169;
            chkLogExceptions.Text = "Create Error Logfiles";
            chkLogExceptions.UseVisualStyleBackColor = true;
            // 
            // lblGpuBackend
            // 
            lblGpuBackend.AutoSize = true;
            lblGpuBackend.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblGpuBackend.ForeColor = System.Drawing.SystemColors.Control;
            lblGpuBackend.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblGpuBackend.Location = new System.Drawing.Point(240, 658);
            lblGpuBackend.Name = "lblGpuBackend";
            lblGpuBackend.Size = new System.Drawing.Size(72, 13);
            lblGpuBackend.TabIndex = 170;
            lblGpuBackend.Text = "GPU Backend:";
            // 
            // optBackendOpenCL
            // 
            optBackendOpenCL.AutoSize = true;
            optBackendOpenCL.Checked = true;
            optBackendOpenCL.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optBackendOpenCL.ForeColor = System.Drawing.SystemColors.Control;
            optBackendOpenCL.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            optBackendOpenCL.Location = new System.Drawing.Point(330, 657);
            optBackendOpenCL.Name = "optBackendOpenCL";
            optBackendOpenCL.Size = new System.Drawing.Size(64, 17);
            optBackendOpenCL.TabIndex = 171;
            optBackendOpenCL.TabStop = true;
            optBackendOpenCL.Text = "OpenCL";
            optBackendOpenCL.UseVisualStyleBackColor = true;
            // 
            // optBackendCUDA
            // 
            optBackendCUDA.AutoSize = true;
            optBackendCUDA.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optBackendCUDA.ForeColor = System.Drawing.SystemColors.Control;
            optBackendCUDA.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            optBackendCUDA.Location = new System.Drawing.Point(410, 657);
            optBackendCUDA.Name = "optBackendCUDA";
            optBackendCUDA.Size = new System.Drawing.Size(58, 17);
            optBackendCUDA.TabIndex = 172;
            optBackendCUDA.Text = "CUDA";
            optBackendCUDA.UseVisualStyleBackColor = true;
            // 
            // chkUseRemoteServer
            // 
            chkUseRemoteServer.AutoSize = true;
            chkUseRemoteServer.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkUseRemoteServer.ForeColor = System.Drawing.SystemColors.Control;
            chkUseRemoteServer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkUseRemoteServer.Location = new System.Drawing.Point(62, 685);
            chkUseRemoteServer.Name = "chkUseRemoteServer";
            chkUseRemoteServer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkUseRemoteServer.Size = new System.Drawing.Size(148, 17);
            chkUseRemoteServer.TabIndex = 173;
            chkUseRemoteServer.Text = "Run Simulation on Server";
            chkUseRemoteServer.UseVisualStyleBackColor = true;
            // 
            // lblRemoteServerUrl
            // 
            lblRemoteServerUrl.AutoSize = true;
            lblRemoteServerUrl.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblRemoteServerUrl.ForeColor = System.Drawing.SystemColors.Control;
            lblRemoteServerUrl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblRemoteServerUrl.Location = new System.Drawing.Point(240, 686);
            lblRemoteServerUrl.Name = "lblRemoteServerUrl";
            lblRemoteServerUrl.Size = new System.Drawing.Size(59, 13);
            lblRemoteServerUrl.TabIndex = 174;
            lblRemoteServerUrl.Text = "Server URL:";
            // 
            // txtRemoteServerUrl
            // 
            txtRemoteServerUrl.Font = new System.Drawing.Font("Calibri", 8.25F);
            txtRemoteServerUrl.Location = new System.Drawing.Point(330, 683);
            txtRemoteServerUrl.Name = "txtRemoteServerUrl";
            txtRemoteServerUrl.Size = new System.Drawing.Size(272, 20);
            txtRemoteServerUrl.TabIndex = 175;
            txtRemoteServerUrl.Text = "https://127.0.0.1:7890/simulate";
            // 
            // lblRemoteApiKey
            // 
            lblRemoteApiKey.AutoSize = true;
            lblRemoteApiKey.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblRemoteApiKey.ForeColor = System.Drawing.SystemColors.Control;
            lblRemoteApiKey.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblRemoteApiKey.Location = new System.Drawing.Point(240, 710);
            lblRemoteApiKey.Name = "lblRemoteApiKey";
            lblRemoteApiKey.Size = new System.Drawing.Size(51, 13);
            lblRemoteApiKey.TabIndex = 176;
            lblRemoteApiKey.Text = "API Key:";
            // 
            // txtRemoteApiKey
            // 
            txtRemoteApiKey.Font = new System.Drawing.Font("Calibri", 8.25F);
            txtRemoteApiKey.Location = new System.Drawing.Point(330, 707);
            txtRemoteApiKey.Name = "txtRemoteApiKey";
            txtRemoteApiKey.PasswordChar = '*';
            txtRemoteApiKey.Size = new System.Drawing.Size(272, 20);
            txtRemoteApiKey.TabIndex = 177;
            // 
            // lblRemoteTlsThumbprint
            // 
            lblRemoteTlsThumbprint.AutoSize = true;
            lblRemoteTlsThumbprint.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblRemoteTlsThumbprint.ForeColor = System.Drawing.SystemColors.Control;
            lblRemoteTlsThumbprint.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblRemoteTlsThumbprint.Location = new System.Drawing.Point(240, 734);
            lblRemoteTlsThumbprint.Name = "lblRemoteTlsThumbprint";
            lblRemoteTlsThumbprint.Size = new System.Drawing.Size(84, 13);
            lblRemoteTlsThumbprint.TabIndex = 178;
            lblRemoteTlsThumbprint.Text = "TLS Thumbprint:";
            // 
            // txtRemoteTlsThumbprint
            // 
            txtRemoteTlsThumbprint.Font = new System.Drawing.Font("Calibri", 8.25F);
            txtRemoteTlsThumbprint.Location = new System.Drawing.Point(330, 731);
            txtRemoteTlsThumbprint.Name = "txtRemoteTlsThumbprint";
            txtRemoteTlsThumbprint.Size = new System.Drawing.Size(272, 20);
            txtRemoteTlsThumbprint.TabIndex = 179;
            // 
            // cmdReset
            // 
            cmdReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdReset.Font = new System.Drawing.Font("Calibri", 8.25F);
            cmdReset.ForeColor = System.Drawing.SystemColors.Control;
            cmdReset.Image = (System.Drawing.Image)resources.GetObject("cmdReset.Image");
            cmdReset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdReset.Location = new System.Drawing.Point(348, 760);
            cmdReset.MaximumSize = new System.Drawing.Size(104, 24);
            cmdReset.MinimumSize = new System.Drawing.Size(104, 24);
            cmdReset.Name = "cmdReset";
            cmdReset.Selected = false;
            cmdReset.Size = new System.Drawing.Size(104, 24);
            cmdReset.SuppressInventorSelectSetChanges = true;
            cmdReset.TabIndex = 171;
            cmdReset.Text = "Default";
            cmdReset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cmdReset.Click += cmdReset_Click;
            // 
            // cmdOK
            // 
            cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdOK.Font = new System.Drawing.Font("Calibri", 8.25F);
            cmdOK.ForeColor = System.Drawing.SystemColors.Control;
            cmdOK.Image = (System.Drawing.Image)resources.GetObject("cmdOK.Image");
            cmdOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdOK.Location = new System.Drawing.Point(458, 760);
            cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
            cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
            cmdOK.Name = "cmdOK";
            cmdOK.Selected = false;
            cmdOK.Size = new System.Drawing.Size(80, 24);
            cmdOK.SuppressInventorSelectSetChanges = true;
            cmdOK.TabIndex = 8;
            cmdOK.Text = "OK";
            cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cmdOK.Click += cmdOK_Click;
            // 
            // cmdCancel
            // 
            cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            cmdCancel.Image = (System.Drawing.Image)resources.GetObject("cmdCancel.Image");
            cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdCancel.Location = new System.Drawing.Point(544, 760);
            cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Selected = false;
            cmdCancel.Size = new System.Drawing.Size(80, 24);
            cmdCancel.SuppressInventorSelectSetChanges = true;
            cmdCancel.TabIndex = 7;
            cmdCancel.Text = "Cancel";
            cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cmdCancel.Click += cmdCancel_Click;
            // 
            // cmdSimulation
            // 
            cmdSimulation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdSimulation.Font = new System.Drawing.Font("Calibri", 7F);
            cmdSimulation.ForeColor = System.Drawing.SystemColors.Control;
            cmdSimulation.Image = (System.Drawing.Image)resources.GetObject("cmdSimulation.Image");
            cmdSimulation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdSimulation.Location = new System.Drawing.Point(271, 9);
            cmdSimulation.MaximumSize = new System.Drawing.Size(80, 24);
            cmdSimulation.MinimumSize = new System.Drawing.Size(80, 24);
            cmdSimulation.Name = "cmdSimulation";
            cmdSimulation.Selected = false;
            cmdSimulation.Size = new System.Drawing.Size(80, 24);
            cmdSimulation.SuppressInventorSelectSetChanges = true;
            cmdSimulation.TabIndex = 4;
            cmdSimulation.Text = "Simulation";
            cmdSimulation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cmdSimulation.Click += cmdSimulation_Click;
            // 
            // pnlSimulationdefault
            // 
            pnlSimulationdefault.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnlSimulationdefault.Controls.Add(grpSunLightSource);
            pnlSimulationdefault.Controls.Add(grpRichSpectrumHandling);
            pnlSimulationdefault.Controls.Add(grpRaysLiveSpan);
            pnlSimulationdefault.Controls.Add(grpDebugging);
            pnlSimulationdefault.ForeColor = System.Drawing.SystemColors.Control;
            pnlSimulationdefault.Location = new System.Drawing.Point(12, 689);
            pnlSimulationdefault.Name = "pnlSimulationdefault";
            pnlSimulationdefault.Size = new System.Drawing.Size(607, 543);
            pnlSimulationdefault.TabIndex = 199;
            pnlSimulationdefault.Visible = false;
            // 
            // grpSunLightSource
            // 
            grpSunLightSource.BackColor = System.Drawing.Color.Transparent;
            grpSunLightSource.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpSunLightSource.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpSunLightSource.CaptionText = "Sun Lightsource";
            grpSunLightSource.Controls.Add(pnlSunTargetOptions);
            grpSunLightSource.Controls.Add(radSunOpticalItems);
            grpSunLightSource.Controls.Add(radSunFullAssembly);
            grpSunLightSource.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpSunLightSource.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            grpSunLightSource.Location = new System.Drawing.Point(12, 334);
            grpSunLightSource.MinimumSize = new System.Drawing.Size(20, 20);
            grpSunLightSource.Name = "grpSunLightSource";
            grpSunLightSource.Size = new System.Drawing.Size(588, 161);
            grpSunLightSource.TabIndex = 212;
            // 
            // pnlSunTargetOptions
            // 
            pnlSunTargetOptions.Controls.Add(radSunTargetMaterial);
            pnlSunTargetOptions.Controls.Add(radSunTargetCoating);
            pnlSunTargetOptions.Controls.Add(radSunTargetBoth);
            pnlSunTargetOptions.Location = new System.Drawing.Point(32, 79);
            pnlSunTargetOptions.Name = "pnlSunTargetOptions";
            pnlSunTargetOptions.Size = new System.Drawing.Size(549, 69);
            pnlSunTargetOptions.TabIndex = 207;
            // 
            // radSunTargetMaterial
            // 
            radSunTargetMaterial.AutoSize = true;
            radSunTargetMaterial.Font = new System.Drawing.Font("Calibri", 8.25F);
            radSunTargetMaterial.Location = new System.Drawing.Point(25, 3);
            radSunTargetMaterial.Name = "radSunTargetMaterial";
            radSunTargetMaterial.Size = new System.Drawing.Size(163, 17);
            radSunTargetMaterial.TabIndex = 208;
            radSunTargetMaterial.Text = "Components with LS Material";
            radSunTargetMaterial.UseVisualStyleBackColor = true;
            // 
            // radSunTargetCoating
            // 
            radSunTargetCoating.AutoSize = true;
            radSunTargetCoating.Font = new System.Drawing.Font("Calibri", 8.25F);
            radSunTargetCoating.Location = new System.Drawing.Point(25, 26);
            radSunTargetCoating.Name = "radSunTargetCoating";
            radSunTargetCoating.Size = new System.Drawing.Size(124, 17);
            radSunTargetCoating.TabIndex = 209;
            radSunTargetCoating.Text = "Faces with LS Coating";
            radSunTargetCoating.UseVisualStyleBackColor = true;
            // 
            // radSunTargetBoth
            // 
            radSunTargetBoth.AutoSize = true;
            radSunTargetBoth.Checked = true;
            radSunTargetBoth.Font = new System.Drawing.Font("Calibri", 8.25F);
            radSunTargetBoth.Location = new System.Drawing.Point(25, 49);
            radSunTargetBoth.Name = "radSunTargetBoth";
            radSunTargetBoth.Size = new System.Drawing.Size(147, 17);
            radSunTargetBoth.TabIndex = 210;
            radSunTargetBoth.TabStop = true;
            radSunTargetBoth.Text = "Both Material and Coating";
            radSunTargetBoth.UseVisualStyleBackColor = true;
            // 
            // radSunOpticalItems
            // 
            radSunOpticalItems.AutoSize = true;
            radSunOpticalItems.Checked = true;
            radSunOpticalItems.Font = new System.Drawing.Font("Calibri", 8.25F);
            radSunOpticalItems.Location = new System.Drawing.Point(32, 56);
            radSunOpticalItems.Name = "radSunOpticalItems";
            radSunOpticalItems.Size = new System.Drawing.Size(232, 17);
            radSunOpticalItems.TabIndex = 206;
            radSunOpticalItems.TabStop = true;
            radSunOpticalItems.Text = "Cover only optical items with simulated rays";
            radSunOpticalItems.UseVisualStyleBackColor = true;
            radSunOpticalItems.CheckedChanged += radSunOpticalItems_CheckedChanged;
            // 
            // radSunFullAssembly
            // 
            radSunFullAssembly.AutoSize = true;
            radSunFullAssembly.Font = new System.Drawing.Font("Calibri", 8.25F);
            radSunFullAssembly.Location = new System.Drawing.Point(32, 24);
            radSunFullAssembly.Name = "radSunFullAssembly";
            radSunFullAssembly.Size = new System.Drawing.Size(261, 17);
            radSunFullAssembly.TabIndex = 0;
            radSunFullAssembly.Text = "Cover the full assembly model with simulated rays";
            radSunFullAssembly.UseVisualStyleBackColor = true;
            radSunFullAssembly.CheckedChanged += radSunOpticalItems_CheckedChanged;
            // 
            // grpRichSpectrumHandling
            // 
            grpRichSpectrumHandling.BackColor = System.Drawing.Color.Transparent;
            grpRichSpectrumHandling.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpRichSpectrumHandling.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpRichSpectrumHandling.CaptionText = "Rich Spectrum Handling";
            grpRichSpectrumHandling.Controls.Add(chkFakeColorDispersion);
            grpRichSpectrumHandling.Controls.Add(radSplitPolychromaticSpectrums);
            grpRichSpectrumHandling.Controls.Add(labWavelengthOfPolychromaticSpectrum);
            grpRichSpectrumHandling.Controls.Add(numWavelengthOfPolychromaticSpectrum);
            grpRichSpectrumHandling.Controls.Add(radTreatRichSpectrumAsOneWavelength);
            grpRichSpectrumHandling.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpRichSpectrumHandling.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            grpRichSpectrumHandling.Location = new System.Drawing.Point(12, 209);
            grpRichSpectrumHandling.MinimumSize = new System.Drawing.Size(20, 20);
            grpRichSpectrumHandling.Name = "grpRichSpectrumHandling";
            grpRichSpectrumHandling.Size = new System.Drawing.Size(588, 119);
            grpRichSpectrumHandling.TabIndex = 210;
            // 
            // chkFakeColorDispersion
            // 
            chkFakeColorDispersion.AutoSize = true;
            chkFakeColorDispersion.Checked = true;
            chkFakeColorDispersion.CheckState = System.Windows.Forms.CheckState.Checked;
            chkFakeColorDispersion.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkFakeColorDispersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkFakeColorDispersion.Location = new System.Drawing.Point(32, 88);
            chkFakeColorDispersion.Name = "chkFakeColorDispersion";
            chkFakeColorDispersion.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkFakeColorDispersion.Size = new System.Drawing.Size(309, 17);
            chkFakeColorDispersion.TabIndex = 211;
            chkFakeColorDispersion.Text = "Ray display colors independent of spectral values  (CPU rays)";
            chkFakeColorDispersion.UseVisualStyleBackColor = false;
            // 
            // radSplitPolychromaticSpectrums
            // 
            radSplitPolychromaticSpectrums.AutoSize = true;
            radSplitPolychromaticSpectrums.Checked = true;
            radSplitPolychromaticSpectrums.Font = new System.Drawing.Font("Calibri", 8.25F);
            radSplitPolychromaticSpectrums.Location = new System.Drawing.Point(32, 56);
            radSplitPolychromaticSpectrums.Name = "radSplitPolychromaticSpectrums";
            radSplitPolychromaticSpectrums.Size = new System.Drawing.Size(250, 17);
            radSplitPolychromaticSpectrums.TabIndex = 206;
            radSplitPolychromaticSpectrums.TabStop = true;
            radSplitPolychromaticSpectrums.Text = "Split polychromatic spectrums into wavelengths";
            radSplitPolychromaticSpectrums.UseVisualStyleBackColor = true;
            radSplitPolychromaticSpectrums.CheckedChanged += radSplitPolychromaticSpectrums_CheckedChanged;
            // 
            // labWavelengthOfPolychromaticSpectrum
            // 
            labWavelengthOfPolychromaticSpectrum.AutoSize = true;
            labWavelengthOfPolychromaticSpectrum.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labWavelengthOfPolychromaticSpectrum.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labWavelengthOfPolychromaticSpectrum.Location = new System.Drawing.Point(520, 24);
            labWavelengthOfPolychromaticSpectrum.Name = "labWavelengthOfPolychromaticSpectrum";
            labWavelengthOfPolychromaticSpectrum.Size = new System.Drawing.Size(22, 13);
            labWavelengthOfPolychromaticSpectrum.TabIndex = 205;
            labWavelengthOfPolychromaticSpectrum.Text = "nm";
            // 
            // numWavelengthOfPolychromaticSpectrum
            // 
            numWavelengthOfPolychromaticSpectrum.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            numWavelengthOfPolychromaticSpectrum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numWavelengthOfPolychromaticSpectrum.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            numWavelengthOfPolychromaticSpectrum.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            numWavelengthOfPolychromaticSpectrum.IsInteger = false;
            numWavelengthOfPolychromaticSpectrum.Location = new System.Drawing.Point(453, 22);
            numWavelengthOfPolychromaticSpectrum.MaxValue = 3000D;
            numWavelengthOfPolychromaticSpectrum.MinValue = 100D;
            numWavelengthOfPolychromaticSpectrum.Name = "numWavelengthOfPolychromaticSpectrum";
            numWavelengthOfPolychromaticSpectrum.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            numWavelengthOfPolychromaticSpectrum.Precision = 12;
            numWavelengthOfPolychromaticSpectrum.Size = new System.Drawing.Size(60, 21);
            numWavelengthOfPolychromaticSpectrum.StaticColor = false;
            numWavelengthOfPolychromaticSpectrum.TabIndex = 198;
            numWavelengthOfPolychromaticSpectrum.Text = "555";
            numWavelengthOfPolychromaticSpectrum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numWavelengthOfPolychromaticSpectrum.UseMinMaxValue = true;
            numWavelengthOfPolychromaticSpectrum.Value = 555D;
            numWavelengthOfPolychromaticSpectrum.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // radTreatRichSpectrumAsOneWavelength
            // 
            radTreatRichSpectrumAsOneWavelength.AutoSize = true;
            radTreatRichSpectrumAsOneWavelength.Font = new System.Drawing.Font("Calibri", 8.25F);
            radTreatRichSpectrumAsOneWavelength.Location = new System.Drawing.Point(32, 24);
            radTreatRichSpectrumAsOneWavelength.Name = "radTreatRichSpectrumAsOneWavelength";
            radTreatRichSpectrumAsOneWavelength.Size = new System.Drawing.Size(223, 17);
            radTreatRichSpectrumAsOneWavelength.TabIndex = 0;
            radTreatRichSpectrumAsOneWavelength.Text = "Treat spectrums as a single wavelength of:";
            radTreatRichSpectrumAsOneWavelength.UseVisualStyleBackColor = true;
            radTreatRichSpectrumAsOneWavelength.CheckedChanged += radSplitPolychromaticSpectrums_CheckedChanged;
            // 
            // grpRaysLiveSpan
            // 
            grpRaysLiveSpan.BackColor = System.Drawing.Color.Transparent;
            grpRaysLiveSpan.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpRaysLiveSpan.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpRaysLiveSpan.CaptionText = "Rays Life Span";
            grpRaysLiveSpan.Controls.Add(lblMax);
            grpRaysLiveSpan.Controls.Add(txtIterations);
            grpRaysLiveSpan.Controls.Add(lblMinIntensity);
            grpRaysLiveSpan.Controls.Add(txtIntensityThreshold);
            grpRaysLiveSpan.Controls.Add(chkCacheSimulationResults);
            grpRaysLiveSpan.Controls.Add(lblTIR);
            grpRaysLiveSpan.Controls.Add(txtTIRCap);
            grpRaysLiveSpan.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpRaysLiveSpan.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            grpRaysLiveSpan.Location = new System.Drawing.Point(12, 110);
            grpRaysLiveSpan.MinimumSize = new System.Drawing.Size(20, 20);
            grpRaysLiveSpan.Name = "grpRaysLiveSpan";
            grpRaysLiveSpan.Size = new System.Drawing.Size(588, 92);
            grpRaysLiveSpan.TabIndex = 210;
            // 
            // lblMax
            // 
            lblMax.AutoSize = true;
            lblMax.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblMax.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblMax.Location = new System.Drawing.Point(32, 24);
            lblMax.Name = "lblMax";
            lblMax.Size = new System.Drawing.Size(110, 13);
            lblMax.TabIndex = 199;
            lblMax.Text = "Max. rays generations";
            // 
            // txtIterations
            // 
            txtIterations.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtIterations.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtIterations.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtIterations.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtIterations.IsInteger = true;
            txtIterations.Location = new System.Drawing.Point(220, 22);
            txtIterations.MaxValue = 10D;
            txtIterations.MinValue = 0D;
            txtIterations.Name = "txtIterations";
            txtIterations.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            txtIterations.Precision = 12;
            txtIterations.Size = new System.Drawing.Size(60, 21);
            txtIterations.StaticColor = false;
            txtIterations.TabIndex = 196;
            txtIterations.Text = "0";
            txtIterations.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtIterations.UseMinMaxValue = true;
            txtIterations.Value = 0D;
            txtIterations.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // lblMinIntensity
            // 
            lblMinIntensity.AutoSize = true;
            lblMinIntensity.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblMinIntensity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblMinIntensity.Location = new System.Drawing.Point(32, 56);
            lblMinIntensity.Name = "lblMinIntensity";
            lblMinIntensity.Size = new System.Drawing.Size(84, 13);
            lblMinIntensity.TabIndex = 204;
            lblMinIntensity.Text = "Min.  % intensity";
            // 
            // txtIntensityThreshold
            // 
            txtIntensityThreshold.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtIntensityThreshold.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtIntensityThreshold.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtIntensityThreshold.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtIntensityThreshold.IsInteger = false;
            txtIntensityThreshold.Location = new System.Drawing.Point(220, 54);
            txtIntensityThreshold.MaxValue = 100D;
            txtIntensityThreshold.MinValue = 0D;
            txtIntensityThreshold.Name = "txtIntensityThreshold";
            txtIntensityThreshold.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            txtIntensityThreshold.Precision = 12;
            txtIntensityThreshold.Size = new System.Drawing.Size(60, 21);
            txtIntensityThreshold.StaticColor = false;
            txtIntensityThreshold.TabIndex = 197;
            txtIntensityThreshold.Text = "0";
            txtIntensityThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtIntensityThreshold.UseMinMaxValue = false;
            txtIntensityThreshold.Value = 0D;
            txtIntensityThreshold.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue;
            // 
            // chkCacheSimulationResults
            // 
            chkCacheSimulationResults.AutoSize = true;
            chkCacheSimulationResults.Checked = true;
            chkCacheSimulationResults.CheckState = System.Windows.Forms.CheckState.Checked;
            chkCacheSimulationResults.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkCacheSimulationResults.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkCacheSimulationResults.Location = new System.Drawing.Point(295, 56);
            chkCacheSimulationResults.Name = "chkCacheSimulationResults";
            chkCacheSimulationResults.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkCacheSimulationResults.Size = new System.Drawing.Size(160, 17);
            chkCacheSimulationResults.TabIndex = 198;
            chkCacheSimulationResults.Text = "Cache simulation results";
            chkCacheSimulationResults.UseVisualStyleBackColor = false;
            // 
            // lblTIR
            // 
            lblTIR.AutoSize = true;
            lblTIR.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblTIR.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblTIR.Location = new System.Drawing.Point(309, 24);
            lblTIR.Name = "lblTIR";
            lblTIR.Size = new System.Drawing.Size(94, 18);
            lblTIR.TabIndex = 203;
            lblTIR.Text = "Max. TIR. iterations";
            lblTIR.UseCompatibleTextRendering = true;
            // 
            // txtTIRCap
            // 
            txtTIRCap.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtTIRCap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtTIRCap.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtTIRCap.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtTIRCap.IsInteger = true;
            txtTIRCap.Location = new System.Drawing.Point(453, 22);
            txtTIRCap.MaxValue = 20D;
            txtTIRCap.MinValue = 0D;
            txtTIRCap.Name = "txtTIRCap";
            txtTIRCap.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            txtTIRCap.Precision = 12;
            txtTIRCap.Size = new System.Drawing.Size(60, 21);
            txtTIRCap.StaticColor = false;
            txtTIRCap.TabIndex = 202;
            txtTIRCap.Text = "0";
            txtTIRCap.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtTIRCap.UseMinMaxValue = true;
            txtTIRCap.Value = 0D;
            txtTIRCap.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // grpDebugging
            // 
            grpDebugging.BackColor = System.Drawing.Color.Transparent;
            grpDebugging.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpDebugging.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpDebugging.CaptionText = "CPU Rays";
            grpDebugging.Controls.Add(numLambdaSpectRays);
            grpDebugging.Controls.Add(chkLightOn);
            grpDebugging.Controls.Add(labGpuRaysMultiplier);
            grpDebugging.Controls.Add(chkShowVoidRays);
            grpDebugging.Controls.Add(txtBeamLength);
            grpDebugging.Controls.Add(chkSplitRays);
            grpDebugging.Controls.Add(labBeamLength);
            grpDebugging.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpDebugging.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            grpDebugging.Location = new System.Drawing.Point(12, 12);
            grpDebugging.MinimumSize = new System.Drawing.Size(20, 20);
            grpDebugging.Name = "grpDebugging";
            grpDebugging.Size = new System.Drawing.Size(588, 92);
            grpDebugging.TabIndex = 210;
            // 
            // numLambdaSpectRays
            // 
            numLambdaSpectRays.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            numLambdaSpectRays.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numLambdaSpectRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            numLambdaSpectRays.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            numLambdaSpectRays.IsInteger = false;
            numLambdaSpectRays.Location = new System.Drawing.Point(220, 22);
            numLambdaSpectRays.MaxValue = 100D;
            numLambdaSpectRays.MinValue = 0D;
            numLambdaSpectRays.Name = "numLambdaSpectRays";
            numLambdaSpectRays.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            numLambdaSpectRays.Precision = 10;
            numLambdaSpectRays.Size = new System.Drawing.Size(60, 21);
            numLambdaSpectRays.StaticColor = false;
            numLambdaSpectRays.TabIndex = 210;
            numLambdaSpectRays.Text = "0";
            numLambdaSpectRays.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numLambdaSpectRays.UseMinMaxValue = false;
            numLambdaSpectRays.Value = 0D;
            numLambdaSpectRays.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // chkLightOn
            // 
            chkLightOn.AutoSize = true;
            chkLightOn.Checked = true;
            chkLightOn.CheckState = System.Windows.Forms.CheckState.Checked;
            chkLightOn.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkLightOn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkLightOn.Location = new System.Drawing.Point(32, 56);
            chkLightOn.Name = "chkLightOn";
            chkLightOn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkLightOn.Size = new System.Drawing.Size(100, 17);
            chkLightOn.TabIndex = 202;
            chkLightOn.Text = "Show Light Rays";
            chkLightOn.UseVisualStyleBackColor = false;
            // 
            // labGpuRaysMultiplier
            // 
            labGpuRaysMultiplier.AutoSize = true;
            labGpuRaysMultiplier.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labGpuRaysMultiplier.ForeColor = System.Drawing.SystemColors.Control;
            labGpuRaysMultiplier.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labGpuRaysMultiplier.Location = new System.Drawing.Point(32, 24);
            labGpuRaysMultiplier.Name = "labGpuRaysMultiplier";
            labGpuRaysMultiplier.Size = new System.Drawing.Size(97, 13);
            labGpuRaysMultiplier.TabIndex = 176;
            labGpuRaysMultiplier.Text = "GPU rays multiplier";
            // 
            // chkShowVoidRays
            // 
            chkShowVoidRays.AutoSize = true;
            chkShowVoidRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkShowVoidRays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkShowVoidRays.Location = new System.Drawing.Point(220, 56);
            chkShowVoidRays.Name = "chkShowVoidRays";
            chkShowVoidRays.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkShowVoidRays.Size = new System.Drawing.Size(69, 17);
            chkShowVoidRays.TabIndex = 209;
            chkShowVoidRays.Text = "Void rays";
            chkShowVoidRays.UseVisualStyleBackColor = false;
            // 
            // txtBeamLength
            // 
            txtBeamLength.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            txtBeamLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtBeamLength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtBeamLength.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            txtBeamLength.IsInteger = false;
            txtBeamLength.Location = new System.Drawing.Point(453, 22);
            txtBeamLength.MaxValue = 50D;
            txtBeamLength.MinValue = 0D;
            txtBeamLength.Name = "txtBeamLength";
            txtBeamLength.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            txtBeamLength.Precision = 12;
            txtBeamLength.Size = new System.Drawing.Size(60, 21);
            txtBeamLength.StaticColor = false;
            txtBeamLength.TabIndex = 191;
            txtBeamLength.Text = "0";
            txtBeamLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtBeamLength.UseMinMaxValue = false;
            txtBeamLength.Value = 0D;
            txtBeamLength.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // chkSplitRays
            // 
            chkSplitRays.AutoSize = true;
            chkSplitRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkSplitRays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkSplitRays.Location = new System.Drawing.Point(453, 56);
            chkSplitRays.Name = "chkSplitRays";
            chkSplitRays.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkSplitRays.Size = new System.Drawing.Size(82, 17);
            chkSplitRays.TabIndex = 204;
            chkSplitRays.Text = "Ray splitting";
            chkSplitRays.UseVisualStyleBackColor = false;
            // 
            // labBeamLength
            // 
            labBeamLength.AutoSize = true;
            labBeamLength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labBeamLength.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labBeamLength.Location = new System.Drawing.Point(309, 24);
            labBeamLength.Name = "labBeamLength";
            labBeamLength.Size = new System.Drawing.Size(102, 18);
            labBeamLength.TabIndex = 192;
            labBeamLength.Text = "Max. missed rays cm.";
            labBeamLength.UseCompatibleTextRendering = true;
            // 
            // pnlSaveGPURays
            // 
            pnlSaveGPURays.BackColor = System.Drawing.Color.Transparent;
            pnlSaveGPURays.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            pnlSaveGPURays.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnlSaveGPURays.CaptionText = "Save GPU Rays";
            pnlSaveGPURays.Controls.Add(chkEnableGPUDebug);
            pnlSaveGPURays.Controls.Add(chkSaveRays);
            pnlSaveGPURays.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnlSaveGPURays.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            pnlSaveGPURays.Location = new System.Drawing.Point(12, 435);
            pnlSaveGPURays.MinimumSize = new System.Drawing.Size(20, 20);
            pnlSaveGPURays.Name = "pnlSaveGPURays";
            pnlSaveGPURays.Size = new System.Drawing.Size(588, 60);
            pnlSaveGPURays.TabIndex = 214;
            // 
            // chkEnableGPUDebug
            // 
            chkEnableGPUDebug.AutoSize = true;
            chkEnableGPUDebug.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkEnableGPUDebug.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkEnableGPUDebug.Location = new System.Drawing.Point(320, 24);
            chkEnableGPUDebug.Name = "chkEnableGPUDebug";
            chkEnableGPUDebug.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkEnableGPUDebug.Size = new System.Drawing.Size(141, 17);
            chkEnableGPUDebug.TabIndex = 213;
            chkEnableGPUDebug.Text = "Enable GPU Debug Mode";
            chkEnableGPUDebug.UseVisualStyleBackColor = false;
            // 
            // chkSaveRays
            // 
            chkSaveRays.AutoSize = true;
            chkSaveRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            chkSaveRays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            chkSaveRays.Location = new System.Drawing.Point(32, 24);
            chkSaveRays.Name = "chkSaveRays";
            chkSaveRays.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkSaveRays.Size = new System.Drawing.Size(280, 17);
            chkSaveRays.TabIndex = 210;
            chkSaveRays.Text = "Save Rays to Database (WARNING: ~100 times slower!)";
            chkSaveRays.UseVisualStyleBackColor = false;
            // 
            // pnlSplines
            // 
            pnlSplines.BackColor = System.Drawing.Color.Transparent;
            pnlSplines.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            pnlSplines.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnlSplines.CaptionText = "Higher Order BSpline Approximation";
            pnlSplines.Controls.Add(label1);
            pnlSplines.Controls.Add(numTolerance);
            pnlSplines.Controls.Add(lblPolyLine);
            pnlSplines.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnlSplines.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            pnlSplines.Location = new System.Drawing.Point(12, 176);
            pnlSplines.MinimumSize = new System.Drawing.Size(20, 20);
            pnlSplines.Name = "pnlSplines";
            pnlSplines.Size = new System.Drawing.Size(588, 60);
            pnlSplines.TabIndex = 213;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label1.Location = new System.Drawing.Point(418, 23);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(18, 18);
            label1.TabIndex = 195;
            label1.Text = "cm";
            label1.UseCompatibleTextRendering = true;
            // 
            // numTolerance
            // 
            numTolerance.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            numTolerance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numTolerance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            numTolerance.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            numTolerance.IsInteger = false;
            numTolerance.Location = new System.Drawing.Point(320, 21);
            numTolerance.MaxValue = 50D;
            numTolerance.MinValue = 0D;
            numTolerance.Name = "numTolerance";
            numTolerance.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            numTolerance.Precision = 10;
            numTolerance.Size = new System.Drawing.Size(88, 21);
            numTolerance.StaticColor = false;
            numTolerance.TabIndex = 193;
            numTolerance.Text = "0,0001";
            numTolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numTolerance.UseMinMaxValue = false;
            numTolerance.Value = 0.0001D;
            numTolerance.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // lblPolyLine
            // 
            lblPolyLine.AutoSize = true;
            lblPolyLine.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblPolyLine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblPolyLine.Location = new System.Drawing.Point(32, 24);
            lblPolyLine.Name = "lblPolyLine";
            lblPolyLine.Size = new System.Drawing.Size(114, 18);
            lblPolyLine.TabIndex = 194;
            lblPolyLine.Text = "Line Segment Tolerance";
            lblPolyLine.UseCompatibleTextRendering = true;
            // 
            // pnlPositioning
            // 
            pnlPositioning.BackColor = System.Drawing.Color.Transparent;
            pnlPositioning.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            pnlPositioning.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnlPositioning.CaptionText = "Positioning";
            pnlPositioning.Controls.Add(optGridRandom);
            pnlPositioning.Controls.Add(optPositionGrid);
            pnlPositioning.Controls.Add(optPositionRandom);
            pnlPositioning.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnlPositioning.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            pnlPositioning.Location = new System.Drawing.Point(12, 110);
            pnlPositioning.MinimumSize = new System.Drawing.Size(20, 20);
            pnlPositioning.Name = "pnlPositioning";
            pnlPositioning.Size = new System.Drawing.Size(588, 60);
            pnlPositioning.TabIndex = 212;
            // 
            // optGridRandom
            // 
            optGridRandom.AutoSize = true;
            optGridRandom.Checked = true;
            optGridRandom.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optGridRandom.ForeColor = System.Drawing.Color.OliveDrab;
            optGridRandom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            optGridRandom.Location = new System.Drawing.Point(320, 24);
            optGridRandom.Name = "optGridRandom";
            optGridRandom.Size = new System.Drawing.Size(86, 17);
            optGridRandom.TabIndex = 210;
            optGridRandom.TabStop = true;
            optGridRandom.Text = "Grid Random";
            optGridRandom.UseVisualStyleBackColor = true;
            // 
            // optPositionGrid
            // 
            optPositionGrid.AutoSize = true;
            optPositionGrid.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optPositionGrid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            optPositionGrid.Location = new System.Drawing.Point(32, 24);
            optPositionGrid.Name = "optPositionGrid";
            optPositionGrid.Size = new System.Drawing.Size(45, 17);
            optPositionGrid.TabIndex = 209;
            optPositionGrid.Text = "Grid";
            optPositionGrid.UseVisualStyleBackColor = true;
            // 
            // optPositionRandom
            // 
            optPositionRandom.AutoSize = true;
            optPositionRandom.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optPositionRandom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            optPositionRandom.Location = new System.Drawing.Point(188, 24);
            optPositionRandom.Name = "optPositionRandom";
            optPositionRandom.Size = new System.Drawing.Size(64, 17);
            optPositionRandom.TabIndex = 208;
            optPositionRandom.Text = "Random";
            optPositionRandom.UseVisualStyleBackColor = true;
            // 
            // grpSimulationMethod
            // 
            grpSimulationMethod.BackColor = System.Drawing.Color.Transparent;
            grpSimulationMethod.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpSimulationMethod.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpSimulationMethod.CaptionText = "OpenCL Kernel Simulation Method ( B E T A )";
            grpSimulationMethod.Controls.Add(radMonteCarloWithoutAbsorbtion);
            grpSimulationMethod.Controls.Add(radReflectionOnly);
            grpSimulationMethod.Controls.Add(radTransmissionOnly);
            grpSimulationMethod.Controls.Add(radMonteCarloWithAbsorbtion);
            grpSimulationMethod.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpSimulationMethod.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            grpSimulationMethod.Location = new System.Drawing.Point(12, 12);
            grpSimulationMethod.MinimumSize = new System.Drawing.Size(20, 20);
            grpSimulationMethod.Name = "grpSimulationMethod";
            grpSimulationMethod.Size = new System.Drawing.Size(588, 92);
            grpSimulationMethod.TabIndex = 211;
            // 
            // radMonteCarloWithoutAbsorbtion
            // 
            radMonteCarloWithoutAbsorbtion.AutoSize = true;
            radMonteCarloWithoutAbsorbtion.Checked = true;
            radMonteCarloWithoutAbsorbtion.Font = new System.Drawing.Font("Calibri", 8.25F);
            radMonteCarloWithoutAbsorbtion.Location = new System.Drawing.Point(32, 56);
            radMonteCarloWithoutAbsorbtion.Name = "radMonteCarloWithoutAbsorbtion";
            radMonteCarloWithoutAbsorbtion.Size = new System.Drawing.Size(150, 17);
            radMonteCarloWithoutAbsorbtion.TabIndex = 212;
            radMonteCarloWithoutAbsorbtion.TabStop = true;
            radMonteCarloWithoutAbsorbtion.Text = "Monte Carlo without absorption";
            radMonteCarloWithoutAbsorbtion.UseVisualStyleBackColor = true;
            // 
            // radReflectionOnly
            // 
            radReflectionOnly.AutoSize = true;
            radReflectionOnly.Font = new System.Drawing.Font("Calibri", 8.25F);
            radReflectionOnly.Location = new System.Drawing.Point(320, 56);
            radReflectionOnly.Name = "radReflectionOnly";
            radReflectionOnly.Size = new System.Drawing.Size(91, 17);
            radReflectionOnly.TabIndex = 210;
            radReflectionOnly.Text = "Reflection only";
            radReflectionOnly.UseVisualStyleBackColor = true;
            // 
            // radTransmissionOnly
            // 
            radTransmissionOnly.AutoSize = true;
            radTransmissionOnly.Font = new System.Drawing.Font("Calibri", 8.25F);
            radTransmissionOnly.Location = new System.Drawing.Point(320, 24);
            radTransmissionOnly.Name = "radTransmissionOnly";
            radTransmissionOnly.Size = new System.Drawing.Size(109, 17);
            radTransmissionOnly.TabIndex = 209;
            radTransmissionOnly.Text = "Transmission only";
            radTransmissionOnly.UseVisualStyleBackColor = true;
            // 
            // radMonteCarloWithAbsorbtion
            // 
            radMonteCarloWithAbsorbtion.AutoSize = true;
            radMonteCarloWithAbsorbtion.Font = new System.Drawing.Font("Calibri", 8.25F);
            radMonteCarloWithAbsorbtion.Location = new System.Drawing.Point(32, 24);
            radMonteCarloWithAbsorbtion.Name = "radMonteCarloWithAbsorbtion";
            radMonteCarloWithAbsorbtion.Size = new System.Drawing.Size(159, 17);
            radMonteCarloWithAbsorbtion.TabIndex = 207;
            radMonteCarloWithAbsorbtion.Text = "Monte Carlo with absorption";
            radMonteCarloWithAbsorbtion.UseVisualStyleBackColor = true;
            // 
            // cmdGPU
            // 
            cmdGPU.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdGPU.Font = new System.Drawing.Font("Calibri", 7F);
            cmdGPU.ForeColor = System.Drawing.SystemColors.Control;
            cmdGPU.Image = (System.Drawing.Image)resources.GetObject("cmdGPU.Image");
            cmdGPU.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdGPU.Location = new System.Drawing.Point(359, 9);
            cmdGPU.MaximumSize = new System.Drawing.Size(80, 24);
            cmdGPU.MinimumSize = new System.Drawing.Size(80, 24);
            cmdGPU.Name = "cmdGPU";
            cmdGPU.Selected = false;
            cmdGPU.Size = new System.Drawing.Size(80, 24);
            cmdGPU.SuppressInventorSelectSetChanges = true;
            cmdGPU.TabIndex = 5;
            cmdGPU.Text = "GPU";
            cmdGPU.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cmdGPU.Click += cmdGPU_Click;
            // 
            // pnlGPU
            // 
            pnlGPU.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnlGPU.Controls.Add(grpKernel);
            pnlGPU.Controls.Add(pnlUnsupportedFaces);
            pnlGPU.Controls.Add(pnlSaveGPURays);
            pnlGPU.Controls.Add(grpSimulationMethod);
            pnlGPU.Controls.Add(pnlSplines);
            pnlGPU.Controls.Add(pnlPositioning);
            pnlGPU.ForeColor = System.Drawing.SystemColors.Control;
            pnlGPU.Location = new System.Drawing.Point(1293, 47);
            pnlGPU.Name = "pnlGPU";
            pnlGPU.Size = new System.Drawing.Size(607, 579);
            pnlGPU.TabIndex = 213;
            // 
            // grpKernel
            // 
            grpKernel.BackColor = System.Drawing.Color.Transparent;
            grpKernel.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpKernel.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpKernel.CaptionText = "OpenCL Kernel Modules";
            grpKernel.Controls.Add(radDynamicConfig);
            grpKernel.Controls.Add(radFullConfig);
            grpKernel.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            grpKernel.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            grpKernel.Location = new System.Drawing.Point(12, 501);
            grpKernel.MinimumSize = new System.Drawing.Size(20, 20);
            grpKernel.Name = "grpKernel";
            grpKernel.Size = new System.Drawing.Size(588, 60);
            grpKernel.TabIndex = 215;
            // 
            // radDynamicConfig
            // 
            radDynamicConfig.AutoSize = true;
            radDynamicConfig.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radDynamicConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radDynamicConfig.Location = new System.Drawing.Point(320, 24);
            radDynamicConfig.Name = "radDynamicConfig";
            radDynamicConfig.Size = new System.Drawing.Size(107, 17);
            radDynamicConfig.TabIndex = 215;
            radDynamicConfig.Text = "Load dynamically";
            radDynamicConfig.UseVisualStyleBackColor = true;
            // 
            // radFullConfig
            // 
            radFullConfig.AutoSize = true;
            radFullConfig.Checked = true;
            radFullConfig.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radFullConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radFullConfig.Location = new System.Drawing.Point(32, 23);
            radFullConfig.Name = "radFullConfig";
            radFullConfig.Size = new System.Drawing.Size(107, 17);
            radFullConfig.TabIndex = 214;
            radFullConfig.TabStop = true;
            radFullConfig.Text = "Load all functions";
            radFullConfig.UseVisualStyleBackColor = true;
            // 
            // pnlUnsupportedFaces
            // 
            pnlUnsupportedFaces.BackColor = System.Drawing.Color.Transparent;
            pnlUnsupportedFaces.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            pnlUnsupportedFaces.CaptionForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnlUnsupportedFaces.CaptionText = "Unsupported Face Type Approximation";
            pnlUnsupportedFaces.Controls.Add(radIgnoreUnsupportedFailed);
            pnlUnsupportedFaces.Controls.Add(radAutoApproximation);
            pnlUnsupportedFaces.Controls.Add(radShowUnsupported);
            pnlUnsupportedFaces.Controls.Add(label3);
            pnlUnsupportedFaces.Controls.Add(numPolygonTolerance);
            pnlUnsupportedFaces.Controls.Add(lblTriangleMeshTolerance);
            pnlUnsupportedFaces.ForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnlUnsupportedFaces.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            pnlUnsupportedFaces.Location = new System.Drawing.Point(12, 242);
            pnlUnsupportedFaces.MinimumSize = new System.Drawing.Size(20, 20);
            pnlUnsupportedFaces.Name = "pnlUnsupportedFaces";
            pnlUnsupportedFaces.Size = new System.Drawing.Size(588, 187);
            pnlUnsupportedFaces.TabIndex = 214;
            // 
            // radIgnoreUnsupportedFailed
            // 
            radIgnoreUnsupportedFailed.AutoSize = true;
            radIgnoreUnsupportedFailed.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radIgnoreUnsupportedFailed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radIgnoreUnsupportedFailed.Location = new System.Drawing.Point(32, 88);
            radIgnoreUnsupportedFailed.Name = "radIgnoreUnsupportedFailed";
            radIgnoreUnsupportedFailed.Size = new System.Drawing.Size(259, 17);
            radIgnoreUnsupportedFailed.TabIndex = 215;
            radIgnoreUnsupportedFailed.Text = "Ignore unsupported geometry / failed translations";
            radIgnoreUnsupportedFailed.UseVisualStyleBackColor = true;
            // 
            // radAutoApproximation
            // 
            radAutoApproximation.AutoSize = true;
            radAutoApproximation.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radAutoApproximation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radAutoApproximation.Location = new System.Drawing.Point(32, 56);
            radAutoApproximation.Name = "radAutoApproximation";
            radAutoApproximation.Size = new System.Drawing.Size(349, 17);
            radAutoApproximation.TabIndex = 211;
            radAutoApproximation.Text = "Automatically translate unsupported faces as polygon approximation";
            radAutoApproximation.UseVisualStyleBackColor = true;
            // 
            // radShowUnsupported
            // 
            radShowUnsupported.AutoSize = true;
            radShowUnsupported.Checked = true;
            radShowUnsupported.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            radShowUnsupported.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            radShowUnsupported.Location = new System.Drawing.Point(32, 24);
            radShowUnsupported.Name = "radShowUnsupported";
            radShowUnsupported.Size = new System.Drawing.Size(227, 17);
            radShowUnsupported.TabIndex = 210;
            radShowUnsupported.TabStop = true;
            radShowUnsupported.Text = "Display summary of unsupported geometry";
            radShowUnsupported.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label3.Location = new System.Drawing.Point(418, 120);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(18, 18);
            label3.TabIndex = 195;
            label3.Text = "cm";
            label3.UseCompatibleTextRendering = true;
            // 
            // numPolygonTolerance
            // 
            numPolygonTolerance.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            numPolygonTolerance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numPolygonTolerance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            numPolygonTolerance.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            numPolygonTolerance.IsInteger = false;
            numPolygonTolerance.Location = new System.Drawing.Point(320, 118);
            numPolygonTolerance.MaxValue = 50D;
            numPolygonTolerance.MinValue = 0D;
            numPolygonTolerance.Name = "numPolygonTolerance";
            numPolygonTolerance.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            numPolygonTolerance.Precision = 10;
            numPolygonTolerance.Size = new System.Drawing.Size(88, 21);
            numPolygonTolerance.StaticColor = false;
            numPolygonTolerance.TabIndex = 193;
            numPolygonTolerance.Text = "0,002";
            numPolygonTolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numPolygonTolerance.UseMinMaxValue = false;
            numPolygonTolerance.Value = 0.002D;
            numPolygonTolerance.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // lblTriangleMeshTolerance
            // 
            lblTriangleMeshTolerance.AutoSize = true;
            lblTriangleMeshTolerance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblTriangleMeshTolerance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblTriangleMeshTolerance.Location = new System.Drawing.Point(32, 120);
            lblTriangleMeshTolerance.Name = "lblTriangleMeshTolerance";
            lblTriangleMeshTolerance.Size = new System.Drawing.Size(115, 18);
            lblTriangleMeshTolerance.TabIndex = 194;
            lblTriangleMeshTolerance.Text = "Triangle mesh tolerance";
            lblTriangleMeshTolerance.UseCompatibleTextRendering = true;
            // 
            // pnlDetector
            // 
            pnlDetector.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnlDetector.Controls.Add(grpDetectorDisplayImage);
            pnlDetector.Controls.Add(grpDetectorSize);
            pnlDetector.ForeColor = System.Drawing.SystemColors.Control;
            pnlDetector.Location = new System.Drawing.Point(668, 516);
            pnlDetector.Name = "pnlDetector";
            pnlDetector.Size = new System.Drawing.Size(607, 431);
            pnlDetector.TabIndex = 215;
            pnlDetector.Visible = false;
            // 
            // grpDetectorDisplayImage
            // 
            grpDetectorDisplayImage.BackColor = System.Drawing.Color.Transparent;
            grpDetectorDisplayImage.CaptionBackColor = System.Drawing.Color.FromArgb(53, 56, 56);
            grpDetectorDisplayImage.CaptionForeColor = System.Drawing.Color.Empty;
            grpDetectorDisplayImage.CaptionText = "Detector Image Type";
            grpDetectorDisplayImage.Controls.Add(lblDetectorOverlay);
            grpDetectorDisplayImage.Controls.Add(optPlotColorimetry);
            grpDetectorDisplayImage.Controls.Add(cmbFilters);
            grpDetectorDisplayImage.Controls.Add(optPlotIlluminance);
            grpDetectorDisplayImage.Controls.Add(optPlotIrradiance);
            grpDetectorDisplayImage.ForeColor = System.Drawing.SystemColors.Control;
            grpDetectorDisplayImage.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            grpDetectorDisplayImage.Location = new System.Drawing.Point(12, 115);
            grpDetectorDisplayImage.MinimumSize = new System.Drawing.Size(20, 20);
            grpDetectorDisplayImage.Name = "grpDetectorDisplayImage";
            grpDetectorDisplayImage.Size = new System.Drawing.Size(588, 107);
            grpDetectorDisplayImage.TabIndex = 235;
            // 
            // lblDetectorOverlay
            // 
            lblDetectorOverlay.AutoSize = true;
            lblDetectorOverlay.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblDetectorOverlay.ForeColor = System.Drawing.SystemColors.Control;
            lblDetectorOverlay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblDetectorOverlay.Location = new System.Drawing.Point(32, 60);
            lblDetectorOverlay.Name = "lblDetectorOverlay";
            lblDetectorOverlay.Size = new System.Drawing.Size(70, 13);
            lblDetectorOverlay.TabIndex = 176;
            lblDetectorOverlay.Text = "Color Overlay";
            // 
            // optPlotColorimetry
            // 
            optPlotColorimetry.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            optPlotColorimetry.AutoSize = true;
            optPlotColorimetry.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            optPlotColorimetry.Checked = true;
            optPlotColorimetry.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optPlotColorimetry.ForeColor = System.Drawing.Color.DarkGray;
            optPlotColorimetry.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            optPlotColorimetry.Location = new System.Drawing.Point(32, 24);
            optPlotColorimetry.Name = "optPlotColorimetry";
            optPlotColorimetry.Size = new System.Drawing.Size(77, 17);
            optPlotColorimetry.TabIndex = 228;
            optPlotColorimetry.TabStop = true;
            optPlotColorimetry.Text = "True Colors";
            optPlotColorimetry.UseVisualStyleBackColor = true;
            optPlotColorimetry.CheckedChanged += optPlotColorimetry_CheckedChanged;
            // 
            // cmbFilters
            // 
            cmbFilters.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            cmbFilters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbFilters.Enabled = false;
            cmbFilters.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmbFilters.Font = new System.Drawing.Font("Calibri", 8.25F);
            cmbFilters.ForeColor = System.Drawing.Color.DarkGray;
            cmbFilters.FormattingEnabled = true;
            cmbFilters.Items.AddRange(new object[] { "Heatmap (256 colors)", "Heatmap (16 colors)", "Greyscale" });
            cmbFilters.Location = new System.Drawing.Point(215, 57);
            cmbFilters.Name = "cmbFilters";
            cmbFilters.Size = new System.Drawing.Size(268, 21);
            cmbFilters.TabIndex = 229;
            cmbFilters.SelectedIndexChanged += cmbFilters_SelectedIndexChanged;
            // 
            // optPlotIlluminance
            // 
            optPlotIlluminance.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            optPlotIlluminance.AutoSize = true;
            optPlotIlluminance.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            optPlotIlluminance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optPlotIlluminance.ForeColor = System.Drawing.Color.DarkGray;
            optPlotIlluminance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            optPlotIlluminance.Location = new System.Drawing.Point(215, 25);
            optPlotIlluminance.Name = "optPlotRalnedexnce";
            optPlotIlluminance.Size = new System.Drawing.Size(81, 17);
            optPlotIlluminance.TabIndex = 227;
            optPlotIlluminance.Text = "Ralnedexnce";
            optPlotIlluminance.UseVisualStyleBackColor = true;
            optPlotIlluminance.CheckedChanged += optPlotColorimetry_CheckedChanged;
            // 
            // optPlotIrradiance
            // 
            optPlotIrradiance.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            optPlotIrradiance.AutoSize = true;
            optPlotIrradiance.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            optPlotIrradiance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            optPlotIrradiance.ForeColor = System.Drawing.Color.DarkGray;
            optPlotIrradiance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            optPlotIrradiance.Location = new System.Drawing.Point(409, 25);
            optPlotIrradiance.Name = "optPlotIrradiance";
            optPlotIrradiance.Size = new System.Drawing.Size(74, 17);
            optPlotIrradiance.TabIndex = 226;
            optPlotIrradiance.Text = "Irradiance";
            optPlotIrradiance.UseVisualStyleBackColor = true;
            optPlotIrradiance.CheckedChanged += optPlotColorimetry_CheckedChanged;
            // 
            // cmdDetector
            // 
            cmdDetector.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cmdDetector.Font = new System.Drawing.Font("Calibri", 7F);
            cmdDetector.ForeColor = System.Drawing.SystemColors.Control;
            cmdDetector.Image = (System.Drawing.Image)resources.GetObject("cmdDetector.Image");
            cmdDetector.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdDetector.Location = new System.Drawing.Point(445, 9);
            cmdDetector.MaximumSize = new System.Drawing.Size(80, 24);
            cmdDetector.MinimumSize = new System.Drawing.Size(80, 24);
            cmdDetector.Name = "cmdDetector";
            cmdDetector.Selected = false;
            cmdDetector.Size = new System.Drawing.Size(80, 24);
            cmdDetector.SuppressInventorSelectSetChanges = true;
            cmdDetector.TabIndex = 6;
            cmdDetector.Text = "Detector";
            cmdDetector.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cmdDetector.Click += cmdDetector_Click;
            // 
            // frmGeneralSettings
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
            ClientSize = new System.Drawing.Size(640, 799);
            Controls.Add(cmdDetector);
            Controls.Add(pnlDetector);
            Controls.Add(pnlGPU);
            Controls.Add(cmdGPU);
            Controls.Add(pnlSimulationdefault);
            Controls.Add(cmdSimulation);
            Controls.Add(cmdAnimation);
            Controls.Add(pnlAnimation);
            Controls.Add(cmdGeneral);
            Controls.Add(cmdGUI);
            Controls.Add(pnlGUI);
            Controls.Add(pnlGeneral);
            Controls.Add(chkLogExceptions);
            Controls.Add(lblGpuBackend);
            Controls.Add(optBackendOpenCL);
            Controls.Add(optBackendCUDA);
            Controls.Add(chkUseRemoteServer);
            Controls.Add(lblRemoteServerUrl);
            Controls.Add(txtRemoteServerUrl);
            Controls.Add(lblRemoteApiKey);
            Controls.Add(txtRemoteApiKey);
            Controls.Add(lblRemoteTlsThumbprint);
            Controls.Add(txtRemoteTlsThumbprint);
            Controls.Add(cmdReset);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            ForeColor = System.Drawing.SystemColors.Control;
            MinimumSize = new System.Drawing.Size(656, 730);
            Name = "frmGeneralSettings";
            Opacity = 0.9999999999999999D;
            ShowIcon = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "LambdaSpect Settings";
            Shown += frmGeneralSettings_Shown;
            pnlAnimation.ResumeLayout(false);
            grpViews.ResumeLayout(false);
            grpViews.PerformLayout();
            grpSerialSim.ResumeLayout(false);
            grpFrame.ResumeLayout(false);
            grpFrame.PerformLayout();
            pnlGUI.ResumeLayout(false);
            grpOpenOnSelect.ResumeLayout(false);
            grpOpenOnSelect.PerformLayout();
            grpApplication.ResumeLayout(false);
            grpApplication.PerformLayout();
            pnlDarkLight.ResumeLayout(false);
            pnlDarkLight.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            grpUnitOfMeasure.ResumeLayout(false);
            grpUnitOfMeasure.PerformLayout();
            pnlGeneral.ResumeLayout(false);
            grpInventorObjects.ResumeLayout(false);
            grpInventorObjects.PerformLayout();
            grpLsComponentsSavePath.ResumeLayout(false);
            grpLsComponentsSavePath.PerformLayout();
            grpGlass.ResumeLayout(false);
            grpGlass.PerformLayout();
            grpOnCollision.ResumeLayout(false);
            grpOnCollision.PerformLayout();
            grpLightSim.ResumeLayout(false);
            grpLightSim.PerformLayout();
            grpDetectorSize.ResumeLayout(false);
            grpDetectorSize.PerformLayout();
            pnlSimulationdefault.ResumeLayout(false);
            grpSunLightSource.ResumeLayout(false);
            grpSunLightSource.PerformLayout();
            pnlSunTargetOptions.ResumeLayout(false);
            pnlSunTargetOptions.PerformLayout();
            grpRichSpectrumHandling.ResumeLayout(false);
            grpRichSpectrumHandling.PerformLayout();
            grpRaysLiveSpan.ResumeLayout(false);
            grpRaysLiveSpan.PerformLayout();
            grpDebugging.ResumeLayout(false);
            grpDebugging.PerformLayout();
            pnlSaveGPURays.ResumeLayout(false);
            pnlSaveGPURays.PerformLayout();
            pnlSplines.ResumeLayout(false);
            pnlSplines.PerformLayout();
            pnlPositioning.ResumeLayout(false);
            pnlPositioning.PerformLayout();
            grpSimulationMethod.ResumeLayout(false);
            grpSimulationMethod.PerformLayout();
            pnlGPU.ResumeLayout(false);
            grpKernel.ResumeLayout(false);
            grpKernel.PerformLayout();
            pnlUnsupportedFaces.ResumeLayout(false);
            pnlUnsupportedFaces.PerformLayout();
            pnlDetector.ResumeLayout(false);
            grpDetectorDisplayImage.ResumeLayout(false);
            grpDetectorDisplayImage.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
