/*
 * Finds a live COM object through the Windows Running Object Table. Each registered moniker's
 * display name is checked against a ProgID and, when that ProgID resolves to a registered type,
 * against its class GUID; the first match is fetched from the table.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Versioning;

namespace ralneDex
{
    [SupportedOSPlatform("windows")]
    internal static class ComHelper
    {
        [DllImport("ole32.dll", EntryPoint = "GetRunningObjectTable")]
        private static extern int GetRunningObjectTable(uint reserved,
        out IRunningObjectTable rot);

        [DllImport("ole32.dll", EntryPoint = "CreateBindCtx")]
        private static extern int CreateBindCtx(uint reserved, out IBindCtx ctx);

        /// <summary>
        /// Returns the first running object whose moniker display name contains progId or its class
        /// id, or null when none does.
        /// </summary>
        public static object GetActiveObject( string progId)
        {
            IRunningObjectTable rot;
            GetRunningObjectTable(0, out rot);
            IEnumMoniker enumMoniker;
            rot.EnumRunning(out enumMoniker);

            IBindCtx bindCtx;
            CreateBindCtx(0, out bindCtx);
            var moniker = new IMoniker[1];
            // Gives the GUID in braced "B" format, or null when the ProgID is not registered, so
            // that only the ProgID text is matched.
            var clsid = System.Type.GetTypeFromProgID(progId)?.GUID.ToString("B");
            // Next returns 0 (S_OK) while it fetches a moniker into the one-slot array, and a
            // nonzero code once the enumeration is exhausted.
            while (enumMoniker.Next(1, moniker, System.IntPtr.Zero) == 0)
            {
                string displayName;
                moniker[0].GetDisplayName(bindCtx, null, out displayName);
                // The ProgID test is a case-sensitive substring check, while the GUID test ignores
                // case.
                if (displayName.Contains(progId) || (clsid != null && displayName.IndexOf(clsid, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    object comObject;
                    rot.GetObject(moniker[0], out comObject);
                    return comObject;
                }
            }

            return null;
        }
    }
}
