/*
 * Host-side front end of a generic OpenCL ray tracer, where FloatType is the kernel's float width
 * and RayType is the device ray struct. The constructor starts OpenCL, compiles the kernel source
 * that matches the byte size of FloatType, and then initialises each nested helper, which owns its
 * own kernels and device buffers. Most public overrides forward to one of those helpers and pass
 * along the shared scene, RNG, parameter and detector objects. Values cross the public boundary as
 * double and are converted to and from FloatType by the adapter, which must be assigned through
 * FloatTypeAdapter before any converting method runs. The static buffer helpers at the end keep
 * each host array paired with its device Variable.
 */
using System;

using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

using Cloo;
using OpenCLTemplate;

using Kernel = OpenCLTemplate.CLCalc.Program.Kernel;
using Variable = OpenCLTemplate.CLCalc.Program.Variable;
using MemoryObject = OpenCLTemplate.CLCalc.Program.MemoryObject;

using RtbRay = RayTracerOpenCL.OCLDouble.oclRay;

namespace RayTracerOpenCL
{
    public sealed partial class InfrastructureTemplate<FloatType, RayType> : InfrastructureInterface
        where FloatType : struct
        where RayType : struct
    {
        /// <summary>
        /// Byte size of one FloatType value. CompileOpenCLSources accepts only 4 or 8, and this
        /// value sizes the byte holders in SimulationRayTracing.
        /// </summary>
        readonly int sizeOfFloatType = Marshal.SizeOf(typeof(FloatType));
        /// <summary>
        /// Byte size of four FloatType values, for example 4 * 8 = 32 when FloatType is double.
        /// </summary>
        readonly int float4_size = Marshal.SizeOf(typeof(FloatType)) * 4;

        /// <summary>
        /// Converts between double and FloatType, and between RtbRay and RayType. It stays null
        /// until the FloatTypeAdapter setter runs, so every method that converts values depends on
        /// that setter having been called.
        /// </summary>
        CxFloatTypeAdapter<FloatType, RayType> adapter = null;

        /// <summary>
        /// Device copies of the scene arrays, read by the ray tracing, step-based and spectral
        /// kernels.
        /// </summary>
        CSceneBuffers           SceneBuffers = new CSceneBuffers();
        /// <summary>
        /// Device state of the random generators. It is seeded once during Initialization and again
        /// on every InitializeRNG call.
        /// </summary>
        CRngData                RngData = new CRngData();
        CSimulationRayTracing   SimulationRayTracing = new CSimulationRayTracing();
        /// <summary>
        /// Int and float parameter tables. SimulatePortion and GenerateRays write grid fields into
        /// the same tables that SetSimulationParam* fills, and each launch uploads the whole table.
        /// </summary>
        CSimulationParameters   SimulationParameters = new CSimulationParameters();
        CGenerationParameters   GenerationParameters = new CGenerationParameters();
        
        CPixelDetectorProcessing    PixelDetectorProcessing = new CPixelDetectorProcessing();
        /// <summary>
        /// Created only in Initialization, after CLCalc.InitCL and compilation, because its
        /// constructor already allocates device buffers.
        /// </summary>
        CPixelDetectorBuffers       PixelDetectorBuffers = null;
        
        CImageProcessing            ImageProcessing = new CImageProcessing();
        CStepBasedSimulation        StepBasedSimulation = new CStepBasedSimulation();

        CExperiments Experiments = new CExperiments();

        /// <summary>
        /// The configuration text is prepended to the kernel source, so anything it holds, such as
        /// #define lines, is seen first by the OpenCL compiler.
        /// </summary>
        public InfrastructureTemplate(string configuration = "")
        {
            CxLogger.Instance.DebugMessage("InfrastructureTemplate() constructor");
            Initialization(configuration);
        }

        /// <summary>
        /// Write-only. It must be set before any method that converts values between double and
        /// FloatType.
        /// </summary>
        public CxFloatTypeAdapter<FloatType, RayType> FloatTypeAdapter
        {
            set { adapter = value; }
        }

        #region Scene management

        /// <summary>
        /// On the first call each device buffer is created from its array. On later calls a buffer
        /// is overwritten in place when the array length is unchanged, and recreated when the
        /// length differs.
        /// </summary>
        public override void SetScene( byte[] parametersBuffer, byte[] mediaBuffer,
                            byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer,
                            byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer,
                            byte[] iesLookupBuffer, byte[] lightImagesBuffer
                            )
        {
            SceneBuffers.SetScene(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer,
                iesLookupBuffer, lightImagesBuffer
                );
        }

        /// <summary>
        /// Requires that SetScene ran before and that every new array has the same length as the
        /// previous one. Otherwise it throws "Scene size is different!" before any buffer is
        /// touched.
        /// </summary>
        public override void ApplyUpdatedScene( byte[] parametersBuffer, byte[] mediaBuffer,
                            byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer,
                            byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer,
                            byte[] iesLookupBuffer, byte[] lightImagesBuffer
                            )
        {
            SceneBuffers.ApplyUpdatedScene(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer,
                iesLookupBuffer, lightImagesBuffer
                );
        }

        #endregion

        #region RayTracing methods

        /// <summary>
        /// Reseeds all 1048576 generator states, so later random streams restart from the seed
        /// kernel's output.
        /// </summary>
        public override void InitializeRNG()
        {
            RngData.InitializeRNG();
        }

        /// <summary>
        /// The TraceRay kernel generates its own rays from the grid parameters. The return value is
        /// the elapsed kernel time in milliseconds.
        /// </summary>
        public override long SimulatePortion(
                            int[] globalWorkSize, int[] localWorkSize,
                            int raysPerKernel,
                            int gridCols, int gridRows, long gridOffset)
        {
            return SimulationRayTracing.SimulatePortion(
                globalWorkSize, localWorkSize, raysPerKernel, gridCols, gridRows, gridOffset,
                RngData,
                SceneBuffers,
                SimulationParameters,
                PixelDetectorBuffers
                );
        }

        /// <summary>
        /// Positions and normals hold three values per ray. Up to 131072 rays fit the device
        /// holders. When reusePreviousRays is true, nothing is uploaded and the rays from the
        /// previous call are traced again.
        /// </summary>
        public override long SimulatePortion(
                            double[] positions, double[] normals, double[] fluxes, int[] waveids, bool reusePreviousRays,
                            int[] globalWorkSize, int[] localWorkSize)
        {
            FloatType[] positions_ = adapter.GetFloatTypeArray(positions);
            FloatType[] normals_ = adapter.GetFloatTypeArray(normals);
            FloatType[] fluxes_ = adapter.GetFloatTypeArray(fluxes);

            return SimulationRayTracing.SimulatePortion(
                                                positions_, normals_, fluxes_, waveids, reusePreviousRays,
                                                globalWorkSize, localWorkSize,
                                                RngData,
                                                SceneBuffers,
                                                SimulationParameters,
                                                PixelDetectorBuffers);
        }


        /// <summary>
        /// Lets callers choose localWorkSize as a multiple of the TraceRay kernel's preferred group
        /// size.
        /// </summary>
        public override long GetRayTracerKernel_PrefferedWorkGroupSize()
        {
            return SimulationRayTracing.GetRayTracerKernel_PrefferedWorkGroupSize();
        }


        /// <summary>
        /// This count also equals the 131072-ray capacity of the holders in CSimulationRayTracing
        /// and CStepBasedSimulation.
        /// </summary>
        public override int GetPortionSizeRaysFromCPU()
        {
            // This value have to match PORTION_SIZE_RAYS_FROM_CPU
            return 131072;
        }


        /// <summary>
        /// Only the host copy changes. The value reaches the device at the next WriteToDevice,
        /// which SimulatePortion, GenerateRays and SimulateSingleStep perform before they launch.
        /// </summary>
        public override void SetSimulationParamInt(SimulationParametersInt index, int value)
        {
            // Alternative way: use SetGenerationParam()
            SimulationParameters.SetParamInt(index, value);
        }

        /// <summary>
        /// The double is narrowed or kept by the adapter, and the host table is updated. Upload
        /// happens at the next launch.
        /// </summary>
        public override void SetSimulationParamFloat(SimulationParametersFloat index, double value)
        {
            FloatType tmp = adapter.GetFloatType(value);
            SimulationParameters.SetParamFloat(index, tmp);
        }

        // Writing to CL device
        public override void WriteGenerationParametersToDevice()
        {
            // SetGenerationParam changes only the host array, so this call is what makes new
            // generation values visible on the device.
            GenerationParameters.WriteToDevice();
        }

        /// <summary>
        /// The index is cast to int into a two-entry array, so any id above 1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override void SetGenerationParam(GenerationParamId index, double value)
        {
            FloatType tmp = adapter.GetFloatType(value);
            GenerationParameters.SetParam(index, tmp);
        }

        #endregion


        #region PixelDetector methods

        /// <summary>
        /// Launches one work item per pixel of a width × height area; for example, 640 × 480 gives
        /// 307200 items. The normalize parameters used are whatever was last sent by
        /// Pixel_WriteNormalizeParametersToDevice.
        /// </summary>
        public override void Pixel_NormalizeHeatMap(int detectorId, int width, int height)
        {
            PixelDetectorProcessing.ExecuteKernel_NormalizeHeatMap(detectorId, width, height, PixelDetectorBuffers);
        }

        public override void Pixel_GrayScaleHeatMap(int detectorId, int width, int height)
        {
            PixelDetectorProcessing.ExecuteKernel_GrayScaleHeatMap(detectorId, width, height, PixelDetectorBuffers);
        }

        public override void Pixel_LumensGrayScale(int detectorId, int width, int height)
        {
            PixelDetectorProcessing.ExecuteKernel_LumensGrayScale(detectorId, width, height, PixelDetectorBuffers);
        }

        /// <summary>
        /// Same launch shape as the other pixel kernels, with the result written to the detector's
        /// image buffer.
        /// </summary>
        public override void Pixel_SpectralData(int detectorId, int width, int height)
        {
            PixelDetectorProcessing.ExecuteKernel_SpectralData(detectorId, width, height, SceneBuffers, PixelDetectorBuffers);
        }


        /// <summary>
        /// The kernel is chosen by the MaxValueMethod last set through
        /// Pixel_SetParam_MaxValueMethod. The default is Classic.
        /// </summary>
        public override void Pixel_AdjustDetectorData(int detectorId, int width, int height)
        {
            PixelDetectorProcessing.AdjustDetectorData(detectorId, width, height, PixelDetectorBuffers);
        }

        /// <summary>
        /// The value is stored on the host inside PixelDetectorProcessing and is not uploaded by
        /// this call.
        /// </summary>
        public override void Pixel_SetParam_HardcodedMaxValue(double value)
        {
            FloatType tmp = adapter.GetFloatType(value);
            PixelDetectorProcessing.SetParamHardcodedMaxValue(tmp);
        }

        public override void Pixel_SetParam_ScaleValue(double value)
        {
            FloatType tmp = adapter.GetFloatType(value);
            PixelDetectorProcessing.SetParamScaleValue(tmp);
        }

        public override void Pixel_SetParam_MaxValueMethod(MaxValueMethod value)
        {
            PixelDetectorProcessing.SetParamMaxValueMethod(value);
        }

        /// <summary>
        /// Returns the stored scale converted back to double.
        /// </summary>
        public override double Pixel_GetParam_ScaleValue()
        {
            FloatType tmp = PixelDetectorProcessing.GetParamScaleValue();
            return adapter.GetDouble(tmp);
        }

        public override MaxValueMethod Pixel_GetParam_MaxValueMethod()
        {
            return PixelDetectorProcessing.GetParamMaxValueMethod();
        }

        // Writing to CL device
        public override void Pixel_WriteNormalizeParametersToDevice()
        {
            PixelDetectorProcessing.WriteNormalizeParamsToDevice();
        }

        /// <summary>
        /// Updates one host slot of the five normalize parameters. The slot takes effect on the
        /// device only after Pixel_WriteNormalizeParametersToDevice.
        /// </summary>
        public override void Pixel_SetNormalizeParam(NormalizeParamId index, double value)
        {
            FloatType tmp = adapter.GetFloatType(value);
            PixelDetectorProcessing.SetNormalizeParam(index, tmp);
        }

        // Host - Device synchronization
        public override void Pixel_ClearDetectorData()
        {
            // Zeroes every accumulator byte on both host and device, which starts a fresh
            // accumulation.
            PixelDetectorBuffers.ClearDetectorData();
        }

        public override void Pixel_ReadDetectorDataFromDevice()
        {
            // Must run before Pixel_GetDetectorData, the single-detector getter and the raw
            // getters, because they all read the host copy this call refreshes.
            PixelDetectorBuffers.ReadDetectorData();
        }

        public override double[] Pixel_GetDetectorData()
        {
            FloatType[] tmp = PixelDetectorBuffers.GetDetectorData();
            // Returns a converted double array containing all detectors, six values per pixel in
            // packed order.
            return adapter.GetDoubleArray(tmp);
        }

        public override int Pixel_GetPixelSize()
        {
            return PixelDetectorBuffers.GetPixelSize();
        }

        public override Bitmap Pixel_GetDetectorImage(int detectorToUse)
        {
            // Reads the RGB image buffer from the device itself, so no separate read call is
            // needed first.
            return PixelDetectorBuffers.GetDetectorImage(detectorToUse);
        }

        public override double[] Pixel_GetSingleDetectorData(int detectorToUse)
        {
            // Returns one value per pixel of the chosen detector, taken from its flux slot.
            FloatType[] tmp = PixelDetectorBuffers.GetSingleDetectorData(detectorToUse);
            return adapter.GetDoubleArray(tmp);
        }

        public override void Pixel_ReInitializeDetectorBuffers(int nDetectors, int[] widthArray, int[] heightArray)
        {
            // Buffers are recreated only when the total size changes. If the total stays the same,
            // the old device contents remain, so call Pixel_ClearDetectorData to start from zero.
            PixelDetectorBuffers.ReInitialization(nDetectors, widthArray, heightArray);
        }

        public override int Pixel_GetDetectorOffset(int detectorId)
        {
            // The result is a pixel index, not an element index. Multiply it by Pixel_GetPixelSize
            // to locate the detector in the Pixel_GetDetectorData array.
            return PixelDetectorBuffers.GetDetectorOffset(detectorId);
        }

        public override double[,] Pixel_GetRawFluxData(int detectorId)
        {
            FloatType[,] tmp = PixelDetectorBuffers.GetRawFluxData(detectorId);
            // The result is indexed [x, y], with the first dimension being the width.
            return adapter.Get2dDoubleArray(tmp);
        }

        public override double[,] Pixel_GetRawHitsData(int detectorId)
        {
            FloatType[,] tmp = PixelDetectorBuffers.GetRawHitsData(detectorId);
            return adapter.Get2dDoubleArray(tmp);
        }

        public override double[,] Pixel_GetRawLumensData(int detectorId)
        {
            FloatType[,] tmp = PixelDetectorBuffers.GetRawLumensData(detectorId);
            return adapter.Get2dDoubleArray(tmp);
        }

        #endregion


        #region ImageProcessing methods

        public override float[] GaussianBlur(System.Drawing.Bitmap srcBmp)
        {
            // The result holds one float per pixel, with sigma fixed at 3 inside ImageProcessing.
            return ImageProcessing.GaussianBlur(srcBmp);
        }

        #endregion


        #region Testing methods

        /// <summary>
        /// Runs CheckDataTypesSize on a single work item and compares slots 1 to 25 of its output
        /// with hostTypes. hostTypes therefore needs at least 26 entries, and any mismatch throws.
        /// </summary>
        public override void TestDataTypes(int[] hostTypes)
        {
            int[] dataTypesHolder = new int[26];
            // Slot 0 passes the array length to the kernel and is excluded from the comparison.
            dataTypesHolder[0] = 26;

            Kernel kernelCheckDataTypes = new Kernel("CheckDataTypesSize");
            Variable clDataTypes = new Variable(dataTypesHolder);

            kernelCheckDataTypes.Execute(new MemoryObject[] { clDataTypes }, new int[] { 1 });

            clDataTypes.ReadFromDeviceTo(dataTypesHolder);

            bool errorOccurs = false;
            // Set this to true to print each kernel and host pair along with the entry's
            // EOclDataTypes name.
            bool detailedConsoleMessage = false;
            if (detailedConsoleMessage)
            {
                Console.WriteLine();
                string tmp = typeof(FloatType).ToString();
                Console.WriteLine("TestDataTypes(): {0}", tmp);
            }

            for (int i = 1; i < 26; ++i)
            {
                if (detailedConsoleMessage)
                    Console.WriteLine(String.Format("kernel: {0}\t host: {1}\t{2}\t{3}",
                            dataTypesHolder[i],
                            hostTypes[i],
                            ((dataTypesHolder[i] == hostTypes[i]) ? "True" : "False"),
                            ((EOclDataTypes)i).ToString()
                        ));
                // Every entry is still checked after a mismatch, so a detailed printout lists all
                // differences.
                if (dataTypesHolder[i] != hostTypes[i])
                    errorOccurs = true;
            }

            // The exception carries no message. Enable the detailed output to see which entries
            // differ.
            if (errorOccurs)
                throw new Exception();
        }

        /// <summary>
        /// Same check as TestDataTypes, using the CheckFieldOffsets kernel and 93 compared slots (1
        /// to 93). hostOffsets needs at least 94 entries.
        /// </summary>
        public override void TestDataOffsets(int[] hostOffsets)
        {
            int[] dataTypesHolder = new int[94];
            dataTypesHolder[0] = 94;

            Kernel kernelCheckDataTypes = new Kernel("CheckFieldOffsets");
            Variable clDataTypes = new Variable(dataTypesHolder);

            kernelCheckDataTypes.Execute(new MemoryObject[] { clDataTypes }, new int[] { 1 });

            clDataTypes.ReadFromDeviceTo(dataTypesHolder);

            bool errorOccurs = false;
            bool detailedConsoleMessage = false;
            if (detailedConsoleMessage)
            {
                Console.WriteLine();
                string tmp = typeof(FloatType).ToString();
                Console.WriteLine("TestDataTypes(): {0}", tmp);
            }

            for (int i = 1; i < 94; ++i)
            {
                if (detailedConsoleMessage)
                    Console.WriteLine(String.Format("kernel: {0}\t host: {1}\t{2}\t{3}",
                            dataTypesHolder[i],
                            hostOffsets[i],
                            ((dataTypesHolder[i] == hostOffsets[i]) ? "True" : "False"),
                            ((EOclFieldOffsets)i).ToString()
                        ));
                if (dataTypesHolder[i] != hostOffsets[i])
                    errorOccurs = true;
            }

            // The exception carries no message. Enable the detailed output to see which offsets
            // differ.
            if (errorOccurs)
                throw new Exception();
        }

        #endregion


        #region Step-based simulation methods

        /// <summary>
        /// Fills the device ray array with up to 131072 new rays; larger counts throw. The array
        /// stays on the device for SimulateSingleStep.
        /// </summary>
        public override void GenerateRays(int numRaysToSimulate, int gridCols, int gridRows, long gridOffset, int spectrumId)
        {
            StepBasedSimulation.GenerateRays(numRaysToSimulate, gridCols, gridRows, gridOffset, spectrumId,
                                        RngData, SceneBuffers, SimulationParameters);
        }

        /// <summary>
        /// Advances the rays already held in the device array. GenerateRays or SetRays must come
        /// first.
        /// </summary>
        public override void SimulateSingleStep(int raysCount)
        {
            StepBasedSimulation.SimulateSingleStep(raysCount,
                                        RngData, SceneBuffers, SimulationParameters, PixelDetectorBuffers);
        }

        public override RtbRay[] GetRays()
        {
            // The rays are read from the device and converted to RtbRay for the caller.
            RayType[] tmp = StepBasedSimulation.GetRays();
            return adapter.GetDoubleRayArray(tmp);
        }

        public override void SetRays(RtbRay[] rays)
        {
            // Rays are converted to RayType and overwrite the start of the device ray array.
            RayType[] tmp = adapter.GetRayTypeArray(rays);
            StepBasedSimulation.SetRays(tmp);
        }

        /// <summary>
        /// Converts every double input to FloatType, runs KPropagateRays through Experiments, and
        /// converts newDirection and newFlux back. Status is filled in place. The logged time
        /// includes both conversions.
        /// </summary>
        public override void PropagateRays(
                                double[] hitPoint,
                                double[] normal,
                                double[] oldDirection,
                                double[] oldFlux,
                                ref double[] newDirection,
                                ref double[] newFlux,
                                double[] randoms,
                                int[] paramsInt,
                                float[] paramsFloat,
                                ref int[] status)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            FloatType[] hitPointFT = adapter.GetFloatTypeArray(hitPoint);
            FloatType[] normalFT = adapter.GetFloatTypeArray(normal);
            FloatType[] oldDirectionFT = adapter.GetFloatTypeArray(oldDirection);
            FloatType[] oldFluxFT = adapter.GetFloatTypeArray(oldFlux);
            // newDirection and newFlux are converted on the way in as well, because their current
            // contents are uploaded to the kernel.
            FloatType[] newDirectionFT = adapter.GetFloatTypeArray(newDirection);
            FloatType[] newFluxFT = adapter.GetFloatTypeArray(newFlux);
            FloatType[] randomsFT = adapter.GetFloatTypeArray(randoms);

            Experiments.PropagateRays(
                        hitPointFT,
                        normalFT,
                        oldDirectionFT,
                        oldFluxFT,
                        ref newDirectionFT,
                        ref newFluxFT,
                        randomsFT,
                        paramsInt,
                        paramsFloat,
                        ref status);
            // Outputs: status & newDirection & newFlux
            newDirection = adapter.GetDoubleArray(newDirectionFT);
            newFlux = adapter.GetDoubleArray(newFluxFT);

            watch.Stop();

            // The ray count printed is oldFlux.Length, which is one entry per ray.
            Console.WriteLine("outer1 for {1} rays: {0} ms", watch.ElapsedMilliseconds, oldFlux.Length);
        }

        /// <summary>
        /// Passes the double arrays straight to the same kernel through double-sized device
        /// buffers, without any adapter conversion.
        /// </summary>
        public void PropagateRays_PureDouble(
                                double[] hitPoint,
                                double[] normal,
                                double[] oldDirection,
                                double[] oldFlux,
                                ref double[] newDirection,
                                ref double[] newFlux,
                                double[] randoms,
                                int[] paramsInt,
                                float[] paramsFloat,
                                ref int[] status)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            Experiments.PropagateRays_PureDouble(
                        hitPoint,
                        normal,
                        oldDirection,
                        oldFlux,
                        ref newDirection,
                        ref newFlux,
                        randoms,
                        paramsInt,
                        paramsFloat,
                        ref status);
            // Outputs: status & newDirection & newFlux

            watch.Stop();

            Console.WriteLine("outer1 for {1} rays: {0} ms", watch.ElapsedMilliseconds, oldFlux.Length);
        }

        #endregion


        #region Initialization methods

        /// <summary>
        /// Order matters here. CLCalc.InitCL must precede compilation, and compilation must precede
        /// every helper's Initialization, because their Kernel objects are looked up by name in the
        /// compiled program.
        /// </summary>
        void Initialization(string configuration)
        {
            // Initializing OpenCL
            CLCalc.InitCL();

            CompileOpenCLSources(configuration);

            // Its constructor allocates a default 10 × 10 detector, so detector calls work before
            // any ReInitialization.
            PixelDetectorBuffers = new CPixelDetectorBuffers();

            RngData.Initialization();
            SimulationRayTracing.Initialization(sizeOfFloatType);
            SimulationParameters.Initialization();
            GenerationParameters.Initialization();
            PixelDetectorProcessing.Initialization();
            ImageProcessing.Initialization();

            // Both raytracing and step based
            RngData.InitializeRNG();

            // These two come after RNG seeding and do not use the RNG buffer during setup.
            StepBasedSimulation.Initialization();
            Experiments.Initialization();
        }

        /// <summary>
        /// Chooses the double or float kernel source from the byte size of FloatType. Any size
        /// other than 8 or 4 throws "Bad float size.".
        /// </summary>
        void CompileOpenCLSources(string configuration)
        {
            int sizeOfFloatType = Marshal.SizeOf(typeof(FloatType));
            string platform = "";
            if (sizeOfFloatType == 8)
                platform = HoneyBadger.SourcesOpenCL.sourcesDouble;
            else
            if (sizeOfFloatType == 4)
                platform = HoneyBadger.SourcesOpenCL.sourcesFloat;
            else
                throw new Exception("Bad float size.");

            // Prepending the configuration lets it define values before any kernel code is
            // compiled.
            platform = configuration + platform;

            // Create error strings when there are compiler errors        
            List<string> errors = new List<string>();
            // If compilation throws, the compiler messages gathered in errors are logged as one
            // block and the original exception is rethrown.
            try
            {
                // Compiles the required kernel code
                CLCalc.Program.Compile(platform, out errors,"");
            }
            catch
            {
                StringBuilder strBuilder = new StringBuilder();
                foreach (string line in errors) strBuilder.AppendLine(line);
                CxLogger.Instance.DebugMessage("InfrastructureTemplate: Compilation failed!");
                CxLogger.Instance.DebugMessage(strBuilder.ToString());
                throw;
            }
        }

        #endregion



        /// <summary>
        /// After this call, holder refers to the caller's array, not to a copy. Example: a first
        /// 1024-byte buffer creates the Variable, a second 1024-byte buffer is written into it, and
        /// a 2048-byte buffer replaces the Variable.
        /// </summary>
        static void BufferAllocateOrCopy(ref Variable clvar, ref byte[] holder, byte[] buffer)
        {
            if (holder == null)
            {
                holder = buffer;
                clvar = new Variable(holder);
            }
            else
            {   // If the size of buffer match, then the fastest way is to perform WriteToDevice
                if (holder.Length == buffer.Length)
                {
                    holder = buffer;
                    clvar.WriteToDevice(holder);
                }
                else
                {   // If the size of buffer differs, then it is necessary to recreate the CL variable.
                    holder = buffer;
                    clvar = new Variable(holder);
                }
            }
        }

        /// <summary>
        /// Existing contents are kept when the size already matches. A new array is zero-filled,
        /// and its Variable is created from it.
        /// </summary>
        static void BufferReAllocate(ref Variable clvar, ref byte[] holder, int newSize)
        {
            if (holder != null)
            {
                // If the size of buffer match, do nothing.
                if (holder.Length == newSize) 
                {
                }
                else
                {   // If the size of buffer differs, then it is necessary to recreate the CL variable.
                    holder = new byte[newSize];
                    clvar = new Variable(holder);
                }
            }
            else
            {
                holder = new byte[newSize];
                clvar = new Variable(holder);
            }
        }
        
        /// <summary>
        /// Same rules as the byte overload, for an int array.
        /// </summary>
        static void BufferReAllocate(ref Variable clvar, ref int[] holder, int newSize)
        {
            if (holder != null)
            {
                // If the size of buffer match, do nothing.
                if (holder.Length == newSize)
                {
                }
                else
                {   // If the size of buffer differs, then it is necessary to recreate the CL variable.
                    holder = new int[newSize];
                    clvar = new Variable(holder);
                }
            }
            else
            {
                holder = new int[newSize];
                clvar = new Variable(holder);
            }
        }

        /// <summary>
        /// Keeps a typed array and its serialized bytes in step. The size test compares element
        /// counts in data, so newSize counts T values. A new array is serialized from default
        /// values before the Variable is created.
        /// </summary>
        static void BufferReAllocate<T>(ref Variable clvar, ref byte[] holder, ref T[] data, int newSize)
        {
            if (holder != null)
            {
                // If the size of buffer match, do nothing.
                if (data.Length == newSize)
                {
                }
                else
                {   // If the size of buffer differs, then it is necessary to recreate the CL variable.
                    data = new T[newSize];
                    holder = new byte[Utils.GetSize(data)];
                    Utils.Serialize(data, ref holder);
                    clvar = new Variable(holder);
                }
            }
            else
            {
                data = new T[newSize];
                holder = new byte[Utils.GetSize(data)];
                Utils.Serialize(data, ref holder);
                clvar = new Variable(holder);
            }
        }


    }
}
