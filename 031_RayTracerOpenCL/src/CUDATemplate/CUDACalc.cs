/*
 * Wraps the CUDA driver API and NVRTC so that CUDA C source can be compiled to PTX, loaded as one
 * module, given device buffers and launched as a 1D grid. The calls must come in order: InitCUDA
 * creates the single context on the first device, Compile sets the shared ModuleHandle, then
 * Kernel lookups in that module and Variable allocations follow, and last come Execute and
 * ReadFromDeviceTo. Compile, the Kernel constructor and launch, and the Variable copy paths first
 * call EnsureContextCurrent, which binds the static Context once on each calling thread. Native
 * libraries are found through a resolver registered in the static constructor, and checked driver
 * failures are thrown as exceptions that carry the driver's error text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace CUDATemplate
{
    // CUDA host helper: the P/Invoke surface (driver DLL "cuda" + NVRTC DLL "nvrtc"), a Program
    // nested class (compile + MemoryObject/Variable + Kernel), and a CUDADevices enumeration list.
    //
    // The CUDA C kernel text is compiled at RUNTIME with NVRTC rather than from a pre-built PTX.
    public static class CUDACalc
    {
        /// <summary>Log output from initialization (device list, errors).</summary>
        public static System.Text.StringBuilder log = new System.Text.StringBuilder();
        // Native library names.
        private const string CUDA_LIB_LINUX = "libcuda.so.1";
        // On Windows the driver DLL is loaded by plain name.
        private const string CUDA_LIB_WINDOWS = "nvcuda.dll";
        // Linux NVRTC lives as a plain `libnvrtc.so` (unversioned symlink).
        private const string NVRTC_LIB_LINUX = "libnvrtc.so";
        // Windows toolkits keep nvrtc under <CUDA_PATH>\bin\x64, so LoadNvrtc() tries an explicit
        // path load there first (after pre-loading the nvrtc-builtins companions) and falls back
        // to a plain-name load.
        private const string NVRTC_LIB_WINDOWS = "nvrtc64_130_0.dll";
        /// <summary>
        /// Driver attribute code that PreferredWorkGroupSizeMultiple queries to read a function's
        /// maximum threads per block.
        /// </summary>
        private const int CU_FUNC_ATTRIBUTE_MAX_THREADS_PER_BLOCK = 0;
        /// <summary>CUDA driver context created by <see cref="InitCUDA"/>.</summary>
        internal static IntPtr Context = IntPtr.Zero;
        /// <summary>Ordinal (device index) of the chosen CUDA device.</summary>
        internal static int DeviceOrdinal = 0;
        /// <summary>Array of devices that could possibly run the CUDA kernels.</summary>
        public static List<CUDADevice> CUDADevices = new List<CUDADevice>();

        /// <summary>
        /// Runs before any member of CUDACalc is first used, so the resolver is in place before the
        /// first call into the "cuda" or "nvrtc" imports.
        /// </summary>
        static CUDACalc()
        {
            NativeLibrary.SetDllImportResolver(typeof(CUDACalc).Assembly, Resolve);
        }

        /// <summary>
        /// Maps the logical library names in the DllImport attributes to per-OS file names. Linux
        /// is detected at call time, and every other OS gets the Windows names.
        /// </summary>
        private static IntPtr Resolve(string libraryName, System.Reflection.Assembly assembly, DllImportSearchPath? searchPath)
        {
            bool linux = RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
            if (libraryName == "cuda")
                return NativeLibrary.Load(linux ? CUDA_LIB_LINUX : CUDA_LIB_WINDOWS, assembly, searchPath);
            if (libraryName == "nvrtc")
                return LoadNvrtc(linux, assembly, searchPath);
            return IntPtr.Zero; // not ours -> default resolution
        }

        /// <summary>
        /// Linux loads the unversioned name through the normal search. Elsewhere the CUDA_PATH
        /// toolkit folder is tried before the plain name, and an exception is thrown only when both
        /// attempts fail.
        /// </summary>
        private static IntPtr LoadNvrtc(bool isLinux, System.Reflection.Assembly assembly, DllImportSearchPath? searchPath)
        {
            if (isLinux)
            {
                return NativeLibrary.Load(NVRTC_LIB_LINUX, assembly, searchPath);
            }

            // The DLL and its nvrtc-builtins*.dll companions live under <CUDA_PATH>\bin\x64.
            string cudaPath = Environment.GetEnvironmentVariable("CUDA_PATH")
                ?? Environment.GetEnvironmentVariable("CUDA_PATH", EnvironmentVariableTarget.Machine);
            // The process variable wins, and the machine-level value is read only when the process
            // has none.
            if (!string.IsNullOrEmpty(cudaPath))
            {
                string x64 = Path.Combine(cudaPath, "bin", "x64");
                // Pre-load the versioned builtins DLL(s) in bin\x64 explicitly first.
                if (Directory.Exists(x64))
                {
                    // Load failures are ignored here. Each builtins DLL that is found is loaded
                    // into the process ahead of nvrtc itself.
                    foreach (string builtins in Directory.GetFiles(x64, "nvrtc-builtins64_*.dll"))
                        NativeLibrary.TryLoad(builtins, out _);
                }
                // Full-path load from CUDA_PATH\bin\x64. If it fails, control drops to the
                // bare-name attempt below.
                if (NativeLibrary.TryLoad(Path.Combine(x64, NVRTC_LIB_WINDOWS), out IntPtr h))
                    return h;
            }

            // Last resort: bare name.
            if (NativeLibrary.TryLoad(NVRTC_LIB_WINDOWS, assembly, searchPath, out IntPtr h2))
                return h2;

            // When CUDA_PATH is unset, cudaPath is null and the message shows empty quotes.
            throw new Exception(
                $"Could not load {NVRTC_LIB_WINDOWS} by name or via CUDA_PATH ('{cudaPath}'). " +
                "Is the CUDA Toolkit installed?");
        }

        /// <summary>(Re)binds <see cref="Context"/> to the calling thread once per thread,
        /// if a context was created by <see cref="InitCUDA"/>.</summary>
        internal static void EnsureContextCurrent()
        {
            // The flag is per thread, so each new thread pays for one cuCtxSetCurrent and its
            // later calls return here at once.
            if (contextSetOnThisThread) return;
            // Returning before the flag is set lets a thread that called in before InitCUDA bind
            // the context on a later call.
            if (Context == IntPtr.Zero) return;    // nothing was created via InitCUDA
            // A failing bind throws before the flag is set, so the next call on this thread tries
            // again.
            ThrowIfError(cuCtxSetCurrent(Context), "cuCtxSetCurrent");
            contextSetOnThisThread = true;
        }

        /// <summary>
        /// ThreadStatic gives every thread its own copy, which starts at false.
        /// </summary>
        [ThreadStatic] private static bool contextSetOnThisThread;
        // Driver API (libcuda / nvcuda.dll)
        [DllImport("cuda", EntryPoint = "cuInit")]
        private static extern int cuInit(uint flags);
        [DllImport("cuda", EntryPoint = "cuDeviceGetCount")]
        private static extern int cuDeviceGetCount(out int count);
        [DllImport("cuda", EntryPoint = "cuDeviceGet")]
        private static extern int cuDeviceGet(out int device, int ordinal);
        /// <summary>
        /// Fills the buffer with a NUL-terminated name of at most len bytes; Ascii trims it at the
        /// NUL.
        /// </summary>
        [DllImport("cuda", EntryPoint = "cuDeviceGetName")]
        private static extern int cuDeviceGetName(byte[] name, int len, int dev);
        [DllImport("cuda", EntryPoint = "cuCtxCreate_v2")]
        private static extern int cuCtxCreate_v2(out IntPtr pctx, uint flags, int dev);
        [DllImport("cuda", EntryPoint = "cuCtxSetCurrent")]
        private static extern int cuCtxSetCurrent(IntPtr ctx);
        [DllImport("cuda", EntryPoint = "cuCtxSynchronize")]
        private static extern int cuCtxSynchronize();
        /// <summary>
        /// image must be a NUL-terminated PTX string. Compile passes the buffer from nvrtcGetPTX,
        /// whose reported size includes that terminator.
        /// </summary>
        [DllImport("cuda", EntryPoint = "cuModuleLoadData")]
        private static extern int cuModuleLoadData(out IntPtr module, byte[] image);
        [DllImport("cuda", EntryPoint = "cuModuleGetFunction")]
        private static extern int cuModuleGetFunction(out IntPtr hfunc, IntPtr hmod, string name);
        /// <summary>
        /// Sizes are IntPtr so they marshal at the width of the native size_t.
        /// </summary>
        [DllImport("cuda", EntryPoint = "cuMemAlloc_v2")]
        private static extern int cuMemAlloc_v2(out IntPtr dptr, IntPtr bytesize);
        [DllImport("cuda", EntryPoint = "cuMemFree_v2")]
        private static extern int cuMemFree_v2(IntPtr dptr);
        [DllImport("cuda", EntryPoint = "cuMemcpyHtoD_v2")]
        private static extern int cuMemcpyHtoD_v2(IntPtr dstDevice, IntPtr srcHost, IntPtr byteCount);
        [DllImport("cuda", EntryPoint = "cuMemcpyDtoH_v2")]
        private static extern int cuMemcpyDtoH_v2(IntPtr dstHost, IntPtr srcDevice, IntPtr byteCount);
        /// <summary>
        /// kernelParams holds one pointer per kernel argument, and each points at the argument's
        /// value rather than being the value; Execute builds it that way.
        /// </summary>
        [DllImport("cuda", EntryPoint = "cuLaunchKernel")]
        private static extern int cuLaunchKernel(IntPtr f,
            uint gridDimX, uint gridDimY, uint gridDimZ,
            uint blockDimX, uint blockDimY, uint blockDimZ,
            uint sharedMemBytes, IntPtr hStream, IntPtr[] kernelParams, IntPtr[] extra);
        /// <summary>
        /// On success, str points to a static native string, which ThrowIfError reads with
        /// PtrToStringAnsi.
        /// </summary>
        [DllImport("cuda", EntryPoint = "cuGetErrorString")]
        private static extern int cuGetErrorString(int error, out IntPtr str);
        [DllImport("cuda", EntryPoint = "cuFuncGetAttribute")]
        private static extern int cuFuncGetAttribute(out int value, int attrib, IntPtr hfunc);
        // NVRTC (libnvrtc / nvrtc64_130_0.dll)
        [DllImport("nvrtc", EntryPoint = "nvrtcCreateProgram")]
        private static extern int nvrtcCreateProgram(out IntPtr prog, string src, string name,
            int numHeaders, string[] headers, string[] includeNames);
        [DllImport("nvrtc", EntryPoint = "nvrtcCompileProgram")]
        private static extern int nvrtcCompileProgram(IntPtr prog, int numOptions, string[] options);
        [DllImport("nvrtc", EntryPoint = "nvrtcGetPTXSize")]
        private static extern int nvrtcGetPTXSize(IntPtr prog, out IntPtr ptxSizeRet);
        [DllImport("nvrtc", EntryPoint = "nvrtcGetPTX")]
        private static extern int nvrtcGetPTX(IntPtr prog, byte[] ptx);
        [DllImport("nvrtc", EntryPoint = "nvrtcGetProgramLogSize")]
        private static extern int nvrtcGetProgramLogSize(IntPtr prog, out IntPtr logSizeRet);
        [DllImport("nvrtc", EntryPoint = "nvrtcGetProgramLog")]
        private static extern int nvrtcGetProgramLog(IntPtr prog, byte[] log);
        /// <summary>
        /// Takes the handle by ref because the call clears it.
        /// </summary>
        [DllImport("nvrtc", EntryPoint = "nvrtcDestroyProgram")]
        private static extern int nvrtcDestroyProgram(ref IntPtr prog);

        /// <summary>A single CUDA-capable GPU (driver ordinal + human-readable name).</summary>
        public class CUDADevice
        {
            /// <summary>CUdevice ordinal for cuDeviceGet/cuCtxCreate.</summary>
            public int Ordinal;
            /// <summary>Device name (e.g. "NVIDIA GeForce RTX 3090").</summary>
            public string Name = "";
        }

        /// <summary>Kernel compilation, device buffers and kernel launching via NVRTC + the CUDA driver API.</summary>
        public static class Program
        {
            /// <summary>Compiles CUDA C source at runtime with NVRTC and loads the resulting PTX as the module.</summary>
            public static void Compile(string source, out List<string> buildLogs)
            {
                // Binds the context on this thread, because cuModuleLoadData at the end attaches
                // the module to the current context.
                EnsureContextCurrent();
                buildLogs = new List<string>();
                // The file name only labels the program in NVRTC diagnostics; no headers or
                // include names are passed.
                int rc = nvrtcCreateProgram(out IntPtr prog, source, "lambdaspect_kernels.cu", 0, null, null);
                if (rc != 0) throw new Exception($"nvrtcCreateProgram failed: {rc}");
                // --std=c++14 sets the language level, -default-device treats functions without an
                // execution-space qualifier as device code, and the architecture option fixes the
                // virtual target the PTX is emitted for.
                string[] opts = {"--std=c++14", "-default-device", "--gpu-architecture=compute_75"};
                rc = nvrtcCompileProgram(prog, opts.Length, opts);
                // The log is fetched before rc is checked, so the diagnostics of a failed compile
                // reach both buildLogs and the exception message.
                nvrtcGetProgramLogSize(prog, out IntPtr logSize);
                // The reported size includes the trailing NUL, so a size of 1 means an empty log
                // and only longer logs are decoded.
                if (logSize.ToInt64() > 1)
                {
                    byte[] l = new byte[logSize.ToInt64()];
                    nvrtcGetProgramLog(prog, l);
                    var text = System.Text.Encoding.ASCII.GetString(l).TrimEnd('\0');
                    buildLogs.Add(text);
                }
                if (rc != 0)
                {
                    // The program is destroyed on the failure path too, before the throw.
                    nvrtcDestroyProgram(ref prog);
                    throw new Exception($"nvrtcCompileProgram failed (rc={rc}):\n{(buildLogs.Count > 0 ? buildLogs[0] : "")}");
                }
                // Reached only after a successful compile. The PTX is copied into a managed array
                // sized from nvrtcGetPTXSize.
                nvrtcGetPTXSize(prog, out IntPtr ptxSize);
                byte[] ptx = new byte[ptxSize.ToInt64()];
                nvrtcGetPTX(prog, ptx);
                // The NVRTC program is no longer needed once the PTX bytes are held in managed
                // memory.
                nvrtcDestroyProgram(ref prog);
                rc = cuModuleLoadData(out IntPtr module, ptx);
                if (rc != 0) throw new Exception($"cuModuleLoadData failed: {rc}");
                // Replaces the module that every Kernel constructor searches, so kernels created
                // afterwards come from the latest compile.
                ModuleHandle = module;
            }

            /// <summary>
            /// Zero until Compile succeeds, and shared by all Kernel instances.
            /// </summary>
            internal static IntPtr ModuleHandle = IntPtr.Zero;

            /// <summary>A piece of data to be passed to a kernel function.</summary>
            public abstract class MemoryObject
            {
            }

            /// <summary>GPU-memory backed Variable (device global memory buffer).</summary>
            public class Variable : MemoryObject, IDisposable
            {
                /// <summary>
                /// Device address from cuMemAlloc, set back to zero by Dispose.
                /// </summary>
                internal IntPtr DevicePtr;
                /// <summary>
                /// Allocated size in bytes; for example, a float[1024] gives 1024 * 4 = 4096.
                /// </summary>
                internal int ByteSize;
                private bool disposed;

                /// <summary>
                /// Each constructor sizes the buffer as element count times element size and
                /// uploads the array's contents straight away.
                /// </summary>
                public Variable(byte[] data)
                {
                    ByteSize = data.Length;
                    DevicePtr = CreateBuffer(data, ByteSize);
                }
                public Variable(int[] data)
                {
                    ByteSize = data.Length * sizeof(int);
                    DevicePtr = CreateBuffer(data, ByteSize);
                }
                public Variable(uint[] data)
                {
                    ByteSize = data.Length * sizeof(uint);
                    DevicePtr = CreateBuffer(data, ByteSize);
                }
                public Variable(float[] data)
                {
                    ByteSize = data.Length * sizeof(float);
                    DevicePtr = CreateBuffer(data, ByteSize);
                }
                public Variable(double[] data)
                {
                    ByteSize = data.Length * sizeof(double);
                    DevicePtr = CreateBuffer(data, ByteSize);
                }

                /// <summary>
                /// Allocates device memory, pins the array so the GC cannot move it during the
                /// copy, and copies host to device. The array is unpinned in finally even if the
                /// copy throws.
                /// </summary>
                private static IntPtr CreateBuffer<T>(T[] data, int byteSize) where T : unmanaged
                {
                    EnsureContextCurrent();
                    ThrowIfError(cuMemAlloc_v2(out IntPtr ptr, (IntPtr)byteSize), "cuMemAlloc");
                    GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try { ThrowIfError(cuMemcpyHtoD_v2(ptr, h.AddrOfPinnedObject(), (IntPtr)byteSize), "cuMemcpyHtoD"); }
                    finally { h.Free(); }
                    return ptr;
                }

                /// <summary>
                /// Byte counts come from the array passed in, not from ByteSize, so the array must
                /// not be larger than the buffer allocated at construction; a smaller array
                /// overwrites only the start of the buffer.
                /// </summary>
                public void WriteToDevice(byte[] data) => Write(data, data.Length);
                public void WriteToDevice(int[] data) => Write(data, data.Length * sizeof(int));
                public void WriteToDevice(uint[] data) => Write(data, data.Length * sizeof(uint));
                public void WriteToDevice(float[] data) => Write(data, data.Length * sizeof(float));
                public void WriteToDevice(double[] data) => Write(data, data.Length * sizeof(double));

                /// <summary>
                /// Same pin, copy and unpin steps as CreateBuffer, but into the existing
                /// allocation.
                /// </summary>
                private void Write<T>(T[] data, int byteLen) where T : unmanaged
                {
                    EnsureContextCurrent();
                    GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try { ThrowIfError(cuMemcpyHtoD_v2(DevicePtr, h.AddrOfPinnedObject(), (IntPtr)byteLen), "cuMemcpyHtoD"); }
                    finally { h.Free(); }
                }

                /// <summary>
                /// The array length, not ByteSize, decides how many bytes are copied back from the
                /// start of the buffer.
                /// </summary>
                public void ReadFromDeviceTo(byte[] data) => Read(data, data.Length);
                public void ReadFromDeviceTo(int[] data) => Read(data, data.Length * sizeof(int));
                public void ReadFromDeviceTo(uint[] data) => Read(data, data.Length * sizeof(uint));
                public void ReadFromDeviceTo(float[] data) => Read(data, data.Length * sizeof(float));
                public void ReadFromDeviceTo(double[] data) => Read(data, data.Length * sizeof(double));

                /// <summary>
                /// The host array is pinned because the driver writes into it directly by address.
                /// </summary>
                private void Read<T>(T[] data, int byteLen) where T : unmanaged
                {
                    EnsureContextCurrent();
                    GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try { ThrowIfError(cuMemcpyDtoH_v2(h.AddrOfPinnedObject(), DevicePtr, (IntPtr)byteLen), "cuMemcpyDtoH"); }
                    finally { h.Free(); }
                }

                /// <summary>
                /// Frees the device memory at most once, and repeat calls skip the free.
                /// SuppressFinalize stops the finalizer from running after an explicit Dispose.
                /// </summary>
                public void Dispose()
                {
                    if (!disposed && DevicePtr != IntPtr.Zero)
                    {
                        cuMemFree_v2(DevicePtr);
                        DevicePtr = IntPtr.Zero;
                        disposed = true;
                    }
                    GC.SuppressFinalize(this);
                }
                /// <summary>
                /// Runs Dispose for objects that were never disposed explicitly.
                /// </summary>
                ~Variable() => Dispose();
            }

            /// <summary>CUDA driver-API CUfunction, looked up by name once per Kernel instance.</summary>
            public class Kernel : IDisposable
            {
                /// <summary>
                /// CUfunction that belongs to the module in ModuleHandle; Dispose releases nothing
                /// for it.
                /// </summary>
                private IntPtr funcHandle;
                private bool disposed;
                /// <summary>
                /// Block size used when Execute gets no local size, and the fallback when the
                /// attribute query fails.
                /// </summary>
                private const uint DefaultBlockSize = 256;

                /// <summary>
                /// Compile must have run first, because the lookup searches ModuleHandle. An
                /// unknown name throws with the driver's code.
                /// </summary>
                public Kernel(string name)
                {
                    EnsureContextCurrent();
                    int rc = cuModuleGetFunction(out funcHandle, ModuleHandle, name);
                    if (rc != 0) throw new Exception($"cuModuleGetFunction '{name}' failed: {rc}");
                }

                /// <summary>Max threads per block the driver will allow for this kernel
                /// (CUDA's analogue of OpenCL's clGetKernelWorkGroupInfo/CL_KERNEL_WORK_GROUP_SIZE).</summary>
                public long PreferredWorkGroupSizeMultiple
                {
                    get
                    {
                        // Queried each time the property is read, and any error returns 256
                        // instead.
                        int rc = cuFuncGetAttribute(out int v, CU_FUNC_ATTRIBUTE_MAX_THREADS_PER_BLOCK, funcHandle);
                        return rc == 0 ? v : DefaultBlockSize;
                    }
                }

                /// <summary>Executes the kernel with the given arguments and global work size (CUDA grid/block launch).</summary>
                public void Execute(MemoryObject[] args, int[] globalWorkSize)
                    => Execute(args, globalWorkSize, null);

                /// <summary>Executes the kernel with the given arguments, global work size and local (block) work size.</summary>
                public void Execute(MemoryObject[] args, int[] globalWorkSize, int[] localWorkSize)
                {
                    // Only 1D launches are supported: a flat linear grid covering globalWorkSize[0].
                    EnsureContextCurrent();
                    // Sizes with more than one dimension are rejected rather than flattened.
                    if (globalWorkSize.Length != 1)
                        throw new NotSupportedException("CUDACalc.Kernel.Execute: only 1D work sizes are used by this codebase.");
                    // localWorkSize[0], when given, sets the threads per block directly; otherwise
                    // 256 is used.
                    uint blockSize = (uint)(localWorkSize != null ? localWorkSize[0] : (int)DefaultBlockSize);
                    // Ceiling division, widened to long so the sum cannot overflow int. With 1000
                    // items and 256 threads, (1000 + 255) / 256 = 4 blocks, or 1024 threads, so
                    // the kernel must ignore the 24 indexes past the end.
                    uint gridSize = (uint)(((long)globalWorkSize[0] + blockSize - 1) / blockSize);
                    // Every argument must be a Variable, and each one supplies its device pointer
                    // as the kernel parameter value.
                    IntPtr[] ptrs = new IntPtr[args.Length];
                    for (int i = 0; i < args.Length; i++)
                        ptrs[i] = ((Variable)args[i]).DevicePtr;
                    // Pinned so that the addresses taken below stay valid until the launch has
                    // read them.
                    GCHandle pin = GCHandle.Alloc(ptrs, GCHandleType.Pinned);
                    try
                    {
                        IntPtr basePtr = pin.AddrOfPinnedObject();
                        IntPtr[] kernelParams = new IntPtr[args.Length];
                        // Each entry is the address of ptrs[i], because cuLaunchKernel takes a
                        // pointer to every argument value; in a 64-bit process the second entry is
                        // basePtr + 8.
                        for (int i = 0; i < args.Length; i++)
                            kernelParams[i] = basePtr + i * IntPtr.Size;
                        // Launches on the default stream with no dynamic shared memory and no
                        // extra options.
                        ThrowIfError(cuLaunchKernel(funcHandle,
                            gridSize, 1, 1,
                            blockSize, 1, 1,
                            0, IntPtr.Zero, kernelParams, null), "cuLaunchKernel");
                        // Blocks until the kernel finishes, so launch and execution errors surface
                        // here and the results are complete before any ReadFromDeviceTo.
                        ThrowIfError(cuCtxSynchronize(), "cuCtxSynchronize");
                    }
                    finally { pin.Free(); }
                }
                /// <summary>
                /// Only sets the flag; no driver call is made.
                /// </summary>
                public void Dispose() { disposed = true; GC.SuppressFinalize(this); }
                ~Kernel() => Dispose();
            }
        }

        /// <summary>
        /// Must run before the other CUDA calls here. It initializes the driver, lists devices into
        /// CUDADevices and log, and creates the context that EnsureContextCurrent later binds on
        /// each thread.
        /// </summary>
        public static void InitCUDA()
        {
            // Already initialized; avoid re-initializing/clearing the device list
            // for every new model instance.
            if (Context != IntPtr.Zero) return;

            // cuInit requires its flags to be 0.
            int rc = cuInit(0);
            if (rc != 0) throw new Exception($"cuInit failed (rc={rc}). Is an NVIDIA driver installed?");
            rc = cuDeviceGetCount(out int count);
            // A successful call that reports zero devices is treated as a failure too.
            if (rc != 0 || count == 0) throw new Exception($"No CUDA devices found (rc={rc}).");
            // Cleared only after the early return, so repeated calls keep the list that is already
            // built.
            CUDADevices.Clear();
            for (int i = 0; i < count; i++)
            {
                rc = cuDeviceGet(out int dev, i);
                // Devices that cannot be fetched are left out rather than stopping the listing.
                if (rc != 0) continue;
                // 256 bytes bound the name, and Ascii stops at the first NUL.
                byte[] nameBuf = new byte[256];
                cuDeviceGetName(nameBuf, nameBuf.Length, dev);
                string name = Ascii(nameBuf);
                // Ordinal stores the CUdevice value from cuDeviceGet, which is what cuCtxCreate_v2
                // takes.
                CUDADevices.Add(new CUDADevice { Ordinal = dev, Name = name });
                log.AppendLine("GPU: " + name);
            }
            if (CUDADevices.Count == 0) throw new Exception("No suitable CUDA device found.");
            // The first successfully listed device is always the one chosen here.
            DeviceOrdinal = CUDADevices[0].Ordinal;
            // cuCtxCreate makes the new context current on the calling thread.
            rc = cuCtxCreate_v2(out IntPtr ctx, 0, DeviceOrdinal);
            if (rc != 0) throw new Exception($"cuCtxCreate failed: {rc}");
            // Set only on success, so a failed init leaves Context at zero and a later call starts
            // over.
            Context = ctx;
            log.AppendLine("CUDA initialized.");
        }

        private static string Ascii(byte[] buf)
        {
            // Without a NUL, the whole buffer is decoded.
            int end = Array.IndexOf(buf, (byte)0);
            if (end < 0) end = buf.Length;
            return System.Text.Encoding.ASCII.GetString(buf, 0, end);
        }

        // CUDA errors are thrown as managed exceptions.
        private static void ThrowIfError(int rc, string what)
        {
            // 0 is CUDA_SUCCESS; any other code becomes an exception.
            if (rc == 0) return;
            IntPtr pErr;
            string msg = "unknown error";
            // If the lookup itself fails or yields no string, the message stays "unknown error".
            if (cuGetErrorString(rc, out pErr) == 0 && pErr != IntPtr.Zero)
                msg = Marshal.PtrToStringAnsi(pErr) ?? msg;
            throw new Exception($"{what} failed (rc={rc}): {msg}");
        }
    }
}
