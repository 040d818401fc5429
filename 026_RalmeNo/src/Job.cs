using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace RalmeNo
{
    /// <summary>
    /// One plot/convert job: the XML file the add-in writes into the server's IncomingJobs folder,
    /// the server reads, processes and writes back as its job log (JobLogs or FailedJobs).
    /// Settings objects are copied in from the auto-converter settings (BrisaRo.xml).
    /// </summary>
    [Serializable()]
    [XmlRoot("Job", Namespace = "", IsNullable = false)]
    public class Job
    {
        public enum EnumJobType
        {
            AutoConvert = 0,
            vault = 1
        }

        public enum EnumJobStatus
        {
            InQueue = 0,
            Waiting = 1,
            Loading = 2,
            Running = 3,
            Done = 4,
            Failed = 5,
            Error = 6
        }

        private ArrayList _drawingFiles = new ArrayList();
        private string[] _comment = new string[0];

        public Job()
        {
        }

        public string JobName { get; set; } = "";
        public EnumJobType JobType { get; set; } = EnumJobType.AutoConvert;
        public EnumJobStatus JobStatus { get; set; } = EnumJobStatus.InQueue;
        public AnalysisResultEnum JobSuccess { get; set; } = AnalysisResultEnum.None;
        public bool Immediately { get; set; }
        public DateTime ExecutionDate { get; set; } = DateTime.Now;
        public string ServerJobDirectory { get; set; } = "";
        public string TargetDirectory { get; set; } = "";
        public string StorageDirectory_DORDENOR { get; set; } = "";
        public string SelectedProjectPath { get; set; } = "";

        /// <summary>
        /// The drawings of the job: InventorFile entries, VaultFile entries for document-server jobs.
        /// </summary>
        [XmlArrayItem(typeof(InventorFile)), XmlArrayItem(typeof(VaultFile))]
        public ArrayList DrawingFiles
        {
            get { return _drawingFiles; }
            set { _drawingFiles = value; }
        }

        /// <summary>iProperty values written into the drawings (or their models) before converting.</summary>
        public List<FX64iProperty> OverwriteValues { get; set; } = new List<FX64iProperty>();

        public FX64PDF PDFSettings { get; set; } = new FX64PDF();
        public FX64TIFF TIFFSettings { get; set; } = new FX64TIFF();
        public FX64JPEG JPEGSettings { get; set; } = new FX64JPEG();
        public FX64DWG DWGSettings { get; set; } = new FX64DWG();
        public FX64DXF DXFSettings { get; set; } = new FX64DXF();
        public FX64DWF DWFSettings { get; set; } = new FX64DWF();
        public FX64CAD CADSettings { get; set; } = new FX64CAD();
        public FX64Printer Printer { get; set; } = new FX64Printer();

        public FX64ConvertedFileName FileNameSchema { get; set; } = new FX64ConvertedFileName();
        public FX64NamingRule NamingRule { get; set; } = new FX64NamingRule(FX64NamingRulesEnum.Overwrite);
        public bool PrintTimeStamp { get; set; }
        public bool PrintWatermark { get; set; }
        public TORDARIX_WatermarkDefinition WaterMarkDefinition { get; set; }

        public bool IsAutoConvertJob { get; set; }
        public bool CloseDocumentWhenDone { get; set; }
        public bool ForceRefreshing { get; set; }
        /// <summary>Restart the CAD system after this many drawings; -1 never.</summary>
        public int RestartLimit { get; set; } = -1;

        // document server (Vault)
        public FX64VaultAccess VaultAccess { get; set; } = new FX64VaultAccess();
        public string DownloadLocation { get; set; } = "";
        public bool CheckInConvertedFilesInVault { get; set; }
        public bool DeleteTemporaryVaultDownloads { get; set; } = true;
        public bool DownloadVaultfilesToWorkspace { get; set; }
        public bool CreatedFromVaultJob { get; set; }

        /// <summary>Messages the server adds while processing the job.</summary>
        public string[] Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Progress as "processed/total" drawings, shown in the server's job list and status file.
        /// </summary>
        public string GetJobProgress()
        {
            int done = 0;
            foreach (InventorFile file in _drawingFiles)
                if (file.Proceeded) done++;
            return done.ToString() + "/" + _drawingFiles.Count.ToString();
        }

        public override string ToString()
        {
            return JobName;
        }

        /// <summary>
        /// Reads a job (log) file; null when it cannot be read.
        /// </summary>
        public static Job UpdateFromJobFile(string jobFile)
        {
            return FX64Serialization.readXML<Job>(jobFile);
        }

        /// <summary>
        /// Writes the job back over its job (log) file.
        /// </summary>
        public static void UpdateJobFileWithNewJob(string jobFile, Job job)
        {
            FX64Serialization.writeXML<Job>(job, jobFile);
        }
    }
}
