/*
 * Runs the vault round trip against a vault created under a temporary server folder. VaultJob
 * seeds it with one drawing and builds a job for it. DownloadVaultFiles copies the drawing into a
 * per-job folder, and AddFilesToVault checks the exported files in next to the drawing. Each check
 * logs in again, so it reads the vault's stored state rather than the job's in-memory objects.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Library;
using RalmeNo;
using Xunit;
using VaultFolder = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder;

namespace Tests.PlotSuite
{
    public class SolviRoTests
    {
        /// <summary>A vault (stand-in server folder) holding $/Designs/Drawing1.idw; returns the job for it.</summary>
        internal static Job VaultJob(out string server)
        {
            // LogIn below opens a vault by the name Vault, the same as this subfolder.
            server = PlotModelTests.TempDir();
            Directory.CreateDirectory(Path.Combine(server, "Vault"));
            string local = PlotModelTests.SaveDrawing(PlotModelTests.TempDir(), "Drawing1.idw", "A");
            var conn = ConnectionManager.LogIn(server, "Vault", "", "", AuthenticationFlags.WindowsAuthentication, null).Connection;
            // Designs is added under folder id 1, which puts the drawing at $/Designs as the
            // summary states.
            var designs = conn.WebServiceManager.DocumentService.AddFolder("Designs", 1, false);
            long drawingId;
            // The added file's iteration id serves as both ids of the VaultFile, and designs.Id
            // serves as its folder. The tests later use that folder to look up exported files by
            // name.
            using (var content = File.OpenRead(local))
                drawingId = conn.FileManager.AddFile(new VaultFolder(conn, designs), "Drawing1.idw", "", DateTime.Now, null, null,
                    Autodesk.Connectivity.WebServices.FileClassification.None, false, content).EntityIterationId;

            // The job is marked as a vault job that checks converted files back in, and it uses
            // Windows authentication with an empty user and password.
            var job = new Job { JobName = "VaultJob1", JobType = Job.EnumJobType.vault, CheckInConvertedFilesInVault = true };
            job.VaultAccess = new FX64VaultAccess { ServerAdress = server, Vault = "Vault", WindowsAuthentication = true };
            job.DrawingFiles.Add(new VaultFile(drawingId, drawingId, designs.Id, 1));
            return job;
        }

        [Fact]
        public void DownloadThenAddExportedFileToTheDrawingsFolder()
        {
            string server;
            Job job = VaultJob(out server);
            string jobs = PlotModelTests.TempDir();

            string download = SolviRo.VaultUtil.DownloadVaultFiles(job, jobs);

            var drawing = (VaultFile)job.DrawingFiles[0];
            // Downloads go into a subfolder named after JobName inside the given folder, and the
            // drawing's FileState.File is set to the local copy. Backslashes in that path are
            // turned into slashes before the existence check.
            Assert.Equal(Path.Combine(jobs, "VaultJob1"), download);
            Assert.True(File.Exists(drawing.FileState.File.Replace('\\', '/')));

            string pdf = Path.Combine(download, "Drawing1.pdf");
            File.WriteAllText(pdf, "%PDF");
            drawing.ExportedFiles.Add(new FileAndStatus(pdf, SuccessEnum.Passed, ""));
            SolviRo.VaultUtil.AddFilesToVault(job);

            var conn = ConnectionManager.LogIn(server, "Vault", "", "", AuthenticationFlags.WindowsAuthentication, null).Connection;
            // Looking up Drawing1.pdf in the drawing's folder, a MasterId other than -1 means the
            // export was added there.
            var found = conn.WebServiceManager.DocumentService.FindFilesByFoldersNamesAndChecksums(new[] { drawing.FolderID }, new[] { "Drawing1.pdf" }, new[] { -1 });
            Assert.NotEqual(-1, found.Single().MasterId);
            Assert.Equal(SuccessEnum.Passed, drawing.ExportedFiles[0].Status);
        }

        [Fact]
        public void ExportCheckedOutByTheUserStaysCheckedOutAfterUpdate()
        {
            string server;
            Job job = VaultJob(out server);
            string download = SolviRo.VaultUtil.DownloadVaultFiles(job, PlotModelTests.TempDir());
            var drawing = (VaultFile)job.DrawingFiles[0];
            string pdf = Path.Combine(download, "Drawing1.pdf");
            File.WriteAllText(pdf, "%PDF");
            drawing.ExportedFiles.Add(new FileAndStatus(pdf, SuccessEnum.Passed, ""));
            SolviRo.VaultUtil.AddFilesToVault(job);

            // the user checks the exported file out for editing, then the job exports it again
            var conn = ConnectionManager.LogIn(server, "Vault", "", "", AuthenticationFlags.WindowsAuthentication, null).Connection;
            var docs = conn.WebServiceManager.DocumentService;
            var added = docs.FindFilesByFoldersNamesAndChecksums(new[] { drawing.FolderID }, new[] { "Drawing1.pdf" }, new[] { -1 }).Single();
            byte[] ticket;
            // The checkout names this machine and the local PDF path. The PDF is then rewritten
            // and added a second time by the same job.
            docs.CheckoutFile(added.Id, Autodesk.Connectivity.WebServices.CheckoutFileOptions.Master, Environment.MachineName, pdf, "", out ticket);
            File.WriteAllText(pdf, "%PDF-2");
            SolviRo.VaultUtil.AddFilesToVault(job);

            // The second add must create version 2 while keeping the user's checkout and leaving
            // the working copy under _Working/Designs writable.
            conn = ConnectionManager.LogIn(server, "Vault", "", "", AuthenticationFlags.WindowsAuthentication, null).Connection;
            var latest = conn.WebServiceManager.DocumentService.GetLatestFileByMasterId(added.MasterId);
            Assert.Equal(2, latest.VerNum);
            Assert.True(latest.CheckedOut);
            Assert.False(new FileInfo(Path.Combine(server, "Vault", "_Working", "Designs", "Drawing1.pdf")).IsReadOnly);
            Assert.Equal(SuccessEnum.Passed, drawing.ExportedFiles[0].Status);
        }

        [Fact]
        public void UnknownVaultDownloadsNothing()
        {
            string server;
            Job job = VaultJob(out server);
            // Archive is not a vault on this server, so the download returns an empty path and
            // sets the drawing's file to an empty string.
            job.VaultAccess.Vault = "Archive";

            Assert.Equal("", SolviRo.VaultUtil.DownloadVaultFiles(job, PlotModelTests.TempDir()));
            Assert.Equal("", ((VaultFile)job.DrawingFiles[0]).FileState.File);
        }
    }
}
