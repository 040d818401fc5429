using System;
using System.Linq;

namespace RTMath
{
    /// <summary>
    /// A set of static classes that provides tools to work with Bezier curves
    /// </summary>
    public static class Bezier3
    {

        /// <summary>
        /// 3rd order Bezier curve
        /// Evaluates a single Bezier curve and return the x and y coordinates defined by Bezier coordinates and t
        /// </summary>
        /// <param name="u0"></param>
        /// <param name="u1"></param>
        /// <param name="u2"></param>
        /// <param name="u3"></param>
        /// <param name="v0"></param>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="v3"></param>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <param name="t"></param>
        /// <param name="u"></param>
        /// <param name="v"></param>
        public static void BezierCurve3(double u0, double u1, double u2, double u3, double v0, double v1, double v2, double v3, double w1, double w2, double t, ref double u, ref double v)
        {
            // Rational cubic with end weights fixed at 1 and inner weights w1, w2; dividing by the
            // weight sum keeps the curve inside the control hull for positive weights. At t = 0
            // the result is exactly (u0, v0) and at t = 1 exactly (u3, v3).
            double ffc = (1 - t) * (1 - t) * (1 - t), ggc = 3 * t * (1 - t) * (1 - t), hhc = 3 * t * t * (1 - t), jjc = t * t * t,
                special = ffc + w1 * ggc + w2 * hhc + jjc, ucurrent = ffc * u0 + w1 * ggc * u1 + w2 * hhc * u2 + jjc * u3,
                vcurrent = ffc * v0 + w1 * ggc * v1 + w2 * hhc * v2 + jjc * v3;
            u = ucurrent / special; v = vcurrent / special;
        }

        /// <summary>
        /// 3rd order Bezier curve gradient
        /// </summary>
        /// <param name="u0"></param>
        /// <param name="u1"></param>
        /// <param name="u2"></param>
        /// <param name="u3"></param>
        /// <param name="v0"></param>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="v3"></param>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <param name="t"></param>
        /// <param name="du"></param>
        /// <param name="dv"></param>
        public static void BezierCurve3Gradient(double u0, double u1, double u2, double u3, double v0, double v1, double v2, double v3, double w1, double w2, double t, ref double du, ref double dv)
        {
            // Quotient rule on the rational cubic. The d*c terms below are the Bernstein
            // derivatives with the factor 3 pulled out, which is why both du and dv multiply by
            // 3.0.
            double T2 = t * t;
            double dffc = -T2 + 2.0 * t - 1, dggc = 3.0 * T2 * w1 - 4.0 * t * w1 + w1, dhhc = -3.0 * T2 * w2 + 2.0 * t * w2,
                ffc = (1 - t) * (1 - t) * (1 - t), ggc = 3 * t * (1 - t) * (1 - t), hhc = 3 * t * t * (1 - t), jjc = t * t * t,
                special = ffc + w1 * ggc + w2 * hhc + jjc, ucurrent = ffc * u0 + w1 * ggc * u1 + w2 * hhc * u2 + jjc * u3,
                vcurrent = ffc * v0 + w1 * ggc * v1 + w2 * hhc * v2 + jjc * v3, dSpecial = 3.0 * (
                    3.0 * T2 * w1 - 3.0 * w2 * T2 - 4.0 * t * w1 + 2.0 * t * w2 + 2.0 * t + w1 - 1.0);
            // A zero weight sum, which negative weights can produce, divides by zero and yields
            // infinity or NaN rather than throwing.
            du = (3.0 * (u0 * dffc + u1 * dggc + u2 * dhhc + u3 * T2) * special - ucurrent * dSpecial) / (special * special);
            dv = (3.0 * (v0 * dffc + v1 * dggc + v2 * dhhc + v3 * T2) * special - vcurrent * dSpecial) / (special * special);
        }

        /// <summary>
        /// Returns 1 when the rational quadratic with end weights 1 and middle weight w is judged
        /// to cross the positive x-axis, otherwise 0. Region 0 means both ends lie strictly on one
        /// side, 1 means the ends straddle the axis or one end touches it from above, and 2 means
        /// one end touches it from below.
        /// </summary>
        public static int CheckBezier3(double p0X, double p0Y, double p1X, double p1Y, double p2X, double p2Y,
            double w)
        {
            int region, i;
            double p1Yw, D, A, xC, tau1, tau2, yy1, yy2;
            // A product of zero or more means the ends do not straddle the axis. An end lying on
            // the axis takes its side from the other end.
            if (p0Y * p2Y >= 0)
            {
                //Test if trivial
                if (p0Y == 0)
                {
                    if (p2Y > 0)
                        region = 1; //Upper
                    else
                        region = 2; //Lower
                }
                else if (p2Y == 0)
                {
                    if (p0Y > 0)
                        region = 1; //Upper
                    else
                        region = 2; //Lower
                }
                else 
                {
                    //Both end points on the same side of the x-axis
                    if (p0Y * p1Y <= 0)
                        region = 0; //Completly in bounds
                    else
                        return 0; //Definitely no intersection
                }
            }
            else
                region = 1;

            //Check if line special
            i = LineBezier2.CheckLine(p0X, p0Y, p1X, p1Y);
            // The three CheckLine results are summed over the hull edges, so the precise test
            // below runs only when exactly one edge reports a hit.
            i += LineBezier2.CheckLine(p1X, p1Y, p2X, p2Y);
            i += LineBezier2.CheckLine(p0X, p0Y, p2X, p2Y);
            if(i==1)
            {
                //Need extra precission checking
                p1Yw = p1Y * w;

                //Calculate discriminant
                D = p1Yw * p1Yw - p0Y * p2Y;

                //Two solutions
                A = p0Y - 2.0 * p1Yw + p2Y;
                // When A is near zero the quadratic in tau degenerates to a linear one and keeps
                // its single root.
                if (Math.Abs(A) < 1e-10)
                {
                    //Nearly parabola
                    tau1 = 0.5 * p0Y / (p0Y - p1Yw);
                    // Roots outside [0, 1] lie on the curve's extension and are not on the
                    // segment.
                    if (tau1 < 0 || tau1 > 1)
                        return 0; //No intersection

                    xC = ((1 - tau1) * (1 - tau1) * p0X + 2.0 * w * tau1 * (1 - tau1) * p1X +
                            tau1 * tau1 * p2X) /
                        ((1 - tau1) * (1 - tau1) + 2.0 * w * tau1 * (1 - tau1) + tau1 * tau1);

                    if (xC > 0)
                        return 1; //Intersection
                    else
                        return 0; //No intersection
                }

                //Discriminant
                if (D < 0)
                    return 0; //No intersection
                // A double root means the curve only touches the axis, so it is not counted.
                if (D == 0)
                    return 0; //Special case no intersection
                D = Math.Sqrt(D);
                
                // With D > 0 these are the two crossing parameters of y(tau) = 0.
                tau1 = (D + p0Y - p1Yw) / A;
                tau2 = (-D + p0Y - p1Yw) / A;

                if(region==1)
                {
                    // With straddling ends exactly one root lies inside (0, 1), so tau2 is used
                    // when it is the one inside and tau1 is kept otherwise.
                    if(tau2 > 0 && tau2 < 1)
                    {
                        tau1 = tau2;
                    }
                    xC = ((1 - tau1) * (1 - tau1) * p0X + 2.0 * w * tau1 * (1 - tau1) * p1X +
                        tau1 * tau1 * p2X) /
                        ((1 - tau1) * (1 - tau1) + 2.0 * w * tau1 * (1 - tau1) + tau1 * tau1);
                    if (xC > 0)
                        return 1; //Intersection only count one we want only one intersection here
                    return 0; //No intersection
                }
                else
                {
                    // Despite their names, yy1 and yy2 are the x positions at the two crossings. A
                    // crossing counts unless both lie on the same side of x = 0.
                    yy1 = ((1 - tau1) * (1 - tau1) * p0X + 2.0 * w * tau1 * (1 - tau1) * p1X +
                        tau1 * tau1 * p2X) /
                        ((1 - tau1) * (1 - tau1) + 2.0 * w * tau1 * (1 - tau1) + tau1 * tau1);
                    yy2 = ((1 - tau2) * (1 - tau2) * p0X + 2.0 * w * tau2 * (1 - tau2) * p1X +
                        tau2 * tau2 * p2X) /
                        ((1 - tau2) * (1 - tau2) + 2.0 * w * tau2 * (1 - tau2) + tau2 * tau2);
                    if (Math.Min(yy1, yy2) > 0 || Math.Max(yy1,yy2)<0 )
                        return 0;
                    return 1;
                }
            }

            // Fallback when the precise test was skipped: only the chord from p0 to p2 is tested,
            // and only when the ends are not on one side.
            if ((region>0 && LineBezier2.CheckLine(p0X, p0Y, p2X, p2Y)==1))
            {
                return 1; //We have line segment intersecting the interval under x-axis
            }
            return 0;
        }



        /// <summary>
        /// Traces a Bezier curve of the 3rd order intersecting the x - axis
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <param name="xx">intersection points</param>
        /// <param name="t">real parameter</param>
        /// <returns>number of intersections</returns>
        public static int TraceBezier3(Point p0, Point p1, Point p2, Point p3,
            double w1, double w2, ref double[] xx, ref double[] t)
        {
            // Reports sorted crossing x positions of the rational cubic with y = 0. xx must hold
            // at least 3 entries, and t receives the raw solver roots.
            int chk;
            int cursol = 0;
            double[] tau = new double[3];

            // If no edge of the control polygon p0, p1, p2, p3, p0 is flagged by CheckLine, the
            // root solve is skipped and 0 is returned.
            chk = LineBezier2.CheckLine(p0.X, p0.Y, p1.X, p1.Y);
            chk += LineBezier2.CheckLine(p1.X, p1.Y, p2.X, p2.Y);
            chk += LineBezier2.CheckLine(p2.X, p2.Y, p3.X, p3.Y);
            chk += LineBezier2.CheckLine(p3.X, p3.Y, p0.X, p0.Y);
            if (chk == 0) return 0;

            double A, B, C, D;
            int nsol, j;
            int[] sig = new int[3];

            // Numerator of y(t) expanded into monomial coefficients. The weight sum stays positive
            // for positive weights, so only the numerator decides where y(t) = 0.
            A = -p0.Y + 3.0 * w1 * p1.Y - 3.0 * w2 * p2.Y + p3.Y;
            B = 3.0 * p0.Y - 6.0 * w1 * p1.Y + 3.0 * w2 * p2.Y;
            C = -3 * p0.Y + 3.0 * w1 * p1.Y;
            D = p0.Y;
                
            nsol = 0;

            PolynomialSolver.SolveCubic(A, B, C, D, ref nsol, ref t, ref sig, false);//Get solutions

            //CHECK SOLUTIONS
            for (j = 0; j < nsol; j++) //Counts real solutions
            {
                // Tolerances of about 1e-10 keep roots that land just outside [0, 1] at the end
                // points because of rounding.
                if (t[j] < 1.0000000001 && t[j] > -1.0e-10)
                {
                    tau[cursol] = BezierCurve_Component(p0.X, p1.X, p2.X, p3.X, w1, w2, t[j]);
                    cursol++;
                }
            }
            if (cursol == 3)
            {//Bezier curves can have maximum 3 intersections with line

                SortSolutions3(tau, ref xx);
                return cursol;
            }
            else if (cursol == 2)
            {
                SortSolutions2(tau, ref xx);

                return cursol;
            }
            else if (cursol == 1)
            {
                xx[0] = tau[0];
                return cursol;
            }
            else
                return 0;
        }

        /// <summary>
        /// Three-element sort writing into xx. When values are tied the final branch still produces
        /// a valid ordering.
        /// </summary>
        private static void SortSolutions3(double[] tau, ref double[] xx)
        {
            if (tau[0] < tau[1] && tau[0] < tau[2]) //Get minimum
            {
                xx[0] = tau[0];
                if (tau[1] < tau[2])
                {
                    xx[1] = tau[1]; xx[2] = tau[2];
                }
                else
                {
                    xx[1] = tau[2]; xx[2] = tau[1];
                }
            }
            else if (tau[1] < tau[0] && tau[1] < tau[2]) //Get minimum
            {
                xx[0] = tau[1];
                if (tau[0] < tau[2])
                {
                    xx[1] = tau[0]; xx[2] = tau[2];
                }
                else
                {
                    xx[1] = tau[2]; xx[2] = tau[0];
                }

            }
            else //Get minimum
            {
                xx[0] = tau[2];
                if (tau[0] < tau[1])
                {
                    xx[1] = tau[0]; xx[2] = tau[1];
                }
                else
                {
                    xx[1] = tau[1]; xx[2] = tau[0];
                }
            }
        }

        private static void SortSolutions2(double[] tau, ref double[] xx)
        {
            if (tau[0] < tau[1])
            {
                xx[0] = tau[0]; xx[1] = tau[1];
            }
            else
            {
                xx[0] = tau[1]; xx[1] = tau[0];
            }
        }

        /// <summary>
        /// Calculates the xy component curve's actual position given t
        /// </summary>
        /// <param name="u0"></param>
        /// <param name="u1"></param>
        /// <param name="u2"></param>
        /// <param name="u3"></param>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static double BezierCurve_Component(double u0, double u1, double u2, double u3, 
            double w1, double w2, double t)
        {
            // Same rational cubic as BezierCurve3, evaluated for one coordinate only.
            double x1 = Math.Pow(1 - t, 3), x2 = Math.Pow(1 - t, 2), x3 = t*t*t, x4 = t*t;
            double u = x1 * u0 + w1 * 3 * t * x2 * u1 + w2 * 3 * x4 * (1 - t) * u2 + x3 * u3;
            double s = x1 + w1 * 3 * t * x2 + w2 * 3 * x4 * (1 - t) + x3;
            return u / s;
        }



        /// <summary>
        /// A single 2nd order Bezier curve that 
        /// finds points on u and v and derivatives du and dv given t and defined by arguments
        /// </summary>
        /// <param name="u0"></param>
        /// <param name="v0"></param>
        /// <param name="u1"></param>
        /// <param name="v1"></param>
        /// <param name="u2"></param>
        /// <param name="v2"></param>
        /// <param name="w"></param>
        /// <param name="t"></param>
        /// <param name="u"></param>
        /// <param name="v"></param>
        /// <param name="du"></param>
        /// <param name="dv"></param>
        public static void BezierCurve3_Deriv(double u0, double v0, double u1, double v1, double u2, double v2, double w, double t,
            ref double u, ref double v, ref double du, ref double dv)
        {
            // Rational quadratic with end weights 1 and middle weight w, despite the method name.
            // For example, t = 0.5 and w = 1 give the plain midpoint blend (u0 + 2*u1 + u2)/4.
            double ap2 = t * t, bp2 = 2.0 * t * (1.0 - t) * w, cp2 = (1.0 - t) * (1.0 - t),
                denominator = cp2 + bp2 + ap2, numerator_x = cp2 * u0 + bp2 * u1 + ap2 * u2,
                numerator_y = cp2 * v0 + bp2 * v1 + ap2 * v2,
                dxnumerator = 2.0 * (t * (u0 - 2.0 * u1 * w + u2) - u0 + u1 * w),
                dynumerator = 2.0 * (t * (v0 - 2.0 * v1 * w + v2) - v0 + v1 * w);
            u = numerator_x / denominator;
            v = numerator_y / denominator;
            double denominator_square = denominator * denominator, derivative_denominator =
                    2.0 * (1.0 - w) * (2.0 * t - 1.0);
            du = (denominator * dxnumerator - numerator_x * derivative_denominator) / denominator_square;
            dv = (denominator * dynumerator - numerator_y * derivative_denominator) / denominator_square;
        }

        /// <summary>
        /// Calculates a bezier parabola where you need to determine y = f(x)
        /// </summary>
        /// <param name="u0"></param>
        /// <param name="v0"></param>
        /// <param name="u1"></param>
        /// <param name="v1"></param>
        /// <param name="u2"></param>
        /// <param name="v2"></param>
        /// <param name="w"></param>
        /// <param name="x"></param>
        /// <param name="nsol"></param>
        /// <param name="zsol"></param>
        public static void BezierExplicit3(double u0, double v0, double u1, double v1,
            double u2, double v2, double w, double x, ref int nsol, ref double[] zsol)
        {
            // Solves x(t) = x for t by multiplying the rational form through by its weight sum,
            // which gives a quadratic in t. Each root in [0, 1] is then mapped to its v value.
            double a, b, c, tt, tc, t1, c1, e;
            int i;
            int nroot = 0;
            int[] sig = new int[2];
            double[] root = new double[2];

            a = u0 - 2.0 * u1 * w + u2 + 2.0 * w * x - 2.0 * x;
            b = 2.0 * (-u0 + u1 * w - w * x + x);
            c = u0 - x;

            PolynomialSolver.SolveQuadratic(a, b, c, ref nroot, ref root, ref sig, false);

            nsol = 0;


            for (i = 0; i < nroot; i++)
            {
                if (root[i] >= 0.0 && root[i] <= 1.0)
                {
                    tt = root[i];//for easier writing below
                    tc = tt * tt;
                    t1 = 2.0 * tt * (1.0 - tt) * w;
                    c1 = (1.0 - tt) * (1.0 - tt);
                    e = c1 + t1 + tc;

                    // zsol must hold 2 entries. nsol is reset above, so earlier contents of zsol
                    // beyond nsol are stale.
                    zsol[nsol] = (c1 * v0 + t1 * v1 + tc * v2) / e; nsol++;
                }
            }
        }

        /// <summary>
        /// Calculates a bezier parabola where you need to determine y = f(x)
        /// </summary>
        /// <param name="u0"></param>
        /// <param name="u1"></param>
        /// <param name="u2"></param>
        /// <param name="w"></param>
        /// <param name="x"></param>
        /// <param name="nsol"></param>
        /// <param name="sol"></param>
        public static void BezierRoot3(double u0, double u1, double u2, double w, double x,
            ref int nsol, ref double[] sol)
        {
            double a, b, c;
            int[] sig = new int[2];
            // Same quadratic as BezierExplicit3, but it returns every parameter root without the
            // range filter.
            a = u0 - 2.0 * u1 * w + u2 + 2.0 * w * x - 2.0 * x;
            b = 2.0 * (-u0 + u1 * w - w * x + x);
            c = u0 - x;
            PolynomialSolver.SolveQuadratic(a, b, c, ref nsol, ref sol, ref sig, false);
        }

    }
}
