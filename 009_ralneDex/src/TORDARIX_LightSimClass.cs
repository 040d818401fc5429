/*
 * Runs a ray-tracing light simulation against the active Inventor assembly. CalculateBeams walks
 * the configured light sources in order and gives each beam its per-ray sub-spectrums, splitting
 * rays by wavelength when dispersion is on. It then traces the rays through IterateRayCollection
 * and stores a clone of each finished beam in the result data. After that it turns detector hits
 * into images and redraws the client graphics. Most fields are scratch state shared across this
 * partial class, so currentBeam must be set before either split method runs. The notification
 * event is raised without a null check, so a handler must be attached before a run.
 */
using Inventor;
using InventorGeometry;
using Microsoft.VisualBasic;
using OpticData;
using RayTracerData;
using RayTracerOpenCL;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using ralneDex.Classes;
using ralneDex.Classes.Serialization;
using ralneDex.Controls;
using ralneDex.Controls.Treeview;

namespace ralneDex
{
    public partial class TORDARIX_LightSimClass
    {
        private List<LightSourceAnimation> animationCollection = new List<LightSourceAnimation>();

        /// <summary>
        /// Filled by the constructor from TORDARIX_Utility.InvApp.
        /// </summary>
        private Inventor.Application _invApp;

        private TORDARIX_AnimationClass currentAnimation;

        private OpticData.TORDARIX_Spectrum previousSpectrum = null;

        private List<TORDARIX_ILightSource> _lightSources;
        private TORDARIX_LightSimSettings _lightSimSettings;
        private TORDARIX_AnimationSettings _animationSettings;
        private string sAnimationFolder = "";
        private int lastFrameCount = -1;
        private int lastImulsLength = -1;

        /// <summary>
        /// Checked once before each light source; if this process has exited, CalculateBeams
        /// reports the abort and returns before storing the remaining beams or any detector data.
        /// </summary>
        internal Process myCalculationStopper;

        /// <summary>
        /// Volatile so that a write from another thread is seen on the next read instead of a
        /// cached value.
        /// </summary>
        internal volatile bool bStopAnimation = false;

        internal volatile bool bPauseAnimation = false;

        /// <summary>
        /// Tick count that CalculateBeams subtracts from DateTime.Now.Ticks to report elapsed
        /// seconds, so it must be set before the run for that figure to mean anything.
        /// </summary>
        private long start;

        /// <summary>
        /// Beam of the light source being processed; the split methods read its spectrum and
        /// replace its Rays list.
        /// </summary>
        private TORDARIX_Beam currentBeam;

        /// <summary>
        /// Taken from GeneralSettings.BeamLength for every light source and passed to
        /// IterateRayCollection.
        /// </summary>
        private double currentBeamLength;

        /// <summary>
        /// Reset to false at the start of CalculateBeams and passed by ref to IterateRayCollection;
        /// once it is set, the result is nulled and the run returns at once.
        /// </summary>
        private bool bAbort;

        /// <summary>
        /// Built by a split method and then assigned as currentBeam.Rays, so the original ray list
        /// is dropped.
        /// </summary>
        private List<TORDARIX_LightRay> DispersedRays;

        /// <summary>
        /// Shortest and longest wavelength of the initial spectrum, used as zero-intensity anchors
        /// at the ends of each per-wavelength sub-spectrum.
        /// </summary>
        private double min;

        private double max;

        /// <summary>
        /// Reused by SplitSpectrumForDispersion; SplitGaussianBeamForDispersion declares a local
        /// with the same name that hides this field.
        /// </summary>
        private TORDARIX_Spectrum waveSpectrum;

        private double[] NewDirection = new double[3];

        /// <summary>
        /// SplitGaussianBeamForDispersion uses a local of the same name instead of this field.
        /// </summary>
        private TORDARIX_LightRay newRay;

        private double[] oVector = new double[3];

        /// <summary>
        /// In partial-reflection mode this holds the current generation of rays, and splitRays
        /// collects the rays spawned from it. The two are swapped after each pass and both are set
        /// to null after each light source.
        /// </summary>
        private List<TORDARIX_LightRay> rayCollection;

        private List<TORDARIX_LightRay> splitRays;

        private Dictionary<int, List<AnimationStepElement>> animationData;

        private TORDARIX_Beam animationBeam;

        private Box scatterTargetRangebox;

        private Vector centerVector;

        private Point center;

        private Vector mainDirection;

        private Vector maxpointVector;

        private double angle;

        private bool bMainDirectionIsTransmission = true;

        private double secondGlassRefIndex = 1d;

        private SelectionFilterEnum[] filterEnum = new SelectionFilterEnum[]
        {
            SelectionFilterEnum.kSolidFaceFilter
        };

        private double[] SearchStart = new double[3];

        private Dictionary<Face, string> foundDetectorFaces = new Dictionary<Face, string>();

        private Dictionary<ComponentOccurrence, OpticData.Glass> OccurrenceGlassTable = new Dictionary<ComponentOccurrence, OpticData.Glass>();

        private Dictionary<FaceProxy, FaceOpticAttributes> foundFaceAttributes = new Dictionary<FaceProxy, FaceOpticAttributes>();

        private Dictionary<Face, double[]> foundFaceNormals = new Dictionary<Face, double[]>();

        private double[] exitVector = new double[3];

        private double[] normalVector = new double[3];

        private double enteredMediumRefractiveIndex = 1d;

        private double leavingMediumRefractiveIndex = 1d;

        private double[] transmissionVector = new double[3];

        private double[] reflectionVector = new double[3];

        private double[] LambertianFactors;

        private double LambertianFactor;

        /// <summary>
        /// Static, so every instance draws from one shared sequence.
        /// </summary>
        private static Random rng = new Random();

        private static Gaussian gaussRng = new Gaussian();

        private double[] RandomVector;

        private double dLong;

        private double dz;

        private double myDouble;

        private double z;

        private double r;

        private double[] myTranslation;

        private Vector myNormal;

        private Point tempPoint;

        private Vector originVector;

        private Matrix myMatrix;

        internal int Increment = 1;

        internal int overallStepsCount = 1000;

        private double[] positiveXDirection;

        private double[] positiveYDirection;

        private double[] PointOfIncidence;

        private double[] MainDirectionAsUnitVector;

        private double[] positiveTargetPoint;

        private double[] CombinedTargetPoint;

        private TORDARIX_LightRay splitRay;

        private TORDARIX_SubRay initialSubRay;

        private double[] positiveKDirection;

        internal double[] TopLeftParam;

        internal double[] BottomLeftParam;

        internal double[] TopRightParam;

        internal double[] TopLeftPoint;

        internal double[] BottomLeftPoint;

        internal double[] TopRightPoint;

        private Vector furVector;

        private Point oNextPoint;

        private List<object> workfeatures = new List<object>();

        private ObjectsEnumerator oObjs;

        private ObjectsEnumerator oPoints;

        private Face nextFace;

        private ComponentOccurrence lastOcc;

        private TORDARIX_SubRay lastSubRay;

        private ComponentOccurrence nextOcc;

        private Face nextOccFace;

        private OpticData.Glass currentMaterial;

        private TORDARIX_SubRay newSubray;

        private Point SearchStartPoint;

        private OpticData.Glass occMaterial;

        private TORDARIX_SubRay currentSubray;

        private FaceOpticAttributes faceAttributes;

        private double angleOfIncidence;

        private double CriticalAngle;

        private TORDARIX_SubRay reflectionSubRay;

        private TORDARIX_SubRay transmissionSubRay;

        private double transmissionAngle;

        private double reflectionCoefficient;

        private double transmissionCoefficient;

        private List<object> foundObjects;

        private List<object> foundPoints;

        /// <summary>
        /// These field initializers already call into the Inventor application, so an instance can
        /// only be created while TORDARIX_Utility.InvApp is available.
        /// </summary>
        private Point p1 = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);

        private Point p2 = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);

        private Vector v = TORDARIX_Utility.InvApp.TransientGeometry.CreateVector(0, 0, 0);

        private object outPoints;

        private Face testFace;

        private double[] data = new double[3];

        private Point p = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(0, 0, 0);

        private object o1;

        private object o2;

        private static bool invis = false;

        private static bool disabled = false;

        private TORDARIX_DetectorClass foundDetector;

        private TORDARIX_SerializableDictionary<string, TORDARIX_DetectorData> _detectorData;

        private long _lastHitUpdate = default(long);

        private double[] normal;

        private double[] incident;

        private double[] pointOfIncidence;

        private double[] target;

        private double mod;

        private double[] tp;

        private double[] trans;

        private TORDARIX_Coating foundCoating;

        private double reflectionSum;

        private double transmissionSum;

        private double absorptionSum;

        private double totalNumber;

        private double[] results;

        private double originalIntensity;

        private TORDARIX_TreeViewFolder materialFolder;

        private TORDARIX_TreeViewItem materialItem;

        private OpticData.Glass returnValue;

        private TORDARIX_TreeViewFolder coatingFolder;

        private TORDARIX_TreeViewFolder scatteringFolder;

        private TORDARIX_TreeViewFolder gratingFolder;

        private TORDARIX_TreeViewItem coatingItem;

        private TORDARIX_TreeViewItem scatteringItem;

        private TORDARIX_TreeViewItem gratingItem;

        private AttributeSet attSet;

        private FaceOpticAttributes returnAttributes;

        private double[] dPoint;

        private SolutionNatureEnum[] solutionNature;

        private double[] dMaxDeviation;

        private double[] dNormals;

        private double[] dParams;

        private Matrix translation;

        private SurfaceEvaluator surfEval;

        private Point translatedPoint;

        private Vector returnVector;

        /// <summary>
        /// Null when the active document is not an assembly, because of the as cast.
        /// </summary>
        private AssemblyDocument oAsm
        {
            get
            {
                return TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument;
            }
        }

        /// <summary>
        /// Inside CalculateBeams this field is hidden by the ref parameter of the same name, so
        /// that method writes only to the caller's object.
        /// </summary>
        private TORDARIX_SimulationResultData _resultData;

        private bool bSaveClientGraphics;

        /// <summary>
        /// Reset to their defaults for every light source in CalculateBeams.
        /// </summary>
        private long furCount = default;

        private long furTime = default;

        private long furStart = default;

        private double _growthStepTime;

        private List<GrowthLine> _growthLines = new List<GrowthLine>();

        internal Classes.TORDARIX_AnimationClass CurrentAnimation
        {
            get
            {
                return currentAnimation;
            }
            set
            {
                currentAnimation = value;
            }
        }

        /// <summary>
        /// CalculateBeams iterates this list in order. Without partial reflections it also sums the
        /// ray counts of all sources (null Rays count as 0) to get the progress total.
        /// </summary>
        public List<TORDARIX_ILightSource> LightSources
        {
            get { return _lightSources; }
            set { _lightSources = value; }
        }

        public TORDARIX_LightSimSettings LightSimSettings
        {
            get { return _lightSimSettings; }
            set { _lightSimSettings = value; }
        }

        public TORDARIX_AnimationSettings AnimationSettings
        {
            get { return _animationSettings; }
            set { _animationSettings = value; }
        }

        internal int Counter;

        internal bool SaveFrames = false;

        internal GraphicsDataSets oDataSets;

        internal ClientGraphics oClientGraphics;

        internal GraphicsNode oLineNode;

        private Dictionary<int, System.Drawing.Color> ColorsByID;

        private int[] allColorIDs;

        private Dictionary<System.Drawing.Color, LineGraphics> ColorToLineSetMap;

        private System.Drawing.Color[] allUsedColors;

        private Dictionary<int, Dictionary<System.Drawing.Color, List<double>>> AllStepCoordsSortedByColor;

        private Dictionary<System.Drawing.Color, List<double>> StepCoordsSortedByColor;

        private List<Dictionary<System.Drawing.Color, List<double>>> ColorCoordsByStep;

        private Dictionary<System.Drawing.Color, List<double>> currentStepColorCoords;

        private WorkPoint ivPoint;

        private WorkAxis ivAxis;

        private bool StartPosReached;

        private long _emittedRaysInResult;

        /// <summary>
        /// Raised directly, without a null check, so each of these must have a handler before a
        /// simulation runs.
        /// </summary>
        public event LightSimNotificationEventHandler LightSimNotificationEvent;

        public event LightSimProgressEventHandler LightSimProgressEvent;

        public event LightSimAnimationEndOfLoopEventHandler LightSimAnimationEndOfLoopEvent;

        /// <summary>
        /// Both arguments are stored by reference, so later changes to the caller's list or
        /// settings object affect this instance.
        /// </summary>
        public TORDARIX_LightSimClass(List<TORDARIX_ILightSource> argLightSources, TORDARIX_LightSimSettings argSettings)
        {
            if (_invApp == null)
            {
                _invApp = TORDARIX_Utility.InvApp;
            }
            LightSources = argLightSources;
            LightSimSettings = argSettings;
        }

        /// <summary>
        /// _resultData must be non-null and its RaytracingData ready for Add; it is set to null
        /// when the trace aborts. When animationfolder is non-empty and SerialSimulationStep is a
        /// number, each detector image is also copied to animationfolder\DetectorID\step.png. For
        /// example, step 3 writes "...\D1\3.png".
        /// </summary>
        private void CalculateBeams(ref TORDARIX_SimulationResultData _resultData, string animationfolder = "", double SerialSimulationStep = double.NaN)
        {
            // Re-checks the licence on each run; a successful check clears the trial flag, which
            // lifts the one-source and source-type limits below.
            if (TORDARIX_Utility.bTrialLicence)
            {
                string sCode = "";
                TORDARIX_Utility.bTrialLicence = !TORDARIX_Utility.CheckLicense(out sCode);
            }

            TORDARIX_LogLightSim.CalculateBeams.Start();

            LightSimNotificationEvent("Cleaning client graphics...");
            // Old client graphics are removed before any tracing, so a failed run does not leave
            // stale rays on screen.
            Clean();
            LightSimNotificationEvent("Initializing simulation...");
            TORDARIX_Utility.Log("Simulation Start");

            currentBeam = null;
            currentBeamLength = 0;
            bAbort = false;

            // A fresh detector dictionary per run, so hits from a previous run are not added to
            // this one.
            _detectorData = new TORDARIX_SerializableDictionary<string, TORDARIX_DetectorData>();
            TORDARIX_Detectors.StartCounting();

            // j counts the sources visited. In trial mode the loop stops at the second source, and
            // j > 1 afterwards selects the "only one source" message.
            int j = 0;
            bool bTrial_NoSun = false;
            bool bTrial_OneLightsourceOnly = false;
            int iCountRayObjects = 0;

            foreach (TORDARIX_ILightSource lS in LightSources)
            {
                j += 1;
                if (TORDARIX_Utility.bTrialLicence && j > 1)
                    break;

                // Abort check between sources; a source already in progress is not interrupted
                // here.
                if (myCalculationStopper != null)
                    if (myCalculationStopper.HasExited)
                    {
                        LightSimNotificationEvent("simulation aborted...");
                        return;
                    }

                if (lS is TORDARIX_LightSourceCustom)
                {
                    currentBeam = lS.LightBeam;
                    // A custom source with no rays is skipped entirely, and no result entry is
                    // stored for it.
                    if (currentBeam.Rays == null)
                    {
                        continue;
                    }

                    //beam splitting by wavelength - only done for bundled lights -> spectrum on cadmodel
                    if (TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.CalculateSpectrums)
                    {
                        //after spectrumbasedbeamspliting there is only a single subspectrum with a single ray within each subspectrum
                        if ((lS as TORDARIX_LightSourceCustom).DirType == RayTracerOpenCL.oclLightDistributionType.Gaussian)
                        {
                            // For a Gaussian custom source, sub-spectrums are added here only when
                            // dispersion is on; otherwise the beam keeps whatever SubRaySpectrums
                            // it already has.
                            if (TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                                SplitGaussianBeamForDispersion();
                        }
                        else
                        {
                            // Without dispersion, key 0 gets the initial spectrum scaled to one
                            // ray's share. For example, intensity 100 over 50 rays scales it to 2.
                            // Dictionary.Add throws if key 0 is already present, so the beam must
                            // arrive without it.
                            if (TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                                SplitSpectrumForDispersion();
                            else
                                //subspectrums of beams and therefor beams will be divided by number of rays in each beam
                                currentBeam.SubRaySpectrums.Add(0, TORDARIX_Beam.AdjustSpectrumIntensities(currentBeam.Intensity / currentBeam.Rays.Count, currentBeam.InitialSpectrum));
                        }
                    }
                    else
                    {
                        //if there is no investigation of the initial spectrum then the initial spectrum will be used for it
                        currentBeam.SubRaySpectrums.Add(0, currentBeam.InitialSpectrum);
                    }
                }
                else if (lS is TORDARIX_LightSourceIES)
                {
                    // Trial mode skips IES sources and records that a restricted source type was
                    // met, for the message at the end.
                    if (TORDARIX_Utility.bTrialLicence)
                    {
                        bTrial_NoSun = true;
                        continue;
                    }

                    currentBeam = lS.LightBeam;
                    //beam splitting by every ray - full ray approach
                    int k = 0;
                    // Key 0 keeps the unscaled initial spectrum. Each IES ray then gets its own
                    // key from GetNextSubRaySpectrumID, with the spectrum scaled by StartLumen /
                    // LuminousEfficacy. For example, 10 lm at an efficacy of 200 gives a factor of
                    // 0.05. Rays that are not TORDARIX_IES_LightRay are filtered out by OfType and
                    // get no key.
                    currentBeam.SubRaySpectrums.Add(k, currentBeam.InitialSpectrum);

                    foreach (TORDARIX_IES_LightRay ray in currentBeam.Rays.OfType<TORDARIX_IES_LightRay>())
                    {
                        k = currentBeam.GetNextSubRaySpectrumID();
                        currentBeam.SubRaySpectrums.Add(k, TORDARIX_Beam.AdjustSpectrumIntensities(ray.StartLumen / currentBeam.InitialSpectrum.LuminousEfficacy, currentBeam.InitialSpectrum));
                        ray.InitialSpectrumID = k;
                    }
                }
                else if (lS is TORDARIX_LightSourceRay || lS is TORDARIX_LightSourceSun)
                {
                    if (TORDARIX_Utility.bTrialLicence)
                    {
                        bTrial_NoSun = true;
                        continue;
                    }

                    // Ray and Sun sources get sub-spectrums here only through the dispersion
                    // split; otherwise their existing SubRaySpectrums are used as they are.
                    currentBeam = lS.LightBeam;
                    if (TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.Dispersion)
                        SplitSpectrumForDispersion();

                }

                currentBeamLength = TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.BeamLength;

                rayCollection = new List<TORDARIX_LightRay>();
                splitRays = new List<TORDARIX_LightRay>();

                furCount = default;
                furTime = default;

                if (TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.PartialReflections)
                {
                    rayCollection.AddRange(currentBeam.Rays);
                    // At most IterationsCount + 1 passes, because i runs from 0 up to and
                    // including IterationsCount. For example, a setting of 3 allows 4 passes. The
                    // loop ends early once a pass spawns no rays. Spawned rays are appended to
                    // currentBeam.Rays, so the stored beam holds every generation.
                    for (int i = 0; (rayCollection.Count > 0) && (i <= TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.IterationsCount); i++)
                    {
                        iCountRayObjects = 0;
                        // The progress counter restarts for each pass, and the total handed over
                        // is the size of the current generation only.
                        IterateRayCollection(currentBeam, currentBeamLength, lS, rayCollection, ref splitRays, ref bAbort, i, ref iCountRayObjects, rayCollection.Count);
                        if (bAbort)
                        {
                            _resultData = null;
                            return;
                        }
                        currentBeam.Rays.AddRange(splitRays);
                        rayCollection.Clear();
                        rayCollection.AddRange(splitRays);
                        splitRays.Clear();
                    }
                }
                else
                {
                    // Without partial reflections there is a single pass over the beam's own rays,
                    // and spawned rays are not traced further.
                    IterateRayCollection(currentBeam, currentBeamLength, lS, currentBeam.Rays, ref splitRays, ref bAbort, 0, ref iCountRayObjects, LightSources.Sum(ls => ls.LightBeam.Rays?.Count ?? 0));
                    if (bAbort)
                    {
                        _resultData = null;
                        return;
                    }
                }

                rayCollection = null;
                splitRays = null;

                // Forces a collection after the per-source ray lists are released, before the next
                // source is traced.
                System.GC.Collect();

                LightSimNotificationEvent("store result data...");
                // A clone is stored under the source GUID, so later changes to currentBeam do not
                // alter the stored result.
                _resultData.RaytracingData.Add(lS.LightSourceGUID, currentBeam.Clone());
            }

            if (TORDARIX_Utility.bTrialLicence && !bTrial_OneLightsourceOnly)
            {
                // The German texts are fixed strings; every other language goes through Lang.Tr.
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    if (bTrial_NoSun)
                        System.Windows.Forms.MessageBox.Show(TORDARIX_Utility.InvMainFrame, "In der Demo Version von LambdaSpect sind keine Lichtquellen vom Typ Sonne, IES oder Ray verfügbar. Ausserdem kann in der Demo nur 1 Lichtquelle simuliert werden", "TORDARIX LambdaSpect Demo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else if (j > 1)
                        System.Windows.Forms.MessageBox.Show(TORDARIX_Utility.InvMainFrame, "In der Demo Version von LambdaSpect kann nur 1 Lichtquelle simuliert werden", "TORDARIX LambdaSpect Demo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (bTrial_NoSun)
                        System.Windows.Forms.MessageBox.Show(TORDARIX_Utility.InvMainFrame, Lang.Tr("The LambdaSpect Trial Licence doesn't allow lightsources of the types Sun, IES or Ray and only 1 lightsource can be simulated"), Lang.Tr("TORDARIX LambdaSpect Trial"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else if (j > 1)
                        System.Windows.Forms.MessageBox.Show(TORDARIX_Utility.InvMainFrame, Lang.Tr("The LambdaSpect Trial can only simulate 1 lightsource."), Lang.Tr("TORDARIX LambdaSpect Trial"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            LightSimNotificationEvent("compile detector data...");
            // Compiles the hits into _detectorData, which the result then references directly
            // rather than as a copy.
            ShowDetectorHits(true);
            _resultData.DetectorData = _detectorData;

            // An empty or missing list is replaced by a new empty one only when an animation
            // folder is given.
            if (animationfolder != "" && (_resultData.CpuDetectorData == null || _resultData.CpuDetectorData.Count == 0))
                _resultData.CpuDetectorData = new List<TORDARIX_SimulationResultData.TORDARIX_DetectorImage>();

            TORDARIX_DetectorData tmp;
            DetectorData image;
            foreach (TORDARIX_DetectorData detectorData in _detectorData.Values)
            {
                // Each detector is handled in its own try block, so a failure is logged and the
                // remaining detectors are still processed.
                try
                {
                    tmp = detectorData;
                    //if not all zero then...
                    if (tmp != null && tmp.DetectedRays != null && tmp.DetectedRays.Count > 0)
                    {
                        TORDARIX_Utility.ConvertDataObject(ref tmp, out image);
                        if (image == null) continue;

                        // The occurrence is two parents up from the face proxy and serves both for
                        // the detector's data folder and for showing the bitmap on the model.
                        ComponentOccurrence occ = tmp.DetectorObject.DetectorFace.InventorFaceProxy.Parent.Parent as ComponentOccurrence;
                        string detectorFolderPath = TORDARIX_Utility.CreateDetectorPath(occ, false);

                        TORDARIX_Detector.frmDetectorOCL.SaveDetectorData(image, detectorFolderPath);

                        InventorGeometry.InventorInterface.ShowBitmap(image.ColorfulImage, occ);

                        // File.Copy without overwrite throws when the target already exists. A
                        // repeated step into the same folder therefore lands in the catch below,
                        // and its CpuDetectorData entry is not added.
                        if (animationfolder != "" && !double.IsNaN(SerialSimulationStep))
                        {
                            string imageFile = animationfolder + @"\" + detectorData.DetectorObject.DetectorID + @"\" + SerialSimulationStep.ToString() + ".png";
                            if (!Directory.Exists(System.IO.Path.GetDirectoryName(imageFile)))
                                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(imageFile));
                            System.IO.File.Copy(detectorFolderPath + @"\colorimetry.png", imageFile);
                            // The GUID is read from the face's optic attribute set and ties the
                            // copied image to its detector.
                            string GUID = detectorData.DetectorObject.DetectorFace.InventorFaceProxy.AttributeSets["TORDARIX_Optic_Attributes"]["TORDARIX_LightDetector_GUID"].Value.ToString();
                            _resultData.CpuDetectorData.Add(new TORDARIX_SimulationResultData.TORDARIX_DetectorImage(GUID, imageFile));
                        }
                    }
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.LogException(ex);
                }
            }

            LightSimNotificationEvent("Preparing client graphics...");
            // The existing graphics are deleted before the new rays are drawn, so the two sets do
            // not overlap.
            DeleteClientGraphics();
            TORDARIX_Utility.ClearGpuDebugGraphics();


            LightSimNotificationEvent("Draw light rays...");
            DrawClientGraphics();

            TORDARIX_LogLightSim.LightSimNotificationEvent.Start();

            LightSimNotificationEvent("Time elapsed (seconds): " + Math.Round(new TimeSpan(DateTime.Now.Ticks - start).TotalSeconds, 3));
            TORDARIX_Utility.Log("Simulation End");
            // The fallback reason is cleared before it is shown, so each GPU fallback is reported
            // only once.
            if (RayTracerOpenCL.BaseRayTracer.LastGpuFallbackReason != null)
            {
                string reason = RayTracerOpenCL.BaseRayTracer.LastGpuFallbackReason;
                RayTracerOpenCL.BaseRayTracer.LastGpuFallbackReason = null;
                TORDARIX_Utility.ShowGpuNotAvailableMessage(reason);
            }
            TORDARIX_LogLightSim.LightSimNotificationEvent.Stop();
            TORDARIX_LogLightSim.CalculateBeams.Stop();
        }

        /// <summary>
        /// WaveArray is read as pairs, with the wavelength at j and its intensity at j + 1. For
        /// each nonzero sample, a narrow spectrum is built that peaks at that wavelength and has
        /// zero points at the neighbouring samples and at min and max. Every original ray is then
        /// cloned once per such sample, keeping only its first vertex and its direction. For
        /// example, 10 rays with 5 nonzero samples become 50 rays.
        /// </summary>
        private void SplitSpectrumForDispersion()
        {
            TORDARIX_LogLightSim.LightSimNotificationEvent.Start();
            LightSimNotificationEvent("Splitting initial rays for dispersion...");
            TORDARIX_LogLightSim.LightSimNotificationEvent.Stop();
            DispersedRays = new List<TORDARIX_LightRay>();
            min = currentBeam.InitialSpectrum.Waves.Min(w => w.Length);
            max = currentBeam.InitialSpectrum.Waves.Max(w => w.Length);

            // Key 0 is added only if the beam has no sub-spectrum yet, so this method does not
            // collide with an existing key 0.
            if (currentBeam.SubRaySpectrums.Count == 0)
            {
                currentBeam.SubRaySpectrums.Add(0, TORDARIX_Beam.AdjustSpectrumIntensities(currentBeam.Intensity / currentBeam.Rays.Count, currentBeam.InitialSpectrum));
            }

            // The sum is taken over Waves, while the samples are read from WaveArray, and it
            // normalises each sample's share of the intensity.
            double sum = currentBeam.InitialSpectrum.Waves.Sum(w => w.Intensity);
            for (int j = 0; j < currentBeam.InitialSpectrum.WaveArray.Length; j += 2)
            {

                if (currentBeam.InitialSpectrum.WaveArray[j + 1] != 0)
                {
                    waveSpectrum = new TORDARIX_Spectrum(currentBeam.InitialSpectrum.WaveArray[j].ToString());
                    waveSpectrum.OverrideColor = currentBeam.InitialSpectrum.OverrideColor;
                    waveSpectrum.UseOverrideColor = currentBeam.InitialSpectrum.UseOverrideColor;

                    // The lower neighbour and the min anchor are added only once j is at least 4.
                    // The min anchor is left out when either this sample or its lower neighbour
                    // already sits at min.
                    if (j - 2 > 0)
                    {
                        if (currentBeam.InitialSpectrum.WaveArray[j] != min && currentBeam.InitialSpectrum.WaveArray[j - 2] != min)
                        {
                            waveSpectrum.Waves.Add(new Wave(min, 0));
                        }

                        waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[j - 2], 0));
                    }

                    // The peak is one ray's share of the beam intensity times this sample's
                    // fraction. For example, intensity 100 over 10 rays with a sample fraction of
                    // 0.2 gives a peak of 2.
                    waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[j], currentBeam.Intensity / currentBeam.Rays.Count * (currentBeam.InitialSpectrum.WaveArray[j + 1] / sum)));

                    if (j + 2 < currentBeam.InitialSpectrum.WaveArray.Length)
                    {
                        waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[j + 2], 0));

                        if (currentBeam.InitialSpectrum.WaveArray[j] != max && currentBeam.InitialSpectrum.WaveArray[j + 2] != max)
                        {
                            waveSpectrum.Waves.Add(new Wave(max, 0));
                        }
                    }

                    // The key is j / 2 + 1, so key 0 stays free for the undispersed spectrum. For
                    // example, the sample at j = 6 is stored under key 4.
                    currentBeam.SubRaySpectrums.Add((int)(j / 2) + 1, waveSpectrum);

                    foreach (TORDARIX_LightRay ray in currentBeam.Rays)
                    {
                        newRay = new TORDARIX_LightRay(currentBeam);
                        newRay.Direction = ray.Direction;
                        newRay.Vertices = new List<double[]> { ray.Vertices[0] };
                        newRay.InitialSpectrumID = (int)(j / 2) + 1;
                        newRay.WaveColorID = 0;
                        DispersedRays.Add(newRay);
                    }
                }
            }

            currentBeam.Rays = DispersedRays;
        }

        /// <summary>
        /// Does the same per-wavelength split as SplitSpectrumForDispersion, with two differences.
        /// Each peak is scaled by the RelativePower of the original ray's own sub-spectrum, and
        /// every new ray gets a new sub-spectrum key from AddSubRaySpectrum. If the summed
        /// intensity is zero or less, the method returns early and the rays are left unchanged.
        /// </summary>
        private void SplitGaussianBeamForDispersion()
        {
            TORDARIX_LogLightSim.LightSimNotificationEvent.Start();
            LightSimNotificationEvent("Splitting initial rays for dispersion...");
            TORDARIX_LogLightSim.LightSimNotificationEvent.Stop();
            DispersedRays = new List<TORDARIX_LightRay>();
            min = currentBeam.InitialSpectrum.Waves.Min(w => w.Length);
            max = currentBeam.InitialSpectrum.Waves.Max(w => w.Length);

            double sum = currentBeam.InitialSpectrum.Waves.Sum(w => w.Intensity);

            if (sum <= 0) return;

            for (int i = 0; i < currentBeam.Rays.Count; i++)
            {
                // Every original ray's InitialSpectrumID must already be a key in SubRaySpectrums,
                // because the indexer is read directly here.
                double power = currentBeam.SubRaySpectrums[currentBeam.Rays[i].InitialSpectrumID].RelativePower;
                for (int j = 0; j < currentBeam.InitialSpectrum.WaveArray.Length; j += 2)
                {
                    if (currentBeam.InitialSpectrum.WaveArray[j + 1] != 0)
                    {
                        TORDARIX_Spectrum waveSpectrum = new TORDARIX_Spectrum(currentBeam.InitialSpectrum.WaveArray[j].ToString());
                        waveSpectrum.OverrideColor = currentBeam.InitialSpectrum.OverrideColor;
                        waveSpectrum.UseOverrideColor = currentBeam.InitialSpectrum.UseOverrideColor;

                        if (j - 2 > 0)
                        {
                            if (currentBeam.InitialSpectrum.WaveArray[j] != min && currentBeam.InitialSpectrum.WaveArray[j - 2] != min)
                            {
                                waveSpectrum.Waves.Add(new Wave(min, 0));
                            }

                            waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[j - 2], 0));
                        }

                        // For example, a power of 0.5 and a sample fraction of 0.2 give a peak of
                        // 0.1.
                        waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[j], power * (currentBeam.InitialSpectrum.WaveArray[j + 1] / sum)));

                        if (j + 2 < currentBeam.InitialSpectrum.WaveArray.Length)
                        {
                            waveSpectrum.Waves.Add(new Wave(currentBeam.InitialSpectrum.WaveArray[j + 2], 0));

                            if (currentBeam.InitialSpectrum.WaveArray[j] != max && currentBeam.InitialSpectrum.WaveArray[j + 2] != max)
                            {
                                waveSpectrum.Waves.Add(new Wave(max, 0));
                            }
                        }

                        TORDARIX_LightRay newRay = new TORDARIX_LightRay(currentBeam);

                        newRay.Direction = currentBeam.Rays[i].Direction;
                        newRay.Vertices = new List<double[]> { currentBeam.Rays[i].Vertices[0] };
                        // Each clone gets its own new key, so the sub-spectrum count grows by one
                        // per new ray, whereas the other split method shares one key per
                        // wavelength.
                        newRay.InitialSpectrumID = currentBeam.AddSubRaySpectrum(waveSpectrum);
                        newRay.WaveColorID = 0;
                        DispersedRays.Add(newRay);
                    }
                }
            }
            currentBeam.Rays = DispersedRays;
        }
    }
}
