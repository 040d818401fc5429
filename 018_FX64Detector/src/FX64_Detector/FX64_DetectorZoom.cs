using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using RayTracerOpenCL;

namespace FX64_Detector
{
    /// <summary>
    /// Magnification of the detector display beyond the fixed resolution set
    /// and the grid sizes beyond its biggest display: the displayed window
    /// consists of at most 1024 cells per side, so the images stay exact and
    /// the memory and trace times stay bounded.
    ///
    /// A zoomed, binned image is a continuation only: the count grid of the
    /// resolution set is what the tabs show and save.
    /// </summary>
    public sealed class FX64_DetectorZoom
    {
        /// <summary>The magnification never shows fewer cells than this.</summary>
        public const int MinimumCells = 8;
        /// <summary>
        /// The longer side, in pixels, of the images AddImages renders.
        /// </summary>
        public const int DisplaySize = 512;
        public const int MaximumShownCells = 1024;
        private const double WheelFactor = 1.25;

        private double _factor = 1;
        /// <summary>
        /// NaN means the centre of the grid, whatever its size.
        /// </summary>
        private double _centerX = double.NaN;
        private double _centerY = double.NaN;

        /// <summary>How much magnification there is on offer.</summary>
        public double Factor => _factor;

        /// <summary>True when the set display does not show the grid as is.</summary>
        public bool IsNeeded(int gridWidth, int gridHeight) =>
            _factor > 1 || Math.Max(gridWidth, gridHeight) > MaximumShownCells;

        /// <summary>Back to the whole detector.</summary>
        public void Reset()
        {
            _factor = 1;
            _centerX = _centerY = double.NaN;
        }

        /// <summary>The grid window on display: centred, never bigger than
        /// the grid and reduced to whole bins.</summary>
        public Rectangle Window(int gridWidth, int gridHeight)
        {
            // Example: a 4000-cell side at factor 2 shows 2000 cells. A side is never below 8
            // cells unless the grid itself is smaller.
            int width = Math.Min(gridWidth, Math.Max(MinimumCells, (int)Math.Round(gridWidth / _factor)));
            int height = Math.Min(gridHeight, Math.Max(MinimumCells, (int)Math.Round(gridHeight / _factor)));
            double centerX = double.IsNaN(_centerX) ? gridWidth / 2.0 : _centerX;
            double centerY = double.IsNaN(_centerY) ? gridHeight / 2.0 : _centerY;
            // The window is shifted so it stays inside the grid.
            int left = Math.Max(0, Math.Min(gridWidth - width, (int)Math.Round(centerX - width / 2.0)));
            int top = Math.Max(0, Math.Min(gridHeight - height, (int)Math.Round(centerY - height / 2.0)));
            int bin = Bin(width, height);
            // Sides are cut down to whole bins, so a few cells at the right and bottom edges can
            // drop out. Example: a side of 2050 gets bin 3 and keeps 2049 cells.
            return new Rectangle(left, top, width / bin * bin, height / bin * bin);
        }
        internal static int Bin(int width, int height) =>
            Math.Max(1, (Math.Max(width, height) + MaximumShownCells - 1) / MaximumShownCells);

        /// <summary>Magnification around a grid position; steps are wheel clicks.</summary>
        public void ZoomAt(double cellX, double cellY, double steps, int gridWidth, int gridHeight)
        {
            Rectangle window = Window(gridWidth, gridHeight);
            // The cursor's relative position in the current window is kept, so the cell under the
            // cursor stays under it.
            double shareX = (cellX - window.X) / window.Width;
            double shareY = (cellY - window.Y) / window.Height;
            // This limit keeps at least 8 cells on the shorter side. Max(1, ...) keeps the limit
            // at 1 or more for grids under 8 cells.
            double limit = Math.Max(1, Math.Min(gridWidth, gridHeight) / (double)MinimumCells);
            // Negative steps zoom out. Each step scales the factor by 1.25.
            _factor = Math.Max(1, Math.Min(limit, _factor * Math.Pow(WheelFactor, steps)));
            // A factor close to 1 snaps back to the whole detector and clears the centre.
            if (_factor < 1.0001)
            {
                Reset();
                return;
            }
            double windowWidth = gridWidth / _factor, windowHeight = gridHeight / _factor;
            // cellX - shareX * windowWidth is the new left edge. The clamp keeps the new window
            // inside the grid.
            _centerX = Clamp(cellX - shareX * windowWidth + windowWidth / 2, windowWidth / 2, gridWidth - windowWidth / 2);
            _centerY = Clamp(cellY - shareY * windowHeight + windowHeight / 2, windowHeight / 2, gridHeight - windowHeight / 2);
        }

        /// <summary>Panning, in grid cells — ignored without magnification.</summary>
        public void Move(double cellsX, double cellsY, int gridWidth, int gridHeight)
        {
            // At factor 1 the centre stays NaN, so the view keeps following the grid centre.
            if (_factor <= 1)
                return;
            double windowWidth = gridWidth / _factor, windowHeight = gridHeight / _factor;
            double centerX = double.IsNaN(_centerX) ? gridWidth / 2.0 : _centerX;
            double centerY = double.IsNaN(_centerY) ? gridHeight / 2.0 : _centerY;
            _centerX = Clamp(centerX + cellsX, windowWidth / 2, gridWidth - windowWidth / 2);
            _centerY = Clamp(centerY + cellsY, windowHeight / 2, gridHeight - windowHeight / 2);
        }

        private static double Clamp(double value, double minimum, double maximum) =>
            Math.Max(minimum, Math.Min(maximum, value));

        /// <summary>
        /// Counts, lumen and flux of the chosen window, summed per displayed
        /// cell; the maxima are those of the whole map, scaled by the bin
        /// area.  The false-colour images keep the hue of the window's area:
        /// per bin a flux-weighted average of the matching pixels of the
        /// source image (unweighted without a chroma image).
        /// </summary>
        public static DetectorData Extract(DetectorData source, Rectangle window, out int bin)
        {
            // The window's sides are cut down to whole multiples of this bin, so Sum stays inside
            // its result.
            bin = Bin(window.Width, window.Height);
            window = new Rectangle(window.X, window.Y, window.Width / bin * bin, window.Height / bin * bin);
            int width = window.Width / bin, height = window.Height / bin;
            double[,] flux = Sum(source.Flux, window, bin);
            double[,] hits = Sum(source.Hits, window, bin);
            double[,] lumens = Sum(source.Lumens, window, bin);
            // Computed once per DetectorData instance. Later calls for the same instance reuse its
            // maxima and pixels.
            SourceCache cache = Cache.GetValue(source, s => new SourceCache(s));
            // The chroma path weights its colours with the whole map's flux, and the plain colour
            // image is only used without a chroma image.
            Bitmap chroma = source.ChromaImage == null ? null : Colors(cache.Pixels, source.ChromaImage.Size, source.Flux, window, bin, width, height);
            Bitmap colors = source.ChromaImage == null && source.ColorfulImage != null
                ? Colors(cache.Pixels, source.ColorfulImage.Size, null, window, bin, width, height) : null;
            // A bin of bin × bin cells sums to at most bin² times the cell maximum. Example: bin 2
            // gives four times the map maximum.
            double maxFlux = cache.MaxFlux * bin * bin, maxLumens = cache.MaxLumens * bin * bin;
            return new DetectorData(width, height,
                source.DetectorSizeX * window.Width / source.GridWidth, source.DetectorSizeY * window.Height / source.GridHeight,
                flux, hits, lumens, colors, null, null, maxLumens, maxFlux, source.MaxColor) { ChromaImage = chroma, ColorFromSource = source.ColorFromSource };
        }

        /// <summary>
        /// The read-only per-detector data behind Extract: the normalisation
        /// maxima and the source image as a pixel array.  Bound to the
        /// DetectorData through a ConditionalWeakTable: panning and zooming
        /// only compute the sums again, and the array goes with the
        /// detector's data.
        /// </summary>
        private static readonly ConditionalWeakTable<DetectorData, SourceCache> Cache = new ConditionalWeakTable<DetectorData, SourceCache>();
        private sealed class SourceCache
        {
            internal readonly double MaxFlux, MaxLumens;
            internal readonly int[] Pixels;
            internal SourceCache(DetectorData source)
            {
                MaxFlux = Maximum(source.Flux);
                MaxLumens = Maximum(source.Lumens);
                // The chroma image is preferred, matching the order Extract uses to pick its
                // Colors call.
                Bitmap image = source.ChromaImage ?? source.ColorfulImage;
                if (image != null)
                    Pixels = ReadPixels(image);
            }
        }

        /// <summary>The largest cell of a map, 0 for none.</summary>
        public static double Maximum(double[,] values)
        {
            double result = 0;
            if (values == null)
                return result;
            // Negative cells never raise the result, so an all-negative map gives 0.
            foreach (double value in values)
                if (value > result)
                    result = value;
            return result;
        }

        /// <summary>The map's cells in the window, summed per bin.</summary>
        private static double[,] Sum(double[,] values, Rectangle window, int bin)
        {
            if (values == null)
                return null;
            double[,] result = new double[window.Width / bin, window.Height / bin];
            for (int x = 0; x < window.Width; x++)
                for (int y = 0; y < window.Height; y++)
                    result[x / bin, y / bin] += values[window.X + x, window.Y + y];
            return result;
        }

        private static int[] ReadPixels(Bitmap image)
        {
            int width = image.Width, height = image.Height;
            int[] pixels = new int[width * height];
            BitmapData data = image.LockBits(new Rectangle(0, 0, width, height),
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
                Marshal.Copy(IntPtr.Add(data.Scan0, y * data.Stride), pixels, y * width, width);
            image.UnlockBits(data);
            return pixels;
        }

        private static Bitmap CreateImage(int[] pixels, int width, int height)
        {
            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = result.LockBits(new Rectangle(0, 0, width, height),
                ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
                Marshal.Copy(pixels, y * width, IntPtr.Add(data.Scan0, y * data.Stride), width);
            result.UnlockBits(data);
            return result;
        }

        /// <summary>Per displayed cell the colour of its area: weighted with
        /// the flux, or unweighted for detectors that are not grids.</summary>
        private static Bitmap Colors(int[] pixels, Size imageSize, double[,] weights,
            Rectangle window, int bin, int width, int height)
        {
            int cells = weights != null ? weights.GetLength(0) : 0;
            int rows = weights != null ? weights.GetLength(1) : 0;
            int[] result = new int[width * height];
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                {
                    double red = 0, green = 0, blue = 0, sum = 0;
                    for (int i = 0; i < bin; i++)
                        for (int j = 0; j < bin; j++)
                        {
                            int cellX = window.X + x * bin + i, cellY = window.Y + y * bin + j;
                            // With weights, cells are scaled to image pixels. Without weights, the
                            // pixel index is the cell index, clamped to the image.
                            int pixelX = weights != null ? cellX * imageSize.Width / cells : Math.Min(imageSize.Width - 1, cellX);
                            int pixelY = weights != null ? cellY * imageSize.Height / rows : Math.Min(imageSize.Height - 1, cellY);
                            int pixel = pixels[pixelY * imageSize.Width + pixelX];
                            double weight = weights != null ? weights[cellX, cellY] : 1;
                            red += weight * ((pixel >> 16) & 0xFF);
                            green += weight * ((pixel >> 8) & 0xFF);
                            blue += weight * (pixel & 0xFF);
                            sum += weight;
                        }
                    // A bin without weight, for example one with no flux, becomes opaque black.
                    result[y * width + x] = unchecked((int)0xFF000000) |
                        (sum > 0 ? ((int)(red / sum) << 16) | ((int)(green / sum) << 8) | (int)(blue / sum) : 0);
                }
            return CreateImage(result, width, height);
        }

        /// <summary>
        /// Detector data with its false-colour images rendered from the
        /// maps: the counts keep their grid, the image aspect follows the
        /// longer grid side.
        /// </summary>
        public static DetectorData AddImages(DetectorData cells, double gamma)
        {
            int cellsX = cells.GridWidth, cellsY = cells.GridHeight;
            // The longer grid side gets 512 pixels. Example: a 1000 × 250 grid renders at 512 ×
            // 128.
            Size size = cellsX >= cellsY
                ? new Size(DisplaySize, Math.Max(1, (int)Math.Round(DisplaySize * cellsY / (double)cellsX)))
                : new Size(Math.Max(1, (int)Math.Round(DisplaySize * cellsX / (double)cellsY)), DisplaySize);
            Bitmap chromaImage = cells.ChromaImage != null && cells.Flux != null
                ? FX64_DetectorBrightness.Render(size, cells.Flux, cells.ChromaImage, gamma, cells.MaxFlux)
                : cells.ColorfulImage != null ? Enlarge(cells.ColorfulImage, size) : null;
            // A colour image taken from the source is brightened after enlarging, in the same way
            // Apply brightens it.
            if (chromaImage != null && cells.ColorFromSource && gamma < 0.999)
                chromaImage = FX64_DetectorBrightness.Raise(chromaImage, gamma);
            Bitmap grayscale = cells.Flux != null ? FX64_DetectorBrightness.Render(size, cells.Flux, null, gamma, cells.MaxFlux) : null;
            Bitmap lumen = cells.Lumens != null ? FX64_DetectorBrightness.Render(size, cells.Lumens, null, gamma, cells.MaxLumen) : null;
            return new DetectorData(cellsX, cellsY, cells.DetectorSizeX, cells.DetectorSizeY,
                cells.Flux, cells.Hits, cells.Lumens,
                chromaImage, grayscale, lumen,
                cells.MaxLumen, cells.MaxFlux, cells.MaxColor)
                { ChromaImage = cells.ChromaImage, ColorFromSource = cells.ColorFromSource };
        }

        /// <summary>
        /// The set resolution's cells, stretched over a false-colour display
        /// size: every cell as a block with its own colour, no smoothing.
        /// </summary>
        private static Bitmap Enlarge(Bitmap cells, Size size)
        {
            int cellsX = cells.Width, cellsY = cells.Height;
            int[] pixels = ReadPixels(cells);
            int[] result = new int[size.Width * size.Height];
            double scaleX = (double)size.Width / cellsX, scaleY = (double)size.Height / cellsY;
            for (int y = 0; y < size.Height; y++)
            {
                // Nearest-cell lookup. Min guards the last row against the division rounding up.
                int row = Math.Min(cellsY - 1, (int)(y / scaleY)) * cellsX;
                for (int x = 0; x < size.Width; x++)
                    result[y * size.Width + x] = pixels[row + Math.Min(cellsX - 1, (int)(x / scaleX))];
            }
            return CreateImage(result, size.Width, size.Height);
        }
    }
}
