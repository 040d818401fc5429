using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RayTracerDataModel {
    /// <summary>
    /// The XmlInclude attributes list every concrete subclass so the XmlSerializer can write and
    /// read the abstract type. A new subclass has to be added here.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(BezierPolynom))]
    [XmlInclude(typeof(Line3D))]
    [XmlInclude(typeof(CircleArc))]
    [XmlInclude(typeof(EllipseArc))]
    public abstract class EdgeSegment {
        /// <summary>
        /// all currently known edge segment types
        /// </summary>
        public enum EdgeSegmentTypesEnum { Line3D, CircleArc, EllipseArc, BezierPolynom }

        /// <summary>
        /// returns all those points via which the edge segment is constructed
        /// ordering of those points is such that the edge segment could directly be reconstructed from the point list
        /// </summary>
        /// <returns>edge segment data: points coordinates and for some segments geometrical info as well</returns>
        abstract public List<Point2d> Get2dPoints();

        /// <summary>
        /// return the starting point of the edge segment
        /// </summary>
        /// <returns>first point</returns>
        abstract public Vector GetFirstPoint();

        /// <summary>
        /// all currently known edge segment types
        /// </summary>
        [XmlIgnore]
        public abstract EdgeSegmentTypesEnum SegmentType { get; }

        /// <summary>
        /// returns an edge segment, which reconstructs the corresponding 2d slice of any object edge segment
        /// </summary>
        /// <param name="transformation">transformation matrix of the plane within that 3d edge segment should be reconstructed</param>
        /// <returns>2d Edge segment object that sits in a 3d plane defined by the specified transformation matrix</returns>
        abstract public EdgeSegment CreateTransformedCopy(Affine transformation);

        /// <summary>
        /// returns true if the object is on the plane specified by the given normal
        /// </summary>
        /// <param name="normal">Normal to test against</param>
        /// <returns>true if the object tests on the plane, false otherwise</returns>
        abstract public bool IsOnPlane(Vector normal);

        /// <summary>
        /// returns coordinates and other geometrical information of this edgesegment
        /// geometric information (such as weights, centers, axis vectors) might be included if the edge segment requires it
        /// </summary>
        /// <returns>edge segment data: points coordinates and for some segments geometrical info as well</returns>
        abstract public double[] GetData();

        /// <summary>
        /// tests whether it is 2d
        /// </summary>
        /// <returns>true if the z part of all points are zero, false otherwise</returns>
        abstract public bool Is2D();

        /// <summary>
        /// returns the center point of this edge segment
        /// </summary>
        /// <returns>the edge segments center point</returns>
        abstract public Vector GetWeightPoint();

        /// <summary>
        /// returns the weight of this edge segment
        /// </summary>
        /// <returns>the weight</returns>
        abstract public double GetWeight();

        /// <summary>
        /// returns the last point of the edge segment
        /// </summary>
        /// <returns>last point</returns>
        abstract public Vector GetLastPoint();

        /// <summary>
        /// returns the number of intersections of this edge segment with a ray starting at the specified point
        /// </summary>
        /// <param name="pointToCheck">the Point2d to check</param>
        /// <returns>
        /// 0: no hit (if point tangentially contacts the segment but does not hit it, this is also seen as no hit.)
        /// 1: one hit
        /// 2: two hits (point is in between the two hits)
        /// </returns>
        abstract public int CheckHit(Point2d pointToCheck);

        /// <summary>
        /// specifies the maximal number of intersection points for this edge segments 
        /// </summary>
        abstract public int MaxHits { get; }
    }
}
