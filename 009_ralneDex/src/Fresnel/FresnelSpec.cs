using System.Globalization;

namespace ralneDex.Fresnel;

// One set of Fresnel lens parameters, after Collimator/TirSpec. The grooves follow a
// plano-convex lens of the focal length; ByWidth makes Groove the radial width of each groove,
// otherwise its height. Units: mm, degrees, wavelength in nm.

sealed class FresnelSpec
{
    public double FocalLength = 100;
    public double Diameter = 50;
    public double Thickness = 3;
    public bool ByWidth = true;
    public double Groove = 1;
    public double Draft = 2;
    public bool GroovesToFocus = true;
    public string Glass = "PMMA";
    public double Wavelength = 587.6;

    /// <summary>
    /// Glass goes last, so a ';' in its name survives Parse, which splits into at most 9 fields.
    /// "R" with invariant culture round-trips the numbers.
    /// </summary>
    internal string Serialize()
    {
        return string.Join(";", Number(FocalLength), Number(Diameter), Number(Thickness), ByWidth ? "1" : "0",
            Number(Groove), Number(Draft), GroovesToFocus ? "1" : "0", Number(Wavelength), Glass);
    }

    internal static FresnelSpec Parse(string text)
    {
        string[] p = (text ?? "").Split(new[] { ';' }, 9);
        double Value(int i) => double.Parse(p[i], CultureInfo.InvariantCulture);
        // Fewer than 9 fields returns null. A non-numeric field makes double.Parse throw rather
        // than return null.
        if (p.Length != 9) return null;
        return new FresnelSpec
        {
            FocalLength = Value(0), Diameter = Value(1), Thickness = Value(2), ByWidth = p[3] == "1",
            Groove = Value(4), Draft = Value(5), GroovesToFocus = p[6] == "1", Wavelength = Value(7), Glass = p[8]
        };
    }

    static string Number(double value) => value.ToString("R", CultureInfo.InvariantCulture);
}
