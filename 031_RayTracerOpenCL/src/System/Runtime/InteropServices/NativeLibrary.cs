/*
 * Provides the NativeLibrary calls this program uses by calling kernel32 directly: loading maps to
 * LoadLibraryW, unloading to FreeLibrary and export lookup to GetProcAddress. The throwing forms
 * turn a zero handle or address into DllNotFoundException or EntryPointNotFoundException, and the
 * Try forms return false instead. The assembly and searchPath arguments are accepted and ignored.
 */
namespace System.Runtime.InteropServices
{
    // Minimal Windows-only stand-in for the NativeLibrary API on .NET Framework.
    internal static class NativeLibrary
    {
        /// <summary>
        /// The Unicode CharSet binds the wide-character entry point, so paths are passed as UTF-16.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "LoadLibraryW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibraryW(string fileName);
        [DllImport("kernel32", EntryPoint = "FreeLibrary", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr module);
        /// <summary>
        /// Ansi because GetProcAddress accepts export names only as narrow strings.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr module, string name);

        // Resolvers are not supported here; DllImport uses the default search.
        public static void SetDllImportResolver(System.Reflection.Assembly assembly, DllImportResolver resolver)
        {
        }

        public static IntPtr Load(string libraryPath)
        {
            IntPtr handle = LoadLibraryW(libraryPath);
            if (handle == IntPtr.Zero)
                throw new DllNotFoundException(libraryPath);
            return handle;
        }

        /// <summary>
        /// assembly and searchPath are dropped, so the name goes through LoadLibraryW's default
        /// search.
        /// </summary>
        public static IntPtr Load(string libraryName, System.Reflection.Assembly assembly, DllImportSearchPath? searchPath)
        {
            return Load(libraryName);
        }

        public static bool TryLoad(string libraryPath, out IntPtr handle)
        {
            handle = LoadLibraryW(libraryPath);
            return handle != IntPtr.Zero;
        }

        public static bool TryLoad(string libraryName, System.Reflection.Assembly assembly, DllImportSearchPath? searchPath, out IntPtr handle)
        {
            return TryLoad(libraryName, out handle);
        }

        public static void Free(IntPtr handle)
        {
            FreeLibrary(handle);
        }

        public static IntPtr GetExport(IntPtr handle, string name)
        {
            IntPtr address = GetProcAddress(handle, name);
            if (address == IntPtr.Zero)
                throw new EntryPointNotFoundException(name);
            return address;
        }

        public static bool TryGetExport(IntPtr handle, string name, out IntPtr address)
        {
            address = GetProcAddress(handle, name);
            return address != IntPtr.Zero;
        }
    }
}
