/*
 * Converts vectors between Cartesian, spherical and cylindrical coordinates, and builds two unit
 * vectors perpendicular to a given normal. Each forward converter packs the radius and angles into
 * the X, Y and Z slots of a Vector, and the matching CartesianVector reads those slots back. The
 * normal-system builders pick a helper axis with GetMinimumEntry and then take two cross products.
 */
using System;

namespace RTMath
{

    public static class Spherical
    {//http://en.wikipedia.org/wiki/Spherical_coordinate_system
        /// <summary>
        /// sphZDefault has the same value as Physics, so it takes the default branches.
        /// </summary>
        public enum Convention
        {
            Physics,
            Mathematics,
            Geography,
            sphZDefault = Physics
        }
        /// <summary>
        /// Physics gives (r, polar angle from +Z, azimuth). Mathematics swaps the two angles.
        /// Geography gives 90 degrees minus the polar angle, then the azimuth. A zero vector makes
        /// Z/r zero over zero, so that angle becomes NaN.
        /// </summary>
        public static Vector SphericalVector(Vector v, Convention convention = Convention.Physics)
        {
            double r = v.Length;
            switch (convention)
            {
                case Convention.Mathematics:
                    return new Vector(r, Math.Atan2(v.Y, v.X), Math.Acos(v.Z / r));
                case Convention.Geography:
                    return new Vector(r, SimpleMath.Radians(90) - Math.Acos(v.Z / r), Math.Atan2(v.Y, v.X));
                default:
                    return new Vector(r, Math.Acos(v.Z / r), Math.Atan2(v.Y, v.X));
            }
        }

        /// <summary>
        /// Inverse for the same convention: v.X is the radius and rho is its projection onto the XY
        /// plane. Physics (1, pi/2, 0) gives about (1, 0, 0).
        /// </summary>
        public static Vector CartesianVector(Vector v, Convention convention = Convention.Physics)
        {
            double rho;
            switch (convention)
            {
                case Convention.Mathematics:
                    rho = v.X * Math.Sin(v.Z);
                    return new Vector(rho * Math.Cos(v.Y), rho * Math.Sin(v.Y), v.X * Math.Cos(v.Z));
                case Convention.Geography:
                    rho = v.X * Math.Cos(v.Y);
                    return new Vector(rho * Math.Cos(v.Z), rho * Math.Sin(v.Z), v.X * Math.Sin(v.Y));
                default:
                    rho = v.X * Math.Sin(v.Y);
                    return new Vector(rho * Math.Cos(v.Z), rho * Math.Sin(v.Z), v.X * Math.Cos(v.Y));
            }
        }
    }

    public static class Cylindrical
    {
        //http://en.wikipedia.org/wiki/Cylindrical_coordinate_system

        public static Vector CylindricalVector(Vector v)
        {

                // Returns (distance from the Z axis, azimuth, unchanged Z).
                return new Vector(Math.Sqrt(v.X * v.X + v.Y * v.Y), Math.Atan2(v.Y, v.X), v.Z);

        }
        public static Vector CartesianVector(Vector v)
        {
            return new Vector(v.X * Math.Cos(v.Y), v.X * Math.Sin(v.Y), v.Z);
        }
    }

    /// <summary>
    /// Generate additional normal vector for normal n3
    /// </summary>
    public static class CoordinateSystem
    {
        /// <summary>
        /// Crossing n3 with the axis where n3 is smallest keeps n1 well away from zero length. For
        /// n3 = (0,0,1), the ties pick X, so n1 = (0,1,0) and n2 = n3 × n1 = (-1,0,0).
        /// </summary>
        public static void GenerateNormalSystem(Vector n3_normal, ref Vector n1_normal, ref Vector n2_normal)
        {
            int test = GetMinimumEntry(n3_normal);
            Vector tmp = new Vector();
            if (test == 0)
                tmp.X = 1.0;
            else if (test == 1)
                tmp.Y = 1.0;
            else 
                tmp.Z = 1.0;

            n1_normal = Vector.Cross(n3_normal, tmp);
            n1_normal = n1_normal.Unit;

            n2_normal = Vector.Cross(n3_normal, n1_normal);
            n2_normal = n2_normal.Unit;

        }

        /// <summary>
        /// Ties go to X before Y, and Y before Z, because of the &lt;= tests.
        /// </summary>
        public static int GetMinimumEntry(Vector normal)
        {
            int result = 0;
                if (Math.Abs(normal.X) <= Math.Abs(normal.Y))
                {
                    if (Math.Abs(normal.X) <= Math.Abs(normal.Z))
                        result = 0;
                    else
                    {
                        result = 2;
                    }
                }
                else
                {
                    if (Math.Abs(normal.Y) <= Math.Abs(normal.Z))
                        result = 1;
                    else
                    {
                        result = 2;
                    }
                }
            return result;
        }

        public static void GenerateNormalSystem(DifVector n3_normal, ref DifVector n1_normal,
            ref DifVector n2_normal)
        {
            // The axis is chosen from the plain vector part, and the cross products then run on
            // DifVector values.
            int test = GetMinimumEntry(n3_normal.Vector);
            DifVector tmp = new DifVector();
            if (test == 0)
                tmp.X = (Difvar)1.0;
            else if (test == 1)
                tmp.Y = (Difvar)1.0;
            else
                tmp.Z = (Difvar)1.0;

            n1_normal = DifVector.Cross(n3_normal,tmp);
            n1_normal = n1_normal.Unit;

            n2_normal = DifVector.Cross(n3_normal, n1_normal);
            n2_normal = n2_normal.Unit;

        }

    }
}
