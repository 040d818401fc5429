/*
 * Straight edge segment between two points, allowing at most one crossing. Intersection queries
 * shift both ends so the query point is the origin and pass them to RTMath.LineBezier2.CheckLine.
 */
using System;

namespace RayTracerData
{
	public partial class LineSegment : EdgeSegment
	{
		RTMath.Vector startPoint, endPoint;
		/// <summary>
		/// The default segment runs from the origin to (1, 0, 0).
		/// </summary>
		public LineSegment() :
			this(
				new RTMath.Vector(0.0, 0.0, 0.0),
				new RTMath.Vector(1.0, 0.0, 0.0)
			)
		{

		}

		public LineSegment(RTMath.Vector _startPoint, RTMath.Vector _endPoint)
		{
			startPoint = new RTMath.Vector(_startPoint);
			endPoint = new RTMath.Vector(_endPoint);
		}

		/// <summary>
		/// 2-d points are placed in the z = 0 plane.
		/// </summary>
		public LineSegment(RTMath.Point _startPoint, RTMath.Point _endPoint) :
			this(
				new RTMath.Vector(_startPoint.X, _startPoint.Y, 0.0),
				new RTMath.Vector(_endPoint.X, _endPoint.Y, 0.0)
			)
		{
		}

		public override RTMath.Vector FirstPoint
		{
			get { return startPoint; }
		}

		public override RTMath.Vector LastPoint
		{
			get { return endPoint; }
		}

		/// <summary>
		/// Midpoint of the two ends, e.g. (0,0,0) and (2,4,0) give (1,2,0); together with a Weight
		/// of 0 it matches the accessors of BezierSegment.
		/// </summary>
		public RTMath.Vector WeightPoint
		{
			get { return (startPoint + endPoint) / 2.0; }
		}

		public double Weight
		{
			get { return 0.0; }
		}

		public override EdgeSegmentType Type
		{
			get { return EdgeSegmentType.esLine; }
		}

		public override int MaxHits
		{
			get { return 1; }
		}

		#region Internals

		public override int CheckIntersection(RTMath.Point p)
		{
			return RTMath.LineBezier2.CheckLine(
				startPoint.X - p.X, startPoint.Y - p.Y, 
				endPoint.X - p.X, endPoint.Y - p.Y);
		}
		#endregion
	}
}
