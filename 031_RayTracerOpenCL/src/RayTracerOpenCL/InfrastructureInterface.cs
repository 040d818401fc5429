using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

using RayTracerOpenCL.OCLDouble;

namespace RayTracerOpenCL
{
    /**
     * An interface to the OpenCL calculation engine.
     **/
    public abstract class InfrastructureInterface
    {
        #region General
        /**
         * Compiles the OpenCL Kernel, allocates all device buffers and initializes
         * all host buffers needed during calculation. Writes the scene to the GPU.
         **/
        public abstract void SetScene(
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
            byte[] lightImagesBuffer
        );

        /**
         * Same as SetScene, but only reployes the kernel!
         **/
        public abstract void ApplyUpdatedScene(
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
            byte[] lightImagesBuffer
        );

        /**
         * Clears all detectors and sets the seeds of the random number generator 
         * to _X_permuted = (seed1, seed2, seed3)
         **/
        public abstract void InitializeRNG();

        /**
         * Runs the OpenCL kernel. 
         * 
         * By default, global_work_size defines the number of kernels started
         * in parallel (they run different code, diverge). The indexes for them range
         * from 0-global_work_size-1. For each kernel invocation, a single ray is
         * shot. If Rays per Kernel (RPK) is > 1, than additional rays are
         * shot in a do-while loop inside the kernel.
         * 
         * global_workgroup_size specifies for each dimension, how many workgroups
         * should be started. Prferably a multiple of 32,64,128
         * 
         * @return - The number of milliseconds the kernel was running
         **/
        public abstract long SimulatePortion(int[] globalWorkSize, int[] localWorkSize, int raysPerKernel, int gridCols, int gridRows, long gridOffset);

        // For pilot ray/scene interaction
        public abstract long SimulatePortion(double[] positions, double[] normals, double[] fluxes, int[] waveids, bool reusePreviousRays, 
                                             int[] globalWorkSize, int[] localWorkSize);

        /**
         * Calculates what is the fastes local workgroup size for our ray_tracer
         * kernel. It's a helpful to try out different local workgroup sizes for 
         * newly bought graphic cards to see if more rays can be calculated in 
         * parralel.
         * But this function doesn't really help because it's the host program 
         * that decides a workgroupsize.
         **/
        public abstract long GetRayTracerKernel_PrefferedWorkGroupSize();

        /**
         * @return - the assumed number of work items that the opencl implementation
         * will be able to run in parallel
         * Should be run on the nvidia test cards that are used. 
         **/
        public abstract int GetPortionSizeRaysFromCPU();
        #endregion

        #region Raytracer Settings

        /**
         * Writes Simulation parameters to the GPU.
         * 
         * See ocl_source.cl_init_simulation_params() for more info.
         **/
        public abstract void SetSimulationParamInt(SimulationParametersInt index, int value);

        /**
         * Writes Simulation parameters to the GPU.
         * 
         * See ocl_source.cl_init_simulation_params() for more info.
         **/
        public abstract void SetSimulationParamFloat(SimulationParametersFloat index, double value);

        /** 
         * This function has to be called after setting up all generation parameters
         * un using SetGenerationParam!
         * 
         **/
        public abstract void WriteGenerationParametersToDevice();

        /**
         * Element 0 of "this.generation_params" gets the value passed
         **/
        public abstract void SetGenerationParam(GenerationParamId index, double value);

        /**
         * Debug stuff
         **/
        public abstract void Pixel_NormalizeHeatMap(int detectorId, int width, int height);
        
        /**
         * Debug stuff
         **/
        public abstract void Pixel_GrayScaleHeatMap(int detectorId, int width, int height);

        /**
         * Debug stuff
         **/
        public abstract void Pixel_LumensGrayScale(int detectorId, int width, int height);

        /**
         * Debug stuff
         **/
        public abstract void Pixel_SpectralData(int detectorId, int width, int height);

        /**
         * Debug stuff
         **/
        public abstract void Pixel_AdjustDetectorData(int detectorId, int width, int height);

        /// <summary>
        /// The Pixel_SetParam_* values take effect only after the corresponding parameters are
        /// written to the device.
        /// </summary>
        public abstract void Pixel_SetParam_HardcodedMaxValue(double value);

        public abstract void Pixel_SetParam_ScaleValue(double value);

        public abstract void Pixel_SetParam_MaxValueMethod(MaxValueMethod value);

        public abstract double Pixel_GetParam_ScaleValue();

        public abstract MaxValueMethod Pixel_GetParam_MaxValueMethod();

        public abstract void Pixel_WriteNormalizeParametersToDevice();

        /// <summary>
        /// Changes stay on the host until Pixel_WriteNormalizeParametersToDevice is called.
        /// </summary>
        public abstract void Pixel_SetNormalizeParam(NormalizeParamId index, double value);
        #endregion

        #region Raytracer Debug Statistics
        /**
         * Clears the detector_data buffer, but doesn't clear the compiled kernel, so that
         * the detector can be used again with new simulation parameters or lights
         * thereafter.
         * There is no need to call InitializeRNG after clearing this buffer because we
         * don't rerun a kernel, but just work with the currently precompiled kernel.
         **/
        public abstract void Pixel_ClearDetectorData();

        /**
         * Updates the read buffer for the DetectorData from the GPU.
         **/
        public abstract void Pixel_ReadDetectorDataFromDevice();

        /**
         * @return - Debug information from the global memory ray buffers
         **/
        public abstract double[] Pixel_GetDetectorData();
        #endregion

        #region Raytracer Results
        /**
         * @return - the pixel size of the detectors
         **/
        public abstract int Pixel_GetPixelSize();

        /**
         * After calling this function, you need to reread the detector data
         * from the detector after each run of the simulation kernel!
         * 
         * For performance, you can run the simulation kernel multiple times before
         * rereading the detector content.
         * 
         * @return - the bitmap rendered from the detector
         **/
        public abstract Bitmap Pixel_GetDetectorImage(int detectorToUse);

        /**
         * @return - The detectorData buffer that was readen from the detector
         **/
        public abstract double[] Pixel_GetSingleDetectorData(int detectorToUse);
        
        /**
         * Optionally, you can call this function to adapt the detectors to geometric changes.
         * 
         * @param nDetectors - the total number of detectors
         * @param widthArray - the width of each detector in order of their id
         * @param heightArray - the height of each detector in order of their id
         **/
        public abstract void Pixel_ReInitializeDetectorBuffers(int nDetectors, int[] widthArray, int[] heightArray);

        /**
         * @return - the pixel offset of a detector
         **/
        public abstract int Pixel_GetDetectorOffset(int detectorId);

        /**
         * Returns the raw simulation results calculated on the GPU
         *
         * Use:
         * double[,] raw = series.GetRawData();
         * double value = raw[0,0];
         * 
         * Dimensions: Detector0Width x Detector0Height
         **/
        public abstract double[,] Pixel_GetRawFluxData(int detectorId);

        /// <summary>
        /// Same layout as Pixel_GetRawFluxData: width by height of the requested detector.
        /// </summary>
        public abstract double[,] Pixel_GetRawHitsData(int detectorId);

        /// <summary>
        /// Same layout as Pixel_GetRawFluxData.
        /// </summary>
        public abstract double[,] Pixel_GetRawLumensData(int detectorId);
        #endregion

        #region Cubic Interpolation
        /**
         * Every child-implementation of InfrastructureInterface will provide this method
         **/
        public abstract float[] GaussianBlur(Bitmap srcBmp);
        #endregion

        #region Debug - only to check if data type sizes of oclprimitves match those of C#
        /**
         * Check if hostTypes is correct. If the sizes didn't match, everything
         * that passes baffers with data types between the CPU and GPU would be broken.
         **/
        public abstract void TestDataTypes(int[] hostTypes);

        /**
         * Check if the structure offsets of OpenCL structures are the same as those
         * of .Net structures.
         **/
        public abstract void TestDataOffsets(int[] hostOffsets);
        #endregion

        #region Debug - Ray Tracer kernel functions
        /**
         * Generates rays
         * 
         * @param spectrumId - tells the OpenCL program the id of a spectrum in
         * spectrum_data
         **/
        public abstract void GenerateRays(
            int numRaysToSimulate, int gridCols,  int gridRows, long gridOffset,
            int spectrumId
        );

        /**
         * Runs every ray on the GPU until it terminates (hits the detector)
         **/
        public abstract void SimulateSingleStep(int raysCount);
        #endregion

        #region Debug Get/Set Rays from global ray buffer
        /**
         * Gets contents of the global ray buffers
         **/
        public abstract oclRay[] GetRays();

        /**
         * Writes rays to the global ray buffers
         **/
        public abstract void SetRays(oclRay[] rays);
        #endregion

        #region Modified version of the ray tracer kernel

        /**
         * Calls the propagate_single ray kernel
         * 
         * After returning from this function, the new direction and flux of the rays
         * are returned in newDirection and newFlux.
         **/
        public abstract void PropagateRays(
           double[] hitPoint,
           double[] normal,
           double[] oldDirection,
           double[] oldFlux,
           ref double[] newDirection,
           ref double[] newFlux,
           double[] randoms,
           int[] paramsInt,
           float[] paramsFloat,
           ref int[] status
        );
        #endregion
    }
}
