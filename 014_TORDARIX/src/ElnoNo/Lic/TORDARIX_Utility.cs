using System;
using System.IO;

namespace ElnoNo.Lic
{
    /// <summary>
    /// The module and version the licence program works for, and what follows from them: product
    /// name, the suite's ini file Config\TORDARIX.ini in the system folder, licence file, language.
    /// </summary>
    public class TORDARIX_Utility
    {
        public int ModuleID = 0;
        public int VersionID = 0;
        public string SystemFolder = "";
        /// <summary>Demo mode until a licence check passes.</summary>
        public bool bIsTrial = true;

        public string HostAppName
        {
            get { return ModuleID_to_DisplayName(ModuleID); }
        }

        public string CfgPath
        {
            get { return Path.Combine(Path.Combine(SystemFolder, "Config"), "TORDARIX.ini"); }
        }

        /// <summary>
        /// The licence file the product's add-in checks: [Licencing] LicenceFile of the ini file
        /// (relative to the system folder; for LambdaSpect its own Config\FX64.ini), else
        /// Licencing\TMM.lic for TMM and Config\&lt;product&gt;.lic for the others, e.g.
        /// Config\Plot.lic for module 2.
        /// </summary>
        public string LicencePath
        {
            get
            {
                string path = getConfigKey("Licencing", "LicenceFile", ModuleID % 50 == 1 ? Path.Combine(Path.Combine(SystemFolder, "Config"), "FX64.ini") : CfgPath);
                if (path == "")
                {
                    path = ModuleID % 50 == 3 ? Path.Combine("Licencing", "TMM.lic") : Path.Combine("Config", ModuleID_to_DisplayName(ModuleID).Replace("TORDARIX ", "") + ".lic");
                }
                return Path.IsPathRooted(path) ? path : Path.Combine(SystemFolder, path);
            }
        }

        /// <summary>[Localization] Language of the ini file; English when not set.</summary>
        public string Language
        {
            get
            {
                string language = getConfigKey("Localization", "Language", CfgPath);
                return language == "" ? "English" : language;
            }
        }

        public static string ModuleID_to_DisplayName(int moduleID)
        {
            switch (moduleID % 50)
            {
                case 1: return "TORDARIX LambdaSpect";
                case 2: return "TORDARIX Plot";
                case 3: return "TORDARIX TMM";
                case 7: return "TORDARIX Parameters";
                default: return "TORDARIX";
            }
        }

        /// <summary>
        /// Value of a key in a section of an ini file; "" when the file, section or key is missing.
        /// </summary>
        public static string getConfigKey(string argSection, string argKey, string argFilePath)
        {
            if (!File.Exists(argFilePath))
            {
                return "";
            }
            string section = "";
            foreach (string raw in File.ReadAllLines(argFilePath))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                }
                else if (eq > 0 && section.Equals(argSection, StringComparison.OrdinalIgnoreCase)
                         && line.Substring(0, eq).Trim().Equals(argKey, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return "";
        }
    }
}
