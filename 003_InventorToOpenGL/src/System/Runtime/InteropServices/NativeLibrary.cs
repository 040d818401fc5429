/*
 * Declares a NativeLibrary class and a DllImportResolver delegate inside
 * System.Runtime.InteropServices, built directly on kernel32 LoadLibraryW, GetProcAddress and
 * FreeLibrary. Load and GetExport throw when Win32 returns a null handle or address, while the Try
 * variants return false instead. The overloads that take an assembly and search path ignore them
 * and load by name or path alone. SetDllImportResolver stores nothing, so a registered resolver is
 * never called.
 */
using System;
using System.Reflection;

namespace System.Runtime.InteropServices
{
    internal delegate IntPtr DllImportResolver(string libraryName, Assembly assembly, DllImportSearchPath? searchPath);

    internal static class NativeLibrary
    {
        [DllImport("kernel32", EntryPoint = "LoadLibraryW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibraryW(string fileName);

        [DllImport("kernel32", EntryPoint = "FreeLibrary", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr module);

        /// <summary>
        /// GetProcAddress takes only ANSI export names, hence CharSet.Ansi.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr module, string name);

        public static void SetDllImportResolver(Assembly assembly, DllImportResolver resolver)
        {
        }

        public static IntPtr Load(string libraryPath)
        {
            IntPtr handle = LoadLibraryW(libraryPath);
            if (handle == IntPtr.Zero)
                throw new DllNotFoundException(libraryPath);
            return handle;
        }

        public static IntPtr Load(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
            => Load(libraryName);

        public static bool TryLoad(string libraryPath, out IntPtr handle)
        {
            handle = LoadLibraryW(libraryPath);
            return handle != IntPtr.Zero;
        }

        public static bool TryLoad(string libraryName, Assembly assembly, DllImportSearchPath? searchPath, out IntPtr handle)
            => TryLoad(libraryName, out handle);

        /// <summary>
        /// The result of FreeLibrary is discarded, so a failed free goes unreported.
        /// </summary>
        public static void Free(IntPtr handle) => FreeLibrary(handle);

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
