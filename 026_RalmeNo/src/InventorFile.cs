using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RalmeNo
{
    /// <summary>
    /// A drawing of a job: its local file and state, the number of copies to print, the sheets the
    /// server handled and the files it exported.
    /// </summary>
    [Serializable()]
    public class InventorFile
    {
        public InventorFile()
        {
        }

        public InventorFile(string fileName, int numberOfCopies)
        {
            FileState = new FileAndStatus(fileName, SuccessEnum.NotProcessed, "");
            NumberOfCopies = numberOfCopies;
        }

        public FileAndStatus FileState { get; set; } = new FileAndStatus();
        public int NumberOfCopies { get; set; } = 1;
        public bool Proceeded { get; set; }
        public List<DrawingSheet> Sheets { get; set; } = new List<DrawingSheet>();
        public List<FileAndStatus> ExportedFiles { get; set; } = new List<FileAndStatus>();
    }

    /// <summary>
    /// A drawing that lives on the document server: the server downloads it (and its references)
    /// before converting and checks the exported files back in beside it.
    /// </summary>
    [Serializable()]
    public class VaultFile : InventorFile
    {
        public VaultFile()
        {
        }

        public VaultFile(long drawingFileID, long masterFileID, long folderID, int numberOfCopies)
            : base("", numberOfCopies)
        {
            DrawingFileID = drawingFileID;
            MasterFileID = masterFileID;
            FolderID = folderID;
        }

        public long DrawingFileID { get; set; }
        public long MasterFileID { get; set; }
        public long FolderID { get; set; }
    }

    /// <summary>
    /// One sheet of a processed drawing, in millimetres, with the printer that was used for it.
    /// </summary>
    [Serializable()]
    public class DrawingSheet
    {
        public string SheetName { get; set; } = "";
        public double Width { get; set; }
        public double Heigth { get; set; }
        public Printer UsedPrinterConfig { get; set; }
    }
}
