/*
 * Holds three pieces of the kernel program's OpenCL C text, which SourcesOpenCL joins as Names,
 * Types, MathHelpers ahead of the surface, scene, tracing and kernel parts, all behind Prefix.
 * Prefix first writes the host constants, one #define per shared enum member and the typedefs of
 * real and vec3, so each piece here compiles only behind it. Names aliases those enum defines,
 * Types builds its structs from real, and MathHelpers uses vec3, REAL_IS_DOUBLE, the structs from
 * Types, and CRngArraySize and CUIntsPerRng, which must be defined in front. The same text serves
 * the double and the float program; only the typedefs in front change its widths.
 */
namespace HoneyBadger
{
    public static partial class SourcesOpenCL
    {
        /// <summary>
        /// The RAY_STATUS names expand to the defines Prefix writes: RAY_STATUS_HIT becomes
        /// oclRayStatus_hitObject, written as #define oclRayStatus_hitObject (3), and
        /// RAY_STATUS_MISSED becomes the negative report value (-2). Renaming an oclRayStatus
        /// member therefore breaks the kernel compile here. The PROP_ numbers are literals, not
        /// generated, so they must be kept equal to the host's propagation mechanism values by
        /// hand. BOUND_IS_OPERATION takes a pointer to a bound entry and compares its obType with
        /// the generated LogicalOperation value (2).
        /// </summary>
        private const string Names = @"
// ---------------------------------------------------------------------------------------------
// Names the kernels use for values the host defines (its enums are emitted above as
// #define <EnumType>_<Member> <value>).
// ---------------------------------------------------------------------------------------------
#define RAY_STATUS_INACTIVE   oclRayStatus_STATUS_INACTIVE
#define RAY_STATUS_STARTED    oclRayStatus_processingStarted
#define RAY_STATUS_HIT        oclRayStatus_hitObject
#define RAY_STATUS_MISSED     oclRayStatus_NRayMissedWorldSize
#define RAY_STATUS_BLACK      oclRayStatus_NTraceEvaluatedToBlack
#define RAY_STATUS_DETECTED   oclRayStatus_NHitDetector

// oclPhysicalInterface.propMechanism holds a GeometryDefinitions.Coating.PropagationMechanismEnum.
#define PROP_MONTECARLO_NO_ABSORPTION   0
#define PROP_MONTECARLO_WITH_ABSORPTION 1
#define PROP_SPLITTING                  2
#define PROP_SPLITTING_TRANS            3
#define PROP_REFLECTION                 4
#define PROP_TRANSMISSION               5
#define PROP_UNDEFINED                  6
#define PROP_TRANSPARENT                7

// A bound list entry with obType LogicalOperation joins the two entries before it; id holds the
// oclLogicalOperation (And is the only one).
#define BOUND_IS_OPERATION(b) ((b)->obType == oclBoundEntityType_LogicalOperation)
";

        /// <summary>
        /// Each struct must keep the member order and scalar types of the sequential host struct of
        /// the same name, because the kernels read host-filled buffers by these layouts. The
        /// kernel's short, int and long are 16, 32 and 64 bits, as in C#. Each enum field of the
        /// host struct is a 32-bit int and is declared int here. Adding, removing or reordering a
        /// field means changing OCLDouble, OCLFloat and the EOclDataTypes and EOclFieldOffsets
        /// slots together.
        /// </summary>
        private const string Types = @"
// ---------------------------------------------------------------------------------------------
// Shared data types. Field order and types follow the host structs of RayTracerOpenCL.OCLDouble
// (OCLFloat for the float program): CheckDataTypesSize and CheckFieldOffsets report them back.
// ---------------------------------------------------------------------------------------------
typedef struct { real x; real y; real z; real w; } oclVector;

typedef struct {
    real m0;  real m1;  real m2;  real m3;
    real m4;  real m5;  real m6;  real m7;
    real m8;  real m9;  real m10; real m11;
    real m12; real m13; real m14; real m15;
} oclMatrix;

typedef struct { oclMatrix m; oclMatrix mi; short rotated; short transformed; } oclAffine;

typedef struct {
    real ap_x; real ap_y; real obscuration; real decenter_x; real decenter_y;
    int type;
    real majorAxisAngle;
} oclAperture;

typedef struct { oclVector minExtents; oclVector maxExtents; int empty; } oclBox;

typedef struct {
    oclAperture aperture;
    int index; int type; int geoParametersIndex; int geoParametersCount;
} oclGeometry;

typedef struct { oclAffine transformation; oclGeometry geometry; oclBox localBox; } oclSurfaceGeometry;

typedef struct { oclSurfaceGeometry sgeometry; int id; int obType; int sign; int obId; } oclBoundEntity;

typedef struct { real r; real t; int type; } oclCoating;

typedef struct { real df0; int di0; } oclDebugData;

typedef struct {
    int index; int indexImage; int width; int height;
    real flux; real xMin; real xMax; real yMin; real yMax;
    oclVector P; oclVector ex; oclVector ey;
} oclDetector;

typedef struct {
    int objectID; int index; int dirType; int posType;
    long raysCount;
    int waveId;
    real power;
    int gridCols; int gridRows; int spectrumIndex; int spectrumLength;
    real cos_theta1_min; real cos_theta1_max; real cos_theta2_min; real cos_theta2_max;
    int iesIndex; int iesType; int imageIndex;
} oclLightSource;

typedef struct { int index; int type; real n; real k; } oclMedium;

typedef struct {
    int medium1ID; int medium2ID;
    oclCoating coating;
    int propMechanism;
    real scatteringWeight;
} oclPhysicalInterface;

typedef struct {
    oclSurfaceGeometry surfaceGeometry;
    oclPhysicalInterface physicalInterface;
    int detectorID; int index; int boundsStartId; int boundsLength;
} oclPhysicalObject;

typedef struct {
    oclVector pos; oclVector dir;
    real flux;
    int waveId; int lightSourceIndex; int status; int medID; int objectID; int srcID; int propT; int gen; int rayID;
    oclDebugData debugData;
} oclRay;

typedef struct { int MaxRayGeneration; int DeadAfter; int propagationMechanism; } oclRayTracerGlobalProperties;
";

        /// <summary>
        /// MatrixPoint and MatrixVector use only the top three rows, so each matrix is taken as
        /// affine and no divide by w follows; the point adds the translation column, the vector
        /// does not. NormalToScene multiplies by mi transposed: result x is m0*n.x + m4*n.y +
        /// m8*n.z. SafeNormalize returns (0, 0, 1) for a zero-length vector. Rnd scales 32 bits by
        /// 2^-32 (double) or the top 24 bits by 2^-24 (float), so its largest value stays below 1.
        /// RngLoad and RngStore wrap id by CRngArraySize, so ids that differ by that size share one
        /// state. AtomicAddReal retries its compare-and-swap with the value last seen.
        /// </summary>
        private const string MathHelpers = @"
// ---------------------------------------------------------------------------------------------
// Vector helpers, affine transforms and the random number generator (MWC64X, two uints of state
// per generator, CUIntsPerRng).
// ---------------------------------------------------------------------------------------------
#define R(v) ((real)(v))
#define PI_R R(3.14159265358979323846)

inline vec3 V3(oclVector v) { return (vec3)(v.x, v.y, v.z); }

inline oclVector ToOcl(vec3 v, real w)
{
    oclVector r; r.x = v.x; r.y = v.y; r.z = v.z; r.w = w;
    return r;
}

// Row-major 4x4: the translation sits in m3, m7, m11.
inline vec3 MatrixPoint(__global const oclMatrix* m, vec3 p)
{
    return (vec3)(m->m0 * p.x + m->m1 * p.y + m->m2 * p.z + m->m3,
                  m->m4 * p.x + m->m5 * p.y + m->m6 * p.z + m->m7,
                  m->m8 * p.x + m->m9 * p.y + m->m10 * p.z + m->m11);
}

inline vec3 MatrixVector(__global const oclMatrix* m, vec3 v)
{
    return (vec3)(m->m0 * v.x + m->m1 * v.y + m->m2 * v.z,
                  m->m4 * v.x + m->m5 * v.y + m->m6 * v.z,
                  m->m8 * v.x + m->m9 * v.y + m->m10 * v.z);
}

// The flags as the host's Affine uses them: rotated means the full matrices, transformed alone
// only their translation, neither the identity.
inline vec3 PointToScene(__global const oclAffine* a, vec3 p)
{
    if (a->rotated != 0) return MatrixPoint(&a->m, p);
    if (a->transformed != 0) return p + (vec3)(a->m.m3, a->m.m7, a->m.m11);
    return p;
}

inline vec3 PointToLocal(__global const oclAffine* a, vec3 p)
{
    if (a->rotated != 0) return MatrixPoint(&a->mi, p);
    if (a->transformed != 0) return p + (vec3)(a->mi.m3, a->mi.m7, a->mi.m11);
    return p;
}

inline vec3 VectorToScene(__global const oclAffine* a, vec3 v)
{
    return a->rotated != 0 ? MatrixVector(&a->m, v) : v;
}

inline vec3 VectorToLocal(__global const oclAffine* a, vec3 v)
{
    return a->rotated != 0 ? MatrixVector(&a->mi, v) : v;
}

// Normals go to the scene with the transposed inverse.
inline vec3 NormalToScene(__global const oclAffine* a, vec3 n)
{
    if (a->rotated == 0) return n;
    __global const oclMatrix* mi = &a->mi;
    return (vec3)(mi->m0 * n.x + mi->m4 * n.y + mi->m8 * n.z,
                  mi->m1 * n.x + mi->m5 * n.y + mi->m9 * n.z,
                  mi->m2 * n.x + mi->m6 * n.y + mi->m10 * n.z);
}

inline vec3 SafeNormalize(vec3 v)
{
    real l = length(v);
    return l > R(0) ? v / l : (vec3)(R(0), R(0), R(1));
}

// MWC64X by David Thomas: state (x, c), period about 2^63.
#define MWC64X_A 4294883355U

inline uint RngNext(uint2* s)
{
    uint x = (*s).x, c = (*s).y;
    uint res = x ^ c;
    uint hi = mul_hi(x, MWC64X_A);
    x = x * MWC64X_A + c;
    c = hi + (x < c);
    *s = (uint2)(x, c);
    return res;
}

// Uniform in [0, 1).
inline real Rnd(uint2* s)
{
#ifdef REAL_IS_DOUBLE
    return (real)RngNext(s) * R(2.3283064365386963e-10);
#else
    return (real)(RngNext(s) >> 8) * R(5.9604644775390625e-08);
#endif
}

inline uint HashUInt(uint a)
{
    a = (a ^ 61U) ^ (a >> 16);
    a = a + (a << 3);
    a = a ^ (a >> 4);
    a = a * 0x27d4eb2dU;
    a = a ^ (a >> 15);
    return a;
}

inline uint2 RngLoad(__global const uint* rngData, size_t id)
{
    size_t i = (id % CRngArraySize) * CUIntsPerRng;
    return (uint2)(rngData[i], rngData[i + 1]);
}

inline void RngStore(__global uint* rngData, size_t id, uint2 s)
{
    size_t i = (id % CRngArraySize) * CUIntsPerRng;
    rngData[i] = s.x;
    rngData[i + 1] = s.y;
}

// Atomic add for the detector accumulators.
#ifdef REAL_IS_DOUBLE
#ifdef cl_khr_int64_base_atomics
#pragma OPENCL EXTENSION cl_khr_int64_base_atomics : enable
inline void AtomicAddReal(volatile __global real* p, real v)
{
    volatile __global long* ip = (volatile __global long*)p;
    long expected = *ip, seen;
    while (1)
    {
        long desired = as_long(as_double(expected) + v);
        seen = atom_cmpxchg(ip, expected, desired);
        if (seen == expected) break;
        expected = seen;
    }
}
#else
inline void AtomicAddReal(volatile __global real* p, real v) { *p += v; }
#endif
#else
inline void AtomicAddReal(volatile __global real* p, real v)
{
    volatile __global int* ip = (volatile __global int*)p;
    int expected = *ip, seen;
    while (1)
    {
        int desired = as_int(as_float(expected) + v);
        seen = atomic_cmpxchg(ip, expected, desired);
        if (seen == expected) break;
        expected = seen;
    }
}
#endif
";
    }
}
