/*
 * Finds a live COM object by ProgID through the ole32 Running Object Table. It enumerates every
 * registered moniker and compares its display name with the ProgID text and with the class GUID
 * registered for that ProgID. The object bound to the first match is returned as a plain object,
 * so the caller must cast it.
 */
using System.Runtime.InteropServices;

namespace InventorGeometry
{
    [System.Runtime.Versioning.SupportedOSPlatform("windows")]
    internal static class ComHelper
    {
        [DllImport("ole32.dll")] private static extern int GetRunningObjectTable(uint reserved, out System.Runtime.InteropServices.ComTypes.IRunningObjectTable rot);
        [DllImport("ole32.dll")] private static extern int CreateBindCtx (uint reserved,   out System.Runtime.InteropServices.ComTypes.IBindCtx ctx);

        /// <summary>
        /// Scans the Running Object Table. The first moniker whose display name contains progId
        /// or its class id wins, and null is returned when none matches.
        /// </summary>
        public static object GetActiveObject(string progId)
        {
            GetRunningObjectTable(0, out var rot);
            rot.EnumRunning(out var enumMon);
            CreateBindCtx(0, out var bind);

            var monArr = new System.Runtime.InteropServices.ComTypes.IMoniker[1];
            // Format "B" gives the braced GUID form. The value is null when the ProgID is not
            // registered, and then only the text match applies.
            var clsid = System.Type.GetTypeFromProgID(progId)?.GUID.ToString("B");
            // Next fetches one moniker at a time and returns 0 while a moniker was delivered.
            while (enumMon.Next(1, monArr, System.IntPtr.Zero) == 0)
            {
                monArr[0].GetDisplayName(bind, null, out string name);
                // The ProgID test is case-sensitive, while the CLSID test uses ordinal
                // case-insensitive comparison.
                if (name.Contains(progId) || (clsid != null && name.IndexOf(clsid, System.StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    rot.GetObject(monArr[0], out var obj);
                    return obj;
                }
            }
            return null;
        }
    }
}
