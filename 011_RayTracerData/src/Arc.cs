using System;

namespace RayTracerData
{
	/// <summary>
	/// Circular arc built of rational quadratic Bezier segments. Positions are relative to the
	/// given centre.
	/// </summary>
	public class Arc : EdgeSpline
	{
		public Arc(double x, double y, double xc, double yc, double phi, int nseg = 1)
		{
			// The segment count grows with the angle, e.g. phi = pi gives 1.5 + 1 = 2.5, truncated
			// to 2 segments, and nseg is used when it is larger.
			int n = (int) ((1.5*phi/Math.PI+1) > nseg ? (1.5*phi/Math.PI+1) : nseg);
			// One extra entry because an open arc needs n + 1 end points.
			double[] xarr = new double[2 * n + 1];
			double[] yarr = new double[2 * n + 1];
			double[] warr = new double[2 * n + 1]; //weight array

			RTMath.Conic2Bezier.CircularArc(x, y, xc, yc, phi, n, ref xarr, ref yarr, ref warr);

			for (int i = 0; i < n; i++)
			{
				BezierSegment bsegment = new BezierSegment(
					new RTMath.Vector(xarr[2 * i + 0], yarr[2 * i + 0], 0.0),
					new RTMath.Vector(xarr[2 * i + 1], yarr[2 * i + 1], 0.0),
					new RTMath.Vector(xarr[2 * i + 2], yarr[2 * i + 2], 0.0),
					warr[2 * i + 1]
				);
				AddSegment(bsegment);
			}
		}
	}
}
