/*
 * Turns recorded ray histories into route summaries, spot measurements and a drawing. RayAnalysis
 * groups rays into routes keyed by the surface names they passed after their start and by how they
 * ended. It also builds footprints by projecting points onto U and V relative to Origin, then
 * derives a flux-weighted centre, RMS radius and share of emitted flux. Origin, Axis, U and V are
 * public fields read on every call, so they must be set before plane footprints or extents are
 * asked for. RayGraphics removes any earlier drawing, then draws a sample of the rays as line
 * segments in the assembly's client graphics.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ralneDex.Analysis
{
    /// <summary>
    /// Sorts the recorded rays by the route they took and how they ended, and measures where they arrive on a surface or a plane: how much of the light each route carries, and the centre and size of the spot it makes there
    /// </summary>
    internal sealed class RayAnalysis
    {
        /// <summary>Smallest distance, in millimetres, that is told apart from touching a plane</summary>
        private const double Touch = 0.001;

        /// <summary>
        /// Flux of all rays at their first step, summed once in the constructor. When it is not
        /// positive, Paths leaves raw flux sums and Finish gives a share of 0.
        /// </summary>
        private double _emitted;

        /// <summary>
        /// Filled on the first read of Paths and reused afterwards, so later changes to Rays are
        /// not reflected in it.
        /// </summary>
        private List<RayPath> _paths;

        /// <summary>
        /// Derives the centre, RMS radius and share from the collected points. Example: points
        /// (0,0) and (2,0), each with flux 1, give centre (1,0) and RMS radius 1; with 4 emitted,
        /// the share is 0.5.
        /// </summary>
        private Footprint Finish(Footprint print)
        {
            double total = print.Points.Sum(p => p.Flux);
            // With no points or no positive flux, the footprint keeps the values it was created
            // with, which avoids a division by zero.
            if (total <= 0)
            {
                return print;
            }
            print.CentreU = print.Points.Sum(p => p.Flux * p.U) / total;
            print.CentreV = print.Points.Sum(p => p.Flux * p.V) / total;
            print.RmsRadius = Math.Sqrt(print.Points.Sum(p => p.Flux * (Square(p.U - print.CentreU) + Square(p.V - print.CentreV))) / total);
            print.Share = _emitted > 0 ? total / _emitted : 0;
            return print;
        }

        private static double Square(double x) => x * x;

        public List<RayRecord> Rays;

        /// <summary>
        /// Point from which axis distances and U/V coordinates are measured.
        /// </summary>
        public double[] Origin = new double[3];

        /// <summary>Direction the beam runs along</summary>
        public double[] Axis = new double[] { 1d, 0d, 0d };

        /// <summary>Two directions across it</summary>
        public double[] U = new double[] { 0d, 1d, 0d };

        /// <summary>
        /// Along and Add use these vectors as given. Distances and coordinates come out in
        /// millimetres only when Axis, U and V have unit length.
        /// </summary>
        public double[] V = new double[] { 0d, 0d, 1d };

        /// <summary>Model surfaces, one per recorded index</summary>
        public IReadOnlyList<string> Surfaces;

        internal RayAnalysis(IReadOnlyList<string> surfaces, List<RayRecord> rays)
        {
            Surfaces = surfaces;
            Rays = rays;
            _emitted = rays.Where(r => r.Steps.Count > 0).Sum(r => r.Steps[0].Flux);
        }

        /// <summary>
        /// Any index outside Surfaces reads as "?", including the -1 that start steps carry.
        /// </summary>
        internal string Name(int surface) => surface < 0 || surface >= Surfaces.Count ? "?" : Surfaces[surface];

        /// <summary>Every different route the recorded rays took, the largest share first</summary>
        internal List<RayPath> Paths
        {
            get
            {
                if (_paths != null)
                {
                    return _paths;
                }
                var byKey = new Dictionary<string, RayPath>();
                foreach (var ray in Rays)
                {
                    if (ray.Steps.Count == 0)
                    {
                        continue;
                    }
                    // The first step is where the ray starts, so it is left out of the route.
                    var surfaces = ray.Steps.Skip(1).Select(s => Name(s.Surface)).ToList();
                    // Two rays share a path only when they passed the same sequence of surface
                    // names and ended the same way. The control characters separate the parts of
                    // the key.
                    string key = string.Join("\x1f", surfaces) + "\x1e" + ray.End;
                    if (!byKey.TryGetValue(key, out var path))
                    {
                        byKey[key] = path = new RayPath { Key = key, Surfaces = surfaces, End = ray.End };
                    }
                    path.Rays.Add(ray);
                    // Each ray adds its starting flux, so losses along the way do not lower a
                    // route's share.
                    path.Share += ray.Steps[0].Flux;
                }
                // Example: with 10 emitted and a route's rays starting with 2.5 in all, the
                // route's share becomes 0.25.
                if (_emitted > 0)
                {
                    foreach (var path in byKey.Values)
                    {
                        path.Share /= _emitted;
                    }
                }
                return _paths = byKey.Values.OrderByDescending(p => p.Share).ToList();
            }
        }

        /// <summary>Where rays meet a surface: its name, or null for where they start; rays: one route's rays, or every ray</summary>
        internal Footprint OnSurface(string surface, IEnumerable<RayRecord> rays = null)
        {
            var print = new Footprint();
            foreach (var ray in rays ?? Rays)
            {
                for (int i = 0; i < ray.Steps.Count; i++)
                {
                    var step = ray.Steps[i];
                    // Step 0 counts only for the source footprint (surface null). Other steps
                    // match by name, so several surfaces that share a name pool their hits.
                    bool here = i == 0 ? surface == null : Name(step.Surface) == surface;
                    if (here)
                    {
                        Add(print, step.X, step.Y, step.Z, step.Flux);
                    }
                }
            }
            return Finish(print);
        }

        internal Footprint AtSource(IEnumerable<RayRecord> rays = null) => OnSurface(null, rays);

        /// <summary>Where rays cross a plane across the beam: its distance along the axis, millimetres</summary>
        internal Footprint OnPlane(double distance, IEnumerable<RayRecord> rays = null)
        {
            var print = new Footprint();
            foreach (var ray in rays ?? Rays)
            {
                for (int i = 0; i + 1 < ray.Steps.Count; i++)
                {
                    var near = ray.Steps[i];
                    var far = ray.Steps[i + 1];
                    double an = Along(near.X, near.Y, near.Z) - distance;
                    double af = Along(far.X, far.Y, far.Z) - distance;
                    // A segment counts when it goes from beyond Touch on one side to within Touch,
                    // or beyond, on the other. A step lying on the plane is therefore counted
                    // once, by the segment that reaches it, and not again by the one that leaves
                    // it.
                    if ((an < -Touch && af >= -Touch) || (an > Touch && af <= Touch))
                    {
                        // Interpolation parameter, clamped to [0, 1]. Example: an = -2 and af = 3
                        // give 0.4 of the way from near to far.
                        double fraction = Math.Max(0, Math.Min(1, an / (an - af)));
                        // The crossing carries the flux of the segment's near point.
                        Add(print, near.X + fraction * (far.X - near.X), near.Y + fraction * (far.Y - near.Y),
                            near.Z + fraction * (far.Z - near.Z), near.Flux);
                    }
                }
                // Rays that left the scene are carried on along their last direction, so planes
                // beyond their final step still catch them.
                if (ray.Escapes && ray.Steps.Count > 0)
                {
                    var last = ray.Steps[ray.Steps.Count - 1];
                    double moving = last.Dx * Axis[0] + last.Dy * Axis[1] + last.Dz * Axis[2];
                    double remaining = distance - Along(last.X, last.Y, last.Z);
                    // Skips directions nearly perpendicular to the axis, and a last point already
                    // on the plane, which the segment loop counts when a segment reaches it.
                    if (Math.Abs(moving) >= 1e-9 && Math.Abs(remaining) > Touch)
                    {
                        double further = remaining / moving;
                        // Only planes ahead of the ray, in its direction of travel, are reached.
                        if (further > 0)
                        {
                            Add(print, last.X + further * last.Dx, last.Y + further * last.Dy, last.Z + further * last.Dz, last.Flux);
                        }
                    }
                }
            }
            return Finish(print);
        }

        /// <summary>
        /// Range of axis distances over all recorded steps; RayGraphics uses it to size the stubs
        /// drawn for escaping rays.
        /// </summary>
        internal void Extent(out double low, out double high)
        {
            low = double.MaxValue;
            high = double.MinValue;
            foreach (var ray in Rays)
            {
                foreach (var step in ray.Steps)
                {
                    double distance = Along(step.X, step.Y, step.Z);
                    if (distance < low)
                    {
                        low = distance;
                    }
                    if (distance > high)
                    {
                        high = distance;
                    }
                }
            }
            // With no steps at all, low stays above high, so both are set to 0.
            if (low > high)
            {
                low = high = 0;
            }
        }

        private double Along(double x, double y, double z) => (x - Origin[0]) * Axis[0] + (y - Origin[1]) * Axis[1] + (z - Origin[2]) * Axis[2];

        /// <summary>
        /// Keeps only the point's (U, V) coordinates relative to Origin; its position along Axis is
        /// dropped.
        /// </summary>
        private void Add(Footprint print, double x, double y, double z, double flux)
        {
            double dx = x - Origin[0], dy = y - Origin[1], dz = z - Origin[2];
            print.Points.Add((dx * U[0] + dy * U[1] + dz * U[2], dx * V[0] + dy * V[1] + dz * V[2], flux));
        }
    }

    /// <summary>Draws the analysed rays, or those of one route, into the assembly's view</summary>
    internal static class RayGraphics
    {
        /// <summary>
        /// The same name is used for the graphics data set and the client graphics.
        /// </summary>
        private const string Id = "FX64_RayAnalysis";

        /// <summary>Most rays drawn</summary>
        private const int MostRays = 300;

        /// <summary>
        /// Handles to the current drawing, shared by Show and Remove; they are null when nothing is
        /// drawn.
        /// </summary>
        private static Inventor.ClientGraphics _graphics;

        private static Inventor.GraphicsDataSets _data;

        internal static void Show(Inventor.AssemblyDocument asm, RayAnalysis result, RayPath path)
        {
            // The earlier drawing is removed first, so only one drawing exists under Id.
            Remove(asm);
            var rays = path?.Rays ?? result.Rays;
            // A ray with a single step has no segment to draw.
            var shown = rays.Where(r => r.Steps.Count > 1).ToList();
            if (shown.Count == 0)
            {
                return;
            }
            // Example: 1000 rays give a stride of 3, so 334 rays are drawn. With fewer than 600
            // rays, every ray is drawn.
            int step = Math.Max(1, shown.Count / MostRays);
            result.Extent(out double low, out double high);
            // Each escaping ray gets an extra segment 10% as long as the traced axis range, with a
            // minimum of 10.
            double continued = Math.Max(10, (high - low) * 0.1);
            var points = new List<double>();
            // Recorded values are divided by 10 for the graphics coordinates; each segment adds
            // six values.
            void Line(double x0, double y0, double z0, double x1, double y1, double z1) => points.AddRange(new[] { x0 / 10, y0 / 10, z0 / 10, x1 / 10, y1 / 10, z1 / 10 });
            for (int i = 0; i < shown.Count; i += step)
            {
                var travel = shown[i].Steps;
                for (int j = 0; j + 1 < travel.Count; j++)
                {
                    Line(travel[j].X, travel[j].Y, travel[j].Z, travel[j + 1].X, travel[j + 1].Y, travel[j + 1].Z);
                }
                var last = travel[travel.Count - 1];
                if (shown[i].Escapes)
                {
                    Line(last.X, last.Y, last.Z, last.X + continued * last.Dx, last.Y + continued * last.Dy, last.Z + continued * last.Dz);
                }
            }
            _data = asm.GraphicsDataSetsCollection.AddNonTransacting(Id);
            var coordinates = _data.CreateCoordinateSet(1);
            double[] coords = points.ToArray();
            coordinates.PutCoordinates(ref coords);
            var colours = _data.CreateColorSet(2);
            // Colour index 1 is the only colour; all lines are drawn in it.
            colours.Add(1, 255, 210, 40);
            _graphics = asm.ComponentDefinition.ClientGraphicsCollection.AddNonTransacting(Id);
            var node = _graphics.AddNode(1);
            var drawn = node.AddLineGraphics();
            drawn.CoordinateSet = coordinates;
            drawn.ColorSet = colours;
            node.Selectable = false;
            FX64_Utility.InvApp.ActiveView?.Update();
        }

        internal static void Remove(Inventor.AssemblyDocument asm)
        {
            if (_graphics == null)
            {
                return;
            }
            // Delete failures are only logged. The handles are cleared either way, so the next
            // Show starts fresh.
            try
            {
                _graphics.Delete();
                _data.Delete();
            }
            catch (Exception error)
            {
                FX64_Utility.LogException(error);
            }
            _graphics = null;
            _data = null;
            try
            {
                FX64_Utility.InvApp.ActiveView?.Update();
            }
            catch (Exception error)
            {
                FX64_Utility.LogException(error);
            }
        }
    }
}
