using Inventor;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ralneDex.Classes
{
    /// <summary>
    /// Starts the ray tracing of a simulation on its own thread. The Import button then returns
    /// to the user while the run is still going.
    ///
    /// The thread exists only for the ray tracing itself, which is the long part. Everything that
    /// talks to Autodesk Inventor stays on the Inventor (UI) thread.
    /// </summary>
    internal static class FX64_BackgroundSimulation
    {
        private static Inventor.AssemblyDocument _document;
        private static string _documentName;
        private static Thread _thread;
        /// <summary>
        /// The ray tracing thread reads this flag while the UI thread sets it. volatile makes the
        /// write visible to that thread without a lock.
        /// </summary>
        private static volatile bool _cancel;

        /// <summary>A simulation is in progress.</summary>
        internal static bool IsRunning { get; private set; }

        /// <summary>The run was cancelled. The ray tracing thread should end.</summary>
        internal static bool CancelRequested => _cancel;

        internal static string AlreadyRunningMessage =>
            FX64_Utility.Language == "Deutsch" ? "Es läuft bereits eine Simulation." :
            Lang.Tr("A simulation is already running.");

        internal static void Begin(Inventor.AssemblyDocument document)
        {
            // Only one run at a time. A second Begin before End throws with the localized message.
            if (IsRunning)
                throw new InvalidOperationException(AlreadyRunningMessage);
            _document = document;
            // The name is kept as a string so that the checks below compare document names, not
            // COM references.
            _documentName = document.InternalName;
            _cancel = false;
            IsRunning = true;
            FX64_SimulationStatus.Note = "";
        }

        internal static void End()
        {
            IsRunning = false;
            _document = null;
            _thread = null;
        }

        /// <summary>Runs the action with a dispatcher synchronization context, so that its awaits continue on this thread.</summary>
        internal static Task OnUiThread(Func<Task> action)
        {
            // The old context is restored in finally, so only the synchronous part of action runs
            // under the dispatcher context. Its awaits have already captured that context by then.
            SynchronizationContext old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(
                new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));
            try
            {
                return action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(old);
            }
        }

        /// <summary>Runs the ray tracing on its own thread. The returned Task ends on the UI thread when the work has been done.</summary>
        internal static Task Run(Action work)
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(dispatcher));
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            // IsBackground keeps this thread from holding the process open when Inventor exits.
            _thread = new Thread(() =>
            {
                Exception failure = null;
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    // The exception is caught here so it comes out of the awaited Task. Left
                    // uncaught on this thread, it would end the process.
                    failure = e;
                }
                // Completion is posted to the dispatcher at Background priority. The awaiting code
                // then resumes on the UI thread, after pending input and rendering.
                dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    if (failure == null) done.SetResult(true);
                    else done.SetException(failure);
                }));
            })
            { IsBackground = true, Name = "FX64 LambdaSpect raytracing" };
            _thread.Start();
            return done.Task;
        }

        /// <summary>Activates the assembly again if another document is active. Returns false if the run was cancelled or the assembly is gone.</summary>
        internal static bool ReturnToAssembly()
        {
            // Once cancelled or ended, the assembly is never activated again.
            if (_cancel || _document == null)
                return false;
            try
            {
                string active = FX64_Utility.InvApp.ActiveDocument as Document == null
                    ? null : ((Document)FX64_Utility.InvApp.ActiveDocument).InternalName;
                // Activate is called only when another document is in front, not on every call.
                if (active != _documentName)
                    _document.Activate();
                return true;
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(ReturnToAssembly));
                return false;
            }
        }

        /// <summary>True while the assembly is both the active document and the active edit document.</summary>
        internal static bool AssemblyIsActive()
        {
            if (_cancel || _document == null)
                return false;
            try
            {
                string active = FX64_Utility.InvApp.ActiveDocument as Document == null
                    ? null : ((Document)FX64_Utility.InvApp.ActiveDocument).InternalName;
                string edit = FX64_Utility.InvApp.ActiveEditDocument as Document == null
                    ? null : ((Document)FX64_Utility.InvApp.ActiveEditDocument).InternalName;
                // Both names must match. While a part is edited in place, the active edit document
                // differs from the active document.
                return active == _documentName && edit == _documentName;
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(AssemblyIsActive));
                return false;
            }
        }

        internal static void DocumentClosing(_Document document)
        {
            if (!IsRunning)
                return;
            try
            {
                if (((Document)document).InternalName != _documentName)
                    return;
                // This only raises the flag. The ray tracing thread sees it through
                // CancelRequested, and IsRunning stays true until End.
                _cancel = true;
                FX64_Utility.Log("Background simulation: the assembly is being closed, the run is cancelled");
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(DocumentClosing));
            }
        }

        /// <summary>The application is being unloaded. Asks the ray tracing thread to stop and waits up to ten seconds for it.</summary>
        internal static void Shutdown()
        {
            _cancel = true;
            try
            {
                // Waits at most 10000 ms. The thread is a background thread, so unloading goes on
                // even if it is still running.
                if (_thread != null && _thread.IsAlive && !_thread.Join(10000))
                    FX64_Utility.Log("Background simulation: the ray tracing thread did not end in time");
            }
            catch (Exception e)
            {
                FX64_Utility.LogException(e, nameof(Shutdown));
            }
        }
    }
}
