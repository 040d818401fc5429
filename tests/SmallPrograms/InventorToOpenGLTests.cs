/*
 * Builds a real Inventor assembly holding one part with a solid cylinder of radius 1 running from
 * z = 0 to z = 2. It hands the application to Form1 through the static InvApp and invokes the
 * private mesh button handler. It then reads the OpenGL control's private Faces list. Every
 * triangle corner must lie on the cylinder's side within tolerance. That only holds if the facet
 * indices, which are 1-based, are turned into vertices correctly.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using InventorToOpenGL;
using Xunit;

namespace Tests.SmallPrograms
{
    public class InventorToOpenGLTests
    {
        [Fact]
        public void GetMesh_TurnsActiveAssemblyFacetsIntoTriangles()
        {
            var app = new Inventor.Application();
            var part = (Inventor.PartDocument)app.Documents.Add(Inventor.DocumentTypeEnum.kPartDocumentObject);
            var features = part.ComponentDefinition.Features.NonParametricBaseFeatures;
            var definition = features.CreateDefinition();
            definition.BRepEntities = app.TransientObjects.CreateObjectCollection();
            // Equal radii of 1 at both ends make this a cylinder along z from the origin to (0, 0,
            // 2).
            definition.BRepEntities.Add(app.TransientBRep.CreateSolidCylinderCone(app.TransientGeometry.CreatePoint(), app.TransientGeometry.CreatePoint(0, 0, 2), 1, 1, 1));
            features.AddByDefinition(definition);
            var assembly = (Inventor.AssemblyDocument)app.Documents.Add(Inventor.DocumentTypeEnum.kAssemblyDocumentObject);
            assembly.ComponentDefinition.Occurrences.AddByComponentDefinition(part.ComponentDefinition, app.TransientGeometry.CreateMatrix());
            // Set before the form is built and cleared in finally so the static does not outlive
            // the test.
            Form1.InvApp = app;
            try
            {
                using (var form = new Form1())
                {
                    typeof(Form1).GetMethod("cmdGetMesh_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    object display = typeof(Form1).GetField("ctlOpenGL", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    var faces = ((IEnumerable)display.GetType().GetProperty("Faces", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(display)).Cast<object>().ToList();

                    Assert.NotEmpty(faces);
                    // every corner lies on the cylinder (radius 1, height 0..2): the 1-based facet indices are read right
                    foreach (object triangle in faces)
                        foreach (string corner in new[] { "vertex1", "vertex2", "vertex3" })
                        {
                            object p = triangle.GetType().GetField(corner, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(triangle);
                            double x = Coordinate(p, "x"), y = Coordinate(p, "y"), z = Coordinate(p, "z");
                            // The radius is checked to 6 decimals; z gets a 1e-9 slack at both
                            // ends.
                            Assert.Equal(1, Math.Sqrt(x * x + y * y), 6);
                            Assert.InRange(z, -1e-9, 2 + 1e-9);
                        }
                }
            }
            finally { Form1.InvApp = null; }
        }

        /// <summary>
        /// Reads a private field and unboxes it as double; the cast throws if the field holds
        /// another type.
        /// </summary>
        static double Coordinate(object point, string name) => (double)point.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(point);
    }
}
