/*
 * Turns a detector's flux map and three Stokes maps into false-color polarization images and
 * stores the Stokes maps on disk. Degree, Angle and Colors all go through Render, which sums flux
 * and Stokes over bin-by-bin blocks of a window, divides by the flux sum and colors the result
 * with DegreeColor or AngleColor, optionally dimmed by flux. PolarizationFile.Save writes the raw
 * components plus both default images, and Load reads them back only when the file size matches
 * the grid.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace RayTracerOpenCL
    {
    /// <summary>
    /// Methods to create images of the polarization maps computed by the host simulation.
    /// </summary>
    public static class PolarizationImages
        {
        /// <summary>Gets an image of the degree of polarization, with default size (no rebinning).</summary>
        /// <param name="data">The detector data.</param>
        public static Bitmap Degree (DetectorData data)
            {
            // Bin 1 with no window covers the whole flux grid, with each pixel dimmed by its share
            // of the peak flux.
            return Render (data, true, null, 1, true);
            }

        /// <summary>Gets an image of the angle of polarization, with default size (no rebinning).</summary>
        public static Bitmap Angle (DetectorData data)
            {
            return Render (data, false, null, 1, true);
            }

        /// <summary>Gets an image with specified size (rebinning, windowing), without brightness scaling.</summary>
        public static Bitmap Colors (DetectorData data, bool degree, Rectangle window, int bin)
            {
            // With brightness off, lit blocks get full color whatever their flux, and blocks
            // without flux stay black.
            return Render (data, degree, window, bin, false);
            }

        /// <summary>Gets the color for a degree of polarization in 0..1.</summary>
        public static Color DegreeColor (double degree)
            {
            Color c0 = Color.FromArgb(40, 30, 110), c1 = Color.FromArgb(30, 150, 130), c2 = Color.FromArgb(250, 230, 40);
            Color a = degree < 0.5 ? c0 : c1, b = degree < 0.5 ? c1 : c2;
            // Two linear segments, c0 to c1 and c1 to c2; 0.75 gives r = 0.5 between c1 and c2, so
            // red = 30 + 220*0.5 = 140. Render passes only values within 0..1.
            double r = degree < 0.5 ? degree*2 : degree*2 - 1;
            return Color.FromArgb ((int)(a.R + (b.R - a.R)*r), (int)(a.G + (b.G - a.G)*r), (int)(a.B + (b.B - a.B)*r));
            }

        /// <summary>Gets the color for an angle and polarization degree using HSL coloring.</summary>
        public static Color AngleColor (double angle, double linear)
            {
            // Doubling lets a 180 degree angle range cover the whole hue circle; the double modulo
            // wraps negatives into 0..360 before splitting into six 60 degree sectors, so -45
            // gives 270, w = 4.5, sector 4, fraction 0.5.
            double w = ((2 * angle) % 360 + 360) % 360 / 60;
            int a = (int)Math.Floor (w) % 6;
            double b = w - Math.Floor (w), c = Math.Max (0, Math.Min (1, linear));
            // c acts as saturation: at 0 every channel is 255 (white), and at 1 the hue is fully
            // saturated, with more and less ramping the middle channel across the sector.
            int one = 255, trans = (int)(255 * (1 - c)), more = (int)(255 * (1 - c*b)), less = (int)(255 * (1 - c*(1 - b)));
            switch (a)
                {
                case 0:
                    return Color.FromArgb (one, less, trans);
                case 1:
                    return Color.FromArgb (more, one, trans);
                case 2:
                    return Color.FromArgb (trans, one, less);
                case 3:
                    return Color.FromArgb (trans, more, one);
                case 4:
                    return Color.FromArgb (less, trans, one);
                default:
                case 5:
                    return Color.FromArgb (one, trans, more);
                }
            }

        static Bitmap Render (DetectorData data, bool degree, Rectangle? window, int bin, bool brightness)
            {
            // Returns null when there is no Stokes data or no flux to divide it by.
            if (data?.Stokes == null || data.Flux == null) return null;
            int width = data.Flux.GetLength (0), height = data.Flux.GetLength (1);
            Rectangle area = window ?? new Rectangle (0, 0, width, height);
            // Integer division drops any part of the window that does not fill a whole bin.
            int w = area.Width / bin, h = area.Height / bin;
            double max = 0;
            if (brightness)
                foreach (double f in data.Flux) max = Math.Max (max, f);
            Bitmap image = new Bitmap (w, h, PixelFormat.Format24bppRgb);
            BitmapData block = image.LockBits (new Rectangle (0, 0, w, h), ImageLockMode.WriteOnly, image.PixelFormat);
            byte[] row = new byte[w * 3];
            for (int y = 0; y < h; y++)
                {
                for (int x = 0; x < w; x++)
                    {
                    double flux = 0, si = 0, sq = 0, su = 0;
                    int xx = area.X + x*bin, yy = area.Y + y*bin;
                    for (int dx = 0; dx < bin; dx++)
                        for (int dy = 0; dy < bin; dy++)
                            {
                            flux += data.Flux[xx + dx, yy + dy];
                            si += data.Stokes[0][xx + dx, yy + dy];
                            sq += data.Stokes[1][xx + dx, yy + dy];
                            su += data.Stokes[2][xx + dx, yy + dy];
                            }
                    Color color = Color.Black;
                    if (flux > 0)
                        {
                        // Turns the summed Stokes values into ratios to the block's total flux.
                        si /= flux;
                        sq /= flux;
                        su /= flux;
                        // Degree uses all three ratios, capped at 1; the angle is half the atan2
                        // of the second and first ratios in degrees, and its saturation uses only
                        // those two.
                        color = degree ? DegreeColor (Math.Min (1, Math.Sqrt (si*si + sq*sq + su*su))) :
                            AngleColor (0.5 * Math.Atan2 (sq, si) * 180 / Math.PI, Math.Sqrt (si*si + sq*sq));
                        }
                    double brig = !brightness ? 1 : max > 0 ? Math.Max (0, Math.Min (1, flux / max)) : 0;
                    // Format24bppRgb stores each pixel as blue, green, red.
                    row[x*3] = (byte)(color.B*brig);
                    row[x*3 + 1] = (byte)(color.G*brig);
                    row[x*3 + 2] = (byte)(color.R*brig);
                    }
                // Copies row by row because Stride can exceed w*3.
                Marshal.Copy (row, 0, block.Scan0 + y*block.Stride, row.Length);
                }

            image.UnlockBits (block);
            return image;
            }
        }

    /// <summary>Internal class to save and load binary files with the Stokes components.</summary>
    static class PolarizationFile
        {
        const string Data = "polarization.dat";

        internal static void Save (string folder, DetectorData data)
            {
            string path = System.IO.Path.Combine (folder, Data);
            // Without Stokes data any earlier file is deleted, so a later Load finds nothing and
            // returns null.
            if (data.Stokes == null)
                {
                if (System.IO.File.Exists (path)) System.IO.File.Delete (path);
                return;
                }

            // Writes component by component with x outer and y inner, the same order Load reads
            // back; FileMode.Create replaces any existing file.
            using (System.IO.BinaryWriter file = new System.IO.BinaryWriter (System.IO.File.Open (path, System.IO.FileMode.Create)))
                foreach (double[,] stokes in data.Stokes)
                    for (int x = 0; x < stokes.GetLength(0); x++)
                        for (int y = 0; y < stokes.GetLength(1); y++)
                            file.Write (stokes[x, y]);
            // Previews are skipped when Render returns null, such as when flux is missing.
            using (Image image = PolarizationImages.Degree (data))
                if (image != null) image.Save (System.IO.Path.Combine (folder, "polarization_degree.png"), ImageFormat.Png);
            using (Image image = PolarizationImages.Angle (data))
                if (image != null) image.Save (System.IO.Path.Combine (folder, "polarization_angle.png"), ImageFormat.Png);
            }

        internal static double[][,] Load (string folder, int width, int height)
            {
            string path = System.IO.Path.Combine (folder, Data);
            // Expects exactly three components of width*height doubles, eight bytes each; a file
            // of any other size gives null.
            if (!System.IO.File.Exists (path) || new System.IO.FileInfo (path).Length != 3L * width * height * sizeof (double))
                return null;

            double[][,] stokes = new double[3][,];
            using (System.IO.BinaryReader file = new System.IO.BinaryReader (System.IO.File.Open (path, System.IO.FileMode.Open, System.IO.FileAccess.Read)))
                for (int i = 0; i < 3; i++)
                    {
                    stokes[i] = new double[width, height];
                    for (int x = 0; x < width; x++)
                        for (int y = 0; y < height; y++)
                            stokes[i][x, y] = file.ReadDouble();
                    }
            return stokes;
            }
        }
    }
