using System;

namespace RTOptics
{
    /// <summary>
    /// Radiometric quantities of a detector pixel, from the flux gathered in it and its size in
    /// the coordinates of the detector grid.
    /// </summary>
    public static class RadiometricQuantities
    {
        /// <summary>
        /// Flux per area (W/m² for W and m²).
        /// </summary>
        public static double Irradiance(double flux, double pixelArea)
        {
            return flux / pixelArea;
        }

        /// <summary>
        /// Flux per solid angle for a grid over horizontal and vertical angles h, v (radians),
        /// where the direction cosines are sin h, sin v and z is the third one:
        /// dΩ = cos h · cos v · dh · dv / z.
        /// </summary>
        public static double RadiantIntensity(double flux, double h, double v, double z, double pixelSize)
        {
            return flux * Math.Abs(z) / (Math.Cos(h) * Math.Cos(v) * pixelSize);
        }

        /// <summary>
        /// Flux per solid angle for a grid over the spherical angles (phi, theta) of a direction of
        /// length r: dΩ = sin theta · dtheta · dphi.
        /// </summary>
        public static double RadiantIntensity(double flux, double theta, double r, double pixelSize)
        {
            return flux / (Math.Abs(Math.Sin(theta)) * pixelSize);
        }
    }
}
