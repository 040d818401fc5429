using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Inventor;
using ralneDex.Browser;
using ralneDex.Classes;
using ralneDex.Controls;
using ralneDex.Dialogs;

namespace ralneDex
{
    /// <summary>
    /// The add-in's application object (also named TORDARIX_LambdaSpectApplication and
    /// FenvoZaApplication): it holds the general and simulation settings, the open dialogs, the
    /// simulation with its stored steps per assembly, the detectors, and raises the document and
    /// simulation events the dialogs listen to. The add-in creates one in Activate and hands it to
    /// FX64_Utility.LambdaSpectApplication.
    /// </summary>
    public class FX64_LambdaSpectApplication
    {
        /// <summary>
        /// The dialogs' colour scheme; the settings dialog and the callers that compare with 0
        /// take 0 as dark.
        /// </summary>
        public enum eBackColorStyle
        {
            DarkBackColor = 0,
            LightBackColor = 1,
            Light = LightBackColor,
            LIGHT = LightBackColor,
            Elegant = LightBackColor,
            Dark = DarkBackColor,
            DARK = DarkBackColor,
            dark = DarkBackColor,
            eDark = DarkBackColor,
            EbonyStyle = DarkBackColor,
        }

        public enum BeforeOrAfterEnum { Before, After }

        public enum eSelectionBehavior { OpenDialog, SelectOnly }

        public delegate void InventorActiveDocumentChangedEventHandler(Document ActiveDocument);
        public delegate void InventorActiveDocumentChangingEventHandler(Document ActiveDocument);
        public delegate void AssemblyDirtyChangedEventHandler(bool nowDirty);
        public delegate void LightSimCalculationEventHandler(BeforeOrAfterEnum BeforeOrAfter);
        public delegate void SpectrumListChangedEventHandler();

        public event InventorActiveDocumentChangedEventHandler InventorActiveDocumentChangedEvent;
        public event InventorActiveDocumentChangingEventHandler InventorActiveDocumentChangingEvent;
        public event AssemblyDirtyChangedEventHandler AssemblyDirtyChanged;
        public event LightSimCalculationEventHandler LightSimCalculationEvent;
        public event SpectrumListChangedEventHandler SpectrumListChanged;

        private FX64_GeneralSettings _generalSettings = new FX64_GeneralSettings();
        private FX64_LightSimSettings _simulationSettings = new FX64_LightSimSettings();
        private FX64_AnimationSettings _animationSettings = new FX64_AnimationSettings();
        private bool _assemblyDirty = false;
        private readonly Dictionary<AssemblyDocument, int> _selectedStep = new Dictionary<AssemblyDocument, int>();

        public frmBrowserDialog BrowserDialog = null;
        public frmContentCenter ContentCenterDlg = null;
        public frmAnimation AnimationDlg = null;
        public frmSerialSimulation SerialSimDlg = null;
        public frmDetectorMap DetectorDlg = null;
        public Form SimulationSettingsDlg = null;
        public List<Form> OpenForms = new List<Form>();
        public FX64_LightSimClass Simulation = null;
        public Dictionary<AssemblyDocument, List<FX64_SimulationResultData>> SimulationStepData = new Dictionary<AssemblyDocument, List<FX64_SimulationResultData>>();
        public Dictionary<string, FX64_DetectorClass> Detectors = new Dictionary<string, FX64_DetectorClass>();
        public bool LightSourcesChanged = true;
        public bool bIgnoreStepIndexChangedEvent = false;
        public ResourceManager rm = new ResourceManager("ralneDex.Resources.commonStrings", typeof(FX64_LambdaSpectApplication).Assembly);

        /// <summary>
        /// The general settings are read from the settings folder when the object is created.
        /// </summary>
        public FX64_LambdaSpectApplication()
        {
            try
            {
                if (System.IO.File.Exists(GeneralSettingsPath))
                    _generalSettings.LoadSettings(GeneralSettingsPath);
                _simulationSettings = new FX64_LightSimSettings(_generalSettings.SimulationDefaultSettings);
            }
            catch (Exception ex) { FX64_Utility.LogException(ex); }
            FX64_Utility.BackColorStyle = _generalSettings.BackColorStyle;
        }

        internal static string GeneralSettingsPath => System.IO.Path.Combine(FX64_Utility.SystemFolder, "Settings", "GeneralSettings.xml");

        /// <summary>
        /// A new settings object is stored at once, so it holds at the next start.
        /// </summary>
        public FX64_GeneralSettings GeneralSettings
        {
            get { return _generalSettings; }
            set
            {
                _generalSettings = value;
                FX64_Utility.BackColorStyle = value.BackColorStyle;
                try
                {
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(GeneralSettingsPath));
                    _generalSettings.SaveSettings(GeneralSettingsPath);
                }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }
        }

        public FX64_LightSimSettings SimulationSettings
        {
            get { return _simulationSettings; }
            set { _simulationSettings = value; }
        }

        public FX64_AnimationSettings AnimationSettings
        {
            get { return _animationSettings; }
            set { _animationSettings = value; }
        }

        public bool AssemblyDirty
        {
            get { return _assemblyDirty; }
            set
            {
                bool changed = _assemblyDirty != value;
                _assemblyDirty = value;
                if (changed) AssemblyDirtyChanged?.Invoke(value);
            }
        }

        public bool UsesClassicBrowser => GeneralSettings.UseClassicBrowser;

        /// <summary>
        /// The browser that is shown: the classic browser dialog, else null.
        /// </summary>
        public Form ShownBrowser => (BrowserDialog != null && !BrowserDialog.IsDisposed && BrowserDialog.Visible) ? BrowserDialog : null;

        /// <summary>
        /// Opens the classic browser dialog (or brings it back), or the dockable browser when the
        /// classic one is not chosen.
        /// </summary>
        public void OpenBrowser()
        {
            if (!UsesClassicBrowser)
            {
                ShowDockableBrowser();
                return;
            }
            if (BrowserDialog == null || BrowserDialog.IsDisposed)
            {
                BrowserDialog = new frmBrowserDialog();
            }
            BrowserDialog.Show(FX64_Utility.InvMainFrame);
        }

        // The dockable browser is WPF: its type is loaded only when it is called, so the classic
        // browser works where WPF does not run (Mono).
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowDockableBrowser() { OpticalBrowserController.Show(FX64_Utility.InvApp, AddInServer.AddInGUID); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void HideDockableBrowser() { OpticalBrowserController.Hide(); }

        public void ShowBrowser()
        {
            OpenBrowser();
        }

        /// <summary>
        /// Called after the browser setting changed: the one browser not chosen is closed, the
        /// chosen one opened.
        /// </summary>
        public void SwitchBrowser()
        {
            if (UsesClassicBrowser)
            {
                HideDockableBrowser();
            }
            else if (BrowserDialog != null && !BrowserDialog.IsDisposed)
            {
                BrowserDialog.Close();
                BrowserDialog = null;
            }
            if (FX64_Utility.InvApp.ActiveDocument is AssemblyDocument) OpenBrowser();
        }

        /// <summary>
        /// Builds a new simulation from the light sources of the active assembly and the current
        /// simulation settings.
        /// </summary>
        public void PrepareSimulation()
        {
            if (Simulation == null || LightSourcesChanged)
            {
                Simulation = new FX64_LightSimClass(CollectLightSources(), SimulationSettings);
                LightSourcesChanged = false;
            }
        }

        /// <summary>
        /// The light sources of the browser's source folders, in tree order: a face source from its
        /// editor, a component source (IES, point, image) read from its occurrence; then the ray
        /// sources of the assembly, which the browser does not list. Sun sources are GPU-only.
        /// </summary>
        private List<FX64_ILightSource> CollectLightSources()
        {
            List<FX64_ILightSource> sources = new List<FX64_ILightSource>();
            if (BrowserDialog == null || BrowserDialog.IsDisposed) return sources;
            foreach (ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum key in new[] {
                ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSource,
                ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES,
                ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage,
                ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourcePoint })
            {
                if (!BrowserDialog.trvContentList.Folders.ContainsKey(key)) continue;
                foreach (var item in BrowserDialog.trvContentList.Folders[key].Items)
                {
                    ComponentOccurrence occ = (item.Tag as FX64_OpticalBrowserItem)?.InventorObject as ComponentOccurrence;
                    try
                    {
                        if (item.TaggedForm is frmCustomLightSource form && form.LightSource != null) sources.Add(form.LightSource);
                        else if (occ != null && key == ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceIES) sources.Add(new FX64_LightSourceIES(occ));
                        else if (occ != null && key == ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourcePoint) sources.Add(new FX64_LightSourcePoint(occ));
                        else if (occ != null && key == ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSourceImage) sources.Add(new FX64_LightSourceImage(occ));
                    }
                    catch (Exception ex) { FX64_Utility.LogException(ex); }
                }
            }
            if (FX64_Utility.InvApp.ActiveDocument is AssemblyDocument asm)
                foreach (ComponentOccurrence occ in asm.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_Type", "Ray").OfType<ComponentOccurrence>())
                {
                    if (occ.Suppressed) continue;
                    var ray = new FX64_LightSourceRay { LightSourceOccurrence = occ };
                    ray.InitializeFromOccurrence(occ);
                    sources.Add(ray);
                }
            return sources;
        }

        /// <summary>
        /// Prepares the simulation and runs it; the result of the run, or null.
        /// </summary>
        public FX64_SimulationResultData StartSimulation(Process calculationStopper, bool saveClientGraphics, double serialSimulationStep, string animationFolder, bool prepare)
        {
            if (prepare || Simulation == null) { LightSourcesChanged = true; PrepareSimulation(); }
            return Simulation.Run(saveClientGraphics, calculationStopper, animationFolder, serialSimulationStep < 0 ? double.NaN : serialSimulationStep);
        }

        public int GetSelectedSimulationStepIndex(AssemblyDocument asmDoc)
        {
            if (asmDoc == null || !SimulationStepData.ContainsKey(asmDoc) || SimulationStepData[asmDoc].Count == 0) return -1;
            if (_selectedStep.TryGetValue(asmDoc, out int idx) && idx < SimulationStepData[asmDoc].Count) return idx;
            return 0;
        }

        public void SetSelectedSimulationStepIndex(AssemblyDocument asmDoc, int index)
        {
            if (asmDoc != null) _selectedStep[asmDoc] = index;
        }

        /// <summary>
        /// Drops the detectors whose face or occurrence no longer carries the detector attribute.
        /// </summary>
        public void ValidateDetectors()
        {
            foreach (string id in Detectors.Keys.ToList())
            {
                try
                {
                    FX64_DetectorClass detector = Detectors[id];
                    if (detector == null || detector.DetectorFace == null || !detector.DetectorFace.InventorFaceProxy.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
                        Detectors.Remove(id);
                }
                catch
                {
                    Detectors.Remove(id);
                }
            }
        }

        public void RaiseLightSimCalculationEvent(BeforeOrAfterEnum BeforeOrAfter) => LightSimCalculationEvent?.Invoke(BeforeOrAfter);

        public void RaiseSpectrumListChangedEvent() => SpectrumListChanged?.Invoke();

        public void RaiseInventorActiveDocumentChangedEvent(Document ActiveDocument) => InventorActiveDocumentChangedEvent?.Invoke(ActiveDocument);

        public void RaiseInventorActiveDocumentChangingEvent(_Document ActiveDocument) => InventorActiveDocumentChangingEvent?.Invoke(ActiveDocument as Document);

        /// <summary>
        /// The settings files of a document lie beside it: "&lt;name&gt;.lssim.xml" and
        /// "&lt;name&gt;.lsanim.xml". An unsaved document has none.
        /// </summary>
        private static string SettingsFile(Document doc, string kind)
        {
            if (doc == null || string.IsNullOrEmpty(doc.FullFileName)) return null;
            return System.IO.Path.ChangeExtension(doc.FullFileName, kind + ".xml");
        }

        /// <summary>
        /// The document's simulation settings, else a copy of the defaults of the general settings;
        /// either way on the session's engine.
        /// </summary>
        public FX64_LightSimSettings LoadSimulationSettingsFromFile(Document doc)
        {
            string path = SettingsFile(doc, "lssim");
            FX64_LightSimSettings s = (path != null && System.IO.File.Exists(path)) ? FX64_Serialization.readXML<FX64_LightSimSettings>(path) : null;
            s = s ?? new FX64_LightSimSettings(GeneralSettings.SimulationDefaultSettings);
            FX64_SimulationEngine.ApplyTo(s);
            return s;
        }

        public void SaveSimulationSettingsToFile(Document doc, FX64_LightSimSettings settings)
        {
            string path = SettingsFile(doc, "lssim");
            if (path != null) FX64_Serialization.writeXML(settings, path);
        }

        public FX64_AnimationSettings LoadAnimationSettingsFromFile(Document doc)
        {
            string path = SettingsFile(doc, "lsanim");
            FX64_AnimationSettings s = (path != null && System.IO.File.Exists(path)) ? FX64_Serialization.readXML<FX64_AnimationSettings>(path) : null;
            return s ?? new FX64_AnimationSettings();
        }

        public void SaveAnimationSettingsToFile(Document doc, FX64_AnimationSettings settings)
        {
            string path = SettingsFile(doc, "lsanim");
            if (path != null) FX64_Serialization.writeXML(settings, path);
        }
    }
}
