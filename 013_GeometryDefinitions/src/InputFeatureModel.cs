/*
 * Describes parametric solid features: extrusions, revolutions, off-axis parabolas and aspheres.
 * Like Face, each feature carries optical properties, an id, a triangle mesh and edge-loop strokes
 * through the shared interfaces. The XmlInclude list on Feature lets XmlSerializer store the four
 * concrete classes in a Part's Features list. Each subclass returns a constant FeatureType and
 * ignores writes to it, so the kind is fixed by the class and not by the data. Mesh and stroke
 * members start null in every subclass.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GeometryDefinitions
{
    /// <summary>
    /// Members are abstract instead of shared fields, so each subclass repeats the same backing
    /// storage. Adding or changing a member means editing all four classes.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(ExtrudeFeature))]
    [XmlInclude(typeof(RevolveFeature))]
    [XmlInclude(typeof(AsphereFeature))]
    [XmlInclude(typeof(OffAxisParabolaFeature))]
    public abstract class Feature : IExportedObject, IFacePolygons, IEdgeloopStrokes
    {
        /// <summary>
        /// The only state the base class holds; a public field that starts UNDEFINED, just as the
        /// one on Face does.
        /// </summary>
        public Coating.PropagationMechanismEnum PropagationMechanism = Coating.PropagationMechanismEnum.UNDEFINED;
        /// <summary>
        /// Settable so it can be part of the serialized form. Every subclass setter is empty, so a
        /// value read back from XML is discarded and the getter's constant wins.
        /// </summary>
        public abstract Geometry.FeatureTypesEnum FeatureType { get; set; }

        public abstract OpticalProperties OpticalProperties { get; set; }

        public abstract string IdAttribute { get; set; }

        #region IFacePolygons Members

        public abstract double[] VertexCoords { get; set; }

        public abstract double[] VertexNormals { get; set; }

        public abstract int PolygonCount { get; set; }

        public abstract int[] VertexIndices { get; set; }

        #endregion

        #region IEdgeloopStrokes Members
        public abstract List<double[]> EdgeloopStrokes { get; set; }
        #endregion
    }



    [Serializable()]
    public class ExtrudeFeature : Feature
    {
        /// <summary>
        /// Always reports Extrusion. The empty setter still gives XmlSerializer a read/write
        /// property, so the kind is written out but has no effect when read.
        /// </summary>
        public override Geometry.FeatureTypesEnum FeatureType { get { return Geometry.FeatureTypesEnum.Extrusion; } set { } }

        //A list of curves that make up the profile of this extruded feature. Note that the order
        //of these curves will be preserved and must be continuous. All the curves must be coplanar,
        //but they are not necessarily joined as a number of them may be disjoint and not a single
        //curve.
        private List<CurveGeometry> _profile;

        /// <summary>
        /// _profile has no initializer, so Profile is null on a new feature, unlike
        /// Face.Boundaries, which starts empty.
        /// </summary>
        public List<CurveGeometry> Profile
        {
            get { return _profile; }
            set { _profile = value; }
        }

        //A vector showing the direction and distance to extrude the profile curve(s).
        private double[] _direction = new double[0];
        public double[] Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>
        /// Defaults to null, not the empty string that Face uses, and the other feature classes do
        /// the same.
        /// </summary>
        private string _idAttribute;

        public override string IdAttribute
        {
            get { return _idAttribute; }
            set { _idAttribute = value; }
        }

        private OpticalProperties _opticalProperties;

        public override OpticalProperties OpticalProperties
        {
            get { return _opticalProperties; }
            set { _opticalProperties = value; }
        }

        #region IFacedPolygons Members

        /// <summary>
        /// Mesh members start null or 0 until a mesh is attached, in this class and in the other
        /// three.
        /// </summary>
        private double[] vertexCoords = null;
        public override double[] VertexCoords
        {
            get { return vertexCoords; }
            set { vertexCoords = value; }
        }

        private double[] vertexNormals = null;
        public override double[] VertexNormals
        {
            get { return vertexNormals; }
            set { vertexNormals = value; }
        }

        private int polygonCount = 0;
        public override int PolygonCount
        {
            get { return polygonCount; }
            set { polygonCount = value; }
        }

        private int[] vertexIndices = null;
        public override int[] VertexIndices
        {
            get { return vertexIndices; }
            set { vertexIndices = value; }
        }

        #endregion

        #region IEdgeloopStrokes Members
        private List<double[]> edgeloopStrokes = null;
        public override List<double[]> EdgeloopStrokes
        {
            get { return edgeloopStrokes; }
            set { edgeloopStrokes = value; }
        }
        #endregion
    }


    /// <summary>
    /// A profile swept around an axis. RotationAxis starts null and must be assigned before use.
    /// </summary>
    [Serializable()]
    public class RevolveFeature : Feature
    {
        private OpticalProperties _opticalProperties;

        public override OpticalProperties OpticalProperties
        {
            get { return _opticalProperties; }
            set { _opticalProperties = value; }
        }

        public override Geometry.FeatureTypesEnum FeatureType { get { return Geometry.FeatureTypesEnum.Revolution; } set { } }

        //A list of curves that make up the profile of this revolved feature. Note that the order of these
        //curves will be preserved and must be continuous. All the curves must be coplanar, but they are
        //not necessarily joined as a number of them may be disjoint and not a single curve.

        private List<CurveGeometry> _profile;

        public List<CurveGeometry> Profile
        {
            get { return _profile; }
            set { _profile = value; }
        }

        //A line that defines the axis of revolution for this features.
        private LineSegment _rotationAxis;
        /// <summary>
        /// Typed as LineSegment, so it has the serialization of that concrete curve class and not
        /// of the abstract CurveGeometry.
        /// </summary>
        public LineSegment RotationAxis
        {
            get { return _rotationAxis; }
            set { _rotationAxis = value; }
        }

        //The included angle of revolution in radians.
        private double _rotationAngle = 2 * Math.PI;
        /// <summary>
        /// Defaults to 2 * Math.PI, about 6.283185307179586, a full revolution; a half revolution
        /// would be Math.PI.
        /// </summary>
        public double RotationAngle
        {
            get { return _rotationAngle; }
            set { _rotationAngle = value; }
        }

        private string _idAttribute;

        public override string IdAttribute
        {
            get { return _idAttribute; }
            set { _idAttribute = value; }
        }

        #region IFacedPolygons Members

        private double[] vertexCoords = null;
        public override double[] VertexCoords
        {
            get { return vertexCoords; }
            set { vertexCoords = value; }
        }

        private double[] vertexNormals = null;
        public override double[] VertexNormals
        {
            get { return vertexNormals; }
            set { vertexNormals = value; }
        }

        private int polygonCount = 0;
        public override int PolygonCount
        {
            get { return polygonCount; }
            set { polygonCount = value; }
        }

        private int[] vertexIndices = null;
        public override int[] VertexIndices
        {
            get { return vertexIndices; }
            set { vertexIndices = value; }
        }

        #endregion

        #region IEdgeloopStrokes Members
        private List<double[]> edgeloopStrokes = null;
        public override List<double[]> EdgeloopStrokes
        {
            get { return edgeloopStrokes; }
            set { edgeloopStrokes = value; }
        }
        #endregion
    }


    /// <summary>
    /// Described only by scalar values and a vertex point; it has no profile curves.
    /// </summary>
    [Serializable()]
    public class OffAxisParabolaFeature : Feature
    {
        private OpticalProperties _opticalProperties;

        public override OpticalProperties OpticalProperties
        {
            get { return _opticalProperties; }
            set { _opticalProperties = value; }
        }

        public override Geometry.FeatureTypesEnum FeatureType { get { return Geometry.FeatureTypesEnum.OffAxisParabola; } set { } }

        //vertex coords of parent parabola
        private double[] vertexCoord = new double[3];
        /// <summary>
        /// Starts as a zero-filled array of length 3, unlike the empty arrays used elsewhere. It is
        /// separate from the mesh's VertexCoords, which starts null; the two names differ only by
        /// the final letter.
        /// </summary>
        public double[] VertexCoord
        {
            get { return vertexCoord; }
            set { vertexCoord = value; }
        }

        //focal length of parent parabola
        private double parentFocalLength = 0;
        public double ParentFocalLength
        {
            get { return parentFocalLength; }
            set { parentFocalLength = value; }
        }

        //diameter of off-axis parabola
        private double diameter = 0;
        public double Diameter
        {
            get { return diameter; }
            set { diameter = value; }
        }

        //offset Y of off-axis parabola
        private double offsetY = 0;
        public double OffsetY
        {
            get { return offsetY; }
            set { offsetY = value; }
        }

        private string _idAttribute;

        public override string IdAttribute
        {
            get { return _idAttribute; }
            set { _idAttribute = value; }
        }

        #region IFacedPolygons Members
        private double[] vertexCoords = null;
        public override double[] VertexCoords
        {
            get { return vertexCoords; }
            set { vertexCoords = value; }
        }

        private double[] vertexNormals = null;
        public override double[] VertexNormals
        {
            get { return vertexNormals; }
            set { vertexNormals = value; }
        }

        private int polygonCount = 0;
        public override int PolygonCount
        {
            get { return polygonCount; }
            set { polygonCount = value; }
        }

        private int[] vertexIndices = null;
        public override int[] VertexIndices
        {
            get { return vertexIndices; }
            set { vertexIndices = value; }
        }
        #endregion

        #region IEdgeloopStrokes Members
        private List<double[]> edgeloopStrokes = null;
        public override List<double[]> EdgeloopStrokes
        {
            get { return edgeloopStrokes; }
            set { edgeloopStrokes = value; }
        }
        #endregion
    }


    /// <summary>
    /// Radius and Kappa default to 0, ApertureRadius to 0 through the language default, and
    /// AsphereCoefficients to null.
    /// </summary>
    [Serializable()]
    public class AsphereFeature : Feature
    {
        private OpticalProperties _opticalProperties;

        public override OpticalProperties OpticalProperties
        {
            get { return _opticalProperties; }
            set { _opticalProperties = value; }
        }


        public override Geometry.FeatureTypesEnum FeatureType { get { return Geometry.FeatureTypesEnum.AsphereFeature; } set { } }

        private double radius = 0;
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        private double kappa = 0;
        public double Kappa
        {
            get { return kappa; }
            set { kappa = value; }
        }

        /// <summary>
        /// No initializer, so this stays null until assigned; readers must handle null as well as
        /// an empty array.
        /// </summary>
        private double[] asphereCoefficients;
        public double[] AsphereCoefficients
        {
            get { return asphereCoefficients; }
            set { asphereCoefficients = value; }
        }

        private double apertureRadius;
        public double ApertureRadius
        {
            get { return apertureRadius; }
            set { apertureRadius = value; }
        }

        private string _idAttribute;

        public override string IdAttribute
        {
            get { return _idAttribute; }
            set { _idAttribute = value; }
        }

        #region IFacedPolygons Members
        private double[] vertexCoords = null;
        public override double[] VertexCoords
        {
            get { return vertexCoords; }
            set { vertexCoords = value; }
        }

        private double[] vertexNormals = null;
        public override double[] VertexNormals
        {
            get { return vertexNormals; }
            set { vertexNormals = value; }
        }

        private int polygonCount = 0;
        public override int PolygonCount
        {
            get { return polygonCount; }
            set { polygonCount = value; }
        }

        private int[] vertexIndices = null;
        public override int[] VertexIndices
        {
            get { return vertexIndices; }
            set { vertexIndices = value; }
        }
        #endregion

        #region IEdgeloopStrokes Members
        private List<double[]> edgeloopStrokes = null;
        public override List<double[]> EdgeloopStrokes
        {
            get { return edgeloopStrokes; }
            set { edgeloopStrokes = value; }
        }
        #endregion
    }
}
