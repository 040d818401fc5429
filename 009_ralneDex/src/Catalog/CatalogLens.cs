/*
 * Holds one catalog lens, keeping its first element in its own fields and any further elements in
 * More, and derives totals, per-element views and axial positions from them. Element turns one
 * element into a standalone single-element lens, and ElementCenter places each element along an
 * axis centred on the whole stack. Save and Load keep the catalog as UTF-8 tab-separated text with
 * one header row. Load finds columns by header name, so their order in the file may vary. Further
 * elements are packed into the last column, with '|' between elements and ';' between their
 * values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ralneDex.Catalog
{

    /// <summary>
    /// Eine Linse aus dem Katalog, Maße in Millimeter, aus einem oder
    /// mehreren Elementen.
    /// </summary>
    internal sealed class CatalogLens
    {
        #region Daten

        internal const string Ball = "Kugel";

        public string Manufacturer = "";
        public string PartNumber = "";
        public string Description = "";
        public double Diameter;            // Durchmesser des ersten Elements
        public double Thickness;           // Mittendicke des ersten Elements
        public double Radius1;             // erstes Element – mm, + konvex
        public double Radius2;             // 0 = eben
        public double Aperture1;           // freie Öffnung Fläche 1
        public double Aperture2;           // freie Öffnung Fläche 2
        public double FocalLength;
        public string Shape = "";         // Form
        public string Glass = "";          // Name für FX64
        public string CatalogGlass = "";
        public string Coating1 = "";
        public string Coating2 = "";
        public string CatalogCoating = "";
        public string Notes = "";

        /// <summary>
        /// Elemente ab dem zweiten, von vorn nach hinten, lückenlos
        /// aneinandergereiht; maßgeblich ist ihre Mittendicke. Leer bei
        /// einer Linse aus einem Element.
        /// </summary>
        public List<CatalogElement> More = new List<CatalogElement>();

        /// <summary>
        /// Joined with '|', e.g. manufacturer "M" and part "P1" give "M|P1"; CatalogLensPart writes
        /// this onto the inserted occurrence as the article attribute.
        /// </summary>
        public string Key => Manufacturer + "|" + PartNumber;

        public int ElementCount => 1 + More.Count;

        /// <summary>
        /// The elements touch, so the summed centre thicknesses are the axial length of the whole
        /// lens, e.g. 4 + 2.5 = 6.5 mm.
        /// </summary>
        public double TotalThickness =>
            Thickness + More.Sum(e => e.Thickness);

        /// <summary>
        /// Starts from the first element's diameter, so a lens with no further elements yields its
        /// own Diameter.
        /// </summary>
        public double MaxDiameter =>
            More.Aggregate(Diameter, (d, e) => Math.Max(d, e.Diameter));

        /// <summary>Alle Glasnamen, von vorn nach hinten.</summary>
        public IEnumerable<string> Glasses =>
            new[] { Glass }.Concat(More.Select(e => e.Glass));

        /// <summary>
        /// Ein Element der Linse als eigenständige Linse mit eigener
        /// Artikelnummer und eigenem Glas.
        /// </summary>
        internal CatalogLens Element(int index)
        {
            // A single-element lens returns itself rather than a copy, so its part number gets no
            // suffix, and changes to the result change this lens.
            if (More.Count == 0 && index == 0) return this;
            // Part numbers get a 1-based suffix, e.g. "P1" at index 1 becomes "P1 2". Focal
            // length, coatings and notes are not carried over.
            CatalogLens e = new CatalogLens()
            {
                Manufacturer = Manufacturer,
                PartNumber = PartNumber + " " + (index + 1),
                Description = Description,
                Shape = Shape,
            };

            if (index == 0)
            {
                e.Diameter = Diameter;
                e.Thickness = Thickness;
                e.Radius1 = Radius1;
                e.Radius2 = Radius2;
                e.Aperture1 = Aperture1;
                e.Aperture2 = Aperture2;
                e.Glass = Glass;
                e.CatalogGlass = CatalogGlass;
            }
            else
            {
                // More starts at the second element, hence index - 1. An index past ElementCount -
                // 1 makes the list throw.
                CatalogElement c = More[index - 1];
                e.Diameter = c.Diameter;
                e.Thickness = c.Thickness;
                e.Radius1 = c.Radius1;
                e.Radius2 = c.Radius2;
                e.Aperture1 = c.Aperture1;
                e.Aperture2 = c.Aperture2;
                e.Glass = c.Glass;
                e.CatalogGlass = c.CatalogGlass;
            }

            return e;
        }

        /// <summary>
        /// Mitte des Elements entlang der Achse, die Gesamtdicke um x=0
        /// zentriert, in mm.
        /// </summary>
        internal double ElementCenter(int index)
        {
            // Trace with thicknesses 4 and 2: the total is 6, so start is -3. Index 0 gives -3 +
            // 4/2 = -1. Index 1 first adds 4 to get 1, then 1 + 2/2 = 2.
            double start = -TotalThickness / 2;
            for (int i = 0; i < index; i++)
                start += i == 0 ? Thickness : More[i - 1].Thickness;
            return start + (index == 0 ? Thickness : More[index - 1].Thickness) / 2;
        }

        #endregion Daten

        #region Datei

        /// <summary>
        /// This order sets the column order Save writes and the positions Cell(0)…Cell(17) that
        /// Load reads; only the last column may be absent from a file.
        /// </summary>
        private static readonly string[] Columns = new[] {
            "Hersteller", "Artikel", "Beschreibung", "Form",
            "Durchmesser_mm", "Mittendicke_mm", "Radius1_mm", "Radius2_mm",
            "FreieOeffnung1_mm", "FreieOeffnung2_mm", "Brennweite_mm",
            "Glas", "GlasKatalog", "Beschichtung1", "Beschichtung2",
            "BeschichtungKatalog", "Hinweise", "WeitereElemente" };

        /// <summary>
        /// Invariant culture gives a decimal point in every locale, with up to ten decimals and no
        /// trailing zeros, e.g. 12.5 → "12.5", 3.0 → "3".
        /// </summary>
        private static string N(double v) => v.ToString("0.##########",
            CultureInfo.InvariantCulture);

        /// <summary>
        /// Empty or unreadable text gives 0. Load then rejects a lens or element whose diameter or
        /// thickness is 0.
        /// </summary>
        private static double Parse(string text) =>
            double.TryParse(text, NumberStyles.Float,
                CultureInfo.InvariantCulture, out double v) ? v : 0;

        /// <summary>Je weiterem Element sechs Größen und zwei Namen.</summary>
        private string[] Values()
        {
            // Each further element becomes eight ';'-joined fields, and elements are joined with
            // '|'; no further elements give "". The field order (thickness first) differs from the
            // main columns and must match ParseElement's indices.
            string more = string.Join("|", More.Select(e => string.Join(";", new[] {
                N(e.Thickness), N(e.Radius1), N(e.Radius2), N(e.Diameter),
                N(e.Aperture1), N(e.Aperture2), e.Glass, e.CatalogGlass })));

            return new[] { Manufacturer, PartNumber, Description, Shape,
                N(Diameter), N(Thickness), N(Radius1), N(Radius2),
                N(Aperture1), N(Aperture2), N(FocalLength), Glass, CatalogGlass,
                Coating1, Coating2, CatalogCoating, Notes, more };
        }

        private static CatalogElement ParseElement(string text)
        {
            string[] c = text.Split(';');
            // Fewer than eight fields mark the element invalid; any extra fields are ignored.
            if (c.Length < 8) return null;
            CatalogElement e = new CatalogElement
            {
                Thickness = Parse(c[0]), Radius1 = Parse(c[1]), Radius2 = Parse(c[2]),
                Diameter = Parse(c[3]), Aperture1 = Parse(c[4]), Aperture2 = Parse(c[5]),
                Glass = c[6], CatalogGlass = c[7],
            };
            // An element needs a positive diameter and thickness and a glass name, otherwise it
            // counts as invalid.
            return e.Diameter > 0 && e.Thickness > 0 && e.Glass != "" ? e : null;
        }

        /// <summary>Schreibt den Katalog als tabulatorgetrennte Textdatei.</summary>
        internal static void Save(string file, IEnumerable<CatalogLens> lenses)
        {
            StringBuilder text = new StringBuilder(string.Join("\t", Columns)).Append("\r\n");
            foreach (CatalogLens l in lenses)
                text.Append(string.Join("\t", l.Values().Select(
                    v => v.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ')))).Append("\r\n");
            // UTF8Encoding(true) writes a byte-order mark at the start of the file.
            File.WriteAllText(file, text.ToString(), new UTF8Encoding(true));

        }

        internal static List<CatalogLens> Load(string file)
        {
            List<CatalogLens> result = new List<CatalogLens>();
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);
            if (lines.Length == 0) return result;

            List<string> header = lines[0].Split('\t').ToList();
            // For each known column, its position in the header, or -1 if the header lacks it.
            int[] index = Columns.Select(c => header.IndexOf(c)).ToArray();
            // Any missing column except the last one throws InvalidDataException and loads
            // nothing.
            if (index.Take(Columns.Length - 1).Any(i => i < 0))
                throw new InvalidDataException(FX64_Utility.T("Spalten fehlen in ", Lang.Tr("Columns missing in ")) + file);

            foreach (string line in lines.Skip(1))
            {
                string[] c = line.Split('\t');
                // A column absent from the header, or a line shorter than the header, reads as "".
                string Cell(int column) => index[column] < 0 || index[column] >= c.Length
                    ? "" : c[index[column]];

                CatalogLens l = new CatalogLens
                {
                    Manufacturer = Cell(0), PartNumber = Cell(1), Description = Cell(2),
                    Shape = Cell(3),
                    Diameter = Parse(Cell(4)), Thickness = Parse(Cell(5)),
                    Radius1 = Parse(Cell(6)), Radius2 = Parse(Cell(7)),
                    Aperture1 = Parse(Cell(8)), Aperture2 = Parse(Cell(9)),
                    FocalLength = Parse(Cell(10)), Glass = Cell(11),
                    CatalogGlass = Cell(12), Coating1 = Cell(13), Coating2 = Cell(14),
                    CatalogCoating = Cell(15), Notes = Cell(16),
                };
                // RemoveEmptyEntries makes an empty last column yield no further elements rather
                // than one invalid element.
                List<CatalogElement> more = Cell(17).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(ParseElement).ToList();
                // One invalid element drops the whole lens without notice, so a multi-element lens
                // is never loaded with elements missing.
                if (more.Any(e => e == null)) continue;
                l.More = more;
                // Lenses without a part number, positive diameter and thickness, or glass are
                // skipped. Repeated keys are not checked, so both copies are kept.
                if (l.PartNumber != "" && l.Diameter > 0 && l.Thickness > 0 && l.Glass != "")
                    result.Add(l);
            }
            return result;
        }
        #endregion Datei
    }
}
