namespace RayTracerData
{
	/// <summary>
	/// Parabola segment between two abscissae, represented by a single rational quadratic
	/// Bezier segment.
	/// </summary>
	public class Parabola : EdgeSpline
	{
		public Parabola(double x0, double x1)
		{
			double[] xarr = new double[3];
			double[] yarr = new double[3];
			double[] warr = new double[3];
		
			// Arrays of three: start, weighted control point and end of the single segment.
			RTMath.Conic2Bezier.Parabola2Bezier(x0, x1, ref xarr, ref yarr, ref warr);

			BezierSegment bsegment = new BezierSegment(
				new RTMath.Vector(xarr[0], yarr[0], 0.0),
				new RTMath.Vector(xarr[1], yarr[1], 0.0),
				new RTMath.Vector(xarr[2], yarr[2], 0.0),
				warr[1]
			);
			AddSegment(bsegment);
		}
	}
}
