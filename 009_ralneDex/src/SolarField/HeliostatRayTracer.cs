using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ralneDex.SolarField;

/// <summary>The flux on the receiver at one moment by tracing rays, the counterpart of
/// SolarPv/PvRayTracer for the heliostat field.
///
/// Each unit is one heliostat of one pass: a ray from a random point of the sun's disc meets a
/// random point of the mirror, is tested for shading by the tower and by the mirrors towards the
/// sun, is reflected with the slope and tracking error and tested for blocking on its way to the
/// receiver, where its power is deposited in the cell it hits. The mirrors are aimed as in
/// FluxSolver.</summary>
public sealed class HeliostatRayTracer : RayRun
{
    const int RaysPerMirror = 256;

    sealed class Mirror
    {
        internal List<int> Inbound, Outbound;
        internal long Passes, Sent, Passed, Arrived, Hit;
        internal double Delivered;
    }

    readonly FieldDefinition _f;
    readonly FluxSolver _solver;
    readonly ReceiverGrid _grid;
    readonly DateTime _utc;
    readonly SunState _sun;
    readonly double _irradiance;
    readonly FluxSolver.Mirror[] _aimed;
    readonly Mirror[] _mirrors;
    readonly double[] _power;
    readonly Vec3 _sunRight, _sunUp;
    long _rays;

    /// <summary>Aims the field at that moment (UTC) and prepares the receiver grid with cells of
    /// <paramref name="pixelSize"/>.</summary>
    public HeliostatRayTracer(FieldDefinition field, DateTime utc, double pixelSize)
    {
        _f = field;
        _utc = utc;
        _solver = new FluxSolver(field);
        _grid = new ReceiverGrid(field, pixelSize);
        _sun = SunPosition.At(utc, field.Latitude, field.Longitude);
        _irradiance = field.IrradianceAt(_sun, utc);
        _aimed = field.Heliostats.Select(h => _solver.Aim(h, _sun)).ToArray();
        _mirrors = _aimed.Select(m => new Mirror()).ToArray();
        _power = new double[_grid.Columns * _grid.Rows];
        Perpendicular(_sun.Direction, out _sunRight, out _sunUp);
    }

    public override bool CanTrace => _sun.Up && _irradiance > 0 && _mirrors.Length > 0;
    public override long Rays => Interlocked.Read(ref _rays);
    protected override long UnitsPerPass => _mirrors.Length;
    protected override long RaysPerPass => (long)_mirrors.Length * RaysPerMirror;
    protected override Worker NewWorker() => new Tracer(this);

    sealed class Tracer : Worker
    {
        readonly HeliostatRayTracer _owner;
        internal Tracer(HeliostatRayTracer owner) { _owner = owner; }
        internal override void Trace(long unit) => _owner.Trace(unit);
    }

    void Trace(long unit)
    {
        var random = new Random64((ulong)unit);
        int index = (int)(unit % _mirrors.Length);
        var mirror = _mirrors[index];
        var m = _aimed[index];
        // The neighbour lists are computed on first use, from the ideal sun and reflected
        // directions, and reused for all later passes.
        lock (mirror)
        {
            if (mirror.Inbound == null)
            {
                double c = m.Normal.Dot(_sun.Direction);
                mirror.Inbound = _solver.Neighbors(index, _aimed, _sun.Direction);
                mirror.Outbound = _solver.Neighbors(index, _aimed, (m.Normal * (2 * c) - _sun.Direction).Unit());
            }
        }
        double distance = (m.Aim - m.Center).Length;
        double attenuation = FluxSolver.Attenuation(distance);
        // Each ray stands for an equal share of the mirror area, as seen from the sun.
        double share = _irradiance * _f.Reflectivity * attenuation * _f.MirrorArea / RaysPerMirror;
        long passed = 0, arrived = 0, hit = 0;
        double delivered = 0;
        var cells = new List<KeyValuePair<int, double>>();
        for (int i = 0; i < RaysPerMirror; i++)
        {
            var point = m.Center + m.Right * ((random.Next() - 0.5) * _f.MirrorWidth)
                      + m.Up * ((random.Next() - 0.5) * _f.MirrorHeight);
            var sun = SunRay(_sun.Direction, _sunRight, _sunUp, ref random);
            double cosine = m.Normal.Dot(sun);
            if (cosine <= 0) continue;
            if (_solver.HitsTower(point, sun) || _solver.HitsMirror(point, sun, double.MaxValue, _aimed, mirror.Inbound)) continue;
            passed++;
            var reflected = Scatter((m.Normal * (2 * cosine) - sun).Unit(), ref random);
            if (_solver.HitsMirror(point, reflected, distance, _aimed, mirror.Outbound)) continue;
            arrived++;
            if (!Receiver(point, reflected, out int cell)) continue;
            hit++;
            double power = share * cosine;
            delivered += power;
            cells.Add(new KeyValuePair<int, double>(cell, power));
        }
        lock (_power)
            foreach (var c in cells) _power[c.Key] += c.Value;
        lock (mirror)
        {
            mirror.Passes++;
            mirror.Sent += RaysPerMirror;
            mirror.Passed += passed;
            mirror.Arrived += arrived;
            mirror.Hit += hit;
            mirror.Delivered += delivered;
        }
        Interlocked.Add(ref _rays, RaysPerMirror);
    }

    /// <summary>The reflected direction turned by a normally distributed angle of σ = the
    /// combined slope and tracking error.</summary>
    Vec3 Scatter(Vec3 direction, ref Random64 random)
    {
        Perpendicular(direction, out var right, out var up);
        // Box–Muller: two independent normal deviates from two uniform ones.
        double radius = _solver.ErrorSigma * Math.Sqrt(-2 * Math.Log(1 - random.Next()));
        double angle = 2 * Math.PI * random.Next();
        return (direction + right * (radius * Math.Cos(angle)) + up * (radius * Math.Sin(angle))).Unit();
    }

    /// <summary>The receiver cell a ray meets first on the outside of the cylinder.</summary>
    bool Receiver(Vec3 point, Vec3 direction, out int cell)
    {
        cell = -1;
        double dx = point.X - _grid.TowerX, dy = point.Y - _grid.TowerY;
        double a = direction.X * direction.X + direction.Y * direction.Y;
        if (a < 1e-12) return false;
        double half = dx * direction.X + dy * direction.Y;
        double discriminant = half * half - a * (dx * dx + dy * dy - _grid.Radius * _grid.Radius);
        if (discriminant < 0) return false;
        double t = (-half - Math.Sqrt(discriminant)) / a;
        if (t <= 0) return false;
        double z = point.Z + direction.Z * t;
        double top = _grid.CenterHeight + _grid.Length / 2;
        int row = (int)Math.Floor((top - z) / _grid.RowHeight);
        if (row < 0 || row >= _grid.Rows) return false;
        // The angle around the axis is measured from +Y towards +X, as the grid's columns are.
        double around = Math.Atan2(dx + direction.X * t, dy + direction.Y * t);
        if (around < 0) around += 2 * Math.PI;
        int column = Math.Min(_grid.Columns - 1, (int)(around / _grid.ColumnAngle));
        cell = row * _grid.Columns + column;
        return true;
    }

    /// <summary>The flux and the efficiency chain from the rays traced so far.</summary>
    public SolarResult Snapshot()
    {
        int n = _mirrors.Length;
        var result = new SolarResult
        {
            Grid = _grid, Sun = _sun, Utc = _utc, Irradiance = _irradiance,
            Heliostats = new HeliostatResult[n], Flux = new double[_grid.Columns, _grid.Rows],
            Reflectivity = _f.Reflectivity, MirrorArea = n * _f.MirrorArea
        };
        for (int i = 0; i < n; i++)
        {
            var m = _aimed[i];
            var mirror = _mirrors[i];
            double distance = (m.Aim - m.Center).Length;
            var h = new HeliostatResult
            {
                Cosine = _sun.Up ? Math.Max(0, m.Normal.Dot(_sun.Direction)) : 0,
                Distance = distance, Attenuation = FluxSolver.Attenuation(distance)
            };
            lock (mirror)
            {
                if (mirror.Sent > 0)
                {
                    h.Unshaded = (double)mirror.Passed / mirror.Sent;
                    h.Unblocked = mirror.Passed > 0 ? (double)mirror.Arrived / mirror.Passed : 0;
                    h.Intercept = mirror.Arrived > 0 ? (double)mirror.Hit / mirror.Arrived : 0;
                    h.Power = mirror.Delivered / mirror.Passes;
                }
            }
            result.Heliostats[i] = h;
        }
        double passes = AveragePasses();
        lock (_power)
            for (int r = 0; r < _grid.Rows; r++)
                for (int c = 0; c < _grid.Columns; c++)
                {
                    double p = _power[r * _grid.Columns + c] / passes;
                    result.Power += p;
                    double flux = p / _grid.CellArea;
                    result.Flux[c, r] = flux;
                    result.PeakFlux = Math.Max(result.PeakFlux, flux);
                }
        result.MeanFlux = result.Power / _grid.SurfaceArea;
        FluxSolver.Summarize(result);
        return result;
    }

    /// <summary>The mean number of passes over all mirrors, so the summed power is that of one
    /// pass even while a pass is still partly done.</summary>
    double AveragePasses()
    {
        double total = 0;
        foreach (var m in _mirrors) lock (m) total += m.Passes;
        return _mirrors.Length > 0 ? Math.Max(1, total / _mirrors.Length) : 1;
    }
}
