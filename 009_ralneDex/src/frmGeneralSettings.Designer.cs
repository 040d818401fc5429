using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

namespace ralneDex
{

    public partial class frmGeneralSettings : FX64_Controls.FX64_WindowsForm, ElnoNo.FX64_ILocalizable, FX64_InventorObjects.FX64_IFormWithSettings
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGeneralSettings));
            this.pnlAnimation = new System.Windows.Forms.Panel();
            this.grpViews = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.chkIsoBottomLeft = new FX64_Controls.FX64_CheckBox();
            this.chkIsoTopLeft = new FX64_Controls.FX64_CheckBox();
            this.chkIsoBottomRight = new FX64_Controls.FX64_CheckBox();
            this.chkIsoTopRight = new FX64_Controls.FX64_CheckBox();
            this.chkBottom = new FX64_Controls.FX64_CheckBox();
            this.chkBack = new FX64_Controls.FX64_CheckBox();
            this.chkRight = new FX64_Controls.FX64_CheckBox();
            this.chkTop = new FX64_Controls.FX64_CheckBox();
            this.chkFront = new FX64_Controls.FX64_CheckBox();
            this.chkLeft = new FX64_Controls.FX64_CheckBox();
            this.grpSerialSim = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.chkDetectorNames = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.grpFrame = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.chkRewind = new FX64_Controls.FX64_CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblFrameSize = new System.Windows.Forms.Label();
            this.txtSizeX = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.txtSizeY = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.pnlGUI = new System.Windows.Forms.Panel();
            this.grpOpenOnSelect = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.radInventorSelection = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.radBrowserSelection = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.grpApplication = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.labHighlightColor = new ralneDex.FX64_Controls.FX64_StaticColorLabel();
            this.lblColor = new System.Windows.Forms.Label();
            this.pnlDarkLight = new System.Windows.Forms.Panel();
            this.radLight = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.radDark = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radTransparent = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.radOpaque = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.lblBackStyle = new System.Windows.Forms.Label();
            this.lblBackColor = new System.Windows.Forms.Label();
            this.grpUnitOfMeasure = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.cmbLengthUnits = new ralneDex.FX64_Controls.FX64_ComboBox(this.components);
            this.lblLengthUnit = new System.Windows.Forms.Label();
            this.pnlGeneral = new System.Windows.Forms.Panel();
            this.grpInventorObjects = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.chkCoatingRenderstyles = new FX64_Controls.FX64_CheckBox();
            this.chkLighting = new FX64_Controls.FX64_CheckBox();
            this.grpLsComponentsSavePath = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.radUserPick = new FX64_Controls.FX64_RadioButton();
            this.radDefaultPath = new FX64_Controls.FX64_RadioButton();
            this.grpGlass = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.cmbLSGlass = new ralneDex.FX64_Controls.FX64_ComboBox(this.components);
            this.chkGlassTreatment = new FX64_Controls.FX64_CheckBox();
            this.grpOnCollision = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.radThrough = new FX64_Controls.FX64_RadioButton();
            this.radEndRay = new FX64_Controls.FX64_RadioButton();
            this.radPickFace = new FX64_Controls.FX64_RadioButton();
            this.grpLightSim = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.chkIgnoreInvisible = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.chkIgnoreDisabled = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.grpDetectorSize = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.radFixedSize = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.numFixedSize = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.radPixelSize = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.labPixel = new System.Windows.Forms.Label();
            this.labMillimeter = new System.Windows.Forms.Label();
            this.numDetectorResolution = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.cmdAnimation = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdGeneral = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdGUI = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.chkLogExceptions = new FX64_Controls.FX64_CheckBox();
            this.cmdReset = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdOK = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdCancel = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdSimulation = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.pnlSimulationdefault = new System.Windows.Forms.Panel();
            this.grpSunLightSource = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.pnlSunTargetOptions = new System.Windows.Forms.Panel();
            this.radSunTargetMaterial = new System.Windows.Forms.RadioButton();
            this.radSunTargetCoating = new System.Windows.Forms.RadioButton();
            this.radSunTargetBoth = new System.Windows.Forms.RadioButton();
            this.radSunOpticalItems = new System.Windows.Forms.RadioButton();
            this.radSunFullAssembly = new System.Windows.Forms.RadioButton();
            this.grpRichSpectrumHandling = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.chkFakeColorDispersion = new FX64_Controls.FX64_CheckBox();
            this.radSplitPolychromaticSpectrums = new System.Windows.Forms.RadioButton();
            this.labWavelengthOfPolychromaticSpectrum = new System.Windows.Forms.Label();
            this.numWavelengthOfPolychromaticSpectrum = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.radTreatRichSpectrumAsOneWavelength = new System.Windows.Forms.RadioButton();
            this.grpRaysLiveSpan = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.lblMax = new System.Windows.Forms.Label();
            this.txtIterations = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblMinIntensity = new System.Windows.Forms.Label();
            this.txtIntensityThreshold = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblTIR = new System.Windows.Forms.Label();
            this.txtTIRCap = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.grpDebugging = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.numLambdaSpectRays = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.chkLightOn = new FX64_Controls.FX64_CheckBox();
            this.labPercentOfTotalRays = new System.Windows.Forms.Label();
            this.chkShowVoidRays = new FX64_Controls.FX64_CheckBox();
            this.txtBeamLength = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.chkSplitRays = new FX64_Controls.FX64_CheckBox();
            this.labBeamLength = new System.Windows.Forms.Label();
            this.pnlSaveGPURays = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.chkEnableGPUDebug = new FX64_Controls.FX64_CheckBox();
            this.chkSaveRays = new FX64_Controls.FX64_CheckBox();
            this.pnlSplines = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numTolerance = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblPolyLine = new System.Windows.Forms.Label();
            this.pnlPositioning = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.optGridRandom = new FX64_Controls.FX64_RadioButton();
            this.optPositionGrid = new FX64_Controls.FX64_RadioButton();
            this.optPositionRandom = new FX64_Controls.FX64_RadioButton();
            this.grpSimulationMethod = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.radMonteCarloWithoutAbsorbtion = new System.Windows.Forms.RadioButton();
            this.radReflectionOnly = new System.Windows.Forms.RadioButton();
            this.radTransmissionOnly = new System.Windows.Forms.RadioButton();
            this.radMonteCarloWithAbsorbtion = new System.Windows.Forms.RadioButton();
            this.cmdGPU = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.pnlGPU = new System.Windows.Forms.Panel();
            this.grpKernel = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.radDynamicConfig = new FX64_Controls.FX64_RadioButton();
            this.radFullConfig = new FX64_Controls.FX64_RadioButton();
            this.pnlUnsupportedFaces = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.radIgnoreUnsupportedFailed = new FX64_Controls.FX64_RadioButton();
            this.lblPolygons = new System.Windows.Forms.Label();
            this.numPolygonCount = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.chkPolygonCountWarning = new FX64_Controls.FX64_CheckBox();
            this.radAutoApproximation = new FX64_Controls.FX64_RadioButton();
            this.radShowUnsupported = new FX64_Controls.FX64_RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.numPolygonTolerance = new ralneDex.FX64_Controls.FX64_NumericBox();
            this.lblTriangleMeshTolerance = new System.Windows.Forms.Label();
            this.pnlDetector = new System.Windows.Forms.Panel();
            this.grpDetectorDisplayImage = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.lblDetectorOverlay = new System.Windows.Forms.Label();
            this.optPlotColorimetry = new FX64_Detector.FX64_RadioButton();
            this.cmbFilters = new System.Windows.Forms.ComboBox();
            this.optPlotIlluminance = new FX64_Detector.FX64_RadioButton();
            this.optPlotIrradiance = new FX64_Detector.FX64_RadioButton();
            this.cmdDetector = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.pnlAnimation.SuspendLayout();
            this.grpViews.SuspendLayout();
            this.grpSerialSim.SuspendLayout();
            this.grpFrame.SuspendLayout();
            this.pnlGUI.SuspendLayout();
            this.grpOpenOnSelect.SuspendLayout();
            this.grpApplication.SuspendLayout();
            this.pnlDarkLight.SuspendLayout();
            this.panel1.SuspendLayout();
            this.grpUnitOfMeasure.SuspendLayout();
            this.pnlGeneral.SuspendLayout();
            this.grpInventorObjects.SuspendLayout();
            this.grpLsComponentsSavePath.SuspendLayout();
            this.grpGlass.SuspendLayout();
            this.grpOnCollision.SuspendLayout();
            this.grpLightSim.SuspendLayout();
            this.grpDetectorSize.SuspendLayout();
            this.pnlSimulationdefault.SuspendLayout();
            this.grpSunLightSource.SuspendLayout();
            this.pnlSunTargetOptions.SuspendLayout();
            this.grpRichSpectrumHandling.SuspendLayout();
            this.grpRaysLiveSpan.SuspendLayout();
            this.grpDebugging.SuspendLayout();
            this.pnlSaveGPURays.SuspendLayout();
            this.pnlSplines.SuspendLayout();
            this.pnlPositioning.SuspendLayout();
            this.grpSimulationMethod.SuspendLayout();
            this.pnlGPU.SuspendLayout();
            this.grpKernel.SuspendLayout();
            this.pnlUnsupportedFaces.SuspendLayout();
            this.pnlDetector.SuspendLayout();
            this.grpDetectorDisplayImage.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlAnimation
            // 
            this.pnlAnimation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAnimation.Controls.Add(this.grpViews);
            this.pnlAnimation.Controls.Add(this.grpSerialSim);
            this.pnlAnimation.Controls.Add(this.grpFrame);
            this.pnlAnimation.ForeColor = System.Drawing.SystemColors.Control;
            this.pnlAnimation.Location = new System.Drawing.Point(1293, 633);
            this.pnlAnimation.Name = "pnlAnimation";
            this.pnlAnimation.Size = new System.Drawing.Size(607, 552);
            this.pnlAnimation.TabIndex = 196;
            // 
            // grpViews
            // 
            this.grpViews.BackColor = System.Drawing.Color.Transparent;
            this.grpViews.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpViews.CaptionForeColor = System.Drawing.SystemColors.Control;
            this.grpViews.CaptionText = "Additional Views";
            this.grpViews.Controls.Add(this.chkIsoBottomLeft);
            this.grpViews.Controls.Add(this.chkIsoTopLeft);
            this.grpViews.Controls.Add(this.chkIsoBottomRight);
            this.grpViews.Controls.Add(this.chkIsoTopRight);
            this.grpViews.Controls.Add(this.chkBottom);
            this.grpViews.Controls.Add(this.chkBack);
            this.grpViews.Controls.Add(this.chkRight);
            this.grpViews.Controls.Add(this.chkTop);
            this.grpViews.Controls.Add(this.chkFront);
            this.grpViews.Controls.Add(this.chkLeft);
            this.grpViews.ForeColor = System.Drawing.Color.Gray;
            this.grpViews.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpViews.Location = new System.Drawing.Point(12, 78);
            this.grpViews.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpViews.Name = "grpViews";
            this.grpViews.Size = new System.Drawing.Size(588, 177);
            this.grpViews.TabIndex = 176;
            // 
            // chkIsoBottomLeft
            // 
            this.chkIsoBottomLeft.AutoSize = true;
            this.chkIsoBottomLeft.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkIsoBottomLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkIsoBottomLeft.Location = new System.Drawing.Point(288, 144);
            this.chkIsoBottomLeft.Name = "chkIsoBottomLeft";
            this.chkIsoBottomLeft.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkIsoBottomLeft.Size = new System.Drawing.Size(97, 17);
            this.chkIsoBottomLeft.TabIndex = 155;
            this.chkIsoBottomLeft.Text = "Iso Bottom-Left";
            this.chkIsoBottomLeft.UseVisualStyleBackColor = false;
            // 
            // chkIsoTopLeft
            // 
            this.chkIsoTopLeft.AutoSize = true;
            this.chkIsoTopLeft.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkIsoTopLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkIsoTopLeft.Location = new System.Drawing.Point(288, 114);
            this.chkIsoTopLeft.Name = "chkIsoTopLeft";
            this.chkIsoTopLeft.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkIsoTopLeft.Size = new System.Drawing.Size(79, 17);
            this.chkIsoTopLeft.TabIndex = 154;
            this.chkIsoTopLeft.Text = "Iso Top-Left";
            this.chkIsoTopLeft.UseVisualStyleBackColor = false;
            // 
            // chkIsoBottomRight
            // 
            this.chkIsoBottomRight.AutoSize = true;
            this.chkIsoBottomRight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkIsoBottomRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkIsoBottomRight.Location = new System.Drawing.Point(32, 144);
            this.chkIsoBottomRight.Name = "chkIsoBottomRight";
            this.chkIsoBottomRight.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkIsoBottomRight.Size = new System.Drawing.Size(103, 17);
            this.chkIsoBottomRight.TabIndex = 153;
            this.chkIsoBottomRight.Text = "Iso Bottom-Right";
            this.chkIsoBottomRight.UseVisualStyleBackColor = false;
            // 
            // chkIsoTopRight
            // 
            this.chkIsoTopRight.AutoSize = true;
            this.chkIsoTopRight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkIsoTopRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkIsoTopRight.Location = new System.Drawing.Point(32, 114);
            this.chkIsoTopRight.Name = "chkIsoTopRight";
            this.chkIsoTopRight.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkIsoTopRight.Size = new System.Drawing.Size(85, 17);
            this.chkIsoTopRight.TabIndex = 152;
            this.chkIsoTopRight.Text = "Iso Top-Right";
            this.chkIsoTopRight.UseVisualStyleBackColor = false;
            // 
            // chkBottom
            // 
            this.chkBottom.AutoSize = true;
            this.chkBottom.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBottom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkBottom.Location = new System.Drawing.Point(288, 24);
            this.chkBottom.Name = "chkBottom";
            this.chkBottom.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkBottom.Size = new System.Drawing.Size(60, 17);
            this.chkBottom.TabIndex = 149;
            this.chkBottom.Text = "Bottom";
            this.chkBottom.UseVisualStyleBackColor = false;
            // 
            // chkBack
            // 
            this.chkBack.AutoSize = true;
            this.chkBack.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBack.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkBack.Location = new System.Drawing.Point(288, 84);
            this.chkBack.Name = "chkBack";
            this.chkBack.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkBack.Size = new System.Drawing.Size(48, 17);
            this.chkBack.TabIndex = 151;
            this.chkBack.Text = "Back";
            this.chkBack.UseVisualStyleBackColor = false;
            // 
            // chkRight
            // 
            this.chkRight.AutoSize = true;
            this.chkRight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkRight.Location = new System.Drawing.Point(32, 54);
            this.chkRight.Name = "chkRight";
            this.chkRight.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRight.Size = new System.Drawing.Size(50, 17);
            this.chkRight.TabIndex = 150;
            this.chkRight.Text = "Right";
            this.chkRight.UseVisualStyleBackColor = false;
            // 
            // chkTop
            // 
            this.chkTop.AutoSize = true;
            this.chkTop.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkTop.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkTop.Location = new System.Drawing.Point(32, 24);
            this.chkTop.Name = "chkTop";
            this.chkTop.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkTop.Size = new System.Drawing.Size(42, 17);
            this.chkTop.TabIndex = 146;
            this.chkTop.Text = "Top";
            this.chkTop.UseVisualStyleBackColor = false;
            // 
            // chkFront
            // 
            this.chkFront.AutoSize = true;
            this.chkFront.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkFront.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkFront.Location = new System.Drawing.Point(32, 84);
            this.chkFront.Name = "chkFront";
            this.chkFront.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkFront.Size = new System.Drawing.Size(51, 17);
            this.chkFront.TabIndex = 148;
            this.chkFront.Text = "Front";
            this.chkFront.UseVisualStyleBackColor = false;
            // 
            // chkLeft
            // 
            this.chkLeft.AutoSize = true;
            this.chkLeft.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkLeft.Location = new System.Drawing.Point(288, 54);
            this.chkLeft.Name = "chkLeft";
            this.chkLeft.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkLeft.Size = new System.Drawing.Size(44, 17);
            this.chkLeft.TabIndex = 147;
            this.chkLeft.Text = "Left";
            this.chkLeft.UseVisualStyleBackColor = false;
            // 
            // grpSerialSim
            // 
            this.grpSerialSim.BackColor = System.Drawing.Color.Transparent;
            this.grpSerialSim.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpSerialSim.CaptionForeColor = System.Drawing.SystemColors.Control;
            this.grpSerialSim.CaptionText = "Serial Simulation  OPTION IS CURRENTLY NOT SUPPORTED AND SET TO INVISIBLE";
            this.grpSerialSim.Controls.Add(this.chkDetectorNames);
            this.grpSerialSim.ForeColor = System.Drawing.Color.Gray;
            this.grpSerialSim.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpSerialSim.Location = new System.Drawing.Point(12, 261);
            this.grpSerialSim.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpSerialSim.Name = "grpSerialSim";
            this.grpSerialSim.Size = new System.Drawing.Size(588, 60);
            this.grpSerialSim.TabIndex = 177;
            this.grpSerialSim.Visible = false;
            // 
            // chkDetectorNames
            // 
            this.chkDetectorNames.Checked = true;
            this.chkDetectorNames.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDetectorNames.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDetectorNames.ForeColor = System.Drawing.Color.LightGray;
            this.chkDetectorNames.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkDetectorNames.Location = new System.Drawing.Point(32, 24);
            this.chkDetectorNames.Name = "chkDetectorNames";
            this.chkDetectorNames.Size = new System.Drawing.Size(310, 24);
            this.chkDetectorNames.TabIndex = 219;
            this.chkDetectorNames.Text = "include detector name and value in detector screenshots";
            this.chkDetectorNames.UseVisualStyleBackColor = true;
            // 
            // grpFrame
            // 
            this.grpFrame.BackColor = System.Drawing.Color.Transparent;
            this.grpFrame.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpFrame.CaptionForeColor = System.Drawing.SystemColors.Control;
            this.grpFrame.CaptionText = "Frames";
            this.grpFrame.Controls.Add(this.chkRewind);
            this.grpFrame.Controls.Add(this.label2);
            this.grpFrame.Controls.Add(this.lblFrameSize);
            this.grpFrame.Controls.Add(this.txtSizeX);
            this.grpFrame.Controls.Add(this.txtSizeY);
            this.grpFrame.ForeColor = System.Drawing.Color.Gray;
            this.grpFrame.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpFrame.Location = new System.Drawing.Point(12, 12);
            this.grpFrame.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpFrame.Name = "grpFrame";
            this.grpFrame.Size = new System.Drawing.Size(588, 60);
            this.grpFrame.TabIndex = 175;
            // 
            // chkRewind
            // 
            this.chkRewind.AutoSize = true;
            this.chkRewind.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRewind.ForeColor = System.Drawing.Color.Red;
            this.chkRewind.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkRewind.Location = new System.Drawing.Point(288, 24);
            this.chkRewind.Name = "chkRewind";
            this.chkRewind.Size = new System.Drawing.Size(109, 17);
            this.chkRewind.TabIndex = 219;
            this.chkRewind.Text = "Forward + Rewind";
            this.chkRewind.UseVisualStyleBackColor = true;
            this.chkRewind.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.Control;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(186, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(9, 18);
            this.label2.TabIndex = 184;
            this.label2.Text = "x";
            this.label2.UseCompatibleTextRendering = true;
            // 
            // lblFrameSize
            // 
            this.lblFrameSize.AutoSize = true;
            this.lblFrameSize.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFrameSize.ForeColor = System.Drawing.SystemColors.Control;
            this.lblFrameSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblFrameSize.Location = new System.Drawing.Point(32, 24);
            this.lblFrameSize.Name = "lblFrameSize";
            this.lblFrameSize.Size = new System.Drawing.Size(54, 18);
            this.lblFrameSize.TabIndex = 183;
            this.lblFrameSize.Text = "Frame Size";
            this.lblFrameSize.UseCompatibleTextRendering = true;
            // 
            // txtSizeX
            // 
            this.txtSizeX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtSizeX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSizeX.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSizeX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtSizeX.IsInteger = true;
            this.txtSizeX.Location = new System.Drawing.Point(119, 22);
            this.txtSizeX.MaxValue = 0D;
            this.txtSizeX.MinValue = 0D;
            this.txtSizeX.Name = "txtSizeX";
            this.txtSizeX.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtSizeX.Precision = ((byte)(12));
            this.txtSizeX.Size = new System.Drawing.Size(60, 21);
            this.txtSizeX.StaticColor = false;
            this.txtSizeX.TabIndex = 181;
            this.txtSizeX.Text = "1280";
            this.txtSizeX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtSizeX.UseMinMaxValue = false;
            this.txtSizeX.Value = 1280D;
            this.txtSizeX.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // txtSizeY
            // 
            this.txtSizeY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtSizeY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSizeY.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSizeY.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtSizeY.IsInteger = true;
            this.txtSizeY.Location = new System.Drawing.Point(210, 22);
            this.txtSizeY.MaxValue = 0D;
            this.txtSizeY.MinValue = 0D;
            this.txtSizeY.Name = "txtSizeY";
            this.txtSizeY.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtSizeY.Precision = ((byte)(12));
            this.txtSizeY.Size = new System.Drawing.Size(60, 21);
            this.txtSizeY.StaticColor = false;
            this.txtSizeY.TabIndex = 182;
            this.txtSizeY.Text = "720";
            this.txtSizeY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtSizeY.UseMinMaxValue = false;
            this.txtSizeY.Value = 720D;
            this.txtSizeY.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // pnlGUI
            // 
            this.pnlGUI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlGUI.Controls.Add(this.grpOpenOnSelect);
            this.pnlGUI.Controls.Add(this.grpApplication);
            this.pnlGUI.ForeColor = System.Drawing.SystemColors.Control;
            this.pnlGUI.Location = new System.Drawing.Point(668, 46);
            this.pnlGUI.Name = "pnlGUI";
            this.pnlGUI.Size = new System.Drawing.Size(607, 431);
            this.pnlGUI.TabIndex = 186;
            this.pnlGUI.Visible = false;
            // 
            // grpOpenOnSelect
            // 
            this.grpOpenOnSelect.BackColor = System.Drawing.Color.Transparent;
            this.grpOpenOnSelect.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpOpenOnSelect.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpOpenOnSelect.CaptionText = "Show LambdaSpect Dialogs for:";
            this.grpOpenOnSelect.Controls.Add(this.radInventorSelection);
            this.grpOpenOnSelect.Controls.Add(this.radBrowserSelection);
            this.grpOpenOnSelect.ForeColor = System.Drawing.SystemColors.Control;
            this.grpOpenOnSelect.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpOpenOnSelect.Location = new System.Drawing.Point(12, 143);
            this.grpOpenOnSelect.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpOpenOnSelect.Name = "grpOpenOnSelect";
            this.grpOpenOnSelect.Size = new System.Drawing.Size(588, 60);
            this.grpOpenOnSelect.TabIndex = 158;
            // 
            // radInventorSelection
            // 
            this.radInventorSelection.AutoSize = true;
            this.radInventorSelection.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radInventorSelection.ForeColor = System.Drawing.SystemColors.Control;
            this.radInventorSelection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radInventorSelection.Location = new System.Drawing.Point(234, 24);
            this.radInventorSelection.Name = "radInventorSelection";
            this.radInventorSelection.Size = new System.Drawing.Size(164, 17);
            this.radInventorSelection.TabIndex = 170;
            this.radInventorSelection.Text = "Selected Inventor Occurrence";
            this.radInventorSelection.UseVisualStyleBackColor = true;
            // 
            // radBrowserSelection
            // 
            this.radBrowserSelection.AutoSize = true;
            this.radBrowserSelection.Checked = true;
            this.radBrowserSelection.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radBrowserSelection.ForeColor = System.Drawing.SystemColors.Control;
            this.radBrowserSelection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radBrowserSelection.Location = new System.Drawing.Point(32, 24);
            this.radBrowserSelection.Name = "radBrowserSelection";
            this.radBrowserSelection.Size = new System.Drawing.Size(131, 17);
            this.radBrowserSelection.TabIndex = 169;
            this.radBrowserSelection.TabStop = true;
            this.radBrowserSelection.Text = "Selected Browser Item";
            this.radBrowserSelection.UseVisualStyleBackColor = true;
            // 
            // grpApplication
            // 
            this.grpApplication.BackColor = System.Drawing.Color.Transparent;
            this.grpApplication.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpApplication.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpApplication.CaptionText = "Color settings";
            this.grpApplication.Controls.Add(this.labHighlightColor);
            this.grpApplication.Controls.Add(this.lblColor);
            this.grpApplication.Controls.Add(this.pnlDarkLight);
            this.grpApplication.Controls.Add(this.panel1);
            this.grpApplication.Controls.Add(this.lblBackStyle);
            this.grpApplication.Controls.Add(this.lblBackColor);
            this.grpApplication.ForeColor = System.Drawing.SystemColors.Control;
            this.grpApplication.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpApplication.Location = new System.Drawing.Point(12, 12);
            this.grpApplication.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpApplication.Name = "grpApplication";
            this.grpApplication.Size = new System.Drawing.Size(588, 125);
            this.grpApplication.TabIndex = 157;
            // 
            // labHighlightColor
            // 
            this.labHighlightColor.BackColor = System.Drawing.Color.White;
            this.labHighlightColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labHighlightColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F);
            this.labHighlightColor.ForeColor = System.Drawing.SystemColors.Control;
            this.labHighlightColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labHighlightColor.Location = new System.Drawing.Point(239, 88);
            this.labHighlightColor.Name = "labHighlightColor";
            this.labHighlightColor.Size = new System.Drawing.Size(16, 16);
            this.labHighlightColor.StaticColor = true;
            this.labHighlightColor.TabIndex = 174;
            this.labHighlightColor.Click += new System.EventHandler(this.labHighlightColor_Click);
            // 
            // lblColor
            // 
            this.lblColor.AutoSize = true;
            this.lblColor.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblColor.ForeColor = System.Drawing.SystemColors.Control;
            this.lblColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblColor.Location = new System.Drawing.Point(32, 88);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(106, 13);
            this.lblColor.TabIndex = 175;
            this.lblColor.Text = "Highlight Color (Rays)";
            // 
            // pnlDarkLight
            // 
            this.pnlDarkLight.Controls.Add(this.radLight);
            this.pnlDarkLight.Controls.Add(this.radDark);
            this.pnlDarkLight.Location = new System.Drawing.Point(221, 20);
            this.pnlDarkLight.Name = "pnlDarkLight";
            this.pnlDarkLight.Size = new System.Drawing.Size(320, 32);
            this.pnlDarkLight.TabIndex = 173;
            // 
            // radLight
            // 
            this.radLight.AutoSize = true;
            this.radLight.Checked = true;
            this.radLight.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radLight.ForeColor = System.Drawing.SystemColors.Control;
            this.radLight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radLight.Location = new System.Drawing.Point(120, 4);
            this.radLight.Name = "radLight";
            this.radLight.Size = new System.Drawing.Size(48, 17);
            this.radLight.TabIndex = 168;
            this.radLight.TabStop = true;
            this.radLight.Text = "Light";
            this.radLight.UseVisualStyleBackColor = true;
            this.radLight.CheckedChanged += new System.EventHandler(this.radBackColorChanged);
            // 
            // radDark
            // 
            this.radDark.AutoSize = true;
            this.radDark.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radDark.ForeColor = System.Drawing.SystemColors.Control;
            this.radDark.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radDark.Location = new System.Drawing.Point(16, 4);
            this.radDark.Name = "radDark";
            this.radDark.Size = new System.Drawing.Size(47, 17);
            this.radDark.TabIndex = 166;
            this.radDark.Text = "Dark";
            this.radDark.UseVisualStyleBackColor = true;
            this.radDark.CheckedChanged += new System.EventHandler(this.radBackColorChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radTransparent);
            this.panel1.Controls.Add(this.radOpaque);
            this.panel1.Location = new System.Drawing.Point(221, 52);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 32);
            this.panel1.TabIndex = 172;
            // 
            // radTransparent
            // 
            this.radTransparent.AutoSize = true;
            this.radTransparent.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radTransparent.ForeColor = System.Drawing.SystemColors.Control;
            this.radTransparent.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radTransparent.Location = new System.Drawing.Point(120, 4);
            this.radTransparent.Name = "radTransparent";
            this.radTransparent.Size = new System.Drawing.Size(82, 17);
            this.radTransparent.TabIndex = 171;
            this.radTransparent.Text = "transparent";
            this.radTransparent.UseVisualStyleBackColor = true;
            this.radTransparent.CheckedChanged += new System.EventHandler(this.radBackStyleChanged);
            // 
            // radOpaque
            // 
            this.radOpaque.AutoSize = true;
            this.radOpaque.Checked = true;
            this.radOpaque.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radOpaque.ForeColor = System.Drawing.SystemColors.Control;
            this.radOpaque.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radOpaque.Location = new System.Drawing.Point(16, 4);
            this.radOpaque.Name = "radOpaque";
            this.radOpaque.Size = new System.Drawing.Size(59, 17);
            this.radOpaque.TabIndex = 170;
            this.radOpaque.TabStop = true;
            this.radOpaque.Text = "default";
            this.radOpaque.UseVisualStyleBackColor = true;
            this.radOpaque.CheckedChanged += new System.EventHandler(this.radBackStyleChanged);
            // 
            // lblBackStyle
            // 
            this.lblBackStyle.AutoSize = true;
            this.lblBackStyle.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBackStyle.ForeColor = System.Drawing.SystemColors.Control;
            this.lblBackStyle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBackStyle.Location = new System.Drawing.Point(32, 56);
            this.lblBackStyle.Name = "lblBackStyle";
            this.lblBackStyle.Size = new System.Drawing.Size(87, 13);
            this.lblBackStyle.TabIndex = 169;
            this.lblBackStyle.Text = "Background Style";
            // 
            // lblBackColor
            // 
            this.lblBackColor.AutoSize = true;
            this.lblBackColor.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBackColor.ForeColor = System.Drawing.SystemColors.Control;
            this.lblBackColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBackColor.Location = new System.Drawing.Point(32, 24);
            this.lblBackColor.Name = "lblBackColor";
            this.lblBackColor.Size = new System.Drawing.Size(53, 13);
            this.lblBackColor.TabIndex = 167;
            this.lblBackColor.Text = "Backcolor";
            // 
            // grpUnitOfMeasure
            // 
            this.grpUnitOfMeasure.BackColor = System.Drawing.Color.Transparent;
            this.grpUnitOfMeasure.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpUnitOfMeasure.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpUnitOfMeasure.CaptionText = "Default Unit of Measure";
            this.grpUnitOfMeasure.Controls.Add(this.cmbLengthUnits);
            this.grpUnitOfMeasure.Controls.Add(this.lblLengthUnit);
            this.grpUnitOfMeasure.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpUnitOfMeasure.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.grpUnitOfMeasure.Location = new System.Drawing.Point(12, 370);
            this.grpUnitOfMeasure.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpUnitOfMeasure.Name = "grpUnitOfMeasure";
            this.grpUnitOfMeasure.Size = new System.Drawing.Size(588, 60);
            this.grpUnitOfMeasure.TabIndex = 214;
            // 
            // cmbLengthUnits
            // 
            this.cmbLengthUnits.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.cmbLengthUnits.DropDownHeight = 200;
            this.cmbLengthUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLengthUnits.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbLengthUnits.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbLengthUnits.ForeColor = System.Drawing.SystemColors.Control;
            this.cmbLengthUnits.FormattingEnabled = true;
            this.cmbLengthUnits.IntegralHeight = false;
            this.cmbLengthUnits.Location = new System.Drawing.Point(234, 22);
            this.cmbLengthUnits.MaxDropDownItems = 30;
            this.cmbLengthUnits.Name = "cmbLengthUnits";
            this.cmbLengthUnits.Size = new System.Drawing.Size(238, 21);
            this.cmbLengthUnits.TabIndex = 195;
            this.cmbLengthUnits.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.cmbLengthUnits_Format);
            // 
            // lblLengthUnit
            // 
            this.lblLengthUnit.AutoSize = true;
            this.lblLengthUnit.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLengthUnit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLengthUnit.Location = new System.Drawing.Point(33, 24);
            this.lblLengthUnit.Name = "lblLengthUnit";
            this.lblLengthUnit.Size = new System.Drawing.Size(97, 18);
            this.lblLengthUnit.TabIndex = 194;
            this.lblLengthUnit.Text = "Default Length Unit:";
            this.lblLengthUnit.UseCompatibleTextRendering = true;
            // 
            // pnlGeneral
            // 
            this.pnlGeneral.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlGeneral.Controls.Add(this.grpUnitOfMeasure);
            this.pnlGeneral.Controls.Add(this.grpInventorObjects);
            this.pnlGeneral.Controls.Add(this.grpLsComponentsSavePath);
            this.pnlGeneral.Controls.Add(this.grpGlass);
            this.pnlGeneral.Controls.Add(this.grpOnCollision);
            this.pnlGeneral.Controls.Add(this.grpLightSim);
            this.pnlGeneral.ForeColor = System.Drawing.SystemColors.Control;
            this.pnlGeneral.Location = new System.Drawing.Point(12, 47);
            this.pnlGeneral.Name = "pnlGeneral";
            this.pnlGeneral.Size = new System.Drawing.Size(607, 543);
            this.pnlGeneral.TabIndex = 185;
            // 
            // grpInventorObjects
            // 
            this.grpInventorObjects.BackColor = System.Drawing.Color.Transparent;
            this.grpInventorObjects.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpInventorObjects.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpInventorObjects.CaptionText = "Inventor Object Rendering";
            this.grpInventorObjects.Controls.Add(this.chkCoatingRenderstyles);
            this.grpInventorObjects.Controls.Add(this.chkLighting);
            this.grpInventorObjects.ForeColor = System.Drawing.SystemColors.Control;
            this.grpInventorObjects.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpInventorObjects.Location = new System.Drawing.Point(12, 272);
            this.grpInventorObjects.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpInventorObjects.Name = "grpInventorObjects";
            this.grpInventorObjects.Size = new System.Drawing.Size(588, 92);
            this.grpInventorObjects.TabIndex = 163;
            // 
            // chkCoatingRenderstyles
            // 
            this.chkCoatingRenderstyles.AutoSize = true;
            this.chkCoatingRenderstyles.Checked = true;
            this.chkCoatingRenderstyles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCoatingRenderstyles.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkCoatingRenderstyles.ForeColor = System.Drawing.SystemColors.Control;
            this.chkCoatingRenderstyles.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkCoatingRenderstyles.Location = new System.Drawing.Point(32, 53);
            this.chkCoatingRenderstyles.Name = "chkCoatingRenderstyles";
            this.chkCoatingRenderstyles.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkCoatingRenderstyles.Size = new System.Drawing.Size(212, 17);
            this.chkCoatingRenderstyles.TabIndex = 155;
            this.chkCoatingRenderstyles.Text = "Display Coating as Inventor Renderstyle";
            this.chkCoatingRenderstyles.UseVisualStyleBackColor = true;
            // 
            // chkLighting
            // 
            this.chkLighting.AutoSize = true;
            this.chkLighting.Checked = true;
            this.chkLighting.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLighting.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLighting.ForeColor = System.Drawing.SystemColors.Control;
            this.chkLighting.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkLighting.Location = new System.Drawing.Point(32, 24);
            this.chkLighting.Name = "chkLighting";
            this.chkLighting.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkLighting.Size = new System.Drawing.Size(211, 17);
            this.chkLighting.TabIndex = 154;
            this.chkLighting.Text = "Lighting based on Lightsource Spectrum";
            this.chkLighting.UseVisualStyleBackColor = true;
            // 
            // grpLsComponentsSavePath
            // 
            this.grpLsComponentsSavePath.BackColor = System.Drawing.Color.Transparent;
            this.grpLsComponentsSavePath.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpLsComponentsSavePath.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpLsComponentsSavePath.CaptionText = "Save LambdaSpect components ";
            this.grpLsComponentsSavePath.Controls.Add(this.radUserPick);
            this.grpLsComponentsSavePath.Controls.Add(this.radDefaultPath);
            this.grpLsComponentsSavePath.ForeColor = System.Drawing.SystemColors.Control;
            this.grpLsComponentsSavePath.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpLsComponentsSavePath.Location = new System.Drawing.Point(12, 206);
            this.grpLsComponentsSavePath.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpLsComponentsSavePath.Name = "grpLsComponentsSavePath";
            this.grpLsComponentsSavePath.Size = new System.Drawing.Size(588, 60);
            this.grpLsComponentsSavePath.TabIndex = 162;
            // 
            // radUserPick
            // 
            this.radUserPick.AutoSize = true;
            this.radUserPick.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radUserPick.ForeColor = System.Drawing.SystemColors.Control;
            this.radUserPick.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radUserPick.Location = new System.Drawing.Point(361, 24);
            this.radUserPick.Name = "radUserPick";
            this.radUserPick.Size = new System.Drawing.Size(74, 17);
            this.radUserPick.TabIndex = 3;
            this.radUserPick.Text = "User input";
            this.radUserPick.UseVisualStyleBackColor = true;
            // 
            // radDefaultPath
            // 
            this.radDefaultPath.AutoSize = true;
            this.radDefaultPath.Checked = true;
            this.radDefaultPath.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radDefaultPath.ForeColor = System.Drawing.SystemColors.Control;
            this.radDefaultPath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radDefaultPath.Location = new System.Drawing.Point(32, 24);
            this.radDefaultPath.Name = "radDefaultPath";
            this.radDefaultPath.Size = new System.Drawing.Size(118, 17);
            this.radDefaultPath.TabIndex = 2;
            this.radDefaultPath.TabStop = true;
            this.radDefaultPath.Text = "Save in default path";
            this.radDefaultPath.UseVisualStyleBackColor = true;
            // 
            // grpGlass
            // 
            this.grpGlass.BackColor = System.Drawing.Color.Transparent;
            this.grpGlass.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpGlass.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpGlass.CaptionText = "Automatic material recognition";
            this.grpGlass.Controls.Add(this.cmbLSGlass);
            this.grpGlass.Controls.Add(this.chkGlassTreatment);
            this.grpGlass.ForeColor = System.Drawing.SystemColors.Control;
            this.grpGlass.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpGlass.Location = new System.Drawing.Point(12, 12);
            this.grpGlass.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpGlass.Name = "grpGlass";
            this.grpGlass.Size = new System.Drawing.Size(588, 60);
            this.grpGlass.TabIndex = 114;
            // 
            // cmbLSGlass
            // 
            this.cmbLSGlass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.cmbLSGlass.DropDownHeight = 200;
            this.cmbLSGlass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLSGlass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbLSGlass.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbLSGlass.ForeColor = System.Drawing.SystemColors.Control;
            this.cmbLSGlass.FormattingEnabled = true;
            this.cmbLSGlass.IntegralHeight = false;
            this.cmbLSGlass.Location = new System.Drawing.Point(361, 19);
            this.cmbLSGlass.MaxDropDownItems = 30;
            this.cmbLSGlass.Name = "cmbLSGlass";
            this.cmbLSGlass.Size = new System.Drawing.Size(210, 21);
            this.cmbLSGlass.TabIndex = 112;
            // 
            // chkGlassTreatment
            // 
            this.chkGlassTreatment.AutoSize = true;
            this.chkGlassTreatment.Checked = true;
            this.chkGlassTreatment.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGlassTreatment.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkGlassTreatment.ForeColor = System.Drawing.SystemColors.Control;
            this.chkGlassTreatment.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkGlassTreatment.Location = new System.Drawing.Point(32, 24);
            this.chkGlassTreatment.Name = "chkGlassTreatment";
            this.chkGlassTreatment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkGlassTreatment.Size = new System.Drawing.Size(186, 17);
            this.chkGlassTreatment.TabIndex = 115;
            this.chkGlassTreatment.Text = "Treat Inventor \"Glass\" Material  as";
            this.chkGlassTreatment.UseVisualStyleBackColor = true;
            this.chkGlassTreatment.CheckedChanged += new System.EventHandler(this.chkHighlight_CheckedChanged);
            // 
            // grpOnCollision
            // 
            this.grpOnCollision.BackColor = System.Drawing.Color.Transparent;
            this.grpOnCollision.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpOnCollision.CaptionForeColor = System.Drawing.SystemColors.Control;
            this.grpOnCollision.CaptionText = "On collsion with primitives";
            this.grpOnCollision.Controls.Add(this.radThrough);
            this.grpOnCollision.Controls.Add(this.radEndRay);
            this.grpOnCollision.Controls.Add(this.radPickFace);
            this.grpOnCollision.ForeColor = System.Drawing.Color.Gray;
            this.grpOnCollision.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpOnCollision.Location = new System.Drawing.Point(12, 140);
            this.grpOnCollision.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpOnCollision.Name = "grpOnCollision";
            this.grpOnCollision.Size = new System.Drawing.Size(588, 60);
            this.grpOnCollision.TabIndex = 148;
            // 
            // radThrough
            // 
            this.radThrough.AutoSize = true;
            this.radThrough.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radThrough.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radThrough.Location = new System.Drawing.Point(361, 24);
            this.radThrough.Name = "radThrough";
            this.radThrough.Size = new System.Drawing.Size(82, 19);
            this.radThrough.TabIndex = 107;
            this.radThrough.Text = "Pass through";
            this.radThrough.UseCompatibleTextRendering = true;
            this.radThrough.UseVisualStyleBackColor = true;
            // 
            // radEndRay
            // 
            this.radEndRay.AutoSize = true;
            this.radEndRay.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radEndRay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radEndRay.Location = new System.Drawing.Point(32, 24);
            this.radEndRay.Name = "radEndRay";
            this.radEndRay.Size = new System.Drawing.Size(70, 19);
            this.radEndRay.TabIndex = 106;
            this.radEndRay.Text = "Terminate";
            this.radEndRay.UseCompatibleTextRendering = true;
            this.radEndRay.UseVisualStyleBackColor = true;
            // 
            // radPickFace
            // 
            this.radPickFace.AutoSize = true;
            this.radPickFace.Checked = true;
            this.radPickFace.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radPickFace.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radPickFace.Location = new System.Drawing.Point(220, 24);
            this.radPickFace.Name = "radPickFace";
            this.radPickFace.Size = new System.Drawing.Size(105, 19);
            this.radPickFace.TabIndex = 105;
            this.radPickFace.TabStop = true;
            this.radPickFace.Text = "Use adjacent Face";
            this.radPickFace.UseCompatibleTextRendering = true;
            this.radPickFace.UseVisualStyleBackColor = true;
            // 
            // grpLightSim
            // 
            this.grpLightSim.BackColor = System.Drawing.Color.Transparent;
            this.grpLightSim.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpLightSim.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpLightSim.CaptionText = "Objects recognition during the light simulation";
            this.grpLightSim.Controls.Add(this.chkIgnoreInvisible);
            this.grpLightSim.Controls.Add(this.chkIgnoreDisabled);
            this.grpLightSim.ForeColor = System.Drawing.SystemColors.Control;
            this.grpLightSim.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpLightSim.Location = new System.Drawing.Point(12, 74);
            this.grpLightSim.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpLightSim.Name = "grpLightSim";
            this.grpLightSim.Size = new System.Drawing.Size(588, 60);
            this.grpLightSim.TabIndex = 153;
            // 
            // chkIgnoreInvisible
            // 
            this.chkIgnoreInvisible.AutoSize = true;
            this.chkIgnoreInvisible.Checked = true;
            this.chkIgnoreInvisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIgnoreInvisible.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkIgnoreInvisible.ForeColor = System.Drawing.SystemColors.Control;
            this.chkIgnoreInvisible.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkIgnoreInvisible.Location = new System.Drawing.Point(32, 24);
            this.chkIgnoreInvisible.Name = "chkIgnoreInvisible";
            this.chkIgnoreInvisible.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkIgnoreInvisible.Size = new System.Drawing.Size(125, 17);
            this.chkIgnoreInvisible.TabIndex = 154;
            this.chkIgnoreInvisible.Text = "Ignore invisible parts";
            this.chkIgnoreInvisible.UseVisualStyleBackColor = true;
            // 
            // chkIgnoreDisabled
            // 
            this.chkIgnoreDisabled.AutoSize = true;
            this.chkIgnoreDisabled.Checked = true;
            this.chkIgnoreDisabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIgnoreDisabled.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkIgnoreDisabled.ForeColor = System.Drawing.SystemColors.Control;
            this.chkIgnoreDisabled.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkIgnoreDisabled.Location = new System.Drawing.Point(361, 24);
            this.chkIgnoreDisabled.Name = "chkIgnoreDisabled";
            this.chkIgnoreDisabled.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkIgnoreDisabled.Size = new System.Drawing.Size(126, 17);
            this.chkIgnoreDisabled.TabIndex = 165;
            this.chkIgnoreDisabled.Text = "Ignore disabled parts";
            this.chkIgnoreDisabled.UseVisualStyleBackColor = true;
            // 
            // grpDetectorSize
            // 
            this.grpDetectorSize.BackColor = System.Drawing.Color.Transparent;
            this.grpDetectorSize.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpDetectorSize.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpDetectorSize.CaptionText = "Detector Size";
            this.grpDetectorSize.Controls.Add(this.radFixedSize);
            this.grpDetectorSize.Controls.Add(this.numFixedSize);
            this.grpDetectorSize.Controls.Add(this.radPixelSize);
            this.grpDetectorSize.Controls.Add(this.labPixel);
            this.grpDetectorSize.Controls.Add(this.labMillimeter);
            this.grpDetectorSize.Controls.Add(this.numDetectorResolution);
            this.grpDetectorSize.ForeColor = System.Drawing.SystemColors.Control;
            this.grpDetectorSize.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpDetectorSize.Location = new System.Drawing.Point(12, 14);
            this.grpDetectorSize.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpDetectorSize.Name = "grpDetectorSize";
            this.grpDetectorSize.Size = new System.Drawing.Size(588, 95);
            this.grpDetectorSize.TabIndex = 164;
            // 
            // radFixedSize
            // 
            this.radFixedSize.AutoSize = true;
            this.radFixedSize.Checked = true;
            this.radFixedSize.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radFixedSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radFixedSize.Location = new System.Drawing.Point(32, 24);
            this.radFixedSize.Name = "radFixedSize";
            this.radFixedSize.Size = new System.Drawing.Size(75, 17);
            this.radFixedSize.TabIndex = 234;
            this.radFixedSize.TabStop = true;
            this.radFixedSize.Text = "Resolution";
            this.radFixedSize.UseVisualStyleBackColor = true;
            this.radFixedSize.CheckedChanged += new System.EventHandler(this.radFixedSize_CheckedChanged);
            // 
            // numFixedSize
            // 
            this.numFixedSize.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numFixedSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numFixedSize.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numFixedSize.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numFixedSize.IsInteger = true;
            this.numFixedSize.Location = new System.Drawing.Point(220, 22);
            this.numFixedSize.MaxValue = 100D;
            this.numFixedSize.MinValue = 0D;
            this.numFixedSize.Name = "numFixedSize";
            this.numFixedSize.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.numFixedSize.Precision = ((byte)(10));
            this.numFixedSize.Size = new System.Drawing.Size(60, 21);
            this.numFixedSize.StaticColor = false;
            this.numFixedSize.TabIndex = 229;
            this.numFixedSize.Text = "512";
            this.numFixedSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numFixedSize.UseMinMaxValue = false;
            this.numFixedSize.Value = 512D;
            this.numFixedSize.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // radPixelSize
            // 
            this.radPixelSize.AutoSize = true;
            this.radPixelSize.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radPixelSize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radPixelSize.Location = new System.Drawing.Point(32, 56);
            this.radPixelSize.Name = "radPixelSize";
            this.radPixelSize.Size = new System.Drawing.Size(68, 17);
            this.radPixelSize.TabIndex = 233;
            this.radPixelSize.Text = "Pixel Size";
            this.radPixelSize.UseVisualStyleBackColor = true;
            this.radPixelSize.CheckedChanged += new System.EventHandler(this.radFixedSize_CheckedChanged);
            // 
            // labPixel
            // 
            this.labPixel.AutoSize = true;
            this.labPixel.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labPixel.ForeColor = System.Drawing.SystemColors.Control;
            this.labPixel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labPixel.Location = new System.Drawing.Point(290, 24);
            this.labPixel.Name = "labPixel";
            this.labPixel.Size = new System.Drawing.Size(18, 13);
            this.labPixel.TabIndex = 231;
            this.labPixel.Text = "px";
            // 
            // labMillimeter
            // 
            this.labMillimeter.AutoSize = true;
            this.labMillimeter.Enabled = false;
            this.labMillimeter.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labMillimeter.ForeColor = System.Drawing.SystemColors.Control;
            this.labMillimeter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labMillimeter.Location = new System.Drawing.Point(290, 58);
            this.labMillimeter.Name = "labMillimeter";
            this.labMillimeter.Size = new System.Drawing.Size(25, 13);
            this.labMillimeter.TabIndex = 232;
            this.labMillimeter.Text = "mm";
            // 
            // numDetectorResolution
            // 
            this.numDetectorResolution.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numDetectorResolution.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numDetectorResolution.Enabled = false;
            this.numDetectorResolution.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numDetectorResolution.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numDetectorResolution.IsInteger = false;
            this.numDetectorResolution.Location = new System.Drawing.Point(220, 56);
            this.numDetectorResolution.MaxValue = 100D;
            this.numDetectorResolution.MinValue = 0D;
            this.numDetectorResolution.Name = "numDetectorResolution";
            this.numDetectorResolution.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Length;
            this.numDetectorResolution.Precision = ((byte)(10));
            this.numDetectorResolution.Size = new System.Drawing.Size(60, 21);
            this.numDetectorResolution.StaticColor = false;
            this.numDetectorResolution.TabIndex = 230;
            this.numDetectorResolution.Text = "1";
            this.numDetectorResolution.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numDetectorResolution.UseMinMaxValue = false;
            this.numDetectorResolution.Value = 1D;
            this.numDetectorResolution.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // cmdAnimation
            // 
            this.cmdAnimation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAnimation.Font = new System.Drawing.Font("Calibri", 7F);
            this.cmdAnimation.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdAnimation.Image = ((System.Drawing.Image)(resources.GetObject("cmdAnimation.Image")));
            this.cmdAnimation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdAnimation.Location = new System.Drawing.Point(185, 9);
            this.cmdAnimation.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdAnimation.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdAnimation.Name = "cmdAnimation";
            this.cmdAnimation.Selected = false;
            this.cmdAnimation.Size = new System.Drawing.Size(80, 24);
            this.cmdAnimation.SuppressInventorSelectSetChanges = true;
            this.cmdAnimation.TabIndex = 3;
            this.cmdAnimation.Text = "Animation";
            this.cmdAnimation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdAnimation.Click += new System.EventHandler(this.cmdAnimation_Click);
            // 
            // cmdGeneral
            // 
            this.cmdGeneral.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdGeneral.Font = new System.Drawing.Font("Calibri", 7F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            this.cmdGeneral.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdGeneral.Image = ((System.Drawing.Image)(resources.GetObject("cmdGeneral.Image")));
            this.cmdGeneral.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdGeneral.Location = new System.Drawing.Point(13, 9);
            this.cmdGeneral.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdGeneral.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdGeneral.Name = "cmdGeneral";
            this.cmdGeneral.Selected = true;
            this.cmdGeneral.Size = new System.Drawing.Size(80, 24);
            this.cmdGeneral.SuppressInventorSelectSetChanges = true;
            this.cmdGeneral.TabIndex = 1;
            this.cmdGeneral.Text = "General";
            this.cmdGeneral.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdGeneral.Click += new System.EventHandler(this.cmdGeneral_Click);
            // 
            // cmdGUI
            // 
            this.cmdGUI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdGUI.Font = new System.Drawing.Font("Calibri", 7F);
            this.cmdGUI.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdGUI.Image = ((System.Drawing.Image)(resources.GetObject("cmdGUI.Image")));
            this.cmdGUI.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdGUI.Location = new System.Drawing.Point(99, 9);
            this.cmdGUI.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdGUI.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdGUI.Name = "cmdGUI";
            this.cmdGUI.Selected = false;
            this.cmdGUI.Size = new System.Drawing.Size(80, 24);
            this.cmdGUI.SuppressInventorSelectSetChanges = true;
            this.cmdGUI.TabIndex = 2;
            this.cmdGUI.Text = "GUI";
            this.cmdGUI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdGUI.Click += new System.EventHandler(this.cmdGUI_Click);
            // 
            // chkLogExceptions
            // 
            this.chkLogExceptions.AutoSize = true;
            this.chkLogExceptions.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLogExceptions.ForeColor = System.Drawing.SystemColors.Control;
            this.chkLogExceptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkLogExceptions.Location = new System.Drawing.Point(62, 657);
            this.chkLogExceptions.Name = "chkLogExceptions";
            this.chkLogExceptions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkLogExceptions.Size = new System.Drawing.Size(121, 17);
            this.chkLogExceptions.TabIndex = 169;
            this.chkLogExceptions.Text = "Create Error Logfiles";
            this.chkLogExceptions.UseVisualStyleBackColor = true;
            // 
            // cmdReset
            // 
            this.cmdReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdReset.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdReset.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdReset.Image = ((System.Drawing.Image)(resources.GetObject("cmdReset.Image")));
            this.cmdReset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdReset.Location = new System.Drawing.Point(372, 652);
            this.cmdReset.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdReset.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdReset.Name = "cmdReset";
            this.cmdReset.Selected = false;
            this.cmdReset.Size = new System.Drawing.Size(80, 24);
            this.cmdReset.SuppressInventorSelectSetChanges = true;
            this.cmdReset.TabIndex = 171;
            this.cmdReset.Text = "Default";
            this.cmdReset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdOK.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Image = ((System.Drawing.Image)(resources.GetObject("cmdOK.Image")));
            this.cmdOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdOK.Location = new System.Drawing.Point(458, 652);
            this.cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new System.Drawing.Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 8;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(544, 652);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 7;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdSimulation
            // 
            this.cmdSimulation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSimulation.Font = new System.Drawing.Font("Calibri", 7F);
            this.cmdSimulation.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdSimulation.Image = ((System.Drawing.Image)(resources.GetObject("cmdSimulation.Image")));
            this.cmdSimulation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdSimulation.Location = new System.Drawing.Point(271, 9);
            this.cmdSimulation.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdSimulation.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdSimulation.Name = "cmdSimulation";
            this.cmdSimulation.Selected = false;
            this.cmdSimulation.Size = new System.Drawing.Size(80, 24);
            this.cmdSimulation.SuppressInventorSelectSetChanges = true;
            this.cmdSimulation.TabIndex = 4;
            this.cmdSimulation.Text = "Simulation";
            this.cmdSimulation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdSimulation.Click += new System.EventHandler(this.cmdSimulation_Click);
            // 
            // pnlSimulationdefault
            // 
            this.pnlSimulationdefault.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSimulationdefault.Controls.Add(this.grpSunLightSource);
            this.pnlSimulationdefault.Controls.Add(this.grpRichSpectrumHandling);
            this.pnlSimulationdefault.Controls.Add(this.grpRaysLiveSpan);
            this.pnlSimulationdefault.Controls.Add(this.grpDebugging);
            this.pnlSimulationdefault.ForeColor = System.Drawing.SystemColors.Control;
            this.pnlSimulationdefault.Location = new System.Drawing.Point(12, 689);
            this.pnlSimulationdefault.Name = "pnlSimulationdefault";
            this.pnlSimulationdefault.Size = new System.Drawing.Size(607, 543);
            this.pnlSimulationdefault.TabIndex = 199;
            this.pnlSimulationdefault.Visible = false;
            // 
            // grpSunLightSource
            // 
            this.grpSunLightSource.BackColor = System.Drawing.Color.Transparent;
            this.grpSunLightSource.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpSunLightSource.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpSunLightSource.CaptionText = "Sun Lightsource";
            this.grpSunLightSource.Controls.Add(this.pnlSunTargetOptions);
            this.grpSunLightSource.Controls.Add(this.radSunOpticalItems);
            this.grpSunLightSource.Controls.Add(this.radSunFullAssembly);
            this.grpSunLightSource.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpSunLightSource.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.grpSunLightSource.Location = new System.Drawing.Point(12, 334);
            this.grpSunLightSource.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpSunLightSource.Name = "grpSunLightSource";
            this.grpSunLightSource.Size = new System.Drawing.Size(588, 161);
            this.grpSunLightSource.TabIndex = 212;
            // 
            // pnlSunTargetOptions
            // 
            this.pnlSunTargetOptions.Controls.Add(this.radSunTargetMaterial);
            this.pnlSunTargetOptions.Controls.Add(this.radSunTargetCoating);
            this.pnlSunTargetOptions.Controls.Add(this.radSunTargetBoth);
            this.pnlSunTargetOptions.Location = new System.Drawing.Point(32, 79);
            this.pnlSunTargetOptions.Name = "pnlSunTargetOptions";
            this.pnlSunTargetOptions.Size = new System.Drawing.Size(549, 69);
            this.pnlSunTargetOptions.TabIndex = 207;
            // 
            // radSunTargetMaterial
            // 
            this.radSunTargetMaterial.AutoSize = true;
            this.radSunTargetMaterial.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radSunTargetMaterial.Location = new System.Drawing.Point(25, 3);
            this.radSunTargetMaterial.Name = "radSunTargetMaterial";
            this.radSunTargetMaterial.Size = new System.Drawing.Size(163, 17);
            this.radSunTargetMaterial.TabIndex = 208;
            this.radSunTargetMaterial.Text = "Components with LS Material";
            this.radSunTargetMaterial.UseVisualStyleBackColor = true;
            // 
            // radSunTargetCoating
            // 
            this.radSunTargetCoating.AutoSize = true;
            this.radSunTargetCoating.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radSunTargetCoating.Location = new System.Drawing.Point(25, 26);
            this.radSunTargetCoating.Name = "radSunTargetCoating";
            this.radSunTargetCoating.Size = new System.Drawing.Size(124, 17);
            this.radSunTargetCoating.TabIndex = 209;
            this.radSunTargetCoating.Text = "Faces with LS Coating";
            this.radSunTargetCoating.UseVisualStyleBackColor = true;
            // 
            // radSunTargetBoth
            // 
            this.radSunTargetBoth.AutoSize = true;
            this.radSunTargetBoth.Checked = true;
            this.radSunTargetBoth.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radSunTargetBoth.Location = new System.Drawing.Point(25, 49);
            this.radSunTargetBoth.Name = "radSunTargetBoth";
            this.radSunTargetBoth.Size = new System.Drawing.Size(147, 17);
            this.radSunTargetBoth.TabIndex = 210;
            this.radSunTargetBoth.TabStop = true;
            this.radSunTargetBoth.Text = "Both Material and Coating";
            this.radSunTargetBoth.UseVisualStyleBackColor = true;
            // 
            // radSunOpticalItems
            // 
            this.radSunOpticalItems.AutoSize = true;
            this.radSunOpticalItems.Checked = true;
            this.radSunOpticalItems.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radSunOpticalItems.Location = new System.Drawing.Point(32, 56);
            this.radSunOpticalItems.Name = "radSunOpticalItems";
            this.radSunOpticalItems.Size = new System.Drawing.Size(232, 17);
            this.radSunOpticalItems.TabIndex = 206;
            this.radSunOpticalItems.TabStop = true;
            this.radSunOpticalItems.Text = "Cover only optical items with simulated rays";
            this.radSunOpticalItems.UseVisualStyleBackColor = true;
            this.radSunOpticalItems.CheckedChanged += new System.EventHandler(this.radSunOpticalItems_CheckedChanged);
            // 
            // radSunFullAssembly
            // 
            this.radSunFullAssembly.AutoSize = true;
            this.radSunFullAssembly.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radSunFullAssembly.Location = new System.Drawing.Point(32, 24);
            this.radSunFullAssembly.Name = "radSunFullAssembly";
            this.radSunFullAssembly.Size = new System.Drawing.Size(261, 17);
            this.radSunFullAssembly.TabIndex = 0;
            this.radSunFullAssembly.Text = "Cover the full assembly model with simulated rays";
            this.radSunFullAssembly.UseVisualStyleBackColor = true;
            this.radSunFullAssembly.CheckedChanged += new System.EventHandler(this.radSunOpticalItems_CheckedChanged);
            // 
            // grpRichSpectrumHandling
            // 
            this.grpRichSpectrumHandling.BackColor = System.Drawing.Color.Transparent;
            this.grpRichSpectrumHandling.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpRichSpectrumHandling.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpRichSpectrumHandling.CaptionText = "Rich Spectrum Handling";
            this.grpRichSpectrumHandling.Controls.Add(this.chkFakeColorDispersion);
            this.grpRichSpectrumHandling.Controls.Add(this.radSplitPolychromaticSpectrums);
            this.grpRichSpectrumHandling.Controls.Add(this.labWavelengthOfPolychromaticSpectrum);
            this.grpRichSpectrumHandling.Controls.Add(this.numWavelengthOfPolychromaticSpectrum);
            this.grpRichSpectrumHandling.Controls.Add(this.radTreatRichSpectrumAsOneWavelength);
            this.grpRichSpectrumHandling.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpRichSpectrumHandling.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.grpRichSpectrumHandling.Location = new System.Drawing.Point(12, 209);
            this.grpRichSpectrumHandling.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpRichSpectrumHandling.Name = "grpRichSpectrumHandling";
            this.grpRichSpectrumHandling.Size = new System.Drawing.Size(588, 119);
            this.grpRichSpectrumHandling.TabIndex = 210;
            // 
            // chkFakeColorDispersion
            // 
            this.chkFakeColorDispersion.AutoSize = true;
            this.chkFakeColorDispersion.Checked = true;
            this.chkFakeColorDispersion.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFakeColorDispersion.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkFakeColorDispersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkFakeColorDispersion.Location = new System.Drawing.Point(32, 88);
            this.chkFakeColorDispersion.Name = "chkFakeColorDispersion";
            this.chkFakeColorDispersion.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkFakeColorDispersion.Size = new System.Drawing.Size(309, 17);
            this.chkFakeColorDispersion.TabIndex = 211;
            this.chkFakeColorDispersion.Text = "Ray display colors independent of spectral values  (CPU rays)";
            this.chkFakeColorDispersion.UseVisualStyleBackColor = false;
            // 
            // radSplitPolychromaticSpectrums
            // 
            this.radSplitPolychromaticSpectrums.AutoSize = true;
            this.radSplitPolychromaticSpectrums.Checked = true;
            this.radSplitPolychromaticSpectrums.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radSplitPolychromaticSpectrums.Location = new System.Drawing.Point(32, 56);
            this.radSplitPolychromaticSpectrums.Name = "radSplitPolychromaticSpectrums";
            this.radSplitPolychromaticSpectrums.Size = new System.Drawing.Size(250, 17);
            this.radSplitPolychromaticSpectrums.TabIndex = 206;
            this.radSplitPolychromaticSpectrums.TabStop = true;
            this.radSplitPolychromaticSpectrums.Text = "Split polychromatic spectrums into wavelengths";
            this.radSplitPolychromaticSpectrums.UseVisualStyleBackColor = true;
            this.radSplitPolychromaticSpectrums.CheckedChanged += new System.EventHandler(this.radSplitPolychromaticSpectrums_CheckedChanged);
            // 
            // labWavelengthOfPolychromaticSpectrum
            // 
            this.labWavelengthOfPolychromaticSpectrum.AutoSize = true;
            this.labWavelengthOfPolychromaticSpectrum.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labWavelengthOfPolychromaticSpectrum.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labWavelengthOfPolychromaticSpectrum.Location = new System.Drawing.Point(520, 24);
            this.labWavelengthOfPolychromaticSpectrum.Name = "labWavelengthOfPolychromaticSpectrum";
            this.labWavelengthOfPolychromaticSpectrum.Size = new System.Drawing.Size(22, 13);
            this.labWavelengthOfPolychromaticSpectrum.TabIndex = 205;
            this.labWavelengthOfPolychromaticSpectrum.Text = "nm";
            // 
            // numWavelengthOfPolychromaticSpectrum
            // 
            this.numWavelengthOfPolychromaticSpectrum.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numWavelengthOfPolychromaticSpectrum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numWavelengthOfPolychromaticSpectrum.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numWavelengthOfPolychromaticSpectrum.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numWavelengthOfPolychromaticSpectrum.IsInteger = false;
            this.numWavelengthOfPolychromaticSpectrum.Location = new System.Drawing.Point(453, 22);
            this.numWavelengthOfPolychromaticSpectrum.MaxValue = 3000D;
            this.numWavelengthOfPolychromaticSpectrum.MinValue = 100D;
            this.numWavelengthOfPolychromaticSpectrum.Name = "numWavelengthOfPolychromaticSpectrum";
            this.numWavelengthOfPolychromaticSpectrum.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.numWavelengthOfPolychromaticSpectrum.Precision = ((byte)(12));
            this.numWavelengthOfPolychromaticSpectrum.Size = new System.Drawing.Size(60, 21);
            this.numWavelengthOfPolychromaticSpectrum.StaticColor = false;
            this.numWavelengthOfPolychromaticSpectrum.TabIndex = 198;
            this.numWavelengthOfPolychromaticSpectrum.Text = "555";
            this.numWavelengthOfPolychromaticSpectrum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numWavelengthOfPolychromaticSpectrum.UseMinMaxValue = true;
            this.numWavelengthOfPolychromaticSpectrum.Value = 555D;
            this.numWavelengthOfPolychromaticSpectrum.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // radTreatRichSpectrumAsOneWavelength
            // 
            this.radTreatRichSpectrumAsOneWavelength.AutoSize = true;
            this.radTreatRichSpectrumAsOneWavelength.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radTreatRichSpectrumAsOneWavelength.Location = new System.Drawing.Point(32, 24);
            this.radTreatRichSpectrumAsOneWavelength.Name = "radTreatRichSpectrumAsOneWavelength";
            this.radTreatRichSpectrumAsOneWavelength.Size = new System.Drawing.Size(223, 17);
            this.radTreatRichSpectrumAsOneWavelength.TabIndex = 0;
            this.radTreatRichSpectrumAsOneWavelength.Text = "Treat spectrums as a single wavelength of:";
            this.radTreatRichSpectrumAsOneWavelength.UseVisualStyleBackColor = true;
            this.radTreatRichSpectrumAsOneWavelength.CheckedChanged += new System.EventHandler(this.radSplitPolychromaticSpectrums_CheckedChanged);
            // 
            // grpRaysLiveSpan
            // 
            this.grpRaysLiveSpan.BackColor = System.Drawing.Color.Transparent;
            this.grpRaysLiveSpan.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpRaysLiveSpan.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpRaysLiveSpan.CaptionText = "Rays Life Span";
            this.grpRaysLiveSpan.Controls.Add(this.lblMax);
            this.grpRaysLiveSpan.Controls.Add(this.txtIterations);
            this.grpRaysLiveSpan.Controls.Add(this.lblMinIntensity);
            this.grpRaysLiveSpan.Controls.Add(this.txtIntensityThreshold);
            this.grpRaysLiveSpan.Controls.Add(this.lblTIR);
            this.grpRaysLiveSpan.Controls.Add(this.txtTIRCap);
            this.grpRaysLiveSpan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpRaysLiveSpan.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.grpRaysLiveSpan.Location = new System.Drawing.Point(12, 110);
            this.grpRaysLiveSpan.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpRaysLiveSpan.Name = "grpRaysLiveSpan";
            this.grpRaysLiveSpan.Size = new System.Drawing.Size(588, 92);
            this.grpRaysLiveSpan.TabIndex = 210;
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMax.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMax.Location = new System.Drawing.Point(32, 24);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(110, 13);
            this.lblMax.TabIndex = 199;
            this.lblMax.Text = "Max. rays generations";
            // 
            // txtIterations
            // 
            this.txtIterations.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtIterations.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtIterations.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtIterations.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtIterations.IsInteger = true;
            this.txtIterations.Location = new System.Drawing.Point(220, 22);
            this.txtIterations.MaxValue = 10D;
            this.txtIterations.MinValue = 0D;
            this.txtIterations.Name = "txtIterations";
            this.txtIterations.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtIterations.Precision = ((byte)(12));
            this.txtIterations.Size = new System.Drawing.Size(60, 21);
            this.txtIterations.StaticColor = false;
            this.txtIterations.TabIndex = 196;
            this.txtIterations.Text = "0";
            this.txtIterations.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtIterations.UseMinMaxValue = true;
            this.txtIterations.Value = 0D;
            this.txtIterations.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // lblMinIntensity
            // 
            this.lblMinIntensity.AutoSize = true;
            this.lblMinIntensity.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinIntensity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMinIntensity.Location = new System.Drawing.Point(32, 56);
            this.lblMinIntensity.Name = "lblMinIntensity";
            this.lblMinIntensity.Size = new System.Drawing.Size(84, 13);
            this.lblMinIntensity.TabIndex = 204;
            this.lblMinIntensity.Text = "Min.  % intensity";
            // 
            // txtIntensityThreshold
            // 
            this.txtIntensityThreshold.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtIntensityThreshold.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtIntensityThreshold.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtIntensityThreshold.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtIntensityThreshold.IsInteger = false;
            this.txtIntensityThreshold.Location = new System.Drawing.Point(220, 54);
            this.txtIntensityThreshold.MaxValue = 100D;
            this.txtIntensityThreshold.MinValue = 0D;
            this.txtIntensityThreshold.Name = "txtIntensityThreshold";
            this.txtIntensityThreshold.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtIntensityThreshold.Precision = ((byte)(12));
            this.txtIntensityThreshold.Size = new System.Drawing.Size(60, 21);
            this.txtIntensityThreshold.StaticColor = false;
            this.txtIntensityThreshold.TabIndex = 197;
            this.txtIntensityThreshold.Text = "0";
            this.txtIntensityThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtIntensityThreshold.UseMinMaxValue = false;
            this.txtIntensityThreshold.Value = 0D;
            this.txtIntensityThreshold.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue;
            // 
            // lblTIR
            // 
            this.lblTIR.AutoSize = true;
            this.lblTIR.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTIR.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTIR.Location = new System.Drawing.Point(309, 24);
            this.lblTIR.Name = "lblTIR";
            this.lblTIR.Size = new System.Drawing.Size(94, 18);
            this.lblTIR.TabIndex = 203;
            this.lblTIR.Text = "Max. TIR. iterations";
            this.lblTIR.UseCompatibleTextRendering = true;
            // 
            // txtTIRCap
            // 
            this.txtTIRCap.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtTIRCap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTIRCap.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTIRCap.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtTIRCap.IsInteger = true;
            this.txtTIRCap.Location = new System.Drawing.Point(453, 22);
            this.txtTIRCap.MaxValue = 20D;
            this.txtTIRCap.MinValue = 0D;
            this.txtTIRCap.Name = "txtTIRCap";
            this.txtTIRCap.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtTIRCap.Precision = ((byte)(12));
            this.txtTIRCap.Size = new System.Drawing.Size(60, 21);
            this.txtTIRCap.StaticColor = false;
            this.txtTIRCap.TabIndex = 202;
            this.txtTIRCap.Text = "0";
            this.txtTIRCap.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTIRCap.UseMinMaxValue = true;
            this.txtTIRCap.Value = 0D;
            this.txtTIRCap.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // grpDebugging
            // 
            this.grpDebugging.BackColor = System.Drawing.Color.Transparent;
            this.grpDebugging.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpDebugging.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpDebugging.CaptionText = "CPU Rays";
            this.grpDebugging.Controls.Add(this.numLambdaSpectRays);
            this.grpDebugging.Controls.Add(this.chkLightOn);
            this.grpDebugging.Controls.Add(this.labPercentOfTotalRays);
            this.grpDebugging.Controls.Add(this.chkShowVoidRays);
            this.grpDebugging.Controls.Add(this.txtBeamLength);
            this.grpDebugging.Controls.Add(this.chkSplitRays);
            this.grpDebugging.Controls.Add(this.labBeamLength);
            this.grpDebugging.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpDebugging.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.grpDebugging.Location = new System.Drawing.Point(12, 12);
            this.grpDebugging.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpDebugging.Name = "grpDebugging";
            this.grpDebugging.Size = new System.Drawing.Size(588, 92);
            this.grpDebugging.TabIndex = 210;
            // 
            // numLambdaSpectRays
            // 
            this.numLambdaSpectRays.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numLambdaSpectRays.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numLambdaSpectRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numLambdaSpectRays.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numLambdaSpectRays.IsInteger = false;
            this.numLambdaSpectRays.Location = new System.Drawing.Point(220, 22);
            this.numLambdaSpectRays.MaxValue = 100D;
            this.numLambdaSpectRays.MinValue = 0D;
            this.numLambdaSpectRays.Name = "numLambdaSpectRays";
            this.numLambdaSpectRays.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.numLambdaSpectRays.Precision = ((byte)(10));
            this.numLambdaSpectRays.Size = new System.Drawing.Size(60, 21);
            this.numLambdaSpectRays.StaticColor = false;
            this.numLambdaSpectRays.TabIndex = 210;
            this.numLambdaSpectRays.Text = "0";
            this.numLambdaSpectRays.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numLambdaSpectRays.UseMinMaxValue = true;
            this.numLambdaSpectRays.Value = 0D;
            this.numLambdaSpectRays.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue;
            // 
            // chkLightOn
            // 
            this.chkLightOn.AutoSize = true;
            this.chkLightOn.Checked = true;
            this.chkLightOn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLightOn.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLightOn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkLightOn.Location = new System.Drawing.Point(32, 56);
            this.chkLightOn.Name = "chkLightOn";
            this.chkLightOn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkLightOn.Size = new System.Drawing.Size(100, 17);
            this.chkLightOn.TabIndex = 202;
            this.chkLightOn.Text = "Show Light Rays";
            this.chkLightOn.UseVisualStyleBackColor = false;
            // 
            // labPercentOfTotalRays
            // 
            this.labPercentOfTotalRays.AutoSize = true;
            this.labPercentOfTotalRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labPercentOfTotalRays.ForeColor = System.Drawing.SystemColors.Control;
            this.labPercentOfTotalRays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labPercentOfTotalRays.Location = new System.Drawing.Point(32, 24);
            this.labPercentOfTotalRays.Name = "labPercentOfTotalRays";
            this.labPercentOfTotalRays.Size = new System.Drawing.Size(119, 13);
            this.labPercentOfTotalRays.TabIndex = 176;
            this.labPercentOfTotalRays.Text = "Percentage of total rays";
            // 
            // chkShowVoidRays
            // 
            this.chkShowVoidRays.AutoSize = true;
            this.chkShowVoidRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowVoidRays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkShowVoidRays.Location = new System.Drawing.Point(220, 56);
            this.chkShowVoidRays.Name = "chkShowVoidRays";
            this.chkShowVoidRays.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowVoidRays.Size = new System.Drawing.Size(69, 17);
            this.chkShowVoidRays.TabIndex = 209;
            this.chkShowVoidRays.Text = "Void rays";
            this.chkShowVoidRays.UseVisualStyleBackColor = false;
            // 
            // txtBeamLength
            // 
            this.txtBeamLength.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtBeamLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtBeamLength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBeamLength.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtBeamLength.IsInteger = false;
            this.txtBeamLength.Location = new System.Drawing.Point(453, 22);
            this.txtBeamLength.MaxValue = 50D;
            this.txtBeamLength.MinValue = 0D;
            this.txtBeamLength.Name = "txtBeamLength";
            this.txtBeamLength.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtBeamLength.Precision = ((byte)(12));
            this.txtBeamLength.Size = new System.Drawing.Size(60, 21);
            this.txtBeamLength.StaticColor = false;
            this.txtBeamLength.TabIndex = 191;
            this.txtBeamLength.Text = "0";
            this.txtBeamLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtBeamLength.UseMinMaxValue = false;
            this.txtBeamLength.Value = 0D;
            this.txtBeamLength.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero;
            // 
            // chkSplitRays
            // 
            this.chkSplitRays.AutoSize = true;
            this.chkSplitRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSplitRays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkSplitRays.Location = new System.Drawing.Point(453, 56);
            this.chkSplitRays.Name = "chkSplitRays";
            this.chkSplitRays.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkSplitRays.Size = new System.Drawing.Size(82, 17);
            this.chkSplitRays.TabIndex = 204;
            this.chkSplitRays.Text = "Ray splitting";
            this.chkSplitRays.UseVisualStyleBackColor = false;
            // 
            // labBeamLength
            // 
            this.labBeamLength.AutoSize = true;
            this.labBeamLength.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labBeamLength.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labBeamLength.Location = new System.Drawing.Point(309, 24);
            this.labBeamLength.Name = "labBeamLength";
            this.labBeamLength.Size = new System.Drawing.Size(102, 18);
            this.labBeamLength.TabIndex = 192;
            this.labBeamLength.Text = "Max. missed rays cm.";
            this.labBeamLength.UseCompatibleTextRendering = true;
            // 
            // pnlSaveGPURays
            // 
            this.pnlSaveGPURays.BackColor = System.Drawing.Color.Transparent;
            this.pnlSaveGPURays.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.pnlSaveGPURays.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlSaveGPURays.CaptionText = "Save GPU Rays";
            this.pnlSaveGPURays.Controls.Add(this.chkEnableGPUDebug);
            this.pnlSaveGPURays.Controls.Add(this.chkSaveRays);
            this.pnlSaveGPURays.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlSaveGPURays.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.pnlSaveGPURays.Location = new System.Drawing.Point(12, 435);
            this.pnlSaveGPURays.MinimumSize = new System.Drawing.Size(20, 20);
            this.pnlSaveGPURays.Name = "pnlSaveGPURays";
            this.pnlSaveGPURays.Size = new System.Drawing.Size(588, 60);
            this.pnlSaveGPURays.TabIndex = 214;
            // 
            // chkEnableGPUDebug
            // 
            this.chkEnableGPUDebug.AutoSize = true;
            this.chkEnableGPUDebug.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkEnableGPUDebug.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkEnableGPUDebug.Location = new System.Drawing.Point(320, 24);
            this.chkEnableGPUDebug.Name = "chkEnableGPUDebug";
            this.chkEnableGPUDebug.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkEnableGPUDebug.Size = new System.Drawing.Size(141, 17);
            this.chkEnableGPUDebug.TabIndex = 213;
            this.chkEnableGPUDebug.Text = "Enable GPU Debug Mode";
            this.chkEnableGPUDebug.UseVisualStyleBackColor = false;
            // 
            // chkSaveRays
            // 
            this.chkSaveRays.AutoSize = true;
            this.chkSaveRays.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSaveRays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkSaveRays.Location = new System.Drawing.Point(32, 24);
            this.chkSaveRays.Name = "chkSaveRays";
            this.chkSaveRays.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkSaveRays.Size = new System.Drawing.Size(280, 17);
            this.chkSaveRays.TabIndex = 210;
            this.chkSaveRays.Text = "Save Rays to Database (WARNING: ~100 times slower!)";
            this.chkSaveRays.UseVisualStyleBackColor = false;
            // 
            // pnlSplines
            // 
            this.pnlSplines.BackColor = System.Drawing.Color.Transparent;
            this.pnlSplines.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.pnlSplines.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlSplines.CaptionText = "Higher Order BSpline Approximation";
            this.pnlSplines.Controls.Add(this.label1);
            this.pnlSplines.Controls.Add(this.numTolerance);
            this.pnlSplines.Controls.Add(this.lblPolyLine);
            this.pnlSplines.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlSplines.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.pnlSplines.Location = new System.Drawing.Point(12, 176);
            this.pnlSplines.MinimumSize = new System.Drawing.Size(20, 20);
            this.pnlSplines.Name = "pnlSplines";
            this.pnlSplines.Size = new System.Drawing.Size(588, 60);
            this.pnlSplines.TabIndex = 213;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(418, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 18);
            this.label1.TabIndex = 195;
            this.label1.Text = "cm";
            this.label1.UseCompatibleTextRendering = true;
            // 
            // numTolerance
            // 
            this.numTolerance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numTolerance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numTolerance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numTolerance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numTolerance.IsInteger = false;
            this.numTolerance.Location = new System.Drawing.Point(320, 21);
            this.numTolerance.MaxValue = 50D;
            this.numTolerance.MinValue = 0D;
            this.numTolerance.Name = "numTolerance";
            this.numTolerance.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.numTolerance.Precision = ((byte)(10));
            this.numTolerance.Size = new System.Drawing.Size(88, 21);
            this.numTolerance.StaticColor = false;
            this.numTolerance.TabIndex = 193;
            this.numTolerance.Text = "0,0001";
            this.numTolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numTolerance.UseMinMaxValue = false;
            this.numTolerance.Value = 0.0001D;
            this.numTolerance.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // lblPolyLine
            // 
            this.lblPolyLine.AutoSize = true;
            this.lblPolyLine.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPolyLine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPolyLine.Location = new System.Drawing.Point(32, 24);
            this.lblPolyLine.Name = "lblPolyLine";
            this.lblPolyLine.Size = new System.Drawing.Size(114, 18);
            this.lblPolyLine.TabIndex = 194;
            this.lblPolyLine.Text = "Line Segment Tolerance";
            this.lblPolyLine.UseCompatibleTextRendering = true;
            // 
            // pnlPositioning
            // 
            this.pnlPositioning.BackColor = System.Drawing.Color.Transparent;
            this.pnlPositioning.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.pnlPositioning.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlPositioning.CaptionText = "Positioning";
            this.pnlPositioning.Controls.Add(this.optGridRandom);
            this.pnlPositioning.Controls.Add(this.optPositionGrid);
            this.pnlPositioning.Controls.Add(this.optPositionRandom);
            this.pnlPositioning.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlPositioning.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.pnlPositioning.Location = new System.Drawing.Point(12, 110);
            this.pnlPositioning.MinimumSize = new System.Drawing.Size(20, 20);
            this.pnlPositioning.Name = "pnlPositioning";
            this.pnlPositioning.Size = new System.Drawing.Size(588, 60);
            this.pnlPositioning.TabIndex = 212;
            // 
            // optGridRandom
            // 
            this.optGridRandom.AutoSize = true;
            this.optGridRandom.Checked = true;
            this.optGridRandom.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optGridRandom.ForeColor = System.Drawing.Color.OliveDrab;
            this.optGridRandom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.optGridRandom.Location = new System.Drawing.Point(320, 24);
            this.optGridRandom.Name = "optGridRandom";
            this.optGridRandom.Size = new System.Drawing.Size(86, 17);
            this.optGridRandom.TabIndex = 210;
            this.optGridRandom.TabStop = true;
            this.optGridRandom.Text = "Grid Random";
            this.optGridRandom.UseVisualStyleBackColor = true;
            // 
            // optPositionGrid
            // 
            this.optPositionGrid.AutoSize = true;
            this.optPositionGrid.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optPositionGrid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.optPositionGrid.Location = new System.Drawing.Point(32, 24);
            this.optPositionGrid.Name = "optPositionGrid";
            this.optPositionGrid.Size = new System.Drawing.Size(45, 17);
            this.optPositionGrid.TabIndex = 209;
            this.optPositionGrid.Text = "Grid";
            this.optPositionGrid.UseVisualStyleBackColor = true;
            // 
            // optPositionRandom
            // 
            this.optPositionRandom.AutoSize = true;
            this.optPositionRandom.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optPositionRandom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.optPositionRandom.Location = new System.Drawing.Point(188, 24);
            this.optPositionRandom.Name = "optPositionRandom";
            this.optPositionRandom.Size = new System.Drawing.Size(64, 17);
            this.optPositionRandom.TabIndex = 208;
            this.optPositionRandom.Text = "Random";
            this.optPositionRandom.UseVisualStyleBackColor = true;
            // 
            // grpSimulationMethod
            // 
            this.grpSimulationMethod.BackColor = System.Drawing.Color.Transparent;
            this.grpSimulationMethod.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpSimulationMethod.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpSimulationMethod.CaptionText = "OpenCL Kernel Simulation Method ( B E T A )";
            this.grpSimulationMethod.Controls.Add(this.radMonteCarloWithoutAbsorbtion);
            this.grpSimulationMethod.Controls.Add(this.radReflectionOnly);
            this.grpSimulationMethod.Controls.Add(this.radTransmissionOnly);
            this.grpSimulationMethod.Controls.Add(this.radMonteCarloWithAbsorbtion);
            this.grpSimulationMethod.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpSimulationMethod.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.grpSimulationMethod.Location = new System.Drawing.Point(12, 12);
            this.grpSimulationMethod.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpSimulationMethod.Name = "grpSimulationMethod";
            this.grpSimulationMethod.Size = new System.Drawing.Size(588, 92);
            this.grpSimulationMethod.TabIndex = 211;
            // 
            // radMonteCarloWithoutAbsorbtion
            // 
            this.radMonteCarloWithoutAbsorbtion.AutoSize = true;
            this.radMonteCarloWithoutAbsorbtion.Checked = true;
            this.radMonteCarloWithoutAbsorbtion.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radMonteCarloWithoutAbsorbtion.Location = new System.Drawing.Point(32, 56);
            this.radMonteCarloWithoutAbsorbtion.Name = "radMonteCarloWithoutAbsorbtion";
            this.radMonteCarloWithoutAbsorbtion.Size = new System.Drawing.Size(150, 17);
            this.radMonteCarloWithoutAbsorbtion.TabIndex = 212;
            this.radMonteCarloWithoutAbsorbtion.TabStop = true;
            this.radMonteCarloWithoutAbsorbtion.Text = "Monte Carlo no absorbtion";
            this.radMonteCarloWithoutAbsorbtion.UseVisualStyleBackColor = true;
            // 
            // radReflectionOnly
            // 
            this.radReflectionOnly.AutoSize = true;
            this.radReflectionOnly.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radReflectionOnly.Location = new System.Drawing.Point(320, 56);
            this.radReflectionOnly.Name = "radReflectionOnly";
            this.radReflectionOnly.Size = new System.Drawing.Size(91, 17);
            this.radReflectionOnly.TabIndex = 210;
            this.radReflectionOnly.Text = "Reflexion only";
            this.radReflectionOnly.UseVisualStyleBackColor = true;
            // 
            // radTransmissionOnly
            // 
            this.radTransmissionOnly.AutoSize = true;
            this.radTransmissionOnly.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radTransmissionOnly.Location = new System.Drawing.Point(320, 24);
            this.radTransmissionOnly.Name = "radTransmissionOnly";
            this.radTransmissionOnly.Size = new System.Drawing.Size(109, 17);
            this.radTransmissionOnly.TabIndex = 209;
            this.radTransmissionOnly.Text = "Transmission only";
            this.radTransmissionOnly.UseVisualStyleBackColor = true;
            // 
            // radMonteCarloWithAbsorbtion
            // 
            this.radMonteCarloWithAbsorbtion.AutoSize = true;
            this.radMonteCarloWithAbsorbtion.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.radMonteCarloWithAbsorbtion.Location = new System.Drawing.Point(32, 24);
            this.radMonteCarloWithAbsorbtion.Name = "radMonteCarloWithAbsorbtion";
            this.radMonteCarloWithAbsorbtion.Size = new System.Drawing.Size(159, 17);
            this.radMonteCarloWithAbsorbtion.TabIndex = 207;
            this.radMonteCarloWithAbsorbtion.Text = "Monte Carlo with absorbtion";
            this.radMonteCarloWithAbsorbtion.UseVisualStyleBackColor = true;
            // 
            // cmdGPU
            // 
            this.cmdGPU.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdGPU.Font = new System.Drawing.Font("Calibri", 7F);
            this.cmdGPU.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdGPU.Image = ((System.Drawing.Image)(resources.GetObject("cmdGPU.Image")));
            this.cmdGPU.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdGPU.Location = new System.Drawing.Point(359, 9);
            this.cmdGPU.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdGPU.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdGPU.Name = "cmdGPU";
            this.cmdGPU.Selected = false;
            this.cmdGPU.Size = new System.Drawing.Size(80, 24);
            this.cmdGPU.SuppressInventorSelectSetChanges = true;
            this.cmdGPU.TabIndex = 5;
            this.cmdGPU.Text = "GPU";
            this.cmdGPU.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdGPU.Click += new System.EventHandler(this.cmdGPU_Click);
            // 
            // pnlGPU
            // 
            this.pnlGPU.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlGPU.Controls.Add(this.grpKernel);
            this.pnlGPU.Controls.Add(this.pnlUnsupportedFaces);
            this.pnlGPU.Controls.Add(this.pnlSaveGPURays);
            this.pnlGPU.Controls.Add(this.grpSimulationMethod);
            this.pnlGPU.Controls.Add(this.pnlSplines);
            this.pnlGPU.Controls.Add(this.pnlPositioning);
            this.pnlGPU.ForeColor = System.Drawing.SystemColors.Control;
            this.pnlGPU.Location = new System.Drawing.Point(1293, 47);
            this.pnlGPU.Name = "pnlGPU";
            this.pnlGPU.Size = new System.Drawing.Size(607, 579);
            this.pnlGPU.TabIndex = 213;
            // 
            // grpKernel
            // 
            this.grpKernel.BackColor = System.Drawing.Color.Transparent;
            this.grpKernel.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpKernel.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpKernel.CaptionText = "OpenCL Kernel Modules";
            this.grpKernel.Controls.Add(this.radDynamicConfig);
            this.grpKernel.Controls.Add(this.radFullConfig);
            this.grpKernel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.grpKernel.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.grpKernel.Location = new System.Drawing.Point(12, 501);
            this.grpKernel.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpKernel.Name = "grpKernel";
            this.grpKernel.Size = new System.Drawing.Size(588, 60);
            this.grpKernel.TabIndex = 215;
            // 
            // radDynamicConfig
            // 
            this.radDynamicConfig.AutoSize = true;
            this.radDynamicConfig.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radDynamicConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radDynamicConfig.Location = new System.Drawing.Point(320, 24);
            this.radDynamicConfig.Name = "radDynamicConfig";
            this.radDynamicConfig.Size = new System.Drawing.Size(107, 17);
            this.radDynamicConfig.TabIndex = 215;
            this.radDynamicConfig.Text = "Load dynamically";
            this.radDynamicConfig.UseVisualStyleBackColor = true;
            // 
            // radFullConfig
            // 
            this.radFullConfig.AutoSize = true;
            this.radFullConfig.Checked = true;
            this.radFullConfig.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radFullConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radFullConfig.Location = new System.Drawing.Point(32, 23);
            this.radFullConfig.Name = "radFullConfig";
            this.radFullConfig.Size = new System.Drawing.Size(107, 17);
            this.radFullConfig.TabIndex = 214;
            this.radFullConfig.TabStop = true;
            this.radFullConfig.Text = "Load all functions";
            this.radFullConfig.UseVisualStyleBackColor = true;
            // 
            // pnlUnsupportedFaces
            // 
            this.pnlUnsupportedFaces.BackColor = System.Drawing.Color.Transparent;
            this.pnlUnsupportedFaces.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.pnlUnsupportedFaces.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlUnsupportedFaces.CaptionText = "Unsupported Face Type Approximation";
            this.pnlUnsupportedFaces.Controls.Add(this.radIgnoreUnsupportedFailed);
            this.pnlUnsupportedFaces.Controls.Add(this.lblPolygons);
            this.pnlUnsupportedFaces.Controls.Add(this.numPolygonCount);
            this.pnlUnsupportedFaces.Controls.Add(this.chkPolygonCountWarning);
            this.pnlUnsupportedFaces.Controls.Add(this.radAutoApproximation);
            this.pnlUnsupportedFaces.Controls.Add(this.radShowUnsupported);
            this.pnlUnsupportedFaces.Controls.Add(this.label3);
            this.pnlUnsupportedFaces.Controls.Add(this.numPolygonTolerance);
            this.pnlUnsupportedFaces.Controls.Add(this.lblTriangleMeshTolerance);
            this.pnlUnsupportedFaces.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlUnsupportedFaces.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Black;
            this.pnlUnsupportedFaces.Location = new System.Drawing.Point(12, 242);
            this.pnlUnsupportedFaces.MinimumSize = new System.Drawing.Size(20, 20);
            this.pnlUnsupportedFaces.Name = "pnlUnsupportedFaces";
            this.pnlUnsupportedFaces.Size = new System.Drawing.Size(588, 187);
            this.pnlUnsupportedFaces.TabIndex = 214;
            // 
            // radIgnoreUnsupportedFailed
            // 
            this.radIgnoreUnsupportedFailed.AutoSize = true;
            this.radIgnoreUnsupportedFailed.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radIgnoreUnsupportedFailed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radIgnoreUnsupportedFailed.Location = new System.Drawing.Point(32, 88);
            this.radIgnoreUnsupportedFailed.Name = "radIgnoreUnsupportedFailed";
            this.radIgnoreUnsupportedFailed.Size = new System.Drawing.Size(259, 17);
            this.radIgnoreUnsupportedFailed.TabIndex = 215;
            this.radIgnoreUnsupportedFailed.Text = "Ignore unsupported geometry / failed translations";
            this.radIgnoreUnsupportedFailed.UseVisualStyleBackColor = true;
            // 
            // lblPolygons
            // 
            this.lblPolygons.AutoSize = true;
            this.lblPolygons.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPolygons.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPolygons.Location = new System.Drawing.Point(418, 151);
            this.lblPolygons.Name = "lblPolygons";
            this.lblPolygons.Size = new System.Drawing.Size(46, 18);
            this.lblPolygons.TabIndex = 214;
            this.lblPolygons.Text = "polygons";
            this.lblPolygons.UseCompatibleTextRendering = true;
            // 
            // numPolygonCount
            // 
            this.numPolygonCount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numPolygonCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numPolygonCount.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numPolygonCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numPolygonCount.IsInteger = true;
            this.numPolygonCount.Location = new System.Drawing.Point(320, 149);
            this.numPolygonCount.MaxValue = 50D;
            this.numPolygonCount.MinValue = 0D;
            this.numPolygonCount.Name = "numPolygonCount";
            this.numPolygonCount.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.numPolygonCount.Precision = ((byte)(12));
            this.numPolygonCount.Size = new System.Drawing.Size(88, 21);
            this.numPolygonCount.StaticColor = false;
            this.numPolygonCount.TabIndex = 213;
            this.numPolygonCount.Text = "10000";
            this.numPolygonCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numPolygonCount.UseMinMaxValue = false;
            this.numPolygonCount.Value = 10000D;
            this.numPolygonCount.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // chkPolygonCountWarning
            // 
            this.chkPolygonCountWarning.AutoSize = true;
            this.chkPolygonCountWarning.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkPolygonCountWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkPolygonCountWarning.Location = new System.Drawing.Point(32, 152);
            this.chkPolygonCountWarning.Name = "chkPolygonCountWarning";
            this.chkPolygonCountWarning.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkPolygonCountWarning.Size = new System.Drawing.Size(167, 17);
            this.chkPolygonCountWarning.TabIndex = 212;
            this.chkPolygonCountWarning.Text = "Show a warning for more than ";
            this.chkPolygonCountWarning.UseVisualStyleBackColor = false;
            // 
            // radAutoApproximation
            // 
            this.radAutoApproximation.AutoSize = true;
            this.radAutoApproximation.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radAutoApproximation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radAutoApproximation.Location = new System.Drawing.Point(32, 56);
            this.radAutoApproximation.Name = "radAutoApproximation";
            this.radAutoApproximation.Size = new System.Drawing.Size(349, 17);
            this.radAutoApproximation.TabIndex = 211;
            this.radAutoApproximation.Text = "Automatically translate unsupported faces as polygon approximation";
            this.radAutoApproximation.UseVisualStyleBackColor = true;
            // 
            // radShowUnsupported
            // 
            this.radShowUnsupported.AutoSize = true;
            this.radShowUnsupported.Checked = true;
            this.radShowUnsupported.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radShowUnsupported.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radShowUnsupported.Location = new System.Drawing.Point(32, 24);
            this.radShowUnsupported.Name = "radShowUnsupported";
            this.radShowUnsupported.Size = new System.Drawing.Size(227, 17);
            this.radShowUnsupported.TabIndex = 210;
            this.radShowUnsupported.TabStop = true;
            this.radShowUnsupported.Text = "Display summary of unsupported geometry";
            this.radShowUnsupported.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(418, 120);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(18, 18);
            this.label3.TabIndex = 195;
            this.label3.Text = "cm";
            this.label3.UseCompatibleTextRendering = true;
            // 
            // numPolygonTolerance
            // 
            this.numPolygonTolerance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.numPolygonTolerance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numPolygonTolerance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numPolygonTolerance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.numPolygonTolerance.IsInteger = false;
            this.numPolygonTolerance.Location = new System.Drawing.Point(320, 118);
            this.numPolygonTolerance.MaxValue = 50D;
            this.numPolygonTolerance.MinValue = 0D;
            this.numPolygonTolerance.Name = "numPolygonTolerance";
            this.numPolygonTolerance.ParameterType = FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
            this.numPolygonTolerance.Precision = ((byte)(10));
            this.numPolygonTolerance.Size = new System.Drawing.Size(88, 21);
            this.numPolygonTolerance.StaticColor = false;
            this.numPolygonTolerance.TabIndex = 193;
            this.numPolygonTolerance.Text = "0,002";
            this.numPolygonTolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numPolygonTolerance.UseMinMaxValue = false;
            this.numPolygonTolerance.Value = 0.002D;
            this.numPolygonTolerance.ValueRestriction = FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // lblTriangleMeshTolerance
            // 
            this.lblTriangleMeshTolerance.AutoSize = true;
            this.lblTriangleMeshTolerance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTriangleMeshTolerance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTriangleMeshTolerance.Location = new System.Drawing.Point(32, 120);
            this.lblTriangleMeshTolerance.Name = "lblTriangleMeshTolerance";
            this.lblTriangleMeshTolerance.Size = new System.Drawing.Size(115, 18);
            this.lblTriangleMeshTolerance.TabIndex = 194;
            this.lblTriangleMeshTolerance.Text = "Triangle mesh tolerance";
            this.lblTriangleMeshTolerance.UseCompatibleTextRendering = true;
            // 
            // pnlDetector
            // 
            this.pnlDetector.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDetector.Controls.Add(this.grpDetectorDisplayImage);
            this.pnlDetector.Controls.Add(this.grpDetectorSize);
            this.pnlDetector.ForeColor = System.Drawing.SystemColors.Control;
            this.pnlDetector.Location = new System.Drawing.Point(668, 516);
            this.pnlDetector.Name = "pnlDetector";
            this.pnlDetector.Size = new System.Drawing.Size(607, 431);
            this.pnlDetector.TabIndex = 215;
            this.pnlDetector.Visible = false;
            // 
            // grpDetectorDisplayImage
            // 
            this.grpDetectorDisplayImage.BackColor = System.Drawing.Color.Transparent;
            this.grpDetectorDisplayImage.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpDetectorDisplayImage.CaptionForeColor = System.Drawing.Color.Empty;
            this.grpDetectorDisplayImage.CaptionText = "Detector Image Type";
            this.grpDetectorDisplayImage.Controls.Add(this.lblDetectorOverlay);
            this.grpDetectorDisplayImage.Controls.Add(this.optPlotColorimetry);
            this.grpDetectorDisplayImage.Controls.Add(this.cmbFilters);
            this.grpDetectorDisplayImage.Controls.Add(this.optPlotIlluminance);
            this.grpDetectorDisplayImage.Controls.Add(this.optPlotIrradiance);
            this.grpDetectorDisplayImage.ForeColor = System.Drawing.SystemColors.Control;
            this.grpDetectorDisplayImage.GroupBorderColor = FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpDetectorDisplayImage.Location = new System.Drawing.Point(12, 115);
            this.grpDetectorDisplayImage.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpDetectorDisplayImage.Name = "grpDetectorDisplayImage";
            this.grpDetectorDisplayImage.Size = new System.Drawing.Size(588, 107);
            this.grpDetectorDisplayImage.TabIndex = 235;
            // 
            // lblDetectorOverlay
            // 
            this.lblDetectorOverlay.AutoSize = true;
            this.lblDetectorOverlay.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDetectorOverlay.ForeColor = System.Drawing.SystemColors.Control;
            this.lblDetectorOverlay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDetectorOverlay.Location = new System.Drawing.Point(32, 60);
            this.lblDetectorOverlay.Name = "lblDetectorOverlay";
            this.lblDetectorOverlay.Size = new System.Drawing.Size(70, 13);
            this.lblDetectorOverlay.TabIndex = 176;
            this.lblDetectorOverlay.Text = "Color Overlay";
            // 
            // optPlotColorimetry
            // 
            this.optPlotColorimetry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optPlotColorimetry.AutoSize = true;
            this.optPlotColorimetry.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.optPlotColorimetry.Checked = true;
            this.optPlotColorimetry.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optPlotColorimetry.ForeColor = System.Drawing.Color.DarkGray;
            this.optPlotColorimetry.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.optPlotColorimetry.Location = new System.Drawing.Point(32, 24);
            this.optPlotColorimetry.Name = "optPlotColorimetry";
            this.optPlotColorimetry.Size = new System.Drawing.Size(77, 17);
            this.optPlotColorimetry.TabIndex = 228;
            this.optPlotColorimetry.TabStop = true;
            this.optPlotColorimetry.Text = "True Colors";
            this.optPlotColorimetry.UseVisualStyleBackColor = true;
            this.optPlotColorimetry.CheckedChanged += new System.EventHandler(this.optPlotColorimetry_CheckedChanged);
            // 
            // cmbFilters
            // 
            this.cmbFilters.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.cmbFilters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFilters.Enabled = false;
            this.cmbFilters.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbFilters.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmbFilters.ForeColor = System.Drawing.Color.DarkGray;
            this.cmbFilters.FormattingEnabled = true;
            this.cmbFilters.Items.AddRange(new object[] {
            "Heatmap (256 colors)",
            "Heatmap (16 colors)",
            "Greyscale"});
            this.cmbFilters.Location = new System.Drawing.Point(215, 57);
            this.cmbFilters.Name = "cmbFilters";
            this.cmbFilters.Size = new System.Drawing.Size(268, 21);
            this.cmbFilters.TabIndex = 229;
            this.cmbFilters.SelectedIndexChanged += new System.EventHandler(this.cmbFilters_SelectedIndexChanged);
            // 
            // optPlotIlluminance
            // 
            this.optPlotIlluminance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optPlotIlluminance.AutoSize = true;
            this.optPlotIlluminance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.optPlotIlluminance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optPlotIlluminance.ForeColor = System.Drawing.Color.DarkGray;
            this.optPlotIlluminance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.optPlotIlluminance.Location = new System.Drawing.Point(215, 25);
            this.optPlotIlluminance.Name = "optPlotRalnedexnce";
            this.optPlotIlluminance.Size = new System.Drawing.Size(81, 17);
            this.optPlotIlluminance.TabIndex = 227;
            this.optPlotIlluminance.Text = "Ralnedexnce";
            this.optPlotIlluminance.UseVisualStyleBackColor = true;
            this.optPlotIlluminance.CheckedChanged += new System.EventHandler(this.optPlotColorimetry_CheckedChanged);
            // 
            // optPlotIrradiance
            // 
            this.optPlotIrradiance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.optPlotIrradiance.AutoSize = true;
            this.optPlotIrradiance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.optPlotIrradiance.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optPlotIrradiance.ForeColor = System.Drawing.Color.DarkGray;
            this.optPlotIrradiance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.optPlotIrradiance.Location = new System.Drawing.Point(409, 25);
            this.optPlotIrradiance.Name = "optPlotIrradiance";
            this.optPlotIrradiance.Size = new System.Drawing.Size(74, 17);
            this.optPlotIrradiance.TabIndex = 226;
            this.optPlotIrradiance.Text = "Irradiance";
            this.optPlotIrradiance.UseVisualStyleBackColor = true;
            this.optPlotIrradiance.CheckedChanged += new System.EventHandler(this.optPlotColorimetry_CheckedChanged);
            // 
            // cmdDetector
            // 
            this.cmdDetector.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDetector.Font = new System.Drawing.Font("Calibri", 7F);
            this.cmdDetector.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdDetector.Image = ((System.Drawing.Image)(resources.GetObject("cmdDetector.Image")));
            this.cmdDetector.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdDetector.Location = new System.Drawing.Point(445, 9);
            this.cmdDetector.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdDetector.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdDetector.Name = "cmdDetector";
            this.cmdDetector.Selected = false;
            this.cmdDetector.Size = new System.Drawing.Size(80, 24);
            this.cmdDetector.SuppressInventorSelectSetChanges = true;
            this.cmdDetector.TabIndex = 6;
            this.cmdDetector.Text = "Detector";
            this.cmdDetector.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDetector.Click += new System.EventHandler(this.cmdDetector_Click);
            // 
            // frmGeneralSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.ClientSize = new System.Drawing.Size(640, 691);
            this.Controls.Add(this.cmdDetector);
            this.Controls.Add(this.pnlDetector);
            this.Controls.Add(this.pnlGPU);
            this.Controls.Add(this.cmdGPU);
            this.Controls.Add(this.pnlSimulationdefault);
            this.Controls.Add(this.cmdSimulation);
            this.Controls.Add(this.cmdAnimation);
            this.Controls.Add(this.pnlAnimation);
            this.Controls.Add(this.cmdGeneral);
            this.Controls.Add(this.cmdGUI);
            this.Controls.Add(this.pnlGUI);
            this.Controls.Add(this.pnlGeneral);
            this.Controls.Add(this.chkLogExceptions);
            this.Controls.Add(this.cmdReset);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.MinimumSize = new System.Drawing.Size(656, 730);
            this.Name = "frmGeneralSettings";
            this.Opacity = 0.99999999999999989D;
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LambdaSpect Settings";
            this.Shown += new System.EventHandler(this.frmGeneralSettings_Shown);
            this.pnlAnimation.ResumeLayout(false);
            this.grpViews.ResumeLayout(false);
            this.grpViews.PerformLayout();
            this.grpSerialSim.ResumeLayout(false);
            this.grpFrame.ResumeLayout(false);
            this.grpFrame.PerformLayout();
            this.pnlGUI.ResumeLayout(false);
            this.grpOpenOnSelect.ResumeLayout(false);
            this.grpOpenOnSelect.PerformLayout();
            this.grpApplication.ResumeLayout(false);
            this.grpApplication.PerformLayout();
            this.pnlDarkLight.ResumeLayout(false);
            this.pnlDarkLight.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.grpUnitOfMeasure.ResumeLayout(false);
            this.grpUnitOfMeasure.PerformLayout();
            this.pnlGeneral.ResumeLayout(false);
            this.grpInventorObjects.ResumeLayout(false);
            this.grpInventorObjects.PerformLayout();
            this.grpLsComponentsSavePath.ResumeLayout(false);
            this.grpLsComponentsSavePath.PerformLayout();
            this.grpGlass.ResumeLayout(false);
            this.grpGlass.PerformLayout();
            this.grpOnCollision.ResumeLayout(false);
            this.grpOnCollision.PerformLayout();
            this.grpLightSim.ResumeLayout(false);
            this.grpLightSim.PerformLayout();
            this.grpDetectorSize.ResumeLayout(false);
            this.grpDetectorSize.PerformLayout();
            this.pnlSimulationdefault.ResumeLayout(false);
            this.grpSunLightSource.ResumeLayout(false);
            this.grpSunLightSource.PerformLayout();
            this.pnlSunTargetOptions.ResumeLayout(false);
            this.pnlSunTargetOptions.PerformLayout();
            this.grpRichSpectrumHandling.ResumeLayout(false);
            this.grpRichSpectrumHandling.PerformLayout();
            this.grpRaysLiveSpan.ResumeLayout(false);
            this.grpRaysLiveSpan.PerformLayout();
            this.grpDebugging.ResumeLayout(false);
            this.grpDebugging.PerformLayout();
            this.pnlSaveGPURays.ResumeLayout(false);
            this.pnlSaveGPURays.PerformLayout();
            this.pnlSplines.ResumeLayout(false);
            this.pnlSplines.PerformLayout();
            this.pnlPositioning.ResumeLayout(false);
            this.pnlPositioning.PerformLayout();
            this.grpSimulationMethod.ResumeLayout(false);
            this.grpSimulationMethod.PerformLayout();
            this.pnlGPU.ResumeLayout(false);
            this.grpKernel.ResumeLayout(false);
            this.grpKernel.PerformLayout();
            this.pnlUnsupportedFaces.ResumeLayout(false);
            this.pnlUnsupportedFaces.PerformLayout();
            this.pnlDetector.ResumeLayout(false);
            this.grpDetectorDisplayImage.ResumeLayout(false);
            this.grpDetectorDisplayImage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
