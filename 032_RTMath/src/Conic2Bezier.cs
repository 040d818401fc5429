using System;

namespace RTMath
{
    /// <summary>
    /// This class can be used to generate Bezier curve conic section approximations
    /// </summary>
    public static class Conic2Bezier
    {
        /// <summary>
        /// Generates a Bezier curve representation of the Arc of a unit circle defined by
        /// x0 and x1 where;
        /// x0 = cos(phi0)
        /// x1 = cos(phi1)
        /// 
        /// xb and yb and w are arguments
        /// </summary>
        /// <param name="x0"></param>
        /// <param name="x1"></param>
        /// <param name="xb"></param>
        /// <param name="yb"></param>
        /// <param name="w"></param>
        public static void Circle2Bezier(double x0, double x1, ref double xb, ref double yb, ref double w)
        {
            // The inputs are cosines of the arc ends on the unit circle with sines taken as
            // nonnegative, so both ends lie in the upper half. xb and yb are where the tangents at
            // the two ends meet.
            double sqrt1 = Math.Sqrt((1.0 - x0) * (1.0 + x0)), sqrt2 = Math.Sqrt((1.0 - x1) * (1.0 + x1)),
                xc, yc1;
            // The denominator is sin(phi0 - phi1), which is zero when x0 equals x1, so a
            // zero-length arc divides by zero.
            xb = (sqrt2 - sqrt1) / (x0 * sqrt2 - x1 * sqrt1);
            yb = (x0 - x1) / (x0 * sqrt2 - x1 * sqrt1);

            xc = 0.5 * (x0 + x1);
            yc1 = 0.5 * (sqrt1 + sqrt2);
            double xc_b = xb - xc, yc_b = yb - yc1, 
                d2 = xc_b * xc_b + yc_b * yc_b, abd = 2 * (xc_b * xc + yc_b * yc1) / d2,
                cond1 = (xc * xc + yc1 * yc1 - 1.0) / d2;

            double sol1;
            
            // Finds s so that the point on the line from the chord midpoint toward (xb, yb) lies
            // on the unit circle. w = s/(1-s) is the weight that puts the curve's midpoint there.
            // For a quarter circle (x0 = 0, x1 = 1), xb = yb = 1 and w = sqrt(2)/2.
            sol1 = 0.5 * (- abd + Math.Sqrt(abd*abd - 4*cond1));
            w = sol1 / (1.0 - sol1);
        }

        /// <summary>
        /// Constructs a general ellipse in a parametric representation by joining bezier curves together.
        /// a and b are boundaries
        /// xc and yc are elliptic centers
        /// nseg is the number of bezier curves used
        /// xs, ys is array of arguments where the points describing the arc are to be saved
        /// xb, yb, w are the arguments that return the bezier point coordinates and weights
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="xc"></param>
        /// <param name="yc"></param>
        /// <param name="nseg"></param>
        /// <param name="xs"></param>
        /// <param name="ys"></param>
        /// <param name="ws"></param>
        public static void Ellipse(double a, double b, double xc, double yc, int nseg,
            ref double[] xs, ref double[] ys, ref double[] ws)
        {
            // Fewer segments would need arcs of 180 degrees or more, where the tangent
            // construction fails. The arrays must hold 2*nseg entries, and nseg = 3 is used even
            // when the caller passes less.
            nseg = (nseg >= 3) ? nseg : 3; //cant have ellipse with less than 3 segments
            
                double x1=0 , y1=0, x2=0, y2, x3, y3, w2 = 0, tet2 = (2 * Math.PI) / nseg, cce = Math.Cos(tet2);

            // A single unit arc from angle 0 up to tet2 gives the middle control point (x1, y1),
            // which is rotated into place for each segment.
            Conic2Bezier.Circle2Bezier(cce, 1, ref x1, ref y1, ref w2);
            

            double cc, ss, tet = 0;
            int i;

            for (i = 0; i < nseg; i++)
            {
                cc = Math.Cos(tet); ss = Math.Sin(tet);

                x2 = cc * a + xc; y2 = ss * b + yc;
                // The middle point is rotated on the unit circle and then scaled by a and b, so it
                // fits the ellipse through the affine map.
                x3 = (cc * x1 - ss * y1) * a + xc; y3 = (cc * y1 + ss * x1) * b + yc;

                xs[2 * i] = x2;
                ys[2 * i] = y2;
                // Each segment stores its start point with marker weight 2 followed by its middle
                // control point with weight w2. No closing point is written.
                ws[2 * i] = 2;
                xs[2 * i + 1] = x3;
                ys[2 * i + 1] = y3;
                ws[2 * i + 1] = w2;

                tet = tet + tet2;
            }
        }

        public static void CircularArc(double x, double y, double xc, double yc, 
            double phi, int nseg, ref double[] xs, ref double[] ys, ref double[] ws)
        {

            // Keeps each segment below 120 degrees. For phi = pi this gives nseg_min = 2.
            int nseg_min = (int)(1.5 * phi / Math.PI + 1);
            if (nseg_min > nseg)
            {//Resets the number of needed segments
                nseg = nseg_min;
            }


            double x1 = 0, y1 = 0, x2 = 0, y2, x3, y3, w2 = 0;
            double xt = x - xc, yt = y - yc, rabs = Math.Sqrt(xt * xt + yt * yt),
                theta0 = Math.Atan2(yt, xt), phi3 = phi / nseg, cphi3 = Math.Cos(phi3),
                cc = 0, ss = 0;
            int i;
            
            // The arc starts at (x, y) and runs counterclockwise through angle phi around (xc,
            // yc). The arrays need 2*nseg + 1 entries, and nseg may be larger than the caller
            // passed.
            Conic2Bezier.Circle2Bezier(cphi3, 1, ref x1, ref y1, ref w2);
            for (i = 0; i < nseg; i++)
            {
                cc = Math.Cos(theta0); ss = Math.Sin(theta0);
                x2 = cc * rabs + xc; y2 = ss * rabs + yc;
                x3 = (cc * x1 - ss * y1) * rabs + xc; y3 = (cc * y1 + ss * x1) * rabs + yc;

                xs[2 * i] = x2;
                ys[2 * i] = y2;
                ws[2 * i] = 2;

                xs[2 * i + 1] = x3;
                ys[2 * i + 1] = y3;
                ws[2 * i + 1] = w2;

                theta0 = theta0 + phi3;
            }


            cc = Math.Cos(theta0); ss = Math.Sin(theta0);
            xs[2 * nseg] = cc * rabs + xc;
            ys[2 * nseg] = ss * rabs + yc;
            // The end point carries marker weight 0, unlike the ellipse, which is closed and has
            // none.
            ws[2 * nseg] = 0;
        }

        public static void Parabola2Bezier(double x0, double x1, ref double[] xs, ref double[] ys, ref double[] ws)
        {
            // The control point (xm, x0*x1) is where the tangents of y = x^2 at x0 and x1 meet.
            // With weight 1 the segment follows the parabola exactly.
            double y0 = x0 * x0, y1 = x1 * x1, xm = 0.5 * (x0 + x1), ym = x0 * x1;

            xs[0] = x0; ys[0] = y0; ws[0] = 2;
            xs[1] = xm; ys[1] = ym; ws[1] = 1;
            xs[2] = x1; ys[2] = y1; ws[2] = 0;

        }
    }
}
