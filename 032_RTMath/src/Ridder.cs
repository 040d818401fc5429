using System;

namespace RTMath
{
    /// <summary>
    /// Ridders' method for 1D root finding algorithm.
    /// </summary>
    class Ridder
    {
        /// <summary>
        /// Print a warning.
        /// </summary>
        /// <param name="s">Warning message.</param>
        public static void Print(string s)
        {
            Console.WriteLine(s);
        }

        /// <summary>
        /// Find the (first) root of the function f using Ridder's method.
        /// </summary>
        /// <param name="f">The function for which a root has to be found.</param>
        /// <param name="a">Starting point.</param>
        /// <param name="b">End point.</param>
        /// <param name="epsx">Root precision in x.</param>
        /// <param name="epsy">Root precision in y.</param>
        /// <param name="nmax">Maximum number of steps.</param>
        /// <param name="status">Solver status.</param> 
        /// <returns>Root of f.</returns>
        public static double FindRoot(Func<double, double> f, double a, double b, double epsx, double epsy, int nmax, ref int status)
        {
            // Returned unchanged when the bracket test fails, so a status of 1 comes with the
            // start point a.
            double c = a;
            status = 0;
            double d = 0;
            double e = 0;
            double g = 0;
            double h = 0;

            double i = a;
            double j = b;
            double k = f(i);
            double l = f(j);

            // The product test alone lets a zero at either end through, so the two exact-zero
            // checks below must come after it.
            if (l * k > 0) //Evaluate function at the interval ends. If f (x) does not have a different sign at each end of the interval, the root cannot be bracketed.
            {
                status = 1;
                return c;
            }

            if (l == 0) //One of the interval ends is already a root.
            {
                return j;
            }

            if (k == 0)
            {
                return i;
            }

            for (int m = 0; m < nmax; m++) //Iterate until desired tolerance is reached - 
            {
                d = 0.5 * (i + j); //Evaluate the fucntion at the midpoint of the interval
                e = f(d);
                // Under a valid bracket k*l is negative, so the radicand is positive; h is zero
                // only when e is zero and k*l is zero, which is why that case returns the
                // midpoint.
                h = Math.Sqrt(e * e - k * l);
                if (h == 0)
                {
                    c = d;
                    return c;
                }
                // The step from the midpoint is scaled by e/h, whose magnitude is below 1, so the
                // new guess stays inside the current bracket.
                c = d + (d - i) * Math.Sign(k - l) * e / h; //Update the guess for the root using Ridders' formula

                if (Math.Abs(c - d) < epsx) return c; //Looking for absolute change between the midpoint and the new guess

                g = f(c);
                if (Math.Abs(g) < epsy) return c; //If the evaluated fucntion at the root guess < epsilon return.

                // After each step the kept pair must still have opposite signs; the branches are
                // tried narrowest first, midpoint and guess, then the old ends.
                if (e * g < 0) //Shuffle brackets around the root so one of them brackets the root exactly
                {
                    i = d;
                    k = e;
                    j = c;
                    l = g;
                }
                else
                {
                    if (k * g < 0)
                    {
                        j = c;
                        l = g;
                    }
                    else
                    {
                        if (l * g < 0)
                        {
                            i = c;
                            k = g;
                        }
                        else
                        {
                            // Status 2 means no pair of the four values keeps a sign change, which
                            // can happen when g is exactly zero but epsy is zero or negative.
                            status = 2;
                            return c;
                        }
                    }
                }
            }
            // Status 3 means nmax iterations ran without meeting either tolerance; the last guess
            // is still returned.
            status = 3;
            return c;
        }
    }
}
