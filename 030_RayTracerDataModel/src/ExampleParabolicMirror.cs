/*
 * Runs three demonstrations that trace light from a point source at z = 0.5*R off a conicoid
 * mirror onto a detector plane and export irradiance maps as image and data files. Every example
 * builds the same scene on a fresh RayTracer from the shared static settings below, and they
 * differ only in how irradiance is obtained. Example0 bins a large random ray set. Example1 bends
 * each ray of one fixed traced set onto every grid pixel with Runge Kutta and then Newton steps.
 * Example2 bends a ray onto a nearby pixel and spreads it over the grid by flood fill. Examples 1
 * and 2 also export the closed-form irradiance 1/((r²/(2R)+R/2)²) on the same grid for comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RayTracerDataModel
{
    public static class ExampleParabolicMirror
    {
        /// <summary>
        /// Step limit handed to every TraceRay call in Examples 1 and 2 and to VariateRay; Example0
        /// traces through TraceAllSources, which does not receive it.
        /// </summary>
        static int maxSteps = 3;

        /// <summary>
        /// Negative value reused for the mirror, the source height 0.5*R = -1, the detector height
        /// and the theoretical irradiance formula, so changing it moves all of them together.
        /// </summary>
        static Double R = -2.0;
        /// <summary>
        /// Sets both ellipse axes of the mirror and of the detector, and also feeds z_det.
        /// </summary>
        static Double aperture = 41.0;
        /// <summary>
        /// Evaluates to 41*41/(2*-2) = -420.25. Static initialisers run in declaration order, so R
        /// and aperture must stay above this line; otherwise both would still be 0 here and z_det
        /// would be 0/0 = NaN.
        /// </summary>
        static Double z_det = aperture * aperture / (2 * R);

        /// <summary>
        /// Emission angle range from 0 to π, passed unchanged to every point source.
        /// </summary>
        static Double theta_0 = 0.0;
        static Double theta_max = Math.PI;

        /// <summary>
        /// Rays per source in Examples 1 and 2; Example1 also sizes its accept array from it and
        /// indexes traced_rays up to this count.
        /// </summary>
        static int number_of_rays = 200;

        /// <summary>
        /// Tight tolerance for treating two rays as the same: start directions in Example1,
        /// RayIsEqual in Example2.
        /// </summary>
        static Double eps = 0.0001;

        /// <summary>
        /// Grid points per axis. A pixel's flat index is j + i*ny with i along x, e.g. i=2, j=3
        /// gives 3 + 2*101 = 205; Example2 rejects values below 2 because dx divides by nx-1.
        /// </summary>
        static int nx = 101;
        static int ny = 101;

        /// <summary>
        /// Lower corner of the square target grid; the grid runs from x to -x, so a negative value
        /// gives a positive step, dx = -2*(-2)/(101-1) = 0.04.
        /// </summary>
        static Double x = -2;
        static Double y = -2;

        /// <summary>
        /// Iteration budgets forwarded to the Runge Kutta and Newton setups and to VariateRay.
        /// </summary>
        static int rungekutta_steps = 5;
        static int newton_steps = 2;

        /// <summary>
        /// Looser tolerance that decides whether a varied ray actually landed on its target pixel.
        /// </summary>
        static Double eps2 = 0.01;

        /// <summary>
        /// One parametrisation is shared by the sources, the ray variation and the irradiance
        /// calculation, so all three agree.
        /// </summary>
        static Parametrisation parametrisation = Parametrisation.StereographicCoordinates;

        public static void Print(string s)
        {
            Console.WriteLine(s);
        }

        /// <summary>
        /// Plain Monte Carlo: rays are traced once, detector hits are summed (dfSum) over a window
        /// of ±1 in x and y, with 100 passed as the resolution.
        /// </summary>
        public static void Example0()
        {
            Print("Example 0: Randomly created point source is traced to parabolic mirror and to detector; irradiance is written to parabolicmirror.bmp and parabolicmirror.din");

            RayTracer raytracer = new RayTracer();

            // load media files
            MediaLibrary medialibrary = new MediaLibrary();
            // Only glass is added here; "air" is looked up by name below without being added in
            // this method.
            medialibrary.Add(1.51, 0.0, "glass", "glass");
            // Import comes after Add so the tracer receives glass as well.
            raytracer.MediaImport(medialibrary);

            // geometries
            Conicoid ParabolicMirror = new Conicoid(R, (-1), new Aperture(ApertureType.ELLIPSE, aperture, aperture));
            // Detector plane at z_det with the same elliptic aperture as the mirror.
            Plane DET = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture), z_det);
            // phyiscal interfaces
            PhysicalInterface pi1 = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1, 0.0);
            // Differs from pi1 in having air on both sides and 0.0 where pi1 has 1.
            PhysicalInterface pi2 = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0.0);

            raytracer.PhysicalObjectAdd(ParabolicMirror, pi1, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(DET, pi2, "DET");
            // The id is looked up by the name given just above, and CalculateIrradiance_AB later
            // uses the same name, so the strings must stay identical.
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // Far more rays than number_of_rays, since this example has no ray variation and
            // relies on counts alone.
            int numberofrays = 50000;

            // Source sits on the axis at 0.5*R = -1.
            Affine loc_0 = new Affine();
            loc_0.Shift(new Vector(0, 0, 0.5 * R));
            LightSourceMonochromaticPoint Point = new LightSourceMonochromaticPoint(loc_0, 300, numberofrays, LightDistributionType.kIsotropic, theta_0, theta_max, true, parametrisation);
            raytracer.LightSourceAdd(Point);

            raytracer.TraceAllSources(0);

            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            // Irradiance per detector hit, gathered under the detector's name.
            Point3dContainer irrContainer = raytracer.CalculateIrradiance_AB("DET", parametrisation);
            // Window of ±1 in x and y and a slab of z_det ± 0.5 around the detector plane.
            irrContainer.SetWindow(new Box(-1, 1, -1, 1, z_det - 0.5, z_det + 0.5));
            Distribution irrDistribution = irrContainer.GenerateDistribution(plotparams, 100, DistributionFunctionType.dfSum);

            // Both exports pass the same format flag; only the file name differs.
            irrDistribution.Export(plotparams.Scale, "parabolicmirror.bmp", DistributionOutputFormat.do24bitColor);
            irrDistribution.Export(plotparams.Scale, "parabolicmirror.din", DistributionOutputFormat.do24bitColor);


            Print("Example 0 : done!");
        }


        /// <summary>
        /// For each of the nx*ny target points, every still-accepted ray of one initial trace is
        /// varied until it hits that point, and the irradiances of distinct hitting rays are
        /// summed.
        /// </summary>
        public static void Example1()
        {
            Print("Example 1: Randomly created point source is traced to parabolic mirror and to detector; parametrisation can be chosen free; Rayvariation by Runge Kutta and Newton method; equivalent rays are negelected; irradiance is written to parabolicmirror_variation.bmp and parabolicmirror_variation.din");

            RayTracer raytracer = new RayTracer();

            // load media files
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0.0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            // geometries
            Conicoid ParabolicMirror = new Conicoid(R, (-1), new Aperture(ApertureType.ELLIPSE, aperture, aperture));
            Plane DET = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture), z_det);
            // phyiscal interfaces
            PhysicalInterface pi1 = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1, 0.0);
            PhysicalInterface pi2 = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0.0);

            raytracer.PhysicalObjectAdd(ParabolicMirror, pi1, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(DET, pi2, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // With x = y = -2 and nx = ny = 101 this gives dx = dy = 0.04.
            Double dx = (-2 * x) / (nx - 1);
            Double dy = (-2 * y) / (ny - 1);

            // target points
            Vector[] targetPoints = new Vector[nx * ny];
            // Summed irradiance per target point, indexed like targetPoints.
            Double[] targetIrr = new Double[nx * ny];

            // theorietical irradiances
            Double[] theoryIrr = new Double[nx * ny];

            // containers containing target Points and calculated irradiances
            Point3dContainer irrContainer = new Point3dContainer();
            // Holds the closed-form values at the same points for side-by-side export.
            Point3dContainer theoryContainer = new Point3dContainer();

            // Scratch state reused across all rays and pixels; Step writes morph and morph_dir,
            // and SetRay reads morph_dir to rebuild the ray.
            Vector morph = new Vector();
            Vector morph_dir = new Vector();
            Vector start_dir = new Vector();
            Ray ray;
            Matrix dPdp0Inv = new Matrix();
            int steps = 0;
            Difvar d = 0.0;

            // create a point source with a number of randomly distributed rays for ray tracing
            Affine loc_0 = new Affine();
            // Same source position as Example0.
            loc_0.Shift(new Vector(0, 0, 0.5 * R));
            LightSourceMonochromaticPoint Point = new LightSourceMonochromaticPoint(loc_0, 300, number_of_rays, LightDistributionType.kIsotropic, theta_0, theta_max, true, parametrisation);
            raytracer.LightSourceAdd(Point);

            // A single trace yields the base rays; every later variation restarts from
            // traced_rays[r], never from a previously varied ray.
            raytracer.TraceAllSources(0);

            // Indexed by r below, in the order the tracer stored the rays.
            List<Ray> traced_rays = raytracer.Rays;

            // to get rid of equivalent rays we make use of the boolean array
            Boolean[] accept = new Boolean[number_of_rays];

            // All rays start accepted. accept lives outside the pixel loops, so a ray rejected as
            // a duplicate at one pixel is skipped at every later pixel too.
            for (int j = 0; j < number_of_rays; j++)
            {
                accept[j] = true;
            }

            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)
                {
                    // generate image points
                    targetPoints[j + i * ny] = new Vector(VectorType.POINT, x + i * dx, y + j * dy, z_det);
                    // Accumulator reset before this pixel's rays are summed.
                    targetIrr[j + i * ny] = 0;

                    // Start directions already counted at this pixel; gcount is its fill level, so
                    // duplicates are only detected within one pixel.
                    Vector[] vector_store = new Vector[number_of_rays];

                    int gcount = 0;

                    for (int r = 0; r < number_of_rays; r++)
                    {
                        if (accept[r])
                        {
                            // ray starts as the base ray and is replaced by each retrace below.
                            ray = traced_rays[r];

                            // use the existing Runge Kutta and Newton routines to variate parameters to hit the
                            // target pixel [j+i*ny];

                            RungeKutta rungekutta = Variation.SetRungeKutta(ray, targetPoints[j + i * ny], rungekutta_steps, parametrisation);
                            // Inverse Jacobian of the current trace feeds the Runge Kutta
                            // direction toward the target.
                            dPdp0Inv = Variation.SetJacobiInv(ray);
                            start_dir = Variation.CalculateRungeKutta(ray, dPdp0Inv, targetPoints[j + i * ny], (Vector)traced_rays[r].Position);

                            // Continues while the ray ends exactly on the detector plane (exact Z
                            // equality), the direction is nonzero and Step has not returned DONE;
                            // a ray that misses the plane stops the loop at once.
                            while ((ray.Position.Z.V == targetPoints[j + i * ny].Z) && (start_dir != new Vector(0, 0, 0, 0)/*we are in the x,y-plane*/) && (rungekutta.Step(start_dir, ref morph, ref morph_dir) != RungeKuttaStatus.DONE))
                            {
                                // reset and track the ray...
                                Difvar.reset();
                                // Rebuild from the base ray with the latest morph_dir; Difvar is
                                // reset and d zeroed first so the new trace starts from fresh
                                // derivative state.
                                ray = Variation.SetRay(traced_rays[r], morph_dir, parametrisation);
                                d = 0.0;
                                raytracer.TraceRay(ref ray, ref steps, ref d, maxSteps);

                                // and do Runge Kutta ...
                                dPdp0Inv = Variation.SetJacobiInv(ray);
                                start_dir = Variation.CalculateRungeKutta(ray, dPdp0Inv, targetPoints[j + i * ny], (Vector)traced_rays[r].Position);
                            }

                            // reset at the end
                            // and track the ray ...
                            Difvar.reset();
                            // Retrace with the final Runge Kutta direction so the Newton stage
                            // starts from where Runge Kutta ended.
                            ray = Variation.SetRay(traced_rays[r], morph_dir, parametrisation);
                            d = 0.0;
                            raytracer.TraceRay(ref ray, ref steps, ref d, maxSteps);

                            // and do Newton steps
                            Newton newton = Variation.SetNewton(ray, targetPoints[j + i * ny], newton_steps, parametrisation);
                            // Newton refinement uses the same stop conditions as the Runge Kutta
                            // loop.
                            dPdp0Inv = Variation.SetJacobiInv(ray);
                            start_dir = Variation.CalculateNewton(ray, dPdp0Inv, newton);

                            while ((ray.Position.Z.V == targetPoints[j + i * ny].Z) && (start_dir != new Vector(0, 0, 0, 0)) && (newton.Step(start_dir, ref morph, ref morph_dir) != NewtonStatus.DONE))
                            {
                                // reset and track the ray...
                                Difvar.reset();
                                ray = Variation.SetRay(traced_rays[r], morph_dir, parametrisation);
                                d = 0.0;
                                raytracer.TraceRay(ref ray, ref steps, ref d, maxSteps);

                                // and do Newton steps
                                dPdp0Inv = Variation.SetJacobiInv(ray);
                                start_dir = Variation.CalculateNewton(ray, dPdp0Inv, newton);
                            }

                            // reset at the end. 
                            // This is necessary to make sure that after a irrotational transformation the 
                            // path of light is exactly as in the morphed source. This can be seen by calculating
                            // the derivative of the ray tracing engine, which contains also the initial momentum.
                            // Reset ensures that we are working on the same manifold as the source is from where we come from.
                            Difvar.reset();

                            // Final trace whose position and start direction are tested below.
                            ray = Variation.SetRay(traced_rays[r], morph_dir, parametrisation);
                            d = 0.0;
                            raytracer.TraceRay(ref ray, ref steps, ref d, maxSteps);


                            // find equivalent rays  -  they will transport the same irradiance and should be taken into account once                                   

                            if (ray.PositionIsEqual(targetPoints[j + i * ny], eps2))
                            {
                                // Only rays within eps2 = 0.01 of the target reach this point. A
                                // start direction matching one already stored for this pixel
                                // (within eps) marks the ray rejected for good.
                                for (int k = 0; k < gcount; k++)
                                {
                                    if (ray.StartdirectionIsEqual(vector_store[k], eps))
                                    {
                                        accept[r] = false;
                                        break;
                                    }
                                }

                                // this is for making sure that later in the irradiance calculation sum an equivalent ray is not found in the "vector_store"
                                // this can be caused by accuracy problems
                                if (accept[r])
                                {
                                    // Store before summing so later rays at this pixel are
                                    // compared against it.
                                    vector_store[gcount] = ray.Startdirection;
                                    gcount = gcount + 1;
                                    // Example1 uses CalculateIrradiance_AB, while Example2 uses
                                    // CalculateIrradiance.
                                    Double I = ray.CalculateIrradiance_AB(parametrisation);
                                    targetIrr[j + i * ny] = targetIrr[j + i * ny] + I;
                                }
                            }
                        }
                    }

                    // for comparison: calculate theoretical irradiance
                    Double r2 = targetPoints[j + i * ny].X * targetPoints[j + i * ny].X + targetPoints[j + i * ny].Y * targetPoints[j + i * ny].Y;
                    // Worked example with R = -2: at r2 = 0 the bracket is R/2 = -1, giving 1/1 =
                    // 1; at the corner r2 = 8 it is 8/(-4) - 1 = -3, giving 1/9.
                    theoryIrr[j + i * ny] = 1 / ((1 / (2 * R) * r2 + R / 2) * (1 / (2 * R) * r2 + R / 2));


                    // Both containers receive the same point, so their distributions line up cell
                    // for cell.
                    irrContainer.Feed(targetPoints[j + i * ny], targetIrr[j + i * ny]);
                    theoryContainer.Feed(targetPoints[j + i * ny], theoryIrr[j + i * ny]);

                    // Clears the tracer after each pixel so the next pixel's traces start from an
                    // empty tracer.
                    raytracer.Clear();
                }
            }

            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Bounds run from -2 - 0.02 to 2 + 0.02, so each of the nx cells of width 0.04 is
            // centred on a grid point; index 0 and index nx*ny-1 are the minimum and maximum
            // corners.
            irrContainer.SetWindow(new Box(targetPoints[0].X - 0.5 * dx, targetPoints[nx * ny - 1].X + 0.5 * dx, targetPoints[0].Y - 0.5 * dy, targetPoints[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));
            theoryContainer.SetWindow(new Box(targetPoints[0].X - 0.5 * dx, targetPoints[nx * ny - 1].X + 0.5 * dx, targetPoints[0].Y - 0.5 * dy, targetPoints[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));

            // nx is passed as the resolution, matching one cell per grid column.
            Distribution irrDistribution = irrContainer.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum);
            irrDistribution.Export(plotparams.Scale, "parabolicmirror_variation.bmp", DistributionOutputFormat.do24bitColor);
            irrDistribution.Export(plotparams.Scale, "parabolicmirror_variation.din", DistributionOutputFormat.do24bitColor);

            Distribution theoryDistribution = theoryContainer.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum);
            theoryDistribution.Export(plotparams.Scale, "parabolicmirror_theoretical.bmp", DistributionOutputFormat.do24bitColor);
            theoryDistribution.Export(plotparams.Scale, "parabolicmirror_theoretical.din", DistributionOutputFormat.do24bitColor);

            Print("Example 1 : done!");
        }



        /// <summary>
        /// Each source ray is bent onto one of four pixels around its hit. If it is new there, it
        /// seeds an equivalence class that a flood fill spreads by re-varying already placed
        /// neighbour rays onto adjacent pixels.
        /// </summary>
        public static void Example2()
        {
            Print("Example 2: Randomly created ray of a point source is traced to parabolic mirror and to detector; parametrisation can be chosen free; Rayvariation by Runge Kutta and Newton method; by flood fill, ray is traced to all pixels; after that a new ray is created and its equivalence class is identified; irradiance is written to parabolicmirror_variation2.bmp and parabolicmirror_variation2.din");

            RayTracer raytracer = new RayTracer();

            // load media files
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0.0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            // geometries
            Conicoid ParabolicMirror = new Conicoid(R, (-1), new Aperture(ApertureType.ELLIPSE, aperture, aperture));
            Plane DET = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture), z_det);

            // phyiscal interfaces
            PhysicalInterface pi1 = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1, 0.0);
            PhysicalInterface pi2 = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0.0);

            raytracer.PhysicalObjectAdd(ParabolicMirror, pi1, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(DET, pi2, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // Guards the divisions by nx-1 and ny-1 just below.
            if ((nx <= 1) || (ny <= 1))
                throw new Exception("choose nx and ny larger than 1!");

            Double dx = (-2 * x) / (nx - 1);
            Double dy = (-2 * y) / (ny - 1);

            // Summed irradiance per pixel. irrList[p] holds indices into rayList of the rays
            // stored at pixel p.
            Double[] pixelIrradiance = new Double[nx * ny];

            // theorietical irradiances
            Double[] theoryIrr = new Double[nx * ny];

            List<int>[] irrList = new List<int>[nx * ny];

            List<Ray> rayList = new List<Ray>();

            // Counts classes that started a flood fill.
            int count_classes = 0;

            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)
                {
                    pixelIrradiance[j + i * ny] = 0.0;
                    irrList[j + i * ny] = new List<int>();
                }
            }

            // containers containing target Points and calculated irradiances
            Point3dContainer irrContainer = new Point3dContainer();
            Point3dContainer theoryContainer = new Point3dContainer();

            Affine loc_0 = new Affine();
            loc_0.Shift(new Vector(0, 0, 0.5 * R));
            // Not added to the tracer; rays are drawn one at a time with RayNext instead.
            LightSourceMonochromaticPoint Point = new LightSourceMonochromaticPoint(loc_0, 300, number_of_rays, LightDistributionType.kIsotropic, theta_0, theta_max, true, parametrisation);

            Ray ray1;
            Ray ray2;

            Vector tmp;
            Vector targetPoint;

            Difvar d;
            int steps = 0;
            int pixelX = 0;
            int pixelY = 0;

            // create a ray of a point source
            for (int n = 0; n < number_of_rays; n++)
            {
                // Draw and trace one source ray; its end position selects the candidate pixels.
                ray2 = Point.RayNext();
                d = 0.0;
                raytracer.TraceRay(ref ray2, ref steps, ref d, maxSteps);

                // identify position of ray
                tmp = (Vector)ray2.Position;

                // the ray belongs now to the equivalence class of rays hitting pixel pos
                ray1 = ray2;

                // Both arrays are rebuilt for every source ray, so each class fills the grid
                // independently. d_check is handed to FillStack8 along with the stack; r_check
                // marks pixels reached by this class.
                bool[] d_check = new bool[nx * ny];
                bool[] r_check = new bool[nx * ny];

                for (int i = 0; i < nx; i++)
                {
                    for (int j = 0; j < ny; j++)
                    {
                        d_check[j + i * ny] = false;
                        r_check[j + i * ny] = false;
                    }
                }

                Boolean NewClass = false;

                int[] ind_x = new int[4];
                int[] ind_y = new int[4];

                // Fills ind_x and ind_y with four candidate pixel indices derived from the hit
                // position and the grid geometry.
                Variation.Identify4NeighboringPixels(tmp, nx, ny, x, y, dx, dy, z_det, ref ind_x, ref ind_y);

                for (int k = 0; k < 4; k++)
                {
                    pixelX = ind_x[k];
                    pixelY = ind_y[k];

                    // theoretical target pixels hit by the ray
                    targetPoint = new Vector(VectorType.POINT, x + pixelX * dx, y + pixelY * dy, z_det);

                    // try to variate the ray so that it hits the target pixel
                    Variation.VariateRay(raytracer, ray2, targetPoint, rungekutta_steps, newton_steps, maxSteps, parametrisation, ref ray1);

                    // Clears the tracer after each variation attempt.
                    raytracer.Clear();

                    // if the ray has actually hit the target pixel
                    if (ray1.PositionIsEqual(targetPoint, eps2))
                    {
                        // set check
                        NewClass = true;

                        // The break leaves pixelX and pixelY on the successful pixel, which the
                        // code below uses.
                        Console.WriteLine("Ray variation was successful at " + (k + 1) + ". pixel with index (" + pixelX + "," + pixelY +")");

                        break;
                    }
                }

                // Compare against every ray stored for that pixel; a match within eps means the
                // class already exists and no fill starts.
                if (NewClass)
                {
                    for (int i = 0, n1 = irrList[pixelY + pixelX * ny].Count; i < n1; i++)
                    {
                        int index1 = irrList[pixelY + pixelX * ny].ElementAt(i);

                        // check whether the new ray is already in the equivalence class of the pixel pos
                        if (ray1.RayIsEqual(rayList.ElementAt(index1), eps))
                        {
                            // Matches an existing class, so this ray adds no irradiance and starts
                            // no fill.
                            NewClass = false;
                            break;
                        }
                    }
                }

                // Printed for every source ray, including those that missed all four pixels.
                Console.WriteLine("New equivalence class? " + NewClass);

                // NewClass is true if the ray hits at least one target pixel and it is not covered by a computed rays (within an error eps)
                if (NewClass == true)
                {
                    // The seed pixel is marked in both arrays before its neighbours are pushed.
                    d_check[pixelY + pixelX * ny] = true;
                    r_check[pixelY + pixelX * ny] = true;

                    // The seed ray's irradiance counts once at its own pixel.
                    pixelIrradiance[pixelY + pixelX * ny] = pixelIrradiance[pixelY + pixelX * ny] + ray1.CalculateIrradiance(parametrisation);

                    // add rays to lists
                    irrList[pixelY + pixelX * ny].Add(rayList.Count);
                    // The index stored just before this Add is rayList.Count, i.e. the position
                    // this ray takes, e.g. 0 for the first stored ray.
                    rayList.Add(ray1);

                    // count the new class with this new ray
                    count_classes = count_classes + 1;

                    // for all pixels which have the property hit_at_least_one_ray == true, launch a new ray to adjacent pixels
                    List<Tuple<int, int>> stack = new List<Tuple<int, int>>();

                    // Pushes the neighbours of the seed pixel and updates d_check.
                    Variation.FillStack8(pixelX, pixelY, nx, ny, ref stack, ref d_check);

                    // The element at the front is taken each pass (First, then RemoveAt(0)).
                    while (stack.Count > 0)
                    {
                        pixelX = stack.First().Item1;
                        pixelY = stack.First().Item2;

                        stack.RemoveAt(0);

                        // Neighbours already reached by this class; each bounds test comes first,
                        // so short-circuit evaluation keeps the index in range at grid edges.
                        Boolean left = (pixelX > 0 && r_check[pixelY + (pixelX - 1) * ny]);
                        Boolean right = (pixelX < nx - 1 && r_check[pixelY + (pixelX + 1) * ny]);
                        Boolean under = (pixelY > 0 && r_check[pixelY - 1 + pixelX * ny]);
                        Boolean over = (pixelY < ny - 1 && r_check[pixelY + 1 + pixelX * ny]);
                        Boolean lu = (pixelY > 0 && pixelX > 0 && r_check[pixelY - 1 + (pixelX - 1) * ny]);
                        Boolean lo = (pixelY > 0 && pixelX < nx - 1 && r_check[pixelY - 1 + (pixelX + 1) * ny]);
                        Boolean ru = (pixelY < ny - 1 && pixelX > 0 && r_check[pixelY + 1 + (pixelX - 1) * ny]);
                        Boolean ro = (pixelY < ny - 1 && pixelX < nx - 1 && r_check[pixelY + 1 + (pixelX + 1) * ny]);

                        // Priority is left, right, under, over, then the diagonals. Last() gives
                        // the ray most recently stored at that neighbour, which for an r_check
                        // pixel was added during this class's fill.
                        if (left)
                        {
                            ray2 = rayList.ElementAt(irrList[pixelY + (pixelX - 1) * ny].Last());
                        }
                        else if (right)
                        {
                            ray2 = rayList.ElementAt(irrList[pixelY + (pixelX + 1) * ny].Last());
                        }
                        else if (under)
                        {
                            ray2 = rayList.ElementAt(irrList[pixelY - 1 + pixelX * ny].Last());
                        }
                        else if (over)
                        {
                            ray2 = rayList.ElementAt(irrList[pixelY + 1 + pixelX * ny].Last());
                        }
                        else if (lu)
                        {
                            ray2 = rayList.ElementAt(irrList[pixelY - 1 + (pixelX - 1) * ny].Last());
                        }
                        else if (lo)
                        {
                            ray2 = rayList.ElementAt(irrList[pixelY - 1 + (pixelX + 1) * ny].Last());
                        }
                        else if (ru)
                        {
                            ray2 = rayList.ElementAt(irrList[pixelY + 1 + (pixelX - 1) * ny].Last());
                        }
                        else if (ro)
                        {
                            ray2 = rayList.ElementAt(irrList[pixelY + 1 + (pixelX + 1) * ny].Last());
                        }
                        else
                            throw new Exception("no neighbouring ray was already traced!");

                        // ray1 starts as the neighbour ray and is overwritten by VariateRay.
                        ray1 = ray2;

                        // Centre of the pixel taken from the stack, on the detector plane.
                        targetPoint = new Vector(VectorType.POINT, x + pixelX * dx, y + pixelY * dy, z_det);

                        // try to variate the ray so that it hits the target pixel
                        Variation.VariateRay(raytracer, ray2, targetPoint, rungekutta_steps, newton_steps, maxSteps, parametrisation, ref ray1);

                        // Clears the tracer after each variation attempt.
                        raytracer.Clear();

                        // if the ray has actually hit the target pixel
                        if (ray1.PositionIsEqual(targetPoint, eps2))
                        {
                            // Only a successful hit marks the pixel, stores its irradiance and
                            // ray, and pushes its own neighbours, so the fill spreads only through
                            // pixels this class actually reached.
                            r_check[pixelY + pixelX * ny] = true;

                            pixelIrradiance[pixelY + pixelX * ny] = pixelIrradiance[pixelY + pixelX * ny] + ray1.CalculateIrradiance(parametrisation);

                            irrList[pixelY + pixelX * ny].Add(rayList.Count);
                            rayList.Add(ray1);

                            Variation.FillStack8(pixelX, pixelY, nx, ny, ref stack, ref d_check);
                        }
                    }
                }
            }


            // Theory values and feeds are computed once, after all source rays are done.
            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)
                {
                    // theoretical target pixels
                    targetPoint = new Vector(VectorType.POINT, x + i * dx, y + j * dy, z_det);

                    // Squared distance from the axis of this grid point.
                    Double r2 = targetPoint.X * targetPoint.X + targetPoint.Y * targetPoint.Y;

                    // Same closed form as in Example1, e.g. 1 on the axis and 1/9 at the corners.
                    theoryIrr[j + i * ny] = 1 / ((1 / (2 * R) * r2 + R / 2) * (1 / (2 * R) * r2 + R / 2));

                    irrContainer.Feed(targetPoint, pixelIrradiance[j + i * ny]);
                    theoryContainer.Feed(targetPoint, theoryIrr[j + i * ny]);
                }
            }

            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Uses x and -x directly; this matches the grid because it is symmetric, -2 + 100*0.04
            // = 2, giving bounds of -2.02 to 2.02.
            irrContainer.SetWindow(new Box(x - 0.5 * dx, -x + 0.5 * dx, y - 0.5 * dy, -y + 0.5 * dy, z_det - 0.5, z_det + 0.5));
            theoryContainer.SetWindow(new Box(x - 0.5 * dx, -x + 0.5 * dx, y - 0.5 * dy, -y + 0.5 * dy, z_det - 0.5, z_det + 0.5));

            // nx is passed as the resolution, one cell per grid column.
            Distribution irrDistribution = irrContainer.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum);
            irrDistribution.Export(plotparams.Scale, "parabolicmirror_variation2.bmp", DistributionOutputFormat.do24bitColor);
            irrDistribution.Export(plotparams.Scale, "parabolicmirror_variation2.din", DistributionOutputFormat.do24bitColor);

            Distribution theoryDistribution = theoryContainer.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum);
            theoryDistribution.Export(plotparams.Scale, "parabolicmirror_theoretical2.bmp", DistributionOutputFormat.do24bitColor);
            theoryDistribution.Export(plotparams.Scale, "parabolicmirror_theoretical2.din", DistributionOutputFormat.do24bitColor);

            // Counts seeds only; rays added during fills are not counted.
            Console.WriteLine("Total number of equivalence classes = " + count_classes);

            Print("Example 2 : done!");
        }

    }
}
