/*
 * Holds up to three ray-tracing compute back ends (float OpenCL, double OpenCL and a CPU
 * implementation) behind one facade, and forwards each call to whichever back end is currently
 * selected. The constructor tries to build every back end the configuration enables, logs any that
 * fail, and throws only if none succeed. A caller must pick a back end with one of the Select
 * methods before anything else, then call SetScene, which validates the scene, stores it in the
 * nested CSceneManager, serializes it at the selected precision and uploads it. Simulation calls
 * push per-light-source parameters before delegating. Detector readback pulls pixel data from the
 * device, zeroes NaN and infinite values, finds maxima across every detector, and renders
 * normalized bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using Cloo;
using RayTracerOpenCL.OCLDouble;
using OpenCLTemplate;

namespace RayTracerOpenCL
{
    /// <summary>
    /// Every public operation except construction, the availability queries and GetPixelSize goes
    /// through the Infrastructure property, so it needs a selected and available back end.
    /// </summary>
    public class InfrastructureOpenCL
    {

        /// <summary>
        /// Static and shared by every instance; the GpuPlatforms getter appends trace lines on each
        /// access, so it keeps growing for the life of the process.
        /// </summary>
        internal static StringBuilder sb = new StringBuilder();
        /// <summary>
        /// Cached once by GpuPlatforms so that CLCalc.InitCL runs only on the first access.
        /// </summary>
        private static List<ComputePlatform> platforms = null;
        /// <summary>
        /// Undefined is the starting value and is never added to infrastructureMap, so it acts as
        /// the "nothing selected" marker.
        /// </summary>
        private enum Version
        {
            Float,
            Double,
            CPU,
            Undefined,
        };

        /// <summary>
        /// Decides both which back end receives calls and which precision
        /// SceneToArraysToByteBuffers serializes the scene at.
        /// </summary>
        private Version currVersion = Version.Undefined;
        /// <summary>
        /// Filled only by the constructor, and only for back ends whose construction and test-data
        /// calls finished without an exception.
        /// </summary>
        private Dictionary<Version, InfrastructureInterface> infrastructureMap = new Dictionary<Version, InfrastructureInterface>();
        /// <summary>
        /// Throws instead of returning null, so a call made before selection, or after selecting a
        /// back end that failed to build, surfaces immediately with the version name in the
        /// message.
        /// </summary>
        private InfrastructureInterface Infrastructure
        { 
            get
            {
                // With currVersion still Undefined this branch always fires, because Undefined is
                // never a key.
                if(!infrastructureMap.ContainsKey(currVersion))
                {
                    throw new Exception(string.Format("{0} infrastructure not available.", currVersion.ToString()));
                }
                return infrastructureMap[currVersion];
            }
        }
        /// <summary>
        /// The check runs before the assignment, so a failed selection leaves the previous
        /// currVersion in place.
        /// </summary>
        public void SelectDoubleVersion()
        {
            CheckDouble();
            currVersion = Version.Double;
        }
        public void SelectFloatVersion()
        {
            CheckFloat();
            currVersion = Version.Float;
        }
        public void SelectCPUVersion()
        {
            CheckCPU();
            currVersion = Version.CPU;
        }
        
        /// <summary>
        /// Availability means the constructor stored a working instance for that precision, not
        /// just that the configuration asked for it.
        /// </summary>
        public bool IsDoubleAvailable()
        {
            return infrastructureMap != null && infrastructureMap.ContainsKey(Version.Double);
        }
        public bool IsFloatAvailable()
        {
            return infrastructureMap != null && infrastructureMap.ContainsKey(Version.Float);
        }
        public bool IsCPUAvailable()
        {
            return infrastructureMap != null && infrastructureMap.ContainsKey(Version.CPU);
        }
        /// <summary>
        /// These three helpers exist so that the Select methods throw before currVersion changes.
        /// </summary>
        private void CheckDouble()
        {
            if (!IsDoubleAvailable()) throw new Exception("Double infrastructure not available.");
        }
        private void CheckFloat()
        {
            if (!IsFloatAvailable()) throw new Exception("Float infrastructure not available.");
        }
        private void CheckCPU()
        {
            if (!IsCPUAvailable()) throw new Exception("CPU infrastructure not available.");
        }

        /// <summary>
        /// One scene manager per instance, shared by all three back ends; it holds whatever scene
        /// SetScene or ApplyUpdatedScene last stored.
        /// </summary>
        public CSceneManager SceneManager = new CSceneManager();

        /// <summary>
        /// The three blocks are independent: an exception in one is logged and swallowed, so later
        /// blocks still run and the map ends up with any subset of the three back ends.
        /// </summary>
        public InfrastructureOpenCL(Configuration configuration)
        {
            Log("InfrastructureOpenCL() constructor.");

            // Build and verify the float back end. The timing is logged in seconds, for example
            // 2500 ms becomes 2.5.
            if (configuration.InfrastructureFloat)
            {
                try
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();

                    Log("InfrastructureOpenCL() try to get InfrastructureTemplate<float> instance");
                    // The configuration is passed as its string form, which is all the back end
                    // receives from it here.
                    InfrastructureTemplate<float, OCLFloat.oclRay> infrastructureFloat = new InfrastructureTemplate<float, OCLFloat.oclRay>(configuration.ToString());
                    // CLCalc keeps its own log, and it is copied here so OpenCL build messages
                    // show up next to these entries.
                    Log(OpenCLTemplate.CLCalc.log.ToString());

                    // The host-side type and offset tables are handed to the back end before the
                    // instance is stored. If these calls throw, the instance never enters the map.
                    int[] types = OCLFloat.TestData.GetHostTypes();
                    int[] offsets = OCLFloat.TestData.GetHostOffsets();
                    infrastructureFloat.TestDataOffsets(offsets);
                    infrastructureFloat.TestDataTypes(types);
                    // The adapter matches the precision of the template arguments. The double
                    // block installs the double adapter, and the CPU block installs none.
                    infrastructureFloat.FloatTypeAdapter = new CxFloatTypeAdapter_Float();

                    // Registration is the last fallible step, so the map never holds a
                    // half-initialized back end.
                    infrastructureMap[Version.Float] = infrastructureFloat;

                    sw.Stop();
                    Log(string.Format("Float OpenCL Infrastructure available ({0} seconds).", sw.ElapsedMilliseconds / 1000.0));
                }
                catch (Exception ex)
                {
                    // The CLCalc log is written again on failure because it may hold the kernel
                    // build error that caused the exception.
                    Log("Float OpenCL Infrastructure NOT available.");
                    Log(OpenCLTemplate.CLCalc.log.ToString());
                    Log(ex.ToString());
                }
            }

            // The double back end is attempted only if some GPU device reports the cl_khr_fp64
            // extension, which avoids compiling double kernels that the device could not run.
            if (configuration.InfrastructureDouble)
            {
                // Flattens the devices of every platform and stops at the first device whose
                // extension string contains cl_khr_fp64.
                bool anyDevicesWithDoubleExtensions = BaseRayTracer.GpuPlatforms.SelectMany((ComputePlatform plt) => plt.Devices).Any((ComputeDevice plt) => plt.Extensions.Contains(@"cl_khr_fp64"));
                if (anyDevicesWithDoubleExtensions)
                {
                    try
                    {
                        Stopwatch sw = new Stopwatch();
                        sw.Start();

                        Log("InfrastructureOpenCL() try to get InfrastructureTemplate<double> instance");
                        // Same sequence as the float block, but with the OCLDouble ray type and
                        // test tables.
                        InfrastructureTemplate<double, OCLDouble.oclRay> infrastructureDouble = new InfrastructureTemplate<double, OCLDouble.oclRay>(configuration.ToString());

                        int[] types = OCLDouble.TestData.GetHostTypes();
                        int[] offsets = OCLDouble.TestData.GetHostOffsets();
                        infrastructureDouble.TestDataOffsets(offsets);
                        infrastructureDouble.TestDataTypes(types);
                        infrastructureDouble.FloatTypeAdapter = new CxFloatTypeAdapter_Double();

                        infrastructureMap[Version.Double] = infrastructureDouble;

                        sw.Stop();
                        Log(string.Format("Double OpenCL Infrastructure available ({0} seconds).", sw.ElapsedMilliseconds / 1000.0));
                    }
                    catch (Exception ex)
                    {
                        Log("Double OpenCL Infrastructure NOT available.");
                        Log(ex.ToString());
                    }
                }
                else
                {
                    // Logged instead of thrown, so the constructor can still succeed with the
                    // float or CPU back end.
                    Log("double precision OpenCL Extension (cl_khr_fp64) NOT available on GPU device - skip compilation of double precision kernels.");
                }
            }

            // The CPU back end uses the double-precision test tables, which matches
            // SceneToArraysToByteBuffers serializing scenes as double for both the Double and CPU
            // versions.
            if (configuration.InfrastructureCPU)
            {
                try
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();

                    Log("InfrastructureOpenCL() try to get InfrastructureOnCPU instance");
                    InfrastructureOnCPU infrastructureCPU = new InfrastructureOnCPU(configuration.ToString());

                    int[] types = OCLDouble.TestData.GetHostTypes();
                    int[] offsets = OCLDouble.TestData.GetHostOffsets();
                    infrastructureCPU.TestDataOffsets(offsets);
                    infrastructureCPU.TestDataTypes(types);

                    // There is no FloatTypeAdapter step for the CPU back end, unlike the two
                    // OpenCL blocks.
                    infrastructureMap[Version.CPU] = infrastructureCPU;

                    sw.Stop();
                    Log(string.Format("CPU OpenCL Infrastructure available ({0} seconds).", sw.ElapsedMilliseconds / 1000.0));
                }
                catch (Exception ex)
                {
                    Log("CPU OpenCL Infrastructure NOT available.");
                    Log(ex.ToString());
                }
            }

            // Reached only after every enabled block has been tried. If the configuration enables
            // none, this always throws.
            if (!IsFloatAvailable() && !IsDoubleAvailable() && !IsCPUAvailable())
            {
                throw new Exception("No Infrastructure is available!");
            }
        }
        /// <summary>
        /// Validation runs before anything is stored or uploaded, so a rejected scene leaves the
        /// previous scene and device buffers untouched. The reason is printed to the console by
        /// IsValidScene.
        /// </summary>
        public void SetScene(SceneDefinition_OpenCL scene)
        {
            if (!IsValidScene(scene))
            {
                MessageBox.Show("Invalid scene!");
                throw new Exception("Invalid scene!");
            }
            // Must come before serialization, because SceneToArraysToByteBuffers reads the scene
            // from SceneManager and not from the parameter.
            SceneManager.SetScene(scene);

            // These initial empty arrays are replaced by the out call below. Light images are not
            // serialized here; they are taken from the scene as they are.
            byte[] cParameters = new byte[0]; byte[] cMedia = new byte[0]; byte[] cPhyObjects = new byte[0]; byte[] cBounds = new byte[0]; byte[] cDetectors = new byte[0]; byte[] cLights = new byte[0]; byte[] cSpectrums = new byte[0]; byte[] cWaves = new byte[0]; byte[] cRefractive = new byte[0]; byte[] cIESLookup = new byte[0];
            byte[] lightImages = scene.LightImages;
            // The precision of the byte buffers follows currVersion, so the version must be
            // selected before SetScene, and the scene goes only to the back end that is current at
            // this moment.
            SceneToArraysToByteBuffers(out cParameters, out cMedia, out cPhyObjects, out cBounds, out cDetectors, out cLights, out cSpectrums, out cWaves, out cRefractive, out cIESLookup);

            // The ten buffers are passed in the same order the serializer produced them, followed
            // by the light images.
            Infrastructure.SetScene(cParameters, cMedia, cPhyObjects, cBounds, cDetectors, cLights, cSpectrums, cWaves, cRefractive, cIESLookup, lightImages);

            // Smaller parameters send separately to satisfy PhysicalObjectCount and WavesCount constants.
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.PhysicalObjectCount, SceneManager.GetPhysicalObjectsCount());
            // The counts are taken from SceneManager, which now holds this scene.
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.WavesCount, SceneManager.GetWavesCount());
            
            // Runs last because detector buffers are sized from the new scene's detector count,
            // widths and heights.
            ReInitializeDetectorBuffers();
        }
        /// <summary>
        /// Unlike SetScene, this skips IsValidScene and re-sizing of detector buffers.
        /// CSceneManager throws before anything is uploaded unless the ten collections it compares
        /// have the same counts as the stored scene, which requires an earlier SetScene.
        /// </summary>
        public void ApplyUpdatedScene(SceneDefinition_OpenCL scene)
        {
            // If this throws, the device still holds the previous scene, because nothing has been
            // serialized or uploaded yet.
            SceneManager.ApplyUpdatedScene(scene);

            byte[] cParameters = new byte[0]; byte[] cMedia = new byte[0]; byte[] cPhyObjects = new byte[0]; byte[] cBounds = new byte[0]; byte[] cDetectors = new byte[0]; byte[] cLights = new byte[0]; byte[] cSpectrums = new byte[0]; byte[] cWaves = new byte[0]; byte[] cRefractive = new byte[0]; byte[] cIESLookup = new byte[0];
            byte[] lightImages = scene.LightImages;

            // Serialization reads the scene just stored above, at the precision of the current
            // version.
            SceneToArraysToByteBuffers(out cParameters, out cMedia, out cPhyObjects, out cBounds, out cDetectors, out cLights, out cSpectrums, out cWaves, out cRefractive, out cIESLookup);
            // The physical-object and wave counts are not re-sent here, since the size check above
            // keeps them equal to the values SetScene already sent.
            Infrastructure.ApplyUpdatedScene(cParameters, cMedia, cPhyObjects, cBounds, cDetectors, cLights, cSpectrums, cWaves, cRefractive, cIESLookup, lightImages);
        }

        /// <summary>
        /// Rays are generated on the device from the light source pattern. Parameters are written
        /// first so that the kernel sees this light source and ray-id offset; the result is
        /// whatever elapsed time the back end reports.
        /// </summary>
        public long SimulatePortion(int lightSourceId, int[] globalWorkSize, int[] localWorkSize, int raysPerKernel, int gridCols, int gridRows, long gridOffset, int offsetRayId)
        {
            long elapsedMilliseconds = 0;

            // This overload uses a zero pattern offset through the one-argument
            // SetLightSourceSimulationParameters.
            SetLightSourceSimulationParameters(lightSourceId);
            SetOtherSimulationParameters(offsetRayId);
            elapsedMilliseconds = Infrastructure.SimulatePortion(globalWorkSize, localWorkSize, raysPerKernel, gridCols, gridRows, gridOffset);

            return elapsedMilliseconds;
        }
        /// <summary>
        /// Same flow as the overload above, but the starting positions, normals, fluxes and wave
        /// ids come from host arrays, and lsOffset shifts the light source pattern.
        /// </summary>
        public long SimulatePortion(int lightSourceId, double[] positions, double[] normals, double[] fluxes, int[] waveids, bool reusePreviousRays, oclVector lsOffset, int offsetRayId, int[] globalWorkSize, int[] localWorkSize)
        {
            long elapsedMilliseconds = 0;

            SetLightSourceSimulationParameters(lightSourceId, lsOffset);
            SetOtherSimulationParameters(offsetRayId);

            // reusePreviousRays is passed through unchanged, and its meaning is left to the back
            // end.
            elapsedMilliseconds = Infrastructure.SimulatePortion(positions, normals, fluxes, waveids, reusePreviousRays, globalWorkSize, localWorkSize);

            return elapsedMilliseconds;
        }
        /// <summary>
        /// Delegates to the current back end; after a version switch, the detector data of the old
        /// back end is not touched.
        /// </summary>
        public void ClearDetectorData()
        {
            Infrastructure.Pixel_ClearDetectorData();
        }
        /// <summary>
        /// Runs a blur on the device and turns the float result into a 24-bit grayscale bitmap of
        /// the same size, scaled so the brightest value maps to 255.
        /// </summary>
        public Bitmap GaussianBlur(Bitmap srcBmp)
        {
            // The loops below index this buffer as one value per pixel, so it must hold at least
            // Width × Height values.
            float[] buffer = Infrastructure.GaussianBlur(srcBmp);

            // max element
            float maxValue = buffer.Max();

            // Three bytes per pixel, one each for blue, green and red in the 24bpp layout.
            byte[] colors = new byte[buffer.Length * 3];
            for (int i = 0; i < buffer.Length; i++)
            {
                // All three channels get the same byte, giving gray. For example, with maxValue 4
                // a value of 1 gives 1 × 255 / 4 = 63.75, which the cast truncates to 63.
                colors[i * 3 + 2] = colors[i * 3 + 1] = colors[i * 3] = (byte)(buffer[i] * 255.0 / maxValue);
            }

            // Format24bppRgb rows are padded to a multiple of four bytes, so a single bulk copy
            // would misalign rows.
            Bitmap retVal = new Bitmap(srcBmp.Width, srcBmp.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // The bits are locked write-only because nothing is read back; UnlockBits below must
            // follow, or the bitmap stays locked.
            System.Drawing.Imaging.BitmapData data = retVal.LockBits(new Rectangle(0, 0, retVal.Width, retVal.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, retVal.PixelFormat);
            int stride = data.Stride;

            // Only the unpadded width is copied per row. For example, a 5-pixel-wide image copies
            // 15 bytes per row while its stride is 16.
            int byteCount = srcBmp.Width * 3;
            for (int row = 0; row < srcBmp.Height; row++)
            {
                // The source index advances by the packed row width, while the destination
                // advances by the padded stride.
                int startIndex = row * srcBmp.Width * 3;
                int startOffset = row * stride;

                // The address is built with 64-bit arithmetic so large bitmaps do not overflow an
                // int offset.
                IntPtr scan = new IntPtr(data.Scan0.ToInt64() + startOffset);
                System.Runtime.InteropServices.Marshal.Copy(colors, startIndex, scan, byteCount);
            }
            retVal.UnlockBits(data);
            
            return retVal;
        }
        /// <summary>
        /// The three images are rendered through GetAllDetectorImages, then each one not already
        /// 512×512 is stretched to that size. Sizes and raw arrays are read for the same detector
        /// id.
        /// </summary>
        public DetectorData GetDetectorData(int detectorId)
        {
            Bitmap frame1, frame2, frame3;
            double maxLumen, maxFlux, maxColor;

            // This call also reads fresh data from the device and computes maxima across all
            // detectors, so images of different detectors share one scale.
            GetAllDetectorImages(detectorId, out frame1, out frame2, out frame3, out maxLumen, out maxFlux, out maxColor);

            if (frame1.Width != 512 || frame1.Height != 512) frame1 = Utils.Stretch(frame1, 512, 512);
            if (frame2.Width != 512 || frame2.Height != 512) frame2 = Utils.Stretch(frame2, 512, 512);
            if (frame3.Width != 512 || frame3.Height != 512) frame3 = Utils.Stretch(frame3, 512, 512);

            // Widths and heights are indexed by detector id, so ids are positions in the scene's
            // detector list. The object sizes are looked up by matching detectorID on physical
            // objects.
            return new DetectorData(
                SceneManager.GetDetectorsWidths()[detectorId],
                SceneManager.GetDetectorsHeights()[detectorId],
                SceneManager.GetDetectorsObjectSizeX(detectorId),
                SceneManager.GetDetectorsObjectSizeY(detectorId),
                GetRawFluxData(detectorId),
                GetRawHitsData(detectorId),
                GetRawLumensData(detectorId),
                frame1,
                frame2,
                frame3,
                maxLumen,
                maxFlux,
                maxColor);
        }
        /// <summary>
        /// Bytes per detector pixel: the back end's value count times 4 for float, or 8 for double
        /// and CPU. For example, 6 values per pixel give 24 or 48 bytes.
        /// </summary>
        public int GetPixelSize()
        {
            int ret = 0;

            // With no version selected, neither condition holds and the method returns 0 without
            // touching Infrastructure, so it cannot throw.
            if (currVersion == Version.Float) ret += 4 * Infrastructure.Pixel_GetPixelSize();
            if (currVersion == Version.Double || currVersion == Version.CPU) ret += 8 * Infrastructure.Pixel_GetPixelSize();

            return ret;
        }

        /// <summary>
        /// Writes the same light-source and offset parameters as SimulatePortion, but only
        /// generates rays; tracing them is left to SimulateSingleStep or other calls.
        /// </summary>
        public void GenerateRays(int numRaysToSimulate, int lightSourceId, int gridCols, int gridRows, int spectrumId, long gridOffset, int offsetRayId)
        {
            SetLightSourceSimulationParameters(lightSourceId);
            SetOtherSimulationParameters(offsetRayId);
            
            // The spectrum id goes straight to GenerateRays instead of through the simulation
            // parameters.
            Infrastructure.GenerateRays(numRaysToSimulate, gridCols, gridRows, gridOffset, spectrumId);
        }
        /// <summary>
        /// A single propagation step over raysCount rays already present on the back end, for
        /// example from GenerateRays or SetRays.
        /// </summary>
        public void SimulateSingleStep(int raysCount)
        {
            Infrastructure.SimulateSingleStep(raysCount);
        }

        /// <summary>
        /// The return type is the oclRay of the OCLDouble namespace imported at the top, whichever
        /// back end is selected.
        /// </summary>
        public oclRay[] GetRays()
        {
            return Infrastructure.GetRays();
        }
        public void SetRays(oclRay[] rays)
        {
            Infrastructure.SetRays(rays);
        }

        /// <summary>
        /// Lazily initializes OpenCL through CLCalc on the first access and caches the platform
        /// list in a static field; each access also logs every platform name and vendor to sb.
        /// </summary>
        public static List<ComputePlatform> GpuPlatforms
        {
            get
            {
                sb.AppendLine("GpuPlatforms get{}");
                // The null check is the only guard, and there is no locking around it.
                if (platforms == null)
                {
                    sb.AppendLine("platforms == null");

                    CLCalc.InitCL();
                    platforms = CLCalc.CLPlatforms;
                }
                sb.AppendLine("platforms:");
                // Runs on every access, not just the first, so repeated reads add repeated
                // listings to sb.
                foreach (ComputePlatform platform in platforms)
                {
                    sb.AppendLine("Name: " + platform.Name);
                    sb.AppendLine("Vendor: " + platform.Vendor);
                }

                return platforms;
            }
        }

        // Debug only
        public void PropagateRays(
            double[] hitPoint, double[] normal,
            double[] oldDirection, double[] oldFlux,
            ref double[] newDirection, ref double[] newFlux, double[] randoms,
            int[] paramsInt, float[] paramsFloat,
            ref int[] status)
        {
            // The stopwatch covers only the delegated call, and the time and ray count (taken from
            // oldFlux length) go to the console.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // The output arrays are passed by ref, so the back end may replace them as well as
            // fill them.
            Infrastructure.PropagateRays(hitPoint, normal, oldDirection, oldFlux, ref newDirection, ref newFlux, randoms, paramsInt, paramsFloat, ref status);
            
            sw.Stop();
            System.Console.WriteLine("outer2 for {1} rays: {0} ms", sw.ElapsedMilliseconds, oldFlux.Length);
        }
        /// <summary>
        /// Calls the double-only variant on the concrete double template. For any other selected
        /// version it does nothing except print a timing line.
        /// </summary>
        public void PropagateRays_PureDouble(
            double[] hitPoint, double[] normal,
            double[] oldDirection, double[] oldFlux,
            ref double[] newDirection, ref double[] newFlux, double[] randoms,
            int[] paramsInt, float[] paramsFloat,
            ref int[] status)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // The cast is taken only when Double is current, which is the version registered with
            // InfrastructureTemplate of double and OCLDouble.oclRay.
            if(this.currVersion == Version.Double)
            {
                (Infrastructure as InfrastructureTemplate<double, oclRay>).PropagateRays_PureDouble(hitPoint, normal, oldDirection, oldFlux, ref newDirection, ref newFlux, randoms, paramsInt, paramsFloat, ref status);
            }


            sw.Stop();
            System.Console.WriteLine("outer2 for {1} rays: {0} ms", sw.ElapsedMilliseconds, oldFlux.Length);
        }

        /// <summary>
        /// Routes messages to the shared logger at debug level.
        /// </summary>
        private void Log(String message) { CxLogger.Instance.DebugMessage(message); }
        /// <summary>
        /// These helpers show a message box and then throw, so they halt the calling operation on a
        /// UI thread as well as reporting to the user.
        /// </summary>
        private void NoInfrastructureSelected() { MessageBox.Show("No Infrastructure is selected!"); throw new Exception("No Infrastructure is selected!"); }
        private void WrongSimulationMethod() { MessageBox.Show("Wrong simulation method!"); throw new Exception("Wrong simulation method!"); }
        private void SimulationMethodNotImplemented() { MessageBox.Show("Simulation method not implemented!"); throw new Exception("Simulation method not implemented!"); }
        /// <summary>
        /// Checks that each light source's position type fits the aperture of its physical object
        /// and that its power is set, and that the spectrum, wave and refractive-index tables are
        /// consistent. It returns false at the first problem after printing it to the console.
        /// </summary>
        private bool IsValidScene(SceneDefinition_OpenCL scene)
        {
            // Lights are checked in collection order, so only the first bad light is reported.
            foreach (oclLightSource light in scene.lights)
            {
                int associatedPhyObjId = light.objectID;
                // The light's objectID is used directly as an index into pObjects.
                oclAperture aperture = scene.pObjects[associatedPhyObjId].surfaceGeometry.geometry.aperture;
                oclApertureType apertureType = aperture.type;
                oclLightPositionType lightPositionType = light.posType;

                // Starts as illegal, so any aperture type without a branch below is rejected.
                bool illegalCombination = true;
                // Rectangular apertures accept point, grid, random, grid-random and image
                // placement.
                if (apertureType == oclApertureType.RECTANGLE)
                {
                    switch (lightPositionType)
                    {
                        case oclLightPositionType.POINT:
                        case oclLightPositionType.GRID:
                        case oclLightPositionType.RANDOM:
                        case oclLightPositionType.GRIDRANDOM:
                        case oclLightPositionType.IMAGE:
                            illegalCombination = false;
                            break;

                        default:
                            { illegalCombination = true; }
                            break;
                    }
                }
                else if (apertureType == oclApertureType.ELLIPSE)
                {
                    // An ellipse whose axes differ by no more than the 0.01 tolerance counts as a
                    // circle and must use the circle position types. For example, ap_x 1.000 and
                    // ap_y 1.005 take this branch, while 1.0 and 1.5 need the ellipse types.
                    if (aperture.ap_x.WithinTolerance(aperture.ap_y, 0.01))
                    {
                        switch (lightPositionType)
                        {
                            case oclLightPositionType.CIRCLEGRID:
                            case oclLightPositionType.CIRCLERANDOM:
                            case oclLightPositionType.CIRCLEGRIDRANDOM:
                                illegalCombination = false;
                                break;
                            default:
                                { illegalCombination = true; }
                                break;
                        }
                    }
                    else
                    {
                        // A true ellipse accepts only the three ellipse position types.
                        switch (lightPositionType)
                        {
                            case oclLightPositionType.ELLIPSEGRID:
                            case oclLightPositionType.ELLIPSEGRIDRANDOM:
                            case oclLightPositionType.ELLIPSERANDOM:
                                illegalCombination = false;
                                break;
                            default:
                                { illegalCombination = true; }
                                break;
                        }
                    }
                }
                else if (apertureType == oclApertureType.NONE)
                {
                    // Without an aperture only a point source is possible.
                    if (lightPositionType == oclLightPositionType.POINT)
                    {
                        illegalCombination = false;
                    }
                    else
                    {
                        illegalCombination = true;
                    }
                }

                if (illegalCombination)
                {
                    Console.WriteLine("Invalid Scene: LightSource id={0}. Bad combination of aperture type and position type.", light.index);
                    return false;
                }

                // Power is compared with exact zero, so a zero here means the field was left at
                // its default.
                if (0 == light.power)
                {
                    Console.WriteLine("Invalid Scene: LightSource id={0}. Power field is not initialized.", light.index);
                    return false;
                }
            }


            // The spectrum and wave tables must be non-empty whatever the lights are.
            if (scene.spectrums.Count == 0)
            {
                Console.WriteLine("Invalid Scene: bad Spectrums collection.");
                return false;
            }
            
            if (scene.waves.Count == 0)
            {
                Console.WriteLine("Invalid Scene: bad Waves collection.");
                return false;
            }
            
            // One refractive index per medium per wavelength: for example, 3 media and 4 waves
            // need exactly 12 entries. An empty list is always rejected, including when there are
            // no media.
            if (scene.refractiveIndices.Count == 0 || scene.refractiveIndices.Count != scene.media.Count*scene.waves.Count)
            {
                Console.WriteLine("Invalid Scene: bad Refractive Indices collection.");
                return false;
            }

            return true;
        }
        /// <summary>
        /// Picks the double or float serializer from currVersion, and CPU shares the double layout.
        /// With no version selected it shows a message and throws.
        /// </summary>
        private void SceneToArraysToByteBuffers(
            out byte[] parameters, out byte[] media, out byte[] phyObjects, out byte[] bounds, out byte[] detectors, out byte[] lights, out byte[] spectrums, out byte[] waves, out byte[] refractiveIndices, out byte[] iesLookup)
        {
            switch (currVersion)
            {
                case Version.Double:
                case Version.CPU:
                    SceneManager.SceneToDoubleArraysToByteBuffers(out parameters, out media, out phyObjects, out bounds, out detectors, out lights, out spectrums, out waves, out refractiveIndices, out iesLookup);
                    break;
                case Version.Float:
                    SceneManager.SceneToFloatArraysToByteBuffers(out parameters, out media, out phyObjects, out bounds, out detectors, out lights, out spectrums, out waves, out refractiveIndices, out iesLookup);
                    break;
                // NoInfrastructureSelected always throws. The assignments after it exist only to
                // satisfy C#'s definite-assignment rule for out parameters.
                default:
                    NoInfrastructureSelected();
                    parameters = new byte[0]; media = new byte[0]; phyObjects = new byte[0]; bounds = new byte[0]; detectors = new byte[0]; lights = new byte[0]; spectrums = new byte[0]; waves = new byte[0]; refractiveIndices = new byte[0]; iesLookup = new byte[0];
                    break;
            }
        }
        /// <summary>
        /// Sizes the device detector buffers from the scene now held by SceneManager.
        /// </summary>
        private void ReInitializeDetectorBuffers()
        {
            Infrastructure.Pixel_ReInitializeDetectorBuffers(SceneManager.GetDetectorsCount(), SceneManager.GetDetectorsWidths(), SceneManager.GetDetectorsHeights());
        }

        private void SetLightSourceSimulationParameters(int lightSourceId)
        {
            // A default oclVector is used as a zero pattern offset.
            SetLightSourceSimulationParameters(lightSourceId, new oclVector());
        }
        /// <summary>
        /// Copies one light source's settings, and the aperture of its physical object, into the
        /// back end's simulation parameters; the light id and objectID both index scene lists
        /// directly.
        /// </summary>
        private void SetLightSourceSimulationParameters(int lightSourceId, oclVector lsOffset)
        {
            oclLightSource lSource = SceneManager.GetLightSourceById(lightSourceId);
            int associatedPhyObjId = lSource.objectID;
            oclPhysicalObject phyObj = SceneManager.GetPhysicalObjectById(associatedPhyObjId);

            // Each value is written separately through the back end.
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.LightSourceLightSourceId, lightSourceId);
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.LightSourcePhysicalObjectId, associatedPhyObjId);
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.LightSourcePositionType, (int)lSource.posType);
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.LightSourceDirectionType, (int)lSource.dirType);
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.LightSourceIESIndex, lSource.iesIndex);
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.LightSourceIESType, (int)lSource.iesType);
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.LightSourceImageIndex, lSource.imageIndex);
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.SpectrumIndex, lSource.spectrumIndex);
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.SpectrumLength, lSource.spectrumLength);
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourceCosTheta1Min, lSource.cos_theta1_min);
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourceCosTheta1Max, lSource.cos_theta1_max);
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourceCosTheta2Min, lSource.cos_theta2_min);
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourceCosTheta2Max, lSource.cos_theta2_max);
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePhysicalObjectApertureX, phyObj.surfaceGeometry.geometry.aperture.ap_x);
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePhysicalObjectApertureY, phyObj.surfaceGeometry.geometry.aperture.ap_y);
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePhysicalObjectApertureMajorAxisAngle, phyObj.surfaceGeometry.geometry.aperture.majorAxisAngle);
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePower, lSource.power);
            // Power per ray is the light's total power divided by its ray count; for example, 100
            // with 1000 rays gives 0.1.
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePowerPerRay, (lSource.power / lSource.raysCount));
            // The factor is the fixed constant divided by the ray count and then by 683.02. For
            // example, with 1000 rays it comes to about 1.84e-5.
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourceIESFactor, (12.566370614359172) / lSource.raysCount / 683.02);

            // The pattern offset is written on every call, so the zero default of the one-argument
            // overload clears any offset from an earlier call.
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePatternOffsetX, lsOffset.x);
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePatternOffsetY, lsOffset.y);
            Infrastructure.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePatternOffsetZ, lsOffset.z);
        }
        /// <summary>
        /// Only the ray-id offset is set here, and every simulation and generation entry point
        /// calls this after the light-source parameters.
        /// </summary>
        private void SetOtherSimulationParameters(int offsetRayId)
        {
            Infrastructure.SetSimulationParamInt(SimulationParametersInt.OffsetRayId, offsetRayId);
        }

        /// <summary>
        /// Produces the colour, grey flux and grey lumen images for one detector, along with the
        /// all-detector maxima used to scale them.
        /// </summary>
        private void GetAllDetectorImages(int detectorId, out Bitmap colorfulImage, out Bitmap greyScaleFluxImage, out Bitmap greyScaleLumenImage, out double maxLumen, out double maxFlux, out double maxColor)
        {
            // The same id is passed as first and last, so this checks that it is a valid detector
            // index.
            if (!CheckDetectorsId(detectorId, detectorId, SceneManager.GetDetectorsCount())) throw new Exception("Detector Check failed!");

            // The device data is read and cleaned before the maxima are computed, so NaN or
            // infinite pixels cannot become the maximum.
            ReadDetectorDataFromDevice();
            ValidateDetectorData();
            {
                // The maxima start at zero, so if every pixel is zero or negative the reported
                // maxima are zero.
                maxFlux = 0;
                maxColor = 0;
                maxLumen = 0;
                GetMaxValueForAllDetectors(ref maxFlux, ref maxColor, ref maxLumen);

                // The colour image is normalized with maxFlux, and the computed maxColor is only
                // returned to the caller.
                CalculateColorful(detectorId, maxFlux);
                colorfulImage = GetDetectorImage(detectorId);

                // Each GetDetectorImage call takes only the detector id, so it reads whatever the
                // preceding calculation left; each calculation must stay directly before its image
                // fetch.
                CalculateGreyScaleFlux(detectorId, maxFlux);
                greyScaleFluxImage = GetDetectorImage(detectorId);

                CalculateGreyScaleLumen(detectorId, maxLumen);
                greyScaleLumenImage = GetDetectorImage(detectorId);
            }
        }

        /// <summary>
        /// Public, so callers can refresh the host copy of detector data without rendering images.
        /// </summary>
        public void ReadDetectorDataFromDevice()
        {
            Infrastructure.Pixel_ReadDetectorDataFromDevice();
        }
        private void CalculateColorful(int detectorId, double maxFlux)
        {
            CalculateColorful_Pixel(detectorId, maxFlux);
        }
        /// <summary>
        /// The normalization parameters are written to the device before the spectral and adjust
        /// kernels run, so those kernels use this call's maximum and this detector's offset.
        /// </summary>
        private void CalculateColorful_Pixel(int detectorId, double maxFlux)
        {
            int width = 0, height = 0;
            SceneManager.GetDetectorWidthHeight(detectorId, ref width, ref height);
            double offsetDouble = Infrastructure.Pixel_GetDetectorOffset(detectorId);

            Infrastructure.Pixel_SetNormalizeParam(NormalizeParamId.MaxFluxValue, maxFlux);
            Infrastructure.Pixel_SetNormalizeParam(NormalizeParamId.Offset, (double)offsetDouble);
            Infrastructure.Pixel_WriteNormalizeParametersToDevice();

            // The spectral pass runs before the adjust pass on the same detector region.
            Infrastructure.Pixel_SpectralData(detectorId, width, height);
            Infrastructure.Pixel_AdjustDetectorData(detectorId, width, height);
        }

        private void CalculateGreyScaleFlux(int detectorId, double maxFlux)
        {
            CalculateGreyScaleFlux_Pixel(detectorId, maxFlux);
        }
        /// <summary>
        /// Same parameter setup as the colour path, followed by a single grayscale heat-map pass.
        /// </summary>
        private void CalculateGreyScaleFlux_Pixel(int detectorId, double maxFlux)
        {
            int width = 0, height = 0;
            SceneManager.GetDetectorWidthHeight(detectorId, ref width, ref height);
            double offsetDouble = Infrastructure.Pixel_GetDetectorOffset(detectorId);

            Infrastructure.Pixel_SetNormalizeParam(NormalizeParamId.MaxFluxValue, maxFlux);
            Infrastructure.Pixel_SetNormalizeParam(NormalizeParamId.Offset, (double)offsetDouble);
            Infrastructure.Pixel_WriteNormalizeParametersToDevice();

            Infrastructure.Pixel_GrayScaleHeatMap(detectorId, width, height);
        }

        private void CalculateGreyScaleLumen(int detectorId, double maxLumen)
        {
            CalculateGreyScaleLumen_Pixel(detectorId, maxLumen);
        }
        /// <summary>
        /// The lumen maximum goes into the MaxFluxValue slot, so the lumen kernel reads its scale
        /// from the same parameter as the flux kernels.
        /// </summary>
        private void CalculateGreyScaleLumen_Pixel(int detectorId, double maxLumen)
        {
            int width = 0, height = 0;
            SceneManager.GetDetectorWidthHeight(detectorId, ref width, ref height);
            double offsetDouble = Infrastructure.Pixel_GetDetectorOffset(detectorId);

            Infrastructure.Pixel_SetNormalizeParam(NormalizeParamId.MaxFluxValue, maxLumen);
            Infrastructure.Pixel_SetNormalizeParam(NormalizeParamId.Offset, (double)offsetDouble);
            Infrastructure.Pixel_WriteNormalizeParametersToDevice();

            Infrastructure.Pixel_LumensGrayScale(detectorId, width, height);
        }

        /// <summary>
        /// Delegates random number generator setup to the current back end.
        /// </summary>
        public void InitializeRNG()
        {
            Infrastructure.InitializeRNG();
        }
        /// <summary>
        /// Returns the ray-tracer kernel's preferred work-group size as reported by the back end.
        /// </summary>
        public long GetRayTracerKernel_PrefferedWorkGroupSize()
        {
            return Infrastructure.GetRayTracerKernel_PrefferedWorkGroupSize();
        }

        /// <summary>
        /// These setters store display parameters on the current back end.
        /// CalculateDetectors_Impl_Pixel reads the scale value and max-value method back from it.
        /// </summary>
        public void SetParamHardcodedMaxValue(double value)
        {
            Infrastructure.Pixel_SetParam_HardcodedMaxValue(value);
        }
        public void SetParamScaleValue(double value)
        {
            Infrastructure.Pixel_SetParam_ScaleValue(value);
        }
        public void SetParamMaxValueMethod(MaxValueMethod value)
        {
            Infrastructure.Pixel_SetParam_MaxValueMethod(value);
        }

        private void ValidateDetectorData()
        {
            ValidateDetectorData_Pixel();
        }
        /// <summary>
        /// Scans the host copy of detector data pixel by pixel, replaces each NaN or infinite value
        /// with 0, and counts replacements per channel position within a pixel.
        /// </summary>
        private void ValidateDetectorData_Pixel()
        {
            // The counts array has one slot per channel position. With pixelSize 6, a NaN at index
            // 8 lands in pixel 1, channel 2.
            int pixelSize = Infrastructure.Pixel_GetPixelSize();
            long[] invalidValuesCount = new long[pixelSize];

            // The zeroing writes into the array returned here, so whether later calls see the
            // cleaned values depends on what Pixel_GetDetectorData returns.
            double[] values = Infrastructure.Pixel_GetDetectorData();
            // Steps by whole pixels, so the data length must be a multiple of pixelSize.
            for (int row = 0; row < values.Length; row += pixelSize)
            {
                for (int col = 0; col < pixelSize; col++)
                {
                    double item = values[row + col];
                    if (Double.IsNaN(item) || Double.IsInfinity(item))
                    {
                        invalidValuesCount[col]++;
                        values[row + col] = 0;
                    }
                }
            }

            // The message is formatted only when there are any invalid values.
            long total = invalidValuesCount.Sum();
            if(total > 0)
            {
                String counts = String.Join(", ", invalidValuesCount.Select(x => x.ToString()).ToArray());
                String message = String.Format(@"ValidateDetectorData(): Found {0} invalid values. [{1}]", total, counts);
            }
        }

        private void GetMaxValueForAllDetectors(ref double retMaxFlux, ref double retMaxColor, ref double retMaxLumen)
        {
            GetMaxValueForAllDetectors_Pixel(ref retMaxFlux, ref retMaxColor, ref retMaxLumen);
        }
        /// <summary>
        /// Scans every pixel of every detector in the host copy and keeps the largest flux, the
        /// largest red, green and blue, and the largest luminance.
        /// </summary>
        private void GetMaxValueForAllDetectors_Pixel(ref double retMaxFlux, ref double retMaxColor, ref double retMaxLumen)
        {
            double maxFlux = 0, maxRed = 0, maxGreen = 0, maxBlue = 0, maxLum = 0;

            // Each pixel is read at fixed positions: 0 is flux, 1 to 3 are red, green and blue,
            // and 5 is luminance; position 4 is not read. This requires at least six values per
            // pixel.
            double[] values = Infrastructure.Pixel_GetDetectorData();
            int pixelSize = Infrastructure.Pixel_GetPixelSize();
            for (int row = 0; row < values.Length; row += pixelSize)
            {
                double flux = values[row];
                double red = values[row + 1];
                double green = values[row + 2];
                double blue = values[row + 3];
                double luminance = values[row + 5];

                if (maxFlux < flux) maxFlux = flux;
                if (maxRed < red) maxRed = red;
                if (maxGreen < green) maxGreen = green;
                if (maxBlue < blue) maxBlue = blue;
                if (maxLum < luminance) maxLum = luminance;
            }

            retMaxFlux = maxFlux;
            // The colour maximum is the largest single channel. For example, red 2, green 5 and
            // blue 3 give 5.
            retMaxColor = Math.Max(maxRed, Math.Max(maxGreen, maxBlue));
            retMaxLumen = maxLum;
        }

        /// <summary>
        /// Normalizes an inclusive range of detectors on the device, using maxima taken across all
        /// detectors, and renders each as a heat map or spectral image.
        /// </summary>
        public void CalculateDetectors_Impl_Pixel(int firstDetectorId, int lastDetectorId, bool heatMap)
        {
            double maxFlux = 0, maxColor = 0, maxLumen = 0;
            
            CheckDetectorsId(firstDetectorId, lastDetectorId, SceneManager.GetDetectorsCount());

            // Only the Classic max-value method is handled; any other method throws before any
            // detector is processed.
            if (Infrastructure.Pixel_GetParam_MaxValueMethod() == MaxValueMethod.Classic)
            {
                // The data is read from the device and validated before the maxima are computed,
                // as in GetAllDetectorImages.
                Infrastructure.Pixel_ReadDetectorDataFromDevice();
                ValidateDetectorData();
                GetMaxValueForAllDetectors(ref maxFlux, ref maxColor, ref maxLumen);
            }
            else
            {
                throw new Exception("Not updated.");
            }
            
            // The range is inclusive, so first 0 and last 2 process three detectors.
            for (int detectorId = firstDetectorId; detectorId <= lastDetectorId; detectorId++)
            {
                double offsetDouble = Infrastructure.Pixel_GetDetectorOffset(detectorId);
                // The four normalization values are set and then written to the device once per
                // detector, because the offset differs for each detector.
                double scaleValue = Infrastructure.Pixel_GetParam_ScaleValue();
                Infrastructure.Pixel_SetNormalizeParam(NormalizeParamId.MaxFluxValue, maxFlux);
                Infrastructure.Pixel_SetNormalizeParam(NormalizeParamId.MaxColorValue, maxColor);
                Infrastructure.Pixel_SetNormalizeParam(NormalizeParamId.Offset, (double)offsetDouble);
                Infrastructure.Pixel_SetNormalizeParam(NormalizeParamId.ScaleValue, (double)scaleValue);
                Infrastructure.Pixel_WriteNormalizeParametersToDevice();

                int width = 0, height = 0;
                SceneManager.GetDetectorWidthHeight(detectorId, ref width, ref height);
                // The heat-map path runs one kernel, while the spectral path runs the spectral and
                // adjust kernels in that order.
                if (heatMap)
                {
                    Infrastructure.Pixel_NormalizeHeatMap(detectorId, width, height);
                }
                else
                {
                    Infrastructure.Pixel_SpectralData(detectorId, width, height);
                    Infrastructure.Pixel_AdjustDetectorData(detectorId, width, height);
                }
            }
        }
        public void CalculateDetectors_Impl(int firstDetectorId, int lastDetectorId, bool heatMap)
        {
            CalculateDetectors_Impl_Pixel(firstDetectorId, lastDetectorId, heatMap);
        }
        /// <summary>
        /// Returns a fresh array from the scene's light list.
        /// </summary>
        public oclLightSource[] GetArrLight()
        {
            return SceneManager.GetLightSourcesCollection();
        }
        public int GetPortionSizeRaysFromCPU()
        {
            return Infrastructure.GetPortionSizeRaysFromCPU();
        }
        
        /// <summary>
        /// Generation parameters are only staged here. WriteGenerationParamsToDevice must run
        /// before the device sees them.
        /// </summary>
        public void SetSimulationParamsLightSourceId(int lightSourceId)
        {
            Infrastructure.SetGenerationParam(GenerationParamId.LightSourceId, lightSourceId);
        }
        public void SetSimulationParamsRayIdOffset(double value)
        {
            Infrastructure.SetGenerationParam(GenerationParamId.RayIdOffset, value);
        }
        public void WriteGenerationParamsToDevice()
        {
            Infrastructure.WriteGenerationParametersToDevice();
        }
        /// <summary>
        /// Returns whatever image the back end currently holds for that detector, which depends on
        /// the last calculation run on it.
        /// </summary>
        public Bitmap GetDetectorImage(int detectorToUse)
        {
            Bitmap image = null;
            image = Infrastructure.Pixel_GetDetectorImage(detectorToUse);

            return image;
        }
        /// <summary>
        /// This is the number of detectors in the current scene, not the length of any device
        /// buffer.
        /// </summary>
        public int GetArrDetectorLength()
        {
            return SceneManager.GetDetectorsCount();
        }
        public double[] GetSingleDetectorData(int detectorToUse)
        {
            return Infrastructure.Pixel_GetSingleDetectorData(detectorToUse);
        }
        /// <summary>
        /// The empty array is always replaced by the back end's result.
        /// </summary>
        public double[,] GetRawFluxData(int detectorId)
        {
            double[,] retVal = new double[0, 0];
            retVal = Infrastructure.Pixel_GetRawFluxData(detectorId);

            return retVal;
        }
        public double[,] GetRawHitsData(int detectorId)
        {
            double[,] retVal = new double[0, 0];
            retVal = Infrastructure.Pixel_GetRawHitsData(detectorId);

            return retVal;
        }
        public double[,] GetRawLumensData(int detectorId)
        {
            double[,] retVal = new double[0, 0];
            retVal = Infrastructure.Pixel_GetRawLumensData(detectorId);

            return retVal;
        }
        
        /// <summary>
        /// Accepts a range only if first ≤ last and both lie in 0 to detectorsCount − 1. For
        /// example, with 3 detectors, (1, 2) passes and (2, 3) fails.
        /// </summary>
        private bool CheckDetectorsId(int firstDetectorId, int lastDetectorId, int detectorsCount)
        {
            if(firstDetectorId > lastDetectorId ||
                firstDetectorId < 0 ||
                firstDetectorId >= detectorsCount ||
                lastDetectorId < 0 ||
                lastDetectorId >= detectorsCount)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Holds the single current scene as a reference, not a copy, and turns it into the byte
        /// buffers and size queries the facade needs. Every method except the two setters requires
        /// a scene to have been set.
        /// </summary>
        public class CSceneManager
        {
            // Data
            private SceneDefinition_OpenCL scene;
            
            public CSceneManager()
            {
            }
            /// <summary>
            /// Replaces the scene without any checks; validation is done by the caller.
            /// </summary>
            public void SetScene(SceneDefinition_OpenCL paramScene)
            {
                this.scene = paramScene;
            }
            /// <summary>
            /// Allows a scene to be swapped in only if ten of its collections have the same counts
            /// as the stored one, so device buffers sized for the old scene still fit.
            /// </summary>
            public void ApplyUpdatedScene(SceneDefinition_OpenCL paramScene)
            {
                // The bounds collection is not part of this comparison.
                if (paramScene.parameters.Count != this.scene.parameters.Count ||
                    paramScene.media.Count != this.scene.media.Count ||
                    paramScene.pObjects.Count != this.scene.pObjects.Count ||
                    paramScene.detectors.Count != this.scene.detectors.Count ||
                    paramScene.lights.Count != this.scene.lights.Count ||
                    paramScene.spectrums.Count != this.scene.spectrums.Count ||
                    paramScene.waves.Count != this.scene.waves.Count ||
                    paramScene.refractiveIndices.Count != this.scene.refractiveIndices.Count ||
                    paramScene.IESData.Count != this.scene.IESData.Count ||
                    paramScene.lightImages.Count != this.scene.lightImages.Count)
                {
                    throw new Exception("Scene size is different!");
                }

                // The scene is replaced only after every count matched; on a mismatch the old
                // scene stays in place.
                this.scene = paramScene;
            }

            /// <summary>
            /// Copies each scene collection to an array as it is and serializes it into a byte
            /// buffer of exactly the size Utils.GetSize reports.
            /// </summary>
            public void SceneToDoubleArraysToByteBuffers(
                out byte[] parameters, out byte[] media, out byte[] phyObjects, out byte[] bounds, out byte[] detectors, out byte[] lights, out byte[] spectrums, out byte[] waves, out byte[] refractiveIndices, out byte[] iesLookup)
            {
                // Each list is copied to an array first, because the size and serialize helpers
                // take arrays.
                double[] aParameters = this.scene.parameters.ToArray();
                oclMedium[] aMedia = this.scene.media.ToArray();
                oclPhysicalObject[] aPhysicalObjects = this.scene.pObjects.ToArray();
                oclBoundEntity[] aBounds = this.scene.bounds.ToArray();
                oclDetector[] aDetectors = this.scene.detectors.ToArray();
                oclLightSource[] aLights = this.scene.lights.ToArray();
                double[] aSpectrums = this.scene.spectrums.ToArray();
                double[] aWaves = this.scene.waves.ToArray();
                double[] aRefractiveIndices = this.scene.refractiveIndices.ToArray();
                double[] aIESLookup = this.scene.IESData.ToArray();

                // Every buffer is allocated to the reported size before serialization, and
                // Serialize fills it by reference.
                parameters = new byte[Utils.GetSize(aParameters)];
                media = new byte[Utils.GetSize(aMedia)];
                phyObjects = new byte[Utils.GetSize(aPhysicalObjects)];
                bounds = new byte[Utils.GetSize(aBounds)];
                detectors = new byte[Utils.GetSize(aDetectors)];
                lights = new byte[Utils.GetSize(aLights)];
                spectrums = new byte[Utils.GetSize(aSpectrums)];
                waves = new byte[Utils.GetSize(aWaves)];
                refractiveIndices = new byte[Utils.GetSize(aRefractiveIndices)];
                iesLookup = new byte[Utils.GetSize(aIESLookup)];
                
                Utils.Serialize(aParameters, ref parameters);
                Utils.Serialize(aMedia, ref media);
                Utils.Serialize(aPhysicalObjects, ref phyObjects);
                Utils.Serialize(aBounds, ref bounds);
                Utils.Serialize(aDetectors, ref detectors);
                Utils.Serialize(aLights, ref lights);
                Utils.Serialize(aSpectrums, ref spectrums);
                Utils.Serialize(aWaves, ref waves);
                Utils.Serialize(aRefractiveIndices, ref refractiveIndices);
                Utils.Serialize(aIESLookup, ref iesLookup);
            }
            /// <summary>
            /// Same ten buffers as the double version, but every scalar is cast to float and every
            /// structure is rebuilt as its OCLFloat counterpart before serialization.
            /// </summary>
            public void SceneToFloatArraysToByteBuffers(
                out byte[] parameters, out byte[] media, out byte[] phyObjects, out byte[] bounds, out byte[] detectors, out byte[] lights, out byte[] spectrums, out byte[] waves, out byte[] refractiveIndices, out byte[] iesLookup)
            {
                // The cast to float rounds values, so float buffers can differ slightly from what
                // the scene holds.
                float[] aParameters = this.scene.parameters.Select(x => (float)x).ToArray();
                // Each structure is converted with the OCLFloat type's constructor that takes the
                // double-precision value.
                OCLFloat.oclMedium[] aMedia = this.scene.media.Select(x => new OCLFloat.oclMedium(x)).ToArray();
                OCLFloat.oclPhysicalObject[] aPhysicalObjects = this.scene.pObjects.Select(x => new OCLFloat.oclPhysicalObject(x)).ToArray();
                OCLFloat.oclBoundEntity[] aBounds = this.scene.bounds.Select(x => new OCLFloat.oclBoundEntity(x)).ToArray();
                OCLFloat.oclDetector[] aDetectors = this.scene.detectors.Select(x => new OCLFloat.oclDetector(x)).ToArray();
                OCLFloat.oclLightSource[] aLights = this.scene.lights.Select(x => new OCLFloat.oclLightSource(x)).ToArray();
                float[] aSpectrums = this.scene.spectrums.Select(x => (float)x).ToArray();
                float[] aWaves = this.scene.waves.Select(x => (float)x).ToArray();
                float[] aRefractiveIndices = this.scene.refractiveIndices.Select(x => (float)x).ToArray();
                float[] aIESLookup = this.scene.IESData.Select(x => (float)x).ToArray();

                // Sizes come from the float arrays, so each buffer matches the float layout and
                // not the double one.
                parameters = new byte[Utils.GetSize(aParameters)];
                media = new byte[Utils.GetSize(aMedia)];
                phyObjects = new byte[Utils.GetSize(aPhysicalObjects)];
                bounds = new byte[Utils.GetSize(aBounds)];
                detectors = new byte[Utils.GetSize(aDetectors)];
                lights = new byte[Utils.GetSize(aLights)];
                spectrums = new byte[Utils.GetSize(aSpectrums)];
                waves = new byte[Utils.GetSize(aWaves)];
                refractiveIndices = new byte[Utils.GetSize(aRefractiveIndices)];
                iesLookup = new byte[Utils.GetSize(aIESLookup)];
                
                Utils.Serialize(aParameters, ref parameters);
                Utils.Serialize(aMedia, ref media);
                Utils.Serialize(aPhysicalObjects, ref phyObjects);
                Utils.Serialize(aBounds, ref bounds);
                Utils.Serialize(aDetectors, ref detectors);
                Utils.Serialize(aLights, ref lights);
                Utils.Serialize(aSpectrums, ref spectrums);
                Utils.Serialize(aWaves, ref waves);
                Utils.Serialize(aRefractiveIndices, ref refractiveIndices);
                Utils.Serialize(aIESLookup, ref iesLookup);
            }

            /// <summary>
            /// These counts read the stored scene live, so they follow the most recent SetScene or
            /// ApplyUpdatedScene.
            /// </summary>
            public int GetLightSourcesCount()
            {
                return this.scene.lights.Count;
            }
            public int GetDetectorsCount()
            {
                return this.scene.detectors.Count;
            }
            public int GetPhysicalObjectsCount()
            {
                return this.scene.pObjects.Count;
            }
            public int GetWavesCount()
            {
                return this.scene.waves.Count;
            }
            /// <summary>
            /// A new array in detector-list order each time; callers index it by detector id.
            /// </summary>
            public int[] GetDetectorsWidths()
            {
                return this.scene.detectors.Select(x => x.width).ToArray();
            }
            public int[] GetDetectorsHeights()
            {
                return this.scene.detectors.Select(x => x.height).ToArray();
            }
            /// <summary>
            /// Returns twice ap_x of the first physical object whose detectorID matches; for
            /// example, ap_x 0.5 gives 1.0.
            /// </summary>
            public double GetDetectorsObjectSizeX(long detectorID)
            {
                return this.scene.pObjects.FirstOrDefault(obj => obj.detectorID == detectorID).surfaceGeometry.geometry.aperture.ap_x * 2;
            }
            public double GetDetectorsObjectSizeY(long detectorID)
            {
                return this.scene.pObjects.FirstOrDefault(obj => obj.detectorID == detectorID).surfaceGeometry.geometry.aperture.ap_y * 2;
            }

            /// <summary>
            /// Both values come from the detector at that list index and are written back through
            /// the ref parameters.
            /// </summary>
            public void GetDetectorWidthHeight(int detectorId, ref int width, ref int height)
            {
                width = this.scene.detectors[detectorId].width;
                height = this.scene.detectors[detectorId].height;
            }
            /// <summary>
            /// The id is a list index, not a search by the light's index field.
            /// </summary>
            public oclLightSource GetLightSourceById(int lightSourceId)
            {
                return this.scene.lights[lightSourceId];
            }
            public oclPhysicalObject GetPhysicalObjectById(int physicalObjectId)
            {
                return this.scene.pObjects[physicalObjectId];
            }
            /// <summary>
            /// A new array on each call, so changing it does not alter the scene's list.
            /// </summary>
            public oclLightSource[] GetLightSourcesCollection()
            {
                return this.scene.lights.ToArray();
            }
            public double[] GetWavesCollection()
            {
                return this.scene.waves.ToArray();
            }
        }
    }
}
