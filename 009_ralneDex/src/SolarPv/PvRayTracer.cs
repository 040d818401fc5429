/*
 * Estimates, for one moment, how much direct and diffuse light each table of a PV field receives,
 * by counting traced rays. The constructor fixes the sun, the weather, the frames, the sample
 * layout inside a substring and one set of counters per table. Each unit given to Tracer.Trace
 * selects table unit modulo the table count and is traced with a generator seeded by that unit
 * number. The beam and diffuse counts for that table are added under a lock on the table, and
 * _rays is updated with Interlocked. Snapshot can be called at any time: it turns the counts into
 * per-table fractions and hands them to the simulator's Assemble.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using ralneDex.SolarField;

namespace ralneDex.SolarPv;

/// <summary>The effective irradiance of every table by tracing rays.
///
/// A table is sampled in a few of its columns; every module there is split into its substrings
/// and each substring into cells, and a beam towards the sun is traced from a random point of each
/// cell. Diffuse light is sampled from the hemisphere in front of the table, cosine-weighted, and
/// counted as coming from the sky or from the ground.</summary>
public sealed class PvRayTracer : RayRun
{
    /// <summary>
    /// Towards and Near are lists from the shading model, built on first use per table. Hits
    /// counts, per sample, how many passes found the beam blocked. Passes counts completed traces.
    /// The other four fields count diffuse rays to the sky and to the ground, in total and
    /// unblocked.
    /// </summary>
    private sealed class Table
    {
        internal List<int> Towards, Near;
        internal bool Lit;
        internal int[] Columns;
        internal long[] Hits;
        internal long Passes, Sky, SkyFree, Ground, GroundFree;
    }
    const int DiffuseRays = 64;

    readonly PvSimulator _simulator;
    readonly PvDefinition _f;
    readonly PvShading _shading;
    readonly DateTime _utc;
    readonly SunState _sun;
    readonly PvWeatherPoint _weather;
    readonly PvFrame[] _frames;
    readonly Table[] _tables;
    readonly Vec3 _sunRight, _sunUp;
    readonly double[] _uFrom, _uSize, _vFrom, _vSize;
    readonly long _raysPerPass;
    /// <summary>
    /// The total number of rays traced so far, written by several workers at once.
    /// </summary>
    long _rays;

    /// <summary>Traces the field at that moment: the beam and the diffuse light by ray tracing.</summary>
    public PvRayTracer(PvSimulator simulator, DateTime utc)
    {
        _simulator = simulator;
        _f = simulator.Field;
        _shading = simulator.Shading;
        _utc = utc;
        _sun = SunPosition.At(utc, _f.Latitude, _f.Longitude);
        _weather = simulator.Weather.At(_f, utc);
        // The frames are indexed like the field's tables.
        _frames = _shading.Frames(_sun);
        Perpendicular(_sun.Direction, out _sunRight, out _sunUp);

        // The cells of a substring in which the beam is sampled, as fractions of its two sides.
        bool portrait = _f.Mounting.Portrait;
        // Each substring is cut into a grid of bands whose starts and sizes cover 0 to 1 on each
        // side: 2×4 bands in portrait and 4×2 in landscape, so 8 cells either way. The sizes later
        // weight each cell's share of the substring area.
        _uFrom = portrait ? new[] { 0.0, 0.5 } : new[] { 0.0, 0.196, 0.5, 0.804 };
        _uSize = portrait ? new[] { 0.5, 0.5 } : new[] { 0.196, 0.304, 0.304, 0.196 };
        _vFrom = portrait ? new[] { 0.0, 1.0 / 12.0, 0.5, 11.0 / 12.0 } : new[] { 0.0, 0.5 };
        _vSize = portrait ? new[] { 1.0 / 12.0, 5.0 / 12.0, 5.0 / 12.0, 1.0 / 12.0 } : new[] { 0.5, 0.5 };
        // On a ground site with the sun at or below the ground plane, no table is treated as lit.
        bool behind = _f.Site == PvSite.Ground && _f.GroundNormal().Dot(_sun.Direction) <= 0;
        _tables = new Table[_f.Tables.Count];
        for (int i = 0; i < _tables.Length; i++)
        {
            var t = _f.Tables[i];
            var table = new Table { Lit = _sun.Up && !behind && _frames[i].N.Dot(_sun.Direction) > 0 };
            // Up to 8 module columns are spread evenly across the table and rounded. For example,
            // Along 20 gives 0, 3, 5, 8, 11, 14, 16 and 19. A single column uses the middle one.
            int columns = Math.Min(8, t.Along);
            table.Columns = Enumerable.Range(0, columns)
                .Select(c => columns == 1 ? t.Along / 2 : (int)Math.Round(c * (double)(t.Along - 1) / (columns - 1)))
                .ToArray();
            // There is one slot per sampled column, row, substring and cell, in the order that
            // Beam fills them.
            table.Hits = new long[columns * t.Across * _f.Module.Substrings * _uFrom.Length * _vFrom.Length];
            _tables[i] = table;
            // A pass over a table costs its beam samples when it is lit, plus the fixed diffuse
            // rays.
            _raysPerPass += (table.Lit ? table.Hits.Length : 0) + DiffuseRays;
        }
    }

    /// <summary>
    /// Tracing needs the sun up, some irradiance and at least one table.
    /// </summary>
    public override bool CanTrace => _sun.Up && (_weather.Dni > 0 || _weather.Dhi > 0 || _weather.Ghi > 0) && _tables.Length > 0;
    public override long Rays => Interlocked.Read(ref _rays);
    protected override long UnitsPerPass => _tables.Length;
    protected override long RaysPerPass => _raysPerPass;
    protected override Worker NewWorker() => new Tracer(this);

    sealed class Tracer : Worker
    {
        readonly PvRayTracer _owner;
        bool[] _hit = new bool[0];
        internal Tracer(PvRayTracer owner) { _owner = owner; }

        internal override void Trace(long unit)
        {
            // Seeding with the unit number ties each unit to its own sequence of random numbers.
            var random = new Random64((ulong)unit);
            int index = (int)(unit % _owner._tables.Length);
            var table = _owner._tables[index];
            // The buffer grows to the largest table seen and is reused. Beam rewrites every slot
            // the table uses, so old values in those slots do not matter.
            if (_hit.Length < table.Hits.Length) _hit = new bool[table.Hits.Length];

            if (table.Lit) _owner.Beam(index, _hit, ref random);
            _owner.Diffuse(index, ref random, out int sky, out int skyFree, out int ground, out int groundFree);

            // Units for the same table can run at once on different workers, so counters are
            // updated under the table's lock.
            lock (table)
            {
                if (table.Lit)
                    for (int i = 0; i < table.Hits.Length; i++)
                        if (_hit[i]) table.Hits[i]++;
                table.Passes++;
                table.Sky += sky; table.SkyFree += skyFree;
                table.Ground += ground; table.GroundFree += groundFree;
            }
            Interlocked.Add(ref _owner._rays, (table.Lit ? table.Hits.Length : 0) + DiffuseRays);
        }
    }

    /// <summary>Whether the beam is blocked at each sample of a table.</summary>
    void Beam(int index, bool[] hit, ref Random64 random)
    {
        var table = _tables[index];
        if (table.Towards == null) table.Towards = _shading.Towards(_frames, index, _sun.Direction);
        var frame = _frames[index];
        double along = _f.ModuleAlong, across = _f.ModuleAcross;
        bool portrait = _f.Mounting.Portrait;
        int substrings = _f.Module.Substrings, acrossTable = _f.Tables[index].Across;
        int n = 0;
        foreach (int c in table.Columns)
            for (int row = 0; row < acrossTable; row++)
            {
                // The module column and row set the corner of the module. Substrings then split
                // the module along its length in portrait, or across it in landscape.
                double x = -frame.HalfAlong + c * along;
                double y = -frame.HalfAcross + row * across;
                for (int sub = 0; sub < substrings; sub++)
                    for (int a = 0; a < _uFrom.Length; a++)
                        for (int b = 0; b < _vFrom.Length; b++, n++)
                        {
                            double u = _uFrom[a] + _uSize[a] * random.Next();
                            double v = _vFrom[b] + _vSize[b] * random.Next();
                            double x2 = x + along * (portrait ? (sub + u) / substrings : u);
                            double y2 = y + across * (portrait ? v : (sub + v) / substrings);
                            // The origin is lifted 0.002 along the normal so the ray starts in
                            // front of the table's own surface.
                            var origin = frame.Center + frame.U * x2 + frame.V * y2 + frame.N * 0.002;
                            var ray = SunRay(_sun.Direction, _sunRight, _sunUp, ref random);
                            hit[n] = _shading.Blocked(_frames, table.Towards, origin, ray, double.MaxValue);
                        }
            }
    }

    /// <summary>Where diffuse light from that table comes from.</summary>
    void Diffuse(int index, ref Random64 random, out int sky, out int skyFree, out int ground, out int groundFree)
    {
        var table = _tables[index];
        // Only frames within the larger of 40 and six times the row pitch are checked for diffuse
        // shading.
        if (table.Near == null) table.Near = _shading.Near(_frames, index, Math.Max(40, 6 * _f.Mounting.Pitch));
        var frame = _frames[index];
        var n = frame.N;
        var down = _f.GroundNormal();
        Perpendicular(n, out var right, out var up);
        sky = skyFree = ground = groundFree = 0;
        for (int i = 0; i < DiffuseRays; i++)
        {
            var origin = frame.Center + frame.U * ((2 * random.Next() - 1) * frame.HalfAlong)
                + frame.V * ((2 * random.Next() - 1) * frame.HalfAcross) + n * 0.002;
            // A cosine-weighted direction: the in-plane radius is sqrt(u) and the normal part is
            // sqrt(1−u). This makes directions near the normal more likely, in proportion to the
            // cosine of their angle to the normal.
            double cosine = random.Next(), phi = 6.283185307179586 * random.Next(), r = Math.Sqrt(cosine);
            var d = right * (r * Math.Cos(phi)) + up * (r * Math.Sin(phi)) + n * Math.Sqrt(1 - cosine);
            double below = d.Dot(down);
            // A direction counts as sky when it points upward and lies on the positive side of the
            // ground normal. Anything else counts as ground.
            if (d.Z > 0 && below > 0)
            {
                sky++;
                if (!_shading.Blocked(_frames, table.Near, origin, d, double.MaxValue)) skyFree++;
            }
            else
            {
                ground++;
                // the height of the point above the ground; on a roof its height itself.
                double depth = _f.Site == PvSite.Ground
                    ? (origin - new Vec3(origin.X, origin.Y, _f.Ground(origin.X, origin.Y))).Dot(down) : origin.Z;
                // The ray only needs to be free up to where it reaches the ground plane. For
                // example, a depth of 1.5 and a below of −0.5 give a limit of 3. Rays that do not
                // head toward the plane are checked up to 100.
                double limit = below < -1e-6 ? Math.Max(0, depth) / -below : 100;
                if (!_shading.Blocked(_frames, table.Near, origin, d, limit)) groundFree++;
            }
        }
    }

    /// <summary>The state of the field at that moment from the rays traced so far.</summary>
    public PvInstant Snapshot()
    {
        // Without tracing, the simulator's own result for that moment is used.
        if (!CanTrace) return _simulator.At(_utc);
        var beams = new PvShade[_tables.Length];
        var diffuse = new PvShade[_tables.Length];
        int cells = _uFrom.Length * _vFrom.Length;
        bool behind = _f.Site == PvSite.Ground && _f.GroundNormal().Dot(_sun.Direction) <= 0;
        for (int index = 0; index < _tables.Length; index++)
        {
            var table = _tables[index];
            // Fractions default to fully unblocked when nothing has been counted yet.
            beams[index] = new PvShade { Beam = 1 };
            diffuse[index] = new PvShade { Sky = 1, Ground = 1 };
            lock (table)
            {
                if (table.Sky > 0) diffuse[index].Sky = table.SkyFree / (double)table.Sky;
                if (table.Ground > 0) diffuse[index].Ground = table.GroundFree / (double)table.Ground;
                // When the sun is below the ground plane but in front of the module, the beam is
                // set to fully blocked.
                if (behind && _sun.Up && _frames[index].N.Dot(_sun.Direction) > 0)
                    beams[index] = new PvShade { Beam = 0, Shaded = 1 };
                if (!table.Lit || table.Passes == 0) continue;
                double weighted = 0, total = 0;
                int cellBase = 0;
                while (cellBase < table.Hits.Length)
                {
                    double unshaded = 0;
                    for (int a = 0; a < _uFrom.Length; a++)
                        for (int b = 0; b < _vFrom.Length; b++)
                        {
                            // q is the fraction of passes in which this cell's beam was blocked. A
                            // substring keeps one minus the largest such fraction among its cells,
                            // while total adds each cell's blocked fraction weighted by its area.
                            double q = table.Hits[cellBase + a * _vFrom.Length + b] / (double)table.Passes;
                            unshaded = Math.Max(unshaded, q);
                            total += _uSize[a] * _vSize[b] * q;
                        }
                    weighted += 1 - unshaded;
                    cellBase += cells;
                }
                // This is the number of sampled substrings, counted over all sampled columns and
                // rows.
                int columns = table.Hits.Length / cells;
                beams[index].Beam = columns > 0 ? weighted / columns : 1;
                beams[index].Shaded = columns > 0 ? total / columns : 0;
            }
        }

        // With tracking, the tables of one group share the mean of their diffuse fractions.
        if (_f.Tracking)
            foreach (var track in Enumerable.Range(0, _tables.Length).GroupBy(i => _f.Tables[i].Group))
            {
                var mean = new PvShade { Sky = track.Average(i => diffuse[i].Sky), Ground = track.Average(i => diffuse[i].Ground) };
                foreach (int i in track) diffuse[i] = mean;
            }
        return _simulator.Assemble(_utc, _sun, _weather, _frames, beams, diffuse);
    }
}
