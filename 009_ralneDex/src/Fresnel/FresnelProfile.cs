/*
 * Checks a lens specification and turns it into the cross-section of a Fresnel lens, as line
 * segments with X along the axis and Y along the radius. TryBuild first fits a spherical centre
 * cap, then steps outward groove by groove. For each groove, Trace gives the facet slope that
 * sends light at that radius to the focus, the groove width is iterated against that slope, and
 * Advance adds the draft wall back to the face. Require gathers the profile points in a list,
 * which are then joined into segments from the rim inward and end in an arc for the cap. On a
 * failed check TryBuild returns false with a message in German or in the English passed through
 * Lang.Tr.
 */
using ralneDex.Catalog;

namespace ralneDex.Fresnel;

/// <summary>
/// Groove profile of a Fresnel lens, built from the centre zone outward by tracing rays to the focus.
/// </summary>
internal sealed class FresnelProfile
{
    /// <summary>
    /// Material thickness in mm that has to remain under the deepest groove.
    /// </summary>
    const double MinimumBase = 0.3;
    /// <summary>
    /// Narrowest groove width in mm; a smaller leftover ring at the edge becomes flat instead of a
    /// groove.
    /// </summary>
    const double MinimumWidth = 0.02;
    /// <summary>
    /// A lens needing more grooves than this is refused.
    /// </summary>
    const int MaximumGrooves = 400;

    /// <summary>
    /// Filled only after every check has passed: plain face, rim, grooves inward, then the cap arc
    /// last.
    /// </summary>
    public List<ProfileSegment> Segments = [];
    /// <summary>
    /// Summary figures: Grooves counts rings outside the centre cap, CapRadius is the cap's sphere
    /// radius, MaximumSlope is in degrees, and the groove width range leaves out the clipped
    /// outermost groove.
    /// </summary>
    public int Grooves;
    public double CenterRadius;
    public double CapRadius;
    public double MaximumDepth;
    public double MinimumGrooveWidth;
    public double MaximumGrooveWidth;
    public double MaximumSlope;

    /// <summary>
    /// n is the refractive index already looked up for the spec's material and wavelength; on any
    /// failed check profile stays null.
    /// </summary>
    internal static bool TryBuild(FresnelSpec spec, double n, bool german, out FresnelProfile profile, out string? error)
    {
        profile = null;

        string M(string de, string en) => german ? de : en;

        double half = spec.Diameter / 2, t = spec.Thickness, f = spec.FocalLength, groove = spec.Groove;
        if (!(f > 0 && half > 0 && t > 0 && groove > 0))
        {
            error = M("Brennweite, Durchmesser, Dicke und Rillenmaß müssen größer als null sein.",
                      Lang.Tr("Focal length, diameter, thickness and groove size must be greater than zero."));
            return false;
        }

        if (!(spec.Draft >= 0 && spec.Draft <= 30))
        {
            error = M("Flankenwinkel zwischen 0 und 30°.", Lang.Tr("Draft angle between 0 and 30°."));
            return false;
        }

        if (!(n > 1.05 && n < 5))
        {
            error = M("Brechzahl des Materials unbrauchbar: ", Lang.Tr("Unusable refractive index: ")) + n;
            return false;
        }

        // Side of the grooves: +1 towards the focus, -1 towards the parallel light
        double sign = spec.GroovesToFocus ? 1 : -1;
        // Axial position of the grooved face; the plain face sits at the opposite sign.
        double top = sign * t / 2;
        // The draft is kept as its tangent, so a wall of depth d spans d × draft radially.
        double draft = Math.Tan(spec.Draft * Math.PI / 180);

        string tooShort = M($"Brennweite {f:0.###} mm ist für {spec.Diameter:0.###} mm Durchmesser zu kurz.",
                            Lang.Trf($"A focal length of {f:0.###} mm is too short for a diameter of {spec.Diameter:0.###} mm."));

        // Centre zone: its radius follows from the groove size, its cap radius is found by iteration
        double width = spec.ByWidth ? Math.Min(groove, half) : 0;
        // From here on, depth holds the cap's sphere radius. The start value f(n − 1) is the
        // radius of a thin plano-convex lens, e.g. 100 mm and n = 1.5 give 50 mm.
        double depth = f * (n - 1);

        for (int iteration = 0; iteration < 100; iteration++)
        {
            if (!spec.ByWidth)
            {
                if (groove >= depth)
                {
                    error = M("Die Rillenhöhe ist zu groß für diese Brennweite.",
                              Lang.Tr("The groove depth is too large for this focal length."));
                    return false;
                }

                // In groove-depth mode the groove size is the cap's sag h, and the cap's
                // half-width is the chord √(2Rh − h²). For example, R = 50 and h = 0.5 give about
                // 7.05 mm. It is recomputed on each pass because R changes.
                width = Math.Min(Math.Sqrt(2 * depth * groove - groove * groove), half);
            }

            // Cap radius from the facet slope traced at width / √2
            double exit = width / Math.Sqrt(2);
            // The sag at exit comes from the current sphere; Trace returns NaN when no facet can
            // reach the focus.
            double slope = Trace(exit, depth - Math.Sqrt(Math.Max(0, depth * depth - exit * exit)), spec, n, t, f, draft, top, sign);
            if (double.IsNaN(slope)) { error = tooShort; return false; }
            // On a sphere of radius R the surface tilt at radius r has sine r/R, so r /
            // sin(atan(slope)) is the sphere whose tilt at exit matches the traced slope.
            double exit2 = exit / Math.Sin(Math.Atan(slope));
            if (exit2 <= width) { error = M("Die mittlere Zone ist zu groß für diese Brennweite.", Lang.Tr("The centre zone is too large for this focal length.")); return false; }
            // Stops once the radius changes by less than 1e-10; after 100 passes the last value is
            // used as it stands.
            bool converged = Math.Abs(exit2 - depth) < 1e-10;
            depth = exit2;
            if (converged) break;
        }
        // Sag of the cap at its rim, which is also the height of the first draft wall.
        double grooveDepth = depth - Math.Sqrt(depth * depth - width * width);

        var points = new List<(double R, double Depth)> { (width, grooveDepth) };
        // MinimumGrooveWidth starts at double.MaxValue so that the first full groove replaces it;
        // the cap's rim tilt asin(width / R) seeds the slope maximum.
        var result = new FresnelProfile
        {
            CenterRadius = width,
            CapRadius = depth,
            MaximumDepth = grooveDepth,
            MinimumGrooveWidth = double.MaxValue,
            MaximumSlope = Math.Asin(width / depth) * 180 / Math.PI
        };
        // The cap's wall is run back to the face first. When the cap already fills the lens, or
        // its wall reaches the edge, no grooves follow.
        bool continueCentral = width < half - 1e-6 && Advance(width, grooveDepth, spec, n, t, f, draft, top, sign, half, points);

        while (continueCentral)
        {
            double r = points[^1].R;
            if (half - r < MinimumWidth)
            {
                Require(half, 0, spec, n, t, f, draft, top, sign, points);
                break;
            }

            double grooveWidth = spec.ByWidth ? groove : 0;
            // Slope at the groove's inner edge serves as the first guess; in depth mode the width
            // follows from height / slope.
            double depthNext = Trace(r, 0, spec, n, t, f, draft, top, sign);
            if (!spec.ByWidth && !double.IsNaN(depthNext))
                grooveWidth = groove / depthNext;

            for (int iteration = 0; iteration < 80; iteration++)
            {
                // Retraced at the groove's middle, where the facet lies slope × width / 2 below
                // the face.
                depthNext = Trace(r + grooveWidth / 2, depthNext * grooveWidth / 2, spec, n, t, f, draft, top, sign);
                if (double.IsNaN(depthNext)) { error = tooShort; return false; }
                // In width mode the pitch covers the facet plus its draft wall of slope × width ×
                // draft, so width = groove / (1 + slope × draft), e.g. 1 / (1 + 0.2 × 0.0875) ≈
                // 0.983. Depth mode averages the old and new width to damp the iteration.
                double mean = spec.ByWidth ? groove / (1 + depthNext * draft) : (grooveWidth + groove / depthNext) / 2;
                bool done = Math.Abs(mean - grooveWidth) < 1e-10;
                grooveWidth = mean;
                if (done) break;
            }

            if (grooveWidth < MinimumWidth)
            {
                error = M("Die äußeren Rillen würden schmaler als 0,02 mm. Rillenmaß vergrößern.",
                          Lang.Tr("The outer grooves would be narrower than 0.02 mm. Increase the groove size."));
                return false;
            }

            // A groove reaching the edge within 1e-6 is cut to end exactly at the edge.
            bool last = r + grooveWidth >= half - 1e-6;
            if (last) grooveWidth = half - r;

            // Facet height is slope × width; the point at the groove's outer end sits this deep.
            double grooveHeight = depthNext * grooveWidth;
            Require(r + grooveWidth, grooveHeight, spec, n, t, f, draft, top, sign, points);

            result.Grooves++;
            result.MaximumDepth = Math.Max(result.MaximumDepth, grooveHeight);
            result.MaximumSlope = Math.Max(result.MaximumSlope, Math.Atan(depthNext) * 180 / Math.PI);
            // The cut-off last groove is kept out of the width range.
            if (!last)
            {
                result.MinimumGrooveWidth = Math.Min(result.MinimumGrooveWidth, grooveWidth);
                result.MaximumGrooveWidth = Math.Max(result.MaximumGrooveWidth, grooveWidth);
            }

            if (result.Grooves > MaximumGrooves)
            {
                error = M($"Mehr als {MaximumGrooves} Rillen. Rillenmaß vergrößern.",
                          Lang.Trf($"More than {MaximumGrooves} grooves. Increase the groove size."));
                return false;
            }

            if (last) break;
            // Advance returns false when the wall runs into the edge, which ends the loop.
            continueCentral = Advance(r + grooveWidth, grooveHeight, spec, n, t, f, draft, top, sign, half, points);
        }

        // No full groove was made, so the cap width stands for both.
        if (result.MinimumGrooveWidth == double.MaxValue)
            result.MinimumGrooveWidth = result.MaximumGrooveWidth = width;

        if (t - result.MaximumDepth < MinimumBase)
        {
            error = M($"Dicke zu klein: Die Rillen sind bis {result.MaximumDepth:0.###} mm tief, darunter müssen {MinimumBase} mm bleiben.",
                      Lang.Trf($"Too thin: the grooves are up to {result.MaximumDepth:0.###} mm deep and {MinimumBase} mm must remain below them."));
            return false;
        }

        var segments = result.Segments;

        // Axial position of the plain face, opposite the grooved one.
        double plane = -sign * t / 2;
        void Line(double x0, double y0, double x1, double y1) => segments.Add(new ProfileSegment { X0 = x0, Y0 = y0, X1 = x1, Y1 = y1 });

        // Plain face from the axis to the edge, then the rim, then the grooves inward to the centre cap
        Line(plane, 0, plane, half);
        var outer = points[^1];
        Line(plane, half, SurfaceX(outer.Depth, spec, t, f, draft, top, sign), outer.R);
        // Points run outward, so walking them backwards yields facets and walls from the edge
        // towards the cap.
        for (int i = points.Count - 1; i > 0; i--)
            Line(SurfaceX(points[i].Depth, spec, t, f, draft, top, sign), points[i].R,
                 SurfaceX(points[i - 1].Depth, spec, t, f, draft, top, sign), points[i - 1].R);

        // The arc is given by three points on the cap sphere: its rim, the point at half its
        // radius, and the apex on the axis.
        double capRadius = width / 2;
        segments.Add(new ProfileSegment
        {
            IsArc = true,
            X0 = SurfaceX(grooveDepth, spec, t, f, draft, top, sign), Y0 = width,
            Xm = SurfaceX(depth - Math.Sqrt(depth * depth - capRadius * capRadius), spec, t, f, draft, top, sign), Ym = capRadius,
            X1 = top, Y1 = 0
        });

        profile = result;
        error = null;
        return true;
    }

    /// <summary>
    /// Traces the ray at radius r and groove depth to the focus and returns the facet slope needed
    /// there, or NaN when the focus cannot be reached.
    /// </summary>
    static double Trace(double r, double depth, FresnelSpec spec, double n,
                       double thickness, double focalLength, double draft, double top, double sign)
    {
        // Axial position of the facet point at this sag, as in SurfaceX.
        double flat = top - sign * depth;
        if (spec.GroovesToFocus)
        {
            // Angle between the axis and the line from the facet point to the focus, which lies f
            // beyond t/2.
            double halfInside = Math.Atan2(r, focalLength + thickness / 2 - flat);
            // At or beyond a right angle minus the critical angle asin(1/n), no slope is returned;
            // for n = 1.5 that limit is about 48.2°.
            if (halfInside >= Math.PI / 2 - Math.Asin(1 / n)) return double.NaN;

            // Tangent of the facet tilt that bends a ray running along the axis inside the
            // material into this angle, e.g. n = 1.5 and 0.1 rad give about 0.198.
            return Math.Sin(halfInside) / (n - Math.Cos(halfInside));
        }

        // Light refracts out of the material into the medium beyond the opposite face
        double lo = 0, hi = Math.PI / 2;
        for (int i = 0; i < 100; i++)
        {
            double angle = (lo + hi) / 2;
            double intoMedium = Math.Asin(Math.Sin(angle) / n);
            double radius = r - (thickness / 2 - flat) * Math.Tan(intoMedium) - focalLength * Math.Tan(angle);
            if (radius > 0) lo = angle; else hi = angle;
        }

        // Angle inside the material for the found angle; the returned tangent is the facet tilt
        // that turns incoming axial light into it.
        double toMedium = Math.Asin(Math.Sin(lo) / n);
        double denominator = n * Math.Cos(toMedium) - 1;
        // Facets steeper than 70° and cases without a positive denominator give NaN.
        if (denominator <= 0 || n * Math.Sin(toMedium) / denominator > Math.Tan(70 * Math.PI / 180))
            return double.NaN;

        return n * Math.Sin(toMedium) / denominator;
    }

    /// <summary>Adds a profile point unless it repeats the last one.</summary>
	static void Require(double r, double depth, FresnelSpec spec, double n, double t, double f, double draft, double top, double sign, List<(double R, double Depth)> points)
    {
        // Tolerance is 1e-6 in both coordinates, so a wall of zero height adds no duplicate point.
        var last = points[^1];
        if (Math.Abs(last.R - r) > 1e-6 || Math.Abs(last.Depth - depth) > 1e-6)
            points.Add((r, depth));
    }

    /// <summary>
    /// Runs the draft wall of a groove from the given point back to the surface. Returns false when
    /// the edge of the lens is reached.
    /// </summary>
    static bool Advance(double r, double depth, FresnelSpec spec, double n, double t, double f, double draft, double top, double sign, double half,
                        List<(double R, double Depth)> points)
    {
        // The wall leans outward by depth × draft, e.g. 0.5 mm deep at a 5° draft ends about 0.044
        // mm further out.
        double radius = r + depth * draft;
        if (radius >= half - 1e-6)
        {
            // A wall that would pass the edge is cut there, at the depth it still has at the edge;
            // otherwise the edge point lies on the face.
            Require(half, radius > half ? depth - (half - r) / draft : 0, spec, n, t, f, draft, top, sign, points); return false;
        } Require(radius, 0, spec, n, t, f, draft, top, sign, points); return true;

	}

    /// <summary>
    /// Axial coordinate of a point at the given sag below the grooved face.
    /// </summary>
    static double SurfaceX(double depth, FresnelSpec spec, double t, double f, double draft, double top, double sign) =>
        top - sign * depth;
}
