/*
 * Runs the job server LorleZa.exe under mono as a separate process. Both exchange directory keys
 * in the ini's [StatusFolder] section point at one temporary folder. Readiness is taken from
 * Status\MessageFile.txt appearing. Each test writes job XML into IncomingJobs, polls JobLogs for
 * a log of the same name, and stops the server by writing an empty Shutdown.xml. xUnit creates one
 * instance per test, so each test saves the ini on construction and restores it in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Library;
using RalmeNo;
using Xunit;

namespace Tests.PlotSuite
{
    /// <summary>The job server as its own program, its exchange folder set in the suite's ini (kept and restored).</summary>
    public class LorleZaTests : IDisposable
    {
        /// <summary>
        /// The field initialiser runs before each test. It holds null when the suite had no ini at
        /// all.
        /// </summary>
        readonly string savedIni = File.Exists(FX64_Utility.CfgPath) ? File.ReadAllText(FX64_Utility.CfgPath) : null;

        public void Dispose()
        {
            // An ini the suite did not have before is deleted, so the tests leave no configuration
            // behind.
            if (savedIni == null) File.Delete(FX64_Utility.CfgPath); else File.WriteAllText(FX64_Utility.CfgPath, savedIni);
        }

        static bool WaitFor(Func<bool> done, int seconds)
        {
            // Polls every 250 ms for up to seconds × 4 rounds. The final done() call lets a
            // condition met on the last round still count.
            for (int i = 0; i < seconds * 4 && !done(); i++) Thread.Sleep(250);
            return done();
        }

        [Fact]
        public void ServerConvertsIncomingJobAndStopsOnShutdownFile()
        {
            string exchange = PlotModelTests.TempDir();
            // The local and remote exchange directories are set to the same folder, so the server
            // reads and writes in one place.
            FX64_Utility.writeConfigKey("StatusFolder", "LocalServerExchangeDirectory", exchange, FX64_Utility.CfgPath);
            FX64_Utility.writeConfigKey("StatusFolder", "RemoteServerExchangeDirectory", exchange, FX64_Utility.CfgPath);
            var job = new Job { JobName = "PdfJob1", Immediately = true };
            job.PDFSettings.Activated = true;
            job.DrawingFiles.Add(new InventorFile(PlotModelTests.SaveDrawing(PlotModelTests.TempDir(), "Drawing1.idw", "A"), 1));

            // UseShellExecute false starts mono directly with the executable from the test's
            // output folder.
            var server = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorleZa.exe")) { UseShellExecute = false });
            try
            {
                // The job is written only after the status file appears, so the server is already
                // watching IncomingJobs.
                Assert.True(WaitFor(() => File.Exists(Path.Combine(exchange, "Status", "MessageFile.txt")), 30));
                FX64Serialization.writeXML(job, Path.Combine(exchange, "IncomingJobs", "PdfJob1.xml"));

                string log = Path.Combine(exchange, "JobLogs", "PdfJob1.xml");
                // UpdateFromJobFile gives null until the server has written a readable log.
                Assert.True(WaitFor(() => Job.UpdateFromJobFile(log) != null, 40));
                Job done = Job.UpdateFromJobFile(log);
                // AnalyzeJob takes the job by ref and sets JobSuccess from the logged results.
                FX64_JobAnalysis.AnalyzeJob(ref done);
                Assert.Equal(Job.EnumJobStatus.Done, done.JobStatus);
                Assert.Equal(AnalysisResultEnum.PlotJobSucceeded, done.JobSuccess);
                // The logged path uses backslashes, which are swapped for slashes so that
                // File.Exists works on this file system.
                Assert.True(File.Exists(((InventorFile)done.DrawingFiles[0]).ExportedFiles[0].File.Replace('\\', '/')));

                File.WriteAllText(Path.Combine(exchange, "IncomingJobs", "Shutdown.xml"), "");
                // An empty Shutdown.xml must end the server within 30 s. The finally block kills
                // it only if the test failed before that.
                Assert.True(server.WaitForExit(30000));
            }
            finally
            {
                if (!server.HasExited) server.Kill();
            }
        }

        /// <summary>The server started on a fresh exchange folder, once it reports itself in its status folder.</summary>
        static Process StartServer(out string exchange)
        {
            exchange = PlotModelTests.TempDir();
            FX64_Utility.writeConfigKey("StatusFolder", "LocalServerExchangeDirectory", exchange, FX64_Utility.CfgPath);
            FX64_Utility.writeConfigKey("StatusFolder", "RemoteServerExchangeDirectory", exchange, FX64_Utility.CfgPath);
            var server = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorleZa.exe")) { UseShellExecute = false });
            string status = Path.Combine(exchange, "Status", "MessageFile.txt");
            // A server that never writes its status file fails the test here, before any job is
            // sent.
            Assert.True(WaitFor(() => File.Exists(status), 30));
            return server;
        }

        static void Stop(Process server, string exchange)
        {
            File.WriteAllText(Path.Combine(exchange, "IncomingJobs", "Shutdown.xml"), "");
            // Unlike the first test, stopping does not assert the exit. A server still running
            // after 30 s is killed.
            if (!server.WaitForExit(30000)) server.Kill();
        }

        static Job PdfJob(string name)
        {
            var job = new Job { JobName = name, Immediately = true };
            job.PDFSettings.Activated = true;
            job.DrawingFiles.Add(new InventorFile(PlotModelTests.SaveDrawing(PlotModelTests.TempDir(), "Drawing1.idw", "A"), 1));
            return job;
        }

        [Fact]
        public void AfterAnUnreadableJobFile_TheNextJobIsConverted()
        {
            string exchange;
            var server = StartServer(out exchange);
            try
            {
                // The XML is cut off after an open element, so it cannot be parsed.
                File.WriteAllText(Path.Combine(exchange, "IncomingJobs", "Broken.xml"), "<Job><JobName>");
                // The pause gives the server time to meet the broken file before the valid job is
                // written.
                Thread.Sleep(1500);
                FX64Serialization.writeXML(PdfJob("PdfJob2"), Path.Combine(exchange, "IncomingJobs", "PdfJob2.xml"));

                string log = Path.Combine(exchange, "JobLogs", "PdfJob2.xml");
                Assert.True(WaitFor(() => Job.UpdateFromJobFile(log) != null, 40));
                Assert.Equal(Job.EnumJobStatus.Done, Job.UpdateFromJobFile(log).JobStatus);
            }
            finally
            {
                Stop(server, exchange);
            }
        }

        [Fact]
        public void VaultJob_IsDownloadedConvertedAndCheckedIn()
        {
            string vault, exchange;
            // VaultJob returns the vault through its out parameter. The job is marked as coming
            // from the vault, to run at once and to export PDF.
            Job job = SolviRoTests.VaultJob(out vault);
            job.CreatedFromVaultJob = true;
            job.Immediately = true;
            job.PDFSettings.Activated = true;
            var server = StartServer(out exchange);
            try
            {
                FX64Serialization.writeXML(job, Path.Combine(exchange, "IncomingJobs", "VaultJob1.xml"));

                string log = Path.Combine(exchange, "JobLogs", "VaultJob1.xml");
                Assert.True(WaitFor(() => Job.UpdateFromJobFile(log) != null, 40));
                // The log's first drawing must have exactly one export, and that export must have
                // passed.
                var drawing = (VaultFile)Job.UpdateFromJobFile(log).DrawingFiles[0];
                Assert.Equal(SuccessEnum.Passed, drawing.ExportedFiles.Single().Status);
                var conn = ConnectionManager.LogIn(vault, "Vault", "", "", AuthenticationFlags.WindowsAuthentication, null).Connection;
                // The test logs into the vault and searches the drawing's folder for Drawing1.pdf.
                // It treats a MasterId of -1 as no checked-in file.
                Assert.NotEqual(-1, conn.WebServiceManager.DocumentService.FindFilesByFoldersNamesAndChecksums(new[] { drawing.FolderID }, new[] { "Drawing1.pdf" }, new[] { -1 }).Single().MasterId);
            }
            finally
            {
                Stop(server, exchange);
            }
        }

        [Fact]
        public void PrintJob_A3Drawing_ComesOutOfThePdfQueueWithItsSheetAndTexts()
        {
            var job = new Job { JobName = "PrintJob1", Immediately = true };
            job.Printer.Activated = true;
            var config = new FX64PrinterConfiguration { ConfigurationName = "Office", ActiveConfiguration = true };
            // Drawing and printer paper are both A3, 297 × 420 mm, on the printer named "PDF".
            config.Printers.Add(new Printer { PrinterName = "PDF", DrawingPaperSize = new FX64PaperSize("DIN A3", 297, 420, "297", "420"), PrinterPaperSize = new FX64PaperSize("A3", 297, 420, "297", "420") });
            job.Printer.Configurations.PrinterConfigurations.Add(config);
            var app = Inventor.Application.Current;
            // The drawing is created invisible, gets one general note at (2, 2), and is saved and
            // closed before the job refers to it.
            var doc = (Inventor.DrawingDocument)app.Documents.Add(Inventor.DocumentTypeEnum.kDrawingDocumentObject, "", false);
            doc.Sheets[1].DrawingNotes.GeneralNotes.AddFitted(app.TransientGeometry.CreatePoint2d(2, 2), "Bracket 7, steel");
            string drawing = Path.Combine(PlotModelTests.TempDir(), "Bracket.idw");
            doc.SaveAs(drawing, false);
            doc.Close(true);
            job.DrawingFiles.Add(new InventorFile(drawing, 1));

            // the PDF queue (cups-pdf) writes each job into the user's ~/PDF
            string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // Existing PDFs are noted, so only files the job produces are examined and deleted.
            string[] before = Directory.Exists(pdfs) ? Directory.GetFiles(pdfs) : new string[0];
            string exchange;
            var server = StartServer(out exchange);
            try
            {
                FX64Serialization.writeXML(job, Path.Combine(exchange, "IncomingJobs", "PrintJob1.xml"));
                Assert.True(WaitFor(() => Job.UpdateFromJobFile(Path.Combine(exchange, "JobLogs", "PrintJob1.xml")) != null, 40));
            }
            finally
            {
                // The server is stopped before the output is checked, because the PDF can appear
                // after the job log.
                Stop(server, exchange);
            }
            string text = "";
            // Each new PDF is turned into text with Ghostscript's txtwrite device on standard
            // output. The last text read becomes the failure message.
            Assert.True(WaitFor(() => Directory.Exists(pdfs) && Directory.GetFiles(pdfs).Except(before).Any(f =>
            {
                var gs = Process.Start(new ProcessStartInfo("gs", "-q -dNOPAUSE -dBATCH -sDEVICE=txtwrite -sOutputFile=- \"" + f + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                text = gs.StandardOutput.ReadToEnd();
                gs.WaitForExit();
                return text.Contains("Bracket 7, steel");
            }), 30), text);
            // A3 in landscape, 420 × 297 mm, shown in centimetres.
            Assert.Contains("Sheet:1 (42 x 29.7 cm)", text);
            // Only the PDFs this test added are removed.
            foreach (string f in Directory.GetFiles(pdfs).Except(before)) File.Delete(f);
        }

        [Fact]
        public void SecondStart_EndsWhileTheFirstServerRuns()
        {
            string exchange;
            var server = StartServer(out exchange);
            try
            {
                var second = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorleZa.exe")) { UseShellExecute = false });
                try
                {
                    // The second start must end by itself within 20 s while the first server keeps
                    // running.
                    Assert.True(second.WaitForExit(20000));
                    Assert.False(server.HasExited);
                }
                finally
                {
                    if (!second.HasExited) second.Kill();
                }
            }
            finally
            {
                Stop(server, exchange);
            }
        }
    }
}
