/*
 * Seven hexagonal conicoid lenslets are laid out as a honeycomb in front of a hexagonal back
 * plane, with a square detector behind them, and each example writes a detector irradiance map to
 * a .bmp and a .din file. Example0 and Example00 trace a rectangular grid source in a single pass
 * and bin irradiance over the detector. Example1 and Example2 work per detector pixel instead: for
 * each pixel on an nx-by-ny grid they move the start point of seed rays with RungeKutta steps
 * until the ray lands on that pixel, and Example2 then refines the result with Newton steps. A hit
 * within eps2 of the pixel adds its irradiance, unless its start point lies within eps of a start
 * point already counted for that pixel. All four examples read the static parameters below, and
 * every ray they build is preceded by Difvar.reset() and followed by a TraceRay call with the step
 * and length counters zeroed.
 */
using RayTracerDataModel;
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    /// <summary>
    /// Demo scenes for the hexagonal lenslet array; every static field is shared by all four
    /// examples, so changing one changes each scene that reads it.
    /// </summary>
    public static class TestHexagonLenses
    {
        /// <summary>
        /// Parametrisation handed to the Variation helpers and irradiance calls; only Example2
        /// reads this field, while Example0 and Example00 pass Parametrisation.DirectionCosines
        /// directly.
        /// </summary>
        static Parametrisation parametrisation = Parametrisation.Position;
        /// <summary>
        /// Step limit passed to every TraceRay call in Example1 and Example2.
        /// </summary>
        static int maxSteps = 3;
        /// <summary>
        /// allgemeine Parameter 
        /// </summary>
        static double radius_of_curvature = 20;
        /// <summary>
        /// Lenslet aperture size; the lens offsets in each example are multiples of it, so changing
        /// it rescales the whole honeycomb.
        /// </summary>
        static double radius = 10;
        /// <summary>
        /// Lens plane; the back plane sits at z_lens + 5, so with the default value it is at z = 5.
        /// </summary>
        static double z_lens = 0;
        /// <summary>
        /// The detector plane is 80 units behind the lens plane and 130 units from the source at
        /// z_source.
        /// </summary>
        static double z_det = 80;
        static double z_source = -50;
        /// <summary>
        /// With radius = 10 this is 40, so the square detector is wider than the 10 by 10 pixel
        /// grid that Example1 and Example2 sample.
        /// </summary>
        static double size_det = 4 * radius;
        /// <summary>
        /// Side length of the 30 by 30 rectangular source aperture, used only by Example0.
        /// </summary>
        static double size_source = 3 * radius;
        static double size_dis = size_det;
        /// <summary>
        /// Tolerance on start positions: two accepted rays whose start points are closer than this
        /// are counted once per pixel.
        /// </summary>
        static double eps = 0.0001;
        /// <summary>
        /// Seed rays per axis in Example1 (N×N seeds) and seed count in Example2; Example00 and
        /// Example1 divide by number_of_rays − 1, so a value of 1 turns those steps into infinity.
        /// </summary>
        static int number_of_rays = 2;
        /// <summary>
        /// With x_0 = y_0 = −1 and two rays, Example1's seeds start at x, y ∈ {−1, 1}.
        /// </summary>
        static double x_0 = -1;
        static double y_0 = -1;

        /// <summary>
        /// Pixel grid for Example1 and Example2: nx × ny pixels spread symmetrically from (x, y) to
        /// (−x, −y); with 21 pixels and x = −5 the pitch is −2·(−5)/20 = 0.5.
        /// </summary>
        static int nx = 21;
        static int ny = 21;
        static double x = -5;
        static double y = -5;

        //runge kutta
        static int rungekutta_steps = 5;
        //newton
        static int newton_steps = 2;
        /// <summary>
        /// Acceptance distance on the detector: a traced ray counts for a pixel only if it lands
        /// closer than this to the pixel point.
        /// </summary>
        static double eps2 = 0.01;

        public static void Print(String s)
        {
            Console.WriteLine(s);
        }
        /// <summary>
        /// Single-pass reference: traces a dense grid source through the lenslet array and bins
        /// detector irradiance directly, with no per-pixel search.
        /// </summary>
        public static void Example0()
        {
            RayTracer myTracer = new RayTracer();
            MediaLibrary lib1 = new MediaLibrary();
            lib1.Add(1.51, 0, "glass", "glass");
            myTracer.MediaImport(lib1);
            // The first lenslet sits at the origin. The six shifted copies below are offset by (0,
            // ±√3·r) and (±1.5·r, ±√3/2·r), so each one is √3·r from the centre. For r = 10 the
            // offset (15, 8.66) has length √300 ≈ 17.32, the same as (0, 17.32).
            Conicoid lens1 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0));
            Conicoid lens2 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens2.Shift(new Vector(0, Math.Sqrt(3) * radius, 0, 0));
            Conicoid lens3 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens3.Shift(new Vector(0, -Math.Sqrt(3) * radius, 0, 0));
            Conicoid lens4 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens4.Shift(new Vector(1.5 * radius, Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens5 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens5.Shift(new Vector(1.5 * radius, -Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens6 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens6.Shift(new Vector(-1.5 * radius, Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens7 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens7.Shift(new Vector(-1.5 * radius, -Math.Sqrt(3) / 2 * radius, 0, 0));
            // Hexagonal back plane five units behind the lens plane, three times the lenslet size,
            // so one face covers the whole cluster.
            Plane back1 = new Plane(new Aperture(ApertureType.HEXAGON, 3 * radius, 3 * radius, 0, 0, 0), z_lens + 5);
            Plane detector = new Plane(new Aperture(ApertureType.RECTANGLE, size_det, size_det, 0, 0, 0), z_det);
            // One interface object is shared by all seven lenslets and the back plane; "air" is
            // not added above and comes from the library.
            PhysicalInterface lens_interface = new PhysicalInterface(new Coating(-1, 0, ""), lib1.Get("air"), lib1.Get("glass"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface interface2 = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("glass"), 0, 1, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface3 = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("glass"), 1, 0, PropagationMechanism.UNDEFINED);
            // Air on both sides, so the detector plane records rays without changing the medium.
            PhysicalInterface detectorInterface = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("air"), 0, 0, PropagationMechanism.UNDEFINED);
            myTracer.PhysicalObjectAdd(lens1, lens_interface, "Lens1");
            myTracer.PhysicalObjectAdd(lens2, lens_interface, "Lens2");
            myTracer.PhysicalObjectAdd(lens3, lens_interface, "Lens3");
            myTracer.PhysicalObjectAdd(lens4, lens_interface, "Lens4");
            myTracer.PhysicalObjectAdd(lens5, lens_interface, "Lens5");
            myTracer.PhysicalObjectAdd(lens6, lens_interface, "Lens6");
            myTracer.PhysicalObjectAdd(lens7, lens_interface, "Lens7");
            myTracer.PhysicalObjectAdd(back1, lens_interface, "Lens_Back");
            myTracer.PhysicalObjectAdd(detector, detectorInterface, "DET");
            // The detector is found by the name "DET" given just above; DetectorGet and
            // CalculateIrradiance_AB below use the same name, so all three must change together.
            myTracer.DetectorAddFromId(myTracer.PhysicalObjectGetId("DET"));

            Affine transf = new Affine();
            // Moves the source to z_source = −50, in front of the lens plane at z = 0.
            transf.Shift(new Vector(0, 0, z_source, 0));
            // 179 × 179 grid over the 30 by 30 source aperture.
            LightSourceGridRect lightSrc = new LightSourceGridRect(transf, 300, 179,179,
                new Aperture(ApertureType.RECTANGLE, size_source, size_source, 0, 0, 0)
                , true);
            myTracer.LightSourceAdd(lightSrc);

            // Every ray is traced before the loop below reads myTracer.Rays, so the positions
            // printed there are final positions.
            myTracer.TraceAllSources(0);


            // Indexes myTracer.Rays with the source's ray count, so the tracer's ray list must
            // hold at least NRays entries.
            for (int i = 0; i < lightSrc.NRays; i++)
            {
                Console.WriteLine("Position " + myTracer.Rays[i].Position.ToString());
                Console.WriteLine("Direction " + myTracer.Rays[i].Direction.ToString());
                Console.WriteLine("Irradiance " + myTracer.Rays[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
            }

            Detector det = myTracer.DetectorGet("DET");
            det.SelectOnlyIf(det.IsPropagated, 3);
            PlotParams myParams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);


            // Irradiance values are taken from the rays stored on the "DET" detector after the
            // selection above.
            Point3dContainer myPoints = myTracer.CalculateIrradiance_AB("DET", Parametrisation.DirectionCosines);

            // Clips the plot to the detector's local extents so the 101-cell distribution covers
            // exactly the detector face.
            myPoints.SetWindow(detector.GetLocalExtents());
            Distribution myDist = myPoints.GenerateDistribution(myParams, 101, DistributionFunctionType.dfSum, 0e0, -0e0);


            // The same distribution is written twice, and only the file extension differs.
            myDist.Export(myParams.Scale, "hexa0.bmp", DistributionOutputFormat.do24bitColor);
            myDist.Export(myParams.Scale, "hexa0.din", DistributionOutputFormat.do24bitColor);

        }
        /// <summary>
        /// Same scene as Example0, but the source is a number_of_rays × number_of_rays grid, and
        /// start positions are printed so they can be compared with Example1's hand-built seeds.
        /// </summary>
        public static void Example00()
        {
            RayTracer myTracer = new RayTracer();
            MediaLibrary lib1 = new MediaLibrary();
            lib1.Add(1.51, 0, "glass", "glass");
            myTracer.MediaImport(lib1);
            Conicoid lens1 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0));
            Conicoid lens2 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens2.Shift(new Vector(0, Math.Sqrt(3) * radius, 0, 0));
            Conicoid lens3 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens3.Shift(new Vector(0, -Math.Sqrt(3) * radius, 0, 0));
            Conicoid lens4 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens4.Shift(new Vector(1.5 * radius, Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens5 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens5.Shift(new Vector(1.5 * radius, -Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens6 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens6.Shift(new Vector(-1.5 * radius, Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens7 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens7.Shift(new Vector(-1.5 * radius, -Math.Sqrt(3) / 2 * radius, 0, 0));
            Plane back1 = new Plane(new Aperture(ApertureType.HEXAGON, 3 * radius, 3 * radius, 0, 0, 0), z_lens + 5);
            Plane detector = new Plane(new Aperture(ApertureType.RECTANGLE, size_det, size_det, 0, 0, 0), z_det);
            PhysicalInterface lens_interface = new PhysicalInterface(new Coating(-1, 0, ""), lib1.Get("air"), lib1.Get("glass"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface interface2 = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("glass"), 0, 1, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface3 = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("glass"), 1, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface detectorInterface = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("air"), 0, 0, PropagationMechanism.UNDEFINED);
            myTracer.PhysicalObjectAdd(lens1, lens_interface, "Lens1");
            myTracer.PhysicalObjectAdd(lens2, lens_interface, "Lens2");
            myTracer.PhysicalObjectAdd(lens3, lens_interface, "Lens3");
            myTracer.PhysicalObjectAdd(lens4, lens_interface, "Lens4");
            myTracer.PhysicalObjectAdd(lens5, lens_interface, "Lens5");
            myTracer.PhysicalObjectAdd(lens6, lens_interface, "Lens6");
            myTracer.PhysicalObjectAdd(lens7, lens_interface, "Lens7");
            myTracer.PhysicalObjectAdd(back1, lens_interface, "Lens_Back");
            myTracer.PhysicalObjectAdd(detector, detectorInterface, "DET");
            myTracer.DetectorAddFromId(myTracer.PhysicalObjectGetId("DET"));

            Affine transf = new Affine();
            transf.Shift(new Vector(0, 0, z_source, 0));
            // The aperture side is −x_0·N/(N−1); with x_0 = −1 and N = 2 that gives 1·2/1 = 2, the
            // same span as Example1's seed grid from −1 to 1.
            LightSourceGridRect lightSrc = new LightSourceGridRect(transf, 300, number_of_rays, number_of_rays,
                new Aperture(ApertureType.RECTANGLE, -x_0 * (number_of_rays) / (number_of_rays - 1), -y_0 * (number_of_rays) / (number_of_rays - 1), 0, 0, 0)
                , true);
            myTracer.LightSourceAdd(lightSrc);
            myTracer.TraceAllSources(0);

            for (int i = 0; i < lightSrc.NRays; i++)
            {
                Console.WriteLine("Startposition " + myTracer.Rays[i].Startposition.ToString());
                Console.WriteLine("Position " + myTracer.Rays[i].Position.ToString());
                Console.WriteLine("Direction " + myTracer.Rays[i].Direction.ToString());
                Console.WriteLine("Irradiance " + myTracer.Rays[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
            }

            Detector det = myTracer.DetectorGet("DET");
            det.SelectOnlyIf(det.IsPropagated, 3);
            PlotParams myParams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);


            Point3dContainer myPoints = myTracer.CalculateIrradiance_AB("DET", Parametrisation.DirectionCosines);

            myPoints.SetWindow(detector.GetLocalExtents());
            Distribution myDist = myPoints.GenerateDistribution(myParams, 101, DistributionFunctionType.dfSum, 0e0, -0e0);


            myDist.Export(myParams.Scale, "hexa00.bmp", DistributionOutputFormat.do24bitColor);
            myDist.Export(myParams.Scale, "hexa00.din", DistributionOutputFormat.do24bitColor);

        }

        /// <summary>
        /// Per-pixel root search. Seed rays are traced once. Then, for each detector pixel, each
        /// seed's start point is moved with RungeKutta steps driven by the landing-point
        /// derivatives until the ray hits the pixel. Distinct hits are summed into that pixel's
        /// irradiance.
        /// </summary>
        public static void Example1()
        {
            RayTracer myTracer = new RayTracer();

            MediaLibrary lib1 = new MediaLibrary();

            //air can be taken from library
            lib1.Add(1.51, 0, "glass", "glass");


            myTracer.MediaImport(lib1);

            Conicoid lens1 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0));
            Conicoid lens2 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens2.Shift(new Vector(0, Math.Sqrt(3) * radius, 0, 0));
            Conicoid lens3 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens3.Shift(new Vector(0, -Math.Sqrt(3) * radius, 0, 0));
            Conicoid lens4 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens4.Shift(new Vector(1.5 * radius, Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens5 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens5.Shift(new Vector(1.5 * radius, -Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens6 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens6.Shift(new Vector(-1.5 * radius, Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens7 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens7.Shift(new Vector(-1.5 * radius, -Math.Sqrt(3) / 2 * radius, 0, 0));
            Plane back1 = new Plane(new Aperture(ApertureType.HEXAGON, 3 * radius, 3 * radius, 0, 0, 0), z_lens + 5);
            Plane detector = new Plane(new Aperture(ApertureType.RECTANGLE, size_det, size_det, 0, 0, 0), z_det);
            PhysicalInterface lens_interface = new PhysicalInterface(new Coating(-1, 0, ""), lib1.Get("air"), lib1.Get("glass"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface interface2 = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("glass"), 0, 1, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface3 = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("glass"), 1, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface detectorInterface = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("air"), 0, 0, PropagationMechanism.UNDEFINED);


            myTracer.PhysicalObjectAdd(lens1, lens_interface, "Lens1");
            myTracer.PhysicalObjectAdd(lens2, lens_interface, "Lens2");
            myTracer.PhysicalObjectAdd(lens3, lens_interface, "Lens3");
            myTracer.PhysicalObjectAdd(lens4, lens_interface, "Lens4");
            myTracer.PhysicalObjectAdd(lens5, lens_interface, "Lens5");
            myTracer.PhysicalObjectAdd(lens6, lens_interface, "Lens6");
            myTracer.PhysicalObjectAdd(lens7, lens_interface, "Lens7");
            myTracer.PhysicalObjectAdd(back1, lens_interface, "Lens_Back");
            myTracer.PhysicalObjectAdd(detector, detectorInterface, "DET");
            myTracer.DetectorAddFromId(myTracer.PhysicalObjectGetId("DET"));

            // Step that spreads N seeds from x_0 to −x_0: x_0 + (N−1)·xinc = −x_0. With x_0 = −1
            // and N = 2 the step is 2.
            double xinc = -2 * x_0 / (number_of_rays - 1);
            double yinc = -2 * y_0 / (number_of_rays - 1);
            // Seeds are stored row-major as r[i·N + j], and the search loops below use the same
            // index.
            Ray[] r = new Ray[number_of_rays * number_of_rays];
            int steps_i = 0;
            Difvar len_i = (Difvar)0;
            /*
             * im Gitter | dx 0
             * dx = -2x/(N-1)
             * zweite Moeglichkeit: durch Strahl einfallswinkel dx dy
             * einnen strahl erstellen mit gegebener startposition besagten einfallswinkel
             * strahl und sucht .CalculateJacobian
             */
            double xinc2 = -2 * x / (nx - 1);
            // Pixel pitch in y; together with xinc2 it places pixels from (x, y) to (−x, −y).
            double yinc2 = -2 * y / (ny - 1);
            Vector[] pixelposition = new Vector[nx * ny];
            double[] irrad = new double[nx * ny];

            // Receives one point per pixel, fed after that pixel's seeds are processed.
            Point3dContainer irradiance_plot = new Point3dContainer();

            Vector deltaP = new Vector();
            Vector deltaX = new Vector();
            // Start point returned by RungeKutta.Step; it is declared outside the loops, so it
            // carries over between seeds and pixels.
            Vector rootP = new Vector();

            Ray rray;
            // Reused for every seed; all four entries are overwritten before each use.
            Matrix jac_inv = new Matrix();
            for (int i = 0; i < number_of_rays; i++)
                for (int j = 0; j < number_of_rays; j++)
                {
                    double startx = x_0 + i * xinc;
                    double starty = y_0 + j * yinc;
                    // Reset comes first, then the ray is built and traced. The same order is kept
                    // every time a ray is created in this file.
                    Difvar.reset();
                    // Arguments after the start point are the start direction (0, 0, 1), i.e.
                    // straight along +z, then flux 1 and wavelength 0.55, in the order the
                    // retraces below pass Startdirection, Flux and Wavelength.
                    r[i * number_of_rays + j] = new Ray(startx, starty, z_source, 0, 0, 1, 1, 0.55, true, true);
                    // Step counter and path length are zeroed before each trace, so every trace
                    // gets the full maxSteps limit.
                    steps_i = 0;
                    len_i = (Difvar)0;
                    myTracer.TraceRay(ref r[i * number_of_rays + j], ref steps_i, ref len_i, maxSteps);

                    //Ausgabe
                    Print("On det: startposition = " + r[i * number_of_rays + j].Startposition.ToString());
                    Print("On det: position = " + r[i * number_of_rays + j].Position.ToString());
                    Print("On det: Irradiance = " + r[i * number_of_rays + j].CalculateIrradiance_XY());
                    Print("On det: Jacobian = " + r[i * number_of_rays + j].Position.Jacobian_XY);

                }

            // Pixels are stored as j + i·ny, with x taken from i and y from j; pixel 0 is (−5, −5)
            // and the last is (5, 5).
            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)
                {
                    pixelposition[j + i * ny] = new Vector(VectorType.POINT, x + i * xinc2, y + j * yinc2, z_det);
                    Print("pixel = " + pixelposition[j + i * ny].ToString());

                    irrad[j + i * ny] = 0;
                    // Start points of hits already counted for this pixel; each seed adds at most
                    // one, so N·N entries are enough.
                    Vector[] rayposition = new Vector[(number_of_rays) * (number_of_rays)];
                    int c = 0;

                    for (int k = 0; k < number_of_rays; k++)
                        for (int l = 0; l < number_of_rays; l++)
                        {
                            // Each seed starts its own search from where it landed toward the
                            // current pixel, with rungekutta_steps steps, carrying the seed's
                            // start position.
                            RungeKutta ku = new RungeKutta((Vector)r[k * number_of_rays + l].Position, pixelposition[j + i * ny],
                                rungekutta_steps, r[k * number_of_rays + l].Startposition);

                            // rray is replaced on every retrace, while r[...] keeps the original
                            // seed for start direction, flux and wavelength.
                            rray = r[k * number_of_rays + l];
                            //Ansatz: D_x[x,dx x_dx]|dx = x_*^-1 -> (x_0)) - x_1) < eps ~ 10^-4 mm
                            //Startposition - projizierter Punkt | Vektor 2d Differenz
                            jac_inv.M[0, 0] = rray.Position.Y.Dv[1];
                            jac_inv.M[0, 1] = -rray.Position.X.Dv[1];
                            jac_inv.M[1, 0] = -rray.Position.Y.Dv[0];
                            jac_inv.M[1, 1] = rray.Position.X.Dv[0];

                            // Scaling the adjugate by 1/Jacobian_XY turns the detector miss (pixel
                            // − landing point) into a start-point step. For example, with X.Dv =
                            // (2, 0), Y.Dv = (0, 2) and Jacobian_XY = 4, a miss of (1, 0) gives a
                            // step of (0.5, 0). When Jacobian_XY is zero, only a message is
                            // printed and deltaX keeps its previous value.
                            if (rray.Position.Jacobian_XY != 0)
                            {
                                deltaX = (1.0 / rray.Position.Jacobian_XY) * jac_inv *
                                    (pixelposition[j + i * ny] - (Vector)r[k * number_of_rays + l].Position);
                            }
                            else
                                Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");

                            // && short-circuits, so Step runs only while the current ray's Z
                            // equals the pixel plane; a ray that left the detector plane ends the
                            // search without another step.
                            while (rray.Position.Z.V == pixelposition[j + i * ny].Z && ku.Step(deltaX, ref deltaP, ref rootP) != RungeKuttaStatus.DONE)
                            {

                                Difvar.reset();
                                // Retraces from the new start point rootP, keeping the seed's
                                // direction, flux and wavelength, so that only the start position
                                // varies.
                                rray = new Ray(rootP.X, rootP.Y, rootP.Z,
                                    r[k * number_of_rays + l].Startdirection.X, r[k * number_of_rays + l].Startdirection.Y, r[k * number_of_rays + l].Startdirection.Z,
                                    r[k * number_of_rays + l].Flux, r[k * number_of_rays + l].Wavelength, true, true);
                                steps_i = 0;
                                len_i = (Difvar)0;
                                myTracer.TraceRay(ref rray, ref steps_i, ref len_i, maxSteps);


                                // Derivatives of the retraced ray replace the seed's derivatives
                                // before the next step.
                                jac_inv.M[0, 0] = rray.Position.Y.Dv[1];
                                jac_inv.M[0, 1] = -rray.Position.X.Dv[1];
                                jac_inv.M[1, 0] = -rray.Position.Y.Dv[0];
                                jac_inv.M[1, 1] = rray.Position.X.Dv[0];

                                if (rray.Position.Jacobian_XY != 0)
                                {
                                    deltaX = (1.0 / rray.Position.Jacobian_XY) * jac_inv *
                                        (pixelposition[j + i * ny] - (Vector)r[k * number_of_rays + l].Position);
                                }
                                else
                                    Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                                // ende den letzten schritts, neuen schritt neuen
                                //neuer startpunkt vektor
                            }

                            // A final trace from rootP produces the ray tested below, whether the
                            // loop ran or not.
                            Difvar.reset();
                            rray = new Ray(rootP.X, rootP.Y, rootP.Z,
                                    r[k * number_of_rays + l].Startdirection.X, r[k * number_of_rays + l].Startdirection.Y, r[k * number_of_rays + l].Startdirection.Z,
                                    r[k * number_of_rays + l].Flux, r[k * number_of_rays + l].Wavelength, true, true);
                            steps_i = 0;
                            len_i = (Difvar)0;
                            myTracer.TraceRay(ref rray, ref steps_i, ref len_i, maxSteps);

                            Print("On det: startposition = " + rray.Startposition.ToString());
                            Print("On det: position = " + rray.Position.ToString());
                            Print("On det: Irradiance = " + rray.CalculateIrradiance_XY());


                            // A hit needs an exact landing Z equal to z_det and a distance under
                            // eps2 = 0.01 from the pixel point.
                            if (rray.Position.Z.V == z_det && ((Vector)rray.Position - pixelposition[j + i * ny]).Length < eps2)
                            {

                                // check if there is a similar ray position (on the detector) already in the rayposition-array
                                // if there is a ray within epsilon difference to another ray -> do not count it -> break
                                // chance: regard irradiance -> if other ray has lower irradiance, keep this one and exchange
                                bool newposition = true;
                                for (int m = 0; m < c; m++)
                                {
                                    // Compares start points, not landing points: two searches that
                                    // converged to the same start within eps are the same ray and
                                    // are counted once.
                                    if ((rayposition[m] - rray.Startposition).Length < eps)
                                    {
                                        newposition = false;
                                        break;
                                    }
                                }
                                Print("newposition = " + newposition);
                                if (newposition)
                                {
                                    rayposition[c] = rray.Startposition;
                                    c++;

                                    // Irradiance is summed over all distinct rays that reach this
                                    // pixel, so overlapping lenslet images add up.
                                    irrad[j + i * ny] += rray.CalculateIrradiance_XY();
                                }
                            }
                        }
                    // Every pixel is fed, including those with zero irradiance, so the plot grid
                    // stays complete.
                    irradiance_plot.Feed((DifVector)pixelposition[j + i * ny], (Difvar)irrad[j + i * ny], true);

                    // The tracer is cleared after each pixel, once all seeds for that pixel are
                    // done.
                    myTracer.Clear();
                }
            }

            PlotParams myParams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Each edge of the window lies half a pixel pitch beyond the outer pixels. For the
            // defaults that is x, y ∈ [−5.25, 5.25], a 10.5-wide span that nx = 21 cells of 0.5
            // divide evenly, with a thin slab of ±0.5 around z_det.
            irradiance_plot.SetWindow(new Box(pixelposition[0].X - 0.5 * xinc2, pixelposition[nx * ny - 1].X + 0.5 * xinc2, pixelposition[0].Y - 0.5 * yinc2, pixelposition[nx * ny - 1].Y + 0.5 * yinc2, z_det - 0.5, z_det + 0.5));
            Distribution myDist = irradiance_plot.GenerateDistribution(myParams, nx, DistributionFunctionType.dfSum, 0e0, -0e0);

            myDist.Export(myParams.Scale, "hexagon1.bmp", DistributionOutputFormat.do24bitColor);
            myDist.Export(myParams.Scale, "hexagon1.din", DistributionOutputFormat.do24bitColor);

            // Prints the per-pixel sums in the same i-major order used to store them.
            for (int i = 0; i < nx; ++i)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    Console.WriteLine("Irradiance = " + irrad[j + i * ny]);
                }
            }

        }
        /// <summary>
        /// Per-pixel root search like Example1, with three differences: seeds come from a
        /// collimated source traced by TraceAllSources, the Variation helpers build rays, inverse
        /// Jacobians and steps, and a Newton phase refines the RungeKutta result before the hit
        /// test.
        /// </summary>
        public static void Example2()
        {
            RayTracer myTracer = new RayTracer();
            MediaLibrary lib1 = new MediaLibrary();
            lib1.Add(1.51, 0, "glass", "glass");
            myTracer.MediaImport(lib1);
            Conicoid lens1 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0));
            Conicoid lens2 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens2.Shift(new Vector(0, Math.Sqrt(3) * radius, 0, 0));
            Conicoid lens3 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens3.Shift(new Vector(0, -Math.Sqrt(3) * radius, 0, 0));
            Conicoid lens4 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens4.Shift(new Vector(1.5 * radius, Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens5 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens5.Shift(new Vector(1.5 * radius, -Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens6 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens6.Shift(new Vector(-1.5 * radius, Math.Sqrt(3) / 2 * radius, 0, 0));
            Conicoid lens7 = new Conicoid(radius_of_curvature, 0, new Aperture(ApertureType.HEXAGON, radius, radius, 0, 0, 0)); lens7.Shift(new Vector(-1.5 * radius, -Math.Sqrt(3) / 2 * radius, 0, 0));
            Plane back1 = new Plane(new Aperture(ApertureType.HEXAGON, 3 * radius, 3 * radius, 0, 0, 0), z_lens + 5);
            Plane detector = new Plane(new Aperture(ApertureType.RECTANGLE, size_det, size_det, 0, 0, 0), z_det);
            PhysicalInterface lens_interface = new PhysicalInterface(new Coating(-1, 0, ""), lib1.Get("air"), lib1.Get("glass"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface interface2 = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("glass"), 0, 1, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface3 = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("glass"), 1, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface detectorInterface = new PhysicalInterface(CoatingType.cConstant, lib1.Get("air"), lib1.Get("air"), 0, 0, PropagationMechanism.UNDEFINED);
            myTracer.PhysicalObjectAdd(lens1, lens_interface, "Lens1");
            myTracer.PhysicalObjectAdd(lens2, lens_interface, "Lens2");
            myTracer.PhysicalObjectAdd(lens3, lens_interface, "Lens3");
            myTracer.PhysicalObjectAdd(lens4, lens_interface, "Lens4");
            myTracer.PhysicalObjectAdd(lens5, lens_interface, "Lens5");
            myTracer.PhysicalObjectAdd(lens6, lens_interface, "Lens6");
            myTracer.PhysicalObjectAdd(lens7, lens_interface, "Lens7");
            myTracer.PhysicalObjectAdd(back1, lens_interface, "Lens_Back");
            myTracer.PhysicalObjectAdd(detector, detectorInterface, "DET");
            myTracer.DetectorAddFromId(myTracer.PhysicalObjectGetId("DET"));

            // Example1's seed step formula is not used here; x_0 and xinc are passed straight to
            // the collimated source below.
            double xinc = -x_0;
            double yinc = -y_0;
            int steps_i = 0;
            Difvar len_i = (Difvar)0;
            /**
             * im Gitter | dx 0
             * dx = -2x/(N-1)
             * zweite Möglichkeit: durch Strahl einfallswinkel dx dy
             * einnen strahl erstellen mit gegebener startposition besagten einfallswinkel
             * strahl und sucht .CalculateJacobian
             */
            double xinc2 = -2 * x / (nx - 1);
            double yinc2 = -2 * y / (ny - 1);
            Vector[] pixelposition = new Vector[nx * ny];
            double[] irrad = new double[nx * ny];

            Point3dContainer irradiance_plot = new Point3dContainer();

            Vector deltaP = new Vector();
            Vector deltaX = new Vector();
            Vector rootX = new Vector();

            Ray rray;
            Matrix jac_inv = new Matrix();

            Affine transf = new Affine();
            transf.Shift(new Vector(0, 0, z_source, 0));
            // Seed source at z_source, 300 rays, built from number_of_rays and the x_0/xinc and
            // y_0/yinc pairs.
            LightSourceMonochromaticCollimated lightSrc = new LightSourceMonochromaticCollimated(transf, 300, number_of_rays, x_0, xinc, y_0, yinc,
                true);

            myTracer.LightSourceAdd(lightSrc);
            // Traces the seeds once; they are read below as rays_start for every pixel.
            myTracer.TraceAllSources(0);

            for (int i = 0; i < lightSrc.NRays; i++)
            {
                Console.WriteLine("Jacobian " + myTracer.Rays[i].Position.Jacobian_XY);
                // Uses the shared parametrisation field, the same one passed to the Variation
                // helpers below.
                Console.WriteLine("Irradiance " + myTracer.Rays[i].CalculateIrradiance_AB(parametrisation));
            }

            // Seed list taken from the tracer; rays_start[k] supplies the base ray for every
            // retrace of seed k.
            List<Ray> rays_start = myTracer.Rays;
            // This is one flag per seed. The flags are set again for each pixel, so a seed set to
            // false is skipped only for the rest of that pixel.
            bool[] use_ray = new bool[number_of_rays];
            for (int i = 0; i < number_of_rays; i++)
                use_ray[i] = true;

            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)
                {
                    pixelposition[j + i * ny] = new Vector(VectorType.POINT, x + i * xinc2, y + j * yinc2, z_det);
                    Print("pixel = " + pixelposition[j + i * ny].ToString());

                    irrad[j + i * ny] = 0;
                    // Start points of hits already counted for this pixel; c counts the filled
                    // entries.
                    Vector[] newposition = new Vector[(number_of_rays) * (number_of_rays)];
                    int c = 0;
                    for (int k = 0; k < number_of_rays; k++)
                        use_ray[k] = true;

                    for (int k = 0; k < number_of_rays; k++)
                        if (use_ray[k])
                        {
                            rray = rays_start[k];
                            // Search from seed k's landing point toward the current pixel, with
                            // rungekutta_steps steps.
                            RungeKutta ku = Variation.SetRungeKutta(rray, pixelposition[j + i * ny], rungekutta_steps, parametrisation);

                            jac_inv = Variation.SetJacobiInv((Ray)rray);
                            // The miss is measured against the seed's original landing point,
                            // rays_start[k].Position.
                            deltaP = Variation.CalculateRungeKutta(rray, jac_inv, pixelposition[j + i * ny], (Vector)rays_start[k].Position);

                            // Three guards, checked left to right: the ray must still be on the
                            // pixel plane, the step must be non-zero, and Step must not report
                            // DONE; a zero deltaP stops the loop before Step is called.
                            while (rray.Position.Z.V == pixelposition[j + i * ny].Z && deltaP != new Vector(0, 0, 0, 0) && ku.Step(deltaP, ref deltaX, ref rootX) != RungeKuttaStatus.DONE)
                            {

                                Difvar.reset();
                                // steps_i is reset before these TraceRay calls, so each trace
                                // gets the full step limit.
                                rray = Variation.SetRay(rays_start[k], rootX, parametrisation);
                                steps_i = 0;

                                len_i = (Difvar)0;
                                myTracer.TraceRay(ref rray, ref steps_i, ref len_i, maxSteps);

                                // Inverse Jacobian and step are recomputed from the retraced ray
                                // before the next loop test.
                                jac_inv = Variation.SetJacobiInv((Ray)rray);
                                deltaP = Variation.CalculateRungeKutta(rray, jac_inv, pixelposition[j + i * ny], (Vector)rays_start[k].Position);
                                // ende den letzten schritts, neuen schritt neuen
                                //neuer startpunkt vektor
                            }

                            Difvar.reset();
                            // Retraces from the final RungeKutta start point so the Newton phase
                            // starts from the ray that search reached.
                            rray = Variation.SetRay(rays_start[k], rootX, parametrisation);
                            steps_i = 0;
                            len_i = (Difvar)0;
                            myTracer.TraceRay(ref rray, ref steps_i, ref len_i, maxSteps);

                            // Newton refinement from the RungeKutta result, limited to
                            // newton_steps steps; rootX and deltaX carry over from the RungeKutta
                            // phase.
                            Newton Newt = Variation.SetNewton(rray, pixelposition[j + i * ny], newton_steps, parametrisation);

                            jac_inv = Variation.SetJacobiInv((Ray)rray);
                            deltaP = Variation.CalculateNewton(rray, jac_inv, Newt);

                            // Same guard order as the RungeKutta loop, with Newt.Step deciding
                            // when the refinement is done.
                            while (rray.Position.Z.V == pixelposition[j + i * ny].Z && deltaP != new Vector(0, 0, 0, 0) && Newt.Step(deltaP, ref deltaX, ref rootX) != NewtonStatus.DONE)
                            {

                                Difvar.reset();
                                rray = Variation.SetRay(rays_start[k], rootX, parametrisation);

                                steps_i = 0;
                                len_i = (Difvar)0;
                                myTracer.TraceRay(ref rray, ref steps_i, ref len_i, maxSteps);

                                jac_inv = Variation.SetJacobiInv((Ray)rray);
                                deltaP = Variation.CalculateNewton(rray, jac_inv, Newt);

                                // ende den letzten schritts, neuen schritt neuen
                                //neuer startpunkt vektor
                            }

                            Difvar.reset();
                            // The ray from the final Newton start point is the one tested against
                            // the pixel below.
                            rray = Variation.SetRay(rays_start[k], rootX, parametrisation);
                            steps_i = 0;
                            len_i = (Difvar)0;
                            myTracer.TraceRay(ref rray, ref steps_i, ref len_i, maxSteps);

                            Print("On det: startposition = " + rray.Startposition.ToString());
                            Print("On det: position = " + rray.Position.ToString());
                            Print("On det: Irradiance = " + rray.CalculateIrradiance_XY());


                            // Same acceptance rule as Example1: exact detector Z and a distance
                            // under eps2.
                            if (rray.Position.Z.V == z_det && ((Vector)rray.Position - pixelposition[j + i * ny]).Length < eps2)
                            {
                                // check if there is a similar ray position (on the detector) already in the rayposition-array
                                // if there is a ray within epsilon difference to another ray -> do not count it -> break
                                // chance: regard irradiance -> if other ray has lower irradiance, keep this one and exchange

                                for (int m = 0; m < c; m++)
                                {
                                    // A match within eps clears use_ray[k]. After that, this seed
                                    // is neither counted here nor used again for this pixel.
                                    if ((newposition[m] - rray.Startposition).Length < eps)
                                    {
                                        use_ray[k] = false;
                                        break;
                                    }
                                }
                                // Still true here unless a start point within eps was found above.
                                Print("newposition = " + use_ray[k]);
                                if (use_ray[k])
                                {
                                    newposition[c] = rray.Startposition;
                                    c++;

                                    // Only rays whose start point is new for this pixel add
                                    // irradiance.
                                    irrad[j + i * ny] += rray.CalculateIrradiance_XY();
                                }
                            }
                        }

                    // Fed once per pixel, including pixels with zero irradiance.
                    irradiance_plot.Feed((DifVector)pixelposition[j + i * ny], (Difvar)irrad[j + i * ny], true);

                    // The tracer is cleared after each pixel, once all seeds for that pixel are
                    // done.
                    myTracer.Clear();
                }
            }

            PlotParams myParams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            //gibt die Grenzen im hardware-Koordinatensystem vor,
            //welches Intervall auf der x-Achse im erstellten bild erscheinen soll
            irradiance_plot.SetWindow(new Box(pixelposition[0].X - 0.5 * xinc2, pixelposition[nx * ny - 1].X + 0.5 * xinc2, pixelposition[0].Y - 0.5 * yinc2, pixelposition[nx * ny - 1].Y + 0.5 * yinc2, z_det - 0.5, z_det + 0.5));
            // nx is passed to the distribution together with the half-pitch window, as in
            // Example1.
            Distribution myDist = irradiance_plot.GenerateDistribution(myParams, nx, DistributionFunctionType.dfSum, 0e0, -0e0);

            // Same irradiance grid written to two files with different extensions.
            myDist.Export(myParams.Scale, "hexagon2.bmp", DistributionOutputFormat.do24bitColor);
            myDist.Export(myParams.Scale, "hexagon2.din", DistributionOutputFormat.do24bitColor);

            // Console dump of the per-pixel sums, one block per i.
            for (int i = 0; i < nx; ++i)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    Console.WriteLine("Irradiance = " + irrad[j + i * ny]);
                }
            }
        }
    }
}
