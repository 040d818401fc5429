/*
 * Computes where PV modules go on the selected roof faces and returns one PvTable record per
 * module or rack table, stopping once about 20000 records exist. Positions walks the surfaces in
 * order and sends each one to Raised or Parallel. Raised handles flat faces marked for raised
 * mounting, except under dual-axis mounts, and sets racked tables in rows on a horizontal frame
 * built from the mounting azimuth. Parallel handles every other face and tiles single modules
 * flush in the face's own plane. Both project the outline and holes to 2D and test each candidate
 * rectangle with Fits, which combines an even-odd point test with segment clipping against the
 * footprint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralneDex.SolarField;

namespace ralneDex.SolarPv
{
    /// <summary>Places the modules on the selected roof faces.</summary>
    public static class PvRoofLayout
    {
        /// <summary>
        /// Converts degrees to radians; dividing by it converts radians back to degrees.
        /// </summary>
        private const double Rad = System.Math.PI / 180.0;

        public static List<PvTable> Positions(PvDefinition f)
        {
            var result = new List<PvTable>();
            // The 20000 cap is checked here and again inside both layout methods, so a later face
            // can get only part of its modules or none.
            for (int i = 0; i < f.Surfaces.Count && result.Count < 20000; i++)
            {
                PvSurface surface = f.Surfaces[i];
                // An outline with fewer than three points encloses no area.
                if (surface.Outline.Count < 3) { continue; }
                if (f.RaisedOnFlatRoof && PvTracking.IsFlat(surface) && f.Mount != PvMount.DualAxis)
                {
                    Raised(f, i, result);
                }
                else
                {
                    Parallel(f, i, result);
                }
            }
            return result;
        }

        /// <summary>Two directions in the roof plane and the direction of the outward normal.</summary>
        public static void Axes(PvSurface surface, out Vec3 u, out Vec3 v, out Vec3 n)
        {
            // u = Z × n is horizontal in the roof plane and v = n × u climbs the slope: n = (0,
            // −s, c) gives u = (1, 0, 0) and v = (0, c, s). On a flat face Z × n is about zero, so
            // u falls back to X and v becomes Y.
            n = surface.Normal.ToVector().Unit();
            Vec3 horizontal = new Vec3(0, 0, 1).Cross(n);
            u = horizontal.Length > 1e-6 ? horizontal.Unit() : new Vec3(1, 0, 0);
            v = n.Cross(u).Unit();
        }

        // -- A face parallel to the slope -------------------------------------

        private static void Parallel(PvDefinition f, int index, List<PvTable> result)
        {
            Vec3 u, v, n; Axes(f.Surfaces[index], out u, out v, out n);
            // Faces whose normal is near horizontal or points downward get no modules.
            if (n.Z <= 0.05) { return; }
            double ax = f.ModuleAlong, ac = f.ModuleAcross;
            Vec3 origin = f.Surfaces[index].Outline[0].ToVector();
            // Local 2D coordinates are measured from the first outline vertex along u and v, so
            // every grid position maps back through origin + u·x + v·y.
            Func<Vec3, double[]> local = p => new double[] { (p - origin).Dot(u), (p - origin).Dot(v) };
            List<double[]> outline = f.Surfaces[index].Outline.Select(p => local(p.ToVector())).ToList();
            List<List<double[]>> holes = f.Surfaces[index].Holes.Select(h => h.Select(p => local(p.ToVector())).ToList()).ToList();
            // n.Z is clamped to [−1, 1] because rounding can push it just past 1, which would make
            // Acos return NaN.
            double tilt = Math.Acos(Math.Max(-1.0, Math.Min(1.0, n.Z))) / Rad;
            // Azimuth runs clockwise from +Y toward +X: n = (0, −s, c) gives Atan2(0, −s) = 180. A
            // flat face has no direction and is given 180.
            double azimuth = Math.Sqrt(n.X * n.X + n.Y * n.Y) > 1e-6 ? (Math.Atan2(n.X, n.Y) / Rad + 360) % 360 : 180;
            double minU = outline.Min(p => p[0]), maxU = outline.Max(p => p[0]);
            double minV = outline.Min(p => p[1]), maxV = outline.Max(p => p[1]);
            List<double[]> bestRows = null;
            // Tries 36 grid origins, shifting the start by sixths of the pitch (module plus 0.02
            // gap) in each direction, and keeps the grid with the most fitting modules; on a tie
            // the earlier grid stays because the test is strict. With ax = 1.7 the pitch is 1.72,
            // so phase 3 moves the first column by 0.86.
            for (int phase = 0; phase < 6; phase++)
                for (int offset = 0; offset < 6; offset++)
                {
                    var rows = new List<double[]>();
                    int index2 = 0;
                    // index2 advances on every row step, including rows where nothing fits, so
                    // stored row numbers can have gaps.
                    for (double y = minV + f.Margin + ac / 2 + offset * (ac + 0.02) / 6; y <= maxV - f.Margin - ac / 2 + 1e-9; y += ac + 0.02, index2++)
                    {
                        for (double x = minU + f.Margin + ax / 2 + phase * (ax + 0.02) / 6; x <= maxU - f.Margin - ax / 2 + 1e-9; x += ax + 0.02)
                            if (Fits(outline, holes, x, y, ax / 2, ac / 2, f.Margin))
                                rows.Add(new double[] { x, y, index2 });
                    }
                    if (bestRows == null || rows.Count > bestRows.Count) { bestRows = rows; }
                }
            if (bestRows == null) { return; }
            foreach (double[] p in bestRows)
            {
                if (result.Count >= 20000) { return; }
                // Maps the local centre back to model space and lifts it RoofGap along the normal.
                Vec3 centre = origin + u * p[0] + v * p[1] + n * f.RoofGap;
                result.Add(new PvTable { X = Math.Round(centre.X, 4), Y = Math.Round(centre.Y, 4), Z = Math.Round(centre.Z, 4),
                    Row = (int)p[2], Group = index, Along = 1, Across = 1, Tilt = tilt, Azimuth = azimuth });
            }
        }

        // -- A flat roof with raised modules ----------------------------------

        private static void Raised(PvDefinition f, int index, List<PvTable> result)
        {
            PvSurface surface = f.Surfaces[index];
            PvMounting d = f.Mounting;
            // wc is the table depth: Across modules side by side.
            double wc = d.Across * f.ModuleAcross;
            double azimuth = f.Mount == PvMount.SingleAxis ? d.Azimuth + 90 : d.Azimuth;
            // alongDir is the horizontal unit vector of the azimuth and rowDir is perpendicular to
            // it; for 180 they are (0, −1, 0) and (−1, 0, 0). Tables extend along rowDir, and
            // successive rows step along alongDir.
            Vec3 alongDir = new Vec3(Math.Sin(azimuth * Rad), Math.Cos(azimuth * Rad), 0);
            Vec3 rowDir = new Vec3(Math.Cos(azimuth * Rad), -Math.Sin(azimuth * Rad), 0);
            // Plan depth of one table: 2.2 deep at 10 degrees tilt gives 2.2·cos 10° ≈ 2.167, and
            // an east-west pair back to back with 0.10 between them needs 4.433.
            double projected = f.Mount == PvMount.SingleAxis ? wc : wc * Math.Cos(d.Tilt * Rad);
            double row = f.Mount == PvMount.EastWest ? 2 * projected + 0.10 : projected;
            double pitch = d.PitchAlong;
            // Every table stands on the average outline height, so a sloped "flat" face is treated
            // as level.
            double roofZ = surface.Outline.Average(p => p.Z);
            // Projections here are absolute, not relative to a vertex, so the centre can be
            // rebuilt directly from rowDir and alongDir while Z comes from roofZ.
            Func<Vec3, double[]> local = p => new double[] { p.Dot(rowDir), p.Dot(alongDir) };
            List<double[]> outline = surface.Outline.Select(p => local(p.ToVector())).ToList();
            List<List<double[]>> holes = surface.Holes.Select(h => h.Select(p => local(p.ToVector())).ToList()).ToList();
            double minU = outline.Min(p => p[0]), maxU = outline.Max(p => p[0]);
            double minV = outline.Min(p => p[1]), maxV = outline.Max(p => p[1]);
            int row2 = 0;
            // Row centres step by d.Pitch; row2 counts every step, including rows where nothing
            // was placed.
            for (double groupCentre = minV + f.Margin + row / 2; groupCentre <= maxV - f.Margin - row / 2 + 1e-9; groupCentre += d.Pitch)
            {
                for (double ou = minU + f.Margin; ou < maxU - f.Margin && result.Count < 20000; )
                {
                    int n = d.Along;
                    // Shrinks the table from d.Along modules until its footprint fits; the
                    // footprint starts at ou, has half length n·ModuleAlong/2 and half depth
                    // row/2.
                    while (n > 0 && !Fits(outline, holes, ou + n * f.ModuleAlong / 2, groupCentre, n * f.ModuleAlong / 2, row / 2, f.Margin)) { n--; }
                    // When not even one module fits, slides a quarter module along and tries
                    // again.
                    if (n == 0) { ou += f.ModuleAlong / 4; continue; }
                    double half = ou + n * f.ModuleAlong / 2;
                    int orientations = f.Mount == PvMount.EastWest ? 2 : 1;
                    for (int orientation = 0; orientation < orientations; orientation++)
                    {
                        // East-west pairs sit ±(projected/2 + 0.05) either side of the row centre
                        // and face opposite ways, with group ids 2·index and 2·index + 1.
                        double shift = orientations == 2 ? (projected / 2 + 0.05) * (orientation == 0 ? 1 : -1) : 0;
                        // Tilted tables rise by half their depth times sin(tilt) above Height: 2.2
                        // at 10 degrees adds about 0.191. Single-axis tables use Height directly
                        // and are stored with tilt 0.
                        double hub = f.Mount == PvMount.SingleAxis ? d.Height : d.Height + wc / 2 * Math.Sin(d.Tilt * Rad);
                        Vec3 centre = rowDir * half + alongDir * (groupCentre + shift);
                        result.Add(new PvTable { X = Math.Round(centre.X, 4), Y = Math.Round(centre.Y, 4), Z = Math.Round(roofZ + hub, 4),
                            Row = row2, Group = orientations == 2 ? 2 * index + orientation : index,
                            Along = n, Across = d.Across,
                            Tilt = f.Mount == PvMount.SingleAxis ? 0 : d.Tilt,
                            Azimuth = f.Mount == PvMount.EastWest ? (azimuth + orientation * 180) % 360 : d.Azimuth });
                    }
                    // The next table starts after this one's length plus the PitchAlong gap.
                    ou += n * f.ModuleAlong + pitch;
                }
                row2++;
            }
        }

        // -- Footprint inside the outline, outside the openings ---------------

        private static bool Fits(List<double[]> outline, List<List<double[]>> holes, double x, double y, double a, double b, double margin)
        {
            // Half sizes grow by the margin and shrink by 1e-6, so an edge lying exactly on the
            // grown border does not count as a crossing.
            double ma = a + margin - 1e-6, mb = b + margin - 1e-6;
            if (!Contains(outline, x, y)) { return false; }
            if (Crosses(outline, x, y, ma, mb)) { return false; }
            // An opening rejects the footprint when the centre lies in it or any of its edges
            // reaches into the footprint.
            foreach (List<double[]> h in holes) { if (Contains(h, x, y) || Crosses(h, x, y, ma, mb)) { return false; } }
            return true;
        }

        /// <summary>
        /// Even-odd ray cast toward +x: each edge that straddles y and meets the ray to the right
        /// toggles inside. The straddle test guarantees yi ≠ yj before the division.
        /// </summary>
        private static bool Contains(List<double[]> polygon, double x, double y)
        {
            bool inside = false; int j = polygon.Count - 1;
            for (int i = 0; i < polygon.Count; j = i++)
            {
                double xi = polygon[i][0], yi = polygon[i][1], xj = polygon[j][0], yj = polygon[j][1];
                if ((yi > y) != (yj > y) && x < (xj - xi) * (y - yi) / (yj - yi) + xi) { inside = !inside; }
            }
            return inside;
        }

        /// <summary>Does any border of the footprint cross any edge of the polygon.</summary>
        private static bool Crosses(List<double[]> polygon, double x, double y, double a, double b)
        {
            // Clips each polygon edge, from vertex j to vertex i with t in [0, 1], against the
            // four slabs of the footprint. A non-empty remaining interval means some part of the
            // edge lies in or on the rectangle, so an edge lying wholly inside the footprint also
            // returns true.
            int j = polygon.Count - 1;
            for (int i = 0; i < polygon.Count; j = i++)
            {
                double ax = polygon[j][0] - x, ay = polygon[j][1] - y;
                double bx = polygon[i][0] - polygon[j][0], by = polygon[i][1] - polygon[j][1];
                double from = 0, to = 1;
                if (Clip(-bx, ax + a, ref from, ref to) && Clip(bx, a - ax, ref from, ref to)
                    && Clip(-by, ay + b, ref from, ref to) && Clip(by, b - ay, ref from, ref to) && from <= to)
                { return true; }
            }
            return false;
        }

        /// <summary>
        /// p is the edge direction component toward a boundary and q is the room to it. p near 0
        /// means the edge runs parallel to the boundary and is kept only if it lies on the inner
        /// side; negative p raises the entry parameter and positive p lowers the exit. Crosses
        /// checks from ≤ to at the end.
        /// </summary>
        private static bool Clip(double p, double q, ref double from, ref double to)
        {
            if (Math.Abs(p) < 1e-12) { return q >= 0; }
            double t = q / p;
            if (p < 0) { from = Math.Max(from, t); } else { to = Math.Min(to, t); }
            return true;
        }
    }
}
