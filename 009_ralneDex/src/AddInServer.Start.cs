/*
 * Connects the add-in to the host application and removes it again. Activate stores the
 * application and the add-in id, prepares logging, licence and data, and subscribes application
 * and document events. It then builds every button definition, places them on one ribbon tab of
 * panels, redraws their icons for the detected theme and optionally starts a local HTTP server.
 * Deactivate walks back through the same pieces, using the buttonIcons, ribbonTabs and
 * ribbonPanels lists filled during activation to know what to delete, and finally drops the shared
 * references.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ralneDex.Symbols;

namespace ralneDex
{
    /// <summary>
    /// The add-in's start and end as the host calls them: Activate sets the application, log,
    /// licence check, databases, application object, event handlers and the ribbon; Deactivate
    /// undoes them.
    /// </summary>
    public partial class AddInServer
    {
        /// <summary>
        /// The local API is started only when LAMBDASPECT_API is "1".
        /// </summary>
        private LambdaSpectHttpServer _httpServer = null;

        /// <summary>
        /// Each button with the name of its icon in RibbonIcons.
        /// </summary>
        private readonly List<KeyValuePair<Inventor.ButtonDefinition, string>> buttonIcons = new List<KeyValuePair<Inventor.ButtonDefinition, string>>();

        private Inventor.ButtonDefinition cmdSamples, cmdSystemTable, cmdAxes, cmdRayAnalysis, cmdLensCatalog, cmdLaserCatalog,
            cmdFresnel, cmdTir, cmdLightGuide, cmdIris, cmdPolarization, cmdSolarField, cmdPhotovoltaic, cmdConfigurations,
            cmdLicense, cmdPurchase, cmdRayFile, cmdRayLightSource;

        /// <summary>
        /// Kept so the exact handler attached to the active document's events can be detached when
        /// the document changes or the add-in unloads.
        /// </summary>
        private Inventor.DocumentEventsSink_OnChangeSelectSetEventHandler OnChangeSelectSet = null;

        /// <summary>
        /// Order matters here: the add-in id is set before the ribbon calls that pass it, buttons
        /// exist before the panels that list them, and icons are redrawn only after the theme flag
        /// has been read.
        /// </summary>
        public void Activate(Inventor.ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            InventorApplication = addInSiteObject.Application;
            FX64_Utility.InvApp = InventorApplication;
            // The id is the class's GuidAttribute value, upper-cased and wrapped in braces, and is
            // passed as the client id when tabs and panels are added; without that attribute the
            // cast yields null and this line throws.
            _addInGUID = "{" + ((GuidAttribute)System.Attribute.GetCustomAttribute(typeof(AddInServer), typeof(GuidAttribute))).Value.ToUpper() + "}";
            FX64_Utility.AddInGUID = _addInGUID;
            FX64_Utility.IsAddin = true;

            FX64_Utility.NextLog();
            InitLogFile();
            runlicencecheck();
            FX64_Utility.LoadDataBase();

            // The application object is published to the shared utility class so forms and
            // commands reach the same instance, and it exists before the handlers that call into
            // it are attached.
            LambdaSpectApplication = new FX64_LambdaSpectApplication();
            FX64_Utility.LambdaSpectApplication = LambdaSpectApplication;

            // Each handler is stored in a field before it is attached, so Deactivate detaches the
            // same delegates; the option-change handler is a method group, which still matches on
            // removal because delegates compare by method and target.
            InvAppEvents = InventorApplication.ApplicationEvents;
            OnActivateDocument = ApplicationEvents_OnActivateDocument;
            OnTerminateDocument = ApplicationEvents_OnTerminateDocument;
            OnApplicationReady = ApplicationEvents_OnReady;
            OnCloseDocument = ApplicationEvents_OnCloseDocument;
            OnSaveDocument = ApplicationEvents_OnSaveDocument;
            OnDocumentChange = ApplicationEvents_OnDocumentChange;
            InvAppEvents.OnActivateDocument += OnActivateDocument;
            InvAppEvents.OnTerminateDocument += OnTerminateDocument;
            InvAppEvents.OnReady += OnApplicationReady;
            InvAppEvents.OnCloseDocument += OnCloseDocument;
            InvAppEvents.OnSaveDocument += OnSaveDocument;
            InvAppEvents.OnApplicationOptionChange += InvAppEvents_OnApplicationOptionChange;
            OnChangeEventSubscription(true);

            // Buttons first draw their icons with the theme flag as it stands; SetButtonTheme
            // below redraws them all once the flag may have changed.
            CreateButtons();
            CreateRibbon();
            // Only hosts whose major version is above 24 are asked for their theme.
            if (InventorApplication.SoftwareVersion.Major > 24)
            {
                // Read late-bound through dynamic; any failure leaves the flag at its previous
                // value.
                try { bLightTheme = ((dynamic)InventorApplication).ThemeManager.ActiveTheme.Name == "LightTheme"; } catch { }
            }
            SetButtonTheme();

            if (Environment.GetEnvironmentVariable("LAMBDASPECT_API") == "1")
            {
                _httpServer = new LambdaSpectHttpServer();
                _httpServer.Start();
            }
        }

        public void Deactivate()
        {
            // Cleanup runs in one try block: a failure skips the remaining steps in it and is
            // logged, but the references after the catch are still cleared.
            try
            {
                // Disposing and nulling the server lets a later Activate create a new one.
                if (_httpServer != null) { _httpServer.Dispose(); _httpServer = null; }
                if (InvAppEvents != null)
                {
                    InvAppEvents.OnActivateDocument -= OnActivateDocument;
                    InvAppEvents.OnTerminateDocument -= OnTerminateDocument;
                    InvAppEvents.OnReady -= OnApplicationReady;
                    InvAppEvents.OnCloseDocument -= OnCloseDocument;
                    InvAppEvents.OnSaveDocument -= OnSaveDocument;
                    InvAppEvents.OnApplicationOptionChange -= InvAppEvents_OnApplicationOptionChange;
                    OnChangeEventSubscription(false);
                }
                if (DocumentEvents != null) { DocumentEvents.OnChangeSelectSet -= OnChangeSelectSet; DocumentEvents = null; }
                // The open forms are copied to a list because closing a form changes
                // Application.OpenForms during the loop; only forms whose type comes from this
                // add-in's assembly are closed.
                foreach (Form frm in Application.OpenForms.Cast<Form>().ToList())
                    if (!frm.IsDisposed && frm.GetType().Assembly == typeof(AddInServer).Assembly) frm.Close();
                // Each delete has its own try, so one panel, tab or button that cannot be removed
                // does not stop the rest.
                if (ribbonPanels != null) foreach (Inventor.RibbonPanel panel in ribbonPanels) try { panel.Delete(); } catch { }
                if (ribbonTabs != null) foreach (Inventor.RibbonTab tab in ribbonTabs) try { tab.Delete(); } catch { }
                foreach (var button in buttonIcons) try { button.Key.Delete(); } catch { }
                // Clearing the list keeps a later activation from redrawing or deleting
                // definitions that are already gone.
                buttonIcons.Clear();
                FX64_Utility.Log("Deactivate");
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
            FX64_Utility.LambdaSpectApplication = null;
            LambdaSpectApplication = null;
            InvAppEvents = null;
            _inventorApplication = null;
            // A forced collection followed by waiting for finalizers lets objects no longer
            // referenced be finalized before Deactivate returns.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// The application object learns of the document change; the selection events follow the
        /// active document.
        /// </summary>
        private void ApplicationEvents_OnActivateDocument(Inventor._Document DocumentObject, Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, out Inventor.HandlingCodeEnum HandlingCode)
        {
            // Before the switch, listeners are told of the change with the document that is still
            // active; nothing is raised when no document is open.
            if (BeforeOrAfter == Inventor.EventTimingEnum.kBefore)
            {
                if (InventorApplication.ActiveDocument != null)
                    LambdaSpectApplication.RaiseInventorActiveDocumentChangingEvent(InventorApplication.ActiveDocument);
            }
            else
            {
                FX64_Utility.Log("ApplicationEvents_OnActivateDocument; Inventor.EventTimingEnum.kAfter");
                // After the switch, the selection handler moves: it is detached from the previous
                // document's events, then a new delegate is attached to the new document's events
                // and stored for the next switch or Deactivate; without the detach, the previous
                // document would keep raising selection changes into this handler.
                if (DocumentEvents != null) DocumentEvents.OnChangeSelectSet -= OnChangeSelectSet;
                DocumentEvents = ((Inventor.Document)DocumentObject).DocumentEvents;
                OnChangeSelectSet = DocumentEvents_OnChangeSelectSet;
                DocumentEvents.OnChangeSelectSet += OnChangeSelectSet;
                // Changed is raised only after the selection events point at the new document.
                LambdaSpectApplication.RaiseInventorActiveDocumentChangedEvent((Inventor.Document)DocumentObject);
            }
            // Both phases report the event as handled.
            HandlingCode = Inventor.HandlingCodeEnum.kEventHandled;
        }

        /// <summary>
        /// One button: its definition with the icon drawn by RibbonIcons, its handler. The internal name is
        /// the icon name unless an id is given (icons that serve two buttons).
        /// </summary>
        private Inventor.ButtonDefinition Button(string displayName, string toolTip, string icon, Inventor.ButtonDefinitionSink_OnExecuteEventHandler onExecute, string id = null)
        {
            // The internal name is the id, or the icon name when no id is given, so an icon reused
            // by several buttons needs ids: "Source" serves the point source, ray file and ray
            // source buttons, whose internal names become Source, RayFile and RayLightSource.
            // Icons are drawn at 32 and 16 pixels, in the dark variant when the light-theme flag
            // is off.
            Inventor.ButtonDefinition button = AddCustomButtonDefinition(displayName, toolTip, id ?? icon, RibbonIcons.Create(icon, 32, !bLightTheme), RibbonIcons.Create(icon, 16, !bLightTheme));
            button.OnExecute += onExecute;
            // The pair records the icon name so SetButtonTheme can redraw, and Deactivate can
            // delete, every button made here.
            buttonIcons.Add(new KeyValuePair<Inventor.ButtonDefinition, string>(button, icon));
            return button;
        }

        /// <summary>
        /// Labels come either from string fields or are chosen inline by bGerman. Inline lambdas
        /// that open forms show them modelessly, owned by the host's main window, and most check
        /// IsAssemblyDocument first; configurations, samples, solar field and photovoltaic run
        /// without that check.
        /// </summary>
        private void CreateButtons()
        {
            cmdBrowser = Button("Browser", "Browser", "Browser", cmdBrowser_OnExecute);
            cmdStart = Button("Start", lightSimulation, "Simulation", cmdSimulation_OnExecute);
            cmdSettings = Button(settings, settings, "Settings", cmdGeneralSettings_OnExecute);
            cmdConfigurations = Button(bGerman ? "Konfigurationen" : "Configurations", bGerman ? "Konfigurationen" : "Configurations", "Configurations", c => new ralneDex.Dialogs.frmConfigurations().Show(FX64_Utility.InvMainFrame));
            cmdSamples = Button(bGerman ? "Beispiele" : "Samples", bGerman ? "Beispiele" : "Samples", "Samples", c => new ralneDex.Samples.frmSamples().Show(FX64_Utility.InvMainFrame));
            cmdSystemTable = Button(bGerman ? "Systemtabelle" : "System Table", bGerman ? "Systemtabelle" : "System Table", "SystemTable", c => { if (IsAssemblyDocument()) new ralneDex.Optics.frmSystem().Show(FX64_Utility.InvMainFrame); });
            cmdAxes = Button(bGerman ? "Optische Achse" : "Optical Axis", bGerman ? "Optische Achse" : "Optical Axis", "Axes", c => { if (IsAssemblyDocument()) new ralneDex.Optics.frmOpticalAxis(null).Show(FX64_Utility.InvMainFrame); });

            cmdAnimation = Button(simple_animation, animation, "AnimationSimple", cmdAnimation_OnExecute);
            cmdSerialSim = Button(parametric_animation, param, "AnimationParametric", cmdSerialSim_OnExecute);

            cmdRayAnalysis = Button(bGerman ? "Strahlanalyse" : "Ray Analysis", bGerman ? "Strahlanalyse" : "Ray Analysis", "RayAnalysis", c => { if (IsAssemblyDocument()) new ralneDex.Analysis.frmAnalysis().Show(FX64_Utility.InvMainFrame); });
            cmdAnalyseLastRays = Button(analyseLastRays, analyseLastRays, "AnalyseCurrent", cmdAnalyseLastRays_OnExecute);
            cmdAnalyseSelectedRays = Button(analyseSelectRays, analyseSelectRays, "AnalyseStored", cmdAnalyseSelectedRays_OnExecute);
            cmdRaysToWorkFeatures = Button(raysToWorkkfeatures, raysToWorkkfeaturesTT, "RaysToAxes", cmdRaysToWorkFeatures_OnExecute);
            cmdRayPart = Button(rayToPart, rayToPartTT, "RaysToPart", cmdRayPart_OnExecute);
            cmdRayFile = Button(saveRayFile, saveRaysToFile, "Source", cmdRayFile_OnExecute, "RayFile");

            cmdSolarField = Button(bGerman ? "Solarfeld" : "Solar Field", bGerman ? "Solarfeld" : "Solar Field", "SolarField", c => ralneDex.SolarField.SolarFieldCommands.ShowDialog());
            cmdPhotovoltaic = Button(bGerman ? "Photovoltaik" : "Photovoltaic", bGerman ? "Photovoltaik" : "Photovoltaic", "Photovoltaic", c => ralneDex.SolarPv.PvCommands.ShowDialog());

            cmdGpuInfo = Button("GPU Info", "GPU Info", "Gpu", cmdGpuInfo_OnExecute);
            cmdGeneralHelp = Button(help, help, "Help", cmdGeneralHelp_OnExecute);
            cmdSupport = Button("Support", "Support", "Support", cmdSupport_OnExecute);
            // One definition serves as both cmdInfo and cmdLicense; its tooltip stays "Info" in
            // both languages.
            cmdInfo = cmdLicense = Button(bGerman ? "Lizenz" : "License", "Info", "License", cmdInfo_OnExecute);
            cmdPurchase = Button(bGerman ? "Kaufen" : "Purchase", bGerman ? "Kaufen" : "Purchase", "Purchase", cmdOnlineShop_OnExecute);
            // Reuses the Support icon under the internal name SendAssembly, so it does not clash
            // with cmdSupport.
            cmdSendAssembly = Button(send_assembly, send_assembly_TT, "Support", cmdSendAssembly_OnExecute, "SendAssembly");

            cmdLensBiconvex = Button(sphere_biconvex, sphere_biconvex_tooltip, "SphBiconvex", cmdLensBiconvex_OnExecute);
            cmdLensConvex = Button(sphere_convex, sphere_convex_tooltip, "SphConvex", cmdLensConvex_OnExecute);
            cmdLensMeniscus = Button(sphere_meniscus, sphere_meniscus_tooltip, "SphMeniscus", cmdLensMeniscus_OnExecute);
            cmdLensConcave = Button(sphere_concave, sphere_concave_tooltip, "SphConcave", cmdLensConcave_OnExecute);
            cmdLensBiconcave = Button(sphere_biconcave, sphere_biconcave_tooltip, "SphBiconcave", cmdLensBiconcave_OnExecute);
            cmdLensBiconvex_cyl = Button(cylinder_biconvex, cylinder_biconvex_tooltip, "CylBiconvex", cmdLensBiconvex_cyl_OnExecute);
            cmdLensConvex_cyl = Button(cylinder_convex, cylinder_convex_tooltip, "CylConvex", cmdLensConvex_cyl_OnExecute);
            cmdLensMeniscus_cyl = Button(cylinder_meniscus, cylinder_meniscus_tooltip, "CylMeniscus", cmdLensMeniscus_cyl_OnExecute);
            cmdLensConcave_cyl = Button(cylinder_concave, cylinder_concave_tooltip, "CylConcave", cmdLensConcave_cyl_OnExecute);
            cmdLensBiconcave_cyl = Button(cylinder_biconcave, cylinder_biconcave_tooltip, "CylBiconcave", cmdLensBiconcave_cyl_OnExecute);
            cmdLensAsphereSimpleConvex = Button(asphere_simple_convex, asphere_simple_convex, "AsphConvex", cmdLensAsphereSimpleConvex_OnExecute);
            cmdLensAsphereSimpleBiconvex = Button(asphere_simple_biconvex, asphere_simple_biconvex, "AsphBiconvex", cmdLensAsphereSimpleBiconvex_OnExecute);
            cmdLensAsphereComplex = Button(asphere_complex, asphere_complex, "AsphComplex", cmdLensAsphereComplex_OnExecute);
            cmdAchromatic = Button(Achromatic, Achromatic, "Achromat", cmdAchromatic_OnExecute);
            cmdLensArray_Rect = Button(lensArrayRect, lensArrayRect, "LensArray", cmdLensArray_Rect_OnExecute);
            cmdLensCatalog = Button(bGerman ? "Linsenkatalog" : "Lens Catalog", bGerman ? "Linsenkatalog" : "Lens Catalog", "LensCatalog", c => { if (IsAssemblyDocument()) new ralneDex.Catalog.frmLensCatalog().Show(FX64_Utility.InvMainFrame); });
            // The Fresnel icon serves this button under the name PrilarixLens and the Fresnel
            // button below under its own name.
            cmdPrilarixLens = Button(prilarixLens, prilarixLens, "Fresnel", cmdPrilarixLens_OnExecute, "PrilarixLens");
            cmdFresnel = Button("Fresnel", "Fresnel", "Fresnel", c => { if (IsAssemblyDocument()) new ralneDex.Fresnel.frmFresnel().Show(FX64_Utility.InvMainFrame); });

            cmdPlanarLens = Button(plate, plate, "Cylinder", cmdPlanarLens_OnExecute);
            cmdBlock = Button(block, block, "Block", cmdBlock_OnExecute);
            cmdXCube = Button(XCube, XCube, "XCube", cmdXCube_OnExecute);
            cmdPrism = Button(prism, prism, "Prism", cmdPrism_OnExecute);
            cmdPentaPrism = Button(pentaPrism, pentaPrism, "Pentaprism", cmdPentaPrism_OnExecute);
            cmdTir = Button("TIR", "TIR", "Tir", c => { if (IsAssemblyDocument()) new ralneDex.Collimator.frmTir().Show(FX64_Utility.InvMainFrame); });
            cmdLightGuide = Button(bGerman ? "Lichtleiter" : "Light Guide", bGerman ? "Lichtleiter" : "Light Guide", "LightGuide", c => { if (IsAssemblyDocument()) new ralneDex.LightGuide.frmLightGuide().Show(FX64_Utility.InvMainFrame); });
            cmdIris = Button(bGerman ? "Blende" : "Iris", bGerman ? "Blende" : "Iris", "Iris", c => { if (IsAssemblyDocument()) new ralneDex.Accessories.frmIris().Show(FX64_Utility.InvMainFrame); });
            cmdPolarization = Button(bGerman ? "Polarisation" : "Polarization", bGerman ? "Polarisation" : "Polarization", "Polarization", c => { if (IsAssemblyDocument()) ralneDex.Polarization.frmPolarization.FromSelection().Show(FX64_Utility.InvMainFrame); });
            cmdParabola = Button(parabola, parabola, "Parabola", cmdParabola_OnExecute);
            cmdOffAxisParabola = Button(offAxisParabola, offAxisParabola, "OffAxis", cmdOffAxisParabola_OnExecute);
            cmdEllipse = Button("Ellipse", "Ellipse", "Ellipse", cmdEllipse_OnExecute);
            cmdGrating = Button(grating, grating, "Grating", cmdGrating_OnExecute);

            cmdPointLightSource = Button(pointLightSource, pointLightSource, "Source", cmdPointLightSource_OnExecute);
            cmd_LS_Template_rect = Button(custom_rectangular, custom_rectangular, "SourceRect", cmd_LS_Template_rect_OnExecute);
            cmd_LS_Template_round = Button(custom_circular, custom_circular, "SourceRound", cmd_LS_Template_round_OnExecute);
            cmdSunLightSource = Button(sun, sunTT, "SourceSun", cmdSunLightSource_OnExecute);
            cmdImageLightSource = Button(imageLightSource, imageLightSource, "SourceImage", cmdImageLightSource_OnExecute);
            cmdIESLightSource = Button(iesLightSource, iesLightSource, "SourceIes", cmdIESLightSource_OnExecute);
            cmdRayLightSource = Button(rayLightSource, rayLightSource, "Source", cmdRayLightSource_OnExecute, "RayLightSource");
            cmdLaserCatalog = Button(bGerman ? "Laserkatalog" : "Laser Catalog", bGerman ? "Laserkatalog" : "Laser Catalog", "LaserCatalog", c => { if (IsAssemblyDocument()) new ralneDex.Catalog.frmLaserCatalog().Show(FX64_Utility.InvMainFrame); });
            cmdDetectorPlanar = Button(detectorPlanar, detectorPlanar, "DetectorPlanar", cmdDetectorPlanar_OnExecute);
            cmdDetectorBox = Button(detectorBox, detectorBox, "DetectorBox", cmdDetectorBox_OnExecute);
        }

        /// <summary>
        /// The add-in's tab on the assembly ribbon with one panel per label group.
        /// </summary>
        private void CreateRibbon()
        {
            // Fresh lists record every tab and panel used, including ones looked up after a failed
            // add, so that Deactivate deletes them.
            ribbonTabs = new List<Inventor.RibbonTab>();
            ribbonPanels = new List<Inventor.RibbonPanel>();
            Inventor.Ribbon ribbon = InventorApplication.UserInterfaceManager.Ribbons["Assembly"];
            Inventor.RibbonTab tab;
            // If adding the tab throws, the catch looks up a tab by the same internal name; if
            // that lookup also fails, the exception leaves Activate.
            try { tab = ribbon.RibbonTabs.Add("FX64 LambdaSpect", "FX64_LambdaSpect:Tab", _addInGUID, "", false, false); }
            catch { tab = ribbon.RibbonTabs["FX64_LambdaSpect:Tab"]; }
            ribbonTabs.Add(tab);

            // Panels are created in this order, and each lists its buttons in argument order.
            Panel(tab, lightSimulation, "Simulation", cmdBrowser, cmdStart, cmdSamples, cmdSystemTable, cmdAxes, cmdConfigurations);
            Panel(tab, sphericallensesPanel, "SphericalLenses", cmdLensBiconvex, cmdLensConvex, cmdLensMeniscus, cmdLensConcave, cmdLensBiconcave);
            Panel(tab, cylindricallensesPanel, "CylindricalLenses", cmdLensBiconvex_cyl, cmdLensConvex_cyl, cmdLensMeniscus_cyl, cmdLensConcave_cyl, cmdLensBiconcave_cyl);
            Panel(tab, asphericallensesPanel, "AsphericalLenses", cmdLensAsphereSimpleConvex, cmdLensAsphereSimpleBiconvex, cmdLensAsphereComplex, cmdAchromatic, cmdLensArray_Rect, cmdLensCatalog, cmdPrilarixLens, cmdFresnel);
            Panel(tab, geometry, "Primitives", cmdPlanarLens, cmdBlock, cmdXCube, cmdPrism, cmdPentaPrism, cmdTir, cmdLightGuide, cmdIris, cmdPolarization, cmdGrating);
            Panel(tab, reflectors, "Reflectors", cmdParabola, cmdOffAxisParabola, cmdEllipse);
            Panel(tab, lightsources, "Sources", cmdPointLightSource, cmd_LS_Template_rect, cmd_LS_Template_round, cmdSunLightSource, cmdImageLightSource, cmdIESLightSource, cmdRayLightSource, cmdLaserCatalog);
            Panel(tab, detectors, "Detectors", cmdDetectorPlanar, cmdDetectorBox);
            Panel(tab, animation, "Animation", cmdAnimation, cmdSerialSim);
            Panel(tab, rays, "Rays", cmdRaysToWorkFeatures, cmdRayPart, cmdRayFile);
            Panel(tab, analyse, "Analyse", cmdRayAnalysis, cmdAnalyseLastRays, cmdAnalyseSelectedRays, cmdSolarField, cmdPhotovoltaic);
            Panel(tab, general, "General", cmdSettings, cmdGpuInfo, cmdGeneralHelp, cmdSupport, cmdLicense, cmdPurchase, cmdSendAssembly);
        }

        private void Panel(Inventor.RibbonTab tab, string displayName, string id, params Inventor.ButtonDefinition[] buttons)
        {
            Inventor.RibbonPanel panel;
            // As with the tab, a panel that cannot be added is looked up by its prefixed internal
            // name instead.
            try { panel = tab.RibbonPanels.Add(displayName, "FX64_LambdaSpect:Panel:" + id, _addInGUID, "", false); }
            catch { panel = tab.RibbonPanels["FX64_LambdaSpect:Panel:" + id]; }
            ribbonPanels.Add(panel);
            // Each button is added with its large icon and its text shown, after the panel's
            // existing controls.
            foreach (Inventor.ButtonDefinition button in buttons)
                panel.CommandControls.AddButton(button, true, true, "", false);
        }

        /// <summary>
        /// The icons of every button drawn again for the light or dark theme.
        /// </summary>
        private void SetButtonTheme()
        {
            // Each stored icon name is drawn again at 16 and 32 pixels and converted to the COM
            // picture type that the icon properties take; a failure is logged, and the loop
            // continues with the next button.
            foreach (var button in buttonIcons)
            {
                try
                {
                    button.Key.StandardIcon = (stdole.IPictureDisp)Microsoft.VisualBasic.Compatibility.VB6.Support.ImageToIPictureDisp(RibbonIcons.Create(button.Value, 16, !bLightTheme));
                    button.Key.LargeIcon = (stdole.IPictureDisp)Microsoft.VisualBasic.Compatibility.VB6.Support.ImageToIPictureDisp(RibbonIcons.Create(button.Value, 32, !bLightTheme));
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
        }
    }
}
