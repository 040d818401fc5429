/*
 * Runs the ray tracer's simulation on the CPU instead of an OpenCL device: it keeps every
 * host-side buffer in private helper classes and forwards the public interface calls either to
 * those helpers or to native routines exported by KernelCodeOnCPU.dll through P/Invoke. The
 * constructor allocates all helpers, the random-number state and a default 10×10 detector before
 * any other call. Scene bytes set by SetScene, the shared random state, the integer and double
 * parameter arrays and the step-based ray array are handed by reference to each native call, so
 * changes made by one call are seen by the next. A typical step-based run is SetScene,
 * GenerateRays, then SimulateSingleStep one or more times, with GetRays or SetRays used to read or
 * replace the rays. Many interface members throw instead of doing work, so callers must only use
 * the ones that forward to a helper.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Cloo;
using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;
using RayTracerData;
using Rectangle = System.Drawing.Rectangle;
using System.Runtime.InteropServices;

namespace RayTracerOpenCL
{
    /// <summary>
    /// Keeps all of its state in the private helper instances below and passes them to one another
    /// as method arguments, so the helpers never refer to each other directly.
    /// </summary>
    public class InfrastructureOnCPU : InfrastructureInterface
    {
        /// <summary>
        /// Exported by the native library and declared here, but no shown method calls it; the
        /// random state is filled in managed code by CRngData.InitializeRNG.
        /// </summary>
        [DllImport(libName, EntryPoint = "KxInitializeRNG")]
        private extern static void KxInitializeRNG(int globalWorkSize, [Out, MarshalAs(UnmanagedType.LPArray)] uint[] rngData);

        /// <summary>
        /// Both checks receive a buffer whose element 0 holds its length, and the native side fills
        /// the remaining elements with its own type sizes or field offsets for comparison with host
        /// values.
        /// </summary>
        [DllImport(libName, EntryPoint = "KxCheckDataTypesSize")]
        private extern static void KxCheckDataTypesSize([Out, MarshalAs(UnmanagedType.LPArray)] Int32[] resultArray);
        [DllImport(libName, EntryPoint = "KxCheckFieldOffsets")]
        private extern static void KxCheckFieldOffsets([Out, MarshalAs(UnmanagedType.LPArray)] Int32[] resultArray);

        /// <summary>
        /// Every DllImport in the class resolves against this native library, so it must be
        /// loadable from the process search path when the first native call is made.
        /// </summary>
        const string libName = "KernelCodeOnCPU.dll";
        #region Step-based simulation

        #region .dll imports
        /// <summary>
        /// The [Out] marshalling on rays copies the native results back into the managed oclRay
        /// array after the call, and [In, Out] on rngData carries the updated random state back so
        /// the next call continues from it.
        /// </summary>
        [DllImport(libName, EntryPoint = "KxStepBasedSimulation_GenerateRays")]
        private extern static void KxStepBasedSimulation_GenerateRays(
            int globalWorkSize,
            [Out, MarshalAs(UnmanagedType.LPArray)] oclRay[] rays,
            [In, Out, MarshalAs(UnmanagedType.LPArray)] uint[] rngData,
            byte[] objects,
            byte[] spectrums,
            byte[] iesLookup,
            byte[] lightImages,
            int[] paramsInt,
            double[] paramsFloat);

        /// <summary>
        /// Rays are [In, Out] here because each step reads the current ray states and writes the
        /// advanced ones back into the same array.
        /// </summary>
        [DllImport(libName, EntryPoint = "KxStepBasedSimulation_SimulateSingleStep")]
        private extern static void KxStepBasedSimulation_SimulateSingleStep(
            int globalWorkSize,
            [In, Out, MarshalAs(UnmanagedType.LPArray)] oclRay[] rays,
            [In, Out, MarshalAs(UnmanagedType.LPArray)] uint[] rngData,
            byte[] sceneParameters,
            byte[] media,
            byte[] objects,
            byte[] bounds,
            byte[] waves,
            byte[] refractiveIndices,
            int[] paramsInt,
            double[] paramsFloat);
        #endregion

        #endregion

        /// <summary>
        /// The two direction and flux output arrays and the status array are marked [Out], so the
        /// native routine writes into arrays the caller has already allocated; it does not create
        /// new ones.
        /// </summary>
        [DllImport(libName, EntryPoint = "KxPropagateRays")]
        private extern static void KxPropagateRays(
            int globalWorkSize,
            double[] hitPoint,
            double[] normal,
            double[] oldDirection,
            double[] oldFlux,
            [Out, MarshalAs(UnmanagedType.LPArray)] double[] newDirection,
            [Out, MarshalAs(UnmanagedType.LPArray)] double[] newFlux,
            double[] randoms,
            int[] paramsInt,
            float[] paramsFloat,
            // out parameters
            [Out, MarshalAs(UnmanagedType.LPArray)] Int32[] status);

        /// <summary>
        /// Marshal.SizeOf(double) is 8, so this holds 8 and the next field holds 32, the byte size
        /// of a four-component double vector.
        /// </summary>
        readonly Int32 sizeOfFloatType = Marshal.SizeOf(typeof(double));
        readonly Int32 float4_size = Marshal.SizeOf(typeof(double)) * 4;


        /// <summary>
        /// Each helper is created when the object is constructed, but none has usable buffers until
        /// Initialization has run in the constructor.
        /// </summary>
        CSceneBuffers SceneBuffers = new CSceneBuffers();
        CRngData RngData = new CRngData();
        CSimulationRayTracing SimulationRayTracing = new CSimulationRayTracing();
        CSimulationParameters SimulationParameters = new CSimulationParameters();
        CGenerationParameters GenerationParameters = new CGenerationParameters();
        CPixelDetectorProcessing PixelDetectorProcessing = new CPixelDetectorProcessing();
        /// <summary>
        /// Left null here and created in Initialization; detector methods that are called on it
        /// rely on the constructor having run first.
        /// </summary>
        CPixelDetectorBuffers PixelDetectorBuffers = null;
        CImageProcessing ImageProcessing = new CImageProcessing();
        CStepBasedSimulation StepBasedSimulation = new CStepBasedSimulation();
        CExperiments Experiments = new CExperiments();
        #region Public Methods
        /// <summary>
        /// The configuration string is accepted and passed on, but Initialization does not read it.
        /// </summary>
        public InfrastructureOnCPU(string configuration = "")
        {
            CxLogger.Instance.DebugMessage("InfrastructureOnCPU() constructor");
            Initialization(configuration);
        }

        /// <summary>
        /// The arrays are stored by reference, not copied, so later writes by the caller into these
        /// arrays are seen by the next native call.
        /// </summary>
        public override void SetScene(
            byte[] parametersBuffer, byte[] mediaBuffer, byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer,
            byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer, byte[] iesLookupBuffer, byte[] lightImagesBuffer)
        {
            SceneBuffers.SetScene(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer, lightImagesBuffer);
        }
        /// <summary>
        /// Only replaces buffers whose lengths all match those already stored, so SetScene must
        /// have been called first and any change in scene size needs SetScene again.
        /// </summary>
        public override void ApplyUpdatedScene(
            byte[] parametersBuffer, byte[] mediaBuffer, byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer,
            byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer, byte[] iesLookupBuffer, byte[] lightImagesBuffer)
        {
            SceneBuffers.ApplyUpdatedScene(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer, lightImagesBuffer);
        }

        /// <summary>
        /// Random state is already seeded during construction through CRngData.InitializeRNG, so
        /// this public entry point throws instead.
        /// </summary>
        public override void InitializeRNG()
        {
            throw new Exception("Not implemented!");
        }

        /// <summary>
        /// Forwards to CSimulationRayTracing, whose SimulatePortion returns 0 without calling
        /// native code, so this overload always reports 0.
        /// </summary>
        public override long SimulatePortion(
            Int32[] globalWorkSize, Int32[] localWorkSize, Int32 raysPerKernel, Int32 gridCols, Int32 gridRows, Int64 gridOffset)
        {
            return SimulationRayTracing.SimulatePortion(globalWorkSize, localWorkSize, raysPerKernel, gridCols, gridRows, gridOffset,
                RngData, SceneBuffers, SimulationParameters, PixelDetectorBuffers);
        }

        public override long SimulatePortion(
            double[] positions, double[] normals, double[] fluxes, Int32[] waveids, bool reusePreviousRays, Int32[] globalWorkSize, Int32[] localWorkSize)
        {
            throw new Exception("Not implemented!");
        }

        public override long GetRayTracerKernel_PrefferedWorkGroupSize()
        {
            throw new Exception("Not implemented!");
        }
        /// <summary>
        /// 128 * 1024 = 131072, the same number as the capacity of the step-based ray array and the
        /// upper bound checked in GenerateRays.
        /// </summary>
        public override Int32 GetPortionSizeRaysFromCPU() { return 128 * 1024; }

        #region Work with Detector - Unprocessed data

        /// <summary>
        /// Values are written into the shared integer parameter array that every later native call
        /// receives, so they persist until overwritten.
        /// </summary>
        public override void SetSimulationParamInt(SimulationParametersInt index, Int32 value)
        {
            SimulationParameters.SetParamInt(index, value);
        }
        public override void SetSimulationParamFloat(SimulationParametersFloat index, double value)
        {
            SimulationParameters.SetParamFloat(index, value);
        }
        #endregion

        public override void WriteGenerationParametersToDevice()
        {
            throw new Exception("Not implemented!");
        }

        #region
        public override void SetGenerationParam(GenerationParamId index, double value)
        {
            throw new Exception("Not implemented!");
        }
        #endregion

        #region Work with Detector - Normalize
        public override void Pixel_NormalizeHeatMap(int detectorId, int width, int height)
        {
            throw new Exception("Not implemented!");
        }
        public override void Pixel_GrayScaleHeatMap(int detectorId, int width, int height)
        {
            throw new Exception("Not implemented!");
        }

        public override void Pixel_LumensGrayScale(int detectorId, int width, int height)
        {
            throw new Exception("Not implemented!");
        }

        public override void Pixel_SpectralData(int detectorId, int width, int height)
        {
            throw new Exception("Not implemented!");
        }

        public override void Pixel_AdjustDetectorData(int detectorId, int width, int height)
        {
            throw new Exception("Not implemented!");
        }

        public override void Pixel_SetParam_HardcodedMaxValue(double value)
        {
            throw new Exception("Not implemented!");
        }

        public override void Pixel_SetParam_ScaleValue(double value)
        {
            throw new Exception("Not implemented!");
        }

        public override void Pixel_SetParam_MaxValueMethod(MaxValueMethod value)
        {
            throw new Exception("Not implemented!");
        }
        public override double Pixel_GetParam_ScaleValue()
        {
            throw new Exception("Not implemented!");
        }
        public override MaxValueMethod Pixel_GetParam_MaxValueMethod()
        {
            throw new Exception("Not implemented!");
        }

        public override void Pixel_WriteNormalizeParametersToDevice()
        {
            throw new Exception("Not implemented!");
        }

        public override void Pixel_SetNormalizeParam(NormalizeParamId index, double value)
        {
            throw new Exception("Not implemented!");
        }
        #endregion

        /// <summary>
        /// Delegates to the detector buffers, which zero their byte holder array.
        /// </summary>
        public override void Pixel_ClearDetectorData()
        {
            PixelDetectorBuffers.ClearDetectorData();
        }

        public override void Pixel_ReadDetectorDataFromDevice()
        {
            throw new Exception("Not implemented!");
        }
        public override double[] Pixel_GetDetectorData()
        {
            throw new Exception("Not implemented!");
        }
        public override int Pixel_GetPixelSize()
        {
            throw new Exception("Not implemented!");
        }
        public override Bitmap Pixel_GetDetectorImage(int detectorToUse)
        {
            throw new Exception("Not implemented!");
        }

        public override double[] Pixel_GetSingleDetectorData(int detectorToUse)
        {
            throw new Exception("Not implemented!");
        }

        /// <summary>
        /// Replaces every detector array with new ones sized for the given dimensions, so
        /// references obtained earlier from the old buffers no longer reflect the detectors.
        /// </summary>
        public override void Pixel_ReInitializeDetectorBuffers(int nDetectors, int[] widthArray, int[] heightArray)
        {
            PixelDetectorBuffers.ReInitialization(nDetectors, widthArray, heightArray);
        }
        public override int Pixel_GetDetectorOffset(int detectorId)
        {
            throw new Exception("Not implemented!");
        }
        public override double[,] Pixel_GetRawFluxData(int detectorId)
        {
            throw new Exception("Not implemented!");
        }
        public override double[,] Pixel_GetRawHitsData(int detectorId)
        {
            throw new Exception("Not implemented!");
        }
        public override double[,] Pixel_GetRawLumensData(int detectorId)
        {
            throw new Exception("Not implemented!");
        }

        public override float[] GaussianBlur(Bitmap srcBmp)
        {
            throw new Exception("Not implemented!");
        }

        #endregion

        #region infrastructure tests
        /// <summary>
        /// Compares the native library's data type sizes with the host's, and throws a plain
        /// Exception if any differ so that a layout mismatch stops use of the library before any
        /// simulation runs.
        /// </summary>
        public override void TestDataTypes(Int32[] hostTypes)
        {
            // Element 0 carries the array length, 26, to the native routine; only elements 1 to 25
            // are compared afterwards, so hostTypes must hold at least 26 entries.
            Int32[] arr = new Int32[26];
            arr[0] = 26;
            KxCheckDataTypesSize(arr);
            bool anyError = false;
            // Set this to true to print each kernel and host value with its EOclDataTypes name
            // before the comparison result.
            bool trace = false;
            if (trace)
            {
                Console.WriteLine();
                string type = typeof(double).ToString();
                Console.WriteLine("TestDataTypes(): {0}", type);
            }
            // Checks every index before deciding, so traced output lists all mismatches rather
            // than only the first one.
            for (Int32 i = 1; i < 26; ++i)
            {
                if (trace)
                {
                    Console.WriteLine(string.Format("kernel: {0}\t host: {1}\t{2}\t{3}", arr[i], hostTypes[i], (arr[i] == hostTypes[i]).ToString(), ((EOclDataTypes)i).ToString()));
                }
                if (arr[i] != hostTypes[i]) anyError = true;
            }
            if (anyError) throw new Exception();
        }
        /// <summary>
        /// Applies the same check to 93 struct field offsets, indices 1 to 93 of a 94-element
        /// buffer, named by EOclFieldOffsets when tracing is enabled.
        /// </summary>
        public override void TestDataOffsets(Int32[] hostOffsets)
        {
            Int32[] arr = new Int32[94];
            arr[0] = 94;
            KxCheckFieldOffsets(arr);
            bool anyError = false;
            bool trace = false;
            if (trace)
            {
                Console.WriteLine();
                string type = typeof(double).ToString();
                Console.WriteLine("TestDataTypes(): {0}", type);
            }
            for (Int32 i = 1; i < 94; ++i)
            {
                if (trace)
                {
                    Console.WriteLine(string.Format("kernel: {0}\t host: {1}\t{2}\t{3}", arr[i], hostOffsets[i], (arr[i] == hostOffsets[i]).ToString(), ((EOclFieldOffsets)i).ToString()));
                }
                if (arr[i] != hostOffsets[i]) anyError = true;
            }
            if (anyError) throw new Exception();
        }
        #endregion

        #region Step-based simulation
        /// <summary>
        /// Passes the shared random state, scene buffers and parameter arrays to the step-based
        /// helper, which writes the generated rays into its own ray array.
        /// </summary>
        public override void GenerateRays(int numRaysToSimulate, int gridCols, int gridRows, long gridOffset, int spectrumId)
        {
            StepBasedSimulation.GenerateRays(numRaysToSimulate, gridCols, gridRows, gridOffset, spectrumId, RngData, SceneBuffers, SimulationParameters);
        }
        /// <summary>
        /// Advances the current rays by one step in place; GenerateRays or SetRays must have filled
        /// the ray array first.
        /// </summary>
        public override void SimulateSingleStep(int raysCount)
        {
            StepBasedSimulation.SimulateSingleStep(raysCount, RngData, SceneBuffers, SimulationParameters, PixelDetectorBuffers);
        }

        /// <summary>
        /// Returns the live array, not a copy, so later native calls overwrite what a caller is
        /// holding.
        /// </summary>
        public override oclRay[] GetRays()
        {
            return StepBasedSimulation.GetRays();
        }

        /// <summary>
        /// Stores the caller's array reference, so the next GenerateRays or SimulateSingleStep
        /// writes straight into it.
        /// </summary>
        public override void SetRays(oclRay[] rays)
        {
            StepBasedSimulation.SetRays(rays);
        }
        #endregion

        /// <summary>
        /// The work size comes from oldFlux.Length, so every input array must have at least that
        /// many elements; the ref arrays must be allocated before the call because the native
        /// routine fills them in place.
        /// </summary>
        public override void PropagateRays(double[] hitPoint, double[] normal, double[] oldDirection, double[] oldFlux, ref double[] newDirection, ref double[] newFlux, double[] randoms, int[] paramsInt, float[] paramsFloat, ref int[] status)
        {
            KxPropagateRays(oldFlux.Length, hitPoint, normal, oldDirection, oldFlux, newDirection, newFlux, randoms, paramsInt, paramsFloat, status);
        }

        #region Initialization
        /// <summary>
        /// Order matters: detector buffers and the random array are allocated before InitializeRNG
        /// writes into the random array, and StepBasedSimulation creates its ray array here.
        /// </summary>
        void Initialization(string configuration)
        {
            // The CPixelDetectorBuffers constructor sets up one 10×10 detector, so detector calls
            // work before Pixel_ReInitializeDetectorBuffers has been called.
            PixelDetectorBuffers = new CPixelDetectorBuffers();
            RngData.Initialization();
            SimulationRayTracing.Initialization(sizeOfFloatType);
            SimulationParameters.Initialization();
            GenerationParameters.Initialization();
            PixelDetectorProcessing.Initialization();
            ImageProcessing.Initialization();
            // Must come after RngData.Initialization, which allocates the array this call fills.
            RngData.InitializeRNG();
            StepBasedSimulation.Initialization();
            Experiments.Initialization();
        }
        #endregion

        #region IPal CPU Inner classes
        /// <summary>
        /// Holds the eleven scene byte buffers exactly as received; the byte layouts are defined by
        /// the code that serializes the scene and by the native library, not by this class.
        /// </summary>
        private class CSceneBuffers
        {
            public void SetScene(
                byte[] parametersBuffer, byte[] mediaBuffer, byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer,
                byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer, byte[] iesLookupBuffer, byte[] lightImagesBuffer)
            {
                AllocateOrCopyAllBuffers(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                    lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer, lightImagesBuffer);
            }

            /// <summary>
            /// Only assigns references, so the same method serves both the first SetScene and later
            /// updates.
            /// </summary>
            void AllocateOrCopyAllBuffers(
                byte[] parametersBuffer, byte[] mediaBuffer, byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer,
                byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer, byte[] iesLookupBuffer, byte[] lightImagesBuffer)
            {
                parametersHolder = parametersBuffer;
                mediaHolder = mediaBuffer;
                objectsHolder = objectsBuffer;
                boundsHolder = boundsBuffer;
                detectorsHolder = detectorsBuffer;
                lightsHolder = lightsBuffer;
                spectumsHolder = spectrumsBuffer;
                wavesHolder = wavesBuffer;
                refractiveIndicesHolder = refractiveIndicesBuffer;
                iesLookupHolder = iesLookupBuffer;
                lightImagesHolder = lightImagesBuffer;
            }

            /// <summary>
            /// The lengths of all eleven buffers are checked before anything is replaced, so a
            /// mismatch leaves the previous scene fully in place.
            /// </summary>
            public void ApplyUpdatedScene(
                byte[] parametersBuffer, byte[] mediaBuffer, byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer,
                byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer, byte[] iesLookupBuffer, byte[] lightImagesBuffer)
            {
                // Throws a NullReferenceException instead of the message below if SetScene was
                // never called, because the stored holders start as null.
                if (parametersHolder.Length != parametersBuffer.Length || mediaHolder.Length != mediaBuffer.Length ||
                    objectsHolder.Length != objectsBuffer.Length || boundsHolder.Length != boundsBuffer.Length || detectorsHolder.Length != detectorsBuffer.Length ||
                    lightsHolder.Length != lightsBuffer.Length || spectumsHolder.Length != spectrumsBuffer.Length ||
                    wavesHolder.Length != wavesBuffer.Length || refractiveIndicesHolder.Length != refractiveIndicesBuffer.Length ||
                    iesLookupHolder.Length != iesLookupBuffer.Length || lightImagesHolder.Length != lightImagesBuffer.Length)
                {
                    throw new Exception("Scene size is different!");
                }
                AllocateOrCopyAllBuffers(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                    lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer, lightImagesBuffer);
            }



            /// <summary>
            /// Each getter returns the stored reference directly, and the step-based helper passes
            /// these arrays to the native routines.
            /// </summary>
            public byte[] GetParametersBuffer() { return parametersHolder; }
            public byte[] GetMediaBuffer() { return mediaHolder; }
            public byte[] GetPhysicalObjectsBuffer() { return objectsHolder; }
            public byte[] GetBoundsBuffer() { return boundsHolder; }
            public byte[] GetDetectorsBuffer() { return detectorsHolder; }
            public byte[] GetLightSourcesBuffer() { return lightsHolder; }
            public byte[] GetSpectrumsBuffer() { return spectumsHolder; }
            public byte[] GetWavesBuffer() { return wavesHolder; }
            public byte[] GetRefractiveIndicesBuffer() { return refractiveIndicesHolder; }
            public byte[] GetIESLookupBuffer() { return iesLookupHolder; }
            public byte[] GetLightImagesBuffer() { return lightImagesHolder; }



            /// <summary>
            /// All holders stay null until SetScene; the step-based calls pass whatever is stored
            /// here to native code.
            /// </summary>
            byte[] parametersHolder = null;
            byte[] mediaHolder = null;
            byte[] objectsHolder = null;
            byte[] boundsHolder = null;
            byte[] detectorsHolder = null;
            byte[] lightsHolder = null;
            byte[] spectumsHolder = null;
            byte[] wavesHolder = null;
            byte[] refractiveIndicesHolder = null;

            byte[] iesLookupHolder = null;
            byte[] lightImagesHolder = null;
        }
        /// <summary>
        /// Owns the random state shared by every native simulation call: 2 * 1024 * 1024 uints,
        /// read by the native routines as 1024 * 1024 two-element pairs.
        /// </summary>
        private class CRngData
        {
            uint[] rngDataHolder;
            public void Initialization()
            {
                // 2 * 1024 * 1024 = 2097152 elements, which is twice the number of pairs filled in
                // InitializeRNG.
                rngDataHolder = new uint[2 * 1024 * 1024];
            }
            public void InitializeRNG()
            {
                // write some values to the holder
                System.Random rnd = new System.Random();
                // Fills both words of each pair from a time-seeded System.Random, so each new
                // instance starts from a different state.
                for (int i = 0; i < 1024 * 1024; ++i)
                {
                    rngDataHolder[i * 2] = (uint)(rnd.Next() * 2);
                    rngDataHolder[i * 2 + 1] = (uint)(rnd.Next() * 2);
                }
            }
            public uint[] GetRngDataBuffer() { return rngDataHolder; }
        }
        /// <summary>
        /// Holds no state; it only supplies the portion-based SimulatePortion path used by the
        /// public overload.
        /// </summary>
        private class CSimulationRayTracing
        {
            public void Initialization(Int32 sizeOfFloatType)
            {
            }
            /// <summary>
            /// Does no work and returns 0 for any input.
            /// </summary>
            public long SimulatePortion(Int32[] globalWorkSize, Int32[] localWorkSize, Int32 raysPerKernel, Int32 gridCols, Int32 gridRows, Int64 gridOffset,
                CRngData rngData, CSceneBuffers sceneBuffers, CSimulationParameters simulationParameters, CPixelDetectorBuffers detectorBuffers)
            {
                long ret = 0;

                return ret;
            }
        }
        /// <summary>
        /// Keeps the integer and double parameter arrays that every native call receives, indexed
        /// by the SimulationParametersInt and SimulationParametersFloat enums.
        /// </summary>
        private class CSimulationParameters
        {
            public void Initialization()
            {
                // The enum values used as indices must stay below 19 and 13 respectively, or
                // SetParamInt and SetParamFloat throw IndexOutOfRangeException.
                simParamsInt = new Int32[19];
                simParamsFloat = new Double[13];

                // Sizes a byte holder to the serialized double array and fills it once, so
                // WriteToDevice can later serialize into it again.
                simParamsFloatHolder = new byte[Utils.GetSize(simParamsFloat)];
                Utils.Serialize(simParamsFloat, ref simParamsFloatHolder);
            }

            /// <summary>
            /// Refreshes the serialized byte copy of the doubles; the native calls in this class
            /// receive simParamsFloat itself, not this holder.
            /// </summary>
            public void WriteToDevice()
            {
                Utils.Serialize(simParamsFloat, ref simParamsFloatHolder);
                return;
            }
            /// <summary>
            /// Empty because the native routines work on the managed arrays directly, so no copy
            /// back is needed.
            /// </summary>
            public void ReadFromDevice() { }


            /// <summary>
            /// The enum value is cast to an index into the array, so enum values and native indices
            /// must agree.
            /// </summary>
            public void SetParamInt(SimulationParametersInt index, Int32 value)
            {
                simParamsInt[(int)index] = value;
            }
            public void SetParamFloat(SimulationParametersFloat index, double value)
            {
                simParamsFloat[(int)index] = value;
            }


            public Int32[] GetSimParamsIntBuffer() { return simParamsInt; }
            public double[] GetSimParamsFloatBuffer() { return simParamsFloat; }




            Int32[] simParamsInt;
            double[] simParamsFloat;
            byte[] simParamsFloatHolder;
        }
        private class CGenerationParameters
        {
            public void Initialization() { }
        }
        private class CPixelDetectorProcessing
        {
            public void Initialization() { }
        }
        /// <summary>
        /// Stores all detectors in one flat double array of six values per pixel, with detectors
        /// laid end to end and a per-detector pixel offset array.
        /// </summary>
        private class CPixelDetectorBuffers
        {
            double[] detectorData = null;
            // not used for InfrastructureOnCPU
            byte[] detectorDataHolder = null;

            /// <summary>
            /// Three bytes per pixel in imageData, matching the 24-bit RGB bitmap that
            /// GetDetectorImage builds.
            /// </summary>
            const Int32 bytesPerPixel = 3;

            /// <summary>
            /// Each pixel uses six consecutive doubles: flux, red, green, blue, hits and lumens at
            /// the offsets 0 to 5 below.
            /// </summary>
            const Int32 cPixelSize = 6;
            const Int32 cPixelFluxOffset = 0;
            const Int32 cPixelRedOffset = 1;
            const Int32 cPixelGreenOffset = 2;
            const Int32 cPixelBlueOffset = 3;
            const Int32 cPixelHitsOffset = 4;
            const Int32 cPixelLumensOffset = 5;

            /// <summary>
            /// These offsets count pixels, not doubles; multiply by cPixelSize to index
            /// detectorData or by bytesPerPixel to index imageData.
            /// </summary>
            Int32[] detectorDataOffsets = null;
            byte[] imageData = null;
            Int32 numOfDetectors = 0;
            Int32[] detectorWidthArray = null;
            Int32[] detectorHeightArray = null;
            /// <summary>
            /// Starts with one 10×10 detector, 100 pixels, so the buffers are never null after
            /// construction.
            /// </summary>
            public CPixelDetectorBuffers()
            {
                ReInitialization(1, new Int32[] { 10 }, new Int32[] { 10 });
            }


            /// <summary>
            /// Only checks that there is at least one detector and that both arrays are non-null
            /// and non-empty; arrays shorter than nDetectors fail later with
            /// IndexOutOfRangeException in the sizing loop.
            /// </summary>
            void CheckResizeArgs(int nDetectors, Int32[] widthArray, Int32[] heightArray)
            {
                if (nDetectors < 1) throw new Exception();
                if (widthArray == null || heightArray == null) throw new Exception();
                if (widthArray.Length < 1 || heightArray.Length < 1) throw new Exception();
            }

            /// <summary>
            /// Computes each detector's pixel offset as a running sum, then allocates every buffer
            /// for the total. Example: detectors of 10×10 and 4×5 get offsets 0 and 100, totalling
            /// 120 pixels, so detectorData holds 720 doubles and imageData 360 bytes.
            /// </summary>
            public void ReInitialization(int nDetectors, Int32[] widthArray, Int32[] heightArray)
            {
                CheckResizeArgs(nDetectors, widthArray, heightArray);
                try
                {
                    numOfDetectors = nDetectors;
                    detectorWidthArray = widthArray;
                    detectorHeightArray = heightArray;

                    // The fields above are assigned before sizing, so if this loop throws they
                    // already hold the new arguments while the data arrays keep their old sizes.
                    detectorDataOffsets = new Int32[numOfDetectors];
                    Int32 sizeOfDetectorData = 0;
                    for (int i = 0; i < numOfDetectors; ++i)
                    {
                        Int32 width = detectorWidthArray[i];
                        Int32 height = detectorHeightArray[i];
                        if (width == 0 || height == 0) throw new Exception(
                            string.Format("Error: DetectorId={0}, Width={1}, Height={2}", i, width, height));

                        detectorDataOffsets[i] = sizeOfDetectorData;
                        // Width times height is added after the offset is stored, so each
                        // detector's offset is the sum of all earlier detectors' pixel counts.
                        sizeOfDetectorData += width * height;
                    }

                    // Six doubles per pixel; the byte holder is sized from the serialized length
                    // of this array.
                    detectorData = new double[sizeOfDetectorData * cPixelSize];
                    detectorDataHolder = new byte[Utils.GetSize(detectorData)];
                    imageData = new byte[sizeOfDetectorData * bytesPerPixel];
                }
                catch (OutOfHostMemoryComputeException)
                {
                    throw new OclDetectorAllocationException();
                }
            }

            public void ClearDetectorData()
            {
                for (int i = 0; i < detectorDataHolder.Length; i++)
                    detectorDataHolder[i] = 0;
            }

            public void ReadDetectorData() { }

            public double[] GetDetectorData()
            {
                return detectorData;
            }

            public Int32 GetPixelSize()
            {
                return cPixelSize;
            }
            /// <summary>
            /// Copies one detector's RGB bytes from imageData into a new 24-bit bitmap row by row;
            /// detectorId must be below numOfDetectors, and negative ids are not checked.
            /// </summary>
            public Bitmap GetDetectorImage(Int32 detectorId)
            {
                if (!(detectorId < numOfDetectors)) throw new Exception();
                Int32 width = detectorWidthArray[detectorId];
                Int32 height = detectorHeightArray[detectorId];
                // Converts the detector's pixel offset to a byte offset; for the second detector
                // in the 10×10 and 4×5 example this is 3 * 100 = 300.
                Int32 offset = bytesPerPixel * detectorDataOffsets[detectorId];

                Bitmap resultImage = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                BitmapData BmpData = resultImage.LockBits(new Rectangle(0, 0,
                    resultImage.Width, resultImage.Height), ImageLockMode.WriteOnly, resultImage.PixelFormat);
                // Bitmap rows can be padded past width * 3 bytes, so the destination row start
                // uses the stride while the source uses the tightly packed width; a width of 10
                // gives 30 bytes copied into a 32-byte row.
                Int32 stride = BmpData.Stride;

                Int32 widthBytesPerPixel = width * bytesPerPixel;
                for (int y = 0; y < height; ++y)
                {
                    Int32 srcIdx = y * width * bytesPerPixel;
                    Int32 dstIdx = y * stride;
                    IntPtr scan0 = new IntPtr(BmpData.Scan0.ToInt64() + dstIdx);
                    // Copies exactly one row of pixel bytes, so the padding bytes at the end of
                    // each bitmap row are left as they are.
                    System.Runtime.InteropServices.Marshal.Copy(imageData, offset + srcIdx, scan0, widthBytesPerPixel);
                }
                resultImage.UnlockBits(BmpData);
                return resultImage;
            }
            /// <summary>
            /// Returns only the flux value of each pixel, reading every sixth double starting at
            /// the detector's first pixel.
            /// </summary>
            public double[] GetSingleDetectorData(Int32 detectorId)
            {
                if (!(detectorId < numOfDetectors)) throw new Exception();
                // In the 10×10 and 4×5 example, detector 1 starts at double 100 * 6 = 600 and
                // returns 20 values read from 600, 606, 612 and so on.
                Int32 offset = detectorDataOffsets[detectorId] * cPixelSize;
                Int32 size = detectorWidthArray[detectorId] * detectorHeightArray[detectorId];

                double[] ret = new double[size];
                for (int i = 0; i < size; ++i)
                {
                    ret[i] = detectorData[offset + i * cPixelSize];
                }
                return ret;
            }
            /// <summary>
            /// Returns the offset in pixels, not in doubles.
            /// </summary>
            public Int32 GetDetectorOffset(Int32 detectorId)
            {
                if (!(detectorId < numOfDetectors)) throw new Exception();
                return detectorDataOffsets[detectorId];
            }

            public double[] GetDetectorDataBuffer() { return detectorData; }
            public Int32[] GetDetectorDataOffsetsBuffer() { return detectorDataOffsets; }
            public byte[] GetImageDataBuffer() { return imageData; }

            /// <summary>
            /// The result is indexed [x, y] while the source is stored row by row; this and the two
            /// similar methods below differ only in the slot they read, and none checks detectorId.
            /// </summary>
            public double[,] GetRawFluxData(int detectorId)
            {
                Int32 width = detectorWidthArray[detectorId];
                Int32 height = detectorHeightArray[detectorId];
                Int32 offset = detectorDataOffsets[detectorId] * cPixelSize;

                double[,] data = new double[width, height];
                for (Int32 x = 0; x < width; ++x)
                {
                    for (Int32 y = 0; y < height; ++y)
                    {
                        // Row-major pixel index: for a detector 4 pixels wide, pixel (1, 2) is
                        // index 1 + 2 * 4 = 9, so its flux sits at offset + 54.
                        Int32 index = x + y * width;
                        data[x, y] = detectorData[offset + index * cPixelSize + cPixelFluxOffset];
                    }
                }
                return data;
            }
            public double[,] GetRawHitsData(int detectorId)
            {
                Int32 width = detectorWidthArray[detectorId];
                Int32 height = detectorHeightArray[detectorId];
                Int32 offset = detectorDataOffsets[detectorId] * cPixelSize;

                double[,] data = new double[width, height];
                for (Int32 x = 0; x < width; ++x)
                {
                    for (Int32 y = 0; y < height; ++y)
                    {
                        Int32 index = x + y * width;
                        data[x, y] = detectorData[offset + index * cPixelSize + cPixelHitsOffset];
                    }
                }
                return data;
            }
            public double[,] GetRawLumensData(int detectorId)
            {
                Int32 width = detectorWidthArray[detectorId];
                Int32 height = detectorHeightArray[detectorId];
                Int32 offset = detectorDataOffsets[detectorId] * cPixelSize;

                double[,] data = new double[width, height];
                for (Int32 x = 0; x < width; ++x)
                {
                    for (Int32 y = 0; y < height; ++y)
                    {
                        Int32 index = x + y * width;
                        data[x, y] = detectorData[offset + index * cPixelSize + cPixelLumensOffset];
                    }
                }
                return data;
            }

        }
        private class CImageProcessing
        {
            public void Initialization() { }
        }

        /// <summary>
        /// Owns the ray array used by the step-based path, which is filled by GenerateRays,
        /// advanced by SimulateSingleStep and shared by reference through GetRays and SetRays.
        /// </summary>
        private class CStepBasedSimulation
        {
            public void Initialization()
            {
                // Capacity of 131072 rays, the limit that GenerateRays enforces.
                arrRays = new oclRay[128 * 1024];
            }

            public void GenerateRays(int numRaysToSimulate, int gridCols, int gridRows, long gridOffset, int spectrumId, CRngData rngData, CSceneBuffers sceneBuffers, CSimulationParameters simulationParameters)
            {
                // Prevents the native routine from writing beyond the default ray array; this
                // check uses the fixed limit, not the length of an array supplied through SetRays.
                if (numRaysToSimulate > 128 * 1024) throw new Exception();

                simulationParameters.SetParamInt(SimulationParametersInt.GridNumColumns, gridCols);
                simulationParameters.SetParamInt(SimulationParametersInt.GridNumRows, gridRows);
                // Splits the 64-bit offset into two 32-bit halves because the parameter array
                // holds Int32 values. Example: 0x100000005 gives low part 5 and high part 1.
                Int32 gridOffsetLowPart = (Int32)(gridOffset & 0xFFFFFFFF);
                Int32 gridOffsetHighPart = (Int32)(gridOffset >> 32);
                simulationParameters.SetParamInt(SimulationParametersInt.GridOffset_LowPart, gridOffsetLowPart);
                simulationParameters.SetParamInt(SimulationParametersInt.GridOffset_HighPart, gridOffsetHighPart);
                simulationParameters.SetParamInt(SimulationParametersInt.StepBasedSim_SpectrumId, spectrumId);
                // The grid and spectrum values set above stay in the shared parameter array, so
                // later calls such as SimulateSingleStep see them unless they are overwritten.
                simulationParameters.WriteToDevice();

                Int32[] arrParamsInt = simulationParameters.GetSimParamsIntBuffer();
                double[] arrParamsFloat = simulationParameters.GetSimParamsFloatBuffer();

                uint[] aRngData = rngData.GetRngDataBuffer();
                byte[] spectrums = sceneBuffers.GetSpectrumsBuffer();
                byte[] arrIesLookup = sceneBuffers.GetIESLookupBuffer();
                byte[] arrLightImages = sceneBuffers.GetLightImagesBuffer();
                byte[] objects = sceneBuffers.GetPhysicalObjectsBuffer();

                // numRaysToSimulate is the native work size, so only the first that many entries
                // of arrRays receive new rays.
                KxStepBasedSimulation_GenerateRays(numRaysToSimulate, arrRays, aRngData, objects,
                    spectrums, arrIesLookup, arrLightImages, arrParamsInt, arrParamsFloat);

                simulationParameters.ReadFromDevice();
            }

            public void SimulateSingleStep(int raysCount, CRngData rngData, CSceneBuffers sceneBuffers, CSimulationParameters simulationParameters, CPixelDetectorBuffers detectorBuffers)
            {
                // Each step processes one ray per work item, and this value stays in the shared
                // parameters after the call.
                simulationParameters.SetParamInt(SimulationParametersInt.RaysPerKernel, 1);
                simulationParameters.WriteToDevice();

                Int32[] arrParamsInt = simulationParameters.GetSimParamsIntBuffer();
                double[] arrParamsFloat = simulationParameters.GetSimParamsFloatBuffer();

                uint[] aRngData = rngData.GetRngDataBuffer();

                byte[] sceneParameters = sceneBuffers.GetParametersBuffer();

                byte[] objects = sceneBuffers.GetPhysicalObjectsBuffer();
                byte[] bounds = sceneBuffers.GetBoundsBuffer();
                byte[] media = sceneBuffers.GetMediaBuffer();
                byte[] waves = sceneBuffers.GetWavesBuffer();
                byte[] refractiveIndices = sceneBuffers.GetRefractiveIndicesBuffer();

                // raysCount sets how many leading rays are advanced; it should not be larger than
                // the number generated or set through SetRays.
                KxStepBasedSimulation_SimulateSingleStep(raysCount, arrRays, aRngData, sceneParameters, media, objects,
                    bounds, waves, refractiveIndices, arrParamsInt, arrParamsFloat);

                simulationParameters.ReadFromDevice();

            }

            /// <summary>
            /// Returns the live array; its length stays at the allocated capacity no matter how
            /// many rays were generated.
            /// </summary>
            public oclRay[] GetRays()
            {
                return arrRays;
            }
            /// <summary>
            /// The replacement array is used as is, and its length is not checked against later
            /// raysCount or numRaysToSimulate values.
            /// </summary>
            public void SetRays(oclRay[] rays)
            {
                arrRays = rays;
            }

            private oclRay[] arrRays;
        }
        private class CExperiments
        {
            public void Initialization() { }
        }
        #endregion
    }
}
