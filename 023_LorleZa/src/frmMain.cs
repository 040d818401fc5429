/*
 * Runs a Windows Forms job server. New XML job files in IncomingJobs are queued on an FX64Server,
 * and tclRefreshTimer_Tick starts ProcessJob on a worker thread for the earliest due job, one job
 * at a time. ProcessJob obtains an Inventor instance and passes each drawing through ConvertFile
 * and InventorPrint, which print sheets and call the Create* export helpers, and then files the
 * job under JobLogs or FailedJobs. _currentThread holds the running job and blocks new starts
 * until it is cleared; worker updates reach the list view through Invoke. With server control,
 * alive.txt and MessageFile.txt in the status folder report liveness.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using GalraNo;
using RalmeNo;
using Inventor;
using Microsoft.Win32;
using static RalmeNo.TORDARIX_WatermarkDefinition;
using Path = System.IO.Path;
using File = System.IO.File;
using Environment = System.Environment;
using TORDARIX_Utility = RalmeNo.FX64_Utility;

namespace LorleZa
{
    /// <summary>
    /// Holds all job-processing state in instance fields: one Inventor connection, one running job
    /// in _currentThread, and the folder paths computed in the constructor that every later step
    /// builds on.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    internal class frmMain : Form
    {
        /// <summary>
        /// Set from the Misc/UseServerControl ini key. When true, frmMain_Load queues files already
        /// in IncomingJobs, starts the heartbeat timer and the control process, and
        /// frmMain_FormClosing stops the heartbeat and removes alive.txt.
        /// </summary>
        private bool _bUseServerControl = false;
        internal bool bUseServerControl { get { return _bUseServerControl; } }
        /// <summary>
        /// Set from the Misc/DORDENOR ini key. It enables the property overwrites in InventorPrint
        /// and the copy of converted files into StorageDirectory_DORDENOR at the end of ProcessJob.
        /// </summary>
        private bool _bDORDENOR = false;
        public bool bDORDENOR { get { return _bDORDENOR; } }
        /// <summary>
        /// Drawing being printed or exported. InventorPrint sets it, and the Create* helpers,
        /// UpdateSheetnames and GetComponentQuantityFromBOM read it, so they depend on
        /// InventorPrint having opened the drawing first.
        /// </summary>
        private DrawingDocument _inventorDrawingDocument;
        /// <summary>
        /// Print manager of _inventorDrawingDocument; InventorPrint fetches it again for every
        /// drawing.
        /// </summary>
        private DrawingPrintManager _inventorPrintManager;
        /// <summary>
        /// Shared Inventor connection. It is null until ProcessJob obtains one, is replaced by
        /// startInventor or by a private-instance restart, and is quit on close when
        /// bPrivateInventorInstance is set.
        /// </summary>
        private Inventor.Application _inventorApplication = null;
        /// <summary>
        /// Helper whose ConnectToInventor attaches to an already running Inventor; ProcessJob and
        /// startInventor use it.
        /// </summary>
        private FX64Inventor _FX64InventorClass = new FX64Inventor("FX64RuleZ");
        private LorleZa.Properties.Settings _settings = new LorleZa.Properties.Settings();
        /// <summary>
        /// Worker thread running ProcessJob; tclRefreshTimer_Tick creates a new one for each job it
        /// starts.
        /// </summary>
        private Thread proceedeJob;
        /// <summary>
        /// Per-job output folder &lt;Jobs&gt;\&lt;JobName&gt;, set by ProcessJob. It is the base
        /// for all outputs of batch (non auto-convert) jobs.
        /// </summary>
        private string _dataFolder = string.Empty;
        /// <summary>
        /// Exchange folder plus \Jobs\. ProcessJob adds a trailing backslash if it is missing
        /// before it builds _dataFolder.
        /// </summary>
        private string _serverJobsFolder = string.Empty;
        /// <summary>
        /// Owns the job queue (JobList), the status-message folder and client notifications; it is
        /// created at the end of the constructor.
        /// </summary>
        private FX64Server _server = null;
        /// <summary>
        /// JobThread being processed. While it is non-null, tclRefreshTimer_Tick starts nothing. It
        /// is cleared at the end of ProcessJob or in its failure handler.
        /// </summary>
        private JobThread _currentThread = null;
        /// <summary>
        /// Translator add-ins that getTranslatorAddin looks up in the current Inventor instance.
        /// startInventor reloads them after every launch, and the export helpers look them up again
        /// when they are still null.
        /// </summary>
        private TranslatorAddIn _dwg_dxfAddIn = null;
        private TranslatorAddIn _dwfAddIn = null;
        /// <summary>
        /// PDF translator add-in, fetched again by class id on every CreateInventorPDF call.
        /// </summary>
        private TranslatorAddIn pdfAddin = null;
        /// <summary>
        /// CreateOnClose value saved by OverrideOnCloseEventHandling(false), so a later call with
        /// true can write it back.
        /// </summary>
        private bool bOnCloseStatus = false;
        /// <summary>
        /// Output folders for PDF, TIFF and JPEG; ConvertFile recomputes them for every drawing
        /// according to the job's path options.
        /// </summary>
        private string _pDFPath = string.Empty;
        private string _tIFFPath = string.Empty;
        private string _jPEGPath = string.Empty;
        /// <summary>
        /// Source of the localized UI strings. It stays null if its constructor throws, and
        /// InitializeLanguage then logs the failure and keeps the designer texts.
        /// </summary>
        private Localization _language;
        /// <summary>
        /// Job most recently read from an incoming XML file; readXMLFile overwrites it for every
        /// file it reads.
        /// </summary>
        private Job _incomingJob = new Job();
        /// <summary>
        /// Exchange subfolders built in the constructor. Job files arrive in IncomingJobs; after a
        /// run the job is serialized as &lt;JobName&gt;.xml into JobLogs on success or into
        /// FailedJobs on failure.
        /// </summary>
        private string _incomingPath = string.Empty;
        private string _jobLogPath = string.Empty;
        private string _failedJobPath = string.Empty;
        /// <summary>
        /// When true, a Shutdown.xml request does not close the server. ProcessJob sets it while a
        /// restart limit is active, and startInventor clears it once a new instance is ready.
        /// ForceShutdown.xml ignores the flag.
        /// </summary>
        private bool _overrideShutdownCommand = false;
        /// <summary>
        /// Set from the ini with an exact, case-sensitive comparison to "true".
        /// </summary>
        private bool bUseProjectPropertySubfolders = false;
        /// <summary>
        /// From JobServer/CreatePrivateInventorInstance. When true, ProcessJob creates its own
        /// Inventor COM instance for each job and quits it when the job ends or the form closes.
        /// </summary>
        internal bool bPrivateInventorInstance = false;
        private bool bSending = false;
        private string _fileName;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListView lvwJobList;
        private System.Windows.Forms.ColumnHeader columnHeaderJobName;
        private System.Windows.Forms.ColumnHeader columnHeaderJobStatus;
        private System.Windows.Forms.ColumnHeader columnHeaderExecuteImmediately;
        private System.Windows.Forms.ColumnHeader columnHeaderExecutingTime;
        private System.Windows.Forms.ColumnHeader columnHeaderProgress;
        private System.Windows.Forms.Timer tclRefreshTimer;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.StatusStrip ssStatusDisplay;
        private System.Windows.Forms.ToolStripStatusLabel tspJobs;
        private System.Windows.Forms.ContextMenuStrip ctxServerContextMenu;
        private System.Windows.Forms.ToolStripMenuItem jobsToolStripMenuItem;
        private System.Windows.Forms.NotifyIcon nicServerTrayIcon;
        private System.IO.FileSystemWatcher fswIncomingWatcher;
        private System.Windows.Forms.OpenFileDialog ofdXMLSearcher;
        private System.Windows.Forms.ContextMenuStrip ctxTrayContextMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuClose;
        private System.Windows.Forms.ImageList imlNetworkIcons;
        private System.Windows.Forms.Button cmdMinimize;
        private System.Windows.Forms.ToolStripStatusLabel lblDemoLabel;
        private System.IO.FileSystemWatcher MessageFileWatcher;
        private System.Windows.Forms.Timer tmrHeartbeat;

        /// <summary>
        /// Delegates that let the worker thread run list-view changes on the UI thread through
        /// Control.Invoke in RefreshList.
        /// </summary>
        private delegate void DelegateAddListViewItem(System.Windows.Forms.ListView oListView, System.Windows.Forms.ListViewItem oItem);
        private delegate void DelegateListViewItemsClear(System.Windows.Forms.ListView oListView);

        public string fileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Reads the settings and prepares the exchange folders before FX64Server is created,
        /// because the server receives the Jobs and IncomingJobs paths and the watchers need
        /// existing folders to watch.
        /// </summary>
        internal frmMain()
        {
            try
            {
                // A Localization failure is only logged, and start-up continues with _language
                // unset.
                _language = new Localization();
                TORDARIX_Utility.Log("_language = new Localization(); ");
            }
            catch (Exception e)
            {
                TORDARIX_Utility.Log(e.Message + Environment.NewLine + e.StackTrace);
            }
            TORDARIX_Utility.Log("Starting server...");
            TORDARIX_Utility.Log("Initialize components...");
            // The configured language "Deutsch" selects de-DE and any other value selects en-GB.
            // The culture is set before InitializeComponent, so the controls created there already
            // use it.
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                Thread threadForCurrentCulture = Thread.CurrentThread;
                System.Globalization.CultureInfo germanCulture = new System.Globalization.CultureInfo("de-DE");
                System.Windows.Forms.Application.CurrentCulture = germanCulture;
                threadForCurrentCulture.CurrentUICulture = germanCulture;
            }
            else
            {
                Thread threadForCurrentCulture = Thread.CurrentThread;
                System.Globalization.CultureInfo engCulture = new System.Globalization.CultureInfo("en-GB");
                System.Windows.Forms.Application.CurrentCulture = engCulture;
                threadForCurrentCulture.CurrentUICulture = engCulture;
            }
            // InitializeLanguage must run after InitializeComponent, because it writes texts into
            // the controls created there.
            InitializeComponent();
            InitializeLanguage();

            // The trial label gets its localized text here and is visible only when
            // TORDARIX_Utility.bIsTrial is set.
            lblDemoLabel.Text = TORDARIX_Utility.Language == "Deutsch" ? "Demoversion" : "Trial version";
            lblDemoLabel.Visible = TORDARIX_Utility.bIsTrial;

            // Get path to Job Directory
            string LocalServerPath = TORDARIX_Utility.getConfigKey("StatusFolder", "LocalServerExchangeDirectory", System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Config\TORDARIX.ini");
            // Each setting comes from Config\TORDARIX.ini beside the executing assembly. The three
            // flags below compare lower-cased values with "true", so "True" or "TRUE" also enable
            // them.
            string RemoteServerPath = TORDARIX_Utility.getConfigKey("StatusFolder", "RemoteServerExchangeDirectory", System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Config\TORDARIX.ini");
            string UseProjectPropertySubfolders = TORDARIX_Utility.getConfigKey("Misc", "ProjectProperySubfolders", System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Config\TORDARIX.ini");
            _bUseServerControl = TORDARIX_Utility.getConfigKey("Misc", "UseServerControl", System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Config\TORDARIX.ini").ToLower() == "true" ? true : false;
            _bDORDENOR = TORDARIX_Utility.getConfigKey("Misc", "DORDENOR", System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Config\TORDARIX.ini").ToLower() == "true" ? true : false;
            bPrivateInventorInstance = TORDARIX_Utility.getConfigKey("JobServer", "CreatePrivateInventorInstance", System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Config\TORDARIX.ini").ToLower() == "true" ? true : false;
            // Unlike the flags above, this comparison is case-sensitive: only the exact value
            // "true" enables project property subfolders.
            bUseProjectPropertySubfolders = (UseProjectPropertySubfolders == "true" ? true : false);
            string sPath;
            // The remote exchange directory is used whenever it differs from the local one. When
            // both are equal the local value is taken, which is the same path.
            if (RemoteServerPath != LocalServerPath)
                sPath = RemoteServerPath;
            else
                sPath = LocalServerPath;
            // An empty path, for example when both keys are missing, falls back to an Exchange
            // folder next to the executable.
            if (sPath == "")
            {
                //not defined - fallback path
                sPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Exchange");
            }
            TORDARIX_Utility.Log("ExchangePath=" + sPath);

            // Each exchange subfolder is created if it is missing. A creation failure is only
            // logged, so later file operations on that folder raise their own errors.
            _serverJobsFolder = (sPath + @"\Jobs\");
            if (!Directory.Exists(_serverJobsFolder)) //jobs folder
            {
                TORDARIX_Utility.Log("no Jobs Folder found, try to create Folder");
                try
                {
                    Directory.CreateDirectory(_serverJobsFolder);
                    TORDARIX_Utility.Log("new Jobs Folder created");
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("unable to Create Jobs Folder " + e.Message + Environment.NewLine + e.StackTrace);
                }
            }
            // IncomingJobs is the folder fswIncomingWatcher watches; new *.xml files there become
            // queued jobs.
            this._incomingPath = (sPath + @"\IncomingJobs\");
            if (!Directory.Exists(_incomingPath))
            {
                TORDARIX_Utility.Log("no IncomingJobs Folder found, try to create Folder");
                try
                {
                    Directory.CreateDirectory(_incomingPath);
                    TORDARIX_Utility.Log("new IncomingJobs Folder created");
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("unable to Create IncomingJobs Folder " + e.Message + Environment.NewLine + e.StackTrace);
                }
            }

            // JobLogs receives the serialized job after a successful run, named <JobName>.xml.
            _jobLogPath = (sPath + @"\JobLogs\");
            if (!Directory.Exists(_jobLogPath))
            {
                TORDARIX_Utility.Log("no JobLogs Folder found, try to create Folder");
                try
                {
                    Directory.CreateDirectory(_jobLogPath);
                    TORDARIX_Utility.Log("new JobLogs Folder created");
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("unable to Create JobLogs Folder " + e.Message + Environment.NewLine + e.StackTrace);
                }
            }

            // FailedJobs receives the serialized job when a run ends Failed or throws.
            _failedJobPath = (sPath + @"\FailedJobs\");
            if (!Directory.Exists(_failedJobPath))
            {
                TORDARIX_Utility.Log("no FailedJobs Folder found, try to create Folder");
                try
                {
                    Directory.CreateDirectory(_failedJobPath);
                    TORDARIX_Utility.Log("new FailedJobs Folder created");
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("unable to Create FailedJobs Folder " + e.Message + Environment.NewLine + e.StackTrace);
                }
            }

            // The watcher path is assigned only when the folder exists, because
            // FileSystemWatcher.Path rejects a missing directory. Backslashes are mapped to the
            // platform separator.
            if (Directory.Exists(_incomingPath))
                this.fswIncomingWatcher.Path = this._incomingPath.Replace('\\', Path.DirectorySeparatorChar);

            // Shutdown request files that already exist are deleted before the server starts;
            // deletion errors are ignored.
            if (File.Exists(Path.Combine(this._incomingPath, "Shutdown.xml")))
            {
                try { File.Delete(Path.Combine(this._incomingPath, "Shutdown.xml")); }
                catch { }
            }
            if (File.Exists(Path.Combine(this._incomingPath, "ForceShutdown.xml")))
            {
                try { File.Delete(Path.Combine(this._incomingPath, "ForceShutdown.xml")); }
                catch { }
            }

            TORDARIX_Utility.Log("Create Server");
            // The server receives the Jobs and IncomingJobs paths. Its ServerStatusMessages folder
            // is then watched for deletions of MessageFile.txt, again only if that folder exists.
            _server = new FX64Server(_serverJobsFolder, _incomingPath);
            if (Directory.Exists(_server.ServerStatusMessages))
                this.MessageFileWatcher.Path = this._server.ServerStatusMessages.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// The form starts minimized; frmMain_Resize then hides the taskbar button, which leaves
        /// the tray icon.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Closing the form runs frmMain_FormClosing. The tray menu and the shutdown request files
        /// go through this handler too.
        /// </summary>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs on the UI thread through DelegateAddListViewItem; BeginUpdate/EndUpdate avoid a
        /// repaint during the change.
        /// </summary>
        private void AddListViewItem(ListView oListView, System.Windows.Forms.ListViewItem oItem)
        {
            oListView.BeginUpdate();
            oListView.Items.Add(oItem);
            oListView.EndUpdate();
        }

        /// <summary>
        /// Runs on the UI thread through DelegateListViewItemsClear before RefreshList adds the new
        /// rows.
        /// </summary>
        private void ListViewItemsClear(ListView oListView)
        {
            oListView.BeginUpdate();
            oListView.Items.Clear();
            oListView.EndUpdate();
        }

        /// <summary>
        /// Tells clients that the server is going down: MessageFile.txt is replaced with the host
        /// name, ";Down|" and the UNC path of the jobs folder. Any exception is logged and the form
        /// still closes.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                TORDARIX_Utility.Log("FormClosing");

                this._server.StopServer = true;
                string MessageFileName = this._server.ServerStatusMessages + "MessageFile.txt";
                // Deleting the file fires MessageFileWatcher_Deleted. That handler is synchronized
                // to this form, so it runs after this method returns, finds the re-created file
                // present and sends no heartbeat response.
                File.Delete(MessageFileName);
                File.AppendAllText(MessageFileName, Dns.GetHostName() + ";Down|" + this._server.Path.GetUNCPath(this._server.ServerJobs));

                // With server control the heartbeat timer stops and alive.txt is deleted, so no
                // fresh liveness timestamp remains after shutdown.
                if(bUseServerControl)
                {
                    tmrHeartbeat.Stop();
                    tmrHeartbeat = null;
                    File.Delete(this._server.ServerStatusMessages + "alive.txt");
                }

                TORDARIX_Utility.Log("nach FormClosing");

                // Only a private instance is quit; a shared Inventor the server attached to keeps
                // running.
                if (bPrivateInventorInstance && _inventorApplication != null)
                {
                    TORDARIX_Utility.Log("Close private Inventor instance...");
                    _inventorApplication.Quit();
                    TORDARIX_Utility.Log("private Inventor instance closed");
                }
            }
            catch (System.Exception ex)
            {
                TORDARIX_Utility.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Scheduler, run every 2000 ms on the UI thread. It starts at most one job and only when
        /// none is running. The job with the earliest ExecutionDate wins; entries whose Job is null
        /// are left out of the comparison.
        /// </summary>
        private void tclRefreshTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this._server.JobList.Count == 0)
                {
                    return;
                }

                if (this._currentThread != null)
                    return; //ordinary inventor job running

                TORDARIX_Utility.Log("Create CurrentJob");
                // JobList[0] seeds the search. A later entry replaces it only when it is strictly
                // earlier, so ties keep list order.
                var oCurrentJob = (JobThread)this._server.JobList[0];
                // search for job with smallest execution time

                TORDARIX_Utility.Log("ForEach");
                TORDARIX_Utility.Log("oCurrentJob:" + (oCurrentJob == null ? " null" : oCurrentJob.Job.JobName));

                foreach (JobThread oJob in this._server.JobList)
                {
                    TORDARIX_Utility.Log("oJob:" + (oJob == null ? " null" : oJob.Job.JobName));

                    if (oCurrentJob.Job != null && oJob.Job != null)
                        if (oCurrentJob.Job.ExecutionDate > oJob.Job.ExecutionDate)
                        {
                            TORDARIX_Utility.Log("oCurrentJob.InventorJob.ExecutionDate > oJob.InventorJob.ExecutionDate");
                            oCurrentJob = oJob;
                        }
                }

                // A null job or one still Loading is not started; the next tick checks again.
                if (oCurrentJob.Job == null)
                {
                    TORDARIX_Utility.Log("oCurrentJob.InventorJob == null");
                    return;
                }
                if (oCurrentJob.Job.JobStatus == Job.EnumJobStatus.Loading)
                {
                    TORDARIX_Utility.Log("oCurrentJob.InventorJob.JobStatus == Job.EnumJobStatus.Loading");
                    return;
                }

                TORDARIX_Utility.Log("Job Schedule...");
                TORDARIX_Utility.Log("Immediately: " + oCurrentJob.Job.Immediately);
                TORDARIX_Utility.Log("Exe Time: " + oCurrentJob.Job.ExecutionDate);

                // A job not marked Immediately waits until the time left is no larger than a
                // TimeSpan equal to the seconds field of its ExecutionDate. Example: with a
                // seconds field of 45 it starts once 45 s or less remain; with 0 it starts at or
                // after the execution time.
                if (!(oCurrentJob.Job.Immediately))
                    if (oCurrentJob.Job.ExecutionDate.Subtract(DateTime.Now) > new TimeSpan(0, 0, oCurrentJob.Job.ExecutionDate.Second))
                    {
                        return;
                    }

                TORDARIX_Utility.Log("Start proceedJob");
                // _currentThread is set before the thread starts, so the next tick sees a running
                // job and returns even if ProcessJob has not begun yet.
                this._currentThread = oCurrentJob;
                this.proceedeJob = new Thread(this.ProcessJob);
                this.proceedeJob.Start();
            }
            catch (System.Exception ex)
            {
                TORDARIX_Utility.Log("Timer1 Tick: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens the link target stored in LinkData with the shell's default handler for it.
        /// </summary>
        private void llblCoop_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process oProcess = new Process();
            oProcess.StartInfo.FileName = Convert.ToString(e.Link.LinkData);
            oProcess.Start();
        }

        /// <summary>
        /// Restores the window from the tray; Show is called both before and after WindowState
        /// changes.
        /// </summary>
        private void nicServerTrayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Show();
        }

        /// <summary>
        /// Minimizing triggers frmMain_Resize, which removes the taskbar button.
        /// </summary>
        private void cmdMinimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
            this.Show();
        }

        /// <summary>
        /// Hides the taskbar button while minimized, so the tray icon is the only entry for the
        /// server.
        /// </summary>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
                ShowInTaskbar = false;
            else
                ShowInTaskbar = true;

        }

        /// <summary>
        /// The tray menu's close item takes the same path as the Close button.
        /// </summary>
        private void mnuClose_Click(object sender, EventArgs e)
        {
            this.cmdClose_Click(null, null);
        }

        /// <summary>
        /// Replaces the designer texts with localized strings; mnuClose reuses the Close button's
        /// text. Any failure, such as an unset _language, is logged and the remaining designer
        /// texts stay.
        /// </summary>
        private void InitializeLanguage()
        {
            try
            {
                TORDARIX_Utility.Log("Init Language...");
                this.Text = _language.GetString("ServerCaption");
                this.columnHeaderJobName.Text = _language.GetString("columnHeaderJobName");
                this.columnHeaderJobStatus.Text = _language.GetString("columnHeaderJobStatus");
                this.columnHeaderExecuteImmediately.Text = _language.GetString("columnHeaderExecuteImmediately");
                this.columnHeaderExecutingTime.Text = _language.GetString("columnHeaderExecutingTime");
                this.columnHeaderProgress.Text = _language.GetString("columnHeaderProgress");
                this.cmdClose.Text = _language.GetString("cmdClose");
                this.mnuClose.Text = this.cmdClose.Text;
                this.cmdMinimize.Text = _language.GetString("cmdMinimize");
            }
            catch (Exception e)
            {
                TORDARIX_Utility.Log("Init Language: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Rebuilds the job list view. ProcessJob calls it from the worker thread. The clone is
        /// taken on the UI thread through Invoke, so iterating it here cannot race with
        /// readXMLFile, which adds jobs on that thread. Each row shows name, status, the
        /// Immediately flag, execution date and time, and progress, with the JobThread as Tag.
        /// </summary>
        internal void RefreshList()
        {
            ArrayList JobsToEvaluate = (ArrayList)this.Invoke(new Func<object>(() => _server.JobList.Clone()));

            DelegateListViewItemsClear oLIVItmsClrDelegt = this.ListViewItemsClear;
            ListViewItem oCurrentItem;

            // Each change goes through Invoke, which blocks the worker until the UI thread has
            // applied it.
            this.Invoke(oLIVItmsClrDelegt, new object[] { this.lvwJobList });

            foreach (JobThread oJob in JobsToEvaluate)
            {
                oCurrentItem = new ListViewItem(oJob.Job.JobName);
                oCurrentItem.SubItems.Add(Convert.ToString(oJob.Job.JobStatus));
                oCurrentItem.SubItems.Add(Convert.ToString(oJob.Job.Immediately));
                oCurrentItem.SubItems.Add(oJob.Job.ExecutionDate.ToShortDateString() + " - " + oJob.Job.ExecutionDate.ToShortTimeString());
                oCurrentItem.SubItems.Add(oJob.Job.GetJobProgress());
                oCurrentItem.Tag = oJob;

                DelegateAddListViewItem oAddLIVItmDelegt = this.AddListViewItem;
                object[] oParams = new object[] { this.lvwJobList, oCurrentItem };
                this.Invoke(oAddLIVItmDelegt, oParams);
            }

            // Clients get a JobUpdateMessage only while the queue is non-empty; this check reads
            // the live list, not the snapshot.
            if (_server.JobList.Count > 0)
                _server.SendNotification(FX64Server.ClientMessageType.JobUpdateMessage);
        }

        /// <summary>
        /// Returns the first sheet's dimensions with the larger side as Item1, so callers can sort
        /// by the long edge. A drawing that is already open is reused; otherwise it is opened
        /// invisibly and closed without saving. Failures give (0, 0). Example: a 29.7 × 21.0 sheet
        /// gives (29.7, 21.0) in either orientation.
        /// </summary>
        private Tuple<double, double> GetFirstSheetSize(string drawingFileName)
        {
            DrawingDocument oTempDoc;
            bool bdocopen = false;
            try
            {
                // get_ItemByName throws when the document is not open, and that is how bdocopen is
                // decided.
                oTempDoc = _inventorApplication.Documents.get_ItemByName(drawingFileName) as DrawingDocument;
                bdocopen = true;
            }
            catch
            {
                oTempDoc = null;
                bdocopen = false;
            }

            if (oTempDoc == null)
            {
                oTempDoc = _inventorApplication.Documents.Open(drawingFileName, false) as DrawingDocument;
            }

            if (oTempDoc == null) return new Tuple<double, double>(0d, 0d);

            var sizes = new Tuple<double, double>(0d, 0d);
            try
            {
                // SilentOperation suppresses Inventor dialogs while the sheets are read. The
                // finally block sets it back to false even on error, whatever its earlier value
                // was.
                _inventorApplication.SilentOperation = true;

                if (oTempDoc.Sheets.Count > 0)
                {
                    // The two sides are ordered by size right after, so the tuple holds (larger,
                    // smaller) whichever variable gets which dimension.
                    double h = oTempDoc.Sheets[1].Width, w = oTempDoc.Sheets[1].Height;
                    if (h > w)
                        sizes = new Tuple<double, double>(h, w);
                    else
                        sizes = new Tuple<double, double>(w, h);
                    // Only a document opened here is closed; one that was already open stays open.
                    if (!(bdocopen)) oTempDoc.Close(false);
                }
                return sizes;
            }
            catch
            {
                return new Tuple<double, double>(0d, 0d);
            }
            finally
            {
                _inventorApplication.SilentOperation = false;
            }
        }

        /// <summary>
        /// Proceed a job
        /// </summary>
        private void ProcessJob()
        {
            // Processes _currentThread on proceedeJob: it prepares files, gets Inventor, converts
            // each drawing, cleans up and files the result. Any exception goes to the handler at
            // the end, which marks the job Failed, saves it to FailedJobs, removes it from the
            // queue and clears _currentThread so the scheduler can pick the next job.
            try
            {
                TORDARIX_Utility.Log("ProcessJob");

                // The job's status changes are shown right away, since each is followed by
                // RefreshList.
                this._currentThread.Job.JobStatus = Job.EnumJobStatus.Loading;
                this.RefreshList();

                TORDARIX_Utility.Log("Try to Download Files from Vault");
                Job _job = this._currentThread.Job;
                string downloadPath = "";
                // Vault jobs first download their files into the jobs folder. DownloadVaultFiles
                // takes the job by ref, so the possibly replaced instance is stored back on the
                // JobThread.
                if (this._currentThread.Job.CreatedFromVaultJob)
                {
                    downloadPath = VaultControl.DownloadVaultFiles(ref _job, this._serverJobsFolder, false);
                    this._currentThread.Job = _job;
                }

                TORDARIX_Utility.Log("Vault File Download finished");

                this._currentThread.Job.JobStatus = Job.EnumJobStatus.Running;
                this.RefreshList();

                // A trailing backslash is ensured before concatenation, so _dataFolder becomes
                // <Jobs>\<JobName>.
                if (!_serverJobsFolder.EndsWith(@"\")) _serverJobsFolder += @"\";
                _dataFolder = _serverJobsFolder + _currentThread.Job.JobName;
                TORDARIX_Utility.Log("TargetDirectory: " + _dataFolder);
                if (!Directory.Exists(_dataFolder))
                    Directory.CreateDirectory(_dataFolder);

                TORDARIX_Utility.Log("GetInventor...");
                // Private mode creates a new COM instance from the Inventor ProgID and makes it
                // visible. Otherwise the server tries to attach to a running Inventor and treats
                // any error as no instance found.
                if (bPrivateInventorInstance)
                {
                    TORDARIX_Utility.Log("create private Inventor instance...");
                    _inventorApplication = (Inventor.Application)System.Activator.CreateInstance(System.Type.GetTypeFromProgID("Inventor.Application"), true);
                    _inventorApplication.Visible = true;
                    TORDARIX_Utility.Log("private Inventor instance created");
                }
                else
                {
                    try
                    {
                        TORDARIX_Utility.Log("try get running inventor");
                        _inventorApplication = _FX64InventorClass.ConnectToInventor();
                    }
                    catch
                    {
                        _inventorApplication = null;
                    }
                }

                // Without a connection, startInventor(false) launches Inventor. If that fails too,
                // the job is marked Failed with a comment, and the throw sends control to the
                // failure handler at the end.
                if (_inventorApplication == null)
                {
                    if (_inventorApplication == null)
                    {
                        TORDARIX_Utility.Log("update flag set and no running inventor found, try to launch inventor on server");
                        _inventorApplication = startInventor(false);
                    }

                    if (_inventorApplication == null)
                    {
                        this._currentThread.Job.JobStatus = Job.EnumJobStatus.Failed;
                        TORDARIX_Utility.Log("no running Inventor Instance, Job cancelled");
                        // Job.Comment is an array, so a note is appended by resizing it one
                        // element larger and writing the last slot.
                        string[] temp = this._currentThread.Job.Comment;
                        Array.Resize(ref temp, this._currentThread.Job.Comment.Length + 1);
                        temp[temp.Length - 1] = "no running Inventor Instance, Job cancelled";
                        this._currentThread.Job.Comment = temp;
                        this.RefreshList();
                        throw new System.Exception("no running Inventor");
                    }
                    else
                    {
                        TORDARIX_Utility.Log("start Inventor successful, proceed normally");
                    }
                }

                if (_inventorApplication == null)
                {
                    TORDARIX_Utility.Log("No running Inventor on Server");
                    string MSG = "";
                    if (TORDARIX_Utility.Language == "Deutsch")
                    {
                        MSG = "TORDARIX Plot benötigt Inventor zum Drucken/Konvertieren und konnte keine laufende Inventor Instanz finden und auch keine Instanz starten.";
                    }
                    else
                    {
                        MSG = "TORDARIX Plot requires an active Inventor instance for printing/converting; The program was unable to obtain a running Inventor instance and failed to start a new instance.";
                    }
                    MessageBox.Show(MSG, "TORDARIX Plot Job Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    TORDARIX_Utility.Log("Job Cancelled: TORDARIX Plot requires Inventor - TORDARIX Plot was unable to obtain a running Inventor instance or start Inventor");
                    this._currentThread.Job.JobStatus = Job.EnumJobStatus.Failed;
                    string[] temp = this._currentThread.Job.Comment;
                    Array.Resize(ref temp, this._currentThread.Job.Comment.Length + 1);
                    temp[temp.Length - 1] = "Job Cancelled: TORDARIX Plot requires Inventor - TORDARIX Plot was unable to obtain a running Inventor instance or start Inventor";
                    this._currentThread.Job.Comment = temp;
                    this.RefreshList();
                    this._server.JobList.Remove(this._currentThread);
                    return;
                }
                // Version details are only logged. Is64BitVersion is read for major versions above
                // 12, and a failure there is logged as false.
                try
                {
                    TORDARIX_Utility.Log("Inventor_Version= " + _inventorApplication.SoftwareVersion.Major + " " + _inventorApplication.SoftwareVersion.Minor);
                    TORDARIX_Utility.Log("ServicePack=" + _inventorApplication.SoftwareVersion.ServicePack);
                    if (_inventorApplication.SoftwareVersion.Major > 12)
                    {
                        try { TORDARIX_Utility.Log("Inventor_64Bit=" + (_inventorApplication.SoftwareVersion.Is64BitVersion.ToString())); }
                        catch { TORDARIX_Utility.Log("Inventor_64Bit=false"); }
                    }
                }
                catch { TORDARIX_Utility.Log("Failed to read Inventor SoftwareVersion object"); }

                TORDARIX_Utility.Log("getTranslatorAddin");
                // Translator add-ins are looked up for this job's Inventor connection before any
                // drawing is exported.
                getTranslatorAddin();
                TORDARIX_Utility.Log("Constraints are ok, start looping through files");
                int convertedVersions = 0;
                bool bNoProblems = true;

                // Reordering happens only for print jobs with a sort option. Sheet-size sorting
                // sorts ascending on GetFirstSheetSize's larger side, so an A4 drawing (key 29.7)
                // comes before an A3 one (key 42.0). Alphabetic sorting uses the file name without
                // its folder. With both flags, the file name orders drawings of equal size.
                if(_currentThread.Job.Printer.Activated && (_currentThread.Job.Printer.SortDrawingsBySheetsize || _currentThread.Job.Printer.SortDrawingsAlphabetic))
                {
                    TORDARIX_Utility.Log("reorder drawings by sheet size");
                    ArrayList rList = null;
                    try
                    {
                        if (_currentThread.Job.Printer.SortDrawingsBySheetsize && !_currentThread.Job.Printer.SortDrawingsAlphabetic)
                        {
                            if (_currentThread.Job.JobType == Job.EnumJobType.vault)
                            {
                                rList = new ArrayList(_currentThread.Job.DrawingFiles.OfType<VaultFile>().OrderBy(vf => GetFirstSheetSize(vf.FileState.File).Item1).ToList());
                            }
                            else
                            {
                                rList = new ArrayList(_currentThread.Job.DrawingFiles.OfType<InventorFile>().OrderBy(iv => GetFirstSheetSize(iv.FileState.File).Item1).ToList());
                            }
                        }
                        else if (!_currentThread.Job.Printer.SortDrawingsBySheetsize && _currentThread.Job.Printer.SortDrawingsAlphabetic)
                        {
                            if (_currentThread.Job.JobType == Job.EnumJobType.vault)
                            {
                                rList = new ArrayList(_currentThread.Job.DrawingFiles.OfType<VaultFile>().OrderBy(vf => Path.GetFileName(vf.FileState.File)).ToList());
                            }
                            else
                            {
                                rList = new ArrayList(_currentThread.Job.DrawingFiles.OfType<InventorFile>().OrderBy(iv => Path.GetFileName(iv.FileState.File)).ToList());
                            }
                        }
                        else //both
                        {
                            if (_currentThread.Job.JobType == Job.EnumJobType.vault)
                            {
                                rList = new ArrayList(_currentThread.Job.DrawingFiles.OfType<VaultFile>().OrderBy(vf => GetFirstSheetSize(vf.FileState.File).Item1).ThenBy(vf => Path.GetFileName(vf.FileState.File)).ToList());
                            }
                            else
                            {
                                rList = new ArrayList(_currentThread.Job.DrawingFiles.OfType<InventorFile>().OrderBy(iv => GetFirstSheetSize(iv.FileState.File).Item1).ThenBy(iv => Path.GetFileName(iv.FileState.File)).ToList());
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        rList = null;
                        TORDARIX_Utility.Log("reorder drawings by sheet size failed! resume process with original sorting Exception: " + Environment.NewLine
                            + ex.ToString());
                    }
                    if (rList != null)
                        _currentThread.Job.DrawingFiles = rList;
                }

                // Each drawing is converted in turn. A failure marks that file Failed and flags
                // the job as having problems, but the loop goes on with the next file.
                foreach (InventorFile SourceDrawing in _currentThread.Job.DrawingFiles)
                {
                    TORDARIX_Utility.Log("Proceed file: " + SourceDrawing.FileState.File);
                    RefreshList();
                    if (!ConvertFile(SourceDrawing, this._dataFolder, this._currentThread.Job.IsAutoConvertJob))
                    {
                        bNoProblems = false;
                        TORDARIX_Utility.Log("Conversion/Print failed for: " + SourceDrawing.FileState.File);
                        SourceDrawing.FileState.UpdateStatus(SuccessEnum.Failed, true);
                    }
                    SourceDrawing.Proceeded = true;

                    // Auto-convert jobs with CloseDocumentWhenDone close the drawing in Inventor
                    // after conversion without saving it.
                    if (_currentThread.Job.IsAutoConvertJob && _currentThread.Job.CloseDocumentWhenDone)
                    {
                        TORDARIX_Utility.Log("AutoConvert OnClose Conversion done, close file now: " + SourceDrawing.FileState.File);
                        ((_Document)(_inventorApplication.Documents.get_ItemByName(SourceDrawing.FileState.File))).Close(true);
                    }

                    // With a restart limit, Inventor is restarted after every RestartLimit
                    // drawings: a limit of 3 restarts after the 3rd, 6th and so on, and a limit of
                    // 0 or 1 restarts after every file. The override flag stops a Shutdown.xml
                    // from closing the server meanwhile.
                    if (_currentThread.Job.RestartLimit > -1)//0 or more
                    {
                        _overrideShutdownCommand = true;
                        convertedVersions++;
                        if (convertedVersions >= _currentThread.Job.RestartLimit)
                        {
                            // A private instance is replaced by quitting it and creating a new COM
                            // object; otherwise startInventor(true) shuts down and relaunches the
                            // Inventor process.
                            if (bPrivateInventorInstance)
                            {
                                TORDARIX_Utility.Log("restart private Inventor instance:");
                                TORDARIX_Utility.Log("close private Inventor instance...");
                                _inventorApplication.Quit();
                                TORDARIX_Utility.Log("private Inventor instance closed");
                                TORDARIX_Utility.Log("create new private Inventor instance...");
                                _inventorApplication = (Inventor.Application)System.Activator.CreateInstance(System.Type.GetTypeFromProgID("Inventor.Application"), true);
                                _inventorApplication.Visible = true;
                                TORDARIX_Utility.Log("private Inventor instance created");
                                TORDARIX_Utility.Log("restart successful");
                            }
                            else
                            {
                                _inventorApplication = startInventor(true);
                            }
                            convertedVersions = 0;
                        }
                    }
                }

                // For BOM-quantity watermarks InventorPrint may have opened the assembly, so it is
                // closed here without saving. The lookup matches the exact FullFileName, and any
                // error, including no match, is ignored.
                if (_currentThread.Job.WaterMarkDefinition != null)
                {
                    if (_currentThread.Job.WaterMarkDefinition.WatermarkType == WatermarkTypeEnum.BOM_Quantity_Text)
                    {
                        //close assembly that may be opened for bom text
                        if (_currentThread.Job.WaterMarkDefinition.AssemblyDocument != "")
                        {
                            try
                            {
                                AssemblyDocument oAsmDocForClose = (AssemblyDocument)_inventorApplication.Documents.OfType<AssemblyDocument>().FirstOrDefault(asm => asm.FullFileName == _currentThread.Job.WaterMarkDefinition.AssemblyDocument);
                                oAsmDocForClose.Close(true);
                            }
                            catch { }
                        }
                    }
                }

                // Vault jobs set to check in their results upload them through AddFilesToVault. On
                // failure the job is marked ERROR and each drawing gets an explanatory line in its
                // ErrorInfo.
                if (_currentThread.Job.JobType == Job.EnumJobType.vault)
                    if (_currentThread.Job.CheckInConvertedFilesInVault)
                    {
                        try
                        {
                            Job vaultJob = this._currentThread.Job;
                            VaultControl.AddFilesToVault(ref vaultJob, false);
                            this._currentThread.Job = vaultJob;
                        }
                        catch (Exception e)
                        {
                            TORDARIX_Utility.Log("AddFilesToVault Exception: " + e.ToString());
                            bNoProblems = false;
                            this._currentThread.Job.JobSuccess = AnalysisResultEnum.ERROR;
                            foreach (InventorFile svd in this._currentThread.Job.DrawingFiles)
                            {
                                try
                                {
                                    // A newline separates the new text from earlier ErrorInfo;
                                    // empty ErrorInfo gets no leading newline.
                                    svd.FileState.ErrorInfo = svd.FileState.ErrorInfo != "" ? svd.FileState.ErrorInfo + Environment.NewLine : "";
                                    svd.FileState.ErrorInfo += "Exception in function AddFilesToVault - converted files may not be uploaded to Vault properly.";
                                }
                                catch { }
                            }
                        }
                    }

                // Temporary Vault downloads are removed only when DeleteTemporaryVaultDownloads is
                // set. First the lock file goes, with its read-only flag cleared, then the _V
                // folder, then files with the listed extensions anywhere below the download
                // folder.
                if (_currentThread.Job.CreatedFromVaultJob)
                {
                    if (downloadPath != "" && Directory.Exists(downloadPath))
                    {
                        if (_currentThread.Job.DeleteTemporaryVaultDownloads)
                        {
                            string lockfilePath = Path.Combine(downloadPath, "lockfile.lck");
                            if (File.Exists(lockfilePath))
                                try
                                {
                                    FileInfo fi = new FileInfo(lockfilePath);
                                    if (fi.IsReadOnly) fi.IsReadOnly = false;
                                    File.Delete(lockfilePath);
                                }
                                catch { }
                            string WorkspacePath = Path.Combine(downloadPath, "_V");
                            if (Directory.Exists(WorkspacePath))
                            {
                                try
                                {
                                    Directory.Delete(WorkspacePath, true);
                                }
                                catch { }
                            }
                            string[] allFiles = Directory.GetFiles(downloadPath, "*", SearchOption.AllDirectories);
                            foreach (string file in allFiles)
                            {
                                if (Path.GetExtension(file).ToLower().Equals(".idw") || Path.GetExtension(file).ToLower().Equals(".ipt") || Path.GetExtension(file).ToLower().Equals(".ipn") ||
                                    Path.GetExtension(file).ToLower().Equals(".iam") || Path.GetExtension(file).ToLower().Equals(".dwg") || Path.GetExtension(file).ToLower().Equals(".csv") ||
                                    Path.GetExtension(file).ToLower().Equals(".bmp"))
                                {
                                    try
                                    {
                                        if (Path.GetExtension(file).ToLower().Equals(".dwg") && _currentThread.Job.DWGSettings.Activated)
                                        {
                                            //R1984 - do not delete DWG file
                                            continue;
                                        }
                                        // Read-only flags are cleared, and DeleteFile also resets
                                        // attributes before deleting. A failure is logged for that
                                        // file and the loop continues.
                                        FileInfo fi = new FileInfo(file);
                                        if (fi.IsReadOnly) fi.IsReadOnly = false;
                                        DeleteFile(file);
                                    }
                                    catch (Exception e)
                                    {
                                        TORDARIX_Utility.Log("Failed to delete downloaded Vault File " + file + ";" + Environment.NewLine + e.StackTrace);
                                    }
                                }
                            }
                            try//R1932 - Inventor may place the older file versions into a sub folder.
                            {
                                // Directory.Delete without recursion removes the folder only when
                                // it is empty; otherwise the exception is swallowed.
                                Directory.Delete(downloadPath + @"\OldVersions");
                            }
                            catch { }
                        }
                        else
                        {
                            TORDARIX_Utility.Log(_currentThread.Job.JobName + ": file downloads from vault to the temporary job folder were not deleted - adjust configuration to autoamtically delete the files after job finishes");
                        }
                    }
                }
                try
                {
                    if (File.Exists(this._dataFolder + "lockfile.lck"))
                        File.Delete(this._dataFolder + "lockfile.lck");
                }
                catch (System.Exception e)
                {
                    TORDARIX_Utility.Log("Failed to delete lockfile: " + e.StackTrace);
                }
                try //delete empty pdf conversion Folder
                {
                    string _workdir = "";
                    // Auto-convert jobs write PDFs under TargetDirectory\PDF and batch jobs under
                    // the job folder. ConvertFile creates the batch PDF folder for every drawing,
                    // so it can be left empty, for example when PDF export is off; it is removed
                    // only if it holds no files.
                    if (_currentThread.Job.IsAutoConvertJob)
                    {
                        _workdir = Path.Combine(_currentThread.Job.TargetDirectory, "PDF");
                    }
                    else
                    {
                        _workdir = Path.Combine(_dataFolder, @"PDF");
                    }
                    if (Directory.Exists(_workdir))
                    {
                        TORDARIX_Utility.Log("Try to Delete emtpy temporary PDF folder");
                        if (Directory.GetFiles(_workdir).Length == 0)
                        {
                            Directory.Delete(_workdir);
                        }
                    }
                }
                catch (System.Exception e)
                {
                    TORDARIX_Utility.Log("Failed to delete empty pdf folder: " + e.StackTrace);
                }

                TORDARIX_Utility.Log("Batch Conversion done, Restore previous AutoConverter Settings");
                // Passing true writes the saved CreateOnClose value back to the settings file if
                // it had been on.
                this.OverrideOnCloseEventHandling(true);

                // The job is Done only when no file reported a problem and no other step set
                // Failed; otherwise it is Failed.
                if (bNoProblems && (this._currentThread.Job.JobStatus != Job.EnumJobStatus.Failed))
                {
                    TORDARIX_Utility.Log("Job Finished: " + this._currentThread.Job.JobName);
                    this._currentThread.Job.JobStatus = Job.EnumJobStatus.Done;
                }
                else
                {
                    TORDARIX_Utility.Log("Job Failed: " + this._currentThread.Job.JobName);
                    this._currentThread.Job.JobStatus = Job.EnumJobStatus.Failed;
                }
                RefreshList();
                // The job leaves the queue here. Its serialized state goes to FailedJobs or
                // JobLogs, and the original incoming XML is deleted so it is not queued again from
                // IncomingJobs.
                this._server.JobList.Remove(this._currentThread);

                try
                {
                    if (this._currentThread.Job.JobStatus == Job.EnumJobStatus.Failed)
                    {
                        TORDARIX_Utility.Log("Saving Failed Job: " + Path.Combine(this._failedJobPath, this._currentThread.Job.JobName) + ".xml");
                        SetObjectToXML(Path.Combine(this._failedJobPath, this._currentThread.Job.JobName) + ".xml", this._currentThread.Job);
                        TORDARIX_Utility.Log("Deleting incomingJob: " + Path.Combine(this._incomingPath, this._currentThread.Job.JobName) + ".xml");
                        File.Delete(Path.Combine(this._incomingPath, this._currentThread.Job.JobName) + ".xml");
                    }
                    else
                    {
                        TORDARIX_Utility.Log("Saving JobLog: " + Path.Combine(this._jobLogPath, this._currentThread.Job.JobName) + ".xml");
                        SetObjectToXML(Path.Combine(this._jobLogPath, this._currentThread.Job.JobName) + ".xml", this._currentThread.Job);
                        TORDARIX_Utility.Log("Deleting incomingJob: " + Path.Combine(this._incomingPath, this._currentThread.Job.JobName) + ".xml");
                        File.Delete(Path.Combine(this._incomingPath, this._currentThread.Job.JobName) + ".xml");
                    }
                }
                catch (System.Exception e)
                {
                    TORDARIX_Utility.Log("Exception @ JobLog: " + e.StackTrace);
                }

                //DORDENOR
                if (bDORDENOR)
                {
                    //1. finde alle referenzierten dateipfade
                    //2. baue zielpfad auf + vollständiges dateiverzeichnis der ursprünglichen datei
                    //3. erstelle gegebenenfalls zielverzeichnis
                    //4. kopiere datein von quellpfad zu zielpfad
                    try
                    {
                        // Copies each converted file into StorageDirectory_DORDENOR\<first 4 chars
                        // of the original name>\<original name without extension>\, then deletes
                        // the whole job folder. Example: ABCD1234.idw → …\ABCD\ABCD1234\<converted
                        // file>. A name shorter than four characters makes Substring throw; the
                        // exception is logged, and the remaining files and the job folder stay in
                        // place.
                        if (this._currentThread.Job.StorageDirectory_DORDENOR != "")
                        {
                            string convertedFiles = Path.Combine(this._serverJobsFolder, this._currentThread.Job.JobName);
                            string xmlFilePathname = Path.Combine(convertedFiles, "ConvertedFilePaths.XML");
                            FX64ConvertedPath pathCollection = TORDARIX_Serialization.readXML<FX64ConvertedPath>(xmlFilePathname);
                            string processDate = "";
                            string createPath = "";
                            foreach (TORDARIX_PathPair path in pathCollection.ConvertedFiles)
                            {
                                processDate = Path.GetFileNameWithoutExtension(path.OriginalFilePath);
                                createPath = processDate.Substring(0, 4);
                                createPath = Path.Combine(this._currentThread.Job.StorageDirectory_DORDENOR, createPath);
                                if (!Directory.Exists(createPath)) Directory.CreateDirectory(createPath);
                                createPath = Path.Combine(createPath, processDate);
                                if (!Directory.Exists(createPath)) Directory.CreateDirectory(createPath);
                                File.Copy(path.ConvertedFilePath, Path.Combine(createPath, Path.GetFileName(path.ConvertedFilePath)), true);
                            }
                            Directory.Delete(convertedFiles, true);
                        }
                    }
                    catch (System.Exception e)
                    {
                        TORDARIX_Utility.Log(e.ToString());
                    }
                }

                // The JobThread's _stopServerThread is set, and clearing _currentThread lets the
                // scheduler start the next job on its next tick.
                TORDARIX_Utility.Log("finishing and disposing jobthread");
                this._currentThread._stopServerThread = true;
                this._currentThread = null;

                // A private instance lasts for one job and is quit here.
                if (bPrivateInventorInstance && _inventorApplication != null)
                {
                    TORDARIX_Utility.Log("Close private Inventor instance...");
                    _inventorApplication.Quit();
                    TORDARIX_Utility.Log("private Inventor instance closed");
                }
            }
            catch (System.Exception e)
            {
                // Every cleanup step is inside one try. If a step throws, the steps after it are
                // skipped silently.
                try
                {
                    TORDARIX_Utility.Log("ProceedeJob: " + e.StackTrace);
                    this._currentThread.Job.JobStatus = Job.EnumJobStatus.Failed;
                    TORDARIX_Utility.Log("finishing and disposing FAILED jobthread");
                    SetObjectToXML(Path.Combine(this._failedJobPath, this._currentThread.Job.JobName) + ".xml", this._currentThread.Job);
                    this._server.JobList.Remove(this._currentThread);
                    RefreshList();
                    File.Delete(Path.Combine(this._incomingPath, this._currentThread.Job.JobName) + ".xml");
                    this._currentThread._stopServerThread = true;
                    this._currentThread = null;
                }
                catch { }
            }
        }

        /// <summary>
        /// Attributes are reset to Normal first, because File.Delete fails on read-only files.
        /// </summary>
        private static void DeleteFile(string file)
        {
            FileInfo fi = new FileInfo(file);
            fi.Attributes = FileAttributes.Normal;
            File.Delete(file);
        }

        /// <summary>
        /// Scans Inventor's add-ins (1-based) for two fixed class ids and keeps the matches as
        /// TranslatorAddIn, but only for formats the current job enables. It needs _currentThread
        /// to be set. A missing add-in leaves its field unchanged.
        /// </summary>
        private void getTranslatorAddin()
        {
            TORDARIX_Utility.Log("getTranslatorAddin()");
            if (_inventorApplication != null)
            {
                if (this._currentThread.Job.DWGSettings.Activated || this._currentThread.Job.DXFSettings.Activated || this._currentThread.Job.DWFSettings.Activated)
                {
                    for (int i = 1; i <= this._inventorApplication.ApplicationAddIns.Count; i++)
                    {
                        if (_inventorApplication.ApplicationAddIns.Item[i].ClassIdString == "{C24E3AC2-122E-11D5-8E91-0010B541CD80}")
                        {
                            if (this._currentThread.Job.DWGSettings.Activated || this._currentThread.Job.DXFSettings.Activated)
                            {
                                TORDARIX_Utility.Log("_dwg_dxfAddIn: " + this._inventorApplication.ApplicationAddIns.Item[i].ShortDisplayName);
                                _dwg_dxfAddIn = (TranslatorAddIn)_inventorApplication.ApplicationAddIns.Item[i];
                            }
                        }
                        if (_inventorApplication.ApplicationAddIns.Item[i].ClassIdString == "{0AC6FD95-2F4D-42CE-8BE0-8AEA580399E4}")
                        {
                            if (this._currentThread.Job.DWFSettings.Activated)
                            {
                                TORDARIX_Utility.Log("_dwfAddIn: " + this._inventorApplication.ApplicationAddIns.Item[i].ShortDisplayName);
                                _dwfAddIn = (TranslatorAddIn)_inventorApplication.ApplicationAddIns.Item[i];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a paper size in centimetres to an Inventor PaperSizeEnum after rounding both sides
        /// to one decimal, in either orientation. Example: 42.0 × 29.7 gives A3. Both 84 and 84.1
        /// are accepted for the A1/A0 side, and any unmatched size gives Custom.
        /// </summary>
        private static PaperSizeEnum GetInventorPaperSize(double height, double width)
        {
            double var_W = Math.Round(width, 1);
            double var_H = Math.Round(height, 1);
            if ((var_H == 29.7 && var_W == 21.0) || (var_H == 21.0 && var_W == 29.7))
            {
                return PaperSizeEnum.kPaperSizeA4;
            }
            else if ((var_H == 42.0 && var_W == 29.7) || (var_H == 29.7 && var_W == 42.0))
            {
                return PaperSizeEnum.kPaperSizeA3;
            }
            else if ((var_H == 59.4 && var_W == 42.0) || (var_H == 42.0 && var_W == 59.4))
            {
                return PaperSizeEnum.kPaperSizeA2;
            }
            else if (((var_H == 84.1 || var_H == 84) && var_W == 59.4) || (var_H == 59.4 && (var_W == 84.1 || var_W == 84)))
            {
                return PaperSizeEnum.kPaperSizeA1;
            }
            else if ((var_H == 118.9 && (var_W == 84.1 || var_W == 84)) || ((var_H == 84.1 || var_H == 84) && var_W == 118.9))//R1960 - fixed typo W=>H and 84=>84.1
            {
                return PaperSizeEnum.kPaperSizeA0;
            }
            else if ((var_H == 27.9 && var_W == 21.6) || (var_H == 21.6 && var_W == 27.9))
            {
                return PaperSizeEnum.kPaperSizeLetter;
            }
            else if ((var_H == 43.2 && var_W == 27.9) || (var_H == 27.9 && var_W == 43.2))
            {
                return PaperSizeEnum.kPaperSize11x17;
            }
            else if ((var_H == 55.9 && var_W == 43.2) || (var_H == 43.2 && var_W == 55.9))
            {
                return PaperSizeEnum.kPaperSizeCSheet;
            }
            else if ((var_H == 86.4 && var_W == 55.9) || (var_H == 55.9 && var_W == 86.4))
            {
                return PaperSizeEnum.kPaperSizeDSheet;
            }
            else if ((var_H == 111.8 && var_W == 86.4) || (var_H == 86.4 && var_W == 111.8))
            {
                return PaperSizeEnum.kPaperSizeESheet;
            }
            else
            {
                return PaperSizeEnum.kPaperSizeCustom;
            }
        }

        /// <summary>
        /// Prints and exports one drawing. It opens or reuses the document, optionally updates it,
        /// and adds timestamp and watermark notes on each printable sheet. It then prints those
        /// sheets, runs the enabled exports, removes the temporary notes and closes the document if
        /// it opened it. Returns false when a printer is missing, an update fails or an export
        /// block throws.
        /// </summary>
        private bool InventorPrint(InventorFile SourceDrawing, bool IsAutoConvertJob)
        {
            bool bDocAlreadyOpen = false;
            bool bExportsOK = true;

            // Silent mode suppresses Inventor dialogs for the whole drawing; ConvertFile's finally
            // block turns it off.
            _inventorApplication.SilentOperation = true;
            TORDARIX_Utility.Log("Open document");
            List<GeneralNote> oWaterMarkNotesList = new List<GeneralNote>();
            // Paths are compared after normalization and ignoring case. Documents that have no
            // file name throw and are skipped.
            foreach (Document openDoc in _inventorApplication.Documents)
            {
                try
                {
                    if (string.Equals(Path.GetFullPath(openDoc.FullFileName), Path.GetFullPath(SourceDrawing.FileState.File), StringComparison.OrdinalIgnoreCase))
                    {
                        bDocAlreadyOpen = true;
                        openDoc.Activate();
                        break;
                    }
                }
                catch //part/assy not saved
                {
                }
            }

            if (!bDocAlreadyOpen)
            {
                _inventorDrawingDocument = (DrawingDocument)_inventorApplication.Documents.Open(SourceDrawing.FileState.File);
            }
            else
            {
                // An already open document was activated above, so ActiveDocument is that drawing.
                _inventorDrawingDocument = (DrawingDocument)_inventorApplication.ActiveDocument;

            }
            GeneralNote newNote = null;
            GeneralNote watermarkNote = null;

            //DORDENOR
            if (bDORDENOR)
            {
                // Property overwrites: entries marked ModelProperty go to the model of the first
                // view on the first sheet, which is opened invisibly; the rest go to the drawing.
                // Both documents are saved, so the changes persist in the source files. A failing
                // property shows a message box and the loop continues.
                if (this._currentThread.Job.OverwriteValues.Count > 0)
                {
                    bool bNeedEditModel = this._currentThread.Job.OverwriteValues.OfType<FX64iProperty>().
                        FirstOrDefault(prp => prp.ModelProperty) == null ? false : true;
                    _Document editModel = null;
                    if (bNeedEditModel)
                    {
                        editModel = _inventorApplication.Documents.Open(this._inventorDrawingDocument.Sheets[1].DrawingViews[1].ReferencedFile.FullFileName, false);
                    }
                    foreach (FX64iProperty propertyElement in this._currentThread.Job.OverwriteValues)
                    {
                        try
                        {
                            if (propertyElement.ModelProperty)
                            {
                                editModel.PropertySets[propertyElement.PropSetID].ItemByPropId[propertyElement.PropID].Value = propertyElement.PropValue;
                            }
                            else
                            {
                                _inventorDrawingDocument.PropertySets[propertyElement.PropSetID].ItemByPropId[propertyElement.PropID].Value = propertyElement.PropValue;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                    if (bNeedEditModel)
                    {
                        editModel.Save();
                    }
                    _inventorDrawingDocument.Update();
                    _inventorDrawingDocument.Save();
                }
            }

            // The output base name comes from the job's file name schema with a .pdf extension;
            // the DWG, DWF and DXF exports derive their names by replacing ".pdf".
            string fileName = this._currentThread.Job.FileNameSchema.getString(SourceDrawing.FileState.File, this._inventorApplication, ".pdf");
            string sConvertedFile = string.Empty;

            TORDARIX_Utility.Log("Get drawing manager");
            this._inventorPrintManager = (DrawingPrintManager)_inventorDrawingDocument.PrintManager;
            TORDARIX_Utility.Log("Set Papersize");
            // Defaults that the per-sheet printer configuration overrides below when printing is
            // enabled.
            this._inventorPrintManager.PaperSize = PaperSizeEnum.kPaperSizeCustom;
            this._inventorPrintManager.AllColorsAsBlack = true;
            this._inventorPrintManager.RemoveLineWeights = true;//R1446 - remove line weights for print job to create fine lines

            if (!this._pDFPath.EndsWith(@"\")) this._pDFPath += @"\";//R1256
            // With ForceRefreshing, a custom property with a fresh GUID name is added and removed
            // again, which changes the document before Update2. Missing references or a false
            // result from Update2 mark the file Failed and the result false, but processing
            // continues. An exception during the update is rethrown to ConvertFile.
            if (_currentThread.Job.ForceRefreshing)
            {
                //R1668
                try
                {
                    string tmpPropName = Guid.NewGuid().ToString();
                    _inventorDrawingDocument.PropertySets[4].Add(tmpPropName, tmpPropName);
                    _inventorDrawingDocument.PropertySets[4][tmpPropName].Delete();
                }
                catch { }//in case of readonly source file or problems while changing property values
                try
                {
                    if (!CheckDocumentReferenceHealthState(_inventorDrawingDocument as Document))
                    {
                        bExportsOK = false;
                        TORDARIX_Utility.Log("Document references missing or unresolved");
                        SourceDrawing.FileState.UpdateStatus(SuccessEnum.Failed, true);
                        SourceDrawing.FileState.ErrorInfo = "The Job is configured to update drawings but references of the document " + _inventorDrawingDocument.DisplayName + " are missing or unresolved";
                    }
                    else if (!_inventorDrawingDocument.Update2(false))
                    {
                        bExportsOK = false;
                        TORDARIX_Utility.Log("Document.Update2 returned an error");
                        SourceDrawing.FileState.UpdateStatus(SuccessEnum.Failed, true);
                        SourceDrawing.FileState.ErrorInfo = "The Job is configured to update drawings but update of the document " + _inventorDrawingDocument.DisplayName + " failed";
                    }
                }
                catch (System.Exception ex)
                {
                    bExportsOK = false;
                    TORDARIX_Utility.Log("Update drawing failed: " + ex.Message + Environment.NewLine + ex.StackTrace);
                    SourceDrawing.FileState.UpdateStatus(SuccessEnum.Failed, true);
                    SourceDrawing.FileState.ErrorInfo = "The Job is configured to update drawings but update of the document " + _inventorDrawingDocument.DisplayName + " failed";
                    throw ex;
                }
            }

            // lastSheet follows the latest printable sheet. Sheets flagged ExcludeFromPrinting are
            // skipped entirely: no notes, no printing and no sheet record.
            Sheet currentSheet = null;
            Sheet lastSheet = null;

            for (int i = 1; i <= _inventorDrawingDocument.Sheets.Count; i++)
            {
                currentSheet = _inventorDrawingDocument.Sheets[i];
                if (currentSheet.ExcludeFromPrinting) continue;
                lastSheet = currentSheet;
                // Sheet record kept on SourceDrawing. Inventor reports sheet sizes in centimetres,
                // so multiplying by 10 stores millimetres, e.g. 29.7 becomes 297.
                DrawingSheet currentDrawingSheetInfo = new DrawingSheet();
                currentDrawingSheetInfo.Heigth = currentSheet.Height * 10;
                currentDrawingSheetInfo.Width = currentSheet.Width * 10;
                currentDrawingSheetInfo.SheetName = currentSheet._DisplayName;

                TORDARIX_Utility.Log("Activate sheet: " + currentSheet.Name);
                lastSheet.Activate();

                //R1364 - Add support for timestamp textbox - User is able to add a textbox containing the keyword "#timestamp#" to his drawing. The job server then replaces the value of the keyword with the actual date/time value of the current job

                if (this._currentThread.Job.PrintTimeStamp)
                {
                    // An existing note containing "timestamp" is filled in place. A new note is
                    // created only if none exists, first with Arial style markup and, if that
                    // returns null, as plain text.
                    if (!FillTimeStampTextbox(currentSheet))
                    {
                        string PlotDate = "<StyleOverride Font = 'Arial' FontSize='" + Convert.ToString(0.5) + "' >" + DateTime.Now.ToShortDateString() + " - " + DateTime.Now.ToShortTimeString() + "</StyleOverride>";
                        newNote = CreateTimeStamp(newNote, currentSheet, PlotDate, SourceDrawing);
                        if (newNote == null)
                        {
                            PlotDate = DateTime.Now.ToShortDateString() + " - " + DateTime.Now.ToShortTimeString();
                            newNote = CreateTimeStamp(newNote, currentSheet, PlotDate, SourceDrawing);
                        }
                    }
                }

                if (this._currentThread.Job.PrintWatermark)
                {
                    // Watermark notes are created fitted at the origin with placeholder text, then
                    // rotated, filled, styled and positioned. They are collected in
                    // oWaterMarkNotesList and deleted only after all exports, so PDF and image
                    // exports include them.
                    string noteTxt = "  TORDARIX Plot 2022  ";
                    watermarkNote = currentSheet.DrawingNotes.GeneralNotes.AddFitted(_inventorApplication.TransientGeometry.CreatePoint2d(0, 0), noteTxt);
                    oWaterMarkNotesList.Add(watermarkNote);

                    string watermarkDisplayText = "";
                    try
                    {
                        // Rotation is configured in degrees and converted to radians, e.g. 90
                        // becomes 1.5708.
                        watermarkNote.Rotation = this._currentThread.Job.WaterMarkDefinition.Rotation * Math.PI / 180.0;
                    }
                    catch (System.Exception ex)
                    {
                        SourceDrawing.FileState.ErrorInfo = "Failed to set the rotation of the watermark";
                        TORDARIX_Utility.Log("watermarkNote.Rotation" + ex.ToString());
                    }
                    //var text or bom quantity entry

                    StringBuilder sb = new StringBuilder();
                    // BOM-quantity mode opens the configured assembly invisibly if it is not
                    // loaded and totals the occurrences of the drawing's first referenced
                    // document; a failure shows "?". A total of 0 leaves the text empty; otherwise
                    // the text is pre-text, count and post-text separated by spaces.
                    if (this._currentThread.Job.WaterMarkDefinition.WatermarkType == WatermarkTypeEnum.BOM_Quantity_Text && this._currentThread.Job.WaterMarkDefinition.AssemblyDocument != "")
                    {
                        if (!_inventorApplication.Documents.OfType<Document>().Select(doc => doc.FullFileName).Contains(this._currentThread.Job.WaterMarkDefinition.AssemblyDocument))
                        {
                            _inventorApplication.Documents.Open(this._currentThread.Job.WaterMarkDefinition.AssemblyDocument, false);
                        }
                        string count = "";
                        try
                        {
                            AssemblyDocument oAsmDoc = _inventorApplication.Documents.OfType<Document>().FirstOrDefault(doc => doc.FullFileName == this._currentThread.Job.WaterMarkDefinition.AssemblyDocument) as AssemblyDocument;
                            AssemblyComponentDefinition oAsmDef = oAsmDoc.ComponentDefinition;
                            int iCount = 0;
                            GetComponentQuantityFromBOM(oAsmDef, ref iCount);
                            count = iCount.ToString();
                        }
                        catch (System.Exception ex)
                        {
                            TORDARIX_Utility.Log("Exception: get BOM quantity of part occurrence failed :" + ex.ToString());
                            count = '?'.ToString();
                            SourceDrawing.FileState.ErrorInfo = "Failed to obtain the quantity of the part occurrence from the BOM";
                        }
                        if (count != "0")
                        {
                            sb = new StringBuilder();
                            sb.Append(this._currentThread.Job.WaterMarkDefinition.PreAndPostText[0]);
                            sb.Append(" ");
                            sb.Append(count);
                            sb.Append(" ");
                            sb.Append(this._currentThread.Job.WaterMarkDefinition.PreAndPostText[1]);
                        }
                        watermarkDisplayText = MaskSpecialChars(sb.ToString());
                    }
                    else
                    {
                        // Plain mode escapes each text line and joins them with <Br/> breaks, e.g.
                        // ["A","B"] gives "A<Br/>B".
                        for (int j = 0; j < this._currentThread.Job.WaterMarkDefinition.Text.Length; j++)
                        {
                            sb.Append(MaskSpecialChars(this._currentThread.Job.WaterMarkDefinition.Text[j]));
                            if (j < this._currentThread.Job.WaterMarkDefinition.Text.Length - 1)
                                sb.Append("<Br/>");
                        }
                        watermarkDisplayText = sb.ToString();
                    }

                    watermarkNote.Color = _inventorApplication.TransientObjects.CreateColor(this._currentThread.Job.WaterMarkDefinition.ForeColor.R, this._currentThread.Job.WaterMarkDefinition.ForeColor.G, this._currentThread.Job.WaterMarkDefinition.ForeColor.B);
                    // The font size is divided by 28.35 and rounded to two decimals with invariant
                    // formatting, e.g. 20 gives "0.71".
                    string sFontSize = (Math.Round(this._currentThread.Job.WaterMarkDefinition.FontSize / 28.35, 2).ToString(CultureInfo.InvariantCulture));
                    string formattedText = "<StyleOverride Font='Arial' " +
                                            "FontSize='" + sFontSize + "' " +
                                            "Bold='" + (this._currentThread.Job.WaterMarkDefinition.Bold ? ("True") : ("False")) + "' " +
                                            "Italic='" + (this._currentThread.Job.WaterMarkDefinition.Italic ? ("True") : ("False")) + "' " +
                                            "Underline='False'>" + watermarkDisplayText + "</StyleOverride>";
                    // Same markup with a comma decimal separator, e.g. "0,71", for the first
                    // fallback below.
                    string formattedTextE = "<StyleOverride Font='Arial' " + // R1527
                                            "FontSize='" + sFontSize.Replace(".",",") + "' " +
                                            "Bold='" + (this._currentThread.Job.WaterMarkDefinition.Bold ? ("True") : ("False")) + "' " +
                                            "Italic='" + (this._currentThread.Job.WaterMarkDefinition.Italic ? ("True") : ("False")) + "' " +
                                            "Underline='False'>" + watermarkDisplayText + "</StyleOverride>";
                    // Three attempts in turn: the size with a point, the size with a comma, then
                    // unformatted text with <Br/> turned into carriage returns. Only a failure of
                    // the last attempt is recorded on the file.
                    try
                    {
                        watermarkNote.FormattedText = formattedText;
                    }
                    catch (System.Exception ex)
                    {
                        TORDARIX_Utility.Log("Failed to set  watermarkNote.FormattedText to " + formattedText + Environment.NewLine + "Error: " + ex.ToString());
                        //fallback - retry with a comma as decimal separator
                        try
                        {
                            watermarkNote.FormattedText = formattedTextE;
                        }
                        catch (System.Exception ex_e)
                        {
                            TORDARIX_Utility.Log("Failed to set  watermarkNote.FormattedText to " + formattedTextE + Environment.NewLine + "Error: " + ex_e.ToString());
                            //fallback no 2 -  remove font settings and only keep the text
                            try
                            {
                                watermarkNote.Text = sb.ToString().Replace("<Br/>", "\r");
                            }
                            catch (System.Exception ex_f)
                            {
                                TORDARIX_Utility.Log("Failed to set  watermarkNote.Text to " + sb.ToString().Replace("<Br/>", "\r") + Environment.NewLine + "Error: " + ex_f.ToString());
                                SourceDrawing.FileState.ErrorInfo = "Failed to set the watermark text and/or formatting";//R1640
                            }
                        }
                    }
                    // Positions are in sheet units. Configured margins and offsets are divided by
                    // 10 to match, e.g. 15 becomes 1.5.
                    double posX;
                    double posY;
                    // Relative placement uses the fitted text size. Example: BottomRight on a 42.0
                    // wide sheet with text width 10.0 and margin 1.0 gives X = 31.0, and Center
                    // gives X = 16.0. Y is Height − margin for the Bottom cases and margin + text
                    // height for the Top cases. Unknown values use the TopLeft formula.
                    if (this._currentThread.Job.WaterMarkDefinition.PositionType == PositionTypeEnum.Relative)
                    {
                        double margin = this._currentThread.Job.WaterMarkDefinition.RelativePositionMargin / 10.0;//R1321
                        switch (this._currentThread.Job.WaterMarkDefinition.RelativePosition)
                        {
                            case RelativePositionEnum.BottomLeft:
                                posX = margin;
                                posY = currentSheet.Height - margin;
                                break;
                            case RelativePositionEnum.Bottom:
                                posX = currentSheet.Width / 2.0 - watermarkNote.FittedTextWidth / 2.0;
                                posY = currentSheet.Height - margin;
                                break;
                            case RelativePositionEnum.BottomRight:
                                posX = currentSheet.Width - watermarkNote.FittedTextWidth - margin;
                                posY = currentSheet.Height - margin;
                                break;
                            case RelativePositionEnum.Left:
                                posX = margin;
                                posY = currentSheet.Height / 2.0 - watermarkNote.FittedTextHeight / 2.0;
                                break;
                            case RelativePositionEnum.Center:
                                posX = currentSheet.Width / 2.0 - watermarkNote.FittedTextWidth / 2.0;
                                posY = currentSheet.Height / 2.0 - watermarkNote.FittedTextHeight / 2.0;
                                break;
                            case RelativePositionEnum.Right:
                                posX = currentSheet.Width - watermarkNote.FittedTextWidth - margin;
                                posY = currentSheet.Height / 2.0 - watermarkNote.FittedTextHeight / 2.0;
                                break;
                            case RelativePositionEnum.TopLeft:
                                posX = margin;
                                posY = margin + watermarkNote.FittedTextHeight;
                                break;
                            case RelativePositionEnum.Top:
                                posX = currentSheet.Width / 2.0 - watermarkNote.FittedTextWidth / 2.0;
                                posY = margin + watermarkNote.FittedTextHeight;
                                break;
                            case RelativePositionEnum.TopRight:
                                posX = currentSheet.Width - watermarkNote.FittedTextWidth - margin;
                                posY = margin + watermarkNote.FittedTextHeight;
                                break;
                            default:
                                posX = margin;
                                posY = margin + watermarkNote.FittedTextHeight;
                                break;

                        }
                    }
                    else //Absolute
                    {
                        // Absolute placement measures X from the left or the right edge and Y from
                        // the bottom or the top, e.g. 50 from the right on a 42.0 wide sheet gives
                        // X = 37.0.
                        if (this._currentThread.Job.WaterMarkDefinition.AbsolutePositionAnchorX == AbsolutePositionXEnum.FromLeft)
                        {
                            posX = this._currentThread.Job.WaterMarkDefinition.AbsolutePosition.X / 10.0;
                        }
                        else
                        {
                            posX = currentSheet.Width - this._currentThread.Job.WaterMarkDefinition.AbsolutePosition.X / 10.0;
                        }
                        if (this._currentThread.Job.WaterMarkDefinition.AbsolutePositionAnchorY == AbsolutePositionYEnum.FromBottom)
                        {
                            posY = this._currentThread.Job.WaterMarkDefinition.AbsolutePosition.Y / 10.0;
                        }
                        else
                        {
                            posY = currentSheet.Height - this._currentThread.Job.WaterMarkDefinition.AbsolutePosition.Y / 10.0;
                        }

                    }

                    // An unknown horizontal value centres the text; an unknown vertical value
                    // aligns it to the bottom.
                    switch (_currentThread.Job.WaterMarkDefinition.HorizontalJustification)
                    {
                        case WatermarkTextJustificationHorizontalEnum.Left:
                            watermarkNote.HorizontalJustification = HorizontalTextAlignmentEnum.kAlignTextLeft;
                            break;
                        case WatermarkTextJustificationHorizontalEnum.Center:
                        default:
                            watermarkNote.HorizontalJustification = HorizontalTextAlignmentEnum.kAlignTextCenter;
                            break;
                        case WatermarkTextJustificationHorizontalEnum.Right:
                            watermarkNote.HorizontalJustification = HorizontalTextAlignmentEnum.kAlignTextRight;
                            break;
                    }
                    switch (_currentThread.Job.WaterMarkDefinition.VerticalJustification)
                    {
                        default:
                        case WatermarkTextJustificationVerticalEnum.Bottom:
                            watermarkNote.VerticalJustification = VerticalTextAlignmentEnum.kAlignTextLower;
                            break;
                        case WatermarkTextJustificationVerticalEnum.Center:
                            watermarkNote.VerticalJustification = VerticalTextAlignmentEnum.kAlignTextMiddle;
                            break;
                        case WatermarkTextJustificationVerticalEnum.Top:
                            watermarkNote.VerticalJustification = VerticalTextAlignmentEnum.kAlignTextUpper;
                            break;
                    }

                    watermarkNote.Position = this._inventorApplication.TransientGeometry.CreatePoint2d(posX, posY);

                }

                // Trial auto-convert jobs get an extra red note in the strip between 99% and 100%
                // of the sheet height. It goes into the same list, so it is also deleted after the
                // exports.
                if (IsAutoConvertJob && TORDARIX_Utility.bIsTrial)
                {
                    string noteTxt = "  created with TORDARIX Plot 2022 Trial";
                    watermarkNote = currentSheet.DrawingNotes.GeneralNotes.AddByRectangle(
                        _inventorApplication.TransientGeometry.CreatePoint2d(0, currentSheet.Height * 0.99),
                        _inventorApplication.TransientGeometry.CreatePoint2d(0, currentSheet.Height), noteTxt);
                    watermarkNote.TextStyle.HorizontalJustification = HorizontalTextAlignmentEnum.kAlignTextLeft;
                    watermarkNote.TextStyle.VerticalJustification = VerticalTextAlignmentEnum.kAlignTextLower;
                    watermarkNote.Color = _inventorApplication.TransientObjects.CreateColor(255, 0, 0);
                    oWaterMarkNotesList.Add(watermarkNote);
                }

                #region print
                if (this._currentThread.Job.Printer.Activated)
                {
                    TORDARIX_Utility.Log("Printer oCurrentPrinter = GetPrinterForSheet(currentSheet.Width, currentSheet.Height);");

                    // The printer is chosen by sheet size (see GetPrinterForSheet). Without a
                    // match this sheet is not printed, and the drawing is reported as not OK.
                    Printer oCurrentPrinter = GetPrinterForSheet(currentSheet.Width, currentSheet.Height);
                    TORDARIX_Utility.Log("oCurrentPrinter: " + oCurrentPrinter);
                    if (oCurrentPrinter == null)
                    {
                        TORDARIX_Utility.Log("Could not find configured printer for the current format!");
                        bExportsOK = false;
                    }
                    else
                    {
                        TORDARIX_Utility.Log("_inventorPrintManager.Printer = oCurrentPrinter.PrinterName;");
                        this._inventorPrintManager.Printer = oCurrentPrinter.PrinterName;
                        TORDARIX_Utility.Log("Inventor.PaperSizeEnum papersize = GetInventorPaperSize(...)");
                        // Printer paper sizes are divided by 10 before matching, e.g. 420 × 297
                        // becomes 42.0 × 29.7, which gives A3.
                        PaperSizeEnum papersize = GetInventorPaperSize(oCurrentPrinter.PrinterPaperSize.Height / 10,
                                              oCurrentPrinter.PrinterPaperSize.Width / 10);
                        TORDARIX_Utility.Log("papersize: " + papersize);
                        // Custom dimensions are sent explicitly when the printer configuration
                        // asks for custom sizes or when the size is not a known standard.
                        if (oCurrentPrinter.UseCustomPaperSizes || papersize == Inventor.PaperSizeEnum.kPaperSizeCustom) //R1502 disallow user to set papersize to  "Custom" while unchecking the custom Paper Sizes option !!!
                        {
                            TORDARIX_Utility.Log("_inventorPrintManager.PaperSize = Inventor.PaperSizeEnum.kPaperSizeCustom;");
                            _inventorPrintManager.PaperSize = PaperSizeEnum.kPaperSizeCustom; //R1674 - set custom sizes to honor wrong / unknown sizes from printer driver
                            TORDARIX_Utility.Log("_inventorPrintManager.PaperHeight = " + oCurrentPrinter.PrinterPaperSize.Height / 10);
                            _inventorPrintManager.PaperHeight = oCurrentPrinter.PrinterPaperSize.Height / 10;
                            TORDARIX_Utility.Log("_inventorPrintManager.PaperWidth = " + oCurrentPrinter.PrinterPaperSize.Width / 10);
                            _inventorPrintManager.PaperWidth = oCurrentPrinter.PrinterPaperSize.Width / 10;
                        }
                        else
                        {
                            TORDARIX_Utility.Log("_inventorPrintManager.PaperSize = " + papersize);
                            _inventorPrintManager.PaperSize = papersize;
                        }
                        if (currentSheet.Orientation == PageOrientationTypeEnum.kLandscapePageOrientation)
                        {
                            TORDARIX_Utility.Log("    _inventorPrintManager.Orientation = Inventor.PrintOrientationEnum.kLandscapeOrientation;");
                            this._inventorPrintManager.Orientation = PrintOrientationEnum.kLandscapeOrientation;
                        }
                        else
                        {
                            TORDARIX_Utility.Log("    _inventorPrintManager.Orientation = Inventor.PrintOrientationEnum.kPortraitOrientation;");
                            this._inventorPrintManager.Orientation = PrintOrientationEnum.kPortraitOrientation;
                        }

                        //Check for nontypical but possible field usage
                        if (oCurrentPrinter.SwitchHeight)
                            this._inventorPrintManager.PaperHeight = oCurrentPrinter.PrinterPaperSize.Width / 10;
                        // SwitchHeight takes the height from the configured width, and SwitchWidth
                        // takes the width from the configured height. Both run after the paper
                        // size is set, so they override it.
                        if (oCurrentPrinter.SwitchWidth)
                            this._inventorPrintManager.PaperWidth = oCurrentPrinter.PrinterPaperSize.Height / 10;

                        // Each print covers only the active sheet, which is why the loop activates
                        // every sheet before printing.
                        this._inventorPrintManager.PrintRange = PrintRangeEnum.kPrintCurrentSheet;
                        if (oCurrentPrinter.AllColorsBlack)
                        {
                            this._inventorPrintManager.ColorMode = PrintColorModeEnum.kPrintGrayScalePalette;
                        }
                        else
                        {
                            this._inventorPrintManager.ColorMode = PrintColorModeEnum.kPrintColorPalette;
                        }
                        // The printer configuration overrides the defaults set before the sheet
                        // loop.
                        this._inventorPrintManager.RemoveLineWeights = oCurrentPrinter.RemoveLineWeight;
                        this._inventorPrintManager.AllColorsAsBlack = oCurrentPrinter.AllColorsBlack;

                        //R1638 - rotate 90 degrees
                        if (oCurrentPrinter.Rotate90)
                        {
                            // Rotate90 also flips the orientation chosen above from the sheet.
                            _inventorPrintManager.Rotate90Degrees = true;
                            _inventorPrintManager.Orientation = _inventorPrintManager.Orientation == PrintOrientationEnum.kLandscapeOrientation ?
                                PrintOrientationEnum.kPortraitOrientation : PrintOrientationEnum.kLandscapeOrientation;
                        }
                        else
                            _inventorPrintManager.Rotate90Degrees = false; //R1458

                        //Set Scale parameter in Inventor PrintmanagerR1446
                        //The TORDARIX PrinterScaleMode maps to some of the Inventr specific PrintScaleMode, but not all Inventor ScaleModes are supported
                        //we use a PrinterScaleMode enum to assit the user i finding the proper settings for his printer setup
                        //therefore a custom scaling (= a value in %) is mapped to the Inventor custom scale mode and the passed custom percent value
                        if (oCurrentPrinter.ScaleMode == PrinterScaleMode.custom)
                        {
                            this._inventorPrintManager.ScaleMode = PrintScaleModeEnum.kPrintCustomScale;
                            this._inventorPrintManager.Scale = oCurrentPrinter.CustomScaleValue;
                        }
                        else if (oCurrentPrinter.ScaleMode == PrinterScaleMode.fitpaper)
                        {
                            this._inventorPrintManager.ScaleMode = PrintScaleModeEnum.kPrintBestFitScale;
                        }
                        else if (oCurrentPrinter.ScaleMode == PrinterScaleMode.bestfit)
                        {
                            //R1609 - value 13828 in Inventor 2021
                            this._inventorPrintManager.ScaleMode = (PrintScaleModeEnum)13828;
                        }
                        else //none
                        {
                            this._inventorPrintManager.ScaleMode = PrintScaleModeEnum.kPrintFullScale;
                        }

                        //aggressive reactivation of the current sheet in front of the export manager - R1600
                        try
                        {
                            // Errors from the temporary property edit are ignored, and
                            // Update2(true) runs either way before printing.
                            _inventorDrawingDocument.PropertySets[4].Add("tempproperty", "tempproperty");
                            _inventorDrawingDocument.PropertySets[4]["tempproperty"].Delete();
                        }
                        catch { }
                        _inventorDrawingDocument.Update2(true);


                        currentDrawingSheetInfo.UsedPrinterConfig = oCurrentPrinter;
                        TORDARIX_Utility.Log("");
                        TORDARIX_Utility.Log("\t=============================================================");
                        TORDARIX_Utility.Log("\tPrintsheet:\t\t\t" + currentSheet.Name + " (" + SourceDrawing.FileState.File + ")");
                        TORDARIX_Utility.Log("\t=============================================================");
                        TORDARIX_Utility.Log("");
                        TORDARIX_Utility.Log("settings:");
                        TORDARIX_Utility.Log("");
                        TORDARIX_Utility.Log("\tInventorPrintManager Orientation:\t\t\t" + this._inventorPrintManager.Orientation);
                        TORDARIX_Utility.Log("\tInventorPrintManager ScaleMode:\t\t\t" + this._inventorPrintManager.ScaleMode);
                        TORDARIX_Utility.Log("\tSheetSize (H:W):\t\t\t" + currentSheet.Height + " : " + currentSheet.Width);
                        TORDARIX_Utility.Log("\tPrinterPageSize (H:W):\t\t\t" + this._inventorPrintManager.PaperSize + " (" + this._inventorPrintManager.PaperHeight + " : " + this._inventorPrintManager.PaperWidth + ")");
                        TORDARIX_Utility.Log("\tAllColorsAsBlack: " + this._inventorPrintManager.AllColorsAsBlack);
                        TORDARIX_Utility.Log("\tRotate90Degrees: " + this._inventorPrintManager.Rotate90Degrees);
                        TORDARIX_Utility.Log("\tInventorPrintManager.Printer: " + this._inventorPrintManager.Printer);

                        TORDARIX_Utility.Log("");
                        TORDARIX_Utility.Log("print (ohne pdf) _inventorPrintManager.Printer: " + _inventorPrintManager.Printer);
                        // Print-to-file names are <schema base>_<sheet name><extension> in <job
                        // folder>\PrintToFile, with ':', '\' and '/' removed. Example: Part.pdf
                        // and sheet "Sheet:1" give "Part_Sheet1" plus the configured extension.
                        if (oCurrentPrinter.PrintToFile) //R1824 - if selected, do not try to submit print job to select the paper tray ( = avoid a fixed and not resizable select paper tray dialog after job start)
                        {
                            //create a filename 
                            string PrintedFile = Path.GetFileNameWithoutExtension(fileName) + "_" + currentSheet.Name + oCurrentPrinter.PrintToFileExtension;
                            PrintedFile = PrintedFile.Replace(":", "").Replace(@"\", "").Replace(@"/", ""); //Remove chars that are invalid in Windows Filenames
                            //contruct a path where we save the printed file
                            string PrintedFilePath = this._dataFolder + @"\PrintToFile\";
                            if (!Directory.Exists(PrintedFilePath))
                            {
                                Directory.CreateDirectory(PrintedFilePath);
                            }

                            //start the prints and full store to path and filename
                            _inventorPrintManager.PrintToFile(Path.Combine(PrintedFilePath, PrintedFile));
                        }
                        else
                        {
                            // The paper tray is set either by index or by raw kind. The copy count
                            // comes from the drawing entry and is reset to 1 after submitting.
                            if (oCurrentPrinter.PaperSourceByIndex)
                            {
                                _inventorPrintManager.PaperSource = oCurrentPrinter.PaperSourceIndex;
                            }
                            else
                            {
                                _inventorPrintManager.PaperSource = oCurrentPrinter.PaperSourceRawKind;
                            }
                            TORDARIX_Utility.Log("\toCurrentPrinter.PaperSourceIndex: " + oCurrentPrinter.PaperSourceIndex);
                            TORDARIX_Utility.Log("\toCurrentPrinter.PaperSourceRawKind: " + oCurrentPrinter.PaperSourceRawKind);
                            TORDARIX_Utility.Log("\tinventorPrintManager.PaperSource: " + this._inventorPrintManager.PaperSource);
                            this._inventorPrintManager.NumberOfCopies = SourceDrawing.NumberOfCopies;
                            this._inventorPrintManager.SubmitPrint();
                            this._inventorPrintManager.NumberOfCopies = 1;//R1493
                        }

                    }
                }
                #endregion
                //R1528 - Delete timestamp at the END of the export job - so vault file not checked out and up to date - vault admins cannot blame the Job Server for checked out combinations
                if (this._currentThread.Job.PrintTimeStamp)
                {
                    // The newly created timestamp note is removed right after this sheet is
                    // printed, so it is gone before the exports run. A failed delete marks the
                    // file Failed.
                    if (newNote != null)
                        try
                        {
                            newNote.Delete();
                            newNote = null;
                        }
                        catch
                        {
                            TORDARIX_Utility.Log("Delete timestamp GeneralNote failed");
                            SourceDrawing.FileState.UpdateStatus(SuccessEnum.Failed, true);
                            SourceDrawing.FileState.ErrorInfo = "Failed to delete the temporary timestamp or watermark textbox in the drawing- you may have to delete it manually";
                        }
                }
                // One sheet record is added for each printable sheet, including its printer
                // configuration when one was used.
                SourceDrawing.Sheets.Add(currentDrawingSheetInfo);
            }

            //Exports       
            if (this._currentThread.Job.PDFSettings.Activated)
            {
                // Each export fills savedFile with candidate paths; only non-empty paths that
                // exist are recorded as Passed. Failures are recorded inside the helpers.
                string[] savedFile = new string[0];
                CreateInventorPDF(IsAutoConvertJob, SourceDrawing, this._inventorDrawingDocument,
                    this._currentThread.Job.PDFSettings, fileName, ref savedFile);
                for (int sfPDF = 0; sfPDF < savedFile.Length; sfPDF++)
                {
                    if (savedFile[sfPDF] != "" && File.Exists(savedFile[sfPDF]))
                    {
                        SourceDrawing.ExportedFiles.Add(new FileAndStatus(savedFile[sfPDF], SuccessEnum.Passed, ""));
                    }
                }
            }
            TORDARIX_Utility.Log("\t\tGoto TIFF");
            if (this._currentThread.Job.TIFFSettings.Activated)
            {
                string[] savedFile = new string[0];

                CreateInventorImage(IsAutoConvertJob, SourceDrawing, this._inventorDrawingDocument,
                             this._currentThread.Job, "TIFF", ref savedFile);
                for (int sfTIFF = 0; sfTIFF < savedFile.Length; sfTIFF++)
                {
                    if (savedFile[sfTIFF] != "" && File.Exists(savedFile[sfTIFF]))
                    {
                        SourceDrawing.ExportedFiles.Add(new FileAndStatus(savedFile[sfTIFF], SuccessEnum.Passed, ""));
                    }
                }
            }

            TORDARIX_Utility.Log("\t\tGoto JPEG");

            if (this._currentThread.Job.JPEGSettings.Activated)
            {
                string[] savedFile = new string[0];
                CreateInventorImage(IsAutoConvertJob, SourceDrawing, this._inventorDrawingDocument,
                             this._currentThread.Job, "JPEG", ref savedFile);
                for (int sfJPEG = 0; sfJPEG < savedFile.Length; sfJPEG++)
                {
                    if (savedFile[sfJPEG] != "" && File.Exists(savedFile[sfJPEG]))
                    {

                        SourceDrawing.ExportedFiles.Add(new FileAndStatus(savedFile[sfJPEG], SuccessEnum.Passed, ""));
                    }
                }

            }
            // DWG, DWF and DXF names replace ".pdf" with their own extension. An exception in this
            // block marks the drawing not OK and skips the formats after it.
            try
            {
                if (this._currentThread.Job.DWGSettings.Activated)
                {
                    string[] savedFile = new string[0];
                    CreateDWG(IsAutoConvertJob, SourceDrawing, fileName.Replace(".pdf", ".dwg"), ref savedFile);
                    for (int sfDWG = 0; sfDWG < savedFile.Length; sfDWG++)
                    {
                        if (savedFile[sfDWG] != "" && File.Exists(savedFile[sfDWG]))
                        {
                            SourceDrawing.ExportedFiles.Add(new FileAndStatus(savedFile[sfDWG], SuccessEnum.Passed, ""));
                        }
                    }
                }
                if (this._currentThread.Job.DWFSettings.Activated)
                {
                    string[] savedFile = new string[0];
                    CreateDWF(IsAutoConvertJob, SourceDrawing, fileName.Replace(".pdf", ".dwf"), ref savedFile);
                    for (int sfDWF = 0; sfDWF < savedFile.Length; sfDWF++)
                    {
                        if (savedFile[sfDWF] != "" && File.Exists(savedFile[sfDWF]))
                        {
                            SourceDrawing.ExportedFiles.Add(new FileAndStatus(savedFile[sfDWF], SuccessEnum.Passed, ""));
                        }
                    }
                }
                if (this._currentThread.Job.DXFSettings.Activated)
                {
                    string[] savedFile = new string[0];
                    CreateDXF(IsAutoConvertJob, SourceDrawing, fileName.Replace(".pdf", ".dxf"), ref savedFile);
                    for (int sfDXF = 0; sfDXF < savedFile.Length; sfDXF++)
                    {
                        if (savedFile[sfDXF] != "" && File.Exists(savedFile[sfDXF]))
                        {
                            SourceDrawing.ExportedFiles.Add(new FileAndStatus(savedFile[sfDXF], SuccessEnum.Passed, ""));
                        }
                    }
                }
                if (this._currentThread.Job.CADSettings.Activated)
                {
                    // Model exports run once for each configured format, each with its own
                    // extension and folder name.
                    foreach (TORDARIX_CadFormat cad in this._currentThread.Job.CADSettings.ExportFormats)
                    {
                        List<string> savedFiles = CreateCAD(IsAutoConvertJob, SourceDrawing, fileName.Replace(".pdf", cad.Extension),
                            cad.Extension, cad.DisplayName);
                        if (savedFiles.Count > 0)
                        {
                            foreach (string sf in savedFiles)
                            {
                                if (File.Exists(sf))
                                    SourceDrawing.ExportedFiles.Add(new FileAndStatus(sf, SuccessEnum.Passed, ""));
                            }
                        }
                    }
                }

            }
            catch (System.Exception e)
            {
                TORDARIX_Utility.Log("DWG/DXF/STEP/IGES: " + e.Message + Environment.NewLine + e.StackTrace);
                bExportsOK = false;
            }



            #region finish original InventorPrint
            // Watermark and trial notes are deleted only now, after all exports; a failed delete
            // is noted on the file but does not change the result.
            foreach (GeneralNote gn in oWaterMarkNotesList)
            {
                if (gn != null)
                {
                    try
                    {
                        gn.Delete();
                    }
                    catch
                    {
                        TORDARIX_Utility.Log("Delete Watermark failed");
                        SourceDrawing.FileState.ErrorInfo = "Failed to delete the temporary watermark textbox - You may have to remove them manually!";
                    }
                }
            }
            // A document opened here is closed without saving; one that was already open stays
            // open, with its notes removed.
            if (!bDocAlreadyOpen)
            {
                _inventorDrawingDocument.Close(true);
                _inventorDrawingDocument = null;
            }

            bDocAlreadyOpen = false;


            return bExportsOK;
            #endregion
        }

        /// <summary>
        /// Escapes XML-sensitive characters before text is put inside StyleOverride markup. '&amp;'
        /// is replaced first, so the entities added afterwards are not escaped again. Example:
        /// "A&lt;B" becomes "A&amp;lt;B".
        /// </summary>
        private string MaskSpecialChars(string plaintext)
        {
            if (plaintext.Contains("&")) plaintext = plaintext.Replace("&", "&amp;");
            if (plaintext.Contains("<")) plaintext = plaintext.Replace("<", "&lt;");
            if (plaintext.Contains(">")) plaintext = plaintext.Replace(">", "&gt;");
            if (plaintext.Contains("'")) plaintext = plaintext.Replace("'", "&apo;");
            if (plaintext.Contains("\"")) plaintext = plaintext.Replace("\"", "&quot;");

            return plaintext;
        }

        /// <summary>
        /// Exports through the PDF translator add-in. The sheet range follows the first set flag
        /// among active-only, first-only and separate sheets; with none set, all sheets are
        /// exported. saveAsNames only receives files that exist afterwards. An exception adds a
        /// Failed entry for the name in progress.
        /// </summary>
        private void CreateInventorPDF(bool IsAutoConvertJob, InventorFile SourceDrawing, DrawingDocument _inventorDrawingDocument,
            FX64PDF PDFSettings, string ConvertedFileName, ref string[] saveAsNames)
        {
            string fnByPageSplit = ConvertedFileName;
            //R1197 (v18 - fixing issue with task arrays
            try
            {
                //PDF
                pdfAddin = (TranslatorAddIn)_inventorApplication.ApplicationAddIns.get_ItemById("{0AC6FD96-2F4D-42CE-8BE0-8AEA580399E4}");

                TORDARIX_Utility.Log("CreateInventorPDF");
                TORDARIX_Utility.Log("Get Context");
                TranslationContext oContext = _inventorApplication.TransientObjects.CreateTranslationContext();
                TORDARIX_Utility.Log("Get kFileBrowseIOMechanism");
                oContext.Type = IOMechanismEnum.kFileBrowseIOMechanism;
                TORDARIX_Utility.Log("Get myValueMap");
                Inventor.NameValueMap oOptions = _inventorApplication.TransientObjects.CreateNameValueMap();
                TORDARIX_Utility.Log("Get myDataMedium");
                Inventor.DataMedium myDataMedium = _inventorApplication.TransientObjects.CreateDataMedium();
                SetFileNameAndPaths_InventorPDF(IsAutoConvertJob, ref myDataMedium, ConvertedFileName, SourceDrawing);
                // The naming-rule suffix applies to the single-file modes; the separate-sheets
                // loop rebuilds the name without it.
                myDataMedium.FileName = this._currentThread.Job.NamingRule.applySuffixToFileName(myDataMedium.FileName);
                // Boolean options are passed to the translator as 1 or 0.
                oOptions.Value["All_Color_AS_Black"] = (PDFSettings.AllColorBlack == true ? 1 : 0);
                oOptions.Value["Remove_Line_Weights"] = (PDFSettings.RemoveLineWeight == true ? 1 : 0);
                oOptions.Value["Vector_Resolution"] = PDFSettings.InventorPDF_VectorResolution;

                //R1584 - use PrintRangeEnum for InventorPDF Version settings to accomodate for all Inventor versions
                if (!(PDFSettings.ConvertActiveSheetOnly) && !(PDFSettings.ConvertFirstSheetOnly) && !(PDFSettings.ConvertSheetsSeparately))
                {
                    oOptions.Value["Sheet_Range"] = PrintRangeEnum.kPrintAllSheets;
                    pdfAddin.SaveCopyAs(_inventorDrawingDocument, oContext, oOptions, myDataMedium);
                    if (File.Exists(myDataMedium.FileName))
                    {
                        saveAsNames = new string[] { myDataMedium.FileName };
                    }
                }
                else if (PDFSettings.ConvertActiveSheetOnly)
                {
                    oOptions.Value["Sheet_Range"] = PrintRangeEnum.kPrintCurrentSheet;
                    pdfAddin.SaveCopyAs(_inventorDrawingDocument, oContext, oOptions, myDataMedium);
                    if (File.Exists(myDataMedium.FileName))
                    {
                        saveAsNames = new string[] { myDataMedium.FileName };
                    }
                }
                else if (PDFSettings.ConvertFirstSheetOnly)
                {
                    oOptions.Value["Sheet_Range"] = PrintRangeEnum.kPrintSheetRange;
                    oOptions.Value["Custom_Begin_Sheet"] = 1;
                    oOptions.Value["Custom_End_Sheet"] = 1;
                    pdfAddin.SaveCopyAs(_inventorDrawingDocument, oContext, oOptions, myDataMedium);
                    if (File.Exists(myDataMedium.FileName))
                    {
                        saveAsNames = new string[] { myDataMedium.FileName };
                    }
                }
                else if (PDFSettings.ConvertSheetsSeparately)
                {
                    oOptions.Value["Sheet_Range"] = PrintRangeEnum.kPrintSheetRange;
                    // One slot per sheet. A sheet whose file is missing leaves its slot null,
                    // which the caller's File.Exists check skips. Example: base Part.pdf and sheet
                    // "Sheet:2" give Part_Sheet_2.pdf.
                    saveAsNames = new string[_inventorDrawingDocument.Sheets.Count];
                    for (int i = 1; i <= _inventorDrawingDocument.Sheets.Count; i++)
                    {
                        fnByPageSplit = Path.GetFileNameWithoutExtension(ConvertedFileName) + "_" + _inventorDrawingDocument.Sheets[i].Name + ".pdf";
                        fnByPageSplit = fnByPageSplit.Replace(":", "_");
                        SetFileNameAndPaths_InventorPDF(IsAutoConvertJob, ref myDataMedium, fnByPageSplit, SourceDrawing);

                        oOptions.Value["Custom_Begin_Sheet"] = i;
                        oOptions.Value["Custom_End_Sheet"] = i;
                        pdfAddin.SaveCopyAs(_inventorDrawingDocument, oContext, oOptions, myDataMedium);
                        if (File.Exists(myDataMedium.FileName))
                        {
                            saveAsNames[i - 1] = myDataMedium.FileName;
                        }
                    }
                }

            }
            catch (System.Exception e)
            {
                SourceDrawing.ExportedFiles.Add(new FileAndStatus(fnByPageSplit, SuccessEnum.Failed,
                    "Inventor PDF Converter Error! Exception: "
                    + Environment.NewLine + e.Message));
                TORDARIX_Utility.Log(e.ToString());
            }
        }

        /// <summary>
        /// Renders sheets to bitmaps through Inventor's camera on a white background. TIFF and JPEG
        /// differ only in resolution, extension and output folder; any other sType returns without
        /// changes. The sheet filter reuses the PDF settings' active-only and first-only flags.
        /// </summary>
        private void CreateInventorImage(bool IsAutoConvertJob, InventorFile SourceDrawing,
            DrawingDocument _inventorDrawingDocument, Job job, string sType, ref string[] saveAsNames)
        {
            string inputFileName = Path.GetFileNameWithoutExtension(_inventorDrawingDocument.FullFileName);
            inputFileName = this._currentThread.Job.NamingRule.applySuffixToFileName(inputFileName);
            double targetResolution = 72;
            string extension = ".png";
            string directory = "";
            List<string> savedFiles = new List<string>();

            if (sType == "TIFF")
            {
                targetResolution = job.TIFFSettings.Tiff_Dpi;
                extension = ".tiff";
                if (IsAutoConvertJob)
                {
                    if (_currentThread.Job.TIFFSettings.UseDefaultSavePath)
                    {
                        if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\TIFF"))
                        {
                            Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\TIFF");
                        }
                        directory = this._currentThread.Job.TargetDirectory + @"\TIFF\";
                    }
                    else if (_currentThread.Job.TIFFSettings.SaveInDrawingPath)
                    {
                        if (_currentThread.Job.TIFFSettings.CreateTIFFSubFolder)
                        {
                            if (!Directory.Exists(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "TIFF")))
                                Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "TIFF"));
                            directory = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "TIFF\\");
                        }
                        else
                        {
                            directory = Path.GetDirectoryName(SourceDrawing.FileState.File) + "\\";
                        }
                    }
                    else
                    {
                        directory = this._currentThread.Job.TIFFSettings.CustomSavePath + "\\";
                    }
                }
                else
                {
                    directory = this._dataFolder + @"\TIFF\";
                }
            }
            else if (sType == "JPEG")
            {
                targetResolution = job.JPEGSettings.Jpg_Dpi;
                extension = ".jpg";
                if (IsAutoConvertJob)
                {

                    if (_currentThread.Job.JPEGSettings.UseDefaultSavePath)
                    {
                        if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\JPEG"))
                        {
                            Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\JPEG");
                        }
                        directory = this._currentThread.Job.TargetDirectory + @"\JPEG\";
                    }
                    else if (_currentThread.Job.JPEGSettings.SaveInDrawingPath)
                    {
                        if (_currentThread.Job.JPEGSettings.CreateJPEGSubFolder)
                        {
                            if (!Directory.Exists(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "JPEG")))
                                Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "JPEG"));
                            directory = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "JPEG\\");
                        }
                        else
                        {
                            directory = Path.GetDirectoryName(SourceDrawing.FileState.File) + "\\";
                        }
                    }
                    else
                    {
                        directory = this._currentThread.Job.JPEGSettings.CustomSavePath + "\\";
                    }
                }
                else
                {
                    directory = this._dataFolder + @"\JPEG\";
                }
            }
            else return;

            Inventor.Color oBackgrndClr = _inventorApplication.TransientObjects.CreateColor(255, 255, 255);
            //resolution in dpi, inperial Unit. assuming A4-TIFF (A4: 21,0 x 29,7 cm), x: 297 mm / 25,4 mm= 11,7 Zoll
            //Tiff with 75dpi: 11,7 x 75 = 877dpi 
            //jpg with 150dpi: 11,7 x 150 = 1755pdi
            foreach (Sheet oSheet in _inventorDrawingDocument.Sheets)
            {
                if (job.PDFSettings.ConvertActiveSheetOnly)
                {
                    if (oSheet != _inventorDrawingDocument.ActiveSheet) continue;
                }
                if (job.PDFSettings.ConvertFirstSheetOnly)
                {
                    if (oSheet != _inventorDrawingDocument.Sheets[1])
                        continue;
                }

                // The sheet is activated, and view and camera are fitted, before capture, so each
                // bitmap shows the whole sheet.
                oSheet.Activate();
                Inventor.View oActiveView = _inventorApplication.ActiveView;
                oActiveView.Fit();
                Camera oCamera = oActiveView.Camera;
                oCamera.Fit();

                // Pixel size = sheet size in cm / 2.54 × dpi, e.g. 29.7 cm at 300 dpi gives 3507
                // px.
                int iTargetWidth = (int)(oSheet.Width / 2.54 * targetResolution);
                int iTargetHeight = (int)(oSheet.Height / 2.54 * targetResolution);
                // If either side reaches 10000 px the dpi is lowered. A0 at 300 dpi is 14043 ×
                // 9933 px. The maximum dpi is floor(10000/46.81) = 213 by width and 302 by height,
                // and GetLowerDPI(213) = 200 gives 9362 × 6622. The file is then marked Warning
                // with the dpi used.
                if ((iTargetWidth >= 10000) || (iTargetHeight >= 10000))
                {
                    int maxDpiWidth = (int)Math.Floor(((double)10000 / (oSheet.Width / 2.54)));
                    int maxDpiHeight = (int)Math.Floor((10000 / (oSheet.Height / 2.54)));
                    int maxDpiUsable = GetLowerDPI(maxDpiWidth > maxDpiHeight ? maxDpiHeight : maxDpiWidth);

                    iTargetWidth = (int)(oSheet.Width / 2.54 * maxDpiUsable);
                    iTargetHeight = (int)(oSheet.Height / 2.54 * maxDpiUsable);

                    SourceDrawing.FileState.UpdateStatus(SuccessEnum.Warning, true);
                    SourceDrawing.FileState.ErrorInfo = Environment.NewLine + String.Format("Imagefile of sheet {0} can not be exported in {1} DPI. Imagefile was exported in {2} DPI resolution instead", oSheet.Name, targetResolution, maxDpiUsable);
                }
                string TempString = inputFileName + "_" + oSheet.Name + extension;
                TempString = TempString.Replace(":", "_"); // R1527
                string sFileName = directory + TempString;
                oCamera.SaveAsBitmap(sFileName, iTargetWidth, iTargetHeight, oBackgrndClr, oBackgrndClr);
                if (File.Exists(sFileName))
                {
                    savedFiles.Add(sFileName);
                }
            }
            saveAsNames = savedFiles.ToArray();
        }

        /// <summary>
        /// Snaps a dpi down to the next step among 1200, 720, 600, 400, 300, 200, 150 and 72, e.g.
        /// 213 becomes 200 and 1500 becomes 1200. A value equal to a step, or below 72, comes back
        /// unchanged because every comparison is strict.
        /// </summary>
        private int GetLowerDPI(int maxDPI)
        {
            int foundDpi = maxDPI;
            if (maxDPI > 1200)
                foundDpi = 1200;
            else if (maxDPI < 1200 && maxDPI > 720)
                foundDpi = 720;
            else if (maxDPI < 720 && maxDPI > 600)
                foundDpi = 600;
            else if (maxDPI < 600 && maxDPI > 400)
                foundDpi = 400;
            else if (maxDPI < 400 && maxDPI > 300)
                foundDpi = 300;
            else if (maxDPI < 300 && maxDPI > 200)
                foundDpi = 200;
            else if (maxDPI < 200 && maxDPI > 150)
                foundDpi = 150;
            else if (maxDPI < 150 && maxDPI > 72)
                foundDpi = 72;
            else if (maxDPI < 72)
                foundDpi = maxDPI;
            return foundDpi;
        }

        /// <summary>
        /// Sets the PDF target path. Batch jobs write to &lt;job folder&gt;\PDF. Auto-convert jobs
        /// use TargetDirectory\PDF, the drawing's folder (optionally a PDF subfolder) or the custom
        /// path, and create folders where needed.
        /// </summary>
        private void SetFileNameAndPaths_InventorPDF(bool IsAutoConvertJob, ref Inventor.DataMedium myDataMedium, string SaveAsFileName, InventorFile SourceDrawing)
        {
            if (IsAutoConvertJob)
            {
                if (_currentThread.Job.PDFSettings.UseDefaultSavePath)
                {
                    if (!Directory.Exists(_currentThread.Job.TargetDirectory + @"\PDF"))
                    {
                        Directory.CreateDirectory(_currentThread.Job.TargetDirectory + @"\PDF");
                    }
                    myDataMedium.FileName = Path.Combine(_currentThread.Job.TargetDirectory + @"\PDF\", SaveAsFileName);
                }
                else if (_currentThread.Job.PDFSettings.SaveInDrawingPath)
                {
                    if (_currentThread.Job.PDFSettings.CreatePDFSubFolder)
                    {
                        if (!Directory.Exists(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "PDF")))
                            Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "PDF"));
                        myDataMedium.FileName = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "PDF\\" + SaveAsFileName);
                    }
                    else
                    {
                        myDataMedium.FileName = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), SaveAsFileName);
                    }
                }
                else
                {
                    myDataMedium.FileName = Path.Combine(_currentThread.Job.PDFSettings.CustomSavePath, SaveAsFileName);
                }
            }
            else
            {
                myDataMedium.FileName = _dataFolder + @"\PDF\" + SaveAsFileName;
            }
            TORDARIX_Utility.Log("PDF File: " + myDataMedium.FileName);
        }

        /// <summary>
        /// Checks referenced documents recursively. A null descriptor or an unhealthy child returns
        /// false. A missing reference returns whether it is suppressed, which ends the check at
        /// that point, so a suppressed missing reference counts as healthy.
        /// </summary>
        private bool CheckDocumentReferenceHealthState(Document _inventorDrawingDocument)
        {
            foreach (DocumentDescriptor refDocDescriptor in _inventorDrawingDocument.ReferencedDocumentDescriptors)
            {
                if (refDocDescriptor == null)
                    return false;
                if (refDocDescriptor.ReferenceMissing)
                    return refDocDescriptor.ReferenceSuppressed;
                if (!this.CheckDocumentReferenceHealthState(refDocDescriptor.ReferencedDocument as Document))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Totals how often the drawing's first referenced document appears in the assembly's first
        /// BOM view, multiplying quantities down through nested rows.
        /// </summary>
        private void GetComponentQuantityFromBOM(AssemblyComponentDefinition asmDef, ref int count)
        {
            this.recurseBOMRows(1, ref count, asmDef.BOM.BOMViews[1].BOMRows, _inventorDrawingDocument.AllReferencedDocuments[1].FullFileName);
        }
        /// <summary>
        /// rowQty is the product of the parent quantities. Example: a subassembly row with quantity
        /// 2 that contains the part with quantity 3 adds 2 × 3 = 6 to count.
        /// </summary>
        private void recurseBOMRows(int rowQty, ref int count, BOMRowsEnumerator BOMRows, string SearchFileName)
        {
            foreach (BOMRow oCurrentBOMRow in BOMRows)
            {
                if (oCurrentBOMRow.ReferencedFileDescriptor == null) { continue; }
                if (oCurrentBOMRow.ReferencedFileDescriptor.FullFileName == SearchFileName)
                {
                    count = count + (rowQty * oCurrentBOMRow.ItemQuantity);
                }
                if (oCurrentBOMRow.ChildRows != null && oCurrentBOMRow.ChildRows.Count > 0)
                {
                    this.recurseBOMRows(rowQty * oCurrentBOMRow.ItemQuantity, ref count, oCurrentBOMRow.ChildRows, SearchFileName);
                }
            }
        }

        /// <summary>
        /// Fills the first note whose text contains "timestamp", replacing that word in its
        /// formatted text with the current short date and time. Returns false when no note contains
        /// it.
        /// </summary>
        private bool FillTimeStampTextbox(Sheet oSheet)
        {
            foreach (GeneralNote oGN in oSheet.DrawingNotes.GeneralNotes)
            {
                if (oGN.Text.Contains("timestamp"))
                {
                    string s = oGN.FormattedText;
                    string PlotDate = s.Replace("timestamp", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
                    oGN.FormattedText = PlotDate;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a fitted note at (1,1), forces left justification and moves it to (0.5, text height
        /// + 0.5), falling back to (0, text height). On failure the error is recorded on the file
        /// and the passed-in note is returned, which is null unless an earlier note was kept.
        /// </summary>
        private GeneralNote CreateTimeStamp(GeneralNote newNote, Sheet oSheet, string PlotDate, InventorFile SourceDrawing)
        {
            try
            {
                Point2d position = _inventorApplication.TransientGeometry.CreatePoint2d(1, 1);
                newNote = oSheet.DrawingNotes.GeneralNotes.AddFitted(position, PlotDate);
                if (newNote.TextStyle.HorizontalJustification != HorizontalTextAlignmentEnum.kAlignTextLeft)
                {
                    newNote.TextStyle.HorizontalJustification = HorizontalTextAlignmentEnum.kAlignTextLeft;
                }
                try
                {
                    newNote.Position = _inventorApplication.TransientGeometry.CreatePoint2d(0.5, newNote.FittedTextHeight + 0.5);
                }
                catch
                {
                    newNote.Position = _inventorApplication.TransientGeometry.CreatePoint2d(0, newNote.FittedTextHeight);
                }
            }
            catch (System.Exception e)
            {
                TORDARIX_Utility.Log(e.Message + Environment.NewLine + e.StackTrace);
                SourceDrawing.FileState.ErrorInfo = "Failed to create or properly format the 'timestamp' textbox";
            }
            return newNote;
        }

        /// <summary>
        /// Exports the drawing to DXF through the dwg/dxf translator. The "EvriRel" special case
        /// renames the sheets, saves the drawing and writes one DXF per sheet into a folder tree.
        /// Otherwise the target follows the batch or auto-convert path rules, the naming rule is
        /// applied, and the files produced are detected afterwards.
        /// </summary>
        private void CreateDXF(bool IsAutoConvertJob, InventorFile SourceDrawing, string SaveAsFileName, ref string[] fileNames)
        {
            try
            {
                TORDARIX_Utility.Log("CreateDXF");
                TORDARIX_Utility.Log("Get Context");
                TranslationContext oContext = _inventorApplication.TransientObjects.CreateTranslationContext();
                TORDARIX_Utility.Log("Get kFileBrowseIOMechanism");
                oContext.Type = IOMechanismEnum.kFileBrowseIOMechanism;
                TORDARIX_Utility.Log("Get myValueMap");
                Inventor.NameValueMap oOptions = _inventorApplication.TransientObjects.CreateNameValueMap();
                TORDARIX_Utility.Log("Get myDataMedium");
                Inventor.DataMedium myDataMedium = _inventorApplication.TransientObjects.CreateDataMedium();

                // The drawing is saved after renaming, so the new sheet names persist in the
                // source file.
                if (this._currentThread.Job.DXFSettings.SpecialCase == "EvriRel")
                {
                    UpdateSheetnames(this._inventorDrawingDocument);
                    this._inventorDrawingDocument.Save();
                    if (this._currentThread.Job.DXFSettings.UseCustomIni) oOptions.Value["Export_Acad_IniFile"] = this._currentThread.Job.DXFSettings.IniPathDXF;
                    List<String> exportedFilenames = ExportDXF_EvriRel(this._inventorDrawingDocument, oContext, myDataMedium, oOptions, SourceDrawing);
                    fileNames = exportedFilenames.ToArray();
                    return;
                }
                else if (IsAutoConvertJob)
                {
                    if (_currentThread.Job.DXFSettings.UseDefaultSavePath)
                    {
                        if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\DXF"))
                        {
                            Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\DXF");
                        }
                        myDataMedium.FileName = Path.Combine(this._currentThread.Job.TargetDirectory + @"\DXF\", SaveAsFileName);
                    }
                    else if (_currentThread.Job.DXFSettings.SaveInDrawingPath)
                    {
                        if (_currentThread.Job.DXFSettings.CreateDXFSubFolder)
                        {
                            if (!Directory.Exists(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DXF")))
                                Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DXF"));
                            myDataMedium.FileName = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DXF\\" + SaveAsFileName);
                        }
                        else
                        {
                            myDataMedium.FileName = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), SaveAsFileName);
                        }
                    }
                    else
                    {
                        myDataMedium.FileName = Path.Combine(_currentThread.Job.DXFSettings.CustomSavePath, SaveAsFileName);
                    }
                }
                else
                {
                    TORDARIX_Utility.Log("Data folder: " + this._dataFolder);
                    Directory.CreateDirectory(_dataFolder + @"\DXF\");
                    TORDARIX_Utility.Log("File: " + Path.GetFileNameWithoutExtension(SourceDrawing.FileState.File));
                    myDataMedium.FileName = _dataFolder + @"\DXF\" + SaveAsFileName;
                    TORDARIX_Utility.Log("Copy: ");
                }

                if (_currentThread.Job.DXFSettings.UseCustomIni)
                {
                    oOptions.Value["Export_Acad_IniFile"] = this._currentThread.Job.DXFSettings.IniPathDXF;
                }

                #region More Than 1 Sheet
                // With several sheets, the naming rule is checked against per-sheet names
                // <base>_<sheet>.dxf. Overwrite deletes those files. Suffix looks for the first i
                // where <base><Pre><i><Post>_<sheet>.dxf does not exist and strips the sheet part.
                // Example: base Part, Pre "_", Post "" and an existing Part_S_1.dxf give
                // Part_0.dxf. The medium name keeps what the last sheet produced.
                if (_inventorDrawingDocument.Sheets.Count > 1)
                {
                    foreach (Sheet oSheet in _inventorDrawingDocument.Sheets)
                    {
                        var Filename = Path.Combine(Path.GetDirectoryName(myDataMedium.FileName), Path.GetFileNameWithoutExtension(myDataMedium.FileName)) + "_"
                            + oSheet.Name.Replace(":", "_") + ".dxf";
                        switch (this._currentThread.Job.NamingRule.NamingRule)
                        {
                            case FX64NamingRulesEnum.Overwrite:
                                try
                                {
                                    if (File.Exists(Filename)) File.Delete(Filename);
                                }
                                catch { }
                                break;
                            case (FX64NamingRulesEnum.RenameOldVersion):
                                this._currentThread.Job.NamingRule.applySuffixToFileName(Filename);
                                break;
                            case FX64NamingRulesEnum.Suffix:
                                int i = 0;
                                string tempFileName = Filename;
                                if (File.Exists(Filename))
                                {
                                    while (File.Exists(tempFileName))
                                    {
                                        StringBuilder sb = new StringBuilder();
                                        sb.Append(Path.Combine(Path.GetDirectoryName(myDataMedium.FileName), Path.GetFileNameWithoutExtension(myDataMedium.FileName)));
                                        sb.Append(this._currentThread.Job.NamingRule.Pre);
                                        sb.Append(i.ToString());
                                        sb.Append(this._currentThread.Job.NamingRule.Post);
                                        sb.Append("_" + oSheet.Name.Replace(":", "_"));
                                        sb.Append(".dxf");
                                        tempFileName = sb.ToString();
                                        ++i;
                                    }
                                }
                                else tempFileName = Filename;
                                myDataMedium.FileName = tempFileName.Replace("_" + oSheet.Name.Replace(":", "_"), "");
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    myDataMedium.FileName = this._currentThread.Job.NamingRule.applySuffixToFileName(myDataMedium.FileName);
                }
                #endregion

                // The add-in is looked up lazily if it is still missing.
                if (this._dwg_dxfAddIn == null) getTranslatorAddin();
                this._dwg_dxfAddIn.SaveCopyAs(_inventorDrawingDocument, oContext, oOptions, myDataMedium);
                // Result detection, in order: the exact file, a .zip with the same base name, or
                // files named <base>_*_*.dxf in the target folder.
                if (File.Exists(myDataMedium.FileName))
                {
                    fileNames = new string[] { myDataMedium.FileName };
                }
                else if (File.Exists(Path.ChangeExtension(myDataMedium.FileName, ".zip")))
                {
                    fileNames = new string[] { Path.ChangeExtension(myDataMedium.FileName, ".zip") };
                }
                else
                {
                    string dirName = Path.GetDirectoryName(myDataMedium.FileName);
                    string fileBaseName = Path.GetFileNameWithoutExtension(myDataMedium.FileName);
                    string[] dxfFiles = Directory.GetFiles(dirName, fileBaseName + "_*_*" + Path.GetExtension(myDataMedium.FileName));
                    fileNames = dxfFiles;
                }
            }
            catch (System.Exception e)
            {
                SourceDrawing.ExportedFiles.Add(new FileAndStatus(SaveAsFileName, SuccessEnum.Failed,
                    "DXF Converter Error! Exception: "
                    + Environment.NewLine + e.Message));
            }
        }

        /// <summary>
        /// Writes one DXF per sheet, activating each sheet first. Example: sheet "ABCDE12345678:1"
        /// goes to &lt;root&gt;\ABCDE\ABCDE12345678-000\ABCDE12345678.dxf, replacing any existing
        /// file. The root is TargetDirectory\DXF, the drawing folder (optionally its DXF subfolder)
        /// or the custom path.
        /// </summary>
        private List<string> ExportDXF_EvriRel(DrawingDocument oDoc, TranslationContext oContext, Inventor.DataMedium oDataMedium, NameValueMap oOptions, InventorFile SourceDrawing)
        {
            string rootPath = "";
            if (_currentThread.Job.DXFSettings.UseDefaultSavePath)
            {
                if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\DXF"))
                {
                    Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\DXF");
                }
                rootPath = this._currentThread.Job.TargetDirectory + @"\DXF\";
            }
            else if (_currentThread.Job.DXFSettings.SaveInDrawingPath)
            {
                if (_currentThread.Job.DXFSettings.CreateDXFSubFolder)
                {
                    if (!Directory.Exists(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DXF")))
                        Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DXF"));
                    rootPath = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DXF\\");
                }
                else
                {
                    rootPath = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File));
                }
            }
            else
            {
                rootPath = this._currentThread.Job.DXFSettings.CustomSavePath;
            }
            // A trailing backslash is ensured so the folder names can be appended directly.
            if (!rootPath.EndsWith(@"\")) rootPath += @"\";
            List<string> fileNames = new List<string>();
            foreach (Sheet oSheet in oDoc.Sheets)
            {
                string rootFileName = oSheet.Name.Split(':')[0];
                string firstFolderName = new string(oSheet.Name.Take(5).ToArray());
                string secondFolderName = new string(oSheet.Name.Take(13).ToArray()) + "-000";
                string completeFolderName = rootPath + firstFolderName + @"\" + secondFolderName + @"\";
                // Save DXF
                if (_dwg_dxfAddIn == null) getTranslatorAddin();
                string newFileName = completeFolderName + rootFileName + ".dxf";
                oDataMedium.FileName = newFileName;
                if (!Directory.Exists(completeFolderName))
                    Directory.CreateDirectory(completeFolderName);
                if (File.Exists(newFileName))
                    File.Delete(newFileName);

                oSheet.Activate();
                _dwg_dxfAddIn.SaveCopyAs(oDoc, oContext, oOptions, oDataMedium);
                fileNames.Add(newFileName);
            }
            return fileNames;
        }

        /// <summary>
        /// Renames sheets after the part number of the document shown by their first view, in two
        /// passes. The first pass counts sheets per part number; the second numbers them when a
        /// part appears more than once. Example: two sheets of P-100 at revision B become "P-100
        /// Sheet 1 - Rev B" and "P-100 Sheet 2 - Rev B". Sheets without views or part number keep
        /// their names.
        /// </summary>
        private void UpdateSheetnames(DrawingDocument _inventorDrawingDocument)
        {
            Dictionary<string, int[]> partOccurences = new Dictionary<string, int[]>();

            foreach (Sheet sheet in _inventorDrawingDocument.Sheets)
            {
                //check for empty sheets
                if (sheet.DrawingViews.Count == 0)
                    continue;

                string fullDocName = sheet.DrawingViews[1].ReferencedDocumentDescriptor.FullDocumentName;
                _Document referencedDocument = (_Document)sheet.DrawingViews[1].ReferencedDocumentDescriptor.ReferencedDocument;
                string partNumber = referencedDocument.PropertySets["Design Tracking Properties"]["Part Number"].Value.ToString();
                if (string.IsNullOrEmpty(partNumber))
                {
                    continue;
                }
                if (partOccurences.ContainsKey(partNumber))
                {
                    partOccurences[partNumber][0]++;
                }
                else
                {
                    partOccurences.Add(partNumber, new int[] { 1, 0 });
                }
            }

            foreach (Sheet sheet in _inventorDrawingDocument.Sheets)
            {
                //check for empty sheets
                if (sheet.DrawingViews.Count == 0)
                    continue;

                string fullDocName = sheet.DrawingViews[1].ReferencedDocumentDescriptor.FullDocumentName;
                _Document referencedDocument = (_Document)sheet.DrawingViews[1].ReferencedDocumentDescriptor.ReferencedDocument;
                string partNumber = referencedDocument.PropertySets["Design Tracking Properties"]["Part Number"].Value.ToString();
                string partRevisionNumber = referencedDocument.PropertySets["Summary Information"]["Revision Number"].Value.ToString();
                if (string.IsNullOrEmpty(partNumber))
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(partRevisionNumber))
                {
                    partRevisionNumber = string.Format(" - Rev {0}", partRevisionNumber);
                }
                string partSheetNumber = "";
                if (partOccurences.ContainsKey(partNumber) && partOccurences[partNumber][0] > 1)
                {
                    partOccurences[partNumber][1]++;
                    partSheetNumber = string.Format(" Sheet {0}", partOccurences[partNumber][1].ToString());
                }
                sheet.Name = partNumber + partSheetNumber + partRevisionNumber;
            }
        }

        /// <summary>
        /// Same flow as CreateDXF without the special case: target path, optional custom ini,
        /// naming rule and result detection, with &lt;base&gt;_*.dwg as the fallback pattern.
        /// Errors add a Failed entry with the full exception text.
        /// </summary>
        private void CreateDWG(bool IsAutoConvertJob, InventorFile SourceDrawing, string SaveAsFileName, ref string[] fileNames)
        {
            try
            {
                TORDARIX_Utility.Log("CreateDWG");
                TORDARIX_Utility.Log("Get Context");
                TranslationContext oContext = _inventorApplication.TransientObjects.CreateTranslationContext();
                TORDARIX_Utility.Log("Get kFileBrowseIOMechanism");
                oContext.Type = IOMechanismEnum.kFileBrowseIOMechanism;
                TORDARIX_Utility.Log("Get myValueMap");
                Inventor.NameValueMap oOptions = _inventorApplication.TransientObjects.CreateNameValueMap();
                TORDARIX_Utility.Log("Get myDataMedium");
                Inventor.DataMedium myDataMedium = _inventorApplication.TransientObjects.CreateDataMedium();
                TORDARIX_Utility.Log("IsAutoConvertJob: " + IsAutoConvertJob.ToString());
                if (IsAutoConvertJob)
                {
                    if (_currentThread.Job.DWGSettings.UseDefaultSavePath)
                    {
                        TORDARIX_Utility.Log("UseDefaultSavePath");
                        if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\DWG"))
                        {
                            TORDARIX_Utility.Log("CreateDirectory: " + this._currentThread.Job.TargetDirectory + @"\DWG");
                            Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\DWG");
                        }
                        myDataMedium.FileName = Path.Combine(this._currentThread.Job.TargetDirectory + @"\DWG\", SaveAsFileName);
                        TORDARIX_Utility.Log("myDataMedium.FileName: " + myDataMedium.FileName);
                    }
                    else if (_currentThread.Job.DWGSettings.SaveInDrawingPath)
                    {
                        TORDARIX_Utility.Log("SaveInDrawingPath");
                        if (_currentThread.Job.DWGSettings.CreateDWGSubFolder)
                        {
                            TORDARIX_Utility.Log("CreateDWGSubFolder");
                            if (!Directory.Exists(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DWG")))
                            {
                                TORDARIX_Utility.Log("CreateDirectory: " + Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DWG"));
                                Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DWG"));
                            }
                            myDataMedium.FileName = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DWG\\" + SaveAsFileName);
                            TORDARIX_Utility.Log("myDataMedium.FileName: " + myDataMedium.FileName);
                        }
                        else
                        {
                            myDataMedium.FileName = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), SaveAsFileName);
                            TORDARIX_Utility.Log("myDataMedium.FileName: " + myDataMedium.FileName);
                        }
                    }
                    else
                    {
                        myDataMedium.FileName = Path.Combine(_currentThread.Job.DWGSettings.CustomSavePath, SaveAsFileName);
                        TORDARIX_Utility.Log("myDataMedium.FileName: " + myDataMedium.FileName);
                    }


                }
                else
                {
                    TORDARIX_Utility.Log("Create Log Directory");
                    Directory.CreateDirectory(_dataFolder + @"\DWG\");
                    myDataMedium.FileName = _dataFolder + @"\DWG\" + SaveAsFileName;
                    TORDARIX_Utility.Log("DWG File: " + myDataMedium.FileName);
                    TORDARIX_Utility.Log("SaveDWG...");
                }
                if (this._currentThread.Job.DWGSettings.UseCustomIni)
                {
                    TORDARIX_Utility.Log("UseCustomIni: " + this._currentThread.Job.DWGSettings.IniPathDWG);
                    oOptions.Value["Export_Acad_IniFile"] = this._currentThread.Job.DWGSettings.IniPathDWG;
                }

                #region more than 1 sheet
                // Per-sheet naming rules work as in CreateDXF, with .dwg names.
                if (_inventorDrawingDocument.Sheets.Count > 1)
                {
                    TORDARIX_Utility.Log("Sheets.Count > 1");
                    foreach (Sheet oSheet in _inventorDrawingDocument.Sheets)
                    {
                        var Filename = Path.Combine(Path.GetDirectoryName(myDataMedium.FileName), Path.GetFileNameWithoutExtension(myDataMedium.FileName)) + "_"
                            + oSheet.Name.Replace(":", "_") + ".dwg";
                        TORDARIX_Utility.Log("sheetname:" + Filename);
                        TORDARIX_Utility.Log("apply naming rule");
                        switch (this._currentThread.Job.NamingRule.NamingRule)
                        {
                            case FX64NamingRulesEnum.Overwrite:
                                TORDARIX_Utility.Log("Overwrite - try delete existing");
                                try
                                {
                                    if (File.Exists(Filename)) File.Delete(Filename);
                                }
                                catch { }
                                break;
                            case (FX64NamingRulesEnum.RenameOldVersion):
                                TORDARIX_Utility.Log("RenameOldVersion");
                                this._currentThread.Job.NamingRule.applySuffixToFileName(Filename);
                                break;
                            case FX64NamingRulesEnum.Suffix:
                                TORDARIX_Utility.Log("Suffix");
                                int i = 0;
                                string tempFileName = Filename;
                                if (File.Exists(Filename))
                                {
                                    while (File.Exists(tempFileName))
                                    {
                                        StringBuilder sb = new StringBuilder();
                                        sb.Append(Path.Combine(Path.GetDirectoryName(myDataMedium.FileName), Path.GetFileNameWithoutExtension(myDataMedium.FileName)));
                                        sb.Append(this._currentThread.Job.NamingRule.Pre);
                                        sb.Append(i.ToString());
                                        sb.Append(this._currentThread.Job.NamingRule.Post);
                                        sb.Append("_" + oSheet.Name.Replace(":", "_"));
                                        sb.Append(".dwg");
                                        tempFileName = sb.ToString();
                                        ++i;
                                    }
                                }
                                else tempFileName = Filename;
                                myDataMedium.FileName = tempFileName.Replace("_" + oSheet.Name.Replace(":", "_"), "");
                                break;
                            default:
                                break;
                        }
                    }

                }
                else
                {
                    TORDARIX_Utility.Log("Apply Naming Rule");
                    myDataMedium.FileName = this._currentThread.Job.NamingRule.applySuffixToFileName(myDataMedium.FileName);

                }
                #endregion
                TORDARIX_Utility.Log("myDataMedium.FileName: " + myDataMedium.FileName);
                if (this._dwg_dxfAddIn == null)
                {
                    TORDARIX_Utility.Log("getTranslatorAddin");
                    getTranslatorAddin();
                }
                TORDARIX_Utility.Log("SaveCopyAs");
                this._dwg_dxfAddIn.SaveCopyAs(_inventorDrawingDocument, oContext, oOptions, myDataMedium);
                if (File.Exists(myDataMedium.FileName))
                {
                    fileNames = new string[] { myDataMedium.FileName };
                }
                else if (File.Exists(Path.ChangeExtension(myDataMedium.FileName, ".zip")))
                {
                    fileNames = new string[] { Path.ChangeExtension(myDataMedium.FileName, ".zip") };
                }
                else
                {
                    string dirName = Path.GetDirectoryName(myDataMedium.FileName);
                    string fileBaseName = Path.GetFileNameWithoutExtension(myDataMedium.FileName);
                    string[] dxfFiles = Directory.GetFiles(dirName, fileBaseName + "_*" + Path.GetExtension(myDataMedium.FileName));
                    fileNames = dxfFiles;
                }
            }
            catch (System.Exception e)
            {
                SourceDrawing.ExportedFiles.Add(new FileAndStatus(SaveAsFileName, SuccessEnum.Failed,
                    "DWG Converter Error! Exception: "
                    + Environment.NewLine + e.ToString()));
                TORDARIX_Utility.Log(e.ToString());
            }
        }


        /// <summary>
        /// Works in two modes. useSelectedAssembly saves each referenced part or assembly, or the
        /// model behind a presentation, as .dwf with Document.SaveAs and closes it; fileNames ends
        /// up holding the last file that exists. The other modes publish the drawing through the
        /// DWF add-in with one entry per sheet, including 3D model data unless the type is
        /// blankDrawing.
        /// </summary>
        private void CreateDWF(bool IsAutoConvertJob, InventorFile SourceDrawing,
            string SaveAsFileName, ref string[] fileNames)
        {
            try
            {
                TORDARIX_Utility.Log("CreateDWF");
                TORDARIX_Utility.Log("Get Context");
                TranslationContext oContext = _inventorApplication.TransientObjects.CreateTranslationContext();

                TORDARIX_Utility.Log("Get kFileBrowseIOMechanism");
                oContext.Type = IOMechanismEnum.kFileBrowseIOMechanism;
                TORDARIX_Utility.Log("Get myValueMap");
                Inventor.NameValueMap oOptions = _inventorApplication.TransientObjects.CreateNameValueMap();
                TORDARIX_Utility.Log("Get myDataMedium");
                Inventor.DataMedium myDataMedium = _inventorApplication.TransientObjects.CreateDataMedium();
                if (IsAutoConvertJob)
                {
                    if (_currentThread.Job.DWFSettings.UseDefaultSavePath)
                    {
                        if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\DWF"))
                        {
                            Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\DWF");
                        }
                        myDataMedium.FileName = Path.Combine(this._currentThread.Job.TargetDirectory + @"\DWF\", SaveAsFileName);
                    }
                    else if (_currentThread.Job.DWFSettings.SaveInDrawingPath)
                    {
                        if (_currentThread.Job.DWFSettings.CreateDWFSubFolder)
                        {
                            if (!Directory.Exists(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DWF")))
                                Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DWF"));
                            myDataMedium.FileName = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), "DWF\\" + SaveAsFileName);
                        }
                        else
                        {
                            myDataMedium.FileName = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), SaveAsFileName);
                        }
                    }
                    else
                    {
                        myDataMedium.FileName = Path.Combine(_currentThread.Job.DWFSettings.CustomSavePath, SaveAsFileName);
                    }
                }
                else
                {
                    TORDARIX_Utility.Log("Create Log Directory");
                    Directory.CreateDirectory(_dataFolder + @"\DWF\");
                    myDataMedium.FileName = _dataFolder + @"\DWF\" + SaveAsFileName;
                    TORDARIX_Utility.Log("DWF File: " + myDataMedium.FileName);
                    TORDARIX_Utility.Log("SaveDWF...");
                }
                // The naming rule is applied to the drawing-level DWF name before either mode
                // runs.
                myDataMedium.FileName = this._currentThread.Job.NamingRule.applySuffixToFileName(myDataMedium.FileName);
                if (this._dwfAddIn == null) getTranslatorAddin();

                if (_currentThread.Job.DWFSettings.ExportType == FX64DWF.DXFExportType.useSelectedAssembly)
                {
                    List<Tuple<string, Document>> listOfReferencedDocuments = new List<Tuple<string, Document>>();
                    try
                    {
                        //R1970 - fixing bugs in dwf single model export step by step

                        TORDARIX_Utility.Log("CreateDWF - only models");
                        TORDARIX_Utility.Log("Get referenced Model File(s)");

                        string dwfFilename = Path.GetFileNameWithoutExtension(SaveAsFileName) + ".dwf";

                        if (this._inventorDrawingDocument.ReferencedFiles.Count > 0 ||
                            this._inventorDrawingDocument.ReferencedFileDescriptors.Count > 0)
                        {
                            TORDARIX_Utility.Log("Open referenced Model File");
                            Document oReferencedVersion = null;
                            // Loaded referenced documents are used when there are any. Otherwise
                            // .iam/.ipt descriptors are opened, and OnlyFirstReference stops after
                            // the first one, which gets the drawing-derived name.
                            if (this._inventorDrawingDocument.ReferencedFiles.Count > 0)
                            {
                                foreach (Document oSearchDocument in this._inventorDrawingDocument.ReferencedFiles)
                                {
                                    if (oSearchDocument is AssemblyDocument || oSearchDocument is Inventor.PartDocument)
                                    {
                                        listOfReferencedDocuments.Add(new Tuple<string, Document>(Path.GetFileNameWithoutExtension(oSearchDocument.FullFileName) + ".dwf", oSearchDocument));
                                    }
                                    else if (oSearchDocument is Inventor.PresentationDocument)
                                    {
                                        if (oSearchDocument.ReferencedDocuments.OfType<Document>().Any(refDoc => (refDoc is AssemblyDocument || refDoc is Inventor.PartDocument)))
                                        {
                                            oReferencedVersion = oSearchDocument.ReferencedDocuments.OfType<Document>().First(refDoc => (refDoc is AssemblyDocument || refDoc is Inventor.PartDocument));
                                            listOfReferencedDocuments.Add(new Tuple<string, Document>(Path.GetFileNameWithoutExtension(oReferencedVersion.FullFileName) + ".dwf", oReferencedVersion));
                                        }
                                    }

                                }
                            }
                            else if (this._inventorDrawingDocument.ReferencedFileDescriptors.Count > 0)
                            {
                                foreach (ReferencedFileDescriptor oSearchDescriptor in this._inventorDrawingDocument.ReferencedFileDescriptors)
                                {
                                    if (Path.GetExtension(oSearchDescriptor.FullFileName).ToLower() == ".iam" || Path.GetExtension(oSearchDescriptor.FullFileName).ToLower() == ".ipt")
                                    {
                                        oReferencedVersion = _inventorApplication.Documents.Open(oSearchDescriptor.FullFileName, true); //eine Datei, die der Assemblyzeichnung referenziert, wird an dieser Stelle geöffnet.
                                        //R1817 - honor new flag for selected main part only for STEP converter family
                                        if (this._currentThread.Job.CADSettings.OnlyFirstReference)
                                        {
                                            listOfReferencedDocuments.Add(new Tuple<string, Document>(dwfFilename, oReferencedVersion));
                                            break;
                                        }
                                        else
                                        {
                                            listOfReferencedDocuments.Add(new Tuple<string, Document>(Path.GetFileNameWithoutExtension(oReferencedVersion.FullFileName) + ".dwf", oReferencedVersion));
                                        }
                                    }
                                }
                            }
                            string finalDWFFile = "";
                            foreach (Tuple<string, Document> tpl in listOfReferencedDocuments)
                            {
                                if (IsAutoConvertJob)
                                {
                                    // Auto-convert model DWFs follow the CAD settings' path
                                    // options, using a DWF folder.
                                    if (_currentThread.Job.CADSettings.UseDefaultSavePath)
                                    {
                                        //R1974 - Refactor saving image data
                                        if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\DWF"))
                                        {
                                            Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\DWF");
                                        }
                                        finalDWFFile = Path.Combine(this._currentThread.Job.TargetDirectory + @"\DWF", tpl.Item1);
                                    }
                                    else if (_currentThread.Job.CADSettings.SaveInDrawingPath)
                                    {
                                        if (_currentThread.Job.CADSettings.CreateSubFolderCAD)
                                        {
                                            if (!Directory.Exists(Path.GetDirectoryName(SourceDrawing.FileState.File) + @"\DWF\"))
                                                Directory.CreateDirectory(Path.GetDirectoryName(SourceDrawing.FileState.File) + @"\DWF\");
                                            finalDWFFile = Path.GetDirectoryName(SourceDrawing.FileState.File) + @"\DWF\" + tpl.Item1;
                                        }
                                        else
                                        {
                                            finalDWFFile = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), tpl.Item1);
                                        }
                                    }
                                    else
                                    {
                                        finalDWFFile = Path.Combine(this._currentThread.Job.CADSettings.CustomSavePath, tpl.Item1);
                                    }
                                }
                                else
                                {
                                    TORDARIX_Utility.Log("Create DWF Directory");
                                    Directory.CreateDirectory(_dataFolder + @"\DWF\");
                                    finalDWFFile = _dataFolder + @"\DWF\" + tpl.Item1;
                                    TORDARIX_Utility.Log("DWF file path: " + finalDWFFile);
                                }
                                TORDARIX_Utility.Log("Export referenced Model File");
                                tpl.Item2.SaveAs(finalDWFFile, true);
                                TORDARIX_Utility.Log("Close referenced Model File");
                                // Close(true) closes the model without saving after the export.
                                tpl.Item2.Close(true);
                                if (File.Exists(finalDWFFile))
                                {
                                    fileNames = new string[] { finalDWFFile };
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        SourceDrawing.ExportedFiles.Add(new FileAndStatus(SaveAsFileName, SuccessEnum.Failed,
                        "DWF Converter Error! Exception: "
                        + Environment.NewLine + ex.Message));
                    }
                }
                else
                {
                    // Each sheet is listed as Sheet1 to SheetN with its name and a 3DModel flag
                    // inside the Sheets map passed to the add-in.
                    oOptions.Value["Publish_Mode"] = DWFPublishModeEnum.kCustomDWFPublish;
                    oOptions.Value["Publish_All_Sheets"] = 0;

                    Sheet oSheet = null;
                    NameValueMap oEntitiesToPublish = _inventorApplication.TransientObjects.CreateNameValueMap();
                    NameValueMap oCurrentSheetPublishOptions = null;
                    for (int i = 1; i <= _inventorDrawingDocument.Sheets.Count; i++)
                    {
                        oSheet = _inventorDrawingDocument.Sheets[i];
                        oCurrentSheetPublishOptions = _inventorApplication.TransientObjects.CreateNameValueMap();
                        oCurrentSheetPublishOptions.Add("Name", oSheet.Name);
                        oCurrentSheetPublishOptions.Add("3DModel", (_currentThread.Job.DWFSettings.ExportType == FX64DWF.DXFExportType.blankDrawing ? false : true));
                        oEntitiesToPublish.Add("Sheet" + i, oCurrentSheetPublishOptions);
                    }
                    oOptions.Add("Sheets", oEntitiesToPublish);


                    _dwfAddIn.SaveCopyAs(_inventorDrawingDocument, oContext, oOptions, myDataMedium);
                    if (File.Exists(myDataMedium.FileName))
                    {
                        fileNames = new string[] { myDataMedium.FileName };
                    }
                }
            }
            catch (System.Exception e)
            {
                SourceDrawing.ExportedFiles.Add(new FileAndStatus(SaveAsFileName, SuccessEnum.Failed,
                    "DWF Converter Error! Exception: "
                    + Environment.NewLine + e.Message));
                TORDARIX_Utility.Log(e.ToString());
            }
        }

        /// <summary>
        /// Exports the drawing's models in the given format. It gathers referenced parts and
        /// assemblies, or the first model under a presentation, saves each with Document.SaveAs and
        /// closes it, and returns every path written. OnlyFirstReference keeps just the first
        /// model, under the drawing's own file name. An exception adds a Failed entry and returns
        /// the paths collected so far.
        /// </summary>
        private List<string> CreateCAD(bool IsAutoConvertJob, InventorFile SourceDrawing,
            string SaveAsFilename, string FormatExtension, string FormatDisplayName)
        {
            List<string> returnPaths = new List<string>();
            List<Tuple<string, Document>> listOfReferencedDocuments = new List<Tuple<string, Document>>();
            try
            {
                TORDARIX_Utility.Log("CreateCAD;" + FormatDisplayName);
                TORDARIX_Utility.Log("Get referenced Model File");
                // Example: SaveAsFilename Part.pdf with extension .stp gives Part.stp for
                // OnlyFirstReference; otherwise each model keeps its own name, e.g. Housing.stp.
                string compSaveAsFilename = Path.GetFileNameWithoutExtension(SaveAsFilename) + FormatExtension;
                if (this._inventorDrawingDocument.ReferencedFiles.Count > 0 ||
                            this._inventorDrawingDocument.ReferencedFileDescriptors.Count > 0)
                {
                    TORDARIX_Utility.Log("Open referenced Model File");
                    Document oReferencedVersion = null;
                    if (this._inventorDrawingDocument.ReferencedFiles.Count > 0)
                    {
                        foreach (Document oSearchDocument in this._inventorDrawingDocument.ReferencedFiles)
                        {
                            if (oSearchDocument is AssemblyDocument || oSearchDocument is Inventor.PartDocument)
                            {
                                //R1817 - honor new flag for selected main part only for STEP converter family
                                if (_currentThread.Job.CADSettings.OnlyFirstReference)
                                {
                                    listOfReferencedDocuments.Add(new Tuple<string, Document>(compSaveAsFilename, oSearchDocument));
                                    break;
                                }
                                else
                                {
                                    listOfReferencedDocuments.Add(new Tuple<string, Document>(Path.GetFileNameWithoutExtension(oSearchDocument.FullFileName) + FormatExtension, oSearchDocument));
                                }

                            }
                            else if (oSearchDocument is Inventor.PresentationDocument)
                            {
                                if (oSearchDocument.ReferencedDocuments.OfType<Document>().Any(refDoc => (refDoc is AssemblyDocument || refDoc is Inventor.PartDocument)))
                                {
                                    oReferencedVersion = oSearchDocument.ReferencedDocuments.OfType<Document>().First(refDoc => (refDoc is AssemblyDocument || refDoc is Inventor.PartDocument));
                                    if (_currentThread.Job.CADSettings.OnlyFirstReference)
                                    {
                                        listOfReferencedDocuments.Add(new Tuple<string, Document>(compSaveAsFilename, oReferencedVersion));
                                        break;
                                    }
                                    else
                                    {
                                        listOfReferencedDocuments.Add(new Tuple<string, Document>(Path.GetFileNameWithoutExtension(oReferencedVersion.FullFileName) + FormatExtension, oReferencedVersion));
                                    }
                                }

                            }

                        }
                    }
                    else if (this._inventorDrawingDocument.ReferencedFileDescriptors.Count > 0)
                    {
                        foreach (ReferencedFileDescriptor oSearchDescriptor in this._inventorDrawingDocument.ReferencedFileDescriptors)
                        {
                            if (Path.GetExtension(oSearchDescriptor.FullFileName).ToLower() == ".iam" || Path.GetExtension(oSearchDescriptor.FullFileName).ToLower() == ".ipt")
                            {
                                oReferencedVersion = _inventorApplication.Documents.Open(oSearchDescriptor.FullFileName, true);
                                if (_currentThread.Job.CADSettings.OnlyFirstReference)
                                {
                                    listOfReferencedDocuments.Add(new Tuple<string, Document>(compSaveAsFilename, oReferencedVersion));
                                    break;
                                }
                                else
                                {
                                    listOfReferencedDocuments.Add(new Tuple<string, Document>(Path.GetFileNameWithoutExtension(oReferencedVersion.FullFileName) + FormatExtension, oReferencedVersion));
                                }
                            }
                        }
                    }
                    else
                    {
                        if (_currentThread.Job.CADSettings.OnlyFirstReference)
                            throw new Exception("Job Server could not open the model file for CAD export");
                    }
                    string finalFile = "";
                    foreach (Tuple<string, Document> tpl in listOfReferencedDocuments)
                    {
                        // Auto-convert jobs write to TargetDirectory\<format name>, the drawing
                        // folder (optionally a <format name> subfolder) or the custom path; batch
                        // jobs write to <job folder>\<format name>.
                        if (IsAutoConvertJob)
                        {
                            if (_currentThread.Job.CADSettings.UseDefaultSavePath)
                            {
                                if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\" + FormatDisplayName))
                                {
                                    Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\" + FormatDisplayName);
                                }
                                finalFile = Path.Combine(this._currentThread.Job.TargetDirectory + @"\" + FormatDisplayName, tpl.Item1);
                            }
                            else if (_currentThread.Job.CADSettings.SaveInDrawingPath)
                            {
                                if (_currentThread.Job.CADSettings.CreateSubFolderCAD)
                                {
                                    if (!Directory.Exists(Path.GetDirectoryName(SourceDrawing.FileState.File) + @"\" + FormatDisplayName + @"\"))
                                        Directory.CreateDirectory(Path.GetDirectoryName(SourceDrawing.FileState.File) + @"\" + FormatDisplayName + @"\");
                                    finalFile = Path.GetDirectoryName(SourceDrawing.FileState.File) + @"\" + FormatDisplayName + @"\" + tpl.Item1;
                                }
                                else
                                {
                                    finalFile = Path.Combine(Path.GetDirectoryName(SourceDrawing.FileState.File), tpl.Item1);
                                }
                            }
                            else
                            {
                                finalFile = Path.Combine(this._currentThread.Job.CADSettings.CustomSavePath, tpl.Item1);
                            }
                        }
                        else
                        {
                            TORDARIX_Utility.Log("Create CAD Directory: " + FormatDisplayName);
                            Directory.CreateDirectory(_dataFolder + @"\" + FormatDisplayName + @"\");
                            finalFile = _dataFolder + @"\" + FormatDisplayName + @"\" + tpl.Item1;
                            TORDARIX_Utility.Log(FormatDisplayName + " file path: " + finalFile);
                        }
                        TORDARIX_Utility.Log("Export referenced Model File");
                        tpl.Item2.SaveAs(finalFile, true);
                        TORDARIX_Utility.Log("Close referenced Model File");
                        tpl.Item2.Close(true);
                        returnPaths.Add(finalFile);
                    }

                }
            }
            catch (System.Exception e)
            {
                SourceDrawing.ExportedFiles.Add(new FileAndStatus(SaveAsFilename, SuccessEnum.Failed,
                    "CAD Converter Error! Exception: "
                    + Environment.NewLine + e.Message));
            }
            return returnPaths;
        }

        /// <summary>
        /// Prepares the output paths for one drawing, switches Inventor's project if the job names
        /// one, then runs InventorPrint. If that reports failure and Inventor no longer answers,
        /// Inventor is started again and the drawing is retried once. Any exception is logged and
        /// returns false; silent mode is turned off at the end.
        /// </summary>
        private bool ConvertFile(InventorFile SourceDrawing, string TargetDirectory, bool IsAutoConvertJob)
        {
            try
            {
                TORDARIX_Utility.Log("###########################################################################");
                TORDARIX_Utility.Log("Conversion Started");
                TORDARIX_Utility.Log("IsAutoConvertJob: " + IsAutoConvertJob.ToString());
                // Batch jobs get a PDF folder under the target for every drawing, plus TIFF and
                // JPEG folders when those exports are enabled.
                if (!IsAutoConvertJob)
                {
                    //For Batch jobs
                    this._pDFPath = TargetDirectory + @"\PDF\";
                    if (!Directory.Exists(TargetDirectory + @"\PDF"))
                        Directory.CreateDirectory(TargetDirectory + @"\PDF");
                    TORDARIX_Utility.Log("PDFPath Batch Job: " + this._pDFPath);
                    if (this._currentThread.Job.TIFFSettings.Activated)
                    {
                        this._tIFFPath = TargetDirectory + @"\TIFF\";
                        if (!Directory.Exists(TargetDirectory + @"\TIFF"))
                            Directory.CreateDirectory(TargetDirectory + @"\TIFF");
                        TORDARIX_Utility.Log("TIFFPath Batch Job: " + this._tIFFPath);
                    }
                    if (this._currentThread.Job.JPEGSettings.Activated)
                    {
                        this._jPEGPath = TargetDirectory + @"\JPEG\";
                        if (!Directory.Exists(TargetDirectory + @"\JPEG"))
                            Directory.CreateDirectory(TargetDirectory + @"\JPEG");
                        TORDARIX_Utility.Log("JPEGPath Batch Job: " + this._jPEGPath);
                    }
                }
                else
                {
                    //For AutoConvert Jobs
                    if (_currentThread.Job.PDFSettings.UseDefaultSavePath)
                    {
                        if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\PDF"))
                        {
                            Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\PDF");
                        }
                        this._pDFPath = this._currentThread.Job.TargetDirectory + @"\PDF\";
                    }
                    else if (_currentThread.Job.PDFSettings.SaveInDrawingPath)
                    {
                        // In SaveInDrawingPath mode, a drawing folder ending in "0" has that digit
                        // replaced: "…\K0" becomes "…\K1" for PDF and "…\K2" for TIFF and JPEG.
                        // Other folders use the drawing folder itself or its format subfolder.
                        if (Path.GetDirectoryName(SourceDrawing.FileState.File).EndsWith("0"))
                        {
                            this._pDFPath = Path.GetDirectoryName(SourceDrawing.FileState.File).Substring(0, Path.GetDirectoryName(SourceDrawing.FileState.File).Length - 1) + "1";
                        }
                        else
                        {
                            this._pDFPath = Path.GetDirectoryName(SourceDrawing.FileState.File) + (_currentThread.Job.PDFSettings.CreatePDFSubFolder ? "\\PDF\\" : "\\");
                        }
                        if (!Directory.Exists(this._pDFPath)) Directory.CreateDirectory(this._pDFPath);
                    }
                    else
                    {
                        if (!Directory.Exists(this._currentThread.Job.PDFSettings.CustomSavePath))
                            Directory.CreateDirectory(this._currentThread.Job.PDFSettings.CustomSavePath);
                        this._pDFPath = this._currentThread.Job.PDFSettings.CustomSavePath + "\\";
                    }

                    if (this._currentThread.Job.TIFFSettings.Activated)
                    {
                        if (_currentThread.Job.TIFFSettings.UseDefaultSavePath)
                        {
                            if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\TIFF"))
                            {
                                Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\TIFF");
                            }
                            this._tIFFPath = this._currentThread.Job.TargetDirectory + @"\TIFF\";
                        }
                        else if (_currentThread.Job.TIFFSettings.SaveInDrawingPath)
                        {
                            if (Path.GetDirectoryName(SourceDrawing.FileState.File).EndsWith("0"))
                            {
                                this._tIFFPath = Path.GetDirectoryName(SourceDrawing.FileState.File).Substring(0, Path.GetDirectoryName(SourceDrawing.FileState.File).Length - 1) + "2";
                            }
                            else
                            {
                                this._tIFFPath = Path.GetDirectoryName(SourceDrawing.FileState.File) + (_currentThread.Job.TIFFSettings.CreateTIFFSubFolder ? "\\TIFF\\" : "\\");
                            }
                            if (!Directory.Exists(this._tIFFPath)) Directory.CreateDirectory(this._tIFFPath);
                        }
                        else
                        {
                            if (!Directory.Exists(this._currentThread.Job.TIFFSettings.CustomSavePath))
                                Directory.CreateDirectory(this._currentThread.Job.TIFFSettings.CustomSavePath);
                            this._tIFFPath = this._currentThread.Job.TIFFSettings.CustomSavePath + "\\";
                        }

                    }
                    if (this._currentThread.Job.JPEGSettings.Activated)
                    {
                        if (_currentThread.Job.JPEGSettings.UseDefaultSavePath)
                        {
                            if (!Directory.Exists(this._currentThread.Job.TargetDirectory + @"\JPEG"))
                            {
                                Directory.CreateDirectory(this._currentThread.Job.TargetDirectory + @"\JPEG");
                            }
                            this._jPEGPath = this._currentThread.Job.TargetDirectory + @"\JPEG\";
                        }
                        else if (_currentThread.Job.JPEGSettings.SaveInDrawingPath)
                        {
                            if (Path.GetDirectoryName(SourceDrawing.FileState.File).EndsWith("0"))
                            {
                                this._jPEGPath = Path.GetDirectoryName(SourceDrawing.FileState.File).Substring(0, Path.GetDirectoryName(SourceDrawing.FileState.File).Length - 1) + "2";
                            }
                            else
                            {
                                this._jPEGPath = Path.GetDirectoryName(SourceDrawing.FileState.File) + (_currentThread.Job.JPEGSettings.CreateJPEGSubFolder ? "\\JPEG\\" : "\\");
                            }
                            if (!Directory.Exists(this._jPEGPath)) Directory.CreateDirectory(this._jPEGPath);
                        }
                        else
                        {
                            if (!Directory.Exists(this._currentThread.Job.JPEGSettings.CustomSavePath))
                                Directory.CreateDirectory(this._currentThread.Job.JPEGSettings.CustomSavePath);
                            this._jPEGPath = this._currentThread.Job.JPEGSettings.CustomSavePath + "\\";
                        }
                    }
                }

                bool success = false;

                #region Inventor Print
                //Load Inventor Active Project Settings
                try
                {
                    // Before the active project file is switched, every open document is closed
                    // without saving. A failure marks the file Failed and rethrows to the outer
                    // handler, which returns false.
                    if (this._currentThread.Job.SelectedProjectPath != "")
                    {
                        if (_inventorApplication.FileLocations.FileLocationsFile != this._currentThread.Job.SelectedProjectPath)
                        {
                            if (_inventorApplication.Documents.Count > 0)
                            {
                                foreach (Inventor.Document oDoc in _inventorApplication.Documents.OfType<Inventor.Document>())
                                {
                                    oDoc.Close(true);
                                }
                            }
                            _inventorApplication.FileLocations.FileLocationsFile = this._currentThread.Job.SelectedProjectPath;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    TORDARIX_Utility.Log("Inventor Print - set active project: " + ex.ToString());
                    SourceDrawing.FileState.UpdateStatus(SuccessEnum.Failed, true);
                    SourceDrawing.FileState.ErrorInfo = "Failed to change the active design project in Inventor. The drawing update function only works properly in the correct design project! Drawing conversion/print aborted!" + Environment.NewLine;
                    throw;
                }
                try
                {
                    success = InventorPrint(SourceDrawing, IsAutoConvertJob);
                }
                catch (System.Exception ex)
                {
                    TORDARIX_Utility.Log("InventorPrint: " + ex.Message + Environment.NewLine + ex.StackTrace);
                    success = false;
                    SourceDrawing.FileState.UpdateStatus(SuccessEnum.Failed, true);
                    SourceDrawing.FileState.ErrorInfo = "Fatal Error during Inventor based print/conversion! Exception Message: "
                        + Environment.NewLine + ex.Message + Environment.NewLine;
                    throw ex;
                }
                // Reading SoftwareVersion serves as a probe: if it throws, Inventor counts as
                // gone, is started again and the drawing is retried once.
                if (!success)
                {
                    bool inventorIsRunning = false;
                    try
                    {
                        string token = _inventorApplication.SoftwareVersion.ToString();
                        Console.Write(token);
                        inventorIsRunning = true;
                    }
                    catch (System.Exception ex)
                    {
                        TORDARIX_Utility.Log(ex.Message + Environment.NewLine + ex.StackTrace); inventorIsRunning = false;
                    }
                    if (!inventorIsRunning)
                    {
                        try
                        {
                            _inventorApplication = startInventor(false);
                            success = InventorPrint(SourceDrawing, IsAutoConvertJob);
                        }
                        catch (System.Exception ex)
                        {
                            TORDARIX_Utility.Log(ex.Message + Environment.NewLine + ex.StackTrace);
                            success = false;
                            SourceDrawing.FileState.UpdateStatus(SuccessEnum.Failed, true);
                            SourceDrawing.FileState.ErrorInfo = "Fatal Error during Inventor based print/conversion! Exception Message: "
                            + Environment.NewLine + ex.Message + Environment.NewLine;
                            throw ex;
                        }
                    }
                }
                return success;
                #endregion
            }
            catch (Exception e)
            {
                TORDARIX_Utility.Log("ConvertFile: " + e.Message + Environment.NewLine + e.StackTrace);
                return false;
            }
            finally
            {
                // Runs on every exit path, so Inventor is not left in silent mode.
                if (_inventorApplication != null)
                    _inventorApplication.SilentOperation = false;
            }
        }

        /// <summary>
        /// Reads BrisaRo.xml from the folder made by replacing "job server" with "client" in the
        /// executable's folder, ignoring case, e.g. …\Job Server becomes …\client. With false it
        /// saves CreateOnClose and writes false when it was on; with true it writes the saved value
        /// back when it was on. Errors are only logged.
        /// </summary>
        private void OverrideOnCloseEventHandling(bool bSetStatus)
        {
            try
            {
                TORDARIX_Utility.Log("\tHandleAutoConvertSettings");
                string sConfigPath = string.Empty;
                string TempDir = string.Empty;
                TempDir = System.Text.RegularExpressions.Regex.Replace(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "job server", "client", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                TORDARIX_Utility.Log("\tTempPath: " + TempDir);
                sConfigPath = Path.Combine(TempDir, "BrisaRo.xml");
                TORDARIX_Utility.Log("\tBrisaRo: " + sConfigPath);
                FX64AutoConverterSettings oFX64AutoConverterSettings =
                    TORDARIX_Serialization.readXML<RalmeNo.FX64AutoConverterSettings>(sConfigPath);
                TORDARIX_Utility.Log("\tOnCloseStatus: " + bOnCloseStatus);
                if (!bSetStatus)
                {
                    TORDARIX_Utility.Log("\tSave old value...");
                    this.bOnCloseStatus = oFX64AutoConverterSettings.CreateOnClose;
                    if (bOnCloseStatus)
                    {
                        oFX64AutoConverterSettings.CreateOnClose = false;
                        TORDARIX_Utility.Log("\tSave file");
                        TORDARIX_Serialization.writeXML(oFX64AutoConverterSettings, sConfigPath);
                    }
                }
                else
                {
                    if (this.bOnCloseStatus)
                    {
                        oFX64AutoConverterSettings.CreateOnClose = this.bOnCloseStatus;
                        TORDARIX_Serialization.writeXML(oFX64AutoConverterSettings, sConfigPath);
                    }
                }
            }
            catch (System.Exception e)
            {
                TORDARIX_Utility.Log("HandleAutoConvertSettings: " + e.Message + Environment.NewLine + e.StackTrace);
            }
        }

        /// <summary>
        /// Chooses the printer configuration for a sheet size in three passes: exact width and
        /// height, then swapped, then an entry whose format name is "alle formate" or "all formats"
        /// in any case. Configured sizes are divided by 10 and compared as one-decimal strings, so
        /// 297 × 210 matches a 29.7 × 21.0 sheet. Returns null when nothing matches or an error
        /// occurs.
        /// </summary>
        private Printer GetPrinterForSheet(double argwidth, double argheight)
        {
            try
            {
                TORDARIX_Utility.Log("\tGetPrinterForSheet");
                double width = argwidth;
                double height = argheight;

                //1. check for direct match (size AND orientation)
                TORDARIX_Utility.Log("\tcheck for direct match (size AND orientation)");
                foreach (Printer oPrnt in _currentThread.Job.Printer.Configurations.CurrentConfiguration.Printers)
                {
                    TORDARIX_Utility.Log("\tPrinter: " + oPrnt.PrinterName);
                    TORDARIX_Utility.Log("\tPrinterwidth: " + Convert.ToString(Math.Round((double)oPrnt.DrawingPaperSize.Width / 10, 1)));
                    TORDARIX_Utility.Log("\tPrinterheight: " + Convert.ToString(Math.Round((double)oPrnt.DrawingPaperSize.Height / 10, 1)));
                    TORDARIX_Utility.Log("\tSheetwidth: " + Math.Round(width, 1));
                    TORDARIX_Utility.Log("\tSheetheight: " + Math.Round(height, 1));
                    if ((Convert.ToString(Math.Round((double)oPrnt.DrawingPaperSize.Width / 10, 1)) == Math.Round(width, 1).ToString()) &&
                        (Convert.ToString(Math.Round((double)oPrnt.DrawingPaperSize.Height / 10, 1)) == Math.Round(height, 1).ToString()))
                    {
                        TORDARIX_Utility.Log("\tReturn: " + oPrnt.PrinterName + " (W: " + Math.Round((double)oPrnt.DrawingPaperSize.Width / 10, 1) + " /H:  " + Math.Round((double)oPrnt.DrawingPaperSize.Height / 10, 1) + ")");
                        return oPrnt;
                    }
                }

                //2. check again for partial match (proper size but wrong orientation)
                TORDARIX_Utility.Log("\tnothing found yet - check again for partial match (proper size but wrong orientation)");
                foreach (Printer oPrnt in _currentThread.Job.Printer.Configurations.CurrentConfiguration.Printers)
                {
                    TORDARIX_Utility.Log("\tPrinter: " + oPrnt.PrinterName);
                    TORDARIX_Utility.Log("\tPrinterwidth: " + Convert.ToString(Math.Round((double)oPrnt.DrawingPaperSize.Width / 10, 1)));
                    TORDARIX_Utility.Log("\tPrinterheight: " + Convert.ToString(Math.Round((double)oPrnt.DrawingPaperSize.Height / 10, 1)));
                    TORDARIX_Utility.Log("\tSheetwidth: " + Math.Round(width, 1));
                    TORDARIX_Utility.Log("\tSheetheight: " + Math.Round(height, 1));
                    if ((Convert.ToString(Math.Round((double)oPrnt.DrawingPaperSize.Width / 10, 1)) == Math.Round(height, 1).ToString()) &&
                        (Convert.ToString(Math.Round((double)oPrnt.DrawingPaperSize.Height / 10, 1)) == Math.Round(width, 1).ToString()))
                    {
                        TORDARIX_Utility.Log("\tReturn: " + oPrnt.PrinterName + " (W: " + Math.Round((double)oPrnt.DrawingPaperSize.Width / 10, 1) + " /H:  " + Math.Round((double)oPrnt.DrawingPaperSize.Height / 10, 1) + ")");
                        return oPrnt;
                    }

                }

                //3. otherwise, use the ALL FORMATS setting (if defined)
                TORDARIX_Utility.Log("\tGoto AllFormats");
                TORDARIX_Utility.Log("\tno match found - use the general setting for all formats if the job contains one");
                foreach (Printer oPrnt in _currentThread.Job.Printer.Configurations.CurrentConfiguration.Printers)
                {
                    if (oPrnt.DrawingPaperSize.FormatName.ToLower() == "alle formate" || oPrnt.DrawingPaperSize.FormatName.ToLower() == "all formats")
                    {
                        TORDARIX_Utility.Log("\tReturn: " + oPrnt.PrinterName);
                        return oPrnt;
                    }
                }
                //if this does not work, the TORDARIX configuration is insufficient . return null
            }
            catch (System.Exception e)
            {
                TORDARIX_Utility.Log(e.Message + Environment.NewLine + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Launches Inventor from the executable path in the current user's registry and waits
        /// until it is connected and Ready, then reloads the translator add-ins and clears
        /// _overrideShutdownCommand. With restart, the current instance is quit and given up to 60
        /// s to exit plus 10 s, and remaining Inventor processes are killed. Errors are logged and
        /// return null.
        /// </summary>
        private Inventor.Application startInventor(bool restart)
        {
            try
            {
                TORDARIX_Utility.Log("starting Inventor; restart:" + restart);
                string inventorPath = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Autodesk\\Inventor\\Current Version", "Executable", "leer").ToString();
                Process inventorProcess = null;
                TORDARIX_Utility.Log("inventorPath: " + inventorPath);
                if (restart)
                {
                    try
                    {
                        TORDARIX_Utility.Log("shut down current Inventor instance:");
                        TORDARIX_Utility.Log("inventorProcess = Process.GetProcessesByName('Inventor')[0];");
                        inventorProcess = Process.GetProcessesByName("Inventor")[0];
                        TORDARIX_Utility.Log("_inventorApplication.Quit()");
                        _inventorApplication.Quit();
                        TORDARIX_Utility.Log("inventorProcess.WaitForExit(60000)");
                        inventorProcess.WaitForExit(60000);
                        TORDARIX_Utility.Log("Thread.Sleep(10000)");
                        Thread.Sleep(10000);
                        TORDARIX_Utility.Log("foreach (Process pr in Process.GetProcessesByName('Inventor'))");
                        foreach (Process pr in Process.GetProcessesByName("Inventor"))
                        {
                            try
                            {
                                TORDARIX_Utility.Log("pr.Kill()");
                                pr.Kill();
                            }
                            catch (System.Exception ex)
                            {
                                TORDARIX_Utility.Log("Process.Kill Failed: " + ex.Message + Environment.NewLine + ex.StackTrace);
                            }
                        }
                        _inventorApplication = null;
                        inventorProcess = null;
                    }
                    catch (System.Exception e)
                    {
                        TORDARIX_Utility.Log("can't shut down inventor! " + e.Message + Environment.NewLine + e.StackTrace);
                    }
                }
                TORDARIX_Utility.Log("starting new Inventor instance...");
                inventorProcess = new Process();
                inventorProcess.StartInfo.FileName = inventorPath;
                inventorProcess.Start();
                inventorProcess.WaitForInputIdle();
                TORDARIX_Utility.Log("waiting for Inventor...");
                _inventorApplication = null;
                // Polls once per second, first until a connection succeeds and then until Inventor
                // reports Ready.
                while (_inventorApplication == null)
                {
                    _inventorApplication = _FX64InventorClass.ConnectToInventor();
                    Thread.Sleep(1000);
                }
                while (!_inventorApplication.Ready)
                {
                    Thread.Sleep(1000);
                }
                TORDARIX_Utility.Log("Inventor sent ready signal, continue job execution");
                _overrideShutdownCommand = false;
                getTranslatorAddin();
                return _inventorApplication;
            }
            catch (System.Exception e)
            {
                TORDARIX_Utility.Log("frmMain restartInventor: " + e.Message + Environment.NewLine + e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Deserializes XMLPath as NewType. Any error returns false with NewObject set to null, and
        /// the reader is closed in every case.
        /// </summary>
        internal static bool GetObjectFromXML(string XMLPath, out object NewObject, Type NewType)
        {
            StreamReader sReader = null;
            try
            {
                sReader = new StreamReader(XMLPath);
                XmlSerializer oXMLSer = new XmlSerializer(NewType);
                NewObject = oXMLSer.Deserialize(sReader);
                return true;
            }
            catch
            {
                NewObject = null;
                return false;
            }
            finally
            {
                if (sReader != null) sReader.Close();
            }
        }

        /// <summary>
        /// Serializes with XmlSerializer into a UTF-16 file, replacing any existing file; returns
        /// false on error. Closing the writer also closes the underlying stream.
        /// </summary>
        internal static bool SetObjectToXML(string NewFileName, object NewObject)
        {
            StreamWriter sWriter = null;
            try
            {
                XmlSerializer oXMLSer = new XmlSerializer(NewObject.GetType());
                FileStream fStream = new FileStream(NewFileName, FileMode.Create);
                sWriter = new StreamWriter(fStream, Encoding.Unicode);
                oXMLSer.Serialize(sWriter, NewObject);

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (sWriter != null) sWriter.Close();
            }
        }

        /// <summary>
        /// Runs on the UI thread, because the watcher is synchronized to the form, for each new
        /// *.xml in IncomingJobs. The 500 ms pause gives the writer time to finish. Shutdown.xml
        /// closes the server unless the override flag is set, and ForceShutdown.xml closes it
        /// regardless. The names are compared case-sensitively; any other file is read as a job.
        /// </summary>
        private void fswIncomingWatcher_Created(object sender, FileSystemEventArgs e)
        {
            Thread.Sleep(500);
            try
            {
                string CreatedFileName = e.FullPath;
                if (System.IO.Path.GetFileName(e.FullPath).Equals("Shutdown.xml"))
                {
                    try
                    {
                        File.Delete(e.FullPath);
                    }
                    finally
                    {
                        // finally makes the close happen even when deleting the request file
                        // fails.
                        if (!(this._overrideShutdownCommand)) this.cmdClose_Click(null, null);
                    }
                }
                else if (System.IO.Path.GetFileName(e.FullPath).Equals("ForceShutdown.xml"))
                {
                    try
                    {
                        File.Delete(e.FullPath);
                    }
                    finally
                    {
                        this.cmdClose_Click(null, null);
                    }

                }
                else //job file to add into joblist
                {
                    readXMLFile(CreatedFileName);
                }
            }
            catch (System.Exception ex)
            {
                TORDARIX_Utility.Log("Incoming XML Job files Watcher: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }

        }

        /// <summary>
        /// Queues a job read from an XML file with status Waiting. Files that do not deserialize
        /// give null and are ignored. Jobs whose name cannot serve as a file name are dropped,
        /// since JobName later forms folder and file paths.
        /// </summary>
        private void readXMLFile(string argFileName)
        {
            if (File.Exists(argFileName))
            {
                object ResultType;
                GetObjectFromXML(argFileName, out ResultType, typeof(Job));
                this._incomingJob = (Job)ResultType;
                if (this._incomingJob != null && !IsPlainJobName(this._incomingJob.JobName))
                {
                    TORDARIX_Utility.Log("Job file " + argFileName + " ignored: job name is not a valid file name");
                    this._incomingJob = null;
                }
                if (this._incomingJob != null)
                {
                    this._incomingJob.JobStatus = Job.EnumJobStatus.Waiting;
                    JobThread tmpJobThread = new JobThread(this._incomingJob);
                    this._server.JobList.Add(tmpJobThread);
                }
            }
        }

        /// <summary>
        /// Accepts a name that is non-empty, contains no invalid file-name characters and is not
        /// made only of dots and spaces. Example: "Job1" passes, "a/b" fails, and ".." fails
        /// because trimming leaves nothing.
        /// </summary>
        private static bool IsPlainJobName(string jobName)
        {
            if (string.IsNullOrEmpty(jobName)) return false;
            if (jobName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return false;
            return jobName.TrimEnd('.', ' ').Length > 0;
        }

        /// <summary>
        /// Shows whether the build is a trial or a full version, in German or English depending on
        /// the configured language.
        /// </summary>
        private void lblServertype_Click(object sender, EventArgs e)
        {
            string dem = "Demoversion";
            string vol = "Vollversion";
            if (TORDARIX_Utility.Language != "Deutsch")
            {
                dem = "Trial version";
                vol = "Full version";
            }
            MessageBox.Show(TORDARIX_Utility.bIsTrial ? dem : vol, "LorleZa Version", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// When MessageFile.txt is deleted and is still absent 200 ms later, the server answers
        /// with a HeartbeatResponse notification. If a new file has appeared by then, nothing is
        /// sent.
        /// </summary>
        private void MessageFileWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Deleted)
            {
                if (!File.Exists(this._server.ServerStatusMessages + "MessageFile.txt"))
                {
                    Thread.Sleep(200);
                    if (!File.Exists(this._server.ServerStatusMessages + "MessageFile.txt"))
                    {
                        this._server.SendNotification(FX64Server.ClientMessageType.HeartbeatResponse);
                    }
                }
            }
        }

        /// <summary>
        /// With server control, files already in IncomingJobs are queued; readXMLFile ignores files
        /// that are not jobs. The heartbeat timer starts with an immediate beat, and the control
        /// executable next to this program is started if no process with its name is running.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            Invalidate();
            if (bUseServerControl)
            {
                string[] alreadyDownloadedFiles = Directory.GetFiles(_incomingPath);
                foreach (string file in alreadyDownloadedFiles)
                {
                    readXMLFile(file);
                }
                tmrHeartbeat.Start();
                Heartbeat();
                try
                {
                    TORDARIX_Utility.Log("get PeldaRixJobServerControl process");
                    Process processenSC = Process.GetProcesses().FirstOrDefault(p => p.ProcessName == "PeldaRixJobServerControl");
                    if (processenSC == null)
                    {
                        TORDARIX_Utility.Log("PeldaRixJobServerControl process not found - start PeldaRixJobServerControl.exe");
                        Process.Start(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "PeldaRixJobServerControl.exe"));
                    }
                }
                catch (System.Exception ex)
                {
                    TORDARIX_Utility.Log(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Rewrites alive.txt with the current DateTime ticks; tmrHeartbeat calls it every 2000 ms.
        /// Errors are logged with the current date and time.
        /// </summary>
        internal void Heartbeat()
        {
            try
            {
                string file = this._server.ServerStatusMessages + "alive.txt";
                File.Delete(file);
                File.AppendAllText(file, DateTime.Now.Ticks.ToString());
            }
            catch
            {
                TORDARIX_Utility.Log("Failed to re-write Heartbeat file - " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
            }
        }

        private void tmrHeartbeat_Tick(object sender, EventArgs e)
        {
            Heartbeat();
        }

        /// <summary>
        /// Disposes the designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. tclRefreshTimer runs every 2000 ms from start; tmrHeartbeat also uses
        /// 2000 ms but is started in frmMain_Load. Both file watchers raise their events on the
        /// form's thread: fswIncomingWatcher for created *.xml names and MessageFileWatcher for
        /// deletions of MessageFile.txt.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.lvwJobList = new System.Windows.Forms.ListView();
            this.columnHeaderJobName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderJobStatus = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderExecuteImmediately = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderExecutingTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderProgress = new System.Windows.Forms.ColumnHeader();
            this.tclRefreshTimer = new System.Windows.Forms.Timer(this.components);
            this.cmdClose = new System.Windows.Forms.Button();
            this.ssStatusDisplay = new System.Windows.Forms.StatusStrip();
            this.ctxServerContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.jobsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tspJobs = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblDemoLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.nicServerTrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.ctxTrayContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.fswIncomingWatcher = new System.IO.FileSystemWatcher();
            this.ofdXMLSearcher = new System.Windows.Forms.OpenFileDialog();
            this.imlNetworkIcons = new System.Windows.Forms.ImageList(this.components);
            this.cmdMinimize = new System.Windows.Forms.Button();
            this.MessageFileWatcher = new System.IO.FileSystemWatcher();
            this.tmrHeartbeat = new System.Windows.Forms.Timer(this.components);
            this.ssStatusDisplay.SuspendLayout();
            this.ctxServerContextMenu.SuspendLayout();
            this.ctxTrayContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fswIncomingWatcher)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MessageFileWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // lvwJobList
            // 
            this.lvwJobList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwJobList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderJobName,
            this.columnHeaderJobStatus,
            this.columnHeaderExecuteImmediately,
            this.columnHeaderExecutingTime,
            this.columnHeaderProgress});
            this.lvwJobList.Location = new System.Drawing.Point(10, 10);
            this.lvwJobList.Margin = new System.Windows.Forms.Padding(2);
            this.lvwJobList.Name = "lvwJobList";
            this.lvwJobList.Size = new System.Drawing.Size(547, 252);
            this.lvwJobList.TabIndex = 4;
            this.lvwJobList.UseCompatibleStateImageBehavior = false;
            this.lvwJobList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderJobName
            // 
            this.columnHeaderJobName.Text = "Job Name";
            this.columnHeaderJobName.Width = 220;
            // 
            // columnHeaderJobStatus
            // 
            this.columnHeaderJobStatus.Text = "Job Status";
            this.columnHeaderJobStatus.Width = 125;
            // 
            // columnHeaderExecuteImmediately
            // 
            this.columnHeaderExecuteImmediately.Text = "Sofort ausführen";
            this.columnHeaderExecuteImmediately.Width = 0;
            // 
            // columnHeaderExecutingTime
            // 
            this.columnHeaderExecutingTime.Text = "Ausführungszeit";
            this.columnHeaderExecutingTime.Width = 175;
            // 
            // columnHeaderProgress
            // 
            this.columnHeaderProgress.Text = "Fortschritt";
            this.columnHeaderProgress.Width = 125;
            // 
            // tclRefreshTimer
            // 
            this.tclRefreshTimer.Enabled = true;
            this.tclRefreshTimer.Interval = 2000;
            this.tclRefreshTimer.Tick += new System.EventHandler(this.tclRefreshTimer_Tick);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdClose.Location = new System.Drawing.Point(396, 274);
            this.cmdClose.Margin = new System.Windows.Forms.Padding(2);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(160, 26);
            this.cmdClose.TabIndex = 9;
            this.cmdClose.Text = "Beenden";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // ssStatusDisplay
            // 
            this.ssStatusDisplay.ContextMenuStrip = this.ctxServerContextMenu;
            this.ssStatusDisplay.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ssStatusDisplay.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspJobs,
            this.lblDemoLabel});
            this.ssStatusDisplay.Location = new System.Drawing.Point(0, 304);
            this.ssStatusDisplay.Name = "ssStatusDisplay";
            this.ssStatusDisplay.Padding = new System.Windows.Forms.Padding(1, 0, 11, 0);
            this.ssStatusDisplay.Size = new System.Drawing.Size(566, 24);
            this.ssStatusDisplay.SizingGrip = false;
            this.ssStatusDisplay.TabIndex = 10;
            this.ssStatusDisplay.Text = "Status Display";
            // 
            // ctxServerContextMenu
            // 
            this.ctxServerContextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxServerContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jobsToolStripMenuItem});
            this.ctxServerContextMenu.Name = "contextMenuStrip1";
            this.ctxServerContextMenu.Size = new System.Drawing.Size(182, 26);
            // 
            // jobsToolStripMenuItem
            // 
            this.jobsToolStripMenuItem.Name = "jobsToolStripMenuItem";
            this.jobsToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.jobsToolStripMenuItem.Text = "Select Jobs directory";
            this.jobsToolStripMenuItem.Visible = false;
            // 
            // tspJobs
            // 
            this.tspJobs.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tspJobs.Name = "tspJobs";
            this.tspJobs.Size = new System.Drawing.Size(469, 19);
            this.tspJobs.Spring = true;
            this.tspJobs.Text = "Jobs:";
            this.tspJobs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDemoLabel
            // 
            this.lblDemoLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDemoLabel.ForeColor = System.Drawing.Color.Red;
            this.lblDemoLabel.Name = "lblDemoLabel";
            this.lblDemoLabel.Size = new System.Drawing.Size(85, 19);
            this.lblDemoLabel.Text = "Demo Version";
            // 
            // nicServerTrayIcon
            // 
            this.nicServerTrayIcon.ContextMenuStrip = this.ctxTrayContextMenu;
            this.nicServerTrayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("nicServerTrayIcon.Icon")));
            this.nicServerTrayIcon.Text = "TORDARIX Plot - Job Server";
            this.nicServerTrayIcon.Visible = true;
            this.nicServerTrayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.nicServerTrayIcon_MouseDoubleClick);
            // 
            // ctxTrayContextMenu
            // 
            this.ctxTrayContextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxTrayContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuClose});
            this.ctxTrayContextMenu.Name = "ctxTrayContextMenu";
            this.ctxTrayContextMenu.Size = new System.Drawing.Size(126, 26);
            // 
            // mnuClose
            // 
            this.mnuClose.Name = "mnuClose";
            this.mnuClose.Size = new System.Drawing.Size(125, 22);
            this.mnuClose.Text = "Schließen";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // fswIncomingWatcher
            // 
            this.fswIncomingWatcher.EnableRaisingEvents = true;
            this.fswIncomingWatcher.Filter = "*.xml";
            this.fswIncomingWatcher.NotifyFilter = System.IO.NotifyFilters.FileName;
            this.fswIncomingWatcher.SynchronizingObject = this;
            this.fswIncomingWatcher.Created += new System.IO.FileSystemEventHandler(this.fswIncomingWatcher_Created);
            // 
            // ofdXMLSearcher
            // 
            this.ofdXMLSearcher.FileName = "openFileDialog1";
            this.ofdXMLSearcher.Filter = "XML Dateien|*.xml";
            // 
            // imlNetworkIcons
            // 
            this.imlNetworkIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlNetworkIcons.ImageStream")));
            this.imlNetworkIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imlNetworkIcons.Images.SetKeyName(0, "Local.gif");
            this.imlNetworkIcons.Images.SetKeyName(1, "Network.gif");
            // 
            // cmdMinimize
            // 
            this.cmdMinimize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdMinimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdMinimize.Location = new System.Drawing.Point(231, 274);
            this.cmdMinimize.Margin = new System.Windows.Forms.Padding(2);
            this.cmdMinimize.Name = "cmdMinimize";
            this.cmdMinimize.Size = new System.Drawing.Size(160, 26);
            this.cmdMinimize.TabIndex = 11;
            this.cmdMinimize.Text = "Fenster minimieren";
            this.cmdMinimize.UseVisualStyleBackColor = true;
            this.cmdMinimize.Click += new System.EventHandler(this.cmdMinimize_Click);
            // 
            // MessageFileWatcher
            // 
            this.MessageFileWatcher.EnableRaisingEvents = true;
            this.MessageFileWatcher.Filter = "MessageFile.txt";
            this.MessageFileWatcher.NotifyFilter = System.IO.NotifyFilters.FileName;
            this.MessageFileWatcher.SynchronizingObject = this;
            this.MessageFileWatcher.Deleted += new System.IO.FileSystemEventHandler(this.MessageFileWatcher_Deleted);
            // 
            // tmrHeartbeat
            // 
            this.tmrHeartbeat.Interval = 2000;
            this.tmrHeartbeat.Tick += new System.EventHandler(this.tmrHeartbeat_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(566, 328);
            this.Controls.Add(this.cmdMinimize);
            this.Controls.Add(this.lvwJobList);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.ssStatusDisplay);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "TORDARIX Plot - Job Server";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.ssStatusDisplay.ResumeLayout(false);
            this.ssStatusDisplay.PerformLayout();
            this.ctxServerContextMenu.ResumeLayout(false);
            this.ctxTrayContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fswIncomingWatcher)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MessageFileWatcher)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
