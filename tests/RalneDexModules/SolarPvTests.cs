/*
 * Tests of the PV simulation: shading between two hand-placed fixed rows at the December noon, how
 * single- and dual-axis trackers turn, a designed ground plant's clear-sky yield and its report's
 * page count, and the yield from a written EPW weather file. TwoRows and Epw build the inputs. Epw
 * leaves a temporary file that each caller deletes in a finally block, and the PDF page count
 * comes from SolarFieldTests.Pages.
 */
using System;
using System.Collections.Generic;
using ralneDex.SolarField;
using ralneDex.SolarPv;
using Xunit;

namespace Tests.RalneDexModules
{
    public class SolarPvTests
    {
        static readonly DateTime Winter = SunPosition.SolarNoon(new DateTime(2026, 12, 21), -6.2565);

        /// <summary>Two south-facing rows of the default fixed table, the second one
        /// <paramref name="pitch"/> metres north of the first.</summary>
        static PvDefinition TwoRows(double pitch)
        {
            var f = new PvDefinition { Site = PvSite.Ground, Mount = PvMount.Fixed };
            // Table width across the row is the number of modules across times the module size.
            double across = f.Fixed.Across * f.ModuleAcross;
            // The table centre sits half of the tilted width's vertical rise above the mount
            // height.
            double z = f.Fixed.Height + across / 2 * Math.Sin(f.Fixed.Tilt * Math.PI / 180);
            // Both tables are identical and face south (azimuth 180). They differ only in Y, which
            // is the pitch, and in their row index.
            f.Tables = new List<PvTable>
            {
                new PvTable { X = 0, Y = 0, Z = z, Row = 0, Along = 6, Across = f.Fixed.Across, Tilt = f.Fixed.Tilt, Azimuth = 180 },
                new PvTable { X = 0, Y = pitch, Z = z, Row = 1, Along = 6, Across = f.Fixed.Across, Tilt = f.Fixed.Tilt, Azimuth = 180 },
            };
            return f;
        }

        // At the December noon (29° sun) a row 4 m behind the first lies in its shadow; 12 m
        // behind it does not.
        [Theory]
        [InlineData(4.0, true)]
        [InlineData(12.0, false)]
        public void ARowShadesTheNextOneOnlyWhenItIsClose(double pitch, bool shaded)
        {
            PvInstant i = new PvSimulator(TwoRows(pitch)).At(Winter);
            Assert.True(i.Irradiance[0] > 400);
            // The back row counts as shaded when it gets under 90 % of the front row's irradiance.
            // The previous assert makes sure the front row is itself in sun.
            Assert.Equal(shaded, i.Irradiance[1] < 0.9 * i.Irradiance[0]);
        }

        [Fact]
        public void TrackersTurnTowardsTheSunWithinTheirLargestAngle()
        {
            var f = new PvDefinition { Site = PvSite.Ground, Mount = PvMount.SingleAxis };
            // With backtracking off, the rotation follows the sun and is only capped by MaxAngle.
            f.Single.Backtracking = false;
            var table = new PvTable { Along = 24, Across = 1, Tilt = 0, Azimuth = 0 };
            SunState morning = SunPosition.At(new DateTime(2026, 3, 20, 8, 0, 0), f.Latitude, f.Longitude);
            PvFrame turned = PvTracking.Orient(f, table, morning);
            Assert.InRange(turned.Rotation, 1, f.Single.MaxAngle);        // towards the east
            // A flat table's normal is (0,0,1), whose dot with the sun is Direction.Z. A larger
            // dot means turning brought the panel nearer to facing the sun.
            Assert.True(turned.N.Dot(morning.Direction) > morning.Direction.Z);
            // A default sun state leaves the table unrotated.
            Assert.Equal(0, PvTracking.Orient(f, table, default(SunState)).Rotation);
            f.Mount = PvMount.DualAxis;
            SunState noon = SunPosition.At(SunPosition.SolarNoon(new DateTime(2026, 3, 20), f.Longitude), f.Latitude, f.Longitude);
            // A dot above 0.9999 puts the dual-axis normal within about 0.8° of the sun.
            Assert.True(PvTracking.Orient(f, table, noon).N.Dot(noon.Direction) > 0.9999);
        }

        // The job: a small ground plant with the generated clear-sky year.
        [Fact]
        public void GroundPlantYieldsAYearOfClearSky()
        {
            var f = new PvDefinition { Site = PvSite.Ground, Width = 30, Length = 30 };
            PvDesign design = PvDesigner.Design(f);
            Assert.NotEmpty(design.Field.Tables);
            Assert.InRange(design.Year.SpecificYield, 1500, 2400);   // kWh/kWp in Seville
        }

        // The job's report: a PDF of the plant's chapters.
        [Fact]
        public void GroundPlantReportIsAPdfOfItsChapters()
        {
            var f = new PvDefinition { Site = PvSite.Ground, Width = 30, Length = 30 };
            f.Tables = PvDesigner.Design(f).Field.Tables;
            Assert.Equal(9, SolarFieldTests.Pages(file => PvReport.Write(file, PvReportData.Compute(f), null)));
        }

        /// <summary>An EnergyPlus file of a year at the site: each hour the generated clear sky
        /// times <paramref name="share"/>, or 9999 (unknown) in the hour given.</summary>
        static string Epw(PvDefinition f, double share, int unknownHour = -1)
        {
            // The coordinates repeat the default site. This header line plus the seven comment
            // lines make the eight lines before the hourly data.
            var text = new System.Text.StringBuilder("LOCATION,Test,-,ESP,made,000000,37.4421,-6.2565,1.0,60\n");
            for (int i = 0; i < 7; i++) text.Append("COMMENTS " + i + "\n");
            for (int hour = 0; hour < 8760; hour++)
            {
                // EPW hours run from 1 to 24 and name the hour ending then. Taking the date from
                // local minus one hour keeps hour 24 on its own day: with hour = 23, local is Jan
                // 2 00:00 and the record reads Jan 1, hour 24.
                DateTime local = new DateTime(2026, 1, 1).AddHours(hour + 1);
                PvWeatherPoint w = PvWeather.Clear(f, local.AddHours(-1.5));
                // Invariant formatting keeps a dot as the decimal sign. The 9999 value is what
                // makes Load throw further down.
                string ghi = hour == unknownHour ? "9999" : (share * w.Ghi).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
                text.Append(FormattableString.Invariant($"2026,{local.AddHours(-1).Month},{local.AddHours(-1).Day},{local.AddHours(-1).Hour + 1},0,x,20,10,50,101300,0,0,0,{ghi},{share * w.Dni:0.#},{share * w.Dhi:0.#},0,0,0,0,180,1.5\n"));
            }
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "RalneDexModules_" + Guid.NewGuid().ToString("N") + ".epw");
            System.IO.File.WriteAllText(file, text.ToString());
            return file;
        }

        // The same plant with a year from an EPW file that has 80 % of the clear sky.
        [Fact]
        public void GroundPlantYieldsLessWithACloudierEpwYear()
        {
            var clear = new PvDefinition { Site = PvSite.Ground, Width = 30, Length = 30 };
            string file = Epw(clear, 0.8);
            try
            {
                var epw = new PvDefinition { Site = PvSite.Ground, Width = 30, Length = 30, WeatherFile = file };
                Assert.True(PvWeather.For(epw).Measured);
                double ratio = PvDesigner.Design(epw).Year.SpecificYield / PvDesigner.Design(clear).Year.SpecificYield;
                // Scaling every irradiance to 0.8 should bring the yield ratio near 0.8.
                Assert.InRange(ratio, 0.7, 0.9);
            }
            finally { System.IO.File.Delete(file); }
            file = Epw(clear, 1, unknownHour: 4000);
            try { Assert.Throws<ArgumentException>(() => PvWeather.Load(file, 2026)); }
            finally { System.IO.File.Delete(file); }
        }
    }
}
