/*
 * Two nested classes handle the per-pixel detector accumulators. CPixelDetectorBuffers owns a
 * packed device array holding six FloatType values per pixel for all detectors laid end to end, a
 * table of each detector's first pixel, and a three-byte-per-pixel RGB image buffer. It resizes,
 * clears and reads these buffers, and builds raw arrays or bitmaps from them.
 * CPixelDetectorProcessing holds the post-processing kernels and a five-entry normalize parameter
 * buffer, and launches them over those buffers to fill the image bytes. Getters that use the host
 * copy of the accumulators need ReadDetectorData to run first.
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
        // Post-processing and buffers for PixelDetector
        class CPixelDetectorProcessing
        {
            /// <summary>
            /// Each kernel is looked up by name once in Initialization, after the program has been
            /// compiled.
            /// </summary>
            Kernel kernelNormalizeHeatMap;
            Kernel kernelGrayScaleHeatMap;
            Kernel kernelLumensGrayScale;
            Kernel kernelSpectralData;
            Kernel kernelAdjustDetectorData;
            Kernel kernelAdjustDetectorData_ShiftToWhite;
            Kernel kernelAdjustDetectorData_Scale;

            /// <summary>
            /// Chooses the kernel that AdjustDetectorData launches. It starts as Classic.
            /// </summary>
            MaxValueMethod paramMaxValueMethod = MaxValueMethod.Classic;
            /// <summary>
            /// Both values are kept on the host and exposed through getters. They are not part of
            /// the uploaded normalize parameters.
            /// </summary>
            FloatType paramHardcodedMaxValue;
            FloatType paramScaleValue;

            /// <summary>
            /// Five normalize values, indexed by NormalizeParamId, with serialized bytes and a
            /// device copy beside them.
            /// </summary>
            FloatType[] normalizeParams;
            byte[]      normalizeParamsHolder;

            Variable CLNormalizeParams;


            public void Initialization()
            {
                kernelNormalizeHeatMap = new Kernel("Pixel_NormalizeHeatMap");
                kernelGrayScaleHeatMap = new Kernel("Pixel_GrayScaleHeatMap");
                kernelLumensGrayScale = new Kernel("Pixel_LumensGrayScale");
                kernelSpectralData = new Kernel("Pixel_GetSpectralData");
                kernelAdjustDetectorData = new Kernel("Pixel_AdjustDetectorData");
                kernelAdjustDetectorData_ShiftToWhite = new Kernel("Pixel_AdjustDetectorData_ShiftToWhite");
                kernelAdjustDetectorData_Scale = new Kernel("Pixel_AdjustDetectorData_Scale");

                // Serialized once so the device buffer starts filled with default values.
                normalizeParams = new FloatType[5];
                normalizeParamsHolder = new byte[Utils.GetSize(normalizeParams)];
                Utils.Serialize(normalizeParams, ref normalizeParamsHolder);

                CLNormalizeParams = new Variable(normalizeParamsHolder);
            }


            /// <summary>
            /// The detector data is read and the image buffer is written. There is one work item
            /// per pixel, for example 100 items for a 10 × 10 area.
            /// </summary>
            public void ExecuteKernel_NormalizeHeatMap(int detectorId, int width, int height,
                                                CPixelDetectorBuffers detectorBuffers)
            {
                Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                Variable CLImageData = detectorBuffers.GetImageDataBuffer();

                kernelNormalizeHeatMap.Execute( new MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams },
                                                new int[] { width * height }
                                                );
            }

            public void ExecuteKernel_GrayScaleHeatMap(int detectorId, int width, int height,
                                                CPixelDetectorBuffers detectorBuffers)
            {
                Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                Variable CLImageData = detectorBuffers.GetImageDataBuffer();

                kernelGrayScaleHeatMap.Execute( new MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams },
                                                new int[] { width * height }
                                                );
            }

            public void ExecuteKernel_LumensGrayScale(int detectorId, int width, int height,
                                                CPixelDetectorBuffers detectorBuffers)
            {
                Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                Variable CLImageData = detectorBuffers.GetImageDataBuffer();

                kernelLumensGrayScale.Execute(  new MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams },
                                                new int[] { width * height }
                                                );
            }

            public void ExecuteKernel_SpectralData(int detectorId, int width, int height,
                                                CSceneBuffers sceneBuffers,
                                                CPixelDetectorBuffers detectorBuffers)
            {
                Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                Variable CLImageData = detectorBuffers.GetImageDataBuffer();

                kernelSpectralData.Execute( new MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams },
                                            new int[] { width * height }
                                            );
            }

            public void AdjustDetectorData(int detectorId, int width, int height,
                                                CPixelDetectorBuffers detectorBuffers)
            {
                Variable CLDetectorData = detectorBuffers.GetDetectorDataBuffer();
                Variable CLImageData = detectorBuffers.GetImageDataBuffer();

                // Classic and Hardcoded both launch Pixel_AdjustDetectorData. ShiftToWhite and
                // Scale each have their own kernel.
                switch (paramMaxValueMethod)
                {
                    case MaxValueMethod.Classic:
                        kernelAdjustDetectorData.Execute(
                            new MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams },
                            new int[] { width * height }
                            );
                        break;
                    case MaxValueMethod.Hardcoded:
                        kernelAdjustDetectorData.Execute(
                            new MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams },
                            new int[] { width * height }
                            );
                        break;
                    case MaxValueMethod.ShiftToWhite:
                        kernelAdjustDetectorData_ShiftToWhite.Execute(
                            new MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams },
                            new int[] { width * height }
                            );
                        break;
                    case MaxValueMethod.Scale:
                        kernelAdjustDetectorData_Scale.Execute(
                            new MemoryObject[] { CLDetectorData, CLImageData, CLNormalizeParams },
                            new int[] { width * height }
                            );
                        break;
                    // Any MaxValueMethod value outside these four throws.
                    default:
                        throw new System.Exception("Unknown MaxValueMethod");
                }
            }


            public void SetParamHardcodedMaxValue(FloatType value)
            {
                paramHardcodedMaxValue = value;
            }

            public void SetParamScaleValue(FloatType value)
            {
                paramScaleValue = value;
            }

            public void SetParamMaxValueMethod(MaxValueMethod value)
            {
                paramMaxValueMethod = value;
            }

            public FloatType GetParamHardcodedMaxValue()
            {
                return paramHardcodedMaxValue;
            }

            public FloatType GetParamScaleValue()
            {
                return paramScaleValue;
            }

            public MaxValueMethod GetParamMaxValueMethod()
            {
                return paramMaxValueMethod;
            }

            // Writing parameters to CL device
            public void WriteNormalizeParamsToDevice()
            {
                // The whole five-entry array is reserialized and uploaded, so every
                // SetNormalizeParam since the last write is included.
                Utils.Serialize(normalizeParams, ref normalizeParamsHolder);
                CLNormalizeParams.WriteToDevice(normalizeParamsHolder);
            }

            public void SetNormalizeParam(NormalizeParamId index, FloatType value)
            {
                // The enum is cast to an index into the five-entry array, so values above 4 throw.
                normalizeParams[(int)index] = value;
            }
        }


        class CPixelDetectorBuffers 
        {
            /// <summary>
            /// Three bytes per pixel in the RGB image buffer, matching the 24 bits per pixel of the
            /// bitmaps that GetDetectorImage builds.
            /// </summary>
            const int   bytesPerPixel = 3;
            // This values have to match those defined in KernelPixelDetector.cs:r645
            const int		cPixelSize = 6;
            /// <summary>
            /// Slot positions inside each pixel's six-value record: flux, red, green, blue, hits
            /// and lumens.
            /// </summary>
            const int		cPixelFluxOffset = 0;
            const int		cPixelRedOffset = 1;
            const int		cPixelGreenOffset = 2;
            const int		cPixelBlueOffset = 3;
            const int		cPixelHitsOffset = 4;
            const int		cPixelLumensOffset = 5;

            Variable CLDetectorData;
            Variable CLDetectorDataOffsets;
            Variable CLImageData;

            /// <summary>
            /// The host copy of all accumulators, with the serialized bytes used to move them to
            /// and from the device.
            /// </summary>
            FloatType[] detectorData = null;
            byte[]      detectorDataHolder = null;

            /// <summary>
            /// The first pixel index of each detector within the packed arrays.
            /// </summary>
            int[]       detectorDataOffsets = null;
            byte[]      imageData = null;

            int numOfDetectors = 0;         // Number of all detectors
            int[] detectorWidthArray = null;  // Detectors physical dimensions
            int[] detectorHeightArray = null;  // Detectors physical dimensions


            /// <summary>
            /// The default layout is one 10 × 10 detector: 100 pixels, 600 FloatType values and 300
            /// image bytes.
            /// </summary>
            public CPixelDetectorBuffers()
            {
                int nDetectors = 1;
                int[] widthArray = new int[] { 10 };
                int[] heightArray = new int[] { 10 };

                ReInitialization(nDetectors, widthArray, heightArray);
            }


            /// <summary>
            /// Rejects a detector count below 1 and null or empty dimension arrays.
            /// </summary>
            private void CheckResizeArgs(int nDetectors, int[] widthArray, int[] heightArray)
            {
                if (nDetectors < 1) throw new Exception();
                if (widthArray == null || heightArray == null) throw new Exception();
                if (widthArray.Length < 1 || heightArray.Length < 1) throw new Exception();
            }

            /// <summary>
            /// Detectors are packed one after another. For example, widths {4, 2} and heights {3,
            /// 5} give offsets {0, 12} and 22 pixels, which means 132 FloatType values and 66 image
            /// bytes.
            /// </summary>
            public void ReInitialization(int nDetectors, int[] widthArray, int[] heightArray)
            {
                CheckResizeArgs(nDetectors, widthArray, heightArray);

                try
                {
                    numOfDetectors = nDetectors;
                    // The caller's arrays are kept by reference, not copied.
                    detectorWidthArray = widthArray;
                    detectorHeightArray = heightArray;

                    BufferReAllocate(ref CLDetectorDataOffsets, ref detectorDataOffsets, numOfDetectors);

                    int offset = 0;
                    for (int i = 0; i < numOfDetectors; ++i)
                    {
                        int width = detectorWidthArray[i];
                        int height = detectorHeightArray[i];
                        // A zero width or height throws with the detector id and dimensions in the
                        // message.
                        if ((width == 0) || (height == 0)) throw new Exception(
                                String.Format("Error: DetectorId={0}, Width={1}, Height={2}", i, width, height));
                        detectorDataOffsets[i] = offset;
                        offset += width * height;
                    }

                    // Reallocated only when the total value count changes. Otherwise, existing
                    // host and device contents are kept.
                    BufferReAllocate(ref CLDetectorData, ref detectorDataHolder, ref detectorData, offset * cPixelSize);

                    BufferReAllocate(ref CLImageData, ref imageData, offset * bytesPerPixel);

                    // Offsets are uploaded on every call, because they can change even when the
                    // total size does not.
                    CLDetectorDataOffsets.WriteToDevice(detectorDataOffsets);
                }
                catch (Cloo.OutOfHostMemoryComputeException)
                {
                    // Host memory exhaustion during allocation is reported as
                    // OclDetectorAllocationException. Other exceptions pass through unchanged.
                    throw new OclDetectorAllocationException();
                }
            }


            public void ClearDetectorData()
            {
                // The host bytes are zeroed first and then the full buffer is uploaded, so both
                // copies agree.
                for (int i = 0; i < detectorDataHolder.Length; ++i)
                    detectorDataHolder[i] = (byte)0;
                
                CLDetectorData.WriteToDevice(detectorDataHolder);
            }

            public void ReadDetectorData()
            {
                // The device bytes are copied into the holder, then deserialized into detectorData
                // for the getters below.
                CLDetectorData.ReadFromDeviceTo(detectorDataHolder);
                Utils.DeSerialize(detectorDataHolder, ref detectorData);
            }

            public FloatType[] GetDetectorData()
            {
                // Returns the array held by this object, not a copy.
                return detectorData;
            }

            public int GetPixelSize()
            {
                return cPixelSize;
            }

            /// <summary>
            /// Reads the whole image buffer, then copies this detector's rows one at a time. Bitmap
            /// rows can be padded to a stride larger than width * 3; for example, width 10 gives 30
            /// bytes of data in a 32-byte stride.
            /// </summary>
            public System.Drawing.Bitmap GetDetectorImage(int detectorId)
            {
                // Ids at or above the detector count throw.
                if (detectorId >= numOfDetectors) throw new Exception();

                const int bytePerPixel = bytesPerPixel;

                CLImageData.ReadFromDeviceTo(imageData);

                int     width = detectorWidthArray[detectorId];
                int     height = detectorHeightArray[detectorId];
                // The byte position of the detector's first pixel, for example 3 * 12 = 36 for a
                // detector starting at pixel 12.
                int     imgDataOffset = bytePerPixel * detectorDataOffsets[detectorId];

                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width, height,
                                                    System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(
                                                    new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                                                    System.Drawing.Imaging.ImageLockMode.WriteOnly, bmp.PixelFormat);
                int stride = bmpData.Stride;
                int rowCopyBytes = width * bytePerPixel;
                for (int y = 0; y < height; ++y)
                {
                    int srcRowOffset = y * width * bytePerPixel;
                    int dstRowOffset = y * stride;
                    IntPtr dstPtr = new IntPtr(bmpData.Scan0.ToInt64() + dstRowOffset);

                    // Source rows are tightly packed at width * 3 bytes, while destination rows
                    // advance by the bitmap stride.
                    System.Runtime.InteropServices.Marshal.Copy(imageData, imgDataOffset + srcRowOffset, dstPtr, rowCopyBytes);
                }
                bmp.UnlockBits(bmpData);

                return bmp;
            }

            /// <summary>
            /// Collects the flux slot of each pixel in order. For a detector starting at pixel 12,
            /// it reads elements 72, 78, 84 and so on.
            /// </summary>
            public FloatType[] GetSingleDetectorData(int detectorId)
            {
                if (detectorId >= numOfDetectors) throw new Exception();

                int     offset = detectorDataOffsets[detectorId] * cPixelSize;
                int     size = detectorWidthArray[detectorId] * detectorHeightArray[detectorId];

                FloatType[] singleDetectorData = new FloatType[size];

                for (int i = 0; i < size; ++i)
                {
                    singleDetectorData[i] = detectorData[offset + i * cPixelSize];
                }

                return singleDetectorData;
            }

            public int GetDetectorOffset(int detectorId)
            {
                // Ids at or above the detector count throw.
                if (detectorId >= numOfDetectors) throw new Exception();

                return detectorDataOffsets[detectorId];
            }


            /// <summary>
            /// These buffers are handed to the post-processing and simulation kernels.
            /// </summary>
            public Variable GetDetectorDataBuffer()
            {
                return CLDetectorData;
            }

            public Variable GetDetectorDataOffsetsBuffer()
            {
                return CLDetectorDataOffsets;
            }

            public Variable GetImageDataBuffer()
            {
                return CLImageData;
            }

            /// <summary>
            /// The result is indexed [x, y], and the packed pixel id is x + y * width. For example,
            /// with width 4, (1, 2) is pixel 9, read at offset + 54 + 0.
            /// </summary>
            public FloatType[,] GetRawFluxData(int detectorId)
            {
                int width = detectorWidthArray[detectorId];
                int height = detectorHeightArray[detectorId];
                int offset = detectorDataOffsets[detectorId] * cPixelSize;
                FloatType[,] rawData = new FloatType[width, height];
                for (int i = 0; i < width; ++i)
                {
                    for (int j = 0; j < height; ++j)
                    {
                        int dataId = i + j * width;
                        rawData[i, j] = detectorData[offset + dataId * cPixelSize + cPixelFluxOffset];
                    }
                }
                return rawData;
            }

            /// <summary>
            /// Same layout as GetRawFluxData, taking slot 4 of each record.
            /// </summary>
            public FloatType[,] GetRawHitsData(int detectorId)
            {
                int width = detectorWidthArray[detectorId];
                int height = detectorHeightArray[detectorId];
                int offset = detectorDataOffsets[detectorId] * cPixelSize;
                FloatType[,] rawData = new FloatType[width, height];
                for (int i = 0; i < width; ++i)
                {
                    for (int j = 0; j < height; ++j)
                    {
                        int dataId = i + j * width;
                        rawData[i, j] = detectorData[offset + dataId * cPixelSize + cPixelHitsOffset];
                    }
                }
                return rawData;
            }

            /// <summary>
            /// Same layout as GetRawFluxData, taking slot 5 of each record.
            /// </summary>
            public FloatType[,] GetRawLumensData(int detectorId)
            {
                int width = detectorWidthArray[detectorId];
                int height = detectorHeightArray[detectorId];
                int offset = detectorDataOffsets[detectorId] * cPixelSize;
                FloatType[,] rawData = new FloatType[width, height];
                for (int i = 0; i < width; ++i)
                {
                    for (int j = 0; j < height; ++j)
                    {
                        int dataId = i + j * width;
                        rawData[i, j] = detectorData[offset + dataId * cPixelSize + cPixelLumensOffset];
                    }
                }
                return rawData;
            }
        }
    }
}
