using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ralneDex.SolarField;
using Xunit;

namespace Tests.RalneDexModules
{
    public class SolarFieldTests
    {
        // Seville, the field's default site: at solar noon of the June solstice the sun stands
        // 90 − (37.44 − 23.44) = 76.0° high in the south, at the December solstice 29.1°.
        [Theory]
        [InlineData(6, 76.0)]
        [InlineData(12, 29.1)]
        public void SunPositionAtSolarNoonOfTheSolstices(int month, double elevation)
        {
            var day = new DateTime(2026, month, 21);
            SunState sun = SunPosition.At(SunPosition.SolarNoon(day, -6.2565), 37.4421, -6.2565);
            Assert.InRange(sun.Elevation, elevation - 0.3, elevation + 0.3);
            Assert.InRange(sun.Azimuth, 179, 181);
        }

        [Fact]
        public void ClearSkyBeamFallsWithAirMassAndIsZeroAtNight()
        {
            // Meinel at the zenith: 0.7 of the extraterrestrial 1353 W/m² × (1 − 0.033) at day 172.
            Assert.InRange(ClearSky.DirectNormalIrradiance(90, 0, 172), 910, 920);
            Assert.True(ClearSky.DirectNormalIrradiance(20, 0, 172) < ClearSky.DirectNormalIrradiance(60, 0, 172));
            Assert.True(ClearSky.DirectNormalIrradiance(60, 2000, 172) > ClearSky.DirectNormalIrradiance(60, 0, 172));
            Assert.Equal(0, ClearSky.DirectNormalIrradiance(-1, 0, 172));
        }

        // The normal bisects the directions to the sun and to the aim point, so the reflected
        // ray hits the receiver; its cosine is that of half the angle between the two.
        [Theory]
        [InlineData(0, 200)]
        [InlineData(0, -200)]
        [InlineData(150, 50)]
        public void HeliostatNormalReflectsTheSunOntoTheReceiver(double x, double y)
        {
            var f = new FieldDefinition();
            var sun = SunPosition.At(f.DesignTimeUtc(), f.Latitude, f.Longitude);
            FluxSolver.Mirror m = new FluxSolver(f).Aim(new Heliostat { X = x, Y = y }, sun);
            double cosine = m.Normal.Dot(sun.Direction);
            Vec3 reflected = m.Normal * (2 * cosine) - sun.Direction;
            Vec3 toAim = (m.Aim - m.Center).Unit();
            Assert.True((reflected - toAim).Length < 1e-9);
            Assert.Equal(Math.Cos(Math.Acos(sun.Direction.Dot(toAim)) / 2), cosine, 9);
        }

        [Fact]
        public void CosineLossIsSmallerNorthOfTheTowerAtNoon()
        {
            var f = new FieldDefinition();
            var field = new[] { new Heliostat { X = 0, Y = 150 }, new Heliostat { X = 0, Y = -150 } };
            SolarResult r = new FluxSolver(f).Solve(field, f.DesignTimeUtc(), f.PixelSize);
            Assert.True(r.Heliostats[0].Cosine > 0.9);
            Assert.True(r.Heliostats[0].Cosine > r.Heliostats[1].Cosine + 0.1);
        }

        // The job: lay out a field and trace the design instant; the traced power on the
        // receiver agrees with the field design's flux solution.
        [Fact]
        public void TracedFluxAgreesWithTheDesign()
        {
            var f = new FieldDefinition { Count = 20, OptimizeSpacing = false };
            FieldDesign design = FieldDesigner.Design(f);
            f.Heliostats = design.Heliostats;
            var tracer = new HeliostatRayTracer(f, f.DesignTimeUtc(), f.PixelSize) { Threads = 2 };
            Assert.True(tracer.CanTrace);
            tracer.Run(0, 200000);
            SolarResult traced = tracer.Snapshot();
            Assert.Equal(20, traced.Heliostats.Length);
            Assert.InRange(traced.Power / design.Result.Power, 0.93, 1.07);
            Assert.True(traced.PeakFlux > traced.MeanFlux);
        }

        // The job: the report of a laid-out field with its heliostat list is a PDF of its chapters.
        [Fact]
        public void FieldReportIsAPdfOfItsChapters()
        {
            var f = new FieldDefinition { Count = 20, OptimizeSpacing = false };
            f.Heliostats = FieldDesigner.Design(f).Heliostats;
            Assert.Equal(9, Pages(file => SolarReport.Write(file, ReportData.Compute(f), null, true)));
        }

        internal static int Pages(Action<string> write)
        {
            string file = Path.Combine(Path.GetTempPath(), "RalneDexModules_" + Guid.NewGuid().ToString("N") + ".pdf");
            write(file);
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(file));
            File.Delete(file);
            Assert.StartsWith("%PDF-", text);
            return int.Parse(Regex.Match(text, @"/Type /Pages /Count (\d+)").Groups[1].Value);
        }

        // Right-aligned values end at the column: a text is as wide as its glyphs at the size in
        // points ("80.0 m" is 3.06 em of Arial, 27.5 pt at 9 pt).
        [Fact]
        public void TextWidthIsThatOfTheGlyphsInPoints()
        {
            Assert.InRange(PdfWriter.TextWidth("80.0 m", 9), 26.5, 28.5);
        }

        // Every cross-reference entry points at the start of its object, and startxref at the
        // table.
        [Fact]
        public void PdfCrossReferenceOffsetsPointAtTheObjects()
        {
            var pdf = new PdfWriter("en");
            pdf.NewPage();
            pdf.Text(50, 50, "Flux", 12, true);
            pdf.NewPage();
            pdf.Rect(50, 50, 100, 40, System.Drawing.Color.Orange);
            string file = Path.Combine(Path.GetTempPath(), "RalneDexModules_" + Guid.NewGuid().ToString("N") + ".pdf");
            pdf.Save(file, "Test");
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(file));
            File.Delete(file);
            int xref = int.Parse(Regex.Match(text, @"startxref\s+(\d+)").Groups[1].Value);
            Assert.StartsWith("xref", text.Substring(xref));
            Match table = Regex.Match(text.Substring(xref), @"xref\s+0 (\d+)\s+((?:\d{10} \d{5} [nf]\s*)+)");
            string[] entries = Regex.Split(table.Groups[2].Value.Trim(), @"\s*\r?\n\s*");
            Assert.Equal(int.Parse(table.Groups[1].Value), entries.Length);
            for (int i = 1; i < entries.Length; i++)
                Assert.StartsWith(i + " 0 obj", text.Substring(int.Parse(entries[i].Substring(0, 10))));
        }
    }
}
