using System;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using InventorGeometry;
using ralneDex;
using Xunit;

namespace Tests.RalneDexGpu
{
    [Collection("OpenCL")]
    public class ExportModelTests
    {
        [Fact]
        public void ExportAssembly_ClassifiesEachRevolvedFaceWithItsOccurrenceTransform()
        {
            var app = Inventor.Application.Current;
            var addIn = new AddInServer();
            var frame = new Form();
            try
            {
                app.MainFrameHWND = (int)frame.Handle;
                addIn.Activate(new ApplicationAddInSite(app), true);
                FX64_Utility.InvApp = app;
                var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
                var part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", false);
                PartComponentDefinition def = part.ComponentDefinition;
                PlanarSketch sketch = def.Sketches.Add(def.WorkPlanes[1]);
                TransientGeometry tg = app.TransientGeometry;
                // about the axis x = 0: a flat bottom, a side wall, a slanted wall, a torus rim and a spherical cap
                SketchLine axis = sketch.SketchLines.AddByTwoPoints(tg.CreatePoint2d(0, 4), tg.CreatePoint2d(0, 0));
                sketch.SketchLines.AddByTwoPoints(tg.CreatePoint2d(0, 0), tg.CreatePoint2d(2, 0));
                sketch.SketchLines.AddByTwoPoints(tg.CreatePoint2d(2, 0), tg.CreatePoint2d(2, 1));
                sketch.SketchLines.AddByTwoPoints(tg.CreatePoint2d(2, 1), tg.CreatePoint2d(1.5, 2));
                sketch.SketchArcs.AddByThreePoints(tg.CreatePoint2d(1.5, 2), tg.CreatePoint2d(1.9, 2.5), tg.CreatePoint2d(Math.Sqrt(3), 3));
                sketch.SketchArcs.AddByThreePoints(tg.CreatePoint2d(Math.Sqrt(3), 3), tg.CreatePoint2d(1, 2 + Math.Sqrt(3)), tg.CreatePoint2d(0, 4));
                def.Features.RevolveFeatures.AddFull(sketch.Profiles.AddForSolid(), axis, PartFeatureOperationEnum.kNewBodyOperation);
                Matrix m = tg.CreateMatrix();
                m.SetTranslation(tg.CreateVector(7, 0, 0));
                asm.ComponentDefinition.Occurrences.AddByComponentDefinition(def, m);

                GeometryDefinitions.Assembly model = ExportModel.ExportAssembly(asm);

                var exported = Assert.Single(model.Parts);
                Assert.Equal(7, exported.Transformation[3]);
                Assert.Equal(new[] { "Plane", "Cylinder", "Cone", "Torus", "Sphere" }, exported.Faces.Select(f => f.Geometry.GetType().Name));
                Assert.All(exported.Faces, f => Assert.False(string.IsNullOrEmpty(f.IdAttribute)));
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
    }
}
