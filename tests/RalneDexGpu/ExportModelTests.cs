/*
 * Checks that ExportModel.ExportAssembly turns an assembly into a GeometryDefinitions.Assembly
 * with the right parts, face geometry, light-source parameters and spectra. Each test activates
 * the add-in against the current CAD application, using a throwaway Form as its main frame. It
 * then builds an assembly, either by the API or by driving the content-center dialog through
 * reflection, exports it and checks the result. Tests that change the shared general settings read
 * them first and restore them in finally. Tests that save documents use a unique temp folder that
 * is deleted afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Inventor;
using InventorGeometry;
using ralneDex;
using ralneDex.Controls;
using Xunit;
using Path = System.IO.Path;

namespace Tests.RalneDexGpu
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, so these tests do not overlap on the
    /// shared Inventor.Application.Current and the static FX64_Utility state.
    /// </summary>
    [Collection("OpenCL")]
    public class ExportModelTests
    {
        /// <summary>
        /// Builds one part with five revolved faces, places it 7 along X and checks that the export
        /// keeps the offset, the face order and types, the face ids and two radii.
        /// </summary>
        [Fact]
        public void ExportAssembly_ClassifiesEachRevolvedFaceWithItsOccurrenceTransform()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            try
            {
                // The add-in is activated only after the application has a main-frame handle, here
                // the test Form's; the Form is disposed in finally after the add-in is
                // deactivated.
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                // A static assignment, so it stays set for later tests in the collection.
                FX64_Utility.InvApp = app;
                var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
                // The part document is created hidden (last argument false); only its definition
                // is placed in the visible assembly.
                var part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", false);
                PartComponentDefinition def = part.ComponentDefinition;
                // Collections of this API are 1-based, so index 1 is the definition's first work
                // plane.
                PlanarSketch sketch = def.Sketches.Add(def.WorkPlanes[1]);
                TransientGeometry tg = app.TransientGeometry;
                // about the axis x = 0: a flat bottom, a side wall, a slanted wall, a torus rim and a spherical cap
                SketchLine axis = sketch.SketchLines.AddByTwoPoints(tg.CreatePoint2d(0, 4), tg.CreatePoint2d(0, 0));
                sketch.SketchLines.AddByTwoPoints(tg.CreatePoint2d(0, 0), tg.CreatePoint2d(2, 0));
                sketch.SketchLines.AddByTwoPoints(tg.CreatePoint2d(2, 0), tg.CreatePoint2d(2, 1));
                sketch.SketchLines.AddByTwoPoints(tg.CreatePoint2d(2, 1), tg.CreatePoint2d(1.5, 2));
                // This arc's circle is not centred on the axis (it would be at y = 2.875 for the
                // end points, which the mid point misses), so revolving it gives a torus and not a
                // sphere.
                sketch.SketchArcs.AddByThreePoints(tg.CreatePoint2d(1.5, 2), tg.CreatePoint2d(1.9, 2.5), tg.CreatePoint2d(Math.Sqrt(3), 3));
                // All three points lie 2 from (0, 2) on the axis: √(3+1), √(1+3) and 2. The cap
                // therefore revolves into a sphere of radius 2, which the sphere assertion checks.
                sketch.SketchArcs.AddByThreePoints(tg.CreatePoint2d(Math.Sqrt(3), 3), tg.CreatePoint2d(1, 2 + Math.Sqrt(3)), tg.CreatePoint2d(0, 4));
                // A full revolution of the closed profile into a new body, so each sketched curve
                // becomes one face.
                def.Features.RevolveFeatures.AddFull(sketch.Profiles.AddForSolid(), axis, PartFeatureOperationEnum.kNewBodyOperation);
                Matrix m = tg.CreateMatrix();
                // Only a translation of 7 along X, so the exported transformation differs from
                // identity in that one entry.
                m.SetTranslation(tg.CreateVector(7, 0, 0));
                asm.ComponentDefinition.Occurrences.AddByComponentDefinition(def, m);

                GeometryDefinitions.Assembly model = ExportModel.ExportAssembly(asm);

                // Assert.Single returns the one part and fails if the export gives none or more
                // than one.
                var exported = Assert.Single(model.Parts);
                // Index 3 holds the X translation of the occurrence's matrix, so it must read the
                // 7 set above.
                Assert.Equal(7, exported.Transformation[3]);
                // The expected types follow the order in which the profile curves were sketched,
                // bottom to cap. A change in the exporter's face order fails here even when the
                // set of types is right.
                Assert.Equal(new[] { "Plane", "Cylinder", "Cone", "Torus", "Sphere" }, exported.Faces.Select(f => f.Geometry.GetType().Name));
                Assert.All(exported.Faces, f => Assert.False(string.IsNullOrEmpty(f.IdAttribute)));
                // The third argument is the number of decimal places compared: 9.
                Assert.Equal(2, ((GeometryDefinitions.Cylinder)exported.Faces[1].Geometry).Radius, 9);
                var sphere = (GeometryDefinitions.Sphere)exported.Faces[4].Geometry;
                Assert.Equal(2, sphere.Radius, 9);
            }
            finally
            {
                addIn.Deactivate();
                frame.Dispose();
            }
        }

        // A round source inserted with only its radial deviation is exported with that deviation in X and Y
        // (cos 45° both, distribution kept), and the CPU run spreads its rays the same; with no deviation
        // at all it becomes a Point source.
        [Fact]
        public void ExportAssembly_GivesARadialOnlySourceItsDeviationInBothDirections()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            // The "N" format gives 32 hex digits without hyphens, so parallel or repeated runs
            // never share a folder.
            string folder = Path.Combine(Path.GetTempPath(), "radial-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            AssemblyDocument asm = null;
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
                asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
                // The assembly is saved into the temp folder before any source is inserted. The
                // finally block closes it with Close(true), which skips saving.
                asm.SaveAs(Path.Combine(folder, "R.iam"), false);
                asm.Activate();
                // Runs the ribbon command, which opens one content-center dialog. It names the new
                // source, calls the private insert handler by reflection and closes the dialog, so
                // the next call's Single() again finds exactly one.
                void Insert(string name)
                {
                    app.CommandManager.ControlDefinitions["FX64_LambdaSpect:SourceRound"].Execute();
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<frmContentCenter>().Single();
                    dialog.txtName.Text = name;
                    typeof(frmContentCenter).GetMethod("cmdInsertNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                    dialog.Close();
                }
                Insert("Radial");

                // Start on the CPU reads the same spread through the browser's source editor: 45° both ways,
                // the rays leave up to 45° off the axis in Y and in Z, not as a parallel beam (before the second source:
                // the trial simulates one)
                var application = FX64_Utility.LambdaSpectApplication;
                // Enough rays that the widest of them comes past the 30° lower bound of the angle
                // assertion.
                asm.ComponentDefinition.Occurrences[1].SetAttribute("FX64_LightSource_TotalRays", 100000.0, ValueTypeEnum.kDoubleType);
                // Refills the browser tree from the document, so the first light-source entry
                // carries an editor built from the attributes just set.
                application.BrowserDialog.LoadDocumentData();
                var editor = (frmCustomLightSource)application.BrowserDialog.trvContentList.Folders[ralneDex.Controls.Treeview.FX64_TreeViewFolder.OpticDataTypesEnum.LightSource].Items[0].TaggedForm;
                Assert.Equal(new[] { 45.0, 45.0 }, new[] { editor.txtSquareX.Value, editor.txtSquareY.Value });
                // The angle in degrees between a ray's first segment and the X axis, seen in the
                // plane of axis k: a step of 1 in k and 1 in X gives atan2(1, 1) = 45°.
                double Angle(FX64_LightRay r, int k) => Math.Atan2(Math.Abs(r.Vertices[1][k] - r.Vertices[0][k]), Math.Abs(r.Vertices[1][0] - r.Vertices[0][0])) * 180 / Math.PI;
                // Single() needs exactly one raytracing entry, which is why this runs before the
                // second source is inserted.
                var rays = application.StartSimulation(null, false, -1d, "", true).RaytracingData.Values.Single().Rays;
                // k = 1 is Y and k = 2 is Z. The widest ray must reach at least 30° and no more
                // than 45°, with 0.0001° of room for rounding at the edge.
                Assert.All(new[] { 1, 2 }, k => Assert.InRange(rays.Max(r => Angle(r, k)), 30, 45.0001));

                Insert("None");
                ComponentOccurrence none = asm.ComponentDefinition.Occurrences[2];
                // With its radial deviation attribute gone, this source has no deviation of any
                // kind.
                none.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_RadialDeviation"].Delete();

                GeometryDefinitions.Assembly model = ExportModel.ExportAssembly(asm);

                // Picks the only face of part i that carries a light source; Single fails if none
                // or several do.
                GeometryDefinitions.LightSourceCustom Source(int i) => (GeometryDefinitions.LightSourceCustom)model.Parts[i].Faces.Select(f => f.OpticalProperties.LightSource).Single(s => s != null);
                // A 45° spread exports as cos(π/4) ≈ 0.7071, to 9 decimal places.
                Assert.Equal(Math.Cos(Math.PI / 4), Source(0).CosThetaMaxX, 9);
                Assert.Equal(Math.Cos(Math.PI / 4), Source(0).CosThetaMaxY, 9);
                Assert.Equal(GeometryDefinitions.LightSourceEnums.LightDistributionType.Lambertian, Source(0).DistributionType);
                Assert.Equal(GeometryDefinitions.LightSourceEnums.LightDistributionType.Point, Source(1).DistributionType);
            }
            finally
            {
                asm?.Close(true);
                addIn.Deactivate();
                frame.Dispose();
                try { Directory.Delete(folder, true); } catch { }
            }
        }

        // Without dispersion, a source whose monochromatic spectrum lies at the single wavelength and a
        // second one at another wavelength: each exported spectrum points at its own wavelength.
        [Fact]
        public void ExportAssembly_PointsEachMonochromaticSpectrumAtItsWavelength()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            string folder = Path.Combine(Path.GetTempPath(), "mono-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            AssemblyDocument asm = null;
            FX64_GeneralSettings settings = null;
            // These defaults are restored only if settings was read; the null check in finally
            // skips the restore when activation failed earlier.
            bool dispersion = false;
            double single = 0;
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
                settings = FX64_Utility.LambdaSpectApplication.GeneralSettings;
                dispersion = settings.Dispersion;
                single = settings.SingleWavelength;
                asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
                asm.SaveAs(Path.Combine(folder, "M.iam"), false);
                asm.Activate();
                // Inserts two round sources in turn, each through its own content-center dialog,
                // so they become occurrences 1 and 2.
                foreach (string name in new[] { "Green", "Red" })
                {
                    app.CommandManager.ControlDefinitions["FX64_LambdaSpect:SourceRound"].Execute();
                    var dialog = System.Windows.Forms.Application.OpenForms.OfType<frmContentCenter>().Single();
                    dialog.txtName.Text = name;
                    typeof(frmContentCenter).GetMethod("cmdInsertNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                    dialog.Close();
                }
                asm.ComponentDefinition.Occurrences[1].SetAttribute("FX64_LightSource_SpectrumName", "Laser 532 nm");
                asm.ComponentDefinition.Occurrences[2].SetAttribute("FX64_LightSource_SpectrumName", "HeNe 632.8 nm");
                // With dispersion off and the single wavelength at 532, the green source already
                // sits on that wavelength. The red one must still keep its own.
                settings.Dispersion = false;
                settings.SingleWavelength = 532;

                GeometryDefinitions.Assembly model = ExportModel.ExportAssembly(asm);

                var red = model.AllUsedSpectrums.Single(s => s.Name == "HeNe 632.8 nm");
                // Single() asserts the red spectrum has exactly one wavelength entry, that is, it
                // is monochromatic.
                int key = red.WavelengthIndex_Intensity_Lookup.Single().Key;
                // The key must be a valid index into AllWavelengths before it is used to read one.
                Assert.InRange(key, 0, model.AllWavelengths.Count - 1);
                Assert.Equal(632.8, model.AllWavelengths[key], 6);
            }
            finally
            {
                // Restores both shared settings so later tests see them as they were.
                if (settings != null) { settings.Dispersion = dispersion; settings.SingleWavelength = single; }
                asm?.Close(true);
                addIn.Deactivate();
                frame.Dispose();
                try { Directory.Delete(folder, true); } catch { }
            }
        }

        // Without dispersion, beside an IES source: a source of a daylight spectrum is exported at the single
        // wavelength, through the proxy spectrum.
        [Fact]
        public void ExportAssembly_BesideAnIesSource_GivesAPolychromaticSourceTheSingleWavelength()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            string folder = Path.Combine(Path.GetTempPath(), "ies-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            AssemblyDocument asm = null;
            FX64_GeneralSettings settings = null;
            bool dispersion = false;
            double single = 0;
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
                settings = FX64_Utility.LambdaSpectApplication.GeneralSettings;
                dispersion = settings.Dispersion;
                single = settings.SingleWavelength;
                asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
                asm.SaveAs(Path.Combine(folder, "I.iam"), false);
                asm.Activate();
                app.CommandManager.ControlDefinitions["FX64_LambdaSpect:SourceRound"].Execute();
                var dialog = System.Windows.Forms.Application.OpenForms.OfType<frmContentCenter>().Single();
                dialog.txtName.Text = "Daylight";
                typeof(frmContentCenter).GetMethod("cmdInsertNew_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
                dialog.Close();
                ComponentOccurrence occ = asm.ComponentDefinition.Occurrences[1];
                // Gives the source a named spectrum that is not monochromatic.
                occ.SetAttribute("FX64_LightSource_SpectrumName", "CIE ralnedexnt D65");
                // the lamp data of an IES source (its own part is not needed for the spectra)
                string ies = Path.Combine(folder, "spot.ies");
                File.WriteAllText(ies, "IESNA:LM-63-2002\n[TEST] spot\nTILT=NONE\n1 1200 1 3 2\n1 2 0.1 0.2 0\n1 1 50\n0 45 90\n0 180\n100 80 0\n100 70 0\n");
                // Stores the parsed lamp data on the same occurrence under the FX64_IES_Data
                // attribute, which makes the assembly contain an IES source.
                FX64_LightSourceIES.SaveDataToOccurrence(new ralneDex.IES.FX64_IES(ies), occ, "FX64_IES_Data");
                settings.Dispersion = false;
                settings.SingleWavelength = 532;

                GeometryDefinitions.Assembly model = ExportModel.ExportAssembly(asm);

                var source = (GeometryDefinitions.LightSourceCustom)model.Parts[0].Faces.Select(f => f.OpticalProperties.LightSource).Single(s => s != null);
                // The sequence must be exactly { 532 }: one lookup entry, mapped through
                // AllWavelengths to the single wavelength.
                Assert.Equal(new[] { 532.0 }, model.AllUsedSpectrums[source.SpectrumID].WavelengthIndex_Intensity_Lookup.Select(p => model.AllWavelengths[p.Key]));
            }
            finally
            {
                if (settings != null) { settings.Dispersion = dispersion; settings.SingleWavelength = single; }
                asm?.Close(true);
                addIn.Deactivate();
                frame.Dispose();
                try { Directory.Delete(folder, true); } catch { }
            }
        }
    }
}
