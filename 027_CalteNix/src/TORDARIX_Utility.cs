using System;
using System.IO;
using System.Reflection;

namespace CalteNix
{
    /// <summary>
    /// Shared state of the translation add-in: trial flag, licence file and interface language from
    /// Config\TORDARIX.ini beside the add-in, the source and target language of the translation
    /// database (kept in the user settings), the user name and the log file.
    /// </summary>
    public static class TORDARIX_Utility
    {
        /// <summary>Trial mode until a licence check passes.</summary>
        public static bool bIsTrial = true;

        private static Properties.Settings settings = new Properties.Settings();

        private static string AssemblyFolder
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        private static string CfgPath
        {
            get { return Path.Combine(Path.Combine(AssemblyFolder, "Config"), "TORDARIX.ini"); }
        }

        /// <summary>[Localization] Language of the ini file; English when not set.</summary>
        public static string Language
        {
            get
            {
                string language = getConfigKey("Localization", "Language", CfgPath);
                return language == "" ? "English" : language;
            }
        }

        /// <summary>
        /// [Licencing] LicenceFile of the ini file, relative to the add-in folder; else
        /// Licencing\TMM.lic (the translation database lies in the Data folder beside the
        /// Licencing folder).
        /// </summary>
        public static string LicencePath
        {
            get
            {
                string path = getConfigKey("Licencing", "LicenceFile", CfgPath);
                if (path == "") path = Path.Combine("Licencing", "TMM.lic");
                return Path.IsPathRooted(path) ? path : Path.Combine(AssemblyFolder, path);
            }
        }

        /// <summary>The language texts are translated from (kept in the user settings; English at first).</summary>
        public static string SourceLanguage
        {
            get { return settings.SourceLanguage != "" ? settings.SourceLanguage : "English"; }
            set
            {
                settings.SourceLanguage = value;
                settings.Save();
            }
        }

        /// <summary>The language texts are translated into (kept in the user settings; German at first).</summary>
        public static string TargetLanguage
        {
            get { return settings.TargetLanguage != "" ? settings.TargetLanguage : "German"; }
            set
            {
                settings.TargetLanguage = value;
                settings.Save();
            }
        }

        public static string UserName
        {
            get { return Environment.UserName; }
        }

        public static bool IsNumeric(string Expression)
        {
            return Microsoft.VisualBasic.Information.IsNumeric(Expression);
        }

        /// <summary>
        /// Appends a time-stamped line to Log\CalteNix_&lt;date&gt;.txt beside the add-in (the folder
        /// the Support command mails from); a failure to write is ignored.
        /// </summary>
        public static void Log(string sMessage)
        {
            try
            {
                string logFolder = Path.Combine(AssemblyFolder, "Log");
                Directory.CreateDirectory(logFolder);
                File.AppendAllText(Path.Combine(logFolder, "CalteNix_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"),
                                   DateTime.Now.ToLongTimeString() + ": " + sMessage + Environment.NewLine);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Value of a key in a section of an ini file; "" when the file, section or key is missing.
        /// </summary>
        private static string getConfigKey(string argSection, string argKey, string argFilePath)
        {
            if (!File.Exists(argFilePath)) return "";
            string section = "";
            foreach (string raw in File.ReadAllLines(argFilePath))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim();
                else if (eq > 0 && section.Equals(argSection, StringComparison.OrdinalIgnoreCase) &&
                         line.Substring(0, eq).Trim().Equals(argKey, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1).Trim();
            }
            return "";
        }
    }
}
