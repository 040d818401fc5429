/*
 * Builds and tears down the add-in's user interface in the host application. Activate keeps the
 * application object, hooks two application events and creates nine command buttons. It then
 * places the buttons on a tab on four ribbons and applies the theme icons. Deactivate undoes this
 * in reverse: it unhooks the events, closes any open dialogs, deletes the tabs and buttons, and
 * drops the shared references. The tab, panel and button fields are shared between both methods
 * and the theme helpers, so Activate must run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Inventor;
using VB6 = Microsoft.VisualBasic.Compatibility.VB6.Support;

namespace CalteNix
{
    /// <summary>
    /// Start and end of the add-in: the buttons of the command handlers, the ribbon tab that holds
    /// them, the application events, and the light/dark icons.
    /// </summary>
    public partial class StandardAddInServer
    {
        public void Activate(ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            invApp = addInSiteObject.Application;
            // The GUID becomes the client id of every tab and panel added below.
            _addInGUID = AddInGuid(GetType());
            TORDARIX_TMM_Inventor.InvApp = invApp;

            // The events object is kept in a field so Deactivate can unhook from the same
            // instance.
            InvAppEvents = invApp.ApplicationEvents;
            InvAppEvents.OnApplicationOptionChange += InvAppEvents_OnApplicationOptionChange;
            InvAppEvents.OnReady += ApplicationEvents_OnReady;

            // Each button gets its icon here as it is created; SetButtonTheme at the end assigns
            // the icons again from the current theme.
            cmdMain = AddCustomButtonDefinition(Main, Main, RibbonIcon("Main"));
            cmdMain.OnExecute += cmdTranslator_OnExecute;
            cmdDataBase = AddCustomButtonDefinition(Database, Database, RibbonIcon("Database"));
            cmdDataBase.OnExecute += cmdDataBase_OnExecute;
            cmdInsertTextbox = AddCustomButtonDefinition(InsertTextbox, InsertTextbox, RibbonIcon("InsertTextbox"));
            cmdInsertTextbox.OnExecute += cmdInsertTextbox_OnExecute;
            cmdSettings = AddCustomButtonDefinition(Settings, Settings, RibbonIcon("Settings"));
            cmdSettings.OnExecute += cmdSettings_OnExecute;
            cmdLogViewer = AddCustomButtonDefinition(LogViewer, LogViewer, RibbonIcon("LogViewer"));
            cmdLogViewer.OnExecute += cmdLogViewer_OnExecute;
            cmdSupport = AddCustomButtonDefinition(Support, Support, RibbonIcon("Support"));
            cmdSupport.OnExecute += cmdSupport_OnExecute;
            cmdGeneralHelp = AddCustomButtonDefinition(GeneralHelp, GeneralHelp, RibbonIcon("GeneralHelp"));
            cmdGeneralHelp.OnExecute += cmdGeneralHelp_OnExecute;
            cmdOnlineShop = AddCustomButtonDefinition(OnlineShop, OnlineShop, RibbonIcon("OnlineShop"));
            cmdOnlineShop.OnExecute += cmdOnlineShop_OnExecute;
            cmdInfo = AddCustomButtonDefinition(Info, Info, RibbonIcon("Info"));
            cmdInfo.OnExecute += cmdInfo_OnExecute;

            // One tab on the start, part, assembly and drawing ribbons; Insert Textbox only where
            // a drawing is active.
            ribbonTabs = new List<RibbonTab>();
            ribbonPanels = new List<RibbonPanel>();
            // Each ribbon has its own tab collection, so the same internal ids are reused on all
            // four. That gives four tabs in ribbonTabs and eight panels in ribbonPanels.
            foreach (string ribbonName in new[] { "ZeroDoc", "Part", "Assembly", "Drawing" })
            {
                RibbonTab tab = invApp.UserInterfaceManager.Ribbons[ribbonName].RibbonTabs.Add("TORDARIX TMM", "TORDARIX_TMM:ribbontab:main", _addInGUID, "", false, false);
                ribbonTabs.Add(tab);

                RibbonPanel panelTranslation = tab.RibbonPanels.Add(bGerman ? "Übersetzung" : "Translation", "TORDARIX_TMM:panel:translation", _addInGUID, "", false);
                panelTranslation.CommandControls.AddButton(cmdMain, true, true, "", false);
                panelTranslation.CommandControls.AddButton(cmdDataBase, true, true, "", false);
                // Only the drawing ribbon carries Insert Textbox, so its translation panel has
                // five buttons where the other ribbons have four.
                if (ribbonName == "Drawing") panelTranslation.CommandControls.AddButton(cmdInsertTextbox, true, true, "", false);
                panelTranslation.CommandControls.AddButton(cmdSettings, true, true, "", false);
                panelTranslation.CommandControls.AddButton(cmdLogViewer, true, true, "", false);
                ribbonPanels.Add(panelTranslation);

                RibbonPanel panelSupport = tab.RibbonPanels.Add("Support", "TORDARIX_TMM:panel:support", _addInGUID, "", false);
                panelSupport.CommandControls.AddButton(cmdSupport, true, true, "", false);
                panelSupport.CommandControls.AddButton(cmdGeneralHelp, true, true, "", false);
                panelSupport.CommandControls.AddButton(cmdOnlineShop, true, true, "", false);
                panelSupport.CommandControls.AddButton(cmdInfo, true, true, "", false);
                ribbonPanels.Add(panelSupport);
            }

            // This must come after all nine buttons exist, because SetButtonTheme sets icons on
            // every cmd field and would fail on a null one.
            SetButtonTheme();
        }

        public void Deactivate()
        {
            // The null check and the reset below make a second call skip the unhooking.
            if (InvAppEvents != null)
            {
                InvAppEvents.OnApplicationOptionChange -= InvAppEvents_OnApplicationOptionChange;
                InvAppEvents.OnReady -= ApplicationEvents_OnReady;
                InvAppEvents = null;
            }
            // Only dialogs that were opened and are not yet disposed are closed.
            foreach (Form dlg in new Form[] { mainDlg, frmDataBase, insertTextDlg, translationSettings })
            {
                if (dlg != null && !dlg.IsDisposed) dlg.Close();
            }
            // The empty fallback lets this loop run when Activate never built the list, or after
            // an earlier Deactivate has set it to null.
            foreach (RibbonTab tab in ribbonTabs ?? new List<RibbonTab>())
            {
                tab.Delete();
            }
            foreach (ButtonDefinition button in new[] { cmdMain, cmdDataBase, cmdInsertTextbox, cmdSettings, cmdLogViewer, cmdSupport, cmdGeneralHelp, cmdOnlineShop, cmdInfo })
            {
                if (button != null) button.Delete();
            }
            ribbonTabs = null;
            ribbonPanels = null;
            TORDARIX_TMM_Inventor.InvApp = null;
            invApp = null;
            _invMainFrame = null;
            // The collection runs right after the references above are dropped, so objects that
            // are no longer used are collected at once.
            GC.Collect();
        }

        /// <summary>
        /// The large and small icons of every button in the light or the dark set.
        /// </summary>
        private void SetButtonTheme()
        {
            // Each key must match the middle part of a resource name. For example, "Main" looks up
            // Ribbon_Main_Light_32 or Ribbon_Main_Dark_32.
            var buttons = new Dictionary<string, ButtonDefinition>
            {
                { "Main", cmdMain }, { "Database", cmdDataBase }, { "InsertTextbox", cmdInsertTextbox },
                { "Settings", cmdSettings }, { "LogViewer", cmdLogViewer }, { "Support", cmdSupport },
                { "GeneralHelp", cmdGeneralHelp }, { "OnlineShop", cmdOnlineShop }, { "Info", cmdInfo }
            };
            foreach (var button in buttons)
            {
                // A single 32-pixel picture is used as both the large and the standard icon.
                stdole.IPictureDisp icon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(RibbonIcon(button.Key));
                button.Value.LargeIcon = icon;
                button.Value.StandardIcon = icon;
            }
        }

        /// <summary>Ribbon_&lt;name&gt;_Light_32 or Ribbon_&lt;name&gt;_Dark_32 of the resources.</summary>
        private Bitmap RibbonIcon(string name)
        {
            // The name is built from the key, the theme and a size suffix: a light theme with
            // "Info" gives "Ribbon_Info_Light_32". A missing resource yields null from GetObject.
            return (Bitmap)Properties.Resources.ResourceManager.GetObject("Ribbon_" + name + (bLightTheme ? "_Light" : "_Dark") + "_32", Properties.Resources.Culture);
        }

        /// <summary>
        /// Icons embedded in the add-in assembly as PNG files.
        /// </summary>
        internal static class Image
        {
            /// <summary>
            /// The embedded image of that name (as it is or below the type's namespace) as a
            /// picture for a button; null when there is none.
            /// </summary>
            public static stdole.IPictureDisp GetResourceIcon(Assembly assembly, Type type, string resourceName)
            {
                // This early return keeps a null name away from GetManifestResourceStream in the
                // fallback lookup.
                if (resourceName == null) return null;
                // The namespace-qualified name is tried first, then the bare name. For a type in
                // namespace CalteNix and the name "x.png", that means "CalteNix.x.png" and then
                // "x.png".
                using (Stream stream = assembly.GetManifestResourceStream(type.Namespace + "." + resourceName) ?? assembly.GetManifestResourceStream(resourceName))
                {
                    if (stream == null) return null;
                    // The stream is disposed when the using block ends, right after the
                    // conversion.
                    return (stdole.IPictureDisp)VB6.ImageToIPictureDisp(new Bitmap(stream));
                }
            }
        }
    }
}
