using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace ralneDex.Symbols;

/// <summary>The two color stops an icon body is drawn with, and its outline color.</summary>
internal sealed class IconFill(Color light, Color dark, Color line)
{
    public readonly Color Light = light;
    public readonly Color Dark = dark;
    public readonly Color Line = line;
}

/// <summary>Palette of the toolbar icons, one for the light and one for the dark theme.</summary>
internal sealed class IconTheme
{
    public IconFill Cobalt;
    public IconFill Steel;
    public IconFill Glass;
    public IconFill Amber;
    public IconFill Green;
    public IconFill Orange;
    public IconFill Blue;
    public Color Line;
    public Color Ink;      // writing and lines drawn over a colored body
    public Color AmberInk;
    public Color Arrow;
    public Color Ray;
    public Color Axis;     // the optical axis
    public Color Red;
    public Color BlueRay;
    public Color GreenRay;
    public Color Shadow;

    private static Color C(string hex) => ColorTranslator.FromHtml(hex);

    public static readonly IconTheme Light = new()
    {
        Cobalt = new(C("#FFFFFF"), C("#ABB4BE"), C("#132F59")),
        Steel = new(C("#C9CBD3"), C("#656F7C"), C("#132F59")),
        Glass = new(C("#E4EFFA"), C("#92B2D9"), C("#0D3DAA")),
        Amber = new(C("#FFF3A0"), C("#E0B001"), C("#7E6B30")),
        Green = new(C("#96DC6E"), C("#35880D"), C("#1E5A05")),
        Orange = new(C("#FEC797"), C("#FF9141"), C("#AD450C")),
        Blue = new(C("#92B2D9"), C("#3F6DB5"), C("#0D3DAA")),
        Line = C("#132F59"),
        Ink = C("#132F59"),
        AmberInk = C("#7E6B30"),
        Arrow = C("#27303A"),
        Ray = C("#F08A00"),
        Axis = C("#3399FF"),
        Red = C("#E10000"),
        BlueRay = C("#0080FF"),
        GreenRay = C("#35880D"),
        Shadow = Color.FromArgb(70, 0, 0, 0)
    };

    public static readonly IconTheme Dark = new()
    {
        Cobalt = new(C("#F4F6F8"), C("#8C99A8"), C("#E6ECF2")),
        Steel = new(C("#B8BCC6"), C("#656F7C"), C("#D6DCE4")),
        Glass = new(C("#CBDEF0"), C("#6C94C4"), C("#9CC9FF")),
        Amber = new(C("#FFF3A0"), C("#D69E00"), C("#FFE9A0")),
        Green = new(C("#96DC6E"), C("#35880D"), C("#B9EC9C")),
        Orange = new(C("#FEC797"), C("#E8731F"), C("#FFC08C")),
        Blue = new(C("#A1BEDF"), C("#4A78C0"), C("#B8D8FF")),
        Line = C("#E6ECF2"),
        Ink = C("#2F4766"),
        AmberInk = C("#6B5718"),
        Arrow = C("#E6ECF2"),
        Ray = C("#FFB43C"),
        Axis = C("#63B4FF"),
        Red = C("#FF6C64"),
        BlueRay = C("#5AAEFF"),
        GreenRay = C("#6FD64A"),
        Shadow = Color.FromArgb(110, 0, 0, 0)
    };
}

/// <summary>Drawing primitives for the toolbar icons.
///
///  Every shape is filled with a diagonal gradient and outlined in a single color; icons
///  of 32 pixels and more also give their bodies a soft offset shadow.</summary>
internal sealed class IconCanvas : IDisposable
{
    public readonly Bitmap Image;
    public readonly Graphics G;
    public readonly IconTheme T;
    public readonly int Size;

    public IconCanvas(int size, IconTheme theme)
    {
        Size = size;
        T = theme;
        Image = new(size, size, PixelFormat.Format32bppArgb);
        G = Graphics.FromImage(Image);
        G.SmoothingMode = SmoothingMode.AntiAlias;
        G.PixelOffsetMode = PixelOffsetMode.HighQuality;
    }

    /// <summary>
    /// Only the Graphics is disposed. Image stays usable and belongs to whoever takes it.
    /// </summary>
    public void Dispose() => G.Dispose();

    private bool Large => Size >= 32;

    private static PointF[] Points(float[] xy)
    {
        // With an odd count of values, the last one is dropped.
        PointF[] p = new PointF[xy.Length / 2];
        for (int i = 0; i < p.Length; i++) p[i] = new(xy[2 * i], xy[2 * i + 1]);
        return p;
    }

    // The shape filled in the shadow color, a little below the body.
    private void ShadowOf(GraphicsPath path)
    {
        GraphicsState state = G.Save();
        // The shadow falls 1.2 pixels straight down.
        G.TranslateTransform(0, 1.2f);
        using SolidBrush brush = new(T.Shadow);
        G.FillPath(brush, path);
        G.Restore(state);
    }

    // A body: a gradient fill lighter at the top left, a plain outline, and at the large
    // size a shadow first.
    public void Body(IconFill fill, GraphicsPath path, bool shadow = true)
    {
        if (shadow && Large) ShadowOf(path);
        RectangleF bounds = path.GetBounds();
        // One pixel of margin puts the gradient end colors just outside the shape. It also keeps
        // the rectangle from having zero width or height for a straight path.
        bounds.Inflate(1, 1);
        using LinearGradientBrush brush = new(bounds, fill.Light, fill.Dark, 55f);
        G.FillPath(brush, path);
        using Pen pen = new(fill.Line, 1) { LineJoin = LineJoin.Round };
        G.DrawPath(pen, path);
    }

    public void Shape(IconFill fill, Action<GraphicsPath> build, bool shadow = true)
    {
        using GraphicsPath path = new();
        build(path);
        Body(fill, path, shadow);
    }

    public void Poly(IconFill fill, params float[] xy) =>
        Shape(fill, p => p.AddPolygon(Points(xy)));

    public void Box(IconFill fill, float x, float y, float width, float height, bool shadow = true) =>
        Shape(fill, p => p.AddRectangle(new RectangleF(x, y, width, height)), shadow);

    public void Disc(IconFill fill, float x, float y, float width, float height, bool shadow = true) =>
        Shape(fill, p => p.AddEllipse(x, y, width, height), shadow);

    // A box in oblique view: the shadow of the whole outline first, then the top face in
    // the light color, the side face in the dark one, and the front face over them.
    public void Cuboid(IconFill fill, float x, float y, float width, float height, float dx, float dy)
    {
        if (Large)
        {
            using GraphicsPath shadow = new();
            // One shadow covers the whole outline of the front, top and side faces at once.
            shadow.AddPolygon(Points([x, y, x + dx, y + dy, x + width + dx, y + dy,
                x + width + dx, y + height + dy, x + width, y + height, x, y + height]));
            ShadowOf(shadow);
        }
        // The top and side faces use one color for both stops, so they come out flat. The front
        // face is drawn last and covers their shared edges.
        Shape(new IconFill(fill.Light, fill.Light, fill.Line), p => p.AddPolygon(Points([x, y, x + dx, y + dy, x + width + dx, y + dy, x + width, y])), false);
        Shape(new IconFill(fill.Dark, fill.Dark, fill.Line), p => p.AddPolygon(Points([x + width, y, x + width + dx, y + dy, x + width + dx, y + height + dy, x + width, y + height])), false);
        Box(fill, x, y, width, height, false);
    }

    // An object swept through a volume: the cross section is outlined at each step of the
    // sweep, then filled in the dark color at each step, and the section itself is drawn
    // last as a body.
    public void Extrude(IconFill fill, Action<GraphicsPath> build, float dx, float dy)
    {
        using GraphicsPath section = new();
        build(section);
        // Copies run from the far end (step 24) to the section itself (step 0), 25 in all. The
        // first pass draws 2-pixel outlines, and the second fills the same copies in the dark
        // color over them. Only the outer rim of the outlines remains, around the swept
        // silhouette.
        for (int pass = 0; pass < 2; pass++)
            for (int step = 24; step >= 0; step--)
            {
                using GraphicsPath part = (GraphicsPath)section.Clone();
                using Matrix move = new();
                move.Translate(dx * step / 24, dy * step / 24);
                part.Transform(move);
                if (pass == 0)
                {
                    using Pen pen = new(fill.Line, 2) { LineJoin = LineJoin.Round };
                    G.DrawPath(pen, part);
                }
                else
                    using (SolidBrush brush = new(fill.Dark)) G.FillPath(brush, part);
            }
        Body(fill, section, false);
    }

    // A white highlight running along a surface.
    public void Shine(params float[] xy)
    {
        using Pen pen = new(Color.FromArgb(200, 255, 255, 255), 1);
        G.DrawLines(pen, Points(xy));
    }

    public void Line(Color color, float width, params float[] xy)
    {
        using Pen pen = new(color, width) { LineJoin = LineJoin.Round };
        G.DrawLines(pen, Points(xy));
    }

    // The optical axis in the axis color, dash-dotted, with a longer pattern on large icons.
    public void CenterLine(float x1, float y1, float x2, float y2)
    {
        using Pen pen = new(T.Axis, 1)
        {
            DashPattern = Large ? [6, 2, 2, 2] : [4, 1, 1, 1]
        };
        G.DrawLine(pen, x1, y1, x2, y2);
    }

    public void Curve(Color color, float width, float x1, float y1, float cx1, float cy1,
        float cx2, float cy2, float x2, float y2)
    {
        using Pen pen = new(color, width);
        G.DrawBezier(pen, x1, y1, cx1, cy1, cx2, cy2, x2, y2);
    }

    public void Arc(Color color, float width, float x, float y, float w, float h, float start, float sweep)
    {
        using Pen pen = new(color, width);
        G.DrawArc(pen, x, y, w, h, start, sweep);
    }

    public void Fill(Color color, params float[] xy)
    {
        using SolidBrush brush = new(color);
        G.FillPolygon(brush, Points(xy));
    }

    public void Dot(Color color, float x, float y, float radius)
    {
        using SolidBrush brush = new(color);
        G.FillEllipse(brush, x - radius, y - radius, 2 * radius, 2 * radius);
    }

    public void Rect(Color color, float x, float y, float width, float height)
    {
        using SolidBrush brush = new(color);
        G.FillRectangle(brush, x, y, width, height);
    }

    // A line from (x1, y1) to (x2, y2) ending in an arrowhead of the given length.
    public void Arrow(Color color, float x1, float y1, float x2, float y2, float head,
        float width = 1)
    {
        double angle = Math.Atan2(y2 - y1, x2 - x1);
        // The shaft stops at the base of the head so its end does not show past the tip. The head
        // is 1.6 times its length wide: with head 4 from (0, 0) to (10, 0), the base is at (6, 0)
        // and the corners at (6, ±3.2).
        float baseX = x2 - head * (float)Math.Cos(angle);
        float baseY = y2 - head * (float)Math.Sin(angle);
        Line(color, width, x1, y1, baseX, baseY);
        float offX = -(float)Math.Sin(angle) * head * 0.8f;
        float offY = (float)Math.Cos(angle) * head * 0.8f;
        Fill(color, x2, y2, baseX + offX, baseY + offY, baseX - offX, baseY - offY);
    }
}

/// <summary>Drawing primitives for the optical pictures: lenses, surfaces, lines, arrows,
///  dimensions and labels, drawn at a scale of 1.15 on a 460 by 253 pixel bitmap, with
///  horizontal and vertical lines snapped to the pixel grid.</summary>
internal sealed class LensDrawing : IDisposable
{
    private const float S = 1.15f;

    internal readonly Bitmap Image;
    private readonly Graphics _g;
    private readonly bool _dark;
    private readonly Color _back, _light, _deep, _outline, _inner, _dim, _dimOnBody, _hidden;
    private readonly Region _bodies = new(Rectangle.Empty);

    internal LensDrawing(bool dark, bool glass)
    {
        _dark = dark;
        var t = dark ? IconTheme.Dark : IconTheme.Light;
        _back = dark ? Color.FromArgb(59, 68, 83) : Color.FromArgb(241, 240, 239);
        _light = glass ? t.Glass.Light : dark ? Color.FromArgb(76, 79, 82) : Color.FromArgb(236, 236, 236);
        _deep = glass ? t.Glass.Dark : dark ? Color.FromArgb(56, 59, 61) : Color.FromArgb(225, 225, 225);
        _outline = glass ? t.Glass.Line : dark ? Color.FromArgb(150, 154, 160) : Color.FromArgb(80, 80, 80);

        _dim = dark ? Color.FromArgb(178, 184, 194) : Color.FromArgb(88, 88, 90);
        _dimOnBody = glass ? t.Ink : _dim;
        // Hidden lines are the ink or dimming color made translucent, a little stronger over
        // glass.
        _hidden = Color.FromArgb(glass ? 150 : 110, glass ? t.Ink : _dim);
        _inner = glass ? Color.FromArgb(165, t.Ink) : _outline;

        // 400 by 220 drawing units at the 1.15 scale.
        Image = new(460, 253, PixelFormat.Format32bppArgb);
        _g = Graphics.FromImage(Image);
        // The clip starts as the picture, not the infinite plane: Mono's GDI+ runs out of memory
        // excluding a body region from an infinite clip (Twice).
        _g.SetClip(new Rectangle(0, 0, Image.Width, Image.Height));
        _g.Clear(_back);
        _g.SmoothingMode = SmoothingMode.AntiAlias;
        _g.PixelOffsetMode = PixelOffsetMode.HighQuality;
        _g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
    }

    /// <summary>
    /// Image is not disposed here and belongs to the caller.
    /// </summary>
    public void Dispose()
    {
        _bodies.Dispose();
        _g.Dispose();
    }

    /// <summary>
    /// Scales the value and moves it to a pixel centre, so a 1-pixel line covers one pixel column
    /// instead of blurring over two. 100 becomes floor(115) + 0.5 = 115.5, and 10.3 becomes
    /// floor(11.845) + 0.5 = 11.5.
    /// </summary>
    private static float Snap(float value) => (float)Math.Floor(value * S) + 0.5f;

    private static PointF P(float x, float y) => new(x * S, y * S);

    private static PointF[] Points(float[] xy)
    {
        PointF[] p = new PointF[xy.Length / 2];
        for (int i = 0; i < p.Length; i++) p[i] = P(xy[2 * i], xy[2 * i + 1]);
        return p;
    }

    private void Body(GraphicsPath path, bool outline)
    {
        RectangleF bounds = path.GetBounds();
        bounds.Inflate(1, 1);
        using LinearGradientBrush brush = new(bounds, _light, _deep, 50f);
        _g.FillPath(brush, path);
        // The region grows with every body, outlined or not, and decides where Twice switches to
        // the ink color.
        _bodies.Union(path);
        if (!outline) return;
        using Pen pen = new(_outline, 1.3f) { LineJoin = LineJoin.Round };
        _g.DrawPath(pen, path);
    }

    internal void Circle(float x, float y, float radius)
    {
        using GraphicsPath path = new();
        path.AddEllipse((x - radius) * S, (y - radius) * S, 2 * radius * S, 2 * radius * S);
        Body(path, true);
    }

    internal void Box(float left, float top, float right, float bottom)
    {
        using GraphicsPath path = new();
        path.AddRectangle(RectangleF.FromLTRB(Snap(left), Snap(top), Snap(right), Snap(bottom)));
        Body(path, true);
    }

    internal void Polygon(params float[] xy)
    {
        using GraphicsPath path = new();
        path.AddPolygon(Points(xy));
        Body(path, true);
    }

    // One side of a lens between top and bottom at x: a straight segment when the sag is
    // close to zero, otherwise a circular arc through both ends whose radius follows from
    // the half height and the sag.
    private static void Surface(GraphicsPath path, float x, float top, float bottom, float sag, bool downwards)
    {
        if (Math.Abs(sag) < 0.01f)
        {
            path.AddLine(P(x, downwards ? top : bottom), P(x, downwards ? bottom : top));
            return;
        }
        float half = (bottom - top) / 2, sag2 = Math.Abs(sag);
        // Radius of the circle through both ends and the apex: (half² + sag²) / (2·sag). With half
        // 40 and sag 10 it is (1600 + 100) / 20 = 85, and the arc spans asin(40 / 85), about 28°,
        // above and below the centre line.
        float radius = (half * half + sag2 * sag2) / (2 * sag2);
        // The apex lies sag beyond x on the bulging side, and the centre lies one radius back from
        // it. The ends are then r − sag from the centre horizontally, which puts them exactly on
        // x.
        float centreX = sag > 0 ? (x + sag2) - radius : (x - sag2) + radius;
        float span = (float)(Math.Asin(half / radius) * 180 / Math.PI);
        RectangleF ellipse = new((centreX - radius) * S, ((top + half) - radius) * S, 2 * radius * S, 2 * radius * S);
        // A positive sag bulges to the right around angle 0, a negative one to the left
        // around 180; the direction of the sweep follows the direction of the path.
        if (sag > 0)
            path.AddArc(ellipse, downwards ? -span : span,
                downwards ? 2 * span : -2 * span);
        else
            path.AddArc(ellipse, downwards ? 180 + span : 180 - span,
                downwards ? -2 * span : 2 * span);
    }

    internal void Lens(float left, float right, float top, float bottom, float bulgeLeft, float bulgeRight)
    {
        using (GraphicsPath path = new())
        {
            path.AddLine(P(left, top), P(right, top));
            Surface(path, right, top, bottom, bulgeRight, true);
            path.AddLine(P(right, bottom), P(left, bottom));
            // The left surface is traced upwards. Its sag is negated so that a positive bulgeLeft
            // bulges to the left, away from the lens.
            Surface(path, left, top, bottom, -bulgeLeft, false);
            path.CloseFigure();
            Body(path, true);
        }

        // A surface that bulges outwards also gets a straight inner line along its chord.
        if (bulgeLeft > 0) Edge(left, top, left, bottom);
        if (bulgeRight > 0) Edge(right, top, right, bottom);
    }

    internal void HiddenSurface(float x, float top, float bottom, float sag)
    {
        using GraphicsPath path = new();
        Surface(path, x, top, bottom, sag, true);
        using Pen pen = new(_hidden, 1.2f) { DashPattern = [4, 2.5f] };
        _g.DrawPath(pen, path);
    }

    internal void HiddenLine(float x1, float y1, float x2, float y2)
    {
        using Pen pen = new(_hidden, 1) { DashPattern = [4, 2.5f] };
        _g.DrawLine(pen, Snap(x1), Snap(y1), Snap(x2), Snap(y2));
    }

    internal void Shape(Action<ShapeBuilder> build, bool outline = true)
    {
        using GraphicsPath path = new();
        build(new ShapeBuilder(path));
        // All builder calls add to one figure, which is closed here. Each Line, Curve or Bezier
        // connects to the end of the previous one.
        path.CloseFigure();
        Body(path, outline);
    }

    internal sealed class ShapeBuilder(GraphicsPath path)
    {
        /// <summary>
        /// The tension 0.45 matches EdgeCurve, Curve and DashedCurve, so a curve drawn along a
        /// shape's outline follows it.
        /// </summary>
        internal void Curve(params float[] xy) => path.AddCurve(Points(xy), 0.45f);
        internal void Line(params float[] xy) => path.AddLines(Points(xy));
        internal void Bezier(params float[] xy) => path.AddBeziers(Points(xy));
    }

    internal void Edge(float x1, float y1, float x2, float y2)
    {
        using Pen pen = new(_inner, 1);
        Straight(pen, x1, y1, x2, y2);
    }

    internal void EdgeCurve(params float[] xy)
    {
        using Pen pen = new(_inner, 1.3f);
        _g.DrawCurve(pen, Points(xy), 0.45f);
    }

    private void Straight(Pen pen, float x1, float y1, float x2, float y2)
    {
        // Only vertical and horizontal lines are snapped. Snapping both ends of a slanted line
        // would change its slope, so slanted lines are only scaled.
        if (x1 == x2 || y1 == y2)
            _g.DrawLine(pen, Snap(x1), Snap(y1), Snap(x2), Snap(y2));
        else
            _g.DrawLine(pen, P(x1, y1), P(x2, y2));
    }

    // Everything drawn outside a body comes twice: once in the dimming color where the
    // paper shows through, and once in the ink color where it lies over a body, so that
    // the overlaid lines are still readable.
    private void Twice(Action<Color> draw)
    {
        var state = _g.Save();
        // Bodies are collected as they are drawn, so only bodies drawn before this call turn a
        // line to the ink color. Draw bodies first and lines after them.
        _g.ExcludeClip(_bodies);
        draw(_dim);
        _g.Restore(state);

        state = _g.Save();
        _g.IntersectClip(_bodies);
        draw(_dimOnBody);
        _g.Restore(state);
    }

    internal void Line(float x1, float y1, float x2, float y2)
    {
        Twice(color => { using Pen pen = new(color, 1); Straight(pen, x1, y1, x2, y2); });
    }

    internal void Dashed(float x1, float y1, float x2, float y2, params float[] pattern)
    {
        Twice(color =>
        {
            using Pen pen = new(color, 1) { DashPattern = pattern.Length > 0 ? pattern : [7, 4] };
            Straight(pen, x1, y1, x2, y2);
        });
    }

    internal void Axis(float x1, float y, float x2) => Dashed(x1, y, x2, y, 8, 3, 2, 3);

    internal void Curve(params float[] xy)
    {
        Twice(color => { using Pen pen = new(color, 1.2f); _g.DrawCurve(pen, Points(xy), 0.45f); });
    }

    internal void Bezier(params float[] xy)
    {
        Twice(color => { using Pen pen = new(color, 1.2f); _g.DrawBeziers(pen, Points(xy)); });
    }

    internal void DashedCurve(params float[] xy)
    {
        Twice(color =>
        {
            using Pen pen = new(color, 1) { DashPattern = [5, 3] };
            _g.DrawCurve(pen, Points(xy), 0.45f);
        });
    }

    internal void Ring(float x, float y, float radius)
    {
        Twice(color => { using Pen pen = new(color, 1.2f); _g.DrawEllipse(pen, (x - radius) * S, (y - radius) * S, 2 * radius * S, 2 * radius * S); });
    }

    internal void Arc(float x, float y, float radius, float start, float sweep)
    {
        Twice(color => { using Pen pen = new(color, 1); _g.DrawArc(pen, (x - radius) * S, (y - radius) * S, 2 * radius * S, 2 * radius * S, start, sweep); });
    }

    internal void Head(float x, float y, float dx, float dy, float length = 5, float half = 2.4f)
    {
        Twice(color =>
        {
            // The direction must not be zero. This lambda runs twice and divides the captured dx
            // and dy each time. The second pass divides a unit vector by 1, so the normalization
            // must stay idempotent.
            float length0 = (float)Math.Sqrt(dx * dx + dy * dy);
            dx /= length0; dy /= length0;
            // The tip is snapped only across the direction of travel. A horizontal or vertical
            // head then lines up with the snapped shaft from Straight, and its length stays exact.
            PointF tip = new(dy == 0 ? x * S : Snap(x), dx == 0 ? y * S : Snap(y));
            float baseX = tip.X - dx * length * S, baseY = tip.Y - dy * length * S;
            float perpX = -dy * half * S, perpY = dx * half * S;
            using SolidBrush brush = new(color);
            _g.FillPolygon(brush, new PointF[] { tip, new(baseX + perpX, baseY + perpY), new(baseX - perpX, baseY - perpY) });
        });
    }

    internal void Dimension(float x1, float y1, float x2, float y2)
    {
        Line(x1, y1, x2, y2);
        Head(x1, y1, x1 - x2, y1 - y2);
        Head(x2, y2, x2 - x1, y2 - y1);
    }

    internal void Arrow(float x1, float y1, float x2, float y2)
    {
        Line(x1, y1, x2, y2);
        Head(x2, y2, x2 - x1, y2 - y1);
    }

    // Text in a serif face, italic or upright, centered on the point.
    internal void Text(string text, float x, float y, bool italic = true)
    {
        Twice(color =>
        {
            using Font font = new("Times New Roman", 14.95f, italic ? FontStyle.Italic : FontStyle.Regular, GraphicsUnit.Pixel);
            using SolidBrush brush = new(color);
            using StringFormat format = new() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            _g.DrawString(text, font, brush, x * S, y * S, format);
        });
    }

    // A square split along its diagonals into four colored facets, with white diagonals
    // and a border over it.
    internal void Split(float left, float top, float right, float bottom)
    {
        float cx = (left + right) / 2, cy = (top + bottom) / 2;
        // The facets are not added to the body region, so lines drawn over them keep the dimming
        // color.
        Facet(Color.FromArgb(61, 89, 63), left, top, right, top, cx, cy);
        Facet(Color.FromArgb(88, 62, 62), left, top, cx, cy, left, bottom);
        Facet(Color.FromArgb(62, 75, 92), right, top, right, bottom, cx, cy);
        Facet(Color.FromArgb(118, 120, 122), left, bottom, cx, cy, right, bottom);

        using (Pen pen = new(Color.White, 2))
        {
            _g.DrawLine(pen, P(left, top), P(right, bottom));
            _g.DrawLine(pen, P(right, top), P(left, bottom));
        }
        using (Pen pen = new(_dark ? Color.White : Color.Black, 1.3f))
            _g.DrawRectangle(pen, Snap(left), Snap(top), Snap(right) - Snap(left), Snap(bottom) - Snap(top));
    }

    private void Facet(Color color, params float[] xy)
    {
        using SolidBrush brush = new(color);
        _g.FillPolygon(brush, Points(xy));
    }
}
