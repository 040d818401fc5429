using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace ralneDex.Symbols
{
    // Supplies the lens symbols: drawn as vectors where a drawing exists,
    // otherwise the resource bitmap magnified 1.15 times with bicubic
    // interpolation. Results are cached per name and variant.
    internal static class LensPictures
    {
        internal const float Scale = 1.15f;

        private static readonly Dictionary<string, Bitmap> Cache = new Dictionary<string, Bitmap>();

        internal static Bitmap Get(string name) => Load(name, true);

        internal static Bitmap Plain(string name) => Load(name, false);

        private static Bitmap Load(string name, bool glass)
        {
            // The glass and plain variants of a name are cached under separate keys. Every caller
            // of a key gets the same Bitmap instance.
            string key = name + (glass ? "|g" : "|p");
            if (Cache.TryGetValue(key, out var cached))
                return cached;

            Bitmap magnified;
            try
            {
                // A "_light" suffix selects the drawing without the dark
                // colours; the suffixes "_light" and "_dark" are stripped from
                // the symbol name.
                bool dark = name.EndsWith("_light", StringComparison.OrdinalIgnoreCase);
                // Draw receives !dark, so names without a suffix and "_dark" names get the dark
                // colours. 6 and 5 are the lengths of "_light" and "_dark".
                string baseName = dark ? name[..^6] : name.EndsWith("_dark", StringComparison.OrdinalIgnoreCase) ? name[..^5] : name;
                // The parabola with a hole is drawn as the same symbol
                if (baseName == "Parabola1") baseName = "Parabola";

                magnified = LensDrawings.Draw(baseName, !dark, glass);
                if (magnified == null)
                {
                    // The resource lookup uses the full name, suffix included.
                    using var source = (Bitmap)Properties.Resources.ResourceManager.GetObject(name);
                    magnified = Resize(source);
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                magnified = (Bitmap)Properties.Resources.ResourceManager.GetObject(name);
            }
            // The result is cached even when it is null, so a failing name is never retried.
            Cache[key] = magnified;
            return magnified;
        }

        private static Bitmap Resize(Bitmap source)
        {
            // For example, 200 x 100 becomes 230 x 115.
            var magnified = new Bitmap((int)Math.Round(source.Width * Scale),
                (int)Math.Round(source.Height * Scale), PixelFormat.Format32bppArgb);

            using (var graph = Graphics.FromImage(magnified))
            using (var attributes = new ImageAttributes())
            {
                graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graph.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // Mirroring the source at its borders keeps bicubic sampling from blending the
                // edge pixels with empty surroundings.
                attributes.SetWrapMode(WrapMode.TileFlipXY);

                graph.DrawImage(source, new Rectangle(0, 0, magnified.Width, magnified.Height),
                    0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
            }
            return magnified;
        }
    }
}
