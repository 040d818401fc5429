using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using RalmeNo;
using Xunit;

namespace Tests.PlotSuite
{
    /// <summary>The job server as its own program, its exchange folder set in the suite's ini (kept and restored).</summary>
    public class LorleZaTests : IDisposable
    {
        readonly string savedIni = File.Exists(FX64_Utility.CfgPath) ? File.ReadAllText(FX64_Utility.CfgPath) : null;

        public void Dispose()
        {
            if (savedIni == null) File.Delete(FX64_Utility.CfgPath); else File.WriteAllText(FX64_Utility.CfgPath, savedIni);
        }

        static bool WaitFor(Func<bool> done, int seconds)
        {
            for (int i = 0; i < seconds * 4 && !done(); i++) Thread.Sleep(250);
            return done();
        }

        [Fact]
        public void ServerConvertsIncomingJobAndStopsOnShutdownFile()
        {
            string exchange = PlotModelTests.TempDir();
            FX64_Utility.writeConfigKey("StatusFolder", "LocalServerExchangeDirectory", exchange, FX64_Utility.CfgPath);
            FX64_Utility.writeConfigKey("StatusFolder", "RemoteServerExchangeDirectory", exchange, FX64_Utility.CfgPath);
            var job = new Job { JobName = "PdfJob1", Immediately = true };
            job.PDFSettings.Activated = true;
            job.DrawingFiles.Add(new InventorFile(PlotModelTests.SaveDrawing(PlotModelTests.TempDir(), "Drawing1.idw", "A"), 1));

            var server = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorleZa.exe")) { UseShellExecute = false });
            try
            {
                Assert.True(WaitFor(() => File.Exists(Path.Combine(exchange, "Status", "MessageFile.txt")), 30));
                FX64Serialization.writeXML(job, Path.Combine(exchange, "IncomingJobs", "PdfJob1.xml"));

                string log = Path.Combine(exchange, "JobLogs", "PdfJob1.xml");
                Assert.True(WaitFor(() => Job.UpdateFromJobFile(log) != null, 40));
                Job done = Job.UpdateFromJobFile(log);
                FX64_JobAnalysis.AnalyzeJob(ref done);
                Assert.Equal(Job.EnumJobStatus.Done, done.JobStatus);
                Assert.Equal(AnalysisResultEnum.PlotJobSucceeded, done.JobSuccess);
                Assert.True(File.Exists(((InventorFile)done.DrawingFiles[0]).ExportedFiles[0].File.Replace('\\', '/')));

                File.WriteAllText(Path.Combine(exchange, "IncomingJobs", "Shutdown.xml"), "");
                Assert.True(server.WaitForExit(30000));
            }
            finally
            {
                if (!server.HasExited) server.Kill();
            }
        }
    }
}
