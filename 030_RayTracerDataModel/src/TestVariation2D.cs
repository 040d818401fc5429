using System;

namespace RayTracerDataModel
{
    public static class TestVariation2D
    {
        // Define raytracing variables
        private static int maxSteps = 3;
        private static double z_det = 60.0;
        private static int number_of_rays = 31; // has to be odd
        private static double theta_0 = 0.0; // in degrees
        private static double theta_max = 10.65; // in degrees

        /// <summary>
        /// Prints a string to the console. Shortcut for Console.WriteLine 
        /// </summary>
        /// <param name="s">String to be printed</param>
        public static void Print(string s) 
        {
            Console.WriteLine(s);
        }


        /// <summary>
        /// Ray tracing example 1.
        /// </summary>
        public static void Example1()
        {
            RayTracer rt = new RayTracer();

            MediaLibrary media = new MediaLibrary();
            media.Add(1.51, 0, "glass", "glass");
            rt.MediaImport(media);

            // The two lens faces have radii of equal size and opposite sign and sit 4 apart, at z
            // = 10 and z = 14.
            Conicoid firstLensFirstSurface = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0, 0, 0));
			firstLensFirstSurface.Shift(new Vector(0, 0, 10, 0));
            Conicoid firstLensSecondSurface = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0, 0, 0));
            firstLensSecondSurface.Shift(new Vector(0, 0, 14, 0));
            Plane detector = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0, 0, 0), z_det);

            // For sphere-sphere, define the media, surfaces and operations 
            Coating noReflections = new Coating(-1, 0, "");
            new PhysicalInterface(noReflections, media.Get("air"), media.Get("glass"), PropagationMechanism.TRANSMISSION);

            PhysicalInterface l1SurfaceOne = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("glass"), 0, 1, PropagationMechanism.UNDEFINED);
            PhysicalInterface detectorPhysicalInterface = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0, 0, PropagationMechanism.UNDEFINED);
            rt.PhysicalObjectAdd(firstLensFirstSurface, l1SurfaceOne, "L1.Front");
            // Both lens faces use the same air-to-glass interface object.
            rt.PhysicalObjectAdd(firstLensSecondSurface, l1SurfaceOne, "L1.Back");
            rt.PhysicalObjectAdd(detector, detectorPhysicalInterface, "DET");
            
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET"));

            // Make the rays and determine start direction and position
            Ray[] ray = new Ray[number_of_rays];
            // Angular step between neighbouring rays: (10.65 - 0) / 30 = 0.355 degrees, so ray 0
            // starts at 0 degrees and ray 30 at exactly theta_max.
            double deltaTheta = (theta_max - theta_0) / (number_of_rays - 1);

            // Initialise arrays for source positions and start directions
            double[] startAngle = new double[number_of_rays];
            double[] startLocation = new double[number_of_rays];
            double[] startDir1 = new double[number_of_rays];
            double[] jacobian = new double[number_of_rays];
            double[] irradiance = new double[number_of_rays];

            // Create a new point3dContainer
            Point3dContainer pCon = new Point3dContainer();

            // Initialise Ray object with a different start directions
            int startSurf = 0;
            Difvar startOptPath = (Difvar)0.0;
            double min_z = Double.PositiveInfinity, max_z = Double.NegativeInfinity;
            for (int i = 0; i < number_of_rays; i++)
            {
                double theta = theta_0 + i * deltaTheta;    // angle from z-axis in x-z plane (in degrees)
                // At 45 degrees the tilt is split equally between the x and y direction
                // components.
                double phi = 45.0;          // angle from x-axis in x-y plane (in degrees)

                double cos_th = Math.Cos(MathLib.Radians(theta));
                double sin_th = Math.Sin(MathLib.Radians(theta));
                double cos_ph = Math.Cos(MathLib.Radians(phi));
                double sin_ph = Math.Sin(MathLib.Radians(phi));
                // Called before each ray is built, so every ray is traced from a fresh Difvar
                // state.
                Difvar.reset();
                // Every ray starts on the axis at z = -50, so the rays differ only in direction.
                ray[i] = new Ray(0.0, 0.0, -50.0, cos_ph * sin_th, sin_ph * sin_th, 1, 0.55, true, true, false);
                // TraceRay takes the start surface and optical path by ref, so both are reset here
                // before every ray; otherwise the next trace would start from the values the
                // previous trace left behind.
                startSurf = 0;
                startOptPath = (Difvar)0.0;
                
                rt.TraceRay(ref ray[i], ref startSurf, ref startOptPath, maxSteps);
                Print("On det: position = " + ray[i].Position.ToString());
                

                Print("On det: Irradiance = " + ray[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));

                // assign angle and ray arrays
                startAngle[i] = theta;
                // Direction X is cos(45) * sin(theta); at theta = 10.65 this is 0.7071 * 0.1848 =
                // 0.1307, plotted as 13.07 %.
                startDir1[i] = ray[i].Startdirection.X * 100; // convert into percent
                startLocation[i] = ray[i].Position.X.V;
                // Jacobian and irradiance are stored scaled for the plot only; the print loop
                // below undoes this scaling.
                jacobian[i] = ray[i].Position.Jacobian_XY/1000; // scale for plot
                irradiance[i] = ray[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines)*1000; // scale for plot

                // Fixed vertical range of the plot, independent of the traced values.
                min_z = -5;
                max_z = 35;

            }

            // Setup the plot and plot data
            Plot directionCosineX_over_locationX = new Plot("var1_2D.txt", "Graph", "a in %", "x", false, startDir1[0], startDir1[number_of_rays - 1], min_z, max_z, true);
            PlotData locationX_data = new PlotData(startDir1, startLocation, "x", RayTracerDataModel.Type.LINE, LineStyle.SOLID, 0, Color.BLACK);
            PlotData jacobian_data = new PlotData(startDir1, jacobian, "jacobian / 1000", RayTracerDataModel.Type.LINE, LineStyle.SOLID, 0, Color.GREEN);
            PlotData irradiance_data = new PlotData(startDir1, irradiance, "irradiance in per mill", RayTracerDataModel.Type.LINE, LineStyle.SOLID, 0, Color.RED);

            // Write three columns in the data file
            directionCosineX_over_locationX.AttachData(locationX_data);
            directionCosineX_over_locationX.AttachData(jacobian_data);
            directionCosineX_over_locationX.AttachData(irradiance_data);

            // Close data file
            directionCosineX_over_locationX.CloseFile();

            // Show the plot
            directionCosineX_over_locationX.Show();

            // Print the data arrays
            for (int i = 1; i < number_of_rays - 1; i++)
            {
                // Dividing by 100 turns the percent value back into the plain direction cosine.
                Print("a " + startDir1[i] / 100);
                Print("theta " + startAngle[i]);
                Print("x " + startLocation[i]);
                Print("jacobian " + jacobian[i] * 1000);
                Print("irradiance " + irradiance[i] / 1000);
            }


            
        }

    }
} 
