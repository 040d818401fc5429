/*
 * Computes the sun's direction, azimuth and elevation for a UTC time and site, and the UTC time of
 * solar noon. Orbit derives declination and equation of time from the time since the J2000 epoch.
 * At turns these into an hour angle and an east-north-up unit vector. SolarNoon calls Orbit
 * repeatedly to refine its estimate.
 */
namespace ralneDex.SolarField
{

    /// <summary>
    /// §6.1.4. Only metadata: the solver reads no clock.
    /// </summary>
    public static class SunPosition
    {

        const double Rad = System.Math.PI / 180;

        /// <summary>NOAA solar declination and equation of time.</summary>
        static void Orbit(System.DateTime utc, out double declination, out double equationOfTime)
        {
            // Julian centuries from 2000-01-01 12:00. The DateTime Kind is not checked, so the
            // caller must pass UTC.
            double centuries = (utc - new System.DateTime(2000, 1, 1, 12, 0, 0)).TotalDays / 36525;
            double meanLongitude = Wrap(280.46646 + centuries * (36000.76983 + centuries * 0.0003032), 360);
            double meanAnomaly = (357.52911 + centuries * (35999.05029 - 0.0001537 * centuries)) * Rad;
            double eccentricity = 0.016708634 - centuries * (0.000042037 + 0.0000001267 * centuries);
            double center = System.Math.Sin(meanAnomaly) * (1.914602 - centuries * (0.004817 + 0.000014 * centuries))
                          + System.Math.Sin(2 * meanAnomaly) * (0.019993 - 0.000101 * centuries)
                          + System.Math.Sin(3 * meanAnomaly) * 0.000289;
            double omega = (125.04 - 1934.136 * centuries) * Rad;
            double longitude = (meanLongitude + center - 0.00569 - 0.00478 * System.Math.Sin(omega)) * Rad;
            double obliquity = (23 + (26 + (21.448 - centuries * (46.815 + centuries * (0.00059 - centuries * 0.001813))) / 60) / 60
                              + 0.00256 * System.Math.Cos(omega)) * Rad;
            declination = System.Math.Asin(System.Math.Sin(obliquity) * System.Math.Sin(longitude));
            double tan2 = System.Math.Pow(System.Math.Tan(obliquity / 2), 2);
            double l0 = meanLongitude * Rad;
            // 57.2957… turns radians into degrees, and the factor 4 turns degrees into minutes, at
            // 4 minutes per degree.
            equationOfTime = 4 * 57.29577951308232 * (
                   tan2 * System.Math.Sin(2 * l0)
                 - 2 * eccentricity * System.Math.Sin(meanAnomaly)
                 + 4 * eccentricity * tan2 * System.Math.Sin(meanAnomaly) * System.Math.Cos(2 * l0)
                 - 0.5 * tan2 * tan2 * System.Math.Sin(4 * l0)
                 - 1.25 * eccentricity * eccentricity * System.Math.Sin(2 * meanAnomaly));
        }

        public static SunState At(System.DateTime utc, double latitude, double longitude)
        {
            Orbit(utc, out double declination, out double equationOfTime);
            // Minutes of day plus equation of time plus 4 minutes per degree of east longitude
            // give true solar time. Dividing by 4 and subtracting 180 gives degrees from noon: 720
            // minutes gives 0.
            double hourAngle = (Wrap(utc.TimeOfDay.TotalMinutes + equationOfTime + 4 * longitude, 1440) / 4 - 180) * Rad;
            double lat = latitude * Rad;
            var direction = new Vec3(
                -System.Math.Cos(declination) * System.Math.Sin(hourAngle),
                 System.Math.Cos(lat) * System.Math.Sin(declination) - System.Math.Sin(lat) * System.Math.Cos(declination) * System.Math.Cos(hourAngle),
                 System.Math.Sin(lat) * System.Math.Sin(declination) + System.Math.Cos(lat) * System.Math.Cos(declination) * System.Math.Cos(hourAngle)).Unit();
            return new SunState
            {
                Direction = direction,
                Azimuth = Wrap(System.Math.Atan2(direction.X, direction.Y) / Rad, 360),
                Elevation = System.Math.Asin(System.Math.Max(-1.0, System.Math.Min(1.0, direction.Z))) / Rad,
            };
        }

        /// <summary>Fixed point of the equation-of-time iteration.</summary>
        public static System.DateTime SolarNoon(System.DateTime day, double longitude)
        {
            // First guess: 12:00 minus one hour per 15° of east longitude, so longitude 15 gives
            // 11:00.
            System.DateTime noon = day.Date.AddHours(12 - longitude / 15);
            // Each pass evaluates the equation of time at the previous estimate and recomputes
            // noon from it. Two passes are made.
            for (int i = 0; i < 2; i++)
            {
                Orbit(noon, out _, out double equationOfTime);
                noon = day.Date.AddMinutes(720 - 4 * longitude - equationOfTime);
            }
            return noon;
        }

        static double Wrap(double value, double period)
        {
            // In C#, % keeps the dividend's sign, so a negative remainder is shifted: -30 gives
            // 330 for period 360.
            double m = value % period;
            return m < 0 ? m + period : m;
        }
    }
}
