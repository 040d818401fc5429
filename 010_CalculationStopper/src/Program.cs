/*
 * Starts the abort window, passing an optional language code (default "en") and a theme taken from
 * the command line.
 */
using System;
using System.Windows.Forms;

namespace CalculationStopper
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        ///
        static TORDARIX_Abort MainForm;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string language = "en";
            if (args.Length > 0) language = args[0].ToString();

            bool dark = true;
            // A given second argument keeps the dark theme only if it is exactly "dark"; "Dark" or
            // any other text selects light.
            if (args.Length > 1) dark = args[1].ToString() == "dark";

            MainForm = new TORDARIX_Abort(language, dark);
            Application.Run(MainForm);

        }

    }
}
