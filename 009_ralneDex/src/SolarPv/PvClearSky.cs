namespace ralneDex.SolarPv;

/// <summary>
/// Global, direct and diffuse horizontal irradiance under a cloudless sky — the Ineichen /
/// Perez model with Linke turbidity, by the formulation pvlib python uses. It is not a
/// measurement and does not pretend to be: it is the standard description of a clear day
/// and is enough to lay out a system and to show where the energy comes from.
/// </summary>
public static class PvClearSky
{
    /// <summary>The solar constant corrected for the Earth's distance from the Sun, W/m²
    /// (Spencer).</summary>
    public static double Extraterrestrial(int dayOfYear)
    {
        // The day angle is 0 on 1 January.
        double b = 2 * Math.PI * (dayOfYear - 1) / 365.0;
        return 1366.1 * (1.00011 + 0.034221 * Math.Cos(b) + 0.00128 * Math.Sin(b)
                                 + 0.000719 * Math.Cos(2 * b) + 0.000077 * Math.Sin(2 * b));
    }

    /// <summary>The relative air mass (Kasten), 0 below the horizon; no apparent-altitude
    /// correction, as pvlib applies.</summary>
    public static double AirMass(double sunElevation)
    {
        if (sunElevation <= 0) return 0;     // pvlib truncates the airmass at the horizon
        double zenith = 90 - sunElevation;
        // 90 - zenith is the elevation again. At the zenith this gives an air mass of about 1.
        return 1.0 / (Math.Cos(zenith * Math.PI / 180) + 0.50572 * Math.Pow(6.07995 + (90 - zenith), -1.6364));
    }

    /// <summary>The air pressure in Pa from the site's height.</summary>
    public static double Pressure(double altitude) => 100.0 * Math.Pow((44331.514 - altitude) / 11880.516, 5.255877121797594);

    /// <summary>Ineichen's clear-sky normal irradiance, pvlib's parametrisation, then the
    /// Perez split into beam and diffuse.</summary>
    public static void Irradiance(double sunElevation, double altitude, double turbidity,
                                  int dayOfYear, out double ghi, out double dni, out double dhi)
    {
        ghi = dni = dhi = 0;
        // Below the horizon everything stays zero. The early return also keeps sinAlt, which the
        // kt line divides by, above zero.
        if (sunElevation <= 0) return;
        double sinAlt = Math.Sin(sunElevation * Math.PI / 180);
        double i0 = Extraterrestrial(dayOfYear);
        // This is the pressure-corrected air mass. It equals the relative air mass at sea level.
        double airMass = AirMass(sunElevation) * Pressure(altitude) / 101325.0;
        double fh1 = Math.Exp(-altitude / 8000.0);
        double fh2 = Math.Exp(-altitude / 1250.0);
        double cg1 = 0.0000509 * altitude + 0.868;
        double cg2 = 0.0000392 * altitude + 0.0387;

        // the clear-sky global horizontal irradiance
        ghi = cg1 * i0 * sinAlt * Math.Max(0, Math.Exp(-cg2 * airMass * (fh1 + fh2 * (turbidity - 1))));
        // the clear-sky normal beam
        double b = 0.664 + 0.163 / fh1;
        double bnci = i0 * Math.Max(0, b * Math.Exp(-0.09 * airMass * (turbidity - 1)));
        // Perez's empirical split between beam and diffuse
        double kt = (1 - (0.1 - 0.2 * Math.Exp(-turbidity)) / (0.1 + 0.882 / fh1)) / sinAlt;
        // The beam is capped by Ineichen's normal beam.
        dni = Math.Min(bnci, ghi * Math.Min(Math.Max(kt, 0), 1e20));
        // Diffuse is what remains of the global irradiance after the horizontal share of the beam.
        dhi = ghi - dni * sinAlt;
    }
}
