using System;

namespace RayTracerData
{
	// TraceSegment of the segment types: the half-line from pos along dir is turned into the
	// positive x-axis, where LineBezier2 tests the crossing.
	public partial class LineSegment
	{
		public override bool TraceSegment(RTMath.Point pos, RTMath.Point dir)
		{
			double tau = 0.0;
			return RTMath.LineBezier2.TraceLine(SegmentFrame.ToRay(startPoint, pos, dir), SegmentFrame.ToRay(endPoint, pos, dir), ref tau);
		}
	}

	public partial class BezierSegment
	{
		public override bool TraceSegment(RTMath.Point pos, RTMath.Point dir)
		{
			double[] xx = new double[2], t = new double[2];
			return RTMath.LineBezier2.TraceBezier(SegmentFrame.ToRay(p0, pos, dir), SegmentFrame.ToRay(p1, pos, dir), SegmentFrame.ToRay(p2, pos, dir), w, ref xx, ref t) > 0;
		}
	}

	public partial class OpenSegment
	{
		/// <summary>
		/// A gap is never hit.
		/// </summary>
		public override bool TraceSegment(RTMath.Point pos, RTMath.Point dir)
		{
			return false;
		}
	}

	internal static class SegmentFrame
	{
		/// <summary>
		/// p in the frame whose origin is pos and whose x-axis runs along dir.
		/// </summary>
		public static RTMath.Point ToRay(RTMath.Vector p, RTMath.Point pos, RTMath.Point dir)
		{
			double l = Math.Sqrt(dir.X * dir.X + dir.Y * dir.Y);
			double ux = dir.X / l, uy = dir.Y / l, dx = p.X - pos.X, dy = p.Y - pos.Y;
			return new RTMath.Point(dx * ux + dy * uy, dy * ux - dx * uy);
		}
	}
}
