using System;
using System.Drawing;
using RayTracerOpenCL;

namespace FX64_Detector
{
    /// <summary>
    /// The rotated view of the accumulated data: the value maps and the
    /// images turn together.
    /// </summary>
    public static class FX64_DetectorRotation
    {
        /// <summary>
        /// A copy of the detector data with the value maps turned like the
        /// images (0, 90, 180 or 270 degrees), mirrored first when asked for.
        /// </summary>
        public static DetectorData Rotate(DetectorData data, int degrees, bool mirrored = false)
        {
            // With no turn and no mirroring the same instance comes back, not a copy.
            if (data == null || (degrees == 0 && !mirrored))
                return data;
            bool quarter = degrees == 90 || degrees == 270;
            // Quarter turns swap the grid sides and the detector sizes. The maxima stay, since
            // cells only move.
            return new DetectorData(quarter ? data.GridHeight : data.GridWidth,
                quarter ? data.GridWidth : data.GridHeight,
                quarter ? data.DetectorSizeY : data.DetectorSizeX,
                quarter ? data.DetectorSizeX : data.DetectorSizeY,
                Rotate(data.Flux, degrees, mirrored), Rotate(data.Hits, degrees, mirrored),
                Rotate(data.Lumens, degrees, mirrored),
                Rotate(data.ColorfulImage, degrees, mirrored), Rotate(data.GrayscaleImage, degrees, mirrored),
                Rotate(data.LumenGrayImage, degrees, mirrored),
                data.MaxLumen, data.MaxFlux, data.MaxColor)
                { ChromaImage = Rotate(data.ChromaImage, degrees, mirrored), ColorFromSource = data.ColorFromSource };
        }

        /// <summary>
        /// The map turned clockwise by 0, 90, 180 or 270 degrees, and
        /// mirrored at the view's vertical axis first when asked for.
        /// </summary>
        public static double[,] Rotate(double[,] values, int degrees, bool mirrored = false)
        {
            if (values == null || (degrees == 0 && !mirrored))
                return values;
            int width = values.GetLength(0), height = values.GetLength(1);
            bool quarter = degrees == 90 || degrees == 270;
            double[,] result = quarter ? new double[height, width] : new double[width, height];
            for (int x = 0; x < width; x++)
            {
                // Mirroring is applied before the turn, in the same order as the bitmap overload,
                // so maps and images stay aligned.
                int mappedX = mirrored ? width - 1 - x : x;
                for (int y = 0; y < height; y++)
                {
                    double cell = values[x, y];
                    // Clockwise with y pointing down. Example: on a 4 × 3 map, cell (0,0) goes to
                    // (2,0), so the top-left corner becomes the top-right one.
                    if (degrees == 90)
                        result[height - 1 - y, mappedX] = cell;
                    else if (degrees == 180)
                        result[width - 1 - mappedX, height - 1 - y] = cell;
                    else if (degrees == 270)
                        result[y, width - 1 - mappedX] = cell;
                    else
                        result[mappedX, y] = cell;
                }
            }
            return result;
        }

        /// <summary>
        /// The image turned clockwise by 0, 90, 180 or 270 degrees, and
        /// mirrored at its vertical axis first when asked for.
        /// </summary>
        internal static Bitmap Rotate(Bitmap image, int degrees, bool mirrored)
        {
            if (image == null)
                return null;
            // RotateFlip works in place, so it runs on a clone to leave the source image
            // unchanged.
            Bitmap result = image.Clone(new Rectangle(0, 0, image.Width, image.Height), image.PixelFormat);
            if (mirrored)
                result.RotateFlip(RotateFlipType.RotateNoneFlipX);
            if (degrees != 0)
                result.RotateFlip(degrees == 90 ? RotateFlipType.Rotate90FlipNone
                    : degrees == 180 ? RotateFlipType.Rotate180FlipNone
                        : RotateFlipType.Rotate270FlipNone);
            return result;
        }

        /// <summary>
        /// The detector pixel behind a pixel of the once-rotated view: the
        /// inverse of the clockwise turn by 0, 90, 180 or 270 degrees and of
        /// the mirroring at the vertical axis after it, pixels outside the
        /// detector included — clamping stays with the caller.
        /// </summary>
        public static void ToDetectorPixel(int degrees, bool mirrored, int x, int y,
            int viewWidth, int viewHeight, out int detectorX, out int detectorY)
        {
            // viewWidth and viewHeight are the rotated view's sides. At 90 degrees the view width
            // is the detector height, so detectorY = viewWidth - 1 - x undoes the forward mapping.
            switch (degrees)
            {
                case 90: detectorX = y; detectorY = viewWidth - 1 - x; break;
                case 180: detectorX = viewWidth - 1 - x; detectorY = viewHeight - 1 - y; break;
                case 270: detectorX = viewHeight - 1 - y; detectorY = x; break;
                default: detectorX = x; detectorY = y; break;
            }
            if (mirrored)
                detectorX = (degrees == 90 || degrees == 270 ? viewHeight : viewWidth) - 1 - detectorX;
        }

        /// <summary>
        /// The turn (0, 90, 180 or 270 degrees clockwise) and the mirroring
        /// at the vertical axis that turn the accumulation plane's frame like
        /// its view direction's one — among all eight orientations the one
        /// that most aligns the two.
        /// </summary>
        public static void ChooseView(double[] dataRight, double[] dataDown, double[] viewDirection,
            double[] up, out int degrees, out bool mirrored)
        {
            double[] view = Normalize(viewDirection);
            double height = Dot(up, view);
            // Gram-Schmidt: up minus its part along the view direction. If up is parallel to the
            // view, this is the zero vector, which Normalize returns unchanged. Every score is
            // then 0 and the first candidate, 0 degrees unmirrored, stays.
            double[] viewUp = Normalize(new[] { up[0] - height * view[0], up[1] - height * view[1], up[2] - height * view[2] });
            // viewRight = view × viewUp.
            double[] viewRight = new[]
            {
                view[1] * viewUp[2] - view[2] * viewUp[1],
                view[2] * viewUp[0] - view[0] * viewUp[2],
                view[0] * viewUp[1] - view[1] * viewUp[0]
            };
            degrees = 0;
            mirrored = false;
            double best = double.MinValue;
            foreach (bool reflected in new[] { false, true })
                foreach (int candidate in new[] { 0, 90, 180, 270 })
                {
                    // How well the turned, mirrored detector frame fits the
                    // view frame.
                    double sign = reflected ? -1 : 1;
                    double right = sign * Dot(dataRight, viewRight), down = Dot(dataDown, viewRight);
                    double up2 = sign * Dot(dataRight, viewUp), down2 = Dot(dataDown, viewUp);
                    double score = candidate switch
                    {
                        90  => -down - up2,
                        180 => -right + down2,
                        270 =>  down + up2,
                        _   =>  right - down2
                    };
                    // The 1E-6 margin lets ties keep the earlier candidate, so unmirrored views
                    // and smaller turns win.
                    if (score > best + 1E-6)
                    {
                        best = score;
                        degrees = candidate;
                        mirrored = reflected;
                    }
                }
        }

        private static double Dot(double[] a, double[] b) =>
            a[0] * b[0] + a[1] * b[1] + a[2] * b[2];

        private static double[] Normalize(double[] v)
        {
            double length = Math.Sqrt(Dot(v, v));
            // A zero-length vector comes back unchanged instead of dividing by zero.
            return length > 0 ? new[] { v[0] / length, v[1] / length, v[2] / length } : v;
        }
    }
}
