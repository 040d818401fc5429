using System;
using ralneDex.Generators;
using Inventor;

namespace ralneDex.Fresnel;

// Inventor side of the Fresnel lens, after Collimator/TirPart: builds, reads and updates the
// part from a spec.

static class FresnelPart
{
    internal const string Type = "FresnelLens";
    internal const string SpecAttribute = "FX64_FresnelLens";

    /// <summary>
    /// Throws ArgumentException with the localized reason when the spec cannot be built.
    /// <paramref name="focalFromFormula"/> is the focal length of the centre cap by the
    /// plano-convex lensmaker's formula f = R / (n − 1), a check of the built profile.
    /// </summary>
    internal static FresnelProfile Profile(FresnelSpec spec, out double focalFromFormula)
    {
        bool german = FX64_Utility.Language == "Deutsch";
        double n = RevolvedOpticPart.RefractiveIndex(spec.Glass, spec.Wavelength);
        if (!FresnelProfile.TryBuild(spec, n, german, out FresnelProfile profile, out string reason))
            throw new ArgumentException(reason);
        focalFromFormula = profile.CapRadius / (n - 1);
        return profile;
    }

    internal static FresnelSpec Read(ComponentOccurrence occurrence)
    {
        return FresnelSpec.Parse(RevolvedOpticPart.ReadSpec(occurrence, SpecAttribute));
    }

    internal static ComponentOccurrence Insert(FresnelSpec spec, Matrix position)
    {
        return RevolvedOpticPart.Insert(Describe(spec), position);
    }

    internal static void Update(ComponentOccurrence occurrence, FresnelSpec spec)
    {
        RevolvedOpticPart.Update(occurrence, Describe(spec));
    }

    static RevolvedOptic Describe(FresnelSpec spec)
    {
        FresnelProfile profile = Profile(spec, out _);
        // The plain face lies on the side away from the grooves, at -sign·t/2 (FresnelProfile).
        double plain = (spec.GroovesToFocus ? -1 : 1) * spec.Thickness / 2;
        return new RevolvedOptic
        {
            Type = Type,
            SpecAttribute = SpecAttribute,
            Spec = spec.Serialize(),
            FeatureName = FX64_Utility.T("Fresnellinse", Lang.Tr("Fresnel lens")),
            OtherFeatureName = FX64_Utility.T("Fresnel lens", Lang.Tr("Fresnellinse")),
            Glass = spec.Glass,
            FileName = FX64_Utility.T("Fresnellinse", Lang.Tr("Fresnel lens")) + " f" + spec.FocalLength.ToString("0.###") + " D" + spec.Diameter.ToString("0.###"),
            Description = FX64_Utility.T("Fresnellinse", Lang.Tr("Fresnel lens")) + " f = " + spec.FocalLength.ToString("0.###") + " mm, D = " + spec.Diameter.ToString("0.###") + " mm, " + profile.Grooves + " " + FX64_Utility.T("Rillen", Lang.Tr("grooves")) + ", " + spec.Glass,
            Segments = profile.Segments,
            FaceName = delegate (Face face)
            {
                // The Inventor API works in centimetres, so X·10 is in mm. The plain face is the
                // plane disc bounded by a single edge; the grooved side faces the focus or not.
                Plane plane = face.Geometry as Plane;
                if (plane != null && Math.Abs(plane.RootPoint.X * 10 - plain) < 0.001 && face.Edges.Count == 1)
                    return "Front";
                return null;
            }
        };
    }
}
