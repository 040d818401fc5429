// Stand-in for the document server's client framework (Vault SDK, namespaces
// Autodesk.DataManagement.Client.Framework.*): log in to a vault kept in a local folder
// (<server address>\<vault name>), download files, add and check in files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;

namespace Autodesk.DataManagement.Client.Framework.Currency
{
    public class FolderPathAbsolute
    {
        public FolderPathAbsolute(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; private set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    [Flags]
    public enum AuthenticationFlags { Standard = 0, ReadOnly = 1, WindowsAuthentication = 2, ExistingUser = 4 }

    /// <summary>A logged-in session on one vault.</summary>
    public class Connection
    {
        internal Connection(VaultStore store, long userId, bool readOnly)
        {
            Store = store;
            UserID = userId;
            IsReadOnly = readOnly;
            IsConnected = true;
            WebServiceManager = new WebServiceManager(store, userId);
            FileManager = new FileManager(this);
            WorkingFoldersManager = new WorkingFoldersManager(store);
        }

        internal VaultStore Store { get; private set; }
        public long UserID { get; private set; }
        public bool IsReadOnly { get; private set; }
        public bool IsConnected { get; internal set; }
        public WebServiceManager WebServiceManager { get; private set; }
        public FileManager FileManager { get; private set; }
        public WorkingFoldersManager WorkingFoldersManager { get; private set; }
    }

    /// <summary>Gets, adds and checks in file contents.</summary>
    public class FileManager
    {
        private readonly Connection _conn;

        internal FileManager(Connection conn)
        {
            _conn = conn;
        }

        private void CheckWritable()
        {
            if (_conn.IsReadOnly) throw new InvalidOperationException("The connection is read-only");
        }

        /// <summary>Copies each file to the local folder; a download is read-only, a checkout writable.</summary>
        public FileAcquisitionResult AcquireFiles(AcquireFilesSettings settings)
        {
            var result = new FileAcquisitionResult();
            foreach (var entry in settings.Files)
            {
                var rec = _conn.Store.Files.First(f => f.Id == entry.Key.EntityIterationId);
                if (entry.Value == AcquireFilesSettings.AcquisitionOption.Checkout)
                {
                    // The checkout is taken for this user whatever the record held before, while
                    // the Vault server refuses to check out a file that another user has checked
                    // out.
                    CheckWritable();
                    rec.CheckedOut = true;
                    rec.CkOutUserId = _conn.UserID;
                    _conn.Store.Save();
                }
                Directory.CreateDirectory(settings.LocalPath.FullPath);
                string target = Path.Combine(settings.LocalPath.FullPath, rec.Name);
                if (System.IO.File.Exists(target)) new FileInfo(target).IsReadOnly = false;
                System.IO.File.Copy(_conn.Store.ContentPath(rec.Id), target, true);
                new FileInfo(target).IsReadOnly = entry.Value != AcquireFilesSettings.AcquisitionOption.Checkout;
                result.FileResults.Add(target);
            }
            return result;
        }

        public FileIteration AddFile(Vault.Currency.Entities.Folder parent, string fileName, string comment, DateTime lastWrite,
            FileAssocParam[] associations, BOM bom, FileClassification classification, bool hidden, Stream content)
        {
            CheckWritable();
            if (_conn.Store.Files.Any(f => f.FolderId == parent.EntityIterationId && f.Name.Equals(fileName, StringComparison.OrdinalIgnoreCase)))
                throw new InvalidOperationException("File " + fileName + " exists in " + parent.EntityName);
            // Only the name, folder, date and content are kept; the comment, associations, BOM,
            // classification and hidden flag are ignored in this stub, whereas Vault stores the
            // comment and associations with the new file.
            var rec = _conn.Store.AddVersion(-1, fileName, parent.EntityIterationId, lastWrite, content);
            _conn.Store.Save();
            return new FileIteration(_conn, DocumentService.ToFile(rec));
        }

        public FileIteration CheckinFile(FileIteration file, string comment, bool keepCheckedOut, DateTime lastWrite,
            FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName, FileClassification classification, bool hidden, Stream content)
        {
            CheckWritable();
            var latest = _conn.Store.Latest(file.EntityMasterId);
            if (!latest.CheckedOut || latest.CkOutUserId != _conn.UserID)
                throw new InvalidOperationException("File " + latest.Name + " is not checked out to this user");
            latest.CheckedOut = false;
            // Here too the comment, associations and BOM are dropped, so the new version has no
            // check-in comment or file links as it would in Vault.
            var rec = _conn.Store.AddVersion(file.EntityMasterId, newFileName ?? latest.Name, latest.FolderId, lastWrite, content);
            rec.CheckedOut = keepCheckedOut;
            rec.CkOutUserId = keepCheckedOut ? _conn.UserID : 0;
            _conn.Store.Save();
            return new FileIteration(_conn, DocumentService.ToFile(rec));
        }
    }

    /// <summary>Local working folders: &lt;vault folder&gt;\_Working\&lt;vault path&gt;.</summary>
    public class WorkingFoldersManager
    {
        private readonly VaultStore _store;

        internal WorkingFoldersManager(VaultStore store)
        {
            _store = store;
        }

        public FolderPathAbsolute GetWorkingFolder(FileIteration file)
        {
            var rec = _store.Files.First(f => f.Id == file.EntityIterationId);
            string vaultPath = _store.Folders.First(f => f.Id == rec.FolderId).FullName.TrimStart('$').TrimStart('/');
            string path = Path.Combine(_store.Root, "_Working");
            foreach (string part in vaultPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                path = Path.Combine(path, part);
            return new FolderPathAbsolute(path);
        }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

    public class FileIteration
    {
        public FileIteration(Connection conn, Autodesk.Connectivity.WebServices.File file)
        {
            EntityIterationId = file.Id;
            EntityMasterId = file.MasterId;
            EntityName = file.Name;
            CreateDate = file.CreateDate;
        }

        public long EntityIterationId { get; private set; }
        public long EntityMasterId { get; private set; }
        public string EntityName { get; private set; }
        public DateTime CreateDate { get; private set; }
    }

    public class Folder
    {
        public Folder(Connection conn, Autodesk.Connectivity.WebServices.Folder folder)
        {
            EntityIterationId = folder.Id;
            EntityName = folder.Name;
            FullName = folder.FullName;
        }

        public long EntityIterationId { get; private set; }
        public string EntityName { get; private set; }
        public string FullName { get; private set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Settings
{
    public class AcquireFilesSettings
    {
        public enum AcquisitionOption { Download = 0, Checkout = 1 }

        internal readonly List<KeyValuePair<FileIteration, AcquisitionOption>> Files = new List<KeyValuePair<FileIteration, AcquisitionOption>>();

        /// <summary>
        /// Both arguments are ignored in this stub, so the useWorkingFolder flag has no effect and
        /// files go only to LocalPath, which must be set before AcquireFiles reads it.
        /// </summary>
        public AcquireFilesSettings(Vault.Currency.Connections.Connection conn, bool useWorkingFolder)
        {
        }

        public FolderPathAbsolute LocalPath { get; set; }

        public void AddFileToAcquire(FileIteration file, AcquisitionOption option)
        {
            Files.Add(new KeyValuePair<FileIteration, AcquisitionOption>(file, option));
        }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Results
{
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

    public class FileAcquisitionResult
    {
        /// <summary>Local paths of the acquired files.</summary>
        public List<string> FileResults { get; private set; } = new List<string>();
    }

    public class LogInResult
    {
        public bool Success { get; internal set; }
        public Dictionary<string, string> ErrorMessages { get; private set; } = new Dictionary<string, string>();
        public Exception Exception { get; internal set; }
        public Connection Connection { get; internal set; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Library
{
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

    public static class ConnectionManager
    {
        /// <summary>
        /// Logs in to the vault kept in the folder &lt;server&gt;\&lt;vault&gt;: with Windows
        /// authentication as the current user, else as a user of the vault with its password.
        /// </summary>
        public static LogInResult LogIn(string server, string vault, string userName, string password, AuthenticationFlags flags, object progress)
        {
            var result = new LogInResult();
            try
            {
                string root = Path.Combine(server, vault);
                if (!Directory.Exists(root))
                {
                    result.ErrorMessages.Add("Vault", "Vault " + vault + " not found on " + server);
                    return result;
                }
                VaultStore store = VaultStore.Open(root);
                string name = (flags & AuthenticationFlags.WindowsAuthentication) != 0 ? Environment.UserName : userName;
                var user = store.Users.FirstOrDefault(u => u.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                if ((flags & AuthenticationFlags.WindowsAuthentication) != 0 && user == null)
                {
                    user = new VaultStore.UserRecord { Id = store.NextId++, Name = name };
                    store.Users.Add(user);
                    store.Save();
                }
                if (user == null || ((flags & AuthenticationFlags.WindowsAuthentication) == 0 && user.Password != (password ?? "")))
                {
                    result.ErrorMessages.Add("Login", "Wrong user name or password");
                    return result;
                }
                result.Connection = new Connection(store, user.Id, (flags & AuthenticationFlags.ReadOnly) != 0);
                result.Success = true;
            }
            catch (Exception ex)
            {
                result.Exception = ex;
            }
            return result;
        }

        public static void LogOut(Connection conn)
        {
            // This only clears IsConnected, and nothing in this stub checks that flag, so the
            // connection's services keep working afterwards, whereas the Vault SDK's LogOut ends
            // the session on the server.
            conn.IsConnected = false;
        }
    }
}
