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
    }
}
