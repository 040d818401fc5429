using ralneDex.Catalog;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Point = System.Windows.Point;

namespace ralneDex.Generators
{
    /// <summary>
    /// Vector preview of a revolved profile: the profile segments draw the outline of
    /// the body, mirrored about the optical axis. The drawing stays inside the canvas;
    /// a short element is stretched along the axis, at most by the given factor.
    /// </summary>
    internal static class ProfilePreview
    {
        /// <summary>
        /// Draws <paramref name="segments"/> into <paramref name="canvas"/>.
        /// Returns the factor by which the drawing is stretched along the axis.
        /// </summary>
        internal static double Draw(Canvas canvas, IReadOnlyList<ProfileSegment> segments, double largestFactor, double? source = null)
        {
            canvas.Children.Clear();
            // Before layout the canvas is 0 px wide, so nothing is drawn and factor 1 is reported.
            if (segments == null || canvas.ActualWidth < 20 || canvas.ActualHeight < 20)
            {
                return 1;
            }

            // Vertices of the polyline, an arc adds its middle point
            var outline = new List<Point>();
            // Only the first segment's start is taken. Each later segment is taken to start where
            // the previous one ended.
            foreach (var segment in segments)
            {
                if (outline.Count == 0)
                {
                    outline.Add(new Point(segment.X0, segment.Y0));
                }
                if (segment.IsArc)
                {
                    outline.Add(new Point(segment.Xm, segment.Ym));
                }
                outline.Add(new Point(segment.X1, segment.Y1));
            }
            // The lower half mirrored, between them is the body
            var points = outline.Concat(outline.AsEnumerable().Reverse().Select(p => new Point(p.X, -p.Y))).ToList();

            // A light source left of the profile is included in the drawn range
            var left = System.Math.Min(points.Min(p => p.X), source ?? double.MaxValue);
            var right = points.Max(p => p.X);
            // The drawing is symmetric about the axis, so its height is twice the largest radius
            var longest = 2 * points.Max(p => p.Y);
            var across = (canvas.ActualHeight - 16) / longest;
            // The floor of 0.001 keeps a profile of zero length from dividing by zero.
            var along = (canvas.ActualWidth - 24) / System.Math.Max(right - left, 0.001);
            // Stretched along the axis as far as it fits, but at most by the largest factor
            var factor = System.Math.Max(1, System.Math.Floor(System.Math.Min(largestFactor, along / across)));
            var vertical = System.Math.Min(along, across * factor);

            // Map reads across when called, so the reduction below applies to every drawn point.
            Point Map(Point p) => new(
                canvas.ActualWidth / 2 + (p.X - (left + right) / 2) * vertical,
                canvas.ActualHeight / 2 - p.Y * across);

            // If the length does not fit even at one to one, the height is scaled down as well
            if (vertical < across && factor <= 1)
            {
                // Keeps one to one when even the unstretched length overflows the width.
                across = vertical;
            }

            var polygon = new Polygon
            {
                Stroke = new SolidColorBrush(Color.FromRgb(0, 150, 215)),
                StrokeThickness = 1,
                StrokeLineJoin = PenLineJoin.Round,
                Fill = new SolidColorBrush(Color.FromArgb(60, 0, 150, 215))
            };
            foreach (var p in points)
            {
                polygon.Points.Add(Map(p));
            }
            canvas.Children.Add(polygon);

            // The point light source on the optical axis
            if (source != null)
            {
                var dot = new Ellipse { Width = 7, Height = 7, Fill = new SolidColorBrush(Color.FromRgb(255, 190, 60)) };
                var point = Map(new Point(source.Value, 0));
                Canvas.SetLeft(dot, point.X - 3.5);
                Canvas.SetTop(dot, point.Y - 3.5);
                canvas.Children.Add(dot);
            }
            return factor;
        }
    }
}
