using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using RayTracerOpenCL;

namespace FX64_Detector
{
    /// <summary>
    /// Brightness stretch of false-colour images with a gamma exponent.
    /// Gamma 1 (the default) leaves them unchanged; smaller values brighten
    /// the darker structures.
    /// </summary>
    public static class FX64_DetectorBrightness
    {
        /// <summary>
        /// A copy of the detector data with all five images re-rendered
        /// with the gamma stretch; the value maps stay untouched.
        /// </summary>
        public static DetectorData Apply(DetectorData data, double gamma)
        {
            // A gamma of 0.999 or more counts as 1. The same instance comes back, not a copy, so
            // callers must not dispose or change the result as if it were their own. A null input
            // also comes back as null.
            if (data == null || gamma >= 0.999)
                return data;
            Bitmap colorful = null;
            Bitmap grayscale = null;
            Bitmap lumen = null;
            // The colour image brightens together with the flux; one that
            // belongs to the false-colour palette re-renders from the map.
            if (data.ColorfulImage != null)
                if (data.ColorFromSource)
                    colorful = Raise((Bitmap)data.ColorfulImage, gamma);
                else if (data.ChromaImage != null && data.Flux != null)
                    colorful = Render(data.ColorfulImage.Size, data.Flux, data.ChromaImage, gamma);
                else
                    colorful = (Bitmap)data.ColorfulImage.Clone();
            if (data.GrayscaleImage != null)
                grayscale = data.Flux != null
                    ? Render(data.GrayscaleImage.Size, data.Flux, null, gamma)
                    : (Bitmap)data.GrayscaleImage.Clone();
            if (data.LumenGrayImage != null)
                lumen = data.Lumens != null
                    ? Render(data.LumenGrayImage.Size, data.Lumens, null, gamma)
                    : (Bitmap)data.LumenGrayImage.Clone();
            return new DetectorData(data.GridWidth, data.GridHeight,
                data.DetectorSizeX, data.DetectorSizeY,
                data.Flux, data.Hits, data.Lumens,
                colorful, grayscale, lumen,
                data.MaxLumen, data.MaxFlux, data.MaxColor)
                { ChromaImage = data.ChromaImage, ColorFromSource = data.ColorFromSource };
        }

        /// <summary>
        /// The image with every channel of a pixel multiplied by the gamma
        /// curve of its brightest channel: black stays black and the hue
        /// stays.
        /// </summary>
        public static Bitmap Raise(Bitmap image, double gamma)
        {
            int width = image.Width, height = image.Height;
            double[] factor = new double[256];
            // factor[0] stays 0, so black pixels stay black. Example: brightest channel 64 at
            // gamma 0.5 gives (64/255)^0.5 * 255 / 64 ≈ 2.0, so 64 becomes about 128.
            for (int v = 1; v < 256; v++)
                factor[v] = Math.Pow(v / 255.0, gamma) * 255.0 / v;
            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData src = image.LockBits(new Rectangle(0, 0, width, height),
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            BitmapData dst = result.LockBits(new Rectangle(0, 0, width, height),
                ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[width];
            for (int y = 0; y < height; y++)
            {
                // Rows are copied one by one at y * Stride because a row can be padded beyond
                // width * 4 bytes.
                Marshal.Copy(IntPtr.Add(src.Scan0, y * src.Stride), row, 0, width);
                for (int x = 0; x < width; x++)
                {
                    int r = (row[x] >> 16) & 0xFF, g = (row[x] >> 8) & 0xFF, b = row[x] & 0xFF;
                    // All channels share the factor of the brightest one. The brightest maps to at
                    // most 255 and the others stay below it, so no channel overflows.
                    double f = factor[Math.Max(r, Math.Max(g, b))];
                    // Alpha is forced to opaque, whatever the source had.
                    row[x] = unchecked((int)0xFF000000) | ((int)(r * f + .5) << 16) | ((int)(g * f + .5) << 8) | (int)(b * f + .5);
                }
                Marshal.Copy(row, 0, IntPtr.Add(dst.Scan0, y * dst.Stride), width);
            }
            image.UnlockBits(src);
            result.UnlockBits(dst);
            return result;
        }

        /// <summary>
        /// An image with the gamma curve applied to the values and the false
        /// colours taken from the chroma image, if there is one.
        /// </summary>
        private static Bitmap Render(Size size, double[,] values, Bitmap chroma, double gamma)
        {
            return Render(size, values, chroma, gamma, FX64_DetectorZoom.Maximum(values));
        }

        /// <summary>The same, normalised on the given maximum instead of its
        /// own one — a fresh rendering of a zoomed window on the whole map's
        /// maximum stays directly comparable with the image it refines.</summary>
        public static Bitmap Render(Size size, double[,] values, Bitmap chroma, double gamma, double max)
        {
            int cells = values.GetLength(0), rows = values.GetLength(1);
            double scaleX = (double)size.Width / cells, scaleY = (double)size.Height / rows;
            int[] chromaPixels = null;
            int chromaWidth = 0, chromaHeight = 0;
            if (chroma != null)
            {
                chromaWidth = chroma.Width;
                chromaHeight = chroma.Height;
                chromaPixels = new int[chromaWidth * chromaHeight];
                BitmapData data = chroma.LockBits(new Rectangle(0, 0, chromaWidth, chromaHeight),
                    ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                for (int y = 0; y < chromaHeight; y++)
                    Marshal.Copy(IntPtr.Add(data.Scan0, y * data.Stride), chromaPixels, y * chromaWidth, chromaWidth);
                chroma.UnlockBits(data);
            }
            Bitmap bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            BitmapData target = bitmap.LockBits(new Rectangle(0, 0, size.Width, size.Height),
                ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[size.Width];
            for (int py = 0; py < size.Height; py++)
            {
                for (int px = 0; px < size.Width; px++)
                {
                    // Nearest-cell lookup. Min guards against px / scaleX rounding up to the cell
                    // count at the right or bottom edge.
                    double value = values[
                        Math.Min(cells - 1, (int)(px / scaleX)),
                        Math.Min(rows - 1, (int)(py / scaleY))];
                    // The factor is clamped to 1 for values above the given maximum. Zero or
                    // negative values and a non-positive maximum give black. Example: value 25,
                    // max 100, gamma 0.5 gives factor 0.5.
                    double factor = max > 0 && value > 0 ? Math.Min(1, Math.Pow(value / max, gamma)) : 0;
                    // Without a chroma image the base is white, so the result is a grey scale.
                    int r = 255, g = 255, b = 255;
                    if (chromaPixels != null)
                    {
                        // The chroma image is sampled at its own resolution, independent of the
                        // map's grid size.
                        int pixel = chromaPixels[
                            Math.Min(chromaHeight - 1, (int)(py / ((double)size.Height / chromaHeight))) * chromaWidth
                            + Math.Min(chromaWidth - 1, (int)(px / ((double)size.Width / chromaWidth)))];
                        r = (pixel >> 16) & 0xFF; g = (pixel >> 8) & 0xFF; b = pixel & 0xFF;
                    }
                    // The factor is at most 1, so the truncated channels stay within 0 to 255.
                    row[px] = unchecked((int)0xFF000000) | ((int)(r * factor) << 16) | ((int)(g * factor) << 8) | (int)(b * factor);
                }
                Marshal.Copy(row, 0, IntPtr.Add(target.Scan0, py * target.Stride), size.Width);
            }
            bitmap.UnlockBits(target);
            return bitmap;
        }
    }
}
