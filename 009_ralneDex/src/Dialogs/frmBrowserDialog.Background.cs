using System.Threading.Tasks;

namespace ralneDex.Dialogs
{
    /// <summary>
    /// Start and Clean as the optical browser panel calls them, with or without this dialog open.
    /// </summary>
    public partial class frmBrowserDialog
    {
        /// <summary>The Start of the panel: StartSimulation with its trial gate; the GPU run is awaited, not waited for.</summary>
        internal static Task StartSimulationInBackground() => StartSimulation(true);

        /// <summary>The dialog's Clean: the rays of the simulation (or all drawn rays) and the GPU debug rays are removed.</summary>
        internal static void CleanRays()
        {
            if (FX64_Utility.LambdaSpectApplication.Simulation != null)
                FX64_Utility.LambdaSpectApplication.Simulation.Clean();
            else
                FX64_LightSimClass.DeleteClientGraphics();
            FX64_Utility.ClearGpuDebugGraphics();
        }
    }
}
