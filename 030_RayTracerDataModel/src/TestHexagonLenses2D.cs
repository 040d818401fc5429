/*
 * Traces a one-dimensional fan of parallel rays through a ring of seven hexagonal conicoid lenses,
 * a hexagonal back plane and a square detector, then plots and prints where each ray lands
 * together with its Jacobian and irradiance. The static fields hold the scene geometry and
 * sampling that both examples share. Example1 sweeps the start x from 0 to 20 at a fixed small y,
 * and Example2 sweeps the start y from 0 to 25 at x = 0. Both build the same scene in a fresh
 * RayTracer, trace every ray with TraceRay, collect the results into parallel arrays, write them
 * to a plot file and then print them.
 */
using System;

namespace RayTracerDataModel
{
    public static class TestHexagonLenses2D
    {
        /// <summary>
        /// Upper bound handed to TraceRay on how many steps a ray may take; the actual count comes
        /// back through n_it and is printed for each ray.
        /// </summary>
        static int maxSteps = 3;

        /// <summary>
        /// Shared scene geometry: radius sets both the hexagon aperture size and the lens spacing,
        /// and the z values put the source at -50, the lens plane at 0 and the detector at 80, so
        /// rays travel 130 units along +z.
        /// </summary>
        static double radius_of_curvature = 20;
        static double radius = 10;
        static double z_lens = 0;
        static double z_det = 80;
        static double z_source = -50;
        /// <summary>
        /// Derived from radius when the class is initialised; static initialisers run in textual
        /// order, so radius must stay declared above these. With radius = 10 the detector aperture
        /// is given 40 for both sides.
        /// </summary>
        static double size_det = 4 * radius;
        static double size_source = 3 * radius;
        static double size_dis = size_det;

        /// <summary>
        /// With 2001 samples each sweep has 2000 intervals, so Example1 steps x by (20 - 0) / 2000
        /// = 0.01 and Example2 steps y by (25 - 0) / 2000 = 0.0125, and the first and last rays
        /// land exactly on the range ends.
        /// </summary>
        static int number_of_rays = 2001;
        static double x_0 = 0.0;
        static double x_max = 20.0;

        static double y_0 = 0.0;
        static double y_max = 25.0;

        public static void Print(String s)
        {
            Console.WriteLine(s);
        }


        /// <summary>
        /// Sweeps the start x across the lens array at a fixed small y and traces each ray through
        /// the full RayTracer scene. It records the landing x, the Jacobian and the irradiance for
        /// every ray without checking where TraceRay left it.
        /// </summary>
        public static void Example1()
        {
            RayTracer tracer = new RayTracer();

            MediaLibrary library = new MediaLibrary();
            // Adds glass at 1.51, the same value the Glass medium has in TestIrradianceBB, then
            // imports the library into the tracer before any object is added.
            library.Add(1.51, 0.0, "glass", "glass");
            tracer.MediaImport(library);

            // All seven lenses share one conicoid with curvature radius 20 and an identical
            // hexagon aperture; they differ only in the Shift applied afterwards, so lens_1 stays
            // on the axis.
            Conicoid lens_1 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            Conicoid lens_2 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            // Each of the six offsets has length √3·radius ≈ 17.32: (0, ±17.32) here and (±15,
            // ±8.66) below, because 1.5² + (√3/2)² = 3. Lenses 2 to 7 therefore form an evenly
            // spaced ring around lens_1.
            lens_2.Shift(new Vector(0.0, Math.Sqrt(3.0) * radius, 0.0, 0.0));
            Conicoid lens_3 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_3.Shift(new Vector(0.0, -Math.Sqrt(3.0) * radius, 0.0, 0.0));

            Conicoid lens_4 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_4.Shift(new Vector(1.5 * radius, Math.Sqrt(3.0) / 2.0 * radius, 0.0, 0.0));
            Conicoid lens_5 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_5.Shift(new Vector(1.5 * radius, -Math.Sqrt(3.0) / 2.0 * radius, 0.0, 0.0));

            Conicoid lens_6 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_6.Shift(new Vector(-1.5 * radius, Math.Sqrt(3.0) / 2.0 * radius, 0.0, 0.0));
            Conicoid lens_7 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_7.Shift(new Vector(-1.5 * radius, -Math.Sqrt(3.0) / 2.0 * radius, 0.0, 0.0));

            // Flat back surface at z = 5 with a hexagon aperture three times the lens size, so it
            // spans the whole ring.
            Plane lens_back = new Plane(new Aperture(ApertureType.HEXAGON, 3 * radius, 3 * radius, 0.0, 0.0, 0.0), z_lens + 5);
            // Detector plane at z = 80 with a 40 by 40 rectangular aperture.
            Plane det = new Plane(new Aperture(ApertureType.RECTANGLE, size_det, size_det, 0.0, 0.0, 0.0), z_det);

            // Air-to-glass transmitting interface; every lens surface and the back plane are
            // attached with it.
            PhysicalInterface glass = new PhysicalInterface(new Coating(-1.0, 0.0, ""),
                                                            library.Get("air"), library.Get("glass"),
                                                            PropagationMechanism.TRANSMISSION);

            PhysicalInterface refraction = new PhysicalInterface(PhysicalInterface.CoatingType.cConstant,
                                               library.Get("air"), library.Get("glass"),
                                               0.0, 1.0, PropagationMechanism.UNDEFINED);

            PhysicalInterface reflection = new PhysicalInterface(PhysicalInterface.CoatingType.cConstant,
                                               library.Get("air"), library.Get("glass"),
                                               1.0, 0.0, PropagationMechanism.UNDEFINED);

            // Air-to-air interface with zero constant coefficients; the detector plane is attached
            // with it.
            PhysicalInterface first = new PhysicalInterface(PhysicalInterface.CoatingType.cConstant,
                        library.Get("air"), library.Get("air"),
                        0.0, 0.0, PropagationMechanism.UNDEFINED);

            // the glasses for the lens and the lens cases:
            tracer.PhysicalObjectAdd(lens_1, glass, "Lens1");
            tracer.PhysicalObjectAdd(lens_2, glass, "Lens2");
            tracer.PhysicalObjectAdd(lens_3, glass, "Lens3");

            tracer.PhysicalObjectAdd(lens_4, glass, "Lens4");
            tracer.PhysicalObjectAdd(lens_5, glass, "Lens5");

            tracer.PhysicalObjectAdd(lens_6, glass, "Lens6");
            tracer.PhysicalObjectAdd(lens_7, glass, "Lens7");

            tracer.PhysicalObjectAdd(lens_back, glass, "Lens_Back");

            // The detector has to be added as a physical object first, because DetectorAddFromId
            // takes the id looked up by the name "DET". The two names must match.
            tracer.PhysicalObjectAdd(det, first, "DET");
            tracer.DetectorAddFromId(tracer.PhysicalObjectGetId("DET"));

            // Call the rays

            Ray[] ray = new Ray[number_of_rays];
            // Step between start x values; number_of_rays - 1 is the interval count, which gives
            // 0.01 with the current fields.
            double dx = (x_max - x_0) / (number_of_rays - 1);
            double[] x_on_source = new double[number_of_rays];
            double[] x_on_det = new double[number_of_rays];
            double[] jacobian_XY = new double[number_of_rays];
            double[] Irradiance_AB = new double[number_of_rays];

            Point3dContainer pos = new Point3dContainer();
            int n_it = 0;
            Difvar t = new Difvar(0.0);

            // Seeded with opposite infinities so that the first traced ray sets both bounds; the
            // bounds become the vertical range of the plot.
            double x_min_det = double.PositiveInfinity;
            double x_max_det = double.NegativeInfinity;

            for (int cnt = 0; cnt < number_of_rays; cnt++)
            {
                double x = x_0 + cnt * dx; ;
                double y = 0.01; //This shouldn't be zero

                // Difvar.reset is static and is called before each new Ray, so each trace starts
                // from the same Difvar state instead of the one the previous ray left behind.
                Difvar.reset();
                // Every ray starts on the source plane z = -50 with direction components (0, 0,
                // 1), parallel to the axis, so only its start x changes across the sweep.
                ray[cnt] = new Ray(x, y, z_source, 0, 0, 1.0, 1.0, 0.55, true, true);
                n_it = 0;
                t = new Difvar(0.0);
                // TraceRay updates the ray in place through ref and reports its step count in
                // n_it, capped by maxSteps = 3. n_it and t are re-initialised just above because
                // as ref arguments they would otherwise carry values over between calls.
                tracer.TraceRay(ref ray[cnt], ref n_it, ref t, maxSteps);
                Print("On det: nSteps =  " + n_it);
                Print("On det: position = " + ray[cnt].Position.ToString());
                Print("On det: direction = " + ray[cnt].Direction.ToString());
                Print("On det: Irradiance = " + ray[cnt].CalculateIrradiance_AB(Ray.Parametrisation.DirectionCosines));

                // Start x comes back as a plain double, while Position.X is a Difvar whose value
                // is read through .V; the Jacobian is taken from the final position.
                x_on_source[cnt] = ray[cnt].Startposition.X;
                x_on_det[cnt] = ray[cnt].Position.X.V;
                jacobian_XY[cnt] = ray[cnt].Position.Jacobian_XY;
                // The irradiance is recomputed here rather than reusing the printed value; both
                // calls use the direction-cosine parametrisation.
                Irradiance_AB[cnt] = ray[cnt].CalculateIrradiance_AB(Ray.Parametrisation.DirectionCosines);

                if (x_on_det[cnt] < x_min_det) x_min_det = x_on_det[cnt];
                if (x_on_det[cnt] > x_max_det) x_max_det = x_on_det[cnt];
            }
            // The horizontal range runs from the first to the last start x (0 to 20) and the
            // vertical range from the tracked detector extremes. The Jacobian and irradiance
            // series share that vertical range.
            Plot plot = new Plot("hexagonlenses_x_2D.txt", "Graph", "xstart", "x", false, x_on_source[0], x_on_source[number_of_rays - 1], x_min_det, x_max_det, true);

            PlotData data_serie_1 = new PlotData(x_on_source, x_on_det, "x", PlotData.Type.LINE, PlotData.LineStyle.SOLID, 0, PlotData.Color.BLACK);
            PlotData data_serie_2 = new PlotData(x_on_source, jacobian_XY, "jacobian", PlotData.Type.LINE, PlotData.LineStyle.SOLID, 0, PlotData.Color.GREEN);
            PlotData data_serie_3 = new PlotData(x_on_source, Irradiance_AB, "irradiance", PlotData.Type.LINE, PlotData.LineStyle.SOLID, 0, PlotData.Color.RED);

            plot.AttachData(data_serie_1);
            plot.AttachData(data_serie_2);
            plot.AttachData(data_serie_3);

            // The plot file is closed before Show is called.
            plot.CloseFile();
            plot.Show();


            // Prints the stored results for every ray except the first and the last, that is,
            // indices 1 to 1999.
            for (int cnt = 1; cnt < number_of_rays-1; cnt++)
            {
                Print("xstart " + x_on_source[cnt]);
                Print("x " + x_on_det[cnt]);
                Print("jacobian " + jacobian_XY[cnt]);
                Print("irradiance " + Irradiance_AB[cnt]);            
            }
        }


        /// <summary>
        /// Same scene and procedure as Example1, but the sweep runs over start y from 0 to 25 at x
        /// = 0. It records the landing y instead of x and writes hexagonlenses_y_2D.txt.
        /// </summary>
        public static void Example2()
        {
            RayTracer tracer = new RayTracer();

            MediaLibrary library = new MediaLibrary();
            library.Add(1.51, 0.0, "glass", "glass");
            tracer.MediaImport(library);

            Conicoid lens_1 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            Conicoid lens_2 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_2.Shift(new Vector(0.0, Math.Sqrt(3.0) * radius, 0.0, 0.0));
            Conicoid lens_3 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_3.Shift(new Vector(0.0, -Math.Sqrt(3.0) * radius, 0.0, 0.0));

            Conicoid lens_4 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_4.Shift(new Vector(1.5 * radius, Math.Sqrt(3.0) / 2.0 * radius, 0.0, 0.0));
            Conicoid lens_5 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_5.Shift(new Vector(1.5 * radius, -Math.Sqrt(3.0) / 2.0 * radius, 0.0, 0.0));

            Conicoid lens_6 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_6.Shift(new Vector(-1.5 * radius, Math.Sqrt(3.0) / 2.0 * radius, 0.0, 0.0));
            Conicoid lens_7 = new Conicoid(radius_of_curvature, 0.0, new Aperture(ApertureType.HEXAGON, radius, radius, 0.0, 0.0, 0.0));
            lens_7.Shift(new Vector(-1.5 * radius, -Math.Sqrt(3.0) / 2.0 * radius, 0.0, 0.0));

            Plane lens_back = new Plane(new Aperture(ApertureType.HEXAGON, 3 * radius, 3 * radius, 0.0, 0.0, 0.0), z_lens + 5);
            Plane det = new Plane(new Aperture(ApertureType.RECTANGLE, size_det, size_det, 0.0, 0.0, 0.0), z_det);

            PhysicalInterface glass = new PhysicalInterface(new Coating(-1.0, 0.0, ""),
                                                            library.Get("air"), library.Get("glass"),
                                                            PropagationMechanism.TRANSMISSION);

            PhysicalInterface refraction = new PhysicalInterface(PhysicalInterface.CoatingType.cConstant,
                                               library.Get("air"), library.Get("glass"),
                                               0.0, 1.0, PropagationMechanism.UNDEFINED);

            PhysicalInterface reflection = new PhysicalInterface(PhysicalInterface.CoatingType.cConstant,
                                               library.Get("air"), library.Get("glass"),
                                               1.0, 0.0, PropagationMechanism.UNDEFINED);

            PhysicalInterface first = new PhysicalInterface(PhysicalInterface.CoatingType.cConstant,
                        library.Get("air"), library.Get("air"),
                        0.0, 0.0, PropagationMechanism.UNDEFINED);


            tracer.PhysicalObjectAdd(lens_1, glass, "Lens1");
            tracer.PhysicalObjectAdd(lens_2, glass, "Lens2");
            tracer.PhysicalObjectAdd(lens_3, glass, "Lens3");

            tracer.PhysicalObjectAdd(lens_4, glass, "Lens4");
            tracer.PhysicalObjectAdd(lens_5, glass, "Lens5");

            tracer.PhysicalObjectAdd(lens_6, glass, "Lens6");
            tracer.PhysicalObjectAdd(lens_7, glass, "Lens7");

            tracer.PhysicalObjectAdd(lens_back, glass, "Lens_Back");

            tracer.PhysicalObjectAdd(det, first, "DET");
            tracer.DetectorAddFromId(tracer.PhysicalObjectGetId("DET"));

            // Call the rays

            Ray[] ray = new Ray[number_of_rays];
            // Named dx but used as the y step: (25 - 0) / 2000 = 0.0125.
            double dx = (y_max - y_0) / (number_of_rays - 1);
            double[] y_on_source = new double[number_of_rays];
            double[] y_on_det = new double[number_of_rays];
            double[] jacobian_XY = new double[number_of_rays];
            double[] Irradiance_AB = new double[number_of_rays];

            Point3dContainer pos = new Point3dContainer();
            int n_it = 0;
            Difvar t = new Difvar(0.0);

            double y_min_det = double.PositiveInfinity;
            double y_max_det = double.NegativeInfinity;



            for (int cnt = 0; cnt < number_of_rays; cnt++)
            {
                // x is held at 0, so the sweep runs along the y axis from lens_1 and past the
                // centre of lens_2 at y ≈ 17.32.
                double x = 0.0;
                double y = y_0 + cnt * dx;

                Difvar.reset();
                ray[cnt] = new Ray(x, y, z_source, 0, 0, 1.0, 1.0, 0.55, true, true);
                n_it = 0;
                t = new Difvar(0.0);
                tracer.TraceRay(ref ray[cnt], ref n_it, ref t, maxSteps);
                Print("On det: nSteps =  " + n_it);
                Print("On det: position = " + ray[cnt].Position.ToString());
                Print("On det: direction = " + ray[cnt].Direction.ToString());
                Print("On det: Irradiance = " + ray[cnt].CalculateIrradiance_AB(Ray.Parametrisation.DirectionCosines));

                // Start y is a plain double, while the landing y is a Difvar read through .V.
                y_on_source[cnt] = ray[cnt].Startposition.Y;
                y_on_det[cnt] = ray[cnt].Position.Y.V;
                jacobian_XY[cnt] = ray[cnt].Position.Jacobian_XY;
                Irradiance_AB[cnt] = ray[cnt].CalculateIrradiance_AB(Ray.Parametrisation.DirectionCosines);

                if (y_on_det[cnt] < y_min_det) y_min_det = y_on_det[cnt];
                if (y_on_det[cnt] > y_max_det) y_max_det = y_on_det[cnt];
            }
            // The plot range uses the start y span (0 to 25) and the tracked landing-y extremes.
            Plot plot = new Plot("hexagonlenses_y_2D.txt", "Graph", "ystart", "y", false, y_on_source[0], y_on_source[number_of_rays - 1], y_min_det, y_max_det, true);

            PlotData data_serie_1 = new PlotData(y_on_source, y_on_det, "y", PlotData.Type.LINE, PlotData.LineStyle.SOLID, 0, PlotData.Color.BLACK);
            PlotData data_serie_2 = new PlotData(y_on_source, jacobian_XY, "jacobian", PlotData.Type.LINE, PlotData.LineStyle.SOLID, 0, PlotData.Color.GREEN);
            PlotData data_serie_3 = new PlotData(y_on_source, Irradiance_AB, "irradiance", PlotData.Type.LINE, PlotData.LineStyle.SOLID, 0, PlotData.Color.RED);

            plot.AttachData(data_serie_1);
            plot.AttachData(data_serie_2);
            plot.AttachData(data_serie_3);

            plot.CloseFile();
            plot.Show();

            // Prints indices 1 to 1999 and skips the two end rays, as Example1 does.
            for (int cnt = 1; cnt < number_of_rays-1; cnt++)
            {
                Print("ystart " + y_on_source[cnt]);
                Print("y " + y_on_det[cnt]);
                Print("jacobian " + jacobian_XY[cnt]);
                Print("irradiance " + Irradiance_AB[cnt]);
            }
        }
    }
}
