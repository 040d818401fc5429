// Stand-in for the Cloo OpenCL binding: the platform and device queries and the exception type
// that RayTracerOpenCL uses, read through the OpenCL C API of the ICD loader (libOpenCL.so.1).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Text;

namespace Cloo
{
    [Flags]
    public enum ComputeDeviceExecutionCapabilities : long
    {
        OpenCLKernel = 1 << 0,
        NativeKernel = 1 << 1
    }

    [Flags]
    public enum ComputeDeviceSingleCapabilities : long
    {
        Denorm = 1 << 0,
        InfNan = 1 << 1,
        RoundToNearest = 1 << 2,
        RoundToZero = 1 << 3,
        RoundToInf = 1 << 4,
        Fma = 1 << 5,
        CorrectlyRoundedDivideSqrt = 1 << 7
    }

    public enum ComputeDeviceMemoryCacheType
    {
        None = 0,
        ReadOnlyCache = 1,
        ReadWriteCache = 2
    }

    public enum ComputeDeviceLocalMemoryType
    {
        Local = 1,
        Global = 2
    }

    /// <summary>
    /// An OpenCL call returned CL_OUT_OF_HOST_MEMORY.
    /// </summary>
    public class OutOfHostMemoryComputeException : Exception
    {
        public OutOfHostMemoryComputeException() : base("OpenCL error code detected: OutOfHostMemory.") { }
    }

    internal static class CL
    {
        const string Lib = "libOpenCL.so.1";

        [DllImport(Lib)]
        internal static extern int clGetPlatformIDs(uint n, IntPtr[] platforms, out uint count);

        [DllImport(Lib)]
        internal static extern int clGetPlatformInfo(IntPtr platform, uint param, IntPtr size, byte[] value, out IntPtr retSize);

        [DllImport(Lib)]
        internal static extern int clGetDeviceIDs(IntPtr platform, ulong type, uint n, IntPtr[] devices, out uint count);

        [DllImport(Lib)]
        internal static extern int clGetDeviceInfo(IntPtr device, uint param, IntPtr size, byte[] value, out IntPtr retSize);

        internal const int CL_OUT_OF_HOST_MEMORY = -6;

        /// <summary>
        /// In Cloo, each known error code maps to its own ComputeException subclass. Here only
        /// CL_OUT_OF_HOST_MEMORY gets a typed exception, and every other nonzero code throws a
        /// plain Exception. OutOfHostMemoryComputeException itself derives from Exception here, not
        /// from ComputeException as in Cloo.
        /// </summary>
        internal static void Check(int rc)
        {
            if (rc == CL_OUT_OF_HOST_MEMORY) throw new OutOfHostMemoryComputeException();
            if (rc != 0) throw new Exception("OpenCL error code detected: " + rc + ".");
        }

        /// <summary>Reads one info value in the two-call pattern (size first, then the bytes).</summary>
        internal static byte[] Info(Func<IntPtr, byte[], IntPtr[], int> query)
        {
            var size = new IntPtr[1];
            Check(query(IntPtr.Zero, null, size));
            var value = new byte[(long)size[0]];
            Check(query(size[0], value, size));
            return value;
        }

        internal static string String(byte[] value)
        {
            return Encoding.ASCII.GetString(value).TrimEnd('\0', ' ');
        }

        /// <summary>cl_uint, cl_ulong and size_t values, by the byte count the driver returned.</summary>
        internal static long Number(byte[] value)
        {
            return value.Length == 4 ? BitConverter.ToUInt32(value, 0) : BitConverter.ToInt64(value, 0);
        }
    }

    public class ComputePlatform
    {
        const uint CL_PLATFORM_PROFILE = 0x0900, CL_PLATFORM_VERSION = 0x0901, CL_PLATFORM_NAME = 0x0902, CL_PLATFORM_VENDOR = 0x0903;
        const ulong CL_DEVICE_TYPE_ALL = 0xFFFFFFFF;

        static ReadOnlyCollection<ComputePlatform> platforms;

        /// <summary>
        /// The platforms the OpenCL loader reports, read once.
        /// </summary>
        public static ReadOnlyCollection<ComputePlatform> Platforms
        {
            get
            {
                if (platforms == null)
                {
                    var list = new List<ComputePlatform>();
                    uint n;
                    if (CL.clGetPlatformIDs(0, null, out n) == 0 && n > 0)
                    {
                        var ids = new IntPtr[n];
                        CL.Check(CL.clGetPlatformIDs(n, ids, out n));
                        foreach (var id in ids)
                            list.Add(new ComputePlatform(id));
                    }
                    platforms = list.AsReadOnly();
                }
                return platforms;
            }
        }

        internal IntPtr Handle { get; private set; }
        public string Name { get; private set; }
        public string Vendor { get; private set; }
        public string Version { get; private set; }
        public string Profile { get; private set; }
        public ReadOnlyCollection<ComputeDevice> Devices { get; private set; }

        ComputePlatform(IntPtr handle)
        {
            Handle = handle;
            Name = Info(CL_PLATFORM_NAME);
            Vendor = Info(CL_PLATFORM_VENDOR);
            Version = Info(CL_PLATFORM_VERSION);
            Profile = Info(CL_PLATFORM_PROFILE);

            var devices = new List<ComputeDevice>();
            uint n;
            if (CL.clGetDeviceIDs(handle, CL_DEVICE_TYPE_ALL, 0, null, out n) == 0 && n > 0)
            {
                var ids = new IntPtr[n];
                CL.Check(CL.clGetDeviceIDs(handle, CL_DEVICE_TYPE_ALL, n, ids, out n));
                foreach (var id in ids)
                    devices.Add(new ComputeDevice(id));
            }
            Devices = devices.AsReadOnly();
        }

        string Info(uint param)
        {
            return CL.String(CL.Info((size, value, ret) => CL.clGetPlatformInfo(Handle, param, size, value, out ret[0])));
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ComputeDevice
    {
        internal IntPtr Handle { get; private set; }

        internal ComputeDevice(IntPtr handle)
        {
            Handle = handle;
        }

        byte[] Info(uint param)
        {
            return CL.Info((size, value, ret) => CL.clGetDeviceInfo(Handle, param, size, value, out ret[0]));
        }

        long Number(uint param) { return CL.Number(Info(param)); }
        string Text(uint param) { return CL.String(Info(param)); }

        /// <summary>
        /// Each read of these properties queries the driver again through two clGetDeviceInfo
        /// calls. Cloo instead reads device information once when it builds the device and then
        /// returns the stored values.
        /// </summary>
        public long VendorId => Number(0x1001);
        public long MaxComputeUnits => Number(0x1002);
        public long MaxWorkItemDimensions => Number(0x1003);
        public long MaxWorkGroupSize => Number(0x1004);

        public ReadOnlyCollection<long> MaxWorkItemSizes
        {
            get
            {
                byte[] value = Info(0x1005);
                var sizes = new List<long>();
                for (int i = 0; i + IntPtr.Size <= value.Length; i += IntPtr.Size)
                    sizes.Add(IntPtr.Size == 8 ? BitConverter.ToInt64(value, i) : BitConverter.ToUInt32(value, i));
                return sizes.AsReadOnly();
            }
        }

        public long MaxClockFrequency => Number(0x100C);
        public long AddressBits => Number(0x100D);
        public long MaxReadImageArguments => Number(0x100E);
        public long MaxWriteImageArguments => Number(0x100F);
        public long MaxMemoryAllocationSize => Number(0x1010);
        public long Image2DMaxWidth => Number(0x1011);
        public long Image2DMaxHeight => Number(0x1012);
        public long Image3DMaxWidth => Number(0x1013);
        public long Image3DMaxHeight => Number(0x1014);
        public long Image3DMaxDepth => Number(0x1015);
        public long MaxParameterSize => Number(0x1017);
        public long MaxSamplers => Number(0x1018);
        public long MemoryBaseAddressAlignment => Number(0x1019);
        public long MinDataTypeAlignmentSize => Number(0x101A);
        public ComputeDeviceSingleCapabilities SingleCapabilites => (ComputeDeviceSingleCapabilities)Number(0x101B);
        public ComputeDeviceMemoryCacheType GlobalMemoryCacheType => (ComputeDeviceMemoryCacheType)Number(0x101C);
        public long GlobalMemoryCacheLineSize => Number(0x101D);
        public long GlobalMemoryCacheSize => Number(0x101E);
        public long GlobalMemorySize => Number(0x101F);
        public long MaxConstantBufferSize => Number(0x1020);
        public long MaxConstantArguments => Number(0x1021);
        public ComputeDeviceLocalMemoryType LocalMemoryType => (ComputeDeviceLocalMemoryType)Number(0x1022);
        public long LocalMemorySize => Number(0x1023);
        public ComputeDeviceExecutionCapabilities ExecutionCapabilities => (ComputeDeviceExecutionCapabilities)Number(0x1029);
        public string Name => Text(0x102B);
        public string Vendor => Text(0x102C);
        public string DriverVersion => Text(0x102D);
        public string VersionString => Text(0x102F);

        public ReadOnlyCollection<string> Extensions
        {
            get { return Array.AsReadOnly(Text(0x1030).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
