using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace GalraNo
{
    /// <summary>
    /// On-the-fly translation of the UI. "English" (or an unknown language) is a no-op; other
    /// languages look the English string up in an embedded string table keyed to that string,
    /// so untranslated text just stays English.
    /// </summary>
    internal static class Lang
    {
        /// <summary>
        /// Guards Tables; the lock in Table keeps two threads from loading or adding the same
        /// language's table at once.
        /// </summary>
        private static readonly object Sync = new object();
        private static readonly Dictionary<string, Dictionary<string, string>> Tables
            = new Dictionary<string, Dictionary<string, string>>();

        public static bool IsTranslated(string language)
        {
            return Code(language) != null;
        }

        /// <summary>Translate one string; unknown text and "English" pass through unchanged.</summary>
        public static string Tr(string language, string english)
        {
            string code = Code(language);
            string translated;
            // The table for a language loads on its first lookup. A null string comes back as
            // null.
            return (code != null && english != null && Table(code).TryGetValue(english, out translated))
                ? translated : english;
        }

        /// <summary>
        /// Translate <paramref name="root"/> and everything below it: the Text of forms, labels,
        /// buttons, group boxes and text boxes, and the items of an attached ContextMenuStrip.
        /// </summary>
        public static void Apply(Control root, string language)
        {
            if (root == null || !IsTranslated(language))
            {
                return;
            }
            // Only these control types get their Text translated; any other control keeps its text
            // as it is.
            if (root is Form || root is Label || root is ButtonBase || root is GroupBox || root is TextBox)
            {
                root.Text = Tr(language, root.Text);
            }
            // Only the top-level items of the menu are visited; items in nested drop-downs keep
            // their text.
            if (root.ContextMenuStrip != null)
            {
                foreach (ToolStripItem item in root.ContextMenuStrip.Items)
                {
                    item.Text = Tr(language, item.Text);
                }
            }
            foreach (Control child in root.Controls)
            {
                Apply(child, language);
            }
        }

        private static string Code(string language)
        {
            switch (language)
            {
                case "French": return "fr";
                case "Italian": return "it";
                case "Chinese": return "zh-Hans";
                case "Japanese": return "ja";
                // Matching is exact and case-sensitive, so "english" or "french" also return null
                // and leave text untouched.
                default: return null; // "English" or an unknown language — stay English
            }
        }

        /// <summary>One language code → its loaded english→translated table (embedded .tsv).
        /// Cached for the session.</summary>
        private static Dictionary<string, string> Table(string code)
        {
            lock (Sync)
            {
                Dictionary<string, string> table;
                if (Tables.TryGetValue(code, out table))
                {
                    return table;
                }
                // Ordinal keys: the UI text must match the table entry exactly, case and
                // whitespace included.
                table = new Dictionary<string, string>(System.StringComparer.Ordinal);
                using (Stream stream = Assembly.GetExecutingAssembly()
                           .GetManifestResourceStream("GalraNo.Languages." + code + ".tsv"))
                {
                    // A missing resource leaves the table empty. Every string then passes through
                    // unchanged.
                    if (stream != null)
                    {
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                string[] pair = line.Split('\t');
                                // Lines without exactly one tab are skipped, so a literal tab in
                                // either column must be written as \t. A repeated key keeps its
                                // last value.
                                if (pair.Length == 2)
                                {
                                    table[Unescape(pair[0])] = Unescape(pair[1]);
                                }
                            }
                        }
                    }
                }
                // Empty tables are cached too, so a missing resource is never looked up again.
                Tables[code] = table;
                return table;
            }
        }

        /// <summary>Undo the escaping: \t \r \n become control characters, any other escaped character stands for itself.</summary>
        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0)
            {
                return text;
            }
            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                // A backslash as the last character has nothing to escape and is kept literally.
                if (text[i] != '\\' || i + 1 == text.Length)
                {
                    sb.Append(text[i]);
                    continue;
                }
                char c = text[++i];
                // Example: "a\tb" becomes "a", TAB, "b"; "\\" becomes a single backslash; "\x"
                // becomes "x".
                sb.Append(c == 't' ? '\t' : (c == 'r' ? '\r' : (c == 'n' ? '\n' : c)));
            }
            return sb.ToString();
        }
    }
}
