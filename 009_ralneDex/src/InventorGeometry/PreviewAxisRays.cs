using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace InventorGeometry;

/// <summary>
/// Sends up to 64 copies of a light's first active ray from a given center along a
/// given axis. After tracing, the copies are grouped by the path they took, and for
/// every light and wavelength the most common path is kept, with a few other
/// frequent paths when the most common one is shared by enough rays.
/// </summary>
internal sealed class PreviewAxisRays
{
    /// <summary>
    /// The 64 copies go into the first slots of one chunk. Chunks shorter than that get one copy
    /// per slot.
    /// </summary>
    internal const int Copies = 64;
    private const double BranchShare = 0.25;
    private const int MaximumBranches = 4;
    private const int MinimumCountForBranches = 4;

    // id as traced -> (light object id, wavelength index within the light's spectrum).
    private readonly Dictionary<long, (int light, int wavelength)> _rays = new();

    /// <summary>The ids the RayStorage of this scene should return.</summary>
    internal ICollection<long> AllRayIds => _rays.Keys;

    /// <summary>
    /// Replaces the first rays of the chunk with copies of its first active ray, all
    /// starting at the center and pointing along the normalized axis.
    /// </summary>
    internal void Apply(int light, int wavelengths, int spectrumId,
        long offsetRayId, RayTracerOpenCL.OCLDouble.oclVector center,
        RayTracerOpenCL.OCLDouble.oclVector normal, RayTracerOpenCL.OCLDouble.oclRay[] rays)
    {
        // Only rays with a positive status count as active. A chunk without one is left unchanged.
        int first = Array.FindIndex(rays, r => r.status > 0);
        if (first < 0)
            return;  // no active ray in this chunk

        // Each copy keeps every field of this ray except position, direction and id.
        RayTracerOpenCL.OCLDouble.oclRay ray = rays[first];
        double length = Math.Sqrt(normal.x * normal.x + normal.y * normal.y + normal.z * normal.z);
        // A zero-length axis cannot be normalized, so the chunk is left as it is.
        if (length <= 0.0)
            return;

        int copies = Math.Min(Copies, rays.Length);
        for (int i = 0; i < copies; i++)
        {
            // Position has w = 1 and direction has w = 0, as homogeneous point and vector.
            ray.pos = new RayTracerOpenCL.OCLDouble.oclVector(center.x, center.y, center.z, 1);
            ray.dir = new RayTracerOpenCL.OCLDouble.oclVector(normal.x / length, normal.y / length, normal.z / length, 0);
            // Ids step by the number of wavelengths so that other wavelengths of the light fit in
            // between. For example, offset 1000, 3 wavelengths and spectrumId 1 give 1001, 1004,
            // 1007 and so on.
            ray.rayID = (int)(offsetRayId + (long)i * wavelengths + spectrumId);
            rays[i] = ray;
            _rays[ray.rayID] = (light, spectrumId);
        }
    }

    /// <summary>
    /// Shares 'requested' evenly between the lights and picks that many wavelengths per
    /// light. For each of them the most common path is taken; if it is shared by at
    /// least four rays, up to three other paths with at least a quarter of its count
    /// are added as well.
    /// </summary>
    internal List<long> Select(DataTable steps, long requested, out int used)
    {
        var paths = new Dictionary<long, StringBuilder>();
        // Steps are sorted by ray and then by step, so each path string follows the ray's steps in
        // order.
        foreach (DataRow row in steps.Rows.Cast<DataRow>().OrderBy(r => Convert.ToInt64(r["rayID"])).ThenBy(r => Convert.ToInt64(r["stepID"])))
        {
            long id = Convert.ToInt64(row["rayID"]);
            // Steps of rays not placed by Apply are ignored.
            if (!_rays.ContainsKey(id))
                continue;
            if (!paths.TryGetValue(id, out StringBuilder path))
                paths[id] = path = new StringBuilder();
            // The path key is every position rounded to 4 decimals plus the status. Rays that
            // agree to that precision count as one path. The invariant culture keeps the key the
            // same in every locale.
            foreach (string coordinate in new[] { "pos_x", "pos_y", "pos_z" })
                path.Append(Convert.ToDouble(row[coordinate]).ToString("F4", CultureInfo.InvariantCulture)).Append(' ');
            path.Append(Convert.ToInt64(row["status"])).Append(';');
        }

        var selected = new List<long>();
        used = 0;
        // Lights are taken in order of their id, so the result is the same on every run.
        var groups = paths.Keys
            .GroupBy(id => _rays[id].light)
            .OrderBy(g => g.Key)
            .ToList();
        foreach (var group in groups)
        {
            var wavelengths = group.Select(id => _rays[id].wavelength).Distinct().OrderBy(w => w).ToList();
            // Integer share, clamped to at least 1 and at most the light's wavelength count. With
            // requested 5 and 2 lights, each light gets 2. With more lights than requested, each
            // light still gets 1.
            int used2 = (int)Math.Max(1, Math.Min(wavelengths.Count, requested / groups.Count));
            for (int i = 0; i < used2; i++)
            {
                // Picks the middle of equal slices. For 10 wavelengths and 3 picks, the indices
                // are 1, 5 and 8. The index always stays below the count.
                int wave = wavelengths[(int)((i + 0.5) * wavelengths.Count / used2)];
                // The path of this wavelength that most rays share, the lowest id wins a tie.
                var ordered = group.Where(id => _rays[id].wavelength == wave)
                    .GroupBy(id => paths[id].ToString())
                    .Select(g => (most: g.Count(), first: g.Min()))
                    .OrderByDescending(b => b.most).ThenBy(b => b.first)
                    .ToList();
                // The list is never empty, because this wavelength came from the same group.
                int most = ordered[0].most;
                selected.Add(ordered[0].first);
                // Other frequent paths of this wavelength are only added when the
                // most common one is shared by enough rays.
                if (most >= MinimumCountForBranches)
                    selected.AddRange(ordered.Skip(1).Where(b => b.most >= BranchShare * most)
                        .Take(MaximumBranches - 1).Select(b => b.first));
                // Counts wavelengths, not ids. Each wavelength can add up to four ids.
                used++;
            }
        }
        return selected;
    }
}
