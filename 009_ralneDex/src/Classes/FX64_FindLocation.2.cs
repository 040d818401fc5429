using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace ralneDex.Classes
{
    /// <summary>
    /// This class invokes the external program "Find Location" which determines the latitude
    /// and longitude of a user specified address and writes them into a text file.
    /// </summary>
    public class FX64_FindLocation
    {


        /// <summary>
        /// Starts the external location program with the current culture, waits for it to finish
        /// and reads the coordinates it has written.
        /// </summary>
        /// <returns></returns>
        public bool GoogleLocation(out LatLong resultvalue)
        {
            // Passes the current culture tag, e.g. de-DE, as the only argument. WaitForExit blocks
            // the calling thread until the program closes.
            Process p = Process.Start(Path.Combine(FX64_Utility.SystemFolder, "Find Location.exe"),Thread.CurrentThread.CurrentCulture.IetfLanguageTag);  
            p.WaitForExit();
            // Only exit code 0 counts as success. Any other code returns an empty LatLong and
            // false.
            if(p.ExitCode == 0)
            {
                LatLong crd = new LatLong();
                //now open the after successful operation created filed
                ReadTextFile(Path.Combine(FX64_Utility.SystemFolder, "FindLocation.txt"), ref crd);
                // Returns true even when the result file is absent, in which case the fields stay
                // null.
                resultvalue = crd;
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
            if(File.Exists(path))
            {
                // Line one is the latitude, line two the longitude, and an optional line three the
                // timestamp. All values are kept as strings.
                string[] lines = File.ReadAllLines(path);
                coordinates.Latitude = lines[0];
                coordinates.Longitude = lines[1];
                if (lines.Length > 2)
                    coordinates.TimeStamp = lines[2];
            }
            

        }

        public class LatLong
        {
            private string _latitude;
            private string _longitude;
            string _timeStamp;

            public string TimeStamp
            {
                get { return _timeStamp; }
                set { _timeStamp = value; }
            }


            public string Latitude
            {
                get { return _latitude; }
                set { _latitude = value; }
            }


            public string Longitude
            {
                get { return _longitude; }
                set { _longitude = value; }
            }


        }

    }
}
