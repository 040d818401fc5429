/*
 * Runs the client side of a time-limited trial. TrialProtocol builds the canonical string over a
 * fixed set of response fields, form-encodes and decodes request bodies, and converts Unix
 * seconds. TrialState holds one module's trial record and works out its phase and days left from
 * Unix-second timestamps. It saves the record twice, as a UTF-8 file in the licence directory and
 * as a Base64 value under HKCU, and on load keeps whichever copy carries the later Saved stamp.
 * TrialUi decides at start which banner or dialog to show and runs each window's message loop on
 * its own background STA thread. The dialog's buttons call the manager on a pool thread and post
 * the results back with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TORDARIX.Trial
{
    /// <summary>
    /// Wire protocol of the trial: signing string and form encoding.
    /// Kept free of program types.
    /// </summary>
    public static class TrialProtocol
    {
        /// <summary>
        /// Heads every string Canonical builds, so changing it changes every canonical string
        /// produced for the same fields.
        /// </summary>
        public const string Version = "FX64TRIAL1";
        public const int BaseDays = 14;
        public const int ExtensionDays = 14;
        /// <summary>
        /// Turned into seconds as GraceDays * 86400L by Phase and HardEnd, so the grace period is
        /// 259200 seconds after Exp.
        /// </summary>
        public const int GraceDays = 3;
        public const int MaxStarts = 2;

        public const string ActRegister = "register";
        public const string ActExtend = "extend";
        public const string ActMessage = "message";

        /// <summary>version line of the canonically ordered response fields</summary>
        public static string Canonical(IDictionary<string, string> r)
        {
            // The order here fixes the string. Missing keys still add a separator and keys outside
            // this list are ignored: with only st=ok and m=3 the result is Version followed by
            // "|ok|3" and eight more "|".
            string[] keys = { "st", "m", "p1", "p2", "p3", "no", "start", "exp", "ext", "em" };
            StringBuilder sb = new StringBuilder(Version);
            for (int i = 0; i < keys.Length; i++)
            {
                string key = keys[i];
                string val;
                // A missing key and a null value both render as an empty field, so the two cases
                // give the same string.
                if (!r.TryGetValue(key, out val) || val == null) val = "";
                sb.Append('|').Append(val);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins the pairs with '&amp;' in the dictionary's enumeration order and escapes keys and
        /// values with Uri.EscapeDataString, so a space becomes %20, not '+'. A null value is sent
        /// as an empty value: {a: "x y", b: null} gives "a=x%20y&amp;b=".
        /// </summary>
        public static string Encode(IDictionary<string, string> values)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in values)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(Uri.EscapeDataString(kv.Key)).Append('=')
                  .Append(Uri.EscapeDataString(kv.Value ?? ""));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Ordinal comparer, so keys are case-sensitive. A repeated key keeps its last value, and a
        /// null or empty body gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> Decode(string body)
        {
            Dictionary<string, string> d = new Dictionary<string, string>(StringComparer.Ordinal);
            if (string.IsNullOrEmpty(body)) return d;
            string[] pairs = body.Split('&');
            for (int i = 0; i < pairs.Length; i++)
            {
                // Skips the empty pieces left by "&&" or a trailing '&'.
                if (pairs[i].Length == 0) continue;
                // Only the first '=' splits, so "k=a=b" yields key "k" with value "a=b", and a
                // pair without '=' gets an empty value. Per the comment below, "v=1+2%2B3" decodes
                // to "1 2+3".
                int eq = pairs[i].IndexOf('=');
                string key = eq < 0 ? pairs[i] : pairs[i].Substring(0, eq);
                string val = eq < 0 ? "" : pairs[i].Substring(eq + 1);
                // form encoding first so an encoded plus is not turned into a space
                d[Uri.UnescapeDataString(key.Replace('+', ' '))] =
                    Uri.UnescapeDataString(val.Replace('+', ' '));
            }
            return d;
        }

        /// <summary>
        /// DateTime subtraction ignores Kind, so the argument must already be UTC. The cast
        /// truncates fractional seconds toward zero.
        /// </summary>
        public static long ToUnix(DateTime utc)
        {
            return (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// Returns a UTC DateTime. StatusText converts it with ToLocalTime before showing a date.
        /// </summary>
        public static DateTime FromUnix(long seconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
        }

        /// <summary>
        /// Null or unparsable input gives 0, the same value that marks "no extension" in
        /// TrialState.Ext.
        /// </summary>
        public static long ParseLong(string s)
        {
            long v;
            return long.TryParse(s ?? "", out v) ? v : 0;
        }
    }

    /// <summary>
    /// One module's trial record. Start, Exp, Ext, LastSeen, LastSync, LastPrompt and Saved are
    /// Unix seconds, and Ext of 0 means no extension was granted.
    /// </summary>
    internal class TrialState
    {
        public int Module;
        public long Start;
        public long Exp;
        public long Ext;
        public bool EmailKnown;
        public bool Denied;
        public long LastSeen;
        public long LastSync;
        public long LastPrompt;
        public bool PendingNews;
        public long Saved;
        /// <summary>
        /// Field defaults apply only to newly built objects. Parse sets No to 0 when the "no" line
        /// is missing, but keeps ExtensionAvailable true when "ea" is missing.
        /// </summary>
        public int No = 1;
        public bool ExtensionAvailable = true;
        /// <summary>
        /// Always three entries, because CanonicalFields and Serialize index 0 to 2 directly.
        /// </summary>
        public string[] P = new string[] { "", "", "" };
        public string Sig = "";
        public string PendingEmail = "";
        /// <summary>
        /// Opened under HKEY_CURRENT_USER. Each module gets its own value named "m" plus the module
        /// number.
        /// </summary>
        const string RegPath = @"Software\TORDARIX Software Solutions\Trial";

        /// <summary>
        /// A record with an empty Sig counts as provisional.
        /// </summary>
        public bool Provisional { get { return Sig.Length == 0; } }

        /// <summary>
        /// Denied overrides all dates, and an extension ends without grace. With Exp = 1000, now =
        /// 1000 + 2 * 86400 gives Grace, because it is below 1000 + 259200. With Ext = 5000, now =
        /// 5000 is already Expired, since the comparisons are strict.
        /// </summary>
        public TrialPhase Phase(long now)
        {
            if (Denied) return TrialPhase.Expired;
            if (Ext > 0)
            {
                if (now < Ext) return TrialPhase.Running;
                return TrialPhase.Expired;
            }
            if (now < Exp) return TrialPhase.Running;
            if (now < Exp + TrialProtocol.GraceDays * 86400L) return TrialPhase.Grace;
            return TrialPhase.Expired;
        }

        /// <summary>
        /// the date the app stops working: the end of the grace period,
        /// or the end of the extension
        /// </summary>
        public long HardEnd { get { return Ext > 0 ? Ext : Exp + TrialProtocol.GraceDays * 86400L; } }

        /// <summary>
        /// Counts only to Ext or Exp, not to the grace end, so it returns 0 throughout grace.
        /// Partial days round up: 90000 seconds left gives (90000 + 86399) / 86400 = 2, and 1
        /// second gives 1.
        /// </summary>
        public int DaysLeft(long now)
        {
            long end = Ext > 0 ? Ext : Exp;
            long secs = end - now;
            if (secs <= 0) return 0;
            return (int)((secs + 86399) / 86400);
        }

        /// <summary>
        /// the fields the provider signed, in canonical order
        /// </summary>
        public Dictionary<string, string> CanonicalFields()
        {
            // Keys match Canonical's list, and numbers and em are written in the same text form as
            // Serialize, so Canonical(CanonicalFields()) rebuilds the signed string from stored
            // values. st is always "ok". ExtensionAvailable, Denied and the timestamps beyond
            // start, exp and ext are not part of it.
            Dictionary<string, string> r = new Dictionary<string, string>();
            r["st"] = "ok";
            r["m"] = Module.ToString();
            r["p1"] = P[0];
            r["p2"] = P[1];
            r["p3"] = P[2];
            r["no"] = No.ToString();
            r["start"] = Start.ToString();
            r["exp"] = Exp.ToString();
            r["ext"] = Ext.ToString();
            r["em"] = EmailKnown ? "1" : "0";
            return r;
        }

        /// <summary>
        /// Writes one key=value per line with AppendLine and booleans as 1 or 0. Parse splits on
        /// '\n' and strips the '\r' of a CRLF ending.
        /// </summary>
        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("module=" + Module);
            sb.AppendLine("start=" + Start);
            sb.AppendLine("exp=" + Exp);
            sb.AppendLine("ext=" + Ext);
            sb.AppendLine("no=" + No);
            sb.AppendLine("em=" + (EmailKnown ? 1 : 0));
            sb.AppendLine("ea=" + (ExtensionAvailable ? 1 : 0));
            sb.AppendLine("p1=" + P[0]);
            sb.AppendLine("p2=" + P[1]);
            sb.AppendLine("p3=" + P[2]);
            sb.AppendLine("sig=" + Sig);
            sb.AppendLine("denied=" + (Denied ? 1 : 0));
            sb.AppendLine("seen=" + LastSeen);
            sb.AppendLine("sync=" + LastSync);
            sb.AppendLine("prompt=" + LastPrompt);
            sb.AppendLine("pmail=" + PendingEmail);
            sb.AppendLine("pnews=" + (PendingNews ? 1 : 0));
            sb.AppendLine("saved=" + Saved);
            return sb.ToString();
        }

        /// <summary>
        /// Returns null for null or empty text, or when start or exp is missing. Other missing keys
        /// fall back to 0 or "".
        /// </summary>
        public static TrialState Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string raw in text.Split('\n'))
            {
                int eq = raw.IndexOf('=');
                // Skips lines without '=' and lines that start with it. A later duplicate key
                // overwrites an earlier one.
                if (eq <= 0) continue;
                // Keys are fully trimmed, but values lose only CR and LF, so surrounding spaces in
                // a value are kept.
                d[raw.Substring(0, eq).Trim()] = raw.Substring(eq + 1).Trim('\r', '\n');
            }
            if (!d.ContainsKey("start") || !d.ContainsKey("exp")) return null;
            TrialState s = new TrialState();
            s.Module = (int)L(d, "module");
            s.Start = L(d, "start");
            s.Exp = L(d, "exp");
            s.Ext = L(d, "ext");
            // A record without "no" ends up with No = 0 rather than the field default of 1.
            s.No = (int)L(d, "no");
            s.EmailKnown = L(d, "em") == 1;
            // a record without the key counts as extension available
            s.ExtensionAvailable = !d.ContainsKey("ea") || L(d, "ea") == 1;
            s.P = new[] { S(d, "p1"), S(d, "p2"), S(d, "p3") };
            s.Sig = S(d, "sig");
            s.Denied = L(d, "denied") == 1;
            s.LastSeen = L(d, "seen");
            s.LastSync = L(d, "sync");
            s.LastPrompt = L(d, "prompt");
            s.PendingEmail = S(d, "pmail");
            s.PendingNews = L(d, "pnews") == 1;
            s.Saved = L(d, "saved");
            return s;
        }

        /// <summary>
        /// A missing or non-numeric value gives 0.
        /// </summary>
        static long L(Dictionary<string, string> d, string k)
        {
            string v;
            long r;
            return d.TryGetValue(k, out v) && long.TryParse(v, out r) ? r : 0;
        }

        /// <summary>
        /// A missing value gives "".
        /// </summary>
        static string S(Dictionary<string, string> d, string k)
        {
            string v;
            return d.TryGetValue(k, out v) ? v : "";
        }

        /// <summary>
        /// For module 3 this is licenceDir combined with "Trial_3.dat".
        /// </summary>
        public static string FilePath(string licenceDir, int module)
        {
            return Path.Combine(licenceDir, "Trial_" + module + ".dat");
        }

        /// <summary>
        /// The file and the registry are read independently. Any exception from either source is
        /// swallowed and leaves that copy null, and the method returns null when neither copy
        /// parses.
        /// </summary>
        public static TrialState Load(string licenceDir, int module)
        {
            TrialState fromFile = null;
            TrialState fromRegistry = null;
            try
            {
                string path = FilePath(licenceDir, module);
                if (File.Exists(path))
                    fromFile = Parse(File.ReadAllText(path, Encoding.UTF8));
            }
            catch { }
            try
            {
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(RegPath))
                {
                    // A missing key leaves k null, which is treated the same as a missing value.
                    object o = k == null ? null : k.GetValue("m" + module);
                    if (o != null)
                        fromRegistry = Parse(Encoding.UTF8.GetString(
                            Convert.FromBase64String(o.ToString())));
                }
            }
            catch { }
            // the copy saved later wins
            TrialState s = fromFile == null ? fromRegistry
                        : fromRegistry == null ? fromFile
                        : (fromRegistry.Saved > fromFile.Saved ? fromRegistry : fromFile);
            // The module number comes from the argument, not from the stored "module" line, so
            // Save afterwards writes to this module's file and value.
            if (s != null) s.Module = module;
            return s;
        }

        /// <summary>
        /// Saved is stamped before Serialize, so both copies carry the same stamp. Each write can
        /// fail on its own and is ignored; Load then prefers the copy with the higher Saved, and on
        /// a tie the file.
        /// </summary>
        public void Save(string licenceDir)
        {
            Saved = TrialProtocol.ToUnix(DateTime.UtcNow);
            string text = Serialize();
            try { File.WriteAllText(FilePath(licenceDir, Module), text, Encoding.UTF8); }
            catch { }
            try
            {
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(RegPath))
                    k.SetValue("m" + Module, Convert.ToBase64String(Encoding.UTF8.GetBytes(text)));
            }
            catch { }
        }
    }

    /// <summary>
    /// Trial notification banner and trial dialog, each on its own STA thread.
    /// </summary>
    internal sealed class TrialUi
    {
        /// <summary>
        /// Every text, state read, log line and request in this class goes through this manager.
        /// </summary>
        private readonly TrialManager tm;
        public TrialUi(TrialManager manager) { tm = manager; }

        /// <summary>
        /// German texts are used only when Language is exactly "Deutsch". Every other setting gets
        /// the English text passed through GalraNo.Lang.Tr with UiLanguage.
        /// </summary>
        bool De { get { return tm.Language == "Deutsch"; } }

        /// <summary>
        /// what to show after starting: nothing while licensed, a one-time banner when
        /// the trial has just begun, the dialog during the grace period, and otherwise
        /// the dialog or a reminder near the end at most every 20 hours
        /// </summary>
        public void Run(TrialInfo info)
        {
            if (info.Licensed) return;
            // Unix seconds, so it can be compared with LastPrompt. The 20-hour window below is
            // 72000 seconds, and a null state never counts as recently shown.
            long now = TrialProtocol.ToUnix(DateTime.UtcNow);
            TrialState s = tm.Current();
            // a prompt the user saw recently is not repeated at every start
            bool shownToday = s != null && now - s.LastPrompt < 20 * 3600;
            // The first-run banner cannot be clicked to open the dialog, and it returns before any
            // phase check.
            if (info.FirstRun)
            {
                Toast(De
                    ? tm.ProductName + ": Die 14-tägige Testphase hat begonnen. Voller Funktionsumfang, ohne Anmeldung."
                    : tm.ProductName + GalraNo.Lang.Tr(tm.UiLanguage, ": your 14-day trial has started. Full functionality, no registration needed."), false);
                tm.MarkPrompted();
                return;
            }
            // Grace opens the dialog at every start, ignores the 20-hour window and does not
            // record a prompt.
            if (info.Phase == TrialPhase.Grace)
            {
                ShowDialog();
                return;
            }
            // Expired opens the dialog at most once per 20 hours, and MarkPrompted restarts that
            // window.
            if (info.Phase == TrialPhase.Expired)
            {
                if (!shownToday) { ShowDialog(); tm.MarkPrompted(); }
                return;
            }
            // Only a running trial gets here. It shows nothing with more than 3 days left; with 3
            // days left the banner appears if nothing was shown in the last 20 hours.
            if (info.DaysLeft <= 3 && !shownToday)
            {
                string line = info.ExtensionAvailable
                    ? (De
                        ? tm.ProductName + ": Die Testphase endet in " + info.DaysLeft + " Tag(en). Klicken Sie hier, um sie mit Ihrer E-Mail-Adresse um 14 Tage zu verlängern."
                        : tm.ProductName + GalraNo.Lang.Tr(tm.UiLanguage, ": your trial ends in ") + info.DaysLeft + GalraNo.Lang.Tr(tm.UiLanguage, " day(s). Click here to continue for 14 more days with your email address."))
                    // without an extension on offer the notice only names the days left
                    : (De
                        ? tm.ProductName + ": Die Testphase endet in " + info.DaysLeft + " Tag(en)."
                        : tm.ProductName + GalraNo.Lang.Tr(tm.UiLanguage, ": your trial ends in ") + info.DaysLeft + GalraNo.Lang.Tr(tm.UiLanguage, " day(s)."));
                // True makes the banner open the dialog when clicked, even when no extension is on
                // offer.
                Toast(line, true);
                tm.MarkPrompted();
            }
        }

        /// <summary>
        /// Starts a new background STA thread, the apartment Windows Forms expects. As a background
        /// thread it does not keep the process alive. Exceptions from body are logged under the
        /// given name and not rethrown.
        /// </summary>
        void RunOnUiThread(string name, Action body)
        {
            Thread t = new Thread(delegate()
            {
                try { body(); }
                catch (Exception ex) { tm.Log(name + " failed: " + ex.Message); }
            });
            t.Name = "TORDARIX trial " + name;
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>stacks the banners in the lower right; each closes after 15 s</summary>
        private static readonly object toastLock = new object();
        /// <summary>
        /// Counts open banners and gives each new one a stacking index. It is guarded by toastLock
        /// because every banner runs on its own thread.
        /// </summary>
        private static int toastSlots;

        /// <summary>
        /// Builds a borderless topmost banner and runs its own message loop on the new thread, so
        /// this call returns at once.
        /// </summary>
        public void Toast(string text, bool opensDialog)
        {
            RunOnUiThread("toast", delegate
            {
                Form f = new Form();
                f.FormBorderStyle = FormBorderStyle.None;
                f.ShowInTaskbar = false;
                f.TopMost = true;
                f.StartPosition = FormStartPosition.Manual;
                f.BackColor = Color.FromArgb(40, 44, 52);
                f.Size = new Size(380, 84);
                Rectangle wa = Screen.PrimaryScreen.WorkingArea;
                int slot;
                lock (toastLock) { slot = toastSlots++; }
                // Each slot moves the banner up one height plus an 8-pixel gap. With a working
                // area bottom of 1040, slot 0 gets y = 1040 - 84 - 16 = 940 and slot 1 gets 848.
                f.Location = new Point(wa.Right - f.Width - 16, wa.Bottom - f.Height - 16 - slot * (f.Height + 8));
                Label l = new Label();
                l.Text = text;
                l.ForeColor = Color.White;
                l.Font = new Font("Segoe UI", 9F);
                l.Dock = DockStyle.Fill;
                l.Padding = new Padding(12, 10, 12, 10);
                l.Cursor = opensDialog ? Cursors.Hand : Cursors.Default;
                f.Controls.Add(l);
                // A Windows Forms timer ticks on this thread's message loop. It starts in Shown,
                // so the 15 seconds count from display.
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
                closer.Interval = 15000;
                closer.Tick += delegate { closer.Stop(); f.Close(); };
                // A click on the label or on the form closes the banner first. ShowDialog then
                // starts on a thread of its own, so ending this loop does not end the dialog.
                EventHandler go = delegate
                {
                    closer.Stop();
                    f.Close();
                    if (opensDialog) ShowDialog();
                };
                l.Click += go;
                f.Click += go;
                // the slot returns to the pool on every exit path (15 s timeout,
                // click, or programmatic close) so no slot stays occupied
                f.FormClosed += delegate { closer.Dispose(); lock (toastLock) { if (toastSlots > 0) toastSlots--; } };
                f.Shown += delegate { closer.Start(); };
                tm.Log("toast shown");
                Application.Run(f);
            });
        }

        /// <summary>
        /// only one dialog at a time
        /// </summary>
        readonly object dialogGate = new object();
        /// <summary>
        /// Guarded by dialogGate. It is set before the thread starts, so a second call made during
        /// startup returns at once. It is cleared in the finally block when the loop ends or
        /// BuildDialog throws.
        /// </summary>
        bool dialogOpen;

        public void ShowDialog()
        {
            lock (dialogGate)
            {
                if (dialogOpen) return;
                dialogOpen = true;
            }
            RunOnUiThread("dialog", delegate
            {
                try
                {
                    Form f = BuildDialog();
                    // on top at first, normal again after 4 s
                    f.TopMost = true;
                    // The IsDisposed check covers a dialog closed within the first 4 seconds.
                    System.Windows.Forms.Timer restore = new System.Windows.Forms.Timer();
                    restore.Interval = 4000;
                    restore.Tick += delegate { restore.Stop(); restore.Dispose(); if (!f.IsDisposed) f.TopMost = false; };
                    f.Shown += delegate { f.Activate(); f.BringToFront(); restore.Start(); };
                    // Set again in Shown, so the 10-second window starts at display rather than at
                    // construction.
                    DateTime shownAt = DateTime.UtcNow;
                    f.Shown += delegate { shownAt = DateTime.UtcNow; };
                    f.FormClosing += delegate(object s, FormClosingEventArgs e)
                    {
                        tm.Log("dialog closing: " + e.CloseReason);
                        // a user close within 10 s of showing is ignored unless it
                        // comes from the Close button, which tags it "explicit"
                        if (e.CloseReason == CloseReason.UserClosing && !"explicit".Equals(f.Tag)
                            && (DateTime.UtcNow - shownAt).TotalSeconds < 10)
                        {
                            // Cancelling keeps the dialog open, and the message loop goes on.
                            e.Cancel = true;
                            tm.Log("early close request ignored");
                        }
                    };
                    f.HandleDestroyed += delegate { tm.Log("dialog handle destroyed"); };
                    tm.Log("dialog shown");
                    // Blocks this thread until the dialog closes. Only then does the finally block
                    // reopen the gate.
                    Application.Run(f);
                }
                finally { lock (dialogGate) { dialogOpen = false; } }
            });
        }

        /// <summary>
        /// Builds the dialog from the current state, treating a null state as Expired. The email
        /// section appears only when an extension is available, none has been granted yet and the
        /// trial is not denied. Controls are placed down a running y, and the client height is set
        /// from y at the end.
        /// </summary>
        private Form BuildDialog()
        {
            long now = TrialProtocol.ToUnix(DateTime.UtcNow);
            TrialState s = tm.Current();
            TrialPhase phase = s == null ? TrialPhase.Expired : s.Phase(now);
            bool extendable = s != null && s.ExtensionAvailable && s.Ext == 0 && !s.Denied;
            // The comparison with true means only a definite true selects the dark colours.
            bool dark = GalraNo.DialogTheme.HostDark == true;
            Color good = dark ? ColorTranslator.FromHtml("#7FD48A") : Color.DarkGreen;
            Color bad = dark ? ColorTranslator.FromHtml("#FF9A9A") : Color.Firebrick;
            Color muted = dark ? ColorTranslator.FromHtml("#B8C0CD") : Color.DimGray;
            Form f = new Form();
            f.Text = tm.ProductName + " - " + (De ? "Testphase" : GalraNo.Lang.Tr(tm.UiLanguage, "Trial"));
            f.FormBorderStyle = FormBorderStyle.FixedDialog;
            f.MaximizeBox = false;
            f.MinimizeBox = false;
            f.StartPosition = FormStartPosition.CenterScreen;
            f.Font = new Font("Segoe UI", 9F);
            f.AutoScaleMode = AutoScaleMode.Dpi;
            // Provisional; the final height is set later from y.
            f.ClientSize = new Size(520, extendable ? 500 : 340);
            int y = 14;
            Label status = new Label();
            status.AutoSize = false;
            status.SetBounds(16, y, 488, 56);
            status.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            status.Text = StatusText(s, phase, now);
            f.Controls.Add(status);
            y += 62;
            TextBox tb = null;
            TextBox tbComp = null;
            Button go = null;
            if (extendable)
            {
                Label intro = new Label();
                intro.AutoSize = false;
                intro.SetBounds(16, y, 488, 36);
                intro.Text = De
                    ? "Um den Test um weitere " + TrialProtocol.ExtensionDays + " Tage fortzusetzen, geben Sie bitte Ihre E-Mail-Adresse ein."
                    : GalraNo.Lang.Tr(tm.UiLanguage, "To continue testing for ") + TrialProtocol.ExtensionDays + GalraNo.Lang.Tr(tm.UiLanguage, " more days, please enter your email address.");
                f.Controls.Add(intro);
                y += 38;
                Label lbl = new Label();
                lbl.AutoSize = false;
                lbl.SetBounds(16, y + 3, 132, 22);
                lbl.Text = De ? "E-Mail-Adresse" : GalraNo.Lang.Tr(tm.UiLanguage, "Email address");
                f.Controls.Add(lbl);
                tb = new TextBox();
                tb.SetBounds(150, y, 354, 24);
                f.Controls.Add(tb);
                y += 30;
                Label lblc = new Label();
                lblc.AutoSize = false;
                lblc.SetBounds(16, y + 3, 132, 22);
                lblc.Text = De ? "Firma (optional)" : GalraNo.Lang.Tr(tm.UiLanguage, "Company (optional)");
                f.Controls.Add(lblc);
                tbComp = new TextBox();
                tbComp.SetBounds(150, y, 354, 24);
                tbComp.MaxLength = 100;
                f.Controls.Add(tbComp);
                y += 30;
                CheckBox cbNews = new CheckBox();
                cbNews.SetBounds(16, y, 488, 22);
                cbNews.Text = De
                    ? "Ich möchte Neuigkeiten und Angebote zu TORDARIX-Produkten erhalten (optional)"
                    : GalraNo.Lang.Tr(tm.UiLanguage, "I would like to receive news and offers about TORDARIX products (optional)");
                f.Controls.Add(cbNews);
                y += 26;
                Label hint = new Label();
                hint.AutoSize = false;
                hint.SetBounds(16, y, 488, 30);
                hint.ForeColor = Color.DimGray;
                hint.Font = new Font("Segoe UI", 8F);
                hint.Text = De
                    ? "Wir verwenden Ihre Adresse für Rückfragen zum Test. Werbung nur mit Ihrer Einwilligung (Häkchen oben); jederzeit widerrufbar."
                    : GalraNo.Lang.Tr(tm.UiLanguage, "We use your address for questions about the trial. Marketing only with your consent (box above); revocable at any time.");
                f.Controls.Add(hint);
                y += 32;
                go = new Button();
                go.SetBounds(16, y, 260, 28);
                go.Text = De ? "Testphase um 14 Tage verlängern" : GalraNo.Lang.Tr(tm.UiLanguage, "Continue trial for 14 days");
                f.Controls.Add(go);
                Label gomsg = new Label();
                gomsg.AutoSize = false;
                gomsg.SetBounds(284, y, 220, 28);
                gomsg.TextAlign = ContentAlignment.MiddleLeft;
                f.Controls.Add(gomsg);
                y += 40;
                // Control values are read on the UI thread before the request is queued. The
                // request runs on a pool thread and its result is posted back with BeginInvoke.
                // The empty catch covers a dialog that closed in the meantime. On success the
                // email box and checkbox are disabled and the button stays disabled; on failure
                // the button is enabled again and the returned message is shown.
                go.Click += delegate
                {
                    string addr = tb.Text.Trim();
                    go.Enabled = false;
                    gomsg.ForeColor = muted;
                    gomsg.Text = De ? "Bitte warten ..." : GalraNo.Lang.Tr(tm.UiLanguage, "Please wait ...");
                    bool news = cbNews.Checked;
                    string comp = tbComp.Text.Trim();
                    ThreadPool.QueueUserWorkItem(delegate
                    {
                        TrialExtensionResult r = tm.RequestExtension(addr, news, comp);
                        try
                        {
                            f.BeginInvoke((MethodInvoker)delegate
                            {
                                if (r.Ok)
                                {
                                    TrialState ns = tm.Current();
                                    // The status line is rebuilt from the state as read after the
                                    // request, so it shows the new end date.
                                    status.Text = StatusText(ns, ns.Phase(TrialProtocol.ToUnix(DateTime.UtcNow)), TrialProtocol.ToUnix(DateTime.UtcNow));
                                    gomsg.ForeColor = good;
                                    gomsg.Text = r.Message.Length > 0 ? r.Message : (De ? "Verlängert. Vielen Dank!" : GalraNo.Lang.Tr(tm.UiLanguage, "Extended. Thank you!"));
                                    tb.Enabled = false;
                                    cbNews.Enabled = false;
                                }
                                else
                                {
                                    gomsg.ForeColor = bad;
                                    gomsg.Text = r.Message;
                                    go.Enabled = true;
                                }
                            });
                        }
                        catch { }
                    });
                };
            }
            // The message box appears in every phase, including expired and denied.
            GroupBox fb = new GroupBox();
            fb.Text = De ? "Fragen oder Anmerkungen?" : GalraNo.Lang.Tr(tm.UiLanguage, "Questions or comments?");
            fb.SetBounds(16, y, 488, 160);
            TextBox msg = new TextBox();
            msg.Multiline = true;
            msg.MaxLength = 1000;
            msg.ScrollBars = ScrollBars.Vertical;
            msg.SetBounds(10, 22, 468, 90);
            Label counter = new Label();
            counter.AutoSize = false;
            counter.SetBounds(10, 120, 120, 22);
            counter.ForeColor = Color.DimGray;
            counter.Text = "0 / 1000";
            Button send = new Button();
            send.SetBounds(398, 116, 80, 28);
            send.Text = De ? "Senden" : GalraNo.Lang.Tr(tm.UiLanguage, "Send");
            Label sendMsg = new Label();
            sendMsg.AutoSize = false;
            sendMsg.SetBounds(135, 118, 255, 24);
            sendMsg.TextAlign = ContentAlignment.MiddleLeft;
            // TextLength follows MaxLength, so the counter never goes above 1000.
            msg.TextChanged += delegate { counter.Text = msg.TextLength + " / 1000"; };
            fb.Controls.Add(msg);
            fb.Controls.Add(counter);
            fb.Controls.Add(send);
            fb.Controls.Add(sendMsg);
            f.Controls.Add(fb);
            y += 170;
            Button close = new Button();
            close.SetBounds(404, y, 100, 28);
            close.Text = De ? "Schließen" : GalraNo.Lang.Tr(tm.UiLanguage, "Close");
            // The "explicit" tag lets FormClosing accept this close even within the first 10
            // seconds.
            close.Click += delegate { f.Tag = "explicit"; f.Close(); };
            f.Controls.Add(close);
            // y now points below the close button, and 42 pixels leave room for the button and a
            // margin.
            f.ClientSize = new Size(520, y + 42);
            // Blank text is ignored. The sender address comes from the email box only when the
            // extension section exists, otherwise it is "". The button is enabled again after
            // either outcome, and the text is cleared only on success.
            send.Click += delegate
            {
                string text = msg.Text.Trim();
                if (text.Length == 0) return;
                string addr = tb != null ? tb.Text.Trim() : "";
                send.Enabled = false;
                sendMsg.ForeColor = muted;
                sendMsg.Text = De ? "Wird gesendet ..." : GalraNo.Lang.Tr(tm.UiLanguage, "Sending ...");
                ThreadPool.QueueUserWorkItem(delegate
                {
                    string err;
                    bool ok = tm.SendMessage(addr, text, out err);
                    try
                    {
                        f.BeginInvoke((MethodInvoker)delegate
                        {
                            if (ok)
                            {
                                sendMsg.ForeColor = good;
                                sendMsg.Text = De ? "Gesendet. Danke!" : GalraNo.Lang.Tr(tm.UiLanguage, "Sent. Thank you!");
                                msg.Clear();
                            }
                            else
                            {
                                sendMsg.ForeColor = bad;
                                sendMsg.Text = err;
                            }
                            send.Enabled = true;
                        });
                    }
                    catch { }
                });
            };
            // Null entries skip controls that were not built because the extension section is
            // absent. The group box colour is set after DialogTheme.Apply, so this value is the
            // one that remains.
            if (dark)
            {
                foreach (Button b in new Button[] { go, send, close })
                    if (b != null) b.BackColor = SystemColors.Control;
                foreach (TextBox b in new TextBox[] { tb, tbComp, msg })
                    if (b != null) b.BorderStyle = BorderStyle.FixedSingle;
                GalraNo.DialogTheme.Apply(f, true);
                fb.ForeColor = ColorTranslator.FromHtml("#F2F4F7");
                // The window handle exists only once created, so the theme is set in
                // HandleCreated.
                msg.HandleCreated += delegate { SetWindowTheme(msg.Handle, "DarkMode_Explorer", null); };
            }
            return f;
        }


        /// <summary>
        /// A null state gives an empty status. Running shows the days left and the end date from
        /// Ext or Exp, Grace shows the HardEnd date, and every other phase gets the restricted-mode
        /// text. All dates are converted to local short dates.
        /// </summary>
        string StatusText(TrialState s, TrialPhase phase, long now)
        {
            if (s == null) return "";
            DateTime end = TrialProtocol.FromUnix(s.Ext > 0 ? s.Ext : s.Exp).ToLocalTime();
            if (phase == TrialPhase.Running)
                return De
                    ? "Ihre Testphase läuft noch " + s.DaysLeft(now) + " Tag(e) (bis " + end.ToShortDateString() + ")."
                    : GalraNo.Lang.Tr(tm.UiLanguage, "Your trial runs for ") + s.DaysLeft(now) + GalraNo.Lang.Tr(tm.UiLanguage, " more day(s) (until ") + end.ToShortDateString() + ").";
            if (phase == TrialPhase.Grace)
            {
                DateTime hard = TrialProtocol.FromUnix(s.HardEnd).ToLocalTime();
                return De
                    ? "Die Testphase ist abgelaufen. Das Programm läuft noch bis " + hard.ToShortDateString() + " weiter - mit Ihrer E-Mail-Adresse verlängern Sie um 14 Tage."
                    : GalraNo.Lang.Tr(tm.UiLanguage, "The trial period has ended. The program keeps working until ") + hard.ToShortDateString() + GalraNo.Lang.Tr(tm.UiLanguage, " - enter your email address to continue for 14 more days.");
            }
            return De
                ? "Die Testphase ist beendet. Das Programm läuft nur noch eingeschränkt. Fragen oder Kaufinteresse? Schreiben Sie uns unten."
                : GalraNo.Lang.Tr(tm.UiLanguage, "The trial has ended. The program now runs in restricted mode. Questions or interested in buying? Write to us below.");
        }

        /// <summary>
        /// Called with the multiline box's handle. Its return value is ignored.
        /// </summary>
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        static extern int SetWindowTheme(IntPtr hwnd, string subAppName, string subIdList);
    }
}
