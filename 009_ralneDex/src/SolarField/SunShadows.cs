using System.Linq;

namespace ralneDex.SolarField
{

    /// <summary>
    /// The shadows the field, its tower and its receiver cast on their own ground, taken from
    /// a sun direction. The sun's rays go, orthographically, to the level zero; what comes out
    /// is the same geometry as the heliostats and the collector, only projected into the
    /// direction of the sun and clipped to the field rectangle.
    /// </summary>
    public static class SunShadows
    {

        /// <summary>Below this the day is black, and there is no shape to record.</summary>
        public const double LowestSun = 2.0;

        /// <summary>Polygons of ground, in the shape of what stands on it.</summary>
        public static System.Collections.Generic.List<System.Collections.Generic.List<Vec3>> Compute(FieldDefinition f, SunState sun,
            System.Collections.Generic.IEnumerable<FluxSolver.Mirror> mirrors)
        {
            var result = new System.Collections.Generic.List<System.Collections.Generic.List<Vec3>>();
            // Returns an empty list at low sun. This also keeps s.Z well away from zero for the
            // division below.
            if (sun.Elevation < LowestSun) return result;

            Vec3 s = sun.Direction;
            // Moves each point along the ray down to z = 0. Example: a point 10 m high with the
            // sun 45° due south falls 10 m north.
            System.Func<Vec3, Vec3> project = p => new Vec3(p.X - s.X * p.Z / s.Z, p.Y - s.Y * p.Z / s.Z, 0);
            System.Action<System.Collections.Generic.List<Vec3>> keep = polygon =>
            {
                // The rectangle is centred on the origin. Anything with fewer than three corners
                // left after clipping is dropped.
                polygon = Clip(polygon, f.Width / 2, f.Length / 2);
                if (polygon.Count >= 3) result.Add(polygon);
            };

            foreach (FluxSolver.Mirror mirror in mirrors)
            {
                // Corners are listed in order around the mirror, so the projected quad does not
                // cross itself.
                Vec3 right = mirror.Right * (f.MirrorWidth / 2), up = mirror.Up * (f.MirrorHeight / 2);
                keep(new[] { mirror.Center - right - up, mirror.Center + right - up,
                             mirror.Center + right + up, mirror.Center - right + up }.Select(project).ToList());
            }

            // The receiver is centred at its height, and the tower runs from the ground up to the
            // receiver's underside.
            double bottom = f.ReceiverHeightAboveGround - f.ReceiverLength / 2;
            // With zero tower diameter only the receiver casts a shadow.
            if (f.TowerDiameter > 0) keep(Hull(Cylinder(f, f.TowerDiameter / 2, 0, bottom).Select(project)));
            keep(Hull(Cylinder(f, f.ReceiverDiameter / 2, bottom, bottom + f.ReceiverLength).Select(project)));
            return result;
        }

        static System.Collections.Generic.IEnumerable<Vec3> Cylinder(FieldDefinition f, double radius, double low, double high)
        {
            // 48 sides, each with a bottom and a top point, give 96 points per cylinder.
            for (int i = 0; i < 48; i++)
            {
                double angle = 2 * System.Math.PI * i / 48;
                double x = f.TowerX + radius * System.Math.Cos(angle), y = f.TowerY + radius * System.Math.Sin(angle);
                yield return new Vec3(x, y, low);
                yield return new Vec3(x, y, high);
            }
        }

        /// <summary>
        /// Andrew's monotone chain. The shadow of a solid is convex, so the hull in stead of the outline.
        /// </summary>
        static System.Collections.Generic.List<Vec3> Hull(System.Collections.Generic.IEnumerable<Vec3> points)
        {
            var ascending = points.OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
            var hull = new System.Collections.Generic.List<Vec3>();
            // The first run builds the lower chain, and the second builds the upper chain over the
            // reversed list. The hull comes out counter-clockwise.
            for (int run = 0; run < 2; run++)
            {
                int start = hull.Count;
                foreach (Vec3 p in ascending)
                {
                    // The start index keeps the second run from removing points of the first
                    // chain. The 1e-9 tolerance also drops collinear points.
                    while (hull.Count >= start + 2 && Turn(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 1e-9)
                        hull.RemoveAt(hull.Count - 1);
                    hull.Add(p);
                }
                // The last point of each chain is the first point of the other.
                hull.RemoveAt(hull.Count - 1);
                ascending.Reverse();
            }
            return hull;
        }

        /// <summary>
        /// z of the cross product: positive for a counter-clockwise turn.
        /// </summary>
        static double Turn(Vec3 a, Vec3 b, Vec3 c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

        /// <summary>The polygon inside the field rectangle, corners put on the wall.</summary>
        internal static System.Collections.Generic.List<Vec3> Clip(System.Collections.Generic.List<Vec3> polygon, double halfWidth, double halfLength)
        {
            // Clips against one wall at a time. Each distance is non-negative inside.
            foreach (System.Func<Vec3, double> distance in new System.Func<Vec3, double>[]
            { p => halfWidth - p.X, p => halfWidth + p.X, p => halfLength - p.Y, p => halfLength + p.Y })
            {
                var kept = new System.Collections.Generic.List<Vec3>();
                for (int i = 0; i < polygon.Count; i++)
                {
                    Vec3 a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                    double d = distance(a), next = distance(b);
                    if (d >= 0) kept.Add(a);
                    // The signs differ, so the edge crosses the wall. Example: d = 2 and next = −1
                    // puts the crossing at 2/3 of the way from a to b.
                    if (d * next < 0) kept.Add(a + (b - a) * (d / (d - next)));
                }
                polygon = kept;
                // Once nothing is left, no later wall can add points.
                if (polygon.Count == 0) break;
            }
            return polygon;
        }
    }
}
