using System;
using System.Windows.Forms;

namespace ImageViewer
{
    static class Program
    {
        /// <summary>
        /// Shows the viewer for the animation folder given as the first argument (it plays at
        /// once), or an empty viewer without one.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(args.Length > 0 ? new frmImageViewer(args[0]) : new frmImageViewer());
        }
    }
}
