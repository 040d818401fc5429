/*
 * Edge segment that marks a gap between two points. It keeps a start and an end like a line, but
 * reports type esOpen, allows no crossings, and answers every intersection query with 0 without
 * reading the point.
 */
using System;

namespace RayTracerData
{
	public partial class OpenSegment : EdgeSegment
	{
		RTMath.Vector startPoint, endPoint;
		public OpenSegment() :
			this(
				new RTMath.Vector(0.0, 0.0, 0.0),
				new RTMath.Vector(1.0, 0.0, 0.0)
			)
		{

		}

		public OpenSegment(RTMath.Vector _startPoint, RTMath.Vector _endPoint)
		{
			startPoint = new RTMath.Vector(_startPoint);
			endPoint = new RTMath.Vector(_endPoint);
		}

		public OpenSegment(RTMath.Point _startPoint, RTMath.Point _endPoint) :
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

		public RTMath.Vector WeightPoint
		{
			// Midpoint of the ends, given with a Weight of 0 as on LineSegment.
			get { return (startPoint + endPoint) / 2.0; }
		}

		public double Weight
		{
			get { return 0.0; }
		}

		public override EdgeSegmentType Type
		{
			get { return EdgeSegmentType.esOpen; }
		}

		public override int MaxHits
		{
			// Zero, matching the constant result of CheckIntersection.
			get { return 0; }
		}

		#region Internals

		public override int CheckIntersection(RTMath.Point p)
		{
			return 0; //no intersections
		}
		#endregion
	}
}
