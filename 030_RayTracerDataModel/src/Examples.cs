/*
 * Builds small single-lens optical setups and traces rays through them to produce detector
 * irradiance images and scatter plots. ExampleSphericalLensPointSource.Example1 traces
 * point-source rays and adjusts each one with Variation.VariateRay until it lands on a detector
 * pixel centre. It then flood-fills outward from that pixel, using an already-landed neighbouring
 * ray as the start for each next adjustment, and sums irradiance per pixel for every new ray
 * family (equivalence class). MakePictureIrradiance holds five standalone runs: Example1 and
 * Example2 intersect each surface by hand in a fixed order and plot the landing points. Example3
 * to Example5 import media, add surfaces by name, register the detector by looking up its name,
 * add a grid source, trace, then count rays by the sign of Jacobian_XY and export images. The only
 * shared state is the static configuration of ExampleSphericalLensPointSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace RayTracerDataModel
{
    /// <summary>
    /// Static fields configure the single run in Example1; the detector grid, the tolerances and
    /// the variation settings are all read from here rather than passed in.
    /// </summary>
    public static class ExampleSphericalLensPointSource
    {
        public static void Print(string s)
        {
            Console.WriteLine(s);
        }

        /// <summary>
        /// Step limit handed to both the direct TraceRay call and every VariateRay call, so the
        /// seed trace and the varied rays use the same limit.
        /// </summary>
        private static int maxSteps = 3;
        /// <summary>
        /// Detector plane position; it is also the z of every pixel target built from the grid, and
        /// the centre of the output window's z range.
        /// </summary>
        private static double z_det = 60;
        /// <summary>
        /// Angular range handed to the point source; theta_0 and theta_max are passed together as
        /// its lower and upper angle.
        /// </summary>
        private static double theta_0 = 0;
        private static double theta_max = MathLib.Radians(10.295); // corresponds to D=10mm by paraxial approximation
        /// <summary>
        /// Each source ray is one attempt to find a new equivalence class, so this is an upper
        /// bound on the printed class count k.
        /// </summary>
        private static int number_of_rays = 200;
        /// <summary>
        /// Used only in RayIsEqual when checking whether a freshly landed ray matches a ray already
        /// stored on the same pixel.
        /// </summary>
        private static double eps = 0.01; // [mm] allowed distance between two rays [mm]
        /// <summary>
        /// With x = -1 and nx = 101 the pixel spacing is dx = 2/100 = 0.02 mm, so pixel index 0
        /// sits at -1 mm, 50 at 0 and 100 at +1 mm.
        /// </summary>
        private static int nx = 101; //#
        private static int ny = 101; //#
        /// <summary>
        /// The grid runs from x to -x, so these must be negative for dx and dy to come out
        /// positive.
        /// </summary>
        private static double x = -1; //[mm]
        private static double y = -1; //[mm]
        /// <summary>
        /// Both counts are only passed through to Variation.VariateRay.
        /// </summary>
        private static int rungekutta_steps = 5; //#
        private static int newton_steps = 2; //#
        /// <summary>
        /// Used in PositionIsEqual to accept a varied ray as landing on a pixel centre; at the 0.02
        /// mm pitch, 0.01 mm is half a pixel.
        /// </summary>
        private static double eps2 = 0.01; // [mm] allowed variation of the last point
        /// <summary>
        /// The same parametrisation is given to the source, to every VariateRay call and to
        /// CalculateIrradiance, so changing it here changes all three together.
        /// </summary>
        private static Parametrisation parametrisation = Parametrisation.StereographicCoordinates;

        /// <summary>
        /// Stored rays live in raylist, and list1dto3d maps each pixel to the indices of rays that
        /// landed on it. Pixel (i, j) is flattened as j + i * ny; for example, (2, 3) becomes 3 + 2
        /// * 101 = 205. Irradiance is accumulated per pixel with +=, so several classes landing on
        /// one pixel add up.
        /// </summary>
        public static void Example1()
        {
        Print("Example 1: Randomly created ray of a point source is traced to spherical lens and to detector; parametrisation can be chosen free; Rayvariation by Runge Kutta and Newton method; by flood fill, ray is traced to all pixels; after that a new ray is created and its equivalence class is identified; irradiance is written to point_sphericallens_variation.bmp and point_sphericallens_variation.din");

            //prepare raytracer
            RayTracer rtr = new RayTracer();
            // The glass entry is added before MediaImport so the tracer receives it; "air" is
            // fetched from the same library below.
            MediaLibrary lib = new MediaLibrary();
            lib.Add(1.51, 0, "glass", "glass");
            rtr.MediaImport(lib);

           // Front vertex shifted to z = 10 and back vertex to z = 14, giving a 4 mm thick lens
           // with equal and opposite radii.
           Conicoid front = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0, 0, 0));
            front.Shift(new Vector(0, 0, 10, 0));
           Conicoid back = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0, 0, 0));
            back.Shift(new Vector(0, 0, 14, 0));
           // Detector plane at z_det = 60 with a 30 aperture, much wider than the ±1 mm pixel
           // grid.
           Plane detector = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0, 0, 0), z_det);
           PhysicalInterface pi_g_f = new PhysicalInterface(CoatingType.cConstant, lib.Get("air"), lib.Get("glass"), coating_X: 0.0f, coating_Y: 1, propmech: PropagationMechanism.UNDEFINED);
           PhysicalInterface pi_g_b = new PhysicalInterface(CoatingType.cConstant, lib.Get("air"), lib.Get("air"), coating_X: 0.0f, coating_Y: 0, propmech: PropagationMechanism.UNDEFINED);
            // Names given here are what PhysicalObjectGetId looks up, so "DET" must match the
            // DetectorAddFromId call below.
            rtr.PhysicalObjectAdd(front, pi_g_f, "L1.Front");
            rtr.PhysicalObjectAdd(back, pi_g_f, "L1.Back");
            rtr.PhysicalObjectAdd(detector, pi_g_b, "DET");
            rtr.DetectorAddFromId(rtr.PhysicalObjectGetId("DET"));


            // The spacing divides by nx - 1 and ny - 1; with 1 the double division would give an
            // infinite spacing.
            if (nx <= 1 || ny <= 1)
                    throw new Exception("choose nx and ny larger than 1!");
            // Worked value: -2 * (-1) / (101 - 1) = 0.02 mm.
            double dx = -2 * x / (nx-1);
            double dy = -2 * y / (ny-1);

            double[] irradiance = new double[nx * ny]; // in order to cover the whole range, go for 2*x times 2*y range
            // Each entry holds indices into raylist, not rays, so one pixel can reference several
            // classes and a ray is stored only once.
            List<Int32>[] list1dto3d = new List<Int32>[nx * ny];
            List<Ray> raylist = new List<Ray>();
            // Counts new equivalence classes only; it is incremented at the seed of each accepted
            // class, not per filled pixel.
            int k = 0;
            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)
                {
                    irradiance[j + i * ny] = 0.0;
                    list1dto3d[j + i * ny] = new List<int>();
                }
            }

            // Only used when the distribution is generated and exported after all rays are
            // processed.
            PlotParams pltprm = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);


            Point3dContainer c = new Point3dContainer();
            Ray orig_ray;
            Ray ray;
            Vector destroy;
            // new_dest, index_x and index_y carry over from the seed search into the duplicate
            // check and flood fill, so they must hold the accepted pixel when discovered is true.
            Vector new_dest = null;
            Difvar path = 0;
            int type = 0;
            int index_x = new int();
            int index_y = new int();

            // Shifts the point source to z = -50, 60 mm before the front lens vertex at z = 10.
            Affine aff = new Affine();
            aff.Shift(new Vector(0, 0, -50, 0));
            LightSourceMonochromaticPoint xls10 = new LightSourceMonochromaticPoint(aff, 300.000, number_of_rays, LightDistributionType.kIsotropic, theta_0, theta_max, true, parametrisation);

            for (int z = 0; z < number_of_rays; z++)
            {
                // Takes the next source ray and traces it directly; its end position is only used
                // to choose which pixels to try first.
                ray = xls10.RayNext();
                // path is reset for every source ray because TraceRay updates it by reference.
                path = 0;
                rtr.TraceRay(ref ray, ref type, ref path, maxSteps);  // Inputs: source and path
                destroy = ray.Position;
                orig_ray = ray;
                // Both masks are rebuilt per source ray, so in the fill isnewray marks only pixels
                // reached by the current class; this keeps seeds from earlier classes out of the
                // neighbour lookup.
                bool[] known= new bool[nx*ny]; // this is the range that has been visited and where a signal could be present
                bool[] isnewray = new bool[nx*ny];
                for (int xx = 0; xx < nx; xx++)
                {
                    for (int yy = 0; yy < ny; yy++)
                    {
                        known[yy + xx * ny] = false; // initialise as false
                        isnewray[yy + xx * ny] = false; // initialise as false for none traced
                    }
                }
                bool discovered = false;
                // Receives the four pixel indices chosen around the traced end point; they are
                // tried in order.
                int[] px = new int[4];
                int[] py = new int[4];
                // Take four adjacent pixels
                Variation.Identify4NeighboringPixels(destroy, nx, ny, x, y, dx, dy, z_det, ref px, ref py);
                // The first of the four pixels whose varied ray lands within eps2 of its centre is
                // accepted; if none does, discovered stays false and this source ray is dropped.
                for (int tr = 0; tr < 4; tr++)
                {
                    index_x = px[tr];
                    index_y = py[tr];
   
                    // Pixel centre: for index 50 this is -1 + 50 * 0.02 = 0.
                    new_dest = new Vector(VectorType.POINT, x + index_x * dx, y + index_y * dy, z_det);
            
                    // VariateRay starts from the directly traced ray each time, not from the
                    // previous pixel's attempt, and writes its result into ray.
                    Variation.VariateRay(rtr, orig_ray, new_dest, rungekutta_steps, newton_steps, maxSteps, parametrisation, ref ray); // this is the corrected ray
                    rtr.Clear();
                    // Check whether the ray shoots at the correct position, if so, then take it
                    if (ray.PositionIsEqual(new_dest, eps2))
                    {
                        // Breaking here leaves index_x, index_y and ray set to the accepted pixel
                        // and its varied ray.
                        discovered = true;
                        System.Console.WriteLine("Ray variation was successful at " + (tr+1) + ". pixel with index (" + index_x + "," + index_y + ")" );
                        break;
                    }
                }
                // A landed ray counts as new only if no ray already stored on that pixel matches
                // it within eps; a match cancels the whole fill for this source ray.
                if (discovered)
                {

                    // Check whether this ray is already known
                    int num = list1dto3d[index_y + index_x * ny].Count;

                    // Only the rays stored on the accepted pixel are compared; rays elsewhere in
                    // raylist are not checked.
                    for (int cnt = 0; cnt < num; cnt++)
                    {
                        int index = list1dto3d[index_y + index_x * ny].ElementAt(cnt);
                        if (ray.RayIsEqual(raylist.ElementAt(index), eps))
                        {
                            discovered = false; // this ray has already been detected
                            break;
                        }
                    }
                }
                System.Console.WriteLine("New equivalence class? " + discovered);
                // Flood fill from the seed pixel; each filled pixel needs a ray of the current
                // class on one of its eight neighbours.
                if (discovered)
                {
            
                    // do a flood fill, starting here

                    known[index_y + index_x * ny] = true;
                    // The seed is marked known and isnewray before FillStack8 runs, so its
                    // neighbours can find it as a starting ray.
                    isnewray[index_y + index_x * ny] = true;
                    irradiance[index_y + index_x * ny] += ray.CalculateIrradiance(parametrisation);
                    // raylist.Count before the Add is the index the new ray will get; the first
                    // ray ever stored gets 0.
                    list1dto3d[index_y + index_x * ny].Add(raylist.Count);
                    raylist.Add(ray);
                    ++k;
                    // Used as a FIFO: items are read from the front and removed with RemoveAt(0),
                    // so the fill proceeds outward from the seed in breadth-first order.
                    List<Tuple<Int32, Int32>> stack = new List<Tuple<Int32, Int32>>();
                    // FillStack8 receives the pixel, the grid size, the stack and known, all by
                    // reference where it may change them.
                    Variation.FillStack8(index_x, index_y, nx, ny, ref stack, ref known);
                    while (stack.Count > 0)
                    {
                        // Next, a starting ray comes from the first neighbour found with isnewray
                        // set, checking left, right, down and up first and then the four
                        // diagonals. Because isnewray is per source ray, the Last() index on that
                        // neighbour is the ray this class added there. If no neighbour qualifies,
                        // the fill throws.
                        index_x = stack.First().Item1;
                        index_y = stack.First().Item2;
                        // RemoveAt(0) shifts the remaining items, so each pop costs time
                        // proportional to the stack length.
                        stack.RemoveAt(0);

                        // Continue with neighbours
                        if (index_x > 0 && isnewray[index_y + (index_x - 1) * ny])
                            ray = raylist.ElementAt(list1dto3d[index_y + (index_x - 1) * ny].Last());
                        else if (index_x < nx - 1 && isnewray[index_y + (index_x + 1) * ny])
                            ray = raylist.ElementAt(list1dto3d[index_y + (index_x + 1) * ny].Last());
                        else if (index_y > 0 && isnewray[index_y - 1 + index_x * ny])
                            ray = raylist.ElementAt(list1dto3d[index_y - 1 + index_x * ny].Last());
                        else if (index_y < ny - 1 && isnewray[index_y + 1 + index_x * ny])
                            ray = raylist.ElementAt(list1dto3d[index_y + 1+ index_x * ny].Last());
                        else if (index_y > 0 && index_x > 0 && isnewray[index_y - 1 + (index_x - 1) * ny])
                            ray = raylist.ElementAt(list1dto3d[index_y - 1 + (index_x - 1) * ny].Last());
                        else if (index_y > 0 && index_x < nx - 1 && isnewray[index_y - 1 + (index_x + 1) * ny])
                            ray = raylist.ElementAt(list1dto3d[index_y - 1 + (index_x+1) * ny].Last());
                        else if (index_y < ny-1 && index_x > 0 && isnewray[index_y + 1 + (index_x - 1) * ny])
                            ray = raylist.ElementAt(list1dto3d[index_y + 1 + (index_x - 1) * ny].Last());
                        else if (index_y < ny-1 && index_x < nx - 1 && isnewray[index_y + 1 + (index_x + 1) * ny])
                            ray = raylist.ElementAt(list1dto3d[index_y + 1 + (index_x + 1) * ny].Last());
                        else
                            throw new Exception("no neighbouring ray was already traced!");
                        // Starting from the neighbour's landed ray puts the initial guess next to
                        // the target pixel, one pitch away.
                        orig_ray = ray;
                        // Same pixel-centre formula as the seed search, for the popped index.
                        new_dest = new Vector(VectorType.POINT, x + index_x * dx, y + index_y * dy, z_det);
            
                        Variation.VariateRay(rtr, orig_ray, new_dest, rungekutta_steps, newton_steps, maxSteps, parametrisation, ref ray);
                        rtr.Clear();
                        // If the varied ray misses by more than eps2, the pixel gets no ray and no
                        // neighbours are queued from it, so the fill stops spreading there.
                        if (ray.PositionIsEqual(new_dest, eps2))
                        {
                            isnewray[index_y + index_x * ny] = true;
                            // += so irradiance from several classes on the same pixel is summed.
                            irradiance[index_y + index_x * ny] += ray.CalculateIrradiance(parametrisation);
                            list1dto3d[index_y + index_x * ny].Add(raylist.Count);
                            raylist.Add(ray);
                            // Neighbours are queued only from pixels that succeeded, which is what
                            // lets the neighbour lookup above find a traced ray.
                            Variation.FillStack8(index_x, index_y, nx, ny, ref stack, ref known);
                        }
                    }

                }
            } // end for loop number_of_rays

            // Writes one point per pixel centre, carrying that pixel's summed irradiance, into the
            // container in the same j + i * ny order.
            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)
                {

                    new_dest = new Vector(VectorType.POINT, x + i * dx, y + j * dy, z_det);
                    c.Feed(new_dest, irradiance[j + i * ny], true);
                }
            }




            // The window extends half a pixel past the outer centres: x from -1 - 0.01 = -1.01 to
            // 1.01, so each centre lies in the middle of its cell.
            c.SetWindow(new Box(x - 0.5 * dx, -x + 0.5 * dx, y - 0.5 * dy, -y + 0.5 * dy, z_det-0.5, z_det + 0.5));
            // nx is passed as the bin count, matching the 101 pixel grid.
            Distribution d = c.GenerateDistribution(pltprm, nx, DistributionFunctionType.dfSum, 0.0, -0.0);
            // Both exports use the same distribution and colour scale; only the file name differs.
            d.Export(pltprm.Scale, "point_sphericallens_variation.bmp", DistributionOutputFormat.do24bitColor);
            d.Export(pltprm.Scale, "point_sphericallens_variation.din", DistributionOutputFormat.do24bitColor);

            // Prints k, the number of seeds that passed the duplicate check.
            System.Console.WriteLine("Total number of equivalence classes = " + k);
            Print("Example 1 : done!");
        }        

            
    }

    /// <summary>
    /// Five standalone examples; none shares state with another, and each builds its own media,
    /// surfaces and output files.
    /// </summary>
    public static class MakePictureIrradiance
    {
        public static void Print(string s)
        {
            Console.WriteLine(s);
        }

        /// <summary>
        /// Traces a 10 by 10 cone of rays from a point on the axis through a biconvex lens by
        /// calling IntersectWithRay and CreateRayTransmitted for each surface in turn. It then
        /// counts rays by the sign of Jacobian_XY and scatter-plots the landing points.
        /// </summary>
        public static void Example1()
        {


            // Example Point source

            // media
            Medium airm = new Medium(0, 1.0, 0);
            // The first argument differs per medium (0 for air, 1 for glass); both are put into
            // medlib, which CreateRayTransmitted receives.
            Medium glsm = new Medium(1, 1.51, 0);

            // medialib
            List<Medium> medlib  = new List<Medium>();
            medlib.Add(airm);
            medlib.Add(glsm);


            // ***********************************
            // LENS LIST
            // ***********************************
            double r1, r2, d;
            // r2 = -r1 gives the same curvature on both faces; with d = 4 the back vertex lands at
            // 10 + 4 = 14.
            r1 = 35.01122;
            r2 = -r1;
            d = 4;

            Conicoid lens_1front = new Conicoid(r1, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0.0, 0.0));
            lens_1front.Shift(new Vector(0, 0, 10, 0));
            Conicoid lens_1back = new Conicoid(r2, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0.0, 0.0));
            lens_1back.Shift(new Vector(0, 0, 10 + d, 0));
            TruncatedCone lens_1edge = new TruncatedCone(11.4585, 10, 12.5417, 10);
            // Detector plane at z = 60.
            Plane detector = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0), 60);

            // Both lens faces use this air-to-glass interface; the detector uses air on both
            // sides.
            PhysicalInterface pi_lens = new PhysicalInterface(new Coating(-1, 0.0, ""), airm, glsm, PropagationMechanism.TRANSMISSION);
            PhysicalInterface pi_air = new PhysicalInterface(CoatingType.cConstant, airm, airm, 0.0, 0.0, PropagationMechanism.UNDEFINED);


            // Ids 0 to 3 are set by hand here; the RayTracer examples instead look ids up by name.
            PhysicalObject lens1front = new PhysicalObject(lens_1front, pi_lens, 0, "L1.Front");
            PhysicalObject lens1back = new PhysicalObject(lens_1back, pi_lens, 1, "L1.Back");
            PhysicalObject lens1edge = new PhysicalObject(lens_1edge, pi_air, 2, "L1.Edge");
            PhysicalObject det_0 = new PhysicalObject(detector, pi_air, 3, "DET");



            // Setting up the LightSource


            int npxy = 10;

            // Calculation of the rays

            // LightCone
            Ray[] ray = new Ray[npxy * npxy];

            for (int i = 0; i < npxy; i++)
            {
                for (int j = 0; j < npxy; j++)
                {
                    // A fresh path and rayprop per ray; path is passed by reference into each
                    // intersection and reused for the next surface.
                    Difvar path = 0;
                    RayTracerGlobalProperties rayprop = new RayTracerGlobalProperties();

                    // (1 + i) / npxy runs from 0.1 to 1.0, so the polar angle goes from a tenth of
                    // atan(0.16) (about 0.91°) up to the full angle (about 9.1°); the on-axis
                    // angle 0 is never used.
                    double theta_deg = (1.0 + i) / (npxy)*MathLib.Degrees(Math.Atan(0.16));

                    // phi steps 36° from 45°, so j = 0 gives 45° and j = 9 gives 369°, which is
                    // the same direction as 9°.
                    double phi_deg = 45.0 + j * 360.0 / (npxy);

                    double ctheta = Math.Cos(MathLib.Radians(theta_deg));
                    double stheta = Math.Sin(MathLib.Radians(theta_deg));
                    double cphi = Math.Cos(MathLib.Radians(phi_deg));
                    double sphi = Math.Sin(MathLib.Radians(phi_deg));

                    Difvar.reset();
                    // Every ray starts at (0, 0, -50) with transverse direction components from
                    // phi and theta and an axial component of 1.0.
                    ray[i * npxy + j] = new Ray(0, 0, -50, cphi * stheta, sphi * stheta, 1.0, 0.55, true, true, false);
                    // The surfaces are intersected in fixed order front, back, detector; if one is
                    // missed the ray is left as it was and the next surface is still tried with
                    // it.
                    if (lens1front.IntersectWithRay(ray[i * npxy + j], ref path, true) != 0)
                    {
                        DifVector surfacenormal = lens1front.GetSurfaceNormal(ray[i * npxy + j], path);
                        RayTracer.CreateRayTransmitted(surfacenormal, path, lens1front, medlib, rayprop, ref ray[i * npxy + j]); // Create transmitted ray        

                    }
                    else
                    {
                        Print("No intersection1!");
                    }
                    if (lens1back.IntersectWithRay(ray[i * npxy + j], ref path, true) != 0)
                    {
                        DifVector surfacenormal = lens1back.GetSurfaceNormal(ray[i * npxy + j], path);
                        RayTracer.CreateRayTransmitted(surfacenormal, path, lens1back, medlib, rayprop, ref ray[i * npxy + j]);// Create transmitted ray        

                    }
                    else
                    {
                        Print("No intersection2!");
                    }
                    if (det_0.IntersectWithRay(ray[i * npxy + j], ref path, true) != 0)
                    {
                        DifVector surfacenormal = det_0.GetSurfaceNormal(ray[i * npxy + j], path);
                        RayTracer.CreateRayTransmitted(surfacenormal, path, det_0, medlib, rayprop, ref ray[i * npxy + j]);// Create transmitted ray        

                    }
                    else
                    {
                        Print("No intersection3!");
                    }
                }
            }

            // compare signs of Jacobi determinants: is it conserved?
            int n_neg = 0;
            // Counts rays whose Jacobian_XY at the final position is negative.
            for (int i = 0; i < npxy; i++)
            {
                for (int j = 0; j < npxy; j++)
                {
                    if (ray[i * npxy + j].Position.Jacobian_XY < 0)
                    {
                        n_neg++;
                    }

                }
            }
            // Computed as the remainder, so a ray with Jacobian_XY exactly zero is counted here
            // even though the message says "> 0".
            int n_pos = npxy * npxy - n_neg;

            Console.WriteLine("Number of rays with Jacobian_XY < 0: " + n_neg);
            Console.WriteLine("Number of rays with Jacobian_XY > 0: " + n_pos);

            // make plot

            Plot p1 = new Plot("pict1.txt", "Point Source - Irradiance", "x[mm]", "y[mm]", false, true);


            // Plot window fixed at ±10 mm in x and y.
            double xdet_max = 10;
            double xdet_min = -xdet_max;
            double ydet_min = -xdet_max;
            double ydet_max = xdet_max;
            double[] xvec = new double[npxy * npxy];
            double[] yvec = new double[npxy * npxy];
            for (int i = 0; i < npxy; i++)
            {
                for (int j = 0; j < npxy; j++)
                {
                    // X and Y are read through .V, the plain value of each coordinate.
                    xvec[i * npxy + j] = ray[i * npxy + j].Position.X.V;
                    yvec[i * npxy + j] = ray[i * npxy + j].Position.Y.V;
                }
            }
            p1.Xmin = xdet_min;
            p1.Ymin = ydet_min;
            p1.Xmax = xdet_max;
            p1.Ymax = ydet_max;
            // Landing points are plotted as black symbols; no irradiance value is attached to
            // them.
            PlotData pd1 = new PlotData(xvec, yvec, Type.SYMBOL, 0, Color.BLACK);
            p1.AttachData(pd1);

            // Close file
            p1.CloseFile();

            //Display result
            p1.Show();
        }
        /// <summary>
        /// Same hand-driven sequence as Example1, but with a collimated 10 by 10 grid of parallel
        /// rays through a lens with a curved front and a flat back.
        /// </summary>
        public static void Example2()
        {
            // ***********************************
            // MEDIUM
            // ***********************************

            Medium airm = new Medium(0, 1.0, 0);
            // Index 1.5168 here, where Example1 uses 1.51.
            Medium glsm = new Medium(1, 1.5168, 0);
            // Medium library (PUBLIC)
            List<Medium> medlib = new List<Medium>();
            medlib.Add(airm);
            medlib.Add(glsm);


            // ***********************************
            // LENS LIST
            // ***********************************
            Conicoid lens_1front = new Conicoid(15, -1.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0.0, 0.0));
            // Front vertex at z = 10 and flat back plane at z = 12, so the lens is 2 mm thick on
            // axis.
            lens_1front.Shift(new Vector(0, 0, 10, 0));

            Plane lens_1back = new Plane(new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0.0, 0.0), 12);
            // Detector plane at z = 35.
            Plane detector = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0), 35);

            PhysicalInterface pi_lens = new PhysicalInterface(new Coating(-1, 0.0, ""), airm, glsm, PropagationMechanism.TRANSMISSION);
            PhysicalInterface pi_air = new PhysicalInterface(CoatingType.cConstant, airm, airm, 0.0, 0.0, PropagationMechanism.UNDEFINED);


            PhysicalObject lens1front = new PhysicalObject(lens_1front, pi_lens, 0, "L1.Front");
            PhysicalObject lens1back = new PhysicalObject(lens_1back, pi_lens, 1, "L1.Back");
            PhysicalObject det_0 = new PhysicalObject(detector, pi_air, 2, "DET");



            // Setting up the LightSource


            int npxy = 10;

            // Calculation of the rays

            // LightCollimatedRaster
            double xmin = 0;
            // The grid starts at the origin with 0.5 mm steps, so x0 and y0 run from 0 to 4.5 mm
            // and cover only one quadrant of the aperture.
            double ymin = 0;
            double dx = 0.5;
            double dy = 0.5;
            Ray[] ray = new Ray[npxy * npxy];
            for (int i = 0; i < npxy; i++)
            {
                for (int j = 0; j < npxy; j++)
                {
                    Difvar path = 0;
                    RayTracerGlobalProperties rayprop = new RayTracerGlobalProperties();
                    // Both angles are zero, so every ray in the grid starts with the same
                    // direction.
                    double phi_0 = 0;
                    double theta_0 = 0;
                    double x0 = xmin + i * dx;
                    double y0 = ymin + j * dy;
                    double theta_rad = MathLib.Radians(theta_0);
                    double phi_rad = MathLib.Radians(phi_0);
                    Difvar.reset();
                    // This constructor takes angles and a start point instead of an explicit
                    // position and direction.
                    ray[i * npxy + j] = new Ray(theta_rad, phi_rad, x0, y0, 1, 0.55, true, true);
                    // Same fixed order as Example1: front, back, detector, each using the ray
                    // produced by the step before.
                    if (lens1front.IntersectWithRay(ray[i * npxy + j], ref path, true) != 0)
                    {
                        DifVector surfacenormal = lens1front.GetSurfaceNormal(ray[i * npxy + j], path);
                        RayTracer.CreateRayTransmitted(surfacenormal, path, lens1front, medlib, rayprop, ref ray[i * npxy + j]); // Create transmitted ray        
                    }
                    else
                    {
                        Print("No intersection!");
                    }
                    if (lens1back.IntersectWithRay(ray[i * npxy + j], ref path, true) != 0)
                    {
                        DifVector surfacenormal = lens1back.GetSurfaceNormal(ray[i * npxy + j], path);
                        RayTracer.CreateRayTransmitted(surfacenormal, path, lens1back, medlib, rayprop, ref ray[i * npxy + j]);// Create transmitted ray        

                    }
                    else
                    {
                        Print("No intersection!");
                    }
                    if (det_0.IntersectWithRay(ray[i * npxy + j], ref path, true) != 0)
                    {
                        DifVector surfacenormal = det_0.GetSurfaceNormal(ray[i * npxy + j], path);
                        RayTracer.CreateRayTransmitted(surfacenormal, path, det_0, medlib, rayprop, ref ray[i * npxy + j]);// Create transmitted ray        


                    }
                    else
                    {
                        Print("No intersection!");
                    }
                }
            }
            // make plot
            Plot p1 = new Plot("pict2.txt", "Collimated Light Source - Irradiance", "x[mm]", "y[mm]", false, true);


            // Plot window of ±1 mm in x and y.
            double xdet_min = -1;
            double ydet_min = -1;
            double xdet_max = 1;
            double ydet_max = 1;
            double[] xvec = new double[npxy * npxy];
            double[] yvec = new double[npxy * npxy];
            for (int i = 0; i < npxy; i++)
            {
                for (int j = 0; j < npxy; j++)
                {
                    xvec[i * npxy + j] = ray[i * npxy + j].Position.X.V;
                    yvec[i * npxy + j] = ray[i * npxy + j].Position.Y.V;
                }
            }
            p1.Xmin = xdet_min;
            p1.Ymin = ydet_min;
            p1.Xmax = xdet_max;
            p1.Ymax = ydet_max;
            PlotData pd1 = new PlotData(xvec, yvec, Type.SYMBOL, 0, Color.BLACK);
            p1.AttachData(pd1);


            // Close file
            p1.CloseFile();
            //Display result
            p1.Show();
        }

        /// <summary>
        /// Same biconvex lens as Example1, but set up in a RayTracer with a 100 by 100 grid source
        /// and traced in one call. Detector output is exported as a full image and as separate
        /// images for positive and negative Jacobian_XY, while the scatter plot marks the two signs
        /// in different colours.
        /// </summary>
        public static void Example3()
        {
            // Example Point source

            // prepare raytracer
            RayTracer rtr = new RayTracer();
            MediaLibrary lib = new MediaLibrary();

            lib.Add(1.51, 0, "glass", "glass");
            // MediaImport follows the glass Add so the tracer receives it.
            rtr.MediaImport(lib);


            // ***********************************
            // LENS LIST
            // ***********************************
            double r1, r2, d;
            r1 = 35.01122;
            r2 = -r1;
            d = 4;
            Conicoid lens_1front = new Conicoid(r1, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0.0, 0.0));
            lens_1front.Shift(new Vector(0, 0, 10, 0));
            Conicoid lens_1back = new Conicoid(r2, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0.0, 0.0));
            lens_1back.Shift(new Vector(0, 0, 10 + d, 0));
            TruncatedCone lens_1edge = new TruncatedCone(11.4585, 10, 12.5417, 10);
            // Detector aperture 3 at z = 60; detx below is set to the same 3.
            Plane detector = new Plane(new Aperture(ApertureType.ELLIPSE, 3, 3, 0.0, 0.0, 0.0), 60);
            PhysicalInterface pi_lens = new PhysicalInterface(new Coating(-1, 0.0, ""), lib.Get("air"), lib.Get("glass"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface pi_air = new PhysicalInterface(CoatingType.cConstant, lib.Get("air"), lib.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);


            // Unlike Example1, the edge surface is added to the tracer here.
            rtr.PhysicalObjectAdd(lens_1front, pi_lens, "L1.Front");
            rtr.PhysicalObjectAdd(lens_1back, pi_lens, "L1.Back");
            rtr.PhysicalObjectAdd(lens_1edge, pi_air, "L1.Edge");
            rtr.PhysicalObjectAdd(detector, pi_air, "DET");
            // The detector is registered by the id looked up from the name "DET"; DetectorGet
            // below uses the same name.
            rtr.DetectorAddFromId(rtr.PhysicalObjectGetId("DET"));


            // Light source

            // ***********************************
            // GENERIC SOURCE
            // ***********************************
            // LightSourceGridRect
            Affine aff = new Affine();

            // Grid source of 100 by 100 rays over a rectangular aperture of 10; NRays is used
            // below as the ray count.
            LightSourceGridRect xls9 = new LightSourceGridRect(aff, 300.000, 100, 100, new Aperture(ApertureType.RECTANGLE, 10, 10, 0, 0, 0), true);
            // Places the source rays at (0, 0, -50), on the axis 60 mm before the front vertex.
            xls9.RaysPosition(new DifVector(0, 0, -50, 1), false, false);

            // The source must be added before tracing so TraceAllSources sees it.
            rtr.LightSourceAdd(xls9);
            // Calculation of the rays.

            rtr.TraceAllSources(0);


            // compare signs of Jacobi determinants: is it conserved?
            int n_neg = 0;
            // Assumes rtr.Rays holds at least NRays entries in the same order as the source.
            for (int i = 0; i < xls9.NRays; i++)
            {
                if (rtr.Rays[i].Position.Jacobian_XY < 0)
                {
                    n_neg++;
                }

            }
            // As in Example1, rays with Jacobian_XY of zero fall into the positive count.
            int n_pos = xls9.NRays - n_neg;

            Console.WriteLine("Number of rays with Jacobian_XY < 0: " + n_neg);
            Console.WriteLine("Number of rays with Jacobian_XY > 0: " + n_pos);


            // make plot
            Detector det = rtr.DetectorGet("DET");
            // The same plot parameters are used for every image and for the scatter plot below, so
            // all share one window and colour scale.
            PlotParams pltprm = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab) { };


            // Builds a container from all detector hits (no selection yet), using detector
            // positions and the AB irradiance output.
            Point3dContainer c1 = det.GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doIrradiance_AB, detector.Transformation, Parametrisation.DirectionCosines);
            // The window is taken from the detector's own local extents rather than from fixed
            // numbers.
            c1.SetWindow(detector.GetLocalExtents());
            // 100 bins across the window.
            Distribution dist = c1.GenerateDistribution(pltprm, 100, DistributionFunctionType.dfSum, 0.0, -0.0);
            dist.Export(pltprm.Scale, "pict3.bmp", DistributionOutputFormat.do24bitColor);
            // generate an empty plot with correct information
            double detx = 6.0 / 2.0;
            double xdet_min = -detx;
            double ydet_min = -detx;
            double xdet_max = detx;
            double ydet_max = detx;
            // Plot object

            Plot plt1 = c1.GeneratePlotEmpty(pltprm, "pict3.txt", xdet_min, xdet_max, ydet_min, ydet_max, "Point Source - Irradiance", "x[mm]", "y[mm]", false);

            // now add all rays, but encode the sign
            det.SelectOnlyIf(det.IsJacobianGreater, 0.0);
            // Rebuilt after SelectOnlyIf, so this container reflects the positive-Jacobian
            // selection.
            c1 = det.GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doIrradiance_AB, detector.Transformation, Parametrisation.DirectionCosines);
            c1.SetWindow(detector.GetLocalExtents());
            dist = c1.GenerateDistribution(pltprm, 100, DistributionFunctionType.dfSum, 0.0, -0.0);
            dist.Export(pltprm.Scale, "pict3_pos.bmp", DistributionOutputFormat.do24bitColor);
            // Positive-Jacobian hits are drawn as black symbols of style 0.
            c1.AppendData(pltprm, ref plt1, Type.SYMBOL, 0, Color.BLACK);
            // Selection changes to negative Jacobian_XY before the next container is built.
            det.SelectOnlyIf(det.IsJacobianLower, 0.0);
            c1 = det.GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doIrradiance_AB, detector.Transformation, Parametrisation.DirectionCosines);
            c1.SetWindow(detector.GetLocalExtents());
            dist = c1.GenerateDistribution(pltprm, 100, DistributionFunctionType.dfSum, 0.0, -0.0);
            dist.Export(pltprm.Scale, "pict3_neg.bmp", DistributionOutputFormat.do24bitColor);
            // Negative-Jacobian hits are drawn red with symbol style 1, so the two signs can be
            // told apart in one plot.
            c1.AppendData(pltprm, ref plt1, Type.SYMBOL, 1, Color.RED);
            // Close file
            plt1.CloseFile();
            //Display result
            plt1.Show();
        }

        /// <summary>
        /// Collimated grid through the curved-front, flat-back lens, traced by a RayTracer and
        /// written as one irradiance image and one scatter plot.
        /// </summary>
        public static void Example4()
        {
            RayTracer rtr = new RayTracer();
            MediaLibrary lib = new MediaLibrary();
            lib.Add(1.5168, 0, "bk7", "bk7");
            rtr.MediaImport(lib);

            // Lens apertures are 30 here, so all rays from the 5 by 5 source reach the lens faces.
            Conicoid lens_1front = new Conicoid(15, -1.0, new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0));
            lens_1front.Shift(new Vector(0, 0, 10, 0));

            Plane lens_1back = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0), 12);
            // Small detector: aperture 2 at z = 35; detx below is also 2.
            Plane detector = new Plane(new Aperture(ApertureType.ELLIPSE, 2, 2, 0.0, 0.0, 0.0), 35);
            PhysicalInterface pi_lens = new PhysicalInterface(new Coating(-1, 0.0, ""), lib.Get("air"), lib.Get("bk7"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface pi_air = new PhysicalInterface(CoatingType.cConstant, lib.Get("air"), lib.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            rtr.PhysicalObjectAdd(lens_1front, pi_lens, "L1.Front");
            rtr.PhysicalObjectAdd(lens_1back, pi_lens, "L1.Back");
            rtr.PhysicalObjectAdd(detector, pi_air, "DET");
            rtr.DetectorAddFromId(rtr.PhysicalObjectGetId("DET"));


            // Light source

            // ***********************************
            // GENERIC SOURCE
            // ***********************************
            // LightSourceGridRect
            Affine aff = new Affine();

            // No RaysPosition call follows, unlike Example3, so the source keeps its default
            // placement under the identity Affine.
            LightSourceGridRect xls9 = new LightSourceGridRect(aff, 300.000, 100, 100, new Aperture(ApertureType.RECTANGLE, 5, 5, 0, 0, 0), true);

            rtr.LightSourceAdd(xls9);
            // Calculation of the rays.

            rtr.TraceAllSources(0);

            // compare signs of Jacobi determinants: is it conserved?
            int n_neg = 0;
            // Only the negative count is printed in this example.
            for (int i = 0; i < xls9.NRays; i++)
            {
                if (rtr.Rays[i].Position.Jacobian_XY < 0)
                {
                    n_neg++;
                }

            }

            Console.WriteLine("Number of rays with Jacobian_XY < 0: " + n_neg);

            Detector det = rtr.DetectorGet("DET");

            // make plot
            PlotParams pltprm = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab) { };


            // Uses the XY irradiance output, where Example3 uses AB.
            Point3dContainer c1 = det.GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doIrradiance_XY, detector.Transformation, Parametrisation.DirectionCosines);
            c1.SetWindow(detector.GetLocalExtents());
            Distribution d = c1.GenerateDistribution(pltprm, 100, DistributionFunctionType.dfSum, 0.0, -0.0);
            d.Export(pltprm.Scale, "pict4.bmp", DistributionOutputFormat.do24bitColor);

            double detx = 2;
            double xdet_min = -detx;
            double ydet_min = -detx;
            double xdet_max = detx;
            double ydet_max = detx;


            // GeneratePlot builds the plot with the data already attached, so no AppendData step
            // follows.
            Plot plt1 = c1.GeneratePlot(pltprm, "pict4.txt", xdet_min, xdet_max, ydet_min, ydet_max, "Collimated Light Source - Irradiance", "x[mm]", "y[mm]", Type.SYMBOL, false);

            // Close file
            plt1.CloseFile();
            //Display result
            plt1.Show();
        }

        /// <summary>
        /// Same system as Example4 but with the detector at z = 40 and a much smaller aperture, and
        /// with output split by the sign of Jacobian_XY as in Example3.
        /// </summary>
        public static void Example5()
        {

            RayTracer rtr = new RayTracer();
            MediaLibrary lib = new MediaLibrary();
            lib.Add(1.5168, 0, "bk7", "bk7");
            rtr.MediaImport(lib);


            Conicoid lens_1front = new Conicoid(15, -1.0, new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0));
            lens_1front.Shift(new Vector(0, 0, 10, 0));

            Plane lens_1back = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0), 12);
            // Aperture 0.3 at z = 40; detx below uses the same 0.3.
            Plane detector = new Plane(new Aperture(ApertureType.ELLIPSE, 0.3, 0.3, 0.0, 0.0, 0.0), 40);
            PhysicalInterface pi_lens = new PhysicalInterface(new Coating(-1, 0.0, ""), lib.Get("air"), lib.Get("bk7"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface pi_air = new PhysicalInterface(CoatingType.cConstant, lib.Get("air"), lib.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

            rtr.PhysicalObjectAdd(lens_1front, pi_lens, "L1.Front");
            rtr.PhysicalObjectAdd(lens_1back, pi_lens, "L1.Back");
            rtr.PhysicalObjectAdd(detector, pi_air, "DET");
            rtr.DetectorAddFromId(rtr.PhysicalObjectGetId("DET"));




            // Light source

            // ***********************************
            // GENERIC SOURCE
            // ***********************************
            // LightSourceGridRect
            Affine aff = new Affine();

            // Same 100 by 100 grid source over a 5 by 5 rectangle as in Example4.
            LightSourceGridRect xls9 = new LightSourceGridRect(aff, 300.000, 100, 100, new Aperture(ApertureType.RECTANGLE, 5, 5, 0, 0, 0), true);

            rtr.LightSourceAdd(xls9);
            // Calculation of the rays.

            rtr.TraceAllSources(0);


            // compare signs of Jacobi determinants: is it conserved?
            int n_neg = 0;
            for (int i = 0; i < xls9.NRays; i++)
            {
                if (rtr.Rays[i].Position.Jacobian_XY < 0)
                {
                    n_neg++;
                }

            }
            // Rays with Jacobian_XY of zero are counted as positive here too.
            int n_pos = xls9.NRays - n_neg;

            Console.WriteLine("Number of rays with Jacobian_XY < 0: " + n_neg);
            Console.WriteLine("Number of rays with Jacobian_XY > 0: " + n_pos);


            // make plot
            Detector det = rtr.DetectorGet("DET");
            PlotParams pltprm = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab) { };


            // Built before any selection, so this first image uses all detector hits.
            Point3dContainer c1 = det.GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doIrradiance_XY, detector.Transformation, Parametrisation.DirectionCosines);
            c1.SetWindow(detector.GetLocalExtents());
            Distribution d = c1.GenerateDistribution(pltprm, 100, DistributionFunctionType.dfSum, 0.0, -0.0);
            d.Export(pltprm.Scale, "pict5.bmp", DistributionOutputFormat.do24bitColor);

            // generate an empty plot with correct information
            double detx = 0.3;
            // Plot window of ±0.3 mm, matching the detector aperture.
            double xdet_min = -detx;
            double ydet_min = -detx;
            double xdet_max = detx;
            double ydet_max = detx;


            // Creates the plot without data; points are appended below, one sign at a time.
            Plot plt1 = c1.GeneratePlotEmpty(pltprm, "pict5.txt", xdet_min, xdet_max, ydet_min, ydet_max, "Collimated Light Source - Irradiance", "x[mm]", "y[mm]", false);


            // Selection is applied before the container is rebuilt, and only the container built
            // after it reflects it.
            det.SelectOnlyIf(det.IsJacobianGreater, 0.0);

            
            // Container, window and distribution are all rebuilt for the positive-Jacobian
            // selection.
            c1 = det.GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doIrradiance_XY, detector.Transformation, Parametrisation.DirectionCosines);
            c1.SetWindow(detector.GetLocalExtents());
            d = c1.GenerateDistribution(pltprm, 100, DistributionFunctionType.dfSum, 0.0, -0.0);
            d.Export(pltprm.Scale, "pict5_pos.bmp", DistributionOutputFormat.do24bitColor);

            // Positive-Jacobian hits as black symbols of style 0.
            c1.AppendData(pltprm, ref plt1, Type.SYMBOL, 0, Color.BLACK);

            // Switches the selection to negative Jacobian_XY for the next container.
            det.SelectOnlyIf(det.IsJacobianLower, 0.0);
            
            c1 = det.GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doIrradiance_XY, detector.Transformation, Parametrisation.DirectionCosines);
            c1.SetWindow(detector.GetLocalExtents());
            d = c1.GenerateDistribution(pltprm, 100, DistributionFunctionType.dfSum, 0.0, -0.0);
            d.Export(pltprm.Scale, "pict5_neg.bmp", DistributionOutputFormat.do24bitColor);
            
            // Negative-Jacobian hits as red symbols of style 1.
            c1.AppendData(pltprm, ref plt1, Type.SYMBOL, 1, Color.RED);

            // Close file
            plt1.CloseFile();
            //Display result
            plt1.Show();
        }
    }
}
