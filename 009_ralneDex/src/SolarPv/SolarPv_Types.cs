using System;

using ralneDex.SolarField;

namespace ralneDex.SolarPv;

/// <summary>
/// Same members in the same order as HeliostatDisplay, so casting between them by int keeps the
/// meaning.
/// </summary>
public enum PvDisplay
{
   Automatic,
   Parts,
   Graphics
}

/// <summary>
/// The frame of a module row: center, axes and half extents.
/// </summary>

public struct PvFrame
{
   public Vec3 Center;
   public Vec3 U;
   public Vec3 V;
   public Vec3 N;
   /// <summary>
   /// Half extents, so the full size is twice each value: HalfAlong 5 gives a row 10 long.
   /// </summary>
   public double HalfAlong;
   public double HalfAcross;
   public double Rotation;
}

public enum PvMount
{
   Fixed,
   EastWest,
   SingleAxis,
   DualAxis
}

/// <summary>
/// The irradiance components on a module.
/// </summary>

public struct PvShade
{
   public double Beam;
   public double Shaded;
   public double Sky;
   public double Ground;
}

public enum PvSite
{
   Ground,
   Roof
}

public enum PvSizing
{
   Fill,
   Modules,
   Power
}

/// <summary>
/// One record of a weather file.
/// </summary>

public struct PvWeatherPoint
{
   public DateTime Utc;
   public double Hours;
   public double Ghi;
   public double Dni;
   public double Dhi;
   public double Temperature;
   public double Wind;
}
