/*
 * Works out how much sun each table of a plant loses to its neighbouring tables and, when one is
 * given, to a mesh. The constructor hashes table centres into a square grid and builds a fixed set
 * of hemisphere directions. Frames turns a sun state into one frame per table, and the other
 * public methods take that array, indexed like the table list. Beam and ShadedCells ask Towards
 * for the tables along the sun's horizontal path and test points on the glass with Blocked.
 * Diffuse asks Near for tables within a radius and casts the hemisphere rays through Blocked.
 */
namespace ralneDex.SolarPv;

/// <summary>
/// Shading of tables by their neighbours. Direct shade takes the tables towards
/// the sun that are near enough to cast over a table and samples its modules
/// against them; diffuse shade samples the sky and the ground seen from the
/// table against the tables nearby.
/// </summary>
public sealed class PvShading
{
    private readonly PvDefinition _f;
    private readonly IList<PvTable> _tables;
    private readonly PvMesh? _mesh;
    /// <summary>
    /// _radius is the largest half-diagonal of any table. _cell is the grid spacing, twice that and
    /// at least 2. _top is the highest table centre plus _radius, the highest point any table can
    /// reach. With no tables they fall back to 1, 2 and 0.
    /// </summary>
    private readonly double _cell, _radius, _top;
    private readonly SolarField.Vec3 _ground;
    /// <summary>
    /// 192 unit directions in table coordinates, with z along the normal.
    /// </summary>
    private readonly SolarField.Vec3[] _hemisphere;
    /// <summary>
    /// Plant bounds widened by two cells on each side, filled on first use by Occupied.
    /// </summary>
    private volatile double[]? _bounds;
    /// <summary>
    /// Maps a grid cell key to the indices of the tables whose centres fall in that cell.
    /// </summary>
    private readonly Dictionary<long, List<int>> _cells = [];

    public PvShading(PvDefinition f, IList<PvTable> tables, PvMesh? mesh = null)
    {
        _f = f; _tables = tables; _mesh = mesh;
        _ground = f.GroundNormal();
        _radius = tables.Count == 0 ? 1 : tables.Max(t => Radius(t));
        _cell = Math.Max(2 * _radius, 2);
        _top = tables.Count == 0 ? 0 : tables.Max(t => t.Z) + _radius;
        for (int index = 0; index < tables.Count; index++)
        {
            // Floor rather than truncation keeps negative coordinates in their own cells: X = -0.5
            // with a cell of 2 goes to column -1, not 0.
            long key = Key((int)Math.Floor(tables[index].X / _cell),
                           (int)Math.Floor(tables[index].Y / _cell));
            if (!_cells.TryGetValue(key, out var members)) _cells[key] = members = [];
            members.Add(index);
        }
        _hemisphere = new SolarField.Vec3[192];
        // Eight rings of 24 directions. z² is 1 − (ring + 0.5)/8, so the projected radius squared
        // steps evenly and each direction covers an equal share of the projected disc, a
        // cosine-weighted spread. Ring 0 gives z ≈ 0.968 and ring 7 gives z = 0.25. Odd rings turn
        // by half a step.
        for (int ring = 0; ring < 8; ring++)
            for (int k = 0; k < 24; k++)
            {
                double z = Math.Sqrt(1 - (ring + 0.5) / 8);
                double theta = 2 * Math.PI * (k + 0.5 + 0.5 * (ring % 2)) / 24;
                double rho = Math.Sqrt(1 - z * z);
                _hemisphere[ring * 24 + k] = new SolarField.Vec3(
                    rho * Math.Cos(theta), rho * Math.Sin(theta), z);
            }
    }

    private double Radius(PvTable t)
    {
        // Half the diagonal, the radius of a circle round the centre that holds the table. With 10
        // modules of 1.1 along and 2 of 2.0 across this is sqrt(11² + 4²)/2 ≈ 5.85.
        double along = t.Along * _f.ModuleAlong, across = t.Across * _f.ModuleAcross;
        return Math.Sqrt(along * along + across * across) / 2;
    }

    /// <summary>
    /// Puts x in the high 32 bits and y in the low ones. Casting y to uint stops its sign bits
    /// spilling over x, so (-1, 0) and (0, -1) get different keys.
    /// </summary>
    private static long Key(int x, int y) => ((long)x << 32) ^ (uint)y;

    /// <summary>
    /// Orient runs only when a table differs from the one before it in group, tilt, azimuth or
    /// across count. Consecutive matching tables share one orientation and get only their own
    /// centre and half length. The half across comes from the shared orientation, which is why the
    /// across count is part of the check.
    /// </summary>
    public PvFrame[] Frames(SolarField.SunState sun)
    {
        var frames = new PvFrame[_tables.Count];
        PvTable? previous = null;
        PvFrame orientation = default;
        for (int index = 0; index < frames.Length; index++)
        {
            var table = _tables[index];
            if (previous is null || table.Group != previous.Group
                || table.Tilt != previous.Tilt || table.Azimuth != previous.Azimuth
                || table.Across != previous.Across)
            {
                previous = table;
                orientation = PvTracking.Orient(_f, table, sun);
            }
            frames[index] = orientation with
            {
                Center = table.Center,
                HalfAlong = table.Along * _f.ModuleAlong / 2,
            };
        }
        return frames;
    }

    /// <summary>
    /// The shaded cells of one table as quads in world coordinates, together
    /// with the little lift along the table normal that puts them on the glass
    /// rather than in it.
    /// </summary>
    public void ShadedCells(PvFrame[] frames, int index, SolarField.SunState sun,
                            List<SolarField.Vec3[]> cells)
    {
        var frame = frames[index];
        if (!sun.Up || frame.N.Dot(sun.Direction) <= 0) return;
        var candidates = Towards(frames, index, sun.Direction);
        // With no table towards the sun and no mesh nothing can block, so the cell loop is
        // skipped.
        if (candidates.Count == 0 && _mesh is null) return;
        var table = _tables[index];
        bool portrait = _f.Mounting.Portrait;
        // Each module is split into a 12 by 3 grid of cells, turned with the mounting.
        int cellsAlong = portrait ? 3 : 12, cellsAcross = portrait ? 12 : 3;
        double cellWidth = _f.ModuleAlong / cellsAlong, cellHeight = _f.ModuleAcross / cellsAcross;
        var lift = frame.N * 0.008;
        for (int i = 0; i < table.Along * cellsAlong; i++)
            for (int j = 0; j < table.Across * cellsAcross; j++)
            {
                double u = -frame.HalfAlong + (i + 0.5) * cellWidth;
                double v = -frame.HalfAcross + (j + 0.5) * cellHeight;
                var point = frame.Center + frame.U * u + frame.V * v;
                // A cell is drawn whole when its centre is shaded and left out otherwise.
                if (!Blocked(frames, candidates, point + frame.N * 0.002, sun.Direction, double.MaxValue))
                    continue;
                var du = frame.U * (cellWidth / 2);
                var dv = frame.V * (cellHeight / 2);
                var lifted = point + lift;
                // The corners go round the cell in the U, V plane: -u-v, +u-v, +u+v, -u+v.
                cells.Add([lifted - du - dv, lifted + du - dv, lifted + du + dv, lifted - du + dv]);
            }
    }

    /// <summary>
    /// Beam shade of one table by sampling its modules against the tables
    /// between it and the sun: Beam is the fraction of beam power left after
    /// the most shaded cell group of each substring (1 lit .. 0 lost), Shaded
    /// the fraction of the surface the shadow falls over.
    /// </summary>
    public PvShade Beam(PvFrame[] frames, int index, SolarField.SunState sun)
    {
        // Beam starts at 1, so the early returns report a fully lit table.
        var shade = new PvShade { Beam = 1 };
        var frame = frames[index];
        if (!sun.Up || frame.N.Dot(sun.Direction) <= 0) return shade;
        // On a ground site, a sun below the local ground plane leaves the table wholly shaded even
        // when it faces the glass.
        if (_f.Site == PvSite.Ground && _ground.Dot(sun.Direction) <= 0)
            return new PvShade { Beam = 0, Shaded = 1 };
        var candidates = Towards(frames, index, sun.Direction);
        if (candidates.Count == 0 && _mesh is null) return shade;
        var table = _tables[index];
        double dx = _f.ModuleAlong, dy = _f.ModuleAcross;
        bool portrait = _f.Mounting.Portrait;
        int columns = _f.Module.Substrings;
        // At most Columns (8) module lines along the table are sampled, with every module across
        // sampled on each line.
        int rows = Math.Min(Columns, table.Along);
        var points = portrait ? PortraitV : LandscapeV;
        var offsets = portrait ? PortraitU : LandscapeU;
        var cells = portrait ? PortraitCell : LandscapeCell;
        // The last entry holds the highest group number, counted from zero, so there are four
        // groups in portrait and two in landscape.
        int cellCount = cells[^1] + 1;
        var dead = new double[cellCount];
        var sites = new int[cellCount];
        double field = 0, weighted = 0;
        int evaluated = 0;
        for (int block = 0; block < rows; block++)
        {
            // Sampled lines are spread from the first module to the last: Along 20 with 8 rows
            // gives 0, 3, 5, 8, 11, 14, 16 and 19. A single row takes the middle one.
            int line = rows == 1 ? table.Along / 2
                : (int)Math.Round(block * (double)(table.Along - 1) / (rows - 1));
            for (int across = 0; across < table.Across; across++)
            {
                // u and v mark the module's corner, from which the sample fractions are measured.
                double u = -frame.HalfAlong + line * dx;
                double v = -frame.HalfAcross + across * dy;
                for (int column = 0; column < columns; column++)
                {
                    // loss is kept over all offsets, so the worst offset sets the substring's
                    // loss.
                    double loss = 0;
                    for (int offset = 0; offset < offsets.Length; offset++)
                    {
                        Array.Clear(dead, 0, cellCount);
                        Array.Clear(sites, 0, cellCount);
                        for (int point = 0; point < points.Length; point++)
                        {
                            // In portrait the substrings split the module along U and the points
                            // run across V. In landscape the substrings split V and the offsets
                            // run along U.
                            double along = u + dx * (portrait
                                ? (column + offsets[offset]) / columns : offsets[offset]);
                            double across2 = v + dy * (portrait ? points[point]
                                : (column + points[point]) / columns);
                            var p = frame.Center + frame.U * along + frame.V * across2 + frame.N * 0.002;
                            sites[cells[point]]++;
                            if (Blocked(frames, candidates, p, sun.Direction, double.MaxValue))
                            {
                                dead[cells[point]]++;
                                // Each layout's weights sum to 1 (portrait 6 × 2/72 + 2 × 30/72,
                                // landscape 2 × 0.196 + 2 × 0.304), so a fully blocked module adds
                                // 1 and Shaded becomes the mean shaded area fraction.
                                weighted += (portrait
                                    ? PortraitWeight[point] / offsets.Length
                                    : LandscapeWeight[offset] / points.Length) / columns;
                            }
                        }
                        // The most shaded cell group sets the loss of the substring.
                        for (int cell = 0; cell < cellCount; cell++)
                            loss = Math.Max(loss, (double)dead[cell] / sites[cell]);
                    }
                    // With two substrings, losses of 0.5 and 0 give the module 0.75.
                    field += (1 - loss) / columns;
                }
                evaluated++;
            }
        }
        // Both values are means over the sampled modules; with none sampled the table counts as
        // lit.
        shade.Beam = evaluated > 0 ? field / evaluated : 1;
        shade.Shaded = evaluated > 0 ? weighted / evaluated : 0;
        return shade;
    }

    /// <summary>Irradiance arriving from all of the sky, falling on a table.</summary>
    public PvShade Diffuse(PvFrame[] frames, int index)
    {
        var frame = frames[index];
        // Builds an orthonormal basis s, t, N round the normal. A nearly vertical normal would
        // make the cross product with the z axis vanish, so the x axis is used instead.
        var u = Math.Abs(frame.N.Z) >= 0.99 ? new SolarField.Vec3(1, 0, 0)
            : new SolarField.Vec3(0, 0, 1).Cross(frame.N);
        var s = u.Unit();
        var t = frame.N.Cross(s);
        // Neighbouring tables near enough to reach over it are tested against
        // every ray.
        var near = Near(frames, index, Math.Max(40, 6 * _f.Mounting.Pitch));
        int sky = 0, skyHits = 0, ground = 0, groundHits = 0;
        // Twelve sample points in a 3 by 4 pattern on the glass, each tested with all 192
        // directions.
        foreach (double cross in new[] { -0.7, 0.0, 0.7 })
            foreach (double along in new[] { -0.75, -0.25, 0.25, 0.75 })
            {
                var point = frame.Center + frame.U * (cross * frame.HalfAlong)
                    + frame.V * (along * frame.HalfAcross) + frame.N * 0.002;
                foreach (var h in _hemisphere)
                {
                    var direction = s * h.X + t * h.Y + frame.N * h.Z;
                    double hits = direction.Dot(_ground);
                    // Directions above both the horizon and the ground plane
                    // see the sky; the rest see the ground.
                    if (direction.Z > 0 && hits > 0)
                    {
                        sky++;
                        if (!Blocked(frames, near, point, direction, double.MaxValue)) skyHits++;
                    }
                    else
                    {
                        ground++;
                        // down is the point's height above the ground: measured along the ground
                        // normal on a ground site, and as plain Z otherwise.
                        var down = _f.Site == PvSite.Ground
                            ? (point - new SolarField.Vec3(point.X, point.Y,
                                                           _f.Ground(point.X, point.Y))).Dot(_ground)
                            : point.Z;
                        // Dividing by -hits turns that height into the ray length to the ground
                        // plane: a height of 2 with hits = -0.5 gives 4. This leaves out tables
                        // beyond the ground. Rays almost parallel to the ground get a length of
                        // 100.
                        double distance = hits < -1e-6 ? Math.Max(0, down) / -hits : 100;
                        if (!Blocked(frames, near, point, direction, distance)) groundHits++;
                    }
                }
            }
        // Sky and Ground are the unblocked fractions of each class of ray; a class with no rays
        // counts as fully open.
        return new PvShade
        {
            Sky = sky > 0 ? (double)skyHits / sky : 1,
            Ground = ground > 0 ? (double)groundHits / ground : 1,
        };
    }

    /// <summary>
    /// Tests the ray against each candidate as a rectangle, then against the mesh if there is one.
    /// The distance to the plane is ((C − P)·N)/(D·N): straight up from the origin to a frame at
    /// height 2 facing up, it is 2. Rays parallel to the plane are skipped, as are hits under 1e-4
    /// and hits at or beyond length. A hit counts when its U and V offsets fall within the half
    /// sizes, and the first hit ends the search.
    /// </summary>
    internal bool Blocked(PvFrame[] frames, List<int> candidates,
                          SolarField.Vec3 point, SolarField.Vec3 direction,
                          double length)
    {
        foreach (int i in candidates)
        {
            var frame = frames[i];
            double facing = direction.Dot(frame.N);
            if (Math.Abs(facing) < 1e-9) continue;
            double distance = (frame.Center - point).Dot(frame.N) / facing;
            if (distance <= 1e-4 || distance >= length) continue;
            var hit = point + direction * distance - frame.Center;
            if (Math.Abs(hit.Dot(frame.U)) <= frame.HalfAlong
                && Math.Abs(hit.Dot(frame.V)) <= frame.HalfAcross) return true;
        }
        return _mesh is not null && _mesh.Hits(point, direction, length);
    }

    /// <summary>
    /// Lists tables that may stand between this table and the sun. It walks the grid along the
    /// sun's horizontal direction one cell at a time, starting one cell behind the table, and reads
    /// the 3 by 3 block of cells round each step. The visited set keeps any cell from being read
    /// twice.
    /// </summary>
    internal List<int> Towards(PvFrame[] frames, int index, SolarField.Vec3 direction)
    {
        var result = new List<int>();
        var center = frames[index].Center;
        double already = Radius(_tables[index]), reach = already + _radius;
        double horizontal = Math.Sqrt(direction.X * direction.X + direction.Y * direction.Y);
        double axisX = horizontal > 1e-9 ? direction.X / horizontal : 0;
        double axisY = horizontal > 1e-9 ? direction.Y / horizontal : 0;
        // hz is the rise per unit of horizontal run towards the sun, the tangent of its elevation;
        // a sun overhead gets MaxValue.
        double hz = horizontal > 1e-9 ? direction.Z / horizontal : double.MaxValue;
        // The search runs as far towards the sun as the highest table could
        // still cast over this one.
        double length = hz > 1e-6 && hz < double.MaxValue
            ? Math.Max(0, _top - center.Z + already) / hz + reach
            : (horizontal > 1e-9 ? 100000 : reach);
        if (_cells.Count == 0) return result;
        var visited = new HashSet<long>();
        double distance = -_cell;
        for (; distance <= length + _cell; distance += _cell)
        {
            double x = center.X + axisX * distance, y = center.Y + axisY * distance;
            if (Math.Abs(x) > 100000 || Math.Abs(y) > 100000) break;
            int ix = (int)Math.Floor(x / _cell), iy = (int)Math.Floor(y / _cell);
            for (int gx = ix - 1; gx <= ix + 1; gx++)
                for (int gy = iy - 1; gy <= iy + 1; gy++)
                {
                    long key = Key(gx, gy);
                    if (!visited.Add(key) || !_cells.TryGetValue(key, out var members))
                        continue;
                    foreach (int j in members)
                    {
                        if (j == index) continue;
                        double ex = frames[j].Center.X - center.X, ey = frames[j].Center.Y - center.Y;
                        double both = already + Radius(_tables[j]);
                        double along = ex * axisX + ey * axisY;
                        double across = Math.Abs(ex * axisY - ey * axisX);
                        // A table is dropped when it lies more than both radii behind, or more
                        // than both radii to the side of the sun's path. With the sun overhead,
                        // only a circle of both radii counts.
                        if (horizontal > 1e-9
                            ? along < -both || across > both
                            : ex * ex + ey * ey > both * both) continue;
                        // Drops tables whose top stays below a line rising at hz from this table's
                        // bottom, measured from the nearest point their circles allow. With hz =
                        // 0.5, along = 20 and both = 6, the top must be more than 7 above that
                        // bottom.
                        if (frames[j].Center.Z + Radius(_tables[j])
                            < center.Z - already + Math.Max(0, along - both) * Math.Min(hz, 1e6)) continue;
                        result.Add(j);
                    }
                }
            // The search stops once it has left the bounds of the plant.
            if (distance > 0 && !Occupied(x, y, axisX, axisY)) break;
        }
        return result;
    }

    /// <summary>
    /// Tells whether the walk at (x, y) is still inside the widened bounds in its direction of
    /// travel. A point past the far side on either axis ends the walk; a point not yet reached
    /// still counts as inside.
    /// </summary>
    private bool Occupied(double x, double y, double hx, double hy)
    {
        _bounds ??= new[] { _tables.Min(t => t.X) - 2 * _cell, _tables.Max(t => t.X) + 2 * _cell,
                            _tables.Min(t => t.Y) - 2 * _cell, _tables.Max(t => t.Y) + 2 * _cell };
        if (hx > 0 && x > _bounds[1] || hx < 0 && x < _bounds[0]) return false;
        return !(hy > 0 && y > _bounds[3] || hy < 0 && y < _bounds[2]);
    }

    /// <summary>
    /// Lists tables whose centres lie within distance horizontally of this one, scanning a square
    /// of cells wide enough to hold that circle. They are ordered nearest first, so Blocked meets
    /// the closest tables first.
    /// </summary>
    internal List<int> Near(PvFrame[] frames, int index, double distance)
    {
        var result = new List<int>();
        var center = frames[index].Center;
        int ring = (int)Math.Ceiling(distance / _cell);
        int cx = (int)Math.Floor(center.X / _cell), cy = (int)Math.Floor(center.Y / _cell);
        for (int x = cx - ring; x <= cx + ring; x++)
            for (int y = cy - ring; y <= cy + ring; y++)
                if (_cells.TryGetValue(Key(x, y), out var members))
                    foreach (int i in members)
                    {
                        double dx = frames[i].Center.X - center.X, dy = frames[i].Center.Y - center.Y;
                        if (i != index && dx * dx + dy * dy <= distance * distance) result.Add(i);
                    }
        return [.. result.OrderBy(i => Math.Pow(frames[i].Center.X - center.X, 2)
            + Math.Pow(frames[i].Center.Y - center.Y, 2))];
    }

    /// <summary>
    /// Caps the module lines Beam samples per table.
    /// </summary>
    internal const int Columns = 8;
    /// <summary>
    /// Portrait fractions across the module: three near each edge and two inside. PortraitCell maps
    /// them to four cell groups, and PortraitWeight gives each point its share of the module area.
    /// </summary>
    private static readonly double[] PortraitV = { 1.0 / 72, 3.0 / 72, 5.0 / 72,
        0.35, 0.65, 67.0 / 72, 69.0 / 72, 71.0 / 72 };
    private static readonly int[] PortraitCell = { 0, 0, 0, 1, 2, 3, 3, 3 };
    private static readonly double[] PortraitWeight = { 2 / 72.0, 2 / 72.0, 2 / 72.0,
        30 / 72.0, 30 / 72.0, 2 / 72.0, 2 / 72.0, 2 / 72.0 };
    private static readonly double[] PortraitU = { 0.25, 0.75 };
    /// <summary>
    /// Landscape layout: four fractions across each substring in two groups, and four offsets along
    /// U, each weighted by LandscapeWeight.
    /// </summary>
    private static readonly double[] LandscapeV = { 0.125, 0.375, 0.625, 0.875 };
    private static readonly int[] LandscapeCell = { 0, 0, 1, 1 };
    private static readonly double[] LandscapeU = { 1.0 / 24, 0.35, 0.65, 23.0 / 24 };
    private static readonly double[] LandscapeWeight = { 0.196, 0.304, 0.304, 0.196 };
}
