using System;

using ralneDex.SolarField;

namespace ralneDex.SolarPv;

/// <summary>
/// The orientation of a module table at a sun position, the counterpart of FluxSolver.Orient for
/// the PV plant: fixed and east-west tables keep their tilt and azimuth, single-axis tables turn
/// about their horizontal axis (with backtracking if chosen), dual-axis tables face the sun, both
/// within the largest angle. Azimuths are measured from +Y toward +X, as everywhere in the plant.
/// </summary>
public static class PvTracking
{
    const double Rad = Math.PI / 180.0;

    /// <summary>A face within this angle of horizontal counts as a flat roof.</summary>
    const double FlatAngle = 5.0;

    /// <summary>The unit vector at that elevation and azimuth, in degrees.</summary>
    public static Vec3 Normal(double elevation, double azimuth)
    {
        double a = azimuth * Rad, b = elevation * Rad;
        return new Vec3(Math.Cos(b) * Math.Sin(a), Math.Cos(b) * Math.Cos(a), Math.Sin(b));
    }

    /// <summary>Whether a roof face is flat enough for raised tables.</summary>
    public static bool IsFlat(PvSurface surface)
    {
        Vec3 n = surface.Normal.ToVector();
        return n.Length > 1e-9 && n.Unit().Z >= Math.Cos(FlatAngle * Rad);
    }

    /// <summary>Whether a table stands on posts: every table on the ground, and on a roof those
    /// that PvRoofLayout raised on a flat face (east-west pairs carry the face index twice over
    /// in their group); the others lie flush on their face.</summary>
    public static bool Raised(PvDefinition f, PvTable t)
    {
        if (f.Site == PvSite.Ground) return true;
        if (!f.RaisedOnFlatRoof || f.Mount == PvMount.DualAxis) return false;
        int face = f.Mount == PvMount.EastWest ? t.Group / 2 : t.Group;
        return face >= 0 && face < f.Surfaces.Count && IsFlat(f.Surfaces[face]);
    }

    /// <summary>The frame of a table at that sun: U along the table, V across it, N its normal,
    /// Rotation the turn of a tracker (degrees; the tilt of a fixed table). Centre and half
    /// extents are the table's. A sun that is not up gives the resting orientation.</summary>
    public static PvFrame Orient(PvDefinition f, PvTable t, SunState sun)
    {
        PvMounting m = f.Mounting;
        Vec3 u, n;
        double rotation;
        // Trackers turn only on posts; a table flush on a roof face keeps the face's orientation.
        bool tracked = Raised(f, t);
        if (f.Mount == PvMount.SingleAxis && tracked)
        {
            // The axis runs at the table's azimuth; east of it lies u × z.
            u = new Vec3(Math.Sin(t.Azimuth * Rad), Math.Cos(t.Azimuth * Rad), 0);
            Vec3 east = new Vec3(u.Y, -u.X, 0);
            double angle = 0;
            if (sun.Up)
            {
                Vec3 s = sun.Direction;
                angle = Math.Atan2(s.Dot(east), s.Z);
                if (m.Backtracking && m.Pitch > 0)
                {
                    // Backtracking on level ground: the table turns back until its shadow just
                    // reaches the next row. Width 2.3 m at a 6 m pitch and a true angle of 70°:
                    // cos 70° × 6 / 2.3 = 0.89, so it turns back by acos 0.89 = 27° to 43°.
                    double width = m.Across * f.ModuleAcross;
                    double ratio = Math.Abs(Math.Cos(angle)) * m.Pitch / width;
                    if (ratio < 1) angle -= Math.Sign(angle) * Math.Acos(ratio);
                }
            }
            double limit = m.MaxAngle * Rad;
            angle = Math.Max(-limit, Math.Min(limit, angle));
            n = new Vec3(0, 0, 1) * Math.Cos(angle) + east * Math.Sin(angle);
            rotation = angle / Rad;
        }
        else if (f.Mount == PvMount.DualAxis && tracked)
        {
            double azimuth = t.Azimuth, tilt = 0;
            if (sun.Up)
            {
                Vec3 s = sun.Direction;
                azimuth = Math.Sqrt(s.X * s.X + s.Y * s.Y) > 1e-9 ? Math.Atan2(s.X, s.Y) / Rad : t.Azimuth;
                tilt = Math.Min(90 - sun.Elevation, m.MaxAngle);
            }
            n = Normal(90 - tilt, azimuth);
            u = new Vec3(Math.Cos(azimuth * Rad), -Math.Sin(azimuth * Rad), 0);
            rotation = tilt;
        }
        else
        {
            n = Normal(90 - t.Tilt, t.Azimuth);
            u = new Vec3(Math.Cos(t.Azimuth * Rad), -Math.Sin(t.Azimuth * Rad), 0);
            rotation = t.Tilt;
        }
        return new PvFrame
        {
            Center = t.Center, U = u, V = n.Cross(u), N = n,
            HalfAlong = t.Along * f.ModuleAlong / 2, HalfAcross = t.Across * f.ModuleAcross / 2,
            Rotation = rotation,
        };
    }
}
