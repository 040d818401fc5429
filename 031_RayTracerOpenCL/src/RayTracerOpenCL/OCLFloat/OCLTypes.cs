/*
 * Converts double-precision host structs into single-precision ones. Every constructor takes its
 * counterpart from the OCLDouble namespace and narrows each double with a float cast. Integer,
 * short, long and enum fields are copied unchanged. Structs that nest other structs call those
 * structs' converting constructors, so one call on an outer struct such as oclPhysicalObject or
 * oclRay converts its whole tree. oclDebugData and oclRayTracerGlobalProperties have no converting
 * constructor. Sequential layout keeps fields in declared order in memory.
 */
using System;
using System.Runtime.InteropServices;

namespace RayTracerOpenCL.OCLFloat
{
    // Host copies of the device structs in single precision: the same fields in the same order as
    // OCLDouble, with every double stored as float. Each is built from its OCLDouble counterpart.

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclVector
    {
        /// <summary>
        /// Four floats with no padding between them, so each vector occupies 16 bytes.
        /// </summary>
        public float x;
        public float y;
        public float z;
        public float w;

        /// <summary>
        /// Each cast rounds to the nearest float. For example, 0.1 becomes about 0.100000001490116,
        /// a magnitude above roughly 3.4e38 becomes infinity, and NaN stays NaN.
        /// </summary>
        public oclVector(OCLDouble.oclVector v)
        {
            x = (float)v.x;
            y = (float)v.y;
            z = (float)v.z;
            w = (float)v.w;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclMatrix
    {
        /// <summary>
        /// Sixteen floats in declared order, 64 bytes in all.
        /// </summary>
        public float m0, m1, m2, m3;
        public float m4, m5, m6, m7;
        public float m8, m9, m10, m11;
        public float m12, m13, m14, m15;

        /// <summary>
        /// Elements are copied index for index with no transposition, so whatever element ordering
        /// the double matrix uses carries over unchanged.
        /// </summary>
        public oclMatrix(OCLDouble.oclMatrix m)
        {
            m0 = (float)m.m0; m1 = (float)m.m1; m2 = (float)m.m2; m3 = (float)m.m3;
            m4 = (float)m.m4; m5 = (float)m.m5; m6 = (float)m.m6; m7 = (float)m.m7;
            m8 = (float)m.m8; m9 = (float)m.m9; m10 = (float)m.m10; m11 = (float)m.m11;
            m12 = (float)m.m12; m13 = (float)m.m13; m14 = (float)m.m14; m15 = (float)m.m15;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclAffine
    {
        public oclMatrix m;
        public oclMatrix mi;
        /// <summary>
        /// These shorts are copied as they are, because only floating-point fields are narrowed.
        /// </summary>
        public short rotated;
        public short transformed;

        public oclAffine(OCLDouble.oclAffine a)
        {
            // Both matrices convert through the oclMatrix constructor, so every element gets the
            // same rounding.
            m = new oclMatrix(a.m);
            mi = new oclMatrix(a.mi);
            rotated = a.rotated;
            transformed = a.transformed;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclAperture
    {
        public float ap_x;
        public float ap_y;
        public float obscuration;
        public float decenter_x;
        public float decenter_y;
        /// <summary>
        /// The enum is assigned without a cast, which compiles only because both aperture structs
        /// declare the same enum type.
        /// </summary>
        public oclApertureType type;
        public float majorAxisAngle;

        public oclAperture(OCLDouble.oclAperture a)
        {
            ap_x = (float)a.ap_x;
            ap_y = (float)a.ap_y;
            obscuration = (float)a.obscuration;
            decenter_x = (float)a.decenter_x;
            decenter_y = (float)a.decenter_y;
            type = a.type;
            majorAxisAngle = (float)a.majorAxisAngle;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclBox
    {
        public oclVector minExtents;
        public oclVector maxExtents;
        /// <summary>
        /// This int flag is copied exactly; the extents above it are the only values that lose
        /// precision.
        /// </summary>
        public int empty;

        public oclBox(OCLDouble.oclBox b)
        {
            // Each corner converts through the oclVector constructor, including its fourth
            // component.
            minExtents = new oclVector(b.minExtents);
            maxExtents = new oclVector(b.maxExtents);
            empty = b.empty;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclCoating
    {
        public float r;
        public float t;
        /// <summary>
        /// The enum is copied directly, while the two floats before it are narrowed.
        /// </summary>
        public oclCoatingType type;

        public oclCoating(OCLDouble.oclCoating c)
        {
            r = (float)c.r;
            t = (float)c.t;
            type = c.type;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclMedium
    {
        public int index;
        public oclMediumType type;
        /// <summary>
        /// n and k are narrowed to float; index and type keep their exact values.
        /// </summary>
        public float n;
        public float k;

        public oclMedium(OCLDouble.oclMedium m)
        {
            index = m.index;
            type = m.type;
            n = (float)m.n;
            k = (float)m.k;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclPhysicalInterface
    {
        public int medium1ID;
        public int medium2ID;
        public oclCoating coating;
        /// <summary>
        /// This integer is copied unchanged, so it matches the double struct exactly after
        /// conversion.
        /// </summary>
        public int propMechanism;
        public float scatteringWeight;

        public oclPhysicalInterface(OCLDouble.oclPhysicalInterface p)
        {
            medium1ID = p.medium1ID;
            medium2ID = p.medium2ID;
            // The nested coating converts through its own constructor, narrowing its r and t
            // fields.
            coating = new oclCoating(p.coating);
            propMechanism = p.propMechanism;
            scatteringWeight = (float)p.scatteringWeight;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclGeometry
    {
        public oclAperture aperture;
        public int index;
        public oclGeometryType type;
        /// <summary>
        /// These integers are copied as they are, so they keep the same values as in the double
        /// struct.
        /// </summary>
        public int geoParametersIndex;
        public int geoParametersCount;

        public oclGeometry(OCLDouble.oclGeometry g)
        {
            // The aperture converts through its own constructor, narrowing its five float fields
            // and copying its enum.
            aperture = new oclAperture(g.aperture);
            index = g.index;
            type = g.type;
            geoParametersIndex = g.geoParametersIndex;
            geoParametersCount = g.geoParametersCount;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclSurfaceGeometry
    {
        public oclAffine transformation;
        public oclGeometry geometry;
        public oclBox localBox;

        /// <summary>
        /// Builds three nested conversions; the transformation alone rounds 32 matrix elements.
        /// </summary>
        public oclSurfaceGeometry(OCLDouble.oclSurfaceGeometry s)
        {
            transformation = new oclAffine(s.transformation);
            geometry = new oclGeometry(s.geometry);
            localBox = new oclBox(s.localBox);
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclBoundEntity
    {
        public oclSurfaceGeometry sgeometry;
        public int id;
        public oclBoundEntityType obType;
        public int sign;
        public int obId;

        public oclBoundEntity(OCLDouble.oclBoundEntity b)
        {
            // The whole surface geometry is converted first, then the integer and enum fields are
            // copied.
            sgeometry = new oclSurfaceGeometry(b.sgeometry);
            id = b.id;
            obType = b.obType;
            sign = b.sign;
            obId = b.obId;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclPhysicalObject
    {
        public oclSurfaceGeometry surfaceGeometry;
        public oclPhysicalInterface physicalInterface;
        public int detectorID;
        public int index;
        public int boundsStartId;
        public int boundsLength;

        public oclPhysicalObject(OCLDouble.oclPhysicalObject o)
        {
            // Delegates to two nested constructors and then copies four integer fields unchanged.
            surfaceGeometry = new oclSurfaceGeometry(o.surfaceGeometry);
            physicalInterface = new oclPhysicalInterface(o.physicalInterface);
            detectorID = o.detectorID;
            index = o.index;
            boundsStartId = o.boundsStartId;
            boundsLength = o.boundsLength;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclDetector
    {
        public int index;
        public int indexImage;
        public int width;
        public int height;
        /// <summary>
        /// flux and the four bounds are narrowed to float. P, ex and ey are converted component by
        /// component through oclVector.
        /// </summary>
        public float flux;
        public float xMin;
        public float xMax;
        public float yMin;
        public float yMax;
        public oclVector P;
        public oclVector ex;
        public oclVector ey;

        public oclDetector(OCLDouble.oclDetector d)
        {
            index = d.index;
            indexImage = d.indexImage;
            width = d.width;
            height = d.height;
            flux = (float)d.flux;
            xMin = (float)d.xMin;
            xMax = (float)d.xMax;
            yMin = (float)d.yMin;
            yMax = (float)d.yMax;
            P = new oclVector(d.P);
            ex = new oclVector(d.ex);
            ey = new oclVector(d.ey);
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclLightSource
    {
        public int objectID;
        public int index;
        public oclLightDistributionType dirType;
        public oclLightPositionType posType;
        /// <summary>
        /// This 64-bit count is copied without narrowing, so ray counts above int range survive the
        /// conversion.
        /// </summary>
        public long raysCount;
        public int waveId;
        public float power;
        public int gridCols;
        public int gridRows;
        public int spectrumIndex;
        public int spectrumLength;
        /// <summary>
        /// The four cosine limits are rounded to float. A value such as 0.99999999 becomes exactly
        /// 1.0f, because the float spacing just below 1 is about 6e-8.
        /// </summary>
        public float cos_theta1_min;
        public float cos_theta1_max;
        public float cos_theta2_min;
        public float cos_theta2_max;
        public int iesIndex;
        public oclLightIESType iesType;
        public int imageIndex;

        public oclLightSource(OCLDouble.oclLightSource l)
        {
            objectID = l.objectID;
            index = l.index;
            dirType = l.dirType;
            posType = l.posType;
            raysCount = l.raysCount;
            waveId = l.waveId;
            power = (float)l.power;
            gridCols = l.gridCols;
            gridRows = l.gridRows;
            spectrumIndex = l.spectrumIndex;
            spectrumLength = l.spectrumLength;
            cos_theta1_min = (float)l.cos_theta1_min;
            cos_theta1_max = (float)l.cos_theta1_max;
            cos_theta2_min = (float)l.cos_theta2_min;
            cos_theta2_max = (float)l.cos_theta2_max;
            iesIndex = l.iesIndex;
            iesType = l.iesType;
            imageIndex = l.imageIndex;
        }
    }

    /// <summary>
    /// This struct has no converting constructor; oclRay fills it with an object initializer
    /// instead.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclDebugData
    {
        public float df0;
        public int di0;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclRay
    {
        public oclVector pos;
        public oclVector dir;
        public float flux;
        public int waveId;
        public int lightSourceIndex;
        public oclRayStatus status;
        public int medID;
        public int objectID;
        public int srcID;
        public int propT;
        public int gen;
        public int rayID;
        public oclDebugData debugData;

        /// <summary>
        /// Converts both vectors through oclVector and narrows flux. The integer and enum fields
        /// are copied unchanged, and the debug data is rebuilt inline.
        /// </summary>
        public oclRay(OCLDouble.oclRay r)
        {
            pos = new oclVector(r.pos);
            dir = new oclVector(r.dir);
            flux = (float)r.flux;
            waveId = r.waveId;
            lightSourceIndex = r.lightSourceIndex;
            status = r.status;
            medID = r.medID;
            objectID = r.objectID;
            srcID = r.srcID;
            propT = r.propT;
            gen = r.gen;
            rayID = r.rayID;
            // df0 is narrowed to float and di0 is copied, mirroring what a converting constructor
            // would do.
            debugData = new oclDebugData { df0 = (float)r.debugData.df0, di0 = r.debugData.di0 };
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclRayTracerGlobalProperties
    {
        /// <summary>
        /// Holds only ints, so it needs no precision conversion and has no converting constructor.
        /// </summary>
        public int MaxRayGeneration;
        public int DeadAfter;
        public int propagationMechanism;
    }
}
