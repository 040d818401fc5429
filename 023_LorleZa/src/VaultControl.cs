using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using RalmeNo;

namespace LorleZa
{
    /// <summary>
    /// The document-server steps of a job, done by SolviRo.exe beside the server: the job goes to
    /// its standard input as one line of XML (UTF-16), the updated job comes back on its output.
    /// </summary>
    static class VaultControl
    {
        /// <summary>Downloads the job's drawings (and their references); returns the download folder.</summary>
        internal static string DownloadVaultFiles(ref Job job, string serverJobsFolder, bool showConsole)
        {
            job = Run("DownloadVaultFiles \"" + serverJobsFolder + (serverJobsFolder.EndsWith("\\") ? "\\" : "") + "\"", job, showConsole);
            return job.DownloadLocation;
        }

        /// <summary>Checks the exported files of the job's drawings in beside the drawings.</summary>
        internal static void AddFilesToVault(ref Job job, bool showConsole)
        {
            job = Run("AddFilesToVault", job, showConsole);
        }

        private static Job Run(string arguments, Job job, bool showConsole)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Job));
            StringBuilder xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { NewLineHandling = NewLineHandling.Entitize }))
                serializer.Serialize(writer, job);

            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SolviRo.exe"), arguments);
            start.UseShellExecute = false;
            start.CreateNoWindow = !showConsole;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.StandardOutputEncoding = Encoding.Unicode;

            using (Process solviRo = Process.Start(start))
            {
                byte[] line = Encoding.Unicode.GetBytes(xml.ToString() + Environment.NewLine);
                solviRo.StandardInput.BaseStream.Write(line, 0, line.Length);
                solviRo.StandardInput.Close();
                string answer = solviRo.StandardOutput.ReadToEnd();
                solviRo.WaitForExit();
                FX64_Utility.Log("SolviRo " + arguments + " exit code " + solviRo.ExitCode);
                return (Job)serializer.Deserialize(new StringReader(answer.Trim()));
            }
        }
    }
}
