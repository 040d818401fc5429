/*
 * Checks the rules under the insert dialogs without placing any part. It runs the biconvex
 * control's number check over a table of good and bad geometries. It also runs the IES reader on a
 * small LM-63 file written to temp and turns the off-axis mirror table from the build output into
 * named parameter values. The class joins the shared collection, so it runs one after another with
 * the other insert tests.
 */
using System;
using System.IO;
using System.Linq;
using ralneDex;
using ralneDex.IES;
using ralneDex.ParbolicMirrorParameters;
using Xunit;

namespace Tests.RalneDexInserts
{
    /// <summary>The rules the insert dialogs rest on: lens geometry checks, IES files, the mirror standard models.</summary>
    [Collection("ralneDex inserts")]
    public class InsertRulesTests
    {
        /// <summary>
        /// The build output folder; the mirror data file is looked up under Data/OffAxisMirrors
        /// there.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// For radius 3 and half-diameter 1, each surface's sag is 3 − √8 ≈ 0.17, so the two need
        /// about 0.34 of thickness: 0.5 clears it and 0.05 does not. Radius 0.8 is below the
        /// half-diameter 1 and cannot span the lens.
        /// </summary>
        [Theory]
        [InlineData("3", "3", "2", "0.5", true)]
        [InlineData("", "3", "2", "0.5", false)]      // empty radius
        [InlineData("0.8", "3", "2", "0.5", false)]   // radius below half the diameter
        [InlineData("3", "3", "2", "0.05", false)]    // too thin: the surfaces meet inside the diameter
        public void BiconvexLens_RefusesImpossibleGeometry(string r1, string r2, string diameter, string thickness, bool valid)
        {
            using (var lens = new FX64_BiconvexLens())
            {
                lens.txtRadius2.Text = r2;
                lens.txtDiameter.Text = diameter;
                lens.txtDistance.Text = thickness;
                // Radius1 is filled last, after the values it is checked against, and it is the
                // box passed to validateNumbers.
                lens.txtRadius1.Text = r1;
                Assert.Equal(valid, lens.validateNumbers(lens.txtRadius1));
            }
        }

        [Fact]
        public void IesFile_ReadsHeaderAnglesAndCandelaPlanes()
        {
            string file = Path.Combine(Path.GetTempPath(), "inserts-" + Guid.NewGuid().ToString("N") + ".ies");
            // LM-63: header values spread over two lines, one candela row per horizontal plane
            File.WriteAllText(file, "IESNA:LM-63-2002\n[TEST] spot\nTILT=NONE\n1 1200 1 3 2\n1 2 0.1 0.2 0\n1 1 50\n0 45 90\n0 180\n100 80 0\n100 70 0\n");
            try
            {
                // In the fourth text row, 1 lamp of 1200 lumens has multiplier 1, with 3 vertical
                // and 2 horizontal angles. The fifth row gives photometric type 1 (Type C), then
                // width, length and height 0.1, 0.2 and 0.
                var ies = new FX64_IES(file);
                Assert.Equal(1200, ies.StartLumen);
                Assert.Equal(new[] { 0.0, 45, 90 }, ies.VerticalAngles);
                Assert.Equal(new[] { 0.0, 180 }, ies.HorizontalAngles);
                // CandelaValues holds one array per horizontal plane, so index 1 is the 180°
                // plane's row 100 70 0.
                Assert.Equal(new[] { 100.0, 70, 0 }, ies.CandelaValues[1]);
                Assert.Equal(2, ies.CandelaValues.Count);
                Assert.Equal(new[] { 0.1, 0.2, 0 }, ies.Aperture);
                Assert.Equal(FX64_IES.PhotometricType.TypeC, ies.Photometric_Type);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void OffAxisStandardModel_SetsMirrorParametersInCentimetresAndRadians()
        {
            string[] names = null;
            double[] values = null;
            // The callback captures the names and values that SetParameters hands over, for the
            // asserts below.
            var specs = new ModelSpecifications(null, Path.Combine(Bin, "Data", "OffAxisMirrors", "Off-Axis Mirrors.txt"), (n, v) => { names = n; values = v; });
            Assert.Equal(10, specs.Headers.Count);
            // Values are compared as the file's text, so the diameter matches only in its
            // comma-decimal form "25,4".
            Model model = specs.Models.First(m => m.Parameters[0].Value == "90" && m.Parameters[2].Value == "25,4" && m.Parameters[8].Value == "Protected Gold");

            specs.SetParameters(model);

            Assert.Equal(new[] { "Angle", "Diameter", "PFL", "Y_Offset", "A_" }, names);
            // 90° becomes π/2 and 25.4 mm becomes 2.54 cm. Rounding to six places and the
            // comparer's 1e-6 tolerance absorb floating-point residue.
            Assert.Equal(new[] { Math.PI / 2, 2.54, 2.54, 5.08, 0.965 }, values.Select(v => Math.Round(v, 6)).ToArray(), new ToleranceComparer());
        }

        class ToleranceComparer : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-6;
            /// <summary>
            /// A constant hash puts every value in one bucket, so equality rests on the tolerance
            /// in Equals alone.
            /// </summary>
            public int GetHashCode(double d) => 0;
        }
    }
}
