/*
 * Integrates with Inventor as an add-in: it places shared button definitions on its own and
 * built-in ribbon panels, keeps their enabled state and icon theme in step with environment and
 * option events, and routes each button to an external program or to a conversion job. The Plot
 * button starts PeldaRix.exe with the active project and document, while the format buttons and
 * the close-document handler all go through createAutoConvertJob. That method makes sure a LorleZa
 * process is running, builds a Job from the settings in BrisaRo.xml with one output type switched
 * on, and writes it as XML into the IncomingJobs folder of the configured exchange directory.
 * State shared across calls lives in fields: the button definitions, the theme flag, the
 * per-drawing close list, the session answer to the convert-on-close prompt and the list of sent
 * jobs. CreateRibbons and SetButtonTheme read the button fields, so those definitions have to be
 * assigned before either runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using Inventor;
using RalmeNo;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using VB6 = Microsoft.VisualBasic.Compatibility.VB6.Support;
using Microsoft.VisualBasic;
using System.Reflection;
using System.Net;
using TORDARIX_Utility = RalmeNo.FX64_Utility;
using QuavoLix;
using Path = System.IO.Path;

namespace JalsaTro
{
    [GuidAttribute("C02A4863-450E-48EB-A616-04F4399EC969")]
    public partial class AddInServer : ApplicationAddInServer
    {
        /// <summary>
        /// Host application object. Every handler here reads ActiveDocument, CommandManager,
        /// UserInterfaceManager or DesignProjectManager through it, so it has to be set before any
        /// ribbon is built or any command fires.
        /// </summary>
        private Inventor.Application InventorApplication;

        #region Commands

        /// <summary>
        /// Client id passed to every ribbon tab, ribbon panel and button definition this class
        /// creates, so Inventor ties those controls to this add-in.
        /// </summary>
        private string strAddInGUID;

        /// <summary>
        /// Filled by CreateRibbons: one tab per main ribbon, plus the Plot panel of each tab and
        /// the two extra panels placed on built-in tabs.
        /// </summary>
        List<RibbonTab> ribbonTabs = null;
        List<RibbonPanel> ribbonPanels = null;

        Inventor.CommandBar MyCommandBar;
        Inventor.CommandBar MyPopUpAutoConvert;

        /// <summary>
        /// Each definition is one object that can sit on several panels at once, so setting Enabled
        /// or LargeIcon on it changes every copy on every ribbon.
        /// </summary>
        Inventor.ButtonDefinition cmdPlot;
        Inventor.ButtonDefinition cmdPrintTIFF;
        Inventor.ButtonDefinition cmdPrintPDF;
        Inventor.ButtonDefinition cmdPrintDWF;
        Inventor.ButtonDefinition cmdPrintDWG;
        Inventor.ButtonDefinition cmdPrintDXF;
        Inventor.ButtonDefinition cmdPrintSTEP;
        Inventor.ButtonDefinition cmdPrintJPEG;
        private Inventor.ButtonDefinition cmdPrintPlotter;
        private Inventor.ButtonDefinition cmdPrintAutoConvert;
        private Inventor.ButtonDefinition cmdConfiguration;
        private Inventor.ButtonDefinition cmdDetail;
        private Inventor.ButtonDefinition cmdShop = null;
        private Inventor.ButtonDefinition cmdSupport = null;
        private Inventor.ButtonDefinition cmdInfo = null;
        private Inventor.ButtonDefinition cmdHelp;
        /// <summary>
        /// Rebuilt on each pass of the ribbon loop whose ribbon name contains "drawing". The
        /// collection from that pass is reused after the loop for the split button on the drawing
        /// placement tab, so it has to be built before that code runs.
        /// </summary>
        private ObjectCollection converters;

        private System.Drawing.Image cmdPlotImage;
        private System.Drawing.Image cmdPlotImageLarge;
        private System.Drawing.Image cmdPredefinedImage;
        private System.Drawing.Image cmdPredefinedImageLarge;
        private System.Drawing.Image cmdDWGImage;
        private System.Drawing.Image cmdDWGImageLarge;
        private System.Drawing.Image cmdDWFImage;
        private System.Drawing.Image cmdDWFImageLarge;
        private System.Drawing.Image cmdDXFImage;
        private System.Drawing.Image cmdDXFImageLarge;
        private System.Drawing.Image cmdPDFImage;
        private System.Drawing.Image cmdPDFImageLarge;
        private System.Drawing.Image cmdTIFFImage;
        private System.Drawing.Image cmdTIFFImageLarge;
        private System.Drawing.Image cmdPlotterImage;
        private System.Drawing.Image cmdPlotterImageLarge;
        private System.Drawing.Image cmdConfigImage;
        private System.Drawing.Image cmdConfigImageLarge;
        private System.Drawing.Image cmdDetailImage;
        private System.Drawing.Image cmdDetailImageLarge;
        private System.Drawing.Image cmdHelpImage;
        private System.Drawing.Image cmdHelpImageLarge;
        private System.Drawing.Image cmdCADImageLarge;
        private System.Drawing.Image cmdCADImage;
        private System.Drawing.Image cmdJPEGImageLarge;
        private System.Drawing.Image cmdJPEGImage;
        private System.Drawing.Image cmdFeedbackImage;
        private System.Drawing.Image cmdFeedbackImageLarge;
        private System.Drawing.Image cmdPurchaseImage;
        private System.Drawing.Image cmdPurchaseImageLarge;
        private System.Drawing.Image cmdSupportImage;
        private System.Drawing.Image cmdSupportImageLarge;
        private System.Drawing.Image cmdInfoImage;
        private Dialogs.frmDummy dummyForm;

        #endregion

        private Assembly _assembly;

        /// <summary>
        /// The property's name equals its type, so under the C# member lookup rule for that case,
        /// Assembly.GetExecutingAssembly() in this class still binds to the static method of
        /// System.Reflection.Assembly rather than to this property.
        /// </summary>
        public Assembly Assembly
        {
            get { return _assembly; }
        }

        /// <summary>
        /// Supplies the localized texts for the help, server-start and convert-on-close error
        /// messages shown by this class.
        /// </summary>
        private FX64Language MyLanguage;

        /// <summary>
        /// The language helper is created and TORDARIX_Utility.NextLog is called before any other
        /// member runs, so later log calls and localized messages have what they need.
        /// </summary>
        public AddInServer()
        {
            MyLanguage = new FX64Language();
            TORDARIX_Utility.NextLog();            
        }

        #region additional ui controls
        private Inventor.ApplicationEvents oAppEvents = null;
        private Inventor.ApplicationEventsSink_OnReadyEventHandler OnReadyEvent = null;
        private Inventor.ApplicationEventsSink_OnCloseDocumentEventHandler OnCloseDocumentEvent = null;

        private Inventor.UserInterfaceEvents userInterfaceEvents = null;

        /// <summary>
        /// One entry per drawing seen by OnCloseDocumentEventHandler. An entry is added on the
        /// first close event for a path, marked Processed once a job has been queued for it, and
        /// removed again on the after-close event.
        /// </summary>
        SaveOnCloseList _saveOnCloseList = new SaveOnCloseList();

        /// <summary>
        /// Session-wide answer to the convert-on-close prompt. Unspecified means the next close
        /// still goes through the settings check and possibly the prompt; Yes and No skip both.
        /// </summary>
        private enum SaveOnClose
        {
            Yes = 0,
            No = 1,
            Unspecified = 2
        }

        #endregion

        /// <summary>
        /// Holds every job that createAutoConvertJob has written to the incoming folder. A job
        /// whose XML write failed is never added.
        /// </summary>
        public AutoConvertJobs SentConvertJobs
        {
            get { return _sentConvertJobs; }
            set { _sentConvertJobs = value; }
        }

        AutoConvertJobs _sentConvertJobs = new AutoConvertJobs();
        /// <summary>
        /// Starts as light. CreateRibbons and the option-change handler update it, and
        /// SetButtonTheme picks light or dark large icons from it.
        /// </summary>
        bool bLightTheme = true;
        private GalraNo.frmSoftwareInformation InfoDlg = null;

        /// <summary>
        /// Adds one tab with a Plot panel and a Support panel to each of four built-in ribbons,
        /// puts extra Plot panels on the drawing Place Views tab and the assembly Assemble tab, and
        /// then matches the icons to the current theme. An exception from any step is logged by the
        /// outer catch, which ends the rest of the setup.
        /// </summary>
        private void CreateRibbons(string strAddInGUID)
        {
            TORDARIX_Utility.Log("create UI controls: Ribbons");
            try
            {
                // Drawing comes before the placement-tab code after the loop, which depends on the
                // converters collection that only the Drawing pass builds.
                List<Ribbon> mainRibbons = new List<Ribbon>();
                mainRibbons.Add(InventorApplication.UserInterfaceManager.Ribbons["Assembly"]);
                mainRibbons.Add(InventorApplication.UserInterfaceManager.Ribbons["Drawing"]);
                mainRibbons.Add(InventorApplication.UserInterfaceManager.Ribbons["Part"]);
                mainRibbons.Add(InventorApplication.UserInterfaceManager.Ribbons["ZeroDoc"]);

                ribbonTabs = new List<RibbonTab>();
                
                ribbonPanels = new List<RibbonPanel>();

                foreach (Ribbon mainRibbon in mainRibbons)
                {
                    // If Add throws, for example because a tab with this internal name already
                    // exists, the tab is looked up by that name instead, so a second run reuses
                    // the same tab.
                    RibbonTab tabFx64Tab = null;
                    try
                    {
                        tabFx64Tab = mainRibbon.RibbonTabs.Add("*** TORDARIX Plot ***", "PeldaRix:ribbontab:main", strAddInGUID, "", false, false);
                    }
                    catch
                    {
                        tabFx64Tab = mainRibbon.RibbonTabs["PeldaRix:ribbontab:main"];
                    }
                    ribbonTabs.Add(tabFx64Tab);

                    // Same add-or-look-up pattern as the tab, keyed on the panel's internal name.
                    RibbonPanel panelPlot = null;
                    try
                    {
                        panelPlot = tabFx64Tab.RibbonPanels.Add("Plot", "PeldaRix:panel:general", strAddInGUID, "", false);
                    }
                    catch
                    {
                        panelPlot = tabFx64Tab.RibbonPanels["PeldaRix:panel:general"];
                    }
                    ribbonPanels.Add(panelPlot);

                    // An exception while adding buttons to one ribbon is logged and the loop goes
                    // on with the next ribbon, so one failing ribbon does not block the others.
                    try
                    {
                        // AddButton arguments: large icon, show text, no target control, not
                        // inserted before a target, so each button is appended at the end of the
                        // panel.
                        panelPlot.CommandControls.AddButton(cmdPlot, true, true, "", false);
                        panelPlot.CommandControls.AddButton(cmdConfiguration, true, true, "", false);
                        // ToLower makes the check case-insensitive, so only the ribbon whose
                        // internal name contains "drawing" gets Detail and the format split
                        // button.
                        if (mainRibbon.InternalName.ToLower().Contains("drawing"))
                        {
                            panelPlot.CommandControls.AddButton(cmdDetail, true, true, "", false);

                            ///Print Group
                            converters = InventorApplication.TransientObjects.CreateObjectCollection(null);
                            // Order of adding is the order inside the split button.
                            // AddSplitButtonMRU makes a split button whose face shows the most
                            // recently used of these commands, starting with the first one added.
                            converters.Add(cmdPrintPDF);
                            converters.Add(cmdPrintTIFF);
                            converters.Add(cmdPrintJPEG);
                            converters.Add(cmdPrintDWG);
                            converters.Add(cmdPrintDXF);
                            converters.Add(cmdPrintSTEP);
                            converters.Add(cmdPrintPlotter);
                            converters.Add(cmdPrintAutoConvert);
                            panelPlot.CommandControls.AddSplitButtonMRU(converters, true, false, "", false);
                        }

                        RibbonPanel panelSupport;

                        // Unlike the tab and the Plot panel, there is no lookup by name here. An
                        // exception from Add goes to the catch below, and the support buttons are
                        // then not added for that ribbon.
                        panelSupport = tabFx64Tab.RibbonPanels.Add("Support", "PeldaRix:panel:support", strAddInGUID, "", false);

                        panelSupport.CommandControls.AddButton(cmdHelp, true, true, "", false);
                        panelSupport.CommandControls.AddButton(cmdShop, true, true, "", false);
                        panelSupport.CommandControls.AddButton(cmdSupport, true, true, "", false);
                        panelSupport.CommandControls.AddButton(cmdInfo, true, true, "", false);
                    }
                    catch (Exception ex)
                    {
                        TORDARIX_Utility.Log(ex.ToString());
                    }
                }

                Inventor.Ribbon ribbonDrawing = InventorApplication.UserInterfaceManager.Ribbons["Drawing"];
                Inventor.RibbonPanel panelPlotterDrawing = null;
                try
                {
                    // Same add-or-look-up pattern, on the built-in drawing tab with internal name
                    // id_TabPlaceViews instead of the add-in's own tab.
                    panelPlotterDrawing = ribbonDrawing.RibbonTabs["id_TabPlaceViews"].RibbonPanels.Add("TORDARIX Plot", "TORDARIX:PeldaRix:PlotPanel_Drawing", strAddInGUID, "", false);
                }
                catch (Exception ex)
                {
                    panelPlotterDrawing = ribbonDrawing.RibbonTabs["id_TabPlaceViews"].RibbonPanels["TORDARIX:PeldaRix:PlotPanel_Drawing"];
                }
                panelPlotterDrawing.CommandControls.AddButton(cmdPlot, true, true, "", false);
                panelPlotterDrawing.CommandControls.AddButton(cmdDetail, true, true, "", false);
                // Arguments: large icon, no text, target control cmdDetail's internal name, not
                // inserted before it, so the split button is placed right after Detail on this
                // panel.
                panelPlotterDrawing.CommandControls.AddSplitButtonMRU(converters, true, false, cmdDetail.InternalName, false);
                ribbonPanels.Add(panelPlotterDrawing);

                Inventor.Ribbon ribbonAssembly = InventorApplication.UserInterfaceManager.Ribbons["Assembly"];
                Inventor.RibbonPanel panelPlotterAssembly = null;
                try
                {
                    // Same add-or-look-up pattern on the built-in assembly tab id_TabAssemble.
                    // Only Plot goes on this panel.
                    panelPlotterAssembly = ribbonAssembly.RibbonTabs["id_TabAssemble"].RibbonPanels.Add("TORDARIX Plot", "TORDARIX:PeldaRix:PlotPanel_Assembly", strAddInGUID, "", false);
                }
                catch (Exception ex)
                {
                    panelPlotterAssembly = ribbonAssembly.RibbonTabs["id_TabAssemble"].RibbonPanels["TORDARIX:PeldaRix:PlotPanel_Assembly"];
                }
                panelPlotterAssembly.CommandControls.AddButton(cmdPlot, true, true, "", false);
                ribbonPanels.Add(panelPlotterAssembly);

                // The version check keeps the theme lookup off hosts with major version 24 or
                // lower. Going through dynamic makes ThemeManager a runtime lookup, so the
                // compiled interop type does not need to declare it.
                if (InventorApplication.SoftwareVersion.Major > 24)
                {
                    dynamic inventor2024 = InventorApplication;
                    dynamic theme = inventor2024.ThemeManager.ActiveTheme;
                    String currentTheme = theme.Name;
                    // Case-insensitive substring test. For example, "LightTheme" gives true and
                    // "DarkTheme" gives false. The option-change handler instead compares the name
                    // exactly with "LightTheme", so both give the same result for those two names.
                    bLightTheme = currentTheme.ToLower().Contains("light");
                    SetButtonTheme();
                    RalmeNo.Log.Write("Inventor ThemeManager ActiveTheme: " + currentTheme);
                }
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("Exception in command bar code: " + ex.ToString());
            }
        }

        /// <summary>
        /// Uses one bitmap for both the small and the large icon.
        /// </summary>
        private ButtonDefinition AddCustomButtonDefinition(string displayName, string ToolTip, System.Drawing.Bitmap Image)
        {
            return AddCustomButtonDefinition(displayName, ToolTip, Image, Image);
        }
        /// <summary>
        /// The internal name is "PeldaRix:" followed by the tooltip with spaces replaced by
        /// underscores, so two buttons with the same tooltip collide. The tooltip is also used as
        /// the description text.
        /// </summary>
        private ButtonDefinition AddCustomButtonDefinition(string displayName, string ToolTip, System.Drawing.Bitmap LargeImage, System.Drawing.Bitmap SmallImage)
        {
            // For example, a tooltip of "Print PDF" gives the internal name "PeldaRix:Print_PDF".
            // Both bitmaps are converted to COM picture objects because the Inventor API takes
            // IPictureDisp. The small image comes before the large one in the argument order.
            return InventorApplication.CommandManager.ControlDefinitions.AddButtonDefinition(displayName, "PeldaRix:" + ToolTip.Replace(" ", "_"),
                        CommandTypesEnum.kQueryOnlyCmdType, strAddInGUID, ToolTip, ToolTip, VB6.ImageToIPictureDisp(SmallImage),
                        VB6.ImageToIPictureDisp(LargeImage), ButtonDisplayEnum.kDisplayTextInLearningMode);
        }


        /// <summary>
        /// Launches ElnoNo.exe with fixed leading arguments followed by the long plot
        /// version. The shop handler uses the same call with a trailing "1".
        /// </summary>
        public void cmdInfo_OnExecute(Inventor.NameValueMap Context)
        {
            TORDARIX_Utility.Log("cmdInfo");
            // ElnoNo.exe is looked up in the utility's system folder, not next to this assembly.
            // Process.Start returns without waiting for it.
            string infoExe = (System.IO.Path.Combine(TORDARIX_Utility.SystemFolder, "ElnoNo.exe"));
            Process.Start(new ProcessStartInfo(infoExe, "2 11 2022 " + RalmeNo.PeldaRixVersion.PlotVersionLong));
        }

        /// <summary>
        /// Same program and arguments as the info handler, with " 1" appended as one more argument.
        /// </summary>
        private void cmdOnlineShop_OnExecute(Inventor.NameValueMap Context)
        {
            string infoExe = (System.IO.Path.Combine(TORDARIX_Utility.SystemFolder, "ElnoNo.exe"));
            Process.Start(new ProcessStartInfo(infoExe, "2 11 2022 " + RalmeNo.PeldaRixVersion.PlotVersionLong + " 1"));
        }

        /// <summary>
        /// Opens a mail draft to the support address with recent log files attached. If anything
        /// throws, for example because the Log folder does not exist, it tries again with no
        /// attachments. If that also fails, it shows a message in German or English, chosen by the
        /// utility's language setting.
        /// </summary>
        private void cmdSupport_OnExecute(Inventor.NameValueMap Context)
        {
            try
            {
                // Log files are read from a "Log" folder next to the add-in assembly, top level
                // only, and only files ending in .txt.
                string logFilepath = System.IO.Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Log");

                TORDARIX_Email email = new TORDARIX_Email();
                email.AddRecipientTo("support@vendor.example");

                String[] jobServerFiles = Directory.GetFiles(logFilepath, "*.txt", SearchOption.TopDirectoryOnly);
                Dictionary<String, DateTime> filesMap = new Dictionary<string, DateTime>();
                foreach (String file in jobServerFiles)
                {
                    // GetFiles returns each path once, so Add cannot hit a duplicate key here.
                    filesMap.Add(file, System.IO.File.GetLastWriteTime(file));
                }
                if (filesMap.Count > 0)
                {
                    // Contains is case-sensitive and tests the whole path, not only the file name.
                    // Newest files come first, ordered by last write time.
                    String[] jobServerOrderedByTimeDescending = (from f in filesMap orderby f.Value descending where f.Key.Contains("JobServer") select f.Key).ToArray<string>();
                    String[] clientOrderedByTimeDescending = (from f in filesMap orderby f.Value descending where f.Key.Contains("Client") select f.Key).ToArray<string>();
                    // Caps the attachments at five per group. For example, 8 JobServer logs give
                    // the 5 newest, and 3 give all 3. Client logs are capped the same way below.
                    int number = jobServerOrderedByTimeDescending.Length;
                    if (jobServerOrderedByTimeDescending.Length > 5)
                        number = 5;

                    for (int i = 0; i < number; i++)
                    {
                        email.AddAttachment(jobServerOrderedByTimeDescending[i]);
                    }
                    number = clientOrderedByTimeDescending.Length;
                    if (clientOrderedByTimeDescending.Length > 5)
                        number = 5;

                    for (int i = 0; i < number; i++)
                    {
                        email.AddAttachment(clientOrderedByTimeDescending[i]);
                    }
                }

                // The subject carries the current date and time in the short formats of the
                // current culture.
                email.SendMailPopup("TORDARIX Plot Support " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(), string.Format("TORDARIX Plot Support", Environment.NewLine + Environment.NewLine) + Environment.NewLine);
            }
            catch
            {
                try
                {
                    TORDARIX_Email email = new TORDARIX_Email();
                    email.AddRecipientTo("support@vendor.example");
                    email.SendMailPopup("TORDARIX Plot Support " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(), "");
                }
                catch
                {
                    if (TORDARIX_Utility.Language == "Deutsch")
                    {
                        MessageBox.Show("TORDARIX Plot konnte nicht auf das Email Programm zugreifen. Sie können TORDARIX Software Solutions über die Email Addresse support@vendor.example erreichen", "Fehler beim Zugriff auf Email Programm", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("TORDARIX Plot failed to open the email client program. You can contact TORDARIX Software Solutions by writing an email to support@vendor.example", "Failed to open email client", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
        }

        /// <summary>
        /// After any environment switch, Detail and the eight commands in the format split button
        /// are enabled only in the environment named DLxDrawingEnvironment and disabled everywhere
        /// else. Plot and Configuration are not changed here. The event is left as not handled, so
        /// Inventor goes on with its own processing.
        /// </summary>
        private void userInterfaceEvents_OnEnvironmentChange(Inventor.UserInterfaceEnvironment Environment, Inventor.EnvironmentStateEnum EnvironmentState, Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;

            // Only the after-timing is acted on, so the buttons reflect the environment that is
            // already active.
            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                if (Environment.InternalName == "DLxDrawingEnvironment")
                {
                    cmdDetail.Enabled = true;
                    cmdPrintPDF.Enabled = true;
                    cmdPrintTIFF.Enabled = true;

                    cmdPrintDWG.Enabled = true;
                    cmdPrintJPEG.Enabled = true;
                    cmdPrintDXF.Enabled = true;
                    cmdPrintSTEP.Enabled = true;

                    cmdPrintPlotter.Enabled = true;
                    cmdPrintAutoConvert.Enabled = true;

                }
                else
                {
                    cmdDetail.Enabled = false;

                    cmdPrintPDF.Enabled = false;
                    cmdPrintTIFF.Enabled = false;

                    cmdPrintDWG.Enabled = false;
                    cmdPrintJPEG.Enabled = false;
                    cmdPrintDXF.Enabled = false;
                    cmdPrintSTEP.Enabled = false;

                    cmdPrintPlotter.Enabled = false;
                    cmdPrintAutoConvert.Enabled = false;
                }
            }

        }

        /// <summary>
        /// Passes the active design project and a document to PeldaRix.exe, each wrapped in double
        /// quotes. For an assembly, the assembly itself is passed. For a drawing that references
        /// more than one document, the first referenced .iam is passed if there is one; otherwise
        /// the drawing is passed. For any other document type, only the project is passed. If there
        /// is no active document, only the project is passed.
        /// </summary>
        private void cmdPlot_OnExecute(Inventor.NameValueMap Context)
        {
            StringBuilder sb = new StringBuilder();
            // Each path is wrapped in quotes so that a path containing spaces reaches PeldaRix.exe
            // as a single argument.
            sb.Append("\"");
            sb.Append(InventorApplication.DesignProjectManager.ActiveDesignProject.FullFileName);
            sb.Append("\"");
            if (InventorApplication.ActiveDocument is AssemblyDocument)
            {
                sb.Append(" \"");
                sb.Append(InventorApplication.ActiveDocument.FullFileName);
                sb.Append("\"");
            }
            else if (InventorApplication.ActiveDocument is DrawingDocument)
            {
                DrawingDocument doc = InventorApplication.ActiveDocument as DrawingDocument;
                if (doc.ReferencedDocumentDescriptors.Count > 1)
                {
                    // Any stops at the first .iam match, and First then fetches that same
                    // descriptor. The extension test is case-insensitive, so ".IAM" also matches.
                    if (doc.ReferencedDocumentDescriptors.OfType<Inventor.DocumentDescriptor>().Any(descriptor => descriptor.FullDocumentName.ToLower().EndsWith(".iam")) == true)
                    {
                        sb.Append(" \"");
                        string fullFilename = doc.ReferencedDocumentDescriptors.OfType<Inventor.DocumentDescriptor>().First(descriptor => descriptor.FullDocumentName.ToLower().EndsWith(".iam")).FullDocumentName;
                        sb.Append(fullFilename);
                        sb.Append("\"");
                    }
                    else
                    {
                        sb.Append(" \"");
                        sb.Append(InventorApplication.ActiveDocument.FullFileName);
                        sb.Append("\"");
                    }
                }
                else
                {
                    sb.Append(" \"");
                    sb.Append(InventorApplication.ActiveDocument.FullFileName);
                    sb.Append("\"");
                }
            }
            
            // PeldaRix.exe is expected next to the add-in assembly. Process.Start does not wait
            // for it, so the handler returns at once.
            var fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "PeldaRix.exe");
            Process.Start(new ProcessStartInfo(fileName, sb.ToString()));
        }

        /// <summary>
        /// Chooses which output type createAutoConvertJob switches on. Config leaves every
        /// Activated flag as it was stored in BrisaRo.xml, so the job produces whatever the
        /// configuration has enabled.
        /// </summary>
        enum EnumAutoConvertJob
        {
            DWG = 0,
            PDF,
            DXF,
            TIFF,
            CAD,
            JPEG,
            PRINT,
            Config,
            DWF,
        }


        /// <summary>
        /// The auto-convert button sends Config, so the job runs every format that is enabled in
        /// the stored settings.
        /// </summary>
        private void cmdAutoConvert_OnExecute(Inventor.NameValueMap Context)
        {
            this.createAutoConvertJob(EnumAutoConvertJob.Config, false, InventorApplication.ActiveDocument.FullFileName);
        }

        /// <summary>
        /// Each format button queues a job for the active document's file with CloseWhenDone false,
        /// so the document stays open. Only the job type differs between these handlers.
        /// </summary>
        private void cmdPrintDWG_OnExecute(Inventor.NameValueMap Context)
        {
            this.createAutoConvertJob(EnumAutoConvertJob.DWG, false, InventorApplication.ActiveDocument.FullFileName);
        }

        private void cmdPrintPDF_OnExecute(Inventor.NameValueMap Context)
        {
            this.createAutoConvertJob(EnumAutoConvertJob.PDF, false, InventorApplication.ActiveDocument.FullFileName);
        }

        private void cmdPrintDXF_OnExecute(Inventor.NameValueMap Context)
        {
            this.createAutoConvertJob(EnumAutoConvertJob.DXF, false, InventorApplication.ActiveDocument.FullFileName);
        }
        private void cmdPrintDWF_OnExecute(Inventor.NameValueMap Context)
        {
            this.createAutoConvertJob(EnumAutoConvertJob.DWF, false, InventorApplication.ActiveDocument.FullFileName);
        }

        private void cmdPrintTIFF_OnExecute(Inventor.NameValueMap Context)
        {
            this.createAutoConvertJob(EnumAutoConvertJob.TIFF, false, InventorApplication.ActiveDocument.FullFileName);
        }

        private void cmdPrintCAD_OnExecute(Inventor.NameValueMap Context)
        {
            this.createAutoConvertJob(EnumAutoConvertJob.CAD, false, InventorApplication.ActiveDocument.FullFileName);
        }

        private void cmdPrintJPEG_OnExecute(Inventor.NameValueMap Context)
        {
            this.createAutoConvertJob(EnumAutoConvertJob.JPEG, false, InventorApplication.ActiveDocument.FullFileName);
        }

        private void cmdPrintPlotter_OnExecute(Inventor.NameValueMap Context)
        {
            this.createAutoConvertJob(EnumAutoConvertJob.PRINT, false, InventorApplication.ActiveDocument.FullFileName);
        }

        /// <summary>
        /// The configuration window is shown modeless, with the Inventor main frame as its owner,
        /// so Inventor stays usable while it is open.
        /// </summary>
        private void cmdConfiguration_OnExecute(Inventor.NameValueMap Context)
        {
            BrisaRo.frmMain frmMain = new BrisaRo.frmMain(new string[0]);
            frmMain.Show(TORDARIX_Utility.InvMainFrame);
        }

        private void cmdHelp_OnExecute(Inventor.NameValueMap Context)
        {
            // StartApp resolves the help file from the add-in folder, and ErrorMsgHelp supplies
            // the text shown if the file is missing.
            StartApp("TORDARIX Plot.chm", "", MyLanguage.ErrorMsgHelp());
        }

        /// <summary>
        /// Member of the ApplicationAddInServer interface. It has an empty body, so no command ids
        /// are routed through it.
        /// </summary>
        public void ExecuteCommand(int CommandID)
        {
        }

        /// <summary>
        /// get automation object
        /// </summary>
        public object Automation
        {
            get
            {
                // Returning null exposes no automation object to other clients.
                return null;
            }
        }

        /// <summary>
        /// After an options change on hosts with major version above 24, reads the active theme
        /// name again and swaps the icons only when the light/dark state changed. For example, with
        /// bLightTheme true and the name now "DarkTheme", true != false holds, so it switches to
        /// dark icons. If the name is still "LightTheme", nothing is done.
        /// </summary>
        private void oAppEvents_OnApplicationOptionChange(Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {

            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                if (InventorApplication.SoftwareVersion.Major > 24)
                {
                    dynamic inventor2024 = InventorApplication;
                    dynamic theme = inventor2024.ThemeManager.ActiveTheme;
                    String currentTheme = theme.Name;
                    if (bLightTheme != (currentTheme == "LightTheme"))
                    {
                        bLightTheme = currentTheme == "LightTheme";
                        SetButtonTheme();
                        RalmeNo.Log.Write("Inventor ThemeManager ActiveTheme: " + currentTheme);
                    }
                }
            }
            // The out parameter has to be assigned on every path before returning, so it is set
            // after the branch. Not handled lets Inventor finish its own option processing.
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
        }

        /// <summary>
        /// Replaces only the large icons of all sixteen buttons with their light or dark 32-pixel
        /// resource; the small icons stay as they were created. Every button field has to be
        /// non-null before this runs.
        /// </summary>
        private void SetButtonTheme()
        {
            if (bLightTheme)
            {
                cmdPlot.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Plot_Light_32);
                cmdConfiguration.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Configuration_Light_32);
                cmdDetail.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Detail_Light_32);
                cmdPrintTIFF.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintTIFF_Light_32);
                cmdPrintPDF.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintPDF_Light_32);
                cmdPrintDWF.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintDWF_Light_32);
                cmdPrintDWG.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintDWG_Light_32);
                cmdPrintDXF.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintDXF_Light_32);
                cmdPrintSTEP.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintSTEP_Light_32);
                cmdPrintJPEG.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintJPEG_Light_32);
                cmdPrintPlotter.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintPlotter_Light_32);
                cmdPrintAutoConvert.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintAutoConvert_Light_32);
                cmdShop.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Shop_Light_32);
                cmdSupport.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Support_Light_32);
                cmdInfo.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Info_Light_32);
                cmdHelp.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Help_Light_32);
            }
            else
            {
                cmdPlot.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Plot_Dark_32);
                cmdConfiguration.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Configuration_Dark_32);
                cmdDetail.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Detail_Dark_32);
                cmdPrintTIFF.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintTIFF_Dark_32);
                cmdPrintPDF.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintPDF_Dark_32);
                cmdPrintDWF.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintDWF_Dark_32);
                cmdPrintDWG.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintDWG_Dark_32);
                cmdPrintDXF.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintDXF_Dark_32);
                cmdPrintSTEP.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintSTEP_Dark_32);
                cmdPrintJPEG.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintJPEG_Dark_32);
                cmdPrintPlotter.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintPlotter_Dark_32);
                cmdPrintAutoConvert.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_PrintAutoConvert_Dark_32);
                cmdShop.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Shop_Dark_32);
                cmdSupport.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Support_Dark_32);
                cmdInfo.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Info_Dark_32);
                cmdHelp.LargeIcon = (stdole.IPictureDisp)VB6.ImageToIPictureDisp(JalsaTro.Properties.Resources.Ribbon_Help_Dark_32);
            }
        }

        /// <summary>
        /// starts the specified program with optional parameters
        /// </summary>
        /// <param name="AppName"></param>
        /// <param name="NewArguments"></param>
        /// <param name="ErrorMessage"></param>
        private void StartApp(string AppName, string NewArguments, string ErrorMessage)
        {
            // The path is the folder of the assembly that defines this type, joined with AppName
            // by a backslash.
            string strAppLocation = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetAssembly(GetType()).Location) + "\\" + AppName;
            // Help files are taken from a sibling folder. For example, "...\System\TORDARIX
            // Plot.chm" becomes "...\HelpFiles\TORDARIX Plot.chm". Replace is case-sensitive and
            // changes every occurrence, which is why both the lower-case and the capitalised form
            // are listed.
            if (AppName.EndsWith(".chm"))
                strAppLocation = strAppLocation.Replace("\\system", "\\helpfiles").Replace("\\System", "\\HelpFiles");

            Process p = new Process();

            // A missing file shows the caller's message with the resolved path after it, so the
            // user can see where the file was expected. A failed start shows the exception text.
            if (System.IO.File.Exists(strAppLocation))
            {
                try
                {
                    p.StartInfo.FileName = strAppLocation;
                    p.StartInfo.Arguments = NewArguments;
                    p.Start();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "TORDARIX Plot Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(ErrorMessage + "\r" + strAppLocation, "TORDARIX Plot Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts LorleZa.exe only when AutoStartServer is exactly "true" in the config. Any
        /// failure shows the same start-failed message.
        /// </summary>
        private void autoStartServer()
        {
            String serverApp = "";
            TORDARIX_Utility.Log("Plot Addin: AutoStartServer");
            try
            {

                // Reads the AutoStartServer key from the StatusFolder section of the file at
                // CfgPath. Any exception here, including one from reading the config, ends up in
                // the outer catch.
                if (TORDARIX_Utility.getConfigKey("StatusFolder", "AutoStartServer", TORDARIX_Utility.CfgPath).Equals("true"))
                {
                    serverApp = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "LorleZa.exe");

                    Process p = new Process();

                    if (System.IO.File.Exists(serverApp))
                    {
                        try
                        {
                            p.StartInfo.FileName = serverApp;
                            p.Start();
                        }
                        catch
                        {
                            MessageBox.Show(MyLanguage.ErrorMsgServerStartFailed(), "TORDARIX Plot Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show(MyLanguage.ErrorMsgServerStartFailed(), "TORDARIX Plot Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(MyLanguage.ErrorMsgServerStartFailed(), "TORDARIX Plot Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                TORDARIX_Utility.Log("Plot Addin - AutoStartServer:" + ex.ToString());
            }
        }

        /// <summary>
        /// When AutoShutdownServer is "true", creates a file named Shutdown.xml in the same
        /// IncomingJobs folder that createAutoConvertJob writes job files into. Every exception is
        /// swallowed, so a failure here is silent.
        /// </summary>
        private void autoShutdownServer()
        {
            try
            {
                if (TORDARIX_Utility.getConfigKey("StatusFolder", "AutoShutdownServer", TORDARIX_Utility.CfgPath).Equals("true"))
                {
                    String string_exchangeDirectory = TORDARIX_Utility.getConfigKey("StatusFolder", "LocalServerExchangeDirectory", TORDARIX_Utility.CfgPath);
                    String string_Shutdownfile = System.IO.Path.Combine(string_exchangeDirectory, "IncomingJobs\\Shutdown.xml");
                    System.IO.File.Create(string_Shutdownfile);
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns false and shows a message when no server process is running after the wait, or
        /// when the special-case DXF check fails. It returns false silently when writing the job
        /// file fails. Otherwise it writes one job XML into the incoming folder, records the job in
        /// _sentConvertJobs and returns true.
        /// </summary>
        bool createAutoConvertJob(EnumAutoConvertJob docType, bool CloseWhenDone, string Filename)
        {
            int serverStartTryCounter = 10;
            bool bServerStarted = false;
            // If no LorleZa process is running, one is started and then polled once per
            // second, at most 10 times, so the wait is about 10 seconds. The check after the loop
            // decides the result, so a server that appears late in the loop still counts as
            // running.
            if (GetServerProcesses().Length == 0)
            {
                // Job Server noch nicht gestartet
                Process.Start(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "LorleZa.exe"));
                // Remembers that this call started the server. It is used further down to wait two
                // more seconds before the job file is written.
                bServerStarted = true;
                while (serverStartTryCounter > 0)
                {
                    if (GetServerProcesses().Length == 0)
                    {
                        System.Threading.Thread.Sleep(1000);
                        serverStartTryCounter--;
                    }
                    else
                        break;
                }
            }
            // This check is the result of the wait. A server that appeared during the loop, or one
            // that was already running, counts as running.
            if (GetServerProcesses().Length == 0)
            {
                string awaitingApproveMsg = "TORDARIX Plot Job Server could not be started automatically. The Job Server is required to execute the conversion/print jobs. Automatic conversion of File " + Filename + " cancelled!";
                if (TORDARIX_Utility.Language == "Deutsch")
                    awaitingApproveMsg = "TORDARIX Plot Job Server konnte nicht automatisch gestartet werden. Der Job Server wird benötigt um Konverter-/Druckaufträge auszuführen. Automatische Konvertierung der Datei " + Filename + " wurde abgebrochen!";

                MessageBox.Show(TORDARIX_Utility.InvMainFrame, awaitingApproveMsg, "TORDARIX Plot AutoConvert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                Job mJob = new Job();
                mJob.JobType = Job.EnumJobType.AutoConvert;

                // The exchange directory comes from the StatusFolder section of the config, and
                // incoming jobs go into its IncomingJobs subfolder.
                String string_exchangeDirectory = TORDARIX_Utility.getConfigKey("StatusFolder", "LocalServerExchangeDirectory", TORDARIX_Utility.CfgPath);
                String string_incomingDirectory = System.IO.Path.Combine(string_exchangeDirectory, "IncomingJobs");
                

                // The settings file is read again on every call, so changes saved from the
                // configuration window apply to the next job without a restart.
                FX64AutoConverterSettings autoConverterSettings = GalraNo.TORDARIX_Serialization.readXML<FX64AutoConverterSettings>(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\BrisaRo.xml");
                String specialCase = TORDARIX_Utility.getConfigKey("Extension", "SpecialCase", System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),"Config\\TORDARIX.ini"));
                mJob.CloseDocumentWhenDone = CloseWhenDone;

                // The Activated flags set by the switch below are set on the objects just read.
                // This method never writes them back to BrisaRo.xml.
                mJob.DWGSettings = autoConverterSettings.DwgSettings;
                mJob.DWFSettings = autoConverterSettings.DwfSettings;
                mJob.DXFSettings = autoConverterSettings.DxfSettings;
                mJob.DXFSettings.SpecialCase = specialCase;
                // The special-case value comes from TORDARIX.ini. This variant needs an explicit
                // custom DXF save path, so default-path and drawing-path settings are rejected
                // before anything is queued.
                if (specialCase == "AlneviaUndVogel")
                {
                    if (mJob.DXFSettings.UseDefaultSavePath || mJob.DXFSettings.SaveInDrawingPath || mJob.DXFSettings.CustomSavePath == "")
                    {
                        MessageBox.Show(TORDARIX_Utility.InvMainFrame, "Für die DXF Export Sonderbehandlung für Kühne+Vogel muss in der Konfiguration für DXF Export ein benutzerdefinierter Speicherpfad angegeben werden! Vorgang abgebrochen.", "TORDARIX Plot", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                mJob.PDFSettings = autoConverterSettings.PdfSettings;
                mJob.TIFFSettings = autoConverterSettings.TiffSettings;
                mJob.JPEGSettings = autoConverterSettings.JpegSettings;
                mJob.CADSettings = autoConverterSettings.CadSettings;
                mJob.Printer = autoConverterSettings.PlotterSettings;
                mJob.FileNameSchema = autoConverterSettings.FileNameSchema;
                mJob.NamingRule = autoConverterSettings.NamingRule;
                mJob.PrintTimeStamp = autoConverterSettings.PrintTimeStamp;
                mJob.PrintWatermark = autoConverterSettings.WatermarkActivated;
                mJob.WaterMarkDefinition = autoConverterSettings.Watermark;

                mJob.JobStatus = Job.EnumJobStatus.InQueue;

                // For a single-format job exactly one of the eight output flags ends up true. For
                // example, PDF sets PDFSettings.Activated and clears DWG, DWF, DXF, TIFF, JPEG,
                // CAD and printer. Config keeps the stored flags.
                switch (docType)
                {
                    case EnumAutoConvertJob.Config:
                        break;
                    case EnumAutoConvertJob.DWG:
                        mJob.DWGSettings.Activated = true;
                        mJob.DWFSettings.Activated = false;
                        mJob.DXFSettings.Activated = false;
                        mJob.PDFSettings.Activated = false;
                        mJob.TIFFSettings.Activated = false;
                        mJob.JPEGSettings.Activated = false;
                        mJob.CADSettings.Activated = false;
                        mJob.Printer.Activated = false;
                        break;
                    case EnumAutoConvertJob.DWF:
                        mJob.DWGSettings.Activated = false;
                        mJob.DWFSettings.Activated = true;
                        mJob.DXFSettings.Activated = false;
                        mJob.PDFSettings.Activated = false;
                        mJob.TIFFSettings.Activated = false;
                        mJob.JPEGSettings.Activated = false;
                        mJob.CADSettings.Activated = false;
                        mJob.Printer.Activated = false;
                        break;
                    case EnumAutoConvertJob.DXF:
                        mJob.DWGSettings.Activated = false;
                        mJob.DWFSettings.Activated = false;
                        mJob.DXFSettings.Activated = true;
                        mJob.PDFSettings.Activated = false;
                        mJob.TIFFSettings.Activated = false;
                        mJob.JPEGSettings.Activated = false;
                        mJob.CADSettings.Activated = false;
                        mJob.Printer.Activated = false;
                        break;
                    case EnumAutoConvertJob.PDF:
                        mJob.DWGSettings.Activated = false;
                        mJob.DWFSettings.Activated = false;
                        mJob.DXFSettings.Activated = false;
                        mJob.PDFSettings.Activated = true;
                        mJob.TIFFSettings.Activated = false;
                        mJob.JPEGSettings.Activated = false;
                        mJob.CADSettings.Activated = false;
                        mJob.Printer.Activated = false;
                        break;
                    case EnumAutoConvertJob.TIFF:
                        mJob.DWGSettings.Activated = false;
                        mJob.DWFSettings.Activated = false;
                        mJob.DXFSettings.Activated = false;
                        mJob.PDFSettings.Activated = false;
                        mJob.TIFFSettings.Activated = true;
                        mJob.JPEGSettings.Activated = false;
                        mJob.CADSettings.Activated = false;
                        mJob.Printer.Activated = false;
                        break;
                    case EnumAutoConvertJob.JPEG:
                        mJob.DWGSettings.Activated = false;
                        mJob.DWFSettings.Activated = false;
                        mJob.DXFSettings.Activated = false;
                        mJob.PDFSettings.Activated = false;
                        mJob.TIFFSettings.Activated = false;
                        mJob.JPEGSettings.Activated = true;
                        mJob.CADSettings.Activated = false;
                        mJob.Printer.Activated = false;
                        break;
                    case EnumAutoConvertJob.CAD:
                        mJob.DWGSettings.Activated = false;
                        mJob.DWFSettings.Activated = false;
                        mJob.DXFSettings.Activated = false;
                        mJob.PDFSettings.Activated = false;
                        mJob.TIFFSettings.Activated = false;
                        mJob.JPEGSettings.Activated = false;
                        mJob.CADSettings.Activated = true;
                        mJob.Printer.Activated = false;
                        break;
                    case EnumAutoConvertJob.PRINT:
                        mJob.DWGSettings.Activated = false;
                        mJob.DWFSettings.Activated = false;
                        mJob.DXFSettings.Activated = false;
                        mJob.PDFSettings.Activated = false;
                        mJob.TIFFSettings.Activated = false;
                        mJob.JPEGSettings.Activated = false;
                        mJob.CADSettings.Activated = false;
                        mJob.CADSettings.Activated = false;
                        mJob.Printer.Activated = true;
                        break;
                }

                // The job holds one drawing, the file passed in as Filename.
                mJob.DrawingFiles.Add(new InventorFile(Filename, 1));

                mJob.IsAutoConvertJob = true;
                mJob.ForceRefreshing = true;

                String jobName = DateTime.Now.Year.ToString();
                String temp = "";
                if (DateTime.Now.Month < 10)
                    temp = "0" + DateTime.Now.Month.ToString();
                else
                    temp = DateTime.Now.Month.ToString();
                jobName += temp;
                if (DateTime.Now.Day < 10)
                    temp = "0" + DateTime.Now.Day.ToString();
                else
                    temp = DateTime.Now.Day.ToString();
                jobName += temp;
                jobName += "_";
                if (DateTime.Now.Hour < 10)
                    temp = "0" + DateTime.Now.Hour.ToString();
                else
                    temp = DateTime.Now.Hour.ToString();
                jobName += temp;
                if (DateTime.Now.Minute < 10)
                    temp = "0" + DateTime.Now.Minute.ToString();
                else
                    temp = DateTime.Now.Minute.ToString();
                jobName += temp;
                if (DateTime.Now.Second < 10)
                    temp = "0" + DateTime.Now.Second.ToString();
                else
                    temp = DateTime.Now.Second.ToString();
                jobName += temp;
                jobName += "_";
                jobName += System.Net.Dns.GetHostName();
                jobName += "_";
                jobName += System.IO.Path.GetFileNameWithoutExtension(Filename);

                mJob.JobName = jobName;
                mJob.Immediately = true;
                mJob.ExecutionDate = DateTime.Now;

                // Replace changes every "IncomingJobs" in the path, so "X\IncomingJobs" becomes
                // "X\Jobs".
                mJob.ServerJobDirectory = string_incomingDirectory.Replace("IncomingJobs", "Jobs");

                // The target is DefaultConverterTarget resolved against the process's current
                // directory. If that setting is an absolute path, Path.Combine returns it
                // unchanged. With CreateJobSubFolder set, a folder named after the job is added
                // below it.
                if (autoConverterSettings.CreateJobSubFolder)
                    mJob.TargetDirectory = System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.CurrentDirectory, autoConverterSettings.DefaultConverterTarget) + "\\", jobName);
                else
                    mJob.TargetDirectory = System.IO.Path.Combine(System.Environment.CurrentDirectory, autoConverterSettings.DefaultConverterTarget);

                // The job file is named after the job, for example "<JobName>.xml" inside
                // IncomingJobs.
                string conversionfilename = System.IO.Path.Combine(string_incomingDirectory, mJob.JobName + ".xml");

                try
                {
                    // The extra two-second pause happens only when this call launched the server,
                    // giving the new process time before the job file appears.
                    if (bServerStarted)
                    {
                        Thread.Sleep(2000);
                    }
                    GalraNo.TORDARIX_Serialization.writeXML<Job>(mJob, conversionfilename);
                }
                catch
                {
                    // A failed write returns false without recording the job.
                    return false;
                }

                // A job is recorded only after its file has been written successfully.
                _sentConvertJobs.add(mJob);

                return true;
            }
        }

        /// <summary>
        /// Starts as Unspecified for every session. Only a Session-scope answer in the confirmation
        /// dialog changes it.
        /// </summary>
        SaveOnClose _saveOnClose = SaveOnClose.Unspecified;

        /// <summary>
        /// Handles only drawings. Before a drawing closes, if convert-on-close is enabled and not
        /// yet done for it, decides whether to convert, either from the session answer, by
        /// prompting, or directly. After a job is queued with CloseDocumentWhenDone true, the close
        /// is cancelled and the drawing is marked Processed, so a later close event for it skips
        /// conversion. Exceptions are swallowed, so a failure never blocks closing.
        /// </summary>
        private void OnCloseDocumentEventHandler(_Document oDocument, string FullDocumentName, EventTimingEnum oTiming, NameValueMap oValueMap, out Inventor.HandlingCodeEnum oHandling)
        {
            oHandling = HandlingCodeEnum.kEventHandled;

            SaveOnCloseDocument doc;
            bool processed = false;
            try
            {
                if (oDocument.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                {
                    // The list is keyed by full document name. A drawing seen for the first time
                    // gets a new entry marked not processed, so doc is never null below.
                    doc = _saveOnCloseList.getDocumentByName(FullDocumentName);
                    if (doc != null)
                    {
                        if (doc.Processed == true)
                            processed = true;
                    }
                    else
                    {
                        doc = new SaveOnCloseDocument(FullDocumentName);
                        doc.Processed = false;
                        _saveOnCloseList.addDocument(doc);
                    }

                    if (oTiming == EventTimingEnum.kBefore)
                    {
                        if (!processed)
                        {
                            // The settings are read again on every close, so a Permanent answer
                            // written below applies from the next close on.
                            String str_xmlConfigFile = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\BrisaRo.xml";

                            FX64AutoConverterSettings autoConverterSettings = GalraNo.TORDARIX_Serialization.readXML<FX64AutoConverterSettings>(str_xmlConfigFile);
                            if (autoConverterSettings.CreateOnClose)
                            {
                                bool execute = false;

                                switch (_saveOnClose)
                                {
                                    case SaveOnClose.Yes:
                                        execute = true;
                                        break;
                                    case SaveOnClose.No:
                                        execute = false;
                                        break;
                                    case SaveOnClose.Unspecified:
                                        // The dialog is shown when confirmation is requested or
                                        // when TORDARIX_Utility.bIsTrial is set. In that second
                                        // case it is shown even after a Permanent yes has turned
                                        // confirmation off. With neither set, conversion runs
                                        // without asking.
                                        if ((autoConverterSettings.RequestCreateOnCloseConfirmation) ||
                                            (TORDARIX_Utility.bIsTrial))
                                        {
                                            frmConvertOnCloseConfirmation frmAsk = new frmConvertOnCloseConfirmation(FullDocumentName);
                                            frmAsk.ShowDialog(TORDARIX_Utility.InvMainFrame);
                                            execute = frmAsk.MessageResult == frmConvertOnCloseConfirmation.ResultEnum.Yes;
                                            // Session stores the answer for later closes in this
                                            // run. Permanent writes it to BrisaRo.xml: yes stops
                                            // future prompts, no turns convert-on-close off. Once,
                                            // or any other value, changes nothing.
                                            switch (frmAsk.MessageResultScope)
                                            {
                                                case frmConvertOnCloseConfirmation.ResultScopeEnum.Session:
                                                    _saveOnClose = (execute) ? SaveOnClose.Yes : SaveOnClose.No;
                                                    break;
                                                case frmConvertOnCloseConfirmation.ResultScopeEnum.Permanent:
                                                    if (execute)
                                                    {
                                                        autoConverterSettings.RequestCreateOnCloseConfirmation = false;
                                                    }
                                                    else
                                                    {
                                                        autoConverterSettings.CreateOnClose = false;
                                                    }
                                                    GalraNo.TORDARIX_Serialization.writeXML<FX64AutoConverterSettings>(autoConverterSettings, str_xmlConfigFile);
                                                    break;
                                                case frmConvertOnCloseConfirmation.ResultScopeEnum.Once:
                                                default:
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            execute = true;
                                        }
                                        break;
                                }

                                if (execute)
                                {
                                    // The job runs with the stored format selection and
                                    // CloseWhenDone true.
                                    if (createAutoConvertJob(EnumAutoConvertJob.Config, true, oDocument.FullFileName))
                                    {
                                        // Cancelling keeps the drawing open for the queued job.
                                        // Processed makes the next close of this drawing pass
                                        // straight through.
                                        oHandling = HandlingCodeEnum.kEventCanceled;
                                        doc.Processed = true;
                                    }
                                    else
                                    {
                                        // When queueing fails, this message is shown and the
                                        // handling code stays kEventHandled, without the cancel.
                                        MessageBox.Show(MyLanguage.MessageConvertOnCloseFailed(oDocument.FullFileName), "TORDARIX Plot AutoConvert", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                        }
                    }
                    else if (oTiming == EventTimingEnum.kAfter)
                    {
                        // Removing the entry after the close means the same file, when reopened
                        // and closed later, goes through the check again.
                        _saveOnCloseList.removeDocumentByName(FullDocumentName);
                    }
                }
            }
            catch { }
        }
    }
}
