/*
 * Reads roof and building geometry out of the active Inventor assembly for the PV layout. Pick
 * lets the user click faces and returns them. Surfaces turns the planar ones into PvSurface
 * normals, outlines and holes, and uses Loop to chain each edge loop into an ordered polyline.
 * Building tessellates every visible leaf part into a triangle list. Model points are multiplied
 * by 0.01, turning Inventor's centimetre database units into metres, and mapped through
 * PvFrameOfModel.ToField into the field frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralneDex.SolarField;
using Inventor;

namespace ralneDex.SolarPv
{
    internal static class PvRoofReader
    {
        private static Application App => FX64_Utility.InvApp;

        /// <summary>Picks the roof faces. The picked faces stay highlighted until Esc ends the picking.</summary>
        public static List<object> Pick(Action<int> chosen = null)
        {
            var picked = new List<object>();
            AssemblyDocument doc = PvBuilder.ActiveAssembly();
            if (doc == null)
            {
                throw new InvalidOperationException(SolarText.T("Bitte zuerst die Baugruppe mit dem Gebäude öffnen.", Lang.Tr("Open the assembly with the building first.")));
            }

            // The highlight set keeps picked faces visible while picking continues; deleting it in
            // finally clears the highlight even when Pick throws.
            HighlightSet keep = doc.CreateHighlightSet();
            try
            {
                while (true)
                {
                    object face = App.CommandManager.Pick(SelectionFilterEnum.kPartFaceFilter,
                        SolarText.T("Dachfläche anklicken (" + picked.Count + " gewählt), Esc beendet", Lang.Tr("Click a roof face (") + picked.Count + Lang.Tr(" selected), Esc finishes")));
                    // A null pick means the user pressed Esc.
                    if (face == null) { break; }
                    // Clicking an already picked face again is ignored, matched by reference or by
                    // Equals.
                    if (picked.Any(f => f == face || f.Equals(face))) { continue; }
                    picked.Add(face);
                    keep.AddItem(face);
                    // The callback gets the running count after each new face.
                    chosen?.Invoke(picked.Count);
                }
            }
            finally
            {
                keep.Delete();
            }
            return picked;
        }

        public static List<PvSurface> Surfaces(PvDefinition f, IEnumerable<object> faces)
        {
            var model = new PvFrameOfModel(f);
            var result = new List<PvSurface>();
            // Cast throws if an element is not a Face.
            foreach (Face face in faces.Cast<Face>())
            {
                if (face.SurfaceType != SurfaceTypeEnum.kPlaneSurface) { continue; }
                var s = new PvSurface { Name = Name(face) };
                var from = new double[3]; var normal = new double[3];
                Point origin = face.PointOnFace;
                from[0] = origin.X; from[1] = origin.Y; from[2] = origin.Z;
                // The normal is taken at a point Inventor reports on the face; as a direction it
                // is not scaled, only mapped and normalised.
                face.Evaluator.GetNormalAtPoint(ref from, ref normal);
                s.Normal = new PvPoint(model.ToField(new Vec3(normal[0], normal[1], normal[2])).Unit());
                foreach (EdgeLoop loop in face.EdgeLoops)
                {
                    List<PvPoint> points = Loop(loop).Select(p => new PvPoint(model.ToField(p * 0.01))).ToList();
                    if (points.Count < 3) { continue; }
                    // Loops with under three points are dropped; the outer loop becomes the
                    // outline, and if there are several the last one wins. All others become
                    // holes.
                    if (loop.IsOuterEdgeLoop) { s.Outline = points; } else { s.Holes.Add(points); }
                }
                // A face is kept only if it has an outer loop of at least three points.
                if (s.Outline.Count >= 3) { result.Add(s); }
            }
            return result;
        }

        /// <summary>The name of the occurrence the face belongs to.</summary>
        private static string Name(Face face)
        {
            FaceProxy proxy = face as FaceProxy;
            // A face that is not a proxy has no occurrence, so its name is empty.
            return proxy == null ? "" : proxy.ContainingOccurrence.Name;
        }

        /// <summary>An edge loop as a polyline of sampled edge points.</summary>
        private static List<Vec3> Loop(EdgeLoop loop)
        {
            var loops = new List<List<Vec3>>();
            foreach (Edge edge in loop.Edges)
            {
                CurveEvaluator eval = edge.Evaluator;
                eval.GetParamExtents(out double start, out double end);
                // Straight edges are sampled at their two ends; any other curve is split into 16
                // equal parameter steps, giving 17 points.
                int samples = edge.GeometryType == CurveTypeEnum.kLineSegmentCurve || edge.GeometryType == CurveTypeEnum.kLineCurve ? 1 : 16;
                var parameters = new double[samples + 1];
                for (int i = 0; i <= samples; i++) { parameters[i] = start + (end - start) * i / samples; }
                var points = new double[3 * (samples + 1)];
                // The points come back flattened as x, y, z for each parameter.
                eval.GetPointAtParam(ref parameters, ref points);
                loops.Add(Enumerable.Range(0, samples + 1).Select(i => new Vec3(points[3 * i], points[3 * i + 1], points[3 * i + 2])).ToList());
            }
            // The edges are not necessarily in order; join them at their ends.
            var result = new List<Vec3>();
            if (loops.Count == 0) { return result; }
            result.AddRange(loops[0]); loops.RemoveAt(0);
            while (loops.Count > 0)
            {
                Vec3 end = result[result.Count - 1];
                // Finds the remaining edge whose start or end lies nearest the chain's end;
                // reverse is set when its last point is the nearer one.
                int best = 0; bool reverse = false; double bestDist = double.MaxValue;
                for (int i = 0; i < loops.Count; i++)
                {
                    double a = (loops[i][0] - end).Length, b = (loops[i][loops[i].Count - 1] - end).Length;
                    if (a < bestDist) { bestDist = a; best = i; reverse = false; }
                    if (b < bestDist) { bestDist = b; best = i; reverse = true; }
                }
                // When no edge meets the chain's end within 1e-3 model units but one meets its
                // start, the chain is reversed so the next pass grows it from the other side.
                if (bestDist > 1e-3 && loops.Count > 0 && result.Count > 0)
                {
                    Vec3 start = result[0];
                    if (loops.Any(c => (c[0] - start).Length < 1e-3 || (c[c.Count - 1] - start).Length < 1e-3))
                    { result.Reverse(); continue; }
                }
                var next = loops[best]; loops.RemoveAt(best);
                if (reverse) { next.Reverse(); }
                // Skip(1) drops the joint point already present at the chain's end.
                result.AddRange(next.Skip(1));
            }
            // A closing point equal to the first one is removed so the outline has no repeated
            // vertex.
            if (result.Count > 1 && (result[0] - result[result.Count - 1]).Length < 1e-3) { result.RemoveAt(result.Count - 1); }
            return result;
        }

        public static PvMesh Building(PvDefinition f, Action<string> progress = null)
        {
            AssemblyDocument doc = PvBuilder.ActiveAssembly();
            var model = new PvFrameOfModel(f);
            var triangles = new List<Vec3>();
            int done = 0;
            foreach (ComponentOccurrence o in doc.ComponentDefinition.Occurrences.AllLeafOccurrences)
            {
                // Skips suppressed and hidden occurrences and those for which PvBuilder.PartOf
                // returns an object.
                if (o.Suppressed || !o.Visible || PvBuilder.PartOf(o) != null) { continue; }
                // The whole building is read, not only the roof faces: a shadow falls
                // from the wall onto the roof, or from the dormer onto its neighbour.
                if (done++ % 25 == 0) { progress?.Invoke(SolarText.T("Gebäude lesen, Bauteil ", Lang.Tr("Reading the building, part ")) + done); }
                foreach (SurfaceBody body in o.SurfaceBodies)
                {
                    // The facet tolerance is 1.0 in model units. The returned indices are 1-based,
                    // hence the −1 below.
                    body.CalculateFacets(1.0, out int vertices, out int count, out var data, out _, out var indices);
                    for (int i = 0; i < 3 * count; i++)
                    {
                        int v = indices[i] - 1;
                        // Each three consecutive vertices form one triangle, so PvMesh receives a
                        // flat triangle list.
                        triangles.Add(model.ToField(new Vec3(data[3 * v], data[3 * v + 1], data[3 * v + 2]) * 0.01));
                    }
                }
            }
            return new PvMesh(triangles);
        }
    }
}
