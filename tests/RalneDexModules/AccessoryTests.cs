/*
 * Places accessory parts into freshly saved temp assemblies and checks what they produce. The iris
 * insert is judged by its geometry: the narrowest cylindrical face, its axis and thickness, and
 * two rays cast along X. The polarizer insert and a catalogue laser's written polarization are
 * judged by exporting the assembly to the ray tracer's model and reading the polarization element
 * and light source back. Neither test uses the shared collection fixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using InventorGeometry;
using ralneDex;
using ralneDex.Accessories;
using ralneDex.Catalog;
using ralneDex.Classes;
using ralneDex.Polarization;
using Xunit;
using Path = System.IO.Path;

namespace Tests.RalneDexModules
{
    public class AccessoryTests
    {
        // The iris dialog's Insert (IrisPart.Insert): a catalogue iris is placed in the saved
        // assembly with its type and article, its blades open to the chosen aperture.
        [Fact]
        public void AnInsertedIrisIsOpenToTheChosenAperture()
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            // A Guid keeps each run's folder apart; finally closes the assembly without saving and
            // ignores a failed folder delete.
            string folder = Path.Combine(Path.GetTempPath(), "iris-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            try
            {
                asm.SaveAs(Path.Combine(folder, "I.iam"), false);
                asm.Activate();
                IrisSpec id25 = IrisCatalog.Find("ID25");
                // The identity matrix from CreateMatrix places the iris at the origin, which the
                // ray positions below rely on.
                ComponentOccurrence iris = IrisPart.Insert(id25, 10, 0, "Iris_ID25", app.TransientGeometry.CreateMatrix());
                // Single and Same together show the insert added exactly one occurrence and
                // returned that one.
                Assert.Same(iris, asm.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().Single());
                Assert.Equal(IrisPart.Type, iris.GetAttribute<string>("FX64_Type"));
                Assert.Equal("ID25", iris.GetAttribute<string>("FX64_Accessory"));
                // The narrowest bore is the chosen aperture (10 mm, radius 0.5 cm), in the 0.2 mm thin
                // blade layer standing across the optical axis X: light along X passes the centre, and
                // 9 mm off the axis it meets the blades (x = -0.01 cm), not the housing.
                Face bore = iris.SurfaceBodies.Cast<SurfaceBody>().SelectMany(b => b.Faces.Cast<Face>())
                    .Where(f => f.Geometry is Cylinder).OrderBy(f => ((Cylinder)f.Geometry).Radius).First();
                Assert.Equal(0.5, ((Cylinder)bore.Geometry).Radius, 9);
                // The absolute X component is 1 whichever way the axis points, so the bore's axis
                // lies along X.
                Assert.Equal(1, Math.Abs(((Cylinder)bore.Geometry).AxisVector.X), 9);
                Box box = bore.Evaluator.RangeBox;
                // Measured on the bore face's own range box, so its X width is the blade layer's
                // thickness alone.
                Assert.Equal(0.02, box.MaxPoint.X - box.MinPoint.X, 9);
                // Single also requires the iris to be one body.
                SurfaceBody body = iris.SurfaceBodies.Cast<SurfaceBody>().Single();
                UnitVector x = app.TransientGeometry.CreateUnitVector(1, 0, 0);
                // A ray from x = −5 cm along the axis through the open centre must cross no face.
                body.FindUsingRay(app.TransientGeometry.CreatePoint(-5, 0, 0), x, 0, out ObjectsEnumerator through, out _);
                Assert.Equal(0, through.Count);
                // At y = 0.9 cm the ray is beyond the 0.5 cm bore. Its hit at x = −0.01 is half
                // the 0.02 layer before the origin, so the layer is centred on x = 0.
                body.FindUsingRay(app.TransientGeometry.CreatePoint(-5, 0.9, 0), x, 0, out _, out ObjectsEnumerator at, true);
                Assert.Equal(-0.01, ((Point)at[1]).X, 9);
            }
            finally { asm.Close(true); try { Directory.Delete(folder, true); } catch { } }
        }

        // The polarization dialog's two jobs: Insert places a polarizer part (PolarizationElementPart.Insert)
        // and a source's polarization is written (FX64_Polarization.WriteSource); the export to the ray
        // tracer reads both back.
        [Fact]
        public void AnInsertedPolarizerAndASourcesPolarizationReachTheExport()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            // A unique temp folder, removed in finally with errors ignored.
            string folder = Path.Combine(Path.GetTempPath(), "pol-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Declared null outside try so finally closes it only if it was created.
            AssemblyDocument asm = null;
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                // This test activates its own add-in on its own window rather than using the
                // collection fixture.
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
                asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
                asm.SaveAs(Path.Combine(folder, "P.iam"), false);
                asm.Activate();
                Matrix at = app.TransientGeometry.CreateMatrix();
                // The polarizer is placed 10 cm along X.
                at.SetTranslation(app.TransientGeometry.CreateVector(10, 0, 0), false);
                // Angle 30 is in degrees: the export turns it into the axis (cos 30°, sin 30°) ≈
                // (0.866, 0.5), checked below.
                ComponentOccurrence polarizer = PolarizationElementPart.Insert(
                    new FX64_Polarization.Element { Type = "Polarizer", Angle = 30 }, 25, 2, "", at);
                Assert.Equal(PolarizationElementPart.Type, polarizer.GetAttribute<string>("FX64_Type"));
                Assert.Equal("Air", polarizer.GetAttribute<string>("FX64_Material"));
                ComponentOccurrence laser = CatalogLaserPart.Insert(CatalogLaser.Example(), app.TransientGeometry.CreateMatrix());
                FX64_Polarization.WriteSource(laser, new FX64_Polarization.Source { Type = "CircularRight", Angle = 0, Degree = 0.8 });

                // The export walks the whole assembly, so both the polarizer and the laser must
                // come through it.
                GeometryDefinitions.Assembly model = ExportModel.ExportAssembly(asm);

                // Flattens every part's faces to their optical properties, so a face can be
                // singled out by what it carries.
                var faces = model.Parts.SelectMany(p => p.Faces).Select(f => f.OpticalProperties).ToList();
                // Single demands exactly one face that carries a polarization element.
                GeometryDefinitions.PolarizationElement element = faces.Select(o => o.Polarization).Single(p => p != null);
                Assert.Equal(0, element.Kind);                                   // Polarizer
                Assert.Equal(Math.Cos(Math.PI / 6), element.Axis[0], 9);
                Assert.Equal(Math.Sin(Math.PI / 6), element.Axis[1], 9);
                var source = (GeometryDefinitions.LightSourceCustom)faces.Select(o => o.LightSource).Single(s => s != null);
                Assert.Equal(1, source.PolarizationType);                        // CircularRight
                Assert.Equal(0.8, source.PolarizationDegree, 9);
            }
            finally
            {
                // asm may still be null if creation failed; the add-in and frame are released
                // either way.
                asm?.Close(true);
                addIn.Deactivate();
                frame.Dispose();
                try { Directory.Delete(folder, true); } catch { }
            }
        }
    }
}
