using System.Collections.Generic;

namespace ralneDex.Analysis
{
    // One ray, with every surface it hits and its course there.
    internal sealed class RayRecord
    {
        /// <summary>
        /// The hits are kept in the order they happen; AnalysisView takes the last entry as the
        /// ray's final hit.
        /// </summary>
        public List<RayStep> Steps = new List<RayStep>();
        public bool Escapes;
        public RayEnd End = RayEnd.Other; // how the ray ended
    }

    // All rays taking the same way, and everything which answers a question about that way.
    internal sealed class RayPath
    {
        public string Key;
        /// <summary>
        /// Entries are named "part · face"; AnalysisView.Shorten relies on that separator.
        /// </summary>
        public List<string> Surfaces = new List<string>();
        public RayEnd End;              // how the rays of this way ended
        public List<RayRecord> Rays = new List<RayRecord>();
        public double Share;            // of all rays, 0..1
    }

    // One spot: where the chosen rays cross a surface or a plane.
    internal sealed class Footprint
    {
        public double CentreU, CentreV; // mm
        public double RmsRadius;        // mm, from the centre
        public double Share;            // of all rays, 0..1
        /// <summary>
        /// There is one entry per ray that reaches the surface or plane. PointPlot centres its axes
        /// on 0, not on CentreU/CentreV.
        /// </summary>
        public List<(double U, double V, double Flux)> Points = new List<(double, double, double)>();
    }
}
