/*
 * Builds a multi-page PDF report on a solar tower and heliostat field from a precomputed
 * ReportData and its FieldDefinition. Write creates the report and calls one private method per
 * chapter in a fixed order. Each chapter draws onto the shared `_pdf` document from the base class
 * and moves a running vertical position `from` down the page as it goes. Chart, Table, Pairs and
 * Heading return the next free position, and that value is passed on to whatever is drawn next.
 * Footers runs after every page exists, and Save runs last. Every visible text appears as a German
 * and an English version through T.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace ralneDex.SolarField
{
    /// <summary>Report on the solar field: the computed inputs and outputs as a PDF.</summary>
    public sealed class SolarReport : PdfReport
    {
        /// <summary>
        /// One colour per curve, indexed by the curve's position. The sun-path dates, the
        /// irradiance dates and the season days each use the same index for both the line and its
        /// legend entry.
        /// </summary>
        private static readonly Color[] Curves =
        {
            Color.FromArgb(46, 125, 50), Color.FromArgb(214, 110, 10),
            Color.FromArgb(120, 60, 160), Color.FromArgb(30, 100, 180),
        };
        /// <summary>
        /// All computed results the report shows: the design-point result, the day and season
        /// samples, the months, the noon powers and the efficiency table.
        /// </summary>
        private readonly ReportData _d;
        /// <summary>
        /// Taken from `_d.Field` in the constructor so that chapters can reach the input parameters
        /// under a shorter name.
        /// </summary>
        private readonly FieldDefinition _f;
        /// <summary>
        /// Heliostat rows per list page. List starts a new page after each block of this many rows.
        /// </summary>
        private const int ListRows = 56;
        /// <summary>
        /// Upper bound on listed heliostats: 1120 / 56 = 20 pages at most. Rows past this bound are
        /// left out and a closing note says so.
        /// </summary>
        private const int ListLimit = 1120;

        /// <summary>
        /// Private, so a report can only be produced through Write, which calls the chapters in the
        /// order they need.
        /// </summary>
        private SolarReport(ReportData data)
        {
            _d = data; _f = data.Field;
        }

        /// <summary>Writes the report, with a picture of the plant on the summary page when given.</summary>
        public static void Write(string file, ReportData data, Bitmap picture, bool heliostatList = false)
        {
            // The chapter order fixes the page order. Summary is the first page, and the optional
            // heliostat list sits between the field chapter and the method chapter.
            SolarReport report = new SolarReport(data);
            report.Summary(picture);
            report.Site();
            report.Plant();
            report.DesignPoint();
            report.Day();
            report.Year();
            report.Field();
            if (heliostatList) report.List();
            report.Method();
            // Runs after every chapter so that the footers can be put on all pages, including
            // those added by List.
            report.Footers(data.Field.Name);
            // GetFullPath first, so that a bare file name such as "report.pdf" still yields a real
            // directory instead of an empty one. CreateDirectory does nothing if the folder
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            // The second argument is the document title: the field name followed by the translated
            // report name.
            report._pdf.Save(file, data.Field.Name + " – " + T("Bericht Solarfeld", Lang.Tr("Solar field report")));
        }

        // Summary

        private void Summary(Bitmap picture)
        {
            // The summary page opens a new page. A dark header band across the full 595.28-point
            // page width holds the title, the field name, the coordinates and the creation date.
            _pdf.NewPage();
            SolarResult r = _d.Design;
            // The design result is stored in UTC. Adding the field's UTC offset gives the local
            // clock time printed on the card.
            DateTime local = r.Utc.AddHours(_f.UtcOffset);
            _pdf.Rect(0, 0, 595.28, 96, Ink);
            _pdf.Text(42, 42, T("Bericht Solarturm mit Heliostatfeld", Lang.Tr("Report: solar tower with heliostat field")), 18, true, Color.White);
            _pdf.Text(42, 64, _f.Name, 12, false, System.Drawing.Color.FromArgb(255, 190, 90));
            _pdf.Text(42, 80, T("Standort ", Lang.Tr("Site ")) + N(_f.Latitude, "0.0000") + "° / " + N(_f.Longitude, "0.0000") + "°, "
                + N(_f.Altitude, "0") + " m  ·  " + T("erstellt am ", Lang.Tr("created on ")) + Date(DateTime.Now),
                9, false, System.Drawing.Color.FromArgb(210, 214, 220));

            // six key figures, three in a line
            string[][] figures =
            {
                new[] { T("Heliostaten", Lang.Tr("Heliostats")), _f.Heliostats.Count.ToString(), N(r.MirrorArea, "0") + T(" m² Spiegelfläche", Lang.Tr(" m² mirror area")) },
                new[] { T("Leistung am Empfänger", Lang.Tr("Power on the receiver")), N(r.Power / 1e6, "0.000") + " MW", Date(local) + " " + local.ToString("HH:mm") },
                new[] { T("Spitzenbestrahlung", Lang.Tr("Peak irradiance")), N(r.PeakFlux / 1000, "0.0") + " kW/m²", T("Mittel ", Lang.Tr("mean ")) + N(r.MeanFlux / 1000, "0.0") + " kW/m²" },
                new[] { T("Optischer Wirkungsgrad", Lang.Tr("Optical efficiency")), Percent(r.OpticalEfficiency), T("zum Auslegungszeitpunkt", Lang.Tr("at the design time")) },
                new[] { T("Energie am Auslegungstag", Lang.Tr("Energy on the design day")), N(_d.DayEnergy, "0.00") + " MWh", Date(_f.Date) },
                new[] { T("Energie je Jahr", Lang.Tr("Energy per year")), N(_d.AnnualEnergy, "#,##0") + " MWh", T("klarer Himmel, ohne Wetter", Lang.Tr("clear sky, without weather")) },
            };
            // With a fixed irradiance the annual figure no longer stands for clear sky, so the
            // sub-line of the sixth card is replaced.
            if (_f.Irradiance > 0) figures[5][2] = T("mit vorgegebener Einstrahlung", Lang.Tr("with the given irradiance"));
            // Three cards share the text width with two 8-point gaps between them.
            double cardWidth = (Width - 2 * 8) / 3.0;
            for (int i = 0; i < figures.Length; i++)
            {
                // `i % 3` picks the column and `i / 3` the row. For example, i = 4 gives column 1
                // and row 1, so x = 42 + cardWidth + 8 and y = 112 + 66 = 178.
                double x = 42 + (i % 3) * (cardWidth + 8), y = 112 + (i / 3) * 66;
                // A shaded card with a 3-point accent stripe on its left edge. The label, value
                // and sub-line then go at fixed offsets inside the 58-point height.
                _pdf.Rect(x, y, cardWidth, 58, Shade);
                _pdf.Rect(x, y, 3, 58, Accent);
                _pdf.Text(x + 10, y + 14, figures[i][0], 8, false, Grey);
                _pdf.Text(x + 10, y + 35, figures[i][1], 17, true, Ink);
                _pdf.Text(x + 10, y + 50, figures[i][2], 7.5, false, Grey);
            }
            // First free position below the two rows of cards. It moves down further when a
            // picture is placed.
            double from = 258;

            // Height is capped at 300 points and at the height that fills the full width. The
            // width then follows from the picture's aspect ratio, and the picture is centred
            // horizontally. Example: with Width 511, a 1600 × 900 picture gets height min(300,
            // 287.4) = 287.4 and the full width, while a 900 × 1600 picture gets height 300 and
            // width 168.75, offset to the middle.
            if (picture != null)
            {
                // the aspect kept, otherwise the picture is stretched
                double height = Math.Min(300, Width * picture.Height / picture.Width);
                double imageWidth = height * picture.Width / picture.Height;
                _pdf.Image(picture, 42 + (Width - imageWidth) / 2, from, imageWidth, height, 92);
                // Room for the caption, then a further 22-point gap before the key-data heading.
                from += height + 12;
                _pdf.Text(42, from, T("Anlage in Inventor, Spiegel zum Auslegungszeitpunkt ausgerichtet.", Lang.Tr("Plant in Inventor, mirrors aligned for the design time.")), 8, false, Grey);
                from += 22;
            }
            from = Heading(from, T("Eckdaten", Lang.Tr("Key data")));
            // Two columns of label/value pairs with a 20-point gap between them.
            double half = (Width - 20) / 2;
            Pairs(42, from + 2, half, new[]
            {
                new[] { T("Feld (Ost-West × Nord-Süd)", Lang.Tr("Field (east-west × north-south)")), N(_f.Width, "0") + " × " + N(_f.Length, "0") + " m" },
                new[] { T("Spiegel (Breite × Höhe)", Lang.Tr("Mirror (width × height)")), N(_f.MirrorWidth, "0.0#") + " × " + N(_f.MirrorHeight, "0.0#") + " m" },
                new[] { T("Empfänger (Ø × Länge)", Lang.Tr("Receiver (Ø × length)")), N(_f.ReceiverDiameter, "0.0#") + " × " + N(_f.ReceiverLength, "0.0#") + " m" },
                new[] { T("Höhe der Empfängermitte", Lang.Tr("Receiver centre height")), N(_f.ReceiverHeightAboveGround, "0.0") + " m" },
            });
            // Incident power is W/m² × m² / 1e6 in MW. Annual energy per mirror area is MWh × 1000
            // / m², which gives kWh/m².
            Pairs(42 + half + 20, from + 2, half, new[]
            {
                new[] { T("Direktstrahlung am Auslegungspunkt", Lang.Tr("Direct irradiance at the design point")), N(r.Irradiance, "0") + " W/m²" },
                new[] { T("Sonnenhöhe / Azimut", Lang.Tr("Sun elevation / azimuth")), N(r.Sun.Elevation, "0.0") + "° / " + N(r.Sun.Azimuth, "0.0") + "°" },
                new[] { T("Eingestrahlt auf die Spiegelflächen", Lang.Tr("Incident on the mirror area")), N(r.Irradiance * r.MirrorArea / 1e6, "0.000") + " MW" },
                new[] { T("Jahresenergie je m² Spiegel", Lang.Tr("Annual energy per m² of mirror")), N(_d.AnnualEnergy * 1000 / r.MirrorArea, "#,##0") + " kWh/m²" },
            });
        }

        // Site and sun

        private void Site()
        {
            // Chapter starts the section and returns the first free position. Both columns of
            // pairs start there, and only the left column's end is kept as `next`.
            double from = Chapter(T("Standort und Sonne", Lang.Tr("Site and sun")));
            // Solar noon comes back in UTC. It is shifted by the UTC offset for display, and the
            // sun elevation at that moment is printed as the highest of the day.
            DateTime noon = SunPosition.SolarNoon(_f.Date, _f.Longitude);
            double half = (Width - 20) / 2;
            double next = Pairs(42, from, half, new[]
            {
                new[] { T("Geographische Breite", Lang.Tr("Latitude")), N(_f.Latitude, "0.0000") + "°" },
                new[] { T("Geographische Länge", Lang.Tr("Longitude")), N(_f.Longitude, "0.0000") + "°" },
                new[] { T("Geländehöhe", Lang.Tr("Altitude")), N(_f.Altitude, "0") + " m" },
                new[] { T("Uhrzeit", Lang.Tr("Clock time")), "UTC" + _f.UtcOffset.ToString("+0.#;-0.#;+0", _culture) },
            });
            Pairs(42 + half + 20, from, half, new[]
            {
                new[] { T("Auslegungstag", Lang.Tr("Design day")), Date(_f.Date) },
                new[] { T("Sonnenaufgang / -untergang", Lang.Tr("Sunrise / sunset")), Clock(_d.Sunrise) + " / " + Clock(_d.Sunset) },
                new[] { T("Wahrer Mittag", Lang.Tr("Solar noon")), noon.AddHours(_f.UtcOffset).ToString("HH:mm") },
                new[] { T("Höchste Sonnenhöhe", Lang.Tr("Highest sun elevation")), N(SunPosition.At(noon, _f.Latitude, _f.Longitude).Elevation, "0.0") + "°" },
            });
            // Below the left pair column only. The right column is assumed to be no longer than
            // the left.
            from = next + 16;

            // sun paths as elevation over azimuth
            DateTime[] dates = { new DateTime(_f.Date.Year, 3, 21), new DateTime(_f.Date.Year, 6, 21), new DateTime(_f.Date.Year, 12, 21) };
            // The x axis is azimuth 0–360° with ticks every 45°, and the y axis is elevation up to
            // 90°.
            Axes paths = Chart(42, from, Width, 270, 0, 360, 90,
                Enumerable.Range(0, 9).Select(i => Tuple.Create((double)(45 * i), (45 * i) + "°")).ToArray(),
                T("Sonnenbahnen (Punkte: volle Stunden Ortszeit)", Lang.Tr("Sun paths (dots: full hours local time)")), T("Sonnenhöhe in Grad über dem Azimut (0° = Nord, 90° = Ost)", Lang.Tr("Sun elevation in degrees over azimuth (0° = north, 90° = east)")), "0.#");
            // Each of the three dates is walked over 24 local hours in 5-minute steps. The local
            // minute is turned into UTC by subtracting the UTC offset before the sun position is
            // computed.
            for (int s = 0; s < dates.Length; s++)
            {
                List<PointF> path = new List<PointF>();
                double last = double.NaN;
                for (int min = 0; min <= 1440; min += 5)
                {
                    SunState sun = SunPosition.At(dates[s].AddMinutes(min).AddHours(-_f.UtcOffset), _f.Latitude, _f.Longitude);
                    // The current segment is flushed and a new one begun when the sun is down, or
                    // when the azimuth jumps by more than 180° between samples as it wraps across
                    // 0°/360°. Without this step a line would cross the whole chart.
                    if (!sun.Up || (!double.IsNaN(last) && Math.Abs(sun.Azimuth - last) > 180))
                    { _pdf.Polyline(path, Curves[s], 1.3); path.Clear(); }
                    if (sun.Up)
                    {
                        PointF point = paths.At(sun.Azimuth, sun.Elevation);
                        path.Add(point);
                        // A dot every full hour. Hour numbers are printed only on the middle curve
                        // (21 June), so the three curves do not get overlapping labels. At minute
                        // 1440 the label is "24".
                        if (min % 60 == 0)
                        {
                            _pdf.Circle(point.X, point.Y, 1.8, Curves[s]);
                            if (s == 1) _pdf.Text(point.X, point.Y - 5, (min / 60).ToString(), 6.5, false, Grey, PdfAlign.Center);
                        }
                        // Updated only while the sun is up, so the wrap test compares consecutive
                        // visible samples.
                        last = sun.Azimuth;
                    }
                }
                // Draws the last open segment that the loop left in `path`.
                _pdf.Polyline(path, Curves[s], 1.3);
            }
            Legend(42 + 34, from + 282, Enumerable.Range(0, 3).Select(i => Tuple.Create(Date(dates[i]), Curves[i])).ToList());
            // Skips the 270-point chart plus the legend line below it.
            from += 305;

            // direct irradiance over the day
            double sunrise, sunset;
            // The x range of the irradiance chart comes from the daylight hours of the middle
            // date. The other dates are sampled at the same hours.
            SolarSeries.DaylightHours(_f, dates[1], out sunrise, out sunset);
            Axes day = Chart(42, from, Width, 210, sunrise, sunset, 1100, HourTicks(sunrise, sunset),
                T("Direktstrahlung über den Tag", Lang.Tr("Direct irradiance over the day")),
                _f.Irradiance > 0 ? T("W/m², vorgegebener Wert", Lang.Tr("W/m², given value")) : T("W/m², klarer Himmel (Meinel mit Höhenkorrektur)", Lang.Tr("W/m², clear sky (Meinel with altitude correction)")), "0");
            for (int s = 0; s < dates.Length; s++)
            {
                List<PointF> curve = new List<PointF>();
                // Quarter-hour steps from sunrise to sunset. The 1e-6 margin lets the sunset point
                // through when rounding leaves the summed hour a hair above it.
                for (double hour = sunrise; hour <= sunset + 1e-6; hour += 0.25)
                {
                    DateTime moment = dates[s].AddHours(hour - _f.UtcOffset);
                    SunState sun = SunPosition.At(moment, _f.Latitude, _f.Longitude);
                    // Values are capped at 1100 W/m², the top of the y axis, so the line stays
                    // inside the chart.
                    curve.Add(day.At(hour, Math.Min(1100, _f.IrradianceAt(sun, moment))));
                }
                _pdf.Polyline(curve, Curves[s], 1.3);
            }
        }

        // Plant and field

        private void Plant()
        {
            // Horizontal distance from a heliostat to the tower foot. Height is ignored.
            double Dist(Heliostat h) => Math.Sqrt(Math.Pow(h.X - _f.TowerX, 2) + Math.Pow(h.Y - _f.TowerY, 2));
            double from = Chapter(T("Anlage und Feld", Lang.Tr("Plant and field")));
            double half = (Width - 20) / 2;
            _pdf.Text(42, from, T("Heliostat", Lang.Tr("Heliostat")), 10, true, Ink);
            _pdf.Text(42 + half + 20, from, T("Turm, Empfänger, Auslegung", Lang.Tr("Tower, receiver, layout")), 10, true, Ink);
            // Both pair columns start under their bold headings. The next section begins below the
            // longer of the two, using Math.Max.
            double next = Pairs(42, from + 16, half, new[]
            {
                new[] { T("Spiegel (eben, Breite × Höhe)", Lang.Tr("Mirror (flat, width × height)")), N(_f.MirrorWidth, "0.0#") + " × " + N(_f.MirrorHeight, "0.0#") + " m" },
                new[] { T("Spiegelfläche je Heliostat", Lang.Tr("Mirror area per heliostat")), N(_f.MirrorArea, "0.0#") + " m²" },
                new[] { T("Höhe des Drehpunkts", Lang.Tr("Pivot height")), N(_f.PivotHeight, "0.0#") + " m" },
                new[] { T("Drehbereich Hochachse", Lang.Tr("Azimuth range")), "± " + N(_f.AzimuthRange, "0") + "°" },
                new[] { T("Höhe der Spiegelnormalen", Lang.Tr("Mirror normal elevation")), N(_f.ElevationMin, "0") + "° – " + N(_f.ElevationMax, "0") + "°" },
                new[] { T("Reflexionsgrad", Lang.Tr("Reflectivity")), Percent(_f.Reflectivity) },
                new[] { T("Formfehler / Nachführfehler", Lang.Tr("Slope / tracking error")), N(_f.SlopeError, "0.0#") + " / " + N(_f.TrackingError, "0.0#") + " mrad" },
            });
            double end = Pairs(42 + half + 20, from + 16, half, new[]
            {
                new[] { T("Turm Durchmesser", Lang.Tr("Tower diameter")), N(_f.TowerDiameter, "0.0#") + " m" },
                new[] { T("Turm X (Ost) / Y (Nord)", Lang.Tr("Tower X (east) / Y (north)")), N(_f.TowerX, "0.0") + " / " + N(_f.TowerY, "0.0") + " m" },
                new[] { T("Empfänger (Zylinder)", Lang.Tr("Receiver (cylinder)")), "Ø " + N(_f.ReceiverDiameter, "0.0#") + " × " + N(_f.ReceiverLength, "0.0#") + " m" },
                new[] { T("Empfängerfläche", Lang.Tr("Receiver area")), N(Math.PI * _f.ReceiverDiameter * _f.ReceiverLength, "0") + " m²" },
                new[] { T("Anordnung", Lang.Tr("Arrangement")), _f.Arrangement == FieldArrangement.Surround ? T("rundum, ringweise", Lang.Tr("surround, by rings")) : T("beste Wirkungsgrade", Lang.Tr("best efficiencies")) },
                new[] { T("Abstand zum Turm", Lang.Tr("Distance to the tower")), N(_f.Heliostats.Min(h => Dist(h)), "0") + " – " + N(_f.Heliostats.Max(h => Dist(h)), "0") + " m" },
                new[] { T("Spiegelfläche / Feldfläche", Lang.Tr("Mirror area / field area")), Percent(_f.MirrorArea * _f.Heliostats.Count / (_f.Width * _f.Length)) },
            });
            from = Math.Max(next, end) + 16;

            // plan of the field: mirrors turned like in the model
            from = Heading(from, T("Feldplan (Norden oben, Nullpunkt = GPS-Punkt)", Lang.Tr("Field plan (north up, origin = GPS point)")));
            // The plan is square. Its side is at most 421.28 points and also fits in the space
            // left above Bottom.
            double size = Math.Min(421.28, Bottom - from - 20);
            // One scale for both axes, set by whichever field dimension is larger, so the plan
            // keeps true proportions.
            double scale = Math.Min(size / _f.Width, size / _f.Length);
            double cx = 42 + size / 2, cy = from + size / 2;
            // Maps field metres to page points around the plan centre. Y is subtracted because
            // page y grows downward, which puts north at the top.
            PointF At(double px, double py) => new PointF((float)(cx + px * scale), (float)(cy - py * scale));
            _pdf.Rect(cx - _f.Width * scale / 2, cy - _f.Length * scale / 2, _f.Width * scale, _f.Length * scale,
                Color.FromArgb(52, 55, 60), Rule);
            // Each aimed heliostat is aimed again from its position alone for the design sun. The
            // mirror's right vector times half the mirror width gives the two ends of the mirror
            // seen from above, drawn as a line.
            FluxSolver solver = new FluxSolver(_f);
            for (int i = 0; i < _d.Aimed.Count; i++)
            {
                Heliostat aimed = _d.Aimed[i];
                var normal = solver.Aim(new Heliostat { X = aimed.X, Y = aimed.Y }, _d.Design.Sun);
                Vec3 edge = normal.Right * (_f.MirrorWidth / 2);
                // Per-mirror efficiency: delivered power over irradiance × mirror area. It relies
                // on `_d.Aimed` and `_d.Design.Heliostats` sharing the same index. It falls back
                // to 0 when there is no irradiance.
                double quality = _d.Design.Irradiance > 0 ? _d.Design.Heliostats[i].Power / (_d.Design.Irradiance * _f.MirrorArea) : 0;
                // The stroke width follows the mirror height at plan scale, but never less than
                // 1.2 points, so small mirrors stay visible.
                _pdf.Polyline(new[] { At(aimed.X - edge.X, aimed.Y - edge.Y), At(aimed.X + edge.X, aimed.Y + edge.Y) },
                    SolarColors.Quality(quality), Math.Max(1.2, _f.MirrorHeight * scale * 0.35));
            }
            PointF receiver = At(_f.TowerX, _f.TowerY);
            // The receiver marker has at least a 3-point radius, even when the real diameter would
            // be smaller at this scale.
            _pdf.Circle(receiver.X, receiver.Y, Math.Max(3, _f.ReceiverDiameter / 2 * scale), Color.OrangeRed);

            // legend: efficiency scale and a scale bar
            double column = 42 + size + 14;
            _pdf.Text(column, from + 10, T("Wirkungsgrad", Lang.Tr("Efficiency")), 8, true, Ink);
            _pdf.Text(column, from + 20, T("je Spiegel", Lang.Tr("per mirror")), 8, false, Grey);
            // Sixty strips run from 85 % at the top down to 85 − 45 = 40 % at the bottom. They
            // span from + 28 to about from + 124, which is why the labels sit at 34 and 126.
            for (int s = 0; s < 60; s++)
                _pdf.Rect(column, from + 28 + s * 1.6, 10, 1.8, SolarColors.Quality(0.85 - 0.45 * s / 59.0));
            _pdf.Text(column + 14, from + 34, "85 %", 7.5, false, Ink);
            _pdf.Text(column + 14, from + 126, "40 %", 7.5, false, Ink);
            // The largest round length whose drawn bar is at most 60 points. For example, at 0.5
            // pt/m, 100 m gives 50 points and 200 m would give 100, so 100 m is chosen. `m == 1`
            // always passes, so Last always finds a value.
            double bar = new double[] { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000 }.Last(m => m == 1 || m * scale <= 60);
            _pdf.Line(column, from + size - 12, column + bar * scale, from + size - 12, Ink, 2);
            _pdf.Text(column, from + size, N(bar, "0") + " m", 7.5, false, Ink);
        }

        // Design point

        private void DesignPoint()
        {
            // The design-point chapter has three parts: the loss chain from the incident light to
            // the receiver, the flux map on the unrolled receiver, and two flux profiles.
            double from = Chapter(T("Auslegungspunkt", Lang.Tr("Design point")));
            SolarResult r = _d.Design;
            DateTime local = r.Utc.AddHours(_f.UtcOffset);
            _pdf.Text(42, from, Date(local) + " " + local.ToString("HH:mm") + ",  " + T("Direktstrahlung ", Lang.Tr("direct irradiance ")) + N(r.Irradiance, "0") + " W/m²", 9, false, Grey);
            from = Heading(from + 22, T("Verlustkette von der Einstrahlung zum Empfänger", Lang.Tr("Loss chain from the incident light to the receiver")));

            // loss chain: the available power and what each factor keeps
            double available = r.Irradiance * r.MirrorArea / 1000;
            // Power left after each factor is applied in turn. For example, 1000 kW with cosine
            // 0.8 keeps 800 kW and shows a loss of 200 kW; shading 0.95 then keeps 760 kW and
            // shows a loss of 40 kW.
            double remaining = available;
            Tuple<string, double>[] factors =
            {
                Tuple.Create(T("Kosinusverlust (schräger Einfall)", Lang.Tr("Cosine loss (oblique incidence)")), r.Cosine),
                Tuple.Create(T("Schatten", Lang.Tr("Shading")), r.Unshaded),
                Tuple.Create(T("Verdeckung", Lang.Tr("Blocking")), r.Unblocked),
                Tuple.Create(T("Reflexion der Spiegel", Lang.Tr("Mirror reflectivity")), r.Reflectivity),
                Tuple.Create(T("Luft (Entfernung)", Lang.Tr("Air (distance)")), r.Attenuation),
                Tuple.Create(T("Am Empfänger vorbei (Spillage)", Lang.Tr("Missing the receiver (spillage)")), r.Intercept),
            };
            // The bar column sits 175 points in from the left edge and leaves 130 points at the
            // right for the value, factor and loss columns.
            double barX = 42 + 175 + 8, barWidth = Width - 175 - 8 - 130;
            _pdf.Text(505.28, from, T("Faktor", Lang.Tr("factor")), 7.5, true, Grey, PdfAlign.Right);
            _pdf.Text(Right, from, T("Verlust kW", Lang.Tr("loss kW")), 7.5, true, Grey, PdfAlign.Right);
            from += 6;
            // The lambda captures `from` and advances it by 17 after each row. The outer variable
            // therefore ends up below the last row.
            Action<string, double, string, string, Color> row = (label, value, factor, loss, color) =>
            {
                _pdf.Text(42, from + 9, label, 8.5, false, Ink);
                // Bar length is relative to the available power, so the first row fills the
                // column. With no available power every bar has zero length.
                _pdf.Rect(barX, from, barWidth * (available > 0 ? value / available : 0), 12, color);
                _pdf.Text(471.28, from + 9, N(value, "#,##0") + " kW", 8.5, false, Ink, PdfAlign.Right);
                _pdf.Text(505.28, from + 9, factor, 8, false, Grey, PdfAlign.Right);
                _pdf.Text(Right, from + 9, loss, 8, false, Grey, PdfAlign.Right);
                from += 17;
            };
            row(T("Einstrahlung × Spiegelfläche", Lang.Tr("Irradiance × mirror area")), remaining, "", "", Color.FromArgb(120, 125, 135));
            foreach (Tuple<string, double> factor in factors)
            {
                double keep = remaining * factor.Item2;
                row(factor.Item1, keep, Percent(factor.Item2), N(remaining - keep, "#,##0"), Color.FromArgb(236, 160, 70));
                remaining = keep;
            }
            // The last row shows the solver's power and optical efficiency directly, not the
            // running product of the factors above.
            row(T("Leistung am Empfänger", Lang.Tr("Power on the receiver")), r.Power / 1000, Percent(r.OpticalEfficiency), "", Accent);
            from += 24;

            // flux on the unrolled receiver, seen from the front
            from = Heading(from, T("Bestrahlungsstärke auf dem abgewickelten Empfänger", Lang.Tr("Irradiance on the unrolled receiver")));
            double width = Width - 66;
            // Keeps the true aspect ratio of the unrolled cylinder, whose length runs over its
            // circumference, and caps the height at 190. For example, radius 4 m and length 10 m
            // give circumference 25.1 m, so a width of 445 points yields 177 points.
            double height = Math.Min(190, width * r.Grid.Length / (2 * Math.PI * r.Grid.Radius));
            double left = 42 + 30;
            // The bitmap is 1600 pixels wide with a proportional height of at least 200 pixels.
            // `using` disposes it once it has been placed in the PDF.
            using (Bitmap strip = SolarPictures.Strip(r, r.PeakFlux, 1600, Math.Max(200, (int)(1600.0 * height / width))))
                _pdf.Image(strip, left, from, width, height, 92);
            double drawn = width;
            // Five labels at 0°, 90°, 180°, 270° and 360°. The first and last are both north. T
            // picks "O" or "E" for east.
            string[] quadrants = { "N", T("O", "E"), "S", "W", "N" };
            for (int i = 0; i <= 4; i++)
                _pdf.Text(left + drawn * i / 4, from + height + 11, (90 * i) + "° " + quadrants[i], 7.5, false, Grey, PdfAlign.Center);
            for (int i = 0; i <= 2; i++)
            {
                // Three height labels: i = 0 is the receiver top (centre + length / 2), i = 1 the
                // centre, and i = 2 the bottom.
                double levelHeight = r.Grid.CenterHeight + r.Grid.Length / 2 - r.Grid.Length * i / 2;
                _pdf.Text(left - 4, from + height * i / 2 + 3, N(levelHeight, "0.0") + " m", 7, false, Grey, PdfAlign.Right);
            }
            // A colour scale of 80 strips, hottest at the top. Each strip overlaps the next by 0.4
            // points so no gaps show between them.
            for (int s = 0; s < 80; s++)
                _pdf.Rect(left + drawn + 8, from + (height / 80.0) * s, 9, height / 80.0 + 0.4, SolarPictures.Heat(1 - s / 79.0));
            // Five scale labels from the peak flux down to 0 in kW/m². The top label is pushed 3
            // points lower so it stays inside the bar.
            for (int i = 0; i <= 4; i++)
                _pdf.Text(left + drawn + 8 + 12, from + (height / 4.0) * i + (i == 0 ? 6 : 3),
                    N(r.PeakFlux / 1000 * (4 - i) / 4, "0.0"), 7, false, Ink, PdfAlign.Left);
            _pdf.Text(left + drawn + 8, from - 5, "kW/m²", 7, false, Grey);
            from += height + 28;

            // profile around the receiver and over its height
            ReceiverGrid grid = r.Grid;
            // The mean flux per column over all rows, and per row over all columns, converted from
            // W/m² to kW/m².
            double[] around = Enumerable.Range(0, grid.Columns).Select(c =>
                Enumerable.Range(0, grid.Rows).Average(row => r.Flux[c, row]) / 1000).ToArray();
            double[] down = Enumerable.Range(0, grid.Rows).Select(row =>
                Enumerable.Range(0, grid.Columns).Average(c => r.Flux[c, row]) / 1000).ToArray();
            // Two charts side by side with a 16-point gap. The height is capped at 150 points and
            // at the space left above Bottom.
            double halfPage = (Width - 16) / 2, plot = Math.Min(150, Bottom - from - 30);
            Axes profile = Chart(42, from, halfPage, plot, 0, 360,
                Nice(around.Max()), Enumerable.Range(0, 5).Select(i => Tuple.Create((double)(90 * i), (90 * i) + "°")).ToArray(),
                T("Profil rund um den Empfänger", Lang.Tr("Profile around the receiver")), T("kW/m², Mittel über die Höhe", Lang.Tr("kW/m², mean over height")), "0.##");
            _pdf.Polyline(Enumerable.Range(0, grid.Columns).Select(c => profile.At(grid.ColumnAzimuth(c), around[c])).ToList(), Accent, 1.2);
            double low = grid.CenterHeight - grid.Length / 2, high = grid.CenterHeight + grid.Length / 2;
            Axes height2 = Chart(42 + halfPage + 16, from, halfPage, plot, low, high,
                Nice(down.Max()), Enumerable.Range(0, 5).Select(i => Tuple.Create(low + (high - low) * i / 4, N(low + (high - low) * i / 4, "0.#") + " m")).ToArray(),
                T("Profil über die Höhe", Lang.Tr("Profile over the height")), T("kW/m², Mittel rundum", Lang.Tr("kW/m², mean around")), "0.##");
            // The row values are plotted with receiver height on the x axis, taking the rows in
            // reverse order.
            _pdf.Polyline(Enumerable.Range(0, grid.Rows).Reverse().Select(row => height2.At(grid.RowAltitude(row), down[row])).ToList(), Accent, 1.2);
        }

        // Course of the day

        private void Day()
        {
            // The day chapter has a table of the design-day hours, then a power chart comparing
            // the season days.
            double from = Chapter(T("Tagesverlauf", Lang.Tr("Course of the day")));
            _pdf.Text(42, from, Date(_f.Date) + ":  " + T("Energie auf dem Empfänger ", Lang.Tr("energy on the receiver ")) + N(_d.DayEnergy, "0.00") + " MWh", 9.5, true, Ink);
            from += 18;
            // One table row per hourly result. The last column is the combined loss 1 − unshaded ×
            // unblocked: for example, 0.97 × 0.98 = 0.9506, shown as about 4.9 %.
            List<string[]> rows = _d.Hours.Select(h => new[]
            {
                Clock(h.Time), N(h.Result.Sun.Elevation, "0.0") + "°", N(h.Result.Sun.Azimuth, "0.0") + "°",
                N(h.Result.Irradiance, "0"), N(h.Result.Power / 1000, "#,##0"), N(h.Result.PeakFlux / 1000, "0.0"),
                Percent(h.Result.OpticalEfficiency), Percent(1 - h.Result.Unshaded * h.Result.Unblocked),
            }).ToList();
            from = Table(from + 8, new[] { T("Uhrzeit", Lang.Tr("Time")), T("Sonnen-\nhöhe", Lang.Tr("Sun\nelevation")), T("Sonnen-\nazimut", Lang.Tr("Sun\nazimuth")), T("Direktstr.\nW/m²", Lang.Tr("Direct\nW/m²")), T("Leistung\nkW", Lang.Tr("Power\nkW")), T("Spitze\nkW/m²", Lang.Tr("Peak\nkW/m²")), T("Wirkungs-\ngrad", Lang.Tr("Optical\nefficiency")), T("Schatten +\nVerdeckung", Lang.Tr("Shading +\nblocking")) },
                new[] { 52.0, 56, 56, 58, 60, 52, 62, 66 }, rows, 8, 12.5);
            from += 16;

            // power of the chosen day and of one day per season
            double sunrise, sunset;
            SolarSeries.DaylightHours(_f, _f.Date, out sunrise, out sunset);
            // The y maximum covers every season sample. Math.Max(1, …) keeps it above zero when
            // all powers are zero.
            double maximum = Nice(Math.Max(1, _d.Seasons.SelectMany(s => s.Item2).Max(s => s.Power)) / 1e6);
            // Starts from the design day's daylight and widens the x range to the earliest sunrise
            // and latest sunset of all season days, so no curve is cut off.
            foreach (Tuple<DateTime, List<DaySample>> day in _d.Seasons)
            {
                double soon, late;
                SolarSeries.DaylightHours(_f, day.Item1, out soon, out late);
                sunrise = Math.Min(sunrise, soon); sunset = Math.Max(sunset, late);
            }
            // Chart height between 150 and 230 points. If even that does not fit above Bottom, the
            // chart moves to a new page starting at 60.
            double plot = Math.Max(150, Math.Min(230, Bottom - from - 30));
            if (from + plot + 30 > Bottom) { _pdf.NewPage(); from = 60; }
            Axes power = Chart(42, from, Width, plot, sunrise, sunset, maximum, HourTicks(sunrise, sunset),
                T("Leistung an vier Tagen des Jahres", Lang.Tr("Power on four days of the year")), T("MW auf dem Empfänger über die Ortszeit", Lang.Tr("MW on the receiver over local time")), "0.##");
            // Samples outside the combined daylight range are dropped before plotting.
            for (int s = 0; s < _d.Seasons.Count; s++)
                _pdf.Polyline(_d.Seasons[s].Item2.Where(x => x.Hour >= sunrise && x.Hour <= sunset)
                    .Select(x => power.At(x.Hour, x.Power / 1e6)).ToList(), Curves[s], 1.3);
            // The legend energy treats each sample as half an hour: the sum of powers × 0.5 h /
            // 1e6 gives MWh. For example, 20 samples at 1 MW give 10 MWh.
            Legend(42 + 34, from + plot + 10, _d.Seasons.Select((s, i) =>
                Tuple.Create(Date(s.Item1) + ": " + N(s.Item2.Sum(x => x.Power) * 0.5 / 1e6, "0.0") + " MWh", Curves[i])).ToList());
        }

        // Course of the year

        private void Year()
        {
            // The year chapter has explanatory text, monthly energy bars, a monthly table with a
            // year total, and a chart of noon power over the year.
            double from = Chapter(T("Jahresverlauf", Lang.Tr("Course of the year")));
            // Paragraph returns the position below the wrapped text. The second sentence depends
            // on whether a fixed irradiance is set.
            from = _pdf.Paragraph(42, from, Width, T("Je Monat ist ein mittlerer Tag (nach Klein) gerechnet und mit der Zahl der Tage multipliziert. ", Lang.Tr("For each month an average day (after Klein) is computed and multiplied by the number of days. "))
                + (_f.Irradiance > 0 ? T("Die Einstrahlung ist der vorgegebene Wert.", Lang.Tr("The irradiance is the given value.")) : T("Die Werte gelten bei durchgehend klarem Himmel; Wolken, Dunst und Verfügbarkeit sind nicht berücksichtigt.", Lang.Tr("The values assume a permanently clear sky; clouds, haze and availability are not included."))), 8.5, false, Grey);
            from += 8;

            // energy per month as bars
            double alert = Nice(_d.Months.Max(m => m.MonthEnergy));
            // The x range of 0.4–12.6 leaves room for bars 1 and 12, which extend ±0.32 around
            // their month number.
            Axes bars = Chart(42, from, Width, 190, 0.4, 12.6, alert,
                _d.Months.Select(m => Tuple.Create((double)m.Number, m.Day.ToString("MMM", _monthCulture))).ToArray(),
                T("Energie auf dem Empfänger je Monat", Lang.Tr("Energy on the receiver per month")), "MWh", "0");
            foreach (ReportData.Month month in _d.Months)
            {
                // Bar corners come from the chart mapping: the top-left at month − 0.32 and the
                // energy value, and the bottom-right at month + 0.32 and zero.
                PointF top = bars.At(month.Number - 0.32, month.MonthEnergy), foot = bars.At(month.Number + 0.32, 0);
                _pdf.Rect(top.X, top.Y, foot.X - top.X, foot.Y - top.Y, Accent);
                _pdf.Text((top.X + foot.X) / 2, top.Y - 3, N(month.MonthEnergy, "0"), 7, false, Ink, PdfAlign.Center);
            }
            from += 214;
            List<string[]> rows = _d.Months.Select(m => new[]
            {
                m.Day.ToString("MMMM", _monthCulture), Date(m.Day), N(m.DayIrradiation, "0.00"), N(m.NoonPower, "0.000"), N(m.DayEnergy, "0.00"), N(m.MonthEnergy, "#,##0.0"), Percent(m.Efficiency),
            }).ToList();
            // The footer row holds the year totals. Annual efficiency is MWh × 1000 (kWh) over
            // kWh/m² × mirror area, with 0 when there is no irradiation.
            from = Table(from, new[] { T("Monat", Lang.Tr("Month")), T("Gerechneter\nTag", Lang.Tr("Computed\nday")), T("Direktstr.\nkWh/m² je Tag", Lang.Tr("Direct\nkWh/m² per day")), T("Mittags-\nleistung MW", Lang.Tr("Noon\npower MW")), T("Energie\nMWh je Tag", Lang.Tr("Energy\nMWh per day")), T("Energie\nMWh je Monat", Lang.Tr("Energy\nMWh per month")), T("Wirkungs-\ngrad", Lang.Tr("Optical\nefficiency")) },
                new[] { 70.0, 70, 80, 66, 66, 74, 56 }, rows, 8, 12.5, new[]
                {
                    T("Jahr", Lang.Tr("Year")), "", N(_d.AnnualIrradiation, "#,##0") + T(" je Jahr", Lang.Tr(" per year")), "", "",
                    N(_d.AnnualEnergy, "#,##0.0"), Percent(_d.AnnualIrradiation > 0 ? _d.AnnualEnergy * 1000 / (_d.AnnualIrradiation * _d.Design.MirrorArea) : 0),
                });
            from += 16;

            // the noon power over the year
            int days = DateTime.IsLeapYear(_f.Date.Year) ? 366 : 365;
            Axes noon = Chart(42, from, Width, Math.Min(180, Bottom - from), 1, days,
                Nice(_d.Noon.Max(n => n.Item2)),
                Enumerable.Range(1, 12).Select(m => Tuple.Create((double)new DateTime(_f.Date.Year, m, 15).DayOfYear, new DateTime(_f.Date.Year, m, 1).ToString("MMM", _monthCulture))).ToArray(),
                T("Leistung zum wahren Mittag", Lang.Tr("Power at solar noon")), "MW", "0.##");
            _pdf.Polyline(_d.Noon.Select(n => noon.At(n.Item1, n.Item2)).ToList(), Accent, 1.3);
        }

        // The field

        private void Field()
        {
            // The field chapter has an efficiency table by sun position, per-heliostat statistics
            // and a histogram of efficiencies.
            double from = Chapter(T("Wirkungsgrad des Felds", Lang.Tr("Efficiency of the field")));
            from = Heading(from, T("Optischer Wirkungsgrad über dem Sonnenstand", Lang.Tr("Optical efficiency over the sun position")));
            _pdf.Text(42, from, T("Zeilen: Sonnenhöhe, Spalten: Sonnenazimut (0° = Nord, 90° = Ost)", Lang.Tr("Rows: sun elevation, columns: sun azimuth (0° = north, 90° = east)")), 8, false, Grey);
            from += 10;
            double column = 42 + 60;
            // Equal column width for each azimuth after a 60-point label column.
            double width = (Width - 60) / ReportData.Azimuths.Length;
            for (int a = 0; a < ReportData.Azimuths.Length; a++)
                _pdf.Text(column + width * (a + 0.5), from + 10, ReportData.Azimuths[a] + "°", 8, true, Ink, PdfAlign.Center);
            from += 16;
            // Rows run from the last elevation down to the first, so the highest sun position is
            // printed at the top.
            for (int e = ReportData.Elevations.Length - 1; e >= 0; e--)
            {
                _pdf.Text(column - 8, from + 11, ReportData.Elevations[e] + "°", 8, true, Ink, PdfAlign.Right);
                for (int a = 0; a < ReportData.Azimuths.Length; a++)
                {
                    Color color = SolarColors.Quality(_d.Efficiency[e, a]);
                    // The quality colour is lightened halfway toward white so the black percentage
                    // stays readable. For example, a red channel of 200 becomes 100 + 128 = 228.
                    _pdf.Rect(column + width * a + 0.5, from, width - 1, 15,
                        Color.FromArgb(color.R / 2 + 128, color.G / 2 + 128, color.B / 2 + 128), null, 0.5);
                    _pdf.Text(column + width * (a + 0.5), from + 11, Percent(_d.Efficiency[e, a]), 8, false, Ink, PdfAlign.Center);
                }
                from += 16;
            }
            from += 24;

            // efficiency of the heliostats at the design point
            double[] efficiencies = _d.Design.Heliostats.Select(h => _d.Design.Irradiance > 0 ? h.Power / (_d.Design.Irradiance * _f.MirrorArea) : 0).ToArray();
            from = Heading(from, T("Heliostaten am Auslegungspunkt", Lang.Tr("Heliostats at the design point")));
            // Each entry holds a label, the values, a number format and a unit. The table shows
            // minimum, mean and maximum for each.
            Tuple<string, double[], string, string>[] ranges =
            {
                Tuple.Create(T("Optischer Wirkungsgrad", Lang.Tr("Optical efficiency")), efficiencies.Select(v => 100 * v).ToArray(), "0.0", " %"),
                Tuple.Create(T("Leistung am Empfänger", Lang.Tr("Power on the receiver")), _d.Design.Heliostats.Select(h => h.Power / 1000).ToArray(), "0.00", " kW"),
                Tuple.Create(T("Entfernung zum Zielpunkt", Lang.Tr("Distance to the aim point")), _d.Design.Heliostats.Select(h => h.Distance).ToArray(), "0.0", " m"),
                Tuple.Create(T("Kosinus", Lang.Tr("Cosine")), _d.Design.Heliostats.Select(h => 100 * h.Cosine).ToArray(), "0.0", " %"),
                Tuple.Create(T("Empfängertreffer", Lang.Tr("Intercept")), _d.Design.Heliostats.Select(h => 100 * h.Intercept).ToArray(), "0.0", " %"),
            };
            from = Table(from + 6, new[] { T("Größe", Lang.Tr("Quantity")), T("kleinster Wert", Lang.Tr("minimum")), T("Mittel", Lang.Tr("mean")), T("größter Wert", Lang.Tr("maximum")) },
                new[] { 180.0, 100, 100, 100 },
                ranges.Select(s => new[] { s.Item1, N(s.Item2.Min(), s.Item3) + s.Item4, N(s.Item2.Average(), s.Item3) + s.Item4, N(s.Item2.Max(), s.Item3) + s.Item4 }).ToList(), 8, 13);
            // Counts the heliostats marked Limited. The note either says all reach their direction
            // or gives that count.
            int limited = _d.Aimed.Count(h => h.Limited);
            _pdf.Text(42, from + 4, limited == 0 ? T("Alle Heliostaten erreichen die Sollrichtung.", Lang.Tr("All heliostats reach their direction.")) : limited + T(" Heliostaten erreichen die Sollrichtung nicht (Drehbereich).", Lang.Tr(" heliostats cannot reach their direction (drive range).")), 8.5, false, Grey);
            from += 26;

            // distribution of the efficiencies
            double lowest = Math.Floor(efficiencies.Min() * 20) / 20, highest = Math.Max(lowest + 0.05, Math.Ceiling(efficiencies.Max() * 20) / 20);
            const int bins = 16;
            int[] counts = new int[bins];
            foreach (double efficiency in efficiencies)
                counts[Math.Min(bins - 1, Math.Max(0, (int)((efficiency - lowest) / (highest - lowest) * bins)))]++;
            Axes histogram = Chart(42, from, Width, Math.Min(180, Bottom - from), lowest, highest,
                Nice(counts.Max()), Enumerable.Range(0, 5).Select(i => Tuple.Create(lowest + (highest - lowest) * i / 4, N(100 * (lowest + (highest - lowest) * i / 4), "0") + " %")).ToArray(),
                T("Verteilung der Wirkungsgrade", Lang.Tr("Distribution of the efficiencies")), T("Anzahl Heliostaten", Lang.Tr("number of heliostats")), "0.#");
            for (int i = 0; i < bins; i++)
            {
                // Empty bins draw nothing. Each bar fills 8 %–92 % of its bin, leaving a gap
                // between neighbours.
                if (counts[i] == 0) continue;
                PointF left = histogram.At(lowest + (highest - lowest) * (i + 0.08) / bins, counts[i]),
                    right = histogram.At(lowest + (highest - lowest) * (i + 0.92) / bins, 0);
                _pdf.Rect(left.X, left.Y, right.X - left.X, right.Y - left.Y, Accent);
            }
        }

        // Heliostat list

        /// <summary>Number of report pages the heliostat list takes for this many heliostats.</summary>
        public static int ListPages(int heliostats) => (Math.Min(ListLimit, heliostats) + ListRows - 1) / ListRows;

        /// <summary>
        /// Ceiling division over the limited row count. For example, 100 heliostats give (100 + 55)
        /// / 56 = 2 pages, and any count above 1120 gives 20.
        /// </summary>
        private void List()
        {
            double from = Chapter(T("Heliostatliste (Auslegungspunkt)", Lang.Tr("Heliostat list (design point)")));
            string[] columns = { "Nr.", "X Ost\nm", "Y Nord\nm", T("Entfer-\nnung m", Lang.Tr("Distance\nm")), T("Azimut\nSpiegel", Lang.Tr("Mirror\nazimuth")), T("Höhe\nSpiegel", Lang.Tr("Mirror\nelevation")), T("Kosinus\n%", Lang.Tr("Cosine\n%")), T("ohne\nSchatten %", Lang.Tr("Unshaded\n%")), T("ohne Ver-\ndeckung %", Lang.Tr("Unblocked\n%")), T("Treffer\n%", Lang.Tr("Intercept\n%")), T("Leistung\nkW", Lang.Tr("Power\nkW")) };
            double[] widths = { 30, 46, 46, 48, 46, 46, 44, 52, 52, 40, 46 };
            List<string[]> rows = new List<string[]>();
            // Rows are numbered from 1 in the order of `_d.Aimed`. A trailing " *" marks a
            // heliostat whose direction is limited by its drive range.
            for (int i = 0; i < _d.Aimed.Count; i++)
            {
                Heliostat h = _d.Aimed[i];
                HeliostatResult r = _d.Design.Heliostats[i];
                rows.Add(new[] { (i + 1) + (h.Limited ? " *" : ""), N(h.X, "0.0"), N(h.Y, "0.0"), N(r.Distance, "0.0"), N(h.Azimuth, "0.0") + "°", N(h.Elevation, "0.0") + "°", N(100 * r.Cosine, "0.0"), N(100 * r.Unshaded, "0.0"), N(100 * r.Unblocked, "0.0"), N(100 * r.Intercept, "0.0"), N(r.Power / 1000, "0.00") });
            }
            // Blocks of 56 rows up to the limit. The first block continues below the chapter
            // heading, and each later block starts a new page at 60.
            for (int start = 0; start < Math.Min(ListLimit, rows.Count); start += ListRows)
            {
                if (start > 0) { _pdf.NewPage(); from = 60; }
                from = Table(from + 6, columns, widths, rows.Skip(start).Take(ListRows).ToList(), 7.5, 11.6);
            }
            // The note appears only when rows were left out, and sits below the last table drawn.
            if (rows.Count > ListLimit)
                _pdf.Text(42, from + 6, T("Liste nach ", Lang.Tr("List ends after ")) + ListLimit + T(" Heliostaten beendet.", Lang.Tr(" heliostats.")), 8.5, false, Grey);
        }

        // Method and assumptions

        private void Method()
        {
            // The method chapter prints one bold label and one wrapped paragraph per item. The
            // sun-position and irradiance texts follow whether a fixed irradiance is set, and the
            // year text includes the table size.
            double from = Chapter(T("Methode und Annahmen", Lang.Tr("Method and assumptions")));
            string[][] items =
            {
                new[] { T("Sonnenstand", Lang.Tr("Sun position")), T("Formeln des NOAA Solar Calculator (nach J. Meeus), ohne Luftbrechung.", Lang.Tr("Formulas of the NOAA Solar Calculator (after J. Meeus), without refraction.")) },
                new[] { T("Einstrahlung", Lang.Tr("Irradiance")), _f.Irradiance > 0 ? T("Vorgegebene Direktstrahlung von ", Lang.Tr("Given direct irradiance of ")) + N(_f.Irradiance, "0") + " W/m²." :
                    T("Direktstrahlung bei klarem Himmel nach Meinel mit Höhenkorrektur nach Laue, Luftmasse nach Kasten und Young, Abstand Erde-Sonne.", Lang.Tr("Clear-sky direct irradiance after Meinel with altitude correction after Laue, air mass after Kasten and Young, earth-sun distance.")) },
                new[] { T("Flussberechnung", Lang.Tr("Flux computation")), T("Ohne Zufallsstrahlen: Für Prüfpunkte auf jedem Spiegel wird die Winkelverteilung aus Sonnenscheibe (4,65 mrad), Formfehler und Nachführfehler auf den Zylinder verteilt. Schatten und Verdeckung durch Nachbarspiegel, Turm und Empfänger.", Lang.Tr("Without random rays: for sample points on every mirror the angular distribution of sun disk (4.65 mrad), slope and tracking error is spread over the cylinder. Shading and blocking by neighbouring mirrors, tower and receiver.")) },
                new[] { T("Werte über das Jahr", Lang.Tr("Values over the year")), T("Monate, Jahreszeiten und Mittagsleistungen sind aus " + _d.TableSize + " voll gerechneten Sonnenständen interpoliert (kubisch über Deklination und Tageszeit). In Vergleichsrechnungen an Testfeldern wich die Jahresenergie höchstens 0,2 % und die Energie eines Monats höchstens 0,7 % von der vollen Rechnung ab. Auslegungspunkt, Auslegungstag und Wirkungsgradtabelle sind voll gerechnet.", Lang.Tr("Months, seasons and noon powers are interpolated from ") + _d.TableSize + Lang.Tr(" fully computed sun positions (cubic over declination and time of day). In comparison runs on test fields the annual energy differed by at most 0.2 % and the energy of a month by at most 0.7 % from the full computation. Design point, design day and efficiency table are computed in full.")) },
                new[] { T("Spiegel", Lang.Tr("Mirrors")), T("Eben, Drehpunkt in der Spiegelmitte. Zielpunkt jedes Heliostaten ist der ihm zugewandte Punkt in halber Höhe des Empfängers.", Lang.Tr("Flat, pivot at the mirror centre. Each heliostat aims at the receiver point facing it at half height.")) },
                new[] { T("Luft", Lang.Tr("Air")), T("Abschwächung über die Entfernung nach dem DELSOL-Ansatz für klare Luft (Sichtweite 23 km).", Lang.Tr("Attenuation over distance after the DELSOL clear-air formula (visibility 23 km).")) },
                new[] { T("Nicht enthalten", Lang.Tr("Not included")), T("Absorption, Abstrahlung und Konvektion des Empfängers, Wärmekreislauf und Stromerzeugung, Wolken und Wetterdaten, Verschmutzung, Verfügbarkeit, Eigenverbrauch, Windlasten.", Lang.Tr("Receiver absorption, radiation and convection, thermal cycle and power generation, clouds and weather data, soiling, availability, own consumption, wind loads.")) },
                new[] { T("Prüfstand", Lang.Tr("Verification")), T("Die Flussberechnung wurde gegen eine eigene Zufallsstrahl-Rechnung mit demselben physikalischen Modell geprüft, nicht gegen fremde Software oder Messungen.", Lang.Tr("The flux computation was checked against an own Monte Carlo computation with the same physical model, not against third-party software or measurements.")) },
            };
            foreach (string[] item in items)
            {
                _pdf.Text(42, from, item[0], 9.5, true, Ink);
                // Labels go at 42 and text at 147. The paragraph width is Width minus the
                // 105-point indent, and the next item starts 8 points below the wrapped text.
                from = _pdf.Paragraph(147, from, Width - 42 - 63, item[1], 9, false, Ink) + 8;
            }
        }
    }
}
