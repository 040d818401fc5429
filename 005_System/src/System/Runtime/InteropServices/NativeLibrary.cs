using System.Reflection;

namespace System.Runtime.InteropServices;

/// <summary>Provides APIs for managing and using native libraries.</summary>
internal static class NativeLibrary
{
    /// <summary>
    /// The wide-character entry point with Unicode marshalling lets paths containing non-ASCII
    /// characters reach the loader unchanged.
    /// </summary>
    [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "LoadLibraryW")]
    private static extern nint LoadLibraryW(string fileName);

    [DllImport("kernel32", SetLastError = true, EntryPoint = "FreeLibrary")]
    private static extern bool FreeLibrary(nint module);

    /// <summary>
    /// GetProcAddress exists only in an ANSI form, so export names are marshalled as single-byte
    /// strings.
    /// </summary>
    [DllImport("kernel32", CharSet = CharSet.Ansi, EntryPoint = "GetProcAddress", SetLastError = true)]
    private static extern nint GetProcAddress(nint module, string name);

    /// <summary>
    /// Accepts a callback for resolving native library imports for the specified assembly; the callback is not used.
    /// </summary>
    /// <param name="assembly">The assembly for which the callback would be called for each P/Invoke</param>
    /// <param name="resolver">The callback to be registered</param>
    public static void SetDllImportResolver(Assembly assembly, DllImportResolver resolver)
    {
    }

    /// <summary>
    /// Loads a native library by name.
    /// </summary>
    /// <param name="libraryPath">The path to the native library to be loaded.</param>
    /// <returns>
    /// The OS handle for the loaded native library.
    /// </returns>
    /// <exception cref="DllNotFoundException">The library could not be loaded.</exception>
    public static nint Load(string libraryPath)
    {
        // A bare file name is resolved through the standard Windows DLL search order. Each
        // successful load raises the module's reference count, so pair every load with one Free.
        nint result = LoadLibraryW(libraryPath);
        if (result == IntPtr.Zero)
        {
            // Only the requested path is reported; the reason for the failure is not part of the
            // exception.
            throw new DllNotFoundException(libraryPath);
        }

        return result;
    }

    /// <summary>
    /// Loads a native library by name.
    /// </summary>
    /// <param name="libraryName">The name of the native library to be loaded.</param>
    /// <param name="assembly">The assembly loading the native library.</param>
    /// <param name="searchPath">The search path for the library.</param>
    /// <returns>
    /// The OS handle for the loaded native library.
    /// </returns>
    /// <exception cref="DllNotFoundException">The library could not be loaded.</exception>
    public static nint Load(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
    {
        // The assembly and search path are ignored, so lookup depends only on the name and the
        // default search order.
        return Load(libraryName);
    }

    /// <summary>Tries to load a native library.</summary>
    /// <param name="libraryPath">The path to the native library to be loaded.</param>
    /// <param name="handle">If the library is loaded, the OS handle for the native library; otherwise, zero.</param>
    /// <returns><c>true</c> if the library is loaded; otherwise, <c>false</c>.</returns>
    public static bool TryLoad(string libraryPath, out nint handle)
    {
        // A failure yields a zero handle and false instead of an exception.
        handle = LoadLibraryW(libraryPath);
        return handle != IntPtr.Zero;
    }

    /// <summary>Tries to load a native library.</summary>
    /// <param name="libraryName">The name of the native library to be loaded.</param>
    /// <param name="assembly">The assembly loading the native library.</param>
    /// <param name="searchPath">The search path for the library.</param>
    /// <param name="handle">If the library is loaded, the OS handle for the native library; otherwise, zero.</param>
    /// <returns><c>true</c> if the library is loaded; otherwise, <c>false</c>.</returns>
    public static bool TryLoad(string libraryName, Assembly assembly, DllImportSearchPath? searchPath, out nint handle)
    {
        // As in Load, the assembly and search path play no part.
        return TryLoad(libraryName, out handle);
    }

    /// <summary>
    /// Frees a loaded library.
    /// </summary>
    /// <param name="handle">The native library to free.</param>
    public static void Free(nint handle) => FreeLibrary(handle);

    /// <summary>
    /// Gets the address of an exported symbol from a loaded library.
    /// </summary>
    /// <param name="handle">The native library to load the symbol from.</param>
    /// <param name="name">The exported symbol that is to be loaded.</param>
    /// <returns>The address of the symbol.</returns>
    /// <exception cref="EntryPointNotFoundException">The symbol could not be found.</exception>
    public static nint GetExport(nint handle, string name)
    {
        // The handle must come from a load that has not yet been freed.
        nint address = GetProcAddress(handle, name);
        if (address == IntPtr.Zero)
        {
            throw new EntryPointNotFoundException(name);
        }

        return address;
    }

    /// <summary>
    /// Tries to retrieve the address of an exported symbol from a loaded library.
    /// </summary>
    /// <param name="handle">The native library to load the symbol from.</param>
    /// <param name="name">The exported symbol that is to be loaded.</param>
    /// <param name="address">If the symbol is loaded, the address of the symbol; otherwise, zero.</param>
    /// <returns><c>true</c> if the export symbol is successfully loaded; otherwise, <c>false</c>.</returns>
    public static bool TryGetExport(nint handle, string name, out nint address)
    {
        // A missing export gives false and a zero address rather than throwing.
        address = GetProcAddress(handle, name);
        return address != IntPtr.Zero;
    }
}
