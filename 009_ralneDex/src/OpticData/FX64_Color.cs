using System;

namespace OpticData
{
    /// <summary>
    /// A colour as it is stored with spectra, coatings and settings (XML and ray files): red,
    /// green and blue, 0..255.
    /// </summary>
    [Serializable()]
    public class FX64_Color
    {
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }

        public FX64_Color()
        {
        }

        public FX64_Color(int r, int g, int b)
        {
            R = r;
            G = g;
            B = b;
        }

        public FX64_Color(System.Drawing.Color color) : this(color.R, color.G, color.B)
        {
        }

        public static FX64_Color FromSystemDrawingColor(System.Drawing.Color color)
        {
            return new FX64_Color(color);
        }

        public System.Drawing.Color AsSystemDrawingColor()
        {
            return System.Drawing.Color.FromArgb(R, G, B);
        }
    }
}
