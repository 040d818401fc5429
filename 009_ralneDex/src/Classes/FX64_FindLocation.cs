/*
 * Gets a location by running the external "Find Location.exe" from the system folder, with the
 * current culture's language tag as its argument, and waiting for it to exit. On exit code 0 it
 * reads latitude, longitude and an optional time stamp from "FindLocation.txt" in the same folder.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace ralneDex.Classes
{
	public class FX64_FindLocation
	{
		public class LatLong
		{
			private string _latitude;
			private string _longitude;
			private string _timeStamp;
			public string TimeStamp { get => _timeStamp; set => _timeStamp = value; }
			public string Latitude { get => _latitude; set => _latitude = value; }
			public string Longitude { get => _longitude; set => _longitude = value; }
		}
		public bool GoogleLocation(out LatLong resultvalue)
		{
			Process process1 = Process.Start(Path.Combine(FX64_Utility.SystemFolder, "Find Location.exe"), Thread.CurrentThread.CurrentCulture.IetfLanguageTag);
			process1.WaitForExit();

			if (process1.ExitCode == 0)
			{
				LatLong l = new LatLong();
				ReadTextFile(Path.Combine(FX64_Utility.SystemFolder, "FindLocation.txt"), ref l);
				resultvalue = l;
				return true;
			}
			else
			{
				resultvalue = new LatLong();
				return false;
			}

		}
		private void ReadTextFile(string path, ref LatLong coordinates)
		{
			// A missing file leaves every field null while GoogleLocation still returns true; the
			// file needs at least two lines or indexing throws.
			if (File.Exists(path))
			{
				string[] textdata = File.ReadAllLines(path);
				coordinates.Latitude = textdata[0];
				coordinates.Longitude = textdata[1];
				if (textdata.Length > 2)
					coordinates.TimeStamp = textdata[2];
			}
		}
	}
      
}
