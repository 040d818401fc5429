/*
 * Draws the solar-field views and supplies the sun geometry they rely on. SolarPreview paints the
 * site from above and from the side, colouring each heliostat by its share of the available power.
 * SolarStripView paints the unrolled receiver flux and reads out the value under the cursor.
 * SolarDayChart plots power over a day and keeps an hour marker snapped to quarter hours. Each
 * control stores what its Show (or SetRange/Mark) call hands it and calls Invalidate, so OnPaint
 * redraws only from those fields. SunGrid lays sun positions out row-major by declination and
 * half-day fraction, and Interpolate reads a value array in that same order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.SolarField
{
/// <summary>
/// Plan view of the site: boundary, tower and heliostats facing the tower, plus a side view through
/// the tower. Once a result exists each heliostat is shown in the colour of its efficiency at the
/// run’s own sun position.
/// </summary>
internal sealed class SolarPreview : SolarCanvas
{
    /// <summary>
    /// Pixel height kept free at the bottom of the control for the side view, subtracted from the
    /// plan's height.
    /// </summary>
    const int SideHeight = 150;

    FieldDefinition _field;
    List<Heliostat> _heliostats;
    SolarResult     _result;

    /// <summary>
    /// Stores all three references and repaints. A null field blanks the view, null heliostats hide
    /// the mirrors, and a null result leaves every mirror dim with no colour bar.
    /// </summary>
    internal void Show(FieldDefinition field, List<Heliostat> heliostats, SolarResult result)
    {
        _field = field;
        _heliostats = heliostats;
        _result = result;
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.Clear(BackColor);
        if (_field == null)
            return;
        g.SmoothingMode = SmoothingMode.AntiAlias;

        FieldDefinition field = _field;

        // Layout: plan on top, side view below.
        var plan = new RectangleF(10, 24, Width - 20, Height - SideHeight - 34);
        // Too small a plan gives a useless scale, so nothing is drawn and the side view is skipped
        // as well.
        if (plan.Width < 50 || plan.Height < 50)
            return;
        // The smaller of the two ratios keeps the whole field inside the plan. Metres map to
        // pixels with one scale on both axes, so the shape is not distorted.
        double scale = Math.Min(plan.Width / field.Width, plan.Height / field.Length);
        float cx = plan.X + plan.Width / 2;
        float cy = plan.Y + plan.Height / 2;
        // Field coordinates have their origin at the plan centre with y pointing north. Screen y
        // grows downward, hence the minus sign.
        Func<double, double, PointF> toScreen = (x, y) => new PointF(cx + (float)(x * scale), cy - (float)(y * scale));

        using (var brush = new SolidBrush(ForeColor))
        using (var dim = new SolidBrush(SolarColors.Dim))
        using (var pen = new Pen(SolarColors.Dim))
        {
            g.DrawString(SolarText.T("Draufsicht (Norden oben, Nullpunkt = GPS)", Lang.Tr("Top view (north up, origin = GPS)")), Font, brush, 10, 5);

            // The top-left corner is the west edge at the north end, since the field is centred on
            // the origin.
            PointF a = toScreen(-field.Width / 2, field.Length / 2);
            g.DrawRectangle(pen, a.X, a.Y, (float)(field.Width * scale), (float)(field.Length * scale));
            g.DrawString(field.Width.ToString("0") + " × " + field.Length.ToString("0") + " m", Font, dim, a.X + 3, a.Y + 2);

            PointF origin = toScreen(0, 0);
            g.DrawLine(pen, origin.X - 6, origin.Y, origin.X + 6, origin.Y);
            g.DrawLine(pen, origin.X, origin.Y - 6, origin.X, origin.Y + 6);

            // North arrow.
            float nx = plan.Right - 22;
            float ny = plan.Y + 8;
            // A filled triangle pointing up, with its tip 8 px below the plan top and 22 px in
            // from the right edge.
            g.FillPolygon(brush, new[] { new PointF(nx, ny), new PointF(nx - 6, ny + 16), new PointF(nx + 6, ny + 16) });
            g.DrawString("N", Font, brush, nx - 6, ny + 18);

            // Heliostats: orientation = facing the tower, colour = efficiency.
            if (_heliostats != null)
            {
                // The sun is taken at the result's own time when a result exists, and at the
                // field's design time otherwise. This way the drawn orientations match the run
                // being shown.
                var solver = new FluxSolver(field);
                SunState sun = SunPosition.At(_result != null ? _result.Utc : field.DesignTimeUtc(),
                                              field.Latitude, field.Longitude);
                for (int index = 0; index < _heliostats.Count; index++)
                {
                    Heliostat h = _heliostats[index];
                    // Only X and Y are copied into the probe, so the aim is computed from the
                    // layout position alone and not from any other properties the stored heliostat
                    // carries.
                    var probe = new Heliostat { X = h.X, Y = h.Y };            // pure layout, no own z
                    FluxSolver.Mirror mirror = solver.Aim(probe, sun);
                    Color colour = SolarColors.Dim;
                    // Colour is received power over irradiance times mirror area; for example
                    // 40000 / (800 × 100) = 0.5. It is used only when the result has an entry at
                    // this index and positive irradiance, so a stale or shorter result cannot
                    // index past its array.
                    if (_result != null && index < _result.Heliostats.Length && _result.Irradiance > 0)
                        colour = SolarColors.Quality(_result.Heliostats[index].Power /
                                                     (_result.Irradiance * field.MirrorArea));
                    // Each mirror is drawn as a line of its full width along the aimed mirror's
                    // right vector, projected onto the ground. The pen thickness follows the
                    // mirror height, but is never thinner than 1.5 px.
                    Vec3 right = mirror.Right * (field.MirrorWidth / 2);
                    using (var hp = new Pen(colour, Math.Max(1.5f, (float)(field.MirrorHeight * scale * 0.35))))
                        g.DrawLine(hp, toScreen(h.X - right.X, h.Y - right.Y), toScreen(h.X + right.X, h.Y + right.Y));
                }

                // Sun direction arrow (projection of the sun ray onto the ground).
                if (sun.Up)
                {
                    // The arrow starts 32 px in from the plan's bottom-left corner. With azimuth
                    // measured clockwise from north, x uses sin and y uses −cos, so azimuth 90°
                    // points right (east) and 180° points down (south), 24 px long.
                    float ax = plan.X + 32;
                    float ay = plan.Bottom - 32;
                    double azimuth = sun.Azimuth * Math.PI / 180;
                    using (var arrow = new Pen(Color.Gold, 2) { EndCap = LineCap.ArrowAnchor })
                        g.DrawLine(arrow, ax, ay, ax + (float)(24 * Math.Sin(azimuth)), ay - (float)(24 * Math.Cos(azimuth)));
                    g.DrawString(SolarText.T("Sonne ", Lang.Tr("Sun ")) + sun.Azimuth.ToString("0") + "° / " + sun.Elevation.ToString("0") + "°",
                                 Font, dim, ax + 28, ay + 6);
                }
            }

            // Tower footprint.
            PointF t = toScreen(field.TowerX, field.TowerY);
            // The receiver disc has at least a 4 px radius, so it stays visible at small scales.
            float r = (float)Math.Max(4, field.ReceiverDiameter / 2 * scale);
            g.FillEllipse(Brushes.OrangeRed, t.X - r, t.Y - r, 2 * r, 2 * r);
            using (var rings = new Pen(Color.FromArgb(90, 255, 120, 60)) { DashStyle = DashStyle.Dash })
            {
                // Dashed circle at FieldDesigner.FirstRadius around the tower, drawn in the same
                // scale as the mirrors.
                float r1 = (float)(FieldDesigner.FirstRadius(field) * scale);
                g.DrawEllipse(rings, t.X - r1, t.Y - r1, 2 * r1, 2 * r1);
            }

            // Efficiency colour bar for the plan.
            if (_result != null)
            {
                // The bar runs across 60 one-pixel columns. Column i shows quality 0.4 +
                // 0.45·i/59, so column 0 is 0.4 and column 59 is 0.85, matching the 40 % and 85 %
                // labels.
                float barX = plan.X + 4;
                float barY = plan.Y + 20;
                g.DrawString(SolarText.T("Wirkungsgrad je Spiegel", Lang.Tr("Efficiency per mirror")), Font, dim, barX, barY);
                for (int i = 0; i < 60; i++)
                    using (var seg = new SolidBrush(SolarColors.Quality(0.4 + 0.45 * i / 59)))
                        g.FillRectangle(seg, barX + i, barY + 16, 1, 8);
                g.DrawString("40 %", Font, dim, barX - 2, barY + 25);
                g.DrawString("85 %", Font, dim, barX + 44, barY + 25);
            }

            // The side view gets the reserved strip at the bottom, 142 px tall inside the 150 px
            // reserve.
            Side(g, brush, dim, pen, new RectangleF(10, Height - SideHeight, Width - 20, 142));
        }
    }

    /// <summary>Side view through the tower: nearest mirror, outermost mirror and the receiver edge.</summary>
    void Side(Graphics g, Brush text, Brush dim, Pen border, RectangleF area)
    {
        FieldDefinition field = _field;
        // The outermost and nearest mirrors are measured as horizontal distance from the tower.
        // Without heliostats the view falls back to half the larger field dimension and to the
        // first ring radius.
        double outer = _heliostats != null && _heliostats.Count > 0
            ? _heliostats.Max(h => Math.Sqrt(Math.Pow(h.X - field.TowerX, 2) + Math.Pow(h.Y - field.TowerY, 2)))
            : Math.Max(field.Width, field.Length) / 2;
        double inner = _heliostats != null && _heliostats.Count > 0
            ? _heliostats.Min(h => Math.Sqrt(Math.Pow(h.X - field.TowerX, 2) + Math.Pow(h.Y - field.TowerY, 2)))
            : FieldDesigner.FirstRadius(field);
        // Top edge of the receiver, which is the highest point drawn.
        double top = field.ReceiverHeightAboveGround + field.ReceiverLength / 2;

        // 60 px and 24 px are kept for labels, and 5 % / 8 % headroom beyond the outer mirror and
        // the receiver top. The negated test also stops on NaN, not only on zero or negative
        // scales.
        double scale = Math.Min((area.Width - 60) / (outer * 1.05), (area.Height - 24) / (top * 1.08));
        if (!(scale > 0))
            return;
        // The tower stands 40 px in from the left edge, and every mirror distance is drawn to its
        // right on one side.
        float x0 = area.X + 40;
        float ground = area.Bottom - 12;
        Func<double, double, PointF> toScreen = (d, z) => new PointF(x0 + (float)(d * scale), ground - (float)(z * scale));

        g.DrawString(SolarText.T("Seitenansicht durch den Turm", Lang.Tr("Side view through the tower")), Font, text, area.X, area.Y);
        g.DrawLine(border, area.X, ground, area.Right, ground);

        // Tower and receiver.
        float towerWidth = (float)Math.Max(3, field.TowerDiameter * scale);
        float receiverWidth = (float)Math.Max(5, field.ReceiverDiameter * scale);
        // The tower shaft reaches up to the receiver's lower edge, and the receiver box is drawn
        // on top of it from there up to top.
        double towerTop = field.ReceiverHeightAboveGround - field.ReceiverLength / 2;
        g.FillRectangle(Brushes.DimGray, x0 - towerWidth / 2, toScreen(0, towerTop).Y, towerWidth, ground - toScreen(0, towerTop).Y);
        g.FillRectangle(Brushes.OrangeRed, x0 - receiverWidth / 2, toScreen(0, top).Y, receiverWidth, (float)(field.ReceiverLength * scale));
        g.DrawString(top.ToString("0") + " m", Font, dim, area.X, toScreen(0, top).Y - 2);

        // Mirror positions: nearest and outermost.
        using (var aim = new Pen(Color.FromArgb(140, 255, 215, 80)))
        {
            foreach (double d in new[] { inner, outer })
            {
                // Each aim line runs from the mirror pivot at PivotHeight to the receiver centre
                // height, once for the inner mirror and once for the outer one.
                g.DrawLine(aim, toScreen(d, field.PivotHeight), toScreen(0, field.ReceiverHeightAboveGround));
                g.FillEllipse(Brushes.LightSkyBlue, toScreen(d, field.PivotHeight).X - 3, toScreen(d, field.PivotHeight).Y - 3, 6, 6);
                g.DrawString(d.ToString("0") + " m", Font, dim, toScreen(d, field.PivotHeight).X - 18, ground - 28);
            }
        }
    }
}

/// <summary>
/// The received flux laid out flat: azimuth around the receiver on the x axis, height on the
/// y axis, with a cursor readout anywhere in the image.
/// </summary>
internal sealed class SolarStripView : SolarCanvas
{
    SolarResult _result;
    RectangleF _area;
    /// <summary>
    /// Text shown next to the title. It is empty when the cursor is outside the image or no result
    /// is set.
    /// </summary>
    string _readout = "";

    internal void Show(SolarResult result)
    {
        _result = result;
        // Clears the readout so a value from the previous result is not shown over the new image.
        _readout = "";
        Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        string readout = "";
        // _area is the image rectangle returned by the last paint. Before the first paint it is
        // empty, so no readout can appear.
        if (_result != null && _area.Contains(e.Location))
        {
            ReceiverGrid grid = _result.Grid;
            // u and v are fractions 0..1 across and down the image. Azimuth is 360·u, and height
            // runs from the receiver top (CenterHeight + Length/2) at v = 0 down to the bottom at
            // v = 1; v = 0.5 gives CenterHeight.
            double u = (e.X - _area.X) / _area.Width;
            double v = (e.Y - _area.Y) / _area.Height;
            readout = SolarText.T("Azimut ", Lang.Tr("Azimuth ")) + (360.0 * u).ToString("0") + "°, "
                + SolarText.T("Höhe ", Lang.Tr("height ")) + (grid.CenterHeight + grid.Length / 2 - v * grid.Length).ToString("0.00")
                + " m: " + (SolarPictures.Sample(_result, u, v) / 1000).ToString("0.0") + " kW/m²";
        }
        // Repaints only when the text changes, not on every mouse move.
        if (readout != _readout)
        {
            _readout = readout;
            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        g.Clear(BackColor);
        if (_result == null)
            return;
        using (var text = new SolidBrush(ForeColor))
        {
            g.DrawString(SolarText.T("Abgewickelter Empfänger", Lang.Tr("Unrolled receiver")), Font, text, 8, 5);
            g.DrawString(_readout, Font, text, 220, 5);
        }
        // The flux colours are scaled to this result's peak flux, and the returned image rectangle
        // is kept for the mouse readout.
        _area = SolarPictures.DrawStrip(g, Font, new RectangleF(6, 14, Width - 12, Height - 22), _result, _result.PeakFlux, ForeColor, SolarColors.Dim);
    }
}

/// <summary>
/// Power over the day with an hour marker that is moved with the arrow keys or the mouse.
/// </summary>
internal sealed class SolarDayChart : SolarCanvas
{
    // Values slide in quarter-hour steps between the two bounds; the crosses on the axis mark them.
    internal const double Step = 0.25;

    /// <summary>
    /// Plot margins in pixels. The right margin holds the legend and the bottom margin holds the
    /// hour labels and the slider track.
    /// </summary>
    const int MarginLeft = 62;
    const int MarginRight = 100;
    const int MarginTop = 24;
    const int MarginBottom = 58;

    List<DaySample> _day;

    /// <summary>
    /// Raised only through Pick, that is on a user's mouse or key action, and never by Mark or
    /// SetRange.
    /// </summary>
    internal event Action<double> HourPicked;

    /// <summary>
    /// Visible hour range and marker position in local hours, defaulting to 6:00–22:00 with the
    /// marker at noon.
    /// </summary>
    double _from = 6;
    double _to = 22;
    double _hour = 12;

    /// <summary>Title line; overwritable where the strip shows something else.</summary>
    internal string Title;
    internal string LossLabel;
    /// <summary>
    /// Values are divided by UnitFactor before display, so the defaults show watts as MW.
    /// </summary>
    internal string Unit = "MW";
    internal double UnitFactor = 1e6;

    internal SolarDayChart()
    {
        // Selectable so the chart takes the focus and with it the keys.
        SetStyle(ControlStyles.Selectable, true);
        // TabStop lets the chart also be reached with the Tab key.
        TabStop = true;
    }

    internal double Hour => _hour;

    internal void SetRange(double from, double to)
    {
        _from = from;
        // The range spans at least one hour, which also keeps _to − _from positive for the
        // divisions in X and in the mouse mapping. The marker is re-snapped into the new range.
        _to = Math.Max(from + 1, to);
        _hour = Snap(_hour);
        Invalidate();
    }

    /// <summary>Shows the samples of one day.</summary>
    internal void Show(List<DaySample> day)
    {
        _day = day;
        Invalidate();
    }

    /// <summary>Moves the marker to the given hour.</summary>
    internal void Mark(double hour)
    {
        // Sets the marker without raising HourPicked, so a caller can sync the chart without
        // getting its own change echoed back.
        _hour = Snap(hour);
        Invalidate();
    }

    /// <summary>
    /// Rounds to the nearest quarter hour, then clamps to the range. For example, 13.1 gives 52.4
    /// quarters → 52 → 13.0, and 23.0 with _to = 22 becomes 22.
    /// </summary>
    double Snap(double hour) => Math.Max(_from, Math.Min(_to, Math.Round(hour / Step) * Step));

    // ---- layout -------------------------------------------------------------

    RectangleF Plot => new RectangleF(MarginLeft, MarginTop, Width - MarginLeft - MarginRight, Height - MarginTop - MarginBottom);

    /// <summary>
    /// Linear map from hour to pixel, with _from at the plot's left edge and _to at its right edge.
    /// </summary>
    float X(double hour) => Plot.X + (float)(Plot.Width * (hour - _from) / (_to - _from));

    void Pick(double hour)
    {
        hour = Snap(hour);
        // An unchanged hour does nothing, so dragging within one quarter hour neither repaints nor
        // raises the event again.
        if (Math.Abs(hour - _hour) < 1e-9)
            return;
        _hour = hour;
        Invalidate();
        HourPicked?.Invoke(hour);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // Taking the focus here makes the keys work after a click.
        Focus();
        if (e.Button == MouseButtons.Left && Plot.Width > 0)
            Pick(_from + (e.X - Plot.X) / Plot.Width * (_to - _from));
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // Requires the left button and capture, so only a drag that started on the chart moves the
        // marker.
        if (e.Button == MouseButtons.Left && Capture && Plot.Width > 0)
            Pick(_from + (e.X - Plot.X) / Plot.Width * (_to - _from));
    }

    protected override bool IsInputKey(Keys keyData)
    {
        // Without these overrides WinForms treats arrow and navigation keys as dialog keys, and
        // OnKeyDown would not see them.
        switch (keyData & Keys.KeyCode)
        {
            case Keys.Left:
            case Keys.Right:
            case Keys.PageDown:
            case Keys.PageUp:
            case Keys.Home:
            case Keys.End:
                return true;
            default:
                return base.IsInputKey(keyData);
        }
    }

    /// <summary>
    /// Arrow keys move by a quarter of an hour, Page Up/Down by the hour, Home/End jump to the
    /// range edges.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        switch (e.KeyCode)
        {
            case Keys.Left: Pick(_hour - Step); break;
            case Keys.Right: Pick(_hour + Step); break;
            case Keys.PageUp: Pick(_hour + 1); break;
            case Keys.PageDown: Pick(_hour - 1); break;
            case Keys.Home: Pick(_from); break;
            case Keys.End: Pick(_to); break;
            // Other keys return early, so they are left unhandled for the base handling.
            default: return;
        }
        e.Handled = true;
    }

    /// <summary>
    /// The slider track changes colour with focus, so a focus change needs a repaint.
    /// </summary>
    protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
    protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

    // ---- painting -----------------------------------------------------------

    protected override void OnPaint(PaintEventArgs e)
    {
        // Paint order: title, hour grid, axes, power and loss curves with legend, then the marker
        // line and the slider underneath.
        Graphics g = e.Graphics;
        g.Clear(BackColor);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        RectangleF area = Plot;
        using (var text = new SolidBrush(ForeColor))
        using (var axis = new Pen(SolarColors.Dim))
        using (var grid = new Pen(Color.FromArgb(45, 255, 255, 255)))
        using (var centred = new StringFormat { Alignment = StringAlignment.Center })
        {
            g.DrawString(Title ?? SolarText.T("Leistung am Empfänger über den Tag (Ortszeit)", Lang.Tr("Power on the receiver over the day (local time)")), Font, text, 8, 4);

            // Below these sizes only the title is drawn.
            if (area.Width < 40 || area.Height < 20)
                return;

            // Hour lines; very wide spans would crowd the labels, so then every second one counts.
            int labelStride = area.Width / (_to - _from) < 26 ? 2 : 1;
            // Below 26 px per hour, only every second hour is labelled. For example, 16 hours on
            // 320 px gives 20 px per hour, so every second hour is labelled. The loop adds whole
            // hours from _from, with a small tolerance so _to itself is included.
            for (double h = _from; h <= _to + 1e-6; h++)
            {
                float x = X(h);
                g.DrawLine(grid, x, area.Y, x, area.Bottom);
                if ((int)Math.Round(h - _from) % labelStride == 0)
                    g.DrawString(h.ToString("0") + ":00", Font, text, x, area.Bottom + 4, centred);
            }

            g.DrawLine(axis, area.X, area.Bottom, area.Right, area.Bottom);
            g.DrawLine(axis, area.X, area.Y, area.X, area.Bottom);

            if (_day != null)
            {
                // Samples outside the visible range are dropped before scaling, so the peak is
                // taken over the shown hours only.
                var day = _day.Where(d => d.Hour >= _from - 1e-6 && d.Hour <= _to + 1e-6).ToList();
                // The peak is at least 1, which avoids dividing by zero on an all-zero day.
                double maximum = Math.Max(1, day.Count > 0 ? day.Max(d => d.Power) : 1);

                // Peak label in display units; for example, 2.5e6 with factor 1e6 reads "2.50 MW",
                // and values of 100 or more drop the decimals.
                g.DrawString((maximum / UnitFactor).ToString(maximum / UnitFactor >= 100 ? "0" : "0.00") + " " + Unit,
                             Font, text, 2, area.Y - 6);

                // GDI+ DrawLines needs at least two points, hence the count checks on both curves.
                if (day.Count > 1)
                {
                    PointF[] curve = day.Select(d => new PointF(X(d.Hour), area.Bottom - (float)(area.Height * d.Power / maximum))).ToArray();
                    using (var line = new Pen(Color.Orange, 2))
                        g.DrawLines(line, curve);

                    // The loss curve is plotted as a raw 0..1 fraction of the plot height, not
                    // against the power peak. Only samples with some power are included.
                    PointF[] loss = day.Where(d => d.Power > 0).Select(d => new PointF(
                        X(d.Hour), area.Bottom - (float)(area.Height * d.ShadingBlockingLoss))).ToArray();
                    if (loss.Length > 1)
                        using (var line = new Pen(Color.IndianRed, 1.5f))
                            g.DrawLines(line, loss);

                    // Only a sample lying on the marked hour, within 1e-6, gets the white dot.
                    foreach (DaySample d in day.Where(d => Math.Abs(d.Hour - _hour) < 1e-6))
                        g.FillEllipse(Brushes.White, X(d.Hour) - 4, area.Bottom - (float)(area.Height * d.Power / maximum) - 4, 8, 8);
                }
                g.DrawString(SolarText.T("Leistung", Lang.Tr("Power")), Font, Brushes.Orange, area.Right + 14, area.Y);
                g.DrawString(LossLabel ?? SolarText.T("Schatten +\nVerdeckung\n(0–100 %)", Lang.Tr("Shading +\nblocking\n(0–100 %)")), Font, Brushes.IndianRed,
                             area.Right + 14, area.Y + 18);
            }

            // Marker and the slide track with its snap crosses underneath the hour axis.
            using (var marker = new Pen(Color.White) { DashStyle = DashStyle.Dash })
                g.DrawLine(marker, X(_hour), area.Y, X(_hour), area.Bottom);

            // The slider track runs 36 px below the plot's bottom edge, under the hour labels.
            float track = area.Bottom + 36;
            using (var slider = new Pen(Focused ? Color.Orange : SolarColors.Dim, 2))
                g.DrawLine(slider, area.X, track, area.Right, track);
            // There is one cross per quarter hour from _from to _to. Every fourth cross, a full
            // hour after _from, is larger and drawn in the text colour.
            using (var tick = new SolidBrush(SolarColors.Dim))
                for (int i = 0; i <= (int)Math.Round((_to - _from) / Step); i++)
                {
                    float x = X(_from + i * Step);
                    float r = i % 4 == 0 ? 3.5f : 2;
                    g.FillEllipse(i % 4 == 0 ? text : tick, x - r, track - r, 2 * r, 2 * r);
                }

            float knob = X(_hour);
            g.FillEllipse(Brushes.Orange, knob - 8, track - 8, 16, 16);
            g.DrawEllipse(Pens.White, knob - 8, track - 8, 16, 16);
        }
    }
}

/// <summary>
/// A grid of sun positions over declination and the fraction of the half day, for one site
/// latitude. The day is bounded by the moment the sun stands half a degree above the horizon.
/// </summary>
public sealed class SunGrid
{
    /// <summary>
    /// Elevation in degrees that bounds each grid day, used by HalfDay.
    /// </summary>
    public const double LowestSun = 0.5;
    const double Obliquity = 23.45;

    readonly double _latitude;              // radians
    readonly double[] _declinations;        // degrees, most southerly first
    /// <summary>
    /// Built from DefaultTimes as −1.0 … −0.2, 0, 0.2 … 1.0, which gives 15 ascending entries with
    /// noon (0) appearing once.
    /// </summary>
    readonly double[] _times;               // fractions of the half day, mirrored around noon

    public SunGrid(double latitudeDegrees)
        : this(latitudeDegrees, Declinations(latitudeDegrees), DefaultTimes)
    {
    }

    internal SunGrid(double latitudeDegrees, int declinations, double[] times)
    {
        _latitude = latitudeDegrees * Math.PI / 180;
        // The declinations are spread evenly from −23.45° to +23.45°. With 7 rows the step is 46.9
        // / 6 ≈ 7.82°.
        _declinations = Enumerable.Range(0, declinations).Select(i => -Obliquity + 2 * Obliquity * i / (declinations - 1)).ToArray();
        // The times are reversed, zero is dropped and the rest negated, then the original list is
        // appended, mirroring the afternoon fractions into the morning.
        _times = times.AsEnumerable().Reverse().Where(t => t > 0).Select(t => -t).Concat(times).ToArray();
    }

    /// <summary>More rows at high latitudes, where the sun drags more of its circle along.</summary>
    static int Declinations(double latitude)
    {
        // There are 7 rows up to 45°, 9 up to 60°, and 17 beyond that.
        double magnitude = Math.Abs(latitude);
        return magnitude <= 45 ? 7 : magnitude <= 60 ? 9 : 17;
    }

    /// <summary>
    /// Grid size. At the default, with |latitude| ≤ 45, this is 7 × 15 = 105 points.
    /// </summary>
    public int Count => _declinations.Length * _times.Length;

    /// <summary>The grid point’s position in the sky, under this site’s latitude.</summary>
    public SunState State(int index)
    {
        // Index is row-major: the row picks the declination and the column picks the time
        // fraction. A value array passed to Interpolate must follow the same order.
        double declination = _declinations[index / _times.Length] * Math.PI / 180;
        double halfDay = _times[index % _times.Length] * HalfDay(declination);
        // Standard spherical relations for hour angle ω: sin(elevation) = sinφ·sinδ +
        // cosφ·cosδ·cosω. East and north are the horizontal components, with the negative sign
        // putting the morning (ω < 0) sun in the east.
        double sinElevation = Math.Sin(_latitude) * Math.Sin(declination) + Math.Cos(_latitude) * Math.Cos(declination) * Math.Cos(halfDay);
        double east = -Math.Cos(declination) * Math.Sin(halfDay);
        double north = Math.Sin(declination) * Math.Cos(_latitude) - Math.Cos(declination) * Math.Cos(halfDay) * Math.Sin(_latitude);
        // Azimuth comes out clockwise from north in 0–360°, and Direction is the normalised (east,
        // north, up) vector.
        return new SunState
        {
            Elevation = Math.Asin(Math.Max(-1, Math.Min(1, sinElevation))) * 180 / Math.PI,
            Azimuth = (Math.Atan2(east, north) * 180 / Math.PI + 360) % 360,
            Direction = new Vec3(east, north, sinElevation).Unit()
        };
    }

    /// <summary>Cubic over the fractional day, then cubic over declination; clamped at the grid edges.</summary>
    public double Interpolate(double[] values, SunState sun)
    {
        double declination = sun.Elevation * Math.PI / 180;
        double azimuth = sun.Azimuth * Math.PI / 180;
        double sinElevation = Math.Sin(_latitude) * Math.Sin(declination) + Math.Cos(_latitude) * Math.Cos(declination) * Math.Cos(azimuth);
        double elevation = Math.Asin(Math.Max(-1, Math.Min(1, sinElevation)));
        double halfDay = Math.Atan2(-Math.Sin(azimuth) * Math.Cos(declination),
                                    (Math.Sin(declination) - Math.Sin(_latitude) * Math.Sin(elevation)) / Math.Cos(_latitude));
        double span = HalfDay(elevation);
        // The fraction is clamped to −1..1 so points past the grid's day edge read the edge
        // column. A zero span falls back to the noon column.
        double t = span > 0 ? Math.Max(-1, Math.Min(1, halfDay / span)) : 0;

        var rowValues = new double[_declinations.Length];
        var rowTimes = new double[_times.Length];
        // Each declination row is first interpolated along the time axis at t. The resulting
        // column is then interpolated across declination.
        for (int i = 0; i < _declinations.Length; i++)
        {
            for (int j = 0; j < _times.Length; j++)
                rowTimes[j] = values[i * _times.Length + j];
            rowValues[i] = Cubic(_times, rowTimes, t);
        }
        return Cubic(_declinations, rowValues, elevation * 180 / Math.PI);
    }

    double HalfDay(double declination)
    {
        // This gives the hour angle at which the sun stands at LowestSun. Clamping before Acos
        // gives 0 where that elevation is never reached and π where the sun never drops below it.
        double value = (Math.Sin(LowestSun * Math.PI / 180) - Math.Sin(_latitude) * Math.Sin(declination)) / (Math.Cos(_latitude) * Math.Cos(declination));
        return Math.Acos(Math.Max(-1, Math.Min(1, value)));
    }

    /// <summary>Catmull-Rom segment over four control points; clamped indices at the ends.</summary>
    static double Cubic(double[] x, double[] y, double at)
    {
        // The search finds the segment holding at, never going past count − 2. Values outside the
        // table end up on the first or last segment and are pinned to its end by the clamp on u. x
        // must be ascending with at least two entries.
        int count = x.Length;
        int a = 0;
        while (a < count - 2 && at > x[a + 1])
            a++;
        double h = x[a + 1] - x[a];
        double u = Math.Max(0, Math.Min(1, (at - x[a]) / h));
        // The tangents are difference quotients over the neighbouring points. At the ends the
        // index is clamped, so the slope falls back to the one-sided difference.
        double m0 = (y[Math.Min(count - 1, a + 1)] - y[Math.Max(0, a - 1)]) / (x[Math.Min(count - 1, a + 1)] - x[Math.Max(0, a - 1)]);
        double m1 = (y[Math.Min(count - 1, a + 2)] - y[a]) / (x[Math.Min(count - 1, a + 2)] - x[a]);
        double u2 = u * u, u3 = u2 * u;
        // Cubic Hermite basis. At u = 0 it returns y[a] and at u = 1 it returns y[a + 1], so the
        // curve passes through every table value.
        return (2 * u3 - 3 * u2 + 1) * y[a] + (u3 - 2 * u2 + u) * h * m0 + (-2 * u3 + 3 * u2) * y[a + 1] + (u3 - u2) * h * m1;
    }

    /// <summary>
    /// Half-day fractions are placed denser towards 1, where the sun is low and its position
    /// changes fastest.
    /// </summary>
    static readonly double[] DefaultTimes = { 0, 0.2, 0.4, 0.6, 0.75, 0.85, 0.93, 1.0 };
}

public struct Vec3
{
    public double X, Y, Z;
    public Vec3(double x, double y, double z) { X = x; Y = y; Z = z; }

    public static Vec3 operator +(Vec3 a, Vec3 b) => new Vec3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    public static Vec3 operator -(Vec3 a, Vec3 b) => new Vec3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static Vec3 operator -(Vec3 a) => new Vec3(-a.X, -a.Y, -a.Z);
    public static Vec3 operator *(Vec3 a, double f) => new Vec3(a.X * f, a.Y * f, a.Z * f);
    public static Vec3 operator *(double f, Vec3 a) => a * f;

    public double Dot(Vec3 b) => X * b.X + Y * b.Y + Z * b.Z;

    /// <summary>
    /// Right-handed cross product.
    /// </summary>
    public Vec3 Cross(Vec3 b) => new Vec3(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X);

    public double Length => Math.Sqrt(Dot(this));

    public Vec3 Unit()
    {
        double length = Length;
        // A zero vector has no direction, so straight up (0, 0, 1) is returned instead of dividing
        // by zero.
        return length > 0 ? this * (1 / length) : new Vec3(0, 0, 1);
    }
}

/// <summary>Azimuth clockwise from north, elevation above the horizon, degrees.</summary>
public struct SunState
{
    public double Azimuth;
    public double Elevation;
    /// <summary>
    /// Axes are east, north and up, as built in SunGrid.State.
    /// </summary>
    public Vec3 Direction;       // unit vector towards the sun
    /// <summary>
    /// A sun exactly on the horizon counts as down.
    /// </summary>
    public bool Up => Elevation > 0;
}
}
