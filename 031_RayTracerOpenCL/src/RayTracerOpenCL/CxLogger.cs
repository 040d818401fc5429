using System;
using System.IO;

namespace RayTracerOpenCL
{
    /// <summary>
    /// Debug log of the ray tracer: each message is appended with its time to RayTracerOpenCL.log
    /// beside the program and written to the debug output.
    /// </summary>
    public class CxLogger
    {
        private static readonly CxLogger instance = new CxLogger();
        private readonly object sync = new object();

        public static CxLogger Instance
        {
            get { return instance; }
        }

        public string FileName { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RayTracerOpenCL.log");

        public void DebugMessage(string message)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message;
            System.Diagnostics.Debug.WriteLine(line);
            lock (sync)
            {
                try
                {
                    File.AppendAllText(FileName, line + Environment.NewLine);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }
    }
}
