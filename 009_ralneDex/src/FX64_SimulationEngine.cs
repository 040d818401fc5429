global using TORDARIX_SimulationEngine = ralneDex.FX64_SimulationEngine;

namespace ralneDex
{
    /// <summary>
    /// The engine a simulation runs on: the GPU ray tracer when an OpenCL device is there, else
    /// the CPU simulation. The choice is made once per session and shown, not picked by the user.
    /// </summary>
    internal static class FX64_SimulationEngine
    {
        static bool? usesGpu;

        // Any OpenCL device runs the GPU ray tracer (pocl's CPU device stands in for a graphics card).
        internal static bool UsesGpu => usesGpu ??= OpenCLTemplate.CLCalc.IsGpuAvailable() || OpenCLTemplate.CLCalc.GetPlatformsString(true).Contains("Device Name:");

        internal static string Description(bool german) => UsesGpu
            ? (german ? "Rechnet mit: Grafikkarte (GPU)" : Lang.Tr("Calculates on: graphics card (GPU)"))
            : (german ? "Rechnet mit: Prozessor (CPU)" : Lang.Tr("Calculates on: processor (CPU)"));

        /// <summary>
        /// Writes the engine into the simulation settings: OclSim and LambdaSpectSim exclude each
        /// other, as the settings panel sets them, so a Start runs one engine.
        /// </summary>
        internal static void ApplyTo(FX64_LightSimSettings settings)
        {
            if (settings != null)
            {
                settings.OclSim = UsesGpu;
                settings.LambdaSpectSim = !UsesGpu;
            }
        }
    }
}
