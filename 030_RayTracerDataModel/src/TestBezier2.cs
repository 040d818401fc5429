/*
 * Runs hand-built closed 2D outlines through LineBezier2 and prints each result to the console.
 * Every example fills a point array p and a parallel weight array w. It then either asks
 * IsInsideBezierCurve whether one query point lies inside the outline, or asks
 * RayIntersectsBezierCurve for the hits of one ray. The ray examples rebuild each reported hit
 * twice: once on the outline with Line or BezierCurve2, using the returned segment index and curve
 * parameter, and once on the ray from the returned distance, so the two printed positions can be
 * compared. They then print a unit normal built from LineGradient or BezierCurve2Gradient. No
 * state is shared, so the examples can run in any order.
 */
#region Using directives

using System;

#endregion

namespace RayTracerDataModel
{
/// <summary>
/// None of the methods returns a value, so a check means reading the printed status, error flag,
/// hit count and coordinate pairs of one method at a time.
/// </summary>
public static class TestBezier2
{
	/// <summary>
	/// Every weight is 1, so the four points form the diamond |x|+|y| = 1, visited (0,1), (1,0),
	/// (0,-1), (-1,0) and then closed back to (0,1). The query (-0.9,0) has |x|+|y| = 0.9, which is
	/// below 1, so it lies inside that diamond.
	/// </summary>
	public static void Example1()
	{
		Point2d query_p = new Point2d ( - 0.9, 0);
		int nopoints = 4;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		// error is passed by ref so the callee can report a flag through it. It starts at 0 and
		// its value after the call is printed beside the status.
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 1, 0 );
		p[2] = new Point2d ( 0, -1 );
		p[3] = new Point2d ( -1, 0 );
		for ( int i = 0; i < nopoints; i ++ ) {
			w[i] = 1;
		}
		// nopoints is passed separately from the arrays; here it equals their length, 4.
		bool status = LineBezier2.IsInsideBezierCurve ( p, w, nopoints, query_p, ref error );
		Console.WriteLine("status: " + status + " errorflag " + error);
	}

	/// <summary>
	/// The diamond's corners sit at the even indices and (0,0) at every odd index. In the ray
	/// examples' reading, the 2/0 weight pattern makes each corner start a weight-2 segment through
	/// the next odd point to the next corner, with w[i+1] = 0 as its middle weight.
	/// </summary>
	public static void Example2()
	{
		Point2d query_p = new Point2d ( - 0.9, 0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// The loop steps by 2 and writes both w[i] and w[i+1], so it needs an even nopoints. With
		// 8 points, i takes 0, 2, 4 and 6, and the last write lands on w[7].
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 0;
		}
		// The query is the same as in Example1, so the two outputs show how the extra control
		// points and weights change the inside test for one point.
		bool status = LineBezier2.IsInsideBezierCurve ( p, w, nopoints, query_p, ref error );
		Console.WriteLine("status: " + status + " errorflag " + error);
	}
	//
	// inside curve points with double weighting
	//
	public static void Example3()
	{
		// The query (0.5,0.5) has x + y = 1, so it sits exactly on the straight chord between
		// corners (0,1) and (1,0). The control point (0,0) of that first segment lies on the inner
		// side of the chord.
		Point2d query_p = new Point2d ( 0.5, 0.5 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// Same weight pattern as Example2: weight 2 on corners and 0 on the (0,0) control points.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 0;
		}
		bool status = LineBezier2.IsInsideBezierCurve ( p, w, nopoints, query_p, ref error );
		Console.WriteLine("status: " + status + " errorflag " + error);
	}

	//
	// corner point inside curve test with double weighting
	//
	public static void Example4()
	{
		// The query (-0.5,0.5) has -x + y = 1, so it lies on the chord from the last corner (-1,0)
		// back to the first corner (0,1). This is the closing segment that uses p[6], p[7] and the
		// wrapped p[0], where Example3 tested the first segment instead.
		Point2d query_p = new Point2d ( - 0.5, 0.5 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 0;
		}
		bool status = LineBezier2.IsInsideBezierCurve ( p, w, nopoints, query_p, ref error );
		Console.WriteLine("status: " + status + " errorflag " + error);
	}

	//
	// Does work now, 7th June 2011, Bez2
	//
		public static void Example5()
	{
		// Same points and query as Example4. Only the odd weights change, from 0 to 1, so any
		// difference in output comes from the middle weight alone.
		Point2d query_p = new Point2d ( - 0.5, 0.5 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// With w[i+1] = 1 every segment gets a middle weight of 1 instead of 0.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 1;
		}
		bool status = LineBezier2.IsInsideBezierCurve ( p, w, nopoints, query_p, ref error );
		Console.WriteLine("status: " + status + " errorflag " + error);
	}

	// inexact with 4 or 8 points.  n-3 points and 3 weighted points work fine
	public static void Example6()
	{
		// With seven points the outline ends on the corner p[6] = (-1,0) and has no trailing
		// control point before it closes.
		Point2d query_p = new Point2d ( - 0.9, 0 );
		int nopoints = 7;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		// The bound nopoints-1 = 6 lets i take 0, 2 and 4, which fills w[0] to w[5]. With the
		// plain bound nopoints, i would reach 6 and the write to w[i+1] = w[7] would throw
		// IndexOutOfRangeException on a seven-element array.
		for ( int i = 0; i < nopoints-1; i += 2 ) {
			w[i] = 2;
			w[i+1] = 0;
		}
		// The closing corner gets weight 2 by hand, with no odd control point after it. In the ray
		// examples' indexing, a weight-2 segment starting at nopoints-1 has no room for both a
		// control point and an end point.
		w[6] = 2;
		bool status = LineBezier2.IsInsideBezierCurve ( p, w, nopoints, query_p, ref error );
		Console.WriteLine("status: " + status + " errorflag " + error);
	}

	//
	// max and min
	//
	public static void Example7()
	{
		// The even indices get weight 3, a value that the ray examples' evaluation branches do not
		// rebuild, since they test only 1 and 2. Here only the inside test runs, so the output is
		// just the status and the flag.
		Point2d query_p = new Point2d ( - 0.9, 0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// Same stepping as Example2, writing the weight pair 3 and 0.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 3;
			w[i+1] = 0;
		}
		bool status = LineBezier2.IsInsideBezierCurve ( p, w, nopoints, query_p, ref error );
		Console.WriteLine("status: " + status + " errorflag " + error);
	}
	// wrong answers
	// tangential to curve
	// outside curve got exactly on Bezier curve, fixed
	public static void Example8()
	{
		// The first two control points are moved off the origin: p[1] = (0,-0.1) and p[3] =
		// (0,0.1) lie on either side of the x axis. The query (0.1,0) sits on the axis between
		// them and the corner p[2] = (1,0).
		Point2d query_p = new Point2d ( .1, 0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, - .1 );
		p[2] = new Point2d ( 1.0, 0 );
		p[3] = new Point2d ( 0, .1 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// Weight 2 on corners and 1 on controls, the pattern that the later ray examples also use.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 1;
		}
		bool status = LineBezier2.IsInsideBezierCurve ( p, w, nopoints, query_p, ref error );
		Console.WriteLine("status: " + status + " errorflag " + error);
	}
	// wrong answer expected true, got false
	// tangential to curve
	public static void Example9()
	{
		// This mirrors Example8 on the left side: p[5] = (0,0.1) and p[7] = (0,-0.1) move the
		// controls of the third and fourth segments, and the query (-0.1,0) lies on the axis
		// between them and the corner (-1,0). p[7] is written with -0, which compares equal to 0.
		Point2d query_p = new Point2d ( - .1, 0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0.0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, .1 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( -0, - .1 );
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 1;
		}
		bool status = LineBezier2.IsInsideBezierCurve ( p, w, nopoints, query_p, ref error );
		Console.WriteLine("status: " + status + " errorflag " + error);
	}

	// ray inteersects Bezier curve at corner
	// wrong answer : expected two hits, got one, due
	// to precision error at start of RayIntersectBezierCurve
	public static void Example10()
	{
		// The point named ent_org only serves as the query of an inside test here; no ray is
		// traced. With weights 2,1,2,1 the four points form two weight-2 segments: p[0]→p[1]→p[2]
		// below the x axis and p[2]→p[3]→p[0] above it. The query at the origin lies between them.
		Point2d ent_org = new Point2d ( 0, 0 );
		int nopoints = 4;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 1, 0 );
		p[1] = new Point2d ( 0, -1 );
		p[2] = new Point2d ( -1, 0 );
		p[3] = new Point2d ( 0, 1 );
		// For four points, i takes 0 and 2, so w becomes 2, 1, 2, 1.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 1;
		}
		bool status = LineBezier2.IsInsideBezierCurve ( p, w, nopoints, ent_org, ref error );
		Console.WriteLine("status: " + status + " errorflag " + error);
	}

	//
	// ray intersects Bezier curve at hit point
	//
	public static void Example11()
	{
		// This is the ray version of Example1: the same diamond, a ray from (-0.9,0) pointing left
		// along (-1,0). Geometrically the ray leaves the diamond at the corner (-1,0), 0.1 away.
		// That corner is both the end of segment 2 (p[2]→p[3]) and the start of the closing
		// segment 3 (p[3]→p[0]).
		Point2d ent_org = new Point2d ( - 0.9, 0 );
		Point2d ent_dir = new Point2d ( - 1, 0 );
		int nopoints = 4;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 1, 0 );
		p[2] = new Point2d ( 0, -1 );
		p[3] = new Point2d ( -1, 0 );
		for ( int i = 0; i < nopoints; i ++ ) {
			w[i] = 1;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		// The three arrays receive one entry per hit: the distance along the ray, the parameter on
		// the hit segment, and the index in p of that segment's first point. They are sized
		// nopoints, which is also as many hits as they can hold.
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		// New C# arrays already hold zeros, so this loop only makes the starting state explicit.
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// The returned count tells how many leading entries of the three arrays were filled. The
		// loop below reads only that many.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			// error is one flag for the whole call, so each hit line prints the same value.
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			// The weight at the hit index decides how the segment is rebuilt. Weight 1 is a line
			// from p[i] to the next point. Weight 2 is a weighted segment from p[i] through p[i+1]
			// to p[i+2], with w[i+1] as the middle weight.
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				// A line's second point is p[i+1], unless i is the last index, where the outline
				// closes to p[0]. With nopoints = 4, index 3 evaluates the segment from p[3] =
				// (-1,0) to p[0] = (0,1).
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					// Line takes both x coordinates, then both y coordinates, then the parameter,
					// and writes the point into px and py.
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				// A weight-2 segment needs two more points. Below nopoints-2 they are p[i+1] and
				// p[i+2]. At nopoints-2 the end point wraps to p[0]. A weight-2 segment starting
				// at the last index has no points left and prints Error2.
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					// BezierCurve2 takes x0, x1, x2, then y0, y1, y2, then the middle weight and
					// the parameter. Only the middle weight is passed, so the end points' own
					// weights do not enter this call.
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				// Any weight other than 1 or 2 at the hit index is not rebuilt, and px and py keep
				// their starting 0.
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// The ray point is origin + tau · dir / |dir|, so tau is a distance along the unit
			// direction. Here |dir| = 1, and a tau of 0.1 gives (-1.0, 0), the corner the ray
			// reaches.
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			// gx and gy start at 0, and an unhandled weight leaves them there.
			gx = 0;
			gy = 0;
			// These are the same weight and index tests as in the position branch, so for each hit
			// the tangent comes from the same segment as the rebuilt point.
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					// LineGradient takes its arguments in Line's order and writes the tangent into
					// gx and gy.
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					// BezierCurve2Gradient takes BezierCurve2's argument order and writes the
					// tangent at the returned parameter.
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			// glen is the tangent length used to turn the normal into a unit vector.
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			// (gy, -gx) turns the tangent a quarter turn clockwise: a tangent (1,0) gives the
			// normal (0,-1). Which side of the outline it faces therefore follows the order in
			// which the points are listed.
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}


	//
	// ray intersects Bezier curve at hit point
	//
	public static void Example12()
	{
		// This is the ray of Example11 against Example2's eight-point layout. The corners are the
		// same, so the leftward ray from (-0.9,0) again reaches the corner (-1,0), 0.1 away, now
		// stored at p[6]. That corner is the end of segment 4 and the start of the closing segment
		// 6.
		Point2d ent_org = new Point2d ( - 0.9, 0 );
		Point2d ent_dir = new Point2d ( - 1, 0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// Odd indices get weight 0, so in the branches below only even indices lead to a rebuilt
		// segment; an odd hit index falls to Error3.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 0;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		// These hold up to eight hits, matching nopoints.
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// The arrays are passed by ref, but they are the same arrays read in the loop that
		// follows.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		Console.WriteLine("ent_hits " + ent_hits );
		// ent_hits may be 0, in which case only the count is printed.
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			// With every odd weight 0 and every even weight 2, this line branch is not taken in
			// this example.
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				// With nopoints = 8, index 0, 2 or 4 uses p[i], p[i+1] and p[i+2]. Index 6 takes
				// the next branch and evaluates p[6] = (-1,0), p[7] = (0,0) and the wrapped p[0] =
				// (0,1).
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				// An odd hit index has weight 0 here and ends up in this branch.
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// |dir| = 1 again, so rx = -0.9 - tau and ry stays 0.
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					// w[i+1] is 0 for every weight-2 segment here, and that middle weight is what
					// the gradient receives.
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			// Dividing both parts by glen gives a unit normal whenever the tangent is not zero.
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}
	//		Bezier intersection errors
	// w,h = 512, sqra = 0.0156249996 y displacement from origin = 0
	// w,h = 512, sqra = 0.0156249996 y displacement from origin = 0.1;
	// w,h = 512, sqra = 0.0156249996 y displacement from origin = 0.1;
	// w,h = 512, sqra = 0.0156249996 y displacement from origin = 0.7;
	// w,h = 512, sqra = 0.0156249996 y displacement from origin = 0.8;  some saw tooth
	// w,h = 512, sqra = 0.0156249996 y displacement from origin = 0.9; y displacement from origin = 0.2;
	// w,h = 512, sqra = 0.0156249996 y displacement from origin = 0.9; y displacement from origin = 0.2;
	// x displacement 1, cannot see anything, squares are too small
	// inverted normals, one set could be an error, this hits at corners
	// w,h = 512, sqra = 0.0156249996 y displacement from origin = 0.2;
	// x = 1.0; y= 2.1; color =  (0.0, 1.0, 1.0), surfaceClassId = inverted normals
	// x = 1.0; y= 2.1; color =  (0.0, 1.0, 1.0), surfaceClassId = inverted normals

	// set up tests row at y displacement 0.2
	// box points (-1.0; - 0.25), (-0.25; -0.25), (-0.25;-0.75)
	// repeat Bezier curve test with Example13()
	// y = 2.0; x=1.0, olive outline
	public static void Example13()
	{
		// The ray starts at (-0.6,0.5), outside the diamond because 0.6 + 0.5 = 1.1 > 1, and heads
		// down-right along (1,-1). As (-0.6+s, 0.5-s), the line meets the edge -x + y = 1 at s =
		// 0.05 and the edge x - y = 1 at s = 1.05. It never meets the other two edges, since along
		// it -x - y stays 0.1 and x + y stays -0.1.
		Point2d ent_org = new Point2d (  - 0.6, 0.5 );
		Point2d ent_dir = new Point2d (  1.0, - 1.0 );
		int nopoints = 4;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 1, 0 );
		p[2] = new Point2d ( 0, -1 );
		p[3] = new Point2d ( -1, 0 );
		// All weights are 1, so the outline is the straight diamond of Example1 and only the line
		// branches below apply.
		for ( int i = 0; i < nopoints; i ++ ) {
			w[i] = 1;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		// Explicit zeroing, as in the earlier ray examples.
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// Geometrically two crossings exist for this ray, so the count shows how many of them the
		// call reports.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					// The exit crossing (0.45,-0.55) lies on segment 1, from p[1] = (1,0) to p[2]
					// = (0,-1), which this branch rebuilds from p[1] and p[2].
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					// The entry crossing (-0.55,0.45) lies on the closing segment 3, from p[3] =
					// (-1,0) back to p[0] = (0,1), which is rebuilt through this wrap-around
					// branch.
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					// Not reached for this outline, because no weight is 2.
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// With dir (1,-1), |dir| = √2 ≈ 1.4142. A tau of about 0.0707 maps to (-0.55,0.45) and
			// about 1.4849 to (0.45,-0.55): the entry and exit points where s = 0.05 and 1.05.
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			// This pair prints directly below the rebuilt curve point, so a hit whose index and
			// parameter match the ray shows the same x and y twice.
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					// A hit on segment 3 takes its tangent from p[3] and the wrapped p[0],
					// matching the point rebuilt above.
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			// The two hits lie on opposite edges of the diamond, so their printed normals should
			// differ in sign if both come from tangents that follow the point order.
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}

	// box point (-0.25,-0.25)
	// y displacement from origin is 0.2
	// sqr size 0.015625
	// x = 1.000000; y= 2.100000; dz = 0.250000; color =  (0.000000, 1.000000, 1.000000), surfaceClassId = 1
	// displaced inverted mirror not perfect square
	// Bezier
	public static void Example14()
	{
		// Same ray as Example13, from (-0.6,0.5) along (1,-1), but against the eight-point layout
		// with (0,0) controls and middle weight 0. The corners match the diamond, so only the
		// segments between corners change.
		Point2d ent_org = new Point2d (  - 0.6, 0.5 );
		Point2d ent_dir = new Point2d (  1.0, - 1.0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// The even/odd weight pair is 2 and 0, as in Example2.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 0;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// Up to eight hits fit in the return arrays.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				// With these weights no index carries weight 1, so the line branches stay unused
				// here.
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				// Indices 0, 2 and 4 use three consecutive points. Index 6 closes through p[7] and
				// p[0] in the next branch.
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// |dir| = √2 here too, so rx and ry move by tau / √2 ≈ 0.7071·tau in each axis, x
			// upward and y downward.
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					// The middle weight passed is w[i+1] = 0, as in the position call above.
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			// The normal is printed per hit after the position pair, so every hit prints four
			// lines.
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}
	// y = 2.0
	public static void Example15()
	{
		// Ray from (-0.6,0.5) along (1,1) against the straight diamond. Along (-0.6+s, 0.5+s), -x
		// + y stays 1.1, so the line runs parallel to the edge from (-1,0) to (0,1), outside it. x
		// + y = -0.1 + 2s reaches 1 only at s = 0.55, where x = -0.05 is still left of the axis,
		// so the line misses the diamond.
		Point2d ent_org = new Point2d (  - 0.6 , 0.5 );
		Point2d ent_dir = new Point2d (  1.0, 1.0 );
		int nopoints = 4;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 1, 0 );
		p[2] = new Point2d ( 0, -1 );
		p[3] = new Point2d ( -1, 0 );
		// All weights are 1, so the shape is the plain diamond.
		for ( int i = 0; i < nopoints; i ++ ) {
			w[i] = 1;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// For this ray the geometry gives no crossing, so the loop body runs only if the call
		// reports one.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		// This count is printed even when it is 0.
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			// A weight of 1 sends every reported hit through the line branches.
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// With dir (1,1), each unit of tau adds about 0.7071 to both x and y.
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			// glen comes from the line's tangent, which a line segment gives in the same direction
			// for every parameter.
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}
	// y = 2.0
	// outlines plus normal and bezier has outline
	// olive normals, wrong dir arrow
	// olive normals
	public static void Example16()
	{
		// Same ray as Example15, from (-0.6,0.5) along (1,1), against the eight-point layout with
		// middle weight 0. The corners are unchanged, so the line still runs 1.1 along -x + y,
		// parallel to the chord from (-1,0) to (0,1).
		Point2d ent_org = new Point2d (  - 0.6 , 0.5 );
		Point2d ent_dir = new Point2d (  1.0, 1.0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// Weight 2 on corners and 0 on the (0,0) controls.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 0;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// Any hits returned here can only come from the weight-2 segments, since no index has
		// weight 1.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			// Not taken with this weight pattern.
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					// For index 0 this rebuilds the segment (0,1) → (0,0) → (1,0) with middle
					// weight 0.
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// rx and ry grow together because dir.X equals dir.Y.
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			// As in Example12, a zero tangent would make glen 0 before the division.
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}
	// y = 2.0
	public static void Example17()
	{
		// The ray starts at (-1,0.9) and heads along (1,-1). As (-1+s, 0.9-s), it reaches
		// (-0.05,-0.05) at s = 0.95, close to the shared control point (0,0). The corners run
		// (0,1), (1,0), (0,-1), (-1,0), with middle weight 1 on every segment.
		Point2d ent_org = new Point2d ( - 1.0 , 0.9 );
		Point2d ent_dir = new Point2d (  1.0, -1.0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0, 0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// Corners get 2 and controls get 1, so an odd index here carries weight 1 and would be
		// rebuilt below as a straight line from that control point to the next corner.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 1;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// Results go into three eight-slot arrays.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			// An even index never takes this branch here, because every even weight is 2.
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				// Index 0 uses (0,1), (0,0), (1,0). Index 2 uses (1,0), (0,0), (0,-1). Index 4
				// uses (0,-1), (0,0), (-1,0).
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					// Index 6 closes the outline: (-1,0), (0,0) and the wrapped p[0] = (0,1).
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// ry falls as rx rises because dir = (1,-1). A tau of 0.95·√2 ≈ 1.3435 lands on
			// (-0.05,-0.05).
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					// Middle weight 1 is passed here, as for the point.
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			// Each line prints the normal's x then y, separated by a semicolon.
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}
	// y = 2.0
	// outline
	public static void Example18()
	{
		// Same ray as Example17, from (-1,0.9) along (1,-1), but the controls sit at the square's
		// corners: (1,1), (1,-1), (-1,-1), (-1,1). With middle weight 1, each segment runs from
		// one diamond corner toward the square corner beside it and on to the next diamond corner.
		Point2d ent_org = new Point2d ( - 1.0 , 0.9 );
		Point2d ent_dir = new Point2d (  1.0, -1.0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		// p[1] = (1,1) is the control for the segment from (0,1) to (1,0).
		p[1] = new Point2d ( 1, 1 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 1, -1 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( -1,-1 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( -1, 1 );
		// Weights 2,1,2,1,2,1,2,1 again.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 1;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// Any hits fill the first entries of the return arrays in the order the callee stores
		// them.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				// Index 2 uses (1,0), (1,-1), (0,-1), and index 4 uses (0,-1), (-1,-1), (-1,0).
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					// Index 6 closes through the control (-1,1) back to (0,1).
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// The ray point depends only on tau and the ray, not on the outline, so it can be
			// checked against the rebuilt curve point printed just before.
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					// The tangent is taken at the same parameter used for the point above.
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			// The unit normal comes out of the same quarter turn as in every other ray example.
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}
	// y = 2.0
	// inside outline
	// inside outline
	// errors all fixed now on
	// vertices and two curves in a row
	// double curve with only 6 points
	// does works now though
	// good outline curve
	public static void Example19()
	{
		// The same ray as Example17, along (1,-1) from (-1,0.9), with the same point set listed in
		// the other direction. The corners now run (0,1), (-1,0), (0,-1), (1,0), so every segment
		// is traced the opposite way round.
		Point2d ent_org = new Point2d ( - 1.0 , 0.9 );
		Point2d ent_dir = new Point2d (  1.0, -1.0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		// Only p[2] and p[6] swap places compared with Example17: p[2] = (-1,0) and p[6] = (1,0).
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( -1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0,0 );
		p[6] = new Point2d ( 1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// Weights 2 and 1, as in Example17, so the only change is the order of the points.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 1;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// Hits now report indices in this reversed listing, so a crossing near (-1,0) points at
		// segment 0 or 2 rather than 4 or 6.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				// Index 0 uses (0,1), (0,0), (-1,0), the upper-left segment, which Example17
				// reached at index 6.
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					// Index 6 closes from (1,0) through (0,0) to (0,1).
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// Same ray as Example17, so a given crossing gives the same rx and ry in both
			// examples.
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					// If the gradient follows the point order, reversing that order flips the
					// tangent and therefore the sign of the printed normal.
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			// Comparing these normals with Example17's shows how the listing order decides which
			// side the normal faces.
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}
	// y = 2.0
	// outline
	public static void Example20()
	{
		// The ray starts at (-1,-0.1) and heads along (1,1). As (-1+s, -0.1+s), it crosses the x
		// axis at (-0.9,0) when s = 0.1 and the y axis at (0,0.9) when s = 1. The points use the
		// reversed order of Example19.
		Point2d ent_org = new Point2d ( - 1.0 , -0.1 );
		// |dir| = √2, so each unit of tau moves about 0.7071 in x and in y.
		Point2d ent_dir = new Point2d (  1.0, 1.0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( -1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0,0 );
		p[6] = new Point2d ( 1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// Corners 2 and controls 1, as in Example19.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 1;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// Eight return slots, one per point.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				// Index 2 uses (-1,0), (0,0), (0,-1), and index 4 uses (0,-1), (0,0), (1,0).
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// A tau of √2 ≈ 1.4142 puts the ray point at (0,0.9), where it crosses the y axis.
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			// glen is the length of the segment tangent at the hit.
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			// The listing is reversed here, so the normal direction follows the same rule as in
			// Example19.
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}
	// y = 2.0
	// passes through thinnest part of outline
	public static void Example21()
	{
		// The same ray as Example20, from (-1,-0.1) along (1,1), against the forward order of
		// Example17. Reached at s = 0.55, the point (-0.45,0.45) lies between the corner (-1,0),
		// the control (0,0) and the corner (0,1), inside their triangle.
		Point2d ent_org = new Point2d ( - 1.0 , -0.1 );
		Point2d ent_dir = new Point2d (  1.0, 1.0 );
		int nopoints = 8;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		p[0] = new Point2d ( 0, 1 );
		p[1] = new Point2d ( 0, 0 );
		p[2] = new Point2d ( 1, 0 );
		p[3] = new Point2d ( 0, 0 );
		p[4] = new Point2d ( 0, -1 );
		p[5] = new Point2d ( 0,0 );
		p[6] = new Point2d ( -1, 0 );
		p[7] = new Point2d ( 0, 0 );
		// Corners 2 and controls 1.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 1;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// Hits go into the three eight-slot arrays, in the order the callee stores them.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				// In this forward order, index 6 covers the upper-left segment (-1,0) → (0,0) →
				// (0,1), which the ray crosses near (-0.45,0.45).
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// A tau of 0.55·√2 ≈ 0.7778 gives (-0.45,0.45).
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			// A zero tangent at the thin part would leave glen at 0.
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			// Each hit's normal is printed on its own line after the two position lines.
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}
	// y = 2.0
	// no intersections
	public static void Example22()
	{
		// A horizontal ray from (-2,-0.1) along (1,0). Two weight-2 segments make the outline:
		// (1,0) → (0,-1) → (-1,0) below the axis, and the closing segment (-1,0) → (0,-0.5) →
		// (1,0), which uses the wrapped p[0].
		Point2d ent_org = new Point2d ( - 2.0 , -0.1 );
		Point2d ent_dir = new Point2d (  1.0, 0 );
		int nopoints = 4;
		Point2d[] p = new Point2d[nopoints];
		double[] w = new double[nopoints];
		int error = 0;
		// Example10's points, except that p[3] = (0,-0.5) instead of (0,1), so both segments bend
		// below the x axis.
		p[0] = new Point2d ( 1, 0 );
		p[1] = new Point2d ( 0, -1 );
		p[2] = new Point2d ( -1, 0 );
		// This control point sets the closing segment's middle point.
		p[3] = new Point2d ( 0, -.5 );
		// With four points, i takes 0 and 2, so w becomes 2, 1, 2, 1.
		for ( int i = 0; i < nopoints; i += 2 ) {
			w[i] = 2;
			w[i+1] = 1;
		}

		// return storage
		double[] tau_ent_a = new double[nopoints];
		double[] tcurve_t_a = new double[nopoints];
		int[] noBezier_loc_a = new int[nopoints];
		for ( int i = 0; i < nopoints; i ++ ) {
			tau_ent_a[i] = 0;
			tcurve_t_a[i] = 0;
			noBezier_loc_a[i] = 0;
		}

		// The return arrays hold up to four hits.
		int ent_hits = LineBezier2.RayIntersectsBezierCurve (
			p,
			w,
			nopoints,
			ent_org,
			ent_dir,
			ref tau_ent_a,
			ref tcurve_t_a,
			ref noBezier_loc_a,
			ref error
			);
		// The count alone shows whether the call reported any crossing of the line y = -0.1.
		Console.WriteLine("ent_hits " + ent_hits );
		for ( int n = 0; n < ent_hits; n ++ ) {
			Console.WriteLine("tau " + tau_ent_a[n] + 
				" tcurve " + tcurve_t_a[n] +
				" errorflag " + error +
				" noBezier " + noBezier_loc_a[n] );

			// Bezier curve position at intersection, x and y
			double px = 0;
			double py = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {	// line
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.Line( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {	// Bezier curve
				// Index 0 is below nopoints-2 = 2 and uses p[0], p[1], p[2].
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					// Index 2 equals nopoints-2, so the end point wraps to p[0] = (1,0) for the
					// segment through (0,-0.5).
					LineBezier2.BezierCurve2( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref px, ref py);
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			Console.WriteLine("x= " + px + " y= " + py);

			// point of intersection on the ray, x and y
			double rx = ent_org.X + tau_ent_a[n]  * ent_dir.X / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir) );
			// dir.Y is 0, so ry is always -0.1, and rx = -2 + tau because |dir| = 1.
			double ry = ent_org.Y + tau_ent_a[n]  * ent_dir.Y / Math.Sqrt ( Point2d.Dot ( ent_dir, ent_dir ) );
			Console.WriteLine("x= " + rx + " y= " + ry );

			// normal at intersection point
			double gx, gy;
			gx = 0;
			gy = 0;
			if ( w[noBezier_loc_a[n]] == 1 ) {
				if ( noBezier_loc_a[n] < nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, tcurve_t_a[n], ref gx, ref gy );
				} else if ( noBezier_loc_a[n] == nopoints - 1 ) {
					LineBezier2.LineGradient( p[noBezier_loc_a[n]].X, p[0].X, p[noBezier_loc_a[n]].Y, p[0].Y, tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error1!" );
				}
			} else if ( w[noBezier_loc_a[n]] == 2 ) {
				if ( noBezier_loc_a[n] < nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[noBezier_loc_a[n]+2].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[noBezier_loc_a[n]+2].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else if ( noBezier_loc_a[n] == nopoints - 2 ) {
					LineBezier2.BezierCurve2Gradient( p[noBezier_loc_a[n]].X, p[noBezier_loc_a[n]+1].X, p[0].X, p[noBezier_loc_a[n]].Y, p[noBezier_loc_a[n]+1].Y, p[0].Y, w[noBezier_loc_a[n]+1], tcurve_t_a[n], ref gx, ref gy  );
				} else {
					Console.WriteLine("Error2!" );
				}
			} else {
				Console.WriteLine("Error3!" );
			}
			// glen comes from whichever of the two weight-2 segments was hit.
			double glen = Math.Sqrt ( gx*gx+gy*gy );
			// The normal is printed once per reported hit, after the ray point.
			Console.WriteLine("normal at intersection point: (" + (gy/glen) + ";" + ((-gx)/glen) + ")");
		}
	}

} // class TestBezier2
} // namespace RayTracerDataModel
