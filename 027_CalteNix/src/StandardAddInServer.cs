/*
 * Connects a set of translation tools to the Inventor application as a standard add-in.
 * StandardAddInServer creates ribbon button definitions, builds German or English labels from a
 * language flag read once at construction, and handles button commands. Those handlers open
 * modeless dialogs owned by Inventor's main window, launch helper programs and the help file, or
 * start a support email. The main and database dialogs re-check the trial license before opening,
 * and the dialogs share one lazily created Trans object. invApp must hold the running application
 * before InvMainFrame, AddCustomButtonDefinition or the theme handler run. The static Register and
 * Unregister methods write and remove the COM registry entries, and WindowWrapper turns Inventor's
 * raw window handle into an owner for WinForms dialogs.
 */
#region Using Directives

#endregion Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Inventor;
using Path = System.IO.Path;
using CalteNix.Dialogs;
using VB6 = Microsoft.VisualBasic.Compatibility.VB6.Support;
using System.Drawing;
using QuavoLix;

namespace CalteNix
{
    [Guid("15e8452e-7e89-4b43-942c-9cd34d58d9c5")]
    public partial class StandardAddInServer : Inventor.ApplicationAddInServer, TalvaVio.IMain
    {
        #region Declarations

        /// <summary>
        /// The running Inventor application. Of the shown members, only GetButtonDefinition checks
        /// it for null; InvMainFrame, AddCustomButtonDefinition and the theme handler dereference
        /// it directly.
        /// </summary>
        private Inventor.Application invApp;
        /// <summary>
        /// Passed as the client id to every AddButtonDefinition call and exposed through AddInGUID,
        /// so buttons are created under whatever value this holds at that moment.
        /// </summary>
        private string _addInGUID = "";
        /// <summary>
        /// The assembly that contains this class; GetButtonDefinition passes it to
        /// Image.GetResourceIcon to look up embedded image resources by name.
        /// </summary>
        private Assembly _assembly = Assembly.GetAssembly(typeof(StandardAddInServer));
        /// <summary>
        /// Static, so the wrapper is created once and then shared by every instance of the server
        /// for the life of the process.
        /// </summary>
        static private IWin32Window _invMainFrame = null;

        private List<RibbonTab> ribbonTabs = null;
        private List<RibbonPanel> ribbonPanels = null;

        private ButtonDefinition cmdDataBase = null;
        private ButtonDefinition cmdMain = null;
        private ButtonDefinition cmdInsertTextbox = null;
        private ButtonDefinition cmdSettings = null;
        private ButtonDefinition cmdLogViewer = null;
        private ButtonDefinition cmdSupport = null;
        private ButtonDefinition cmdGeneralHelp = null;
        private ButtonDefinition cmdOnlineShop = null;
        private ButtonDefinition cmdFeedback = null;
        private ButtonDefinition cmdInfo = null;

        /// <summary>
        /// Created on first use by TranslationObject; the main, database and insert-textbox dialogs
        /// all receive this same instance.
        /// </summary>
        private Trans translationObject = null;
        /// <summary>
        /// Starts as true and is compared with the active theme on each option change, so
        /// SetButtonTheme runs only when the theme actually switches between light and anything
        /// else.
        /// </summary>
        private bool bLightTheme = true;
        static ApplicationEvents InvAppEvents = null;

        /// <summary>
        /// Evaluated once when the server is constructed, so a later change to
        /// TORDARIX_Utility.Language does not alter the labels until a new instance is created.
        /// </summary>
        private bool bGerman = (TORDARIX_Utility.Language == "Deutsch");

        /// <summary>
        /// Each dialog is cached so a repeated click reuses the open window; the IsDisposed checks
        /// in the handlers create a new one after the user has closed it.
        /// </summary>
        private frmTranlsationSettings translationSettings = null;
        private frmMain mainDlg = null;
        private frmTranslations frmDataBase = null;
        private frmInsertTextbox insertTextDlg = null;

        private GalraNo.frmSoftwareInformation InfoDlg = null;
        public string AddInGUID
        {
            get
            {
                return _addInGUID;
            }
        }
        public System.Reflection.Assembly Assembly
        {
            get
            {
                return _assembly;
            }
        }

        /// <summary>
        /// The getter creates the Trans object on first access. A value assigned through the setter
        /// reaches only dialogs constructed afterwards, while open dialogs keep the instance they
        /// were given.
        /// </summary>
        public Trans TranslationObject
        {
            get
            {
                if (translationObject == null)
                {
                    translationObject = new Trans();
                }
                return translationObject;
            }
            set
            {
                translationObject = value;
            }
        }
        #endregion

        #region Constructor

        public StandardAddInServer()
        { }
        #endregion

        #region ApplicationAddInServer Members

        #region Event

        /// <summary>
        /// Reacts only in the kAfter phase and only when SoftwareVersion.Major is above 24.
        /// ThemeManager is reached through dynamic, so that member is bound at run time.
        /// </summary>
        private void InvAppEvents_OnApplicationOptionChange(Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {
            if (BeforeOrAfter == Inventor.EventTimingEnum.kAfter)
            {
                if (invApp.SoftwareVersion.Major > 24)
                {
                    // Any theme name other than "LightTheme" counts as dark. For example, with
                    // bLightTheme true and the active theme "DarkTheme", the comparison differs,
                    // so bLightTheme becomes false and the buttons are redrawn.
                    if (bLightTheme != (((dynamic)invApp).ThemeManager.ActiveTheme.Name == "LightTheme"))
                    {
                        bLightTheme = (((dynamic)invApp).ThemeManager.ActiveTheme.Name == "LightTheme");
                        SetButtonTheme();
                    }
                }
            }
            // Set on every path, including the kBefore phase and versions that skip the theme
            // check.
            HandlingCode = HandlingCodeEnum.kEventHandled;
        }

        /// <summary>
        /// These label properties return German text when bGerman is true and English text
        /// otherwise.
        /// </summary>
        internal string Main
        {
            get
            {
                return (bGerman) ? "Übersetzung Status" : "Translation Status";
            }
        }

        internal string Database
        {
            get
            {
                return (bGerman) ? "Übersetzungsdatenbank" : "Translation Database";
            }
        }

        internal string InsertTextbox
        {
            get
            {
                return (bGerman) ? "TextBox Einfügen" : "Insert Textbox";
            }
        }

        internal string Settings
        {
            get
            {
                return (bGerman) ? "Einstellungen" : "Settings";
            }
        }

        internal string LogViewer
        {
            get
            {
                return (bGerman) ? "Übersetzungsprotokoll" : "Translation Log";
            }
        }

        internal string Support
        {
            get
            {
                return (bGerman) ? "Support" : "Support";
            }
        }

        internal string GeneralHelp
        {
            get
            {
                return (bGerman) ? "Hilfe" : "Help";
            }
        }

        internal string OnlineShop
        {
            get
            {
                return (bGerman) ? "Erwerben" : "Purchase";
            }
        }

        internal string Info
        {
            get
            {
                return (bGerman) ? "Lizenz" : "License";
            }
        }

        /// <summary>
        /// Uses the same bitmap for both the large and the small icon.
        /// </summary>
        private ButtonDefinition AddCustomButtonDefinition(string displayName, string ToolTip, Bitmap Image)
        {
            return AddCustomButtonDefinition(displayName, ToolTip, Image, Image);
        }

        /// <summary>
        /// Registers the button under this add-in's client id. The display name appears on the
        /// button, and the tooltip text is used as both description and tooltip. Both bitmaps are
        /// converted to IPictureDisp through the VB6 support library before they are handed to
        /// Inventor.
        /// </summary>
        private ButtonDefinition AddCustomButtonDefinition(string displayName, string ToolTip, Bitmap LargeImage, Bitmap SmallImage)
        {
            // The internal name is built from the tooltip, with spaces turned into underscores and
            // Ü into Ue. For example, "Übersetzung Status" gives
            // "TORDARIX_TMM:Uebersetzung_Status". Each label must yield a distinct internal name,
            // and the German and English labels yield different ones.
            return invApp.CommandManager.ControlDefinitions.AddButtonDefinition(displayName, "TORDARIX_TMM:" + ToolTip.Replace(" ", "_").Replace("Ü", "Ue"),
                CommandTypesEnum.kNonShapeEditCmdType, _addInGUID,
                ToolTip, ToolTip, VB6.ImageToIPictureDisp(SmallImage), VB6.ImageToIPictureDisp(LargeImage),
                ButtonDisplayEnum.kDisplayTextInLearningMode);
        }

        /// <summary>
        /// Starts GalneTra.exe from the add-in's own folder. No exception is caught here, so a
        /// failing Process.Start escapes to the caller.
        /// </summary>
        private void cmdLogViewer_OnExecute(Inventor.NameValueMap Context)
        {
            Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GalneTra.exe"));
        }

        private void cmdSettings_OnExecute(Inventor.NameValueMap Context)
        {
            if (translationSettings == null || translationSettings.IsDisposed)
            {
                translationSettings = new frmTranlsationSettings();
            }
            translationSettings.Show(InvMainFrame);
        }

        /// <summary>
        /// Returns null when invApp is not set. Otherwise it derives resource image names and a
        /// lower-case internal command name from the text arguments.
        /// </summary>
        public ButtonDefinition GetButtonDefinition(string Text, string Description, string ToolTipText, string Namespace,
                            bool SmallPicExists, bool LargePicExists, bool IsEnabled)
        {
            if (invApp != null)
            {
                string SmallPath;
                string LargePath;

                // For Namespace "Tools" and Description "Open File", this gives
                // "Images.Tools.OpenFile_16x16.png". With an empty Namespace,
                // "Images..OpenFile_16x16.png" is collapsed to "Images.OpenFile_16x16.png" by the
                // following Replace.
                SmallPath = "Images." + Namespace.Trim().Replace(" ", "") + "." + Description.Trim().Replace("/", "").Replace("\r", "").Replace(" ", "") + "_16x16.png";
                SmallPath = SmallPath.Replace("..", ".");
                LargePath = "Images." + Namespace.Trim().Replace(" ", "") + "." + Description.Trim().Replace("/", "").Replace("\r", "").Replace(" ", "") + "_32x32.png";
                LargePath = LargePath.Replace("..", ".");

                // When only one size exists, both paths point to it. When neither exists, both are
                // null.
                if (SmallPicExists && !LargePicExists)
                    LargePath = SmallPath;
                else if (LargePicExists && !SmallPicExists)
                    SmallPath = LargePath;
                else if (!LargePicExists && !SmallPicExists)
                {
                    LargePath = null;
                    SmallPath = null;
                }

                // The internal name for class namespace CalteNix, Namespace "My Tools" and Text
                // "Open File" is "caltenix:commandmytools:openfile".
                ButtonDefinition oResult = invApp.CommandManager.ControlDefinitions.AddButtonDefinition(
                Text,
                this.GetType().Namespace.ToLower() + ":command" + Namespace.Trim().Replace(" ", "").ToLower() + ":" + Text.Trim().Replace("\r", "").Replace(" ", "").ToLower(),
                CommandTypesEnum.kNonShapeEditCmdType,
                this.AddInGUID, Description, ToolTipText, Image.GetResourceIcon(this.Assembly, this.GetType(), SmallPath),
                Image.GetResourceIcon(this.Assembly, this.GetType(), LargePath), ButtonDisplayEnum.kDisplayTextInLearningMode);

                oResult.Enabled = IsEnabled;

                return oResult;
            }
            else
                return null;

        }

        private void ApplicationEvents_OnReady(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {

            HandlingCode = HandlingCodeEnum.kEventHandled;
        }

        public void ExecuteCommand(int commandID)
        {
        }

        public object Automation
        {
            get { return null; }
        }

        /// <summary>
        /// Provides an IWin32Window, to use in the add-in, 
        /// corresponding to Inventors main frame window
        /// </summary>
        public IWin32Window InvMainFrame
        {
            // Wraps MainFrameHWND on first access; later calls return the cached static wrapper.
            get
            {
                if (_invMainFrame == null)
                {
                    _invMainFrame = new WindowWrapper(new IntPtr(invApp.MainFrameHWND));
                }
                return _invMainFrame;
            }
        }

        #endregion

        #region Ribbon UI

        /// <summary>
        /// In trial mode the license file is reloaded and validated on each click. Any exception,
        /// such as a missing or unreadable file, keeps the trial flag set. Once validation
        /// succeeds, the flag is cleared and later clicks skip the check.
        /// </summary>
        public void cmdTranslator_OnExecute(Inventor.NameValueMap Context)
        {
            if (TORDARIX_Utility.bIsTrial)
            {
                GalraNo.GalraNo myLic = null;

                try
                {
                    myLic = GalraNo.GalraNo.LoadFromFile(TORDARIX_Utility.LicencePath);
                    TORDARIX_Utility.bIsTrial = !myLic.ValidateFullLicence(3, 7, out _);
                }
                catch
                {
                    TORDARIX_Utility.bIsTrial = true;
                }
            }

            // Creates and shows the dialog only when none is open. Otherwise the existing window
            // is reused.
            if (mainDlg == null || mainDlg.IsDisposed)
            {
                mainDlg = new frmMain(invApp, TranslationObject);
                mainDlg.Show(InvMainFrame);
            }
            else
            {
                // A minimized dialog is restored before Activate so it becomes visible again.
                if (mainDlg.WindowState == FormWindowState.Minimized)
                {
                    mainDlg.WindowState = FormWindowState.Normal;
                }
                mainDlg.Activate();
            }
        }

        public void cmdDataBase_OnExecute(Inventor.NameValueMap Context)
        {
            if (TORDARIX_Utility.bIsTrial)
            {
                GalraNo.GalraNo myLic = null;

                try
                {
                    myLic = GalraNo.GalraNo.LoadFromFile(TORDARIX_Utility.LicencePath);
                    TORDARIX_Utility.bIsTrial = !myLic.ValidateFullLicence(3, 7, out _);
                }
                catch
                {
                    TORDARIX_Utility.bIsTrial = true;
                }
            }

            // Uses the same license re-check as the main dialog above, then the same open-or-reuse
            // pattern.
            if (frmDataBase == null || frmDataBase.IsDisposed)
            {
                frmDataBase = new frmTranslations(TranslationObject, "");
                // Gives the dialog a reference back to this server.
                frmDataBase.myParent = this;
                frmDataBase.Show(InvMainFrame);
            }
            else
            {
                if (frmDataBase.WindowState == FormWindowState.Minimized)
                {
                    frmDataBase.WindowState = FormWindowState.Normal;
                }
                frmDataBase.Activate();
            }
        }

        /// <summary>
        /// Runs no license check, unlike the main and database dialogs.
        /// </summary>
        public void cmdInsertTextbox_OnExecute(Inventor.NameValueMap Context)
        {
            if (insertTextDlg == null || insertTextDlg.IsDisposed)
            {
                insertTextDlg = new frmInsertTextbox(TranslationObject);
                insertTextDlg.Show(InvMainFrame);
            }
            else
            {
                if (insertTextDlg.WindowState == FormWindowState.Minimized)
                {
                    insertTextDlg.WindowState = FormWindowState.Normal;
                }
                insertTextDlg.Activate();
            }
        }
        /// <summary>
        /// Opens a web page chosen by the language setting. Any exception from Process.Start, such
        /// as no registered browser, is swallowed.
        /// </summary>
        public void cmdOnlineShop_OnExecute(Inventor.NameValueMap Context)
        {
            try
            {
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    Process.Start("https://www.vendor.example/price-list");
                }
                else
                {
                    Process.Start("https://www.vendor.example/price-list");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens an email popup to support with recent log files attached. If anything fails, it
        /// retries once without attachments.
        /// </summary>
        public void cmdSupport_OnExecute(Inventor.NameValueMap Context)
        {
            try
            {
                string Logpath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Log");
                TORDARIX_Email myMail = new TORDARIX_Email();

                myMail.AddRecipientTo("support@vendor.example");

                // Throws if the Log folder does not exist, which sends control to the catch block
                // and its attachment-free popup.
                string[] logFiles = Directory.GetFiles(Logpath, "*.txt", SearchOption.TopDirectoryOnly);
                if (logFiles.Length > 0)
                {
                    int counter = 0;

                    // Walks the array from its end and attaches at most ten files. With 14 files,
                    // indices 13 down to 4 are attached.
                    for (int i = (logFiles.Length - 1); i > -1; i--)
                    {
                        if (counter < 10)
                        {
                            myMail.AddAttachment(logFiles[i]);
                            counter++;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // The subject combines the fixed product label with the short date and time of the
                // moment the command runs.
                myMail.SendMailPopup("CalteNix Support " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(),
                                        string.Format(@"CalteNix Support", Environment.NewLine + Environment.NewLine) +
                                        Environment.NewLine);
            }
            catch
            {
                // Fallback popup with an empty body; any error here is swallowed as well.
                try
                {
                    TORDARIX_Email myMail = new TORDARIX_Email();

                    myMail.AddRecipientTo("support@vendor.example");
                    myMail.SendMailPopup("CalteNix Support " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(), "");
                }
                catch
                {
                }
            }

        }

        public void cmdInfo_OnExecute(Inventor.NameValueMap Context)
        {
            // Launches ElnoNo.exe from the add-in's folder, passing fixed arguments followed by
            // the assembly version. No exception is caught.
            string infopath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ElnoNo.exe");
            Process.Start(new ProcessStartInfo(infopath, "3 8 2022 " + Assembly.GetExecutingAssembly().GetName().Version.ToString()));
        }

        public void cmdGeneralHelp_OnExecute(Inventor.NameValueMap Context)
        {
            try
            {
                // First looks in the add-in folder with every "System" in its path replaced by
                // "Help", so "...\System" becomes "...\Help\CalteNix.chm". If that file is
                // missing, it tries a Help subfolder. If neither exists, nothing happens.
                string helpFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).Replace("System", "Help"),
                                                "CalteNix.chm");

                if (File.Exists(helpFile))
                {
                    Process.Start(helpFile);
                }
                else
                {
                    helpFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Help\CalteNix.chm");

                    if (File.Exists(helpFile))
                    {
                        Process.Start(helpFile);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called during COM registration. It writes the class key, a category subkey, the Settings
        /// values that make Inventor load the add-in at startup, and a description. Any exception
        /// is swallowed, which leaves the keys written up to that point.
        /// </summary>
        [ComRegisterFunction()]
        public static void Register(Type t)
        {
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot;
            Microsoft.Win32.RegistryKey addinKey = null;
            Microsoft.Win32.RegistryKey guidKey = null;

            try
            {
                addinKey = regKey.CreateSubKey(@"CLSID\" + AddInGuid(t));
                addinKey.SetValue(null, "CalteNix");

                guidKey = addinKey.CreateSubKey("Implemented Categories\\{39AD2B5C-7A29-11D6-8E0A-0010B541CAA8}");
                guidKey.Close();

                // Add the Standard extended ui
                guidKey = addinKey.CreateSubKey("Settings");

                // Tell inventor it's a standard add-in and should be loaded when inventor starts
                guidKey.SetValue("AddInType", "Standard");
                guidKey.SetValue("LoadOnStartUp", "1");
                guidKey.SetValue("SupportedSoftwareVersionEqualTo", "12..;13..;14..;15..");
                // SetValue with an int writes a DWORD, while the other Settings values are written
                // as strings.
                guidKey.SetValue("Version", 1);
                guidKey.Close();

                guidKey = addinKey.CreateSubKey("Description");
                guidKey.SetValue(null, "Translation Memory Manager");
            }
            catch
            {
            }
            finally
            {
                // The finally block closes whichever keys were opened, including ClassesRoot
                // itself.
                if (guidKey != null)
                    guidKey.Close();
                if (addinKey != null)
                    addinKey.Close();
                if (regKey != null)
                    regKey.Close();
            }
        }

        /// <summary>
        /// Clears the class key's default value and deletes the three subtrees in order, but leaves
        /// the CLSID key itself. A missing key or subtree throws, which is swallowed and skips the
        /// deletes that come after it.
        /// </summary>
        [ComUnregisterFunction()]
        public static void Unregister(Type t)
        {
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot;
            Microsoft.Win32.RegistryKey addinKey = null;

            try
            {
                regKey = Microsoft.Win32.Registry.ClassesRoot;
                addinKey = regKey.OpenSubKey(@"CLSID\" + AddInGuid(t), true);
                addinKey.SetValue(null, "");
                addinKey.DeleteSubKeyTree("Implemented Categories\\{39AD2B5C-7A29-11D6-8E0A-0010B541CAA8}");
                addinKey.DeleteSubKeyTree("Settings");
                addinKey.DeleteSubKeyTree("Description");
            }
            catch
            {
            }
            finally
            {
                if (addinKey != null)
                    addinKey.Close();
                if (regKey != null)
                    regKey.Close();
            }
        }

        /// <summary>
        /// Reads the class GuidAttribute and wraps its value in braces for the registry path. If
        /// the attribute is absent, objs[0] throws and the empty string is returned.
        /// </summary>
        private static string AddInGuid(Type t)
        {
            string guid = "";
            try
            {

                // Get the class GuidAttribute
                object[] objs = t.GetCustomAttributes(typeof(GuidAttribute), false);
                GuidAttribute gaa = (GuidAttribute)objs[0];

                // Restore the class guid
                guid = "{" + gaa.Value.ToString() + "}";
            }
            catch
            {
            }
            return guid;
        }
        #endregion

        #endregion

        /// <summary>
        /// Forwards the refresh to the main dialog through the IMain interface. It does nothing
        /// when the dialog was never opened or has been closed, and any exception, including a
        /// failed cast, is swallowed.
        /// </summary>
        public void UpdateUI()
        {
            try
            {
                if (mainDlg != null && !mainDlg.IsDisposed)
                {
                    ((TalvaVio.IMain)mainDlg).UpdateUI();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the shared static trial flag, which the command handlers can change when they
        /// re-check the license.
        /// </summary>
        public bool bIsTrial
        {
            get
            {
                return TORDARIX_Utility.bIsTrial;
            }
        }
    }
    /// <summary>
    /// Wraps a raw window handle as an IWin32Window so Form.Show can use Inventor's main frame as
    /// the dialog owner. It accepts either an IntPtr or an int handle.
    /// </summary>
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        public WindowWrapper(IntPtr WindowHandle)
        {
            _hwnd = WindowHandle;
        }
        public WindowWrapper(int WindowHandle)
        {
            _hwnd = new IntPtr(WindowHandle);
        }

        public IntPtr Handle
        {
            get
            {
                return _hwnd;
            }
        }
    }
}
