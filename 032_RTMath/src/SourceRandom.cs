using System;

namespace RTMath
{
    public static class SourceRandom
    {
        /// <summary>
        /// A single shared Random instance is used, and every access goes through generatorLock
        /// because System.Random is not thread-safe.
        /// </summary>
        private static readonly Random generator = new Random();
        private static readonly object generatorLock = new object();

        /// <summary>
        /// Get a vector with isotropic random direction from a cut sphere.
        /// </summary>
        /// <param name="cos_theta_min">Minimum theta in cosines.</param>
        /// <param name="cos_theta_max">Maximum theta in cosines.</param>
        /// <param name="random1">Random number from a distribution.</param>
        /// <param name="random2">Random number from a distribution.</param>
        /// <remarks>Two random doubles are needed, varying from 0 to 1.</remarks>
        public static Vector GetVectorIsotropic(double cos_theta_min, double cos_theta_max, double random1, double random2)
        {
            double r = random1;
            double phi = random2 * 2.0 * Math.PI;

            // Uniform z between the two cosines gives directions uniform in solid angle; r=0 gives
            // cos_theta_max and r=1 gives cos_theta_min.
            double z = cos_theta_max * (1.0 - r) + cos_theta_min * r;
            // 1-z^2 is written as (1-z)(1+z), which loses less precision when z is near ±1; z must
            // stay within [-1,1] or Sqrt returns NaN.
            double onemcos2 = (1.0 - z) * (1.0 + z);
            double cosphi = Math.Cos(phi);
            double sinphi = Math.Sin(phi);

            return new Vector(cosphi * Math.Sqrt(onemcos2), sinphi * Math.Sqrt(onemcos2), z);
        }

        /// <summary>
        /// Get a vector with Lambertian random direction from a cut sphere.
        /// </summary>
        /// <param name="cos_theta_min">Minimum theta in cosines.</param>
        /// <param name="cos_theta_max">Maximum theta in cosines.</param>
        /// <param name="random1">Random number from a distribution.</param>
        /// <param name="random2">Random number from a distribution.</param>
        /// <remarks>Two random doubles are needed, varying from 0 to 1.</remarks>
        public static Vector GetVectorLambertian(double cos_theta_min, double cos_theta_max, double random1, double random2)
        {
            double r = random1;
            double phi = random2 * 2.0 * Math.PI;

            // Here z^2 is uniform between cos_theta_min^2 and cos_theta_max^2, which weights
            // directions by cos theta; z is always taken non-negative, so only the upper
            // hemisphere is produced.
            double z = Math.Sqrt(r * (cos_theta_max + cos_theta_min) * (cos_theta_max - cos_theta_min) + cos_theta_min * cos_theta_min);
            double onemcos2 = (1.0 - z) * (1.0 + z);
            double cosphi = Math.Cos(phi);
            double sinphi = Math.Sin(phi);

            return new Vector(cosphi * Math.Sqrt(onemcos2), sinphi * Math.Sqrt(onemcos2), z);
        }

        /// <summary>
        /// Get a difvector with isotropic random direction from a cut sphere.
        /// </summary>
        /// <param name="cos_theta_min">Minimum theta in cosines.</param>
        /// <param name="cos_theta_max">Maximum theta in cosines.</param>
        /// <param name="parametrisation">Parametrisation of the vectors.</param>
        public static DifVector GetVectorIsotropic(double cos_theta_min, double cos_theta_max, Parametrisation parametrisation)
        {
            double r = GetRandomDouble();
            // The azimuth is drawn after the polar value; both come from the shared generator, so
            // order matters only for reproducing a sequence with a fixed seed.
            double phi = GetRandomDouble(0.0, 2.0 * Math.PI);

            double z = cos_theta_max * (1.0 - r) + cos_theta_min * r;
            double onemcos2 = (1.0 - z) * (1.0 + z);
            double cosphi = Math.Cos(phi);
            double sinphi = Math.Sin(phi);

            return DifVector.SetVectorDirection(z, Math.Sqrt(onemcos2), cosphi, sinphi, parametrisation);
        }

        /// <summary>
        /// Get a vector with isotropic random direction from a cut sphere
        /// </summary>
        /// <param name="cos_theta_min">Minimum theta in cosines.</param>
        /// <param name="cos_theta_max">Maximum theta in cosines.</param>
        public static Vector GetVectorIsotropic(double cos_theta_min, double cos_theta_max)
        {
            double r = GetRandomDouble();
            double phi = GetRandomDouble(0.0, 2.0 * Math.PI);

            double z = cos_theta_max * (1.0 - r) + cos_theta_min * r;
            double onemcos2 = (1.0 - z) * (1.0 + z);
            double cosphi = Math.Cos(phi);
            double sinphi = Math.Sin(phi);

            return new Vector(cosphi * Math.Sqrt(onemcos2), sinphi * Math.Sqrt(onemcos2), z);
        }

        /// <summary>
        /// Get a difvector with Lambertian random direction from a cut sphere.
        /// </summary>
        /// <param name="cos_theta_min">Minimum theta in cosines.</param>
        /// <param name="cos_theta_max">Maximum theta in cosines.</param>
        /// <param name="parametrisation">Parametrisation of the vectors.</param>
        public static DifVector GetVectorLambertian(double cos_theta_min, double cos_theta_max, Parametrisation parametrisation)
        {
            double r = GetRandomDouble();
            double phi = GetRandomDouble(0.0, 2.0 * Math.PI);

            double z = Math.Sqrt(r * (cos_theta_max + cos_theta_min) * (cos_theta_max - cos_theta_min) + cos_theta_min * cos_theta_min);
            double onemcos2 = (1.0 - z) * (1.0 + z);
            double cosphi = Math.Cos(phi);
            double sinphi = Math.Sin(phi);

            return DifVector.SetVectorDirection(z, Math.Sqrt(onemcos2), cosphi, sinphi, parametrisation);
        }

        /// <summary>
        /// Get a vector with Lambertian random direction from a cut sphere.
        /// </summary>
        /// <param name="cos_theta_min">Minimum theta in cosines.</param>
        /// <param name="cos_theta_max">Maximum theta in cosines.</param>
        public static Vector GetVectorLambertian(double cos_theta_min, double cos_theta_max)
        {
            double r = GetRandomDouble();
            double phi = GetRandomDouble(0.0, 2.0 * Math.PI);

            double z = Math.Sqrt(r * (cos_theta_max + cos_theta_min) * (cos_theta_max - cos_theta_min) + cos_theta_min * cos_theta_min);
            double onemcos2 = (1.0 - z) * (1.0 + z);
            double cosphi = Math.Cos(phi);
            double sinphi = Math.Sin(phi);

            return new Vector(cosphi * Math.Sqrt(onemcos2), sinphi * Math.Sqrt(onemcos2), z);
        }

        /// <summary>
        /// Simple C# Random Generator.
        /// </summary>
        /// <param name="r_min">Minimum bound.</param>
        /// <param name="r_max">Maximum bound.</param>
        public static double GetRandomDouble(double r_min=0.0, double r_max=1.0)
        {
            lock (generatorLock)
            {
                // NextDouble is in [0,1), so the result is in [r_min, r_max) with r_max itself
                // never produced.
                return r_min + (r_max -r_min) * generator.NextDouble();
            }
        }

        /// <summary>
        /// Get random position on the 2D rectangular aperture.
        /// </summary>
        /// <param name="ap_x">Aperture size on x.</param>
        /// <param name="ap_y">Aperture size on y.</param>
        /// <param name="rand1">Random number from a distribution.</param>
        /// <param name="rand2">Random number from a distribution.</param>
        /// <remarks>Two random doubles are needed, varying from 0 to 1.</remarks>
        public static Vector GetRandomPositionRect(double ap_x, double ap_y, double rand1, double rand2)
        {
            // rand1=0 maps to +ap_x and rand1=1 to -ap_x, so ap_x and ap_y are half-widths and the
            // aperture is centred at the origin.
            double x = ap_x - rand1 * 2 * ap_x;
            double y = ap_y - rand2 * 2 * ap_y;

            return new Vector(x, y, 0);
        }
    }
}
