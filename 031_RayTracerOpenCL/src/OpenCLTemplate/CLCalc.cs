/*
 * Drives OpenCL computation through direct P/Invoke calls into the native OpenCL library, and
 * reports which platforms and devices the host has. InitCL picks one device, preferring GPUs, and
 * stores the context, command queue and device in static fields that every later call reads.
 * Program.Compile builds source for that device into one shared program handle, Kernel objects are
 * then created from it by name, and Variable buffers are filled from host arrays when constructed.
 * Kernel.Execute binds Variables as arguments by position, runs the range and waits for the queue
 * to drain, so results can be read back right after. The diagnostic probes query OpenCL on their
 * own and need no prior initialisation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace OpenCLTemplate
{
    /// <summary>
    /// Host-to-OpenCL computation over the native OpenCL C API (OpenCL.dll).
    /// </summary>
    public static class CLCalc
    {
        /// <summary>
        /// The library is resolved at the first P/Invoke call, so a host without it fails there
        /// with DllNotFoundException, which FirstGpuName and IsGpuAvailable catch.
        /// </summary>
        private const string OCL = "OpenCL.dll";

        // CL_DEVICE_TYPE_GPU ((cl_device_type)(1<<2)) - used by both probes below.
        private const ulong CL_DEVICE_TYPE_GPU = 1UL << 2;

        // Device info keys read for every enumerated device.
        private const uint CL_DEVICE_EXTENSIONS = 0x1030;
        private const uint CL_DEVICE_NAME = 0x102B;
        private const uint CL_DEVICE_VENDOR = 0x102C;

        // clGetProgramBuildInfo key - read after the build so the GPU compiler's
        // output can be shown instead of just a bare rc number.
        private const uint CL_PROGRAM_BUILD_LOG = 0x1183;

        // clGetKernelWorkGroupInfo key - the work-group size multiple the *kernel* prefers,
        // distinct from the device's own CL_DEVICE_MAX_WORK_GROUP_SIZE.
        private const uint CL_KERNEL_PREFERRED_WORK_GROUP_SIZE_MULTIPLE = 0x11B3;

        //cl_mem_flags
        internal const ulong CL_MEM_READ_WRITE = 0x1;
        /// <summary>
        /// CreateBuffer combines this with CL_MEM_READ_WRITE, so the driver copies the host array
        /// into the new buffer during clCreateBuffer itself; that is why the array only has to stay
        /// pinned for that one call.
        /// </summary>
        internal const ulong CL_MEM_COPY_HOST_PTR = 0x1 << 5; 

        
        // clGetPlatformInfo param_name values (subset of cl.h).
        private const uint CL_PLATFORM_PROFILE = 0x0900;
        private const uint CL_PLATFORM_VERSION = 0x0901;
        private const uint CL_PLATFORM_NAME = 0x0902;
        private const uint CL_PLATFORM_VENDOR = 0x0903;

        // clGetDeviceInfo param_name values (subset of cl.h).
        private const uint CL_DEVICE_TYPE = 0x1000;
        private const uint CL_DEVICE_MAX_COMPUTE_UNITS = 0x1002;
        private const uint CL_DEVICE_MAX_WORK_GROUP_SIZE = 0x1004;
        private const uint CL_DEVICE_MAX_CLOCK_FREQUENCY = 0x100C;
        private const uint CL_DEVICE_ADDRESS_BITS = 0x100D;
        private const uint CL_DEVICE_MAX_MEM_ALLOC_SIZE = 0x1010;
        private const uint CL_DEVICE_GLOBAL_MEM_SIZE = 0x101F;
        private const uint CL_DEVICE_LOCAL_MEM_SIZE = 0x1023;
        private const uint CL_DRIVER_VERSION = 0x102D;
        private const uint CL_DEVICE_VERSION = 0x102F;

        /// <summary>Returns a diagnostic string describing all OpenCL platforms
        /// and devices on the host.  Useful as a last-resort check when the
        /// compute context won't initialise - lets people see whether the OpenCL
        /// runtime is present, what devices it can enumerate, and which driver
        /// versions they're up against.</summary>
        public static string GetPlatformsString(bool bOnlyDeviceNames = false)
        {
            // Lines are appended as they are read, so if a later call throws, the report still
            // holds everything gathered before the failure, plus the error line.
            var sb = new StringBuilder();
            try
            {
                uint nPlatforms;
                // Every enumeration here follows the same two-call pattern: a call with count 0
                // and a null array only returns how many entries exist, and a second call fills an
                // array of that size.
                int rc = clGetPlatformIDs(0, null, out nPlatforms);
                if (rc != 0 || nPlatforms == 0)
                {
                    sb.AppendLine("No OpenCL platforms found (rc=" + rc + ").");
                    return sb.ToString();
                }
                var platforms = new IntPtr[nPlatforms];
                // The second call's return code is not checked; the count from the first call
                // already sized the array.
                clGetPlatformIDs(nPlatforms, platforms, out nPlatforms);
                sb.AppendLine("---------Platforms---------");
                foreach (var platform in platforms)
                {
                    // The query delegate receives the size out-parameter as a one-element array,
                    // because a Func delegate cannot declare an out parameter; the lambda writes
                    // into r[0] and InfoString reads it back.
                    sb.AppendLine("Platform Name: " + InfoString((b, r) => clGetPlatformInfo(platform, CL_PLATFORM_NAME, (IntPtr)b.Length, b, out r[0])));
                    if (!bOnlyDeviceNames)
                    {
                        sb.AppendLine("Vendor: " + InfoString((b, r) => clGetPlatformInfo(platform, CL_PLATFORM_VENDOR, (IntPtr)b.Length, b, out r[0])));
                        sb.AppendLine("Version: " + InfoString((b, r) => clGetPlatformInfo(platform, CL_PLATFORM_VERSION, (IntPtr)b.Length, b, out r[0])));
                        sb.AppendLine("Profile: " + InfoString((b, r) => clGetPlatformInfo(platform, CL_PLATFORM_PROFILE, (IntPtr)b.Length, b, out r[0])));
                    }

                    sb.AppendLine("---------Platform Devices---------");
                    uint nDevices;
                    // A platform whose device query fails or reports zero devices gets one "(no
                    // devices)" line, and the loop moves on to the next platform.
                    if (clGetDeviceIDs(platform, CL_DEVICE_TYPE_ALL, 0, null, out nDevices) != 0 || nDevices == 0)
                    {
                        sb.AppendLine("(no devices)");
                        continue;
                    }
                    var devices = new IntPtr[nDevices];
                    clGetDeviceIDs(platform, CL_DEVICE_TYPE_ALL, nDevices, devices, out nDevices);
                    foreach (var dev in devices)
                    {
                        // Name, vendor and extensions come from ReadDeviceInfo in one pass; the
                        // remaining fields are queried one by one below.
                        var d = ReadDeviceInfo(dev);
                        sb.AppendLine("Device Name: " + d.Name);
                        if (!bOnlyDeviceNames)
                        {
                            sb.AppendLine("Vendor: " + d.Vendor);
                            sb.AppendLine("Version: " + InfoString((b, r) => clGetDeviceInfo(dev, CL_DEVICE_VERSION, (IntPtr)b.Length, b, out r[0])));
                            sb.AppendLine("DriverVersion: " + InfoString((b, r) => clGetDeviceInfo(dev, CL_DRIVER_VERSION, (IntPtr)b.Length, b, out r[0])));
                            // The device type is printed as a raw number, so a GPU-only device
                            // shows 4, the value of the CL_DEVICE_TYPE_GPU bit defined above.
                            sb.AppendLine("Type (bit mask): " + DeviceNumber(dev, CL_DEVICE_TYPE));
                            sb.AppendLine("AddressBits: " + DeviceNumber(dev, CL_DEVICE_ADDRESS_BITS));
                            sb.AppendLine("GlobalMemorySize: " + DeviceNumber(dev, CL_DEVICE_GLOBAL_MEM_SIZE));
                            sb.AppendLine("LocalMemorySize: " + DeviceNumber(dev, CL_DEVICE_LOCAL_MEM_SIZE));
                            sb.AppendLine("MaxMemoryAllocationSize: " + DeviceNumber(dev, CL_DEVICE_MAX_MEM_ALLOC_SIZE));
                            sb.AppendLine("MaxClockFrequency: " + DeviceNumber(dev, CL_DEVICE_MAX_CLOCK_FREQUENCY));
                            sb.AppendLine("MaxComputeUnits: " + DeviceNumber(dev, CL_DEVICE_MAX_COMPUTE_UNITS));
                            sb.AppendLine("MaxWorkGroupSize: " + DeviceNumber(dev, CL_DEVICE_MAX_WORK_GROUP_SIZE));
                            sb.AppendLine("---Device Extensions---");
                            // The extension list is space-separated, not newline-separated, so each
                            // one gets its own line in the report.
                            foreach (var ext in d.Extensions.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                                sb.AppendLine("Device Extension: " + ext);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a missing OpenCL library, becomes a line in the report
                // instead of propagating to the caller.
                sb.AppendLine("OpenCL enumeration failed: " + ex.Message);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Declared as uint but widened to ulong wherever it is passed to clGetDeviceIDs, where it
        /// selects every device type at once.
        /// </summary>
        private const uint CL_DEVICE_TYPE_ALL = 0xFFFF_FFFF;

        // ---------------------------------------------------------------
        //  clGetPlatformIDs / clGetPlatformInfo
        // ---------------------------------------------------------------
        [DllImport(OCL)]
        private static extern int clGetPlatformIDs(uint n, IntPtr[] pltfs, out uint num);

        /// <summary>
        /// sz is the capacity of val in bytes, and retSz receives how many bytes the value actually
        /// takes, including the string's terminating NUL that Ascii trims.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clGetPlatformInfo(IntPtr plt, uint param,
            IntPtr sz, byte[] val, out IntPtr retSz);

        // ---------------------------------------------------------------
        //  clGetDeviceIDs / clGetDeviceInfo
        // ---------------------------------------------------------------
        [DllImport(OCL)]
        private static extern int clGetDeviceIDs(IntPtr plt, ulong type,
            uint n, IntPtr[] devs, out uint num);

        /// <summary>
        /// The same size contract as clGetPlatformInfo; DeviceNumber relies on retSz to tell a
        /// 4-byte value from an 8-byte one.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clGetDeviceInfo(IntPtr dev, uint param,
            IntPtr sz, byte[] val, out IntPtr retSz);

        // ---------------------------------------------------------------
        //  clCreateContext / clCreateCommandQueue
        // ---------------------------------------------------------------
        [DllImport(OCL)]
        private static extern IntPtr clCreateContext(IntPtr[] props, uint nDevs,
            IntPtr[] devs, IntPtr notify, IntPtr user, out int err);

        /// <summary>
        /// InitCL passes 0 as properties, which gives an in-order queue without profiling, so
        /// enqueued commands run one after another.
        /// </summary>
        [DllImport(OCL)]
        private static extern IntPtr clCreateCommandQueue(
            IntPtr ctx, IntPtr dev, uint props, out int err);

        // ---------------------------------------------------------------
        //  clCreateProgramWithSource / clBuildProgram / clGetProgramBuildInfo
        // ---------------------------------------------------------------
        [DllImport(OCL)]
        private static extern IntPtr clCreateProgramWithSource(IntPtr ctx,
            uint cnt, string[] src, IntPtr[] lens, out int err);

        /// <summary>
        /// A null options string is marshaled as a null pointer, meaning the build uses no extra
        /// compiler options.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clBuildProgram(IntPtr prog, uint nDevs,
            IntPtr[] devs, string opts, IntPtr notify, IntPtr user);

        /// <summary>
        /// Returns the build log for one device; Compile always asks for DeviceId, the device the
        /// program was built for.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clGetProgramBuildInfo(IntPtr prog, IntPtr dev,
            uint param, IntPtr sz, byte[] val, out IntPtr retSz);

        // ---------------------------------------------------------------
        //  clCreateKernel / clGetKernelWorkGroupInfo
        // ---------------------------------------------------------------
        [DllImport(OCL)]
        private static extern IntPtr clCreateKernel(IntPtr prog,
            string name, out int err);

        /// <summary>
        /// The result is a size_t, so it is received straight into an IntPtr of pointer width, and
        /// the size argument must be IntPtr.Size to match.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clGetKernelWorkGroupInfo(IntPtr kernel,
            IntPtr dev, uint param, IntPtr sz, out IntPtr val, out IntPtr retSz);

        // ---------------------------------------------------------------
        //  clCreateBuffer / clEnqueueWriteBuffer / clEnqueueReadBuffer
        // ---------------------------------------------------------------
        [DllImport(OCL)]
        private static extern IntPtr clCreateBuffer(IntPtr ctx, ulong flags,
            IntPtr sz, IntPtr hostPtr, out int err);

        /// <summary>
        /// With blocking set to true the call returns only once the host memory has been read,
        /// which lets Write free its pin right afterwards.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clEnqueueWriteBuffer(IntPtr cq, IntPtr buf,
            bool blocking, IntPtr off, IntPtr sz, IntPtr ptr,
            uint nEv, IntPtr[] evWait, out IntPtr ev);

        /// <summary>
        /// Blocking here likewise means the host array already holds the device data when the call
        /// returns.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clEnqueueReadBuffer(IntPtr cq, IntPtr buf,
            bool blocking, IntPtr off, IntPtr sz, IntPtr ptr,
            uint nEv, IntPtr[] evWait, out IntPtr ev);

        // ---------------------------------------------------------------
        //  clSetKernelArg / clEnqueueNDRangeKernel / clFinish
        // ---------------------------------------------------------------
        [DllImport(OCL)]
        private static extern int clSetKernelArg(IntPtr kernel,
            uint idx, IntPtr argSz, ref IntPtr argVal);

        /// <summary>
        /// A null localSz lets the OpenCL implementation choose the work-group size itself.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clEnqueueNDRangeKernel(IntPtr cq, IntPtr kernel,
            uint dim, IntPtr[] globalOff, IntPtr[] globalSz, IntPtr[] localSz,
            uint nEv, IntPtr[] evWait, out IntPtr ev);

        /// <summary>
        /// Blocks until every command queued so far has completed; Kernel.Execute uses it to make
        /// each run synchronous.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clFinish(IntPtr cq);

        // ---------------------------------------------------------------
        //  release
        // ---------------------------------------------------------------
        [DllImport(OCL)]
        private static extern int clReleaseMemObject(IntPtr mem);

        [DllImport(OCL)]
        private static extern int clReleaseKernel(IntPtr kernel);

        [DllImport(OCL)]
        private static extern int clReleaseProgram(IntPtr prog);

        [DllImport(OCL)]
        private static extern int clReleaseCommandQueue(IntPtr cq);

        /// <summary>
        /// Also used inside InitCL to drop a context whose command queue could not be created.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clReleaseContext(IntPtr ctx);

        /// <summary>
        /// Every enqueue call here asks for an event; since nothing waits on one, each is released
        /// right after the call.
        /// </summary>
        [DllImport(OCL)]
        private static extern int clReleaseEvent(IntPtr ev);


        //----- Our needed fields from here -----//

        public static StringBuilder log = new StringBuilder();
        /// <summary>
        /// Zero means not yet initialised; InitCL checks this first and does nothing once a context
        /// exists, and buffers and programs are created in this context.
        /// </summary>
        internal static IntPtr Context = IntPtr.Zero;
        /// <summary>
        /// Every buffer write, buffer read and kernel run goes through this one queue, bound to
        /// DeviceId.
        /// </summary>
        internal static IntPtr CommandQueue = IntPtr.Zero;
        /// <summary>
        /// The first device of the chosen context; programs are built for it and kernel work-group
        /// info is read for it.
        /// </summary>
        internal static IntPtr DeviceId = IntPtr.Zero;

        /// <summary>Every OpenCL platform with its devices, as the Cloo binding reports them.</summary>
        public static List<Cloo.ComputePlatform> CLPlatforms
        {
            // Each access builds a fresh list from Cloo's platform collection, so callers may
            // change it without affecting later reads.
            get { return new List<Cloo.ComputePlatform>(Cloo.ComputePlatform.Platforms); }
        }

        /// <summary>One OpenCL device, as enumerated by <see cref="InitCL"/>.</summary>
        public class CLDevice
        {
            /// <summary>
            /// The raw cl_device_id handle; the string fields default to "" so a failed query in
            /// ReadDeviceInfo leaves an empty value rather than null.
            /// </summary>
            public IntPtr    Id;
            public string    Name        = "";
            public string    Vendor      = "";
            public string    Extensions  = "";
        };

        /// <summary>Every GPU device of the context created in <see cref="InitCL"/>, in the
        /// order OpenCL reports them.</summary>
        public static List<CLDevice> CLDevices = new List<CLDevice>();

        /// <summary>Name of the first GPU device OpenCL reports, or "" if there is none
        /// or OpenCL.dll cannot be loaded.</summary>
        public static string FirstGpuName()
        {
            try
            {
                // A failed platform query or zero platforms returns "" straight away.
                if (clGetPlatformIDs(0, null, out uint n) != 0 || n == 0) return "";
                var platforms = new IntPtr[n]; clGetPlatformIDs(n, platforms, out n);
                foreach (var p in platforms)
                    if (clGetDeviceIDs(p, CL_DEVICE_TYPE_GPU, 0, null, out uint nDev) == 0 && nDev > 0)
                    {
                        var devs = new IntPtr[nDev]; clGetDeviceIDs(p, CL_DEVICE_TYPE_GPU, nDev, devs, out nDev);
                        // Returns on the first platform that has a GPU, taking the first GPU that
                        // platform lists.
                        return ReadDeviceInfo(devs[0]).Name;
                    }
            }
            catch (DllNotFoundException) { }
            // Reached when no platform reports a GPU, as well as when the library is missing; any
            // other exception propagates.
            return "";
        }

        /// <summary>True when OpenCL reports a GPU device on any platform; otherwise falls back
        /// to whether the NVIDIA driver library is installed.</summary>
        public static bool IsGpuAvailable()
        {
            try
            {
                // Any platform with at least one GPU ends the search with true; only when none has
                // one does the file check below decide.
                if (clGetPlatformIDs(0, null, out uint n) == 0 && n > 0)
                {
                    var platforms = new IntPtr[n]; clGetPlatformIDs(n, platforms, out n);
                    foreach (var p in platforms)
                        if (clGetDeviceIDs(p, CL_DEVICE_TYPE_GPU, 0, null, out uint nDev) == 0 && nDev > 0)
                            return true;
                }
            }
            catch (DllNotFoundException) { }
            // This is the library file name under the Windows system directory; its presence alone
            // gives true even if OpenCL reported no GPU.
            return File.Exists(Path.Combine(Environment.SystemDirectory, "nvcuda.dll"));
        }


        // Self-bootstrapping: fills Context / CommandQueue / DeviceId from clGetPlatformIDs /
        // clGetDeviceIDs itself; does nothing once a context exists.
        public static void InitCL()
        {
            // Repeated calls are cheap and keep the existing context, queue and CLDevices list
            // unchanged.
            if (Context != IntPtr.Zero) return;

            int prc = clGetPlatformIDs(0, null, out uint nPlatforms);
            // Unlike the diagnostic methods, initialisation throws, carrying the OpenCL return
            // code in the message.
            if (prc != 0 || nPlatforms == 0) throw new Exception($"No OpenCL platforms found (rc={prc}).");
            var platforms = new IntPtr[nPlatforms];
            clGetPlatformIDs(nPlatforms, platforms, out nPlatforms);
            log.AppendLine($"Found {nPlatforms} OpenCL platform(s).");

            // GPUs first; a machine without one runs the kernels on any other OpenCL device (a CPU
            // driver such as pocl).
            foreach (ulong deviceType in new[] { CL_DEVICE_TYPE_GPU, CL_DEVICE_TYPE_ALL })
            foreach (var platform in platforms)
            {
                // The device-type loop is the outer one, so every platform is tried for GPUs
                // before any platform is tried for all device types; with platform A offering only
                // a CPU and platform B a GPU, the first pass already settles on B.
                if (clGetDeviceIDs(platform, deviceType, 0, null, out uint nDevices) == 0 && nDevices > 0)
                {
                    var devices = new IntPtr[nDevices];
                    clGetDeviceIDs(platform, deviceType, nDevices, devices, out nDevices);
                    // One context over all devices of this type on this platform. If creation fails, the loop
                    // tries the next platform.
                    Context = clCreateContext(null, nDevices, devices, IntPtr.Zero, IntPtr.Zero, out int err);
                    // Zero is CL_SUCCESS; on any other code this platform is skipped and the loop
                    // tries the next one.
                    if (err == 0)
                    {
                        // The kernel only ever talks to the first device of the context
                        // (DeviceId/CommandQueue).
                        DeviceId = devices[0];
                        // The queue is created for DeviceId only, so all later work runs on that
                        // single device even when the context spans several.
                        CommandQueue = clCreateCommandQueue(Context, DeviceId, 0, out err);
                        // The context is released and Context reset to zero so the guard at the
                        // top of InitCL never sees a half-built setup; continue moves on to the
                        // next platform.
                        if (err != 0) { clReleaseContext(Context); Context = IntPtr.Zero; continue; }

                        // Expose every device of the context, not just the one we use.
                        CLDevices.Clear();
                        foreach (var dev in devices)
                            CLDevices.Add(ReadDeviceInfo(dev));
                        foreach (var d in CLDevices)
                            log.AppendLine($"GPU: {d.Name} [{d.Vendor}]");

                        // Only this path returns normally; both passes failing on every platform
                        // end in the exception below.
                        log.AppendLine("OpenCL initialized.");
                        return;
                    }
                }
            }
            throw new Exception("No suitable GPU OpenCL device found.");
        }

        /// <summary>
        /// One 2048-byte buffer is reused for all three queries; each result is decoded right after
        /// its own call, and a failed query leaves its field at "".
        /// </summary>
        private static CLDevice ReadDeviceInfo(IntPtr dev)
        {
            var d = new CLDevice { Id = dev };
            var buf = new byte[2048];
            if (clGetDeviceInfo(dev, CL_DEVICE_NAME, (IntPtr)buf.Length, buf, out IntPtr len) == 0)
                d.Name = Ascii(buf, len);
            if (clGetDeviceInfo(dev, CL_DEVICE_VENDOR, (IntPtr)buf.Length, buf, out len) == 0)
                d.Vendor = Ascii(buf, len);
            if (clGetDeviceInfo(dev, CL_DEVICE_EXTENSIONS, (IntPtr)buf.Length, buf, out len) == 0)
                d.Extensions = Ascii(buf, len);
            return d;
        }

        /// <summary>
        /// len is the byte count OpenCL reported, clamped to the buffer so a reported 3000 bytes
        /// still reads only 2048; the NUL terminator and trailing spaces are then trimmed, so "GPU
        /// X" plus NUL with len 6 yields "GPU X".
        /// </summary>
        private static string Ascii(byte[] buf, IntPtr len) =>
            Encoding.ASCII.GetString(buf, 0, (int)Math.Min((long)len, buf.Length)).TrimEnd('\0', ' ');

        // cl_platform_info / cl_device_info string queries: failure shows as "?" rather than
        // crashing the whole panel over one unreadable field.
        private static string InfoString(Func<byte[], IntPtr[], int> query)
        {
            // 2048 bytes, the same capacity ReadDeviceInfo uses for strings.
            var buf = new byte[2048];
            var retSz = new IntPtr[1];
            var rc = query(buf, retSz);
            // A non-zero return code yields "?" instead of decoding whatever the buffer holds.
            return rc == 0 ? Ascii(buf, retSz[0]) : "?";
        }

        // cl_uint and cl_ulong values are both written through the same raw byte buffer -
        // interpret the result by how many bytes came back.
        private static string DeviceNumber(IntPtr dev, uint param)
        {
            // Eight bytes holds the widest value read here, a cl_ulong such as the memory sizes.
            var buf = new byte[8];
            if (clGetDeviceInfo(dev, param, (IntPtr)buf.Length, buf, out IntPtr len) != 0) return "?";
            // A 4-byte answer such as MaxComputeUnits is read as UInt32; any other length, such as
            // 8 for GlobalMemorySize, reads all eight bytes as UInt64.
            return ((ulong)(long)len == 4 ? BitConverter.ToUInt32(buf, 0) : BitConverter.ToUInt64(buf, 0)).ToString();
        }


        /// <summary>
        /// Holds one program at a time: Compile stores it in ProgramHandle, and Kernel constructors
        /// look up kernel functions there, so Compile must run after InitCL and before any Kernel
        /// is created.
        /// </summary>
        public static class Program
        {
            /// <summary>Builds the given OpenCL C source for the current device; the compiler's
            /// output is returned in <paramref name="buildLogs"/> and included in the exception
            /// when the build fails.</summary>
            public static void Compile(string source, out List<string> buildLogs, string options = null)
            {
                // Always holds exactly one entry, the log for DeviceId.
                buildLogs = new List<string>();
                // A null length array tells OpenCL the source string is NUL-terminated, which the
                // string marshaling provides; each call replaces ProgramHandle.
                ProgramHandle = clCreateProgramWithSource(Context, 1, new[] { source }, null, out int err);
                if (err != 0) throw new Exception($"clCreateProgramWithSource failed: {err}");

                // Built for DeviceId alone, matching the single command queue.
                int rc = clBuildProgram(ProgramHandle, 1, new[] { DeviceId }, options, IntPtr.Zero, IntPtr.Zero);
                // 128 KiB of room for the compiler output.
                var buf = new byte[131072];
                // The log is read whether or not the build succeeded, so warnings from a
                // successful build reach buildLogs as well.
                clGetProgramBuildInfo(ProgramHandle, DeviceId, CL_PROGRAM_BUILD_LOG, (IntPtr)buf.Length, buf, out IntPtr len);
                // Only the reported length is decoded, and the trailing NUL is trimmed.
                string buildLog = Encoding.ASCII.GetString(buf, 0, (int)len).TrimEnd('\0');
                buildLogs.Add(buildLog);
                // On failure the exception message carries the full log after the return code.
                if (rc != 0) throw new Exception($"clBuildProgram failed (rc={rc}):\n{buildLog}");
            }

            /// <summary>
            /// Shared by every Kernel constructed afterwards; a Kernel keeps its own handle, so
            /// compiling again only affects kernels created later.
            /// </summary>
            internal static IntPtr ProgramHandle = IntPtr.Zero;

            /// <summary>
            /// Kernel.Execute takes MemoryObject arrays, but SetArgs casts each one to Variable, so
            /// only Variable and its subclasses can be passed as arguments.
            /// </summary>
            public abstract class MemoryObject
            {
            }

            /// <summary>
            /// Owns one read-write device buffer, filled from the constructor's array and sized in
            /// bytes from it.
            /// </summary>
            public class Variable : MemoryObject, IDisposable
            {
                internal IntPtr Buffer;
                /// <summary>
                /// Element count times element size, so a float[1000] gives 4000 bytes and a
                /// double[1000] gives 8000.
                /// </summary>
                internal int ByteSize;
                private bool disposed;

                public Variable(byte[] data)
                {
                    ByteSize = data.Length;
                    Buffer = CreateBuffer(data, ByteSize);
                }
                public Variable(int[] data)
                {
                    ByteSize = data.Length * 4;
                    Buffer = CreateBuffer(data, ByteSize);
                }
                public Variable(uint[] data)
                {
                    ByteSize = data.Length * 4;
                    Buffer = CreateBuffer(data, ByteSize);
                }
                public Variable(float[] data)
                {
                    ByteSize = data.Length * 4;
                    Buffer = CreateBuffer(data, ByteSize);
                }
                public Variable(double[] data)
                {
                    ByteSize = data.Length * 8;
                    Buffer = CreateBuffer(data, ByteSize);
                }

                /// <summary>
                /// The array is pinned so the garbage collector cannot move it while the driver
                /// copies from its address; an empty array asks for a zero-size buffer, which
                /// OpenCL rejects, so construction throws.
                /// </summary>
                private static IntPtr CreateBuffer<T>(T[] data, int byteSize) where T : struct
                {
                    var pin = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try
                    {
                        // Uses the static Context, so InitCL must have run first.
                        IntPtr buf = clCreateBuffer(Context, CL_MEM_COPY_HOST_PTR | CL_MEM_READ_WRITE,
                            (IntPtr)byteSize, pin.AddrOfPinnedObject(), out int err);
                        if (err != 0) throw new Exception($"clCreateBuffer failed: {err}");
                        return buf;
                    }
                    finally { pin.Free(); }
                }

                /// <summary>
                /// Byte counts come from the array passed in, not from ByteSize; a write larger
                /// than the buffer is rejected by OpenCL and surfaces as an exception.
                /// </summary>
                public void WriteToDevice(byte[] data) => Write(data, data.Length);
                public void WriteToDevice(int[] data) => Write(data, data.Length * 4);
                public void WriteToDevice(uint[] data) => Write(data, data.Length * 4);
                public void WriteToDevice(float[] data) => Write(data, data.Length * 4);
                public void WriteToDevice(double[] data) => Write(data, data.Length * 8);

                /// <summary>
                /// Pins the array only for the duration of a blocking write, which has finished
                /// with host memory when it returns.
                /// </summary>
                private void Write<T>(T[] data, int byteLen) where T : struct
                {
                    var pin = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try
                    {
                        int err = clEnqueueWriteBuffer(CommandQueue, Buffer, blocking: true,
                            off: IntPtr.Zero, sz: (IntPtr)byteLen, ptr: pin.AddrOfPinnedObject(),
                            nEv: 0, evWait: null, out IntPtr ev);
                        // The event is released before the error check so it is freed even when
                        // the exception is thrown.
                        if (ev != IntPtr.Zero) clReleaseEvent(ev);
                        if (err != 0) throw new Exception($"clEnqueueWriteBuffer failed: {err}");
                    }
                    finally { pin.Free(); }
                }

                /// <summary>
                /// Reading into an array shorter than the buffer copies only its leading bytes.
                /// </summary>
                public void ReadFromDeviceTo(byte[] data) => Read(data, data.Length);
                public void ReadFromDeviceTo(int[] data) => Read(data, data.Length * 4);
                public void ReadFromDeviceTo(uint[] data) => Read(data, data.Length * 4);
                public void ReadFromDeviceTo(float[] data) => Read(data, data.Length * 4);
                public void ReadFromDeviceTo(double[] data) => Read(data, data.Length * 8);

                /// <summary>
                /// Same pin-and-block pattern as Write, with the data flowing from device to host.
                /// </summary>
                private void Read<T>(T[] data, int byteLen) where T : struct
                {
                    var pin = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try
                    {
                        int err = clEnqueueReadBuffer(CommandQueue, Buffer, blocking: true,
                            off: IntPtr.Zero, sz: (IntPtr)byteLen, ptr: pin.AddrOfPinnedObject(),
                            nEv: 0, evWait: null, out IntPtr ev);
                        if (ev != IntPtr.Zero) clReleaseEvent(ev);
                        if (err != 0) throw new Exception($"clEnqueueReadBuffer failed: {err}");
                    }
                    finally { pin.Free(); }
                }

                /// <summary>
                /// The disposed flag and the zeroed handle make repeated calls, including the one
                /// from the finalizer, release the buffer only once.
                /// </summary>
                public void Dispose()
                {
                    if (!disposed && Buffer != IntPtr.Zero)
                    {
                        clReleaseMemObject(Buffer);
                        Buffer = IntPtr.Zero;
                        disposed = true;
                    }
                    GC.SuppressFinalize(this);
                }
                /// <summary>
                /// Releases the device buffer if the object was never disposed.
                /// </summary>
                ~Variable() { Dispose(); }
            }

            /// <summary>
            /// A bitmap on the device: Width x Height pixels row by row, 4 bytes each (R, G, B, A),
            /// read by a kernel as a uchar4 buffer.
            /// </summary>
            public class Image2D : Variable
            {
                /// <summary>
                /// Set after the base constructor has already uploaded the pixel bytes.
                /// </summary>
                public int Width;
                public int Height;

                /// <summary>
                /// Pixels runs before the base constructor, so the buffer is created and filled
                /// before Width and Height are assigned.
                /// </summary>
                public Image2D(System.Drawing.Bitmap bmp) : base(Pixels(bmp))
                {
                    Width = bmp.Width;
                    Height = bmp.Height;
                }

                /// <summary>
                /// Row-major order: for a 3x2 bitmap the array has 24 bytes, and pixel (2,1) starts
                /// at (1*3+2)*4 = 20 with R, G, B, A in bytes 20 to 23.
                /// </summary>
                private static byte[] Pixels(System.Drawing.Bitmap bmp)
                {
                    var data = new byte[bmp.Width * bmp.Height * 4];
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            var c = bmp.GetPixel(x, y);
                            int i = (y * bmp.Width + x) * 4;
                            data[i] = c.R; data[i + 1] = c.G; data[i + 2] = c.B; data[i + 3] = c.A;
                        }
                    return data;
                }
            }

            /// <summary>
            /// Wraps one kernel function from the current program; arguments are bound at every
            /// Execute, and each run waits for completion before returning.
            /// </summary>
            public class Kernel : IDisposable
            {
                private IntPtr kernelHandle;
                private bool disposed;

                public Kernel(string name)
                {
                    // The name must match a kernel function in the source compiled last; otherwise
                    // OpenCL returns an error and the constructor throws.
                    kernelHandle = clCreateKernel(ProgramHandle, name, out int err);
                    if (err != 0) throw new Exception($"clCreateKernel '{name}' failed: {err}");
                }

                /// <summary>
                /// Passing no local size leaves the work-group size to the OpenCL implementation.
                /// </summary>
                public void Execute(MemoryObject[] args, int[] globalWorkSize) =>
                    Execute(args, globalWorkSize, null);

                public void Execute(MemoryObject[] args, int[] globalWorkSize, int[] localWorkSize)
                {
                    // Arguments bind by position, args[i] to kernel parameter i, and are set again
                    // on every call.
                    SetArgs(args);

                    // The number of dimensions is the array length, so {640, 480} launches a 2-D
                    // range of 307200 work items.
                    IntPtr[] gws = ToIntPtrArray(globalWorkSize);
                    IntPtr[] lws = localWorkSize != null ? ToIntPtrArray(localWorkSize) : null;

                    int err = clEnqueueNDRangeKernel(CommandQueue, kernelHandle,
                        (uint)globalWorkSize.Length, globalOff: null, globalSz: gws, localSz: lws,
                        nEv: 0, evWait: null, out IntPtr ev);
                    if (ev != IntPtr.Zero) clReleaseEvent(ev);
                    if (err != 0) throw new Exception($"clEnqueueNDRangeKernel failed: {err}");

                    // Waiting here makes Execute synchronous, so a ReadFromDeviceTo right after
                    // sees the kernel's results.
                    clFinish(CommandQueue);
                }

                // The work-group size multiple the device prefers for this kernel.  The value
                // comes back as size_t, so it is read as a full pointer width.
                public long PreferredWorkGroupSizeMultiple
                {
                    get
                    {
                        // The return code is ignored; only val is used.
                        clGetKernelWorkGroupInfo(kernelHandle, DeviceId,
                            CL_KERNEL_PREFERRED_WORK_GROUP_SIZE_MULTIPLE,
                            (IntPtr)IntPtr.Size, out IntPtr val, out _);
                        return val.ToInt64();
                    }
                }

                private void SetArgs(MemoryObject[] args)
                {
                    // Every argument is set as a buffer handle; the kernel's parameter list must
                    // match these positions.
                    for (uint i = 0; i < args.Length; i++)
                    {
                        // The cl_mem handle itself is the argument value, so its address is passed
                        // along with a size of IntPtr.Size.
                        var mobj = ((Variable)args[i]).Buffer;
                        int err = clSetKernelArg(kernelHandle, i,
                            (IntPtr)IntPtr.Size, ref mobj);
                        if (err != 0) throw new Exception($"clSetKernelArg[{i}] failed: {err}");
                    }
                }

                /// <summary>
                /// Widens each int to an IntPtr, the pointer-width size_t values the NDRange call
                /// expects.
                /// </summary>
                private static IntPtr[] ToIntPtrArray(int[] arr)
                {
                    var result = new IntPtr[arr.Length];
                    for (int i = 0; i < arr.Length; i++)
                        result[i] = (IntPtr)arr[i];
                    return result;
                }

                /// <summary>
                /// The same once-only release pattern as Variable.Dispose, here for the kernel
                /// handle.
                /// </summary>
                public void Dispose()
                {
                    if (!disposed && kernelHandle != IntPtr.Zero)
                    {
                        clReleaseKernel(kernelHandle);
                        kernelHandle = IntPtr.Zero;
                        disposed = true;
                    }
                    GC.SuppressFinalize(this);
                }

                /// <summary>
                /// Releases the kernel handle if the object was never disposed.
                /// </summary>
                ~Kernel() { Dispose(); }
            }
        }
    }
}
