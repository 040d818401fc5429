/*
 * Starts the WinForms app, or, when two or more processes named BrisaRo are running, only brings
 * an existing BrisaRo window to the front instead of opening frmMain with the command-line
 * arguments.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;

namespace BrisaRo
{
    static class Program
    {
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(int hWnd);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);

        [DllImport("user32.dll")]
        static extern bool SetProcessDPIAware();


        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // DPI awareness is requested before any form is created, and only on NT version 6 or
            // later.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6) SetProcessDPIAware();
            var processList = Process.GetProcessesByName("BrisaRo")?.ToList();
            if(!(processList is null) && processList.Count >= 2)
            {
                // A process with no main window has a zero handle, so the first one that has a
                // window is chosen; if none has one, Main returns without showing anything.
                var proc = processList.FirstOrDefault(p => p.MainWindowHandle != IntPtr.Zero);
                var handle = proc?.MainWindowHandle ?? IntPtr.Zero;
                if (handle != IntPtr.Zero)
                {
                    SetForegroundWindow((int)handle);
                    // 9 is the ShowWindow restore command, which un-minimizes the window.
                    ShowWindow(handle, 9);
                }

            }
            else
                Application.Run(new frmMain(args));
        }
    }
}
