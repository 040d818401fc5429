namespace System.Runtime.InteropServices
{
    /// <summary>Delegate executed when importing a dll on the host system.</summary>
    internal delegate nint DllImportResolver(string libraryName, System.Reflection.Assembly assembly, DllImportSearchPath? searchPath);
}
