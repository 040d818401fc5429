/*
 * Lays out a multi-page PDF yield report for a photovoltaic plant from a finished PvReportData.
 * The report covers key figures, the plant, weather charts, the design point, daily and yearly
 * curves, an hour-by-month grid, the loss chain, an optional table list and the method notes.
 * Write builds one report and calls one private method per chapter in a fixed order. Each chapter
 * starts its own page and carries a running vertical position, top, from block to block, because
 * Heading, Pairs, Table and Paragraph hand back the position below what they drew. Every chapter
 * reads the same data and plant definition and draws through the inherited _pdf canvas, and the
 * plant and design-point chapters share Map for the plan.
 */
using ralneDex.SolarField;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace ralneDex.SolarPv
{
    /// <summary>
    /// The written part of a photovoltaic calculation: the yield of the plant, with the weather,
    /// the design point, the course of the day and of the year, the losses and the method.
    /// </summary>
    public sealed class PvReport : PdfReport
    {
        /// <summary>
        /// Rows of the table list per page; List breaks its rows into chunks of this size and
        /// ListPages divides by it.
        /// </summary>
        private const int ListRows = 56;
        /// <summary>
        /// Most tables the list shows; tables past this count are left out and List notes where it
        /// stopped.
        /// </summary>
        private const int ListLimit = 1120;
        /// <summary>
        /// Report data and its plant definition, set once in the constructor and read by every
        /// chapter.
        /// </summary>
        private readonly PvReportData _d;
        private readonly PvDefinition _f;

        private PvReport(PvReportData data)
        {
            _d = data;
            // Shortcut to the plant definition, since almost every chapter needs its fields.
            _f = data.Field;
        }

        /// <summary>Number of pages the table list will use.</summary>
        public static int ListPages(int tables)
        {
            // Ceiling division over the capped count: 120 tables give (120 + 55) / 56 = 3 pages,
            // while 2000 tables are capped at 1120 and give 1175 / 56 = 20 pages, the same number
            // of chunks List draws.
            return (Math.Min(ListLimit, tables) + ListRows - 1) / ListRows;
        }

        /// <summary>Write the report. The table list is added when asked.</summary>
        public static void Write(string file, PvReportData data, Bitmap picture, bool tableList = false)
        {
            // The calls below run in page order, so changing their order changes the order of
            // chapters in the file; the table list goes between the loss chain and the method.
            PvReport report = new PvReport(data);
            report.Summary(picture);
            report.Plant();
            report.Weather();
            report.DesignPoint();
            report.Day();
            report.Year();
            report.Overview();
            report.Losses();
            if (tableList)
            {
                report.List();
            }
            report.Method();
            // Footers run after the last chapter, so every page already exists, including any
            // table-list pages.
            report.Footers(data.Field.Name);
            // The full path is taken first so that a bare file name still yields a directory;
            // CreateDirectory does nothing when it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            // The second argument is the document title: plant name, a dash and the report title.
            report._pdf.Save(file, data.Field.Name + " – " + T("Bericht Photovoltaik", Lang.Tr("Photovoltaic report")));
        }

        /// <summary>A power in watts.</summary>
        private string P(double watts)
        {
            // Formats a power given in watts; the summary turns its unit into Wp for the peak
            // power.
            return PvPictures.Power(watts);
        }

        /// <summary>An energy in kilowatt hours.</summary>
        private string E(double kwh)
        {
            // Formats an energy given in kilowatt hours, so callers convert from watt hours first.
            return PvPictures.Energy(kwh);
        }

        /// <summary>First page: the key figures, the picture of the plant and the key data.</summary>
        private void Summary(Bitmap picture)
        {
            // The summary opens the first page itself with NewPage instead of Chapter, so it gets
            // the dark title band rather than a chapter heading.
            _pdf.NewPage();
            PvYear year = _d.Year;
            _pdf.Rect(0, 0, 595.28, 96, Ink, null);
            _pdf.Text(42, 42, T("Bericht Photovoltaikanlage", Lang.Tr("Report: photovoltaic plant")), 18, true, Color.White);
            _pdf.Text(42, 64, _f.Name, 12, false, Color.FromArgb(255, 190, 90));
            _pdf.Text(42, 80, T("Standort ", Lang.Tr("Site ")) + N(_f.Latitude, "0.0000") + "° / " + N(_f.Longitude, "0.0000")
                + "°, " + N(_f.Altitude, "0") + " m  ·  " + T("erstellt am ", Lang.Tr("created on ")) + Date(DateTime.Now),
                9, false, Color.FromArgb(210, 214, 220));

            // Each day sample counts as a quarter hour: power in W times 0.25 h gives Wh, and
            // dividing by 1000 gives kWh. For example, 40 samples of 2000 W give 80000 × 0.25 /
            // 1000 = 20 kWh. Despite its name, the value is the design-day AC yield shown on the
            // fifth card.
            double meanRadiation = _d.Day.Sum(s => s.Power) * 0.25 / 1000;
            string[][] cards =
            {
                new[] { T("Installierte Leistung", Lang.Tr("Installed power")),
                    P(_f.PeakPower).Replace("W", "Wp"),
                    _f.ModuleCount + T(" Module, ", Lang.Tr(" modules, ")) + PvPictures.MountName(_f.Mount) },
                new[] { T("Ertrag je Jahr", Lang.Tr("Yield per year")), E(year.Energy),
                    _f.WeatherFile == "" ? T("klarer Himmel, ohne Wolken", Lang.Tr("clear sky, no clouds")) : T("mit Wetterdatei", Lang.Tr("with weather file")) },
                new[] { T("Spezifischer Ertrag", Lang.Tr("Specific yield")), N(year.SpecificYield, "#,##0") + " kWh/kWp", T("Wechselstrom", Lang.Tr("AC")) },
                new[] { "Performance Ratio", Percent(year.PerformanceRatio),
                    T("bezogen auf die Modulfläche", Lang.Tr("referred to the module plane")) },
                new[] { T("Ertrag am Auslegungstag", Lang.Tr("Yield on the design day")), E(meanRadiation), Date(_f.Date) },
                new[] { T("Verschattung je Jahr", Lang.Tr("Shading per year")),
                    Percent(year.Chain.Plane > 0 ? 1 - year.Chain.Shaded / year.Chain.Plane : 0),
                    T("Verlust an Einstrahlung", Lang.Tr("loss of irradiation")) },
            };
            // Three card columns: the 84 points are the two 42-point margins, and the 16 points
            // are the two 8-point gaps, so each card is (595.28 − 100) / 3 ≈ 165.09 points wide.
            double w = (595.28 - 84 - 16) / 3;
            for (int i = 0; i < cards.Length; i++)
            {
                // Cards fill row by row, three to a row, 66 points apart. Card 4 lands in column 1
                // of row 1, at x = 42 + 173.09 = 215.09 and y = 178.
                double x = 42 + (i % 3) * (w + 8), y = 112 + (i / 3) * 66;
                _pdf.Rect(x, y, w, 58, PdfReport.Shade, null);
                // A 3-point accent strip on the left edge of each 58-point-high card.
                _pdf.Rect(x, y, 3, 58, PdfReport.Accent, null);
                _pdf.Text(x + 10, y + 14, cards[i][0], 8, false, PdfReport.Grey);
                _pdf.Text(x + 10, y + 35, cards[i][1], 15, true, PdfReport.Ink);
                _pdf.Text(x + 10, y + 50, cards[i][2], 7.5, false, PdfReport.Grey);
            }

            // Start of the next block below the second card row, which ends at 178 + 58 = 236.
            double top = 258;
            if (picture != null)
            {
                // Scales the picture to the content width but no higher than 300 points, keeping
                // its aspect ratio. For a 1600 × 1200 picture, h = min(300, 0.75 × Width), and
                // when Width × 0.75 exceeds 300 the picture becomes 400 × 300 and is centred.
                double h = Math.Min(300, Width * picture.Height / picture.Width);
                double w2 = h * picture.Width / picture.Height;
                _pdf.Image(picture, 42 + (Width - w2) / 2, top, w2, h, 92);
                // Moves below the picture and its caption, so the key data follows whether or not
                // a picture was given.
                top += h + 12;
                _pdf.Text(42, top, T("Anlage in Inventor zum Auslegungszeitpunkt.", Lang.Tr("Plant in Inventor at the design time.")), 8, false, PdfReport.Grey);
                top += 22;
            }

            top = Heading(top, T("Eckdaten", Lang.Tr("Key data")));
            // Two columns of 245.64 with a 20-point gap add up to 511.28, the width between the
            // two 42-point margins.
            double col = 245.64;
            Pairs(42, top + 2, col, new[]
            {
                new[] { T("Modulfläche", Lang.Tr("Module area")), N(_f.ModuleCount * _f.Module.Length * _f.Module.Width, "#,##0") + " m²" },
                new[] { T("Wechselrichter (AC)", Lang.Tr("Inverters (AC)")), P(_f.PeakPower / _f.Electrics.DcAcRatio) },
                new[] { T("Höchste Leistung im Jahr", Lang.Tr("Highest power in the year")), P(year.PeakAc) },
            });
            Pairs(42 + col + 20, top + 2, col, new[]
            {
                new[] { T("Einstrahlung global waagrecht", Lang.Tr("Global horizontal irradiation")), N(year.Ghi, "#,##0") + " kWh/m²" },
                new[] { T("Einstrahlung auf die Modulfläche", Lang.Tr("Irradiation on the module plane")), N(year.Plane, "#,##0") + " kWh/m²" },
                new[] { T("Volllaststunden (AC)", Lang.Tr("Full load hours (AC)")), N(_f.PeakPower > 0 ? year.Chain.Ac / (_f.PeakPower / _f.Electrics.DcAcRatio) : 0, "#,##0") + " h" },
            });
        }

        /// <summary>The plant: the module, the losses, the mounting and the plan.</summary>
        private void Plant()
        {
            // Chapter starts a new page and returns where its content begins.
            double top = Chapter(T("Anlage", Lang.Tr("Plant")));
            PvMounting m = _f.Mounting;
            double col = 245.64;

            // Heading's return value is ignored here: the module column starts 16 points lower,
            // level with the inverter column whose title is drawn directly beside it.
            Heading(top, T("Modul", Lang.Tr("Module")));
            double left = Pairs(42, top + 16, col, new[]
            {
                new[] { T("Bezeichnung", Lang.Tr("Name")), _f.Module.Name },
                new[] { T("Leistung (STC)", Lang.Tr("Power (STC)")), N(_f.Module.Power, "0") + " Wp" },
                new[] { T("Maße", Lang.Tr("Size")), N(_f.Module.Length, "0.000") + " × " + N(_f.Module.Width, "0.000") + " m" },
                new[] { T("Wirkungsgrad", Lang.Tr("Efficiency")), Percent(_f.Module.Efficiency) },
                new[] { T("Temperaturkoeffizient", Lang.Tr("Temperature coefficient")), N(_f.Module.TemperatureCoefficient, "0.00#") + " %/K" },
                new[] { T("Teilstränge mit Bypassdiode", Lang.Tr("Substrings with bypass diode")), N(_f.Module.Substrings, "0") },
            });

            _pdf.Text(42 + col + 20, top, T("Wechselrichter und Verluste", Lang.Tr("Inverter and losses")), 11, true, Ink);
            PvElectrics e = _f.Electrics;
            double right = Pairs(42 + col + 20, top + 16, col, new[]
            {
                new[] { T("DC/AC-Verhältnis", Lang.Tr("DC/AC ratio")), N(e.DcAcRatio, "0.00") },
                new[] { T("Wirkungsgrad Wechselrichter", Lang.Tr("Inverter efficiency")), N(e.InverterEfficiency, "0.0") + " %" },
                new[] { T("Verschmutzung / Mismatch", Lang.Tr("Soiling / mismatch")), N(e.Soiling, "0.0") + " % / " + N(e.Mismatch, "0.0") + " %" },
                new[] { T("DC-Kabel / Steckverbinder", Lang.Tr("DC cables / connections")), N(e.DcWiring, "0.0") + " % / " + N(e.Connections, "0.0") + " %" },
                new[] { T("Degradation / Toleranz", Lang.Tr("Degradation / tolerance")), N(e.InitialDegradation, "0.0") + " % / " + N(e.Tolerance, "0.0") + " %" },
                new[] { T("AC-Seite", Lang.Tr("AC side")), N(e.AcLoss, "0.0") + " %" },
            });

            // The mounting block starts below the taller of the two columns, because each Pairs
            // call returns its own bottom.
            top = Math.Max(left, right) + 14;
            top = Heading(top, T("Aufstellung", Lang.Tr("Mounting")));
            List<string[]> rows = new List<string[]>
            {
                new[] { T("Bauart", Lang.Tr("Type")), PvPictures.MountName(_f.Mount) },
                new[] { T("Tisch (quer × längs)", Lang.Tr("Table (across × along)")), m.Across + " × " + m.Along + (m.Portrait ? T(", hochkant", Lang.Tr(", portrait")) : T(", quer", Lang.Tr(", landscape"))) },
                new[] { T("Tische / Module", Lang.Tr("Tables / modules")), _f.Tables.Count + " / " + _f.ModuleCount },
            };
            // Fixed mounts list tilt and azimuth. Tracking mounts list the largest angle instead,
            // with the backtracking note only for single-axis trackers.
            if (!_f.Tracking)
            {
                rows.Add(new[] { T("Neigung / Ausrichtung", Lang.Tr("Tilt / facing")), N(m.Tilt, "0.#") + "° / " + N(m.Azimuth, "0") + "°" });
            }
            else
            {
                rows.Add(new[] { T("Größter Winkel", Lang.Tr("Largest angle")), N(m.MaxAngle, "0") + "°" + (_f.Mount == PvMount.SingleAxis ? (m.Backtracking ? T(", mit Rückführung", Lang.Tr(", with backtracking")) : T(", ohne Rückführung", Lang.Tr(", without backtracking"))) : "") });
            }
            rows.Add(new[] { T("Reihenabstand", Lang.Tr("Row pitch")), N(m.Pitch, "0.00") + " m" });
            // A ground site shows its field size and slope; any other site shows only the number
            // of roof faces.
            if (_f.Site == PvSite.Ground)
            {
                rows.Add(new[] { T("Fläche / Hang", Lang.Tr("Area / slope")), N(_f.Width, "0.#") + " × " + N(_f.Length, "0.#") + " m / " + N(_f.Slope, "0.#") + "°" });
            }
            else
            {
                rows.Add(new[] { T("Dachflächen", Lang.Tr("Roof faces")), N(_f.Surfaces.Count, "0") });
            }
            top = Pairs(42, top + 2, Width, rows) + 14;

            top = Heading(top, T("Plan (Norden oben); Farbe: wirksame Einstrahlung zum Auslegungszeitpunkt", Lang.Tr("Plan (north up); colour: effective irradiance at the design time")));
            // The plan gets whatever height is left on the page; Map skips itself when that is too
            // little.
            Map(42, top, Width, Bottom - top, _d.Design);
        }

        /// <summary>
        /// The plan: the field, or the roof faces with a margin of a metre, and every table
        /// coloured by the effective irradiance it receives.
        /// </summary>
        private void Map(double x, double y, double w, double h, PvInstant instant)
        {
            // With less than 60 points of height the plan would be too small to read, so nothing
            // is drawn.
            if (h < 60)
            {
                return;
            }
            // A ground field is a rectangle centred on the origin, with width along X (east) and
            // length along Y (north).
            double minX = -_f.Width / 2, maxX = _f.Width / 2;
            double minY = -_f.Length / 2, maxY = _f.Length / 2;
            if (_f.Site == PvSite.Roof)
            {
                // On roofs the plan instead covers the bounding box of all roof outlines plus one
                // metre on each side.
                List<PvPoint> all = _f.Surfaces.SelectMany(s => s.Outline).ToList();
                minX = all.Min(p => p.X) - 1; maxX = all.Max(p => p.X) + 1;
                minY = all.Min(p => p.Y) - 1; maxY = all.Max(p => p.Y) + 1;
            }
            // One scale for both axes keeps the plan true to shape. A 100 × 50 m field in a 500 ×
            // 400 box gives min(5, 8) = 5 points per metre, so the plan is 500 × 250.
            double scale = Math.Min(w / (maxX - minX), h / (maxY - minY));
            // The plan is centred horizontally but starts at y, so cy is the middle of the drawn
            // height, not of the whole box.
            double cx = x + w / 2, cy = y + (maxY - minY) * scale / 2;
            // Maps metres to page points around the middle of the area. Y is subtracted because
            // page coordinates grow downward, which puts north at the top.
            Func<double, double, PointF> p2 = (px, py) => new PointF((float)(cx + (px - (minX + maxX) / 2) * scale),
                (float)(cy - (py - (minY + maxY) / 2) * scale));
            // Dark backdrop exactly the size of the scaled area, so roof faces and tables stand
            // out against it.
            _pdf.Rect(cx - (maxX - minX) * scale / 2, y, (maxX - minX) * scale, (maxY - minY) * scale, Color.FromArgb(52, 55, 60), null);
            if (_f.Site == PvSite.Roof)
            {
                foreach (PvSurface roof in _f.Surfaces)
                {
                    _pdf.Polygon(roof.Outline.Select(q => p2(q.X, q.Y)).ToList(), Color.FromArgb(105, 108, 114));
                }
            }
            // One relative value per table; frame i is coloured from entry i, so Frames and
            // Irradiance must be in the same order.
            double[] relative = PvPictures.Relative(instant.Irradiance);
            for (int i = 0; i < instant.Frames.Length; i++)
            {
                PvFrame f = instant.Frames[i];
                // The four corners are the centre plus or minus the half vectors along U and
                // across V. Only X and Y are used, which projects tilted tables flat onto the
                // plan.
                Vec3 along = f.U * f.HalfAlong, across = f.V * f.HalfAcross, o = f.Center;
                double x0 = o.X, y0 = o.Y;
                _pdf.Polygon(new[]
                {
                    p2(x0 - along.X - across.X, y0 - along.Y - across.Y),
                    p2(x0 + along.X - across.X, y0 + along.Y - across.Y),
                    p2(x0 + along.X + across.X, y0 + along.Y + across.Y),
                    p2(x0 - along.X + across.X, y0 - along.Y + across.Y),
                }, SolarPictures.Heat(relative[i]));
            }
        }

        /// <summary>The weather of the year as two charts.</summary>
        private void Weather()
        {
            // Chapter opens the page and returns the first free position.
            double top = Chapter(T("Wetter und Einstrahlung", Lang.Tr("Weather and irradiation")));
            // The weather description from the year is completed into a sentence. With an empty
            // weather file name the clear-sky caveat is appended; otherwise a typical-year note is
            // appended. Paragraph returns the position below the text.
            top = _pdf.Paragraph(42, top, Width, _d.Year.Weather + (_f.WeatherFile == ""
                ? T(". Die Werte gelten bei durchgehend klarem Himmel: Wolken sind nicht berücksichtigt, die Erträge deshalb zu hoch.",
                    Lang.Tr(". The values assume a permanently clear sky: clouds are not included, so the yields are too high."))
                : T(". Typisches Jahr aus der Datei.", Lang.Tr(". Typical year from the file."))), 8.5, false, Grey) + 8;

            // One tick per month, labelled with its short name in the month culture; the design
            // year only provides a valid date.
            List<Tuple<double, string>> ticks = _d.Year.Months.Select(m => Tuple.Create((double)m.Number,
                new DateTime(_f.Date.Year, m.Number, 1).ToString("MMM", _monthCulture))).ToList();
            // Both bar series share one axis, so its top is the rounded-up maximum of either
            // series.
            double high = PdfReport.Nice(_d.Year.Months.Max(m => Math.Max(m.Ghi, m.Plane)));
            // The axis runs from 0.4 to 12.6, leaving room for the bars either side of month 1 and
            // month 12.
            Axes axes = Chart(42, top, Width, 210, 0.4, 12.6, high, ticks, T("Einstrahlung je Monat", Lang.Tr("Irradiation per month")), "kWh/m²", "0");
            foreach (PvMonth m in _d.Year.Months)
            {
                // Paired bars per month: GHI spans m − 0.36 to m − 0.02 and plane irradiation
                // spans m + 0.02 to m + 0.36, leaving a 0.04 gap. Each rectangle runs from its top
                // corner down to the zero line.
                PointF g1 = axes.At(m.Number - 0.36, m.Ghi), g2 = axes.At(m.Number - 0.02, 0);
                PointF p1 = axes.At(m.Number + 0.02, m.Plane), p2 = axes.At(m.Number + 0.36, 0);
                _pdf.Rect(g1.X, g1.Y, g2.X - g1.X, g2.Y - g1.Y, Curves[3], null);
                _pdf.Rect(p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y, PdfReport.Accent, null);
            }
            Legend(76, top + 218, new[] { Tuple.Create(T("global waagrecht", Lang.Tr("global horizontal")), Curves[3]),
                Tuple.Create(T("auf die Modulfläche", Lang.Tr("on the module plane")), PdfReport.Accent) });
            // Skips the 210-point chart and the legend below it.
            top += 250;

            // The temperature axis reaches at least 10 °C, so a cold year still gets a usable
            // scale.
            double highT = PdfReport.Nice(Math.Max(10, _d.Year.Months.Max(m => m.Temperature)));
            axes = Chart(42, top, Width, 150, 0.4, 12.6, highT, ticks, T("Lufttemperatur (Monatsmittel)", Lang.Tr("Air temperature (monthly mean)")), "°C", "0");
            // Months with a mean below zero are drawn at zero.
            _pdf.Polyline(_d.Year.Months.Select(m => axes.At(m.Number, Math.Max(0, m.Temperature))).ToList(), Curves[1], 1.4, false);
        }

        /// <summary>The operating point chosen on the design day.</summary>
        private void DesignPoint()
        {
            double top = Chapter(T("Auslegungspunkt", Lang.Tr("Design point")));
            PvInstant instant = _d.Design;
            // The design instant is stored in UTC and shifted by the plant's UTC offset in hours
            // to local time.
            DateTime local = instant.Utc.AddHours(_f.UtcOffset);
            _pdf.Text(42, top, Date(local) + " " + local.ToString("HH:mm"), 9.5, true, Ink);
            top = Pairs(42, top + 18, Width, new[]
            {
                new[] { T("Sonne: Azimut / Höhe", Lang.Tr("Sun: azimuth / elevation")), N(instant.Sun.Azimuth, "0.0") + "° / " + N(instant.Sun.Elevation, "0.0") + "°" },
                new[] { T("Global / direkt / diffus", Lang.Tr("Global / direct / diffuse")), N(instant.Weather.Ghi, "0") + " / " + N(instant.Weather.Dni, "0") + " / " + N(instant.Weather.Dhi, "0") + " W/m²" },
                new[] { T("Einstrahlung auf die Modulfläche", Lang.Tr("Irradiance on the module plane")), N(instant.PlaneIrradiance, "0") + " W/m²" },
                new[] { T("Zelltemperatur", Lang.Tr("Cell temperature")), N(instant.CellTemperature, "0.0") + " °C" },
                new[] { T("Verschattete Fläche / Verlust", Lang.Tr("Shaded area / loss")), Percent(instant.ShadedArea) + " / " + Percent(instant.ShadingLoss) },
                new[] { T("Gleichstromleistung", Lang.Tr("DC power")), P(instant.Chain.Dc) },
                new[] { T("Wechselstromleistung", Lang.Tr("AC power")), P(instant.Chain.Ac) },
            }) + 20;

            // Per-table arrays from the design instant, summarised as minimum, mean and maximum.
            double[] shading = instant.Shading, irradiance = instant.Irradiance;
            double[] widths = { 180, 100, 100, 100 };
            string[] labels = { T("Je Tisch", Lang.Tr("Per table")), T("kleinster Wert", Lang.Tr("minimum")), T("Mittel", Lang.Tr("mean")), T("größter Wert", Lang.Tr("maximum")) };
            double tableTop = top;
            List<string[]> rows = new List<string[]>
            {
                new[] { T("Wirksame Einstrahlung", Lang.Tr("Effective irradiance")), N(irradiance.Min(), "0") + " W/m²", N(irradiance.Average(), "0") + " W/m²", N(irradiance.Max(), "0") + " W/m²" },
                new[] { T("Verschattete Fläche", Lang.Tr("Shaded area")), Percent(shading.Min()), Percent(shading.Average()), Percent(shading.Max()) },
            };
            // Table returns its bottom, and the plan fills the page below it, coloured for this
            // same instant.
            top = Table(tableTop, labels, widths, rows, 8, 13) + 16;
            Map(42, top, Width, Bottom - top, instant);
        }

        /// <summary>The course of the day and four days of the year.</summary>
        private void Day()
        {
            double top = Chapter(T("Tagesverlauf", Lang.Tr("Course of the day")));
            // Same quarter-hour sum as the design-day card: Wh per sample summed and divided by
            // 1000 into kWh.
            double energy = _d.Day.Sum(s => s.Power) * 0.25 / 1000;
            _pdf.Text(42, top, Date(_f.Date) + ":  " + T("Ertrag (Wechselstrom) ", Lang.Tr("yield (AC) ")) + E(energy), 9.5, true, Ink);
            top += 18;

            // A field definition carrying only the site, enough to ask for daylight hours.
            FieldDefinition site = new FieldDefinition { Latitude = _f.Latitude, Longitude = _f.Longitude, UtcOffset = _f.UtcOffset };
            // Starts with an inverted range so the first season day sets both ends. The result is
            // the union of daylight spans, for example 8–16 h and 5–21 h give 5–21 h.
            double from = 24, to = 0;
            foreach (Tuple<DateTime, List<DaySample>> s in _d.Seasons)
            {
                SolarSeries.DaylightHours(site, s.Item1, out double a, out double b);
                from = Math.Min(from, a);
                to = Math.Max(to, b);
            }
            // Plants of 2 MWp and over are charted in MW, smaller ones in kW.
            bool megawatts = _f.PeakPower >= 2e6;
            double unit = megawatts ? 1e6 : 1000;
            // One scale over the design day and all season days, so the two charts can be
            // compared. The 0.001 floor keeps the axis from collapsing when every power is zero.
            double high = PdfReport.Nice(Math.Max(0.001, _d.Seasons.SelectMany(s => s.Item2).Concat(_d.Day).Max(s => s.Power) / unit));
            Axes axes = Chart(42, top, Width, 220, from, to, high, HourTicks(from, to),
                T("Wechselstromleistung am Auslegungstag", Lang.Tr("AC power on the design day")), megawatts ? "MW" : "kW", "0.##");
            // Samples outside the common daylight span are dropped so the curve stays inside the
            // axes.
            _pdf.Polyline(_d.Day.Where(s => s.Hour >= from && s.Hour <= to).Select(s => axes.At(s.Hour, s.Power / unit)).ToList(), Accent, 1.5, false);

            top += 245;
            axes = Chart(42, top, Width, 220, from, to, high, HourTicks(from, to),
                T("Leistung an vier Tagen des Jahres", Lang.Tr("Power on four days of the year")), megawatts ? "MW" : "kW", "0.##");
            // Season s is drawn in Curves[s], and the legend uses the same index, so Seasons can
            // hold no more than the four colours in Curves.
            for (int s = 0; s < _d.Seasons.Count; s++)
            {
                _pdf.Polyline(_d.Seasons[s].Item2.Where(x => x.Hour >= from && x.Hour <= to)
                    .Select(x => axes.At(x.Hour, x.Power / unit)).ToList(), Curves[s], 1.3, false);
            }
            Legend(76, top + 230, _d.Seasons.Select((s, i) => Tuple.Create(Date(s.Item1) + ": " + E(s.Item2.Sum(x => x.Power) * 0.25 / 1000), Curves[i])).ToList());
        }

        /// <summary>The year by month, as a chart and a table.</summary>
        private void Year()
        {
            double top = Chapter(T("Jahresertrag", Lang.Tr("Annual yield")));
            PvYear y = _d.Year;
            // Year.Energy is in kWh. From 100,000 kWh on, the chart and table switch to MWh by
            // dividing by 1000 once more.
            bool mwh = y.Energy >= 100000;
            double unit = mwh ? 1000 : 1;
            IEnumerable<Tuple<double, string>> ticks = y.Months.Select(m => Tuple.Create((double)m.Number,
                new DateTime(_f.Date.Year, m.Number, 1).ToString("MMM", _monthCulture)));
            // Chain.Ac is in Wh; dividing by 1000 and by the unit gives kWh or MWh. The 0.001
            // floor keeps the axis valid for a year without yield.
            Axes axes = Chart(42, top, Width, 210, 0.4, 12.6, PdfReport.Nice(Math.Max(0.001, y.Months.Max(m => m.Chain.Ac / 1000 / unit))),
                ticks, T("Ertrag je Monat (Wechselstrom)", Lang.Tr("Yield per month (AC)")), mwh ? "MWh" : "kWh", "0.#");
            foreach (PvMonth m in y.Months)
            {
                double value = m.Chain.Ac / 1000 / unit;
                // Single bars of width 0.64 centred on each month.
                PointF a = axes.At(m.Number - 0.32, value), b = axes.At(m.Number + 0.32, 0);
                _pdf.Rect(a.X, a.Y, b.X - a.X, b.Y - a.Y, PdfReport.Accent, null);
            }
            top += 232;

            // Monthly performance ratio: AC energy in Wh over peak power in W times plane
            // irradiation in kWh/m². For 12,000,000 Wh, 100,000 W and 150 kWh/m² that gives 0.8,
            // or 80 %. Without irradiation or peak power it is 0.
            Func<PvMonth, double> ratio = m => m.Plane > 0 && y.PeakPower > 0
                ? m.Chain.Ac / (y.PeakPower * m.Plane) : 0;
            List<string[]> rows = y.Months.Select(m => new[]
            {
                new DateTime(_f.Date.Year, m.Number, 1).ToString("MMMM", _monthCulture),
                N(m.Ghi, "0.0"), N(m.Plane, "0.0"), N(m.Temperature, "0.0"),
                N(m.Chain.Dc / 1000 / unit, "#,##0.0"), N(m.Chain.Ac / 1000 / unit, "#,##0.0"),
                Percent(ratio(m)),
            }).ToList();
            string unitKwh = mwh ? "MWh" : "kWh";
            // The last argument is the total row for the year. Its temperature cell is left empty,
            // and its ratio is the yearly value rather than a mean of the months.
            Table(top, new[] { T("Monat", Lang.Tr("Month")), T("Global\nkWh/m²", Lang.Tr("Global\nkWh/m²")), T("Modulfläche\nkWh/m²", Lang.Tr("Module plane\nkWh/m²")),
                T("Luft\n°C", Lang.Tr("Air\n°C")), T("Gleichstrom\n", Lang.Tr("DC\n")) + unitKwh, T("Wechselstrom\n", Lang.Tr("AC\n")) + unitKwh, "Performance\nRatio" },
                new[] { 80.0, 66, 80, 46, 80, 80, 66 }, rows, 8, 12.5,
                new[] { T("Jahr", Lang.Tr("Year")), N(y.Ghi, "#,##0"), N(y.Plane, "#,##0"), "", N(y.Chain.Dc / 1000 / unit, "#,##0.0"), N(y.Chain.Ac / 1000 / unit, "#,##0.0"), Percent(y.PerformanceRatio) });
        }

        /// <summary>
        /// Mean AC power and lost irradiation over the months and the hours of the local day.
        /// Plants of two megawatts peak and over are shown in megawatts.
        /// </summary>
        private void Overview()
        {
            double top = Chapter(T("Jahresübersicht", Lang.Tr("Year at a glance")));
            PvYear y = _d.Year;
            // Rows run from the earliest to the latest hour given by OverviewHours, inclusive.
            PvPictures.OverviewHours(y, out int earliest, out int latest);
            bool mw = _f.PeakPower >= 2e6;
            // Both grids share the height left after about 90 points for headings and month
            // labels, capped at 15 points per row. For example, 690 points and hours 5 to 21 give
            // 600 / 34 ≈ 17.6, so the cap of 15 applies.
            double cell = Math.Min(15, (Bottom - top - 90) / (2 * (latest - earliest + 1)));
            for (int part = 0; part < 2; part++)
            {
                // Part 0 shows mean AC power in W and part 1 the shaded fraction. Each part gets
                // its own value function and its own maximum, used to scale the colours.
                Func<int, int, double> value = PvPictures.OverviewValue(y, part == 1, out double high);
                top = Heading(top, part == 0
                    ? T("Mittlere Wechselstromleistung in ", Lang.Tr("Mean AC power in ")) + (mw ? "MW" : "kW") + T(" je Monat und Stunde (Ortszeit)", Lang.Tr(" per month and hour (local time)"))
                    : T("Durch Schatten verlorene Strahlung in % je Monat und Stunde", Lang.Tr("Irradiation lost to shading in % per month and hour")));
                // A 40-point column for the hour labels, then twelve equal month columns.
                double left = 40, width = (Width - left) / 12;
                for (int m = 0; m < 12; m++)
                {
                    _pdf.Text(42 + left + width * (m + 0.5), top + 8,
                        new DateTime(_f.Date.Year, m + 1, 1).ToString("MMM", _monthCulture), 7.5, true, Ink, PdfAlign.Center);
                }
                top += 12;

                for (int h = earliest; h <= latest; h++)
                {
                    _pdf.Text(42 + left - 6, top + cell - 4, h.ToString("00") + ":00", 7, false, Grey, PdfAlign.Right);
                    for (int m = 0; m < 12; m++)
                    {
                        double v = value(m, h);
                        // A cell counts as lit when the mean power for that month and hour is
                        // above zero; only lit cells get a colour and a number, in both grids.
                        bool lit = y.MeanPower[m, h] > 0;
                        Color hot = SolarPictures.Heat(v / high);
                        // Blends the heat colour with light grey: each channel becomes 55 % of its
                        // value plus 115, so 255 maps to 255 and 0 maps to 115, always within 0 to
                        // 255.
                        Color bg = lit ? Color.FromArgb(hot.R * 55 / 100 + 115, hot.G * 55 / 100 + 115, hot.B * 55 / 100 + 115) : PdfReport.Shade;
                        _pdf.Rect(42 + left + width * m + 0.4, top, width - 0.8, cell - 0.8, bg, null);
                        if (lit)
                        {
                            string number = part == 1 ? N(100 * v, "0")
                                : mw ? N(v / 1e6, "0.00") : N(v / 1000, v >= 99500 ? "0" : "0.#");
                            _pdf.Text(42 + left + width * (m + 0.5), top + cell - 4, number, 6.5, false, Ink, PdfAlign.Center);
                        }
                    }
                    top += cell;
                }
                top += 24;
            }
        }

        /// <summary>
        /// Where the irradiation goes as it becomes electricity: every step against the one before.
        /// </summary>
        private void Losses()
        {
            double top = Chapter(T("Verlustkette", Lang.Tr("Loss chain")));
            // Each step holds a label, the energy after the step in Wh and the factor against the
            // step before.
            List<Tuple<string, double, double>> steps = PvPictures.Losses(_d.Year);
            // Bars scale to the largest step and reach at most 190 points. The floor of 1 avoids
            // dividing by zero when every energy is zero.
            double high = Math.Max(1, steps.Max(s => s.Item2));
            top += 6;
            foreach (Tuple<string, double, double> step in steps)
            {
                _pdf.Text(42, top, step.Item1, 9, false, Ink);
                double w = 190 * step.Item2 / high;
                // The last step, the final AC yield, is drawn in the accent colour; all earlier
                // steps share one orange.
                _pdf.Rect(262, top - 8, w, 11, ReferenceEquals(step, steps.Last()) ? Accent : Color.FromArgb(235, 160, 70), null);
                _pdf.Text(268 + w, top, E(step.Item2 / 1000), 8.5, false, Ink);
                // The change is shown only for a positive factor. A factor of 0.97 gives −3.0 % in
                // grey, and a gain gets a plus sign and the green of Curves[0].
                if (step.Item3 > 0)
                {
                    double change = 100 * (step.Item3 - 1);
                    _pdf.Text(Right, top, (change >= 0 ? "+" : "") + N(change, "0.0") + " %", 9, false,
                        change >= 0 ? Curves[0] : Grey, PdfAlign.Right);
                }
                top += 22;
            }
            _pdf.Paragraph(42, top + 10, Width, T("Die Bezugsgröße der ersten Zeile ist die waagrechte Einstrahlung bei Nennwirkungsgrad. Jede Zeile nennt die Energie nach dem Schritt und die Änderung gegenüber der Zeile davor.",
                Lang.Tr("The first line refers the horizontal irradiation to the nominal efficiency. Each line gives the energy after the step and the change from the line before.")), 8.5, false, Grey);
        }

        /// <summary>The tables with their design point.</summary>
        private void List()
        {
            double top = Chapter(T("Tische (Auslegungspunkt)", Lang.Tr("Tables (design point)")));
            string[] labels = { "Nr.", "X Ost\nm", "Y Nord\nm", "Z\nm", T("Reihe", Lang.Tr("Row")), T("Module", Lang.Tr("Modules")),
                T("Einstrahlung\nW/m²", Lang.Tr("Irradiance\nW/m²")), T("verschattet\n%", Lang.Tr("shaded\n%")), "DC\nkW" };
            double[] widths = { 34, 56, 56, 46, 40, 46, 66, 60, 50 };
            List<string[]> rows = new List<string[]>();
            // Row i reads entry i of the design arrays, so Irradiance, Shading and Power must
            // follow the order of Tables. Rows stop at ListLimit.
            for (int i = 0; i < _f.Tables.Count && i < ListLimit; i++)
            {
                PvTable t = _f.Tables[i];
                rows.Add(new[] { N(i + 1, "0"), N(t.X, "0.0"), N(t.Y, "0.0"), N(t.Z, "0.0"), N(t.Row + 1, "0"), N(t.Modules, "0"),
                    N(_d.Design.Irradiance[i], "0"), N(100 * _d.Design.Shading[i], "0.0"), N(_d.Design.Power[i] / 1000, "0.00") });
            }
            // Chunks of ListRows rows. The first continues on the chapter page; every later chunk
            // opens a new page and starts at 60 points. The loop runs as often as ListPages
            // counts.
            for (int start = 0; start < rows.Count; start += ListRows)
            {
                if (start > 0)
                {
                    _pdf.NewPage();
                    top = 60;
                }
                top = Table(top + 6, labels, widths, rows.Skip(start).Take(ListRows).ToList(), 7.5, 11.6);
            }
            // Says where the list stopped when the plant has more tables than the list shows.
            if (_f.Tables.Count > ListLimit)
            {
                _pdf.Text(42, top + 6, T("Liste nach ", Lang.Tr("List ends after ")) + ListLimit + T(" Tischen beendet.", Lang.Tr(" tables.")), 8.5, false, Grey);
            }
        }

        /// <summary>Method and what is left out.</summary>
        private void Method()
        {
            // Each item is a bold label at the margin with its text wrapped beside it.
            double top = Chapter(T("Methode und Annahmen", Lang.Tr("Method and assumptions")));
            string[][] items =
            {
                new[] { T("Sonnenstand", Lang.Tr("Sun position")),
                    T("Formeln des NOAA Solar Calculator (nach J. Meeus), ohne Luftbrechung.", Lang.Tr("Formulas of the NOAA Solar Calculator (after J. Meeus), without refraction.")) },
                new[] { T("Strahlung", Lang.Tr("Irradiance")),
                    _f.WeatherFile == ""
                        ? T("Klarer Himmel nach Ineichen und Perez mit Linke-Trübung ", Lang.Tr("Clear sky after Ineichen and Perez with Linke turbidity ")) + N(_f.Turbidity, "0.0") + "."
                        : T("Stundenwerte aus der Wetterdatei ", Lang.Tr("Hourly values from the weather file ")) + Path.GetFileName(_f.WeatherFile) + "." },
                new[] { T("Modulfläche", Lang.Tr("Module plane")),
                    T("Himmelslicht nach Perez (1990), gleichmäßig reflektierender Boden; Reflexion bei schrägem Einfall nach ASHRAE.",
                      Lang.Tr("Sky diffuse after Perez (1990), uniformly reflecting ground; reflection at oblique incidence after ASHRAE.")) },
                new[] { T("Verschattung", Lang.Tr("Shading")),
                    T("Strahlen von Prüfpunkten auf den Modulen zur Sonne und in den Himmel gegen die anderen Tische, das Gelände und bei Dächern gegen das Gebäudemodell. Je Teilstrang geht das direkte Licht so weit verloren, wie seine am stärksten verschattete Zelle bedeckt ist (Bypassdiode).",
                      Lang.Tr("Rays from test points on the modules to the sun and into the sky against the other tables, the ground and on roofs the building model. Each substring loses direct light as far as its most shaded cell is covered (bypass diode).")) },
                new[] { T("Jahreswerte", Lang.Tr("Annual values")),
                    T("Jeder Zeitschritt wird gerechnet; die Verschattung an höchstens 150 Tischen je Ausrichtung.", Lang.Tr("Every time step is computed; shading on at most 150 tables per orientation.")) },
                new[] { T("Elektrik", Lang.Tr("Electrical")),
                    T("Zelltemperatur nach Faiman, Gleichstrom und Wechselrichterkennlinie nach PVWatts; alle Wechselrichter zusammen mit gemeinsamer Abregelung.",
                      Lang.Tr("Cell temperature after Faiman, DC power and inverter curve after PVWatts; all inverters together with common clipping.")) },
                new[] { T("Nicht enthalten", Lang.Tr("Not included")),
                    T("Strangverschaltung, Spektrum, Schnee, Alterung über die Jahre, Verfügbarkeit, Eigenverbrauch, Netzbegrenzung, Wirtschaftlichkeit.",
                      Lang.Tr("String wiring, spectrum, snow, ageing over the years, availability, own consumption, grid limits, economics.")) },
                new[] { T("Prüfstand", Lang.Tr("Verification")),
                    T("Strahlungsmodelle, Nachführung, Temperatur und Elektrik wurden gegen die freie Software pvlib geprüft, die Verschattung gegen die geschlossene Formel für Reihen. Kein Vergleich mit Messungen.",
                      Lang.Tr("Irradiance models, tracking, temperature and electrical models were checked against the free software pvlib, shading against the closed formula for rows. No comparison with measurements.")) },
            };
            foreach (string[] item in items)
            {
                _pdf.Text(42, top, item[0], 9.5, true, Ink);
                // The text column starts at 147 and is 406.28 wide, ending at 553.28, the 42-point
                // right margin. Paragraph returns its bottom, so long texts push the next item
                // down.
                top = _pdf.Paragraph(147, top, 406.28, item[1], 9, false, Ink) + 8;
            }
        }

        /// <summary>
        /// Chart colours by index. The four season curves use all of them. Elsewhere, index 0 marks
        /// gains in the loss chain, index 1 is the temperature line and index 3 the GHI bars.
        /// </summary>
        private static readonly Color[] Curves =
        {
            Color.FromArgb(46, 125, 50), Color.FromArgb(214, 110, 10), Color.FromArgb(120, 60, 160),
            Color.FromArgb(30, 100, 180),
        };
    }
}
