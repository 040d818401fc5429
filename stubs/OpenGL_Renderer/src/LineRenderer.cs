// Stand-in for the OpenGL line renderer (namespace OpenGL_Renderer) that the ray tracer's debug
// view draws rays with: a plain window that shows the lines projected onto the x-y plane.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace OpenGL_Renderer
{
    public struct Point
    {
        public double X, Y, Z;

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class Line
    {
        public Point Start { get; }
        public Point End { get; }
        public Color Color { get; }

        public Line(Point start, Point end, Color color)
        {
            Start = start;
            End = end;
            Color = color;
        }
    }

    public class LineRenderer : IDisposable
    {
        private readonly List<Line> lines;
        private Form form;

        public string Title { get; set; } = "";

        public LineRenderer(List<Line> lines)
        {
            this.lines = lines;
        }

        /// <summary>
        /// Shows the lines until the window is closed; the rates are those of the OpenGL loop and
        /// are not used here.
        /// </summary>
        public void Run(double updatesPerSecond, double framesPerSecond)
        {
            form = new Form { Text = Title, ClientSize = new Size(800, 600), BackColor = Color.Black };
            form.Paint += (s, e) => Draw(e.Graphics, form.ClientSize);
            form.Resize += (s, e) => form.Invalidate();
            form.ShowDialog();
        }

        private void Draw(Graphics g, Size size)
        {
            var points = lines.SelectMany(l => new[] { l.Start, l.End }).ToList();
            if (points.Count == 0) return;
            double minX = points.Min(p => p.X), maxX = points.Max(p => p.X);
            double minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
            double scale = Math.Min((size.Width - 20) / Math.Max(maxX - minX, 1e-9), (size.Height - 20) / Math.Max(maxY - minY, 1e-9));
            Func<Point, PointF> map = p => new PointF((float)(10 + (p.X - minX) * scale), (float)(size.Height - 10 - (p.Y - minY) * scale));
            foreach (var line in lines)
                using (var pen = new Pen(line.Color))
                    g.DrawLine(pen, map(line.Start), map(line.End));
        }

        public void Dispose()
        {
            if (form != null) form.Dispose();
        }
    }
}
