using System;
using System.Threading;

namespace ralneDex.SolarField;

/// <summary>
/// One sample of a day curve.
/// </summary>

public struct DaySample
{
   public double Hour;
   public double Power;
   public double SunElevation;
   public double ShadingBlockingLoss;
}

public enum FieldArrangement
{
   Surround,
   Efficiency
}

public enum FieldSizing
{
   Count,
   Power
}

public enum HeliostatDisplay
{
   Automatic,
   Parts,
   Graphics
}

/// <summary>
/// The efficiency figures and power of one heliostat.
/// </summary>

public struct HeliostatResult
{
   public double Cosine;
   public double Unshaded;
   public double Unblocked;
   public double Attenuation;
   public double Intercept;
   public double Power;
   public double Distance;
}

/// <summary>
/// A report job that runs with progress and cancellation.
/// </summary>

interface IReportJob : IDisposable
{
   /// <summary>
   /// Being IDisposable, each job should be disposed after Run. Progress passes a message and a
   /// double, and cancellation arrives through the token.
   /// </summary>
   string Run(bool list, Action<string, double> progress, CancellationToken cancel);
}

public enum SolarViewpoint
{
   SouthEast,
   SouthWest,
   Top,
   Current,
   CloseUp
}
