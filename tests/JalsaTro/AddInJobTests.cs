using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Inventor;
using JalsaTro;
using RalmeNo;
using Xunit;
using Path = System.IO.Path;
using File = System.IO.File;

namespace Tests.JalsaTro
{
    /// <summary>
    /// The plot add-in activated in the CAD stand-in, with the job server (LorleZa.exe) that the add-in
    /// starts itself. The exchange folder (ini) and the auto-converter settings (BrisaRo.xml) beside the
    /// add-in are set for the tests, then restored; Shutdown.xml stops the server.
    /// </summary>
    public class PlotAddInFixture : IDisposable
    {
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        readonly string settingsFile = Path.Combine(Bin, "BrisaRo.xml");
        /// <summary>
        /// Field initializers run before the constructor body, so the ini text is captured before
        /// the constructor rewrites its keys. Dispose writes this text back.
        /// </summary>
        readonly string savedIni = File.ReadAllText(FX64_Utility.CfgPath);
        readonly string savedSettings;
        /// <summary>
        /// Three separate temporary folders: the server exchange folder, the conversion target and
        /// the place where drawings are saved.
        /// </summary>
        public readonly string Exchange = TempDir(), Target = TempDir(), Drawings = TempDir();
        public readonly Inventor.Application App = Inventor.Application.Current;
        public readonly AddInServer AddIn = new AddInServer();
        readonly Form mainFrame = new Form();

        public PlotAddInFixture()
        {
            // null records that no settings file existed, so Dispose deletes the file written here
            // instead of restoring old text.
            savedSettings = File.Exists(settingsFile) ? File.ReadAllText(settingsFile) : null;
            // The local and remote exchange directories both name the one temporary folder, so the
            // add-in and the server read and write the same files.
            FX64_Utility.writeConfigKey("StatusFolder", "LocalServerExchangeDirectory", Exchange, FX64_Utility.CfgPath);
            FX64_Utility.writeConfigKey("StatusFolder", "RemoteServerExchangeDirectory", Exchange, FX64_Utility.CfgPath);
            var settings = new FX64AutoConverterSettings { DefaultConverterTarget = Target, CreateOnClose = true };
            // Only PDF and DXF are switched on, which the auto-convert test checks. CreateOnClose
            // is set for the test that closes a drawing.
            settings.PdfSettings.Activated = settings.DxfSettings.Activated = true;
            FX64Serialization.writeXML(settings, settingsFile);
            // A form that is never shown supplies a real window handle for MainFrameHWND. It is
            // disposed after the add-in is deactivated.
            App.MainFrameHWND = (int)mainFrame.Handle;
            AddIn.Activate(new ApplicationAddInSite(App), true);
        }

        public void Dispose()
        {
            // Order matters: deactivate, ask the server to stop, wait up to 30 seconds for it to
            // be gone, and only then restore the ini and settings files.
            AddIn.Deactivate();
            mainFrame.Dispose();
            File.WriteAllText(Path.Combine(Exchange, "IncomingJobs", "Shutdown.xml"), "");
            // Processes are matched by a loaded module named LorleZa.exe, not by process name. A
            // process whose module list cannot be read counts as not being the server.
            WaitFor(() => !Process.GetProcesses().Any(p => { try { return p.Modules.Cast<ProcessModule>().Any(m => m.ModuleName == "LorleZa.exe"); } catch { return false; } }), 30);
            File.WriteAllText(FX64_Utility.CfgPath, savedIni);
            if (savedSettings == null) File.Delete(settingsFile); else File.WriteAllText(settingsFile, savedSettings);
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "jalsatro-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Polls (keeping the window messages going) until done or the time is up.</summary>
        public static bool WaitFor(Func<bool> done, int seconds)
        {
            // Checks every 100 ms, so 15 seconds means up to 150 checks. DoEvents between sleeps
            // keeps this thread's timers and forms running. The final done() call gives the
            // result, so a condition met during the last sleep still counts.
            for (int i = 0; i < seconds * 10 && !done(); i++) { System.Windows.Forms.Application.DoEvents(); Thread.Sleep(100); }
            return done();
        }

        /// <summary>A drawing of the stand-in saved to a file and left open as the active document.</summary>
        public Document OpenDrawing(string name)
        {
            Document doc = App.Documents.Add(DocumentTypeEnum.kDrawingDocumentObject, "", true);
            // Saving gives the job a real file path. The name is also the suffix that JobLog looks
            // for.
            doc.SaveAs(Path.Combine(Drawings, name + ".idw"), false);
            return doc;
        }

        public void Click(string button)
        {
            // Executes the command definition found by its internal name, as a click on its button
            // would.
            App.CommandManager.ControlDefinitions[button].Execute();
        }

        /// <summary>The job the server wrote back (JobLogs, or FailedJobs) for a drawing.</summary>
        public Job JobLog(string drawing)
        {
            string file = null;
            // Log files end in _<drawing>.xml after some prefix, and both JobLogs and FailedJobs
            // are searched. The wait also requires the file to load as a Job, so a file that
            // cannot be read yet is tried again, for up to 60 seconds.
            WaitFor(() => (file = Directory.GetFiles(Path.Combine(Exchange, "JobLogs"), "*_" + drawing + ".xml")
                .Concat(Directory.GetFiles(Path.Combine(Exchange, "FailedJobs"), "*_" + drawing + ".xml")).FirstOrDefault()) != null
                && Job.UpdateFromJobFile(file) != null, 60);
            // null when no file arrived in time. Otherwise the file is loaded once more for the
            // caller.
            return file == null ? null : Job.UpdateFromJobFile(file);
        }
    }

    public class AddInJobTests : IClassFixture<PlotAddInFixture>
    {
        readonly PlotAddInFixture f;

        public AddInJobTests(PlotAddInFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void PdfButton_ServerConvertsTheJob_AndTheAddInShowsThePopup()
        {
            f.OpenDrawing("Pdf1");
            f.Click("PeldaRix:Convert_to_PDF");

            Job job = f.JobLog("Pdf1");
            Assert.NotNull(job);
            // The PDF button turns on only PDF, not DXF. The exported path may contain
            // backslashes, which are turned into slashes before the File.Exists check.
            Assert.True(job.PDFSettings.Activated);
            Assert.False(job.DXFSettings.Activated);
            Assert.Equal(Job.EnumJobStatus.Done, job.JobStatus);
            Assert.EndsWith("Pdf1.pdf", ((InventorFile)job.DrawingFiles[0]).ExportedFiles[0].File);
            Assert.True(File.Exists(((InventorFile)job.DrawingFiles[0]).ExportedFiles[0].File.Replace('\\', '/')));

            // The server's status message, in the status folder the add-in watches, brings the popup.
            string watched = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Exchange", "Status", "MessageFile.txt");
            // File.Copy refuses to overwrite an existing file, so any earlier file is deleted
            // first, and the watcher then sees a newly created file.
            File.Delete(watched);
            File.Copy(Path.Combine(f.Exchange, "Status", "MessageFile.txt"), watched);
            try
            {
                // Waits up to 15 seconds for any popup. The finally block removes the message file
                // and closes every popup so the next test starts with none.
                Assert.True(PlotAddInFixture.WaitFor(() => System.Windows.Forms.Application.OpenForms.OfType<global::JalsaTro.Dialogs.frmPopup>().Any(), 15));
            }
            finally
            {
                File.Delete(watched);
                foreach (Form popup in System.Windows.Forms.Application.OpenForms.OfType<global::JalsaTro.Dialogs.frmPopup>().ToList()) popup.Close();
            }
        }

        [Fact]
        public void StatusFile_AJobStillRunningFirst_TheFinishedOneAfterItStillBringsThePopup()
        {
            f.OpenDrawing("Pdf2");
            f.Click("PeldaRix:Convert_to_PDF");
            Job done = f.JobLog("Pdf2");
            Assert.NotNull(done);
            // A second job, named with a Running_ prefix, is registered as sent by the add-in, so
            // the message below can list one running job and one finished job.
            f.AddIn.SentConvertJobs.add(new Job { JobName = "Running_" + done.JobName });

            string watched = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Exchange", "Status", "MessageFile.txt");
            File.Delete(watched);
            // Entries are name#Status joined by * between "host;Online%" and "|jobs". The running
            // job comes first and the finished one after it, and the popup must still appear.
            File.WriteAllText(watched, "host;Online%Running_" + done.JobName + "#Running*" + done.JobName + "#Done*|jobs");
            try
            {
                Assert.True(PlotAddInFixture.WaitFor(() => System.Windows.Forms.Application.OpenForms.OfType<global::JalsaTro.Dialogs.frmPopup>().Any(), 15));
            }
            finally
            {
                File.Delete(watched);
                foreach (Form popup in System.Windows.Forms.Application.OpenForms.OfType<global::JalsaTro.Dialogs.frmPopup>().ToList()) popup.Close();
            }
        }

        [Fact]
        public void StatusFile_FailedJob_ThePopupDoesNotSayTheJobFinished()
        {
            var job = new Job { JobName = "FailedJob1", JobStatus = Job.EnumJobStatus.Failed };
            Directory.CreateDirectory(Path.Combine(f.Exchange, "FailedJobs"));
            // The failed job is written to FailedJobs under its own name and registered as sent,
            // then announced with the Failed status in the message below.
            Job.UpdateJobFileWithNewJob(Path.Combine(f.Exchange, "FailedJobs", job.JobName + ".xml"), job);
            f.AddIn.SentConvertJobs.add(job);

            string watched = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Exchange", "Status", "MessageFile.txt");
            File.Delete(watched);
            File.WriteAllText(watched, "host;Online%" + job.JobName + "#Failed|jobs");
            try
            {
                Assert.True(PlotAddInFixture.WaitFor(() => System.Windows.Forms.Application.OpenForms.OfType<global::JalsaTro.Dialogs.frmPopup>().Any(), 15));
                var popup = System.Windows.Forms.Application.OpenForms.OfType<global::JalsaTro.Dialogs.frmPopup>().Single();
                // The popup's single link label must not contain the success text that the
                // language class provides.
                Assert.DoesNotContain(new FX64Language().MsgPopUpFileSuccess(), popup.Controls.OfType<LinkLabel>().Single().Text);
            }
            finally
            {
                File.Delete(watched);
                foreach (Form popup in System.Windows.Forms.Application.OpenForms.OfType<global::JalsaTro.Dialogs.frmPopup>().ToList()) popup.Close();
            }
        }

        [Fact]
        public void RelativeTarget_FilesGoBelowTheWorkingFolder_AndTheLogListsThem()
        {
            // The relative target "Output" is written to the settings, and the working directory
            // is set to the drawings folder. Both are put back in finally.
            string settingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrisaRo.xml"), saved = File.ReadAllText(settingsFile), cwd = System.Environment.CurrentDirectory;
            var settings = FX64Serialization.readXML<FX64AutoConverterSettings>(settingsFile);
            settings.DefaultConverterTarget = "Output";
            FX64Serialization.writeXML(settings, settingsFile);
            System.Environment.CurrentDirectory = f.Drawings;
            try
            {
                f.OpenDrawing("Rel1");
                f.Click("PeldaRix:Convert_to_PDF");

                string pdf = ((InventorFile)f.JobLog("Rel1").DrawingFiles[0]).ExportedFiles[0].File.Replace('\\', '/');
                // The PDF must land below <Drawings>/Output, so the relative target is expected to
                // resolve against the working directory.
                Assert.StartsWith(Path.Combine(f.Drawings, "Output") + "/", pdf);
                Assert.True(File.Exists(pdf));
            }
            finally
            {
                System.Environment.CurrentDirectory = cwd;
                File.WriteAllText(settingsFile, saved);
            }
        }

        [Fact]
        public void ClosingADrawing_AskedYes_QueuesAJobThatClosesItWhenDone()
        {
            Document doc = f.OpenDrawing("Close1");
            // The trial always asks: answer Yes once the prompt is up.
            var answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += (s, e) =>
            {
                Form prompt = System.Windows.Forms.Application.OpenForms.OfType<frmConvertOnCloseConfirmation>().FirstOrDefault();
                if (prompt != null)
                {
                    answer.Stop();
                    typeof(frmConvertOnCloseConfirmation).GetMethod("cmdYes_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(prompt, new object[] { null, EventArgs.Empty });
                }
            };
            answer.Start();
            doc.Close(true);
            answer.Dispose();

            // After Yes, the document must still be open. The closing is handed to the job through
            // CloseDocumentWhenDone.
            Assert.Contains(doc, f.App.Documents.OfType<Document>());
            Job job = f.JobLog("Close1");
            Assert.NotNull(job);
            Assert.True(job.CloseDocumentWhenDone);
            // Here the server converts through its own application object, which does not hold the
            // CAD window's document: the files are written, closing it fails, the job is logged in FailedJobs.
            Assert.Single(Directory.GetFiles(Path.Combine(f.Exchange, "FailedJobs"), "*_Close1.xml"));
            Assert.True(File.Exists(((InventorFile)job.DrawingFiles[0]).ExportedFiles[0].File.Replace('\\', '/')));
        }

        [Fact]
        public void AutoConvertButton_TakesTheFormatsOfTheSettings()
        {
            f.OpenDrawing("Auto1");
            f.Click("PeldaRix:Convert_to_the_configured_formats");

            Job job = f.JobLog("Auto1");
            Assert.NotNull(job);
            // Both formats come from the fixture's settings file. TIFF and DWG stay off, and this
            // button does not ask for the document to be closed.
            Assert.True(job.PDFSettings.Activated && job.DXFSettings.Activated);
            Assert.False(job.TIFFSettings.Activated || job.DWGSettings.Activated);
            Assert.False(job.CloseDocumentWhenDone);
        }

        [Fact]
        public void ConfigurationButton_OpensTheSettingsEditor()
        {
            f.Click("PeldaRix:Configuration");

            // The settings editor opens as a form in this same process, so it appears among the
            // open forms.
            Form editor = System.Windows.Forms.Application.OpenForms.OfType<BrisaRo.frmMain>().FirstOrDefault();
            Assert.NotNull(editor);
            editor.Close();
        }

        [Theory]
        [InlineData("PeldaRix:Info", "")]
        [InlineData("PeldaRix:Online_shop", " 1")]
        public void InfoAndShop_StartTheLicenceProgramForPlot(string button, string tail)
        {
            // /proc/<pid>/cmdline stores each argument followed by a NUL character, so the
            // expected tail is built the same way. The shop button's case adds one more argument,
            // 1.
            string expected = "ElnoNo.exe\u00002\u000011\u00002022\u0000" + PeldaRixVersion.PlotVersionLong + tail.Replace(' ', '\u0000') + "\u0000";
            // Scans the numeric /proc entries for a command line that ends with the tail, so the
            // program's full path does not matter.
            Func<string> started = () => Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d))
                .Where(pid => pid.All(char.IsDigit) && ReadCmdline(pid).EndsWith(expected)).FirstOrDefault();
            f.Click(button);

            string process = null;
            Assert.True(PlotAddInFixture.WaitFor(() => (process = started()) != null, 10));
            // The started program is killed so it does not stay open after the test.
            Process.GetProcessById(int.Parse(process)).Kill();
        }

        static string ReadCmdline(string pid)
        {
            // A process can exit between listing and reading. The empty string it then gives just
            // fails the match.
            try { return File.ReadAllText("/proc/" + pid + "/cmdline"); } catch { return ""; }
        }
    }
}
