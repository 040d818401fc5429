/*
 * Turns a TirSpec into the revolved-optic description that RevolvedOpticPart inserts into or
 * updates in an Inventor assembly, and reads a spec back from a placed occurrence. Insert and
 * Update both go through Describe. Describe builds the profile first, so an invalid spec throws
 * before RevolvedOpticPart is called. The spec is written as text under the attribute named
 * SpecAttribute, and Read parses that same attribute, so Serialize and Parse must stay in step.
 */
using System;
using ralneDex.Catalog;
using ralneDex.Generators;
using Inventor;

namespace ralneDex.Collimator;

// Inventor side of the TIR collimator: builds, reads and updates the part from a spec.

static class TirPart
{
    internal const string Type = "TirCollimator";
    internal const string SpecAttribute = "FX64_TirCollimator";

    /// <summary>
    /// Looks up the refractive index for the spec's glass and wavelength and builds the profile.
    /// Error text is German only when the utility language is "Deutsch". A failed build becomes an
    /// ArgumentException carrying that text.
    /// </summary>
    internal static TirProfile Profile(TirSpec spec, out double refractiveIndex)
    {
        bool german = FX64_Utility.Language == "Deutsch";
        refractiveIndex = RevolvedOpticPart.RefractiveIndex(spec.Glass, spec.Wavelength);
        TirProfile profile;
        string reason;
        if (!TirProfile.TryBuild(spec, refractiveIndex, german, out profile, out reason))
        {
            throw new ArgumentException(reason);
        }
        return profile;
    }

    /// <summary>
    /// Returns null when the stored text does not split into seven fields.
    /// </summary>
    internal static TirSpec Read(ComponentOccurrence occurrence)
    {
        return TirSpec.Parse(RevolvedOpticPart.ReadSpec(occurrence, SpecAttribute));
    }

    internal static ComponentOccurrence Insert(TirSpec spec, Matrix position)
    {
        return RevolvedOpticPart.Insert(Describe(spec), position);
    }

    internal static void Update(ComponentOccurrence occurrence, TirSpec spec)
    {
        RevolvedOpticPart.Update(occurrence, Describe(spec));
    }

    static RevolvedOptic Describe(TirSpec spec)
    {
        double refractiveIndex;
        TirProfile profile = Profile(spec, out refractiveIndex);
        return new RevolvedOptic
        {
            Type = Type,
            SpecAttribute = SpecAttribute,
            Spec = spec.Serialize(),
            FeatureName = FX64_Utility.T("TIR-Kollimator", Lang.Tr("TIR collimator")),
            OtherFeatureName = FX64_Utility.T("TIR collimator", Lang.Tr("TIR-Kollimator")),
            Glass = spec.Glass,
            FileName = FX64_Utility.T("TIR-Kollimator", Lang.Tr("TIR collimator")) + " D" + spec.Diameter.ToString("0.###"),
            Description = FX64_Utility.T("TIR-Kollimator", Lang.Tr("TIR collimator")) + " D = " + spec.Diameter.ToString("0.###") + " mm, H = " + profile.Height.ToString("0.###") + " mm, " + spec.Glass,
            Segments = profile.Segments,
            FaceName = delegate (Face face)
            {
                // Inventor reports lengths in centimetres and the profile is in millimetres, hence
                // the factor 10. The front is the flat face at x = Height bounded by a single
                // edge. The sphere comes from revolving the closing arc of the central lens.
                Plane plane = face.Geometry as Plane;
                if (plane != null && Math.Abs(plane.RootPoint.X * 10 - profile.Height) < 0.001 && face.Edges.Count == 1)
                {
                    return "Front";
                }
                if (face.Geometry is Sphere)
                {
                    return "Back";
                }
                return null;
            }
        };
    }
}
