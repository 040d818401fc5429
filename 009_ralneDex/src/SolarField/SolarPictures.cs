/*
 * Turns a SolarResult into colours, bitmaps, text and files. Heat maps a value from 0 to 1 onto a
 * six-stop colour ramp, Sample reads the flux grid bilinearly and wraps it in azimuth, and Strip
 * combines the two into an unrolled receiver bitmap. DrawStrip places that bitmap on a Graphics
 * with compass, height and colour-scale labels. Summary formats the result as lines of text, and
 * Save writes the strip, flux and heliostat tables and the summary into one folder. Labels come in
 * German or English through SolarText.T.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;

namespace ralneDex.SolarField
{
    /// <summary>
    /// Presentation of an <see cref="SolarResult"/>: colours of the flux map, a bitmap
    /// of the unrolled receiver, text summaries and tables. Everything that both the
    /// video frames and the report need, so the two can never disagree.
    /// </summary>
    public static class SolarPictures
    {
        #region colour
        // Black through purple, red and yellow to white, sampled from a continuous position.
        static readonly Color[] Stops =
        {
            Color.FromArgb(0,   0,  0),
            Color.FromArgb(60,  10, 90),
            Color.FromArgb(170, 30, 80),
            Color.FromArgb(235, 90, 20),
            Color.FromArgb(252, 190, 30),
            Color.FromArgb(255, 255, 230),
        };

        /// <summary>The flux map colour scale: 0 is black, 1 is white-hot.</summary>
        public static Color Heat(double value)
        {
            // Clamps the value to 0..1 and scales it across the five segments between the six
            // stops, e.g. 0.5 gives x = 2.5, which is segment 2 with f = 0.5.
            double x = Math.Max(0, Math.Min(1, value)) * (Stops.Length - 1);
            // Capping i at Length − 2 keeps a value of 1 inside the last segment: x = 5 gives i =
            // 4 and f = 1, the final stop, with no index past the end.
            int i = Math.Min(Stops.Length - 2, (int)x);
            double f = x - i;
            Color a = Stops[i], b = Stops[i + 1];
            // Each channel is interpolated linearly and truncated to int; with f in 0..1 it stays
            // between the two stops' values.
            return Color.FromArgb((int)(a.R + (b.R - a.R) * f),
                                  (int)(a.G + (b.G - a.G) * f),
                                  (int)(a.B + (b.B - a.B) * f));
        }

        /// <summary>Bilinear sample of a flux map at azimuth fraction u and height fraction v.</summary>
        public static double Sample(SolarResult r, double u, double v)
        {
            int columns = r.Grid.Columns, rows = r.Grid.Rows;
            // Cell centres sit at (index + 0.5) / count, which is why 0.5 is taken off. u −
            // Floor(u) folds any u into 0..1, so with 36 columns u = 0.01 gives x = −0.14, x0 = −1
            // and fx = 0.86.
            double x = (u - Math.Floor(u)) * columns - 0.5;
            // Height is clamped, not wrapped: points above the top row centre or below the bottom
            // row centre take the edge row's value.
            double y = Math.Max(0, Math.Min(rows - 1, v * rows - 0.5));
            int x0 = (int)Math.Floor(x), y0 = (int)y;
            double fx = x - x0, fy = y - y0;
            // x1 turns x0 = −1 into the last column, and x2 wraps past the last column to 0, so
            // the seam blends both edge columns.
            int x1 = (x0 + columns) % columns, x2 = (x0 + 1) % columns;   // the receiver wraps in azimuth
            // At the last row y1 repeats y0, and fy is then 0, so the missing row below carries no
            // weight.
            int y1 = Math.Min(rows - 1, y0 + 1);
            // Interpolates along azimuth in rows y0 and y1, then between the two rows by fy.
            double a = r.Flux[x1, y0] + (r.Flux[x2, y0] - r.Flux[x1, y0]) * fx;
            double b = r.Flux[x1, y1] + (r.Flux[x2, y1] - r.Flux[x1, y1]) * fx;
            return a + (b - a) * fy;
        }
        #endregion

        #region pictures
        /// <summary>The unrolled receiver: azimuth along x, height up the tower along y.</summary>
        public static Bitmap Strip(SolarResult result, double maximum, int width, int height)
        {
            // A 1024-entry table replaces a Heat call for each pixel; values are rounded to the
            // nearest entry.
            Color[] colours = new Color[1024];
            for (int i = 0; i < colours.Length; i++)
                colours[i] = Heat(i / (double)(colours.Length - 1));

            // Three bytes per pixel, which the line buffer below assumes.
            Bitmap b = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData d = b.LockBits(new Rectangle(0, 0, width, height),
                                      ImageLockMode.WriteOnly, b.PixelFormat);
            // GDI+ may pad rows; copying line by line avoids depending on the stride.
            byte[] line = new byte[width * 3];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Each pixel samples its own centre. With a maximum of zero or less every
                    // pixel is black, and no division takes place.
                    double v = maximum > 0 ? Sample(result, (x + 0.5) / width, (y + 0.5) / height) / maximum : 0;
                    // Values above the maximum clamp to white and those below zero to black;
                    // adding 0.5 rounds to the nearest table index.
                    Color c = colours[(int)(Math.Max(0, Math.Min(1, v)) * (colours.Length - 1) + 0.5)];
                    line[3 * x] = c.B;                              // 24bppRgb is stored B,G,R
                    line[3 * x + 1] = c.G;
                    line[3 * x + 2] = c.R;
                }
                // Each row starts at Scan0 plus y strides, so any padding at the end of a row is
                // left untouched.
                Marshal.Copy(line, 0, IntPtr.Add(d.Scan0, y * d.Stride), line.Length);
            }
            b.UnlockBits(d);
            return b;
        }

        /// <summary>
        /// The receiver with a compass along its girth and a height scale up its side.
        /// Returns the rectangle the flux map itself occupies, or an empty one when
        /// there is no room for it.
        /// </summary>
        public static RectangleF DrawStrip(Graphics g, Font font, RectangleF bounds,
                                           SolarResult r, double maximum,
                                           Color text, Color dim)
        {
            // All margins are multiples of the font's line height h: 3.6 h on the left for height
            // labels, 1.4 h on top for the unit, 4 h on the right for the scale bar and 1.5 h at
            // the bottom for the compass.
            float h = font.GetHeight(g);
            RectangleF plot = new RectangleF(bounds.X + 3.6f * h, bounds.Y + 1.4f * h,
                                             bounds.Width - 7.6f * h, bounds.Height - 2.9f * h);
            // With h = 12, bounds of 500 × 200 leave a plot of 408.8 × 165.2. Below 40 × 16
            // nothing is drawn and the caller gets an empty rectangle.
            if (plot.Width < 40 || plot.Height < 16) return RectangleF.Empty;

            using (SolidBrush brush = new SolidBrush(text))
            using (Pen pen = new Pen(dim))
            using (StringFormat right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center })
            using (StringFormat middle = new StringFormat { LineAlignment = StringAlignment.Center })
            {
                // The bitmap is made at the rounded plot size and drawn into the same rectangle,
                // so it is not rescaled.
                Rectangle rect = Rectangle.Round(plot);
                using (Bitmap strip = Strip(r, maximum, rect.Width, rect.Height))
                    g.DrawImage(strip, rect, 0, 0, strip.Width, strip.Height, GraphicsUnit.Pixel);
                g.DrawRectangle(pen, rect.X - 1, rect.Y - 1, rect.Width + 1, rect.Height + 1);

                // Five ticks at 0°, 90°, 180°, 270° and 360° across the width, matching Sample's u
                // from 0 to 1. N appears at both ends of the wrapped seam, and the east letter
                // switches between O and E with the language.
                string[] letters = { "N", SolarText.T("O", "E"), "S", "W", "N" };
                for (int i = 0; i <= 4; i++)
                {
                    float x = plot.X + plot.Width * i / 4f;
                    g.DrawLine(pen, x, plot.Bottom, x, plot.Bottom + 0.25f * h);
                    g.DrawString((90 * i) + "° " + letters[i], font, brush, x, plot.Bottom + 0.3f * h, center);
                }

                ReceiverGrid grid = r.Grid;
                // Labels the top, middle and bottom at CenterHeight + Length/2, CenterHeight and
                // CenterHeight − Length/2, e.g. centre 100 m and length 10 m give 105.0, 100.0 and
                // 95.0 m.
                for (int i = 0; i <= 2; i++)
                    g.DrawString((grid.CenterHeight + grid.Length / 2 - grid.Length * i / 2.0).ToString("0.0") + " m",
                                 font, brush, plot.X - 0.3f * h, plot.Y + plot.Height * i / 2f, right);

                // scale bar
                float bx = plot.Right + 0.9f * h, bw = 0.8f * h;
                // One band per pixel row, 1.5 pixels high so neighbours overlap without gaps. The
                // top row is Heat(1), white-hot, fading to black at the bottom.
                for (int y = 0; y < (int)plot.Height; y++)
                    using (SolidBrush c = new SolidBrush(Heat(1 - y / plot.Height)))
                        g.FillRectangle(c, bx, plot.Y + y, bw, 1.5f);
                // Four divisions need at least 5.5 line heights; otherwise only two are drawn, so
                // the labels do not overlap.
                int marks = plot.Height >= 5.5f * h ? 4 : 2;
                // Labels run in kW/m² from the maximum at the top to 0 at the bottom, e.g. a
                // maximum of 12 000 W/m² with four marks gives 12.0, 9.0, 6.0, 3.0 and 0.0. At 20
                // 000 and above, decimals are dropped.
                for (int i = 0; i <= marks; i++)
                    g.DrawString((maximum / 1000 * (marks - i) / marks)
                                    .ToString(maximum < 20000 ? "0.0" : "0"),
                                 font, brush, bx + bw + 0.2f * h, plot.Y + plot.Height * i / marks, middle);
                // The unit caption sits in the top margin reserved above the plot.
                g.DrawString("kW/m²", font, brush, bx - 0.2f * h, bounds.Y);
            }
            // The rectangle returned is the unrounded one, while the image fills its rounded
            // version.
            return plot;
        }

        /// <summary>Plain text of the result, used on the picture, in the export and as report page.</summary>
        public static string Summary(FieldDefinition f, SolarResult r)
        {
            // Local time is UTC shifted by the field's fixed offset in hours, e.g. 10:30 UTC with
            // an offset of +2 prints 12:30.
            DateTime local = r.Utc.AddHours(f.UtcOffset);
            var s = new StringBuilder();
            s.AppendLine(f.Name + SolarText.T(", Standort ", Lang.Tr(", site ")) +
                         f.Latitude.ToString("0.0000") + "° / " + f.Longitude.ToString("0.0000") + "°, " +
                         f.Altitude.ToString("0") + " m");
            // The offset always shows a sign and at most one decimal: +2, -3.5, and +0 for zero.
            s.AppendLine(SolarText.T("Zeit ", Lang.Tr("Time ")) + local.ToString("dd.MM.yyyy HH:mm") + " (UTC" +
                         f.UtcOffset.ToString("+0.#;-0.#;+0") + ")" +
                         SolarText.T(", Sonne: Azimut ", Lang.Tr(", sun: azimuth ")) + r.Sun.Azimuth.ToString("0.0") + "°, " +
                         SolarText.T("Höhe ", Lang.Tr("elevation ")) + r.Sun.Elevation.ToString("0.0") + "°");
            // The tag follows the field setting: a positive Irradiance is marked as given,
            // anything else as clear sky.
            s.AppendLine(SolarText.T("Direktstrahlung ", Lang.Tr("Direct irradiance ")) +
                         r.Irradiance.ToString("0") + " W/m²" +
                         (f.Irradiance > 0 ? SolarText.T(" (vorgegeben)", Lang.Tr(" (given)"))
                                           : SolarText.T(" (klarer Himmel)", Lang.Tr(" (clear sky)"))));
            s.AppendLine(r.Heliostats.Length + SolarText.T(" Heliostaten, Spiegelfläche ", Lang.Tr(" heliostats, mirror area ")) +
                         r.MirrorArea.ToString("0") + " m²");
            // Power in W is shown in MW, and flux in W/m² is shown in kW/m².
            s.AppendLine(SolarText.T("Leistung am Empfänger ", Lang.Tr("Power on the receiver ")) +
                         (r.Power / 1.0e6).ToString("0.000") + " MW, " +
                         SolarText.T("Spitze ", Lang.Tr("peak ")) + (r.PeakFlux / 1000).ToString("0.0") + " kW/m², " +
                         SolarText.T("Mittel ", Lang.Tr("mean ")) + (r.MeanFlux / 1000).ToString("0.0") + " kW/m²");
            // The line ends with OpticalEfficiency as stored in the result; it is not recomputed
            // from the listed factors here.
            s.AppendLine(SolarText.T("Wirkungsgrade: Kosinus ", Lang.Tr("Efficiencies: cosine ")) + Percent(r.Cosine) +
                         SolarText.T(", ohne Schatten ", Lang.Tr(", unshaded ")) + Percent(r.Unshaded) +
                         SolarText.T(", ohne Verdeckung ", Lang.Tr(", unblocked ")) + Percent(r.Unblocked) +
                         SolarText.T(", Reflexion ", Lang.Tr(", reflectivity ")) + Percent(r.Reflectivity) +
                         SolarText.T(", Luft ", Lang.Tr(", air ")) + Percent(r.Attenuation) +
                         SolarText.T(", Empfängertreffer ", Lang.Tr(", intercept ")) + Percent(r.Intercept) +
                         SolarText.T(" = gesamt ", Lang.Tr(" = total ")) + Percent(r.OpticalEfficiency));
            return s.ToString();
        }

        /// <summary>
        /// Fractions printed as percent with one decimal, e.g. 0.8234 gives 82.3 %.
        /// </summary>
        static string Percent(double value) { return (100 * value).ToString("0.0") + " %"; }
        #endregion

        #region files
        /// <summary>
        /// Writes the receiver picture, its raw numbers and the textual result next to
        /// each other so any of them can be loaded into another tool again.
        /// </summary>
        public static void Save(string folder, FieldDefinition f, SolarResult r)
        {
            // Creates the folder, then overwrites receiver_strip.png, receiver_flux_kW_m2.csv,
            // heliostats.csv and summary.txt in it.
            System.IO.Directory.CreateDirectory(folder);
            // Invariant culture keeps '.' as the decimal point, so the semicolon-separated files
            // read the same in any locale.
            var invariant = System.Globalization.CultureInfo.InvariantCulture;
            ReceiverGrid grid = r.Grid;

            // Height per pixel so the picture is not stretched.
            int width = Math.Max(1200, grid.Columns);
            // Height follows the receiver's own proportions, length over circumference, e.g. width
            // 1200, length 10 m and radius 8 m give round(1200 × 10 / 50.27) = 239 pixels.
            int height = Math.Max(1, (int)Math.Round(width * grid.Length / (2 * Math.PI * grid.Radius)));
            // The strip is scaled to this result's own peak flux.
            using (Bitmap strip = Strip(r, r.PeakFlux, width, height))
                strip.Save(System.IO.Path.Combine(folder, "receiver_strip.png"), ImageFormat.Png);

            // The first header cell names both axes; the escaped backslash yields a single one in
            // the file.
            var csv = new StringBuilder("height_m\\azimuth_deg");
            for (int c = 0; c < grid.Columns; c++)
                csv.Append(';').Append(grid.ColumnAzimuth(c).ToString("0.00", invariant));
            csv.AppendLine();
            // Row 0 is the top of the receiver. Each row is labelled by its centre height,
            // CenterHeight + Length/2 − (y + 0.5) × RowHeight, matching the strip drawn from the
            // top down.
            for (int y = 0; y < grid.Rows; y++)
            {
                csv.Append((grid.CenterHeight + grid.Length / 2 - (y + 0.5) * grid.RowHeight).ToString("0.000", invariant));
                for (int x = 0; x < grid.Columns; x++)
                    csv.Append(';').Append((r.Flux[x, y] / 1000).ToString("0.###", invariant));
                csv.AppendLine();
            }
            // WriteAllText without an encoding writes UTF-8 without a byte order mark.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "receiver_flux_kW_m2.csv"), csv.ToString());

            var hel = new StringBuilder("no;x_east_m;y_north_m;mirror_azimuth_deg;mirror_elevation_deg;limited;" +
                                        "distance_m;cosine;unshaded;unblocked;air;intercept;power_kW\r\n");
            // Rows stop at the shorter of the result list and the field list, pairing entries by
            // index, and numbering starts at 1.
            for (int i = 0; i < r.Heliostats.Length && i < f.Heliostats.Count; i++)
            {
                Heliostat h = f.Heliostats[i];
                HeliostatResult hr = r.Heliostats[i];
                hel.AppendLine(string.Join(";",
                    (i + 1), h.X.ToString("0.###", invariant), h.Y.ToString("0.###", invariant),
                    h.Azimuth.ToString("0.###", invariant), h.Elevation.ToString("0.###", invariant),
                    h.Limited ? "1" : "0",
                    hr.Distance.ToString("0.####", invariant), hr.Cosine.ToString("0.####", invariant),
                    hr.Unshaded.ToString("0.####", invariant), hr.Unblocked.ToString("0.####", invariant),
                    hr.Attenuation.ToString("0.####", invariant), hr.Intercept.ToString("0.####", invariant),
                    (hr.Power / 1000).ToString("0.####", invariant)));
            }
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "heliostats.csv"), hel.ToString());
            // Encoding.UTF8 writes a byte order mark here, unlike the two CSV files.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "summary.txt"),
                                        Summary(f, r), Encoding.UTF8);
        }
        #endregion
    }
}
