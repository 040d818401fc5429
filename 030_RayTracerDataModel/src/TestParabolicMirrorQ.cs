using System;

namespace RayTracerDataModel
{
	/// <summary>
	/// Same mirror test as the R-based version, parametrised by q with the mirror shifted so the
	/// start point is the origin.
	/// </summary>
	public static class TestParabolicMirrorQ
	{
	 	private static double q= 1.0;
	 	private static double aperture  = 21.0;
	 	/// <summary>
	 	/// With q = 1 and aperture 21: 441*1/2 - 1/2 = 220.
	 	/// </summary>
	 	private static double z_det  = aperture*aperture*q/2.0-1.0/(2.0*q);
		private static int number_of_rays = 32;
		private static double theta_0 = 0.0;	// if theta < 90 deg and theta >270 deg the concalve part of the mirror is lit
		private static double theta_max = 180.0;
	
		public static void Print(string s)
		{
			Console.WriteLine(s);
		}

		public static void Example1()
		{		
			RayTracer r = new RayTracer();
			MediaLibrary media = new MediaLibrary();
			media.Add(1.51, 0.0, "glass", "glass");
	  		r.MediaImport(media);

			//B.3) Elements
			Conicoid mirror0 = new Conicoid(1.0/q, -1.0, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0.0, 0.0, 0.0));
			// Mirror of radius 1/q is moved by -1/(2q) along z so that z = 0, where the rays
			// start, lies at the distance R/2 from its vertex.
			mirror0.Shift(new Vector(0.0,0.0,-1.0/(2.0*q),0.0));
			
			Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0.0, 0.0, 0.0), z_det);
			PhysicalInterface surface_interface = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("glass"), 1.0, 0.0, PropagationMechanism.UNDEFINED);
			PhysicalInterface det_interface = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);
	
			r.PhysicalObjectAdd(mirror0, surface_interface, "ParabolicMirror");
			r.PhysicalObjectAdd(det, det_interface, "DET");
			r.DetectorAddFromId(r.PhysicalObjectGetId("DET"));
			
			Ray[] rays = new Ray[number_of_rays];
			// 180/32 = 5.625 degrees per ray; theta_max is excluded.
			double theta_delta = (theta_max-theta_0)/number_of_rays;

			double[] theta = new double[number_of_rays];		// angle between Z-axis and r.Direction
			double[] x = new double[number_of_rays];			// photon position reached on the detector (x-coordinate)
			double[] a = new double[number_of_rays];			// X-component of the startdirection vector
			double[] c = new double[number_of_rays];			// z-component of the startdirection vector
			double[] jacobian = new double[number_of_rays];		// jacobian = 1/(a+bx)^2 with a=c=1/2R and b=1 (calculated by PositionOnPlane.Distribution())
			double[] irradiance = new double[number_of_rays];	// the irradiance of the 2D bundle on the detector
			double[] irrad_theoretical = new double[number_of_rays];	// theoretical irradiance of the 2D parallel bundle on the detector 
			
			Point3dContainer spot = new Point3dContainer();

			//C) Trace
			int nsteps = 0;
			Difvar opl = 0.0;
			double min = double.PositiveInfinity;
			double max = double.NegativeInfinity;
			
			// Start rays inside the mirror
			for (int i = 0; i < number_of_rays; i++)	
			{

				double I = theta_0+i*theta_delta;		// half-angle of divergence				
				double theta_i = 0.0;
				
				double cosinoid = Math.Cos(MathLib.Radians(I));
				double sinoid = Math.Sin(MathLib.Radians(I));
				
				double cos_omega = Math.Cos(MathLib.Radians(theta_i));
				double sin_omega = Math.Sin(MathLib.Radians(theta_i));
				
				// start rays inside the mirror at (0,0,0) with direction towards the mirror (i.e., towards negative z)
				// determine if ray is the convex or concave part of the mirror
				bool c_negative = false;
				// concave part of the mirror is do the reflector
				if( I%360.0 < 90 || I%360.0 > 270){
					// Opposite test to the R-based version: true below 90 or above 270 degrees
					// modulo 360, so 0 degrees gives true and 90 gives false.
					c_negative = true;
				}
				
				Print("c_negative = " + c_negative);
				
				Difvar.reset();
				// Rays start at the origin; only X follows sin(I) since sin_omega is 0.
				rays[i] = new Ray(0.0, 0.0, 0, cos_omega*sinoid, sin_omega*sinoid, 1.0, 0.55, true, true, c_negative);
				Print("Start: direction = " + rays[i].Direction.ToString());

				nsteps = 0;
				opl = 0.0;
				r.TraceRay(ref rays[i], ref nsteps, ref opl, 2);
				
				Print("On det: nSteps =  " + nsteps);
				Print("On det: position = " + rays[i].Position.ToString());
				Print("On det: direction = " + rays[i].Direction.ToString());
				Print("On det: Irradiance = " + rays[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
					
				theta[i] = I;
				a[i] = rays[i].Startdirection.X*10.0;
				c[i] = rays[i].Startdirection.Z*10.0;
			
				x[i] = rays[i].Position.X.V;
				jacobian[i] = rays[i].Position.Jacobian_XY;
				irradiance[i] = rays[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines);
				
				double x2y2 = rays[i].Position.X.V*rays[i].Position.X.V + rays[i].Position.Y.V * rays[i].Position.Y.V;
				Print("x2y2 " + x2y2);
				
				// Theory 1/(q r^2/2 + 1/(2q))^2; at r = 0 and q = 1 it is 1/0.25 = 4.
				irrad_theoretical[i] = 1.0 / ((q/2.0*x2y2 + 1.0/(2.0*q))*(q/2.0*x2y2 + 1.0/(2.0*q)));
				
				Print("irrad_theoretical[i] " + irrad_theoretical[i]);
				
				

				min = -5.0;
				max = 10.0;
			}
		
			// Writes to the same file name as the R-based test, so running both overwrites one
			// result with the other.
			Plot plot = new Plot("parabolicmirror_2D.txt", "Graph","theta","x", false, theta[0],theta[number_of_rays-1],min,max,true);
			PlotData p1 = new PlotData(theta, x,	"x",	   		 Type.LINE, LineStyle.SOLID, 0,	Color.BLACK);
			PlotData p2 = new PlotData(theta, a,	"a*10",	   		 Type.LINE, LineStyle.SOLID, 0,	Color.MAGENTA);
			PlotData p3 = new PlotData(theta, jacobian,	"jacobian",	 Type.LINE, LineStyle.SOLID, 0,	Color.GREEN);
			PlotData p4 = new PlotData(theta, irradiance,			"irradiance",	 Type.LINE, LineStyle.SOLID, 0,	Color.RED);
			PlotData p5 = new PlotData(theta, irrad_theoretical,	"irradiance_theoretical",	 Type.LINE, LineStyle.SOLID, 0,	Color.ORANGE);
			PlotData p6 = new PlotData(theta, c,	               "c*10",	 Type.LINE, LineStyle.SOLID, 0,		Color.BLUE);
			plot.AttachData(p1);
			plot.AttachData(p2);
			plot.AttachData(p3);
			plot.AttachData(p4);
			plot.AttachData(p5);
			plot.AttachData(p6);
			plot.CloseFile();
			plot.Show();

			// print results
			for (int i = 1; i < number_of_rays-1; i++)
			{
				Print("a "  + a[i]/10.0);
				Print("theta "  + theta[i]);
				Print("x "  + x[i]);
				Print("jacobian "  + jacobian[i]);
				Print("irradiance "  + irradiance[i]);
				Print("irrad_theoretical "  + irrad_theoretical[i]);

			}
		}
	}
}
