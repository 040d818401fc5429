/*
 * Static helpers that tie the optics add-in to a running Inventor session. They attach to the
 * application lazily, read settings from Config\TORDARIX.ini next to the assembly, load the glass,
 * spectrum and coating databases, and write timestamped logs. Model-building methods create optic
 * parts or sub-assemblies from templates and tag occurrences, faces and edges with attributes in
 * one "TORDARIX_Optic_Attributes" set, which the lookup, coating, detector, lighting and browser
 * code later read back. All state is static and shared, including scratch fields that several
 * methods overwrite. Most creation and lookup methods expect LambdaSpectApplication to be set and
 * LoadDataBase to have run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using Inventor;
using RayTracerOpenCL;
using ralneDex.Controls.Treeview;
using GalraNo;
using System.Drawing;
using System.Drawing.Imaging;
using OpticData;
using System.Xml.Serialization;
using Path = System.IO.Path;
using File = System.IO.File;
using Point = Inventor.Point;
using Color = System.Drawing.Color;
using Attribute = Inventor.Attribute;
using TextBox = System.Windows.Forms.TextBox;

namespace ralneDex
{
    class TORDARIX_Utility
    {
        /// <summary>
        /// Cache behind Language; the empty string doubles as "not read yet".
        /// </summary>
        private static string language = "";
        /// <summary>
        /// Holds the shared tracer. It stays null until InitalizeRayTracer succeeds or a caller
        /// assigns one through RayTracer.
        /// </summary>
        private static RayTracerOpenCL.SeriesRayTracer rayTracer = null;
        private static RayTracerOpenCL.Configuration currentConfig = null;

        /// <summary>
        /// Read once from Config\TORDARIX.ini. An empty result from the ini is never cached, so a
        /// missing key is looked up again on every access.
        /// </summary>
        public static string Language
        {
            get
            {
                if (language == "")
                {
                    language = getConfigKey("Localization", "Language", Path.Combine(SystemFolder, @"Config\TORDARIX.ini"));
                }
                return language;
            }
        }

        /// <summary>
        /// Plain accessor over the static field. Nothing here creates a tracer, so readers get null
        /// until one has been assigned.
        /// </summary>
        internal static SeriesRayTracer RayTracer
        {
            get { return TORDARIX_Utility.rayTracer; }
            set { TORDARIX_Utility.rayTracer = value; }
        }

        /// <summary>
        /// Builds a tracer with the full configuration and blocks until its initialization
        /// finishes, so callers can use RayTracer as soon as true comes back. Any exception from
        /// construction or from the wait is logged and turns into false. If the wait is what
        /// throws, RayTracer has already been assigned the new instance.
        /// </summary>
        internal static bool InitalizeRayTracer()
        {
            try
            {
                TORDARIX_Utility.RayTracer = new SeriesRayTracer(Configuration.Full());
                TORDARIX_Utility.RayTracer.WaitForInitializationToComplete();
                return true;
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("Exception during Raytracer initialization! " + System.Environment.NewLine + ex.Message);
                return false;
            }
        }

        #region Global Variables / Properties
        /// <summary>
        /// True means no valid licence has been seen yet. It starts true so that the first read of
        /// bTrialLicence checks the licence file.
        /// </summary>
        private static bool _bTrial = true;
        private static string _licencePath = "";

        /// <summary>
        /// While the flag is true, every read calls CheckLicense again, so a licence that becomes
        /// valid later is picked up on the next read. Once a check succeeds the flag turns false
        /// and no further checks run. The setter bypasses the check, and setting it to true re-arms
        /// the check.
        /// </summary>
        public static bool bTrialLicence
        {
            get {
                if (_bTrial == true)
                {
                    string message;
                    _bTrial = !CheckLicense(out message);
                }
                return _bTrial;
            }
            set { _bTrial = value; }
        }

        /// <summary>
        /// A file that can't be loaded gives false and a message naming LicencePath. A file that
        /// loads is judged entirely by ValidateFullLicence, which also fills message.
        /// </summary>
        internal static bool CheckLicense(out string message)
        {
            GalraNo.GalraNo objGalraNo = null;
            try
            {
                objGalraNo = GalraNo.GalraNo.LoadFromFile(LicencePath);
            }
            catch
            {
                message = "Failed to read Licence File " + LicencePath;
                return false;
            }
            return objGalraNo.ValidateFullLicence(1, 9, out message);
        }

        /// <summary>
        /// Resolved once and then cached. A relative value from the ini is joined to the executing
        /// assembly's folder, so "Config\x.lic" becomes "&lt;assembly folder&gt;\Config\x.lic",
        /// while a rooted value is kept. A missing key gives "", which is not rooted, so the cached
        /// result is the assembly folder itself.
        /// </summary>
        internal static string LicencePath
        {
            get
            {
                if (_licencePath == "")
                {
                    _licencePath = getConfigKey("Licencing", "LicenceFile", Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), @"Config\TORDARIX.ini"));
                    if (!Path.IsPathRooted(_licencePath))
                    {
                        _licencePath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), _licencePath);
                    }
                }
                return _licencePath;
            }
        }

        /// <summary>
        /// The chosen style drives BackColorStyleString, ForeColor and BrowserHighLightColor. It
        /// starts as DarkBackColor.
        /// </summary>
        public static TORDARIX_LambdaSpectApplication.eBackColorStyle BackColorStyle
        {
            get { return _backColorStyle; }
            set { _backColorStyle = value; }
        }

        /// <summary>
        /// Only DarkBackColor maps to "dark"; every other style value maps to "light".
        /// </summary>
        public static string BackColorStyleString
        {
            get { return BackColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor ? "dark" : "light"; }
        }

        private static TORDARIX_LambdaSpectApplication.eBackColorStyle _backColorStyle = TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor;
        public static Color DarkBackground = Color.FromArgb(255, 59, 68, 83);
        public static Color LightBackground = Color.FromArgb(255, 241, 240, 239);

        /// <summary>
        /// Computed on every read from BackColorStyle. Only LightBackColor gets the first colour;
        /// every other style gets the second. This is separate from the private _foreColor that
        /// SetForeColor applies.
        /// </summary>
        public static Color ForeColor
        {
            get { return BackColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.LightBackColor ? Color.FromArgb(255, 63, 65, 86) : Color.FromArgb(255, 160, 160, 160); }
        }

        /// <summary>
        /// Same pattern as ForeColor: LightBackColor picks the first colour and all other styles
        /// the second.
        /// </summary>
        public static Color BrowserHighLightColor
        {
            get { return BackColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.LightBackColor ? Color.FromArgb(255, 78, 78, 78) : Color.FromArgb(255, 200, 200, 200); }
        }

        /// <summary>
        /// Colour that SetForeColor applies. It is also compared with the form's current ForeColor
        /// to decide whether any work is needed.
        /// </summary>
        private static Color _foreColor = System.Drawing.SystemColors.Control;

        private static string _systemFolder = "";

        /// <summary>
        /// Folder of the executing assembly, resolved once. Language, the database loaders,
        /// LensCatalog and NextLog all build their paths below it, such as Data\Glass or Log.
        /// </summary>
        public static string SystemFolder
        {
            get
            {
                if (_systemFolder == "")
                {
                    _systemFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                }
                return _systemFolder;
            }
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(int hWnd);

        [DllImport("user32.dll")]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        private static extern IntPtr SetFocus(IntPtr hWnd);

        /// <summary>
        /// Window handles arrive as int and go straight to user32. The return value is discarded,
        /// so a failed call goes unnoticed.
        /// </summary>
        internal static void SetForegroundWnd(int wnd)
        {
            SetForegroundWindow(wnd);
        }

        /// <summary>
        /// Convert.ToInt32 turns the flag into 1 or 0, which ShowWindow reads as its show command:
        /// 0 hides the window and 1 shows it in its normal state.
        /// </summary>
        internal static void ShowWnd(int wnd, bool bShow)
        {
            ShowWindow((IntPtr)wnd, Convert.ToInt32(bShow));
        }

        /// <summary>
        /// Thin wrapper. The handle of the previously focused window, which SetFocus returns, is
        /// dropped.
        /// </summary>
        internal static void SetWndFocus(int wnd)
        {
            TORDARIX_Utility.SetFocus((IntPtr)wnd);
        }

        /// <summary>
        /// Returns at once when the form already uses _foreColor. Otherwise every descendant
        /// control is recoloured, while the form's own ForeColor is not assigned here.
        /// </summary>
        public static void SetForeColor(System.Windows.Forms.Form argForm)
        {
            if (argForm.ForeColor == TORDARIX_Utility._foreColor)
            {
                return;
            }
            TORDARIX_Utility.ForAllControls(argForm.Controls);
        }

        /// <summary>
        /// Depth-first walk. Each control is recoloured and repainted with Update before its
        /// children are visited, so nested panels and group boxes are reached at any depth.
        /// </summary>
        private static void ForAllControls(System.Windows.Forms.Control.ControlCollection argControls)
        {
            foreach (System.Windows.Forms.Control control in argControls)
            {
                control.ForeColor = TORDARIX_Utility._foreColor;
                control.Update();
                TORDARIX_Utility.ForAllControls(control.Controls);
            }
        }

        /// <summary>
        /// Reads through InvApp, so it needs a running Inventor with an open document. Without an
        /// active document, the UnitsOfMeasure access throws instead of returning null.
        /// </summary>
        public static Inventor.UnitsOfMeasure CurrentUnitsOfMeasure
        {
            get {
                return ((Inventor.Document)InvApp.ActiveDocument).UnitsOfMeasure;
            }
        }

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        /// <summary>
        /// Only stored here; this class neither sets nor reads it itself.
        /// </summary>
        private static bool _bRestoringTreeView = false;

        public static bool bRestoringTreeView
        {
            get { return _bRestoringTreeView; }
            set { _bRestoringTreeView = value; }
        }

        /// <summary>
        /// Reads one key through GetPrivateProfileString with a 256-character buffer and an empty
        /// default. The API returns the number of characters copied, so 0 covers a missing file,
        /// section or key as well as an empty value, and all of these give "". Longer values are
        /// cut to fit the buffer.
        /// </summary>
        public static string getConfigKey(string argSection, string argKey, string argFilePath)
        {
            int num = 256;
            StringBuilder stringBuilder = new StringBuilder(num);
            string str = "";
            if (TORDARIX_Utility.GetPrivateProfileString(argSection, argKey, str, stringBuilder, num, argFilePath) != 0)
            {
                return stringBuilder.ToString();
            }
            return "";
        }

        private static Inventor.Application _invApp = null;
        /// <summary>
        /// Attaches lazily to a running Inventor through the running object table. A failed lookup
        /// returns null without caching, so the next read tries again; once found, the instance is
        /// reused. The setter lets callers supply the Application object directly, which bypasses
        /// the lookup.
        /// </summary>
        public static Inventor.Application InvApp
        {
            get
            {
                if (_invApp == null)
                {
                    try
                    {
                        _invApp = (System.Runtime.InteropServices.Marshal.GetActiveObject("Inventor.Application") as Inventor.Application);
                        return _invApp;
                    }
                    catch
                    {
                        return null;
                    }
                }
                else
                {
                    return _invApp;
                }
            }
            set
            {
                _invApp = value;
            }
        }

        private static System.Windows.Forms.IWin32Window _invMainFrame = null;
        /// <summary>
        /// Wraps Inventor's main frame handle once, so WinForms dialogs and message boxes can be
        /// shown owned by it. InvApp must be non-null on the first read.
        /// </summary>
        public static System.Windows.Forms.IWin32Window InvMainFrame
        {
            get
            {
                if (_invMainFrame == null)
                {
                    _invMainFrame = new WindowWrapper((IntPtr)InvApp.MainFrameHWND);
                }
                return _invMainFrame;
            }
        }

        private static string _addInGUID = "";
        public static string AddInGUID
        {
            get { return _addInGUID; }
            set { _addInGUID = value; }
        }

        private static bool _isAddin = false;
        public static bool IsAddin
        {
            get { return _isAddin; }
            set { _isAddin = value; }
        }

        private static bool ignoreSelectSetEvents;
        public static bool IgnoreSelectSetEvents
        {
            get { return ignoreSelectSetEvents; }
            set { ignoreSelectSetEvents = value; }
        }

        /// <summary>
        /// Clears the active document's selection before selecting, so the occurrence ends up as
        /// the only selected item, then redraws the active view. Any failure, such as no open
        /// document, is swallowed and leaves the selection as far as it got.
        /// </summary>
        public static void SelectOccurenceInInventor(ComponentOccurrence argOccurrence)
        {
            try
            {
                ((Inventor.Document)TORDARIX_Utility.InvApp.ActiveDocument).SelectSet.Clear();
                ((Inventor.Document)TORDARIX_Utility.InvApp.ActiveDocument).SelectSet.Select((object)argOccurrence);
                (TORDARIX_Utility.InvApp.ActiveView as Inventor.View).Update();
            }
            catch
            {
            }
        }

        #endregion Global Variables / Properties

        #region Databases
        /// <summary>
        /// Null until LoadSpectrumDB runs. GetSpectrumByName and AdjustSceneLighting read it and
        /// expect it to be loaded.
        /// </summary>
        private static List<TORDARIX_Spectrum> _spectrums = null;
        /// <summary>
        /// Created at startup and filled on demand by GetSpectrumByName with single-wavelength
        /// spectra. LoadSpectrumDB never clears it.
        /// </summary>
        private static List<TORDARIX_Spectrum> _monoSpectrums = new List<TORDARIX_Spectrum>();
        public static List<TORDARIX_Spectrum> Spectrums { get { return _spectrums; } }
        public static List<TORDARIX_Spectrum> MonoSpectrums { get { return _monoSpectrums; } }

        /// <summary>
        /// Reads every file in Data\Spectrum as an XML list of spectra, drops entries flagged
        /// IsDeleted and concatenates the rest in the order Directory.GetFiles returns the files.
        /// The list is replaced rather than merged, so a reload discards earlier entries. If
        /// reading one file throws, the new list holds only the files read before it.
        /// </summary>
        internal static void LoadSpectrumDB()
        {
            var spectrumFiles = Directory.GetFiles(Path.Combine(SystemFolder, @"Data\Spectrum")).ToList();
            _spectrums = new List<TORDARIX_Spectrum>();
            foreach (var spectrumFile in spectrumFiles)
            {
                _spectrums.AddRange(TORDARIX_Serialization.readXML<List<TORDARIX_Spectrum>>(spectrumFile).Where(item => !item.IsDeleted));
            }
        }

        /// <summary>
        /// Same pattern as the spectra: null until LoadCoatingDB fills it from Data\Coating,
        /// without IsDeleted entries.
        /// </summary>
        private static List<TORDARIX_Coating> _coatings = null;
        public static List<TORDARIX_Coating> Coatings { get { return _coatings; } }

        internal static void LoadCoatingDB()
        {
            var coatingFiles = Directory.GetFiles(Path.Combine(SystemFolder, @"Data\Coating")).ToList();
            _coatings = new List<TORDARIX_Coating>();
            foreach (var coatingFile in coatingFiles)
            {
                _coatings.AddRange(TORDARIX_Serialization.readXML<List<TORDARIX_Coating>>(coatingFile).Where(item => !item.IsDeleted));
            }
        }

        private static List<TORDARIX_Manufacturer> _glassData = null;
        public static List<TORDARIX_Manufacturer> GlassData { get { return _glassData; } }

        /// <summary>
        /// Each file becomes one manufacturer named after the file without its extension, so
        /// "Data\Glass\XYZ.xml" becomes "XYZ". Files that yield no glasses are skipped.
        /// OrderByDescending is a stable sort, so manufacturers with equal counts keep file order:
        /// counts 10, 25 and 10 for files A, B and C give B, A, C.
        /// </summary>
        internal static void LoadGlassDataBases()
        {
            var glassFiles = Directory.GetFiles(Path.Combine(SystemFolder, @"Data\Glass")).ToList();
            _glassData = new List<TORDARIX_Manufacturer>();
            foreach (var glassFile in glassFiles)
            {
                var glasses = TORDARIX_Serialization.readXML<List<Glass>>(glassFile);
                var mfg = new TORDARIX_Manufacturer(Path.GetFileNameWithoutExtension(glassFile), glasses);
                if (mfg.Glasses != null && mfg.Glasses.Count > 0)
                {
                    _glassData.Add(mfg);
                }
            }
            // Sort by amount of different glasses / manufacturer
            _glassData = _glassData.OrderByDescending(mfg => mfg.Glasses.Count).ToList();
        }

        /// <summary>
        /// Loads glass, then spectrum, then coating data. An exception in one loader stops the
        /// later ones, so a failed glass load also leaves Spectrums and Coatings unloaded on first
        /// start.
        /// </summary>
        internal static void LoadDataBase()
        {
            LoadGlassDataBases();
            LoadSpectrumDB();
            LoadCoatingDB();
        }

        /// <summary>
        /// Built lazily from Data\Lens on first read. A constructor failure returns null without
        /// caching, so every later read tries again.
        /// </summary>
        private static LensCatalog _lensCatalog = null;
        public static LensCatalog LensCatalog
        {
            get
            {
                if (_lensCatalog == null)
                {
                    try
                    {
                        _lensCatalog = new LensCatalog(Path.Combine(SystemFolder, @"Data\Lens"));
                        return _lensCatalog;
                    }
                    catch
                    {
                        return null;
                    }
                }
                else
                {
                    return _lensCatalog;
                }
            }
        }
        #endregion Databases

        #region Log
        /// <summary>
        /// NextLog only opens this writer and closes it at once. Log tests it for null to learn
        /// whether a log file exists, and writes through File.AppendAllText instead.
        /// </summary>
        private static StreamWriter _logFile = null;
        private static string _logPath = "";

        /// <summary>
        /// Logging stays off until LambdaSpectApplication and its GeneralSettings exist and
        /// bCreateLogFiles is true, so messages sent earlier are dropped. The first enabled call
        /// creates the file through NextLog. Each line starts with the long time string plus
        /// unpadded milliseconds, so 7 ms gives ".7" rather than ".007". Every failure is
        /// swallowed, so Log never passes an exception to its caller.
        /// </summary>
        public static void Log(string sMessage)
        {
            // Store and Create Log-Script
            if (LambdaSpectApplication == null)
            {
                return;
            }
            if (LambdaSpectApplication.GeneralSettings == null)
            {
                return;
            }
            if (!LambdaSpectApplication.GeneralSettings.bCreateLogFiles)
            {
                return;
            }
            try
            {
                if (_logFile == null)
                {
                    NextLog();
                }
                if (_logFile != null)
                {
                    File.AppendAllText(_logPath, DateTime.Now.ToLongTimeString() + "." + DateTime.Now.Millisecond + ": " + sMessage + System.Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts a new file in &lt;SystemFolder&gt;\Log and creates the folder when needed. The
        /// name is the current DateTime.ToString() with '.', ':' and '/' replaced by '_', so a time
        /// part 14:03:07 becomes 14_03_07. Two calls within the same second map to the same name,
        /// and the append-mode writer then reuses that file. Errors are swallowed.
        /// </summary>
        public static void NextLog()
        {
            try
            {
                if (_logFile != null)
                    _logFile.Close();
                string logFolder = System.IO.Path.Combine(TORDARIX_Utility.SystemFolder, "Log");
                if (!Directory.Exists(logFolder))
                    Directory.CreateDirectory(logFolder);
                _logPath = Path.Combine(logFolder, DateTime.Now.ToString().Replace(".", "_").Replace(":", "_").Replace("/", "_") + ".txt");
                _logFile = new System.IO.StreamWriter((Path.Combine(logFolder, DateTime.Now.ToString().Replace(".", "_").Replace(":", "_").Replace("/", "_")) + ".txt"), true);
                _logFile.Close();
            }
            catch
            {
            }
        }
        #endregion Log

        #region Materials
        public static double GetAbsorptionCoefficient(double SampleDepth, double MeasuredIntensity)
        {
            return Math.Log(MeasuredIntensity) * -1.0 / SampleDepth;
        }

        /// <summary>
        /// Inverse of GetAbsorptionCoefficient: e^(−α·d). With α = 0.3466 and d = 2 the result is
        /// 0.5, recovering the sample above. α = 0 or d = 0 gives 1.
        /// </summary>
        public static double CalculateRemainingIntensity(double AbsorptionCoefficient, double Distance)
        {
            return Math.Pow(Math.E, (AbsorptionCoefficient * -1.0 * Distance));
        }

        /// <summary>
        ///  Fresnel equation for non-polarized light
        /// </summary>
        /// <param name="n1">Refractive index of first material (Usually air n1= 1</param>
        /// <param name="n2">Refractive index of second material</param>
        /// <param name="oi">Angle of Incoming</param>
        /// <param name="ot">Angle Of Outgoing</param>
        public static double GetReflectionCoefficient(double n1, double n2, double oi, double ot)
        {
            // Both angles go to Math.Cos, so oi and ot must be in radians (DegreeToRadians
            // converts). At normal incidence from n1 = 1 into n2 = 1.5, both terms are ((1 −
            // 1.5)/(1 + 1.5))² = 0.04, so the result is 0.04, meaning 4 % is reflected. ot is used
            // as given; this method does not derive it from Snell's law.
            var rs = Math.Pow((n1 * Math.Cos(oi) - n2 * Math.Cos(ot)) / (n1 * Math.Cos(oi) + n2 * Math.Cos(ot)), 2);
            var rp = Math.Pow((n1 * Math.Cos(ot) - n2 * Math.Cos(oi)) / (n1 * Math.Cos(ot) + n2 * Math.Cos(oi)), 2);

            // Unpolarized light is an equal mix of s and p polarization, which is why the two
            // reflectances are simply averaged.
            return (rs + rp) / 2;
        }

        #endregion Materials

        #region Utility
        private static TORDARIX_LambdaSpectApplication _lambdaSpectApplication = null;

        public static TORDARIX_LambdaSpectApplication LambdaSpectApplication
        {
            get { return TORDARIX_Utility._lambdaSpectApplication; }
            set { TORDARIX_Utility._lambdaSpectApplication = value; }
        }

        /// <summary>
        /// Cached handles to the "GPU_Debug" graphics. ClearGpuDebugGraphics looks them up when
        /// they are null and resets them to null at its end.
        /// </summary>
        internal static Inventor.GraphicsDataSets oDataSets = null;
        internal static Inventor.GraphicsCoordinateSet oGraphicsCoordSet = null;
        internal static Inventor.ClientGraphics oClientGraphics = null;
        /// <summary>
        /// Scratch field overwritten by GetOccurrenceByName on every call.
        /// </summary>
        private static Inventor.AssemblyDocument oAsm = null;
        
        /// <summary>
        /// Removes the "GPU_Debug" graphics from the active assembly in this order: the coordinate
        /// set inside the data sets, then the data sets collection, then the client graphics node.
        /// Each step has its own try, so a missing piece does not block the others. Returns quietly
        /// when the active document is not an assembly.
        /// </summary>
        public static void ClearGpuDebugGraphics()
        {
            AssemblyDocument oAssem = null;
            try
            {
                oAssem = (InvApp.ActiveDocument as AssemblyDocument);
            }
            catch
            {
                oAssem = null;
            }
            if (oAssem == null)
            {
                return;
            }
            try
            {
                if (oDataSets == null)
                {
                    oDataSets = oAssem.GraphicsDataSetsCollection["GPU_Debug"];
                }
            }
            catch
            {
            }
            try
            {
                if (oGraphicsCoordSet == null)
                {
                    // Inventor collections are 1-based, so [1] is the first item of the data sets.
                    oGraphicsCoordSet = (GraphicsCoordinateSet)oDataSets[1];
                }
                oGraphicsCoordSet.Delete();
            }
            catch
            {
            }
            try
            {
                oDataSets.Delete();
            }
            catch
            {
            }
            try
            {
                if (oClientGraphics == null)
                {
                    oClientGraphics = oAssem.ComponentDefinition.ClientGraphicsCollection["GPU_Debug"];
                }
                oClientGraphics.Delete();
            }
            catch
            {
            }
            // Reset so the next call does fresh lookups instead of reusing handles to deleted
            // objects.
            oGraphicsCoordSet = null;
            oDataSets = null;
            oClientGraphics = null;
            // Redraw so the removal becomes visible.
            InvApp.ActiveView.Update();
        }
        /// <summary>
        /// Only works while an assembly is active; for any other document type the result is null.
        /// The resolved document is kept in the shared oAsm field.
        /// </summary>
        public static ComponentOccurrence GetOccurrenceByName(string argOccurrenceName)
        {
            oAsm = (InvApp.ActiveDocument as Inventor.AssemblyDocument);
            if (oAsm != null)
            {
                return oAsm.ComponentDefinition.Occurrences.get_ItemByName(argOccurrenceName);
            }
            return null;
        }

        /// <summary>
        /// Scratch fields overwritten by GetFaceByAttribute on every face it examines.
        /// </summary>
        private static AttributeSet mySet = null;
        private static Attribute myAtt = null;

        /// <summary>
        /// Lookup order: an exact name match in Spectrums or MonoSpectrums; then a name such as
        /// "532nm" or "532,5nm", parsed into a new single-wavelength spectrum; then the first
        /// loaded spectrum, or null when none are loaded. A null or empty name skips straight to
        /// that fallback.
        /// </summary>
        public static TORDARIX_Spectrum GetSpectrumByName(string argSpectrumName)
        {
            if (argSpectrumName != null && argSpectrumName != "")
            {
                var fxSpectrum = TORDARIX_Utility.Spectrums.Union(TORDARIX_Utility.MonoSpectrums).FirstOrDefault(p => p.Name == argSpectrumName);
                if (fxSpectrum != null)
                    return fxSpectrum;
                else if (argSpectrumName.Contains("nm") && TORDARIX_Utility.IsNumeric(argSpectrumName.Replace("nm", "")))
                {
                    // Commas become dots and parsing uses the invariant culture, so "532,5nm"
                    // yields 532.5 whatever the system locale.
                    double wavelength = Convert.ToDouble(argSpectrumName.Replace("nm", "").Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                    fxSpectrum = new TORDARIX_Spectrum(wavelength, argSpectrumName);
                    if (MonoSpectrums.Any(s => s.Name == fxSpectrum.Name))
                        MonoSpectrums.RemoveAt(MonoSpectrums.IndexOf(MonoSpectrums.First(s => s.Name == argSpectrumName)));
                    // The new spectrum is cached, so the next call with the same name takes the
                    // first branch and returns this same instance.
                    MonoSpectrums.Add(fxSpectrum);
                    return fxSpectrum;
                }
            }
            if (TORDARIX_Utility.Spectrums.Count > 0)
                return TORDARIX_Utility.Spectrums[0];
            else
                return null;
        }

        /// <summary>
        /// Manufacturers are flattened in their sorted order, so when two of them list the same
        /// name, the one with more glasses wins. Names match exactly or after trimming both sides,
        /// so " ABC " matches "ABC". Any exception, such as GlassData not loaded yet or a null
        /// name, yields null.
        /// </summary>
        public static Glass GetGlassByName(string argGlassName)
        {
            Glass glass;
            try
            {
                glass = GlassData.SelectMany(mfg => mfg.Glasses).FirstOrDefault(gl => gl.Name.Equals(argGlassName) || gl.Name.Trim().Equals(argGlassName.Trim()));
            }
            catch
            {
                glass = null;
            }
            return glass;
        }

        /// <summary>
        /// Degrees to radians: 180 gives π and 90 gives π/2. Same formula as DegreeToRadians.
        /// </summary>
        public static double getRadians(double Angle)
        {
            return Angle * Math.PI / 180;
        }

        public static bool validateNumericInput(TextBox inputTextBox, Color DefaultColor)
        {
            // Check if it is a number
            if (inputTextBox.Text == "")
            {
                inputTextBox.ForeColor = Color.Red;
                return false;
            }
            else if (!Microsoft.VisualBasic.Information.IsNumeric(inputTextBox.Text))
            {
                inputTextBox.ForeColor = Color.Red;
                return false;
            }
            else
            {
                try
                {
                    Convert.ToDouble(inputTextBox.Text);
                }
                catch (FormatException)
                {
                    inputTextBox.ForeColor = Color.Red;
                    return false;
                }
                inputTextBox.ForeColor = DefaultColor;
                return true;
            }
        }

        /// <summary>
        /// Same first checks as the public overload, followed by an optional integer test and a
        /// sign or range filter. Every failure turns the box red and returns false.
        /// </summary>
        private static bool validateNumericInput(TextBox inputTextBox, Color DefaultColor, TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum argFilter, bool MustBeInteger)
        {
            // Check if it is a number
            if (inputTextBox.Text == "")
            {
                inputTextBox.ForeColor = Color.Red;
                return false;
            }
            else if (!Microsoft.VisualBasic.Information.IsNumeric(inputTextBox.Text))
            {
                inputTextBox.ForeColor = Color.Red;
                return false;
            }
            else
            {
                // "3" passes because 3.0 equals 3. "2.5" makes Convert.ToInt32 throw a
                // FormatException, which the catch turns into a failure.
                if (MustBeInteger)
                {
                    try
                    {
                        if (Convert.ToDouble(inputTextBox.Text) != Convert.ToInt32(inputTextBox.Text))
                        {
                            inputTextBox.ForeColor = Color.Red;
                            return false;
                        }
                    }
                    catch
                    {
                        inputTextBox.ForeColor = Color.Red;
                        return false;
                    }
                }
                try
                {
                    double d = Convert.ToDouble(inputTextBox.Text);
                    // Each filter is a simple test on d. PositiveNonZero rejects 0 and −1 but
                    // accepts 0.001. PercentValue accepts 0 and 100 but rejects 100.1. Filters not
                    // listed reach default and accept any number.
                    switch (argFilter)
                    {
                        case TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.AnyNonZero:
                            if (d == 0)
                            {
                                inputTextBox.ForeColor = Color.Red;
                                return false;
                            }
                            break;
                        case TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveOrZero:
                            if (d < 0)
                            {
                                inputTextBox.ForeColor = Color.Red;
                                return false;
                            }
                            break;
                        case TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero:
                            if (d <= 0)
                            {
                                inputTextBox.ForeColor = Color.Red;
                                return false;
                            }
                            break;
                        case TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.NegativeOrZero:
                            if (d > 0)
                            {
                                inputTextBox.ForeColor = Color.Red;
                                return false;
                            }
                            break;
                        case TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.NegativeNonZero:
                            if (d >= 0)
                            {
                                inputTextBox.ForeColor = Color.Red;
                                return false;
                            }
                            break;
                        case TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PercentValue:
                            if (d < 0 || d > 100)
                            {
                                inputTextBox.ForeColor = Color.Red;
                                return false;
                            }
                            break;
                        default:
                            break;
                    }
                }
                catch (FormatException)
                {
                    inputTextBox.ForeColor = Color.Red;
                    return false;
                }
                inputTextBox.ForeColor = DefaultColor;
                return true;
            }
        }

        ///<summary>
        /// Converts a string to double. Can be used for correct global representation of double values.
        /// </summary>
        /// <returns>Double containing the numeric part of the provided string. If string is not numeric, 0 is returned</returns>
        public static double StringToDouble(string argValue)
        {
            // Non-numeric input returns 0 before any parsing.
            if (!IsNumeric(argValue))
                return 0;
            double returnValue = Convert.ToDouble(argValue);
            // A round-trip difference reveals a separator mismatch. Under a culture with '.' as
            // decimal separator, "1,5" is read with ',' as a thousands separator and gives 15.
            // "15" differs from "1,5", so the comma is swapped for a dot and "1.5" parses to 1.5.
            if (returnValue.ToString() != argValue)
            {
                if (argValue.Contains(','))
                {
                    argValue = argValue.Replace(',', '.');
                }
                else if (argValue.Contains('.'))
                {
                    argValue = argValue.Replace('.', ',');
                }
                // The swapped text is used only if it is still numeric; otherwise the first parse
                // stands.
                if (IsNumeric(argValue))
                    returnValue = Convert.ToDouble(argValue);
            }
            return returnValue;
        }

        public static double DegreeToRadians(double inputValue)
        {
            return ((inputValue) * Math.PI / 180);
        }

        /// <summary>
        /// Radians to degrees: π/2 gives 90 and π gives 180.
        /// </summary>
        public static double RadiansToDegree(double inputValue)
        {
            return ((inputValue) / Math.PI * 180);
        }

        /// <summary>
        /// Delegates to VB's IsNumeric, which follows the current culture's number separators.
        /// </summary>
        public static bool IsNumeric(string input)
        {
            return Microsoft.VisualBasic.Information.IsNumeric(input);
        }

        /// <summary>
        /// Returns a new array six entries longer and leaves the input unchanged. Starting from 6
        /// values, the start point fills slots 6–8 and the end point slots 9–11, giving a flat X,
        /// Y, Z list of segments. Each call copies the whole array, so building n lines this way
        /// costs O(n²) copying.
        /// </summary>
        public static double[] AddLine(Point StartPoint, Point EndPoint, double[] CurrentCoords)
        {
            double[] SumCoords = new double[CurrentCoords.Length + 6];
            for (int i = 0; i < CurrentCoords.Length; i++)
            {
                SumCoords[i] = CurrentCoords[i];
            }
            SumCoords[SumCoords.Length - 6] = StartPoint.X;
            SumCoords[SumCoords.Length - 5] = StartPoint.Y;
            SumCoords[SumCoords.Length - 4] = StartPoint.Z;
            SumCoords[SumCoords.Length - 3] = EndPoint.X;
            SumCoords[SumCoords.Length - 2] = EndPoint.Y;
            SumCoords[SumCoords.Length - 1] = EndPoint.Z;

            return SumCoords;
        }

        /// <summary>
        /// Scans only SurfaceBodies[1], the occurrence's first body in Inventor's 1-based indexing.
        /// A face matches when its optic set holds argAttributeName and that value's ToString
        /// equals argFaceName. With SearchNativeObject the set is read from the face in the part
        /// definition, otherwise from the assembly-level proxy. Errors on one face are swallowed
        /// and the scan continues; no match gives null.
        /// </summary>
        public static FaceProxy GetFaceByAttribute(ComponentOccurrence argOcc, string argAttributeName, string argFaceName, bool SearchNativeObject)
        {
            FaceProxy foundFace;
            foreach (FaceProxy face in argOcc.SurfaceBodies[1].Faces)
            {
                try
                {
                    // Reset for each face so that a set found on an earlier face can't leak into
                    // this one.
                    mySet = null;
                    if (SearchNativeObject)
                    {
                        if (face.NativeObject.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
                        {
                            mySet = face.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes");
                        }
                    }
                    else
                    {
                        if (face.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
                        {
                            mySet = face.AttributeSets.get_Item("TORDARIX_Optic_Attributes");
                        }
                    }
                    if (mySet != null)
                    {
                        if (mySet.get_NameIsUsed(argAttributeName))
                        {
                            myAtt = mySet.get_Item(argAttributeName);
                            if (myAtt.Value.ToString() == argFaceName)
                            {
                                foundFace = face;
                                return foundFace;
                            }
                        }
                    }
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Scratch fields shared by createCurrentOccurrenceName, createAssemblyFolder and
        /// CreateNewSubAssembly; each call overwrites them.
        /// </summary>
        private static AssemblyDocument asmDoc = null;
        private static Document newPart = null;
        private static AssemblyComponentDefinition asmDef = null;

        /// <summary>
        /// Puts the file in TORDARIX_OpticItems next to a saved assembly; an unsaved assembly leaves
        /// the bare name. On a name clash, any numeric "_N" suffix is dropped, "_1" is tried, then
        /// "_2", "_3" and so on until the name is free. It always returns true.
        /// </summary>
        public static bool createCurrentOccurrenceName(string argTemplateFileName, string argName, ref string newName)
        {
            string name = argName;
            string extension = System.IO.Path.GetExtension(argTemplateFileName);
            asmDoc = (TORDARIX_Utility.InvApp.ActiveDocument as Document as AssemblyDocument);
            if (asmDoc != null)
            {
                string fullAssemblyFilename = asmDoc.FullFileName;
                if (fullAssemblyFilename != "")
                {
                    // Removing the file name from the full path leaves the folder with its
                    // trailing separator, so "C:\Proj\Top.iam" gives "C:\Proj\".
                    string assemblyDir = fullAssemblyFilename.Replace(System.IO.Path.GetFileName(fullAssemblyFilename), "");
                    string newPartPath = System.IO.Path.Combine(assemblyDir, "TORDARIX_OpticItems");
                    if (!Directory.Exists(newPartPath))
                    {
                        Directory.CreateDirectory(newPartPath);
                    }
                    name = System.IO.Path.Combine(newPartPath, name);
                }
            }
            // The template's extension is appended, so "Lens" becomes "<folder>\Lens.ipt" for an
            // .ipt template.
            name += extension;
            if (File.Exists(name))
            {
                // Counter for the retry loop. "_1" is tried first below, so the loop starts at 2.
                int i = 2;
                int p = name.LastIndexOf("_");
                if (p > -1)
                {
                    string end = name.Substring(p + 1).Replace(extension, "");
                    if (IsNumeric(end))
                    {
                        // A numeric suffix is stripped before "_1" is added: "Lens_3.ipt" becomes
                        // "Lens.ipt" and then "Lens_1.ipt".
                        name = name.Replace("_" + Convert.ToInt32(end) + extension, extension).Replace(extension, "_1" + extension);
                    }
                    else
                    {
                        name = name.Replace(extension, "_1" + extension);
                    }
                }
                else
                {
                    name = name.Replace(extension, "_1" + extension);
                }
                // Each pass swaps "_<i−1>" for "_<i>". With "Lens_1.ipt" taken and i = 2 the name
                // becomes "Lens_2.ipt", then "Lens_3.ipt" on the next pass, until a free name is
                // found.
                while (File.Exists(name))
                {
                    name = name.Replace("_" + (i - 1) + extension, extension).Replace(extension, "_" + i + extension);
                    i++;
                }
            }
            newName = name;
            return true;
        }

        /// <summary>
        /// Creates the first free folder named &lt;type&gt;1, &lt;type&gt;2 and so on under
        /// TORDARIX_OpticItems. Nothing is created for an unsaved assembly or a non-assembly
        /// document, and true is returned in every case.
        /// </summary>
        public static bool createAssemblyFolder(string argType, ref string newAssemblyFolder)
        {
            asmDoc = (TORDARIX_Utility.InvApp.ActiveDocument as Document as AssemblyDocument);
            if (asmDoc != null)
            {
                string fullAssemblyFilename = asmDoc.FullFileName;
                if (fullAssemblyFilename != "")
                {
                    string assemblyDir = fullAssemblyFilename.Replace(System.IO.Path.GetFileName(fullAssemblyFilename), "");
                    string newPartPath = System.IO.Path.Combine(assemblyDir, "TORDARIX_OpticItems");
                    if (!Directory.Exists(newPartPath))
                    {
                        Directory.CreateDirectory(newPartPath);
                    }
                    string assemblyName = "";
                    string newAssemblyPath = System.IO.Path.Combine(newPartPath, argType);

                    // Numbering starts at 1. If "XCube1" and "XCube2" already exist, "XCube3" is
                    // created and returned.
                    int i = 1;

                    assemblyName = newAssemblyPath + i.ToString();
                    while (Directory.Exists(assemblyName))
                    {
                        i++;
                        assemblyName = newAssemblyPath + i;
                    }

                    newAssemblyFolder = assemblyName;
                    Directory.CreateDirectory(newAssemblyFolder);
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a multi-part optic from a template assembly. It opens the template, creates a
        /// fresh numbered folder, copies every file from the template's folder into it, inserts the
        /// copied assembly at argInsertPosition and grounds it. It then pushes height and
        /// edgelength into the sub-assembly and its parts, copies face optic attributes up to
        /// top-level context, and finally selects the new occurrence and updates the document. An
        /// assembly must be the active document.
        /// </summary>
        public static ComponentOccurrence CreateNewSubAssembly(TORDARIX_IControlParameters argIControl, string argMaterial, string TemplateFileName, string argType, string argName, Matrix argInsertPosition)
        {
            // The template is opened invisibly; the false argument keeps its window hidden.
            newPart = TORDARIX_Utility.InvApp.Documents.Open(TemplateFileName, false);
            asmDef = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition;
            string newName = "";
            if (!createAssemblyFolder(argType, ref newName))
            {
                return null;
            }
            // Copying the whole folder brings along every file stored next to the template, so the
            // copied assembly finds them beside itself. File.Copy does not overwrite, which is not
            // an issue here because the folder was just created.
            string[] filesArray = Directory.GetFiles(Path.GetDirectoryName(TemplateFileName));
            foreach (var file in filesArray)
            {
                File.Copy(file, Path.Combine(newName, Path.GetFileName(file)));
            }
            var newOccurrence = asmDef.Occurrences.Add(Path.Combine(newName, Path.GetFileName(TemplateFileName)), argInsertPosition);
            // Grounded, so the occurrence keeps its insert position and constraints can't move it.
            newOccurrence.Grounded = true;

            var newSubAssemblyDef = newOccurrence.Definition as AssemblyComponentDefinition;
            (newSubAssemblyDef.Document as AssemblyDocument).DisplayName = Path.GetFileName(newName);
            
            if (newSubAssemblyDef != null)
            {
                // Material and type are stored on the occurrence as attributes.
                newOccurrence.SetAttribute("TORDARIX_Material", argMaterial);
                newOccurrence.SetAttribute("TORDARIX_Type", argType);
                // Assign the simple control parameters to all occurrences
                TORDARIX_Parameter cpHeight = argIControl.ControlParameters.FirstOrDefault(cp => cp.Name == "height");
                TORDARIX_Parameter cpEdgeLength = argIControl.ControlParameters.FirstOrDefault(cp => cp.Name == "edgelength");

                PartComponentDefinition partDef = null;
                // Both parameters must exist; if either is missing, no size is changed. The
                // assembly's user parameters and each part's "length" and "width" model parameters
                // get the same values, and each part also gets material and type attributes.
                if (cpHeight != null && cpEdgeLength != null)
                {
                    newSubAssemblyDef.Parameters.UserParameters["height"].Value = Convert.ToDouble(cpHeight.Value.ToString());
                    newSubAssemblyDef.Parameters.UserParameters["edgelength"].Value = Convert.ToDouble(cpEdgeLength.Value.ToString());
                    foreach (ComponentOccurrence occ in newOccurrence.SubOccurrences)
                    {
                        partDef = occ.Definition as PartComponentDefinition;
                        if (partDef != null)
                        {
                            partDef.Parameters.ModelParameters["length"].Value = Convert.ToDouble(cpHeight.Value.ToString());
                            partDef.Parameters.ModelParameters["width"].Value = Convert.ToDouble(cpEdgeLength.Value.ToString());
                            occ.SetAttribute("TORDARIX_Material", argMaterial);
                            occ.SetAttribute("TORDARIX_Type", argType);
                        }
                    }
                }

                object dummy = null;
                FaceProxy backFaceProxy = null;
                ComponentOccurrenceProxy targetComponent;
                // For each face inside the sub-assembly that carries the optic set, a proxy of
                // that face is created in the top-level occurrence's context through the matching
                // sub-occurrence. Every attribute is copied onto the proxy, so searches at
                // assembly level find them.
                foreach (ComponentOccurrence occ in newSubAssemblyDef.Occurrences)
                {
                    foreach (SurfaceBodyProxy surfaceProxy in occ.SurfaceBodies)
                    {
                        foreach (FaceProxy faceProxy in surfaceProxy.Faces)
                        {

                            if (faceProxy.AttributeSets.OfType<AttributeSet>().FirstOrDefault(atts => atts.Name == "TORDARIX_Optic_Attributes") != null)
                            {
                                // FindSubOccurrence pairs this definition-level occurrence with
                                // its counterpart under newOccurrence by comparing definitions. A
                                // null result skips the face.
                                targetComponent = FindSubOccurrence(occ, newOccurrence);
                                if (targetComponent != null)
                                {
                                    targetComponent.CreateGeometryProxy(faceProxy.NativeObject, out dummy);
                                    backFaceProxy = dummy as FaceProxy;
                                    backFaceProxy.AttributeSets.Add("TORDARIX_Optic_Attributes", false);
                                    foreach (Attribute a in faceProxy.AttributeSets["TORDARIX_Optic_Attributes"].OfType<Attribute>())
                                    {
                                        backFaceProxy.AttributeSets["TORDARIX_Optic_Attributes"].Add(a.Name, a.ValueType, a.Value);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            // Select new Occurrence in Inventor

            (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).SelectSet.Select(newOccurrence);
            (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).Update2(true);
            // Redraw so the selection and the updated geometry appear.
            TORDARIX_Utility.InvApp.ActiveView.Update();
            return newOccurrence;
        }

        /// <summary>
        /// Creates a single-part optic from a part template in the active assembly. Order matters:
        /// the template is opened invisibly, given a name (optionally through a save dialog), has
        /// its sketch images repointed, is saved under the new name, closed, and only then
        /// inserted. Parameters, material, type-specific coatings and light-source or detector
        /// attributes are applied to the inserted occurrence afterwards. Returns the occurrence, or
        /// null when saving failed.
        /// </summary>
        public static ComponentOccurrence CreateNewOccurrence(TORDARIX_IControlParameters argIControl, string argMaterial, string TemplateFileName, string argType, string argName, Matrix argInsertPosition, TORDARIX_Coating selectedCoating)
        {
            // Snapshot of the control parameters, taken before any dialog runs.
            var cpList = argIControl.ControlParameters.ToList();

            AssemblyComponentDefinition asmDef = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition;
            Document newPart = null;

            newPart = TORDARIX_Utility.InvApp.Documents.Open(TemplateFileName, false);
            string newName = "";
            if (!createCurrentOccurrenceName(TemplateFileName, argName, ref newName))
            {
                return null;
            }
            // With user-defined save paths, the computed name is only a suggestion, and cancelling
            // the dialog keeps it. The title follows Language: German for "Deutsch", English
            // otherwise.
            if (LambdaSpectApplication.GeneralSettings.bUserdefinedComponentSavePaths)
            {
                SaveFileDialog objDialog = new SaveFileDialog();
                if (Language == "Deutsch")
                {
                    objDialog.Title = "LambdaSpect Bauteil speichern unter...";
                }
                else
                {
                    objDialog.Title = "LambdaSpect component save as...";
                }
                objDialog.FileName = newName;
                if (objDialog.ShowDialog(InvMainFrame) == System.Windows.Forms.DialogResult.OK)
                {
                    newName = objDialog.FileName;
                }
            }
            // Image sources keep a PNG next to the template with the same base name. It is copied
            // beside the new part, and the sketch image in the still-unsaved template document is
            // repointed before SaveAs, so the saved part references the copy. Failures are shown
            // in a message box, but creation continues.
            if (argType == "ImageSource")
            {
                var pathOrigImage = TemplateFileName.Replace(".ipt", ".png");
                var ext = ".png";
                try
                {
                    var pathNewImage = newName.Replace(".ipt", ext);
                    File.Copy(pathOrigImage, pathNewImage);
                    var ls = ((newPart as PartDocument).ComponentDefinition as PartComponentDefinition).Sketches["ImageLightsource"];
                    ls.DimensionsVisible = false;
                    var image = ls.SketchImages[1];
                    ReferencedOLEFileDescriptor descriptor = image.ReferencedFileDescriptor;
                    descriptor.FileDescriptor.ReplaceReference(pathNewImage);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            // Same image handling for planar detectors, using the "Detector" sketch.
            if (argType == "LS_DetectorPlanar")
            {
                try
                {
                    var pathOrigImage = TemplateFileName.Replace(".ipt", ".png");
                    var pathNewImage = newName.Replace(".ipt", ".png");
                    File.Copy(pathOrigImage, pathNewImage);
                    var ls = ((newPart as PartDocument).ComponentDefinition as PartComponentDefinition).Sketches["Detector"];
                    ls.DimensionsVisible = false;
                    var image = ls.SketchImages[1];
                    ReferencedOLEFileDescriptor descriptor = image.ReferencedFileDescriptor;
                    descriptor.FileDescriptor.ReplaceReference(pathNewImage);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }

            // An existing file at newName is never overwritten; that file is inserted instead, and
            // the edits made to the template are not saved. SilentOperation suppresses Inventor
            // dialogs during the save and is switched off again in finally, even when SaveAs
            // throws.
            if (!File.Exists(newName))
            {
                try
                {
                    TORDARIX_Utility.InvApp.SilentOperation = true;
                    newPart.SaveAs(newName, false);
                }
                catch
                {
                    MessageBox.Show("Error creating File " + newName, "TORDARIX LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                finally
                {
                    TORDARIX_Utility.InvApp.SilentOperation = false;
                }
            }
            // Closed with skipSave set to true, so the template file itself is never written back.
            newPart.Close(true);

            // Inserted from disk at newName, which is why the document had to be saved first.
            var newOccurrence = asmDef.Occurrences.Add(newName, argInsertPosition);
            // For a planar detector, the first face of the first body is tagged with the name
            // "<occurrence> / <transient key>" and a fresh GUID, and is registered in Detectors
            // under that GUID. If the face can't be reached, registration is skipped.
            if (argType == "LS_DetectorPlanar")
            {
                FaceProxy newDetectorBack = null;
                try
                {
                    newDetectorBack = newOccurrence.SurfaceBodies[1].Faces[1] as FaceProxy;
                }
                catch
                {
                    newDetectorBack = null;
                }
                if (newDetectorBack != null)
                {
                    var newGUID = Guid.NewGuid().ToString();
                    var Name = string.Format("{0} / {1}", newDetectorBack.ContainingOccurrence.Name, newDetectorBack.TransientKey.ToString());
                    newDetectorBack.SetAttribute("TORDARIX_LightDetector_Name", Name);
                    newDetectorBack.SetAttribute("TORDARIX_LightDetector_GUID", newGUID);
                    LambdaSpectApplication.Detectors.Add(newGUID, new TORDARIX_DetectorClass(newDetectorBack, Name, newGUID));
                }
            }
            newOccurrence.Grounded = true;

            var newPartDef = newOccurrence.Definition as PartComponentDefinition;
            (newPartDef.Document as PartDocument).DisplayName = Path.GetFileName(newName);
            if (newPartDef != null)
            {
                // Each control parameter is tried as a model parameter first, then as a user
                // parameter. A name found in neither, or a value that doesn't convert to double,
                // is skipped silently.
                if (cpList != null)
                {
                    foreach (var pm in cpList)
                    {
                        try
                        {
                            newPartDef.Parameters.ModelParameters[pm.Name].Value = Convert.ToDouble(pm.Value.ToString());
                        }
                        catch
                        {
                            try
                            {
                                newPartDef.Parameters.UserParameters[pm.Name].Value = Convert.ToDouble(pm.Value.ToString());
                            }
                            catch { }
                        }
                    }
                }

                AttributeManager attMgr = (TORDARIX_Utility.InvApp.ActiveDocument as Document).AttributeManager;

                // "-" is the "no glass" entry GetGlassData puts first in the combo box; it selects
                // the default material. Any other name sets the glass material and stores the name
                // as the material attribute.
                if (argMaterial != "-")
                {
                    newOccurrence.SetAttribute("TORDARIX_Material", argMaterial);
                    SetOccurrenceMaterial(newOccurrence, TORDARIX_Utility.materialType.Glass);
                }
                else
                {
                    SetOccurrenceMaterial(newOccurrence, TORDARIX_Utility.materialType.Default);
                }
                
                newOccurrence.SetAttribute("TORDARIX_Type", argType);
                // A lens array gets an empty marker attribute; only its presence matters.
                if (argIControl is TORDARIX_LensArray)
                {
                    newOccurrence.SetAttribute("TORDARIX_LensArray", "");
                }

                // For prisms: Set the reflection coating to 100% reflection
                if (argType == "Pentaprism")
                {
                    // Both reflecting faces are found through their TORDARIX_FaceName values on
                    // the part definition and receive the same encoded coating string.
                    string compCoat = TORDARIX_Beam.EncodeSimpleCoating(new double[] { 100, 0, 0 });
                    GetFaceByAttribute(newOccurrence, "TORDARIX_FaceName", "Reflect1", true).SetAttribute("Coating", compCoat);
                    GetFaceByAttribute(newOccurrence, "TORDARIX_FaceName", "Reflect2", true).SetAttribute("Coating", compCoat);
                }
                // For off axis parabolas
                if (argType == "OffAxisParabola")
                {
                    string compCoat = TORDARIX_Beam.EncodeSimpleCoating(new double[] { 100, 0, 0 });
                    // The reflector face gets the same full-reflection coating plus an empty
                    // TORDARIX_OffAxisParabola marker attribute.
                    FaceProxy cone = GetFaceByAttribute(newOccurrence, "TORDARIX_FaceName", "Reflector", true);
                    cone.SetAttribute("Coating", compCoat);
                    cone.SetAttribute("TORDARIX_OffAxisParabola", "");
                }
                // For asphere convex
                if (argType == "Asphere_simple_convex")
                {
                    // Each asphere type passes the new occurrence to its own regeneration routine.
                    TORDARIX_AsphericConvex.RegenerateAsphere(newOccurrence);
                }
                if (argType == "Asphere_simple_biconvex")
                {
                    TORDARIX_AsphericBiconvex.RegenerateAsphere(newOccurrence);
                }
                if (argType == "Asphere_complex")
                {
                    TORDARIX_ComplexAspheric.RegenerateAsphere(newOccurrence);
                }
                //For Ellipse
                if (argType == "Ellipse")
                {
                    string compCoat = TORDARIX_Beam.EncodeSimpleCoating(new double[] { 100, 0, 0 });
                    try
                    {
                        // Faces are sorted by area, largest first, so faces[1] is the
                        // second-largest face: areas 50, 20 and 5 put the coating on the face of
                        // area 20. Any failure, such as a body with a single face, leaves the part
                        // uncoated.
                        var faces = newOccurrence.SurfaceBodies[1].Faces.OfType<Face>().OrderByDescending(f => f.Evaluator.Area).ToArray();
                        faces[1].SetAttribute("Coating", compCoat);
                    }
                    catch
                    {
                    }
                }
                //For Parabola
                if (argType == "Parabola")
                {
                    string compCoat = TORDARIX_Beam.EncodeSimpleCoating(new double[] { 100, 0, 0 });
                    try
                    {
                        // Faces[1] is the first face of Inventor's 1-based collection, unlike the
                        // 0-based array index used for the ellipse above.
                        newOccurrence.SurfaceBodies[1].Faces[1].SetAttribute("Coating", compCoat);
                    }
                    catch
                    {
                    }
                }

                // Assign Coating to all faces of this part if a coating was selected
                if (selectedCoating != null)
                {
                    (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).Update2(true);
                    // The document and view are updated before the faces are enumerated, so the
                    // faces coated next belong to the updated geometry.
                    TORDARIX_Utility.InvApp.ActiveView.Update();

                    // Every face of every body gets the coating through SetCoatingToFace, which
                    // also applies a render style when that setting is on.
                    foreach (SurfaceBody surfaceBody in newOccurrence.SurfaceBodies)
                    {
                        foreach (FaceProxy faceProxy in surfaceBody.Faces)
                        {
                            SetCoatingToFace(faceProxy, selectedCoating);
                        }
                    }
                }
                //Light Sources Rectangle/Round
                if (argType == "LS_Template_round" || argType == "LS_Template_rect")
                {
                    // The template marks its emitting face with "TORDARIX_LightFace"; a match
                    // requires that attribute to hold "". Without such a face, no light-source
                    // defaults are written.
                    FaceProxy lightFace = GetFaceByAttribute(newOccurrence, "TORDARIX_LightFace", "", true);
                    if (lightFace != null)
                    {
                        // Default light-source setup: a new GUID, a named default spectrum,
                        // intensity 100, 10000 points, radial deviation 45, Lambertian direction
                        // and 100000 total rays. The face gets the light-face marker that
                        // AdjustSceneLighting looks for.
                        newOccurrence.SetAttribute("TORDARIX_LightSource_GUID", Guid.NewGuid().ToString());
                        newOccurrence.SetAttribute("TORDARIX_LightSource_SpectrumName", "CIE daylight fluorescent lamp");
                        newOccurrence.SetAttribute("TORDARIX_LightSource_Intensity", 100.0);
                        newOccurrence.SetAttribute("TORDARIX_LightSource_NumberOfPoints", 10000.0);
                        newOccurrence.SetAttribute("TORDARIX_LightSource_RadialDeviation", 45.0);
                        newOccurrence.SetAttribute("TORDARIX_LightSource_DirType", "LAMBERTIAN");
                        newOccurrence.SetAttribute("TORDARIX_LightSource_DistributionType", 1);
                        newOccurrence.SetAttribute("TORDARIX_LightSource_DebugRaysType", Inventor.ValueTypeEnum.kIntegerType, 0);
                        newOccurrence.SetAttribute("TORDARIX_LightSource_TotalRays", 100000.0);
                        newOccurrence.SetAttribute("TORDARIX_LightSource_DensityType", 0.0);
                        lightFace.SetAttribute("TORDARIX_LightSource_LightFace", "");
                    }


                    // The browser reloads its data so the new source appears, but only while the
                    // browser dialog is alive.
                    if ((LambdaSpectApplication.BrowserDialog != null) && (!LambdaSpectApplication.BrowserDialog.IsDisposed))
                    {
                        LambdaSpectApplication.BrowserDialog.LoadDocumentData();
                        LambdaSpectApplication.BrowserDialog.trvContentList.RefreshTreeView();
                    }
                }
                //Prepare Detector
                if (argType == "LS_DetectorSpherical")
                {
                    // The detector face is the face with the smallest area in the first body; with
                    // areas 12, 3 and 3, the first of the two faces of area 3 is chosen.
                    // Registration then follows the planar case: name, GUID and an entry in
                    // Detectors.
                    var sphereFaces = newOccurrence.SurfaceBodies[1].Faces.OfType<FaceProxy>().ToList();
                    var detectorFace = sphereFaces.FirstOrDefault(face => face.Evaluator.Area == sphereFaces.Min(f => f.Evaluator.Area));
                    var newGUID = Guid.NewGuid().ToString();
                    var Name = string.Format("{0} / {1}", detectorFace.ContainingOccurrence.Name, detectorFace.TransientKey.ToString());
                    detectorFace.SetAttribute("TORDARIX_LightDetector_Name", Name);
                    detectorFace.SetAttribute("TORDARIX_LightDetector_GUID", newGUID);
                    LambdaSpectApplication.Detectors.Add(newGUID, new TORDARIX_DetectorClass(detectorFace, Name, newGUID));
                }
                //Prepare Detector
                if (argType == "LS_DetectorPlanar")
                {
                    // A planar detector also carries a name "<occurrence> / <GUID>" and the GUID
                    // at occurrence level, stored as string attributes.
                    var newGUID = Guid.NewGuid().ToString();
                    var Name = string.Format("{0} / {1}", newOccurrence.Name, newGUID);
                    SaveAttribute(newOccurrence, "TORDARIX_LightDetector_Name", Name);
                    SaveAttribute(newOccurrence, "TORDARIX_LightDetector_GUID", newGUID);
                }
                // Grating attributes sit on faces of the part definition. Each one present is
                // copied to the assembly-context proxy, GratingType as a string and the others as
                // doubles. Attributes that are missing are skipped one by one.
                if (argType.Contains("Grating"))
                {
                    foreach (SurfaceBody surfaceBody in newOccurrence.SurfaceBodies)
                    {
                        foreach (FaceProxy faceProxy in surfaceBody.Faces)
                        {
                            if (faceProxy.NativeObject.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
                            {
                                if (faceProxy.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_NameIsUsed("GratingType"))
                                {
                                    SaveAttribute(faceProxy, "GratingType", faceProxy.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("GratingType").Value.ToString());
                                }
                                if (faceProxy.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_NameIsUsed("GrooveDensityX"))
                                {
                                    SaveAttribute(faceProxy, "GrooveDensityX", Inventor.ValueTypeEnum.kDoubleType, faceProxy.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("GrooveDensityX").Value);
                                }
                                if (faceProxy.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_NameIsUsed("GrooveDensityY"))
                                {
                                    SaveAttribute(faceProxy, "GrooveDensityY", Inventor.ValueTypeEnum.kDoubleType, faceProxy.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("GrooveDensityY").Value);
                                }
                                if (faceProxy.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_NameIsUsed("TransmissionPercent"))
                                {
                                    SaveAttribute(faceProxy, "TransmissionPercent", Inventor.ValueTypeEnum.kDoubleType, faceProxy.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TransmissionPercent").Value);
                                }
                                if (faceProxy.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_NameIsUsed("ReflectionPercent"))
                                {
                                    SaveAttribute(faceProxy, "ReflectionPercent", Inventor.ValueTypeEnum.kDoubleType, faceProxy.NativeObject.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("ReflectionPercent").Value);
                                }
                            }
                        }
                    }
                }
                // When an image was chosen, it is saved over the file that the "SourceImage"
                // sketch image references, and the reference is replaced inside a sketch edit.
                // When none was chosen, the template's image stays.
                if (argType == "ImageSource")
                {
                    TORDARIX_ImageLightSource cntrl = argIControl as TORDARIX_ImageLightSource;
                    Image img = null;
                    if (cntrl.SelectedImagePath != "") //if one isn't selected, use the one defined in the compoent
                    {
                        (newPartDef.Document as PartDocument).Update();
                        img = cntrl.selectedImage;
                        try
                        {
                            var ls = newPartDef.Sketches["ImageLightsource"];
                            ls.DimensionsVisible = false;
                            var image = ls.SketchImages["SourceImage"];
                            var path = image.ReferencedFileDescriptor.FullFileName;
                            img.Save(path);
                            ReferencedOLEFileDescriptor descriptor = image.ReferencedFileDescriptor;
                            newPartDef.Sketches["ImageLightsource"].Edit();
                            descriptor.FileDescriptor.ReplaceReference(path);
                            newPartDef.Sketches["ImageLightsource"].ExitEdit();
                            (newPartDef.Document as PartDocument).Update();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString());
                        }

                    }
                    // The image face is the one whose native face equals the sketch's planar
                    // entity, the plane the image sits on. That face gets the image-face marker,
                    // and the occurrence gets intensity 100, zero deviations, Lambertian direction
                    // and ray multiplier 1.
                    FaceProxy lightFace = newOccurrence.SurfaceBodies[1].Faces.OfType<FaceProxy>().FirstOrDefault(fc => ((System.Object)fc.NativeObject).Equals((System.Object)newPartDef.Sketches["ImageLightsource"].PlanarEntity));
                    if (lightFace != null)
                    {
                        newOccurrence.SetAttribute("TORDARIX_LightSource_GUID", Guid.NewGuid().ToString());
                        newOccurrence.SetAttribute("TORDARIX_LightSource_Intensity", 100.0);
                        newOccurrence.SetAttribute("TORDARIX_LightSource_DeviationX", 0.0);
                        newOccurrence.SetAttribute("TORDARIX_LightSource_DeviationY", 0.0);
                        newOccurrence.SetAttribute("TORDARIX_LightSource_DirType", "LAMBERTIAN");
                        newOccurrence.SetAttribute("TORDARIX_LightSource_RayMultiplier", 1.0);
                        lightFace.SetAttribute("TORDARIX_LightSource_ImageFace", "");
                    }
                    if ((LambdaSpectApplication.BrowserDialog != null) && (!LambdaSpectApplication.BrowserDialog.IsDisposed))
                    {
                        LambdaSpectApplication.BrowserDialog.LoadDocumentData();
                        LambdaSpectApplication.BrowserDialog.trvContentList.RefreshTreeView();
                    }
                }
            }
            (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).Update2(true);
            TORDARIX_Utility.InvApp.ActiveView.Update();
            return newOccurrence;
        }

        /// <summary>
        /// Choice passed to SetOccurrenceMaterial.
        /// </summary>
        internal enum materialType
        {
            Glass,
            Default
        }

        /// <summary>
        /// Materials are matched by a substring of their internal name: "1:Glass" for glass,
        /// otherwise "1:Default" below major version 17 and "1:Generic" from 17 on. Nothing changes
        /// when the part already has a matching material, and First throws when the document lists
        /// none. The change is made in the part document, so every occurrence of that part shows
        /// it.
        /// </summary>
        internal static void SetOccurrenceMaterial(ComponentOccurrence occ, materialType material)
        {
            string matString = (material == materialType.Glass) ? "1:Glass" : ((TORDARIX_Utility.InvApp.SoftwareVersion.Major < 17) ? "1:Default" : "1:Generic");
            if (!(occ.Definition.Document as PartDocument).ComponentDefinition.Material.InternalName.Contains(matString))
            {
                (occ.Definition.Document as PartDocument).ComponentDefinition.Material = (occ.Definition.Document as PartDocument).Materials.OfType<Material>().First(mat => mat.InternalName.Contains(matString));
            }
        }

        /// <summary>
        /// A null coating removes the face's "Coating" attribute and, with coating render styles
        /// on, resets the face to the body style. Otherwise a simple coating is written as its
        /// encoded reflection, transmission and absorption from the first CoatingData entry, and an
        /// advanced one by its InternalName. With render styles on, the face also gets an override
        /// style in the coating's colour. Render-style failures are logged, not thrown.
        /// </summary>
        internal static void SetCoatingToFace(FaceProxy faceProxy, TORDARIX_Coating selectedCoating)
        {
            if (selectedCoating == null)
            {
                myAttSet = null;
                if (faceProxy.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
                {
                    myAttSet = faceProxy.AttributeSets.get_Item("TORDARIX_Optic_Attributes");
                    if (myAttSet.get_NameIsUsed("Coating"))
                    {
                        myAttSet.get_Item("Coating").Delete();
                    }
                }
                if (LambdaSpectApplication.GeneralSettings.CoatingRenderstyles)
                {
                    try
                    {
                        faceProxy.NativeObject.SetRenderStyle(Inventor.StyleSourceTypeEnum.kBodyRenderStyle, System.Reflection.Missing.Value);
                    }
                    catch
                    {
                        TORDARIX_Utility.Log("Exception in SetCoatingToFace - faceProxy.NativeObject.SetRenderStyle(Inventor.StyleSourceTypeEnum.kBodyRenderStyle);");
                    }
                }
            }
            else
            {
                if (selectedCoating.CoatingType == CoatingTypeEnum.SimpleCoating)
                {
                    faceProxy.SetAttribute("Coating", Controls.frmOpticCoating.EncodeSimpleCoating(new double[] {
                                                            selectedCoating.CoatingData[0].Reflection,
                                                            selectedCoating.CoatingData[0].Transmission,
                                                            selectedCoating.CoatingData[0].Absorption}));
                }
                else
                {
                    faceProxy.SetAttribute("Coating", selectedCoating.InternalName);
                }
                if (LambdaSpectApplication.GeneralSettings.CoatingRenderstyles)
                {
                    var selectedColor = GetColorFromCoating(selectedCoating);
                    // The render style is fetched from the document that owns the face's body,
                    // which is the part, not the assembly.
                    var isPartDocument = faceProxy.NativeObject.SurfaceBody.ComponentDefinition.Document as Inventor.Document;
                    var coatingRenderStyle = GetRenderStyle(selectedColor, isPartDocument);
                    try
                    {
                        faceProxy.NativeObject.SetRenderStyle(Inventor.StyleSourceTypeEnum.kOverrideRenderStyle, coatingRenderStyle);
                    }
                    catch
                    {
                        TORDARIX_Utility.Log("Exception in SetCoatingToFace - faceProxy.NativeObject.SetRenderStyle(Inventor.StyleSourceTypeEnum.kOverrideRenderStyle, coatingRenderStyle);");
                    }
                }
            }
        }

        /// <summary>
        /// An advanced coating uses its override colour when bUseOverrideColor is set. Otherwise
        /// its reflection is sampled every 5 nm from 380 to 780 nm, giving 81 samples stored as
        /// wavelength/value pairs in 162 entries, and converted to a colour. A simple coating
        /// becomes a grey level: reflection 50 gives 0.5, and 255 × 0.5 = 127.5 truncates to 127.
        /// </summary>
        internal static Color GetColorFromCoating(TORDARIX_Coating selectedCoating)
        {
            List<double> argWaveAmp = new List<double>();
            Color color = Color.White;
            if (selectedCoating.CoatingType == CoatingTypeEnum.AdvancedCoating)
            {
                if (selectedCoating.bUseOverrideColor)
                {
                    color = selectedCoating.CoatingOverrideColor.AsSystemDrawingColor();
                }
                else
                {
                    // The coating's SearchList is emptied before the 81 lookups.
                    selectedCoating.SearchList.Clear();
                    for (int i = 380; i <= 780; i += 5)
                    {
                        argWaveAmp.Add(i);
                        argWaveAmp.Add(selectedCoating.GetValueAtWavelength(i, TORDARIX_Coating.QueryCoatingValueEnum.Reflection));
                    }
                    color = TORDARIX_SpectralColor.GetColorFromSpectrum(new TORDARIX_Spectrum { WaveArray = argWaveAmp.ToArray() }, TORDARIX_SpectralColor.CIEsystem);
                }
            }
            else
            {
                double colorNum = selectedCoating.CoatingData[0].Reflection / 100.00;
                color = Color.FromArgb((int)(255 * colorNum), (int)(255 * colorNum), (int)(255 * colorNum));
            }
            return color;
        }

        /// <summary>
        /// Matches by Definition equality, so when two sub-occurrences share a definition the first
        /// one wins. Any failure yields null.
        /// </summary>
        private static ComponentOccurrenceProxy FindSubOccurrence(ComponentOccurrence occInDefinition, ComponentOccurrence subAssembly)
        {
            try
            {
                return subAssembly.SubOccurrences.OfType<ComponentOccurrenceProxy>().FirstOrDefault(so => so.Definition.Equals(occInDefinition.Definition));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Applies an X-cube's height and edgelength the same way CreateNewSubAssembly does at
        /// creation. Both parameters must exist; the assembly gets the user parameters, and each
        /// part gets "length", "width" and the material attribute. The occurrence's own material
        /// attribute is set even when the parameters are missing.
        /// </summary>
        internal static void UpdateXCubeParameters(TORDARIX_XCube argXCubeControl, ComponentOccurrence argXCubeOccurrence, string argMaterial)
        {
            argXCubeOccurrence.SetAttribute("TORDARIX_Material", argMaterial);
            TORDARIX_Parameter cpHeight = argXCubeControl.ControlParameters.FirstOrDefault(cp => cp.Name == "height");
            TORDARIX_Parameter cpEdgeLength = argXCubeControl.ControlParameters.FirstOrDefault(cp => cp.Name == "edgelength");

            PartComponentDefinition partDef = null;
            var argXCubeDef = argXCubeOccurrence.Definition as AssemblyComponentDefinition;
            if (cpHeight != null && cpEdgeLength != null)
            {
                argXCubeDef.Parameters.UserParameters["height"].Value = Convert.ToDouble(cpHeight.Value.ToString());
                argXCubeDef.Parameters.UserParameters["edgelength"].Value = Convert.ToDouble(cpEdgeLength.Value.ToString());
                foreach (ComponentOccurrence occ in argXCubeOccurrence.SubOccurrences)
                {
                    partDef = occ.Definition as PartComponentDefinition;
                    if (partDef != null)
                    {
                        partDef.Parameters.ModelParameters["length"].Value = Convert.ToDouble(cpHeight.Value.ToString());
                        partDef.Parameters.ModelParameters["width"].Value = Convert.ToDouble(cpEdgeLength.Value.ToString());
                        occ.SetAttribute("TORDARIX_Material", argMaterial);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes every control parameter into the occurrence's definition. For parts, a model
        /// parameter is tried first, then a user parameter; for assemblies, only user parameters
        /// are tried. Unknown names and values that don't convert are skipped. The material
        /// attribute is written last, whatever happened before.
        /// </summary>
        public static void UpdateOccurrenceParameter(TORDARIX_IControlParameters argIControl, ComponentOccurrence argOccurrence, string argMaterial)
        {
            foreach (var pm in argIControl.ControlParameters)
            {
                if (argOccurrence.Definition is PartComponentDefinition)
                {
                    try
                    {
                        (argOccurrence.Definition as PartComponentDefinition).Parameters.ModelParameters[pm.Name].Value = Convert.ToDouble(pm.Value.ToString());
                    }
                    catch
                    {
                        try
                        {
                            // LensArrayOnBothSides is a boolean user parameter set from Value ==
                            // 1. Turning it on copies the front face's override render style to
                            // the back face, so both sides look alike; turning it off returns the
                            // back face to the part style. The faces are found by their
                            // LensArrayRect_Front and LensArrayRect_Back attributes.
                            if (pm.Name == "LensArrayOnBothSides")
                            {
                                (argOccurrence.Definition as PartComponentDefinition).Parameters.UserParameters[pm.Name].Value = (pm.Value == 1);
                                Face back = (argOccurrence.Definition as PartComponentDefinition).SurfaceBodies[1].Faces.OfType<Face>().FirstOrDefault(face => (face.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes") && face.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_NameIsUsed("LensArrayRect_Back")));
                                if (pm.Value == 1)
                                {
                                    Face front = (argOccurrence.Definition as PartComponentDefinition).SurfaceBodies[1].Faces.OfType<Face>().FirstOrDefault(face => (face.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes") && face.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_NameIsUsed("LensArrayRect_Front")));
                                    if (front != null && back != null)
                                    {
                                        var renderStyle = front.GetRenderStyle(out StyleSourceTypeEnum newStyleSourceType);
                                        if (newStyleSourceType == StyleSourceTypeEnum.kOverrideRenderStyle && renderStyle != null)
                                            back.SetRenderStyle(StyleSourceTypeEnum.kOverrideRenderStyle, renderStyle);
                                    }
                                }
                                else
                                {
                                    if (back != null)
                                    {
                                        back.SetRenderStyle(StyleSourceTypeEnum.kPartRenderStyle, System.Reflection.Missing.Value);
                                    }
                                }
                            }
                            else
                            { 
                                (argOccurrence.Definition as PartComponentDefinition).Parameters.UserParameters[pm.Name].Value = Convert.ToDouble(pm.Value.ToString());
                            }
                        }
                        catch
                        { }
                    }
                }
                else if (argOccurrence.Definition is AssemblyComponentDefinition)
                {
                    try
                    {
                        (argOccurrence.Definition as AssemblyComponentDefinition).Parameters.UserParameters[pm.Name].Value = Convert.ToDouble(pm.Value.ToString());
                    }
                    catch { }
                }
            }
            argOccurrence.SetAttribute("TORDARIX_Material", argMaterial);
        }

        /// <summary>
        /// The name comes from the occurrence's material attribute, falling back to the configured
        /// default glass. Only Glass items in the combo are compared, exactly or after trimming.
        /// The result is null when nothing matches, for example for the "-" entry.
        /// </summary>
        public static Glass GetOccurrenceGlass(ComboBox argCombo, ComponentOccurrence argOccurrence)
        {
            string name = argOccurrence.GetAttribute<string>("TORDARIX_Material", LambdaSpectApplication.GeneralSettings.DefaultGlassName);
            foreach (var item in argCombo.Items)
            {
                if (item is Glass)
                {
                    if ((item as Glass).Name == name || (item as Glass).Name.Trim() == name.Trim())
                    {
                        return (item as Glass);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns "" when the optic set or its TORDARIX_Type attribute is missing, otherwise the
        /// stored type string, such as "Pentaprism".
        /// </summary>
        public static string CheckOccurenceType(ComponentOccurrence argOccurrence)
        {
            if (argOccurrence.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
            {
                if (argOccurrence.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_NameIsUsed("TORDARIX_Type"))
                {
                    var type = argOccurrence.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TORDARIX_Type").Value.ToString();
                    return type;
                }
            }
            return "";
        }

        /// <summary>
        /// Convenience overload that always adds the "-" entry.
        /// </summary>
        public static void GetGlassData(ComboBox argCombo, Glass argSelectedGlass)
        {
            GetGlassData(argCombo, argSelectedGlass, true);
        }

        /// <summary>
        /// Refills the combo: the optional "-" first, then all glasses grouped by manufacturer,
        /// largest first. Without a selection, it selects a glass found by a fixed name, or else
        /// the first item, which is "-" when that entry was added. A null GlassData leaves the
        /// combo untouched, and any exception is swallowed.
        /// </summary>
        public static void GetGlassData(ComboBox argCombo, Glass argSelectedGlass, bool argAddEmptyItem)
        {
            try
            {
                if (GlassData != null)
                {
                    argCombo.Items.Clear();
                    if (argAddEmptyItem)
                    {
                        argCombo.Items.Add("-");
                    }
                    foreach (var glass in GlassData.OrderByDescending(mfg => mfg.Glasses.Count).SelectMany(mfg => mfg.Glasses))
                    {
                        argCombo.Items.Add(glass);
                    }
                    if (argSelectedGlass == null)
                    {
                        var defaultGlass = argCombo.Items.OfType<Glass>().FirstOrDefault(item => item.Name.TrimEnd() == " K7");
                        if (defaultGlass != null)
                        {
                            argCombo.SelectedIndex = argCombo.Items.IndexOf(defaultGlass);
                        }
                        else
                        {
                            if (argCombo.Items.Count > 0)
                                argCombo.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        argCombo.SelectedItem = argSelectedGlass;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the path unchanged when it is narrower than Length pixels. Otherwise it adds
        /// leading folders one at a time and keeps the longest prefix that still fits, followed by
        /// "...\" and the file name, so a too-wide "C:\a\b\c\f.txt" might become "C:\a\...\f.txt".
        /// The result is "" when even the first folder with "...\" and the file name is too wide.
        /// </summary>
        public static string PathShorten(string Path, int Length, System.Drawing.Font TextFont)
        {
            string[] Folders = Path.Split('\\');
            StringBuilder NewPath = new StringBuilder(Path.Length);
            string File = Folders[Folders.Length - 1];
            string Newstring = "";
            if (TextRenderer.MeasureText(Path, TextFont).Width < Length)
            {
                return Path;
            }
            else
            {
                for (int i = 0; i < Folders.Length - 1; i++)
                {
                    NewPath.Append(Folders[i] + @"\");
                    if (!(TextRenderer.MeasureText(NewPath + @"...\" + File, TextFont).Width < Length))
                    {
                        return Newstring;
                    }
                    Newstring = NewPath + @"...\" + File;
                }
            }
            return Newstring;
        }

        /// <summary>
        /// Accepts a part document or an occurrence of a part; any other object shows a message and
        /// returns. The property is looked up by name in the fourth entry of the 1-based
        /// PropertySets collection, added when missing and overwritten otherwise. The part document
        /// is saved at once, so each call writes the file.
        /// </summary>
        internal static void SetIProperty(object InventorObject, string sPropertyName, string sPropertyValue)
        {
            PartDocument partDoc;
            Property iProp;

            partDoc = null;
            if (InventorObject is PartDocument)
            {
                partDoc = InventorObject as PartDocument;
            }
            else if (InventorObject is ComponentOccurrence)
            {
                partDoc = (InventorObject as ComponentOccurrence).Definition.Document as PartDocument;
            }
            else
            {
                MessageBox.Show("TORDARIX_Utility.SetIProperty only supports Inventor.PartDocument or Inventor.ComponentOccurrence!");
                return;
            }

            iProp = partDoc.PropertySets[4].OfType<Property>().FirstOrDefault(iPr => iPr.Name == sPropertyName);
            if (iProp == null)
            {
                iProp = partDoc.PropertySets[4].Add(sPropertyValue, sPropertyName, System.Reflection.Missing.Value);
            }
            else 
            { 
                iProp.Value = sPropertyValue;
            }
            partDoc.Save();
        }

        /// <summary>
        /// Keeps the start and end of the text around "..." until it fits targetWidth pixels. Both
        /// halves start at half the length and lose one character in turn, left first: "abcdefgh"
        /// gives "abcd...efgh", then "abc...efgh", then "abc...fgh", and so on. Text that already
        /// fits is returned as is.
        /// </summary>
        public static string FitStringToWidth(string inputString, Font inputStringFont, int targetWidth)
        {
            int inputWidth = TextRenderer.MeasureText(inputString, inputStringFont).Width;
            if (inputWidth <= targetWidth) return inputString;

            bool bLoop = true;
            int removeLeft = inputString.Length / 2;
            int removeRight = inputString.Length - removeLeft;
            StringBuilder sb = null;
            int sbWidth = 0;
            int iTry = 0;

            while (bLoop)
            {
                sb = new StringBuilder();
                sb.Append(inputString.Substring(0, removeLeft));
                sb.Append("...");
                sb.Append(inputString.Substring(inputString.Length - removeRight, removeRight));
                sbWidth = TextRenderer.MeasureText(sb.ToString(), inputStringFont).Width;
                if (sbWidth > targetWidth)
                {
                    if (iTry % 2 == 0) removeLeft--;
                    else removeRight--;
                }
                else
                {
                    bLoop = false;
                }
                iTry++;
            }

            return sb.ToString();
        }
        /// <summary>
        /// Reads from the shared "TORDARIX_Optic_Attributes" set. A missing attribute or a failed
        /// cast returns default(T), and the cast error is logged.
        /// </summary>
        internal static T GetAttribute<T>(Inventor.AttributeSets attributeSets, string AttributeName)
        {
            myAttSet = null;
            if (attributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
            {
                myAttSet = attributeSets.get_Item("TORDARIX_Optic_Attributes");
                if (myAttSet != null && myAttSet.get_NameIsUsed(AttributeName))
                {
                    try
                    {
                        // (T) applied to an object is an unboxing cast, so T must match the stored
                        // type exactly. Reading a double attribute as int throws; the exception is
                        // logged and default(T) is returned.
                        return (T)myAttSet.get_Item(AttributeName).Value;
                    }
                    catch (Exception ex)
                    {
                        Log(ex.ToString());
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Same lookup as the overload above, but a missing attribute or a failed cast returns the
        /// caller's DefaultValue.
        /// </summary>
        internal static T GetAttribute<T>(Inventor.AttributeSets attributeSets, string AttributeName, T DefaultValue)
        {
            myAttSet = null;
            if (attributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
            {
                myAttSet = attributeSets.get_Item("TORDARIX_Optic_Attributes");
                if (myAttSet != null && myAttSet.get_NameIsUsed(AttributeName))
                {
                    try
                    {
                        return (T)myAttSet.get_Item(AttributeName).Value;
                    }
                    catch (Exception ex)
                    {
                        Log(ex.ToString());
                    }
                }
            }
            return DefaultValue;
        }

        /// <summary>
        /// Shortcut that stores the value as a string attribute.
        /// </summary>
        public static bool SaveAttribute(object InventorObject, string AttributeName, object AttributeValue)
        {
            return SaveAttribute(InventorObject, AttributeName, Inventor.ValueTypeEnum.kStringType, AttributeValue);
        }

        /// <summary>
        /// Dispatches on the kind of object. Face proxies, occurrences, assembly definitions and
        /// edge proxies are supported; any other object returns false without writing.
        /// </summary>
        public static bool SaveAttribute(object InventorObject, string AttributeName, Inventor.ValueTypeEnum ValueType, object AttributeValue)
        {
            if (InventorObject is FaceProxy)
            {
                return SetAttribute((InventorObject as FaceProxy).AttributeSets, AttributeName, ValueType, AttributeValue);
            }
            else if (InventorObject is ComponentOccurrence)
            {
                return SetAttribute((InventorObject as ComponentOccurrence).AttributeSets, AttributeName, ValueType, AttributeValue);
            }
            else if (InventorObject is AssemblyComponentDefinition)
            {
                return SetAttribute((InventorObject as AssemblyComponentDefinition).AttributeSets, AttributeName, ValueType, AttributeValue);
            }
            else if (InventorObject is EdgeProxy)
            {
                return SetAttribute((InventorObject as EdgeProxy).AttributeSets, AttributeName, ValueType, AttributeValue);
            }
            return false;
        }

        /// <summary>
        /// Finds or creates the optic set, then either updates the named attribute or adds it.
        /// Doubles and integers pass through Convert first, so 5 given for kDoubleType is stored as
        /// 5.0. An existing attribute keeps its original value type; only its value changes. A
        /// ValueType outside the handled ones writes nothing but still returns true, and any
        /// exception returns false.
        /// </summary>
        internal static bool SetAttribute(Inventor.AttributeSets argAttSets, string AttributeName, Inventor.ValueTypeEnum ValueType, object AttributeValue)
        {
            try
            {
                myAttSet = null;
                if (argAttSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
                {
                    myAttSet = argAttSets.get_Item("TORDARIX_Optic_Attributes");
                }
                else
                {
                    myAttSet = argAttSets.Add("TORDARIX_Optic_Attributes", false);
                }
                if (myAttSet.get_NameIsUsed(AttributeName))
                {
                    switch (ValueType)
                    {
                        case ValueTypeEnum.kStringType:
                        case ValueTypeEnum.kBooleanType:
                        case ValueTypeEnum.kByteArrayType:
                            myAttSet.get_Item(AttributeName).Value = AttributeValue;
                            break;
                        case ValueTypeEnum.kDoubleType:
                            myAttSet.get_Item(AttributeName).Value = Convert.ToDouble(AttributeValue);
                            break;
                        case ValueTypeEnum.kIntegerType:
                            myAttSet.get_Item(AttributeName).Value = Convert.ToInt32(AttributeValue);
                            break;
                    }

                }
                else
                {
                    switch (ValueType)
                    {
                        case ValueTypeEnum.kStringType:
                        case ValueTypeEnum.kBooleanType:
                        case ValueTypeEnum.kByteArrayType:
                            myAttSet.Add(AttributeName, ValueType, AttributeValue);
                            break;
                        case ValueTypeEnum.kDoubleType:
                            myAttSet.Add(AttributeName, ValueType, Convert.ToDouble(AttributeValue));
                            break;
                        case ValueTypeEnum.kIntegerType:
                            myAttSet.Add(AttributeName, ValueType, Convert.ToInt32(AttributeValue));
                            break;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Scratch fields shared by GetAttribute, SetAttribute, SetCoatingToFace and
        /// InitializeNewItem. Each call overwrites them, so their values only mean something inside
        /// the call that set them.
        /// </summary>
        private static AttributeSet myAttSet = null;
        private static ComponentOccurrence occ = null;
        private static FaceProxy face = null;
        private static EdgeProxy edge = null;

        /// <summary>
        /// Makes sure the object has an optic attribute set, then writes the defaults for the given
        /// browser category. Occurrences, face proxies and edge proxies are accepted; any other
        /// object returns false. Categories without defaults, such as LightSourceImage, only get
        /// the set. Every accepted object returns true, whether or not the individual writes
        /// succeeded.
        /// </summary>
        public static bool InitializeNewItem(object InventorObject, TORDARIX_TreeViewFolder.OpticDataTypesEnum type)
        {
            myAttSet = null;
            occ = null;
            face = null;
            edge = null;
            if (InventorObject is ComponentOccurrence)
            {
                occ = InventorObject as ComponentOccurrence;
                if (occ.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
                {
                    myAttSet = occ.AttributeSets.get_Item("TORDARIX_Optic_Attributes");
                }
                else
                {
                    myAttSet = occ.AttributeSets.Add("TORDARIX_Optic_Attributes", false);
                }

            }
            else if (InventorObject is FaceProxy)
            {
                face = InventorObject as FaceProxy;
                if (face.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
                {
                    myAttSet = face.AttributeSets.get_Item("TORDARIX_Optic_Attributes");
                }
                else
                {
                    myAttSet = face.AttributeSets.Add("TORDARIX_Optic_Attributes", false);
                }
            }
            else if (InventorObject is EdgeProxy)
            {
                edge = InventorObject as EdgeProxy;
                if (edge.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
                {
                    myAttSet = edge.AttributeSets.get_Item("TORDARIX_Optic_Attributes");
                }
                else
                {
                    myAttSet = edge.AttributeSets.Add("TORDARIX_Optic_Attributes", false);
                }
            }
            else
                return false;

            bool bSuccess = true;
            if (myAttSet != null)
            {
                switch (type)
                {
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Coating:
                        // Coating defaults come from the last used coating in the app settings. An
                        // empty entry falls back to "R: 0 T: 100 A: 0" and a zero refractive index
                        // to 1.5; the index is only written to the settings object. The coating
                        // built here uses entries 0 and 2 of the decoded values.
                        var appSettings = new AppSettings();
                        if (appSettings.Settings.lastUsedCoating == "")
                            appSettings.Settings.lastUsedCoating = "R: 0 T: 100 A: 0";
                        if (appSettings.Settings.lastUsedCoatingRefIndex == 0D)
                            appSettings.Settings.lastUsedCoatingRefIndex = 1.5D;
                        var coatingValues = Controls.frmOpticCoating.DecodeSimpleCoating(appSettings.Settings.lastUsedCoating);
                        SetCoatingToFace(InventorObject as FaceProxy, new TORDARIX_Coating(coatingValues[0], coatingValues[2]));
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Grating:
                        // Grating defaults: transmission type, 1000 grooves along X and none along
                        // Y, 50 % transmission and 95 % reflection, all but the type stored as
                        // doubles.
                        SaveAttribute(InventorObject, "GratingType", "Transmission");
                        SaveAttribute(InventorObject, "GrooveDensityX", Inventor.ValueTypeEnum.kDoubleType, 1000.0);
                        SaveAttribute(InventorObject, "GrooveDensityY", Inventor.ValueTypeEnum.kDoubleType, 0.0);
                        SaveAttribute(InventorObject, "TransmissionPercent", Inventor.ValueTypeEnum.kDoubleType, 50.0);
                        SaveAttribute(InventorObject, "ReflectionPercent", Inventor.ValueTypeEnum.kDoubleType, 95.0);
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Scattering:
                        SaveAttribute(InventorObject, "ScatteringWeight", Inventor.ValueTypeEnum.kIntegerType, 0);
                        break;
                    // Light-source defaults: a new GUID, the default spectrum name, intensity 100,
                    // 10000 points, radial deviation 45, Lambertian direction, distribution type
                    // 1, debug rays 0, 10000 total rays and density type 0.
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSource:
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_GUID", Inventor.ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_SpectrumName", Inventor.ValueTypeEnum.kStringType, "CIE daylight fluorescent lamp");
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_Intensity", Inventor.ValueTypeEnum.kDoubleType, 100.0);
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_NumberOfPoints", Inventor.ValueTypeEnum.kDoubleType, 10000.0);
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_RadialDeviation", Inventor.ValueTypeEnum.kDoubleType, 45.0);
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_DirType", Inventor.ValueTypeEnum.kStringType, "LAMBERTIAN");
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_DistributionType", Inventor.ValueTypeEnum.kIntegerType, 1);
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_DebugRaysType", Inventor.ValueTypeEnum.kIntegerType, 0);
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_TotalRays", Inventor.ValueTypeEnum.kDoubleType, 10000.0);
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_DensityType", Inventor.ValueTypeEnum.kDoubleType, 0.0);
                        break;

                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourceImage:
                        break;

                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourceIES:
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_GUID", Inventor.ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_SpectrumName", Inventor.ValueTypeEnum.kStringType, "CIE daylight fluorescent lamp");
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourcePoint:
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_GUID", Inventor.ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_SpectrumName", Inventor.ValueTypeEnum.kStringType, "CIE daylight fluorescent lamp");
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourceFace:
                        SaveAttribute(InventorObject, "TORDARIX_LightSource_LightFace", Inventor.ValueTypeEnum.kStringType, "");
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Material:
                        SaveAttribute(InventorObject, "TORDARIX_Material", ValueTypeEnum.kStringType, LambdaSpectApplication.GeneralSettings.DefaultGlassName);
                        break;
                    // The detector name uses the face field, so this category expects a FaceProxy.
                    // The name follows the "<occurrence> / <transient key>" form used by the other
                    // detector paths.
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Detector:
                        SaveAttribute(InventorObject, "TORDARIX_LightDetector_Name", Inventor.ValueTypeEnum.kStringType, string.Format("{0} / {1}", face.ContainingOccurrence.Name, face.TransientKey.ToString()));
                        SaveAttribute(InventorObject, "TORDARIX_LightDetector_GUID", Inventor.ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
                        break;
                    default:
                        break;
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Copies a face's Coating attribute, and RefractiveIndex if present, to the matching face
        /// in the other elements of an occurrence pattern. It returns false when the face's
        /// parent's parent is not an occurrence, or the face has no optic set or no Coating.
        /// Existing values on the targets are deleted first, so Add can't clash. The break limits
        /// the copy to the first pattern of the active assembly; the result is true whenever the
        /// loop is reached.
        /// </summary>
        public static bool CopyCoatingToPattern(FaceProxy argFace)
        {
            var argOcc = argFace.Parent.Parent as ComponentOccurrence;
            if (argOcc == null) return false;

            AttributeSet argAttSet = null;
            if (argFace.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
            {
                argAttSet = argFace.AttributeSets.get_Item("TORDARIX_Optic_Attributes");
            }
            else
                return false;
            Inventor.Attribute argAtt;
            if (argAttSet.get_NameIsUsed("Coating"))
                argAtt = argAttSet.get_Item("Coating");
            else return false;
            Inventor.Attribute argAttRI;
            if (argAttSet.get_NameIsUsed("RefractiveIndex"))
                argAttRI = argAttSet.get_Item("RefractiveIndex");
            else argAttRI = null;

            object dummy;
            FaceProxy newProxy = null;
            AttributeSet myAttSet = null;
            foreach (OccurrencePattern pattern in (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition.OccurrencePatterns)
            {
                foreach (OccurrencePatternElement patternElement in pattern.OccurrencePatternElements)
                {
                    // Only the first occurrence of each pattern element is used, and the element
                    // holding the source occurrence is skipped.
                    var occ = patternElement.Occurrences[1];
                    if (occ == argOcc)
                    {
                    }
                    else
                    {
                        // CreateGeometryProxy maps the part-level face into the other occurrence's
                        // context. A null proxy is skipped.
                        occ.CreateGeometryProxy(argFace.NativeObject, out dummy);
                        newProxy = dummy as FaceProxy;
                        if (newProxy != null)
                        {
                            if (newProxy.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes"))
                            {
                                myAttSet = newProxy.AttributeSets.get_Item("TORDARIX_Optic_Attributes");
                            }
                            else
                            {
                                myAttSet = newProxy.AttributeSets.Add("TORDARIX_Optic_Attributes", false);
                            }
                            if (myAttSet.get_NameIsUsed("Coating"))
                                myAttSet.get_Item("Coating").Delete();
                            if (myAttSet.get_NameIsUsed("RefractiveIndex"))
                                myAttSet.get_Item("RefractiveIndex").Delete();
                            myAttSet.Add("Coating", argAtt.ValueType, argAtt.Value);
                            if (argAttRI != null)
                                myAttSet.Add("RefractiveIndex", argAttRI.ValueType, argAttRI.Value);
                        }
                    }
                }
                break;
            }
            return true;
        }

        /// <summary>
        /// Deep copy made by serializing to bytes and reading them back, so T must be supported by
        /// TORDARIX_Serialization. Failures are logged and return default(T).
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            try
            {
                var bytes = TORDARIX_Serialization.writeByteArray(obj);
                return TORDARIX_Serialization.readByteArray<T>(bytes);
            }
            catch (System.Exception ex)
            {
                Log(ex.ToString());
            }
            return default(T);
        }

        /// <summary>
        /// Scans the active assembly for objects whose optic set holds any
        /// TORDARIX_LightDetector_Name, since "*" matches any value, and registers each face under
        /// its GUID in Detectors. Non-face results, faces whose occurrence can't be read, and
        /// suppressed occurrences are skipped, and a GUID already registered is left alone. Any
        /// other exception, such as a missing GUID attribute, ends the scan silently.
        /// </summary>
        public static void FindDetectorsInAssembly()
        {
            try
            {
                FaceProxy foundFace = null;
                ComponentOccurrence occ = null;
                AssemblyDocument asmDoc = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument);
                string naam;
                foreach (Object Item in asmDoc.AttributeManager.FindObjects("TORDARIX_Optic_Attributes", "TORDARIX_LightDetector_Name", "*"))
                {
                    foundFace = (Item as FaceProxy);
                    if (foundFace != null)
                    {
                        try
                        {
                            occ = foundFace.ContainingOccurrence;
                        }
                        catch
                        {
                            occ = null;
                        }
                        if (occ != null)
                        {
                            if (occ.Suppressed == true) continue;
                            naam = foundFace.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TORDARIX_LightDetector_GUID").Value.ToString();
                            if (!(LambdaSpectApplication.Detectors.ContainsKey(naam)))
                            {
                                LambdaSpectApplication.Detectors.Add(naam, new TORDARIX_DetectorClass(foundFace, foundFace.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TORDARIX_LightDetector_Name").Value.ToString(), foundFace.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TORDARIX_LightDetector_GUID").Value.ToString()));
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Layout "&lt;part folder&gt;\Detectors\&lt;assembly name&gt;\RayData\&lt;timestamp&gt;",
        /// built from the part's file folder and the parent assembly's file name without extension.
        /// "C:\P\Det.ipt" in "C:\P\Top.iam" with stamp T gives "C:\P\Detectors\Top\RayData\T". An
        /// empty timestamp is replaced by the current one, and a null occurrence returns "".
        /// </summary>
        public static string CreateSqlraydataPath(ComponentOccurrence oPartOcc, string timestamp = "")
        {
            string sSQLRaydataPath = "";
            string sPartFilename = "";

            if (oPartOcc != null)
            {
                sPartFilename = (oPartOcc.Definition.Document as PartDocument).FullFileName;
                if (timestamp == "")
                {
                    timestamp = CreateTimeStampString();
                }
                sSQLRaydataPath = Path.GetDirectoryName(sPartFilename) + @"\Detectors\" + System.IO.Path.GetFileNameWithoutExtension((oPartOcc.Parent.Document as AssemblyDocument).FullFileName) + @"\RayData\" + timestamp;
            }
            
            return sSQLRaydataPath;
        }

        /// <summary>
        /// Same root as CreateSqlraydataPath, then the part name, "GPU" or "CPU", and the
        /// timestamp. "C:\P\Det.ipt" in "Top.iam" with bGPU true gives
        /// "C:\P\Detectors\Top\Det\GPU\&lt;timestamp&gt;".
        /// </summary>
        public static string CreateDetectorPath(ComponentOccurrence oPartOcc, bool bGPU = true, string timestamp = "")
        {
            string sDetectorPath = "";
            string sPartFilename = "";

            if (oPartOcc != null)
            {
                sPartFilename = (oPartOcc.Definition.Document as PartDocument).FullFileName;
                if (timestamp == "")
                {
                    timestamp = CreateTimeStampString();
                }
                sDetectorPath = Path.GetDirectoryName(sPartFilename) + @"\Detectors\" + System.IO.Path.GetFileNameWithoutExtension((oPartOcc.Parent.Document as AssemblyDocument).FullFileName) + @"\" +
                    System.IO.Path.GetFileNameWithoutExtension(sPartFilename) + @"\" + (bGPU ? @"GPU" : @"CPU") + @"\" + timestamp;
            }

            return sDetectorPath;
        }

        /// <summary>
        /// Fourteen digits in yyyyMMddHHmmss order, every part after the year padded to two digits,
        /// so stamps sort chronologically as plain strings. Each part reads DateTime.Now
        /// separately.
        /// </summary>
        public static string CreateTimeStampString()
        {
            return System.DateTime.Now.Year.ToString() + string.Format("{0:00}", System.DateTime.Now.Month) + string.Format("{0:00}", System.DateTime.Now.Day) + string.Format("{0:00}", System.DateTime.Now.Hour) + string.Format("{0:00}", System.DateTime.Now.Minute) + string.Format("{0:00}", System.DateTime.Now.Second);
        }

        /// <summary>
        /// Draws an arrow at each impact point in one node of a new client graphics collection
        /// named "SunAngle&lt;guid&gt;". The arrow is a shaft of radius 0.005 running 10 units
        /// along the sun vector, unioned with a cone whose base of radius 0.007 sits at the shaft's
        /// far end and whose tip lies 1 unit from the impact point. The vector object passed in is
        /// normalized in place. Any failure stops drawing silently, and the view is refreshed
        /// either way.
        /// </summary>
        public static void CreateConeGraphics(Vector argSunVector, System.Collections.Generic.List<Point> argImpactPoints)
        {
            AssemblyDocument oAssem = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument);
            AssemblyComponentDefinition oAsmDef = oAssem.ComponentDefinition;

            System.Guid newGuid = System.Guid.NewGuid();
            ClientGraphics oClientGraphic = null;
            try
            {
                oClientGraphic = oAsmDef.ClientGraphicsCollection["SunAngle" + newGuid.ToString()];
                oClientGraphic.Delete();
            }
            catch { }
            Vector diffVector = null;
            diffVector = argSunVector;
            try
            {
                diffVector.Normalize();
                // Uses the cached _invApp directly; the InvApp read at the top of the method has
                // filled it.
                var transGeo = _invApp.TransientGeometry;
                Point startDia = null;
                Point endDia = null;
               
                //build a cone point at all impact point
                oClientGraphic = oAsmDef.ClientGraphicsCollection.Add("SunAngle" + newGuid.ToString());
                GraphicsNode oGraphNodeCone = oClientGraphic.AddNode(1);

                TransientBRep transBrep = _invApp.TransientBRep;
                foreach (Point argPoint in argImpactPoints)
                {
                    endDia = _invApp.TransientGeometry.CreatePoint(argPoint.X, argPoint.Y, argPoint.Z);
                    startDia = _invApp.TransientGeometry.CreatePoint(argPoint.X, argPoint.Y, argPoint.Z);

                    diffVector.Normalize();
                    diffVector.ScaleBy(10);
                    endDia.TranslateBy(diffVector);
                    SurfaceBody surfBodyCylinder = transBrep.CreateSolidCylinderCone(startDia, endDia, 0.005, 0.005, 0.005);

                    diffVector.Normalize();
                    startDia.TranslateBy(diffVector);
                    SurfaceBody surBodyCone = transBrep.CreateSolidCylinderCone(endDia, startDia, 0.007, 0.007, 0.0);
                    transBrep.DoBoolean(surfBodyCylinder, surBodyCone, BooleanTypeEnum.kBooleanTypeUnion);
                    SurfaceGraphics oSurfGraphic = oGraphNodeCone.AddSurfaceGraphics(surfBodyCylinder);
                }
            }
            catch
            {
            }
            _invApp.ActiveView.Update();
        }

        /// <summary>
        /// One style per colour and document, named by the RGB components padded to three digits,
        /// so (255, 128, 0) becomes "255128000". An existing style with that name is reused. A new
        /// one gets ambient and emissive set to the colour and diffuse and specular set to black,
        /// so its colour comes only from the ambient and emissive terms. A null document gives
        /// null.
        /// </summary>
        internal static RenderStyle GetRenderStyle(System.Drawing.Color color, Document parentDoc)
        {
            if (parentDoc == null)
            {
                return null;
            }
            Inventor.RenderStyle renderStyle = null;
            string renderstylekey = string.Format("{0:000}", color.R) + string.Format("{0:000}", color.G) + string.Format("{0:000}", color.B);
            try
            {
                renderStyle = parentDoc.RenderStyles[renderstylekey];
            }
            catch
            {
                renderStyle = null;
            }
            if (renderStyle == null)
            {
                renderStyle = parentDoc.RenderStyles.Add(renderstylekey);
                renderStyle.SetAmbientColor(color.R, color.G, color.B);
                renderStyle.SetDiffuseColor(0, 0, 0);
                renderStyle.SetEmissiveColor(color.R, color.G, color.B);
                renderStyle.SetSpecularColor(0, 0, 0);
            }
            return renderStyle;
        }

        /// <summary>
        /// Searches the browser's LightSource, LightSourceIES, LightSourceImage and LightSourceSun
        /// folders, reading each item's source through its custom light-source form. Returns the
        /// first source with a matching GUID, or null when there is no match or any error occurs,
        /// such as a missing browser.
        /// </summary>
        internal static TORDARIX_ILightSource GetLightSourceByGUID(string Guid)
        {
            try
            {
                List<TORDARIX_TreeViewItem> allLightsources = new List<TORDARIX_TreeViewItem>();

                allLightsources = allLightsources
                    .Union(TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Folders[TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSource].Items)
                    .Union(TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Folders[TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourceIES].Items)
                    .Union(TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Folders[TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourceImage].Items)
                    .Union(TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Folders[TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourceSun].Items)
                    .ToList();
                return
                    allLightsources.Select(item => (item.TaggedForm as Controls.frmCustomLightSource).LightSource)
                    .FirstOrDefault(iLightSource => iLightSource.LightSourceGUID == Guid);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Adds browser content for one category. Content-center categories close the current
        /// dialogs, clear the selection and open a content-center form for the matching template.
        /// Face categories let the user pick a face, write defaults through InitializeNewItem and
        /// add occurrence and face items to the tree; Material picks an occurrence instead. The
        /// finally block resets the folder's cursor even when a step throws.
        /// </summary>
        internal static void AddItem(TORDARIX_TreeViewFolder.OpticDataTypesEnum argContentType)
        {
            try
            {
                TORDARIX_InventorObjectSelection objSelection = null;
                // A browser that was never opened, or has been disposed, is recreated and shown,
                // owned by Inventor's main window, before its folders are used.
                if (TORDARIX_Utility.LambdaSpectApplication.BrowserDialog == null || TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.IsDisposed)
                {
                    TORDARIX_Utility.LambdaSpectApplication.BrowserDialog = new ralneDex.Dialogs.frmBrowserDialog();
                    TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.Show(TORDARIX_Utility.InvMainFrame);
                }
                TORDARIX_TreeView objTree = TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.trvContentList;
                TORDARIX_TreeViewFolder objFolder = objTree.Folders[argContentType];
                switch (argContentType)
                {
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Detector:
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Detector_OCL:

                        // Open dialogs are closed and stale PreSelected marks cleared first. The
                        // new form goes into OpenForms, so the next CloseCurrentDialog closes it
                        // too.
                        TORDARIX_Utility.CloseCurrentDialog();
                        (TORDARIX_Utility.InvApp.ActiveDocument as Document).SelectSet.Clear();

                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg = new Controls.frmContentCenter("LS_DetectorPlanar");
                        TORDARIX_Utility.LambdaSpectApplication.OpenForms.Add(TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg);
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();
                        objTree.RefreshTreeView();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.Show(TORDARIX_Utility.InvMainFrame);
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Scattering:
                        TORDARIX_TreeViewItem selectedTVI;
                        objSelection = new TORDARIX_InventorObjectSelection();
                        (InvApp.ActiveDocument as Document).SelectSet.Clear();
                        // Returns the picked face, or null when nothing was picked; null adds
                        // nothing.
                        FaceProxy oFace = objSelection.SelectInventorEntity<FaceProxy>(SelectionFilterEnum.kPartFaceFilter, TORDARIX_InventorObjectSelection.EdgeEnum.Any);
                        if (oFace != null)
                        {
                            // If a new face has been selected, add it to the tree
                            InitializeNewItem(oFace, TORDARIX_TreeViewFolder.OpticDataTypesEnum.Scattering);
                            TORDARIX_TreeViewItem tviParent = null;
                            TORDARIX_TreeViewItem tviChild = null;
                            // Parent items are reused per occurrence, compared by the
                            // InventorObject reference in their tag, and a child per face is added
                            // under it only once.
                            tviParent = objFolder.Items.FirstOrDefault(tvi => (tvi.Tag as ralneDex.Dialogs.TORDARIX_OpticalBrowserItem).InventorObject == oFace.ContainingOccurrence);
                            if (tviParent == null)
                            {
                                tviParent = new TORDARIX_TreeViewItem(oFace.ContainingOccurrence.Name, new Dialogs.TORDARIX_OpticalBrowserItem(oFace.ContainingOccurrence), true);
                                objFolder.Controls.Add(tviParent);
                            }
                            tviChild = tviParent.Controls.OfType<TORDARIX_TreeViewItem>().FirstOrDefault(tvi => (tvi.Tag as ralneDex.Dialogs.TORDARIX_OpticalBrowserItem).InventorObject == oFace);
                            if (tviChild == null)
                            {
                                // The child label "<occurrence> / <transient key>" follows the
                                // same pattern as the detector names.
                                tviChild = new TORDARIX_TreeViewItem(string.Format("{0} / {1}", oFace.ContainingOccurrence.Name, oFace.TransientKey.ToString()), new Dialogs.TORDARIX_OpticalBrowserItem(oFace), true);
                                tviParent.Expanded = true;
                                tviParent.Controls.Add(tviChild);
                            }
                            objFolder.Expanded = true;
                            objFolder.DrawItems();
                            objTree.Invalidate();
                            objTree.RefreshTreeView();
                            // The pick is ended before reselecting, so only the new face is left
                            // selected in Inventor.
                            objSelection.TerminateSelection();
                            (TORDARIX_Utility.InvApp.ActiveDocument as Document).SelectSet.Clear();
                            (TORDARIX_Utility.InvApp.ActiveDocument as Document).SelectSet.Select(oFace);
                            objFolder.Expanded = true;
                            if (tviParent != null)
                                tviParent.Expanded = true;
                            // With the OpenDialog behaviour, the new child is marked PreSelected.
                            if ((TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.SelectionBehavior == TORDARIX_LambdaSpectApplication.eSelectionBehavior.OpenDialog) && tviChild != null)
                            {
                                tviChild.PreSelected = true;
                            }
                        }
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Coating:
                        // Coating picking only runs when the AddCoatingToFace setting is on;
                        // otherwise this category does nothing.
                        if (TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.AddCoatingToFace)
                        {
                            objSelection = new TORDARIX_InventorObjectSelection();
                            (InvApp.ActiveDocument as Document).SelectSet.Clear();
                            oFace = objSelection.SelectInventorEntity<FaceProxy>(SelectionFilterEnum.kPartFaceFilter, TORDARIX_InventorObjectSelection.EdgeEnum.Any);
                            if (oFace != null)
                            { // Coating has been selected, add it to the current selection
                                var tviParent = default(TORDARIX_TreeViewItem);
                                var tviChild = default(TORDARIX_TreeViewItem);

                                tviParent = objFolder.Items.FirstOrDefault(tvi => (tvi.Tag as ralneDex.Dialogs.TORDARIX_OpticalBrowserItem).InventorObject == oFace.ContainingOccurrence);
                                if (tviParent == null)
                                {
                                    tviParent = new TORDARIX_TreeViewItem(oFace.ContainingOccurrence.Name, new Dialogs.TORDARIX_OpticalBrowserItem(oFace.ContainingOccurrence), true);
                                    objFolder.Controls.Add(tviParent);
                                }
                                InitializeNewItem(oFace, TORDARIX_TreeViewFolder.OpticDataTypesEnum.Coating);
                                tviChild = tviParent.Controls.OfType<TORDARIX_TreeViewItem>().FirstOrDefault(tvi => (tvi.Tag as ralneDex.Dialogs.TORDARIX_OpticalBrowserItem).InventorObject == oFace);
                                if (tviChild == null)
                                {
                                    tviChild = new TORDARIX_TreeViewItem(string.Format("{0} / {1}", oFace.ContainingOccurrence.Name, oFace.TransientKey.ToString()), new Dialogs.TORDARIX_OpticalBrowserItem(oFace), true);
                                    tviParent.Expanded = true;
                                    tviParent.Controls.Add(tviChild);
                                }
                                objFolder.Expanded = true;
                                objFolder.DrawItems();
                                objTree.Invalidate();
                                objTree.RefreshTreeView();
                                // Any open coating form is closed once the face has been added.
                                var frmCoating = TORDARIX_Utility.LambdaSpectApplication.OpenForms.FirstOrDefault(frm => frm is Controls.frmOpticCoating);
                                if (frmCoating != null)
                                    frmCoating.Close();
                                objSelection.TerminateSelection();
                                (TORDARIX_Utility.InvApp.ActiveDocument as Document).SelectSet.Clear();
                                (TORDARIX_Utility.InvApp.ActiveDocument as Document).SelectSet.Select(oFace);
                                objFolder.Expanded = true;
                                if (tviParent != null)
                                    tviParent.Expanded = true;
                                if ((TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.SelectionBehavior == TORDARIX_LambdaSpectApplication.eSelectionBehavior.OpenDialog) && tviChild != null)
                                {
                                    tviChild.PreSelected = true;
                                }
                            }
                        }
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Grating:
                        
                        objSelection = new TORDARIX_InventorObjectSelection();
                        (InvApp.ActiveDocument as Document).SelectSet.Clear();
                        oFace = objSelection.SelectInventorEntity<FaceProxy>(SelectionFilterEnum.kPartFaceFilter, TORDARIX_InventorObjectSelection.EdgeEnum.Any);
                        if (oFace != null)
                        {
                            selectedTVI = objFolder.Items.FirstOrDefault(tvi => (tvi.Tag as ralneDex.Dialogs.TORDARIX_OpticalBrowserItem).InventorObject == oFace.ContainingOccurrence);
                            
                            if (selectedTVI == null)
                            {
                                selectedTVI = new TORDARIX_TreeViewItem(oFace.ContainingOccurrence.Name, new Dialogs.TORDARIX_OpticalBrowserItem(oFace.ContainingOccurrence), true);
                                objFolder.Controls.Add(selectedTVI);
                            }
                            InitializeNewItem(oFace, TORDARIX_TreeViewFolder.OpticDataTypesEnum.Grating);
                            TORDARIX_TreeViewItem oGrating = selectedTVI.Controls.OfType<TORDARIX_TreeViewItem>().FirstOrDefault(tvi => (tvi.Tag as ralneDex.Dialogs.TORDARIX_OpticalBrowserItem).InventorObject == oFace);
                            if (oGrating == null)
                            {
                                oGrating = new TORDARIX_TreeViewItem(string.Format("{0} / {1}", oFace.ContainingOccurrence.Name, oFace.TransientKey.ToString()), new Dialogs.TORDARIX_OpticalBrowserItem(oFace), true);
                                selectedTVI.Expanded = true;
                                selectedTVI.Controls.Add(oGrating);
                            }
                            objFolder.Expanded = true;
                            objFolder.DrawItems();
                            objTree.Invalidate();
                            objTree.RefreshTreeView();
                            objSelection.TerminateSelection();
                            (TORDARIX_Utility.InvApp.ActiveDocument as Document).SelectSet.Clear();
                            (TORDARIX_Utility.InvApp.ActiveDocument as Document).SelectSet.Select(oFace);
                            objFolder.Expanded = true;
                            if (selectedTVI != null)
                                selectedTVI.Expanded = true;
                            if ((TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.SelectionBehavior == TORDARIX_LambdaSpectApplication.eSelectionBehavior.OpenDialog) && oGrating != null)
                            {
                                oGrating.PreSelected = true;
                            }
                        }
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.Material:

                        objSelection = new TORDARIX_InventorObjectSelection();
                        (InvApp.ActiveDocument as Document).SelectSet.Clear();
                        ComponentOccurrence oOccurrence = objSelection.SelectInventorEntity<ComponentOccurrence>(SelectionFilterEnum.kAssemblyOccurrenceFilter, TORDARIX_InventorObjectSelection.EdgeEnum.Any);
                        if (oOccurrence != null)
                        {
                            // The glass material is set on the part before the attribute default
                            // is written. Material adds one tree item per occurrence and no child
                            // items.
                            SetOccurrenceMaterial(oOccurrence, materialType.Glass);
                            InitializeNewItem(oOccurrence, TORDARIX_TreeViewFolder.OpticDataTypesEnum.Material);

                            TORDARIX_TreeViewItem selParent = null;
                            selParent = objFolder.Items.FirstOrDefault(tvi => (tvi.Tag as ralneDex.Dialogs.TORDARIX_OpticalBrowserItem).InventorObject == oOccurrence);
                            if (selParent == null)
                            {
                                selParent = new TORDARIX_TreeViewItem(oOccurrence.Name, new Dialogs.TORDARIX_OpticalBrowserItem(oOccurrence), true);
                                objFolder.Controls.Add(selParent);
                            }
                            objFolder.Expanded = true;
                            objFolder.DrawItems();
                            objTree.RefreshTreeView();
                            objSelection.TerminateSelection();
                            (TORDARIX_Utility.InvApp.ActiveDocument as Document).SelectSet.Clear();
                            (TORDARIX_Utility.InvApp.ActiveDocument as Document).SelectSet.Select(oOccurrence);
                            objFolder.Expanded = true;
                            if ((TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.SelectionBehavior == TORDARIX_LambdaSpectApplication.eSelectionBehavior.OpenDialog) && selParent != null)
                            {
                                selParent.PreSelected = true;
                            }
                        }
                        break;
                    case  TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSource:
                        (InvApp.ActiveDocument as Document).SelectSet.Clear();
                        objSelection = new TORDARIX_InventorObjectSelection();
                        var oNewFace = objSelection.SelectInventorEntity<FaceProxy>(SelectionFilterEnum.kPartFaceFilter, TORDARIX_InventorObjectSelection.EdgeEnum.Any);
                        // Adding is left to the folder, which receives the picked face even when
                        // it is null. The ray-count display is refreshed afterwards while the
                        // browser is alive.
                        objFolder.AddLightSourceToFace(oNewFace, true);
                        if ((TORDARIX_Utility.LambdaSpectApplication.BrowserDialog != null) && (!TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.IsDisposed) && !TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.Disposing)
                        {
                            TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.ctlSimulationSettings.UpdateNumberOfRays();
                        }
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourceImage:
                        TORDARIX_Utility.CloseCurrentDialog();
                        (InvApp.ActiveDocument as Document).SelectSet.Clear();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg = new Controls.frmContentCenter("ImageSource");
                        TORDARIX_Utility.LambdaSpectApplication.OpenForms.Add(TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg);
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();
                        objTree.RefreshTreeView();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.Show(TORDARIX_Utility.InvMainFrame);
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourceIES:
                        TORDARIX_Utility.CloseCurrentDialog();
                        (InvApp.ActiveDocument as Document).SelectSet.Clear();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg = new Controls.frmContentCenter("IESLightSource");
                        TORDARIX_Utility.LambdaSpectApplication.OpenForms.Add(TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg);
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();
                        objTree.RefreshTreeView();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.Show(TORDARIX_Utility.InvMainFrame);
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourcePoint:
                        TORDARIX_Utility.CloseCurrentDialog();
                        (InvApp.ActiveDocument as Document).SelectSet.Clear();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg = new Controls.frmContentCenter("PointLightSource");
                        TORDARIX_Utility.LambdaSpectApplication.OpenForms.Add(TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg);
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();
                        objTree.RefreshTreeView();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.Show(TORDARIX_Utility.InvMainFrame);
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourceRay:
                        TORDARIX_Utility.CloseCurrentDialog();
                        (InvApp.ActiveDocument as Document).SelectSet.Clear();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg = new Controls.frmContentCenter("RayLightSource");
                        TORDARIX_Utility.LambdaSpectApplication.OpenForms.Add(TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg);
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();
                        objTree.RefreshTreeView();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.Show(TORDARIX_Utility.InvMainFrame);
                        break;
                    case TORDARIX_TreeViewFolder.OpticDataTypesEnum.LightSourceSun:
                        TORDARIX_Utility.CloseCurrentDialog();
                        (InvApp.ActiveDocument as Document).SelectSet.Clear();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg = new Controls.frmContentCenter("SunLightSource");
                        TORDARIX_Utility.LambdaSpectApplication.OpenForms.Add(TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg);
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();
                        objTree.RefreshTreeView();
                        TORDARIX_Utility.LambdaSpectApplication.ContentCenterDlg.Show(TORDARIX_Utility.InvMainFrame);
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                if (TORDARIX_Utility.LambdaSpectApplication.BrowserDialog != null)
                    TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Folders[argContentType].Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Finds project, module and member by exact name and runs the member with Missing as its
        /// argument. Returns false if any level is missing or the call throws.
        /// </summary>
        internal static bool CallVbaMacro(string project, string module, string method)
        {
            try
            {
                InventorVBAProject vbaProject = InvApp.VBAProjects.OfType<InventorVBAProject>().FirstOrDefault(proj => proj.Name == project);
                if (vbaProject != null)
                {
                    InventorVBAComponent vbaComponent = vbaProject.InventorVBAComponents.OfType<InventorVBAComponent>().FirstOrDefault(comp => comp.Name == module);
                    if (vbaComponent != null)
                    {
                        InventorVBAMember vbaMember = vbaComponent.InventorVBAMembers.OfType<InventorVBAMember>().FirstOrDefault(member => member.Name == method);
                        if (vbaMember != null)
                        {
                            object arguments = System.Reflection.Missing.Value;
                            vbaMember.Execute(ref arguments);
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Closes forms from last to first, so the indexes stay valid if closing removes a form
        /// from OpenForms; Clear then drops whatever remains. Afterwards every browser item and
        /// sub-item loses its PreSelected mark. BrowserDialog must exist.
        /// </summary>
        internal static void CloseCurrentDialog()
        {
            for (int i = TORDARIX_Utility.LambdaSpectApplication.OpenForms.Count - 1; i >= 0; i--)
            {
                TORDARIX_Utility.LambdaSpectApplication.OpenForms[i].Close();
            }
            TORDARIX_Utility.LambdaSpectApplication.OpenForms.Clear();
            foreach (var item in TORDARIX_Utility.LambdaSpectApplication.BrowserDialog.trvContentList.Folders.SelectMany(folder => folder.Value.Items))
            {
                if (item.PreSelected) item.PreSelected = false;
                foreach (var subitem in item.SubItems)
                {
                    if (subitem.PreSelected) subitem.PreSelected = false;
                }
            }
        }

        /// <summary>
        /// Does nothing unless SceneLighting is on and an assembly is active. With bOclHeatmap set,
        /// the Default lighting style is made active. Otherwise an "LS_lighting" style is rebuilt
        /// from scratch with one point light per visible, enabled, unsuppressed light-source
        /// occurrence and made active; with no such occurrence, Default is used.
        /// </summary>
        internal static void AdjustSceneLighting()
        {
            if (!LambdaSpectApplication.GeneralSettings.SceneLighting) return;
            if (TORDARIX_Utility.InvApp.ActiveDocument != null && TORDARIX_Utility.InvApp.ActiveDocument is AssemblyDocument)
            {
                if (LambdaSpectApplication.SimulationSettings.bOclHeatmap)
                {
                    (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).ActiveLightingStyle = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).LightingStyles["Default"];
                }
                else
                {
                    LightingStyle newLights;
                    try
                    {
                        // Default is made active before the old style is deleted, so the style
                        // being removed is not the active one. A missing old style throws here and
                        // is ignored.
                        newLights = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).LightingStyles["LS_lighting"];
                        (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).ActiveLightingStyle = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).LightingStyles["Default"];
                        newLights.Delete();
                        newLights = null;
                    }
                    catch
                    {
                        newLights = null;
                    }

                    newLights = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).LightingStyles.Add("LS_lighting");
                    Light oLight;
                    // Light-source occurrences are found by their
                    // TORDARIX_LightSource_NumberOfPoints attribute; hits that are not occurrences
                    // are dropped.
                    var allLightSources =
                        ((Inventor.Document)TORDARIX_Utility.InvApp.ActiveDocument).AttributeManager.FindObjects("TORDARIX_Optic_Attributes", "TORDARIX_LightSource_NumberOfPoints")
                        .OfType<ComponentOccurrence>()
                        .Where(occ => occ.Visible && occ.Enabled && !occ.Suppressed)
                        .ToList();
                    if (allLightSources.Count == 0)
                    {
                        (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).ActiveLightingStyle = (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).LightingStyles["Default"];
                    }
                    else
                    {
                        // Intensities are relative to the largest point count, so counts of 10000
                        // and 2500 give 1.0 and 0.25.
                        double max = allLightSources.Max(occ => Convert.ToDouble(occ.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TORDARIX_LightSource_NumberOfPoints").Value));
                        double[] coords;
                        Color color;
                        foreach (var occ in allLightSources)
                        {
                            color = Color.White;
                            if (occ.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_NameIsUsed("TORDARIX_LightSource_SpectrumName"))
                            {
                                TORDARIX_Spectrum optSpectrum = null;
                                // The colour comes from the source's spectrum, searched among
                                // monochromatic spectra first and then in the loaded database. An
                                // unknown name keeps white.
                                if (MonoSpectrums.Any(sp => sp.Name == occ.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TORDARIX_LightSource_SpectrumName").Value.ToString()))
                                {
                                    optSpectrum = MonoSpectrums.First(sp => sp.Name == occ.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TORDARIX_LightSource_SpectrumName").Value.ToString());
                                }
                                else
                                {
                                    if (Spectrums.Any(sp => sp.Name == occ.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TORDARIX_LightSource_SpectrumName").Value.ToString()))
                                    {
                                        optSpectrum = Spectrums.First(sp => sp.Name == occ.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TORDARIX_LightSource_SpectrumName").Value.ToString());
                                    }
                                }
                                if (optSpectrum != null)
                                {
                                    color = TORDARIX_SpectralColor.GetColorFromSpectrum(optSpectrum);
                                }
                            }
                            oLight = newLights.Lights.Add(LightTypeEnum.kPointLightType);
                            oLight.Color = TORDARIX_Utility.InvApp.TransientObjects.CreateColor(color.R, color.G, color.B, 1);
                            // The light sits at the occurrence's origin, taken from its
                            // transformation's translation, not at the light face.
                            oLight.Position = TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(occ.Transformation.Translation.X, occ.Transformation.Translation.Y, occ.Transformation.Translation.Z);
                            oLight.Intensity = Convert.ToDouble(occ.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_Item("TORDARIX_LightSource_NumberOfPoints").Value) / max;
                            // The first face carrying the light-face marker sets the light's
                            // direction.
                            var lightFace = occ.SurfaceBodies.OfType<SurfaceBody>().SelectMany(sb => sb.Faces.OfType<FaceProxy>()).FirstOrDefault(face => face.AttributeSets.get_NameIsUsed("TORDARIX_Optic_Attributes") && face.AttributeSets.get_Item("TORDARIX_Optic_Attributes").get_NameIsUsed("TORDARIX_LightSource_LightFace"));
                            if (lightFace != null)
                            {
                                coords = new double[0];
                                double[] originCoords = new double[0];
                                double[] param1 = new double[0];
                                double[] param2 = new double[0];
                                SolutionNatureEnum[] eNatures = new SolutionNatureEnum[0];
                                // The direction is the face normal at a point on the face: the
                                // point's coordinates are converted to surface parameters, and the
                                // normal is evaluated at those parameters.
                                lightFace.PointOnFace.GetPointData(ref originCoords);
                                lightFace.Evaluator.GetParamAtPoint(ref originCoords, ref param1, ref param2, ref param1, ref eNatures);
                                lightFace.Evaluator.GetNormal(ref param1, ref coords);
                                oLight.Direction = TORDARIX_Utility.InvApp.TransientGeometry.CreateVector(coords[0], coords[1], coords[2]);
                            }
                        }
                        (TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument).ActiveLightingStyle = newLights;
                    }
                }
            }
        }

        /// <summary>
        /// 0 means the value has not been computed yet.
        /// </summary>
        private static double inventorScaling = 0;
        /// <summary>
        /// Divisor for parameter ranges in ConvertDataObject: 1.02 when the Inventor major version
        /// is below 21, otherwise 1.0, computed once. With 1.02, a range of 10.2 becomes 10.
        /// </summary>
        internal static double InventorScaling
        {
            get 
            {
                if (inventorScaling == 0)
                {
                    if (TORDARIX_Utility.InvApp.SoftwareVersion.Major < 21)
                        inventorScaling = 1.02;
                    else inventorScaling = 1.0;
                }
                return inventorScaling;
            }
        }
        /// <summary>
        /// Turns the rays that hit one detector into images. The pixel grid comes either from the
        /// fixed detector size, adapted to the face's aspect ratio, or from the pixel-size setting.
        /// Each hit is mapped to face parameters, binned, and added to hit count, relative power,
        /// luminous power and summed colour. The bitmaps are then scaled to 0–255 and small ones
        /// enlarged. newDataObject is null when the user cancels or the grid has a zero side.
        /// </summary>
        internal static void ConvertDataObject(ref TORDARIX_DetectorData oldDataObject, out DetectorData newDataObject)
        {
            // Width and height are the face's parameter ranges divided by InventorScaling.
            double Width = oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MaxPoint.X - oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.X;
            Width = Width / InventorScaling;
            double Height = oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MaxPoint.Y - oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.Y;
            Height = Height / InventorScaling;

            var newSize = default(System.Drawing.Size);
            double resolution;

            if (LambdaSpectApplication.SimulationSettings.bDetectorFixedSize)
            {
                if (Math.Abs(Width - Height) < 0.0000001)
                {
                    newSize = new System.Drawing.Size(LambdaSpectApplication.SimulationSettings.DetectorWidth, LambdaSpectApplication.SimulationSettings.DetectorHeight);
                }
                else
                {
                    // Fixed size keeps the aspect ratio by shrinking the shorter side: with 400 ×
                    // 400 configured and a 20 × 10 face the grid is 400 × 200, and resolution is
                    // 20 / 400 = 0.05 per pixel.
                    if (Width > Height)
                    {
                        newSize = new System.Drawing.Size(LambdaSpectApplication.SimulationSettings.DetectorWidth, (int)(LambdaSpectApplication.SimulationSettings.DetectorHeight * Height / Width));
                    }
                    else
                    {
                        newSize = new System.Drawing.Size((int)(LambdaSpectApplication.SimulationSettings.DetectorWidth * Width / Height), LambdaSpectApplication.SimulationSettings.DetectorHeight);
                    }
                }
                resolution = Width / newSize.Width;
            }
            else
            {
                if (LambdaSpectApplication.SimulationSettings.DetectorResolution == 0)
                {
                    newSize = new System.Drawing.Size(0, 0);
                    resolution = 0;
                }
                else
                {
                    // DetectorResolution is ten times the pixel edge: a setting of 20 gives a
                    // pixel size of 2, so a width of 20 yields 10 pixels. Convert.ToInt32 rounds
                    // to the nearest integer, with halves going to the even neighbour.
                    newSize = new System.Drawing.Size(Convert.ToInt32(Width / LambdaSpectApplication.SimulationSettings.DetectorResolution * 10), Convert.ToInt32(Height / LambdaSpectApplication.SimulationSettings.DetectorResolution * 10));
                    resolution = LambdaSpectApplication.SimulationSettings.DetectorResolution / 10;
                }
                if (newSize.Height == 0 || newSize.Width == 0)
                {
                    MessageBox.Show("Image size for Detector '" + oldDataObject.DetectorObject.DetectorName + "' has a height or width of 0 pixels. Adjust the pixel size in the settings!", "TORDARIX Detector", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    newDataObject = null;
                    return;
                }
                // A grid above 1024 pixels on either side asks for confirmation, and No aborts
                // with null.
                if (newSize.Height > 1024 || newSize.Width > 1024)
                {
                    if (MessageBox.Show("Image size for Detector '" + oldDataObject.DetectorObject.DetectorName + "' will result in an image of  " + newSize.Width + " x " + newSize.Height + " pixels. Images larger than 1024x1024 are scaled down to fit in the TORDARIX Detector dialog. Depending on the  image size and scaling factor, the processing can take a long time and the image may look incorrect. Continue anyway?", "TORDARIX Detector", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        newDataObject = null;
                        return;
                    }
                }
            }
            var RelativePowerImage = new double[newSize.Width, newSize.Height];
            var LuminousPowerImage = new double[newSize.Width, newSize.Height];
            var HitCountImage = new double[newSize.Width, newSize.Height];
            var IsColored = new double[newSize.Width, newSize.Height, 3];
            var detectorID = oldDataObject.DetectorObject.DetectorID;
            // Only sub-rays whose DetectorFaceGUID equals this detector's ID count, and Distinct
            // removes repeated ones.
            var sumRays = oldDataObject.DetectedRays.SelectMany(ray => ray.SubRays).Where(sr => sr.DetectorFaceGUID.Equals(detectorID)).Distinct().ToList();
            var Points = new double[0];
            var B = new double[0];
            var C = new SolutionNatureEnum[0];
            // End vertices are flattened into one coordinate array. GetParamAtPoint returns two
            // parameters per point into DetectorPoints, which is why that array is sized Count ×
            // 2.
            var argPoints = sumRays.SelectMany(sr => sr.EndVertex).ToArray();
            var DetectorPoints = new double[sumRays.Count * 2];
            oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.GetParamAtPoint(ref argPoints, ref Points, ref B, ref DetectorPoints, ref C);
            // The start of the parameter range, scaled like Width and rounded to 8 decimals, is
            // the origin of pixel (0, 0).
            var Startpointx = Math.Round(oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.X / InventorScaling, 8);
            var Startpointy = Math.Round(oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.Y / InventorScaling, 8);

            int x = 0, y = 0;

            int k = 0;
            int length = sumRays.Count;
            try
            {
                for (k = 0; k < length; k++)
                {
                    sumRays[k].DetectorPointCoords[0] = DetectorPoints[k * 2];
                    sumRays[k].DetectorPointCoords[1] = DetectorPoints[k * 2 + 1];
                    // Pixel index = round((parameter − start) / resolution). A hit on the far edge
                    // rounds to Width, and one just before the start rounds to −1; both are pulled
                    // back into the grid. With start 0 and resolution 2, parameter 19.9 gives
                    // round(9.95) = 10, which is clamped to 9 on a 10-pixel row.
                    x = (int)Math.Round(((DetectorPoints[k * 2] - Startpointx) / resolution), 0);
                    y = (int)Math.Round(((DetectorPoints[k * 2 + 1] - Startpointy) / resolution), 0);
                    if (x == newSize.Width)
                        x = newSize.Width - 1;
                    if (x == -1)
                        x = 0;
                    if (y == newSize.Height)
                        y = newSize.Height - 1;
                    if (y == -1)
                        y = 0;

                    HitCountImage[x, y] += 1;
                    // Each hit's values come from the spectrum slice its sub-ray carries. Luminous
                    // power is relative power times luminous efficacy.
                    var fxSpectrum = sumRays[k].ParentRay.Parent.GetSubRaySpectrumByID(sumRays[k].SubRaySpectrumID);
                    RelativePowerImage[x, y] += fxSpectrum.RelativePower;
                    LuminousPowerImage[x, y] += fxSpectrum.RelativePower * fxSpectrum.LuminousEfficacy;
                    IsColored[x, y, 0] += fxSpectrum.SpectrumColor.R;
                    IsColored[x, y, 1] += fxSpectrum.SpectrumColor.G;
                    IsColored[x, y, 2] += fxSpectrum.SpectrumColor.B;
                }
            }
            catch (System.Exception ex)
            {
                // A failure inside the loop is logged, and the images keep whatever was
                // accumulated up to that point.
                TORDARIX_Utility.Log(ex.ToString());
            }
            
            if (RelativePowerImage.Length == 0)
            {
                // There are no values to display - return a null object
                newDataObject = null;
            }
            else
            {
                // Create detector data object and fill
                var reldiv = 255 / RelativePowerImage.OfType<double>().Max();
                // Each image is scaled so that its maximum maps to 255. The bitmap named Hitmap is
                // built from the summed spectrum colours, scaled by the largest channel sum, not
                // from HitCountImage.
                var lumdiv = 255 / LuminousPowerImage.OfType<double>().Max();
                var hitdiv = 255 / IsColored.OfType<double>().Max();

                byte colorasbyte = 0;

                Bitmap Relative;
                Bitmap Hitmap;
                Bitmap Lumin;
                int width, height;
                width = newSize.Width;
                height = newSize.Height;
                Relative = new Bitmap(width, height);
                Hitmap = new Bitmap(width, height);
                Lumin = new Bitmap(width, height);

                for (x = 0; x < width; x++)
                {
                    for (y = 0; y < height; y++)
                    {
                        // With reldiv = 255 / max, a pixel holding half the maximum becomes 127.5,
                        // which the byte cast truncates to 127.
                        colorasbyte = (byte)((RelativePowerImage[x, y]) * reldiv);
                        Relative.SetPixel(x, y, System.Drawing.Color.FromArgb(colorasbyte, colorasbyte, colorasbyte));
                        colorasbyte = (byte)((LuminousPowerImage[x, y]) * lumdiv);
                        Lumin.SetPixel(x, y, System.Drawing.Color.FromArgb(colorasbyte, colorasbyte, colorasbyte));
                        Hitmap.SetPixel(x, y, System.Drawing.Color.FromArgb((byte)((IsColored[x, y, 0]) * hitdiv), (byte)((IsColored[x, y, 1]) * hitdiv), (byte)((IsColored[x, y, 2]) * hitdiv)));
                    }
                }
                // Grids under 512 on both sides are enlarged toward 512 on the longer side with
                // the same aspect: 200 × 100 targets 512 × 256, and Stretch with integer zoom 2
                // produces 400 × 200. The raw arrays keep their size.
                if (width < 512 && height < 512)
                {
                    // Stretch the image to the outputImageSize, to avoid problems with the TORDARIX detectr dialog
                    if (width > height)
                    {
                        x = 512;
                        y = 512 * height / width;
                    }
                    else
                    {
                        x = 512 * width / height;
                        y = 512;
                    }
                    Hitmap = Stretch(Hitmap, x, y);
                    Relative = Stretch(Relative, x, y);
                    Lumin = Stretch(Lumin, x, y);
                }
                newDataObject = new DetectorData(newSize.Width, newSize.Height, Width, Height, RelativePowerImage, HitCountImage, LuminousPowerImage, Hitmap, Lumin, Relative, -1.0, -1.0, -1.0);
            }
        }
        /// <summary>
        /// Integer nearest-neighbour enlargement. zoom is the smaller of the two ratios, truncated,
        /// so 512/200 = 2.56 and 256/100 = 2.56 give 2. Each source pixel is copied into a zoom ×
        /// zoom block, and zoom 1 returns the original bitmap.
        /// </summary>
        private static Bitmap Stretch(Bitmap original, int xSize, int ySize)
        {

            double xZoom = (double)xSize / (double)original.Width;
            double yZoom = (double)ySize / (double)original.Height;
            int zoom = xZoom < yZoom ? (int)xZoom : (int)yZoom;
            if (zoom == 1)
                return original;
            Bitmap newbitmap = new Bitmap(zoom * original.Width, zoom * original.Height);
            for (int y = 0; y < original.Width; y++)
            {
                for (int x = 0; x < original.Height; x++)
                {
                    Color col = original.GetPixel(y, x);
                    for (int xz = 0; xz < zoom; xz++)
                    {
                        for (int yz = 0; yz < zoom; yz++)
                            newbitmap.SetPixel(y * zoom + xz, x * zoom + yz, col);
                    }
                }
            }
            return newbitmap;
        }

        /// <summary>
        /// Returns true while Inventor's drive-constraint command is active, after a message in
        /// German or English (per Language) asking to close it before a simulation. Otherwise
        /// returns false with no message.
        /// </summary>
        internal static bool CheckInventorDriveCommand()
        {
            if (TORDARIX_Utility.InvApp.CommandManager.ActiveCommand == "AssemblyDriveConstraintCtxCmd")
            {
                var message = "Please close the Inventor Assembly command 'Drive' before you start a LambdaSpect simulation!";
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    message = "Bitte beenden Sie zuerst den Inventor Baugruppenbefehl 'Bewegen' bevor Sie eine LambdaSpect Simulation ausführen!";
                }
                MessageBox.Show(TORDARIX_Utility.InvMainFrame, message, "LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Colours a greyscale image through a 256-entry lookup table read from a colour bar,
        /// indexed by each pixel's grey value.
        /// </summary>
        internal static Bitmap OverlayImage(Bitmap greyscale, Bitmap overlay)
        {
            Bitmap image;
            if (greyscale.PixelFormat != PixelFormat.Format32bppArgb)
                greyscale = greyscale.ConvertPixelSize( PixelFormat.Format32bppArgb);
            // A horizontal bar, shorter than 256 but at least 256 wide, is rotated so its colours
            // run down the first column. A bar still shorter than 256 leaves the greyscale image
            // unchanged.
            if (overlay.Height < 256 && overlay.Width >= 256)
            {
                overlay.RotateFlip(RotateFlipType.Rotate270FlipX);
            }
            if (overlay.Height < 256)
            {
                return greyscale;
            }
            // premap[p] holds the ARGB value at column 0, row 255 − p, so grey 0 takes the bar's
            // bottom row and grey 255 its top row.
            int[] premap = new int[256];
            if (overlay.PixelFormat != greyscale.PixelFormat)
            {
                overlay = overlay.ConvertPixelSize(greyscale.PixelFormat);
            }
            for (int p = 0; p < 256; p++)
            {
                premap[p] = overlay.GetPixel(0, 255 - p).ToArgb();
            }
            image = new Bitmap(greyscale.Width, greyscale.Height, greyscale.PixelFormat);
            // Scan-line access through LockBits replaces per-pixel GetPixel and SetPixel calls on
            // the image.
            BitmapData greyScaleBitmapData = greyscale.LockBits(new Rectangle(0, 0, greyscale.Width, greyscale.Height), ImageLockMode.ReadOnly, greyscale.PixelFormat);
            BitmapData imageBitmapData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.WriteOnly, image.PixelFormat);
            const int PixelSize = 4;
            byte[] greyScaleScanLine = new byte[greyScaleBitmapData.Stride];
            int[] resultScanLine = new int[greyscale.Width];
            for (int j = 0; j < greyscale.Height; j++)
            {
                IntPtr scanLine = new IntPtr(greyScaleBitmapData.Scan0.ToInt64() + (j * greyScaleBitmapData.Stride));
                System.Runtime.InteropServices.Marshal.Copy(scanLine, greyScaleScanLine, 0, greyScaleBitmapData.Stride);
                for (int i = 0; i < greyscale.Width; i++)
                {
                    // In 32-bit ARGB memory each pixel takes four bytes in blue, green, red, alpha
                    // order, so the byte at i × 4 is the blue channel, which equals the grey level
                    // in a grey image.
                    resultScanLine[i] = premap[(int)greyScaleScanLine[(i * PixelSize)]];
                }
                IntPtr imageScanLine = new IntPtr(imageBitmapData.Scan0.ToInt64() + (j * imageBitmapData.Stride));
                // Each row of int ARGB results is written straight into the output scan line.
                System.Runtime.InteropServices.Marshal.Copy(resultScanLine, 0, imageScanLine, resultScanLine.Length);
            }
            // Both bitmaps are unlocked before the result is returned.
            greyscale.UnlockBits(greyScaleBitmapData);
            image.UnlockBits(imageBitmapData);
            return image;
        }
        #endregion Utility
    }
}
