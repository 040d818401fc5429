/*
 * Keeps the eleven scene arrays, already serialized by the caller, mirrored in device buffers that
 * the simulation kernels read. Each array has a holder that refers to the last host array and a
 * Variable for its device copy, and both are updated through BufferAllocateOrCopy. SetScene
 * accepts any sizes and reallocates as needed, while ApplyUpdatedScene requires every size to stay
 * the same so that all buffers are overwritten in place. The getters return the current Variables,
 * which can be new objects after a size change, and the shown callers fetch them again for each
 * launch.
 */
using System;


using Variable = OpenCLTemplate.CLCalc.Program.Variable;

namespace RayTracerOpenCL
{
    public sealed partial class InfrastructureTemplate<FloatType, RayType> : InfrastructureInterface
        where FloatType : struct
        where RayType : struct
    {
        class CSceneBuffers
        {
            /// <summary>
            /// Device copies of the scene arrays, replaced by new objects whenever an array's
            /// length changes.
            /// </summary>
            Variable CLParameters;
            Variable CLMedia;
            Variable CLObjects;
            Variable CLBounds;
            Variable CLDetectors;
            Variable CLLights;
            Variable CLSpectrums;
            Variable CLWaves;
            Variable CLRefractiveIndices;
            Variable CLIESLookup;
            Variable CLLightImages;

            /// <summary>
            /// Null until SetScene runs. Their lengths decide between an in-place write and
            /// reallocation.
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

            /// <summary>
            /// Updates the eleven buffers one at a time. If one throws, the buffers before it are
            /// already updated.
            /// </summary>
            void AllocateOrCopyAllBuffers(
                            byte[] parametersBuffer, byte[] mediaBuffer,
                            byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer,
                            byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer,
                            byte[] iesLookupBuffer, byte[] lightImagesBuffer
                            )
            {
                BufferAllocateOrCopy(ref CLParameters, ref parametersHolder, parametersBuffer);
                BufferAllocateOrCopy(ref CLMedia, ref mediaHolder, mediaBuffer);
                BufferAllocateOrCopy(ref CLObjects, ref objectsHolder, objectsBuffer);
                BufferAllocateOrCopy(ref CLBounds, ref boundsHolder, boundsBuffer);
                BufferAllocateOrCopy(ref CLDetectors, ref detectorsHolder, detectorsBuffer);
                BufferAllocateOrCopy(ref CLLights, ref lightsHolder, lightsBuffer);
                BufferAllocateOrCopy(ref CLSpectrums, ref spectumsHolder, spectrumsBuffer);
                BufferAllocateOrCopy(ref CLWaves, ref wavesHolder, wavesBuffer);
                BufferAllocateOrCopy(ref CLRefractiveIndices, ref refractiveIndicesHolder, refractiveIndicesBuffer);
                BufferAllocateOrCopy(ref CLIESLookup, ref iesLookupHolder, iesLookupBuffer);
                BufferAllocateOrCopy(ref CLLightImages, ref lightImagesHolder, lightImagesBuffer);
            }

            public void SetScene(byte[] parametersBuffer, byte[] mediaBuffer,
                                byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer, 
                                byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer,
                                byte[] iesLookupBuffer, byte[] lightImagesBuffer
                                )
            {
                AllocateOrCopyAllBuffers(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                                            lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer,
                                            iesLookupBuffer, lightImagesBuffer
                                        );
            }

            /// <summary>
            /// All lengths are compared before anything is written, so a mismatch leaves every
            /// device buffer unchanged. Called before SetScene, the null holders make it throw
            /// NullReferenceException.
            /// </summary>
            public void ApplyUpdatedScene(byte[] parametersBuffer, byte[] mediaBuffer,
                                byte[] objectsBuffer, byte[] boundsBuffer, byte[] detectorsBuffer,
                                byte[] lightsBuffer, byte[] spectrumsBuffer, byte[] wavesBuffer, byte[] refractiveIndicesBuffer,
                                byte[] iesLookupBuffer, byte[] lightImagesBuffer
                                )
            {
                if (
                    parametersHolder.Length != parametersBuffer.Length ||
                    mediaHolder.Length != mediaBuffer.Length ||
                    objectsHolder.Length != objectsBuffer.Length ||
                    boundsHolder.Length != boundsBuffer.Length ||
                    detectorsHolder.Length != detectorsBuffer.Length ||
                    lightsHolder.Length != lightsBuffer.Length ||
                    spectumsHolder.Length != spectrumsBuffer.Length ||
                    wavesHolder.Length != wavesBuffer.Length ||
                    refractiveIndicesHolder.Length != refractiveIndicesBuffer.Length ||
                    iesLookupHolder.Length != iesLookupBuffer.Length ||
                    lightImagesHolder.Length != lightImagesBuffer.Length
                    )
                {
                    throw new Exception("Scene size is different!");
                }

                AllocateOrCopyAllBuffers(parametersBuffer, mediaBuffer, objectsBuffer, boundsBuffer, detectorsBuffer,
                                            lightsBuffer, spectrumsBuffer, wavesBuffer, refractiveIndicesBuffer,
                                            iesLookupBuffer, lightImagesBuffer
                                        );
            }

            /// <summary>
            /// The returned Variable can change after SetScene, so it should be fetched for each
            /// launch rather than cached.
            /// </summary>
            public Variable GetParametersBuffer()
            {
                return CLParameters;
            }

            public Variable GetMediaBuffer()
            {
                return CLMedia;
            }

            public Variable GetPhysicalObjectsBuffer()
            {
                return CLObjects;
            }

            public Variable GetBoundsBuffer()
            {
                return CLBounds;
            }

            public Variable GetDetectorsBuffer()
            {
                return CLDetectors;
            }

            public Variable GetLightSourcesBuffer()
            {
                return CLLights;
            }

            public Variable GetSpectrumsBuffer()
            {
                return CLSpectrums;
            }

            public Variable GetWavesBuffer()
            {
                return CLWaves;
            }

            public Variable GetRefractiveIndicesBuffer()
            {
                return CLRefractiveIndices;
            }

            public Variable GetIESLookupBuffer()
            {
                return CLIESLookup;
            }

            public Variable GetLightImagesBuffer()
            {
                return CLLightImages;
            }
        }
    }
}
