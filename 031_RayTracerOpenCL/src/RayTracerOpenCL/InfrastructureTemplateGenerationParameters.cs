/*
 * Holds two FloatType generation parameters in a host array and mirrors them into one device
 * buffer. SetParam changes only the host array, WriteToDevice serializes and uploads it, and
 * GetGenerationParamsBuffer hands the device buffer to callers that pass it to kernels.
 */
using Variable = OpenCLTemplate.CLCalc.Program.Variable;

namespace RayTracerOpenCL
{
    public sealed partial class InfrastructureTemplate<FloatType, RayType> : InfrastructureInterface
        where FloatType : struct
        where RayType : struct
    {
        class CGenerationParameters
        {
            FloatType[] generationParams;
            byte[] generationParamsHolder;

            Variable CLGenerationParams;

            public void Initialization()
            {
                // Two slots, both starting at FloatType's default value, serialized once so the
                // device buffer starts with those values.
                generationParams = new FloatType[2];
                generationParamsHolder = new byte[Utils.GetSize(generationParams)];
                Utils.Serialize(generationParams, ref generationParamsHolder);

                CLGenerationParams = new Variable(generationParamsHolder);
            }

            // Writing parameters to CL device
            public void WriteToDevice()
            {
                // The whole array is reserialized on each write, so every SetParam made since the
                // last write is included.
                Utils.Serialize(generationParams, ref generationParamsHolder);

                CLGenerationParams.WriteToDevice(generationParamsHolder);
            }

            public void SetParam(GenerationParamId index, FloatType value)
            {
                generationParams[(int)index] = value;
            }

            public Variable GetGenerationParamsBuffer()
            {
                return CLGenerationParams;
            }
        }
    }
}
