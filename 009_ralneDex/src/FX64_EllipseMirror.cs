#region


using System;

using RayStorage;


#endregion

namespace ralneDex
{
    internal static class FX64_EllipseMirror
    {
        /// <summary>
        ///     EllipseMirror aperture calculation.
        /// </summary>
        /// <param name="focus">Distance between virtual focus and mirror. [mm]</param>
        /// <param name="d1">Distance source to virtual focus. [mm]</param>
        /// <param name="d2">Distance to center of ellipse. [mm]</param>
        /// <returns>Diameter of mirror [mm]</returns>
        internal static double Aperture(double focus, double d1, double d2)
        {
            // Worked: focus 10, d1 20, d2 0 gives a = b = 30 and 2·√(10·50·30·30)/30 ≈ 44.72, the
            // smallest value from ApertureRange.
            var a = focus + d1 + d2;
            var b = focus + d1;

            return 2 * Math.Sqrt(focus * (2 * a - focus) * b * (2 * a - b)) / a;
        }

        internal static bool TryCenterDistance(double focus, double d1, double aperture, out double d2)
        {
            d2 = 0;

            if (focus <= 0 || d1 <= 0 || aperture <= 0)
                return false;

            double a = focus + d1;
            double half = aperture / 2.0;
            // This stays positive only while the aperture is below the parabola value of
            // ApertureRange, so at or above that value the method returns false.
            double den = (4.0 * focus * a) - (half * half);

            if (den <= 0)
                return false;

            double center = focus * a * (a + focus + Math.Sqrt((d1 * d1) + (half * half))) / den;

            // The tolerance lets rounding near d2 = 0 pass, and Max clamps what is left. Focus 10,
            // d1 20, aperture 44.72 gives center 30 and d2 0.
            if (center < (a * 0.999999999))
                return false;

            d2 = Math.Max(0, center - a);
            return true;
        }

        internal static void ApertureRange(double focus, double d1, out double smallest, out double parabola)
        {
            smallest = 2 * Math.Sqrt(focus * (focus + (2 * d1)));
            // aperture of the sphere gives the smallest aperture for small d1
            parabola = 4 * Math.Sqrt(focus * (focus + d1));
            // aperture of the parabola gives the largest aperture for small d1
        }

        /// <summary>
        ///     EllipseMirror focus calculation.
        /// </summary>
        /// <param name="focus">Distance between virtual focus and mirror. [mm]</param>
        /// <param name="d1">Distance source to virtual focus. [mm]</param>
        /// <param name="d2">Distance to center of ellipse. [mm]</param>
        /// <param name="aperture">aperture of the mirror [mm]</param>
        /// <returns>Real focus length [mm]</returns>
        internal static double ActualFocus(double focus, double d1, double d2, double aperture)
        {
            var c = focus + d1 + d2;
            var sinTheta2 = 1 - (d2 / c * (d2 / c));

            if (c <= 0 || sinTheta2 <= 0)
                return double.NaN;

            var finterm = aperture * aperture / 4 / sinTheta2;

            // The negated test also catches NaN. Focus 10, d1 20, d2 0, aperture 44.72 gives 30 −
            // √400 = 10.
            if (!(finterm <= c * c))
                return double.NaN;

            return c - Math.Sqrt(c * c - finterm);
        }
    }
}
