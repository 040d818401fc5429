namespace RTMath
{
    /// <summary>
    /// 1D Distribution function.
    /// </summary>
    public class SampledDistribution
    {
        private double[] densityFunc = null;
        private double[] integralFunc = null;
        private double[] points = null;

        /// <summary>
        /// Sampled Distribution Constructor.
        /// </summary>
        /// <param name="points_"> Discrete points.</param>
        /// <param name="densityFunc_">Density Function.</param>
        public SampledDistribution(double[] points_, double[] densityFunc_)
        {
            int psize = points_.Length;
            int dsize = densityFunc_.Length;
            if (psize != dsize)
                throw new System.Exception("Wrong Input Dimensions");

            // Both arrays are copied, so later changes to the caller's arrays do not affect this
            // distribution.
            this.points = new double[psize];
            this.densityFunc = new double[dsize];
            this.integralFunc = new double[dsize];

            // The cumulative integral starts at zero; each later entry adds a trapezoid, e.g.
            // points 0,1 with density 2,4 give 0.5*1*(2+4)=3.
            this.integralFunc[0] = 0;
            for (int i = 0; i < dsize; i++)
            {
                this.points[i] = points_[i];
                this.densityFunc[i] = densityFunc_[i];
                if (i > 0)
                    this.integralFunc[i] = this.integralFunc[i - 1] + 0.5 * (this.points[i] - this.points[i - 1]) * (this.densityFunc[i] + this.densityFunc[i - 1]);
            }

            // Density and integral are divided by the total so the integral ends at 1; a total
            // near zero leaves both unnormalised.
            for (int i = 0; i < this.points.Length; i++)
            {
                if (System.Math.Abs(integralFunc[dsize - 1]) > 1.0e-14) //Normalise
                {
                    this.densityFunc[i] /= integralFunc[dsize - 1];
                    this.integralFunc[i] /= integralFunc[dsize - 1];
                }
            }
        }

        /// <summary>
        /// Finds the inverse of the integral of the distribution function.
        /// </summary>
        /// <param name="value">Integral random number from 0 to 1.</param>
        /// <remarks> Inversion is achieved by first locating the nearest point and then assuming that
        ///  the distribution inside sampled range is approximately linear. Inverting the equation 
        ///  <code>integral_i = (x_i+1 - x_i) (a/2 * x_i + b) + C_i</code>
        ///  where C_i is the integral provides the solution.
        /// </remarks>
        public double GetDistributionInverse(double value)
        {
            int psize = this.points.Length;
            double result = 0.0;

            int valueIndx = Interpolator.Locate(this.integralFunc, value);
            // The index is clamped to psize-1, but points[j+1] is read below, so the located index
            // must stay below psize-1.
            int j = System.Math.Max(0, System.Math.Min(psize - 1, valueIndx));//Locate the nearest point

            if (value > this.integralFunc[this.integralFunc.Length - 1])
                throw new System.Exception("Value not contained in interval");

            double interval = this.points[j + 1] - this.points[j];
            // The density inside the interval is taken as linear, so the integral from points[j]
            // to points[j]+x is a*x^2 + b*x, and the quadratic a*x^2+b*x+c=0 gives the offset x.
            double a = (this.densityFunc[j + 1] - this.densityFunc[j]) / 2.0 / interval;
            double b = this.densityFunc[j];
            double c = this.integralFunc[j] - value;//Solving: integral_i = (x_i+1 - x_i) (a/2 * x_i + b) + C_i where C_i is the integral provided
            double x = this.SolveQuadraticEquation(a, b, c);
            result = x + this.points[j];

            return result;
        }

        /// <summary>
        /// Solves the quadratic equation a * x^2 + b * x + c = 0.
        /// </summary>
        /// <param name="a">Quadratic term coefficient.</param>
        /// <param name="b">Linear term coefficient.</param>
        /// <param name="c">Constant term coefficient.</param>
        public double SolveQuadraticEquation(double a, double b, double c)
        {
            double res;

            if (System.Math.Abs(a) > 1.0e-14)
            {
                double d = b * b - 4 * a * c;

                if (d < -1e-14) //No real solution exists
                    throw new System.Exception("No real solution for quadratic system");

                // Only the root with +sqrt is used, the one at x=0 when c=0; a discriminant
                // between -1e-14 and 0 still goes to Math.Sqrt and yields NaN.
                res = (System.Math.Sqrt(d) - b) / (2.0 * a);
            }
            else //Actually a linear equation
            {
                // With a near zero the density is taken as constant across the interval; b equal
                // to zero gives an infinite or NaN result.
                res = -c/b;
            }

            return res;
        }
    }
}
