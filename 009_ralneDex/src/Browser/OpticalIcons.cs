using System.Windows;
using System.Windows.Media;

namespace ralneDex.Browser
{
    /// <summary>
    /// The part, assembly and folder icons of the browser rows, drawn in code at 16 px in the
    /// colours of Inventor's light or dark browser (as Symbols/RibbonIcons draws the ribbon).
    /// </summary>
    internal static class InventorBrowserIcons
    {
        /// <param name="folder">Inventor's program folder; the icons are drawn, nothing is read from it.</param>
        internal static void Load(bool dark, string folder, out ImageSource part, out ImageSource assembly)
        {
            Brush face = Icons.Solid(dark ? "#C9D1DE" : "#E8ECF2"), edge = Icons.Solid(dark ? "#8AA4C8" : "#3B6AA8");
            var one = new DrawingGroup();
            Icons.Block(one, face, edge, 3, 4, 10, 9);
            part = Icons.Freeze(one);
            var two = new DrawingGroup();
            Icons.Block(two, face, edge, 1, 7, 8, 7);
            Icons.Block(two, face, Icons.Solid(dark ? "#E2B44C" : "#C7901A"), 7, 2, 8, 7);
            assembly = Icons.Freeze(two);
        }

        internal static void LoadFolder(bool dark, string folder, out ImageSource library)
        {
            var group = new DrawingGroup();
            Brush fill = Icons.Solid(dark ? "#D8B45A" : "#F2C94C"), line = Icons.Solid(dark ? "#A07D24" : "#B8901E");
            group.Children.Add(new GeometryDrawing(fill, new Pen(line, 1), Geometry.Parse("M1.5,3.5 L6,3.5 L7.5,5 L14.5,5 L14.5,13.5 L1.5,13.5 Z")));
            library = Icons.Freeze(group);
        }
    }

    /// <summary>
    /// The icon of a component by its optical role: a sun-like disc for light sources, a target
    /// for detectors; null for every other row, which then shows the part or assembly icon.
    /// </summary>
    internal static class OpticalComponentIcons
    {
        internal static ImageSource For(OpticalNode node, bool dark)
        {
            OpticalKind? role = node.Type == OpticalNodeType.Component ? node.Role : null;
            if (role == null) return null;
            var group = new DrawingGroup();
            Brush frame = Icons.Solid(dark ? "#C9D1DE" : "#3F4156");
            switch (role.Value)
            {
                case OpticalKind.Detector:
                    group.Children.Add(new GeometryDrawing(Icons.Solid("#FFFFFF"), new Pen(frame, 1), new RectangleGeometry(new Rect(2.5, 2.5, 11, 11))));
                    group.Children.Add(new GeometryDrawing(Icons.Solid("#D64228"), null, new EllipseGeometry(new Point(8, 8), 3, 3)));
                    break;
                case OpticalKind.LightSourceFace:
                case OpticalKind.LightSourceImage:
                case OpticalKind.LightSourceIes:
                case OpticalKind.LightSourcePoint:
                case OpticalKind.LightSourceSun:
                    Brush ray = Icons.Solid("#F2A900");
                    group.Children.Add(new GeometryDrawing(null, new Pen(ray, 1.2),
                        Geometry.Parse("M8,0.5 L8,3 M8,13 L8,15.5 M0.5,8 L3,8 M13,8 L15.5,8 M2.7,2.7 L4.5,4.5 M11.5,11.5 L13.3,13.3 M13.3,2.7 L11.5,4.5 M4.5,11.5 L2.7,13.3")));
                    group.Children.Add(new GeometryDrawing(Icons.Solid("#FFD54A"), new Pen(ray, 1), new EllipseGeometry(new Point(8, 8), 4, 4)));
                    break;
                default:
                    return null;
            }
            return Icons.Freeze(group);
        }
    }

    static class Icons
    {
        internal static Brush Solid(string colour)
        {
            var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(colour));
            brush.Freeze();
            return brush;
        }

        /// <summary>A box seen slightly from above: front face and a lighter top.</summary>
        internal static void Block(DrawingGroup group, Brush face, Brush edge, double x, double y, double w, double h)
        {
            var pen = new Pen(edge, 1);
            group.Children.Add(new GeometryDrawing(face, pen, new RectangleGeometry(new Rect(x + 0.5, y + 2.5, w - 3, h - 3))));
            group.Children.Add(new GeometryDrawing(edge, pen, Geometry.Parse(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "M{0},{1} L{2},{3} L{4},{3} L{5},{1} Z", x + 0.5, y + 2.5, x + 2.5, y + 0.5, x + w - 0.5, x + w - 2.5))));
        }

        internal static ImageSource Freeze(DrawingGroup group)
        {
            var image = new DrawingImage(group);
            image.Freeze();
            return image;
        }
    }
}
