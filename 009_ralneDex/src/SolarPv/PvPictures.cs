/*
 * Turns the results of a PV simulation into report text, loss tables, values for a month-by-hour
 * map, a drawn plan of the field and a folder of exported files. Every label is built from a
 * German text and an English text run through Lang.Tr, and both are handed to Fonts.T. Summary,
 * Power and Energy produce the text that Save writes to summary.txt. DrawMap sets the drawing
 * scale and centre and also returns them. Save draws the map of one moment, coloured by irradiance
 * that Relative scales against the brightest table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using ralneDex.SolarField;
using Fonts = ralneDex.SolarField.SolarText;

namespace ralneDex.SolarPv;

/// <summary>Text and pictures from a PV simulation.</summary>
public static class PvPictures
{
    /// <summary>The mounting type in language.</summary>
    public static string MountName(PvMount mount) => mount switch
    {
        PvMount.EastWest => Fonts.T("fest, Ost-West", Lang.Tr("fixed, east-west")),
        PvMount.SingleAxis => Fonts.T("einachsig nachgeführt", Lang.Tr("single-axis tracking")),
        PvMount.DualAxis => Fonts.T("zweiachsig nachgeführt", Lang.Tr("dual-axis tracking")),
        _ => Fonts.T("feste Reihen", Lang.Tr("fixed rows")),
    };

    /// <summary>A power in kW or MW.</summary>
    public static string Power(double watts) => watts >= 2e6
        ? (watts / 1e6).ToString("0.000") + " MW"
        : (watts / 1e3).ToString(watts >= 1e5 ? "0" : "0.0") + " kW";

    /// <summary>An energy in kWh or MWh.</summary>
    public static string Energy(double kwh) => kwh >= 1e5
        ? (kwh / 1e3).ToString("#,##0") + " MWh" : kwh >= 1e4
        ? (kwh / 1e3).ToString("0.0") + " MWh" : kwh.ToString("#,##0") + " kWh";

    /// <summary>The lines shown when a chosen date and time is simulated.</summary>
    public static string Summary(PvDefinition f, PvInstant i)
    {
        var s = new StringBuilder();
        // Local clock time is UTC shifted by the field's offset in hours, which may be fractional.
        var utc = i.Utc.AddHours(f.UtcOffset);
        int modules = f.ModuleCount;
        // Replacing "W" turns "kW" or "MW" into "kWp" or "MWp". Module area is the count times the
        // length times the width of one module.
        s.AppendLine(f.Name + ": " + MountName(f.Mount) + ", " + modules
            + Fonts.T(" Module in ", Lang.Tr(" modules in ")) + f.Tables.Count
            + Fonts.T(" Tischen, ", Lang.Tr(" tables, ")) + Power(f.PeakPower).Replace("W", "Wp")
            + Fonts.T(", Modulfläche ", Lang.Tr(", module area ")) + (modules * f.Module.Length * f.Module.Width).ToString("#,##0") + " m²");
        s.AppendLine(Fonts.T("Zeit ", Lang.Tr("Time ")) + utc.ToString("g")
            + Fonts.T(" (UTC", Lang.Tr(" (UTC")) + (f.UtcOffset >= 0 ? "+" : "") + f.UtcOffset.ToString("0.##")
            + Fonts.T("), Sonne: Azimut ", Lang.Tr("), sun: azimuth ")) + i.Sun.Azimuth.ToString("0.0") + "°, "
            + Fonts.T("Höhe ", Lang.Tr("elevation ")) + i.Sun.Elevation.ToString("0.0") + "°");
        s.AppendLine(Fonts.T("Global ", Lang.Tr("Global ")) + i.Weather.Ghi.ToString("0") + Fonts.T(" W/m², direkt ", Lang.Tr(" W/m², direct "))
            + i.Weather.Dni.ToString("0") + Fonts.T(" W/m², diffus ", Lang.Tr(" W/m², diffuse "))
            + i.Weather.Dhi.ToString("0") + Fonts.T(" W/m², Luft ", Lang.Tr(" W/m², air "))
            + i.Weather.Temperature.ToString("0.0") + " °C");
        s.AppendLine(Fonts.T("Auf der Modulfläche ", Lang.Tr("On the modules ")) + i.PlaneIrradiance.ToString("0")
            + Fonts.T(" W/m², Zelle ", Lang.Tr(" W/m², cell ")) + i.CellTemperature.ToString("0.0")
            + Fonts.T(" °C, verschattete Fläche ", Lang.Tr(" °C, shaded area ")) + (100 * i.ShadedArea).ToString("0.0")
            + Fonts.T(" %, Verlust durch Schatten ", Lang.Tr(" %, shading loss ")) + (100 * i.ShadingLoss).ToString("0.0") + " %");
        // Inverted minus Clipped is the power removed by clipping. It is only mentioned when it
        // exceeds 1 W.
        s.AppendLine(Fonts.T("Leistung: Gleichstrom ", Lang.Tr("Power: DC ")) + Power(i.Chain.Dc)
            + Fonts.T(", Wechselstrom ", Lang.Tr(", AC ")) + Power(i.Chain.Ac)
            + (i.Chain.Inverted - i.Chain.Clipped > 1 ? Fonts.T(", abgeregelt ", Lang.Tr(", clipped ")) + Power(i.Chain.Inverted - i.Chain.Clipped) : ""));
        return s.ToString();
    }

    /// <summary>The annual summary in language.</summary>
    public static string Summary(PvDefinition f, PvYear y)
    {
        var s = new StringBuilder();
        s.AppendLine(Fonts.T("Jahresertrag ", Lang.Tr("Annual yield ")) + Energy(y.Energy)
            + Fonts.T(" (Wechselstrom), ", Lang.Tr(" (AC), ")) + y.SpecificYield.ToString("0") + " kWh/kWp, Performance Ratio " + (100 * y.PerformanceRatio).ToString("0.0") + " %");
        // The shading loss is one minus the ratio of shaded to plane energy, and it is 0 when no
        // plane energy was recorded.
        s.AppendLine(Fonts.T("Einstrahlung global ", Lang.Tr("Global irradiation ")) + y.Ghi.ToString("0") + Fonts.T(" kWh/m², auf die Modulfläche ", Lang.Tr(" kWh/m², on the modules "))
            + y.Plane.ToString("0") + Fonts.T(" kWh/m², Verlust durch Schatten ", Lang.Tr(" kWh/m², shading loss "))
            + (y.Chain.Plane > 0 ? 100 * (1 - y.Chain.Shaded / y.Chain.Plane) : 0.0).ToString("0.0") + " %");
        s.AppendLine(Fonts.T("Wetter: ", Lang.Tr("Weather: ")) + y.Weather);
        return s.ToString();
    }

    /// <summary>Each loss as its own value and its share of the previous stage.</summary>
    public static List<Tuple<string, double, double>> Losses(PvYear y)
    {
        // Each stage of the chain is compared with the stage before it. The third element of a row
        // is the fraction of the previous stage that remains, not the loss itself. The first row
        // has no predecessor, so its ratio is 0. For example, Plane 1100 after a reference of 1000
        // gives 1.1.
        var c = y.Chain;
        double previous = y.Ghi * y.PeakPower;
        var rows = new List<Tuple<string, double, double>>();
        void Add(string name, double value, double before) =>
            rows.Add(Tuple.Create(name, value, before > 0 ? value / before : 0.0));
        Add(Fonts.T("Global waagrecht × Nennleistung", Lang.Tr("Global horizontal × peak power")), previous, 0);
        Add(Fonts.T("Auf die Modulfläche", Lang.Tr("On the module plane")), c.Plane, previous);
        Add(Fonts.T("Verschattung (mit Bypassdioden)", Lang.Tr("Shading (with bypass diodes)")), c.Shaded, c.Plane);
        Add(Fonts.T("Reflexion bei schrägem Einfall", Lang.Tr("Reflection at oblique incidence")), c.Effective, c.Shaded);
        Add(Fonts.T("Temperatur", Lang.Tr("Temperature")), c.DcModule, c.Effective);
        Add(Fonts.T("Verschmutzung, Mismatch, Kabel, Module", Lang.Tr("Soiling, mismatch, cables, modules")), c.Dc, c.DcModule);
        Add(Fonts.T("Wechselrichter", Lang.Tr("Inverter")), c.Inverted, c.Dc);
        Add(Fonts.T("Abregelung", Lang.Tr("Clipping")), c.Clipped, c.Inverted);
        Add(Fonts.T("Verluste auf der Wechselstromseite", Lang.Tr("AC side losses")), c.Ac, c.Clipped);
        return rows;
    }

    /// <summary>The time axis of the map of the year: the hours that have data.</summary>
    public static void OverviewHours(PvYear y, out int first, out int last)
    {
        // The range starts inverted so that any hour with positive mean power in any month widens
        // it. If no hour has power, the range stays inverted and falls back to the full day, 0 to
        // 23.
        first = 23;
        last = 0;
        for (int m = 0; m < 12; m++)
            for (int h = 0; h < 24; h++)
                if (y.MeanPower[m, h] > 0)
                { first = Math.Min(first, h); last = Math.Max(last, h); }
        if (first > last) { first = 0; last = 23; }
    }

    /// <summary>One quantity of the map of the year and its largest value.</summary>
    public static Func<int, int, double> OverviewValue(PvYear y, bool shading, out double maximum)
    {
        var values = shading ? y.ShadingLoss : y.MeanPower;
        // The maximum never falls below 0.1 for shading or 1.0 for power. Only cells with positive
        // mean power can raise it, so hours without production do not set the scale.
        maximum = shading ? 0.1 : 1.0;
        for (int m = 0; m < 12; m++)
            for (int h = 0; h < 24; h++)
                if (y.MeanPower[m, h] > 0) maximum = Math.Max(maximum, values[m, h]);
        return (m, h) => values[m, h];
    }

    /// <summary>A set of values divided by their largest one.</summary>
    public static double[] Relative(double[] values)
    {
        // An empty input gives an empty output. If the largest value is 0 or negative, every
        // result is 0. For example, [2, 4] becomes [0.5, 1].
        double max = values.Length == 0 ? 0 : values.Max();
        return values.Select(v => max > 0 ? v / max : 0).ToArray();
    }

    /// <summary>The field seen from above with its surfaces, its tables and some value on each of them.</summary>
    public static void DrawMap(Graphics g, RectangleF area, PvDefinition f, PvFrame[] frames,
                               double[] value, Color text, out double scale, out PointF center,
                               out double midX, out double midY)
    {
        // By default the bounds are the field's width and length centred on the origin. A roof
        // instead uses the box around all surface outline points, widened by 1 on each side.
        double minX = -f.Width / 2, maxX = f.Width / 2, minY = -f.Length / 2, maxY = f.Length / 2;
        if (f.Site == PvSite.Roof)
        {
            var points = f.Surfaces.SelectMany(z => z.Outline).ToList();
            if (points.Count > 0)
            {
                minX = points.Min(p => p.X) - 1;
                maxX = points.Max(p => p.X) + 1;
                minY = points.Min(p => p.Y) - 1;
                maxY = points.Max(p => p.Y) + 1;
            }
        }
        // One scale serves both axes so the plan is not distorted, and the smaller ratio makes the
        // whole plan fit. A span is never taken as less than 1, so a flat or empty field cannot
        // divide by zero.
        scale = Math.Min(area.Width / Math.Max(1, maxX - minX), area.Height / Math.Max(1, maxY - minY));
        midX = (minX + maxX) / 2;
        midY = (minY + maxY) / 2;
        center = new PointF(area.X + area.Width / 2, area.Y + area.Height / 2);
        // Out parameters cannot be used inside a local function, so the local function works from
        // copies of them.
        double s = scale, ox = midX, oy = midY;
        PointF center0 = center;
        // Screen y grows downward, so world y is subtracted to keep north up.
        PointF Point(double x, double y) => new PointF(center0.X + (float)((x - ox) * s), center0.Y - (float)((y - oy) * s));
        g.SmoothingMode = SmoothingMode.AntiAlias;
        using (var outline = new Pen(Color.FromArgb(150, text)))
        {
            if (f.Site == PvSite.Ground)
            {
                // After the y flip, the world corner at (-W/2, +L/2) becomes the top-left corner
                // on screen.
                var p = Point(-f.Width / 2, f.Length / 2);
                g.DrawRectangle(outline, p.X, p.Y, (float)(f.Width * s), (float)(f.Length * s));
            }
            else foreach (var z in f.Surfaces)
            {
                // Outlines with fewer than three points are skipped because they cannot form a
                // polygon. Holes are drawn as outlines only.
                if (z.Outline.Count < 3) continue;
                g.DrawPolygon(outline, z.Outline.Select(p => Point(p.X, p.Y)).ToArray());
                foreach (var hole in z.Holes)
                    g.DrawPolygon(outline, hole.Select(p => Point(p.X, p.Y)).ToArray());
            }
        }
        // Without frames only the field outline or roof surfaces are drawn.
        if (frames == null) return;
        for (int i = 0; i < frames.Length; i++)
        {
            var frame = frames[i];
            // The four corners are the frame centre plus or minus half its extent along U and half
            // its extent along V.
            var u = frame.U * frame.HalfAlong;
            var w = frame.V * frame.HalfAcross;
            var c = frame.Center;
            var quad = new[] { Point(c.X - u.X - w.X, c.Y - u.Y - w.Y), Point(c.X + u.X - w.X, c.Y + u.Y - w.Y),
                               Point(c.X + u.X + w.X, c.Y + u.Y + w.Y), Point(c.X - u.X + w.X, c.Y - u.Y + w.Y) };
            // A table with no matching value is filled in a fixed blue. A table with a value gets
            // the colour SolarPictures.Heat gives that value.
            using var brush = new SolidBrush(value != null && i < value.Length ? SolarPictures.Heat(value[i]) : Color.FromArgb(80, 140, 230));
            g.FillPolygon(brush, quad);
        }
    }

    /// <summary>Saves a set of text files and a picture of one moment.</summary>
    public static void Save(string folder, PvDefinition f, PvInstant instant, PvYear year)
    {
        // Creating the folder succeeds when it already exists, so Save can write into an existing
        // folder.
        Directory.CreateDirectory(folder);
        var invariant = CultureInfo.InvariantCulture;
        File.WriteAllText(Path.Combine(folder, "summary.txt"), Summary(f, instant)
            + (year != null ? Summary(f, year) : ""), Encoding.UTF8);

        // The CSV files are written with the invariant culture so numbers always use a point as
        // the decimal separator, which does not clash with the semicolon column separator. The
        // instant's Irradiance, Shading and Power arrays are read with the table's index, so each
        // must be at least as long as the table list.
        var tables = new StringBuilder("table;row;group;x_m;y_m;z_m;modules;irradiance_w_m2;shaded_area;dc_w\r\n");
        for (int i = 0; i < f.Tables.Count; i++)
        {
            var t = f.Tables[i];
            // Table and row numbers are written counting from 1.
            tables.AppendLine(string.Join(";", new object[] { i + 1, t.Row + 1, t.Group, t.X, t.Y, t.Z,
                t.Modules, instant.Irradiance[i], instant.Shading[i], instant.Power[i] }.Select(v => Convert.ToString(v, invariant))));
        }
        File.WriteAllText(Path.Combine(folder, "tables.csv"), tables.ToString());

        if (year != null)
        {
            // Months are only exported when a year was simulated. DC and AC energy are divided by
            // 1000 to match the kWh header.
            var months = new StringBuilder("month;ghi_kwh_m2;plane_kwh_m2;dc_kwh;ac_kwh;temperature_c\r\n");
            foreach (var m in year.Months)
                months.AppendLine(string.Join(";", new object[] { m.Number, m.Ghi, m.Plane, m.Chain.Dc / 1000, m.Chain.Ac / 1000, m.Temperature }
                    .Select(v => Convert.ToString(v, invariant))));
            File.WriteAllText(Path.Combine(folder, "months.csv"), months.ToString());
        }

        using var picture = new Bitmap(1400, 1000, PixelFormat.Format24bppRgb);
        using var g = Graphics.FromImage(picture);
        using var font = new Font("Segoe UI", 14);
        g.Clear(Color.FromArgb(40, 43, 44));
        // The map fills the picture with a 20-pixel margin and leaves a 50-pixel band at the top
        // for the title. Irradiance is scaled so the brightest table is 1.
        DrawMap(g, new RectangleF(20, 50, 1360, 930), f, instant.Frames, Relative(instant.Irradiance), Color.Gainsboro,
            out _, out _, out _, out _);
        // The title gives the largest irradiance in W/m² as the meaning of full brightness.
        // DefaultIfEmpty keeps Max from failing on a field without tables.
        g.DrawString(Fonts.T("Wirksame Einstrahlung je Tisch, ", Lang.Tr("Effective irradiance per table, "))
            + instant.Utc.AddHours(f.UtcOffset).ToString("g")
            + Fonts.T(" (hell = ", Lang.Tr(" (bright = "))
            + instant.Irradiance.DefaultIfEmpty(0).Max().ToString("0") + " W/m²)", font, Brushes.Gainsboro, 20, 14);
        picture.Save(Path.Combine(folder, "map.png"), ImageFormat.Png);
    }
}
