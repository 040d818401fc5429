/*
 * Holds the settings of a light guide in public fields with defaults, and turns them into one
 * semicolon-separated line and back. Serialize always writes seven fields in a fixed order. Parse
 * reads the same order: the diameter and glass come first, and the other five are read only when
 * all seven are present. The cladding is kept as text, and CladdingIndex reads it as a number when
 * it can.
 */
using System;
using System.Globalization;

namespace ralneDex.LightGuide
{
    internal sealed class LightGuideSpec
    {
        public double Diameter = 6;
        public string Glass = "PMMA";
        public LightGuideMantle Mantle;
        public string Cladding = "1.40";
        public double Reflectance = 90;
        public string EntryCoating = "";
        public string ExitCoating = "";

        internal string Serialize()
        {
            return string.Join(";", new[]
            {
                Diameter.ToString("R", CultureInfo.InvariantCulture), Glass, Mantle.ToString(), Cladding,
                Reflectance.ToString("R", CultureInfo.InvariantCulture), EntryCoating, ExitCoating
            });
        }

        internal static LightGuideSpec Parse(string text)
        {
            var parts = (text ?? "").Split(';');
            // With fewer than two fields there is no diameter and glass, so null is returned. With
            // two to six fields the later settings keep their defaults.
            if (parts.Length < 2) return null;
            var spec = new LightGuideSpec
            {
                Diameter = double.Parse(parts[0], CultureInfo.InvariantCulture),
                Glass = parts[1],
            };
            if (parts.Length >= 7)
            {
                // If the mantle name does not parse, Mantle is left at the enum's default value
                // instead of throwing.
                Enum.TryParse(parts[2], out spec.Mantle);
                spec.Cladding = parts[3];
                spec.Reflectance = double.Parse(parts[4], CultureInfo.InvariantCulture);
                spec.EntryCoating = parts[5];
                spec.ExitCoating = parts[6];
            }
            return spec;
        }

        /// <summary>
        /// Returns false for cladding text that is not a number. Both " 1,40 " and "1.40" give
        /// 1.40.
        /// </summary>
        internal bool CladdingIndex(out double index)
        {
            return double.TryParse((Cladding ?? "").Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out index);
        }
    }
}
