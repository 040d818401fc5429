/*
 * Builds closed edge outlines from curve segments and fills them with EdgeFill along Vector.Z1;
 * two of the three examples also register the fill in a RayTracer and trace rays through it. Each
 * example adds glass to a MediaLibrary and imports it before looking up media by name. Example1
 * traces a 3 by 3 grid light source and prints each ray's state. Example2 only builds and reports
 * a triangle outline. CircleArc traces one ray through an arc-and-line outline.
 */
using System;
using RayTracerDataModel; // for ray tracer
using System.Collections.Generic; // for List



namespace RayTracerDataModel
{

public static class TestEdgeFill
{


public static void Example1 ()
{

	// 1a. Media
	RayTracer rt = new RayTracer ();
	
	MediaLibrary M = new MediaLibrary ();
	M.Add(1.51, 0.0, "glass", "glass");

	rt.MediaImport(M);

	PhysicalInterface t_auto_l_1_front = new PhysicalInterface(CoatingType.cConstant, M.Get("air"), M.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);

	
	// Coating t_auto_l_1_edge_det Absorption ( (const 1.000) (const2 0.000) ) ;
	PhysicalInterface t_auto_escape = new PhysicalInterface(CoatingType.cConstant, M.Get("air"), M.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

	
    // 1b. Objects
	// Edge points
	BezierPolynom lneA   = new BezierPolynom (new Vector( 0.0,  1.0, 1.0, 1.0), new Vector (0.0, 0.0, 1.0, 1.0), new Vector ( 1.0,  0.0, 1.0, 1.0), 1.0);
	// Each segment starts where the previous ends: (0,1) → (1,0) → (0,-1) → (-1,0) → back to
	// (0,1), all at z = 1 with middle point (0,0,1). The four pieces form a closed loop.
	BezierPolynom lneB = new BezierPolynom (new Vector ( 1.0,  0.0, 1.0, 1.0), new Vector (0.0, 0.0, 1.0, 1.0), new Vector ( 0.0, -1.0, 1.0, 1.0), 1.0);
	BezierPolynom lneC  = new BezierPolynom (new Vector ( 0.0, -1.0, 1.0, 1.0), new Vector (0.0, 0.0, 1.0, 1.0), new Vector (-1.0,  0.0, 1.0, 1.0), 1.0);
	BezierPolynom lneD  = new BezierPolynom (new Vector (-1.0,  0.0, 1.0, 1.0), new Vector (0.0, 0.0, 1.0, 1.0), new Vector ( 0.0,  1.0, 1.0, 1.0), 1.0);


	int num_lnes = 4;
	// num_lnes equals the number of AddSegment calls that follow.
	EdgeProfile LNE = new EdgeProfile(num_lnes);
	LNE.AddSegment(lneA);
	LNE.AddSegment(lneB);
	LNE.AddSegment(lneC);
	LNE.AddSegment(lneD);
	
	System.Console.WriteLine ("IsClosed: " + LNE.IsClosed);
	System.Console.WriteLine ("MaxHits: " + LNE.MaxHits);
	
    EdgeFill r_LNE = new EdgeFill(LNE, Vector.Z1);	

	// Printed again after wrapping, to set the fill's MaxHits beside the profile's.
	System.Console.WriteLine ("MaxHits: " + r_LNE.MaxHits);
	
	//  PhysicalObjects	
	rt.PhysicalObjectAdd (r_LNE, t_auto_escape, "Edge");	

	
	
	// 1c. Ray
	Affine a = new Affine ();
	// A 3 by 3 grid of rays over a 0.1 by 0.1 rectangular aperture. Its direction is set to +z
	// before the source is added to the tracer.
	LightSourceGridRect ls = new LightSourceGridRect(a, 300.0, 3, 3, new Aperture (ApertureType.RECTANGLE, 0.1, 0.1, 0.0, 0.0, 0.0), true);
	ls.RaysDirection (new DifVector(0.0, 0.0, 1.0, 0.0));
	rt.LightSourceAdd(ls);
	
	rt.TraceAllSources (0);
	
	// Reads the first ls.NRays entries of rt.Rays and prints each ray's start and final state, XY
	// Jacobian and irradiance.
	for (int n0 = 0; n0<ls.NRays; n0++)
	{
		System.Console.WriteLine ("Startposition " + rt.Rays[n0].Startposition.ToString());
		System.Console.WriteLine ("Startdirection " + rt.Rays[n0].Startdirection.ToString());
		System.Console.WriteLine ("Position " + rt.Rays[n0].Position.ToString());
		System.Console.WriteLine ("Direction " + rt.Rays[n0].Direction.ToString());
		System.Console.WriteLine ("Jacobian " + rt.Rays[n0].Position.Jacobian_XY);
	
		System.Console.WriteLine ("Irradiance " + rt.Rays[n0].CalculateIrradiance_XY());
	}
	
	
}



public static void Example2 ()
{

	// 1a. Media
	RayTracer rt = new RayTracer ();
	
	MediaLibrary M = new MediaLibrary ();
	M.Add(1.51, 0.0, "glass", "glass");

	rt.MediaImport(M);

	PhysicalInterface t_auto_l_1_front = new PhysicalInterface(CoatingType.cConstant, M.Get("air"), M.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);

	
	// Coating t_auto_l_1_edge_det Absorption ( (const 1.000) (const2 0.000) ) ;
	PhysicalInterface t_auto_escape = new PhysicalInterface(CoatingType.cConstant, M.Get("air"), M.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

	
    // 1b. Objects
	// Edge points
	Line3D lneA   = new Line3D (new Vector(1.0, 2.0, 3.0, 1.0), new Vector(4.0, 5.0, 6.0, 1.0));
	// The lines run (1,2,3) → (4,5,6) → (1,1,1) → (1,2,3), each starting where the previous one
	// ends, so the outline closes. Here only the profile and the fill are built; nothing is
	// traced.
	Line3D lneB = new Line3D (new Vector(4.0, 5.0, 6.0, 1.0), new Vector(1.0, 1.0, 1.0, 1.0));
	Line3D lneC  = new Line3D (new Vector(1.0, 1.0, 1.0, 1.0), new Vector (1.0, 2.0, 3.0, 1.0));


	int num_lnes = 3;
	EdgeProfile LNE = new EdgeProfile(num_lnes);
	LNE.AddSegment(lneA);
	LNE.AddSegment(lneB);
	LNE.AddSegment(lneC);
	
	System.Console.WriteLine ("IsClosed: " + LNE.IsClosed);
	System.Console.WriteLine ("MaxHits: " + LNE.MaxHits);
	
    EdgeFill r_LNE = new EdgeFill(LNE, Vector.Z1);	

	System.Console.WriteLine ("MaxHits: " + r_LNE.MaxHits);
	
}


public static void CircleArc ()
{

	// 1a. Media
	RayTracer rt = new RayTracer ();
	
	MediaLibrary M = new MediaLibrary ();
	M.Add(1.51, 0.0, "glass", "glass");

	rt.MediaImport(M);

	PhysicalInterface t_auto_escape = new PhysicalInterface(CoatingType.cConstant, M.Get("air"), M.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

	
    // 1b. Objects
	// Edge points
	CircleArc lneA   = new CircleArc (new Vector(1.0, 0.0, 0.0, 1.0), new Vector(9.0, 0.0, 0.0, 1.0), new Vector (5.0, -1.0, 0.0, 1.0), new Vector(0, 0, -1, 1.0) );
	// The line returns from (9,0,0) to (1,0,0), the arc's first two vectors, closing a two-segment
	// outline.
	Line3D lneB = new Line3D (new Vector(9.0, 0.0, 0.0, 1.0), new Vector(1.0, 0.0, 0.0, 1.0));

	int num_lnes = 2;
	EdgeProfile LNE = new EdgeProfile(num_lnes);
	LNE.AddSegment(lneA);
	LNE.AddSegment(lneB);
	
    EdgeFill r_LNE = new EdgeFill(LNE, Vector.Z1);	
	
	rt.PhysicalObjectAdd (r_LNE, t_auto_escape, "Edge");	

	
	
	Ray theray;
	theray = new Ray();
	// One ray starts at (5, 5, -1), below the outline's z = 0 plane, heads along +z with flux 1,
	// and is traced once.
	theray.Position   = new DifVector(5.0, 5.0, -1.0, 1.0);
	theray.Direction  = new DifVector(0.0, 0.0,  1.0, 1.0);
	theray.Flux = 1.0;
	rt.TraceRay (ref theray, 0 );
	
	
}


} // static class




} // namespace RayTracerDataModel
