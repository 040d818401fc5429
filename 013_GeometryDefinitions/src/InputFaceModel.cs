/*
 * Describes a face of the model as serializable data: a Face combines an analytic surface (a
 * FaceGeometry subclass), its boundary curves, optional optical properties and a triangle mesh
 * with edge-loop strokes exposed through the IFacePolygons and IEdgeloopStrokes interfaces.
 * Geometry holds the shared kind enums and static rounding helpers. FaceGeometry and CurveGeometry
 * are abstract bases whose XmlInclude attributes let XmlSerializer write and read the concrete
 * subclasses through base-typed properties. Each concrete surface starts with its own GeometryType
 * value, so the kind travels with the data, while NoGeometry returns constant values and ignores
 * writes. No geometry is computed here; other code fills these objects and reads them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GeometryDefinitions
{
    /// <summary>
    /// Assembly.IsValidForOCL walks Part.Faces and treats a face as a source or a detector only
    /// when OpticalProperties is non-null and its LightSource or Detector member is set. A face
    /// with null OpticalProperties therefore counts as neither.
    /// </summary>
    [Serializable()]
    public class Face : IExportedObject, IFacePolygons, IEdgeloopStrokes
    {
        /// <summary>
        /// This is a public field, not a property, and XmlSerializer writes public fields too, so
        /// it is part of the serialized face. It stays UNDEFINED until something assigns it.
        /// </summary>
        public Coating.PropagationMechanismEnum PropagationMechanism = Coating.PropagationMechanismEnum.UNDEFINED;
        /// <summary>The face is traced as its triangle mesh (VertexCoords), whatever its geometry.</summary>
        public bool ForceMesh = false;
        /// <summary>Material outside the face (a cladding), -1 for the surrounding medium.</summary>
        public int OuterMaterialID = -1;
        /// <summary>Surface interactions a ray may take in the scene of this face; 0 leaves the default.</summary>
        public int SurfaceLimit = 0;

        /// <summary>
        /// Starts as an empty list rather than null, so a new face can be enumerated or added to at
        /// once; a null assigned through the setter is kept as is.
        /// </summary>
        private List<CurveGeometry> _boundaries = new List<CurveGeometry>();
        /// <summary>
        /// Items are typed as the abstract CurveGeometry, so each concrete curve must appear in
        /// CurveGeometry's XmlInclude list to serialize.
        /// </summary>
        public List<CurveGeometry> Boundaries
        {
            get { return _boundaries; }
            set { _boundaries = value; }
        }

        /// <summary>
        /// No initializer, so a new Face has a null Geometry until one is assigned. NoGeometry
        /// exists for a face that has no surface but still needs an object here.
        /// </summary>
        private FaceGeometry _geometry;
        public FaceGeometry Geometry
        {
            get { return _geometry; }
            set { _geometry = value; }
        }

        /// <summary>
        /// Null is the state the source and detector checks read as "neither"; assigning an object
        /// here is what marks the face as optical.
        /// </summary>
        private OpticalProperties _opticalProperties = null;
        public OpticalProperties OpticalProperties
        {
            get { return _opticalProperties; }
            set { _opticalProperties = value; }
        }

        /// <summary>
        /// Defaults to an empty string, not null.
        /// </summary>
        private string _idAttribute = "";

        public string IdAttribute
        {
            get { return _idAttribute; }
            set { _idAttribute = value; }
        }

        #region IFacedPolygons Members
        /// <summary>
        /// Null until a mesh is attached; ForceMesh makes the face be traced from this array
        /// instead of its analytic Geometry.
        /// </summary>
        private double[] vertexCoords = null;
        public double[] VertexCoords
        {
            get { return vertexCoords; }
            set { vertexCoords = value; }
        }

        private double[] vertexNormals = null;
        public double[] VertexNormals
        {
            get { return vertexNormals; }
            set { vertexNormals = value; }
        }

        /// <summary>
        /// Defaults to 0, matching the null index and coordinate arrays of a face without a mesh.
        /// </summary>
        private int polygonCount = 0;
        public int PolygonCount
        {
            get { return polygonCount; }
            set { polygonCount = value; }
        }

        private int[] vertexIndices = null;
        public int[] VertexIndices
        {
            get { return vertexIndices; }
            set { vertexIndices = value; }
        }
        #endregion

        #region IEdgeloopStrokes Members
        /// <summary>
        /// Unlike Boundaries, this list starts null, so readers must expect null and not only an
        /// empty list.
        /// </summary>
        private List<double[]> edgeloopStrokes = null;
        public List<double[]> EdgeloopStrokes
        {
            get { return edgeloopStrokes; }
            set { edgeloopStrokes = value; }
        }
        #endregion
    }


    /// <summary>
    /// Not serializable and never instantiated here; it only groups the kind enums and the static
    /// Round helpers used across the model.
    /// </summary>
    public class Geometry
    {
        /// <summary>
        /// Number of decimal places used by both Round overloads. Math.Round accepts 0 to 15
        /// digits, so a value above 15 makes both overloads throw.
        /// </summary>
        private static int iPrecision = 12;
        /// <summary>
        /// Overwrites each element in place with its value rounded to 12 decimals. Example: 0.1 +
        /// 0.2 gives 0.30000000000000004, which becomes 0.3. Math.Round rounds exact midpoints to
        /// the even digit by default. A null array throws at value.Length; an empty array is left
        /// unchanged.
        /// </summary>
        public static void Round(ref double[] value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = Math.Round(value[i], iPrecision);
            }
        }

        /// <summary>
        /// Scalar form of the same rounding, written back through ref. Example: 1.0000000000004
        /// becomes 1.0, because the 4 lies beyond the twelfth decimal.
        /// </summary>
        public static void Round(ref double value)
        {
            value = Math.Round(value, iPrecision);
        }

        //see these page: 
        // http://msdn.microsoft.com/en-us/library/system.enum.aspx
        public enum CurveTypesEnum 
        {
            /// <summary>
            /// As the first member, Unknown is the enum's zero value and so the default of an unset
            /// CurveTypesEnum.
            /// </summary>
            Unknown,
            Line,
            LineSegment,
            Circle,
            CircularArc,
            EllipseFull,
            EllipticalArc,
            BSpline,
            Polyline
        }

        /// <summary>
        /// Both Unknown (the zero default) and None exist. NoGeometry reports None, so a face
        /// without a surface is told apart from an unset kind.
        /// </summary>
        public enum FaceTypesEnum 
        {
            Unknown,
            Plane,
            Cylinder,
            EllipticalCylinder,
            Cone,
            EllipticalCone,
            Torus,
            Sphere,
            BSpline,
            /// <summary>
            /// Reported by LensArrayPlane, which overrides the Plane value it inherits.
            /// </summary>
            LensArrayPlane,
            None
        }

        /// <summary>
        /// Has no Unknown member, so default(FeatureTypesEnum) is Extrusion. The feature classes
        /// return their kind as a constant instead of storing it.
        /// </summary>
        public enum FeatureTypesEnum
        {
            Extrusion,
            Revolution,
            OffAxisParabola,
            AsphereFeature
        }
    }


    /// <summary>
    /// XmlSerializer can only write or read a Face.Geometry whose runtime type appears in this
    /// XmlInclude list, including LensArrayPlane, which derives from Plane. A new subclass must be
    /// added here or serialization of a face that uses it fails.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(Plane))]
    [XmlInclude(typeof(Cylinder))]
    [XmlInclude(typeof(EllipticalCylinder))]
    [XmlInclude(typeof(Cone))]
    [XmlInclude(typeof(EllipticalCone))]
    [XmlInclude(typeof(Torus))]
    [XmlInclude(typeof(Sphere))]
    [XmlInclude(typeof(BSplineFace))]
    [XmlInclude(typeof(NoGeometry))]
    [XmlInclude(typeof(LensArrayPlane))]
    public abstract class FaceGeometry
    {
        /// <summary>
        /// Every subclass declares its own backing fields for these three members; the base class
        /// holds no state.
        /// </summary>
        public abstract Geometry.FaceTypesEnum GeometryType { get; set; }
        public abstract double[] Normal_Absolute { get; set; }
        public abstract double[] PointOnFace { get; set; }
    }

    /// <summary>
    /// RootPoint and Normal are stored apart from the inherited PointOnFace and Normal_Absolute.
    /// Nothing in this class keeps the two pairs consistent; each is set on its own.
    /// </summary>
    [Serializable()]
    public class Plane : FaceGeometry
    {

        /// <summary>
        /// The setter lets deserialization restore the stored kind and lets LensArrayPlane replace
        /// the Plane default.
        /// </summary>
        private Geometry.FaceTypesEnum _geometryType = Geometry.FaceTypesEnum.Plane;
        public override Geometry.FaceTypesEnum GeometryType { get { return _geometryType; } set { _geometryType = value; } }

        /// <summary>
        /// Arrays default to empty, not null, here and in the other surface classes.
        /// </summary>
        private double[] _rootPoint = new double[0];
        public double[] RootPoint
        {
            get { return _rootPoint; }
            set { _rootPoint = value; }
        }

        private double[] _normal = new double[0];

        public double[] Normal
        {
            get { return _normal; }
            set { _normal = value; }
        }

        private double[] _normal_Absolute = new double[0];

        public override double[] Normal_Absolute
        {
            get { return _normal_Absolute; }
            set { _normal_Absolute = value; }
        }

        private double[] _pointOnFace = new double[0];

        public override double[] PointOnFace
        {
            get { return _pointOnFace; }
            set { _pointOnFace = value; }
        }
        
    }

    /// <summary>
    /// A planar face type that supposed to be an optic array face.
    /// </summary>
    [Serializable()]
    public class LensArrayPlane : Plane
    {
        /// <summary>
        /// Field initializers run before constructor bodies, so Plane's initializer first sets
        /// Plane and this body then replaces it with LensArrayPlane. XmlSerializer needs this
        /// public parameterless constructor to create instances.
        /// </summary>
        public LensArrayPlane()
        {
            this.GeometryType = Geometry.FaceTypesEnum.LensArrayPlane;
        }

        /// <summary>
        /// Copies the four array references, not their contents, so the new object and basePlane
        /// share the same arrays and element changes show in both. The lens values keep their
        /// defaults. A null basePlane throws on the first access.
        /// </summary>
        public LensArrayPlane(Plane basePlane)
        {
            //copy from base plane
            this.Normal = basePlane.Normal;
            this.Normal_Absolute = basePlane.Normal_Absolute;
            this.PointOnFace = basePlane.PointOnFace;
            this.RootPoint = basePlane.RootPoint;

            this.GeometryType = Geometry.FaceTypesEnum.LensArrayPlane;
        }

        /// <summary>
        /// Defaults here are 0.1 for both offsets and the radius and 0.05 for the sphere center
        /// offset. This class does not check any relation between them.
        /// </summary>
        private double _lensColumnOffset = 100e-3;

        public double LensColumnOffset
        {
            get { return _lensColumnOffset; }
            set { _lensColumnOffset = value; }
        }

        private double _lensRowOffset = 100e-3;

        public double LensRowOffset
        {
            get { return _lensRowOffset; }
            set { _lensRowOffset = value; }
        }

        private double _lensSphereCenterOffset = 50e-3;

        public double LensSphereCenterOffset
        {
            get { return _lensSphereCenterOffset; }
            set { _lensSphereCenterOffset = value; }
        }

        private double _lensRadius = 100e-3;

        public double LensRadius
        {
            get { return _lensRadius; }
            set { _lensRadius = value; }
        }

    }

    /// <summary>
    /// Radius defaults to 0 and both vectors to empty arrays; the values are only stored, never
    /// validated.
    /// </summary>
    [Serializable()]
    public class Cylinder : FaceGeometry
    {


        private Geometry.FaceTypesEnum _geometryType = Geometry.FaceTypesEnum.Cylinder;

        public override Geometry.FaceTypesEnum GeometryType
        {
            get
            {
                return _geometryType;
            }
            set
            {
                _geometryType = value;
            }
        }

        private double[] _basePoint = new double[0];
        public double[] BasePoint
        {
            get { return _basePoint; }
            set { _basePoint = value; }
        }

        private double[] _axisVector = new double[0];
        public double[] AxisVector
        {
            get { return _axisVector; }
            set { _axisVector = value; }
        }

        private double _radius = 0;
        public double Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        private double[] _normal_Absolute = new double[0];

        public override double[] Normal_Absolute
        {
            get { return _normal_Absolute; }
            set { _normal_Absolute = value; }
        }

        private double[] _pointOnFace = new double[0];

        public override double[] PointOnFace
        {
            get { return _pointOnFace; }
            set { _pointOnFace = value; }
        }


    }

    [Serializable()]
    public class EllipticalCylinder : FaceGeometry
    {


        private Geometry.FaceTypesEnum _geometryType = Geometry.FaceTypesEnum.EllipticalCylinder;

        public override Geometry.FaceTypesEnum GeometryType
        {
            get
            {
                return _geometryType;
            }
            set
            {
                _geometryType = value;
            }
        }

        private double[] _basePoint = new double[0];
        public double[] BasePoint
        {
            get { return _basePoint; }
            set { _basePoint = value; }
        }

        private double[] _axisVector = new double[0];
        public double[] AxisVector
        {
            get { return _axisVector; }
            set { _axisVector = value; }
        }

        private double[] _majorAxis = new double[0];
        public double[] MajorAxis
        {
            get { return _majorAxis; }
            set { _majorAxis = value; }
        }

        private double _minorMajorRatio = 0;
        public double MinorMajorRatio
        {
            get { return _minorMajorRatio; }
            set { _minorMajorRatio = value; }
        }

        private double[] _normal_Absolute = new double[0];

        public override double[] Normal_Absolute
        {
            get { return _normal_Absolute; }
            set { _normal_Absolute = value; }
        }

        private double[] _pointOnFace = new double[0];

        public override double[] PointOnFace
        {
            get { return _pointOnFace; }
            set { _pointOnFace = value; }
        }


    }

    /// <summary>
    /// IsExpanding defaults to true and HalfAngle to 0. EllipticalCone uses the same defaults.
    /// </summary>
    [Serializable()]
    public class Cone : FaceGeometry
    {
        private Geometry.FaceTypesEnum _geometryType = Geometry.FaceTypesEnum.Cone;

        public override Geometry.FaceTypesEnum GeometryType
        {
            get
            {
                return _geometryType;
            }
            set
            {
                _geometryType = value;
            }
        }

        private double[] _basePoint = new double[0];
        public double[] BasePoint
        {
            get { return _basePoint; }
            set { _basePoint = value; }
        }

        private double[] _axisVector = new double[0];
        public double[] AxisVector
        {
            get { return _axisVector; }
            set { _axisVector = value; }
        }

        private double _radius = 0;
        public double Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        private double _halfAngle = 0;
        public double HalfAngle
        {
            get { return _halfAngle; }
            set { _halfAngle = value; }
        }

        private bool _isExpanding = true;
        public bool IsExpanding
        {
            get { return _isExpanding; }
            set { _isExpanding = value; }
        }

        private double[] _normal_Absolute = new double[0];

        public override double[] Normal_Absolute
        {
            get { return _normal_Absolute; }
            set { _normal_Absolute = value; }
        }

        private double[] _pointOnFace = new double[0];

        public override double[] PointOnFace
        {
            get { return _pointOnFace; }
            set { _pointOnFace = value; }
        }


    }

    [Serializable()]
    public class EllipticalCone : FaceGeometry
    {
        private Geometry.FaceTypesEnum _geometryType = Geometry.FaceTypesEnum.EllipticalCone;

        public override Geometry.FaceTypesEnum GeometryType
        {
            get
            {
                return _geometryType;
            }
            set
            {
                _geometryType = value;
            }
        }

        private double[] _basePoint = new double[0];
        public double[] BasePoint
        {
            get { return _basePoint; }
            set { _basePoint = value; }
        }

        private double[] _axisVector = new double[0];
        public double[] AxisVector
        {
            get { return _axisVector; }
            set { _axisVector = value; }
        }

        private double[] _majorAxis = new double[0];
        public double[] MajorAxis
        {
            get { return _majorAxis; }
            set { _majorAxis = value; }
        }

        private double _minorMajorRatio = 0;
        public double MinorMajorRatio
        {
            get { return _minorMajorRatio; }
            set { _minorMajorRatio = value; }
        }

        private double _halfAngle = 0;
        public double HalfAngle
        {
            get { return _halfAngle; }
            set { _halfAngle = value; }
        }

        private bool _isExpanding = true;
        public bool IsExpanding
        {
            get { return _isExpanding; }
            set { _isExpanding = value; }
        }

        private double[] _normal_Absolute = new double[0];

        public override double[] Normal_Absolute
        {
            get { return _normal_Absolute; }
            set { _normal_Absolute = value; }
        }

        private double[] _pointOnFace = new double[0];

        public override double[] PointOnFace
        {
            get { return _pointOnFace; }
            set { _pointOnFace = value; }
        }


    }

    [Serializable()]
    public class Torus : FaceGeometry
    {
        private Geometry.FaceTypesEnum _geometryType = Geometry.FaceTypesEnum.Torus;

        public override Geometry.FaceTypesEnum GeometryType
        {
            get
            {
                return _geometryType;
            }
            set
            {
                _geometryType = value;
            }
        }

        private double[] _centerPoint = new double[0];
        public double[] CenterPoint
        {
            get { return _centerPoint; }
            set { _centerPoint = value; }
        }

        private double[] _axisVector = new double[0];
        public double[] AxisVector
        {
            get { return _axisVector; }
            set { _axisVector = value; }
        }

        private double _majorRadius = 0;
        public double MajorRadius
        {
            get { return _majorRadius; }
            set { _majorRadius = value; }
        }

        private double _minorRadius = 0;
        public double MinorRadius
        {
            get { return _minorRadius; }
            set { _minorRadius = value; }
        }

        private double[] _normal_Absolute = new double[0];

        public override double[] Normal_Absolute
        {
            get { return _normal_Absolute; }
            set { _normal_Absolute = value; }
        }

        private double[] _pointOnFace = new double[0];

        public override double[] PointOnFace
        {
            get { return _pointOnFace; }
            set { _pointOnFace = value; }
        }

    }

    [Serializable()]
    public class Sphere : FaceGeometry
    {
        private Geometry.FaceTypesEnum _geometryType = Geometry.FaceTypesEnum.Sphere;

        public override Geometry.FaceTypesEnum GeometryType
        {
            get
            {
                return _geometryType;
            }
            set
            {
                _geometryType = value;
            }
        }

        private double[] _centerPoint = new double[0];
        public double[] CenterPoint
        {
            get { return _centerPoint; }
            set { _centerPoint = value; }
        }

        private double _radius = 0;
        public double Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        private double[] _normal_Absolute = new double[0];

        public override double[] Normal_Absolute
        {
            get { return _normal_Absolute; }
            set { _normal_Absolute = value; }
        }

        private double[] _pointOnFace = new double[0];

        public override double[] PointOnFace
        {
            get { return _pointOnFace; }
            set { _pointOnFace = value; }
        }


    }

    /// <summary>
    /// Reports the BSpline kind. Poles, knots and weights are flat arrays that default to empty.
    /// </summary>
    [Serializable()]
    public class BSplineFace : FaceGeometry
    {
        private Geometry.FaceTypesEnum _geometryType = Geometry.FaceTypesEnum.BSpline;

        public override Geometry.FaceTypesEnum GeometryType
        {
            get
            {
                return _geometryType;
            }
            set
            {
                _geometryType = value;
            }
        }

        private double[] _poles = new double[0];
        public double[] Poles
        {
            get { return _poles; }
            set { _poles = value; }
        }

        private double[] _knotsU = new double[0];
        public double[] KnotsU
        {
            get { return _knotsU; }
            set { _knotsU = value; }
        }

        private double[] _knotsV = new double[0];
        public double[] KnotsV
        {
            get { return _knotsV; }
            set { _knotsV = value; }
        }

        private double[] _weights = new double[0];
        public double[] Weights
        {
            get { return _weights; }
            set { _weights = value; }
        }

        private double[] _normal_Absolute = new double[0];

        public override double[] Normal_Absolute
        {
            get { return _normal_Absolute; }
            set { _normal_Absolute = value; }
        }

        private double[] _pointOnFace = new double[0];

        public override double[] PointOnFace
        {
            get { return _pointOnFace; }
            set { _pointOnFace = value; }
        }


    }

    /// <summary>
    /// The face doesn't have any geometry
    /// </summary>
    [Serializable()]
    public class NoGeometry : FaceGeometry
    {
        /// <summary>
        /// Reports None rather than Unknown, marking a face that deliberately has no surface.
        /// </summary>
        private Geometry.FaceTypesEnum _geometryType = Geometry.FaceTypesEnum.None;
        public override Geometry.FaceTypesEnum GeometryType
        {
            get
            {
                return _geometryType;
            }
            set
            {
                _geometryType = value;
            }
        }


        /// <summary>
        /// Returns a new zero-filled array of length 3 on each read and discards every write.
        /// Changing the returned array has no effect on later reads, and a value read from XML is
        /// dropped.
        /// </summary>
        public override double[] PointOnFace
        {
            get
            {
                return new double[3];
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Returns a new {0, 0, 1} on each call, so callers always get a unit vector along the
        /// third axis. The setter does nothing, just as the one in PointOnFace does.
        /// </summary>
        public override double[] Normal_Absolute
        {
            get
            {
                //Faked normal
                double[] p = { 0, 0, 1 };
                return p;
            }
            set
            {
                //No-Op
            }
        }
        
    }





    /// <summary>
    /// The XmlInclude list serves the same purpose as the one on FaceGeometry: only the listed
    /// curve types can be stored in Face.Boundaries or in a feature profile and serialized.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(LineSegment))]
    [XmlInclude(typeof(Line))]
    [XmlInclude(typeof(CircularArc))]
    [XmlInclude(typeof(Circle))]
    [XmlInclude(typeof(Polyline))]
    [XmlInclude(typeof(EllipticalArc))]
    [XmlInclude(typeof(BSplineCurve))]
    [XmlInclude(typeof(EllipseFull))]
    public abstract class CurveGeometry
    {
        public abstract Geometry.CurveTypesEnum GeometryType { get; set; }
        
        /// <summary>
        /// XmlIgnore keeps this computed list out of the XML. Each subclass builds it from its own
        /// fields when it is read.
        /// </summary>
        [XmlIgnore()]
        public abstract List<double[]> Vertices { get; }
    }

    /// <summary>
    /// A line given by a root point and a direction vector, both empty arrays by default.
    /// </summary>
    [Serializable()]
    public class Line : CurveGeometry
    {
        private Geometry.CurveTypesEnum _geometryType = Geometry.CurveTypesEnum.Line;

        public override Geometry.CurveTypesEnum GeometryType
        {
            get
            {
                return _geometryType;
            }
            set
            {
                _geometryType = value;
            }
        }

        private double[] _rootPoint = new double[0];

        public double[] RootPoint
        {
            get { return _rootPoint; }
            set { _rootPoint = value; }
        }

        private double[] _direction = new double[0];

        public double[] Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }


        /// <summary>
        /// Builds a new one-element list on each read that holds the RootPoint array itself, not a
        /// copy. For a default Line that element is an empty array.
        /// </summary>
        public override List<double[]> Vertices
        {
            get { return new List<double[]>() { RootPoint }; }
        }
    }
}
