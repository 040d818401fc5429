// Stands in for the CAD system's loft (namespace Inventor), in its plainest form: the body between
// the section profiles in their order, each profile's outer loop taken at the same number of points
// along its length; one meshed side face between each two sections and a planar cap on the first and
// the last.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
    internal static class Loft
    {
        private const int N = 48;

        /// <summary>The outer loop of a section in model space, N points evenly along its length.</summary>
        private static List<Point> Ring(Profile profile, out List<Point2d> flat)
        {
            flat = SketchLoops.Polygon(SketchLoops.Of(profile.entities).OrderByDescending(l => Math.Abs(SketchLoops.Area(l))).First());
            var closed = flat.Concat(new[] { flat[0] }).ToList();
            var lengths = new List<double> { 0 };
            for (int i = 1; i < closed.Count; i++) lengths.Add(lengths[i - 1] + closed[i - 1].DistanceTo(closed[i]));
            var ring = new List<Point>();
            for (int k = 0; k < N; k++)
            {
                double s = lengths.Last() * k / N;
                int i = Math.Max(1, lengths.FindIndex(l => l >= s));
                double t = lengths[i] > lengths[i - 1] ? (s - lengths[i - 1]) / (lengths[i] - lengths[i - 1]) : 0;
                ring.Add(profile.sketch.SketchToModelSpace(new Point2d(closed[i - 1].X + (closed[i].X - closed[i - 1].X) * t, closed[i - 1].Y + (closed[i].Y - closed[i - 1].Y) * t)));
            }
            return ring;
        }

        private static Point Centre(List<Point> ring) { return new Point(ring.Average(p => p.X), ring.Average(p => p.Y), ring.Average(p => p.Z)); }

        internal static void MakeFaces(LoftFeature feature)
        {
            var part = feature.definition as PartComponentDefinition;
            List<Profile> sections = feature.Definition?.Sections?.Cast<object>().OfType<Profile>().ToList();
            if (part == null || sections == null || sections.Count < 2) return;
            SurfaceBody body = feature.Definition.Operation == PartFeatureOperationEnum.kNewBodyOperation && part.bodies.Any(b => b.faces.Count > 0)
                ? part.AddBody("Solid" + (part.bodies.Count + 1))
                : part.bodies.FirstOrDefault() ?? part.AddBody("Solid1");
            var flats = new List<List<Point2d>>();
            List<List<Point>> rings = sections.Select(s => { var r = Ring(s, out List<Point2d> f); flats.Add(f); return r; }).ToList();
            for (int k = 0; k + 1 < rings.Count; k++)
            {
                List<Point> a = rings[k], b = rings[k + 1];
                Point ca = Centre(a), cb = Centre(b);
                var coords = new List<double>();
                var normals = new List<double>();
                var indices = new List<int>();
                foreach (List<Point> ring in new[] { a, b })
                    for (int i = 0; i < N; i++)
                    {
                        // Outward: across the ring's tangent and the way to the other section, away from the axis.
                        Vector normal = ring[(i + N - 1) % N].VectorTo(ring[(i + 1) % N]).CrossProduct(a[i].VectorTo(b[i]));
                        Point c = ring == a ? ca : cb;
                        if (normal.DotProduct(c.VectorTo(ring[i])) < 0) normal.ScaleBy(-1);
                        if (normal.Length > 0) normal.Normalize();
                        coords.AddRange(Geo.Xyz(ring[i]));
                        normals.AddRange(Geo.Xyz(normal));
                    }
                for (int i = 0; i < N; i++)
                {
                    int j = (i + 1) % N;
                    int[] quad = { i + 1, j + 1, N + j + 1, N + i + 1 };
                    Vector n = a[i].VectorTo(a[j]).CrossProduct(a[i].VectorTo(b[i]));
                    if (n.DotProduct(ca.VectorTo(a[i])) < 0) quad = quad.Reverse().ToArray();
                    indices.AddRange(new[] { quad[0], quad[1], quad[2], quad[0], quad[2], quad[3] });
                }
                Face face = body.AddFace(null, null);
                face.CreatedByFeature = feature;
                face.meshCoordinates = coords.ToArray();
                face.meshNormals = normals.ToArray();
                face.meshIndices = indices.ToArray();
            }
            foreach (int k in new[] { 0, rings.Count - 1 })
            {
                // A cap faces away from its neighbouring section.
                Point c = Centre(rings[k]);
                Vector normal = Centre(rings[k == 0 ? 1 : k - 1]).VectorTo(c);
                normal.Normalize();
                List<Point2d> flat = flats[k];
                List<int> tris = SketchLoops.Triangulate(flat);
                Face cap = body.AddFace(new Plane(ModelPoint(sections[k], flat[0]), normal.AsUnitVector()), null);
                cap.CreatedByFeature = feature;
                cap.meshCoordinates = flat.SelectMany(p => Geo.Xyz(ModelPoint(sections[k], p))).ToArray();
                cap.meshNormals = flat.SelectMany(p => Geo.Xyz(normal)).ToArray();
                var t = new List<int>();
                for (int i = 0; i + 2 < tris.Count; i += 3)
                {
                    Point p0 = ModelPoint(sections[k], flat[tris[i]]), p1 = ModelPoint(sections[k], flat[tris[i + 1]]), p2 = ModelPoint(sections[k], flat[tris[i + 2]]);
                    bool along = p0.VectorTo(p1).CrossProduct(p0.VectorTo(p2)).DotProduct(normal) >= 0;
                    t.AddRange(along ? new[] { tris[i] + 1, tris[i + 1] + 1, tris[i + 2] + 1 } : new[] { tris[i] + 1, tris[i + 2] + 1, tris[i + 1] + 1 });
                }
                cap.meshIndices = t.ToArray();
            }
        }

        private static Point ModelPoint(Profile profile, Point2d p) { return profile.sketch.SketchToModelSpace(p); }
    }
}
