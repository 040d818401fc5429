/*
 * Describes iris diaphragms in millimetres and keeps a small fixed catalog of them. IrisSpec holds
 * one iris's sizes. Its Check method tests them together with a chosen aperture and post height
 * and returns the first failed rule as a message, or null when all pass. IrisCatalog builds its
 * entry list once and looks entries up by article.
 */
using System;
using System.Collections.Generic;

namespace ralneDex.Accessories
{
    internal sealed class IrisSpec
    {
        /// <summary>
        /// Fixed part dimensions in millimetres that apply to every iris, whatever catalog entry or
        /// own sizes are used.
        /// </summary>
        internal const double BladeThickness = 0.2;
        internal const double ClosedAperture = 0.01;
        internal const double PostDiameter = 12.7;
        internal const double PostGap = 0.01;

        internal string Manufacturer = "";
        internal string Article = "";
        /// <summary>
        /// Trim drops the separating space when Manufacturer is empty, as for a spec with own
        /// dimensions.
        /// </summary>
        internal string Title => (Manufacturer + " " + Article).Trim();
        internal string Source = "";
        internal double MinAperture;
        internal double MaxAperture;
        internal double OuterDiameter;
        internal double Thickness;

        /// <summary>
        /// Rules are tested in order and only the first failure is reported. The aperture range
        /// allows 1e-9 mm of slack at both ends. A post height of 0 means no post and skips the
        /// post rule. Otherwise the post must reach at least 1 mm past the outer radius, so an
        /// outer diameter of 43.69 mm gives a minimum of 22.845 mm.
        /// </summary>
        internal string Check(double aperture, double postHeight, bool german)
        {
            if (MinAperture < 0 || MaxAperture <= MinAperture)
                return german ? "Die größte Öffnung muss größer als die kleinste sein." : Lang.Tr("The maximum aperture must exceed the minimum.");
            if (OuterDiameter < MaxAperture + 2)
                return german ? "Der Außendurchmesser muss mindestens 2 mm größer als die größte Öffnung sein." : Lang.Tr("The outer diameter must exceed the maximum aperture by at least 2 mm.");
            if (Thickness < 0.4)
                return german ? "Die Dicke muss mindestens 0,4 mm betragen." : Lang.Tr("The thickness must be at least 0.4 mm.");
            if (aperture < MinAperture - 1e-9 || aperture > MaxAperture + 1e-9)
                return german ? $"Die Öffnung muss zwischen {MinAperture:0.###} und {MaxAperture:0.###} mm liegen."
                    : Lang.Trf(System.Runtime.CompilerServices.FormattableStringFactory.Create(
                        "The aperture must be between {0:0.###} and {1:0.###} mm.", MinAperture, MaxAperture));
            if (postHeight != 0 && postHeight < OuterDiameter / 2 + 1)
                return german ? $"Die Pfostenhöhe muss mindestens {OuterDiameter / 2 + 1:0.##} mm betragen (Achse bis Pfostenfuß)."
                    : Lang.Trf(System.Runtime.CompilerServices.FormattableStringFactory.Create(
                        "The post height must be at least {0:0.##} mm (axis to bottom of the post).", OuterDiameter / 2 + 1));
            return null;
        }
    }

    internal static class IrisCatalog
    {
        /// <summary>
        /// Computed on each read, but Entry reads it once per entry when Entries is built, so
        /// entries keep the text chosen at that moment.
        /// </summary>
        private static string Source =>
            FX64_Utility.T("3doptix.com, nicht beim Hersteller geprüft", Lang.Tr("3doptix.com, not verified with the manufacturer"));

        /// <summary>
        /// Case-insensitive exact match on the article. Returns null for an empty or unknown
        /// article, which callers treat as own dimensions.
        /// </summary>
        internal static IrisSpec Find(string article)
        {
            foreach (var spec in Entries)
                if (string.Equals(spec.Article, article, StringComparison.OrdinalIgnoreCase)) return spec;
            return null;
        }

        private static IrisSpec Entry(string article, double min, double max, double outer, double thickness) => new()
        {
            Manufacturer = "Thorlabs", Article = article, Source = Source,
            MinAperture = min, MaxAperture = max, OuterDiameter = outer, Thickness = thickness
        };

        /// <summary>
        /// The dialog's article list uses the same indices, so the order of entries matters there.
        /// ID25Z has a minimum aperture of 0, which Check accepts because it rejects only negative
        /// minima.
        /// </summary>
        internal static readonly IReadOnlyList<IrisSpec> Entries = new[]
        {
            Entry("ID12SS", 0.9, 12, 26.42, 5.842),
            Entry("ID25",   1.0,  25, 43.69, 6.604),
            Entry("ID25Z",  0.0,  25, 44.7,  8.128),
            Entry("ID50/M", 2.0,  50, 79.4,  8.9)
        };
    }
}
