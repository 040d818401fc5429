/*
 * Wraps one Vault connection held in m_conn and does all its work through it. Login opens the
 * connection with either Windows authentication or stored credentials, optionally read-only.
 * DownloadFile fetches a file by id into a local folder, UploadFile adds a stream as a new file in
 * a Vault folder, and CheckInFile checks a stream in as a new version and may then bring that
 * version back into the working folder. UserID and GetUserName read from the same connection, and
 * Logout closes it and clears the field. Login must succeed before the file methods are called,
 * because they use m_conn without checking it for null.
 */
using System;
using System.Text;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.Connectivity.WebServices;
using VDF = Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using System.IO;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Library;

using RalmeNo;

namespace SolviRo
{
    class VaultDownload
    {
        /// <summary>
        /// Set only by a successful Login and cleared by Logout; null means there is no session,
        /// which UserID, Logout and GetUserName check but the file methods do not.
        /// </summary>
        private Connection m_conn = null;
        public VaultDownload()
        {
        }

        /// <summary>
        /// Returns -1 when no connection is held, so callers can tell a missing session from a real
        /// user id.
        /// </summary>
        internal long UserID
        {
            get
            {
                if (m_conn != null) return m_conn.UserID;
                return -1;
            }
        }

        /// <summary>
        /// Returns the web service manager of the new connection and stores that connection in
        /// m_conn. On failure it throws, and m_conn keeps whatever value it had before.
        /// </summary>
        internal WebServiceManager Login(FX64VaultAccess credentials, bool bReadOnly)
        {
            try
            {

                FX64_Utility.Log("Login");

                LogInResult result;

                if (credentials.WindowsAuthentication)
                {
                    FX64_Utility.Log("Login using WindowsAuthentication");
                    // With Windows authentication the identity comes from the Windows account, and
                    // the two string literals fill the user name and password parameters.
                    // bReadOnly only adds the ReadOnly flag to the WindowsAuthentication flag.
                    if (!bReadOnly)
                    {
                        result = ConnectionManager.LogIn(
                                    credentials.ServerAdress,
                                    credentials.Vault,
                                    "username",
                                    "password",
                                    AuthenticationFlags.WindowsAuthentication,
                                    null
                                    );
                    }
                    else
                    {
                        // force log as read only
                        result = ConnectionManager.LogIn(
                                    credentials.ServerAdress,
                                    credentials.Vault,
                                    "username",
                                    "password",
                                    AuthenticationFlags.WindowsAuthentication | AuthenticationFlags.ReadOnly,
                                    null
                                    );
                    }

                    // error check
                    if (!result.Success)
                    {

                        // Builds a multi-line message with a header, then each error message
                        // value, then the exception text, so the thrown exception carries all the
                        // diagnostic detail in one string.
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        sb.AppendLine("Login Failed!");
                        if (result.ErrorMessages.Count > 0)
                        {
                            sb.AppendLine("Login Error Messages: ");

                            foreach (var item in result.ErrorMessages)
                            {

                                sb.AppendLine(item.Value);
                            }
                        }
                        if (result.Exception != null)
                        {
                            sb.AppendLine("Login Exception: ");
                            sb.AppendLine(result.Exception.ToString());
                        }

                        throw new System.Exception(sb.ToString());
                    }

                    FX64_Utility.Log("Login Successful");

                    m_conn = result.Connection;
                    return result.Connection.WebServiceManager;

                }
                else
                {
                    FX64_Utility.Log("Login using Credentials");
                    // Both the stored user name and the stored password go through
                    // RallaRo.DecryptMessage, with the same second argument, before they are sent
                    // to the server.
                    string user = RallaRo.DecryptMessage(credentials.UserName, "a");
                    string pass = RallaRo.DecryptMessage(credentials.Password, "a");

                    // Here bReadOnly chooses between ReadOnly and ExistingUser instead of
                    // combining flags as the Windows branch does.
                    result = ConnectionManager.LogIn(
                                credentials.ServerAdress,
                                credentials.Vault,
                                user,
                                pass,
                                bReadOnly ? AuthenticationFlags.ReadOnly : AuthenticationFlags.ExistingUser,
                                null
                                );

                    // error check
                    if (!result.Success)
                    {

                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        sb.AppendLine("Login Failed!");
                        if (result.ErrorMessages.Count > 0)
                        {
                            sb.AppendLine("Login Error Messages: ");

                            foreach (var item in result.ErrorMessages)
                            {

                                sb.AppendLine(item.Value);
                            }
                        }
                        if (result.Exception != null)
                        {
                            sb.AppendLine("Login Exception: ");
                            sb.AppendLine(result.Exception.ToString());
                        }

                        throw new System.Exception(sb.ToString());
                    }

                    FX64_Utility.Log("Login Successful");

                    m_conn = result.Connection;
                    return result.Connection.WebServiceManager;

                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal void Logout()
        {
            // Calling Logout before Login, or a second time, does nothing because this check skips
            // a null or disconnected connection. m_conn is cleared only after LogOut returns
            // without throwing.
            if (m_conn != null && m_conn.IsConnected == true)
            {
                try
                {
                    ConnectionManager.LogOut(m_conn);
                    m_conn = null;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Returns the Vault name of the file on success. On any failure it logs the exception and
        /// returns null instead of rethrowing, so callers must test the result for null.
        /// </summary>
        internal string DownloadFile(long latestChildFileID, string folderPath)
        {
            try
            {

                Autodesk.Connectivity.WebServices.File apiFile = m_conn.WebServiceManager.DocumentService.GetFileById(latestChildFileID);
                // The web service File is wrapped in a FileIteration because the acquire settings
                // take framework entities, not service objects.
                FileIteration mFileIt = new FileIteration(m_conn, apiFile);

                // The AcquireFilesSettings object defines a package of files to be AcquiredFiles.
                AcquireFilesSettings downloadSettings = new AcquireFilesSettings(m_conn, true);

                // The download goes to the caller's folderPath instead of the Vault working folder
                // for the file.
                downloadSettings.LocalPath = new VDF::Currency.FolderPathAbsolute(folderPath);

                // Add the file to the package.
                downloadSettings.AddFileToAcquire(mFileIt, AcquireFilesSettings.AcquisitionOption.Download);

                // Execute the call to AcquireFiles.
                FileAcquisitionResult mFileResult = m_conn.FileManager.AcquireFiles(downloadSettings);

                // The returned name is the Vault entity name, which together with folderPath gives
                // the local location of the download.
                FX64_Utility.Log("VaultDownload.DownloadFile : " + mFileIt.EntityName);

                return mFileIt.EntityName;
            }
            catch (Exception ex)
            {
                FX64_Utility.Log("VaultDownload.DownloadFile "+ex.ToString());
                return null;
            }

        }

        /// <summary>
        /// Adds the stream as a new file in the folder with id FolderID. Only the file name part of
        /// FilePath is used, so any directories in it are ignored. Errors are logged and then
        /// rethrown to the caller.
        /// </summary>
        internal void UploadFile(System.IO.Stream content, long FolderID, string FilePath, string comment)
        {
            try
            {
                Autodesk.Connectivity.WebServices.Folder apiFolder = m_conn.WebServiceManager.DocumentService.GetFolderById(FolderID);
                Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder mFol = new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder(m_conn, apiFolder);

                string fileName = Path.GetFileName(FilePath);
                // The file is stamped with the current local time, given no classification and not
                // hidden, and the two null arguments pass nothing for those parameters.
                m_conn.FileManager.AddFile(
                    mFol, 
                    fileName, 
                    comment, 
                    DateTime.Now,
                    null, 
                    null, 
                    Autodesk.Connectivity.WebServices.FileClassification.None, 
                    false, 
                    content
                    );

                FX64_Utility.Log("VaultDownload.UploadFile : " + fileName +" to Vault Folder"+mFol.EntityName);
     

            }
            catch (Exception ex)
            {
                FX64_Utility.Log("VaultDownload.UploadFile " + ex.ToString());
                throw;
            }

        }


        /// <summary>
        /// Checks content in as a new version of checkedOut, which must already be checked out
        /// through this connection. Afterwards, if bKeepCheckedOut is set or a local copy exists in
        /// the working folder, the new version is acquired back into that folder. Errors before
        /// that step are logged and rethrown.
        /// </summary>
        internal void CheckInFile(System.IO.Stream content, Autodesk.Connectivity.WebServices.File checkedOut, string comment,bool bKeepCheckedOut = false) 
        {
            try
            {
                FX64_Utility.Log("CheckInFile : " + checkedOut.Name);

                FileIteration mFileIt = new FileIteration(m_conn, checkedOut);

                // The check-in itself always releases the file. bKeepCheckedOut is applied later,
                // when the acquire step checks the new version out again.
                m_conn.FileManager.CheckinFile(
                    mFileIt,
                    comment,
                    false,                          // keep the file checked out
                    System.DateTime.Now,
                    null,
                    null,
                    false,
                    mFileIt.EntityName,
                    Autodesk.Connectivity.WebServices.FileClassification.None,
                    false,                          // hidden
                    content);

 
                FX64_Utility.Log("CheckInFile Successful");

                // Check-in creates a new version with a new file id, so the latest version is
                // looked up by master id before the working folder path is built.
                Autodesk.Connectivity.WebServices.File newVer = m_conn.WebServiceManager.DocumentService.GetLatestFileByMasterId(mFileIt.EntityMasterId);

                mFileIt = new FileIteration(m_conn, newVer);

                 // get folder info.
                string folderPath =m_conn.WorkingFoldersManager.GetWorkingFolder(mFileIt).FullPath;

                string totalPath = Path.Combine(folderPath, mFileIt.EntityName);

                // Note - downloadSettings.CreateTime = mFileIt.CreateDate;
                // will not work because the file has not been downloaded yet - that is why we need the extra code below
                if (bKeepCheckedOut || System.IO.File.Exists(totalPath))
                {
                   // The current attributes are saved and then reset to Normal so that a read-only
                   // local copy can be overwritten by the acquire. When no local file exists,
                   // Normal is used as the saved value.
                   FileInfo mfi = new FileInfo(totalPath);
                    bool bExists = mfi.Exists;
                    FileAttributes fileAtt = bExists ? mfi.Attributes : FileAttributes.Normal;
                    if (bExists) mfi.Attributes = FileAttributes.Normal;
                   
                    try
                    {
                        newVer = m_conn.WebServiceManager.DocumentService.GetLatestFileByMasterId(mFileIt.EntityMasterId);
                        mFileIt = new FileIteration(m_conn, newVer);

                        AcquireFilesSettings downloadSettings = new AcquireFilesSettings(m_conn, true);
                        downloadSettings.LocalPath = m_conn.WorkingFoldersManager.GetWorkingFolder(mFileIt);

                        // only keep the file locked if we passed the option to keep the file checked out
                        if (bKeepCheckedOut == true)
                        {
                            // Checkout acquisition downloads the file and locks it again for this
                            // user; Download only refreshes the local copy.
                            downloadSettings.AddFileToAcquire(mFileIt, AcquireFilesSettings.AcquisitionOption.Checkout);
                        }
                        else
                        {
                            downloadSettings.AddFileToAcquire(mFileIt, AcquireFilesSettings.AcquisitionOption.Download);
                        }

                        // Execute the call to AcquireFiles.
                        // This can still throw a file lock exception - but can probably be ignored           
                        FileAcquisitionResult mFileResult = m_conn.FileManager.AcquireFiles(downloadSettings);
                    }
                    catch (Exception ex)
                    {
                        // A failed acquire is only logged, so the check-in still counts as
                        // successful and nothing is thrown to the caller.
                        FX64_Utility.Log("VaultDownload.CheckInFile acquire " + ex.ToString());
                    }
                    finally
                    {
                        // Runs even when the acquire failed. It sets the creation time to the
                        // Vault version's creation date, then restores the saved attributes.
                        // ReadOnly is cleared if the file stays checked out and set otherwise, so
                        // a saved Archive becomes Archive plus ReadOnly after a plain check-in.
                        if (System.IO.File.Exists(totalPath))
                        {
                            // mfi was read before the download, so Refresh reloads the state of
                            // the file that is now on disk.
                            mfi.Refresh();
                            mfi.Attributes = FileAttributes.Normal;
                            mfi.CreationTime = mFileIt.CreateDate;
                            mfi.Attributes = bKeepCheckedOut ? (fileAtt & ~FileAttributes.ReadOnly) : (fileAtt | FileAttributes.ReadOnly);
                        }

                    }
                }                

            }
            catch (Exception ex)
            {
                FX64_Utility.Log("VaultDownload.CheckInFile " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the literal text No Connection instead of throwing when there is no session. The
        /// UserID parameter hides the property with the same name, so the lookup uses the id passed
        /// in.
        /// </summary>
        internal string GetUserName(long UserID)
        {

            if (m_conn == null) return "No Connection";

            Autodesk.Connectivity.WebServices.User user = m_conn.WebServiceManager.AdminService.GetUserByUserId(UserID);
            return user.Name;
        }
    }
}
