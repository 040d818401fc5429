using System;
namespace ralneDex.SolarPv;

/// <summary>
/// One moment of the year over the plant: the sun, the weather, the table
/// frames and what each table receives and yields.
/// </summary>
public sealed class PvInstant
{
    public DateTime Utc;
    public SolarField.SunState Sun;
    public PvWeatherPoint Weather;
    public PvFrame[] Frames;
    public double[] Irradiance;
    public double[] Shading;
    public double[] Power;
    public double PlaneIrradiance;
    public double CellTemperature;
    public double ShadedArea;
    public PvChain Chain;
    /// <summary>
    /// Share of plane irradiance lost to shade: 800 on the plane and 720 shaded give 0.1; 0 with no
    /// plane irradiance.
    /// </summary>
    public double ShadingLoss => Chain.Plane > 0 ? 1 - Chain.Shaded / Chain.Plane : 0;
}

/// <summary>Power chain averages.</summary>
public struct PvChain
{
    public double Plane, Shaded, Effective;
    public double DcModule, Dc, Inverted;
    public double Clipped, Ac;
    /// <summary>
    /// Adds each field times weight, so summing with weights that add to 1 gives an average.
    /// </summary>
    public void Add(PvChain o, double weight)
    {
        Plane += o.Plane * weight; Shaded += o.Shaded * weight; Effective += o.Effective * weight;
        DcModule += o.DcModule * weight; Dc += o.Dc * weight; Inverted += o.Inverted * weight;
        Clipped += o.Clipped * weight; Ac += o.Ac * weight;
    }
}

/// <summary>One month of the year over the plant.</summary>
public sealed class PvMonth
{
    public int Number;
    public double Ghi, Plane;
    public PvChain Chain;
    public double Temperature;
}

/// <summary>The year over the plant.</summary>
public sealed class PvYear
{
    public string Weather = "";
    public List<PvMonth> Months = [];
    public PvChain Chain;
    public double Ghi, Plane;
    /// <summary>
    /// 12 by 24 grid, one cell per month and hour of day.
    /// </summary>
    public double[,] MeanPower = new double[12, 24];
    public double[,] ShadingLoss = new double[12, 24];
    public double PeakPower, PeakAc;
    /// <summary>
    /// An Ac of 2,500,000 gives 2500.
    /// </summary>
    public double Energy => Chain.Ac / 1000;
    public double SpecificYield => PeakPower > 0 ? Chain.Ac / PeakPower : 0;
    /// <summary>
    /// Zero unless both plane irradiance and peak power are positive.
    /// </summary>
    public double PerformanceRatio => Plane > 0 && PeakPower > 0
        ? Chain.Ac / (PeakPower * Plane) : 0;
}
