using System.IO;
using System.Drawing;
using ralneDex.SolarField;

namespace ralneDex.SolarPv;

/// <summary>
/// Triangle geometry with a bounding volume hierarchy, for intersecting viewing rays against the
/// full panel geometry.
/// </summary>
public sealed class PvMesh
{
    /// <summary>
    /// Every three consecutive points form one triangle; points past the last multiple of three are
    /// ignored.
    /// </summary>
    public PvMesh(IList<Vec3> trianglePoints)
    {
        _points = trianglePoints.ToArray();
        // Holds triangle numbers; Build reorders slices of it so that each node owns one
        // contiguous run.
        _order = Enumerable.Range(0, Triangles).ToArray();
        // With no triangles there is no root, and every ray misses.
        if (Triangles > 0) _root = Build(0, Triangles);
    }

    public int Triangles => _points.Length / 3;

    /// <summary>True when the segment from <paramref name="point"/> along <paramref name="direction"/> reaches a triangle.</summary>
    public bool Hits(Vec3 point, Vec3 direction, double length = double.MaxValue)
        => _root != null && Hits(_root, point, direction, length);

    public void Save(string file)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file)!);
        using var writer = new BinaryWriter(File.Create(file));
        // The count written is of points, not triangles, and Load reads it back the same way.
        writer.Write(_points.Length);
        // Coordinates are narrowed to float, so a loaded mesh differs slightly from the one saved.
        foreach (var point in _points) { writer.Write((float)point.X); writer.Write((float)point.Y); writer.Write((float)point.Z); }
    }

    public static PvMesh Load(string file)
    {
        using var reader = new BinaryReader(File.OpenRead(file));
        // Reads exactly the layout Save writes: a point count, then X, Y and Z as floats for each
        // point.
        var points = new Vec3[reader.ReadInt32()];
        for (var i = 0; i < points.Length; i++)
            points[i] = new Vec3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        return new PvMesh(points);
    }

    /// <summary>
    /// Builds a node over triangles _order[first .. first+count). Its box bounds every vertex in
    /// the run, and runs of more than four triangles are halved at the median.
    /// </summary>
    private Node Build(int first, int count)
    {
        var node = new Node { First = first, Count = count };
        var min = new Vec3(double.MaxValue, double.MaxValue, double.MaxValue);
        var max = new Vec3(double.MinValue, double.MinValue, double.MinValue);
        for (var t = first; t < first + count; t++)
            for (var i = 0; i < 3; i++)
            {
                var p = _points[3 * _order[t] + i];
                min = new Vec3(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
                max = new Vec3(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
            }
        node.Min = min; node.Max = max;
        // Four or fewer triangles make a leaf, which is tested triangle by triangle.
        if (count <= 4) return node;

        var span = max - min;
        // Splits along the widest extent of the box.
        var axis = span.X >= span.Y && span.X >= span.Z ? 0 : span.Y >= span.Z ? 1 : 2;
        // The sum of the three vertices is three times the centroid, so it sorts the same way as
        // the centroid.
        double Key(int t) { var c = _points[3 * t] + _points[3 * t + 1] + _points[3 * t + 2]; return axis == 0 ? c.X : axis == 1 ? c.Y : c.Z; }
        // Sorting only this slice leaves the other nodes' runs intact. For example, 9 triangles
        // split into 4 and 5.
        Array.Sort(_order, first, count, Comparer<int>.Create((a, b) => Key(a).CompareTo(Key(b))));
        node.Left = Build(first, count / 2);
        node.Right = Build(first + count / 2, count - count / 2);
        return node;
    }

    private bool Hits(Node node, Vec3 p, Vec3 d, double length)
    {
        // Distances are multiples of the direction, so length is measured in units of its length.
        var from = 0.0; var to = length;
        if (!Slab(p.X, d.X, node.Min.X, node.Max.X, ref from, ref to)
         || !Slab(p.Y, d.Y, node.Min.Y, node.Max.Y, ref from, ref to)
         || !Slab(p.Z, d.Z, node.Min.Z, node.Max.Z, ref from, ref to)) return false;
        // Inner nodes always have both children. Any hit answers, not the nearest, so the test
        // stops at the first one.
        if (node.Left != null) return Hits(node.Left, p, d, length) || Hits(node.Right!, p, d, length);
        for (var t = node.First; t < node.First + node.Count; t++)
        {
            var n = _order[t];
            var a = _points[3 * n]; var e1 = _points[3 * n + 1] - a; var e2 = _points[3 * n + 2] - a;
            var h = d.Cross(e2); var det = e1.Dot(h);
            // A ray parallel to the triangle's plane never counts.
            if (Math.Abs(det) < 1e-12) continue;
            var s = p - a; var u = s.Dot(h) / det;
            // The bounds are widened by 1e-9 so that a ray through an edge or a corner still
            // counts.
            if (u < -1e-9 || u > 1 + 1e-9) continue;
            var q = s.Cross(e1); var v = d.Dot(q) / det;
            if (v < -1e-9 || u + v > 1 + 1e-9) continue;
            var along = e2.Dot(q) / det;
            // Hits closer than 1e-3 along the ray are ignored, so a ray starting on a panel does
            // not hit that panel.
            if (along > 1e-3 && along < length) return true;
        }
        return false;
    }

    /// <summary>Clips a ray to a slab, with a small tolerance: grazing rays meeting an edge exactly must hit.</summary>
    private static bool Slab(double p, double d, double min, double max, ref double from, ref double to)
    {
        // A ray parallel to this axis lies between the planes for its whole length or never does.
        if (Math.Abs(d) < 1e-12) return p >= min - 1e-9 && p <= max + 1e-9;
        var t0 = (min - p) / d; var t1 = (max - p) / d;
        if (t0 > t1) (t0, t1) = (t1, t0);
        // The range narrows over all three axes; an empty range means the box is missed.
        from = Math.Max(from, t0 - 1e-9); to = Math.Min(to, t1 + 1e-9);
        return from <= to;
    }

    private readonly Vec3[] _points;
    private readonly int[] _order;
    private readonly Node? _root;

    private sealed class Node { public Vec3 Min, Max; public Node? Left, Right; public int First, Count; }
}

/// <summary>
/// Maps between the model's coordinates and the field's: on a roof site, a rotation by the
/// model's north, with y-up models turned to z-up.
/// </summary>
public sealed class PvFrameOfModel
{
    public PvFrameOfModel(PvDefinition definition)
    {
        // Ground sites use the field frame unchanged; only roof models are turned.
        _upY = definition.Site == PvSite.Roof && definition.ModelUpY;
        var angle = (definition.Site == PvSite.Roof ? definition.ModelNorth : 0) * Math.PI / 180;
        _cos = Math.Cos(angle); _sin = Math.Sin(angle);
    }

    /// <summary>A point in module coordinates, in the field's coordinates.</summary>
    public Vec3 ToField(Vec3 m)
    {
        // Model Y becomes field height and model Z becomes minus field Y. The result is then
        // rotated by north about the vertical.
        var a = _upY ? new Vec3(m.X, -m.Z, m.Y) : m;
        return new Vec3(a.X * _cos - a.Y * _sin, a.X * _sin + a.Y * _cos, a.Z);
    }

    /// <summary>A direction or point in field coordinates, in module coordinates.</summary>
    public Vec3 ToModel(Vec3 f)
    {
        // This is the inverse of ToField: the rotation is undone first, then the axis swap. For a
        // y-up model with north 0, field (1, 2, 3) gives model (1, 3, -2).
        var a = new Vec3(f.X * _cos + f.Y * _sin, -f.X * _sin + f.Y * _cos, f.Z);
        return _upY ? new Vec3(a.X, a.Z, -a.Y) : a;
    }

    public SunState ToModel(SunState sun)
    {
        // Only the direction changes frame; the other fields of the sun state are kept.
        sun.Direction = ToModel(sun.Direction);
        return sun;
    }

    private readonly bool _upY;
    private readonly double _cos, _sin;
}

/// <summary>
/// A low viewpoint over a stretch of a ground mount: points on the panel edges and the ground
/// below them, and the tables standing close enough to be in the picture.
/// </summary>
public sealed class PvCloseUp
{
    /// <summary>Unit direction from the target towards the viewpoint, in field coordinates.</summary>
    public Vec3 ToEye;

    /// <summary>The tables close enough to be in the picture, nearest first.</summary>
    public List<int> Tables = new();

    public List<Vec3> Points = new();

    private const int ShadowTables = 80;

    /// <summary>
    /// Needs at least one table; with none, the Max below throws.
    /// </summary>
    public static PvCloseUp Plan(PvDefinition f)
    {
        var mount = f.Mounting;
        double compass;
        double height;
        switch (f.Mount)
        {
            case PvMount.EastWest:
                // compass is the eye's bearing from the target and height its elevation above the
                // horizon, both in degrees.
                compass = f.Latitude >= 0 ? 205 : 335; height = 40; break;
            case PvMount.SingleAxis:
                compass = mount.Azimuth + 155; height = 30; break;
            case PvMount.DualAxis:
                compass = f.Latitude >= 0 ? 145 : 35; height = 34; break;
            default:
                compass = mount.Azimuth + 50; height = 42; break;
        }
        var bearing = compass * Math.PI / 180;
        var depression = height * Math.PI / 180;
        // Bearing runs from +Y towards +X. ToEye has unit length, since cos²·(sin² + cos²) + sin²
        // = 1.
        var shot = new PvCloseUp
        {
            ToEye = new Vec3(Math.Cos(depression) * Math.Sin(bearing), Math.Cos(depression) * Math.Cos(bearing), Math.Sin(depression))
        };
        var rise = new Vec3(Math.Sin(bearing), Math.Cos(bearing), 0);
        // Frames are taken at the design-time sun position, so trackers are placed as turned at
        // that moment.
        var frames = new PvShading(f, f.Tables, null).Frames(SunPosition.At(f.DesignTimeUtc(), f.Latitude, f.Longitude));
        // For example, rows 0 to 9 show rows 4, 5 and 6; with one or two rows, all of them are
        // shown.
        var rows = f.Tables.Select(t => t.Row).Distinct().OrderBy(r => r).ToList();
        // Three adjacent rows from the middle of the field.
        var shown = new HashSet<int>(rows.Skip(Math.Max(0, rows.Count / 2 - 1)).Take(3));
        var along = f.Mount == PvMount.DualAxis ? new Vec3(1, 0, 0) : new Vec3(frames[0].U.X, frames[0].U.Y, 0).Unit();
        // along is made to point to the eye's side, so top below is the end of the rows nearest
        // the viewer.
        if (along.Dot(rise) < 0) along = along * -1;
        var showing = Enumerable.Range(0, f.Tables.Count).Where(i => shown.Contains(f.Tables[i].Row)).ToList();
        bool dual = f.Mount == PvMount.DualAxis;
        // Only the stretch within epsilon of the far end of the shown rows is taken.
        var epsilon = dual ? 2 * mount.PitchAlong : Math.Max(12, 2.2 * mount.Pitch);
        var top = showing.Max(i => frames[i].Center.Dot(along) + (dual ? 0 : frames[i].HalfAlong));
        var focus = default(Vec3);
        var looks = 0;
        foreach (var i in showing)
        {
            var frame = frames[i];
            var head = frame.Center.Dot(along);
            var reach = frame.HalfAlong;
            // Takes the part of this table inside [top - epsilon, top]; tables wholly outside it
            // are skipped.
            var from = Math.Max(head - reach, top - epsilon);
            var to = Math.Min(head + reach, top + (dual ? reach : 0)); // dual-axis cells extend both ways
            if (to < from) continue;
            var across = new Vec3(-along.Y, along.X, 0) * frame.HalfAcross;
            foreach (var ahead in new[] { from, to })
            {
                var look = frame.Center + along * (ahead - head);
                foreach (var edge in new[] { look + across, look - across })
                {
                    // a viewing ray climbing a little over the edge meets the panel, not the gap
                    shot.Points.Add(new Vec3(edge.X, edge.Y, edge.Z + frame.HalfAcross * 0.7));
                    // This is the ground point under the same edge, so the points come in pairs.
                    shot.Points.Add(new Vec3(edge.X, edge.Y, f.Ground(edge.X, edge.Y)));
                }
                focus += look;
                looks++;
            }
        }
        // focus is the mean of the look points; if there are none, it stays at the origin.
        if (looks > 0) focus *= 1.0 / looks;
        var nearby = Math.Max(45, 5 * mount.Pitch);
        // gap is the horizontal distance from focus to the table centre less half its length,
        // floored at zero. At most ShadowTables tables within nearby are kept, nearest first.
        shot.Tables = Enumerable.Range(0, f.Tables.Count)
            .Select(i => (i, gap: Math.Max(0, new Vec3(frames[i].Center.X - focus.X, frames[i].Center.Y - focus.Y, 0).Length - frames[i].HalfAlong)))
            .Where(t => t.gap <= nearby)
            .OrderBy(t => t.gap).Take(ShadowTables).Select(t => t.i).ToList();
        return shot;
    }
}

/// <summary>
/// Geometry of the whole site: module panels, mount posts, and the shadows on the ground;
/// each one a triangle set tinted per vertex by the brightness its own facet receives.
/// </summary>
public sealed class PvDrawing
{
    public static readonly Color ModuleColor = Color.FromArgb(36, 60, 118);
    public static readonly Color BackColor = Color.FromArgb(150, 152, 155);
    public static readonly Color PostColor = Color.FromArgb(150, 152, 155);

    /// <summary>
    /// Points are model coordinates times 100, three per vertex, and Colors are three bytes per
    /// vertex. Indices are one-based, six per quad.
    /// </summary>
    public double[] Points;
    public byte[] Colors;
    public int[] Indices;
    private readonly PvFrameOfModel _model; // maps the field's coordinates into the model's

    private readonly List<double> _points = new();
    private readonly List<byte> _colors = new();
    private readonly List<int> _indices = new();
    private PvDrawing(PvDefinition f) { _model = new PvFrameOfModel(f); }

    public const double Thickness = 0.04;
    public const double Gap = 0.02;
    public const double PostRadius = 0.07;

    private PvDrawing Done()
    {
        Points = _points.ToArray(); Colors = _colors.ToArray(); Indices = _indices.ToArray();
        return this;
    }

    public static PvDrawing Modules(PvDefinition f, PvFrame[] frames, SunState sun, double[]? value = null)
    {
        var drawing = new PvDrawing(f);
        var lighting = SunLighting.At(sun);
        var a = f.ModuleAlong; var b = f.ModuleAcross;
        for (var index = 0; index < f.Tables.Count; index++)
        {
            var table = f.Tables[index];
            var frame = frames[index];
            // Half-extents shrink by Gap so that neighbouring modules stand Gap apart; n is half
            // the box depth.
            var u = frame.U * ((a - Gap) / 2); var v = frame.V * ((b - Gap) / 2); var n = frame.N * Gap;
            // value, when given, holds one number per table and replaces the shaded face colour.
            var face = value != null ? SolarPictures.Heat(value[index]) : lighting.Shade(ModuleColor, drawing._model.ToModel(frame.N));
            var back = lighting.Shade(BackColor, drawing._model.ToModel(frame.N * -1));
            var edge = lighting.Shade(BackColor, drawing._model.ToModel(frame.V));
            for (var along = 0; along < table.Along; along++)
                for (var across = 0; across < table.Across; across++)
                {
                    // corner is the middle of the box, so the face lies on the table plane and the
                    // back lies 2 × Gap = Thickness behind it.
                    var corner = frame.Center + frame.U * (-frame.HalfAlong + (along + 0.5) * a)
                                              + frame.V * (-frame.HalfAcross + (across + 0.5) * b) - n;
                    // The order of the two vectors sets the winding, so opposite faces pass them
                    // in opposite orders.
                    drawing.Face(corner + n, v, u, face); // the module face
                    drawing.Face(corner - n, u, v, back);
                    drawing.Face(corner + u, n, v, edge); // the two ends along the row
                    drawing.Face(corner - u, v, n, edge);
                    drawing.Face(corner + v, u, n, edge); // the two sides
                    drawing.Face(corner - v, n, u, edge);
                }
        }
        return drawing.Done();
    }

    /// <summary>
    /// The foot and height of each post under a raised table: one under a dual-axis or short
    /// table, two otherwise.
    /// </summary>
    public static IEnumerable<Tuple<Vec3, double>> PostPositions(PvDefinition f)
    {
        var mount = f.Mounting;
        var span = mount.Across * f.ModuleAcross;
        // This is the drop from the table centre to the mount base, used under roof tables. For
        // fixed and east-west mounts, half the slanted span is added; a span of 4 at 30° adds 1.
        double lift = f.Mount == PvMount.Fixed || f.Mount == PvMount.EastWest
            ? mount.Height + span / 2 * Math.Sin(mount.Tilt * Math.PI / 180) : mount.Height;
        foreach (var table in f.Tables)
        {
            if (!PvTracking.Raised(f, table)) continue;
            var frame = PvTracking.Orient(f, table, default);
            var half = table.Along * f.ModuleAlong / 2;
            // Tables longer than 4 (half > 2) get two posts at ±0.6 of the half length; a half of
            // 5 puts them 3 either side of the centre.
            var ends = f.Mount == PvMount.DualAxis ? new[] { 0.0 } : half > 2 ? new[] { -0.6, 0.6 } : new[] { 0.0 };
            foreach (var end in ends)
            {
                var hub = table.Center + (f.Mount == PvMount.DualAxis ? default(Vec3) : frame.U * (end * half));
                var ground = f.Site == PvSite.Ground ? f.Ground(hub.X, hub.Y) : table.Z - lift;
                // Posts stop 0.05 under the module back; posts no taller than Gap are left out.
                var height = hub.Z - ground - Thickness - 0.05;
                if (height > Gap) yield return Tuple.Create(new Vec3(hub.X, hub.Y, ground), height);
            }
        }
    }

    /// <summary>Round posts of eight sides from each foot up to the module underside.</summary>
    public static PvDrawing Posts(PvDefinition f, SunState sun)
    {
        var drawing = new PvDrawing(f);
        var lighting = SunLighting.At(sun);
        const int sides = 8;
        foreach (var post in PostPositions(f))
        {
            // Each side adds a foot and a top vertex, so side s uses first + 2s and first + 2s +
            // 1.
            var first = drawing._points.Count / 3 + 1;
            for (var s = 0; s < sides; s++)
            {
                var angle = 2 * Math.PI * s / sides;
                var radial = new Vec3(Math.Cos(angle), Math.Sin(angle), 0);
                var foot = post.Item1 + radial * PostRadius;
                var color = lighting.Shade(PostColor, drawing._model.ToModel(radial));
                drawing.Vertex(foot, color);
                drawing.Vertex(foot + new Vec3(0, 0, post.Item2), color);
            }
            for (var s = 0; s < sides; s++)
            {
                // The modulo closes the ring by joining the last side to the first.
                var i = first + 2 * s; var j = first + 2 * ((s + 1) % sides);
                drawing._indices.AddRange(new[] { i, j, i + 1, i + 1, j, j + 1 });
            }
        }
        return drawing.Done();
    }

    /// <summary>A quad for each of the given cells, in one colour.</summary>
    public static PvDrawing Cells(PvDefinition f, List<Vec3[]> cells)
    {
        var drawing = new PvDrawing(f);
        var color = Color.FromArgb(214, 66, 40);
        foreach (var cell in cells)
        {
            var first = drawing._points.Count / 3 + 1;
            foreach (var point in cell) drawing.Vertex(point, color);
            // Each cell is taken as four corners in order; its indices cover exactly four
            // vertices.
            drawing._indices.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
        }
        return drawing.Done();
    }

    private void Face(Vec3 center, Vec3 u, Vec3 v, Color color)
    {
        // Each face adds its own four vertices; none are shared.
        var first = _points.Count / 3 + 1;
        Vertex(center - u - v, color); Vertex(center + u - v, color);
        Vertex(center + u + v, color); Vertex(center - u + v, color);
        _indices.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
    }

    private void Vertex(Vec3 p, Color color)
    {
        var m = _model.ToModel(p) * 100;
        _points.Add(m.X); _points.Add(m.Y); _points.Add(m.Z);
        _colors.Add(color.R); _colors.Add(color.G); _colors.Add(color.B);
    }

    /// <summary>
    /// The shadows the tables of a ground mount cast on the sloping ground, clipped to the
    /// field and lifted slightly above its surface.
    /// </summary>
    public static List<List<Vec3>> Shadows(PvDefinition f, PvFrame[] frames, SunState sun)
    {
        var shadows = new List<List<Vec3>>();
        // There are no shadows on roofs or with the sun below 2 degrees.
        if (f.Site != PvSite.Ground || sun.Elevation < 2) return shadows;
        var s = f.SlopeAzimuth * Math.PI / 180;
        var m = Math.Tan(f.Slope * Math.PI / 180);
        var d = sun.Direction;
        // The ground is the plane z = gx·x + gy·y through the origin, falling towards
        // SlopeAzimuth.
        double gx = -Math.Sin(s) * m, gy = -Math.Cos(s) * m; // gradient of the ground's height
        var along = d.Z - gx * d.X - gy * d.Y;               // sun direction's rise above the slope
        if (along < Gap) return shadows;                     // sun too close to the slope
        foreach (var frame in frames)
        {
            var u = frame.U * frame.HalfAlong; var v = frame.V * frame.HalfAcross;
            var footprint = new List<Vec3>();
            foreach (var c in new[] { frame.Center - u - v, frame.Center + u - v, frame.Center + u + v, frame.Center - u + v })
            {
                // This is the distance back along the sun direction to the ground. On flat ground
                // with d = (0, -0.6, 0.8), a corner 2 high gives a lift of 2.5 and a shadow 1.5
                // towards +Y.
                var lift = (c.Z - gx * c.X - gy * c.Y) / along;
                footprint.Add(new Vec3(c.X - d.X * lift, c.Y - d.Y * lift, 0));
            }
            footprint = SunShadows.Clip(footprint, f.Width / 2, f.Length / 2);
            // Clipping to the field can leave nothing.
            if (footprint.Count < 3) continue;
            for (var i = 0; i < footprint.Count; i++)
                footprint[i] = new Vec3(footprint[i].X, footprint[i].Y, gx * footprint[i].X + gy * footprint[i].Y + Gap);
            shadows.Add(footprint);
        }
        return shadows;
    }
}
