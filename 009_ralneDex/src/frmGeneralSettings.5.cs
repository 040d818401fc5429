/*
 * A settings dialog that works on a private copy of the application's general settings. When the
 * form is shown, it builds that copy, fills the detector gradient list and calls
 * ShowSettingsInForm. OK reads each control back into the copy, saves it with SaveSettingsToFile,
 * installs it as FX64_Utility.FenvoZaApplication.GeneralSettings and closes. On the way, it may
 * close the browser dialog, refresh the ray counts of open forms and write the detector size
 * straight to the application's SimulationSettings. Cancel only restores the back color style
 * captured when the form was created, and StyleChanged and UomChanged tell the caller afterwards
 * what the OK path changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex
{
    public partial class frmGeneralSettings : ralneDex.FX64_Controls.FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
    {
        /// <summary>
        /// Style read at load time; cmdOK_Click compares it, together with transparentAtLoadTime,
        /// with the chosen style to decide whether styleChanged becomes true.
        /// </summary>
        private FX64_FenvoZaApplication.eBackColorStyle backColorStyleAtLoadTime;
        private FX64_Controls.FX64_GroupBox grpGlass;
        private FX64_Controls.FX64_ComboBox cmbLSGlass;
        private FX64_Controls.FX64_CheckBox chkGlassTreatment;
        private FX64_Controls.FX64_ButtonMiddle cmdCancel;
        private FX64_Controls.FX64_ButtonMiddle cmdOK;
        private FX64_Controls.FX64_GroupBox grpLightSim;
        private FX64_Controls.FX64_CheckBox chkIgnoreInvisible;
        private FX64_Controls.FX64_GroupBox grpApplication;
        private FX64_Controls.FX64_CheckBox chkIgnoreDisabled;
        private FX64_Controls.FX64_RadioButton radDark;
        private Label lblBackColor;
        private FX64_Controls.FX64_RadioButton radLight;
        private FX64_Controls.FX64_ButtonMiddle cmdReset;
        private FX64_Controls.FX64_CheckBox chkLogExceptions;
        public FX64_Controls.FX64_RadioButton radThrough;
        public FX64_Controls.FX64_RadioButton radEndRay;
        public FX64_Controls.FX64_RadioButton radPickFace;
        private FX64_Controls.FX64_GroupBox grpOnCollision;
        private Panel pnlGeneral;
        private Panel pnlGUI;
        private FX64_Controls.FX64_ButtonMiddle cmdGeneral;
        private FX64_Controls.FX64_ButtonMiddle cmdGUI;
        private Panel pnlAnimation;
        private FX64_Controls.FX64_GroupBox grpFrame;
        private Label label2;
        private Label lblFrameSize;
        public FX64_Controls.FX64_NumericBox txtSizeX;
        public FX64_Controls.FX64_NumericBox txtSizeY;
        private FX64_Controls.FX64_GroupBox grpViews;
        internal FX64_Controls.FX64_CheckBox chkBottom;
        private FX64_Controls.FX64_CheckBox chkBack;
        private FX64_Controls.FX64_CheckBox chkRight;
        internal FX64_Controls.FX64_CheckBox chkTop;
        private FX64_Controls.FX64_CheckBox chkFront;
        private FX64_Controls.FX64_CheckBox chkLeft;
        private FX64_Controls.FX64_CheckBox chkIsoBottomLeft;
        private FX64_Controls.FX64_CheckBox chkIsoTopLeft;
        private FX64_Controls.FX64_CheckBox chkIsoBottomRight;
        private FX64_Controls.FX64_CheckBox chkIsoTopRight;
        private FX64_Controls.FX64_ButtonMiddle cmdAnimation;
        private Panel pnlDarkLight;
        private Label lblBackStyle;
        private Panel panel1;
        private FX64_Controls.FX64_RadioButton radTransparent;
        private FX64_Controls.FX64_RadioButton radOpaque;
        private FX64_Controls.FX64_GroupBox grpOpenOnSelect;
        private FX64_Controls.FX64_RadioButton radInventorSelection;
        private FX64_Controls.FX64_RadioButton radBrowserSelection;
        private FX64_Controls.FX64_StaticColorLabel labHighlightColor;
        private Label lblColor;
        private FX64_Controls.FX64_ButtonMiddle cmdSimulation;
        private Panel pnlSimulationdefault;
        private Label lblTIR;
        public FX64_Controls.FX64_NumericBox txtTIRCap;
        public FX64_Controls.FX64_NumericBox txtIntensityThreshold;
        private Label lblMinIntensity;
        private Label lblMax;
        public FX64_Controls.FX64_NumericBox txtIterations;
        public FX64_Controls.FX64_NumericBox txtBeamLength;
        private Label labBeamLength;
        private FX64_Controls.FX64_GroupBox grpLsComponentsSavePath;
        private FX64_Controls.FX64_RadioButton radUserPick;
        private FX64_Controls.FX64_RadioButton radDefaultPath;
        private Label labPercentOfTotalRays;
        public FX64_Controls.FX64_NumericBox numFenvoZaRays;
        private FX64_Controls.FX64_GroupBox grpSimulationMethod;
        private RadioButton radMonteCarloWithoutAbsorbtion;
        private RadioButton radReflectionOnly;
        private RadioButton radTransmissionOnly;
        private RadioButton radMonteCarloWithAbsorbtion;
        private FX64_Controls.FX64_GroupBox grpRichSpectrumHandling;
        private RadioButton radSplitPolychromaticSpectrums;
        private Label labWavelengthOfPolychromaticSpectrum;
        public FX64_Controls.FX64_NumericBox numWavelengthOfPolychromaticSpectrum;
        private RadioButton radTreatRichSpectrumAsOneWavelength;
        private FX64_Controls.FX64_GroupBox grpRaysLiveSpan;
        private FX64_Controls.FX64_GroupBox grpDebugging;
        private FX64_Controls.FX64_GroupBox grpInventorObjects;
        private FX64_Controls.FX64_CheckBox chkLighting;
        private FX64_Controls.FX64_CheckBox chkShowVoidRays;
        private FX64_Controls.FX64_CheckBox chkSplitRays;
        internal FX64_Controls.FX64_CheckBox chkLightOn;
        private FX64_Controls.FX64_GroupBox pnlPositioning;
        private FX64_Controls.FX64_RadioButton optGridRandom;
        private FX64_Controls.FX64_RadioButton optPositionGrid;
        private FX64_Controls.FX64_RadioButton optPositionRandom;
        private FX64_Controls.FX64_CheckBox chkCoatingRenderstyles;
        private FX64_Controls.FX64_GroupBox grpSerialSim;
        private FX64_Controls.FX64_CheckBox chkDetectorNames;
        private FX64_Controls.FX64_CheckBox chkRewind;
        private FX64_Controls.FX64_GroupBox grpDetectorSize;
        private FX64_Controls.FX64_RadioButton radFixedSize;
        public FX64_Controls.FX64_NumericBox numFixedSize;
        private FX64_Controls.FX64_RadioButton radPixelSize;
        private Label labPixel;
        private Label labMillimeter;
        public FX64_Controls.FX64_NumericBox numDetectorResolution;
        private FX64_Controls.FX64_GroupBox pnlSplines;
        private Label label1;
        public FX64_Controls.FX64_NumericBox numTolerance;
        private Label lblPolyLine;
        private FX64_Controls.FX64_GroupBox pnlSaveGPURays;
        private FX64_Controls.FX64_CheckBox chkSaveRays;
        private FX64_Controls.FX64_ButtonMiddle cmdGPU;
        private Panel pnlGPU;
        private FX64_Controls.FX64_GroupBox pnlUnsupportedFaces;
        private Label lblPolygons;
        public FX64_Controls.FX64_NumericBox numPolygonCount;
        private FX64_Controls.FX64_CheckBox chkPolygonCountWarning;
        private FX64_Controls.FX64_RadioButton radAutoApproximation;
        private FX64_Controls.FX64_RadioButton radShowUnsupported;
        private Label label3;
        public FX64_Controls.FX64_NumericBox numPolygonTolerance;
        private Label lblTriangleMeshTolerance;
        private FX64_Controls.FX64_GroupBox grpKernel;
        private FX64_Controls.FX64_GroupBox grpUnitOfMeasure;
        private FX64_Controls.FX64_ComboBox cmbLengthUnits;
        private Label lblLengthUnit;
        private FX64_Controls.FX64_RadioButton radIgnoreUnsupportedFailed;
        private FX64_Controls.FX64_RadioButton radDynamicConfig;
        private FX64_Controls.FX64_RadioButton radFullConfig;
        internal ralneDex.FX64_Controls.FX64_CheckBox chkFakeColorDispersion;
        private FX64_Controls.FX64_GroupBox grpSunLightSource;
        private Panel pnlSunTargetOptions;
        private RadioButton radSunTargetMaterial;
        private RadioButton radSunTargetCoating;
        private RadioButton radSunTargetBoth;
        private RadioButton radSunOpticalItems;
        private RadioButton radSunFullAssembly;
        private Panel pnlDetector;
        private FX64_Controls.FX64_GroupBox grpDetectorDisplayImage;
        private FX64_Detector.FX64_RadioButton optPlotColorimetry;
        internal ComboBox cmbFilters;
        private FX64_Detector.FX64_RadioButton optPlotIlluminance;
        private FX64_Detector.FX64_RadioButton optPlotIrradiance;
        private Label lblDetectorOverlay;
        private FX64_Controls.FX64_ButtonMiddle cmdDetector;
        private FX64_Controls.FX64_CheckBox chkEnableGPUDebug;
        /// <summary>
        /// Working copy built in frmGeneralSettings_Shown from the application's current settings;
        /// it stays null until then, and cmdOK_Click writes every control into it before installing
        /// it. Cancel never assigns it to the application, so the application's settings object
        /// stays as it was.
        /// </summary>
        private FX64_GeneralSettings mySettings = null;
        /// <summary>
        /// Captured by the field initializer, so it holds the global style from when the form
        /// object was constructed; cmdCancel_Click writes it back to FX64_Utility.BackColorStyle.
        /// </summary>
        private FX64_FenvoZaApplication.eBackColorStyle originalStyle = FX64_Utility.BackColorStyle;
        /// <summary>
        /// Set to true only in cmdOK_Click, when the background style or transparency differs from
        /// load time; nothing here resets it to false.
        /// </summary>
        private bool styleChanged = false;
        /// <summary>
        /// Set to true only in cmdOK_Click, when the length unit picked in cmbLengthUnits differs
        /// from the one stored in mySettings.
        /// </summary>
        private bool uomChanged = false;
        /// <summary>
        /// Compared in cmdOK_Click with the chosen radTransparent state; a difference alone is
        /// enough to set styleChanged.
        /// </summary>
        private bool transparentAtLoadTime = false;
        private bool bInit = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the controls, keeps the form invisible with zero opacity, applies the style and
        /// tags each view checkbox with the eAdditionalViews value it stands for.
        /// </summary>
        public frmGeneralSettings()
        {
            InitializeComponent();

            // We don't want the user to see this form here, just yet.
            Opacity = 0.0;



            // Sets the Style on Startup
            // It must be done here to get the correct style
            // shown after reopening this window
            SetStyleToControl();

            // cmdOK_Click turns every checked CheckBox inside grpViews back into a view by casting
            // its Tag to eAdditionalViews, so any checkbox placed in grpViews must be tagged here
            // or that cast fails.
            this.chkBack.Tag = FX64_Animation_BaseSettings.eAdditionalViews.Back;
            this.chkBottom.Tag = FX64_Animation_BaseSettings.eAdditionalViews.Bottom;
            this.chkFront.Tag = FX64_Animation_BaseSettings.eAdditionalViews.Front;
            this.chkIsoBottomLeft.Tag = FX64_Animation_BaseSettings.eAdditionalViews.IsoBottomLeft;
            this.chkIsoBottomRight.Tag = FX64_Animation_BaseSettings.eAdditionalViews.IsoBottomRight;
            this.chkIsoTopLeft.Tag = FX64_Animation_BaseSettings.eAdditionalViews.IsoTopLeft;
            this.chkIsoTopRight.Tag = FX64_Animation_BaseSettings.eAdditionalViews.IsoTopRight;
            this.chkLeft.Tag = FX64_Animation_BaseSettings.eAdditionalViews.Left;
            this.chkRight.Tag = FX64_Animation_BaseSettings.eAdditionalViews.Right;
            this.chkTop.Tag = FX64_Animation_BaseSettings.eAdditionalViews.Top;


        }

        private void chkHighlight_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gets a value indicating if the background style setting changed.
        /// </summary>
        /// <value>
        /// <c>true</c> if background style changed; otherwise, <c>false</c>.
        /// </value>
        public bool StyleChanged
        {
            get
            {
                return styleChanged;
            }
        }

        /// <summary>
        /// True once OK has stored a different length unit; after Cancel it stays false.
        /// </summary>
        public bool UomChanged
        {
            get
            {
                return uomChanged;
            }
        }

        /// <summary>
        /// Copies each control into mySettings, then handles the side effects of the new values,
        /// persists them, installs the copy as the application's settings and closes with
        /// DialogResult.OK.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            mySettings.DefaultGlassName = cmbLSGlass.Text;
            // Anything other than radDark being checked is stored as Light.
            mySettings.BackColorStyle = (radDark.Checked ? FX64_FenvoZaApplication.eBackColorStyle.Dark :
                                            FX64_FenvoZaApplication.eBackColorStyle.Light);
            mySettings.BackgroundTransparent = radTransparent.Checked;
            mySettings.TreatInventorGlassAsLSGlass = chkGlassTreatment.Checked;
            mySettings.IgnoreInvisibleParts = chkIgnoreInvisible.Checked;
            mySettings.IgnoreDisabledParts = chkIgnoreDisabled.Checked;
            mySettings.bCreateLogFiles = chkLogExceptions.Checked;
            mySettings.bUserdefinedComponentSavePaths = radUserPick.Checked;
            mySettings.HighlightColor = OpticData.FX64_Color.FromSystemDrawingColor(labHighlightColor.BackColor);
            // The start command is always set to SimulationStart, whatever the controls show.
            mySettings.StartCommand = FX64_GeneralSettings.eStartcommand.SimulationStart;
            mySettings.SelectionBehavior = (radBrowserSelection.Checked ? FX64_GeneralSettings.DialogSelectionEnum.Browser : FX64_GeneralSettings.DialogSelectionEnum.Selection);
            mySettings.PartialReflections = chkSplitRays.Checked;
            mySettings.ShowVoidRays = chkShowVoidRays.Checked;
            mySettings.LightOn = chkLightOn.Checked;
            mySettings.IterationsCount = txtIterations.Value;
            // The box holds a percentage and the setting a fraction, so an entry of 5 is stored as
            // 0.05.
            mySettings.IntensityThreshold = this.txtIntensityThreshold.Value / 100;
            mySettings.BeamLength = txtBeamLength.Value;
            // The cast truncates toward zero, so 3.7 in the box becomes a cap of 3 reflections.
            mySettings.MaxTotalInternalReflections = (int)txtTIRCap.Value;
            // If none of the four method radios is checked, PropagationMechanism keeps the value
            // it had in the copy.
            if (radMonteCarloWithAbsorbtion.Checked)
                mySettings.PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.MonteCarlo_withAbsorbtion;
            else if (radMonteCarloWithoutAbsorbtion.Checked)
                mySettings.PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.MonteCarlo_withoutAbsorbtion;
            else if (radReflectionOnly.Checked)
                mySettings.PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.ReflectionOnly;
            else if (radTransmissionOnly.Checked)
                mySettings.PropagationMechanism = GeometryDefinitions.Coating.PropagationMechanismEnum.TransmissionOnly;

            mySettings.LineSegmentTolerance = numTolerance.Value;
            mySettings.DPolygonTolerance = numPolygonTolerance.Value;
            mySettings.IPolygonWarningCount = (int)numPolygonCount.Value;
            mySettings.BWarnAtPolygonCount = chkPolygonCountWarning.Checked;
            mySettings.BTriangleRaytracing = radAutoApproximation.Checked;
            mySettings.BIgnoreTranslationErrors = radIgnoreUnsupportedFailed.Checked;
            mySettings.BLoadPolynomialSolver = radFullConfig.Checked;
            mySettings.SingleWavelength = numWavelengthOfPolychromaticSpectrum.Value;
            mySettings.Dispersion = radSplitPolychromaticSpectrums.Checked;
            mySettings.FakeColorDispersion = chkFakeColorDispersion.Checked;
            mySettings.SceneLighting = chkLighting.Checked;
            mySettings.CoatingRenderstyles = chkCoatingRenderstyles.Checked;
            mySettings.DebugRaysPercentage = this.numFenvoZaRays.Value;
            // As with the propagation method, Distribution is left unchanged when no positioning
            // radio is checked.
            if (this.optGridRandom.Checked)
                mySettings.Distribution = FX64_Beam.PointDistributionEnum.GridRandomDistribution;
            else if (optPositionGrid.Checked)
                mySettings.Distribution = FX64_Beam.PointDistributionEnum.GridDistribution;
            else if (optPositionRandom.Checked)
                mySettings.Distribution = FX64_Beam.PointDistributionEnum.RandomDistribution;

            // The list is cleared and rebuilt so that views the user unchecked disappear; the new
            // order follows the order of grpViews.Controls, not the order of the enum.
            mySettings.AnimationBaseSettings.SelectedViews.Clear();
            foreach (var cb in this.grpViews.Controls.OfType<CheckBox>())
            {
                if (cb.Checked)
                    mySettings.AnimationBaseSettings.SelectedViews.Add(
                    (FX64_Animation_BaseSettings.eAdditionalViews)(cb.Tag));
            }

            mySettings.AnimationBaseSettings.MainFrameWidth = (int)txtSizeX.Value;
            mySettings.AnimationBaseSettings.MainFrameHeight = (int)txtSizeY.Value;
            // Rewind is always stored as false; chkRewind is not read here.
            mySettings.AnimationBaseSettings.Rewind = false;
            mySettings.AnimationBaseSettings.SerialSimDetectorNames = chkDetectorNames.Checked;




            // The chosen style is compared with the global style, not with the load-time value.
            // When they differ, the global style is updated and any open browser dialog is closed.
            if (mySettings.BackColorStyle != ralneDex.FX64_Utility.BackColorStyle)
            {
                ralneDex.FX64_Utility.BackColorStyle = mySettings.BackColorStyle;

                if (FX64_Utility.FenvoZaApplication.BrowserDialog != null)
                {
                    FX64_Utility.FenvoZaApplication.BrowserDialog.Close();
                }
            }

            // The behavior is stored as the name of the checked radio. If none is checked, it
            // stays an empty string; if several are checked, the later test wins, so radThrough
            // beats radPickFace, which beats radEndRay.
            string sCollisionBehavior = "";
            if (this.radEndRay.Checked) sCollisionBehavior = "radEndRay";
            if (this.radPickFace.Checked) sCollisionBehavior = "radPickFace";
            if (this.radThrough.Checked) sCollisionBehavior = "radThrough";
            mySettings.RayEdgeCollision = sCollisionBehavior;

            // A change in either color style or transparency since load time counts as a style
            // change for the caller.
            if ((backColorStyleAtLoadTime != mySettings.BackColorStyle)
                            || (transparentAtLoadTime != mySettings.BackgroundTransparent))
            {
                styleChanged = true;
            }

            mySettings.BSaveGPURays = chkSaveRays.Checked;

            // This comparison must run before the assignment two lines down, because afterwards
            // both values are equal and a toggle of GPU debugging would no longer close the
            // browser dialog.
            if (FX64_Utility.FenvoZaApplication.BrowserDialog != null && this.mySettings.BEnableGPUDebug != chkEnableGPUDebug.Checked)
            {
                FX64_Utility.FenvoZaApplication.BrowserDialog.Close();
            }
            mySettings.BEnableGPUDebug = chkEnableGPUDebug.Checked;
            // Lets an open custom light source form recompute its total rays from the settings
            // just written.
            this.UpdateLightSource();
            // The browser dialog may have been closed a few lines above, so the ray count is
            // refreshed only if it still exists and is neither disposed nor disposing.
            if (FX64_Utility.FenvoZaApplication.BrowserDialog != null && !FX64_Utility.FenvoZaApplication.BrowserDialog.IsDisposed && !FX64_Utility.FenvoZaApplication.BrowserDialog.Disposing)
                FX64_Utility.FenvoZaApplication.BrowserDialog.ctlSimulationSettings.UpdateNumberOfRays();

            // The unit is written only when it differs, and that difference is what sets
            // uomChanged.
            if (this.mySettings.LengthUnit != (UnitsOfMeasure.LengthUnit)this.cmbLengthUnits.SelectedItem)
            {
                this.uomChanged = true;
                this.mySettings.LengthUnit = (UnitsOfMeasure.LengthUnit)this.cmbLengthUnits.SelectedItem;
            }

            mySettings.SunLightSourceTargetFullAssemly = this.radSunFullAssembly.Checked;
            // Material wins if checked, then Coating; when neither is checked, the target type
            // falls back to BothOfFace.
            mySettings.SunLightSourceTargetType = this.radSunTargetMaterial.Checked ? Classes.FX64_LightSourceSun.TargetFacesEnum.MaterialOfFace : this.radSunTargetCoating.Checked ? Classes.FX64_LightSourceSun.TargetFacesEnum.CoatingOfFace : Classes.FX64_LightSourceSun.TargetFacesEnum.BothOfFace;

            // These detector values go straight into the application's SimulationSettings rather
            // than into mySettings, so they apply at once, before the copy is installed.
            FX64_Utility.FenvoZaApplication.SimulationSettings.bDetectorFixedSize = this.radFixedSize.Checked;
            // Height and width get the same value, so the fixed detector is square; the cast
            // truncates the value, so 12.9 gives 12 by 12.
            FX64_Utility.FenvoZaApplication.SimulationSettings.DetectorHeight = FX64_Utility.FenvoZaApplication.SimulationSettings.DetectorWidth = (int)this.numFixedSize.Value;
            FX64_Utility.FenvoZaApplication.SimulationSettings.DetectorResolution = numDetectorResolution.Value;
            // Illuminance maps to 1 and irradiance to 2; anything else, such as colorimetry, maps
            // to 0.
            this.mySettings.PlotTypeSelected = this.optPlotIlluminance.Checked ? 1 : this.optPlotIrradiance.Checked ? 2 : 0;
            try
            {
                // The first list entry, the grayscale label in either language, means no overlay
                // (null). Any other string item, such as the edit-list entry, makes the cast
                // throw, and the catch below then also stores null.
                mySettings.DetectorOverlay = this.cmbFilters.Text == "Graustufen" || this.cmbFilters.Text == "Grayscale" ? null : (FX64_Detector.GradientProperties)this.cmbFilters.SelectedItem;
            }
            catch
            {
                mySettings.DetectorOverlay = null;
            }

            // The settings are saved to file before the copy replaces the application's settings,
            // and only then does the form close with OK.
            SaveSettingsToFile();

            FX64_Utility.FenvoZaApplication.GeneralSettings = this.mySettings;

            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Looks for the first open frmCustomLightSource and asks it to display its total rays
        /// again; if no such form is open, nothing happens.
        /// </summary>
        private void UpdateLightSource()
        {
            var form = Application.OpenForms.OfType<ralneDex.Controls.frmCustomLightSource>().FirstOrDefault();

            if (form != null)
                form.DisplayTotalRays();
        }

        /// <summary>
        /// Only the back color style is rolled back; mySettings is dropped without being installed,
        /// so no other setting changes.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // This allows the application to restore the original settings
            // in case the user cancelled the settings window.
            FX64_Utility.BackColorStyle = originalStyle;

            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Creates the working copy and fills cmbFilters before ShowSettingsInForm runs. Any
        /// exception is only logged, so if it happens, mySettings can remain null and the controls
        /// can stay unfilled.
        /// </summary>
        private void frmGeneralSettings_Shown(object sender, EventArgs e)
        {
            try
            {
                mySettings = new FX64_GeneralSettings(FX64_Utility.FenvoZaApplication.GeneralSettings);
                this.FillHeatmaps();
                this.ShowSettingsInForm();
            }
            catch
            {
                FX64_Utility.Log("Exception in frmGeneralSettings_Shown");
            }
        }

        /// <summary>
        /// Fills cmbFilters in a fixed layout: a grayscale label at index 0, then the gradients,
        /// then an edit-list label as the last item. The gradients come from
        /// Data\Heatmaps\Gradients.xml next to the executing assembly, or from two built-in ones.
        /// </summary>
        private void FillHeatmaps()
        {
            var path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Data\Heatmaps\Gradients.xml";
            // BeginUpdate and EndUpdate enclose the whole refill so that the combo box is not
            // redrawn for each added item.
            this.cmbFilters.BeginUpdate();
            this.cmbFilters.Items.Clear();
            // The label text must match the strings that cmdOK_Click tests for, "Graustufen" or
            // "Grayscale", or choosing it would no longer mean no overlay.
            if (FX64_Utility.Language == "Deutsch")
            {
                this.cmbFilters.Items.Add("Graustufen");
            }
            else
            {
                this.cmbFilters.Items.Add("Grayscale");
            }
            List<FX64_Detector.GradientProperties> grads = null;
            if (System.IO.File.Exists(path))
            {
                grads = FX64_Serialization.readXML<List<FX64_Detector.GradientProperties>>(path);
            }

            // When the file is missing or reading it gives null, two defaults are used: the same
            // six colors from blue to red, built with 16 and with 256.
            if (grads == null)
            {
                grads = new List<FX64_Detector.GradientProperties>
                {
                    new FX64_Detector.GradientProperties("Spectrum (16)",new List<Color>{Color.Blue, Color.Cyan,Color.Lime,Color.Yellow,Color.Orange,Color.Red},16),
                    new FX64_Detector.GradientProperties("Spectrum (256)",new List<Color>{Color.Blue, Color.Cyan,Color.Lime,Color.Yellow,Color.Orange,Color.Red},256)
                };
            }
            // The gradients are inserted between the two label entries, so their combo indexes
            // start at 1.
            this.cmbFilters.Items.AddRange(grads.ToArray());
            if (FX64_Utility.Language == "Deutsch")
            {
                this.cmbFilters.Items.Add("<LISTE BEARBEITEN>");
            }
            else
            {
                this.cmbFilters.Items.Add("<EDIT LIST>");
            }
            this.cmbFilters.EndUpdate();
        }
    }
}
