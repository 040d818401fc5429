namespace RayTracerOpenCL
{
    /**
     * Encapsulates all Kernel Settings that are used by OpenCL for calculation
     * 
     * This class is used by the RayTracerOpenCLHost template project
     **/

    public class KernelSettings
    {
        /**
         * From AMD's Accelerated Parallel Processing OpenCL Programming Guide Chapter 4:
         * 
         * AMD recommends using a large global size whenever possible.
         * AMD recommends the following work-group sizes: 64, 128 or 256 work-items 
         * - Use 64 work-items as a first guess.
         * - Verify that occupancy is high, or keep increasing up to 256.
         * In general, larger work-group sizes result in better performance since there
         * are more possibilities of overlapping memory accesses within a single work-group. 
         * 
         * This is highly dependent on hardware, though. For a Quadro 1000M (= 96 CUDA Cores), we found
         * the ideal thread/block somewhere between 2^15 and 2^19.
         **/

        public int[] globalWorkSize = new int[] { 1048576 };
        /// <summary>
        /// 64 work-items per group is the starting guess from the guideline above.
        /// </summary>
        public int[] localWorkSize = new int[] { 64 };
        /// <summary>
        /// Each work-item loops inside the kernel to trace this many rays.
        /// </summary>
        public int raysPerKernel = 1; // number rays per kernel to generate

        public KernelSettings() { }
        /// <summary>
        /// The arrays are stored by reference, not copied, so later changes by the caller alter
        /// these settings.
        /// </summary>
        public KernelSettings(int[] globalWS, int[] localWS, int RPK)
        {
            this.globalWorkSize = globalWS;
            this.localWorkSize = localWS;
            this.raysPerKernel = RPK;
        }

        /* Returns the StepSize = RPK x NumThreads */
        public int GetSoftStepSize()
        { 
            // Rays traced per kernel launch. For example, with 1048576 work-items and 2 RPK this
            // gives 2097152. The int product overflows above 2^31-1.
            return this.raysPerKernel * this.GetMultGlobalSize();
        }
        /// <summary>
        /// Product over all dimensions; an empty array gives 1.
        /// </summary>
        public int GetMultGlobalSize()
        {
            int threads = 1;
            foreach (int dimSize in this.globalWorkSize)
            {
                threads *= dimSize;
            }
            return threads;
        }
        public int GetMultLocalSize()
        {
            int threads = 1;
            foreach (int dimSize in this.localWorkSize)
            {
                threads *= dimSize;
            }
            return threads;
        }
    }
}
