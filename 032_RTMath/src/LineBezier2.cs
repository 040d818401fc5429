/*
 * Evaluates and differentiates straight segments and quadratic rational Bézier curves in the
 * plane, where the middle control point carries weight w, and counts or locates where they cross
 * the positive x-axis. Crossing tests come in two layers. CheckLine and CheckBezier return only a
 * 0/1 flag. TraceLine and TraceBezier also report the crossing x-coordinates and, for curves, the
 * parameter values. Both curve tests start by counting crossings of the control triangle's edges
 * with CheckLine and then solve the quadratic y(t) = 0. BezierExplicit2 and BezierRoot2 instead
 * solve u(t) = x through PolynomialSolver.
 */
using System;

namespace RTMath
{
    public static class LineBezier2
    {
        /// <summary>
        /// Parametric representation of a line. Provides coordinates of a point on the line given a value of the parameter.
        /// </summary>
        /// <param name="u0">The x-coordinate of the start point of the line.</param>
        /// <param name="u1">The x-coordinate of the end point of the line.</param>
        /// <param name="v0">The y-coordinate of the start point of the line.</param>
        /// <param name="v1">The y-coordinate of the end point of the line.</param>
        /// <param name="t">The value of the parameter.</param>
        /// <param name="u">The x-coordinate of the point on the line.</param>
        /// <param name="v">The y-coordinate of the point on the line.</param>
        public static void Line(double u0, double u1, double v0, double v1, double t, ref double u, ref double v)
        { u = u0 + t * (u1 - u0); v = v0 + t * (v1 - v0); }

        /// <summary>
        /// Evaluates the rational quadratic Bézier at t: each control point is weighted by its
        /// Bernstein term (c, b, a), with the middle one scaled by w, and the result is divided by
        /// their sum d. For w = 1, d is always 1; e.g. at t = 0.5 the terms are 0.25, 0.5, 0.25.
        /// </summary>
        public static void BezierCurve2(double u0, double u1, double u2, double v0, double v1, double v2, double w, double t, ref double u, ref double v)
        {
            double a = t * t;
            double b = 2.0 * t * (1.0 - t) * w;
            double c = (1.0 - t) * (1.0 - t);
            double d = c + b + a;

            u = (c * u0 + b * u1 + a * u2) / d;
            v = (c * v0 + b * v1 + a * v2) / d;
        }

        /// <summary>
        /// The derivative of a straight line is constant, so t is ignored and du, dv are just the
        /// end-minus-start differences.
        /// </summary>
        public static void LineGradient(double u0, double u1, double v0, double v1, double t, ref double du, ref double dv)
        {
            du = u1 - u0;
            dv = v1 - v0;
        }

        /// <summary>
        /// Same constant gradient, cast to Difvar; t does not affect the result.
        /// </summary>
        public static void LineGradient(double u0, double u1, double v0, double v1, Difvar t, ref Difvar du, ref Difvar dv)
        {
            du = (Difvar)(u1 - u0);
            dv = (Difvar)(v1 - v0);
        }

        /// <summary>
        /// Derivative of BezierCurve2 with respect to t by the quotient rule: g, h, i are the
        /// derivatives of a, b, c, and j is the derivative of the denominator d.
        /// </summary>
        public static void BezierCurve2Gradient(double u0, double u1, double u2, double v0, double v1, double v2, double w, double t, ref double du, ref double dv)
        {
            double a = t * t;
            double b = 2.0 * t * (1.0 - t) * w;
            double c = (1.0 - t) * (1.0 - t);
            double d = c + b + a;
            // g = d(t²)/dt, h = d(2wt(1−t))/dt = 2w(1−2t), i = d((1−t)²)/dt.
            double g = 2.0 * t;
            double h = 2.0 * w * (1 - 2.0 * t);
            double i = -2.0 * (1.0 - t);
            double j = i + h + g;

            du = ((i * u0 + h * u1 + g * u2) * d - (c * u0 + b * u1 + a * u2) * j) / (d * d);
            dv = ((i * v0 + h * v1 + g * v2) * d - (c * v0 + b * v1 + a * v2) * j) / (d * d);
        }

        /// <summary>
        /// Same quotient-rule derivative as the double overload, computed with Difvar arithmetic on
        /// t.
        /// </summary>
        public static void BezierCurve2Gradient(double u0, double u1, double u2, double v0, double v1, double v2, double w, Difvar t, ref Difvar du, ref Difvar dv)
        {
            Difvar a = t * t;
            Difvar b = 2.0 * t * (1.0 - t) * w;
            Difvar c = (1.0 - t) * (1.0 - t);
            Difvar d = c + b + a;
            Difvar g = 2.0 * t;
            Difvar h = 2.0 * w * (1 - 2.0 * t);
            Difvar i = -2.0 * (1.0 - t);
            Difvar j = i + h + g;

            du = ((i * u0 + h * u1 + g * u2) * d - (c * u0 + b * u1 + a * u2) * j) / (d * d);
            dv = ((i * v0 + h * v1 + g * v2) * d - (c * v0 + b * v1 + a * v2) * j) / (d * d);
        }

        /// <summary>
        /// Returns 1 when the segment p0–p1 crosses the positive x-axis, else 0. The segment must
        /// reach y = 0 and have some point with x ≥ 0, and the intersection's x must be strictly
        /// positive. Example: p0 = (1, −1), p1 = (3, 1) gives x = 3 + 2·1/(−2) = 2, so the result
        /// is 1.
        /// </summary>
        public static int CheckLine(double p0X, double p0Y, double p1X, double p1Y)
        {
            if (p0Y * p1Y <= 0.0)
                if (Math.Max(p0X, p1X) >= 0.0)
                {
                    // An endpoint lying on the axis counts only when the other endpoint is
                    // strictly below it. This also returns before the division when both y values
                    // are 0.
                    if (p0Y == 0.0 && p1Y >= 0.0) return 0;
                    if (p1Y == 0.0 && p0Y >= 0.0) return 0;
                    // x where the line through p1 and p0 meets y = 0. The zero-y cases above
                    // ensure p0Y ≠ p1Y here.
                    if (p1X + (p1X - p0X) * p1Y / (p0Y - p1Y) > 0) return 1;
                }
            return 0;
        }

        /// <summary>
        /// Returns a 0/1 crossing flag for the rational quadratic Bézier against the positive
        /// x-axis. ORIGIN classifies the endpoints. 1 means they are on opposite sides, or one is
        /// on the axis and the other is above. 2 means one is on the axis and the other is below. 0
        /// means both endpoints are strictly on one side but p1 is on or beyond the axis. All three
        /// control points strictly on one side return 0 at once.
        /// </summary>
        public static int CheckBezier(double p0X, double p0Y, double p1X, double p1Y, double p2X, double p2Y, double w)
        {
            int ORIGIN;
            if (p0Y * p2Y < 0)
            {ORIGIN = 1;}
            else
            {
                if (p0Y == 0)
                {
                    if (p2Y > 0)
                    { ORIGIN = 1; }
                    else
                    { ORIGIN = 2; }
                }
                else
                {
                    if (p2Y == 0)
                    {
                        if (p0Y > 0)
                        { ORIGIN = 1; }
                        else
                        { ORIGIN = 2; }
                    }
                    else
                    { 
                        if(p0Y * p1Y <= 0)
                        {ORIGIN = 0;}
                        else
                        {return 0;}
                    }
                }
            }
            // C counts how many edges of the control triangle cross the positive x-axis. Only C ==
            // 1 goes on to solve the curve's own equation.
            int C = CheckLine(p0X, p0Y, p1X, p1Y);
            C += CheckLine(p1X, p1Y, p2X, p2Y);
            C += CheckLine(p0X, p0Y, p2X, p2Y);

            if (C == 1)
            {
                // Roots of y(t) = 0, i.e. t²(p0Y − 2wp1Y + p2Y) + 2t(wp1Y − p0Y) + p0Y = 0. Its
                // reduced discriminant simplifies to (p1Y·w)² − p0Y·p2Y, which is d.
                double p1Yw = p1Y * w;
                double d = p1Yw*p1Yw - p0Y * p2Y;
                double delta = p0Y - 2.0 * p1Yw + p2Y;
                // When the t² coefficient is near zero, the equation is linear and gives the
                // single root t = p0Y / (2(p0Y − wp1Y)).
                if (Math.Abs(delta) < 1e-10)
                {
                    double t = 0.5 * p0Y / (p0Y - p1Yw);
                    if (t < 0 || t > 1)
                    {return 0;}
                    else
                    {
                        double xsol = ((1 - t) * (1 - t) * p0X + 2.0 * w * t * (1 - t) * p1X + t * t * p2X) /
                            ((1 - t) * (1 - t)               + 2.0 * w * t * (1 - t)               + t * t);
                        if (xsol > 0)
                            return 1;
                        else
                            return 0;
                    }
                }
                else
                {
                    // A negative discriminant has no real root, and a zero one means the curve
                    // only touches y = 0. Both give 0.
                    if (d < 0)
                    { return 0;}
                    else if(d == 0)
                    { return 0;}
                    else
                    {
                        d = Math.Sqrt(d);
                        double t1 = (d + p0Y - p1Yw) / delta;
                        double t2 = (-d + p0Y - p1Yw) / delta;
                        // With endpoints on opposite sides, one root is taken: t2 if it lies
                        // strictly inside (0, 1), otherwise t1. The flag depends on the sign of
                        // that root's x.
                        if (ORIGIN == 1)
                        {
                            double tau;
                            if (t2 <= 0 || t2 >= 1)
                                tau = t1;
                            else
                                tau = t2;
                            double xsol = ((1 - tau) * (1 - tau) * p0X + 2.0 * w * tau * (1 - tau) * p1X + tau * tau * p2X) /
                                ((1 - tau) * (1 - tau) + 2.0 * w * tau * (1 - tau) + tau * tau);
                            if (xsol > 0)
                                return 1;
                            else
                                return 0;
                        }
                        else
                        {
                            // Otherwise both roots are evaluated. Two crossings on the same side
                            // of the origin (both x > 0 or both x < 0) give 0; crossings on
                            // opposite sides give 1.
                            double xsol1 = ((1 - t1) * (1 - t1) * p0X + 2.0 * w * t1 * (1 - t1) * p1X + t1 * t1 * p2X) /
                                ((1 - t1) * (1 - t1) + 2.0 * w * t1 * (1 - t1) + t1 * t1);
                            double xsol2 = ((1 - t2) * (1 - t2) * p0X + 2.0 * w * t2 * (1 - t2) * p1X + t2 * t2 * p2X) /
                                ((1 - t2) * (1 - t2) + 2.0 * w * t2 * (1 - t2) + t2 * t2);
                            if (Math.Min(xsol1, xsol2) > 0 || Math.Max(xsol1, xsol2) < 0)
                                return 0;
                            else
                                return 1;
                        }
                    }
                }
            }
            else
            {
                // When the triangle count is not 1, the result falls back to whether the chord
                // p0–p2 crosses, and only when ORIGIN is not 0.
                if (ORIGIN != 0 && CheckLine(p0X, p0Y, p2X, p2Y) == 1)
                    return 1;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Same test as CheckLine, but the crossing's x-coordinate is written to tau. tau is
        /// assigned whenever the formula is reached, even when the method returns false because tau
        /// ≤ 0.
        /// </summary>
        public static bool TraceLine(Point p0, Point p1, ref double tau)
        {
            if (p0.Y * p1.Y > 0.0)
                return false;
            else
            {
                if (Math.Max(p0.X, p1.X) < 0.0)
                    return false;
                else
                {
                    if (p0.Y == 0.0)
                    {
                        if(p1.Y >= 0.0)
                            return false;
                    }
                    if (p1.Y == 0.0)
                    {
                        if(p0.Y >= 0.0)
                            return false;
                    }
                    tau = p1.X + (p1.X - p0.X) * p1.Y / (p0.Y - p1.Y);
                    return (tau > 0);
                }
            }
        }

        /// <summary>
        /// Difvar version of TraceLine, with the same early exits and formula worked through
        /// Difvar's operators and comparisons.
        /// </summary>
        public static bool TraceLine(DifPoint p0, DifPoint p1, ref Difvar tau)
        {
            if (p0.Y * p1.Y > 0.0)
                return false;
            else
            {
                if (Difvar.Max(p0.X, p1.X) < 0.0)
                    return false;
                else
                {
                    if (p0.Y == 0.0)
                    {
                        if (p1.Y >= 0.0)
                            return false;
                    }
                    if (p1.Y == 0.0)
                    {
                        if (p0.Y >= 0.0)
                            return false;
                    }
                    tau = p1.X + (p1.X - p0.X) * p1.Y / (p0.Y - p1.Y);
                    return (tau > 0);
                }
            }
        }

        /// <summary>
        /// Finds the curve's crossings of the positive x-axis for t in [0, 1]. It returns how many
        /// were found (0, 1 or 2) and writes their x values to xx and parameters to t from index 0.
        /// With two crossings, both arrays are ordered by increasing x, so each must hold at least
        /// two elements. If no edge of the control triangle crosses, it returns 0 before solving.
        /// </summary>
        public static int TraceBezier(Point p0, Point p1, Point p2, double w, ref double[] xx, ref double[] t)
        {
            bool ORIGIN = false;
            int rval;
            double sol1, sol2, t1, t2, delta;
            double x = 0;
            double x2;

            rval = CheckLine(p0.X, p0.Y, p1.X, p1.Y);
            rval += CheckLine(p1.X, p1.Y, p2.X, p2.Y);
            rval += CheckLine(p0.X, p0.Y, p2.X, p2.Y);
            if (rval == 0)
            { return 0; }
            else
            {
                // Derivation:
                // p0 + (2wp1 - 2p0)t + t^2 (p0 - 2wp1 + p2) = 0
                sol1 = p1.Y * w;
                sol2 = sol1 * sol1 - p0.Y * p2.Y;
                delta = p0.Y - 2.0 * p1.Y * w + p2.Y;
                // Near-zero t² coefficient: the equation is linear, and its root is used only if
                // it lies in [0, 1] and gives x > 0.
                if (Math.Abs(delta) < 1e-10)
                { // We want to avoid t equal 0.
                    if (Math.Abs(p0.Y - p1.Y * w) < 1e-10)
                    { return 0; }
                    t1 = 0.5 * p0.Y / (p0.Y - p1.Y * w); // 0.5 * p0Y/(p0Y - p1Y * w)
                    if (t1 >= 0 && t1 <= 1)
                    {
                        x = ((1 - t1) * (1 - t1) * p0.X + 2.0 * w * t1 * (1 - t1) * p1.X + t1 * t1 * p2.X) /
                            ((1 - t1) * (1 - t1) + 2.0 * w * t1 * (1 - t1) + t1 * t1);
                        if (x > 0)
                        {
                            xx[0] = x;
                            t[0] = t1;
                            return 1;
                        }
                        else
                        { return 0; }
                    }
                    else
                    { return 0; }
                }
                else
                {
                    // A zero discriminant is a double root, which is reported at most once.
                    if (sol2 == 0)
                    {
                        t1 = (p0.Y - p1.Y * w) / delta; // (p0Y - p1Y * w)/t
                        if (t1 >= 0 && t1 <= 1)
                        {
                            x = ((1 - t1) * (1 - t1) * p0.X + 2.0 * w * t1 * (1 - t1) * p1.X + t1 * t1 * p2.X) /
                                ((1 - t1) * (1 - t1) + 2.0 * w * t1 * (1 - t1) + t1 * t1);
                            if (x > 0)
                            {
                                xx[0] = x;
                                t[0] = t1;
                                return 1;
                            }
                            else
                            { return 0; }
                        }
                        else
                        { return 0; }
                    }
                    else
                    {
                        // ORIGIN here records that root t1 is in [0, 1] with x > 0. x keeps t1's
                        // value so the later branches can store or compare it.
                        if (sol2 > 0)
                        {
                            sol2 = Math.Sqrt(sol2);
                            t1 = (sol2 + p0.Y - p1.Y * w) / delta; // (sol2 + p0Y - p1Y * w)/t
                            if (t1 >= 0 && t1 <= 1)
                            {
                                x = ((1 - t1) * (1 - t1) * p0.X + 2.0 * w * t1 * (1 - t1) * p1.X + t1 * t1 * p2.X) /
                                    ((1 - t1) * (1 - t1) + 2.0 * w * t1 * (1 - t1) + t1 * t1);
                                if (x > 0)
                                { ORIGIN = true; }
                            }
                            t2 = (-sol2 + p0.Y - p1.Y * w) / delta; //  (-sol2 + p0Y - p1Y * w)/t 
                            if (t2 >= 0 && t2 <= 1)
                            {
                                x2 = ((1 - t2) * (1 - t2) * p0.X + 2.0 * w * t2 * (1 - t2) * p1.X + t2 * t2 * p2.X) /
                                    ((1 - t2) * (1 - t2) + 2.0 * w * t2 * (1 - t2) + t2 * t2);
                                if (x2 > 0)
                                {
                                    if (ORIGIN)
                                    {
                                        // Ordering by x: e.g. x = 3 and x2 = 1 store xx = {1, 3}
                                        // and t = {t2, t1}.
                                        if (x2 > x)
                                        {
                                            xx[0] = x;
                                            xx[1] = x2;
                                            t[0] = t1;
                                            t[1] = t2;
                                        }
                                        else
                                        {
                                            xx[0] = x2;
                                            xx[1] = x;
                                            t[0] = t2;
                                            t[1] = t1;
                                        }
                                        return 2;
                                    }
                                    else
                                    {
                                        // Only t2 qualified, so it goes to slot 0.
                                        xx[0] = x2;
                                        t[0] = t2;
                                        return 1;
                                    }
                                }
                                else
                                {
                                    if (ORIGIN)
                                    {
                                        xx[0] = x;
                                        t[0] = t1;
                                        return 1;
                                    }
                                    else
                                    { return 0; }
                                }
                            }
                            else
                            {
                                if (ORIGIN)
                                {
                                    xx[0] = x;
                                    t[0] = t1;
                                    return 1;
                                }
                                else
                                { return 0; }
                            }
                        }
                        else
                        { return 0; }
                    }
                }
            }
        }

        /// <summary>
        /// One coordinate of BezierCurve2 at t, using the same weighted Bernstein terms. At t = 0
        /// it returns u0, and at t = 1 it returns u2.
        /// </summary>
        public static double BezierCurve2_Component(double u0, double u1, double u2, double w, double t)
        {
            double result;
            double t3 = t * t;
            double c = 2.0 * t * (1.0 - t) * w;
            double d = (1.0 - t) * (1.0 - t);
            double bottom = d + c + t3;
            result = (d * u0 + c * u1 + t3 * u2) / bottom;
            return result;
        }

        /// <summary>
        /// Returns the point (u, v) and its t-derivative (du, dv) in one pass. The control points
        /// are passed interleaved as (u0, v0, u1, v1, u2, v2), unlike BezierCurve2.
        /// </summary>
        public static void BezierCurve2_Deriv(double u0, double v0, double u1, double v1, double u2, double v2, double w, double t, ref double u, ref double v, ref double du, ref double dv)
        {
            double t2 = t * t;
            double c = 2.0 * t * (1.0 - t) * w;
            double d = (1.0 - t) * (1.0 - t);
            double bottom = d + c + t2;
            double top1 = d * u0 + c * u1 + t2 * u2;
            double top2 = d * v0 + c * v1 + t2 * v2;
            // dtop1 expands −2(1−t)u0 + 2w(1−2t)u1 + 2t·u2 into 2(t(u0 − 2wu1 + u2) − u0 + wu1).
            double dtop1 = 2.0 * (t * (u0 - 2.0 * u1 * w + u2) - u0 + u1 * w);
            double dtop2 = 2.0 * (t * (v0 - 2.0 * v1 * w + v2) - v0 + v1 * w);
            u = top1 / bottom;
            v = top2 / bottom;
            double bsquare = bottom * bottom;
            // Derivative of the denominator, −2(1−t) + 2w(1−2t) + 2t, which factors as
            // 2(1−w)(2t−1). It is 0 when w = 1, leaving du = dtop1.
            double dbottom = 2.0 * (1.0 - w) * (2 * t - 1);
            du = (bottom * dtop1 - top1 * dbottom) / bsquare;
            dv = (bottom * dtop2 - top2 * dbottom) / bsquare;
        }

        /// <summary>
        /// Difvar version of BezierCurve2_Deriv with identical formulas.
        /// </summary>
        public static void BezierCurve2_Deriv(double u0, double v0, double u1, double v1, double u2, double v2, double w, Difvar t, ref Difvar u, ref Difvar v, ref Difvar du, ref Difvar dv)
        {
            Difvar t2 = t * t;
            Difvar c = 2.0 * t * (1.0 - t) * w;
            Difvar d = (1.0 - t) * (1.0 - t);
            Difvar bottom = d + c + t2;
            Difvar top1 = d * u0 + c * u1 + t2 * u2;
            Difvar top2 = d * v0 + c * v1 + t2 * v2;
            Difvar dtop1 = 2.0 * (t * (u0 - 2.0 * u1 * w + u2) - u0 + u1 * w);
            Difvar dtop2 = 2.0 * (t * (v0 - 2.0 * v1 * w + v2) - v0 + v1 * w);
            u = top1 / bottom;
            v = top2 / bottom;
            Difvar bsquare = bottom * bottom;
            Difvar dbottom = 2.0 * (1.0 - w) * (2 * t - 1);
            du = (bottom * dtop1 - top1 * dbottom) / bsquare;
            dv = (bottom * dtop2 - top2 * dbottom) / bsquare;
        }

        /// <summary>
        /// Finds the points where the curve's u-coordinate equals x and stores their v-coordinates
        /// in zsol. nsol counts the stored values, and zsol needs room for two.
        /// </summary>
        public static void BezierExplicit2(double u0, double v0, double u1, double v1, double u2, double v2, double w, double x, ref int nsol, ref double[] zsol)
        {
            // Coefficients of (1−t)²(u0 − x) + 2wt(1−t)(u1 − x) + t²(u2 − x) = 0, i.e. numerator
            // minus x times denominator, expanded in powers of t.
            double a = u0 - 2.0 * u1 * w + u2 + 2.0 * w * x - 2.0 * x;
            double b = 2.0 * (-u0 + u1 * w - w * x + x);
            double c = u0 - x;
            double t, t2, c2, bottom;
            int found = 0;
            double[] sol = new double[2];
            int[] nextto = new int[2];
            PolynomialSolver.SolveQuadratic(a, b, c, ref found, ref sol, ref nextto, false);
            // nsol is reset here, so only roots with t in [0, 1] are counted. Each one is turned
            // into a v value with the same weighted formula.
            nsol = 0;
            for (int i = 0; i < found; ++i)
            {
                if (0 <= sol[i] && sol[i] <= 1)
                {
                    t = sol[i];
                    t2 = t * t;
                    c2 = 2.0 * t * (1.0 - t) * w;
                    bottom = (1.0 - t) * (1.0 - t) + c2 + t2;
                    zsol[nsol] = ((1.0 - t) * (1.0 - t) * v0 + c2 * v1 + t2 * v2) / bottom;
                    ++nsol;
                }
            }
        }

        /// <summary>
        /// Solves the same u(t) = x quadratic as BezierExplicit2 but passes the solver's roots and
        /// their count straight out, without restricting them to [0, 1].
        /// </summary>
        public static void BezierRoot2(double u0, double u1, double u2, double w, double x, ref int nsol, ref double[] sol)
        {
            double a = u0 - 2.0 * u1 * w + u2 + 2.0 * w * x - 2.0 * x;
            double b = 2.0 * (-u0 + u1 * w - w * x + x);
            double c = u0 - x;
            int[] nextto = new int[2];
            PolynomialSolver.SolveQuadratic(a, b, c, ref nsol, ref sol, ref nextto, false);
        }
    }
}
