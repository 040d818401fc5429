using System;

namespace RTMath
{
    /// <summary>
    /// Simple math functions.
    /// </summary>
    public static class SimpleMath
    {
        /// <summary>
        /// Returns the corresponding radians.
        /// </summary>
        /// <param name="angle">Angle in units of degrees.</param>
        public static double Radians(double angle)
        {
            return angle * Math.PI / 180;
        }

        /// <summary>
        /// Returns the angles in degrees.
        /// </summary>
        /// <param name="angle">Angle in units of radians.</param>
        public static double Degrees(double angle)
        {
            return angle / Math.PI * 180;
        }

        /// <summary>
        /// Create a 1xD vector filled with linearly spaced double values from min to max.
        /// </summary>
        /// <param name="xmin">Minimum value.</param>
        /// <param name="xmax">Maximum value.</param>
        /// <param name="n_length">Number of points.</param>
        /// <param name="center">If true, the points lie at the center of a total of n_length equally distributed bins. Otherwise values at end points.</param>
        public static double[] LinSpace(double xmin, double xmax, int n_length, bool center = false)
        {
            double[] vec = new double[n_length];
            double x_temp = 0;
            double dx = 0;

            if (center) //Space bins and return the center of the bins
            {
                // With center set, the n_length points sit at bin midpoints; e.g. 0..1 with 4
                // gives 0.125, 0.375, 0.625, 0.875.
                dx = (xmax - xmin) / n_length;
                x_temp = xmin + 0.5 * dx;
            }
            else //Space the points evenly
            {
                // Without center, the end points are both included; n_length=1 divides by zero and
                // yields a NaN step.
                dx = (xmax - xmin) / (n_length - 1);
                x_temp = xmin;
            }

            for (int j = 0; j < n_length; ++j)
            {
                vec[j] = (x_temp);
                // Values come from repeated addition, so the last one can differ from xmax by
                // accumulated rounding.
                x_temp = x_temp + dx;
            }
            return vec;
        }

        /// <summary>
        /// Computes the tangent inverse, find the angle between a vector and the x-axis in the xy plane.
        /// It returns a value in [0,2*M_PI).
        /// </summary>
        /// <param name="y">Y component</param>
        /// <param name="x">X component</param>
        public static double Atan2(double y, double x)
        {
            double phi = Math.Atan2(y, x);
            // Math.Atan2 returns values in (-pi, pi]; negative results are shifted up by 2pi, so
            // the range becomes [0, 2pi).
            return phi >= 0.0 ? phi : Math.PI * 2.0 + phi;
        }

        /// <summary>
        /// Simple explicit scalar linear interpolator.
        /// </summary>
        public static double SimpleInterpolate(double val, double x0, double x1, double y0, double y1)
        {
            // Also extrapolates when val lies outside [x0,x1]; x1 equal to x0 divides by zero.
            return (val - x0) * (y1 - y0) / (x1 - x0) + y0;
        }

        /// <summary>
        /// Divide safely, even with zero.
        /// </summary>
        /// <param name="a">nominator</param>
        /// <param name="b">Denominator</param>
        public static double DivideSafe(double a, double b)
        {
            // A near-zero denominator gives ±1e20 by the sign of a, or 0 when a is zero, in place
            // of infinity or NaN.
            if (Math.Abs(b) < 1.0e-14)
                return 1.0e20 * Math.Sign(a);
            else
                return a / b;
        }

        /// <summary>
        /// Computes the factorial, <code>x!</code> of the natural number.
        /// </summary>
        /// <param name="x">Natural number.</param>
        public static int Factorial(int x)
        {
            if (x == 0)
                return 1;
            if (x < 0)
                throw new System.Exception("Factorial of negative value!");

            int ans = 1;
            // 13! is larger than int.MaxValue, so from 13 on the product throws an OverflowException.
            for (int i = 1; i <= x; i++)
            {
                ans = checked(ans * i);
            }
            return ans;
        }

        /// <summary>
        /// Multiplies a vector by a double scalar value.
        /// </summary>
        /// <param name="array">Array to be multiplied.</param>
        /// <param name="value">Double value.</param>
        public static double[] Mult_Array(double[] array, double value)
        {
            int length = array.Length;
            double[] result = new double[length];
            for (int i = 0; i < length; ++i)
            {
                result[i] = array[i] * value;
            }
            return result;
        }

        /// <summary>
        /// Computes the binomial coefficient.
        /// </summary>
        /// <param name="n">n.</param>
        /// <param name="k">k.</param>
        /// <remarks>Returns <code>n!/k!/(n-k)!</code>.</remarks>
        public static double BinomialCoeff(int n, int k)
        {
            double result = 0.0;

            if (k == 0 || k == n) //binomial = 1
            {
                return 1.0;
            }
            if (k > n)
                throw new System.Exception("Binomial Coefficient can not be computed!");

            // Computed as a running product in double, so no int factorial can overflow; negative
            // k is not rejected.
            result = 1.0;
            for (int i = 1; i <= k; i++)
            {
                result = result * (n - k + i) / i;
            }

            return result;
        }
    }
}
