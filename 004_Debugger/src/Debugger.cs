/*
 * Appends text to the file named by dname, reopening it in append mode and closing it on every
 * Write, so Close has nothing to do.
 */
using System.IO;

namespace Debugger
{
    public static class Debugger
    {
        public static string dname = "debug.log";
        public static void Write(string line)
        {
            TextWriter WriteFile = new StreamWriter(dname, true);
            WriteFile.Write(line);
            WriteFile.Close();
        }
        public static void WriteLine(object ob)
        {
            // A null ob throws here, and the line ending is always CRLF whatever the platform.
            Write(ob.ToString() + "\r\n");
        }
        public static void Close()
        {
        }
    }
}
