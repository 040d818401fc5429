/*
 * Runs the solar field commands: it opens the field form and the result views, and it answers JSON
 * requests that design and build a field, simulate one instant, record a video or write a report,
 * each returning a JSON string with timings. Each request handler follows the same path. A blank
 * body becomes an empty object, Apply copies matching keys onto a definition or options object,
 * and the German text switch is reset from the current language setting. A Stopwatch is read
 * between phases to split the elapsed seconds. SolarFrameComposer draws each video frame from a
 * SolarSeries, and VideoOptions holds the recording settings that Apply fills.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ralneDex.SolarPv;

namespace ralneDex.SolarField
{
    internal static class SolarFieldCommands
    {
        /// <summary>
        /// Closes every open field form first and then shows a fresh one owned by the Inventor main
        /// frame.
        /// </summary>
        internal static void ShowDialog()
        {
            // ToList copies the open forms before looping, because closing a form removes it from
            // Application.OpenForms and would otherwise change the collection during enumeration.
            foreach (frmSolarField open in Application.OpenForms.OfType<frmSolarField>().ToList())
                open.Close();
            new frmSolarField().Show(FX64_Utility.InvMainFrame);
        }

        // Whether the assembly is a solar field or a PV plant and holds no light source
        internal static bool IsSunPlant(Inventor.AssemblyDocument assembly)
        {
            // A light-source GUID attribute anywhere in the assembly rules it out, even when it
            // reads as a field or a plant.
            return (SolarFieldBuilder.IsSolarField(assembly) || PvBuilder.IsPlant(assembly))
                && assembly.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_GUID", Type.Missing).Count == 0;
        }

        // Opens the result view of the active solar field or PV plant
        internal static Task StartPlant()
        {
            // The solar field reading is tried before the PV reading, so an assembly that reads as
            // both opens the solar result view.
            Inventor.AssemblyDocument assembly = SolarFieldBuilder.ActiveAssembly();
            if (!IsSunPlant(assembly))
                return null;
            SolarText.German = FX64_Utility.Language == "Deutsch";
            FieldDefinition field = SolarFieldBuilder.Read(assembly);
            if (field != null)
                return frmSolarResult.Open(field);
            PvDefinition pv = PvBuilder.Read(assembly);
            // Returns null, not a Task, when neither reading yields a definition or the assembly
            // is not a sun plant; callers must check for null before awaiting.
            return pv != null ? frmPvResult.Open(pv, PvBuilder.Mesh(assembly, pv)) : null;
        }

        internal static void RestoreGraphicsLater()
        {
            // This WinForms timer ticks on the UI thread about half a second after Start.
            var later = new System.Windows.Forms.Timer { Interval = 500 };
            later.Tick += delegate
            {
                // Stopping and disposing inside the first tick makes the restore run exactly once.
                later.Stop();
                later.Dispose();
                try
                {
                    SolarText.German = FX64_Utility.Language == "Deutsch";
                    SolarFieldBuilder.RestoreGraphics(SolarFieldBuilder.ActiveAssembly());
                }
                catch (Exception ex)
                {
                    // Failures are logged, not rethrown, because an exception escaping a timer
                    // tick would reach the message loop.
                    FX64_Utility.LogException(ex, "RestoreGraphicsLater");
                }
            };
            later.Start();
        }

        // Applies the JSON keys that name a field of the target, overriding the defaults
        private static void Apply(object target, JsonObject json)
        {
            foreach (KeyValuePair<string, JsonNode> property in json)
            {
                // Matches public fields only, ignoring case, so the JSON key "pixelsize" sets a
                // field named PixelSize. Keys with no matching field, and null values, are
                // skipped.
                System.Reflection.FieldInfo field = target.GetType().GetFields().FirstOrDefault(x => string.Equals(x.Name, property.Key, StringComparison.OrdinalIgnoreCase));
                if (field == null || property.Value == null)
                    continue;
                string text = property.Value.ToString();
                // Every non-string, non-date, non-bool, non-enum field is parsed as an invariant
                // double and then converted. For example, "fps": 24.6 becomes 25 in an int field.
                // A value that does not parse throws and aborts the whole request.
                object value = field.FieldType == typeof(string) ? text
                    : field.FieldType == typeof(DateTime) ? DateTime.Parse(text, CultureInfo.InvariantCulture)
                    : field.FieldType == typeof(bool) ? bool.Parse(text)
                    : field.FieldType.IsEnum ? Enum.Parse(field.FieldType, text, true)
                    : Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), field.FieldType, CultureInfo.InvariantCulture);
                field.SetValue(target, value);
            }
        }

        /// <summary>
        /// G8 with the invariant culture always writes '.' as the decimal point; for example,
        /// 1234.56789012 becomes "1234.5679".
        /// </summary>
        private static string N(double value) { return value.ToString("G8", CultureInfo.InvariantCulture); }
        /// <summary>
        /// JsonValue adds the quotes and escapes the text; a null string becomes "".
        /// </summary>
        private static string Quote(string text) { return JsonValue.Create(text ?? "").ToJsonString(); }

        // The figures every sun result reports, in the units the views use
        private static string Result(FieldDefinition f, SolarResult r)
        {
            // Returns a bare member list without braces, which the callers wrap. Power goes from W
            // to MW and peak flux from W/m² to kW/m², so 2,500,000 W is reported as 2.5.
            return "\"heliostats\":" + r.Heliostats.Length
                + ",\"power_mw\":" + N(r.Power / 1000000)
                + ",\"peak_kw_m2\":" + N(r.PeakFlux / 1000)
                + ",\"irradiance_w_m2\":" + N(r.Irradiance)
                + ",\"sun_azimuth\":" + N(r.Sun.Azimuth)
                + ",\"sun_elevation\":" + N(r.Sun.Elevation)
                + ",\"cosine\":" + N(r.Cosine)
                + ",\"unshaded\":" + N(r.Unshaded)
                + ",\"unblocked\":" + N(r.Unblocked)
                + ",\"air\":" + N(r.Attenuation)
                + ",\"intercept\":" + N(r.Intercept)
                + ",\"optical_efficiency\":" + N(r.OpticalEfficiency);
        }

        // Runs the design for the parameters the form sent, rebuilds its graphics and reports the result together
        // with how long the design and the construction took. A path rebuilds into a new document
        internal static string Build(string body)
        {
            // Keys missing from the body keep the defaults of a new FieldDefinition.
            JsonObject json = string.IsNullOrWhiteSpace(body) ? new JsonObject() : (JsonObject)JsonNode.Parse(body);
            FieldDefinition f = new FieldDefinition();
            Apply(f, json);
            SolarText.German = FX64_Utility.Language == "Deutsch";

            var timer = Stopwatch.StartNew();
            FieldDesign design = FieldDesigner.Design(f);
            // The design time is read before building, so build_s below is the total elapsed time
            // minus this value.
            double designTime = timer.Elapsed.TotalSeconds;
            // The designed heliostats replace any heliostats set from the JSON before the build.
            f.Heliostats = design.Heliostats;

            string path = (string)json["path"];
            if (!string.IsNullOrEmpty(path))
            {
                // The folder is created and a new assembly is opened before
                // SolarFieldBuilder.Build, so the build goes into the new document instead of the
                // active one.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                frmSolarField.NewAssembly(path);
            }
            SolarFieldBuilder.Build(f);

            return "{\"ok\":true," + Result(f, design.Result)
                + ",\"candidates\":" + design.Candidates
                + ",\"widening\":" + N(design.Widening)
                + ",\"notes\":" + Quote(string.Join(" | ", design.Notes))
                + ",\"trials\":" + Quote(string.Join(" | ", design.Trials))
                + ",\"design_s\":" + N(designTime)
                + ",\"build_s\":" + N(timer.Elapsed.TotalSeconds - designTime)
                + ",\"display\":" + Quote(f.AsGraphics ? "graphics" : "parts") + "}";
        }

        // Records a video of the active field with the options given as JSON
        internal static string Video(string body)
        {
            JsonObject json = string.IsNullOrWhiteSpace(body) ? new JsonObject() : (JsonObject)JsonNode.Parse(body);
            FieldDefinition f = SolarFieldBuilder.Read(SolarFieldBuilder.ActiveAssembly());
            if (f == null)
                throw new InvalidOperationException("The active assembly has no solar field.");
            SolarText.German = FX64_Utility.Language == "Deutsch";

            // The video date defaults to the field's date, and a "date" key in the body overrides
            // it.
            VideoOptions options = new VideoOptions { Date = f.Date };
            Apply(options, json);

            var timer = Stopwatch.StartNew();
            // FrameCount is read after Apply, so it reflects any fps or seconds values sent in the
            // body.
            string file = SolarOutput.RecordVideo(options);
            return "{\"ok\":true,\"file\":" + Quote(file)
                + ",\"frames\":" + options.FrameCount
                + ",\"total_s\":" + N(timer.Elapsed.TotalSeconds) + "}";
        }

        // Writes the report and reports the seconds its preparation took and the total
        internal static string Report(string body)
        {
            JsonObject json = string.IsNullOrWhiteSpace(body) ? new JsonObject() : (JsonObject)JsonNode.Parse(body);
            SolarText.German = FX64_Utility.Language == "Deutsch";

            var timer = Stopwatch.StartNew();
            string written;
            double picturesTime;
            // The time read right after PrepareReport returns measures preparation alone; the job
            // is disposed once Run has written the file.
            using (SolarOutput.ReportJob job = SolarOutput.PrepareReport((string)json["file"]))
            {
                picturesTime = timer.Elapsed.TotalSeconds;
                // The "list" flag is optional. When present, its JSON text must parse as a bool,
                // such as true.
                written = job.Run(json["list"] != null && bool.Parse(json["list"].ToString()));
            }
            return "{\"ok\":true,\"file\":" + Quote(written)
                + ",\"picture_s\":" + N(picturesTime)
                + ",\"total_s\":" + N(timer.Elapsed.TotalSeconds) + "}";
        }

        /// <summary>
        /// Aligns the active field to one instant, solves the receiver flux, shows it on the
        /// receiver, saves pictures to a result folder and reports the figures with the align and
        /// solve seconds.
        /// </summary>
        internal static string Simulate(string body)
        {
            JsonObject json = string.IsNullOrWhiteSpace(body) ? new JsonObject() : (JsonObject)JsonNode.Parse(body);
            FieldDefinition read = SolarFieldBuilder.Read(SolarFieldBuilder.ActiveAssembly());
            if (read == null)
                throw new InvalidOperationException("The active assembly has no solar field.");
            SolarText.German = FX64_Utility.Language == "Deutsch";

            // The instant to simulate: the design time, or the given hour of the field's date
            DateTime utc = json["hour"] == null
                ? read.DesignTimeUtc()
                : read.Date.Date.AddHours(double.Parse(json["hour"].ToString(), CultureInfo.InvariantCulture) - read.UtcOffset);
            var timer = Stopwatch.StartNew();
            FieldDefinition f = SolarFieldBuilder.Align(utc);
            double alignTime = timer.Elapsed.TotalSeconds;

            // The solve uses the freshly aligned definition, not the one read above.
            SolarResult result = new FluxSolver(f).Solve(f.Heliostats, utc, f.PixelSize, 48);
            // Only the align and solve phases are timed; showing and saving the results come after
            // the last timer reading.
            double solveTime = timer.Elapsed.TotalSeconds - alignTime;
            SolarFieldBuilder.ShowOnReceiver(result);
            string folder = SolarFieldBuilder.ResultFolder(f, utc);
            SolarPictures.Save(folder, f, result);

            // The seconds each phase took
            return "{\"ok\":true," + Result(f, result)
                + ",\"align_s\":" + N(alignTime)
                + ",\"solve_s\":" + N(solveTime)
                + ",\"folder\":" + Quote(folder) + "}";
        }
    }

    // One video frame: the field's 3D view above, the receiver, the values and a power chart below
    internal sealed class SolarFrameComposer : IDisposable
    {
        internal readonly int Width;
        internal readonly int Height;
        internal readonly int BandHeight;

        /// <summary>
        /// All drawing sizes derive from the scale factor computed here, so the fonts are created
        /// after it.
        /// </summary>
        internal SolarFrameComposer(FieldDefinition field, SolarSeries series, int width, int height)
        {
            _f = field;
            _series = series;
            Width = width;
            Height = height;
            // Scale relative to a 1920×1080 layout; the smaller ratio wins, so a 1920×540 frame
            // uses 0.5.
            _s = Math.Min(width / 1920f, height / 1080f);
            // For example, at 1280×720 the scale is about 0.667, giving 233 px, which Even cuts to
            // 232; ViewHeight is then 488.
            BandHeight = Even((int)Math.Round(350f * _s));
            _small = Make(17, FontStyle.Regular);
            _normal = Make(21, FontStyle.Regular);
            _bold = Make(23, FontStyle.Bold);
            _large = Make(40, FontStyle.Bold);
            _huge = Make(56, FontStyle.Bold);
        }

        private static readonly Color Band = Color.FromArgb(26, 29, 31);
        private static readonly Color Text = Color.FromArgb(235, 235, 235);
        private static readonly Color Dim = Color.FromArgb(150, 155, 160);
        private static readonly Color Accent = Color.Orange;

        private readonly FieldDefinition _f;
        private readonly SolarSeries _series;
        private readonly float _s;
        private readonly Font _small;
        private readonly Font _normal;
        private readonly Font _bold;
        private readonly Font _large;
        private readonly Font _huge;

        internal int ViewHeight { get { return Height - BandHeight; } }

        /// <summary>
        /// Integer division drops the remainder, so odd values round down: 233 becomes 232, and 232
        /// stays 232.
        /// </summary>
        private static int Even(int value) { return value / 2 * 2; }

        private Font Make(float size, FontStyle style)
        {
            // Sizes are in pixels and never fall below 7, so tiny frames keep readable text.
            return new Font("Segoe UI", Math.Max(7f, size * _s), style, GraphicsUnit.Pixel);
        }

        public void Dispose()
        {
            foreach (Font font in new[] { _small, _normal, _bold, _large, _huge })
                font.Dispose();
        }

        /// <summary>
        /// Returns a new bitmap that the caller owns and must dispose; index must be a valid
        /// position in the series frames.
        /// </summary>
        internal Bitmap Compose(int index, Image view)
        {
            SeriesFrame frame = _series.Frames[index];
            var bitmap = new Bitmap(Width, Height, PixelFormat.Format32bppRgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The band colour fills the whole frame first, so a null view leaves the upper
                // area blank.
                g.Clear(Band);

                // The 3D view above the band
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                if (view != null)
                    g.DrawImage(view, new Rectangle(0, 0, Width, ViewHeight));

                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                Header(g, frame);

                int top = ViewHeight;
                using (var rule = new Pen(Accent, Math.Max(1f, 2f * _s)))
                    g.DrawLine(rule, 0, top, Width, top);

                // Horizontal positions scale with the width alone, while vertical ones use _s. On
                // the 1920 reference, the strip spans 6–886, the values 920–1400 and the chart
                // 1420–1904.
                float k = Width / 1920f;
                using (var brush = new SolidBrush(Text))
                    g.DrawString(SolarText.T("Empfänger (abgewickelt, Bestrahlungsstärke)", Lang.Tr("Receiver (unrolled, irradiance)")), _bold, brush, 16 * k, top + 10 * _s);
                SolarPictures.DrawStrip(g, _small, new RectangleF(6 * k, top + 34 * _s, 880 * k, BandHeight - 40 * _s),
                    frame.Result, Math.Max(1d, _series.PeakFlux), Text, Dim);
                Values(g, frame, new RectangleF(920 * k, top + 10 * _s, 480 * k, BandHeight - 20 * _s));
                Chart(g, index, new RectangleF(1420 * k, top + 10 * _s, 484 * k, BandHeight - 20 * _s));
            }

            return bitmap;
        }

        private void Header(Graphics g, SeriesFrame frame)
        {
            // Local time is UTC plus a clock offset looked up for the local date, that is the UTC
            // time shifted by UtcOffset.
            DateTime local = frame.Utc.AddHours(SolarSeries.ClockOffset(_f, frame.Utc.AddHours(_f.UtcOffset).Date));
            string name = _f.Name;
            string place = _f.Latitude.ToString("0.0000") + "° / " + _f.Longitude.ToString("0.0000") + "°  ·  " + _f.Heliostats.Count + SolarText.T(" Heliostaten", Lang.Tr(" heliostats"));
            string clock = local.ToString(SolarText.T("dd.MM.yyyy", Lang.Tr("yyyy-MM-dd"))) + "   " + local.ToString("HH:mm");

            // The backing box is as wide as the widest of the three lines plus padding, so none of
            // them overflows.
            float width = new[] { g.MeasureString(name, _bold).Width, g.MeasureString(place, _normal).Width, g.MeasureString(clock, _large).Width }.Max() + 32 * _s;
            using (var back = new SolidBrush(Color.FromArgb(165, 15, 18, 22)))
            using (var main = new SolidBrush(Text))
            using (var grey = new SolidBrush(Color.FromArgb(200, 205, 210)))
            {
                g.FillRectangle(back, 16 * _s, 16 * _s, width, 134 * _s);
                g.DrawString(name, _bold, main, 28 * _s, 22 * _s);
                g.DrawString(place, _normal, grey, 28 * _s, 54 * _s);
                g.DrawString(clock, _large, main, 28 * _s, 86 * _s);
            }
        }

        private void Values(Graphics g, SeriesFrame frame, RectangleF area)
        {
            SolarResult result = frame.Result;
            using (var main = new SolidBrush(Text))
            using (var dim = new SolidBrush(Dim))
            using (var accent = new SolidBrush(Accent))
            using (var right = new StringFormat { Alignment = StringAlignment.Far })
            {
                g.DrawString(SolarText.T("Leistung am Empfänger", Lang.Tr("Power on the receiver")), _normal, dim, area.X, area.Y);
                g.DrawString((result.Power / 1e6).ToString("0.000") + " MW", _huge, accent, area.X - 4 * _s, area.Y + 20 * _s);

                Tuple<string, string>[] rows = new[]
                {
                    Tuple.Create(SolarText.T("Spitze / Mittel", Lang.Tr("Peak / mean")), (result.PeakFlux / 1000).ToString("0.0") + " / " + (result.MeanFlux / 1000).ToString("0.0") + " kW/m²"),
                    Tuple.Create(SolarText.T("Direktstrahlung", Lang.Tr("Direct irradiance")), result.Irradiance.ToString("0") + " W/m²"),
                    Tuple.Create(SolarText.T("Sonne Azimut / Höhe", Lang.Tr("Sun azimuth / elevation")), result.Sun.Azimuth.ToString("0.0") + "° / " + result.Sun.Elevation.ToString("0.0") + "°"),
                    Tuple.Create(SolarText.T("Optischer Wirkungsgrad", Lang.Tr("Optical efficiency")), result.Sun.Up ? (100 * result.OpticalEfficiency).ToString("0.0") + " %" : "–"),
                    Tuple.Create(SolarText.T("Schatten + Verdeckung", Lang.Tr("Shading + blocking")), result.Sun.Up ? (100 * (1 - result.Unshaded * result.Unblocked)).ToString("0.0") + " %" : "–"),
                    _series.Kind == SeriesKind.Day
                        ? Tuple.Create(SolarText.T("Energie seit Sonnenaufgang", Lang.Tr("Energy since sunrise")), (frame.Energy / 1e6).ToString("0.00") + " MWh")
                        : Tuple.Create(SolarText.T("Spiegelfläche", Lang.Tr("Mirror area")), result.MirrorArea.ToString("0") + " m²"),
                };
                float y = area.Y + 100 * _s;
                // The row spacing shrinks below 36·_s when the rows would not otherwise fit above
                // the bottom of the area.
                float gap = Math.Min(36 * _s, (area.Bottom - y) / rows.Length);
                using (var rule = new Pen(Color.FromArgb(55, 255, 255, 255)))
                    foreach (Tuple<string, string> row in rows)
                    {
                        g.DrawLine(rule, area.X, y - 2 * _s, area.Right, y - 2 * _s);
                        g.DrawString(row.Item1, _normal, dim, area.X, y + 2 * _s);
                        g.DrawString(row.Item2, _bold, main, area.Right, y, right);
                        y += gap;
                    }
            }
        }

        private void Chart(Graphics g, int index, RectangleF bounds)
        {
            bool day = _series.Kind == SeriesKind.Day;
            RectangleF area = new RectangleF(bounds.X + 50 * _s, bounds.Y + 62 * _s, bounds.Width - 66 * _s, bounds.Height - 96 * _s);
            // The axis top is a tidy MW value from Nice; the Max keeps it positive even when the
            // series has no power.
            double maximum = Nice(Math.Max(1d, _series.PeakPower) / 1e6);
            Func<double, double, PointF> point = delegate(double position, double value)
            {
                // Maps a position between the series From and To onto the area width, and a 0–1
                // fraction onto the height from the bottom.
                return new PointF(area.X + (float)(area.Width * (position - _series.From) / (_series.To - _series.From)),
                    area.Bottom - (float)(area.Height * value));
            };

            using (var main = new SolidBrush(Text))
            using (var dim = new SolidBrush(Dim))
            using (var grey = new Pen(Dim))
            using (var rule = new Pen(Color.FromArgb(45, 255, 255, 255)))
            using (var centre = new StringFormat { Alignment = StringAlignment.Center })
            using (var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(day ? SolarText.T("Leistung über den Tag (MW)", Lang.Tr("Power over the day (MW)")) : SolarText.T("Leistung zum Mittag über das Jahr (MW)", Lang.Tr("Noon power over the year (MW)")), _bold, main, bounds.X, bounds.Y);
                using (var accent = new SolidBrush(Accent))
                    g.DrawString(SolarText.T("— Leistung", Lang.Tr("— power")), _small, accent, bounds.X, bounds.Y + 30 * _s);
                using (var sun = new SolidBrush(Color.SkyBlue))
                    g.DrawString(SolarText.T("— Sonnenhöhe (0–90°)", Lang.Tr("— sun elevation (0–90°)")), _small, sun, bounds.X + 130 * _s, bounds.Y + 30 * _s);

                for (int tick = 0; tick <= 4; tick++)
                {
                    float y = area.Bottom - area.Height * tick / 4;
                    g.DrawLine(tick == 0 ? grey : rule, area.X, y, area.Right, y);
                    g.DrawString((maximum * tick / 4).ToString("0.##"), _small, dim, area.X - 6 * _s, y, right);
                }
                if (day)
                {
                    // A day longer than 10 hours gets a label every 3 hours, otherwise every 2;
                    // the small epsilon keeps the last hour when the sum drifts.
                    for (double hour = _series.From; hour <= _series.To + 1e-6; hour += (_series.To - _series.From > 10 ? 3 : 2))
                        g.DrawString(hour.ToString("0") + ":00", _small, dim, point(hour, 0).X, area.Bottom + 6 * _s, centre);
                }
                else
                {
                    int year = _series.Frames[0].Utc.Year;
                    // Each month's initial is placed at the day of the year of its 15th on the
                    // position axis.
                    for (int month = 1; month <= 12; month++)
                        g.DrawString(new DateTime(year, month, 1).ToString("MMM").Substring(0, 1), _small, dim, point(new DateTime(year, month, 15).DayOfYear, 0).X, area.Bottom + 6 * _s, centre);
                }

                PointF[] power = _series.Frames.Select(x => point(x.Position, x.Result.Power / 1e6 / maximum)).ToArray();
                // Elevation is clamped at 0 and divided by 90, so it shares the chart height with
                // power without an axis of its own.
                PointF[] elevation = _series.Frames.Select(x => point(x.Position, Math.Max(0d, x.Result.Sun.Elevation) / 90d)).ToArray();
                Line(g, power, index, Accent, 3 * _s);
                Line(g, elevation, index, Color.SkyBlue, 1.6f * _s);
                using (var current = new Pen(Color.White, Math.Max(1f, 1.5f * _s)) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                    g.DrawLine(current, power[index].X, area.Y, power[index].X, area.Bottom);
                float radius = 6 * _s;
                // A dot marks the current frame on the power line, under a dashed vertical marker.
                g.FillEllipse(Brushes.White, power[index].X - radius, power[index].Y - radius, 2 * radius, 2 * radius);
            }
        }

        // The whole series faint, the part played so far solid
        private static void Line(Graphics g, PointF[] points, int index, Color color, float width)
        {
            using (var faint = new Pen(Color.FromArgb(75, color), width))
                if (points.Length > 1)
                    g.DrawLines(faint, points);
            using (var solid = new Pen(color, width))
                if (index > 0)
                    g.DrawLines(solid, points.Take(index + 1).ToArray());
        }

        // Rounds up to a tidy chart maximum: 1, 1.2, 1.6, 2, 2.4, 3, 4, 5, 6, 8, 10
        internal static double Nice(double value)
        {
            // For example, 2.3 has magnitude 1 and rounds to 2.4, while 0.75 has magnitude 0.1 and
            // rounds to 0.8. The value must be positive for Log10.
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(value)));
            foreach (double step in new[] { 1d, 1.2, 1.6, 2d, 2.4, 3d, 4d, 5d, 6d, 8d, 10d })
                if (step * magnitude >= value - 1e-9)
                    return step * magnitude;
            return 10 * magnitude;
        }
    }

    // What one video recording should look like
    public sealed class VideoOptions
    {
        /// <summary>
        /// Apply sets these fields by case-insensitive JSON key, so renaming a field changes the
        /// key the request must send.
        /// </summary>
        public SeriesKind Kind;
        public DateTime Date;
        public SolarViewpoint View;
        public int Fps = 30;
        public double Seconds = 10;
        public int Width = 1920;
        public int Height = 1080;
        public bool SunLight = true;
        public bool KeepFrames;
        public string File;

        /// <summary>
        /// Frames equal fps times seconds, rounded, with a minimum of 2; for example, 30 × 10 gives
        /// 300, and 30 × 0.01 gives 2.
        /// </summary>
        public int FrameCount { get { return Math.Max(2, (int)Math.Round(Fps * Seconds)); } }
    }
}
