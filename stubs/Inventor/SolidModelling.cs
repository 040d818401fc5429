// Stands in for the CAD system's solid modelling (namespace Inventor), in its plainest form: an
// extrude of a sketch profile makes the faces of a prism (side faces of its lines/arcs/splines and
// two caps, an open profile none, with triangle meshes); the edges and vertices of a face are the boundary of its mesh
// (lines, arcs, circles); a part whose file carries a <Build> recipe (sketch entities whose
// coordinates are expressions of the part's parameters, then revolve/extrude) is rebuilt from the
// new values when a parameter changes, keeping its face objects and their attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
    /// <summary>The closed loops of a profile's curves in sketch space, each counter-clockwise.</summary>
    internal static class SketchLoops
    {
        internal sealed class Segment
        {
            internal SketchEntity Entity;
            internal List<Point2d> Points;
        }

        internal static List<Point2d> Sample(SketchEntity e)
        {
            switch (e)
            {
                case SketchLine l: return new List<Point2d> { l.StartSketchPoint.Geometry, l.EndSketchPoint.Geometry };
                case SketchArc a:
                    {
                        Arc2d g = a.Geometry;
                        int n = Math.Max(24, (int)Math.Ceiling(Math.Abs(g.SweepAngle) / (2 * Math.PI) * 48));
                        return Enumerable.Range(0, n + 1).Select(i => new Point2d(g.Center.X + g.Radius * Math.Cos(g.StartAngle + g.SweepAngle * i / n), g.Center.Y + g.Radius * Math.Sin(g.StartAngle + g.SweepAngle * i / n))).ToList();
                    }
                case SketchCircle c:
                    {
                        Point2d m = c.CenterSketchPoint.Geometry;
                        return Enumerable.Range(0, 49).Select(i => new Point2d(m.X + c.Radius * Math.Cos(2 * Math.PI * i / 48), m.Y + c.Radius * Math.Sin(2 * Math.PI * i / 48))).ToList();
                    }
                case SketchSpline s: return s.fitPoints.Select(p => p.Geometry).ToList();
                default: return null;
            }
        }

        private static bool Same(Point2d a, Point2d b) { return a.DistanceTo(b) < 1e-7; }

        internal static List<List<Segment>> Of(IEnumerable<SketchEntity> entities)
        {
            var open = entities.Select(e => new Segment { Entity = e, Points = Sample(e) }).Where(s => s.Points != null && s.Points.Count >= 2).ToList();
            var loops = new List<List<Segment>>();
            while (open.Count > 0)
            {
                var loop = new List<Segment> { open[0] };
                open.RemoveAt(0);
                while (!Same(loop[0].Points[0], loop[loop.Count - 1].Points.Last()))
                {
                    Point2d end = loop[loop.Count - 1].Points.Last();
                    int i = open.FindIndex(s => Same(s.Points[0], end) || Same(s.Points.Last(), end));
                    if (i < 0) break;
                    Segment next = open[i];
                    open.RemoveAt(i);
                    if (!Same(next.Points[0], end)) next.Points.Reverse();
                    loop.Add(next);
                }
                if (Area(loop) < 0)
                {
                    loop.Reverse();
                    foreach (Segment s in loop) s.Points.Reverse();
                }
                loops.Add(loop);
            }
            return loops;
        }

        internal static List<Point2d> Polygon(List<Segment> loop)
        {
            var pts = new List<Point2d>();
            foreach (Segment s in loop)
                foreach (Point2d p in s.Points)
                    if (pts.Count == 0 || !Same(pts[pts.Count - 1], p)) pts.Add(p);
            if (pts.Count > 1 && Same(pts[0], pts[pts.Count - 1])) pts.RemoveAt(pts.Count - 1);
            return pts;
        }

        internal static double Area(List<Segment> loop)
        {
            List<Point2d> p = Polygon(loop);
            double a = 0;
            for (int i = 0; i < p.Count; i++) { Point2d q = p[i], r = p[(i + 1) % p.Count]; a += q.X * r.Y - r.X * q.Y; }
            return a / 2;
        }

        /// <summary>Triangles (0-based indices into the polygon) of a simple counter-clockwise polygon, by ear clipping.</summary>
        internal static List<int> Triangulate(List<Point2d> p)
        {
            var result = new List<int>();
            var idx = Enumerable.Range(0, p.Count).ToList();
            Func<Point2d, Point2d, Point2d, double> cross = (a, b, c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
            int guard = 0;
            while (idx.Count > 3 && guard++ < 10000)
            {
                bool clipped = false;
                for (int k = 0; k < idx.Count; k++)
                {
                    int i0 = idx[(k + idx.Count - 1) % idx.Count], i1 = idx[k], i2 = idx[(k + 1) % idx.Count];
                    if (cross(p[i0], p[i1], p[i2]) <= 1e-14) continue;
                    bool inside = false;
                    foreach (int j in idx)
                    {
                        if (j == i0 || j == i1 || j == i2 || Same(p[j], p[i0]) || Same(p[j], p[i1]) || Same(p[j], p[i2])) continue;
                        if (cross(p[i0], p[i1], p[j]) >= 0 && cross(p[i1], p[i2], p[j]) >= 0 && cross(p[i2], p[i0], p[j]) >= 0) { inside = true; break; }
                    }
                    if (inside) continue;
                    result.AddRange(new[] { i0, i1, i2 });
                    idx.RemoveAt(k);
                    clipped = true;
                    break;
                }
                if (!clipped)
                {
                    // Degenerate rest (collinear points): a fan closes it.
                    for (int k = 1; k + 1 < idx.Count; k++) result.AddRange(new[] { idx[0], idx[k], idx[k + 1] });
                    idx.Clear();
                }
            }
            if (idx.Count == 3) result.AddRange(idx);
            return result;
        }
        /// <summary>Whether the point lies inside the polygon (even-odd rule).</summary>
        internal static bool Inside(Point2d q, List<Point2d> p)
        {
            bool inside = false;
            for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
                if ((p[i].Y > q.Y) != (p[j].Y > q.Y) && q.X < p[j].X + (q.Y - p[j].Y) * (p[i].X - p[j].X) / (p[i].Y - p[j].Y)) inside = !inside;
            return inside;
        }

        /// <summary>The counter-clockwise polygon joined to each of its (clockwise) holes by a bridge edge there and back,
        /// so that ear clipping the result fills the polygon minus the holes.</summary>
        internal static List<Point2d> Bridge(List<Point2d> outer, List<List<Point2d>> holes)
        {
            var p = new List<Point2d>(outer);
            Func<Point2d, Point2d, Point2d, double> cross = (a, b, c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
            foreach (List<Point2d> hole in holes.OrderByDescending(h => h.Max(q => q.X)))
            {
                int m = hole.IndexOf(hole.OrderByDescending(q => q.X).First());
                Point2d h0 = hole[m];
                // The nearest vertex of the polygon whose bridge crosses no edge of it or of a hole.
                var edges = new[] { p }.Concat(holes).SelectMany(l => l.Select((a, i) => new[] { a, l[(i + 1) % l.Count] })).ToList();
                Func<Point2d, bool> clear = v => edges.All(e => cross(h0, v, e[0]) * cross(h0, v, e[1]) >= 0 || cross(e[0], e[1], h0) * cross(e[0], e[1], v) >= 0);
                int k = Enumerable.Range(0, p.Count).OrderBy(i => clear(p[i]) ? 0 : 1).ThenBy(i => p[i].DistanceTo(h0)).First();
                p.InsertRange(k + 1, hole.Skip(m).Concat(hole.Take(m + 1)).Concat(new[] { p[k] }).ToList());
            }
            return p;
        }
    }

    /// <summary>The faces of an extrude: one side face per profile curve (plane, cylinder or meshed), two planar caps.</summary>
    internal static class Extrude
    {
        internal static void MakeFaces(ExtrudeFeature feature)
        {
            var part = feature.definition as PartComponentDefinition;
            ExtrudeDefinition d = feature.Definition;
            PlanarSketch sketch = d?.Profile?.sketch;
            if (part == null || sketch == null) return;
            double dist = d.Distance > 0 ? d.Distance : 1;
            double z0 = 0, z1 = dist;
            if (d.Direction == PartFeatureExtentDirectionEnum.kNegativeExtentDirection) { z0 = -dist; z1 = 0; }
            else if (d.Direction == PartFeatureExtentDirectionEnum.kSymmetricExtentDirection) { z0 = -dist / 2; z1 = dist / 2; }
            Vector n = sketch.xAxis.CrossProduct(sketch.yAxis);
            n.Normalize();
            // A cut or intersect extrude only adds its faces here, to the first body, and a join
            // only appends faces without uniting them; Inventor removes material, keeps the common
            // volume or merges the solids.
            SurfaceBody body = d.Operation == PartFeatureOperationEnum.kNewBodyOperation && part.bodies.Any(b => b.faces.Count > 0)
                ? part.AddBody("Solid" + (part.bodies.Count + 1))
                : part.bodies.FirstOrDefault() ?? part.AddBody("Solid1");
            Func<Point2d, double, Point> at = (p, z) => Geo.Add(sketch.SketchToModelSpace(p), n, z);
            Func<double, double, Vector> dir2 = (x, y) => { var v = sketch.xAxis.Copy(); v.ScaleBy(x); var w = sketch.yAxis.Copy(); w.ScaleBy(y); v.AddVector(w); if (v.Length > 0) v.Normalize(); return v; };
            List<List<SketchLoops.Segment>> loops = SketchLoops.Of(d.Profile.entities);
            List<List<Point2d>> polygons = loops.Select(SketchLoops.Polygon).ToList();
            // A loop inside an odd number of the profile's other loops is a hole of the smallest of them: it runs
            // clockwise (its side faces face into it) and is cut out of that loop's caps.
            List<int> holeOf = loops.Select((l, i) =>
            {
                var around = Enumerable.Range(0, loops.Count).Where(j => j != i && polygons[i].All(q => SketchLoops.Inside(q, polygons[j]))).ToList();
                return around.Count % 2 == 1 ? around.OrderBy(j => SketchLoops.Area(loops[j])).First() : -1;
            }).ToList();
            for (int k = 0; k < loops.Count; k++)
            {
                List<SketchLoops.Segment> loop = loops[k];
                bool hole = holeOf[k] >= 0;
                if (hole)
                {
                    loop.Reverse();
                    foreach (SketchLoops.Segment s in loop) s.Points.Reverse();
                }
                foreach (SketchLoops.Segment s in loop)
                {
                    List<Point2d> pts = s.Points;
                    object geometry = null;
                    if (s.Entity is SketchLine)
                    {
                        Point2d a = pts[0], b = pts[pts.Count - 1];
                        geometry = new Plane(at(a, z0), dir2(b.Y - a.Y, a.X - b.X).AsUnitVector());
                    }
                    else if (s.Entity is SketchArc arc) geometry = new Cylinder(at(arc.CenterSketchPoint.Geometry, z0), n.AsUnitVector(), arc.Radius);
                    else if (s.Entity is SketchCircle circle) geometry = new Cylinder(at(circle.CenterSketchPoint.Geometry, z0), n.AsUnitVector(), circle.Radius);
                    // A side face from a spline gets no geometry here, so it has only its mesh; in
                    // Inventor such a face has a B-spline surface as its geometry.
                    Face face = body.AddFace(geometry, null);
                    face.CreatedByFeature = feature;
                    face.fromEntity = s.Entity;
                    if (s.Entity is SketchLine line) face._CreatedFromCurve = line;
                    var coords = new List<double>();
                    var normals = new List<double>();
                    var indices = new List<int>();
                    for (int i = 0; i < pts.Count; i++)
                    {
                        // Outward normal: to the right of the loop (counter-clockwise, a hole's clockwise).
                        Point2d prev = pts[Math.Max(0, i - 1)], next = pts[Math.Min(pts.Count - 1, i + 1)];
                        Vector out2 = dir2(next.Y - prev.Y, prev.X - next.X);
                        foreach (double z in new[] { z0, z1 })
                        {
                            coords.AddRange(Geo.Xyz(at(pts[i], z)));
                            normals.AddRange(Geo.Xyz(out2));
                        }
                    }
                    for (int i = 0; i + 1 < pts.Count; i++)
                    {
                        int a = 2 * i + 1, b = 2 * i + 3, c = 2 * i + 4, e = 2 * i + 2;
                        indices.AddRange(new[] { a, b, c, a, c, e });
                    }
                    face.meshCoordinates = coords.ToArray();
                    face.meshIndices = indices.ToArray();
                    if (geometry != null)
                    {
                        double[] cs = face.meshCoordinates, nrm = null;
                        new SurfaceEvaluator(geometry).GetNormalAtPoint(ref cs, ref nrm);
                        face.meshNormals = hole && geometry is Cylinder ? nrm.Select(x => -x).ToArray() : nrm;
                    }
                    else face.meshNormals = normals.ToArray();
                }
                // a hole has no caps of its own, nor has an open profile (a surface)
                if (hole || loop[0].Points[0].DistanceTo(loop[loop.Count - 1].Points.Last()) > 1e-7) continue;
                List<Point2d> polygon = SketchLoops.Bridge(polygons[k], Enumerable.Range(0, loops.Count).Where(j => holeOf[j] == k).Select(j => Enumerable.Reverse(polygons[j]).ToList()).ToList());
                List<int> tris = SketchLoops.Triangulate(polygon);
                foreach (double z in new[] { z0, z1 })
                {
                    bool top = z == z1;
                    Vector normal = n.Copy();
                    if (!top) normal.ScaleBy(-1);
                    Face cap = body.AddFace(new Plane(at(polygon[0], z), normal.AsUnitVector()), null);
                    cap.CreatedByFeature = feature;
                    cap.fromEntity = top ? (object)"End" : "Start";
                    cap.meshCoordinates = polygon.SelectMany(p => Geo.Xyz(at(p, z))).ToArray();
                    cap.meshNormals = polygon.SelectMany(p => Geo.Xyz(normal)).ToArray();
                    var t = new List<int>();
                    for (int i = 0; i + 2 < tris.Count; i += 3)
                        if (top) t.AddRange(new[] { tris[i] + 1, tris[i + 1] + 1, tris[i + 2] + 1 });
                        else t.AddRange(new[] { tris[i] + 1, tris[i + 2] + 1, tris[i + 1] + 1 });
                    cap.meshIndices = t.ToArray();
                }
            }
        }
    }

    /// <summary>Edges and vertices of a body's faces: the boundary loops of each face's mesh, split at corners into
    /// line segments, arcs and circles; an edge of the same curve in two faces is one edge of both.</summary>
    internal static class MeshEdges
    {
        private static string Key(double x, double y, double z)
        {
            return Math.Round(x, 6).ToString("R", CultureInfo.InvariantCulture) + " " + Math.Round(y, 6).ToString("R", CultureInfo.InvariantCulture) + " " + Math.Round(z, 6).ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Key(Point p) { return Key(p.X, p.Y, p.Z); }

        internal static void Ensure(SurfaceBody body)
        {
            if (body == null || body.edgesMade) return;
            body.edgesMade = true;
            var edges = new Dictionary<string, Edge>();
            var vertices = new Dictionary<string, Vertex>();
            foreach (Face f in body.faces)
            {
                f.edges.Clear();
                f.loopOf.Clear();
                int number = 0;
                foreach (List<Point> loop in Loops(f))
                {
                    number++;
                    foreach (Edge e in Curves(loop, body, vertices))
                    {
                        string key = Signature(e.Geometry);
                        Edge shared;
                        if (!edges.TryGetValue(key, out shared)) { edges[key] = shared = e; }
                        if (!shared.faces.Contains(f)) shared.faces.Add(f);
                        if (!f.edges.Contains(shared)) { f.edges.Add(shared); f.loopOf.Add(number); }
                        foreach (Vertex v in new[] { shared.StartVertex, shared.StopVertex })
                            if (v != null && !v.faces.Contains(f)) v.faces.Add(f);
                    }
                }
            }
        }

        private static string Signature(object g)
        {
            switch (g)
            {
                case LineSegment s: return "L" + string.Join("|", new[] { Key(s.StartPoint), Key(s.EndPoint) }.OrderBy(k => k, StringComparer.Ordinal));
                case Circle c: return "C" + Key(c.Center) + " " + Math.Round(c.Radius, 6).ToString("R", CultureInfo.InvariantCulture);
                case Arc3d a: return "A" + string.Join("|", new[] { Key(a.StartPoint), Key(a.EndPoint) }.OrderBy(k => k, StringComparer.Ordinal)) + Key(a.At(a.StartAngle + a.SweepAngle / 2));
                case Polyline3d p: return "P" + string.Join("|", p.points.Select(Key).OrderBy(k => k, StringComparer.Ordinal));
                default: return Guid.NewGuid().ToString();
            }
        }

        /// <summary>The boundary loops of the face's mesh (vertices welded by position).</summary>
        private static List<List<Point>> Loops(Face f)
        {
            double[] c = f.meshCoordinates;
            int[] idx = f.meshIndices;
            var loops = new List<List<Point>>();
            if (c.Length < 9 || idx.Length < 3) return loops;
            var ids = new Dictionary<string, int>();
            var points = new List<Point>();
            var weld = new int[c.Length / 3];
            for (int i = 0; i < weld.Length; i++)
            {
                string k = Key(c[3 * i], c[3 * i + 1], c[3 * i + 2]);
                int id;
                if (!ids.TryGetValue(k, out id)) { id = points.Count; ids[k] = id; points.Add(new Point(c[3 * i], c[3 * i + 1], c[3 * i + 2])); }
                weld[i] = id;
            }
            var count = new Dictionary<long, int>();
            var directed = new List<KeyValuePair<int, int>>();
            for (int t = 0; t + 2 < idx.Length; t += 3)
            {
                int a = weld[idx[t] - 1], b = weld[idx[t + 1] - 1], d = weld[idx[t + 2] - 1];
                if (a == b || b == d || a == d) continue;
                foreach (var e in new[] { new KeyValuePair<int, int>(a, b), new KeyValuePair<int, int>(b, d), new KeyValuePair<int, int>(d, a) })
                {
                    long key = (long)Math.Min(e.Key, e.Value) * 1000000007L + Math.Max(e.Key, e.Value);
                    count[key] = count.TryGetValue(key, out int n) ? n + 1 : 1;
                    directed.Add(e);
                }
            }
            var next = new Dictionary<int, int>();
            foreach (var e in directed)
            {
                long key = (long)Math.Min(e.Key, e.Value) * 1000000007L + Math.Max(e.Key, e.Value);
                if (count[key] == 1 && !next.ContainsKey(e.Key)) next[e.Key] = e.Value;
            }
            var used = new HashSet<int>();
            foreach (int start in next.Keys.ToList())
            {
                if (used.Contains(start)) continue;
                var loop = new List<Point>();
                int cur = start;
                while (!used.Contains(cur) && next.ContainsKey(cur))
                {
                    used.Add(cur);
                    loop.Add(points[cur]);
                    cur = next[cur];
                }
                if (loop.Count >= 2) loops.Add(loop);
            }
            return loops;
        }

        private static Vector Dir(Point a, Point b) { Vector v = a.VectorTo(b); if (v.Length > 0) v.Normalize(); return v; }

        /// <summary>The circle through three points (false when they lie on a line).</summary>
        private static bool Circumcircle(Point a, Point b, Point c, out Point center, out Vector normal, out double radius)
        {
            Vector ab = a.VectorTo(b), ac = a.VectorTo(c);
            normal = ab.CrossProduct(ac);
            center = null; radius = 0;
            double n2 = normal.DotProduct(normal);
            if (n2 < 1e-18) return false;
            Vector t1 = normal.CrossProduct(ab); t1.ScaleBy(ac.DotProduct(ac));
            Vector t2 = ac.CrossProduct(normal); t2.ScaleBy(ab.DotProduct(ab));
            t1.AddVector(t2); t1.ScaleBy(1 / (2 * n2));
            center = Geo.Add(a, t1, 1);
            radius = t1.Length;
            normal.Normalize();
            return true;
        }

        private static bool OnCircle(IList<Point> pts, Point center, Vector normal, double radius)
        {
            double tol = 1e-4 * Math.Max(1, radius);
            return pts.All(p => Math.Abs(center.DistanceTo(p) - radius) < tol && Math.Abs(center.VectorTo(p).DotProduct(normal)) < tol);
        }

        private static Vertex VertexAt(Point p, SurfaceBody body, Dictionary<string, Vertex> vertices)
        {
            string k = Key(p);
            Vertex v;
            if (!vertices.TryGetValue(k, out v)) vertices[k] = v = new Vertex(p.Copy()) { body = body };
            return v;
        }

        private static IEnumerable<Edge> Curves(List<Point> loop, SurfaceBody body, Dictionary<string, Vertex> vertices)
        {
            int n = loop.Count;
            var corners = new List<int>();
            for (int i = 0; i < n; i++)
            {
                Vector a = Dir(loop[(i + n - 1) % n], loop[i]), b = Dir(loop[i], loop[(i + 1) % n]);
                if (a.DotProduct(b) < Math.Cos(25 * Math.PI / 180)) corners.Add(i);
            }
            if (corners.Count == 0)
            {
                Point center; Vector normal; double radius;
                Vertex v = VertexAt(loop[0], body, vertices);
                if (n >= 3 && Circumcircle(loop[0], loop[n / 3], loop[2 * n / 3], out center, out normal, out radius) && OnCircle(loop, center, normal, radius))
                    yield return new Edge(new Circle(center, normal.AsUnitVector(), radius), v, v) { body = body };
                else
                {
                    // A closed mesh boundary that is not a circle becomes a Polyline3d edge here,
                    // whereas Inventor gives the edges of spline faces a BSplineCurve as their
                    // geometry.
                    var pl = new Polyline3d();
                    pl.points.AddRange(loop.Select(p => p.Copy()));
                    pl.points.Add(loop[0].Copy());
                    yield return new Edge(pl, v, v) { body = body };
                }
                yield break;
            }
            for (int k = 0; k < corners.Count; k++)
            {
                int from = corners[k], to = corners[(k + 1) % corners.Count];
                var run = new List<Point>();
                for (int i = from; ; i = (i + 1) % n)
                {
                    run.Add(loop[i]);
                    if (i == to && run.Count > 1) break;
                }
                Vertex v0 = VertexAt(run[0], body, vertices), v1 = VertexAt(run[run.Count - 1], body, vertices);
                Point first = run[0], last = run[run.Count - 1];
                Vector along = Dir(first, last);
                bool straight = run.All(p => { Vector d = first.VectorTo(p); Vector x = along.Copy(); x.ScaleBy(d.DotProduct(along)); d.SubtractVector(x); return d.Length < 1e-6; });
                Point center; Vector normal; double radius;
                if (run.Count == 2 || straight)
                    yield return new Edge(new LineSegment(first.Copy(), last.Copy()), v0, v1) { body = body };
                else if (Circumcircle(first, run[run.Count / 2], last, out center, out normal, out radius) && OnCircle(run, center, normal, radius))
                {
                    // Orient the arc's normal so that it sweeps from the first point through the run to the last.
                    Vector u = center.VectorTo(first); u.Normalize();
                    Vector w = normal.CrossProduct(u);
                    Vector m = center.VectorTo(run[1]);
                    if (m.DotProduct(w) < 0) { normal.ScaleBy(-1); w = normal.CrossProduct(u); }
                    Vector e = center.VectorTo(last);
                    double sweep = Math.Atan2(e.DotProduct(w), e.DotProduct(u));
                    if (sweep <= 1e-12) sweep += 2 * Math.PI;
                    yield return new Edge(new Arc3d(center, normal.AsUnitVector(), u.AsUnitVector(), radius, 0, sweep), v0, v1) { body = body };
                }
                else
                {
                    // A curved run that is not an arc also becomes a Polyline3d here, not the
                    // BSplineCurve that Inventor gives such an edge.
                    var pl = new Polyline3d();
                    pl.points.AddRange(run.Select(p => p.Copy()));
                    yield return new Edge(pl, v0, v1) { body = body };
                }
            }
        }
    }

    /// <summary>Normals of faces without analytic geometry: from their meshes.</summary>
    internal static class MeshNormals
    {
        /// <summary>The mesh normal of the mesh vertex nearest to p (null without a mesh).</summary>
        internal static Vector Nearest(Face face, Point p)
        {
            if (face == null) return null;
            face.CalculateFacets(0, out int vc, out int fc, out double[] c, out double[] nn, out int[] idx);
            if (c.Length < 3 || nn.Length != c.Length) return null;
            int best = 0; double bestD = double.MaxValue;
            for (int i = 0; i + 2 < c.Length; i += 3)
            {
                double dx = c[i] - p.X, dy = c[i + 1] - p.Y, dz = c[i + 2] - p.Z, d = dx * dx + dy * dy + dz * dz;
                if (d < bestD) { bestD = d; best = i; }
            }
            var v = new Vector(nn[best], nn[best + 1], nn[best + 2]);
            if (v.Length == 0) return null;
            v.Normalize();
            return v;
        }

        /// <summary>Vertex normals from the triangles (area weighted), turned to point away from the given inner point of each vertex.</summary>
        internal static double[] OfTriangles(double[] c, int[] idx, Func<int, Point> inner)
        {
            var n = new double[c.Length];
            for (int t = 0; t + 2 < idx.Length; t += 3)
            {
                int a = (idx[t] - 1) * 3, b = (idx[t + 1] - 1) * 3, d = (idx[t + 2] - 1) * 3;
                var u = new Vector(c[b] - c[a], c[b + 1] - c[a + 1], c[b + 2] - c[a + 2]);
                var v = new Vector(c[d] - c[a], c[d + 1] - c[a + 1], c[d + 2] - c[a + 2]);
                Vector w = u.CrossProduct(v);
                foreach (int k in new[] { a, b, d }) { n[k] += w.X; n[k + 1] += w.Y; n[k + 2] += w.Z; }
            }
            double votes = 0;
            for (int k = 0; k + 2 < n.Length; k += 3)
            {
                Point q = inner(k / 3);
                votes += (c[k] - q.X) * n[k] + (c[k + 1] - q.Y) * n[k + 1] + (c[k + 2] - q.Z) * n[k + 2] >= 0 ? 1 : -1;
            }
            for (int k = 0; k + 2 < n.Length; k += 3)
            {
                double len = Math.Sqrt(n[k] * n[k] + n[k + 1] * n[k + 1] + n[k + 2] * n[k + 2]);
                if (len == 0) continue;
                double s = (votes < 0 ? -1 : 1) / len;
                n[k] *= s; n[k + 1] *= s; n[k + 2] *= s;
            }
            return n;
        }
    }

    /// <summary>
    /// A part's build recipe (the file's &lt;Build&gt; element): &lt;Sketch Plane="1|2|3"&gt; with &lt;Line From="x;y" To="x;y"
    /// [Axis="true"]/&gt;, &lt;Arc From Via To/&gt;, &lt;Circle Center Radius/&gt;, &lt;Curve X="f(t)" Y="g(t)" T0 T1 N/&gt; (a spline
    /// through N+1 points), each optionally holding the &lt;AttributeSets&gt; of the face it makes; then &lt;Revolve/&gt; or
    /// &lt;Extrude Distance Direction="Positive|Negative|Symmetric"&gt; (optional &lt;Start&gt;/&lt;End&gt; with cap attributes).
    /// Coordinates are expressions of the part's parameters (cm).
    /// </summary>
    internal static class PartBuild
    {
        internal static void Read(PartComponentDefinition def, XElement build)
        {
            def.buildRecipe = new XElement(build);
            def.buildDirty = true;
            Ensure(def);
        }

        internal static void Ensure(ComponentDefinition definition)
        {
            var def = definition as PartComponentDefinition;
            if (def == null || def.buildRecipe == null || !def.buildDirty) return;
            def.buildDirty = false;
            bool dirty = def.Document != null && def.Document.Dirty;
            def.building = true;
            try { Run(def); }
            catch (Exception e) { System.Diagnostics.Trace.WriteLine("CAD stand-in: rebuild failed: " + e.Message); }
            finally { def.building = false; }
            if (def.Document != null) def.Document.Dirty = dirty;
        }

        private static double Eval(string expr, PartComponentDefinition def, double t = 0)
        {
            return ExpressionEvaluator.Evaluate(expr, "ul", def.Parameters, t);
        }

        private static Point2d P(string text, PartComponentDefinition def)
        {
            string[] xy = (text ?? "0;0").Split(';');
            return new Point2d(Eval(xy[0], def), Eval(xy[1], def));
        }

        private static void Run(PartComponentDefinition def)
        {
            List<Face> old = def.bodies.SelectMany(b => b.faces).ToList();
            foreach (PartFeature f in def.buildFeatures) def.features.Remove(f);
            foreach (PlanarSketch s in def.buildSketches) def.sketches.Remove(s);
            def.buildFeatures.Clear();
            def.buildSketches.Clear();
            foreach (SurfaceBody b in def.bodies) { b.faces.Clear(); b.edgesMade = false; }
            var attributes = new Dictionary<object, XElement>();
            PlanarSketch sketch = null;
            SketchEntity axis = null;
            foreach (XElement step in def.buildRecipe.Elements())
            {
                switch (step.Name.LocalName)
                {
                    case "Sketch":
                        {
                            int plane = (int?)step.Attribute("Plane") ?? 3;
                            sketch = def.Sketches.Add(def.WorkPlanes[plane]);
                            def.buildSketches.Add(sketch);
                            axis = null;
                            foreach (XElement e in step.Elements())
                            {
                                SketchEntity entity = null;
                                switch (e.Name.LocalName)
                                {
                                    case "Line": entity = sketch.SketchLines.AddByTwoPoints(P((string)e.Attribute("From"), def), P((string)e.Attribute("To"), def)); break;
                                    case "Arc": entity = sketch.SketchArcs.AddByThreePoints(P((string)e.Attribute("From"), def), P((string)e.Attribute("Via"), def), P((string)e.Attribute("To"), def)); break;
                                    case "Circle": entity = sketch.SketchCircles.AddByCenterRadius(P((string)e.Attribute("Center"), def), Eval((string)e.Attribute("Radius"), def)); break;
                                    case "Curve":
                                        {
                                            double t0 = Eval((string)e.Attribute("T0") ?? "0", def), t1 = Eval((string)e.Attribute("T1") ?? "1", def);
                                            int n = (int?)e.Attribute("N") ?? 24;
                                            var fit = new ObjectCollection();
                                            for (int i = 0; i <= n; i++)
                                            {
                                                double t = t0 + (t1 - t0) * i / n;
                                                fit.Add(new Point2d(ExpressionEvaluator.Evaluate((string)e.Attribute("X"), "ul", def.Parameters, t), ExpressionEvaluator.Evaluate((string)e.Attribute("Y"), "ul", def.Parameters, t)));
                                            }
                                            entity = sketch.SketchSplines.Add(fit);
                                            break;
                                        }
                                }
                                if (entity == null) continue;
                                if ((bool?)e.Attribute("Axis") == true) { axis = entity; entity.Construction = true; }
                                if (e.Element("AttributeSets") != null) attributes[entity] = e.Element("AttributeSets");
                            }
                            break;
                        }
                    case "Revolve":
                        {
                            if (sketch == null || axis == null) break;
                            Profile profile = sketch.Profiles.AddForSolid();
                            def.buildFeatures.Add(def.Features.RevolveFeatures.AddFull(profile, axis, PartFeatureOperationEnum.kJoinOperation));
                            break;
                        }
                    case "Extrude":
                        {
                            if (sketch == null) break;
                            PartFeatureExtentDirectionEnum direction;
                            if (!Enum.TryParse("k" + ((string)step.Attribute("Direction") ?? "Positive") + "ExtentDirection", out direction)) direction = PartFeatureExtentDirectionEnum.kPositiveExtentDirection;
                            ExtrudeDefinition d = def.Features.ExtrudeFeatures.CreateExtrudeDefinition(sketch.Profiles.AddForSolid(), PartFeatureOperationEnum.kJoinOperation);
                            d.SetDistanceExtent(Eval((string)step.Attribute("Distance"), def), direction);
                            def.buildFeatures.Add(def.Features.ExtrudeFeatures.Add(d));
                            foreach (string cap in new[] { "Start", "End" })
                                if (step.Element(cap)?.Element("AttributeSets") != null) attributes[cap] = step.Element(cap).Element("AttributeSets");
                            break;
                        }
                }
            }
            List<Face> made = def.bodies.SelectMany(b => b.faces).ToList();
            if (old.Count == made.Count && old.Select(f => f.body).SequenceEqual(made.Select(f => f.body)))
            {
                // The same faces with their new shapes: what was set on them (attributes, proxies) stays.
                foreach (SurfaceBody b in def.bodies)
                    for (int i = 0; i < b.faces.Count; i++)
                    {
                        Face o = old[made.IndexOf(b.faces[i])], m = b.faces[i];
                        o.Reshape(m);
                        b.faces[i] = o;
                    }
                return;
            }
            foreach (Face f in made)
            {
                XElement sets;
                if (f.fromEntity != null && attributes.TryGetValue(f.fromEntity, out sets)) DocumentFile.ReadAttributeSets(f, sets);
            }
        }
    }

    public partial class SurfaceBody
    {
        internal bool edgesMade;
    }

    public partial class Face
    {
        /// <summary>The sketch entity (or "Start"/"End" cap) a feature made the face from.</summary>
        internal object fromEntity;

        /// <summary>The boundary loops of the face (of the given edges: the face's or their proxies), the widest one outer.</summary>
        internal IEnumerable<EdgeLoop> LoopsOf(Edges all)
        {
            var native = (this as FaceProxy)?.NativeObject ?? this;
            List<Edge> list = native.EdgeList;
            if (list.Count == 0) return new EdgeLoop[0];
            var loops = native.loopOf.Count == list.Count ? list.Select((e, i) => native.loopOf[i]).Distinct().ToList() : new List<int> { 0 };
            if (loops.Count == 1) return new[] { new EdgeLoop(all) };
            Func<int, IEnumerable<Edge>> edgesOf = k => all.Cast<Edge>().Where((e, i) => native.loopOf[i] == k);
            Func<int, double> width = k =>
            {
                var pts = edgesOf(k).Select(e => e.PointOnEdge).ToList();
                return pts.Max(p => pts.Max(q => p.DistanceTo(q)));
            };
            int outer = loops.OrderByDescending(width).First();
            return loops.Select(k => new EdgeLoop(new Edges(edgesOf(k)), k == outer));
        }

        /// <summary>For each edge of the face, the number of its boundary loop.</summary>
        internal readonly List<int> loopOf = new List<int>();

        /// <summary>The face's edges, made from its mesh's boundary when first asked.</summary>
        internal List<Edge> EdgeList { get { MeshEdges.Ensure(body); return edges; } }

        /// <summary>Takes the shape of another face (a rebuilt one).</summary>
        internal void Reshape(Face from)
        {
            geometry = from.geometry;
            meshCoordinates = from.meshCoordinates;
            meshNormals = from.meshNormals;
            meshIndices = from.meshIndices;
            CreatedByFeature = from.CreatedByFeature;
            _CreatedFromCurve = from._CreatedFromCurve;
            fromEntity = from.fromEntity;
            edges.Clear();
        }
    }

    public partial class PartComponentDefinition
    {
        internal XElement buildRecipe;
        internal bool buildDirty;
        internal readonly List<PartFeature> buildFeatures = new List<PartFeature>();
        internal readonly List<PlanarSketch> buildSketches = new List<PlanarSketch>();
        internal bool building;
    }

    public partial class SurfaceEvaluator
    {
        // A face without analytic geometry (a meshed spline surface) is parameterised over the plane through its
        // mesh's centre across its mean normal: (u, v) are coordinates in that plane, the point is where the
        // line along the normal through (u, v) meets the mesh.
        private double[] mc, mn;
        private int[] mi;
        private Point frameCenter;
        private Vector frameU, frameV, frameN;

        private bool MeshFrame()
        {
            if (frameCenter != null) return true;
            if (face == null) return false;
            face.CalculateFacets(0, out int vc, out int fc, out mc, out mn, out mi);
            if (mi.Length < 3) return false;
            int n = mc.Length / 3;
            frameCenter = new Point(Enumerable.Range(0, n).Average(i => mc[3 * i]), Enumerable.Range(0, n).Average(i => mc[3 * i + 1]), Enumerable.Range(0, n).Average(i => mc[3 * i + 2]));
            frameN = new Vector(0, 0, 0);
            for (int i = 0; i + 2 < mn.Length; i += 3) frameN.AddVector(new Vector(mn[i], mn[i + 1], mn[i + 2]));
            if (frameN.Length < 1e-12) frameN = new Vector(0, 0, 1);
            frameN.Normalize();
            Geo.Basis(frameN, out frameU, out frameV);
            return true;
        }

        /// <summary>
        /// For a meshed face, the parameters are plain distances in the frame's plane, not the
        /// surface's own parameters that Inventor's evaluator returns, so the values do not match
        /// Inventor's.
        /// </summary>
        private void MeshParamsOf(Point p, out double u, out double v)
        {
            u = 0; v = 0;
            if (!MeshFrame()) return;
            Vector d = frameCenter.VectorTo(p);
            u = d.DotProduct(frameU); v = d.DotProduct(frameV);
        }

        /// <summary>The triangle the line through q along the frame normal meets (its index and barycentric weights).</summary>
        private int MeshTriangleAlong(Point q, out double s, out double r, out double along)
        {
            s = r = along = 0;
            double best = double.MaxValue; int found = -1;
            for (int t = 0; t + 2 < mi.Length; t += 3)
            {
                int a = (mi[t] - 1) * 3, b = (mi[t + 1] - 1) * 3, d = (mi[t + 2] - 1) * 3;
                Vector e1 = new Vector(mc[b] - mc[a], mc[b + 1] - mc[a + 1], mc[b + 2] - mc[a + 2]), e2 = new Vector(mc[d] - mc[a], mc[d + 1] - mc[a + 1], mc[d + 2] - mc[a + 2]);
                Vector h = frameN.CrossProduct(e2);
                double det = e1.DotProduct(h);
                if (Math.Abs(det) < 1e-18) continue;
                Vector w = new Vector(q.X - mc[a], q.Y - mc[a + 1], q.Z - mc[a + 2]);
                double ss = w.DotProduct(h) / det;
                Vector k = w.CrossProduct(e1);
                double rr = frameN.DotProduct(k) / det;
                if (ss < -1e-9 || rr < -1e-9 || ss + rr > 1 + 1e-9) continue;
                double tt = e2.DotProduct(k) / det;
                if (Math.Abs(tt) < best) { best = Math.Abs(tt); found = t; s = ss; r = rr; along = tt; }
            }
            return found;
        }

        private Point MeshPointAt(double u, double v)
        {
            if (!MeshFrame()) return null;
            Point q = Geo.Add(Geo.Add(frameCenter, frameU, u), frameV, v);
            return MeshTriangleAlong(q, out double s, out double r, out double along) < 0 ? q : Geo.Add(q, frameN, along);
        }

        /// <summary>The mesh normal at p: interpolated over the triangle below p (else that of the nearest mesh vertex).</summary>
        private Vector MeshNormalAt(Point p)
        {
            if (!MeshFrame()) return null;
            int t = MeshTriangleAlong(p, out double s, out double r, out double along);
            if (t < 0 || mn.Length != mc.Length) return MeshNormals.Nearest(face, p);
            int a = (mi[t] - 1) * 3, b = (mi[t + 1] - 1) * 3, d = (mi[t + 2] - 1) * 3;
            var n = new Vector((1 - s - r) * mn[a] + s * mn[b] + r * mn[d], (1 - s - r) * mn[a + 1] + s * mn[b + 1] + r * mn[d + 1], (1 - s - r) * mn[a + 2] + s * mn[b + 2] + r * mn[d + 2]);
            if (n.Length < 1e-12) return MeshNormals.Nearest(face, p);
            n.Normalize();
            return n;
        }

        /// <summary>Whether all points lie on the face's triangles (null when the face has no mesh).</summary>
        private bool? MeshContains(double[] pts)
        {
            if (face == null) return null;
            face.CalculateFacets(0, out int vc, out int fc, out double[] c, out double[] nn, out int[] idx);
            if (idx.Length < 3) return null;
            Box box = RangeBox;
            double size = box.MinPoint.DistanceTo(box.MaxPoint), tol = 1e-6 + 1e-3 * size;
            for (int i = 0; i + 2 < pts.Length; i += 3)
            {
                var p = new Vector(pts[i], pts[i + 1], pts[i + 2]);
                bool inside = false;
                for (int t = 0; t + 2 < idx.Length && !inside; t += 3)
                {
                    int a = (idx[t] - 1) * 3, b = (idx[t + 1] - 1) * 3, d = (idx[t + 2] - 1) * 3;
                    var A = new Vector(c[a], c[a + 1], c[a + 2]);
                    Vector e1 = new Vector(c[b] - c[a], c[b + 1] - c[a + 1], c[b + 2] - c[a + 2]), e2 = new Vector(c[d] - c[a], c[d + 1] - c[a + 1], c[d + 2] - c[a + 2]);
                    Vector w = p.Copy(); w.SubtractVector(A);
                    Vector n = e1.CrossProduct(e2);
                    double n2 = n.DotProduct(n);
                    if (n2 < 1e-24 || Math.Abs(w.DotProduct(n)) / Math.Sqrt(n2) > tol) continue;
                    double s = w.CrossProduct(e2).DotProduct(n) / n2, r = e1.CrossProduct(w).DotProduct(n) / n2;
                    double eps = 1e-9;
                    inside = s >= -eps && r >= -eps && s + r <= 1 + eps;
                }
                if (!inside) return false;
            }
            return true;
        }

        /// <summary>The range of the face's parameters: over its mesh points (the surface's whole range without a mesh).</summary>
        private Box2d MeshParamRange()
        {
            if (face == null) return null;
            face.CalculateFacets(0, out int vc, out int fc, out double[] c, out double[] nn, out int[] idx);
            if (c.Length < 3) return null;
            double u0 = double.MaxValue, v0 = double.MaxValue, u1 = double.MinValue, v1 = double.MinValue;
            var us = new List<double>();
            var vs = new List<double>();
            for (int i = 0; i + 2 < c.Length; i += 3)
            {
                ParamsOf(new Point(c[i], c[i + 1], c[i + 2]), out double u, out double v);
                us.Add(u); vs.Add(v);
            }
            if (geometry is Cylinder || geometry is Sphere)
            {
                // An angle: the range around the face's mean direction, so that a face across the seam at ±π keeps one range.
                double m = Math.Atan2(us.Sum(Math.Sin), us.Sum(Math.Cos));
                if (Math.Abs(us.Sum(Math.Sin)) + Math.Abs(us.Sum(Math.Cos)) > 1e-6 * us.Count)
                    for (int i = 0; i < us.Count; i++) us[i] = m + Math.IEEERemainder(us[i] - m, 2 * Math.PI);
            }
            for (int i = 0; i < us.Count; i++) { u0 = Math.Min(u0, us[i]); u1 = Math.Max(u1, us[i]); v0 = Math.Min(v0, vs[i]); v1 = Math.Max(v1, vs[i]); }
            return new Box2d(new Point2d(u0, v0), new Point2d(u1, v1));
        }
    }
}

namespace Inventor
{
    /// <summary>
    /// A part file's sketches on a face of its first body (&lt;FaceSketch Name Face="n"&gt;, n counted
    /// from 1) with their images, as the image light source template keeps its "ImageLightsource"
    /// sketch on the emitting face; and the names of the images of both kinds of sketch (Name
    /// attribute). An image file named without a folder lies beside the part file.
    /// </summary>
    internal static class FaceSketchFile
    {
        static XElement Image(SketchImage i)
        {
            return new XElement("Image", new XAttribute("Name", i.Name ?? ""), new XAttribute("File", i.ReferencedFileDescriptor.FullFileName ?? ""),
                new XAttribute("X", i.Position.X.ToString("R", CultureInfo.InvariantCulture)), new XAttribute("Y", i.Position.Y.ToString("R", CultureInfo.InvariantCulture)),
                new XAttribute("Width", i.Width.ToString("R", CultureInfo.InvariantCulture)), new XAttribute("Height", i.Height.ToString("R", CultureInfo.InvariantCulture)));
        }

        internal static void Write(Document doc, XElement root)
        {
            var def = (doc as PartDocument)?.ComponentDefinition;
            if (def == null) return;
            foreach (XElement e in root.Elements("Sketch"))
            {
                PlanarSketch s = def.sketches.OfType<PlanarSketch>().FirstOrDefault(x => x.Name == (string)e.Attribute("Name"));
                if (s == null) continue;
                var images = e.Elements("Image").ToList();
                for (int i = 0; i < images.Count && i < s.SketchImages.Count; i++) images[i].SetAttributeValue("Name", s.SketchImages[i + 1].Name);
            }
            foreach (PlanarSketch s in def.sketches.OfType<PlanarSketch>())
            {
                int face = s.PlanarEntity is Face f && def.bodies.Count > 0 ? def.bodies[0].faces.IndexOf(f) : -1;
                if (face >= 0)
                    root.Add(new XElement("FaceSketch", new XAttribute("Name", s.Name), new XAttribute("Face", face + 1), s.SketchImages.Cast<SketchImage>().Select(Image)));
            }
        }

        internal static void Read(Document doc, XElement root)
        {
            var def = (doc as PartDocument)?.ComponentDefinition;
            if (def == null) return;
            string folder = System.IO.Path.GetDirectoryName(doc.FullFileName ?? "") ?? "";
            Func<string, string> full = file => string.IsNullOrEmpty(file) || System.IO.Path.IsPathRooted(file) ? file : System.IO.Path.Combine(folder, file);
            foreach (XElement e in root.Elements("Sketch"))
            {
                PlanarSketch s = def.sketches.OfType<PlanarSketch>().LastOrDefault(x => x.Name == (string)e.Attribute("Name"));
                if (s == null) continue;
                var images = e.Elements("Image").ToList();
                for (int i = 0; i < images.Count && i < s.SketchImages.Count; i++)
                {
                    SketchImage image = s.SketchImages[i + 1];
                    if (images[i].Attribute("Name") != null) image.Name = (string)images[i].Attribute("Name");
                    image.ReferencedFileDescriptor.FileDescriptor.ReplaceReference(full(image.ReferencedFileDescriptor.FullFileName));
                }
            }
            foreach (XElement e in root.Elements("FaceSketch"))
            {
                int face = (int?)e.Attribute("Face") ?? 1;
                if (def.bodies.Count == 0 || face < 1 || face > def.bodies[0].faces.Count) continue;
                PlanarSketch sketch = def.Sketches.Add(def.bodies[0].faces[face - 1]);
                sketch.Name = (string)e.Attribute("Name");
                foreach (XElement i in e.Elements("Image"))
                {
                    Func<string, double> d = n => double.Parse((string)i.Attribute(n), CultureInfo.InvariantCulture);
                    SketchImage image = sketch.SketchImages.Add(full((string)i.Attribute("File")), new Point2d(d("X"), d("Y")));
                    if (i.Attribute("Name") != null) image.Name = (string)i.Attribute("Name");
                    image.Width = d("Width");
                    image.Height = d("Height");
                }
            }
        }
    }
}

namespace Inventor
{
    public partial class Sketches3D
    {
        internal ComponentDefinition definition;

        public Sketch3D Add()
        {
            var sketch = new Sketch3D { Parent = definition, Name = "3D Sketch" + (definition.sketches3D.Count + 1) };
            definition.sketches3D.Add(sketch);
            AddItem(sketch);
            definition.Document.Dirty = true;
            return sketch;
        }
    }

    /// <summary>The lines and splines of a 3D sketch: lines between two points, splines through their fit points.</summary>
    public partial class Sketch3DEntities
    {
        internal Sketch3D sketch;

        static Point PointOf(object p) { return p is SketchPoint3D s ? s.Geometry : ((Point)p).Copy(); }

        private T Keep<T>(T entity) where T : SketchEntity3D
        {
            entity.Parent = sketch;
            sketch.entities.Add(entity);
            AddItem(entity);
            if (sketch.Parent is ComponentDefinition def) def.Document.Dirty = true;
            return entity;
        }

        public SketchLine3D AddByTwoPoints(object StartPoint, object EndPoint, bool InferSelection = true)
        {
            return Keep(new SketchLine3D { geometry = new LineSegment(PointOf(StartPoint), PointOf(EndPoint)) });
        }

        public SketchSpline3D Add(ObjectCollection FitPoints)
        {
            var points = FitPoints.Cast<object>().Select(PointOf).ToList();
            // The fit points are stored as the curve's poles here, whereas the poles of an
            // Inventor spline fitted through points generally differ from those points.
            return Keep(new SketchSpline3D { geometry = new BSplineCurve { Poles = points.SelectMany(Geo.Xyz).ToArray() } });
        }
    }

    public partial class SketchLine3D
    {
        public SketchPoint3D StartSketchPoint { get { return new SketchPoint3D(geometry.StartPoint) { Parent = Parent }; } }
        public SketchPoint3D EndSketchPoint { get { return new SketchPoint3D(geometry.EndPoint) { Parent = Parent }; } }
    }

    public partial class SketchSpline3D
    {
        public SketchPoint3D StartSketchPoint { get { return new SketchPoint3D(geometry.PolePoints.First()) { Parent = Parent }; } }
        public SketchPoint3D EndSketchPoint { get { return new SketchPoint3D(geometry.PolePoints.Last()) { Parent = Parent }; } }
    }

    /// <summary>
    /// A sweep of a profile's circle along its path (lines, splines through their points, arcs):
    /// the tube's side face and its two end caps as meshes, the circle carried along the path
    /// without twist.
    /// </summary>
    internal static class Sweep
    {
        static IEnumerable<Point> Points(object curve)
        {
            switch (curve)
            {
                case LineSegment l: return new[] { l.StartPoint, l.EndPoint };
                case BSplineCurve b: return Enumerable.Range(0, 8 * Math.Max(1, b.PolePoints.Length - 1) + 1).Select(i => b.Evaluator.PointAt(i / 8.0));
                case Arc3d a: return Enumerable.Range(0, 33).Select(i => a.At(a.StartAngle + a.SweepAngle * i / 32));
                default: return new Point[0];
            }
        }

        internal static void MakeFaces(SweepFeature feature, PartFeatureOperationEnum operation)
        {
            var part = feature.definition as PartComponentDefinition;
            PlanarSketch sketch = feature.Definition.Profile?.sketch;
            // Only the profile's first circle is used, and only its radius: the tube is centred on
            // the path wherever the circle lies. Inventor sweeps the whole profile from where it
            // is.
            SketchCircle circle = feature.Definition.Profile?.entities.OfType<SketchCircle>().FirstOrDefault();
            if (part == null || sketch == null || circle == null) return;
            var path = new List<Point>();
            foreach (PathEntity e in feature.Definition.Path)
                foreach (Point p in Points(e.Curve))
                    if (path.Count == 0 || path[path.Count - 1].DistanceTo(p) > 1e-9) path.Add(p);
            if (path.Count < 2) return;
            // The path runs from the end nearest the profile.
            Point center = sketch.SketchToModelSpace(circle.CenterSketchPoint.Geometry);
            if (path[path.Count - 1].DistanceTo(center) < path[0].DistanceTo(center)) path.Reverse();
            double r = circle.Radius;
            const int n = 32;
            // As with the extrude, a cut or intersect operation only adds faces here instead of
            // removing material or keeping the common volume as Inventor does.
            SurfaceBody body = operation == PartFeatureOperationEnum.kNewBodyOperation && part.bodies.Any(b => b.faces.Count > 0)
                ? part.AddBody("Solid" + (part.bodies.Count + 1))
                : part.bodies.FirstOrDefault() ?? part.AddBody("Solid1");
            var rings = new List<Point[]>();
            var normals = new List<Vector[]>();
            Vector u = null;
            for (int i = 0; i < path.Count; i++)
            {
                Vector t = path[Math.Max(0, i - 1)].VectorTo(path[Math.Min(path.Count - 1, i + 1)]);
                t.Normalize();
                if (u == null) Geo.Basis(t, out u, out Vector _);
                else { Vector along = t.Copy(); along.ScaleBy(u.DotProduct(t)); u.SubtractVector(along); u.Normalize(); }
                Vector v = t.CrossProduct(u);
                v.Normalize();
                var ring = new Point[n];
                var ns = new Vector[n];
                for (int k = 0; k < n; k++)
                {
                    double phi = 2 * Math.PI * k / n;
                    ns[k] = new Vector(u.X * Math.Cos(phi) + v.X * Math.Sin(phi), u.Y * Math.Cos(phi) + v.Y * Math.Sin(phi), u.Z * Math.Cos(phi) + v.Z * Math.Sin(phi));
                    ring[k] = Geo.Add(path[i], ns[k], r);
                }
                rings.Add(ring);
                normals.Add(ns);
            }
            // The tube's side face gets no geometry here, only a mesh, whereas an Inventor face
            // always has a surface as its geometry.
            Face side = body.AddFace(null, null);
            side.CreatedByFeature = feature;
            side.meshCoordinates = rings.SelectMany(ring => ring.SelectMany(Geo.Xyz)).ToArray();
            side.meshNormals = normals.SelectMany(ns => ns.SelectMany(Geo.Xyz)).ToArray();
            var indices = new List<int>();
            for (int i = 0; i + 1 < rings.Count; i++)
                for (int k = 0; k < n; k++)
                {
                    int a = i * n + k + 1, b = i * n + (k + 1) % n + 1, c = a + n, d = b + n;
                    indices.AddRange(new[] { a, b, d, a, d, c });
                }
            side.meshIndices = indices.ToArray();
            foreach (bool end in new[] { false, true })
            {
                Point[] ring = end ? rings[rings.Count - 1] : rings[0];
                Vector normal = end ? path[path.Count - 2].VectorTo(path[path.Count - 1]) : path[1].VectorTo(path[0]);
                normal.Normalize();
                Face cap = body.AddFace(new Plane(end ? path[path.Count - 1] : path[0], normal.AsUnitVector()), null);
                cap.CreatedByFeature = feature;
                cap.fromEntity = end ? "End" : "Start";
                cap.meshCoordinates = ring.SelectMany(Geo.Xyz).ToArray();
                cap.meshNormals = ring.SelectMany(p => Geo.Xyz(normal)).ToArray();
                var t = new List<int>();
                for (int k = 1; k + 1 < n; k++) t.AddRange(end ? new[] { 1, k + 1, k + 2 } : new[] { 1, k + 2, k + 1 });
                cap.meshIndices = t.ToArray();
            }
        }
    }

    /// <summary>A part file's 3D sketches (&lt;Sketch3D Name&gt; with &lt;Line Points&gt; and &lt;Spline Points&gt;, x y z of each point).</summary>
    internal static class Sketch3DFile
    {
        static string Text(IEnumerable<Point> points) { return string.Join(" ", points.SelectMany(Geo.Xyz).Select(v => v.ToString("R", CultureInfo.InvariantCulture))); }

        internal static void Write(Document doc, XElement root)
        {
            var def = (doc as PartDocument)?.ComponentDefinition;
            if (def == null) return;
            foreach (Sketch3D s in def.sketches3D)
                root.Add(new XElement("Sketch3D", new XAttribute("Name", s.Name ?? ""),
                    s.entities.OfType<SketchLine3D>().Select(l => new XElement("Line", new XAttribute("Points", Text(new[] { l.geometry.StartPoint, l.geometry.EndPoint })))),
                    s.entities.OfType<SketchSpline3D>().Select(l => new XElement("Spline", new XAttribute("Points", Text(l.geometry.PolePoints))))));
        }

        internal static void Read(Document doc, XElement root)
        {
            var def = (doc as PartDocument)?.ComponentDefinition;
            if (def == null) return;
            foreach (XElement e in root.Elements("Sketch3D"))
            {
                Sketch3D sketch = def.Sketches3D.Add();
                sketch.Name = (string)e.Attribute("Name");
                foreach (XElement c in e.Elements())
                {
                    double[] v = ((string)c.Attribute("Points") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                    var points = new ObjectCollection();
                    for (int i = 0; i + 2 < v.Length; i += 3) points.Add(new Point(v[i], v[i + 1], v[i + 2]));
                    if (c.Name.LocalName == "Line" && points.Count == 2) sketch.SketchLines3D.AddByTwoPoints(points[1], points[2]);
                    else if (c.Name.LocalName == "Spline" && points.Count >= 2) sketch.SketchSplines3D.Add(points);
                }
            }
        }
    }
}

namespace Inventor
{
    /// <summary>A 3D sketch's curve seen through an occurrence of its part, as picking one in an assembly gives it.</summary>
    public partial class SketchEntity3DProxy : InventorObject
    {
        public ComponentOccurrence ContainingOccurrence { get; internal set; }
        public SketchEntity3D NativeObject { get; internal set; }

        /// <summary>The curves of the 3D sketches of an occurrence's part, each through the occurrence (for the host's pick list).</summary>
        public static IEnumerable<SketchEntity3DProxy> Of(ComponentOccurrence occurrence)
        {
            if (!(occurrence.Definition is PartComponentDefinition def)) return new SketchEntity3DProxy[0];
            return def.sketches3D.SelectMany(s => s.entities).Where(e => !(e is SketchPoint3D)).Select(e => new SketchEntity3DProxy { ContainingOccurrence = occurrence, NativeObject = e, Parent = occurrence });
        }

        public override string ToString()
        {
            // Inventor's COM objects give only a generic type name from ToString; here the text
            // names the occurrence, the sketch and the entity's type.
            return ContainingOccurrence.Name + " / " + ((NativeObject.Parent as Sketch3D)?.Name ?? "") + " / " + NativeObject.GetType().Name;
        }
    }
}

namespace Inventor
{
    /// <summary>A part's work plane seen through an occurrence (its plane in assembly space when made).</summary>
    public partial class WorkPlaneProxy : WorkPlane
    {
        internal WorkPlaneProxy(ComponentOccurrence occurrence, WorkPlane native)
            : base((ComponentDefinition)native.Parent, native.Name, native.Origin.Copy(), native.XAxis.Copy(), native.YAxis.Copy())
        {
            ContainingOccurrence = occurrence;
            NativeObject = native;
            // The plane is placed once, with the occurrence's transformation at this moment, so
            // moving the occurrence later leaves this proxy where it was; an Inventor proxy
            // follows its occurrence.
            Matrix m = occurrence.Transformation;
            Origin.TransformBy(m);
            XAxis.TransformBy(m);
            YAxis.TransformBy(m);
        }

        public ComponentOccurrence ContainingOccurrence { get; private set; }
        public WorkPlane NativeObject { get; private set; }
    }

    public partial class Parameter
    {
        /// <summary>Evaluates the expression again, so a parameter follows the parameters it names.</summary>
        internal void Reevaluate()
        {
            if (expression != null && owner != null) value = ExpressionEvaluator.Evaluate(expression, Units, owner);
        }
    }

    public partial class AssemblyConstraint
    {
        /// <summary>For mates and flushes of two work planes: whether the offset counts against the first plane's normal (-1) or along it (1); 0 for others.</summary>
        internal double side;
    }

    /// <summary>
    /// The assembly's mates and flushes of work planes with offsets, held on update: the second
    /// plane's occurrence (unless grounded) moves along the first plane's normal until their
    /// distance is the offset again; the side of the offset is the one they had when constrained.
    /// Inserts of circular edges are solved as they are made and held on update.
    /// </summary>
    internal static class ConstraintSolve
    {
        static bool Frame(object entity, out Point origin, out Vector normal, out ComponentOccurrence occurrence)
        {
            origin = null; normal = null; occurrence = null;
            var plane = entity as WorkPlane;
            if (plane == null) return false;
            if (entity is WorkPlaneProxy proxy) { occurrence = proxy.ContainingOccurrence; plane = proxy.NativeObject; }
            origin = plane.Origin.Copy();
            normal = plane.XAxis.CrossProduct(plane.YAxis);
            normal.Normalize();
            if (occurrence != null) { Matrix m = occurrence.Transformation; origin.TransformBy(m); normal.TransformBy(m); }
            return true;
        }

        static Parameter Offset(AssemblyConstraint c) { return (c as MateConstraint)?.Offset ?? (c as FlushConstraint)?.Offset; }

        internal static void Learn(AssemblyConstraint c)
        {
            Parameter offset = Offset(c);
            if (offset == null || !Frame(c.EntityOne, out Point p1, out Vector n1, out _) || !Frame(c.EntityTwo, out Point p2, out _, out _)) return;
            double d = p1.VectorTo(p2).DotProduct(n1), v = (double)offset.Value;
            c.side = Math.Abs(v) > 1e-9 && d * v < 0 ? -1 : 1;
        }

        /// <summary>
        /// An insert of two circular edges: the second edge's occurrence (unless grounded) moves so that its circle
        /// lies on the first circle's axis, its plane the distance against that axis from the first's, the axis taken
        /// along the first part's X axis (its optical axis): a negative distance leaves that gap downstream.
        /// </summary>
        static bool Insert(InsertConstraint c)
        {
            var one = c.EntityOne as EdgeProxy;
            var two = c.EntityTwo as EdgeProxy;
            var first = one?.Geometry as Circle;
            var second = two?.Geometry as Circle;
            if (first == null || second == null || two.ContainingOccurrence.Grounded) return false;
            Vector axis = first.Normal.AsVector(), x = new Vector(1, 0, 0);
            x.TransformBy(one.ContainingOccurrence.Transformation);
            axis.ScaleBy((axis.DotProduct(x) < 0 ? 1 : -1) * (double)c.Distance.Value);
            Point target = first.Center.Copy();
            target.TranslateBy(axis);
            // The second occurrence is only shifted, never turned, so its circle's axis keeps its
            // direction here; an Inventor insert also aligns the two axes.
            Vector move = second.Center.VectorTo(target);
            if (move.Length < 1e-9) return false;
            Matrix m = two.ContainingOccurrence.Transformation;
            Vector t = m.Translation;
            t.AddVector(move);
            m.SetTranslation(t);
            two.ContainingOccurrence.Transformation = m;
            return true;
        }

        internal static void Run(AssemblyComponentDefinition def)
        {
            // Each pass re-evaluates the list in order, so a parameter that depends on a changed
            // one through a longer chain listed in reverse order can keep an old value after three
            // passes; Inventor updates any chain.
            for (int pass = 0; pass < 3; pass++)
                foreach (Parameter p in def.Parameters.items) p.Reevaluate();
            for (int pass = 0; pass < 10; pass++)
            {
                bool moved = false;
                foreach (AssemblyConstraint c in def.constraints)
                {
                    if (c is InsertConstraint insert) { if (!c.Suppressed && Insert(insert)) moved = true; continue; }
                    if (c.side == 0 || c.Suppressed) continue;
                    if (!Frame(c.EntityOne, out Point p1, out Vector n1, out _) || !Frame(c.EntityTwo, out Point p2, out _, out ComponentOccurrence occurrence)) continue;
                    if (occurrence == null || occurrence.Grounded) continue;
                    // Only the translation along the first plane's normal is changed here, so
                    // planes that are not parallel stay as they are; Inventor's solver also turns
                    // occurrences so that the planes face as the constraint requires.
                    double delta = c.side * (double)Offset(c).Value - p1.VectorTo(p2).DotProduct(n1);
                    if (Math.Abs(delta) < 1e-9) continue;
                    Matrix m = occurrence.Transformation;
                    Vector t = m.Translation;
                    n1.ScaleBy(delta);
                    t.AddVector(n1);
                    m.SetTranslation(t);
                    occurrence.Transformation = m;
                    moved = true;
                }
                if (!moved) break;
            }
        }
    }
}

namespace Inventor
{
    /// <summary>A view's picture: the triangles of the shown document's bodies seen from the camera (eye to target, up vector), fitted to the picture, shaded by how squarely they face the eye, farthest first.</summary>
    internal static class ViewPicture
    {
        internal static void Write(View view, string fileName, int width, int height)
        {
            IEnumerable<SurfaceBody> bodies = view.Document is PartDocument part ? part.ComponentDefinition.SurfaceBodies.Cast<SurfaceBody>()
                : view.Document is AssemblyDocument asm ? asm.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().Where(o => o.Visible && !o.Suppressed).SelectMany(o => o.SurfaceBodies.Cast<SurfaceBody>())
                : new SurfaceBody[0];
            Vector dir = view.Camera.Eye.VectorTo(view.Camera.Target);
            if (dir.Length < 1e-12) dir = new Vector(0, 0, -1);
            dir.Normalize();
            Vector right = dir.CrossProduct(view.Camera.UpVector.AsVector());
            if (right.Length < 1e-12) Geo.Basis(dir, out right, out Vector _);
            right.Normalize();
            Vector up = right.CrossProduct(dir);
            var triangles = new List<Tuple<double, double[], int>>();
            foreach (SurfaceBody b in bodies)
            {
                if (!b.Visible) continue;
                b.CalculateFacets(0.01, out int vc, out int fc, out double[] c, out double[] n, out int[] idx);
                for (int i = 0; i + 2 < idx.Length; i += 3)
                {
                    var p = new[] { idx[i] - 1, idx[i + 1] - 1, idx[i + 2] - 1 }.Select(k => new Point(c[3 * k], c[3 * k + 1], c[3 * k + 2])).ToArray();
                    Vector normal = p[0].VectorTo(p[1]).CrossProduct(p[0].VectorTo(p[2]));
                    double shade = normal.Length < 1e-20 ? 0.5 : Math.Abs(normal.DotProduct(dir)) / normal.Length;
                    // Points are projected straight onto the plane across the view direction, so a
                    // perspective camera is drawn as an orthographic view here, unlike Inventor.
                    var uv = p.SelectMany(q => new[] { q.X * right.X + q.Y * right.Y + q.Z * right.Z, q.X * up.X + q.Y * up.Y + q.Z * up.Z }).ToArray();
                    double depth = p.Average(q => q.X * dir.X + q.Y * dir.Y + q.Z * dir.Z);
                    // The grey level comes only from how squarely a triangle faces the eye, not
                    // from appearances or the view's lighting as in Inventor's picture.
                    triangles.Add(Tuple.Create(depth, uv, (int)(70 + 170 * shade)));
                }
            }
            string path = Documents.Normalize(fileName);
            string folder = System.IO.Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder)) System.IO.Directory.CreateDirectory(folder);
            width = Math.Max(1, width); height = Math.Max(1, height);
            using (var bmp = new System.Drawing.Bitmap(width, height))
            {
                using (var g = System.Drawing.Graphics.FromImage(bmp))
                {
                    g.Clear(System.Drawing.Color.White);
                    if (triangles.Count > 0)
                    {
                        double u0 = triangles.Min(t => Math.Min(t.Item2[0], Math.Min(t.Item2[2], t.Item2[4]))), u1 = triangles.Max(t => Math.Max(t.Item2[0], Math.Max(t.Item2[2], t.Item2[4])));
                        double v0 = triangles.Min(t => Math.Min(t.Item2[1], Math.Min(t.Item2[3], t.Item2[5]))), v1 = triangles.Max(t => Math.Max(t.Item2[1], Math.Max(t.Item2[3], t.Item2[5])));
                        // The picture is always fitted to the outline of the bodies, whatever the
                        // camera's zoom, whereas Inventor saves what the view shows.
                        double scale = 0.9 * Math.Min(width / Math.Max(u1 - u0, 1e-9), height / Math.Max(v1 - v0, 1e-9));
                        Func<double, double, System.Drawing.PointF> at = (u, v) => new System.Drawing.PointF((float)(width / 2.0 + (u - (u0 + u1) / 2) * scale), (float)(height / 2.0 - (v - (v0 + v1) / 2) * scale));
                        foreach (var t in triangles.OrderByDescending(t => t.Item1))
                            using (var brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(t.Item3, t.Item3, Math.Min(255, t.Item3 + 15))))
                                g.FillPolygon(brush, new[] { at(t.Item2[0], t.Item2[1]), at(t.Item2[2], t.Item2[3]), at(t.Item2[4], t.Item2[5]) });
                    }
                }
                string ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
                bmp.Save(path, ext == ".png" ? System.Drawing.Imaging.ImageFormat.Png : ext == ".jpg" || ext == ".jpeg" ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Bmp);
            }
        }
    }
}
