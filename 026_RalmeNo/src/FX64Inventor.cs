using System;
using System.Runtime.InteropServices;

namespace RalmeNo
{
    /// <summary>
    /// Connection of the job server to the running CAD system.
    /// </summary>
    public class FX64Inventor
    {
        public FX64Inventor(string sPassword)
        {
        }

        /// <summary>
        /// The running CAD application (through COM), or null when none is running. Without COM
        /// (not Windows) it is the CAD application of this process.
        /// </summary>
        public Inventor.Application ConnectToInventor()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return Inventor.Application.Current;
            try
            {
                return (Inventor.Application)Marshal.GetActiveObject("Inventor.Application");
            }
            catch
            {
                return null;
            }
        }
    }
}
