using System;
using System.Numerics;


namespace RTMath
{
    /// <summary>
    /// Provides utilities for uni-variate real coefficient polynomial equation
    /// solver for degree 1,2,3,4 polynomials. <para/>
    /// Solvers for Difvar versions are simpler, and does not check the number of real roots.
    /// </summary>
    public class PolynomialSolver
    {

        #region Easy to use (uses 1/2/3/Sturm/JT solver)

        /// <summary>
        /// Solves the linear system of form <code>ax + b = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the linear term, must be non zero. otherwise this is the coefficient of the constant term</param>
        /// <param name="b">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 1 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 1 array.</param>
        public static void SolveLinear(double a, double b, ref int nroots, ref double[] soln, ref int[] mult, bool restrict_positive=false)
        {
            // nroots=-1 marks the degenerate case where every x satisfies the equation; callers
            // must treat it apart from 0.
            if (Math.Abs(a) < 1e-13) //a=0, if b is also 0, infinite number of solutions exists. However this function return nroots=-1. if b is not 0, no solution exists
            {
                if (Math.Abs(b) < 1e-13)
                    nroots = -1;
                else
                    nroots = 0;
            }
            else
            {
                nroots = 1;
                soln[0] = -b / a;
                mult[0] = 1;
                // The root is still written to soln[0] even when it is rejected as non-positive;
                // only nroots tells it apart.
                if(restrict_positive && soln[0] < 1e-13) nroots = 0;
            }
        }


        /// <summary>
        /// Solves the quadratic system of form <code>ax<sup>2</sup> + bx + c = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="b">Coefficient of the linear term, must be non zero.</param>
        /// <param name="c">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 2 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 2 array.</param>
        public static void SolveQuadratic(double a, double b, double c, ref int nroots, ref double[] soln, ref int[] mult, bool restrict_positive = false)
        {
            if (Math.Abs(a) < 1e-13) //If a=0, solve a linear eqn
            {
                SolveLinear(b, c, ref nroots, ref soln, ref mult, restrict_positive);
            }
            else
            {
                // Dividing by a makes the polynomial monic, which Quadratic expects; soln and mult
                // must already have room for two entries.
                Quadratic(b / a, c / a, ref nroots, ref soln, ref mult); //Use the quadratic equation to solve
                if (restrict_positive)
                    DiscardNonPositive(ref nroots, ref soln, ref mult);
            }
        }


        /// <summary>
        /// Solves the quadratic system of form <code>ax<sup>2</sup> + 2bx + c = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="b">Coefficient of the linear term, must be non zero.</param>
        /// <param name="c">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 2 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 2 array.</param>
        public static void SolveQuadratic2(double a, double b, double c, ref int nroots, ref double[] soln, ref int[] mult, bool restrict_positive = false)
        {
            if (Math.Abs(a) < 1e-13) //If a=0, solve a linear eqn
            {
                // The linear fallback receives 2b because the middle term of this form is 2bx.
                SolveLinear(2.0 * b, c, ref nroots, ref soln, ref mult, restrict_positive);
            }
            else
            {
                Quadratic2(b / a, c / a, ref nroots, ref soln, ref mult); //Use the quadratic equation to solve
                if (restrict_positive)
                    DiscardNonPositive(ref nroots, ref soln, ref mult);
            }
        }



        /// <summary>
        /// Solves the cubic system of form <code>ax<sup>3</sup> + bx<sup>2</sup> + cx + d = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the cubic term, must be non zero.</param>
        /// <param name="b">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="c">Coefficient of the linear term, must be non zero.</param>
        /// <param name="d">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 3 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 3 array.</param>
        public static void SolveCubic(double a, double b, double c, double d, ref int nroots, ref double[] soln, ref int[] mult, bool restrict_positive = false)
        {
            if (Math.Abs(a) < 1e-13) //If the cubic coeff a = 0, solve a quadratic eqn
            {
                SolveQuadratic(b, c, d, ref nroots, ref soln, ref mult, restrict_positive);
            }
            else
            {
                Cubic(b / a, c / a, d / a, ref nroots, ref soln, ref mult); //Use the cubic equation to solve
                if (restrict_positive)
                    DiscardNonPositive(ref nroots, ref soln, ref mult);
                // Sorting is done after discarding non-positive roots, so the kept roots end up in
                // ascending order.
                Sort(ref nroots, ref soln, ref mult);
            }
        }


        /// <summary>
        /// Solves the quartic system of form <code>ax<sup>4</sup> + bx<sup>3</sup> + cx<sup>2</sup> + dx + e = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the quartic term, must be non zero.</param>
        /// <param name="b">Coefficient of the cubic term, must be non zero.</param>
        /// <param name="c">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="d">Coefficient of the linear term, must be non zero.</param>
        /// <param name="e">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 4 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 4 array.</param>
        public static void SolveQuartic(double a, double b, double c, double d, double e, ref int nroots, ref double[] soln, ref int[] mult, bool restrict_positive = false)
        {
            if (Math.Abs(a) < 1e-13) //If a=0, solve a cubic eqn
            {
                SolveCubic(b, c, d, e, ref nroots, ref soln, ref mult, restrict_positive);
            }
            else
            {
                //Use the Jenkins-Traub solver
                double[] coeff = { 1.0, b / a, c / a, d / a, e / a };

                Complex[] soln_all_full = new Complex[4]; 
                Jenkins_Traub.FindRoots(coeff, 4, ref nroots, ref soln_all_full, true, restrict_positive);

                for (int i = 0; i < nroots; ++i) //Move the real roots to soln and multiplicity to mult
                {
                    // Only the real parts are copied, for the first nroots entries reported by
                    // Jenkins_Traub.
                    soln[i] = soln_all_full[i].Real;
                }
                int mult_size = mult.Length;
                for (int i = 0; i < mult_size; ++i)
                {
                    // Every entry of mult is set to -1 because this path gives no multiplicities.
                    mult[i] = -1; //Sign that multiplicity should not be used
                }


                if (restrict_positive)
                    DiscardNonPositive(ref nroots, ref soln, ref mult);
                Sort(ref nroots, ref soln, ref mult);
            }
        }


        /// <summary>
        /// Solves the quartic system of form <code>ax<sup>4</sup> + bx<sup>3</sup> + cx<sup>2</sup> + dx + e = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the quartic term, must be non zero.</param>
        /// <param name="b">Coefficient of the cubic term, must be non zero.</param>
        /// <param name="c">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="d">Coefficient of the linear term, must be non zero.</param>
        /// <param name="e">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 4 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 4 array.</param>
        /// <remarks>Using Sturm sequences, does not check for multiplicity.</remarks>
        public static void SolveQuartic_Sturm(double a, double b, double c, double d, double e, ref int nroots, ref double[] soln, ref int[] mult)
        {
            if (Math.Abs(a) < 1e-13) //If a=0, solve a cubic eqn
            {
                SolveCubic(b, c, d, e, ref nroots, ref soln, ref mult, true);
            }
            else
            {
                //Use Sturm sequences
                double[] coeff = { a, b, c, d, e };
                Polynomial p_full = new Polynomial(coeff);

                // The lower bound is derived from the upper one; a bound of 1e-10 or less uses a
                // small negative lower bound.
                double ub = p_full.GetUpperRootBound(); //t_max = 1/quad_coeff
                double lb;
                if (ub > 1.0e-10)
                    lb = -1.0 / ub - 1.0e-10;
                else
                    lb = -1.0e-10; //Should only occur when the t_upper_bound is infinite

                // FindRoots replaces soln, so its length gives the root count.
                Polynomial.FindRoots(p_full, lb, ub, ref soln);

                nroots = soln.Length;

                int mult_size = mult.Length;
                for (int i = 0; i < mult_size; ++i)
                {
                    mult[i] = 1;
                }

                // Only positive roots are kept on this path, with no flag to turn that off.
                DiscardNonPositive(ref nroots, ref soln, ref mult);
                Sort(ref nroots, ref soln, ref mult);
            }
        }


        /// <summary>
        /// Solves the quartic system of form <code>coeff[0] + coeff[1]x + ... + coeff[n]x<sup>n</sup> = 0</code>.
        /// </summary>
        public static void Solve_Sturm(double[] coeff, ref int nroots, ref double[] soln, ref int[] mult)
        {
            Polynomial p_full = new Polynomial(coeff);

            double ub = p_full.GetUpperRootBound(); //t_max = 1/quad_coeff
            double lb;
            if (ub > 1.0e-10)
                lb = -1.0 / ub - 1.0e-10;
            else
                lb = -1.0e-10; //Should only occur when the t_upper_bound is infinite

            Polynomial.FindRoots(p_full, lb, ub, ref soln);

            nroots = soln.Length;

            // mult is reallocated to match the number of roots found, so the caller's mult array
            // is replaced.
            mult = new int[nroots];
            int mult_size = mult.Length;
            for (int i = 0; i < mult_size; ++i)
                mult[i] = 1;

            DiscardNonPositive(ref nroots, ref soln, ref mult);
            Sort(ref nroots, ref soln, ref mult);
        }
        #endregion


        #region Supporting methods (called by other methods)


        /// <summary>
        /// Computes the <code>cubic root(x)</code>.
        /// </summary>
        /// <param name="x">Argument in a double.</param>
        public static double Cbrt(double x) 
        {
            double ans = 0;
            if (Math.Abs(x) < 1e-13) //x is zero or very close to zero
            {
                ans = 0;
            }
            else
	        {
                // Math.Log fails for negative arguments, so the cube root of a negative is formed
                // from its absolute value and the sign restored; e.g. x=-8 gives -exp(ln 8/3) =
                // -2.
                if (x < 0) //For -ve arguments, ans = -(e^(ln(-x)/3)) 
                {
                    ans = -(Math.Exp(Math.Log(-x) / 3.0)); 
                }
                else
		        {
                    ans = Math.Exp(Math.Log(x) / 3.0); //For +ve argument, ans = e^(ln(x)/3)
                }
	        }
            return ans;
        }


        /// <summary>
        /// Solves <code>t<sup>2</sup> + bt + c = 0</code> 
        /// </summary>
        /// <param name="b">Coefficient of the linear term, must be non zero.</param>
        /// <param name="c">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 2 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 2 array.</param>
        public static void Quadratic(double b, double c, ref int nroots, ref double[] soln, ref int[] mult) 
        {
            double delta = b * b - 4.0 * c;
            // A discriminant within 1e-13 of zero counts as a double root at -b/2, stored once
            // with multiplicity 2.
            if (Math.Abs(delta) < 1e-13)			//Quadratic has only one root
            {
		        nroots = 1;
		        soln[0] = -0.5 * b;
		        mult[0] = 2;
            }
            else
	        {
                if (delta < 0) //If (0-4ac) is -ve there are no real roots
                {
                    nroots = 0;
                }
		        else
		        {
                    delta = Math.Sqrt(delta);
                    // With delta >= 0, soln[0] <= soln[1], so these two roots come out in
                    // ascending order.
                    soln[0] = -0.5 * (delta + b); //Compute the roots
                    soln[1] = 0.5 * (delta - b);
                    mult[0] = 1;
                    mult[1] = 1;
                    nroots = 2;
		        }
	        }
        }

        /// <summary>
        /// Solves <code>t<sup>2</sup> + 2bt + c = 0</code> 
        /// </summary>
        /// <param name="b">Coefficient of the linear term, must be non zero.</param>
        /// <param name="c">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 2 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 2 array.</param>
        public static void Quadratic2(double b, double c, ref int nroots, ref double[] soln, ref int[] mult) 
        {
	        // For t^2+2bt+c the reduced discriminant is b^2-c, and the roots are -b ± sqrt(b^2-c)
	        // with no factor of one half.
	        double delta = b * b - c;
            if (Math.Abs(delta) < 1e-13) //Quadratic has only one root
            {
		        nroots = 1;
		        soln[0] = -b;
		        mult[0] = 2;
            }
            else
	        {
                    if (delta < 0)
		        {
		            nroots = 0;
		        }
		        else
		        {
		            delta = Math.Sqrt(delta);
		            soln[0] = -(delta + b);
		            soln[1] = (delta - b);
		            mult[0] = 1;
		            mult[1] = 1;
		            nroots = 2;
		        }
	        }
        }

        /// <summary>
        /// Solves <code>t<sup>3</sup> + at<sup>2</sup> + bt + c = 0</code> 
        /// </summary>
        /// <param name="a">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="b">Coefficient of the linear term, must be non zero.</param>
        /// <param name="c">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 3 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 3 array.</param>
        public static void Cubic(double a, double b, double c, ref int nroots, ref double[] soln, ref int[] mult) 
        {
	        // Change from t^3 + a*t^2 + b*t + c = 0
	        //           to x^3 + p*x + q = 0
	        // via t = x - a/3.

	        // Compute powers of a
	        double a2 = a*a;

	        // Compute discriminants
	        double p = b - a2/3.0;
	        // a^3/13.5 equals 2a^3/27, the constant term of the depressed cubic.
	        double q = a2*a/13.5 - a*b/3.0 + c;
	        double p3 = p*p*p;
	        // det is (q/2)^2+(p/3)^3; its sign chooses among one real root, repeated roots, and
	        // three distinct real roots.
	        double det = 0.25 * q*q + p3/27.0;

	        // Compute roots:
	        // There are three cases: 
	        //   three real roots of different multiplicity
	        //   single real root
	        //   three real roots with multiplicity>=1.

            if (Math.Abs(det) < 1e-13) //det~0
            {
                if (Math.Abs(p) < 1e-13) //p~0, Triple root
                {
                    nroots = 1;
                    soln[0] = 0;
                    mult[0] = 3;
                }
                else //pq, det~0 => 2 distinct roots
                {
                    // With det near zero and p not near zero, the depressed cubic has a simple
                    // root 3q/p and a double root -3q/(2p); e.g. p=-3, q=2 gives 3*2/(-3) = -2 and
                    // -1.5*2/(-3) = 1.
                    soln[0] = 3.0*q/p;
                    soln[1] = -1.5*q/p;
                    nroots = 2;
                    mult[0] = 1;
                    mult[1] = 2;
                }
            }
            else
            {
                if (det > 0) //det>0, 1 real root
                {
                    det = Math.Sqrt(det);
                    soln[0] = Cbrt(-0.5 * q + det) + Cbrt(-0.5 * q - det); 
                    mult[0] = 1;
                    nroots = 1;
                }
                else //det<0, 3 distinct roots
                {
                    nroots = 3;
                    double mpomega = Math.Sqrt(-p / 0.75);
                    // det<0 forces p<0, so -27/p3 is positive and the Acos argument lies in [-1,1]
                    // up to rounding.
                    double phi = Math.Acos(-0.5 * q * Math.Sqrt(-27 / p3));
                    soln[0] = -mpomega * Math.Cos((phi + Math.PI) / 3.0);
                    soln[1] = mpomega * Math.Cos(phi / 3.0);
                    soln[2] = -mpomega * Math.Cos((phi - Math.PI) / 3.0);
                    mult[0] = 1; mult[1] = 1; mult[2] = 1;
                }
            }

            // Every branch returns roots of the depressed cubic, so all of them are shifted back
            // by -a/3 here.
            for (int i = 0; i < nroots; ++i) //Finally, assemble roots from the change of variables
            {
                soln[i] = soln[i] - a/3.0;
            }
        }


        private static void Swap(int i, int j, ref int nroots, ref double[] soln, ref int[] mult)
        {
            double dummy1 = soln[i];
            soln[i] = soln[j];
            soln[j] = dummy1;

            int dummy2 = mult[i];
            mult[i] = mult[j];
            mult[j] = dummy2;
        }

        private static void Sort(ref int nroots, ref double[] soln, ref int[] mult) //Bubble sort
        {
            int i, j;
            // After each pass of the outer loop, position i holds the largest of soln[0..i];
            // multiplicities move with their roots.
            for (i = nroots - 1; i > 0; i--)
            {
                for (j = 0; j < i; j++)
                {
                    if (soln[j] > soln[i])
                        Swap(i, j, ref nroots, ref soln, ref mult);
                }
            }
        }

        private static void DiscardNonPositive(ref int nroots, ref double[] soln, ref int[] mult)
        {
            int j = 0;

            // Kept roots are compacted to the front in their original order; entries past the new
            // nroots are left as they were.
            for (int i = 0; i < nroots; ++i) //Discard soln that about z<=0
            {
                if (soln[i] > 1e-13)
                {
                    if (j < i)
                    {
                        soln[j] = soln[i];
                        mult[j] = mult[i];
                    }
                    ++j;
                }
            }

            nroots = j;
        }
        #endregion


        /// <summary>
        /// Leading entries with magnitude at most 1e-10 are dropped from the front of coeff, and
        /// deg_poly is reduced by the same count; the caller must pass the current degree in
        /// deg_poly.
        /// </summary>
        public static void RemoveLeadingZeros(double[] coeff, ref int deg_poly, ref double[] coeff_mod)
        {
            int a = 0;

            for(int i = 0; i < coeff.Length; i++)
            {
                if (Math.Abs(coeff[i]) > 1.0e-10)
                    break;
                else
                    a++;
            }

                coeff_mod = new double[coeff.Length - a];

            for(int i = a; i < coeff.Length; i++)
	        {
                coeff_mod[i - a] = coeff[i];
	        }

            deg_poly = deg_poly - a;
        }


        #region Difvar versions
        /// <summary>
        /// Solves the linear system of form <code>ax + b = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the linear term, must be non zero. otherwise this is the coefficient of the constant term</param>
        /// <param name="b">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 1 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 1 array.</param>
        public static void SolveLinear(Difvar a, Difvar b, ref int nroots, Difvar[] soln, int[] mult, bool restrict_positive = false)
        {
            // As in the double version, nroots=-1 means every x is a solution; soln and mult are
            // not passed by ref here, so they must already be large enough.
            if (Difvar.Abs(a) < 1e-13) //a=0, if b is also 0, infinite number of solutions exists. However this function return nroots=-1. if b is not 0, no solution exists
            {
                if (Difvar.Abs(b) < 1e-13)
                    nroots = -1;
                else
                    nroots = 0;
            }
            else
            {
                nroots = 1;
                soln[0] = -b / a;
                mult[0] = 1;
                if (restrict_positive && soln[0] < 1e-13) nroots = 0;
            }
        }


        /// <summary>
        /// Solves the quadratic system of form <code>ax<sup>2</sup> + bx + c = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="b">Coefficient of the linear term, must be non zero.</param>
        /// <param name="c">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 2 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 2 array.</param>
        public static void SolveQuadratic(Difvar a, Difvar b, Difvar c, ref int nroots, ref Difvar[] soln, ref int[] mult, bool restrict_positive = false)
        {
            if (Difvar.Abs(a) < 1e-13) //If a=0, solve a linear eqn
            {
                SolveLinear(b, c, ref nroots, soln, mult, restrict_positive);
            }
            else
            {
                // The Difvar quadratic solvers reallocate soln and mult to the exact root count,
                // so the caller's arrays are replaced whenever roots exist.
                Quadratic(b / a, c / a, ref nroots, ref soln, ref mult); //Use the quadratic equation to solve
                if (restrict_positive)
                    DiscardNonPositive(ref nroots, ref soln, ref mult);
            }
        }


        /// <summary>
        /// Solves the quadratic system of form <code>ax<sup>2</sup> + 2bx + c = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="b">Coefficient of the linear term, must be non zero.</param>
        /// <param name="c">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 2 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 2 array.</param>
        public static void SolveQuadratic2(Difvar a, Difvar b, Difvar c, ref int nroots, ref Difvar[] soln, ref int[] mult, bool restrict_positive = false)
        {
            if (Difvar.Abs(a) < 1e-13) //If a=0, solve a linear eqn
            {
                SolveLinear(2.0 * b, c, ref nroots, soln, mult, restrict_positive);
            }
            else
            {
                Quadratic2(b / a, c / a, ref nroots, ref soln, ref mult); //Use the quadratic equation to solve
                if (restrict_positive)
                    DiscardNonPositive(ref nroots, ref soln, ref mult);
            }
        }



        /// <summary>
        /// Solves the cubic system of form <code>ax<sup>3</sup> + bx<sup>2</sup> + cx + d = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the cubic term, must be non zero.</param>
        /// <param name="b">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="c">Coefficient of the linear term, must be non zero.</param>
        /// <param name="d">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 3 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 3 array.</param>
        public static void SolveCubic(Difvar a, Difvar b, Difvar c, Difvar d, ref int nroots, ref Difvar[] soln, ref int[] mult, bool restrict_positive = false)
        {
            if (Difvar.Abs(a) < 1e-13) //If the cubic coeff a = 0, solve a quadratic eqn
            {
                SolveQuadratic(b, c, d, ref nroots, ref soln, ref mult, restrict_positive);
            }
            else
            {
                Cubic(b / a, c / a, d / a, ref nroots, ref soln, ref mult); //Use the cubic equation to solve
                if (restrict_positive)
                    DiscardNonPositive(ref nroots, ref soln, ref mult);
                // Sort and DiscardNonPositive read only nroots entries, which matches the resized
                // arrays.
                Sort(nroots, ref soln, ref mult);
            }
        }


        /// <summary>
        /// Solves the quartic system of form <code>ax<sup>4</sup> + bx<sup>3</sup> + cx<sup>2</sup> + dx + e = 0</code>.
        /// </summary>
        /// <param name="a">Coefficient of the quartic term, must be non zero.</param>
        /// <param name="b">Coefficient of the cubic term, must be non zero.</param>
        /// <param name="c">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="d">Coefficient of the linear term, must be non zero.</param>
        /// <param name="e">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 4 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 4 array.</param>
        public static void SolveQuartic(Difvar a, Difvar b, Difvar c, Difvar d, Difvar e, ref int nroots, ref Difvar[] soln, ref int[] mult, bool restrict_positive = false)
        {

            if (Difvar.Abs(a) < 1e-13) //If a=0, solve a cubic eqn
            {
                SolveCubic(b, c, d, e, ref nroots, ref soln, ref mult, restrict_positive);
            }
            else
            {
                // Unlike the double overload, this path solves the quartic in closed form through
                // a resolvent cubic, so derivatives carried by Difvar follow the roots.
                Quartic(b / a, c / a, d / a, e / a, ref nroots, ref soln, ref mult); //Use the quartic equation to solve
                if (restrict_positive)
                    DiscardNonPositive(ref nroots, ref soln, ref mult);
                Sort(nroots, ref soln, ref mult);
            }
        }


        /// <summary>
        /// Computes the <code>cubic root(x)</code>.
        /// </summary>
        /// <param name="x">Argument in a double.</param>
        public static Difvar Cbrt(Difvar x)
        {
            Difvar ans = (Difvar)0.0;
            if (Difvar.Abs(x) < 1e-13) //x is zero or very close to zero
            {
                ans = (Difvar)0.0;
            }
            else
            {
                // Unlike the double version this tests x <= 0, but both tests agree once x is away
                // from zero.
                if (x <= 0.0) //For -ve arguments, ans = -(e^(ln(-x)/3)) 
                {
                    ans = -(Difvar.Exp(Difvar.Log(-x) / 3.0));
                }
                else
                {
                    ans = Difvar.Exp(Difvar.Log(x) / 3.0); //For +ve argument, ans = e^(ln(x)/3)
                }
            }
            return ans;
        }


        /// <summary>
        /// Solves <code>t<sup>2</sup> + bt + c = 0</code> 
        /// </summary>
        /// <param name="b">Coefficient of the linear term, must be non zero.</param>
        /// <param name="c">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 2 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 2 array.</param>
        public static void Quadratic(Difvar b, Difvar c, ref int nroots, ref Difvar[] soln, ref int[] mult)
        {
            Difvar delta = b * b - 4.0 * c;
            if (Difvar.Abs(delta) < 1e-13)			//Quadratic has only one root
            {
                // The arrays are resized to fit only the roots found; with no real roots they are
                // left as they came in.
                soln = new Difvar[1];
                mult = new int[1];
                nroots = 1;
                soln[0] = -0.5 * b;
                mult[0] = 2;
            }
            else
            {
                if (delta < 0) //If (0-4ac) is -ve there are no real roots
                {
                    nroots = 0;
                }
                else
                {
                    soln = new Difvar[2];
                    mult = new int[2];
                    delta = Difvar.Sqrt(delta);
                    soln[0] = -0.5 * (delta + b); //Compute the roots
                    soln[1] = 0.5 * (delta - b);
                    mult[0] = 1;
                    mult[1] = 1;
                    nroots = 2;
                }
            }
        }

        /// <summary>
        /// Solves <code>t<sup>2</sup> + 2bt + c = 0</code> 
        /// </summary>
        /// <param name="b">Coefficient of the linear term, must be non zero.</param>
        /// <param name="c">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 2 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 2 array.</param>
        public static void Quadratic2(Difvar b, Difvar c, ref int nroots, ref Difvar[] soln, ref int[] mult)
        {
            Difvar delta = b * b - c;
            if (Difvar.Abs(delta) < 1e-13) //Quadratic has only one root
            {
                soln = new Difvar[1];
                mult = new int[1];
                nroots = 1;
                soln[0] = -b;
                mult[0] = 2;
            }
            else
            {
                if (delta < 0)
                {
                    nroots = 0;
                }
                else
                {
                    soln = new Difvar[2];
                    mult = new int[2];
                    delta = Difvar.Sqrt(delta);
                    soln[0] = -(delta + b);
                    soln[1] = (delta - b);
                    mult[0] = 1;
                    mult[1] = 1;
                    nroots = 2;
                }
            }
        }


        /// <summary>
        /// Solves <code>t<sup>3</sup> + pt<sup>2</sup> + qt + r = 0</code> 
        /// </summary>
        /// <param name="p">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="q">Coefficient of the linear term, must be non zero.</param>
        /// <param name="r">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 3 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 3 array.</param>
        public static void Cubic(Difvar p, Difvar q, Difvar r, ref int nroots, ref Difvar[] soln, ref int[] mult)
        {
            Difvar p2 = p * p;

            /* depress the cubic, z -> x - p/3 */
            // x^3 +  b * x + c = 0
            Difvar b = q - p2 / 3.0;
            Difvar c = p * p2 / 13.5 - p * q / 3.0 + r;

            Difvar b3 = b * b * b;
            Difvar det = 0.25 * c * c + b3 / 27.0;

            /* depending of the value of the determinant compute roots */

            if (Difvar.Abs(det) < 1e-13)
            {
                if (Difvar.Abs(b) < 1e-13) /* the only solution */
                {
                    soln = new Difvar[1];
                    mult = new int[1];
                    nroots = 1;
                    soln[0] = 0.0;
                    mult[0] = 3;
                }
                else /* simple solution + double solution */
                {
                    soln = new Difvar[2];
                    mult = new int[2];
                    soln[0] = 3.0 * c / b;
                    soln[1] = -1.5 * c / b;
                    nroots = 2;
                    mult[0] = 1;
                    mult[1] = 2;
                }
            }
            else
            {
                if (det > 0) 		   /* 1 real ans 2 cpx conj */
                {
                    det = Difvar.Sqrt(det);
                    soln = new Difvar[1];
                    mult = new int[1];
                    soln[0] = Cbrt(-0.5 * c + det) + Cbrt(-0.5 * c - det);
                    mult[0] = 1;
                    nroots = 1;
                }
                else		/* 3 several solutions */
                {
                    soln = new Difvar[3];
                    mult = new int[3];
                    nroots = 3;
                    Difvar mpomega = Difvar.Sqrt(-b / 0.75);
                    Difvar phi = Difvar.Acos(-0.5 * c * Difvar.Sqrt(-27 / b3));
                    soln[0] = -mpomega * Difvar.Cos((phi + Difvar.Pi) / 3.0);
                    soln[1] = mpomega * Difvar.Cos(phi / 3.0);
                    soln[2] = -mpomega * Difvar.Cos((phi - Difvar.Pi) / 3.0);
                    mult[0] = 1;
                    mult[1] = 1;
                    mult[2] = 1;
                }
            }
            for (int i = 0; i < nroots; i++)
            {
                soln[i] = soln[i] - p / 3.0;
            }
        }


        /// <summary>
        /// Solves <code>x<sup>4</sup> + bx<sup>3</sup> + cx<sup>2</sup> + dx + e = 0</code> 
        /// </summary>
        /// <param name="b">Coefficient of the cubic term, must be non zero.</param>
        /// <param name="c">Coefficient of the quadratic term, must be non zero.</param>
        /// <param name="d">Coefficient of the linear term, must be non zero.</param>
        /// <param name="e">Coefficient of the constant term.</param>
        /// <param name="nroots">(out) Number of real roots.</param>
        /// <param name="soln">(out) Roots in a size 4 array.</param>
        /// <param name="mult">(out) Multiplicities of roots in a size 4 array.</param>
        public static void Quartic(Difvar b, Difvar c, Difvar d, Difvar e, ref int nroots, ref Difvar[] soln, ref int[] mult)
        {
            Difvar[] soln_temp = { (Difvar)0.0, (Difvar)0.0, (Difvar)0.0, (Difvar)0.0 };
            int[] mult_temp = { 0, 0, 0, 0 };

            Difvar p = -0.5 * c;
            // p, q and r are the coefficients of a resolvent cubic; soln[0] of that cubic is used
            // as z below.
            Difvar q = 0.25 * b * d - e;
            Difvar r = (e * (4.0 * c - b * b) - d * d) * (1.0 / 8.0);

            // Cubic overwrites soln and mult, and the caller's arrays are replaced as a result.
            Cubic(p, q, r, ref nroots, ref soln, ref mult);

            Difvar z = soln[0];

            // u is the discriminant-like term whose square root splits the quartic into two
            // quadratic factors; with u near zero the quartic is (x^2 + b/2 x + z)^2 - (z^2 - e).
            Difvar u = 8 * z + b * b - 4 * c;
            if (Difvar.Abs(u) < 1e-13) //u~0
            {
                Difvar w = z * z - e;
                if (Difvar.Abs(w) < 1e-13)
                {
                    Quadratic(0.5 * b, z, ref nroots, ref soln, ref mult);
                    for (int i = 0; i < nroots; i++)
                        mult[i] *= 2;
                }
                else if (w < 0)
                {
                    nroots = 0; //No real roots
                }
                else
                {
                    w = Difvar.Sqrt(w);
                    Quadratic(0.5 * b, z + w, ref nroots, ref soln, ref mult);//First
                    int m1 = nroots;
                    for (int i = 0; i < m1; i++)
                    {
                        soln_temp[i] = soln[i];
                        mult_temp[i] = mult[i];
                    }
                    Quadratic(0.5 * b, z - w, ref nroots, ref soln, ref mult);//Second
                    int m2 = nroots;
                    for (int i = 0; i < m2; i++)
                    {
                        soln_temp[i + m1] = soln[i];
                        mult_temp[i + m1] = mult[i];
                    }
                    nroots = m1 + m2;
                    soln = new Difvar[nroots];
                    mult = new int[nroots];
                    for (int i = 0; i < nroots; i++)
                    {
                        soln[i] = soln_temp[i];
                        mult[i] = mult_temp[i];
                    }
                }
            }
            else
            {
                if (u < 0)
                {
                    nroots = 0; //No real roots
                }
                else
                {
                    u = Difvar.Sqrt(u);
                    Quadratic(0.5 * (b + u), z + (b * z - d) / u, ref nroots, ref soln, ref mult);//First
                    // The roots of the first factor are saved to temporary arrays because the
                    // second Quadratic call reuses and may reallocate soln and mult.
                    int n1 = nroots;
                    for (int i = 0; i < n1; i++)
                    {
                        soln_temp[i] = soln[i];
                        mult_temp[i] = mult[i];
                    }
                    // The second quadratic factor uses -sqrt(u) in place of sqrt(u).
                    u = -u;
                    Quadratic(0.5 * (b + u), z + (b * z - d) / u, ref nroots, ref soln, ref mult);//Second
                    int n2 = nroots;
                    for (int i = 0; i < n2; i++)
                    {
                        soln_temp[i + n1] = soln[i];
                        mult_temp[i + n1] = mult[i];
                    }

                    // The two root sets are concatenated without sorting, so callers that need
                    // order must call Sort.
                    nroots = n1 + n2;
                    soln = new Difvar[nroots];
                    mult = new int[nroots];
                    for (int i = 0; i < nroots; i++)
                    {
                        soln[i] = soln_temp[i];
                        mult[i] = mult_temp[i];
                    }
                }
            }
        }

        private static void Swap(int i, int j, ref Difvar[] soln, ref int[] mult)
        {
            Difvar dummy1 = soln[i];
            soln[i] = soln[j];
            soln[j] = dummy1;

            int dummy2 = mult[i];
            mult[i] = mult[j];
            mult[j] = dummy2;
        }

        private static void Sort(int nroots, ref Difvar[] soln, ref int[] mult) //Bubble sort
        {
            int i, j;
            for (i = nroots - 1; i > 0; i--)
            {
                for (j = 0; j < i; j++)
                {
                    if (soln[j] > soln[i])
                        Swap(i, j, ref soln, ref mult);
                }
            }
        }

        private static void DiscardNonPositive(ref int nroots, ref Difvar[] soln, ref int[] mult)
        {
            int j = 0;

            for (int i = 0; i < nroots; ++i) //Discard soln that about z<=0
            {
                if (soln[i] > 1e-13)
                {
                    // Unlike the double version this always copies, which is harmless when j
                    // equals i.
                    soln[j] = soln[i];
                    mult[j] = mult[i];
                    ++j;
                }
            }

            nroots = j;
        }
        #endregion
    }
}
