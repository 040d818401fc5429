/*
 * Holds OpenCL C source text, as string constants, for tracing rays against optical surfaces:
 * intersection and normal functions for each shape, planar edge loops and their extrusions,
 * revolved profiles, and a search for the nearest hit in the whole scene. Control starts in
 * FindNearestHit. For each object it prunes with a box test, moves the ray into local coordinates,
 * lets IntersectLocal pick the shape routine by type, and accepts a hit only inside the object's
 * bounds. HitNormal then asks NormalLocal for the local normal and brings it back to scene
 * coordinates. Later strings call functions defined in earlier ones (SolveQuadratic, GetEdgeCurve,
 * EdgeCurvePoint), so when the strings are joined into one program they must keep this order.
 */
namespace HoneyBadger
{
    public static partial class SourcesOpenCL
    {
        /// <summary>
        /// Every shape routine returns NO_HIT = -1 when nothing is hit, so callers test t &lt; 0.
        /// SolveQuadratic forms q = -0.5(b + sign(b) sqrt(disc)) and takes q/a and c/q, which
        /// avoids subtracting nearly equal numbers. For a=1, b=-3, c=2 it gets disc=1 and q=2, so
        /// the roots are 2 and 1, returned as 1 then 2. The conicoid drops roots where (1+k) c z
        /// &gt; 1, which lie on the sheet that does not hold the vertex. The asphere starts Newton
        /// iteration (at most 40 steps) from the base conicoid hit or the vertex plane. It rejects
        /// the result if the sag still misses by more than SURFACE_TOLERANCE.
        /// </summary>
        private const string Surfaces = @"
// ---------------------------------------------------------------------------------------------
// Surfaces in their local coordinates. Each Intersect* returns the smallest ray parameter t above
// tMin of a valid hit, or -1. The ray is p + t*d with d in local coordinates but not normalised,
// so t is the same parameter as in scene coordinates.
// ---------------------------------------------------------------------------------------------
#define NO_HIT R(-1)
#ifdef REAL_IS_DOUBLE
#define SURFACE_TOLERANCE R(1e-6)
#else
#define SURFACE_TOLERANCE R(1e-3)
#endif

typedef struct { real t; int obj; int prim; real u; real v; } HitInfo;

// The aperture check of RayTracerData.Aperture: shapes symmetric in both axes, the obscuration is
// the same shape scaled by obscuration, majorAxisAngle (radians) turns the shape.
inline bool ApertureShape(int type, real x0, real y0)
{
    if (type == oclApertureType_HEXAGON)
    {
        real tr3 = sqrt(R(3));
        return x0 < R(0.5) * tr3 && y0 < R(1) - x0 / tr3;
    }
    if (type == oclApertureType_RECTANGLE) return x0 <= R(1) && y0 <= R(1);
    if (type == oclApertureType_ELLIPSE) return x0 * x0 + y0 * y0 <= R(1);
    return false;
}

inline bool InsideAperture(__global const oclAperture* ap, real x, real y)
{
    if (ap->type == oclApertureType_NONE) return true;
    if (ap->ap_x * ap->ap_y == R(0)) return false;
    real dx = x - ap->decenter_x, dy = y - ap->decenter_y;
    if (ap->majorAxisAngle != R(0))
    {
        real c = cos(ap->majorAxisAngle), s = sin(ap->majorAxisAngle);
        real rx = c * dx + s * dy;
        dy = -s * dx + c * dy;
        dx = rx;
    }
    real x0 = fabs(dx / ap->ap_x), y0 = fabs(dy / ap->ap_y);
    if (!ApertureShape(ap->type, x0, y0)) return false;
    if (ap->obscuration > R(0)) return !ApertureShape(ap->type, x0 / ap->obscuration, y0 / ap->obscuration);
    return true;
}

// Both roots of a t^2 + b t + c = 0 in ascending order; returns the number of real roots.
inline int SolveQuadratic(real a, real b, real c, real* t0, real* t1)
{
    if (fabs(a) < R(1e-30))
    {
        if (fabs(b) < R(1e-30)) return 0;
        *t0 = *t1 = -c / b;
        return 1;
    }
    real disc = b * b - R(4) * a * c;
    if (disc < R(0)) return 0;
    real sq = sqrt(disc);
    real q = R(-0.5) * (b + (b < R(0) ? -sq : sq));
    real r0 = q / a;
    real r1 = q != R(0) ? c / q : r0;
    *t0 = fmin(r0, r1);
    *t1 = fmax(r0, r1);
    return 2;
}

// Plane z = 0.
inline real IntersectPlane(vec3 o, vec3 d, __global const oclAperture* ap, real tMin)
{
    if (fabs(d.z) < R(1e-30)) return NO_HIT;
    real t = -o.z / d.z;
    if (t <= tMin) return NO_HIT;
    vec3 p = o + t * d;
    return InsideAperture(ap, p.x, p.y) ? t : NO_HIT;
}

// Sphere of radius r around the origin; the aperture, if any, limits x and y.
inline real IntersectSphere(vec3 o, vec3 d, real r, __global const oclAperture* ap, real tMin)
{
    real t[2];
    int n = SolveQuadratic(dot(d, d), R(2) * dot(o, d), dot(o, o) - r * r, &t[0], &t[1]);
    for (int i = 0; i < n; i++)
    {
        if (t[i] <= tMin) continue;
        vec3 p = o + t[i] * d;
        if (InsideAperture(ap, p.x, p.y)) return t[i];
    }
    return NO_HIT;
}

// Conicoid with its vertex at the origin, sag z = c r^2 / (1 + sqrt(1 - (1+k) c^2 r^2)), c = 1/rcurv:
// c (x^2 + y^2 + (1+k) z^2) - 2 z = 0, on the sheet that holds the vertex.
inline real IntersectConicoid(vec3 o, vec3 d, real rcurv, real kappa, __global const oclAperture* ap, real tMin)
{
    if (rcurv == R(0) || isinf(rcurv)) return IntersectPlane(o, d, ap, tMin);
    real c = R(1) / rcurv, k1 = R(1) + kappa;
    real a = c * (d.x * d.x + d.y * d.y + k1 * d.z * d.z);
    real b = R(2) * (c * (o.x * d.x + o.y * d.y + k1 * o.z * d.z) - d.z);
    real cc = c * (o.x * o.x + o.y * o.y + k1 * o.z * o.z) - R(2) * o.z;
    real t[2];
    int n = SolveQuadratic(a, b, cc, &t[0], &t[1]);
    for (int i = 0; i < n; i++)
    {
        if (t[i] <= tMin) continue;
        vec3 p = o + t[i] * d;
        if (k1 * c * p.z > R(1) + R(1e-9)) continue;
        if (InsideAperture(ap, p.x, p.y)) return t[i];
    }
    return NO_HIT;
}

inline vec3 ConicoidNormal(vec3 p, real rcurv, real kappa)
{
    if (rcurv == R(0) || isinf(rcurv)) return (vec3)(R(0), R(0), R(1));
    real c = R(1) / rcurv;
    return (vec3)(c * p.x, c * p.y, c * (R(1) + kappa) * p.z - R(1));
}

// Even asphere of RayTracerData.Asphere: the conicoid plus A[i] r^(2i+4).
inline real AsphereSag(__global const real* prm, int count, real u, real* dsdu)
{
    real c = R(1) / prm[0], k1 = R(1) + prm[1];
    real root = sqrt(fmax(R(1) - k1 * c * c * u, R(0)));
    real s = c * u / (R(1) + root);
    real ds = root > R(0) ? c / (R(2) * root) : R(0);
    real up = u;                     // u^(i+1)
    for (int i = 0; i < count - 2; i++)
    {
        real a = prm[2 + i];
        ds += a * (real)(i + 2) * up;
        up *= u;
        s += a * up;                 // u^(i+2)
    }
    *dsdu = ds;
    return s;
}

inline real IntersectAsphere(vec3 o, vec3 d, __global const real* prm, int count, __global const oclAperture* ap, real tMin)
{
    // Start from the base conicoid (or the vertex plane) and refine with Newton.
    real t = IntersectConicoid(o, d, prm[0], prm[1], ap, tMin);
    if (t < R(0))
    {
        if (fabs(d.z) < R(1e-30)) return NO_HIT;
        t = -o.z / d.z;
        if (t <= tMin) return NO_HIT;
    }
    for (int it = 0; it < 40; it++)
    {
        vec3 p = o + t * d;
        real ds;
        real u = p.x * p.x + p.y * p.y;
        real f = p.z - AsphereSag(prm, count, u, &ds);
        real df = d.z - ds * R(2) * (p.x * d.x + p.y * d.y);
        if (df == R(0)) break;
        real dt = f / df;
        t -= dt;
        if (fabs(dt) <= R(1e-12) * (R(1) + fabs(t))) break;
    }
    if (!(t > tMin)) return NO_HIT;
    vec3 p = o + t * d;
    real ds;
    if (fabs(p.z - AsphereSag(prm, count, p.x * p.x + p.y * p.y, &ds)) > SURFACE_TOLERANCE * (R(1) + fabs(p.z))) return NO_HIT;
    return InsideAperture(ap, p.x, p.y) ? t : NO_HIT;
}

inline vec3 AsphereNormal(vec3 p, __global const real* prm, int count)
{
    real ds;
    AsphereSag(prm, count, p.x * p.x + p.y * p.y, &ds);
    return (vec3)(R(-2) * p.x * ds, R(-2) * p.y * ds, R(1));
}

// Truncated cone around z: radius radius1 at z = height1 and radius2 at z = height2.
inline real IntersectCone(vec3 o, vec3 d, __global const real* prm, real tMin)
{
    real za = prm[0], zb = prm[1], ra = prm[2], rb = prm[3];
    if (za == zb) return NO_HIT;
    real s = (rb - ra) / (zb - za), e = ra - s * za;
    real eo = e + s * o.z;
    real a = d.x * d.x + d.y * d.y - s * s * d.z * d.z;
    real b = R(2) * (o.x * d.x + o.y * d.y - s * d.z * eo);
    real c = o.x * o.x + o.y * o.y - eo * eo;
    real t[2];
    int n = SolveQuadratic(a, b, c, &t[0], &t[1]);
    for (int i = 0; i < n; i++)
    {
        if (t[i] <= tMin) continue;
        real z = o.z + t[i] * d.z;
        if (z >= fmin(za, zb) && z <= fmax(za, zb) && e + s * z >= R(0)) return t[i];
    }
    return NO_HIT;
}

inline vec3 ConeNormal(vec3 p, __global const real* prm)
{
    real za = prm[0], zb = prm[1], ra = prm[2], rb = prm[3];
    real s = (rb - ra) / (zb - za), e = ra - s * za;
    return (vec3)(p.x, p.y, -s * (e + s * p.z));
}

// Triangle mesh: [triCount, vertexCount, indices (3 per triangle), coordinates, normals].
inline vec3 MeshVertex(__global const real* prm, int triCount, int vi)
{
    __global const real* v = prm + 2 + 3 * triCount + 3 * vi;
    return (vec3)(v[0], v[1], v[2]);
}

inline real IntersectMesh(vec3 o, vec3 d, __global const real* prm, real tMin, int* prim, real* bu, real* bv)
{
    int triCount = (int)prm[0];
    real best = NO_HIT;
    for (int i = 0; i < triCount; i++)
    {
        vec3 v0 = MeshVertex(prm, triCount, (int)prm[2 + 3 * i]);
        vec3 v1 = MeshVertex(prm, triCount, (int)prm[3 + 3 * i]);
        vec3 v2 = MeshVertex(prm, triCount, (int)prm[4 + 3 * i]);
        vec3 e1 = v1 - v0, e2 = v2 - v0;
        vec3 pv = cross(d, e2);
        real det = dot(e1, pv);
        if (fabs(det) < R(1e-30)) continue;
        real inv = R(1) / det;
        vec3 tv = o - v0;
        real u = dot(tv, pv) * inv;
        if (u < R(0) || u > R(1)) continue;
        vec3 qv = cross(tv, e1);
        real v = dot(d, qv) * inv;
        if (v < R(0) || u + v > R(1)) continue;
        real t = dot(e2, qv) * inv;
        if (t > tMin && (best < R(0) || t < best)) { best = t; *prim = i; *bu = u; *bv = v; }
    }
    return best;
}

inline vec3 MeshNormal(__global const real* prm, int prim, real u, real v)
{
    int triCount = (int)prm[0], vertexCount = (int)prm[1];
    int i0 = (int)prm[2 + 3 * prim], i1 = (int)prm[3 + 3 * prim], i2 = (int)prm[4 + 3 * prim];
    __global const real* nrm = prm + 2 + 3 * triCount + 3 * vertexCount;
    vec3 n0 = (vec3)(nrm[3 * i0], nrm[3 * i0 + 1], nrm[3 * i0 + 2]);
    vec3 n1 = (vec3)(nrm[3 * i1], nrm[3 * i1 + 1], nrm[3 * i1 + 2]);
    vec3 n2 = (vec3)(nrm[3 * i2], nrm[3 * i2 + 1], nrm[3 * i2 + 2]);
    vec3 n = (R(1) - u - v) * n0 + u * n1 + v * n2;
    if (dot(n, n) > R(0)) return n;
    vec3 v0 = MeshVertex(prm, triCount, i0);
    return cross(MeshVertex(prm, triCount, i1) - v0, MeshVertex(prm, triCount, i2) - v0);
}

// Lens array: [cols, rows, radius, height] on the rectangle of the aperture. Every cell holds a
// spherical cap of the given radius that rises height above the plane z = 0 at the cell centre;
// the plane fills the rest of the rectangle.
inline void LensArrayCell(__global const oclAperture* ap, __global const real* prm, int cell, real* cx, real* cy)
{
    int cols = (int)prm[0], rows = (int)prm[1];
    real dx = R(2) * ap->ap_x / cols, dy = R(2) * ap->ap_y / rows;
    int i = cell % cols, j = cell / cols;
    *cx = ap->decenter_x - ap->ap_x + (i + R(0.5)) * dx;
    *cy = ap->decenter_y + ap->ap_y - (j + R(0.5)) * dy;
}

inline real IntersectLensArray(vec3 o, vec3 d, __global const oclAperture* ap, __global const real* prm, real tMin, int* prim)
{
    int cols = (int)prm[0], rows = (int)prm[1];
    real radius = prm[2], h = prm[3];
    if (cols < 1 || rows < 1) return NO_HIT;
    real base2 = fmax(R(2) * radius * h - h * h, R(0));
    real dx = R(2) * ap->ap_x / cols, dy = R(2) * ap->ap_y / rows;
    real x0 = ap->decenter_x - ap->ap_x, y1 = ap->decenter_y + ap->ap_y;
    real best = NO_HIT;
    // flat part
    if (fabs(d.z) > R(1e-30))
    {
        real t = -o.z / d.z;
        if (t > tMin)
        {
            vec3 p = o + t * d;
            int i = (int)floor((p.x - x0) / dx), j = (int)floor((y1 - p.y) / dy);
            if (i >= 0 && i < cols && j >= 0 && j < rows)
            {
                real cx, cy;
                LensArrayCell(ap, prm, j * cols + i, &cx, &cy);
                if ((p.x - cx) * (p.x - cx) + (p.y - cy) * (p.y - cy) >= base2) { best = t; *prim = -1; }
            }
        }
    }
    // caps: the cells under the part of the ray inside the slab 0 <= z <= height
    real ta = tMin, tb = R(1e30);
    if (fabs(d.z) > R(1e-30))
    {
        real t0 = -o.z / d.z, t1 = (h - o.z) / d.z;
        ta = fmax(ta, fmin(t0, t1));
        tb = fmin(tb, fmax(t0, t1));
    }
    else if (o.z < fmin(R(0), h) || o.z > fmax(R(0), h)) return best;
    if (best >= R(0)) tb = fmin(tb, best);
    if (ta > tb) return best;
    vec3 pa = o + ta * d, pb = o + fmin(tb, ta + R(1e6)) * d;
    int ia = clamp((int)floor((fmin(pa.x, pb.x) - x0) / dx) - 1, 0, cols - 1);
    int ib = clamp((int)floor((fmax(pa.x, pb.x) - x0) / dx) + 1, 0, cols - 1);
    int ja = clamp((int)floor((y1 - fmax(pa.y, pb.y)) / dy) - 1, 0, rows - 1);
    int jb = clamp((int)floor((y1 - fmin(pa.y, pb.y)) / dy) + 1, 0, rows - 1);
    int budget = 4096;
    for (int j = ja; j <= jb && budget > 0; j++)
        for (int i = ia; i <= ib && budget > 0; i++, budget--)
        {
            real cx, cy;
            LensArrayCell(ap, prm, j * cols + i, &cx, &cy);
            vec3 oc = o - (vec3)(cx, cy, h - radius);
            real t[2];
            int n = SolveQuadratic(dot(d, d), R(2) * dot(oc, d), dot(oc, oc) - radius * radius, &t[0], &t[1]);
            for (int k = 0; k < n; k++)
            {
                if (t[k] <= tMin || (best >= R(0) && t[k] >= best)) continue;
                vec3 p = o + t[k] * d;
                if (p.z < R(0) || (p.x - cx) * (p.x - cx) + (p.y - cy) * (p.y - cy) > base2) continue;
                best = t[k]; *prim = j * cols + i;
                break;
            }
        }
    return best;
}

inline vec3 LensArrayNormal(vec3 p, __global const oclAperture* ap, __global const real* prm, int prim)
{
    if (prim < 0) return (vec3)(R(0), R(0), R(1));
    real cx, cy;
    LensArrayCell(ap, prm, prim, &cx, &cy);
    return p - (vec3)(cx, cy, prm[3] - prm[2]);
}
";

        /// <summary>
        /// A line segment is stored as four numbers and turned into a quadratic with its midpoint
        /// as control point and weight 1, so one root finder serves both segment kinds.
        /// InsideEdgeLoop counts where each curve crosses the line y = py to the right of px and
        /// reports an odd count as inside. Roots are kept only in [0, 1), so a vertex shared by two
        /// curves counts once. The extruded fill finds the curve points on the ray's xy line and
        /// projects them onto d to get t. It stores the curve index in prim and s in u. Its normal
        /// turns a finite-difference tangent by a right angle.
        /// </summary>
        private const string EdgeSurfaces = @"
// ---------------------------------------------------------------------------------------------
// Edge loops ([count, types..., indices..., args...], each index an offset into args, as
// EdgeSplineData writes them): ENDPOINT is the line (x0, y0) - (x2, y2), BEZIER the rational
// quadratic arc (x0, y0), control (x1, y1), (x2, y2), weight w. Loops lie in the local plane z = 0.
// ---------------------------------------------------------------------------------------------
typedef struct { real x0, y0, x1, y1, x2, y2, w; } EdgeCurve;

inline EdgeCurve GetEdgeCurve(__global const real* types, __global const real* indices, __global const real* args, int i)
{
    __global const real* a = args + (int)indices[i];
    EdgeCurve c;
    c.x0 = a[0]; c.y0 = a[1];
    if ((int)types[i] == EdgeSegmentType_BEZIER)
    {
        c.x1 = a[2]; c.y1 = a[3]; c.x2 = a[4]; c.y2 = a[5]; c.w = a[6];
    }
    else
    {
        c.x2 = a[2]; c.y2 = a[3];
        c.x1 = R(0.5) * (c.x0 + c.x2); c.y1 = R(0.5) * (c.y0 + c.y2); c.w = R(1);
    }
    return c;
}

inline vec3 EdgeCurvePoint(EdgeCurve* c, real s)
{
    real u = R(1) - s;
    real b0 = u * u, b1 = R(2) * u * s * c->w, b2 = s * s;
    real den = b0 + b1 + b2;
    return (vec3)((b0 * c->x0 + b1 * c->x1 + b2 * c->x2) / den, (b0 * c->y0 + b1 * c->y1 + b2 * c->y2) / den, R(0));
}

// Parameters s in [0, 1) where a0 B0(s) + a1 w B1(s) + a2 B2(s) = 0 (Bernstein form).
inline int EdgeCurveRoots(real a0, real a1, real a2, real* s)
{
    real A = a0 - R(2) * a1 + a2, B = R(2) * (a1 - a0), C = a0;
    real r0, r1;
    int n = SolveQuadratic(A, B, C, &r0, &r1);
    int k = 0;
    if (n >= 1 && r0 >= R(0) && r0 < R(1)) s[k++] = r0;
    if (n == 2 && r1 != r0 && r1 >= R(0) && r1 < R(1)) s[k++] = r1;
    return k;
}

inline bool InsideEdgeLoop(__global const real* prm, real px, real py)
{
    int count = (int)prm[0];
    __global const real* types = prm + 1;
    __global const real* indices = prm + 1 + count;
    __global const real* args = prm + 1 + 2 * count;
    int crossings = 0;
    for (int i = 0; i < count; i++)
    {
        EdgeCurve c = GetEdgeCurve(types, indices, args, i);
        real s[2];
        int n = EdgeCurveRoots(c.y0 - py, c.w * (c.y1 - py), c.y2 - py, s);
        for (int k = 0; k < n; k++)
            if (EdgeCurvePoint(&c, s[k]).x > px) crossings++;
    }
    return (crossings & 1) != 0;
}

inline real IntersectEdgeFill(vec3 o, vec3 d, __global const real* prm, real tMin)
{
    if (fabs(d.z) < R(1e-30)) return NO_HIT;
    real t = -o.z / d.z;
    if (t <= tMin) return NO_HIT;
    vec3 p = o + t * d;
    return InsideEdgeLoop(prm, p.x, p.y) ? t : NO_HIT;
}

// Extruded edge loop: the loop's curves swept without end along local z.
inline real IntersectExtrudedEdgeFill(vec3 o, vec3 d, __global const real* prm, real tMin, int* prim, real* param)
{
    int count = (int)prm[0];
    __global const real* types = prm + 1;
    __global const real* indices = prm + 1 + count;
    __global const real* args = prm + 1 + 2 * count;
    real dd = d.x * d.x + d.y * d.y;
    if (dd < R(1e-30)) return NO_HIT;
    real best = NO_HIT;
    for (int i = 0; i < count; i++)
    {
        EdgeCurve c = GetEdgeCurve(types, indices, args, i);
        // the curve meets the ray's line where cross(C(s) - o, d) = 0
        real s[2];
        int n = EdgeCurveRoots((c.x0 - o.x) * d.y - (c.y0 - o.y) * d.x,
                               c.w * ((c.x1 - o.x) * d.y - (c.y1 - o.y) * d.x),
                               (c.x2 - o.x) * d.y - (c.y2 - o.y) * d.x, s);
        for (int k = 0; k < n; k++)
        {
            vec3 cp = EdgeCurvePoint(&c, s[k]);
            real t = ((cp.x - o.x) * d.x + (cp.y - o.y) * d.y) / dd;
            if (t > tMin && (best < R(0) || t < best)) { best = t; *prim = i; *param = s[k]; }
        }
    }
    return best;
}

inline vec3 ExtrudedEdgeFillNormal(__global const real* prm, int prim, real s)
{
    int count = (int)prm[0];
    EdgeCurve c = GetEdgeCurve(prm + 1, prm + 1 + count, prm + 1 + 2 * count, prim);
    real h = R(1e-4);
    vec3 tangent = EdgeCurvePoint(&c, fmin(s + h, R(1))) - EdgeCurvePoint(&c, fmax(s - h, R(0)));
    return (vec3)(tangent.y, -tangent.x, R(0));
}
";

        /// <summary>
        /// Each Bezier segment is cut into REVOLVED_PIECES cones between sampled profile points,
        /// with |x| as the radius and the profile's y as z; a line segment gives one cone. prim is
        /// segment * REVOLVED_PIECES + piece for both segment kinds, so the normal splits it back
        /// with / and %: prim 19 is segment 2, piece 3. A piece whose ends have equal heights is
        /// handled as a flat annulus in the plane z = za. A partial turn keeps only hits whose
        /// angle atan2(y, x), moved into [0, 2 pi), is at most rotationAngle.
        /// </summary>
        private const string RevolvedSurfaces = @"
// Revolved edge loop: [rotationAngle, count, types..., indices..., args...], the profile given in
// (x, z) and turned about local z from angle 0 up to rotationAngle (radians; 0 or less, or 2 pi
// and more, is the full turn). Arcs are followed as eight cone pieces each.
inline real IntersectConePiece(vec3 o, vec3 d, real ra, real za, real rb, real zb, real tMin, real angle)
{
    real t[2];
    int n;
    bool flat = fabs(zb - za) < R(1e-14);
    if (flat)
    {
        if (fabs(d.z) < R(1e-30)) return NO_HIT;
        t[0] = t[1] = (za - o.z) / d.z;
        n = 1;
    }
    else
    {
        real s = (rb - ra) / (zb - za), e = ra - s * za;
        real eo = e + s * o.z;
        n = SolveQuadratic(d.x * d.x + d.y * d.y - s * s * d.z * d.z,
                           R(2) * (o.x * d.x + o.y * d.y - s * d.z * eo),
                           o.x * o.x + o.y * o.y - eo * eo, &t[0], &t[1]);
    }
    for (int i = 0; i < n; i++)
    {
        if (t[i] <= tMin) continue;
        vec3 p = o + t[i] * d;
        if (flat)
        {
            real rho = sqrt(p.x * p.x + p.y * p.y);
            if (rho < fmin(ra, rb) || rho > fmax(ra, rb)) continue;
        }
        else
        {
            if (p.z < fmin(za, zb) || p.z > fmax(za, zb)) continue;
            if (ra + (rb - ra) * (p.z - za) / (zb - za) < R(0)) continue;
        }
        if (angle > R(0) && angle < R(2) * PI_R)
        {
            real phi = atan2(p.y, p.x);
            if (phi < R(0)) phi += R(2) * PI_R;
            if (phi > angle) continue;
        }
        return t[i];
    }
    return NO_HIT;
}

#define REVOLVED_PIECES 8

inline void RevolvedPiece(__global const real* prm, int seg, int piece, real* ra, real* za, real* rb, real* zb)
{
    int count = (int)prm[1];
    EdgeCurve c = GetEdgeCurve(prm + 2, prm + 2 + count, prm + 2 + 2 * count, seg);
    int pieces = (int)prm[2 + seg] == EdgeSegmentType_BEZIER ? REVOLVED_PIECES : 1;
    vec3 a = EdgeCurvePoint(&c, (real)piece / pieces), b = EdgeCurvePoint(&c, (real)(piece + 1) / pieces);
    *ra = fabs(a.x); *za = a.y; *rb = fabs(b.x); *zb = b.y;
}

inline real IntersectRevolvedEdgeFill(vec3 o, vec3 d, __global const real* prm, real tMin, int* prim)
{
    int count = (int)prm[1];
    real best = NO_HIT;
    for (int i = 0; i < count; i++)
    {
        int pieces = (int)prm[2 + i] == EdgeSegmentType_BEZIER ? REVOLVED_PIECES : 1;
        for (int k = 0; k < pieces; k++)
        {
            real ra, za, rb, zb;
            RevolvedPiece(prm, i, k, &ra, &za, &rb, &zb);
            real t = IntersectConePiece(o, d, ra, za, rb, zb, tMin, prm[0]);
            if (t > R(0) && (best < R(0) || t < best)) { best = t; *prim = i * REVOLVED_PIECES + k; }
        }
    }
    return best;
}

inline vec3 RevolvedEdgeFillNormal(vec3 p, __global const real* prm, int prim)
{
    real ra, za, rb, zb;
    RevolvedPiece(prm, prim / REVOLVED_PIECES, prim % REVOLVED_PIECES, &ra, &za, &rb, &zb);
    if (fabs(zb - za) < R(1e-14)) return (vec3)(R(0), R(0), R(1));
    real s = (rb - ra) / (zb - za);
    return (vec3)(p.x, p.y, -s * (ra + s * (p.z - za)));
}
";

        /// <summary>
        /// HitsBox is a slab test clipped to [tMin, tMax]. A box with any minimum above its maximum
        /// counts as hit, so it never culls. InsideBounds applies only the And operator, skips
        /// operators that find fewer than two values, drops operands beyond 32 and treats an empty
        /// stack as inside. FindNearestHit narrows tMax to the best t found so far, so later boxes
        /// and hits beyond it are skipped. A surface hit that falls outside the bounds restarts
        /// that surface's search from that t, at most four times per object. Local and scene t
        /// agree because directions are transformed without being normalised.
        /// </summary>
        private const string Scene = @"
// ---------------------------------------------------------------------------------------------
// The scene as the kernels see it, nearest-hit search and bounds.
// ---------------------------------------------------------------------------------------------
typedef struct
{
    __global const real* parameters;
    __global const oclMedium* media;
    __global const oclPhysicalObject* objects;
    __global const oclBoundEntity* bounds;
    __global const oclDetector* detectors;
    __global const real* spectrums;
    __global const real* waves;
    __global const real* refractiveIndices;
    int objectCount;
    int wavesCount;
} Scene;

inline bool HitsBox(__global const oclBox* box, vec3 p, vec3 d, real tMin, real tMax)
{
    vec3 lo = V3(box->minExtents), hi = V3(box->maxExtents);
    if (lo.x > hi.x || lo.y > hi.y || lo.z > hi.z) return true;
    real t0 = tMin, t1 = tMax;
    for (int a = 0; a < 3; a++)
    {
        real pa = a == 0 ? p.x : (a == 1 ? p.y : p.z);
        real da = a == 0 ? d.x : (a == 1 ? d.y : d.z);
        real la = a == 0 ? lo.x : (a == 1 ? lo.y : lo.z);
        real ha = a == 0 ? hi.x : (a == 1 ? hi.y : hi.z);
        if (fabs(da) < R(1e-30))
        {
            if (pa < la || pa > ha) return false;
            continue;
        }
        real inv = R(1) / da;
        real ta = (la - pa) * inv, tb = (ha - pa) * inv;
        t0 = fmax(t0, fmin(ta, tb));
        t1 = fmin(t1, fmax(ta, tb));
        if (t0 > t1) return false;
    }
    return true;
}

// One surface in its local coordinates (no bounds).
inline real IntersectLocal(Scene* sc, __global const oclGeometry* g, vec3 o, vec3 d, real tMin, HitInfo* hit)
{
    __global const real* prm = sc->parameters + max(g->geoParametersIndex, 0);
    __global const oclAperture* ap = &g->aperture;
    hit->prim = 0; hit->u = R(0); hit->v = R(0);
    int type = g->type;
    if (type == oclGeometryType_PLANE) return IntersectPlane(o, d, ap, tMin);
#ifdef CONF_GEOM_SPHERE
    if (type == oclGeometryType_SPHERE) return IntersectSphere(o, d, prm[0], ap, tMin);
#endif
#ifdef CONF_GEOM_CONICOID
    if (type == oclGeometryType_CONICOID) return IntersectConicoid(o, d, prm[0], prm[1], ap, tMin);
#endif
#ifdef CONF_GEOM_ASPHERE
    if (type == oclGeometryType_ASPHERE) return IntersectAsphere(o, d, prm, g->geoParametersCount, ap, tMin);
#endif
#ifdef CONF_GEOM_CONE
    if (type == oclGeometryType_TRUNCATED_CONE) return IntersectCone(o, d, prm, tMin);
#endif
#ifdef CONF_GEOM_TRI_MESH
    if (type == oclGeometryType_TRI_MESH) return IntersectMesh(o, d, prm, tMin, &hit->prim, &hit->u, &hit->v);
#endif
#ifdef CONF_GEOM_LENS_ARRAY
    if (type == oclGeometryType_LENS_ARRAY) return IntersectLensArray(o, d, ap, prm, tMin, &hit->prim);
#endif
#ifdef CONF_GEOM_EDGE_FILL
    if (type == oclGeometryType_EDGE_FILL) return IntersectEdgeFill(o, d, prm, tMin);
#endif
#ifdef CONF_GEOM_EXTRUDED_EDGE_FILL
    if (type == oclGeometryType_EXTRUDED_EDGE_FILL) return IntersectExtrudedEdgeFill(o, d, prm, tMin, &hit->prim, &hit->u);
#endif
#ifdef CONF_GEOM_REVOLVED_EDGE_FILL
    if (type == oclGeometryType_REVOLVED_EDGE_FILL) return IntersectRevolvedEdgeFill(o, d, prm, tMin, &hit->prim);
#endif
    return NO_HIT;
}

inline vec3 NormalLocal(Scene* sc, __global const oclGeometry* g, vec3 p, HitInfo* hit)
{
    __global const real* prm = sc->parameters + max(g->geoParametersIndex, 0);
    int type = g->type;
    if (type == oclGeometryType_SPHERE) return p;
    if (type == oclGeometryType_CONICOID) return ConicoidNormal(p, prm[0], prm[1]);
#ifdef CONF_GEOM_ASPHERE
    if (type == oclGeometryType_ASPHERE) return AsphereNormal(p, prm, g->geoParametersCount);
#endif
#ifdef CONF_GEOM_CONE
    if (type == oclGeometryType_TRUNCATED_CONE) return ConeNormal(p, prm);
#endif
#ifdef CONF_GEOM_TRI_MESH
    if (type == oclGeometryType_TRI_MESH) return MeshNormal(prm, hit->prim, hit->u, hit->v);
#endif
#ifdef CONF_GEOM_LENS_ARRAY
    if (type == oclGeometryType_LENS_ARRAY) return LensArrayNormal(p, &g->aperture, prm, hit->prim);
#endif
#ifdef CONF_GEOM_EXTRUDED_EDGE_FILL
    if (type == oclGeometryType_EXTRUDED_EDGE_FILL) return ExtrudedEdgeFillNormal(prm, hit->prim, hit->u);
#endif
#ifdef CONF_GEOM_REVOLVED_EDGE_FILL
    if (type == oclGeometryType_REVOLVED_EDGE_FILL) return RevolvedEdgeFillNormal(p, prm, hit->prim);
#endif
    return (vec3)(R(0), R(0), R(1));
}

// Side of a bounding surface: true inside (F <= 0) for the surfaces a bound can be made of.
inline bool InsideSurface(Scene* sc, __global const oclGeometry* g, vec3 p)
{
    __global const real* prm = sc->parameters + max(g->geoParametersIndex, 0);
    int type = g->type;
    if (type == oclGeometryType_PLANE) return p.z <= R(0);
    if (type == oclGeometryType_SPHERE) return dot(p, p) <= prm[0] * prm[0];
    if (type == oclGeometryType_TRUNCATED_CONE)
    {
        real za = prm[0], zb = prm[1], ra = prm[2], rb = prm[3];
        if (p.z < fmin(za, zb) || p.z > fmax(za, zb) || za == zb) return false;
        real rho = ra + (rb - ra) * (p.z - za) / (zb - za);
        return p.x * p.x + p.y * p.y <= rho * rho;
    }
    if (type == oclGeometryType_CONICOID)
    {
        real c = prm[0] != R(0) ? R(1) / prm[0] : R(0);
        return c * (p.x * p.x + p.y * p.y + (R(1) + prm[1]) * p.z * p.z) - R(2) * p.z <= R(0);
    }
    if (type == oclGeometryType_EDGE_FILL) return InsideEdgeLoop(prm, p.x, p.y);
    return true;
}

// The object's bounds are a postfix expression: operands are surfaces (the inside, sign +1, or
// the outside, sign -1) and edge loops (inside the loop, or outside), an operator joins the two
// values on top of the stack.
#define BOUND_STACK 32
inline bool InsideBounds(Scene* sc, __global const oclPhysicalObject* obj, vec3 p)
{
    if (obj->boundsLength <= 0) return true;
    bool stack[BOUND_STACK];
    int top = 0;
    for (int i = 0; i < obj->boundsLength; i++)
    {
        __global const oclBoundEntity* b = sc->bounds + obj->boundsStartId + i;
        if (BOUND_IS_OPERATION(b))
        {
            if (top >= 2)
            {
                bool r = stack[--top];
                stack[top - 1] = stack[top - 1] && r;      // oclLogicalOperation.And
            }
            continue;
        }
        vec3 lp = PointToLocal(&b->sgeometry.transformation, p);
        bool inside = InsideSurface(sc, &b->sgeometry.geometry, lp);
        if (b->sign < 0) inside = !inside;
        if (top < BOUND_STACK) stack[top++] = inside;
    }
    return top > 0 ? stack[top - 1] : true;
}

inline bool IsActiveGeometry(int type)
{
#ifdef oclGeometryType_GEOMETRY_NONE
    if (type == oclGeometryType_GEOMETRY_NONE) return false;
#endif
#ifdef oclGeometryType_opening
    if (type == oclGeometryType_opening) return false;
#endif
    return true;
}

// Nearest hit of the ray (scene coordinates) over all objects, beyond tMin.
inline bool FindNearestHit(Scene* sc, vec3 P, vec3 D, real tMin, HitInfo* best)
{
    best->t = NO_HIT; best->obj = -1;
    for (int i = 0; i < sc->objectCount; i++)
    {
        __global const oclPhysicalObject* obj = sc->objects + i;
        __global const oclSurfaceGeometry* sg = &obj->surfaceGeometry;
        if (!IsActiveGeometry(sg->geometry.type)) continue;
        real tMax = best->obj >= 0 ? best->t : R(1e30);
        if (!HitsBox(&sg->localBox, P, D, tMin, tMax)) continue;
        vec3 o = PointToLocal(&sg->transformation, P);
        vec3 d = VectorToLocal(&sg->transformation, D);
        real from = tMin;
        for (int attempt = 0; attempt < 4; attempt++)
        {
            HitInfo h;
            real t = IntersectLocal(sc, &sg->geometry, o, d, from, &h);
            if (t < R(0) || t >= tMax) break;
            if (InsideBounds(sc, obj, P + t * D))
            {
                *best = h; best->t = t; best->obj = i;
                break;
            }
            from = t;
        }
    }
    return best->obj >= 0;
}

// Unit normal in scene coordinates at the hit.
inline vec3 HitNormal(Scene* sc, HitInfo* hit, vec3 P)
{
    __global const oclSurfaceGeometry* sg = &sc->objects[hit->obj].surfaceGeometry;
    vec3 lp = PointToLocal(&sg->transformation, P);
    vec3 n = NormalLocal(sc, &sg->geometry, lp, hit);
    return SafeNormalize(NormalToScene(&sg->transformation, n));
}
";
    }
}
