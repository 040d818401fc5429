/*
 * Records usage events as one-line JSON records in a local queue file and uploads them in batches
 * from a background thread. Init sets the module, product, queue directory and server address,
 * then calls Kick. Track and TrackOnce append an event when consent is given or the event is
 * classA, then call Kick, which starts SendWorker unless a send is running or a backoff delay is
 * pending. SendWorker drops events older than 30 days, posts up to 20 at a time through
 * TrialClient.Send, and removes the sent lines after a successful reply. The install id, consent
 * flag, campaign code and once-markers live under one registry key, with consent and campaign
 * falling back to HKLM, and the gate lock serialises every rewrite of the queue file.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using TORDARIX.Trial;

namespace ElnoNo.Lic
{
    /// <summary>
    /// TORDARIX-Telemetrie (UsageStats + Campaign).
    /// Wahlfrei & anonym: Events landen bei KONSENS lokal in einer Queue,
    /// ein Hintergrund-Thread schickt sie BATCHWEISE an trialstate.ashx (a=event).
    /// </summary>
    public static class FX64Telemetry
    {
        public const int Schema = 1;
        const string KeyPath = @"Software\TORDARIX Software Solutions\Telemetry";
        /// <summary>
        /// MaxQueued caps the line count on each Track, MaxQueueBytes caps the file size inside
        /// WriteLines, BatchSize limits one upload, and MaxAgeDays sets the cutoff for dropping
        /// stale events before each batch.
        /// </summary>
        const int MaxQueued = 200, BatchSize = 20, MaxAgeDays = 30, MaxQueueBytes = 262144; // 256 KB

        /// <summary>
        /// Guards all static fields and every read-modify-write of events.queue, so Track on the
        /// caller's thread and SendWorker never interleave their file rewrites.
        /// </summary>
        static readonly object gate = new object();
        static int module = 0;                 // ModuleID — für `TrialClient.Send` (m=) gesetzt
        static string product = "", version = "", url = "", dir = "";
        static string cachedId = null;
        /// <summary>
        /// Set by SendWorker after a failed send; Kick does nothing until UtcNow has passed it.
        /// </summary>
        static DateTime nextTry = DateTime.MinValue;
        static bool sending = false;           // Worker-Thread läuft
        /// <summary>
        /// Only changed inside SendWorker, and the sending flag keeps that to one thread at a time;
        /// it survives between worker runs and resets to 0 on the first success.
        /// </summary>
        static int failures;                   // aufeinanderfolgende Sendefehler (Backoff)

        /// <summary>Einmal beim Start — Modul, Produkt, Pfade und Server-URL setzen.</summary>
        public static void Init(int moduleId, int versionId, string productName, string productVersion, string systemFolder)
        {
            // Any exception is swallowed, so a broken config or registry leaves telemetry
            // unconfigured instead of failing startup.
            try
            {
                lock (gate)
                {
                    module = moduleId;
                    product = String.IsNullOrEmpty(productName) ? TORDARIX_Utility.ModuleID_to_DisplayName(moduleId) : productName;
                    version = productVersion ?? "";
                    // Until this runs, dir is empty, so Track drops events and Kick never starts a
                    // worker.
                    dir = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "TORDARIX Software Solutions", "Telemetry");
                    TORDARIX_Utility u = new TORDARIX_Utility { ModuleID = moduleId, VersionID = versionId, SystemFolder = systemFolder };
                    // Built-in default, replaced by the Trial/ServerUrl entry from the config file
                    // when that entry is non-empty.
                    url = "https://keygen.vendor.example/trialstate.ashx";
                    string cfg = TORDARIX_Utility.getConfigKey("Trial", "ServerUrl", u.CfgPath);
                    if (!String.IsNullOrEmpty(cfg)) url = cfg;
                }
                // Flushes events left in the queue from an earlier session as soon as the address
                // is known.
                Kick();
            }
            catch { /* Telemetrie darf nie den Start stoeren */ }
        }

        /// <summary>Stabile anonyme Geraete-ID (32 hex). Registry→Datei→neu.
        /// Einmal gelesen, bleibt sie fuer die Sitzung fest.</summary>
        public static string InstallId {
            get {
                try {
                    lock (gate) {
                        // The first read wins for the whole session; only ResetInstallId clears
                        // it.
                        if (cachedId != null) return cachedId;  // einmal lesen, dann fest behalten
                        string fromReg = ReadReg("InstallId");
                        string fromFile = null;
                        string fp = DirFile("install.id");
                        try { if (File.Exists(fp)) fromFile = File.ReadAllText(fp).Trim(); } catch { }
                        // The registry copy takes precedence over the file, and if neither holds
                        // 32 hex digits a new Guid is made. Example: registry empty, file valid,
                        // so the file's id is used and then written back to the registry.
                        string id = IsGuid(fromReg) ? fromReg :
                                     IsGuid(fromFile) ? fromFile : Guid.NewGuid().ToString("N");
                        // Each store that differs from the chosen id is rewritten, so a lost copy
                        // in one place is repaired from the other.
                        if (fromReg != id) WriteReg("InstallId", id);
                        if (fromFile != id) {
                            try { Directory.CreateDirectory(Path.GetDirectoryName(fp)); File.WriteAllText(fp, id); } catch { }
                        }
                        cachedId = id;
                        return id;
                    }
                } catch { return ""; }
            }
        }

        /// <summary>Reset auf Werkszustand.
        /// Löscht install.id (HKCU + LocalAppData) und die Event-Warteschlange.</summary>
        public static void ResetInstallId()
        {
            try {
                lock (gate) {
                    // With the cache, the registry value and the file gone, the next InstallId
                    // read generates a fresh id.
                    cachedId = null;     // `InstallId`-Cache bricht — Neuerzeugung in dieser Session
                    try {
                        using (RegistryKey k = Registry.CurrentUser.OpenSubKey(KeyPath, true))
                            if (k != null) k.DeleteValue("InstallId", false);
                    } catch { }
                    try { File.Delete(DirFile("install.id")); } catch { }
                    // Pending events are discarded too, because they carry the old id.
                    try { File.Delete(DirFile("events.queue")); } catch { }
                }
            } catch { }
        }

        /// <summary>Kampagnen-Code (aus HKCU/HKLM\Software\TORDARIX Software Solutions\Telemetry);
        /// sonst "none". Auch fuer Tracking-URLs nutzbar.</summary>
        public static string Campaign {
            get {
                try {
                    string c = ReadReg("Campaign");
                    if (String.IsNullOrEmpty(c)) c = ReadRegMachine("Campaign");
                    // HKCU wins; HKLM is read only when the user value is missing or empty.
                    return CleanCode(c);
                } catch { return "none"; }
            }
        }

        /// <summary>[a-z0-9_-], max. 40 Zeichen; sonst "none".</summary>
        internal static string CleanCode(string c)
        {
            if (String.IsNullOrEmpty(c)) return "none";
            // Example: " Promo-A " becomes "promo-a"; "promo a" gives "none" because of the space.
            // Cutting to 40 happens before the character check, so characters past position 40 are
            // never tested.
            c = c.Trim().ToLowerInvariant();
            if (c.Length > 40) c = c.Substring(0, 40);
            foreach (char ch in c)
                if (!(ch >= 'a' && ch <= 'z') && !(ch >= '0' && ch <= '9') && ch != '_' && ch != '-') return "none";
            return c.Length > 0 ? c : "none";
        }

        /// <summary>URL mit ?c=&src= versehen.</summary>
        public static string TagUrl(string address)
        {
            try {
                string c = Campaign;
                // Appends with "&" when the address already has a query; the campaign is limited
                // to [a-z0-9_-] or "none", so it needs no escaping.
                string sep = address.IndexOf('?') >= 0 ? "&" : "?";
                return address + sep + "c=" + c + "&src=app";
            } catch { return address; }
        }

        // ---------------- Consent ----------------

        /// <summary>HKCU hat VORRANG; nur wenn dort nichts steht, gilt HKLM.</summary>
        public static bool Consent {
            get {
                try {
                    string u = ReadReg("UsageStats");
                    if (String.IsNullOrEmpty(u)) u = ReadRegMachine("UsageStats");
                    // Only the exact string "1" counts. A user value of "0" is non-empty, so it
                    // overrides an HKLM value of "1".
                    return u == "1";
                } catch { return false; }
            }
            set {
                // Stored as a DWORD in HKCU only; the HKLM value is never changed here.
                try { WriteReg("UsageStats", value ? "1" : "0", true); } catch { }
                if (!value) {
                    // Revoking consent deletes events not yet sent.
                    try { lock (gate) { File.Delete(DirFile("events.queue")); } } catch { }
                }
            }
        }

        /// <summary>Wurde schon gefragt (egal welche Antwort)? — weder im
        /// Benutzer- noch im Maschinen-Zweig vorhanden = noch nie gefragt.</summary>
        public static bool ConsentAsked {
            get {
                try {
                    return !String.IsNullOrEmpty(ReadReg("UsageStats")) ||
                           !String.IsNullOrEmpty(ReadRegMachine("UsageStats"));
                } catch { return true; }
            }
        }

        // ---------------- Erfassung ----------------

        /// <summary>Queue + versuchen zu senden. classA = Pflicht — ohne Konsens-Pruefung.</summary>
        public static void Track(string name, IDictionary<string, string> props = null, bool classA = false)
        {
            try {
                // classA events skip the consent check entirely.
                if (!classA && !Consent) return;
                string id = InstallId;
                // Drops the event when the install id could not be obtained or Init has not set
                // the directory.
                if (id.Length == 0 || String.IsNullOrEmpty(dir)) return;
                string ev = BuildEvent(name, id, props);
                lock (gate) {
                    Directory.CreateDirectory(dir);
                    string q = DirFile("events.queue");
                    List<string> lines = ReadLines(q);
                    lines.Add(ev);
                    while (lines.Count > MaxQueued) lines.RemoveAt(0);   // FIFO-Kappung
                    WriteLines(q, lines);
                }
                Kick();
            }
            catch { /* darf nie eine Feature-Aktion trüben */ }
        }

        /// <summary>Lokale Einmal-Marke (HKCU\...\Telemetry\Once_<name>):
        /// genau EIN Event ueber die gesamte Lebensdauer — z. B. first_run.</summary>
        public static void TrackOnce(string name, IDictionary<string, string> props = null, bool classA = false)
        {
            try {
                if (!classA && !Consent) return;                            // Marke erst mit Konsens
                if (ReadReg("Once_" + name) == "1") return;
                // The marker is written before sending, so a failure inside Track still leaves the
                // marker set and the event is never retried. ResetInstallId does not clear these
                // markers.
                WriteReg("Once_" + name, "1");                              // erst markieren,
                Track(name, props, classA);                                 // dann senden
            }
            catch { }
        }

        /// <summary>
        /// Builds one JSON object on a single line. eventId makes every line unique, which
        /// SendWorker relies on when it removes sent lines by value.
        /// </summary>
        internal static string BuildEvent(string name, string installId, IDictionary<string, string> props)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{\"schema\":").Append(Schema);
            sb.Append(",\"eventId\":\"").Append(Guid.NewGuid().ToString("N")).Append('"');
            sb.Append(",\"installId\":\"").Append(installId).Append('"');
            sb.Append(",\"event\":").Append(Q(name));
            // The UTC timestamp is always 20 characters long; TsOf cuts exactly these out, and
            // SendWorker compares them as strings.
            sb.Append(",\"ts\":\"").Append(DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")).Append('"');
            sb.Append(",\"product\":").Append(Q(product));
            sb.Append(",\"module\":").Append(module);
            sb.Append(",\"version\":").Append(Q(version));
            sb.Append(",\"campaign\":").Append(Q(Campaign));
            sb.Append(",\"props\":{");
            if (props != null) {
                bool first = true;
                foreach (KeyValuePair<string, string> kv in props) {
                    if (!first) sb.Append(','); first = false;
                    string v = kv.Value ?? "";
                    // Values are cut to 80 characters; keys are not shortened.
                    if (v.Length > 80) v = v.Substring(0, 80);
                    sb.Append(Q(kv.Key)).Append(':').Append(Q(v));
                }
            }
            sb.Append("}}");
            return sb.ToString();
        }

        // JSON-String in Anfuehrungszeichen; Steuerzeichen werden zu Leerzeichen
        static string Q(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char ch in s ?? "") {
                if (ch == '"') sb.Append("\\\"");
                else if (ch == '\\') sb.Append("\\\\");
                else if (ch < ' ') sb.Append(' ');
                else sb.Append(ch);
            }
            return sb.Append('"').ToString();
        }

        // --------------- Senden (Hintergrund, batchweise, mit Backoff) ---------------

        static void Kick()
        {
            lock (gate) {
                // No worker starts while one is running, during backoff, before Init, or when no
                // queue file exists.
                if (sending || DateTime.UtcNow < nextTry || String.IsNullOrEmpty(url) || String.IsNullOrEmpty(dir)) return;
                if (!File.Exists(DirFile("events.queue"))) return;
                // The flag is set under the lock before the thread starts, so concurrent Kicks
                // start only one worker; SendWorker's finally block clears it.
                sending = true;
            }
            // A background thread, so a pending upload does not keep the process alive.
            new Thread(delegate() { SendWorker(); }) { IsBackground = true, Name = "TORDARIX Telemetry" }.Start();
        }

        static void SendWorker()
        {
            try {
                while (true) {
                    // Queue-Stand lokal lesen, bis zu BatchSize aelteste Events nehmen;
                    // > MaxAgeDays alte verwerfen.
                    List<string> batch;
                    string iid;
                    lock (gate) {
                        List<string> lines = ReadLines(DirFile("events.queue"));
                        // The cutoff uses the same format as BuildEvent, so comparing the strings
                        // matches comparing the times. A line without a ts field yields "", which
                        // sorts below the cutoff and is dropped.
                        string limit = DateTime.UtcNow.AddDays(-MaxAgeDays).ToString("yyyy-MM-ddTHH:mm:ssZ");
                        lines.RemoveAll(delegate(string l) { return TsOf(l).CompareTo(limit) < 0; });
                        WriteLines(DirFile("events.queue"), lines);
                        // An empty queue ends the loop; WriteLines has already deleted the file.
                        if (lines.Count == 0) return;
                        // Lines are appended at the end, so the first entries are the oldest
                        // events.
                        batch = lines.GetRange(0, Math.Min(BatchSize, lines.Count));
                        iid = InstallId;
                    }
                    Dictionary<string, string> q = new Dictionary<string, string>();
                    q["a"] = "event";
                    q["m"] = module.ToString();
                    q["iid"] = iid;
                    q["n"] = batch.Count.ToString();
                    // The raw event lines are joined into one JSON array.
                    q["batch"] = "[" + String.Join(",", batch.ToArray()) + "]";

                    string full = null;
                    // A null result counts as failure; the queue is left untouched, and the reply
                    // text in full only chooses the delay.
                    if (TrialClient.Send(url, q, false, out full) == null) {
                        // Verbindung/Server tot → NICHT löschen, Backoff
                        failures++;
                        TimeSpan wait = (full != null && (full.IndexOf("unknown", StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                          full.IndexOf("action", StringComparison.OrdinalIgnoreCase) >= 0))
                                        ? TimeSpan.FromHours(24)                                  // altes Backend — ueberhaupt nicht hammern
                                        : TimeSpan.FromMinutes(Math.Min(360, 2 * Math.Pow(2, Math.Min(failures, 8))));
                        lock (gate) { nextTry = DateTime.UtcNow + wait; }
                        return;
                    }
                    failures = 0;
                    // Antwort bestätigt → gesendete Zeilen aus der Queue entfernen
                    lock (gate) {
                        // The file is re-read because Track may have added events during the
                        // upload; those stay queued.
                        List<string> lines = ReadLines(DirFile("events.queue"));
                        // Removes one matching line per sent event; a line already cut by the size
                        // or count cap is simply not found.
                        foreach (string b in batch) lines.Remove(b);
                        WriteLines(DirFile("events.queue"), lines);
                    }
                }
            }
            catch { /* Worker-Fehler vorsichtig schlucken */ }
            finally { lock (gate) { sending = false; } }
        }

        static string TsOf(string line)   // `ts` aus EINEM Event ziehen (kein JSON-Parser-Overkill)
        {
            int p = line.IndexOf("\"ts\":\"");
            // Skips the 6 characters of "ts":" and takes the 20-character timestamp; a line too
            // short for that yields "".
            return (p >= 0 && line.Length >= p + 26) ? line.Substring(p + 6, 20) : "";
        }

        // ---------------- Dateien ----------------

        static List<string> ReadLines(string p)
        {
            List<string> l = new List<string>();
            // Blank lines are skipped, and a missing or unreadable file gives an empty list.
            try { if (File.Exists(p)) foreach (string s in File.ReadAllLines(p, Encoding.UTF8)) if (s.Length > 0) l.Add(s); }
            catch { }
            return l;
        }

        static void WriteLines(string p, List<string> lines)
        {
            try {
                // An empty queue deletes the file, which later makes Kick return early.
                if (lines.Count == 0) { File.Delete(p); return; }
                string content = String.Join("\r\n", lines.ToArray()) + "\r\n";
                // Soft-Cap (256 KB) → älteste verwerfen
                while (Encoding.UTF8.GetByteCount(content) > MaxQueueBytes && lines.Count > 1) {
                    lines.RemoveAt(0);
                    content = String.Join("\r\n", lines.ToArray()) + "\r\n";
                }
                // Written as UTF-8 without a byte-order mark.
                File.WriteAllText(p, content, new UTF8Encoding(false));
            } catch { }
        }

        /// <summary>
        /// Before Init the directory is empty, so paths fall back to the temp folder.
        /// </summary>
        static string DirFile(string name) { return Path.Combine(dir.Length == 0 ? Path.GetTempPath() : dir, name); }

        /// <summary>
        /// Accepts exactly 32 hex digits without dashes, the shape produced by Guid's "N" format.
        /// </summary>
        static bool IsGuid(string s) { return !String.IsNullOrEmpty(s) && s.Length == 32 && s.ToLowerInvariant().All(Uri.IsHexDigit); }

        // ---------------- Registry ----------------

        static string ReadReg(string name)
        {
            // A missing key or value yields "", which callers treat as "not set".
            try { using (RegistryKey k = Registry.CurrentUser.OpenSubKey(KeyPath)) { object v = (k == null) ? null : k.GetValue(name); return v == null ? "" : v.ToString(); } }
            catch { return ""; }
        }

        static string ReadRegMachine(string name)
        {
            try { using (RegistryKey k = Registry.LocalMachine.OpenSubKey(KeyPath)) { object v = (k == null) ? null : k.GetValue(name); return v == null ? "" : v.ToString(); } }
            catch { return ""; }
        }

        static void WriteReg(string name, string value, bool dword = false)
        {
            // In DWORD mode the value must parse as an integer; otherwise the exception is
            // swallowed and nothing is written.
            try { using (RegistryKey k = Registry.CurrentUser.CreateSubKey(KeyPath)) { if (dword) k.SetValue(name, int.Parse(value), RegistryValueKind.DWord); else k.SetValue(name, value); } }
            catch { }
        }

        // ---------------- Seriennummer SHA-256 (Hash-only!) ----------------

        /// <summary>64-hex-SHA-256 der Seriennummer (Trim+Upper, UTF-8, SHA-256-hex).</summary>
        public static string HashSerial(string serial)
        {
            using (SHA256 sha = SHA256.Create()) {
                // Trimming and upper-casing first make " abc " and "ABC" hash the same; null is
                // treated as an empty string. The result is 64 lowercase hex digits.
                byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes((serial ?? "").Trim().ToUpperInvariant()));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in h) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
