/*
 * Serves every image of the add-in through one ResourceManager subclass, so the typed properties
 * and name lookups agree. Each property asks the manager for its name. The manager draws the three
 * colour scales by calling back into the static properties, and builds any other name as a
 * placeholder whose size and fill follow from the name. Nothing is cached: every access draws a
 * new Bitmap that belongs to the caller.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Resources;

namespace ralneDex.Properties
{
    /// <summary>
    /// The add-in's images in their plainest form (no image files are in the tree): the colour
    /// scales of the detector maps are drawn here (256 rows, the lowest value at the bottom);
    /// every other image is a blank placeholder of its size (button faces and 24x24 icons) in the
    /// colour of its theme. ResourceManager.GetObject answers the same images by name.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Overriding both GetObject overloads means no compiled resource lookup runs, so any name,
        /// known or not, yields a drawn bitmap.
        /// </summary>
        private static readonly ImageResources manager = new ImageResources();

        /// <summary>
        /// Code that looks up images by name through this manager gets the same bitmaps as the
        /// typed properties below.
        /// </summary>
        internal static ResourceManager ResourceManager => manager;

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Six stops spread evenly over the 256 rows: black at the bottom, red at the top.
        /// HeatColorScale adds white as a seventh stop above red, and WhiteToBlackScale runs from
        /// black at the bottom to white at the top.
        /// </summary>
        internal static Bitmap HeatSpectrum => Scale(Color.Black, Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red);
        internal static Bitmap HeatColorScale => Scale(Color.Black, Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red, Color.White);
        internal static Bitmap WhiteToBlackScale => Scale(Color.Black, Color.White);

        /// <summary>
        /// These properties differ only in the name passed on. For example, Absorber has neither a
        /// 24x24 suffix nor a Dark or Light prefix, so it comes back as a transparent 200x120
        /// bitmap.
        /// </summary>
        internal static Bitmap Absorber => Image("Absorber");
        internal static Bitmap Absorber_Light => Image("Absorber_Light");
        internal static Bitmap Biconcave => Image("Biconcave");
        internal static Bitmap Biconcave_Light => Image("Biconcave_Light");
        internal static Bitmap Biconvex => Image("Biconvex");
        internal static Bitmap Biconvex_Light => Image("Biconvex_Light");
        internal static Bitmap Concave => Image("Concave");
        internal static Bitmap Concave_Light => Image("Concave_Light");
        internal static Bitmap Convex => Image("Convex");
        internal static Bitmap Convex_Light => Image("Convex_Light");
        internal static Bitmap DarkNormal => Image("DarkNormal");
        /// <summary>
        /// The 24x24 suffix sets the size and the Dark prefix sets the fill, so this is a 24x24
        /// bitmap filled with the dark grey (53, 56, 57).
        /// </summary>
        internal static Bitmap DarkNormalDelete24x24 => Image("DarkNormalDelete24x24");
        internal static Bitmap DarkNormalDown => Image("DarkNormalDown");
        internal static Bitmap DarkNormalEdit24x24 => Image("DarkNormalEdit24x24");
        internal static Bitmap DarkNormalNew24x24 => Image("DarkNormalNew24x24");
        internal static Bitmap DarkNormalUp => Image("DarkNormalUp");
        internal static Bitmap DarkOver => Image("DarkOver");
        internal static Bitmap DarkOverDelete24x24 => Image("DarkOverDelete24x24");
        internal static Bitmap DarkOverDown => Image("DarkOverDown");
        internal static Bitmap DarkOverEdit24x24 => Image("DarkOverEdit24x24");
        internal static Bitmap DarkOverNew24x24 => Image("DarkOverNew24x24");
        internal static Bitmap DarkOverUp => Image("DarkOverUp");
        internal static Bitmap Ellipse => Image("Ellipse");
        internal static Bitmap Ellipse_Light => Image("Ellipse_Light");
        internal static Bitmap GlasPlate => Image("GlasPlate");
        internal static Bitmap GlassPlate => Image("GlassPlate");
        internal static Bitmap GlassPlate_Light => Image("GlassPlate_Light");
        internal static Bitmap Grating_Dark => Image("Grating_Dark");
        internal static Bitmap Grating_Light => Image("Grating_Light");
        internal static Bitmap LightNormal => Image("LightNormal");
        internal static Bitmap LightNormalDelete24x24 => Image("LightNormalDelete24x24");
        internal static Bitmap LightNormalDown => Image("LightNormalDown");
        internal static Bitmap LightNormalEdit24x24 => Image("LightNormalEdit24x24");
        internal static Bitmap LightNormalNew24x24 => Image("LightNormalNew24x24");
        internal static Bitmap LightNormalUp => Image("LightNormalUp");
        internal static Bitmap LightOver => Image("LightOver");
        internal static Bitmap LightOverDelete24x24 => Image("LightOverDelete24x24");
        internal static Bitmap LightOverDown => Image("LightOverDown");
        internal static Bitmap LightOverEdit24x24 => Image("LightOverEdit24x24");
        internal static Bitmap LightOverNew24x24 => Image("LightOverNew24x24");
        internal static Bitmap LightOverUp => Image("LightOverUp");
        internal static Bitmap Meniskus => Image("Meniskus");
        internal static Bitmap Meniskus_Light => Image("Meniskus_Light");
        /// <summary>
        /// GetObject counts this name as light, but it has no Dark or Light prefix, so it is still
        /// drawn transparent at 200x120.
        /// </summary>
        internal static Bitmap Mirror_White => Image("Mirror_White");
        internal static Bitmap Movie => Image("Movie");
        internal static Bitmap Parabola1 => Image("Parabola1");
        internal static Bitmap Parabola_Light => Image("Parabola_Light");
        internal static Bitmap PentPrism_Dim3 => Image("PentPrism_Dim3");
        internal static Bitmap PentPrism_Dim3_Light => Image("PentPrism_Dim3_Light");
        internal static Bitmap Player_Pause => Image("Player_Pause");
        internal static Bitmap Player_Play => Image("Player_Play");
        internal static Bitmap Player_Stop => Image("Player_Stop");
        internal static Bitmap Prism_Dim6 => Image("Prism_Dim6");
        internal static Bitmap Prism_Dim6_Light => Image("Prism_Dim6_Light");
        internal static Bitmap Standby => Image("Standby");
        internal static Bitmap Tools => Image("Tools");
        internal static Bitmap Video_24px => Image("Video_24px");
        internal static Bitmap XCube => Image("XCube");
        internal static Bitmap ZylinderLensBiconcave => Image("ZylinderLensBiconcave");
        internal static Bitmap ZylinderLensBiconcave_Light => Image("ZylinderLensBiconcave_Light");
        internal static Bitmap ZylinderLensBiconconvex => Image("ZylinderLensBiconconvex");
        internal static Bitmap ZylinderLensBiconconvex_Light => Image("ZylinderLensBiconconvex_Light");
        internal static Bitmap ZylinderLensConcave => Image("ZylinderLensConcave");
        internal static Bitmap ZylinderLensConcave_Light => Image("ZylinderLensConcave_Light");
        internal static Bitmap ZylinderLensConvex => Image("ZylinderLensConvex");
        internal static Bitmap ZylinderLensConvex_Light => Image("ZylinderLensConvex_Light");
        internal static Bitmap ZylinderLensMeniskus => Image("ZylinderLensMeniskus");
        internal static Bitmap asphere_simple_biconvex_dark => Image("asphere_simple_biconvex_dark");
        internal static Bitmap asphere_simple_biconvex_light => Image("asphere_simple_biconvex_light");
        internal static Bitmap asphere_simple_dark => Image("asphere_simple_dark");
        internal static Bitmap asphere_simple_light => Image("asphere_simple_light");
        internal static Bitmap blank => Image("blank");
        internal static Bitmap blank_light => Image("blank_light");
        internal static Bitmap box_dark => Image("box_dark");
        internal static Bitmap box_light => Image("box_light");
        internal static Bitmap lensarray_dark => Image("lensarray_dark");
        internal static Bitmap lensarray_light => Image("lensarray_light");
        internal static Bitmap off_axis_dark => Image("off_axis_dark");
        internal static Bitmap off_axis_light => Image("off_axis_light");

        /// <summary>
        /// The cast holds because GetObject returns a Bitmap for every name.
        /// </summary>
        private static Bitmap Image(string name) => (Bitmap)manager.GetObject(name);

        /// <summary>A vertical scale 16 wide and 256 high: the first colour at the bottom row, the last at the top (a gradient
        /// from point to point: libgdiplus stretches a rectangle's vertical gradient over width plus height).</summary>
        private static Bitmap Scale(params Color[] colors)
        {
            Bitmap bmp = new Bitmap(16, 256);
            using (Graphics g = Graphics.FromImage(bmp))
            using (LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, 256), colors[colors.Length - 1], colors[0]))
            {
                // There is one blend position per colour. Every caller passes at least two
                // colours, which the division by Length - 1 needs.
                ColorBlend blend = new ColorBlend(colors.Length);
                // The brush runs from y = 0 (the top row) to y = 256, so the colours are put in
                // reverse order. With Black, White, white sits at position 0 (top) and black at
                // position 1 (bottom).
                for (int i = 0; i < colors.Length; i++)
                {
                    blend.Colors[i] = colors[colors.Length - 1 - i];
                    blend.Positions[i] = (float)i / (colors.Length - 1);
                }
                // InterpolationColors replaces the two-colour gradient set in the constructor with
                // the multi-stop blend.
                brush.InterpolationColors = blend;
                g.FillRectangle(brush, 0, 0, 16, 256);
            }
            // The Graphics and the brush are disposed before the bitmap is returned; the bitmap
            // itself is the caller's to dispose.
            return bmp;
        }

        private class ImageResources : ResourceManager
        {
            /// <summary>
            /// The culture is ignored, so both overloads return the same image for a given name.
            /// </summary>
            public override object GetObject(string name) => GetObject(name, null);

            public override object GetObject(string name, CultureInfo culture)
            {
                // The scale names go back to the static properties so that they are drawn as
                // gradients, not placeholders.
                if (name == "HeatSpectrum") return HeatSpectrum;
                if (name == "HeatColorScale") return HeatColorScale;
                if (name == "WhiteToBlackScale") return WhiteToBlackScale;
                // The 24x24 suffix is checked first, so DarkOverNew24x24 becomes 24x24 rather than
                // 100x30. Other Dark or Light names become 100x30 button faces, and all remaining
                // names become 200x120. A null name throws here.
                Size size = name.EndsWith("24x24") ? new Size(24, 24) : name.StartsWith("Dark") || name.StartsWith("Light") ? new Size(100, 30) : new Size(200, 120);
                // The _light suffix is matched in any case; for example, Grating_Light and
                // box_light both count as light.
                bool light = name.StartsWith("Light") || name.ToLowerInvariant().EndsWith("_light") || name == "Mirror_White";
                Bitmap bmp = new Bitmap(size.Width, size.Height);
                // Only names with a Dark or Light prefix get an opaque fill: (240, 240, 240) for
                // light and (53, 56, 57) for dark. Every other placeholder is transparent, so the
                // light flag changes nothing for them.
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(name.StartsWith("Dark") || name.StartsWith("Light") ? (light ? Color.FromArgb(240, 240, 240) : Color.FromArgb(53, 56, 57)) : Color.Transparent);
                // A new bitmap is built on each call, even for a name asked for before.
                return bmp;
            }

            /// <summary>
            /// No text resources exist here; every string lookup returns null.
            /// </summary>
            public override string GetString(string name, CultureInfo culture) => null;
        }
    }
}
