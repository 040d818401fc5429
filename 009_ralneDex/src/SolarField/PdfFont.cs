/*
 * Reads a TrueType font, or the first font of a TrueType collection, from the system font folder.
 * It indexes the font's table directory and builds a map from characters to glyphs out of the cmap
 * table. It then writes the font into a PDF as a Type0 composite font with Identity-H encoding.
 * For picks the first candidate font that loads for a language and caches every result, failures
 * included, in a static dictionary under a lock. Callers map characters to glyph numbers with
 * Glyph, collect the glyphs they use together with their characters, and hand them to Write, which
 * emits five consecutive objects. The embedded subset keeps every glyph number in place, so the
 * CID-to-glyph map can stay Identity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace ralneDex.SolarField
{
    /// <summary>
    /// A TrueType font as a PDF font, embedded as a subset that holds the glyphs in use.
    /// </summary>
    internal sealed class PdfFont
    {
        internal string Name { get; private set; }

        private readonly byte[] _data;
        /// <summary>
        /// Table tag to { offset, length }, both in bytes; the offset counts from the start of
        /// _data, not from the font's own directory.
        /// </summary>
        private readonly Dictionary<string, int[]> _tables = new Dictionary<string, int[]>();
        /// <summary>
        /// Character code point to glyph number; a mapping to glyph 0 from a format 4 map is never
        /// stored.
        /// </summary>
        private readonly Dictionary<int, int> _glyphs = new Dictionary<int, int>();
        /// <summary>
        /// _metricCount is numberOfHMetrics from hhea; glyphs at or past it share the last advance
        /// width in hmtx.
        /// </summary>
        private readonly int _unitsPerEm, _glyphCount, _metricCount;
        /// <summary>
        /// True when head.indexToLocFormat is nonzero, meaning loca holds 32-bit offsets instead of
        /// halved 16-bit ones.
        /// </summary>
        private readonly bool _longLoca;

        private PdfFont(byte[] data)
        {
            _data = data;
            // In a collection, offset 12 of the ttcf header holds the position of the first font's
            // table directory.
            int offset = Tag(0) == "ttcf" ? (int)U32(12) : 0;            // collections name their first font by an offset
            // numTables sits at byte 4 of the directory; 16-byte records follow from byte 12 as
            // tag, checksum, offset and length.
            int tableCount = U16(offset + 4);
            for (int i = 0; i < tableCount; i++)
            {
                int record = offset + 12 + 16 * i;
                _tables[Tag(record)] = new[] { (int)U32(record + 8), (int)U32(record + 12) };
            }
            // Fonts without glyf and loca (for example CFF outlines) are rejected here, and For
            // then moves on to the next candidate.
            foreach (string required in new[] { "head", "hhea", "maxp", "hmtx", "loca", "glyf", "cmap" })
                if (!_tables.ContainsKey(required))
                    throw new InvalidDataException("no TrueType outlines: " + required);
            // The low four bits of OS/2 fsType equal to 2 mean restricted-licence embedding.
            if (_tables.ContainsKey("OS/2") && (U16(_tables["OS/2"][0] + 8) & 0x0F) == 2)
                throw new InvalidDataException("embedding not permitted");
            // head offset 18 is unitsPerEm, head offset 50 is indexToLocFormat, maxp offset 4 is
            // numGlyphs and hhea offset 34 is numberOfHMetrics.
            _unitsPerEm = U16(_tables["head"][0] + 18);
            _longLoca = U16(_tables["head"][0] + 50) != 0;
            _glyphCount = U16(_tables["maxp"][0] + 4);
            _metricCount = U16(_tables["hhea"][0] + 34);
            ReadCharacterMap();
        }

        /// <summary>Fonts already read, by file name; null where a file is missing or unusable.</summary>
        private static readonly Dictionary<string, PdfFont> Loaded = new Dictionary<string, PdfFont>();

        /// <summary>
        /// The order of the array is the order of preference; "ja" has its own order, and every
        /// other language code gets the same fallback list.
        /// </summary>
        internal static string[] Candidates(string language)
        {
            if (language == "ja") return new[] { "YuGothR.ttc", "msgothic.ttc", "meiryo.ttc", "msyh.ttc", "simsun.ttc" };
            return new[] { "msyh.ttc", "simsun.ttc", "msgothic.ttc", "YuGothR.ttc" };
        }

        /// <summary>The first candidate font for the language that can be loaded, or null.</summary>
        internal static PdfFont For(string language)
        {
            string fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            lock (Loaded) foreach (string file in Candidates(language))
            {
                // The cache is keyed by file name, not language, so a file in several lists is
                // read once; a stored null is never retried.
                if (!Loaded.TryGetValue(file, out PdfFont found))
                {
                    string path = Path.Combine(fonts, file);
                    try
                    {
                        // Name is set after construction and later becomes part of the BaseFont
                        // name in Write.
                        found = File.Exists(path) ? new PdfFont(File.ReadAllBytes(path)) { Name = Path.GetFileNameWithoutExtension(file) } : null;
                    }
                    catch (Exception err) when (err is IOException || err is InvalidDataException ||
                                                err is UnauthorizedAccessException || err is IndexOutOfRangeException ||
                                                err is ArgumentException)
                    {
                        // IndexOutOfRangeException and ArgumentException cover truncated or
                        // malformed data that makes a read run past the byte array.
                        FX64_Utility.LogException(err);
                        found = null;
                    }
                    Loaded[file] = found;
                }
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Number of PDF objects that Write produces.</summary>
        internal const int ObjectCount = 5;

        /// <summary>
        /// Unmapped characters fall back to glyph 0, the .notdef glyph.
        /// </summary>
        internal int Glyph(int character) { return _glyphs.TryGetValue(character, out int glyph) ? glyph : 0; }
        /// <summary>
        /// hmtx holds 4-byte advance and side-bearing pairs; the advance is scaled to 1000 units
        /// per em, e.g. 1024 with unitsPerEm 2048 gives 500.
        /// </summary>
        internal int Width(int glyph) { return (int)Math.Round(U16(_tables["hmtx"][0] + 4 * Math.Min(glyph, _metricCount - 1)) * 1000.0 / _unitsPerEm); }

        /// <summary>
        /// Writes the font as five objects from <paramref name="first"/> on: the Type0 font,
        /// the CID font, the descriptor, the font file and the ToUnicode map.
        /// <paramref name="used"/> maps each glyph to its character.
        /// </summary>
        internal void Write(Stream output, int first, Action<int> begin, IDictionary<int, int> used)
        {
            Action<string> write = text => { byte[] b = Encoding.ASCII.GetBytes(text); output.Write(b, 0, b.Length); };
            // Deflates the content, opens the object through begin, and sets Length to the
            // compressed size.
            Action<int, string, byte[]> stream = (number, entries, content) =>
            {
                byte[] data = Zlib(content);
                begin(number);
                write("<< " + entries + "/Filter /FlateDecode /Length " + data.Length + " >>\nstream\n");
                output.Write(data, 0, data.Length);
                write("\nendstream\nendobj\n");
            };

            // A six-capital-letter tag and a plus sign is the PDF naming form for an embedded
            // subset font.
            string name = "LSPDFA+" + Name;
            // Sorted glyphs give an ordered W array and ordered ToUnicode entries.
            List<int> glyphs = used.Keys.OrderBy(glyph => glyph).ToList();
            int head = _tables["head"][0], hhea = _tables["hhea"][0];
            Func<int, int> em = value => (int)Math.Round(value * 1000.0 / _unitsPerEm);

            begin(first);
            write("<< /Type /Font /Subtype /Type0 /BaseFont /" + name + " /Encoding /Identity-H /DescendantFonts [" + (first + 1) + " 0 R] /ToUnicode " + (first + 4) + " 0 R >>\nendobj\n");
            begin(first + 1);
            // CIDToGIDMap Identity makes every two-byte code equal a glyph number, so page text
            // must be written with numbers from Glyph; glyphs left out of W use DW 1000.
            write("<< /Type /Font /Subtype /CIDFontType2 /BaseFont /" + name + " /CIDSystemInfo << /Registry (Adobe) /Ordering (Identity) /Supplement 0 >> /FontDescriptor " + (first + 2) + " 0 R /CIDToGIDMap /Identity /DW 1000 /W [" +
                   string.Join(" ", glyphs.Select(glyph => glyph + " [" + Width(glyph) + "]")) + "] >>\nendobj\n");
            begin(first + 2);
            // FontBBox comes from head xMin, yMin, xMax, yMax at offsets 36 to 42; Ascent and
            // Descent come from hhea, and the ascender also serves as CapHeight.
            write("<< /Type /FontDescriptor /FontName /" + name + " /Flags 4 /FontBBox [" + em(S16(head + 36)) + " " + em(S16(head + 38)) + " " + em(S16(head + 40)) + " " + em(S16(head + 42)) +
                  "] /ItalicAngle 0 /Ascent " + em(S16(hhea + 4)) + " /Descent " + em(S16(hhea + 6)) + " /CapHeight " + em(S16(hhea + 4)) + " /StemV 80 /FontFile2 " + (first + 3) + " 0 R >>\nendobj\n");

            byte[] subset = Subset(glyphs);
            // Length1 is the size of the uncompressed font program, which PDF requires for
            // FontFile2.
            stream(first + 3, "/Length1 " + subset.Length + " ", subset);

            var map = new StringBuilder();
            map.Append("/CIDInit /ProcSet findresource begin 12 dict begin begincmap\n/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def /CMapName /Adobe-Identity-UCS def /CMapType 2 def\n1 begincodespacerange <0000> <FFFF> endcodespacerange\n");
            // Entries go in blocks of at most 100, the limit for one beginbfchar section.
            for (int from = 0; from < glyphs.Count; from += 100)
            {
                List<int> block = glyphs.Skip(from).Take(100).ToList();
                map.Append(block.Count).Append(" beginbfchar\n");
                foreach (int glyph in block)
                {
                    map.Append('<').Append(glyph.ToString("X4")).Append("> <");
                    // Characters above U+FFFF become a surrogate pair written as two hex units,
                    // e.g. U+20BB7 gives <D842DFB7>.
                    string text = char.ConvertFromUtf32(used[glyph]);
                    for (int i = 0; i < text.Length; i++) map.Append(((int)text[i]).ToString("X4"));
                    map.Append(">\n");
                }
                map.Append("endbfchar\n");
            }
            map.Append("endcmap CMapName currentdict /CMap defineresource pop end end\n");
            stream(first + 4, "", Encoding.ASCII.GetBytes(map.ToString()));
        }

        // ---- subset: the used glyphs and the components they refer to -----------------

        private byte[] Subset(IEnumerable<int> used)
        {
            // Glyph 0 is always kept, because unmapped characters are drawn with it.
            var keep = new SortedSet<int> { 0 };                       // .notdef
            // The stack is only a work list, so the order in which glyphs are visited does not
            // matter.
            var queue = new Stack<int>(used);
            queue.Push(0);
            while (queue.Count > 0)
            {
                int glyph = queue.Pop();
                // Glyph numbers at or past the font's glyph count, including bad component
                // references, are skipped.
                if (glyph >= _glyphCount) continue;
                keep.Add(glyph);
                Location(glyph, out int start, out int length);
                // The 10-byte glyph header starts with numberOfContours; a negative value marks a
                // composite glyph whose component records follow the header.
                if (length < 10 || S16(start) >= 0) continue;          // space or simple glyph
                int at = start + 10, flags;
                do                                                     // each component glyph
                {
                    // Each component record is flags, glyph number, two arguments and an optional
                    // transform.
                    flags = U16(at);
                    int component = U16(at + 2);
                    if (!keep.Contains(component)) queue.Push(component);
                    // Flag bit 0 means word arguments, e.g. flags 0x0021 moves 4 + 4 = 8 bytes and
                    // then loops again because bit 5 is set.
                    at += 4 + ((flags & 1) != 0 ? 4 : 2);              // arguments as words or bytes
                    if ((flags & 0x0008) != 0) at += 2;                // one scale number
                    else if ((flags & 0x0040) != 0) at += 4;           // an x number and a y number
                    else if ((flags & 0x0080) != 0) at += 8;           // 2x2 matrix
                } while ((flags & 0x0020) != 0);                       // more follows
            }

            // new glyf and long loca tables: glyphs not kept become empty
            var glyf = new MemoryStream();
            // The subset always uses long loca: one 4-byte offset per glyph plus a final end
            // offset.
            var loca = new byte[4 * (_glyphCount + 1)];
            for (int glyph = 0; glyph < _glyphCount; glyph++)
            {
                // Every glyph's offset is written before the kept check, so a dropped glyph gets
                // the same offset as the next one and ends up empty.
                Put32(loca, 4 * glyph, (uint)glyf.Length);
                if (!keep.Contains(glyph)) continue;
                Location(glyph, out int start, out int length);
                glyf.Write(_data, start, length);
                while (glyf.Length % 4 != 0) glyf.WriteByte(0);
            }
            Put32(loca, 4 * _glyphCount, (uint)glyf.Length);

            // The checksum adjustment is zeroed rather than recomputed, and indexToLocFormat
            // becomes 1 to match the long loca.
            var head = Copy("head");
            Put32(head, 8, 0);                                     // checksum adjustment cleared
            head[50] = 0; head[51] = 1;                                // long loca offsets

            // Ordinal sorting keeps the directory tags in ascending byte order. hhea, hmtx and
            // maxp are copied unchanged, so glyph count and metrics still match the full font; no
            // cmap is written because the PDF reaches glyphs through the Identity map.
            var tables = new SortedDictionary<string, byte[]>(StringComparer.Ordinal)
            {
                { "glyf", glyf.ToArray() }, { "head", head }, { "hhea", Copy("hhea") }, { "hmtx", Copy("hmtx") }, { "loca", loca }, { "maxp", Copy("maxp") }
            };
            // Hinting tables are copied when present, since glyph instructions may refer to them.
            foreach (string grid in new[] { "cvt ", "fpgm", "prep" })      // hinting tables
                if (_tables.ContainsKey(grid)) tables[grid] = Copy(grid);

            // entry becomes the largest power of two not above the table count and drop its log2;
            // e.g. 9 tables give searchRange 128, entrySelector 3 and rangeShift 16.
            int count = tables.Count, entry = 1, drop = 0;                 // search range of the table directory
            while (entry * 2 <= count) { entry *= 2; drop++; }
            var directory = new byte[12 + 16 * count];
            // 0x00010000 is the sfnt version for TrueType outlines.
            Put32(directory, 0, 0x00010000);
            Put16(directory, 4, count); Put16(directory, 6, entry * 16); Put16(directory, 8, drop); Put16(directory, 10, count * 16 - entry * 16);
            var body = new MemoryStream();
            int at2 = 12;
            foreach (var table in tables)
            {
                Encoding.ASCII.GetBytes(table.Key, 0, 4, directory, at2);
                uint sum = 0;
                // The table checksum sums big-endian 32-bit words, treats a short last word as
                // zero-padded, and wraps on overflow.
                for (int i = 0; i < table.Value.Length; i++) sum += (uint)table.Value[i] << (24 - 8 * (i % 4));
                Put32(directory, at2 + 4, sum);
                // Offsets count from the start of the file, so the directory size is added to the
                // bytes already in the body.
                Put32(directory, at2 + 8, (uint)(directory.Length + body.Length));
                Put32(directory, at2 + 12, (uint)table.Value.Length);
                body.Write(table.Value, 0, table.Value.Length);
                while (body.Length % 4 != 0) body.WriteByte(0);
                at2 += 16;
            }
            return directory.Concat(body.ToArray()).ToArray();
        }

        /// <summary>
        /// Gets a glyph's absolute start in _data and its byte length from consecutive loca
        /// entries; short loca stores half the offset, hence the factor 2.
        /// </summary>
        private void Location(int glyph, out int start, out int length)
        {
            int loca = _tables["loca"][0];
            long this_, next;
            if (_longLoca) { this_ = U32(loca + 4 * glyph); next = U32(loca + 4 * glyph + 4); }
            else { this_ = 2L * U16(loca + 2 * glyph); next = 2L * U16(loca + 2 * glyph + 2); }
            start = _tables["glyf"][0] + (int)this_;
            length = (int)(next - this_);
        }

        private void ReadCharacterMap()
        {
            int cmap = _tables["cmap"][0];
            int chosen = -1, format = 0;
            // Only Unicode platform 0 or Windows encodings 1 and 10 count; of formats 4 and 12,
            // the higher one wins, and other formats are ignored.
            for (int i = 0; i < U16(cmap + 2); i++)                    // the Unicode map of the highest format, 12 before 4
            {
                int record = cmap + 4 + 8 * i;
                int platform = U16(record), encoding = U16(record + 2);
                if (platform != 0 && !(platform == 3 && (encoding == 1 || encoding == 10))) continue;
                int at = cmap + (int)U32(record + 4), f = U16(at);
                if ((f == 4 || f == 12) && f > format) { chosen = at; format = f; }
            }
            // For catches this exception and tries the next candidate font.
            if (chosen < 0) throw new InvalidDataException("no Unicode character map");
            if (format == 12)
            {
                // Format 12 groups are 12 bytes each (first, last, starting glyph); e.g. 0x4E00 to
                // 0x4E05 starting at glyph 300 maps U+4E03 to 303.
                uint groups = U32(chosen + 12);
                for (int g = 0; g < groups; g++)
                {
                    int group = chosen + 16 + 12 * g;
                    uint first = U32(group), last = U32(group + 4), glyph = U32(group + 8);
                    for (uint c = first; c <= last; c++) _glyphs[(int)c] = (int)(glyph + c - first);
                }
                return;
            }
            // Format 4 stores segCountX2 at byte 6, then from byte 14 the endCode array, a 2-byte
            // pad, startCode, idDelta and idRangeOffset.
            int segments = U16(chosen + 6) / 2;
            int end = chosen + 14, start = end + 2 * segments + 2, delta = start + 2 * segments, rangeOffset = delta + 2 * segments;
            for (int i = 0; i < segments; i++)
            {
                int first = U16(start + 2 * i), last = U16(end + 2 * i);
                int d = U16(delta + 2 * i), offset = U16(rangeOffset + 2 * i);
                // Stopping below 0xFFFF skips the terminating segment that every format 4 map
                // carries.
                for (int c = first; c <= last && c < 0xFFFF; c++)
                {
                    // idRangeOffset counts from its own slot, so the glyph array entry is found
                    // relative to rangeOffset + 2i. idDelta adds modulo 65536, e.g. d = 0xFFF0 and
                    // c = 0x41 give glyph 0x31.
                    int g = offset == 0 ? (c + d) & 0xFFFF : U16(rangeOffset + 2 * i + offset + 2 * (c - first));
                    if (offset != 0 && g != 0) g = (g + d) & 0xFFFF;
                    if (g != 0) _glyphs[c] = g;
                }
            }
        }

        // ---- byte helpers --------------------------------------------------------------

        private static byte[] Zlib(byte[] content)
        {
            // PDF FlateDecode expects a zlib stream: a 2-byte header, raw deflate data, then the
            // big-endian Adler-32 of the uncompressed input. leaveOpen keeps result usable, and
            // disposing the DeflateStream flushes the last block before the checksum is appended.
            var result = new MemoryStream();
            result.WriteByte(0x78); result.WriteByte(0x9C);            // zlib header
            using (var deflate = new DeflateStream(result, CompressionMode.Compress, true)) deflate.Write(content, 0, content.Length);
            uint s1 = 1, s2 = 0;
            // Adler-32: s1 sums the bytes starting from 1, s2 sums the running s1, both modulo
            // 65521.
            foreach (byte b in content) { s1 = (s1 + b) % 65521; s2 = (s2 + s1) % 65521; }
            var adler = new byte[4];
            Put32(adler, 0, (s2 << 16) | s1);
            result.Write(adler, 0, 4);
            return result.ToArray();
        }
        private byte[] Copy(string table) { var r = new byte[_tables[table][1]]; Buffer.BlockCopy(_data, _tables[table][0], r, 0, r.Length); return r; }
        private string Tag(int at) { return Encoding.ASCII.GetString(_data, at, 4); }
        /// <summary>
        /// All font values are big-endian.
        /// </summary>
        private int U16(int at) { return (_data[at] << 8) | _data[at + 1]; }
        private int S16(int at) { return (short)U16(at); }
        /// <summary>
        /// The shift happens in int and may go negative, but the cast to uint keeps the bit
        /// pattern.
        /// </summary>
        private uint U32(int at) { return (uint)((U16(at) << 16) | U16(at + 2)); }
        private static void Put16(byte[] to, int at, int value) { to[at] = (byte)(value >> 8); to[at + 1] = (byte)value; }
        private static void Put32(byte[] to, int at, uint value) { Put16(to, at, (int)(value >> 16)); Put16(to, at + 2, (int)(value & 0xFFFF)); }
    }
}
