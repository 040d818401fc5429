using System;
using System.Collections.Generic;
using System.Linq;

namespace RayTracerDataModel
{
    static public class ExampleHexagonLenses
    {
        public static void Print(string s)
        {
            Console.WriteLine(s);
        }
        private static Parametrisation parametrisation = Parametrisation.Position;
        private static int maxSteps = 3;
        private static double radius_of_curvature = 20; // mm
        private static double radius = 10; // mm
        private static double z_lens = 0;
        private static double z_det = 80; // mm
        private static double z_source = -50; // mm
        private static double size_det = 4 * radius; // mm
        private static double size_source = 3 * radius; // mm
        private static double eps = 1e-4;
        private static int number_of_rays = 200;
        private static double x_0 = -9.0;
        private static double y_0 = -9.0;
        private static int nx = 101;
        private static int ny = 101;
        private static double x = -30.0;
        private static double y = -30.0;
        // for variation
        private static int rungekutta_steps = 5;
        private static int newton_steps = 2;
        private static double eps2 = 1e-2;
        public static void Example0()
        {
            Print("Example 0: Collimated light source created by a rectangular grid is traced through a hexagon lens structure to a plane detector; many rays are traced to compare result with ASAP; irradiance is written to hexagon.bmp and hexagon.din");
            RayTracer rt = new RayTracer();

            // create medialibrary and import in the optical system
            MediaLibrary m = new MediaLibrary();
            m.Add(1.51, 0.0, "glass", "glass"); // refraction index glass
            rt.MediaImport(m);

            // create some conicoids
            Conicoid c0 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON, 
                    radius,
                    radius
                    ));
            Conicoid c1 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            // Neighbour lenses sit sqrt(3) * radius apart across an edge; this and the five shifts
            // below place six hexagons around the centre lens c0.
            c1.Shift(new Vector(
                 0, // x = 0 mm
                 Math.Sqrt(3) * radius, // y = 10*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c2 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c2.Shift(new Vector(
                 0, // x = 0 mm
                 -Math.Sqrt(3) * radius, // y = -10*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c3 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            // Diagonal neighbours sit 1.5 * radius across and sqrt(3)/2 * radius along, which
            // keeps the same spacing as the ones placed straight along y.
            c3.Shift(new Vector(
                 1.5 * radius, // x = 1.5*10 mm, 90 degree to edge!
                 Math.Sqrt(3)/2 * radius, // y = 10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c4 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c4.Shift(new Vector(
                 1.5 * radius, // x = 1.5*10 mm, 90 degree to edge!
                 -Math.Sqrt(3) / 2 * radius, // y = -10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c5 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c5.Shift(new Vector(
                 -1.5 * radius, // x = -1.5*10 mm, 90 degree to edge!
                 Math.Sqrt(3) / 2 * radius, // y = 10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c6 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c6.Shift(new Vector(
                 -1.5 * radius, // x = -1.5*10 mm, 90 degree to edge!
                 -Math.Sqrt(3) / 2 * radius, // y = -10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            // Shared flat back surface 5 mm behind the lens plane; its hexagon aperture is three
            // times the single-lens radius so that it covers all seven lenses.
            Plane p0 = new Plane(
                new Aperture(
                    ApertureType.HEXAGON, 
                    3 * radius,
                    3 * radius), 
                    z_lens + 5
                    );
            Plane d = new Plane(
                new Aperture(
                    ApertureType.RECTANGLE,
                    size_det,
                    size_det),
                    z_det
                    );

            // create physical interfaces
            PhysicalInterface pglass = new PhysicalInterface(
                new Coating(-1.0, 0.0, ""), // no coating
                m.Get("air"), // medium incidence
                m.Get("glass"), // medium transmission
                PropagationMechanism.TRANSMISSION // transmission only
                );
            PhysicalInterface pair = new PhysicalInterface(
                CoatingType.cConstant,
                m.Get("air"),
                m.Get("air"),
                0.0,
                0.0,
                PropagationMechanism.UNDEFINED
                ); // detector dummy

            // import to optical system
            rt.PhysicalObjectAdd(c0, pglass, "Lens1");
            rt.PhysicalObjectAdd(c1, pglass, "Lens2");
            rt.PhysicalObjectAdd(c2, pglass, "Lens3");
            rt.PhysicalObjectAdd(c3, pglass, "Lens4");
            rt.PhysicalObjectAdd(c4, pglass, "Lens5");
            rt.PhysicalObjectAdd(c5, pglass, "Lens6");
            rt.PhysicalObjectAdd(c6, pglass, "Lens7");
            rt.PhysicalObjectAdd(p0, pglass, "Lens_Back");
            rt.PhysicalObjectAdd(d, pair, "DET");
            // activate detector
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET"));

            // create affine for source shift
            Affine affs = new Affine();
            affs.Shift(new Vector(0, 0, z_source, 0));

            // create ideal plane grid rect light source and import in optical system
            LightSourceGridRect lsgr = new LightSourceGridRect(
                affs, // source shift in world coordinates
                300, // wavelength in nm
                179, // x-points
                179, // y-points
                new Aperture(ApertureType.RECTANGLE, size_source, size_source),
                true
                );
            rt.LightSourceAdd(lsgr);

            // trace system for source number 0
            rt.TraceAllSources(0);

            // calculate irradiance Helmholtz equation
            Detector det = rt.DetectorGet("DET");
            // Only rays flagged as propagated are kept before the irradiance is computed, so rays
            // that did not reach the detector do not add to the map.
            det.SelectOnlyIf(det.IsPropagated, 3.0);
            PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            Point3dContainer d3d = rt.CalculateIrradiance_AB("DET", Parametrisation.DirectionCosines);
            d3d.SetWindow(d.GetLocalExtents());
            // 101 bins per axis matches the nx and ny grid used in the variation examples, so the
            // three maps can be compared.
            Distribution dis = d3d.GenerateDistribution(pp, 101, DistributionFunctionType.dfSum, 0, -0);
            dis.Export(
                pp.Scale,
                "hexagon.bmp",
                DistributionOutputFormat.do24bitColor
                );
            dis.Export(
                pp.Scale,
                "hexagon.din",
                DistributionOutputFormat.do24bitColor
                );

            Print("Example 0 : done!");
        }

        public static void Example1()
        {
            Print("Example 1: Randomly created collimated light source is traced through a hexagon lens structure to a plane detector; Rayvariation by Runge Kutta and Newton method; equivalent rays are negelected; irradiance is written to hexagon_variation.bmp and hexagon_variation.din");
            RayTracer rt = new RayTracer();

            // create medialibrary and import in the optical system
            MediaLibrary m = new MediaLibrary();
            m.Add(1.51, 0.0, "glass", "glass"); // refraction index glass
            rt.MediaImport(m);

            // create some conicoids
            Conicoid c0 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            Conicoid c1 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c1.Shift(new Vector(
                 0, // x = 0 mm
                 Math.Sqrt(3) * radius, // y = 10*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c2 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c2.Shift(new Vector(
                 0, // x = 0 mm
                 -Math.Sqrt(3) * radius, // y = -10*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c3 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c3.Shift(new Vector(
                 1.5 * radius, // x = 1.5*10 mm, 90 degree to edge!
                 Math.Sqrt(3) / 2 * radius, // y = 10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c4 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c4.Shift(new Vector(
                 1.5 * radius, // x = 1.5*10 mm, 90 degree to edge!
                 -Math.Sqrt(3) / 2 * radius, // y = -10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c5 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c5.Shift(new Vector(
                 -1.5 * radius, // x = -1.5*10 mm, 90 degree to edge!
                 Math.Sqrt(3) / 2 * radius, // y = 10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c6 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c6.Shift(new Vector(
                 -1.5 * radius, // x = -1.5*10 mm, 90 degree to edge!
                 -Math.Sqrt(3) / 2 * radius, // y = -10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Plane p0 = new Plane(
                new Aperture(
                    ApertureType.HEXAGON,
                    3 * radius,
                    3 * radius),
                    z_lens + 5
                    );
            Plane d = new Plane(
                new Aperture(
                    ApertureType.RECTANGLE,
                    size_det,
                    size_det),
                    z_det
                    );

            // create physical interfaces
            PhysicalInterface pglass = new PhysicalInterface(
                new Coating(-1.0, 0.0, ""), // no coating
                m.Get("air"), // medium incidence
                m.Get("glass"), // medium transmission
                PropagationMechanism.TRANSMISSION // transmission only
                );
            PhysicalInterface pair = new PhysicalInterface(
                CoatingType.cConstant,
                m.Get("air"),
                m.Get("air"),
                0.0,
                0.0,
                PropagationMechanism.UNDEFINED
                ); // detector dummy

            // import to optical system
            rt.PhysicalObjectAdd(c0, pglass, "Lens1");
            rt.PhysicalObjectAdd(c1, pglass, "Lens2");
            rt.PhysicalObjectAdd(c2, pglass, "Lens3");
            rt.PhysicalObjectAdd(c3, pglass, "Lens4");
            rt.PhysicalObjectAdd(c4, pglass, "Lens5");
            rt.PhysicalObjectAdd(c5, pglass, "Lens6");
            rt.PhysicalObjectAdd(c6, pglass, "Lens7");
            rt.PhysicalObjectAdd(p0, pglass, "Lens_Back");
            rt.PhysicalObjectAdd(d, pair, "DET");
            // activate detector
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET"));

            // create random monochromatic collimated light source and import in optical system
            double xx = -x_0; //randomness in x-direction
            double yy = -y_0;//randomness in y-direction
            int number_of_traces = 0; // counter used by ray tracing
            int number_of_px = 0;
            Difvar Intensity = 0.0;
            // Grid spacing spans the symmetric range from x to -x; with x = -30 and nx = 101 this
            // gives 60/100 = 0.6 mm between cell centres.
            double dist_x = -2.0 * x / (nx - 1); // distance between two rays in x-direction
            double dist_y = -2.0 * y / (ny - 1); // distance between two rays in y-direction
            Vector[] cell_center = new Vector[nx * ny];
            double[] irradiance_field = new double[nx * ny];
            Point3dContainer crays = new Point3dContainer();
            Vector Pos = new Vector(); // position of intersection
            Vector newdir = new Vector(); // direction after variation
            Vector distance = new Vector(); // distance
            // holds ray which is traced
            Ray ray;
            Matrix T = new Matrix(); // transformation
            Affine affs = new Affine();
            affs.Shift(new Vector(0, 0, z_source, 0));
            LightSourceMonochromaticCollimated mcs = new LightSourceMonochromaticCollimated(
                affs, // source shift in world coordinates
                300, // wavelength in nm, does not play any role here!
                number_of_rays, // number of rays
                x_0,
                xx,
                y_0,
                yy,
                true // randomize rays
                ); // collimated, monochromatic light source
            rt.LightSourceAdd(mcs);

            // trace system for source number 0
            rt.TraceAllSources(0);
            List<Ray> traced_rays = rt.Rays; // get rays
            bool[] ray_is_propagated = new bool[number_of_rays];
            for (int i = 0; i < number_of_rays; i++)
                ray_is_propagated[i] = true; // to be checked during Rayvariation
            // Outer loop runs over x, inner over y, so the flat index is yy_counter + xx_counter *
            // ny; every array sized nx * ny below uses this same layout and must keep it.
            for(int xx_counter=0; xx_counter < nx; xx_counter++)
                for (int yy_counter = 0; yy_counter < ny; yy_counter++)
            {
                cell_center[yy_counter + xx_counter * ny] = new Vector(VectorType.POINT, x + xx_counter * dist_x, y + yy_counter * dist_y, z_det); // center of cell
                irradiance_field[yy_counter + xx_counter * ny] = 0.0; // start with zero intensity 
                // Storage for start positions of rays already counted at this cell; it is rebuilt
                // for every cell, and number_of_px bounds how many entries are valid.
                Vector[] trans_startpos = new Vector[number_of_rays * number_of_rays];
                number_of_px = 0; // number of tracings to cell_center
                for (int ray_counter = 0; ray_counter < number_of_rays; ray_counter++)
                {
                    // Rays once flagged as redundant at any cell are skipped for all later cells,
                    // because the flag is never reset inside the grid loop.
                    if (ray_is_propagated[ray_counter])
                    {
                        // ray to be variated
                        ray = traced_rays[ray_counter];

                        // create Rungekutta for grid
                        RungeKutta rk = Variation.SetRungeKutta(ray, cell_center[yy_counter + xx_counter * ny], rungekutta_steps, parametrisation);

                        // create jacobi inverse
                        T = Variation.SetJacobiInv(ray);

                        // calculate Runge Kutta
                        distance = Variation.CalculateRungeKutta(ray, T, cell_center[yy_counter + xx_counter * ny], traced_rays[ray_counter].Position);

                        // iterate Runge Kutta
                        while (ray.Position.Z.V == cell_center[yy_counter + xx_counter * ny].Z && // Runge kutta ok
                            distance != new Vector(0, 0, 0, 0) && // still something to do?
                            rk.Step(distance, ref Pos, ref newdir) != RungeKuttaStatus.DONE)
                        {
                            // reset ray
                            Difvar.reset();
                            ray = Variation.SetRay(traced_rays[ray_counter], newdir, parametrisation);
                            Intensity = 0;

                            // trace ray
                            rt.TraceRay(ref ray, ref number_of_traces, ref Intensity, maxSteps);

                            // create jacobi inverse
                            T = Variation.SetJacobiInv(ray);

                            // calculate Runge Kutta
                            distance = Variation.CalculateRungeKutta(ray, T, cell_center[yy_counter + xx_counter * ny], traced_rays[ray_counter].Position);
                        }

                        // reset ray
                        Difvar.reset();
                        ray = Variation.SetRay(traced_rays[ray_counter], newdir, parametrisation);
                        Intensity = 0;

                        // trace ray
                        rt.TraceRay(ref ray, ref number_of_traces, ref Intensity, maxSteps);

                        // Runge Kutta ok, go on with Newton
                        Newton newt = Variation.SetNewton(
                            ray, // ray
                            cell_center[yy_counter + xx_counter * ny], // point to hit
                            newton_steps, // iteration steps
                            parametrisation
                            );

                        // create jacobi inverse
                        T = Variation.SetJacobiInv(ray);

                        // calculate Newton
                        distance = Variation.CalculateNewton(ray, T, newt);

                        // iterate Newton
                        while (ray.Position.Z.V == cell_center[yy_counter + xx_counter * ny].Z &&
                            distance != new Vector(0, 0, 0, 0) &&
                            newt.Step(distance, ref Pos, ref newdir) != NewtonStatus.DONE)
                        {
                            // reset ray
                            Difvar.reset();
                            ray = Variation.SetRay(traced_rays[ray_counter], newdir, parametrisation);
                            Intensity = 0;

                            // trace ray
                            rt.TraceRay(ref ray, ref number_of_traces, ref Intensity, maxSteps);

                            // create jacobi inverse
                            T = Variation.SetJacobiInv(ray);

                            // calculate Newton
                            distance = Variation.CalculateNewton(ray, T, newt);
                        }

                        // reset ray
                        Difvar.reset();
                        ray = Variation.SetRay(traced_rays[ray_counter], newdir, parametrisation);
                        Intensity = 0;

                        // trace ray
                        rt.TraceRay(ref ray, ref number_of_traces, ref Intensity, maxSteps);

                        // check distance
                        if (ray.Position.Z.V == z_det && (ray.Position - cell_center[yy_counter + xx_counter * ny]).Length < // was variation successful?
                            eps2)
                        {
                            // A start position closer than eps = 1e-4 to one already counted at
                            // this cell means the same path was found twice; counting it again
                            // would double its irradiance.
                            for (int j = 0; j < number_of_px; j++)
                                if ((trans_startpos[j] - ray.Startposition).Length < eps) // redundant rays?
                                {
                                    ray_is_propagated[ray_counter] = false; // new rays will give no new info
                                    break;
                                }
                            if (ray_is_propagated[ray_counter]) // new effective ray
                            {
                                trans_startpos[number_of_px] = ray.Startposition; // store start position of new ray
                                number_of_px++;
                                irradiance_field[yy_counter + xx_counter * ny] += ray.CalculateIrradiance_XY(); // add irradiance                                
                            }
                        }
                    }               
                }
                // Every cell is fed, including those with zero irradiance, so the container holds
                // the full nx by ny grid before the distribution is built.
                crays.Feed(cell_center[yy_counter + xx_counter * ny], irradiance_field[yy_counter + xx_counter * ny], true);
                // Clearing after each cell stops traced data from one cell carrying over into the
                // next.
                rt.Clear();
            }

            // calculate irradiance Helmholtz equation
            PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            // The window reaches half a pitch beyond the outer cell centres so each centre sits in
            // the middle of its bin; the z range of +-0.5 mm around z_det only has to include the
            // detector plane.
            crays.SetWindow(new Box(cell_center[0].X-0.5*dist_x, 
                cell_center[nx * ny - 1].X + 0.5 * dist_x,
                cell_center[0].Y - 0.5* dist_y,
                cell_center[nx * ny - 1].Y + 0.5 * dist_y,
                z_det-0.5, 
                z_det + 0.5));
            Distribution dis = crays.GenerateDistribution(pp, nx, DistributionFunctionType.dfSum, 0, -0);
            dis.Export(
                pp.Scale,
                "hexagon_variation.bmp",
                DistributionOutputFormat.do24bitColor
                );
            dis.Export(
                pp.Scale,
                "hexagon_variation.din",
                DistributionOutputFormat.do24bitColor
                );

            Print("Example 1 : done!");
        }

        public static void Example2()
        {
            Print("Example 2: Randomly created collimated light source is traced through a hexagon lens structure to a plane detector; Rayvariation by Runge Kutta and Newton method; by flood fill, ray is traced to all pixels; after that a new ray is created and its equivalence class is identified; irradiance is written to hexagon_variation2.bmp and hexagon_variation2.din");
            RayTracer rt = new RayTracer();

            // create medialibrary and import in the optical system
            MediaLibrary m = new MediaLibrary();
            m.Add(1.51, 0.0, "glass", "glass"); // refraction index glass
            rt.MediaImport(m);

            // create some conicoids
            Conicoid c0 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            Conicoid c1 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c1.Shift(new Vector(
                 0, // x = 0 mm
                 Math.Sqrt(3) * radius, // y = 10*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c2 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c2.Shift(new Vector(
                 0, // x = 0 mm
                 -Math.Sqrt(3) * radius, // y = -10*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c3 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c3.Shift(new Vector(
                 1.5 * radius, // x = 1.5*10 mm, 90 degree to edge!
                 Math.Sqrt(3) / 2 * radius, // y = 10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c4 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c4.Shift(new Vector(
                 1.5 * radius, // x = 1.5*10 mm, 90 degree to edge!
                 -Math.Sqrt(3) / 2 * radius, // y = -10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c5 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c5.Shift(new Vector(
                 -1.5 * radius, // x = -1.5*10 mm, 90 degree to edge!
                 Math.Sqrt(3) / 2 * radius, // y = 10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Conicoid c6 = new Conicoid(
                radius_of_curvature, // radius of curvature
                0, // conical constant
                new Aperture(
                    ApertureType.HEXAGON,
                    radius,
                    radius
                    ));
            c6.Shift(new Vector(
                 -1.5 * radius, // x = -1.5*10 mm, 90 degree to edge!
                 -Math.Sqrt(3) / 2 * radius, // y = -10/2*sqrt(3) mm, paralell to edge
                 0, // z = 0 mm
                 0 // type = VectorType.POINT, i.e. no value of w!
                 ));
            Plane p0 = new Plane(
                new Aperture(
                    ApertureType.HEXAGON,
                    3 * radius,
                    3 * radius),
                    z_lens + 5
                    );
            Plane d = new Plane(
                new Aperture(
                    ApertureType.RECTANGLE,
                    size_det,
                    size_det),
                    z_det
                    );

            // create physical interfaces
            PhysicalInterface pglass = new PhysicalInterface(
                new Coating(-1.0, 0.0, ""), // no coating
                m.Get("air"), // medium incidence
                m.Get("glass"), // medium transmission
                PropagationMechanism.TRANSMISSION // transmission only
                );
            PhysicalInterface pair = new PhysicalInterface(
                CoatingType.cConstant,
                m.Get("air"),
                m.Get("air"),
                0.0,
                0.0,
                PropagationMechanism.UNDEFINED
                ); // detector dummy

            // import to optical system
            rt.PhysicalObjectAdd(c0, pglass, "Lens1");
            rt.PhysicalObjectAdd(c1, pglass, "Lens2");
            rt.PhysicalObjectAdd(c2, pglass, "Lens3");
            rt.PhysicalObjectAdd(c3, pglass, "Lens4");
            rt.PhysicalObjectAdd(c4, pglass, "Lens5");
            rt.PhysicalObjectAdd(c5, pglass, "Lens6");
            rt.PhysicalObjectAdd(c6, pglass, "Lens7");
            rt.PhysicalObjectAdd(p0, pglass, "Lens_Back");
            rt.PhysicalObjectAdd(d, pair, "DET");
            // activate detector
            rt.DetectorAddFromId(rt.PhysicalObjectGetId("DET"));

            // create matrix for field values
            // irradiance
            double[] irradiance_field = new double[nx * ny];
            // all different rays
            List<Ray> all_rays = new List<Ray>();
            int number_of_eq_classes = 0; // number of equivalence classes
            // The spacing below divides by nx - 1 and ny - 1, so a grid of one point in either
            // direction would divide by zero; this guard stops that before any tracing is done.
            if (nx <= 1 || ny <= 1)
                throw new Exception("choose nx and ny larger than 1!");
            // With x = -30 and nx = 101 the pixel pitch is -2 * -30 / 100 = 0.6 mm; the grid
            // therefore covers -30 mm to +30 mm, wider than the 40 mm detector aperture.
            double dist_x = -2.0 * x / (nx - 1); // distance between two rays in x-direction
            double dist_y = -2.0 * y / (ny - 1); // distance between two rays in y-direction
            // matrix with index of all ray equivalence classes
            List<int>[] list_of_ray_indx = new List<int>[nx * ny];
            for (int x_i = 0; x_i < nx; x_i++)
                for (int y_i = 0; y_i < ny; y_i++)
                {
                    irradiance_field[y_i + x_i * ny] = 0;
                    list_of_ray_indx[y_i + x_i * ny] = new List<int>();
                }
            Point3dContainer crays = new Point3dContainer();
            Ray ray_trace;
            Ray ray;
            Vector Pos; // position of intersection
            Vector cell_center;
            Difvar Intensity;
            // create collimated plane source
            int nP = 0; // number of traveling
            int x_indx = 0; // x index
            int y_indx = 0; // y index
            double xx = -x_0; //randomness in x-direction
            double yy = -y_0;//randomness in y-direction
            Affine affs = new Affine();
            affs.Shift(new Vector(0, 0, z_source, 0));
            LightSourceMonochromaticCollimated mcs = new LightSourceMonochromaticCollimated(
                affs, // source shift in world coordinates
                300, // wavelength in nm, does not play any role here!
                number_of_rays, // number of rays
                x_0,
                xx,
                y_0,
                yy,
                true // randomize rays
                ); // collimated, monochromatic light source

            // trace each ray
            for (int ray_indx = 0; ray_indx < number_of_rays; ray_indx++)
            {
                // ray for tracing
                ray_trace = mcs.RayNext();
                Intensity = 0;
                rt.TraceRay(ref ray_trace, ref nP, ref Intensity, maxSteps); // one run in the system
                // The landing point of the unvaried ray picks the four nearby pixels that are
                // tried first.
                Pos = ray_trace.Position; // position vector of landing on detector
                ray = ray_trace; // this ray has already been tested
                bool[] pixel_traced = new bool[nx * ny]; // on which pixel the ray lands
                bool[] new_pixel_traced = new bool[nx * ny];
                for (int x1 = 0; x1 < nx; x1++)
                    for (int y1 = 0; y1 < ny; y1++)
                    {
                        pixel_traced[y1 + x1 * ny] = false;
                        new_pixel_traced[y1 + x1 * ny] = false;
                    }
                bool ray_variated = false; // holds infos about the variation result
                // try to variate ray trace by trace on different pixels
                int[] i = new int[4];
                int[] j = new int[4];
                Variation.Identify4NeighboringPixels(Pos, nx, ny, x, y, dist_x, dist_y, z_det, ref i, ref j);
                // The first pixel the variation reaches decides x_indx and y_indx; if none of the
                // four works, the ray is dropped and only a message is printed.
                for (int l = 0; l < 4; l++) // test each of the 4 pixels
                {
                    x_indx = i[l];
                    y_indx = j[l];
                    cell_center = new Vector(VectorType.POINT, x + x_indx * dist_x, y + y_indx * dist_y, z_det);
                    // varying the ray from original to new "direction"
                    Variation.VariateRay(rt, ray_trace, cell_center, rungekutta_steps, newton_steps, maxSteps, parametrisation, ref ray);
                    rt.Clear();
                    if (ray.PositionIsEqual(cell_center, eps2)) // variation closed to pixel
                    {
                        ray_variated = true;
                        Console.WriteLine("Ray variation was successful at " + (l + 1) + ". pixel with index (" + x_indx + "," + y_indx + ")"); // log result
                        break;
                    }
                }
                if (ray_variated)
                {
                    // A ray counts as a new equivalence class only if it differs by more than eps
                    // from every ray already stored for that pixel.
                    int number_of_eq_rays = list_of_ray_indx[y_indx + x_indx * ny].Count;
                    // check if ray is new one
                    for (int k = 0; k < number_of_eq_rays; k++)
                    {
                        int ray_index = list_of_ray_indx[y_indx + x_indx * ny].ElementAt(k);

                        if (ray.RayIsEqual(all_rays.ElementAt(ray_index), eps)) // if yes, break
                        {
                            ray_variated = false;
                            break;
                        }
                    }
                }

                // check and print result
                Console.WriteLine("New equivalence class? " + ray_variated);
                if (ray_variated) // if variation was successful
                {
                    // pixel_traced marks pixels already queued or visited by this flood fill, so
                    // FillStack8 does not queue them again; new_pixel_traced marks only pixels
                    // that were actually hit, and those are the ones used as seeds.
                    pixel_traced[y_indx + x_indx * ny] = true; // pixel is hit
                    new_pixel_traced[y_indx + x_indx * ny] = true; // next time go here first
                    irradiance_field[y_indx + x_indx * ny] += ray.CalculateIrradiance(parametrisation); // add irradiance
                    list_of_ray_indx[y_indx + x_indx * ny].Add(all_rays.Count); // add index to the list of equivalent rays
                    all_rays.Add(ray); // add a new ray to the hole set of ray
                    number_of_eq_classes++; // increase number of equivalence classes
                    // create stack with the 8 surrounding pixels
                    List<Tuple<int, int>> next_pixel = new List<Tuple<int, int>>(); // variation on pixels with (x_indx,y_indx)
                    Variation.FillStack8(x_indx, y_indx, nx, ny, ref next_pixel, ref pixel_traced);

                    // while stack is not empty
                    while (next_pixel.Count > 0)
                    {
                        // define new pixel
                        x_indx = next_pixel.First().Item1;
                        y_indx = next_pixel.First().Item2;

                        // remove first element from next_pixel
                        next_pixel.RemoveAt(0);

                        // get ray of traceing right beside actual pixel
                        // is there a ray, that was already traced (admittedly it is one of possibly other equivalence classes, but it is only used to set up an initial ray)
                        if (x_indx > 0 && new_pixel_traced[y_indx + (x_indx - 1) * ny])
                            ray = all_rays.ElementAt(list_of_ray_indx[y_indx + (x_indx - 1) * ny].Last());
                        else if (x_indx < nx - 1 && new_pixel_traced[y_indx + (x_indx + 1) * ny])
                            ray = all_rays.ElementAt(list_of_ray_indx[y_indx + (x_indx + 1) * ny].Last());
                        else if (y_indx > 0 && new_pixel_traced[y_indx - 1 + x_indx * ny])
                            ray = all_rays.ElementAt(list_of_ray_indx[y_indx - 1 + x_indx * ny].Last());
                        else if (y_indx < ny - 1 && new_pixel_traced[y_indx + 1 + x_indx * ny])
                            ray = all_rays.ElementAt(list_of_ray_indx[y_indx + 1 + x_indx * ny].Last());
                        else if (y_indx > 0 && x_indx > 0 && new_pixel_traced[y_indx - 1 + (x_indx - 1) * ny])
                            ray = all_rays.ElementAt(list_of_ray_indx[y_indx - 1 + (x_indx - 1) * ny].Last());
                        else if (y_indx > 0 && x_indx < nx - 1 && new_pixel_traced[y_indx - 1 + (x_indx + 1) * ny])
                            ray = all_rays.ElementAt(list_of_ray_indx[y_indx - 1 + (x_indx + 1) * ny].Last());
                        else if (y_indx < ny - 1 && x_indx > 0 && new_pixel_traced[y_indx + 1 + (x_indx - 1) * ny])
                            ray = all_rays.ElementAt(list_of_ray_indx[y_indx + 1 + (x_indx - 1) * ny].Last());
                        else if (y_indx < ny - 1 && x_indx < nx - 1 && new_pixel_traced[y_indx + 1 + (x_indx + 1) * ny])
                            ray = all_rays.ElementAt(list_of_ray_indx[y_indx + 1 + (x_indx + 1) * ny].Last());
                        else
                            throw new Exception("no neighbouring ray was already traced!");

                        // initial ray for variation
                        ray_trace = ray;

                        // define new cell center
                        cell_center = new Vector(VectorType.POINT, x + x_indx * dist_x, y + y_indx * dist_y, z_det);

                        // varying the ray from original to new "direction"
                        Variation.VariateRay(rt, ray_trace, cell_center, rungekutta_steps, newton_steps, maxSteps, parametrisation, ref ray);
                        rt.Clear();

                        // A failed variation adds nothing and stops the fill from spreading past
                        // this pixel.
                        if (ray.PositionIsEqual(cell_center, eps2)) // variation was successful
                        {
                            new_pixel_traced[y_indx + x_indx * ny] = true; // pixel is hit
                            irradiance_field[y_indx + x_indx * ny] += ray.CalculateIrradiance(parametrisation); // add irradiance
                            list_of_ray_indx[y_indx + x_indx * ny].Add(all_rays.Count); // add index to the list of equivalent rays
                            all_rays.Add(ray); // add a new ray to the hole set of ray
                            Variation.FillStack8(x_indx, y_indx, nx, ny, ref next_pixel, ref pixel_traced); // fill the stack with the 8 surrounding pixels
                        }
                    }
                }
            }
            // generate container
            for (int xx_counter = 0; xx_counter < nx; xx_counter++)
                for (int yy_counter = 0; yy_counter < ny; yy_counter++)
                {
                    cell_center = new Vector(VectorType.POINT, x + xx_counter * dist_x, y + yy_counter * dist_y, z_det); // center of cell
                    crays.Feed(cell_center, irradiance_field[yy_counter + xx_counter * ny], true);
                }

            // calculate irradiance Helmholtz equation
            PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            // Because the grid is symmetric the upper bounds are -x and -y; each side is widened
            // by half a pitch, just as in Example1.
            crays.SetWindow(new Box(x - 0.5 * dist_x,
                                    -x + 0.5 * dist_x,
                                    y - 0.5 * dist_y,
                                    -y + 0.5 * dist_y,
                                    z_det - 0.5,
                                    z_det + 0.5));
            Distribution dis = crays.GenerateDistribution(pp, nx, DistributionFunctionType.dfSum, 0, -0);
            dis.Export(
                pp.Scale,
                "hexagon_variation2.bmp",
                DistributionOutputFormat.do24bitColor
                );
            dis.Export(
                pp.Scale,
                "hexagon_variation2.din",
                DistributionOutputFormat.do24bitColor
                );

            Console.WriteLine("Total number of equivalence classes = " + number_of_eq_classes);

            Print("Example 2 : done!");
        }
    }   
}
