using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Classes
{
    /// <summary>
    /// Product usage events, sent through the licensing telemetry: sample opening, the licensing
    /// links and the first simulation's start, completion or failure. Samples are addressed by a
    /// stable id rather than their display names.
    /// </summary>
    internal static class FX64_UsageEvents
    {
        /// <summary>Event properties from alternating keys and values.</summary>
        private static Dictionary<string, string> Props(params string[] kv)
        {
            // Pairs are read in order. An odd trailing key is dropped, and a repeated key keeps
            // its last value, so Props("a", "1", "b") gives only a = 1.
            var props = new Dictionary<string, string>();

            for (int i = 0; i + 1 < kv.Length; i += 2)
                props[kv[i]] = kv[i + 1];

            return props;
        }

        internal static string InstallId
        {
            // Empty when telemetry is unavailable. Every method here swallows errors so that usage
            // tracking never interrupts the caller.
            get { try { return ElnoNo.Lic.FX64Telemetry.InstallId; } catch { return ""; } }
        }

        /// <summary>A licensing link, tagged by the telemetry.</summary>
        internal static string PurchaseUrl(string url)
        {
            try
            {
                return ElnoNo.Lic.FX64Telemetry.TagUrl(url);
            }
            catch
            {
                // Falls back to the untagged link.
                return url;
            }
        }

        /// <summary>A sample project was opened.</summary>
        internal static void SampleOpened(string sampleId)
        {
            try { ElnoNo.Lic.FX64Telemetry.Track("sample_project_opened", Props("sample", sampleId), false); } catch { }
        }

        /// <summary>A licensing link was clicked.</summary>
        internal static void LicensingClicked(string button)
        {
            try { ElnoNo.Lic.FX64Telemetry.Track("licensing_clicked", Props("button", button), false); } catch { }
        }

        /// <summary>The first simulation starting; on CPU also whether an OpenCL device is listed.</summary>
        internal static void SimulationStarted(bool gpu)
        {
            try
            {
                string vendor = gpu ? VendorClass() : "none";
                // Start and completion go through TrackOnce, while failures go through Track on
                // every call.
                ElnoNo.Lic.FX64Telemetry.TrackOnce("first_simulation_started",
                    Props("backend", gpu ? "opencl" : "cpu", "vendor", vendor), false);

                // On CPU the start event reports vendor "none". This event reports the first
                // device's vendor class and whether any OpenCL device is listed at all.
                if (!gpu)
                    ElnoNo.Lic.FX64Telemetry.TrackOnce("no_gpu_detected",
                        Props("vendor", VendorClass(), "opencl", GpuListed() ? "1" : "0"), false);
            }
            catch { }
        }

        /// <summary>The first simulation that completed.</summary>
        internal static void SimulationCompleted(bool gpu)
        {
            try
            {
                ElnoNo.Lic.FX64Telemetry.TrackOnce("first_simulation_completed",
                    Props("backend", gpu ? "opencl" : "cpu", "vendor", gpu ? VendorClass() : "none"), false);
            }
            catch { }
        }

        /// <summary>A simulation ending badly, with the exception type as the only detail.</summary>
        internal static void SimulationFailed(bool gpu, Exception ex)
        {
            try
            {
                // Only the exception type name is sent, never its message.
                ElnoNo.Lic.FX64Telemetry.Track("simulation_failed",
                    Props("backend", gpu ? "opencl" : "cpu", "code", ex == null ? "unknown" : ex.GetType().Name), false);
            }
            catch { }
        }

        private static bool GpuListed()
        {
            // An error while reading the device list counts as no device.
            try { return OpenCLTemplate.CLCalc.CLDevices != null && OpenCLTemplate.CLCalc.CLDevices.Count > 0; }
            catch { return false; }
        }

        /// <summary>Vendor class of the first OpenCL device: nvidia/amd/intel/other/none.</summary>
        internal static string VendorClass()
        {
            try
            {
                if (!GpuListed())
                    return "none";

                // Only the first device counts. A null vendor becomes "" and ends as "other".
                string vendor = (OpenCLTemplate.CLCalc.CLDevices[0].Vendor ?? "").ToLowerInvariant();

                if (vendor.Contains("nvidia")) return "nvidia";
                if (vendor.Contains("amd") || vendor.Contains("advanced micro")) return "amd";
                if (vendor.Contains("intel")) return "intel";
                return "other";
            }
            catch
            {
                return "none";
            }
        }
    }
}
