/*
 * Runs a portion-by-portion ray trace of a scene on an OpenCL infrastructure that is built on a
 * background thread at construction. Public calls first wait in Guard until that thread sets the
 * completion flag, then forward to the infrastructure. Simulate copies the scene, enlarges circle
 * and ellipse light grids, and, for every light source in every pass, traces rays that are either
 * supplied by the caller or generated by the infrastructure, split into portions that fit the
 * work-group size. With a ray-report callback, each portion is stepped one bounce at a time and
 * read back; without it, each portion runs in one call. A running ray id, shared by both paths,
 * drives progress and the pass fraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cloo;
using RayTracerOpenCL.OCLDouble;
using OpenGL_Renderer;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Point = OpenGL_Renderer.Point;

namespace RayTracerOpenCL
{
    /// <summary>
    /// Holds one infrastructure at a time and replaces it only inside InitializationThreadRoutine,
    /// under lockInfr. The flag read by Guard goes from false to true once, when the first run of
    /// that routine ends, whether or not the build succeeded.
    /// </summary>
    public class BaseRayTracer
    {
        /// <summary>
        /// Null until the first initialization run finishes, and null again when creation throws.
        /// The IsXAvailable methods and ClearDetectorData test for null; the other forwarding
        /// methods call through it directly.
        /// </summary>
        protected InfrastructureOpenCL infrastructure = null;
        protected Configuration        configuration  = null;

        /// <summary>
        /// Written only under lockFlag and read through IsInitializationComplete. It is set at the
        /// end of each initialization run, including a failed one, so waiting callers are released
        /// either way.
        /// </summary>
        private bool      initializationIsCompleteFlag = false;
        private Thread    initializationThread         = null;
        /// <summary>
        /// lockInfr serializes initialization runs, while lockFlag only guards the completion flag,
        /// so reading the flag never waits for a long infrastructure build.
        /// </summary>
        private Object    lockInfr = new Object();
        private Object    lockFlag = new Object();

        private void Log(string message)
        {
            CxLogger.Instance.DebugMessage(message);
        }

        public const int CFloatsPerPoint = 3;     // x, y, z

        /// <summary>
        /// Why the last initialization could not start the OpenCL path; null while it could. The
        /// caller shows it and sets it back to null.
        /// </summary>
        public static string LastGpuFallbackReason = null;

        /// <summary>
        /// Asked after every pass over all light sources: true runs another pass, whose hits add
        /// to the detectors. Null runs a single pass.
        /// </summary>
        public Func<bool> ContinueWithNextPass = null;
        /// <summary>
        /// Called after every portion with CompletedPasses.
        /// </summary>
        public Action<double> AfterPortion = null;
        /// <summary>
        /// wavelengths receives spectrumLength / 2 of the light, spectrumId the index of the
        /// current pass over those, and offsetRayId the first ray id of the portion. The rays array
        /// is the copy read back from the infrastructure, and changes made to it are written back
        /// with SetRays before stepping.
        /// </summary>
        public delegate void DAdjustGeneratedRays(oclLightSource light, int wavelengths, int spectrumId, long offsetRayId, oclRay[] rays);
        /// <summary>
        /// Sees (and may change) every batch of generated rays before it is traced step by step.
        /// </summary>
        public DAdjustGeneratedRays AdjustGeneratedRays = null;

        /// <summary>
        /// Counts finished passes of the current Simulate. passStartRayId holds offsetRayId at the
        /// start of the running pass, so offsetRayId - passStartRayId is the number of rays done in
        /// that pass.
        /// </summary>
        int completedPasses = 0;
        long passStartRayId = 0;
        /// <summary>
        /// Passes of the last Simulate, the running pass counted by the share of its rays done.
        /// </summary>
        public double CompletedPasses
        {
            // Example: totalRaysInSimulation 2000, completedPasses 1, offsetRayId 3000 and
            // passStartRayId 2000 give 1 + 1000/2000 = 1.5. With no rays at all, the fraction is 0
            // instead of a division by zero.
            get { return completedPasses + (totalRaysInSimulation > 0 ? (double)(offsetRayId - passStartRayId) / totalRaysInSimulation : 0.0); }
        }

        /// <summary>
        /// Copies the detector data of the running simulation from the device to the host, for
        /// GetRawHitsData/GetDetectorData.
        /// </summary>
        public void ReadDetectorDataFromDevice()
        {
            Guard();
            infrastructure.ReadDetectorDataFromDevice();
        }

        public bool IsInitializationComplete()
        {
            bool result = false;
            lock (lockFlag)
            {
                result = initializationIsCompleteFlag;
            }
            return result;
        }

        public void WaitForInitializationToComplete()
        {
            // Polls once a second and pumps the Windows message queue between polls with
            // Application.DoEvents, so a caller on the UI thread keeps its window responsive while
            // the background build runs. The loop has no timeout.
            while (IsInitializationComplete() == false)
            {
                Application.DoEvents();
                Thread.Sleep(1000); // milliseconds
            }
        }

        private void InitializationThreadRoutine()
        {
            // Holding lockInfr for the whole build means the constructor's thread and a
            // ReInitialize running on the caller's thread never build two infrastructures at once.
            lock (lockInfr)
            {
                try
                {
                    if (infrastructure != null)
                    {
                        Log("BaseRayTracer.InitializationThreadRoutine(): deallocate previous version of Infrastructure...");
                        long before = GC.GetTotalMemory(false);
                        Log(String.Format("BaseRayTracer.InitializationThreadRoutine(): GC.GetTotalMemory() = {0} aka before", before));
                        // Dropping the reference this class holds, then forcing a collection and
                        // waiting for finalizers, lets whatever the old instance's finalizers
                        // release be released before the new infrastructure is created. The before
                        // and after totals are only logged.
                        infrastructure = null;
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        long after = GC.GetTotalMemory(false);
                        Log(String.Format("BaseRayTracer.InitializationThreadRoutine(): GC.GetTotalMemory() = {0} aka after", after));
                        Log("BaseRayTracer.InitializationThreadRoutine(): memory was successful dealocated.");
                        Log(String.Format("BaseRayTracer.InitializationThreadRoutine(): {0} bytes were recovered.", (before - after)));
                    }
                    Log("BaseRayTracer.InitializationThreadRoutine(): let's create Infrastructure...");
                    // Only the OpenCL infrastructure is built; a CUDA request runs on it as well.
                    if (configuration.PreferredBackend != Configuration.GpuBackend.OpenCL)
                        Log("BaseRayTracer.InitializationThreadRoutine(): " + configuration.PreferredBackend + " backend is not available, OpenCL is used.");
                    infrastructure = new InfrastructureOpenCL(configuration);
                    // double precision where the device has it; SelectFloatVersion/SelectDoubleVersion change it
                    if (infrastructure.IsDoubleAvailable()) infrastructure.SelectDoubleVersion(); else infrastructure.SelectFloatVersion();
                    Log("BaseRayTracer.InitializationThreadRoutine(): ... Infrastructure was successfully created!");
                }
                catch (Exception ex)
                {
                    // A failed build is logged, leaves infrastructure null and stores the
                    // exception message for the caller. The flag below is still set, so Guard
                    // returns instead of waiting forever.
                    Log(ex.ToString());
                    infrastructure = null;
                    LastGpuFallbackReason = ex.Message;
                }
            }
            lock (lockFlag)
            {
                initializationIsCompleteFlag = true;
            }
        }

        /// <summary>
        /// Starts the build at once on a separate thread and returns without waiting; every public
        /// method then blocks in Guard until the build is done. Settings come from
        /// Configuration.Full().
        /// </summary>
        public BaseRayTracer()
        {
            this.configuration = Configuration.Full();

            initializationThread = new Thread(InitializationThreadRoutine);
            initializationThread.Start();
        }

        public BaseRayTracer(Configuration conf)
        {
            this.configuration = conf;

            initializationThread = new Thread(InitializationThreadRoutine);
            initializationThread.Start();
        }

		/// <summary>
		/// Call Guard() everytime at begining of public API of BaseRayTracer.
		/// It prevents crushes occured because Infrastructure was not initialized yet.
		/// </summary>
        protected void Guard()
        {
            // The flag only ever becomes true, so once the first build has ended this check costs
            // one locked read and no wait.
            if (IsInitializationComplete() == false)
            {
                Log("Guard just saved the application!");
                WaitForInitializationToComplete();
                Log("Guard dismissed.");
            }
        }

        public void ReInitialize(Configuration conf)
        {
            Guard();
            // Uses the != operator of Configuration, so passing the same instance does nothing.
            // Otherwise the routine runs synchronously on the calling thread, and the completion
            // flag, already true, is not cleared while it runs.
            if (this.configuration != conf)
            {
                this.configuration = conf;

                InitializationThreadRoutine();
            }
        }

        public void SelectFloatVersion()
        {
            Guard();
            infrastructure.SelectFloatVersion();
        }

        public void SelectDoubleVersion()
        {
            Guard();
            infrastructure.SelectDoubleVersion();
        }

        public void SelectCPUVersion()
        {
            Guard();
            infrastructure.SelectCPUVersion();
        }

        public bool IsDoubleAvailable()
        {
            Guard();
            // Returns false instead of throwing when the build failed and infrastructure is null.
            return infrastructure != null && infrastructure.IsDoubleAvailable();
        }

        public bool IsFloatAvailable()
        {
            Guard();
            return infrastructure != null && infrastructure.IsFloatAvailable();
        }

        public bool IsCPUAvailable()
        {
            Guard();
            return infrastructure != null && infrastructure.IsCPUAvailable();
        }

        private SceneDefinition_OpenCL lastScene = null;

        protected void SetScene(SceneDefinition_OpenCL scene)
        {
            Guard();
            // The approximated light list is assigned to a new SceneDefinition_OpenCL built from
            // scene, not to the list on scene itself. This adjusted object goes to the
            // infrastructure and is kept as lastScene, which Simulate reads for its light loop and
            // ray total.
            SceneDefinition_OpenCL adjScene = new SceneDefinition_OpenCL(scene);
            adjScene.lights = ApproximateLightSources(adjScene.lights, scene);
            adjScene.FixSceneIfNecessary();
            infrastructure.SetScene(adjScene);
            this.lastScene = adjScene;
        }

        public void ApplyUpdatedScene(SceneDefinition_OpenCL scene)
        {
            Guard();
            // Forwards the scene as given: no light approximation is applied, and lastScene is
            // left as it was.
            infrastructure.ApplyUpdatedScene(scene);
        }

        /// <summary>
        /// Returns approximated circular light source
        /// based on crappy grid and requested amount of rays.
        /// </summary>
        /// <param name="lightSource"></param>
        /// <returns></returns>
        private oclLightSource ApproximateCircularLightSource(oclLightSource lightSource)
        {
            // Keeps the rays per grid cell and enlarges both grid sides by the square root of a
            // fixed factor, so the cell count grows by about that factor. Example: a 10 x 10 grid
            // with 1,000,000 rays gives 10,000 rays per cell; 10 * 1.1284 truncates to 11 per
            // side, so the result has 11 x 11 cells and 1,210,000 rays.
            oclLightSource adjustedLightSource = lightSource;
            int gridSize = lightSource.gridCols * lightSource.gridRows; // say 10*10=100
            // This is integer division, so remainder rays are dropped; for example, 1,000,050 rays
            // on 100 cells also give 10,000 per cell. A zero grid makes this division throw
            // DivideByZeroException before the check below.
            long raysPerCell = lightSource.raysCount / gridSize; // 1000000/100=10000

            // The message box is shown on whatever thread runs Simulate, and the exception then
            // propagates out of SetScene and Simulate.
            if (raysPerCell < 1)
            {
                System.Windows.Forms.MessageBox.Show("Requested amount of rays is smaller then grid size!");
                throw new Exception("Requested amount of rays is smaller then grid size!");
            }

            double coveredCells_Persents = 1.2732395447351628;
            double sideUpScale = Math.Sqrt(coveredCells_Persents);

            adjustedLightSource.gridCols = (int)((double)lightSource.gridCols * sideUpScale); // say  8 * sqrt(1.27) => 10*1.127 = 11
            adjustedLightSource.gridRows = (int)((double)lightSource.gridRows * sideUpScale);
            // raysCount is rebuilt from the truncated sides, so the rays per cell stay exactly
            // raysPerCell.
            adjustedLightSource.raysCount = raysPerCell * adjustedLightSource.gridCols * adjustedLightSource.gridRows;
            return adjustedLightSource;
        }

        private oclLightSource ApproximateEllipseLightSource(oclLightSource lightSource, SceneDefinition_OpenCL scene)
        {
            oclLightSource adjustedLightSource = lightSource;
            int gridSize = lightSource.gridCols * lightSource.gridRows; // say 10*10=100
            long raysPerCell = lightSource.raysCount / gridSize; // 1000000/100=10000

            if (raysPerCell < 1)
            {
                System.Windows.Forms.MessageBox.Show("Requested amount of rays is smaller then grid size!");
                throw new Exception("Requested amount of rays is smaller then grid size!");
            }

            // The aperture comes from the scene object the light is attached to, found by objectID
            // in pObjects of the scene passed to SetScene.
            oclAperture ap = scene.pObjects[lightSource.objectID].surfaceGeometry.geometry.aperture;
            double maxAxis = ap.ap_x > ap.ap_y ? ap.ap_x : ap.ap_y;
            double squareSize = (maxAxis*maxAxis*2*2);
            double ellipseSquare = ap.ap_x * ap.ap_y * Math.PI;
            // The factor is the area of a square with side twice the larger semi-axis, divided by
            // the ellipse area pi * ap_x * ap_y. Example: ap_x 2 and ap_y 1 give 16 / 6.283 =
            // 2.546 and a side scale of 1.596, so a 10 x 10 grid becomes 15 x 15, and 10,000 rays
            // per cell give 2,250,000 rays.
            double coveredCells_Persents = squareSize / ellipseSquare;
            double sideUpScale = Math.Sqrt(coveredCells_Persents);

            adjustedLightSource.gridCols = (int)((double)lightSource.gridCols * sideUpScale); // say  8 * sqrt(1.27) => 10*1.127 = 11
            adjustedLightSource.gridRows = (int)((double)lightSource.gridRows * sideUpScale);
            adjustedLightSource.raysCount = raysPerCell * adjustedLightSource.gridCols * adjustedLightSource.gridRows;
            return adjustedLightSource;
        }

        /// <summary>
        /// Returns approximated circular and elliptical light sources
        /// based on crappy grid and requested amount of rays.
        /// </summary>
        /// <param name="srcLights"></param>
        /// <param name="scene"></param>
        /// <returns></returns>
        private List<oclLightSource> ApproximateLightSources(List<oclLightSource> srcLights, SceneDefinition_OpenCL scene)
        {
            // Builds a new list in the same order, one entry per source. Position types other than
            // the four circle and ellipse grid types pass through unchanged.
            List<oclLightSource> dstLights = new List<oclLightSource>();
            foreach (oclLightSource src in srcLights)
            {
                oclLightSource dst;
                if (src.posType == oclLightPositionType.CIRCLEGRID || src.posType == oclLightPositionType.CIRCLEGRIDRANDOM)
                {
                    dst = ApproximateCircularLightSource(src);
                }
                else if (src.posType == oclLightPositionType.ELLIPSEGRID || src.posType == oclLightPositionType.ELLIPSEGRIDRANDOM)
                {
                    dst = ApproximateEllipseLightSource(src, scene);
                }
                else
                {
                    dst = src;
                }
                dstLights.Add(dst);
            }
            return dstLights;
        }

        public void ClearDetectorData()
        {
            Guard();
            if (infrastructure != null) infrastructure.ClearDetectorData();
        }

		/// <summary>
		/// Fake function.
		/// </summary>
		/// <param name="lightSourceId"></param>
		/// <param name="reusePreviousRays"></param>
		/// <param name="lsOffset"></param>
		/// <returns></returns>
        public bool Stab_DIsLightSourceOfInterest(int lightSourceId, ref bool reusePreviousRays, ref oclVector lsOffset)
        {
            // Returning false sends every light source down the infrastructure-generated path, so
            // the test overloads of Simulate never call Stab_DGetRays.
            return false;
        }

		/// <summary>
		/// Fake function.
		/// </summary>
		/// <param name="lightSourceId"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		/// <param name="positions"></param>
		/// <param name="normals"></param>
		/// <param name="fluxes"></param>
		/// <param name="waveids"></param>
		public void Stab_DGetRays(int lightSourceId, long offset, int count, out double[] positions, out double[] normals, out double[] fluxes, out int[] waveids)
        {
            // Returns zero-filled arrays with three doubles per ray for positions and normals,
            // plus one flux and one wave id per ray, which is the layout
            // Simulate_RaysFromCPU_Portion reads.
            positions = new double[count * 3];
            normals = new double[count * 3];
            fluxes = new double[count];
            waveids = new int[count];
        }

		/// <summary>
		/// Fake function.
		/// </summary>
		/// <returns></returns>
        public bool   Stab_DIsAbortRequested()
        {
            return false;
        }

		/// <summary>
		/// Fake function.
		/// </summary>
		/// <param name="total"></param>
		/// <param name="current"></param>
        public void   Stab_DReportProgress(long total, long current)
        {
            double percent = 100.0 * (double)current / (double)total;
            Console.WriteLine("Stab_DReportProgress: {0}%.", (int)percent);
        }

		/// <summary>
		/// Fake function.
		/// </summary>
		/// <param name="rays"></param>
		/// <param name="stepId"></param>
        public void   Stab_DReportRays(oclRay[] rays, int stepId)
        {
        }

		/// <summary>
		/// This is events (delegates) to be passed to BaseRayTracer.Simulate().
		/// </summary>
        public delegate void DGetRays(int lightSourceId, long offset, int count, out double[] positions, out double[] normals, out double[] fluxes, out int[] waveids);

		/// <summary>
		/// This is events (delegates) to be passed to BaseRayTracer.Simulate().
		/// </summary>
        public delegate bool DIsAbortRequested();

		/// <summary>
		/// This is events (delegates) to be passed to BaseRayTracer.Simulate().
		/// </summary>
        public delegate bool DIsLightSourceOfInterest(int lightSourceId, ref bool reusePreviousRays, ref oclVector lsOffset);
		
		/// <summary>
		/// This is events (delegates) to be passed to BaseRayTracer.Simulate().
		/// </summary>
        public delegate void DReportProgress(long total, long current);

		/// <summary>
		/// This is events (delegates) to be passed to BaseRayTracer.Simulate().
		/// </summary>
        public delegate void DReportRays(oclRay[] rays, int stepId);

		/// <summary>
		/// For evaluation and testing.
		/// </summary>
		/// <returns></returns>
        public long TotalRaysInSimulation { get { return totalRaysInSimulation; } }
		
		/// <summary>
		/// Testing.
		/// </summary>
		/// <param name="scene"></param>
		/// <returns></returns>
        public long Simulate(SceneDefinition_OpenCL scene)
        {
            // Runs all light sources on the infrastructure-generated path with default
            // KernelSettings and no per-step ray report, so each portion is a single
            // SimulatePortion call.
            Guard();
            return Simulate(
                scene,
                new KernelSettings(),
                new DIsLightSourceOfInterest(Stab_DIsLightSourceOfInterest),
                new DGetRays(Stab_DGetRays),
                new DIsAbortRequested(Stab_DIsAbortRequested),
                new DReportProgress(Stab_DReportProgress),
                null
            );
        }

		/// <summary>
		/// Testing.
		/// </summary>
		/// <param name="scene"></param>
		/// <param name="kernelSettings"></param>
		/// <returns></returns>
        public long Simulate(SceneDefinition_OpenCL scene, KernelSettings kernelSettings)
        {
            Guard();
            return Simulate(
                scene, 
                kernelSettings, 
                new DIsLightSourceOfInterest(Stab_DIsLightSourceOfInterest), 
                new DGetRays(Stab_DGetRays), 
                new DIsAbortRequested(Stab_DIsAbortRequested), 
                new DReportProgress(Stab_DReportProgress),
                null
            );
        }

        /// <summary>
        /// Lets the caller choose where rays come from, with default kernel settings and no
        /// per-step report.
        /// </summary>
        public long Simulate(SceneDefinition_OpenCL scene, DIsLightSourceOfInterest dIsLightSourceOfInterest, DGetRays dGetRays, DIsAbortRequested dIsAbortRequested, DReportProgress dReportProgress)
        {
            Guard();
            return Simulate(scene, new KernelSettings(), dIsLightSourceOfInterest, dGetRays, dIsAbortRequested, dReportProgress, null);
        }

		/// <summary>
		/// Launches simulation in OpenCL and retrieves outgoing rays.
		/// </summary>
		/// <param name="scene"></param>
		/// <param name="kernelSettings"></param>
		/// <param name="dIsLightSourceOfInterest"></param>
		/// <param name="dGetRays"></param>
		/// <param name="dIsAbortRequested"></param>
		/// <param name="dReportProgress"></param>
		/// <param name="dReportRays"></param>
		/// <returns></returns>
        public long Simulate(
            SceneDefinition_OpenCL scene,
            KernelSettings kernelSettings,
            DIsLightSourceOfInterest dIsLightSourceOfInterest,
            DGetRays dGetRays,
            DIsAbortRequested dIsAbortRequested,
            DReportProgress dReportProgress,
            DReportRays dReportRays = null
            )
        {
            Guard();
            // Resets the running ray id and total before SetScene, so ids and progress of this
            // call start from 0 even after an earlier run.
            ResetCounters();

            Console.WriteLine();
            Console.WriteLine("New simulation started!");

            this.SetScene(scene);

            // The total counts each light's rays once per pair of spectrum entries, the same
            // amount each portion adds to offsetRayId. A pass that is not aborted therefore
            // advances offsetRayId by exactly this total.
            totalRaysInSimulation = CalcTotalRays(this.lastScene.lights);

            long totalExecutionTime = 0;
            completedPasses = 0;
            passStartRayId = 0;
            // Each iteration is one pass over every light source. offsetRayId is not reset between
            // passes, so later passes keep issuing new ray ids, and CompletedPasses measures
            // progress against passStartRayId.
            do
            {
            foreach (oclLightSource lightSource in lastScene.lights)
            {
                // call user's def of source of rays
                bool reusePreviousRays = false;
                oclVector lsOffset = new oclVector();
                // The callback is asked again for every light in every pass. A true result sends
                // the light down the caller-supplied path, which receives reusePreviousRays and
                // lsOffset as the callback set them.
                bool isCpuSource = dIsLightSourceOfInterest(lightSource.index, ref reusePreviousRays, ref lsOffset);
                if (isCpuSource)
                {
                    totalExecutionTime += Simulate_RaysFromCPU(
                        kernelSettings,
                        lightSource,
                        dGetRays,
                        dIsAbortRequested,
                        dReportProgress,
                        dReportRays,
                        reusePreviousRays, lsOffset);
                }
                else
                {
                    totalExecutionTime += Simutale_RaysOnGPU(
                        kernelSettings,
                        lightSource,
                        dIsAbortRequested,
                        dReportProgress,
                        dReportRays);
                }
            }
            // Abort is checked only here and before each portion. An abort leaves completedPasses
            // unchanged, so CompletedPasses reports the interrupted pass as a fraction.
            if (dIsAbortRequested()) break;
            completedPasses++;
            passStartRayId = offsetRayId;
            } while (ContinueWithNextPass != null && ContinueWithNextPass());

            Console.WriteLine("Simulation finished!");

            // The returned time is the sum of what the portion calls return: the value from
            // SimulatePortion, or stopwatch milliseconds in step-reporting mode.
            return totalExecutionTime;
        }

        /// <summary>
        /// Both are reset only by ResetCounters at the start of Simulate. offsetRayId advances
        /// after each portion and becomes the first id of the next one.
        /// </summary>
        long totalRaysInSimulation = 0;
        long offsetRayId = 0;
        /// <summary>
        /// Shared by both per-portion methods in step-reporting mode. It is reset after each
        /// portion, so each measurement covers one portion only.
        /// </summary>
        private System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

        private long Simulate_RaysFromCPU(
            KernelSettings kernelSettings,
            oclLightSource lightSource,
            DGetRays dGetRays,
            DIsAbortRequested dIsAbortRequested,
            DReportProgress dReportProgress,
            DReportRays dReportRays,
            bool reusePreviousRays, oclVector lsOffset)
        {
            long totalExecutionTime = 0;
            long portionSizeInRays = infrastructure.GetPortionSizeRaysFromCPU();
            long raysToSimulate = lightSource.raysCount;

            // When rays are reported step by step, portions are capped at 131,072 rays, which also
            // bounds the host copy read back on every step.
            if (dReportRays != null)
            {
                if (portionSizeInRays > 128 * 1024)
                    portionSizeInRays = 128 * 1024;
            }

            //---------------------------
            // 1. Prepare holders for data

            double[] positions = new double[0];
            // These arrays live for one light source's call, and the portion method replaces them
            // through ref. When reusePreviousRays is set and no step report is requested, they are
            // not refilled, so the infrastructure receives whatever the last refill left, or these
            // empty arrays if there was none.
            double[] normals = new double[0];
            double[] fluxes = new double[0];
            int[] waveids = new int[0];

            //---------------------------
            // 2. Simulate

            while (raysToSimulate > 0)
            {
                if (dIsAbortRequested())
                {
                    break;
                }

                //---------------------------
                // 3. Split work for portions

                long portionSizeInRays_Adjusted = 0;

                // A portion is last only when fewer rays remain than the portion size. A remainder
                // exactly equal to the portion size runs as a full portion.
                bool itIsLastPortion = raysToSimulate < portionSizeInRays;
                long alreadyProcessed = lightSource.raysCount - raysToSimulate;

                if (itIsLastPortion == true)
                    portionSizeInRays_Adjusted = raysToSimulate;
                else
                    portionSizeInRays_Adjusted = portionSizeInRays;

                //---------------------------
                int localSize = kernelSettings.GetMultLocalSize();

                // Example: with a portion of 100,000 and a local size of 64, 100,000 % 64 = 32, so
                // 99,968 rays run in work groups of 64, then 32 rays run in one work group of 32.
                // A last portion of 50,000 splits into 49,984 and 16. An exact multiple that is
                // not the last portion runs whole.
                int rem = (int)(portionSizeInRays_Adjusted % localSize);
                if (itIsLastPortion == true || rem > 0)
                {
                    int div = (int)(portionSizeInRays_Adjusted / localSize);

                    if (div > 0)
                    {
                        int div_size = div * localSize;
                        totalExecutionTime += Simulate_RaysFromCPU_Portion(lightSource, dGetRays, dReportProgress, dReportRays, reusePreviousRays, lsOffset, ref positions, ref normals, ref fluxes, ref waveids, alreadyProcessed, div_size, localSize);
                        // Advances the source offset so the remainder launch asks dGetRays for the
                        // rays that follow the ones just sent.
                        alreadyProcessed += div_size;
                    }

                    if (rem > 0)
                    {
                        int rem_size = rem;
                        totalExecutionTime += Simulate_RaysFromCPU_Portion(lightSource, dGetRays, dReportProgress, dReportRays, reusePreviousRays, lsOffset, ref positions, ref normals, ref fluxes, ref waveids, alreadyProcessed, rem_size, rem_size);
                    }
                }
                else
                {
                    totalExecutionTime += Simulate_RaysFromCPU_Portion(lightSource, dGetRays, dReportProgress, dReportRays, reusePreviousRays, lsOffset, ref positions, ref normals, ref fluxes, ref waveids, alreadyProcessed, (int)portionSizeInRays_Adjusted, localSize);
                }

                //---------------------------
                // 5. Update progress
                raysToSimulate -= portionSizeInRays_Adjusted;
            }
            return totalExecutionTime;
        }

        private long Simutale_RaysOnGPU(
            KernelSettings kernelSettings,
            oclLightSource lightSource,
            DIsAbortRequested dIsAbortRequested,
            DReportProgress dReportProgress,
            DReportRays dReportRays)
        {
            long totalExecutionTime = 0;

            // On this path the portion size comes from the kernel settings, not the
            // infrastructure, with the same 131,072 cap when steps are reported.
            long portionSizeInRays = kernelSettings.GetSoftStepSize();
            long raysToSimulate = lightSource.raysCount;

            if (dReportRays != null)
            {
                if (portionSizeInRays > 128*1024)
                    portionSizeInRays = 128*1024;
            }

            while (raysToSimulate > 0)
            {
                if (dIsAbortRequested())
                {
                    break;
                }

                long portionSizeInRays_Adjusted = 0;

                bool itIsLastPortion = raysToSimulate < portionSizeInRays;
                long alreadyProcessed = lightSource.raysCount - raysToSimulate;

                if (itIsLastPortion == true)
                    portionSizeInRays_Adjusted = raysToSimulate;
                else
                    portionSizeInRays_Adjusted = portionSizeInRays;

                //---------------------------
                int localSize = kernelSettings.GetMultLocalSize();
                

                // As in the CPU path, this rem is taken over the rays themselves. The div below
                // and the rem launch do not use raysPerKernel either, and they pass 1 as the rays
                // per kernel.
                int rem = (int)(portionSizeInRays_Adjusted % localSize);
                if ( itIsLastPortion == true || rem > 0)
                {
                    int div = (int)(portionSizeInRays_Adjusted / localSize);

                    if (div > 0)
                    {
                        Console.WriteLine("Debug: A.1. Let's simulate {0} rays.", div * localSize);
                        // Each split launch gets its own one-dimensional KernelSettings: the
                        // global size is a multiple of the local size, and the remainder launch
                        // uses a single work group the size of the remainder.
                        totalExecutionTime += Simutale_RaysOnGPU_Portion(new KernelSettings(new int[1] { div * localSize }, new int[1] { localSize }, 1), lightSource, dReportProgress, dReportRays, alreadyProcessed, div * localSize);
                        alreadyProcessed += div * localSize;
                    }

                    if (rem > 0)
                    {
                        Console.WriteLine("Debug: A.2. Let's simulate {0} rays.", rem);
                        totalExecutionTime += Simutale_RaysOnGPU_Portion(new KernelSettings(new int[1] { rem }, new int[1] { rem }, 1), lightSource, dReportProgress, dReportRays, alreadyProcessed, rem);
                    }
                }
                else
                {
                    Console.WriteLine("Debug: B. Let's simulate {0} rays.", portionSizeInRays);
                    // A full portion that divides evenly keeps the caller's KernelSettings,
                    // including its raysPerKernel.
                    totalExecutionTime += Simutale_RaysOnGPU_Portion(kernelSettings, lightSource, dReportProgress, dReportRays, alreadyProcessed, (int)portionSizeInRays);
                }

                raysToSimulate -= portionSizeInRays_Adjusted;
            }
            return totalExecutionTime;
        }

        private long Simulate_RaysFromCPU_Portion(oclLightSource lightSource, DGetRays dGetRays, DReportProgress dReportProgress, DReportRays dReportRays, bool reusePreviousRays, oclVector lsOffset, ref double[] positions, ref double[] normals, ref double[] fluxes, ref int[] waveids, long alreadyProcessed, int portionSize, int warpSize)
        {
            // Rays are fetched from the caller unless reusePreviousRays is set. With a step
            // report, they are also fetched when the held arrays are too short for this portion,
            // because the loop below reads three values per ray from them. alreadyProcessed tells
            // the callback which rays of the light source to return.
            if (reusePreviousRays == false || (dReportRays != null && positions.Length < portionSize * 3))
            {
                // call user function to retrieve light-source/rays-cloud
                dGetRays(lightSource.index, alreadyProcessed, portionSize, out positions, out normals, out fluxes, out waveids);
            }

            long totalExecutionTime = 0;

            if (dReportRays == null)
            {
                // Without a step report, the whole portion and the caller's arrays go to the
                // infrastructure in one call, with offsetRayId as the first ray id.
                totalExecutionTime = infrastructure.SimulatePortion(
                    lightSource.index, positions, normals, fluxes, waveids, reusePreviousRays, lsOffset,
                    (int)offsetRayId,
                    new int[1] { portionSize },
                    new int[1] { warpSize });
            }
            else
            {
                watch.Start();

                int spectrumLength = lightSource.spectrumLength / 2; // div by 2 because we follow pairs of rays
                // Each spectrum index gets its own full run of the portion: rays are generated,
                // replaced by the caller's, stepped until none is alive, and then progress is
                // reported.
                for (int spectrum = 0; spectrum < spectrumLength; spectrum++)
                {
                    int stepId = 0;

                    // GenerateRays fills the device buffers for this pass. The loop below then
                    // overwrites position, direction, flux and a given wave id (-1 gives none: the
                    // pass's own wave stays) with the caller's rays, and keeps the other fields.
                    infrastructure.GenerateRays(portionSize, lightSource.index, lightSource.gridCols, lightSource.gridRows, spectrum, alreadyProcessed, (int)offsetRayId);
                    oclRay[] rays = GetRays(portionSize);

                    for (int i = 0; i < rays.Length; i++)
                    {
                        // use our own ray source...
                        int stepAsInt3 = i * 3;
                        rays[i].pos = new oclVector(positions[stepAsInt3], positions[stepAsInt3 + 1], positions[stepAsInt3 + 2], 1);
                        rays[i].dir = new oclVector(normals[stepAsInt3], normals[stepAsInt3 + 1], normals[stepAsInt3 + 2], 0/*it is directional vector*/);
                        rays[i].flux = fluxes[i];
                        if (waveids[i] >= 0) rays[i].waveId = waveids[i];
                    }
                    AdjustGeneratedRays?.Invoke(lightSource, spectrumLength, spectrum, offsetRayId, rays);

                    // Written back even when no AdjustGeneratedRays handler is set, because the
                    // caller's positions, directions and fluxes exist only in this host copy until
                    // SetRays sends them.
                    SetRays(rays); 

                    dReportRays(rays, stepId);
                    // Each step advances all rays in the infrastructure, and the whole portion is
                    // read back and reported. dReportRays therefore sees step 0 with the starting
                    // rays, then one call per step, until no ray has a positive status.
                    while (IsAliveRay(rays))
                    {
                        infrastructure.SimulateSingleStep(portionSize);

                        stepId += 1;

                        rays = GetRays(portionSize);
                        dReportRays(rays, stepId);
                    }

                    // Progress inside the portion counts each earlier spectrum index as
                    // portionSize rays. Example: a portion of 1,000 at offset 5,000 reports 5,000,
                    // 6,000 and 7,000 for indices 0 to 2.
                    dReportProgress(totalRaysInSimulation, offsetRayId + portionSize * spectrum);
                }

                watch.Stop();
                totalExecutionTime = watch.ElapsedMilliseconds;
                watch.Reset();
            }

            // Example: 1,000 rays with spectrumLength 6 advance the id by 3,000. With
            // spectrumLength 1, the integer division gives 0, so the id and progress do not move,
            // and in step-reporting mode the loop above never runs.
            offsetRayId += portionSize * (lightSource.spectrumLength / 2);
            dReportProgress(totalRaysInSimulation, offsetRayId);
            // AfterPortion runs after offsetRayId has moved, so the value it sees includes this
            // portion.
            AfterPortion?.Invoke(CompletedPasses);

            return totalExecutionTime;
        }

        private long Simutale_RaysOnGPU_Portion(KernelSettings kernelSettings, oclLightSource lightSource, DReportProgress dReportProgress, DReportRays dReportRays, long alreadyProcessed, int portionSize)
        {
            long totalExecutionTime = 0;
            if (dReportRays == null)
            {
                // The infrastructure generates and traces the portion itself, starting at
                // alreadyProcessed within the light's grid; the given work sizes and raysPerKernel
                // shape the launch.
                totalExecutionTime = infrastructure.SimulatePortion(
                    lightSource.index, kernelSettings.globalWorkSize, kernelSettings.localWorkSize, kernelSettings.raysPerKernel,
                    lightSource.gridCols, lightSource.gridRows, alreadyProcessed,
                    (int)offsetRayId/* single step operations will start counting ids from here */);
            }
            else
            {
                watch.Start();

                int spectrumLength = lightSource.spectrumLength / 2; // div by 2 because we follow pairs of rays
                for (int spectrum = 0; spectrum < spectrumLength; spectrum++)
                {
                    int stepId = 0;

                    infrastructure.GenerateRays(portionSize, lightSource.index, lightSource.gridCols, lightSource.gridRows, spectrum, alreadyProcessed, (int)offsetRayId);
                    oclRay[] rays = GetRays(portionSize);
                    // Generated rays are already in the infrastructure's buffer, so they are
                    // written back only when a handler may have changed them.
                    if (AdjustGeneratedRays != null)
                    {
                        AdjustGeneratedRays(lightSource, spectrumLength, spectrum, offsetRayId, rays);
                        SetRays(rays);
                    }

                    dReportRays(rays, stepId);
                    while (IsAliveRay(rays))
                    {
                        infrastructure.SimulateSingleStep(portionSize);

                        stepId += 1;

                        rays = GetRays(portionSize);
                        dReportRays(rays, stepId);
                    }

                    dReportProgress(totalRaysInSimulation, offsetRayId + portionSize * spectrum);
                }

                watch.Stop();
                totalExecutionTime = watch.ElapsedMilliseconds;
                watch.Reset();
            }

            // Uses the same advance and progress call as the caller-supplied path, so both paths
            // keep offsetRayId in step with CalcTotalRays.
            offsetRayId += portionSize * (lightSource.spectrumLength / 2); // div by 2 because ids are generated in pairs...
            dReportProgress(totalRaysInSimulation, offsetRayId);
            AfterPortion?.Invoke(CompletedPasses);

            return totalExecutionTime;
        }

        private void ExSectorDir(oclRay[] buffer, int n, double step)
        {
            for (int i = 0; i < n; i++)
            {
                // Builds unit directions in the y-z plane. Index 0 points along +y, and each next
                // index turns by step toward +z; for example, a step of pi/4 gives (0,1,0),
                // (0,0.707,0.707) and (0,0,1).
                oclVector normal = new oclVector(0.0, Math.Sin(Math.PI / 2 - step * i), Math.Cos(Math.PI / 2 - step * i), 0.0);
                buffer[i].dir = normal;
            }
        }

        private void ExPosColumn(oclRay[] buffer, int n, double ap_value)
        {
            // Spreads y downward from ap_value in n equal steps and leaves the other coordinates
            // alone, so the last ray stops one step above -ap_value. Example: ap_value 1 and n 4
            // give 1, 0.5, 0 and -0.5.
            double step = 2.0 * ap_value / n;
            for (int i = 0; i < n; i++)
            {
                buffer[i].pos.y = ap_value - i * step;
            }
        }

        private oclRay[] GetRays(int portionSize)
        {
            // The infrastructure returns its whole ray buffer, and only the first portionSize
            // entries belong to the current portion. Array.Copy throws if the buffer is shorter
            // than that.
            oclRay[] pRaysFull = infrastructure.GetRays();

            oclRay[] buff = new oclRay[portionSize];
            Array.Copy(pRaysFull, 0, buff, 0, portionSize);
            return buff;
        }

        private void SetRays(oclRay[] rays)
        {
            infrastructure.SetRays(rays);
        }

        private bool IsAliveRay(oclRay[] stepResult)
        {
            bool result = false;
            foreach (oclRay r in stepResult)
            {
                // Any ray with a positive status keeps the stepping going. Zero or negative
                // statuses count as finished, and an empty array counts as having no live ray.
                if ((int)r.status > 0)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        private long CalcTotalRays(List<oclLightSource> lights)
        {
            long sum = 0;
            foreach (oclLightSource light in lights)
            {
                // Example: two lights, one with 1,000 rays and spectrumLength 4 and one with 500
                // rays and spectrumLength 3, give 2,000 + 500 = 2,500. The odd length is rounded
                // down, as in the per-portion advance.
                sum += light.raysCount * (light.spectrumLength / 2);
            }
            return sum;
        }

        private void ResetCounters()
        {
            totalRaysInSimulation = 0;
            offsetRayId = 0;
        }

        private void VisualizeRaysFromCPU(double[] positions, double[] normals)
        {
            // Positions and normals are read as three doubles per ray. Each ray becomes a line
            // from its position to its position plus its normal, drawn over the lines of
            // lastScene.
            int raysSize = positions.Length / 3;

            // build lines here
            List<Line> lines = new List<Line>();

            // add scene...
            SceneVisualisationManager sceneVisualisationManager = new SceneVisualisationManager();
            sceneVisualisationManager.SetScene(lastScene);

            List<Line> linesOfCurrentLightSource = sceneVisualisationManager.WholeScene();

            lines.AddRange(linesOfCurrentLightSource);

            for (int i = 0; i < raysSize; i++)
            {
                int iCoord = i * 3;
                Point startPoint = new Point(positions[iCoord + 0]
                                           , positions[iCoord + 1]
                                           , positions[iCoord + 2]);

                Point endPoint = new Point(positions[iCoord + 0] + normals[iCoord + 0]
                                         , positions[iCoord + 1] + normals[iCoord + 1]
                                         , positions[iCoord + 2] + normals[iCoord + 2]);
                Line line = new Line(startPoint, endPoint, Color.NavajoWhite);
                lines.Add(line);
            }


            // Any exception from building or running the renderer is swallowed, so it never
            // reaches the caller.
            try
            {
                using (LineRenderer demo = new LineRenderer(lines))
                {
                    demo.Title = "Rays From CPU";
                    demo.Run(30.0, 0.0);
                }
            }
            catch { }
        }

        public static List<ComputePlatform> GpuPlatforms
        {
            // Static, so it can be read before any BaseRayTracer is constructed; it forwards to
            // InfrastructureOpenCL.
            get { return InfrastructureOpenCL.GpuPlatforms; }
        }

        public void PropagateRays(double[] hitPoint, double[] normal, double[] oldDirection, double[] oldFlux, ref double[] newDirection, ref double[] newFlux, double[] randoms, int[] paramsInt, float[] paramsFloat, ref int[] status)
        {
            Guard();

            // The stopwatch spans the second Guard and the infrastructure call. The printed count
            // is oldFlux.Length, one flux per ray.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            Guard();
            infrastructure.PropagateRays(hitPoint, normal, oldDirection, oldFlux, ref newDirection, ref newFlux, randoms, paramsInt, paramsFloat, ref status);
            sw.Stop();
            Console.WriteLine("outer3 for {1} rays: {0} ms", sw.ElapsedMilliseconds, oldFlux.Length);
        }

        public void PropagateRays_PureDouble(double[] hitPoint, double[] normal, double[] oldDirection, double[] oldFlux, ref double[] newDirection, ref double[] newFlux, double[] randoms, int[] paramsInt, float[] paramsFloat, ref int[] status)
        {
            Guard();

            // Timed and printed in the same way as PropagateRays, but forwards to the
            // infrastructure's PropagateRays_PureDouble.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            Guard();
            infrastructure.PropagateRays_PureDouble(hitPoint, normal, oldDirection, oldFlux, ref newDirection, ref newFlux, randoms, paramsInt, paramsFloat, ref status);
            sw.Stop();
            Console.WriteLine("outer3 for {1} rays: {0} ms", sw.ElapsedMilliseconds, oldFlux.Length);
        }

        public void SaveDetectorTo(string foldername, int detectorId)
        {
            Guard();
            // Takes whatever GetDetectorData returns for detectorId and writes it through a
            // DetectorIO created for the given folder.
            DetectorData data = infrastructure.GetDetectorData(detectorId);
            DetectorIO detectorIO = new DetectorIO(foldername);
            detectorIO.Save(data);
        }
    }

}
