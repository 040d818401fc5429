/*
 * Runs a Windows Forms job server: Program.Main goes on only when no other instance is found,
 * loads or creates a licence file, sets the trial flag and starts frmMain. FX64Server publishes
 * the server's state by rewriting MessageFile.txt in a Status folder derived from the jobs folder,
 * listing each queued job's name, status and progress, and on stop aborts its main thread and
 * flags every job thread to end. JobThread either wraps a queued job or, given a TcpClient, reads
 * one SOAP-serialized job on its own thread, with types limited by JobSerializationBinder, and
 * saves it as XML in the incoming folder. TestRightsClass answers a client's check that a folder
 * is writable, and VaultDownload holds one Vault connection that its download, upload and check-in
 * methods share after Login.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;
using System.Runtime.Serialization.Formatters.Soap;
using System.Threading;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;

using Autodesk.Connectivity.WebServicesTools;

using ElnoNo;
using RalmeNo;
using Autodesk.DataManagement.Client.Framework.Vault;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace LorleZa
{
    /// <summary>
    /// Looks up localized text in the executing assembly's embedded resources and falls back to the
    /// key itself.
    /// </summary>
    class Localization
    {
        #region Variablen
        /// <summary>
        /// Created on the first read of ResMgr; the setter can replace it.
        /// </summary>
        System.Resources.ResourceManager _resMgr = null;
        #endregion

        #region Konstruktor
        internal Localization()
        {
        }
        #endregion

        #region RessourceManager
        internal System.Resources.ResourceManager ResMgr
        {
            get
            {
                if (_resMgr == null)
                {
                    // The base name is the executable's file name without extension, so for
                    // LorleZa.exe the resources are looked up under "LorleZa" in the same
                    // assembly.
                    _resMgr = new System.Resources.ResourceManager(System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().Location), System.Reflection.Assembly.GetExecutingAssembly());
                }
                return _resMgr;
            }
            set
            {
                _resMgr = value;
            }
        }
        #endregion

        #region Methoden
        /// <summary>
        /// Returns the resource text for Name, or Name itself when the lookup throws, for example
        /// when no resource set with that base name exists; for a key that is simply absent,
        /// ResourceManager returns null instead of Name.
        /// </summary>
        internal string GetString(string Name)
        {
            try
            {
                if (ResMgr != null)
                {
                    return ResMgr.GetString(Name);
                }
                else
                {
                    return Name;
                }
            }
            catch
            {
                return Name;
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds the job server's state: the job list, the jobs and incoming folders, and the status
    /// file that tells clients whether this host is online.
    /// </summary>
    class FX64Server
    {
        #region Variablen
        const int ServerCastDelay = 2000; //ms
        bool _stopServer = false;
        bool _serverIsRunning = false;
        JobThread tNewJob;
        /// <summary>
        /// Holds JobThread items; GetJobsString reads each one's Job, and StopServer sets the stop
        /// flag on each one.
        /// </summary>
        ArrayList _jobList = new ArrayList();
        string _incomingJobsDirectory = "";
        string _serverJobs = string.Empty;
        string _serverStatusMessages = string.Empty;
        List<IPEndPoint> _connectedClients = new List<IPEndPoint>();
        IPEndPoint ep;
        /// <summary>
        /// UDP socket with the broadcast option enabled, set up in the constructor.
        /// </summary>
        Socket s;

        RalmeNo.FX64Path _path = new RalmeNo.FX64Path();
        Localization _myLanguage;
        Microsoft.Win32.RegistryKey MyKey = Microsoft.Win32.Registry.LocalMachine;

        #endregion

        #region Konstruktor
        /// <summary>
        /// The order matters: the status folder is derived and created first, then the socket, and
        /// only then does Start write the first Online status. If the folder cannot be created, the
        /// failure is only logged and the later status writes fail quietly.
        /// </summary>
        internal FX64Server(string argServerJobs, string argIncomingJobs)
        {
            _serverJobs = argServerJobs;
            // Replace changes every "Jobs" in the path, e.g. "D:\Plot\Jobs\" becomes
            // "D:\Plot\Status\". The result is later joined to "MessageFile.txt" by plain
            // concatenation, so it must end with a separator.
            _serverStatusMessages = _serverJobs.Replace("Jobs", "Status");
            if (!System.IO.Directory.Exists(_serverStatusMessages)) //create Status folder if not exist
            {
                FX64_Utility.Log("no Status Folder found, try to create Folder");
                try
                {
                    System.IO.Directory.CreateDirectory(_serverStatusMessages);
                    FX64_Utility.Log("new Status Folder created");
                }
                catch (Exception ex)
                {
                    FX64_Utility.Log("unable to Create Status Folder " + ex.Message);
                }
            }
            _myLanguage = new Localization();

            _connectedClients = new List<IPEndPoint>();
            s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
            _incomingJobsDirectory = argIncomingJobs;
            Start();
        }
        #endregion

        #region void Start
        /// <summary>
        /// Clears the stop flag, marks the server as running and publishes the Online status; it
        /// does not start any thread itself.
        /// </summary>
        internal void Start()
        {
            _stopServer = false;
            _serverIsRunning = true;

            SendNotification(ClientMessageType.Broadcast);
        }
        #endregion

        /// <summary>
        /// Only ShutdownNotification changes what is written; while the server is running, every
        /// other value gives the same Online line.
        /// </summary>
        internal enum ClientMessageType
        {
            JobUpdateMessage = 0,
            ShutdownNotification = 1,
            HeartbeatResponse = 2,
            Broadcast = 3
        }

        /// <summary>
        /// Logs the message type and rewrites the status file; no network message is sent here.
        /// </summary>
        internal void SendNotification(ClientMessageType messageType)
        {
            FX64_Utility.Log("SendNotification " + messageType.ToString());

            //write info in Status File
            WriteStatusMessage(messageType);
        }
        private void WriteStatusMessage(ClientMessageType messageType)
        {
            // Any failure, such as a missing folder or a locked file, is swallowed. The status
            // file may then be left unchanged, or be missing if the delete succeeded and the
            // append did not.
            try
            {
                string filename;
                // write Status File
                if (_serverIsRunning && messageType != ClientMessageType.ShutdownNotification)
                {
                    filename = _serverStatusMessages + "MessageFile.txt";
                    // Deleting and then appending leaves only the latest status in the file;
                    // File.Delete does not throw when the file is absent.
                    System.IO.File.Delete(filename);
                    System.IO.File.AppendAllText(filename, Dns.GetHostName() + ";" + "Online" + "%" + GetJobsString() + "|" + _path.GetUNCPath(_serverJobs));
                    Console.WriteLine("writestatus: " + Dns.GetHostName() + ";" + "Online" + "%" + GetJobsString() + "|" + _path.GetUNCPath(_serverJobs));
                }
                else
                {
                    filename = _serverStatusMessages + "MessageFile.txt";
                    System.IO.File.Delete(filename);
                    System.IO.File.AppendAllText(filename, Dns.GetHostName() + ";" + "Down" + "|" + _path.GetUNCPath(_serverJobs));
                    Console.WriteLine("writestatus: " + Dns.GetHostName() + ";" + "Down" + "|" + _path.GetUNCPath(_serverJobs));
                }
            }
            catch (Exception)
            {
                //do nothing
            }
        }
        /// <summary>
        /// Builds the jobs part of the status line, writing each job as
        /// name#status#immediately#date - time#progress followed by "*", so two jobs give
        /// "A#...*B#...*". Threads whose Job is null, such as those created from a TcpClient, are
        /// skipped, and an empty list gives "".
        /// </summary>
        private string GetJobsString()
        {
            try
            {
                string outReturn = "";
                foreach (JobThread job in _jobList)
                {
                    if (job.Job != null)
                    {
                        outReturn += job.Job.JobName + "#";
                        outReturn += job.Job.JobStatus.ToString() + "#";
                        outReturn += job.Job.Immediately.ToString() + "#";
                        // The timestamp is the time of writing, not a time stored in the job.
                        outReturn += System.DateTime.Now.ToShortDateString() + " - " + System.DateTime.Now.ToLongTimeString() + "#";
                        outReturn += job.Job.GetJobProgress();
                        outReturn += "*";
                    }
                }
                return outReturn;
            }
            catch
            {
                // Any exception while building throws away the whole list, so the status line is
                // still written, just without jobs.
                return "";
            }
        }

        #region Properties

        internal string IncomingJobsDirectory
        {
            get { return _incomingJobsDirectory; }
            set { _incomingJobsDirectory = value; }
        }
        internal string ServerJobs
        {
            get { return _serverJobs; }
            set { _serverJobs = value; }
        }
        internal string ServerStatusMessages
        {
            get { return _serverStatusMessages; }
            set { _serverStatusMessages = value; }
        }
        internal JobThread NewJob
        {
            get { return tNewJob; }
            set { tNewJob = value; }
        }
        internal ArrayList JobList
        {
            get { return _jobList; }
            set { _jobList = value; }
        }

        /// <summary>
        /// Set by the caller; StopServer aborts this thread.
        /// </summary>
        public System.Threading.Thread tServerMainThread { get; set; }

        internal bool ServerIsRunning
        {
            get { return _serverIsRunning; }
            set { _serverIsRunning = value; }
        }
        internal bool StopServer
        {
            get { return _stopServer; }
            // Setting true acts only when tServerMainThread is set and alive: it aborts that
            // thread, marks the server as not running, writes the Down status and flags every
            // JobThread to leave its wait loop. Setting false only stores the flag.
            set
            {
                _stopServer = value;
                if (tServerMainThread != null)
                {
                    if (_stopServer == true)
                    {
                        if (tServerMainThread.IsAlive)
                        {
                            tServerMainThread.Abort();
                            _serverIsRunning = false;
                            SendNotification(ClientMessageType.ShutdownNotification);
                            foreach (JobThread job in _jobList)
                            {
                                job._stopServerThread = true;
                            }
                        }
                    }
                }
            }
        }
        internal RalmeNo.FX64Path Path
        {
            get { return _path; }
            set { _path = value; }
        }
        #endregion
    }

    /// <summary>
    /// Wraps one job: either a job that is already queued (Job set, status Waiting) or a network
    /// connection whose received job is saved to the incoming folder.
    /// </summary>
    class JobThread
    {

        #region Events
        internal event JobThreadStoppedEventHandler JobThreadStopped;
        #endregion
        #region Variablen
        /// <summary>
        /// Set from outside by StopServer and polled by NewJobThread every 200 ms.
        /// </summary>
        internal bool _stopServerThread = false;
        internal bool _serverThreadRunning = false;
        TcpClient _tcpConnection = null;
        RalmeNo.Job _Job = null;
        object _newObject = null;
        string _incomingFolder = "";
        #endregion
        #region Konstruktor
        /// <summary>
        /// Starts NewJobThread at once on a new thread; Job stays null for this form.
        /// </summary>
        internal JobThread(TcpClient argClient, string argIncomingJobsDirectory)
        {
            _tcpConnection = argClient;
            _incomingFolder = argIncomingJobsDirectory;
            System.Threading.Thread tJobThread = new System.Threading.Thread(NewJobThread);
            tJobThread.Start();
        }
        internal JobThread(RalmeNo.Job argJob)
        {
            _Job = argJob;
            // Every job wrapped this way starts as Waiting, whatever status it had before.
            _Job.JobStatus = RalmeNo.Job.EnumJobStatus.Waiting;
        }
        #endregion

        #region Methoden
        /// <summary>
        /// Reads one object from the TCP stream with a SOAP formatter and saves it as XML. It then
        /// keeps the connection open until _stopServerThread is set, closes it and raises
        /// JobThreadStopped. Any exception ends the thread without a trace.
        /// </summary>
        internal void NewJobThread()
        {
            try
            {
                _serverThreadRunning = true;
                NetworkStream myStream = _tcpConnection.GetStream();
                SoapFormatter myFormatter = new SoapFormatter();
                // The binder rejects any type outside its allowed set with a
                // SerializationException, which ends the thread before anything is saved.
                myFormatter.Binder = new JobSerializationBinder();
                _newObject = myFormatter.Deserialize(myStream);
                RalmeNo.Job tmpJob = null;
                string JobName = "";
                string XMLFileName = "";
                // If the object is not a Job, the cast throws. The finally block still runs, but
                // the exception then goes to the outer catch, so SetObjectToXML is never reached
                // and nothing is written.
                try
                {
                    tmpJob = (RalmeNo.Job)_newObject;
                    JobName = tmpJob.JobName;
                }
                finally
                {
                    // For an incoming folder "C:\In" and job "Plan1", the file is
                    // "C:\In\Plan1.xml".
                    XMLFileName = System.IO.Path.Combine(_incomingFolder, JobName) + ".xml";
                }

                frmMain.SetObjectToXML(XMLFileName, _newObject);

                // The connection stays open while this loop waits.
                while (!_stopServerThread)
                {
                    System.Threading.Thread.Sleep(200);
                }

                _tcpConnection.Close();
                _serverThreadRunning = false;
                JobThreadStopped(this, new JobThreadStoppedEventArgs(this));
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Properties
        internal RalmeNo.Job Job
        {
            get { return _Job; }
            set { _Job = value; }
        }
        #endregion
        #region Methoden

        void OnJobThreadStopped(JobThread argJobThread)
        {
            if (argJobThread != null)
                JobThreadStopped(this, new JobThreadStoppedEventArgs(this));
        }
        #endregion

    }

    /// <summary>
    /// Limits which types the SOAP formatter in NewJobThread may create.
    /// </summary>
    class JobSerializationBinder : System.Runtime.Serialization.SerializationBinder
    {
        // a job message holds the job's own types, the watermark's position and plain framework types
        public override Type BindToType(string assemblyName, string typeName)
        {
            // An assembly or type name that cannot be resolved gives null and is rejected like a
            // disallowed type.
            Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            if (type == null || !IsAllowedType(type))
                throw new System.Runtime.Serialization.SerializationException("Type not allowed: " + typeName);
            return type;
        }

        /// <summary>
        /// The checks run in order: arrays are judged by their element type, delegates are refused,
        /// and every generic argument must pass. Types from the job's assembly and
        /// System.Drawing.Point are then accepted. Any other type must come from the core library,
        /// must not implement IObjectReference, and must be primitive, an enum, or in System or a
        /// System.Collections namespace. For example, List&lt;int&gt; passes through int and
        /// "System.Collections.Generic", and string[] passes through string.
        /// </summary>
        private static bool IsAllowedType(Type type)
        {
            if (type.IsArray)
                return IsAllowedType(type.GetElementType());
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            if (type.IsGenericType)
                foreach (Type arg in type.GetGenericArguments())
                    if (!IsAllowedType(arg))
                        return false;
            if (type.Assembly == typeof(RalmeNo.Job).Assembly || type == typeof(System.Drawing.Point))
                return true;
            if (type.Assembly != typeof(object).Assembly || typeof(System.Runtime.Serialization.IObjectReference).IsAssignableFrom(type))
                return false;
            // Namespace is null for a type in the global namespace; the empty string then fails
            // both namespace tests.
            string ns = type.Namespace ?? string.Empty;
            return type.IsPrimitive || type.IsEnum || ns == "System" || ns.StartsWith("System.Collections");
        }
    }

    /// <summary>
    /// Answers a client that asks whether this machine can write to a folder.
    /// </summary>
    class TestRightsClass
    {
        TcpClient _tcpClient = null;

        internal TestRightsClass(TcpClient argClient)
        {
            _tcpClient = argClient;
        }

        /// <summary>
        /// Takes the bytes from a single Read of up to 1024 as an ASCII folder path, creates the
        /// folder (no error if it exists), creates and deletes TestRightsFile.txt in it, and writes
        /// "OK" back. A failure in any of those steps writes "Failed" instead. The read happens
        /// before the try, so a failed read throws to the caller instead of answering. The
        /// connection is not closed here.
        /// </summary>
        internal void TestRightsThread()
        {
            byte[] bytes = new byte[1024];
            string Folderpath = string.Empty;
            NetworkStream clientStream = _tcpClient.GetStream();
            int i = clientStream.Read(bytes, 0, bytes.Length);
            Folderpath = System.Text.Encoding.ASCII.GetString(bytes, 0, i);
            try
            {
                System.IO.Directory.CreateDirectory(Folderpath);
                System.IO.FileStream fs = System.IO.File.Create(Folderpath + "\\TestRightsFile.txt");
                fs.Close();
                if (System.IO.File.Exists(Folderpath + "\\TestRightsFile.txt")) System.IO.File.Delete(Folderpath + "\\TestRightsFile.txt");
                bytes = new byte[2];
                // GetEncoding(0) is the system's default ANSI code page, in which "OK" and
                // "Failed" take 2 and 6 bytes, matching the counts written.
                bytes = System.Text.Encoding.GetEncoding(0).GetBytes("OK");
                clientStream.Write(bytes, 0, 2);
            }
            catch
            {
                bytes = new byte[6];
                bytes = System.Text.Encoding.GetEncoding(0).GetBytes("Failed");
                clientStream.Write(bytes, 0, 6);
            }
        }
    }

    /// <summary>
    /// Carries the JobThread that raised JobThreadStopped.
    /// </summary>
    class JobThreadStoppedEventArgs : EventArgs
    {
        private readonly JobThread _jobThread;

        internal JobThreadStoppedEventArgs(JobThread argJobThread)
        {
            _jobThread = argJobThread;
        }

        internal JobThread JobThread
        {
            get { return _jobThread; }
        }
    }

    static class Program
    {
        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Localization myLng = new Localization();
            // SetProcessDPIAware exists only from NT 6.0 on, hence the version check.
            if (System.Environment.OSVersion.Platform == PlatformID.Win32NT && System.Environment.OSVersion.Version.Major >= 6) SetProcessDPIAware();

            IntPtr hWnd;
            // On Windows NT, a window titled with the localized "ServerCaption" means another
            // instance is running. On other platforms, the number of processes that loaded
            // LorleZa.exe, minus one for this process, is cast to the handle, and a process whose
            // modules cannot be read counts as not matching. Either way, startup continues only on
            // zero.
            hWnd = System.Environment.OSVersion.Platform == PlatformID.Win32NT ? (IntPtr)LorleZa.Program.FindWindow(null, myLng.GetString("ServerCaption")) : (IntPtr)(System.Diagnostics.Process.GetProcesses().Count(p => { try { return p.Modules.Cast<System.Diagnostics.ProcessModule>().Any(m => m.ModuleName == "LorleZa.exe"); } catch { return false; } }) - 1);
            if (hWnd == IntPtr.Zero)
            {
                FX64_Utility.NextLog();
                GalraNo.GalraNo currentlic;
                try
                {
                    // If loading fails, a new licence is built and saved to the same path before
                    // it is validated.
                    currentlic = GalraNo.GalraNo.LoadFromFile(FX64_Utility.LicencePath);
                }
                catch (Exception ex)
                {
                    FX64_Utility.Log("failed to load licence file - create new licence file. Exception: " + ex.Message + ex.StackTrace);
                    currentlic = new GalraNo.GalraNo(2, 11, FX64_Utility.Language);
                    GalraNo.GalraNo.SaveLicenceToFile(currentlic, FX64_Utility.LicencePath);
                }
                try { FX64_Utility.Log("Plot Dll Build: " + PeldaRixVersion.PlotVersionLong); }
                catch { FX64_Utility.Log("Plot Dll Build not found"); }

                try
                {
                    string errorText;
                    // Trial mode is set whenever full validation fails; errorText is not used.
                    FX64_Utility.bIsTrial = !currentlic.ValidateFullLicence(2, 11, out errorText);
                    // Any exception escaping the form's message loop is logged, and then Main
                    // ends.
                    Application.Run(new frmMain());
                }
                catch (Exception ex)
                {
                    FX64_Utility.Log(ex.Message);
                }
            }
        }

        [DllImport("user32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);
    }

    /// <summary>
    /// Keeps one Vault connection in m_conn: Login sets it, Logout clears it, and the file methods
    /// use it, so Login must succeed before they are called.
    /// </summary>
    class VaultDownload
    {
        #region Properties

        /// <summary>
        /// -1 means that no connection is held.
        /// </summary>
        internal long UserID
        {
            get
            {
                if (m_conn != null)
                    return m_conn.UserID;
                else
                    return -1;
            }
        }

        #endregion

        #region Methoden
        /// <summary>
        /// Logs in either with Windows authentication or with the stored user name and password
        /// passed through RallaRo.DecryptMessage, and bReadOnly adds the ReadOnly flag. On failure,
        /// the thrown message collects "Login Failed!", each server error message and the library's
        /// exception text. On success, the connection is kept and its WebServiceManager is
        /// returned.
        /// </summary>
        internal WebServiceManager Login(RalmeNo.FX64VaultAccess credentials, bool bReadOnly)
        {
            try
            {
                LogInResult LIResult;
                if (credentials.WindowsAuthentication == true)
                {
                    if (bReadOnly == false)
                    {
                        LIResult = Autodesk.DataManagement.Client.Framework.Vault.Library.ConnectionManager.LogIn(credentials.ServerAdress,
                            credentials.Vault, "username", "password",
                            AuthenticationFlags.WindowsAuthentication, null);
                    }
                    else
                    {
                        LIResult = Autodesk.DataManagement.Client.Framework.Vault.Library.ConnectionManager.LogIn(credentials.ServerAdress,
                            credentials.Vault, "username", "password",
                            (AuthenticationFlags.WindowsAuthentication | AuthenticationFlags.ReadOnly), null);
                    }
                    if (LIResult.Success == false)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("Login Failed!");
                        if (LIResult.ErrorMessages.Count > 0)
                        {
                            sb.AppendLine("Login Error Messages: ");
                            foreach (var message in LIResult.ErrorMessages)
                            {
                                sb.AppendLine(message.Value);
                            }
                        }
                        if (LIResult.Exception != null)
                        {
                            sb.AppendLine("Login Exception: ");
                            sb.AppendLine(LIResult.Exception.ToString());
                        }
                        throw new Exception(sb.ToString());
                    }
                    // Stored before returning so DownloadFile, UploadFile and CheckInFile can use
                    // it.
                    m_conn = LIResult.Connection;
                    return LIResult.Connection.WebServiceManager;
                }
                else
                {
                    string UserName = RallaRo.DecryptMessage(credentials.UserName, "a");
                    string Password = RallaRo.DecryptMessage(credentials.Password, "a");
                    // Standard is used for read-write access and ReadOnly alone for read-only
                    // access.
                    LIResult = Autodesk.DataManagement.Client.Framework.Vault.Library.ConnectionManager.LogIn(credentials.ServerAdress,
                           credentials.Vault, UserName, Password,
                           (bReadOnly == true ? AuthenticationFlags.ReadOnly : AuthenticationFlags.Standard), null);

                    if (LIResult.Success == false)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("Login Failed!");
                        if (LIResult.ErrorMessages.Count > 0)
                        {
                            sb.AppendLine("Login Error Messages: ");
                            foreach (var message in LIResult.ErrorMessages)
                            {
                                sb.AppendLine(message.Value);
                            }
                        }
                        if (LIResult.Exception != null)
                        {
                            sb.AppendLine("Login Exception: ");
                            sb.AppendLine(LIResult.Exception.ToString());
                        }
                        throw new Exception(sb.ToString());
                    }
                    m_conn = LIResult.Connection;
                    return LIResult.Connection.WebServiceManager;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Logs out and clears m_conn only when it is connected; a held but disconnected connection
        /// stays in m_conn, so UserID still reports its id. Logout failures are rethrown.
        /// </summary>
        internal void Logout()
        {
            if (m_conn != null)
            {
                if (m_conn.IsConnected == true)
                {
                    try
                    {
                        Autodesk.DataManagement.Client.Framework.Vault.Library.ConnectionManager.LogOut(m_conn);
                        m_conn = null;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Downloads the file version with the given id into folderPath and returns the file's
        /// name, e.g. "A.dwg". Any failure, including calling it before Login, is logged and
        /// returns null.
        /// </summary>
        internal string DownloadFile(Int64 latestChildFileID, string folderPath)
        {
            try
            {

                var file = m_conn.WebServiceManager.DocumentService.GetFileById(latestChildFileID);
                var fileIteration = new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration(m_conn, file);

                FileAcquisitionResult res;

                var settings = new Autodesk.DataManagement.Client.Framework.Vault.Settings.AcquireFilesSettings(m_conn, true);
                settings.LocalPath = new FolderPathAbsolute(folderPath);
                settings.AddFileToAcquire(fileIteration, AcquireFilesSettings.AcquisitionOption.Download);

                res = m_conn.FileManager.AcquireFiles(settings);
                return fileIteration.EntityName;
            }
            catch (Exception ex)
            {
                FX64_Utility.Log("VaultDownload.DownloadFile " + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Adds the stream as a new file, with no associations or BOM, in the folder with FolderID.
        /// Only the name part of FilePath is used, so "C:\out\plan.pdf" gives "plan.pdf". Errors
        /// are logged and not rethrown.
        /// </summary>
        internal void UploadFile(System.IO.Stream content, Int64 FolderID, string FilePath, string comment)
        {
            try
            {
                var targetFolder = m_conn.WebServiceManager.DocumentService.GetFolderById(FolderID);
                var sourceFolder = new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder(m_conn, targetFolder);

                string fileName = System.IO.Path.GetFileName(FilePath);

                m_conn.FileManager.AddFile(sourceFolder, fileName, comment, DateTime.Now, (Autodesk.Connectivity.WebServices.FileAssocParam[])null, (Autodesk.Connectivity.WebServices.BOM)null, FileClassification.None, false, content);
            }
            catch (Exception ex)
            {
                FX64_Utility.Log("VaultDownload.UploadFile " + ex.ToString());
            }
        }

        /// <summary>
        /// Checks in content as the new version of checkedOut. Then, if the file is to stay checked
        /// out or a local copy exists in the working folder, it fetches the latest version there
        /// again and sets that file's creation time and read-only flag. Errors are logged only.
        /// </summary>
        internal void CheckInFile(System.IO.Stream content, Autodesk.Connectivity.WebServices.File checkedOut, string comment, bool bKeepCheckedOut = false)
        {
            try
            {
                var fileIteration = new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration(m_conn, checkedOut);
                m_conn.FileManager.CheckinFile(fileIteration, comment, false, DateTime.Now, null, null, false, fileIteration.EntityName, FileClassification.None, false, content);

                // After check-in the latest version is read by master id, because checkedOut
                // describes the version from before the check-in.
                Autodesk.Connectivity.WebServices.File resFile = m_conn.WebServiceManager.DocumentService.GetLatestFileByMasterId(fileIteration.EntityMasterId);
                fileIteration = new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration(m_conn, resFile);

                var folder = m_conn.WorkingFoldersManager.GetWorkingFolder(fileIteration);
                var fileFullName = System.IO.Path.Combine(folder.FullPath, fileIteration.EntityName);

                //download latest version into the working folder
                if (bKeepCheckedOut == true || System.IO.File.Exists(fileFullName) == true)
                {
                    // attributes keeps the local copy's attributes, or Normal if no copy exists,
                    // for the finally block; any read-only flag on an existing copy is cleared
                    // before the acquire runs.
                    var fileAttributes = new FileInfo(fileFullName);
                    bool bFileExisted = fileAttributes.Exists;
                    var attributes = bFileExisted ? fileAttributes.Attributes : FileAttributes.Normal;
                    if (bFileExisted) fileAttributes.Attributes = FileAttributes.Normal;
                    try
                    {
                        try
                        {
                            resFile = m_conn.WebServiceManager.DocumentService.GetLatestFileByMasterId(fileIteration.EntityMasterId);
                            fileIteration = new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration(m_conn, resFile);

                            Autodesk.DataManagement.Client.Framework.Vault.Settings.AcquireFilesSettings settings = new AcquireFilesSettings(m_conn, true);
                            settings.LocalPath = m_conn.WorkingFoldersManager.GetWorkingFolder(fileIteration);
                            // Checkout leaves the file checked out to this connection; Download
                            // fetches a local copy only.
                            if (bKeepCheckedOut == true)
                            {
                                settings.AddFileToAcquire(fileIteration, AcquireFilesSettings.AcquisitionOption.Checkout);
                            }
                            else
                            {
                                settings.AddFileToAcquire(fileIteration, AcquireFilesSettings.AcquisitionOption.Download);
                            }
                            m_conn.FileManager.AcquireFiles(settings);
                        }
                        catch
                        {
                        }
                    }
                    finally
                    {
                        // Runs even when acquiring failed, as long as a local file exists.
                        if (System.IO.File.Exists(fileFullName))
                        {
                            fileAttributes.Refresh();
                            fileAttributes.Attributes = FileAttributes.Normal;
                            fileAttributes.CreationTime = fileIteration.CreateDate;
                            // Keeps the saved attributes and changes only the read-only flag. A
                            // saved Archive|ReadOnly becomes Archive for a kept checkout and stays
                            // Archive|ReadOnly otherwise; with no earlier copy, the result is
                            // built from Normal.
                            fileAttributes.Attributes = bKeepCheckedOut ? (attributes & ~FileAttributes.ReadOnly) : (attributes | FileAttributes.ReadOnly);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.Log("VaultDownload.CheckInFile " + ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Null until Login succeeds; Logout sets it back to null.
        /// </summary>
        Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection m_conn = null;
    }
}
