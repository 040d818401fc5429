namespace HoneyBadger
{
    public static partial class SourcesOpenCL
    {
        private const string Lights = @"
// ---------------------------------------------------------------------------------------------
// Light sources. The light of the current batch is described by the simulation parameters; its
// plane is the physical object LightSourcePhysicalObjectId. Positions and directions are made in
// the plane's local coordinates (emission along local +z) and then moved to the scene.
// ---------------------------------------------------------------------------------------------
#define SPI(name) (spi[SimulationParametersInt_##name])
#define SPF(name) (spf[SimulationParametersFloat_##name])

// Spectra of the colours white, red, green, blue, cyan, magenta, yellow at the ten wavelengths of
// an image light (SceneDefinition_OpenCL), used to split a pixel colour into light.
__constant real cWhite[10]   = { 1, 1, 0.9999, 0.9993, 0.9992, 0.9998, 1, 1, 1, 1 };
__constant real cRed[10]     = { 0.1012, 0.0515, 0, 0, 0, 0, 0.8325, 1, 1, 1 };
__constant real cGreen[10]   = { 0, 0, 0.0273, 0.7937, 1, 0.9418, 0.1719, 0, 0, 0.0025 };
__constant real cBlue[10]    = { 1, 1, 0.8916, 0.3323, 0, 0, 0.0003, 0.0369, 0.0483, 0.0496 };
__constant real cCyan[10]    = { 0.971, 0.9426, 1, 1, 1, 1, 0.1564, 0, 0, 0 };
__constant real cMagenta[10] = { 1, 1, 0.9685, 0.2229, 0, 0.0458, 0.8369, 1, 1, 0.9959 };
__constant real cYellow[10]  = { 0.0001, 0, 0.1088, 0.6651, 1, 1, 0.9996, 0.9586, 0.9685, 0.984 };

// Intensity of one pixel colour (bytes B, G, R) at sample i, the same split as
// SceneDefinition_OpenCL.GetTotalSpectrumIntensityFromColor.
inline real ColorSpectrum(real r, real g, real b, int i)
{
    if (i < 0 || i > 9) return R(0);
    if (r <= g && r <= b)
        return g <= b ? r * cWhite[i] + (g - r) * cCyan[i] + (b - g) * cBlue[i]
                      : r * cWhite[i] + (b - r) * cCyan[i] + (g - b) * cGreen[i];
    if (g <= r && g <= b)
        return r <= b ? g * cWhite[i] + (r - g) * cMagenta[i] + (b - r) * cBlue[i]
                      : g * cWhite[i] + (b - g) * cMagenta[i] + (r - b) * cRed[i];
    return g <= r ? b * cWhite[i] + (g - b) * cYellow[i] + (r - g) * cRed[i]
                  : b * cWhite[i] + (r - b) * cYellow[i] + (g - r) * cGreen[i];
}

typedef struct { vec3 pos; vec3 dir; real flux; int pixel; bool valid; } LightSample;

inline vec3 DirectionFromCos(real cth, real phi)
{
    real sth = sqrt(fmax(R(0), (R(1) - cth) * (R(1) + cth)));
    return (vec3)(cos(phi) * sth, sin(phi) * sth, cth);
}

inline real Lerp(real a, real b, real u) { return a + (b - a) * u; }

inline real GaussianRandom(uint2* rng)
{
    real u1 = fmax(Rnd(rng), R(1e-12)), u2 = Rnd(rng);
    return sqrt(R(-2) * log(u1)) * cos(R(2) * PI_R * u2);
}

inline vec3 SampleDirection(int dirType, __global const int* spi, __global const real* spf,
                            __global const real* ies, uint2* rng, real* weight)
{
    real c1a = SPF(LightSourceCosTheta1Min), c1b = SPF(LightSourceCosTheta1Max);
    real c2a = SPF(LightSourceCosTheta2Min), c2b = SPF(LightSourceCosTheta2Max);
    real c1lo = fmin(c1a, c1b), c1hi = fmax(c1a, c1b);
    real c2lo = fmin(c2a, c2b), c2hi = fmax(c2a, c2b);
    if (c2lo == R(0) && c2hi == R(0)) { c2lo = c1lo; c2hi = c1hi; }
    real phi = R(2) * PI_R * Rnd(rng);
#ifdef CONF_RAY_DIR_ISOTROPIC
    if (dirType == oclLightDistributionType_ISOTROPIC)
        return DirectionFromCos(Lerp(c1lo, c1hi, Rnd(rng)), phi);
#endif
#ifdef CONF_RAY_DIR_LAMBERTIAN
    if (dirType == oclLightDistributionType_LAMBERTIAN)
    {
        real lo = fmax(c1lo, R(0)), hi = fmax(c1hi, R(0));
        return DirectionFromCos(sqrt(Lerp(lo * lo, hi * hi, Rnd(rng))), phi);
    }
#endif
#if defined(CONF_RAY_DIR_RECTANGULAR_ISOTROPIC) || defined(CONF_RAY_DIR_RECTANGULAR_LAMBERTIAN)
    if (dirType == oclLightDistributionType_RECTANGULAR_ISOTROPIC || dirType == oclLightDistributionType_RECTANGULAR_LAMBERTIAN)
    {
        // one draw for both axes, each with its own cone (x: theta1, y: theta2)
        real u = Rnd(rng), cth, cth2;
        if (dirType == oclLightDistributionType_RECTANGULAR_ISOTROPIC)
        {
            cth = Lerp(c1lo, c1hi, u);
            cth2 = Lerp(c2lo, c2hi, u);
        }
        else
        {
            cth = sqrt(Lerp(c1lo * c1lo, c1hi * c1hi, u));
            cth2 = sqrt(Lerp(c2lo * c2lo, c2hi * c2hi, u));
        }
        real sth = sqrt(fmax(R(0), R(1) - cth * cth)), sth2 = sqrt(fmax(R(0), R(1) - cth2 * cth2));
        return SafeNormalize((vec3)(cos(phi) * sth, sin(phi) * sth2, R(0.5) * (cth + cth2)));
    }
#endif
#ifdef CONF_RAY_DIR_RECTANGULAR_BEAM
    if (dirType == oclLightDistributionType_RECTANGULAR_BEAM)
    {
        // angles uniform within +-theta in x and in y
        real ax = acos(clamp(c1lo, R(-1), R(1))), ay = acos(clamp(c2lo, R(-1), R(1)));
        ax = fmin(ax, R(1.5607)); ay = fmin(ay, R(1.5607));
        return normalize((vec3)(tan((R(2) * Rnd(rng) - R(1)) * ax), tan((R(2) * Rnd(rng) - R(1)) * ay), R(1)));
    }
#endif
#ifdef CONF_RAY_DIR_RECTANGULAR_TRUEBEAM
    if (dirType == oclLightDistributionType_RECTANGULAR_TRUEBEAM)
    {
        // uniform over a rectangle seen under +-theta: even irradiance on a parallel plane
        real ax = acos(clamp(c1lo, R(-1), R(1))), ay = acos(clamp(c2lo, R(-1), R(1)));
        ax = fmin(ax, R(1.5607)); ay = fmin(ay, R(1.5607));
        return normalize((vec3)((R(2) * Rnd(rng) - R(1)) * tan(ax), (R(2) * Rnd(rng) - R(1)) * tan(ay), R(1)));
    }
#endif
#ifdef CONF_RAY_DIR_LASER_BEAM
    if (dirType == oclLightDistributionType_LASER_BEAM)
    {
        // Gaussian beam: the full widths at half maximum are acos(cos_theta1) in x, acos(cos_theta2) in y
        real f1 = acos(clamp(c1lo, R(-1), R(1))), f2 = acos(clamp(c2lo, R(-1), R(1)));
        real ax = clamp(GaussianRandom(rng) * f1 / R(2.354820045), R(-1.5607), R(1.5607));
        real ay = clamp(GaussianRandom(rng) * f2 / R(2.354820045), R(-1.5607), R(1.5607));
        return normalize((vec3)(tan(ax), tan(ay), R(1)));
    }
#endif
#ifdef CONF_RAY_DIR_IES
    if (dirType == oclLightDistributionType_IES)
    {
        // whole sphere; the photometric table (361 azimuth values per degree of polar angle,
        // candela) weights every ray, LightSourceIESFactor = 4 pi / rays / 683 lm/W
        vec3 dir = DirectionFromCos(R(2) * Rnd(rng) - R(1), phi);
        if (SPI(LightSourceIESType) != oclLightIESType_NONE)
        {
            int th = clamp((int)(acos(clamp(dir.z, R(-1), R(1))) * R(180) / PI_R), 0, 180);
            int ph = clamp((int)(phi * R(180) / PI_R), 0, 360);
            *weight = ies[SPI(LightSourceIESIndex) + th * 361 + ph] * SPF(LightSourceIESFactor);
        }
        return dir;
    }
#endif
    return (vec3)(R(0), R(0), R(1));
}

// The absolute index of the ray within its light picks the grid cell.
inline LightSample SampleLight(__global const oclPhysicalObject* objects, __global const real* ies,
                               __global const uchar* images, __global const int* spi, __global const real* spf,
                               long index, uint2* rng)
{
    LightSample ls;
    ls.valid = true;
    ls.pixel = -1;
    __global const oclPhysicalObject* obj = objects + SPI(LightSourcePhysicalObjectId);
    __global const oclAperture* ap = &obj->surfaceGeometry.geometry.aperture;
    real ax = SPF(LightSourcePhysicalObjectApertureX), ay = SPF(LightSourcePhysicalObjectApertureY);
    real angle = SPF(LightSourcePhysicalObjectApertureMajorAxisAngle);
    int posType = SPI(LightSourcePositionType);
    int cols = max(SPI(GridNumColumns), 1), rows = max(SPI(GridNumRows), 1);
    long cell = index % ((long)cols * (long)rows);
    int col = (int)(cell % cols), row = (int)(cell / cols);
    real x = R(0), y = R(0), weight = R(1);

    if (posType == oclLightPositionType_GRID || posType == oclLightPositionType_GRIDRANDOM ||
        posType == oclLightPositionType_IMAGE)
    {
        real jx = posType == oclLightPositionType_GRID ? R(0.5) : Rnd(rng);
        real jy = posType == oclLightPositionType_GRID ? R(0.5) : Rnd(rng);
        x = -ax + (col + jx) * R(2) * ax / cols;
        y = ay - (row + jy) * R(2) * ay / rows;
        if (posType == oclLightPositionType_IMAGE) ls.pixel = (int)cell;
    }
    else if (posType == oclLightPositionType_RANDOM)
    {
        x = (R(2) * Rnd(rng) - R(1)) * ax;
        y = (R(2) * Rnd(rng) - R(1)) * ay;
    }
    else if (posType == oclLightPositionType_CIRCLERANDOM || posType == oclLightPositionType_ELLIPSERANDOM)
    {
        real r = sqrt(Rnd(rng)), p = R(2) * PI_R * Rnd(rng);
        x = r * cos(p) * ax;
        y = r * sin(p) * ay;
    }
    else if (posType == oclLightPositionType_CIRCLEGRID || posType == oclLightPositionType_CIRCLEGRIDRANDOM ||
             posType == oclLightPositionType_ELLIPSEGRID || posType == oclLightPositionType_ELLIPSEGRIDRANDOM)
    {
        // the grid covers the square around the ellipse; cells outside emit nothing, the others
        // carry the power of the square (the host enlarged the grid by the same area ratio)
        bool jitter = posType == oclLightPositionType_CIRCLEGRIDRANDOM || posType == oclLightPositionType_ELLIPSEGRIDRANDOM;
        real m = fmax(ax, ay);
        x = -m + (col + (jitter ? Rnd(rng) : R(0.5))) * R(2) * m / cols;
        y = m - (row + (jitter ? Rnd(rng) : R(0.5))) * R(2) * m / rows;
        if (ax <= R(0) || ay <= R(0) || (x / ax) * (x / ax) + (y / ay) * (y / ay) > R(1)) ls.valid = false;
        else weight = R(4) * m * m / (PI_R * ax * ay);
    }
    if (angle != R(0))
    {
        real c = cos(angle), s = sin(angle);
        real rx = c * x - s * y;
        y = s * x + c * y;
        x = rx;
    }
    vec3 lpos = (vec3)(x + ap->decenter_x, y + ap->decenter_y, R(0));
    if (posType == oclLightPositionType_POINT) lpos = (vec3)(ap->decenter_x, ap->decenter_y, R(0));

    real dirWeight = -R(1);
    vec3 dir = SampleDirection(SPI(LightSourceDirectionType), spi, spf, ies, rng, &dirWeight);
    ls.flux = dirWeight >= R(0) ? dirWeight : SPF(LightSourcePowerPerRay) * weight;

    __global const oclAffine* tr = &obj->surfaceGeometry.transformation;
    ls.pos = PointToScene(tr, lpos) +
             (vec3)(SPF(LightSourcePatternOffsetX), SPF(LightSourcePatternOffsetY), SPF(LightSourcePatternOffsetZ));
    ls.dir = SafeNormalize(VectorToScene(tr, dir));
    return ls;
}

// Share of the light's power carried at spectrum pair s; for an image light the pixel colour
// decides it.
inline real SpectralWeight(__global const real* spectrums, __global const uchar* images,
                           __global const int* spi, int s, int pixel)
{
    if (pixel >= 0)
    {
        __global const uchar* px = images + SPI(LightSourceImageIndex) + 3 * pixel;
        return ColorSpectrum((real)px[2], (real)px[1], (real)px[0], s);
    }
    int start = SPI(SpectrumIndex), pairs = SPI(SpectrumLength) / 2;
    real sum = R(0);
    for (int i = 0; i < pairs; i++) sum += spectrums[start + 2 * i + 1];
    return sum != R(0) ? spectrums[start + 2 * s + 1] / sum : R(0);
}

inline int SpectralWaveId(__global const real* spectrums, __global const int* spi, int s)
{
    return (int)spectrums[SPI(SpectrumIndex) + 2 * s];
}
";

        private const string Tracing = @"
// ---------------------------------------------------------------------------------------------
// What happens at a surface, detectors, and following a ray through the scene.
// ---------------------------------------------------------------------------------------------
// Surface interactions after which a ray is dead (Configuration.DeadAfter, else 200).
#ifdef CONF_DEAD_AFTER
#define MAX_GENERATIONS (CONF_DEAD_AFTER)
#else
#define MAX_GENERATIONS 200
#endif
#define FLUX_BLACK R(1e-30)
// Scene lengths are in centimetres (the CAD system's unit): wavelength in nm to scene units.
#define SCENE_UNITS_PER_NM R(1e-7)

// Detector pixel layout, as the host's CPixelDetectorBuffers reads it.
#define PIXEL_SIZE 6
#define PIXEL_FLUX 0
#define PIXEL_RED 1
#define PIXEL_GREEN 2
#define PIXEL_BLUE 3
#define PIXEL_HITS 4
#define PIXEL_LUMENS 5

#ifdef REAL_IS_DOUBLE
#define T_MIN_REL R(1e-10)
#define T_MIN_ABS R(1e-10)
#else
#define T_MIN_REL R(2e-5)
#define T_MIN_ABS R(1e-5)
#endif

inline real TMin(vec3 p) { return T_MIN_ABS + T_MIN_REL * fmax(fabs(p.x), fmax(fabs(p.y), fabs(p.z))); }

inline real RefractiveIndex(Scene* sc, int medium, int waveId)
{
    if (medium < 0) return R(1);
    // a ray handed in without a wavelength sees the medium's nominal index
    if (waveId < 0 || sc->wavesCount <= 0) return sc->media[medium].n;
    return sc->refractiveIndices[medium * sc->wavesCount + waveId];
}

inline real WavelengthNm(Scene* sc, int waveId)
{
    return waveId >= 0 ? sc->waves[waveId] : R(555);
}

// CIE 1931 colour matching functions, multi-lobe fit of Wyman, Sloan and Shirley (2013).
inline real Lobe(real x, real mu, real s1, real s2)
{
    real t = (x - mu) / (x < mu ? s1 : s2);
    return exp(R(-0.5) * t * t);
}

inline vec3 CieXYZ(real nm)
{
    return (vec3)(R(1.056) * Lobe(nm, R(599.8), R(37.9), R(31.0)) + R(0.362) * Lobe(nm, R(442.0), R(16.0), R(26.7)) - R(0.065) * Lobe(nm, R(501.1), R(20.4), R(26.2)),
                  R(0.821) * Lobe(nm, R(568.8), R(46.9), R(40.5)) + R(0.286) * Lobe(nm, R(530.9), R(16.3), R(31.1)),
                  R(1.217) * Lobe(nm, R(437.0), R(11.8), R(36.0)) + R(0.681) * Lobe(nm, R(459.0), R(26.0), R(13.8)));
}

// Linear sRGB of one wavelength, negative parts cut.
inline vec3 WavelengthRGB(real nm)
{
    vec3 c = CieXYZ(nm);
    return fmax((vec3)(R(3.2406) * c.x - R(1.5372) * c.y - R(0.4986) * c.z,
                       R(-0.9689) * c.x + R(1.8758) * c.y + R(0.0415) * c.z,
                       R(0.0557) * c.x - R(0.2040) * c.y + R(1.0570) * c.z), (vec3)(R(0), R(0), R(0)));
}

// Adds one ray to the pixel of the detector plane that it hits (pixel x + y*width, x along local
// x from -ap_x, y along local y from -ap_y).
inline void RecordDetectorHit(Scene* sc, __global real* detectorData, __global const int* detectorDataOffsets,
                              __global const oclPhysicalObject* obj, vec3 P, real flux, int waveId)
{
    int id = obj->detectorID;
    __global const oclDetector* det = sc->detectors + id;
    int width = max(det->width, 1), height = max(det->height, 1);
    __global const oclAperture* ap = &obj->surfaceGeometry.geometry.aperture;
    vec3 lp = PointToLocal(&obj->surfaceGeometry.transformation, P);
    real fx = ap->ap_x > R(0) ? (lp.x - ap->decenter_x + ap->ap_x) / (R(2) * ap->ap_x) : R(0.5);
    real fy = ap->ap_y > R(0) ? (lp.y - ap->decenter_y + ap->ap_y) / (R(2) * ap->ap_y) : R(0.5);
    int i = clamp((int)floor(fx * width), 0, width - 1);
    int j = clamp((int)floor(fy * height), 0, height - 1);
    __global real* px = detectorData + (size_t)(detectorDataOffsets[id] + i + j * width) * PIXEL_SIZE;
    real nm = WavelengthNm(sc, waveId);
    vec3 rgb = WavelengthRGB(nm);
    AtomicAddReal(px + PIXEL_FLUX, flux);
    AtomicAddReal(px + PIXEL_RED, flux * rgb.x);
    AtomicAddReal(px + PIXEL_GREEN, flux * rgb.y);
    AtomicAddReal(px + PIXEL_BLUE, flux * rgb.z);
    AtomicAddReal(px + PIXEL_HITS, R(1));
    AtomicAddReal(px + PIXEL_LUMENS, flux * R(683.002) * CieXYZ(nm).y);
}

inline bool IsTransparent(int mechanism)
{
    return mechanism == PROP_TRANSPARENT;
}

// Reflection or refraction at the surface of obj with unit normal N. Returns false when the ray is
// absorbed there. The ray moves from its medium to the interface's other medium when transmitted.
inline bool Interact(Scene* sc, __global const oclPhysicalObject* obj, oclRay* ray, vec3* D, vec3 N, uint2* rng)
{
    __global const oclPhysicalInterface* pi = &obj->physicalInterface;
    int mechanism = pi->propMechanism;
    if (IsTransparent(mechanism)) return true;

    vec3 d = *D;
    real cosi = -dot(d, N);
    vec3 n = N;
    if (cosi < R(0)) { n = -N; cosi = -cosi; }      // n faces the incoming ray

    int from = ray->medID, to;
    if (from == pi->medium1ID) to = pi->medium2ID;
    else if (from == pi->medium2ID) to = pi->medium1ID;
    else to = dot(d, N) < R(0) ? pi->medium2ID : pi->medium1ID;
    real n1 = RefractiveIndex(sc, from, ray->waveId), n2 = RefractiveIndex(sc, to, ray->waveId);

    real eta = n1 / n2;
    real k = R(1) - eta * eta * (R(1) - cosi * cosi);
    bool tir = k < R(0);
    real cost = tir ? R(0) : sqrt(k);

    real rr, tt;
    bool fresnel = pi->coating.type == oclCoatingType_BARE || pi->coating.r < R(0) || pi->coating.t < R(0);
    if (fresnel)
    {
        if (tir) { rr = R(1); tt = R(0); }
        else
        {
            real rs = (n1 * cosi - n2 * cost) / (n1 * cosi + n2 * cost);
            real rp = (n2 * cosi - n1 * cost) / (n2 * cosi + n1 * cost);
            rr = R(0.5) * (rs * rs + rp * rp);
            tt = R(1) - rr;
        }
    }
    else
    {
        rr = pi->coating.r; tt = pi->coating.t;
        if (tir) { rr += tt; tt = R(0); }             // nothing can leave: all of it turns back
    }

    bool reflect;
    real factor;
    if (mechanism == PROP_REFLECTION) { reflect = true; factor = rr; }
    else if (mechanism == PROP_TRANSMISSION) { reflect = false; factor = tt; }
    else if (mechanism == PROP_MONTECARLO_WITH_ABSORPTION)
    {
        real u = Rnd(rng);
        if (u < rr) reflect = true;
        else if (u < rr + tt) reflect = false;
        else return false;
        factor = R(1);
    }
    else
    {
        // MONTECARLO_NO_ABSORPTION, UNDEFINED and the splitting mechanisms (one ray cannot split
        // here): the branch is drawn by r : t and the flux keeps r + t
        real sum = rr + tt;
        if (sum <= R(0)) return false;
        reflect = Rnd(rng) * sum < rr;
        factor = sum;
    }
    if (!reflect && tir) return false;

    ray->flux *= factor;
    if (reflect) d = d + R(2) * cosi * n;
    else
    {
        d = eta * d + (eta * cosi - cost) * n;
        ray->medID = to;
    }
    *D = SafeNormalize(d);
    return ray->flux > FLUX_BLACK;
}

// Light lost in the medium over a path of the given length (absorption index k).
inline real MediumTransmission(Scene* sc, int medium, int waveId, real pathLength)
{
    if (medium < 0) return R(1);
    real k = sc->media[medium].k;
    if (k <= R(0)) return R(1);
    return exp(R(-4) * PI_R * k * pathLength / (WavelengthNm(sc, waveId) * SCENE_UNITS_PER_NM));
}

// Follows one ray until it is detected, absorbed or leaves the scene.
inline void TraceToEnd(Scene* sc, oclRay* ray, uint2* rng, __global real* detectorData, __global const int* detectorDataOffsets)
{
    vec3 P = V3(ray->pos), D = SafeNormalize(V3(ray->dir));
    for (int step = 0; step < MAX_GENERATIONS; step++)
    {
        HitInfo hit;
        if (!FindNearestHit(sc, P, D, TMin(P), &hit))
        {
            ray->status = RAY_STATUS_MISSED;
            break;
        }
        P = P + hit.t * D;
        ray->flux *= MediumTransmission(sc, ray->medID, ray->waveId, hit.t);
        ray->objectID = hit.obj;
        ray->propT++;
        __global const oclPhysicalObject* obj = sc->objects + hit.obj;
        if (obj->detectorID >= 0)
        {
            RecordDetectorHit(sc, detectorData, detectorDataOffsets, obj, P, ray->flux, ray->waveId);
            if (!IsTransparent(obj->physicalInterface.propMechanism))
            {
                ray->status = RAY_STATUS_DETECTED;
                break;
            }
            continue;
        }
        vec3 N = HitNormal(sc, &hit, P);
        if (!Interact(sc, obj, ray, &D, N, rng))
        {
            ray->status = RAY_STATUS_BLACK;
            break;
        }
        ray->gen++;
        if (step == MAX_GENERATIONS - 1) ray->status = RAY_STATUS_BLACK;
    }
    ray->pos = ToOcl(P, R(1));
    ray->dir = ToOcl(D, R(0));
}

// One step of the step-based simulation: the surface the ray sits on acts on it (status
// RAY_STATUS_HIT), then the ray moves to the next surface.
inline void SingleStep(Scene* sc, oclRay* ray, uint2* rng, __global real* detectorData, __global const int* detectorDataOffsets)
{
    vec3 P = V3(ray->pos), D = SafeNormalize(V3(ray->dir));
    if (ray->status == RAY_STATUS_HIT && ray->objectID >= 0 && ray->objectID < sc->objectCount)
    {
        __global const oclPhysicalObject* obj = sc->objects + ray->objectID;
        if (obj->detectorID >= 0)
        {
            RecordDetectorHit(sc, detectorData, detectorDataOffsets, obj, P, ray->flux, ray->waveId);
            if (!IsTransparent(obj->physicalInterface.propMechanism))
            {
                ray->status = RAY_STATUS_DETECTED;
                return;
            }
        }
        else
        {
            // find the hit again from just before the surface to know the local primitive
            __global const oclSurfaceGeometry* sg = &obj->surfaceGeometry;
            real back = R(1e3) * TMin(P);
            HitInfo hit;
            hit.obj = ray->objectID;
            vec3 o = PointToLocal(&sg->transformation, P - back * D);
            vec3 dl = VectorToLocal(&sg->transformation, D);
            real t = IntersectLocal(sc, &sg->geometry, o, dl, R(0), &hit);
            if (t < R(0)) { hit.prim = 0; hit.u = R(0); hit.v = R(0); }
            vec3 N = HitNormal(sc, &hit, P);
            if (!Interact(sc, obj, ray, &D, N, rng))
            {
                ray->status = RAY_STATUS_BLACK;
                ray->dir = ToOcl(D, R(0));
                return;
            }
            ray->gen++;
            if (ray->gen >= MAX_GENERATIONS)
            {
                ray->status = RAY_STATUS_BLACK;
                return;
            }
        }
    }
    HitInfo hit;
    if (!FindNearestHit(sc, P, D, TMin(P), &hit))
    {
        ray->status = RAY_STATUS_MISSED;
        ray->dir = ToOcl(D, R(0));
        return;
    }
    ray->flux *= MediumTransmission(sc, ray->medID, ray->waveId, hit.t);
    ray->pos = ToOcl(P + hit.t * D, R(1));
    ray->dir = ToOcl(D, R(0));
    ray->objectID = hit.obj;
    ray->propT++;
    ray->status = RAY_STATUS_HIT;
}
";

        private const string Kernels = @"
// ---------------------------------------------------------------------------------------------
// Kernels called by InfrastructureTemplate (argument order as the host sets it).
// ---------------------------------------------------------------------------------------------
#define OFFSET_OF(type, field) ((int)(size_t)&(((__private type*)0)->field))

__kernel void CheckDataTypesSize(__global int* data)
{
    int n = data[0];
    int sizes[26] = { 0,
        sizeof(oclAffine), sizeof(oclAperture), sizeof(int), sizeof(oclBoundEntity), sizeof(oclBox),
        sizeof(oclCoating), sizeof(int), sizeof(oclDebugData), sizeof(oclDetector), sizeof(oclGeometry),
        sizeof(int), sizeof(int), sizeof(oclLightSource), sizeof(oclMatrix), sizeof(oclMedium),
        sizeof(float), sizeof(oclPhysicalInterface), sizeof(oclPhysicalObject), sizeof(int), sizeof(oclRay),
        sizeof(int), sizeof(oclRayTracerGlobalProperties), sizeof(oclSurfaceGeometry), sizeof(oclVector), sizeof(float) };
    for (int i = 1; i < n && i < 26; i++) data[i] = sizes[i];
}

__kernel void CheckFieldOffsets(__global int* data)
{
    int n = data[0];
    int o[94] = { 0,
        OFFSET_OF(oclAffine, m), OFFSET_OF(oclAffine, mi), OFFSET_OF(oclAffine, rotated), OFFSET_OF(oclAffine, transformed),
        OFFSET_OF(oclAperture, ap_x), OFFSET_OF(oclAperture, ap_y), OFFSET_OF(oclAperture, obscuration),
        OFFSET_OF(oclAperture, decenter_x), OFFSET_OF(oclAperture, decenter_y), OFFSET_OF(oclAperture, type),
        OFFSET_OF(oclAperture, majorAxisAngle),
        OFFSET_OF(oclBoundEntity, sgeometry), OFFSET_OF(oclBoundEntity, id), OFFSET_OF(oclBoundEntity, obType),
        OFFSET_OF(oclBoundEntity, sign), OFFSET_OF(oclBoundEntity, obId),
        OFFSET_OF(oclBox, minExtents), OFFSET_OF(oclBox, maxExtents), OFFSET_OF(oclBox, empty),
        OFFSET_OF(oclCoating, r), OFFSET_OF(oclCoating, t), OFFSET_OF(oclCoating, type),
        OFFSET_OF(oclDetector, index), OFFSET_OF(oclDetector, indexImage), OFFSET_OF(oclDetector, width),
        OFFSET_OF(oclDetector, height), OFFSET_OF(oclDetector, flux), OFFSET_OF(oclDetector, xMin),
        OFFSET_OF(oclDetector, xMax), OFFSET_OF(oclDetector, yMin), OFFSET_OF(oclDetector, yMax),
        OFFSET_OF(oclDetector, P), OFFSET_OF(oclDetector, ex), OFFSET_OF(oclDetector, ey),
        OFFSET_OF(oclGeometry, aperture), OFFSET_OF(oclGeometry, index), OFFSET_OF(oclGeometry, type),
        OFFSET_OF(oclGeometry, geoParametersIndex), OFFSET_OF(oclGeometry, geoParametersCount),
        OFFSET_OF(oclLightSource, objectID), OFFSET_OF(oclLightSource, index), OFFSET_OF(oclLightSource, dirType),
        OFFSET_OF(oclLightSource, posType), OFFSET_OF(oclLightSource, raysCount), OFFSET_OF(oclLightSource, waveId),
        OFFSET_OF(oclLightSource, power), OFFSET_OF(oclLightSource, gridCols), OFFSET_OF(oclLightSource, gridRows),
        OFFSET_OF(oclLightSource, spectrumIndex), OFFSET_OF(oclLightSource, spectrumLength),
        OFFSET_OF(oclLightSource, cos_theta1_min), OFFSET_OF(oclLightSource, cos_theta1_max),
        OFFSET_OF(oclLightSource, cos_theta2_min), OFFSET_OF(oclLightSource, cos_theta2_max),
        OFFSET_OF(oclLightSource, iesIndex), OFFSET_OF(oclLightSource, iesType), OFFSET_OF(oclLightSource, imageIndex),
        OFFSET_OF(oclMedium, index), OFFSET_OF(oclMedium, type), OFFSET_OF(oclMedium, n), OFFSET_OF(oclMedium, k),
        OFFSET_OF(oclPhysicalInterface, medium1ID), OFFSET_OF(oclPhysicalInterface, medium2ID),
        OFFSET_OF(oclPhysicalInterface, coating), OFFSET_OF(oclPhysicalInterface, propMechanism),
        OFFSET_OF(oclPhysicalInterface, scatteringWeight),
        OFFSET_OF(oclPhysicalObject, surfaceGeometry), OFFSET_OF(oclPhysicalObject, physicalInterface),
        OFFSET_OF(oclPhysicalObject, detectorID), OFFSET_OF(oclPhysicalObject, index),
        OFFSET_OF(oclPhysicalObject, boundsStartId), OFFSET_OF(oclPhysicalObject, boundsLength),
        OFFSET_OF(oclRay, pos), OFFSET_OF(oclRay, dir), OFFSET_OF(oclRay, flux), OFFSET_OF(oclRay, waveId),
        OFFSET_OF(oclRay, lightSourceIndex), OFFSET_OF(oclRay, status), OFFSET_OF(oclRay, medID),
        OFFSET_OF(oclRay, objectID), OFFSET_OF(oclRay, srcID), OFFSET_OF(oclRay, propT), OFFSET_OF(oclRay, gen),
        OFFSET_OF(oclRay, rayID), OFFSET_OF(oclRay, debugData),
        OFFSET_OF(oclRay, debugData) + OFFSET_OF(oclDebugData, df0),
        OFFSET_OF(oclRay, debugData) + OFFSET_OF(oclDebugData, di0),
        OFFSET_OF(oclRayTracerGlobalProperties, MaxRayGeneration), OFFSET_OF(oclRayTracerGlobalProperties, DeadAfter),
        OFFSET_OF(oclRayTracerGlobalProperties, propagationMechanism),
        OFFSET_OF(oclSurfaceGeometry, transformation), OFFSET_OF(oclSurfaceGeometry, geometry),
        OFFSET_OF(oclSurfaceGeometry, localBox) };
    for (int i = 1; i < n && i < 94; i++) data[i] = o[i];
}

// Seeds every generator from its index (two uints each).
__kernel void KInitializeRNG(__global uint* rngData)
{
    size_t id = get_global_id(0);
    uint x = HashUInt((uint)(2 * id + 1) * 0x9E3779B9U);
    uint c = HashUInt(x ^ (uint)(2 * id + 2)) % (MWC64X_A - 1U);
    if (x == 0U && c == 0U) x = 1U;
    RngStore(rngData, id, (uint2)(x, c));
}

inline Scene MakeScene(__global const real* parameters, __global const oclMedium* media,
                       __global const oclPhysicalObject* objects, __global const oclBoundEntity* bounds,
                       __global const oclDetector* detectors, __global const real* spectrums,
                       __global const real* waves, __global const real* refractiveIndices, __global const int* spi)
{
    Scene sc;
    sc.parameters = parameters; sc.media = media; sc.objects = objects; sc.bounds = bounds;
    sc.detectors = detectors; sc.spectrums = spectrums; sc.waves = waves; sc.refractiveIndices = refractiveIndices;
    sc.objectCount = SPI(PhysicalObjectCount);
    sc.wavesCount = SPI(WavesCount);
    return sc;
}

inline oclRay NewRay(__global const oclPhysicalObject* objects, __global const int* spi)
{
    oclRay ray;
    int lightObject = SPI(LightSourcePhysicalObjectId);
    ray.pos = ToOcl((vec3)(R(0), R(0), R(0)), R(1));
    ray.dir = ToOcl((vec3)(R(0), R(0), R(1)), R(0));
    ray.flux = R(0);
    ray.waveId = 0;
    ray.lightSourceIndex = SPI(LightSourceLightSourceId);
    ray.status = RAY_STATUS_STARTED;
    ray.medID = objects[lightObject].physicalInterface.medium1ID;   // the side the light plane faces
    ray.objectID = lightObject;
    ray.srcID = lightObject;
    ray.propT = 0;
    ray.gen = 0;
    ray.rayID = 0;
    ray.debugData.df0 = R(0);
    ray.debugData.di0 = 0;
    return ray;
}

inline long GridOffset(__global const int* spi)
{
    return (long)(((ulong)(uint)SPI(GridOffset_HighPart) << 32) | (ulong)(uint)SPI(GridOffset_LowPart));
}

// Rays made on the device: every work item makes RaysPerKernel rays of the current light and
// follows each of them once per spectrum pair.
__kernel void TraceRay(__global uint* rngData,
                       __global const real* parameters, __global const oclMedium* media,
                       __global const oclPhysicalObject* objects, __global const oclBoundEntity* bounds,
                       __global const oclDetector* detectors, __global const real* spectrums,
                       __global const real* waves, __global const real* refractiveIndices,
                       __global const real* iesLookup, __global const uchar* lightImages,
                       __global real* detectorData, __global const int* detectorDataOffsets,
                       __global int* spi, __global const real* spf)
{
    size_t gid = get_global_id(0);
    uint2 rng = RngLoad(rngData, gid);
    Scene sc = MakeScene(parameters, media, objects, bounds, detectors, spectrums, waves, refractiveIndices, spi);
    int perKernel = max(SPI(RaysPerKernel), 1);
    int pairs = SPI(SpectrumLength) / 2;
    long first = GridOffset(spi);
    for (int k = 0; k < perKernel; k++)
    {
        long inPortion = (long)gid * perKernel + k;
        LightSample ls = SampleLight(objects, iesLookup, lightImages, spi, spf, first + inPortion, &rng);
        if (!ls.valid) continue;
        for (int s = 0; s < pairs; s++)
        {
            oclRay ray = NewRay(objects, spi);
            ray.pos = ToOcl(ls.pos, R(1));
            ray.dir = ToOcl(ls.dir, R(0));
            ray.waveId = SpectralWaveId(spectrums, spi, s);
            ray.flux = ls.flux * SpectralWeight(spectrums, lightImages, spi, s, ls.pixel);
            ray.rayID = (int)(SPI(OffsetRayId) + inPortion * pairs + s);
            if (ray.flux <= R(0)) continue;
            TraceToEnd(&sc, &ray, &rng, detectorData, detectorDataOffsets);
        }
    }
    RngStore(rngData, gid, rng);
}

// Rays given by the host: position and direction (3 values each), flux and wave id per ray.
__kernel void TracePreGeneratedRay(__global const real* positions, __global const real* normals,
                                   __global const real* fluxes, __global const int* waveids,
                                   __global uint* rngData,
                                   __global const real* parameters, __global const oclMedium* media,
                                   __global const oclPhysicalObject* objects, __global const oclBoundEntity* bounds,
                                   __global const oclDetector* detectors, __global const real* spectrums,
                                   __global const real* waves, __global const real* refractiveIndices,
                                   __global real* detectorData, __global const int* detectorDataOffsets,
                                   __global int* spi, __global const real* spf)
{
    size_t gid = get_global_id(0);
    uint2 rng = RngLoad(rngData, gid);
    Scene sc = MakeScene(parameters, media, objects, bounds, detectors, spectrums, waves, refractiveIndices, spi);
    oclRay ray = NewRay(objects, spi);
    vec3 offset = (vec3)(SPF(LightSourcePatternOffsetX), SPF(LightSourcePatternOffsetY), SPF(LightSourcePatternOffsetZ));
    ray.pos = ToOcl((vec3)(positions[3 * gid], positions[3 * gid + 1], positions[3 * gid + 2]) + offset, R(1));
    ray.dir = ToOcl(SafeNormalize((vec3)(normals[3 * gid], normals[3 * gid + 1], normals[3 * gid + 2])), R(0));
    ray.flux = fluxes[gid];
    ray.waveId = waveids[gid];
    ray.rayID = (int)(SPI(OffsetRayId) + gid);
    ray.objectID = -1;
    if (ray.flux > R(0)) TraceToEnd(&sc, &ray, &rng, detectorData, detectorDataOffsets);
    RngStore(rngData, gid, rng);
}

// Step-based simulation: the rays of one spectrum pair (StepBasedSim_SpectrumId) of the current
// light, status RAY_STATUS_STARTED, or RAY_STATUS_INACTIVE where the light emits nothing.
__kernel void StepBasedSimulation_GenerateRays(__global oclRay* rays, __global uint* rngData,
                                               __global const oclPhysicalObject* objects,
                                               __global const real* spectrums, __global const real* iesLookup,
                                               __global const uchar* lightImages,
                                               __global int* spi, __global const real* spf)
{
    size_t gid = get_global_id(0);
    uint2 rng = RngLoad(rngData, gid);
    int s = SPI(StepBasedSim_SpectrumId);
    int pairs = max(SPI(SpectrumLength) / 2, 1);
    LightSample ls = SampleLight(objects, iesLookup, lightImages, spi, spf, GridOffset(spi) + (long)gid, &rng);
    oclRay ray = NewRay(objects, spi);
    ray.pos = ToOcl(ls.pos, R(1));
    ray.dir = ToOcl(ls.dir, R(0));
    ray.waveId = SpectralWaveId(spectrums, spi, s);
    ray.flux = ls.flux * SpectralWeight(spectrums, lightImages, spi, s, ls.pixel);
    ray.rayID = (int)(SPI(OffsetRayId) + (long)gid * pairs + s);
    if (!ls.valid || ray.flux <= R(0)) ray.status = RAY_STATUS_INACTIVE;
    rays[gid] = ray;
    RngStore(rngData, gid, rng);
}

__kernel void StepBasedSimulation_SimulateSingleStep(__global oclRay* rays, __global uint* rngData,
                                                     __global const real* parameters, __global const oclMedium* media,
                                                     __global const oclPhysicalObject* objects, __global const oclBoundEntity* bounds,
                                                     __global const oclDetector* detectors, __global const real* spectrums,
                                                     __global const real* waves, __global const real* refractiveIndices,
                                                     __global real* detectorData, __global const int* detectorDataOffsets,
                                                     __global int* spi, __global const real* spf)
{
    size_t gid = get_global_id(0);
    oclRay ray = rays[gid];
    if (ray.status <= 0) return;
    uint2 rng = RngLoad(rngData, gid);
    Scene sc = MakeScene(parameters, media, objects, bounds, detectors, spectrums, waves, refractiveIndices, spi);
    SingleStep(&sc, &ray, &rng, detectorData, detectorDataOffsets);
    rays[gid] = ray;
    RngStore(rngData, gid, rng);
}

// Surface interaction alone, for checking it from the host. Per ray: hit point, normal, old
// direction (3 values each), old flux and a random number in [0, 1). paramsInt: propagation
// mechanism, coating type; paramsFloat: n1, n2, coating r, coating t (r or t below 0: Fresnel).
// status: 1 reflected, 2 transmitted, -1 absorbed.
__kernel void KPropagateRays(__global const real* hitPoint, __global const real* normal,
                             __global const real* oldDirection, __global const real* oldFlux,
                             __global real* newDirection, __global real* newFlux, __global const real* randoms,
                             __global const int* paramsInt, __global const float* paramsFloat, __global int* status)
{
    size_t i = get_global_id(0);
    vec3 d = SafeNormalize((vec3)(oldDirection[3 * i], oldDirection[3 * i + 1], oldDirection[3 * i + 2]));
    vec3 N = SafeNormalize((vec3)(normal[3 * i], normal[3 * i + 1], normal[3 * i + 2]));
    real n1 = paramsFloat[0], n2 = paramsFloat[1], r = paramsFloat[2], t = paramsFloat[3];
    int mechanism = paramsInt[0];
    real cosi = -dot(d, N);
    vec3 n = N;
    if (cosi < R(0)) { n = -N; cosi = -cosi; }
    real eta = n1 / n2;
    real k = R(1) - eta * eta * (R(1) - cosi * cosi);
    bool tir = k < R(0);
    real cost = tir ? R(0) : sqrt(k);
    if (r < R(0) || t < R(0))
    {
        if (tir) { r = R(1); t = R(0); }
        else
        {
            real rs = (n1 * cosi - n2 * cost) / (n1 * cosi + n2 * cost);
            real rp = (n2 * cosi - n1 * cost) / (n2 * cosi + n1 * cost);
            r = R(0.5) * (rs * rs + rp * rp);
            t = R(1) - r;
        }
    }
    else if (tir) { r += t; t = R(0); }
    real u = randoms[i], flux = oldFlux[i];
    int result;
    if (mechanism == PROP_REFLECTION) { result = 1; flux *= r; }
    else if (mechanism == PROP_TRANSMISSION) { result = tir ? -1 : 2; flux *= t; }
    else if (mechanism == PROP_MONTECARLO_WITH_ABSORPTION) result = u < r ? 1 : (u < r + t ? 2 : -1);
    else if (IsTransparent(mechanism)) result = 0;
    else { result = r + t > R(0) ? (u * (r + t) < r ? 1 : 2) : -1; flux *= r + t; }
    if (result == 1) d = d + R(2) * cosi * n;
    else if (result == 2) d = eta * d + (eta * cosi - cost) * n;
    if (result < 0) flux = R(0);
    d = SafeNormalize(d);
    newDirection[3 * i] = d.x; newDirection[3 * i + 1] = d.y; newDirection[3 * i + 2] = d.z;
    newFlux[i] = flux;
    status[i] = result;
}
";
    }
}
