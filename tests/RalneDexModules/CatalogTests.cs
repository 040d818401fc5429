/*
 * Tests the lens and laser catalogues from the shipped tab-separated tables up to Inventor parts
 * and the laser window. Some tests only load a table, build a lens profile or check a laser, with
 * no Inventor document. The insert test needs more setup: FX64_Utility.InvApp is set from
 * Inventor.Application.Current and the glass databases are loaded before any catalogue call. It
 * then saves a new assembly in a temporary folder before inserting, and the finally block closes
 * the assembly and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Inventor;
using ralneDex;
using ralneDex.Catalog;
using Xunit;
using Path = System.IO.Path;

namespace Tests.RalneDexModules
{
    public class CatalogTests
    {
        /// <summary>
        /// Resolved under the test output folder, so the table must be copied next to the test
        /// assembly; three of the tests read this one file.
        /// </summary>
        static string Shipped => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Catalog", "Thorlabs.tsv");

        // The job's table: the shipped lenses load, the cemented one with its second element,
        // and each gives a profile that fits its diameter.
        [Fact]
        public void ShippedLensTableLoadsWithItsElements()
        {
            var lenses = CatalogLens.Load(Shipped);
            // The counts and part numbers here follow the shipped rows, so editing the table means
            // editing these expectations.
            Assert.Equal(3, lenses.Count);
            CatalogLens achromat = lenses.Single(l => l.PartNumber == "AC254-100-A");
            Assert.Equal(2, achromat.ElementCount);
            Assert.Equal(6.5, achromat.TotalThickness, 9);
            // More holds the elements beyond the first, so index 0 is the cemented second element.
            Assert.Equal("N-SF6HT", achromat.More[0].Glass);
            foreach (CatalogLens lens in lenses)
            {
                Assert.True(LensProfile.TryBuild(lens, out LensProfile profile, out string error), error);
                Assert.False(profile.IsBall);
                // The highest segment end may not exceed half the diameter; 1e-9 absorbs rounding,
                // so a 25.4 mm lens may reach 12.7 mm but not beyond.
                Assert.True(profile.Segments.Max(s => Math.Max(s.Y0, s.Y1)) <= lens.Diameter / 2 + 1e-9);
            }
        }

        // The catalogue window's Insert of the cemented lens: each element finds its glass in the
        // shipped glass data and its part carries it.
        [Fact]
        public void TheCementedLensIsInsertedWithTheGlassOfEachElement()
        {
            var app = Inventor.Application.Current;
            FX64_Utility.InvApp = app;
            FX64_Utility.LoadGlassDataBases();
            // Format "N" gives 32 hex digits without hyphens, a unique folder name per run.
            string folder = Path.Combine(Path.GetTempPath(), "catalog-" + Guid.NewGuid().ToString("N"));
            var asm = (AssemblyDocument)app.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject, "", true);
            try
            {
                // Saving first gives the assembly a folder on disk for what Insert writes, and
                // that folder is what the finally block deletes.
                asm.SaveAs(Path.Combine(folder, "C.iam"), false);
                asm.Activate();
                CatalogLens achromat = CatalogLens.Load(Shipped).Single(l => l.PartNumber == "AC254-100-A");
                ComponentOccurrence lens = CatalogLensPart.Insert(achromat, app.TransientGeometry.CreateMatrix(), out _);
                // Each sub-occurrence's FX64_Material attribute is read with "" as fallback;
                // sorting makes the check independent of element order.
                Assert.Equal(new[] { "N-BAF10", "N-SF6HT" }, lens.SubOccurrences.Cast<ComponentOccurrence>()
                    .Select(o => Extensions.GetAttribute<string>(o, "FX64_Material", "")).OrderBy(g => g));
            }
            finally { asm.Close(true); try { Directory.Delete(folder, true); } catch { } }
        }

        /// <summary>
        /// The first written row is the header, then three rows each broken in one way, then the
        /// unbroken row again. Renaming the header's Glas column makes the whole file be refused
        /// rather than rows skipped.
        /// </summary>
        [Fact]
        public void RowsThatCannotBeMadeAreLeftOutAndAMissingColumnIsRefused()
        {
            string file = Path.GetTempFileName();
            try
            {
                string[] lines = File.ReadAllLines(Shipped);
                File.WriteAllLines(file, new[]
                {
                    lines[0],
                    lines[1].Replace("N-BK7", ""),                     // no glass
                    lines[2].Replace("\t25.4\t", "\t0\t"),             // no diameter
                    lines[3].Replace("N-SF6HT", ""),                   // an element without glass
                    lines[1],
                });
                // Of the four data rows only the unchanged copy of lines[1] survives.
                Assert.Single(CatalogLens.Load(file));
                // Replacing "Glas\t" removes the column name the loader expects while keeping the
                // column count.
                File.WriteAllLines(file, new[] { lines[0].Replace("Glas\t", "Material\t"), lines[1] });
                Assert.Throws<InvalidDataException>(() => CatalogLens.Load(file));
            }
            finally { File.Delete(file); }
        }

        // The laser catalogue's table: every shipped laser loads and passes the check Insert makes.
        [Fact]
        public void ShippedLaserTableLoadsAndEveryLaserCanBeInserted()
        {
            var lasers = CatalogLaser.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Catalog", "Laser", "Thorlabs.tsv"));
            Assert.Equal(3, lasers.Count);
            // Check returns null when the laser passes.
            Assert.All(lasers, laser => Assert.Null(laser.Check(false)));
            Assert.All(lasers, laser => Assert.Equal("Linear", laser.Polarization));
        }

        [Fact]
        public void ABallIsOneArcAcrossBothSurfaces()
        {
            // Thickness equals diameter and both radii equal half of it, a full sphere of 5 mm;
            // Shape = Ball selects the ball path.
            var ball = new CatalogLens { PartNumber = "B", Diameter = 5, Thickness = 5, Radius1 = 2.5, Radius2 = -2.5, Glass = "N-BK7", Shape = CatalogLens.Ball };
            Assert.True(LensProfile.TryBuild(ball, out LensProfile profile, out _));
            Assert.True(profile.IsBall);
            Assert.Single(profile.Segments);
        }

        // Opening the laser catalogue: the fields show the starting laser until a row is picked.
        [Fact]
        public void TheLaserCatalogueOpensWithTheStartingLaser()
        {
            using (var form = new frmLaserCatalog())
            {
                form.Show();
                // Twenty DoEvents passes let the form's show and load messages run before the
                // field is read.
                for (int i = 0; i < 20; i++) System.Windows.Forms.Application.DoEvents();
                // txtName is private and read by reflection, so renaming that field makes GetField
                // return null and the test fail.
                var name = (System.Windows.Forms.TextBox)typeof(frmLaserCatalog).GetField("txtName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                Assert.Equal(CatalogLaser.Example().PartNumber, name.Text);
            }
        }
    }
}
