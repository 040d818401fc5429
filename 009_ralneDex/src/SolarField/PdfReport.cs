/*
 * Provides the base for PDF report classes. It owns a PdfWriter and offers layout helpers that
 * draw onto its current page and return the next y position, so a report builds each page from top
 * to bottom by passing that value along. Page y grows downward: a chart's top value sits at its
 * smallest y. Footers walks every page to print "page / total", so it belongs after all pages have
 * been created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ralneDex.SolarField
{
    /// <summary>
    /// Shared layout for the PDF reports: page geometry, colours, number and date formats,
    /// chapters, tables, chart frames, legends and page footers.
    /// </summary>
    public abstract class PdfReport
    {
        /// <summary>
        /// Right equals Left plus Width; Bottom is the lowest content line, with the footer rule
        /// and footer text placed below it.
        /// </summary>
        protected const double Left = 42, Right = 553.28, Width = 511.28, Bottom = 791.89;
        protected static readonly Color Accent = Color.FromArgb(214, 110, 10), Ink = Color.FromArgb(25, 28, 32),
            Grey = Color.FromArgb(105, 110, 118), Rule = Color.FromArgb(205, 208, 214), Shade = Color.FromArgb(244, 245, 247);

        protected readonly PdfWriter _pdf = new PdfWriter();
        protected readonly CultureInfo _culture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Maps Lang.Code to a full culture for month names; any unlisted code falls back to en-US.
        /// </summary>
        protected readonly CultureInfo _monthCulture = CultureInfo.GetCultureInfo(Lang.Code == "de" ? "de-DE" : Lang.Code == "fr" ? "fr-FR" : Lang.Code == "it" ? "it-IT" : Lang.Code == "zh-Hans" ? "zh-CN" : Lang.Code == "ja" ? "ja-JP" : "en-US");

        protected static string T(string german, string english) { return SolarText.T(german, english); }
        protected string N(double value, string format = "0") { return value.ToString(format, _culture); }
        protected string Percent(double value) { return (100 * value).ToString("0.0", _culture) + " %"; }
        protected string Date(DateTime date) { return date.ToString(T("dd.MM.yyyy", Lang.Tr("yyyy-MM-dd"))); }
        protected static string Clock(double hour)
        {
            // Rounds to whole minutes before splitting, so 7.999 gives 480 minutes and "08:00"
            // instead of "07:60".
            int minutes = (int)Math.Round(hour * 60);
            return (minutes / 60).ToString("00") + ":" + (minutes % 60).ToString("00");
        }

        /// <summary>
        /// The chapter count runs across the whole report and is never reset.
        /// </summary>
        private int _chapter;

        /// <summary>Begins a new page with a numbered chapter title.</summary>
        protected double Chapter(string title)
        {
            // Each chapter starts a page, and 90 is the first free y below the title at 56 and the
            // rule at 66.
            _pdf.NewPage();
            _chapter++;
            _pdf.Text(Left, 56, _chapter + "  " + title, 16, true, Ink);
            _pdf.Line(Left, 66, Right, 66, Accent, 1.5);
            return 90;
        }

        protected double Heading(double y, string title)
        {
            _pdf.Text(Left, y, title, 11, true, Ink);
            return y + 14;
        }

        /// <summary>Rows of label and value, each above a thin rule.</summary>
        protected double Pairs(double x, double y, double width, IEnumerable<string[]> rows)
        {
            foreach (string[] row in rows)
            {
                // The label sits left at x and the value right-aligned at x + width; rows are 14.5
                // apart.
                _pdf.Text(x, y, row[0], 8.5, false, Grey);
                _pdf.Text(x + width, y, row[1], 8.5, false, Ink, PdfAlign.Right);
                _pdf.Line(x, y + 4, x + width, y + 4, Rule, 0.4);
                y += 14.5;
            }
            return y;
        }

        /// <summary>
        /// A table across the page width: shaded header, a rule beneath every row and an
        /// optional bold total. Widths are relative; header cells may contain line breaks.
        /// </summary>
        protected double Table(double y, string[] header, double[] widths, IList<string[]> rows, double size = 8, double height = 13, string[] total = null)
        {
            // Scales the relative widths to the page width, e.g. { 2, 1, 1 } becomes 255.64,
            // 127.82 and 127.82 points.
            double sum = widths.Sum(), scale = Width / sum;
            Action<string[], bool> row = (cells, bold) =>
            {
                double x = Left;
                for (int i = 0; i < cells.Length; i++)
                {
                    double w = widths[i] * scale;
                    // The first column is left-aligned 3 points inside its cell, and every other
                    // column is right-aligned 3 points inside its right edge.
                    _pdf.Text(i == 0 ? x + 3 : x + w - 3, y, cells[i], size, bold, Ink, i == 0 ? PdfAlign.Left : PdfAlign.Right);
                    x += w;
                }
            };
            string[][] head = header.Select(h => h.Split('\n')).ToArray();
            int lines = head.Max(l => l.Length);
            // The shaded band starts size + 3 above the first baseline and grows by size + 2 for
            // each extra header line.
            _pdf.Rect(Left, y - size - 3, Width, lines * (size + 2) + 6, Shade, null, 0.5);
            double x2 = Left;
            for (int i = 0; i < header.Length; i++)
            {
                double w = widths[i] * scale;
                for (int j = 0; j < head[i].Length; j++)
                    _pdf.Text(i == 0 ? x2 + 3 : x2 + w - 3, y + j * (size + 2), head[i][j], size, true, Ink, i == 0 ? PdfAlign.Left : PdfAlign.Right);
                x2 += w;
            }
            // Moves past the extra header lines to the first data baseline, e.g. size 8, height 13
            // and two header lines advance y by 10 + 13 + 2 = 25.
            y += (lines - 1) * (size + 2) + height + 2;
            foreach (string[] cells in rows)
            {
                row(cells, false);
                _pdf.Line(Left, y + 3.5, Right, y + 3.5, Rule, 0.3);
                y += height;
            }
            if (total != null)
            {
                // The total row gets bold text but no rule beneath it.
                row(total, true);
                y += height;
            }
            return y;
        }

        /// <summary>
        /// A chart frame with title, unit, horizontal grid lines with values and ticks on the
        /// x axis. Returns the mapping from chart values to page coordinates.
        /// </summary>
        protected Axes Chart(double x, double y, double w, double h, double x0, double x1, double y1, IEnumerable<Tuple<double, string>> ticks, string title, string unit, string format = "0.##")
        {
            // The plot area leaves 34 points on the left for value labels, 28 at the top for title
            // and unit, 6 on the right and 18 at the bottom for tick labels; values run from 0 to
            // y1.
            var axes = new Axes { X = x + 34, Y = y + 28, W = w - 40, H = h - 46, X0 = x0, X1 = x1, Y0 = 0, Y1 = y1 };
            _pdf.Text(x, y + 6, title, 9.5, true, Ink);
            _pdf.Text(x, y + 17, unit, 7.5, false, Grey);
            // Five grid lines mark the quarters of y1; the zero line is darker and carries no
            // label.
            for (int i = 0; i <= 4; i++)
            {
                double value = y1 * i / 4;
                var start = axes.At(x0, value);
                _pdf.Line(axes.X, start.Y, axes.X + axes.W, start.Y, i == 0 ? Grey : Rule, i == 0 ? 0.7 : 0.4);
                if (i > 0) _pdf.Text(axes.X - 4, start.Y + 2.5, value.ToString(format, _culture), 7, false, Grey, PdfAlign.Right);
            }
            foreach (Tuple<double, string> tick in ticks)
            {
                var point = axes.At(tick.Item1, 0);
                _pdf.Line(point.X, point.Y, point.X, point.Y + 3, Grey, 0.6);
                _pdf.Text(point.X, point.Y + 12, tick.Item2, 7, false, Grey, PdfAlign.Center);
            }
            return axes;
        }

        protected void Legend(double x, double y, IList<Tuple<string, Color>> entries)
        {
            foreach (var entry in entries)
            {
                _pdf.Line(x, y - 3, x + 14, y - 3, entry.Item2, 2);
                _pdf.Text(x + 18, y, entry.Item1, 7.5, false, Ink);
                // Each entry takes a 14-point line, a 4-point gap, its text and 10 points before
                // the next entry.
                x += 28 + PdfWriter.TextWidth(entry.Item1, 7.5, false);
            }
        }

        protected static IEnumerable<Tuple<double, string>> HourTicks(double from, double to)
        {
            // Ticks fall every two hours from the start value; the small tolerance keeps the end
            // hour despite floating-point rounding, e.g. 6 to 20 gives 6, 8 through 20.
            for (double hour = from; hour <= to + 1e-6; hour += 2)
                yield return Tuple.Create(hour, hour.ToString("0") + ":00");
        }

        protected static double Nice(double value)
        {
            // Zero, negative and NaN values all give 1.
            if (!(value > 0)) return 1;
            // Rounds up to the next step of the 1, 1.2, 1.6 … 10 series at the value's power of
            // ten, e.g. 37 gives scale 10 and then 40.
            double scale = Math.Pow(10, Math.Floor(Math.Log10(value)));
            foreach (double nice in new[] { 1.0, 1.2, 1.6, 2.0, 2.4, 3.0, 4.0, 5.0, 6.0, 8.0, 10.0 })
                if (nice * scale >= value - 1e-9) return nice * scale;
            return 10 * scale;
        }

        protected void Footers(string name)
        {
            for (int page = 0; page < _pdf.Pages; page++)
            {
                // Footers go onto pages that are already written, so the total page count is
                // known.
                _pdf.SelectPage(page);
                _pdf.Line(Left, Bottom + 16, Right, Bottom + 16, Rule, 0.5);
                _pdf.Text(Left, Bottom + 28, name + "  ·  FenvoZa", 7.5, false, Grey);
                _pdf.Text(Right, Bottom + 28, T("Seite ", Lang.Tr("Page ")) + (page + 1) + " / " + _pdf.Pages, 7.5, false, Grey, PdfAlign.Right);
            }
        }

        /// <summary>Maps chart values to page coordinates.</summary>
        protected sealed class Axes
        {
            public double X, Y, W, H, X0, X1, Y0, Y1;
            public PointF At(double x, double y)
            {
                // A linear map in both directions; y is inverted so that Y0 lands on the bottom
                // edge Y + H and Y1 on the top edge Y.
                return new PointF((float)(X + W * (x - X0) / (X1 - X0)), (float)(Y + H - H * (y - Y0) / (Y1 - Y0)));
            }
        }
    }
}
