/*
 * Keeps one trial record per module, turns it into line-based key=value text and back, and stores
 * that text twice: as a UTF-8 file in the licence folder and as a Base64 string value under a
 * per-user registry key. Load reads both copies, swallowing any failure, and keeps the one with
 * the larger Saved stamp. Save sets that stamp before serialising, so the stamp travels in both
 * copies. Phase, HardEnd and DaysLeft work out the trial status from Exp and Ext against a
 * caller-supplied Unix-seconds time. CanonicalFields supplies the same keys that
 * TrialProtocol.Canonical reads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;

namespace TORDARIX.Trial
{
    // The trial record the app keeps per module.
    // Persistence: a file in the licence folder plus a registry copy; on load the
    // more recently saved of the two is used.
    internal class TrialState
    {
        public int Module;
        public long Start, Exp, Ext;            // UTC seconds; Ext = 0 until extended
        public int No = 1;
        public bool EmailKnown = false;
        public bool ExtensionAvailable = true;
        public bool Denied = false;
        /// <summary>
        /// Serialize reads indexes 0 to 2 and Parse always rebuilds this as three entries.
        /// </summary>
        public string[] P = { "", "", "" };
        public string Sig = "";
        public long LastSeen = 0;
        public long LastSync = 0;
        public long LastPrompt = 0;
        public string PendingEmail = "";
        public bool PendingNews = false;
        public long Saved = 0;                  // wall time of last save, for merge

        private const string RegPath = @"Software\TORDARIX Software Solutions\Trial";

        // True when no signature is held.
        public bool Provisional { get { return Sig.Length == 0; } }

        /// <summary>
        /// Denied overrides everything. Once extended, Ext is the only end and no grace applies.
        /// Otherwise, for example with Exp=1,000,000 and now=1,100,000, now is past Exp but below
        /// 1,259,200, so the result is Grace.
        /// </summary>
        public TrialPhase Phase(long now)
        {
            if (Denied) return TrialPhase.Expired;
            if (Ext > 0)
            {
                if (now >= Ext) return TrialPhase.Expired;
                return TrialPhase.Running;
            }
            if (now < Exp) return TrialPhase.Running;
            if (now < Exp + TrialProtocol.GraceDays * 86400L) return TrialPhase.Grace;
            return TrialPhase.Expired;
        }

        /// <summary>
        /// This is the moment at which Phase turns Expired, ignoring Denied.
        /// </summary>
        public long HardEnd { get { return Ext > 0 ? Ext : Exp + TrialProtocol.GraceDays * 86400L; } }

        // Days remaining, rounded up; 0 once expired.
        public int DaysLeft(long now)
        {
            // The count runs to Exp rather than to the grace end, so during Grace this returns 0.
            long end = Ext > 0 ? Ext : Exp;
            long left = end - now;
            // A partial day counts as a whole one: a remainder of 90,000 seconds gives
            // 176,399/86,400, which is 2.
            return left <= 0 ? 0 : (int)((left + 86399) / 86400);
        }

        public Dictionary<string, string> CanonicalFields()
        {
            return new Dictionary<string, string>
            {
                { "st", "ok" },
                { "m", Module.ToString() },
                { "p1", P[0] }, { "p2", P[1] }, { "p3", P[2] },
                { "no", No.ToString() },
                { "start", Start.ToString() },
                { "exp", Exp.ToString() },
                { "ext", Ext.ToString() },
                { "em", EmailKnown ? "1" : "0" }
            };
        }

        // ---- serialisation -----------------------------------------------------
        public string Serialize()
        {
            // AppendLine ends each line with Environment.NewLine; Parse splits on '\n' and strips
            // any '\r'.
            StringBuilder b = new StringBuilder();
            b.AppendLine("module=" + Module);
            b.AppendLine("start=" + Start);
            b.AppendLine("exp=" + Exp);
            b.AppendLine("ext=" + Ext);
            b.AppendLine("no=" + No);
            b.AppendLine("em=" + (EmailKnown ? 1 : 0));
            b.AppendLine("ea=" + (ExtensionAvailable ? 1 : 0));
            b.AppendLine("p1=" + P[0]);
            b.AppendLine("p2=" + P[1]);
            b.AppendLine("p3=" + P[2]);
            b.AppendLine("sig=" + Sig);
            b.AppendLine("denied=" + (Denied ? 1 : 0));
            b.AppendLine("seen=" + LastSeen);
            b.AppendLine("sync=" + LastSync);
            b.AppendLine("prompt=" + LastPrompt);
            b.AppendLine("pmail=" + PendingEmail);
            b.AppendLine("pnews=" + (PendingNews ? 1 : 0));
            b.AppendLine("saved=" + Saved);
            return b.ToString();
        }

        /// <summary>
        /// Returns null for empty text or when start or exp is missing. Other absent keys become 0
        /// or "", and a repeated key keeps its last value.
        /// </summary>
        public static TrialState Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string line in text.Split('\n'))
            {
                int i = line.IndexOf('=');
                // Skips lines with no '=' or whose '=' comes first. A value keeps any later '='
                // characters.
                if (i <= 0) continue;
                // Keys are trimmed of whitespace but values only of CR and LF, so spaces inside p1
                // to p3 or sig are kept.
                d[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim('\r', '\n');
            }
            if (!d.ContainsKey("start") || !d.ContainsKey("exp")) return null;
            TrialState t = new TrialState();
            t.Module = (int)ReadLong(d, "module");
            t.Start = ReadLong(d, "start");
            t.Exp = ReadLong(d, "exp");
            t.Ext = ReadLong(d, "ext");
            t.No = (int)ReadLong(d, "no");
            t.EmailKnown = ReadLong(d, "em") == 1;
            // A record without an "ea" line reads as available, matching the field default.
            t.ExtensionAvailable = !d.ContainsKey("ea") || ReadLong(d, "ea") == 1;
            t.P = new[] { ReadString(d, "p1"), ReadString(d, "p2"), ReadString(d, "p3") };
            t.Sig = ReadString(d, "sig");
            t.Denied = ReadLong(d, "denied") == 1;
            t.LastSeen = ReadLong(d, "seen");
            t.LastSync = ReadLong(d, "sync");
            t.LastPrompt = ReadLong(d, "prompt");
            t.PendingEmail = ReadString(d, "pmail");
            t.PendingNews = ReadLong(d, "pnews") == 1;
            t.Saved = ReadLong(d, "saved");
            return t;
        }

        /// <summary>
        /// A missing or non-numeric value reads as 0.
        /// </summary>
        private static long ReadLong(Dictionary<string, string> d, string k) { string v; long n; return d.TryGetValue(k, out v) && long.TryParse(v, out n) ? n : 0; }
        private static string ReadString(Dictionary<string, string> d, string k) { string v; return d.TryGetValue(k, out v) ? v : ""; }

        // ---- file + registry ---------------------------------------------------
        public static string FilePath(string licenceDir, int module)
        {
            return System.IO.Path.Combine(licenceDir, "Trial_" + module + ".dat");
        }

        public static TrialState Load(string licenceDir, int module)
        {
            TrialState fromFile = null, fromReg = null;
            try
            {
                string f = FilePath(licenceDir, module);
                if (System.IO.File.Exists(f)) fromFile = Parse(System.IO.File.ReadAllText(f, Encoding.UTF8));
            }
            catch { }
            try
            {
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(RegPath))
                {
                    object raw = (k == null ? null : k.GetValue("m" + module));
                    // The registry value holds the same UTF-8 text in Base64; malformed Base64
                    // throws, and the catch leaves fromReg null.
                    if (raw != null) fromReg = Parse(Encoding.UTF8.GetString(Convert.FromBase64String(raw.ToString())));
                }
            }
            catch { }
            // The newer Saved stamp wins. On a tie, the file copy is used.
            TrialState s = fromFile == null ? fromReg : (fromReg == null ? fromFile : (fromReg.Saved > fromFile.Saved ? fromReg : fromFile));
            // Forces the requested module number over whatever the stored text said.
            if (s != null) s.Module = module;
            return s;
        }

        public void Save(string licenceDir)
        {
            // The stamp is set before Serialize so that both stores carry the value Load compares.
            Saved = TrialProtocol.ToUnix(DateTime.UtcNow);
            string text = Serialize();
            // Each write has its own catch, so one store can still be updated when the other
            // fails.
            try { System.IO.File.WriteAllText(FilePath(licenceDir, Module), text, Encoding.UTF8); }
            catch { }
            try
            {
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(RegPath))
                    k.SetValue("m" + Module, Convert.ToBase64String(Encoding.UTF8.GetBytes(text)), RegistryValueKind.String);
            }
            catch { }
        }
    }
}
