using ralneDex.SolarField;

namespace ralneDex.SolarPv;

/// <summary>The irradiance on a plane of array, by component.</summary>
public struct PvPlaneIrradiance
{
    public double Beam, Sky, Circumsolar, Horizon, Ground, CosIncidence;

    /// <summary>
    /// The total is floored at zero because the horizon term can be negative.
    /// </summary>
    public double Total => Math.Max(0, Beam + Sky + Circumsolar + Horizon + Ground);
}

/// <summary>
/// Plane-of-array irradiance by the Perez sky model, and module and inverter output.
/// </summary>
public static class PvModels
{
    public static PvPlaneIrradiance Plane(Vec3 normal, SunState sun, PvWeatherPoint w, double albedo)
    {
        var poa = new PvPlaneIrradiance();
        var cosSlope = Math.Max(-1, Math.Min(1, normal.Z));
        // For example, a 30° tilt sees (1 - 0.866) / 2 = 0.067 of the reflected light.
        poa.Ground = w.Ghi * albedo * (1 - cosSlope) / 2;
        var sinElevation = sun.Direction.Z;
        var cosIncidence = normal.Dot(sun.Direction);
        poa.CosIncidence = sun.Up ? Math.Max(0, cosIncidence) : 0;
        poa.Beam = w.Dni * poa.CosIncidence;
        // With no diffuse light there is nothing more to add, and the clearness below would divide
        // by zero.
        if (w.Dhi <= 0) return poa;
        if (!sun.Up) { poa.Sky = w.Dhi * (1 + cosSlope) / 2; return poa; }

        var zenith = (90 - sun.Elevation) * Math.PI / 180;
        var cube = 1.041 * zenith * zenith * zenith;
        var g0 = PvClearSky.Extraterrestrial(w.Utc.DayOfYear);
        var clearnessParameter = w.Dhi * PvClearSky.AirMass(sun.Elevation) / g0;
        var clearness = ((w.Dhi + w.Dni) / w.Dhi + cube) / (1 + cube);
        var band = 0;
        while (band < Clearness.Length && clearness >= Clearness[band]) band++;
        var circumsolar = Math.Max(0,
            Perez[band, 0] + Perez[band, 1] * clearnessParameter + Perez[band, 2] * zenith);
        var horizon = Perez[band, 3] + Perez[band, 4] * clearnessParameter + Perez[band, 5] * zenith;

        var cosNormal = Math.Max(0, cosIncidence);
        // Floored at cos 85° so the circumsolar term stays bounded near the horizon.
        var cosZenith = Math.Max(sinElevation, Math.Cos(85 * Math.PI / 180));
        poa.Sky = w.Dhi * 0.5 * (1 - circumsolar) * (1 + cosSlope);
        poa.Circumsolar = w.Dhi * circumsolar * cosNormal / cosZenith;
        poa.Horizon = w.Dhi * horizon * Math.Sqrt(Math.Max(0, 1 - cosSlope * cosSlope));
        // A negative diffuse sum is zeroed as a whole.
        if (poa.Sky + poa.Circumsolar + poa.Horizon < 0) poa.Sky = poa.Circumsolar = poa.Horizon = 0;
        return poa;
    }

    /// <summary>
    /// Incidence angle modifier by the ASHRAE model: a single coefficient b0 per module. Zero at
    /// or beyond 90 degrees.
    /// </summary>
    public static double AngleFactor(double cosIncidence, double b0)
    {
        if (cosIncidence <= 0) return 0;
        // For example, b0 = 0.05 at 60° gives 1 - 0.05 × (2 - 1) = 0.95.
        return Math.Max(0, 1 - b0 * (1 / cosIncidence - 1));
    }

    /// <summary>
    /// Incidence angle modifiers for the sky and ground diffuse, each at its effective angle of
    /// incidence for the tilt.
    /// </summary>
    public static void DiffuseFactors(double tiltDegrees, double b0, out double sky, out double ground)
    {
        var skyAngle = (59.7 - 0.1388 * tiltDegrees + 0.001497 * tiltDegrees * tiltDegrees) * Math.PI / 180;
        // At zero tilt the ground angle is 90°, which makes the ground factor 0.
        var groundAngle = (90 - 0.5788 * tiltDegrees + 0.002693 * tiltDegrees * tiltDegrees) * Math.PI / 180;
        sky = AngleFactor(Math.Cos(skyAngle), b0);
        ground = AngleFactor(Math.Cos(groundAngle), b0);
    }

    /// <summary>Cell temperature from the module's heat loss coefficients U0 and U1.</summary>
    public static double CellTemperature(double irradiance, double airTemperature, double wind, PvModule m)
        => airTemperature + irradiance / (m.HeatU0 + m.HeatU1 * wind);

    /// <summary>
    /// Array DC by the PVWatts model. Irradiance is stated effective (the corrected panel
    /// irradiance); the result is floored at zero.
    /// </summary>
    public static double DcPower(double effectiveIrradiance, double cellTemperature, double pdc0,
        double coefficientPercent)
    {
        // Rated at 1000 W/m² and 25 °C; at -0.4 %/°C and 45 °C, the output scales by 0.92.
        return Math.Max(0, effectiveIrradiance / 1000 * pdc0 * (1 + coefficientPercent / 100 * (cellTemperature - 25)));
    }

    /// <summary>Inverter efficiency at a DC input, by the PVWatts curve.</summary>
    public static double InverterEfficiency(double dc, double pac0, double nominalEfficiency)
    {
        // This check also keeps 0.0059 / ratio finite.
        if (dc <= 0) return 0;
        var ratio = dc / (pac0 / nominalEfficiency);
        // At rated DC input (ratio 1) the bracket is 0.9637, so efficiency equals
        // nominalEfficiency.
        return Math.Max(0, nominalEfficiency / 0.9637 * (-0.0162 * ratio - 0.0059 / ratio + 0.9858));
    }

    /// <summary>
    /// Output is clipped at pac0.
    /// </summary>
    public static double AcPower(double dc, double pac0, double nominalEfficiency)
        => Math.Min(pac0, InverterEfficiency(dc, pac0, nominalEfficiency) * dc);

    // Perez brightness coefficients per clearness band: circumsolar terms, then horizon terms.
    private static readonly double[,] Perez = {
        { -0.008, 0.588, -0.062, -0.06, 0.072, -0.022 },
        { 0.13, 0.683, -0.151, -0.019, 0.066, -0.029 },
        { 0.33, 0.487, -0.221, 0.055, -0.064, -0.026 },
        { 0.568, 0.187, -0.295, 0.109, -0.152, -0.014 },
        { 0.873, -0.392, -0.362, 0.226, -0.462, 0.001 },
        { 1.132, -1.237, -0.412, 0.288, -0.823, 0.056 },
        { 1.06, -1.6, -0.359, 0.264, -1.127, 0.131 },
        { 0.678, -0.327, -0.25, 0.156, -1.377, 0.251 },
    };
    /// <summary>
    /// Seven thresholds give eight bands, one per Perez row.
    /// </summary>
    private static readonly double[] Clearness = { 1.065, 1.23, 1.5, 1.95, 2.8, 4.5, 6.2 };
}
