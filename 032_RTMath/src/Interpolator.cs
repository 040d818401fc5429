using System;
using System.Linq;


namespace RTMath
{
    /// <summary>
    /// This class provides static functions to do basic interpolations
    /// </summary>
    public static class Interpolator
    {
        /// <summary>
        /// Locate the point of nearest distance to x in a *sorted* array xx
        /// O(n) speed. WARNING: If xx is not sorted, bad values can happen
        /// </summary>
        /// <param name="x"></param>
        /// <param name="n"></param>
        /// <param name="xx"></param>
        /// <returns></returns>
        public static int LocateSorted(double x, int n, double[] xx)
        {//returns the point of closest point to x
            int i;
            // Returns the first index whose value is at least x, clamped to 0 or n-1. n must be 1
            // or more and no larger than xx.Length.
            if (x < xx[0])
            {
                    return 0;
            }
            else if (x > xx[n - 1])
            {
                    return n - 1;
            }
            else
            {
                for (i = 1; i < n; i++)
                {
                    if (x <= xx[i])
                        return i;
                }
                    return n-1;
            }
        }
        
        /// <summary>
        /// Locates the surrounding points defined in arguments n1 and n2 from array xx that surround
        /// target x. No need to sort array. Works MUCH faster than LocateSorted if the table
        /// is presorted only once
        /// </summary>
        /// <param name="x"></param>
        /// <param name="n"></param>
        /// <param name="xx"></param>
        /// <param name="n1"></param>
        /// <param name="n2"></param>
        public static void Locate(double x, int n, double[] xx, ref int n1, ref int n2)
        {
            // n1 becomes the index of the largest value at or below x and n2 the index of the
            // smallest value at or above x. They stay -1 and n when no such value exists. The scan
            // covers every index from 0 to n-1.
            double small = x + 1, big = x - 1;
            n1 = -1; n2 = n;
            for (int i = 0; i < n; i++)
            {
                if (xx[i] <= x && (small > x || xx[i] > small))
                {
                    n1 = i;
                    small = xx[i];
                }
                if (xx[i] >= x && (big < x || xx[i] < big))
                {
                    n2 = i;
                    big = xx[i];
                }
            }
        }

        /// <summary>
        /// Linearly interpolates between points xx[i] and yy
        /// if isSorted is false we call Locate function else LocateSorted
        /// </summary>
        /// <param name="x"></param>
        /// <param name="n"></param>
        /// <param name="xx"></param>
        /// <param name="yy"></param>
        /// <returns></returns>
        public static double InterpolateLinear(double x, int n, double[] xx, double[] yy, bool isSorted = false)
        {
            int near_0 = -1, near_1 = -1;
            double denom;
            if (n == yy.Length && n == xx.Length)
            {
                //Both arrays need to be identical size

                if (isSorted)
                {
                    near_0 = LocateSorted(x, n, xx);
                    // The sorted path assumes the bracket is near_0 - 1 and near_0. x past the last
                    // entry uses near_0 alone, and the clamps below handle x before the first entry.
                    near_1 = (x > xx[n - 1]) ? near_0 : near_0 - 1;
                }
                else
                    Locate(x, n, xx, ref near_1, ref near_0);
                if (near_1 < 0)
                    near_1 = 0;
                if (near_0 >= n)
                    near_0 = n - 1;

                // When x is outside the table, both indices collapse to the same end and the end
                // value is returned with no extrapolation.
                if (near_1 == near_0) return yy[near_1];


                // An exact match avoids dividing by a zero gap between duplicate xx values.
                if (Math.Abs(xx[near_1] - x) < 1.0e-14) return yy[near_1];

                if (Math.Abs(xx[near_0] - x) < 1.0e-14) return yy[near_0];
                denom = xx[near_0] - xx[near_1];
                // Weighted average of the two bracket values. For example, xx = {0, 2}, yy = {0,
                // 4} and x = 0.5 give 1.
                return (yy[near_0] * (x - xx[near_1]) + yy[near_1] * (xx[near_0] - x)) / denom;
            }
            else
            {
                throw new Exception("Both arrays must have same length");
            }
        }
        /// <summary>
        /// Locates the centrum at which x is located and returns only x_data[j] where j is the minimum 
        /// height of range x and x+1. We search on 2 sides of array x_data and find the index at which
        /// we stop.
        /// </summary>
        /// <param name="x_data"></param>
        /// <param name="x"></param>
        /// <returns></returns>
        public static int Locate(double[] x_data, double x)
        {//Assumes that x_data is ordered from least to greatest
            int n = x_data.Length;

            // Returns i where x_data[i] <= x < x_data[i+1]. x below the range gives -1, above the
            // range gives n-1, and x equal to the last entry gives n-2, so i+1 always indexes a
            // valid entry inside the range.
            if (x < x_data[0])
            {//exterior cases
                return -1;
            }
            else if (x > x_data[n - 1])
            {
                return n - 1;
            }
            else if (x == x_data[n - 1])
            {
                return n - 2;
            }
            else
            {
                int i1 = 0;
                int i2 = n - 1;
                // Binary search keeps x_data[i1] <= x < x_data[i2]. The array must hold at least 2
                // entries.
                do
                {//search approach
                    int i = (i1 + i2) / 2;

                    if (x_data[i] <= x)
                    {
                        i1 = i;
                    }
                    else
                    {
                        i2 = i;
                    }
                } while (i2 - i1 > 1);

                return i1;
            }
        }
    }

}
