namespace RayTracerData
{
	/// <summary>
	/// Ellipse built of rational quadratic Bezier segments. Positions are relative to the
	/// given centre.
	/// </summary>
	public class Ellipse : EdgeSpline
	{
		public Ellipse(double a, double b, double xc, double yc, int nseg = 4)
		{
			// Fewer than three segments are raised to three.
			int n = (nseg >= 3) ? nseg : 3;
			// Two entries per segment: an even index holds an end point and an odd index holds the
			// control point with its weight.
			double[] xarr = new double[2 * n];
			double[] yarr = new double[2 * n];
			double[] warr = new double[2 * n]; //weight array

			RTMath.Conic2Bezier.Ellipse(a, b, xc, yc, n, ref xarr, ref yarr, ref warr);

			for (int i = 0; i < n; i++)
			{
				BezierSegment bsegment = new BezierSegment(
					new RTMath.Vector(xarr[2 * i + 0], yarr[2 * i + 0], 0.0),
					new RTMath.Vector(xarr[2 * i + 1], yarr[2 * i + 1], 0.0),
					new RTMath.Vector(xarr[(2 * i + 2) % (2 * n)], yarr[(2 * i + 2) % (2 * n)], 0.0),
					warr[2 * i + 1]
				);
				AddSegment(bsegment);
			}
		}

	}
}
