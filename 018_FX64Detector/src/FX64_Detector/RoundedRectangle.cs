/*
 * Builds closed GraphicsPath outlines of rectangles whose chosen corners are rounded. The main
 * Create overload traces the outline clockwise from the top-left. A rounded corner is a 90-degree
 * arc inside a square of side 2 * radius, a square corner is two short lines meeting at the corner
 * point, and straight edges join the inner points between corners. The other overloads supply all
 * corners and a radius of 5.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FX64_Detector
{
    public abstract class RoundedRectangle
    {
        /// <summary>
        /// Flags: combine values with |; All is 15, the four corner bits together.
        /// </summary>
        public enum RectangleCorners
        {
            None = 0,
            TopLeft = 1,
            TopRight = 2,
            BottomLeft = 4,
            BottomRight = 8,
            All = 15
        }

        /// <summary>
        /// Example from the group box: x 2, y 6, width 596, height 335 and radius 8 give right 598,
        /// bottom 341, innerRight 590, innerBottom 333, diameter 16, arcLeft 582 and arcTop 325.
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners)
        {
            int right = x + width;
            int bottom = y + height;
            int innerRight = right - radius;
            int innerBottom = bottom - radius;
            int innerLeft = x + radius;
            int innerTop = y + radius;
            int diameter = radius * 2;
            int arcLeft = right - diameter;
            int arcTop = bottom - diameter;

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();

            // top left corner
            if ((RectangleCorners.TopLeft & corners) == RectangleCorners.TopLeft)
            {
                // Angles are in degrees clockwise from the x-axis, so 180 sweeping 90 runs from
                // the left side up to the top; the right-hand corners start at 270 and 0, and the
                // bottom-left at 90.
                path.AddArc(x, y, diameter, diameter, 180, 90);
            }
            else
            {
                // Consecutive segments in one figure are joined, so these lines continue the
                // outline through the square corner.
                path.AddLine(x, innerTop, x, y);
                path.AddLine(x, y, innerLeft, y);
            }

            // top edge
            path.AddLine(innerLeft, y, innerRight, y);

            // top right corner
            if ((RectangleCorners.TopRight & corners) == RectangleCorners.TopRight)
            {
                path.AddArc(arcLeft, y, diameter, diameter, 270, 90);
            }
            else
            {
                path.AddLine(innerRight, y, right, y);
                path.AddLine(right, y, right, innerTop);
            }

            // right edge
            path.AddLine(right, innerTop, right, innerBottom);

            // bottom right corner
            if ((RectangleCorners.BottomRight & corners) == RectangleCorners.BottomRight)
            {
                path.AddArc(arcLeft, arcTop, diameter, diameter, 0, 90);
            }
            else
            {
                path.AddLine(right, innerBottom, right, bottom);
                path.AddLine(right, bottom, innerRight, bottom);
            }

            // bottom edge
            path.AddLine(innerRight, bottom, innerLeft, bottom);

            // bottom left corner
            if ((RectangleCorners.BottomLeft & corners) == RectangleCorners.BottomLeft)
            {
                path.AddArc(x, arcTop, diameter, diameter, 90, 90);
            }
            else
            {
                path.AddLine(innerLeft, bottom, x, bottom);
                path.AddLine(x, bottom, x, innerBottom);
            }

            // left edge
            path.AddLine(x, innerBottom, x, innerTop);
            // Closes the outline back to its starting point at the top-left.
            path.CloseFigure();
            return path;
        }

        public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c)
        {
            return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c);
        }

        public static GraphicsPath Create(int x, int y, int width, int height, int radius)
        {
            return Create(x, y, width, height, radius, RectangleCorners.All);
        }

        public static GraphicsPath Create(Rectangle rect, int radius)
        {
            return Create(rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        public static GraphicsPath Create(int x, int y, int width, int height)
        {
            return Create(x, y, width, height, 5);
        }

        public static GraphicsPath Create(Rectangle rect)
        {
            return Create(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
