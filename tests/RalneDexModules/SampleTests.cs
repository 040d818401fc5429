/*
 * Tests that a sample from the catalog is copied into a project's work folder and that the copy
 * opens using its own files. Each test works in its own temporary folder and deletes it at the
 * end. In each test, SampleCatalog.Load comes first, then Prepare returns the path of the copied
 * document, then SampleReferences.Open loads it. The second test builds a program folder and a
 * master sample by hand, so that the copy's assemblies name their parts by absolute master paths.
 */
using System;
using System.IO;
using System.Linq;
using Inventor;
using ralneDex.Samples;
using Xunit;
using Path = System.IO.Path;

namespace Tests.RalneDexModules
{
    public class SampleTests
    {
        // The samples window's job: the sample is copied into the work folder and the copy opens
        // with its own parts; a fresh copy is taken beside the first.
        [Fact]
        public void ASampleIsCopiedAndTheCopyOpensWithItsParts()
        {
            // The "N" format gives 32 hex digits without hyphens, so each run gets its own folder;
            // the finally block deletes it and ignores any failure to do so.
            string project = Path.Combine(Path.GetTempPath(), "samples-" + Guid.NewGuid().ToString("N"));
            try
            {
                var catalog = SampleCatalog.Load(AppDomain.CurrentDomain.BaseDirectory, false, project);
                Sample sample = catalog.Samples.Single(s => s.Id == "singlet");
                Assert.True(catalog.IsInstalled(sample, sample.Files[0]));
                string document = catalog.Prepare(sample, sample.Files[0], false);
                Assert.Equal(Path.Combine(project, SampleCatalog.WorkFolderName, "Singlet", "Singlet.iam"), document);

                var opened = (AssemblyDocument)SampleReferences.Open(Inventor.Application.Current, document);
                // The copied Singlet assembly holds three occurrences, and each referenced
                // document must lie under the copy's folder rather than under the shipped sample.
                Assert.Equal(3, opened.ComponentDefinition.Occurrences.Count);
                foreach (Document part in opened.AllReferencedDocuments)
                    Assert.StartsWith(Path.GetDirectoryName(document), part.FullFileName);
                opened.Close(true);

                // Preparing again without asking for a fresh copy returns the existing copy's
                // path, so nothing is copied twice.
                Assert.Equal(document, catalog.Prepare(sample, sample.Files[0], false));
                // Asking for a fresh copy puts it beside the first, in a folder with the suffix
                // _2.
                Assert.EndsWith(Path.Combine("Singlet_2", "Singlet.iam"), catalog.Prepare(sample, sample.Files[0], true));
            }
            finally { try { Directory.Delete(project, true); } catch { } }
        }

        // A sample whose assemblies name their parts by full master paths (as one saved on
        // another machine does), here a top assembly over the singlet as a subassembly: the copy
        // opens with the files of the copy and is saved so that, opened again, it still uses them.
        [Fact]
        public void ACopyNamingTheMastersFilesOpensAndKeepsItsOwnFiles()
        {
            string root = Path.Combine(Path.GetTempPath(), "samples-" + Guid.NewGuid().ToString("N"));
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Samples");
            // The program folder gets only samples.json, while the sample's files go under
            // root/Samples/Singlet.
            string program = Path.Combine(root, "Program"), master = Path.Combine(root, "Samples", "Singlet");
            try
            {
                Directory.CreateDirectory(Path.Combine(program, "Data", "Samples"));
                File.Copy(Path.Combine(shipped, "samples.json"), Path.Combine(program, "Data", "Samples", "samples.json"));
                Directory.CreateDirectory(Path.Combine(master, "FX64_OpticItems"));
                Directory.CreateDirectory(Path.Combine(master, "Sub"));
                foreach (string file in Directory.GetFiles(Path.Combine(shipped, "Singlet", "FX64_OpticItems")))
                    File.Copy(file, Path.Combine(master, "FX64_OpticItems", Path.GetFileName(file)));
                // The subassembly is the shipped Singlet.iam with each relative "FX64_OpticItems/"
                // reference rewritten to the absolute master folder.
                File.WriteAllText(Path.Combine(master, "Sub", "Optics.iam"), File.ReadAllText(Path.Combine(shipped, "Singlet", "Singlet.iam"))
                    .Replace("File=\"FX64_OpticItems/", "File=\"" + Path.Combine(master, "FX64_OpticItems") + Path.DirectorySeparatorChar));
                // The top assembly places that subassembly once, by its absolute master path, with
                // an identity matrix.
                File.WriteAllText(Path.Combine(master, "Singlet.iam"), "<CadStandInDocument Type=\"kAssemblyDocumentObject\"><Occurrences>" +
                    "<Occurrence Name=\"Optics:1\" File=\"" + Path.Combine(master, "Sub", "Optics.iam") + "\" Matrix=\"1 0 0 0 0 1 0 0 0 0 1 0 0 0 0 1\" />" +
                    "</Occurrences></CadStandInDocument>");

                var catalog = SampleCatalog.Load(program, false, Path.Combine(root, "Project"));
                Sample sample = catalog.Samples.Single(s => s.Id == "singlet");
                string document = catalog.Prepare(sample, sample.Files[0], false);
                var opened = (AssemblyDocument)SampleReferences.Open(Inventor.Application.Current, document);
                // The four documents are the Optics subassembly together with the documents it
                // references.
                Assert.Equal(4, opened.AllReferencedDocuments.Count);
                Assert.All(opened.AllReferencedDocuments.Cast<Document>(), d => Assert.StartsWith(Path.GetDirectoryName(document), d.FullFileName));
                // Every document is closed before reopening, so the Open below loads the copy from
                // disk.
                foreach (Document d in opened.AllReferencedDocuments.Cast<Document>().Append(opened).ToList()) d.Close(true);

                // This uses plain Documents.Open rather than SampleReferences.Open, so only the
                // references stored in the copy decide which files load.
                var again = (AssemblyDocument)Inventor.Application.Current.Documents.Open(document, false);
                Assert.All(again.AllReferencedDocuments.Cast<Document>(), d => Assert.StartsWith(Path.GetDirectoryName(document), d.FullFileName));
                foreach (Document d in again.AllReferencedDocuments.Cast<Document>().Append(again).ToList()) d.Close(true);
            }
            finally { try { Directory.Delete(root, true); } catch { } }
        }
    }
}
