/*
 * Checks the RTMath conic and Bézier helpers. Conic2Bezier builds rational quadratic Béziers for
 * circle arcs, an ellipse and parabolas; LineBezier2.BezierCurve2 evaluates them, and each point
 * is tested against the curve's own equation. Analytic gradients of quadratic and cubic curves are
 * compared with central differences. CheckLine, TraceLine, TraceBezier and TraceBezier3 are
 * checked for where a line or curve cuts the positive x axis. Bez2 is the shared evaluator, and no
 * test keeps state between runs.
 */
using System;
using RTMath;
using Xunit;

namespace Tests.RayMath
{
    public class CurvesTests
    {
        /// <summary>
        /// Reads only the first three entries of each array and passes all x values, then all y
        /// values, then the middle weight w and the parameter t, as BezierCurve2 expects; the point
        /// comes back as { u, v }.
        /// </summary>
        static double[] Bez2(double[] x, double[] y, double w, double t)
        {
            double u = 0, v = 0;
            LineBezier2.BezierCurve2(x[0], x[1], x[2], y[0], y[1], y[2], w, t, ref u, ref v);
            return new[] { u, v };
        }

        /// <summary>
        /// Both end points lie on the upper unit circle, since y = sqrt(1 − x²). Circle2Bezier
        /// supplies the middle control point and its weight, and any point of a correct arc has x²
        /// + y² = 1.
        /// </summary>
        [Theory]
        [InlineData(0.0, 1.0)]
        [InlineData(-0.5, 0.8)]
        [InlineData(0.3, 0.9)]
        public void CircleArcBezierStaysOnUnitCircle(double x0, double x1)
        {
            double xb = 0, yb = 0, w = 0;
            Conic2Bezier.Circle2Bezier(x0, x1, ref xb, ref yb, ref w);
            double[] xs = { x0, xb, x1 }, ys = { Math.Sqrt(1 - x0 * x0), yb, Math.Sqrt(1 - x1 * x1) };
            foreach (double t in new[] { 0.2, 0.5, 0.7 })
            {
                double[] p = Bez2(xs, ys, w, t);
                Assert.Equal(1.0, p[0] * p[0] + p[1] * p[1], 9);
            }
            // With end points x 0 and 1 the arc is a quarter circle, and its weight is cos 45° =
            // sqrt(0.5).
            if (x0 == 0) Assert.Equal(Math.Sqrt(0.5), w, 12);
        }

        [Fact]
        public void EllipseAndArcSegmentsLieOnTheirCurves()
        {
            double a = 3, b = 2, xc = 1, yc = -1;
            int n = 4;
            // The arrays hold 2n entries: even indices are segment end points, odd indices are the
            // middle control point and its weight.
            double[] xs = new double[2 * n], ys = new double[2 * n], ws = new double[2 * n];
            Conic2Bezier.Ellipse(a, b, xc, yc, n, ref xs, ref ys, ref ws);
            for (int i = 0; i < n; i++)
            {
                // Segment i runs from entry 2i to 2i + 2; the modulo closes the ellipse, so for n
                // = 4 the last segment ends at entry 8 % 8 = 0.
                int j = (2 * i + 2) % (2 * n);
                double[] p = Bez2(new[] { xs[2 * i], xs[2 * i + 1], xs[j] }, new[] { ys[2 * i], ys[2 * i + 1], ys[j] }, ws[2 * i + 1], 0.4);
                double e = Math.Pow((p[0] - xc) / a, 2) + Math.Pow((p[1] - yc) / b, 2);
                Assert.Equal(1.0, e, 9);
            }

            // Three segments need 2·3 + 1 = 7 entries, and the end point is at index 6. For a half
            // turn about (1, 1), that end point is (−1, 1).
            double[] ax = new double[7], ay = new double[7], aw = new double[7];
            Conic2Bezier.CircularArc(3, 1, 1, 1, Math.PI, 3, ref ax, ref ay, ref aw);  // half circle r=2 around (1,1)
            Assert.Equal(-1, ax[6], 12); Assert.Equal(1, ay[6], 12);
            // The middle segment spans entries 2 to 4, with its weight at 3; its point at t 0.5
            // must be 2 from the centre.
            double[] q = Bez2(new[] { ax[2], ax[3], ax[4] }, new[] { ay[2], ay[3], ay[4] }, aw[3], 0.5);
            Assert.Equal(2.0, Math.Sqrt((q[0] - 1) * (q[0] - 1) + (q[1] - 1) * (q[1] - 1)), 9);

            double[] px = new double[3], py = new double[3], pw = new double[3];
            // Parabola2Bezier(−1, 2) gives y = x² over x −1 to 2, so every point must satisfy y =
            // x².
            Conic2Bezier.Parabola2Bezier(-1, 2, ref px, ref py, ref pw);
            double[] r = Bez2(px, py, pw[1], 0.3);
            Assert.Equal(r[0] * r[0], r[1], 12);
        }

        [Fact]
        public void BezierGradientsMatchDifferences()
        {
            // With a central difference and h = 1e-6, the error is of order h², well below the 5
            // decimals checked.
            const double h = 1e-6, t = 0.37;
            double u1 = 0, v1 = 0, u2 = 0, v2 = 0, du = 0, dv = 0;
            // quadratic
            LineBezier2.BezierCurve2(0, 2, 5, 1, 4, -2, 0.6, t - h, ref u1, ref v1);
            LineBezier2.BezierCurve2(0, 2, 5, 1, 4, -2, 0.6, t + h, ref u2, ref v2);
            LineBezier2.BezierCurve2Gradient(0, 2, 5, 1, 4, -2, 0.6, t, ref du, ref dv);
            Assert.Equal((u2 - u1) / (2 * h), du, 5);
            Assert.Equal((v2 - v1) / (2 * h), dv, 5);
            double u = 0, v = 0;
            // This overload takes the same control points as interleaved (x, y) pairs, (0, 1), (2,
            // 4), (5, −2), so the same difference quotients apply to its gradient.
            LineBezier2.BezierCurve2_Deriv(0, 1, 2, 4, 5, -2, 0.6, t, ref u, ref v, ref du, ref dv);
            Assert.Equal((u2 - u1) / (2 * h), du, 5);
            Assert.Equal((v2 - v1) / (2 * h), dv, 5);
            // cubic
            Bezier3.BezierCurve3(0, 1, 3, 4, 0, 2, 2, -1, 0.8, 1.5, t - h, ref u1, ref v1);
            Bezier3.BezierCurve3(0, 1, 3, 4, 0, 2, 2, -1, 0.8, 1.5, t + h, ref u2, ref v2);
            Bezier3.BezierCurve3Gradient(0, 1, 3, 4, 0, 2, 2, -1, 0.8, 1.5, t, ref du, ref dv);
            Assert.Equal((u2 - u1) / (2 * h), du, 5);
            Assert.Equal((v2 - v1) / (2 * h), dv, 5);
        }

        [Theory]
        [InlineData(1, -1, 3, 1, 1, 2.0)]     // crosses the positive axis at x = 2
        [InlineData(-3, -1, -1, 1, 0, 0.0)]   // crosses at x = -2: behind the start
        [InlineData(1, 1, 3, 2, 0, 0.0)]      // stays above the axis
        public void LineCrossingOfPositiveAxis(double x0, double y0, double x1, double y1, int hits, double x)
        {
            // CheckLine counts crossings of the positive x axis. TraceLine reports whether there
            // is one and puts its x coordinate into tau; in the first case the segment reaches y =
            // 0 halfway, at x = 2.
            Assert.Equal(hits, LineBezier2.CheckLine(x0, y0, x1, y1));
            double tau = 0;
            Assert.Equal(hits == 1, LineBezier2.TraceLine(new Point(x0, y0), new Point(x1, y1), ref tau));
            if (hits == 1) Assert.Equal(x, tau, 12);
        }

        [Fact]
        public void BezierCrossingsOfPositiveAxis()
        {
            // parabola y = x² - 4 on [-3, 3], moved by dx: it meets y = 0 at ±2 + dx; only x > 0 counts
            double[] px = new double[3], py = new double[3], pw = new double[3];
            // The parabola y = x² over [−3, 3] is lowered by 4 and moved by dx. For dx 5 the roots
            // ±2 + 5 are 3 and 7, both counted. For dx −5 they are −7 and −3, so neither counts.
            Conic2Bezier.Parabola2Bezier(-3, 3, ref px, ref py, ref pw);
            double[] xx = new double[2], t = new double[2];
            Func<double, int> hits = dx => LineBezier2.TraceBezier(new Point(px[0] + dx, py[0] - 4), new Point(px[1] + dx, py[1] - 4), new Point(px[2] + dx, py[2] - 4), pw[1], ref xx, ref t);
            Assert.Equal(1, hits(0));
            Assert.Equal(2.0, xx[0], 9);
            Assert.Equal(2, hits(5));
            // Rounding to 9 places lets the two crossings be compared as exact values.
            Assert.Equal(new[] { 3.0, 7.0 }, new[] { Math.Round(xx[0], 9), Math.Round(xx[1], 9) });
            Assert.Equal(0, hits(-5));
        }

        [Fact]
        public void RationalCubicCrossings()
        {
            // y(t) of a cubic with control ordinates -1, 1, 1, -1 (weights 1) crosses twice
            double[] xx = new double[3], t = new double[3];
            // With both weights 1 the curve is polynomial. Since x(t) = 1 + 3t, the crossings lie
            // symmetrically around x 2.5.
            int n = Bezier3.TraceBezier3(new Point(1, -1), new Point(2, 1), new Point(3, 1), new Point(4, -1), 1, 1, ref xx, ref t);
            Assert.Equal(2, n);
            double u = 0, v = 0;
            // y(0.5) = (−1 + 3 + 3 − 1) / 8 = 0.5, so the curve is above the axis in the middle
            // and crosses it once on each side.
            Bezier3.BezierCurve3(1, 2, 3, 4, -1, 1, 1, -1, 1, 1, 0.5, ref u, ref v);
            Assert.Equal(0.5, v, 12);
            Assert.True(xx[0] > 1 && xx[0] < 2.5 && xx[1] > 2.5 && xx[1] < 4);
        }
    }
}
