/*
 * Blurs a bitmap on the device. A normalised Gaussian mask with sigma 3 is built on the host, the
 * bitmap is loaded as an OpenCL image, and gaussian_blur runs one work item per pixel into a float
 * array that is read back and returned.
 */
using System;


using Kernel = OpenCLTemplate.CLCalc.Program.Kernel;
using Variable = OpenCLTemplate.CLCalc.Program.Variable;
using MemoryObject = OpenCLTemplate.CLCalc.Program.MemoryObject;
using Image2D = OpenCLTemplate.CLCalc.Program.Image2D;

namespace RayTracerOpenCL
{
    public sealed partial class InfrastructureTemplate<FloatType, RayType> : InfrastructureInterface
        where FloatType : struct
        where RayType : struct
    {
        // OpenCL kernel for image processing
        class CImageProcessing
        {
            Kernel kernelGaussianBlur;

            public void Initialization()
            {
                kernelGaussianBlur = new Kernel("gaussian_blur");
            }

            /// <summary>
            /// The mask radius is ceil(3 * sigma), the weights are exp(-(x² + y²) / (2σ²)), and
            /// they are divided by their sum so the total is 1. For example, sigma 3 gives radius 9
            /// and a 19 × 19 mask of 361 weights. The radius is returned through ret_maskSize.
            /// </summary>
            float[] CreateBlurMask(float sigma, ref int ret_maskSize)
            {
                int maskSize = (int)Math.Ceiling(3.0f * sigma);
                float[] blurKernel = new float[(maskSize * 2 + 1) * (maskSize * 2 + 1)];
                float sum = 0.0f;
                for (int x = -maskSize; x <= maskSize; ++x)
                {
                    for (int y = -maskSize; y <= maskSize; ++y)
                    {
                        float kernelElement = (float)Math.Exp(
                            -((x * x + y * y) /
                            (2.0f * sigma * sigma)));
                        sum += kernelElement;

                        // Row-major layout: x + radius is the column and y + radius is the row, in
                        // a square of width 2 * radius + 1.
                        blurKernel[x + maskSize + (y + maskSize) * (maskSize * 2 + 1)] = kernelElement;
                    }
                }

                for (int i = 0; i < (maskSize * 2 + 1) * (maskSize * 2 + 1); ++i)
                    blurKernel[i] /= sum;
                
                ret_maskSize = maskSize;
                return blurKernel;
            }
            
            /// <summary>
            /// The output holds one float per pixel, and the global size is height by width. The
            /// mask and its radius are passed as separate buffers so the kernel knows how far to
            /// sample.
            /// </summary>
            public float[] GaussianBlur(System.Drawing.Bitmap srcBmp)
            {
                Image2D img = new Image2D(srcBmp);
                float[] destData = new float[img.Height * img.Width];

                Variable dest = new Variable(destData);
                int maskSize = 0;
                float[] blurMask = CreateBlurMask(3.0f, ref maskSize);
                Variable intMask = new Variable(blurMask);
                Variable intMaskSize = new Variable(new int[] { maskSize });

                kernelGaussianBlur.Execute(new MemoryObject[] { img, intMask, dest, intMaskSize }, new int[] { img.Height, img.Width });
                
                dest.ReadFromDeviceTo(destData);

                return destData;
            }
        }
    }
}
