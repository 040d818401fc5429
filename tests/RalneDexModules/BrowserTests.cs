/*
 * Reads the optical browser's tree for the Singlet sample, found one folder above the build
 * output. It also drives the row-menu operations through the code each entry calls. All flattens
 * the tree depth-first so any node can be searched for. Each check rereads the tree, so it sees
 * the assembly after the latest change. The menu test works on a temp copy of the sample, so
 * removals, assignments and copies never touch the sample files.
 */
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
        /// <summary>
        /// Each node is yielded before its children, recursively, so the result lists every node at
        /// every depth; a node with no children adds just itself.
        /// </summary>
        static IEnumerable<OpticalNode> All(IEnumerable<OpticalNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(All(n.Children)));

        // The optical browser's tree of the assembly: the sample's source, lens and detector
        // appear as components with their roles, and the lens under its glass.
        [Fact]
        public void TheTreeShowsTheSampleWithItsSourceLensAndDetector()
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            // Creates the application object only if none is set, so settings already in place are
            // kept.
            FX64_Utility.LambdaSpectApplication = FX64_Utility.LambdaSpectApplication ?? new FX64_LambdaSpectApplication();
            string sample = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Samples", "Singlet", "Singlet.iam");
            var asm = (AssemblyDocument)app.Documents.Open(sample, true);
            try
            {
                var nodes = All(OpticalAssemblyReader.Read(asm, false)).ToList();
                // The flattened tree as text, passed as the failure message so a failing assert
                // shows every node's type, kind, role and text.
                string dump = string.Join("; ", nodes.Select(n => n.Type + "/" + n.Kind + "/" + n.Role + "/" + n.Text));
                Assert.True(nodes.Any(n => n.Type == OpticalNodeType.Component && n.Role == OpticalKind.LightSourceFace && n.Text.StartsWith("Source")), dump);
                Assert.True(nodes.Any(n => n.Type == OpticalNodeType.Component && n.Role == OpticalKind.Detector && n.Text.StartsWith("Detector")), dump);
                // Matched by Kind rather than Type, so the glass node is found wherever it sits in
                // the tree.
                Assert.True(nodes.Any(n => n.Kind == OpticalKind.Material && n.Text.Contains("N-BK7")), dump);
            }
            finally { asm.Close(true); }
        }
        // The row menu's entries that need no dialog, through the code each entry calls
        // (OpticalBrowserController.Remove/Assign/CopyComponent/DeleteComponent): the lens's glass
        // removed and assigned, the lens copied and the copy deleted.
        [Fact]
        public void TheRowMenuAssignsCopiesAndDeletesComponents()
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            FX64_Utility.LambdaSpectApplication = FX64_Utility.LambdaSpectApplication ?? new FX64_LambdaSpectApplication();
            string sample = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Samples", "Singlet");
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "menu-" + Guid.NewGuid().ToString("N"));
            foreach (string file in System.IO.Directory.GetFiles(sample, "*", System.IO.SearchOption.AllDirectories))
            {
                // Cutting the sample folder's length plus one separator leaves the path relative
                // to it, so the copy keeps the subfolder layout.
                string target = System.IO.Path.Combine(folder, file.Substring(sample.Length + 1));
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                System.IO.File.Copy(file, target);
            }
            var asm = (AssemblyDocument)app.Documents.Open(System.IO.Path.Combine(folder, "Singlet.iam"), true);
            try
            {
                asm.Activate();
                var occurrences = asm.ComponentDefinition.Occurrences;
                ComponentOccurrence lens = occurrences.Cast<ComponentOccurrence>().Single(o => o.Name == "Lens:1");
                // Rereads the tree on every call. SingleOrDefault gives null when no component row
                // starts with the name and throws if two do.
                OpticalNode Row(string name) => All(OpticalAssemblyReader.Read(asm, false))
                    .SingleOrDefault(n => n.Type == OpticalNodeType.Component && n.Text.StartsWith(name));
                // "Remove material" on the lens's N-BK7 row, then "Material (glass): assign" on the lens row.
                OpticalAssignments.Remove(app, asm, OpticalKind.Material, lens, new List<FaceProxy>(), true, false);
                // After Remove, no material node naming N-BK7 is left anywhere in the tree.
                Assert.DoesNotContain(All(OpticalAssemblyReader.Read(asm, false)), n => n.Kind == OpticalKind.Material && n.Text.Contains("N-BK7"));
                // Assign must return the same lens occurrence it worked on; the glass it writes is
                // expected to be the default glass from the general settings.
                Assert.Same(lens, OpticalAssignments.Assign(app, asm, OpticalKind.Material, lens, false));
                string glass = FX64_Utility.LambdaSpectApplication.GeneralSettings.DefaultGlassName;
                Assert.Equal(glass, lens.AttributeSets["FX64_Optic_Attributes"]["FX64_Material"].Value.ToString());
                // "Copy" on the lens row: a second lens with the same optical attributes; "Delete" removes it.
                Assert.True(OpticalComponentCopy.CanCopy(lens));
                ComponentOccurrence copy = OpticalComponentCopy.Copy(app, asm, lens, false);
                // Four after one copy, and three again after Delete below.
                Assert.Equal(4, occurrences.Count);
                foreach (string name in new[] { "FX64_Material", "FX64_Type" })
                    Assert.Equal(lens.AttributeSets["FX64_Optic_Attributes"][name].Value, copy.AttributeSets["FX64_Optic_Attributes"][name].Value);
                Assert.NotNull(Row(copy.Name));
                Assert.True(OpticalComponentCopy.CanDelete(copy));
                // The name is kept before Delete so the tree can be searched for it afterwards.
                string copyName = copy.Name;
                OpticalComponentCopy.Delete(app, asm, copy, false);
                Assert.Equal(3, occurrences.Count);
                // The copy's row is gone while the original lens's row remains.
                Assert.Null(Row(copyName));
                Assert.NotNull(Row("Lens:1"));
            }
            finally { asm.Close(true); try { System.IO.Directory.Delete(folder, true); } catch { } }
        }
    }
}
