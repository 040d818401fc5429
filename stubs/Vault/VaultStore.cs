// Stand-in for the document server (Vault): the vault's data kept in a local folder.
// <server>\<vault>\vault.xml lists folders, file versions, associations and users; the content of
// every file version is stored as <server>\<vault>\files\<version id>. Nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    [XmlRoot("Vault")]
    public class VaultStore
    {
        public class FolderRecord { public long Id; public long ParentId; public string Name; public string FullName; }
        public class FileRecord { public long Id; public long MasterId; public string Name; public long FolderId; public int VerNum; public bool CheckedOut; public long CkOutUserId; public DateTime CreateDate; }
        public class AssocRecord { public long ParentId; public long ChildId; public FileAssociationTypeEnum Type; }
        public class UserRecord { public long Id; public string Name; public string Password = ""; }

        public long NextId = 2;
        public List<FolderRecord> Folders = new List<FolderRecord>();
        public List<FileRecord> Files = new List<FileRecord>();
        public List<AssocRecord> Associations = new List<AssocRecord>();
        public List<UserRecord> Users = new List<UserRecord>();

        [XmlIgnore] public string Root;

        /// <summary>Opens the vault kept in the folder; a folder without vault.xml starts an empty vault.</summary>
        public static VaultStore Open(string root)
        {
            VaultStore store;
            string file = Path.Combine(root, "vault.xml");
            if (System.IO.File.Exists(file))
                using (var reader = new StreamReader(file))
                    store = (VaultStore)new XmlSerializer(typeof(VaultStore)).Deserialize(reader);
            else
            {
                store = new VaultStore();
                store.Folders.Add(new FolderRecord { Id = 1, ParentId = -1, Name = "$", FullName = "$" });
                store.Users.Add(new UserRecord { Id = 1, Name = "Administrator" });
            }
            store.Root = root;
            return store;
        }

        public void Save()
        {
            Directory.CreateDirectory(Root);
            using (var writer = new StreamWriter(Path.Combine(Root, "vault.xml")))
                new XmlSerializer(typeof(VaultStore)).Serialize(writer, this);
        }

        public string ContentPath(long fileId)
        {
            return Path.Combine(Path.Combine(Root, "files"), fileId.ToString());
        }

        public FileRecord Latest(long masterId)
        {
            return Files.Where(f => f.MasterId == masterId).OrderByDescending(f => f.VerNum).FirstOrDefault();
        }

        /// <summary>Stores a new version (or a new file when masterId is -1) with the stream's content.</summary>
        public FileRecord AddVersion(long masterId, string name, long folderId, DateTime created, Stream content)
        {
            FileRecord previous = masterId == -1 ? null : Latest(masterId);
            var rec = new FileRecord { Id = NextId++, Name = name, FolderId = folderId, CreateDate = created };
            rec.MasterId = previous == null ? rec.Id : previous.MasterId;
            rec.VerNum = previous == null ? 1 : previous.VerNum + 1;
            Directory.CreateDirectory(Path.Combine(Root, "files"));
            using (var target = System.IO.File.Create(ContentPath(rec.Id)))
            {
                if (content.CanSeek) content.Position = 0;
                content.CopyTo(target);
            }
            Files.Add(rec);
            return rec;
        }
    }
}
