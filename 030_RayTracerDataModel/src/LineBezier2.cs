/*
 * Provides 2D geometry for contours made of straight segments and rational quadratic Bezier arcs:
 * point and derivative evaluation, even-odd inside tests, and lists of ray-contour crossings. The
 * inside tests move the query point to the origin and count crossings of the positive x-axis with
 * CheckLine and CheckBezier. The ray methods rotate the contour into a frame where the ray starts
 * at the origin and runs along +x. The ...X methods then collect crossings through TraceLine and
 * TraceBezier, keeping them sorted by ascending x in arrays the caller supplies, and the wrappers
 * turn those x values into distances. Curved contours use a per-point weights array that the
 * inside test and the intersection routine read the same way.
 */
using System;
using System.Linq;

namespace RayTracerDataModel
{
    public class LineBezier2
    {
        /// <summary>
        /// Linear interpolation: t = 0 gives (u0, v0) and t = 1 gives (u1, v1); values outside [0,
        /// 1] extrapolate along the same line, and the result comes back through the ref
        /// parameters.
        /// </summary>
        public static void Line(double u0, double u1, double v0, double v1, double t, ref double u, ref double v)
        {
            u = u0 + t * (u1 - u0);
            v = v0 + t * (v1 - v0);
        }

        /// <summary>
        /// Evaluates a rational quadratic Bezier with end points (u0, v0), (u2, v2) and control
        /// point (u1, v1) weighted by w, as the Bernstein-weighted sum divided by the sum of the
        /// weights d.
        /// </summary>
        public static void BezierCurve2(double u0, double u1, double u2, double v0, double v1, double v2, double w, double t, ref double u, ref double v)
        {
            // a, b and c weight the end, control and start point; with w = 1 they add up to 1, so
            // d = 1 and this is the ordinary quadratic Bezier. Example t = 0.5, w = 1: c = 0.25, b
            // = 0.5, a = 0.25, so u = 0.25 u0 + 0.5 u1 + 0.25 u2.
            double a = t * t, b = 2 * t * (1 - t) * w, c = (1 - t) * (1 - t);
            double d = c + b + a;

            u = (c * u0 + b * u1 + a * u2) / d;
            v = (c * v0 + b * v1 + a * v2) / d;
        }

        /// <summary>
        /// The derivative of Line with respect to t is the constant difference vector, so t is not
        /// used.
        /// </summary>
        public static void LineGradient(double u0, double u1, double v0, double v1, double t, ref double du, ref double dv)
        {
            du = u1 - u0;
            dv = v1 - v0;
        }

        /// <summary>
        /// Derivative of BezierCurve2 with respect to t by the quotient rule, (N' d - N d') / d
        /// squared, where N is the weighted numerator sum.
        /// </summary>
        public static void BezierCurve2Gradient(double u0, double u1, double u2, double v0, double v1, double v2, double w, double t, ref double du, ref double dv)
        {
            double a = t * t, b = 2 * t * (1 - t) * w, c = (1 - t) * (1 - t);
            double d = c + b + a;

            // e, f and g are the t-derivatives of a, b and c, and i is the derivative of d; for w
            // = 1, i = -2 + 2t + 2 - 4t + 2t = 0 because d is constant.
            double e = 2 * t;
            double f = 2 * w * (1 - 2 * t);
            double g = -2 * (1 - t);
            double i = g + f + e;

            du = ((g * u0 + f * u1 + e * u2) * d - (c * u0 + b * u1 + a * u2) * i) / (d * d);
            dv = ((g * v0 + f * v1 + e * v2) * d - (c * v0 + b * v1 + a * v2) * i) / (d * d);

        }

        /// <summary>
        /// Even-odd test: p is inside when the ray from p towards +x crosses the closed polygon an
        /// odd number of times. Each edge is shifted so that p sits at the origin before CheckLine
        /// counts it. numberOfPoints must be at least 1 and no larger than poly.Length.
        /// </summary>
        public static bool IsInsidePolygon(Point2d[] poly, int numberOfPoints, Point2d p)
        {
            int t = 0;
            // Starting from the last vertex makes the first pass handle the closing edge from the
            // last vertex back to the first.
            Point2d p0 = poly[numberOfPoints - 1];
            for (int i = 0; i < numberOfPoints; i++)
            {
                Point2d p1 = poly[i];

                t += CheckLine(p0.X - p.X, p0.Y - p.Y, p1.X - p.X, p1.Y - p.Y);

                p0 = p1;
            }

            return t % 2 == 1;
        }

        /// <summary>
        /// Even-odd test for a contour stored as points plus weights: weights[i] == 1 starts a
        /// straight segment from point i to the next point, and weights[i] == 2 starts a curve with
        /// control point i + 1 and end point i + 2, whose Bezier weight is weights[i + 1]; indices
        /// wrap to 0. Returns false with errorflag 1 for any other weight at a segment start, or
        /// errorflag 2 when a curve would start at the last point; otherwise errorflag is 0.
        /// </summary>
        public static bool IsInsideBezierCurve(Point2d[] bezierpoints, double[] weights, int numberOfPoints, Point2d p, ref int errorflag)
        {
            int t = 0;
            errorflag = 0;

            int i = 0, j = 1;
            while (i < numberOfPoints)
            {
                if (weights[i] == 1.0)
                {
                    if (i == numberOfPoints - 1)
                        j = 0;
                    else
                        j = i + 1;

                    Point2d p0 = bezierpoints[i], p1 = bezierpoints[j];
                    t = t + CheckLine(p0.X - p.X, p0.Y - p.Y, p1.X - p.X, p1.Y - p.Y);
                    i++;
                }
                else if (weights[i] == 2.0)
                {
                    if (i == numberOfPoints - 1)
                    {
                        errorflag = 2;
                        return false;
                    }
                    else if (i == numberOfPoints - 2)
                        j = 0;
                    else
                        j = i + 2;

                    Point2d p0 = bezierpoints[i], p1 = bezierpoints[i + 1], p2 = bezierpoints[j];
                    t = t + CheckBezier(p0.X - p.X, p0.Y - p.Y, p1.X - p.X, p1.Y - p.Y, p2.X - p.X, p2.Y - p.Y, weights[i + 1]);
                    // The control point is consumed here, so weights[i + 1] is read only as a
                    // curve weight and never as a segment type.
                    i += 2;
                }
                else
                {
                    errorflag = 1;
                    return false;
                }
            }

            return t % 2 == 1;
        }
        /// <summary>
        /// Like RayIntersectsPolygon, but if any rotated vertex has x below 1e-10, all of them are
        /// first shifted along the ray axis until the smallest x is 1. Crossings behind ps are then
        /// reported as well, and the returned tau values include that shift.
        /// </summary>
        public static int DirIntersectsPolygon(Point2d[] poly, int numberOfPoints, Point2d ps, Point2d dir, ref double[] tau, ref double[] tcurve, ref int[] noPoly)
        {
            Point2d[] p_t = new Point2d[numberOfPoints];
            int i;
            for (i = 0; i < numberOfPoints; i++)
            {
                // Rotates and scales each vertex into a frame with ps at the origin and dir along
                // +x: x is the dot product with dir and y the dot product with dir turned by 90
                // degrees, so both are multiplied by the length of dir.
                p_t[i] = new Point2d(dir.X * (poly[i].X - ps.X) + dir.Y * (poly[i].Y - ps.Y), -dir.Y * (poly[i].X - ps.X) + dir.X * (poly[i].Y - ps.Y));
            }

            double minX = double.PositiveInfinity;
            for (i = 0; i < numberOfPoints; i++)
            {
                minX = (p_t[i].X < minX) ? p_t[i].X : minX;
            }
            // Example: minX = -3 adds 4 to every x, which moves the smallest x to 1.
            if (minX < (double)1e-10)
                for (i = 0; i < numberOfPoints; i++)
                    p_t[i].X += 1.0 - minX;


            int inter = RayIntersectsPolygonX(p_t, numberOfPoints, ref tau, ref tcurve, ref noPoly);

            for (int j = 0; j < inter; j++)
            {
                // A point ps + s * dir has x = s times |dir| squared in the rotated frame, so
                // dividing by |dir| gives the distance s |dir| from the origin of that frame.
                // Example: dir = (2, 0) and a crossing at (6, 0) with ps at the origin give x = 12
                // and tau = 6.
                tau[j] /= Math.Sqrt(Point2d.Dot(dir, dir));
            }

            return inter;
        }

        /// <summary>
        /// Returns the number of crossings, strictly ahead of ps, of the ray from ps along dir with
        /// the closed polygon. tau receives their distances from ps in ascending order, tcurve the
        /// fraction along each crossed edge and noPoly the index of that edge's start vertex. The
        /// three arrays need room for every crossing.
        /// </summary>
        public static int RayIntersectsPolygon(Point2d[] poly, int numberOfPoints, Point2d ps, Point2d dir, ref double[] tau, ref double[] tcurve, ref int[] noPoly)
        {
            Point2d[] p_t = new Point2d[numberOfPoints];
            int i;
            for (i = 0; i < numberOfPoints; i++)
            {
                p_t[i] = new Point2d(dir.X * (poly[i].X - ps.X) + dir.Y * (poly[i].Y - ps.Y), -dir.Y * (poly[i].X - ps.X) + dir.X * (poly[i].Y - ps.Y));
            }

            int inter = RayIntersectsPolygonX(p_t, numberOfPoints, ref tau, ref tcurve, ref noPoly);

            for (int j = 0; j < inter; j++)
            {
                tau[j] /= Math.Sqrt(Point2d.Dot(dir, dir));
            }
            return inter;
        }

        /// <summary>
        /// Collects the crossings of the positive x-axis by the closed polygon and keeps x
        /// ascending by insertion: each new crossing goes before the first stored value that is
        /// larger, so equal values keep the order in which they were found.
        /// </summary>
        public static int RayIntersectsPolygonX(Point2d[] poly, int numberOfPoints, ref double[] x, ref double[] tcurve, ref int[] noPoly)
        {
            double xx = 0.0;
            int i, inter = 0, j;
            Point2d p0 = poly[numberOfPoints - 1];
            for (i = 0; i < numberOfPoints; i++)
            {
                Point2d p1 = poly[i];
                // TraceLine writes xx only when it reports a crossing at x > 0. It uses
                // CheckLine's half-open vertex rule, so a vertex on the axis adds one crossing
                // where the contour passes through it and zero or two where it only touches.
                if (TraceLine(p0, p1, ref xx))
                {
                    bool skip = false;
                    for (j = 0; j < inter; j++)
                    {
                        if (xx < x[j] && !skip)
                        {
                            // Moves entries j..inter-1 up one slot to free slot j; the arrays
                            // therefore need room for index inter.
                            for (int m = inter; m > j; m--)
                            {
                                x[m] = x[m - 1];
                                tcurve[m] = tcurve[m - 1];
                                noPoly[m] = noPoly[m - 1];
                            }
                            x[j] = xx;
                            // Fraction along the edge from p0 to p1 where y becomes 0; the
                            // rotation scales both y values equally, so the ratio matches the
                            // original frame. Example: p0.Y = -1, p1.Y = 3 gives 0.25.
                            tcurve[j] = p0.Y / (p0.Y - p1.Y);
                            // The edge ends at vertex i and starts at i - 1, or at the last vertex
                            // for the closing edge handled when i is 0.
                            if (i == 0)
                                noPoly[j] = numberOfPoints - 1;
                            else
                                noPoly[j] = i - 1;
                            skip = true;
                            break;
                        }
                    }
                    if (!skip)
                    {
                        x[inter] = xx;
                        tcurve[inter] = p0.Y / (p0.Y - p1.Y);
                        if (i == 0)
                            noPoly[inter] = numberOfPoints - 1;
                        else
                            noPoly[inter] = i - 1;
                        skip = true;
                    }

                    inter++;
                }

                p0 = p1;
            }

            return inter;
        }

        /// <summary>
        /// Bezier counterpart of DirIntersectsPolygon: the same shift of the rotated points to a
        /// smallest x of 1 when any x is below 1e-10, so crossings behind ps are found too and tau
        /// includes the shift.
        /// </summary>
        public static int DirIntersectsBezierCurve(Point2d[] bezierpoints, double[] weights, int numberOfPoints, Point2d ps, Point2d dir, ref double[] tau, ref double[] tcurve, ref int[] noBezier, ref int errorflag)
        {
            Point2d[] p_t = new Point2d[numberOfPoints];
            int i;
            for (i = 0; i < numberOfPoints; i++)
            {
                p_t[i] = new Point2d(dir.X * (bezierpoints[i].X - ps.X) + dir.Y * (bezierpoints[i].Y - ps.Y), -dir.Y * (bezierpoints[i].X - ps.X) + dir.X * (bezierpoints[i].Y - ps.Y));
            }

            double minX = double.PositiveInfinity;
            for (i = 0; i < numberOfPoints; i++)
            {
                minX = (p_t[i].X < minX) ? p_t[i].X : minX;
            }
            if (minX < (double)1e-10)
                for (i = 0; i < numberOfPoints; i++)
                    p_t[i].X += 1.0 - minX;

            int inter = RayIntersectsBezierCurveX(p_t, weights, numberOfPoints, ref tau, ref tcurve, ref noBezier, ref errorflag);

            for (int j = 0; j < inter; j++)
            {
                tau[j] /= Math.Sqrt(Point2d.Dot(dir, dir));
            }

            return inter;
        }

        /// <summary>
        /// Returns the number of crossings of the ray from ps along dir with the point-and-weight
        /// contour, read as in IsInsideBezierCurve. tau holds ascending distances from ps, tcurve
        /// the line fraction or Bezier parameter of each crossing, and noBezier the index of the
        /// segment's first point. On a bad weight layout it returns 0 and sets errorflag as
        /// IsInsideBezierCurve does.
        /// </summary>
        public static int RayIntersectsBezierCurve(Point2d[] bezierpoints, double[] weights, int numberOfPoints, Point2d ps, Point2d dir, ref double[] tau, ref double[] tcurve, ref int[] noBezier, ref int errorflag)
        {
            Point2d[] p_t = new Point2d[numberOfPoints];
            int i;
            for (i = 0; i < numberOfPoints; i++)
            {
                p_t[i] = new Point2d(dir.X * (bezierpoints[i].X - ps.X) + dir.Y * (bezierpoints[i].Y - ps.Y), -dir.Y * (bezierpoints[i].X - ps.X) + dir.X * (bezierpoints[i].Y - ps.Y));
            }

            int inter = RayIntersectsBezierCurveX(p_t, weights, numberOfPoints, ref tau, ref tcurve, ref noBezier, ref errorflag);

            for (int j = 0; j < inter; j++)
            {
                tau[j] /= Math.Sqrt(Point2d.Dot(dir, dir));
            }

            return inter;
        }

        /// <summary>
        /// Walks the segments as IsInsideBezierCurve does and inserts each crossing of the positive
        /// x-axis into x, tcurve and noBezier in ascending x. errorflag is written only on failure,
        /// so on success its incoming value is kept; on failure the arrays may already hold some
        /// crossings.
        /// </summary>
        public static int RayIntersectsBezierCurveX(Point2d[] bezierpoints, double[] weights, int numberOfPoints, ref double[] x, ref double[] tcurve, ref int[] noBezier, ref int errorflag)
        {
            double xx = 0.0;
            int i = 0, inter = 0;
            int nP1;

            double[] xxs = new double[2];
            double[] ts = new double[2];
            for (int j = 0; j < 2; j++)
            {
                xxs[j] = 0.0;
                ts[j] = 0.0;
            }
            while (i < numberOfPoints)
            {
                if (weights[i] == 1.0)
                {
                    if (i == numberOfPoints - 1)
                        nP1 = 0;
                    else
                        nP1 = i + 1;

                    Point2d p0 = bezierpoints[i], p1 = bezierpoints[nP1];
                    if (TraceLine(p0, p1, ref xx))
                    {
                        bool skip = false;
                        for (int k = 0; k < inter; k++)
                        {
                            if (xx < x[k] && !skip)
                            {
                                for (int m = inter; m > k; m--)
                                {
                                    x[m] = x[m - 1];
                                    tcurve[m] = tcurve[m - 1];
                                    noBezier[m] = noBezier[m - 1];
                                }
                                x[k] = xx;
                                tcurve[k] = p0.Y / (p0.Y - p1.Y);
                                // Unlike the polygon version, the segment is recorded by its own
                                // first point i, because here each segment runs forward from i.
                                noBezier[k] = i;
                                skip = true;
                                break;
                            }
                        }
                        if (!skip)
                        {
                            x[inter] = xx;
                            tcurve[inter] = p0.Y / (p0.Y - p1.Y);
                            noBezier[inter] = i;
                            skip = true;
                        }

                        inter++;
                    }

                    i++;
                }
                else if (weights[i] == 2.0)
                {
                    if (i == numberOfPoints - 1)
                    {
                        errorflag = 2;
                        return 0;
                    }
                    else if (i == numberOfPoints - 2)
                        nP1 = 0;
                    else
                        nP1 = i + 2;

                    Point2d p0 = bezierpoints[i], p1 = bezierpoints[i + 1], p2 = bezierpoints[nP1];

                    // TraceBezier returns how many of its hits lie at x > 0 and writes them to xxs
                    // and ts, with xxs[0] no larger than xxs[1] when there are two.
                    int flag = TraceBezier(p0, p1, p2, weights[i + 1], ref xxs, ref ts);
                    if (flag == 1)
                    {
                        bool skip = false;
                        for (int k = 0; k < inter; k++)
                        {
                            if (xxs[0] < x[k] && !skip)
                            {
                                for (int m = inter; m > k; m--)
                                {
                                    x[m] = x[m - 1];
                                    tcurve[m] = tcurve[m - 1];
                                    noBezier[m] = noBezier[m - 1];
                                }
                                x[k] = xxs[0];
                                tcurve[k] = ts[0];
                                noBezier[k] = i;
                                skip = true;
                                break;
                            }
                        }
                        if (!skip)
                        {
                            x[inter] = xxs[0];
                            tcurve[inter] = ts[0];
                            noBezier[inter] = i;
                            skip = true;
                        }

                        inter++;
                    }
                    else if (flag == 2)
                    {
                        // Both hits are inserted together, xxs[0] before xxs[1]: k is the first
                        // stored x larger than xxs[0], and l the first from k on that is larger
                        // than xxs[1].
                        bool skip = false, skip2 = false;
                        for (int k = 0; k < inter; k++)
                        {
                            if (xxs[0] < x[k] && !skip)
                            {
                                for (int l = k; l < inter; l++)
                                {
                                    if (xxs[1] < x[l] && !skip2)
                                    {
                                        // Entries from l upward move two slots so xxs[1] can go to
                                        // l + 1; the next loop moves entries k..l-1 one slot to
                                        // free k for xxs[0]. Example: x = [1, 3, 5], xxs = [2, 4]
                                        // gives k = 1, l = 2 and [1, 2, 3, 4, 5].
                                        for (int m = inter - 1; m >= l; m--)
                                        {
                                            x[m + 2] = x[m];
                                            tcurve[m + 2] = tcurve[m];
                                            noBezier[m + 2] = noBezier[m];
                                        }
                                        x[l + 1] = xxs[1];
                                        tcurve[l + 1] = ts[1];
                                        noBezier[l + 1] = i;
                                        skip2 = true;

                                        for (int m = l - 1; m >= k; m--)
                                        {
                                            x[m + 1] = x[m];
                                            tcurve[m + 1] = tcurve[m];
                                            noBezier[m + 1] = noBezier[m];
                                        }
                                        x[k] = xxs[0];
                                        tcurve[k] = ts[0];
                                        noBezier[k] = i;
                                        skip = true;
                                        break;
                                    }
                                }
                                // No stored x from k on exceeds xxs[1], so entries k..inter-1 move
                                // one slot, xxs[0] goes to k and xxs[1] to the new end at inter +
                                // 1.
                                if (!skip2)
                                {
                                    for (int m = inter - 1; m >= k; m--)
                                    {
                                        x[m + 1] = x[m];
                                        tcurve[m + 1] = tcurve[m];
                                        noBezier[m + 1] = noBezier[m];
                                    }
                                    x[k] = xxs[0];
                                    tcurve[k] = ts[0];
                                    noBezier[k] = i;
                                    skip = true;

                                    x[inter + 1] = xxs[1];
                                    tcurve[inter + 1] = ts[1];
                                    noBezier[inter + 1] = i;
                                    skip2 = true;
                                    break;
                                }
                            }
                        }
                        // No stored x exceeds xxs[0], so both hits are appended; the arrays need
                        // room for index inter + 1.
                        if (!skip)
                        {
                            x[inter] = xxs[0];
                            x[inter + 1] = xxs[1];
                            tcurve[inter] = ts[0];
                            tcurve[inter + 1] = ts[1];
                            noBezier[inter] = i;
                            noBezier[inter + 1] = i;
                            skip = true;
                            skip2 = true;
                        }

                        inter += 2;
                    }

                    i += 2;
                }
                else
                {
                    errorflag = 1;
                    return 0;
                }
            }

            return inter;
        }

        /// <summary>
        /// Returns 1 when segment p0-p1, given relative to the origin, crosses the positive x-axis,
        /// else 0. Half-open rule: an end point on the axis counts only when the other end is below
        /// it, so a contour passing through an axis vertex adds one crossing and one that touches
        /// it adds zero or two.
        /// </summary>
        internal static int CheckLine(double p0X, double p0Y, double p1X, double p1Y)
        {
            if (p0Y * p1Y > 0)
            {
                return 0;
            }
            if (Math.Max(p0X, p1X) < 0)
            {
                return 0;
            }
            if (p0Y == 0 && p1Y >= 0)
            {
                return 0;
            }
            if (p1Y == 0 && p0Y >= 0)
            {
                return 0;
            }
            // x where the segment meets y = 0. The denominator cannot be zero here, since equal y
            // values of opposite or zero sign would both be 0, which returned above. Example: p0 =
            // (1, -1), p1 = (1, 1) gives 1 + 0 = 1 > 0, so 1.
            if (p1X + (p1X - p0X) * p1Y / (p0Y - p1Y) > 0)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Returns the parity (0 or 1) of the crossings of the positive x-axis by the rational
        /// quadratic Bezier p0, p1, p2 with control weight w, all given relative to the origin.
        /// </summary>
        internal static int CheckBezier(double p0X, double p0Y, double p1X, double p1Y, double p2X, double p2Y, double w)
        {
            int bez;
            // bez sorts the end points: 1 when they lie on opposite sides, or one is on the axis
            // and the other above; 2 when one is on the axis and the other below or also on it; 0
            // when both are on one side but the control point is on the other side or on the axis.
            if (p0Y * p2Y < 0)
            {
                bez = 1;
            }
            else if (p0Y == 0)
            {
                if (p2Y > 0)
                {
                    bez = 1;
                }
                else
                {
                    bez = 2;
                }
            }
            else if (p2Y == 0)
            {
                if (p0Y > 0)
                {
                    bez = 1;
                }
                else
                {
                    bez = 2;
                }
            }
            else if (p0Y * p1Y <= 0)
            {
                bez = 0;
            }
            else
            {
                // All three points lie strictly on one side of the axis, so no crossing is
                // counted.
                return 0;
            }

            // Counts the edges of the control triangle that cross the positive x-axis; a count of
            // exactly 1 places the origin inside that triangle, where the curve has to be solved
            // exactly.
            int t = CheckLine(p0X, p0Y, p1X, p1Y);
            t += CheckLine(p1X, p1Y, p2X, p2Y);
            t += CheckLine(p0X, p0Y, p2X, p2Y);
            if (t == 1)
            {
                // Multiplying out the Bernstein terms turns y(t) = 0 into nn t^2 - 2(p0Y - p1Yi) t
                // + p0Y = 0, whose discriminant reduces to r = p1Yi^2 - p0Y p2Y; the roots are
                // (p0Y - p1Yi ± sqrt r) / nn.
                double p1Yi = p1Y * w;
                double r = p1Yi * p1Yi - p0Y * p2Y;
                double nn = p0Y - 2 * p1Yi + p2Y;
                double xx, xx1, xx2, tb;
                // With nn near zero the equation is linear and its single root is p0Y / (2 (p0Y -
                // p1Yi)); a root outside [0, 1] lies off the curve.
                if (Math.Abs(nn) < 1e-10)
                {
                    tb = 0.5 * p0Y / (p0Y - p1Yi);
                    if (tb < 0 || tb > 1)
                    {
                        return 0;
                    }
                    xx = ((1 - tb) * (1 - tb) * p0X + 2.0 * w * tb * (1 - tb) * p1X + tb * tb * p2X) / ((1 - tb) * (1 - tb) + 2.0 * w * tb * (1 - tb) + tb * tb);
                    if (xx > 0)
                    {
                        return 1;
                    }
                    return 0;
                }
                else
                {
                    if (r < 0)
                    {
                        // gibt keine schneidenden Strahlen (auch keine Tangenten)
                        return 0;
                    }
                    // A double root means the axis only touches the curve, which counts as no
                    // crossing.
                    if (r == 0)
                    {
                        return 0;
                    }
                    r = Math.Sqrt(r);
                    double t1 = (r + p0Y - p1Yi) / nn;
                    double t2 = (-r + p0Y - p1Yi) / nn;
                    // With bez == 1 exactly one root is used: t2 when it lies strictly inside (0,
                    // 1), otherwise t1.
                    if (bez == 1)
                    {
                        if (t2 <= 0 || t2 >= 1)
                            tb = t1;
                        else
                            tb = t2;

                        xx = ((1 - tb) * (1 - tb) * p0X + 2.0 * w * tb * (1 - tb) * p1X + tb * tb * p2X) / ((1 - tb) * (1 - tb) + 2.0 * w * tb * (1 - tb) + tb * tb);
                        if (xx > 0)
                        {
                            return 1;
                        }
                        return 0;
                    }

                    xx1 = ((1 - t1) * (1 - t1) * p0X + 2.0 * w * t1 * (1 - t1) * p1X + t1 * t1 * p2X) / ((1 - t1) * (1 - t1) + 2.0 * w * t1 * (1 - t1) + t1 * t1);
                    xx2 = ((1 - t2) * (1 - t2) * p0X + 2.0 * w * t2 * (1 - t2) * p1X + t2 * t2 * p2X) / ((1 - t2) * (1 - t2) + 2.0 * w * t2 * (1 - t2) + t2 * t2);

                    // For bez 0 or 2 both roots are evaluated; the parity is 1 only when one point
                    // lies at x > 0 and the other at x < 0.
                    if (Math.Min(xx1, xx2) > 0 || Math.Max(xx1, xx2) < 0)
                    {
                        return 0;
                    }
                    return 1;
                }
            }
            else if (bez > 0)
            {
                // Strahl fängt in der Bezierkurve an
                if (CheckLine(p0X, p0Y, p2X, p2Y) == 1)
                {
                    return 1;
                }
                return 0;
            }
            // bez == 0 with the origin outside the triangle: no crossing is counted.
            return 0;
        }

        /// <summary>
        /// Runs the same tests as CheckLine but also returns the crossing x through xx; xx is left
        /// unchanged when an early test fails, and a crossing at x &lt;= 0 gives false.
        /// </summary>
        private static bool TraceLine(Point2d p0, Point2d p1, ref double xx)
        {
            if (p0.Y * p1.Y > 0)
            {
                return false;
            }
            if (Math.Max(p0.X, p1.X) < 0)
            {
                return false;
            }
            if (p0.Y == 0 && p1.Y >= 0)
            {
                return false;
            }
            if (p1.Y == 0 && p0.Y >= 0)
            {
                return false;
            }
            xx = p1.X + (p1.X - p0.X) * p1.Y / (p0.Y - p1.Y);
            return xx > 0;
        }

        /// <summary>
        /// Finds where the rational quadratic Bezier crosses the positive x-axis and returns how
        /// many hits (0, 1 or 2) it wrote to xx and t, with curve parameters in [0, 1] and two hits
        /// ordered by x. It skips the root solving when no edge of the control triangle crosses the
        /// positive axis. xx and t need length 2.
        /// </summary>
        private static int TraceBezier(Point2d p0, Point2d p1, Point2d p2, double w, ref double[] xx, ref double[] t)
        {
            bool oneInter = false;
            int bez, flag;
            double p1Yi, r, nn, xxx, t1, t2, xx1 = 0.0, xx2;

            flag = CheckLine(p0.X, p0.Y, p1.X, p1.Y);
            flag += CheckLine(p1.X, p1.Y, p2.X, p2.Y);
            flag += CheckLine(p0.X, p0.Y, p2.X, p2.Y);
            if (flag == 0)
                return 0;

            p1Yi = p1.Y * w;
            r = p1Yi * p1Yi - p0.Y * p2.Y;
            nn = p0.Y - 2 * p1Yi + p2.Y;
            if (Math.Abs(nn) < 1e-10)
            {
                // When the linear coefficient is also near zero there is no usable root, so
                // nothing is reported.
                if (Math.Abs(p0.Y - p1Yi) < 1e-10)
                    return 0;

                t2 = 0.5 * p0.Y / (p0.Y - p1Yi);
                if (t2 >= 0 && t2 <= 1)
                {
                    xxx = ((1 - t2) * (1 - t2) * p0.X + 2 * w * t2 * (1 - t2) * p1.X + t2 * t2 * p2.X) / ((1 - t2) * (1 - t2) + 2 * w * t2 * (1 - t2) + t2 * t2);
                    if (xxx > 0)
                    {
                        t[0] = t2;
                        xx[0] = xxx;
                        return 1;
                    }
                    return 0;
                }
                else return 0;
            }
            else
            {
                // Unlike CheckBezier, a double root (a tangent) is reported here as one hit.
                if (r == 0)
                {
                    t2 = (p0.Y - p1Yi) / nn;
                    if (t2 >= 0 && t2 <= 1)
                    {
                        xxx = ((1 - t2) * (1 - t2) * p0.X + 2 * w * t2 * (1 - t2) * p1.X + t2 * t2 * p2.X) / ((1 - t2) * (1 - t2) + 2 * w * t2 * (1 - t2) + t2 * t2);
                        if (xxx > 0)
                        {
                            xx[0] = xxx;
                            t[0] = t2;
                            return 1;
                        }
                        return 0;
                    }
                    else return 0;
                }
                else if (r > 0)
                {
                    r = Math.Sqrt(r);
                    t1 = (r + p0.Y - p1Yi) / nn;
                    if (t1 >= 0 && t1 <= 1)
                    {
                        xx1 = ((1 - t1) * (1 - t1) * p0.X + 2 * w * t1 * (1 - t1) * p1.X + t1 * t1 * p2.X) / ((1 - t1) * (1 - t1) + 2 * w * t1 * (1 - t1) + t1 * t1);
                        if (xx1 > 0)
                            oneInter = true;
                    }

                    // Each root is kept only if it lies in [0, 1] and its point has x > 0; when
                    // both are kept they are written in ascending x.
                    t2 = (-r + p0.Y - p1Yi) / nn;
                    if (t2 >= 0 && t2 <= 1)
                    {
                        xx2 = ((1 - t2) * (1 - t2) * p0.X + 2 * w * t2 * (1 - t2) * p1.X + t2 * t2 * p2.X) / ((1 - t2) * (1 - t2) + 2 * w * t2 * (1 - t2) + t2 * t2);
                        if (xx2 > 0)
                        {
                            if (oneInter)
                            {
                                if (xx2 > xx1)
                                {
                                    xx[0] = xx1;
                                    xx[1] = xx2;
                                    t[0] = t1;
                                    t[1] = t2;
                                    return 2;
                                }
                                else
                                {
                                    xx[0] = xx2;
                                    xx[1] = xx1;
                                    t[0] = t2;
                                    t[1] = t1;
                                    return 2;
                                }
                            }
                            xx[0] = xx2;
                            t[0] = t2;
                            return 1;
                        }
                        else if (oneInter == true)
                        {
                            xx[0] = xx1;
                            t[0] = t1;
                            return 1;
                        }
                        return 0;
                    }
                    else if (oneInter == true)
                    {
                        xx[0] = xx1;
                        t[0] = t1;
                        return 1;
                    }
                    return 0;
                }
                else return 0;
            }
        }
    }
}
