/*
 * Reads one lens-manufacturer XML file and turns each listed lens that fits a two-element cemented
 * achromat pattern into a CatalogLens. Load walks the Lens entries and sorts each lens's LensData
 * by XPosition. It then filters on the element types and on the shared cemented radius, and builds
 * the first element into the lens itself and the second into More. Text and Number read trimmed
 * child values, and Number gives 0 for missing or unreadable ones.
 */
using ralneDex.FX64_Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;

namespace ralneDex.Catalog;

internal static class ClassicLensFile
{
    internal static List<CatalogLens> Load(string file)
    {
        var result = new List<CatalogLens>();
        var root = XDocument.Load(file).Root;
        // Exceptions from XDocument.Load are not caught here; a readable file with any other root
        // element yields an empty list.
        if (root == null || root.Name.LocalName != "LensManufacturer") return result;
        var manufacturer = ((string)root.Element("ManufacturerName") ?? "").Trim();
        // Hyphens become spaces and the name is title-cased, so "SAMPLE-MAKER" becomes "Sample
        // Maker".
        var shown = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(manufacturer.Replace('-', ' ').ToLowerInvariant());
        foreach (var lens in root.Element("Lenses")?.Elements("Lens") ?? Enumerable.Empty<XElement>())
        {
            var elements = (lens.Element("Lenses")?.Elements("LensData") ?? Enumerable.Empty<XElement>()).OrderBy(p => Number(p, "XPosition")).ToList();
            var partNumber = ((string)lens.Element("LensModelName") ?? "").Trim();
            // Skips lenses with no model name or without exactly two elements, lenses that are not
            // Convex followed by Meniscus, and lenses whose meniscus front radius differs from the
            // convex back radius by more than 1e-6.
            if (partNumber == "" || elements.Count != 2 || Text(elements[0], "LensType") != "Convex" || Text(elements[1], "LensType") != "Meniscus" || Math.Abs(Number(elements[1], "Radius1") - Number(elements[0], "Radius2")) > 1e-6) continue;
            double focus = Number(lens, "EffectiveFocusLength"), diameter = Number(elements[0], "Diameter");
            var catalogLens = new CatalogLens { Manufacturer = shown, PartNumber = partNumber, Shape = "verkittet (2)", Description = "Achromat Ø" + diameter.ToString("0.###", CultureInfo.InvariantCulture) + " f=" + focus.ToString("0.##", CultureInfo.InvariantCulture),
                FocalLength = focus, Diameter = diameter, Thickness = Number(elements[0], "Thickness"), Radius1 = Number(elements[0], "Radius1"), Radius2 = -Number(elements[0], "Radius2"), Glass = Text(elements[0], "GlassType"), CatalogGlass = Text(elements[0], "GlassType"), Notes = FX64_Utility.T("Beschichtung nicht angegeben.", Lang.Tr("Coating not given.")) };
            catalogLens.More.Add(new CatalogElement { Thickness = Number(elements[1], "Thickness"), Radius1 = -Number(elements[1], "Radius1"), Radius2 = -Number(elements[1], "Radius2"), Diameter = Number(elements[1], "Diameter"), Glass = Text(elements[1], "GlassType"), CatalogGlass = Text(elements[1], "GlassType") });
            // Missing values read as 0 or "", so this drops lenses that lack a diameter, a
            // thickness or a glass name.
            if (catalogLens.Diameter > 0 && catalogLens.Thickness > 0 && catalogLens.Glass != "" && catalogLens.More[0].Thickness > 0 && catalogLens.More[0].Glass != "") result.Add(catalogLens);
        }
        return result;
    }

    private static string Text(XElement parent, string name) => ((string)parent.Element(name) ?? "").Trim();
    private static double Number(XElement parent, string name) => double.TryParse(Text(parent, name), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0;
}
