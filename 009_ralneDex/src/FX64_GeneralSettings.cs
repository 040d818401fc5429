/*
 * Holds the application's global options for simulation, rendering, geometry import and dialogs as
 * get/set properties over private fields. Each field's declared initializer is that option's
 * default. Every setter stores the value as given, with no range or null checks. The copy
 * constructor builds a new instance from another member by member. LoadSettings reads an instance
 * from a path through FX64_Serialization.readXML and overwrites this object's fields in place, so
 * code holding this instance sees the loaded values. A new setting only survives copying and
 * loading if it is added to both assignment lists.
 */
using GeometryDefinitions;
using OpticData;
using System;
using UnitsOfMeasure;

namespace ralneDex
    {
    /// <summary>
    /// SerializableAttribute marks the type for runtime serialization; formatter-based serializers
    /// also need the nested settings types held in the fields to be serializable.
    /// </summary>
    [Serializable]
    public class FX64_GeneralSettings
    {
        /// <summary>
        /// Kept in StartCommand; a fresh instance holds SimulationStart.
        /// </summary>
        public enum eStartcommand
        {
            SimulationStart,
            AnimationStart,
        }

        /// <summary>
        /// Kept in SelectionBehavior; a fresh instance holds SelectedBrowserItem.
        /// </summary>
        public enum DialogSelectionEnum
        {
            SelectedBrowserItem,
            SelectedInventorOccurrence,
        }

        /// <summary>
        /// Plain int with no range check; a fresh instance holds 0, and copying and loading pass
        /// the value through unchanged.
        /// </summary>
        public int PlotTypeSelected
        {
            get { return _plotTypeSelected; }
            set { _plotTypeSelected = value; }
        }

        /// <summary>
        /// Starts as null, so readers must handle a missing overlay; the copy constructor and
        /// LoadSettings assign whatever the source's getter returns, null included.
        /// </summary>
        public FX64_Detector.GradientProperties DetectorOverlay
        {
            get { return _detectorOverlay; }
            set { _detectorOverlay = value; }
        }

        /// <summary>
        /// Defaults to RandomDistribution.
        /// </summary>
        public FX64_Beam.PointDistributionEnum Distribution
        {
            get { return _distribution; }
            set { _distribution = value; }
        }

        /// <summary>
        /// Each new instance creates its own FX64_LightSimSettings in the field initializer; the
        /// copy constructor and LoadSettings then put the source's value in its place without
        /// constructing a new one.
        /// </summary>
        public FX64_LightSimSettings SimulationDefaultSettings
        {
            get { return _simulationDefaultSettings; }
            set { _simulationDefaultSettings = value; }
        }

        public FX64_GeneralSettings.DialogSelectionEnum SelectionBehavior
        {
            get { return _selectionBehavior; }
            set { _selectionBehavior = value; }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool BackgroundTransparent
        {
            get { return _backgroundTransparent; }
            set { _backgroundTransparent = value; }
        }

        /// <summary>
        /// Held as free text rather than an enum, defaulting to "radEndRay"; the setter accepts any
        /// string, including null.
        /// </summary>
        public string RayEdgeCollision
        {
            get { return _rayEdgeCollision; }
            set { _rayEdgeCollision = value; }
        }

        public FX64_GeneralSettings.eStartcommand StartCommand
        {
            get { return _startCommand; }
            set { _startCommand = value; }
        }

        /// <summary>
        /// The property name differs from its field _animationSettings; a fresh instance creates
        /// its own FX64_Animation_BaseSettings.
        /// </summary>
        public FX64_Animation_BaseSettings AnimationBaseSettings
        {
            get { return _animationSettings; }
            set { _animationSettings = value; }
        }

        /// <summary>
        /// Defaults to 0.0001 and is independent of DPolygonTolerance, which defaults to .002;
        /// changing one leaves the other as it was.
        /// </summary>
        public double LineSegmentTolerance
        {
            get { return _lineSegmentTolerance; }
            set { _lineSegmentTolerance = value; }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool TreatInventorGlassAsLSGlass
        {
            get { return _treatInventorGlassAsLSGlass; }
            set { _treatInventorGlassAsLSGlass = value; }
        }

        /// <summary>
        /// Defaults to "F2"; any string, null included, is stored as given.
        /// </summary>
        public string DefaultGlassName
        {
            get { return _defaultGlassName; }
            set { _defaultGlassName = value; }
        }

        /// <summary>
        /// The enum type is nested in FX64_LambdaSpectApplication; the default is LightBackColor.
        /// </summary>
        public FX64_LambdaSpectApplication.eBackColorStyle BackColorStyle
        {
            get { return _backColorStyle; }
            set { _backColorStyle = value; }
        }

        /// <summary>
        /// The Default* group starts at parallel beams true, intensity 100, beam length 15 and
        /// minimum illuminance 0.100.
        /// </summary>
        public bool DefaultParallelBeams
        {
            get { return _defaultParallelBeams; }
            set { _defaultParallelBeams = value; }
        }
        public double DefaultIntensity
        {
            get { return _defaultIntensity; }
            set { _defaultIntensity = value; }
        }
        /// <summary>
        /// Separate from BeamLength: both start at 15, but they live in different fields and are
        /// set independently.
        /// </summary>
        public double DefaultBeamLength
        {
            get { return _defaultBeamLength; }
            set { _defaultBeamLength = value; }
        }
        public double DefaultMinIlluminance
        {
            get { return _defaultMinIlluminance; }
            set { _defaultMinIlluminance = value; }
        }
        /// <summary>
        /// Both ignore flags default to true.
        /// </summary>
        public bool IgnoreInvisibleParts
        {
            get { return _ignoreInvisibleParts; }
            set { _ignoreInvisibleParts = value; }
        }
        public bool IgnoreDisabledParts
        {
            get { return _ignoreDisabledParts; }
            set { _ignoreDisabledParts = value; }
        }
        public bool AddCoatingToFace
        {
            get { return true; }
            set { _addCoatingToFace = value; }
        }
        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool AddScatteringToFace
        {
            get { return _addScatteringToFace; }
            set { _addScatteringToFace = value; }
        }
        /// <summary>
        /// Defaults to true and is copied and loaded like the other flags.
        /// </summary>
        public bool bCreateLogFiles
        {
            get { return _bCreateLogFiles; }
            set { _bCreateLogFiles = value; }
        }

        /// <summary>
        /// Starts as a color built from the constructor arguments 255, 0, 0; the copy constructor
        /// and LoadSettings assign the source's value as its getter returns it.
        /// </summary>
        public FX64_Color HighlightColor
        {
            get { return _highlightColor; }
            set { _highlightColor = value; }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool bUserdefinedComponentSavePaths
        {
            get { return _bUserdefinedComponentSavePaths; }
            set { _bUserdefinedComponentSavePaths = value; }
        }

        /// <summary>
        /// The enum type comes from Coating; the default is Coat.
        /// </summary>
        public Coating.PropagationMechanismEnum PropagationMechanism
        {
            get
            {
                return _propagationMechanism;
            }

            set
            {
                _propagationMechanism = value;
            }
        }

        /// <summary>
        /// Starts at 555; no conversion or range check happens here.
        /// </summary>
        public double SingleWavelength
        {
            get
            {
                return _singleWavelength;
            }

            set
            {
                _singleWavelength = value;
            }
        }

        /// <summary>
        /// SceneLighting and CoatingRenderstyles both default to false.
        /// </summary>
        public bool SceneLighting
        {
            get
            {
                return _sceneLighting;
            }

            set
            {
                _sceneLighting = value;
            }
        }

        public bool CoatingRenderstyles
        {
            get
            {
                return _coatingRenderstyles;
            }

            set
            {
                _coatingRenderstyles = value;
            }
        }

        /// <summary>
        /// Starts at 0.1 and is stored as given, so nothing here limits it to a range.
        /// </summary>
        public double DebugRaysPercentage
        {
            get
            {
                return _debugRaysPercentage;
            }

            set
            {
                _debugRaysPercentage = value;
            }
        }

        /// <summary>
        /// Starts at 0; the setter stores negative values unchanged.
        /// </summary>
        public int MaxTotalInternalReflections
        {
            get
            {
                return _maxTotalInternalReflections;
            }

            set
            {
                _maxTotalInternalReflections = value;
            }
        }

        /// <summary>
        /// CalculateColors, DetectRays, LightOn and CalculateSpectrums all start as true.
        /// </summary>
        public bool CalculateColors
        {
            get
            {
                return _calculateColors;
            }

            set
            {
                _calculateColors = value;
            }
        }

        public bool DetectRays
        {
            get
            {
                return _detectRays;
            }

            set
            {
                _detectRays = value;
            }
        }

        public bool LightOn
        {
            get
            {
                return _lightOn;
            }

            set
            {
                _lightOn = value;
            }

        }

        public bool CalculateSpectrums
        {
            get
            {
                return _calculateSpectrums;
            }

            set
            {
                _calculateSpectrums = value;
            }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool PartialReflections
        {
            get
            {
                return _partialReflections;
            }

            set
            {
                _partialReflections = value;
            }
        }

        /// <summary>
        /// A double although it holds a count; it starts at 2, and fractional or negative values
        /// are stored as given.
        /// </summary>
        public double IterationsCount
        {
            get
            {
                return _iterationsCount;
            }

            set
            {
                _iterationsCount = value;
            }
        }

        /// <summary>
        /// Starts at 0.08 with no range check.
        /// </summary>
        public double IntensityThreshold
        {
            get
            {
                return _intensityThreshold;
            }

            set
            {
                _intensityThreshold = value;
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool ShowVoidRays
        {
            get
            {
                return _showVoidRays;
            }

            set
            {
                _showVoidRays = value;
            }
        }

        public double BeamLength
        {
            get
            {
                return _beamLength;
            }

            set
            {
                _beamLength = value;
            }
        }
        /// <summary>
        /// Dispersion starts true and FakeColorDispersion false; nothing in this class stops both
        /// from being set to true together.
        /// </summary>
        public bool Dispersion
        {
            get
            {
                return _dispersion;
            }

            set
            {
                _dispersion = value;
            }
        }
        public bool FakeColorDispersion
        {
            get
            {
                return _fakeColorDispersion;
            }

            set
            {
                _fakeColorDispersion = value;
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool BTriangleRaytracing
        {
            get
            {
                return _bTriangleRaytracing;
            }

            set
            {
                _bTriangleRaytracing = value;
            }
        }


        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool BIgnoreTranslationErrors
        {
            get
            {
                return _bIgnoreTranslationErrors;
            }

            set
            {
                _bIgnoreTranslationErrors = value;
            }
        }

        /// <summary>
        /// Defaults to false and is transferred by both the copy constructor and LoadSettings.
        /// </summary>
        public bool BSaveGPURays
        {
            get
            {
                return _bSaveGPURays;
            }

            set
            {
                _bSaveGPURays = value;
            }
        }

        /// <summary>
        /// Neither the copy constructor nor LoadSettings transfers this flag, so a copy starts at
        /// false and a load leaves the current value untouched.
        /// </summary>
        public bool BEnableGPUDebug
        {
            get
            {
                return _bEnableGPUDebug;
            }

            set
            {
                _bEnableGPUDebug = value;
            }
        }


        /// <summary>
        /// Starts at .002.
        /// </summary>
        public double DPolygonTolerance
        {
            get
            {
                return _dPolygonTolerance;
            }

            set
            {
                _dPolygonTolerance = value;
            }
        }

        /// <summary>
        /// Paired with IPolygonWarningCount: the flag starts true and the count at 10000, but the
        /// class stores them independently, so turning the flag off leaves the count unchanged.
        /// </summary>
        public bool BWarnAtPolygonCount
        {
            get
            {
                return _bWarnAtPolygonCount;
            }

            set
            {
                _bWarnAtPolygonCount = value;
            }
        }

        public int IPolygonWarningCount
        {
            get
            {
                return _iPolygonWarningCount;
            }

            set
            {
                _iPolygonWarningCount = value;
            }
        }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool BLoadPolynomialSolver
        {
            get
            {
                return _bLoadPolynomialSolver;
            }

            set
            {
                _bLoadPolynomialSolver = value;
            }
        }

        /// <summary>
        /// A UnitsOfMeasure LengthUnit defaulting to Centimeter. It is a different type from the
        /// Inventor UnitsTypeEnum held by FX64_OpticSettings.LengthUnit, and neither class reads
        /// the other's value.
        /// </summary>
        public LengthUnit LengthUnit
        {
            get
            {
                return _lengthUnit;
            }

            set
            {
                _lengthUnit = value;
            }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool SunLightSourceTargetFullAssemly
        {
            get
            {
                return _sunLightSourceTargetFullAssemly;
            }

            set
            {
                _sunLightSourceTargetFullAssemly = value;
            }
        }
        /// <summary>
        /// Internal, so only code in this assembly can read or write it; it defaults to Both, and
        /// both copy paths transfer it.
        /// </summary>
        internal Classes.FX64_LightSourceSun.TargetFacesEnum SunLightSourceTargetType
        {
            get
            {
                return _sunLightSourceTargetType;
            }

            set
            {
                _sunLightSourceTargetType = value;
            }
        }

        /// <summary>
        /// These initializers are the defaults for a fresh instance. A field left out of the copy
        /// constructor keeps its initializer, and one left out of LoadSettings keeps its current
        /// value.
        /// </summary>
        private int _plotTypeSelected = 0;
        private FX64_Detector.GradientProperties _detectorOverlay = null;
        private bool _bTriangleRaytracing = true;
        private bool _bIgnoreTranslationErrors = false;
        private double _dPolygonTolerance = .002;
        private bool _bWarnAtPolygonCount = true;
        private int _iPolygonWarningCount = 10000;
        private bool _bLoadPolynomialSolver = true;
        private bool _bSaveGPURays = false;
        private bool _bEnableGPUDebug = false;
        private double _lineSegmentTolerance = 0.0001;
        private bool _treatInventorGlassAsLSGlass = true;
        private string _defaultGlassName = "F2";
        private FX64_Color _highlightColor = new FX64_Color(255, 0, 0);
        private FX64_LambdaSpectApplication.eBackColorStyle _backColorStyle = FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor;
        private bool _defaultParallelBeams = true;
        private double _defaultIntensity = 100;
        private double _defaultBeamLength = 15;
        private double _defaultMinIlluminance = 0.100;
        private bool _ignoreInvisibleParts = true;
        private bool _ignoreDisabledParts = true;
        private bool _addCoatingToFace = true;
        private bool _addScatteringToFace = true;
        private bool _bCreateLogFiles = true;
        private bool _bUserdefinedComponentSavePaths = false;
        private Coating.PropagationMechanismEnum _propagationMechanism = Coating.PropagationMechanismEnum.Coat;
        private double _singleWavelength = 555;
        private double _debugRaysPercentage = 0.1;
        private bool _sceneLighting = false;
        private bool _coatingRenderstyles = false;
        private bool _sunLightSourceTargetFullAssemly = false;
        private Classes.FX64_LightSourceSun.TargetFacesEnum _sunLightSourceTargetType = Classes.FX64_LightSourceSun.TargetFacesEnum.Both;
        private bool _calculateColors = true;
        private bool _detectRays = true;
        private bool _lightOn = true;
        private bool _calculateSpectrums = true;
        private bool _partialReflections = false;
        private double _iterationsCount = 2;
        private double _intensityThreshold = 0.08;
        private bool _showVoidRays = true;
        private bool _dispersion = true;
        private bool _fakeColorDispersion = false;
        private double _beamLength = 15;
        private int _maxTotalInternalReflections = 0;
        private FX64_Beam.PointDistributionEnum _distribution = FX64_Beam.PointDistributionEnum.RandomDistribution;
        private FX64_Animation_BaseSettings _animationSettings = new FX64_Animation_BaseSettings();
        private FX64_GeneralSettings.eStartcommand _startCommand = FX64_GeneralSettings.eStartcommand.SimulationStart;
        private FX64_GeneralSettings.DialogSelectionEnum _selectionBehavior = FX64_GeneralSettings.DialogSelectionEnum.SelectedBrowserItem;
        private string _rayEdgeCollision = "radEndRay";
        private bool _backgroundTransparent = false;
        private FX64_LightSimSettings _simulationDefaultSettings = new FX64_LightSimSettings();
        private LengthUnit _lengthUnit = LengthUnit.Centimeter;

        /// <summary>
        /// Runs every field initializer and nothing more, so a fresh instance holds exactly the
        /// defaults above, including new nested animation and simulation settings objects.
        /// </summary>
        public FX64_GeneralSettings()
        {
        }

        /// <summary>
        /// Copies each member of argSettings into this instance one by one. A null argSettings
        /// throws NullReferenceException on the first line.
        /// </summary>
        public FX64_GeneralSettings(FX64_GeneralSettings argSettings)
        {
            // Values are read through argSettings's public getters, so any logic in a getter
            // applies to what is copied. The order of the assignments carries no meaning, since
            // each one writes a separate field.
            this._lineSegmentTolerance = argSettings.LineSegmentTolerance;
            this._backgroundTransparent = argSettings.BackgroundTransparent;
            this._defaultBeamLength = argSettings.DefaultBeamLength;
            this._defaultGlassName = argSettings.DefaultGlassName;
            this._defaultIntensity = argSettings.DefaultIntensity;
            this._defaultMinIlluminance = argSettings.DefaultMinIlluminance;
            this._defaultParallelBeams = argSettings.DefaultParallelBeams;
            this._highlightColor = argSettings.HighlightColor;
            this._selectionBehavior = argSettings.SelectionBehavior;
            this._backColorStyle = argSettings.BackColorStyle;
            this._treatInventorGlassAsLSGlass = argSettings.TreatInventorGlassAsLSGlass;
            this._ignoreInvisibleParts = argSettings.IgnoreInvisibleParts;
            this._ignoreDisabledParts = argSettings.IgnoreDisabledParts;
            this._addCoatingToFace = argSettings.AddCoatingToFace;
            this._addScatteringToFace = argSettings.AddScatteringToFace;
            this._bCreateLogFiles = argSettings.bCreateLogFiles;
            // Nested settings are assigned as the getter returns them; no new instance is built
            // here.
            this._animationSettings = argSettings.AnimationBaseSettings;
            this._startCommand = argSettings.StartCommand;
            this._rayEdgeCollision = argSettings.RayEdgeCollision;
            this._simulationDefaultSettings = argSettings.SimulationDefaultSettings;
            this._bUserdefinedComponentSavePaths = argSettings.bUserdefinedComponentSavePaths;
            this._propagationMechanism = argSettings.PropagationMechanism;
            this._dispersion = argSettings.Dispersion;
            this._fakeColorDispersion = argSettings.FakeColorDispersion;
            this._singleWavelength = argSettings.SingleWavelength;
            this._maxTotalInternalReflections = argSettings.MaxTotalInternalReflections;
            this._beamLength = argSettings.BeamLength;
            this._sceneLighting = argSettings.SceneLighting;
            this._coatingRenderstyles = argSettings.CoatingRenderstyles;
            this._partialReflections = argSettings.PartialReflections;
            this._iterationsCount = argSettings.IterationsCount;
            this._intensityThreshold = argSettings.IntensityThreshold;
            this._calculateColors = argSettings.CalculateColors;
            this._detectRays = argSettings.DetectRays;
            this._calculateSpectrums = argSettings.CalculateSpectrums;
            this._debugRaysPercentage = argSettings.DebugRaysPercentage;
            this._distribution = argSettings.Distribution;
            this._showVoidRays = argSettings.ShowVoidRays;
            this._lightOn = argSettings.LightOn;
            this._bSaveGPURays = argSettings.BSaveGPURays;
            this._bTriangleRaytracing = argSettings.BTriangleRaytracing;
            this._bIgnoreTranslationErrors = argSettings.BIgnoreTranslationErrors;
            this._iPolygonWarningCount = argSettings.IPolygonWarningCount;
            this._dPolygonTolerance = argSettings.DPolygonTolerance;
            this._bWarnAtPolygonCount = argSettings.BWarnAtPolygonCount;
            this._bLoadPolynomialSolver = argSettings.BLoadPolynomialSolver;
            this._sunLightSourceTargetFullAssemly = argSettings.SunLightSourceTargetFullAssemly;
            this._sunLightSourceTargetType = argSettings.SunLightSourceTargetType;
            this._lengthUnit = argSettings.LengthUnit;
            this._plotTypeSelected = argSettings.PlotTypeSelected;
            // Assigned as returned, null included.
            this._detectorOverlay = argSettings.DetectorOverlay;
        }

        /// <summary>
        /// Passes this whole instance to FX64_Serialization.writeXML; the file's content and what
        /// happens on an unwritable path depend on that method.
        /// </summary>
        public void SaveSettings(string path)
        {
            FX64_Serialization.writeXML(this, path);
        }

        /// <summary>
        /// Reads a separate instance from path and copies its values into this one instead of
        /// replacing this object. References to it held elsewhere therefore stay valid and see the
        /// loaded values.
        /// </summary>
        public void LoadSettings(string path)
        {
            FX64_GeneralSettings Settings = FX64_Serialization.readXML<FX64_GeneralSettings>(path);

            // A null result leaves every field as it was.
            if (Settings != null)
            {
                _lineSegmentTolerance = Settings.LineSegmentTolerance;
                _backgroundTransparent = Settings.BackgroundTransparent;
                _defaultBeamLength = Settings.DefaultBeamLength;
                _defaultGlassName = Settings.DefaultGlassName;
                _defaultIntensity = Settings.DefaultIntensity;
                _defaultMinIlluminance = Settings.DefaultMinIlluminance;
                _defaultParallelBeams = Settings.DefaultParallelBeams;
                _highlightColor = Settings.HighlightColor;
                _selectionBehavior = Settings.SelectionBehavior;
                _backColorStyle = Settings.BackColorStyle;
                _treatInventorGlassAsLSGlass = Settings.TreatInventorGlassAsLSGlass;
                _ignoreInvisibleParts = Settings.IgnoreInvisibleParts;
                _ignoreDisabledParts = Settings.IgnoreDisabledParts;
                _addCoatingToFace = Settings.AddCoatingToFace;
                _addScatteringToFace = Settings.AddScatteringToFace;
                _bCreateLogFiles = Settings.bCreateLogFiles;
                _animationSettings = Settings.AnimationBaseSettings;
                _startCommand = Settings.StartCommand;
                _rayEdgeCollision = Settings.RayEdgeCollision;
                // Replaces the simulation defaults with the loaded object.
                _simulationDefaultSettings = Settings.SimulationDefaultSettings;
                _bUserdefinedComponentSavePaths = Settings.bUserdefinedComponentSavePaths;
                _propagationMechanism = Settings.PropagationMechanism;
                _maxTotalInternalReflections = Settings.MaxTotalInternalReflections;
                _beamLength = Settings.BeamLength;
                _partialReflections = Settings.PartialReflections;
                _iterationsCount = Settings.IterationsCount;
                _intensityThreshold = Settings.IntensityThreshold;
                _calculateColors = Settings.CalculateColors;
                _detectRays = Settings.DetectRays;
                _calculateSpectrums = Settings.CalculateSpectrums;
                _dispersion = Settings.Dispersion;
                _fakeColorDispersion = Settings.FakeColorDispersion;
                _singleWavelength = Settings.SingleWavelength;
                _sceneLighting = Settings.SceneLighting;
                _coatingRenderstyles = Settings.CoatingRenderstyles;
                _debugRaysPercentage = Settings.DebugRaysPercentage;
                _showVoidRays = Settings.ShowVoidRays;
                _lightOn = Settings.LightOn;
                _bSaveGPURays = Settings.BSaveGPURays;
                _bTriangleRaytracing = Settings.BTriangleRaytracing; 
                _bIgnoreTranslationErrors = Settings.BIgnoreTranslationErrors;
                _iPolygonWarningCount = Settings.IPolygonWarningCount;
                _dPolygonTolerance = Settings.DPolygonTolerance;
                _bWarnAtPolygonCount = Settings.BWarnAtPolygonCount;
                _bLoadPolynomialSolver = Settings.BLoadPolynomialSolver;
                // Loaded later here than in the copy constructor; the order has no effect, since
                // each line writes its own field.
                _distribution = Settings.Distribution;
                _lengthUnit = Settings.LengthUnit;
                _sunLightSourceTargetFullAssemly = Settings.SunLightSourceTargetFullAssemly;
                _sunLightSourceTargetType = Settings.SunLightSourceTargetType;
                _plotTypeSelected = Settings.PlotTypeSelected;
                // The loaded overlay may be null, and that null replaces any current overlay.
                _detectorOverlay = Settings.DetectorOverlay;
            }
        }
    }
}
