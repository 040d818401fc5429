using System;
using System.Collections.Generic;
using System.Linq;

namespace ralneDex.SolarField
{
    /// <summary>
    /// Everything the solar report needs, computed once. The report works on a copy of the
    /// field, so it is isolated from a live simulation.
    /// </summary>
    public sealed class ReportData
    {
        public sealed class Hour
        {
            public double Time;
            public SolarResult Result;
        }
        public sealed class Month
        {
            public int Number;
            public DateTime Day;
            public double DayIrradiation;  // irradiation over the averaged day
            public double DayEnergy;       // energy over the averaged day
            public double MonthEnergy;     // energy over the month
            public double Efficiency;      // energy / (irradiation × mirror area)
            public double NoonPower;       // power at solar noon
        }
        /// <summary>Grid of the optical efficiency: 7 elevations × 8 azimuths, in degrees.</summary>
        public static readonly double[] Elevations = { 5, 15, 30, 45, 60, 75, 89 };
        public static readonly double[] Azimuths = { 0, 45, 90, 135, 180, 225, 270, 315 };
        /// <summary>The averaged day of each month.</summary>
        private static readonly int[] AverageDays = { 17, 16, 16, 15, 15, 11, 17, 16, 15, 15, 14, 10 };

        public FieldDefinition Field;    // the (frozen) field used for the computation
        public List<Heliostat> Aimed;    // its heliostats at the design point
        public SolarResult Design;       // flux distribution at the design point
        public double Sunrise, Sunset;   // hours of the analysed day
        public double DayEnergy;         // energy for the selected day
        public List<DaySample> DayCurve; // every 15 min over 24 h (0 at night)
        public List<Hour> Hours = new List<Hour>(); // the hours of the selected day
        public double AnnualEnergy;        // energy over the year (sum of the months)
        public double AnnualIrradiation;   // irradiation over the year (sum of the months)
        public int TableSize;              // sun positions solved for the annual evaluation
        public List<Tuple<DateTime, List<DaySample>>> Seasons = new List<Tuple<DateTime, List<DaySample>>>();
        public List<Month> Months = new List<Month>();
        public List<Tuple<int, double>> Noon = new List<Tuple<int, double>>(); // day of year; power at solar noon
        public double[,] Efficiency = new double[Elevations.Length, Azimuths.Length]; // optical efficiency

        public static ReportData Compute(FieldDefinition f, Action<string, double> progress = null,
            System.Threading.CancellationToken cancel = default)
        {
            if (f.Heliostats.Count == 0) throw new ArgumentException(SolarText.T("Das Feld hat keine Heliostaten.", Lang.Tr("The field has no heliostats.")));
            // The XML round trip builds an independent copy, so edits to the live field while the
            // report runs cannot change its figures.
            f = FieldDefinition.FromXml(f.ToXml());
            ReportData d = new ReportData();
            d.Field = f;
            FluxSolver solver = new FluxSolver(f);
            // Cell size is the coarsest of pixel size, receiver circumference / 96 and receiver
            // length / 32. It is never finer than PixelSize. Example: pixel 0.1, diameter 8,
            // length 16 gives max(0.1, 0.26, 0.5) = 0.5.
            double stepTime = Math.Max(f.PixelSize, Math.Max(f.ReceiverDiameter * Math.PI / 96.0, f.ReceiverLength / 32.0));
            // Each call yields fresh heliostats that carry only X, Y and Ring, so no aiming state
            // from one solve leaks into another.
            Func<List<Heliostat>> tracked = delegate
            {
                return f.Heliostats.Select(delegate(Heliostat h)
                {
                    Heliostat c = new Heliostat(); c.X = h.X; c.Y = h.Y; c.Ring = h.Ring; return c;
                }).ToList();
            };
            List<Heliostat> heliostats = tracked();

            double done = 0, total = 0;
            string section = "";
            Action<string> step = delegate(string name) { section = name; if (progress != null) progress(section, done / total); };
            Action tick = delegate { done++; if (progress != null) progress(section, done / total); };

            // --- schedule of the analysed day: 96 points every 15 min, the solar positions are
            // evaluated first so that the progress reflects the remaining work ---
            SolarSeries.Daylight(f, f.Date, out d.Sunrise, out d.Sunset);
            List<Tuple<double, SunState, bool>> schedule = new List<Tuple<double, SunState, bool>>();
            for (int i = 0; i < 96; i++)
            {
                double h = i / 4.0;
                SunState sun = SunPosition.At(f.Date.Date.AddHours(h - f.UtcOffset), f.Latitude, f.Longitude);
                // Only whole hours from the first full hour after sunrise up to sunset are listed
                // as report hours.
                bool select = i % 4 == 0 && h >= Math.Ceiling(d.Sunrise) && h <= d.Sunset;
                schedule.Add(Tuple.Create(h, sun, select));
            }
            // Design point counts 4 (3 added plus one tick). The schedule term must use the same
            // test as the day loop, elevation above 0.5° or selected, or the progress fraction
            // will not reach 1.
            total = 4 // design point
                + schedule.Count(delegate(Tuple<double, SunState, bool> s) { return s.Item3 || s.Item2.Elevation > 0.5; })
                + SunTable.Size(f)
                + Elevations.Length * Azimuths.Length;
            done = 0;

            // --- design point and design day ---
            step(SolarText.T("Auslegungspunkt", Lang.Tr("Design point")));
            d.Aimed = tracked();
            // The design point is solved at PixelSize, which is never coarser than stepTime,
            // unlike the other solves.
            d.Design = solver.Solve(d.Aimed, f.DesignTimeUtc(), f.PixelSize, 48, cancel);
            done += 3; tick();

            step(SolarText.T("Auslegungstag", Lang.Tr("Design day")));
            d.DayCurve = new List<DaySample>();
            foreach (Tuple<double, SunState, bool> s in schedule)
            {
                DaySample sample = new DaySample { Hour = s.Item1, SunElevation = s.Item2.Elevation };
                bool above = s.Item2.Elevation > 0.5;
                if (above || s.Item3)
                {
                    // Selected hours below 0.5° are still solved so the hour list is complete, but
                    // their curve power stays 0.
                    SolarResult r = solver.Solve(heliostats, f.Date.Date.AddHours(s.Item1 - f.UtcOffset), stepTime, 20, cancel);
                    if (above)
                    {
                        sample.Power = r.Power;
                        sample.ShadingBlockingLoss = 1 - r.Unshaded * r.Unblocked;
                    }
                    if (s.Item3) d.Hours.Add(new Hour { Time = s.Item1, Result = r });
                    tick();
                }
                d.DayCurve.Add(sample);
            }
            // Samples are 15 min apart, so the power sum × 0.25 h gives energy, scaled by 1e6.
            d.DayEnergy = d.DayCurve.Sum(delegate(DaySample s) { return s.Power; }) * 0.25 / 1e6;

            // --- sun positions of the year and their powers ---
            step(SolarText.T("Sonnenstände über das Jahr", Lang.Tr("Sun positions over the year")));
            SunTable table = new SunTable(f, heliostats, stepTime, 20, cancel, delegate { tick(); });
            d.TableSize = table.Count;

            // --- curves: the 21st of the season months (or the selected day), average days for the months ---
            Func<DateTime, double, List<DaySample>> power = delegate(DateTime date, double stepHours)
            {
                List<DaySample> curve = new List<DaySample>();
                // The bound just below 24 keeps exactly 24 / stepHours samples if the step
                // accumulates rounding.
                for (double h = 0; h < 23.999999; h += stepHours)
                {
                    DateTime u = date.Date.AddHours(h - f.UtcOffset);
                    SunState sun = SunPosition.At(u, f.Latitude, f.Longitude);
                    curve.Add(new DaySample { Hour = h, SunElevation = sun.Elevation,
                        Power = table.Power(sun, f.IrradianceAt(sun, u)) });
                }
                return curve;
            };
            Func<DateTime, double> noonPower = delegate(DateTime date)
            {
                DateTime u = SunPosition.SolarNoon(date, f.Longitude);
                SunState sun = SunPosition.At(u, f.Latitude, f.Longitude);
                return table.Power(sun, f.IrradianceAt(sun, u)) / 1e6;
            };
            foreach (int m in new[] { 3, 6, 9, 12 })
            {
                DateTime day = new DateTime(f.Date.Year, m, 21);
                // On the chosen day, every other 15-min sample reproduces the 30-min grid of
                // power(day, 0.5) without another evaluation.
                d.Seasons.Add(Tuple.Create(day, day == f.Date.Date
                    ? d.DayCurve.Where(delegate(DaySample s, int i) { return i % 2 == 0; }).ToList() // same grid
                    : power(day, 0.5)));
            }
            for (int m = 1; m <= 12; m++)
            {
                Month month = new Month { Number = m, Day = new DateTime(f.Date.Year, m, AverageDays[m - 1]) };
                month.DayEnergy = power(month.Day, 0.25).Sum(delegate(DaySample s) { return s.Power; }) * 0.25 / 1e6;
                for (double h = 0; h < 24; h += 0.25)
                {
                    DateTime u = month.Day.AddHours(h - f.UtcOffset);
                    SunState sun = SunPosition.At(u, f.Latitude, f.Longitude);
                    // Irradiance counts only while the sun is above 0.5°, matching the threshold
                    // of the day curve.
                    if (sun.Elevation > 0.5) month.DayIrradiation += f.IrradianceAt(sun, u) * 0.25 / 1000;
                }
                int days = DateTime.DaysInMonth(f.Date.Year, m);
                // The averaged day stands for every day of the month.
                month.MonthEnergy = month.DayEnergy * days;
                double area = f.MirrorArea * f.Heliostats.Count;
                // DayEnergy is scaled by 1e6 and irradiation by 1000, so the × 1000 brings both to
                // one scale. Months with no irradiation give 0 instead of dividing by zero.
                month.Efficiency = month.DayIrradiation > 0 ? (month.DayEnergy * 1000) / (month.DayIrradiation * area) : 0;
                month.NoonPower = noonPower(month.Day);
                d.Months.Add(month);
                d.AnnualEnergy += month.MonthEnergy;
                d.AnnualIrradiation += month.DayIrradiation * days;
            }
            DateTime firstDay = new DateTime(f.Date.Year, 1, 1);
            // Every fifth day, and the last day is always added. 365 days gives 0, 5, …, 360, 364,
            // and 366 days gives …, 360, 365. Day + 1 makes it 1-based.
            for (int day = 0, count = DateTime.IsLeapYear(f.Date.Year) ? 366 : 365; day < count;
                day = day == count - 1 ? count : Math.Min(count - 1, day + 5))
                d.Noon.Add(Tuple.Create(day + 1, noonPower(firstDay.AddDays(day))));

            // --- optical efficiency over elevation and azimuth ---
            step(SolarText.T("Wirkungsgradtabelle", Lang.Tr("Efficiency table")));
            for (int e = 0; e < Elevations.Length; e++)
                for (int a = 0; a < Azimuths.Length; a++)
                {
                    double elev = Elevations[e] * Math.PI / 180, az = Azimuths[a] * Math.PI / 180;
                    // Azimuth is measured from +Y toward +X, and Z points up.
                    SunState sun = new SunState { Azimuth = Azimuths[a], Elevation = Elevations[e],
                        Direction = new Vec3(Math.Cos(elev) * Math.Sin(az), Math.Cos(elev) * Math.Cos(az), Math.Sin(elev)) };
                    // A fixed irradiance of 1000 keeps the table independent of the weather model.
                    d.Efficiency[e, a] = solver.Solve(heliostats, sun, 1000, f.DesignTimeUtc(), stepTime, 20, cancel).OpticalEfficiency;
                    tick();
                }

            return d;
        }
    }
}
