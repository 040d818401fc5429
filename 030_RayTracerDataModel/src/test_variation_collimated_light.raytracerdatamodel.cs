/*
 * Five console examples each build a ray-tracer scene, trace rays onto a detector plane and export
 * an irradiance map. Example0 traces a grid light source onto a plane at z=1. Examples 1-4 trace a
 * small raster of parallel rays through a conic surface and a flat surface to a plane at z_det.
 * Then, for each of nx by ny target pixels, they vary each ray's start until it lands on that
 * pixel, using a RungeKutta stepper and, in Examples 2-4, a Newton stepper after it. A retraced
 * ray adds to a pixel only when it ends on the detector within eps2 of that pixel, from a start
 * not already counted there within eps. The private static fields hold the settings that all
 * examples share.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RayTracerDataModel
{
	/// <summary>
	/// Class for examples of variation of parameters
	/// </summary>
    public static class TestVariationCollimatedLight
    {
		
        /// <summary>
        /// set parametrisation variation
        /// </summary>
        private static Parametrisation parametrisation = Parametrisation.Position;

        /// <summary>
        /// set maximum steps to trace ray
        /// </summary>
        private static int maxSteps = 3;

        /// <summary>
        /// z position of detector
        /// </summary>
        private static double z_det = 35.0;

        /// <summary>
        /// tolerance to compare start positions of visited rays
        /// </summary>
        private static double eps = 0.0001;

        /// <summary>
        /// number of rays in one direction
        /// </summary>
        private static int number_of_rays = 2;

        /// <summary>
        /// start position of rays in x
        /// </summary>
        private static double x_0 = -5.0;

        /// <summary>
        /// start position of rays in y
        /// </summary>
        private static double y_0 = -5.0;

        /// <summary>
        /// number of detector pixels in x
        /// </summary>
        private static int nx = 21;

        /// <summary>
        /// number of detector pixels in y
        /// </summary>
        private static int ny = 21;

        /// <summary>
        /// first detector pixel in x
        /// </summary>
        private static double x = -1.0;

        /// <summary>
        /// first detector pixel in y
        /// </summary>
        private static double y = -1.0;

        /// <summary>
        /// steps of runge kutta method
        /// </summary>
        private static int rungekutta_steps = 3;

        /// <summary>
        /// steps of newton method
        /// </summary>
        private static int newton_steps = 2;

        /// <summary>
        /// tolerance for destination pixel
        /// </summary>
        private static double eps2 = 0.01;
		
		/// <summary>
        /// Print string to console, if there a various trace steps
        /// </summary>
        /// <param name="s"></param>
        public static void Print(string s)
        {
            // Most per-ray and per-pixel messages in Examples 1-4 go through here. The
            // zero-Jacobian warnings, the final irradiance tables and all of Example0's output
            // call Console.WriteLine directly, so changing this method does not affect them.
            Console.WriteLine(s);
        }


		
        
		/// <summary>
        /// Method produce collimated beam of rays , with jacobian J=1 , so irradiance is unit, beam has aperture 8 x 8mm, if it is axial oriented than is collected all beam power on detector 8 x 8 mm
        /// debug distribution use irradiance from vector
        /// </summary>
        public static void Example0()
        {
            //set raytracer
            RayTracer raytracer = new RayTracer();
            // The library is filled and then imported before any interface is built.
            // media.Get("air") is used below although only bk7 is added here.
            MediaLibrary media = new MediaLibrary();

            media.Add(1.5168, 0.0, "bk7", "bk7");
            raytracer.MediaImport(media);// set media

            // point (0,0,0) to define Plane as output from definition Plane, normal is (0,0,1)
            Plane PlaneInput = new Plane(new Aperture(ApertureType.RECTANGLE, 8, 8, 0.0, 0.0, 0.0), 1);// set plane at z=1 with aperture

            // interface, media before - after , mechanism propagation
            PhysicalInterface InterfaceAirBK7 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), media.Get("air"), media.Get("bk7"), PropagationMechanism.TRANSMISSION);
            // The detector plane carries this air-to-air interface with a constant coating, so
            // there is no change of medium when rays reach it.
            PhysicalInterface InterfaceAirAir = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0);

            // detector at z=z_det, with aperture
            raytracer.PhysicalObjectAdd(PlaneInput, InterfaceAirAir, "DET");
            // set detector to hit rays
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // set affine
            Affine affine = new Affine();

            
            // set collimated beam , wavelength in nm   , Rect in Rect has optional center of beam
            LightSourceGridRect rtLightSource = new LightSourceGridRect(affine, 300, 100, 100, new Aperture(ApertureType.RECTANGLE, 8.0, 8.0),true);

            //add light source to raytracer
            raytracer.LightSourceAdd(rtLightSource);

            //trace all sources in raytracer
            raytracer.TraceAllSources(0);//if additional info - 0 no

            int i;
            // rtLightSource is the only source added to the raytracer, which is why its NRays
            // bounds this loop over raytracer.Rays after TraceAllSources.
            for (i = 0; i < rtLightSource.NRays; i++)//check irradiance , return 1
            {
                
                Console.WriteLine("Position " + raytracer.Rays[i].Position.ToString());
                Console.WriteLine("Direction " + raytracer.Rays[i].Direction.ToString());
                // Irradiance here is computed with the DirectionCosines parametrisation, not the
                // class-wide parametrisation field, matching the per-detector call below.
                Console.WriteLine("Irradiance " + raytracer.Rays[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
            }

            // plot parameters XY
            PlotParams plotpar = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // points with debug variations
            Point3dContainer pvc_Angle = raytracer.CalculateIrradiance_AB("DET" , Parametrisation.DirectionCosines);

            // The plot window is taken from the same plane the rays hit, so the map is sized to
            // that plane rather than to a separately chosen box.
            pvc_Angle.SetWindow(PlaneInput.GetLocalExtents());//window window           

            //Distribution 
            Distribution d_angle = pvc_Angle.GenerateDistribution(plotpar, 100, DistributionFunctionType.dfSum, 0, -0, false);

            //Export distribution
            d_angle.Export(plotpar.Scale, "collvar0.bmp", DistributionOutputFormat.do24bitColor);
            // The same distribution is exported a second time with the same format value; only the
            // file name extension differs.
            d_angle.Export(plotpar.Scale, "collvar0.din", DistributionOutputFormat.do24bitColor);

        }
		
		
		
		

        /// <summary>
        /// Method produce distribution with collimated synchronous beam with axis in (0,0,1)
        /// direction cosines are constant
        /// variations are used to test prequisite for correct diffraction analisis
        /// </summary>
        public static void Example1()
        {
            //set raytracer
            RayTracer raytracer = new RayTracer();
            // Scene setup is identical in Examples 1-4: a conicoid front surface moved to z=10, a
            // plane back surface at z=12, and an elliptical 30 by 30 detector plane at z_det, with
            // the same interface objects.
            MediaLibrary media = new MediaLibrary();

            media.Add(1.5168, 0.0, "bk7", "bk7");
            raytracer.MediaImport(media);// set media

            // set conic

            Conicoid Lens1Front = new Conicoid(15.0, -1.0, new Aperture(ApertureType.ELLIPSE, 7.746, 7.746, 0.0, 0.0, 0.0));// conic at z=0 with parameter R=15 and kappa -1
            Lens1Front.Shift(new Vector(0.0, 0.0, 10.0, 0.0));// shift optical vertex point from (0,0,0) to (0,0,10)

            // set plane
            Plane Lens1Back = new Plane(new Aperture(ApertureType.ELLIPSE, 7.746, 7.746, 0.0, 0.0, 0.0), 12);// set plane at z=12

            // point (0,0,0) to define Plane as output from definition Plane, normal is (0,0,1)
            Plane Detector = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);// set plane at z=35

            // interface, media before - after , mechanism propagation
            PhysicalInterface InterfaceAirBK7 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), media.Get("air"), media.Get("bk7"), PropagationMechanism.TRANSMISSION);
            // Both lens surfaces are registered with this one interface object, whose media
            // arguments are air then bk7 for the back surface as well as for the front.
            PhysicalInterface InterfaceBK7Air = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("bk7"), 0.0, 1.0);
            PhysicalInterface InterfaceAirAir = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0);

            // physical objects
            raytracer.PhysicalObjectAdd(Lens1Front, InterfaceBK7Air, "L1.Front");
            // The detector is added after the two lens surfaces and then registered through
            // PhysicalObjectGetId("DET"), so the name passed to PhysicalObjectAdd and the name
            // looked up must stay identical.
            raytracer.PhysicalObjectAdd(Lens1Back, InterfaceBK7Air, "L1.Back");
            // detector at z=z_det, with aperture
            raytracer.PhysicalObjectAdd(Detector, InterfaceAirAir, "DET");
            // set detector to hit rays
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // set rays as colimated -7.746-x_0
            double dx_rays = -2.0 * x_0 / ((double)number_of_rays - 1.0);

            // With x_0 = y_0 = -5 and number_of_rays = 2, both spacings are -2*(-5)/(2-1) = 10, so
            // starts are at -5 and +5 on each axis; the raster always runs from x_0 to -x_0
            // inclusive. number_of_rays must be at least 2, because 1 makes the divisor zero.
            double dy_rays = -2.0 * y_0 / ((double)number_of_rays - 1.0);

            // Main rays are stored at rays[i*number_of_rays + j], where i indexes x and j indexes
            // y; with 2 rays per axis that is 4 entries.
            Ray[] rays = new Ray[number_of_rays*number_of_rays];
            // tracestep and mainray_ind_of_refr are passed by ref to TraceRay, so each trace below
            // sets them back before the call.
            int tracestep = 0;
            Difvar mainray_ind_of_refr = 0.0;//set 0 through optical path

            // destination pixels, on detector, distribution from destination pixels
            double dx_pixel = -2.0 * x / ((double)nx - 1.0);//x=-1,nx=21
            // dx_pixel = -2*(-1)/(21-1) = 0.1, and dy_pixel is the same, so pixel centres run from
            // x = -1 to -x = +1 in 21 steps on each axis.
            double dy_pixel = -2.0 * y / ((double)ny - 1.0);

            // cmponent destination pixels , nx x nx pixels, on detector, z_det
            Vector[] destination_pixel = new Vector[nx * ny];

            // There is one irradiance sum per pixel, in the same j + i*ny layout as
            // destination_pixel, so i selects x and j selects y.
            double[] vIrr_XY = new double[nx * ny];

            // detector with x,y irradiance from XY map
            Point3dContainer pvc = new Point3dContainer();

            //help vector
            Vector todo = new Vector();

            // calc_dir and delta are shared by every Step call for all rays and pixels. Step
            // writes them by ref, and calc_dir then supplies the start of each retraced Ray.
            Vector calc_dir = new Vector();
            Vector delta=new Vector();

            // ray_help starts as the main ray and is then replaced by each retraced variant. The
            // start direction, flux and wavelength of every variant are copied from the main ray
            // in rays[].
            Ray ray_help;
            Matrix matrixJInv = new Matrix();

            //set rays
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    // Both angles are zero, so every main ray starts with the same direction and
                    // differs from the others only in its x, y start.
                    double phi = 0.0;//xy-plane
                    double theta = 0.0;//from z-axis

                    // Example: i = 1 gives x_ray = -5 + 1*10 = 5, and j = 0 gives y_ray = -5.
                    double x_ray = x_0 + i * dx_rays;
                    double y_ray = y_0 + j * dy_rays;

                    // Both conversions take a zero input, so both values are 0 whichever angle
                    // feeds which name.
                    double phi_rad = MathLib.Radians(theta); //direction angles
                    double theta_rad = MathLib.Radians(phi);

                    //move to principal rays
                    Difvar.reset();

                    // Each main ray is built and traced once, here. Its landing Position, its
                    // derivatives and its start values are reused for every pixel below, so this
                    // trace is not repeated inside the pixel loops.
                    rays[i * number_of_rays + j] = new Ray(phi_rad, theta_rad, x_ray, y_ray, 1.0, 0.55,true,true);

                    tracestep = 0; // no additional info
                    mainray_ind_of_refr = 0.0;//set 0 through optical path                    

                    // maxSteps (3) is the limit passed to every TraceRay call in Examples 1-4.
                    // Afterwards the array slot holds the traced ray whose Position the pixel
                    // loops take as the stepper's starting point.
                    raytracer.TraceRay(ref rays[i * number_of_rays + j], ref tracestep, ref mainray_ind_of_refr, maxSteps);

                    Print("On det: position = " + rays[i * number_of_rays + j].Position.ToString());
                    Print("On det: Irradiance = " + rays[i * number_of_rays + j].CalculateIrradiance_XY());
                    Print("On det: Jacobian = " + rays[i * number_of_rays + j].Position.Jacobian_XY);
                   
                }

            }

            //calculate parameterisation

            for (int i = 0; i < nx; i++)
            {
                // Pixels are visited with x outer and y inner. Each grid point is computed inside
                // the loop, so destination_pixel is completely filled only after both loops end.
                for (int j = 0; j < ny; j++)//scan point
                {
                   

                    // Example: i = 3, j = 0 gives (-1 + 0.3, -1, 35) = (-0.7, -1, 35), stored at
                    // index 0 + 3*21 = 63.
                    destination_pixel[j + i * ny] = new Vector(VectorType.POINT, x + i * dx_pixel, y + j * dy_pixel, z_det);
                    Print("pixel = " + destination_pixel[j + i * ny].ToString());

                    // The sum is reset for each pixel, so a pixel's value comes only from retraces
                    // accepted for that pixel.
                    vIrr_XY[j+i*ny] = 0.0;

                    // visited is rebuilt for each pixel, so the duplicate check compares only
                    // starts accepted for this pixel. It has number_of_rays squared slots, and
                    // each main ray adds at most one entry.
                    Vector[] visited = new Vector[number_of_rays* number_of_rays];
                    int number_visited=0;

                    for (int k = 0; k < number_of_rays; k++)
                    {
                        for (int l = 0; l < number_of_rays; l++)//scan raster
                        {
                            //set runge kutta method parameters
                          

                            RungeKutta r = new RungeKutta((Vector)rays[k * number_of_rays + l].Position, destination_pixel[j + i * ny], rungekutta_steps, rays[k*number_of_rays + l].Startposition);
                            
                            

                            //config with J config(x,y,K_x,K_y)=(r-r0)

                            ray_help = rays[k * number_of_rays + l];

                            // The first step uses the Jacobian taken from the main ray's own
                            // derivatives at its landing point.
                            matrixJInv.M[0, 0] = ray_help.Position.Y.Dv[1]; // dy/dtau
                            matrixJInv.M[0, 1] = -ray_help.Position.X.Dv[1];// -dx/dtau
                            matrixJInv.M[1, 0] = -ray_help.Position.Y.Dv[0];// -dy/d sigma
                            matrixJInv.M[1, 1] = ray_help.Position.X.Dv[0];// dx/d sigma

                            if (ray_help.Position.Jacobian_XY != 0.0)
                            todo=1/ray_help.Position.Jacobian_XY* matrixJInv* (destination_pixel[j + i * ny] - (Vector)rays[k * number_of_rays + l].Position);
                            else
                            Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");

                            // The loop runs only while the latest trace ended exactly on the
                            // detector z (an exact double comparison) and Step has not returned
                            // DONE. Because of &&, the Z test comes first, so a ray that missed
                            // the plane ends the loop without calling Step.
                            while ((((Vector)ray_help.Position).Z.V == destination_pixel[j + i * ny].Z) && (r.Step(todo, ref delta, ref calc_dir) != RungeKuttaStatus.DONE))//break at new propagation
                            {
                                Difvar.reset();
                                // Each retrace is a fresh Ray built after Difvar.reset(). Only its
                                // first three arguments come from calc_dir; start direction, flux
                                // and wavelength are copied from the main ray.
                                ray_help = new Ray(calc_dir.X, calc_dir.Y, calc_dir.Z, 
                                    rays[k * number_of_rays + l].Startdirection.X, rays[k * number_of_rays + l].Startdirection.Y, rays[k * number_of_rays + l].Startdirection.Z, 
                                    rays[k * number_of_rays + l].Startflux,rays[k*number_of_rays+l].Wavelength ,true,true);

                                tracestep = 0;// no additional info
                                mainray_ind_of_refr = 0.0;
                                //trace ray
                                raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                                // The Jacobian is refreshed from the new trace, but the residual
                                // below is still measured from the main ray's landing Position,
                                // not from ray_help's.
                                matrixJInv.M[0, 0] = ray_help.Position.Y.Dv[1]; // dy/dtau
                                matrixJInv.M[0, 1] = -ray_help.Position.X.Dv[1];// -dx/dtau
                                matrixJInv.M[1, 0] = -ray_help.Position.Y.Dv[0];// -dy/d sigma
                                matrixJInv.M[1, 1] = ray_help.Position.X.Dv[0];// dx/d sigma

                                if (ray_help.Position.Jacobian_XY != 0.0)
                                todo=1/ray_help.Position.Jacobian_XY* matrixJInv* (destination_pixel[j + i * ny] - (Vector)rays[k * number_of_rays + l].Position);
                            else
                            Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            }

                            // Istep and Status report where the RungeKutta stepper stopped; the
                            // calc_dir printed here is what the final retrace below uses.
                            Print("It nr : " + r.Istep + " Status : " + r.Status + " calc dir = " + calc_dir.ToString());

                            // The retrace after the loop always runs. If Step was never called for
                            // this ray because its trace missed the detector, calc_dir still holds
                            // the value left by an earlier ray or pixel.
                            Difvar.reset();
                            ray_help = new Ray(calc_dir.X, calc_dir.Y, calc_dir.Z, rays[k * number_of_rays + l].Startdirection.X, rays[k * number_of_rays + l].Startdirection.Y,
                                rays[k * number_of_rays + l].Startdirection.Z, rays[k * number_of_rays + l].Startflux, rays[k*number_of_rays+l].Wavelength ,true, true);

                            tracestep = 0;// no additional info 
                            mainray_ind_of_refr = 0.0;
                            //trace ray
                            raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                            Print("On det: Irradiance = " + ray_help.CalculateIrradiance_XY());
                            Print("On det: position = " + ray_help.ToString());



                            // Acceptance requires the retrace to end exactly at z = z_det and
                            // within eps2 = 0.01 of the pixel, a tenth of the 0.1 pixel spacing. A
                            // ray that stopped on an earlier surface fails the first test and adds
                            // nothing.
                            if ((ray_help.Position.Z.V == z_det) && ((((Vector)ray_help.Position) - destination_pixel[j + i * ny]).Length < eps2))
                            {
                                
                                // Starts closer than eps = 0.0001 to a start already counted for
                                // this pixel are treated as the same solution, so two main rays
                                // that reach one start for a pixel are counted once.
                                bool newposition = true;

                                for (int m=0;m<number_visited;m++)//check visited
                                {
                                    // Example: two accepted starts 0.00005 apart give a difference
                                    // Length below 0.0001, so the second one sets newposition to
                                    // false and adds nothing.
                                    if ((visited[m] - ray_help.Startposition).Length < eps)
                                    {    
                                          newposition=false;
                                          break;                                      
                                    }
                                    
                                }

                                if (newposition)
                                {                                    
                                // number_visited never exceeds the array size, because each main
                                // ray reaches this point at most once per pixel.
                                visited[number_visited] = ray_help.Startposition;
                                 number_visited++;
                                 // The irradiance added is that of the accepted retrace, not of
                                 // the main ray; all distinct accepted starts for one pixel are
                                 // summed.
                                 vIrr_XY[j + i * ny] += ray_help.CalculateIrradiance_XY(); 
                                }
                            }

                        }
                    }


                    // feed detector
                    pvc.Feed((DifVector)destination_pixel[j + i * ny], vIrr_XY[j + i * ny], true);
                    // Clear runs after each pixel, once its value has been fed. The next pixel
                    // reads its main rays from the local rays array, not from the raytracer.
                    raytracer.Clear();
                }
            }



            // plot parameters XY
            PlotParams plotpar = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // The box runs from the first pixel centre minus half a step to the last plus half a
            // step: -1 - 0.05 = -1.05 to 1 + 0.05 = 1.05 in x and y, and z_det ± 0.5 = 34.5 to
            // 35.5. That places each of the 21 centres in the middle of its cell. Index nx*ny-1 is
            // the i = 20, j = 20 point (1, 1, 35).
            pvc.SetWindow(new Box(destination_pixel[0].X - 0.5 * dx_pixel, destination_pixel[nx * ny - 1].X + 0.5 * dx_pixel, destination_pixel[0].Y - 0.5 * dy_pixel, destination_pixel[nx * ny - 1].Y + 0.5 * dy_pixel, z_det - 0.5, z_det + 0.5));//window window           

            //Distribution 
            Distribution d = pvc.GenerateDistribution(plotpar, nx, DistributionFunctionType.dfSum, 0, -0, false);

            //Export distribution
            d.Export(plotpar.Scale, "collvar1.bmp", DistributionOutputFormat.do24bitColor);//各種類の拡張子のファイルに書き出し
            d.Export(plotpar.Scale, "collvar1.din", DistributionOutputFormat.do24bitColor);//各種類の拡張子のファイルに書き出し

            // One block is printed per x index i, with blank lines between blocks; the values
            // follow the same j + i*ny order as the array.
            for (int i = 0; i < nx; i++)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    Console.WriteLine("Irradiance = " + vIrr_XY[j + i * ny]);
                }
            }


        }

        /// <summary>
        /// parallel collimated beam in XY with order 2, slope = 0 - photogrammetric 
        /// </summary>
        public static void Example2()
        {
            //set raytracer
            RayTracer raytracer = new RayTracer();
            // The scene, main-ray raster and RungeKutta stage are the same as in Example1; after
            // that stage, a Newton stage refines each start before the acceptance test.
            MediaLibrary media = new MediaLibrary();

            media.Add(1.5168, 0.0, "bk7", "bk7");
            raytracer.MediaImport(media);// set media

            // set conic
            
            Conicoid Lens1Front = new Conicoid(15.0, -1.0, new Aperture(ApertureType.ELLIPSE, 7.746, 7.746, 0.0, 0.0, 0.0));// conic at z=0 with parameter R=15 and kappa -1
            Lens1Front.Shift(new Vector(0.0, 0.0, 10.0, 0.0));// shift optical vertex point from (0,0,0) to (0,0,10)

            // set plane
            Plane Lens1Back = new Plane(new Aperture(ApertureType.ELLIPSE, 7.746, 7.746, 0.0, 0.0, 0.0), 12);// set plane at z=12

            // point (0,0,0) to define Plane as output from definition Plane, normal is (0,0,1)
            Plane Detector = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);// set plane at z=+35

            // interface, media before - after , mechanism propagation
            PhysicalInterface InterfaceAirBK7 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), media.Get("air"), media.Get("bk7"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface InterfaceBK7Air = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("bk7"), 0.0, 1.0);
            PhysicalInterface InterfaceAirAir = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0);

            // physical objects
            raytracer.PhysicalObjectAdd(Lens1Front, InterfaceBK7Air, "L1.Front");
            raytracer.PhysicalObjectAdd(Lens1Back, InterfaceBK7Air, "L1.Back");
            // detector at z=z_det, with aperture
            raytracer.PhysicalObjectAdd(Detector, InterfaceAirAir, "DET");
            // set detector to hit rays
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // set rays as colimated -7.746-x_0
            double dx_rays = -2.0 * x_0 / ((double)number_of_rays - 1.0);

            double dy_rays = -2.0 * y_0 / ((double)number_of_rays - 1.0);

            Ray[] rays =new Ray[number_of_rays*number_of_rays];
            int tracestep = 0;
            Difvar mainray_ind_of_refr = 0.0;//set 0 through optical path

            // destination pixels, on detector, distribution from destination pixels
            double dx_pixel = -2.0 * x / ((double)nx - 1.0);//x=-1,nx=21
            double dy_pixel = -2.0 * y / ((double)ny - 1.0);

            // cmponent destination pixels , nx x nx pixels, on detector, z_det
            Vector[] destination_pixel = new Vector[nx * ny];

            // One sum per pixel, in the same j + i*ny layout as destination_pixel.
            double[] v_irr_XY = new double[nx * ny];

            // detector with x,y irradiance from XY map
            Point3dContainer pvc = new Point3dContainer();

            // This local order of 1 is what the Newton constructor receives here; the class field
            // newton_steps is read only by Example4.
            int order_of_newton = 1;

            //helpvector
            Vector todo = new Vector();

            // Both steppers write calc_dir, which is how the start found by the RungeKutta stage
            // is carried into the Newton stage.
            Vector calc_dir = new Vector();
            Vector delta=new Vector();

            Ray ray_help;
            Matrix matrixJInv = new Matrix();

            //set rays
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    double phi = 0.0;//xy-plane
                    double theta = 0.0;//from z-axis

                    double x_ray = x_0 + i * dx_rays;
                    double y_ray = y_0 + j * dy_rays;

                    double phi_rad = MathLib.Radians(theta); //direction angles
                    double theta_rad = MathLib.Radians(phi);

                    //move to principal rays
                    Difvar.reset();

                    // As in Example1, each main ray is traced once here, and its landing state
                    // seeds the RungeKutta stage for every pixel.
                    rays[i * number_of_rays + j] = new Ray(phi_rad, theta_rad, x_ray, y_ray, 1.0,0.55, true, true);

                    tracestep = 0; // no additional info
                    mainray_ind_of_refr = 0.0;//set 0 through optical path                    

                    raytracer.TraceRay(ref rays[i * number_of_rays + j], ref tracestep, ref mainray_ind_of_refr, maxSteps);

                    Print("On det: position = " + rays[i * number_of_rays + j].Position.ToString());
                    Print("On det: Irradiance = " + rays[i * number_of_rays + j].CalculateIrradiance_XY());
                    Print("On det: Jacobian = " + rays[i * number_of_rays + j].Position.Jacobian_XY);

                }

            }

            //calculate parameterisation

            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)//scan point
                {
                    // Example: i = 20, j = 20 gives (1, 1, 35) at index 20 + 20*21 = 440, the last
                    // slot.
                    destination_pixel[j + i * ny] = new Vector(VectorType.POINT, x + i * dx_pixel, y + j * dy_pixel, z_det);
                    Print("pixel = " + destination_pixel[j + i * ny].ToString());

                    v_irr_XY[j+i*ny] = 0.0;

                    // visited is rebuilt for each pixel, so starts are compared only with those
                    // already accepted for the current pixel.
                    Vector[] visited = new Vector[number_of_rays* number_of_rays];
                    int number_visited=0;

                    for (int k = 0; k < number_of_rays; k++)
                    {
                        for (int l = 0; l < number_of_rays; l++)//scan raster
                        {
                            //set runge kutta method parameters
                          

                            RungeKutta r = new RungeKutta((Vector)rays[k * number_of_rays + l].Position, destination_pixel[j + i * ny], rungekutta_steps, rays[k*number_of_rays + l].Startposition);

                            //config with J config(x,y,K_x,K_y)=(r-r0)

                            ray_help = rays[k * number_of_rays + l];

                            matrixJInv.M[0, 0] = ray_help.Position.Y.Dv[1]; // dy/dtau
                            matrixJInv.M[0, 1] = -ray_help.Position.X.Dv[1];// -dx/dtau
                            matrixJInv.M[1, 0] = -ray_help.Position.Y.Dv[0];// -dy/d sigma
                            matrixJInv.M[1, 1] = ray_help.Position.X.Dv[0];// dx/d sigma

                            if (ray_help.Position.Jacobian_XY != 0.0)
                                todo=1/ray_help.Position.Jacobian_XY*  matrixJInv* (destination_pixel[j + i * ny] - (Vector)rays[k * number_of_rays + l].Position);
                            else
                                Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");

                            // As in Example1, a retrace that leaves the detector plane ends this
                            // stage at once, without calling Step.
                            while (((Vector)ray_help.Position).Z.V == destination_pixel[j + i * ny].Z  && r.Step(todo, ref delta, ref calc_dir) != RungeKuttaStatus.DONE)//break at new propagation
                            {
                                Difvar.reset();
                                ray_help = new Ray(calc_dir.X, calc_dir.Y, calc_dir.Z, 
                                    rays[k * number_of_rays + l].Startdirection.X, 
                                    rays[k * number_of_rays + l].Startdirection.Y, rays[k * number_of_rays + l].Startdirection.Z, 
                                    rays[k * number_of_rays + l].Startflux, rays[k * number_of_rays + l].Wavelength, true, true);

                                tracestep = 0;// no additional info
                                mainray_ind_of_refr = 0.0;
                                //trace ray
                                raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                                matrixJInv.M[0, 0] = ray_help.Position.Y.Dv[1]; // dy/dtau
                                matrixJInv.M[0, 1] = -ray_help.Position.X.Dv[1];// -dx/dtau
                                matrixJInv.M[1, 0] = -ray_help.Position.Y.Dv[0];// -dy/d sigma
                                matrixJInv.M[1, 1] = ray_help.Position.X.Dv[0];// dx/d sigma

                                if (ray_help.Position.Jacobian_XY != 0.0)
                                todo=1/ray_help.Position.Jacobian_XY* matrixJInv* (destination_pixel[j + i * ny] - (Vector)rays[k * number_of_rays + l].Position);
                            else
                            Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            }

                            // This reports the RungeKutta stage only; the Newton stage below does
                            // not print its own step count.
                            Print("It nr : " + r.Istep + " Status : " + r.Status + " calc dir = " + calc_dir.ToString());

                            // This retrace turns the RungeKutta result into the ray whose Position
                            // and Startposition seed the Newton stepper.
                            Difvar.reset();
                            ray_help = new Ray(calc_dir.X, calc_dir.Y, calc_dir.Z, 
                                rays[k * number_of_rays + l].Startdirection.X, 
                                rays[k * number_of_rays + l].Startdirection.Y, rays[k * number_of_rays + l].Startdirection.Z, 
                                rays[k * number_of_rays + l].Startflux, rays[k * number_of_rays + l].Wavelength, true, true);

                            tracestep = 0;// no additional info
                            mainray_ind_of_refr = 0.0;
                            //trace ray
                            raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);


                            // Newton starts from the RungeKutta result rather than from the main
                            // ray: it receives that result's landing point, the pixel, the order
                            // and the start position.
                            Newton n = new Newton((Vector)ray_help.Position, destination_pixel[j + i * ny], order_of_newton, ray_help.Startposition);

                            // The first Newton step uses the Jacobian of the RungeKutta result,
                            // not of the main ray.
                            matrixJInv.M[0, 0] = ray_help.Position.Y.Dv[1]; // dy/dtau
                            matrixJInv.M[0, 1] = -ray_help.Position.X.Dv[1];// -dx/dtau
                            matrixJInv.M[1, 0] = -ray_help.Position.Y.Dv[0];// -dy/d sigma
                            matrixJInv.M[1, 1] = ray_help.Position.X.Dv[0];// dx/d sigma

                    if (ray_help.Position.Jacobian_XY != 0.0)
                                todo=1/ray_help.Position.Jacobian_XY*  matrixJInv* (n.Tdelta);
                            else
                               Console.WriteLine("Jacobian is zero - stop Newton Method!");

                            // The guards are the same as in the RungeKutta loop: the latest trace
                            // must end exactly on the detector z, and Step must not return DONE.
                            while (((Vector)ray_help.Position).Z.V == destination_pixel[j + i * ny].Z && n.Step(todo, ref delta, ref calc_dir) != NewtonStatus.DONE)
                            {
                                Difvar.reset();
                                ray_help = new Ray(calc_dir.X, calc_dir.Y, calc_dir.Z, 
                                    rays[k * number_of_rays + l].Startdirection.X,
                                    rays[k * number_of_rays + l].Startdirection.Y, rays[k * number_of_rays + l].Startdirection.Z, 
                                    rays[k * number_of_rays + l].Startflux, rays[k * number_of_rays + l].Wavelength, true, true);

                                tracestep = 0;// no additional info 
                                mainray_ind_of_refr = 0.0;
                                //trace ray
                                raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                                matrixJInv.M[0, 0] = ray_help.Position.Y.Dv[1]; // dy/dtau
                                matrixJInv.M[0, 1] = -ray_help.Position.X.Dv[1];// -dx/dtau
                                matrixJInv.M[1, 0] = -ray_help.Position.Y.Dv[0];// -dy/d sigma
                                matrixJInv.M[1, 1] = ray_help.Position.X.Dv[0];// dx/d sigma

                                if (ray_help.Position.Jacobian_XY != 0.0)
                                todo = 1 / ray_help.Position.Jacobian_XY*  matrixJInv* (n.Tdelta);
                            else
                            Console.WriteLine("Jacobian is zero - stop Newton Method!");
                            }

                            // Only this final retrace after Newton is tested and accumulated, so a
                            // RungeKutta result on its own is never counted in this example.
                            Difvar.reset();
                            ray_help = new Ray(calc_dir.X, calc_dir.Y, calc_dir.Z, 
                                rays[k * number_of_rays + l].Startdirection.X, 
                                rays[k * number_of_rays + l].Startdirection.Y,
                                rays[k * number_of_rays + l].Startdirection.Z, 
                                rays[k * number_of_rays + l].Startflux, 
                                rays[k * number_of_rays + l].Wavelength, true, true);

                            tracestep = 0;// no additional info 
                            mainray_ind_of_refr = 0.0;
                            //trace ray
                            raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                            Print("On det: Irradiance = " + ray_help.CalculateIrradiance_XY());
                            Print("On det: position = " + ray_help.ToString());



                            // The acceptance test and the per-pixel duplicate check are the same
                            // as in Example1.
                            if ((ray_help.Position.Z.V == z_det) && ((((Vector)ray_help.Position) - destination_pixel[j + i * ny]).Length < eps2))
                            {
                                
                                bool newposition = true;

                                for (int m=0;m<number_visited;m++)//check visited
                                {
                                    if ((visited[m] - ray_help.Startposition).Length < eps)
                                    {    
                                          newposition=false;
                                          break;                                      
                                    }
                                    
                                }

                                if (newposition)
                                {                                    
                                visited[number_visited] = ray_help.Startposition;
                                 number_visited++;
                                 // The sum is the same as in Example1, written out explicitly.
                                 v_irr_XY[j + i * ny] = v_irr_XY[j + i * ny]+ray_help.CalculateIrradiance_XY(); 
                                }
                            }

                        }
                    }


                    // feed detector
                    pvc.Feed((DifVector)destination_pixel[j + i * ny], (Difvar)v_irr_XY[j + i * ny], true);
                    // The raytracer is cleared after each pixel; the main rays come from the local
                    // rays array.
                    raytracer.Clear();
                }
            }



            // plot parameters XY
            PlotParams plotpar = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // The window is the same as in Example1: ±1.05 in x and y around the 21 by 21 grid,
            // and 34.5 to 35.5 in z.
            pvc.SetWindow(new Box(destination_pixel[0].X - 0.5 * dx_pixel, destination_pixel[nx * ny - 1].X + 0.5 * dx_pixel, destination_pixel[0].Y - 0.5 * dy_pixel, destination_pixel[nx * ny - 1].Y + 0.5 * dy_pixel, z_det - 0.5, z_det + 0.5));//window window           

            //Distribution 
            Distribution d = pvc.GenerateDistribution(plotpar, nx, DistributionFunctionType.dfSum, 0, -0, false);

            //Export distribution
            d.Export(plotpar.Scale, "collvar2.bmp", DistributionOutputFormat.do24bitColor);//各種類の拡張子のファイルに書き出し
            d.Export(plotpar.Scale, "collvar2.din", DistributionOutputFormat.do24bitColor);//各種類の拡張子のファイルに書き出し
            // The table is printed in the same j + i*ny order as v_irr_XY, one block per x index.
            for (int i = 0; i < nx; i++)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    Console.WriteLine("Irradiance = " + v_irr_XY[j + i * ny]);
                }
            }


        }

        /// <summary>
        /// parallel collimated beam in XY with order 2, slope = 0 - photogrammetric , but using del different 
        /// </summary>
        public static void Example3()
        {
            //set raytracer
            RayTracer raytracer=new RayTracer();
            // Example3 repeats Example2's two-stage solve, but keeps one skip flag per main ray
            // for the whole run. A main ray that once produces a duplicate start is left out of
            // every later pixel.
            MediaLibrary media=new MediaLibrary() ;

            media.Add(1.5168, 0.0, "bk7", "bk7");
            raytracer.MediaImport(media);// set media

            // set conic
            
            Conicoid Lens1Front = new Conicoid(15.0, -1.0, new Aperture(ApertureType.ELLIPSE, 7.746, 7.746, 0.0, 0.0, 0.0));// conic at z=0 with parameter R=15 and kappa -1
            Lens1Front.Shift(new Vector(0.0, 0.0, 10.0, 0.0));// shift optical vertex point from (0,0,0) to (0,0,10)

            // set plane
            Plane Lens1Back = new Plane(new Aperture(ApertureType.ELLIPSE, 7.746, 7.746, 0.0, 0.0, 0.0), 12);// set plane at z=12

            // point (0,0,0) to define Plane as output from definition Plane, normal is (0,0,1)
            Plane Detector = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);// set plane at z=+35

            // interface, media before - after , mechanism propagation
            PhysicalInterface InterfaceAirBK7 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), media.Get("air"), media.Get("bk7"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface InterfaceBK7Air = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("bk7"), 0.0, 1.0);
            PhysicalInterface InterfaceAirAir = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0);

            // physical objects
            raytracer.PhysicalObjectAdd(Lens1Front, InterfaceBK7Air, "L1.Front");
            raytracer.PhysicalObjectAdd(Lens1Back, InterfaceBK7Air, "L1.Back");
            // detector at z=z_det, with aperture
            raytracer.PhysicalObjectAdd(Detector, InterfaceAirAir, "DET");
            // set detector to hit rays
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // set rays as colimated -7.746-x_0
            double dx_rays = -2.0 * x_0 / ((double)number_of_rays - 1.0);

            double dy_rays = -2.0 * y_0 / ((double)number_of_rays - 1.0);

            // The main rays use the same i*number_of_rays + j layout as in Example1.
            Ray[] rays=new Ray[number_of_rays*number_of_rays];//arrray of main rays
            int tracestep = 0;
            Difvar mainray_ind_of_refr = 0.0;

            // destination pixels, on detector, distribution from destination pixels
            double dx_pixel = -2.0 * x / ((double)nx - 1.0);//x=-1,nx=21
            double dy_pixel = -2.0 * y / ((double)ny - 1.0);

            // cmponent destination pixels , nx x nx pixels, on detector, z_det
            Vector[] destination_pixel = new Vector[nx * ny];

            double[] v_irr_XY = new double[nx * ny];

            // detector with x,y irradiance from XY map
            Point3dContainer pvc = new Point3dContainer();                       

            // As in Example2, the Newton stepper receives a local order of 1, not newton_steps.
            int order_of_newton = 1;

            Vector todo = new Vector();

            Vector calc_dir = new Vector();

            // It takes the place that delta has in Examples 1 and 2 as the first ref output of
            // Step.
            Vector deltaStep = new Vector();


            Ray ray_help;
            Matrix matrixJInv = new Matrix();

            //set rays
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    double phi = 0.0;//xy-plane
                    double theta = 0.0;//from z-axis

                    double x_ray = x_0 + i * dx_rays;
                    double y_ray = y_0 + j * dy_rays;

                    double phi_rad = MathLib.Radians(theta); //direction angles
                    double theta_rad = MathLib.Radians(phi);

                    //move to principal rays
                    Difvar.reset();

                    rays[i * number_of_rays + j] = new Ray(phi_rad, theta_rad, x_ray, y_ray, 1.0,0.55, true, true);

                    tracestep = 0; // no additional info
                    mainray_ind_of_refr = 0.0;

                    raytracer.TraceRay(ref rays[i * number_of_rays + j], ref tracestep, ref mainray_ind_of_refr, maxSteps);

                    Print("On det: position = " + rays[i * number_of_rays + j].Position.ToString());
                    Print("On det: Irradiance = " + rays[i * number_of_rays + j].CalculateIrradiance_XY());
                    Print("On det: Jacobian = " + rays[i * number_of_rays + j].Position.Jacobian_XY);

                }

            }


            // The flags are allocated once, outside the pixel loops, and never set back to true.
            // visited, by contrast, is rebuilt for every pixel.
            bool[] skip_visited = new bool[number_of_rays*number_of_rays ];
            for (int i = 0; i < number_of_rays*number_of_rays ; i++)
                skip_visited[i] = true;

            //calculate parameterisation
            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)
                {
                    destination_pixel[j + i * ny] = new Vector(VectorType.POINT, x + i * dx_pixel, y + j * dy_pixel, z_det);
                    Print("pixel = " + destination_pixel[j + i * ny].ToString());

                    v_irr_XY[j+i*ny] = 0.0;

                    // This is still per pixel: only the skip flags carry information from one
                    // pixel to the next.
                    Vector[] visited = new Vector[number_of_rays* number_of_rays];
                    int number_visited=0;
                    

                    for (int k = 0; k < number_of_rays; k++)
                    {
                        for (int l = 0; l < number_of_rays; l++)
                        {
                            //set runge kutta method parameters

                            if (skip_visited[k * number_of_rays + l])
                            {
                                // The whole two-stage solve for a main ray sits inside the flag
                                // check, so a flagged ray costs no traces for the remaining
                                // pixels.
                                RungeKutta r = new RungeKutta((Vector)rays[k * number_of_rays + l].Position, destination_pixel[j + i * ny], rungekutta_steps, rays[k * number_of_rays + l].Startposition);

                                //config with J config(x,y,K_x,K_y)=(r-r0)

                                ray_help = rays[k * number_of_rays + l];

                                matrixJInv.M[0, 0] = ray_help.Position.Y.Dv[1]; // dy/dtau
                                matrixJInv.M[0, 1] = -ray_help.Position.X.Dv[1];// -dx/dtau
                                matrixJInv.M[1, 0] = -ray_help.Position.Y.Dv[0];// -dy/d sigma
                                matrixJInv.M[1, 1] = ray_help.Position.X.Dv[0];// dx/d sigma

                                if (ray_help.Position.Jacobian_XY != 0.0)
                                todo=1/ray_help.Position.Jacobian_XY*  matrixJInv* (destination_pixel[j + i * ny] - (Vector)rays[k * number_of_rays + l].Position);
                            else
                            Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");

                                // As before, a retrace that misses the detector plane ends the
                                // loop before Step is called.
                                while ((((Vector)ray_help.Position).Z.V == destination_pixel[j + i * ny].Z ) && (r.Step(todo, ref deltaStep, ref calc_dir) != RungeKuttaStatus.DONE))//break at new propagation
                                {
                                    Difvar.reset();
                                    ray_help = new Ray(calc_dir.X, calc_dir.Y, calc_dir.Z, rays[k * number_of_rays + l].Startdirection.X, rays[k * number_of_rays + l].Startdirection.Y,
                                        rays[k * number_of_rays + l].Startdirection.Z,
                                        rays[k * number_of_rays + l].Startflux,
                                        rays[k * number_of_rays + l].Wavelength, true, true);

                                    tracestep = 0;// no additional info
                                    mainray_ind_of_refr = 0.0;
                                    //trace ray
                                    raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                                    matrixJInv.M[0, 0] = ray_help.Position.Y.Dv[1]; // dy/dtau
                                    matrixJInv.M[0, 1] = -ray_help.Position.X.Dv[1];// -dx/dtau
                                    matrixJInv.M[1, 0] = -ray_help.Position.Y.Dv[0];// -dy/d sigma
                                    matrixJInv.M[1, 1] = ray_help.Position.X.Dv[0];// dx/d sigma

                                    if (ray_help.Position.Jacobian_XY != 0.0)
                                         todo=1/ray_help.Position.Jacobian_XY*  matrixJInv* (destination_pixel[j + i * ny] - (Vector)rays[k * number_of_rays + l].Position);
                                    else
                                        Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                                }

                                Print("It nr : " + r.Istep + " Status : " + r.Status + " calc dir = " + calc_dir.ToString());

                                Difvar.reset();
                                ray_help = new Ray(calc_dir.X, calc_dir.Y, calc_dir.Z, rays[k * number_of_rays + l].Startdirection.X, rays[k * number_of_rays + l].Startdirection.Y,
                                    rays[k * number_of_rays + l].Startdirection.Z,
                                    rays[k * number_of_rays + l].Startflux,
                                    rays[k * number_of_rays + l].Wavelength, true, true);

                                tracestep = 0;// no additional info
                                mainray_ind_of_refr = 0.0;
                                //trace ray
                                raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);


                                // Newton is seeded from the RungeKutta result, as in Example2.
                                Newton n = new Newton((Vector)ray_help.Position, destination_pixel[j + i * ny], order_of_newton, ray_help.Startposition);


                                matrixJInv.M[0, 0] = ray_help.Position.Y.Dv[1]; // dy/dtau
                                matrixJInv.M[0, 1] = -ray_help.Position.X.Dv[1];// -dx/dtau
                                matrixJInv.M[1, 0] = -ray_help.Position.Y.Dv[0];// -dy/d sigma
                                matrixJInv.M[1, 1] = ray_help.Position.X.Dv[0];// dx/d sigma

                                if (ray_help.Position.Jacobian_XY != 0.0)
                                todo=1/ray_help.Position.Jacobian_XY*  matrixJInv* (n.Tdelta);
                            else
                            Console.WriteLine("Jacobian is zero - stop Newton Method!");


                                // The loop has the same guards as in Example2, with deltaStep as
                                // Step's first output.
                                while ((((Vector)ray_help.Position).Z.V == destination_pixel[j + i * ny].Z) && (n.Step(todo, ref deltaStep, ref calc_dir) != NewtonStatus.DONE))
                                {

                                    Difvar.reset();
                                    ray_help = new Ray(calc_dir.X, calc_dir.Y, calc_dir.Z, rays[k * number_of_rays + l].Startdirection.X, rays[k * number_of_rays + l].Startdirection.Y,
                                        rays[k * number_of_rays + l].Startdirection.Z,
                                        rays[k * number_of_rays + l].Startflux,
                                        rays[k * number_of_rays + l].Wavelength, true, true);

                                    tracestep = 0;// no additional info
                                    mainray_ind_of_refr = 0.0;
                                    //trace ray
                                    raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                                    matrixJInv.M[0, 0] = ray_help.Position.Y.Dv[1]; // dy/dtau
                                    matrixJInv.M[0, 1] = -ray_help.Position.X.Dv[1];// -dx/dtau
                                    matrixJInv.M[1, 0] = -ray_help.Position.Y.Dv[0];// -dy/d sigma
                                    matrixJInv.M[1, 1] = ray_help.Position.X.Dv[0];// dx/d sigma

                                    if (ray_help.Position.Jacobian_XY != 0.0)
                                        todo=1/ray_help.Position.Jacobian_XY*  matrixJInv* (n.Tdelta);
                                    else
                                        Console.WriteLine("Jacobian is zero - stop Newton Method!");
                                }

                                // This final retrace is the only one tested against the pixel
                                // below.
                                Difvar.reset();
                                ray_help = new Ray(calc_dir.X, calc_dir.Y, calc_dir.Z, rays[k * number_of_rays + l].Startdirection.X, rays[k * number_of_rays + l].Startdirection.Y,
                                    rays[k * number_of_rays + l].Startdirection.Z,
                                    rays[k * number_of_rays + l].Startflux,
                                    rays[k * number_of_rays + l].Wavelength, true, true);

                                tracestep = 0;// no additional info
                                mainray_ind_of_refr = 0.0;
                                //trace ray
                                raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                                Print("On det: Irradiance = " + ray_help.CalculateIrradiance_XY());
                                Print("On det: position = " + ray_help.ToString());



                                // The acceptance test is the same: exact z = z_det, and within
                                // 0.01 of the pixel.
                                if ((ray_help.Position.Z.V == z_det) && ((((Vector)ray_help.Position) - destination_pixel[j + i * ny]).Length < eps2))
                            {


                                    // A duplicate start now clears this main ray's persistent flag
                                    // instead of a local bool. Example: for some pixel, main ray 0
                                    // is accepted with start S; main ray 1 then ends within eps of
                                    // S, so skip_visited[1] becomes false, nothing is added, and
                                    // ray 1 is skipped for every later pixel.
                                    for (int m=0;m<number_visited;m++)//check visited
                                    {
                                        if ((visited[m] - ray_help.Startposition).Length < eps)
                                        {
                                              skip_visited[k * number_of_rays + l] = false;
                                              break;
                                        }

                                    }


                                    // The flag is still true only when no duplicate was found, so
                                    // it also serves as the new-start test of Examples 1 and 2.
                                    if (skip_visited[k * number_of_rays + l])
                                    {                                    
                                    visited[number_visited] = ray_help.Startposition;
                                        number_visited++;

                                        // Only retraces that pass both the acceptance test and the
                                        // duplicate check add to the pixel.
                                        v_irr_XY[j + i * ny] += ray_help.CalculateIrradiance_XY();
                                    }
                                }
                            }

                        }

                    }


                    // feed detector
                    pvc.Feed((DifVector)destination_pixel[j + i * ny], v_irr_XY[j + i * ny], true);
                    // The raytracer is cleared after each pixel's value has been fed; the main
                    // rays are held in the local rays array.
                    raytracer.Clear();
                }
            }



            // plot parameters XY
            PlotParams plotpar = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // The window is the same half-step box around the pixel grid as in Examples 1 and 2.
            pvc.SetWindow(new Box(destination_pixel[0].X - 0.5 * dx_pixel, destination_pixel[nx * ny - 1].X + 0.5 * dx_pixel, destination_pixel[0].Y - 0.5 * dy_pixel, destination_pixel[nx * ny - 1].Y + 0.5 * dy_pixel, z_det - 0.5, z_det + 0.5));//window window           

            //Distribution 
            Distribution d = pvc.GenerateDistribution(plotpar, nx, DistributionFunctionType.dfSum, 0, -0, false);

            //Export distribution
            d.Export(plotpar.Scale, "collvar3.bmp", DistributionOutputFormat.do24bitColor);
            d.Export(plotpar.Scale, "collvar3.din", DistributionOutputFormat.do24bitColor);
            // This prints the same per-pixel sums that were fed to pvc, in j + i*ny order.
            for (int i = 0; i < nx; i++)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    Console.WriteLine("Irradiance = " + v_irr_XY[j + i * ny]);
                }
            }


        }

       
        /// <summary>
        /// Test of more synchronous beams with photogrammetric settiung
        /// </summary>
         public static void Example4()
        {
            //set raytracer
            RayTracer raytracer = new RayTracer();
            // Example4 runs the two-stage solve through Variation helpers and the class
            // parametrisation field. Its starting rays come from a
            // LightSourceMonochromaticCollimated rather than a hand-built raster.
            MediaLibrary media = new MediaLibrary();

            media.Add(1.5168, 0.0, "bk7", "bk7");
            raytracer.MediaImport(media);// set media

            // set conic
            
            Conicoid Lens1Front = new Conicoid(15.0, -1.0, new Aperture(ApertureType.ELLIPSE, 7.746, 7.746, 0.0, 0.0, 0.0));// conic at z=0 with parameter R=15 and kappa -1
            Lens1Front.Shift(new Vector(0.0, 0.0, 10.0, 0.0));// shift optical vertex point from (0,0,0) to (0,0,10)

            // set plane
            Plane Lens1Back = new Plane(new Aperture(ApertureType.ELLIPSE, 7.746, 7.746, 0.0, 0.0, 0.0), 12);// set plane at z=12

            // point (0,0,0) to define Plane as output from definition Plane, normal is (0,0,1)
            Plane Detector = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);// set plane at z=+35

            // interface, media before - after , mechanism propagation
            PhysicalInterface InterfaceAirBK7 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), media.Get("air"), media.Get("bk7"), PropagationMechanism.TRANSMISSION);
            PhysicalInterface InterfaceBK7Air = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("bk7"), 0.0, 1.0);
            PhysicalInterface InterfaceAirAir = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0);

            // physical objects
            raytracer.PhysicalObjectAdd(Lens1Front, InterfaceBK7Air, "L1.Front");
            raytracer.PhysicalObjectAdd(Lens1Back, InterfaceBK7Air, "L1.Back");
            // detector at z=z_det, with aperture
            raytracer.PhysicalObjectAdd(Detector, InterfaceAirAir, "DET");
            // set detector to hit rays
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // set rays as colimated 
            double dx_rays = -x_0;
            // Here the spacing is -x_0 = 5 and -y_0 = 5, not the 10 given by the -2*x_0/(n-1)
            // formula in Examples 1-3; both spacings and number_of_rays are passed to the light
            // source.
            double dy_rays = -y_0;

            // tracestep is set to 0 only here. The TraceRay calls in this method reset
            // mainray_ind_of_refr before each trace, but pass tracestep on as the previous call
            // left it.
            int tracestep = 0;
            Difvar mainray_ind_of_refr = 0.0;

            // destination pixels, on detector, distribution from destination pixels
            double dx_pixel = -2.0 * x / ((double)nx - 1.0);//x=-1,nx=21
            double dy_pixel = -2.0 * y / ((double)ny - 1.0);

            // cmponent destination pixels , nx x nx pixels, on detector, z_det
            Vector[] destination_pixel = new Vector[nx * ny];

            double[] v_irr_XY = new double[nx * ny];

            // detector with x,y irradiance from XY map
            Point3dContainer pvc = new Point3dContainer();

            //helpvector
            Vector todo = new Vector();

            Vector calc_dir = new Vector();
            Vector delta = new Vector();
            Ray ray_help;
            // Every use replaces this matrix with the result of Variation.SetJacobiInv, so its
            // initial value is never used in a step.
            Matrix matrixJInv = new Matrix();

            // LightSource test
            //Light Source set 
            Affine aff = new Affine();

            // set collimated beam                , wavelength in nm, Rect in Rect has optional center of beam
            LightSourceMonochromaticCollimated rtLightSource = new LightSourceMonochromaticCollimated(aff,
                300.0,
                number_of_rays, x_0, dx_rays, y_0, dy_rays,
                true);
            // The source is added before TraceAllSources, which fills raytracer.Rays; the pixel
            // loops then read their starting rays from that list.
            raytracer.LightSourceAdd(rtLightSource);

            //trace all sources in raytracer
            raytracer.TraceAllSources(0);//if additional info - 0 no

            // For each source ray, this prints Jacobian_XY and the irradiance under the class
            // parametrisation, before any variation.
            for (int i = 0; i < rtLightSource.NRays; i++)//check irradiance , return 1
            {
                
                Console.WriteLine("Jacobian " + raytracer.Rays[i].Position.Jacobian_XY);
                Console.WriteLine("Irradiance " + raytracer.Rays[i].CalculateIrradiance_AB(parametrisation));
            }


            //add rays from Light Source 
            List<Ray> rays = raytracer.Rays;



            // end of light source test

            bool[] skip_visited = new bool[number_of_rays ];
            // There is one flag per index k among the first number_of_rays entries the pixel loop
            // visits; as in Example3, the flags persist across pixels.
            for (int i = 0; i < number_of_rays; i++)  
                skip_visited[i] = true;

            //calculate parameterisation
            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)
                {
                    // The pixel grid is the same as before: x from -1 to 1 outer, y inner, stored
                    // at j + i*ny.
                    destination_pixel[j + i * ny] = new Vector(VectorType.POINT, x + i * dx_pixel, y + j * dy_pixel, z_det);
                    Print("pixel = " + destination_pixel[j + i * ny].ToString());

                    v_irr_XY[j + i * ny] = 0.0;

                    // It has number_of_rays squared slots, but at most number_of_rays entries are
                    // added per pixel here, because the loop runs over k only.
                    Vector[] visited = new Vector[number_of_rays* number_of_rays];
                    int number_visited = 0;
                    

                    // Only the first number_of_rays entries of raytracer.Rays are visited, taken
                    // in list order.
                    for (int k = 0; k < number_of_rays; k++)//scan all rays
                    {
                        if (skip_visited[k])
                        {
                            // rays[k] stays the reference for every retrace of this source ray:
                            // SetRay builds variants from it, and its Position is the residual
                            // base for the RungeKutta stage.
                            ray_help = rays[k];

                        //set runge kutta
                        RungeKutta r = Variation.SetRungeKutta(ray_help, destination_pixel[j + i * ny], rungekutta_steps, parametrisation);

                        // SetJacobiInv replaces the four explicit matrix entries of Examples 1-3.
                        // CalculateRungeKutta receives the inverse, the pixel and
                        // rays[k].Position, so the residual is again measured from the unvaried
                        // ray's landing point.
                        matrixJInv = Variation.SetJacobiInv(ray_help);// from Calculated Parametrisation in ray
                        todo = Variation.CalculateRungeKutta(ray_help, matrixJInv, destination_pixel[j + i * ny], (Vector)rays[k].Position);

                        while ((((Vector)ray_help.Position).Z.V == destination_pixel[j + i * ny].Z) && (todo != new Vector(0.0, 0.0, 0.0, 0.0) && (r.Step(todo, ref delta, ref calc_dir) != RungeKuttaStatus.DONE)))//break at new propagation
                        {
                                Difvar.reset();
                                // SetRay receives rays[k], the stepper's calc_dir and the
                                // parametrisation, where Examples 1-3 called the Ray constructor
                                // directly.
                                ray_help = Variation.SetRay(rays[k], calc_dir, parametrisation);

                                mainray_ind_of_refr = 0.0;
                                //trace ray
                                raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                                matrixJInv = Variation.SetJacobiInv(ray_help);
                                todo = Variation.CalculateRungeKutta(ray_help, matrixJInv, destination_pixel[j + i * ny], (Vector)rays[k].Position);
                            }

                            Difvar.reset();
                            // This retrace of the RungeKutta result seeds the Newton stage below.
                            ray_help = Variation.SetRay(rays[k], calc_dir, parametrisation);

                            mainray_ind_of_refr = 0.0;
                            //trace ray
                            raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                            //set newton
                            Newton n = Variation.SetNewton(ray_help, destination_pixel[j + i * ny], newton_steps, parametrisation);

                            matrixJInv = Variation.SetJacobiInv(ray_help);
                            // CalculateNewton receives the Newton object itself, in place of the
                            // n.Tdelta expression used in Examples 2 and 3.
                            todo = Variation.CalculateNewton(ray_help, matrixJInv, n);

                            while ((((Vector)ray_help.Position).Z.V == destination_pixel[j + i * ny].Z) 
                                && (todo != new Vector(0.0, 0.0, 0.0, 0.0) &&
                                   (n.Step(todo, ref delta, ref calc_dir) != NewtonStatus.DONE)))//break at new propagation
                            {

                                Difvar.reset();
                                ray_help = Variation.SetRay(rays[k], calc_dir, parametrisation);

                                mainray_ind_of_refr = 0.0;
                                //trace ray
                                raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);

                                matrixJInv = Variation.SetJacobiInv(ray_help);
                                todo = Variation.CalculateNewton(ray_help, matrixJInv, n);
                            }

                            // Only this final retrace after Newton is tested and accumulated.
                            Difvar.reset();
                            ray_help = Variation.SetRay(rays[k], calc_dir, parametrisation);

                            mainray_ind_of_refr = 0.0;
                            //trace ray
                            raytracer.TraceRay(ref ray_help, ref tracestep, ref mainray_ind_of_refr, maxSteps);


                            // These prints show the varied start and its landing point, so a
                            // rejected ray can be checked by hand.
                            Print("On det: startposition = " + ray_help.Startposition.ToString());
                            Print("On det: position = " + ray_help.Position.ToString());
                            Print("On det: Irradiance = " + ray_help.CalculateIrradiance_XY());

                            // The acceptance test is unchanged: exact z = z_det, and within eps2 =
                            // 0.01 of the pixel.
                            if ((ray_help.Position.Z.V == z_det) && ((((Vector)ray_help.Position) - destination_pixel[j + i * ny]).Length < eps2))
                            {
                                // A start within eps of one already counted for this pixel clears
                                // skip_visited[k], and that clear lasts for every later pixel.
                                for (int m = 0; m < number_visited; m++)
                                {
                                    if ((visited[m] - ray_help.Startposition).Length < eps)
                                    {
                                        skip_visited[k] = false;
                                        break;
                                    }

                                }
                                // The flag is printed after the duplicate check; false means this
                                // source ray will be skipped for all remaining pixels.
                                Print("newposition = "+skip_visited[k]);


                                if (skip_visited[k])
                                {
                                    visited[number_visited] = ray_help.Startposition;
                                        number_visited++;
                                    // The irradiance of the accepted retrace is added, as in the
                                    // earlier examples.
                                    v_irr_XY[j + i * ny] += ray_help.CalculateIrradiance_XY();
                                }

                            }
                        }

                    }


                    // feed detector
                    pvc.Feed((DifVector)destination_pixel[j + i * ny], (Difvar)v_irr_XY[j + i * ny], true);
                    // Clear is called after each pixel, once that pixel's value has been fed.
                    raytracer.Clear();
                }
            }



            // plot parameters XY
            PlotParams plotpar = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);


            // The window is the same half-step box as in Examples 1-3: ±1.05 in x and y, and 34.5
            // to 35.5 in z.
            pvc.SetWindow(new Box(destination_pixel[0].X - 0.5 * dx_pixel, destination_pixel[nx * ny - 1].X + 0.5 * dx_pixel, destination_pixel[0].Y - 0.5 * dy_pixel, destination_pixel[nx * ny - 1].Y + 0.5 * dy_pixel, z_det - 0.5, z_det + 0.5));//window window           

            //Distribution 
            Distribution d = pvc.GenerateDistribution(plotpar, nx, DistributionFunctionType.dfSum, 0, -0, false);

            //Export distribution
            d.Export(plotpar.Scale, "collvar4.bmp", DistributionOutputFormat.do24bitColor);//各種類の拡張子のファイルに書き出し
            d.Export(plotpar.Scale, "collvar4.din", DistributionOutputFormat.do24bitColor);//各種類の拡張子のファイルに書き出し

            // This prints the fed sums in j + i*ny order, with one block per x index.
            for (int i = 0; i < nx; i++)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    Console.WriteLine("Irradiance = " + v_irr_XY[j + i * ny]);
                }
            }


        }


    }
}
