/*
 * Takes face ids mapped to scene objects, keeps those whose objects are not lights and are glass
 * surfaces, and finds the matching Inventor faces through their export attribute. Each face is
 * summarized as an Outline (surface type, bounding box, area, a sample point and its normal).
 * Match pairs outlines that agree within the tolerances and whose normals are nearly opposite
 * where they touch. Join then rewrites the scene objects of every pair, editing scene.pObjects in
 * place as a side effect of Apply.
 */
using Inventor;
using RayTracerOpenCL;
using RayTracerOpenCL.OCLDouble;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ImportGeometry;

/// <summary>
/// Finds glass faces of different bodies that touch each other, with the same
/// outline and opposite normals, and joins each pair into a single surface: one
/// face takes the medium beyond the other one, the other face becomes an opening.
/// </summary>
internal static class ContactSurfaces
{
    /// <summary>
    /// Used both for each bounding-box coordinate in SameOutline and for the gap between a sample
    /// point and the other face in Apply.
    /// </summary>
    private const double Tolerance = 0.0002;    // cm
    /// <summary>
    /// Fraction of the larger area: areas 10 and 10.005 differ by 0.005, within 0.001 × 10.005 ≈
    /// 0.01, so they match.
    /// </summary>
    private const double AreaTolerance = 0.001; // relative

    /// <summary>Returns the number of joined pairs.</summary>
    internal static int Apply(SceneDefinition_OpenCL scene, Inventor.Application application,
        AssemblyDocument document, IEnumerable<Translation.IdPair> faceIds, Action<string> log)
    {
        var lightObjects = new HashSet<int>(scene.lights.Select(light => light.objectID));
        // One face id can map to several scene objects, so each entry keeps the distinct object
        // indices; ids outside pObjects are dropped before indexing it.
        var candidates = faceIds.Where(pair => pair.objectID >= 0 && pair.objectID < scene.pObjects.Count
                && !lightObjects.Contains((int)pair.objectID) && IsGlassSurface(scene.pObjects[(int)pair.objectID]))
            .GroupBy(pair => pair.faceID)
            .ToDictionary(group => group.Key, group => group.Select(pair => (int)pair.objectID).Distinct().ToList());
        // A pair needs two distinct face ids, so with fewer candidates nothing can be joined.
        if (candidates.Count < 2)
            return 0;

        var faces = new Dictionary<string, Face>();
        var outlines = new List<Outline>();
        // Only the first face found for each candidate id is described; a face whose attribute
        // read or description throws is skipped.
        foreach (object attributed in document.AttributeManager.FindObjects("FX64_Export", "FX64_FaceID"))
        {
            if (attributed is not Face face)
                continue;
            try
            {
                string id = face.AttributeSets.get_Item("FX64_Export").get_Item("FX64_FaceID").Value.ToString();
                if (!candidates.ContainsKey(id) || faces.ContainsKey(id))
                    continue;
                outlines.Add(Describe(id, face));
                faces.Add(id, face);
            }
            catch (Exception) { }
        }

        // The callback returns the other face's normal at the first face's sample point, or null
        // when that point lies farther than Tolerance from it, so faces with equal boxes that do
        // not touch are rejected.
        var pairs = Match(outlines, (other, point) =>
        {
            Face here = faces[other.FaceId];
            Point position = application.TransientGeometry.CreatePoint(point[0], point[1], point[2]);
            if (application.MeasureTools.GetMinimumDistance(position, here,
                    InferredTypeEnum.kNoInference, InferredTypeEnum.kNoInference) > Tolerance)
                return null;
            return NormalAt(here, point);
        });

        int differentCoatings = 0;
        foreach (var pair in pairs)
        {
            Join(scene, candidates[pair.Item1.FaceId], candidates[pair.Item2.FaceId], out bool different);
            if (different)
                differentCoatings++;
        }
        if (pairs.Count > 0)
            log?.Invoke("GPU: " + pairs.Count + " pair(s) of touching faces joined");
        if (differentCoatings > 0)
            log?.Invoke("GPU: " + differentCoatings + " pair(s) have different coatings on both sides; only one of them is used");
        return pairs.Count;
    }

    /// <summary>Each face in at most one pair: matching outline, little gap, opposite normals.</summary>
    internal static List<Tuple<Outline, Outline>> Match(IList<Outline> faces,
        Func<Outline, double[], double[]> normalAt)
    {
        var pairs = new List<Tuple<Outline, Outline>>();
        // Marks faces already paired so each face joins at most one pair; the inner loop stops as
        // soon as the first face is paired.
        var done = new bool[faces.Count];
        for (int first = 0; first < faces.Count; first++)
        {
            for (int second = first + 1; second < faces.Count && !done[first]; second++)
            {
                if (done[second] || !SameOutline(faces[first], faces[second]))
                    continue;
                // Touching faces of two bodies point away from each other.
                double[] other = normalAt(faces[second], faces[first].Point);
                // A dot product at or below -0.99 means the two normals differ from exactly
                // opposite by about 8 degrees at most.
                if (other == null || Dot(faces[first].Normal, other) > -0.99)
                    continue;
                pairs.Add(Tuple.Create(faces[first], faces[second]));
                done[first] = done[second] = true;
            }
        }
        return pairs;
    }

    /// <summary>
    /// The higher ranked side stays and takes the medium beyond the other surface as
    /// its first medium. The other side is turned into an opening.
    /// </summary>
    internal static void Join(SceneDefinition_OpenCL scene, List<int> first,
        List<int> second, out bool differentCoatings)
    {
        var one = scene.pObjects[first[0]].physicalInterface;
        var other = scene.pObjects[second[0]].physicalInterface;
        // The second side is kept only when it ranks strictly higher; on a tie the first side is
        // kept.
        bool firstKept = Rank(other) > Rank(one);
        var kept = firstKept ? second : first;
        var dropped = firstKept ? first : second;

        // Coatings are compared only when both sides are smooth, since one side's objects lose
        // their geometry below.
        differentCoatings = Rank(one) == 2 && Rank(other) == 2
            && (one.coating.type != other.coating.type || one.coating.r != other.coating.r || one.coating.t != other.coating.t);
        // The medium on the far side of the dropped surface, so the kept surface faces that glass
        // directly.
        int ahead = (firstKept ? one : other).medium2ID;
        foreach (int id in kept)
        {
            var item = scene.pObjects[id];
            item.physicalInterface.medium1ID = ahead;
            scene.pObjects[id] = item;
        }
        foreach (int id in dropped)
        {
            var item = scene.pObjects[id];
            // Every object of the dropped face id loses its geometry, not just the first one used
            // for ranking.
            item.surfaceGeometry.geometry.type = oclGeometryType.GEOMETRY_NONE;
            scene.pObjects[id] = item;
        }
    }

    /// <summary>
    /// No detector, medium 0 on the first side and a real medium on the second.
    /// </summary>
    private static bool IsGlassSurface(oclPhysicalObject item) =>
        item.detectorID == -1 && item.physicalInterface.medium1ID == 0 && item.physicalInterface.medium2ID > 0;

    /// <summary>2 for a surface that is not rough (scattering weight 100), 1 for a rough surface.</summary>
    private static int Rank(oclPhysicalInterface surface) =>
        surface.scatteringWeight >= 100.0 ? 2 : 1;

    private static Outline Describe(string id, Face face)
    {
        var box = face.Evaluator.RangeBox;
        // This point serves both for this face's own normal and for the distance and normal test
        // against a partner face.
        var point = new[] { face.PointOnFace.X, face.PointOnFace.Y, face.PointOnFace.Z };
        return new Outline
        {
            FaceId = id,
            SurfaceType = (int)face.SurfaceType,
            Min = new[] { box.MinPoint.X, box.MinPoint.Y, box.MinPoint.Z },
            Max = new[] { box.MaxPoint.X, box.MaxPoint.Y, box.MaxPoint.Z },
            Area = face.Evaluator.Area,
            Point = point,
            Normal = NormalAt(face, point),
        };
    }

    private static double[] NormalAt(Face face, double[] point)
    {
        // The point is cloned because GetNormalAtPoint takes its arrays by reference and could
        // change the caller's copy.
        var location = (double[])point.Clone();
        var normal = new double[3];
        face.Evaluator.GetNormalAtPoint(ref location, ref normal);
        return normal;
    }

    private static bool SameOutline(Outline first, Outline second)
    {
        // Faces of different surface kinds never match, whatever their boxes and areas.
        if (first.SurfaceType != second.SurfaceType)
            return false;
        for (int axis = 0; axis < 3; axis++)
        {
            if (Math.Abs(first.Min[axis] - second.Min[axis]) > Tolerance ||
                Math.Abs(first.Max[axis] - second.Max[axis]) > Tolerance)
                return false;
        }
        return Math.Abs(first.Area - second.Area) <= AreaTolerance * Math.Max(first.Area, second.Area);
    }

    private static double Dot(double[] one, double[] other) => one[0] * other[0] + one[1] * other[1] + one[2] * other[2];

    internal sealed class Outline
    {
        internal string FaceId;
        internal int SurfaceType;
        internal double[] Min;
        internal double[] Max;
        internal double Area;
        internal double[] Point;
        internal double[] Normal;
    }
}
