/*
 * Looks up a double for a pair of radian angles in a flat table with one row of 361 entries per
 * whole degree of theta.
 */
using System;
using System.Collections.Generic;
namespace RayVisualiser
{
    static partial class IES_HardcodedLookup
    {
        public static double[] lookup;

        public static double GetValue(double phiRad, double thetaRad)
        {
            // The int cast truncates toward zero, so non-negative angles are floored to whole
            // degrees.
            int phiDeg = (int)(phiRad * 180/Math.PI);
            int thetaDeg = (int)(thetaRad * 180/Math.PI);
            if (phiDeg < 0 || phiDeg > 361) throw new Exception("Phi is incorrect.");
            if (thetaDeg < 0 || thetaDeg > 181) throw new Exception("Theta is incorrect.");
            // Example: theta 10°, phi 90° gives 10*361+90 = 3700.
            int index = thetaDeg * 361 + phiDeg;
            return lookup[index];
        }

        /// <summary>
        /// Not efficient use, only used for debugging
        /// </summary>
        public static System.Collections.Generic.List<double> GetLookupAsList()
        {
            System.Collections.Generic.List<double> list = new System.Collections.Generic.List<double>();
            foreach (var item in lookup)
                list.Add(item);
            return list;
        }
    }
}
