/*
 * Compares two readings of the machine's OpenCL setup: CLCalc's text report and GpuInfo's. Lines
 * pulls out labelled lines so platform names, device names and compute units can be compared in
 * order. The property dialog is then shown, and its grids must hold a platform and the same
 * device. The test also requires a device listing cl_khr_fp64.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Cloo;
using RayTracerOpenCL;
using Xunit;

namespace Tests.RayTracerOpenCL
{
    [Collection("OpenCL")]
    public class GpuInfoTests
    {
        /// <summary>
        /// Trimming drops a trailing carriage return from CRLF line ends.
        /// </summary>
        static string[] Lines(string report, string label) =>
            report.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(label)).ToArray();

        [Fact]
        public void GpuInfo_ListsThePlatformsAndDevicesOfThisMachine()
        {
            // CLCalc reads OpenCL on its own (through the dll map); GpuInfo reads it through Cloo.
            string direct = OpenCLTemplate.CLCalc.GetPlatformsString();
            string report = GpuInfo.GetPlatformsString();

            Assert.NotEmpty(Lines(direct, "Platform Name: "));
            Assert.Equal(Lines(direct, "Platform Name: "), Lines(report, "Platform Name: "));
            Assert.Equal(Lines(direct, "Device Name: "), Lines(report, "Device Name: "));
            Assert.Equal(Lines(direct, "MaxComputeUnits: "), Lines(report, "MaxComputeUnits: "));
            Assert.Contains("Device Extension: cl_khr_fp64", report);

            var log = new StringBuilder();
            using (Form dialog = GpuInfo.GpuPropertyDlg(ref log))
            {
                dialog.Show();
                // Lets the shown form process its pending messages before its controls are
                // inspected.
                Application.DoEvents();
                var grids = dialog.Controls.OfType<PropertyGrid>().ToArray();
                Assert.Contains(grids, g => g.SelectedObject is ComputePlatform);
                var device = (ComputeDevice)grids.Single(g => g.SelectedObject is ComputeDevice).SelectedObject;
                Assert.Equal(Lines(direct, "Device Name: ")[0], "Device Name: " + device.Name);
                Assert.True(device.MaxWorkGroupSize > 0);
            }
            // GpuPropertyDlg writes its notes into the StringBuilder passed by ref.
            Assert.Contains("BaseRayTracer.GpuPlatforms.Count: ", log.ToString());
        }
    }
}
