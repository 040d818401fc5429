using System;
using System.Collections.Generic;
using System.Linq;

namespace RayTracerDataModel
{
	/// <summary>
	/// Represents a line between two points in the plane
	/// </summary>
	[Serializable]
	public class Line3D : EdgeSegment
	{
		Vector startPoint;
		Vector endPoint;
		/// <summary>
		/// default
		/// </summary>
		public Line3D() : this(new Vector(0.0,0.0,0.0,1.0), new Vector(1.0,0.0,0.0,1.0))
		{
			
		}
		/// <summary>
		/// /constructor with start and end point
		/// </summary>
		/// <param name="_startPoint"></param>
		/// <param name="_endPoint"></param>
		public Line3D(Vector _startPoint, Vector _endPoint)
		{
			startPoint = _startPoint;
			endPoint = _endPoint;
		}
		/// <summary>
		/// setter and getter for start point
		/// </summary>
		public Vector StartPoint
		{
			get { return startPoint; }
			set { startPoint = value; }
		}

		/// <summary>
		/// setter and getter for end point
		/// </summary>
		public Vector EndPoint
		{
			get { return endPoint; }
			set { endPoint = value; }
		}
		public override List<Point2d> Get2dPoints()
		{
			List<Point2d> temp = new List<Point2d> {new Point2d(StartPoint),
			new Point2d(EndPoint)};
			return temp;
		}
		/// <summary>
		/// getter for start point
		/// </summary>
		/// <returns></returns>
		public override Vector GetFirstPoint()
		{
			return startPoint;
		}
		/// <summary>
		/// getter for end point
		/// </summary>
		/// <returns></returns>
		public override Vector GetLastPoint()
		{
			return endPoint;
		}
		/// <summary>
		/// returns null for line
		/// </summary>
		/// <returns></returns>
		public override Vector GetWeightPoint()
		{
			return null;
		}
		/// <summary>
		/// returns 0.0 for line
		/// </summary>
		/// <returns></returns>
		public override double GetWeight()
		{
			return 0.0;
		}
		/// <summary>
		/// the maximal number of intersections with a Ray that are possible
		/// </summary>
		public override int MaxHits
		{
			get { return 1; }
		}
		/// <summary>
		/// computes the number of intersections with a half line starting from
		/// the left to the right, if even then point is outside area
		/// if odd then point inside area
		/// </summary>
		/// <param name="pointToCheck"></param>
		/// <returns></returns>
		public override int CheckHit(Point2d pointToCheck)
		{
			Point2d orig_p0 = new Point2d(startPoint);
			Point2d orig_p1 = new Point2d(endPoint);
			// Shifts the line so the tested point is at the origin; CheckLine then counts
			// crossings of the rightward half-line from the origin.
			return CheckHit_impl(orig_p0, orig_p1, pointToCheck);
		}
		/// <summary>
		/// implementation of CheckHit working on data-points-array
		/// </summary>
		/// <param name="data"></param>
		/// <param name="offset"></param>
		/// <param name="pointToCheck"></param>
		/// <returns></returns>
		public static int CheckHit(double[] data, int offset, Point2d pointToCheck)
		{
			//assumes data has 4 elements from offset
			Point2d orig_p0 = new Point2d(data[offset], data[offset + 1]);
			Point2d orig_p1 = new Point2d(data[offset + 2], data[offset + 3]);
			return CheckHit_impl(orig_p0, orig_p1, pointToCheck);
		}
		/// <summary>
		/// Impementation helper function
		/// </summary>
		/// <param name="orig_p0"></param>
		/// <param name="orig_p1"></param>
		/// <param name="pointToCheck"></param>
		/// <returns></returns>
		public static int CheckHit_impl(Point2d orig_p0, Point2d orig_p1, Point2d pointToCheck)
		{
			Point2d p1 = new Point2d(orig_p0.X - pointToCheck.X, orig_p0.Y - pointToCheck.Y);
			Point2d p2 = new Point2d(orig_p1.X - pointToCheck.X, orig_p1.Y - pointToCheck.Y);
			return LineBezier2.CheckLine(p1.X, p1.Y, p2.X, p2.Y);
		}
		/// <summary>
		/// returns the segment type Line3D
		/// </summary>
		public override EdgeSegmentTypesEnum SegmentType
		{
			get
			{
				return EdgeSegmentTypesEnum.Line3D;
			}
		}
		/// <summary>
		/// returns a copy of the Line transformed by transformation
		/// </summary>
		/// <param name="transformation"></param>
		/// <returns></returns>
		public override EdgeSegment CreateTransformedCopy(Affine transformation)
		{
			return new Line3D(
				transformation.ApplyTransformationInverse(startPoint, VectorType.POINT),
				transformation.ApplyTransformationInverse(endPoint, VectorType.POINT)
				);
		}
		/// <summary>
		/// Checks if both end points lie in the same plane with the given normal
		/// </summary>
		/// <returns></returns>
		public override bool IsOnPlane(Vector normal)
		{
			// Only the end points are compared, so a line satisfies this whenever it is parallel
			// to the plane, at any offset.
			return Math.Abs(Vector.Dot(startPoint - endPoint, normal)) <= 1e-10;
		}
		/// <summary>
		/// returns the information about the line as data points
		/// </summary>
		/// <returns></returns>
		public override double[] GetData()
		{
			return (new List<double>
            {
                startPoint.X,
                startPoint.Y,
                endPoint.X,
                endPoint.Y
            }).ToArray();
		}
		/// <summary>
		/// Checks if the line lies in the z=0 plane (tolerance 1e-10)
		/// </summary>
		/// <returns></returns>
		public override bool Is2D()
		{
			return ((Math.Abs(startPoint.Z) < 1e-10) && (Math.Abs(endPoint.Z) < 1e-10));
		}
	}
}
