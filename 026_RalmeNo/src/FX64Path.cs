using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace RalmeNo
{
    /// <summary>
    /// Path helper of the job server: the network (UNC) form of a path on a mapped drive, so that
    /// clients on other machines can reach the server's job folder.
    /// </summary>
    public class FX64Path
    {
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        public string GetUNCPath(string path)
        {
            try
            {
                if (path.Length > 2 && path[1] == ':')
                {
                    StringBuilder remote = new StringBuilder(512);
                    int length = remote.Capacity;
                    if (WNetGetConnection(path.Substring(0, 2), remote, ref length) == 0)
                        return remote.ToString().TrimEnd('\\') + path.Substring(2);
                }
            }
            catch
            {
                // no network drive mapping here (local drive, or no mpr.dll)
            }
            return path;
        }
    }
}
