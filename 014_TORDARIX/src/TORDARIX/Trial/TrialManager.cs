/*
 * Coordinates the local trial state, the trial server and the licence file for one module. For
 * returns a shared instance per module ID, and Init reads paths, language and server URL. Startup
 * then either reports an existing registration or loads, checks and updates the trial state,
 * writes its deadline into the licence file and, when needed, starts SyncWorker on a background
 * thread. Each server reply passes through Adopt, which merges a signed ok answer or a denial into
 * the saved state and refreshes the licence deadline. Changes to the state file happen under the
 * gate lock. SyncWorker and SendMessage make their network call outside it, while RequestExtension
 * holds it during the call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using ElnoNo.Lic;

namespace TORDARIX.Trial
{
    /// <summary>
    /// Verdrahtung zwischen Lizenzcode, Trial-Server und Lizenzdatei. Eine Instanz pro Modul-ID.
    /// </summary>
    internal sealed class TrialManager
    {
        internal int Module;
        internal int Version;
        /// <summary>
        /// Returns one manager per module ID and creates it on the first request. Locking the
        /// dictionary makes concurrent first calls share a single instance. Only Module is set
        /// here, so Init or Startup must run before paths and URL are usable.
        /// </summary>
        internal static TrialManager For(int module)
        {
            lock (instances)
            {
                TrialManager manager;
                if (!instances.TryGetValue(module, out manager))
                {
                    manager = new TrialManager();
                    manager.Module = module;
                    instances[module] = manager;
                }
                return manager;
            }
        }

        internal void Log(string message)
        {
            try
            {
                // Before Init, LicDir is empty and nothing is logged.
                if (string.IsNullOrEmpty(LicDir)) return;
                string logPath = Path.Combine(LicDir, "Trial.log");
                // Once the log grows past about 200 KB it is deleted and started again, not
                // trimmed.
                if (File.Exists(logPath) && new FileInfo(logPath).Length > 200000) File.Delete(logPath);
                File.AppendAllText(logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + Module + "] " + message + Environment.NewLine);
            }
            catch { }
        }
        /// <summary>
        /// Serializes reads and writes of the state file and the licence file within this instance.
        /// </summary>
        private readonly object gate = new object();
        internal string UiLanguage = "English";
        internal string VersionName = "";
        internal string ProductVersion = "";
        internal string LicDir = "";
        internal string LicPath = "";
        internal string Language = "English";
        /// <summary>
        /// Default server address; Init replaces it when the config has a non-empty Trial/ServerUrl
        /// value.
        /// </summary>
        internal string Url = TrialClient.DefaultUrl;
        internal string ProductName = "";
        private static readonly Dictionary<int, TrialManager> instances = new Dictionary<int, TrialManager>();

        public void Init(int module, int version, string versionName, string productVersion, string systemFolder)
        {
            TORDARIX_Utility u = new TORDARIX_Utility();
            u.ModuleID = module;
            u.VersionID = version;
            u.SystemFolder = systemFolder;
            Module = module;
            Version = version;
            VersionName = versionName ?? "";
            ProductVersion = productVersion ?? "";
            ProductName = u.HostAppName;
            LicPath = u.LicencePath;
            LicDir = Path.GetDirectoryName(LicPath);

            // Language only chooses between built-in German and English texts. UiLanguage keeps
            // the raw setting for translation lookups and for the request.
            Language = (u.Language == "Deutsch") ? "Deutsch" : "English";
            UiLanguage = u.Language;
            string cfgUrl = TORDARIX_Utility.getConfigKey("Trial", "ServerUrl", u.CfgPath);
            if (!string.IsNullOrEmpty(cfgUrl)) Url = cfgUrl;
        }

        /// <summary>Aktueller Anzeige-Snapshot (TrialForm/Statuszeile).</summary>
        public TrialSnapshot Snapshot()
        {
            lock (gate)
            {
                TrialState s = TrialState.Load(LicDir, Module);
                if (s == null) return null;
                long now = TrialProtocol.ToUnix(DateTime.UtcNow);
                // A clock more than 600 seconds behind the last recorded time counts as set back
                // and reports Expired. Example: LastSeen 1,000,000 and now 999,300 give 999,300 <
                // 999,400.
                bool backwards = now < s.LastSeen - 600;
                // The visible end is the extension date if one was granted, otherwise the base
                // expiry. An extension is offered only when none is in use and the machine is not
                // denied.
                return new TrialSnapshot
                {
                    Phase = backwards ? TrialPhase.Expired : s.Phase(now),
                    DaysLeft = s.DaysLeft(now),
                    StartLocal = TrialProtocol.FromUnix(s.Start).ToLocalTime(),
                    EndLocal = TrialProtocol.FromUnix(s.Ext > 0 ? s.Ext : s.Exp).ToLocalTime(),
                    HardEndLocal = TrialProtocol.FromUnix(s.HardEnd).ToLocalTime(),
                    Extended = s.Ext > 0,
                    ExtensionAvailable = s.ExtensionAvailable && s.Ext == 0 && !s.Denied,
                    Denied = s.Denied,
                    Provisional = s.Provisional
                };
            }
        }

        /// <summary>Startpfad (lokal + optionaler Server-Sync im Hintergrund). Bei vorhandener Registrierung
        /// bleibt der Testzustand unberuehrt.</summary>
        public TrialInfo Startup(int module, int version, string versionName, string productVersion, string systemFolder)
        {
            // Init runs first, so LicPath, LicDir and Url are set before any file access.
            Init(module, version, versionName, productVersion, systemFolder);
            TrialInfo info = new TrialInfo();
            lock (gate)
            {
                GalraNo.GalraNo fileLic = LoadLicence(module, version);
                // Any serial number or hardware ID in the licence counts as a registration, and
                // the trial state is then not read or written.
                bool licensed = fileLic.SerialNumbers.Count > 0 || fileLic.hardwareID != "";
                if (licensed)
                {
                    info.Licensed = true;
                    return info;
                }

                long now = TrialProtocol.ToUnix(DateTime.UtcNow);
                string[] fp = TrialFingerprint.Get();
                TrialState s = TrialState.Load(LicDir, module);
                info.FirstRun = (s == null);
                // A confirmed (non-provisional) state is discarded if its signature fails or fewer
                // than two fingerprint parts match this machine, and a fresh local trial replaces
                // it. Provisional state carries no server signature yet and is kept.
                if (s != null && !s.Provisional && (!TrialClient.VerifyState(s) || !TrialFingerprint.Matches(fp, s.P))) s = null;
                // A fresh trial runs 14 days from now (14 * 86400 = 1,209,600 seconds) with
                // counter No = 1.
                if (s == null) s = new TrialState { Module = module, Start = now, Exp = now + 14 * 86400, No = 1, LastSeen = now };

                // Fingerprint immer aktualisieren
                s.P = fp;

                // LastSeen only moves forward. While the clock is more than 600 seconds behind,
                // LastSeen stays put, so the problem lasts until the time catches up or a server
                // reply lowers LastSeen.
                info.ClockProblem = now < s.LastSeen - 600;
                if (!info.ClockProblem && now > s.LastSeen) s.LastSeen = now;

                info.Phase = info.ClockProblem ? TrialPhase.Expired : s.Phase(now);
                info.DaysLeft = s.DaysLeft(now);
                info.ExtensionAvailable = s.ExtensionAvailable && s.Ext == 0;

                // The licence deadline is written before the state is saved, and only if it
                // changed.
                ApplyLicence(fileLic, s, info.Phase, module, version);
                s.Save(LicDir);
                Log("startup: phase=" + info.Phase + " daysLeft=" + info.DaysLeft + " provisional=" + s.Provisional + " first=" + info.FirstRun + " clockProblem=" + info.ClockProblem);

                // Server-Sync: provisorischer Zustand, unbestaetigte Verlaengerung, letzter Abgleich aelter als ein Tag oder Uhrproblem
                if (s.Provisional || s.PendingEmail.Length > 0 || now - s.LastSync > 86400 || info.ClockProblem)
                {
                    // The thread is a background thread, so it never keeps the process alive. It
                    // reloads the saved state itself instead of using s.
                    Thread thread = new Thread(delegate() { SyncWorker(); });
                    thread.IsBackground = true;
                    thread.Name = "TORDARIX trial sync " + Module;
                    thread.Start();
                }
            }
            return info;
        }

        /// <summary>Hintergrund-Synchronisierung; Netzfehler werden still ignoriert und beim naechsten Start wiederholt.</summary>
        private void SyncWorker()
        {
            try
            {
                TrialState s;
                // Only the load is locked. The network call runs without the lock, so Snapshot or
                // MarkPrompted are not blocked during it.
                lock (gate) { s = TrialState.Load(LicDir, Module); }
                if (s == null) return;
                // A pending e-mail from an offline extension is retried as extend. Otherwise the
                // machine is registered again.
                string action = (s.PendingEmail.Length > 0) ? "extend" : "register";
                string error;
                // A signature is required, so an unsigned reply, or one that fails verification,
                // is dropped and retried at the next start.
                Dictionary<string, string> res = TrialClient.Send(Url, BuildRequest(action, s, s.PendingEmail, s.PendingNews, null), true, out error);
                if (res == null) { Log("sync " + action + ": no answer (" + error + ")"); return; }
                // Adopt reloads the state under the lock, so it works on the latest saved state
                // instead of the copy that was sent.
                lock (gate) { string rsn = Adopt(res, false); Log("sync " + action + ": " + Get(res, "st") + " " + rsn); }
            }
            catch { }
        }

        private Dictionary<string, string> BuildRequest(string action, TrialState s, string email, bool news, string msg, string company = null)
        {
            Dictionary<string, string> r = new Dictionary<string, string>();
            r["a"] = action;
            r["m"] = Module.ToString();
            r["v"] = Version.ToString();
            r["pv"] = ProductVersion;
            r["os"] = Environment.OSVersion.Version.ToString();
            r["lang"] = UiLanguage;
            string[] fp = TrialFingerprint.Get();
            // p1 to p3 carry the current hashed fingerprint. cs carries the locally known trial
            // start, or 0 when there is no state.
            r["p1"] = fp[0]; r["p2"] = fp[1]; r["p3"] = fp[2];
            r["cs"] = (s == null) ? "0" : s.Start.ToString();
            if (email != null && email.Length > 0) r["email"] = email;
            r["news"] = news ? "1" : "0";
            if (msg != null) r["msg"] = msg;
            // Company names are cut to 100 characters.
            if (!string.IsNullOrEmpty(company)) r["company"] = company.Length > 100 ? company.Substring(0, 100) : company;
            // These fields are best effort. An exception drops the remaining fields of its block
            // but not the request.
            try { r["iid"] = FX64Telemetry.InstallId; r["cam"] = FX64Telemetry.Campaign; } catch { }
            try { r["iv"] = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion ?? ""; r["cult"] = System.Globalization.CultureInfo.CurrentCulture.Name; r["tz"] = System.TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes.ToString(); } catch { }
            return r;
        }

        /// <summary>
        /// Uebernimmt die signierte Serverantwort bzw. verarbeitet eine Ablehnung.
        /// Gibt den Grund (reason) zurueck.
        /// </summary>
        private string Adopt(Dictionary<string, string> res, bool fromExtendRequest)
        {
            TrialState s = TrialState.Load(LicDir, Module) ?? new TrialState { Module = Module };
            long lnow = TrialProtocol.ToUnix(DateTime.UtcNow);
            long sn = TrialProtocol.ParseLong(Get(res, "now"));
            string st = Get(res, "st");
            string reason = Get(res, "reason");
            // A local LastSeen more than 600 seconds ahead of server time is pulled back to server
            // time, which ends a clock problem. Example: LastSeen 2,000,000 and server now
            // 1,000,000 give LastSeen 1,000,000.
            if (sn > 0 && s.LastSeen > sn + 600) s.LastSeen = sn;
            // LastSync uses the local clock, the same clock as Startup's one-day resync check.
            s.LastSync = lnow;

            if (st == "denied")
            {
                // LIMIT_REACHED only marks the machine as denied; PendingEmail is not cleared in
                // this branch.
                if (reason == "LIMIT_REACHED")
                {
                    s.Denied = true;
                }
                else
                {
                    // Verlaengerung abgelehnt: optimistisch angenommene Verlaengerung rueckgaengig machen (nur wenn Server nicht bestaetigt hatte)
                    if (s.PendingEmail.Length > 0 && s.Sig.Length == 0 && s.Ext > 0) { s.Ext = 0; s.EmailKnown = false; }
                    s.PendingEmail = "";
                    // Only EXTENSION_USED withdraws the extension offer. Other denial reasons just
                    // drop the pending request.
                    if (reason == "EXTENSION_USED") s.ExtensionAvailable = false;
                }
            }
            else if (st == "ok")
            {
                // An ok answer replaces all server-supplied fields, including fingerprint and
                // signature, so the saved state carries the server's signature for VerifyState at
                // the next start.
                s.Start = TrialProtocol.ParseLong(Get(res, "start"));
                s.Exp = TrialProtocol.ParseLong(Get(res, "exp"));
                s.Ext = TrialProtocol.ParseLong(Get(res, "ext"));
                s.No = (int)TrialProtocol.ParseLong(Get(res, "no"));
                s.EmailKnown = Get(res, "em") == "1";
                s.ExtensionAvailable = Get(res, "ea") == "1";
                s.P = new[] { Get(res, "p1"), Get(res, "p2"), Get(res, "p3") };
                s.Sig = Get(res, "sig");
                s.Denied = false;
                s.PendingEmail = "";
            }
            // The state is saved whatever st is. An unknown status still updates LastSync and
            // possibly LastSeen.
            s.Save(LicDir);

            // Gueltigkeit in der Lizenzdatei nachziehen
            try
            {
                GalraNo.GalraNo lic = LoadLicence(Module, Version);
                // Same 600-second backwards check as in Startup, applied after LastSeen may have
                // been corrected above.
                bool lb = lnow < s.LastSeen - 600;
                ApplyLicence(lic, s, lb ? TrialPhase.Expired : s.Phase(lnow), Module, Version);
            }
            catch { }
            return reason;
        }

        /// <summary>Verlaengerung anfordern (Server entscheidet). Bei Netzfehler: optimistisch anwenden + Retry.</summary>
        public TrialExtensionResult RequestExtension(string email, bool news, string company)
        {
            TrialExtensionResult result = new TrialExtensionResult();
            // The lock is held during the network call, so other locked calls on this manager wait
            // up to the client timeout.
            lock (gate)
            {
                TrialState s = TrialState.Load(LicDir, Module);
                long lnow = TrialProtocol.ToUnix(DateTime.UtcNow);
                string error;
                // s may be null, and BuildRequest then sends cs = 0.
                Dictionary<string, string> res = TrialClient.Send(Url, BuildRequest("extend", s, email, news, null, company), true, out error);
                Log("extend: " + (res == null ? "no answer (" + error + ")" : (Get(res, "st") + " " + Get(res, "reason"))));
                if (res != null)
                {
                    string rsn = Adopt(res, true);
                    // Once the server answers, its verdict decides the result. The offline
                    // fallback below applies only when there is no answer.
                    if (Get(res, "st") == "ok") { result.Ok = true; return result; }
                    result.Message = Reason(rsn);
                    return result;
                }
                // Server nicht erreichbar: Verlaengerung vorlaeufig anwenden, Bestaetigung beim naechsten Sync
                if (s != null && s.ExtensionAvailable && s.Ext == 0)
                {
                    // The provisional extension ends at the later of 28 days after trial start and
                    // 14 days from now. Example: start at day 0 and now at day 20 give 28 against
                    // 34 days, so day 34.
                    long fromStart = s.Start + 28 * 86400;
                    long fromNow = lnow + 14 * 86400;
                    s.Ext = fromStart > fromNow ? fromStart : fromNow;
                    s.EmailKnown = true;
                    s.PendingEmail = email;
                    s.PendingNews = news;
                    // An empty Sig marks the extension as unconfirmed. Adopt checks this to undo
                    // the extension if the server later denies it.
                    s.Sig = "";
                    s.Save(LicDir);
                    // A licence failure is ignored, because the state has already been saved.
                    try { ApplyLicence(LoadLicence(Module, Version), s, s.Phase(lnow), Module, Version); }
                    catch { }
                    result.Ok = true;
                    result.Message = Language == "Deutsch"
                        ? "Keine Verbindung zum Server - die Verlängerung gilt vorläufig und wird bei der nächsten Verbindung bestätigt."
                        : GalraNo.Lang.Tr(UiLanguage, "No connection to the server - the extension is granted provisionally and will be confirmed when a connection is available.");
                    return result;
                }
                // When there is no answer and no extension is available, the user sees the
                // already-used text whatever the network error was.
                result.Message = Reason("EXTENSION_USED");
                return result;
            }
        }

        /// <summary>Nachricht an den Server senden (Absender + Kontaktdaten), z. B. bei abgelaufener Testphase.</summary>
        public bool SendMessage(string email, string text, out string message)
        {
            message = "";
            string error;
            TrialState s;
            // The state is only read under the lock, and the unsigned request is sent outside it.
            // Only st = ok counts as delivered.
            lock (gate) { s = TrialState.Load(LicDir, Module); }
            Dictionary<string, string> res = TrialClient.Send(Url, BuildRequest("message", s, email, false, text, null), false, out error);
            if (res != null && Get(res, "st") == "ok") return true;
            message = Language == "Deutsch"
                ? "Die Nachricht konnte nicht gesendet werden (keine Verbindung). Bitte schreiben Sie an support@vendor.example."
                : GalraNo.Lang.Tr(UiLanguage, "The message could not be sent (no connection). Please write to support@tordarix.de.");
            return false;
        }

        /// <summary>Zustand (nach einer Aktion) neu einlesen.</summary>
        public TrialState Current()
        {
            lock (gate) { return TrialState.Load(LicDir, Module); }
        }

        /// <summary>Hinweis als gesehen markieren.</summary>
        public void MarkPrompted()
        {
            lock (gate)
            {
                TrialState s = TrialState.Load(LicDir, Module);
                // Without saved state there is nothing to mark.
                if (s == null) return;
                s.LastPrompt = TrialProtocol.ToUnix(DateTime.UtcNow);
                s.Save(LicDir);
            }
        }

        private string Reason(string reason)
        {
            bool de = (Language == "Deutsch");
            switch (reason)
            {
                case "INVALID_EMAIL": return de ? "Bitte geben Sie eine gültige E-Mail-Adresse ein." : GalraNo.Lang.Tr(UiLanguage, "Please enter a valid email address.");
                case "DISPOSABLE_EMAIL": return de ? "Wegwerf-Adressen werden nicht akzeptiert. Bitte verwenden Sie Ihre echte E-Mail-Adresse." : GalraNo.Lang.Tr(UiLanguage, "Disposable addresses are not accepted. Please use your real email address.");
                case "EXTENSION_USED": return de ? "Die Verlängerung wurde für diesen Rechner bereits genutzt." : GalraNo.Lang.Tr(UiLanguage, "The extension has already been used on this machine.");
                case "LIMIT_REACHED": return de ? "Für diesen Rechner wurde die Testphase bereits zweimal genutzt." : GalraNo.Lang.Tr(UiLanguage, "The trial has already been used twice on this machine.");
                // Unknown or empty reasons fall back to a generic try-again text.
                default: return de ? "Die Anfrage konnte nicht verarbeitet werden. Bitte versuchen Sie es später erneut." : GalraNo.Lang.Tr(UiLanguage, "The request could not be processed. Please try again later.");
            }
        }

        private GalraNo.GalraNo LoadLicence(int module, int version)
        {
            // When the licence file is missing or cannot be loaded, a new licence object for the
            // module and version is returned instead.
            try { if (File.Exists(LicPath)) return GalraNo.GalraNo.LoadFromFile(LicPath); }
            catch { }
            return new GalraNo.GalraNo(module, version, Language);
        }

        /// <summary>
        /// Schreibt die Frist des Testzustands in die Lizenzdatei:
        /// Testphase aktiv -> bis zur harten Frist, abgelaufen -> blockiert (2012-01-01).
        /// Vorhandene Seriennummern/Hardware-ID bleiben unangetastet. Schreibt nur bei Aenderung.
        /// </summary>
        private void ApplyLicence(GalraNo.GalraNo lic, TrialState s, TrialPhase phase, int module, int version)
        {
            // Vorhandene Registrierung (Seriennummern/Hardware-ID) bleibt unangetastet - nur ohne eine solche schreibt
            // der Testzustand die Frist in die Lizenz.
            if (lic.SerialNumbers.Count > 0 || lic.hardwareID != "")
                return;
            // An expired phase writes a fixed past date as the deadline; an active one writes the
            // hard end in local time.
            DateTime deadline = (phase == TrialPhase.Expired) ? new DateTime(2012, 1, 1) : TrialProtocol.FromUnix(s.HardEnd).ToLocalTime();
            // The version is written as two digits, for example 3 becomes 03.
            string vid = string.Format("{0:00}", version);
            if (lic.moduleID == module.ToString() && lic.versionID == vid &&
                Math.Abs((lic.licenseValidUntil - deadline).TotalSeconds) < 2) return;
            lic.moduleID = module.ToString();
            lic.versionID = vid;
            lic.licenseValidUntil = deadline;
            GalraNo.GalraNo.SaveLicenceToFile(lic, LicPath);
        }

        /// <summary>
        /// A missing key and a null value both read as the empty string.
        /// </summary>
        private static string Get(Dictionary<string, string> d, string k) { string v; return (d.TryGetValue(k, out v) && v != null) ? v : ""; }
    }
}
