/*
 * Drives the optical add-in's browser dialogs against assemblies built in code. The Assembly
 * helper makes a lamp with a light face and a lens, and marks them through InitializeNewItem. The
 * tests then load the browser, toggle items, save and read the results back. Each test replaces
 * global objects on FX64_Utility, so Dispose, which xUnit calls after each test, restores the
 * saved application object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Inventor;
using ralneDex;
using ralneDex.Controls.Treeview;
using ralneDex.Dialogs;
using Xunit;
using Folder = ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum;

namespace Tests.RalneDexBrowser
{
    public class BrowserTreeTests : System.IDisposable
    {
        /// <summary>
        /// This field is captured when xUnit creates the instance, which happens once per test, so
        /// it holds the value from before that test ran.
        /// </summary>
        readonly FX64_LambdaSpectApplication savedApplication = FX64_Utility.LambdaSpectApplication;

        /// <summary>The add-in's application object of other tests is put back.</summary>
        public void Dispose()
        {
            FX64_Utility.LambdaSpectApplication = savedApplication;
        }

        /// <summary>An assembly with a lamp (one light face) and a lens (glass) on the CAD stand-in.</summary>
        private static AssemblyDocument Assembly(out ComponentOccurrence lamp, out ComponentOccurrence lens, out FaceProxy lightFace)
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            FX64_Utility.LambdaSpectApplication = new FX64_LambdaSpectApplication();
            // The part holds one solid cylinder of radius 1 from the origin to z 2, built as a
            // non-parametric base feature so that it has faces to mark.
            var part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", false);
            var features = part.ComponentDefinition.Features.NonParametricBaseFeatures;
            var definition = features.CreateDefinition();
            definition.BRepEntities = app.TransientObjects.CreateObjectCollection();
            definition.BRepEntities.Add(app.TransientBRep.CreateSolidCylinderCone(app.TransientGeometry.CreatePoint(), app.TransientGeometry.CreatePoint(0, 0, 2), 1, 1, 1));
            features.AddByDefinition(definition);
            var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            // Both occurrences place the same part at the identity matrix, so only the markings
            // below tell the lamp from the lens.
            lamp = asm.ComponentDefinition.Occurrences.AddByComponentDefinition(part.ComponentDefinition, app.TransientGeometry.CreateMatrix());
            lens = asm.ComponentDefinition.Occurrences.AddByComponentDefinition(part.ComponentDefinition, app.TransientGeometry.CreateMatrix());
            // SurfaceBodies is indexed from 1. The face is taken through the occurrence, so it is
            // a FaceProxy in assembly context, and that proxy is where the test later reads the
            // attribute.
            lightFace = lamp.SurfaceBodies[1].Faces.OfType<FaceProxy>().First();
            FX64_Utility.InitializeNewItem(lamp, Folder.LightSource);
            FX64_Utility.InitializeNewItem(lightFace, Folder.LightSourceFace);
            FX64_Utility.InitializeNewItem(lens, Folder.Material);
            return asm;
        }

        [Fact]
        public void Browser_ListsTheOpticalItemsOfTheAssembly_AndSwitchesThemOff()
        {
            var asm = Assembly(out var lamp, out var lens, out var lightFace);
            using (var dialog = new frmBrowserDialog())
            {
                FX64_Utility.LambdaSpectApplication.BrowserDialog = dialog;
                dialog.LoadDocumentData();

                // Folders are keyed by the type enum, and the lamp's single sub-item is its light
                // face.
                List<FX64_TreeViewItem> sources = dialog.trvContentList.Folders[Folder.LightSource].Items;
                Assert.Equal(new object[] { lamp }, sources.Select(i => (i.Tag as FX64_OpticalBrowserItem).InventorObject));
                Assert.Single(sources[0].SubItems);
                Assert.Equal(new object[] { lens }, dialog.trvContentList.Folders[Folder.Material].Items.Select(i => (i.Tag as FX64_OpticalBrowserItem).InventorObject));

                // a face switched off is written to the face; a source switched off stays off once stored with the assembly
                sources[0].SubItems[0].Checked = false;
                // Unchecking the sub-item writes False to the face's attribute at once, before any
                // save.
                Assert.Equal("False", lightFace.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Checked"].Value.ToString());
                sources[0].Checked = false;
                dialog.SaveDocumentData();
            }
            // The dialog is detached and disposed before the private static UncheckedInOldBrowser
            // is called by reflection with only the assembly.
            FX64_Utility.LambdaSpectApplication.BrowserDialog = null;
            var off = (List<object>)typeof(FX64_Utility).Assembly.GetType("ralneDex.Classes.FX64_SimulationSources")
                .GetMethod("UncheckedInOldBrowser", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { asm });
            Assert.Contains(lamp, off);
        }

        // The classic browser's settings panel shows the engine: pocl's OpenCL device stands in for
        // the graphics card, so it shows the GPU, and the settings the browser loads for Start run the
        // OpenCL path.
        [Fact]
        public void SettingsPanel_ShowsTheGpuEngine_WithAnOpenClDevice()
        {
            // Only the global setup this helper performs matters here, so the occurrences are
            // discarded.
            Assembly(out _, out _, out _);
            using (var dialog = new frmBrowserDialog())
            {
                FX64_Utility.LambdaSpectApplication.BrowserDialog = dialog;
                // ShowCurrentSettings runs before LoadDocumentData. The engine label is searched
                // for among nested controls and must read GPU, and OclSim must be on afterwards.
                dialog.ctlSimulationSettings.ShowCurrentSettings();
                dialog.LoadDocumentData();
                Assert.Equal("GPU", dialog.ctlSimulationSettings.Controls.Find("lblEngine", true).Single().Text);
                Assert.True(FX64_Utility.LambdaSpectApplication.SimulationSettings.OclSim);
            }
        }

        // Import attributes of a sub-assembly holding two instances of one part, each with its own
        // material: each instance of the placed sub-assembly gets its own.
        [Fact]
        public void ImportAttributes_GivesEachInstanceOfAPartItsOwnValues()
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            FX64_Utility.LambdaSpectApplication = new FX64_LambdaSpectApplication();
            var part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", false);
            var sub = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", false);
            // Both occurrences share one part definition but carry different FX64_Material values,
            // so each value can only be held by its occurrence.
            sub.ComponentDefinition.Occurrences.AddByComponentDefinition(part.ComponentDefinition, app.TransientGeometry.CreateMatrix()).SetAttribute("FX64_Material", "N-BK7");
            sub.ComponentDefinition.Occurrences.AddByComponentDefinition(part.ComponentDefinition, app.TransientGeometry.CreateMatrix()).SetAttribute("FX64_Material", "N-SF5");
            var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            ComponentOccurrence placed = asm.ComponentDefinition.Occurrences.AddByComponentDefinition(sub.ComponentDefinition, app.TransientGeometry.CreateMatrix());
            using (var dialog = new ralneDex.Dialogs.Browser.frmImportSubAsmAttributes())
            {
                // The form is shown first, and then its private import handler is invoked by
                // reflection with the dialog itself as the sender.
                dialog.Show();
                typeof(ralneDex.Dialogs.Browser.frmImportSubAsmAttributes).GetMethod("cmdImport_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { dialog, System.EventArgs.Empty });
            }
            // Each sub-occurrence of the placed sub-assembly must carry its own value, in the
            // order the occurrences were added.
            Assert.Equal(new[] { "N-BK7", "N-SF5" }, placed.SubOccurrences.OfType<ComponentOccurrence>().Select(o => o.GetAttribute<string>("FX64_Material")));
        }
    }
}
