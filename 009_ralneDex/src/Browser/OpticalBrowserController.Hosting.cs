using System;
using System.Windows.Threading;
using ralneDex.Browser.Hosting;
using ralneDex.Browser.Views;
using ralneDex.Classes;
using Inventor;

namespace ralneDex.Browser
{
    /// <summary>
    /// The controller's life: it builds the view in its dockable window, wires the view, the
    /// timers and Inventor's events to the handlers of the controller, follows the active
    /// assembly's selection (Bind/Unbind) and lets everything go again (Dispose).
    /// </summary>
    internal sealed partial class OpticalBrowserController
    {
        private OpticalBrowserController(Inventor.Application app, string clientId)
        {
            _app = app;
            _dispatcher = Dispatcher.CurrentDispatcher;
            _view = new OpticalBrowserView();
            _view.MenuFor = MenuFor;
            _view.SwitchHint = SwitchHint;
            _view.NodeChosen += Choose;
            _view.CleanRequested += Clean;
            _view.SwitchRequested += Switch;
            _view.SimulationSettings.Edited += SaveSettings;
            _view.SimulationSettings.StartRequested += StartSimulation;
            _host = new DockableHost(app, clientId, WindowName,
                German ? "LambdaSpect Optik" : Lang.Tr("LambdaSpect optics"), _view);
            _dialogs = new OpticalDialogs(ViewHandle, Post);
            _dialogs.Dismissed += Dismissed;

            // Events come in bursts; the refresh follows 200 ms after the last of them.
            _timer = new DispatcherTimer(DispatcherPriority.Background, _dispatcher) { Interval = TimeSpan.FromMilliseconds(200) };
            _timer.Tick += OnTimer;
            _visibility = new DispatcherTimer(DispatcherPriority.Background, _dispatcher) { Interval = TimeSpan.FromSeconds(1) };
            _visibility.Tick += OnVisibilityTick;
            _visibility.Start();

            _applicationEvents = app.ApplicationEvents;
            _applicationEvents.OnActivateDocument += OnActivateDocument;
            _applicationEvents.OnDeactivateDocument += OnDeactivateDocument;
            _applicationEvents.OnDocumentChange += OnDocumentChange;
            _applicationEvents.OnQuit += OnQuit;
            _windowEvents = app.UserInterfaceManager.DockableWindows.Events;
            _windowEvents.OnShow += OnShowWindow;
            _transactionEvents = app.TransactionManager.TransactionEvents;
            _transactionEvents.OnCommit += OnTransaction;
            _transactionEvents.OnUndo += OnTransaction;
            _transactionEvents.OnRedo += OnTransaction;
            FX64_SimulationStatus.TextChanged += OnStatusText;
            FX64_SimulationStatus.ProgressChanged += OnProgress;
            FX64_Detectors.HitsChanged += OnHitsChanged;
            _dispatcher.UnhandledException += OnUnhandledException;
            Theme();
        }

        /// <summary>Follows the selection of this assembly; null, or another assembly, lets the
        /// previous one go first.</summary>
        private void Bind(AssemblyDocument document)
        {
            if (ReferenceEquals(document, _document)) return;
            Unbind();
            if (document == null) return;
            _document = document;
            _documentEvents = document.DocumentEvents;
            _documentEvents.OnChangeSelectSet += OnChangeSelectSet;
        }

        private void Unbind()
        {
            if (_documentEvents != null) _documentEvents.OnChangeSelectSet -= OnChangeSelectSet;
            _documentEvents = null;
            _document = null;
        }

        /// <summary>Stops the timers, unhooks every event, closes an open panel and removes the
        /// dockable window.</summary>
        public void Dispose()
        {
            _timer.Stop();
            _visibility.Stop();
            _applicationEvents.OnActivateDocument -= OnActivateDocument;
            _applicationEvents.OnDeactivateDocument -= OnDeactivateDocument;
            _applicationEvents.OnDocumentChange -= OnDocumentChange;
            _applicationEvents.OnQuit -= OnQuit;
            _windowEvents.OnShow -= OnShowWindow;
            _transactionEvents.OnCommit -= OnTransaction;
            _transactionEvents.OnUndo -= OnTransaction;
            _transactionEvents.OnRedo -= OnTransaction;
            FX64_SimulationStatus.TextChanged -= OnStatusText;
            FX64_SimulationStatus.ProgressChanged -= OnProgress;
            FX64_Detectors.HitsChanged -= OnHitsChanged;
            _dispatcher.UnhandledException -= OnUnhandledException;
            _dialogs.Close();
            Unbind();
            _host.Dispose();
        }
    }
}
