using System;
using System.Runtime.CompilerServices;

namespace ralneDex
{
    /// <summary>
    /// ex.LogException() as the export and the simulation classes call it: the exception line of
    /// the log file, tagged with the calling member, file and line.
    /// </summary>
    internal static class ExceptionExtensions
    {
        internal static void LogException(this Exception ex, [CallerMemberName] string member = "", [CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
        {
            FX64_Utility.LogException(ex, member, file, line);
        }
    }
}
