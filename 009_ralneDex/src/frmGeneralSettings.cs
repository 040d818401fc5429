/*
 * Implements the general settings dialog. The constructor takes the designer layout and adds
 * controls in code: the tags on the animation view checkboxes, a language box, the browser and
 * usage-statistics options, and two polarisation plot choices. When the form is shown, a new
 * FX64_GeneralSettings is built from the application's settings into mySettings and displayed.
 * cmdOK_Click copies the controls back into mySettings, writes the detector values straight into
 * the application's simulation settings, saves to file, installs mySettings as the application's
 * settings and closes. cmdCancel_Click only restores the global back colour style and closes.
 */
using static ralneDex.FX64_Beam;
using ElnoNo;
using GeometryDefinitions;
using ralneDex.Controls;
using ralneDex.FX64_Controls;
using RayTracerOpenCL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static ralneDex.Classes.FX64_LightSourceSun;
using static ralneDex.FX64_Animation_BaseSettings;
using static ralneDex.FX64_GeneralSettings;
using static ralneDex.FX64_Utility;
using Application = System.Windows.Forms.Application;
using CheckBox = System.Windows.Forms.CheckBox;
using Control = System.Windows.Forms.Control;
using DetectorRadioButton = FX64_Detector.FX64_RadioButton;
using DialogResult = System.Windows.Forms.DialogResult;
using Font = System.Drawing.Font;
using GradientProperties = FX64_Detector.GradientProperties;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using RadioButton = System.Windows.Forms.RadioButton;

namespace ralneDex;

public partial class frmGeneralSettings : FX64_WindowsForm, FX64_ILocalizable, FX64_IFormWithSettings
{
	/// <summary>
	/// Working settings for the dialog, created in frmGeneralSettings_Shown and handed to the
	/// application only in cmdOK_Click, so a cancelled dialog leaves the application's settings
	/// untouched.
	/// </summary>
	private FX64_GeneralSettings mySettings;

	private ComboBox cmbLanguage;

	private FX64_GroupBox grpLanguage;

	private Label lblLanguageNote;

	/// <summary>
	/// SaveLanguageChoice compares the selection with this value, so an unchanged choice neither
	/// writes the setting nor shows the restart notice.
	/// </summary>
	private string languageAtLoad;

	private FX64_CheckBox chkClassicBrowser;

	/// <summary>
	/// Compared with the saved choice after OK; a difference makes cmdOK_Click call SwitchBrowser
	/// once the dialog has closed.
	/// </summary>
	private bool classicBrowserAtLoad;

	private FX64_CheckBox chkUsageStats;

	private DetectorRadioButton optPlotDegree;

	private DetectorRadioButton optPlotAngle;

	/// <summary>
	/// Set to true by cmdOK_Click when the back colour style or the transparency differs from the
	/// load-time values; nothing here resets it.
	/// </summary>
	private bool styleChanged;

	/// <summary>
	/// Set to true by cmdOK_Click only when the chosen length unit differs from the stored one.
	/// </summary>
	private bool uomChanged;

	/// <summary>
	/// Taken from the global style when the form is constructed, so cmdCancel_Click can put the
	/// global style back.
	/// </summary>
	private FX64_LambdaSpectApplication.eBackColorStyle originalStyle = FX64_Utility.BackColorStyle;

	/// <summary>
	/// This and transparentAtLoadTime are compared with the saved values in cmdOK_Click to decide
	/// StyleChanged.
	/// </summary>
	private FX64_LambdaSpectApplication.eBackColorStyle backColorStyleAtLoadTime;

	private bool transparentAtLoadTime;

	private bool bInit;

	private System.ComponentModel.IContainer components;

	private FX64_GroupBox grpGlass;

	private FX64_ComboBox cmbLSGlass;

	private FX64_CheckBox chkGlassTreatment;

	private FX64_ButtonMiddle cmdCancel;

	private FX64_ButtonMiddle cmdOK;

	private FX64_GroupBox grpLightSim;

	private FX64_CheckBox chkIgnoreInvisible;

	private FX64_GroupBox grpApplication;

	private FX64_CheckBox chkIgnoreDisabled;

	private FX64_RadioButton radDark;

	private Label lblBackColor;

	private FX64_RadioButton radLight;

	private FX64_ButtonMiddle cmdReset;

	private FX64_CheckBox chkLogExceptions;

	private Label lblGpuBackend;

	private FX64_RadioButton optBackendOpenCL;

	private FX64_RadioButton optBackendCUDA;

	private FX64_CheckBox chkUseRemoteServer;

	private Label lblRemoteServerUrl;

	private TextBox txtRemoteServerUrl;

	private Label lblRemoteApiKey;

	private TextBox txtRemoteApiKey;

	private Label lblRemoteTlsThumbprint;

	private TextBox txtRemoteTlsThumbprint;

	public FX64_RadioButton radThrough;

	public FX64_RadioButton radEndRay;

	public FX64_RadioButton radPickFace;

	private FX64_GroupBox grpOnCollision;

	private Panel pnlGeneral;

	private Panel pnlGUI;

	private FX64_ButtonMiddle cmdGeneral;

	private FX64_ButtonMiddle cmdGUI;

	private Panel pnlAnimation;

	private FX64_GroupBox grpFrame;

	private Label label2;

	private Label lblFrameSize;

	public FX64_NumericBox txtSizeX;

	public FX64_NumericBox txtSizeY;

	private FX64_GroupBox grpViews;

	internal FX64_CheckBox chkBottom;

	private FX64_CheckBox chkBack;

	private FX64_CheckBox chkRight;

	internal FX64_CheckBox chkTop;

	private FX64_CheckBox chkFront;

	private FX64_CheckBox chkLeft;

	private FX64_CheckBox chkIsoBottomLeft;

	private FX64_CheckBox chkIsoTopLeft;

	private FX64_CheckBox chkIsoBottomRight;

	private FX64_CheckBox chkIsoTopRight;

	private FX64_ButtonMiddle cmdAnimation;

	private Panel pnlDarkLight;

	private Label lblBackStyle;

	private Panel panel1;

	private FX64_RadioButton radTransparent;

	private FX64_RadioButton radOpaque;

	private FX64_GroupBox grpOpenOnSelect;

	private FX64_RadioButton radInventorSelection;

	private FX64_RadioButton radBrowserSelection;

	private FX64_StaticColorLabel labHighlightColor;

	private Label lblColor;

	private FX64_ButtonMiddle cmdSimulation;

	private Panel pnlSimulationdefault;

	private Label lblTIR;

	public FX64_NumericBox txtTIRCap;

	public FX64_NumericBox txtIntensityThreshold;

	private Label lblMinIntensity;

	private FX64_CheckBox chkCacheSimulationResults;

	private Label lblMax;

	public FX64_NumericBox txtIterations;

	public FX64_NumericBox txtBeamLength;

	private Label labBeamLength;

	private FX64_GroupBox grpLsComponentsSavePath;

	private FX64_RadioButton radUserPick;

	private FX64_RadioButton radDefaultPath;

	private Label labGpuRaysMultiplier;

	public FX64_NumericBox numLambdaSpectRays;

	private FX64_GroupBox grpSimulationMethod;

	private RadioButton radMonteCarloWithoutAbsorbtion;

	private RadioButton radReflectionOnly;

	private RadioButton radTransmissionOnly;

	private RadioButton radMonteCarloWithAbsorbtion;

	private FX64_GroupBox grpRichSpectrumHandling;

	private RadioButton radSplitPolychromaticSpectrums;

	private Label labWavelengthOfPolychromaticSpectrum;

	public FX64_NumericBox numWavelengthOfPolychromaticSpectrum;

	private RadioButton radTreatRichSpectrumAsOneWavelength;

	private FX64_GroupBox grpRaysLiveSpan;

	private FX64_GroupBox grpDebugging;

	private FX64_GroupBox grpInventorObjects;

	private FX64_CheckBox chkLighting;

	private FX64_CheckBox chkShowVoidRays;

	private FX64_CheckBox chkSplitRays;

	internal FX64_CheckBox chkLightOn;

	private FX64_GroupBox pnlPositioning;

	private FX64_RadioButton optGridRandom;

	private FX64_RadioButton optPositionGrid;

	private FX64_RadioButton optPositionRandom;

	private FX64_CheckBox chkCoatingRenderstyles;

	private FX64_GroupBox grpSerialSim;

	private FX64_CheckBox chkDetectorNames;

	private FX64_CheckBox chkRewind;

	private FX64_GroupBox grpDetectorSize;

	private FX64_RadioButton radFixedSize;

	public FX64_NumericBox numFixedSize;

	private FX64_RadioButton radPixelSize;

	private Label labPixel;

	private Label labMillimeter;

	public FX64_NumericBox numDetectorResolution;

	private FX64_GroupBox pnlSplines;

	private Label label1;

	public FX64_NumericBox numTolerance;

	private Label lblPolyLine;

	private FX64_GroupBox pnlSaveGPURays;

	private FX64_CheckBox chkSaveRays;

	private FX64_ButtonMiddle cmdGPU;

	private Panel pnlGPU;

	private FX64_GroupBox pnlUnsupportedFaces;

	private FX64_RadioButton radAutoApproximation;

	private FX64_RadioButton radShowUnsupported;

	private Label label3;

	public FX64_NumericBox numPolygonTolerance;

	private Label lblTriangleMeshTolerance;

	private FX64_GroupBox grpKernel;

	private FX64_GroupBox grpUnitOfMeasure;

	private FX64_ComboBox cmbLengthUnits;

	private Label lblLengthUnit;

	private FX64_RadioButton radIgnoreUnsupportedFailed;

	private FX64_RadioButton radDynamicConfig;

	private FX64_RadioButton radFullConfig;

	internal FX64_CheckBox chkFakeColorDispersion;

	private FX64_GroupBox grpSunLightSource;

	private Panel pnlSunTargetOptions;

	private RadioButton radSunTargetMaterial;

	private RadioButton radSunTargetCoating;

	private RadioButton radSunTargetBoth;

	private RadioButton radSunOpticalItems;

	private RadioButton radSunFullAssembly;

	private Panel pnlDetector;

	private FX64_GroupBox grpDetectorDisplayImage;

	private DetectorRadioButton optPlotColorimetry;

	internal ComboBox cmbFilters;

	private DetectorRadioButton optPlotIlluminance;

	private DetectorRadioButton optPlotIrradiance;

	private Label lblDetectorOverlay;

	private FX64_ButtonMiddle cmdDetector;

	private FX64_CheckBox chkEnableGPUDebug;

    public frmGeneralSettings()
	{
		InitializeComponent();
		base.Opacity = 0.0;
		SetStyleToControl();
		// Each view checkbox carries its eAdditionalViews value as Tag. cmdOK_Click rebuilds
		// SelectedViews by casting the Tag of each checked CheckBox in grpViews, so a checkbox
		// added there without such a tag would make that cast throw.
		chkBack.Tag = eAdditionalViews.Back;
		chkBottom.Tag = eAdditionalViews.Bottom;
		chkFront.Tag = eAdditionalViews.Front;
		chkIsoBottomLeft.Tag = eAdditionalViews.IsoBottomLeft;
		chkIsoBottomRight.Tag = eAdditionalViews.IsoBottomRight;
		chkIsoTopLeft.Tag = eAdditionalViews.IsoTopLeft;
		chkIsoTopRight.Tag = eAdditionalViews.IsoTopRight;
		chkLeft.Tag = eAdditionalViews.Left;
		chkRight.Tag = eAdditionalViews.Right;
		chkTop.Tag = eAdditionalViews.Top;
		// These builders run after InitializeComponent because they copy fonts, colours and
		// positions from designer controls. CreateLanguageChoice must follow CreateBrowserChoice,
		// because it places its group under grpOpenOnSelect, whose height CreateBrowserChoice
		// first raises to 112.
		CreatePolarizationImageTypes();
		CreateBrowserChoice();
		CreateLanguageChoice();
	}

	private void CreateLanguageChoice()
	{
		// The new group sits 6 pixels below grpOpenOnSelect and takes that group's width and
		// colours, with a fixed height of 60.
		grpLanguage = new FX64_GroupBox
		{
			Name = "grpLanguage",
			CaptionText = "Language",
			CaptionBackColor = grpOpenOnSelect.CaptionBackColor,
			BackColor = grpOpenOnSelect.BackColor,
			ForeColor = grpOpenOnSelect.ForeColor,
			GroupBorderColor = grpOpenOnSelect.GroupBorderColor,
			Location = new Point(grpOpenOnSelect.Left, grpOpenOnSelect.Bottom + 6),
			Size = new Size(grpOpenOnSelect.Width, 60)
		};
		cmbLanguage = new ComboBox
		{
			Name = "cmbLanguage",
			DropDownStyle = ComboBoxStyle.DropDownList,
			Location = new Point(radBrowserSelection.Left, 24),
			Width = 150
		};
		// The combo lists LanguageSetting.Names in order, and SaveLanguageChoice uses the selected
		// index into LanguageSetting.Values, so the two arrays are paired by position.
		ComboBox.ObjectCollection items = cmbLanguage.Items;
		object[] languageNames = LanguageSetting.Names;
		items.AddRange(languageNames);
		lblLanguageNote = new Label
		{
			Name = "lblLanguageNote",
			Text = "Takes effect after restarting Inventor.",
			AutoSize = true,
			Font = chkIgnoreInvisible.Font,
			ForeColor = chkIgnoreInvisible.ForeColor,
			BackColor = radBrowserSelection.BackColor,
			Location = new Point(radInventorSelection.Left, 28)
		};
		grpLanguage.Controls.Add(cmbLanguage);
		grpLanguage.Controls.Add(lblLanguageNote);
		pnlGUI.Controls.Add(grpLanguage);
	}

	private void CreateBrowserChoice()
	{
		// Both checkboxes align with radBrowserSelection at y 54 and 80; the group is enlarged to
		// 112 below so both fit inside it.
		chkClassicBrowser = new FX64_CheckBox
		{
			Name = "chkClassicBrowser",
			Text = "Use the previous browser",
			AutoSize = true,
			Font = chkIgnoreInvisible.Font,
			ForeColor = chkIgnoreInvisible.ForeColor,
			BackColor = radBrowserSelection.BackColor,
			UseVisualStyleBackColor = true,
			Location = new Point(radBrowserSelection.Left, 54)
		};
		chkUsageStats = new FX64_CheckBox
		{
			Name = "chkUsageStats",
			Text = "Send anonymous usage statistics (optional)",
			AutoSize = true,
			Font = chkIgnoreInvisible.Font,
			ForeColor = chkIgnoreInvisible.ForeColor,
			BackColor = radBrowserSelection.BackColor,
			UseVisualStyleBackColor = true,
			Location = new Point(radBrowserSelection.Left, 80)
		};
		grpOpenOnSelect.Height = 112;
		grpOpenOnSelect.Controls.Add(chkClassicBrowser);
		grpOpenOnSelect.Controls.Add(chkUsageStats);
	}

	private void CreatePolarizationImageTypes()
	{
		// The height grows to 128 to make room for a further row at y 94, where Plot places the
		// two new buttons.
		grpDetectorDisplayImage.Height = 128;
		optPlotDegree = Plot("optPlotDegree", "Degree of polarisation", optPlotIlluminance);
		optPlotAngle = Plot("optPlotAngle", "Angle of polarisation", optPlotIrradiance);
		// Builds one radio button styled like optPlotIrradiance and placed in the same column as
		// the given button. It is wired to the colorimetry option's CheckedChanged handler, so
		// selecting it raises that handler too.
		DetectorRadioButton Plot(string name, string text, RadioButton above)
		{
			DetectorRadioButton radioButton = new DetectorRadioButton
			{
				Name = name,
				Text = text,
				AutoSize = true,
				Font = optPlotIrradiance.Font,
				ForeColor = optPlotIrradiance.ForeColor,
				BackColor = optPlotIrradiance.BackColor,
				UseVisualStyleBackColor = true,
				Location = new Point(above.Left, 94)
			};
			radioButton.CheckedChanged += optPlotColorimetry_CheckedChanged;
			grpDetectorDisplayImage.Controls.Add(radioButton);
			return radioButton;
		}
	}

	private void chkHighlight_CheckedChanged(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Both flags keep their default false unless cmdOK_Click detects a change, so after Cancel
	/// they read false.
	/// </summary>
	public bool StyleChanged => styleChanged;

	public bool UomChanged => uomChanged;

	private void cmdOK_Click(object sender, EventArgs e)
	{
		mySettings.DefaultGlassName = cmbLSGlass.Text;
		// Any state other than Dark being checked maps to Light.
		mySettings.BackColorStyle = (radDark.Checked ? FX64_LambdaSpectApplication.eBackColorStyle.Dark : FX64_LambdaSpectApplication.eBackColorStyle.Light);
		mySettings.BackgroundTransparent = radTransparent.Checked;
		mySettings.TreatInventorGlassAsLSGlass = chkGlassTreatment.Checked;
		mySettings.IgnoreInvisibleParts = chkIgnoreInvisible.Checked;
		mySettings.IgnoreDisabledParts = chkIgnoreDisabled.Checked;
		mySettings.bCreateLogFiles = chkLogExceptions.Checked;
		mySettings.UseClassicBrowser = chkClassicBrowser.Checked;
		try
		{
			// Consent is written only when the checkbox differs from the stored consent, or when
			// consent has never been asked, so the first OK also records an answer. Any exception
			// from the consent store is ignored so the remaining settings still save.
			if (chkUsageStats.Checked != ElnoNo.Lic.FX64Telemetry.Consent || !ElnoNo.Lic.FX64Telemetry.ConsentAsked)
			{
				ElnoNo.Lic.FX64Telemetry.Consent = chkUsageStats.Checked;
			}
		}
		catch
		{
		}
		mySettings.GpuBackend = (optBackendCUDA.Checked ? RayTracerOpenCL.Configuration.GpuBackend.CUDA : RayTracerOpenCL.Configuration.GpuBackend.OpenCL);
		mySettings.UseRemoteServer = chkUseRemoteServer.Checked;
		mySettings.RemoteServerUrl = txtRemoteServerUrl.Text;
		mySettings.RemoteApiKey = txtRemoteApiKey.Text;
		mySettings.RemoteTlsThumbprint = txtRemoteTlsThumbprint.Text;
		mySettings.bUserdefinedComponentSavePaths = radUserPick.Checked;
		mySettings.HighlightColor = OpticData.FX64_Color.FromSystemDrawingColor(labHighlightColor.BackColor);
		mySettings.StartCommand = eStartcommand.SimulationStart;
		mySettings.SelectionBehavior = (radBrowserSelection.Checked ? DialogSelectionEnum.Browser : DialogSelectionEnum.Inventor);
		mySettings.PartialReflections = chkSplitRays.Checked;
		mySettings.ShowVoidRays = chkShowVoidRays.Checked;
		mySettings.LightOn = chkLightOn.Checked;
		mySettings.IterationsCount = txtIterations.Value;
		// The box holds a percentage and the setting holds a fraction, so 5 becomes 0.05.
		mySettings.IntensityThreshold = txtIntensityThreshold.Value / 100.0;
		mySettings.CacheSimulationResults = chkCacheSimulationResults.Checked;
		mySettings.BeamLength = txtBeamLength.Value;
		// The cast truncates, so 12.9 is stored as 12.
		mySettings.MaxTotalInternalReflections = (int)txtTIRCap.Value;
		// If none of the four mechanism buttons is checked, PropagationMechanism keeps its
		// previous value; the point distribution below behaves the same way.
		if (radMonteCarloWithAbsorbtion.Checked)
		{
			mySettings.PropagationMechanism = Coating.PropagationMechanismEnum.MONTECARLO_WITH_ABSORPTION;
		}
		else if (radMonteCarloWithoutAbsorbtion.Checked)
		{
			mySettings.PropagationMechanism = Coating.PropagationMechanismEnum.MONTECARLO_NO_ABSORPTION;
		}
		else if (radReflectionOnly.Checked)
		{
			mySettings.PropagationMechanism = Coating.PropagationMechanismEnum.REFLECTION;
		}
		else if (radTransmissionOnly.Checked)
		{
			mySettings.PropagationMechanism = Coating.PropagationMechanismEnum.TRANSMISSION;
		}
		mySettings.LineSegmentTolerance = numTolerance.Value;
		mySettings.DPolygonTolerance = numPolygonTolerance.Value;
		mySettings.BTriangleRaytracing = false;
		mySettings.BShowUnsupportedSummary = radShowUnsupported.Checked;
		mySettings.BIgnoreTranslationErrors = radIgnoreUnsupportedFailed.Checked;
		mySettings.BLoadPolynomialSolver = radFullConfig.Checked;
		mySettings.SingleWavelength = numWavelengthOfPolychromaticSpectrum.Value;
		mySettings.Dispersion = radSplitPolychromaticSpectrums.Checked;
		mySettings.FakeColorDispersion = chkFakeColorDispersion.Checked;
		mySettings.SceneLighting = chkLighting.Checked;
		mySettings.CoatingRenderstyles = chkCoatingRenderstyles.Checked;
		mySettings.GpuRaysMultiplier = numLambdaSpectRays.Value;
		if (optGridRandom.Checked)
		{
			mySettings.Distribution = PointDistributionEnum.GridRandomDistribution;
		}
		else if (optPositionGrid.Checked)
		{
			mySettings.Distribution = PointDistributionEnum.GridDistribution;
		}
		else if (optPositionRandom.Checked)
		{
			mySettings.Distribution = PointDistributionEnum.RandomDistribution;
		}
		// SelectedViews is cleared and then refilled from the checked boxes, so the list matches
		// the form and holds nothing from earlier runs.
		mySettings.AnimationBaseSettings.SelectedViews.Clear();
		foreach (CheckBox item in grpViews.Controls.OfType<CheckBox>())
		{
			if (item.Checked)
			{
				mySettings.AnimationBaseSettings.SelectedViews.Add((eAdditionalViews)item.Tag);
			}
		}
		mySettings.AnimationBaseSettings.MainFrameWidth = (int)txtSizeX.Value;
		mySettings.AnimationBaseSettings.MainFrameHeight = (int)txtSizeY.Value;
		mySettings.AnimationBaseSettings.Rewind = false;
		mySettings.AnimationBaseSettings.SerialSimDetectorNames = chkDetectorNames.Checked;
		// The comparison runs before the assignment, so the global style changes, and the browser
		// dialog is closed, only on a real change.
		if (mySettings.BackColorStyle != FX64_Utility.BackColorStyle)
		{
			FX64_Utility.BackColorStyle = mySettings.BackColorStyle;
			if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null)
			{
				FX64_Utility.LambdaSpectApplication.BrowserDialog.Close();
			}
		}
		// The collision mode is stored as the name of the checked radio button. If several were
		// checked the last test wins (radThrough), and with none checked the empty string is
		// saved.
		string rayEdgeCollision = "";
		if (radEndRay.Checked)
		{
			rayEdgeCollision = "radEndRay";
		}
		if (radPickFace.Checked)
		{
			rayEdgeCollision = "radPickFace";
		}
		if (radThrough.Checked)
		{
			rayEdgeCollision = "radThrough";
		}
		mySettings.RayEdgeCollision = rayEdgeCollision;
		if (backColorStyleAtLoadTime != mySettings.BackColorStyle || transparentAtLoadTime != mySettings.BackgroundTransparent)
		{
			styleChanged = true;
		}
		mySettings.BSaveGPURays = chkSaveRays.Checked;
		// The old BEnableGPUDebug value must be read here, before the next step overwrites it; a
		// change closes the browser dialog.
		if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null && mySettings.BEnableGPUDebug != chkEnableGPUDebug.Checked)
		{
			FX64_Utility.LambdaSpectApplication.BrowserDialog.Close();
		}
		mySettings.BEnableGPUDebug = chkEnableGPUDebug.Checked;
		UpdateLightSource();
		// The ray count is refreshed only on a live, undisposed browser dialog, because the
		// branches above may already have closed it.
		if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null && !FX64_Utility.LambdaSpectApplication.BrowserDialog.IsDisposed && !FX64_Utility.LambdaSpectApplication.BrowserDialog.Disposing)
		{
			FX64_Utility.LambdaSpectApplication.BrowserDialog.ctlSimulationSettings.UpdateNumberOfRays();
		}
		// SelectedItem is cast to LengthUnit; the unit is written, and uomChanged set, only when
		// it changed.
		if (mySettings.LengthUnit != (UnitsOfMeasure.LengthUnit)cmbLengthUnits.SelectedItem)
		{
			uomChanged = true;
			mySettings.LengthUnit = (UnitsOfMeasure.LengthUnit)cmbLengthUnits.SelectedItem;
		}
		mySettings.SunLightSourceTargetFullAssemly = radSunFullAssembly.Checked;
		// Material is tested before coating; if neither is checked the target is Both.
		mySettings.SunLightSourceTargetType = (radSunTargetMaterial.Checked ? TargetFacesEnum.AllMaterial : radSunTargetCoating.Checked ? TargetFacesEnum.Specular : TargetFacesEnum.Both);
		// These detector values skip mySettings and go straight into the application's simulation
		// settings.
		FX64_Utility.LambdaSpectApplication.SimulationSettings.bDetectorFixedSize = radFixedSize.Checked;
		// Width and height both receive the fixed size, so the fixed detector is square; a value
		// of 25.7 becomes 25 through the cast.
		FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorHeight = (FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorWidth = (int)numFixedSize.Value);
		FX64_Utility.LambdaSpectApplication.SimulationSettings.DetectorResolution = numDetectorResolution.Value;
		// The plot codes are: illuminance 1, irradiance 2, degree 3, angle 4, and anything else,
		// including colorimetry, 0.
		mySettings.PlotTypeSelected = (optPlotIlluminance.Checked ? 1 : (optPlotIrradiance.Checked ? 2 : (optPlotDegree.Checked ? 3 : (optPlotAngle.Checked ? 4 : 0))));
		try
		{
			// Either grayscale label selects no overlay (null). Otherwise the selected item is
			// cast to GradientProperties, and if that throws the exception is logged and the
			// overlay is set to null.
			mySettings.DetectorOverlay = ((cmbFilters.Text == "Graustufen" || cmbFilters.Text == Lang.Tr("Grayscale")) ? null : ((GradientProperties)cmbFilters.SelectedItem));
		}
		catch (Exception ex)
		{
            FX64_Utility.LogException(ex, "cmdOK_Click", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Dialogs\\frmGeneralSettings.cs", 294);
			mySettings.DetectorOverlay = null;
		}
		// The settings are saved to file before mySettings becomes the application's settings; the
		// language choice is saved afterwards and may show its own message box.
		SaveSettingsToFile();
		FX64_Utility.LambdaSpectApplication.GeneralSettings = mySettings;
		SaveLanguageChoice();
		base.DialogResult = DialogResult.OK;
		Close();
		// The browser switch runs after Close, once the dialog result has been set.
		if (classicBrowserAtLoad != mySettings.UseClassicBrowser)
		{
			FX64_Utility.LambdaSpectApplication.SwitchBrowser();
		}
	}

	private void SaveLanguageChoice()
	{
		string text = LanguageSetting.Values[cmbLanguage.SelectedIndex];
		if (text == languageAtLoad)
		{
			// An unchanged language writes nothing and shows no message.
			return;
		}
		try
		{
			LanguageSetting.Chosen = text;
		}
		catch (Exception ex)
		{
			FX64_Utility.LogException(ex, "SaveLanguageChoice", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Dialogs\\frmGeneralSettings.cs", 320);
			// On failure the error text is shown and the restart notice is skipped.
			MessageBox.Show(this, ex.Message, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
		// The notice is in German when the current language is "Deutsch", and otherwise is the
		// translated English sentence.
		MessageBox.Show(this, (FX64_Utility.Language == "Deutsch") ? "Die Sprache wird nach dem nächsten Start von Inventor umgestellt." : Lang.Tr("The language changes after the next start of Inventor."), "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
	}

	private void UpdateLightSource()
	{
		// Only the first open custom light source window, if there is one, refreshes its total ray
		// count to reflect the new ray settings.
		frmCustomLightSource frmCustomLightSource = Application.OpenForms.OfType<frmCustomLightSource>().FirstOrDefault();
		if (frmCustomLightSource != null)
		{
			frmCustomLightSource.DisplayTotalRays();
		}
	}

	private void cmdCancel_Click(object sender, EventArgs e)
	{
		// Restores the global style captured at construction. mySettings is simply dropped, since
		// only cmdOK_Click assigns it to the application.
		FX64_Utility.BackColorStyle = originalStyle;
		base.DialogResult = DialogResult.Cancel;
		Close();
	}

	private void frmGeneralSettings_Shown(object sender, EventArgs e)
	{
		try
		{
			// A new settings object is built from the application's settings. Any exception is
			// only logged, and the form then keeps its designer values.
			mySettings = new FX64_GeneralSettings(FX64_Utility.LambdaSpectApplication.GeneralSettings);
			FillHeatmaps();
			ShowSettingsInForm();
		}
		catch (Exception ex)
		{
			FX64_Utility.LogException(ex, "frmGeneralSettings_Shown", "C:\\Users\\devuser\\source\\repos\\LambdaSpect\\LambdaSpect_2026\\LS\\Dialogs\\frmGeneralSettings.cs", 354);
			FX64_Utility.Log("Exception in frmGeneralSettings_Shown");
		}
	}
}
