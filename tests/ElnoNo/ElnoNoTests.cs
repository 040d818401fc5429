/*
 * Tests for the licence window, its program entry point, the support mail and licence validation.
 * Private fields are read and set, and click handlers are invoked, through reflection. A WinForms
 * timer polls the open forms so it can answer the dialogs and message boxes that a modal call
 * opens while it runs. Each form test gets its own temporary system folder with a trial ini. Local
 * servers on fixed ports receive the licence requests and the mail.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GalraNo;
using Microsoft.Win32;
using Xunit;

namespace Tests.ElnoNo
{
    /// <summary>The licence and information program ElnoNo.exe (014, 012, 020) and the support mail (015).</summary>
    public class ElnoNoTests
    {
        /// <summary>
        /// Public, non-public, instance and static together, so the helpers reach private fields
        /// and handlers as well as public ones.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// The field is looked up on the runtime type by name. GetField returns null for an unknown
        /// name, so a misspelt field fails with a NullReferenceException rather than an assertion.
        /// </summary>
        static object Get(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }
        static void Set(object o, string name, object value) { o.GetType().GetField(name, Any).SetValue(o, value); }
        /// <summary>
        /// Casts to Control, so the same helper reads labels, text boxes and buttons.
        /// </summary>
        static string Text(object form, string control) { return ((Control)Get(form, control)).Text; }
        /// <summary>
        /// Invokes the handler with a null sender and EventArgs.Empty, so it only works for
        /// handlers that do not use their sender.
        /// </summary>
        static void Click(object form, string handler) { form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { null, EventArgs.Empty }); }

        /// <summary>A system folder with Config\TORDARIX.ini whose [Trial] ServerUrl is the given address, and TMM's Licencing folder.</summary>
        static string SystemDir(string trialUrl = "")
        {
            // The GUID in "N" format gives each call its own folder, so tests never see one
            // another's Config or Licencing files.
            string dir = Path.Combine(Path.GetTempPath(), "elnono-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Config"));
            Directory.CreateDirectory(Path.Combine(dir, "Licencing"));
            // The [Trial] section with ServerUrl is written with CRLF line ends. With the default
            // argument the key is present but empty.
            File.WriteAllText(Path.Combine(dir, "Config", "TORDARIX.ini"), "[Trial]\r\nServerUrl=" + trialUrl + "\r\n");
            return dir;
        }

        /// <summary>Handles the forms that open while a modal call runs (dialogs, message boxes).</summary>
        static System.Windows.Forms.Timer OnOpenForms(Action<Form> handle)
        {
            // A WinForms timer ticks only while the UI thread pumps messages. That happens inside
            // ShowDialog, inside a message box's own loop, or inside Application.DoEvents, so the
            // handler runs exactly while a modal call is waiting.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            // OpenForms is copied to an array first because the handler may close forms, which
            // would change the collection during enumeration.
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) handle(f); };
            timer.Start();
            // Callers wrap the timer in using, so it is disposed, and stops ticking, as soon as
            // the modal call returns.
            return timer;
        }

        static string MessageBoxText(Form f)
        {
            // A message box is recognised by its runtime type name and its private msgbox_text
            // field. Any other form gives null, which is how handlers tell message boxes apart.
            return f.GetType().Name == "MessageBoxForm" ? (string)Get(f, "msgbox_text") : null;
        }

        static void PumpUntil(Func<bool> done)
        {
            // Runs at most 300 rounds of DoEvents plus 50 ms, about 15 s. On timeout it returns
            // silently and leaves the failure to the assertions that follow.
            for (int i = 0; i < 300 && !done(); i++) { Application.DoEvents(); Thread.Sleep(50); }
        }

        [Fact]
        public void Start_FromAddInArguments_ShowsModuleBuildAndTrialState()
        {
            // The test records whether Plot.lic already existed, so afterwards it deletes only a
            // file it created itself.
            string lic = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "Plot.lic");
            bool existed = File.Exists(lic);
            string[] shown = null;
            // The shown == null check captures the three label texts of the first information
            // window only. Closing that window ends the modal run inside Main.
            using (OnOpenForms(f => { if (f is frmSoftwareInformation && shown == null) { shown = new[] { Text(f, "labModuleVal"), Text(f, "labBuildVal"), Text(f, "labLicVal") }; f.Close(); } }))
            {
                // Main is static, so the target is null. The string array is wrapped in an object
                // array as Main's single parameter.
                typeof(global::ElnoNo.Program).GetMethod("Main", Any).Invoke(null, new object[] { new[] { "2", "11", "2022", "11.0.3.7", "1" } });
            }
            if (!existed) File.Delete(lic);
            Assert.Equal(new[] { "Module: TORDARIX Plot", "Build: 11.0.3.7", "License: Not available" }, shown);
        }

        [Theory]
        [InlineData("1 9 2022 1.0.0.0")] // 009's info command; 009 checks Config\FX64.ini [Licencing] LicenceFile
        [InlineData("3 8 2022 3.1.0.0")] // 027's info command; 027 checks Licencing\TMM.lic
        public void LicenceWindow_WritesTheLicenceFileItsAddInChecks(string arguments)
        {
            string[] args = arguments.Split(' ');
            // A first argument of "1" selects the FX64 licence path and any other value selects
            // the TORDARIX one. With the two data rows, "1 9 …" takes FX64 and "3 8 …" takes
            // TORDARIX.
            string lic = args[0] == "1" ? global::ralneDex.FX64_Utility.LicencePath : global::CalteNix.TORDARIX_Utility.LicencePath;
            string kept = lic + ".kept";
            // An existing licence is moved aside, so the assertion sees only a file that the
            // window itself wrote.
            if (File.Exists(lic)) File.Move(lic, kept);
            try
            {
                using (OnOpenForms(f => { if (f is frmSoftwareInformation) f.Close(); }))
                    typeof(global::ElnoNo.Program).GetMethod("Main", Any).Invoke(null, new object[] { args });
                Assert.True(File.Exists(lic), lic);
            }
            finally
            {
                // The written file is removed first so that the kept original can be moved back
                // under its old name.
                File.Delete(lic);
                if (File.Exists(kept)) File.Move(kept, lic);
            }
        }

        [Fact]
        public void ApplyKey_WrongKeyRefusedWithMessage_LicenceFileUnchanged()
        {
            string dir = SystemDir();
            // Constructing the form in the fresh folder must create Licencing\TMM.lic. The
            // ReadAllBytes call below throws if the file does not exist.
            frmSoftwareInformation form = new frmSoftwareInformation(0, 3, 8, "2022", "3.1.0.0", dir);
            string lic = Path.Combine(dir, "Licencing", "TMM.lic");
            // The bytes are taken before the click so the later comparison proves the refused key
            // left the file untouched.
            byte[] before = File.ReadAllBytes(lic);
            ((TextBox)Get(form, "txtActivationKey")).Text = "ABCD-EFGH-IJKL";
            string message = null;
            using (OnOpenForms(f => { if (MessageBoxText(f) != null) { message = MessageBoxText(f); f.Close(); } }))
            {
                // The handler shows its refusal in a message box, which blocks until the timer's
                // handler records the text and closes it.
                Click(form, "cmdApplyAndActivate_Click");
            }
            Assert.Equal("The Serial Key you entered does not belong to TORDARIX TMM!", message);
            Assert.Equal(before, File.ReadAllBytes(lic));
            Assert.Equal("License: Not available", Text(form, "labLicVal"));
        }

        [Fact]
        public void ExtendTrial_RequestRefusedByServer_ExtensionGrantedProvisionally()
        {
            // The trial server address points at the local server on port 8781. The other server
            // test uses 8782, so the two never share a listener.
            string dir = SystemDir("http://127.0.0.1:8781/trialstate.ashx");
            LicenceServerStandIn.LicenceServer server = new LicenceServerStandIn.LicenceServer("http://127.0.0.1:8781/");
            server.Start();
            try
            {
                // an expired managed trial of module 7, as the trial manager keeps it
                Type stateType = typeof(GalraNo.GalraNo).Assembly.GetType("TORDARIX.Trial.TrialState");
                // nonPublic = true lets Activator use a non-public parameterless constructor.
                object state = Activator.CreateInstance(stateType, true);
                // Seconds since the Unix epoch in UTC, the unit of the Start, Exp and LastSeen
                // fields set below.
                long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
                // The trial started 20 days ago and ended 6 days ago, and it was last seen now. It
                // is therefore expired without the clock looking set back. The L suffix keeps the
                // day arithmetic in long.
                Set(state, "Module", 7); Set(state, "Start", now - 20 * 86400L); Set(state, "Exp", now - 6 * 86400L); Set(state, "LastSeen", now);
                stateType.GetMethod("Save").Invoke(state, new object[] { Path.Combine(dir, "Config") });

                frmSoftwareInformation form = new frmSoftwareInformation(0, 7, 1, "2022", "7.0.0.0", dir);
                Assert.Equal("License: Not available (demo)", Text(form, "labLicVal"));
                // Reading Handle creates the form's window handle even though the form is never
                // shown. The local only forces that creation.
                IntPtr handle = form.Handle;
                ((TextBox)Get(form, "trialEmail")).Text = "user@example.com";
                Click(form, "trialGo_Click");
                // trialGo is expected to be disabled while the request runs. Pumping until it is
                // enabled again waits for the request to finish and its results to be shown.
                PumpUntil(() => ((Button)Get(form, "trialGo")).Enabled);

                // The request body starts with the action and the module number.
                Assert.Contains(server.Requests, r => r.StartsWith("a=extend&m=7"));
                Assert.Equal("No connection to the server - the extension is granted provisionally and will be confirmed when a connection is available. Please restart the program.", Text(form, "labDemoDescription"));
                Assert.StartsWith("Trial: 14 day(s) left", Text(form, "labLicVal"));
            }
            finally
            {
                server.Stop();
                // The provisional extension leaves a value "m7" for module 7 under this key.
                // DeleteValue with false does not throw when the value is absent.
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\TORDARIX Software Solutions\Trial", true))
                    if (k != null) k.DeleteValue("m7", false);
            }
        }

        [Fact]
        public void SendQuestion_RefusedByServer_ShowsCodesAnswer()
        {
            string dir = SystemDir("http://127.0.0.1:8782/trialstate.ashx");
            LicenceServerStandIn.LicenceServer server = new LicenceServerStandIn.LicenceServer("http://127.0.0.1:8782/");
            server.Start();
            try
            {
                frmSoftwareInformation form = new frmSoftwareInformation(0, 1, 9, "2022", "1.0.0.0", dir);
                IntPtr handle = form.Handle;
                ((TextBox)Get(form, "contactText")).Text = "Is there a network licence?";
                Click(form, "contactSend_Click");
                PumpUntil(() => ((Button)Get(form, "contactSend")).Enabled);

                // The question appears percent-encoded in the request body, with spaces as %20 and
                // the question mark as %3F.
                Assert.Contains(server.Requests, r => r.StartsWith("a=message&m=1") && r.Contains("msg=Is%20there%20a%20network%20licence%3F"));
                Assert.StartsWith("The message could not be sent (no connection).", Text(form, "contactMsg"));
                // After a failed send the text stays in the box so the user can send it again.
                Assert.Equal("Is there a network licence?", Text(form, "contactText"));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void CopySerial_PutsShownSerialOnClipboard()
        {
            string dir = SystemDir();
            GalraNo.GalraNo licence = new GalraNo.GalraNo(1, 9, "English");
            // The serial is added before the licence is saved as LambdaSpect.lic, which the form
            // for module 1, version 9 reads while it is constructed.
            licence.SerialNumbers.Add("UM10 - gLW0 - v0YQ");
            GalraNo.GalraNo.SaveLicenceToFile(licence, Path.Combine(dir, "Config", "LambdaSpect.lic"));
            frmSoftwareInformation form = new frmSoftwareInformation(0, 1, 9, "2022", "1.0.0.0", dir);
            // The clipboard is preset to "-" so that a clipboard left over from earlier cannot
            // satisfy the assertions.
            Clipboard.SetText("-");

            Click(form, "mnuCopySerialKey_Click");

            // The label shows the serial behind the "Serial key: " prefix. The clipboard must hold
            // exactly the part after it.
            Assert.Equal(Text(form, "labSerialKey"), "Serial key: " + Clipboard.GetText());
            Assert.Contains("UM10", Clipboard.GetText());
        }

        [Fact]
        public void SupportMail_DocumentZippedAndSent_StandInReceivesAttachments()
        {
            string dir = SystemDir();
            string log = Path.Combine(dir, "Client_1.txt");
            string part = Path.Combine(dir, "Bracket.ipt");
            File.WriteAllText(log, "log line");
            File.WriteAllText(part, "part data");
            // The SMTP server listens on port 2525 and stores received mails and their attachments
            // under the Mail folder.
            SmtpStandIn.SmtpServer server = new SmtpStandIn.SmtpServer(2525, Path.Combine(dir, "Mail"));
            server.Start();
            try
            {
                QuavoLix.TORDARIX_Email mail = new QuavoLix.TORDARIX_Email();
                mail.AddRecipientTo("support@vendor.example");
                mail.AddAttachment(log);
                // A sample document is handled apart from plain attachments. When the form
                // attaches it, it is sent zipped.
                mail.AddSampleDocumentFile(part);
                bool filled = false;
                bool sent;
                using (OnOpenForms(f =>
                {
                    // The timer fires every 200 ms while the support form is open. The filled flag
                    // makes it fill and send only once.
                    if (f is QuavoLix.frmSupportMail && !filled)
                    {
                        filled = true;
                        ((TextBox)Get(f, "txtName")).Text = "Anna User";
                        ((TextBox)Get(f, "txtEmail")).Text = "anna@example.com";
                        // The document is attached before sending, so the zipped part goes out
                        // with the mail.
                        Click(f, "cmdAttachDocument_Click");
                        Click(f, "cmdSend_Click");
                    }
                    else if (MessageBoxText(f) != null)
                    {
                        f.Close();
                    }
                }))
                {
                    // SendMailPopup shows the support form modally and returns whether the mail
                    // was sent.
                    sent = mail.SendMailPopup("TORDARIX Plot Support 1.1.2030", "Request code: 1234");
                }

                // GetLastError becomes the assertion message if sending failed.
                Assert.True(sent, mail.GetLastError());
                // Single also asserts that exactly one mail arrived.
                string eml = File.ReadAllText(server.Mails.Single());
                Assert.Contains("Subject: TORDARIX Plot Support 1.1.2030", eml);
                Assert.Contains("Request code: 1234", eml);
                // The attachments are stored in a folder named like the mail file without its
                // extension. Sorted by name, Client_1.txt comes before TORDARIX_Document_… .
                string[] files = Directory.GetFiles(Path.ChangeExtension(server.Mails.Single(), null)).Select(Path.GetFileName).OrderBy(n => n).ToArray();
                Assert.Equal("Client_1.txt", files[0]);
                Assert.StartsWith("TORDARIX_Document_", files[1]);
                // The zip must hold the part under its original file name and with its original
                // content.
                using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(Path.ChangeExtension(server.Mails.Single(), null), files[1])))
                    Assert.Equal("part data", new StreamReader(zip.GetEntry("Bracket.ipt").Open()).ReadToEnd());
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>A licence as the licence file holds it.</summary>
        static GalraNo.GalraNo Licence(string module, string version, int validDays, int subscriptionDays)
        {
            // The constructor's module and version are overwritten through reflection, because the
            // fields hold them as strings.
            GalraNo.GalraNo licence = new GalraNo.GalraNo(1, 1, "English");
            Set(licence, "moduleID", module);
            Set(licence, "versionID", version);
            // Dates are counted from now, so a negative number of days lies in the past.
            Set(licence, "licenseValidUntil", DateTime.Now.AddDays(validDays));
            Set(licence, "subscriptionValidUntil", DateTime.Now.AddDays(subscriptionDays));
            return licence;
        }

        [Theory]
        [InlineData("2", false, "Wrong Product! The serial key you applied is not suitable for TORDARIX LambdaSpect")]
        [InlineData("51", true, "Licence Check Passed!")] // activated licences carry module + 50
        public void ValidateFullLicence_ModuleMustMatch(string module, bool valid, string message)
        {
            string text;
            // The licence is valid for another 30 days with the subscription expired, so only the
            // module decides the result for module 1, version 9.
            Assert.Equal(valid, Licence(module, "9", 30, -1).ValidateFullLicence(1, 9, out text));
            Assert.StartsWith(message, text);
        }

        [Theory]
        [InlineData(-1, false, "Wrong Version! Your serial key is for a different version of TORDARIX LambdaSpect")]
        [InlineData(30, true, "Licence Check Passed!")] // a valid subscription takes the licence to the new version
        public void ValidateFullLicence_NewerVersionNeedsSubscription(int subscriptionDays, bool valid, string message)
        {
            // Version "05" is older than the requested 9. With a valid subscription, validation
            // moves versionID to "9", which the last assertion checks.
            GalraNo.GalraNo licence = Licence("1", "05", 30, subscriptionDays);
            string text;
            Assert.Equal(valid, licence.ValidateFullLicence(1, 9, out text));
            Assert.StartsWith(message, text);
            Assert.Equal(valid ? "9" : "05", Get(licence, "versionID"));
        }

        /// <summary>
        /// Invokes the private GetUniqueHardwareID, so the licence can be bound to the machine
        /// running the test.
        /// </summary>
        static string ThisMachine(GalraNo.GalraNo licence) { return (string)licence.GetType().GetMethod("GetUniqueHardwareID", Any).Invoke(licence, null); }

        [Theory]
        [InlineData(true, true, "Licence Check successful! Your license is activated.")]
        [InlineData(false, false, "Wrong machine! This license was activated on a different machine")]
        public void ValidateFullLicence_ActivatedLicenceBoundToItsMachine(bool thisMachine, bool valid, string message)
        {
            GalraNo.GalraNo licence = Licence("51", "9", -1, -1); // past its date: an activated licence does not expire
            // The fixed string is an ID that cannot be this machine's.
            Set(licence, "hardwareID", thisMachine ? ThisMachine(licence) : "AAAA - BBBB - CCCC");
            string text;
            Assert.Equal(valid, licence.ValidateFullLicence(1, 9, out text));
            Assert.StartsWith(message, text);
        }

        [Theory]
        [InlineData(-9, true, "Licence Check successful! You leased the license until")]
        [InlineData(-10, false, "Leasing Licence expired!")]
        public void ValidateFullLicence_LeasingRunsTenDaysPastItsEnd(int leasingDays, bool valid, string message)
        {
            // Version "99" and expired licence and subscription dates leave the leasing date to
            // decide the result.
            GalraNo.GalraNo licence = Licence("51", "99", -1, -1);
            Set(licence, "hardwareID", ThisMachine(licence));
            // Leasing is set relative to DateTime.Today. An end 9 days ago still passes, and one
            // 10 days ago fails.
            Set(licence, "leasingValidUntil", DateTime.Today.AddDays(leasingDays));
            string text;
            Assert.Equal(valid, licence.ValidateFullLicence(1, 9, out text));
            Assert.StartsWith(message, text);
        }

        [Theory]
        [InlineData(1, true, "Licence Check Passed! The temporary license is valid.")]
        [InlineData(-1, false, "License expired!")]
        public void ValidateFullLicence_TemporaryLicenceValidUntilItsDate(int validDays, bool valid, string message)
        {
            string text;
            // Module "1" and version "9" match, so only the licence date decides: valid for one
            // more day, or expired since yesterday.
            Assert.Equal(valid, Licence("1", "9", validDays, -1).ValidateFullLicence(1, 9, out text));
            Assert.StartsWith(message, text);
        }
    }
}
