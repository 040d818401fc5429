using System;
using System.Collections.Generic;
using System.Linq;
using ralneDex.SolarField;

namespace ralneDex.SolarPv
{
    /// <summary>
    /// Fits table rows and columns into the area, a margin free on every side, and cuts the result
    /// down to the wanted number of modules (number of modules, wanted power).
    /// </summary>
    public static class PvLayout
    {
        private const double Rad = Math.PI / 180;

        /// <summary>Never lay out more tables than this.</summary>
        public const int TableLimit = 20000;

        /// <summary>As many table rows and columns as fit, left/right and back/front a margin free.</summary>
        public static List<PvTable> Positions(PvDefinition f)
        {
            // Roof sites have their own layout. All other sites are laid out as ground.
            if (f.Site == PvSite.Roof) return PvRoofLayout.Positions(f);
            return Ground(f);
        }

        /// <summary>Keeps, from the middle of the field outwards, only as many tables as hold the
        /// wanted number of modules; the last table needed is taken whole. The kept tables stay in
        /// their original order.</summary>
        public static List<PvTable> Select(PvDefinition f, List<PvTable> all)
        {
            if (f.Sizing == PvSizing.Fill || all.Count == 0) return all;
            // Rounds the module count up. The 1e-9 keeps an exact quotient from moving to the next
            // module.
            int wanted = f.Sizing == PvSizing.Modules ? f.Modules : (int)Math.Ceiling(f.PowerKwp * 1000 / f.Module.Power - 1e-9);

            double cx = all.Average(t => t.X), cy = all.Average(t => t.Y);
            // A floor of 1 m avoids division by zero for a single row or column.
            double halfWidth = Math.Max(1, all.Max(t => Math.Abs(t.X - cx)));
            double halfLength = Math.Max(1, all.Max(t => Math.Abs(t.Y - cy)));
            // The first key ranks tables by their larger share of the field's half size, so the
            // chosen block keeps the field's proportions. For example, with half sizes 50 and 20,
            // (25, 5) ranks 0.5 and (0, 12) ranks 0.6. Ties go to the table nearer the centre.
            List<PvTable> byReach = all.OrderBy(t => Math.Max(Math.Abs(t.X - cx) / halfWidth, Math.Abs(t.Y - cy) / halfLength))
                .ThenBy(t => (t.X - cx) * (t.X - cx) + (t.Y - cy) * (t.Y - cy)).ToList();

            List<PvTable> chosen = new List<PvTable>();
            int count = 0;
            foreach (PvTable t in byReach)
            {
                // The test comes before adding, so the last table is taken whole and the total may
                // pass the target. A target of zero or less selects nothing.
                if (count >= wanted) break;
                chosen.Add(t);
                count += t.Modules;
            }
            HashSet<PvTable> picked = new HashSet<PvTable>(chosen);
            return all.Where(picked.Contains).ToList();
        }

        private static List<PvTable> Ground(PvDefinition f)
        {
            PvMounting m = f.Mounting;
            double along = m.Along * f.ModuleAlong;                                  // along a row
            double across = m.Across * f.ModuleAcross;                               // across a row
            double halfWidth = f.Width / 2 - f.Margin, halfLength = f.Length / 2 - f.Margin;
            List<PvTable> result = new List<PvTable>();

            if (f.Mount == PvMount.DualAxis)
            {
                // A tracked table turns with the sun, so it needs the room of its diagonal both ways.
                double side = Math.Sqrt(along * along + across * across);
                double freeX = 2 * halfWidth - side, freeY = 2 * halfLength - side;
                // Here PitchAlong is the centre spacing. In the other mounts it is the free gap
                // between tables.
                int cols = Count(freeX, m.PitchAlong), rows = Count(freeY, m.Pitch);
                for (int row = 0; row < rows && result.Count < TableLimit; row++)
                    for (int col = 0; col < cols; col++)
                    {
                        double x = (col - (cols - 1) / 2.0) * m.PitchAlong;
                        double y = (row - (rows - 1) / 2.0) * m.Pitch;
                        result.Add(Table(f, x, y, f.Ground(x, y) + m.Height, row, 0, 0, 180));
                    }
                return result;
            }

            double azimuth = f.Mount == PvMount.SingleAxis ? m.Azimuth + 90 : m.Azimuth; // the row runs this way
            // u points to the azimuth and runs from row to row. v runs along the row.
            Vec3 u = new Vec3(Math.Sin(azimuth * Rad), Math.Cos(azimuth * Rad), 0);
            Vec3 v = new Vec3(Math.Cos(azimuth * Rad), -Math.Sin(azimuth * Rad), 0);
            double fixedDepth = f.Mount == PvMount.SingleAxis ? across : across * Math.Cos(m.Tilt * Rad);
            double depth = f.Mount == PvMount.EastWest ? 2 * fixedDepth + 0.1 : fixedDepth;
            double pitchAlong = along + m.PitchAlong;

            // Half extents of the area rectangle projected onto v and onto u.
            double halfDiag = Math.Abs(v.X) * halfWidth + Math.Abs(v.Y) * halfLength;
            double halfAcross = Math.Abs(u.X) * halfWidth + Math.Abs(u.Y) * halfLength;
            int rows2 = Count(2 * halfAcross - depth, m.Pitch);
            int cols2 = Count(2 * halfDiag - along, pitchAlong);

            for (int row = 0; row < rows2 && result.Count < TableLimit; row++)
            {
                double a = (row - (rows2 - 1) / 2.0) * m.Pitch;                         // from row to row
                for (int col = 0; col < cols2; col++)
                {
                    double b = (col - (cols2 - 1) / 2.0) * pitchAlong;                 // along the row
                    double x = v.X * b + u.X * a, y = v.Y * b + u.Y * a;               // across u, along v
                    // The grid spans the projected extents. For a turned azimuth, tables whose
                    // corners leave the area are skipped.
                    if (!Inside(x, y, v, u, along / 2, depth / 2, halfWidth, halfLength)) continue;

                    if (f.Mount == PvMount.EastWest)
                    {
                        // Two rows per post, tilted east and west.
                        double offset = fixedDepth / 2 + 0.05;
                        double lift = m.Height + across / 2 * Math.Sin(m.Tilt * Rad);
                        for (int side = 0; side < 2; side++)
                        {
                            double s = side == 0 ? 1 : -1;
                            double x2 = x + u.X * offset * s, y2 = y + u.Y * offset * s;
                            // Both halves share the row index and differ by Group. The second half
                            // faces the opposite way.
                            result.Add(Table(f, x2, y2, f.Ground(x2, y2) + lift, row, side,
                                m.Tilt, Wrap(azimuth + side * 180)));
                        }
                    }
                    else
                    {
                        // The table's middle stands half its raised depth above the mounting height.
                        double lift = f.Mount == PvMount.SingleAxis ? m.Height
                            : m.Height + across / 2 * Math.Sin(m.Tilt * Rad);
                        result.Add(Table(f, x, y, f.Ground(x, y) + lift, row, 0,
                            f.Mount == PvMount.SingleAxis ? 0 : m.Tilt, m.Azimuth));
                    }
                }
            }
            return result;
        }

        private static int Count(double free, double pitch) =>
            free < -1e-9 ? 0 : (int)Math.Floor(free / pitch + 1e-9) + 1;

        /// <summary>
        /// Maps any angle to [0, 360). For example, -90 gives 270.
        /// </summary>
        private static double Wrap(double angle) => ((angle % 360) + 360) % 360;

        /// <summary>True when the table's four corners lie inside the area less the margin.</summary>
        private static bool Inside(double x, double y, Vec3 u, Vec3 w, double a, double d, double halfWidth, double halfLength)
        {
            for (int da = -1; da <= 1; da += 2)
                for (int db = -1; db <= 1; db += 2)
                {
                    double cx = x + u.X * a * da + w.X * d * db;
                    double cy = y + u.Y * a * da + w.Y * d * db;
                    if (Math.Abs(cx) > halfWidth + 1e-6 || Math.Abs(cy) > halfLength + 1e-6) return false;
                }
            return true;
        }

        private static PvTable Table(PvDefinition f, double x, double y, double z, int row, int group,
            double tilt, double azimuth)
        {
            PvMounting m = f.Mounting;
            return new PvTable
            {
                X = Math.Round(x, 4), Y = Math.Round(y, 4), Z = Math.Round(z, 4),
                Row = row, Group = group, Along = m.Along, Across = m.Across,
                Tilt = tilt, Azimuth = azimuth
            };
        }
    }
}
