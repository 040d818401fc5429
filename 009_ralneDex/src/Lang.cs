using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
// Runtime translation lookup. The English string is the key — `Lang.Tr` maps it
// to the active language's string from that language's embedded .tsv resource, and returns
// the English itself for English or for a phrase without a translation, so untranslated
// text still displays rather than vanishing.
//
// The chosen language is read from TORDARIX_Utility.Language, and `Code` maps that name
// ("Deutsch", "English", …) to a language code. Lang keeps the code it last loaded and
// loads the table again whenever the current code differs from it.

namespace ralneDex
{
    public static class Lang
    {
        /// <summary>The loaded translation table for the current language. Loaded on the first
        /// lookup after the language changes. It is never cleared between documents — the
        /// translations are UI text, the same whatever the model being open.</summary>
        private static Dictionary<string, string> _table;
        private static string _loaded;
        // Guards the table and the code it was loaded for, so a lookup from another thread
        // never sees the two out of step.
        private static readonly object Sync = new();

        /// <summary>
        /// The language code for TORDARIX_Utility.Language; English for any other value.
        /// </summary>
        public static string Code => TORDARIX_Utility.Language switch
        {
            "Deutsch" => "de",
            "French" => "fr",
            "Italian" => "it",
            "Chinese" => "zh-Hans",
            "Japanese" => "ja",
            _ => "en",
        };

        /// <summary>
        /// A null key returns null. The lookup is ordinal and exact, so any difference in case or
        /// whitespace falls back to the English.
        /// </summary>
        public static string Tr(string english) =>
            english == null || !Table.TryGetValue(english, out var translated) ? english : translated;

        /// <summary>A format phrase with arguments — translated as the whole phrase rather than
        /// pieces, since word order differs between languages.</summary>
        public static string Trf(FormattableString english) => string.Format(Tr(english.Format), english.GetArguments());

        private static Dictionary<string, string> Table
        {
            get
            {
                // Code is read before the lock, and a language change is picked up on the next
                // lookup after it.
                var code = Code;
                lock (Sync)
                {
                    // _loaded starts null, so the first lookup always loads a table.
                    if (_loaded != code)
                    {
                        _table = Load(code);
                        _loaded = code;
                    }
                    return _table;
                }
            }
        }

        /// <summary>Parses the tab-separated table, one "English<TAB>translation" per line, with
        /// `#` as a comment and `\t` `\n` `\r` `\\` as escapes so a translation can hold a tab or
        /// a newline without breaking the one-pair-per-line shape.</summary>
        private static Dictionary<string, string> Load(string code)
        {
            var table = new Dictionary<string, string>(StringComparer.Ordinal);
            // The table must be embedded under exactly this resource name.
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream($"iLLumina.Languages.{code}.tsv");
            if (stream == null)
            {
                return table; // no file for this language — every string then comes back as its English key
            }
            using var reader = new StreamReader(stream, Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var parts = line.Split('\t');
                // Only lines with exactly one tab count. "Text<TAB>" maps to an empty translation,
                // and Tr then returns "". For a repeated English key, the later line wins.
                if (parts.Length == 2 && !line.StartsWith("#"))
                {
                    table[Unescape(parts[0])] = Unescape(parts[1]);
                }
            }
            return table;
        }

        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0)
            {
                return text; // the common case — no escapes to undo
            }
            var sb = new StringBuilder(text.Length);
            for (var i = 0; i < text.Length; i++)
            {
                // A lone backslash at the end of the text is kept as it is.
                if (text[i] != '\\' || i + 1 == text.Length)
                {
                    sb.Append(text[i]);
                    continue;
                }
                var c = text[++i];
                sb.Append(c switch
                {
                    't' => '\t',
                    'n' => '\n',
                    'r' => '\r',
                    _ => c, // `\\` -> `\`, and any other pair passes the character through
                });
            }
            return sb.ToString();
        }
    }

    public static class LanguageSetting
    {
        /// <summary>
        /// Stored per user in the roaming application data folder.
        /// </summary>
        static string FilePath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TORDARIX Software Solutions",
                         "TORDARIX LambdaSpect", "language.txt");

        /// <summary>The language the user picked, or "" if none is stored or the stored value
        /// is not one of the known languages.</summary>
        public static string Chosen
        {
            get
            {
                try
                {
                    if (!File.Exists(FilePath))
                    {
                        return "";
                    }
                    var stored = File.ReadAllText(FilePath, Encoding.UTF8).Trim();
                    // Compared against Values, not the display Names, and only after trimming, so
                    // a stored "Français" reads back as "".
                    return Array.IndexOf(Values, stored) >= 0 ? stored : "";
                }
                catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                {
                    return "";
                }
            }
            set
            {
                // Unlike the getter, write failures are not caught here and reach the caller.
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, value, Encoding.UTF8);
            }
        }

        /// <summary>The language names as TORDARIX_Utility.Language holds them.</summary>
        public static readonly string[] Values = ["Deutsch", "English", "French", "Italian", "Chinese", "Japanese"];
        /// <summary>The same choices as they are offered to the user.</summary>
        public static readonly string[] Names = ["Deutsch", "English", "Français", "Italiano", "中文（简体）", "日本語"];
    }
}
