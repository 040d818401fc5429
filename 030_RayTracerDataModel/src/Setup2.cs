/*
 * Traces rays from the point (0, 10, -50) through a two-faced lens onto a detector plane. Each
 * example builds the same air and glass media, surfaces and physical objects, then steps every ray
 * by hand through front face, back face and detector in that fixed order. At each step
 * IntersectWithRay writes a length that GetSurfaceNormal and CreateRayTransmitted then use, and
 * CreateRayTransmitted updates the ray through ref. Example1 fans ten rays in one plane and plots
 * where they land, Example2 does the same for a 10 by 10 grid of directions, and Example3 records
 * four positions per ray and plots the paths against z.
 */
using System;
using RayTracerDataModel; // for ray tracer
using System.Collections.Generic; // for List



namespace RayTracerDataModel
{

public static class Setup2
{


/// <summary>
/// Writes one line to the console; the examples use it to report a missed surface and each ray's
/// detector result.
/// </summary>
public static void Print (string s)
{
    System.Console.WriteLine(s);
}



/// <summary>
/// Traces ten rays whose tilt grows by one degree each and plots their x, y positions after the
/// detector step.
/// </summary>
public static void Example1 ()
{

	// 1a. Media
	
	Medium m_Air = new Medium(0, 1.00, 0.0);
	Medium m_Glass = new Medium(1, 1.51, 0.0);
	// Collects both media into the list passed to every CreateRayTransmitted call below.
	List<Medium> M = new List<Medium>();
	M.Add(m_Air);
	M.Add(m_Glass);

	
	
	
    // 1b. Objects
	// Lens 
	Conicoid r_1 = new Conicoid(35.01122, 0.0, new Aperture (ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0)); //superpose (0,0,0,1) (0,0,1,0) r_1
	// Shift moves the front face 10 along z and, below, the back face 14, leaving 4 units between
	// the two faces on the axis.
	r_1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
	Conicoid r_2 = new Conicoid(-35.01122, 0.0, new Aperture (ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0)); //superpose (0,0,0,1) (0,0,1,0) r_2
	r_2.Shift(new Vector(0.0, 0.0, 14.0, 0.0));
	TruncatedCone r_edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);
	Plane r_det = new Plane(new Aperture (ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 85.0);	
	// Coating t_auto_l_1_front Trans ( (nbr1 1.000) (nbr2 1.510) )
	PhysicalInterface t_auto_l_1_front = new PhysicalInterface(new Coating(-1.0, 0.0, ""), m_Air, m_Glass, PropagationMechanism.TRANSMISSION);
	
	// Coating t_auto_l_1_edge_det Absorption ( (const 1.000) (const2 0.000) ) ;
	PhysicalInterface t_auto_escape = new PhysicalInterface(CoatingType.cConstant, m_Air, m_Air, 0.0, 0.0, PropagationMechanism.UNDEFINED);

	//  PhysicalObjects	
	PhysicalObject po_auto_l_1_front = new PhysicalObject(r_1, t_auto_l_1_front, 0, "L1.Front");	
	// The back face reuses the front's interface object, with air then glass in the same order.
	PhysicalObject po_auto_l_1_back = new PhysicalObject(r_2, t_auto_l_1_front, 1, "L1.Back");	
	PhysicalObject po_auto_l_1_edge = new PhysicalObject(r_edge, t_auto_escape, 2, "L1.Edge");	
	PhysicalObject po_auto_det = new PhysicalObject(r_det, t_auto_escape, 3, "DET");	

	
	
	// 1c. Ray
	int NR = 10;
	// Each slot holds one ray, which CreateRayTransmitted replaces or updates through ref at each
	// surface.
	Ray[] theray = new Ray[NR];
	int n0;
	
	
	// Shared by every surface step: IntersectWithRay writes the hit length here, and the same
	// value then feeds GetSurfaceNormal and CreateRayTransmitted.
	Difvar suggested_length;
	DifVector surface_normal;
	
	RayTracerGlobalProperties gp;

	for (n0 = 0; n0<NR; n0++)
	{
		
		// Variables
		suggested_length= (Difvar) 0.0;
		surface_normal = null;

		// A fresh global-properties object is made for each ray here, while Example2 and Example3
		// share one object across all their rays.
		gp = new RayTracerGlobalProperties();
			
		// Starting point in xy plane
		double theta_x = -(n0+1);
		// theta_x runs from -1 to -10 degrees for n0 = 0..9. With theta_y fixed at 90 degrees its
		// cosine is near zero and its sine is one, so each ray leans only in y, by sin(theta_x).
		double theta_y = 90.0;

		// Startposition
		double cthetx, sthetx, cthety, sthety;

		cthetx = Math.Cos(MathLib.Radians(theta_x));
		sthetx = Math.Sin(MathLib.Radians(theta_x));
		cthety = Math.Cos(MathLib.Radians(theta_y));
		sthety = Math.Sin(MathLib.Radians(theta_y));

		// Jacobian
		Difvar.reset();


		// Starts at (0, 10, -50) with direction (cos(theta_y)·sin(theta_x),
		// sin(theta_y)·sin(theta_x), 1). For n0 = 0 that is roughly (0, -0.01745, 1), so y falls
		// toward the axis as z grows.
		theray[n0] = new Ray(0.0, 10.0, -50.0, cthety * sthetx, sthety * sthetx, 1.0, 0.55, true, true, false);

		
		// A nonzero return means a hit. After a miss the ray is still tested against the next
		// surface, so the three blocks must stay in front, back, detector order.
		if (po_auto_l_1_front.IntersectWithRay (theray[n0], ref suggested_length, true) != 0)
		{
			surface_normal = po_auto_l_1_front.GetSurfaceNormal (theray[n0], suggested_length);
			RayTracer.CreateRayTransmitted (surface_normal, suggested_length, po_auto_l_1_front, M, gp, ref theray[n0]);
		}
		else
			Print("No intersection!");
			
		
		if (po_auto_l_1_back.IntersectWithRay (theray[n0], ref suggested_length, true) != 0)
		{
			surface_normal = po_auto_l_1_back.GetSurfaceNormal (theray[n0], suggested_length);
			RayTracer.CreateRayTransmitted (surface_normal, suggested_length, po_auto_l_1_back, M, gp, ref theray[n0]);
		}
		else
			Print("No intersection!");
		
		
		if (po_auto_det.IntersectWithRay(theray[n0], ref suggested_length, true) != 0)
		{
			surface_normal = po_auto_det.GetSurfaceNormal (theray[n0], suggested_length);
			RayTracer.CreateRayTransmitted (surface_normal, suggested_length, po_auto_det, M, gp, ref theray[n0]);
		}
		else	
			Print("No intersection!");
		
		
			// Runs for every ray whether or not the detector was hit, reporting whatever position
			// the ray holds after the three steps.
			Print("On det z = " + theray[n0].Position.Z.V + " and theta = " + theta_x + ": Jacobian = " + theray[n0].Position.Jacobian_XY);

		
	}
	
	Plot p = new Plot ("setup2_1.txt", "Setup2 - Irradiance", "x[mm]", "y[mm]", false, true);

	// The bounds start at ±1 and only widen, so the plot always covers at least -1 to 1. If every
	// ray lands at x = 0, Xmin and Xmax stay at -1 and 1.
	double Xmin = -1.0, Ymin = -1.0, Xmax = 1.0, Ymax = 1.0;
	double[] XX = new double[NR];
	double[] YY = new double[NR];
	for (n0 = 0; n0<NR; n0++)
	{
		XX[n0] = theray[n0].Position.X.V;
		YY[n0] = theray[n0].Position.Y.V;
		Xmin = (XX[n0] < Xmin) ? XX[n0] : Xmin;
		Ymin = (YY[n0] < Ymin) ? YY[n0] : Ymin;
		Xmax = (XX[n0] > Xmax) ? XX[n0] : Xmax;
		Ymax = (YY[n0] > Ymax) ? YY[n0] : Ymax;
	}
	p.Xmin = Xmin;
	p.Ymin = Ymin;
	p.Xmax = Xmax;
	p.Ymax = Ymax;
	
	// One symbol per ray at its final x, y position.
	PlotData pd1 = new PlotData (XX, YY, Type.SYMBOL, 0, Color.BLACK);
    p.AttachData (pd1);

	p.CloseFile ();
	p.Show ();
	
}



/// <summary>
/// Repeats Example1 with ten azimuth steps for each tilt, tracing 100 rays stored in one flat
/// array.
/// </summary>
public static void Example2 ()
{

	// 1a. Media
	
	Medium m_Air = new Medium(0, 1.00, 0.0);
	Medium m_Glass = new Medium(1, 1.51, 0.0);
	List<Medium> M = new List<Medium>();
	M.Add(m_Air);
	M.Add(m_Glass);

	// One global-properties object serves all 100 rays.
	RayTracerGlobalProperties gp = new RayTracerGlobalProperties();
	
	
    // 1b. Objects
	// Lens 
	Conicoid r_1 = new Conicoid(35.01122, 0.0, new Aperture (ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0)); //superpose (0,0,0,1) (0,0,1,0) r_1
	r_1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
	Conicoid r_2 = new Conicoid(-35.01122, 0.0, new Aperture (ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0)); //superpose (0,0,0,1) (0,0,1,0) r_2
	r_2.Shift(new Vector(0.0, 0.0, 14.0, 0.0));
	TruncatedCone r_edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);
	Plane r_det = new Plane(new Aperture (ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 85.0);	
	// Coating t_auto_l_1_front Trans ( (nbr1 1.000) (nbr2 1.510) )
	PhysicalInterface t_auto_l_1_front = new PhysicalInterface(new Coating(-1.0, 0.0, ""), m_Air, m_Glass, PropagationMechanism.TRANSMISSION);
	
	// Coating t_auto_l_1_edge_det Absorption ( (const 1.000) (const2 0.000) ) ;
	PhysicalInterface t_auto_escape = new PhysicalInterface(CoatingType.cConstant, m_Air, m_Air, 0.0, 0.0, PropagationMechanism.UNDEFINED);

	//  PhysicalObjects	
	PhysicalObject po_auto_l_1_front = new PhysicalObject(r_1, t_auto_l_1_front, 0, "L1.Front");	
	PhysicalObject po_auto_l_1_back = new PhysicalObject(r_2, t_auto_l_1_front, 1, "L1.Back");	
	PhysicalObject po_auto_l_1_edge = new PhysicalObject(r_edge, t_auto_escape, 2, "L1.Edge");	
	PhysicalObject po_auto_det = new PhysicalObject(r_det, t_auto_escape, 3, "DET");	

	
	
	// 1c. Ray
	int NR = 10;
	// Ray (n0, n1) lives at index n0*NR + n1, so n0 = 2, n1 = 3 is slot 23. The same formula
	// indexes XX and YY below.
	Ray[] theray = new Ray[NR*NR];
	int n0, n1;
	
	
	Difvar suggested_length;
	DifVector surface_normal;
	
	for (n0 = 0; n0<NR; n0++)
	{
		for (n1 = 0; n1<NR; n1++)
		{
			// Variables
			suggested_length= (Difvar) 0.0;
			surface_normal = null;
			
			// Starting point in xy plane
			double theta_x = -(n0+1);
			// n1*360/NR is integer arithmetic. With NR = 10 it gives 0, 36, ... 324, so theta_y
			// runs from 90 to 414 degrees. An NR that does not divide n1*360 truncates: NR = 7, n1
			// = 1 gives 51, not 51.43.
			double theta_y = 90.0+n1*360/NR;

			// Startposition
			double cthetx, sthetx, cthety, sthety;

			cthetx = Math.Cos(MathLib.Radians(theta_x));
			sthetx = Math.Sin(MathLib.Radians(theta_x));
			cthety = Math.Cos(MathLib.Radians(theta_y));
			sthety = Math.Sin(MathLib.Radians(theta_y));

			// Jacobian
			Difvar.reset();


			// The x and y direction components lie on a circle of radius |sin(theta_x)| at angle
			// theta_y, so each tilt's ten rays fan around +z. n1 = 0 gives the same ray as
			// Example1.
			theray[n0*NR+n1] = new Ray(0.0, 10.0, -50.0, cthety * sthetx, sthety * sthetx, 1.0, 0.55, true, true, false);
			
			if (po_auto_l_1_front.IntersectWithRay (theray[n0*NR+n1], ref suggested_length, true) != 0)
			{
				surface_normal = po_auto_l_1_front.GetSurfaceNormal (theray[n0*NR+n1], suggested_length);
				RayTracer.CreateRayTransmitted (surface_normal, suggested_length, po_auto_l_1_front, M, gp, ref theray[n0*NR+n1]);
			}
			else
				Print("No intersection!");
			
		
			if (po_auto_l_1_back.IntersectWithRay (theray[n0*NR+n1], ref suggested_length, true) != 0)
			{
				surface_normal = po_auto_l_1_back.GetSurfaceNormal (theray[n0*NR+n1], suggested_length);
				RayTracer.CreateRayTransmitted (surface_normal, suggested_length, po_auto_l_1_back, M, gp, ref theray[n0*NR+n1]);
			}
			else
				Print("No intersection!");
		
		
			if (po_auto_det.IntersectWithRay(theray[n0*NR+n1], ref suggested_length, true) != 0)
			{
				surface_normal = po_auto_det.GetSurfaceNormal (theray[n0*NR+n1], suggested_length);
				RayTracer.CreateRayTransmitted (surface_normal, suggested_length, po_auto_det, M, gp, ref theray[n0*NR+n1]);
			}
			else	
				Print("No intersection!");
		
		
			Print("On det z = " + theray[n0*NR+n1].Position.Z.V + " and theta = " + theta_x + " and phi = " + theta_y + ": Jacobian = " + theray[n0*NR+n1].Position.Jacobian_XY);

		}		
	}
	
	
	Plot p = new Plot ("setup2_2.txt", "Setup2 - Irradiance", "x[mm]", "y[mm]", false, true);

	// Same ±1 starting bounds as Example1, widened over all 100 landing points.
	double Xmin = -1.0, Ymin = -1.0, Xmax = 1.0, Ymax = 1.0;
	double[] XX = new double[NR*NR];
	double[] YY = new double[NR*NR];
	for (n0 = 0; n0<NR; n0++)
	{
		for (n1 = 0; n1<NR; n1++)
		{
			XX[n0*NR+n1] = theray[n0*NR+n1].Position.X.V;
			YY[n0*NR+n1] = theray[n0*NR+n1].Position.Y.V;
			Xmin = (XX[n0*NR+n1] < Xmin) ? XX[n0*NR+n1] : Xmin;
			Ymin = (YY[n0*NR+n1] < Ymin) ? YY[n0*NR+n1] : Ymin;
			Xmax = (XX[n0*NR+n1] > Xmax) ? XX[n0*NR+n1] : Xmax;
			Ymax = (YY[n0*NR+n1] > Ymax) ? YY[n0*NR+n1] : Ymax;
		}
	}
	p.Xmin = Xmin;
	p.Ymin = Ymin;
	p.Xmax = Xmax;
	p.Ymax = Ymax;
	
	PlotData pd1 = new PlotData (XX, YY, Type.SYMBOL, 0, Color.BLACK);
    p.AttachData (pd1);

	p.CloseFile ();
	p.Show ();
	
}



/// <summary>
/// Traces the same 100 rays as Example2, but keeps each ray's position at four stages and draws the
/// paths as lines.
/// </summary>
public static void Example3 ()
{

	// 1a. Media
	
	Medium m_Air = new Medium(0, 1.00, 0.0);
	Medium m_Glass = new Medium(1, 1.51, 0.0);
	List<Medium> M = new List<Medium>();
	M.Add(m_Air);
	M.Add(m_Glass);

	RayTracerGlobalProperties gp = new RayTracerGlobalProperties();

	
	
    // 1b. Objects
	// Lens 
	Conicoid r_1 = new Conicoid(35.01122, 0.0, new Aperture (ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0)); //superpose (0,0,0,1) (0,0,1,0) r_1
	r_1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
	Conicoid r_2 = new Conicoid(-35.01122, 0.0, new Aperture (ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0)); //superpose (0,0,0,1) (0,0,1,0) r_2
	r_2.Shift(new Vector(0.0, 0.0, 14.0, 0.0));
	TruncatedCone r_edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);
	Plane r_det = new Plane(new Aperture (ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 85.0);	
	// Coating t_auto_l_1_front Trans ( (nbr1 1.000) (nbr2 1.510) )
	PhysicalInterface t_auto_l_1_front = new PhysicalInterface(new Coating(-1.0, 0.0, ""), m_Air, m_Glass, PropagationMechanism.TRANSMISSION);
	
	// Coating t_auto_l_1_edge_det Absorption ( (const 1.000) (const2 0.000) ) ;
	PhysicalInterface t_auto_escape = new PhysicalInterface(CoatingType.cConstant, m_Air, m_Air, 0.0, 0.0, PropagationMechanism.UNDEFINED);

	//  PhysicalObjects	
	PhysicalObject po_auto_l_1_front = new PhysicalObject(r_1, t_auto_l_1_front, 0, "L1.Front");	
	PhysicalObject po_auto_l_1_back = new PhysicalObject(r_2, t_auto_l_1_front, 1, "L1.Back");	
	PhysicalObject po_auto_l_1_edge = new PhysicalObject(r_edge, t_auto_escape, 2, "L1.Edge");	
	PhysicalObject po_auto_det = new PhysicalObject(r_det, t_auto_escape, 3, "DET");	

	
	
	// 1c. Ray
	int NR = 10;
	Ray[] theray = new Ray[NR*NR];
	// ray1_x[k][0..3] hold the x position at start, after the front face, after the back face and
	// after the detector; ray1_y and ray1_z follow the same layout.
	double[][] ray1_x = new double[NR*NR][];
	double[][] ray1_y = new double[NR*NR][];
	double[][] ray1_z = new double[NR*NR][];
	int n0, n1;
	
	
	Difvar suggested_length;
	DifVector surface_normal;
	
	for (n0 = 0; n0<NR; n0++)
	{
		for (n1 = 0; n1<NR; n1++)
		{
			// Variables
			ray1_x[n0*NR+n1] = new double[4];
			ray1_y[n0*NR+n1] = new double[4];
			ray1_z[n0*NR+n1] = new double[4];
			suggested_length= (Difvar) 0.0;
			surface_normal = null;
			
			// Starting point in xy plane
			double theta_x = -(n0+1);
			double theta_y = 90.0+n1*360/NR;

			// Startposition
			double cthetx, sthetx, cthety, sthety;

			cthetx = Math.Cos(MathLib.Radians(theta_x));
			sthetx = Math.Sin(MathLib.Radians(theta_x));
			cthety = Math.Cos(MathLib.Radians(theta_y));
			sthety = Math.Sin(MathLib.Radians(theta_y));

			// Jacobian
			Difvar.reset();


			theray[n0*NR+n1] = new Ray(0.0, 10.0, -50.0, cthety * sthetx, sthety * sthetx, 1.0, 0.55, true, true, false);
			ray1_x[n0*NR+n1][0] = theray[n0*NR+n1].Position.X.V;
			ray1_y[n0*NR+n1][0] = theray[n0*NR+n1].Position.Y.V;
			ray1_z[n0*NR+n1][0] = theray[n0*NR+n1].Position.Z.V;
			
			if (po_auto_l_1_front.IntersectWithRay (theray[n0*NR+n1], ref suggested_length, true) != 0)
			{
				surface_normal = po_auto_l_1_front.GetSurfaceNormal (theray[n0*NR+n1], suggested_length);
				RayTracer.CreateRayTransmitted (surface_normal, suggested_length, po_auto_l_1_front, M, gp,  ref theray[n0*NR+n1]);
			}
			else
				Print("No intersection!");
			
			// Recorded even after a miss, when the ray was not passed to CreateRayTransmitted for
			// this face.
			ray1_x[n0*NR+n1][1] = theray[n0*NR+n1].Position.X.V;
			ray1_y[n0*NR+n1][1] = theray[n0*NR+n1].Position.Y.V;
			ray1_z[n0*NR+n1][1] = theray[n0*NR+n1].Position.Z.V;
		
			if (po_auto_l_1_back.IntersectWithRay (theray[n0*NR+n1], ref suggested_length, true) != 0)
			{
				surface_normal = po_auto_l_1_back.GetSurfaceNormal (theray[n0*NR+n1], suggested_length);
				RayTracer.CreateRayTransmitted (surface_normal, suggested_length, po_auto_l_1_back, M, gp, ref theray[n0*NR+n1]);
			}
			else
				Print("No intersection!");
			
			ray1_x[n0*NR+n1][2] = theray[n0*NR+n1].Position.X.V;
			ray1_y[n0*NR+n1][2] = theray[n0*NR+n1].Position.Y.V;
			ray1_z[n0*NR+n1][2] = theray[n0*NR+n1].Position.Z.V;
		
			if (po_auto_det.IntersectWithRay(theray[n0*NR+n1], ref suggested_length, true) != 0)
			{
				surface_normal = po_auto_det.GetSurfaceNormal (theray[n0*NR+n1], suggested_length);
				RayTracer.CreateRayTransmitted (surface_normal, suggested_length, po_auto_det, M, gp, ref theray[n0*NR+n1]);
			}
			else	
				Print("No intersection!");
			
			ray1_x[n0*NR+n1][3] = theray[n0*NR+n1].Position.X.V;
			ray1_y[n0*NR+n1][3] = theray[n0*NR+n1].Position.Y.V;
			ray1_z[n0*NR+n1][3] = theray[n0*NR+n1].Position.Z.V;
			
		}		
	}
	
	
	Plot p = new Plot ("setup2_3.txt", "Setup2 - Rays", "z[mm]", "x[mm]/y[mm]", false, true);

	// Ymin and Ymax set the horizontal z range, -60 to 90, and the X-prefixed pairs set the
	// vertical range. These limits are fixed and do not follow the traced data.
	double Xmin_X = -30.0, Xmax_X = 30.0, Xmin_Y = -30.0, Xmax_Y = 30.0, Ymin = -60.0, Ymax = 90.0;

	p.Xmin = Ymin;
	p.Xmax = Ymax;	
	// With both pairs at ±30 these picks give -30 and 30; they differ only if the x and y limits
	// are set differently.
	p.Ymin = (Xmin_X < Xmin_Y) ? Xmin_X : Xmin_Y;
	p.Ymax = (Xmax_X > Xmax_Y) ? Xmax_X : Xmax_Y;
	
	PlotData[] pd1 = new PlotData[NR*NR];
	for (n0 = 0; n0<NR; n0++)
	{
		for (n1 = 0; n1<NR; n1++)
		{
			// Each ray becomes a polyline of its four x positions against z, in the default
			// PlotData style.
			pd1[n0*NR+n1] = new PlotData (ray1_z[n0*NR+n1], ray1_x[n0*NR+n1]);
			p.AttachData (pd1[n0*NR+n1]);
		}
	}

	PlotData[] pd2 = new PlotData[NR*NR];
	for (n0 = 0; n0<NR; n0++)
	{
		for (n1 = 0; n1<NR; n1++)
		{
			// A second polyline per ray plots y against z as a solid red line, so each ray appears
			// twice on the same axes.
			pd2[n0*NR+n1] = new PlotData (ray1_z[n0*NR+n1], ray1_y[n0*NR+n1], Type.LINE, LineStyle.SOLID, 0, Color.RED);
			p.AttachData (pd2[n0*NR+n1]);
		}
	}
	
	p.CloseFile ();
	p.Show ();
	

}


} // static class


} // namespace RayTracerDataModel
