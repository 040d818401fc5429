/*
 * Implements the add-in's Inventor entry point and handles application and document events. It
 * also holds the ribbon button definitions and runs the handlers those commands start. Close and
 * terminate events pass the old document or null to LambdaSpectApplication, and they close its
 * dialogs once no document is active. Document changes mark the assembly dirty, refresh the
 * browser dialog after deletions, suppressions or visibility toggles, and can restart a simulation
 * through a 200 ms timer that waits until edits stop arriving. Most component commands first check
 * for an active assembly with IsAssemblyDocument, then open the content-center dialog with a type
 * key or add an item through FX64_Utility. The bGerman-based properties at the end return German
 * or English captions and tooltips.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using System.Runtime.InteropServices;

using System.Diagnostics;
using System.Reflection;
using System.Threading;

using static ralneDex.FX64_LightSimClass;
using ralneDex.Dialogs;
using Microsoft.CSharp.RuntimeBinder;
using RayTracerOpenCL;

namespace ralneDex
{
    [Guid("563eb3b4-a366-4087-8407-8cf15caada25")]
    public partial class AddInServer : Inventor.ApplicationAddInServer
    {
        /// <summary>
        /// Assembly that defines AddInServer, read once when the instance is constructed and
        /// returned unchanged by the Assembly property.
        /// </summary>
        private Assembly _assembly = Assembly.GetAssembly(typeof(AddInServer));
        /// <summary>
        /// Single standard-lens dialog kept across clicks; cmdAchromatic_OnExecute creates it when
        /// null or disposed and closes it otherwise, so the button toggles the window.
        /// </summary>
        private frmLenses dlgStandardLenses = null;

        /// <summary>
        /// Running Inventor application, set through the InventorApplication property; handlers
        /// read ActiveDocument from it and AddCustomButtonDefinition reaches the CommandManager
        /// through it, so it must be set before any of them run.
        /// </summary>
        private Inventor.Application _inventorApplication = null;
        /// <summary>
        /// Client id passed to AddButtonDefinition for every button this class registers; it starts
        /// empty and is read by other code through the static AddInGUID property.
        /// </summary>
        private static string _addInGUID = "";

        private Inventor.DocumentEvents DocumentEvents = null;

        /// <summary>
        /// Shared application event source; OnChangeEventSubscription adds and removes the static
        /// OnDocumentChange delegate on it, so it must be assigned through InvAppEvents before that
        /// method is called.
        /// </summary>
        private static Inventor.ApplicationEvents _invAppEvents = null;

        public Inventor.ApplicationEventsSink_OnActivateDocumentEventHandler OnActivateDocument = null;


        public Inventor.ApplicationEventsSink_OnTerminateDocumentEventHandler OnTerminateDocument = null;

        public Inventor.ApplicationEventsSink_OnReadyEventHandler OnApplicationReady = null;

        public Inventor.ApplicationEventsSink_OnCloseDocumentEventHandler OnCloseDocument = null;
        public Inventor.ApplicationEventsSink_OnSaveDocumentEventHandler OnSaveDocument = null;

        /// <summary>
        /// Static so that the static OnChangeEventSubscription can add and later remove this exact
        /// delegate instance; it has to be assigned before the first subscribe call.
        /// </summary>
        public static Inventor.ApplicationEventsSink_OnDocumentChangeEventHandler OnDocumentChange = null;


        /// <summary>
        /// Several handlers read this field while others read FX64_Utility.LambdaSpectApplication.
        /// ApplicationEvents_OnDocumentChange tests BrowserDialog on FX64_Utility's reference and
        /// then sets AssemblyDirty on this one. For that to work, both must refer to the same
        /// object.
        /// </summary>
        public FX64_LambdaSpectApplication LambdaSpectApplication = null;
        private List<Inventor.RibbonPanel> ribbonPanels = null;
        private List<Inventor.RibbonTab> ribbonTabs = null;

        /// <summary>
        /// Ribbon button definitions, all null until assigned; AddCustomButtonDefinition below
        /// builds such definitions with an internal name prefixed FX64_LambdaSpect:.
        /// </summary>
        private Inventor.ButtonDefinition cmdBrowser = null;
        private Inventor.ButtonDefinition cmdAnimation = null;
        private Inventor.ButtonDefinition cmdSerialSim = null;

        private Inventor.ButtonDefinition cmdRaysToWorkFeatures = null;
        private Inventor.ButtonDefinition cmdRayPart = null;


        private Inventor.ButtonDefinition cmdLensBiconvex = null;
        private Inventor.ButtonDefinition cmdLensConvex = null;
        private Inventor.ButtonDefinition cmdLensMeniscus = null;
        private Inventor.ButtonDefinition cmdLensConcave = null;
        private Inventor.ButtonDefinition cmdLensBiconcave = null;

        private Inventor.ButtonDefinition cmdLensAsphereSimpleConvex = null;
        private Inventor.ButtonDefinition cmdLensAsphereSimpleBiconvex = null;
        private Inventor.ButtonDefinition cmdLensAsphereComplex = null;

        private Inventor.ButtonDefinition cmdLensBiconvex_cyl = null;
        private Inventor.ButtonDefinition cmdLensConvex_cyl = null;
        private Inventor.ButtonDefinition cmdLensMeniscus_cyl = null;
        private Inventor.ButtonDefinition cmdLensConcave_cyl = null;
        private Inventor.ButtonDefinition cmdLensBiconcave_cyl = null;

        private Inventor.ButtonDefinition cmdPrism = null;
        private Inventor.ButtonDefinition cmdPentaPrism = null;
        private Inventor.ButtonDefinition cmdPlanarLens = null;
        private Inventor.ButtonDefinition cmdBlock = null;
        private Inventor.ButtonDefinition cmdAchromatic = null;
        private Inventor.ButtonDefinition cmdXCube = null;

        private Inventor.ButtonDefinition cmdParabola = null;
        private Inventor.ButtonDefinition cmdOffAxisParabola = null;
        private Inventor.ButtonDefinition cmdEllipse = null;
        private Inventor.ButtonDefinition cmdGeneralHelp = null;
        private Inventor.ButtonDefinition cmdSettings = null;
        private Inventor.ButtonDefinition cmdSupport = null;
        private Inventor.ButtonDefinition cmdInfo = null;
        private Inventor.ButtonDefinition cmdGpuInfo = null;
        private Inventor.ButtonDefinition cmdSendAssembly = null;

        private Inventor.ButtonDefinition cmdPointLightSource = null;
        private Inventor.ButtonDefinition cmdIESLightSource = null;
        private Inventor.ButtonDefinition cmdSunLightSource = null;
        private Inventor.ButtonDefinition cmdGrating = null;
        private Inventor.ButtonDefinition cmdImageLightSource = null;

        private Inventor.ButtonDefinition cmdLensArray_Rect = null;

        private Inventor.ButtonDefinition cmd_LS_Template_rect = null;
        private Inventor.ButtonDefinition cmd_LS_Template_round = null;

        private Inventor.ButtonDefinition cmdStart = null;

        private Inventor.ButtonDefinition cmdDetectorPlanar = null;
        private Inventor.ButtonDefinition cmdDetectorBox = null;

        private Inventor.ButtonDefinition cmdAnalyseLastRays = null;
        private Inventor.ButtonDefinition cmdAnalyseSelectedRays = null;

        /// <summary>
        /// This is the Prilarix lens command.
        /// </summary>
        private Inventor.ButtonDefinition cmdPrilarixLens = null;

        /// <summary>
        /// Persisted add-in settings; ApplicationEvents_OnReady clears the first-start help flag
        /// and calls Save, and cmdAchromatic_OnExecute reads the stored lens dialog location from
        /// it.
        /// </summary>
        internal AppSettings _applicationSettings = new AppSettings();

        /// <summary>
        /// Cached theme state, starting as light. InvAppEvents_OnApplicationOptionChange compares
        /// it with the active theme and calls SetButtonTheme only when the state flips between
        /// light and dark.
        /// </summary>
        private bool bLightTheme = true;
        /// <summary>
        /// Static, so all instances share one interface object; the OclInterface property creates
        /// it on its first read and returns the same object afterwards.
        /// </summary>
        private static InventorGeometry.InventorInterface oclInterface = null;
        private bool bNoBrowser = false;

        /// <summary>
        /// Context entries that mark a document change as graphics-only. If any entry of a change's
        /// Context equals one of these strings, ApplicationEvents_OnDocumentChange leaves
        /// AssemblyDirty unchanged and does not log the context entries. Matching is exact and
        /// case-sensitive.
        /// </summary>
        private string[] sAssemblyDirtyExceptions = new string[]
            {"GraphicsDataSetsCollectionRequest",
            "ClientGraphicsCollectionRequest",
            "ClientGraphicsRequest",
            "GraphicsNodeRequest",
            "GraphicsDataSetsRequest",
            "CoordinateSetRequest",
            "MeshGraphicsRequest",
            "ColorSetRequest",
            };

        /// <summary>
        /// Reused save-rays-as-part dialog; cmdRayPart_OnExecute recreates it only when it is null
        /// or disposed, so repeated clicks show the same window.
        /// </summary>
        frmSaveRaysAsPart save = null;

        public static string AddInGUID
        {
            get { return _addInGUID; }
        }

        public Assembly Assembly
        {
            get { return _assembly; }
        }

        public Inventor.Application InventorApplication
        {
            get { return _inventorApplication; }
            set { _inventorApplication = value; }
        }

        public static Inventor.ApplicationEvents InvAppEvents
        {
            get { return _invAppEvents; }
            set { _invAppEvents = value; }
        }

        #region "--  Constructor  --"

        public AddInServer()
        {

        }
        #endregion

        #region "--  Event Handlers  --"


        /// <summary>
        /// Re-themes the buttons after an application option changes. ThemeManager is reached
        /// through dynamic, so the property lookup happens at run time, and only when
        /// SoftwareVersion.Major is above 24; on older versions nothing is read. Before-timing
        /// calls skip the switch body and only report kEventHandled.
        /// </summary>
        private void InvAppEvents_OnApplicationOptionChange(Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {
            switch (BeforeOrAfter)
            {
                case Inventor.EventTimingEnum.kAfter:
                    if (InventorApplication.SoftwareVersion.Major > 24)
                    {
                        // Only a theme named exactly "LightTheme" counts as light; any other theme
                        // name is treated as dark.
                        string themeName = ((dynamic)InventorApplication).ThemeManager.ActiveTheme.Name;
                        // Comparing before assigning means an option change that keeps the same
                        // theme, e.g. light to light, does not rebuild the button icons.
                        if (bLightTheme != (themeName == "LightTheme"))
                        {
                            bLightTheme = themeName == "LightTheme";
                            SetButtonTheme();
                        }
                    }

                    break;
            }
            HandlingCode = Inventor.HandlingCodeEnum.kEventHandled;
        }

        /// <summary>
        /// Opens a new modeless asphere dialog, owned by the Inventor main frame, on every click;
        /// unlike most commands here it does not require an assembly document.
        /// </summary>
        private void cmdPrilarixLens_OnExecute(Inventor.NameValueMap Context)
        {
            ralneDex.Prilarix.frmCreateAsphere dlg = new ralneDex.Prilarix.frmCreateAsphere();
            dlg.Show(FX64_Utility.InvMainFrame);
        }

        /// <summary>
        /// Starts FX64_SendAssembly.exe from the add-in folder, but only when the active document
        /// is an assembly and the executable exists. In any other case it returns without showing a
        /// message.
        /// </summary>
        private void cmdSendAssembly_OnExecute(Inventor.NameValueMap Context)
        {
            if (null != FX64_Utility.InvApp.ActiveDocument)
            {
                if (FX64_Utility.InvApp.ActiveDocument is Inventor.AssemblyDocument)
                {

                    string tmpPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // Windows path APIs accept the forward slash, so the combined string still
                    // names the file inside the add-in folder.
                    tmpPath += "/FX64_SendAssembly.exe";
                    if (File.Exists(tmpPath))
                    {
                        // The process is started without arguments, so no document path is handed
                        // over from here.
                        Process.Start(new System.Diagnostics.ProcessStartInfo(tmpPath));
                    }
                }
            }
        }

        /// <summary>
        /// Shows OpenCL device properties. GpuPropertyDlg fills log by reference while building the
        /// form, so the log text is written before the modal dialog opens.
        /// </summary>
        private void cmdGpuInfo_OnExecute(Inventor.NameValueMap Context)
        {
            StringBuilder log = new StringBuilder();

            // The dialog blocks until closed because ShowDialog is used, owned by the Inventor
            // main frame.
            Form dlg = RayTracerOpenCL.GpuInfo.GpuPropertyDlg(ref log);
            FX64_Utility.Log(log.ToString());

            dlg.ShowDialog(FX64_Utility.InvMainFrame);
            dlg = null;

        }
        internal static InventorGeometry.InventorInterface OclInterface
        {
            get
            {
                if (oclInterface == null)
                {
                    oclInterface = new InventorGeometry.InventorInterface();
                }
                return oclInterface;
            }
        }

        // Event triggered when the Document is saved.

        private void ApplicationEvents_OnSaveDocument(Inventor._Document DocumentObject, Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {
            // Only the before timing acts. If the browser dialog exists and is not disposed,
            // SaveDocumentData is called while Inventor has not yet written the file. After-save
            // timing only reports handled.
            switch (BeforeOrAfter)
            {
                case Inventor.EventTimingEnum.kBefore:
                    FX64_Utility.Log("ApplicationEvents_OnSaveDocument; Inventor.EventTimingEnum.kBefore");

                    if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null && !FX64_Utility.LambdaSpectApplication.BrowserDialog.IsDisposed)
                    {
                        FX64_Utility.LambdaSpectApplication.BrowserDialog.SaveDocumentData();
                    }
                    break;
            }
            HandlingCode = Inventor.HandlingCodeEnum.kEventHandled;

        }

        /// <summary>
        /// Adds or removes the static OnDocumentChange handler on the shared InvAppEvents. Callers
        /// must pair the calls, because a second subscribe without an unsubscribe in between
        /// attaches the handler twice.
        /// </summary>
        internal static void OnChangeEventSubscription(bool bSubscribe)
        {
            if (bSubscribe)
            { InvAppEvents.OnDocumentChange += OnDocumentChange; }
            else
            { InvAppEvents.OnDocumentChange -= OnDocumentChange; }
        }

        #region "--  Interface Implementations  --"

        // Called when the Inventor application is ready for the add-in.
        public void ApplicationEvents_OnReady(Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {
            // Acts only on after timing. On the first start it opens the help file for the UI
            // language at the install topic. It then clears the flag and saves the settings, so
            // later starts skip the help.
            switch (BeforeOrAfter)
            {
                case Inventor.EventTimingEnum.kAfter:
                    if (_applicationSettings.Settings.DisplayHelpFileOnFirstStart == true)
                    {
                        FX64_Utility.Log("ApplicationEvents_OnReady; Inventor.EventTimingEnum.kAfter; DisplayHelpFileOnFirstStart");
                        try
                        {
                            string tmpPath = "";
                            // A German current culture selects the DE help file; every other
                            // language falls back to the EN file.
                            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "de")

                            {
                                // The help folder is found by replacing "System" with "Help" in
                                // SystemFolder, e.g. a folder ending in \System yields the sibling
                                // \Help folder.
                                tmpPath = Path.Combine(FX64_Utility.SystemFolder.Replace("System", "Help"), "LS_Help_DE.chm");
                            }
                            else
                            {
                                tmpPath = Path.Combine(FX64_Utility.SystemFolder.Replace("System", "Help"), "LS_Help_EN.chm");
                            }
                            if (File.Exists(tmpPath))
                            {
                                // A missing help file is not an error: the call is skipped and the
                                // flag below is still cleared.
                                Help.ShowHelp(null, tmpPath, HelpNavigator.Topic, "Install_Uninstall.htm");
                            }
                        }
                        catch { }
                        // Cleared outside the try, so even if showing help throws, the help is not
                        // offered again on the next start.
                        _applicationSettings.Settings.DisplayHelpFileOnFirstStart = false;
                        _applicationSettings.Save();
                    }
                    break;
            }
            HandlingCode = Inventor.HandlingCodeEnum.kEventHandled;
        }


        // Event triggered when a document is about to be or has finished closing.
        public void ApplicationEvents_OnCloseDocument(Inventor._Document DocumentObject, string FullDocumentName, Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {
            // Before timing passes the closing document itself to the changing event; after timing
            // passes null as the new active document, because the closed document is gone.
            if (BeforeOrAfter == Inventor.EventTimingEnum.kBefore)
            {
                FX64_Utility.Log("ApplicationEvents_OnCloseDocument; Inventor.EventTimingEnum.kBefore");
                //between this and ApplicationEvents_OnTerminateDocument no connection to the inventor ui is working, so we have to assign the old document to the event
                LambdaSpectApplication.RaiseInventorActiveDocumentChangingEvent(DocumentObject);
            }
            else
            {
                FX64_Utility.Log("ApplicationEvents_OnCloseDocument; Inventor.EventTimingEnum.kAfter");
                LambdaSpectApplication.RaiseInventorActiveDocumentChangedEvent(null);
            }
            HandlingCode = Inventor.HandlingCodeEnum.kEventHandled;

        }

        // Handle the TerminateDocument event
        public void ApplicationEvents_OnTerminateDocument(Inventor._Document DocumentObject, string FullDocumentName, Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {
            // Dialogs are closed only after timing and only when no other document remains active;
            // with another document still open they stay up.
            if (BeforeOrAfter == Inventor.EventTimingEnum.kAfter)
            {
                FX64_Utility.Log ("ApplicationEvents_OnTerminateDocument; Inventor.EventTimingEnum.kAfter");
                if (null == InventorApplication.ActiveDocument)
                {
                    if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null && !FX64_Utility.LambdaSpectApplication.BrowserDialog.IsDisposed)
                    {
                        FX64_Utility.LambdaSpectApplication.BrowserDialog.Close();
                    }
                    // Reset to null even when the dialog was already disposed, so later commands
                    // create a fresh form instead of reaching a dead one.
                    FX64_Utility.LambdaSpectApplication.BrowserDialog = null;
                    if (FX64_Utility.LambdaSpectApplication.AnimationDlg != null && !FX64_Utility.LambdaSpectApplication.AnimationDlg.IsDisposed)
                    {
                        FX64_Utility.LambdaSpectApplication.AnimationDlg.Close();
                    }
                    FX64_Utility.LambdaSpectApplication.AnimationDlg = null;
                    if (FX64_Utility.LambdaSpectApplication.SerialSimDlg != null && !FX64_Utility.LambdaSpectApplication.SerialSimDlg.IsDisposed)
                    {
                        FX64_Utility.LambdaSpectApplication.SerialSimDlg.Close();
                    }
                    FX64_Utility.LambdaSpectApplication.SerialSimDlg = null;
                    // The settings dialog reference is only dropped, not closed, unlike the three
                    // dialogs above.
                    FX64_Utility.LambdaSpectApplication.SimulationSettingsDlg = null;
                }
            }
            HandlingCode = Inventor.HandlingCodeEnum.kEventHandled;
        }


        /// <summary>
        /// Mirrors the Inventor selection into the browser tree as PreSelected highlights.
        /// HandlingCode is assigned first because the out parameter must be set on every path,
        /// including the early returns below.
        /// </summary>
        private void DocumentEvents_OnChangeSelectSet(Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {

            HandlingCode = Inventor.HandlingCodeEnum.kEventHandled;

            if (BeforeOrAfter == Inventor.EventTimingEnum.kAfter)
            {
                FX64_Utility.Log("DocumentEvents_OnChangeSelectSet; Inventor.EventTimingEnum.kAfter");
                // when selection set is changed, iterate to the tree items to determine whether iterated treeview item corresponds to selected object

                if (FX64_Utility.IgnoreSelectSetEvents == true)
                {
                    return;
                }
                // When the settings make the selected browser item drive selection, Inventor
                // selection changes are not copied into the tree.
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.SelectionBehavior == FX64_GeneralSettings.DialogSelectionEnum.SelectedBrowserItem)
                {
                    return;
                }

                // Exceptions are swallowed. For example, a null ActiveDocument makes the SelectSet
                // access throw, which leaves the tree cleared but not re-highlighted.
                try
                {
                    // deselect previously set Tag-equal items
                    if (LambdaSpectApplication.BrowserDialog != null)
                    {
                        // The first pass clears PreSelected on every folder item and its direct
                        // child items, so only the current selection is highlighted after the
                        // second pass. Only these two levels are visited.
                        foreach (ralneDex.Controls.Treeview.FX64_TreeViewFolder folder in LambdaSpectApplication.BrowserDialog.trvContentList.Folders.Values)
                        {
                            foreach (ralneDex.Controls.Treeview.FX64_TreeViewItem item in folder.Items)
                            {
                                item.PreSelected = false;
                                foreach (ralneDex.Controls.Treeview.FX64_TreeViewItem subItem in item.Controls.OfType<ralneDex.Controls.Treeview.FX64_TreeViewItem>())
                                {
                                    subItem.PreSelected = false;
                                }
                            }
                        }
                        LambdaSpectApplication.BrowserDialog.trvContentList.Invalidate(true);
                    }


                    //select previously selected items
                    if (((Inventor.Document)InventorApplication.ActiveDocument).SelectSet.Count == 1)
                    {
                        // Highlights are restored only when exactly one object is selected; with
                        // zero or several objects selected, the tree stays cleared.
                        if (LambdaSpectApplication.BrowserDialog != null)
                        {
                            foreach (ralneDex.Controls.Treeview.FX64_TreeViewFolder folder in LambdaSpectApplication.BrowserDialog.trvContentList.Folders.Values)
                            {
                                foreach (ralneDex.Controls.Treeview.FX64_TreeViewItem item in folder.Items)
                                {
                                    // A child item matches when its Tag is an
                                    // FX64_OpticalBrowserItem whose InventorObject equals the
                                    // selected object. A match also expands the parent item, so
                                    // the highlighted child is visible.
                                    foreach (ralneDex.Controls.Treeview.FX64_TreeViewItem subItem in item.Controls.OfType<ralneDex.Controls.Treeview.FX64_TreeViewItem>())
                                    {
                                        foreach (object occ in ((Inventor.Document)InventorApplication.ActiveDocument).SelectSet)
                                        {
                                            if (subItem.Tag != null && subItem.Tag is ralneDex.Dialogs.FX64_OpticalBrowserItem && (subItem.Tag as ralneDex.Dialogs.FX64_OpticalBrowserItem).InventorObject != null &&
                                                 (subItem.Tag as ralneDex.Dialogs.FX64_OpticalBrowserItem).InventorObject.Equals(occ))
                                            {
                                                subItem.PreSelected = true;
                                                item.Expanded = true;
                                            }
                                        }
                                    }

                                    // Folder-level items are matched by the same Tag test, but a
                                    // match there does not change expansion.
                                    foreach (object occ in ((Inventor.Document)InventorApplication.ActiveDocument).SelectSet)
                                    {
                                        if (item.Tag != null && item.Tag is ralneDex.Dialogs.FX64_OpticalBrowserItem && (item.Tag as ralneDex.Dialogs.FX64_OpticalBrowserItem).InventorObject != null &&
                                            (item.Tag as ralneDex.Dialogs.FX64_OpticalBrowserItem).InventorObject.Equals(occ))
                                        {
                                            item.PreSelected = true;
                                        }
                                    }
                                }
                            }

                            // as it seams to be impossible to trigger repaint/refresh of a Tree view(created upon direkt siplay of the Treeview)
                            // the whole browser-window is refreshed
                            LambdaSpectApplication.BrowserDialog.trvContentList.Invalidate(true);
                        }
                    }
                }
                catch (Exception)
                {
                }

            }

        }

        /// <summary>
        /// Static switch read in ApplicationEvents_OnDocumentChange; while it is false, Toggle
        /// Visibility changes do not update content-center check states, lighting or detectors.
        /// </summary>
        private static bool checkOccurrenceVisibility = true;
        internal static bool CheckOccurrenceVisibility
        {
            get { return checkOccurrenceVisibility; }
            set { checkOccurrenceVisibility = value; }
        }

        /// <summary>
        /// Handles after-timing document changes while a live browser dialog exists. Context is
        /// scanned three times. The first scan looks for graphics-only entries that keep
        /// AssemblyDirty unset, the second for delete or suppress commands that refresh browser,
        /// lighting and detectors, and the third for visibility toggles. The finally block makes
        /// sure HandlingCode is assigned on every path, including the early returns.
        /// </summary>
        private void ApplicationEvents_OnDocumentChange(Inventor._Document DocumentObject, Inventor.EventTimingEnum BeforeOrAfter, Inventor.CommandTypesEnum ReasonsForChange, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {
            try
            {
                try
                {
                    if (FX64_Utility.LambdaSpectApplication.BrowserDialog == null)
                    {
                        return;
                    }
                    if (FX64_Utility.LambdaSpectApplication.BrowserDialog.IsDisposed)
                    {
                        return;
                    }
                    // Also returns while the form is still inside Dispose, a state IsDisposed does
                    // not yet report.
                    if (FX64_Utility.LambdaSpectApplication.BrowserDialog.Disposing)
                    {
                        return;
                    }

                    if (BeforeOrAfter == Inventor.EventTimingEnum.kAfter)
                    {
                        // first inspect if changes are applied to valid objects(exceptions)
                        bool doInvalidate = true;
                        string context = "";
                        // Context is a NameValueMap indexed from 1 to Count. The first match ends
                        // the scan: e.g. a change whose entries include "MeshGraphicsRequest" is
                        // treated as graphics-only, and the assembly stays clean.
                        for (int i = 1; i <= Context.Count; i++)
                        {
                            context = Context[i].ToString();
                            if (sAssemblyDirtyExceptions.Contains(context.ToString()))
                            {
                                doInvalidate = false;
                                break;
                            }
                        }
                        // set dirty-flag on geometry change
                        if (doInvalidate)
                        {
                            // Any other change marks the assembly dirty, including one whose
                            // Context is empty, because the scan above then never clears
                            // doInvalidate. Each context entry is logged.
                            LambdaSpectApplication.AssemblyDirty = true;
                            for (int i = 1; i <= Context.Count; i++)
                            {
                                FX64_Utility.Log("ApplicationEvents_OnDocumentChange - Context: " + Context[i].ToString());
                            }
                        }
                        //check / react to changes that need reaction
                        bool bDeleteComponent = false;
                        bool bSuppressComponent = false;

                        object objContext = null;

                        // An entry may be a single string or a string array, and both shapes are
                        // checked for the command names; other entry types are ignored.
                        for (int i = 1; i <= Context.Count; i++)
                        {
                            //get the contextItem
                            objContext = Context[i];

                            if (objContext is string)
                            {
                                // Deleting a single component and deleting a component pattern
                                // lead to the same reaction.
                                if ((objContext as string) == "DeleteComponent" || (objContext as string) == "Delete Component Pattern")
                                {
                                    bDeleteComponent = true;
                                }
                                else if ((objContext as string) == "SuppressComp")
                                {
                                    bSuppressComponent = true;
                                }
                            }
                            else if (objContext is string[])
                            {
                                foreach (string str in (objContext as string[]))
                                {
                                    if (str == "DeleteComponent" || str == "Delete Component Pattern")
                                    {
                                        bDeleteComponent = true;
                                    }
                                    if (str == "SuppressComp")
                                    {
                                        bSuppressComponent = true;
                                    }
                                }
                            }

                            // The scan stops at the first entry that sets either flag, since
                            // deletion and suppression trigger the same reaction below.
                            if (bDeleteComponent || bSuppressComponent)
                            {
                                break;
                            }
                        }

                        if (bDeleteComponent || bSuppressComponent)
                        {
                            try
                            {
                                if (BeforeOrAfter == Inventor.EventTimingEnum.kAfter)
                                {
                                    // Runs browser refresh, lighting adjustment and detector
                                    // validation in this order. If one step throws, the later
                                    // steps are skipped and only a log line is written.
                                    FX64_Utility.LambdaSpectApplication.BrowserDialog.RefreshBrowser();
                                    FX64_Utility.AdjustSceneLighting();
                                    FX64_Utility.LambdaSpectApplication.ValidateDetectors();
                                }
                            }
                            catch
                            {
                                FX64_Utility.Log("Exception in AddInServer > OnDocumentChange > BrowserDialog != null ");
                            }
                        }

                        // The whole visibility check is skipped while CheckOccurrenceVisibility is
                        // false.
                        if (CheckOccurrenceVisibility)
                        {

                            bool bToggleVisibity = false;
                            for (int i = 1; i <= Context.Count; i++)
                            {
                                //get the contextItem
                                objContext = Context[i];

                                if (objContext is string)
                                {
                                    if ((objContext as string) == "Toggle Visibility")
                                    {
                                        bToggleVisibity = true;

                                    }
                                }
                                else if (objContext is string[])
                                {
                                    foreach (string str in (objContext as string[]))
                                    {
                                        if (str == "Toggle Visibility")
                                        {
                                            bToggleVisibity = true;
                                        }
                                    }
                                }

                                if (bToggleVisibity)
                                {
                                    break;
                                }
                            }

                            if (bToggleVisibity)
                            {
                                // Same try-and-log pattern as the delete branch: a throw while
                                // updating check states skips lighting and detector validation.
                                try
                                {
                                    if (BeforeOrAfter == Inventor.EventTimingEnum.kAfter)
                                    {
                                        // it is assumed that Content center items are changed
                                        FX64_Utility.LambdaSpectApplication.BrowserDialog.SetBrowserContentcenterItemCheckstate();
                                        FX64_Utility.AdjustSceneLighting();
                                        FX64_Utility.LambdaSpectApplication.ValidateDetectors();

                                    }
                                }
                                catch
                                {
                                    FX64_Utility.Log("Exception in AddInServer > OnDocumentChange > BrowserDialog != null ");
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Logs any failure from the Context scans or the dirty flag; nothing is
                    // rethrown to Inventor, and the finally block still sets HandlingCode.
                    FX64_Utility.Log("Exception in AddInServer > OnDocumentChange");
                }
            }
            finally
            {
                HandlingCode = Inventor.HandlingCodeEnum.kEventHandled;
            }
        }

        /// <summary>
        /// Command names after which OnDocumentChange_Reaction may restart the simulation. Contains
        /// compares exactly and case-sensitively, which is why "Suppress Component" and
        /// "SuppressComp" are separate entries.
        /// </summary>
        private static List<string> triggerCommands = new List<string> {
            "Change Component Position",
            "TransformInstance",
            "Edit Dimension Value",
            "Suppress Component",
            "SuppressComp",
            "End Edit Component",
            "AMxStopEditComponent",
            "FX64_Attribute",
            "Toggle Visibility",
            "Toggle Enabled State"};

        /// <summary>
        /// Tick count of the most recent automatic simulation start, set in delay_Tick.
        /// </summary>
        private static long lastedit = System.DateTime.Now.Ticks;
        /// <summary>
        /// A WinForms timer, so Tick is raised through the message loop of the thread that created
        /// it. The one instance is shared by every call to OnDocumentChange_Reaction.
        /// </summary>
        private static System.Windows.Forms.Timer delay = new System.Windows.Forms.Timer();

        /// <summary>
        /// Holds back automatic simulation starts until edits stop arriving. Each qualifying
        /// command restarts a 200 ms countdown, so a burst of edits leads to one start after the
        /// last one. For example, three position changes 50 ms apart start one run about 200 ms
        /// after the third. Visibility and enabled-state toggles count only when the matching
        /// Ignore setting is on.
        /// </summary>
        internal static void OnDocumentChange_Reaction(string s)
        {

            if (s == "Toggle Visibility" && !FX64_Utility.LambdaSpectApplication.GeneralSettings.IgnoreInvisibleParts) return;
            if (s == "Toggle Enabled State" && !FX64_Utility.LambdaSpectApplication.GeneralSettings.IgnoreDisabledParts) return;
            if (FX64_Utility.LambdaSpectApplication.SimulationSettings.bAutoStart && triggerCommands.Contains(s))
            {
                // Removing the handler before adding it again below keeps exactly one Tick handler
                // attached, however many calls arrive during the countdown.
                try { delay.Tick -= delay_Tick; } catch { }
                delay.Interval = 200;
                // Stop followed by Start restarts the countdown from the full interval instead of
                // continuing an earlier one.
                delay.Stop();
                delay.Start();
                delay.Tick += new EventHandler(delay_Tick);
            }
        }

        /// <summary>
        /// Unsubscribing makes the tick act once. The timer keeps running, but later ticks find no
        /// handler until the next reaction call adds it again.
        /// </summary>
        private static void delay_Tick(object sender, EventArgs e)
        {
            try { delay.Tick -= delay_Tick; } catch { }

            // A start happens only if an assembly is still active when the countdown ends;
            // otherwise the pending change is dropped without a simulation.
            if (FX64_Utility.InvApp.ActiveDocument is Inventor.AssemblyDocument)
            {
                lastedit = System.DateTime.Now.Ticks;
                FX64_Utility.Log("OnDocumentChange - StartSimulation");
                frmBrowserDialog.StartSimulation();
            }

        }


        #endregion //Interface Implementations          
        #endregion //Event Handlers

        #region "--  Methods  --"
        /// <summary>
        /// Guard used by most commands: it returns true when an assembly is active. Otherwise it
        /// shows a German or English notice chosen by FX64_Utility.Language and returns false, so
        /// the caller does nothing.
        /// </summary>
        private bool IsAssemblyDocument()
        {
            if (InventorApplication.ActiveDocument != null && InventorApplication.ActiveDocument as Inventor.AssemblyDocument != null)
            {
                return true;
            }
            string message = "";
            if (FX64_Utility.Language == "Deutsch")
            {
                message = "Diese LambdaSpect Funktion benötigt ein aktives Inventor Baugruppendokument.";
            }
            else
            {
                message = "This LambdaSpect function only works in Inventor Assembly Environment.";
            }
            MessageBox.Show(message, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }

        /// <summary>
        /// Clears the active document's selection, closes every open content-center window and
        /// opens a fresh one for argType, so only one such window exists after the call. argType is
        /// passed unchanged to the dialog. Callers run IsAssemblyDocument first, because a null
        /// ActiveDocument would make the SelectSet access throw.
        /// </summary>
        public void ShowContentcenterDialog(string argType)
        {
            ((Inventor.Document)InventorApplication.ActiveDocument).SelectSet.Clear();

            // ToList copies OpenForms first, because closing a form removes it from the collection
            // being enumerated.
            foreach (ralneDex.Controls.frmContentCenter contentCenter in Application.OpenForms.OfType<ralneDex.Controls.frmContentCenter>().ToList())
            {
                contentCenter.Close();
            }
            LambdaSpectApplication.ContentCenterDlg = new ralneDex.Controls.frmContentCenter(argType);
            LambdaSpectApplication.ContentCenterDlg.OpenedFromAddIn = true;
            LambdaSpectApplication.ContentCenterDlg.Show(FX64_Utility.InvMainFrame);
        }
        #region Analyse

        /// <summary>
        /// Opens the newest stored ray database of the active assembly. For D:\Proj\Lamp.iam it
        /// searches D:\Proj\FX64_OpticItems\Detectors\Lamp\RayData. Every failure shows the same
        /// notice: no assembly, an unsaved document, a missing folder, or no subfolder holding
        /// rays.sqlite.
        /// </summary>
        private void cmdAnalyseLastRays_OnExecute(Inventor.NameValueMap Context)
        {
            string path = "";
            string NoRays = "";
            if (FX64_Utility.Language == "Deutsch")
            {
                NoRays = "Dieser Befehl benötigt eine aktive Baugruppe für die mindestens eine GPU Lichtsimulation mit der Option \"Strahlen speichern\" ausgeführt wurde!";
            }
            else
            {
                NoRays = "This command requires an active Assembly for which at least one GPU simulation with the option \"Save Rays\" was executed!";
            }
            if (InventorApplication.ActiveDocument == null || !(InventorApplication.ActiveDocument is Inventor.AssemblyDocument))
            {
                MessageBox.Show(NoRays, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                //check corresponding filepath exstis
                string sDocFullPath = ((Inventor.AssemblyDocument)FX64_Utility.InvApp.ActiveDocument).FullFileName;
                // An assembly that was never saved has an empty FullFileName, so there is no
                // folder to search.
                if (sDocFullPath == "")
                {
                    MessageBox.Show(NoRays, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Removing the file name leaves the folder with its trailing separator, e.g.
                    // D:\Proj\Lamp.iam becomes D:\Proj\.
                    string dirPath = sDocFullPath.Replace(Path.GetFileName(sDocFullPath), "");
                    string sFoldername = Path.Combine(dirPath, "FX64_OpticItems\\Detectors\\" + Path.GetFileNameWithoutExtension(sDocFullPath) + "\\RayData");


                    //ensure dir exist
                    if (!Directory.Exists(sFoldername))
                    {
                        MessageBox.Show(NoRays, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        // detectors save raydata in subfolders named millisecs after up 1.1.1970
                        //get latest  dataset by directory name
                        string clickedFoldername = Directory.EnumerateDirectories(sFoldername)
                            .Where(subfolder => File.Exists(subfolder + "\\rays.sqlite"))
                            .Select(subfolder => Path.GetFileName(subfolder))
                            .OrderByDescending(timestamp => Convert.ToInt64(timestamp))
                            .FirstOrDefault();
                        // Only subfolders containing rays.sqlite count, and their names are
                        // compared as numbers, e.g. folders 950 and 1200 give 1200. When no
                        // subfolder qualifies, FirstOrDefault yields null.
                        if (clickedFoldername == null)
                        {
                            MessageBox.Show(NoRays, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            path = sFoldername + "\\" + clickedFoldername + "\\rays.sqlite";

                            // The viewer receives the background colour of the current dark or
                            // light style and the foreground colour as ARGB integers, plus the
                            // language and the transparency setting.
                            Form frmVal = new SysaTra.frmRayData(
                                path, (Inventor.Application)FX64_Utility.InvApp,
                                (FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark) ? FX64_Utility.DarkBackground.ToArgb() : FX64_Utility.LightBackground.ToArgb(),
                                FX64_Utility.ForeColor.ToArgb(),
                                FX64_Utility.Language,
                                FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent);
                            frmVal.ShowInTaskbar = false;

                            frmVal.Show(FX64_Utility.InvMainFrame);

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lets the user pick a stored ray folder and opens its rays.sqlite in the same viewer.
        /// Unlike the current-simulation command it needs no active assembly, and it passes an
        /// additional -1L argument.
        /// </summary>
        private void cmdAnalyseSelectedRays_OnExecute(Inventor.NameValueMap Context)
        {
            string path = "";
            ralneDex.Dialogs.frmSelectSqlite dlg = new ralneDex.Dialogs.frmSelectSqlite();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                path = dlg.selectedPath + "\\rays.sqlite";

                SysaTra.frmRayData temp = new SysaTra.frmRayData(path, (Inventor.Application)FX64_Utility.InvApp,
                    (FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Dark) ? FX64_Utility.DarkBackground.ToArgb() : FX64_Utility.LightBackground.ToArgb(),
                    FX64_Utility.ForeColor.ToArgb(),
                    FX64_Utility.Language, FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent, -1L);
                temp.Show(FX64_Utility.InvMainFrame);
            }
        }

        #endregion //analyse

        #region Ray File
        /// <summary>
        /// Shows the cached dialog described at its field; no assembly check happens here.
        /// </summary>
        private void cmdRayPart_OnExecute(Inventor.NameValueMap Context)
        {
            if (save == null || save.IsDisposed)
            {
                save = new ralneDex.Dialogs.frmSaveRaysAsPart();
            }
            save.Show(FX64_Utility.InvMainFrame);
        }

        private void cmdRaysToWorkFeatures_OnExecute(Inventor.NameValueMap Context)
        {
            RaysToWorkFeatures();
        }



        /// <summary>
        /// Turns the rays of one simulation step into Inventor work axes and work points. It
        /// requires an active assembly with recorded step data and a simulation, and it uses the
        /// step selected in the serial-simulation dialog or step 0. After the user confirms the
        /// counts, it creates the features in one transaction while a separate stopper process
        /// offers cancelling. Exceptions are logged.
        /// </summary>
        private static void RaysToWorkFeatures()
        {
            try
            {
                // The order of the checks matters: ContainsKey runs before the indexer and Count,
                // so an assembly without step data reaches the notice instead of throwing.
                if (null == FX64_Utility.InvApp.ActiveDocument || !(FX64_Utility.InvApp.ActiveDocument is Inventor.AssemblyDocument) || FX64_Utility.LambdaSpectApplication.SimulationStepData.ContainsKey(FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument) == false || FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument].Count == 0 || FX64_Utility.LambdaSpectApplication.Simulation == null)
                {
                    string message = "";
                    if (FX64_Utility.Language == "Deutsch")
                    {
                        message = "Der Befehl \"Strahlen in Arbeitsgeometrie umwandeln\" benötigt eine Baugruppe in der bereits eine Lichtsimulation durchgeführt wurde";
                    }
                    else
                    {
                        message = "The \"Rays to Workfeatures\" command requires an Assembly document with an active LamdaSpect Simulation.";
                    }
                    MessageBox.Show(message, "FX64 LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return;
                }
                // Defaults to the first step; the serial-simulation selection is used only when
                // that dialog is open, has entries and has a selected row.
                int stepIdx = 0;
                if (FX64_Utility.LambdaSpectApplication.SerialSimDlg != null &&
                    !FX64_Utility.LambdaSpectApplication.SerialSimDlg.IsDisposed &&
                    FX64_Utility.LambdaSpectApplication.SerialSimDlg.cmbStepSelection.Items.Count > 0 &&
                    FX64_Utility.LambdaSpectApplication.SerialSimDlg.cmbStepSelection.SelectedIndex != -1)
                {
                    stepIdx = FX64_Utility.LambdaSpectApplication.SerialSimDlg.cmbStepSelection.SelectedIndex;
                }

                // All rays of every beam in the step are flattened into one list, used here only
                // for the counts in the prompt.
                List<FX64_LightRay> rays = FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument][stepIdx].RaytracingData.Values.SelectMany(beam => beam.Rays).ToList();
                // Axis and point totals come from SubRays and Vertices, e.g. two rays with 3 and 4
                // sub-rays and 4 and 5 vertices announce 7 axes and 9 points.
                int sum = rays.Sum(r => r.SubRays.Count);
                int sum2 = rays.Sum(r => r.Vertices.Count);
                string confirmation = "";
                if (FX64_Utility.Language == "Deutsch")
                {
                    confirmation = "Die aktuelle Simulation enthält " + rays.Count.ToString() + " Strahlen" + Environment.NewLine + Environment.NewLine + sum + " Arbeitsachsen und " + Environment.NewLine + sum2 + " Arbeitspunkte" + Environment.NewLine + Environment.NewLine + "werden im Baugruppendokument angelegt." + Environment.NewLine + "Wollen Sie fortfahren?";
                }
                else
                {
                    confirmation = "The current simulations contains " + rays.Count.ToString() + " rays" + Environment.NewLine + Environment.NewLine + sum + " Work Axes and " + Environment.NewLine + sum2 + " Work Points" + Environment.NewLine + Environment.NewLine + "will be created in the Assembly." + Environment.NewLine + "Continue?";
                }
                // Answering No returns before any process or transaction is started.
                if (MessageBox.Show(confirmation, "FX64 LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                {
                    return;
                }
                // The stopper receives the UI language code and the colour style name as its two
                // arguments; redirecting standard input requires UseShellExecute to be false.
                ProcessStartInfo psI = new System.Diagnostics.ProcessStartInfo(Path.Combine(FX64_Utility.SystemFolder, "CalculationStopper.exe"), Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + " " + FX64_Utility.BackColorStyleString);
                psI.UseShellExecute = false;
                psI.RedirectStandardInput = true;
                // Storing the process on the simulation lets the loop below see when the user
                // closes the stopper.
                FX64_Utility.LambdaSpectApplication.Simulation.myCalculationStopper = Process.Start(psI);
                // One transaction wraps all features, so an abort on cancel or error undoes every
                // created axis and point together.
                Inventor.Transaction transaction = FX64_Utility.InvApp.TransactionManager.StartTransaction(FX64_Utility.InvApp.ActiveDocument, "Create Rays as Workaxes/-points");
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    foreach (KeyValuePair<string, FX64_Beam> keyValuePair in FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument][stepIdx].RaytracingData)
                    {
                        // Checked once per beam, so a cancel takes effect between beams, not in
                        // the middle of one.
                        if (FX64_Utility.LambdaSpectApplication.Simulation.myCalculationStopper != null && FX64_Utility.LambdaSpectApplication.Simulation.myCalculationStopper.HasExited)
                        {
                            Cursor.Current = Cursors.Default;
                            // The transaction is aborted before this early return, which skips the
                            // stopper cleanup below.
                            transaction.Abort();
                            return;
                        }
                        FX64_Utility.LambdaSpectApplication.Simulation.CreateWorkFeatures(keyValuePair.Value, keyValuePair.Key, ref transaction);
                    }
                    // Ending the transaction commits the features of all beams as one undo step.
                    transaction.End();
                }
                catch
                {
                    // A failure while creating features aborts the transaction for all beams so
                    // far; the stopper cleanup below still runs on this path.
                    transaction.Abort();
                }
                // After normal completion or an error the stopper is usually still open, so it is
                // killed here only if it has not already exited.
                if (FX64_Utility.LambdaSpectApplication.Simulation.myCalculationStopper != null && !FX64_Utility.LambdaSpectApplication.Simulation.myCalculationStopper.HasExited)
                {
                    try
                    {
                        FX64_Utility.LambdaSpectApplication.Simulation.myCalculationStopper.Kill();
                        // Waited for, so its window is gone before the cursor below asks for the pointer.
                        FX64_Utility.LambdaSpectApplication.Simulation.myCalculationStopper.WaitForExit();
                    }
                    catch
                    {
                    }
                }
                // The default cursor is restored last, after the stopper has been dealt with.
                Cursor.Current = Cursors.Default;
            }
            catch
            {
                FX64_Utility.Log("Exception in Rays To WorkFeatures");
            }
        }

        /// <summary>
        /// Saves the merged beam of the simulation's light sources as a .ray file. It acts only
        /// with an assembly active, a browser dialog present and a simulation set; otherwise it
        /// returns without a message. MergeBeams fills tmpBeam by reference, which is wrapped with
        /// a fresh GUID, serialized to bytes and written to the chosen file.
        /// </summary>
        private void cmdRayFile_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                try
                {
                    if (LambdaSpectApplication.BrowserDialog != null && LambdaSpectApplication.Simulation != null)
                    {
                        SaveFileDialog dlg = new SaveFileDialog();
                        // The dialog opens in the RayFiles folder under SystemFolder, and the
                        // filter lists only .ray files.
                        dlg.InitialDirectory = Path.Combine(FX64_Utility.SystemFolder, "RayFiles");
                        dlg.Filter = "Ray|*.ray";
                        if (dlg.ShowDialog(FX64_Utility.InvMainFrame) == DialogResult.OK)
                        {
                            FX64_Beam tmpBeam = new FX64_Beam();
                            FX64_LightSimClass.MergeBeams(LambdaSpectApplication.Simulation.LightSources, ref tmpBeam);

                            BeamSerialization b = new BeamSerialization(tmpBeam, Guid.NewGuid().ToString());
                            byte[] contentToSave = new byte[0];
                            contentToSave = FX64_Serialization.writeByteArray(b);
                            File.WriteAllBytes(dlg.FileName, contentToSave);
                        }
                    }
                }
                catch
                {
                    // Any failure, from merging to writing, shows a fixed English message and logs
                    // the exception location.
                    MessageBox.Show("Failed to save", "LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    FX64_Utility.Log("Exception in FX64_LightSim cmdSave_Click");
                }
            }
        }
        #endregion

        #region Dialogs
        /// <summary>
        /// Starts the helper executable next to the add-in assembly; a missing file or a start
        /// failure is ignored without a message.
        /// </summary>
        private void cmdNetViewer_OnExecute(Inventor.NameValueMap Context)
        {
            try
            {
                Process.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\NV_Support_Participant.exe");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates and shows the serial-simulation dialog only when none is alive; clicking while
        /// it is open does nothing, not even bring it to the front.
        /// </summary>
        private void cmdSerialSim_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                if (FX64_Utility.LambdaSpectApplication.SerialSimDlg == null || FX64_Utility.LambdaSpectApplication.SerialSimDlg.IsDisposed)
                {
                    FX64_Utility.LambdaSpectApplication.SerialSimDlg = new ralneDex.Dialogs.frmSerialSimulation();
                    FX64_Utility.LambdaSpectApplication.SerialSimDlg.Show(FX64_Utility.InvMainFrame);
                }
            }
        }

        /// <summary>
        /// The animation dialog comes with a browser dialog. A missing or disposed browser is
        /// created first and then the animation dialog, each only when not already alive.
        /// </summary>
        private void cmdAnimation_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                if (FX64_Utility.LambdaSpectApplication.BrowserDialog == null || FX64_Utility.LambdaSpectApplication.BrowserDialog.IsDisposed)
                {
                    FX64_Utility.LambdaSpectApplication.BrowserDialog = new ralneDex.Dialogs.frmBrowserDialog();
                    FX64_Utility.LambdaSpectApplication.BrowserDialog.Show(FX64_Utility.InvMainFrame);
                }

                if (FX64_Utility.LambdaSpectApplication.AnimationDlg == null || FX64_Utility.LambdaSpectApplication.AnimationDlg.IsDisposed)
                {
                    FX64_Utility.LambdaSpectApplication.AnimationDlg = new ralneDex.Controls.frmAnimation();
                    FX64_Utility.LambdaSpectApplication.AnimationDlg.Show(FX64_Utility.InvMainFrame);
                }
            }
        }
        /// <summary>
        /// Opens a fixed web page through the shell's default handler; any start failure is
        /// ignored.
        /// </summary>
        public void cmdOnlineShop_OnExecute(Inventor.NameValueMap Context)
        {
            try
            {
                Process.Start("https://www.shop.example/price-list");
            }
            catch
            {
            }
        }



        /// <summary>
        /// Prepares a support mail to a fixed recipient. It rewrites GpuInfo.txt in the add-in's
        /// Log folder, attaches the most recently written .txt files from that folder, and opens
        /// the mail for the user with the current short date and time in the subject.
        /// </summary>
        private void cmdSupport_OnExecute(Inventor.NameValueMap Context)
        {
            string logDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Log");


            QuavoLix.TORDARIX_Email email = new QuavoLix.TORDARIX_Email();

            email.AddRecipientTo("info@support.example");


            // Rewriting the file sets its last write time to now, so it sorts first among the
            // attachments chosen below.
            if (File.Exists(logDir + "\\GpuInfo.txt")) File.Delete(logDir + "\\GpuInfo.txt");
            File.WriteAllText(logDir + "\\GpuInfo.txt", GpuInfo.GetPlatformsString(false));


            string[] filePaths = Directory.GetFiles(logDir, "*.txt", SearchOption.TopDirectoryOnly);


            Dictionary<string, DateTime> fileDict = new Dictionary<string, DateTime>();
            foreach (string sFile in filePaths)
            {
                fileDict.Add(sFile, File.GetLastWriteTime(sFile));
            }
            if (fileDict.Count > 0)
            {
                // Sorted newest first by last write time and capped at ten, e.g. 14 log files
                // attach the ten most recent.
                string[] sFileList = fileDict.OrderByDescending(f => f.Value).Select(f => f.Key).ToArray();
                int countFiles = sFileList.Length;
                if (sFileList.Length > 10) countFiles = 10;
                for (int i = 0; i < countFiles; i++)
                {
                    email.AddAttachment(sFileList[i]);
                }
            }



            email.SendMailPopup("FX64 LambdaSpect Support " + System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString(), string.Format("FX64 LambdaSpect Support", System.Environment.NewLine + System.Environment.NewLine) + System.Environment.NewLine);

        }
        /// <summary>
        /// Starts ElnoNo.exe from the add-in folder; Version.ToString() appends all four version
        /// parts, e.g. 2.1.0.7.
        /// </summary>
        public void cmdInfo_OnExecute(Inventor.NameValueMap Context)
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ElnoNo.exe";
            // The arguments are three fixed numbers followed by the assembly version, and
            // ElnoNo.exe reads them by position.
            Process.Start(new ProcessStartInfo(path, "1 9 2022 " + Assembly.GetExecutingAssembly().GetName().Version.ToString()));

        }

        /// <summary>
        /// Shows the modal settings dialog for an active assembly. If OK was pressed and the style
        /// or the units changed, every open form in the process is closed, including forms this
        /// class did not open.
        /// </summary>
        public void cmdGeneralSettings_OnExecute(Inventor.NameValueMap Context)
        {
            if (!IsAssemblyDocument()) return;
            frmGeneralSettings dlg = new frmGeneralSettings();
            if (dlg.ShowDialog(FX64_Utility.InvMainFrame) == DialogResult.OK)
            {
                if (dlg.StyleChanged || dlg.UomChanged)
                {
                    // OpenForms is copied with ToList because Close removes forms from it during
                    // the loop; already disposed forms are skipped.
                    foreach (Form frm in Application.OpenForms.Cast<Form>().ToList())
                        if (!frm.IsDisposed) frm.Close();
                }
            }
        }

        /// <summary>
        /// Opens the German or English help file by UI culture. It first tries the sibling Help
        /// folder derived from SystemFolder and otherwise a Help subfolder of SystemFolder. That
        /// second path is started directly, so a missing file fails inside the try and is ignored.
        /// </summary>
        public void cmdGeneralHelp_OnExecute(Inventor.NameValueMap Context)
        {
            try
            {
                if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "de")
                {
                    if (File.Exists(Path.Combine(FX64_Utility.SystemFolder.Replace("System", "Help"), "LS_Help_DE.chm")))
                    {
                        Process.Start(Path.Combine(FX64_Utility.SystemFolder.Replace("System", "Help"), "LS_Help_DE.chm"));
                    }
                    else
                    {
                        Process.Start(Path.Combine(FX64_Utility.SystemFolder, "Help\\LS_Help_DE.chm"));
                    }
                }
                else
                {
                    if (File.Exists(Path.Combine(FX64_Utility.SystemFolder.Replace("System", "Help"), "LS_Help_EN.chm")))
                    {
                        Process.Start(Path.Combine(FX64_Utility.SystemFolder.Replace("System", "Help"), "LS_Help_EN.chm"));
                    }
                    else
                    {
                        Process.Start(Path.Combine(FX64_Utility.SystemFolder, "Help\\LS_Help_EN.chm"));
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Toggles the standard lens dialog: a missing or disposed one is created at the saved
        /// location, passed through AppSettings.ValidateLocation, and shown; an open one is closed
        /// instead.
        /// </summary>
        public void cmdAchromatic_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                if (dlgStandardLenses == null || dlgStandardLenses.IsDisposed)
                {
                    dlgStandardLenses = new ralneDex.Dialogs.frmLenses();
                    dlgStandardLenses.Location = AppSettings.ValidateLocation(_applicationSettings.Settings.frmLenses);
                    dlgStandardLenses.Show(FX64_Utility.InvMainFrame);
                    dlgStandardLenses.Visible = true;
                }
                else
                {
                    dlgStandardLenses.Close();
                }
            }
        }

        /// <summary>
        /// Toggle: with no live browser dialog, OpenBrowser creates one; with one open, the button
        /// closes it.
        /// </summary>
        public void cmdBrowser_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                if (FX64_Utility.LambdaSpectApplication.BrowserDialog == null || FX64_Utility.LambdaSpectApplication.BrowserDialog.IsDisposed)
                {
                    FX64_Utility.LambdaSpectApplication.OpenBrowser();
                }
                else
                {
                    FX64_Utility.LambdaSpectApplication.BrowserDialog.Close();
                }
            }
        }

        /// <summary>
        /// OpenBrowser runs first, even when a browser already exists, and then the simulation is
        /// started.
        /// </summary>
        private void cmdSimulation_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                FX64_Utility.LambdaSpectApplication.OpenBrowser();
                FX64_Utility.Log("cmdSimulation_OnExecute - StartSimulation");
                frmBrowserDialog.StartSimulation();
            }
        }
        #endregion

        #region       Components
        #region Lightsource
        /// <summary>
        /// Like the lens, geometry, reflector, template and detector commands below: check for an
        /// active assembly, then open the content center with a fixed type key passed unchanged.
        /// </summary>
        private void cmdImageLightSource_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("ImageSource");
            }
        }

        #endregion //LS

        #region "Lens Array Rect"
        /// <summary>
        /// The three aspheric lens types use separate content-center keys for the complex, simple
        /// convex and simple biconvex shapes.
        /// </summary>
        private void cmdLensAsphereComplex_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Asphere_complex");
            }
        }

        private void cmdLensAsphereSimpleConvex_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Asphere_simple_convex");
            }
        }

        private void cmdLensAsphereSimpleBiconvex_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Asphere_simple_biconvex");
            }
        }

        private void cmdLensArray_Rect_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("LensArray_Rect");
            }
        }

        #endregion //Lens array

        #region "Geometry"
        public void cmdPlanarLens_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Plate");
            }
        }

        public void cmdBlock_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Block");
            }
        }

        public void cmdXCube_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("XCube");
            }
        }


        public void cmdParabola_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Parabola");
            }
        }

        private void cmdOffAxisParabola_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("OffAxisParabola");
            }
        }

        public void cmdEllipse_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Ellipse");
            }
        }
        #endregion //geometry

        #region "Lenses"
        /// <summary>
        /// Spherical lenses use plain shape keys; the cylindrical variants further down add the
        /// suffix _Cylinder to the same names.
        /// </summary>
        public void cmdLensBiconcave_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Biconcave");
            }

        }

        public void cmdLensBiconvex_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Biconvex");
            }
        }

        public void cmdLensMeniscus_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Meniscus");
            }
        }

        public void cmdLensConvex_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Convex");
            }
        }

        public void cmdLensConcave_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Concave");
            }
        }

        #endregion Spherical

        #region Cylindrical Lenses
        public void cmdLensBiconvex_cyl_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Biconvex_Cylinder");
            }
        }

        public void cmdLensConvex_cyl_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Convex_Cylinder");
            }
        }

        public void cmdLensMeniscus_cyl_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Meniscus_Cylinder");
            }
        }

        public void cmdLensConcave_cyl_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Concave_Cylinder");
            }
        }

        public void cmdLensBiconcave_cyl_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Biconcave_Cylinder");
            }

        }


        #endregion Cylindrical Lenses

        #region "Reflectors"
        public void cmdPrism_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Prism");
            }
        }

        public void cmdPentaPrism_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Pentaprism");
            }
        }
        #endregion //Reflectors

        #region "Misc"

        /// <summary>
        /// The point, IES and ray light sources are added directly through FX64_Utility.AddItem
        /// with an OpticDataTypesEnum value instead of through the content center.
        /// </summary>
        public void cmdPointLightSource_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                FX64_Utility.AddItem(ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourcePoint);
            }
        }

        public void cmdIESLightSource_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                FX64_Utility.AddItem(ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES);
            }
        }

        public void cmdRayLightSource_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                FX64_Utility.AddItem(ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceRay);
            }
        }

        public void cmdSunLightSource_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("SunLightSource");
            }
        }

        public void cmdGrating_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("Grating");
            }
        }

        public void cmd_LS_Template_round_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("LS_Template_round");
            }
        }

        public void cmd_LS_Template_rect_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("LS_Template_rect");
            }
        }
        #endregion misc

        #region "Detectors"

        private void cmdDetectorCubical_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("LS_DetectorPlanar");
            }
        }
        private void cmdDetectorSpherical_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("LS_DetectorSpherical");
            }
        }

        private void cmdDetectorPlanar_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ShowContentcenterDialog("LS_DetectorPlanar");
            }
        }
        /// <summary>
        /// Keeps one box-detector window: an open instance found in Application.OpenForms is
        /// activated, otherwise a new one is created and shown.
        /// </summary>
        private void cmdDetectorBox_OnExecute(Inventor.NameValueMap Context)
        {
            if (IsAssemblyDocument())
            {
                ralneDex.Dialogs.frmDetectorBox dlg = Application.OpenForms.OfType<ralneDex.Dialogs.frmDetectorBox>().FirstOrDefault();
                if (dlg == null)
                {
                    dlg = new ralneDex.Dialogs.frmDetectorBox();
                    dlg.Show(FX64_Utility.InvMainFrame);
                }
                else
                {
                    dlg.Activate();
                }
            }
        }
        #endregion  //Detectors
        #endregion


        #endregion //Methods

        #region IApplicationAddInServer Members

        /// <summary>
        /// Required by the add-in interface; the body is empty, so any command id passed here is
        /// ignored.
        /// </summary>
        public void ExecuteCommand(int commandID)
        {
        }

        /// <summary>
        /// Returns null, so the add-in offers no automation object to callers of this property.
        /// </summary>
        public object Automation
        {
            get { return null; }
        }

        /// <summary>
        /// Writes a banner with the OS version, user and machine names, and the Inventor version
        /// and edition. The kProductEdition prefix is stripped from the edition name, so a value
        /// named kProductEditionX logs as X. FX64_Utility.InvApp must be set before this runs.
        /// </summary>
        private void InitLogFile()
        {
            FX64_Utility.Log("**************************************************");
            FX64_Utility.Log("");
            FX64_Utility.Log("*************** System Information ***************");
            FX64_Utility.Log("");
            FX64_Utility.Log(Environment.OSVersion.VersionString);
            FX64_Utility.Log("User name: " + Environment.UserName);
            FX64_Utility.Log("Machine name: " + Environment.MachineName);
            FX64_Utility.Log("");
            FX64_Utility.Log("************** Inventor Information **************");
            FX64_Utility.Log("");
            FX64_Utility.Log("Running Inventor version: " + FX64_Utility.InvApp.SoftwareVersion.DisplayName + " (" + FX64_Utility.InvApp.SoftwareVersion.ProductEdition.ToString().Replace("kProductEdition", "") + ")");
            FX64_Utility.Log("");
            FX64_Utility.Log("**************************************************");
            FX64_Utility.Log("");

        }

        /// <summary>
        /// Sets bTrialLicence to the opposite of CheckLicense and logs its message; if the check
        /// throws, trial mode is assumed and nothing is logged.
        /// </summary>
        private void runlicencecheck()
        {
            try
            {
                string message;
                FX64_Utility.bTrialLicence = !FX64_Utility.CheckLicense(out message);
                FX64_Utility.Log("-+-+-+-+-+-+- Licence Check -+-+-+-+-+-+-" + Environment.NewLine + message);
            }
            catch
            {
                FX64_Utility.bTrialLicence = true;
                return;
            }
        }

        /// <summary>
        /// Overload that uses one bitmap as both the large and the small icon.
        /// </summary>
        private Inventor.ButtonDefinition AddCustomButtonDefinition(string displayName, string ToolTip, string buttonName, Bitmap Image)
        {
            return AddCustomButtonDefinition(displayName, ToolTip, buttonName, Image, Image);
        }


        /// <summary>
        /// Registers a query-only button under this add-in's client id. The internal name is
        /// FX64_LambdaSpect: plus buttonName with spaces turned into underscores, e.g. "Lens Array"
        /// becomes FX64_LambdaSpect:Lens_Array. The bitmaps are converted to IPictureDisp for the
        /// COM call, and the button shows text in learning mode.
        /// </summary>
        private Inventor.ButtonDefinition AddCustomButtonDefinition(string displayName, string ToolTip, string buttonName, Bitmap LargeImage, Bitmap SmallImage)
        {
            return InventorApplication.CommandManager.ControlDefinitions.AddButtonDefinition
                (displayName, $"FX64_LambdaSpect:{buttonName.Replace(" ", "_")}", Inventor.CommandTypesEnum.kQueryOnlyCmdType, _addInGUID, ToolTip, ToolTip,
                Microsoft.VisualBasic.Compatibility.VB6.Support.ImageToIPictureDisp(SmallImage),
                Microsoft.VisualBasic.Compatibility.VB6.Support.ImageToIPictureDisp(LargeImage), Inventor.ButtonDisplayEnum.kDisplayTextInLearningMode);
        }

       /// <summary>
       /// Every caption property below switches on this exact comparison; any language value other
       /// than "Deutsch" yields the English text.
       /// </summary>
       internal bool bGerman
        {
            get
            {
                return FX64_Utility.Language == "Deutsch";
            }
        }
        /// <summary>
        /// Captions are computed on every read, not cached, so a language change is seen by any
        /// control whose text is read afterwards.
        /// </summary>
        internal string simple_animation
        {
            get
            {
                return bGerman ? "Einfach" : "Simple";
            }
        }
        internal string parametric_animation
        {
            get
            {
                return bGerman ? "Parametrisch" : "Parametric";
            }
        }

        internal string asphere_simple_convex
        {
            get
            {
                return bGerman ? "Konvex" : "Convex";
            }
        }
        internal string asphere_simple_biconvex
        {
            get
            {
                return bGerman ? "Bivonvex" : "Biconvex";
            }
        }
        internal string asphere_complex
        {
            get
            {
                return bGerman ? "Parametrisch" : "Parametrical";
            }
        }
        /// <summary>
        /// Sphere and cylinder lens properties come in pairs: a short caption and a longer tooltip
        /// naming the lens family.
        /// </summary>
        internal string sphere_biconcave
        {
            get
            {
                return bGerman ? "Bikonkav" : "Biconcave";
            }
        }
        internal string sphere_biconcave_tooltip
        {
            get
            {
                return bGerman ? "Sphärische bikonkave Linse" : "Spherical biconcave lens";
            }
        }
        internal string sphere_concave
        {
            get
            {
                return bGerman ? "Konkav" : "Concave";
            }
        }
        internal string sphere_concave_tooltip
        {
            get
            {
                return bGerman ? "Sphärische konkave Linse" : "Spherical concave lens";
            }
        }
        internal string sphere_meniscus
        {
            get
            {
                return bGerman ? "Meniskus" : "Meniscus";
            }
        }
        internal string sphere_meniscus_tooltip
        {
            get
            {
                return bGerman ? "Sphärische meniskus Linse" : "Spherical meniscus lens";
            }
        }
        internal string sphere_convex
        {
            get
            {
                return bGerman ? "Konvex" : "Convex";
            }
        }
        internal string sphere_convex_tooltip
        {
            get
            {
                return bGerman ? "Sphärische konvexe Linse" : "Spherical convex lens";
            }
        }
        internal string sphere_biconvex
        {
            get
            {
                return bGerman ? "Bikonvex" : "Biconvex";
            }
        }
        internal string sphere_biconvex_tooltip
        {
            get
            {
                return bGerman ? "Sphärische bikonvexe Linse" : "Spherical biconvex lens";
            }
        }
        internal string cylinder_biconcave
        {
            get
            {
                return bGerman ? "Bikonkav" : "Biconcave";
            }
        }
        internal string cylinder_biconcave_tooltip
        {
            get
            {
                return bGerman ? "Zylindrische bikonkave Linse" : "Cylindrical biconcave lens";
            }
        }
        internal string cylinder_concave
        {
            get
            {
                return bGerman ? "Konkav" : "Concave";
            }
        }
        internal string cylinder_concave_tooltip
        {
            get
            {
                return bGerman ? "Zylindrische konkave Linse" : "Cylindrical concave lens";
            }
        }
        internal string cylinder_meniscus
        {
            get
            {
                return bGerman ? "Meniskus" : "Meniscus";
            }
        }
        internal string cylinder_meniscus_tooltip
        {
            get
            {
                return bGerman ? "Zylindrische meniskus Linse" : "Cylindrical meniscus lens";
            }
        }
        internal string cylinder_convex
        {
            get
            {
                return bGerman ? "Konvex" : "Convex";
            }
        }
        internal string cylinder_convex_tooltip
        {
            get
            {
                return bGerman ? "Zylindrische konvexe Linse" : "Cylindrical convex lens";
            }
        }
        internal string cylinder_biconvex
        {
            get
            {
                return bGerman ? "Bikonvex" : "Biconvex";
            }
        }
        internal string cylinder_biconvex_tooltip
        {
            get
            {
                return bGerman ? "Zylindrische bikonvexe Linse" : "Cylindrical biconvexe lens";
            }
        }
        internal string prism
        {
            get
            {
                return bGerman ? "Prisma" : "Prism";
            }
        }
        internal string pentaPrism
        {
            get
            {
                return bGerman ? "Pentaprisma" : "Pentaprism";
            }
        }
        internal string plate
        {
            get
            {
                return bGerman ? "Zylinder" : "Cylinder";
            }
        }
        /// <summary>
        /// Some captions, such as this one, are the same in both languages; the choice still runs
        /// but returns equal strings.
        /// </summary>
        internal string block
        {
            get
            {
                return bGerman ? "Block" : "Block";
            }
        }
        internal string Achromatic
        {
            get
            {
                return bGerman ? "Achromaten" : "Achromatic Lenses";
            }
        }


        internal string XCube
        {
            get
            {
                return bGerman ? "XCube" : "XCube";
            }
        }

        internal string parabola
        {
            get
            {

                return bGerman ? "Parabolspiegel" : "Parabolic";
            }
        }
        internal string offAxisParabola
        {
            get
            {

                return bGerman ? "Off-Axis Parabolisch" : "Off Axis Parabolic";
            }
        }
        internal string sun
        {
            get
            {

                return bGerman ? "Sonne" : "Sun";
            }
        }
        /// <summary>
        /// Tooltip partner of sun; the longer text describes the light source rather than naming
        /// it.
        /// </summary>
        internal string sunTT
        {
            get
            {

                return bGerman ? "Virtuelle Sonne als Lichtquelle mit Strahlrichtung basierend auf Ort, Datum und Uhrzeit" : "Virtual sun lightsource with ray directions based on location, date and time";
            }
        }
        internal string raysToWorkkfeatures
        {
            get
            {
                return bGerman ? "Als Arbeitsachse" : "As work-axis";
            }
        }
        /// <summary>
        /// Tooltip partner of raysToWorkkfeatures, describing the conversion RaysToWorkFeatures
        /// performs.
        /// </summary>
        internal string raysToWorkkfeaturesTT
        {
            get
            {
                return bGerman ? "Formt die aktuell angezeigten Strahlen in Inventor Arbeitsachsen- und punkte um." : "Translates the current set of rays into Inventor Work Axes and Work Points";
            }
        }
        internal string ray
        {
            get
            {
                return bGerman ? "Strahlen" : "Rays";
            }
        }
        internal string rayLightSource
        {
            get
            {
                return bGerman ? "Strahlen Lichtquelle" : "Ray Lightsource";
            }
        }
        internal string grating
        {
            get
            {
                return bGerman ? "Optisches Gitter" : "Grating";
            }
        }

        internal string help
        {
            get
            {
                return bGerman ? "Hilfe" : "Help";
            }
        }
        internal string settings
        {
            get
            {
                return bGerman ? "Einstellungen" : "Settings";
            }
        }

        internal string custom_rectangular
        {
            get
            {
                return bGerman ? "Rechteckig" : "Rectangular";
            }
        }
        internal string custom_circular
        {
            get
            {
                return bGerman ? "Rund" : "Circular";
            }
        }
        internal string iesLightSource
        {
            get
            {
                return bGerman ? "IES" : "IES";
            }
        }

        internal string pointLightSource
        {
            get
            {
                return bGerman ? "Punktlichtquelle" : "Point Lightsource";
            }
        }
        internal string saveRayFile
        {
            get
            {
                return bGerman ? "Strahlendatei speichern" : "Save Rayfile";
            }
        }
        internal string saveRaysToFile
        {

            get
            {
                return bGerman ? "Aktuelle Strahlen in eine Datei speichern" : "Save the current rays to a file";
            }
        }
        internal string lightSimulation
        {
            get
            {
                return bGerman ? "Lichtsimulation" : "Light Simulation";
            }
        }
        internal string animation
        {
            get
            {
                return bGerman ? "Animation" : "Animation";
            }
        }

        internal string lightsources
        {
            get
            {

                return bGerman ? "Quellen" : "Sources";
            }
        }
        internal string rays
        {
            get
            {

                return bGerman ? "Strahlen" : "Rays";
            }
        }
        internal string geometry
        {
            get
            {
                return bGerman ? "Primitive" : "Primitives";
            }
        }
        internal string reflectors
        {
            get
            {
                return bGerman ? "Reflektoren" : "Reflectors";
            }
        }
        internal string misc
        {
            get
            {
                return bGerman ? "Sonstige" : "Miscellaneous";
            }
        }
        internal string utility
        {
            get
            {
                return bGerman ? "Hilfsmittel" : "Utility";
            }
        }
        internal string send_assembly
        {
            get
            {
                return bGerman ? "Baugruppe Senden" : "Send Assembly";
            }
        }
        /// <summary>
        /// Tooltip partner of send_assembly, with the German and English text side by side.
        /// </summary>
        internal string send_assembly_TT
        {
            get
            {
                return bGerman ? "aktive Baugruppe und alle referenzierten Konmponenten als ZIP Datei per E-Mail versenden" : "send the active assembly and all referenced components as a ZIP file via e-mail";
            }
        }
        /// <summary>
        /// The lens panel caption is followed by the spherical, aspherical and cylindrical subgroup
        /// captions.
        /// </summary>
        internal string lensesPanel
        {
            get
            {
                return bGerman ? "Linsen" : "Lenses";
            }
        }
        internal string sphericallensesPanel
        {
            get
            {
                return bGerman ? "Sphärisch" : "Spherical";
            }
        }
        internal string asphericallensesPanel
        {
            get
            {
                return bGerman ? "Asphärisch" : "Aspherical";
            }
        }
        internal string cylindricallensesPanel
        {
            get
            {
                return bGerman ? "Zylidrisch" : "Cylindrical";
            }
        }
        internal string general
        {
            get
            {
                return bGerman ? "Allgemein" : "General";
            }
        }
        internal string param
        {
            get
            {
                return bGerman ? "Parameter getriebene Animation" : "Parameter Driven Animation";
            }
        }
        internal string rayToPartTT
        {
            get
            {
                return bGerman ? "Aktuelle Strahlen in ein Bauteil umwandeln" : "Represent current rays as solid part";
            }
        }
        internal string rayToPart
        {
            get
            {
                return bGerman ? "Als Bauteil" : "As Part";
            }
        }
        internal string detectorPlanar
        {
            get
            {
                return bGerman ? "Planar" : "Planar";
            }
        }
        internal string detectorBox
        {
            get
            {
                return bGerman ? "Box" : "Box";
            }
        }
        /// <summary>
        /// Captions for the two analysis commands: the current simulation and a stored one chosen
        /// from disk.
        /// </summary>
        internal string analyseLastRays
        {
            get
            {
                return bGerman ? "Aktive Simulation" : "Current simulation";
            }
        }
        internal string analyseSelectRays
        {
            get
            {
                return bGerman ? "Gespeicherte Simulation" : "Stored Simulation";
            }
        }
        internal string detectorSpehrical
        {
            get
            {
                return bGerman ? "Sphärisch" : "Spherical";
            }
        }

        internal string detectorCubical
        {
            get
            {
                return bGerman ? "Kubisch" : "Cubical";
            }
        }

        internal string detectors
        {
            get
            {
                return bGerman ? "Detektoren" : "Detectors";
            }
        }
        internal string analyse
        {
            get
            {
                return bGerman ? "Analisieren" : "Analyse";
            }
        }
        internal string lensArrayRect
        {
            get
            {
                return bGerman ? "Linsenanordnung" : "Lens Array";
            }
        }
        internal string imageLightSource
        {
            get
            {
                return bGerman ? "Bild" : "Image";
            }
        }
        /// <summary>
        /// Caption for the double-sided Fresnel lens entry, chosen by the same language rule as the
        /// rest.
        /// </summary>
        internal string prilarixLens
        {
            get
            {
                return bGerman ? "Doppelseitiger Fresnel" : "Both Sided Fresnel";
            }
        }

        internal string Prilarix
        {
            get
            {
                return bGerman ? "Prilarix" : "Prilarix";
            }
        }
        #endregion
    }
}
