using System.Threading;
using System.Windows.Forms;
using ralneDex;

namespace ralneDex.SolarField
{
    /// <summary>A designed field and the numbers behind it.</summary>
    public sealed class FieldDesign
    {
        public List<Heliostat> Heliostats;
        public SolarResult Result;
        public int Candidates;                         // positions that fit, before a count or power question trimmed them.
        public double SpacingFactor;                   // of the blocking-free spacing.
        public double Widening = 1;                    // uniform stretch of the whole layout, 1 = unstretched.
        public List<string> Notes = [];
        public List<DaySample> Day;
        /// <summary>
        /// One line per widening tried, with count, daily energy and energy per heliostat.
        /// </summary>
        public List<string> Trials = [];
    }

    /// <summary>Lays out a heliostat field in staggered rings around the tower and sizes it to the requested count or power.</summary>
    public static class FieldDesigner
    {
        /// <summary>
        /// Checked only between rings, so the list can exceed it by up to one ring.
        /// </summary>
        private const int CandidateLimit = 8000;

        /// <summary>
        /// Spacing factors tried from loose to tight. At 0 only the staggered minimum step remains.
        /// </summary>
        private static readonly double[] Factors = [1, 0.75, 0.5, 0.25, 0];
        /// <summary>
        /// Stretches of the pitch, tried only when OptimizeSpacing is set.
        /// </summary>
        private static readonly double[] Widenings = [1, 1.2, 1.4, 1.65, 1.95];

        /// <summary>Radius of the first ring: the given minimum, or three quarters of the receiver height above the pivots,
        /// at least clear of the tower.</summary>
        public static double FirstRadius(FieldDefinition f)
        {
            // Defaults give a pitch of 7.5 + 0.6 = 8.1 m and a first radius of max(0.75 × 76.5, 3
            // + 8.1) = 57.375 m.
            double pitch = f.SweepDiameter + f.Separation;
            return f.MinRadius > 0
                ? f.MinRadius
                : Math.Max(0.75 * (f.ReceiverHeightAboveGround - f.PivotHeight), f.TowerDiameter / 2 + pitch);
        }

        /// <summary>Candidate positions in staggered rings around the tower, inside the field; the ring steps grow with the
        /// blocking distance scaled by the spacing factor, and the ring count restarts once the rings spread wide enough.</summary>
        public static List<Heliostat> Positions(FieldDefinition f, double factor, double widening = 1)
        {
            double pitch = (f.SweepDiameter + f.Separation) * widening;
            // Radial step at which staggered neighbours form equilateral triangles: 8.1 × cos 30°
            // ≈ 7.01 m.
            double minStep = pitch * Math.Cos(Math.PI / 6);
            double rise = f.ReceiverHeightAboveGround - f.PivotHeight + f.MirrorHeight / 2;
            // Capped at 0.8 so 1 − slope stays at least 0.2 and the blocking distance stays
            // finite. Defaults give 4.5 / 78.75 ≈ 0.057.
            double slope = Math.Min(0.8, f.MirrorHeight / Math.Max(f.MirrorHeight, rise));
            // Mirror centres stay this far from the centre-origin field edges, so the whole sweep
            // circle is inside.
            double halfWidth = f.Width / 2 - f.SweepDiameter / 2;
            double halfLength = f.Length / 2 - f.SweepDiameter / 2;
            // Distance from the tower to the farthest possible field point. Rings beyond it can
            // hold no position.
            double reach = Math.Sqrt(Math.Pow(f.Width / 2 + Math.Abs(f.TowerX), 2) + Math.Pow(f.Length / 2 + Math.Abs(f.TowerY), 2));
            List<Heliostat> positions = [];
            double radius = Math.Max(FirstRadius(f), pitch);
            // Defaults give ⌊2π × 57.375 / 8.1⌋ = 44 positions on the first ring.
            int perRing = Math.Max(1, (int)Math.Floor(2 * Math.PI * radius / pitch));
            int ring = 0, inZone = 0;
            while (radius <= reach && positions.Count < CandidateLimit)
            {
                double step = 2 * Math.PI / perRing;
                // Every other ring within a zone is shifted by half a step, giving the stagger.
                double offset = inZone % 2 == 0 ? 0 : step / 2;
                for (int k = 0; k < perRing; k++)
                {
                    double angle = k * step + offset;
                    // Angle 0 points along +Y and grows towards +X, the same convention as the
                    // receiver columns.
                    double x = f.TowerX + radius * Math.Sin(angle);
                    double y = f.TowerY + radius * Math.Cos(angle);
                    // A ring is counted even when the field edge drops all of its positions.
                    if (Math.Abs(x) <= halfWidth && Math.Abs(y) <= halfLength)
                        positions.Add(new Heliostat { X = Math.Round(x, 3), Y = Math.Round(y, 3), Ring = ring });
                }
                double rows = radius * step / 2 < f.MirrorWidth ? 1 : 2;
                // First ring at defaults: 57.375 × 0.057 / 0.943 ≈ 3.48 m. This is below the 7.01
                // m minimum step, so the minimum step decides near the tower.
                double blocking = factor * radius * slope / (rows * (1 - slope));
                double next = radius + Math.Max(minStep, blocking);
                ring++;
                inZone++;
                // Once neighbours on a ring are two pitches apart, a new zone starts. It begins at
                // least one pitch out, is refilled at one pitch spacing and restarts the stagger.
                if (next * step >= 2 * pitch)
                {
                    next = Math.Max(next, radius + pitch);
                    perRing = Math.Max(1, (int)Math.Floor(2 * Math.PI * next / pitch));
                    inZone = 0;
                }
                radius = next;
            }
            return positions;
        }

        /// <summary>Designs the field: tries the widenings, keeps the layout with the most energy per heliostat that meets the
        /// demand, and evaluates it at the design time.</summary>
        public static FieldDesign Design(FieldDefinition f, CancellationToken cancel = default, Action<string> progress = null)
        {
            string problem = f.Check();
            if (problem is not null) throw new ArgumentException(problem);

            FieldDesign found = null;
            double best = 0;
            bool fulfilled = false;
            List<string> trials = [];
            // Without spacing optimisation only the unstretched layout is tried.
            foreach (double widening in f.OptimizeSpacing ? Widenings : [1])
            {
                progress?.Invoke(SolarText.T("Abstände × ", Lang.Tr("Spacing × ")) + widening.ToString("0.##"));
                FieldDesign layout = DesignAt(f, widening, out bool met, cancel, progress);
                if (layout is not null)
                {
                    layout.Day = DayProfile(f, layout.Heliostats, 1, cancel);
                    // Samples are one hour apart, so summing watts gives Wh, and dividing by 1000
                    // gives kWh.
                    double daily = layout.Day.Sum(d => d.Power) / 1000; // kWh
                    double perHeliostat = daily / layout.Heliostats.Count; // kWh
                    trials.Add("× " + widening.ToString("0.##") + ": " + layout.Heliostats.Count + SolarText.T(" Heliostaten, ", Lang.Tr(" heliostats, "))
                        + (daily / 1000).ToString("0.0") + SolarText.T(" MWh/Tag, ", Lang.Tr(" MWh/day, ")) + perHeliostat.ToString("0")
                        + SolarText.T(" kWh je Heliostat", Lang.Tr(" kWh per heliostat")) + (met ? "" : SolarText.T(" (Vorgabe nicht erfüllt)", Lang.Tr(" (target not met)"))));
                    // Meeting the demand beats missing it. With equal standing, more energy per
                    // heliostat wins. The first layout is always kept.
                    if (found is null || (met && !fulfilled) || (met == fulfilled && perHeliostat > best))
                    {
                        found = layout;
                        best = perHeliostat;
                        fulfilled = met;
                    }
                    if (!met) break; // further relaxation only gives up more.
                }
            }
            // Reached only when no pass produced any layout.
            if (found is null)
                throw new ArgumentException(SolarText.T("Im Feld hat kein Heliostat Platz (Feldmaße, Turmabstand und Spiegelgröße prüfen).",
                    Lang.Tr("No heliostat fits into the field (check field size, tower distance and mirror size).")));
            found.Trials = trials;
            if (found.SpacingFactor < 1)
                found.Notes.Add(SolarText.T("Ringabstände auf ", Lang.Tr("Ring distances reduced to ")) + (found.SpacingFactor * 100).ToString("0") + SolarText.T(" % der verdeckungsfreien Abstände verkleinert.",
                    Lang.Tr(" % of the blocking-free distances.")));

            progress?.Invoke(SolarText.T("Ergebnis berechnen", Lang.Tr("Computing the result")));
            FluxSolver solver = new(f);
            found.Result = solver.Solve(found.Heliostats, f.DesignTimeUtc(), f.PixelSize, 48, cancel);
            int driveLimited = found.Heliostats.Count(h => h.Limited);
            if (driveLimited > 0) found.Notes.Add(driveLimited + SolarText.T(" Heliostaten erreichen die Sollrichtung nicht (Drehbereich).",
                Lang.Tr(" heliostats cannot reach their direction (drive range).")));
            return found;
        }

        /// <summary>One pass of the design at a given widening: tries the spacing factors from loose to tight and returns the
        /// first layout that meets the demand, otherwise the one that comes closest; null when a widened layout falls short.</summary>
        private static FieldDesign DesignAt(FieldDefinition f, double widening, out bool fulfilled, CancellationToken cancel, Action<string> progress)
        {
            fulfilled = false;
            FluxSolver solver = new(f);
            DateTime designTime = f.DesignTimeUtc();
            SunState designSun = SunPosition.At(designTime, f.Latitude, f.Longitude);
            // Checked before any layout is built, so a low design sun throws an exception for
            // every widening.
            if (designSun.Elevation < 5)
                throw new ArgumentException(SolarText.T("Zum Auslegungszeitpunkt steht die Sonne tiefer als 5°.",
                    Lang.Tr("At the design time the sun is lower than 5°.")));

            // Coarser receiver cells for ranking the candidates.
            double cell = Math.Max(f.PixelSize, Math.Max(f.ReceiverDiameter * Math.PI / 96, f.ReceiverLength / 32));
            FieldDesign best = null;
            double bestYield = 0;
            foreach (double factor in Factors)
            {
                SolarResult settle;
                List<int> ranked;
                List<Heliostat> candidates = Positions(f, factor, widening);
                if (candidates.Count == 0) continue;
                settle = solver.Solve(candidates, designTime, cell, 12, cancel);
                IEnumerable<int> order = Enumerable.Range(0, candidates.Count);
                // Surround fills inner rings first and ranks by coarse power within a ring.
                // Otherwise power alone decides.
                order = f.Arrangement switch
                {
                    FieldArrangement.Surround => order.OrderBy(i => candidates[i].Ring).ThenByDescending(i => settle.Heliostats[i].Power),
                    _ => order.OrderByDescending(i => settle.Heliostats[i].Power),
                };
                ranked = order.ToList();
                Func<int, List<Heliostat>> chosen = n => ranked.Take(n).Select(i => candidates[i]).ToList();

                FieldDesign found = new() { Candidates = candidates.Count, SpacingFactor = factor, Widening = widening };
                if (f.Sizing == FieldSizing.Count)
                {
                    // With too few candidates, all of them are taken and the pass counts as unmet.
                    fulfilled = candidates.Count >= f.Count;
                    found.Heliostats = chosen(Math.Min(f.Count, candidates.Count));
                    if (!fulfilled) found.Notes.Add(SolarText.T("Im Feld haben nur ", Lang.Tr("Only ")) + candidates.Count + SolarText.T(" Heliostaten Platz.",
                        Lang.Tr(" heliostats fit into the field.")));
                }
                else
                {
                    // The smallest number of mirrors, taken by decreasing power, that meets the target power.
                    double target = f.TargetPowerMW * 1e6;
                    // Decided on the coarse solve of all candidates.
                    fulfilled = settle.Power >= target;
                    if (!fulfilled)
                    {
                        found.Heliostats = chosen(candidates.Count);
                        found.Notes.Add(SolarText.T("Das Ziel ist im Feld nicht erreichbar: alle ", Lang.Tr("The target cannot be reached: all "))
                            + candidates.Count + SolarText.T(" Plätze belegt.", Lang.Tr(" positions used.")));
                    }
                    else
                    {
                        double small = 0;
                        int displayed = 0;
                        while (displayed < ranked.Count && small < target) small += settle.Heliostats[ranked[displayed++]].Power;
                        // Starts at the estimated count and steps by about 5 %, falling back to bisection once a step leaves the bracket.
                        int barrier = 0, lower = candidates.Count;
                        for (int trial = displayed; lower - barrier > 1;)
                        {
                            cancel.ThrowIfCancellationRequested();
                            // A step landing outside the open bracket is replaced by the midpoint.
                            // For example, 200 meets, then 190 fails, then 199 is tried.
                            int count = trial > barrier && trial < lower ? trial : (barrier + lower) / 2;
                            progress?.Invoke(SolarText.T("Leistung mit ", Lang.Tr("Power with ")) + count + SolarText.T(" Heliostaten", Lang.Tr(" heliostats")));
                            bool met = solver.Solve(chosen(count), designTime, f.PixelSize, 48, cancel).Power >= target;
                            if (met) lower = count;
                            else barrier = count;
                            // Step of about 5 %, at least one mirror.
                            trial = met ? count - Math.Max(1, count / 20) : count + Math.Max(1, count / 20);
                        }
                        found.Heliostats = chosen(lower);
                    }
                }
                if (fulfilled)
                {
                    best = found;
                    break; // the loosest factor meeting the demands.
                }
                // A widened layout that cannot reach the demand is given up.
                if (widening > 1) return null;
                // Among unmet unstretched layouts, count sizing keeps the most heliostats and
                // power sizing keeps the highest coarse power.
                if (best is null || (f.Sizing == FieldSizing.Count ? found.Heliostats.Count > best.Heliostats.Count : settle.Power > bestYield))
                {
                    best = found;
                    bestYield = settle.Power;
                }
            }
            return best;
        }

        /// <summary>The power and shading-blocking loss of the field over the design day, sampled every stepHours.</summary>
        public static List<DaySample> DayProfile(FieldDefinition f, IList<Heliostat> field, double stepHours = 0.5, CancellationToken cancel = default)
        {
            FluxSolver solver = new(f);
            double cell = Math.Max(f.PixelSize, Math.Max(f.ReceiverDiameter * Math.PI / 96, f.ReceiverLength / 32));
            // The solver gets fresh heliostats holding only position and ring, not the caller's
            // objects.
            List<Heliostat> copy = field.Select(h => new Heliostat { X = h.X, Y = h.Y, Ring = h.Ring }).ToList();
            List<DaySample> hours = [];
            // The bound stops accumulated rounding from adding a sample at 24 h. A step of 0.5
            // gives 48 samples, 1 gives 24. The step must be positive or the loop never ends.
            for (double t = 0; t < 23.999999; t += stepHours)
            {
                DateTime utc = f.Date.Date.AddHours(t - f.UtcOffset);
                SunState sun = SunPosition.At(utc, f.Latitude, f.Longitude);
                DaySample sample = new() { Hour = t, SunElevation = sun.Elevation };
                // Samples with the sun at 0.5° or lower keep zero power and zero loss.
                if (sun.Elevation > 0.5)
                {
                    SolarResult result = solver.Solve(copy, utc, cell, 20, cancel);
                    sample.Power = result.Power;
                    // For example, 0.95 unshaded and 0.9 unblocked give a loss of 0.145.
                    sample.ShadingBlockingLoss = 1 - result.Unshaded * result.Unblocked;
                }
                hours.Add(sample);
            }
            return hours;
        }
    }
}
