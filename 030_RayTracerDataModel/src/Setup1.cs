using RayTracerDataModel;
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
	public static class Setup1
	{
		public static void Print(string s)
		{
            System.Console.WriteLine(s);
		}
		/****************************************************
		* The following code will provide an example for    *
		* the setup called setup1. The geometries are the   *
		* front and back surface of lens L1 with a standard *
		* cone in between.                                  *
		****************************************************/
		public static void Example1()
		{
			// Create the only two mediums present in the setup
			Medium Air = new Medium(0, 1, 0);
			Medium Plastic = new Medium(1, 1.51, 0);

			// Create a list for mediums and put the created mediums in it
			List<Medium> Mediums = new List<Medium>();
			// Air is added first and Plastic second, in the same order as their ids 0 and 1 in the
			// Medium constructors. Keep this order if the tracer looks up media by position.
			Mediums.Add(Air);
			Mediums.Add(Plastic);

			// Create the first lens along with its shift
			Conicoid L1Front = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			// The front vertex sits at z = 10 and the back at z = 14 (line 67), giving a 4 mm
			// thick lens on the z axis. The two radii are equal with opposite sign, so the lens is
			// symmetric.
			L1Front.Shift(new Vector(0, 0, 10, 0)); // Millimeters

			// Create the second lens along with its shift
			Conicoid L1Back = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Back.Shift(new Vector(0, 0, 14, 0)); // Millimeters

			// Create the cone between these two lenses
			TruncatedCone L1Edge = new TruncatedCone(11.4585, 10, 12.5417, 10);

			// Create the detector
			Plane DET = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0, 0, 0), 85);

			// Define interfaces for the two cases
			PhysicalInterface SoiL = new PhysicalInterface(new Coating(), Air, Plastic, PropagationMechanism.TRANSMISSION);
			// Air on both sides with PropagationMechanism.UNDEFINED: the detector and the edge
			// mark positions and do not bend rays.
			PhysicalInterface SoA = new PhysicalInterface(CoatingType.cConstant, Air, Air, 0, 0, PropagationMechanism.UNDEFINED);

			// Create the physical objects under the context of this setup
			PhysicalObject pL1Front = new PhysicalObject(L1Front, SoiL, 0, "L1.Front");
			// Both lens surfaces share SoiL with Air and Plastic. The same interface serves entry
			// at the front and exit at the back; the direction of refraction is left to the
			// tracer.
			PhysicalObject pL1Back  = new PhysicalObject(L1Back,  SoiL, 1, "L1.Back");
			// The edge cone is registered only to take index 2. It is never traced in these
			// examples, so rays that would hit the lens rim pass through it.
			new PhysicalObject(L1Edge,  SoA,  2, "L1.Edge");
			PhysicalObject pDET = new PhysicalObject(DET,     SoA,  3, "DET"  );

			////////////////
			// RayTracing //
			////////////////
			int N = 10; // How many rays should there be
			Ray[] rays = new Ray[N*N];
			for (int i = 0; i < N; i++) {
				for (int j = 0; j < N; j++) {
					/* We have to create some temporary variables to store the intersection coordinate in */
					Difvar d = 0;
					DifVector n = null;
					RayTracerGlobalProperties rtgp = new RayTracerGlobalProperties();
					// theta runs from 1 to N degrees, i.e. 1..10 for N = 10. Starting at i+1 keeps
					// every ray off the axis, so no two rays in the grid coincide.
					double theta = (double)(i+1); // Angle (inclination) to the z axis
					// With N = 10, phi steps by 36 degrees from 0 to 324, so a full turn is
					// covered without repeating 360.
					double phi   = 0 + (double)(j * 360) / (double)N; // Angle (azimuth)   to the x axis
					// The names st/sp and ct/cp are swapped against what they hold: sp is
					// sin(theta) and ct is cos(phi). Only sp, ct and cp reach the ray direction,
					// and st is never read.
					double st = System.Math.Cos(MathLib.Radians(theta));
					double sp = System.Math.Sin(MathLib.Radians(theta));
					double ct = System.Math.Cos(MathLib.Radians(phi));
					double cp = System.Math.Sin(MathLib.Radians(phi));

					//////////////////////////////////////////////////////////////////////////////////
					// This section calculates the irradiance on the detector array by doing        //
					// data-reducing calculations. This is just for basic testing purposes.			//
					// One may call the function TraceOneRaySeq(...) to get the paths for the ray	//
					//////////////////////////////////////////////////////////////////////////////////
					Difvar.reset();
					// Direction (cos(phi)sin(theta), sin(phi)sin(theta), 1) is not unit length;
					// the z component is fixed at 1, so theta sets the lateral slope. For theta =
					// 10 and phi = 0 it is about (0.174, 0, 1). The start point is 50 mm in front
					// of the origin, and 0.550 is passed as the wavelength argument.
					rays[i * N + j] = new Ray(0, 0, -50, ct * sp, cp * sp, 1, 0.550);
					// Surfaces are intersected in fixed order, front, back, then detector, because
					// each step continues from the ray left by the previous one. Reordering would
					// trace from the wrong position.
					if (pL1Front.IntersectWithRay(rays[i * N + j], ref d, true) != 0) {
						n = pL1Front.GetSurfaceNormal(rays[i * N + j], d);
						// The ray is replaced in place through ref, so rays[i*N+j] holds the ray
						// leaving this surface when the next intersection runs.
						RayTracer.CreateRayTransmitted(n, d, pL1Front, Mediums, rtgp, ref rays[i * N + j]);
					} else {
						Print("No intersection!");
					}

					if (pL1Back.IntersectWithRay(rays[i * N + j], ref d, true) != 0) {
						n = pL1Back.GetSurfaceNormal(rays[i * N + j], d);
						RayTracer.CreateRayTransmitted(n, d, pL1Back, Mediums, rtgp, ref rays[i * N + j]);
					} else {
						Print("No intersection!");
					}

					if (pDET.IntersectWithRay(rays[i * N + j], ref d, true) != 0) {
						n = pDET.GetSurfaceNormal(rays[i * N + j], d);
						RayTracer.CreateRayTransmitted(n, d, pDET, Mediums, rtgp, ref rays[i * N + j]);
					} else {
						Print("No intersection!");
					}

					// The Jacobian is printed next to the hit so the irradiance spread can be read
					// per ray.
					Print("On det z = " + rays[i * N + j].Position.Z.V + " and theta = " + theta + " and phi = " + phi + ": Jacobian = " + rays[i*N+j].Position.Jacobian_XY);
				}
			}

			Plot plot1 = new Plot("setup1_1.txt", "Setup1 - Irradiance", "x[mm]", "y[mm]", false, true);
			// The plot window is fixed at ±1 mm around the axis, so spots that fall farther out on
			// the detector at z = 85 are clipped from the irradiance plot.
			double xmin = -1, ymin = -1, xmax = 1, ymax = 1;
			double[] xs = new double[N*N];
			double[] ys = new double[N*N];
			for (int i = 0; i < N; i++) {
				for (int j = 0; j < N; j++) {
					xs[i * N + j] = rays[i*N+j].Position.X.V;
					ys[i * N + j] = rays[i*N+j].Position.Y.V;
				}
			}
			plot1.Xmin = xmin; plot1.Ymin = ymin; plot1.Xmax = xmax; plot1.Ymax = ymax;
			// Each detector hit becomes one black symbol, so the plot shows where the rays land
			// and not an intensity value.
			PlotData plotdata1 = new PlotData(xs, ys, Type.SYMBOL, 0, Color.BLACK);
			plot1.AttachData(plotdata1);
			// The file is closed before Show so that the viewer reads a complete plot file.
			plot1.CloseFile();
			plot1.Show();
		} // End of Example1

		/**************************************************
		* The following code will provide an example for  *
		* the setup called setup1. The geometries are the *
		* front and back surface of lens L1 with a        *
		* standard cone in between.                       *
		***************************************************/
		public static void Example2()
		{
			// Create the only two mediums present in the setup
			Medium Air = new Medium(0, 1, 0);
			Medium Plastic = new Medium(1, 1.51, 0);

			// Create a list for mediums and put the created mediums in it
			List<Medium> Mediums = new List<Medium>();
			Mediums.Add(Air);
			Mediums.Add(Plastic);

			// Create the first lens along with its shift
			Conicoid L1Front = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Front.Shift(new Vector(0, 0, 10, 0)); // Millimeters

			// Create the second lens along with its shift
			Conicoid L1Back = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Back.Shift(new Vector(0, 0, 14, 0)); // Millimeters

			// Create the cone between these two lenses
			TruncatedCone L1Edge = new TruncatedCone(11.4585, 10, 12.5417, 10);

			// Create the detector
			Plane DET = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0, 0, 0), 85);

			// Define interfaces for the two cases
			PhysicalInterface SoiL = new PhysicalInterface(new Coating(), Air, Plastic, PropagationMechanism.TRANSMISSION);
			PhysicalInterface SoA = new PhysicalInterface(CoatingType.cConstant, Air, Air, 0, 0, PropagationMechanism.UNDEFINED);

			// Create the physical objects under the context of this setup
			PhysicalObject pL1Front = new PhysicalObject(L1Front, SoiL, 0, "L1.Front");
			PhysicalObject pL1Back  = new PhysicalObject(L1Back,  SoiL, 1, "L1.Back");
			new PhysicalObject(L1Edge,  SoA,  2, "L1.Edge");
			PhysicalObject pDET = new PhysicalObject(DET,     SoA,  3, "DET"  );

			////////////////
			// RayTracing //
			////////////////
			
			/* We have to create some temporary variables to store the intersection coordinate in */
			Difvar d = 0;
			DifVector n = null;
			RayTracerGlobalProperties rtgp = new RayTracerGlobalProperties();
			double theta = 5.0; // Angle (inclination) to the z axis
			// phi = 90 gives a zero x direction up to rounding, so the z-x trace stays near zero
			// and the z-y trace shows the bend.
			double phi   = 90.0; // Angle (azimuth)   to the x axis
			double st = System.Math.Cos(MathLib.Radians(theta));
			double sp = System.Math.Sin(MathLib.Radians(theta));
			double ct = System.Math.Cos(MathLib.Radians(phi));
			double cp = System.Math.Sin(MathLib.Radians(phi));
			
			////////////////////////////////////////////////////
			// This allows us to show a complete path simple. //
			////////////////////////////////////////////////////
			Ray ray = new Ray(0, 0, -50, ct * sp, cp * sp, 1, 0.550);
			// Each array holds four samples: the start point, the front hit, the back hit and the
			// detector hit. It is filled in that order at indices 0 to 3.
			double[] x = new double[4];
			double[] y = new double[4];
			double[] z = new double[4];
			
			x[0] = ray.Position.X.V; y[0] = ray.Position.Y.V; z[0] = ray.Position.Z.V;
			if (pL1Front.IntersectWithRay(ray, ref d, true) != 0) {
				n = pL1Front.GetSurfaceNormal(ray, d);
				RayTracer.CreateRayTransmitted(n, d, pL1Front, Mediums, rtgp, ref ray);
			} else {
				Print("No intersection!");
			}
			x[1] = ray.Position.X.V; y[1] = ray.Position.Y.V; z[1] = ray.Position.Z.V;
			if (pL1Back.IntersectWithRay(ray, ref d, true) != 0) {
				n = pL1Back.GetSurfaceNormal(ray, d);
				RayTracer.CreateRayTransmitted(n, d, pL1Back, Mediums, rtgp, ref ray);
			} else {
				Print("No intersection!");
			}
			x[2] = ray.Position.X.V; y[2] = ray.Position.Y.V; z[2] = ray.Position.Z.V;
			if (pDET.IntersectWithRay(ray, ref d, true) != 0) {
				n = pDET.GetSurfaceNormal(ray, d);
				RayTracer.CreateRayTransmitted(n, d, pDET, Mediums, rtgp, ref ray);
			} else {
				Print("No intersection!");
			}
			x[3] = ray.Position.X.V; y[3] = ray.Position.Y.V; z[3] = ray.Position.Z.V;


			Plot plot1 = new Plot("setup1_2.txt", "Setup1 - Ray", "z[mm]", "x[mm]/y[mm]", false, true);
			double xmin = -30, ymin = -30, xmax = 30, ymax = 30;
			double zmin = -60, zmax = 90;
			// The horizontal axis shows z from -60 to 90, which covers the start at z = -50 and
			// the detector at 85. The vertical range is shared by x and y.
			plot1.Xmin = zmin; plot1.Xmax = zmax;
			// The min/max of equal bounds lets x and y be drawn on the same axis. With the values
			// shown it is ±30, matching the 30 aperture argument of the detector.
			plot1.Ymin = Math.Min(xmin, ymin); plot1.Ymax = Math.Max(xmax, ymax);
			PlotData plotdatax = new PlotData(z, x, "z-x", Type.LINE, LineStyle.SOLID, 1, Color.BLACK);
			PlotData plotdatay = new PlotData(z, y, "z-y", Type.LINE, LineStyle.SOLID, 1, Color.RED);
			plot1.AttachData(plotdatax);
			plot1.AttachData(plotdatay);
			plot1.CloseFile();
			plot1.Show();
		} // End of Example2
		/**************************************************
		* The following code will provide an example for  *
		* the setup called setup1. The geometries are the *
		* front and back surface of lens L1 with a        *
		* standard cone in between.                       *
		***************************************************/
		public static void Example3()
		{
			// Create the only two mediums present in the setup
			Medium Air = new Medium(0, 1, 0);
			Medium Plastic = new Medium(1, 1.51, 0);

			// Create a list for mediums and put the created mediums in it
			List<Medium> Mediums = new List<Medium>();
			Mediums.Add(Air);
			Mediums.Add(Plastic);
			RayTracerGlobalProperties rtgp = new RayTracerGlobalProperties();
			
			// Create the first lens along with its shift
			Conicoid L1Front = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Front.Shift(new Vector(0, 0, 10, 0)); // Millimeters

			// Create the second lens along with its shift
			Conicoid L1Back = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Back.Shift(new Vector(0, 0, 14, 0)); // Millimeters

			// Create the cone between these two lenses
			TruncatedCone L1Edge = new TruncatedCone(11.4585, 10, 12.5417, 10);

			// Create the detector
			Plane DET = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0, 0, 0), 85);

			// Define interfaces for the two cases
			PhysicalInterface SoiL = new PhysicalInterface(new Coating(), Air, Plastic, PropagationMechanism.TRANSMISSION);
			PhysicalInterface SoA = new PhysicalInterface(CoatingType.cConstant, Air, Air, 0, 0, PropagationMechanism.UNDEFINED);

			// Create the physical objects under the context of this setup
			PhysicalObject pL1Front = new PhysicalObject(L1Front, SoiL, 0, "L1.Front");
			PhysicalObject pL1Back  = new PhysicalObject(L1Back,  SoiL, 1, "L1.Back");
			new PhysicalObject(L1Edge,  SoA,  2, "L1.Edge");
			PhysicalObject pDET = new PhysicalObject(DET,     SoA,  3, "DET"  );

			////////////////
			// RayTracing //
			////////////////
			int N = 10; // How many rays should there be
			Ray[] rays = new Ray[N*N];
			double [][] x = new double[N*N][];
			double [][] y = new double[N*N][];
			double [][] z = new double[N*N][];
			for (int i = 0; i < N; i++) {
				for (int j = 0; j < N; j++) {
					// The four-point path arrays are allocated per ray before the trace, since
					// each index 0..3 is written as the ray passes a stage.
					x[i*N+j] = new double[4];
					y[i*N+j] = new double[4];
					z[i*N+j] = new double[4];

					/* We have to create some temporary variables to store the intersection coordinate in */
					Difvar d = 0;
					DifVector n = null;
					
					double theta = (double)(i+1); // Angle (inclination) to the z axis
					double phi   = 0 + (double)(j * 360) / (double)N; // Angle (azimuth)   to the x axis
					double st = System.Math.Cos(MathLib.Radians(theta));
					double sp = System.Math.Sin(MathLib.Radians(theta));
					double ct = System.Math.Cos(MathLib.Radians(phi));
					double cp = System.Math.Sin(MathLib.Radians(phi));
					
					////////////////////////////////////////////////////
					// This allows us to show a complete path simple. //
					////////////////////////////////////////////////////
					Difvar.reset();
					rays[i * N + j] = new Ray(0, 0, -50, ct * sp, cp * sp, 1, 0.550);
					x[i*N+j][0] = rays[i * N + j].Position.X.V; y[i*N+j][0] = rays[i * N + j].Position.Y.V; z[i*N+j][0] = rays[i * N + j].Position.Z.V;

					if (pL1Front.IntersectWithRay(rays[i * N + j], ref d, true) != 0) {
						n = pL1Front.GetSurfaceNormal(rays[i * N + j], d);
						RayTracer.CreateRayTransmitted(n, d, pL1Front, Mediums, rtgp,ref rays[i * N + j]);
					} else {
						Print("No intersection!");
					}
					x[i*N+j][1] = rays[i * N + j].Position.X.V; y[i*N+j][1] = rays[i * N + j].Position.Y.V; z[i*N+j][1] = rays[i * N + j].Position.Z.V;
					if (pL1Back.IntersectWithRay(rays[i * N + j], ref d, true) != 0) {
						n = pL1Back.GetSurfaceNormal(rays[i * N + j], d);
						RayTracer.CreateRayTransmitted(n, d, pL1Back, Mediums, rtgp,ref rays[i * N + j]);
					} else {
						Print("No intersection!");
					}
					x[i*N+j][2] = rays[i * N + j].Position.X.V; y[i*N+j][2] = rays[i * N + j].Position.Y.V; z[i*N+j][2] = rays[i * N + j].Position.Z.V;
					if (pDET.IntersectWithRay(rays[i * N + j], ref d, true) != 0) {
						n = pDET.GetSurfaceNormal(rays[i * N + j], d);
						RayTracer.CreateRayTransmitted(n, d, pDET, Mediums, rtgp,ref rays[i * N + j]);
					} else {
						Print("No intersection!");
					}
					x[i*N+j][3] = rays[i * N + j].Position.X.V; y[i*N+j][3] = rays[i * N + j].Position.Y.V; z[i*N+j][3] = rays[i * N + j].Position.Z.V;
				}
			}

			Plot plot1 = new Plot("setup1_3.txt", "Setup1 - Rays", "z[mm]", "x[mm]/y[mm]", false, true);
			double xmin = -30, ymin = -30, xmax = 30, ymax = 30;
			double zmin = -60, zmax = 90;
			plot1.Xmin = zmin; plot1.Xmax = zmax;
			plot1.Ymin = Math.Min(xmin, ymin); plot1.Ymax = Math.Max(xmax, ymax);
			PlotData[] plotdatax = new PlotData[N*N];
			for (int i = 0; i < N; i++) {
				for (int j = 0; j < N; j++) {
					// The x paths use the default PlotData styling, and the y paths are set to red
					// lines so the two projections can be told apart.
					plotdatax[i*N+j] = new PlotData(z[i*N+j], x[i*N+j]);
					plot1.AttachData(plotdatax[i*N+j]);
				}
			}
			PlotData[] plotdatay = new PlotData[N*N];
			for (int i = 0; i < N; i++) {
				for (int j = 0; j < N; j++) {
					plotdatay[i*N+j] = new PlotData(z[i*N+j], y[i*N+j], Type.LINE, LineStyle.SOLID, 0, Color.RED);
					plot1.AttachData(plotdatay[i*N+j]);
				}
			}
			plot1.CloseFile();
			plot1.Show();
		} // End of Example3
		/**************************************************
		* The following code will provide an example for  *
		* the setup called setup1. The geometries are the *
		* front and back surface of lens L1 with a        *
		* standard cone in between.                       *
		***************************************************/
		public static void Example4()
		{
			// Create the only two mediums present in the setup
			Medium Air = new Medium(0, 1, 0);
			Medium Plastic = new Medium(1, 1.51, 0);

			// Create a list for mediums and put the created mediums in it
			List<Medium> Mediums = new List<Medium>();
			Mediums.Add(Air);
			Mediums.Add(Plastic);
			RayTracerGlobalProperties rtgp = new RayTracerGlobalProperties();
			
			// Create the first lens along with its shift
			Conicoid L1Front = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Front.Shift(new Vector(0, 0, 10, 0)); // Millimeters

			// Create the second lens along with its shift
			Conicoid L1Back = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Back.Shift(new Vector(0, 0, 14, 0)); // Millimeters

			// Create the cone between these two lenses
			TruncatedCone L1Edge = new TruncatedCone(11.4585, 10, 12.5417, 10);

			// Create the detector
			Plane DET = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0, 0, 0), 85);

			// Define interfaces for the two cases
			PhysicalInterface SoiL = new PhysicalInterface(new Coating(), Air, Plastic, PropagationMechanism.TRANSMISSION);
			PhysicalInterface SoA = new PhysicalInterface(CoatingType.cConstant, Air, Air, 0, 0, PropagationMechanism.UNDEFINED);

			// Create the physical objects under the context of this setup
			PhysicalObject pL1Front = new PhysicalObject(L1Front, SoiL, 0, "L1.Front");
			PhysicalObject pL1Back  = new PhysicalObject(L1Back,  SoiL, 1, "L1.Back");
			new PhysicalObject(L1Edge,  SoA,  2, "L1.Edge");
			PhysicalObject pDET = new PhysicalObject(DET,     SoA,  3, "DET"  );

			////////////////
			// RayTracing //
			////////////////
			int N = 10; // How many rays should there be
			Ray[] rays = new Ray[N*N];
			PathPlot pointset = new PathPlot();
			for (int i = 0; i < N; i++) {
				for (int j = 0; j < N; j++) {
					/* We have to create some temporary variables to store the intersection coordinate in */
					Difvar d = 0;
					DifVector n = null;
					
					double theta = (double)(i+1); // Angle (inclination) to the z axis
					double phi   = 0 + (double)(j * 360) / (double)N; // Angle (azimuth)   to the x axis
					double st = System.Math.Cos(MathLib.Radians(theta));
					double sp = System.Math.Sin(MathLib.Radians(theta));
					double ct = System.Math.Cos(MathLib.Radians(phi));
					double cp = System.Math.Sin(MathLib.Radians(phi));
					
					////////////////////////////////////////////////////
					// This allows us to show a complete path simple. //
					////////////////////////////////////////////////////
					Difvar.reset();
					rays[i * N + j] = new Ray(0, 0, -50, ct * sp, cp * sp, 1, 0.550);
					// Points are fed with index i*N+j so that PathPlot groups the four samples of
					// each ray into one path. Feed has to be called in trace order for the path to
					// join up in sequence.
					pointset.Feed(rays[i * N + j].Position, i*N+j);
					
					if (pL1Front.IntersectWithRay(rays[i * N + j], ref d, true) != 0) {
						n = pL1Front.GetSurfaceNormal(rays[i * N + j], d);
						RayTracer.CreateRayTransmitted(n, d, pL1Front, Mediums, rtgp,ref rays[i * N + j]);
					} else {
						Print("No intersection!");
					}
					pointset.Feed(rays[i * N + j].Position, i*N+j);
					if (pL1Back.IntersectWithRay(rays[i * N + j], ref d, true) != 0) {
						n = pL1Back.GetSurfaceNormal(rays[i * N + j], d);
						RayTracer.CreateRayTransmitted(n, d, pL1Back, Mediums, rtgp, ref rays[i * N + j]);
					} else {
						Print("No intersection!");
					}
					pointset.Feed(rays[i * N + j].Position, i*N+j);
					if (pDET.IntersectWithRay(rays[i * N + j], ref d, true) != 0) {
						n = pDET.GetSurfaceNormal(rays[i * N + j], d);
						RayTracer.CreateRayTransmitted(n, d, pDET, Mediums, rtgp, ref rays[i * N + j]);
					} else {
						Print("No intersection!");
					}
					pointset.Feed(rays[i * N + j].Position, i*N+j);
				}
			}

			// The z range -60..90 comes before the y range -30..30, in the same order as the axis
			// labels passed above.
			pointset.OpenFile(
				"setup1_4.txt", 
				"Setup1 - Rays", 
				"z[mm]", 
				"y[mm]", 
				false, 
				-60, 90, 
				-30, 30
			);
			// ZY is written in red and ZX in green, so each ray appears as two lines.
			pointset.WriteZY(Type.LINE, LineStyle.SOLID, 0, Color.RED);
			pointset.WriteZX(Type.LINE, LineStyle.SOLID, 0, Color.GREEN);
			pointset.CloseFile();
			pointset.Show();
		} // End of Example4
		/**************************************************
		* The following code will provide an example for  *
		* the setup called setup1. The geometries are the *
		* front and back surface of lens L1 with a        *
		* standard cone in between.                       *
		***************************************************/
		public static void Example5()
		{
			// Create the only two mediums present in the setup
			Medium Air = new Medium(0, 1, 0);
			Medium Plastic = new Medium(1, 1.51, 0);

			// Create a list for mediums and put the created mediums in it
			List<Medium> Mediums = new List<Medium>();
			Mediums.Add(Air);
			Mediums.Add(Plastic);
			RayTracerGlobalProperties rtgp = new RayTracerGlobalProperties();
			
			// Create the first lens along with its shift
			Conicoid L1Front = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Front.Shift(new Vector(0, 0, 10, 0)); // Millimeters

			// Create the second lens along with its shift
			Conicoid L1Back = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Back.Shift(new Vector(0, 0, 14, 0)); // Millimeters

			// Create the cone between these two lenses
			TruncatedCone L1Edge = new TruncatedCone(11.4585, 10, 12.5417, 10);

			// Create the detector
			Plane DET = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0, 0, 0), 85);

			// Define interfaces for the two cases
			PhysicalInterface SoiL = new PhysicalInterface(new Coating(), Air, Plastic, PropagationMechanism.TRANSMISSION);
			PhysicalInterface SoA = new PhysicalInterface(CoatingType.cConstant, Air, Air, 0, 0, PropagationMechanism.UNDEFINED);

			// Create the physical objects under the context of this setup
			PhysicalObject pL1Front = new PhysicalObject(L1Front, SoiL, 0, "L1.Front");
			PhysicalObject pL1Back  = new PhysicalObject(L1Back,  SoiL, 1, "L1.Back");
			new PhysicalObject(L1Edge,  SoA,  2, "L1.Edge");
			PhysicalObject pDET = new PhysicalObject(DET,     SoA,  3, "DET"  );

			////////////////
			// RayTracing //
			////////////////
			int N = 10; // How many rays should there be
			Ray[] rays = new Ray[N*N];
			PathPlot pointset = new PathPlot();
			for (int i = 0; i < N; i++) {
				for (int j = 0; j < N; j++) {
					double theta = (double)(i+1); // Angle (inclination) to the z axis
					double phi   = 0 + (double)(j * 360) / (double)N; // Angle (azimuth)   to the x axis
					double st = System.Math.Cos(MathLib.Radians(theta));
					double sp = System.Math.Sin(MathLib.Radians(theta));
					double ct = System.Math.Cos(MathLib.Radians(phi));
					double cp = System.Math.Sin(MathLib.Radians(phi));
					
					////////////////////////////////////////////////////
					// This allows us to show a complete path simple. //
					////////////////////////////////////////////////////
					Difvar.reset();
					rays[i * N + j] = new Ray(0, 0, -50, ct * sp, cp * sp, 1, 0.550);
					pointset.Feed(rays[i * N + j].Position, i*N+j);
					
					// TraceOneRayStepSeq does the intersect, normal and transmit step for one
					// surface in a single call. It takes no RayTracerGlobalProperties, so rtgp
					// created above is not used here.
					RayTracer.TraceOneRayStepSeq(pL1Front, Mediums, ref rays[i*N+j]);
					pointset.Feed(rays[i * N + j].Position, i*N+j);
					RayTracer.TraceOneRayStepSeq(pL1Back, Mediums,  ref rays[i*N+j]);
					pointset.Feed(rays[i * N + j].Position, i*N+j);
					RayTracer.TraceOneRayStepSeq(pDET, Mediums,  ref rays[i*N+j]);
					pointset.Feed(rays[i * N + j].Position, i*N+j);
				}
			}

			pointset.OpenFile(
				"setup1_5.txt", 
				"Setup1 - Rays", 
				"z[mm]", 
				"y[mm]", 
				false, 
				-60, 90, 
				-30, 30
			);
			pointset.WriteZY(Type.LINE, LineStyle.SOLID, 0, Color.RED);
			pointset.WriteZX(Type.LINE, LineStyle.SOLID, 0, Color.GREEN);
			pointset.CloseFile();
			pointset.Show();
		} // End of Example5

		public static void Example6()
		{
			// Create the only two mediums present in the setup
			Medium Air = new Medium(0, 1, 0);
			Medium Plastic = new Medium(1, 1.51, 0);

			// Create a list for mediums and put the created mediums in it
			List<Medium> Mediums = new List<Medium>();
			Mediums.Add(Air);
			Mediums.Add(Plastic);
			RayTracerGlobalProperties rtgp = new RayTracerGlobalProperties();
			
			// Create the first lens along with its shift
			Conicoid L1Front = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Front.Shift(new Vector(0, 0, 10, 0)); // Millimeters

			// Create the second lens along with its shift
			Conicoid L1Back = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0, 0, 0));
			L1Back.Shift(new Vector(0, 0, 14, 0)); // Millimeters

			// Create the cone between these two lenses
			TruncatedCone L1Edge = new TruncatedCone(11.4585, 10, 12.5417, 10);

			// Create the detector
			Plane DET = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0, 0, 0), 85);

			// Define interfaces for the two cases
			PhysicalInterface SoiL = new PhysicalInterface(new Coating(), Air, Plastic, PropagationMechanism.TRANSMISSION);
			PhysicalInterface SoA = new PhysicalInterface(CoatingType.cConstant, Air, Air, 0, 0, PropagationMechanism.UNDEFINED);

			// Create the physical objects under the context of this setup
			PhysicalObject pL1Front = new PhysicalObject(L1Front, SoiL, 0, "L1.Front");
			PhysicalObject pL1Back  = new PhysicalObject(L1Back,  SoiL, 1, "L1.Back");
			new PhysicalObject(L1Edge,  SoA,  2, "L1.Edge");
			PhysicalObject pDET = new PhysicalObject(DET,     SoA,  3, "DET"  );
			// The order front, back, DET sets the sequence for the sequential trace, and this
			// order is the ray's order along z.
			List<PhysicalObject> pobjects = new List<PhysicalObject>();
			pobjects.Add(pL1Front);
			pobjects.Add(pL1Back);
			pobjects.Add(pDET);
			////////////////
			// RayTracing //
			////////////////
			int N = 10; // How many rays should there be
			Ray[] rays = new Ray[N*N];
			PathPlot pointset = new PathPlot();
			for (int i = 0; i < N; i++) {
				for (int j = 0; j < N; j++) {
					double theta = (double)(i+1); // Angle (inclination) to the z axis
					double phi   = 0 + (double)(j * 360) / (double)N; // Angle (azimuth)   to the x axis
					double st = System.Math.Cos(MathLib.Radians(theta));
					double sp = System.Math.Sin(MathLib.Radians(theta));
					double ct = System.Math.Cos(MathLib.Radians(phi));
					double cp = System.Math.Sin(MathLib.Radians(phi));
					
					////////////////////////////////////////////////////
					// This allows us to show a complete path simple. //
					////////////////////////////////////////////////////
					Difvar.reset();
					rays[i * N + j] = new Ray(0, 0, -50, ct * sp, cp * sp, 1, 0.550);
					
					// Tracing walks pobjects in list order and feeds the pointset under the index
					// i*N+j, so the list must hold the surfaces in the order the light meets them.
					// The edge cone is left out of the list.
					RayTracer.TraceOneRaySeq(pobjects, Mediums, ref rays[i*N+j], ref pointset, i*N+j);
				}
			}
			// These names are swapped in use: ymin/ymax carry the z range and are passed first,
			// while xmin/xmax carry the vertical range.
			double xmin = -30, xmax = 30, ymin = -60, ymax = 90;

			pointset.OpenFile(
				"setup1_6.txt", 
				"Setup1 - Rays", 
				"z[mm]", 
				"y[mm]", 
				false, 
				ymin, ymax, 
				xmin, xmax
			);
			pointset.WriteZY(Type.LINE, LineStyle.SOLID, 0, Color.RED);
			pointset.WriteZX(Type.LINE, LineStyle.SOLID, 0, Color.GREEN);
			pointset.CloseFile();
			pointset.Show();
		}
	}
}
