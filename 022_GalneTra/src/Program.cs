using System;
using System.Windows.Forms;

namespace GalneTra
{
    /// <summary>
    /// GalneTra.exe, the translation log viewer: shows the log file given as argument, else the
    /// newest log in TranslationLogs.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(args.Length > 0 ? new frmLogViewer(args[0]) : new frmLogViewer());
        }
    }
}
