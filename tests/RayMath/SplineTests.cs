using System;
using RayTracerData;
using RTMath;
using Xunit;

namespace Tests.RayMath
{
    public class SplineTests
    {
        // Unit circle of four rational quadratic arcs, tilted about x and moved: after AlignZ the
        // even-odd test must see points of the tilted disc as inside.
        [Theory]
        [InlineData(0.0, 0.0, 1)]
        [InlineData(0.6, -0.6, 1)]
        [InlineData(0.75, 0.75, 0)]
        [InlineData(1.2, 0.0, 0)]
        public void TiltedCircleInsideTest(double x, double y, int inside)
        {
            var place = new Affine();
            place.RotateX(0.6);
            place.Shift(new Vector(1, 2, 3));
            Func<double, double, Vector> P = (a, b) => place.ApplyTransformation(new Vector(a, b, 0));
            double w = Math.Sqrt(0.5);
            var spline = new EdgeSpline();
            spline.AddSegment(new BezierSegment(P(0, 1), P(1, 1), P(1, 0), w));
            spline.AddSegment(new BezierSegment(P(1, 0), P(1, -1), P(0, -1), w));
            spline.AddSegment(new BezierSegment(P(0, -1), P(-1, -1), P(-1, 0), w));
            spline.AddSegment(new BezierSegment(P(-1, 0), P(-1, 1), P(0, 1), w));
            spline.AlignZ();
            Assert.Equal(inside, spline.PointIsInside(P(x, y)));
        }

        // The line x + y = 1.3 cuts the first quarter arc of the unit circle twice: both crossings
        // are reported, in order, at their distances along the ray.
        [Fact]
        public void RayCrossingOneArcTwiceReportsBothHits()
        {
            double w = Math.Sqrt(0.5);
            var spline = new EdgeSpline();
            spline.AddSegment(new BezierSegment(new Vector(0, 1, 0), new Vector(1, 1, 0), new Vector(1, 0, 0), w));
            spline.AddSegment(new BezierSegment(new Vector(1, 0, 0), new Vector(1, -1, 0), new Vector(0, -1, 0), w));
            spline.AddSegment(new BezierSegment(new Vector(0, -1, 0), new Vector(-1, -1, 0), new Vector(-1, 0, 0), w));
            spline.AddSegment(new BezierSegment(new Vector(-1, 0, 0), new Vector(-1, 1, 0), new Vector(0, 1, 0), w));
            Affine local = spline.AlignZ();
            var ray = new Ray(new Vector(-0.5, 1.8, 0), new Vector(1, -1, 0)).TransformInverse(local);
            double[] tau = new double[8], t = new double[8], phi = new double[8], bounds = new double[8];
            int[] noBezier = new int[8];
            int n = spline.RayIntersectionTransformed(ray, ref tau, ref t, ref phi, ref noBezier, ref bounds);
            Assert.Equal(2, n);
            double s = Math.Sqrt(0.31);
            Assert.Equal((2.3 - s) / Math.Sqrt(2), tau[0], 9);
            Assert.Equal((2.3 + s) / Math.Sqrt(2), tau[1], 9);
        }
    }
}
