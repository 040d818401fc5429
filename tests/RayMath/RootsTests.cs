/*
 * Tests the RTMath polynomial tools. These are PolynomialSolver's closed-form quadratic, cubic and
 * quartic solvers for double and Difvar coefficients, and Polynomial's root counting, Sturm root
 * finding, division, derivative, bounds and coefficient helpers. The factorial and binomial
 * helpers are checked as well. Solvers report through ref arguments: the root count n, the roots
 * in s, and an int array m that these tests never read. Because Polynomial and Difvar keep static
 * state, the classes join a collection that runs without parallelisation.
 */
using System;
using RTMath;
using Xunit;

namespace Tests.RayMath
{
    // Polynomial and Difvar keep static state (Sturm sequence, number of variables): one collection.
    [CollectionDefinition("RTMath static", DisableParallelization = true)]
    public class StaticStateCollection { }

    [Collection("RTMath static")]
    public class RootsTests
    {
        /// <summary>
        /// The comparison is by position, so a solver must return its roots in the expected order,
        /// which is ascending in every case here.
        /// </summary>
        static void Near(double[] expected, double[] actual, int n, double eps = 1e-7)
        {
            Assert.Equal(expected.Length, n);
            for (int i = 0; i < n; i++) Assert.InRange(actual[i], expected[i] - eps, expected[i] + eps);
        }

        [Theory]
        [InlineData(new double[] { 1, -6, 11, -6 }, new double[] { 1, 2, 3 })]      // three real roots
        [InlineData(new double[] { 1, 0, -3, 2 }, new double[] { -2, 1 })]          // double root 1
        [InlineData(new double[] { 2, -2, 2, -2 }, new double[] { 1 })]             // one real root
        [InlineData(new double[] { 0, 1, -5, 6 }, new double[] { 2, 3 })]           // falls back to quadratic
        public void CubicRootsAreSortedAndExact(double[] c, double[] roots)
        {
            // The arrays hold as many roots as the degree allows. The double root of x³ - 3x + 2 =
            // (x-1)²(x+2) must come back once, since Near expects two roots.
            int n = 0; double[] s = new double[3]; int[] m = new int[3];
            PolynomialSolver.SolveCubic(c[0], c[1], c[2], c[3], ref n, ref s, ref m);
            Near(roots, s, n);
        }

        [Theory]
        [InlineData(new double[] { 1, -10, 35, -50, 24 }, false, new double[] { 1, 2, 3, 4 })]
        [InlineData(new double[] { 1, 0, -5, 0, 4 }, false, new double[] { -2, -1, 1, 2 })]
        [InlineData(new double[] { 1, 0, -5, 0, 4 }, true, new double[] { 1, 2 })]
        [InlineData(new double[] { 1, 0, 1, 0, 1 }, false, new double[0])]
        public void QuarticRealRoots(double[] c, bool positive, double[] roots)
        {
            // With positive set, only roots above zero are kept, so (x²-1)(x²-4) yields 1 and 2
            // instead of all four. x⁴ + x² + 1 has no real root and gives n = 0.
            int n = 0; double[] s = new double[4]; int[] m = new int[4];
            PolynomialSolver.SolveQuartic(c[0], c[1], c[2], c[3], c[4], ref n, ref s, ref m, positive);
            Near(roots, s, n);
        }

        [Fact]
        public void QuarticSturmKeepsPositiveRoots()
        {
            // The Sturm variant must return only the positive roots 2 and 4 of the four.
            int n = 0; double[] s = new double[4]; int[] m = new int[4];
            PolynomialSolver.SolveQuartic_Sturm(1, -2, -13, 14, 24, ref n, ref s, ref m); // (x+1)(x-2)(x+3)(x-4)
            Near(new double[] { 2, 4 }, s, n);
        }

        [Theory]
        [InlineData(-5, 5, 5, -6, 3)]        // (x-1)(x-2)(x-3)(x+1): the first root stays beside the cubic's two
        [InlineData(-10, 35, -50, 24, 4)]    // (x-1)(x-2)(x-3)(x-4): bisection
        public void QuarticCountsItsPositiveRoots(double b, double c, double d, double e, int positive)
        {
            int n = 0;
            // Only the count of positive roots comes back in n. (x-1)(x-2)(x-3)(x+1) expands to x⁴
            // - 5x³ + 5x² + 5x - 6 and has three.
            Polynomial.Quartic(1, b, c, d, e, ref n);
            Assert.Equal(positive, n);
        }

        [Fact]
        public void FactorialPastTwelveThrowsInsteadOfWrapping()
        {
            // 12! is the largest factorial that fits an int. 13! = 6227020800 exceeds 2147483647,
            // and both helpers must throw instead of wrapping.
            Assert.Equal(479001600, SimpleMath.Factorial(12));
            Assert.Throws<OverflowException>(() => SimpleMath.Factorial(13));
            Assert.Throws<OverflowException>(() => Polynomial.Factorial(13));
        }

        [Fact]
        public void BinomialCoeffPastTwelveIsExact()
        {
            // C(13,6) = 1716, while 13!/(6!·7!) taken in int would overflow on 13!.
            Assert.Equal(1716, Polynomial.BinomialCoeff(13, 6));
        }

        [Fact]
        public void MaxCoeffCountsTheConstantTerm()
        {
            // Of the coefficients 1, 2 and 5 the largest is the last one, so the search must reach
            // the constant term.
            Assert.Equal(5, new Polynomial(new double[] { 1, 2, 5 }).GetMaxCoeff());
        }

        [Fact]
        public void LagrangeMaclaurinBoundTakesTheRootOfTheFirstNegative()
        {
            // x² - 4: the first negative coefficient is two places after the leading one, so 1 + 4^(1/2)
            Assert.Equal(3, new Polynomial(new double[] { 1, 0, -4 }).ZeroBound_LagrangeMaclaurin(), 12);
        }

        [Fact]
        public void LagrangeMaclaurinBoundWithoutNegativeCoefficientsIsOne()
        {
            // With no negative coefficient, x³ + 2x² + 3x + 4 has no positive root, and the bound
            // comes out as 1.
            Assert.Equal(1, new Polynomial(new double[] { 1, 2, 3, 4 }).ZeroBound_LagrangeMaclaurin());
        }

        [Theory]
        [InlineData(1, -3, 2, new double[] { 1, 2 })]
        [InlineData(1, -2, 1, new double[] { 1 })]
        [InlineData(1, 0, 1, new double[0])]
        [InlineData(0, 2, -4, new double[] { 2 })]
        public void QuadraticRoots(double a, double b, double c, double[] roots)
        {
            int n = 0; double[] s = new double[2]; int[] m = new int[2];
            PolynomialSolver.SolveQuadratic(a, b, c, ref n, ref s, ref m);
            // x² - 2x + 1 returns its double root 1 once. With a = 0 the equation reduces to 2x -
            // 4 = 0, whose single root is 2.
            Near(roots, s, n);
            int n2 = 0;
            PolynomialSolver.SolveQuadratic2(a, b / 2, c, ref n2, ref s, ref m);   // a x² + 2 (b/2) x + c
            Near(roots, s, n2);
        }

        [Fact]
        public void PolynomialValueDerivativeAndSturmRoots()
        {
            var p = new Polynomial(new double[] { 1, -6, 11, -6 });
            // The value at 0 is the constant term -6.
            Assert.Equal(-6, p.ValueAt(0));
            Assert.Equal(0, p.ValueAt(3), 12);
            var d = p.Derivative();
            // 3x² - 12x + 11, stored highest power first like the source polynomial.
            Assert.Equal(new double[] { 3, -12, 11 }, new[] { d.c[0], d.c[1], d.c[2] });
            double[] r = new double[0];
            // [0.5, 3.5] holds all three roots. r starts empty, so FindRoots must put a new array
            // through the ref to return them.
            int n = Polynomial.FindRoots(new Polynomial(new double[] { 1, -6, 11, -6 }), 0.5, 3.5, ref r);
            Near(new double[] { 1, 2, 3 }, r, n);
        }

        [Fact]
        public void PolyDivBySameDegreeKeepsRemainder()
        {
            // (x² + 3x + 5) / (x² + x + 1) = 1, remainder 2x + 4
            Polynomial m = null, r = null;
            Polynomial.PolyDiv(new Polynomial(new double[] { 1, 3, 5 }), new Polynomial(new double[] { 1, 1, 1 }), ref m, ref r);
            Assert.Equal(new double[] { 1 }, new[] { m.c[0] });
            // A remainder of degree 1 has two coefficients, highest first: 2x + 4.
            Assert.Equal(1, r.deg);
            Assert.Equal(new double[] { 2, 4 }, new[] { r.c[0], r.c[1] });
        }

        [Fact]
        public void DifvarQuadraticRootCarriesDerivative()
        {
            // x² + b x + c = 0 with c variable: dx/dc = -1 / (2x + b)
            Difvar.reset();
            Difvar c = new Difvar(2, true);
            int n = 0; Difvar[] s = { new Difvar(), new Difvar() }; int[] m = new int[2];
            // With c = 2 as variable 0, the roots are 1 and 2. Their derivatives are -1/(2·1 - 3)
            // = 1 and -1/(2·2 - 3) = -1.
            PolynomialSolver.SolveQuadratic(1, -3, c, ref n, ref s, ref m);
            Assert.Equal(2, n);
            Assert.Equal(1, s[0].V, 9);
            Assert.Equal(1, s[0].Dv[0], 9);
            Assert.Equal(-1, s[1].Dv[0], 9);
            Difvar.reset();
        }

        [Theory]
        [InlineData(-10, 35, -50, 24, new double[] { 1, 2, 3, 4 })]
        [InlineData(0, -5, 0, 4, new double[] { -2, -1, 1, 2 })]
        [InlineData(-2, -13, 14, 24, new double[] { -3, -1, 2, 4 })]
        public void DifvarQuarticRootsCarryDerivative(double b, double c, double d, double e, double[] roots)
        {
            // dx/de = -1 / p'(x)
            Difvar.reset();
            Difvar ev = new Difvar(e, true);
            int n = 0; Difvar[] s = new Difvar[4]; int[] m = new int[4];
            // e is the only variable, so Dv[0] is dx/de. For (x-1)(x-2)(x-3)(x-4), p'(1) =
            // (-1)(-2)(-3) = -6, giving dx/de = 1/6 at x = 1.
            PolynomialSolver.SolveQuartic(1, b, c, d, ev, ref n, ref s, ref m);
            Assert.Equal(roots.Length, n);
            for (int i = 0; i < n; i++)
            {
                // Roots are matched by position, so the solver returns them ascending; for the
                // third row that is -3, -1, 2, 4.
                double x = roots[i], dp = 4 * x * x * x + 3 * b * x * x + 2 * c * x + d;
                Assert.Equal(x, s[i].V, 8);
                Assert.Equal(-1 / dp, s[i].Dv[0], 6);
            }
            Difvar.reset();
        }

        [Fact]
        public void DifvarQuarticXToTheFourthMinusOne()
        {
            // x⁴ - 1 = 0: the roots -1 and 1, dx/de = -1 / (4x³)
            Difvar.reset();
            Difvar e = new Difvar(-1, true);
            int n = 0; Difvar[] s = new Difvar[4]; int[] m = new int[4];
            // The complex pair ±i is dropped, leaving n = 2. At x = -1, 4x³ = -4, so dx/de = 0.25.
            PolynomialSolver.SolveQuartic(1, 0, 0, 0, e, ref n, ref s, ref m);
            Assert.Equal(2, n);
            Assert.Equal(-1, s[0].V, 8);
            Assert.Equal(1, s[1].V, 8);
            Assert.Equal(0.25, s[0].Dv[0], 6);
            Assert.Equal(-0.25, s[1].Dv[0], 6);
            Difvar.reset();
        }

        [Fact]
        public void DifvarCubicRootCarriesDerivative()
        {
            // (x-1)(x-2)(x-3) + e: dx/de = -1 / p'(x) = -1/2, 1, -1/2
            Difvar.reset();
            Difvar e = new Difvar(-6, true);
            int n = 0; Difvar[] s = new Difvar[3]; int[] m = new int[3];
            PolynomialSolver.SolveCubic(1, -6, 11, e, ref n, ref s, ref m);
            Assert.Equal(3, n);
            // The roots are sorted by value first, so the order the solver returns them in does
            // not matter here.
            Array.Sort(s, (x, y) => x.V.CompareTo(y.V));
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { Math.Round(s[0].V, 9), Math.Round(s[1].V, 9), Math.Round(s[2].V, 9) });
            Assert.Equal(new[] { -0.5, 1, -0.5 }, new[] { Math.Round(s[0].Dv[0], 7), Math.Round(s[1].Dv[0], 7), Math.Round(s[2].Dv[0], 7) });
            Difvar.reset();
        }
    }
}
