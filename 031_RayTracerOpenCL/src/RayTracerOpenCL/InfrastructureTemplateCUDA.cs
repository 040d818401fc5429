/*
 * Runs the ray tracer on CUDA behind InfrastructureInterface, generic over the device floating
 * type and the device ray struct. The constructor initializes CUDA and compiles the float or
 * double kernel source. It then builds nested helper objects that each own their kernels and
 * device variables: scene buffers, RNG state, simulation and generation parameters, pixel detector
 * buffers with their post-processing, step-based simulation and propagation experiments. Public
 * members convert doubles to FloatType through the adapter and hand the same shared helpers to
 * each kernel launcher, so every launch sees the device state that earlier launches left behind.
 */
using CUDATemplate;
using RayTracerOpenCL.OCLDouble;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace RayTracerOpenCL
{
    /// <summary>
    /// FloatType must be a 4- or 8-byte type, because CompileCUDASources throws for any other size.
    /// RayType is the device ray layout that the adapter converts to and from oclRay.
    /// </summary>
    public sealed class InfrastructureTemplateCUDA<FloatType, RayType> : InfrastructureInterface
        where FloatType : struct
        where RayType : struct
    {
        #region Fields

        /// <summary>
        /// Converts between the doubles used at the interface and FloatType or RayType on the
        /// device side. It is assigned only through FloatTypeAdapter and not by the constructor, so
        /// it must be set before calling any member that converts values or arrays.
        /// </summary>
        CxFloatTypeAdapter<FloatType, RayType> adapter;

        /// <summary>
        /// Byte size of one FloatType, which is 4 or 8 once compilation has succeeded.
        /// CSimulationRayTracing uses it to size its per-ray holders.
        /// </summary>
        readonly int sizeOfFloatType = Marshal.SizeOf(typeof(FloatType));
        /// <summary>
        /// Size of four FloatType values, for example 16 bytes for a 4-byte type and 32 bytes for
        /// an 8-byte type.
        /// </summary>
        readonly int float4_size = Marshal.SizeOf(typeof(FloatType)) * 4;

        /// <summary>
        /// These helpers are shared by all simulation paths. The same RNG, scene, parameter and
        /// detector objects are passed to every launcher, so device data written by one launch is
        /// what the next launch reads.
        /// </summary>
        CSceneBuffers SceneBuffers = new CSceneBuffers();
        CRngData RngData = new CRngData();
        CSimulationRayTracing SimulationRayTracing = new CSimulationRayTracing();
        CSimulationParameters SimulationParameters = new CSimulationParameters();
        CGenerationParameters GenerationParameters = new CGenerationParameters();
        /// <summary>
        /// Not created by a field initializer, because field initializers run before the
        /// constructor body and therefore before InitCUDA. Its constructor already allocates device
        /// variables, so Initialization creates it after compilation.
        /// </summary>
        CPixelDetectorBuffers PixelDetectorBuffers;
        CPixelDetectorProcessing PixelDetectorProcessing = new CPixelDetectorProcessing();
        CImageProcessing ImageProcessing = new CImageProcessing();
        CStepBasedSimulation StepBasedSimulation = new CStepBasedSimulation();
        CExperiments Experiments = new CExperiments();
        #endregion

        #region Constructor
        /// <summary>
        /// All GPU setup happens inside this constructor, so a failure to initialize CUDA or to
        /// compile the kernel source throws from here. The configuration text is prepended to the
        /// kernel source before compiling.
        /// </summary>
        public InfrastructureTemplateCUDA(string configuration = "")
        {
            CxLogger.Instance.DebugMessage("InfrastructureTemplateCUDA() constructor");

            Initialization(configuration);
        }
        #endregion

        #region InfrastructureInterface members
        public CxFloatTypeAdapter<FloatType, RayType> FloatTypeAdapter
        {
            set { adapter = value; }
        }
        /// <summary>
        /// Uploads the eleven scene byte arrays. For each buffer, the first call or a change in
        /// size creates a new device variable, while an unchanged size overwrites the existing
        /// variable. This must run before any simulation, because until then the scene getters used
        /// by the launchers return null.
        /// </summary>
        public override void SetScene(byte[] parametersBuffer, byte[] mediaBuffer, byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer, byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer, byte[] iesLookupBuffer, byte[] lightImagesBuffer)
        {
            SceneBuffers.SetScene(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer, lightsBuffer, spectrumsBuffer,
                wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer, lightImagesBuffer);
        }
        /// <summary>
        /// Performs the same upload, but only when every buffer keeps its earlier length. Otherwise
        /// it throws before any buffer is touched. A prior SetScene is required, because the length
        /// of each held array is read and those arrays are null until then.
        /// </summary>
        public override void ApplyUpdatedScene(byte[] parametersBuffer, byte[] mediaBuffer, byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer, byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer, byte[] iesLookupBuffer, byte[] lightImagesBuffer)
        {
            SceneBuffers.ApplyUpdatedScene(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer, lightsBuffer, spectrumsBuffer,
                wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer, lightImagesBuffer);
        }
        /// <summary>
        /// Runs the RNG initialization kernel again on the existing RNG buffer. This is the same
        /// launch that Initialization performs once.
        /// </summary>
        public override void InitializeRNG()
        {
            RngData.InitializeRNG();
        }
        /// <summary>
        /// Traces rays generated on the device. The returned milliseconds cover the kernel launch
        /// and the readback of the integer parameters, but not the parameter upload that comes
        /// before them.
        /// </summary>
        public override long SimulatePortion(int[] globalWorkSize, int[] localWorkSize, int raysPerKernel, int gridCols, int gridRows, long gridOffset)
        {
            return SimulationRayTracing.SimulatePortion(globalWorkSize, localWorkSize, raysPerKernel,
                gridCols, gridRows, gridOffset, RngData, SceneBuffers, SimulationParameters, PixelDetectorBuffers);
        }
        /// <summary>
        /// Traces rays supplied from the host; the device holders reserve three values per ray for
        /// positions and normals and one for fluxes. The arrays are converted to FloatType here in
        /// every case. When reusePreviousRays is true they are not uploaded, and the rays already
        /// on the device are traced again.
        /// </summary>
        public override long SimulatePortion(double[] positions, double[] normals, double[] fluxes, int[] waveids, bool reusePreviousRays, int[] globalWorkSize, int[] localWorkSize)
        {
            FloatType[] _positions = adapter.GetFloatTypeArray(positions);
            FloatType[] _normals = adapter.GetFloatTypeArray(normals);
            FloatType[] _fluxes = adapter.GetFloatTypeArray(fluxes);
            //
            return SimulationRayTracing.SimulatePortion(_positions, _normals, _fluxes, waveids, reusePreviousRays,
                globalWorkSize, localWorkSize, RngData, SceneBuffers, SimulationParameters, PixelDetectorBuffers);
        }
        /// <summary>
        /// Returns the preferred work-group size multiple that the TraceRay kernel object reports.
        /// </summary>
        public long GetRayTracerKernel_PrefferedWorkGroupSize()
        {
            return SimulationRayTracing.GetRayTracerKernel_PrefferedWorkGroupSize();
        }
        /// <summary>
        /// This count matches the 131072-ray capacity of the host-ray holders in
        /// CSimulationRayTracing and of the ray buffer in CStepBasedSimulation.
        /// </summary>
        public override int GetPortionSizeRaysFromCPU()
        {
            return 131072;
        }
        /// <summary>
        /// Changes only the host copy. The value reaches the device at the next WriteToDevice,
        /// which each simulation launcher calls just before its launch.
        /// </summary>
        public override void SetSimulationParamInt(SimulationParametersInt index, int value)
        {
            SimulationParameters.SetParamInt(index, value);
        }
        /// <summary>
        /// The double is converted to FloatType by the adapter and stored in the host float block.
        /// It is uploaded together with the integer block on the next launch.
        /// </summary>
        public override void SetSimulationParamFloat(SimulationParametersFloat index, double value)
        {
            FloatType val = adapter.GetFloatType(value);
            SimulationParameters.SetParamFloat(index, val);
        }
        /// <summary>
        /// Serializes both generation values and uploads them. SetGenerationParam only changes the
        /// host array, so this call is needed before the device sees a new value.
        /// </summary>
        public override void WriteGenerationParametersToDevice()
        {
            GenerationParameters.WriteToDevice();
        }
        public override void SetGenerationParam(GenerationParamId index, double value)
        {
            FloatType val = adapter.GetFloatType(value);
            GenerationParameters.SetParam(index, val);
        }
        /// <summary>
        /// Each Pixel_ kernel wrapper launches width × height work items, for example 640 × 480
        /// gives 307200. The kernel reads the detector data buffer and writes the image byte
        /// buffer, bound together with the current normalize parameters.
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
        public override void Pixel_SpectralData(int detectorId, int width, int height)
        {
            PixelDetectorProcessing.ExecuteKernel_SpectralData(detectorId, width, height, SceneBuffers, PixelDetectorBuffers);
        }
        /// <summary>
        /// The kernel that runs depends on the MaxValueMethod last stored through
        /// Pixel_SetParam_MaxValueMethod.
        /// </summary>
        public override void Pixel_AdjustDetectorData(int detectorId, int width, int height)
        {
            PixelDetectorProcessing.AdjustDetectorData(detectorId, width, height, PixelDetectorBuffers);
        }
        /// <summary>
        /// Stored only on the host; neither this setter nor the scale-value setter writes to the
        /// device. Pixel_GetParam_ScaleValue returns the stored value converted back to double.
        /// </summary>
        public override void Pixel_SetParam_HardcodedMaxValue(double value)
        {
            FloatType val = adapter.GetFloatType(value);
            PixelDetectorProcessing.SetParamHardcodedMaxValue(val);
        }
        public override void Pixel_SetParam_ScaleValue(double value)
        {
            FloatType val = adapter.GetFloatType(value);
            PixelDetectorProcessing.SetParamScaleValue(val);
        }
        public override void Pixel_SetParam_MaxValueMethod(MaxValueMethod value)
        {
            PixelDetectorProcessing.SetParamMaxValueMethod(value);
        }
        public override double Pixel_GetParam_ScaleValue()
        {
            FloatType val = PixelDetectorProcessing.GetParamScaleValue();
            return adapter.GetDouble(val);
        }
        public override MaxValueMethod Pixel_GetParam_MaxValueMethod()
        {
            return PixelDetectorProcessing.GetParamMaxValueMethod();
        }
        /// <summary>
        /// Uploads all five normalize values at once. Pixel_SetNormalizeParam only changes the host
        /// array, so this call must follow the setters before running a Pixel_ kernel.
        /// </summary>
        public override void Pixel_WriteNormalizeParametersToDevice()
        {
            PixelDetectorProcessing.WriteNormalizeParamsToDevice();
        }
        public override void Pixel_SetNormalizeParam(NormalizeParamId index, double value)
        {
            FloatType val = adapter.GetFloatType(value);
            PixelDetectorProcessing.SetNormalizeParam(index, val);
        }
        /// <summary>
        /// Zeros every detector's data on the device by uploading a zero-filled holder. The host
        /// element array keeps its old values until the next read.
        /// </summary>
        public override void Pixel_ClearDetectorData()
        {
            PixelDetectorBuffers.ClearDetectorData();
        }
        /// <summary>
        /// Must come before Pixel_GetDetectorData and the single-detector and raw getters, because
        /// they all read the host copy and only this call refreshes it.
        /// </summary>
        public override void Pixel_ReadDetectorDataFromDevice()
        {
            PixelDetectorBuffers.ReadDetectorData();
        }
        public override double[] Pixel_GetDetectorData()
        {
            FloatType[] detectorData = PixelDetectorBuffers.GetDetectorData();
            return adapter.GetDoubleArray(detectorData);
        }
        /// <summary>
        /// Number of FloatType values per pixel, which is nine. Used with Pixel_GetDetectorOffset,
        /// pixel p of detector d starts at element (offset(d) + p) × 9 in the flat array returned
        /// by Pixel_GetDetectorData.
        /// </summary>
        public override int Pixel_GetPixelSize()
        {
            return PixelDetectorBuffers.GetPixelSize();
        }
        /// <summary>
        /// Reads the image bytes from the device itself. It therefore reflects the last Pixel_
        /// image kernel without a separate read call.
        /// </summary>
        public override Bitmap Pixel_GetDetectorImage(int detectorToUse)
        {
            return PixelDetectorBuffers.GetDetectorImage(detectorToUse);
        }
        /// <summary>
        /// Returns only the first stored value of each pixel, the flux, for one detector.
        /// </summary>
        public override double[] Pixel_GetSingleDetectorData(int detectorToUse)
        {
            FloatType[] _data = PixelDetectorBuffers.GetSingleDetectorData(detectorToUse);
            return adapter.GetDoubleArray(_data);
        }
        /// <summary>
        /// Buffers whose size does not change keep their current contents. Buffers that are
        /// recreated start at zero.
        /// </summary>
        public override void Pixel_ReInitializeDetectorBuffers(int nDetectors, int[] widthArray, int[] heightArray)
        {
            PixelDetectorBuffers.ReInitialization(nDetectors, widthArray, heightArray);
        }
        public override int Pixel_GetDetectorOffset(int detectorId)
        {
            return PixelDetectorBuffers.GetDetectorOffset(detectorId);
        }

        /// <summary>
        /// The raw getters return arrays indexed [column, row], built from the host copy of the
        /// detector data.
        /// </summary>
        public override double[,] Pixel_GetRawFluxData(int detectorId)
        {
            FloatType[,] data = PixelDetectorBuffers.GetRawFluxData(detectorId);
            return adapter.Get2dDoubleArray(data);
        }
        public override double[,] Pixel_GetRawHitsData(int detectorId)
        {
            FloatType[,] data = PixelDetectorBuffers.GetRawHitsData(detectorId);
            return adapter.Get2dDoubleArray(data);
        }
        /// <summary>
        /// Builds one array per channel, 0 to 2, which read values 1, 2 and 3 inside each pixel.
        /// </summary>
        public override double[][,] Pixel_GetRawColorData(int detectorId)
        {
            return new int[] { 0, 1, 2 }.Select(channel => adapter.Get2dDoubleArray(PixelDetectorBuffers.GetRawColorData(detectorId, channel))).ToArray();
        }
        /// <summary>
        /// Components 0 to 2 become channels 5 to 7 in GetRawColorData and so read values 6, 7 and
        /// 8 inside each pixel.
        /// </summary>
        public override double[][,] Pixel_GetRawStokesData(int detectorId)
        {
            return new int[] { 0, 1, 2 }.Select(component => adapter.Get2dDoubleArray(PixelDetectorBuffers.GetRawStokesData(detectorId, component))).ToArray();
        }
        public override double[,] Pixel_GetRawLumensData(int detectorId)
        {
            FloatType[,] data = PixelDetectorBuffers.GetRawLumensData(detectorId);
            return adapter.Get2dDoubleArray(data);
        }
        public override float[] GaussianBlur(Bitmap srcBmp)
        {
            return ImageProcessing.GaussianBlur(srcBmp);
        }
        /// <summary>
        /// Runs CheckDataTypesSize as a single work item on a 26-int array whose element 0 is
        /// preset to that length. It then compares elements 1 to 25 with hostTypes, which must
        /// therefore have at least 26 entries. All mismatches are collected before throwing, and
        /// the message names each entry through EOclDataTypes along with the FloatType in use.
        /// </summary>
        public override void TestDataTypes(int[] hostTypes)
        {
            int[] kernelTypes = new int[26];
            kernelTypes[0] = 26;

            CUDACalc.Program.Kernel kernelTestTypes = new CUDACalc.Program.Kernel("CheckDataTypesSize");
            CUDACalc.Program.Variable varKernelTypes = new CUDACalc.Program.Variable(kernelTypes);
            kernelTestTypes.Execute(new CUDACalc.Program.MemoryObject[] { varKernelTypes }, new int[] { 1 });
            varKernelTypes.ReadFromDeviceTo(kernelTypes);

            List<string> mismatches = new List<string>();
            for (int i = 1; i < 26; i++)
            {
                if (kernelTypes[i] != hostTypes[i])
                {
                    mismatches.Add($"{(EOclDataTypes)i}: kernel={kernelTypes[i]} host={hostTypes[i]}");
                }
            }

            if (mismatches.Count > 0)
            {
                throw new Exception($"TestDataTypes mismatch ({typeof(FloatType)}): " + string.Join("; ", mismatches));
            }
        }
        /// <summary>
        /// Uses the same scheme as TestDataTypes, with the CheckFieldOffsets kernel and a 94-int
        /// array, comparing entries 1 to 93 with hostOffsets. On any mismatch it throws an
        /// Exception with no message. Per-entry lines are printed only when writeToConsole is set
        /// to true.
        /// </summary>
        public override void TestDataOffsets(int[] hostOffsets)
        {
            int[] kernelOffsets = new int[94];
            kernelOffsets[0] = 94;

            CUDACalc.Program.Kernel kernelCheckOffsets = new CUDACalc.Program.Kernel("CheckFieldOffsets");
            CUDACalc.Program.Variable varKernelOffsets = new CUDACalc.Program.Variable(kernelOffsets);
            kernelCheckOffsets.Execute(new CUDACalc.Program.MemoryObject[] { varKernelOffsets }, new int[] { 1 });
            varKernelOffsets.ReadFromDeviceTo(kernelOffsets);

            bool throwException = false;
            bool writeToConsole = false;
            if (writeToConsole)
            {
                Console.WriteLine();
                string typeName = typeof(FloatType).ToString();
                Console.WriteLine("TestDataTypes(): {0}", typeName);
            }

            for (int i = 1; i < 94; ++i)
            {
                if (writeToConsole)
                {
                    Console.WriteLine($"kernel: {kernelOffsets[i]}\t host: {hostOffsets[i]}\t{(kernelOffsets[i] == hostOffsets[i]).ToString()}\t{((EOclFieldOffsets)i).ToString()}");
                }
                if (kernelOffsets[i] != hostOffsets[i])
                {
                    throwException = true;
                }
            }

            if (throwException)
            {
                throw new Exception();
            }
        }
        /// <summary>
        /// Fills the step-based device ray buffer with at most 131072 rays, using the current
        /// scene, spectrum and RNG state. SimulateSingleStep then advances those rays.
        /// </summary>
        public override void GenerateRays(int numRaysToSimulate, int gridCols, int gridRows, long gridOffset, int spectrumId)
        {
            StepBasedSimulation.GenerateRays(numRaysToSimulate, gridCols, gridRows, gridOffset, spectrumId, RngData, SceneBuffers, 
                SimulationParameters);
        }
        /// <summary>
        /// Advances raysCount rays by one step with one work item per ray. The scene and detector
        /// buffers are bound to the kernel.
        /// </summary>
        public override void SimulateSingleStep(int raysCount)
        {
            StepBasedSimulation.SimulateSingleStep(raysCount, RngData, SceneBuffers, SimulationParameters, PixelDetectorBuffers);
        }
        /// <summary>
        /// Downloads the whole 131072-entry device ray buffer, not only the rays generated last,
        /// and converts it to oclRay through the adapter.
        /// </summary>
        public override oclRay[] GetRays()
        {
            RayType[] _rays = StepBasedSimulation.GetRays();
            return adapter.GetDoubleRayArray(_rays);
        }
        /// <summary>
        /// Converts the rays to RayType and uploads them into the step-based ray buffer, whose
        /// device variable was created for 131072 rays.
        /// </summary>
        public override void SetRays(oclRay[] rays)
        {
            RayType[] _rays = adapter.GetRayTypeArray(rays);
            StepBasedSimulation.SetRays(_rays);
        }
        /// <summary>
        /// Converts all inputs to FloatType, runs the propagation kernel, and replaces newDirection
        /// and newFlux with new double arrays converted from the results. The status array is
        /// filled in place by the experiment helper. The printed time includes the conversions in
        /// both directions as well as the kernel call.
        /// </summary>
        public override void PropagateRays(double[] hitPoint, double[] normal, double[] oldDirection, double[] oldFlux,
            ref double[] newDirection, ref double[] newFlux, double[] randoms, int[] paramsInt, float[] paramsFloat, ref int[] status)
        {
            System.Diagnostics.Stopwatch outerStopwatch = new System.Diagnostics.Stopwatch();
            outerStopwatch.Start();

            FloatType[] _hitPoint = adapter.GetFloatTypeArray(hitPoint);
            FloatType[] _normal = adapter.GetFloatTypeArray(normal);
            FloatType[] _oldDirection = adapter.GetFloatTypeArray(oldDirection);
            FloatType[] _oldFlux = adapter.GetFloatTypeArray(oldFlux);
            FloatType[] _newDirection = adapter.GetFloatTypeArray(newDirection);
            FloatType[] _newFlux = adapter.GetFloatTypeArray(newFlux);
            FloatType[] _randoms = adapter.GetFloatTypeArray(randoms);
            Experiments.PropagateRays(_hitPoint, _normal, _oldDirection, _oldFlux, ref _newDirection, ref _newFlux,
                _randoms, paramsInt, paramsFloat, ref status);
            newDirection = adapter.GetDoubleArray(_newDirection);
            newFlux = adapter.GetDoubleArray(_newFlux);

            outerStopwatch.Stop();
            Console.WriteLine($"outer1 for {oldFlux.Length} rays: {outerStopwatch.ElapsedMilliseconds} ms");
        }
        /// <summary>
        /// Passes the double arrays straight to the experiment helper without any adapter
        /// conversion. The printed time covers only that call.
        /// </summary>
        public override void PropagateRays_PureDouble(double[] hitPoint, double[] normal, double[] oldDirection, double[] oldFlux, ref double[] newDirection, ref double[] newFlux, double[] randoms, int[] paramsInt, float[] paramsFloat, ref int[] status)
        {
            System.Diagnostics.Stopwatch outerStopwatch = new System.Diagnostics.Stopwatch();
            outerStopwatch.Start();
            Experiments.PropagateRays_PureDouble(hitPoint, normal, oldDirection, oldFlux, ref newDirection, ref newFlux, randoms, paramsInt, paramsFloat, ref status);
            outerStopwatch.Stop();
            Console.WriteLine($"outer1 for {oldFlux.Length} rays: {outerStopwatch.ElapsedMilliseconds} ms");
        }
        #endregion

        #region Private initialization methods
        /// <summary>
        /// The order matters. CUDA is initialized and the source compiled before any helper creates
        /// a kernel by name or a device variable. The RNG state is initialized once before the
        /// step-based and experiment helpers are set up.
        /// </summary>
        private void Initialization(string configuration)
        {
            CUDACalc.InitCUDA();
            CompileCUDASources(configuration);
            PixelDetectorBuffers = new CPixelDetectorBuffers();

            RngData.Initialization();
            SimulationRayTracing.Initialization(sizeOfFloatType);
            SimulationParameters.Initialization();
            GenerationParameters.Initialization();
            PixelDetectorProcessing.Initialization();
            ImageProcessing.Initialization();

            RngData.InitializeRNG();
            StepBasedSimulation.Initialization();
            Experiments.Initialization();
        }
        /// <summary>
        /// Chooses the kernel source by the byte size of FloatType: 8 selects the double source and
        /// 4 the float source. Any other size throws before anything is compiled.
        /// </summary>
        private void CompileCUDASources(string configuration)
        {
            int floatSize = Marshal.SizeOf(typeof(FloatType));

            string source = "";
            if (floatSize == 8)
            {
                source = HoneyBadger.SourcesCUDA.sourcesDouble;
            }
            else if (floatSize == 4)
            {
                source = HoneyBadger.SourcesCUDA.sourcesFloat;
            }
            else 
            {
                throw new Exception("Bad float size.");
            }

            // The configuration text goes in front of the source, so anything it contains is
            // compiled ahead of the kernel code.
            source = configuration + source;

            List<string> log = new List<string>();
            // On failure, the collected compiler log lines are joined one per line and written to
            // the debug log. The original exception is then rethrown unchanged by throw;.
            try
            {
                CUDACalc.Program.Compile(source, out log);
            }
            catch
            {
                StringBuilder sb = new StringBuilder();
                foreach (string s in log)
                {
                    sb.AppendLine(s);
                }
                CxLogger.Instance.DebugMessage("InfrastructureTemplateCUDA: Compilation failed!");
                CxLogger.Instance.DebugMessage(sb.ToString());
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Keeps a device variable in step with a host byte array. On the first call, or when the
        /// length changes (for example 1024 to 2048), a new device variable is created from the
        /// buffer. An equal length overwrites the existing variable, so getters keep returning the
        /// same object. In every branch the holder ends up referencing the caller's array itself.
        /// </summary>
        private static void BufferAllocateOrCopy(ref CUDACalc.Program.Variable clvar, ref byte[] holder, byte[] buffer)
        {
            if (holder == null)
            {
                holder = buffer;
                clvar = new CUDACalc.Program.Variable(holder);
            }
            else
            {
                if (holder.Length == buffer.Length)
                {
                    holder = buffer;
                    clvar.WriteToDevice(holder);
                }
                else
                {
                    holder = buffer;
                    clvar = new CUDACalc.Program.Variable(holder);
                }
            }
        }
        /// <summary>
        /// Ensures a byte holder of newSize and a device variable created from it. When the size
        /// already matches, both are left with their current contents.
        /// </summary>
        private static void BufferReAllocate(ref CUDACalc.Program.Variable clvar, ref byte[] holder, int newSize)
        {
            if (holder == null)
            {
                holder = new byte[newSize];
                clvar = new CUDACalc.Program.Variable(holder);
            }
            else
            {
                if (holder.Length != newSize)
                {
                    holder = new byte[newSize];
                    clvar = new CUDACalc.Program.Variable(holder);
                }
            }
        }
        /// <summary>
        /// The int-array form of the same rule. The detector offsets use it.
        /// </summary>
        private static void BufferReAllocate(ref CUDACalc.Program.Variable clvar, ref int[] holder, int newSize)
        {
            if (holder == null)
            {
                holder = new int[newSize];
                clvar = new CUDACalc.Program.Variable(holder);
            }
            else
            {
                if (holder.Length != newSize)
                {
                    holder = new int[newSize];
                    clvar = new CUDACalc.Program.Variable(holder);
                }
            }
        }
        /// <summary>
        /// Tracks an element array together with its serialized byte holder, and checks the size
        /// against the element count of data. A new size recreates data with default values,
        /// serializes it into a holder of Utils.GetSize bytes and creates the device variable from
        /// that holder. When holder is null this happens regardless of what data holds.
        /// </summary>
        private static void BufferReAllocate<T>(ref CUDACalc.Program.Variable clvar, ref byte[] holder, ref T[] data, int newSize)
        {
            if (holder == null)
            {
                data = new T[newSize];
                holder = new byte[Utils.GetSize(data)];
                Utils.Serialize(data, ref holder);
                clvar = new CUDACalc.Program.Variable(holder);
            }
            else
            {
                if (data.Length != newSize)
                {
                    data = new T[newSize];
                    holder = new byte[Utils.GetSize(data)];
                    Utils.Serialize(data, ref holder);
                    clvar = new CUDACalc.Program.Variable(holder);
                }
            }
        }

        #region Buffer Classes
        /// <summary>
        /// Owns the eleven scene byte arrays and their device variables. Launchers fetch the
        /// variables through the getters on every call instead of keeping them, because SetScene
        /// replaces a variable whenever its buffer size changes.
        /// </summary>
        class CSceneBuffers
        {
            byte[] parametersHolder;
            byte[] mediaHolder;
            byte[] objectsHolder;
            byte[] boundsHolder;
            byte[] detectorsHolder;
            byte[] lightsHolder;
            byte[] spectumsHolder;
            byte[] wavesHolder;
            byte[] refractiveIndicesHolder;
            byte[] iesLookupHolder;
            byte[] lightImagesHolder;

            CUDACalc.Program.Variable CLParameters;
            CUDACalc.Program.Variable CLMedia;
            CUDACalc.Program.Variable CLObjects;
            CUDACalc.Program.Variable CLBounds;
            CUDACalc.Program.Variable CLDetectors;
            CUDACalc.Program.Variable CLLights;
            CUDACalc.Program.Variable CLSpectrums;
            CUDACalc.Program.Variable CLWaves;
            CUDACalc.Program.Variable CLRefractiveIndices;
            CUDACalc.Program.Variable CLIESLookup;
            CUDACalc.Program.Variable CLLightImages;

            /// <summary>
            /// Applies BufferAllocateOrCopy to each of the eleven holder and variable pairs in a
            /// fixed order. An exception partway through leaves the earlier pairs already updated.
            /// </summary>
            void AllocateOrCopyAllBuffers(
                byte[] parametersBuffer,
                byte[] mediaBuffer,
                byte[] objectsBuffer,
                byte[] boundsBuffer,
                byte[] detectorsBuffer,
                byte[] lightsBuffer,
                byte[] spectrumsBuffer,
                byte[] wavesBuffer,
                byte[] refractiveIndicesBuffer,
                byte[] iesLookupBuffer,
                byte[] lightImagesBuffer)
            {
                BufferAllocateOrCopy(ref CLParameters, ref parametersHolder, parametersBuffer);
                BufferAllocateOrCopy(ref CLMedia, ref mediaHolder, mediaBuffer);
                BufferAllocateOrCopy(ref CLObjects, ref objectsHolder, objectsBuffer);
                BufferAllocateOrCopy(ref CLBounds, ref boundsHolder, boundsBuffer);
                BufferAllocateOrCopy(ref CLDetectors, ref detectorsHolder, detectorsBuffer);
                BufferAllocateOrCopy(ref CLLights, ref lightsHolder, lightsBuffer);
                BufferAllocateOrCopy(ref CLSpectrums, ref spectumsHolder, spectrumsBuffer);
                BufferAllocateOrCopy(ref CLWaves, ref wavesHolder, wavesBuffer);
                BufferAllocateOrCopy(ref CLRefractiveIndices, ref refractiveIndicesHolder, refractiveIndicesBuffer);
                BufferAllocateOrCopy(ref CLIESLookup, ref iesLookupHolder, iesLookupBuffer);
                BufferAllocateOrCopy(ref CLLightImages, ref lightImagesHolder, lightImagesBuffer);
            }
            public void SetScene(
                byte[] parametersBuffer,
                byte[] mediaBuffer,
                byte[] objectsBuffer,
                byte[] boundsBuffer,
                byte[] detectorsBuffer,
                byte[] lightsBuffer,
                byte[] spectrumsBuffer,
                byte[] wavesBuffer,
                byte[] refractiveIndicesBuffer,
                byte[] iesLookupBuffer,
                byte[] lightImagesBuffer)
            {
                AllocateOrCopyAllBuffers(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer, lightsBuffer,
                    spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer, lightImagesBuffer);

            }
            public void ApplyUpdatedScene(
                byte[] parametersBuffer,
                byte[] mediaBuffer,
                byte[] objectsBuffer,
                byte[] boundsBuffer,
                byte[] detectorsBuffer,
                byte[] lightsBuffer,
                byte[] spectrumsBuffer,
                byte[] wavesBuffer,
                byte[] refractiveIndicesBuffer,
                byte[] iesLookupBuffer,
                byte[] lightImagesBuffer)
            {
                if (parametersHolder.Length != parametersBuffer.Length ||
                    mediaHolder.Length != mediaBuffer.Length ||
                    objectsHolder.Length != objectsBuffer.Length ||
                    boundsHolder.Length != boundsBuffer.Length ||
                    detectorsHolder.Length != detectorsBuffer.Length ||
                    lightsHolder.Length != lightsBuffer.Length ||
                    spectumsHolder.Length != spectrumsBuffer.Length ||
                    wavesHolder.Length != wavesBuffer.Length ||
                    refractiveIndicesHolder.Length != refractiveIndicesBuffer.Length ||
                    iesLookupHolder.Length != iesLookupBuffer.Length ||
                    lightImagesHolder.Length != lightImagesBuffer.Length)
                {
                    throw new Exception("Scene size is different!");
                }
                AllocateOrCopyAllBuffers(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer, lightsBuffer,
                    spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer, lightImagesBuffer);
            }

            /// <summary>
            /// Each getter returns the current device variable, or null before the first SetScene.
            /// </summary>
            public CUDACalc.Program.Variable GetParametersBuffer()
            {
                return CLParameters;
            }
            public CUDACalc.Program.Variable GetMediaBuffer()
            {
                return CLMedia;
            }
            public CUDACalc.Program.Variable GetPhysicalObjectsBuffer()
            {
                return CLObjects;
            }
            public CUDACalc.Program.Variable GetBoundsBuffer()
            {
                return CLBounds;
            }
            public CUDACalc.Program.Variable GetDetectorsBuffer()
            {
                return CLDetectors;
            }
            public CUDACalc.Program.Variable GetLightSourcesBuffer()
            {
                return CLLights;
            }
            public CUDACalc.Program.Variable GetSpectrumsBuffer()
            {
                return CLSpectrums;
            }
            public CUDACalc.Program.Variable GetWavesBuffer()
            {
                return CLWaves;
            }
            public CUDACalc.Program.Variable GetRefractiveIndicesBuffer()
            {
                return CLRefractiveIndices;
            }
            public CUDACalc.Program.Variable GetIESLookupBuffer()
            {
                return CLIESLookup;
            }
            public CUDACalc.Program.Variable GetLightImagesBuffer()
            {
                return CLLightImages;
            }
        }
        /// <summary>
        /// Holds the RNG state used by the tracing and generation kernels in one device variable
        /// that is created once. KInitializeRNG fills it when called.
        /// </summary>
        class CRngData
        {
            CUDACalc.Program.Kernel kernelInitializeRNG;
            CUDACalc.Program.Variable CLRNGData;
            uint[] rngDataHolder;

            public void Initialization()
            {
                kernelInitializeRNG = new CUDACalc.Program.Kernel("KInitializeRNG");

                // The buffer holds 2 × 1048576 uints, twice the 1048576 work items that
                // InitializeRNG launches.
                rngDataHolder = new uint[2 * 1048576];
                CLRNGData = new CUDACalc.Program.Variable(rngDataHolder);
            }
            public void InitializeRNG()
            {
                kernelInitializeRNG.Execute(new CUDACalc.Program.MemoryObject[] { CLRNGData }, new int[] { 1048576 });
            }
            public CUDACalc.Program.Variable GetRngDataBuffer()
            {
                return CLRNGData;
            }
        }
        /// <summary>
        /// Launches the two tracing kernels: TraceRay for rays generated on the device and
        /// TracePreGeneratedRay for rays uploaded from the host. The four host-ray device variables
        /// are allocated once and reused, so uploaded rays stay on the device between calls.
        /// </summary>
        class CSimulationRayTracing
        {
            CUDACalc.Program.Kernel KTraceRay;

            CUDACalc.Program.Kernel KTracePreGeneratedRay;

            CUDACalc.Program.Variable CLPositions;
            CUDACalc.Program.Variable CLNormals;
            CUDACalc.Program.Variable CLFluxes;
            CUDACalc.Program.Variable CLWaveids;

            byte[] positionsHolder;
            byte[] normalsHolder;
            byte[] fluxesHolder;
            int[] waveidsHolder;

            public void Initialization(int sizeOfFloatType)
            {
                KTraceRay = new CUDACalc.Program.Kernel("TraceRay");
                Console.WriteLine(KTraceRay.ToString());

                KTracePreGeneratedRay = new CUDACalc.Program.Kernel("TracePreGeneratedRay");

                // Sized for 131072 rays: three FloatType values per position and per normal, one
                // per flux and one int per wave id. With an 8-byte type, for example, positions
                // take 8 × 3 × 131072 = 3145728 bytes.
                positionsHolder = new byte[sizeOfFloatType * 3 * 131072];
                normalsHolder = new byte[sizeOfFloatType * 3 * 131072];
                fluxesHolder = new byte[sizeOfFloatType * 131072];
                waveidsHolder = new int[131072];

                CLPositions = new CUDACalc.Program.Variable(positionsHolder);
                CLNormals = new CUDACalc.Program.Variable(normalsHolder);
                CLFluxes = new CUDACalc.Program.Variable(fluxesHolder);
                CLWaveids = new CUDACalc.Program.Variable(waveidsHolder);
            }
            public long SimulatePortion(
                int[] globalWorkSize,
                int[] localWorkSize,
                int raysPerKernel,
                int gridCols,
                int gridRows,
                long gridOffset,
                CRngData rngData,
                CSceneBuffers sceneBuffers,
                CSimulationParameters simulationParameters,
                CPixelDetectorBuffers detectorBuffers)
            {
                CUDACalc.Program.Variable CLRngData = rngData.GetRngDataBuffer();
                CUDACalc.Program.Variable CLParameters = sceneBuffers.GetParametersBuffer();
                CUDACalc.Program.Variable CLMedia = sceneBuffers.GetMediaBuffer();
                CUDACalc.Program.Variable CLObjects = sceneBuffers.GetPhysicalObjectsBuffer();
                CUDACalc.Program.Variable CLBounds = sceneBuffers.GetBoundsBuffer();
                CUDACalc.Program.Variable CLDetectors = sceneBuffers.GetDetectorsBuffer();
                CUDACalc.Program.Variable CLSpectrums = sceneBuffers.GetSpectrumsBuffer();
                CUDACalc.Program.Variable CLWaves = sceneBuffers.GetWavesBuffer();
                CUDACalc.Program.Variable CLRefractiveIndices = sceneBuffers.GetRefractiveIndicesBuffer();
                CUDACalc.Program.Variable CLIESLookup = sceneBuffers.GetIESLookupBuffer();
                CUDACalc.Program.Variable CLLightImages = sceneBuffers.GetLightImagesBuffer();

                CUDACalc.Program.Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                CUDACalc.Program.Variable CLDetectorDataOffsets = detectorBuffers.GetDetectorDataOffsetsBuffer();

                CUDACalc.Program.Variable CLSimParamsInt = simulationParameters.GetSimParamsIntBuffer();
                CUDACalc.Program.Variable CLSimParamsFloat = simulationParameters.GetSimParamsFloatBuffer();

                simulationParameters.SetParamInt(SimulationParametersInt.RaysPerKernel, raysPerKernel);
                simulationParameters.SetParamInt(SimulationParametersInt.GridNumColumns, gridCols);
                simulationParameters.SetParamInt(SimulationParametersInt.GridNumRows, gridRows);
                // The 64-bit offset is passed to the device as two ints: the low 32 bits,
                // reinterpreted as signed, and the high 32 bits. For example, 4294967301 (2^32 +
                // 5) gives low 5 and high 1, and 4294967295 gives low -1 and high 0.
                int gridOffset_LowPart = (int)(gridOffset & 0xFFFFFFFFL);
                int gridOffset_HighPart = (int)(gridOffset >> 32);
                simulationParameters.SetParamInt(SimulationParametersInt.GridOffset_LowPart, gridOffset_LowPart);
                simulationParameters.SetParamInt(SimulationParametersInt.GridOffset_HighPart, gridOffset_HighPart);

                // Uploads every host parameter, including values callers set earlier, immediately
                // before the launch.
                simulationParameters.WriteToDevice();
                // The stopwatch is a field shared by both SimulatePortion overloads and is reset
                // to zero on each call.
                watch.Reset();

                watch.Start();
                // The argument order must match the TraceRay kernel's parameter list. The global
                // and local work-size arrays are passed through exactly as given.
                KTraceRay.Execute(new CUDACalc.Program.MemoryObject[]
                {
                    CLRngData,
                    CLParameters, CLMedia, CLObjects, CLBounds, CLDetectors, CLSpectrums, CLWaves, CLRefractiveIndices, CLIESLookup, CLLightImages,
                    CLDetectorData, CLDetectorDataOffsets, CLSimParamsInt, CLSimParamsFloat
                }, globalWorkSize, localWorkSize);
                // Reading the int block back makes the host copy match what the kernel left in the
                // device buffer. This readback falls inside the timed span.
                simulationParameters.ReadFromDevice();
                watch.Stop();

                long milisec = watch.ElapsedMilliseconds;
                return milisec;
            }
            public long SimulatePortion(
                FloatType[] positions,
                FloatType[] normals,
                FloatType[] fluxes,
                int[] waveids,
                bool reusePreviousRays,
                int[] globalWorkSize,
                int[] localWorkSize,
                CRngData rngData,
                CSceneBuffers sceneBuffers,
                CSimulationParameters simulationParameters,
                CPixelDetectorBuffers detectorBuffers)
            {
                CUDACalc.Program.Variable CLRngData = rngData.GetRngDataBuffer();
                CUDACalc.Program.Variable CLParameters = sceneBuffers.GetParametersBuffer();
                CUDACalc.Program.Variable CLMedia = sceneBuffers.GetMediaBuffer();
                CUDACalc.Program.Variable CLObjects = sceneBuffers.GetPhysicalObjectsBuffer();
                CUDACalc.Program.Variable CLBounds = sceneBuffers.GetBoundsBuffer();
                CUDACalc.Program.Variable CLDetectors = sceneBuffers.GetDetectorsBuffer();
                CUDACalc.Program.Variable CLSpectrums = sceneBuffers.GetSpectrumsBuffer();
                CUDACalc.Program.Variable CLWaves = sceneBuffers.GetWavesBuffer();
                CUDACalc.Program.Variable CLRefractiveIndices = sceneBuffers.GetRefractiveIndicesBuffer();

                CUDACalc.Program.Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                CUDACalc.Program.Variable CLDetectorDataOffsets = detectorBuffers.GetDetectorDataOffsetsBuffer();

                CUDACalc.Program.Variable CLSimParamsInt = simulationParameters.GetSimParamsIntBuffer();
                CUDACalc.Program.Variable CLSimParamsFloat = simulationParameters.GetSimParamsFloatBuffer();

                // Skipping the upload leaves the earlier positions, normals, fluxes and wave ids
                // on the device, so the kernel traces them again.
                if (!reusePreviousRays)
                {
                    Utils.Serialize(positions, ref positionsHolder);
                    Utils.Serialize(normals, ref normalsHolder);
                    Utils.Serialize(fluxes, ref fluxesHolder);
                    // Copies only waveids.Length entries and throws if there are more than 131072.
                    // Entries past that length keep their older values.
                    Array.Copy(waveids, waveidsHolder, waveids.Length);

                    CLPositions.WriteToDevice(positionsHolder);
                    CLNormals.WriteToDevice(normalsHolder);
                    CLFluxes.WriteToDevice(fluxesHolder);
                    CLWaveids.WriteToDevice(waveidsHolder);
                }

                simulationParameters.WriteToDevice();

                watch.Reset();

                watch.Start();
                // The four ray buffers come first in this kernel's argument list. Unlike TraceRay,
                // no IES lookup or light image buffers are bound.
                KTracePreGeneratedRay.Execute(new CUDACalc.Program.MemoryObject[] {
                    CLPositions, CLNormals, CLFluxes, CLWaveids,
                    CLRngData,
                    CLParameters, CLMedia, CLObjects, CLBounds, CLDetectors, CLSpectrums, CLWaves, CLRefractiveIndices,
                    CLDetectorData, CLDetectorDataOffsets, CLSimParamsInt, CLSimParamsFloat
                }, globalWorkSize, localWorkSize);
                simulationParameters.ReadFromDevice();
                watch.Stop();

                long milisec = watch.ElapsedMilliseconds;
                return milisec;
            }
            public long GetRayTracerKernel_PrefferedWorkGroupSize()
            {
                return KTraceRay.PreferredWorkGroupSizeMultiple;
            }
            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
        }
        /// <summary>
        /// Host copies of 20 int and 17 FloatType simulation parameters, each block with its own
        /// device variable. Ints upload directly, while FloatType values go through a serialized
        /// byte holder. WriteToDevice uploads both blocks, but ReadFromDevice reads only the ints
        /// back, so the host float values are never overwritten from the device.
        /// </summary>
        class CSimulationParameters
        {
            int[] simParamsInt;
            FloatType[] simParamsFloat;

            byte[] simParamsFloatHolder;

            CUDACalc.Program.Variable CLSimParamsInt;
            CUDACalc.Program.Variable CLSimParamsFloat;

            public void Initialization()
            {
                simParamsInt = new int[20];
                simParamsFloat = new FloatType[17];

                simParamsFloatHolder = new byte[Utils.GetSize(simParamsFloat)];
                Utils.Serialize(simParamsFloat, ref simParamsFloatHolder);

                CLSimParamsInt = new CUDACalc.Program.Variable(simParamsInt);
                CLSimParamsFloat = new CUDACalc.Program.Variable(simParamsFloatHolder);
            }
            public void WriteToDevice()
            {
                Utils.Serialize(simParamsFloat, ref simParamsFloatHolder);

                CLSimParamsInt.WriteToDevice(simParamsInt);
                CLSimParamsFloat.WriteToDevice(simParamsFloatHolder);
            }
            public void ReadFromDevice()
            {
                CLSimParamsInt.ReadFromDeviceTo(simParamsInt);
            }
            /// <summary>
            /// Indexes by the enum's numeric value. A value outside 0 to 19 throws
            /// IndexOutOfRangeException; the float setter has the range 0 to 16.
            /// </summary>
            public void SetParamInt(SimulationParametersInt index, int value)
            {
                simParamsInt[(int)index] = value;
            }
            public void SetParamFloat(SimulationParametersFloat index, FloatType value)
            {
                simParamsFloat[(int)index] = value;
            }
            public CUDACalc.Program.Variable GetSimParamsIntBuffer()
            {
                return CLSimParamsInt;
            }
            public CUDACalc.Program.Variable GetSimParamsFloatBuffer()
            {
                return CLSimParamsFloat;
            }
        }
        /// <summary>
        /// Two FloatType generation parameters with their own device variable. Values change on the
        /// host through SetParam and reach the device only through WriteToDevice.
        /// </summary>
        class CGenerationParameters
        {
            FloatType[] generationParams;
            byte[] generationParamsHolder;

            CUDACalc.Program.Variable CLGenerationParams;

            public void Initialization()
            {
                generationParams = new FloatType[2];
                generationParamsHolder = new byte[Utils.GetSize(generationParams)];
                Utils.Serialize(generationParams, ref generationParamsHolder);

                CLGenerationParams = new CUDACalc.Program.Variable(generationParamsHolder);
            }
            public void WriteToDevice()
            {
                Utils.Serialize(generationParams, ref generationParamsHolder);
                CLGenerationParams.WriteToDevice(generationParamsHolder);
            }
            public void SetParam(GenerationParamId index, FloatType value)
            {
                generationParams[(int)index] = value;
            }
            public CUDACalc.Program.Variable GetGenerationParamsBuffer()
            {
                return CLGenerationParams;
            }
        }
        #endregion
        /// <summary>
        /// Post-processing kernels that read the detector data and write the image bytes, all bound
        /// to the same device buffer of five FloatType normalize parameters. The adjust step
        /// chooses its kernel from paramMaxValueMethod.
        /// </summary>
        class CPixelDetectorProcessing
        {
            CUDACalc.Program.Kernel kernelNormalizeHeatMap;
            CUDACalc.Program.Kernel kernelGrayScaleHeatMap;
            CUDACalc.Program.Kernel kernelLumensGrayScale;
            CUDACalc.Program.Kernel kernelSpectralData;
            CUDACalc.Program.Kernel kernelAdjustDetectorData;
            CUDACalc.Program.Kernel kernelAdjustDetectorData_ShiftToWhite;
            CUDACalc.Program.Kernel kernelAdjustDetectorData_Scale;

            FloatType paramHardcodedMaxValue;
            FloatType paramScaleValue;
            MaxValueMethod paramMaxValueMethod;
            FloatType[] normalizeParams;

            byte[] normalizeParamsHolder;

            CUDACalc.Program.Variable CLNormalizeParams;



            public void Initialization()
            {
                kernelNormalizeHeatMap = new CUDACalc.Program.Kernel("Pixel_NormalizeHeatMap");
                kernelGrayScaleHeatMap = new CUDACalc.Program.Kernel("Pixel_GrayScaleHeatMap");
                kernelLumensGrayScale = new CUDACalc.Program.Kernel("Pixel_LumensGrayScale");
                kernelSpectralData = new CUDACalc.Program.Kernel("Pixel_GetSpectralData");
                kernelAdjustDetectorData = new CUDACalc.Program.Kernel("Pixel_AdjustDetectorData");
                kernelAdjustDetectorData_ShiftToWhite = new CUDACalc.Program.Kernel("Pixel_AdjustDetectorData_ShiftToWhite");
                kernelAdjustDetectorData_Scale = new CUDACalc.Program.Kernel("Pixel_AdjustDetectorData_Scale");

                normalizeParams = new FloatType[5];

                normalizeParamsHolder = new byte[Utils.GetSize(normalizeParams)];
                Utils.Serialize(normalizeParams, ref normalizeParamsHolder);

                CLNormalizeParams = new CUDACalc.Program.Variable(normalizeParamsHolder);
            }
            public void ExecuteKernel_NormalizeHeatMap(int detectorId, int width, int height, CPixelDetectorBuffers detectorBuffers)
            {
                CUDACalc.Program.Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                CUDACalc.Program.Variable CLImageData = detectorBuffers.GetImageDataBuffer();
                kernelNormalizeHeatMap.Execute(new CUDACalc.Program.MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams }, new int[] { width * height });
            }
            public void ExecuteKernel_GrayScaleHeatMap(int detectorId, int width, int height, CPixelDetectorBuffers detectorBuffers)
            {
                CUDACalc.Program.Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                CUDACalc.Program.Variable CLImageData = detectorBuffers.GetImageDataBuffer();
                kernelGrayScaleHeatMap.Execute(new CUDACalc.Program.MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams }, new int[] { width * height });
            }
            public void ExecuteKernel_LumensGrayScale(int detectorId, int width, int height, CPixelDetectorBuffers detectorBuffers)
            {
                CUDACalc.Program.Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                CUDACalc.Program.Variable CLImageData = detectorBuffers.GetImageDataBuffer();
                kernelLumensGrayScale.Execute(new CUDACalc.Program.MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams }, new int[] { width * height });
            }
            public void ExecuteKernel_SpectralData(int detectorId, int width, int height, CSceneBuffers sceneBuffers, CPixelDetectorBuffers detectorBuffers)
            {
                CUDACalc.Program.Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                CUDACalc.Program.Variable CLImageData = detectorBuffers.GetImageDataBuffer();
                kernelSpectralData.Execute(new CUDACalc.Program.MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams }, new int[] { width * height });
            }
            public void AdjustDetectorData(int detectorId, int width, int height, CPixelDetectorBuffers detectorBuffers)
            {
                CUDACalc.Program.Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                CUDACalc.Program.Variable CLImageData = detectorBuffers.GetImageDataBuffer();

                // Classic and Hardcoded launch the same kernel, while ShiftToWhite and Scale each
                // have their own. Any other enum value throws without launching anything.
                switch (paramMaxValueMethod)
                {
                    case MaxValueMethod.Classic:
                        kernelAdjustDetectorData.Execute(new CUDACalc.Program.MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams }, new int[] { width * height });
                        break;
                    case MaxValueMethod.Hardcoded:
                        kernelAdjustDetectorData.Execute(new CUDACalc.Program.MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams }, new int[] { width * height });
                        break;
                    case MaxValueMethod.ShiftToWhite:
                        kernelAdjustDetectorData_ShiftToWhite.Execute(new CUDACalc.Program.MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams }, new int[] { width * height });
                        break;
                    case MaxValueMethod.Scale:
                        kernelAdjustDetectorData_Scale.Execute(new CUDACalc.Program.MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams }, new int[] { width * height });
                        break;
                    default:
                        throw new Exception("Unknown MaxValueMethod");
                }
            }

            public void SetParamHardcodedMaxValue(FloatType value)
            {
                paramHardcodedMaxValue = value;
            }
            public void SetParamScaleValue(FloatType value)
            {
                paramScaleValue = value;
            }
            public void SetParamMaxValueMethod(MaxValueMethod value)
            {
                paramMaxValueMethod = value;
            }
            public FloatType GetParamHardcodedMaxValue()
            {
                return paramHardcodedMaxValue;
            }
            public FloatType GetParamScaleValue()
            {
                return paramScaleValue;
            }
            public MaxValueMethod GetParamMaxValueMethod()
            {
                return paramMaxValueMethod;
            }


            public void WriteNormalizeParamsToDevice()
            {
                Utils.Serialize(normalizeParams, ref normalizeParamsHolder);
                CLNormalizeParams.WriteToDevice(normalizeParamsHolder);
            }
            /// <summary>
            /// Changes the host array only. WriteNormalizeParamsToDevice serializes all five values
            /// and uploads them.
            /// </summary>
            public void SetNormalizeParam(NormalizeParamId index, FloatType value)
            {
                normalizeParams[(int)index] = value;
            }
        }
        /// <summary>
        /// Keeps all detectors in one flat data array. Detector d starts at pixel
        /// detectorDataOffsets[d], each pixel takes cPixelSize FloatType values, and the image
        /// buffer holds three bytes per pixel at the same pixel offsets. The host data array is
        /// refreshed only by ReadDetectorData, while GetDetectorImage reads the image bytes itself.
        /// </summary>
        class CPixelDetectorBuffers
        {
            FloatType[] detectorData;
            byte[] detectorDataHolder;
            int[] detectorDataOffsets;
            const int bytesPerPixel = 3;
            byte[] imageData;

            CUDACalc.Program.Variable CLDetectorData;
            CUDACalc.Program.Variable CLDetectorDataOffsets;
            CUDACalc.Program.Variable CLImageData;

            int numOfDetectors;
            int[] detectorWidthArray;
            int[] detectorHeightArray;

            const int cPixelSize = 9;   // Size of single pixel in number of float values.
            /// <summary>
            /// Positions inside one pixel: flux 0, red, green and blue 1 to 3, hits 4, lumens 5,
            /// and three Stokes values from 6, read as 6, 7 and 8 through GetRawStokesData.
            /// </summary>
            const int cPixelFluxOffset = 0;
            const int cPixelRedOffset = 1;
            const int cPixelGreenOffset = 2;
            const int cPixelBlueOffset = 3;
            const int cPixelHitsOffset = 4;
            const int cPixelLumensOffset = 5;
            const int cPixelStokesOffset = 6;

            /// <summary>
            /// Starts with a single 10 × 10 detector: offsets [0], 100 pixels, 900 FloatType values
            /// and 300 image bytes.
            /// </summary>
            public CPixelDetectorBuffers()
            {
                ReInitialization(1, new int[] { 10 }, new int[] { 10 });
            }

            /// <summary>
            /// Throws a plain Exception when there are fewer than one detector or when either the
            /// width or the height array is null or empty.
            /// </summary>
            void CheckResizeArgs(int nDetectors, int[] widthArray, int[] heightArray)
            {
                if (nDetectors < 1)
                {
                    throw new Exception();
                }
                if(widthArray == null || heightArray == null)
                {
                    throw new Exception();
                }
                if(widthArray.Length < 1 || heightArray.Length < 1)
                {
                    throw new Exception();
                }
            }
            /// <summary>
            /// Offsets are running pixel totals. Widths [4, 2] and heights [3, 5] give offsets [0,
            /// 12] and 22 pixels, hence 198 data values and 66 image bytes. A zero width or height
            /// throws. An OutOfMemoryException during allocation becomes
            /// OclDetectorAllocationException, and other exceptions pass through unchanged.
            /// </summary>
            public void ReInitialization(int nDetectors, int[] widthArray, int[] heightArray)
            {
                CheckResizeArgs(nDetectors, widthArray, heightArray);
                try
                {
                    numOfDetectors = nDetectors;
                    detectorWidthArray = widthArray;
                    detectorHeightArray = heightArray;

                    BufferReAllocate(ref CLDetectorDataOffsets, ref detectorDataOffsets, numOfDetectors);

                    int sumOfPixels = 0;
                    for (int detectorId = 0; detectorId < numOfDetectors; ++detectorId)
                    {
                        int width = detectorWidthArray[detectorId];
                        int height = detectorHeightArray[detectorId];
                        if (width == 0 || height == 0)
                        {
                            throw new Exception($"Error: DetectorId={detectorId}, Width={width}, Height={height}");
                        }

                        detectorDataOffsets[detectorId] = sumOfPixels;
                        sumOfPixels += width * height;
                    }

                    // The data buffer is kept, with its old contents, when the total value count
                    // does not change, for example when a 4 × 3 detector is swapped for a 3 × 4
                    // one. Otherwise it is replaced by a zeroed buffer.
                    BufferReAllocate(ref CLDetectorData, ref detectorDataHolder, ref detectorData, sumOfPixels * cPixelSize);
                    BufferReAllocate(ref CLImageData, ref imageData, sumOfPixels * bytesPerPixel);

                    // Offsets are uploaded on every call, even when their buffer was kept. The
                    // same detector count can still carry different sizes and therefore different
                    // offsets.
                    CLDetectorDataOffsets.WriteToDevice(detectorDataOffsets);
                }
                catch (OutOfMemoryException)
                {
                    throw new OclDetectorAllocationException();
                }
            }

            public void ClearDetectorData()
            {
                // Zeros the serialized holder and uploads it. detectorData on the host keeps its
                // old values until the next ReadDetectorData.
                for (int i = 0; i < detectorDataHolder.Length; ++i) detectorDataHolder[i] = 0;
                CLDetectorData.WriteToDevice(detectorDataHolder);
            }
            public void ReadDetectorData()
            {
                // Downloads the serialized bytes and deserializes them into detectorData.
                // GetDetectorData returns that field itself, so a caller receives the array that
                // is current at the time of the call.
                CLDetectorData.ReadFromDeviceTo(detectorDataHolder);
                Utils.DeSerialize(detectorDataHolder, ref detectorData);
            }
            public FloatType[] GetDetectorData()
            {
                return detectorData;
            }
            public int GetPixelSize()
            {
                return cPixelSize;
            }
            /// <summary>
            /// Throws a plain Exception when detectorId is not below the number of detectors. Rows
            /// are copied one at a time, because each Bitmap row is stride bytes long and padded to
            /// a multiple of four, while source rows are packed. For example, width 10 gives 30
            /// bytes per source row and a stride of 32.
            /// </summary>
            public Bitmap GetDetectorImage(int detectorId)
            {
                if (detectorId >= numOfDetectors)
                {
                    throw new Exception();
                }

                CLImageData.ReadFromDeviceTo(imageData);
                int width = detectorWidthArray[detectorId];
                int height = detectorHeightArray[detectorId];
                // The byte offset of the image is the detector's pixel offset times three.
                int detectorOffset = bytesPerPixel * detectorDataOffsets[detectorId];
                Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
                int stride = data.Stride;
                int rowSize = width * bytesPerPixel;
                for (int rowId = 0; rowId < height; ++rowId)
                {
                    int srcOffset = rowId * width * bytesPerPixel;
                    int dstOffset = rowId * stride;
                    IntPtr dstData = new IntPtr(data.Scan0.ToInt64() + dstOffset);
                    Marshal.Copy(imageData, detectorOffset + srcOffset, dstData, rowSize);
                }
                bitmap.UnlockBits(data);
                return bitmap;
            }
            /// <summary>
            /// Takes the first value, the flux, of each pixel in row-major order. For example, a
            /// pixel offset of 12 reads data elements 108, 117, 126 and so on.
            /// </summary>
            public FloatType[] GetSingleDetectorData(int detectorId)
            {
                if (detectorId >= numOfDetectors)
                {
                    throw new Exception();
                }

                int offset = detectorDataOffsets[detectorId] * cPixelSize;
                int length = detectorWidthArray[detectorId] * detectorHeightArray[detectorId];
                FloatType[] data = new FloatType[length];
                for (int pixelIndex = 0; pixelIndex < length; ++pixelIndex)
                {
                    data[pixelIndex] = detectorData[offset + pixelIndex * cPixelSize];
                }
                return data;
            }
            public int GetDetectorOffset(int detectorId)
            {
                if (detectorId >= numOfDetectors)
                {
                    throw new Exception();
                }
                return detectorDataOffsets[detectorId];
            }

            /// <summary>
            /// After ReInitialization changes sizes, these getters can return new objects, so
            /// launchers fetch them on every call.
            /// </summary>
            public CUDACalc.Program.Variable GetDetectorDataBuffer()
            {
                return CLDetectorData;
            }
            public CUDACalc.Program.Variable GetDetectorDataOffsetsBuffer()
            {
                return CLDetectorDataOffsets;
            }
            public CUDACalc.Program.Variable GetImageDataBuffer()
            {
                return CLImageData;
            }

            /// <summary>
            /// Element [i, j] is pixel i + j × width of the detector. With width 10 and pixel
            /// offset 100, element [2, 3] is pixel 32 and reads data index 100 × 9 + 32 × 9 + 0 =
            /// 1188.
            /// </summary>
            public FloatType[,] GetRawFluxData(int detectorId)
            {
                int width = detectorWidthArray[detectorId];
                int height = detectorHeightArray[detectorId];
                int detectorOffset = detectorDataOffsets[detectorId] * cPixelSize;
                FloatType[,] rawData = new FloatType[width, height];
                for (int i = 0; i < width; ++i)
                {
                    for (int j = 0; j < height; ++j)
                    {
                        int index = i + j * width;
                        rawData[i, j] = detectorData[detectorOffset + index * cPixelSize + cPixelFluxOffset];
                    }
                }
                return rawData;
            }
            public FloatType[,] GetRawHitsData(int detectorId)
            {
                int width = detectorWidthArray[detectorId];
                int height = detectorHeightArray[detectorId];
                int detectorOffset = detectorDataOffsets[detectorId] * cPixelSize;
                FloatType[,] rawData = new FloatType[width, height];
                for (int i = 0; i < width; ++i)
                {
                    for (int j = 0; j < height; ++j)
                    {
                        int index = i + j * width;
                        rawData[i, j] = detectorData[detectorOffset + index * cPixelSize + cPixelHitsOffset];
                    }
                }
                return rawData;
            }
            /// <summary>
            /// Adding 5 to the component reuses the color reader: components 0 to 2 read pixel
            /// values 6 to 8.
            /// </summary>
            public FloatType[,] GetRawStokesData(int detectorId, int component)
            {
                return GetRawColorData(detectorId, 5 + component);
            }
            /// <summary>
            /// The channel is added to the red offset. Channels 0 to 2 give red, green and blue,
            /// and larger channels reach further values: 3 gives hits, 4 gives lumens, and 5 to 7
            /// give the Stokes values.
            /// </summary>
            public FloatType[,] GetRawColorData(int detectorId, int channel)
            {
                int width = detectorWidthArray[detectorId];
                int height = detectorHeightArray[detectorId];
                int detectorOffset = detectorDataOffsets[detectorId] * cPixelSize;
                FloatType[,] rawData = new FloatType[width, height];
                for (int i = 0; i < width; ++i)
                {
                    for (int j = 0; j < height; ++j)
                    {
                        int index = i + j * width;
                        rawData[i, j] = detectorData[detectorOffset + index * cPixelSize + cPixelRedOffset + channel];
                    }
                }
                return rawData;
            }
            public FloatType[,] GetRawLumensData(int detectorId)
            {
                int width = detectorWidthArray[detectorId];
                int height = detectorHeightArray[detectorId];
                int detectorOffset = detectorDataOffsets[detectorId] * cPixelSize;
                FloatType[,] rawData = new FloatType[width, height];
                for (int i = 0; i < width; ++i)
                {
                    for (int j = 0; j < height; ++j)
                    {
                        int index = i + j * width;
                        rawData[i, j] = detectorData[detectorOffset + index * cPixelSize + cPixelLumensOffset];
                    }
                }
                return rawData;
            }
        }
        class CImageProcessing
        {
            public void Initialization()
            {
            }
            /// <summary>
            /// Builds a normalized square Gaussian mask of side 2m + 1, where m = ceil(3σ). For σ =
            /// 1 this gives m = 3 and a 7 × 7 mask of 49 weights, whose unnormalized centre weight
            /// is exp(0) = 1. Dividing by the sum makes the weights add up to 1. Weight (i, j) is
            /// stored at column i + m, row j + m, and m is returned through ret_maskSize.
            /// </summary>
            float[] CreateBlurMask(float sigma, ref int ret_maskSize)
            {
                int maskSize = (int)Math.Ceiling(3.0f * sigma);
                float[] gaussMask = new float[(maskSize * 2 + 1) * (maskSize * 2 + 1)];
                float sum = 0;
                for (int i = -maskSize; i < maskSize + 1; ++i)
                {
                    for (int j = -maskSize; j < maskSize + 1; ++j)
                    {
                        float value = (float)Math.Exp(-((i * i + j * j) / (2.0f * sigma * sigma)));
                        sum += value;
                        gaussMask[i + maskSize + (j + maskSize) * (maskSize * 2 + 1)] = value;
                    }
                }
                for (int i = 0; i < ((maskSize * 2 + 1) * (maskSize * 2 + 1)); ++i)
                {
                    gaussMask[i] = gaussMask[i] / sum;
                }
                ret_maskSize = maskSize;
                return gaussMask;
            }
            public float[] GaussianBlur(Bitmap srcBmp)
            {
                throw new NotImplementedException("GaussianBlur is not implemented for GPU infrastructure.");
            }
        }
        /// <summary>
        /// Keeps one device ray buffer of 131072 RayType entries across calls. GenerateRays fills
        /// it, SimulateSingleStep advances it, and GetRays and SetRays move it between host and
        /// device.
        /// </summary>
        class CStepBasedSimulation
        {
            CUDACalc.Program.Kernel kernelGenerateRays;
            CUDACalc.Program.Kernel kernelSimulateSingleStep;

            RayType[] arrRays;
            byte[] arrRaysHolder;

            CUDACalc.Program.Variable CLRays;

            public void Initialization()
            {
                kernelGenerateRays = new CUDACalc.Program.Kernel("StepBasedSimulation_GenerateRays");
                kernelSimulateSingleStep = new CUDACalc.Program.Kernel("StepBasedSimulation_SimulateSingleStep");

                // This capacity bounds numRaysToSimulate in GenerateRays.
                int maxRays = 131072;
                arrRays = new RayType[maxRays];
                arrRaysHolder = new byte[Utils.GetSize(arrRays)];
                CLRays = new CUDACalc.Program.Variable(arrRaysHolder);
            }
            public void GenerateRays(
                int numRaysToSimulate,
                int gridCols,
                int gridRows,
                long gridOffset,
                int spectrumId,
                CRngData rngData,
                CSceneBuffers sceneBuffers,
                CSimulationParameters simulationParameters)
            {
                // Throws a plain Exception when more rays are requested than the buffer holds.
                if (numRaysToSimulate > 131072)
                {
                    throw new Exception();
                }
                CUDACalc.Program.Variable CLRngData = rngData.GetRngDataBuffer();
                CUDACalc.Program.Variable CLObjects = sceneBuffers.GetPhysicalObjectsBuffer();
                CUDACalc.Program.Variable CLSpectrums = sceneBuffers.GetSpectrumsBuffer();
                CUDACalc.Program.Variable CLIESLookup = sceneBuffers.GetIESLookupBuffer();
                CUDACalc.Program.Variable CLLightImages = sceneBuffers.GetLightImagesBuffer();
                CUDACalc.Program.Variable CLSimParamsInt = simulationParameters.GetSimParamsIntBuffer();
                CUDACalc.Program.Variable CLSimParamsFloat = simulationParameters.GetSimParamsFloatBuffer();

                simulationParameters.SetParamInt(SimulationParametersInt.GridNumColumns, gridCols);
                simulationParameters.SetParamInt(SimulationParametersInt.GridNumRows, gridRows);
                int gridOffset_LowPart = (int)(gridOffset & 0xFFFFFFFFL);
                int gridOffset_HighPart = (int)(gridOffset >> 32);
                simulationParameters.SetParamInt(SimulationParametersInt.GridOffset_LowPart, gridOffset_LowPart);
                simulationParameters.SetParamInt(SimulationParametersInt.GridOffset_HighPart, gridOffset_HighPart);
                // The grid values and the spectrum id go into the shared int block, are uploaded
                // together with the rest, and are read back after the launch. The offset is split
                // exactly as in SimulatePortion.
                simulationParameters.SetParamInt(SimulationParametersInt.StepBasedSim_SpectrumId, spectrumId);

                simulationParameters.WriteToDevice();

                // One work item per requested ray. Only the object, spectrum, IES and light image
                // scene buffers are bound for generation.
                kernelGenerateRays.Execute(new CUDACalc.Program.MemoryObject[] {
                    CLRays,
                    CLRngData,
                    CLObjects,
                    CLSpectrums,
                    CLIESLookup,
                    CLLightImages,
                    CLSimParamsInt,
                    CLSimParamsFloat
                }, new int[] { numRaysToSimulate });

                simulationParameters.ReadFromDevice();
            }
            public void SimulateSingleStep(int raysCount, CRngData rngData, CSceneBuffers sceneBuffers,
                CSimulationParameters simulationParameters, CPixelDetectorBuffers detectorBuffers)
            {
                CUDACalc.Program.Variable CLRngData = rngData.GetRngDataBuffer();
                CUDACalc.Program.Variable CLParameters = sceneBuffers.GetParametersBuffer();
                CUDACalc.Program.Variable CLMedia = sceneBuffers.GetMediaBuffer();
                CUDACalc.Program.Variable CLObjects = sceneBuffers.GetPhysicalObjectsBuffer();
                CUDACalc.Program.Variable CLBounds = sceneBuffers.GetBoundsBuffer();
                CUDACalc.Program.Variable CLDetectors = sceneBuffers.GetDetectorsBuffer();
                CUDACalc.Program.Variable CLSpectrums = sceneBuffers.GetSpectrumsBuffer();
                CUDACalc.Program.Variable CLWaves = sceneBuffers.GetWavesBuffer();
                CUDACalc.Program.Variable CLRefractiveIndices = sceneBuffers.GetRefractiveIndicesBuffer();

                CUDACalc.Program.Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                CUDACalc.Program.Variable CLDetectorDataOffsets = detectorBuffers.GetDetectorDataOffsetsBuffer();

                CUDACalc.Program.Variable CLSimParamsInt = simulationParameters.GetSimParamsIntBuffer();
                CUDACalc.Program.Variable CLSimParamsFloat = simulationParameters.GetSimParamsFloatBuffer();

                // RaysPerKernel is set to 1 and stays at 1 in the shared parameter block. A later
                // launch that does not set it, such as the host-ray SimulatePortion, therefore
                // sees 1.
                simulationParameters.SetParamInt(SimulationParametersInt.RaysPerKernel, 1);

                simulationParameters.WriteToDevice();

                kernelSimulateSingleStep.Execute(new CUDACalc.Program.MemoryObject[]
                {
                    CLRays,
                    CLRngData,
                    CLParameters, CLMedia, CLObjects, CLBounds, CLDetectors, CLSpectrums, CLWaves, CLRefractiveIndices,
                    CLDetectorData, CLDetectorDataOffsets, CLSimParamsInt, CLSimParamsFloat
                }, new int[] { raysCount });

                simulationParameters.ReadFromDevice();
            }

            /// <summary>
            /// Returns the arrRays field itself after deserializing, so callers of GetRays share
            /// that field's array.
            /// </summary>
            public RayType[] GetRays()
            {
                CLRays.ReadFromDeviceTo(arrRaysHolder);
                Utils.DeSerialize(arrRaysHolder, ref arrRays);
                return arrRays;
            }
            public void SetRays(RayType[] rays)
            {
                Utils.Serialize(rays, ref arrRaysHolder);
                CLRays.WriteToDevice(arrRaysHolder);
            }
        }
        /// <summary>
        /// Runs KPropagateRays on arrays supplied by the caller. Its device buffers are allocated
        /// once for 131072 × 8 = 1048576 rays. There is a FloatType set (CL*) for PropagateRays, a
        /// double set (PD*) for PropagateRays_PureDouble, and one int status buffer that both use.
        /// </summary>
        class CExperiments
        {
            CUDACalc.Program.Kernel kernelPropagateRays;
            byte[] hitPointHolder;
            byte[] normalHolder;
            byte[] oldDirectionHolder;
            byte[] oldFluxHolder;
            byte[] newDirectionHolder;
            byte[] newFluxHolder;
            byte[] randomsHolder;

            CUDACalc.Program.Variable CLHitPoint;
            CUDACalc.Program.Variable CLNormal;
            CUDACalc.Program.Variable CLOldDirection;
            CUDACalc.Program.Variable CLOldFlux;
            CUDACalc.Program.Variable CLNewDirection;
            CUDACalc.Program.Variable CLNewFlux;
            CUDACalc.Program.Variable CLRandoms;
            CUDACalc.Program.Variable CLParamsInt;
            CUDACalc.Program.Variable CLParamsFloat;
            CUDACalc.Program.Variable CLStatus;

            CUDACalc.Program.Variable PDHitPoint;
            CUDACalc.Program.Variable PDNormal;
            CUDACalc.Program.Variable PDOldDirection;
            CUDACalc.Program.Variable PDOldFlux;
            CUDACalc.Program.Variable PDNewDirection;
            CUDACalc.Program.Variable PDNewFlux;
            CUDACalc.Program.Variable PDRandoms;


            public void Initialization()
            {
                kernelPropagateRays = new CUDACalc.Program.Kernel("KPropagateRays");

                const int maxNumberOfRays = 131072 * 8;

                FloatType[] vs = new FloatType[maxNumberOfRays];
                FloatType[] v3 = new FloatType[maxNumberOfRays * 3];
                int[] v3i = new int[maxNumberOfRays];

                hitPointHolder = new byte[Utils.GetSize(v3)];
                normalHolder = new byte[Utils.GetSize(v3)];
                oldDirectionHolder = new byte[Utils.GetSize(v3)];
                oldFluxHolder = new byte[Utils.GetSize(vs)];
                newDirectionHolder = new byte[Utils.GetSize(v3)];
                newFluxHolder = new byte[Utils.GetSize(vs)];
                randomsHolder = new byte[Utils.GetSize(vs)];

                CLHitPoint = new CUDACalc.Program.Variable(hitPointHolder);
                CLNormal = new CUDACalc.Program.Variable(normalHolder);
                CLOldDirection = new CUDACalc.Program.Variable(oldDirectionHolder);
                CLOldFlux = new CUDACalc.Program.Variable(oldFluxHolder);
                CLNewDirection = new CUDACalc.Program.Variable(newDirectionHolder);
                CLNewFlux = new CUDACalc.Program.Variable(newFluxHolder);
                CLRandoms = new CUDACalc.Program.Variable(randomsHolder);
                CLStatus = new CUDACalc.Program.Variable(v3i);

                double[] vsd = new double[maxNumberOfRays];
                double[] v3d = new double[maxNumberOfRays * 3];
                PDHitPoint = new CUDACalc.Program.Variable(v3d);
                PDNormal = new CUDACalc.Program.Variable(v3d);
                PDOldDirection = new CUDACalc.Program.Variable(v3d);
                PDNewDirection = new CUDACalc.Program.Variable(v3d);
                PDOldFlux = new CUDACalc.Program.Variable(vsd);
                PDNewFlux = new CUDACalc.Program.Variable(vsd);
                PDRandoms = new CUDACalc.Program.Variable(vsd);
            }
            public void PropagateRays(
                    FloatType[] hitPoint, FloatType[] normal, FloatType[] oldDirection, FloatType[] oldFlux,
                    ref FloatType[] newDirection, ref FloatType[] newFlux, FloatType[] randoms,
                    int[] paramsInt, float[] paramsFloat, ref int[] status)
            {
                // num is the ray count taken from oldFlux. hitPoint must be a whole multiple of
                // num (for example 12 for 4 rays with three components). normal, oldDirection and
                // newDirection must match hitPoint, and newFlux, randoms and status must match
                // oldFlux. An empty oldFlux makes the modulo divide by zero, which throws
                // DivideByZeroException.
                int num = oldFlux.Length;
                if (hitPoint.Length % num != 0 || normal.Length != hitPoint.Length || oldDirection.Length != hitPoint.Length ||
                    newDirection.Length != hitPoint.Length || newFlux.Length != oldFlux.Length || randoms.Length != oldFlux.Length || status.Length != oldFlux.Length)
                {
                    throw new Exception("Bad buffer size!");
                }

                Utils.Serialize(hitPoint, ref hitPointHolder);
                Utils.Serialize(normal, ref normalHolder);
                Utils.Serialize(oldDirection, ref oldDirectionHolder);
                Utils.Serialize(oldFlux, ref oldFluxHolder);
                Utils.Serialize(newDirection, ref newDirectionHolder);
                Utils.Serialize(newFlux, ref newFluxHolder);
                Utils.Serialize(randoms, ref randomsHolder);

                // The int and float parameter arrays get new device variables on every call, while
                // the other buffers are reused.
                CLParamsInt = new CUDACalc.Program.Variable(paramsInt);
                CLParamsFloat = new CUDACalc.Program.Variable(paramsFloat);

                CLHitPoint.WriteToDevice(hitPointHolder);
                CLNormal.WriteToDevice(normalHolder);
                CLOldDirection.WriteToDevice(oldDirectionHolder);
                CLOldFlux.WriteToDevice(oldFluxHolder);
                // newDirection and newFlux are uploaded as well, so the kernel starts from the
                // caller's current values in them.
                CLNewDirection.WriteToDevice(newDirectionHolder);
                CLNewFlux.WriteToDevice(newFluxHolder);
                CLRandoms.WriteToDevice(randomsHolder);
                CLStatus.WriteToDevice(status);

                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                // Launches one work item per ray. Afterwards only newDirection, newFlux and status
                // are read back, and the printed time includes these readbacks and the
                // deserialization.
                kernelPropagateRays.Execute(new CUDACalc.Program.MemoryObject[] { CLHitPoint, CLNormal, CLOldDirection, CLOldFlux, CLNewDirection, CLNewFlux, CLRandoms, CLParamsInt, CLParamsFloat, CLStatus }, new int[] { num });
                CLNewDirection.ReadFromDeviceTo(newDirectionHolder);
                CLNewFlux.ReadFromDeviceTo(newFluxHolder);
                Utils.DeSerialize(newDirectionHolder, ref newDirection);
                Utils.DeSerialize(newFluxHolder, ref newFlux);
                CLStatus.ReadFromDeviceTo(status);
                stopwatch.Stop();
                Console.WriteLine($"kernelPropagateRays.Execute()++ for {num} rays: {stopwatch.ElapsedMilliseconds} ms");
            }

            public void PropagateRays_PureDouble(
                    double[] hitPoint, double[] normal, double[] oldDirection, double[] oldFlux,
                    ref double[] newDirection, ref double[] newFlux, double[] randoms,
                    int[] paramsInt, float[] paramsFloat, ref int[] status)
            {
                int num = oldFlux.Length;
                if (hitPoint.Length % num != 0 || normal.Length != hitPoint.Length || oldDirection.Length != hitPoint.Length ||
                    newDirection.Length != hitPoint.Length || newFlux.Length != oldFlux.Length || randoms.Length != oldFlux.Length || status.Length != oldFlux.Length)
                {
                    throw new Exception("Bad buffer size!");
                }

                // Runs the same checks and the same kernel. The double arrays are written straight
                // into the PD buffers and read back into the caller's own arrays, with no
                // serialization step.
                CLParamsInt = new CUDACalc.Program.Variable(paramsInt);
                CLParamsFloat = new CUDACalc.Program.Variable(paramsFloat);
                CLStatus.WriteToDevice(status);

                PDHitPoint.WriteToDevice(hitPoint);
                PDNormal.WriteToDevice(normal);
                PDOldDirection.WriteToDevice(oldDirection);
                PDOldFlux.WriteToDevice(oldFlux);
                PDNewDirection.WriteToDevice(newDirection);
                PDNewFlux.WriteToDevice(newFlux);
                PDRandoms.WriteToDevice(randoms);

                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                kernelPropagateRays.Execute(new CUDACalc.Program.MemoryObject[] { PDHitPoint, PDNormal, PDOldDirection, PDOldFlux, PDNewDirection, PDNewFlux, PDRandoms, CLParamsInt, CLParamsFloat, CLStatus }, new int[] { num });
                PDNewDirection.ReadFromDeviceTo(newDirection);
                PDNewFlux.ReadFromDeviceTo(newFlux);
                CLStatus.ReadFromDeviceTo(status);
                stopwatch.Stop();
                Console.WriteLine($"kernelPropagateRays.Execute()++ for {num} rays: {stopwatch.ElapsedMilliseconds} ms");
            }
        }

    }
}
