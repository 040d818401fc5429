/*
 * Keeps a tree of the active Inventor assembly's optical components in a dockable window and lets
 * the user edit and simulate from it, through one static instance that every entry point reaches.
 * Inventor events for document changes, activation, transactions and window shows only call
 * Schedule, which restarts a timer, so a burst of events leads to a single Refresh. Refresh binds
 * to the active assembly, rereads _roots and redraws rows, hits, selection and settings. Menu
 * actions go through Change, which queues the edit on the dispatcher, runs it only while the same
 * assembly is still active and refreshes afterwards. _selecting marks selection changes made here,
 * and _simulating locks menus and settings during a run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Threading;
using ralneDex.Browser.Hosting;
using ralneDex.Browser.Views;
using ralneDex.Classes;
using ralneDex.Optics;
using Inventor;

namespace ralneDex.Browser
{
    /// <summary>
    /// Hosts the optical browser in a dockable window of Inventor and keeps it
    /// in step with the active assembly.
    /// </summary>
    internal sealed partial class OpticalBrowserController : IDisposable
    {
        // Internal name of the dockable window.
        private const string WindowName = "FX64_LambdaSpect:BrowserTest";

        /// <summary>
        /// The one live controller. The static entry points act on it, and do nothing or return an
        /// empty result while it is null.
        /// </summary>
        private static OpticalBrowserController _instance;

        /// <summary>
        /// The Inventor application whose ActiveDocument is compared with _document before every
        /// queued edit.
        /// </summary>
        private readonly Inventor.Application _app;
        private readonly OpticalBrowserView _view;
        private readonly DockableHost _host;
        /// <summary>
        /// Thread of the view; status and progress calls from other threads are re-posted to it,
        /// and queued edits run on it.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Refresh timer restarted by Schedule; OnTimer stops it again, so each restart yields at
        /// most one Refresh.
        /// </summary>
        private readonly DispatcherTimer _timer;
        private readonly ApplicationEvents _applicationEvents;
        private readonly DockableWindowsEvents _windowEvents;
        private readonly TransactionEvents _transactionEvents;
        /// <summary>
        /// Assembly the document handlers are bound to. Queued actions check that it is still
        /// Inventor's active document before touching it.
        /// </summary>
        private AssemblyDocument _document;
        private DocumentEvents _documentEvents;
        private OpticalDialogs _dialogs;
        /// <summary>
        /// Set from Inventor's before-quit event until an abort, so that no visibility is recorded
        /// while Inventor shuts down.
        /// </summary>
        private bool _quitting;
        /// <summary>
        /// Periodic check driving OnVisibilityTick; it stops for good after the first exception in
        /// that handler.
        /// </summary>
        private readonly DispatcherTimer _visibility;
        /// <summary>
        /// Number of consecutive visibility ticks that found the window hidden; reset by a visible
        /// window or by having no active document.
        /// </summary>
        private int _hiddenFor;
        /// <summary>
        /// Set by Restore and consumed by the first visibility tick that sees an active document,
        /// which starts the keep-shown period.
        /// </summary>
        private bool _showWithFirstDocument;
        /// <summary>
        /// Until this UTC time, a window found hidden is shown again; MinValue disables that.
        /// </summary>
        private DateTime _keepShownUntil = DateTime.MinValue;
        /// <summary>
        /// Tree from the last read. It is replaced as a whole, never edited in place, so rows
        /// handed out earlier keep their old state.
        /// </summary>
        private List<OpticalNode> _roots = new List<OpticalNode>();
        /// <summary>
        /// True while this class changes Inventor's selection itself; OnChangeSelectSet then skips
        /// mirroring the change back into the view.
        /// </summary>
        private bool _selecting;
        /// <summary>
        /// True while a run is in progress. Menus come back empty, ShowSettings does nothing and
        /// Clean leaves the rays.
        /// </summary>
        private bool _simulating;
        /// <summary>
        /// Assembly whose settings file was last loaded into the application's SimulationSettings;
        /// a different _document forces a reload.
        /// </summary>
        private AssemblyDocument _settingsDocument;
        /// <summary>
        /// Time of the last progress redraw, used to throttle OnProgress.
        /// </summary>
        private DateTime _lastProgressDrawn;
        /// <summary>
        /// Last status text of a run, never null once set; StartSimulation searches it for "abort"
        /// after the run.
        /// </summary>
        private string _status;
        private string _statusDocument;

        /// <summary>
        /// False when there is no instance or the window cannot be queried; such a failure is
        /// logged.
        /// </summary>
        internal static bool IsVisible
        {
            get
            {
                try { return _instance != null && _instance._host.Window.Visible; }
                catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); return false; }
            }
        }

        // Helpers that operate the browser through the same commands and the
        // same code paths as its visible controls.
        internal static List<OpticalNode> Rows
            => _instance != null ? OpticalTree.All(_instance._roots).ToList() : new List<OpticalNode>();

        /// <summary>
        /// Finds the first row with the key anywhere in the tree and acts as a click on it. It
        /// returns true as soon as the row is found, while the selection and the panel follow later
        /// on the dispatcher.
        /// </summary>
        internal static bool OpenRow(string key)
        {
            // Rows is empty while there is no instance, so a found node guarantees _instance is
            // set here.
            var node = Rows.FirstOrDefault(row => row.Key == key);
            if (node == null) return false;
            _instance.Choose(node);
            return true;
        }

        /// <summary>
        /// Builds the row's context menu, optionally runs the entry with exactly the given text,
        /// and returns the texts of all entries that have an action. Example: enabled "Copy", an
        /// empty entry and disabled "Delete" give ["Copy", "Delete (-)"]. A disabled or unknown
        /// entry text runs nothing and leaves done false.
        /// </summary>
        internal static List<string> RowMenu(string key, string entry, bool show, out bool done)
        {
            done = false;
            var node = Rows.FirstOrDefault(row => row.Key == key);
            if (node == null) return null;
            var items = _instance.MenuFor(node);
            // A null entry only lists the menu. A match must be enabled and have an action, so an
            // entry without an action is never chosen.
            var chosen = entry == null
                ? null
                : items.FirstOrDefault(item => item.Run != null && item.IsEnabled
                                               && item.Text == entry);
            if (chosen != null)
            {
                // Most actions go through Change and are only queued here, so the assembly has not
                // changed yet when this returns.
                chosen.Run();
                done = true;
            }
            // Selecting the row first makes the shown menu belong to the selected row.
            if (show)
            {
                _instance._view.Select(node);
                _instance._view.ShowRowMenu(node);
            }
            return items.Where(item => item.Run != null)
                        .Select(item => item.IsEnabled ? item.Text : item.Text + " (-)")
                        .ToList();
        }

        /// <summary>
        /// False without an instance, otherwise whatever the view reports for that header button.
        /// </summary>
        internal static bool PressButton(string name)
            => _instance != null && _instance._view.PressHeader(name);

        /// <summary>
        /// Starts a run of the given length on the bound assembly; false when there is no instance
        /// or no bound assembly.
        /// </summary>
        internal static bool StartRun(double seconds)
        {
            if (_instance == null || _instance._document == null) return false;
            var application = FX64_Utility.LambdaSpectApplication;
            // Loads the assembly's settings only when none are held yet, and keeps the loaded
            // object on the application for later calls.
            var settings = application.SimulationSettings
                ?? (application.SimulationSettings
                    = application.LoadSimulationSettingsFromFile(_instance._document));
            // The duration is written to the shared settings object before ShowSettings redraws
            // the panel from it.
            settings.SimulationDurationSeconds = seconds;
            _instance.ShowSettings();
            _instance.StartSimulation();
            return true;
        }

        // Shows the browser again at start-up unless it was last left hidden
        // or the classic browser is in use.
        internal static void Restore(Inventor.Application app, string clientId)
        {
            try
            {
                // Nothing is created when an instance exists already, when the classic browser is
                // in use or when the hidden marker file exists.
                if (_instance != null
                    || FX64_Utility.LambdaSpectApplication.UsesClassicBrowser
                    || System.IO.File.Exists(HiddenMark))
                    return;
                // The window is shown and a refresh scheduled; the keep-shown flag makes the
                // visibility check show it again if Inventor hides it while opening the first
                // document.
                _instance = new OpticalBrowserController(app, clientId);
                _instance._host.Window.Visible = true;
                _instance._showWithFirstDocument = true;
                _instance.Schedule();
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        // Present while the browser is to stay hidden.
        private static string HiddenMark =>
            System.IO.Path.Combine(FX64_Utility.SystemFolder, "Settings", "BrowserHidden.txt");

        // The visibility is kept in a file so that it survives a restart of
        // Inventor.
        private static void RememberVisibility(bool visible)
        {
            // Only the existence of the file counts. Deleting it on true and creating it only when
            // absent on false means repeated calls do not rewrite it.
            if (visible)
            {
                if (System.IO.File.Exists(HiddenMark)) System.IO.File.Delete(HiddenMark);
            }
            else if (!System.IO.File.Exists(HiddenMark))
            {
                // The text is informative only; no code here reads it back.
                System.IO.File.WriteAllText(HiddenMark, "The browser stays hidden when Inventor starts.");
            }
        }

        /// <summary>
        /// On first use it creates the controller with its window shown; after that each call flips
        /// the window's visibility.
        /// </summary>
        internal static void Toggle(Inventor.Application app, string clientId)
        {
            try
            {
                if (_instance == null)
                {
                    _instance = new OpticalBrowserController(app, clientId);
                    _instance._host.Window.Visible = true;
                }
                else _instance._host.Window.Visible = !_instance._host.Window.Visible;
                // Showing or hiding by hand cancels a pending restore: the
                // browser must not come back by itself when the next document
                // is loaded.
                _instance._showWithFirstDocument = false;
                // Clearing the keep-shown time stops OnVisibilityTick from showing the window
                // again after a manual hide.
                _instance._keepShownUntil = DateTime.MinValue;
                // Written at once, unlike Hide, which leaves recording to the visibility check.
                RememberVisibility(_instance._host.Window.Visible);
                // A shown window is refreshed at once rather than through the timer.
                if (_instance._host.Window.Visible) _instance.Refresh();
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        /// <summary>
        /// Toggles only when there is no instance or the window is hidden, so it never hides the
        /// browser.
        /// </summary>
        internal static void Show(Inventor.Application app, string clientId)
        {
            if (_instance == null || !IsVisible) Toggle(app, clientId);
        }

        /// <summary>
        /// Hides the window without writing the marker file. OnVisibilityTick records it as hidden
        /// after two hidden ticks while a document is active.
        /// </summary>
        internal static void Hide()
        {
            if (_instance == null) return;
            try
            {
                _instance._showWithFirstDocument = false;
                _instance._keepShownUntil = DateTime.MinValue;
                _instance._host.Window.Visible = false;
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        /// <summary>
        /// The synchronous Refresh binds _document first, so the queued StartSimulation finds the
        /// assembly.
        /// </summary>
        internal static void Start(Inventor.Application app, string clientId)
        {
            Show(app, clientId);
            try { _instance?.Refresh(); _instance?.StartSimulation(); }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        /// <summary>
        /// Safe to call before any instance exists; nothing happens then.
        /// </summary>
        internal static void RequestRefresh() => _instance?.Schedule();

        /// <summary>Reloads the simulation settings when another panel saved them.</summary>
        internal static void SettingsChanged()
        {
            try { _instance?.ShowSettings(); }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        /// <summary>Redraws the browser in the current Inventor colour scheme.</summary>
        internal static void ApplyTheme()
        {
            try { _instance?.Theme(); }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        /// <summary>
        /// Clearing the field after Dispose makes every later static call a no-op until Toggle or
        /// Restore creates a new instance.
        /// </summary>
        internal static void Close()
        {
            _instance?.Dispose();
            _instance = null;
        }

        /// <summary>
        /// An exact match on the language name. Every other language gets the English text passed
        /// through Lang.Tr.
        /// </summary>
        private static bool German => FX64_Utility.Language == "Deutsch";

        /// <summary>
        /// Loads the icon set for the dark or light scheme from the folder of Inventor's
        /// executable. Folder rows get the library icon; other rows get a component icon, and when
        /// there is none the assembly or part icon.
        /// </summary>
        private void Theme()
        {
            bool dark = FX64_Utility.BackColorStyle
                        == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor;
            string folder = System.IO.Path.GetDirectoryName(
                Process.GetCurrentProcess().MainModule?.FileName);
            InventorBrowserIcons.Load(dark, folder, out ImageSource part,
                                      out ImageSource assembly);
            InventorBrowserIcons.LoadFolder(dark, folder, out ImageSource library);
            _view.ApplyTheme(dark, node =>
                node.Type == OpticalNodeType.Folder
                    ? library
                    : OpticalComponentIcons.For(node, dark)
                      ?? (node.IsAssembly ? assembly : part));
        }

        /// <summary>
        /// Stopping before starting restarts the interval. Three document changes in quick
        /// succession therefore lead to one Refresh after the last of them.
        /// </summary>
        private void Schedule() { _timer?.Stop(); _timer?.Start(); }

        /// <summary>
        /// One-shot: the timer is stopped on each tick, and a hidden browser is not refreshed;
        /// showing the window schedules a refresh again.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            _timer.Stop();
            if (IsVisible) Refresh();
        }

        /// <summary>
        /// Rebinds to whatever assembly is active, rereads the tree and redraws all parts of the
        /// view, in the order rows, commands, hits, selection, settings and axis graphics. Any
        /// failure is logged and leaves the view as far as it got.
        /// </summary>
        private void Refresh()
        {
            try
            {
                // A part, drawing or no document at all gives null, which leads to an empty tree
                // with the "No active assembly" text.
                var document = _app.ActiveDocument as AssemblyDocument;
                Bind(document);
                var watch = Stopwatch.StartNew();
                _roots = document == null
                    ? new List<OpticalNode>()
                    : OpticalAssemblyReader.Read(document, German);
                // The second argument depends only on whether an assembly is active, not on the
                // rows read.
                _view.Show(_roots, document == null
                    ? (German ? "Keine Baugruppe aktiv." : Lang.Tr("No active assembly."))
                    : (German ? "Die Baugruppe enthält keine optischen Bauteile."
                               : Lang.Tr("The assembly has no optical components.")));
                // Commands stay disabled during a run even though the tree is redrawn.
                _view.SetCommandsEnabled(document != null && !_simulating);
                ShowHits();
                // Runs after _roots is replaced, so the row is looked up in the new tree.
                SelectFromInventor();
                ShowSettings();
                OpticalAxisGraphics.Refresh(document);
                // The log line counts component and entry rows over the whole tree and gives the
                // time taken since the read started.
                FX64_Utility.Log(
                    $"Browser: {OpticalTree.All(_roots).Count(n => n.Type == OpticalNodeType.Component)} components, "
                    + $"{OpticalTree.All(_roots).Count(n => n.Type == OpticalNodeType.Entry)} entries, "
                    + $"{watch.ElapsedMilliseconds} ms");
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        // -- Inventor -------------------------------------------------------

        private void Choose(OpticalNode node)
        {
            // Folder rows are returned without any change to Inventor's selection or the panels.
            if (node.Type == OpticalNodeType.Folder) return; // grouping row, nothing in the model
            // Selects the row's target in Inventor and opens its panel;
            // choosing the row of an open panel closes it again.
            _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                try
                {
                    // The action runs later, so the active document is checked again at that time.
                    if (_document == null || _app.ActiveDocument != _document) return;
                    // A target that no longer exists means the tree is stale; a refresh is
                    // scheduled instead of selecting.
                    if (!OpticalAssemblyReader.IsAlive(node.Target)) { Schedule(); return; }
                    // The global flag is saved and restored, so a caller that had already set it
                    // keeps its value.
                    bool ignore = FX64_Utility.IgnoreSelectSetEvents;
                    FX64_Utility.IgnoreSelectSetEvents = true;
                    _selecting = true;
                    try
                    {
                        // markDeleted is true when this row's panel is already open; the click
                        // then closes it and clears the row selection.
                        bool markDeleted = _dialogs.IsOpen(node.Key);
                        // Cleared in both branches, so afterwards Inventor holds at most this
                        // row's target.
                        _document.SelectSet.Clear();
                        if (markDeleted)
                        {
                            _dialogs.Close();
                            _view.Select(null);
                        }
                        else
                        {
                            _document.SelectSet.Select(node.Target);
                            // When no panel opens for the row and the row has children, it is
                            // expanded instead.
                            if (!_dialogs.Open(node, _host.ScreenBounds) && node.Children.Count > 0)
                                _view.Expand(node);
                        }
                    }
                    finally { _selecting = false; FX64_Utility.IgnoreSelectSetEvents = ignore; }
                }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }));
        }

        // A panel was dismissed: clear the selection if it still holds only
        // the target of that row.
        private void Dismissed(OpticalNode node)
        {
            // Queued like Choose, so it acts on the state after the panel has closed.
            _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                try
                {
                    if (_document == null || _app.ActiveDocument != _document) return;
                    // Nothing happens once the view has moved on to another row.
                    if (_view.SelectedNode?.Key != node.Key) return;
                    // A selection of several objects is left alone. With one object it is cleared
                    // only when that object is this row's target; with none, only the view's row
                    // is cleared.
                    if (_document.SelectSet.Count > 1) return;
                    if (_document.SelectSet.Count == 1
                        && !IsSameObject(_document.SelectSet[1], node.Target)) return;
                    bool ignore = FX64_Utility.IgnoreSelectSetEvents;
                    FX64_Utility.IgnoreSelectSetEvents = true;
                    _selecting = true;
                    try { _document.SelectSet.Clear(); _view.Select(null); }
                    finally { _selecting = false; FX64_Utility.IgnoreSelectSetEvents = ignore; }
                }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }));
        }

        /// <summary>
        /// Objects match when both can be located and give the same path and key; if either cannot
        /// be located, they count as different.
        /// </summary>
        private static bool IsSameObject(object first, object second)
            => OpticalAssemblyReader.TryLocate(first, out string pathOne, out string keyOne)
               && OpticalAssemblyReader.TryLocate(second, out string pathTwo, out string keyTwo)
               && pathOne == pathTwo && keyOne == keyTwo;

        // Mirrors a single element that is selected in Inventor.
        private void SelectFromInventor()
        {
            // Only the first selected object is mirrored; further ones are ignored.
            if (_document == null) return;
            if (_document.SelectSet.Count == 0)
            {
                // A dimmed row keeps its selection.
                if (_view.SelectedNode?.IsDimmed != true) _view.Select(null);
                return;
            }
            // An object that does not belong to any optical row leaves the view's selection as it
            // is.
            if (!OpticalAssemblyReader.TryLocate(_document.SelectSet[1], out string path, out string key)) return;
            var current = _view.SelectedNode;
            // A whole component (null key) on the path of the current row keeps that row. With a
            // property row of a lens selected, selecting the lens itself in Inventor does not move
            // the view to the lens row.
            if (current != null && current.Path == path && key == null) return;
            // When no row matches, Find's null clears the view's selection.
            _view.Select(OpticalTree.Find(_roots, path, key));
        }

        /// <summary>
        /// Only the after-event is mirrored, and not while this class is changing the selection
        /// itself.
        /// </summary>
        private void OnChangeSelectSet(EventTimingEnum beforeOrAfter, NameValueMap context,
                                       out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            if (beforeOrAfter != EventTimingEnum.kAfter || _selecting) return;
            try { if (IsVisible) SelectFromInventor(); }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        /// <summary>
        /// Handlers of the new document are connected by the scheduled Refresh through Bind.
        /// </summary>
        private void OnActivateDocument(_Document document, EventTimingEnum beforeOrAfter,
                                        NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            // Document-bound handlers are reconnected on the next refresh.
            if (beforeOrAfter == EventTimingEnum.kAfter) Schedule();
        }

        /// <summary>
        /// Acts before the document goes inactive, while its panels and handlers still refer to it;
        /// the tree is emptied at once and rebuilt for the next document by the timer.
        /// </summary>
        private void OnDeactivateDocument(_Document document, EventTimingEnum beforeOrAfter,
                                          NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            if (beforeOrAfter != EventTimingEnum.kBefore) return;
            try
            {
                _dialogs.Close(); // a panel may not outlive its part
                Unbind();
                _roots = new List<OpticalNode>();
                _view.Show(_roots, "");
                Schedule();
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        /// <summary>
        /// Each completed change of the document only restarts the refresh timer.
        /// </summary>
        private void OnDocumentChange(_Document document, EventTimingEnum beforeOrAfter,
                                      CommandTypesEnum reasons, NameValueMap context,
                                      out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            if (beforeOrAfter == EventTimingEnum.kAfter) Schedule();
        }

        // -- host window ----------------------------------------------------

        private void OnShowWindow(DockableWindow window, EventTimingEnum beforeOrAfter,
                                  NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            // Called for every dockable window, so the internal name picks out this browser.
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            try
            {
                if (beforeOrAfter == EventTimingEnum.kAfter && window.InternalName == WindowName)
                {
                    // While quitting, OnQuit shows the window itself, and that must not count as
                    // the user's choice.
                    if (!_quitting) RememberVisibility(true);
                    Schedule();
                }
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        // -- behind the browser ---------------------------------------------

        private void OnVisibilityTick(object sender, EventArgs e)
        {
            // Guards the window's visibility: the classic browser forces it hidden, a restored
            // browser is kept shown for a while, and a window that stays hidden is recorded in the
            // marker file.
            try
            {
                // Without an active document nothing is counted, so an empty Inventor never
                // records the browser as hidden.
                if (_quitting || _app.ActiveDocument == null) { _hiddenFor = 0; return; }
                // The classic browser is in use: this one stays hidden.
                if (FX64_Utility.LambdaSpectApplication.UsesClassicBrowser)
                {
                    if (_host.Window.Visible) _host.Window.Visible = false;
                    return;
                }
                if (_showWithFirstDocument)
                {
                    // A restored browser is kept shown for a while after the
                    // first document has been opened.
                    _showWithFirstDocument = false;
                    // The 12 seconds start at the first tick that sees an active document.
                    // Example: the document appears at tick time t; if Inventor hides the window
                    // at t+5 s, the next tick shows it again; from t+12 s a hidden window is
                    // counted instead.
                    _keepShownUntil = DateTime.UtcNow.AddSeconds(12);
                }
                if (!_host.Window.Visible && DateTime.UtcNow < _keepShownUntil)
                {
                    // Inventor may hide the window while it opens the document.
                    FX64_Utility.Log("Browser: hidden by Inventor while opening, shown again");
                    _host.Window.Visible = true;
                    Schedule();
                }
                else if (_host.Window.Visible)
                {
                    // A visible window clears the count and removes the marker file.
                    _hiddenFor = 0;
                    RememberVisibility(true);
                }
                // Only two hidden checks in a row record the browser as hidden.
                else if (++_hiddenFor >= 2) RememberVisibility(false);
            }
            catch (Exception ex)
            {
                // Stopping the timer prevents the same failure from being logged on every tick.
                _visibility.Stop();
                FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name);
            }
        }

        /// <summary>
        /// Before quitting, the window is shown unless the marker file says it was hidden. An abort
        /// clears _quitting so visibility is recorded again.
        /// </summary>
        private void OnQuit(EventTimingEnum beforeOrAfter, NameValueMap context,
                            out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            try
            {
                // Unless the browser was hidden on purpose, it is shown before
                // Inventor quits; an aborted quit resumes normal handling.
                if (beforeOrAfter == EventTimingEnum.kBefore)
                {
                    _quitting = true;
                    // _quitting is set first, so the show event this causes does not touch the
                    // marker file.
                    if (!System.IO.File.Exists(HiddenMark)) _host.Window.Visible = true;
                }
                else if (beforeOrAfter == EventTimingEnum.kAbort) _quitting = false;
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        /// <summary>
        /// Every completed transaction, whatever it did, only restarts the refresh timer.
        /// </summary>
        private void OnTransaction(Transaction transaction, NameValueMap context,
                                   EventTimingEnum beforeOrAfter, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventNotHandled;
            try { if (beforeOrAfter == EventTimingEnum.kAfter) Schedule(); }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        // Removes the drawn rays unless a run is in progress.
        private void Clean()
        {
            // Queued, and skipped during a run or when the bound assembly is no longer active.
            _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                try
                {
                    if (_simulating || _document == null || _app.ActiveDocument != _document) return;
                    ralneDex.Dialogs.frmBrowserDialog.CleanRays();
                }
                catch (Exception ex) { FX64_Utility.LogException(ex); }
            }));
        }

        /// <summary>
        /// Window handle of Inventor's active view, wrapped for use with window APIs.
        /// </summary>
        private IntPtr ViewHandle() => new IntPtr(_app.ActiveView.HWND);

        /// <summary>
        /// Queues an action behind pending work on the view's thread.
        /// </summary>
        private void Post(Action action) => _dispatcher.BeginInvoke(DispatcherPriority.Background, action);

        // -- content --------------------------------------------------------

        private void ShowHits() => _view.ShowHits(node =>
            FX64_Detectors.TryGetHits(node.Occurrence as ComponentOccurrence, out long hits) ? (long?)hits : null,
            German ? " - {0:N0} Photonen" : Lang.Tr(" - {0:N0} photons"),
            node => FX64_Detectors.PolarizationText(node.Occurrence as ComponentOccurrence));

        /// <summary>
        /// Redraws hit counts, then forces a render so that counts arriving during a long run
        /// become visible. A hidden browser is skipped.
        /// </summary>
        private void OnHitsChanged()
        {
            // May be called from another thread; the view is updated on the
            // dispatcher.
            try
            {
                // Calls from other threads re-post this method to the dispatcher and return at
                // once.
                if (!_dispatcher.CheckAccess())
                {
                    _dispatcher.BeginInvoke(new Action(OnHitsChanged));
                    return;
                }
                if (!IsVisible) return;
                ShowHits();
                Draw();
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        // -- assignment -----------------------------------------------------

        private static readonly OpticalKind[] Assignable =
        {
            OpticalKind.LightSourceFace, OpticalKind.Material, OpticalKind.Coating,
            OpticalKind.Grating, OpticalKind.Scattering
        };

        /// <summary>
        /// Builds the context menu for a row; a null node is the empty area below the rows. Axis
        /// rows get axis commands only. The empty area, folders and components get the five
        /// assignment entries. Other rows get a remove entry, followed by polarization, on/off and
        /// copy/delete where they apply. No document or a running simulation gives an empty list.
        /// </summary>
        private IList<OpticalMenuEntry> MenuFor(OpticalNode node)
        {
            var entries = new List<OpticalMenuEntry>();
            try
            {
                // Returning an empty list rather than null lets callers enumerate it in every
                // case.
                if (_document == null || _simulating) return entries;
                if (node != null && node.Kind == OpticalKind.Axis)
                {
                    entries.Add(NewAxisEntry());
                    if (node.Type == OpticalNodeType.Entry)
                    {
                        entries.Add(new OpticalMenuEntry
                            { Text = German ? "Achse bearbeiten …" : Lang.Tr("Edit axis …"),
                              Icon = OpticalKind.Axis,
                              Run = () => { Choose(node); } });
                        // Offers the opposite of the axis's state; an unknown state (null) counts
                        // as off and offers Show.
                        entries.Add(SwitchEntry(node, !node.On.GetValueOrDefault()));
                    }
                    return entries;
                }
                if (node == null || node.Type == OpticalNodeType.Folder
                    || node.Type == OpticalNodeType.Component)
                {
                    // Only a component row passes its occurrence; from a folder or the empty area
                    // the assignment starts without one.
                    var component = node?.Type == OpticalNodeType.Component
                        ? node.Occurrence as ComponentOccurrence : null;
                    foreach (var kind in Assignable)
                        entries.Add(AssignEntry(kind, component, node?.IsAssembly ?? false));
                    // Only the empty area offers a new optical axis.
                    if (node == null) entries.Add(NewAxisEntry());
                }
                else
                {
                    // Kinds without a removal, and rows without an occurrence, add nothing.
                    var remove = RemoveEntry(node);
                    if (remove != null) entries.Add(remove);
                }
                var polarization = PolarizationEntry(node);
                if (polarization != null) entries.Add(polarization);
                // Switching on and off, as on the rows of Inventor's own browser.
                if (node?.CanSwitch ?? false)
                {
                    // An entry with no text and no action; RowMenu leaves it out because Run is
                    // null.
                    if (entries.Count > 0) entries.Add(new OpticalMenuEntry());
                    // A mixed state (On null) offers both entries, true only Disable, false only
                    // Enable.
                    if (node.On != false) entries.Add(SwitchEntry(node, false));
                    if (node.On != true) entries.Add(SwitchEntry(node, true));
                }
                if (node?.Type == OpticalNodeType.Component)
                {
                    var copied = node.Occurrence as ComponentOccurrence;
                    // A row whose occurrence is not a ComponentOccurrence gets no copy or delete
                    // entries.
                    if (copied != null)
                    {
                        entries.Add(new OpticalMenuEntry());
                        entries.Add(new OpticalMenuEntry
                        {
                            Text = German ? "Kopieren" : Lang.Tr("Copy"),
                            Icon = null,
                            Symbol = OpticalMenuSymbol.Copy,
                            IsEnabled = OpticalComponentCopy.CanCopy(copied),
                            Run = () => { CopyComponent(node); }
                        });
                        entries.Add(new OpticalMenuEntry
                        {
                            Text = German ? "Löschen" : Lang.Tr("Delete"),
                            Icon = null,
                            Symbol = OpticalMenuSymbol.Delete,
                            IsEnabled = OpticalComponentCopy.CanDelete(copied),
                            Run = () => { DeleteComponent(node); }
                        });
                    }
                }
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
            return entries;
        }

        /// <summary>
        /// Opens the axis form with null, which starts a new axis. Running through Change makes the
        /// browser refresh after the form has been shown.
        /// </summary>
        private OpticalMenuEntry NewAxisEntry() => new OpticalMenuEntry
        {
            Text = German ? "Neue optische Achse …" : Lang.Tr("New optical axis …"),
            Icon = OpticalKind.Axis,
            Run = () => Change(document =>
            {
                _dialogs.Close();
                FX64_Utility.CloseCurrentDialog();
                new ralneDex.Optics.frmOpticalAxis(null).Show(FX64_Utility.InvMainFrame);
            })
        };

        /// <summary>
        /// Only component rows of light sources that the polarization form accepts get this entry.
        /// It is not run through Change, so no refresh follows it.
        /// </summary>
        private OpticalMenuEntry PolarizationEntry(OpticalNode node)
        {
            if (node == null || node.Type != OpticalNodeType.Component || !node.IsLightSource)
                return null;
            var source = node.Occurrence as ComponentOccurrence;
            if (source == null || !ralneDex.Polarization.frmPolarization.IsSource(source))
                return null;
            return new OpticalMenuEntry
            {
                Text = "Polarisation …",
                Icon = OpticalKind.LightSourceFace,
                Run = () => new ralneDex.Polarization.frmPolarization(source).Show(FX64_Utility.InvMainFrame)
            };
        }

        /// <summary>
        /// The trailing ellipsis marks entries that open a dialog first. It is left off only for
        /// Material on a single part: "Material (glass): assign" on a part, "Material (glass):
        /// assign …" on an assembly or without a component.
        /// </summary>
        private OpticalMenuEntry AssignEntry(OpticalKind kind, ComponentOccurrence component,
                                             bool isAssembly)
        {
            bool whole = kind != OpticalKind.Material || component == null || isAssembly;
            string title;
            switch (kind)
            {
                case OpticalKind.LightSourceFace:
                    title = German ? "Leuchtfläche" : Lang.Tr("Light emitting face"); break;
                case OpticalKind.Material:
                    title = German ? "Material (Glas)" : Lang.Tr("Material (glass)"); break;
                default:
                    title = OpticalTree.Title(kind, German); break;
            }
            return new OpticalMenuEntry
            {
                Text = title + (German ? " zuweisen" : Lang.Tr(": assign"))
                       + (whole ? " …" : ""),
                Icon = kind,
                Run = () => Assign(kind, isAssembly ? null : component)
            };
        }

        /// <summary>
        /// Builds the removal entry for a property row. The face count is 1 for a face row and the
        /// number of face keys otherwise, and above 1 it is appended: a coating on three faces
        /// gives "Remove coating (3 faces)".
        /// </summary>
        private OpticalMenuEntry RemoveEntry(OpticalNode node)
        {
            var component = node.Occurrence as ComponentOccurrence;
            if (component == null) return null;
            string text;
            bool enabled = true;
            int count = node.Type == OpticalNodeType.Face ? 1 : node.FaceKeys.Count;
            switch (node.Kind)
            {
                case OpticalKind.Material:
                    text = German ? "Material entfernen" : Lang.Tr("Remove material"); break;
                case OpticalKind.Detector:
                    text = German ? "Detektor entfernen" : Lang.Tr("Remove detector"); break;
                case OpticalKind.LightSourceFace:
                    text = node.Type == OpticalNodeType.Face
                        ? German ? "Leuchtfläche entfernen" : Lang.Tr("Remove light emitting face")
                        : German ? "Lichtquelle entfernen" : Lang.Tr("Remove light source"); break;
                case OpticalKind.Coating: case OpticalKind.Grating: case OpticalKind.Scattering:
                    string kind = OpticalTree.Title(node.Kind, German);
                    // In English the translated prefix is joined with the lowercased kind title;
                    // in German the title keeps its case.
                    text = German ? kind + " entfernen" : Lang.Tr("Remove ") + kind.ToLowerInvariant();
                    break;
                case OpticalKind.LightSourceImage: case OpticalKind.LightSourceIes: case OpticalKind.LightSourceSun:
                    text = (German ? "Bauteil löschen: " : Lang.Tr("Delete component: ")) + component.Name;
                    // Deleting is offered for these source kinds but enabled only when the
                    // occurrence sits directly in the open assembly.
                    enabled = component.ParentOccurrence == null;
                    break;
                // Every other kind, including detectors not handled above and axes, offers no
                // removal.
                default:
                    return null;
            }
            // Lang.Trf receives the already formatted text, number included.
            if (count > 1) text += German ? $" ({count} Flächen)" : Lang.Trf($" ({count} faces)");
            return new OpticalMenuEntry { Text = text, IsEnabled = enabled, Icon = node.Kind,
                                          Run = () => Remove(node) };
        }

        /// <summary>
        /// Eye carries the state the entry switches to, for the view's icon.
        /// </summary>
        private OpticalMenuEntry SwitchEntry(OpticalNode node, bool on) =>
            new OpticalMenuEntry { Text = Verb(node, on), Eye = on, Run = () => Switch(node, on) };

        /// <summary>
        /// Axes are shown or hidden; everything else is enabled or disabled.
        /// </summary>
        private static string Verb(OpticalNode node, bool on)
        {
            if (node != null && node.Kind == OpticalKind.Axis)
                return on
                    ? (German ? "Einblenden" : Lang.Tr("Show"))
                    : (German ? "Ausblenden" : Lang.Tr("Hide"));
            return on
                ? (German ? "Aktivieren" : Lang.Tr("Enable"))
                : (German ? "Deaktivieren" : Lang.Tr("Disable"));
        }

        /// <summary>
        /// Names the action a click would take: a row that is not fully on offers enabling,
        /// followed by the row's text.
        /// </summary>
        private string SwitchHint(OpticalNode node)
            => node == null
                ? (German ? "Aktivieren / Deaktivieren" : Lang.Tr("Enable / disable"))
                : Verb(node, node.On != true) + ": " + node.Text;

        // -- changes to the assembly ----------------------------------------

        private void Assign(OpticalKind kind, ComponentOccurrence component)
        {
            // Closes open panels and dialogs, lets OpticalAssignments perform the assignment and
            // then selects the new property row. A null target or a changed active document ends
            // the edit here, and Change still refreshes.
            Change(document =>
            {
                _dialogs.Close();
                FX64_Utility.CloseCurrentDialog();
                var target = OpticalAssignments.Assign(_app, document, kind, component, German);
                if (target == null || _app.ActiveDocument != document) return;
                // Kinds whose numeric value is 4 or less are reported as a light-source change.
                Changed(lightSources: (int)kind <= 4);
                if (!OpticalAssemblyReader.TryLocate(target, out string path, out string key)) return;
                // Queued behind the Change action, whose finally block has already run Refresh, so
                // _roots contains the new row by the time it is searched.
                _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    try
                    {
                        var node = OpticalTree.FindProperty(_roots, path, kind, key);
                        if (node == null) return;
                        _view.Select(node);
                        // Choose opens the panel of the newly assigned property.
                        Choose(node);
                    }
                    catch (Exception ex) { FX64_Utility.LogException(ex); }
                }));
            });
        }

        /// <summary>
        /// The selection is cleared before the removal so that it holds nothing of the removed
        /// property. Faces passes only the faces that still exist, and the last flag tells whether
        /// the row is an entry rather than a face.
        /// </summary>
        private void Remove(OpticalNode node)
        {
            Change(document =>
            {
                if (!OpticalAssemblyReader.IsAlive(node.Occurrence)) return;
                _dialogs.Close();
                FX64_Utility.CloseCurrentDialog();
                document.SelectSet.Clear();
                OpticalAssignments.Remove(_app, document, node.Kind,
                    (ComponentOccurrence)node.Occurrence, Faces(node),
                    node.Type == OpticalNodeType.Entry, German);
                Changed(lightSources: (int)node.Kind <= 4);
            });
        }

        /// <summary>
        /// Copies the row's occurrence and, after the refresh, selects the copy both in Inventor
        /// and in the view.
        /// </summary>
        private void CopyComponent(OpticalNode node)
        {
            Change(document =>
            {
                if (!OpticalAssemblyReader.IsAlive(node.Occurrence)) return;
                _dialogs.Close();
                FX64_Utility.CloseCurrentDialog();
                var copy = OpticalComponentCopy.Copy(_app, document,
                    (ComponentOccurrence)node.Occurrence, German);
                Changed(lightSources: node.IsLightSource);
                // Select the copy once the browser has been refreshed.
                _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    try
                    {
                        if (_app.ActiveDocument != document || !OpticalAssemblyReader.IsAlive(copy))
                            return;
                        // Reselect only reads Target, so a bare node holding the copy is enough.
                        Reselect(document, new OpticalNode { Target = copy });
                        SelectFromInventor();
                    }
                    catch (Exception ex) { FX64_Utility.LogException(ex); }
                }));
            });
        }

        /// <summary>
        /// Clears the selection, deletes the occurrence and reports the change; the light-source
        /// flag is read before the occurrence is deleted.
        /// </summary>
        private void DeleteComponent(OpticalNode node)
        {
            Change(document =>
            {
                if (!OpticalAssemblyReader.IsAlive(node.Occurrence)) return;
                _dialogs.Close();
                FX64_Utility.CloseCurrentDialog();
                document.SelectSet.Clear();
                bool lightSource = node.IsLightSource;
                OpticalComponentCopy.Delete(_app, document,
                    (ComponentOccurrence)node.Occurrence, German);
                Changed(lightSources: lightSource);
            });
        }

        /// <summary>
        /// Switches a component's visibility or a face row's light-emitting attribute inside one
        /// named transaction, then reports the change. Axis entries are diverted to ShowAxis.
        /// </summary>
        private void Switch(OpticalNode node, bool on)
        {
            // An optical axis is only shown or hidden.
            if (node.Type == OpticalNodeType.Entry && node.Kind == OpticalKind.Axis)
            {
                // The axis id is the row key without its first two characters.
                ShowAxis(node.Key.Substring(2), on);
                return;
            }
            // A selection on the switched row is given back afterwards.
            Change(document =>
            {
                // A row whose occurrence has gone since the tree was read is ignored; Change still
                // refreshes.
                if (!OpticalAssemblyReader.IsAlive(node.Occurrence)) return;
                var occurrence = (ComponentOccurrence)node.Occurrence;
                bool component = node.Type == OpticalNodeType.Component;
                var previous = _view.SelectedNode;
                // The add-in's visibility check is paused while switching.
                _selecting = true;
                // The previous value is restored in finally even when the transaction throws.
                bool settingsCheck = AddInServer.CheckOccurrenceVisibility;
                AddInServer.CheckOccurrenceVisibility = false;
                try
                {
                    OpticalAssignments.InTransaction(_app, document,
                        component
                            ? (German ? "Sichtbarkeit" : Lang.Tr("Visibility"))
                            : (German ? "Leuchtfläche schalten" : Lang.Tr("Switch light emitting face")),
                        () =>
                        {
                            if (component)
                            {
                                // A light source is also marked switched off for the simulation:
                                // on=false stores true.
                                if (node.IsLightSource)
                                    FX64_SimulationSources.SetSwitchedOff(occurrence, !on);
                                // Visibility is set only when it differs from the requested state.
                                if (occurrence.Visible != on) occurrence.Visible = on;
                            }
                            else
                            {
                                // Each live face gets the attribute as "True" or "False", the text
                                // of the bool.
                                foreach (var face in Faces(node))
                                    FX64_Utility.SaveAttribute(face, "FX64_LightSource_Checked",
                                        Inventor.ValueTypeEnum.kStringType, on.ToString());
                            }
                        });
                }
                finally
                {
                    AddInServer.CheckOccurrenceVisibility = settingsCheck;
                    _selecting = false;
                }
                // Only switching on gives a selection back, and only when the selected row
                // belonged to the same component path.
                if (on && previous != null && previous.Path == node.Path) Reselect(document, previous);
                // A plain component's visibility reports "Toggle Visibility"; faces and light
                // sources report "FX64_Attribute" and count as light-source changes.
                Changed(lightSources: !component || node.IsLightSource,
                        reaction: component && !node.IsLightSource ? "Toggle Visibility" : "FX64_Attribute");
            });
        }

        // Shows or hides one optical axis and redraws the axes.
        private void ShowAxis(string id, bool on)
        {
            // Reads the axis's graphics record, changes only Visible and writes it back in one
            // transaction, then redraws the axes. Schedule adds a second refresh after the one
            // Change runs.
            Change(document =>
            {
                var axis = OpticalAxis.Find(document, id, German);
                // An id that no longer matches an axis changes nothing.
                if (axis == null) return;
                OpticalAssignments.InTransaction(_app, document,
                    German ? "Optische Achse anzeigen" : Lang.Tr("Show optical axis"),
                    () =>
                    {
                        var image = OpticalAxisGraphics.Read(axis);
                        image.Visible = on;
                        OpticalAxisGraphics.Write(axis, image);
                    });
                OpticalAxisGraphics.Refresh(document);
                Schedule();
            });
        }

        /// <summary>
        /// Reselects a node in Inventor without reporting that as an edit.
        /// </summary>
        private void Reselect(AssemblyDocument document, OpticalNode node)
        {
            // Errors are logged and not rethrown, so a failed reselection does not abort the
            // caller's edit.
            _selecting = true;
            try
            {
                if (!OpticalAssemblyReader.IsAlive(node.Target)) return;
                document.SelectSet.Clear();
                document.SelectSet.Select(node.Target);
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
            finally { _selecting = false; }
        }

        /// <summary>
        /// A row with children uses its children's targets, and a leaf with exactly one face key
        /// uses its own target; other rows give no faces. Only face proxies that still exist are
        /// returned.
        /// </summary>
        private static List<FaceProxy> Faces(OpticalNode node)
        {
            IEnumerable<object> targets = node.Children.Count > 0
                ? node.Children.Select(c => c.Target)
                : node.FaceKeys.Count == 1 ? new[] { node.Target } : Enumerable.Empty<object>();
            return targets.OfType<FaceProxy>().Where(f => OpticalAssemblyReader.IsAlive(f)).ToList();
        }

        /// <summary>
        /// Runs an edit on the active assembly and refreshes the browser afterwards.
        /// </summary>
        private void Change(Action<AssemblyDocument> change)
        {
            // The document is read when the action runs, not when Change is called. An edit queued
            // before a document switch therefore sees the new _document and stops at the
            // active-document check if they differ.
            _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                var document = _document;
                try
                {
                    if (document == null || _app.ActiveDocument != document) return;
                    bool ignore = FX64_Utility.IgnoreSelectSetEvents;
                    FX64_Utility.IgnoreSelectSetEvents = true;
                    // Selection events raised by the edit are suppressed for the add-in and the
                    // flag's earlier value is restored afterwards.
                    try { change(document); }
                    finally { FX64_Utility.IgnoreSelectSetEvents = ignore; }
                }
                catch (Exception ex)
                {
                    // A failed edit is logged and its message shown to the user, and the browser
                    // is still refreshed in finally.
                    FX64_Utility.LogException(ex);
                    MessageBox.Show(FX64_Utility.InvMainFrame, ex.Message, "FX64 LambdaSpect",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally { Refresh(); }
            }));
        }

        /// <summary>
        /// Tells the rest of the add-in about an edit. Light-source changes set the flag and adjust
        /// the scene lighting, an open classic browser dialog is refreshed, and the document-change
        /// reaction runs only when simulation settings are loaded.
        /// </summary>
        private void Changed(bool lightSources, string reaction = "FX64_Attribute")
        {
            var application = FX64_Utility.LambdaSpectApplication;
            if (lightSources) application.LightSourcesChanged = true;
            // Lets the scene lighting and the other views follow the change.
            if (lightSources) FX64_Utility.AdjustSceneLighting();
            if (application.BrowserDialog?.IsDisposed == false)
                application.BrowserDialog.RefreshBrowser();
            if (application.SimulationSettings != null)
                AddInServer.OnDocumentChange_Reaction(reaction);
            _app.ActiveView?.Update();
        }

        // -- simulation -----------------------------------------------------

        private void ShowSettings()
        {
            // Does nothing during a run, so the panel keeps the values the run started with.
            if (_simulating) return;
            var panel = _view.SimulationSettings;
            panel.SetEnabledState(_document != null, false);
            if (_document == null)
            {
                _settingsDocument = null;
                panel.ShowSourceRays(null);
                return;
            }
            var application = FX64_Utility.LambdaSpectApplication;
            // A new document brings new settings, which the options panel must
            // also adopt rather than keep the previous document's file.
            if (!ReferenceEquals(_settingsDocument, _document)
                || application.SimulationSettings == null)
            {
                // Replaces the shared settings object with the file of the newly bound assembly.
                application.SimulationSettings
                    = application.LoadSimulationSettingsFromFile(_document);
                _settingsDocument = _document;
            }
            var settings = application.SimulationSettings;
            // Without the general GPU debug option, the run setting is cleared and the panel shows
            // it unavailable.
            bool gpuDebug = application.GeneralSettings.BEnableGPUDebug;
            if (!gpuDebug) settings.OclDebug = false;
            bool plant = false;
            // A failing check is logged and treated as no sun plant.
            try { plant = ralneDex.SolarField.SolarFieldCommands.IsSunPlant(_document); }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
            // PreviewRays falls back from the count to the remembered entry to 100. Example:
            // PreviewRayCount 0 and PreviewRayEntry 500 give ShowPreview false and PreviewRays
            // 500, which SaveSettings writes back as count 0 and entry 500.
            var input = new SimulationInput
            {
                Plant = plant,
                Seconds = settings.SimulationDurationSeconds,
                ShowPreview = settings.PreviewRayCount > 0,
                PreviewRays = settings.PreviewRayCount > 0 ? settings.PreviewRayCount
                              : settings.PreviewRayEntry > 0 ? settings.PreviewRayEntry : 100,
                Live = settings.LiveView, LiveSeconds = settings.LiveViewSeconds,
                Gpu = FX64_SimulationEngine.UsesGpu,
                Engine = plant ? (German
                    ? "Rechnet mit: Prozessor (Sonnenstrahlen)"
                    : Lang.Tr("Calculates on: processor (sun rays)"))
                  : FX64_SimulationEngine.Description(German),
                GpuDebug = settings.OclDebug, GpuDebugAvailable = gpuDebug
            };
            panel.Show(input);
            ShowSourceRays(input);
        }

        /// <summary>
        /// Shows the total ray count of the scene's sources only when the input uses source rays.
        /// Above 100000 it switches to exponent form: 2500000 shows as "2.5E+06", while 100000
        /// shows as "100000".
        /// </summary>
        private void ShowSourceRays(SimulationInput input)
        {
            if (!input.UsesSourceRays)
            {
                _view.SimulationSettings.ShowSourceRays(null);
                return;
            }
            long rays = FX64_SimulationSettings.GetTotalSceneRays();
            _view.SimulationSettings.ShowSourceRays((German
                ? "Strahlen der Quellen: " : Lang.Tr("Rays of the sources: "))
                + (rays > 100000 ? $"{rays:0.##E+00}" : rays.ToString()));
        }

        /// <summary>
        /// Copies the panel's values into the shared settings, saves them to the assembly's
        /// settings file and updates the other settings panel. Nothing is saved without a bound
        /// assembly or loaded settings.
        /// </summary>
        private void SaveSettings(SimulationInput input)
        {
            try
            {
                var application = FX64_Utility.LambdaSpectApplication;
                var settings = application.SimulationSettings;
                if (_document == null || settings == null) return;
                settings.OclDebug = input.GpuDebug;
                FX64_SimulationEngine.ApplyTo(settings);
                settings.LiveView = input.Live;
                settings.LiveViewSeconds = input.LiveSeconds;
                settings.SimulationDurationSeconds = input.Seconds;
                // A preview switched off stores count 0 but keeps the ray number in
                // PreviewRayEntry for the next time it is switched on.
                settings.PreviewRayCount = input.ShowPreview ? input.PreviewRays : 0;
                settings.PreviewRayEntry = input.PreviewRays;
                application.SaveSimulationSettingsToFile(_document, settings);
                // Lets the classic browser's settings panel show the same values.
                application.BrowserDialog?.ctlSimulationSettings.ShowCurrentSettings();
                ShowSourceRays(input);
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        /// <summary>
        /// Queues the run so that it starts after the current click has been handled. The lambda is
        /// async, so the dispatcher keeps running while the background simulation runs.
        /// </summary>
        private void StartSimulation()
        {
            // Starts the run once the click has been handled.
            _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(async () =>
            {
                // Checked when the action runs: a second click, a missing assembly or a background
                // run already going starts nothing.
                if (_simulating || _document == null
                    || ralneDex.Classes.FX64_BackgroundSimulation.IsRunning) return;
                // Set before the first await, so clicks handled during the run find it true.
                _simulating = true;
                try
                {
                    _view.SimulationSettings.SetEnabledState(true, true);
                    _view.SetCommandsEnabled(false);
                    _view.SimulationSettings.ShowStatus(German
                        ? "Simulation wird vorbereitet ..." : Lang.Tr("Preparing the simulation ..."));
                    Draw();
                    // Without the classic browser dialog, the detectors are collected here before
                    // the run.
                    if (FX64_Utility.LambdaSpectApplication.BrowserDialog == null)
                        FX64_Utility.FindDetectorsInAssembly();
                    // Status and progress arrive meanwhile through OnStatusText and OnProgress.
                    await ralneDex.Dialogs.frmBrowserDialog.StartSimulationInBackground();
                    // Unless the run was aborted, its closing note is shown.
                    if (_status.IndexOf("abort", StringComparison.OrdinalIgnoreCase) < 0)
                        OnStatusText(ralneDex.Classes.FX64_SimulationStatus.Note);
                }
                catch (Exception ex)
                {
                    // A failure is logged and shown as the status line instead of a message box.
                    FX64_Utility.LogException(ex);
                    _view.SimulationSettings.ShowStatus((German
                        ? "Simulation abgebrochen: " : Lang.Tr("Simulation aborted: "))
                        + ex.Message);
                }
                finally
                {
                    // The finally block re-enables the panel, clears the progress bar and
                    // schedules a refresh, which enables the commands again now that _simulating
                    // is false.
                    _simulating = false;
                    _view.SimulationSettings.ShowProgress(0, 0);
                    _view.SimulationSettings.SetEnabledState(_document != null, false);
                    Schedule();
                }
            }));
        }

        /// <summary>
        /// Invokes an empty action at Render priority and waits for it, so pending layout and
        /// drawing run before a long step continues. A hidden browser skips this.
        /// </summary>
        private void Draw()
        {
            if (IsVisible) _dispatcher.Invoke(() => { }, DispatcherPriority.Render);
        }

        // Both may be called from the background simulation thread.
        private void OnStatusText(string text)
        {
            // Stores and shows the text; null becomes an empty string, so _status is never null
            // once a status has arrived.
            try
            {
                if (!_dispatcher.CheckAccess())
                {
                    // A call from another thread is re-posted with its text and returns at once.
                    _dispatcher.BeginInvoke(new Action<string>(OnStatusText), text);
                    return;
                }
                _status = text ?? string.Empty;
                _view.SimulationSettings.ShowStatus(_status);
                Draw();
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        /// <summary>
        /// The bar is updated on every call but redrawn at most every 250 ms while maximum is
        /// positive. Calls at 0, 100, 200 and 300 ms redraw at 0 and 300 ms; a call with maximum 0
        /// always redraws.
        /// </summary>
        private void OnProgress(long value, long maximum)
        {
            try
            {
                if (!_dispatcher.CheckAccess())
                {
                    _dispatcher.BeginInvoke(new Action<long, long>(OnProgress), value, maximum);
                    return;
                }
                _view.SimulationSettings.ShowProgress(value, maximum);
                // While a run reports progress, the view is redrawn at most
                // four times a second.
                if (maximum > 0 && (DateTime.UtcNow - _lastProgressDrawn).TotalMilliseconds < 250)
                    return;
                _lastProgressDrawn = DateTime.UtcNow;
                Draw();
            }
            catch (Exception ex) { FX64_Utility.LogException(ex, MethodBase.GetCurrentMethod()?.Name); }
        }

        // Keeps exceptions thrown by the browser's own code out of the
        // message loop; all others are left to the default handling.
        private static void OnUnhandledException(object sender,
                                                 DispatcherUnhandledExceptionEventArgs e)
        {
            // ToString covers the type, message and stack trace. Any exception whose text names
            // the ralneDex.Browser namespace is marked handled.
            if (!e.Exception.ToString().Contains("ralneDex.Browser")) return;
            // Handled only when the text names the browser's namespace; all other exceptions go on
            // to the default handling unlogged here.
            FX64_Utility.LogException(e.Exception, MethodBase.GetCurrentMethod()?.Name);
            e.Handled = true;
        }
    }
}
