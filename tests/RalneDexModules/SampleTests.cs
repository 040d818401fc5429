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
            string project = Path.Combine(Path.GetTempPath(), "samples-" + Guid.NewGuid().ToString("N"));
            try
            {
                var catalog = SampleCatalog.Load(AppDomain.CurrentDomain.BaseDirectory, false, project);
                Sample sample = catalog.Samples.Single(s => s.Id == "singlet");
                Assert.True(catalog.IsInstalled(sample, sample.Files[0]));
                string document = catalog.Prepare(sample, sample.Files[0], false);
                Assert.Equal(Path.Combine(project, SampleCatalog.WorkFolderName, "Singlet", "Singlet.iam"), document);

                var opened = (AssemblyDocument)SampleReferences.Open(Inventor.Application.Current, document);
                Assert.Equal(3, opened.ComponentDefinition.Occurrences.Count);
                foreach (Document part in opened.AllReferencedDocuments)
                    Assert.StartsWith(Path.GetDirectoryName(document), part.FullFileName);
                opened.Close(true);

                Assert.Equal(document, catalog.Prepare(sample, sample.Files[0], false));
                Assert.EndsWith(Path.Combine("Singlet_2", "Singlet.iam"), catalog.Prepare(sample, sample.Files[0], true));
            }
            finally { try { Directory.Delete(project, true); } catch { } }
        }
    }
}
