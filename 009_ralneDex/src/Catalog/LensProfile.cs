/*
 * Turns a catalog lens's diameter, thickness, two radii and clear apertures into a half-section
 * outline made of straight and three-point arc segments. The optical axis runs along x, with the
 * vertices at minus and plus half the thickness. TryBuild validates the geometry and chooses the
 * rim height of each surface. It adds a stepped edge where a surface stops short of the outer
 * diameter, and reports a localized error when the surfaces cannot be drawn. A radius of zero
 * means a flat surface, and the sign of a radius sets its direction of curvature.
 */
using System;
using System.Collections.Generic;

namespace ralneDex.Catalog
{
    /// <summary>
    /// Linsenschnitt einer Katalog-Linse.
    /// </summary>
    internal sealed class LensProfile
    {
        const double Tolerance = 1e-3;

        /// <summary>
        /// Sagitta of a circle of radius r at height h, signed like r. Heights beyond |r| clamp to
        /// the full radius. For example, r = 10 and h = 6 give 10 − 8 = 2, while r = −10 gives −2.
        /// </summary>
        internal static double Sag(double r, double h)
        {
            return r == 0 ? 0 : r - Math.Sign(r) * Math.Sqrt(Math.Max(0, r * r - h * h));
        }

        /// <summary>
        /// On failure, sets error, leaves profile null and returns false. On success the segments
        /// form one continuous chain starting at the first vertex.
        /// </summary>
        internal static bool TryBuild(CatalogLens lens, out LensProfile profile, out string error)
        {
            profile = null;
            error = null;
            double half = lens.Diameter / 2;
            double t = lens.Thickness;
            if (half <= 0 || t <= 0)
            {
                error = FX64_Utility.T("Durchmesser oder Dicke fehlt", Lang.Tr("Diameter or thickness missing"));
                return false;
            }
            double r1 = lens.Radius1;
            double r2 = lens.Radius2;
            var result = new LensProfile { Vertex1X = -t / 2, Vertex2X = t / 2 };
            // A ball lens (r2 = −r1, thickness 2·r1, diameter at least 2·r1) is a single arc
            // through the top point (0, r1), with no edge.
            if (r1 > 0 && Math.Abs(r1 + r2) < Tolerance && Math.Abs(t - 2 * r1) < Tolerance && half >= r1 - Tolerance)
            {
                result.IsBall = true;
                result.Height1 = result.Height2 = r1;
                result.Segments.Add(Arc(-t / 2, 0, 0, r1, t / 2, 0));
                profile = result;
                return true;
            }
            // A surface whose radius is smaller than the half diameter cannot reach the rim, so
            // its height starts from its clear aperture. Every other surface starts at the full
            // half diameter.
            double a1 = r1 != 0 && Math.Abs(r1) < half - Tolerance ? Open(lens.Aperture1) : half;
            double a2 = r2 != 0 && Math.Abs(r2) < half - Tolerance ? Open(lens.Aperture2) : half;
            double Open(double aperture)
            {
                return aperture > 0 ? Math.Min(aperture / 2, half) : half;
            }
            double Edge()
            {
                // Edge length at the chosen heights. For t = 5, r1 = 10 and r2 = −10 at height 6,
                // this is 5 + (−2) − 2 = 1.
                return t + Sag(r2, a2) - Sag(r1, a1);
            }
            bool Fits()
            {
                return (r1 == 0 || a1 <= Math.Abs(r1) + Tolerance) &&
                       (r2 == 0 || a2 <= Math.Abs(r2) + Tolerance) && Edge() >= -Tolerance;
            }
            // If the first choice does not fit, both curved heights are limited to their clear
            // apertures before the final checks.
            if (!Fits())
            {
                a1 = r1 == 0 ? half : Math.Min(a1, Open(lens.Aperture1));
                a2 = r2 == 0 ? half : Math.Min(a2, Open(lens.Aperture2));
            }
            if (r1 != 0 && a1 > Math.Abs(r1) + Tolerance || r2 != 0 && a2 > Math.Abs(r2) + Tolerance)
            {
                error = FX64_Utility.T("Radius kleiner als die freie Öffnung", Lang.Tr("Radius smaller than the clear aperture"));
                return false;
            }
            double b = Math.Min(a1, a2);
            // Also checks at the smaller common height, so surfaces that cross before either rim
            // are caught.
            if (t + Sag(r2, b) - Sag(r1, b) < -Tolerance || Edge() < -Tolerance)
            {
                error = FX64_Utility.T("Flächen schneiden sich innerhalb des Durchmessers", Lang.Tr("Surfaces intersect within the diameter"));
                return false;
            }
            if (r1 != 0) a1 = Math.Min(a1, Math.Abs(r1));
            if (r2 != 0) a2 = Math.Min(a2, Math.Abs(r2));
            result.Height1 = a1;
            result.Height2 = a2;
            double x1 = result.Vertex1X + Sag(r1, a1);
            double x2 = result.Vertex2X + Sag(r2, a2);
            double edge = x2 - x1;
            // An edge within Tolerance counts as zero, and the second rim is snapped onto the
            // first so that the outline meets at one point.
            result.EdgeLength = edge > Tolerance ? edge : 0;
            if (result.EdgeLength == 0) x2 = x1;
            double x = x1, y = a1;
            result.Segments.Add(Surface(result.Vertex1X, r1, a1, x1, true));
            void LineTo(double toX, double toY)
            {
                if (Math.Abs(toX - x) < Tolerance && Math.Abs(toY - y) < Tolerance) return;
                result.Segments.Add(new ProfileSegment { X0 = x, Y0 = y, X1 = toX, Y1 = toY });
                x = toX;
                y = toY;
            }
            // With an edge, the outline goes up to the half diameter, across it, and down to the
            // second rim, which gives a step where a height is below half. LineTo drops any leg
            // shorter than Tolerance.
            if (result.EdgeLength > 0)
            {
                LineTo(x1, half);
                LineTo(x2, half);
                LineTo(x2, a2);
            }
            else LineTo(x2, a2);
            // The second surface is reversed and its start moved to the current point, so the
            // chain stays continuous.
            var second = Surface(result.Vertex2X, r2, a2, x2, false);
            second.X0 = x;
            second.Y0 = y;
            result.Segments.Add(second);
            profile = result;
            return true;
        }
        static ProfileSegment Surface(double vertex, double r, double height, double rimX, bool first)
        {
            ProfileSegment segment;
            if (r == 0)
            {
                segment = new ProfileSegment { X0 = vertex, Y0 = 0, X1 = vertex, Y1 = height };
            }
            else
            {
                // The middle point lies at half the angle to the rim, measured from the center at
                // vertex + r. For r = 10 and height 6, this is about (vertex + 0.51, 3.16).
                double phi = Math.Asin(Math.Min(1, height / Math.Abs(r))) / 2;
                double apex = vertex + r - Math.Sign(r) * Math.Abs(r) * Math.Cos(phi);
                segment = Arc(vertex, 0, apex, Math.Abs(r) * Math.Sin(phi), rimX, height);
            }
            if (first) return segment;
            // Swapping the endpoints reverses the direction, while the middle point still lies on
            // the same arc.
            return new ProfileSegment { IsArc = segment.IsArc, X0 = segment.X1, Y0 = segment.Y1,
                Xm = segment.Xm, Ym = segment.Ym, X1 = segment.X0, Y1 = segment.Y0 };
        }

        static ProfileSegment Arc(double x0, double y0, double xm, double ym, double x1, double y1)
        {
            return new ProfileSegment { IsArc = true, X0 = x0, Y0 = y0, Xm = xm, Ym = ym, X1 = x1, Y1 = y1 };
        }

        public bool IsBall;
        public double Height1, Height2, EdgeLength, Vertex1X, Vertex2X;
        public List<ProfileSegment> Segments = new();
    }
}
