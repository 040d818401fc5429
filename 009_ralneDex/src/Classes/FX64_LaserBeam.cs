/*
 * Reads a laser-beam light source from a component occurrence's attributes and samples start
 * positions and directions for its rays. TryRead accepts the occurrence only when its X diameter
 * is positive and its direction type is "LASER_BEAM". Sample then builds an orthonormal frame
 * around a given normal and fills caller-supplied arrays, one sample per three slots, with offsets
 * and tilts drawn from a normal distribution.
 */
using System;
using Inventor;

namespace ralneDex.Classes
{
    /// <summary>
    /// Laser beam read from the attributes of a part: beam diameters along two axes,
    /// divergence half angles, and the part's X axis used to orient the pattern.
    /// </summary>
    internal sealed class FX64_LaserBeam
    {
        internal const string DiameterXAttribute = "FX64_LightSource_BeamDiameterX";
        internal const string DiameterYAttribute = "FX64_LightSource_BeamDiameterY";

        internal double DiameterX;
        internal double DiameterY;
        internal double HalfAngleX;
        internal double HalfAngleY;
        internal double[] AxisX;

        internal static bool TryRead(ComponentOccurrence occurrence, out FX64_LaserBeam beam)
        {
            beam = null;
            if (occurrence == null) return false;

            double diameterX = Extensions.GetAttribute<double>(occurrence, DiameterXAttribute, 0);
            if (diameterX <= 0) return false;

            string type = Extensions.GetAttribute<string>(occurrence, "FX64_LightSource_DirType", "LAMBERTIAN");
            // A missing type attribute defaults to "LAMBERTIAN", so only occurrences explicitly
            // marked as laser beams pass.
            if (type != "LASER_BEAM") return false;

            double diameterY = Extensions.GetAttribute<double>(occurrence, DiameterYAttribute, 0);
            Matrix transformation = occurrence.Transformation;

            beam = new FX64_LaserBeam();
            beam.DiameterX = diameterX;
            // No Y diameter: the X diameter is used for both axes.
            beam.DiameterY = diameterY > 0 ? diameterY : diameterX;
            // Half angles are stored in radians with the sign dropped: an attribute of -2 gives
            // 2·π/180 ≈ 0.0349.
            beam.HalfAngleX = System.Math.Abs(Extensions.GetAttribute<double>(occurrence, "FX64_LightSource_SquareDeviationX", 0)) * System.Math.PI / 180.0;
            beam.HalfAngleY = System.Math.Abs(Extensions.GetAttribute<double>(occurrence, "FX64_LightSource_SquareDeviationY", 0)) * System.Math.PI / 180.0;
            // Taken from the second column, rows 1 to 3, of the occurrence's transformation.
            beam.AxisX = new double[] { transformation.get_Cell(1, 2), transformation.get_Cell(2, 2), transformation.get_Cell(3, 2) };
            return true;
        }

        internal void Sample(double[] center, double[] normal, bool fromCenter, double[] positions, double[] directions, System.Random random)
        {
            double[] z = Unit(normal);
            double dot = AxisX[0] * z[0] + AxisX[1] * z[1] + AxisX[2] * z[2];
            // Subtracting the component along z leaves x perpendicular to the normal. When AxisX
            // is nearly parallel to z, this remainder is almost zero, so the world X axis
            // projected onto the plane is used instead, or world Y when |z[0]| is 0.9 or more.
            double[] x = new double[] { AxisX[0] - dot * z[0], AxisX[1] - dot * z[1], AxisX[2] - dot * z[2] };
            if (x[0] * x[0] + x[1] * x[1] + x[2] * x[2] < 1e-12)
            {
                x = System.Math.Abs(z[0]) < 0.9
                    ? new double[] { 1 - z[0] * z[0], -z[0] * z[1], -z[0] * z[2] }
                    : new double[] { -z[1] * z[0], 1 - z[1] * z[1], -z[1] * z[2] };
            }
            x = Unit(x);
            double[] y = new double[] { z[1] * x[2] - z[2] * x[1], z[2] * x[0] - z[0] * x[2], z[0] * x[1] - z[1] * x[0] };

            // These values scale standard-normal draws. A DiameterX of 4 spreads offsets by 0.1,
            // and a 10° half angle spreads tilt slopes by tan(10°)/2 ≈ 0.088.
            double radiusX = DiameterX / 40;
            double radiusY = DiameterY / 40;
            double slopeX = System.Math.Tan(HalfAngleX) / 2;
            double slopeY = System.Math.Tan(HalfAngleY) / 2;

            // Each three consecutive slots of positions and directions hold one sample. directions
            // must be at least as long as positions, and a tail shorter than three slots stays
            // untouched.
            for (int point = 0; point + 2 < positions.Length; point += 3)
            {
                // The first sample is always the unperturbed center and normal. fromCenter keeps
                // every position at the center but still spreads the directions.
                bool exact = point == 0;
                double u = (exact || fromCenter) ? 0 : radiusX * Normal(random);
                double v = (exact || fromCenter) ? 0 : radiusY * Normal(random);
                double du = exact ? 0 : slopeX * Normal(random);
                double dv = exact ? 0 : slopeY * Normal(random);
                double[] direction = Unit(new double[]
                {
                    z[0] + du * x[0] + dv * y[0],
                    z[1] + du * x[1] + dv * y[1],
                    z[2] + du * x[2] + dv * y[2]
                });

                for (int axis = 0; axis < 3; axis++)
                {
                    positions[point + axis] = center[axis] + u * x[axis] + v * y[axis];
                    directions[point + axis] = direction[axis];
                }
            }
        }

        private static double Normal(System.Random random)
        {
            // Box-Muller transform giving a standard normal value; 1 - NextDouble lies in (0, 1],
            // which keeps Log finite.
            return System.Math.Sqrt(-2 * System.Math.Log(1 - random.NextDouble())) * System.Math.Cos(2 * System.Math.PI * random.NextDouble());
        }

        private static double[] Unit(double[] v)
        {
            double length = System.Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
            return new double[] { v[0] / length, v[1] / length, v[2] / length };
        }
    }
}
