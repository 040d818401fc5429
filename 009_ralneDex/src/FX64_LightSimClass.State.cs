/*
 * Holds the state of the light simulation and its constructor: the light sources and settings it
 * runs with, the events it uses to report status and progress, and a large set of working fields.
 * Most fields are scratch values (vectors, points, sub-rays, coefficients, found faces) kept at
 * class level instead of as locals. They are therefore shared by the methods in the other parts of
 * this partial class, and their values carry over from one call to the next. Caches keyed by
 * occurrence or face last as long as the instance. The constructor connects both reporting events
 * to the simulation status display.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using Inventor;
using OpticData;
using GeometryDefinitions;


using ralneDex.Controls.Treeview;

using FX64_Detector;


 
using ralneDex.Controls;
using System.Windows.Forms;
using System.Xml.Serialization;
using ralneDex.Classes.Serialization;
using ralneDex.Classes;
using Color = System.Drawing.Color;
using Face = Inventor.Face;
#pragma warning disable

namespace ralneDex
{
    public partial class FX64_LightSimClass
    {
        /// <summary>
        /// Starts as null, so the constructor's check always passes and it copies the application
        /// object from FX64_Utility.
        /// </summary>
        private Inventor.Application _invApp = null;

        /// <summary>
        /// Reads the active document again on every access. The `as` cast returns null when that
        /// document is not an assembly, so callers get null instead of an exception.
        /// </summary>
        private AssemblyDocument oAsm
        {
            get
            {
                return FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
            }
        }


        internal FX64_AnimationClass CurrentAnimation { get  { return currentAnimation; } set { currentAnimation = value; } }
        /// <summary>
        /// The constructor subscribes this event and the progress event, so raising either one
        /// updates the status display.
        /// </summary>
        public event LightSimNotificationEventHandler LightSimNotificationEvent;

        public event LightSimProgressEventHandler LightSimProgressEvent;

        public event LightSimAnimationEndOfLoopEventHandler LightSimAnimationEndOfLoopEvent;



        FX64_AnimationClass currentAnimation = null;
        OpticData.FX64_Spectrum previousSpectrum = null;

        List<FX64_ILightSource> _lightSources = null;
        public List<FX64_ILightSource> LightSources { get { return _lightSources; } set { _lightSources = value; } }


        FX64_LightSimSettings _lightSimSettings = null;

        public FX64_LightSimSettings LightSimSettings { get { return _lightSimSettings; } set { _lightSimSettings = value; } }


        ralneDex.Controls.FX64_AnimationSettings _animationSettings = null;

        public ralneDex.Controls.FX64_AnimationSettings AnimationSettings { get { return _animationSettings; } set { _animationSettings = value; } }

        /// <summary>
        /// Created empty at construction, so code can add to it without a null check.
        /// </summary>
        List<LightSourceAnimation> animationCollection = new List<LightSourceAnimation>();

        private string sAnimationFolder = "";


        internal System.Diagnostics.Process myCalculationStopper;

        double min;
        double max;
        FX64_Spectrum waveSpectrum;
        FX64_LightRay newRay;
        List<FX64_LightRay> rayCollection;
        List<FX64_LightRay> DispersedRays;
        List<FX64_LightRay> splitRays;
        Inventor.Box scatterTargetRangebox;
        Inventor.Vector centerVector;
        Inventor.Point center;
        Inventor.Vector mainDirection;
        Inventor.Vector maxpointVector;
        double[] LambertianFactors;
        double LambertianFactor;
        double[] RandomVector;
        double dLong;
        double dz;
        double myDouble;
        double z;
        double r;
        double[] myTranslation;
        Inventor.Vector myNormal;
        Inventor.Point tempPoint;
        Inventor.Vector originVector;
        Inventor.Matrix myMatrix;
        FX64_SubRay currentSubray;
        private long start = 0;
        double[] normal;
        double[] incident;
        double[] pointOfIncidence;
        double[] target;
        double mod;
        double[] tp;
        double[] trans;
        double[] results;
        double originalIntensity;
        FX64_Beam currentBeam = null;
        double[] dPoint;
        Inventor.SolutionNatureEnum[] solutionNature;
        double[] dMaxDeviation;
        double[] dNormals;
        double[] dParams;
        bool bAbort = false;
        double currentBeamLength = 0;
        long furStart;
        int lastFrameCount = -1;

        int lastImulsLength = -1;



        /// <summary>
        /// Stays null until another part of the class assigns it, so readers must allow for null.
        /// </summary>
        Dictionary<int, List<AnimationStepElement>> animationData = null;

        FX64_Beam animationBeam = null;


        /// <summary>
        /// These color tables map color IDs to colors and colors to line graphics sets. Coordinates
        /// are kept as flat double lists grouped by color, and AllStepCoordsSortedByColor adds an
        /// integer key on top of that grouping.
        /// </summary>
        Dictionary<int, Color> ColorsByID;
        int[] allColorIDs;
        Dictionary<Color, Inventor.LineGraphics> ColorToLineSetMap;
        Color[] allUsedColors;

        Dictionary<int, Dictionary<Color, List<double>>> AllStepCoordsSortedByColor;
        Dictionary<Color, List<double>> StepCoordsSortedByColor;
        List<Dictionary<Color, List<double>>> ColorCoordsByStep;
        Dictionary<Color, List<double>> currentStepColorCoords;
        /// <summary>
        /// Preallocated with three elements and reused, so filling it does not allocate a new array
        /// each time.
        /// </summary>
        double[] NewDirection = new double[3];
        double angle = 0;

        double[] positiveXDirection = null;
        double[] positiveYDirection = null;
        double[] PointOfIncidence = null;
        double[] MainDirectionAsUnitVector = null;
        double[] positiveTargetPoint = null;
        double[] CombinedTargetPoint = null;
        FX64_LightRay splitRay = null;
        FX64_SubRay initialSubRay = null;
        double[] positiveKDirection = null;
        double[] oVector = new double[3];
        Inventor.Vector furVector = null;
        Inventor.Point oNextPoint = null;
        Inventor.ObjectsEnumerator oObjs = null;
        Inventor.ObjectsEnumerator oPoints = null;

        internal double[] TopLeftParam = null;
        internal double[] BottomLeftParam = null;
        internal double[] TopRightParam = null;
        internal double[] TopLeftPoint = null;
        internal double[] BottomLeftPoint = null;
        internal double[] TopRightPoint = null;
        Face nextFace = null;
        ComponentOccurrence lastOcc = null;
        bool bMainDirectionIsTransmission = true;
        FX64_SubRay lastSubRay = null;
        ComponentOccurrence nextOcc = null;
        Face nextOccFace = null;
        double secondGlassRefIndex = 1;
        Glass currentMaterial = null;
        FX64_SubRay newSubray = null;
        double[] SearchStart = new double[3];
        Inventor.Point SearchStartPoint = null;
        double[] exitVector = new double[3];
        Glass occMaterial = null;
        double[] normalVector = new double[3];
        double enteredMediumRefractiveIndex = 1;
        double leavingMediumRefractiveIndex = 1;
        FaceOpticAttributes faceAttributes = null;
        double angleOfIncidence = 0;
        double CriticalAngle = 0;
        FX64_SubRay reflectionSubRay = null;
        FX64_SubRay transmissionSubRay = null;
        double[] transmissionVector = new double[3];
        double transmissionAngle = 0;
        double[] reflectionVector = new double[3];
        double reflectionCoefficient = 0;
        double transmissionCoefficient = 0;
        List<object> foundObjects = null;
        List<object> foundPoints = null;
        object outPoints = null;
        /// <summary>
        /// Holds a single filter, so any search that uses it considers only planar entities.
        /// </summary>
        SelectionFilterEnum[] filterEnum = {SelectionFilterEnum.kAllPlanarEntities};
        Face testFace = null;
        object o1 = null;
        object o2 = null;
        /// <summary>
        /// Created empty at construction and kept for the life of the instance. Nothing in this
        /// part clears it.
        /// </summary>
        Dictionary<Face, string> foundDetectorFaces = new Dictionary<Face, string>();
        FX64_DetectorClass foundDetector = null;
        FX64_SerializableDictionary<string, FX64_DetectorData> _detectorData = null;
        FX64_Coating foundCoating = null;
        double reflectionSum = 0;
        double transmissionSum = 0;
        double absorptionSum = 0;
        double totalNumber = 0;
        /// <summary>
        /// Caches the glass found for each component occurrence. It lives as long as the instance,
        /// so a material change made after a lookup is not seen unless the entry is removed.
        /// </summary>
        Dictionary<Inventor.ComponentOccurrence, OpticData.Glass> OccurrenceGlassTable = new Dictionary<ComponentOccurrence, Glass>();
        FX64_TreeViewFolder materialFolder = null;
        FX64_TreeViewItem materialItem = null;
        Glass returnValue = null;
        FX64_TreeViewFolder coatingFolder = null;
        FX64_TreeViewFolder scatteringFolder = null;
        FX64_TreeViewFolder gratingFolder = null;
        FX64_TreeViewItem coatingItem = null;
        FX64_TreeViewItem scatteringItem = null;
        FX64_TreeViewItem gratingItem = null;
        Inventor.AttributeSet attSet = null;
        /// <summary>
        /// Caches optic attributes per face proxy and normals per face. Both are filled lazily
        /// elsewhere and are not cleared here.
        /// </summary>
        Dictionary<Inventor.FaceProxy, FaceOpticAttributes> foundFaceAttributes = new Dictionary<FaceProxy, FaceOpticAttributes>();
        FaceOpticAttributes returnAttributes = null;
        Dictionary<Inventor.Face, double[]> foundFaceNormals = new Dictionary<Face, double[]>();

        Matrix translation = null;
        SurfaceEvaluator surfEval = null;
        Inventor.Point translatedPoint = null;
        Vector returnVector = null;
        FX64_SimulationResultData _resultData = null;
        List<object> workfeatures = new List<object>();
        Inventor.WorkPoint ivPoint = null;
        Inventor.WorkAxis ivAxis = null;
        /// <summary>
        /// Field initializers run before the constructor body, so these transient points and the
        /// vector are created through FX64_Utility.InvApp as soon as an instance is made. The
        /// application must already be available at that moment, before `_invApp` is assigned.
        /// </summary>
        Inventor.Point p1 = FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);
        Inventor.Point p2 = FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);
        Inventor.Vector v = FX64_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 0);

        bool bSaveClientGraphics = false;

        double[] data = new double[3];
        long furCount = 0;
        bool StartPosReached = false;
 
        Inventor.Point p = FX64_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);

        /// <summary>
        /// Starts at 1. Counter starts at 0 and overallStepsCount at 1000, and these three are the
        /// only step values this part sets.
        /// </summary>
        internal int Increment = 1;

        internal int Counter = 0;

        internal int overallStepsCount = 1000;

        internal bool SaveFrames = false;

        long furTime = 0;

        /// <summary>
        /// These client graphics handles are internal and null until other code creates them, so
        /// members in the same assembly can reach them.
        /// </summary>
        internal Inventor.GraphicsDataSets oDataSets = null;
        internal Inventor.ClientGraphics oClientGraphics = null;
        internal Inventor.GraphicsNode oLineNode = null;

        /// <summary>
        /// Stores the caller's light source list and settings object by reference, without copying.
        /// Later changes the caller makes to the list are visible to the simulation.
        /// </summary>
        public FX64_LightSimClass(List<FX64_ILightSource> argLightSources, FX64_LightSimSettings argSettings)
        {
            if (_invApp == null)
            {
                _invApp = FX64_Utility.InvApp;
            }

            LightSources = argLightSources;

            LightSimSettings = argSettings;

            // The run's status and progress go to the simulation status (browser label and listeners).
            LightSimNotificationEvent += Classes.FX64_SimulationStatus.Show;
            // Each event's text goes to the status display. The progress handler then passes the
            // current value and the maximum on unchanged. Because every new instance adds its own
            // handlers, creating several instances adds several subscriptions, each tied to its
            // own instance's event.
            LightSimProgressEvent += (text, progress, max) => { Classes.FX64_SimulationStatus.Show(text); Classes.FX64_SimulationStatus.Progress(progress, max); };
        }
    }
}
