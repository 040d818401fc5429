using System;
using System.Linq;
using Inventor;
using ralneDex;
using ralneDex.LightGuide;
using Xunit;

namespace Tests.RalneDexModules
{
    public class LightGuideTests
    {
        /// <summary>An active assembly holding one part whose 3D sketch has a 50 mm line along X (cm units)
        /// and a spline turning 90° (tightest bend radius about 9 mm).</summary>
        static ComponentOccurrence PartWithPaths(out AssemblyDocument asm, out PartDocument part, out object line, out object bend)
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            FX64_Utility.LoadGlassDataBases();
            TransientGeometry tg = app.TransientGeometry;
            part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, "", false);
            Sketch3D sketch = part.ComponentDefinition.Sketches3D.Add();
            line = sketch.SketchLines3D.AddByTwoPoints(tg.CreatePoint(0, 0, 0), tg.CreatePoint(5, 0, 0));
            var points = new ObjectCollection();
            foreach (Point p in new[] { tg.CreatePoint(0, 2, 0), tg.CreatePoint(5, 2, 0), tg.CreatePoint(5, 7, 0) }) points.Add(p);
            bend = sketch.SketchSplines3D.Add(points);
            asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            asm.Activate();
            return asm.ComponentDefinition.Occurrences.AddByComponentDefinition(part.ComponentDefinition, tg.CreateMatrix());
        }

        // The light guide dialog's Apply (frmLightGuide.Create → LightGuidePart.Apply): the part of the
        // picked path gets a rod swept along it in the chosen glass; applying again with no new pick
        // rebuilds the same rod in place with the changed diameter and glass.
        [Fact]
        public void ApplySweepsTheRodAlongThePathAndRebuildsItInPlace()
        {
            ComponentOccurrence guide = PartWithPaths(out AssemblyDocument asm, out PartDocument part, out object line, out _);
            try
            {
                LightGuidePart.Apply(guide, line, new LightGuideSpec { Diameter = 6 });
                Assert.True(LightGuidePart.IsLightGuide(guide));
                Assert.Equal("PMMA", Extensions.GetAttribute<string>(guide, "FX64_Material", ""));
                Assert.Same(line, LightGuidePart.CurrentCurve(guide));
                Box box = guide.RangeBox;   // cm: 50 mm along the path, 6 mm across
                Assert.Equal(0, box.MinPoint.X, 6);
                Assert.Equal(5, box.MaxPoint.X, 6);
                Assert.Equal(0.6, box.MaxPoint.Y - box.MinPoint.Y, 2);
                Assert.Equal(0.6, box.MaxPoint.Z - box.MinPoint.Z, 2);

                LightGuidePart.Apply(guide, null, new LightGuideSpec { Diameter = 10, Glass = "N-BK7" });
                Assert.Single(asm.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>());
                Assert.Single(part.ComponentDefinition.Features.SweepFeatures.Cast<SweepFeature>());
                Assert.Equal("N-BK7", Extensions.GetAttribute<string>(guide, "FX64_Material", ""));
                Assert.Equal(10, LightGuidePart.Read(guide).Diameter);
                box = guide.RangeBox;
                Assert.Equal(5, box.MaxPoint.X - box.MinPoint.X, 6);
                Assert.Equal(1.0, box.MaxPoint.Y - box.MinPoint.Y, 2);
            }
            finally { asm.Close(true); part.Close(true); }
        }

        // Apply refuses a rod that cannot be made or cannot guide light, and leaves the part untouched:
        // no diameter, a rod thicker than twice the bend radius, a cladding not below the core index,
        // a mirror reflecting more than all.
        [Theory]
        [InlineData(0, false, 0, "1.40", 90)]
        [InlineData(20, true, 0, "1.40", 90)]
        [InlineData(6, false, 1, "1.60", 90)]
        [InlineData(6, false, 2, "1.40", 120)]
        public void ApplyRefusesWhatCannotBeARod(double diameter, bool bent, int mantle, string cladding, double reflectance)
        {
            ComponentOccurrence guide = PartWithPaths(out AssemblyDocument asm, out PartDocument part, out object line, out object bend);
            try
            {
                var spec = new LightGuideSpec { Diameter = diameter, Mantle = (LightGuideMantle)mantle, Cladding = cladding, Reflectance = reflectance };
                Assert.Throws<ArgumentException>(() => LightGuidePart.Apply(guide, bent ? bend : line, spec));
                Assert.False(LightGuidePart.IsLightGuide(guide));
                Assert.Empty(part.ComponentDefinition.Features.SweepFeatures.Cast<SweepFeature>());
            }
            finally { asm.Close(true); part.Close(true); }
        }
    }
}
