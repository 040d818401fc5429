/*
 * Entry point: takes a detector data folder from the first command-line argument or from a folder
 * picker, loads it with DetectorIO and runs frmDetectorOCL on the loaded data. A nonexistent
 * argument path or a cancelled picker ends the program before anything is loaded.
 */
using System;
using System.Windows.Forms;
using System.IO;
using RayTracerOpenCL;

namespace FX64_Detector
{
    static class Program
    {
        /// <summary>
        /// Windows Forms and the folder picker dialog need a single-threaded apartment on the UI
        /// thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string path = "";
            
            if (args.Length > 0)
            {
                if (!Directory.Exists(args[0]))
                {
                    MessageBox.Show("An invalid path was provided as launch argument. Make sure the path is formatted correctly and the folder at the specified location exists!",
                        "FX64 Detector", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                path = args[0];
            }
            else
            {
                FolderBrowserDialog openPath = new FolderBrowserDialog();
                openPath.Description = "Select Detector Data Folder";

                if (openPath.ShowDialog() == DialogResult.OK)
                {
                    path = openPath.SelectedPath;
                }
                else
                    return;
            }

            DetectorData data;

            DetectorIO detectorLoader = new DetectorIO(path);
            data = detectorLoader.Load();
            // Goes three folders up from path and appends RayData, the data folder's own name and
            // rays.sqlite; for C:\a\b\c\d this gives C:\a\RayData\d\rays.sqlite.
            string sqlitePath = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(path))) + @"\RayData\" + Path.GetFileName(path) + @"\rays.sqlite";

            Application.Run(new frmDetectorOCL(data, null, null, null, -1, -1, "English", false) { ShowInTaskbar = true });
        }
    }
}
