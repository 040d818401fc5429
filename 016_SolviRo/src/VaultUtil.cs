/*
 * Moves Inventor drawing jobs between an Autodesk Vault and the local disk. DownloadVaultFiles
 * logs in and downloads the latest version of each drawing in a job into a job folder, along with
 * its associated child files when refreshing or CAD export is on. It then calls
 * FileReferenceMapping, which uses MatchLocalFile to repoint references inside the downloaded
 * .iam, .idw and .dwg files to the local copies. AddFilesToVault uploads each exported file into
 * the drawing's Vault folder or a per-format subfolder through AddFileToVault, checking in a new
 * version when a file of that name already exists there. The Job object is the shared state: the
 * download sets DownloadLocation and each file's FileState, and the upload writes each exported
 * file's Status and ErrorInfo and may lower JobSuccess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Web.Services.Protocols;
using AdWs = Autodesk.Connectivity.WebServicesTools;

using RalmeNo;
using TORDARIX_Utility = SolviRo.FX64_Utility;
using Inventor;
using Path = System.IO.Path;

using acWs = Autodesk.Connectivity.WebServices;

namespace SolviRo
{
    /// <summary>
    /// This VaultUtil-Class contains static Methods for access the Vault - download vaultfiles, 
    /// upload exported files into the drawing's vault folder
    /// </summary>
    public class VaultUtil
    {
        /// <summary>
        /// Upload Exported Files to Vault
        /// </summary>
        /// <param name="job"></param>
        public static void AddFilesToVault(Job job)
        {
            // The shared log is opened lazily, so this method can be the first logging call in a
            // run.
            if (TORDARIX_Utility._logFile == null)
                TORDARIX_Utility.NextLog();

            TORDARIX_Utility.Log("AddFilesToVault");

            VaultDownload vault;

            try
            {
                // The VaultDownload instance keeps the session, so it must be the same object that
                // later calls Logout and is passed into AddFileToVault for uploads and the user id
                // check.
                vault = new VaultDownload();
                // Both the service manager and the VaultDownload session are used for every upload
                // below; the using block disposes the manager before Logout is called.
                using (AdWs.WebServiceManager svcMgr = vault.Login(job.VaultAccess, false))
                {
                    // Only drawing entries of type VaultFile are processed; other drawing file
                    // types in the job are skipped here.
                    foreach (VaultFile vilFile in job.DrawingFiles.OfType<RalmeNo.VaultFile>())
                    {
                        // Each exported file is uploaded on its own, so a failure on one file does
                        // not stop the rest.
                        foreach (FileAndStatus exportedFile in vilFile.ExportedFiles)
                        {
                            try
                            {
                                // add file in DrawingPath subfolder into vault
                                AddFileToVault(exportedFile, vilFile.DrawingFileID, svcMgr, job, vault);
                                // A failed file lowers the overall result only from Successful or
                                // None to PartiallySuccessful; a job already marked as failed or
                                // partial keeps its value.
                                if (exportedFile.Status == SuccessEnum.Failed && (job.JobSuccess == AnalysisResultEnum.Successful || job.JobSuccess == AnalysisResultEnum.None))
                                {
                                    job.JobSuccess = AnalysisResultEnum.PartiallySuccessful;
                                }

                            }
                            catch (Exception ex)
                            {
                                // Exceptions thrown out of AddFileToVault are recorded on that
                                // exported file and the loop continues. In this path the job
                                // result is not changed.
                                TORDARIX_Utility.Log("Upload Document to Vault failed: " + ex.Message + Environment.NewLine + ex.StackTrace);
                                exportedFile.ErrorInfo = "Upload Document to Vault failed: " + ex.Message + Environment.NewLine + ex.StackTrace;
                                exportedFile.Status = SuccessEnum.Failed;
                            }
                        }
                    }
                }
                // Logout has its own try so a logout error is only logged and does not hide the
                // uploads that already succeeded.
                try
                {
                    vault.Logout();
                    vault = null;
                    TORDARIX_Utility.Log("AddFileToVault - LogOut successful");
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.Log("AddFilesToVault - LogOut: " + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                // Login failures and any other errors outside the per-file try end up here; they
                // are only logged and the method returns normally.
                TORDARIX_Utility.Log("AddFilesToVault: " + ex.ToString());
            }
        }

        /// <summary>
        /// Add file in DrawingPath subfolder into vault
        /// </summary>
        /// <param name="exportedFile"></param>
        /// <param name="fileID"></param>
        /// <param name="svcMgr"></param>
        /// <param name="job"></param>
        /// <param name="vault"></param>
        private static void AddFileToVault(FileAndStatus exportedFile, Int64 fileID, AdWs.WebServiceManager svcMgr, Job job, VaultDownload vault)
        {
            try
            {
                // The check-in comment follows the UI language: the German text is used only when
                // the language is exactly "Deutsch", otherwise the English one.
                string vaultcomment = "";
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    vaultcomment = "Von TORDARIX Plot eingefügt";
                }
                else
                {
                    vaultcomment = "Inserted by TORDARIX Plot";
                }

                // The drawing's master id gives every Vault folder the drawing lives in, and the
                // exported file is handled once per folder, so a drawing in two folders gets two
                // uploads.
                acWs.Folder[] folders = svcMgr.DocumentService.GetFoldersByFileMasterId(svcMgr.DocumentService.GetFileById(fileID).MasterId);

                // A missing local file marks both the exported file and the whole job as errors
                // and returns before any Vault changes are made.
                if (!File.Exists(exportedFile.File))
                {
                    TORDARIX_Utility.Log("Could not upload " + exportedFile.File + Environment.NewLine + "File doesn't exist!");
                    job.JobStatus = Job.EnumJobStatus.Error;
                    exportedFile.ErrorInfo = "Could not upload " + exportedFile.File + Environment.NewLine + "File doesn't exist!";
                    exportedFile.Status = SuccessEnum.Failed;
                    return;
                }

                // One read-only stream is opened and passed to every upload or check-in for all
                // the folders in the loop below.
                using (FileStream fileToCheckIn = new FileStream(exportedFile.File, FileMode.Open, FileAccess.Read))
                {

                    Int64 subfolderId;
                    // Each pass first finds the target folder id for the duplicate check, then
                    // either checks in a new version or uploads a new file.
                    foreach (acWs.Folder folder in folders) // folders for FileMasterId
                    {
                        try
                        {

                            // This defaults to the drawing's own folder; it is replaced only when
                            // the matching per-format subfolder already exists.
                            subfolderId = folder.Id;

                            // get Subfolders
                            acWs.Folder[] subfolders = svcMgr.DocumentService.GetFoldersByParentId(folder.Id, false);
                            // Subfolders are only read here, never created; creation happens later
                            // on the new-file path.
                            if (subfolders != null)
                            {
                                // Path.GetExtension includes the dot and is lower-cased, so
                                // "Plan.PDF" becomes ".pdf" and selects this branch when both PDF
                                // folder settings are on.
                                if ((Path.GetExtension(exportedFile.File).ToLower().Equals("pdf") || Path.GetExtension(exportedFile.File).ToLower().Equals(".pdf"))
                                    && job.PDFSettings.SaveInDrawingPath && job.PDFSettings.CreatePDFSubFolder)
                                {
                                    // The subfolder names searched for here (PDF, TIFF, JPEG, DWG,
                                    // DXF) must match the names given when they are created below,
                                    // or the existing file will not be found.
                                    acWs.Folder pdfFolder = subfolders.FirstOrDefault(folder1 => folder1.Name == "PDF");
                                    if (pdfFolder != null)
                                        subfolderId = pdfFolder.Id;
                                }
                                else if ((Path.GetExtension(exportedFile.File).ToLower().Equals("tif") || Path.GetExtension(exportedFile.File).ToLower().Equals(".tif"))
                                    && job.TIFFSettings.SaveInDrawingPath && job.TIFFSettings.CreateTIFFSubFolder)
                                {
                                    acWs.Folder tifFolder = subfolders.FirstOrDefault(folder1 => folder1.Name == "TIFF");
                                    if (tifFolder != null)
                                        subfolderId = tifFolder.Id;
                                }
                                else if ((Path.GetExtension(exportedFile.File).ToLower().Equals("jpg") || Path.GetExtension(exportedFile.File).ToLower().Equals(".jpg"))
                                    && job.JPEGSettings.SaveInDrawingPath && job.JPEGSettings.CreateJPEGSubFolder)
                                {
                                    acWs.Folder jpgFolder = subfolders.FirstOrDefault(folder1 => folder1.Name == "JPEG");
                                    if (jpgFolder != null)
                                        subfolderId = jpgFolder.Id;
                                }
                                else if ((Path.GetExtension(exportedFile.File).ToLower().Equals("dwg") || Path.GetExtension(exportedFile.File).ToLower().Equals(".dwg"))
                                    && job.DWGSettings.SaveInDrawingPath && job.DWGSettings.CreateDWGSubFolder)
                                {
                                    acWs.Folder dwgFolder = subfolders.FirstOrDefault(folder1 => folder1.Name == "DWG");
                                    if (dwgFolder != null)
                                        subfolderId = dwgFolder.Id;
                                }
                                else if ((Path.GetExtension(exportedFile.File).ToLower().Equals("dxf") || Path.GetExtension(exportedFile.File).ToLower().Equals(".dxf"))
                                    && job.DXFSettings.SaveInDrawingPath && job.DXFSettings.CreateDXFSubFolder)
                                {
                                    acWs.Folder dxfFolder = subfolders.FirstOrDefault(folder1 => folder1.Name == "DXF");
                                    if (dxfFolder != null)
                                        subfolderId = dxfFolder.Id;
                                }
                                else
                                {
                                    // Other extensions are compared against the job's CAD export
                                    // formats; a matching format names its subfolder by its
                                    // DisplayName.
                                    foreach (TORDARIX_CadFormat cadformat in job.CADSettings.ExportFormats)
                                    {
                                        // The format extension is accepted with or without its
                                        // dot, e.g. ".stp" or "stp". When several formats match,
                                        // the last one that has an existing subfolder sets
                                        // subfolderId.
                                        if ((Path.GetExtension(exportedFile.File).ToLower().Equals(cadformat.Extension) || Path.GetExtension(exportedFile.File).ToLower().Equals(cadformat.Extension.Replace(".", ""))) && job.CADSettings.SaveInDrawingPath && job.CADSettings.CreateSubFolderCAD)
                                        {
                                            acWs.Folder cadFolder = subfolders.FirstOrDefault(folder1 => folder1.Name == cadformat.DisplayName);
                                            if (cadFolder != null)
                                                subfolderId = cadFolder.Id;
                                        }
                                    }
                                }
                            }

                            // check if exist
                            // get the latest version of the file by the name
                            acWs.File[] fileArr = svcMgr.DocumentService.FindFilesByFoldersNamesAndChecksums(new long[] { subfolderId }, new[] { Path.GetFileName(exportedFile.File) }, new[] { -1 });
                            // Results whose MasterId is -1 are left out. If anything remains, only
                            // the first master id is used to find the current version.
                            long[] fileMasterIds = fileArr.Where(ff => ff.MasterId != -1).Select(ff => ff.MasterId).ToArray();
                            acWs.File latestFile = null;
                            // If no master id is found, latestFile stays null and the file is
                            // handled as new below.
                            if (fileMasterIds.Length > 0)
                            {
                                latestFile = svcMgr.DocumentService.GetLatestFileByMasterId(fileMasterIds[0]);
                            }
                            else
                            { // if no find, add new one
                                latestFile = null;
                            }
                            // if drawing file already there
                            if (latestFile != null)
                            {
                                acWs.File uploadedFile = null;
                                bool checkedOutYourSelf = false;

                                // An existing file can only be updated through a checkout, so its
                                // checkout state decides whether to reuse, check out, or skip.
                                if (latestFile.CheckedOut)
                                {
                                    // A checkout held by the same Vault user as this session is
                                    // reused instead of checking out again; the flag tells
                                    // CheckInFile that this is the case.
                                    if (latestFile.CkOutUserId == vault.UserID) // if checked out in our user account, use this copy
                                    {
                                        uploadedFile = latestFile;
                                        checkedOutYourSelf = true;
                                    }
                                    else // if checked out by someone else don't update
                                    {
                                        // Another user's checkout marks this exported file Failed
                                        // and moves on to the next parent folder without changing
                                        // the Vault file.
                                        TORDARIX_Utility.Log("Failed to checkout file " + latestFile.Name + " for update. File is already Checked out. Skip file and proceed.");
                                        exportedFile.ErrorInfo += "Failed to checkout file for update! File was checked out by another user";
                                        exportedFile.Status = SuccessEnum.Failed;
                                        continue;
                                    }
                                }
                                else // open file for update
                                {
                                    // The checkout records this machine and the local export path.
                                    // The File it returns is the one that CheckInFile then updates
                                    // with the new content.
                                    uploadedFile = svcMgr.DocumentService.CheckoutFile(latestFile.Id, acWs.CheckoutFileOptions.Master, Environment.MachineName, exportedFile.File, "checked out by TORDARIX Plot", out _);
                                }

                                // update the file
                                vault.CheckInFile(fileToCheckIn, uploadedFile, "updated by TORDARIX Plot", checkedOutYourSelf);
                            }
                            else
                            { // add new file

                                // start of extension check for subfolder

                                if ((Path.GetExtension(exportedFile.File).ToLower().Equals("pdf") || Path.GetExtension(exportedFile.File).ToLower().Equals(".pdf"))
                                    && job.PDFSettings.SaveInDrawingPath && job.PDFSettings.CreatePDFSubFolder)
                                {
                                    // New PDF files go to a "PDF" subfolder of the drawing folder.
                                    // It is looked up by full path first, and created only if that
                                    // lookup fails.
                                    acWs.Folder pdfFolder = null;
                                    try
                                    {
                                        // A SOAP error from the path lookup is taken to mean the
                                        // folder does not exist and leads to the AddFolder call.
                                        pdfFolder = svcMgr.DocumentService.GetFolderByPath(folder.FullName + "/PDF");
                                    }
                                    catch (SoapException ex)
                                    {
                                        pdfFolder = null;
                                    }
                                    // if not found we will create the subfolder
                                    if (pdfFolder == null)
                                    {
                                        try
                                        {

                                            // The new folder is created directly under the
                                            // drawing's folder, matching the "PDF" name used in
                                            // the lookup above.
                                            pdfFolder = svcMgr.DocumentService.AddFolder("PDF", folder.Id, false);

                                        }
                                        catch (Exception ex)
                                        {
                                            TORDARIX_Utility.Log("create PDF subfolder in vault failed! - PDF files are saved in the drawing's folder now" + ex.Message + ex.StackTrace);
                                            // If the subfolder cannot be created, the file is
                                            // uploaded into the drawing's own folder instead of
                                            // failing.
                                            pdfFolder = folder;
                                        }
                                    }
                                    // The upload carries the language-dependent comment chosen at
                                    // the top of the method.
                                    vault.UploadFile(fileToCheckIn, pdfFolder.Id, exportedFile.File, vaultcomment);
                                }
                                else if ((Path.GetExtension(exportedFile.File).ToLower().Equals("tif") || Path.GetExtension(exportedFile.File).ToLower().Equals(".tif"))
                                    && job.TIFFSettings.SaveInDrawingPath && job.TIFFSettings.CreateTIFFSubFolder)
                                {
                                    // TIFF handling works the same way as the PDF branch, with the
                                    // subfolder named "TIFF".
                                    acWs.Folder tifFolder = null;
                                    try
                                    {
                                        tifFolder = svcMgr.DocumentService.GetFolderByPath(folder.FullName + "/TIFF");
                                    }
                                    catch (SoapException ex)
                                    {
                                        tifFolder = null;
                                    }
                                    // if not found we will create the subfolder
                                    if (tifFolder == null)
                                    {
                                        try
                                        {

                                            tifFolder = svcMgr.DocumentService.AddFolder("TIFF", folder.Id, false);

                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed folder creation is only logged; the
                                            // exported file is not marked as failed.
                                            TORDARIX_Utility.Log("create TIFF subfolder in vault failed! - TIFF files are saved in the drawing's folder now" + ex.Message + ex.StackTrace);
                                            tifFolder = folder;
                                        }
                                    }
                                    vault.UploadFile(fileToCheckIn, tifFolder.Id, exportedFile.File, vaultcomment);
                                }
                                else if ((Path.GetExtension(exportedFile.File).ToLower().Equals("jpg") || Path.GetExtension(exportedFile.File).ToLower().Equals(".jpg"))
                                    && job.JPEGSettings.SaveInDrawingPath && job.JPEGSettings.CreateJPEGSubFolder)
                                {
                                    // JPEG handling works the same way as the PDF branch, with the
                                    // subfolder named "JPEG" for ".jpg" files.
                                    acWs.Folder jpgFolder = null;
                                    try
                                    {
                                        jpgFolder = svcMgr.DocumentService.GetFolderByPath(folder.FullName + "/JPEG");
                                    }
                                    catch (SoapException ex)
                                    {
                                        jpgFolder = null;
                                    }
                                    // if not found we will create the subfolder
                                    if (jpgFolder == null)
                                    {
                                        try
                                        {

                                            jpgFolder = svcMgr.DocumentService.AddFolder("JPEG", folder.Id, false);

                                        }
                                        catch (Exception ex)
                                        {
                                            TORDARIX_Utility.Log("create JPEG subfolder in vault failed! - JPEG files are saved in the drawing's folder now" + ex.Message + ex.StackTrace);
                                            jpgFolder = folder;
                                        }
                                    }
                                    vault.UploadFile(fileToCheckIn, jpgFolder.Id, exportedFile.File, vaultcomment);
                                }
                                else if ((Path.GetExtension(exportedFile.File).ToLower().Equals("dwg") || Path.GetExtension(exportedFile.File).ToLower().Equals(".dwg"))
                                    && job.DWGSettings.SaveInDrawingPath && job.DWGSettings.CreateDWGSubFolder)
                                {
                                    // DWG handling works the same way as the PDF branch, with the
                                    // subfolder named "DWG".
                                    acWs.Folder dwgFolder = null;
                                    try
                                    {
                                        dwgFolder = svcMgr.DocumentService.GetFolderByPath(folder.FullName + "/DWG");
                                    }
                                    catch (SoapException ex)
                                    {
                                        dwgFolder = null;
                                    }
                                    // if not found we will create the subfolder
                                    if (dwgFolder == null)
                                    {
                                        try
                                        {

                                            dwgFolder = svcMgr.DocumentService.AddFolder("DWG", folder.Id, false);

                                        }
                                        catch (Exception ex)
                                        {
                                            TORDARIX_Utility.Log("create DWG subfolder in vault failed! - DWG files are saved in the drawing's folder now" + ex.Message + ex.StackTrace);
                                            dwgFolder = folder;
                                        }
                                    }
                                    vault.UploadFile(fileToCheckIn, dwgFolder.Id, exportedFile.File, vaultcomment);
                                }
                                else if ((Path.GetExtension(exportedFile.File).ToLower().Equals("dxf") || Path.GetExtension(exportedFile.File).ToLower().Equals(".dxf"))
                                    && job.DXFSettings.SaveInDrawingPath && job.DXFSettings.CreateDXFSubFolder)
                                {
                                    // DXF handling works the same way as the PDF branch, with the
                                    // subfolder named "DXF".
                                    acWs.Folder dxfFolder = null;
                                    try
                                    {
                                        dxfFolder = svcMgr.DocumentService.GetFolderByPath(folder.FullName + "/DXF");
                                    }
                                    catch (SoapException ex)
                                    {
                                        dxfFolder = null;
                                    }
                                    // if not found we will create the subfolder
                                    if (dxfFolder == null)
                                    {
                                        try
                                        {

                                            dxfFolder = svcMgr.DocumentService.AddFolder("DXF", folder.Id, false);

                                        }
                                        catch (Exception ex)
                                        {
                                            TORDARIX_Utility.Log("create DXF subfolder in vault failed! - DXF files are saved in the drawing's folder now" + ex.Message + ex.StackTrace);
                                            dxfFolder = folder;
                                        }
                                    }
                                    vault.UploadFile(fileToCheckIn, dxfFolder.Id, exportedFile.File, vaultcomment);
                                } else if (job.CADSettings.SaveInDrawingPath && job.CADSettings.CreateSubFolderCAD)
                                {
                                    // This branch is reached whenever the CAD subfolder settings
                                    // are on, but a file is uploaded only if one of the export
                                    // formats matches its extension.
                                    foreach (TORDARIX_CadFormat cadformat in job.CADSettings.ExportFormats)
                                    {
                                        // Same comparison as in the lookup above, so a new file
                                        // lands in the subfolder that the duplicate check searches
                                        // on a later run.
                                        if (Path.GetExtension(exportedFile.File).ToLower().Equals(cadformat.Extension) || Path.GetExtension(exportedFile.File).ToLower().Equals(cadformat.Extension.Replace(".", "")))
                                        {
                                            acWs.Folder cadFolder = null;
                                            try
                                            {
                                                // The CAD subfolder is named after the format's
                                                // DisplayName, both in the path lookup and in
                                                // AddFolder.
                                                cadFolder = svcMgr.DocumentService.GetFolderByPath(folder.FullName + "/" + cadformat.DisplayName);
                                            }
                                            catch (SoapException ex)
                                            {
                                                cadFolder = null;
                                            }
                                            // if not found we will create the subfolder
                                            if (cadFolder == null)
                                            {
                                                try
                                                {

                                                    // The DisplayName goes into the folder name
                                                    // unchanged, so two formats with the same display
                                                    // name share one subfolder.
                                                    cadFolder = svcMgr.DocumentService.AddFolder(cadformat.DisplayName, folder.Id, false);

                                                }
                                                catch (Exception ex)
                                                {
                                                    TORDARIX_Utility.Log($"create subfolder for {cadformat.DisplayName} in vault failed! - files are saved in the drawing's folder now" + ex.Message + ex.StackTrace);
                                                    cadFolder = folder;
                                                }
                                            }
                                            // Each matching format triggers its own upload from
                                            // the same stream.
                                            vault.UploadFile(fileToCheckIn, cadFolder.Id, exportedFile.File, vaultcomment);
                                        }
                                    }
                                }
                                else
                                {
                                    // With no subfolder setting that applies, the file is uploaded
                                    // straight into the drawing's folder.
                                    vault.UploadFile(fileToCheckIn, folder.Id, exportedFile.File, vaultcomment);
                                }//end extension check

                            }
                        }
                        catch (Exception ex)
                        {
                            // The error is added to any text already in ErrorInfo, so failures
                            // from several parent folders all show up on the same exported file.
                            TORDARIX_Utility.Log("Unexpected Error: " + ex.ToString());
                            exportedFile.ErrorInfo += $"Unexpected Error: " + ex.ToString();
                            // The exported file is marked Failed, and any parent folders still
                            // left are processed.
                            exportedFile.Status = SuccessEnum.Failed;
                            continue;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors before the folder loop, such as a bad drawing file id or a failure
                // opening the stream, end the method here with the file marked Failed.
                TORDARIX_Utility.Log("AddFileToVault: " + ex.ToString());
                exportedFile.ErrorInfo += "AddFileToVault: " + ex.ToString();
                exportedFile.Status = SuccessEnum.Failed;
            }
        }

        /// <summary>
        /// Download Vaultfiles into temp-Directory
        /// </summary>
        /// <param name="job"></param>
        /// <param name="_serverJobsFolder"></param>
        /// <returns></returns>
        public static string DownloadVaultFiles(Job job, string _serverJobsFolder)
        {
            // Opens the shared log lazily, the same way as in AddFilesToVault.
            if (TORDARIX_Utility._logFile == null)
                TORDARIX_Utility.NextLog();

            // The VaultDownload object is created outside the try so that the finally block can
            // always call Logout on it, even for jobs that are not Vault jobs.
            VaultDownload vault = new VaultDownload();
            AdWs.WebServiceManager svcMgr = null;

            try
            {
                // For jobs that are not Vault jobs nothing is downloaded, and the method returns
                // the DownloadLocation already stored on the job.
                if (job.JobType == Job.EnumJobType.vault)
                {
                    try
                    {
                        // The second login argument is the inverse of the job's check-in setting.
                        svcMgr = vault.Login(job.VaultAccess, !job.CheckInConvertedFilesInVault);
                    }
                    catch (Exception ex)
                    {
                        // On a login failure the method returns an empty string; the finally block
                        // still runs Logout, but CreatedFromVaultJob is not set.
                        TORDARIX_Utility.Log("Exception beim Vault Login: " + ex.ToString());
                        return "";
                    }

                    string filename = string.Empty;
                    // The target root is either the active Inventor project's workspace or the
                    // server jobs folder; in both cases a subfolder named after the job is added.
                    if (job.DownloadVaultfilesToWorkspace)
                    {
                        // An Apprentice server is opened just to read the active design project's
                        // workspace path, and is closed right away.
                        Inventor.ApprenticeServer oAprServer = new Inventor.ApprenticeServerComponentClass();
                        string WorkspacePath = oAprServer.DesignProjectManager.ActiveDesignProject.WorkspacePath;
                        oAprServer.Close();

                        job.DownloadLocation = Path.Combine(WorkspacePath, job.JobName);
                    }
                    else
                    {
                        // Quotes are removed from the jobs folder so that a quoted argument such
                        // as "C:\Jobs" works with Path.Combine.
                        if (_serverJobsFolder.Contains("\""))
                            _serverJobsFolder = _serverJobsFolder.Replace("\"","");
                        job.DownloadLocation = Path.Combine(_serverJobsFolder, job.JobName);
                    }
                    
                    // The folder is created if needed; an existing folder is reused and its
                    // contents are kept.
                    if (!Directory.Exists(job.DownloadLocation))
                        Directory.CreateDirectory(job.DownloadLocation);

                    TORDARIX_Utility.Log("Download Vault Files - download Dir: " + job.DownloadLocation);

                    TORDARIX_Utility.Log("job.DrawingFiles.Count: " + job.DrawingFiles.Count);
                    List<string> downloadedFilenames = new List<string>();
                    // Every downloaded name is collected across all drawings, so references can
                    // later be mapped to any file from this job.
                    foreach (VaultFile vaultFile in job.DrawingFiles.OfType<RalmeNo.VaultFile>())
                    {
                        TORDARIX_Utility.Log("Current VaultFile DrawingFileID: " + vaultFile.DrawingFileID);
                        // Die DrawingFileId ist die Version, die bei der Job Erstellung aktuell war.

                        // give option not to download referenced documents
                        if (job.ForceRefreshing || job.CADSettings.Activated)  // 20190314 added cad check for cad checkboxes
                        {
                            // Associated files are downloaded only when the job forces refreshing
                            // or CAD export is activated.
                            TORDARIX_Utility.Log("Download associated Files");
                            // get drawing file and download latest version
                            acWs.File DrawingFile = svcMgr.DocumentService.GetFileById(vaultFile.DrawingFileID);
                            TORDARIX_Utility.Log("Current Autodesk.Connectivity.WebServices.File Name: " + DrawingFile.Name);
                            TORDARIX_Utility.Log("Current file MasterID: " + DrawingFile.MasterId);

                            long fileMasterID;
                            acWs.File DrawingFileLatest;
                            long drawingFileId;

                            // The stored id may point to an older version; going through the
                            // master id finds the latest version, whose associations are then
                            // read.
                            fileMasterID = DrawingFile.MasterId;
                            DrawingFileLatest = svcMgr.DocumentService.GetLatestFileByMasterId(fileMasterID);
                            TORDARIX_Utility.Log("Latest Version File Name: " + DrawingFileLatest.Name);

                            drawingFileId = DrawingFileLatest.Id;
                            TORDARIX_Utility.Log("Download files for drawingFileId: " + drawingFileId.ToString());

                            acWs.FileAssocArray[] result;
                            // Associations are read only for the latest drawing version.
                            // Attachments are requested as child files, and standard attachments
                            // are included but hidden ones are not.
                            result = svcMgr.DocumentService.GetFileAssociationsByIds(
                                new Int64[] { drawingFileId }, // <== Wir haben nurnen File.
                                // http://adndevblog.typepad.com/manufacturing/2012/07/retrieving-file-associations-from-vault.html
                                acWs.FileAssociationTypeEnum.None,
                                false,
                                acWs.FileAssociationTypeEnum.Attachment, // Das Bild, das in der IDW drinstekct. SQL: MINUS-Operator
                                true, // includeStandardAttachments
                                false, // IncludeHidden - Unhidding a relationship:
                                //http://adndevblog.typepad.com/manufacturing/2012/12/unhiding-a-relationship.html
                                false
                            );

                            // An empty result leaves only the drawing itself to be downloaded.
                            if (result.Length > 0)
                            {
                                foreach (acWs.FileAssocArray array in result)
                                {
                                    foreach (acWs.FileAssoc assoc in array.FileAssocs)
                                    {
                                        // Each child is downloaded at its own latest version, not
                                        // at the version stored in the association.
                                        long fileVersionId = svcMgr.DocumentService.GetLatestFileByMasterId(assoc.CldFile.MasterId).Id;
                                        // The name returned by DownloadFile is treated as relative
                                        // to the download folder, both here and when references
                                        // are mapped.
                                        String tmpFilename = vault.DownloadFile(fileVersionId, job.DownloadLocation);
                                        downloadedFilenames.Add(tmpFilename);
                                        TORDARIX_Utility.Log("Download associated file; ID: " + fileVersionId.ToString() + " filename: " + tmpFilename);
                                    }
                                }
                            }
                        }
                        // Read the drawing filename
                        //http://adndevblog.typepad.com/manufacturing/2012/10/how-to-retrieve-a-vault-files-master-id.html
                        // Using RevisionId property (instead of the MasterId property) on File object

                        acWs.File DrawingFile2 = svcMgr.DocumentService.GetFileById(vaultFile.DrawingFileID);
                        TORDARIX_Utility.Log("DrawingFile Name: " + DrawingFile2.Name);
                        TORDARIX_Utility.Log("Current file MasterID: " + DrawingFile2.MasterId);

                        long fileMasterID2;
                        acWs.File DrawingFileLatest2;
                        long drawingFileId2;

                        // The drawing is downloaded at its latest version as well, so the local
                        // copy can be newer than the version recorded when the job was created.
                        fileMasterID2 = DrawingFile2.MasterId;
                        DrawingFileLatest2 = svcMgr.DocumentService.GetLatestFileByMasterId(fileMasterID2);
                        TORDARIX_Utility.Log("Latest Drawing Version File Name: " + DrawingFileLatest2.Name);

                        drawingFileId2 = DrawingFileLatest2.Id;
                        TORDARIX_Utility.Log("latest drawing version Id: " + drawingFileId2.ToString());

                        filename = vault.DownloadFile(
                            // Wir haben die MasterId vom File. Jetzt brauchen wir den akteullen Stand fürn Download.
                            svcMgr.DocumentService.GetLatestFileByMasterId(
                                svcMgr.DocumentService.GetFileById(vaultFile.DrawingFileID).MasterId
                            ).Id, job.DownloadLocation);

                        // The drawing name joins the list so that references from other downloaded
                        // drawings or assemblies can also be redirected to it.
                        downloadedFilenames.Add(filename);
                        TORDARIX_Utility.Log("Download drawing file - filename: " + filename);


                        TORDARIX_Utility.Log("File: " + vaultFile.DrawingFileID + " MasterFile: " + vaultFile.MasterFileID + " FolderID: " + vaultFile.FolderID);
                        // Later processing works on this local path, e.g. "D:\Jobs\Job1" plus
                        // "A100.idw" gives "D:\Jobs\Job1\A100.idw".
                        vaultFile.FileState.File = job.DownloadLocation + "\\" + filename;

                        // new path to file downloaded from vault for Amendment Setting...
                        TORDARIX_Utility.Log("oVaultFile.FileState.File: " + vaultFile.FileState.File);

                        TORDARIX_Utility.Log("-------------------- file processed, go to next file ------------------");

                    } // END foreach (VaultFile vaultFile
                    // References are rewritten only once every drawing and associated file has
                    // been downloaded, because a reference may point to a file from another
                    // drawing in the job.
                    FileReferenceMapping(downloadedFilenames, job.DownloadLocation);

                    //#34257 BOM-Watermark   ... Wasserzeichen fehlende Position
                    if (job.WaterMarkDefinition != null && job.WaterMarkDefinition.WatermarkType == TORDARIX_WatermarkDefinition.WatermarkTypeEnum.BOM_Quantity_Text)
                    {
                        // For BOM quantity watermarks, the parent assembly given in the watermark
                        // settings is downloaded at its latest version as well.
                        TORDARIX_Utility.Log("BOM Watermark Vault Assembly download");
                        // get drawing file and download latest version

                        acWs.File DrawingFile3 = svcMgr.DocumentService.GetFileById(job.WaterMarkDefinition.VaultParentAssemblyID);
                        TORDARIX_Utility.Log("DrawingFile Name: " + DrawingFile3.Name);
                        TORDARIX_Utility.Log("Current file MasterID: " + DrawingFile3.MasterId);

                        long fileMasterID3;
                        acWs.File DrawingFileLatest3;
                        long drawingFileId3;

                        fileMasterID3 = DrawingFile3.MasterId;
                        DrawingFileLatest3 = svcMgr.DocumentService.GetLatestFileByMasterId(fileMasterID3);
                        TORDARIX_Utility.Log("Latest Drawing Version File Name: " + DrawingFileLatest3.Name);

                        drawingFileId3 = DrawingFileLatest3.Id;

                        // This assembly is not added to downloadedFilenames, so its references are
                        // not remapped.
                        filename = vault.DownloadFile(drawingFileId3, job.DownloadLocation);
                        // Unlike the drawing names above, the full path is stored here, because
                        // the watermark setting expects a complete file path.
                        filename = Path.Combine(job.DownloadLocation, filename);

                        // assign to watermark setting
                        job.WaterMarkDefinition.AssemblyDocument = filename;
                    }//endif  BOM Watermark
                }//end ifjob.JobType

                // This message is logged only when nothing threw; any error skips it and is logged
                // by the catch below.
                TORDARIX_Utility.Log("+-+-+-+-+-+-+-+ Vault file download complete +-+-+-+-+-+-+-+");
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("Exception in DownloadVaultFiles: " + ex.ToString());
            }
            finally
            {
                // Logout errors are caught here so that the finally block cannot hide the result
                // or replace an earlier exception.
                try
                {
                    vault.Logout();
                    TORDARIX_Utility.Log("DownloadVaultFiles - LogOut successful");
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.Log("DownloadVaultFiles - LogOut: " + ex.ToString());
                }

            }
            // After an error in the download, the method still returns whatever DownloadLocation
            // the job already has, so callers cannot tell from the return value alone that a
            // download failed.
            TORDARIX_Utility.Log("return job.DownloadLocation: " + job.DownloadLocation);
            // This is set on every path except the early return after a failed login, including
            // for jobs that are not Vault jobs.
            job.CreatedFromVaultJob = true;
            return job.DownloadLocation;
        }

        /// <summary>
        /// Mapping references Vaultfiles to downloaded local files
        /// </summary>
        /// <param name="fileNames"></param>
        /// <param name="DownloadDir"></param>
        private static void FileReferenceMapping(List<string> fileNames, string DownloadDir)
        {
            // A single Apprentice server is used to open, edit and save every downloaded document
            // in turn.
            ApprenticeServer apprServer = new ApprenticeServerComponentClass();
            foreach (string vaultfile in fileNames)
            {
                // Only assemblies and drawings (.iam, .idw, .dwg, in any letter case) hold
                // references that are rewritten; parts and other files are skipped.
                if (new List<string> { ".iam", ".idw", ".dwg" }.Contains(Path.GetExtension(vaultfile).ToLower()))
                {
                    string vaultfullfile = Path.Combine(DownloadDir, vaultfile);
                    FileInfo fi = new FileInfo(vaultfullfile);
                    // Files from the Vault may arrive read-only, and the save below would fail
                    // without clearing the flag.
                    if (fi.IsReadOnly) { fi.IsReadOnly = false; } // remove readonly flag because saving is not possible
                    // An exception while opening a document is not caught here and ends the
                    // mapping for all remaining files; it is then logged by the catch in
                    // DownloadVaultFiles.
                    ApprenticeServerDocument doc = apprServer.Open(vaultfullfile);
                    bool doUpdate = false;
                    foreach (DocumentDescriptor desc in doc.ReferencedDocumentDescriptors)
                    {
                        // References are matched only by file name, so a reference to
                        // "C:\Vault\Parts\Bolt.ipt" is redirected to a downloaded "bolt.ipt" even
                        // if it came from another folder.
                        string updateReferenceWith = MatchLocalFile(desc.ReferencedFileDescriptor.FullFileName, fileNames);
                        // An empty result means no local copy exists, and the original reference
                        // is kept.
                        if (updateReferenceWith != "")
                        {
                            updateReferenceWith = Path.Combine(DownloadDir, updateReferenceWith);

                            // A reference that already points to the local file is left alone, so
                            // a document is saved only when something really changed.
                            if (desc.ReferencedFileDescriptor.FullFileName != updateReferenceWith)
                            {
                                desc.ReferencedFileDescriptor.ReplaceReference(updateReferenceWith);
                                doUpdate = true;
                            }
                        }
                    }
                    // Save and close errors are swallowed, so a document that cannot be saved
                    // keeps its old references and no error is reported.
                    try
                    {
                        // Documents with no changed references are not saved; they are only
                        // closed.
                        if (doUpdate)
                        {
                            apprServer.FileSaveAs.AddFileToSave(doc, doc.FullFileName);
                            apprServer.FileSaveAs.ExecuteSave();
                        }
                        doc.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Matching local Vaultfile to the referenced vaultfile
        /// </summary>
        /// <param name="referencedFileName"></param>
        /// <param name="localFileNames"></param>
        /// <returns></returns>
        private static string MatchLocalFile(string referencedFileName, List<string> localFileNames)
        {
            // Returns the first list entry whose file name equals the reference's file name,
            // ignoring case, or "" if none does; for example, "C:\W\Gear.IPT" against ["gear.ipt",
            // "Gear.ipt"] returns "gear.ipt".
            return localFileNames.FirstOrDefault(loc => Path.GetFileName(loc).ToLower().Equals(Path.GetFileName(referencedFileName).ToLower())) ?? "";
        }
    }

        // http://stackoverflow.com/a/21387240
        internal class EncodingStringWriter : StringWriter
        {
            /// <summary>
            /// The encoding is fixed when the writer is created and cannot be changed afterwards.
            /// </summary>
            private readonly Encoding _encoding;

            public EncodingStringWriter(Encoding encoding)
            {
                _encoding = encoding;
            }

            /// <summary>
            /// StringWriter normally reports UTF-16. Overriding this makes writers such as
            /// XmlWriter that read the property declare the encoding given to the constructor
            /// instead, e.g. UTF-8.
            /// </summary>
            public override Encoding Encoding
            {
                get { return _encoding; }
            }
        }
    
}
