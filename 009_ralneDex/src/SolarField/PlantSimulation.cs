using Inventor;
using ralneDex.Classes;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace ralneDex.SolarField
{
    /// <summary>
    /// Trace a sun ray model for a set time or a single pass, with a live preview at intervals, the
    /// progress shown as it goes and a way to stop it.
    /// </summary>
    static class PlantSimulation
    {
        const long SinglePassRays = 20 * 1000000L;

        /// <summary>The simulation time and the live preview period of the assembly.</summary>
        internal static void Settings(AssemblyDocument assembly, out double seconds, out double liveSeconds)
        {
            FX64_LambdaSpectApplication app = FX64_Utility.LambdaSpectApplication;
            FX64_LightSimSettings settings = app.SimulationSettings ?? (app.SimulationSettings = app.LoadSimulationSettingsFromFile((Document)assembly));
            seconds = settings.SimulationDurationSeconds;
            // A single pass has no live preview.
            liveSeconds = seconds > 0 && settings.LiveView ? settings.LiveViewSeconds : 0;
        }

        /// <summary>Trace on the background, with the stop button and the live preview on the UI thread.</summary>
        internal static async Task Trace(RayRun tracer, double seconds, double liveSeconds, CancellationTokenSource stop, Action<string> status, Action<long, long> progress, Action live)
        {
            Stopwatch watch = Stopwatch.StartNew();
            CancellationToken token = stop.Token;
            // The trace runs on a background thread; this thread keeps the status and the preview.
            Task trace = Task.Factory.StartNew(() => tracer.Run(seconds, seconds > 0 ? 0 : SinglePassRays, token),
                                               CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            double shown = 0;
            // Polls every 250 ms until the trace ends.
            while (await Task.WhenAny(trace, Task.Delay(250)) != trace)
            {
                if (FX64_BackgroundSimulation.CancelRequested) stop.Cancel();
                // Once stopped, nothing more is shown, but the loop still waits for the threads to
                // finish.
                if (stop.IsCancellationRequested) continue;

                double elapsed = watch.Elapsed.TotalSeconds;
                // Progress counts milliseconds of the duration or rays of the single pass, both
                // capped at the total: 30 s gives a total of 30000.
                long ticks = seconds > 0 ? (long)(Math.Min(elapsed, seconds) * 1000) : Math.Min(tracer.Rays, SinglePassRays);
                long total = seconds > 0 ? (long)Math.Max(1, seconds * 1000) : SinglePassRays;
                string text = SolarText.T("Simulation läuft: ", Lang.Tr("Simulating: ")) + Rays(tracer.Rays) + SolarText.T(" Strahlen, ", Lang.Tr(" rays, ")) + elapsed.ToString("0") + (seconds > 0 ? SolarText.T(" s von ", Lang.Tr(" s of ")) + seconds.ToString("0") : "") + " s";
                status(text);
                progress(ticks, total);
                FX64_SimulationStatus.Show(text);
                FX64_SimulationStatus.Progress(ticks, total);

                // The preview waits for one full pass and comes at most once per liveSeconds.
                if (liveSeconds > 0 && tracer.Complete && elapsed - shown >= liveSeconds)
                {
                    shown = elapsed;
                    try { live(); } // the light model belongs to Inventor's main thread
                    catch (Exception ex) { FX64_Utility.LogException(ex); }
                }
            }
            // Rethrows a failure of the trace.
            await trace;
        }

        internal static string Rays(long rays)
        {
            // For example 25 000 000 gives "25.0" million and 1 234 567 890 gives "1.23" billion,
            // in the current culture.
            return rays < 1000000000 ? (rays / 1.0e6).ToString("0.0") + SolarText.T(" Mio.", Lang.Tr(" million")) : (rays / 1.0e9).ToString("0.00") + SolarText.T(" Mrd.", Lang.Tr(" billion"));
        }

        internal static string Summary(RayRun tracer, double seconds, bool stopped)
        {
            return (stopped ? SolarText.T("Simulation gestoppt: ", Lang.Tr("Simulation stopped: ")) : SolarText.T("Simulation fertig: ", Lang.Tr("Simulation finished: "))) + Rays(tracer.Rays) + SolarText.T(" Strahlen in ", Lang.Tr(" rays in ")) + seconds.ToString("0.0") + " s.";
        }
    }
}
