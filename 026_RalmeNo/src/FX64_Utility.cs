using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace RalmeNo
{
    /// <summary>
    /// Shared helpers of the plot programs (settings editor, job server, add-in): the suite's ini
    /// file Config\TORDARIX.ini beside the assemblies, the UI language, the licence path and trial
    /// flag, XML files and the log. Callers name it FX64_Utility or TORDARIX_Utility.
    /// </summary>
    public static class FX64_Utility
    {
        private static string _language = "";
        private static string _logPath = "";

        /// <summary>Set at start from the licence check; trial until a full licence is validated.</summary>
        public static bool bIsTrial = true;

        /// <summary>The CAD application the plot add-in runs in (set by its Activate).</summary>
        public static Inventor.Application InvApp { get; set; }

        /// <summary>The CAD main window as owner of the add-in's dialogs (set by its Activate).</summary>
        public static System.Windows.Forms.IWin32Window InvMainFrame { get; set; }

        /// <summary>Folder of the plot assemblies.</summary>
        public static string SystemFolder
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        /// <summary>The suite's ini file.</summary>
        public static string CfgPath
        {
            get { return Path.Combine(Path.Combine(SystemFolder, "Config"), "TORDARIX.ini"); }
        }

        /// <summary>[Localization] Language of the ini file ("Deutsch" or English); read once it is set.</summary>
        public static string Language
        {
            get
            {
                if (_language == "")
                    _language = getConfigKey("Localization", "Language", CfgPath);
                return _language;
            }
        }

        /// <summary>[Licencing] LicenceFile of the ini file, else Config\Plot.lic.</summary>
        public static string LicencePath
        {
            get
            {
                string path = getConfigKey("Licencing", "LicenceFile", CfgPath);
                return path != "" ? path : Path.Combine(Path.Combine(SystemFolder, "Config"), "Plot.lic");
            }
        }

        #region configuration file access (ini files)

        /// <summary>
        /// Value of a key of an ini file section; "" when the file, section or key is missing.
        /// </summary>
        public static string getConfigKey(string argSection, string argKey, string argFilePath)
        {
            if (!File.Exists(argFilePath))
                return "";
            string section = "";
            foreach (string raw in File.ReadAllLines(argFilePath))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim();
                else if (section.Equals(argSection, StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                {
                    string key = line.Substring(0, line.IndexOf('=')).Trim();
                    if (key.Equals(argKey, StringComparison.OrdinalIgnoreCase))
                        return line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// Writes a key into an ini file section, creating file, section or key as needed.
        /// </summary>
        public static bool writeConfigKey(string argSection, string argKey, string argValue, string argFilePath)
        {
            List<string> lines = File.Exists(argFilePath) ? new List<string>(File.ReadAllLines(argFilePath)) : new List<string>();
            string section = "";
            int sectionEnd = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    if (section.Equals(argSection, StringComparison.OrdinalIgnoreCase))
                        sectionEnd = i + 1;
                }
                else if (section.Equals(argSection, StringComparison.OrdinalIgnoreCase))
                {
                    if (line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim().Equals(argKey, StringComparison.OrdinalIgnoreCase))
                    {
                        lines[i] = argKey + "=" + argValue;
                        File.WriteAllLines(argFilePath, lines.ToArray());
                        return true;
                    }
                    if (line != "")
                        sectionEnd = i + 1;
                }
            }
            if (sectionEnd == -1)
            {
                lines.Add("[" + argSection + "]");
                sectionEnd = lines.Count;
            }
            lines.Insert(sectionEnd, argKey + "=" + argValue);
            string folder = Path.GetDirectoryName(argFilePath);
            if (folder != "" && !Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllLines(argFilePath, lines.ToArray());
            return true;
        }

        #endregion

        #region xml files

        public static T readXML<T>(string filePath)
        {
            return FX64Serialization.readXML<T>(filePath);
        }

        public static void writeXML<T>(T instance, string filePath)
        {
            FX64Serialization.writeXML<T>(instance, filePath);
        }

        #endregion

        #region logging

        /// <summary>Appends a line to the current log; before NextLog nothing is written.</summary>
        public static void Log(string sMessage)
        {
            try
            {
                File.AppendAllText(_logPath, DateTime.Now.ToLongTimeString() + "." + DateTime.Now.Millisecond + ": " + sMessage + Environment.NewLine);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts a new log file in the Log folder beside the assemblies: JobServer-&lt;time&gt;.txt for
        /// the job server, Client-&lt;time&gt;.txt for the others (the names the add-in's Support mail
        /// collects).
        /// </summary>
        public static void NextLog()
        {
            try
            {
                string folder = Path.Combine(SystemFolder, "Log");
                if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
                _logPath = Path.Combine(folder, (Assembly.GetEntryAssembly() != null && Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location) == "LorleZa" ? "JobServer" : "Client") + "-" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt");
                File.AppendAllText(_logPath, "TORDARIX Plot - Log File" + Environment.NewLine + "Operating system: " + Environment.OSVersion.VersionString + Environment.NewLine + Environment.NewLine);
            }
            catch
            {
            }
        }

        #endregion
    }
}
