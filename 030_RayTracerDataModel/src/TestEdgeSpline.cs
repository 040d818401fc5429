/*
 * Builds the same curve outlines as the edge-fill tests but neither fills nor traces them. It only
 * prints whether each EdgeProfile reports itself closed, and its MaxHits.
 */
using System;
using RayTracerDataModel; // for ray tracer



namespace RayTracerDataModel
{

public static class TestEdgeSpline
{


public static void Example1 ()
{

    // 1b. Objects
	// Edge points
	BezierPolynom lneA   = new BezierPolynom (new Vector( 0.0,  1.0, 1.0, 1.0), new Vector (0.0, 0.0, 1.0, 1.0), new Vector ( 1.0,  0.0, 1.0, 1.0), 1.0);
	// The four Bezier pieces chain end to end, (0,1) → (1,0) → (0,-1) → (-1,0) → (0,1), at z = 1.
	BezierPolynom lneB = new BezierPolynom (new Vector ( 1.0,  0.0, 1.0, 1.0), new Vector (0.0, 0.0, 1.0, 1.0), new Vector ( 0.0, -1.0, 1.0, 1.0), 1.0);
	BezierPolynom lneC  = new BezierPolynom (new Vector ( 0.0, -1.0, 1.0, 1.0), new Vector (0.0, 0.0, 1.0, 1.0), new Vector (-1.0,  0.0, 1.0, 1.0), 1.0);
	BezierPolynom lneD  = new BezierPolynom (new Vector (-1.0,  0.0, 1.0, 1.0), new Vector (0.0, 0.0, 1.0, 1.0), new Vector ( 0.0,  1.0, 1.0, 1.0), 1.0);


	int num_lnes = 4;
	EdgeProfile LNE = new EdgeProfile(num_lnes);
	LNE.AddSegment(lneA);
	LNE.AddSegment(lneB);
	LNE.AddSegment(lneC);
	LNE.AddSegment(lneD);
	
	System.Console.WriteLine ("IsClosed: " + LNE.IsClosed);
	System.Console.WriteLine ("MaxHits: " + LNE.MaxHits);
	
	
}



public static void Example2 ()
{

    // 1b. Objects
	// Edge points
	Line3D lneA   = new Line3D (new Vector(1.0, 2.0, 3.0, 1.0), new Vector(4.0, 5.0, 6.0, 1.0));
	// The three lines chain (1,2,3) → (4,5,6) → (1,1,1) and back to (1,2,3).
	Line3D lneB = new Line3D (new Vector(4.0, 5.0, 6.0, 1.0), new Vector(1.0, 1.0, 1.0, 1.0));
	Line3D lneC  = new Line3D (new Vector(1.0, 1.0, 1.0, 1.0), new Vector (1.0, 2.0, 3.0, 1.0));


	int num_lnes = 3;
	EdgeProfile LNE = new EdgeProfile(num_lnes);
	LNE.AddSegment(lneA);
	LNE.AddSegment(lneB);
	LNE.AddSegment(lneC);
	
	System.Console.WriteLine ("IsClosed: " + LNE.IsClosed);
	System.Console.WriteLine ("MaxHits: " + LNE.MaxHits);
}



} // static class




} // namespace RayTracerDataModel
