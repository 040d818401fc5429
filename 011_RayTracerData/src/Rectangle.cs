namespace RayTracerData
{
	/// <summary>
	/// Rectangle built of four line segments, with half sides a and b around the given centre.
	/// </summary>
	public class Rectangle : EdgeSpline
	{
		public Rectangle(double a, double b, double xc, double yc)
		{
			// Each row gives the sign of start x, start y, end x and end y, going
			// counter-clockwise from (+a,+b) so that consecutive edges share corners.
			int[,] varr = new int[,]
			{
				{ 1, 1, -1,  1},
				{-1, 1, -1, -1},
				{-1,-1,  1, -1},
				{ 1,-1,  1,  1}
			};

			for (int i=0; i<4; i++)
			{
				LineSegment lsegment = new LineSegment(
					new RTMath.Vector(xc + varr[i,0]*a, yc + varr[i,1]*b, 0.0),
					new RTMath.Vector(xc + varr[i,2]*a, yc + varr[i,3]*b, 0.0)
				);
				AddSegment(lsegment);																
			}
		}
	}
}
