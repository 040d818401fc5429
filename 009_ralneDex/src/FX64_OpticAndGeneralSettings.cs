/*
 * Two serializable settings holders that are written to and read back from an XML file through
 * FX64_Serialization. FX64_OpticSettings keeps a length unit and an angle unit from the Inventor
 * units enum, starting at centimetres and degrees. FX64_GeneralSettings keeps application-wide
 * defaults for scene, beam, simulation, GPU, remote-server, polygon and detector options, plus a
 * nested FX64_LightSimSettings with the simulation defaults. In both classes, the copy constructor
 * and LoadSettings assign every stored value from another instance; for LoadSettings that instance
 * is the one just read from the file. The receiving object therefore keeps its identity while its
 * values change.
 */
using System;
using ralneDex.Classes;
using static ralneDex.FX64_Beam;

namespace ralneDex
{
    /// <summary>
    /// Optic settings.
    /// save/load of the Settings.
    /// </summary>

    [Serializable()]
    public class FX64_OpticSettings
    {
        /// <summary>
        /// Default units when nothing has been loaded: centimetres for length and degrees for
        /// angles. These Inventor.UnitsTypeEnum values are separate from the UnitsOfMeasure length
        /// unit in FX64_GeneralSettings, and neither class updates the other.
        /// </summary>
        private Inventor.UnitsTypeEnum _lengthUnit = Inventor.UnitsTypeEnum.kCentimeterLengthUnits;
        private Inventor.UnitsTypeEnum _angleUnit = Inventor.UnitsTypeEnum.kDegreeAngleUnits;

        #region -------------properties ↴ --------------------

        public Inventor.UnitsTypeEnum LengthUnit { get => _lengthUnit; set => _lengthUnit = value; }
        public Inventor.UnitsTypeEnum AngleUnit { get => _angleUnit; set => _angleUnit = value; }
        #endregion

        /// <summary>
        /// Keeps the centimetre and degree defaults from the field initializers.
        /// </summary>
        public FX64_OpticSettings() { }

        /// <summary>
        /// Takes both units from argSettings. A null argument throws NullReferenceException on the
        /// first property read.
        /// </summary>
        public FX64_OpticSettings(FX64_OpticSettings argSettings)
        {
            LengthUnit = argSettings.LengthUnit;            //Lenght in centi or milimeter show in the browser
            AngleUnit = argSettings.AngleUnit;              //angle  in Radian or Degree
        }


        /// <summary>
        /// Hands the whole object to FX64_Serialization.writeXML at path. This method adds no
        /// checks of its own on the path, so any error comes from that call.
        /// </summary>
        public void SaveSettings(string path)
        {
            FX64_Serialization.writeXML(this, path);
        }

        /// <summary>
        /// Reads a separate FX64_OpticSettings from path and then copies its two units into this
        /// object. Anything holding a reference to this instance therefore sees the loaded units.
        /// </summary>
        public void LoadSettings(string path)
        {
            FX64_OpticSettings s = FX64_Serialization.readXML<FX64_OpticSettings>(path);
            // When readXML returns null, both units stay as they were. A failed load on a fresh
            // object, for example, leaves centimetres and degrees in place.
            if (s != null)
            {
                LengthUnit = s.LengthUnit;
                AngleUnit = s.AngleUnit;
            }
        }

    }
    /// <summary>
    /// General settings.
    /// save/load of the Settings.
    /// </summary>
    [Serializable()]
    public class FX64_GeneralSettings
    {
        /// <summary>
        /// The enum has only two underlying values. SelectedBrowserItem and Browser are 0, while
        /// SelectedInventorOccurrence, Inventor and SelectFace_PreSelectNode are all 1. Comparisons
        /// by value treat the aliases as equal, and converting 1 to text may produce any of its
        /// three names.
        /// </summary>
        public enum DialogSelectionEnum { SelectedBrowserItem, SelectedInventorOccurrence, Browser = SelectedBrowserItem, Inventor = SelectedInventorOccurrence, SelectFace_PreSelectNode = SelectedInventorOccurrence };

        /// <summary>
        /// SimulationStart has the underlying value 0 and AnimationStart has 1. _startCommand
        /// starts at SimulationStart.
        /// </summary>
        public enum eStartcommand { SimulationStart, AnimationStart };


        /// <summary>
        /// There is no initializer, so the plot type index starts at 0 and _detectorOverlay starts
        /// at the default of its type.
        /// </summary>
        int _plotTypeSelected;

        FX64_Detector.GradientProperties _detectorOverlay;

        /// <summary>
        /// Polygon defaults: triangle ray tracing on, an absolute polygon tolerance of 0.002, a
        /// polygon warning count of 10000 with the warning switched on, and the polynomial solver
        /// loaded. The line-segment tolerance of 0.0001 is 0.002 / 0.0001 = 20 times smaller than
        /// the polygon tolerance.
        /// </summary>
        bool _bTriangleRaytracing = true;
        double _dPolygonTolerance = 0.002;
        bool _bWarnAtPolygonCount = true;
        int _iPolygonWarningCount = 10000;
        bool _bLoadPolynomialSolver = true;
        double _lineSegmentTolerance = 0.0001;

        bool _treatInventorGlassAsLSGlass = true;
        string _defaultGlassName = "F2";
        /// <summary>
        /// Each instance constructs its own FX64_Color with the arguments 255, 0, 0 as the
        /// highlight default.
        /// </summary>
        OpticData.FX64_Color _highlightColor = new OpticData.FX64_Color(255, 0, 0);

        FX64_LambdaSpectApplication.eBackColorStyle _backColorStyle = FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor;

        /// <summary>
        /// These are the defaults for new beams: parallel, intensity 100, length 15.0 and minimum
        /// illuminance 0.1. _beamLength further down also starts at 15.0, but it is a separate
        /// value with its own property, and setting one leaves the other unchanged.
        /// </summary>
        bool _defaultParallelBeams = true;
        double _defaultIntensity = 100;
        double _defaultBeamLength = 15.0;
        double _defaultMinIlluminance = 0.1;

        /// <summary>
        /// By default, invisible and disabled parts are ignored, while coating, scattering, log
        /// files and result caching are on. The classic browser starts off.
        /// </summary>
        bool _ignoreInvisibleParts = true;
        bool _ignoreDisabledParts = true;
        bool _addCoatingToFace = true;
        bool _addScatteringToFace = true;
        bool _bCreateLogFiles = true;
        bool _useClassicBrowser = false;

        bool _bCacheSimulationResults = true;

        /// <summary>
        /// There is no initializer, so the GPU backend starts at the zero value of its enum type.
        /// </summary>
        RayTracerOpenCL.Configuration.GpuBackend _gpuBackend;

        /// <summary>
        /// The remote server starts off, with the URL, API key and thumbprint as empty strings
        /// until they are set or loaded. These four values are copied and loaded like every other
        /// field.
        /// </summary>
        bool _useRemoteServer = false;
        string _remoteServerUrl = "";
        string _remoteApiKey = "";
        string _remoteTlsThumbprint = "";

        bool _bUserdefinedComponentSavePaths = false;
        /// <summary>
        /// There is no initializer, so the propagation mechanism starts at the zero value of its
        /// enum type.
        /// </summary>
        GeometryDefinitions.Coating.PropagationMechanismEnum _propagationMechanism;

        double _singleWavelength = 555;

        bool _sceneLighting = false;
        bool _coatingRenderstyles = false;

        /// <summary>
        /// The GPU multiplier starts at 1000. The CPU share starts at 0.1 percent, which for a
        /// scene of 1,000,000 rays gives 1,000 traced rays.
        /// </summary>
        double _GpuRaysMultiplier = 1000;
        double _debugRaysPercentage = 0.1;
        /// <summary>
        /// There is no initializer, so targeting the full assembly starts false; the target face
        /// type starts at Both.
        /// </summary>
        bool _sunLightSourceTargetFullAssemly;
        FX64_LightSourceSun.TargetFacesEnum _sunLightSourceTargetType = FX64_LightSourceSun.TargetFacesEnum.Both;

        bool _calculateColors = true;
        bool _detectRays = true;
        bool _lightOn = true;
        bool _calculateSpectrums = true;

        /// <summary>
        /// _partialReflections starts false, unlike the four simulation switches above it, which
        /// all start true.
        /// </summary>
        bool _partialReflections;

        /// <summary>
        /// The iteration count is held as a double with default 2. The intensity threshold defaults
        /// to 0.08.
        /// </summary>
        double _iterationsCount = 2;
        double _intensityThreshold = 0.08;
        /// <summary>
        /// There is no initializer, so a new object starts with a limit of 0, not any of the
        /// maximums noted on its property.
        /// </summary>
        int _maxTotalInternalReflections;

        bool _showVoidRays = true;
        bool _dispersion = true;
        bool _fakeColorDispersion = false;
        double _beamLength = 15.0;
        /// <summary>
        /// New beams default to random point distribution.
        /// </summary>
        FX64_Beam.PointDistributionEnum _distribution = FX64_Beam.PointDistributionEnum.RandomDistribution;

        /// <summary>
        /// Each instance builds its own animation settings object. The copy constructor and
        /// LoadSettings replace it with the source's.
        /// </summary>
        FX64_Animation_BaseSettings _animationSettings = new FX64_Animation_BaseSettings();

        eStartcommand _startCommand = eStartcommand.SimulationStart;

        /// <summary>
        /// Selection starts from the browser item, value 0 of DialogSelectionEnum.
        /// </summary>
        DialogSelectionEnum _selectionBehavior = DialogSelectionEnum.SelectedBrowserItem;

        bool _backgroundTransparent = false;

        /// <summary>
        /// The ray edge collision mode is kept as free text rather than an enum. Its setter accepts
        /// any string, including null, and this class does not check it.
        /// </summary>
        string _rayEdgeCollision = "radEndRay";

        /// <summary>
        /// Each new GeneralSettings creates its own FX64_LightSimSettings. LoadSettings replaces it
        /// with the instance read from the file, and the copy constructor with the copied one's.
        /// </summary>
        FX64_LightSimSettings _simulationDefaultSettings = new FX64_LightSimSettings();

        /// <summary>
        /// The ray length unit defaults to centimetre. Its enum type differs from that of
        /// FX64_OpticSettings.LengthUnit.
        /// </summary>
        UnitsOfMeasure.LengthUnit _lengthUnit = UnitsOfMeasure.LengthUnit.Centimeter;

        /// <summary>
        /// The diagnostic switches all start false: unsupported-surface summary, ignoring
        /// translation errors, saving GPU rays and GPU debug.
        /// </summary>
        bool _bShowUnsupportedSummary = false;
        bool _bIgnoreTranslationErrors = false;
        bool _bSaveGPURays = false;
        bool _bEnableGPUDebug = false;

        #region -------------properties ↴ --------------------


        /// <summary>
        /// Scene > Simulation > Plot Type Selected
        /// </summary>
        public int PlotTypeSelected { get => _plotTypeSelected; set => _plotTypeSelected = value; }      
        /// <summary>
        /// Scene >Detector Overlay
        /// </summary>
        public FX64_Detector.GradientProperties DetectorOverlay { get => _detectorOverlay; set => _detectorOverlay = value; }
        /// <summary>
        /// Scene > Beam > Distribution
        /// </summary>
        public FX64_Beam.PointDistributionEnum Distribution { get => _distribution; set => _distribution = value; }
        /// <summary>
        /// Simulation > Properties
        /// </summary>
        public FX64_LightSimSettings SimulationDefaultSettings { get => _simulationDefaultSettings; set => _simulationDefaultSettings = value; }
        /// <summary>
        /// Selection behavior when selecting objects
        /// </summary>
        public FX64_GeneralSettings.DialogSelectionEnum SelectionBehavior { get => _selectionBehavior; set => _selectionBehavior = value; }
        /// <summary>
        /// 3D Scene Background transparent
        /// </summary>
        public bool BackgroundTransparent { get => _backgroundTransparent; set => _backgroundTransparent = value; }
        public string RayEdgeCollision { get => _rayEdgeCollision; set => _rayEdgeCollision = value; }
        public FX64_GeneralSettings.eStartcommand StartCommand { get => _startCommand; set => _startCommand = value; }
        public FX64_Animation_BaseSettings AnimationBaseSettings { get => _animationSettings; set => _animationSettings = value; }
        /// <summary>
        /// Calculate line with tolerance
        /// </summary>
        public double LineSegmentTolerance { get => _lineSegmentTolerance; set => _lineSegmentTolerance = value; }
        /// <summary>
        /// Treat all Inventor Glass as OpticStudio Glass
        /// </summary>
        public bool TreatInventorGlassAsLSGlass { get => _treatInventorGlassAsLSGlass; set => _treatInventorGlassAsLSGlass = value; }
        /// <summary>
        /// default Glass Name
        /// _defaultGlassName = "F2"
        /// </summary>
        public string DefaultGlassName
        {
            get { return _defaultGlassName; }
            set { _defaultGlassName = value; }
        }

        public FX64_LambdaSpectApplication.eBackColorStyle BackColorStyle { get => _backColorStyle; set => _backColorStyle = value; }

        /// <summary>
        /// Scene Default Beam Style > Parallel Modus
        /// </summary>
        public bool DefaultParallelBeams { get => _defaultParallelBeams; set => _defaultParallelBeams = value; }
        /// <summary>
        /// Scene Default Beam Style > default Intensity
        /// </summary>
        public double DefaultIntensity { get => _defaultIntensity; set => _defaultIntensity = value; }
        /// <summary>
        /// Scene Default Beam Style > default length
        /// </summary>
        public double DefaultBeamLength { get => _defaultBeamLength; set => _defaultBeamLength = value; }
        /// <summary>
        /// Scene Default Beam Style > default min Illuminance
        /// </summary>
        public double DefaultMinIlluminance { get => _defaultMinIlluminance; set => _defaultMinIlluminance = value; }



        public bool IgnoreInvisibleParts { get => _ignoreInvisibleParts; set => _ignoreInvisibleParts = value; }
        public bool IgnoreDisabledParts { get => _ignoreDisabledParts; set => _ignoreDisabledParts = value; }
        public bool AddCoatingToFace { get => true; set => _addCoatingToFace = value; }
        public bool AddScatteringToFace { get => _addScatteringToFace; set => _addScatteringToFace = value; }

        /// <summary>
        /// for debug issue
        /// </summary>
        public bool bCreateLogFiles { get => _bCreateLogFiles; set => _bCreateLogFiles = value; }


        public bool UseClassicBrowser { get => _useClassicBrowser; set => _useClassicBrowser = value; }

        public bool CacheSimulationResults { get => _bCacheSimulationResults; set => _bCacheSimulationResults = value; }

        public RayTracerOpenCL.Configuration.GpuBackend GpuBackend { get => _gpuBackend; set => _gpuBackend = value; }

        /// <summary>Route simulations to the remote server.</summary>
        public bool UseRemoteServer { get => _useRemoteServer; set => _useRemoteServer = value; }
        public string RemoteServerUrl { get => _remoteServerUrl; set => _remoteServerUrl = value; }
        public string RemoteApiKey { get => _remoteApiKey; set => _remoteApiKey = value; }

        /// <summary>Expected TLS server-certificate thumbprint of the remote server.</summary>
        public string RemoteTlsThumbprint { get => _remoteTlsThumbprint; set => _remoteTlsThumbprint = value; }

        /// <summary>
        /// Default Enviroment Settings > Highlight color
        ///_highlightColor
        /// </summary>
        public OpticData.FX64_Color HighlightColor { get => _highlightColor; set => _highlightColor = value; }

        /// <summary>
        /// User defined Coating Save Paths
        /// </summary>
        public bool bUserdefinedComponentSavePaths { get => _bUserdefinedComponentSavePaths; set => _bUserdefinedComponentSavePaths = value; }

        /// <summary>
        /// Simulation > Propagation Mehanism
        /// </summary>
        public GeometryDefinitions.Coating.PropagationMechanismEnum PropagationMechanism { get => _propagationMechanism; set => _propagationMechanism = value; }

        /// <summary>
        /// Simulation > Single Wavelength selected in the light tap page
        /// </summary>
        public double SingleWavelength { get => _singleWavelength; set => _singleWavelength = value; }

        /// <summary>
        /// Scene Default > use Visual Style
        /// </summary>
        public bool SceneLighting { get => _sceneLighting; set => _sceneLighting = value; }

        /// <summary>
        /// Scene Default > Coating Inventor Glass Renderstyle
        /// </summary>
        public bool CoatingRenderstyles { get => _coatingRenderstyles; set => _coatingRenderstyles = value; }

        /// <summary>
        /// GPU Calc > Number of Rays per Light Source
        /// </summary>
        public double GpuRaysMultiplier { get => _GpuRaysMultiplier; set => _GpuRaysMultiplier = value; }

        /// <summary>
        /// CPU simulation: share of the scene's rays traced, in percent. Default 0.1.
        /// </summary>
        public double DebugRaysPercentage { get => _debugRaysPercentage; set => _debugRaysPercentage = value; }

        /// <summary>
        /// Scene Default > Simulation Tap > Max Total Internal Reflections, UI max 500, LambdaSpekt.ini <=1000
        /// </summary>
        public int MaxTotalInternalReflections { get => _maxTotalInternalReflections; set => _maxTotalInternalReflections = value; }

        /// <summary>
        /// Scene Default > Simulation Tap > Calculate Optical Properties
        /// </summary>
        public bool CalculateColors { get => _calculateColors; set => _calculateColors = value; }
        /// <summary>
        /// Scene Default > Simulation Tap > Detect Rays
        /// </summary>
        public bool DetectRays { get => _detectRays; set => _detectRays = value; }
        /// <summary>
        /// Scene Default > Simulation Tap > Light On
        /// </summary>
        public bool LightOn { get => _lightOn; set => _lightOn = value; }
        /// <summary>
        /// Scene Default > Simulation Tap > Use Light Spectrum
        /// </summary>
        public bool CalculateSpectrums { get => _calculateSpectrums; set => _calculateSpectrums = value; }
        /// <summary>
        /// Scene Default > Simulation Tap > Consider Partial Reflections
        /// </summary>
        public bool PartialReflections { get => _partialReflections; set => _partialReflections = value; }
        /// <summary>
        /// Scene Default > Simulation Tap > Iterations
        /// </summary>
        public double IterationsCount { get => _iterationsCount; set => _iterationsCount = value; }
        /// <summary>
        /// Scene Default > Simulation Tap > Ray intensity threshold
        /// </summary>
        public double IntensityThreshold { get => _intensityThreshold; set => _intensityThreshold = value; }
        /// <summary>
        /// Scene Default > Simulation Tap > show void rays
        /// </summary>
        public bool ShowVoidRays { get => _showVoidRays; set => _showVoidRays = value; }

        /// <summary>
        /// Scene Default > Beam Tap > Beam Length
        /// </summary>
        public double BeamLength { get => _beamLength; set => _beamLength = value; }
        /// <summary>
        /// Scene Default > Beam Tap > Dispersion effects
        /// </summary>
        public bool Dispersion { get => _dispersion; set => _dispersion = value; }



        /// <summary>
        /// Default Beam Tap > Fake Color Dispersion
        /// </summary>
        public bool FakeColorDispersion { get => _fakeColorDispersion; set => _fakeColorDispersion = value; }





        /// <summary>
        /// Use Triangle method raytracing
        /// </summary>
        public bool BTriangleRaytracing { get => _bTriangleRaytracing; set => _bTriangleRaytracing = value; }
        /// <summary>
        /// Show Unsupported Inventor Surface Types Summary
        /// </summary>
        public bool BShowUnsupportedSummary { get => _bShowUnsupportedSummary; set => _bShowUnsupportedSummary = value; }

        /// <summary>
        /// Ignore Inventor translation errors and continue the simulation
        /// </summary>
        public bool BIgnoreTranslationErrors { get => _bIgnoreTranslationErrors; set => _bIgnoreTranslationErrors = value; }

        /// <summary>
        /// Save GPU ray buffers to Log (RayPoints_Step_####)
        /// </summary>
        public bool BSaveGPURays { get => _bSaveGPURays; set => _bSaveGPURays = value; }

        /// <summary>
        /// Enable debug stuff: save GPU ray buffers to Log and show hit counters pop-up
        /// </summary>
        public bool BEnableGPUDebug { get => _bEnableGPUDebug; set => _bEnableGPUDebug = value; }

        /// <summary>
        /// Concat Absolute Polygon Tolerance
        /// </summary>
        public double DPolygonTolerance { get => _dPolygonTolerance; set => _dPolygonTolerance = value; }

        /// <summary>
        /// Show Polygon Count pop up window
        /// </summary>
        public bool BWarnAtPolygonCount { get => _bWarnAtPolygonCount; set => _bWarnAtPolygonCount = value; }

        /// <summary>
        /// Polygon Count pop up Counter value to warn
        /// </summary>
        public int IPolygonWarningCount { get => _iPolygonWarningCount; set => _iPolygonWarningCount = value; }


        /// <summary>
        /// Load existing Ray Polynomial Solver
        /// </summary>
        public bool BLoadPolynomialSolver { get => _bLoadPolynomialSolver; set => _bLoadPolynomialSolver = value; }

        /// <summary>
        /// unit of the ray lenght
        /// </summary>
        public UnitsOfMeasure.LengthUnit LengthUnit { get => _lengthUnit; set => _lengthUnit = value; }

        /// <summary>
        /// Sun LightSource targets the full assembly
        /// </summary>
        public bool SunLightSourceTargetFullAssemly { get => _sunLightSourceTargetFullAssemly; set => _sunLightSourceTargetFullAssemly = value; }
        /// <summary>
        /// Sun LightSource TargetFace Type
        /// </summary>
        internal FX64_LightSourceSun.TargetFacesEnum SunLightSourceTargetType { get => _sunLightSourceTargetType; set => _sunLightSourceTargetType = value; }


        #endregion




        /// <summary>
        /// Keeps every field initializer default, including a fresh FX64_LightSimSettings and a
        /// fresh animation settings object.
        /// </summary>
        public FX64_GeneralSettings() { }

        /// <summary>
        /// Builds a copy by assigning each field from argSettings through its public property; a
        /// null argument throws NullReferenceException on the first read. Value-type and string
        /// fields end up independent. SimulationDefaultSettings, however, is an
        /// FX64_LightSimSettings object shared with argSettings, so changing its DetectorWidth
        /// through the copy also changes it in argSettings.
        /// </summary>
        public FX64_GeneralSettings(FX64_GeneralSettings argSettings)
        {
            // The order of these assignments has no effect, because each line writes one field and
            // reads only from argSettings.
            _lineSegmentTolerance   = argSettings.LineSegmentTolerance;     //Props

            _backgroundTransparent  = argSettings.BackgroundTransparent;    //Env
            _defaultBeamLength      = argSettings.DefaultBeamLength;        //DEF Beam
            _defaultGlassName       = argSettings.DefaultGlassName;         //DEF GlS
            _defaultIntensity       = argSettings.DefaultIntensity;         //DEF Beam
            _defaultMinIlluminance  = argSettings.DefaultMinIlluminance;    //DEF Beam
            _defaultParallelBeams   = argSettings.DefaultParallelBeams;     //DEF Beam
            _highlightColor         = argSettings.HighlightColor;           //Env

            _selectionBehavior  = argSettings.SelectionBehavior; //Preffs
            _backColorStyle     = argSettings.BackColorStyle;    // def
            

            _treatInventorGlassAsLSGlass    = argSettings.TreatInventorGlassAsLSGlass;
            _ignoreInvisibleParts           = argSettings.IgnoreInvisibleParts;
            _ignoreDisabledParts            = argSettings.IgnoreDisabledParts;
            _addCoatingToFace               = argSettings.AddCoatingToFace;
            _addScatteringToFace            = argSettings.AddScatteringToFace;
            // Goes through the bCreateLogFiles property instead of the field. The effect is the
            // same, since that setter only stores the value.
            bCreateLogFiles                 = argSettings.bCreateLogFiles;
            _useClassicBrowser              = argSettings.UseClassicBrowser;
            _bCacheSimulationResults        = argSettings.CacheSimulationResults;
            _gpuBackend                     = argSettings.GpuBackend;
            _useRemoteServer                = argSettings.UseRemoteServer;
            _remoteServerUrl                = argSettings.RemoteServerUrl;
            _remoteApiKey                   = argSettings.RemoteApiKey;
            _remoteTlsThumbprint            = argSettings.RemoteTlsThumbprint;
            // Takes over the animation settings as they are, without building a new
            // FX64_Animation_BaseSettings.
            _animationSettings              = argSettings.AnimationBaseSettings;
            _startCommand                   = argSettings.StartCommand;

            _rayEdgeCollision               = argSettings.RayEdgeCollision;

            // Replaces the instance created by the field initializer with argSettings' own object,
            // so both settings objects now refer to the same FX64_LightSimSettings.
            _simulationDefaultSettings      = argSettings.SimulationDefaultSettings;

            _bUserdefinedComponentSavePaths = argSettings.bUserdefinedComponentSavePaths;

            _propagationMechanism = argSettings.PropagationMechanism;


            _dispersion                     = argSettings.Dispersion;

            _fakeColorDispersion            = argSettings.FakeColorDispersion;

            _singleWavelength               = argSettings.SingleWavelength;

            _maxTotalInternalReflections    = argSettings.MaxTotalInternalReflections;

            _beamLength                     = argSettings.BeamLength;

            _sceneLighting                  = argSettings.SceneLighting;

            _coatingRenderstyles            = argSettings.CoatingRenderstyles;

            _partialReflections             = argSettings.PartialReflections;

            _iterationsCount                = argSettings.IterationsCount;

            _intensityThreshold             = argSettings.IntensityThreshold;

            _calculateColors                = argSettings.CalculateColors;

            _detectRays                     = argSettings.DetectRays;

            _calculateSpectrums             = argSettings.CalculateSpectrums;

            _GpuRaysMultiplier              = argSettings.GpuRaysMultiplier;
            _debugRaysPercentage            = argSettings.DebugRaysPercentage;

            _distribution                   = argSettings.Distribution; //this is inside GeneralSettings

            _showVoidRays                   = argSettings.ShowVoidRays;
            _lightOn                        = argSettings.LightOn;

            _bSaveGPURays                   = argSettings.BSaveGPURays;
            _bEnableGPUDebug                = argSettings.BEnableGPUDebug;

            _bTriangleRaytracing            = argSettings.BTriangleRaytracing;
            _bIgnoreTranslationErrors       = argSettings.BIgnoreTranslationErrors;
            _bShowUnsupportedSummary        = argSettings.BShowUnsupportedSummary;
            _iPolygonWarningCount           = argSettings.IPolygonWarningCount;
            _dPolygonTolerance              = argSettings.DPolygonTolerance;
            _bWarnAtPolygonCount            = argSettings.BWarnAtPolygonCount;

            _bLoadPolynomialSolver          = argSettings.BLoadPolynomialSolver;
            
            _sunLightSourceTargetFullAssemly = argSettings.SunLightSourceTargetFullAssemly;

            _sunLightSourceTargetType       = argSettings.SunLightSourceTargetType;

            _lengthUnit                     = argSettings.LengthUnit;



            _plotTypeSelected               = argSettings.PlotTypeSelected;

            _detectorOverlay                = argSettings.DetectorOverlay;

        }




        /// <summary>
        /// Writes this object to path through FX64_Serialization.writeXML. That serializer decides
        /// which members end up in the file.
        /// </summary>
        public   void SaveSettings(string path)
        {
            FX64_Serialization.writeXML(this, path);
        }

        /// <summary>
        /// Reads a new FX64_GeneralSettings from path and pulls every field from it into this
        /// object, so callers keep their reference and see the loaded values. The field list
        /// matches the copy constructor's, so a new field has to be added to both places to survive
        /// both copying and loading.
        /// </summary>
        public void LoadSettings(string path)
        {
            FX64_GeneralSettings s = FX64_Serialization.readXML<FX64_GeneralSettings>(path);
            // A null result from readXML leaves every current value unchanged; nothing is reset to
            // defaults.
            if (s != null)
            {
                // Each value comes from the loaded object s, so a value the file lacks arrives as
                // whatever s holds after reading.
                _lineSegmentTolerance   = s.LineSegmentTolerance;    //Props

                _backgroundTransparent  = s.BackgroundTransparent;   //Env
                _defaultBeamLength      = s.DefaultBeamLength;       //DEF Beam
                _defaultGlassName       = s.DefaultGlassName;        //DEF GlS
                _defaultIntensity       = s.DefaultIntensity;        //DEF Beam
                _defaultMinIlluminance  = s.DefaultMinIlluminance;   //DEF Beam
                _defaultParallelBeams   = s.DefaultParallelBeams;    //DEF Beam
                _highlightColor         = s.HighlightColor;          //Env

                _selectionBehavior      = s.SelectionBehavior; //Preffs
                _backColorStyle         = s.BackColorStyle;    // def


                _treatInventorGlassAsLSGlass    = s.TreatInventorGlassAsLSGlass;
                _ignoreInvisibleParts           = s.IgnoreInvisibleParts;
                _ignoreDisabledParts            = s.IgnoreDisabledParts;
                _addCoatingToFace               = s.AddCoatingToFace;
                _addScatteringToFace            = s.AddScatteringToFace;
                bCreateLogFiles                 = s.bCreateLogFiles;
                _useClassicBrowser              = s.UseClassicBrowser;
                _bCacheSimulationResults        = s.CacheSimulationResults;
                _gpuBackend                     = s.GpuBackend;
                _useRemoteServer                = s.UseRemoteServer;
                _remoteServerUrl                = s.RemoteServerUrl;
                _remoteApiKey                   = s.RemoteApiKey;
                _remoteTlsThumbprint            = s.RemoteTlsThumbprint;

                _animationSettings              = s.AnimationBaseSettings;
                _startCommand                   = s.StartCommand;
                _rayEdgeCollision               = s.RayEdgeCollision;

                // Like the animation settings just above, this takes over the
                // FX64_LightSimSettings object that was read in and drops the old one. Code that
                // kept a reference to the previous SimulationDefaultSettings will not see the
                // loaded values.
                _simulationDefaultSettings      = s.SimulationDefaultSettings;

                _bUserdefinedComponentSavePaths = s.bUserdefinedComponentSavePaths;

                _propagationMechanism           = s.PropagationMechanism;

                _maxTotalInternalReflections    = s.MaxTotalInternalReflections;

                _beamLength                     = s.BeamLength;

                _partialReflections             = s.PartialReflections;

                _iterationsCount                = s.IterationsCount;

                _intensityThreshold             = s.IntensityThreshold;

                _calculateColors                = s.CalculateColors;

                _detectRays                     = s.DetectRays;

                _calculateSpectrums             = s.CalculateSpectrums;

                _dispersion                     = s.Dispersion;

                _fakeColorDispersion            = s.FakeColorDispersion;

                _singleWavelength               = s.SingleWavelength;

                _sceneLighting                  = s.SceneLighting;

                _coatingRenderstyles            = s.CoatingRenderstyles;

                _GpuRaysMultiplier              = s.GpuRaysMultiplier;
                _debugRaysPercentage            = s.DebugRaysPercentage;

                _showVoidRays                   = s.ShowVoidRays;
                _lightOn                        = s.LightOn;

                _bSaveGPURays                   = s.BSaveGPURays;
                _bEnableGPUDebug                = s.BEnableGPUDebug;

                _bTriangleRaytracing            = s.BTriangleRaytracing;
                _bIgnoreTranslationErrors       = s.BIgnoreTranslationErrors;
                _bShowUnsupportedSummary        = s.BShowUnsupportedSummary;
                _iPolygonWarningCount           = s.IPolygonWarningCount;
                _dPolygonTolerance              = s.DPolygonTolerance;
                _bWarnAtPolygonCount            = s.BWarnAtPolygonCount;
                _bLoadPolynomialSolver          = s.BLoadPolynomialSolver;

                _distribution                   = s.Distribution; //this is inside GeneralSettings

                // Only this class's ray length unit is loaded here. The FX64_OpticSettings units
                // come from that class's own LoadSettings.
                _lengthUnit                     = s.LengthUnit;

                _sunLightSourceTargetFullAssemly = s.SunLightSourceTargetFullAssemly;

                _sunLightSourceTargetType       = s.SunLightSourceTargetType;

                _plotTypeSelected               = s.PlotTypeSelected;   

                _detectorOverlay                = s.DetectorOverlay;
            }
        }

    }
}
