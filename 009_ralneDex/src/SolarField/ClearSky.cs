/*
 * Estimates clear-sky direct normal irradiance from sun elevation, site altitude and day of year,
 * using air mass and altitude-weighted attenuation.
 */
namespace ralneDex.SolarField
{

    /// <summary>§3.6.2</summary>
    public static class ClearSky
    {

        public static double DirectNormalIrradiance(double sunElevation, double altitudeMeters, int dayOfYear)
        {

            if (sunElevation <= 0) return 0;
            double zenith = 90 - sunElevation;
            double airMass = 1 / (System.Math.Cos(zenith * System.Math.PI / 180) + 0.50572 * System.Math.Pow(96.07995 - zenith, -1.6364));
            double km = System.Math.Max(0, altitudeMeters) / 1000;
            // The extraterrestrial value varies ±3.3% around 1353 over the year.
            double extraterrestrial = 1353 * (1 + 0.033 * System.Math.Cos(2 * System.Math.PI * dayOfYear / 365));
            return extraterrestrial * ((1 - 0.14 * km) * System.Math.Pow(0.7, System.Math.Pow(airMass, 0.678)) + 0.14 * km);
        }
    }
}
