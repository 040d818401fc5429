/*
 * A hidden, zero-sized form watches an Exchange\Status folder next to the add-in assembly for new
 * *.txt files and reads each one as a list of job states. Each job it recognises in
 * addInServer.SentConvertJobs is reloaded from its Done or Failed XML log, analysed again, written
 * back, announced with a popup, and may be opened in a job viewer. The watcher's
 * SynchronizingObject is this form, so Created events run on the form's thread. _currentJob is the
 * state readMessageFile and ShowPopupNotification share: each popup is built with whichever job
 * was current when its delegate ran. Errors in reading, parsing or analysis are swallowed, so
 * nothing reaches the user.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Serialization;
using RalmeNo;

namespace JalsaTro.Dialogs
{
    public class frmDummy : System.Windows.Forms.Form
    {
        /// <summary>
        /// Supplies the assembly location for the watched path and the list of jobs that were sent.
        /// </summary>
        private AddInServer addInServer;
        private System.IO.FileSystemWatcher AutoConvertWatcher;
        /// <summary>
        /// Overwritten for each recognised item, then read by ShowPopupNotification during the
        /// synchronous Invoke.
        /// </summary>
        private RalmeNo.Job _currentJob = null;
        private FX64Language myLanguage = new FX64Language();

		public frmDummy(AddInServer addIn): base()
        {
            InitializeComponent();
            this.addInServer = addIn;
            // InitializeComponent has to run first because it creates the watcher. For an assembly
            // in C:\AddIn the watched folder is C:\AddIn\Exchange\Status.
            AutoConvertWatcher.Path =System.IO.Path.Combine(System.IO.Path.GetDirectoryName(addInServer.Assembly.Location), "Exchange", "Status");
        }

        void AutoConvertWatcher_Created(object sender, System.IO.FileSystemEventArgs e)
        {
            try
            {
                // Created can fire before the writer has finished, so there is a short wait before
                // reading. Because of SynchronizingObject, this wait blocks the form's thread.
                System.Threading.Thread.Sleep(500);
                readMessageFile(e.FullPath);
            }
            catch { }
        }

        /// <summary>
        /// Expected content: text, then '%', then '*'-separated "jobname#state" items, optionally
        /// followed by '|'. For example "…%JobA#Done*JobB#Failed|…" handles JobA, then JobB.
        /// </summary>
        private void readMessageFile(string Path)
        {
            // Each delegate is created at most once per file and reused for later items with the
            // same outcome; its text is fixed and the job is taken from _currentJob when it runs.
            MethodInvoker myJobFailed = null;
            MethodInvoker myJobFinishedWithMessages = null;
            MethodInvoker myJobFinished = null;
            MethodInvoker myJobWarning = null;
            string txt = "";
            try
            {
                txt = System.IO.File.ReadAllText(Path);
                string[] txtDateTag = txt.Split('%', '|');

                string sDate = txtDateTag[0];

                if (txt.Contains("%"))
                {
                    // Only the text between the first '%' and the next '|' is used.
                    // "x%JobA#Done*JobB#Failed|y" yields "JobA#Done*JobB#Failed".
                    string sTag = txt.Split('%')[1].Split('|')[0];
                    if (sTag != "")
                    {
                        string[] sTaggedItems = sTag.Split('*');
                        foreach (string TaggedItem in sTaggedItems)
                        {
                            // An item with no '#' that matches a known job makes TaggedInfo[1]
                            // throw, and the outer catch then ends processing of the rest of the
                            // file.
                            string[] TaggedInfo = TaggedItem.Split('#');

                            // A null result means the name is not a sent job, and the item is
                            // ignored.
                            RalmeNo.Job job = addInServer.SentConvertJobs.isJobInList(TaggedInfo[0]);

                            if (job != null)
                            {
                                _currentJob = job;
                                String JobFileFinished = "";

                                // Only "Done" and "Failed" map to a log file. Any other state
                                // leaves the path empty and the item is skipped.
                                switch (TaggedInfo[1])
                                {

                                    // "Done" maps to <StatusFolder>\JobLogs\<JobName>.xml and
                                    // "Failed" to <StatusFolder>\FailedJobs\<JobName>.xml.
                                    case "Done":
                                        //Analyze the .xml Log
                                        JobFileFinished = System.IO.Path.Combine(System.IO.Path.Combine(FX64_Utility.getConfigKey("StatusFolder", "LocalServerExchangeDirectory", FX64_Utility.CfgPath), "JobLogs"), _currentJob.JobName + ".xml");
                                        break;
                                    case "Failed":
                                        //Analyze the .xml LOG
                                        JobFileFinished = System.IO.Path.Combine(System.IO.Path.Combine(FX64_Utility.getConfigKey("StatusFolder", "LocalServerExchangeDirectory", FX64_Utility.CfgPath), "FailedJobs"), _currentJob.JobName + ".xml");
                                        break;

                                }
                                if (JobFileFinished == "") continue;
                                // Analyze the job file for the result scope
                                _currentJob = RalmeNo.Job.UpdateFromJobFile(JobFileFinished);



                               // The analysis updates the job by reference, and the result is
                               // written back to the same log file.
                               RalmeNo.FX64_JobAnalysis.AnalyzeJob(ref _currentJob);
                                RalmeNo.Job.UpdateJobFileWithNewJob(JobFileFinished, _currentJob);


                                if (_currentJob.JobStatus == RalmeNo.Job.EnumJobStatus.Failed)
                                {
                                    if (myJobFailed == null) myJobFailed = new MethodInvoker(() => ShowPopupNotification(myLanguage.MsgPopUpFileFailed()+ "\r\n" + myLanguage.MsgPopUpFolderOpen(), 30000, JalsaTro.Properties.Resources.back_error));

                                    // Invoke runs synchronously, so the popup is created before
                                    // the viewer setting is checked.
                                    this.Invoke(myJobFailed);

                                    // The settings file is read again for every item, so changes
                                    // to it take effect for the next notification.
                                    if (GalraNo.TORDARIX_Serialization.readXML<FX64AutoConverterSettings>(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\BrisaRo.xml").AutoStartJobViewerOnError)
                                    {
                                        ShowJobViewer(JobFileFinished);
                                    }
                                }
                                else
                                {
                                    // Popup durations differ by outcome: 30000 ms with messages,
                                    // 4000 ms on success, and 10000 ms for any other result.
                                    switch (_currentJob.JobSuccess)
                                    {
                                        case RalmeNo.AnalysisResultEnum.PlotJobFinishedWithMessages:
                                            if (myJobFinishedWithMessages == null) myJobFinishedWithMessages = new MethodInvoker(() => ShowPopupNotification(myLanguage.MsgPopUpFileSuccess() + "\r\n" + myLanguage.MsgPopUpFolderOpen(), 30000, JalsaTro.Properties.Resources.back_error1));
                                            this.Invoke(myJobFinishedWithMessages);
                                            if (GalraNo.TORDARIX_Serialization.readXML<FX64AutoConverterSettings>(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\BrisaRo.xml").AutoStartJobViewerOnError)
                                            {
                                                ShowJobViewer(JobFileFinished);
                                            }
                                            break;
                                        case RalmeNo.AnalysisResultEnum.PlotJobSucceeded:
                                            if (myJobFinished == null) myJobFinished = new MethodInvoker(() => ShowPopupNotification(myLanguage.MsgPopUpFileSuccess() + "\r\n" + myLanguage.MsgPopUpFolderOpen(), 4000, JalsaTro.Properties.Resources.back_success1));
                                            this.Invoke(myJobFinished);
                                            if (GalraNo.TORDARIX_Serialization.readXML<FX64AutoConverterSettings>(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\BrisaRo.xml").AutoStartJobViewerOnSuccess)
                                            {
                                                ShowJobViewer(JobFileFinished);
                                            }
                                            break;
                                        default:
                                            if (myJobWarning == null) myJobWarning = new MethodInvoker(() => ShowPopupNotification(myLanguage.MsgPopUpFileSuccess() + "\r\n" + myLanguage.MsgPopUpFolderOpen(), 10000, JalsaTro.Properties.Resources.back_warning1));
                                            this.Invoke(myJobWarning);
                                            if (GalraNo.TORDARIX_Serialization.readXML<FX64AutoConverterSettings>(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\BrisaRo.xml").AutoStartJobViewerOnWarning)
                                            {
                                                ShowJobViewer(JobFileFinished);
                                            }
                                            break;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Passes three quoted arguments in this order: the JobLogs folder, the FailedJobs folder,
        /// and the job file to show.
        /// </summary>
        private void ShowJobViewer(string sShowItem)
        {
            String BasePath = FX64_Utility.getConfigKey("StatusFolder", "LocalServerExchangeDirectory", FX64_Utility.CfgPath);
            string sArguments = "\"" + System.IO.Path.Combine(BasePath, "JobLogs") + "\"";
            sArguments = sArguments + " \"" + System.IO.Path.Combine(BasePath, "FailedJobs") + "\"";
            sArguments = sArguments + " \"" + sShowItem + "\"";

            string sJobViewerPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "PeldaRixJobViewer.exe");
            Process Viewer = new Process();

            // If the executable is missing or fails to start, no viewer appears and nothing is
            // reported.
            if (File.Exists(sJobViewerPath))
            {
                try
                {
                    Viewer.StartInfo.FileName = sJobViewerPath;
                    Viewer.StartInfo.Arguments = sArguments;
                    Viewer.Start();
                }
                catch
                {
                }
            }
        }

        void frmDummy_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Unsubscribing with a new delegate instance works because delegates compare equal
                // by target and method.
                AutoConvertWatcher.Created -= new FileSystemEventHandler(AutoConvertWatcher_Created);
            }
            catch { }
        }

        #region Code von Windows Form-Designer generiert
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            AutoConvertWatcher = new System.IO.FileSystemWatcher();
            ((System.ComponentModel.ISupportInitialize)(AutoConvertWatcher)).BeginInit();
            this.SuspendLayout();
            //
            //AutoConvertWatcher
            //
            AutoConvertWatcher.EnableRaisingEvents = true;
            AutoConvertWatcher.Filter = "*.txt";
            AutoConvertWatcher.NotifyFilter = System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.Size | System.IO.NotifyFilters.LastWrite | System.IO.NotifyFilters.CreationTime;
            AutoConvertWatcher.SynchronizingObject = this;
            AutoConvertWatcher.Created += new System.IO.FileSystemEventHandler(AutoConvertWatcher_Created);
            //
            //frmDummy
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmDummy";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            ((System.ComponentModel.ISupportInitialize)(AutoConvertWatcher)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Builds the popup with _currentJob as it stands at call time and shows it non-modally,
        /// owned by FX64_Utility.InvMainFrame.
        /// </summary>
        public void ShowPopupNotification(string sMessage,int iDuration, System.Drawing.Bitmap Image)
        {
            frmPopup NotificationObj = new frmPopup(this._currentJob);
            NotificationObj.picStatus.Image = Image;
            NotificationObj.ActiveShowTime = iDuration;
            NotificationObj.LinkString = sMessage;
            NotificationObj.Show(FX64_Utility.InvMainFrame);
        }
	}
}
