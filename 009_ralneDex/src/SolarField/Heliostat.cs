using System.Xml.Serialization;

namespace ralneDex.SolarField;

/// <summary>One mirror of the field: its position and ring, and its current orientation.</summary>
public class Heliostat
{
    [XmlAttribute] public double X, Y;          // east / north of the reference point, metres
    [XmlAttribute] public int    Ring;          // 0 = innermost
    /// <summary>
    /// Position and ring go to XML as attributes. The orientation is never saved.
    /// </summary>
    [XmlIgnore]    public double Azimuth;       // degrees, compass
    [XmlIgnore]    public double Elevation;     // degrees above horizon
    [XmlIgnore]    public bool   Limited;
}
