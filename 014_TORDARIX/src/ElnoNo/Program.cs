using System;
using System.Windows.Forms;

namespace ElnoNo
{
    /// <summary>
    /// ElnoNo.exe: the licence and information dialog for the module an add-in names. Arguments by
    /// position: module version versionName productVersion [tab], e.g. "1 9 2022 1.0.0.0".
    /// </summary>
    public static class Program
    {
        /// <summary>Colour scheme read by Themes; the dialog runs light.</summary>
        public static bool LightTheme = true;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new GalraNo.frmSoftwareInformation(args.Length > 4 ? int.Parse(args[4]) : 0, int.Parse(args[0]), int.Parse(args[1]), args[2], args[3], ""));
        }
    }
}
