/*
 * Rational quadratic Bezier edge segment holding start, middle and end control points plus a
 * weight. Intersection queries shift all three points so the query point becomes the origin, then
 * hand them and the weight to RTMath.LineBezier2.CheckBezier.
 */
using System;

namespace RayTracerData
{
	public partial class BezierSegment : EdgeSegment
	{
		RTMath.Vector p0, p1, p2;
		double w;

		public BezierSegment(RTMath.Vector _p0, RTMath.Vector _p1, RTMath.Vector _p2, double _w)
		{
			p0 = new RTMath.Vector(_p0);
			p1 = new RTMath.Vector(_p1);
			p2 = new RTMath.Vector(_p2);
			// Only the magnitude of the weight is kept, so a weight of -0.7 is stored as 0.7.
			w = Math.Abs(_w);
		}

		public BezierSegment(RTMath.Point _p0, RTMath.Point _p1, RTMath.Point _p2, double _w)
			: this( 
				new RTMath.Vector(_p0.X, _p0.Y, 0.0),
				new RTMath.Vector(_p1.X, _p1.Y, 0.0),				
				new RTMath.Vector(_p2.X, _p2.Y, 0.0),
				_w
				)
		{
		}

		public override RTMath.Vector FirstPoint
		{
			get { return p0; }
		}

		public override RTMath.Vector LastPoint
		{
			get { return p2; }
		}

		public RTMath.Vector WeightPoint
		{
			get { return p1; }
		}

		public double Weight
		{
			get { return w; }
		}

		public override EdgeSegmentType Type
		{
			get { return EdgeSegmentType.esBezier2; }
		}

		public override int MaxHits
		{
			// Up to two crossings, as the curve is quadratic.
			get { return 2; }
		}

		#region Internals

		public override int CheckIntersection(RTMath.Point p)
		{
			return RTMath.LineBezier2.CheckBezier(
				p0.X - p.X, p0.Y - p.Y, 
				p1.X - p.X, p1.Y - p.Y, 
				p2.X - p.X, p2.Y - p.Y, 
				w);
		}
		#endregion
	}
}
