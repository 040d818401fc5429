using System;
using System.Collections.Generic;
using System.Text;

namespace TORDARIX.Trial
{
    // Protocol logic for the trial system, with no UI and no IO: the query string codec,
    // canonicalisation and time conversion helpers.
    public static class TrialProtocol
    {
        public const string Version = "FX64TRIAL1";
        public const int BaseDays = 14;
        public const int ExtensionDays = 14;
        public const int GraceDays = 3;
        public const int MaxStarts = 2;

        public const string ActRegister = "register";
        public const string ActExtend = "extend";
        public const string ActMessage = "message";

        // Canonical string over the signed fields. The field order and the raw values are
        // fixed: the version first, then each field after a '|', missing ones as empty.
        public static string Canonical(IDictionary<string, string> r)
        {
            // This key order and the Version prefix define the signed text, so reordering,
            // renaming or adding a key makes every existing signature fail to match.
            string[] keys = { "st", "m", "p1", "p2", "p3", "no", "start", "exp", "ext", "em" };
            StringBuilder b = new StringBuilder(Version);
            foreach (string k in keys)
            {
                // An absent key leaves v null, which is appended as an empty field, so the field
                // count never changes.
                string v; r.TryGetValue(k, out v);
                b.Append('|').Append(v ?? "");
            }
            return b.ToString();
        }

        // ---- query string codec ------------------------------------------------
        public static string Encode(IDictionary<string, string> values)
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in values)
            {
                if (b.Length > 0) b.Append('&');
                // A null value is written as empty. EscapeDataString escapes a space as %20, never
                // '+'.
                b.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value ?? ""));
            }
            return b.ToString();
        }

        public static Dictionary<string, string> Decode(string body)
        {
            Dictionary<string, string> d = new Dictionary<string, string>(StringComparer.Ordinal);
            if (string.IsNullOrEmpty(body)) return d;
            foreach (string pair in body.Split('&'))
            {
                // Empty segments from "&&" or a trailing '&' are skipped. A segment with no '='
                // becomes a key with an empty value.
                if (pair.Length == 0) continue;
                int i = pair.IndexOf('=');
                string k = i < 0 ? pair : pair.Substring(0, i);
                string v = i < 0 ? "" : pair.Substring(i + 1);
                // '+' is turned into a space before unescaping, so a literal plus must arrive as
                // %2B. A repeated key keeps its last value.
                d[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
            }
            return d;
        }

        // Unix seconds (UTC) ↔ DateTime.
        public static long ToUnix(DateTime utc) { return (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }
        public static DateTime FromUnix(long seconds) { return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds); }
        /// <summary>
        /// Null or unparseable text gives 0, the same as a real zero.
        /// </summary>
        public static long ParseLong(string s) { long v; return long.TryParse(s ?? "", out v) ? v : 0L; }
    }
}
