using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ralneDex.SolarField
{
    /// <summary>A small dependency free PDF writer. Each page is emitted as its own content stream.</summary>
    public sealed class PdfWriter
    {
        #region "fields"

        /// <summary>
        /// A4 in points, at 72 per inch.
        /// </summary>
        public const double PageWidth = 595.28;
        public const double PageHeight = 841.89;

        /// <summary>
        /// One measuring surface is shared by all writers and threads, so LatinWidth locks it.
        /// </summary>
        static readonly Graphics Measure = Graphics.FromImage(new Bitmap(1, 1));
        /// <summary>
        /// Measured at size 1000 so that a width scales linearly to any size, as width * size /
        /// 1000.
        /// </summary>
        static readonly Font Regular = new Font("Arial", 1000, FontStyle.Regular, GraphicsUnit.Pixel);
        static readonly Font Bold = new Font("Arial", 1000, FontStyle.Bold, GraphicsUnit.Pixel);

        readonly List<StringBuilder> _pages = new List<StringBuilder>();
        readonly List<Picture> _pictures = new List<Picture>();
        /// <summary>
        /// Maps each embedded glyph id to the character it was drawn for, sorted by glyph id and
        /// handed to the embedded font on Save. If two characters share a glyph, the last one drawn
        /// is kept.
        /// </summary>
        readonly SortedDictionary<int, int> _used = new SortedDictionary<int, int>();
        /// <summary>
        /// Stays null until NewPage, so every drawing call needs NewPage or SelectPage first.
        /// </summary>
        StringBuilder _page;
        readonly string _language;
        /// <summary>
        /// Loaded by the first text that needs it, then used for all later text and for Save.
        /// </summary>
        PdfFont _font;

        #endregion

        #region "properties"

        /// <summary>Number of pages created.</summary>
        public int Pages { get { return _pages.Count; } }

        #endregion

        #region "public methods"

        /// <summary>Begin a new page; all subsequent drawing goes there.</summary>
        public void NewPage()
        {
            _page = new StringBuilder();
            _pages.Add(_page);
        }

        /// <summary>Direct the following drawing calls to a page already created.</summary>
        public void SelectPage(int index)
        {
            _page = _pages[index];
        }

        static string N(double value)
        {
            // Invariant culture, so the decimal separator is a dot in every locale. At most three
            // decimals, for example 829.5444 gives "829.544" and 2.0 gives "2".
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        static string Rgb(Color c)
        {
            // Each channel is scaled to 0..1, for example 128 gives "0.502".
            return N(c.R / 255.0) + " " + N(c.G / 255.0) + " " + N(c.B / 255.0);
        }

        #endregion

        #region "constructors"

        public PdfWriter() : this(Lang.Code) { }

        public PdfWriter(string language)
        {
            _language = language;
        }

        // The Windows-1252 code of a character, in which the standard fonts are encoded; -1 where it has none.
        static int Ansi(int c)
        {
            // Printable ASCII and the Latin-1 upper half have the same codes in Windows-1252.
            // Control characters and 127 to 159 are -1 unless listed below.
            if ((c >= 32 && c < 127) || (c >= 160 && c <= 255)) return c;
            switch (c)
            {
                case 0x20AC: return 128; // euro
                case 0x201E: return 132; // low double quote
                case 0x2026: return 133; // ellipsis
                case 0x0152: return 140; // OE
                case 0x2018: return 145; // left single quote
                case 0x2019: return 146; // right single quote
                case 0x201C: return 147; // left double quote
                case 0x201D: return 148; // right double quote
                case 0x2022: return 149; // bullet
                case 0x2013: return 150; // en dash
                case 0x2014: return 151; // em dash
                case 0x0153: return 156; // oe
                case 0x0178: return 159; // Y diaeresis
                // Drawn as a hyphen, which the standard fonts have.
                case 0x2212: return 45;  // minus sign
                default: return -1;
            }
        }

        // Japanese and Chinese keep these marks at a fixed width, as CJK text does - in the standard
        // fonts they are narrower and the page no longer agrees with the text measured for it.
        static bool WideInCjk(int c, string language)
        {
            return (language == "ja" || language == "zh-Hans")
                && (c == 0x201C || c == 0x201D || c == 0x2018 || c == 0x2019 || c == 0x2026 || c == 0x2014);
        }

        /// <summary>One run of characters drawn with a single font.</summary>
        sealed class Run
        {
            internal bool Embedded;
            internal readonly List<int> Codes = new List<int>();
        }

        /// <summary>A JPEG compressed image.</summary>
        sealed class Picture
        {
            internal byte[] Jpeg;
            internal int Width, Height;
        }

        // Split text into runs: the standard fonts draw what Windows-1252 holds, the embedded font the
        // characters outside it, where it has a glyph for them.
        static List<Run> Runs(string text, string language, PdfFont font)
        {
            List<Run> runs = new List<Run>();
            for (int i = 0; i < text.Length; i++)
            {
                int c = text[i];
                // A surrogate pair becomes one code point; a lone surrogate stays a single code.
                if (char.IsHighSurrogate(text[i]) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1])) c = char.ConvertToUtf32(text[i], text[++i]);

                int ansi = Ansi(c);
                // Glyph 0 means the font has no glyph, so such a character falls back to its
                // Windows-1252 code, or to '?' when it has none.
                bool embed = (ansi < 0 || WideInCjk(c, language)) && font != null && font.Glyph(c) != 0;
                // Adjacent characters drawn in the same font share one run.
                if (runs.Count == 0 || runs[runs.Count - 1].Embedded != embed) runs.Add(new Run { Embedded = embed });
                runs[runs.Count - 1].Codes.Add(embed ? c : (ansi < 0 ? '?' : ansi));
            }
            return runs;
        }

        static bool NeedsFont(string text, string language)
        {
            foreach (char c in text)
                if (c >= 127 && (Ansi(c) < 0 || WideInCjk(c, language))) return true;
            return false;
        }

        // Measured the way the text is drawn - the standard font where it suffices, so the Latin layout
        // is unchanged; a script only gets its own font where it is needed.
        static double Width(string text, double size, bool bold, string language)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            if (!NeedsFont(text, language)) return LatinWidth(text, size, bold);

            // The font is looked up by language here, independent of any writer, so measuring
            // needs no writer.
            PdfFont font = PdfFont.For(language);
            double width = 0;
            foreach (Run run in Runs(text, language, font))
                width += run.Embedded ? run.Codes.Sum(c => font.Width(font.Glyph(c))) * size / 1000.0
                                      : LatinWidth(new string(run.Codes.Select(FromAnsi).ToArray()), size, bold);
            return width;
        }

        // The standard fonts draw Windows-1252, so each of its codes from 128 to 159 stands for
        // another character.
        static char FromAnsi(int code)
        {
            if (code < 127 || code >= 160) return (char)code;
            // The table must keep exactly 32 entries, one for each code from 128 to 159. Runs
            // never yields 127.
            return "€\u0081‚ƒ„…†‡ˆ‰Š‹Œ\u008DŽ\u008F\u0090‘’“”•–—˜™š›œ\u009DžŸ"[code - 128];
        }

        // Width of text in the standard fonts, measured in Arial.
        static double LatinWidth(string text, double size, bool bold)
        {
            using (StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone())
            {
                // Trailing spaces count toward the width so that aligned text keeps them. NoWrap,
                // together with the huge layout width below, keeps the text on one line.
                format.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
                lock (Measure)
                {
                    SizeF extent = Measure.MeasureString(text, bold ? Bold : Regular, int.MaxValue / 2, format);
                    return extent.Width * size / 1000.0;
                }
            }
        }

        public static double TextWidth(string text, double size, bool bold = false)
        {
            // This measures in the current Lang.Code, which can differ from the language a writer
            // was built with.
            return Width(text, size, bold, Lang.Code);
        }

        #endregion

        public void Text(double x, double y, string text, double size = 9, bool bold = false, Color? color = null, PdfAlign align = PdfAlign.Left)
        {
            if (string.IsNullOrEmpty(text)) return;
            // The y coordinate is the baseline, measured from the top. Center shifts left by half
            // the width and Right by the whole width.
            if (align != PdfAlign.Left) x -= Width(text, size, bold, _language) * (align == PdfAlign.Center ? 0.5 : 1);

            if (_font == null && NeedsFont(text, _language)) _font = PdfFont.For(_language);

            string rgb = Rgb(color ?? Color.Black);
            string standard = "/F" + (bold ? 2 : 1);

            // The page origin is bottom left, so y is flipped: y = 100 gives 741.89.
            _page.Append("BT ").Append(rgb).Append(" rg ").Append(N(x)).Append(' ').Append(N(PageHeight - y)).Append(" Td");
            foreach (Run run in Runs(text, _language, _font))
            {
                if (!run.Embedded)
                {
                    // Standard font: Windows-1252.
                    _page.Append(' ').Append(standard).Append(' ').Append(N(size)).Append(" Tf 0 Tr (").Append(Escape(run.Codes)).Append(") Tj");
                    continue;
                }

                _page.Append(" /F3 ").Append(N(size)).Append(" Tf ");
                if (bold) _page.Append("2 Tr ").Append(rgb).Append(" RG ").Append(N(size * 0.03)).Append(" w ");
                else _page.Append("0 Tr ");

                _page.Append('<');
                foreach (int code in run.Codes)
                {
                    int glyph = _font.Glyph(code);
                    // The glyph is recorded so Save embeds it.
                    _used[glyph] = code;
                    _page.Append(glyph.ToString("X4"));
                }
                _page.Append("> Tj");
            }
            _page.Append(" ET\n");
        }

        // Kinsoku shori: far east text may break between any two characters, except before those that
        // may not start a line and after those that may not end one.
        static bool IsCjk(char c)
        {
            return (c >= 0x2E80 && c <= 0x9FFF) || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFF00 && c <= 0xFF60);
        }

        /// <summary>
        /// ASCII closing punctuation is listed too, so it never starts a line after CJK text.
        /// </summary>
        const string NoLineStart = "、。，．！？；：）」』】〉》”’・ー々ぁぃぅぇぉっゃゅょァィゥェォッャュョ%.,;:!?)";
        const string NoLineEnd = "（「『【〈《“‘(";

        static IEnumerable<string> Pieces(string text)
        {
            StringBuilder piece = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                piece.Append(c);
                if (i + 1 == text.Length) break;
                char next = text[i + 1];
                // A break comes after every space and between CJK characters unless the kinsoku
                // sets forbid it. A break never comes before a space, so each space stays with the
                // piece before it and Latin words split only at spaces.
                bool split = c == ' ' || ((IsCjk(c) || IsCjk(next)) && next != ' ' && NoLineStart.IndexOf(next) < 0 && NoLineEnd.IndexOf(c) < 0);
                if (split) { yield return piece.ToString(); piece.Clear(); }
            }
            if (piece.Length > 0) yield return piece.ToString();
        }

        /// <summary>Draw text, wrapped to a width, returning the line below the last one drawn.</summary>
        public double Paragraph(double x, double y, double width, string text, double size = 9, bool bold = false, Color? color = null)
        {
            StringBuilder line = new StringBuilder();
            foreach (string piece in Pieces(text))
            {
                // Measured without the trailing space so a space at the line end does not force a
                // wrap. A single piece wider than the width still gets a line of its own.
                if (line.Length > 0 && Width((line + piece).TrimEnd(' '), size, bold, _language) > width)
                {
                    Text(x, y, line.ToString().TrimEnd(' '), size, bold, color);
                    // Line spacing is 1.35 times the size, 12.15 at 9 points.
                    y += size * 1.35;
                    line.Clear();
                }
                line.Append(piece);
            }
            // Empty text draws nothing and returns y unchanged.
            if (line.Length > 0) { Text(x, y, line.ToString(), size, bold, color); y += size * 1.35; }
            return y;
        }

        // A PDF string escapes backslash and parenthesis with a backslash and the non printable bytes of the page encoding in octal.
        static string Escape(IEnumerable<int> codes)
        {
            StringBuilder text = new StringBuilder();
            foreach (int code in codes)
            {
                if (code == 40 || code == 41 || code == 92) text.Append('\\').Append((char)code);
                else if (code >= 32 && code < 127) text.Append((char)code);
                else text.Append('\\').Append(Convert.ToString(code, 8).PadLeft(3, '0'));
            }
            return text.ToString();
        }

        // Document information as a string where the text has the same codes in PDFDocEncoding and
        // Windows-1252 (ASCII and Latin-1 above 160), else in UTF-16 as hex.
        static string InfoString(string text)
        {
            // Any other character, surrogates included, sends the whole title to UTF-16.
            if (text.All(c => (c >= 32 && c < 127) || (c > 160 && c <= 255))) return "(" + Escape(text.Select(c => (int)c)) + ")";

            StringBuilder hex = new StringBuilder("<FEFF");
            // GetBytes writes no byte order mark, which is why FEFF is prepended by hand.
            foreach (byte b in Encoding.BigEndianUnicode.GetBytes(text)) hex.Append(b.ToString("X2"));
            return hex + ">";
        }

        #region "vector graphics"

        public void Line(double x1, double y1, double x2, double y2, Color color, double width = 0.5, bool dashed = false)
        {
            // q and Q save and restore the graphics state, so colour, width and dash do not carry
            // over to later drawing.
            _page.Append("q ").Append(Rgb(color)).Append(" RG ").Append(N(width)).Append(" w ")
                 .Append(dashed ? "[3 2] 0 d " : "").Append(N(x1)).Append(' ').Append(N(PageHeight - y1)).Append(" m ")
                 .Append(N(x2)).Append(' ').Append(N(PageHeight - y2)).Append(" l S Q\n");
        }

        public void Rect(double x, double y, double width, double height, Color? fill, Color? stroke = null, double line = 0.5)
        {
            if (fill == null && stroke == null) return;
            _page.Append("q ");
            if (fill != null) _page.Append(Rgb(fill.Value)).Append(" rg ");
            if (stroke != null) _page.Append(Rgb(stroke.Value)).Append(" RG ").Append(N(line)).Append(" w ");
            // re takes the lower left corner: y = 100 and height 50 give 691.89.
            _page.Append(N(x)).Append(' ').Append(N(PageHeight - y - height)).Append(' ').Append(N(width)).Append(' ').Append(N(height)).Append(" re ");
            _page.Append(fill != null && stroke != null ? 'B' : fill != null ? 'f' : 'S').Append(" Q\n");
        }

        public void Polyline(IList<PointF> points, Color color, double width = 1, bool dashed = false)
        {
            if (points.Count < 2) return;
            // Round caps and joins.
            _page.Append("q ").Append(Rgb(color)).Append(" RG ").Append(N(width)).Append(" w 1 J 1 j ").Append(dashed ? "[3 2] 0 d " : "");
            for (int i = 0; i < points.Count; i++)
                _page.Append(N(points[i].X)).Append(' ').Append(N(PageHeight - points[i].Y)).Append(i == 0 ? " m " : " l ");
            _page.Append("S Q\n");
        }

        public void Polygon(IList<PointF> points, Color fill)
        {
            if (points.Count < 3) return;
            _page.Append("q ").Append(Rgb(fill)).Append(" rg ");
            for (int i = 0; i < points.Count; i++)
                _page.Append(N(points[i].X)).Append(' ').Append(N(PageHeight - points[i].Y)).Append(i == 0 ? " m " : " l ");
            // h closes the path back to the first point before filling.
            _page.Append("h f Q\n");
        }

        public void Circle(double x, double y, double radius, Color fill)
        {
            // Round caps over a degenerate path draw a filled circle of the given diameter.
            _page.Append("q ").Append(Rgb(fill)).Append(" RG ").Append(N(2 * radius)).Append(" w 1 J ")
                 .Append(N(x)).Append(' ').Append(N(PageHeight - y)).Append(" m ").Append(N(x)).Append(' ').Append(N(PageHeight - y)).Append(" l S Q\n");
        }

        public void Image(Bitmap image, double x, double y, double width, double height, long quality = 92)
        {
            using (MemoryStream data = new MemoryStream())
            {
                // A JPEG has no alpha channel: composite on white so transparent areas stay legible.
                using (EncoderParameters encoding = new EncoderParameters(1))
                {
                    encoding.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                    // Throws if the system has no JPEG encoder.
                    ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);

                    using (Bitmap flattened = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
                    {
                        using (Graphics g = Graphics.FromImage(flattened)) { g.Clear(Color.White); g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height)); }
                        flattened.Save(data, jpeg, encoding);
                    }
                    _pictures.Add(new Picture { Jpeg = data.ToArray(), Width = image.Width, Height = image.Height });
                }
            }

            // The image fills the unit square, so cm scales it to the given size and places its
            // lower left corner. /Im plus the count names the picture just added, since names are
            // 1-based.
            _page.Append("q ").Append(N(width)).Append(" 0 0 ").Append(N(height)).Append(' ').Append(N(x)).Append(' ')
                 .Append(N(PageHeight - y - height)).Append(" cm /Im").Append(_pictures.Count).Append(" Do Q\n");
        }

        #endregion

        /// <summary>Write the pages to a file.</summary>
        public void Save(string file, string title)
        {
            // An existing file is overwritten.
            using (FileStream output = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                List<long> offsets = new List<long>();

                Action<string> write = delegate(string text)
                {
                    byte[] bytes = Encoding.ASCII.GetBytes(text);
                    output.Write(bytes, 0, bytes.Length);
                };

                // Objects: 1..5 catalog, pages, fonts, info, then one image per picture, then page and its content stream.
                int firstPicture = 6, firstPage = firstPicture + _pictures.Count;
                // The embedded font's objects are numbered from here, after the last page object.
                int fontFile = firstPage + 2 * _pages.Count;
                bool embedded = _used.Count > 0;
                // The cross-reference table lists offsets in the order objects are started, so
                // objects must be started in ascending number with no gaps, including those
                // written by the embedded font.
                Action<int> startObject = delegate(int number) { offsets.Add(output.Position); write(number + " 0 obj\n"); };

                write("%PDF-1.4\n");
                // A comment with bytes above 127 marks the file as binary.
                output.Write(new byte[] { (byte)'%', 0xE2, 0xE3, 0xCF, 0xD3, (byte)'\n' }, 0, 6);

                startObject(1);
                write("<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");

                startObject(2);
                // The Kids are the page objects, which follow each content stream.
                write("<< /Type /Pages /Count " + _pages.Count + " /Kids [" + string.Join(" ", Enumerable.Range(0, _pages.Count).Select(i => (firstPage + 2 * i + 1) + " 0 R")) + "] >>\nendobj\n");

                startObject(3);
                write("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>\nendobj\n");

                startObject(4);
                write("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>\nendobj\n");

                startObject(5);
                write("<< /Title " + InfoString(title ?? "") + " /Producer (LambdaSpect) /CreationDate (D:" +
                      DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ") >>\nendobj\n");

                // Every page lists all pictures as resources, whichever page drew them.
                string pictureResources = string.Join(" ", Enumerable.Range(0, _pictures.Count)
                    .Select(i => "/Im" + (i + 1) + " " + (firstPicture + i) + " 0 R"));

                for (int i = 0; i < _pictures.Count; i++)
                {
                    Picture picture = _pictures[i];
                    startObject(firstPicture + i);
                    write("<< /Type /XObject /Subtype /Image /Width " + picture.Width + " /Height " + picture.Height +
                          " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length " + picture.Jpeg.Length + " >>\nstream\n");
                    output.Write(picture.Jpeg, 0, picture.Jpeg.Length);
                    write("\nendstream\nendobj\n");
                }

                for (int i = 0; i < _pages.Count; i++)
                {
                    string content = _pages[i].ToString();
                    startObject(firstPage + 2 * i);
                    // The length is given in characters, which equals the byte count only because
                    // the content stream holds nothing but ASCII: non-ASCII codes are escaped in
                    // octal and glyphs are written in hex.
                    write("<< /Length " + content.Length + " >>\nstream\n" + content + "endstream\nendobj\n");

                    startObject(firstPage + 2 * i + 1);
                    write("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + N(PageWidth) + " " + N(PageHeight) +
                          "] /Contents " + (firstPage + 2 * i) + " 0 R /Resources << /Font << /F1 3 0 R /F2 4 0 R " +
                          (embedded ? "/F3 " + fontFile + " 0 R " : "") + ">> /XObject << " + pictureResources + " >> >> >>\nendobj\n");
                }

                // _used only gains entries in Text after _font has been set, so _font is not null
                // here.
                if (embedded) _font.Write(output, fontFile, startObject, _used);

                long xref = output.Position;
                // Entry 0 is the head of the free list. Every entry is exactly 20 bytes, which is
                // why a space comes before each newline.
                write("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long offset in offsets) write(offset.ToString("0000000000") + " 00000 n \n");
                // Size counts object 0 as well as the objects written.
                write("trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R /Info 5 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            }
        }
    }
}
