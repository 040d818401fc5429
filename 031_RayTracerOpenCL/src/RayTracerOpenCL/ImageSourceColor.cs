/*
 * Turns the simulator's three color-matching components, for scenes lit only by image sources,
 * into an opaque bitmap. ColorValues projects an sRGB color onto those components through a
 * spectrum and the ColorMatching table. Render projects the three primaries, inverts the resulting
 * matrix to map each pixel back to linear RGB, normalizes by white and scales by a high percentile
 * of pixel peaks. It then encodes each channel with ToImageValue, the inverse of the sRGB curve
 * that ToLinear applies on a 0..255 scale.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace RayTracerOpenCL
    {
    /// <summary>
    /// Color of pixels in image sources.
    /// </summary>
    public static class ImageSourceColor
        {
        /// <summary>
        /// Fraction of lit pixels, sorted by their brightest channel, that stay below full
        /// brightness while the rest clip; with 1000 lit pixels the peak at sorted index 995 is
        /// mapped to 255.
        /// </summary>
        const double Percentile = 0.995;

        /// <summary>True if all lights in the scene are image sources.</summary>
        public static bool AppliesTo (SceneDefinition_OpenCL scene)
            {
            // The Count check makes an empty light list return false, although TrueForAll alone
            // would return true for it.
            return scene != null && scene.lights.Count > 0 && scene.lights.TrueForAll (light => light.posType == oclLightPositionType.IMAGE);
            }

        /// <summary>sRGB color value converted to linear light.</summary>
        public static double ToLinear (int value)
            {
            double x = value / 255.0;
            // Piecewise sRGB decoding rescaled to 0..255, so 0 maps to 0 and 255 to 255, with a
            // linear segment for small inputs.
            return 255 * (x <= 0.04045 ? x / 12.92 : Math.Pow ((x + 0.055) / 1.055, 2.4));
            }

        static int ToImageValue (double linear)
            {
            // Clamping keeps the result within 0..255, and the added 0.5 rounds to nearest, so 1
            // gives 255.
            double x = Math.Max (0, Math.Min (1, linear));
            return (int)(255 * (x <= 0.0031308 ? 12.92 * x : 1.055 * Math.Pow (x, 1 / 2.4) - 0.055) + 0.5);
            }

        /// <summary>Color matching values for the direction with the color sRGB (red, green, blue).</summary>
        public static double[] ColorValues (double red, double green, double blue)
            {
            double[] spectrum = SceneDefinition_OpenCL.GetSpectrumFromColor (red, green, blue);
            double[] values = new double[3];

            // Spectrum sample i weights row i of ColorMatching, so the spectrum can have at most
            // ten samples.
            for (int i = 0; i < spectrum.Length; i++)
                for (int j = 0; j < 3; j++)
                    values[j] += spectrum[i] * ColorMatching[i, j];
            return values;
            }

        /// <summary>Renders the three color matching components computed by the simulator as an image with alpha.</summary>
        public static Bitmap Render (double[][,] xyz)
            {
            int width = xyz[0].GetLength (0), height = xyz[0].GetLength (1);
            double[][] primary = new[] { ColorValues (1, 0, 0), ColorValues (0, 1, 0), ColorValues (0, 0, 1) };
            double[,] matrix = new double[3, 3];

            // Column j holds the components of primary j, so the matrix maps RGB weights to
            // components and its inverse maps components back to weights.
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    matrix[i, j] = primary[j][i];
            double[,] inverse = Invert (matrix);
            // Weights of white; dividing each pixel by them makes a white input come out as 1 in
            // every channel.
            double[] white = Multiply (inverse, ColorValues (1, 1, 1));
            double[] rgb = new double[(long)width * height * 3];
            double[] pixel = new double[width * height];
            int count = 0;
            double[] xyzPixel = new double[3];

            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    {
                    xyzPixel[0] = xyz[0][x, y];
                    xyzPixel[1] = xyz[1][x, y];
                    xyzPixel[2] = xyz[2][x, y];
                    double[] c = Multiply (inverse, xyzPixel);
                    double peak = 0;
                    for (int i = 0; i < 3; i++)
                        {
                        // Negative weights, from components the primaries cannot reach, are
                        // clamped to zero.
                        double v = Math.Max (0, c[i] / white[i]);
                        rgb[(y*width + x) * 3 + i] = v;
                        peak = Math.Max (peak, v);
                        }
                    // Only lit pixels enter the percentile list, so a black background does not
                    // pull the scale down.
                    if (peak > 0) pixel[count++] = peak;
                    }

            double value = 0;
            if (count > 0)
                {
                Array.Sort (pixel, 0, count);
                value = pixel[Math.Min (count - 1, (int)(count*Percentile))];
                }
            // With no lit pixels the scale is zero and the whole image is black.
            double scale = value > 0 ? 1 / value : 0;
            int[] colors = new int[width * height];
            for (int i = 0; i < colors.Length; i++)
                {
                int r = ToImageValue (rgb[i*3] * scale), g = ToImageValue (rgb[i*3 + 1] * scale), b = ToImageValue (rgb[i*3 + 2] * scale);
                // Packs alpha 255 and the three channels into one int per pixel in the
                // Format32bppArgb layout.
                colors[i] = unchecked ((int)0xFF000000) | (r << 16) | (g << 8) | b;
                }
            Bitmap image = new Bitmap (width, height, PixelFormat.Format32bppArgb);
            BitmapData block = image.LockBits (new Rectangle (0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
                Marshal.Copy (colors, y*width, block.Scan0 + y*block.Stride, width);
            image.UnlockBits (block);
            return image;
            }

        static double[] Multiply (double[,] m, double[] v)
            {
            return new[] { m[0,0]*v[0] + m[0,1]*v[1] + m[0,2]*v[2],
                m[1,0]*v[0] + m[1,1]*v[1] + m[1,2]*v[2], m[2,0]*v[0] + m[2,1]*v[1] + m[2,2]*v[2] };
            }

        static double[,] Invert (double[,] a)
            {
            // Inverts by the adjugate; the cyclic indices give each signed cofactor without a
            // separate sign term, and writing d[j, i] transposes it. A zero determinant gives
            // infinite or NaN entries.
            double det = a[0,0]*(a[1,1]*a[2,2] - a[1,2]*a[2,1]) - a[0,1]*(a[1,0]*a[2,2] - a[1,2]*a[2,0]) + a[0,2]*(a[1,0]*a[2,1] - a[1,1]*a[2,0]);
            double[,] d = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    d[j, i] = (a[(i+1)%3, (j+1)%3]*a[(i+2)%3, (j+2)%3] - a[(i+1)%3, (j+2)%3]*a[(i+2)%3, (j+1)%3]) / det;
            return d;
            }

        /// <summary>
        /// Ten rows of three weights, one row per spectrum sample read by ColorValues.
        /// </summary>
        static readonly double[,] ColorMatching = new double[,]
            {
            { 0.001368, 0.000039, 0.006450 }, { 0.134380, 0.004000, 0.645600 }, { 0.318700, 0.048000, 1.744100 }, { 0.014700, 0.258600, 0.353300 },
            { 0.165500, 0.862000, 0.042160 }, { 0.762100, 0.952000, 0.002100 }, { 1.045600, 0.566800, 0.000600 }, { 0.360800, 0.138200, 0.000010 },
            { 0.046770, 0.017000, 0.000000 }, { 0.002899, 0.001047, 0.000000 }
            };
        }
    }
