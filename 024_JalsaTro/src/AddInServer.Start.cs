/*
 * Connects the add-in to its host and disconnects it again. Activate stores the host in the shared
 * utility, builds the add-in's GUID string, sets trial mode from the licence file and defines
 * sixteen command buttons. It then builds the ribbon, subscribes to application and user-interface
 * events, creates the hidden message form and starts the job server. Deactivate works roughly in
 * reverse: it shuts the server down, unsubscribes, closes the form, deletes panels, tabs and
 * buttons, and clears the host references. GetServerProcesses finds the running server processes.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Inventor;
using JalsaTro.Properties;
using TORDARIX_Utility = RalmeNo.FX64_Utility;

namespace JalsaTro
{
    /// <summary>
    /// The add-in's start and end as the host calls them: Activate checks the licence, creates the
    /// buttons with their handlers, the ribbon, the event handlers and the job watcher; Deactivate
    /// undoes them.
    /// </summary>
    public partial class AddInServer
    {
        public void Activate(ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            // The host and a wrapper of its main window handle go into static fields of the shared
            // utility, so code elsewhere reaches them through TORDARIX_Utility.
            InventorApplication = addInSiteObject.Application;
            TORDARIX_Utility.InvApp = InventorApplication;
            TORDARIX_Utility.InvMainFrame = new WindowWrapper(InventorApplication.MainFrameHWND);
            _assembly = Assembly.GetExecutingAssembly();
            // The attribute's value is upper-cased and put in braces, so a GUID given as a1b2…
            // becomes {A1B2…}; CreateRibbons receives this string.
            strAddInGUID = "{" + ((GuidAttribute)System.Attribute.GetCustomAttribute(typeof(AddInServer), typeof(GuidAttribute))).Value.ToUpper() + "}";
            TORDARIX_Utility.Log("Plot Addin: Activate");

            // Trial unless a full licence file validates (product 2, version 11, as the job server).
            try
            {
                TORDARIX_Utility.bIsTrial = !GalraNo.GalraNo.LoadFromFile(TORDARIX_Utility.LicencePath).ValidateFullLicence(2, 11, out string sMessage);
            }
            catch
            {
                // Any exception while loading or validating the licence, such as a missing or
                // unreadable file, ends here, so Activate carries on in trial mode instead of
                // failing.
                TORDARIX_Utility.bIsTrial = true;
            }

            // Each button is defined and then given its handler. Deactivate deletes the same
            // fields through an array, so a new button must be added to that array too.
            cmdPlot = AddCustomButtonDefinition("Plot", "Plot", Resources.Ribbon_Plot_Light_32);
            cmdPlot.OnExecute += cmdPlot_OnExecute;
            cmdPrintPDF = AddCustomButtonDefinition("PDF", "Convert to PDF", Resources.Ribbon_PrintPDF_Light_32);
            cmdPrintPDF.OnExecute += cmdPrintPDF_OnExecute;
            cmdPrintTIFF = AddCustomButtonDefinition("TIFF", "Convert to TIFF", Resources.Ribbon_PrintTIFF_Light_32);
            cmdPrintTIFF.OnExecute += cmdPrintTIFF_OnExecute;
            cmdPrintJPEG = AddCustomButtonDefinition("JPEG", "Convert to JPEG", Resources.Ribbon_PrintJPEG_Light_32);
            cmdPrintJPEG.OnExecute += cmdPrintJPEG_OnExecute;
            cmdPrintDWG = AddCustomButtonDefinition("DWG", "Convert to DWG", Resources.Ribbon_PrintDWG_Light_32);
            cmdPrintDWG.OnExecute += cmdPrintDWG_OnExecute;
            cmdPrintDXF = AddCustomButtonDefinition("DXF", "Convert to DXF", Resources.Ribbon_PrintDXF_Light_32);
            cmdPrintDXF.OnExecute += cmdPrintDXF_OnExecute;
            cmdPrintDWF = AddCustomButtonDefinition("DWF", "Convert to DWF", Resources.Ribbon_PrintDWF_Light_32);
            cmdPrintDWF.OnExecute += cmdPrintDWF_OnExecute;
            cmdPrintSTEP = AddCustomButtonDefinition("CAD", "Convert to CAD format", Resources.Ribbon_PrintSTEP_Light_32);
            cmdPrintSTEP.OnExecute += cmdPrintCAD_OnExecute;
            cmdPrintPlotter = AddCustomButtonDefinition("Plotter", "Print on plotter", Resources.Ribbon_PrintPlotter_Light_32);
            cmdPrintPlotter.OnExecute += cmdPrintPlotter_OnExecute;
            cmdPrintAutoConvert = AddCustomButtonDefinition("AutoConvert", "Convert to the configured formats", Resources.Ribbon_PrintAutoConvert_Light_32);
            cmdPrintAutoConvert.OnExecute += cmdAutoConvert_OnExecute;
            cmdConfiguration = AddCustomButtonDefinition("Configuration", "Configuration", Resources.Ribbon_Configuration_Light_32);
            cmdConfiguration.OnExecute += cmdConfiguration_OnExecute;
            cmdDetail = AddCustomButtonDefinition("Detail", "Detail", Resources.Ribbon_Detail_Light_32);
            cmdHelp = AddCustomButtonDefinition("Help", "Help", Resources.Ribbon_Help_Light_32);
            cmdHelp.OnExecute += cmdHelp_OnExecute;
            cmdShop = AddCustomButtonDefinition("Shop", "Online shop", Resources.Ribbon_Shop_Light_32);
            cmdShop.OnExecute += cmdOnlineShop_OnExecute;
            cmdSupport = AddCustomButtonDefinition("Support", "Support", Resources.Ribbon_Support_Light_32);
            cmdSupport.OnExecute += cmdSupport_OnExecute;
            cmdInfo = AddCustomButtonDefinition("Info", "Info", Resources.Ribbon_Info_Light_32);
            cmdInfo.OnExecute += cmdInfo_OnExecute;

            CreateRibbons(strAddInGUID);

            oAppEvents = InventorApplication.ApplicationEvents;
            // The handler is kept in a field so that Deactivate removes the very delegate that was
            // added.
            OnCloseDocumentEvent = OnCloseDocumentEventHandler;
            oAppEvents.OnCloseDocument += OnCloseDocumentEvent;
            oAppEvents.OnApplicationOptionChange += oAppEvents_OnApplicationOptionChange;
            userInterfaceEvents = InventorApplication.UserInterfaceManager.UserInterfaceEvents;
            userInterfaceEvents.OnEnvironmentChange += userInterfaceEvents_OnEnvironmentChange;

            // The hidden form receives the server's status messages and shows the popups: it needs
            // its window handle only, and is not shown, so that it covers nothing of the CAD window.
            dummyForm = new Dialogs.frmDummy(this);
            // Reading Handle is what creates the form's window without showing it; the local
            // itself is not used again.
            IntPtr dummyHandle = dummyForm.Handle;

            // The server starts last, once the hidden form that receives its status messages
            // exists.
            autoStartServer();
        }

        public void Deactivate()
        {
            autoShutdownServer();
            // Each event source is null-checked and then set to null, so a second Deactivate, or
            // one after an Activate that stopped early, skips what is already undone.
            if (oAppEvents != null)
            {
                oAppEvents.OnCloseDocument -= OnCloseDocumentEvent;
                oAppEvents.OnApplicationOptionChange -= oAppEvents_OnApplicationOptionChange;
                oAppEvents = null;
            }
            if (userInterfaceEvents != null)
            {
                userInterfaceEvents.OnEnvironmentChange -= userInterfaceEvents_OnEnvironmentChange;
                userInterfaceEvents = null;
            }
            if (dummyForm != null && !dummyForm.IsDisposed) dummyForm.Close();
            dummyForm = null;
            // With a null list, the empty list from ?? makes the loop run zero times instead of
            // throwing.
            foreach (RibbonPanel panel in ribbonPanels ?? new System.Collections.Generic.List<RibbonPanel>()) panel.Delete();
            foreach (RibbonTab tab in ribbonTabs ?? new System.Collections.Generic.List<RibbonTab>()) tab.Delete();
            foreach (ButtonDefinition button in new[] { cmdPlot, cmdPrintPDF, cmdPrintTIFF, cmdPrintJPEG, cmdPrintDWG, cmdPrintDXF, cmdPrintDWF, cmdPrintSTEP,
                         cmdPrintPlotter, cmdPrintAutoConvert, cmdConfiguration, cmdDetail, cmdHelp, cmdShop, cmdSupport, cmdInfo })
            {
                // Buttons that were never defined are null and are skipped.
                if (button != null) button.Delete();
            }
            ribbonPanels = null;
            ribbonTabs = null;
            TORDARIX_Utility.InvApp = null;
            InventorApplication = null;
            GC.Collect();
        }

        /// <summary>
        /// The running job servers (LorleZa). Under Mono every program's process bears the
        /// runtime's name, so there the server is the process that has LorleZa.exe loaded.
        /// </summary>
        private static Process[] GetServerProcesses()
        {
            if (Type.GetType("Mono.Runtime") == null)
                return Process.GetProcessesByName("LorleZa");
            return Process.GetProcesses().Where(p =>
            {
                // Reading another process's modules can throw, for example when access is denied
                // or the process has exited; such processes count as not being the server.
                try { return p.Modules.Cast<ProcessModule>().Any(m => m.ModuleName == "LorleZa.exe"); }
                catch { return false; }
            }).ToArray();
        }
    }
}
