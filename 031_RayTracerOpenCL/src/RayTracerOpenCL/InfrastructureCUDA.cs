/*
 * Routes every ray-tracing and detector-imaging call to one of two CUDA back ends, one computing
 * in double precision and one in float, with the choice held in currentVersion and read through
 * Active. The constructor initialises CUDA, then tries to build each back end the configuration
 * asks for, and defaults to the double one when it was built. The direct scene path serialises a
 * SceneDefinition_OpenCL, uploads it, stores it in lastScene and records per-detector sizes. Later
 * simulation calls read lastScene to push a light's parameters to the device before delegating.
 * Detector reads combine several device kernels into one DetectorData result.
 */
using System;
using System.Diagnostics;
using RayTracerOpenCL.OCLDouble;

namespace RayTracerOpenCL
{
    /// <summary>
    /// Adapter that exposes the base interface while holding two generic CUDA implementations;
    /// apart from the light-source and scene-handling methods, members forward unchanged to Active.
    /// </summary>
    public class InfrastructureCUDA: InfrastructureInterface
    {
        /// <summary>
        /// Values pick which of the two generic back ends Active returns.
        /// </summary>
        private enum GPUVersion { Float = 0, Double = 1 }
        /// <summary>
        /// Overwritten at the end of the constructor, so this initial value only matters until
        /// construction completes.
        /// </summary>
        private GPUVersion currentVersion = GPUVersion.Double;

        /// <summary>
        /// Stays null when the configuration did not ask for it or when building it threw.
        /// </summary>
        private InfrastructureTemplateCUDA<double, OCLDouble.oclRay> infraDouble;
        /// <summary>
        /// Stays null when the configuration did not ask for it or when building it threw.
        /// </summary>
        private InfrastructureTemplateCUDA<float, OCLFloat.oclRay> infraFloat;

        /// <summary>
        /// Set only by the direct SetScene and ApplyUpdatedScene overloads; the byte-buffer
        /// overloads leave it unchanged.
        /// </summary>
        private SceneDefinition_OpenCL lastScene;
        /// <summary>
        /// Index of the light whose parameters were last sent to the device; -1 means none sent,
        /// which forces the next SetLightSourceParameters call to send them.
        /// </summary>
        private int cachedLightSourceIndex = -1;

        /// <summary>
        /// These four arrays are parallel and indexed by detector id; they are replaced together in
        /// InitDetectorBuffersFromScene and stay null until a direct-path scene with at least one
        /// detector is set.
        /// </summary>
        private int[] detectorWidths;
        private int[] detectorHeights;
        private double[] detectorSizesX;
        private double[] detectorSizesY;

        /// <summary>
        /// The cast gives the conditional a common type, since the two generic instantiations
        /// differ; every delegated call resolves Active at call time, so it follows the most recent
        /// Select call.
        /// </summary>
        private InfrastructureInterface Active
            => currentVersion == GPUVersion.Double ? (InfrastructureInterface)infraDouble : infraFloat;

        // --- Version availability / selection ---

        public bool IsDoubleAvailable() => infraDouble != null;
        /// <summary>
        /// Availability means the constructor built that back end; it never changes after
        /// construction.
        /// </summary>
        public bool IsFloatAvailable() => infraFloat != null;

        /// <summary>
        /// Switching only changes where later calls go; scene data, detector buffers and parameters
        /// sent earlier remain on the back end that was active when they were sent.
        /// </summary>
        public void SelectDoubleVersion()
        {
            // Throws rather than switching to a back end that would make Active return null.
            if (!IsDoubleAvailable())
                throw new System.Exception("GPU Double infrastructure is not available.");
            currentVersion = GPUVersion.Double;
        }

        /// <summary>
        /// Same rule as SelectDoubleVersion, for the float back end.
        /// </summary>
        public void SelectFloatVersion()
        {
            if (!IsFloatAvailable())
                throw new System.Exception("GPU Float infrastructure is not available.");
            currentVersion = GPUVersion.Float;
        }

        // --- Constructor ---

        public InfrastructureCUDA(Configuration configuration)
        {
            // CUDA is initialised once here, before either back end is constructed, and its log is
            // copied to the debug logger.
            Log("InfrastructureCUDA() — initializing CUDA.");
            CUDATemplate.CUDACalc.InitCUDA();
            Log(CUDATemplate.CUDACalc.log.ToString());

            // Fixed to true, so the double branch runs whenever the configuration requests it.
            bool isFp64 = true;

            // --- Double sub-version ---
            if (configuration.InfrastructureDouble && isFp64)
            {
                // Each back end is built in its own try block, so a failure in one is logged and
                // the other can still be built.
                try
                {
                    // Times construction plus adapter assignment for the log line, shown with one
                    // decimal in seconds.
                    Stopwatch sw = Stopwatch.StartNew();
                    // The back end receives the configuration as its ToString() text rather than
                    // the object.
                    infraDouble = new InfrastructureTemplateCUDA<double, RayTracerOpenCL.OCLDouble.oclRay>(configuration.ToString());
                    // The adapter must match the template's numeric type, double here.
                    infraDouble.FloatTypeAdapter = new CxFloatTypeAdapter_Double();
                    sw.Stop();
                    Log($"GPU Double infrastructure ready ({sw.Elapsed.TotalSeconds:F1}s).");
                }
                catch (System.Exception ex)
                {
                    Log($"GPU Double infrastructure FAILED: {ex.Message}");
                }
            }

            // --- Float sub-version ---
            if (configuration.InfrastructureFloat)
            {
                // Mirrors the double branch, with the float element type and float adapter.
                try
                {
                    Stopwatch sw = Stopwatch.StartNew();
                    infraFloat = new InfrastructureTemplateCUDA<float, RayTracerOpenCL.OCLFloat.oclRay>(configuration.ToString());
                    infraFloat.FloatTypeAdapter = new CxFloatTypeAdapter_Float();
                    sw.Stop();
                    Log($"GPU Float infrastructure ready ({sw.Elapsed.TotalSeconds:F1}s).");
                }
                catch (System.Exception ex)
                {
                    Log($"GPU Float infrastructure FAILED: {ex.Message}");
                }
            }

            // With neither back end built, every Active call would fail, so construction is
            // aborted here.
            if (!IsDoubleAvailable() && !IsFloatAvailable())
                throw new System.Exception("No GPU infrastructure could be initialized.");

            // Prefer Double by default, fall back to Float
            currentVersion = IsDoubleAvailable() ? GPUVersion.Double : GPUVersion.Float;
        }

        /// <summary>
        /// All messages from this class go to the shared logger's debug channel.
        /// </summary>
        private static void Log(string message) => CxLogger.Instance.DebugMessage(message);

        // Called at the end of SetScene / ApplyUpdatedScene to record
        // detector dimensions and allocate buffers before CalculateDetectors runs.
        private void InitDetectorBuffersFromScene(SceneDefinition_OpenCL scene)
        {
            // With zero detectors the method returns early, so the previous scene's detector sizes
            // and buffers are kept.
            int n = scene.detectors.Count;
            if (n == 0) return;

            // New arrays are filled locally and assigned to the fields only when complete.
            int[] widths = new int[n];
            int[] heights = new int[n];
            double[] sizesX = new double[n];
            double[] sizesY = new double[n];

            for (int i = 0; i < n; i++)
            {
                // Non-positive widths or heights are clamped to 1, so a detector declared 0 by 480
                // is recorded and allocated as 1 by 480.
                widths[i] = scene.detectors[i].width > 0 ? scene.detectors[i].width : 1;
                heights[i] = scene.detectors[i].height > 0 ? scene.detectors[i].height : 1;
                // Physical extent is max minus min, so xMin -5 and xMax 5 give a size of 10; the
                // value is only reported back through GetDetectorData.
                sizesX[i] = scene.detectors[i].xMax - scene.detectors[i].xMin;
                sizesY[i] = scene.detectors[i].yMax - scene.detectors[i].yMin;
            }

            // The fields are read later by CalculateDetectors_Impl and GetDetectorData to size
            // each kernel launch.
            detectorWidths = widths;
            detectorHeights = heights;
            detectorSizesX = sizesX;
            detectorSizesY = sizesY;

            // Allocate detector buffers
            Active.Pixel_ReInitializeDetectorBuffers(n, widths, heights);
        }

        // Pre-serialized path
        public override void SetScene(byte[] parametersBuffer, byte[] mediaBuffer, byte[] objectsBuffer,
            byte[] boundsBuffer, byte[] detectorsBuffer, byte[] lightsBuffer, byte[] spectrumsBuffer,
            byte[] wavesBuffer, byte[] refractiveIndicesBuffer, byte[] iesLookupBuffer, byte[] lightImagesBuffer)
        {
            // The byte-buffer overloads only forward, so lastScene, the light cache and the
            // detector size arrays stay as they were.
            Active.SetScene(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer, lightImagesBuffer);
        }

        // Pre-serialized path
        public override void ApplyUpdatedScene(byte[] parametersBuffer, byte[] mediaBuffer, byte[] objectsBuffer,
            byte[] boundsBuffer, byte[] detectorsBuffer, byte[] lightsBuffer, byte[] spectrumsBuffer,
            byte[] wavesBuffer, byte[] refractiveIndicesBuffer, byte[] iesLookupBuffer, byte[] lightImagesBuffer)
        {
            Active.ApplyUpdatedScene(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer, lightImagesBuffer);
        }

        // Direct scene path
        public override void SetScene(SceneDefinition_OpenCL scene)
        {
            // Serialises into the same buffer set the byte-buffer overload takes, except that
            // light images are passed straight from the scene.
            InfrastructureOnCPU.SerializeScene(scene,
                out byte[] parametersBuffer, out byte[] mediaBuffer, out byte[] objectsBuffer,
                out byte[] boundsBuffer, out byte[] detectorsBuffer, out byte[] lightsBuffer,
                out byte[] spectrumsBuffer, out byte[] wavesBuffer, out byte[] refractiveIndicesBuffer,
                out byte[] iesLookupBuffer);

            Active.SetScene(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer,
                scene.LightImages);
            // Storing the scene lets SetLightSourceParameters read lights, objects and
            // polarization, and resetting the cache forces those light values to be re-sent for
            // the new scene.
            lastScene = scene;
            cachedLightSourceIndex = -1;
            // The object and wave counts are sent after the scene upload, and detector buffers are
            // allocated last.
            Active.SetSimulationParamInt(SimulationParametersInt.PhysicalObjectCount, scene.pObjects.Count);
            Active.SetSimulationParamInt(SimulationParametersInt.WavesCount, scene.waves.Count);
            InitDetectorBuffersFromScene(scene);
        }

        // Direct scene path
        public override void ApplyUpdatedScene(SceneDefinition_OpenCL scene)
        {
            // Same sequence as the direct SetScene, but the upload goes through the back end's
            // ApplyUpdatedScene.
            InfrastructureOnCPU.SerializeScene(scene,
                out byte[] parametersBuffer, out byte[] mediaBuffer, out byte[] objectsBuffer,
                out byte[] boundsBuffer, out byte[] detectorsBuffer, out byte[] lightsBuffer,
                out byte[] spectrumsBuffer, out byte[] wavesBuffer, out byte[] refractiveIndicesBuffer,
                out byte[] iesLookupBuffer);

            Active.ApplyUpdatedScene(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer, iesLookupBuffer,
                scene.LightImages);
            // The cache is reset here too, so light values are re-sent after the update even when
            // the light index stays the same.
            lastScene = scene;
            cachedLightSourceIndex = -1;
            Active.SetSimulationParamInt(SimulationParametersInt.PhysicalObjectCount, scene.pObjects.Count);
            Active.SetSimulationParamInt(SimulationParametersInt.WavesCount, scene.waves.Count);
            InitDetectorBuffersFromScene(scene);
        }

        /// <summary>
        /// Per-light values are sent to the device only when the light index changes, but the
        /// pattern offset and offsetRayId are sent on every call. With no direct-path scene loaded,
        /// only the pattern offset and offsetRayId are sent.
        /// </summary>
        private void SetLightSourceParameters(int lightSourceIndex, oclVector lsOffset, int offsetRayId)
        {
            // Skipped when the same light was sent last, because none of these values change
            // between calls for one scene.
            if (lastScene != null && lightSourceIndex != cachedLightSourceIndex)
            {
            cachedLightSourceIndex = lightSourceIndex;
                // The light index must be valid in lastScene.lights, and the light's objectID must
                // be valid in lastScene.pObjects.
                OCLDouble.oclLightSource lightSource = lastScene.lights[lightSourceIndex];
                int physicalObjectId = lightSource.objectID;
                OCLDouble.oclPhysicalObject physicalObject = lastScene.pObjects[physicalObjectId];
                Active.SetSimulationParamInt(SimulationParametersInt.LightSourceLightSourceId, lightSourceIndex);
                Active.SetSimulationParamInt(SimulationParametersInt.LightSourcePhysicalObjectId, physicalObjectId);
                Active.SetSimulationParamInt(SimulationParametersInt.LightSourcePositionType, (int)lightSource.posType);
                Active.SetSimulationParamInt(SimulationParametersInt.LightSourceDirectionType, (int)lightSource.dirType);
                Active.SetSimulationParamInt(SimulationParametersInt.LightSourceIESIndex, lightSource.iesIndex);
                Active.SetSimulationParamInt(SimulationParametersInt.LightSourceIESType, (int)lightSource.iesType);
                Active.SetSimulationParamInt(SimulationParametersInt.LightSourceImageIndex, lightSource.imageIndex);
                Active.SetSimulationParamInt(SimulationParametersInt.SpectrumIndex, lightSource.spectrumIndex);
                Active.SetSimulationParamInt(SimulationParametersInt.SpectrumLength, lightSource.spectrumLength);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourceCosTheta1Min, lightSource.cos_theta1_min);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourceCosTheta1Max, lightSource.cos_theta1_max);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourceCosTheta2Min, lightSource.cos_theta2_min);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourceCosTheta2Max, lightSource.cos_theta2_max);
                // Aperture values come from the physical object the light is attached to, not from
                // the light itself.
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePhysicalObjectApertureX, physicalObject.surfaceGeometry.geometry.aperture.ap_x);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePhysicalObjectApertureY, physicalObject.surfaceGeometry.geometry.aperture.ap_y);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePhysicalObjectApertureMajorAxisAngle, physicalObject.surfaceGeometry.geometry.aperture.majorAxisAngle);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePower, lightSource.power);
                // Total light power is spread evenly over the light's rays.
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePowerPerRay, lightSource.power / lightSource.raysCount);
                // Scales the full sphere by ray count and the constant, so with 1000 rays the
                // value is 4π / 1000 / 683.02, about 1.84e-5.
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourceIESFactor, (4.0 * Math.PI) / lightSource.raysCount / 683.02);
                LightPolarization polarization = null;
                // The null-conditional leaves polarization null when the scene has no polarization
                // table; TryGetValue sets it to null when this light has no entry. Either way, the
                // values below fall back to type 0 and zero axis and degree.
                lastScene.lightPolarization?.TryGetValue(lightSourceIndex, out polarization);
                Active.SetSimulationParamInt(SimulationParametersInt.LightSourcePolType, polarization != null ? (int)polarization.Type : 0);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePolAxisX, polarization != null ? polarization.AxisX : 0.0);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePolAxisY, polarization != null ? polarization.AxisY : 0.0);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePolAxisZ, polarization != null ? polarization.AxisZ : 0.0);
                Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePolDegree, polarization != null ? polarization.Degree : 0.0);
            }
            // These follow the cached block because the pattern offset and offsetRayId can differ
            // on each call for the same light.
            Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePatternOffsetX, lsOffset.x);
            Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePatternOffsetY, lsOffset.y);
            Active.SetSimulationParamFloat(SimulationParametersFloat.LightSourcePatternOffsetZ, lsOffset.z);
            Active.SetSimulationParamInt(SimulationParametersInt.OffsetRayId, offsetRayId);
        }

        // --- Simulation params ---

        public override long SimulatePortion(int lightSourceIndex, int[] globalWorkSize, int[] localWorkSize,
            int raysPerKernel, int gridCols, int gridRows, long gridOffset, int offsetRayId)
        {
            // Grid-generated rays use the default pattern offset.
            SetLightSourceParameters(lightSourceIndex, default(oclVector), offsetRayId);
            // Light parameters are sent first so the portion runs with the chosen light; the grid
            // overload ignores nothing but the index, which it already used.
            return Active.SimulatePortion(globalWorkSize, localWorkSize, raysPerKernel, gridCols, gridRows, gridOffset);
        }

        public override long SimulatePortion(int lightSourceIndex, double[] positions, double[] normals, double[] fluxes,
            int[] waveids, bool reusePreviousRays, oclVector lsOffset, int offsetRayId, int[] globalWorkSize, int[] localWorkSize)
        {
            // Caller-supplied rays carry their own pattern offset, which is sent with the light
            // values before the portion runs.
            SetLightSourceParameters(lightSourceIndex, lsOffset, offsetRayId);
            // reusePreviousRays is passed through unchanged; its handling belongs to the back end.
            return Active.SimulatePortion(positions, normals, fluxes, waveids, reusePreviousRays, globalWorkSize, localWorkSize);
        }

        public override void GenerateRays(int numRaysToSimulate, int lightSourceIndex, int gridCols, int gridRows,
            int spectrumId, long gridOffset, int offsetRayId)
        {
            // Ray generation uses the grid path's default pattern offset; the argument order for
            // the back end differs from this overload's, with spectrumId moved to the end.
            SetLightSourceParameters(lightSourceIndex, default(oclVector), offsetRayId);
            Active.GenerateRays(numRaysToSimulate, gridCols, gridRows, gridOffset, spectrumId);
        }

        /// <summary>
        /// This and the parameter setters below forward without touching the light cache, so values
        /// set here can be overwritten by the next light-indexed simulation call.
        /// </summary>
        public override void InitializeRNG() => Active.InitializeRNG();

        public override void SetSimulationParamInt(SimulationParametersInt index, int value)
            => Active.SetSimulationParamInt(index, value);

        public override void SetSimulationParamFloat(SimulationParametersFloat index, double value)
            => Active.SetSimulationParamFloat(index, value);

        public override void WriteGenerationParametersToDevice()
            => Active.WriteGenerationParametersToDevice();

        public override void SetGenerationParam(GenerationParamId index, double value)
            => Active.SetGenerationParam(index, value);

        // --- Simulation ---

        public override long SimulatePortion(int[] globalWorkSize, int[] localWorkSize, int raysPerKernel,
            int gridCols, int gridRows, long gridOffset)
            => Active.SimulatePortion(globalWorkSize, localWorkSize, raysPerKernel, gridCols, gridRows, gridOffset);

        /// <summary>
        /// The overloads without a light index send no light parameters, so they run with whatever
        /// was last sent to the active back end.
        /// </summary>
        public override long SimulatePortion(double[] positions, double[] normals, double[] fluxes, int[] waveids,
            bool reusePreviousRays, int[] globalWorkSize, int[] localWorkSize)
            => Active.SimulatePortion(positions, normals, fluxes, waveids, reusePreviousRays, globalWorkSize, localWorkSize);

        public override void GenerateRays(int numRaysToSimulate, int gridCols, int gridRows, long gridOffset, int spectrumId)
            => Active.GenerateRays(numRaysToSimulate, gridCols, gridRows, gridOffset, spectrumId);

        /// <summary>
        /// The ray accessors and single-step calls below act only on the active back end's current
        /// buffers.
        /// </summary>
        public override int GetPortionSizeRaysFromCPU() => Active.GetPortionSizeRaysFromCPU();

        public override void SimulateSingleStep(int raysCount) => Active.SimulateSingleStep(raysCount);

        public override OCLDouble.oclRay[] GetRays() => Active.GetRays();

        public override void SetRays(OCLDouble.oclRay[] rays) => Active.SetRays(rays);

        public override void PropagateRays(double[] hitPoint, double[] normal, double[] oldDirection, double[] oldFlux,
            ref double[] newDirection, ref double[] newFlux, double[] randoms, int[] paramsInt, float[] paramsFloat, ref int[] status)
            => Active.PropagateRays(hitPoint, normal, oldDirection, oldFlux, ref newDirection, ref newFlux, randoms, paramsInt, paramsFloat, ref status);

        // --- Detector image generation ---

        public override void Pixel_NormalizeHeatMap(int detectorId, int width, int height)
            => Active.Pixel_NormalizeHeatMap(detectorId, width, height);

        /// <summary>
        /// The image and normalisation methods below forward directly; the composite flows in
        /// CalculateDetectors_Impl and GetDetectorData show the order they are meant to run in.
        /// </summary>
        public override void Pixel_GrayScaleHeatMap(int detectorId, int width, int height)
            => Active.Pixel_GrayScaleHeatMap(detectorId, width, height);

        public override void Pixel_LumensGrayScale(int detectorId, int width, int height)
            => Active.Pixel_LumensGrayScale(detectorId, width, height);

        public override void Pixel_SpectralData(int detectorId, int width, int height)
            => Active.Pixel_SpectralData(detectorId, width, height);

        public override void Pixel_AdjustDetectorData(int detectorId, int width, int height)
            => Active.Pixel_AdjustDetectorData(detectorId, width, height);

        public override void Pixel_SetParam_HardcodedMaxValue(double value)
            => Active.Pixel_SetParam_HardcodedMaxValue(value);

        public override void Pixel_SetParam_ScaleValue(double value)
            => Active.Pixel_SetParam_ScaleValue(value);

        public override void Pixel_SetParam_MaxValueMethod(MaxValueMethod value)
            => Active.Pixel_SetParam_MaxValueMethod(value);

        public override double Pixel_GetParam_ScaleValue()
            => Active.Pixel_GetParam_ScaleValue();

        public override MaxValueMethod Pixel_GetParam_MaxValueMethod()
            => Active.Pixel_GetParam_MaxValueMethod();

        public override void Pixel_WriteNormalizeParametersToDevice()
            => Active.Pixel_WriteNormalizeParametersToDevice();

        public override void Pixel_SetNormalizeParam(NormalizeParamId index, double value)
            => Active.Pixel_SetNormalizeParam(index, value);

        public override void Pixel_ClearDetectorData()
            => Active.Pixel_ClearDetectorData();

        public override void Pixel_ReadDetectorDataFromDevice()
            => Active.Pixel_ReadDetectorDataFromDevice();

        public override double[] Pixel_GetDetectorData() => Active.Pixel_GetDetectorData();

        public override int Pixel_GetPixelSize() => Active.Pixel_GetPixelSize();

        public override System.Drawing.Bitmap Pixel_GetDetectorImage(int detectorToUse)
            => Active.Pixel_GetDetectorImage(detectorToUse);

        public override double[] Pixel_GetSingleDetectorData(int detectorToUse)
            => Active.Pixel_GetSingleDetectorData(detectorToUse);

        /// <summary>
        /// This public allocator does not update the detector size arrays, so later
        /// CalculateDetectors_Impl and GetDetectorData calls still use the sizes from the last
        /// direct-path scene.
        /// </summary>
        public override void Pixel_ReInitializeDetectorBuffers(int nDetectors, int[] widthArray, int[] heightArray)
            => Active.Pixel_ReInitializeDetectorBuffers(nDetectors, widthArray, heightArray);

        public override int Pixel_GetDetectorOffset(int detectorId) => Active.Pixel_GetDetectorOffset(detectorId);

        public override double[,] Pixel_GetRawFluxData(int detectorId) => Active.Pixel_GetRawFluxData(detectorId);

        public override double[,] Pixel_GetRawHitsData(int detectorId) => Active.Pixel_GetRawHitsData(detectorId);

        public override double[,] Pixel_GetRawLumensData(int detectorId) => Active.Pixel_GetRawLumensData(detectorId);

        public override double[][,] Pixel_GetRawColorData(int detectorId) => Active.Pixel_GetRawColorData(detectorId);

        public override double[][,] Pixel_GetRawStokesData(int detectorId) => Active.Pixel_GetRawStokesData(detectorId);

        public override float[] GaussianBlur(System.Drawing.Bitmap srcBmp)
            => Active.GaussianBlur(srcBmp);

        /// <summary>
        /// Detector range is inclusive on both ends, so 0 to 2 processes three detectors.
        /// </summary>
        public override void CalculateDetectors_Impl(int detectorFrom, int detectorTo, bool heatMap)
        {
            // Unknown ids, or ids with no direct-path scene, fall back to a 1 by 1 size instead of
            // throwing.
            for (int id = detectorFrom; id <= detectorTo; id++)
            {
                int width  = detectorWidths  != null && id < detectorWidths.Length  ? detectorWidths[id]  : 1;
                int height = detectorHeights != null && id < detectorHeights.Length ? detectorHeights[id] : 1;

                // Normalisation parameters are written before each detector's kernel, so values
                // set since the last write take effect for this detector.
                Active.Pixel_WriteNormalizeParametersToDevice();
                // heatMap picks the normalised heat map kernel; otherwise the grayscale one runs,
                // and both are followed by the data adjustment.
                if (heatMap)
                    Active.Pixel_NormalizeHeatMap(id, width, height);
                else
                    Active.Pixel_GrayScaleHeatMap(id, width, height);

                Active.Pixel_AdjustDetectorData(id, width, height);
            }
        }

        /// <summary>
        /// Reads all detector data from the device once, derives the maxima, then runs four image
        /// kernels in sequence, fetching each bitmap right after the kernel that produces it.
        /// </summary>
        public override DetectorData GetDetectorData(int detectorId)
        {
            // An id beyond the known detectors yields a 1 by 1 result with no data rather than an
            // exception.
            if (detectorWidths == null || detectorId >= detectorWidths.Length)
                return new DetectorData(1, 1, 0);

            int width  = detectorWidths[detectorId];
            int height = detectorHeights[detectorId];

            // One device read serves all raw arrays taken below.
            Active.Pixel_ReadDetectorDataFromDevice();
            double[,] flux  = Active.Pixel_GetRawFluxData(detectorId);
            double[,] hits  = Active.Pixel_GetRawHitsData(detectorId);
            double[,] lumen = Active.Pixel_GetRawLumensData(detectorId);

            double maxFlux = 0.0, maxLumens = 0.0;
            // Loop bounds come from the flux array, so the lumen array is read with the same
            // bounds; both maxima start at zero, so an empty or all-negative array gives 0.
            for (int x = 0; x < flux.GetLength(0); x++)
            {
                for (int y = 0; y < flux.GetLength(1); y++)
                {
                    if (flux[x, y]  > maxFlux)   maxFlux   = flux[x, y];
                    if (lumen[x, y] > maxLumens) maxLumens = lumen[x, y];
                }
            }
            // The detector's offset is sent with each normalisation set so every kernel addresses
            // this detector's slice.
            int offset = Active.Pixel_GetDetectorOffset(detectorId);

            // Chroma: scaled to the maximum flux
            Active.Pixel_SetNormalizeParam(NormalizeParamId.MaxFluxValue, maxFlux);
            // Parameters are set, then written to the device, then the kernel runs; without the
            // write the kernel would use the previously written values.
            Active.Pixel_SetNormalizeParam(NormalizeParamId.Offset, offset);
            Active.Pixel_WriteNormalizeParametersToDevice();
            // The chroma image is taken from the spectral kernel, normalised to the flux maximum.
            Active.Pixel_SpectralData(detectorId, width, height);
            System.Drawing.Bitmap chroma = Active.Pixel_GetDetectorImage(detectorId);

            // Flux: shared scale with Heat map
            Active.Pixel_AdjustDetectorData(detectorId, width, height);
            // The flux bitmap is fetched after the adjustment kernel, which runs with the same
            // parameters just written for chroma.
            System.Drawing.Bitmap fluxImage = Active.Pixel_GetDetectorImage(detectorId);

            // The heat map reuses the flux maximum, so the flux and heat images share one scale.
            Active.Pixel_SetNormalizeParam(NormalizeParamId.MaxFluxValue, maxFlux);
            Active.Pixel_SetNormalizeParam(NormalizeParamId.Offset, offset);
            Active.Pixel_WriteNormalizeParametersToDevice();
            // Grayscale heat map output for this detector, fetched immediately below.
            Active.Pixel_GrayScaleHeatMap(detectorId, width, height);
            System.Drawing.Bitmap heat = Active.Pixel_GetDetectorImage(detectorId);

            // Intensity: independent scale
            Active.Pixel_SetNormalizeParam(NormalizeParamId.MaxFluxValue, maxLumens);
            // Intensity uses the lumen maximum, so its brightness is independent of the flux
            // images.
            Active.Pixel_SetNormalizeParam(NormalizeParamId.Offset, offset);
            Active.Pixel_WriteNormalizeParametersToDevice();
            Active.Pixel_LumensGrayScale(detectorId, width, height);
            System.Drawing.Bitmap intensity = Active.Pixel_GetDetectorImage(detectorId);

            // Physical sizes default to 0 when the arrays are missing or too short.
            double sizeX = detectorSizesX != null && detectorId < detectorSizesX.Length ? detectorSizesX[detectorId] : 0;
            double sizeY = detectorSizesY != null && detectorId < detectorSizesY.Length ? detectorSizesY[detectorId] : 0;

            // The maximum flux is passed in two argument positions; Stokes data is read only when
            // the last direct-path scene uses polarization, otherwise it is null.
            var result = new DetectorData(width, height, sizeX, sizeY, flux, hits, lumen, fluxImage, heat, intensity, maxLumens, maxFlux, maxFlux)
            {
                ChromaImage = chroma,
                Stokes      = lastScene != null && lastScene.UsesPolarization ? Active.Pixel_GetRawStokesData(detectorId) : null
            };

            return result;
        }

        /// <summary>
        /// The data-type and offset test calls forward to the active back end.
        /// </summary>
        public override void TestDataTypes(int[] hostTypes) => Active.TestDataTypes(hostTypes);

        public override void TestDataOffsets(int[] hostOffsets) => Active.TestDataOffsets(hostOffsets);
    }
}
