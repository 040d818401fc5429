/*
 * Draws one PV installation in plan, with each frame's value shown as colour, a north arrow, a
 * colour scale, the sun's direction and, when Side is set, a three-row cross-section, and it names
 * the frame under the mouse. Show stores what to draw and requests a repaint. OnPaint lets
 * PvPictures.DrawMap lay out the plan, and DrawMap hands back the scale, screen centre and world
 * midpoint it used. OnMouseMove inverts that mapping, so hit-testing always uses the geometry of
 * the last completed paint. The only state the mouse changes is the readout text.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ralneDex.SolarPv;

/// <summary>A map of one PV installation — the layout drawn from above, the yields as
/// colour on top, an optional section, and the sun.</summary>
internal sealed class PvMapView : SolarField.SolarCanvas
{
    private string _title = "", _legend = "", _readout = "";
    private PvDefinition? _f;
    private PvFrame[]? _frames;
    private double[]? _value;
    private SolarField.SunState _sun;
    private Func<int, string>? _describe;
    internal bool Side;
    /// <summary>
    /// Written by DrawMap on each paint and read back by OnMouseMove. Until the first paint they
    /// keep these initial values, and they also keep their old values when the plan is too small to
    /// draw.
    /// </summary>
    private double _scale = 1, _midX, _midY;
    private PointF _center;
    private const int SideHeight = 160;

    /// <summary>
    /// Clears the readout because it names a frame index of the previous frames array.
    /// </summary>
    internal void Show(PvDefinition f, PvFrame[] frames, double[]? value, SolarField.SunState sun,
                       string title, string legend = "", Func<int, string>? describe = null)
    {
        _f = f;
        _frames = frames;
        _value = value;
        _sun = sun;
        _title = title;
        _legend = legend;
        _describe = describe;
        _readout = "";
        Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        string text = "";
        if (_f is not null && _frames is not null && _describe is not null && _scale > 0)
        {
            // Screen to world: x grows to the right and world y grows upward, so the screen y
            // offset is subtracted.
            double mx = _midX + (e.X - _center.X) / _scale;
            double my = _midY - (e.Y - _center.Y) / _scale;
            for (int i = 0; i < _frames.Length; i++)
            {
                var fr = _frames[i];
                double dx = mx - fr.Center.X, dy = my - fr.Center.Y;
                // Solves (dx, dy) = cu·U + cv·V by Cramer's rule. A frame whose axes are parallel
                // or zero gives det near 0 and is skipped. With U=(1,0) and V=(0,1), det=1, cu=dx
                // and cv=dy.
                double det = fr.U.X * fr.V.Y - fr.U.Y * fr.V.X;
                if (Math.Abs(det) < 1e-9) continue;
                double cu = (dx * fr.V.Y - dy * fr.V.X) / det;
                double cv = (fr.U.X * dy - fr.U.Y * dx) / det;
                // The first frame whose rectangle contains the point wins, even if frames overlap.
                if (Math.Abs(cu) <= fr.HalfAlong && Math.Abs(cv) <= fr.HalfAcross) { text = _describe(i); break; }
            }
        }
        // Repainting only on a change avoids a redraw on every mouse move within the same frame.
        if (text == _readout) return;
        _readout = text;
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.Clear(BackColor);
        if (_f is null) return;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        using var text = new SolidBrush(ForeColor);
        using var dim = new SolidBrush(SolarField.SolarColors.Dim);
        g.DrawString(_title, Font, text, 8, 5);
        g.DrawString(_readout, Font, text, 8, 23);

        int reserve = Side ? SideHeight : 0;
        // The 80 px kept on the right hold the north arrow and the colour scale.
        RectangleF plan = new(10, 44, Width - 80, Height - reserve - 54);
        // Returning here skips DrawMap, so the hit-test mapping stays as the last paint left it.
        if (plan.Width < 40 || plan.Height < 30) return;
        PvPictures.DrawMap(g, plan, _f, _frames!, _value, ForeColor, out _scale, out _center, out _midX, out _midY);

        // north and the yield scale
        float nx = Width - 30;
        g.FillPolygon(text, new[] { new PointF(nx, 8), new PointF(nx - 6, 24), new PointF(nx + 6, 24) });
        g.DrawString("N", Font, text, nx - 6, 26);
        if (_value is not null)
        {
            float sx = Width - 52;
            float sy0 = 70, steps = 120;
            // 120 one-pixel bands run from Heat(1) at the top down to Heat(1/120), and the bottom
            // is labelled 0.
            for (int s = 0; s < steps; s++)
            {
                using var seg = new SolidBrush(SolarField.SolarPictures.Heat(1 - s / steps));
                g.FillRectangle(seg, sx, sy0 + s, 12, 1);
            }
            g.DrawString(_legend, Font, dim, sx - 22, sy0 - 18);
            g.DrawString("0", Font, dim, sx + 14, sy0 + steps - 12);
        }
        // sun direction
        if (_sun.Up)
        {
            float sx = plan.X + 24;
            float sy = plan.Bottom - 28;
            double az = _sun.Azimuth * Math.PI / 180;
            using var arrow = new Pen(Color.Gold, 2) { EndCap = LineCap.ArrowAnchor };
            // The azimuth is measured from north: sin goes east (right) and cos goes north (up).
            // At az 90° the 22 px arrow points straight right.
            g.DrawLine(arrow, sx, sy, sx + (float)(22 * Math.Sin(az)), sy - (float)(22 * Math.Cos(az)));
            g.DrawString(SolarField.SolarText.T("Sonne ", Lang.Tr("Sun ")) + _sun.Azimuth.ToString("0") + "° / " + _sun.Elevation.ToString("0") + "°", Font, dim, sx + 26, sy + 4);
        }
        if (Side)
            Section(g, text, dim, new RectangleF(10, Height - SideHeight, Width - 20, SideHeight - 6));
    }

    /// <summary>The installation seen from the side, across the rows, with the row pitch,
    /// the height, the ground cover and, for fixed rows, the shading angle.</summary>
    private void Section(Graphics g, Brush text, Brush dim, RectangleF area)
    {
        PvDefinition f = _f!;
        PvMounting m = f.Mounting;
        double across = m.Across * f.ModuleAcross;
        double pitch = m.Pitch;
        // For fixed and east-west tables, m.Height is the lower edge, so the table centre sits
        // half the tilted rise above it. For trackers it is the axis height.
        double hub = f.Mount == PvMount.Fixed || f.Mount == PvMount.EastWest
            ? m.Height + across / 2 * Math.Sin(m.Tilt * Math.PI / 180)
            : m.Height;
        // Trackers are sized as if rotated upright, so the section always fits the tallest
        // position.
        double top = hub + across / 2 * (f.Tracking ? 1 : Math.Sin(m.Tilt * Math.PI / 180));
        int rows = 3;
        double span = rows * pitch;
        // The section fits three pitches plus 1 m in width and 125 % of the top in height. The
        // Max(1, …) keeps a zero height from dividing by zero.
        double scale = Math.Min((area.Width - 20) / (span + 1), (area.Height - 40) / Math.Max(1, top * 1.25));
        if (scale <= 0) return;
        float ground = area.Bottom - 14;
        float left = area.X + (float)((area.Width - span * scale) / 2);
        // Maps metres along the section and metres of height to pixels, measured from the ground
        // line.
        PointF Screen(double along, double z) => new((float)(left + along * scale), (float)(ground - z * scale));

        g.DrawString(SolarField.SolarText.T("Schnitt quer zu den Reihen", Lang.Tr("Section across the rows")) + (f.Tracking ? SolarField.SolarText.T(" (gezeigt: größte Drehung)", Lang.Tr(" (shown: largest rotation)")) : ""), Font, text, area.X, area.Y);
        using var line = new Pen(SolarField.SolarColors.Dim);
        using var panel = new Pen(Color.FromArgb(80, 140, 230), 3);
        using var post = new Pen(Color.Gray, 2);
        g.DrawLine(line, area.X, ground, area.Right, ground);
        for (int r = 0; r < rows; r++)
        {
            double along = (r + 0.5) * pitch;
            if (f.Mount == PvMount.EastWest)
            {
                // An east-west row is drawn as two panels rising from Height to a ridge, with a
                // 0.05 m gap each side of the row centre.
                double dx = across * Math.Cos(m.Tilt * Math.PI / 180);
                double dz = across * Math.Sin(m.Tilt * Math.PI / 180);
                g.DrawLine(panel, Screen(along - 0.05 - dx, m.Height), Screen(along - 0.05, m.Height + dz));
                g.DrawLine(panel, Screen(along + 0.05 + dx, m.Height), Screen(along + 0.05, m.Height + dz));
            }
            else
            {
                // Trackers are drawn at 45° or at their limit if that is smaller.
                double nominal = (f.Tracking ? Math.Min(45, m.MaxAngle) : m.Tilt) * Math.PI / 180;
                double dx = across / 2 * Math.Cos(nominal), dz = across / 2 * Math.Sin(nominal);
                g.DrawLine(post, Screen(along, 0), Screen(along, hub));
                g.DrawLine(panel, Screen(along - dx, hub - dz), Screen(along + dx, hub + dz));
            }
        }
        // East-west rows carry two tables per pitch, so their width counts twice. For example,
        // across 2 m with pitch 5 m gives 40 %.
        g.DrawString((f.Mount == PvMount.DualAxis ? SolarField.SolarText.T("Abstand N-S ", Lang.Tr("spacing N-S ")) : SolarField.SolarText.T("Reihenabstand ", Lang.Tr("row pitch "))) + pitch.ToString("0.00") + " m, " + SolarField.SolarText.T("Höhe bis ", Lang.Tr("height up to ")) + top.ToString("0.00") + " m, " + SolarField.SolarText.T("Belegung ", Lang.Tr("ground cover ")) + (100 * (f.Mount == PvMount.EastWest ? 2 * across : across) / pitch).ToString("0") + " %", Font, dim, area.X, area.Y + 16);

        // the shading angle between fixed rows
        if (f.Mount == PvMount.Fixed)
        {
            double dx = across * Math.Cos(m.Tilt * Math.PI / 180), dz = across * Math.Sin(m.Tilt * Math.PI / 180);
            // This is the horizontal gap between the upper edge of one row and the lower edge of
            // the next. With across 2 m, tilt 30° and pitch 5 m: dx 1.732, dz 1.0, free 3.268, and
            // the angle is 17.0°. If free is 0 or less, the rows overlap in plan and no angle is
            // drawn.
            double free = pitch - dx;
            if (free > 0)
            {
                using var shade = new Pen(Color.Gold, 1) { DashStyle = DashStyle.Dash };
                // The dashed line runs from the top edge of the first row to the foot of the
                // second, which is the ray the angle describes.
                g.DrawLine(shade, Screen(0.5 * pitch + dx / 2, m.Height + dz), Screen(1.5 * pitch - dx / 2, m.Height));
                g.DrawString(SolarField.SolarText.T("Schattenfrei ab ", Lang.Tr("No shade above ")) + (Math.Atan2(dz, free) * 180 / Math.PI).ToString("0.0") + "°", Font, dim, area.X, area.Y + 32);
            }
        }
    }
}
