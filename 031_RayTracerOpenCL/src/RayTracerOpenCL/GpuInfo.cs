/*
 * Builds text reports of the OpenCL platforms and devices held in BaseRayTracer.GpuPlatforms, and
 * creates the dialog that browses the same list. The two private extension methods on
 * List<ComputePlatform> walk each platform and then its devices. One writes names only and the
 * other writes a full property dump. GetPlatformsString picks between them with a flag.
 * GpuPropertyDlg writes diagnostics into the caller's log and hands the shared list to frmGpuInfo.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cloo;
using RayTracerOpenCL.GpuInfoDlg;
using System.Windows.Forms;

namespace RayTracerOpenCL
{
    public static class GpuInfo
    {
        #region Private methods

        /// <summary>
        /// Short report: one "Platforms" header for the whole list, then for each platform its
        /// name, a "Platform Devices" header and one line per device name. For example, two
        /// platforms with one device each give 1 + 2 × (1 + 1 + 1) = 7 lines. An empty list gives
        /// only the header line.
        /// </summary>
        private static string DeviceNamesToString(this List<ComputePlatform> platforms)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("---------Platforms---------");
            foreach (var platform in platforms)
            {
                sb.AppendLine("Platform Name: " + platform.Name);
                
                sb.AppendLine("---------Platform Devices---------");
                foreach (var device in platform.Devices)
                {
                    sb.AppendLine("Device Name: " + device.Name);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Long report with the same nesting as DeviceNamesToString. It adds vendor, version and
        /// profile for each platform and, for each device, one line per Cloo property, with each
        /// value formatted by its ToString.
        /// </summary>
        private static string GpuInfoToString(this List<ComputePlatform> platforms)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("---------Platforms---------");
            foreach (var platform in platforms)
            {
                sb.AppendLine("Platform Name: " + platform.Name);
                sb.AppendLine("Vendor: " + platform.Vendor);
                sb.AppendLine("Version: " + platform.Version);
                sb.AppendLine("Profile: " + platform.Profile);


                sb.AppendLine("---------Platform Devices---------");
                foreach (var device in platform.Devices)
                {
                    sb.AppendLine("Device Name: " + device.Name);
                    sb.AppendLine("Vendor: " + device.Vendor);
                    sb.AppendLine("VendorId: " + device.VendorId);
                    sb.AppendLine("Version: " + device.VersionString);
                    sb.AppendLine("AddressBits: " + device.AddressBits);
                    sb.AppendLine("DriverVersion: " + device.DriverVersion);
                    sb.AppendLine("ExecutionCapabilities: " + device.ExecutionCapabilities.ToString());
                    sb.AppendLine("GlobalMemoryCacheLineSize: " + device.GlobalMemoryCacheLineSize.ToString());
                    sb.AppendLine("GlobalMemoryCacheSize: " + device.GlobalMemoryCacheSize.ToString());
                    sb.AppendLine("GlobalMemoryCacheType: " + device.GlobalMemoryCacheType.ToString());
                    sb.AppendLine("GlobalMemorySize: " + device.GlobalMemorySize.ToString());
                    // Image limits are printed height first, so a device allowing 8192 wide by
                    // 4096 high reads "4096 x 8192"; the 3D line likewise puts depth before height
                    // and width.
                    sb.AppendLine("Image2DMaxSize (H x W): " + device.Image2DMaxHeight.ToString() + " x " + device.Image2DMaxWidth.ToString());
                    sb.AppendLine("Image3DMaxSize (D x H x W): " + device.Image3DMaxDepth.ToString() + " x " + device.Image3DMaxHeight.ToString() + " x " + device.Image3DMaxWidth.ToString());
                    sb.AppendLine("LocalMemorySize: " + device.LocalMemorySize.ToString());
                    sb.AppendLine("LocalMemoryType: " + device.LocalMemoryType.ToString());
                    sb.AppendLine("MaxClockFrequency: " + device.MaxClockFrequency.ToString());
                    sb.AppendLine("MaxComputeUnits: " + device.MaxComputeUnits.ToString());
                    sb.AppendLine("MaxConstantArguments: " + device.MaxConstantArguments.ToString());
                    sb.AppendLine("MaxConstantBufferSize: " + device.MaxConstantBufferSize.ToString());
                    sb.AppendLine("MaxMemoryAllocationSize: " + device.MaxMemoryAllocationSize.ToString());
                    sb.AppendLine("MaxParameterSize: " + device.MaxParameterSize.ToString());
                    sb.AppendLine("MaxReadImageArguments: " + device.MaxReadImageArguments.ToString());
                    sb.AppendLine("MaxSamplers: " + device.MaxSamplers.ToString());
                    sb.AppendLine("MaxWorkGroupSize: " + device.MaxWorkGroupSize.ToString());
                    sb.AppendLine("MaxWorkItemDimensions: " + device.MaxWorkItemDimensions.ToString());
                    // The label stands alone and each dimension's limit follows on its own line,
                    // so a device with three dimensions adds three value lines; the empty line
                    // after the loop ends the list.
                    sb.AppendLine("MaxWorkItemSizes: ");
                    foreach (var size in device.MaxWorkItemSizes)
                    {
                        sb.AppendLine(size.ToString());
                    }
                    sb.AppendLine("");
                    sb.AppendLine("MaxWriteImageArguments: " + device.MaxWriteImageArguments.ToString());
                    sb.AppendLine("MemoryBaseAddressAlignment: " + device.MemoryBaseAddressAlignment.ToString());
                    sb.AppendLine("MinDataTypeAlignmentSize: " + device.MinDataTypeAlignmentSize.ToString());
                    sb.AppendLine("SingleCapabilites: " + device.SingleCapabilites.ToString());

                    // Extensions come last in each device block, so the next device's "Device
                    // Name" line follows straight after the final extension.
                    sb.AppendLine("---Device Extensions---");
                    foreach (var extension in device.Extensions)
                    {
                        sb.AppendLine("Device Extension: " + extension);
                    }
                }
            }

            return sb.ToString();
        }

        #endregion //Private methods

        #region Public methods

        /// <summary>
        /// Reads the shared BaseRayTracer.GpuPlatforms list, so that list must be filled before
        /// this is called; when it is null, the helper's foreach throws NullReferenceException.
        /// Passing true gives the names-only report, and the default false gives the full dump.
        /// </summary>
        public static string GetPlatformsString(bool bOnlyDeviceNames = false)
        {
            if (bOnlyDeviceNames)
            {
                return BaseRayTracer.GpuPlatforms.DeviceNamesToString();
            }
            else
            {
                return BaseRayTracer.GpuPlatforms.GpuInfoToString();
            }
        }

        /// <summary>
        /// Writes to the caller's log before building the form, so the log records the platform
        /// count, or the null case, even though the dialog itself accepts a null list. The form is
        /// only created here, not shown; the caller decides how to display it.
        /// </summary>
        public static Form GpuPropertyDlg(ref StringBuilder log)
        {
            if (BaseRayTracer.GpuPlatforms != null)
            {
                log.AppendLine("BaseRayTracer.GpuPlatforms.Count: " + BaseRayTracer.GpuPlatforms.Count);
            }
            else
            {
                log.AppendLine("BaseRayTracer.GpuPlatforms == null");
            }

            // Adds the text already collected in InfrastructureOpenCL.sb after the count line, so
            // the log holds both in that order.
            log.Append(InfrastructureOpenCL.sb.ToString());

            return new GpuInfoDlg.frmGpuInfo(BaseRayTracer.GpuPlatforms);
        }

        #endregion //Public methods
    } //class GpuInfo
} //namespace RayTracerOpenCL
