/*
 * Holds process-wide state for the Inventor add-in and offers the helpers the rest of the program
 * calls. The state covers the Inventor application handle, the ray tracer, language, licence flag,
 * colour theme and the loaded glass, spectrum and coating databases. Most Inventor access goes
 * through the lazily resolved InvApp property, and many routines read LambdaSpectApplication,
 * which must be assigned before they run. Data flows from the XML databases that LoadDataBase
 * reads into lookups such as GetSpectrumByName and GetGlassByName, and from template files through
 * CreateNewOccurrence, which writes FX64_Optic_Attributes via SetAttribute and registers
 * detectors. All logging goes to one lock-guarded file that NextLog rotates and trims, and further
 * groups build scene lighting from light-source attributes and turn detected rays into detector
 * images.
 */
using ralneDex.Classes;
using ralneDex.Controls;
using ralneDex.Controls.Treeview;
using ralneDex.Dialogs;
using Inventor;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using OpticData;
using RayTracerData;
using RayTracerOpenCL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Attribute = Inventor.Attribute;
using Color = System.Drawing.Color;
using Environment = System.Environment;
using Path = System.IO.Path;
using Point = Inventor.Point;
using Rectangle = System.Drawing.Rectangle;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using TextBox = System.Windows.Forms.TextBox;



namespace ralneDex
{
    internal class FX64_Utility
    {
        /// <summary>
        /// Cap used by LogException: each call site writes at most this many full entries, then one
        /// suppression notice, then nothing more until NextLog resets the counters.
        /// </summary>
        private const int MaxRepeatsPerSite = 20;
        /// <summary>
        /// DeleteOldLogs keeps this many of the newest .txt files in the log folder; the file
        /// NextLog has just named does not exist on disk yet, so it comes on top of these.
        /// </summary>
        private const int MaxLogFilesKept = 30;

        /// <summary>
        /// Thin Win32 imports behind the SetForegroundWnd, ShowWnd and SetWndFocus wrappers below;
        /// callers hand in window handles as int.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(Int32 hWnd);
        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern Int32 ShowWindow(
            IntPtr hWnd,
            Int32 nCmdShow
            );
        [DllImport("user32.dll", EntryPoint = "SetFocus")]
        private static extern IntPtr SetFocus(
            IntPtr hWnd
            );
        /// <summary>
        /// Win32 ini reader used by getConfigKey; it returns the number of characters copied into
        /// the buffer, or 0 when the key is missing or its value is empty, and getConfigKey treats
        /// 0 as the cue to try its own parser.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
        private static extern Int32 GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            System.Text.StringBuilder lpReturnedString,
            Int32 nSize,
            string lpFileName
            );

        /// <summary>
        /// Cached language name; an empty string means not resolved yet, so the Language getter
        /// keeps retrying until it finds a non-empty value.
        /// </summary>
        private static string language = "";
        /// <summary>
        /// Shared ray tracer, set by InitalizeRayTracer or directly through the RayTracer property.
        /// </summary>
        private static SeriesRayTracer rayTracer = null;
        private static RayTracerOpenCL.Configuration currentConfig = null;
        /// <summary>
        /// Starts true so that the first read of bTrialLicence runs the licence check; that getter
        /// decides how the flag stays fixed afterwards.
        /// </summary>
        private static bool _bTrial = true;
        /// <summary>
        /// Empty until LicencePath resolves the licence file location and caches it.
        /// </summary>
        private static string _licencePath = "";

        /// <summary>
        /// Shows a warning that GPU ray tracing is unavailable. The German text is chosen through T
        /// when Language is German; otherwise the English text goes through Lang.Tr. The caller's
        /// reason is appended after a blank line.
        /// </summary>
        public static void ShowGpuNotAvailableMessage(string reason)
        {
            MessageBox.Show(
                (Language == "Deutsch"
                    ? T("Keine GPU mit OpenCL-Unterstützung gefunden. GPU-Raytracing kann auf diesem Rechner nicht verwendet werden (CPU-Simulation funktioniert weiterhin).", "No GPU with OpenCL support was found. GPU raytracing cannot be used on this machine (CPU simulation still works).")
                    : Lang.Tr("No GPU with OpenCL support was found. GPU raytracing cannot be used on this machine (CPU simulation still works).")) + "\r\n\r\n" + reason,
                Lang.Tr("GPU Info"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Swaps the file that an embedded sketch picture references. SilentOperation suppresses
        /// Inventor prompts during the swap, and the finally block puts back whatever value was in
        /// force before, even when ReplaceReference throws, so a caller that already runs silently
        /// keeps its setting.
        /// </summary>
        internal static void ReplacePicture(ReferencedOLEFileDescriptor picture, string path)
        {
            bool prevSilent = InvApp.SilentOperation;
            try
            {
                InvApp.SilentOperation = true;
                picture.FileDescriptor.ReplaceReference(path);
            }
            finally
            {
                InvApp.SilentOperation = prevSilent;
            }
        }

        /// <summary>
        /// Bilingual helper: returns the German literal when the configured <see cref="Language"/> is
        /// German, otherwise the English literal.
        /// </summary>
        internal static string T(string german, string english)
        {
            return Language == "Deutsch" ? german : english;
        }

        /// <summary>
        /// Resolves the UI language first from LanguageSetting.Chosen, then from the
        /// Localization/Language key of Config\FX64.ini under SystemFolder. If both give an empty
        /// string the cache stays empty, and the whole lookup, including the ini read, runs again
        /// on the next access. Callers compare the result with "Deutsch" to pick German text.
        /// </summary>
        public static string Language
        {
            get
            {
                if (language == "")
                {
                    language = LanguageSetting.Chosen;
                    if (language == "")
                        language = getConfigKey("Localization", "Language", Path.Combine(SystemFolder, "Config\\FX64.ini"));
                }
                return language;
            }
        }

        /// <summary>
        /// Holds the shared ray tracer; it is null until InitalizeRayTracer succeeds or a caller
        /// assigns one.
        /// </summary>
        internal static SeriesRayTracer RayTracer { 
            get { return rayTracer; } 
            set { rayTracer = value; } 
        }

        /// <summary>
        /// Creates a tracer with the full OpenCL configuration and blocks until its initialisation
        /// finishes. Any exception is logged and reported as false. If the constructor succeeded
        /// but the wait threw, RayTracer already holds the new instance, so callers must go by the
        /// return value rather than by RayTracer being null.
        /// </summary>
        internal static bool InitalizeRayTracer()
        {
            try
            {
                RayTracer = new SeriesRayTracer(RayTracerOpenCL.Configuration.Full());
                RayTracer.WaitForInitializationToComplete();
                return true;
            }
            catch (Exception e)
            {
                Log("Exception during Raytracer initialization! " + Environment.NewLine + e.Message);
                return false;
            }
        }


        /// <summary>
        /// Trial flag backed by _bTrial. While the flag is true, every read reruns CheckLicense, so
        /// a licence file installed later is picked up. Once a check passes the flag becomes false,
        /// and no further checks run unless the setter puts it back to true. The message from
        /// CheckLicense is discarded here.
        /// </summary>
        public static bool bTrialLicence
        {
            get
            {
                if (_bTrial)
                {
                    _bTrial = !CheckLicense(out string message);
                }

                return _bTrial;
            }
            set
            {
                _bTrial = value;
            }
        }

        /// <summary>
        /// Loads the licence from LicencePath and validates it. A load exception is logged and,
        /// like a null result, yields false with a message that names the path. Otherwise both the
        /// result and the message come from ValidateFullLicence with the fixed arguments 1 and 16.
        /// </summary>
        internal static bool CheckLicense(out string message)
        {
            //read licence file
            GalraNo.GalraNo fullLicence = null;
            try
            {
                fullLicence = GalraNo.GalraNo.LoadFromFile(LicencePath);
            }
            catch (Exception ex)
            {
                LogException(ex);
                message = "Failed to read Licence File " + LicencePath;
                return false;
            }

            if (fullLicence == null)
            {
                message = "Failed to read Licence File " + LicencePath;
                return false;
            }

            //validate licence
            return fullLicence.ValidateFullLicence(1, 16, out message);
        }

        /// <summary>
        /// Reads Licencing/LicenceFile from Config\FX64.ini next to the executing assembly and
        /// caches the result. A relative entry is resolved against that assembly folder, so
        /// 'lic.dat' becomes '&lt;assembly folder&gt;\lic.dat'. An empty entry is not rooted
        /// either, so it combines to the assembly folder itself, and that folder is what gets
        /// cached.
        /// </summary>
        internal static string LicencePath
        {
            get
            {
                if (_licencePath == "")
                {
                    _licencePath = getConfigKey("Licencing", "LicenceFile", Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Config\\FX64.ini"));
                    if (!Path.IsPathRooted(_licencePath))
                        _licencePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), _licencePath);
                }
                return _licencePath;
            }
        }

        /// <summary>
        /// Theme background colours; BackColorStyle decides which one applies.
        /// </summary>
        public static Color DarkBackground = Color.FromArgb(59, 68, 83);
        public static Color LightBackground = Color.FromArgb(241, 240, 239);
        /// <summary>
        /// Current theme choice; ForeColor, BrowserHighLightColor and BackColorStyleString derive
        /// from it on every read.
        /// </summary>
        private static FX64_LambdaSpectApplication.eBackColorStyle _backColorStyle = FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor;
        public static FX64_LambdaSpectApplication.eBackColorStyle BackColorStyle
        {
            get => _backColorStyle;
            set => _backColorStyle = value;
        }

        /// <summary>
        /// Maps the theme to "dark" or "light"; any style other than DarkBackColor gives "light".
        /// </summary>
        public static string BackColorStyleString => BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor ? "dark" : "light";

        /// <summary>
        /// Colour that SetForeColor and ForAllControls write into controls; it is separate from the
        /// theme-dependent ForeColor property below.
        /// </summary>
        private static Color _foreColor = SystemColors.Control;
        /// <summary>
        /// Theme text colour: every style except LightBackColor, DarkBackColor included, gets the
        /// dark theme's text colour, and only the light style gets the fixed ARGB value.
        /// </summary>
        public static Color ForeColor
        {
            get
            {
                if (FX64_Utility.BackColorStyle != FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor)
                    return FX64_Controls.FX64_DarkTheme.Text;
                else
                    return Color.FromArgb(255, 63, 65, 86);
            }
        }
        /// <summary>
        /// Tree highlight colour, chosen the same way as ForeColor: light grey for any non-light
        /// style and dark grey for the light style.
        /// </summary>
        public static Color BrowserHighLightColor
        {
            get
            {
                if (FX64_Utility.BackColorStyle != FX64_LambdaSpectApplication.eBackColorStyle.LightBackColor)
                    return Color.FromArgb(255, 200, 200, 200);
                else
                    return Color.FromArgb(255, 78, 78, 78);
            }
        }

        private static string _systemFolder = "";
        /// <summary>
        /// Folder of the executing assembly, computed once and cached; the data, config, template
        /// and log paths are all built beneath it.
        /// </summary>
        public static string SystemFolder
        {
            get
            {
                if (_systemFolder == "")
                    _systemFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                return _systemFolder;
            }
        }

        /// <summary>
        /// Picks the optics template folder. Optik_Vorlagen is used when it exists. Otherwise the
        /// folders named Optik_Vorlagen_&lt;year&gt; are scanned, and the highest year not above
        /// Inventor's major version plus 1996 wins: with limit Y and folders for Y-1 and Y+1, the
        /// Y-1 folder is returned. Suffixes that do not parse become 0 and are ignored. When
        /// nothing qualifies, the primary path is returned even though it does not exist.
        /// </summary>
        public static string TemplateFolder
        {
            get
            {
                string primary = Path.Combine(SystemFolder, "Optik_Vorlagen");
                if (Directory.Exists(primary))
                    return primary;

                int currentYear = InvApp.SoftwareVersion.Major + 1996;
                int fallbackYear = Directory.GetDirectories(SystemFolder, "Optik_Vorlagen_*")
                    .Select(d => Path.GetFileName(d).Replace("Optik_Vorlagen_", ""))
                    .Select(s => int.TryParse(s, out int y) ? y : 0)
                    .Where(y => y > 0 && y <= currentYear)
                    .OrderByDescending(y => y)
                    .FirstOrDefault();

                if (fallbackYear > 0)
                    return Path.Combine(SystemFolder, "Optik_Vorlagen_" + fallbackYear);

                return primary;
            }
        }

        /// <summary>
        /// The three window wrappers below take handles as int, cast them to IntPtr for the Win32
        /// calls and ignore the return values.
        /// </summary>
        internal static void SetForegroundWnd(int wnd)
        {
            SetForegroundWindow(wnd);
        }

        internal static void ShowWnd(int wnd, bool bShow)
        {
            // Convert.ToInt32 maps true to 1 and false to 0, so the bool becomes nCmdShow
            // directly; in the Win32 API 0 is SW_HIDE and 1 is SW_SHOWNORMAL.
            int nShow = Convert.ToInt32(bShow);
            ShowWindow((IntPtr)wnd, nShow);
        }

        internal static void SetWndFocus(int wnd)
        {
            SetFocus((IntPtr)wnd);
        }

        /// <summary>
        /// Recolours a form's child controls to _foreColor. When the form itself already has that
        /// colour the walk is skipped; the form's own ForeColor is not changed here.
        /// </summary>
        public static void SetForeColor(Form argForm)
        {

            if (argForm.ForeColor == _foreColor)
                return;
            else
                ForAllControls(argForm.Controls);
        }

        /// <summary>
        /// Depth-first walk over a control tree: each control gets _foreColor, is repainted at once
        /// through Update, and then its own children are visited.
        /// </summary>
        private static void ForAllControls(Control.ControlCollection argControls)
        {
            foreach (Control control in argControls)
            {
                control.ForeColor = _foreColor;
                control.Update();
                ForAllControls(control.Controls);
            }
        }

        /// <summary>
        /// Units of measure of the active Inventor document; this needs an active document, because
        /// the chained access has no null check.
        /// </summary>
        public static Inventor.UnitsOfMeasure CurrentUnitsOfMeasure
        {
            get
            {
                return InvApp.ActiveDocument.UnitsOfMeasure;
            }
        }


        /// <summary>
        /// Process-wide flag that other code sets while the tree view is being rebuilt; this class
        /// only stores it.
        /// </summary>
        private static bool _bRestoringTreeView = false;
        public static bool bRestoringTreeView
        {
            get => _bRestoringTreeView;
            set => _bRestoringTreeView = value;
        }

        /// <summary>
        /// Get 'Key' from 'Section' key from 'F'ile Path.
        /// Returns Empty String if Entry or Key was not found.
        /// </summary>
        /// <param name="Section">Section Name e.g. [Info]</param>
        /// <param name="Key">Key e.g. Version</param>
        /// <param name="FilePath">File Path, e.g. "c:\temp\Info.ini</param>
        /// <returns></returns>
        public static string getConfigKey(string argSection, string argKey, string argFilePath)
        {
            // Reads Section/Key from an ini file and returns an empty string for any missing
            // entry. The Win32 API is tried first. Where the API is absent, the file is parsed
            // without requiring a byte-order mark. When the API finds nothing, the file is parsed
            // again, but only if it starts with a UTF-8 BOM. The 256-character buffer lets the
            // Win32 call return at most 255 characters of a value, so longer values come back cut
            // short.
            int size = 256;
            var temp = new System.Text.StringBuilder(size);
            string Empty = "";
            int value;
            // Without the Windows ini API (Mono on Linux) the file is read directly.
            try { value = GetPrivateProfileString(argSection, argKey, Empty, temp, size, argFilePath); }
            catch (EntryPointNotFoundException) { return ReadConfigKeyWithBom(argSection, argKey, argFilePath, false); }
            catch (DllNotFoundException) { return ReadConfigKeyWithBom(argSection, argKey, argFilePath, false); }
            // A zero count covers both a missing key and an empty value; in either case the
            // BOM-aware parser gets a second try.
            if (value != 0)
                return temp.ToString();
            // Fallback for BOM-encoded UTF-8 files.
            return ReadConfigKeyWithBom(argSection, argKey, argFilePath);
        }

        /// <summary>
        /// Minimal ini parser. With bomOnly set it returns "" at once unless the first three bytes
        /// are the UTF-8 BOM EF BB BF. Every line is trimmed. A [Section] line turns inSection on
        /// only for a case-insensitive match and off for any other section. Inside the matching
        /// section, lines starting with ';' are skipped, and the first key=value whose key matches
        /// case-insensitively wins; under [Localization], 'language = Deutsch' returns 'Deutsch'
        /// for key 'Language'. Keys above the first header never match, and any I/O error yields
        /// "".
        /// </summary>
        internal static string ReadConfigKeyWithBom(string section, string key, string path, bool bomOnly = true)
        {
            try
            {
                byte[] head = new byte[3];
                using (var fs = File.OpenRead(path))
                    if (bomOnly && (fs.Read(head, 0, 3) < 3 || head[0] != 0xEF || head[1] != 0xBB || head[2] != 0xBF))
                        return "";

                bool inSection = false;
                foreach (var raw in File.ReadAllLines(path, new System.Text.UTF8Encoding(true)))
                {
                    var line = raw.Trim();
                    if (line.Length > 1 && line[0] == '[' && line[line.Length - 1] == ']')
                        inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    else if (inSection && line.Length > 0 && line[0] != ';')
                    {
                        int eq = line.IndexOf('=');
                        // The condition eq > 0 rejects lines that start with '='. Only the first
                        // '=' splits the line, so the value keeps any further '=' characters.
                        if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                            return line.Substring(eq + 1).Trim();
                    }
                }
            }
            catch { }
            return "";
        }


        /// <summary>
        /// Cached COM handle to the running Inventor; it stays null until first resolved or
        /// assigned.
        /// </summary>
        private static Inventor.Application _invApp = null;
        /// <summary>
        /// The first access looks up the running Inventor instance through
        /// ComHelper.GetActiveObject. A failure is logged and null returned without caching, so
        /// later reads retry. Many helpers dereference the result directly and therefore need
        /// Inventor to be running.
        /// </summary>
        public static Inventor.Application InvApp
        {
            get
            {
                if (_invApp == null)
                {
                    try
                    {
                        _invApp = ComHelper.GetActiveObject("Inventor.Application") as Inventor.Application;
                        return _invApp;
                    }
                    catch (System.Exception ex)
                    {
                        LogException(ex);
                        return null;
                    }
                }
                else
                    return _invApp;
            }
            // Another application (the add-in activated again) brings its own main window.
            set { _invApp = value; _invMainFrame = null; }
        }

        /// <summary>
        /// Owner-window wrapper built from Inventor's MainFrameHWND so that dialogs can be parented
        /// to Inventor; it stays cached until InvApp is reassigned.
        /// </summary>
        private static System.Windows.Forms.IWin32Window _invMainFrame = null;
        public static System.Windows.Forms.IWin32Window InvMainFrame
        {
            get
            {
                // When InvApp is null nothing is cached and null is returned, so callers that pass
                // this to Show or ShowDialog get an unowned window.
                if (_invMainFrame == null)
                {
                    Inventor.Application app = InvApp;
                    if (app == null)
                        return null;

                    _invMainFrame = new WindowWrapper((IntPtr)app.MainFrameHWND);
                }

                return _invMainFrame;
            }
        }

        /// <summary>
        /// Plain get/set storage for a GUID string, empty until assigned.
        /// </summary>
        private static string _addInGUID = "";
        public static string AddInGUID
        {
            get
            {
                return _addInGUID;
            }
            set
            {
                _addInGUID = value;
            }
        }

        /// <summary>
        /// Plain flag recording whether the code runs as an Inventor add-in; it defaults to false.
        /// </summary>
        private static bool _isAddin = false;
        public static bool IsAddin
        {
            get
            {
                return _isAddin;
            }
            set
            {
                _isAddin = value;
            }
        }

        /// <summary>
        /// Flag that selection-event handlers consult; this class only stores it.
        /// </summary>
        private static bool ignoreSelectSetEvents = false;
        public static bool IgnoreSelectSetEvents
        {
            get
            {
                return ignoreSelectSetEvents;
            }
            set
            {
                ignoreSelectSetEvents = value;
            }
        }

        public static bool MultiSelectFromInventor { get; set; } = false;

        /// <summary>
        /// Replaces Inventor's selection with one occurrence and refreshes the view. Any COM
        /// failure, including a missing active document, is logged rather than thrown.
        /// </summary>
        public static void SelectOccurenceInInventor(ComponentOccurrence argOccurrence)
        {
            try
            {
                InvApp.ActiveDocument.SelectSet.Clear();
                InvApp.ActiveDocument.SelectSet.Select(argOccurrence);
                InvApp.ActiveView.Update();
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// Spectrum database, null until LoadSpectrumDB runs. MonoSpectrums instead starts empty
        /// and is filled on demand by GetSpectrumByName with single-wavelength spectra.
        /// </summary>
        private static List<FX64_Spectrum> _spectrums = null;
        public static List<FX64_Spectrum> Spectrums => _spectrums;
        private static List<FX64_Spectrum> _monoSpectrums = new List<FX64_Spectrum>();
        public static List<FX64_Spectrum> MonoSpectrums => _monoSpectrums;

        /// <summary>
        /// Rebuilds the spectrum list from every file in Data\Spectrum under SystemFolder. Each
        /// file is read as a List&lt;FX64_Spectrum&gt;; a file that fails to read is logged and
        /// skipped, and entries flagged IsDeleted are dropped. A missing folder makes
        /// Directory.GetFiles throw before _spectrums is reassigned, so the old list stays and the
        /// exception reaches the caller.
        /// </summary>
        internal static void LoadSpectrumDB()
        {
            var fileList = Directory.GetFiles(Path.Combine(SystemFolder, "Data\\Spectrum")).ToList<string>();
            _spectrums = new List<FX64_Spectrum>();
            //Read XML files
            foreach (string file in fileList)
            {
                List<FX64_Spectrum> spectrums = FX64_Serialization.readXML<List<FX64_Spectrum>>(file);
                if (spectrums == null)
                {
                    Log("LoadSpectrumDB: failed to read '" + file + "', skipping");
                    continue;
                }
                _spectrums.AddRange(spectrums.Where(item => !item.IsDeleted));
            }
        }

        private static List<FX64_Coating> _coatings = null;
        public static List<FX64_Coating> Coatings => _coatings;


        /// <summary>
        /// Same scheme as LoadSpectrumDB, applied to Data\Coating: files that fail to read are
        /// logged and skipped, deleted entries are filtered out, and a missing folder throws before
        /// _coatings is replaced.
        /// </summary>
        internal static void LoadCoatingDB()
        {
            var fileList = Directory.GetFiles(Path.Combine(SystemFolder, "Data\\Coating")).ToList();
            _coatings = new List<FX64_Coating>();
            //Read XML files
            foreach (string file in fileList)
            {
                List<FX64_Coating> coatings = FX64_Serialization.readXML<List<FX64_Coating>>(file);
                if (coatings == null)
                {
                    Log("LoadCoatingDB: failed to read '" + file + "', skipping");
                    continue;
                }
                _coatings.AddRange(coatings.Where(item => !item.IsDeleted));
            }
        }

        /// <summary>
        /// Glass catalogue grouped by manufacturer; null until LoadGlassDataBases runs.
        /// </summary>
        private static List<FX64_Manufacturer> _glassData = null;
        public static List<FX64_Manufacturer> GlassData => _glassData;

        /// <summary>
        /// Reads every file in Data\Glass as a List&lt;Glass&gt; and wraps it in an
        /// FX64_Manufacturer named after the file without its extension. Manufacturers whose glass
        /// list is null or empty are left out. The result is sorted so that the largest catalogue
        /// comes first: files with 120, 0 and 300 glasses give two entries, ordered 300 and 120.
        /// Unlike the other loaders, this one does not log a failed read.
        /// </summary>
        internal static void LoadGlassDataBases()
        {
            var fileList = Directory.GetFiles(Path.Combine(SystemFolder, "Data\\Glass")).ToList();
            _glassData = new List<FX64_Manufacturer>();
            //Read XML files
            foreach (string file in fileList)
            {
                List<Glass> glasses = FX64_Serialization.readXML<List<Glass>>(file);
                FX64_Manufacturer prod = new FX64_Manufacturer(Path.GetFileNameWithoutExtension(file), glasses);
                if (prod.Glasses != null && prod.Glasses.Count > 0)
                {
                    _glassData.Add(prod);
                }
            }
            _glassData = _glassData.OrderByDescending(mfg => mfg.Glasses.Count).ToList();
        }

        /// <summary>
        /// Loads glasses, spectra and coatings in that order, between a start and an end log line;
        /// an exception from any loader stops the loads that follow it.
        /// </summary>
        internal static void LoadDataBase()
        {
            Log("LoadDataBase() start");
            LoadGlassDataBases();
            LoadSpectrumDB();
            LoadCoatingDB();
            Log("LoadDataBase() end");
        }

        /// <summary>
        /// Lens catalogue from Data\Lens, created on first access. A constructor failure is logged
        /// and null is returned without caching, so the next access tries again.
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
                        _lensCatalog = new LensCatalog(Path.Combine(SystemFolder, "Data\\Lens"));
                        return _lensCatalog;
                    }
                    catch (Exception ex)
                    {
                        LogException(ex);
                        return null;
                    }
                }
                return _lensCatalog;
            }
        }

        /// <summary>
        /// Guards the log path, the per-site counters and the file appends, so that entries from
        /// several threads do not interleave.
        /// </summary>
        private static readonly object _logLock = new object();
        /// <summary>
        /// Current log file. It stays empty until NextLog succeeds, and WriteLogLine takes an empty
        /// path as its cue to call NextLog.
        /// </summary>
        private static string _logPath = "";
        /// <summary>
        /// Set after the first failed log write so that ReportLogWriteFailure writes to the temp
        /// file only once per process.
        /// </summary>
        private static bool _logWriteFailureReported = false;
        /// <summary>
        /// Per-call-site counters for LogException, keyed as 'file.cs:line'; NextLog clears them
        /// each time it starts a new file.
        /// </summary>
        private static readonly Dictionary<string, int> _exceptionSiteCounts = new Dictionary<string, int>();

        /// <summary>
        /// Diagnostic logging toggle. Defaults to on while no general settings are available.
        /// </summary>
        private static bool LoggingEnabled
        {
            // The setting is read on every call, so toggling bCreateLogFiles takes effect at once;
            // logging stays on before LambdaSpectApplication or its settings exist.
            get
            {
                var app = LambdaSpectApplication;
                return app == null || app.GeneralSettings == null || app.GeneralSettings.bCreateLogFiles;
            }
        }

        /// <summary>
        /// Path of the log file in use, or an empty string before the first write.
        /// </summary>
        public static string CurrentLogPath => _logPath;

        /// <summary>
        /// Plain message log: the message is dropped when logging is off; otherwise WriteLogLine
        /// appends it with a timestamp and the thread id.
        /// </summary>
        public static void Log(string sMessage)
        {
            if (!LoggingEnabled)
                return;
            WriteLogLine(sMessage);
        }

        /// <summary>
        /// Writes an exception-level log line tagged "EXCEPTION at file:line (member)" so a silent catch
        /// is no longer silent. Repeats are capped per call site so a hot path (a paint/resize loop) cannot
        /// balloon the current log file.
        /// </summary>
        public static void LogException(System.Exception ex,
            [CallerMemberName] string member = "",
            [CallerFilePath] string file = "",
            [CallerLineNumber] int line = 0)
        {
            // With the cap of 20, the first 20 exceptions from one site are written in full, the
            // 21st writes a single 'repeated more than 20 times' line, and the 22nd onwards return
            // silently. Counting happens under _logLock. The write itself runs after the lock is
            // released, and WriteLogLine takes the lock again.
            try
            {
                if (ex == null || !LoggingEnabled)
                    return;
                // CallerFilePath and CallerLineNumber supply the site, and only the file name is
                // kept, so same-named files in different folders share a counter when their line
                // numbers match.
                string site = Path.GetFileName(file) + ":" + line;
                lock (_logLock)
                {
                    _exceptionSiteCounts.TryGetValue(site, out int count);
                    count++;
                    _exceptionSiteCounts[site] = count;
                    if (count > MaxRepeatsPerSite + 1)
                        return;
                    if (count == MaxRepeatsPerSite + 1)
                    {
                        WriteLogLine("EXCEPTION at " + site + " (" + member + ") repeated more than " + MaxRepeatsPerSite + " times - further occurrences suppressed");
                        return;
                    }
                }
                // HResult is printed as eight hex digits, followed by the full exception text,
                // which includes inner exceptions and the stack trace.
                WriteLogLine("EXCEPTION at " + site + " (" + member + "): " + ex.GetType().Name + " 0x" + ex.HResult.ToString("X8") + Environment.NewLine + ex.ToString());
            }
            catch
            {
                // best-effort diagnostics - never rely on success
            }
        }

        /// <summary>
        /// Logs an exception caught by an unhandled-exception / command entry point.
        /// </summary>
        public static void LogUnhandled(string source, System.Exception ex)
        {
            // Unlike LogException, this has no per-site cap, and a null exception is written as
            // '<null>' rather than skipped.
            try
            {
                if (!LoggingEnabled)
                    return;
                WriteLogLine("UNHANDLED EXCEPTION (" + source + "): " + (ex == null ? "<null>" : ex.GetType().Name + " 0x" + ex.HResult.ToString("X8") + Environment.NewLine + ex.ToString()));
            }
            catch
            {
                // best-effort diagnostics - never rely on success
            }
        }

        /// <summary>
        /// True when the exception (or one of its inner exceptions) has a stack frame inside this assembly.
        /// </summary>
        public static bool IsOurException(System.Exception ex)
        {
            // Walks the exception's own stack frames, then recurses into InnerException, and
            // returns true at the first frame whose declaring type lives in this assembly. Frames
            // without a method or a declaring type are skipped. Any failure while inspecting the
            // frames yields false.
            try
            {
                var asm = typeof(FX64_Utility).Assembly;
                var frames = new System.Diagnostics.StackTrace(ex, false).GetFrames();
                if (frames != null)
                    foreach (var f in frames)
                    {
                        var m = f.GetMethod();
                        if (m != null && m.DeclaringType != null && m.DeclaringType.Assembly == asm)
                            return true;
                    }
                return ex.InnerException != null && IsOurException(ex.InnerException);
            }
            catch { return false; }
        }

        /// <summary>
        /// Single writer for all log output. Under _logLock it creates the log path on first use
        /// and gives up silently if NextLog could not produce one. It then appends one line in the
        /// form 'HH:mm:ss.fff [managed thread id]: message'. Write errors go to
        /// ReportLogWriteFailure instead of propagating.
        /// </summary>
        private static void WriteLogLine(string sMessage)
        {
            try
            {
                lock (_logLock)
                {
                    if (_logPath == "")
                        NextLog();
                    if (_logPath == "")
                        return;
                    File.AppendAllText(_logPath, DateTime.Now.ToString("HH:mm:ss.fff") + " [" + Thread.CurrentThread.ManagedThreadId + "]: " + sMessage + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                ReportLogWriteFailure(ex);
            }
        }

        /// <summary>
        /// Last-resort report written to LambdaSpect_LogError.txt in the temp folder. Only the
        /// first failure is recorded, and any error while writing it is swallowed.
        /// </summary>
        private static void ReportLogWriteFailure(Exception e)
        {
            try
            {
                if (_logWriteFailureReported)
                    return;
                _logWriteFailureReported = true;
                string path = Path.Combine(Path.GetTempPath(), "LambdaSpect_LogError.txt");
                File.AppendAllText(path, DateTime.Now.ToString("s") + " cannot write log '" + _logPath + "': " + e + Environment.NewLine);
            }
            catch { }
        }

        /// <summary>
        /// Starts a new log file in the Log folder under SystemFolder, named after the current
        /// local time to the second, and creates the folder when needed. It also resets the
        /// exception counters and trims old files. Two calls within the same second produce the
        /// same name, so both append to one file.
        /// </summary>
        public static void NextLog()
        {
            try
            {
                lock (_logLock)
                {
                    string logFolder = Path.Combine(SystemFolder, "Log");
                    if (!Directory.Exists(logFolder))
                        Directory.CreateDirectory(logFolder);
                    _logPath = Path.Combine(logFolder, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".txt");
                    _exceptionSiteCounts.Clear();
                    DeleteOldLogs(logFolder);
                }
            }
            catch (Exception ex)
            {
                // Keep _logPath empty so WriteLogLine retries NextLog.
                _logPath = "";
                ReportLogWriteFailure(ex);
            }
        }

        /// <summary>
        /// Lists the *.txt files newest first by last write time and deletes every file after the
        /// first MaxLogFilesKept; with 35 files, the 5 oldest are removed. The listing and each
        /// single delete fail quietly.
        /// </summary>
        private static void DeleteOldLogs(string sLogFolder)
        {
            try
            {
                foreach (FileInfo logFile in new DirectoryInfo(sLogFolder).GetFiles("*.txt").OrderByDescending(f => f.LastWriteTime).Skip(MaxLogFilesKept))
                {
                    try { logFile.Delete(); }
                    catch { } // may still be open in another process - skip
                }
            }
            catch { }
        }

        public static double GetAbsorptionCoefficient(double SampleDepth, double MeasuredIntensity)
        {
            return Math.Log(MeasuredIntensity) * (-1) / SampleDepth;
        }

        /// <summary>
        /// Inverse of GetAbsorptionCoefficient: returns the remaining fraction exp(-alpha * d);
        /// alpha = 0.3466 and d = 2 give about 0.5.
        /// </summary>
        public static double CalculateRemainingIntensity(double AbsorptionCoefficient, double Distance)
        {
            double ratio = Math.Pow(Math.E, ((-1) * AbsorptionCoefficient * Distance));

            return ratio;
        }

        /// <summary>
        /// Fresnel reflectance for unpolarised light. RS and RP are the squared s- and p-polarised
        /// amplitude ratios for incidence angle oi and transmission angle ot, both in radians, and
        /// their mean is returned. At normal incidence from n1 = 1 into n2 = 1.5 both terms are
        /// (0.5 / 2.5)^2 = 0.04, so the result is 0.04.
        /// </summary>
        public static double GetReflectionCoefficient(double n1, double n2, double oi, double ot)
        {
            double RS = Math.Pow((n1 * Math.Cos(oi) - n2 * Math.Cos(ot)) / (n1 * Math.Cos(oi) + n2 * Math.Cos(ot)), 2);
            double RP = Math.Pow((n1 * Math.Cos(ot) - n2 * Math.Cos(oi)) / (n1 * Math.Cos(ot) + n2 * Math.Cos(oi)), 2);
            return (RS + RP) / 2;
        }

        /// <summary>
        /// Main application object. LoggingEnabled tolerates null, but most helpers below
        /// dereference this directly and need it assigned first.
        /// </summary>
        private static FX64_LambdaSpectApplication _lambdaSpectApplication = null;
        public static FX64_LambdaSpectApplication LambdaSpectApplication
        {
            get { return _lambdaSpectApplication; }
            set { _lambdaSpectApplication = value; }
        }

        /// <summary>
        /// Cached client-graphics objects, which ClearGpuDebugGraphics resets to null.
        /// </summary>
        internal static GraphicsDataSets oDataSets = null;
        internal static GraphicsCoordinateSet oGraphicsCoordSet = null;
        internal static ClientGraphics oClientGraphics = null;
        /// <summary>
        /// Static scratch slots shared by several helpers, among them GetFaceByAttribute,
        /// SetCoatingToFace, GetAttribute, SetAttribute and InitializeNewItem. Each call overwrites
        /// what the previous call left, so the values mean nothing between calls.
        /// </summary>
        private static AssemblyDocument oAsm = null;
        private static AttributeSet mySet = null;
        private static Attribute myAtt = null;
        private static AssemblyDocument asmDoc = null;
        private static Document newPart = null;
        private static AssemblyComponentDefinition asmDef = null;
        private static AttributeSet myAttSet = null;
        private static ComponentOccurrence occ = null;
        private static FaceProxy face = null;
        private static EdgeProxy edge = null;
        /// <summary>
        /// Cache for InventorScaling; 0 means the value has not been determined yet.
        /// </summary>
        private static double inventorScaling = 0;

        /// <summary>
        /// Removes GPU debug ray graphics. When the active document is an assembly, the cached
        /// graphics references are dropped, SysaTra.frmRayData.ClearGraphics clears the drawing,
        /// and the view is refreshed. A failed document lookup is logged and treated like a
        /// non-assembly document, which leaves everything unchanged.
        /// </summary>
        public static void ClearGpuDebugGraphics()
        {
            AssemblyDocument asm = null;
            try
            {
                asm = InvApp.ActiveDocument as AssemblyDocument;
            }
            catch (Exception ex)
            {
                LogException(ex);
                asm = null;
            }
            if (asm == null)
                return;

            oGraphicsCoordSet = null;
            oDataSets = null;
            oClientGraphics = null;
            SysaTra.frmRayData.ClearGraphics(asm);
            InvApp.ActiveView?.Update();
        }

        /// <summary>
        /// Looks up a top-level occurrence by name in the active assembly and stores the document
        /// in the shared oAsm slot; it returns null when the active document is not an assembly.
        /// </summary>
        public static ComponentOccurrence GetOccurrenceByName(string argOccurrenceName)
        {
            oAsm = InvApp.ActiveDocument as AssemblyDocument;
            if (oAsm != null)
                return oAsm.ComponentDefinition.Occurrences.get_ItemByName(argOccurrenceName);
            else
                return null;
        }

        /// <summary>
        /// Resolves a spectrum name in three steps. First it looks for an exact match in Spectrums
        /// or MonoSpectrums. Next, a name like '532nm' creates a monochromatic spectrum at that
        /// wavelength and stores it in MonoSpectrums. Last, it falls back to the first loaded
        /// spectrum, or null when none are loaded. Null or empty names go straight to the fallback.
        /// Spectrums must already be loaded, because Union and Count are called on it.
        /// </summary>
        public static FX64_Spectrum GetSpectrumByName(string argSpectrumName)
        {
            if (argSpectrumName != null && argSpectrumName != "")
            {
                FX64_Spectrum result = Spectrums.Union(MonoSpectrums).FirstOrDefault(p => p.Name == argSpectrumName);
                if (result != null)
                {
                    return result;
                }

                if (argSpectrumName.Contains("nm") && IsNumeric(argSpectrumName.Replace("nm", "")))
                {
                    // Commas become dots and the number is parsed with the invariant culture, so
                    // '532,5nm' yields 532.5 whatever the user's locale.
                    double Wavelength = Convert.ToDouble(argSpectrumName.Replace("nm", "").Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                    result = new FX64_Spectrum(Wavelength, argSpectrumName);
                    // An entry that carries the new spectrum's name is removed before the add, so
                    // MonoSpectrums holds one spectrum per name.
                    if (MonoSpectrums.Any(s => s.Name == result.Name))
                    {
                        MonoSpectrums.RemoveAt(MonoSpectrums.IndexOf(MonoSpectrums.First(s => s.Name == argSpectrumName)));
                    }
                    MonoSpectrums.Add(result);
                    return result;
                }
            }

            if (Spectrums.Count > 0)
                return Spectrums[0];

            return null;
        }

        /// <summary>
        /// Searches all manufacturers for a glass whose name matches exactly or after both names
        /// are trimmed, and returns the first hit in GlassData order, largest catalogue first. A
        /// null argument, an unloaded GlassData or any other failure is logged and gives null.
        /// </summary>
        public static Glass GetGlassByName(string argGlassName)
        {
            try
            {
                return GlassData
                    .SelectMany(mfg => mfg.Glasses)
                    .FirstOrDefault(gl => gl.Name.Equals(argGlassName) || gl.Name.Trim().Equals(argGlassName.Trim()));
            }
            catch (Exception ex)
            {
                LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Degrees to radians; 180 gives π.
        /// </summary>
        public static double getRadians(double Angle)
        {
            return Angle * System.Math.PI / 180.0;
        }


        /// <summary>
        /// Validates a numeric TextBox and tints its foreground red when the text cannot be turned into a valid double.
        /// </summary>
        public static bool validateNumericInput(TextBox inputTextBox, Color DefaultColor)
        {
            if (inputTextBox.Text == "")
            {
                inputTextBox.ForeColor = Color.Red;
                return false;
            }
            else if (!Information.IsNumeric(inputTextBox.Text))
            {
                inputTextBox.ForeColor = Color.Red;
                return false;
            }
            try
            {
                Convert.ToDouble(inputTextBox.Text);
            }
            catch (FormatException fe)
            {
                LogException(fe);
                inputTextBox.ForeColor = Color.Red;
                return false;
            }

            inputTextBox.ForeColor = DefaultColor;
            return true;
        }

        /// <summary>
        /// After the numeric test, this overload can demand an integer and a sign or range rule
        /// from NumberValidationEnum. Each failing rule tints the box red, and passing restores
        /// DefaultColor. Filter values without a case here impose no extra rule.
        /// </summary>
        private static bool validateNumericInput(
            TextBox inputTextBox,
            Color DefaultColor,
            FX64_Controls.FX64_NumericBox.NumberValidationEnum argFilter,
            bool MustBeInteger)
        {
            if (inputTextBox.Text == "")
            {
                inputTextBox.ForeColor = Color.Red;
                return false;
            }
            else if (!Information.IsNumeric(inputTextBox.Text))
            {
                inputTextBox.ForeColor = Color.Red;
                return false;
            }

            if (MustBeInteger)
            {
                try
                {
                    // Text such as '2.5' makes Convert.ToInt32 throw, and the catch below turns
                    // that into a rejection; integer text such as '3' converts to equal values and
                    // passes.
                    if (Convert.ToDouble(inputTextBox.Text) != Convert.ToInt32(inputTextBox.Text))
                    {
                        inputTextBox.ForeColor = Color.Red;
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    LogException(ex);
                    inputTextBox.ForeColor = Color.Red;
                    return false;
                }
            }
            try
            {
                double result = Convert.ToDouble(inputTextBox.Text);
                switch (argFilter)
                {
                    case FX64_Controls.FX64_NumericBox.NumberValidationEnum.AnyNonZero:
                        if (result == 0)
                        {
                            inputTextBox.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveOrZero:
                        if (result < 0)
                        {
                            inputTextBox.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero:
                        if (result <= 0)
                        {
                            inputTextBox.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case FX64_Controls.FX64_NumericBox.NumberValidationEnum.NegativeOrZero:
                        if (result > 0)
                        {
                            inputTextBox.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    case FX64_Controls.FX64_NumericBox.NumberValidationEnum.NegativeNonZero:
                        if (result >= 0)
                        {
                            inputTextBox.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                    // Percent values must lie in the closed range 0 to 100, so both 0 and 100
                    // pass.
                    case FX64_Controls.FX64_NumericBox.NumberValidationEnum.PercentValue:
                        if (result < 0 || result > 100)
                        {
                            inputTextBox.ForeColor = Color.Red;
                            return false;
                        }
                        break;
                }
            }
            catch (FormatException fe)
            {
                LogException(fe);
                inputTextBox.ForeColor = Color.Red;
                return false;
            }

            inputTextBox.ForeColor = DefaultColor;
            return true;
        }

        /// <summary>
        /// Converts a numeric string to a double, correcting decimal-separator mix-ups: when the converted
        /// value does not print back as the input, the separator is toggled and the conversion retried.
        /// Returns 0 for non-numeric input.
        /// </summary>
        public static double StringToDouble(string argValue)
        {
            // Example, when the current culture reads '.' as a group separator: '1.5' converts to
            // 15, which prints as '15' and so differs from the input. The dot is then swapped for
            // a comma, and '1,5' converts to 1.5. If the swapped text is not numeric, the first
            // result stands.
            if (!IsNumeric(argValue))
                return 0.0;
            double myValue = Convert.ToDouble(argValue);
            if (myValue.ToString() != argValue)
            {
                if (argValue.Contains(','))
                    argValue = argValue.Replace(',', '.');
                else if (argValue.Contains('.'))
                    argValue = argValue.Replace('.', ',');
                if (IsNumeric(argValue))
                    myValue = Convert.ToDouble(argValue);
            }
            return myValue;
        }

        /// <summary>
        /// Converts degrees to radians - the unit Inventor expects for rotation parameters.
        /// </summary>
        public static double DegreeToRadians(double inputValue)
        {
            return inputValue * Math.PI / 180.0;
        }

        /// <summary>
        /// Converts radians back to degrees (for displaying Inventor rotation parameters).
        /// </summary>
        public static double RadiansToDegree(double inputValue)
        {
            return inputValue / Math.PI * 180.0;
        }

        /// <summary>
        /// True when the string can be read as a number.
        /// </summary>
        public static bool IsNumeric(string input)
        {
            return Information.IsNumeric(input);
        }

        /// <summary>
        /// Returns a new array with one line segment appended as six coordinates: start X, Y, Z,
        /// then end X, Y, Z. A 6-element input grows to 12, with the new segment in positions 6 to
        /// 11. The input array is left unchanged, so callers must keep the returned one.
        /// </summary>
        public static double[] AddLine(Point StartPoint, Point EndPoint, double[] CurrentCoords)
        {
            double[] result = new double[CurrentCoords.Length + (3 * 2)];
            for (int i = 0; i < CurrentCoords.Length; i++)
            {
                result[i] = CurrentCoords[i];
            }
            result[result.Length - 6] = StartPoint.X;
            result[result.Length - 5] = StartPoint.Y;
            result[result.Length - 4] = StartPoint.Z;
            result[result.Length - 3] = EndPoint.X;
            result[result.Length - 2] = EndPoint.Y;
            result[result.Length - 1] = EndPoint.Z;

            return result;
        }

        /// <summary>
        /// Finds the face of an occurrence whose FX64_Optic_Attributes entry argAttributeName has a
        /// string value equal to argFaceName. Only the first surface body is searched, since
        /// Inventor collections start at 1. SearchNativeObject reads the attributes stored on the
        /// part's own face instead of those on the assembly proxy. An error on a single face is
        /// logged and the search continues; null means no match.
        /// </summary>
        public static FaceProxy GetFaceByAttribute(ComponentOccurrence argOcc, string argAttributeName, string argFaceName, bool SearchNativeObject)
        {
            SurfaceBodies ocSurfaceBodies = argOcc.SurfaceBodies;
            SurfaceBody myBody = ocSurfaceBodies[1];

            foreach (FaceProxy faceproxy in myBody.Faces)
            {
                try
                {
                    mySet = null;
                    if (SearchNativeObject)
                    {
                        if (faceproxy.NativeObject.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                        {
                            mySet = faceproxy.NativeObject.AttributeSets["FX64_Optic_Attributes"];
                        }
                    }
                    else
                    {
                        if (faceproxy.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                        {
                            mySet = faceproxy.AttributeSets["FX64_Optic_Attributes"];
                        }
                    }


                    if (mySet != null)
                    {
                        if (mySet.get_NameIsUsed(argAttributeName))
                        {
                            myAtt = mySet[argAttributeName];
                            if (myAtt.Value.ToString() == argFaceName)
                            {
                                return faceproxy;
                            }
                        }
                    }
                }
                catch (Exception ex) { LogException(ex); }
            }
            return null;
        }

        /// <summary>
        /// Builds a file name for a new part from argName plus the template's extension. For a
        /// saved assembly, the file goes into an FX64_OpticItems folder beside it, which is created
        /// if needed; an unsaved assembly or a non-assembly document gets the bare name. When the
        /// file exists a numeric suffix is added: Lens.ipt becomes Lens_1.ipt, then Lens_2.ipt, and
        /// so on until a free name is found. A name that already ends in _3 is reset first, so
        /// Lens_3.ipt starts again at Lens_1.ipt. Always returns true.
        /// </summary>
        public static bool createCurrentOccurrenceName(string argTemplateFileName, string argName, ref string newName)
        {
            string name = argName;
            string extension = Path.GetExtension(argTemplateFileName);

            asmDoc = InvApp.ActiveDocument as AssemblyDocument;
            if (asmDoc != null)
            {
                string asmPath = asmDoc.FullFileName;
                if (asmPath != "")
                {
                    // Removing the file name from the full path leaves the assembly's folder with
                    // a trailing separator, which Path.Combine then extends.
                    string itemsDir = Path.Combine(asmPath.Replace(Path.GetFileName(asmPath), ""), "FX64_OpticItems");
                    if (!Directory.Exists(itemsDir))
                        Directory.CreateDirectory(itemsDir);

                    name = Path.Combine(itemsDir, name);


                }
            }

            name = name + extension;
            if (File.Exists(name))
            {
                int run = 2;
                int endPos = name.LastIndexOf("_");
                if (endPos > -1)
                {
                    string s = name.Substring(endPos + 1).Replace(extension, "");
                    if (IsNumeric(s))
                    {
                        name = name.Replace("_" + Convert.ToInt32(s).ToString() + extension, extension).Replace(extension, "_1" + extension);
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
                while (File.Exists(name))
                {
                    // Each pass strips the previous suffix, for example '_1.ipt' back to '.ipt',
                    // and then appends the next one, '_2.ipt'.
                    name = name.Replace("_" + (run - 1).ToString() + extension, extension).Replace(extension, "_" + run.ToString() + extension);
                    run++;
                }
            }
            newName = name;
            return true;
        }

        /// <summary>
        /// Creates a fresh numbered folder for a sub-assembly under FX64_OpticItems beside the
        /// saved assembly: argType plus 1, 2 and so on until a name is free. If XCube1 and XCube2
        /// exist, XCube3 is created. Without an active saved assembly, newAssemblyFolder is left as
        /// it was passed in. Always returns true.
        /// </summary>
        public static bool createAssemblyFolder(string argType, ref string newAssemblyFolder)
        {
            asmDoc = InvApp.ActiveDocument as AssemblyDocument;

            if (asmDoc != null)
            {
                string asmPath = asmDoc.FullFileName;
                string newFolderPath = "";
                string pPath = "";

                if (asmPath != "")
                {
                    string itemsDir = Path.Combine(asmPath.Replace(Path.GetFileName(asmPath), ""), "FX64_OpticItems");
                    if (!Directory.Exists(itemsDir))
                        Directory.CreateDirectory(itemsDir);

                    pPath = Path.Combine(itemsDir, argType);

                    int run = 1;
                    newFolderPath = pPath + run.ToString();
                    while (Directory.Exists(newFolderPath))
                    {
                        run++;
                        newFolderPath = pPath + run.ToString();
                    }

                    newAssemblyFolder = newFolderPath;
                    Directory.CreateDirectory(newAssemblyFolder);
                }
            }
            return true;
        }

        /// <summary>
        /// Copies a sub-assembly template into its own folder and inserts it. The template is
        /// opened invisibly, every file in its folder is copied into a new folder from
        /// createAssemblyFolder, and the copied assembly is added grounded at argInsertPosition and
        /// named after the folder. The 'height' and 'edgelength' control parameters drive the
        /// sub-assembly's user parameters and each part's 'length' and 'width'. The result is then
        /// selected and the document updated.
        /// </summary>
        public static ComponentOccurrence CreateNewSubAssembly(FX64_IControlParameters argIControl, string argMaterial, string TemplateFileName, string argType, string argName, Matrix argInsertPosition)
        {
            newPart = InvApp.Documents.Open(TemplateFileName, false);
            asmDef = (InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition;
            string newAssemblyFolder = "";
            if (!createAssemblyFolder(argType, ref newAssemblyFolder))
            {
                return null;
            }

            string[] files = Directory.GetFiles(Path.GetDirectoryName(TemplateFileName));
            foreach (string f in files)
            {
                // File.Copy does not overwrite here; the target folder has just been created, so
                // it starts empty.
                File.Copy(f, Path.Combine(newAssemblyFolder, Path.GetFileName(f)));
            }

            ComponentOccurrence subAsm = asmDef.Occurrences.Add(Path.Combine(newAssemblyFolder, Path.GetFileName(TemplateFileName)), argInsertPosition);
            subAsm.Grounded = true;
            AssemblyComponentDefinition subAsmDef = subAsm.Definition as AssemblyComponentDefinition;
            (subAsmDef.Document as AssemblyDocument).DisplayName = Path.GetFileName(newAssemblyFolder);

            if (subAsmDef != null)
            {
                FX64_Parameter height = argIControl.ControlParameters.FirstOrDefault<FX64_Parameter>(cp => cp.Name == "height");
                FX64_Parameter glasslength = argIControl.ControlParameters.FirstOrDefault<FX64_Parameter>(cp => cp.Name == "edgelength");

                subAsm.SetAttribute("FX64_Material", argMaterial);
                subAsm.SetAttribute("FX64_Type", argType);


                // Sizes are applied only when both parameters exist. Each part's 'length' takes
                // the height and its 'width' the edge length, and each part also receives the
                // material and type attributes.
                if (height != null && glasslength != null)
                {
                    subAsmDef.Parameters.UserParameters["height"].Value = Convert.ToDouble(height.Value.ToString());
                    subAsmDef.Parameters.UserParameters["edgelength"].Value = Convert.ToDouble(glasslength.Value.ToString());

                    foreach (ComponentOccurrence occ in subAsm.SubOccurrences)
                    {
                        PartComponentDefinition occPartDef = occ.Definition as PartComponentDefinition;
                        if (occPartDef != null)
                        {
                            occPartDef.Parameters.ModelParameters["length"].Value = Convert.ToDouble(height.Value.ToString());
                            occPartDef.Parameters.ModelParameters["width"].Value = Convert.ToDouble(glasslength.Value.ToString());
                            occ.SetAttribute("FX64_Material", argMaterial);
                            occ.SetAttribute("FX64_Type", argType);
                        }
                    }
                }

                // Attributes read from faces inside the sub-assembly's definition are re-created
                // on proxies built through FindSubOccurrence, so they sit on the faces as seen
                // from the new occurrence in the top assembly.
                object newObject = null;
                FaceProxy newFace = null;
                ComponentOccurrenceProxy newSubOcc = null;
                foreach (ComponentOccurrence occ in subAsmDef.Occurrences)
                {
                    foreach (object obj in occ.SurfaceBodies)
                    {
                        SurfaceBodyProxy sbp = (SurfaceBodyProxy)obj;
                        foreach (FaceProxy face in sbp.Faces)
                        {
                            if (face.AttributeSets.OfType<AttributeSet>().FirstOrDefault(atts => atts.Name == "FX64_Optic_Attributes") != null)
                            {
                                newSubOcc = FindSubOccurrence(occ, subAsm);
                                if (newSubOcc != null)
                                {
                                    newSubOcc.CreateGeometryProxy(face.NativeObject, out newObject);
                                    newFace = newObject as FaceProxy;
                                    newFace.AttributeSets.Add("FX64_Optic_Attributes");
                                    foreach (Inventor.Attribute att in face.AttributeSets["FX64_Optic_Attributes"].OfType<Inventor.Attribute>())
                                    {
                                        newFace.AttributeSets["FX64_Optic_Attributes"].Add(att.Name, att.ValueType, att.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            (InvApp.ActiveDocument as AssemblyDocument).SelectSet.Select(subAsm);
            (InvApp.ActiveDocument as AssemblyDocument).Update2(true);
            InvApp.ActiveView.Update();

            return subAsm;
        }

        /// <summary>
        /// Creates a part from a template and places it. The steps run in this order: open the
        /// template invisibly, derive a unique file name (which the user may change in a save
        /// dialog), copy companion images for image sources and planar detectors, save under the
        /// new name unless that file already exists, and insert the part grounded at
        /// argInsertPosition. It then pushes control parameters into the part, sets the material
        /// and type attributes, and runs per-type setup such as default coatings, light-source
        /// defaults, detector registration and grating attribute copies. Returns null when naming
        /// or saving fails; other exceptions propagate.
        /// </summary>
        public static ComponentOccurrence CreateNewOccurrence(FX64_IControlParameters argIControl, string argMaterial, string TemplateFileName, string argType, string argName, Matrix argInsertPosition, FX64_Coating selectedCoating = null)
        {
            Log("CreateNewOccurrence start");
            List<FX64_Parameter> iParams = argIControl.ControlParameters.ToList<FX64_Parameter>();
            AssemblyComponentDefinition asmDef = (InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition;
            Document newPart = null;

            Log("Open part template: " + TemplateFileName);
            newPart = InvApp.Documents.Open(TemplateFileName, false);
            Log("part template opened");

            string newName = "";
            if (!createCurrentOccurrenceName(TemplateFileName, argName, ref newName))
            {
                Log("failed createCurrentOccurrenceName, return null");
                return null;
            }

            ComponentOccurrence occ;

            // With user-defined save paths enabled, the suggested name goes into a save dialog;
            // cancelling keeps the suggested name rather than aborting.
            if (LambdaSpectApplication.GeneralSettings.bUserdefinedComponentSavePaths)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                if (Language == "Deutsch")
                {
                    sfd.Title = "LambdaSpect Bauteil speichern unter...";
                }
                else
                {
                    sfd.Title = Lang.Tr("LambdaSpect component save as...");
                }
                sfd.FileName = newName;
                if (sfd.ShowDialog(InvMainFrame) == System.Windows.Forms.DialogResult.OK)
                {
                    newName = sfd.FileName;
                }
            }

            Log("newName: " + newName);

            // if this is an image source, copy the image file to rename it like the ipt file

            if (argType == "ImageSource")
            {
                // The template's companion image is expected beside it with the same base name and
                // a .png extension. It is copied next to the new part, and the sketch picture is
                // pointed at the copy, so each part gets its own image file. Errors are logged and
                // shown, and creation continues.
                string sImageSourcePath = TemplateFileName.Replace(".ipt", ".png");
                string imageExtension = ".png";
                try
                {
                    string sTargetImageFilepath = newName.Replace(".ipt", imageExtension);
                    File.Copy(sImageSourcePath, sTargetImageFilepath);

                    PlanarSketch imageSketch = (newPart as PartDocument).ComponentDefinition.Sketches["ImageLightsource"];
                    imageSketch.DimensionsVisible = false;
                    FX64_Utility.ReplacePicture(imageSketch.SketchImages[1].ReferencedFileDescriptor, sTargetImageFilepath);

                }
                catch (Exception ex) { LogException(ex); MessageBox.Show(ex.ToString()); }
            }

            // Same image handling for planar detectors, using the 'Detector' sketch. Failures are
            // logged as plain text and shown, and creation continues.
            if(argType== "LS_DetectorPlanar")
            {
                try
                {
                    Log("Assign image file to Detector part sketch");
                    string sImageSourcePath = TemplateFileName.Replace(".ipt", ".png");
                    string sTargetImageFilepath = newName.Replace(".ipt", ".png");
                    Log("copy image file from source: " + sImageSourcePath + " to target: " + sTargetImageFilepath);
                    File.Copy(sImageSourcePath, sTargetImageFilepath);

                    Log("set detectorSketch");
                    PlanarSketch detectorSketch = (newPart as PartDocument).ComponentDefinition.Sketches["Detector"];
                    detectorSketch.DimensionsVisible = false;

                    Log("get image reference");
                    ReferencedOLEFileDescriptor imageReference = detectorSketch.SketchImages[1].ReferencedFileDescriptor;

                    Log("set image reference to copied image file ");
                    FX64_Utility.ReplacePicture(imageReference, sTargetImageFilepath);


                }
                catch (Exception ex) 
                {
                    Log("Exception in Detector image assignment code: " + ex.ToString());
                    MessageBox.Show(ex.ToString()); 
                }
            }

            // If the chosen file already exists, for example one picked in the save dialog, it is
            // inserted as it is, without saving the template over it. SilentOperation suppresses
            // prompts during SaveAs and is then set to false, not back to its earlier value.
            if (!File.Exists(newName))
            {
                try
                {
                    InvApp.SilentOperation = true;
                    newPart.SaveAs(newName, false);
                }
                catch (Exception ex)
                {
                    LogException(ex);
                    MessageBox.Show(Lang.Tr("Error creating File ") + newName, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
                finally
                {
                   InvApp.SilentOperation = false;

                }
            }
            Log("close new part file");
            // The template document is closed after the save; the occurrence is inserted from the
            // file at newName.
            newPart.Close(true);

            Log("insert occurrence in assembly; name: " + newName);
            occ = asmDef.Occurrences.Add(newName, argInsertPosition);
            Log("insert successful");

            // Tags the first face of the first body as the detector. A new GUID and a name built
            // from the occurrence name and the face's transient key are stored as attributes, and
            // a detector entry is added under that GUID. The planar-detector block further below
            // reads this GUID back.
            if (argType == "LS_DetectorPlanar")
            {
                Log("handle detector face attributes");
                FaceProxy detectorFace = null;
                try
                {
                    Log("set selected Face");
                    detectorFace = (FaceProxy)occ.SurfaceBodies[1].Faces[1];
                }
                catch (Exception ex)
                {
                    LogException(ex);
                    Log("selected Face = null");
                    detectorFace = null;
                }

                if (detectorFace != null)
                {
                    string sGuidString = Guid.NewGuid().ToString();
                    Log("sGuidString: " + sGuidString);
                    string sDetectorName = string.Format("{0} / {1}", detectorFace.ContainingOccurrence.Name, detectorFace.TransientKey.ToString());
                    Log("sDetectorName: " + sDetectorName);

                    Log("set name and guid as attributes");
                    detectorFace.SetAttribute("FX64_LightDetector_Name", sDetectorName);
                    detectorFace.SetAttribute("FX64_LightDetector_GUID", sGuidString);

                    Log("add new Detector to internal collection");
                    LambdaSpectApplication.Detectors.Add(sGuidString, new FX64_DetectorClass(detectorFace, sDetectorName, sGuidString));
                
                }

            }


            Log("set occurence to grounded");
            occ.Grounded = true;
            // The part's document is given the new file name, such as 'Lens_2.ipt', as its display
            // name.
            PartComponentDefinition partDef = occ.Definition as PartComponentDefinition;
            (partDef.Document as PartDocument).DisplayName = Path.GetFileName(newName);

            if (partDef != null)
            {
                // Each control parameter is written to the model parameter of the same name. If
                // that fails, because no such model parameter exists or the value is not numeric,
                // the user parameter of that name is tried. Both failures are logged, and the
                // parameter is then skipped.
                if (iParams != null)
                {
                    foreach (FX64_Parameter iParam in iParams)
                    {
                        try
                        {
                            partDef.Parameters.ModelParameters[iParam.Name].Value = Convert.ToDouble(iParam.Value.ToString());
                            continue;
                        }
                        catch (Exception ex)
                        {
                            LogException(ex);
                            try
                            {
                                partDef.Parameters.UserParameters[iParam.Name].Value = Convert.ToDouble(iParam.Value.ToString());
                            }
                            catch (Exception ex2) { LogException(ex2); }
                        }
                    }
                }

                AttributeManager myAttManager = (InvApp.ActiveDocument as Document).AttributeManager;

                Log("set Material: " + argMaterial);
                // '-' stands for no glass: the part gets the default material and no FX64_Material
                // attribute. Any other value is recorded and the part gets the glass material.
                if (argMaterial != "-")
                {
                    Log("SetOccurrenceMaterial(occ, materialType.Glass);");
                    occ.SetAttribute("FX64_Material", argMaterial);
                    FX64_Utility.SetOccurrenceMaterial(occ, FX64_Utility.materialType.Glass);
                }
                else
                {
                    Log("SetOccurrenceMaterial(occ, materialType.Default);");
                    FX64_Utility.SetOccurrenceMaterial(occ, FX64_Utility.materialType.Default);
                }

                occ.SetAttribute("FX64_Type", argType);

                // If this is an LensArray, a Facet is created. This Facet is invisible in case of "single side lenses array", or
                // visible in case of "lens array on both sides". The value is stored in the LensArrayOnBothSides UserParameter of
                // the occurrence. Because we want to keep old instances of "single side lens array", we need to add an attribute
                // to distinguish between old and new instances of FX64_LensArray.
                if (argIControl is FX64_LensArray)
                {
                    occ.SetAttribute("FX64_LensArray", "");
                }

                // Pentaprisms get the simple coating {100, 0, 0} on the two faces tagged Reflect1
                // and Reflect2, looked up through the FX64_FaceName attribute on their native
                // faces.
                if (argType == "Pentaprism")
                {
                    string coatingS = FX64_Beam.EncodeSimpleCoating(new double[] { 100, 0, 0 });
                    FaceProxy argcoatingface = GetFaceByAttribute(occ, "FX64_FaceName", "Reflect1", true);
                    argcoatingface.SetAttribute("Coating", coatingS);

                    argcoatingface = GetFaceByAttribute(occ, "FX64_FaceName", "Reflect2", true);
                    argcoatingface.SetAttribute("Coating", coatingS);
                }

                // Off-axis parabolas get the same coating on the face tagged Reflector, plus an
                // empty FX64_OffAxisParabola marker.
                if (argType == "OffAxisParabola")
                {
                    string coatingS = FX64_Beam.EncodeSimpleCoating(new double[] { 100, 0, 0 });
                    FaceProxy face = GetFaceByAttribute(occ, "FX64_FaceName", "Reflector", true);
                    face.SetAttribute("Coating", coatingS);
                    face.SetAttribute("FX64_OffAxisParabola", "");
                }

                // The aspheric types rebuild their surface geometry from the parameters just
                // written.
                if (argType == "Asphere_simple_convex")
                {
                    FX64_AsphericConvex.RegenerateAsphere(occ);
                }

                else if (argType == "Asphere_simple_biconvex")
                {
                    FX64_AsphericBiconvex.RegenerateAsphere(occ);
                }

                else if (argType == "Asphere_complex")
                {
                    FX64_ComplexAspheric.RegenerateAsphere(occ);
                }


                // For ellipses the faces are sorted by area, largest first, and the second largest
                // receives the coating; areas 50, 30 and 10 pick the face of area 30. Failures are
                // logged.
                if (argType == "Ellipse")
                {
                    string coatingS = FX64_Beam.EncodeSimpleCoating(new double[] { 100, 0, 0 });
                    try
                    {
                        occ.SurfaceBodies[1].Faces.OfType<Face>().OrderByDescending(f => f.Evaluator.Area).ToArray()[1].SetAttribute("Coating", coatingS);
                    }
                    catch (Exception ex) { LogException(ex); }
                }

                // Parabolas put the coating on the first face of the first body.
                if (argType == "Parabola")
                {
                    string coatingS = FX64_Beam.EncodeSimpleCoating(new double[] { 100, 0, 0 });
                    try
                    {
                        occ.SurfaceBodies[1].Faces[1].SetAttribute("Coating", coatingS);
                    }
                    catch (Exception ex) { LogException(ex); }
                }

                // set initial coating
                if (selectedCoating != null)
                {
                    (InvApp.ActiveDocument as AssemblyDocument).Update2(true);
                    // The assembly update and view refresh run before the faces are enumerated for
                    // SetCoatingToFace, which then applies selectedCoating to every face of every
                    // body.
                    InvApp.ActiveView.Update();

                    // The coating is set on all faces of the new part.
                    foreach (SurfaceBody sb in occ.SurfaceBodies)
                    {
                        foreach (FaceProxy face in sb.Faces)
                        {
                            SetCoatingToFace(face, selectedCoating);
                        }
                    }
                }

                // For template light sources, when a face tagged FX64_LightFace exists, the
                // occurrence gets a new GUID and default light-source attributes. These are the
                // spectrum name, intensity 100, 10000 points, radial deviation 45, Lambertian
                // direction, distribution type 1, debug ray type 0, 100 total rays and density 0,
                // and the face gets the LightFace marker. The browser is reloaded in either case.
                if (argType == "LS_Template_round" ||
                    argType == "LS_Template_rect")
                {
                    // get LightFace
                    FaceProxy lightFaceProxy = GetFaceByAttribute(occ, "FX64_LightFace", "", true);

                    if (lightFaceProxy != null)
                    {
                        occ.SetAttribute("FX64_LightSource_GUID", Guid.NewGuid().ToString());
                        occ.SetAttribute("FX64_LightSource_SpectrumName", "CIE daylight fluorescent lamp");
                        occ.SetAttribute("FX64_LightSource_Intensity", 100.0, ValueTypeEnum.kDoubleType);
                        occ.SetAttribute("FX64_LightSource_NumberOfPoints", 10000.0, ValueTypeEnum.kDoubleType);
                        occ.SetAttribute("FX64_LightSource_RadialDeviation", 45.0, ValueTypeEnum.kDoubleType);
                        occ.SetAttribute("FX64_LightSource_DirType", "LAMBERTIAN", ValueTypeEnum.kStringType);
                        occ.SetAttribute("FX64_LightSource_DistributionType", 1, ValueTypeEnum.kIntegerType); //random
                        occ.SetAttribute("FX64_LightSource_DebugRaysType", 0, ValueTypeEnum.kIntegerType);
                        occ.SetAttribute("FX64_LightSource_TotalRays", 100.0, ValueTypeEnum.kDoubleType);
                        occ.SetAttribute("FX64_LightSource_DensityType", 0.0, ValueTypeEnum.kDoubleType);
                        lightFaceProxy.SetAttribute("FX64_LightSource_LightFace", "", ValueTypeEnum.kStringType);
                    }
               

                    // refresh browser for new light source properties to be shown
                    if (LambdaSpectApplication.BrowserDialog != null && !LambdaSpectApplication.BrowserDialog.IsDisposed)
                    {
                        LambdaSpectApplication.BrowserDialog.LoadDocumentData();
                        LambdaSpectApplication.BrowserDialog.trvContentList.RefreshTreeView();
                    }
                }

                // Spherical detectors use the smallest-area face of the first body as the detector
                // face; that face gets a new GUID and a name, and is registered under that GUID.
                if (argType == "LS_DetectorSpherical")
                {
                    List<FaceProxy> sphereFaces = occ.SurfaceBodies[1].Faces.OfType<FaceProxy>().ToList<FaceProxy>();
                    FaceProxy detectorFace = sphereFaces.FirstOrDefault<FaceProxy>(face => face.Evaluator.Area == sphereFaces.Min<FaceProxy>(f => f.Evaluator.Area));
                    string sGuidString = Guid.NewGuid().ToString();
                    string sDetectorName = string.Format("{0} / {1}", detectorFace.ContainingOccurrence.Name, detectorFace.TransientKey.ToString());
                    detectorFace.SetAttribute("FX64_LightDetector_Name", sDetectorName);
                    detectorFace.SetAttribute("FX64_LightDetector_GUID", sGuidString);

                    LambdaSpectApplication.Detectors.Add(sGuidString, new FX64_DetectorClass(detectorFace, sDetectorName, sGuidString));
                }

                // Planar detectors reuse the GUID stored on the first face by the block above, or
                // a new GUID if none is found, and store the name and GUID on the occurrence as
                // well. The ContainsKey check keeps the same key from reaching Dictionary.Add
                // twice, which would throw.
                if (argType == "LS_DetectorPlanar")
                {
                    FaceProxy detectorFace = occ.SurfaceBodies[1].Faces[1] as FaceProxy;
                    string sGuidString = detectorFace != null ? GetAttribute<string>(detectorFace.AttributeSets, "FX64_LightDetector_GUID", "") : "";
                    if (string.IsNullOrEmpty(sGuidString))
                        sGuidString = Guid.NewGuid().ToString();
                    string sDetectorName = string.Format("{0} / {1}", occ.Name, sGuidString);
                    SaveAttribute(occ, "FX64_LightDetector_Name", sDetectorName);
                    SaveAttribute(occ, "FX64_LightDetector_GUID", sGuidString);

                    if (!LambdaSpectApplication.Detectors.ContainsKey(sGuidString))
                        LambdaSpectApplication.Detectors.Add(sGuidString, new FX64_DetectorClass(detectorFace, sDetectorName, sGuidString));
                }

                // For any type whose name contains 'Grating', the grating attributes stored on the
                // part's native faces are copied onto the proxies as seen from the assembly. These
                // are the type, the groove densities in X and Y, and the transmission and
                // reflection percentages, and each is copied only when present.
                if (argType.Contains("Grating"))
                {
                    foreach (SurfaceBody sb in occ.SurfaceBodies)
                    {
                        foreach (FaceProxy face in sb.Faces)
                        {
                            if (face.NativeObject.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                if (face.NativeObject.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("GratingType"))
                                {
                                    SaveAttribute(face, "GratingType", face.NativeObject.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("GratingType").Value.ToString());
                                }
                                if (face.NativeObject.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("GrooveDensityX"))
                                {
                                    SaveAttribute(face, "GrooveDensityX", ValueTypeEnum.kDoubleType, face.NativeObject.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("GrooveDensityX").Value);
                                }
                                if (face.NativeObject.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("GrooveDensityY"))
                                {
                                    SaveAttribute(face, "GrooveDensityY", ValueTypeEnum.kDoubleType, face.NativeObject.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("GrooveDensityY").Value);
                                }

                                if (face.NativeObject.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("TransmissionPercent"))
                                {
                                    SaveAttribute(face, "TransmissionPercent", ValueTypeEnum.kDoubleType, face.NativeObject.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("TransmissionPercent").Value);
                                }
                                if (face.NativeObject.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("ReflectionPercent"))
                                {
                                    SaveAttribute(face, "ReflectionPercent", ValueTypeEnum.kDoubleType, face.NativeObject.AttributeSets.get_Item("FX64_Optic_Attributes").get_Item("ReflectionPercent").Value);
                                }
                            }
                        }
                    }
                }

                // For image sources with a chosen image, the image is saved over the file that the
                // sketch picture already references, and that same path is set again inside a
                // sketch edit so that the picture is reread. The face lying on the sketch plane
                // becomes the light face and gets the image-face marker, and the occurrence gets a
                // GUID and default light-source attributes.
                if (argType == "ImageSource")
                {
                    FX64_ImageLightSource imageSourceControl = argIControl as FX64_ImageLightSource;
                    // update Sketc with image


                    Image img = null;
                    if (imageSourceControl.SelectedImagePath != "")
                    {
                        (partDef.Document as PartDocument).Update();

                        img = imageSourceControl.selectedImage;

                        try
                        {
                            PlanarSketch imageSketch = partDef.Sketches["ImageLightsource"];
                            imageSketch.DimensionsVisible = false;
                            SketchImage sketchImage = imageSketch.SketchImages["SourceImage"];
                            string sOldImagePath = sketchImage.ReferencedFileDescriptor.FullFileName;

                            img.Save(sOldImagePath);

                            ReferencedOLEFileDescriptor imp = sketchImage.ReferencedFileDescriptor;
                            partDef.Sketches["ImageLightsource"].Edit();
                            FX64_Utility.ReplacePicture(imp, sOldImagePath);
                            partDef.Sketches["ImageLightsource"].ExitEdit();

                            (partDef.Document as PartDocument).Update();

                        }
                        catch (Exception ex) { LogException(ex); MessageBox.Show(ex.ToString()); }
                    }



                    // The light face is the face whose underlying part face equals the planar
                    // entity that the ImageLightsource sketch lies on.
                    FaceProxy lightFace = occ.SurfaceBodies[1].Faces.OfType<FaceProxy>().FirstOrDefault<FaceProxy>(fc => ((object)fc.NativeObject).Equals((partDef.Sketches["ImageLightsource"]).PlanarEntity));

                    if (lightFace != null)
                    {
                        //put some attributes on the new light source
                        occ.SetAttribute("FX64_LightSource_GUID", Guid.NewGuid().ToString());
                        occ.SetAttribute("FX64_LightSource_Intensity", 100.0, ValueTypeEnum.kDoubleType);
                        occ.SetAttribute("FX64_LightSource_DeviationX", 0.0, ValueTypeEnum.kDoubleType);
                        occ.SetAttribute("FX64_LightSource_DeviationY", 0.0, ValueTypeEnum.kDoubleType);
                        occ.SetAttribute("FX64_LightSource_DirType", "LAMBERTIAN", ValueTypeEnum.kStringType);
                        occ.SetAttribute("FX64_LightSource_RayMultiplier", 1.0, ValueTypeEnum.kDoubleType);
                        // Define LightFace
                        lightFace.SetAttribute("FX64_LightSource_ImageFace", "", ValueTypeEnum.kStringType);
                    }

                    // refresh browser for new light source properties to be shown
                    if (LambdaSpectApplication.BrowserDialog != null && !LambdaSpectApplication.BrowserDialog.IsDisposed)
                    {
                        LambdaSpectApplication.BrowserDialog.LoadDocumentData();
                        LambdaSpectApplication.BrowserDialog.trvContentList.RefreshTreeView();
                    }
                }
            }

            // Both image-bearing types get FX64_PictureDecal applied to the part, with the name of
            // the sketch that holds the picture.
            if (argType == "LS_DetectorPlanar" || argType == "ImageSource")
            {
                PartDocument partDoc = occ.Definition.Document as PartDocument;
                if (partDoc != null)
                {
                    ralneDex.Classes.FX64_PictureDecal.Apply(partDoc, argType == "ImageSource" ? "ImageLightsource" : "Detector");
                }
            }

            //Update the document to reflect changes
            (InvApp.ActiveDocument as AssemblyDocument).Update2(true);
            InvApp.ActiveView?.Update();

            return occ;
        }

        /// <summary>
        /// Selects which material SetOccurrenceMaterial looks for.
        /// </summary>
        internal enum materialType : int
        {
            Glass = 0,
            Default = 1
        }

        /// <summary>
        /// For Glass, sets the part's material to the first material whose internal name contains
        /// '1:Glass'. For Default, the string is '1:Default' on Inventor major versions below 17
        /// and '1:Generic' from 17 on. Nothing happens when the current material already contains
        /// that string or no material matches. The change is made on the part document, so every
        /// occurrence of that part is affected.
        /// </summary>
        internal static void SetOccurrenceMaterial(ComponentOccurrence occ, FX64_Utility.materialType material)
        {
            string matInternalNameString = material == FX64_Utility.materialType.Glass ? "1:Glass" : (InvApp.SoftwareVersion.Major < 17 ? "1:Default" : "1:Generic");
            Log("SetOccurrenceMaterial: matInternalNameString: " + matInternalNameString);
            string occMatInternalName = (occ.Definition.Document as PartDocument).ComponentDefinition.Material.InternalName;
            Log("occurrence current Material InternalName: " + occMatInternalName);
            if (!occMatInternalName.Contains(matInternalNameString))
            {
                //loop through all materials in document and set material to matInternalNameString
                Inventor.Material mat = (occ.Definition.Document as PartDocument).Materials.OfType<Inventor.Material>().FirstOrDefault<Inventor.Material>(mt => mt.InternalName.Contains(matInternalNameString));
                if (mat != null)
                {
                    (occ.Definition.Document as PartDocument).ComponentDefinition.Material = mat;
                }
            }
        }

        /// <summary>
        /// Writes or removes a face's coating. With null, the Coating attribute is deleted from
        /// FX64_Optic_Attributes and, when coating render styles are enabled, the face returns to
        /// the body's render style. A simple coating is stored as its encoded reflection,
        /// transmission and absorption from the first CoatingData entry, and any other coating by
        /// its InternalName. With render styles enabled, the face also gets an override style
        /// coloured by GetColorFromCoating.
        /// </summary>
        internal static void SetCoatingToFace(FaceProxy faceProxy, FX64_Coating selectedCoating)
        {
            // If getting geometry to face, do this to turn off facecoatings

            if (selectedCoating == null)
            {
                myAttSet = null;
                if (faceProxy.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes")) 
                {
                    myAttSet = faceProxy.AttributeSets["FX64_Optic_Attributes"];
                    if (myAttSet.get_NameIsUsed("Coating"))
                    {
                        myAttSet["Coating"].Delete();
                    }
                }

                if (LambdaSpectApplication.GeneralSettings.CoatingRenderstyles)
                {
                    try
                    {
                        faceProxy.NativeObject.SetRenderStyle(Inventor.StyleSourceTypeEnum.kBodyRenderStyle);
                    }
                    catch (Exception ex) 
                    { 
                        LogException(ex);
                        Log("Exception in SetCoatingToFace - faceProxy.NativeObject.SetRenderStyle(Inventor.StyleSourceTypeEnum.kBodyRenderStyle);");
                    }
                }
            }

            else
            {
                if (selectedCoating.CoatingType == CoatingTypeEnum.SimpleCoating)
                {
                    faceProxy.SetAttribute("Coating", Controls.frmOpticCoating.EncodeSimpleCoating(new double[] { selectedCoating.CoatingData[0].Reflection, selectedCoating.CoatingData[0].Transmission, selectedCoating.CoatingData[0].Absorption }));
                }
                else
                {
                    faceProxy.SetAttribute("Coating", selectedCoating.InternalName);
                }

                if (LambdaSpectApplication.GeneralSettings.CoatingRenderstyles)
                {
                    Color coatingColor = GetColorFromCoating(selectedCoating);
                    Document parentDoc = faceProxy.NativeObject.SurfaceBody.ComponentDefinition.Document as Document;
                    RenderStyle coatingRenderStyle = GetRenderStyle(coatingColor, parentDoc);

                    try
                    {
                        faceProxy.NativeObject.SetRenderStyle(Inventor.StyleSourceTypeEnum.kOverrideRenderStyle, coatingRenderStyle);
                    }
                    catch (Exception ex)
                    {
                        LogException(ex);
                        Log("Exception in SetCoatingToFace - faceProxy.NativeObject.SetRenderStyle(Inventor.StyleSourceTypeEnum.kOverrideRenderStyle, coatingRenderStyle);");
                    }
                }
            }
        }

        /// <summary>
        /// Display colour for a coating. Advanced coatings use their override colour when it is
        /// enabled. Otherwise reflection is sampled from 380 to 780 nm in 5 nm steps, 81 samples,
        /// into an interleaved [wavelength, value, ...] array, which is turned into a colour
        /// through the CIE system. Simple coatings become a grey in proportion to their reflection:
        /// 50 % gives (127, 127, 127), because the int cast truncates 127.5.
        /// </summary>
        internal static Color GetColorFromCoating(FX64_Coating selectedCoating)
        {
            List<double> newWaveLengthArray = new List<double>();
            Color currentColor = Color.White;
            if (selectedCoating.CoatingType == CoatingTypeEnum.AdvancedCoating)
            {
                if (selectedCoating.bUseOverrideColor)
                {
                    currentColor = selectedCoating.CoatingOverrideColor.AsSystemDrawingColor();
                }
                else
                {
                    selectedCoating.SearchList.Clear();
                    for (int i = 380; i <= 780; i += 5)
                    {
                        newWaveLengthArray.Add(i);
                        newWaveLengthArray.Add(selectedCoating.GetValueAtWavelength(i, FX64_Coating.QueryCoatingValueEnum.Reflection));
                    }
                    currentColor = FX64_SpectralColor.GetColorFromSpectrum(new FX64_Spectrum()
                    {
                        WaveArray = newWaveLengthArray.ToArray(),
                    }, FX64_SpectralColor.CIEsystem);
                }
            }
            else
            {
                double factor = selectedCoating.CoatingData[0].Reflection / 100d;
                currentColor = Color.FromArgb((int)(255 * factor), (int)(255 * factor), (int)(255 * factor));
            }
            return currentColor;
        }

        /// <summary>
        /// Returns the sub-occurrence proxy of subAssembly whose definition equals that of the
        /// given occurrence from the sub-assembly's definition, that is, the same part as seen from
        /// the top assembly. The first match wins, and errors give null.
        /// </summary>
        private static ComponentOccurrenceProxy FindSubOccurrence(ComponentOccurrence occInDefinition, ComponentOccurrence subAssembly)
        {
            try
            {
                return subAssembly.SubOccurrences.OfType<ComponentOccurrenceProxy>()
                    .FirstOrDefault((Func<ComponentOccurrenceProxy, bool>)(so => so.Definition.Equals((object)occInDefinition.Definition)));
            }
            catch (Exception ex)
            {
                LogException(ex);
                return (ComponentOccurrenceProxy)null;
            }
        }

        /// <summary>
        /// Re-applies size and material to an existing XCube sub-assembly: the user parameters
        /// 'height' and 'edgelength' on the assembly, 'length' and 'width' on each part, and
        /// FX64_Material on the assembly and each part. Sizes and part materials change only when
        /// both control parameters exist; the assembly's own material attribute is set regardless.
        /// </summary>
        internal static void UpdateXCubeParameters(FX64_XCube argXCubeControl, ComponentOccurrence argXCubeOccurrence, string argMaterial)
        {
            argXCubeOccurrence.SetAttribute("FX64_Material", argMaterial);

            FX64_Parameter height = argXCubeControl.ControlParameters.FirstOrDefault<FX64_Parameter>(cp => cp.Name == "height");
            FX64_Parameter glasslength = argXCubeControl.ControlParameters.FirstOrDefault<FX64_Parameter>(cp => cp.Name == "edgelength");

            PartComponentDefinition occPartDef = null;

            AssemblyComponentDefinition xCubeDef = argXCubeOccurrence.Definition as AssemblyComponentDefinition;
            if (height != null && glasslength != null)
            {
                xCubeDef.Parameters.UserParameters["height"].Value = Convert.ToDouble(height.Value.ToString());
                xCubeDef.Parameters.UserParameters["edgelength"].Value = Convert.ToDouble(glasslength.Value.ToString());
                foreach (ComponentOccurrence subOcc in argXCubeOccurrence.SubOccurrences)
                {
                    occPartDef = subOcc.Definition as PartComponentDefinition;
                    if (occPartDef != null)
                    {
                        occPartDef.Parameters.ModelParameters["length"].Value = Convert.ToDouble(height.Value.ToString());
                        occPartDef.Parameters.ModelParameters["width"].Value = Convert.ToDouble(glasslength.Value.ToString());
                        subOcc.SetAttribute("FX64_Material", argMaterial);
                    }
                }
            }
        }

        /// <summary>
        /// Writes every control parameter into an existing occurrence. For parts the model
        /// parameter is tried first and then the user parameter; for assemblies only user
        /// parameters are used. Failures are logged per parameter and the loop goes on, and
        /// FX64_Material is set at the end in every case.
        /// </summary>
        public static void UpdateOccurrenceParameter(FX64_IControlParameters argIControl, ComponentOccurrence argOccurrence, string argMaterial)
        {
            foreach (FX64_Parameter iParam in argIControl.ControlParameters)
            {
                
                if (argOccurrence.Definition is PartComponentDefinition)
                {
                    try
                    {
                        (argOccurrence.Definition as PartComponentDefinition).Parameters.ModelParameters[iParam.Name].Value = Convert.ToDouble(iParam.Value.ToString());

                        continue;
                    }
                    catch (Exception ex) {
                        LogException(ex);
                        try
                        {
                            // LensArrayOnBothSides is stored as a boolean, where value 1 means
                            // true. With 1, the override render style of the face tagged
                            // LensArrayRect_Front, held in backFace, is copied onto the face
                            // tagged LensArrayRect_Back, held in frontFace. With any other value
                            // that face goes back to the part render style.
                            if (iParam.Name == "LensArrayOnBothSides")
                            {
                                (argOccurrence.Definition as PartComponentDefinition).Parameters.UserParameters[iParam.Name].Value = iParam.Value == 1;

                                Face frontFace = (argOccurrence.Definition as PartComponentDefinition).SurfaceBodies[1].Faces.OfType<Face>()
                                    .FirstOrDefault<Face>(face => face.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes") && face.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("LensArrayRect_Back"));
                                if (iParam.Value == 1)
                                {
                                    Face backFace = (argOccurrence.Definition as PartComponentDefinition).SurfaceBodies[1].Faces.OfType<Face>()
                                        .FirstOrDefault<Face>(face => face.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes") && face.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("LensArrayRect_Front"));

                                    if (backFace != null && frontFace != null)
                                    {
                                        RenderStyle renderStyle = backFace.GetRenderStyle(out Inventor.StyleSourceTypeEnum renderType);
                                        if (renderType == Inventor.StyleSourceTypeEnum.kOverrideRenderStyle && renderStyle != null)
                                        {
                                            frontFace.SetRenderStyle(Inventor.StyleSourceTypeEnum.kOverrideRenderStyle, renderStyle);
                                        }
                                    }
                                }
                                else if (frontFace != null)
                                {
                                    frontFace.SetRenderStyle(Inventor.StyleSourceTypeEnum.kPartRenderStyle);
                                }
                            }
                            else
                            {
                                (argOccurrence.Definition as PartComponentDefinition).Parameters.UserParameters[iParam.Name].Value = Convert.ToDouble(iParam.Value.ToString());
                            }
                        }
                        catch (Exception ex2) { LogException(ex2); }
                    }
                }
                else if (argOccurrence.Definition is AssemblyComponentDefinition)
                {
                    try
                    {
                        (argOccurrence.Definition as AssemblyComponentDefinition).Parameters.UserParameters[iParam.Name].Value = Convert.ToDouble(iParam.Value.ToString());
                    }
                    catch (Exception ex) { LogException(ex); }
                }
            }

            argOccurrence.SetAttribute("FX64_Material", argMaterial);
        }

        /// <summary>
        /// Finds the combo item that matches the occurrence's FX64_Material, falling back to the
        /// default glass name from the settings when the attribute is missing; names match exactly
        /// or after trimming. Non-glass items such as '-' are skipped, and null means no match.
        /// </summary>
        public static Glass GetOccurrenceGlass(System.Windows.Forms.ComboBox argCombo, ComponentOccurrence argOccurrence)
        {
            string myMaterial = argOccurrence.GetAttribute<string>("FX64_Material", LambdaSpectApplication.GeneralSettings.DefaultGlassName);

            foreach (object item in argCombo.Items)
            {
                if (item is Glass)
                    if ((item as Glass).Name == myMaterial || (item as Glass).Name.Trim() == myMaterial.Trim())
                        return item as Glass;
            }
            return null;
        }

        /// <summary>
        /// Reads FX64_Type from the occurrence's optic attribute set; an empty string means the set
        /// or the entry is missing.
        /// </summary>
        public static string CheckOccurenceType(ComponentOccurrence argOccurrence)
        {
            if (argOccurrence.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                if (argOccurrence.AttributeSets["FX64_Optic_Attributes"].get_NameIsUsed("FX64_Type"))
                {
                    return argOccurrence.AttributeSets["FX64_Optic_Attributes"]["FX64_Type"].Value.ToString();
                }
            }

            return "";
        }

        /// <summary>
        /// Convenience overload that also adds the '-' entry.
        /// </summary>
        public static void GetGlassData(System.Windows.Forms.ComboBox argCombo, Glass argSelectedGlass)
        {
            GetGlassData(argCombo, argSelectedGlass, true);
        }

        /// <summary>
        /// Refills a combo with all glasses, larger manufacturers first, optionally after a '-'
        /// entry. When no glass is given, it selects the first glass whose name equals ' K7' once
        /// trailing spaces are removed, or else the first item; otherwise argSelectedGlass is
        /// selected. Nothing happens while GlassData is not loaded, and errors are logged.
        /// </summary>
        public static void GetGlassData(System.Windows.Forms.ComboBox argCombo, Glass argSelectedGlass, bool argAddEmptyItem)
        {
            try
            {
                if (GlassData != null)
                {
                    argCombo.Items.Clear();
                    if (argAddEmptyItem)
                        argCombo.Items.Add("-");

                    foreach (Glass item in GlassData
                        .OrderByDescending(mfg => mfg.Glasses.Count)
                        .SelectMany(mfg => mfg.Glasses))
                    {
                        argCombo.Items.Add(item);
                    }

                    if (argSelectedGlass == null)
                    {
                        var defaultGlass = argCombo.Items.OfType<Glass>().FirstOrDefault(item => item.Name.TrimEnd() == " K7");
                        if (defaultGlass != null)
                            argCombo.SelectedIndex = argCombo.Items.IndexOf(defaultGlass);
                        else if (argCombo.Items.Count > 0)
                            argCombo.SelectedIndex = 0;
                    }
                    else
                        argCombo.SelectedItem = argSelectedGlass;
                }
            }
            catch (Exception ex) { LogException(ex); }
        }

        /// <summary>
        /// Shortens a path for display by keeping its leading folders and putting '...\' before the
        /// file name. Folders are added one at a time until the next one would make the measured
        /// width reach Length. For C:\a\b\file.txt, if 'C:\...\file.txt' fits but
        /// 'C:\a\...\file.txt' does not, the former is returned. A path that fits whole comes back
        /// unchanged, and when not even the first folder fits, the result is empty.
        /// </summary>
        public static string PathShorten(string Path, int Length, Font TextFont)
        {
            string[] PartStrings = Path.Split('\\');
            StringBuilder ResultString = new StringBuilder(Path.Length + 4);
            string FileName = PartStrings[PartStrings.Length - 1];
            string ReturnString = "";

            // if the entire path fits don't bother to shorten it at all
            if (TextRenderer.MeasureText(Path, TextFont).Width < Length)
                return Path;

            // try add parts of the path until no more fits
            for (int i = 0; i < PartStrings.Length - 1; i++)
            {
                ResultString.Append(PartStrings[i] + "\\");

                if (TextRenderer.MeasureText(ResultString.ToString() + @"...\" + FileName, TextFont).Width >= Length)
                    return ReturnString;

                ReturnString = ResultString.ToString() + @"...\" + FileName;
            }
            return ReturnString;
        }

        /// <summary>
        /// Writes a text property into the fourth property set of a part document, or of the part
        /// behind an occurrence, adding the property when it is missing, and then saves the part.
        /// Other object types only get a message box. PropertySet.Add takes the value first and the
        /// name second.
        /// </summary>
        internal static void SetIProperty(object InventorObject, string sPropertyName, string sPropertyValue)
        {
            PartDocument oPartDoc = null;

            if (InventorObject is PartDocument)
            {
                oPartDoc = (PartDocument)InventorObject;
            }
            else if (InventorObject is ComponentOccurrence)
            {
                oPartDoc = ((ComponentOccurrence)InventorObject).Definition.Document as PartDocument;
            }
            else
            {
                MessageBox.Show(Lang.Tr("FX64_Utility.SetIProperty only supports Inventor.PartDocument or Inventor.ComponentOccurrence!"));
                return;
            }

            //Get the user defined properties
            Property oProperty = oPartDoc.PropertySets[4].OfType<Property>().FirstOrDefault(iProp => iProp.Name == sPropertyName);
            if (oProperty == null)
            {
                oProperty = oPartDoc.PropertySets[4].Add(sPropertyValue, sPropertyName);
            }
            else
            {
                oProperty.Value = sPropertyValue;
            }

            oPartDoc.Save();
        }

        /// <summary>
        /// Shortens text to fit targetWidth by cutting out the middle and inserting '...'. It
        /// starts from the two halves of the string and then alternately drops one character from
        /// the front part and one from the back part until the measured width fits. 'abcdefgh'
        /// starts as 'abcd...efgh', then becomes 'abc...efgh', then 'abc...fgh', and so on.
        /// </summary>
        public static string FitStringToWidth(string inputString, Font inputStringFont, int targetWidth)
        {
            if (TextRenderer.MeasureText(inputString, inputStringFont).Width <= targetWidth)
                return inputString;

            bool processing = true;
            int frontCutIndex = (inputString.Length / 2);
            int backCutIndex = inputString.Length - frontCutIndex;
            StringBuilder sb = null;
            int i = 0;
            while (processing)
            {
                sb = new StringBuilder();
                sb.Append(inputString.Substring(0, frontCutIndex));
                sb.Append("...");
                sb.Append(inputString.Substring(inputString.Length - backCutIndex, backCutIndex));
                if (TextRenderer.MeasureText(sb.ToString(), inputStringFont).Width > targetWidth)
                {
                    if (i % 2 == 0)
                        frontCutIndex--;
                    else
                        backCutIndex--;
                }
                else
                {
                    processing = false;
                }
                i++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads one attribute from the FX64_Optic_Attributes set and casts its value to T. A
        /// missing set or attribute gives default(T). A failed cast, for instance a double stored
        /// where T is string, is logged as text and also gives default(T).
        /// </summary>
        internal static T GetAttribute<T>(AttributeSets attributeSets, string AttributeName)
        {
            myAttSet = null;
            if (attributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                myAttSet = attributeSets["FX64_Optic_Attributes"];
                if (myAttSet != null)
                {
                    if (myAttSet.get_NameIsUsed(AttributeName))
                    {
                        try
                        {
                            return (T)myAttSet[AttributeName].Value;
                        }
                        catch (Exception ex) { Log(ex.ToString()); }
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Same lookup, with a caller-supplied fallback in place of default(T).
        /// </summary>
        internal static T GetAttribute<T>(AttributeSets attributeSets, string AttributeName, T DefaultValue)
        {
            myAttSet = null;
            if (attributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                myAttSet = attributeSets["FX64_Optic_Attributes"];
                if (myAttSet != null)
                {
                    if (myAttSet.get_NameIsUsed(AttributeName))
                    {
                        try
                        {
                            return (T)myAttSet[AttributeName].Value;
                        }
                        catch (Exception ex) { Log(ex.ToString()); }
                    }
                }
            }
            return DefaultValue;
        }

        /// <summary>
        /// Stores a string attribute; the typed overload below decides which objects are supported.
        /// </summary>
        public static bool SaveAttribute(
            object InventorObject,
            string AttributeName,
            object AttributeValue)
        {
            return SaveAttribute(
                InventorObject,
                AttributeName,
                ValueTypeEnum.kStringType,
                AttributeValue);
        }

        /// <summary>
        /// Dispatches on the object's type to reach its AttributeSets. Faces, occurrences, assembly
        /// definitions and edges are handled; anything else returns false without writing.
        /// </summary>
        public static bool SaveAttribute(
            object InventorObject,
            string AttributeName,
            ValueTypeEnum ValueType,
            object AttributeValue)
        {
            if (InventorObject is FaceProxy)
            {
                return SetAttribute(
                    (InventorObject as FaceProxy).AttributeSets,
                    AttributeName,
                    ValueType,
                    AttributeValue);
            }
            else if (InventorObject is ComponentOccurrence)
            {
                return SetAttribute(
                    (InventorObject as ComponentOccurrence).AttributeSets,
                    AttributeName,
                    ValueType,
                    AttributeValue);
            }
            else if (InventorObject is AssemblyComponentDefinition)
            {
                return SetAttribute(
                    (InventorObject as AssemblyComponentDefinition).AttributeSets,
                    AttributeName,
                    ValueType,
                    AttributeValue);
            }
            else if (InventorObject is EdgeProxy)
            {
                return SetAttribute(
                    (InventorObject as EdgeProxy).AttributeSets,
                    AttributeName,
                    ValueType,
                    AttributeValue);
            }
            return false;
        }

        /// <summary>
        /// Creates the FX64_Optic_Attributes set on demand and then updates or adds the attribute.
        /// Double and integer values go through Convert first, so an int 3 given as kDoubleType is
        /// stored as 3.0. Updating an existing attribute changes only its value, and its stored
        /// type stays. Value types missing from the switch write nothing but still return true.
        /// Exceptions are logged and return false.
        /// </summary>
        internal static bool SetAttribute(
            AttributeSets argAttSets,
            string AttributeName,
            ValueTypeEnum ValueType,
            object AttributeValue)
        {
            try
            {
                myAttSet = null;
                if (argAttSets.get_NameIsUsed("FX64_Optic_Attributes"))
                    myAttSet = argAttSets["FX64_Optic_Attributes"];
                else
                    myAttSet = argAttSets.Add("FX64_Optic_Attributes");

                if (myAttSet.get_NameIsUsed(AttributeName))
                {
                    switch (ValueType)
                    {
                        case ValueTypeEnum.kStringType:
                        case ValueTypeEnum.kBooleanType:
                        case ValueTypeEnum.kByteArrayType:
                            myAttSet[AttributeName].Value = AttributeValue;
                            break;
                        case ValueTypeEnum.kDoubleType:
                            myAttSet[AttributeName].Value = Convert.ToDouble(AttributeValue);
                            break;
                        case ValueTypeEnum.kIntegerType:
                            myAttSet[AttributeName].Value = Convert.ToInt32(AttributeValue);
                            break;
                    }
                    return true;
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
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Prepares an Inventor object for a browser folder: it makes sure the object carries
        /// FX64_Optic_Attributes, then writes the defaults for that folder type. Occurrences, faces
        /// and edges are supported; anything else returns false. LightSourceImage writes nothing
        /// here. The Detector case reads face, so it needs a FaceProxy. Once the object type is
        /// accepted, the result is true.
        /// </summary>
        public static bool InitializeNewItem(object InventorObject, FX64_TreeViewFolder.OpticDataTypesEnum type)
        {
            myAttSet = null;
            occ = null;
            face = null;
            edge = null;

            if (InventorObject is ComponentOccurrence)
            {
                occ = InventorObject as ComponentOccurrence;
                if (occ.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                {
                    myAttSet = occ.AttributeSets["FX64_Optic_Attributes"];
                }
                else
                {
                    myAttSet = occ.AttributeSets.Add("FX64_Optic_Attributes");
                }
            }
            else if (InventorObject is FaceProxy)
            {
                face = InventorObject as FaceProxy;
                if (face.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                {
                    myAttSet = face.AttributeSets["FX64_Optic_Attributes"];
                }
                else
                {
                    myAttSet = face.AttributeSets.Add("FX64_Optic_Attributes");
                }
            }
            else if (InventorObject is EdgeProxy)
            {
                edge = InventorObject as EdgeProxy;
                if (edge.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                {
                    myAttSet = edge.AttributeSets["FX64_Optic_Attributes"];
                }
                else
                {
                    myAttSet = edge.AttributeSets.Add("FX64_Optic_Attributes");
                }
            }
            else return false;

            bool result = true;

            if (myAttSet != null)
            {
                switch (type)
                {
                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage:
                        // handled in FX64_ImageLightSource.InitializeNewItem(...)
                        break;

                    case FX64_TreeViewFolder.OpticDataTypesEnum.Coating:
                        //use default value from settings
                        AppSettings settings = new AppSettings();
                        // A fresh AppSettings supplies the last used simple coating, which
                        // defaults to 'R: 0 T: 100 A: 0' when empty; the decoded values at indices
                        // 0 and 2 build the coating applied to the face.
                        if (settings.Settings.lastUsedCoating == "")
                            settings.Settings.lastUsedCoating = "R: 0 T: 100 A: 0";
                        if (settings.Settings.lastUsedCoatingRefIndex == 0)
                            settings.Settings.lastUsedCoatingRefIndex = 1.5;
                        double[] lastUsedCoating = ralneDex.Controls.frmOpticCoating.DecodeSimpleCoating(settings.Settings.lastUsedCoating);

                        SetCoatingToFace(InventorObject as FaceProxy, new FX64_Coating(lastUsedCoating[0], lastUsedCoating[2]));

                        break;

                    // Grating defaults: transmission type, groove density 1000 in X and 0 in Y, 50
                    // % transmission and 95 % reflection.
                    case FX64_TreeViewFolder.OpticDataTypesEnum.Grating:
                        // no support for image gratings
                        SaveAttribute(InventorObject, "GratingType", ValueTypeEnum.kStringType, "Transmission");
                        SaveAttribute(InventorObject, "GrooveDensityX", ValueTypeEnum.kDoubleType, 1000.0);
                        SaveAttribute(InventorObject, "GrooveDensityY", ValueTypeEnum.kDoubleType, 0.0);
                       
                        SaveAttribute(InventorObject, "TransmissionPercent", ValueTypeEnum.kDoubleType, 50.0);
                        SaveAttribute(InventorObject, "ReflectionPercent", ValueTypeEnum.kDoubleType, 95.0);

                        break;

                    case FX64_TreeViewFolder.OpticDataTypesEnum.Scattering:
                        SaveAttribute(InventorObject, "ScatteringWeight", ValueTypeEnum.kIntegerType, 0);
                        break;

                    // Face light sources get the same defaults that CreateNewOccurrence gives
                    // template light sources, but written onto the selected object instead of an
                    // occurrence.
                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSource:
                        SaveAttribute(InventorObject, "FX64_LightSource_GUID", ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
                        SaveAttribute(InventorObject, "FX64_LightSource_SpectrumName", ValueTypeEnum.kStringType, "CIE daylight fluorescent lamp");
                        SaveAttribute(InventorObject, "FX64_LightSource_Intensity", ValueTypeEnum.kDoubleType, 100.0);
                        SaveAttribute(InventorObject, "FX64_LightSource_NumberOfPoints", ValueTypeEnum.kDoubleType, 10000.0);
                        SaveAttribute(InventorObject, "FX64_LightSource_RadialDeviation", ValueTypeEnum.kDoubleType, 45.0);
                        SaveAttribute(InventorObject, "FX64_LightSource_DirType", ValueTypeEnum.kStringType, "LAMBERTIAN");
                        SaveAttribute(InventorObject, "FX64_LightSource_DistributionType", ValueTypeEnum.kIntegerType, 1); //random
                        SaveAttribute(InventorObject, "FX64_LightSource_DebugRaysType", ValueTypeEnum.kIntegerType, 0);
                        SaveAttribute(InventorObject, "FX64_LightSource_TotalRays", ValueTypeEnum.kDoubleType, 100.0);
                        SaveAttribute(InventorObject, "FX64_LightSource_DensityType", ValueTypeEnum.kDoubleType, 0.0);
                        break;

                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES:
                        SaveAttribute(InventorObject, "FX64_LightSource_GUID", ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
                        SaveAttribute(InventorObject, "FX64_LightSource_SpectrumName", ValueTypeEnum.kStringType, "CIE daylight fluorescent lamp");
                        break;

                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourcePoint:
                        SaveAttribute(InventorObject, "FX64_LightSource_GUID", ValueTypeEnum.kStringType, Guid.NewGuid().ToString());
                        SaveAttribute(InventorObject, "FX64_LightSource_SpectrumName", ValueTypeEnum.kStringType, "CIE daylight fluorescent lamp");
                        break;

                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceFace:
                        SaveAttribute(InventorObject, "FX64_LightSource_LightFace", ValueTypeEnum.kStringType, "");
                        break;

                    case FX64_TreeViewFolder.OpticDataTypesEnum.Material:
                        SaveAttribute(InventorObject, "FX64_Material", ValueTypeEnum.kStringType, LambdaSpectApplication.GeneralSettings.DefaultGlassName);
                        break;

                    // Detector names combine the occurrence name and the face's transient key, for
                    // example 'Lens:1 / 42'.
                    case FX64_TreeViewFolder.OpticDataTypesEnum.Detector:
                        string sGuidString = Guid.NewGuid().ToString();
                        string sDetectorName = string.Format("{0} / {1}", face.ContainingOccurrence.Name, face.TransientKey.ToString());
                        SaveAttribute(InventorObject, "FX64_LightDetector_Name", ValueTypeEnum.kStringType, sDetectorName);
                        SaveAttribute(InventorObject, "FX64_LightDetector_GUID", ValueTypeEnum.kStringType, sGuidString);
                        
                        break;

                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Copies a face's Coating, and its RefractiveIndex if present, to the matching face in
        /// every other element of the first occurrence pattern that contains the face's occurrence.
        /// The owner is taken two Parent levels above the face. For each other element, the face is
        /// rebuilt as a proxy in that element's first occurrence, and any attributes of those names
        /// are deleted and re-added with the source's type and value. Returns false when the owner
        /// or the Coating attribute is missing; otherwise true, even when no pattern contains the
        /// owner.
        /// </summary>
        public static bool CopyCoatingToPattern(FaceProxy argFace)
        {
            ComponentOccurrence ownerOccurrence = argFace.Parent.Parent as ComponentOccurrence;
            if (ownerOccurrence == null == true)
                return false;

            AttributeSet argFaceAttributes = null;

            if (argFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                argFaceAttributes = argFace.AttributeSets["FX64_Optic_Attributes"];
            }
            else
            {
                return false;
            }

            Attribute surfaceCoating;
            if (argFaceAttributes.get_NameIsUsed("Coating"))
            {
                surfaceCoating = argFaceAttributes["Coating"];
            }
            else
            {
                return false;
            }

            Attribute refractionIndex;
            if (argFaceAttributes.get_NameIsUsed("RefractiveIndex"))
                refractionIndex = argFaceAttributes["RefractiveIndex"];
            else
                refractionIndex = null;

            object placeHolder;

            FaceProxy newFace = null;

            AttributeSet newFaceAttributes = null;

            foreach (OccurrencePattern pattern in (InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition.OccurrencePatterns)
            {
                if (!pattern.OccurrencePatternElements.OfType<OccurrencePatternElement>().Any(el => el.Occurrences.OfType<ComponentOccurrence>().Any(o => o == ownerOccurrence)))
                    continue;
                foreach (OccurrencePatternElement element in pattern.OccurrencePatternElements)
                {
                    ComponentOccurrence iterationOccurrence = element.Occurrences[1];

                    if (iterationOccurrence != ownerOccurrence)
                    {
                        iterationOccurrence.CreateGeometryProxy(argFace.NativeObject, out placeHolder);
                        newFace = placeHolder as FaceProxy;

                        if (newFace != null)
                        {
                            if (newFace.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                            {
                                newFaceAttributes = newFace.AttributeSets["FX64_Optic_Attributes"];
                            }
                            else
                            {
                                newFaceAttributes = newFace.AttributeSets.Add("FX64_Optic_Attributes");
                            }

                            // If attribute already exists, delete it to avoid errors.
                            if (newFaceAttributes.get_NameIsUsed("Coating"))
                            {
                                newFaceAttributes["Coating"].Delete();
                            }

                            if (newFaceAttributes.get_NameIsUsed("RefractiveIndex"))
                            {
                                newFaceAttributes["RefractiveIndex"].Delete();
                            }

                            newFaceAttributes.Add("Coating", surfaceCoating.ValueType, surfaceCoating.Value);
                            if (refractionIndex != null)
                            {
                                newFaceAttributes.Add("RefractiveIndex", refractionIndex.ValueType, refractionIndex.Value);
                            }
                        }
                    }
                }
                // Only the first pattern that contains the owner is processed.
                break;
            }

            return true;
        }

        /// <summary>
        /// Deep copy through a serialize and deserialize round trip with FX64_Serialization, so T
        /// must survive that round trip; failures are logged and give default(T).
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            try
            {
                return FX64_Serialization.readByteArray<T>(FX64_Serialization.writeByteArray(obj));
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
                return default(T);
            }
        }

        /// <summary>
        /// This function enumarets faces to find face with attribute "FX64_LightDetector_Name" (GUID) This will then be 
        /// assigned and added to the internal dictionary 
        /// </summary>
        public static void FindDetectorsInAssembly()
        {
            // Registers as a detector every face in the active assembly that carries an
            // FX64_LightDetector_Name attribute with any value ('*'), keyed by its
            // FX64_LightDetector_GUID attribute. Faces in suppressed occurrences, or whose
            // occurrence cannot be read, are skipped, and existing keys are left untouched. Any
            // other error, such as a missing GUID attribute, ends the scan and is logged.
            try
            {
                // get faces with attribute "FX64_LightDetector_Name" set
                // load dictionary detectors with enumerated faces

                FaceProxy detectorFace = null;
                ComponentOccurrence ocContainingOccurrence = null;

                ObjectCollection atts = (InvApp.ActiveDocument as AssemblyDocument).AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightDetector_Name", "*");
                foreach (object obj in atts)
                {
                    detectorFace = obj as FaceProxy;
                    if (detectorFace != null)
                    {
                        try
                        {
                            ocContainingOccurrence = detectorFace.ContainingOccurrence;
                        }
                        catch (Exception ex) { LogException(ex); ocContainingOccurrence = null; }

                        if (ocContainingOccurrence != null && !ocContainingOccurrence.Suppressed)
                        {
                            string guidString = detectorFace.AttributeSets["FX64_Optic_Attributes"]["FX64_LightDetector_GUID"].Value.ToString();
                            if (!LambdaSpectApplication.Detectors.ContainsKey(guidString))
                                LambdaSpectApplication.Detectors.Add(guidString, new FX64_DetectorClass(detectorFace, detectorFace.AttributeSets["FX64_Optic_Attributes"]["FX64_LightDetector_Name"].Value.ToString(), detectorFace.AttributeSets["FX64_Optic_Attributes"]["FX64_LightDetector_GUID"].Value.ToString()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// Builds '&lt;part folder&gt;\Detectors\&lt;assembly name&gt;\RayData\&lt;timestamp&gt;'
        /// for ray data output, where the assembly is the occurrence's parent document. An empty
        /// timestamp is replaced by CreateTimeStampString, and a null occurrence yields an empty
        /// string. The folder is not created here.
        /// </summary>
        public static string CreateSqlraydataPath(ComponentOccurrence oPartOcc, string timestamp = "")
        {
            string path = "";
            string partDocName = "";
            if (oPartOcc != null)
            {
                partDocName = (oPartOcc.Definition.Document as PartDocument).FullFileName;

                if (timestamp == "")
                {
                    timestamp = FX64_Utility.CreateTimeStampString();
                }

                path = Path.GetDirectoryName(partDocName) + "\\Detectors\\" + Path.GetFileNameWithoutExtension((oPartOcc.Parent.Document as AssemblyDocument).FullFileName) + "\\RayData\\" + timestamp;
            }

            return path;
        }

        /// <summary>
        /// Like CreateSqlraydataPath, but per detector part and backend: '&lt;part
        /// folder&gt;\Detectors\&lt;assembly name&gt;\&lt;part name&gt;\GPU or
        /// CPU\&lt;timestamp&gt;'.
        /// </summary>
        public static string CreateDetectorPath(ComponentOccurrence oPartOcc, bool bGPU = true, string timestamp = "")
        {
            string path = "";
            string partDocName = "";
            if (oPartOcc != null)
            {
                partDocName = (oPartOcc.Definition.Document as PartDocument).FullFileName;

                if (timestamp == "")
                {
                    timestamp = FX64_Utility.CreateTimeStampString();
                }

                path = Path.GetDirectoryName(partDocName) + "\\Detectors\\" + Path.GetFileNameWithoutExtension((oPartOcc.Parent.Document as AssemblyDocument).FullFileName) + "\\" + Path.GetFileNameWithoutExtension(partDocName) + "\\" + (bGPU ? "GPU" : "CPU") + "\\" + timestamp;
            }

            return path;
        }

        /// <summary>
        /// Local time as 14 digits: a four-digit year followed by two-digit month, day, hour,
        /// minute and second, so the names sort in time order.
        /// </summary>
        public static string CreateTimeStampString()
        {
            return
                DateTime.Now.Year.ToString() +
                string.Format("{0:00}", DateTime.Now.Month) +
                string.Format("{0:00}", DateTime.Now.Day) +
                string.Format("{0:00}", DateTime.Now.Hour) +
                string.Format("{0:00}", DateTime.Now.Minute) +
                string.Format("{0:00}", DateTime.Now.Second);
        }

        /// <summary>
        /// Draws one marker per impact point in a new non-transacting client-graphics node named
        /// with a fresh GUID. Each marker is a cylinder of radius 0.005 running from the point to
        /// 10 units along the normalised argSunVector. A cone with base radius 0.007 at that far
        /// end tapers to a tip 1 unit from the point. DoBoolean unites the cone into oCylinder,
        /// which is the body that gets drawn.
        /// </summary>
        public static void CreateConeGraphics(Vector argSunVector, List<Point> argImpactPoints)
        {
            AssemblyComponentDefinition oAsmCompDef = (InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition;
            Guid guid = Guid.NewGuid();

            try
            {
                oAsmCompDef.ClientGraphicsCollection["SunAngle" + guid.ToString()].Delete();
            }
            catch (Exception ex) { LogException(ex); }

            Vector oVector = null;
            oVector = argSunVector;

            try
            {
                oVector.Normalize();
                TransientGeometry oTG = _invApp.TransientGeometry;

                Inventor.GraphicsNode doctorGraphicsNode = oAsmCompDef.ClientGraphicsCollection.AddNonTransacting("SunAngle" + guid.ToString()).AddNode(1);

                TransientBRep transBRep = _invApp.TransientBRep;

                foreach (Point argP in argImpactPoints)
                {
                    Point newP = _invApp.TransientGeometry.CreatePoint(argP.X, argP.Y, argP.Z);
                    Point coneTop = _invApp.TransientGeometry.CreatePoint(argP.X, argP.Y, argP.Z);

                    // oVector is the caller's own object and is rescaled on each pass: it is
                    // normalised, scaled to length 10 for the cylinder end, and then normalised
                    // again for the 1-unit cone tip.
                    oVector.Normalize();
                    oVector.ScaleBy(10.0);
                    newP.TranslateBy(oVector);

                    SurfaceBody oCylinder = transBRep.CreateSolidCylinderCone(coneTop, newP, 0.005, 0.005, 0.005);

                    oVector.Normalize();
                    coneTop.TranslateBy(oVector);
                    SurfaceBody oCone = transBRep.CreateSolidCylinderCone(newP, coneTop, 0.007, 0.007, 0.0);

                    transBRep.DoBoolean(oCylinder, oCone, BooleanTypeEnum.kBooleanTypeUnion);

                    doctorGraphicsNode.AddSurfaceGraphics(oCylinder);
                }
            }
            catch (Exception ex) { LogException(ex); }

            _invApp.ActiveView.Update();
        }

        /// <summary>
        /// Returns a render style named after the colour's RGB values, each padded to three digits,
        /// so (255, 128, 0) gives '255128000'. A missing style makes the indexer throw, which is
        /// logged, and a new style is then created with ambient and emissive set to the colour and
        /// diffuse and specular set to black. A null document returns null.
        /// </summary>
        internal static RenderStyle GetRenderStyle(System.Drawing.Color color, Document parentDoc)
        {
            if (parentDoc == null)
                return null;

            RenderStyle myRS = null;

            string styleName = string.Format("{0:000}", color.R) + string.Format("{0:000}", color.G) + string.Format("{0:000}", color.B);
            try
            {
                myRS = parentDoc.RenderStyles[styleName];
            }
            catch (Exception ex) 
            { 
                LogException(ex);
                myRS = null;
            }
            if (myRS == null)
            {
                myRS = parentDoc.RenderStyles.Add(styleName);
                myRS.SetAmbientColor(color.R, color.G, color.B);
                myRS.SetDiffuseColor(0, 0, 0);
                myRS.SetEmissiveColor(color.R, color.G, color.B);
                myRS.SetSpecularColor(0, 0, 0);
            }

            return myRS;
        }

        /// <summary>
        /// Searches the light sources in the browser's LightSource, LightSourceIES,
        /// LightSourceImage and LightSourceSun folders for one with the given GUID, reaching each
        /// through its item's frmCustomLightSource. This needs the browser dialog. Any failure,
        /// including an item without such a form, is logged and gives null.
        /// </summary>
        internal static FX64_ILightSource GetLightSourceByGUID(string Guid)
        {
            try
            {
                return LambdaSpectApplication.BrowserDialog.trvContentList.Folders[FX64_TreeViewFolder.OpticDataTypesEnum.LightSource].Items
                    .Union(LambdaSpectApplication.BrowserDialog.trvContentList.Folders[FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES].Items)
                    .Union(LambdaSpectApplication.BrowserDialog.trvContentList.Folders[FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage].Items)
                    .Union(LambdaSpectApplication.BrowserDialog.trvContentList.Folders[FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceSun].Items)
                    .ToList()
                    .Select(item => (item.TaggedForm as frmCustomLightSource).LightSource)
                    .FirstOrDefault<FX64_ILightSource>(iLightSource => iLightSource.LightSourceGUID == Guid);
            }
            catch (Exception ex)
            {
                LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Starts the add workflow for a browser folder type. Detector and most light-source types
        /// close open dialogs and open the content-center dialog for the matching template type.
        /// Scattering, Coating, Grating, Material and LightSource let the user pick a face or
        /// occurrence in Inventor, initialise it via InitializeNewItem, and add or reuse tree
        /// nodes. These pick-based types need the loaded browser and return early without it.
        /// </summary>
        internal static void AddItem(FX64_TreeViewFolder.OpticDataTypesEnum argContentType)
        {
            try
            {
                FX64_InventorObjectSelection selection = null;

                FX64_TreeView trvContentList = null;
                FX64_TreeViewFolder folder = null;
                // The tree and the folder are taken only from a browser that is loaded and not
                // disposed; otherwise both stay null.
                if (LambdaSpectApplication.BrowserDialog != null && LambdaSpectApplication.BrowserDialog.IsLoaded && !LambdaSpectApplication.BrowserDialog.IsDisposed)
                {
                    trvContentList = LambdaSpectApplication.BrowserDialog.trvContentList;
                    folder = trvContentList.Folders[argContentType];
                }

                switch (argContentType)
                {
                    case FX64_TreeViewFolder.OpticDataTypesEnum.Detector:

                        CloseCurrentDialog();

                        InvApp.ActiveDocument.SelectSet.Clear();

                        LambdaSpectApplication.ContentCenterDlg = new frmContentCenter("LS_DetectorPlanar");
                        LambdaSpectApplication.OpenForms.Add(LambdaSpectApplication.ContentCenterDlg);

                        LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();

                        if (trvContentList != null)
                        {
                            trvContentList.RefreshTreeView();
                        }

                        LambdaSpectApplication.ContentCenterDlg.Show(InvMainFrame);

                        break;

                    // Scattering: the picked face is initialised, then found or added under a
                    // top-level node for its occurrence, as a child node named '<occurrence> /
                    // <transient key>'. The folder is redrawn and the selection ends with only
                    // that face selected; under the SelectFace_PreSelectNode behaviour the face
                    // node is pre-selected.
                    case FX64_TreeViewFolder.OpticDataTypesEnum.Scattering:
                    {
                        if (trvContentList == null)
                            return;

                        selection = new FX64_InventorObjectSelection();
                        InvApp.ActiveDocument.SelectSet.Clear();

                        FaceProxy selectedFace = selection.SelectInventorEntity<FaceProxy>(SelectionFilterEnum.kPartFaceFilter, FX64_InventorObjectSelection.EdgeEnum.Any);
                        if (selectedFace != null)
                        {
                            InitializeNewItem(selectedFace, FX64_TreeViewFolder.OpticDataTypesEnum.Scattering);

                            FX64_TreeViewItem design = null; //toplevel
                            FX64_TreeViewItem occurrence = null;
                            FX64_TreeViewItem face = null;

                            design = folder.Items.FirstOrDefault(tvi => (tvi.Tag as FX64_OpticalBrowserItem).InventorObject == selectedFace.ContainingOccurrence);
                            if (design == null)
                            {
                                design = new FX64_TreeViewItem(selectedFace.ContainingOccurrence.Name, new FX64_OpticalBrowserItem(selectedFace.ContainingOccurrence), true);
                                folder.Controls.Add(design);
                            }
                            face = design.Controls.OfType<FX64_TreeViewItem>().FirstOrDefault(tvi => (tvi.Tag as FX64_OpticalBrowserItem).InventorObject == selectedFace);
                            if (face == null)
                            {
                                face = new FX64_TreeViewItem(string.Format("{0} / {1}", selectedFace.ContainingOccurrence.Name, selectedFace.TransientKey.ToString()), new FX64_OpticalBrowserItem(selectedFace), true);
                                design.Expanded = true;
                                design.Controls.Add(face);
                            }
                            folder.Expanded = true;
                            folder.DrawItems();
                            trvContentList.Invalidate();
                            trvContentList.RefreshTreeView();

                            selection.TerminateSelection();
                            InvApp.ActiveDocument.SelectSet.Clear();
                            InvApp.ActiveDocument.SelectSet.Select(selectedFace);
                            folder.Expanded = true;

                            if (design != null)
                                design.Expanded = true;

                            if (LambdaSpectApplication.GeneralSettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.SelectFace_PreSelectNode)
                                if (face != null)
                                    face.PreSelected = true;
                        }
                        break;
                    }

                    case FX64_TreeViewFolder.OpticDataTypesEnum.Coating:
                        if (trvContentList == null)
                            return;

                        // Coating picks a face only when AddCoatingToFace is on. Besides the tree
                        // update, any open frmOpticCoating form is closed after the node is added.
                        if (LambdaSpectApplication.GeneralSettings.AddCoatingToFace)
                        {
                            selection = new FX64_InventorObjectSelection();
                            InvApp.ActiveDocument.SelectSet.Clear();

                            FaceProxy selectedFace = selection.SelectInventorEntity<FaceProxy>(SelectionFilterEnum.kPartFaceFilter, FX64_InventorObjectSelection.EdgeEnum.Any);
                            if (selectedFace != null)
                            {
                                FX64_TreeViewItem design = null; //toplevel
                                FX64_TreeViewItem occurrence = null;
                                FX64_TreeViewItem face = null;

                                design = folder.Items.FirstOrDefault(tvi => (tvi.Tag as FX64_OpticalBrowserItem).InventorObject == selectedFace.ContainingOccurrence);
                                if (design == null)
                                {
                                    design = new FX64_TreeViewItem(selectedFace.ContainingOccurrence.Name, new FX64_OpticalBrowserItem(selectedFace.ContainingOccurrence), true);
                                    folder.Controls.Add(design);
                                }

                                InitializeNewItem(selectedFace, FX64_TreeViewFolder.OpticDataTypesEnum.Coating);

                                face = design.Controls.OfType<FX64_TreeViewItem>().FirstOrDefault(tvi => (tvi.Tag as FX64_OpticalBrowserItem).InventorObject == selectedFace);
                                if (face == null)
                                {
                                    face = new FX64_TreeViewItem(string.Format("{0} / {1}", selectedFace.ContainingOccurrence.Name, selectedFace.TransientKey.ToString()), new FX64_OpticalBrowserItem(selectedFace), true);
                                    design.Expanded = true;
                                    design.Controls.Add(face);
                                }

                                folder.Expanded = true;
                                folder.DrawItems();
                                trvContentList.Invalidate();
                                trvContentList.RefreshTreeView();

                                Form frm = LambdaSpectApplication.OpenForms.FirstOrDefault(frm => frm is Controls.frmOpticCoating);
                                if (frm != null)
                                    frm.Close();


                                selection.TerminateSelection();
                                InvApp.ActiveDocument.SelectSet.Clear();
                                InvApp.ActiveDocument.SelectSet.Select(selectedFace);
                                folder.Expanded = true;

                                if (design != null)
                                    design.Expanded = true;

                                if (LambdaSpectApplication.GeneralSettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.SelectFace_PreSelectNode)
                                    if (face != null)
                                        face.PreSelected = true;
                            }
                        }
                        break;

                    // Grating follows the same pick, initialise and tree-node steps as Scattering.
                    case FX64_TreeViewFolder.OpticDataTypesEnum.Grating:
                        if (trvContentList == null)
                            return;
                        selection = new FX64_InventorObjectSelection();
                        InvApp.ActiveDocument.SelectSet.Clear();

                        FaceProxy selectedFace2 = selection.SelectInventorEntity<FaceProxy>(SelectionFilterEnum.kPartFaceFilter, FX64_InventorObjectSelection.EdgeEnum.Any);
                        if (selectedFace2 != null)
                        {
                            FX64_TreeViewItem design = null; //toplevel
                            FX64_TreeViewItem occurrence = null;
                            FX64_TreeViewItem face = null;

                            design = folder.Items.FirstOrDefault(tvi => (tvi.Tag as FX64_OpticalBrowserItem).InventorObject == selectedFace2.ContainingOccurrence);
                            if (design == null)
                            {
                                design = new FX64_TreeViewItem(selectedFace2.ContainingOccurrence.Name, new FX64_OpticalBrowserItem(selectedFace2.ContainingOccurrence), true);
                                folder.Controls.Add(design);
                            }

                            InitializeNewItem(selectedFace2, FX64_TreeViewFolder.OpticDataTypesEnum.Grating);

                            face = design.Controls.OfType<FX64_TreeViewItem>().FirstOrDefault(tvi => (tvi.Tag as FX64_OpticalBrowserItem).InventorObject == selectedFace2);
                            if (face == null)
                            {
                                face = new FX64_TreeViewItem(string.Format("{0} / {1}", selectedFace2.ContainingOccurrence.Name, selectedFace2.TransientKey.ToString()), new FX64_OpticalBrowserItem(selectedFace2), true);
                                design.Expanded = true;
                                design.Controls.Add(face);
                            }
                            folder.Expanded = true;
                            folder.DrawItems();
                            trvContentList.Invalidate();
                            trvContentList.RefreshTreeView();
                            selection.TerminateSelection();
                            InvApp.ActiveDocument.SelectSet.Clear();
                            InvApp.ActiveDocument.SelectSet.Select(selectedFace2);
                            folder.Expanded = true;

                            if (design != null)
                                design.Expanded = true;

                            if (LambdaSpectApplication.GeneralSettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.SelectFace_PreSelectNode)
                                if (face != null)
                                    face.PreSelected = true;
                        }
                        break;

                    // Material picks a leaf occurrence, switches its part to the glass material,
                    // writes the default glass name, and adds one node per occurrence directly
                    // under the folder.
                    case FX64_TreeViewFolder.OpticDataTypesEnum.Material:
                        if (trvContentList == null)
                            return;

                        selection = new FX64_InventorObjectSelection();
                        InvApp.ActiveDocument.SelectSet.Clear();

                        ComponentOccurrence selectedOcc = selection.SelectInventorEntity<ComponentOccurrence>(
                            SelectionFilterEnum.kAssemblyLeafOccurrenceFilter,
                            FX64_InventorObjectSelection.EdgeEnum.Any);
                        if (selectedOcc != null)
                        {
                            SetOccurrenceMaterial(selectedOcc, materialType.Glass);

                            InitializeNewItem(selectedOcc, FX64_TreeViewFolder.OpticDataTypesEnum.Material);

                            FX64_TreeViewItem occurrence = null;

                            occurrence = folder.Items.FirstOrDefault(tvi => (tvi.Tag as FX64_OpticalBrowserItem).InventorObject == selectedOcc);
                            if (occurrence == null)
                            {
                                occurrence = new FX64_TreeViewItem(selectedOcc.Name, new FX64_OpticalBrowserItem(selectedOcc), true);
                                folder.Controls.Add(occurrence);
                            }

                            folder.Expanded = true;
                            folder.DrawItems();
                            trvContentList.RefreshTreeView();


                            selection.TerminateSelection();
                            InvApp.ActiveDocument.SelectSet.Clear();
                            InvApp.ActiveDocument.SelectSet.Select(selectedOcc);
                            folder.Expanded = true;

                            if (LambdaSpectApplication.GeneralSettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.SelectFace_PreSelectNode)
                                if (occurrence != null)
                                    occurrence.PreSelected = true;
                        }
                        break;

                    // LightSource hands the picked face to the folder, possibly null when the pick
                    // ends without a face, and then refreshes the ray count shown in the
                    // simulation settings.
                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSource:
                        if (trvContentList == null)
                            return;
                        InvApp.ActiveDocument.SelectSet.Clear();
                        selection = new FX64_InventorObjectSelection();


                        FaceProxy selectedFaceForLightSource = selection.SelectInventorEntity<FaceProxy>(
                            SelectionFilterEnum.kPartFaceFilter,
                            FX64_InventorObjectSelection.EdgeEnum.Any);

                        folder.AddLightSourceToFace(selectedFaceForLightSource, true);

                        if (LambdaSpectApplication.BrowserDialog != null && !LambdaSpectApplication.BrowserDialog.IsDisposed && !LambdaSpectApplication.BrowserDialog.Disposing)
                            LambdaSpectApplication.BrowserDialog.ctlSimulationSettings.UpdateNumberOfRays();

                        break;

                    // The remaining light-source types differ only in the template type string
                    // passed to frmContentCenter.
                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage:
                        CloseCurrentDialog();

                        InvApp.ActiveDocument.SelectSet.Clear();

                        LambdaSpectApplication.ContentCenterDlg = new frmContentCenter("ImageSource");
                        LambdaSpectApplication.OpenForms.Add(LambdaSpectApplication.ContentCenterDlg);

                        LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();

                        if (trvContentList != null)
                        {
                            trvContentList.RefreshTreeView();
                        }

                        LambdaSpectApplication.ContentCenterDlg.Show(InvMainFrame);
                        break;

                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES:
                        CloseCurrentDialog();

                        InvApp.ActiveDocument.SelectSet.Clear();

                        LambdaSpectApplication.ContentCenterDlg = new frmContentCenter("IESLightSource");
                        LambdaSpectApplication.OpenForms.Add(LambdaSpectApplication.ContentCenterDlg);

                        LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();

                        if (trvContentList != null)
                        {
                            trvContentList.RefreshTreeView();
                        }

                        LambdaSpectApplication.ContentCenterDlg.Show(InvMainFrame);
                        break;

                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourcePoint:
                        CloseCurrentDialog();

                        InvApp.ActiveDocument.SelectSet.Clear();

                        LambdaSpectApplication.ContentCenterDlg = new frmContentCenter("PointLightSource");
                        LambdaSpectApplication.OpenForms.Add(LambdaSpectApplication.ContentCenterDlg);

                        LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();

                        if (trvContentList != null)
                        {
                            trvContentList.RefreshTreeView();
                        }

                        LambdaSpectApplication.ContentCenterDlg.Show(InvMainFrame);
                        break;

                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceRay:
                        CloseCurrentDialog();

                        InvApp.ActiveDocument.SelectSet.Clear();

                        LambdaSpectApplication.ContentCenterDlg = new frmContentCenter("RayLightSource");
                        LambdaSpectApplication.OpenForms.Add(LambdaSpectApplication.ContentCenterDlg);

                        LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();

                        if (trvContentList != null)
                        {
                            trvContentList.RefreshTreeView();
                        }

                        LambdaSpectApplication.ContentCenterDlg.Show(InvMainFrame);
                        break;

                    case FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceSun:
                        CloseCurrentDialog();

                        InvApp.ActiveDocument.SelectSet.Clear();

                        LambdaSpectApplication.ContentCenterDlg = new frmContentCenter("SunLightSource");

                        LambdaSpectApplication.OpenForms.Add(LambdaSpectApplication.ContentCenterDlg);

                        LambdaSpectApplication.ContentCenterDlg.LoadOccurrence();

                        if (trvContentList != null)
                        {
                            trvContentList.RefreshTreeView();
                        }
                        LambdaSpectApplication.ContentCenterDlg.Show(InvMainFrame);
                        break;
                }
            }
            finally
            {

                // Also runs after the early returns above, so the folder cursor is reset whenever
                // the browser is loaded.
                if (LambdaSpectApplication.BrowserDialog != null && LambdaSpectApplication.BrowserDialog.IsLoaded)
                    LambdaSpectApplication.BrowserDialog.trvContentList.Folders[argContentType].Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// Runs a VBA macro found by project, module and member name among Inventor's VBA projects,
        /// passing Type.Missing as its single argument. Returns true only when the member is found
        /// and runs; a missing project, module or member, or an error, returns false.
        /// </summary>
        internal static bool CallVbaMacro(string project, string module, string method)
        {
            try
            {
                var vbaProject = InvApp.VBAProjects.OfType<InventorVBAProject>().FirstOrDefault(proj => proj.Name == project);
                InventorVBAComponent vbaComponent = vbaProject != null ? vbaProject.InventorVBAComponents.OfType<InventorVBAComponent>().FirstOrDefault(comp => comp.Name == module) : null;
                if (vbaComponent != null)
                {
                    InventorVBAMember inventorVBAMember = vbaComponent.InventorVBAMembers.OfType<InventorVBAMember>().FirstOrDefault(member => member.Name == method);
                    if (inventorVBAMember != null)
                    {
                        object[] args = new object[1] { System.Type.Missing };
                        inventorVBAMember.Execute(ref args[0]);
                        return true;
                    }
                }
            }
            catch (Exception ex) { LogException(ex); }
            return false;
        }

        /// <summary>
        /// Closes all tracked forms from last to first, so indexes stay valid if closing removes a
        /// form from the list, and then empties the list. With a loaded browser, pre-selection is
        /// cleared on every folder item and on its direct sub-items.
        /// </summary>
        internal static void CloseCurrentDialog()
        {
            for (int i = LambdaSpectApplication.OpenForms.Count - 1; i >= 0; i--)
            {
                LambdaSpectApplication.OpenForms[i].Close();
            }
            LambdaSpectApplication.OpenForms.Clear();

            if (LambdaSpectApplication.BrowserDialog != null && !LambdaSpectApplication.BrowserDialog.IsDisposed)
            {
                if (LambdaSpectApplication.BrowserDialog.IsLoaded)
                {
                    foreach (FX64_TreeViewItem item in LambdaSpectApplication.BrowserDialog.trvContentList.Folders.SelectMany(folder => folder.Value.Items))
                    {
                        if (item.PreSelected)
                            item.PreSelected = false;

                        foreach (FX64_TreeViewItem subItem in item.SubItems)
                        {
                            if (subItem.PreSelected)
                                subItem.PreSelected = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On any error from the scene lighting code, this logs the HRESULT and tries to fall back
        /// to the 'Default' lighting style; an error during that fallback is only logged.
        /// </summary>
        internal static void AdjustSceneLighting()
        {
            try
            {
                AdjustSceneLightingCore();
            }
            catch (Exception ex)
            {
                Log("AdjustSceneLighting failed (HRESULT 0x" + ex.HResult.ToString("X8") + "), falling back to the default lighting style");
                LogException(ex);
                try
                {
                    AssemblyDocument asmDoc = InvApp.ActiveDocument as AssemblyDocument;
                    if (asmDoc != null)
                        asmDoc.ActiveLightingStyle = asmDoc.LightingStyles["Default"];
                }
                catch (Exception fallbackEx)
                {
                    LogException(fallbackEx);
                }
            }
        }

    /// <summary>
    /// Builds a lighting style with one directional light per visible, enabled and unsuppressed
    /// light-source occurrence, found by its FX64_LightSource_NumberOfPoints attribute. Nothing is
    /// done when scene lighting is off or the document is a solar field or plant. The Default style
    /// is used instead when the OpenCL heatmap is on or no light source qualifies. Each light is
    /// coloured from its spectrum, placed at the occurrence origin, pointed along its light face's
    /// normal where one exists, and scaled in intensity against the largest point count.
    /// </summary>
    private static void AdjustSceneLightingCore()
    {
        if (!LambdaSpectApplication.GeneralSettings.SceneLighting)
            return;

        if (SolarField.SolarFieldBuilder.IsSolarField(InvApp.ActiveDocument as AssemblyDocument))
            return;

        if (SolarPv.PvBuilder.IsPlant(InvApp.ActiveDocument as AssemblyDocument))
            return;

        if (InvApp.ActiveDocument != null && InvApp.ActiveDocument is AssemblyDocument)
        {

				// If Heatmap is activated, turn off scene lighting
				if (LambdaSpectApplication.SimulationSettings.bOclHeatmap)
            { 
                (InvApp.ActiveDocument as AssemblyDocument).ActiveLightingStyle = (InvApp.ActiveDocument as AssemblyDocument).LightingStyles["Default"];
                return;
            }

            System.Drawing.Color lightColor;

            LightingStyle myLightingStyle = null;
            Inventor.LightingStyles myLightingStyles = (InvApp.ActiveDocument as AssemblyDocument).LightingStyles;

            Inventor.Light oLight;
            // Old LS_lighting styles are removed first. The returned name is LS_lighting unless a
            // leftover style of that exact name could not be deleted.
            string styleName = RemoveOldLightingStyles(myLightingStyles);
            myLightingStyle = myLightingStyles.Add(styleName);

						List<ComponentOccurrence> lightSources = (InvApp.ActiveDocument as Document).AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_NumberOfPoints")
                .OfType<ComponentOccurrence>()
                .Where(occ => occ.Visible && occ.Enabled && !occ.Suppressed)
                .ToList<ComponentOccurrence>();
            if (lightSources.Count == 0)
            {
                (InvApp.ActiveDocument as AssemblyDocument).ActiveLightingStyle = (InvApp.ActiveDocument as AssemblyDocument).LightingStyles["Default"];
                return;
            }

            // The largest point count normalises intensity: sources with 10000 and 5000 points get
            // 1.0 and 0.5.
            double dMaxNumberOfRays = System.Convert.ToDouble(
                lightSources.Max(occ => System.Convert.ToDouble(occ.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_NumberOfPoints"].Value)));

            foreach (ComponentOccurrence occ in lightSources)
            {
                lightColor = System.Drawing.Color.White;
                // The light stays white unless its spectrum name resolves, MonoSpectrums first and
                // then Spectrums; unlike GetSpectrumByName, this creates no new monochromatic
                // spectrum.
                if (occ.AttributeSets["FX64_Optic_Attributes"].get_NameIsUsed("FX64_LightSource_SpectrumName"))
                {
                    FX64_Spectrum mySpectrum = null;
                    if (MonoSpectrums.Any(sp => sp.Name == occ.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_SpectrumName"].Value.ToString()))
                    {
                        mySpectrum = MonoSpectrums.First(sp => sp.Name == occ.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_SpectrumName"].Value.ToString());
                    }
                    else if (Spectrums.Any(sp => sp.Name == occ.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_SpectrumName"].Value.ToString()))
                    {
                        mySpectrum = Spectrums.First(sp => sp.Name == occ.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_SpectrumName"].Value.ToString());
                    }
                    if (mySpectrum != null)
                    {
                        lightColor = FX64_SpectralColor.GetColorFromSpectrum(mySpectrum);
                    }
                }

                oLight = myLightingStyle.Lights.Add(LightTypeEnum.kDirectionalLight);
                oLight.Color = InvApp.TransientObjects.CreateColor(lightColor.R, lightColor.G, lightColor.B);
                oLight.Position = InvApp.TransientGeometry.CreatePoint(
                    occ.Transformation.Translation.X,
                    occ.Transformation.Translation.Y,
                    occ.Transformation.Translation.Z);
                oLight.Intensity = Convert.ToDouble(occ.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_NumberOfPoints"].Value) / dMaxNumberOfRays;

                // Try to get a direction for the light source from a Face Proxy
                FaceProxy face = occ.SurfaceBodies.OfType<SurfaceBody>().SelectMany(sb => sb.Faces.OfType<FaceProxy>())
                    .FirstOrDefault<FaceProxy>(face =>
                        face.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes") &&
                        face.AttributeSets.get_Item("FX64_Optic_Attributes").get_NameIsUsed("FX64_LightSource_LightFace"));
                // GetParamAtPoint turns the face's sample point into surface parameters, written
                // into dNormal. GetNormal then evaluates the normal at those parameters into
                // dStartPoint, whose first three values become the light direction.
                if (face != null)
                {
                    double[] dStartPoint = new double[0];
                    double[] dPoint = new double[0];
                    double[] dNormal = new double[0];
                    double[] dParam = new double[0];
                    double[] dLookDirection = new double[0];
                    SolutionNatureEnum[] oSolNat = new SolutionNatureEnum[0];

                    face.PointOnFace.GetPointData(ref dPoint);
                    face.Evaluator.GetParamAtPoint(ref dPoint, ref dParam, ref dLookDirection, ref dNormal, ref oSolNat);
                    face.Evaluator.GetNormal(ref dNormal, ref dStartPoint);
                    oLight.Direction = InvApp.TransientGeometry.CreateVector(dStartPoint[0], dStartPoint[1], dStartPoint[2]);
                }
            }
            (InvApp.ActiveDocument as AssemblyDocument).ActiveLightingStyle = myLightingStyle;
        }
    }

    /// <summary>
    /// Every scene-lighting pass creates a new light style. Styles left over from earlier passes are
    /// removed first; the active style is switched to "Default" before deleting. Returns a unique name to
    /// create the style with - a style that could not be deleted keeps its old name and a numbered variant is used.
    /// </summary>
    private static string RemoveOldLightingStyles(LightingStyles lightingStyles)
    {
        // Prefix matching is ordinal, so a suffixed name from an earlier pass, 'LS_lighting_' plus
        // eight hex digits, is collected as well. The active style is set to Default before any
        // deletion, since the style in use may be one of the old ones.
        AssemblyDocument lightingDoc = InvApp.ActiveDocument as AssemblyDocument;
        List<LightingStyle> oldStyles = new List<LightingStyle>();
        foreach (LightingStyle lightingStyle in lightingStyles)
        {
            if (lightingStyle.Name.StartsWith(LightingStyleName, StringComparison.Ordinal))
                oldStyles.Add(lightingStyle);
        }

        if (oldStyles.Count == 0)
            return LightingStyleName;

        lightingDoc.ActiveLightingStyle = lightingStyles["Default"];

        bool nameStillTaken = false;
        foreach (LightingStyle oldStyle in oldStyles)
        {
            string styleName = oldStyle.Name;
            try
            {
                oldStyle.Delete();
            }
            catch (Exception ex)
            {
                Log("AdjustSceneLighting: could not delete lighting style '" + styleName + "' (HRESULT 0x" + ex.HResult.ToString("X8") + ")");
                LogException(ex);
                if (styleName == LightingStyleName)
                    nameStillTaken = true;
            }
        }

        // Only a failed delete of the exact base name forces the suffixed variant; a suffixed
        // style that cannot be deleted keeps its own name and does not block LS_lighting.
        return nameStillTaken ? LightingStyleName + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) : LightingStyleName;
    }

    /// <summary>
    /// Base name, and prefix, of every lighting style this code creates.
    /// </summary>
    private const string LightingStyleName = "LS_lighting";

        /// <summary>
        /// Divisor applied to face parameter ranges in ConvertDataObject: 1.02 for Inventor major
        /// versions below 21, otherwise 1, determined once and cached in inventorScaling.
        /// </summary>
        internal static double InventorScaling
        {
            get
            {
                if (inventorScaling == 0)
                {
                    if (InvApp.SoftwareVersion.Major < 21)
                        inventorScaling = 1.02;
                    else
                        inventorScaling = 1;
                }
                return inventorScaling;
            }
        }

        /// <summary>
        /// Turns detected rays into detector maps and images. The face's parameter range, divided
        /// by InventorScaling, gives width and height. The pixel grid comes either from the fixed
        /// detector size, keeping the face's aspect ratio, or from DetectorResolution. Each sub-ray
        /// that hits this detector is mapped to a pixel through its surface parameters and adds a
        /// hit count, relative power, luminous value and colour. newDataObject is null when the
        /// size is zero or the user declines a large image.
        /// </summary>
        internal static void ConvertDataObject(ref FX64_DetectorData oldDataObject, out DetectorData newDataObject)
        {
            double width = oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MaxPoint.X - oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.X;
            width = width / InventorScaling;
            double height = oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MaxPoint.Y - oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.Y;
            height = height / InventorScaling;

            Size ImageSize;
            double oldResolution;

            // Fixed size: a square face uses the configured width and height. Otherwise the longer
            // side gets its configured size and the shorter side is scaled, so settings of 500 x
            // 500 and a 20 x 10 face give 500 x 250. The resolution is face width per pixel, here
            // 20 / 500 = 0.04.
            if (LambdaSpectApplication.SimulationSettings.bDetectorFixedSize)
            {
                if (Math.Abs(width - height) < 0.0000001)
                {
                    ImageSize = new Size(LambdaSpectApplication.SimulationSettings.DetectorWidth, LambdaSpectApplication.SimulationSettings.DetectorHeight);
                }
                else
                {
                    if (width > height)
                    {
                        ImageSize = new Size(LambdaSpectApplication.SimulationSettings.DetectorWidth, (int)(LambdaSpectApplication.SimulationSettings.DetectorHeight * height / width));
                    }
                    else
                    {
                        ImageSize = new Size((int)(LambdaSpectApplication.SimulationSettings.DetectorWidth * width / height), LambdaSpectApplication.SimulationSettings.DetectorHeight);
                    }
                }
                oldResolution = width / ImageSize.Width;
            }

            else
            {
                // Resolution mode: pixels = side / DetectorResolution * 10, so a width of 2 with a
                // resolution of 0.1 gives 200 pixels, and the cell size used for binning is
                // DetectorResolution / 10 = 0.01. A resolution of 0 gives a 0 x 0 image.
                if (LambdaSpectApplication.SimulationSettings.DetectorResolution == 0)
                {
                    ImageSize = new Size(0, 0);
                    oldResolution = 0;
                }
                else
                {
                    ImageSize = new Size(Convert.ToInt32((width / LambdaSpectApplication.SimulationSettings.DetectorResolution) * 10), Convert.ToInt32((height / LambdaSpectApplication.SimulationSettings.DetectorResolution) * 10));
                    oldResolution = LambdaSpectApplication.SimulationSettings.DetectorResolution / 10.0;
                }

                // A zero-sized image aborts with a message, and a size above 1024 on either side
                // asks the user first; both checks apply only in resolution mode.
                if (ImageSize.Height == 0 || ImageSize.Width == 0)
                {
                    MessageBox.Show(Lang.Tr("Image size for Detector '") + oldDataObject.DetectorObject.DetectorName + "' has a height or width of 0 pixels. Adjust the pixel size in the settings!", "FX64 Detector", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    newDataObject = null;
                    return;
                }
                else if (ImageSize.Height > 1024 || ImageSize.Width > 1024)
                {
                    DialogResult result = MessageBox.Show(Lang.Tr("Image size for Detector '") + oldDataObject.DetectorObject.DetectorName + "' will result in an image of  " + ImageSize.Width + " x " + ImageSize.Height + " pixels. Images larger than 1024x1024 are scaled down to fit in the FX64 Detector dialog. Depending on the  image size and scaling factor, the processing can take a long time and the image may look incorrect. Continue anyway?",
                        "FX64 Detector", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (result == DialogResult.No)
                    {
                        newDataObject = null;
                        return;
                    }
                }
            }

            double[,] luminousPowerMap = new double[ImageSize.Width, ImageSize.Height];
            double[,] luminousValueMap = new double[ImageSize.Width, ImageSize.Height];
            double[,] relativePowerMap = new double[ImageSize.Width, ImageSize.Height];
            double[,,] chromaValueMap = new double[ImageSize.Width, ImageSize.Height, 3];

            // Get all Subrays with equal detectorID
            string myDetectorID = oldDataObject.DetectorObject.DetectorID;
            // Sub-rays are gathered from all detected rays, kept only when their DetectorFaceGUID
            // equals this detector's ID, and de-duplicated.
            List<FX64_SubRay> mySubRays = oldDataObject.DetectedRays.SelectMany(ray => ray.SubRays).Where(sr => sr.DetectorFaceGUID.Equals(myDetectorID)).Distinct().ToList();
            double[] myResults = new double[0], myParam = new double[0];
            SolutionNatureEnum[] myNat = new SolutionNatureEnum[0];

            // The EndVertex values are flattened into x, y, z triples so that one GetParamAtPoint
            // call maps every end point; the u, v results land pairwise in myUV.
            double[] myPointData = mySubRays.SelectMany(sr => sr.EndVertex).ToArray();
            double[] myUV = new double[mySubRays.Count * 2];
            oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.GetParamAtPoint(ref myPointData, ref myResults, ref myParam, ref myUV, ref myNat);

            // Origin of the parameter range, scaled like width and height and rounded to 8
            // decimals; pixel indices are measured from it.
            double u0 = Math.Round(oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.X / InventorScaling, 8);
            double v0 = Math.Round(oldDataObject.DetectorObject.DetectorFace.InventorFaceProxy.Evaluator.ParamRangeRect.MinPoint.Y / InventorScaling, 8);

            FX64_Spectrum mySpectrum;

            int myRow = 0;
            int myCol = 0;
            int i = 0;

            try
            {
                for (i = 0; i < mySubRays.Count; i++)
                {
                    mySubRays[i].DetectorPointCoords[0] = myUV[i*2];
                    mySubRays[i].DetectorPointCoords[1] = myUV[i*2 + 1];
                    // Pixel index = round((u - u0) / resolution), so u - u0 = 0.125 with
                    // resolution 0.04 gives round(3.125) = 3. Only an overshoot of exactly one,
                    // index Width or -1, is pulled back onto the edge pixel.
                    myRow= (int)Math.Round((myUV[i * 2] - u0) / oldResolution, 0);
                        myCol = (int)Math.Round((myUV[i * 2 + 1] - v0) / oldResolution, 0);
                    if (myRow == ImageSize.Width)
                        myRow = ImageSize.Width - 1;
                    if (myRow == -1)
                        myRow = 0;
                    if (myCol == ImageSize.Height)
                        myCol = ImageSize.Height - 1;
                    if (myCol == -1)
                        myCol = 0;

                        // relativePowerMap counts hits per pixel; the other maps add the sub-ray
                        // spectrum's relative power, its power times luminous efficacy, and its
                        // RGB colour.
                        relativePowerMap[myRow, myCol]++;

                    mySpectrum = mySubRays[i].ParentRay.Parent.GetSubRaySpectrumByID(mySubRays[i].SubRaySpectrumID);


                        luminousPowerMap[myRow, myCol] += mySpectrum.RelativePower;

                        luminousValueMap[myRow, myCol] += (mySpectrum.RelativePower * mySpectrum.LuminousEfficacy);
           

                        chromaValueMap[myRow, myCol, 0] += mySpectrum.SpectrumColor.R;
                        chromaValueMap[myRow, myCol, 1] += mySpectrum.SpectrumColor.G;
                        chromaValueMap[myRow, myCol, 2] += mySpectrum.SpectrumColor.B;
                }
            }
            catch (Exception ex)
            {
                // An exception ends the accumulation, but the pixels already added are kept and
                // the images are still built from them.
                Log(ex.ToString());
            }

            // Zero elements means a zero-sized image; resolution mode has already returned in that
            // case.
            if (luminousPowerMap.Length == 0)
            {
                newDataObject = null;
                return;
            }

            // Generate masterbitmaps
            double ImagePowerFactor = 255 / luminousPowerMap.OfType<double>().Max();
            double ImageValueFactor = 255 / luminousValueMap.OfType<double>().Max();
            double ImageChromaFactor = 255.0 / chromaValueMap.OfType<double>().Max();

            byte b;
            Bitmap LuminousImage = new Bitmap(ImageSize.Width, ImageSize.Height);
            Bitmap LuminousPowerImage = new Bitmap(ImageSize.Width, ImageSize.Height);
            Bitmap RelativeImage = new Bitmap(ImageSize.Width, ImageSize.Height);
            for (int r = 0; r < ImageSize.Width; r++)
            {
                for (int c = 0; c < ImageSize.Height; c++)
                {
                    // RelativeImage is drawn from luminousPowerMap, and LuminousPowerImage from
                    // luminousValueMap.
                    b = (byte)(luminousPowerMap[r, c] * ImagePowerFactor);
                    RelativeImage.SetPixel(r, c, System.Drawing.Color.FromArgb(b, b, b));

                    b = (byte)(luminousValueMap[r, c] * ImageValueFactor);
                    LuminousPowerImage.SetPixel(r, c, System.Drawing.Color.FromArgb(b, b, b));

                    LuminousImage.SetPixel(r, c, System.Drawing.Color.FromArgb((byte)(chromaValueMap[r, c, 0] * ImageChromaFactor), (byte)(chromaValueMap[r, c, 1] * ImageChromaFactor), (byte)(chromaValueMap[r, c, 2] * ImageChromaFactor)));
                }
            }

            // Images smaller than 512 on both sides are enlarged: the longer side aims at 512 and
            // the other keeps the ratio. 100 x 50 gives a target of 512 x 256, which Stretch
            // reaches with factor 5 as 500 x 250. DetectorData still receives the original pixel
            // size.
            if (ImageSize.Width < 512 && ImageSize.Height < 512)
            {
                int xSize;
                int ySize;
                if (ImageSize.Width > ImageSize.Height)
                {
                    xSize = 512;
                    ySize = 512 * ImageSize.Height / ImageSize.Width;
                }
                else
                {
                    xSize = 512 * ImageSize.Width / ImageSize.Height;
                    ySize = 512;
                }
                LuminousImage = Stretch(LuminousImage, xSize, ySize);
                LuminousPowerImage = Stretch(LuminousPowerImage, xSize, ySize);
                RelativeImage = Stretch(RelativeImage, xSize, ySize);
            }

            newDataObject = new DetectorData(ImageSize.Width, ImageSize.Height, width, height, luminousPowerMap, relativePowerMap, luminousValueMap, LuminousImage, LuminousPowerImage, RelativeImage, -1, -1, -1);

            // The chroma image normalises each pixel on its own so that its strongest channel
            // becomes 255: sums of (2, 1, 0) become (255, 127, 0), and black pixels stay black.
            // This image is not stretched.
            Bitmap myChromaImage = new Bitmap(ImageSize.Width, ImageSize.Height);
            for (int r = 0; r < ImageSize.Width; r++)
            {
                for (int c = 0; c < ImageSize.Height; c++)
                {
                    double maxC = Math.Max(chromaValueMap[r, c, 0], Math.Max(chromaValueMap[r, c, 1], chromaValueMap[r, c, 2]));
                    double factor = (maxC > 0) ? (255.0 / maxC) : 0;
                    myChromaImage.SetPixel(r, c, System.Drawing.Color.FromArgb((byte)(chromaValueMap[r, c, 0] * factor), (byte)(chromaValueMap[r, c, 1] * factor), (byte)(chromaValueMap[r, c, 2] * factor)));
                }
            }
            newDataObject.ChromaImage = myChromaImage;
        }



        /// <summary>
        /// This helper function streches up bitmaps with low pixel count until they have at least 512x512 pixels
        /// </summary>
        private static Bitmap Stretch(Bitmap original, int xSize, int ySize)
        {
            // Enlarges by the largest whole-number factor that fits both targets, copying each
            // pixel into a factor x factor block. For 300 x 10 with targets of 512 x 17 both
            // factors are 1, so the original is returned unchanged.
            int xSizeNew = xSize / original.Width;
            int ySizeNew = ySize / original.Height;
            int sizeMultiplicator = 0;
            if (xSizeNew > ySizeNew)
                sizeMultiplicator = ySizeNew;
            else
                sizeMultiplicator = xSizeNew;

            if (sizeMultiplicator == 1)
                return original;

            Bitmap bmNew = new Bitmap(sizeMultiplicator * original.Width, sizeMultiplicator * original.Height);
            for (int rInd = 0; rInd < original.Width; rInd++)
            {
                for (int cInd = 0; cInd < original.Height; cInd++)
                {
                    Color Old = original.GetPixel(rInd, cInd);

                    for (int rInd2 = 0; rInd2 < sizeMultiplicator; rInd2++)
                    {
                        for (int cInd2 = 0; cInd2 < sizeMultiplicator; cInd2++)
                        {
                            bmNew.SetPixel(rInd * sizeMultiplicator + rInd2, cInd * sizeMultiplicator + cInd2, Old);
                        }
                    }
                }
            }
            return bmNew;
        }

        internal static void ApplyRayDensityToLightSources(double RaysPerSqMM)
        {
        }

        /// <summary>
        /// When Inventor's assembly drive command is active, tells the user in German or English
        /// and returns true so that the caller does not start a simulation; otherwise returns
        /// false.
        /// </summary>
        internal static bool CheckInventorDriveCommand()
        {
            if (InvApp.CommandManager.ActiveCommand == "AssemblyDriveConstraintCtxCmd")                                                                                                   
            {
                string sInfo = "Please close the Inventor Assembly command 'Drive' before you start a LambdaSpect simulation!";       
                if (Language == "Deutsch")                                                                         
                {                                                                                                                  
                    sInfo = "Bitte beenden Sie zuerst den Inventor Baugruppenbefehl 'Bewegen' bevor Sie eine LambdaSpect Simulation ausführen!";
                }                                                                                                                  
                MessageBox.Show(InvMainFrame, sInfo, "LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Information);                                                         
                return true;                                                                                                       
            }
            return false;
        }

        /// <summary>
        /// Colors a greyscale bitmap, using the first pixel column of the overlay bitmap as a 256-entry lookup table.
        /// </summary>
        /// <param name="greyscale"></param>
        /// <param name="overlay"></param>
        /// <returns></returns>
        internal static System.Drawing.Bitmap OverlayImage(Bitmap greyscale, Bitmap overlay)
        {
            // Colours a greyscale image through a 256-entry lookup table taken from column 0 of
            // the overlay. A horizontal strip, height below 256 and width 256 or more, is turned
            // upright first, and the overlay passed in is rotated in place. An overlay still
            // shorter than 256 pixels leaves the greyscale as the result, possibly converted to
            // 32bpp ARGB. Grey level i takes the overlay pixel at row 255 - i, so 0 maps to row
            // 255 and 255 to row 0.
            int bpp = 4;
            if (greyscale.PixelFormat != PixelFormat.Format32bppArgb)
                greyscale = greyscale.ConvertPixelSize(PixelFormat.Format32bppArgb);

            if (overlay.Height < 256 && overlay.Width >= 256)
                overlay.RotateFlip(RotateFlipType.Rotate270FlipX);

            if (overlay.Height < 256)
                return greyscale;

            if (overlay.PixelFormat != greyscale.PixelFormat)
            {
                overlay = overlay.ConvertPixelSize(greyscale.PixelFormat);
            }

            int[] lut = new int[256];
            for (int i = 0; i < 256; i++)
                lut[i] = overlay.GetPixel(0, 255 - i).ToArgb();

            Bitmap output = new Bitmap(greyscale.Width, greyscale.Height, greyscale.PixelFormat);
            BitmapData src = greyscale.LockBits(new Rectangle(0, 0, greyscale.Width, greyscale.Height), ImageLockMode.ReadOnly, greyscale.PixelFormat);
            BitmapData dst = output.LockBits(new Rectangle(0, 0, output.Width, output.Height), ImageLockMode.WriteOnly, output.PixelFormat);
            byte[] bbuffSrc = new byte[src.Stride];
            int[] iBuffDst = new int[greyscale.Width];
            for (int y = 0; y < greyscale.Height; y++)
            {
                System.Runtime.InteropServices.Marshal.Copy(new System.IntPtr(src.Scan0.ToInt64() + y * src.Stride), bbuffSrc, 0, src.Stride);
                for (int x = 0; x < greyscale.Width; x++)
                {
                        // Only the first byte of each 4-byte pixel is read; in the GDI+ 32bpp ARGB
                        // memory layout that is the blue channel, which equals the grey level for
                        // neutral pixels.
                        iBuffDst[x] = lut[bbuffSrc[x * bpp]];
                    
                }
                System.IntPtr p = new System.IntPtr(dst.Scan0.ToInt64() + y * dst.Stride);
                System.Runtime.InteropServices.Marshal.Copy(iBuffDst, 0, p, iBuffDst.Length);
            }
            greyscale.UnlockBits(src);
            output.UnlockBits(dst);
            return output;
        }
    }
}
