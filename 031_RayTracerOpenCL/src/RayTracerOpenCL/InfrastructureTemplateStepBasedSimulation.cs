/*
 * Runs the simulation in explicit steps on a device-resident array of up to 131072 rays.
 * GenerateRays fills the array using the grid and spectrum parameters. Each SimulateSingleStep
 * call advances those rays against the scene with access to the detector buffers. GetRays and
 * SetRays copy the array between host and device. Because the array stays on the device between
 * calls, the usual order is GenerateRays or SetRays, then any number of SimulateSingleStep calls,
 * with GetRays whenever the rays need inspecting.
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
        class CStepBasedSimulation
        {
            /// <summary>
            /// Both kernels are looked up by name during Initialization.
            /// </summary>
            Kernel kernelGenerateRays;      // CL kernel
            Kernel kernelSimulateSingleStep;

            RayType[] arrRays;             // Buffer for GetRays() & SetRays()
            byte[] arrRaysHolder;

            Variable CLRays;


            public void Initialization()
            {
                kernelGenerateRays = new Kernel("StepBasedSimulation_GenerateRays");
                kernelSimulateSingleStep = new Kernel("StepBasedSimulation_SimulateSingleStep");

                // Fixed capacity of 131072 rays, which matches the limit GenerateRays enforces.
                arrRays = new RayType[131072];
                arrRaysHolder = new byte[Utils.GetSize(arrRays)];

                CLRays = new Variable(arrRaysHolder);
            }

            /// <summary>
            /// Sets the grid, offset and spectrum fields, uploads the parameter tables, and
            /// launches one work item per requested ray into the start of the device ray array.
            /// </summary>
            public void GenerateRays(int numRaysToSimulate, int gridCols, int gridRows, long gridOffset, int spectrumId,
                                        CRngData rngData,
                                        CSceneBuffers sceneBuffers,
                                        CSimulationParameters simulationParameters)
            {
                const int maxAllowedRays = 131072;
                // Throws with no message when the request exceeds the buffer capacity.
                if (numRaysToSimulate > maxAllowedRays) throw new Exception();

                Variable CLRngData = rngData.GetRngDataBuffer();
                Variable CLObjects = sceneBuffers.GetPhysicalObjectsBuffer();
                Variable CLSpectrums = sceneBuffers.GetSpectrumsBuffer();
                Variable CLIESLookup = sceneBuffers.GetIESLookupBuffer();
                Variable CLLightImages = sceneBuffers.GetLightImagesBuffer();

                Variable CLSimParamsInt = simulationParameters.GetSimParamsIntBuffer();
                Variable CLSimParamsFloat = simulationParameters.GetSimParamsFloatBuffer();

                // Updating parameters
                simulationParameters.SetParamInt(SimulationParametersInt.GridNumColumns, gridCols);
                simulationParameters.SetParamInt(SimulationParametersInt.GridNumRows, gridRows);
                // Same split as in SimulatePortion: for example, 4294967301 becomes low 5 and high
                // 1.
                uint gridOffsetLowPart = (uint)(gridOffset & 0xFFFFFFFF);
                // It may confuse, due to LowPart should use uint, HighPart needs int.
                int gridOffsetHighPart = (int)(gridOffset >> 32);
                simulationParameters.SetParamInt(SimulationParametersInt.GridOffset_LowPart, (int)gridOffsetLowPart);
                simulationParameters.SetParamInt(SimulationParametersInt.GridOffset_HighPart, gridOffsetHighPart);
                simulationParameters.SetParamInt(SimulationParametersInt.StepBasedSim_SpectrumId, spectrumId);
                simulationParameters.WriteToDevice();

                kernelGenerateRays.Execute(
                        new MemoryObject[]{
                            CLRays, CLRngData, CLObjects, CLSpectrums, CLIESLookup, CLLightImages,
                            CLSimParamsInt, CLSimParamsFloat
                        },
                        new int[] { numRaysToSimulate }
                        );

                // Replaces the host int table with the values the kernel left on the device.
                simulationParameters.ReadFromDevice();
            }

            /// <summary>
            /// One work item per ray for raysCount rays, each using the scene, RNG and detector
            /// buffers.
            /// </summary>
            public void SimulateSingleStep(int raysCount,
                                        CRngData rngData,
                                        CSceneBuffers sceneBuffers,
                                        CSimulationParameters simulationParameters,
                                        CPixelDetectorBuffers detectorBuffers)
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

                // Updating parameters
                simulationParameters.SetParamInt(SimulationParametersInt.RaysPerKernel, 1);
                simulationParameters.WriteToDevice();

                kernelSimulateSingleStep.Execute(
                        new MemoryObject[]{
                            CLRays, CLRngData,
                            CLParameters, CLMedia, CLObjects, CLBounds, CLDetectors, CLSpectrums, CLWaves, CLRefractiveIndices,
                            CLDetectorData, CLDetectorDataOffsets,
                            CLSimParamsInt, CLSimParamsFloat
                        },
                        new int[] { raysCount }
                        );

                // Replaces the host int table with the values the kernel left on the device.
                simulationParameters.ReadFromDevice();
            }

            /// <summary>
            /// Reads the whole 131072-ray buffer, not just the rays last generated, and returns the
            /// array held by this object.
            /// </summary>
            public RayType[] GetRays()
            {
                CLRays.ReadFromDeviceTo(arrRaysHolder);
                Utils.DeSerialize(arrRaysHolder, ref arrRays);
                return arrRays;
            }

            /// <summary>
            /// The rays are serialized into the existing holder, and the whole holder is uploaded,
            /// so CLRays keeps its size.
            /// </summary>
            public void SetRays(RayType[] rays)
            {
                Utils.Serialize(rays, ref arrRaysHolder);
                CLRays.WriteToDevice(arrRaysHolder);
            }
        }
    }
}
