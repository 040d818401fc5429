using System;
using System.Runtime.InteropServices;

namespace RayTracerOpenCL
{
    // Enums shared by the double and the float layouts. Each is stored as a 32-bit int in the
    // structs below, so the kernel reads them as int.

    public enum oclGeometryType
    {
        PLANE = 0,
        SPHERE = 1,
        CONICOID = 2,
        TRUNCATED_CONE = 3,
        EDGE_FILL = 4,
        EXTRUDED_EDGE_FILL = 5,
        REVOLVED_EDGE_FILL = 6,
        TORUS = 7,
        LENS_ARRAY = 8,
        ASPHERE = 9,
        TRI_MESH = 10,
        // a face that takes no part (the dropped twin of two touching faces)
        GEOMETRY_NONE = 11
    }

    /// <summary>
    /// Same values as RayTracerData.ApertureType, so an Aperture converts by a cast.
    /// </summary>
    public enum oclApertureType
    {
        NONE = 0,
        HEXAGON = 1,
        RECTANGLE = 2,
        ELLIPSE = 3
    }

    public enum oclLightPositionType
    {
        POINT = 0,
        GRID = 1,
        RANDOM = 2,
        GRIDRANDOM = 3,
        CIRCLEGRID = 4,
        CIRCLERANDOM = 5,
        CIRCLEGRIDRANDOM = 6,
        ELLIPSEGRID = 7,
        ELLIPSERANDOM = 8,
        ELLIPSEGRIDRANDOM = 9,
        IMAGE = 10
    }

    /// <summary>
    /// Angular distribution of the rays leaving a light source. The cos_theta limits of the source
    /// bound the cone (CONST: the fixed direction is the source's local z axis).
    /// </summary>
    public enum oclLightDistributionType
    {
        CONST = 0,
        ISOTROPIC = 1,
        LAMBERTIAN = 2,
        RECTANGULAR_ISOTROPIC = 3,
        RECTANGULAR_LAMBERTIAN = 4,
        RECTANGULAR_BEAM = 5,
        RECTANGULAR_TRUEBEAM = 6,
        IES = 7,
        LASER_BEAM = 8,
        // the add-in's own (CPU simulation) distributions; a GPU scene never carries them
        GAUSSIAN = 9,
        Spectrophotometer = 10,
        customBitmapAndChooseStartPointsInPrecalc = 11
    }

    public enum oclLightIESType
    {
        NONE = 0
    }

    /// <summary>
    /// Same values as RayTracerData.MediumType.
    /// </summary>
    public enum oclMediumType
    {
        mMonochromatic = 0,
        mDispersive = 1
    }

    /// <summary>
    /// BARE: an uncoated surface, reflection and transmission by the Fresnel equations.
    /// CONSTANT: fixed reflectance r and transmittance t, the rest is absorbed.
    /// </summary>
    public enum oclCoatingType
    {
        BARE = 0,
        CONSTANT = 1
    }

    /// <summary>
    /// A bound is either a surface or an edge loop that clips its object (sign +1 keeps the side
    /// the surface faces, -1 the other side), or a logical operation joining the two entries before
    /// it in the postfix list; id then holds the oclLogicalOperation.
    /// </summary>
    public enum oclBoundEntityType
    {
        Surface = 0,
        EdgeLoop = 1,
        LogicalOperation = 2
    }

    public enum oclLogicalOperation
    {
        And = 0
    }

    /// <summary>
    /// Positive: the ray is still traced; negative: its last report; 0: an unused slot.
    /// </summary>
    public enum oclRayStatus
    {
        STATUS_INACTIVE = 0,
        processingStarted = 1,
        ProcessingInProgressSimulation = 2,
        hitObject = 3,
        bouncedNotHit = 4,
        hitBackface = 5,
        rayMissedWorldSize = 6,
        traceEvaluatedToBlack = 7,
        NDebugData = -1,
        NRayMissedWorldSize = -2,
        NTraceEvaluatedToBlack = -3,
        NOpticalInformationNotAvailable = -4,
        NNotASimulationRay = -5,
        NHitDetector = -6
    }

    /// <summary>
    /// Slots of the simulation parameter int array (19 on the OpenCL device, 20 on the CUDA
    /// device; only CUDA sets the polarisation type).
    /// </summary>
    public enum SimulationParametersInt
    {
        RaysPerKernel = 0,
        GridNumColumns = 1,
        GridNumRows = 2,
        GridOffset_LowPart = 3,
        GridOffset_HighPart = 4,
        OffsetRayId = 5,
        PhysicalObjectCount = 6,
        WavesCount = 7,
        LightSourceLightSourceId = 8,
        LightSourcePhysicalObjectId = 9,
        LightSourcePositionType = 10,
        LightSourceDirectionType = 11,
        LightSourceIESIndex = 12,
        LightSourceIESType = 13,
        LightSourceImageIndex = 14,
        SpectrumIndex = 15,
        SpectrumLength = 16,
        StepBasedSim_SpectrumId = 17,
        LightSourcePolType = 18
    }

    /// <summary>
    /// Slots of the simulation parameter float array (13 on the OpenCL device; the CUDA device
    /// appends the polarisation as slots 13 to 16).
    /// </summary>
    public enum SimulationParametersFloat
    {
        LightSourceCosTheta1Min = 0,
        LightSourceCosTheta1Max = 1,
        LightSourceCosTheta2Min = 2,
        LightSourceCosTheta2Max = 3,
        LightSourcePhysicalObjectApertureX = 4,
        LightSourcePhysicalObjectApertureY = 5,
        LightSourcePhysicalObjectApertureMajorAxisAngle = 6,
        LightSourcePower = 7,
        LightSourcePowerPerRay = 8,
        LightSourceIESFactor = 9,
        LightSourcePatternOffsetX = 10,
        LightSourcePatternOffsetY = 11,
        LightSourcePatternOffsetZ = 12,
        LightSourcePolAxisX = 13,
        LightSourcePolAxisY = 14,
        LightSourcePolAxisZ = 15,
        LightSourcePolDegree = 16
    }

    /// <summary>
    /// Slots of the generation parameter array (2).
    /// </summary>
    public enum GenerationParamId
    {
        LightSourceId = 0,
        RayIdOffset = 1
    }

    /// <summary>
    /// Slots of the normalise parameter array (5, the last one unused) read by the Pixel_* kernels.
    /// </summary>
    public enum NormalizeParamId
    {
        MaxFluxValue = 0,
        MaxColorValue = 1,
        Offset = 2,
        ScaleValue = 3
    }

    /// <summary>
    /// Slots of the size check (TestData.GetHostTypes): slot 0 carries the count, the others one size each.
    /// </summary>
    public enum EOclDataTypes
    {
        ArgumentIndex = 0,
        oclAffine = 1,
        oclAperture = 2,
        Int32_3 = 3,
        oclBoundEntity = 4,
        oclBox = 5,
        oclCoating = 6,
        Int32_7 = 7,
        oclDebugData = 8,
        oclDetector = 9,
        oclGeometry = 10,
        Int32_11 = 11,
        Int32_12 = 12,
        oclLightSource = 13,
        oclMatrix = 14,
        oclMedium = 15,
        Single_16 = 16,
        oclPhysicalInterface = 17,
        oclPhysicalObject = 18,
        Int32_19 = 19,
        oclRay = 20,
        Int32_21 = 21,
        oclRayTracerGlobalProperties = 22,
        oclSurfaceGeometry = 23,
        oclVector = 24,
        Single_25 = 25
    }

    /// <summary>
    /// Slots of the offset check (TestData.GetHostOffsets): slot 0 carries the count, the others one field offset each.
    /// </summary>
    public enum EOclFieldOffsets
    {
        ArgumentIndex = 0,
        oclAffine_m = 1,
        oclAffine_mi = 2,
        oclAffine_rotated = 3,
        oclAffine_transformed = 4,
        oclAperture_ap_x = 5,
        oclAperture_ap_y = 6,
        oclAperture_obscuration = 7,
        oclAperture_decenter_x = 8,
        oclAperture_decenter_y = 9,
        oclAperture_type = 10,
        oclAperture_majorAxisAngle = 11,
        oclBoundEntity_sgeometry = 12,
        oclBoundEntity_id = 13,
        oclBoundEntity_obType = 14,
        oclBoundEntity_sign = 15,
        oclBoundEntity_obId = 16,
        oclBox_minExtents = 17,
        oclBox_maxExtents = 18,
        oclBox_empty = 19,
        oclCoating_r = 20,
        oclCoating_t = 21,
        oclCoating_type = 22,
        oclDetector_index = 23,
        oclDetector_indexImage = 24,
        oclDetector_width = 25,
        oclDetector_height = 26,
        oclDetector_flux = 27,
        oclDetector_xMin = 28,
        oclDetector_xMax = 29,
        oclDetector_yMin = 30,
        oclDetector_yMax = 31,
        oclDetector_P = 32,
        oclDetector_ex = 33,
        oclDetector_ey = 34,
        oclGeometry_aperture = 35,
        oclGeometry_index = 36,
        oclGeometry_type = 37,
        oclGeometry_geoParametersIndex = 38,
        oclGeometry_geoParametersCount = 39,
        oclLightSource_objectID = 40,
        oclLightSource_index = 41,
        oclLightSource_dirType = 42,
        oclLightSource_posType = 43,
        oclLightSource_raysCount = 44,
        oclLightSource_waveId = 45,
        oclLightSource_power = 46,
        oclLightSource_gridCols = 47,
        oclLightSource_gridRows = 48,
        oclLightSource_spectrumIndex = 49,
        oclLightSource_spectrumLength = 50,
        oclLightSource_cos_theta1_min = 51,
        oclLightSource_cos_theta1_max = 52,
        oclLightSource_cos_theta2_min = 53,
        oclLightSource_cos_theta2_max = 54,
        oclLightSource_iesIndex = 55,
        oclLightSource_iesType = 56,
        oclLightSource_imageIndex = 57,
        oclMedium_index = 58,
        oclMedium_type = 59,
        oclMedium_n = 60,
        oclMedium_k = 61,
        oclPhysicalInterface_medium1ID = 62,
        oclPhysicalInterface_medium2ID = 63,
        oclPhysicalInterface_coating = 64,
        oclPhysicalInterface_propMechanism = 65,
        oclPhysicalInterface_scatteringWeight = 66,
        oclPhysicalObject_surfaceGeometry = 67,
        oclPhysicalObject_physicalInterface = 68,
        oclPhysicalObject_detectorID = 69,
        oclPhysicalObject_index = 70,
        oclPhysicalObject_boundsStartId = 71,
        oclPhysicalObject_boundsLength = 72,
        oclRay_pos = 73,
        oclRay_dir = 74,
        oclRay_flux = 75,
        oclRay_waveId = 76,
        oclRay_lightSourceIndex = 77,
        oclRay_status = 78,
        oclRay_medID = 79,
        oclRay_objectID = 80,
        oclRay_srcID = 81,
        oclRay_propT = 82,
        oclRay_gen = 83,
        oclRay_rayID = 84,
        oclRay_debugData = 85,
        oclRay_debugData_df0 = 86,
        oclRay_debugData_di0 = 87,
        oclRayTracerGlobalProperties_MaxRayGeneration = 88,
        oclRayTracerGlobalProperties_DeadAfter = 89,
        oclRayTracerGlobalProperties_propagationMechanism = 90,
        oclSurfaceGeometry_transformation = 91,
        oclSurfaceGeometry_geometry = 92,
        oclSurfaceGeometry_localBox = 93
    }

    /// <summary>
    /// How Pixel_AdjustDetectorData finds the value that maps to full brightness.
    /// </summary>
    public enum MaxValueMethod
    {
        Classic = 0,
        Hardcoded = 1,
        ShiftToWhite = 2,
        Scale = 3
    }
}

namespace RayTracerOpenCL.OCLDouble
{
    // Host copies of the device structs (double precision). The fields and their order are fixed
    // by TestData: the kernel declares the same structs with plain scalar members (no double4,
    // whose 32-byte alignment would shift the offsets), and CheckDataTypesSize/CheckFieldOffsets
    // compare both sides at start.

    /// <summary>
    /// A point (w = 1) or a direction (w = 0).
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclVector
    {
        public double x;
        public double y;
        public double z;
        public double w;

        public oclVector(double x, double y, double z, double w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public oclVector(oclVector v) : this(v.x, v.y, v.z, v.w) { }

        public double this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    case 3: return w;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (i)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    case 3: w = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public void Set(oclVector v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
            w = v.w;
        }

        public static oclVector operator +(oclVector a, oclVector b)
        {
            return new oclVector(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
        }

        public static oclVector operator -(oclVector a, oclVector b)
        {
            return new oclVector(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);
        }

        public override string ToString()
        {
            return String.Format("({0}, {1}, {2}, {3})", x, y, z, w);
        }
    }

    /// <summary>
    /// 4x4 matrix stored row by row: m0..m3 is the first row, the translation sits in m3, m7, m11.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclMatrix
    {
        public double m0, m1, m2, m3;
        public double m4, m5, m6, m7;
        public double m8, m9, m10, m11;
        public double m12, m13, m14, m15;

        public double this[int row, int col]
        {
            get { return this[row * 4 + col]; }
            set { this[row * 4 + col] = value; }
        }

        private double this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0: return m0; case 1: return m1; case 2: return m2; case 3: return m3;
                    case 4: return m4; case 5: return m5; case 6: return m6; case 7: return m7;
                    case 8: return m8; case 9: return m9; case 10: return m10; case 11: return m11;
                    case 12: return m12; case 13: return m13; case 14: return m14; case 15: return m15;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (i)
                {
                    case 0: m0 = value; break; case 1: m1 = value; break; case 2: m2 = value; break; case 3: m3 = value; break;
                    case 4: m4 = value; break; case 5: m5 = value; break; case 6: m6 = value; break; case 7: m7 = value; break;
                    case 8: m8 = value; break; case 9: m9 = value; break; case 10: m10 = value; break; case 11: m11 = value; break;
                    case 12: m12 = value; break; case 13: m13 = value; break; case 14: m14 = value; break; case 15: m15 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public static oclMatrix operator *(oclMatrix a, oclMatrix b)
        {
            oclMatrix r = new oclMatrix();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++)
                        s += a[i, k] * b[k, j];
                    r[i, j] = s;
                }
            return r;
        }

        public static oclVector operator *(oclMatrix a, oclVector v)
        {
            oclVector r = new oclVector();
            for (int i = 0; i < 4; i++)
                r[i] = a[i, 0] * v.x + a[i, 1] * v.y + a[i, 2] * v.z + a[i, 3] * v.w;
            return r;
        }

        /// <summary>
        /// Inverse by Gauss-Jordan elimination with partial pivoting; throws for a singular matrix.
        /// </summary>
        public oclMatrix GetInverted()
        {
            double[,] a = new double[4, 8];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                    a[i, j] = this[i, j];
                a[i, 4 + i] = 1;
            }
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++)
                    if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
                if (a[p, c] == 0)
                    throw new Exception("Matrix is singular.");
                for (int j = 0; j < 8; j++)
                {
                    double t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t;
                }
                double d = a[c, c];
                for (int j = 0; j < 8; j++) a[c, j] /= d;
                for (int r = 0; r < 4; r++)
                {
                    if (r == c || a[r, c] == 0) continue;
                    double f = a[r, c];
                    for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j];
                }
            }
            oclMatrix inv = new oclMatrix();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    inv[i, j] = a[i, 4 + j];
            return inv;
        }

        public override string ToString()
        {
            return String.Format("[{0} {1} {2} {3}; {4} {5} {6} {7}; {8} {9} {10} {11}; {12} {13} {14} {15}]",
                m0, m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, m11, m12, m13, m14, m15);
        }
    }

    /// <summary>
    /// m maps local to scene coordinates, mi back. rotated: m is more than a translation;
    /// transformed: m is not the identity.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclAffine
    {
        public oclMatrix m;
        public oclMatrix mi;
        public short rotated;
        public short transformed;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclAperture
    {
        /// <summary>Half-widths (rectangle, hexagon) or semi-axes (ellipse).</summary>
        public double ap_x;
        public double ap_y;
        public double obscuration;
        public double decenter_x;
        public double decenter_y;
        public oclApertureType type;
        public double majorAxisAngle;

        public oclAperture(RayTracerData.Aperture aperture)
        {
            ap_x = aperture.AX;
            ap_y = aperture.AY;
            obscuration = aperture.Obscuration;
            decenter_x = aperture.DX;
            decenter_y = aperture.DY;
            type = (oclApertureType)aperture.Type;
            majorAxisAngle = 0;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclBox
    {
        public oclVector minExtents;
        public oclVector maxExtents;
        public int empty;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclCoating
    {
        public double r;
        public double t;
        public oclCoatingType type;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclMedium
    {
        public int index;
        public oclMediumType type;
        /// <summary>Refractive index and extinction coefficient.</summary>
        public double n;
        public double k;
    }

    /// <summary>
    /// What happens where a ray meets an object: medium1ID lies on the side the surface normal
    /// points away from, medium2ID on the side it points to.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclPhysicalInterface
    {
        public int medium1ID;
        public int medium2ID;
        public oclCoating coating;
        /// <summary>Value of GeometryDefinitions.Coating.PropagationMechanismEnum.</summary>
        public int propMechanism;
        public double scatteringWeight;
    }

    /// <summary>
    /// A geometry reads its geoParametersCount values from the scene's parameter list, starting at
    /// geoParametersIndex.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclGeometry
    {
        public oclAperture aperture;
        public int index;
        public oclGeometryType type;
        public int geoParametersIndex;
        public int geoParametersCount;

        public oclGeometry(oclGeometryType type, oclAperture aperture, int geoParametersIndex, int geoParametersCount)
        {
            this.aperture = aperture;
            this.index = 0;
            this.type = type;
            this.geoParametersIndex = geoParametersIndex;
            this.geoParametersCount = geoParametersCount;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclSurfaceGeometry
    {
        public oclAffine transformation;
        public oclGeometry geometry;
        /// <summary>Bounding box in scene coordinates (FixSceneIfNecessary fills it).</summary>
        public oclBox localBox;

        public oclSurfaceGeometry(oclGeometry geometry, oclAffine transformation, oclBox localBox)
        {
            this.transformation = transformation;
            this.geometry = geometry;
            this.localBox = localBox;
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

        public oclBoundEntity(oclLogicalOperation operation)
        {
            sgeometry = default(oclSurfaceGeometry);
            id = (int)operation;
            obType = oclBoundEntityType.LogicalOperation;
            sign = 1;
            obId = 0;
        }
    }

    /// <summary>
    /// A surface of the scene. detectorID is -1 unless the surface is a detector; its bounds are
    /// bounds[boundsStartId .. boundsStartId + boundsLength - 1] of the scene.
    /// </summary>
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

        public oclPhysicalObject(int index, oclSurfaceGeometry surfaceGeometry, oclPhysicalInterface physicalInterface, int detectorID)
        {
            this.surfaceGeometry = surfaceGeometry;
            this.physicalInterface = physicalInterface;
            this.detectorID = detectorID;
            this.index = index;
            this.boundsStartId = 0;
            this.boundsLength = 0;
        }
    }

    /// <summary>
    /// A detector of width x height pixels on the plane object whose detectorID is its index.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclDetector
    {
        public int index;
        public int indexImage;
        public int width;
        public int height;
        public double flux;
        public double xMin;
        public double xMax;
        public double yMin;
        public double yMax;
        public oclVector P;
        public oclVector ex;
        public oclVector ey;
    }

    /// <summary>
    /// A light source on the plane object objectID. spectrumIndex/spectrumLength select a range of
    /// (wave index, intensity) pairs in the scene's spectrum list, counted in values.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclLightSource
    {
        public int objectID;
        public int index;
        public oclLightDistributionType dirType;
        public oclLightPositionType posType;
        public long raysCount;
        public int waveId;
        public double power;
        public int gridCols;
        public int gridRows;
        public int spectrumIndex;
        public int spectrumLength;
        public double cos_theta1_min;
        public double cos_theta1_max;
        public double cos_theta2_min;
        public double cos_theta2_max;
        public int iesIndex;
        public oclLightIESType iesType;
        public int imageIndex;

        public oclLightSource(int objectID, int index, oclLightPositionType posType, oclLightDistributionType dirType,
            long raysCount, double power, int spectrumIndex, int spectrumLength, int gridCols, int gridRows,
            double cos_theta1_min, double cos_theta1_max, double cos_theta2_min, double cos_theta2_max,
            int iesIndex, oclLightIESType iesType, int imageIndex)
        {
            this.objectID = objectID;
            this.index = index;
            this.dirType = dirType;
            this.posType = posType;
            this.raysCount = raysCount;
            this.waveId = 0;
            this.power = power;
            this.gridCols = gridCols;
            this.gridRows = gridRows;
            this.spectrumIndex = spectrumIndex;
            this.spectrumLength = spectrumLength;
            this.cos_theta1_min = cos_theta1_min;
            this.cos_theta1_max = cos_theta1_max;
            this.cos_theta2_min = cos_theta2_min;
            this.cos_theta2_max = cos_theta2_max;
            this.iesIndex = iesIndex;
            this.iesType = iesType;
            this.imageIndex = imageIndex;
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclDebugData
    {
        public double df0;
        public int di0;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclRay
    {
        public oclVector pos;
        public oclVector dir;
        public double flux;
        public int waveId;
        public int lightSourceIndex;
        public oclRayStatus status;
        /// <summary>Medium the ray travels in.</summary>
        public int medID;
        /// <summary>Object last hit (-1: none).</summary>
        public int objectID;
        /// <summary>Light source the ray started from.</summary>
        public int srcID;
        /// <summary>Times the ray has been propagated.</summary>
        public int propT;
        /// <summary>Generation (0 for a ray from a source).</summary>
        public int gen;
        public int rayID;
        public oclDebugData debugData;

        public oclRay(OCLFloat.oclRay r)
        {
            pos = new oclVector(r.pos.x, r.pos.y, r.pos.z, r.pos.w);
            dir = new oclVector(r.dir.x, r.dir.y, r.dir.z, r.dir.w);
            flux = r.flux;
            waveId = r.waveId;
            lightSourceIndex = r.lightSourceIndex;
            status = r.status;
            medID = r.medID;
            objectID = r.objectID;
            srcID = r.srcID;
            propT = r.propT;
            gen = r.gen;
            rayID = r.rayID;
            debugData = new oclDebugData { df0 = r.debugData.df0, di0 = r.debugData.di0 };
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct oclRayTracerGlobalProperties
    {
        public int MaxRayGeneration;
        public int DeadAfter;
        public int propagationMechanism;
    }
}
