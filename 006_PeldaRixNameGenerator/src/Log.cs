using System;
using System.IO;
using System.Reflection;

namespace PeldaRix.NameGenerator
{
	/// <summary>
	/// Log writer class
	/// </summary>
	public static class Log
	{
		private static string _logFilePath;
		private static bool _enableLogging;

		public static string LogFilePath
		{
			get { return _logFilePath; }
		}

		public static bool EnableLogging
		{
			get { return _enableLogging; }
			set { _enableLogging = value; }
		}

		static Log()
		{
			_enableLogging = true;
			// Parts are not zero-padded, so month 1 day 12 and month 11 day 2 both give "112", and
			// names can sort out of order.
			string fileName = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString() +
				"_" + System.DateTime.Now.Hour.ToString() + System.DateTime.Now.Minute.ToString() + System.DateTime.Now.Second.ToString();
			// Runs once when the class is first used: the Log folder sits beside this assembly and
			// the file name stays fixed from then on.
			string dllFolder = Path.GetDirectoryName(Assembly.GetAssembly(typeof(Log)).Location);
			string logFolder = Path.Combine(dllFolder, "Log");
			string Extension = ".txt";
			_logFilePath = Path.Combine(logFolder, "NameGenerator_" + fileName + Extension);
			if (!Directory.Exists(logFolder))
				Directory.CreateDirectory(logFolder);
		}

		/// <summary>
		/// Writes the content of the Entry parameter into the text file
		/// </summary>
		/// <param name="Entry">Text that will be stored in the log</param>
		public static void Write(string Entry)
		{
			// No exception leaves this method; errors such as a locked file are ignored.
			try
			{
				//if properties equals enabled write to the log
				if (EnableLogging)
				{
					// Each entry is stamped with the culture's long time plus milliseconds; the
					// file is created by the first write.
					File.AppendAllText(LogFilePath, 
										System.DateTime.Now.ToLongTimeString() + "_" + 
										System.DateTime.Now.Millisecond.ToString() + ":\t" + 
										Entry + "\r\n");
				}
			}
			catch
			{
			}
		}

		public static void OpenLogFile()
		{
			try
			{
				// Opens the file with the default program for .txt; if nothing has been written
				// yet there is no file, and a warning box is shown.
				System.Diagnostics.Process.Start(LogFilePath);
			}
			catch (Exception ex)
			{ System.Windows.Forms.MessageBox.Show(ex.Message, "Autodesk Inventor", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning); }
		}

	}
}
