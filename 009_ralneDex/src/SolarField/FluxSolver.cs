using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ralneDex.SolarField;

/// <summary>
/// Traces and deposits solar flux from a heliostat field onto a cylindrical
/// receiver. Each mirror is aimed and sampled for shading and blocking. Each
/// reflected ray is spread by the sun shape and the mirror error, and is
/// attenuated in air on its way to the receiver.
/// </summary>
public sealed class FluxSolver
{
    /// <summary>Mean angular semi-diameter of the solar disk (rad, 4.65 mrad).</summary>
    public const double SunHalfAngle = 0.00465;

    readonly FieldDefinition _f;
    readonly AngularSpread _spread;

    /// <summary>Combined slope and tracking error σ (rad) of the reflected rays.</summary>
    internal readonly double ErrorSigma;

    public FluxSolver(FieldDefinition field)
    {
        _f = field;
        // Reflection doubles the angular error of the surface normal, so slope error counts twice;
        // both inputs are in mrad.
        var slope = 2 * field.SlopeError / 1000.0;
        var drive = field.TrackingError / 1000.0;
        // Errors add in quadrature, with a 0.2 mrad floor so that σ is never zero, since
        // AngularSpread divides by it. Slope 1.5 and tracking 1 mrad give √(3² + 1²) ≈ 3.16 mrad.
        ErrorSigma = Math.Max(0.0002, Math.Sqrt(slope * slope + drive * drive));
        _spread = new AngularSpread(SunHalfAngle, ErrorSigma);
    }

    /// <summary>An aim circle and its facing, at one time step.</summary>
    public struct Mirror
    {
        public Vec3 Center, Normal, Right, Up, Aim;
    }

    /// <summary>
    /// Orients one heliostat at the given Sun, honouring the azimuth sweep
    /// and the elevation band.
    /// </summary>
    public Mirror Aim(Heliostat h, SunState sun)
    {
        var center = new Vec3(h.X, h.Y, _f.PivotHeight);
        var ground = new Vec3(h.X - _f.TowerX, h.Y - _f.TowerY, 0);
        // A heliostat standing on the tower axis has no ground direction, so +Y is used instead of
        // dividing by zero.
        ground = ground.Length > 1e-6 ? ground.Unit() : new Vec3(0, 1, 0);
        // Aims at the receiver surface on the side facing this heliostat, one radius out from the
        // axis.
        var aim = new Vec3(_f.TowerX, _f.TowerY, _f.ReceiverHeightAboveGround)
                + ground * (_f.ReceiverDiameter / 2);

        Vec3 wanted;
        if (!sun.Up)
        {
            wanted = new Vec3(0, 0, 1);                       // stow, face zenith
        }
        else
        {
            var out_ = sun.Direction;                         // toward the Sun
            var toward = aim - center;                        // toward the receiver
            // By the law of reflection the normal bisects the unit directions to the Sun and to
            // the aim point.
            wanted = (out_ + toward.Unit()).Unit();           // bisector of both
        }

        // Zero azimuth points from the heliostat toward the tower, measured from +Y toward +X as
        // in Orient.
        double zero = Math.Atan2(-ground.X, -ground.Y) * 180 / Math.PI;
        // A vertical normal has no azimuth, so the tower-facing zero is kept.
        double azimuth = Math.Sqrt(wanted.X * wanted.X + wanted.Y * wanted.Y) > 1e-9
            ? Math.Atan2(wanted.X, wanted.Y) * 180 / Math.PI : zero;
        // Clamped so that rounding just past ±1 cannot make Asin return NaN.
        double ideal_elev = Math.Asin(Math.Max(-1, Math.Min(1, wanted.Z))) * 180 / Math.PI;
        // Offset from the tower-facing direction, folded into [−180, 180]. Azimuth 350 with zero
        // 10 gives −20, not 340.
        double tweak = Math.IEEERemainder(azimuth - zero, 360);
        double limited = Math.Max(-_f.AzimuthRange, Math.Min(_f.AzimuthRange, tweak));
        double elev = Math.Max(_f.ElevationMin, Math.Min(_f.ElevationMax, ideal_elev));

        // Clamping in stow is expected, so it is reported only while the Sun is up.
        h.Limited = sun.Up && (Math.Abs(limited - tweak) > 1e-9 || Math.Abs(elev - ideal_elev) > 1e-9);
        // C# % keeps the sign of the dividend, hence the second wrap. Zero −170 with limited −20
        // gives −190, then 170.
        h.Azimuth = ((zero + limited) % 360 + 360) % 360;
        h.Elevation = elev;
        return Orient(center, h.Azimuth, h.Elevation, aim);
    }

    /// <summary>
    /// Builds a mirror's frame for an azimuth and elevation in degrees; the
    /// azimuth is measured from +Y toward +X.
    /// </summary>
    public static Mirror Orient(Vec3 center, double azimuth, double elevation, Vec3 aim)
    {
        var a = azimuth * Math.PI / 180;
        var b = elevation * Math.PI / 180;
        var normal = new Vec3(Math.Cos(b) * Math.Sin(a), Math.Cos(b) * Math.Cos(a), Math.Sin(b));
        // Horizontal and perpendicular to the normal's horizontal projection; Up then completes
        // the frame.
        var right = new Vec3(-Math.Cos(a), Math.Sin(a), 0);
        return new Mirror { Center = center, Normal = normal, Right = right,
                            Up = normal.Cross(right), Aim = aim };
    }

    /// <summary>Atmospheric transmissivity over a path.</summary>
    public static double Attenuation(double distance) => distance <= 1000
        ? 0.99321 - 0.0001176 * distance + 0.00000001970 * distance * distance
        : Math.Exp(-0.0001106 * distance);

    /// <summary>Solves one timestamp over an existing ground grid.</summary>
    public SolarResult Solve(IList<Heliostat> field, DateTime utc, double pixelSize,
        int maxSamples = 48, CancellationToken cancel = default)
    {
        var sun = SunPosition.At(utc, _f.Latitude, _f.Longitude);
        return Solve(field, sun, _f.IrradianceAt(sun, utc), utc, pixelSize, maxSamples, cancel);
    }

    public SolarResult Solve(IList<Heliostat> field, SunState sun, double irradiance,
        DateTime utc, double pixelSize, int maxSamples = 48, CancellationToken cancel = default)
    {
        var grid = new ReceiverGrid(_f, pixelSize);
        int n = field.Count;

        var mirrors = new Mirror[n];
        // Every mirror is aimed even at night, so each heliostat's stored angles and Limited flag
        // are always refreshed.
        for (int i = 0; i < n; ++ i) mirrors[i] = Aim(field[i], sun);

        var results = new HeliostatResult[n];
        var power = new double[grid.Columns * grid.Rows];
        var gate = new object();

        if (sun.Up && irradiance > 0)
        {
            // Each worker sums into its own buffer and merges it once under the lock, so cells
            // shared by many mirrors never race.
            Parallel.For(0, n, new ParallelOptions { CancellationToken = cancel },
                () => new double[power.Length],
                (i, state, local) =>
                {
                    results[i] = One(i, mirrors, sun.Direction, irradiance, grid, maxSamples, local);
                    return local;
                },
                local =>
                {
                    lock (gate)
                        for (int j = 0; j < power.Length; ++ j) power[j] += local[j];
                });
        }

        var result = new SolarResult
        {
            Grid = grid, Sun = sun, Utc = utc, Irradiance = irradiance,
            Heliostats = results, Flux = new double[grid.Columns, grid.Rows],
            Reflectivity = _f.Reflectivity, MirrorArea = n * _f.MirrorArea
        };
        for (int r = 0; r < grid.Rows; ++ r)
            for (int c = 0; c < grid.Columns; ++ c)
            {
                // The power buffer is row-major, while Flux is indexed [column, row].
                double p = power[r * grid.Columns + c];
                result.Power += p;
                double flux = p / grid.CellArea;
                result.Flux[c, r] = flux;
                result.PeakFlux = Math.Max(result.PeakFlux, flux);
            }
        result.MeanFlux = result.Power / grid.SurfaceArea;
        Summarize(result);
        return result;
    }

    /// <summary>Mean efficiency chain of a finished solution.</summary>
    internal static void Summarize(SolarResult result)
    {
        double n = 0, cosine = 0, unshaded = 0, unblocked = 0, weight = 0, intercept = 0, arrived = 0;
        foreach (var h in result.Heliostats)
        {
            ++ n;
            cosine += h.Cosine;
            // Each factor is averaged with weights for what survived the earlier stages. Shading
            // is weighted by cosine, blocking by sunlit cosine, and so on.
            double sunlit = h.Cosine * h.Unshaded;
            unshaded += sunlit;
            double passed = sunlit * h.Unblocked;
            unblocked += passed;
            weight += passed * h.Attenuation;
            intercept += passed * h.Attenuation * h.Intercept;
            arrived += h.Cosine;
        }
        // The means are only taken while the sun is up.
        if (n > 0 && result.Sun.Up)
        {
            result.Cosine = cosine / n;
            // Zero denominators leave that factor at 0 instead of NaN.
            result.Unshaded = arrived > 0 ? unshaded / arrived : 0;
            result.Unblocked = unshaded > 0 ? unblocked / unshaded : 0;
            result.Attenuation = unblocked > 0 ? weight / unblocked : 0;
            result.Intercept = weight > 0 ? intercept / weight : 0;
        }
    }

    HeliostatResult One(int index, Mirror[] mirrors, Vec3 sun, double irradiance,
        ReceiverGrid grid, int maxSamples, double[] power)
    {
        var mine = mirrors[index];
        var result = new HeliostatResult();

        // Law of reflection: the specular direction of the sun ray off the mirror.
        double cosine = mine.Normal.Dot(sun);
        double distance = (mine.Aim - mine.Center).Length;
        result.Cosine = Math.Max(0, cosine);
        result.Distance = distance;
        result.Attenuation = Attenuation(distance);
        // A mirror facing away from the Sun returns with zero cosine and no flux.
        if (cosine <= 0) return result;
        // r = 2(n·s)n − s, with s pointing toward the Sun, so r leaves the mirror.
        var reflected = (mine.Normal * (2 * cosine) - sun).Unit();

        // Only mirrors near the paths toward the Sun and toward the receiver
        // can shade or block this one.
        var inbound = Neighbors(index, mirrors, sun);
        var outbound = Neighbors(index, mirrors, reflected);

        // Sample spacing follows the spread of the reflected beam at the receiver.
        double step = 0.8 * _spread.Width * distance;
        int cols = Math.Max(10, Math.Min(maxSamples, (int)Math.Ceiling(_f.MirrorWidth / step)));
        int rows = Math.Max(10, Math.Min(maxSamples, (int)Math.Ceiling(_f.MirrorHeight / step)));
        // Each sample stands for an equal share of mirror area; cosine in deposit accounts for its
        // projection.
        double weight = _f.MirrorArea / (cols * rows);
        double deposit = irradiance * _f.Reflectivity * result.Attenuation * cosine * weight;

        int passed = 0, arrived = 0;
        double delivered = 0;
        for (int w = 0; w < cols; ++ w)
            for (int h = 0; h < rows; ++ h)
            {
                var point = mine.Center + mine.Right * ((w + 0.5) / cols - 0.5) * _f.MirrorWidth
                          + mine.Up * ((h + 0.5) / rows - 0.5) * _f.MirrorHeight;
                // A shading mirror may lie anywhere toward the Sun, but blocking only counts up to
                // the aim distance.
                if (HitsTower(point, sun) || HitsMirror(point, sun, double.MaxValue, mirrors, inbound)) continue;
                ++ passed;
                if (HitsMirror(point, reflected, distance, mirrors, outbound)) continue;
                ++ arrived;
                delivered += Spread(point, reflected, deposit, grid, power);
            }

        int sampled = cols * rows;
        result.Unshaded = (double)passed / sampled;
        result.Unblocked = passed > 0 ? (double)arrived / passed : 0;
        result.Power = delivered;
        // Share of the arriving power that lands on the receiver.
        result.Intercept = arrived > 0 ? Math.Min(1, delivered / (deposit * arrived)) : 0;
        return result;
    }

    /// <summary>
    /// Deposits one reflected ray, spread over a cone, onto the receiver
    /// columns and rows the cone can reach. Returns the power deposited.
    /// </summary>
    double Spread(Vec3 point, Vec3 direction, double rayPower, ReceiverGrid g, double[] power)
    {
        double xy = Math.Sqrt(direction.X * direction.X + direction.Y * direction.Y);
        // Near-vertical rays cannot reach the cylinder's side, and dx, dy would divide by almost
        // zero.
        if (xy < 1e-3) return 0;
        double dx = direction.X / xy, dy = direction.Y / xy;

        // Ray frame: along the horizontal projection of the ray and across it.
        double rx = g.TowerX - point.X, ry = g.TowerY - point.Y;
        double along = rx * dx + ry * dy, across = rx * dy - ry * dx;
        // The origin must lie outside the receiver and the axis must be ahead.
        if (along <= g.Radius) return 0;

        // Lateral half-width of the cone in metres at the far side of the cylinder: angular limit
        // times slant length.
        double limit = _spread.Limit * (along + g.Radius) / xy;
        // Offsets scaled by the radius; only [−1, 1] lies within the cylinder's silhouette.
        double lo = (-limit - across) / g.Radius, hi = (limit - across) / g.Radius;
        if (lo >= 1 || hi <= -1) return 0;
        double center = Math.Atan2(-dx, -dy);
        // Asin turns the lateral offsets into angles around the axis, measured from the face
        // turned toward the ray.
        double turn = center - Math.Asin(Math.Min(1, hi)), wind = center - Math.Asin(Math.Max(-1, lo));
        // Column indices may fall outside 0..Columns−1 and are wrapped below.
        int first = (int)Math.Floor(turn / g.ColumnAngle), last = (int)Math.Floor(wind / g.ColumnAngle);

        double top = g.CenterHeight + g.Length / 2, slice = limit / xy;
        double delivered = 0;
        for (int c = first; c <= last; ++ c)
        {
            int col = ((c % g.Columns) + g.Columns) % g.Columns;
            double nx = g.NormalX[col], ny = g.NormalY[col];
            double sx = g.TowerX + g.Radius * nx - point.X, sy = g.TowerY + g.Radius * ny - point.Y;
            double depth = -(sx * nx + sy * ny);
            // The column faces away from the mirror point.
            if (depth <= 0) continue;
            // Height of the ray where it has travelled as far horizontally as this column.
            double land = point.Z + direction.Z / xy * (sx * dx + sy * dy);
            // Rows the cone can reach around the height where the ray meets this column.
            int from = Math.Max(0, (int)Math.Floor((top - land - slice) / g.RowHeight));
            int to = Math.Min(g.Rows - 1, (int)Math.Floor((top - land + slice) / g.RowHeight));
            for (int row = from; row <= to; ++ row)
            {
                double height = top - (row + 0.5) * g.RowHeight - point.Z;
                double distanceSq = sx * sx + sy * sy + height * height;
                double len = Math.Sqrt(distanceSq);
                // For small angles the length of this difference of unit vectors approximates the
                // angle to the ideal ray.
                double ex = sx / len - direction.X, ey = sy / len - direction.Y, ez = height / len - direction.Z;
                double profile = _spread.At(Math.Sqrt(ex * ex + ey * ey + ez * ez));
                if (profile <= 0) continue;
                // Power per cell: ray power × spread density × projected incidence,
                // over the squared distance, times the cell's area.
                double deposit = rayPower * profile * (depth / len) / distanceSq * g.CellArea;
                power[row * g.Columns + col] += deposit;
                delivered += deposit;
            }
        }
        return delivered;
    }

    /// <summary>Mirrors worth testing against a ray: those whose centres lie near
    /// the horizontal path of the ray from the given mirror.</summary>
    internal List<int> Neighbors(int index, Mirror[] mirrors, Vec3 direction)
    {
        var found = new List<int>();
        double xy = Math.Sqrt(direction.X * direction.X + direction.Y * direction.Y);
        double spread = _f.SweepDiameter;
        // Horizontal distance over which the ray climbs one sweep diameter, plus one. Farther
        // mirrors lie below the ray, and a flat ray has no bound.
        double limit = direction.Z > 1e-3
            ? spread + spread * xy / direction.Z : double.MaxValue;
        double ux = xy > 1e-9 ? direction.X / xy : 0, uy = xy > 1e-9 ? direction.Y / xy : 0;
        var origin = mirrors[index].Center;

        for (int i = 0; i < mirrors.Length; ++ i)
        {
            if (i == index) continue;
            double dx = mirrors[i].Center.X - origin.X, dy = mirrors[i].Center.Y - origin.Y;
            if (xy <= 1e-9)
            {
                // A vertical ray can only meet mirrors within one sweep diameter.
                if (dx * dx + dy * dy <= spread * spread) found.Add(i);
                continue;
            }
            double along = dx * ux + dy * uy, across = Math.Abs(dx * uy - dy * ux);
            // Mirrors slightly behind are kept, because their swept panels can reach over this
            // one.
            if (along > -spread && along < limit && across <= spread) found.Add(i);
        }
        return found;
    }

    /// <summary>
    /// Whether a ray from <paramref name="point"/> strikes any of the candidate
    /// mirrors within <paramref name="length"/> of it.
    /// </summary>
    internal bool HitsMirror(Vec3 point, Vec3 direction, double length, Mirror[] mirrors, List<int> candidates)
    {
        double hw = _f.MirrorWidth / 2, wh = _f.MirrorHeight / 2;
        foreach (var i in candidates)
        {
            var m = mirrors[i];
            double heading = direction.Dot(m.Normal);
            if (Math.Abs(heading) < 1e-9) continue;
            double distance = (m.Center - point).Dot(m.Normal) / heading;
            // Hits at the starting point or beyond the target are ignored.
            if (distance <= 1e-6 || distance >= length) continue;
            var hit = point + direction * distance - m.Center;
            if (Math.Abs(hit.Dot(m.Right)) <= hw && Math.Abs(hit.Dot(m.Up)) <= wh) return true;
        }
        return false;
    }

    /// <summary>Whether a ray from <paramref name="point"/> meets the tower or the receiver themselves.</summary>
    internal bool HitsTower(Vec3 point, Vec3 direction)
    {
        double bottom = _f.ReceiverHeightAboveGround - _f.ReceiverLength / 2;
        double top = _f.ReceiverHeightAboveGround + _f.ReceiverLength / 2;
        // The tower runs from the ground to the receiver's bottom, and the receiver sits on top of
        // it.
        return HitsCylinder(point, direction, _f.TowerDiameter / 2, 0, bottom)
            || HitsCylinder(point, direction, _f.ReceiverDiameter / 2, bottom, top);
    }

    bool HitsCylinder(Vec3 point, Vec3 direction, double radius, double low, double high)
    {
        double dx = point.X - _f.TowerX, dy = point.Y - _f.TowerY;
        double a = direction.X * direction.X + direction.Y * direction.Y;
        // A vertical ray never meets the side wall.
        if (a < 1e-12 || radius <= 0) return false;
        double half = dx * direction.X + dy * direction.Y;
        double c = dx * dx + dy * dy - radius * radius;
        double discriminant = half * half - a * c;
        if (discriminant < 0) return false;
        double root = Math.Sqrt(discriminant);
        // Parameters along the direction where the horizontal projection meets the circle.
        double near = (-half - root) / a, far = (-half + root) / a;
        if (far <= 0) return false;
        // When the point is inside the circle, the chord starts at the point itself.
        double bottom = point.Z + direction.Z * Math.Max(0, near);
        double top = point.Z + direction.Z * far;
        // Hit when the ray's height range over the chord overlaps [low, high].
        return Math.Max(bottom, top) >= low && Math.Min(bottom, top) <= high;
    }
}
