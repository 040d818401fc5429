/*
 * Launches the main ray tracing kernels and owns the buffers for rays uploaded from the host. One
 * SimulatePortion lets TraceRay create rays on the device from grid parameters. The other uploads
 * caller-supplied positions, normals, fluxes and wavelength ids for up to 131072 rays and runs
 * TracePreGeneratedRay. Both receive the scene, RNG, detector and parameter buffers owned by other
 * helpers, upload the parameter tables just before launching, and return the kernel time in
 * milliseconds from a shared stopwatch.
 */
using System;


using Kernel = OpenCLTemplate.CLCalc.Program.Kernel;
using Variable = OpenCLTemplate.CLCalc.Program.Variable;
using MemoryObject = OpenCLTemplate.CLCalc.Program.MemoryObject;

namespace RayTracerOpenCL
{
    public sealed partial class InfrastructureTemplate<FloatType, RayType> : InfrastructureInterface
        where FloatType : struct
        where RayType : struct
    {
        // Kernel for RayTracer & associated buffers
        class CSimulationRayTracing
        {
            /// <summary>
            /// Looked up by name in the compiled program during Initialization.
            /// </summary>
            Kernel KTraceRay;
            Kernel KTracePreGeneratedRay;

            Variable CLPositions;
            Variable CLNormals;
            Variable CLFluxes;
            Variable CLWaveids;

            /// <summary>
            /// Fixed capacity of 131072 rays, with three values per position and normal. For
            /// example, with double this gives 8 * 3 * 131072 = 3145728 bytes.
            /// </summary>
            byte[] positionsHolder;
            byte[] normalsHolder;
            byte[] fluxesHolder;
            int[] waveidsHolder;

            public void Initialization(int sizeOfFloatType)
            {
                KTraceRay = new Kernel("TraceRay");
                System.Console.WriteLine(KTraceRay.ToString());
                KTracePreGeneratedRay = new Kernel("TracePreGeneratedRay");

                positionsHolder = new byte[sizeOfFloatType * 3 * 131072];
                normalsHolder = new byte[sizeOfFloatType * 3 * 131072];
                fluxesHolder = new byte[sizeOfFloatType * 131072];
                waveidsHolder = new int[131072];

                CLPositions = new Variable(positionsHolder);
                CLNormals = new Variable(normalsHolder);
                CLFluxes = new Variable(fluxesHolder);
                CLWaveids = new Variable(waveidsHolder);
            }

            /// <summary>
            /// Writes the grid fields and the rays-per-kernel count into the parameter table,
            /// uploads the table, and runs TraceRay. The grid offset selects where this portion
            /// starts.
            /// </summary>
            public long SimulatePortion(
                                int[] globalWorkSize, int[] localWorkSize,
                                int raysPerKernel,
                                int gridCols, int gridRows, long gridOffset,
                                CRngData rngData,
                                CSceneBuffers sceneBuffers,
                                CSimulationParameters simulationParameters,
                                CPixelDetectorBuffers detectorBuffers
                                )
            {

                Variable CLRngData = rngData.GetRngDataBuffer();

                Variable CLParameters = sceneBuffers.GetParametersBuffer();
                Variable CLMedia = sceneBuffers.GetMediaBuffer();
                Variable CLObjects = sceneBuffers.GetPhysicalObjectsBuffer();
                Variable CLBounds = sceneBuffers.GetBoundsBuffer();
                Variable CLDetectors = sceneBuffers.GetDetectorsBuffer();
                Variable CLSpectrums = sceneBuffers.GetSpectrumsBuffer();
                Variable CLWaves = sceneBuffers.GetWavesBuffer();
                Variable CLRefractiveIndices = sceneBuffers.GetRefractiveIndicesBuffer();
                Variable CLIESLookup = sceneBuffers.GetIESLookupBuffer();
                Variable CLLightImages = sceneBuffers.GetLightImagesBuffer();

                Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                Variable CLDetectorDataOffsets = detectorBuffers.GetDetectorDataOffsetsBuffer();

                Variable CLSimParamsInt = simulationParameters.GetSimParamsIntBuffer();
                Variable CLSimParamsFloat = simulationParameters.GetSimParamsFloatBuffer();

                // Updating parameters
                simulationParameters.SetParamInt(SimulationParametersInt.RaysPerKernel, raysPerKernel);
                simulationParameters.SetParamInt(SimulationParametersInt.GridNumColumns, gridCols);
                simulationParameters.SetParamInt(SimulationParametersInt.GridNumRows, gridRows);
                // The 64-bit offset is split into two 32-bit ints. For example, 4294967301 gives
                // low 5 and high 1. A low part above int.MaxValue keeps its bits but reads as
                // negative, so 0xFFFFFFFF becomes -1.
                uint gridOffsetLowPart = (uint)(gridOffset & 0xFFFFFFFF);
                // It may confuse, due to LowPart should use uint, HighPart needs int.
                int gridOffsetHighPart = (int)(gridOffset >> 32);
                simulationParameters.SetParamInt(SimulationParametersInt.GridOffset_LowPart, (int)gridOffsetLowPart);
                simulationParameters.SetParamInt(SimulationParametersInt.GridOffset_HighPart, gridOffsetHighPart);

                // Uploads the grid fields together with any values set earlier through
                // SetSimulationParam*.
                simulationParameters.WriteToDevice();

                // Raytracing kernel execution time measurement - start
                watch.Reset();
                watch.Start();
                KTraceRay.Execute(
                        new MemoryObject[] {
                            CLRngData,
                            CLParameters, CLMedia, CLObjects, CLBounds, CLDetectors, CLSpectrums, CLWaves, CLRefractiveIndices, CLIESLookup, CLLightImages,
                            CLDetectorData, CLDetectorDataOffsets,
                            CLSimParamsInt, CLSimParamsFloat
                        },
                        globalWorkSize, localWorkSize
                        );
                // Just for time measurement
                simulationParameters.ReadFromDevice();
                // Raytracing kernel execution time measurement - stop
                watch.Stop();
                
                return watch.ElapsedMilliseconds;
            }

            /// <summary>
            /// Grid fields are left as they are. When reusePreviousRays is true, the device keeps
            /// the rays from the last upload and only the parameters are sent.
            /// </summary>
            public long SimulatePortion(
                                    FloatType[] positions, FloatType[] normals, FloatType[] fluxes, int[] waveids, bool reusePreviousRays,
                                    int[] globalWorkSize, int[] localWorkSize,
                                    CRngData rngData,
                                    CSceneBuffers sceneBuffers,
                                    CSimulationParameters simulationParameters,
                                    CPixelDetectorBuffers detectorBuffers
                                    )
            {
                Variable CLRngData = rngData.GetRngDataBuffer();

                Variable CLParameters = sceneBuffers.GetParametersBuffer();
                Variable CLMedia = sceneBuffers.GetMediaBuffer();
                Variable CLObjects = sceneBuffers.GetPhysicalObjectsBuffer();
                Variable CLBounds = sceneBuffers.GetBoundsBuffer();
                Variable CLDetectors = sceneBuffers.GetDetectorsBuffer();
                Variable CLSpectrums = sceneBuffers.GetSpectrumsBuffer();
                Variable CLWaves = sceneBuffers.GetWavesBuffer();
                Variable CLRefractiveIndices = sceneBuffers.GetRefractiveIndicesBuffer();

                Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                Variable CLDetectorDataOffsets = detectorBuffers.GetDetectorDataOffsetsBuffer();

                Variable CLSimParamsInt = simulationParameters.GetSimParamsIntBuffer();
                Variable CLSimParamsFloat = simulationParameters.GetSimParamsFloatBuffer();

                // Uploading rays to simulate and their params
                if (reusePreviousRays == false)
                {
                    // Serializes into the fixed-size holders, and the whole holder is uploaded
                    // even when fewer rays are given.
                    Utils.Serialize(positions, ref positionsHolder);
                    Utils.Serialize(normals, ref normalsHolder);
                    Utils.Serialize(fluxes, ref fluxesHolder);

                    // More than 131072 wave ids makes Array.Copy throw.
                    Array.Copy(waveids, waveidsHolder, waveids.Length);

                    CLPositions.WriteToDevice(positionsHolder);
                    CLNormals.WriteToDevice(normalsHolder);
                    CLFluxes.WriteToDevice(fluxesHolder);
                    CLWaveids.WriteToDevice(waveidsHolder);
                }

                // The parameter table is uploaded even when rays are reused, so parameter changes
                // still apply.
                simulationParameters.WriteToDevice();

                // Raytracing kernel execution - start
                watch.Reset();
                watch.Start();

                KTracePreGeneratedRay.Execute(
                        new MemoryObject[] {
                            CLPositions, CLNormals, CLFluxes, CLWaveids,
                            CLRngData,
                            CLParameters, CLMedia, CLObjects, CLBounds, CLDetectors, CLSpectrums, CLWaves, CLRefractiveIndices,
                            CLDetectorData, CLDetectorDataOffsets,
                            CLSimParamsInt, CLSimParamsFloat
                        }, 
                        globalWorkSize, localWorkSize
                        );
                // Just for time measurement only
                simulationParameters.ReadFromDevice();

                // Raytracing kernel execution - stop
                watch.Stop();
                // Also prints the kernel time to the console.
                Console.WriteLine(watch.ElapsedMilliseconds);
                return watch.ElapsedMilliseconds;
            }

            public long GetRayTracerKernel_PrefferedWorkGroupSize()
            {
                // Taken from TraceRay only, even though the second overload launches a different
                // kernel.
                return KTraceRay.PreferredWorkGroupSizeMultiple;
            }

            /// <summary>
            /// Shared by both SimulatePortion overloads and reset at each launch.
            /// </summary>
            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
        }
    }
}
