/*
 * Holds a named gradient as ARGB integers plus a band count, and renders it to a 1×256 strip.
 * GetBitmap paints the colors with evenly spaced stops and flips the strip so the first color ends
 * at the bottom. Unless the count is 256, it calls AccumulateColors to turn the strip into flat
 * bands, then optionally turns it horizontal. Any exception makes GetBitmap return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FX64_Detector
{
    [Serializable]
    public class GradientProperties
    {
        private string _name = "";
        private List<int> _colors = new List<int>();
        private int _distinctColors = 16;
        public GradientProperties()
        {
        }
        public GradientProperties(string name, List<Color> colors, int distinctColors)
        {
            this.Name = name;
            // Colors are kept as ARGB integers and turned back into Color values when the bitmap
            // is drawn.
            this._colors = colors.Select(col => col.ToArgb()).ToList();
            this.DistinctColors = distinctColors;
        }
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        public List<int> Colors
        {
            get { return this._colors; }
            set { this._colors = value; }
        }
        public int DistinctColors
        {
            get { return this._distinctColors; }
            set { this._distinctColors = value; }
        }
        public Bitmap GetBitmap(bool bHorizontal = true)
        {
            try
            {
                Bitmap bm = new Bitmap(1, 256);
                Graphics g = Graphics.FromImage(bm);
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, 1, 256));

                LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, 256), Color.Black, Color.White);
                ColorBlend cb = new ColorBlend();
                float[] positions = new float[this.Colors.Count];
                for (int i = 0; i < this.Colors.Count; i++)
                {
                    // Stops run evenly from 0 to 1; for example, three colors get 0, 0.5 and 1.
                    positions[i] = i * 1f / (this.Colors.Count - 1f);
                }
                cb.Colors = this.Colors.Select(col => Color.FromArgb(col)).ToArray();
                cb.Positions = positions.ToArray();
                brush.InterpolationColors = cb;
                
                g.FillRectangle(brush, new Rectangle(0, 0, 1, 256));
                brush.Dispose();

                // A 180° turn of a one-pixel-wide strip reverses its rows, so Colors[0] moves to
                // the bottom row.
                bm.RotateFlip(RotateFlipType.Rotate180FlipNone);

                if (this.DistinctColors != 256)
                {
                    this.AccumulateColors(ref bm, this.DistinctColors);
                }

                if (bHorizontal)
                {
                    bm.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }

                return bm;
            }
            catch
            {
                return null;
            }
        }
        private void AccumulateColors(ref Bitmap forDisplay, int distinctColors)
        {
            try
            {
                Color[] newpalette = new Color[distinctColors];
                // Each band spans delta rows; 256 rows and 16 bands give 16 rows per band.
                double delta = (double)forDisplay.Height / distinctColors;
                for (int i = 0; i < distinctColors; i++)
                {
                    // Each band takes its color from its own top row.
                    newpalette[i] = forDisplay.GetPixel(0, (int)Math.Floor(i * delta));
                }
                Color final = Color.Black;
                if (this.Colors != null && this.Colors.Count > 0)
                {
                    final = Color.FromArgb(this.Colors[0]);
                }
                // The bottom band is set to exactly the first color, or black when there are none,
                // and is not taken from a sampled row.
                newpalette[newpalette.Length - 1] = final;

                for (int i = 0; i < forDisplay.Height; i++)
                {
                    // Row i falls in band floor(i / delta); with delta 16, row 37 goes to band 2.
                    forDisplay.SetPixel(0, i, newpalette[(int)Math.Floor(i / delta)]);
                }
            }
            catch
            {
            }
        }
        public override string ToString()
        {
            return this.Name;
        }
    }
}
