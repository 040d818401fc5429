/*
 * Holds the collimator parameters, stores them as text and turns them into a closed axial
 * cross-section. TirProfile.TryBuild first checks the spec and the refractive index. It then
 * traces rays from a point source on the axis through the conical cavity wall. From these rays it
 * integrates a side surface that reflects each ray parallel to the axis, and places a faceted
 * central lens that refracts the near-axis rays parallel. Any check that fails returns false with
 * a message in the chosen language. On success the result is a list of line and arc segments plus
 * the key dimensions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using ralneDex.Catalog;

namespace ralneDex.Collimator;

// One set of TIR collimator parameters. A central lens collimates the light near the axis,
// the side surface reflects the outer light by total internal reflection.
// Units: mm, degrees, wavelength in nm.

sealed class TirSpec
{
    public double Diameter = 25;
    public double CavityDiameter = 7;
    public double SplitAngle = 30;
    public double Draft = 2;
    public double Rim = 1;
    public string Glass = "PMMA";
    public double Wavelength = 587.6;

    internal string Serialize()
    {
        // Glass is written last so that Parse, which splits into at most seven parts, keeps any
        // ';' inside the glass name.
        return string.Join(";", Number(Diameter), Number(CavityDiameter), Number(SplitAngle), Number(Draft), Number(Rim), Number(Wavelength), Glass);
    }

    internal static TirSpec Parse(string text)
    {
        // The count of 7 leaves the remainder of the text in the last part. Null text becomes one
        // empty part and yields null below.
        string[] p = (text ?? "").Split(new[] { ';' }, 7);
        double Value(int i)
        {
            // Throws FormatException on a field that is not an invariant-culture number.
            return double.Parse(p[i], CultureInfo.InvariantCulture);
        }
        if (p.Length != 7)
        {
            return null;
        }
        return new TirSpec { Diameter = Value(0), CavityDiameter = Value(1), SplitAngle = Value(2), Draft = Value(3), Rim = Value(4), Wavelength = Value(5), Glass = p[6] };
    }

    static string Number(double value)
    {
        // "R" round-trips the double, so Parse gets back the exact value.
        return value.ToString("R", CultureInfo.InvariantCulture);
    }
}

// Cross-section in the axial plane: x runs along the optical axis, y is the radius.
sealed class TirProfile
{
    /// <summary>
    /// Used both as the mirror-normal change that starts a new side facet and as the deflection
    /// step between central-lens facets.
    /// </summary>
    internal const double AngleStep = 0.5;
    /// <summary>
    /// Deflection in degrees below which the central lens is closed by a single arc instead of
    /// facets.
    /// </summary>
    const double CapAngle = 5;
    /// <summary>
    /// Smallest allowed starting distance along the radial ray, in mm, before the diameter is
    /// reported as too small.
    /// </summary>
    const double MinimumBase = 0.2;
    const int IntegrationSteps = 4000;

    public List<ProfileSegment> Segments = new List<ProfileSegment>();
    public double Height;
    public double VertexDistance;
    public double EdgeX;
    public double EdgeRadius;
    public double FootRadius;
    public double MinimumIncidence;
    public double CriticalAngle;
    public int CentreFacets;
    public int MirrorFacets;

    /// <summary>
    /// All angles in spec are degrees and are converted to radians below. The negated comparisons
    /// also reject NaN inputs.
    /// </summary>
    internal static bool TryBuild(TirSpec spec, double n, bool german, out TirProfile profile, out string error)
    {
        profile = null;
        double radius = spec.Diameter / 2;
        double rc = spec.CavityDiameter / 2;
        if (!(radius > 0) || !(rc > 0) || !(spec.Rim >= 0))
        {
            error = Text("Durchmesser und Mulde müssen größer als null sein, der Rand nicht negativ.", Lang.Tr("Diameter and cavity must be greater than zero, the rim not negative."));
            return false;
        }
        if (!(spec.Draft >= 0) || !(spec.Draft <= 20))
        {
            error = Text("Wandneigung zwischen 0 und 20°.", Lang.Tr("Wall draft between 0 and 20°."));
            return false;
        }
        // At n = 1.42 the critical angle asin(1/n) is about 44.8°.
        if (!(n > 1.42) || !(n < 5))
        {
            error = Text("Für Totalreflexion am Mantel braucht das Material eine Brechzahl über 1,42.", Lang.Tr("Total internal reflection at the side needs a refractive index above 1.42."));
            return false;
        }
        // CentrePoint divides by n·cos θ − 1, which reaches zero at θ = acos(1/n). The 3° margin
        // keeps the lens edge finite. For n = 1.5: acos(0.667) ≈ 48.2°, so the split angle may be
        // at most 45.2°.
        double maxSplit = Math.Acos(1 / n) * 180 / Math.PI - 3;
        if (!(spec.SplitAngle >= 15) || !(spec.SplitAngle <= maxSplit))
        {
            error = Text($"Teilwinkel zwischen 15 und {maxSplit:0.#}°.", Lang.Trf($"Split angle between 15 and {maxSplit:0.#}°."));
            return false;
        }

        double split = spec.SplitAngle * Math.PI / 180;
        double draft = spec.Draft * Math.PI / 180;
        double tan = Math.Tan(draft);
        double normalX = Math.Sin(draft);
        double normalR = Math.Cos(draft);
        double vertex;

        // The foot position depends linearly on the starting distance; fit it to the diameter.
        double innerFoot = MirrorPoint(Integrate(0), IntegrationSteps).Y;
        double outerFoot = MirrorPoint(Integrate(1), IntegrationSteps).Y;
        double start = (radius - innerFoot) / (outerFoot - innerFoot);
        if (!(start >= MinimumBase))
        {
            double minimumDiameter = 2 * (innerFoot + MinimumBase * (outerFoot - innerFoot));
            error = Text($"Durchmesser zu klein: bei dieser Mulde und diesem Teilwinkel mindestens {minimumDiameter:0.##} mm.", Lang.Trf($"Diameter too small: at least {minimumDiameter:0.##} mm for this cavity and split angle."));
            return false;
        }

        double[] path = Integrate(start);
        TirProfile result = new TirProfile { CriticalAngle = Math.Asin(1 / n) * 180 / Math.PI, MinimumIncidence = 90 };
        List<(double X, double Y)> mirror = new List<(double X, double Y)> { MirrorPoint(path, 0) };
        double lastAngle = MirrorAngle(0);
        double lastX = mirror[0].X;
        double lastY = mirror[0].Y;
        for (int i = 1; i <= IntegrationSteps; i++)
        {
            var point = MirrorPoint(path, i);
            // Both coordinates must grow from foot to top. A step backwards means the surface
            // folds over itself.
            if (point.X < lastX - 1e-9 || point.Y < lastY - 1e-9)
            {
                error = Text("Mit diesen Werten faltet sich der Mantel. Teilwinkel oder Mulde ändern.", Lang.Tr("The side surface folds with these values. Change the split angle or the cavity."));
                return false;
            }
            lastX = point.X;
            lastY = point.Y;
            var ray = Refracted(Theta(i));
            var normal = MirrorNormal(ray);
            // The incidence angle at the mirror is the angle between the ray and the normal.
            // Min(1, …) keeps Acos inside its domain against rounding.
            result.MinimumIncidence = Math.Min(result.MinimumIncidence, Math.Acos(Math.Min(1, Math.Abs(ray.X * normal.X + ray.Y * normal.Y))) * 180 / Math.PI);
            // A point is kept only when the mirror normal has turned by at least AngleStep since
            // the last kept point. The final point is always kept.
            if (i == IntegrationSteps || Math.Abs(MirrorAngle(i) - lastAngle) >= AngleStep)
            {
                mirror.Add(point);
                lastAngle = MirrorAngle(i);
            }
        }
        if (mirror.Count > 2)
        {
            var previous = mirror[mirror.Count - 2];
            var final = mirror[mirror.Count - 1];
            // Drops a near-duplicate second-to-last point, so the last facet is not shorter than
            // about 0.02 mm.
            if (Math.Abs(previous.X - final.X) + Math.Abs(previous.Y - final.Y) < 0.02)
            {
                mirror.RemoveAt(mirror.Count - 2);
            }
        }
        // The top point is snapped to exactly the outer radius, so the rim and top face meet it.
        mirror[mirror.Count - 1] = (mirror[mirror.Count - 1].X, radius);
        if (result.MinimumIncidence <= result.CriticalAngle + 0.5)
        {
            error = Text("Am Mantel ginge Licht durch (keine Totalreflexion).", Lang.Tr("Light would pass through the side (no total internal reflection)."));
            return false;
        }

        var edge = CavityPoint(split);
        double edgeDistance = Math.Sqrt(edge.X * edge.X + edge.Y * edge.Y);
        // Chosen so that CentrePoint(split) equals edgeDistance, which makes the lens start
        // exactly at the cavity edge.
        vertex = edgeDistance * (n * Math.Cos(split) - 1) / (n - 1);
        double maxDeflection = Deflection(split);
        double minDeflection = Math.Min(CapAngle, maxDeflection / 2);
        // Example: a maximum of 20° and a minimum of 5° give 30 facets.
        int steps = (int)Math.Ceiling((maxDeflection - minDeflection) / AngleStep);
        List<(double X, double Y)> centre = new List<(double X, double Y)>();
        for (int k = 0; k <= steps; k++)
        {
            double target = maxDeflection - (maxDeflection - minDeflection) * k / steps;
            double low = 0;
            double high = split;
            // Bisects θ in [0, split] to the target deflection. This relies on Deflection growing
            // with θ. Sixty halvings shrink the interval below double precision.
            for (int j = 0; j < 60; j++)
            {
                double mid = (low + high) / 2;
                if (Deflection(mid) < target)
                {
                    low = mid;
                }
                else
                {
                    high = mid;
                }
            }
            // The first point reuses the exact edge rather than the bisection result.
            centre.Add(k == 0 ? edge : CentrePoint(low));
        }

        double height = mirror[mirror.Count - 1].X + spec.Rim;
        if (height < edge.X + 0.5)
        {
            error = Text("Die Linse würde flacher als ihre Mulde. Durchmesser vergrößern oder Teilwinkel verkleinern.", Lang.Tr("The lens would be lower than its cavity. Increase the diameter or reduce the split angle."));
            return false;
        }

        List<ProfileSegment> segments = result.Segments;
        // The outline runs from the axis across the top face, down the rim and side surface to the
        // foot, inward along the base to the cavity, up the cavity wall, and over the lens facets
        // and the arc back to the axis.
        segments.Add(Line(height, 0, height, radius));
        if (spec.Rim > 1e-6)
        {
            segments.Add(Line(height, radius, mirror[mirror.Count - 1].X, radius));
        }
        for (int i = mirror.Count - 1; i > 0; i--)
        {
            segments.Add(Line(mirror[i].X, mirror[i].Y, mirror[i - 1].X, mirror[i - 1].Y));
        }
        var foot = mirror[0];
        segments.Add(Line(foot.X, foot.Y, 0, rc));
        segments.Add(Line(0, rc, edge.X, edge.Y));
        for (int i = 0; i < centre.Count - 1; i++)
        {
            segments.Add(Line(centre[i].X, centre[i].Y, centre[i + 1].X, centre[i + 1].Y));
        }
        var tip = centre[centre.Count - 1];
        // The circle has its centre on the axis and passes through the tip and the vertex: R = (y²
        // + (x − v)²) / (2(x − v)).
        double arcRadius = (tip.Y * tip.Y + (tip.X - vertex) * (tip.X - vertex)) / (2 * (tip.X - vertex));
        double halfY = tip.Y / 2;
        // The arc's middle point is the circle point at half the tip radius, on the vertex side.
        segments.Add(new ProfileSegment { IsArc = true, X0 = tip.X, Y0 = tip.Y, Xm = vertex + arcRadius - Math.Sqrt(arcRadius * arcRadius - halfY * halfY), Ym = halfY, X1 = vertex, Y1 = 0 });

        result.Height = height;
        result.VertexDistance = vertex;
        result.EdgeX = edge.X;
        result.EdgeRadius = edge.Y;
        result.FootRadius = foot.Y;
        result.CentreFacets = centre.Count - 1;
        result.MirrorFacets = mirror.Count - 1;
        profile = result;
        error = null;
        return true;

        string Text(string de, string en)
        {
            return german ? de : en;
        }

        // Point on the cavity wall hit by the ray leaving the source at angle theta to the axis.
        (double X, double Y) CavityPoint(double theta)
        {
            // The wall is the cone y + x·tan(draft) = rc, so its radius shrinks with the draft as
            // x grows. Solving along the ray gives this distance.
            double r = rc / (Math.Sin(theta) + Math.Cos(theta) * tan);
            return (r * Math.Cos(theta), r * Math.Sin(theta));
        }

        // Direction of that ray after refraction into the material at the cavity wall.
        (double X, double Y) Refracted(double theta)
        {
            double cos = Math.Cos(theta);
            double sin = Math.Sin(theta);
            double cosIn = cos * normalX + sin * normalR;
            double ratio = 1 / n;
            // Vector form of Snell's law with ratio 1/n. The wall normal (sin draft, cos draft)
            // points into the material.
            double factor = Math.Sqrt(1 - ratio * ratio * (1 - cosIn * cosIn)) - ratio * cosIn;
            return (ratio * cos + factor * normalX, ratio * sin + factor * normalR);
        }

        // Normal of the surface that reflects the ray parallel to the axis.
        static (double X, double Y) MirrorNormal((double X, double Y) direction)
        {
            // The reflecting normal is parallel to the difference between the incoming direction
            // and the outgoing axis direction (1, 0).
            double x = direction.X - 1;
            double y = direction.Y;
            double length = Math.Sqrt(x * x + y * y);
            return (x / length, y / length);
        }

        // Change of the distance along the ray that keeps the side surface perpendicular to the mirror normal.
        double Slope(double theta, double t)
        {
            const double delta = 1e-6;
            var before = CavityPoint(theta - delta);
            var after = CavityPoint(theta + delta);
            var directionBefore = Refracted(theta - delta);
            var directionAfter = Refracted(theta + delta);
            var direction = Refracted(theta);
            var mirrorNormal = MirrorNormal(direction);
            double dx = (after.X - before.X + t * (directionAfter.X - directionBefore.X)) / (2 * delta);
            double dy = (after.Y - before.Y + t * (directionAfter.Y - directionBefore.Y)) / (2 * delta);
            // Central differences with step delta give d(point)/dθ. Requiring it to be
            // perpendicular to the normal gives dt/dθ.
            return -(dx * mirrorNormal.X + dy * mirrorNormal.Y) / (direction.X * mirrorNormal.X + direction.Y * mirrorNormal.Y);
        }

        // Runge-Kutta integration from the radial ray down to the split angle.
        double[] Integrate(double t0)
        {
            double[] t = new double[IntegrationSteps + 1];
            t[0] = t0;
            // The step is negative: θ runs from 90° (the radial ray) down to the split angle.
            double step = (split - Math.PI / 2) / IntegrationSteps;
            for (int s = 0; s < IntegrationSteps; s++)
            {
                double angle = Math.PI / 2 + s * step;
                double k1 = Slope(angle, t[s]);
                double k2 = Slope(angle + step / 2, t[s] + step / 2 * k1);
                double k3 = Slope(angle + step / 2, t[s] + step / 2 * k2);
                double k4 = Slope(angle + step, t[s] + step * k3);
                t[s + 1] = t[s] + step / 6 * (k1 + 2 * k2 + 2 * k3 + k4);
            }
            return t;
        }

        double Theta(int index)
        {
            return Math.PI / 2 + index * (split - Math.PI / 2) / IntegrationSteps;
        }

        (double X, double Y) MirrorPoint(double[] t, int index)
        {
            var wall = CavityPoint(Theta(index));
            var direction = Refracted(Theta(index));
            return (wall.X + t[index] * direction.X, wall.Y + t[index] * direction.Y);
        }

        double MirrorAngle(int index)
        {
            var mirrorNormal = MirrorNormal(Refracted(Theta(index)));
            // Angle of the normal measured from the −x direction, in degrees.
            return Math.Atan2(mirrorNormal.Y, -mirrorNormal.X) * 180 / Math.PI;
        }

        // Point on the central lens that refracts the ray at angle theta parallel to the axis.
        (double X, double Y) CentrePoint(double theta)
        {
            double r = vertex * (n - 1) / (n * Math.Cos(theta) - 1);
            return (r * Math.Cos(theta), r * Math.Sin(theta));
        }

        double Deflection(double theta)
        {
            // The deflection at the central lens for the ray at θ, in degrees. It is zero on the
            // axis.
            return Math.Atan2(Math.Sin(theta), n - Math.Cos(theta)) * 180 / Math.PI;
        }
    }

    static ProfileSegment Line(double x0, double y0, double x1, double y1)
    {
        return new ProfileSegment { X0 = x0, Y0 = y0, X1 = x1, Y1 = y1 };
    }
}
