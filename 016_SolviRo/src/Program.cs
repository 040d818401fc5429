/*
 * A console helper driven by another process, where the first argument picks the command. Each
 * command reads one line of XML from standard input, deserializes it into a Job and passes it to
 * VaultUtil. The Job is then written back as XML on standard output. Any other argument only
 * starts a log file and produces no output.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using RalmeNo;
using System.Xml.Serialization;

namespace SolviRo
{
    internal class Program
    {
        static void Main(string[] args)
        {
            FX64_Utility.NextLog();

            // Both streams use UTF-16, so the calling process must read and write the pipe with
            // the same encoding.
            Console.InputEncoding = System.Text.Encoding.Unicode;
            Console.OutputEncoding = System.Text.Encoding.Unicode;

            if (args.Length > 0 && args[0] == "DownloadVaultFiles")
            {
                string extraCommands = "";
                // An optional second argument is passed unchanged to the download, or "" when it
                // is absent.
                if (args.Length > 1) extraCommands = args[1];

               
                XmlSerializer ser = new XmlSerializer(typeof(Job));

                // Only one line is read, so the whole Job XML must arrive on a single line.
                string xml = Console.In.ReadLine();

                Job job = (Job)ser.Deserialize(new StringReader(xml));

                string newDownloadFolder = VaultUtil.DownloadVaultFiles(job, extraCommands);

                // The returned folder replaces DownloadLocation so the caller learns where the
                // files went.
                job.DownloadLocation = newDownloadFolder;

                XmlWriterSettings settings = new XmlWriterSettings();

                // Newlines inside values become character references, and with indenting off the
                // reply stays on one line, matching the single-line input format.
                settings.NewLineHandling = NewLineHandling.Entitize;

                using (EncodingStringWriter sw = new EncodingStringWriter(Encoding.Unicode))
                {
                    using (XmlWriter writer = XmlWriter.Create(sw, settings))
                    {
                        ser.Serialize(writer, job);

                        Console.Out.WriteLine(sw.ToString());
                    }
                }
            }
            else if (args.Length > 0 && args[0] == "AddFilesToVault")
            {

                XmlSerializer ser = new XmlSerializer(typeof(Job));

                string xml = Console.In.ReadLine();

                Job job = (Job)ser.Deserialize(new StringReader(xml));

                // The job is serialized back after this call, so the caller receives it in
                // whatever state the call leaves it.
                VaultUtil.AddFilesToVault(job);

                XmlWriterSettings settings = new XmlWriterSettings();

                settings.NewLineHandling = NewLineHandling.Entitize;

                using (EncodingStringWriter sw = new EncodingStringWriter(Encoding.Unicode))
                {
                    using (XmlWriter writer = XmlWriter.Create(sw, settings))
                    {
                        ser.Serialize(writer, job);

                        Console.Out.WriteLine(sw.ToString());
                    }
                }
            }
        }
    }
}
