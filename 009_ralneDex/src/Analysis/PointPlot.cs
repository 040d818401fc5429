/*
 * Draws a square scatter plot of a Footprint: each point is one ray's hit at U/V in mm, around a
 * centre cross. Show stores the footprint and colour and asks WPF to redraw. OnRender then scales
 * the plot to a rounded half-range from Range and labels that range in the bottom-left corner.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ralneDex.Analysis
{
    // A plot of hit points: each entry is one ray, the axes are centred and scaled
    // for all data to be seen.
    internal sealed class PointPlot : FrameworkElement
    {
        /// <summary>
        /// For example, 20000 points give a step of 3, so about 6667 points are drawn.
        /// </summary>
        private const int MostPoints = 6000;   // above this, only every n-th point is drawn

        private Footprint _print;
        /// <summary>
        /// A colour passed to Show replaces this default and stays until another colour is passed.
        /// </summary>
        private Color _color = Color.FromRgb(0x00, 0x96, 0xD7);

        internal void Show(Footprint print, Color? color = null)
        {
            _print = print;
            if (color.HasValue) _color = color.Value;
            InvalidateVisual();
        }

        // Rounds up to 1, 2 or 5 times 10^n, so the labels come out sensible.
        private static double Range(Footprint print)
        {
            // A null or empty footprint uses 1 here, which rounds to a range of 2.
            double half = print == null || print.Points.Count == 0 ? 1.0
                : print.Points.Max(p => Math.Max(Math.Abs(p.U), Math.Abs(p.V)));
            // The 5 % headroom keeps the outermost point inside the frame; the 1e-3 floor avoids a
            // zero log when all points sit at the centre.
            half = Math.Max(half * 1.05, 1e-3);
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(half)));
            double mantissa = half / magnitude;
            // For example, a farthest point at 3.7 gives 3.885, magnitude 1 and mantissa 3.885, so
            // the range is 5.
            return (mantissa <= 1 ? 1 : mantissa <= 2 ? 2 : mantissa <= 5 ? 5 : 10) * magnitude;
        }

        protected override void OnRender(DrawingContext drawing)
        {
            double size = Math.Min(ActualWidth, ActualHeight);
            // Controls under 20 px draw nothing, not even the frame.
            if (size < 20) return;
            // The square plot is centred inside a non-square control.
            double left = (ActualWidth - size) / 2, top = (ActualHeight - size) / 2;
            // The half-pixel offset puts the 1 px border on whole pixels.
            var frame = new Rect(left + 0.5, top + 0.5, size - 1, size - 1);
            drawing.DrawRectangle(new SolidColorBrush(Color.FromRgb(0x14, 0x18, 0x1E)),
                new Pen(new SolidColorBrush(Color.FromArgb(70, 255, 255, 255)), 1), frame);

            var grey = new SolidColorBrush(Color.FromArgb(55, 255, 255, 255));
            drawing.DrawLine(new Pen(grey, 1), new Point(left + size / 2, top), new Point(left + size / 2, top + size));
            drawing.DrawLine(new Pen(grey, 1), new Point(left, top + size / 2), new Point(left + size, top + size / 2));

            double range = Range(_print);
            double scale = (size / 2 - 2) / range;          // two pixels margin so no point hangs over the edge
            if (_print != null && _print.Points.Count > 0)
            {
                var brush = new SolidColorBrush(Color.FromArgb(150, _color.R, _color.G, _color.B));
                brush.Freeze();
                int step = Math.Max(1, _print.Points.Count / MostPoints);
                for (int i = 0; i < _print.Points.Count; i += step)
                {
                    var point = _print.Points[i];
                    // V is subtracted because screen y grows downwards. Each point is a 1.6 px
                    // square centred on its position.
                    drawing.DrawRectangle(brush, null, new Rect(
                        left + size / 2 + point.U * scale - 0.8,
                        top + size / 2 - point.V * scale - 0.8, 1.6, 1.6));
                }
            }
            // The label gives the half-width of the square from the centre to its edge, formatted
            // in the current culture.
            var label = new FormattedText($"±{range.ToString("0.###", CultureInfo.CurrentCulture)} mm",
                CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), 10, new SolidColorBrush(Color.FromArgb(200, 255, 255, 255)),
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
            drawing.DrawText(label, new Point(left + 4, top + size - label.Height - 2));
        }
    }
}
