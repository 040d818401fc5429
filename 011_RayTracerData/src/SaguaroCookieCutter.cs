/*
 * Builds a fixed cactus-shaped outline of 37 vertices offset by (x0, y0), spanning x from x0-3 to
 * x0+4 and y from y0 to y0+10. The vertices are given in contour order: the first 36 through
 * AddPoint and the last through LastPoint. Each carries a connection factor, which
 * EdgePoint.ConnectionType reads as esLine for 1.0 and esBezier2 for 2.0. The two constructors
 * share every coordinate and differ only in those factors.
 */
using RTMath;

namespace RayTracerData
{
	/// <summary>
	/// Cactus shaped contour, either with Bezier segments or with line segments only.
	/// Positions are relative to the given offset.
	/// </summary>
	public class SaguaroCookieCutter : EdgeSpline
	{
		/// <summary>
		/// Mixed outline: each 2.0 point sits between two 1.0 points on a straight run, such as (0,
		/// 3) between (0, 0) and (0, 4).
		/// </summary>
		public SaguaroCookieCutter(double x0 = 0.0, double y0 = 0.0)
		{
			// The walk starts at the base; with x0 = 2 and y0 = 1 the first two vertices are (3,
			// 1) and (2, 1).
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 0.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 0.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 3.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 4.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 1.0, y0 + 4.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 2.0, y0 + 4.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 - 3.0, y0 + 4.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 3.0, y0 + 5.0,  1.0 ) );
			// Left arm: up the x0-3 side to y0+8, across the top through (x0-2.5, y0+8), then down
			// the x0-2 side.
			AddPoint( new EdgePoint(x0 - 3.0, y0 + 7.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 - 3.0, y0 + 8.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 2.5, y0 + 8.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 - 2.0, y0 + 8.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 2.0, y0 + 7.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 2.0, y0 + 6.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 - 2.0, y0 + 5.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 1.0, y0 + 5.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 5.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 6.0,  1.0 ) );
			// Top of the centre column at y0+10, between x0 and x0+1.
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 9.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 10.0, 1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.5, y0 + 10.0, 2.0 ) );
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 10.0, 1.0 ) );
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 9.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 5.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 4.0,  1.0 ) );				
			AddPoint( new EdgePoint(x0 + 2.0, y0 + 4.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 + 3.0, y0 + 4.0,  1.0 ) );
			// Right arm: up x0+3 to y0+6, across through (x0+3.5, y0+6), then down x0+4 to y0+3.
			AddPoint( new EdgePoint(x0 + 3.0, y0 + 5.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 + 3.0, y0 + 6.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 3.5, y0 + 6.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 + 4.0, y0 + 6.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 4.0, y0 + 5.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 4.0, y0 + 4.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 + 4.0, y0 + 3.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 3.0, y0 + 3.0,  2.0 ) );
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 3.0,  1.0 ) );
			// The final vertex goes through LastPoint rather than AddPoint.
			LastPoint( new EdgePoint(x0 + 1.0, y0 + 2.0, 1.0 ) );
		}


		/// <summary>
		/// Line-only outline: the same 37 vertices in the same order, all with factor 1.0, which
		/// ConnectionType reads as esLine. This overload is reached by passing a bool first.
		/// </summary>
		public SaguaroCookieCutter(bool line, double x0 = 0.0, double y0 = 0.0)
		{
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 0.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 0.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 3.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 4.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 1.0, y0 + 4.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 2.0, y0 + 4.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 3.0, y0 + 4.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 3.0, y0 + 5.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 3.0, y0 + 7.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 3.0, y0 + 8.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 2.5, y0 + 8.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 2.0, y0 + 8.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 2.0, y0 + 7.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 2.0, y0 + 6.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 2.0, y0 + 5.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 - 1.0, y0 + 5.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 5.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 6.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 9.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.0, y0 + 10.0, 1.0 ) );
			AddPoint( new EdgePoint(x0 + 0.5, y0 + 10.0, 1.0 ) );
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 10.0, 1.0 ) );
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 9.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 5.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 4.0,  1.0 ) );				
			AddPoint( new EdgePoint(x0 + 2.0, y0 + 4.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 3.0, y0 + 4.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 3.0, y0 + 5.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 3.0, y0 + 6.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 3.5, y0 + 6.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 4.0, y0 + 6.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 4.0, y0 + 5.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 4.0, y0 + 4.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 4.0, y0 + 3.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 3.0, y0 + 3.0,  1.0 ) );
			AddPoint( new EdgePoint(x0 + 1.0, y0 + 3.0,  1.0 ) );
			LastPoint( new EdgePoint(x0 + 1.0, y0 + 2.0, 1.0 ) );
		}
	}	
}
