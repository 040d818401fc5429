/*
 * Tests forward differentiation with Difvar. Each variable declared with true takes the next slot
 * in Dv, and arithmetic carries both the value V and the derivative array. DifVector, Affine,
 * DifRay, Conicoid and the source direction helpers then pass those derivatives along. Difvar
 * keeps the declared-variable count Nv in static state, so every test calls Difvar.reset before
 * and after, and the class joins the non-parallel RTMath static collection. A second class checks
 * the RungeKutta and Newton steppers on plain vectors.
 */
using System;
using RTMath;
using RayTracerData;
using Xunit;

namespace Tests.RayMath
{
    /// <summary>
    /// Joining the collection stops other tests from declaring Difvar variables at the same time
    /// and shifting the slot numbers.
    /// </summary>
    [Collection("RTMath static")]
    public class DerivativeTests
    {
        // f(x) and the expected f'(x) at x = 0.4
        [Theory]
        [InlineData("mul", 0.4 * 0.4 * 0.4, 3 * 0.16)]
        [InlineData("div", 1 / (1 + 0.4), -1 / (1.4 * 1.4))]
        [InlineData("sqrt", 0.632455532033676, 0.5 / 0.632455532033676)]
        [InlineData("sin", 0.389418342308651, 0.921060994002885)]
        [InlineData("acos", 1.15927948072741, -1.09108945117996)]
        [InlineData("atan2", 1.32581766366803, -1.6 / 2.72)]
        [InlineData("pow", 0.4 * 0.4 * 0.4 * 0.4 * 0.4, 5 * 0.4 * 0.4 * 0.4 * 0.4)]
        [InlineData("exp", 1.49182469764127, 1.49182469764127)]
        public void ChainRule(string f, double value, double derivative)
        {
            // reset clears the static count, so x becomes variable 0 and its derivative is read
            // from Dv[0].
            Difvar.reset();
            Difvar x = new Difvar(0.4, true);
            Difvar y;
            switch (f)
            {
                case "mul": y = x * x * x; break;
                case "div": y = 1 / (1 + x); break;
                case "sqrt": y = Difvar.Sqrt(x); break;
                case "sin": y = Difvar.Sin(x); break;
                case "acos": y = Difvar.Acos(x); break;
                // At x = 0.4 this is atan2(0.8, 0.2). The derivative is -0.8·0.5/(0.64 + 0.04) =
                // -0.4/0.68, which equals -1.6/2.72.
                case "atan2": y = Difvar.Atan2(0.8, x / 2); break;
                case "pow": y = Difvar.Pow(x, 5); break;
                default: y = Difvar.Exp(x); break;
            }
            Assert.Equal(value, y.V, 10);
            Assert.Equal(derivative, y.Dv[0], 9);
            Difvar.reset();
        }

        [Fact]
        public void Atan2StraightAboveTheOriginKeepsItsDerivative()
        {
            // atan2(1, x) at x = 0: pi/2, d/dx = -1
            Difvar.reset();
            Difvar x = new Difvar(0, true);
            Difvar a = Difvar.Atan2(1, x);
            Assert.Equal(Math.PI / 2, a.V, 12);
            // d/dx atan2(y, x) = -y/(x² + y²), which is -1/1 at y = 1, x = 0.
            Assert.Equal(-1, a.Dv[0], 12);
            Difvar.reset();
        }

        [Fact]
        public void TwoVariablesStaySeparate()
        {
            Difvar.reset();
            Difvar a = new Difvar(2, true), b = new Difvar(3, true);
            Difvar f = a * b - a / b;
            // Declaring two variables puts a in slot 0, b in slot 1 and raises Nv to 2.
            Assert.Equal(2, Difvar.Nv);
            // df/da = b - 1/b = 3 - 1/3 and df/db = a + a/b² = 2 + 2/9.
            Assert.Equal(3 - 1 / 3.0, f.Dv[0], 12);
            Assert.Equal(2 + 2 / 9.0, f.Dv[1], 12);
            Difvar.reset();
        }

        [Fact]
        public void DifVectorLengthUnitCrossAndJacobian()
        {
            Difvar.reset();
            Difvar s = new Difvar(2, true), t = new Difvar(1, true);
            // The constant Difvar(2) takes no slot, so only s and t carry derivatives.
            var v = new DifVector(s, t, new Difvar(2));          // |v| = 3
            Assert.Equal(3, v.Length.V, 12);
            Assert.Equal(2 / 3.0, v.Length.Dv[0], 12);             // d|v|/ds = s/|v|
            Assert.Equal(1, v.Unit.Length.V, 12);
            // A unit vector has length 1 for every s, so its derivative is 0.
            Assert.Equal(0, v.Unit.Length.Dv[0], 12);
            var c = DifVector.Cross(v, new DifVector(0, 0, 1));  // (t, -s, 0)
            Assert.Equal(new[] { 1.0, -2, 0 }, new[] { c.X.V, c.Y.V, c.Z.V });
            // c.Y is -s, so its derivative with respect to s is -1.
            Assert.Equal(-1, c.Y.Dv[0], 12);
            Assert.Equal(1, v.Jacobian_XY, 12);                    // d(x,y)/d(s,t)
            Assert.Equal(4 + 1 + 4, DifVector.Dot(v, v).V, 12);
            Difvar.reset();
        }

        [Fact]
        public void AffineCarriesDerivativesOfPoints()
        {
            Difvar.reset();
            Difvar s = new Difvar(1, true);
            var a = new Affine();
            a.RotateZ(Math.PI / 2);
            // The quarter turn about z comes first, then the shift of 4 in z, so the point (s,0,0)
            // goes to (0,s,4).
            a.Shift(new Vector(0, 0, 4));
            var p = a.ApplyTransformation(new DifVector(s, new Difvar(0), new Difvar(0)));
            Assert.Equal(1, p.Y.V, 12); Assert.Equal(4, p.Z.V, 12);
            Assert.Equal(1, p.Y.Dv[0], 12);
            // With false the shift is skipped, so the direction keeps z = 0.
            var d = a.ApplyTransformation(new DifVector(s, new Difvar(0), new Difvar(0)), false);
            Assert.Equal(0, d.Z.V, 12);
            var back = a.ApplyTransformationInverse(p);
            // The inverse brings the point back to x = s, so the derivative of x with respect to s
            // is 1 again.
            Assert.Equal(1, back.X.V, 12); Assert.Equal(1, back.X.Dv[0], 12);
            Difvar.reset();
        }

        [Fact]
        public void DifRayChildIsANewRayOneGenerationOn()
        {
            Difvar.reset();
            var parent = new DifRay(new DifVector(0, 0, 0), new DifVector(0, 0, 1));
            DifRay child = null;
            // CreateChild fills the ref argument with a new ray. Turning the child must leave the
            // parent's direction (0,0,1) unchanged, so the two must not share direction state.
            parent.CreateChild(ref child);
            child.RotateX(Math.PI / 2);
            Assert.Equal(0, parent.Generation);
            Assert.Equal(1, child.Generation);
            Assert.Equal(1, parent.Direction.Z.V, 12);
            Difvar.reset();
        }

        [Fact]
        public void ConicoidFunctionIsZeroOnTheSurfaceInBothOverloads()
        {
            // rcurv 10, kappa 0: the sag at r = 6 is 2
            var s = new Conicoid(10, new Aperture());
            // With kappa 0 the surface is a sphere of radius 10, and at r = 6 its sag is 10 -
            // sqrt(100 - 36) = 2.
            Assert.Equal(0, s.EvaluateFunctionLocal(new Vector(6, 0, 2)), 12);
            Assert.Equal(0, s.EvaluateFunctionLocal(new DifVector(6, 0, 2)), 12);
        }

        [Theory]
        [InlineData(Parametrisation.DirectionCosines)]
        [InlineData(Parametrisation.StereographicCoordinates)]
        [InlineData(Parametrisation.PolarCoordinates)]
        public void SetVectorDirectionGivesTheDirection(Parametrisation p)
        {
            // For every parametrisation the expected vector is the spherical direction with polar
            // angle th and azimuth ph.
            double th = 0.3, ph = 0.5;
            for (int declared = 0; declared <= 2; declared += 2)
            {
                // with two variables already declared, the direction takes them over
                Difvar.reset();
                // The new variables are discarded; they only raise Nv before the direction is
                // built.
                for (int i = 0; i < declared; i++) new Difvar(0, true);
                DifVector d = DifVector.SetVectorDirection(Math.Cos(th), Math.Sin(th), Math.Cos(ph), Math.Sin(ph), p);
                Assert.Equal(Math.Cos(ph) * Math.Sin(th), d.X.V, 9);
                Assert.Equal(Math.Sin(ph) * Math.Sin(th), d.Y.V, 9);
                Assert.Equal(Math.Cos(th), d.Z.V, 9);
            }
            Difvar.reset();
        }

        [Fact]
        public void IsotropicPolarDirectionsReachBothSidesOfTheXAxis()
        {
            // the azimuth is drawn over the full turn, so some of 200 directions point to negative x
            bool negativeX = false;
            // The loop stops at the first negative x. The test fails only if every one of the 200
            // draws lands on non-negative x.
            for (int i = 0; i < 200 && !negativeX; i++)
            {
                Difvar.reset();
                negativeX = SourceRandom.GetVectorIsotropic(0.0, 1.0, Parametrisation.PolarCoordinates).X.V < 0;
            }
            Difvar.reset();
            Assert.True(negativeX);
        }
    }

    public class StepperTests
    {
        [Fact]
        public void RungeKuttaIntegratesExponential()
        {
            // y' = y on [0, 1] in 10 steps, component-wise
            var rk = new RungeKutta(new Vector(0, 0, 0), new Vector(1, 1, 1), 10, new Vector(1, 2, 3));
            Vector t = new Vector(), y = new Vector(), dy = new Vector();
            int calls = 0;
            // Step returns whenever it needs a derivative, and the loop feeds back dy = y because
            // y' = y. The 40 calls over 10 steps are four derivative evaluations per step.
            while (rk.Step(dy, ref t, ref y) != RungeKuttaStatus.DONE) { dy = new Vector(y); calls++; }
            Assert.Equal(1, t.X, 12);
            Assert.Equal(Math.E, y.X, 5);
            // The start values 1 and 3 grow to e and 3e, so dividing z by 3 must also give e, to 5
            // decimals.
            Assert.Equal(Math.E, y.Z / 3, 5);
            Assert.Equal(40, calls);
        }

        [Fact]
        public void NewtonStepsReachTheEnd()
        {
            // The end (1,2,0) in 4 steps moves t.Y by 2/4 = 0.5 in one step.
            var n = new Newton(new Vector(0, 0, 0), new Vector(1, 2, 0), 4, new Vector(0.1, 0, 0));
            Vector t = new Vector(), y = new Vector(0.1, 0, 0);
            Assert.Equal(NewtonStatus.STEP, n.Step(new Vector(0.1, 0, 0), ref t, ref y));
            Assert.Equal(0.2, y.X, 12);
            Assert.Equal(0.5, t.Y, 12);
            // Jacobian form: y += J⁻¹·Δt / det
            var m = new Matrix(new double[,] { { 2, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });
            // t and y carry over from the first stepper into this one.
            var k = new Newton(new Vector(0, 0, 0), new Vector(1, 1, 0), 2, new Vector(0, 0, 0));
            int steps = 0;
            while (steps < 10 && k.Step(m, 2, ref t, ref y) != NewtonStatus.DONE) steps++;
            // steps counts the calls that did not return DONE, and the cap of 10 keeps a wrong
            // status from looping forever.
            Assert.Equal(1, steps);
            Assert.Equal(1, y.X, 12);
            Assert.Equal(0.5, y.Y, 12);
        }
    }
}
