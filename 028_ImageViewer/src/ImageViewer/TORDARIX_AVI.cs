/*
 * Writes an encoder script from the first image's folder, runs the external encoder on it, waits
 * for it to exit, then deletes the script and returns the video path.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace ImageViewer
{
	class FX64_AVI
	{
		internal static string CompileAVI(string[] FileNames, string Codec, double myFps)
		{
			StringBuilder sb = new StringBuilder();

			// Only the first name is read, so an empty array throws; backslashes are doubled for
			// the script's string literals.
			sb.Append("VirtualDub.Open(\"" + FileNames[0].Replace("\\", "\\\\") + "\", 10, 0);");
			sb.Append(Environment.NewLine);
			sb.Append("VirtualDub.video.SetCompression(\"" + Codec + "\", 0, 100, 96);");
			sb.Append(Environment.NewLine);
			// Converts the frame rate to microseconds per frame, so 25 fps gives 40000; zero fps
			// overflows the conversion and throws.
			sb.Append("VirtualDub.video.SetFrameRate(" + Convert.ToInt32(1000000 / myFps) + " , 1);");
			sb.Append(Environment.NewLine);

			string aviLoc = Path.GetDirectoryName(FileNames[0]);
			// The last folder name names the video, so C:\data\run1\a.bmp gives
			// C:\data\run1\run1.avi.
			string sampleName = aviLoc.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries)[aviLoc.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries).Length - 1];

			aviLoc = aviLoc + "\\" + sampleName + ".avi";
			sb.Append("VirtualDub.SaveCompatibleAVI(\"" + aviLoc.Replace("\\", "\\\\") + "\");");
			sb.Append(Environment.NewLine);
			sb.Append("VirtualDub.Close();");
			sb.Append(Environment.NewLine);

			string fileLoc = Path.GetDirectoryName(FileNames[0]) + "\\script.txt";
			System.IO.File.AppendAllText(fileLoc, sb.ToString());

			Process.Start(new ProcessStartInfo(@"C:\ProgramData\TORDARIX Software Solutions\TORDARIX LambdaSpect\System\VirtualDub\vdub.exe", "/s \"" + fileLoc + "\" /x"));

			// Keeps the UI responsive until no process named vdub remains.
			while (Process.GetProcesses().FirstOrDefault(p => p.ProcessName == "vdub") != null) { Application.DoEvents(); }

			try { File.Delete(fileLoc); }
			catch { }

			return aviLoc;
		}

	}
}
