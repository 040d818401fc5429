/*
 * Tests the TIR collimator and Fresnel lens generators. TirPart.Insert builds a revolved part in a
 * saved Inventor assembly, and the test checks its material and face names through the assembly's
 * face proxies. FresnelProfile and TirProfile TryBuild compute outlines from a spec and a
 * refractive index without any document. They return false with an error text when the spec cannot
 * be made, and the tests match that text. FresnelSpec's text form must survive a serialize and
 * parse round trip.
 */
using System;
using System.IO;
using System.Linq;
using Inventor;
using ralneDex;
using ralneDex.Collimator;
using ralneDex.Fresnel;
using Xunit;
using Path = System.IO.Path;

namespace Tests.RalneDexModules
{
    public class ProfileTests
    {
        /// <summary>
        /// Refractive index passed to the profile builders; its critical angle is asin(1/1.4917) ≈
        /// 42.1°.
        /// </summary>
        const double Pmma = 1.4917;

        // The TIR button's job: Apply builds the revolved part, by default in PMMA from the glass
        // database, with its front and back faces named.
        [Fact]
        public void ATirCollimatorIsBuiltInPmmaByDefault()
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            FX64_Utility.LoadGlassDataBases();
            string folder = Path.Combine(Path.GetTempPath(), "tir-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            try
            {
                asm.SaveAs(Path.Combine(folder, "T.iam"), false);
                asm.Activate();
                // A default TirSpec names no glass, so the PMMA checked below is the builder's own
                // choice.
                ComponentOccurrence tir = TirPart.Insert(new TirSpec(), app.TransientGeometry.CreateMatrix());
                Assert.Equal("PMMA", Extensions.GetAttribute<string>(tir, "FX64_Material", ""));
                // The attributes sit on the part's faces, so each assembly face is cast to
                // FaceProxy and read through NativeObject; a face that is no proxy would throw
                // here.
                var names = tir.SurfaceBodies.Cast<SurfaceBody>().SelectMany(b => b.Faces.Cast<Face>())
                    .Select(f => Extensions.GetAttribute<string>(((FaceProxy)f).NativeObject, "FX64_FaceName", "")).ToList();
                Assert.Contains("Front", names);
                Assert.Contains("Back", names);
            }
            finally { asm.Close(true); try { Directory.Delete(folder, true); } catch { } }
        }

        [Fact]
        public void FresnelGroovesFollowTheFocalLength()
        {
            var spec = new FresnelSpec { FocalLength = 100, Diameter = 50, Thickness = 3, ByWidth = true, Groove = 1 };
            // With n = 1.4917 and f = 100 mm the cap radius should be about 49.2 mm, which puts
            // the ratio checked below near 100.
            Assert.True(FresnelProfile.TryBuild(spec, Pmma, false, out FresnelProfile profile, out string error), error);
            // 25 mm radius at 1 mm per groove, the centre zone included.
            Assert.InRange(profile.Grooves, 23, 25);
            // Every groove must be shallower than the 3 mm plate.
            Assert.True(profile.MaximumDepth < spec.Thickness);
            // The centre cap is the plano-convex lens of the focal length: R ≈ f (n − 1).
            Assert.InRange(profile.CapRadius / (Pmma - 1), 95, 105);
            // The outline closes on the axis: it starts and ends there.
            Assert.Equal(0, profile.Segments.First().Y0, 9);
            // Together with the first segment starting at Y 0, the outline is closed on the axis.
            Assert.Equal(0, profile.Segments.Last().Y1, 9);
            // A longer focal length needs flatter facets.
            spec.FocalLength = 200;
            // Same spec with only f doubled, so the slope comparison isolates the focal length.
            Assert.True(FresnelProfile.TryBuild(spec, Pmma, false, out FresnelProfile flatter, out _));
            Assert.True(flatter.MaximumSlope < profile.MaximumSlope);
        }

        [Theory]
        [InlineData(10, 50, 3, "too short")]
        [InlineData(100, 50, 0.3, "Too thin")]
        public void FresnelRefusesWhatCannotBeMade(double focal, double diameter, double thickness, string reason)
        {
            // Cases: f = 10 mm on a 50 mm lens is too short; 0.3 mm is too thin. The reason texts
            // are matched with their case.
            var spec = new FresnelSpec { FocalLength = focal, Diameter = diameter, Thickness = thickness };
            Assert.False(FresnelProfile.TryBuild(spec, Pmma, false, out _, out string error));
            Assert.Contains(reason, error);
        }

        [Fact]
        public void FresnelSpecRoundTripsThroughItsAttribute()
        {
            var spec = new FresnelSpec { FocalLength = 123.4, ByWidth = false, GroovesToFocus = false, Glass = "N-BK7;x" };
            // The glass name holds a semicolon and must come back unchanged; the three-field
            // string "1;2;3" parses to null.
            FresnelSpec back = FresnelSpec.Parse(spec.Serialize());
            Assert.Equal(spec.Serialize(), back.Serialize());
            Assert.Null(FresnelSpec.Parse("1;2;3"));
        }

        [Fact]
        public void TirSideReflectsTotallyAndStaysWithinTheDiameter()
        {
            var spec = new TirSpec();
            Assert.True(TirProfile.TryBuild(spec, Pmma, false, out TirProfile profile, out string error), error);
            // The steepest ray on the side must exceed the critical angle by more than 0.5 in the
            // profile's angle units.
            Assert.True(profile.MinimumIncidence > profile.CriticalAngle + 0.5);
            // The outline reaches exactly half the diameter and no further.
            Assert.Equal(spec.Diameter / 2, profile.Segments.Max(s => Math.Max(s.Y0, s.Y1)), 6);
            Assert.True(profile.Height > profile.EdgeX);
            // Total internal reflection needs n above 1.42; a split beyond acos(1/n) − 3° is refused.
            Assert.False(TirProfile.TryBuild(spec, 1.40, false, out _, out _));
            // With PMMA, acos(1/1.4917) ≈ 47.9°, minus 3° gives about 44.9°, so a 60° split is
            // refused.
            spec.SplitAngle = 60;
            Assert.False(TirProfile.TryBuild(spec, Pmma, false, out _, out error));
            Assert.Contains("Split angle", error);
        }
    }
}
