/*
 * Traces a set of parallel rays in one plane through a single lens onto a flat detector and plots
 * where each ray lands. The lens has a conicoid front surface and a flat back surface. For each
 * start x the code records the landing x, the Jacobian and the irradiance, writes these as three
 * series to collvar1_2D.txt and launches the viewer. It then prints every ray whose landing x is a
 * strict local maximum compared with its two neighbours.
 */
using System;

namespace RayTracerDataModel
{
	public static class TestVariationCollimatedLight2D
	{
        private static Int32 maxSteps = 3;      // max number of interactions of each ray
        private static double z_det = 35;       // detector plane z position
        private static Int32 number_of_rays = 7746; // number of tested rays using 2D collimated light
        private static double x_0 = 0.0;        // first x position for which collimated rays will be traced to the object
        private static double x_max = 7.745;      // last x position for which collimated rays will be traced to the object

        public static void Print(string s)
		{
			Console.WriteLine(s);
		}
        public static void Example1()
		{
            // test variation 2D //
			RayTracer raytracer = new RayTracer();

			// initialization of the media library
			MediaLibrary library = new MediaLibrary();
            // Only bk7 is added here; the air medium used by the interfaces is fetched from the
            // same library by name.
            library.Add(1.5168, 0.0, "bk7", "bk7");

			// import of the media library into the raytracer
			raytracer.MediaImport(library);

            // definition of the variation l1 object
            Geometry l1_front = new Conicoid(15.0, -1.0, new Aperture(ApertureType.ELLIPSE, 7.746, 7.746, 0.0, 0.0, 0.0));
            // The front surface is shifted 10 along z; the back plane is placed at z 12 and the
            // detector at z_det.
            l1_front.Shift(new Vector(0, 0, 10, 0));

            Geometry l1_back = new Plane(new Aperture(ApertureType.ELLIPSE, 7.746, 7.746, 0.0, 0.0, 0.0), 12);
          
           Geometry detector = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0), z_det);

           PhysicalInterface l1_front_inter = new PhysicalInterface(new Coating(-1.0, 0.0, ""), library.Get("air"), library.Get("bk7"), PropagationMechanism.TRANSMISSION);

           PhysicalInterface l1_back_inter = new PhysicalInterface(CoatingType.cConstant, library.Get("air"), library.Get("bk7"), 0.0, 1.0, PropagationMechanism.UNDEFINED);

           PhysicalInterface detector_inter = new PhysicalInterface(CoatingType.cConstant, library.Get("air"), library.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

			// Add the created Objects to the raytracer

			raytracer.PhysicalObjectAdd(l1_front, l1_back_inter, "L1.Front");
            raytracer.PhysicalObjectAdd(l1_back, l1_back_inter, "L1.Back");
            raytracer.PhysicalObjectAdd(detector, detector_inter, "DET");
            // The detector is looked up by name, so this string must match the one passed to
            // PhysicalObjectAdd.
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            Ray[] rays = new Ray[number_of_rays];
            // Spacing between start positions: (7.745 - 0) / (7746 - 1) = 0.001, so ray i starts
            // at x = 0.001 i and the last ray starts at 7.745.
            double dx = (x_max - x_0) / (number_of_rays - 1);

            double[] xstart = new double[number_of_rays];
            double[] xend = new double[number_of_rays];
            double[] Djac = new double[number_of_rays];
            double[] ddz = new double[number_of_rays];

            Point3dContainer container = new Point3dContainer();
            Int32 nsteps = 0;
            Difvar phase = 0.0;
            double min_x = double.PositiveInfinity;
            double max_x = double.NegativeInfinity;

			for (int i = 0; i < number_of_rays; i++) 
			{
				
                // Both angles are zero for every ray, so all rays share one direction and differ
                // only in their start x.
                double polar_angle = 0f; //////////////////////// 2D collimated light
				double azimuthal_angle = 0.0;
                double start_x = x_0 + i * dx;
                double start_y = 0.0;

                double pa = MathLib.Radians(azimuthal_angle);
                double pol = MathLib.Radians(polar_angle);

                // Difvar.reset runs before each Ray is built, and nsteps and phase are cleared
                // below, so these values do not carry over from the previous ray.
                Difvar.reset();
                rays[i] = new Ray(pa, pol, start_x, start_y, 1.0, 0.55, true, true);

				nsteps = 0;
				phase = 0.0;
				// Each ray may interact at most maxSteps times before tracing stops.
				raytracer.TraceRay(ref rays[i], ref nsteps, ref phase, maxSteps);
                Print("On det: position = " + rays[i].Position.ToString());
                Print("On det: Irradiance = " + rays[i].CalculateIrradiance_XY());

				// save data for plotting
				xstart[i] = rays[i].Startposition.X;
				xend[i] = rays[i].Position.X.V;
                Djac[i] = rays[i].Position.Jacobian_XY;
				// Irradiance is divided by 10 so it can share axes with the other series, as its
				// plot label says.
				ddz[i] = rays[i].CalculateIrradiance_XY()/10.0;

                // min_x and max_x span only the landing positions; they set the y range of the
                // plot.
                if (xend[i] < min_x)
                    min_x = xend[i];
                if (xend[i] > max_x)
                    max_x = xend[i];
				
				
			}

            Plot p = new Plot("collvar1_2D.txt", "Graph", "xstart", "x", false, xstart[0], xstart[number_of_rays - 1], min_x, max_x, true);
			PlotData xout = new PlotData(xstart, xend, "x", RayTracerDataModel.Type.LINE, LineStyle.SOLID, 0, RayTracerDataModel.Color.BLACK);
			PlotData jac = new PlotData(xstart, Djac, "jacobian", RayTracerDataModel.Type.LINE, LineStyle.SOLID, 0, RayTracerDataModel.Color.GREEN);
			PlotData irr = new PlotData(xstart, ddz, "irradiance/10", RayTracerDataModel.Type.LINE, LineStyle.SOLID, 0, RayTracerDataModel.Color.RED);
			p.AttachData(xout);
            p.AttachData(jac);
			p.AttachData(irr);
			// CloseFile comes before Show so the buffered lines reach the file before plot.bat
			// reads it.
			p.CloseFile();
			p.Show();

            // Starting at 1 and stopping before the last index keeps i-1 and i+1 in range, so the
            // first and last rays are never tested.
            for (int i = 1; i < (number_of_rays-1); i++)
            {
                if (xend[i] > xend[i-1] && xend[i] > xend[i+1])
                {
                    Print("xstart " + xstart[i]);
                    Print("x " + xend[i]);
                    Print("jacobian " + Djac[i]);
                    Print("irradiance " + ddz[i]);
                }
            }
		}
	}
}
