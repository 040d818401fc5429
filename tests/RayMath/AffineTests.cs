/*
 * Checks the Affine transform against hand-worked geometry. Each building operation, alone or
 * chained, must be undone by its inverse. Rotations must turn counter-clockwise and act in call
 * order, and directions must skip the translation. The transform must also carry through to a
 * stretched Sphere's normal, to plane alignment, to setting the z axis and to an XZ plot. Build
 * supplies one transform per named operation for the inverse theory, and Same compares vectors
 * component by component.
 */
using System;
using RayTracerData;
using RTMath;
using Xunit;

namespace Tests.RayMath
{
    public class AffineTests
    {
        /// <summary>
        /// Assert.Equal with a digits argument rounds both doubles to that many decimals, so the
        /// default of 10 allows per-component differences near 1e-10.
        /// </summary>
        static void Same(Vector e, Vector a, int digits = 10)
        {
            Assert.Equal(e.X, a.X, digits); Assert.Equal(e.Y, a.Y, digits); Assert.Equal(e.Z, a.Z, digits);
        }

        /// <summary>
        /// An unknown name matches no case and returns the identity Affine. The chain case stacks a
        /// shift, a turn, a uniform scale and a turn about x through (0,1,1), so the inverse has to
        /// undo four steps in reverse order.
        /// </summary>
        static Affine Build(string op)
        {
            var a = new Affine();
            switch (op)
            {
                case "shift": a.Shift(new Vector(1, -2, 3)); break;
                case "rotx": a.RotateX(0.7); break;
                case "roty": a.RotateY(-1.1); break;
                case "rotz": a.RotateZ(2.3); break;
                // The axis (1,2,2) has length 3, not 1.
                case "axis": a.RotateVector(0.9, new Vector(1, 2, 2)); break;
                case "scale": a.Scale(new Vector(2, 3, 0.5)); break;
                case "skew": a.Skew(new Vector(0.3, -0.4, 2)); break;
                case "chain": a.Shift(new Vector(1, 0, 0)); a.RotateZ(0.5); a.Scale(2); a.RotateX(1, new Vector(0, 1, 1)); break;
            }
            return a;
        }

        [Theory]
        [InlineData("shift")] [InlineData("rotx")] [InlineData("roty")] [InlineData("rotz")]
        [InlineData("axis")] [InlineData("scale")] [InlineData("skew")] [InlineData("chain")]
        public void InverseUndoesForward(string op)
        {
            var a = Build(op);
            var p = new Vector(0.3, -1.7, 2.9);
            // Points make the round trip forward then inverse. The next line passes false, so
            // directions are checked the same way, inverse first.
            Same(p, a.ApplyTransformationInverse(a.ApplyTransformation(p)));
            Same(p, a.ApplyTransformation(a.ApplyTransformationInverse(p, false), false));
            // Swapping the forward and inverse matrices in the constructor builds a⁻¹ as an Affine
            // of its own. Composing it onto a copy of a must leave the identity, so p maps to
            // itself.
            var copy = new Affine(a);
            copy.Transform(new Affine(a.MatrixInverse, a.MatrixForward));   // a, then a⁻¹
            Same(p, copy.ApplyTransformation(p));
        }

        [Fact]
        public void RotationsTurnCounterClockwiseAndOrderMatters()
        {
            var a = new Affine();
            // A quarter turn about z takes x to y, which is counter-clockwise seen from +z. The x
            // and y turns below follow the same rule, y to z and z to x.
            a.RotateZ(Math.PI / 2);
            Same(new Vector(0, 1, 0), a.ApplyTransformation(Vector.Ex));
            a = new Affine(); a.RotateX(Math.PI / 2);
            Same(new Vector(0, 0, 1), a.ApplyTransformation(new Vector(0, 1, 0)));
            a = new Affine(); a.RotateY(Math.PI / 2);
            Same(new Vector(1, 0, 0), a.ApplyTransformation(Vector.Ez));
            // about an axis equals the matching axis rotation
            var b = new Affine(); b.RotateVector(0.8, new Vector(0, 0, 5));
            var c = new Affine(); c.RotateZ(0.8);
            Same(c.ApplyTransformation(new Vector(1, 2, 3)), b.ApplyTransformation(new Vector(1, 2, 3)));
            // shift then turn: the turn acts on the shifted point
            a = new Affine(); a.Shift(new Vector(1, 0, 0)); a.RotateZ(Math.PI / 2);
            // The origin is first shifted to (1,0,0), and the quarter turn then takes it to
            // (0,1,0). In the other order the result would be (1,0,0).
            Same(new Vector(0, 1, 0), a.ApplyTransformation(new Vector(0, 0, 0)));
            // turning about a point keeps that point
            a = new Affine(); a.RotateZ(1.2, new Vector(2, 3, 0));
            Same(new Vector(2, 3, 0), a.ApplyTransformation(new Vector(2, 3, 0)));
        }

        [Fact]
        public void DirectionsIgnoreTheShift()
        {
            var a = new Affine();
            a.Shift(new Vector(5, 5, 5));
            // With false only the linear part acts, so Ex stays (1,0,0). With true the shift is
            // added, giving (6,5,5).
            Same(new Vector(1, 0, 0), a.ApplyTransformation(Vector.Ex, false));
            Same(new Vector(6, 5, 5), a.ApplyTransformation(Vector.Ex, true));
            a.RotateZ(Math.PI / 2);
            Same(new Vector(0, 1, 0), a.ApplyTransformation(Vector.Ex, false));
            // Without the flag the call acts on a point: Ex shifts to (6,5,5), then the quarter
            // turn about z gives (-5,6,5).
            Same(new Vector(-5, 6, 5), a.ApplyTransformation(Vector.Ex));
            // ShiftTo replaces the translation instead of adding to it. After the turn the origin
            // would sit at (-5,5,5), but here it lands exactly on (1,1,1).
            a.ShiftTo(new Vector(1, 1, 1));
            Same(new Vector(1, 1, 1), a.ApplyTransformation(new Vector()));
        }

        [Fact]
        public void SkewShearsAlongZ()
        {
            var a = new Affine();
            a.Skew(new Vector(0.5, 0, 1));
            // The z of 2 moves x by 0.5 per unit of z, so x becomes 1 while z stays 2.
            Same(new Vector(1, 0, 2), a.ApplyTransformation(new Vector(0, 0, 2)));
        }

        // The unit sphere stretched to x²/4 + y² + z² = 1: the normal at p is (x/4, y, z), normalised.
        [Fact]
        public void StretchedSphereHasTheEllipsoidsNormal()
        {
            var s = new Sphere(1.0);
            s.Scale(new Vector(2, 1, 1));
            // The ray along x at y = 0.5, z = 0.1 starts at x = -5, outside the stretched sphere,
            // which spans x from -2 to 2, so two crossings are expected.
            var ray = new Ray(new Vector(-5, 0.5, 0.1), new Vector(1, 0, 0));
            double[] t = new double[2], u = new double[2], v = new double[2];
            Assert.Equal(2, s.IntersectWithRay(ray, null, ref t, ref u, ref v, false));
            Vector p = ray.GetPositionAt(t[0]);
            // The normal is checked at the first returned crossing; any point on the surface
            // serves for the formula.
            Same(new Vector(p.X / 4, p.Y, p.Z).Unit, s.GetSurfaceNormal(ray, t[0]));
        }

        [Theory]
        [InlineData(Plane_Specs.XY, 2)]
        [InlineData(Plane_Specs.XZ, 1)]
        [InlineData(Plane_Specs.YZ, 0)]
        public void AlignObjectPutsThePointsInThePlane(Plane_Specs plane, int zeroAxis)
        {
            // None of the three points lies in a coordinate plane, so each alignment has real work
            // to do.
            Vector p1 = new Vector(1, 2, 3), p2 = new Vector(2, 2, 4), p3 = new Vector(1, 5, 3);
            var a = new Affine();
            a.Align_Object(plane, p1, p2, p3);
            foreach (var p in new[] { p1, p2, p3 })
            {
                // After the inverse, the coordinate normal to the chosen plane (z for XY, y for
                // XZ, x for YZ) must vanish for every point.
                Assert.Equal(0, a.ApplyTransformationInverse(p)[zeroAxis], 10);
                Same(p, a.ApplyTransformation(a.ApplyTransformationInverse(p)));
            }
        }

        [Fact]
        public void SetZAxisTurnsDirectionOntoZ()
        {
            // The three directions are a general one, one straight along -z and one already along
            // +z, covering the opposite and parallel cases.
            foreach (var d in new[] { new Vector(1, 2, -2), new Vector(0, 0, -3), new Vector(0, 0, 1) })
            {
                Matrix m = new Matrix(), mi = new Matrix();
                new Affine().SetZAxis(d, ref m, ref mi);
                // mi takes the unit direction onto Ez and m takes Ez back, so on this pair the two
                // matrices undo each other.
                Same(Vector.Ez, mi * d.Unit);
                Same(d.Unit, m * Vector.Ez);
            }
        }

        // Five detector hits spread in x and z on the plane y = 0, plotted in the XZ window: the
        // picture's extents turn with the points, so every hit lands on a pixel.
        [Fact]
        public void XZPlotKeepsEveryPointOfTheXZPlane()
        {
            var hits = new PointPropertyContainer(1);
            for (int i = 0; i < 5; i++)
                hits.Add(new PointProperty(new Vector(2.0 * i, 0, i), 1.0));
            Distribution picture = hits.GenerateDistribution(new PlotParams(Window2D.XZ), 20, PointPropertyOutputFunctionType.Count);
            double counted = 0;
            foreach (double pixel in picture.DData) counted += pixel;
            // With the Count output, the pixel sum must give back all five hits, none lost outside
            // the picture.
            Assert.Equal(5, counted);
        }
    }
}
