/*
 * Reads a language setting from an INI file beside the executable and keeps a per-run log file in
 * a Log folder next to it. The INI read goes through the Win32 GetPrivateProfileString call, and
 * Language caches its result in a static field. NextLog has to run before Log, because Log appends
 * to the path that NextLog sets. Until then the path is empty, so File.AppendAllText throws and
 * Log silently writes nothing.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;


namespace SolviRo
{
	internal static class FX64_Utility
	{
        #region Language
        private static string _language = "";
		internal static string Language
		{
			get
			{
				// An empty cache triggers the lookup. A missing key also returns "", so the INI is
				// read again on every get; "English" is used only when an exception is thrown.
				if (_language == "")
				{
					try
					{
						_language = getConfigKey("Localization", "Language", Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), @"Config\FX64.ini"));
					}
					catch
					{
						_language = "English";
					}
				}	
				return _language;
			}

		}
        #endregion

        #region configuration file access (ini files)
        [DllImport("kernel32.dll")]
		private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, int nSize, string lpFileName);

		internal static string getConfigKey(string argSection, string argKey, string argFilePath)
		{
			// The buffer holds 256 characters including the terminator, so longer values come back
			// truncated to 255.
			const int SIZE = 256;
			System.Text.StringBuilder strValue = new System.Text.StringBuilder(SIZE);
			string def = "";
			// The call returns the number of characters copied, so 0 covers both a missing key and
			// an empty value, and either gives "".
			if (GetPrivateProfileString(argSection, argKey, def, strValue, SIZE, @argFilePath) != 0)
			{
				return strValue.ToString();
			}
			else
			{
				return "";
			}
		}
        #endregion

        #region logging
        internal static StreamWriter _logFile = null;
        private static string _logPath = "";

        internal static void Log(string sMessage)
        {
            try
            {
                // Lines are stamped with the long time plus milliseconds, and any I/O failure is
                // ignored.
                File.AppendAllText(_logPath, DateTime.Now.ToLongTimeString() + "." + DateTime.Now.Millisecond + ": " + sMessage + Environment.NewLine);
            }
            catch
            {

            }
        }

        internal static void NextLog()
        {
            try
            {
                // Closes any writer left from an earlier call before the path is replaced.
                if (_logFile!=null)_logFile.Close();

                string sLog = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Log");
                if (!Directory.Exists(sLog)) Directory.CreateDirectory(sLog);

                // The culture-formatted current time becomes the file name, with '.', ':' and '/'
                // replaced by '_' so it is a legal file name.
                _logPath = Path.Combine(sLog, "VaultUtil-" + DateTime.Now.ToString().Replace(".", "_").Replace(":", "_").Replace("/", "_") + ".txt");

                _logFile = new StreamWriter(_logPath, true);
                _logFile.WriteLine("PeldaRix Vault Util - Log File");
                _logFile.WriteLine("");

                // log start up info
                _logFile.WriteLine("*************** System Information ***************");

                _logFile.WriteLine("");

                _logFile.WriteLine("Operating system: " + Environment.OSVersion.VersionString);
                _logFile.WriteLine("User name: " + Environment.UserName);
                _logFile.WriteLine("Machine name: " + Environment.MachineName);

                _logFile.WriteLine("");

                // The writer is closed after the header so Log's AppendAllText can open the same
                // file; _logFile stays set but closed.
                _logFile.Close();
            }
            catch
            {

            }
        }
        #endregion
    }
}
