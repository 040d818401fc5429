/*
 * Runs the KPropagateRays kernel on batches of rays supplied by the host. Initialization allocates
 * two fixed-capacity sets of device buffers: CL* buffers filled from serialized FloatType bytes,
 * and PD* buffers sized for double. PropagateRays serializes its arrays, uploads them, launches
 * one work item per ray, then reads back the new direction, new flux and status.
 * PropagateRays_PureDouble does the same with double arrays and the PD* buffers. Both paths share
 * the kernel object, the status buffer and the parameter Variables, which are rebuilt on each
 * call.
 */
using System;

using System.Linq;

using Kernel = OpenCLTemplate.CLCalc.Program.Kernel;
using Variable = OpenCLTemplate.CLCalc.Program.Variable;
using MemoryObject = OpenCLTemplate.CLCalc.Program.MemoryObject;

namespace RayTracerOpenCL
{
    public sealed partial class InfrastructureTemplate<FloatType, RayType> : InfrastructureInterface
        where FloatType : struct
        where RayType : struct
    {
        class CExperiments
        {
            /// <summary>
            /// The kernel is looked up once in Initialization and reused by both propagate methods.
            /// </summary>
            Kernel kernelPropagateRays;

            /// <summary>
            /// Host byte images of the FloatType arrays, reused on every call so that serialization
            /// does not allocate.
            /// </summary>
            byte[] hitPointHolder;
            byte[] normalHolder;
            byte[] oldDirectionHolder;
            byte[] oldFluxHolder;
            byte[] newDirectionHolder;
            byte[] newFluxHolder;
            byte[] randomsHolder;

            /// <summary>
            /// Device buffers for the FloatType path, each sized for the maximum ray count.
            /// </summary>
            Variable CLHitPoint;
            Variable CLNormal;
            Variable CLOldDirection;
            Variable CLOldFlux;
            Variable CLNewDirection;
            Variable CLNewFlux;
            Variable CLRandoms;
            Variable CLParamsInt;
            Variable CLParamsFloat;
            /// <summary>
            /// A single int-per-ray status buffer, used by both the FloatType and the double paths.
            /// </summary>
            Variable CLStatus;

            /// <summary>
            /// Device buffers for the double path, written directly from the caller's double
            /// arrays.
            /// </summary>
            Variable PDHitPoint;
            Variable PDNormal;
            Variable PDOldDirection;
            Variable PDOldFlux;
            Variable PDNewDirection;
            Variable PDNewFlux;
            Variable PDRandoms;

            public void Initialization()
            {
                kernelPropagateRays = new Kernel("KPropagateRays");

                // Capacity in rays. Three-component arrays hold three values per ray, so they have
                // 3 * 1048576 = 3145728 elements.
                int maxAllowedRays = 1048576;
                // These arrays only provide sizes for Utils.GetSize and the Variable constructors.
                // Their contents are never used.
                FloatType[]    floatTypeArrayForRays = new FloatType[maxAllowedRays];
                FloatType[]    floatTypeArrayForRays_x3 = new FloatType[maxAllowedRays*3];
                int[] int_paramsArrayForRays = new int[maxAllowedRays];

                hitPointHolder = new byte[Utils.GetSize(floatTypeArrayForRays_x3)];
                normalHolder = new byte[Utils.GetSize(floatTypeArrayForRays_x3)];
                oldDirectionHolder = new byte[Utils.GetSize(floatTypeArrayForRays_x3)];
                oldFluxHolder = new byte[Utils.GetSize(floatTypeArrayForRays)];
                newDirectionHolder = new byte[Utils.GetSize(floatTypeArrayForRays_x3)];
                newFluxHolder = new byte[Utils.GetSize(floatTypeArrayForRays)];
                randomsHolder = new byte[Utils.GetSize(floatTypeArrayForRays)];

                CLHitPoint = new Variable(hitPointHolder);
                CLNormal = new Variable(normalHolder);
                CLOldDirection = new Variable(oldDirectionHolder);
                CLOldFlux = new Variable(oldFluxHolder);
                CLNewDirection = new Variable(newDirectionHolder);
                CLNewFlux = new Variable(newFluxHolder);
                CLRandoms = new Variable(randomsHolder);
                // One int per ray, matching the one-status-per-ray layout checked in
                // PropagateRays.
                CLStatus = new Variable(int_paramsArrayForRays);



                // Double-sized buffers, independent of FloatType, serve the pure double path.
                double[] dataTypeArrayForRays = new double[maxAllowedRays];
                double[] dataTypeArrayForRays_x3 = new double[maxAllowedRays*3];

                PDHitPoint = new Variable(dataTypeArrayForRays_x3);
                PDNormal = new Variable(dataTypeArrayForRays_x3);
                PDOldDirection = new Variable(dataTypeArrayForRays_x3);
                PDNewDirection = new Variable(dataTypeArrayForRays_x3);
                PDOldFlux = new Variable(dataTypeArrayForRays);
                PDNewFlux = new Variable(dataTypeArrayForRays);
                PDRandoms = new Variable(dataTypeArrayForRays);
            }

            /// <summary>
            /// The ray count comes from oldFlux. Position, normal, old and new direction arrays
            /// must share one length that is a multiple of it, for example 3000 entries for 1000
            /// rays with three coordinates each. Flux, randoms and status hold one entry per ray.
            /// </summary>
            public void PropagateRays(
                                FloatType[] hitPoint,
                                FloatType[] normal,
                                FloatType[] oldDirection,
                                FloatType[] oldFlux,
                                ref FloatType[] newDirection,
                                ref FloatType[] newFlux,
                                FloatType[] randoms,
                                int[] paramsInt,
                                float[] paramsFloat,
                                ref int[] status)
            {
                int raysCount = oldFlux.Length;
                // An empty oldFlux makes this division throw DivideByZeroException before any
                // upload.
                int numArrayHitPointCoordinates = hitPoint.Length / raysCount;
                if ((hitPoint.Length % raysCount) != 0 ||
                    normal.Length != hitPoint.Length ||
                    oldDirection.Length != hitPoint.Length ||
                    newDirection.Length != hitPoint.Length ||
                    newFlux.Length != oldFlux.Length ||
                    randoms.Length != oldFlux.Length ||
                    status.Length != oldFlux.Length)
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

                // Parameter Variables are recreated on each call, because the caller's arrays may
                // differ in length from one call to the next.
                CLParamsInt = new Variable(paramsInt);
                CLParamsFloat = new Variable(paramsFloat);

                // Sending data from Host to Device
                CLHitPoint.WriteToDevice(hitPointHolder);
                CLNormal.WriteToDevice(normalHolder);
                CLOldDirection.WriteToDevice(oldDirectionHolder);
                CLOldFlux.WriteToDevice(oldFluxHolder);
                CLNewDirection.WriteToDevice(newDirectionHolder);
                CLNewFlux.WriteToDevice(newFluxHolder);
                CLRandoms.WriteToDevice(randomsHolder);
                // Status is uploaded as well as read back, so the kernel sees the caller's initial
                // values.
                CLStatus.WriteToDevice(status);

                System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
                // The timing covers the kernel launch and the reads that follow.
                watch.Start();

                // Executing the kernel.
                kernelPropagateRays.Execute(    
                        new MemoryObject[] { CLHitPoint, CLNormal, CLOldDirection, CLOldFlux, CLNewDirection, CLNewFlux, CLRandoms,
                                                CLParamsInt, CLParamsFloat, CLStatus },
                        new int[] { raysCount }
                        );

                // Sending data from Device to Host
                CLNewDirection.ReadFromDeviceTo(newDirectionHolder);
                CLNewFlux.ReadFromDeviceTo(newFluxHolder);

                // The byte holders are turned back into the caller's arrays through the ref
                // parameters.
                Utils.DeSerialize(newDirectionHolder, ref newDirection);
                Utils.DeSerialize(newFluxHolder, ref newFlux);
                
                // Status is read straight into the caller's int array without serialization.
                CLStatus.ReadFromDeviceTo(status);

                watch.Stop();
                Console.WriteLine("kernelPropagateRays.Execute()++ for {1} rays: {0} ms", watch.ElapsedMilliseconds, raysCount);
            }



            /// <summary>
            /// Same size rules and launch as PropagateRays, but the double arrays are written and
            /// read directly with no serialization step.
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
                int raysCount = oldFlux.Length;
                int numArrayHitPointCoordinates = hitPoint.Length / raysCount;
                if ((hitPoint.Length % raysCount) != 0 ||
                    normal.Length != hitPoint.Length ||
                    oldDirection.Length != hitPoint.Length ||
                    newDirection.Length != hitPoint.Length ||
                    newFlux.Length != oldFlux.Length ||
                    randoms.Length != oldFlux.Length ||
                    status.Length != oldFlux.Length)
                {
                    throw new Exception("Bad buffer size!");
                }
                
                CLParamsInt = new Variable(paramsInt);
                CLParamsFloat = new Variable(paramsFloat);
                // Status uses the same buffer as the FloatType path and is uploaded before the
                // kernel reads it.
                CLStatus.WriteToDevice(status);

                // Sending data from Host to Device
                PDHitPoint.WriteToDevice(hitPoint);
                PDNormal.WriteToDevice(normal);
                PDOldDirection.WriteToDevice(oldDirection);
                PDOldFlux.WriteToDevice(oldFlux);
                PDNewDirection.WriteToDevice(newDirection);
                PDNewFlux.WriteToDevice(newFlux);
                PDRandoms.WriteToDevice(randoms);

                System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
                watch.Start();

                // Executing the kernel.
                kernelPropagateRays.Execute(
                        new MemoryObject[] { PDHitPoint, PDNormal, PDOldDirection, PDOldFlux, PDNewDirection, PDNewFlux, PDRandoms,
                                                    CLParamsInt, CLParamsFloat, CLStatus },
                        new int[] { raysCount }
                        );

                // Sending data from Device to Host
                PDNewDirection.ReadFromDeviceTo(newDirection);
                PDNewFlux.ReadFromDeviceTo(newFlux);
                CLStatus.ReadFromDeviceTo(status);

                watch.Stop();
                Console.WriteLine("kernelPropagateRays.Execute()++ for {1} rays: {0} ms", watch.ElapsedMilliseconds, raysCount);
            }
        }
    }
}
