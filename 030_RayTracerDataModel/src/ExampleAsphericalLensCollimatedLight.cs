using System;
using System.Collections.Generic;
using System.Linq;

namespace RayTracerDataModel
{
	/// <summary>
	/// Example asherical lens collimated light.
	/// </summary>
	public static class ExampleAsphericalLensCollimatedLight
	{

		//Parameters of the incident laser beam
		static Parametrisation parametrisation = Parametrisation.Position;
		//variation method
		static int maxSteps = 3;
		/// <summary>
		/// The detector plane sits at z = 35, behind the lens back plane at z = 12.
		/// </summary>
		static double z_det = 35.0; //position of the detector should be along optical axis
		/// <summary>
		/// eps is the tolerance for two rays counting as the same ray within one pixel. eps2 is the
		/// looser tolerance for a ray landing on a pixel center.
		/// </summary>
		static double eps = 1.0E-4;

		//Number of grid points per dimension in x and y direction for the collimated light source
		static int number_of_rays = 200; //should be an integer square

		// the parameters of the rayvariation algorithm
		static double x_0 = -7.745;
		/// <summary>
		/// 7.745 is about 10 * 0.7746, the lens aperture half-width, so the source square spans the
		/// lens aperture.
		/// </summary>
		static double y_0 = -7.745;

		//parameters of the plotter
		static int nx = 101; //number of bins in x-direction for detector plotting
		static int ny = 101; //number of bins in y-direction for detector plotting
		/// <summary>
		/// The detector grid spans -1.7..+1.7; with 101 bins the pitch is 2*1.7/100 = 0.034.
		/// </summary>
		static double x = -1.7;
		static double y = -1.7;

		//Runge Kutta and Newton steps for ray variation
		static int rungekutta_steps = 5;
		static int newton_steps = 2;

		static double eps2 = 0.01;



		/// <summary>
		///Prints the specified s .
		/// </summary>
		/// <param name="s">The string</param>
		public static void Print(string s)
		{
			Console.WriteLine (s);
		}

		/// <summary>
		/// Example1s this instance.
		/// </summary>
		public static void Example1()
		{
			Print ("Example 1: Randomly created collimated light source is traced through aspherical lens to a plane detector; Rayvariation by Runge Kutta and Newton method; by flood fill, ray is traced to all pixels; after that a new ray is created and its equivalence class is identified; irradiance is written to collimated_asphericallens_variation.bmp and collimated_asphericallens_variation.din");


			RayTracer rt = new RayTracer();



			// Media library for the tracing
			MediaLibrary ml = new MediaLibrary ();		
			ml.Add (cn:1.5168, ck:0.0, label:"bk7", description:"bk7");
			rt.MediaImport (ml);

			//Entity object1 an aspherical biconvex lens
			Conicoid lens1front = new Conicoid (15.0, -1.0, new Aperture (ApertureType.ELLIPSE, 10.0 * 0.7746, 10.0 * 0.7746, 0.0, 0.0, 0.0));
			// The front surface is shifted to z = 10, which gives a 2-unit thick lens with the
			// back plane at z = 12.
			lens1front.Shift (new Vector (0.0, 0.0, +10.0, 0.0));
			Plane lens1back = new Plane (new Aperture (ApertureType.ELLIPSE, 10.0 * 0.7746, 10.0 * 0.7746, 0.0, 0.0, 0.0), 12.0);
			
			//Entity object2 a detector positioned at z_det
			Plane detector = new Plane (new Aperture (ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
			
			//some Physical surfaces
			PhysicalInterface lens1front_boundary = new PhysicalInterface (CoatingType.cConstant, ml.Get ("air"), ml.Get ("bk7"), 0.0,1.0, PropagationMechanism.UNDEFINED);
			PhysicalInterface det_boundary  = new PhysicalInterface (CoatingType.cConstant, ml.Get ("air"), ml.Get ("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);
			
			// Make physical objects
			rt.PhysicalObjectAdd (lens1front, lens1front_boundary, "L1.Front");
			// The back plane reuses the front interface object; both surfaces get the same air/bk7
			// boundary definition.
			rt.PhysicalObjectAdd (lens1back, lens1front_boundary, "L1.Back");
			rt.PhysicalObjectAdd (detector, det_boundary, "DET");
			rt.DetectorAddFromId (rt.PhysicalObjectGetId ("DET"));
			
			//setup source to be used for ray variation
			//Run

			if (nx <= 1 || ny <= 1) {
				throw new Exception ("choose nx and ny larger than 1!");
			}
			// x and y are negative, so dx and dy come out positive: -2 * -1.7 / 100 = 0.034.
			double dx = -2.0 * x / (nx - 1);
			double dy = -2.0 * y / (ny - 1);
			double[] Intenstemp = new double[nx * ny];
			// Each pixel lists indices into goodraystemp for the rays that reached it. Several
			// entries mean several distinct ray paths (equivalence classes) cover that pixel.
			List<int>[] goodindex = new List<int>[nx * ny];
			List<Ray> goodraystemp = new List<Ray>();
			int counter = 0;

			for (int i = 0; i < nx; ++i) {
				for (int j = 0; j < ny; ++j) {
					Intenstemp [j + i * ny] = 0.0;
					goodindex [j + i * ny] = new List<int> ();
				}
			}
			//Intensitypoints type Point3dContainer
			Point3dContainer lsp = new Point3dContainer ();


			//VARIABLES USED FOR RAYTRACING
			//ray fanfour
			//wave length of the rays
			int i_ = 0, j_ = 0;
			double wavl = 300.0;
			double defocus_z_source = 0.0;

			Affine LSD = new Affine ();
			// The light source spans from x_0 to -x_0, symmetric about the axis.
			double xmin_2 = -x_0;
			double ymin_2 = -y_0;
			//Ray vector before and after ray variation
			Ray ray, ray2;


			Vector tempRayPositionVec, sdv;
			Difvar rpath = 0.0;
			//Variables for storing some temporary data

			int ier = 0, j_temp = 0;
			double epsy = eps2;

			//Declaration of the light source

			LightSourceMonochromaticCollimated LS_lightsource_uniform = new LightSourceMonochromaticCollimated (LSD, wavl, (int)(number_of_rays), x_0, xmin_2, y_0, ymin_2, true);

			for (int i = 0; i < number_of_rays; ++i) {
				//Pick next ray
				ray2 = LS_lightsource_uniform.RayNext ();
				//Trace
				rpath = 0.0;
				// The traced ray's end position selects the four candidate pixels around its hit
				// point.
				rt.TraceRay (ref ray2, ref ier, ref rpath, maxSteps);
				sdv = (Vector)ray2.Position;
				ray = ray2;

				//Identify the pixels that are hit by the exit ray
				//Mark points that shall be filled
				bool[] fill = new bool[nx * ny];
				bool[] _fill_ = new bool[nx * ny];
				for (int ii = 0; ii < nx; ++ii) {
					for (int jj = 0; jj < ny; ++jj) {
						fill [jj + ii * ny] = false;
						_fill_ [jj + ii * ny] = false;
					}
				}

				bool equiv = false;
				int[] posindx = new int[4];
				int[] posindy = new int[4];
				// Variation toward each of the four surrounding pixel centers is tried in turn;
				// the first one that lands within epsy wins.
				Variation.Identify4NeighboringPixels (sdv, nx, ny, x, y, dx, dy, z_det, ref posindx, ref posindy);
				for (int index = 0; index < 4; ++index) {
					i_ = posindx [index];
					j_ = posindy [index];
					tempRayPositionVec = new Vector (VectorType.POINT, x + i_ * dx, y + j_ * dy, z_det);
					Variation.VariateRay (rt, ray2, tempRayPositionVec, rungekutta_steps, newton_steps, maxSteps, parametrisation, ref ray);
					// The tracer state is cleared after each variation so that hits from one
					// attempt do not carry into the next.
					rt.Clear ();
					if (ray.PositionIsEqual (tempRayPositionVec, epsy)) {
						equiv = true;
						Console.WriteLine ("Ray variation was successful at " + (index + 1) + ". pixel with index (" + i_ + "," + j_ + ")");
						break;
					}
				}
				// A ray that lands on a pixel already holding an equal ray (within eps) belongs to
				// a known class and is dropped.
				if (equiv) {
					//Find if this ray is already member of any equivalence class
					int listCount_j_i = goodindex [j_ + i_ * ny].Count;
					for (j_temp = 0; j_temp < listCount_j_i; ++j_temp) {
						int temp_index = goodindex [j_ + i_ * ny].ElementAt (j_temp);
						if (ray.RayIsEqual (goodraystemp.ElementAt (temp_index), eps)) {
							equiv = false;
							break;

						}
					}
				}
				Console.WriteLine ("New equivalence class? " + equiv);
				if (equiv) {
					// fill marks pixels queued or visited for this class; _fill_ marks only pixels
					// reached successfully, and those are the only ones that may serve as
					// reference rays.
					fill [j_ + i_ * ny] = true;
					_fill_ [j_ + i_ * ny] = true;
					// Irradiance is added and not assigned, so overlapping classes sum on the same
					// pixel.
					Intenstemp [j_ + i_ * ny] += ray.CalculateIrradiance (parametrisation);
					goodindex [j_ + i_ * ny].Add (goodraystemp.Count);
					goodraystemp.Add (ray);

					counter++;

					var stack2 = new List<Tuple<int, int>> ();
					// The 8 neighbours are pushed to the stack; fill prevents pushing the same
					// pixel twice.
					Variation.FillStack8 (i_, j_, nx, ny, ref stack2, ref fill);

					while (stack2.Count > 0) {
						i_ = stack2.First ().Item1;
						j_ = stack2.First ().Item2;
						// Taking from the front makes the stack act as a queue, so the flood grows
						// outward in breadth-first order.
						stack2.RemoveAt (0);
						//find neighbouring rays to use as reference rays
						if (i_ > 0 && _fill_ [j_ + (i_ - 1) * ny]) {
							ray = goodraystemp.ElementAt (goodindex [j_ + (i_ - 1) * ny].Last ());
						} else if (i_ < nx - 1 && _fill_ [j_ + (i_ + 1) * ny]) {
							ray = goodraystemp.ElementAt (goodindex [j_ + (i_ + 1) * ny].Last ());

						} else if (j_ > 0 && _fill_ [j_ - 1 + i_ * ny]) {
							ray = goodraystemp.ElementAt (goodindex [j_ - 1 + i_ * ny].Last ());

						} else if (j_ < ny - 1 && _fill_ [j_ + 1 + i_ * ny]) {
							ray = goodraystemp.ElementAt (goodindex [j_ + 1 + i_ * ny].Last ());

						} else if (j_ > 0 && i_ > 0 && _fill_ [j_ - 1 + (i_ - 1) * ny]) {
							ray = goodraystemp.ElementAt (goodindex [j_ - 1 + (i_ - 1) * ny].Last ());

						} else if (j_ > 0 && i_ < nx - 1 && _fill_ [j_ - 1 + (i_ + 1) * ny]) {
							ray = goodraystemp.ElementAt (goodindex [j_ - 1 + (i_ + 1) * ny].Last ());

						} else if (j_ < ny - 1 && i_ > 0 && _fill_ [j_ + 1 + (i_ - 1) * ny]) {
							ray = goodraystemp.ElementAt (goodindex [j_ + 1 + (i_ - 1) * ny].Last ());

						} else if (j_ < ny - 1 && i_ < nx - 1 && _fill_ [j_ + 1 + (i_ + 1) * ny]) {
							ray = goodraystemp.ElementAt (goodindex [j_ + 1 + (i_ + 1) * ny].Last ());

						} else {
							// This is reachable only if a queued pixel has no reached neighbour.
							// FillStack8 is called only from reached pixels, so this branch is
							// defensive.
							throw new Exception ("no neighbouring ray was already traced!");
						}
						ray2 = ray;
						tempRayPositionVec = new Vector (VectorType.POINT, x + (i_) * dx, y + j_ * dy, z_det);
						Variation.VariateRay (rt, ray2, tempRayPositionVec, rungekutta_steps, newton_steps, maxSteps, parametrisation, ref ray);
						rt.Clear ();

						// Pixels the variation fails to reach stay unfilled and do not spread the
						// flood further.
						if (ray.PositionIsEqual (tempRayPositionVec, epsy)) {
							_fill_ [j_ + i_ * ny] = true;

							Intenstemp [j_ + i_ * ny] += ray.CalculateIrradiance (parametrisation);
							goodindex [j_ + i_ * ny].Add (goodraystemp.Count);
							goodraystemp.Add (ray);
							Variation.FillStack8 (i_, j_, nx, ny, ref stack2, ref fill);

						}
					}
				}


			}
			// End of Ray Variation

			// Plotter:
			for (i_ = 0; i_ < nx; ++i_) {
				for (j_temp = 0; j_temp < ny; ++j_temp) {
					tempRayPositionVec = new Vector (VectorType.POINT, x + (i_) * dx, y + j_temp * dy, z_det);
					lsp.Feed (tempRayPositionVec, Intenstemp [j_temp + i_ * ny], true);
				}
			}


			PlotParams cp = new PlotParams (Window2D.XY, PlotColorScale.ColorScale_Matlab);
			// The window is widened by half a bin on each side so that the outermost pixel centers
			// fall inside.
			lsp.SetWindow(new Box(x - 0.5 * dx, -x + 0.5 * dx, y - 0.5 * dy, -y + 0.5 * dy, z_det - 0.5, z_det + 0.5));
			Distribution d = lsp.GenerateDistribution (cp, nx, DistributionFunctionType.dfSum, defocus_z_source, -defocus_z_source);
			d.Export (cp.Scale, "collimated_asphericallens_variation.bmp", DistributionOutputFormat.do24bitColor);
			d.Export (cp.Scale, "collimated_asphericallens_variation.din", DistributionOutputFormat.do24bitColor);

			Console.WriteLine ("Total number of equivalence classes = " + counter );
			Print ("Example 1 : done!");


		}
	}

}
