/*
 * Writes timestamped status lines to a text file in a "Log" folder beside the executing assembly,
 * one file per run. The static constructor fixes the path and creates the folder before any member
 * is used. Write then appends to that path while EnableLogging is true, and OpenLogFile hands the
 * same path to the shell.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RalmeNo
{
    public static class Log
    {
        private static string _logFilePath;
        private static bool _enableLogging;

        /// <summary>Vollständiger Pfad der Logdatei.</summary>
        public static string LogFilePath { get { return _logFilePath; } }

        /// <summary>Gibt an ob Logging gewünscht ist (Ausgabe in Datei).</summary>
        /// <remarks>Defaultwert ist true.</remarks>
        public static bool EnableLogging { get { return _enableLogging; } set { _enableLogging = value; } }

        /// <summary>
        /// Runs once, before first use, so every later Write in this run goes to the same file.
        /// </summary>
        static Log()
        {
            _enableLogging = true;
            // Parts are concatenated without zero padding, e.g. hour 9, minute 7, second 4 give
            // "974".
            string str = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString(); //Datum und Uhrzeit
            string folder = Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(typeof(Log)).Location), "Log");
            string ext = ".txt";
            _logFilePath = Path.Combine(folder, "NameGenerator_" + str + ext);

            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
        }

        /// <summary>Schreibt Statusmeldungen in die Logdatei. Fehler werden ignoriert.</summary>
        /// <param name="Entry">Text der geschrieben werden soll.</param>
        public static void Write(string Entry)
        {
            try
            {
                if (EnableLogging)
                {
                    // Each line is long time, underscore, milliseconds, tab, entry, CRLF; any
                    // exception is swallowed so logging never interrupts the caller.
                    File.AppendAllText(LogFilePath, DateTime.Now.ToLongTimeString() + "_" + DateTime.Now.Millisecond.ToString() + ":\t" + Entry + "\r\n");
                }
            }
            catch { }
        }

        /// <summary>Öffnet die zuvor erstellte Logdatei.</summary>
        public static void OpenLogFile()
        {
            try
            {
                // Opens the file with its associated program; any exception is shown as a warning
                // box instead of propagating.
                System.Diagnostics.Process.Start(LogFilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Autodesk Inventor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
