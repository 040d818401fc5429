/*
 * Keeps the simulation parameter tables, 19 ints and 13 FloatType values, in host arrays and
 * mirrors them into two device buffers. The setters change only the host arrays. WriteToDevice
 * uploads both tables, and ReadFromDevice copies back only the int table, replacing host ints with
 * whatever the kernel left there.
 */
using Variable = OpenCLTemplate.CLCalc.Program.Variable;

namespace RayTracerOpenCL
{
    public sealed partial class InfrastructureTemplate<FloatType, RayType> : InfrastructureInterface
        where FloatType : struct
        where RayType : struct
    {
        class CSimulationParameters
        {
            int[]   simParamsInt;
            FloatType[] simParamsFloat;
            byte[] simParamsFloatHolder;

            Variable CLSimParamsInt;
            Variable CLSimParamsFloat;

            public void Initialization()
            {
                // Indices come from the SimulationParametersInt and SimulationParametersFloat
                // enums cast to int.
                simParamsInt = new int[19];
                simParamsFloat = new FloatType[13];
                simParamsFloatHolder = new byte[Utils.GetSize(simParamsFloat)];
                Utils.Serialize(simParamsFloat, ref simParamsFloatHolder);

                CLSimParamsInt = new Variable(simParamsInt);
                CLSimParamsFloat = new Variable(simParamsFloatHolder);
            }


            // Writing parameters to CL device
            public void WriteToDevice()
            {
                // Float values are serialized to bytes first, while ints are written directly from
                // their array.
                Utils.Serialize(simParamsFloat, ref simParamsFloatHolder);

                CLSimParamsInt.WriteToDevice(simParamsInt);
                CLSimParamsFloat.WriteToDevice(simParamsFloatHolder);
            }

            public void ReadFromDevice()
            {
                // Only the int table returns, so host float values are never overwritten by the
                // device.
                CLSimParamsInt.ReadFromDeviceTo(simParamsInt);
            }


            public void SetParamInt(SimulationParametersInt index, int value)
            {
                // An enum value outside the 19 slots throws IndexOutOfRangeException.
                simParamsInt[(int)index] = value;
            }
            
            public void SetParamFloat(SimulationParametersFloat index, FloatType value)
            {
                // An enum value outside the 13 slots throws IndexOutOfRangeException.
                simParamsFloat[(int)index] = value;
            }

            public Variable GetSimParamsIntBuffer()
            {
                return CLSimParamsInt;
            }

            public Variable GetSimParamsFloatBuffer()
            {
                return CLSimParamsFloat;
            }
        }
    }
}
