/*
 * Owns the device state for 1048576 random generators, two uints each, and seeds it by running
 * KInitializeRNG with one work item per generator. Other helpers get this buffer through
 * GetRngDataBuffer and pass it to their kernels.
 */
using Kernel = OpenCLTemplate.CLCalc.Program.Kernel;
using Variable = OpenCLTemplate.CLCalc.Program.Variable;
using MemoryObject = OpenCLTemplate.CLCalc.Program.MemoryObject;

namespace RayTracerOpenCL
{
    public sealed partial class InfrastructureTemplate<FloatType, RayType> : InfrastructureInterface
        where FloatType : struct
        where RayType : struct
    {
        class CRngData
        {
            Kernel kernelInitializeRNG;

            Variable CLRNGData;
            uint[ ]   rngDataHolder;        

            public void Initialization()
            {
                kernelInitializeRNG = new Kernel("KInitializeRNG");

                // 2 * 1048576 = 2097152 uints. The host array only sets the size and starting
                // contents of the device buffer.
                rngDataHolder = new uint[2 * 1048576];   // At most 1M random generators are needed
                CLRNGData = new Variable(rngDataHolder);
            }

            public void InitializeRNG()
            {
                // The global size equals the generator count, so every state is rewritten on each
                // call.
                kernelInitializeRNG.Execute(new MemoryObject[] { CLRNGData }, new int[] { 1048576 });
            }

            public Variable GetRngDataBuffer()
            {
                return CLRNGData;
            }
        }
    }
}
