using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using ralneDex;
using ralneDex.Browser;
using Xunit;

namespace Tests.RalneDexModules
{
    public class BrowserTests
    {
        static IEnumerable<OpticalNode> All(IEnumerable<OpticalNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(All(n.Children)));

        // The optical browser's tree of the assembly: the sample's source, lens and detector
        // appear as components with their roles, and the lens under its glass.
        [Fact]
        public void TheTreeShowsTheSampleWithItsSourceLensAndDetector()
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            FX64_Utility.LambdaSpectApplication = FX64_Utility.LambdaSpectApplication ?? new FX64_LambdaSpectApplication();
            string sample = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Samples", "Singlet", "Singlet.iam");
            var asm = (AssemblyDocument)app.Documents.Open(sample, true);
            try
            {
                var nodes = All(OpticalAssemblyReader.Read(asm, false)).ToList();
                string dump = string.Join("; ", nodes.Select(n => n.Type + "/" + n.Kind + "/" + n.Role + "/" + n.Text));
                Assert.True(nodes.Any(n => n.Type == OpticalNodeType.Component && n.Role == OpticalKind.LightSourceFace && n.Text.StartsWith("Source")), dump);
                Assert.True(nodes.Any(n => n.Type == OpticalNodeType.Component && n.Role == OpticalKind.Detector && n.Text.StartsWith("Detector")), dump);
                Assert.True(nodes.Any(n => n.Kind == OpticalKind.Material && n.Text.Contains("N-BK7")), dump);
            }
            finally { asm.Close(true); }
        }
    }
}
