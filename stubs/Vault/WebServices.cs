// Stand-in for the document server's web services (Vault SDK, namespaces
// Autodesk.Connectivity.WebServices and Autodesk.Connectivity.WebServicesTools): the document
// and admin services answer from the local vault folder (VaultStore).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml;

namespace Autodesk.Connectivity.WebServices
{
    [Flags]
    public enum FileAssociationTypeEnum { None = 0, Dependency = 1, Attachment = 2, All = 3 }
    public enum CheckoutFileOptions { Master = 0 }
    public enum FileClassification { None = 0 }

    public class File
    {
        public long Id;
        public long MasterId;
        public string Name;
        public int VerNum;
        public bool CheckedOut;
        public long CkOutUserId;
        public DateTime CreateDate;
    }

    public class Folder
    {
        public long Id;
        public long ParId;
        public string Name;
        public string FullName;
    }

    public class FileAssoc
    {
        public File ParFile;
        public File CldFile;
        public FileAssociationTypeEnum Typ;
    }

    public class FileAssocArray
    {
        public FileAssoc[] FileAssocs;
    }

    public class FileAssocParam { }
    public class BOM { }

    public class User
    {
        public long Id;
        public string Name;
    }

    public class DocumentService
    {
        private readonly VaultStore _store;
        private readonly long _userId;

        internal DocumentService(VaultStore store, long userId)
        {
            _store = store;
            _userId = userId;
        }

        internal static File ToFile(VaultStore.FileRecord r)
        {
            return new File { Id = r.Id, MasterId = r.MasterId, Name = r.Name, VerNum = r.VerNum, CheckedOut = r.CheckedOut, CkOutUserId = r.CkOutUserId, CreateDate = r.CreateDate };
        }

        internal static Folder ToFolder(VaultStore.FolderRecord r)
        {
            return new Folder { Id = r.Id, ParId = r.ParentId, Name = r.Name, FullName = r.FullName };
        }

        private static SoapException NotFound(string what)
        {
            // Failures here carry only a message and no Vault error code in the fault detail, so
            // callers that read the error number find none, unlike the Vault server, which sends a
            // numeric code there.
            return new SoapException(what + " not found", new XmlQualifiedName("Client"));
        }

        internal VaultStore.FileRecord FileRecord(long fileId)
        {
            var rec = _store.Files.FirstOrDefault(f => f.Id == fileId);
            if (rec == null) throw NotFound("File " + fileId);
            return rec;
        }

        public File GetFileById(long fileId)
        {
            return ToFile(FileRecord(fileId));
        }

        public File GetLatestFileByMasterId(long masterId)
        {
            var rec = _store.Latest(masterId);
            if (rec == null) throw NotFound("File master " + masterId);
            return ToFile(rec);
        }

        public Folder GetFolderById(long folderId)
        {
            var rec = _store.Folders.FirstOrDefault(f => f.Id == folderId);
            if (rec == null) throw NotFound("Folder " + folderId);
            return ToFolder(rec);
        }

        public Folder GetFolderByPath(string path)
        {
            var rec = _store.Folders.FirstOrDefault(f => f.FullName.Equals(path.TrimEnd('/'), StringComparison.OrdinalIgnoreCase));
            if (rec == null) throw NotFound("Folder " + path);
            return ToFolder(rec);
        }

        /// <summary>The sub folders, or null when there are none.</summary>
        public Folder[] GetFoldersByParentId(long parentFolderId, bool recurse)
        {
            var result = new List<Folder>();
            foreach (var rec in _store.Folders.Where(f => f.ParentId == parentFolderId))
            {
                result.Add(ToFolder(rec));
                if (recurse && GetFoldersByParentId(rec.Id, true) != null)
                    result.AddRange(GetFoldersByParentId(rec.Id, true));
            }
            return result.Count == 0 ? null : result.ToArray();
        }

        public Folder[] GetFoldersByFileMasterId(long fileMasterId)
        {
            return _store.Files.Where(f => f.MasterId == fileMasterId).Select(f => f.FolderId).Distinct()
                .Select(GetFolderById).ToArray();
        }

        public Folder AddFolder(string folderName, long parentFolderId, bool isLibrary)
        {
            var parent = _store.Folders.FirstOrDefault(f => f.Id == parentFolderId);
            if (parent == null) throw NotFound("Folder " + parentFolderId);
            if (_store.Folders.Any(f => f.ParentId == parentFolderId && f.Name.Equals(folderName, StringComparison.OrdinalIgnoreCase)))
                throw new SoapException("Folder " + folderName + " exists", new XmlQualifiedName("Client"));
            var rec = new VaultStore.FolderRecord { Id = _store.NextId++, ParentId = parentFolderId, Name = folderName, FullName = parent.FullName + "/" + folderName };
            _store.Folders.Add(rec);
            _store.Save();
            return ToFolder(rec);
        }

        /// <summary>
        /// One entry per name: the latest version of the file of that name in the given folders,
        /// or an entry with Id and MasterId -1 when there is none.
        /// </summary>
        public File[] FindFilesByFoldersNamesAndChecksums(long[] folderIds, string[] fileNames, int[] checksums)
        {
            // The checksums are ignored in this stub: a name matches by folder and name alone and
            // gets the latest version, whereas the server also compares the checksums it is given.
            return fileNames.Select(name =>
            {
                var rec = _store.Files.Where(f => folderIds.Contains(f.FolderId) && f.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(f => f.VerNum).FirstOrDefault();
                return rec == null ? new File { Id = -1, MasterId = -1, Name = name } : ToFile(rec);
            }).ToArray();
        }

        /// <summary>
        /// Associations of each file: its parents of parentType and its children of childType
        /// (the children's children too with childRecurse).
        /// </summary>
        public FileAssocArray[] GetFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse,
            FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeRelatedDocuments, bool includeHidden)
        {
            // parentRecurse, includeRelatedDocuments and includeHidden are ignored in this stub,
            // so parents come one level deep only.
            return fileIds.Select(id =>
            {
                var assocs = new List<FileAssoc>();
                CollectChildren(id, childAssociationType, childRecurse, assocs);
                foreach (var a in _store.Associations.Where(a => a.ChildId == id && (a.Type & parentAssociationType) != 0))
                    assocs.Add(new FileAssoc { ParFile = GetFileById(a.ParentId), CldFile = GetFileById(id), Typ = a.Type });
                return new FileAssocArray { FileAssocs = assocs.ToArray() };
            }).ToArray();
        }

        private void CollectChildren(long id, FileAssociationTypeEnum type, bool recurse, List<FileAssoc> assocs)
        {
            foreach (var a in _store.Associations.Where(a => a.ParentId == id && (a.Type & type) != 0))
            {
                if (assocs.Any(x => x.CldFile.Id == a.ChildId)) continue;
                assocs.Add(new FileAssoc { ParFile = GetFileById(id), CldFile = GetFileById(a.ChildId), Typ = a.Type });
                if (recurse) CollectChildren(a.ChildId, type, true, assocs);
            }
        }

        /// <summary>Checks the file out to the logged-in user.</summary>
        public File CheckoutFile(long fileId, CheckoutFileOptions option, string machine, string localPath, string comment, out byte[] downloadTicket)
        {
            var rec = FileRecord(fileId);
            if (rec.CheckedOut && rec.CkOutUserId != _userId)
                throw new SoapException("File " + rec.Name + " is checked out by another user", new XmlQualifiedName("Client"));
            rec.CheckedOut = true;
            rec.CkOutUserId = _userId;
            _store.Save();
            // The ticket is just the 8 bytes of the file id, and the machine, local path and
            // comment are not recorded, whereas a Vault download ticket is issued by the server
            // for its file store.
            downloadTicket = BitConverter.GetBytes(rec.Id);
            return ToFile(rec);
        }
    }

    public class AdminService
    {
        private readonly VaultStore _store;

        internal AdminService(VaultStore store)
        {
            _store = store;
        }

        public User GetUserByUserId(long userId)
        {
            var rec = _store.Users.FirstOrDefault(u => u.Id == userId);
            if (rec == null) throw new SoapException("User " + userId + " not found", new XmlQualifiedName("Client"));
            return new User { Id = rec.Id, Name = rec.Name };
        }
    }
}

namespace Autodesk.Connectivity.WebServicesTools
{
    using Autodesk.Connectivity.WebServices;

    /// <summary>The services of one logged-in session.</summary>
    public class WebServiceManager : IDisposable
    {
        internal WebServiceManager(VaultStore store, long userId)
        {
            DocumentService = new DocumentService(store, userId);
            AdminService = new AdminService(store);
        }

        public DocumentService DocumentService { get; private set; }
        public AdminService AdminService { get; private set; }

        public void Dispose()
        {
        }
    }
}
