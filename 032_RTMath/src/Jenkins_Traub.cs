using System;
using System.Numerics;

namespace RTMath
{
    /// <summary>
    /// Root finder of PolynomialSolver.SolveQuartic. Real roots only: they come from the
    /// Sturm/Ridder search of Polynomial.FindRoots inside the root bound.
    /// </summary>
    public static class Jenkins_Traub
    {
        /// <summary>
        /// Roots of coeff[0]*x^degree + ... + coeff[degree]. The real roots, ascending, are written
        /// to the first nroots entries of roots.
        /// </summary>
        public static void FindRoots(double[] coeff, int degree, ref int nroots, ref Complex[] roots, bool realOnly, bool restrictPositive)
        {
            Polynomial p = new Polynomial(coeff, degree);
            double bound = new Polynomial(p).ZeroBound();
            double[] real = new double[0];
            nroots = Polynomial.FindRoots(p, restrictPositive ? 0.0 : -bound, bound, ref real);
            if (roots == null || roots.Length < nroots)
                roots = new Complex[nroots];
            for (int i = 0; i < nroots; i++)
                roots[i] = new Complex(real[i], 0.0);
        }
    }
}
