using System;
using System.Collections.Generic;
using System.Linq;
using RayTracerLib;
using RayTracerDataModel;

namespace RayTracerDataModel
{
    /// <summary>
    /// All members are static and no instance is ever created. The examples share the scene
    /// constants declared at the end of the class, so editing R, aperture, the pixel grid or the
    /// seed counts changes every example at once.
    /// </summary>
    public static class TestParabolicMirror
    {
        /// <summary>
        /// Writes one diagnostic line to the console; the examples use it for intermediate
        /// positions, Jacobians, pixel centres and irradiance values.
        /// </summary>
        public static void Print(String s)
        {
            Console.WriteLine(s);
        }

        /// <summary>
        /// Traces a grid light source whose frame is turned and shifted off axis, and prints each
        /// ray's start direction, position, direction, Jacobian and irradiance. It then lets the
        /// tracer gather the detector hits into a distribution with resolution argument 501,
        /// written to parmir0.bmp and parmir0.din.
        /// </summary>
        public static void Example0()
        {
            // Each example builds its own RayTracer instance, so the objects, detector and sources
            // registered below belong to this example only.
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            // Registers a medium with the first value 1.51 and second value 0 under the name
            // "glass". The interfaces below fetch media by name, so these strings must match;
            // "air" is fetched the same way but is not added here.
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            // The detector plane uses the same elliptical aperture arguments (41, 41) as the
            // mirror and sits at z_det, which the static initialisers compute as 41 * 41 / (2 *
            // -2) = -420.25.
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);

            // Mirror interface: coating cConstant between air and glass with the value 1.0. The
            // detector interface on the next line is air to air with 0.0, so the two differ only
            // in the second medium and in that value.
            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);

            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            // The names "ParabolicMirror" and "DET" are the keys later passed to
            // PhysicalObjectGetId and CalculateIrradiance_AB, so renaming an object means renaming
            // every lookup of it.
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            // Marks the plane as a detector through the id returned for "DET"; this must follow
            // the PhysicalObjectAdd call, because the id lookup needs the object to be registered
            // already.
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            //DEFINE RAY SOURCE
            Affine ssystem = new Affine();
            // The rotation of 90 degrees about y is applied before the shift; with R = -2 the
            // shift vector is (100, 0, -1). Reordering the two calls changes the resulting frame
            // whenever Affine composes in call order.
            ssystem.RotateY(MathLib.Radians(90));
            ssystem.Shift(new Vector(100, 0, 0.5 * R, 0));

            // Grid source built in the frame above. Its rays are read back later by index from
            // raytracer.Rays, from 0 up to source_center.NRays.
            LightSourceGridRect source_center = new LightSourceGridRect(ssystem, 
                300, 
                3,
                3,
                new Aperture(ApertureType.RECTANGLE, 1, 1, 0, 0, 0),
                true);
                // Start positions are set relative to the point (0, 0, R/2) = (0, 0, -1), the same
                // point from which every other example emits.
                source_center.RaysPosition(new DifVector(0, 0, 0.5 * R, 1), true, false);
                raytracer.LightSourceAdd(source_center);
            // Traces every added source in one call; afterwards raytracer.Rays holds the traced
            // rays used by the print loop and by CalculateIrradiance_AB.
            raytracer.TraceAllSources(0);


            // Only one source is added, so indices 0 to NRays - 1 of raytracer.Rays are taken as
            // this source's rays.
            for (int i = 0; i < source_center.NRays; i++)
            {
                Console.WriteLine("Startdirection " + raytracer.Rays[i].Startdirection.ToString());
                Console.WriteLine("Position " + raytracer.Rays[i].Position.ToString());
                Console.WriteLine("Direction " + raytracer.Rays[i].Direction.ToString());
                Console.WriteLine("Jacobian " + raytracer.Rays[i].Position.Jacobian_XY);
                // Per-ray irradiance in direction-cosine parametrisation, the same parametrisation
                // passed afterwards to the detector-wide CalculateIrradiance_AB, so the printed
                // values and the map use one convention.
                Console.WriteLine("Irradiance " + raytracer.Rays[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
            }
      
            // Calculate Irradiance
            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

			// Point3dContainer contains all data firstly in a vector format. Grid structure is generated afterwards
            Point3dContainer container2 = raytracer.CalculateIrradiance_AB("DET", Parametrisation.DirectionCosines);

            // The computational box is here determined by the detector slab
            container2.SetWindow(det.GetLocalExtents());
            //or maually specified
            container2.SetWindow(new Box(-1.5, 1.5, -1.5, 1.5, z_det - 0.5, z_det + 0.5));

            // Generate distribution from grid of xy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib = container2.GenerateDistribution(plotparams, 501, DistributionFunctionType.dfSum, 0, -0);

            // Export distribution as bmp image and as write to file
            distrib.Export(plotparams.Scale, "parmir0.bmp", DistributionOutputFormat.do24bitColor);
            // The same distribution is exported a second time with identical arguments apart from
            // the .din name. Of the two SetWindow calls, the explicit ±1.5 box in x and y is the
            // later one.
            distrib.Export(plotparams.Scale, "parmir0.din", DistributionOutputFormat.do24bitColor);
        }


        /// <summary>
        /// Traces three single rays from (0, 0, R/2) at polar angles 89.5, 90 and 90.5 degrees in
        /// the phi = 0 plane and prints the Jacobian and direction-cosine irradiance each one has
        /// on arrival. No derivative inputs are created here, unlike Example000.
        /// </summary>
        public static void Example00()
        {
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);

            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);

            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // Three polar samples and one azimuth sample. The local theta_0 and theta_max shadow
            // the static fields of the same names, so the class-level 0 to pi range plays no part
            // here.
            int number_of_rays_theta = 3;
            int number_of_rays_phi = 1;
            double theta_0 = 89.5;
            double theta_max = 91;

            // One slot per (theta, phi) pair, indexed i * number_of_rays_phi + j; here 3 * 1 = 3
            // rays.
            Ray[] array_start = new Ray[number_of_rays_theta * number_of_rays_phi];
            int nsteps = 0;
            // Path length is a Difvar. It and nsteps are passed to TraceRay by ref, so both are
            // set back to 0 before every trace; otherwise whatever one trace leaves in them would
            // be the next trace's starting value.
            Difvar accu_pathlength = 0;
            // linear parametrisation of theta only (remove to have uniform sphere)
            double h1 = (theta_max - theta_0) / number_of_rays_theta;


            // With h1 = (91 - 89.5) / 3 = 0.5 the loop yields theta = 89.5, 90.0 and 90.5.
            // theta_max itself is never reached because the span is divided by the ray count, not
            // by count minus one.
            for (int i = 0; i < number_of_rays_theta; i++)
            {
                for (int j = 0; j < number_of_rays_phi; j++)
                {
                    double theta = theta_0 + i * h1;
                    // j * 360 / number_of_rays_phi is integer arithmetic, so phi is truncated to
                    // whole degrees (a count of 7 would give 51 for j = 1, not 51.43); with one
                    // phi sample it is always 0.
                    double phi = 0 + j * 360 / number_of_rays_phi;
                    // Value mapping used throughout this file: sin_theta holds cos(theta),
                    // cos_theta holds sin(theta), sin_phi holds cos(phi) and cos_phi holds
                    // sin(phi). The x and y components built from them are cos(phi) sin(theta) and
                    // sin(phi) sin(theta), with theta measured from the +z axis.
                    double sin_theta = Math.Cos(MathLib.Radians(theta));
                    double cos_theta = Math.Sin(MathLib.Radians(theta));
                    double sin_phi = Math.Cos(MathLib.Radians(phi));
                    double cos_phi = Math.Sin(MathLib.Radians(phi));

                    bool backward = false;
                    // Flags polar angles strictly between 90 and 270 degrees. Of 89.5, 90 and 90.5
                    // only 90.5 sets backward, because 90 fails the strict greater-than test.
                    if (theta % 360 > 90 && theta % 360 < 270)
                    {
                        backward = true;
                    }
                    //first define the rays that hit the mirror and are reflected to the detector
                    Difvar.reset();
                    // Built right after Difvar.reset(), from (0, 0, R/2) = (0, 0, -1). The
                    // computed backward flag is passed as the last constructor argument.
                    array_start[i * number_of_rays_phi + j] = new Ray(0, 0, 0.5 * R, sin_phi * cos_theta, cos_phi * cos_theta, 1, 0.55, true, true, backward);
                    // nsteps and the path length are cleared for this ray, as after every trace in
                    // the file.
                    nsteps = 0;
                    accu_pathlength = 0;
                    // TraceRay receives the array slot by ref and leaves the arrival state in it,
                    // under the step limit maxSteps = 3; the prints below read that state.
                    raytracer.TraceRay(ref array_start[i * number_of_rays_phi + j], ref nsteps, ref accu_pathlength, (int)maxSteps);

                    // Jacobian_XY read at the arrival position; it is the quantity the flux is
                    // divided by in the irradiance checks of Example000 and Example0000.
                    Print("On det: Jacobian = " + array_start[i * number_of_rays_phi + j].Position.Jacobian_XY);

                    Print("On det: Irradiance = " + array_start[i * number_of_rays_phi + j].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
                }
            }
        }

        /// <summary>
        /// Uses a library point source with 50000 rays spread isotropically over polar angles 0 to
        /// pi/4 in stereographic coordinates. It traces them all and bins the detector irradiance
        /// into parabolic01.bmp and parabolic01.din.
        /// </summary>
        public static void Example01()
        {
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            // Same detector plane at z_det = -420.25 as in every example; the window set later is
            // centred on this height.
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);
            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);
            
            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            //DEFINE RAYSOURCE
            double theta_0 = 0;
            // The local theta range 0 to pi/4, in radians, shadows the static 0 to pi range.
            double theta_max = Math.PI / 4;
            // 50000 rays, far more than the handful of seeds used by the search examples, because
            // here the map is built by binning hits instead of steering rays onto pixels.
            int ray_number = 50000;
            // The same parametrisation p is handed to the source and to CalculateIrradiance_AB, so
            // the irradiance is evaluated in the coordinates the rays were generated in; the two
            // uses should change together.
            Parametrisation p = Parametrisation.StereographicCoordinates;

            Affine ssystem = new Affine();
            // Frame shifted to (0, 0, R/2) = (0, 0, -1) without rotation, the start point of the
            // hand-built rays elsewhere in the file.
            ssystem.Shift(new Vector(0, 0, 0.5 * R, 0));
            // Arguments after the frame: 300, the ray count, the isotropic distribution, the polar
            // range, a true flag and the parametrisation p.
            LightSourceMonochromaticPoint ray_source = new LightSourceMonochromaticPoint(ssystem, 300, ray_number, LightDistributionType.kIsotropic, theta_0, theta_max, true, p);
            raytracer.LightSourceAdd(ray_source);

            // Traces all rays of the single source; the results are then reached by
            // CalculateIrradiance_AB through the detector name "DET".
            raytracer.TraceAllSources(0);

            //CALCULATE IRRADIANCE
            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            
            // Container of detector points with irradiance values in parametrisation p; its window
            // is set before the grid is built from it.
            Point3dContainer container2 = raytracer.CalculateIrradiance_AB("DET", p);
            // Window of ±1 in x and y, and z_det ± 0.5, that is -420.75 to -419.75, around the
            // detector plane.
            container2.SetWindow(new Box(-1, 1, -1, 1, z_det - 0.5, z_det + 0.5));
            
            // Resolution argument 100. The last two arguments are 0 and -0, and the integer
            // literal -0 is simply 0.
            Distribution distrib = container2.GenerateDistribution(plotparams, 100, DistributionFunctionType.dfSum, 0, -0);
            
            distrib.Export(plotparams.Scale, "parabolic01.bmp", DistributionOutputFormat.do24bitColor);
            // Same data written a second time under the .din name.
            distrib.Export(plotparams.Scale, "parabolic01.din", DistributionOutputFormat.do24bitColor);
        }

        /// <summary>
        /// Repeats Example00's three rays, but theta and phi are differentiable Difvar inputs, so
        /// the traced arrival position carries derivatives with respect to both angles. It prints
        /// the start direction, the Jacobian and two forms of the irradiance.
        /// </summary>
        public static void Example000()
        {
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);

            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);

            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // Same local 3 by 1 angle set as Example00, shadowing the static range.
            int number_of_rays_theta = 3;
            int number_of_rays_phi = 1;
            double theta_0 = 89.5;
            double theta_max = 91;

            Ray[] array_start = new Ray[number_of_rays_theta * number_of_rays_phi];
            int nsteps = 0;
            Difvar accu_pathlength = 0;
            // linear parametrisation of theta only (remove to have uniform sphere)
            double h1 = (theta_max - theta_0) / number_of_rays_theta;


            for (int i = 0; i < number_of_rays_theta; i++)
            {
                for (int j = 0; j < number_of_rays_phi; j++)
                {
                    //theta coordinate is akward only because the startdirection equals to the direction
                    //otherwise I would have just taken cos_theta artificially from 2 cos_theta / (1 + 0.25 * cos_theta^2)
                    Difvar.reset();
                    // theta is converted to radians by hand: i = 1 gives (89.5 + 0.5) * pi / 180 =
                    // pi / 2. The second argument is true for both theta and phi, the two values
                    // the arrival position is differentiated against.
                    Difvar theta = new Difvar((theta_0 + i * h1) * Math.PI / 180, true);
                    Difvar phi = new Difvar((0 + j * 360 / number_of_rays_phi) * Math.PI / 180, true);
                    // Same value mapping as Example00, but computed on Difvar so the angle
                    // derivatives flow into the direction and from there into the traced position.
                    Difvar sin_theta = Difvar.Cos(theta);
                    Difvar cos_theta = Difvar.Sin(theta);
                    Difvar sin_phi = Difvar.Cos(phi);
                    Difvar cos_phi = Difvar.Sin(phi);
                    // The resulting start direction is the unit vector (cos phi sin theta, sin phi
                    // sin theta, cos theta); at theta = 90 degrees and phi = 0 it is (1, 0, 0).
                    Difvar dir_x = sin_phi * cos_theta;
                    Difvar dir_y = cos_phi * cos_theta;
                    Difvar dir_z = sin_theta;

                    //first define the rays that hit the mirror and are reflected to the detector
                    array_start[i * number_of_rays_phi + j] = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                    // The direction is printed before tracing, so it can be matched against
                    // Startdirection after the trace.
                    Print("start: direction = " + array_start[i * number_of_rays_phi + j].Direction.ToString());
                    nsteps = 0;
                    accu_pathlength = 0;
                    // Traced with the same step limit; the derivatives of the start direction
                    // travel with the ray into Position, where Jacobian_XY is read.
                    raytracer.TraceRay(ref array_start[i * number_of_rays_phi + j], ref nsteps, ref accu_pathlength, (int)maxSteps);

                    Print("On det: Jacobian = " + array_start[i * number_of_rays_phi + j].Position.Jacobian_XY);

                    // Irradiance from the angle parametrisation: flux times sin(theta) over
                    // |Jacobian_XY|. cos_theta.V holds sin(theta), the factor in the solid-angle
                    // element sin(theta) dtheta dphi.
                    Print("On det: Irradiance = " + array_start[i * number_of_rays_phi + j].Flux * Math.Abs(cos_theta.V / array_start[i * number_of_rays_phi + j].Position.Jacobian_XY));
                    // Second estimate: the library's direction-cosine irradiance multiplied by
                    // |Startdirection.Z * sin(theta)|, printed next to the first so the two
                    // conversions can be compared ray by ray.
                    Print("On det: Irradiance = " + array_start[i * number_of_rays_phi + j].CalculateIrradiance_AB(Parametrisation.DirectionCosines) * Math.Abs(array_start[i * number_of_rays_phi + j].Startdirection.Z * cos_theta.V));
                }
            }
        }

        /// <summary>
        /// Same three rays, but the differentiable inputs are stereographic coordinates (u, v)
        /// computed from theta and phi, and the irradiance is printed with the stereographic area
        /// factor 1 / div^2.
        /// </summary>
        public static void Example0000()
        {
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);

            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);

            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            int number_of_rays_theta = 3;
            int number_of_rays_phi = 1;
            double theta_0 = 89.5;
            double theta_max = 91;

            Ray[] array_start = new Ray[number_of_rays_theta * number_of_rays_phi];
            int nsteps = 0;
            Difvar accu_pathlength = 0;
            // linear parametrisation of theta only (remove to have uniform sphere)
            double h1 = (theta_max - theta_0) / number_of_rays_theta;


            for (int i = 0; i < number_of_rays_theta; i++)
            {
                for (int j = 0; j < number_of_rays_phi; j++)
                {
                    //theta coordinate is akward only because the startdirection equals to the direction
                    //otherwise I would have just taken cos_theta artificially from 2 cos_theta / (1 + 0.25 * cos_theta^2)
                    double theta = theta_0 + i * h1;
                    // Same integer-degree phi as Example00; with one phi sample it is 0.
                    double phi = 0 + j * 360 / number_of_rays_phi;
                    double sin_theta = Math.Cos(MathLib.Radians(theta));
                    double cos_theta = Math.Sin(MathLib.Radians(theta));
                    double sin_phi = Math.Cos(MathLib.Radians(phi));
                    double cos_phi = Math.Sin(MathLib.Radians(phi));

                    Difvar.reset();
                    // u = 2 cos(phi) sin(theta) / (1 + cos(theta)), and v likewise with sin(phi):
                    // the stereographic projection scaled by 2. For theta = 90 degrees, phi = 0
                    // this gives u = 2 * 1 * 1 / (1 + 0) = 2 and v = 0; theta = 180 degrees would
                    // divide by zero.
                    Difvar u = new Difvar(2 * sin_phi * cos_theta / (1 + sin_theta), true);
                    Difvar v = new Difvar(2 * cos_phi * cos_theta / (1 + sin_theta), true);
                    // w2 = u^2 + v^2 and div = 1 + w2 / 4; for u = 2, v = 0 that gives w2 = 4 and
                    // div = 2.
                    Difvar w2 = u * u + v * v;
                    Difvar div = 1 + 0.25 * w2;
                    Print("u = " + u);
                    Print("v = " + v);
                    Print("w2 = " + w2);
                    Print("div = " + div);
                    // Inverse projection back to a unit vector, (u, v, 1 - w2/4) / div. Its length
                    // is 1 because u^2 + v^2 + (1 - w2/4)^2 = (1 + w2/4)^2; for u = 2, v = 0 it
                    // returns (1, 0, 0), the theta = 90 degree direction.
                    Difvar dir_x = u / div;
                    Difvar dir_y = v / div;
                    Difvar dir_z = (1 - 0.25 * w2) / div;

                    //first define the rays that hit the mirror and are reflected to the detector
                    array_start[i * number_of_rays_phi + j] = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                    Print("start: direction = " + array_start[i * number_of_rays_phi + j].Direction.ToString());
                    nsteps = 0;
                    accu_pathlength = 0;
                    // The arrival Jacobian is now taken against u and v rather than against the
                    // angles.
                    raytracer.TraceRay(ref array_start[i * number_of_rays_phi + j], ref nsteps, ref accu_pathlength, (int)maxSteps);

                    Print("On det: Jacobian = " + array_start[i * number_of_rays_phi + j].Position.Jacobian_XY);

                    // Flux over |Jacobian_XY| * div^2. The solid-angle element in (u, v) is du dv
                    // / div^2, which turns a Jacobian against u and v into irradiance; for the
                    // theta = 90 degree ray div^2 = 4.
                    Print("On det: Irradiance = " + array_start[i * number_of_rays_phi + j].Flux / (Math.Abs(array_start[i * number_of_rays_phi + j].Position.Jacobian_XY) * div.V * div.V));
                    // Library direction-cosine irradiance scaled by |Startdirection.Z| / div^2,
                    // printed for comparison with the line before.
                    Print("On det: Irradiance = " + array_start[i * number_of_rays_phi + j].CalculateIrradiance_AB(Parametrisation.DirectionCosines) * Math.Abs(array_start[i * number_of_rays_phi + j].Startdirection.Z) / (div.V * div.V));
                }
            }
        }

        /// <summary>
        /// Inverse search over a 32 by 32 pixel grid. Four seed rays are traced once; then for
        /// every pixel each seed's start direction is steered by a RungeKutta loop and refined by a
        /// Newton loop until the ray lands on the pixel. Rays landing within eps2 whose start
        /// direction differs by at least eps from those already counted add their direction-cosine
        /// irradiance. The sums and the closed-form values are exported and printed.
        /// </summary>
        public static void Example1()
        {
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);

            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);

            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // Seed rays, 2 * 2 = 4 with the static counts, indexed i * number_of_rays_phi + j.
            Ray[] array_ray = new Ray[number_of_rays_theta * number_of_rays_phi];
            int nsteps = 0;
            Difvar accu_pathlength = 0;
            // Pixel spacing: dx = -2 * (-1.1) / 31 = 2.2 / 31 ≈ 0.0710, so pixel columns run from
            // x = -1.1 to +1.1. With nx = 1 the double division would give infinity.
            double dx = -2 * x / (nx - 1);
            // Same for y with ny; the grid is square because x = y and nx = ny. The next step h is
            // (pi - 0) / 2 ≈ 1.571 from the static range, so the seeds use theta = 0 and ≈ 1.571
            // before the MathLib.Radians conversion.
            double dy = -2 * y / (ny - 1);
            // linear parametrisation of theta
            double h = (theta_max - theta_0) / number_of_rays_theta;


            // Per-pixel storage, all indexed k + j * ny, where j is the column (x) and k the row
            // (y).
            Vector[] array_pixel = new Vector[nx * ny];
            double[] array_irradiance = new double[nx * ny];
            double[] array_irradiance_theoretical = new double[nx * ny];

            /* DataStructures for plotting: Point3dContainer and Box */
            Point3dContainer zy_container = new Point3dContainer();      // auxiliary
            // zy_container receives the traced sums and xy_container the closed-form values; each
            // gets exactly one point per pixel, so both grids align.
            Point3dContainer xy_container = new Point3dContainer();      // for XY plane

            // target, a and ds are declared once and reused by every search of every pixel. target
            // holds the last parameters written by a Step call, and the retrace after each loop
            // reads it.
            Vector target = new Vector();
            Vector a = new Vector();
            Vector ds = new Vector();

            //first define the rays that hit the mirror and are reflected to the detector
            for (int i = 0; i < number_of_rays_theta; i++)
            {
                for (int j = 0; j < number_of_rays_phi; j++)
                {
                    // phi: with number_of_rays_phi = 2, j = 0 and 1 give 0 and 180 degrees.
                    double theta = theta_0 + i * h;
                    double phi = 0 + j * 360 / number_of_rays_phi;
                    double sin_theta = Math.Cos(MathLib.Radians(theta));
                    double cos_theta = Math.Sin(MathLib.Radians(theta));
                    double sin_phi = Math.Cos(MathLib.Radians(phi));
                    double cos_phi = Math.Sin(MathLib.Radians(phi));
                    // Same backward rule as Example00; with theta values of 0 and about 1.571
                    // neither seed sets it.
                    bool backward = false;
                    if (theta % 360 > 90 && theta % 360 < 270)
                    {
                        backward = true;
                    }
                    Difvar.reset();
                    // Seeds start at (0, 0, R/2) with the same constructor form as Example00 and
                    // are traced once. The search loops below always restart from these stored
                    // rays and never overwrite them.
                    array_ray[i * number_of_rays_phi + j] = new Ray(0, 0, 0.5 * R, sin_phi * cos_theta, cos_phi * cos_theta, 1, 0.55, true, true, backward);
                    nsteps = 0;
                    accu_pathlength = 0;
                    // Seed trace; the seed's arrival point and its derivatives are the starting
                    // data for every pixel's search.
                    raytracer.TraceRay(ref array_ray[i * number_of_rays_phi + j], ref nsteps, ref accu_pathlength, (int)maxSteps);
                    Print("theta " + theta);
                    Print("On det: position = " + array_ray[i * number_of_rays_phi + j].Position.ToString());
                    Print("On det: direction = " + array_ray[i * number_of_rays_phi + j].Direction.ToString());
                    Print("On det: Jacobian = " + array_ray[i * number_of_rays_phi + j].Position.Jacobian_XY);
                    Print("On det: Irradiance = " + array_ray[i * number_of_rays_phi + j].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
                }
            }

            // Pixel loop: j walks x from -1.1 in steps of dx and k walks y likewise, so pixel (j,
            // k) sits at (x + j dx, y + k dy, z_det).
            for (int j = 0; j < nx; j++)
            {
                for (int k = 0; k < ny; k++)
                {
                    // the target is the position on the detector where the outgoing rays are supposed to end up
                    array_pixel[k + j * ny] = new Vector(VectorType.POINT, x + j * dx, y + k * dy, z_det);
                    Print("pixel = " + array_pixel[k + j * ny].ToString());
                    // The sum starts at 0; a pixel that no seed converges onto keeps irradiance 0.
                    array_irradiance[k + j * ny] = 0;

                    //each pixel on the detector should be hit by the outgoing ray
                    //because multiple incoming rays can end up at the same position on the detector
                    //all outgoing rays that hit the same pixel have to be investigated
                    //an additional loop m is needed therefore
                    //it is initialized with zero to ensure, that only rays which end at the same position are found
                    //by specified variance
                    Vector[] startdirection = new Vector[number_of_rays_theta * number_of_rays_phi];
                    // m counts start directions accepted for this pixel. Each seed adds at most
                    // one entry, so m never exceeds the length of the startdirection array.
                    int m = 0;
                    for (int i = 0; i < number_of_rays_theta; i++)
                    {
                        for (int l = 0; l < number_of_rays_phi; l++)
                        {
                            // A new RungeKutta stepper per seed and pixel, built from the seed's
                            // arrival point, the pixel, rungekutta_steps = 6 and the seed's start
                            // direction.
                            RungeKutta rk = new RungeKutta(array_ray[i * number_of_rays_phi + l].Position, array_pixel[k + j * ny], rungekutta_steps, array_ray[i * number_of_rays_phi + l].Startdirection);
                            Ray myray = array_ray[i * number_of_rays_phi + l];
                            // J holds the adjugate of the 2x2 derivative matrix [[dX/d0, dX/d1],
                            // [dY/d0, dY/d1]] of the arrival point, taken from Position.X.Dv and
                            // Position.Y.Dv. Dividing it by Jacobian_XY gives that matrix's
                            // inverse when Jacobian_XY is its determinant.
                            Matrix J = new Matrix();

                            J.M[0,0] =  myray.Position.Y.Dv[1];
                            J.M[0,1] =  -myray.Position.X.Dv[1];
                            J.M[1,0] =  -myray.Position.Y.Dv[0];
                            J.M[1,1] =  myray.Position.X.Dv[0];

                            // ds = J / Jacobian_XY times (pixel minus the seed's arrival point), a
                            // linear estimate of the parameter change that moves the arrival onto
                            // the pixel. Example: derivative matrix diag(2, 2) gives J = diag(2,
                            // 2) and determinant 4, so an offset (0.1, 0) yields ds = (0.05, 0).
                            // When Jacobian_XY is exactly 0, only the message is printed and ds
                            // keeps its previous value.
                            if(myray.Position.Jacobian_XY != 0)
                                ds = 1/myray.Position.Jacobian_XY * J * (Vector)(array_pixel[k + j * ny] - (Vector)array_ray[i * number_of_rays_phi + l].Position);
                            else
                                Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            // The loop runs only while the current ray ends exactly on the
                            // detector plane (an exact double comparison) and Step has not
                            // reported DONE; Step writes the new start direction into target.
                            // Because of short-circuit evaluation, Step is not called once a trace
                            // ends off the plane.
                            while ((myray.Position.Z.V == array_pixel[k + j * ny].Z) && (rk.Step(ds, ref a, ref target) != RungeKuttaStatus.DONE))
                            {
                                //paraxial approximation was used as start direction
                                //thus, the direction of rays has to be recalculated with new z-component
                                if (target.Z < 0)
                                    target.Z = -Math.Sqrt(1 - (target.X * target.X + target.Y * target.Y));
                                else
                                    target.Z = Math.Sqrt(1 - (target.X * target.X + target.Y * target.Y));
                                // Before this, target.Z was replaced by ±sqrt(1 - X^2 - Y^2)
                                // keeping its sign, which makes target a unit direction built from
                                // its x and y parts; X^2 + Y^2 > 1 yields NaN. Difvar.reset() then
                                // precedes the new ray, as before the other Ray constructions
                                // here.
                                Difvar.reset();
                                // The rebuilt ray keeps the seed's start position, start flux and
                                // wavelength and only takes target as its direction; the backward
                                // flag is fixed at false.
                                myray = new Ray(array_ray[i * number_of_rays_phi + l].Startposition, target, array_ray[i * number_of_rays_phi + l].Startflux, array_ray[i * number_of_rays_phi + l].Wavelength, true, true, false);
                                nsteps = 0;
                                accu_pathlength = 0;

                                // Retrace; the derivatives of the new arrival point feed the next
                                // J and ds.
                                raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                                // J is rebuilt from the new arrival derivatives. The offset in ds
                                // is still measured from the seed's stored arrival point, not from
                                // myray's.
                                J.M[0, 0] = myray.Position.Y.Dv[1];
                                J.M[0, 1] = -myray.Position.X.Dv[1];
                                J.M[1, 0] = -myray.Position.Y.Dv[0];
                                J.M[1, 1] = myray.Position.X.Dv[0];
                                if (myray.Position.Jacobian_XY != 0)
                                    ds = 1 / myray.Position.Jacobian_XY * J * (Vector)(array_pixel[k + j * ny] - (Vector)array_ray[i * number_of_rays_phi + l].Position);
                                else
                                    Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            }

                            //needed because loop is exited too early sometimes (hacky)
                            if (target.Z < 0)
                                target.Z = -Math.Sqrt(1 - (target.X * target.X + target.Y * target.Y));
                            else
                                target.Z = Math.Sqrt(1 - (target.X * target.X + target.Y * target.Y));
                            // After the loop the ray is rebuilt once more from target, with the
                            // same ±sqrt z repair just before it. When Step writes a new target
                            // and returns DONE, the loop exits without tracing it, so this retrace
                            // makes myray match the last parameters.
                            Difvar.reset();
                            myray = new Ray(array_ray[i * number_of_rays_phi + l].Startposition, target, array_ray[i * number_of_rays_phi + l].Startflux, array_ray[i * number_of_rays_phi + l].Wavelength, true, true, false);
                            nsteps = 0;
                            accu_pathlength = 0;
                            raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                            // Diagnostic of the Runge-Kutta result before refinement.
                            Print("Before Newton: position = " + myray.Position.ToString());
                            // Newton refinement starts from the ray the Runge-Kutta phase
                            // produced, with newton_steps = 2 and that ray's start direction.
                            Newton nt = new Newton(myray.Position, array_pixel[k + j * ny], newton_steps, myray.Startdirection);

                            J.M[0, 0] = myray.Position.Y.Dv[1];
                            J.M[0, 1] = -myray.Position.X.Dv[1];
                            J.M[1, 0] = -myray.Position.Y.Dv[0];
                            J.M[1, 1] = myray.Position.X.Dv[0];
                            // Same scaled adjugate as before, but multiplied by nt.Tdelta instead
                            // of the pixel offset.
                            if (myray.Position.Jacobian_XY != 0)
                                ds = 1 / myray.Position.Jacobian_XY * J * nt.Tdelta;
                            else
                                Console.WriteLine("Jacobian is zero - stop Newton Method!");
                            // Same guard as the Runge-Kutta loop, with NewtonStatus.DONE as the
                            // exit value; each pass repairs target.Z, rebuilds and retraces
                            // exactly like the Runge-Kutta body.
                            while ((myray.Position.Z.V == array_pixel[k + j * ny].Z) && (nt.Step(ds, ref a, ref target) != NewtonStatus.DONE))
                            {
                                //paraxial approximation was used as start direction
                                //thus, the direction of rays has to be recalculated with new z-component
                                if (target.Z < 0)
                                    target.Z = -Math.Sqrt(1 - (target.X * target.X + target.Y * target.Y));
                                else
                                    target.Z = Math.Sqrt(1 - (target.X * target.X + target.Y * target.Y));
                                // Difvar.reset() before the rebuild, mirroring the Runge-Kutta
                                // loop body.
                                Difvar.reset();
                                myray = new Ray(array_ray[i * number_of_rays_phi + l].Startposition, target, array_ray[i * number_of_rays_phi + l].Startflux, array_ray[i * number_of_rays_phi + l].Wavelength, true, true, false);
                                nsteps = 0;
                                accu_pathlength = 0;

                                raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                                J.M[0, 0] = myray.Position.Y.Dv[1];
                                J.M[0, 1] = -myray.Position.X.Dv[1];
                                J.M[1, 0] = -myray.Position.Y.Dv[0];
                                J.M[1, 1] = myray.Position.X.Dv[0];
                                if (myray.Position.Jacobian_XY != 0)
                                    ds = 1 / myray.Position.Jacobian_XY * J * nt.Tdelta;
                                else
                                    Console.WriteLine("Jacobian is zero - stop Newton Method!");
                            }
                            //needed because loop is exited too early sometimes (hacky)
                            if (target.Z < 0)
                                target.Z = -Math.Sqrt(1 - (target.X * target.X + target.Y * target.Y));
                            else
                                target.Z = Math.Sqrt(1 - (target.X * target.X + target.Y * target.Y));
                            // Final rebuild from the last Newton target, for the same reason as
                            // after the Runge-Kutta loop.
                            Difvar.reset();
                            myray = new Ray(array_ray[i * number_of_rays_phi + l].Startposition, target, array_ray[i * number_of_rays_phi + l].Startflux, array_ray[i * number_of_rays_phi + l].Wavelength, true, true, false);
                            nsteps = 0;
                            accu_pathlength = 0;
                            raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);


                            // nsteps here is the count left by the final retrace only, since it is
                            // zeroed before every trace.
                            Print("On det: nSteps =  " + nsteps);
                            Print("On det: direction = " + myray.Direction.ToString());
                            Print("On det: Irradiance = " + myray.CalculateIrradiance_AB(Parametrisation.DirectionCosines));
                            Print("After Newton: position = " + myray);

                            //compare rays whether they end up on same pixel
                            if ((myray.Position.Z.V == z_det) && (((Vector)myray.Position - array_pixel[k + j * ny]).Length < eps2))
                            {
                                // same_direction stays true only if no start direction already
                                // recorded for this pixel lies within eps = 0.1 of this ray's. The
                                // first hit always passes, because the scan does not run when m =
                                // 0.
                                bool same_direction = true;
                                for (int n = 0; n < m; n++)
                                {
                                    if (((Vector)(startdirection[n] - myray.Startdirection)).Length < eps)
                                    {
                                        same_direction = false;
                                        break;
                                    }
                                }
                                Print("newdirection = " + same_direction);
                                if (same_direction)
                                {
                                    // Records and sums a new direction: two seeds that converge to
                                    // start directions 0.05 apart count once, ones 0.2 apart count
                                    // twice.
                                    startdirection[m] = myray.Startdirection;
                                    m++;
                                    // Each accepted hit adds its direction-cosine irradiance
                                    // unweighted, unlike the angle and stereographic weights used
                                    // in Examples 2 to 5.
                                    array_irradiance[k + j * ny] += (double)myray.CalculateIrradiance_AB(Parametrisation.DirectionCosines);
                                }
                            }
                        }
                    }

                    // delta = x^2 + y^2 of the pixel centre; at the corner (-1.1, -1.1) it is
                    // 2.42.
                    double delta = (array_pixel[k + j * ny].X * array_pixel[k + j * ny].X) + (array_pixel[k + j * ny].Y * array_pixel[k + j * ny].Y);
                    // Closed-form reference 1 / d^2 with d = delta / (2R) + R / 2, the distance
                    // from (0, 0, R/2) to the point of the paraboloid z = r^2 / (2R) at r^2 =
                    // delta. With R = -2 the centre pixel has d = -1 and value 1; the corner pixel
                    // has d = -0.605 - 1 = -1.605 and value ≈ 0.388.
                    array_irradiance_theoretical[k + j * ny] = 1 / ((1 / (2 * R) * delta + R / 2) * (1 / (2 * R) * delta + R / 2));


                    // Build distribution from points / (x,y,I) triplets: Fill points one by one in Point3dContainer
                    // First: Reduce dimensionality by integrating/summing along u <=> below/above plane
                    zy_container.Feed(array_pixel[k + j * ny], array_irradiance[k + j * ny]);  // y , z ,I(x,y) 
                    // The pixel point is fed with the theoretical value; both containers receive
                    // the same pixel positions in the same order.
                    xy_container.Feed(array_pixel[k + j * ny], array_irradiance_theoretical[k + j * ny]);

                    // Called once per pixel, after the seeds' stored results have been used for
                    // this pixel.
                    raytracer.Clear();
                }
            }

            // Calculate Irradiance
            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);


            // Window edges lie half a pixel outside the outer pixel centres, -1.1 - 0.0355 ≈
            // -1.1355 to 1.1355 in both x and y. array_pixel[nx * ny - 1] is the last pixel
            // filled, the (+1.1, +1.1) corner.
            xy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));
            zy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));

            // Generate distribution from grid of zy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib = zy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib.Export(plotparams.Scale, "parabolic.bmp", DistributionOutputFormat.do24bitColor);
            // The traced map goes to parabolic.bmp and parabolic.din, with resolution argument nx
            // = 32 matching the pixel grid.
            distrib.Export(plotparams.Scale, "parabolic.din", DistributionOutputFormat.do24bitColor);

            // Generate distribution from grid of xy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib2 = xy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.bmp", DistributionOutputFormat.do24bitColor);
            // Examples 1 to 6 all write the same parabolic_theoretical file names, so only the
            // latest run's reference map stays on disk.
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.din", DistributionOutputFormat.do24bitColor);

            // Printed in storage order j + i * ny, the order the pixels were filled, with a blank
            // line between columns.
            for (int i = 0; i < nx; i++)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    System.Console.WriteLine("Irradiance = " + array_irradiance[j + i * ny]);
                    System.Console.WriteLine("Irradiance_theoretical = " + array_irradiance_theoretical[j + i * ny]);
                }
            }
        }

        /// <summary>
        /// Like Example1, but the search variables are the angles themselves. Seeds are built from
        /// Difvar theta and phi, the stepper works on (theta, phi) in radians, and each rebuilt ray
        /// restarts from (0, 0, R/2) with flux 1.0. There is no Newton phase, and each accepted hit
        /// is weighted by |sin(theta) cos(theta)| taken from its start direction.
        /// </summary>
        public static void Example2()
        {
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);

            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);

            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            Ray[] array_ray = new Ray[number_of_rays_theta * number_of_rays_phi];
            int nsteps = 0;
            Difvar accu_pathlength = 0;
            // Same pixel spacing as Example1, ≈ 0.0710 in both directions.
            double dx = -2 * x / (nx - 1);
            double dy = -2 * y / (ny - 1);
            // linear parametrisation of theta
            double h = (theta_max - theta_0) / number_of_rays_theta;


            Vector[] array_pixel = new Vector[nx * ny];
            double[] array_irradiance = new double[nx * ny];
            double[] array_irradiance_theoretical = new double[nx * ny];

            /* DataStructures for plotting: Point3dContainer and Box */
            Point3dContainer zy_container = new Point3dContainer();      // auxiliary
            Point3dContainer xy_container = new Point3dContainer();      // for XY plane

            Vector target = new Vector();
            Vector a = new Vector();
            Vector ds = new Vector();

            //first define the rays that hit the mirror and are reflected to the detector
            for (int i = 0; i < number_of_rays_theta; i++)
            {
                for (int j = 0; j < number_of_rays_phi; j++)
                {
                    Difvar.reset();
                    // theta = (0 + i * h) * pi / 180 with h ≈ 1.571, so i = 1 gives ≈ 0.0274 rad;
                    // phi is 0 or pi for j = 0 and 1.
                    Difvar theta = new Difvar((theta_0 + i * h) * Math.PI / 180, true);
                    Difvar phi = new Difvar((0 + j * 360 / number_of_rays_phi) * Math.PI / 180, true);
                    Difvar sin_theta = Difvar.Cos(theta);
                    Difvar cos_theta = Difvar.Sin(theta);
                    Difvar sin_phi = Difvar.Cos(phi);
                    Difvar cos_phi = Difvar.Sin(phi);
                    Difvar dir_x = sin_phi * cos_theta;
                    Difvar dir_y = cos_phi * cos_theta;
                    Difvar dir_z = sin_theta;
                    // Seed at (0, 0, R/2) with the Difvar unit direction, flux 1.0 and wavelength
                    // 0.55, traced once and kept for all pixels.
                    array_ray[i * number_of_rays_phi + j] = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                    nsteps = 0;
                    accu_pathlength = 0;
                    raytracer.TraceRay(ref array_ray[i * number_of_rays_phi + j], ref nsteps, ref accu_pathlength, (int)maxSteps);
                    Print("theta " + theta);
                    Print("phi " + phi);
                    Print("On det: position = " + array_ray[i * number_of_rays_phi + j].Position.ToString());
                    Print("On det: direction = " + array_ray[i * number_of_rays_phi + j].Direction.ToString());
                    Print("On det: startdirection = " + array_ray[i * number_of_rays_phi + j].Startdirection.ToString());
                    // The seed's Jacobian, used for the first ds of each pixel's search.
                    Print("On det: Jacobian = " + array_ray[i * number_of_rays_phi + j].Position.Jacobian_XY);
                }
            }

            for (int j = 0; j < nx; j++)
            {
                for (int k = 0; k < ny; k++)
                {
                    // the target is the position on the detector where the outgoing rays are supposed to end up
                    array_pixel[k + j * ny] = new Vector(VectorType.POINT, x + j * dx, y + k * dy, z_det);
                    Print("pixel = " + array_pixel[k + j * ny].ToString());
                    array_irradiance[k + j * ny] = 0;

                    //each pixel on the detector should be hit by the outgoing ray
                    //because multiple incoming rays can end up at the same position on the detector
                    //all outgoing rays that hit the same pixel have to be investigated
                    //an additional loop m is needed therefore
                    //it is initialized with zero to ensure, that only rays which end at the same position are found
                    //by specified variance
                    Vector[] startdirection = new Vector[number_of_rays_theta * number_of_rays_phi];
                    int m = 0;
                    for (int i = 0; i < number_of_rays_theta; i++)
                    {
                        for (int l = 0; l < number_of_rays_phi; l++)
                        {
                            // The angles are rebuilt for every pixel only to form the stepper's
                            // start vector (theta.V, phi.V, 1, 0); the other Difvar locals are
                            // declared here and filled inside the loop or the final rebuild.
                            Difvar.reset();
                            Difvar theta = new Difvar((theta_0 + i * h) * Math.PI / 180, true);
                            Difvar phi = new Difvar((0 + l * 360 / number_of_rays_phi) * Math.PI / 180, true);
                            Difvar sin_theta, cos_theta, sin_phi, cos_phi, dir_x, dir_y, dir_z;

                            // Unlike Example1 the start vector is the parameter pair, not a
                            // direction, so target.X and target.Y come back as theta and phi in
                            // radians.
                            RungeKutta rk = new RungeKutta(array_ray[i * number_of_rays_phi + l].Position, array_pixel[k + j * ny], rungekutta_steps, new Vector(theta.V, phi.V, 1, 0));
                            Ray myray = array_ray[i * number_of_rays_phi + l];
                            Matrix J = new Matrix();

                            J.M[0, 0] = myray.Position.Y.Dv[1];
                            J.M[0, 1] = -myray.Position.X.Dv[1];
                            J.M[1, 0] = -myray.Position.Y.Dv[0];
                            J.M[1, 1] = myray.Position.X.Dv[0];

                            if (myray.Position.Jacobian_XY != 0)
                                ds = 1 / myray.Position.Jacobian_XY * J * (Vector)(array_pixel[k + j * ny] - (Vector)array_ray[i * number_of_rays_phi + l].Position);
                            else
                                Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            // Same exact-plane and DONE guard as Example1.
                            while ((myray.Position.Z.V == array_pixel[k + j * ny].Z) && (rk.Step(ds, ref a, ref target) != RungeKuttaStatus.DONE))
                            {
                                Difvar.reset();
                                // target.X and target.Y become the new differentiable theta and
                                // phi, and the direction is recomputed as for the seeds, so it is
                                // a unit vector without the z repair Example1 needs.
                                theta = new Difvar(target.X, true);
                                phi = new Difvar(target.Y, true);
                                sin_theta = Difvar.Cos(theta);
                                cos_theta = Difvar.Sin(theta);
                                sin_phi = Difvar.Cos(phi);
                                cos_phi = Difvar.Sin(phi);
                                dir_x = sin_phi * cos_theta;
                                dir_y = cos_phi * cos_theta;
                                dir_z = sin_theta;

                                // The search ray restarts from the fixed origin (0, 0, R/2) with
                                // flux 1.0 and wavelength 0.55, the values the seeds were built
                                // with.
                                myray = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                                nsteps = 0;
                                accu_pathlength = 0;

                                raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                                // J is rebuilt from this ray's derivatives with respect to theta
                                // and phi, the two Difvar inputs created just before it.
                                J.M[0, 0] = myray.Position.Y.Dv[1];
                                J.M[0, 1] = -myray.Position.X.Dv[1];
                                J.M[1, 0] = -myray.Position.Y.Dv[0];
                                J.M[1, 1] = myray.Position.X.Dv[0];
                                if (myray.Position.Jacobian_XY != 0)
                                    ds = 1 / myray.Position.Jacobian_XY * J * (Vector)(array_pixel[k + j * ny] - (Vector)array_ray[i * number_of_rays_phi + l].Position);
                                else
                                    Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            }

                            //needed because loop is exited too early sometimes (hacky)
                            Difvar.reset();
                            // Rebuild from the final target, needed when Step wrote a target and
                            // returned DONE without a trace of it.
                            theta = new Difvar(target.X, true);
                            phi = new Difvar(target.Y, true);
                            sin_theta = Difvar.Cos(theta);
                            cos_theta = Difvar.Sin(theta);
                            sin_phi = Difvar.Cos(phi);
                            cos_phi = Difvar.Sin(phi);
                            dir_x = sin_phi * cos_theta;
                            dir_y = cos_phi * cos_theta;
                            dir_z = sin_theta;

                            myray = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                            nsteps = 0;
                            accu_pathlength = 0;
                            // This retrace is the ray that is tested against the pixel below.
                            raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);
                            Print("On det: position = " + myray.Position.ToString());
                            Print("On det: startdirection = " + myray.Startdirection.ToString());

                            //compare rays whether they end up on same pixel
                            if ((myray.Position.Z.V == z_det) && (((Vector)myray.Position - array_pixel[k + j * ny]).Length < eps2))
                            {
                                // Duplicate check against this pixel's accepted start directions
                                // with tolerance eps, as in Example1.
                                bool same_direction = true;
                                for (int n = 0; n < m; n++)
                                {
                                    if (((Vector)(startdirection[n] - myray.Startdirection)).Length < eps)
                                    {
                                        same_direction = false;
                                        break;
                                    }
                                }
                                Print("newdirection = " + same_direction);
                                if (same_direction)
                                {
                                    startdirection[m] = myray.Startdirection;
                                    m++;

                                    // For a unit start direction sqrt(X^2 + Y^2) is sin(theta), so
                                    // the weight |sin(theta) cos(theta)| matches the second
                                    // conversion in Example000; at theta = 45 degrees it is 0.5.
                                    double polar_direction_norm = Math.Sqrt(myray.Startdirection.X * myray.Startdirection.X + myray.Startdirection.Y * myray.Startdirection.Y);
                                    array_irradiance[k + j * ny] += (double)myray.CalculateIrradiance_AB(Parametrisation.DirectionCosines) * Math.Abs(polar_direction_norm * myray.Startdirection.Z);
                                }
                            }
                        }
                    }

                    double delta = (array_pixel[k + j * ny].X * array_pixel[k + j * ny].X) + (array_pixel[k + j * ny].Y * array_pixel[k + j * ny].Y);
                    // Same closed-form reference as Example1.
                    array_irradiance_theoretical[k + j * ny] = 1 / ((1 / (2 * R) * delta + R / 2) * (1 / (2 * R) * delta + R / 2));


                    // Build distribution from points / (x,y,I) triplets: Fill points one by one in Point3dContainer
                    // First: Reduce dimensionality by integrating/summing along u <=> below/above plane
                    zy_container.Feed(array_pixel[k + j * ny], array_irradiance[k + j * ny]);  // y , z ,I(x,y) 
                    xy_container.Feed(array_pixel[k + j * ny], array_irradiance_theoretical[k + j * ny]);

                    // Once per pixel, after both containers are fed.
                    raytracer.Clear();
                }
            }

            // Calculate Irradiance
            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Point3dContainer contains all data firstly in a vector format. Grid structure is generated afterwards
            xy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));
            zy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));

            // Generate distribution from grid of zy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib = zy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib.Export(plotparams.Scale, "parabolic2.bmp", DistributionOutputFormat.do24bitColor);
            // Output files parabolic2.bmp and parabolic2.din.
            distrib.Export(plotparams.Scale, "parabolic2.din", DistributionOutputFormat.do24bitColor);

            // Generate distribution from grid of xy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib2 = xy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.bmp", DistributionOutputFormat.do24bitColor);
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.din", DistributionOutputFormat.do24bitColor);

            for (int i = 0; i < nx; i++)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    System.Console.WriteLine("Irradiance = " + array_irradiance[j + i * ny]);
                    System.Console.WriteLine("Irradiance_theoretical = " + array_irradiance_theoretical[j + i * ny]);
                }
            }
        }

        /// <summary>
        /// Example2's angle-based search followed by a Newton refinement with newton_steps = 2,
        /// whose stepper starts from the (theta, phi) pair left by the Runge-Kutta phase. Results
        /// go to parabolic3.bmp and parabolic3.din.
        /// </summary>
        public static void Example3()
        {
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);

            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);

            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            Ray[] array_ray = new Ray[number_of_rays_theta * number_of_rays_phi];
            int nsteps = 0;
            Difvar accu_pathlength = 0;
            double dx = -2 * x / (nx - 1);
            double dy = -2 * y / (ny - 1);
            // linear parametrisation of theta
            double h = (theta_max - theta_0) / number_of_rays_theta;


            Vector[] array_pixel = new Vector[nx * ny];
            double[] array_irradiance = new double[nx * ny];
            double[] array_irradiance_theoretical = new double[nx * ny];

            /* DataStructures for plotting: Point3dContainer and Box */
            Point3dContainer zy_container = new Point3dContainer();      // auxiliary
            Point3dContainer xy_container = new Point3dContainer();      // for XY plane

            Vector target = new Vector();
            Vector a = new Vector();
            Vector ds = new Vector();

            //first define the rays that hit the mirror and are reflected to the detector
            for (int i = 0; i < number_of_rays_theta; i++)
            {
                for (int j = 0; j < number_of_rays_phi; j++)
                {
                    Difvar.reset();
                    Difvar theta = new Difvar((theta_0 + i * h) * Math.PI / 180, true);
                    Difvar phi = new Difvar((0 + j * 360 / number_of_rays_phi) * Math.PI / 180, true);
                    Difvar sin_theta = Difvar.Cos(theta);
                    Difvar cos_theta = Difvar.Sin(theta);
                    Difvar sin_phi = Difvar.Cos(phi);
                    Difvar cos_phi = Difvar.Sin(phi);
                    Difvar dir_x = sin_phi * cos_theta;
                    Difvar dir_y = cos_phi * cos_theta;
                    Difvar dir_z = sin_theta;
                    array_ray[i * number_of_rays_phi + j] = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                    nsteps = 0;
                    accu_pathlength = 0;
                    raytracer.TraceRay(ref array_ray[i * number_of_rays_phi + j], ref nsteps, ref accu_pathlength, (int)maxSteps);
                    Print("theta " + theta);
                    Print("phi " + phi);
                    Print("On det: position = " + array_ray[i * number_of_rays_phi + j].Position.ToString());
                    Print("On det: direction = " + array_ray[i * number_of_rays_phi + j].Direction.ToString());
                    Print("On det: startdirection = " + array_ray[i * number_of_rays_phi + j].Startdirection.ToString());
                    Print("On det: Jacobian = " + array_ray[i * number_of_rays_phi + j].Position.Jacobian_XY);
                }
            }

            for (int j = 0; j < nx; j++)
            {
                for (int k = 0; k < ny; k++)
                {
                    // the target is the position on the detector where the outgoing rays are supposed to end up
                    array_pixel[k + j * ny] = new Vector(VectorType.POINT, x + j * dx, y + k * dy, z_det);
                    Print("pixel = " + array_pixel[k + j * ny].ToString());
                    array_irradiance[k + j * ny] = 0;

                    //each pixel on the detector should be hit by the outgoing ray
                    //because multiple incoming rays can end up at the same position on the detector
                    //all outgoing rays that hit the same pixel have to be investigated
                    //an additional loop m is needed therefore
                    //it is initialized with zero to ensure, that only rays which end at the same position are found
                    //by specified variance
                    Vector[] startdirection = new Vector[number_of_rays_theta * number_of_rays_phi];
                    int m = 0;
                    for (int i = 0; i < number_of_rays_theta; i++)
                    {
                        for (int l = 0; l < number_of_rays_phi; l++)
                        {
                            Difvar.reset();
                            Difvar theta = new Difvar((theta_0 + i * h) * Math.PI / 180, true);
                            Difvar phi = new Difvar((0 + l * 360 / number_of_rays_phi) * Math.PI / 180, true);
                            Difvar sin_theta, cos_theta, sin_phi, cos_phi, dir_x, dir_y, dir_z;

                            // Runge-Kutta start vector is the seed's (theta, phi) pair, as in
                            // Example2.
                            RungeKutta rk = new RungeKutta(array_ray[i * number_of_rays_phi + l].Position, array_pixel[k + j * ny], rungekutta_steps, new Vector(theta.V, phi.V, 1, 0));
                            Ray myray = array_ray[i * number_of_rays_phi + l];
                            Matrix J = new Matrix();

                            J.M[0, 0] = myray.Position.Y.Dv[1];
                            J.M[0, 1] = -myray.Position.X.Dv[1];
                            J.M[1, 0] = -myray.Position.Y.Dv[0];
                            J.M[1, 1] = myray.Position.X.Dv[0];

                            if (myray.Position.Jacobian_XY != 0)
                                ds = 1 / myray.Position.Jacobian_XY * J * (Vector)(array_pixel[k + j * ny] - (Vector)array_ray[i * number_of_rays_phi + l].Position);
                            else
                                Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            // Runge-Kutta phase identical to Example2.
                            while ((myray.Position.Z.V == array_pixel[k + j * ny].Z) && (rk.Step(ds, ref a, ref target) != RungeKuttaStatus.DONE))
                            {
                                Difvar.reset();
                                theta = new Difvar(target.X, true);
                                phi = new Difvar(target.Y, true);
                                sin_theta = Difvar.Cos(theta);
                                cos_theta = Difvar.Sin(theta);
                                sin_phi = Difvar.Cos(phi);
                                cos_phi = Difvar.Sin(phi);
                                dir_x = sin_phi * cos_theta;
                                dir_y = cos_phi * cos_theta;
                                dir_z = sin_theta;
                                
                                // Search rays always restart from (0, 0, R/2) with flux 1.0 and
                                // wavelength 0.55.
                                myray = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                                nsteps = 0;
                                accu_pathlength = 0;

                                raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                                J.M[0, 0] = myray.Position.Y.Dv[1];
                                J.M[0, 1] = -myray.Position.X.Dv[1];
                                J.M[1, 0] = -myray.Position.Y.Dv[0];
                                J.M[1, 1] = myray.Position.X.Dv[0];
                                if (myray.Position.Jacobian_XY != 0)
                                    ds = 1 / myray.Position.Jacobian_XY * J * (Vector)(array_pixel[k + j * ny] - (Vector)array_ray[i * number_of_rays_phi + l].Position);
                                else
                                    Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            }

                            //needed because loop is exited too early sometimes (hacky)
                            Difvar.reset();
                            theta = new Difvar(target.X, true);
                            phi = new Difvar(target.Y, true);
                            sin_theta = Difvar.Cos(theta);
                            cos_theta = Difvar.Sin(theta);
                            sin_phi = Difvar.Cos(phi);
                            cos_phi = Difvar.Sin(phi);
                            dir_x = sin_phi * cos_theta;
                            dir_y = cos_phi * cos_theta;
                            dir_z = sin_theta;
                            
                            // Retrace from the last Runge-Kutta target so the Newton phase starts
                            // from a ray whose arrival matches those parameters.
                            myray = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                            nsteps = 0;
                            accu_pathlength = 0;
                            raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);
                            Print("Before Newton: position = " + myray.Position.ToString());
                            // Newton receives (theta.V, phi.V, 1, 0), here the angles rebuilt from
                            // the Runge-Kutta target rather than the seed's.
                            Newton nt = new Newton(myray.Position, array_pixel[k + j * ny], newton_steps, new Vector(theta.V, phi.V, 1, 0));

                            J.M[0, 0] = myray.Position.Y.Dv[1];
                            J.M[0, 1] = -myray.Position.X.Dv[1];
                            J.M[1, 0] = -myray.Position.Y.Dv[0];
                            J.M[1, 1] = myray.Position.X.Dv[0];
                            if (myray.Position.Jacobian_XY != 0)
                                ds = 1 / myray.Position.Jacobian_XY * J * nt.Tdelta;
                            else
                                Console.WriteLine("Jacobian is zero - stop Newton Method!");
                            // Newton loop with the same exact-plane guard; ds uses nt.Tdelta
                            // instead of the pixel offset.
                            while ((myray.Position.Z.V == array_pixel[k + j * ny].Z) && (nt.Step(ds, ref a, ref target) != NewtonStatus.DONE))
                            {
                                Difvar.reset();
                                theta = new Difvar(target.X, true);
                                phi = new Difvar(target.Y, true);
                                sin_theta = Difvar.Cos(theta);
                                cos_theta = Difvar.Sin(theta);
                                sin_phi = Difvar.Cos(phi);
                                cos_phi = Difvar.Sin(phi);
                                dir_x = sin_phi * cos_theta;
                                dir_y = cos_phi * cos_theta;
                                dir_z = sin_theta;

                                // Rebuilt from the Newton target angles in the same way.
                                myray = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                                nsteps = 0;
                                accu_pathlength = 0;

                                raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                                J.M[0, 0] = myray.Position.Y.Dv[1];
                                J.M[0, 1] = -myray.Position.X.Dv[1];
                                J.M[1, 0] = -myray.Position.Y.Dv[0];
                                J.M[1, 1] = myray.Position.X.Dv[0];
                                if (myray.Position.Jacobian_XY != 0)
                                    ds = 1 / myray.Position.Jacobian_XY * J * nt.Tdelta;
                                else
                                    Console.WriteLine("Jacobian is zero - stop Newton Method!");
                            }
                            //needed because loop is exited too early sometimes (hacky)
                            Difvar.reset();
                            theta = new Difvar(target.X, true);
                            phi = new Difvar(target.Y, true);
                            sin_theta = Difvar.Cos(theta);
                            cos_theta = Difvar.Sin(theta);
                            sin_phi = Difvar.Cos(phi);
                            cos_phi = Difvar.Sin(phi);
                            dir_x = sin_phi * cos_theta;
                            dir_y = cos_phi * cos_theta;
                            dir_z = sin_theta;
                            
                            // Final retrace from the last Newton target; this ray is the one
                            // tested and counted.
                            myray = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                            nsteps = 0;
                            accu_pathlength = 0;
                            raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);


                            Print("On det: startdirection = " + myray.Startdirection.ToString());
                            Print("After Newton: position = " + myray);

                            //compare rays whether they end up on same pixel
                            if ((myray.Position.Z.V == z_det) && (((Vector)myray.Position - array_pixel[k + j * ny]).Length < eps2))
                            {
                                bool same_direction = true;
                                for (int n = 0; n < m; n++)
                                {
                                    if (((Vector)(startdirection[n] - myray.Startdirection)).Length < eps)
                                    {
                                        same_direction = false;
                                        break;
                                    }
                                }
                                Print("newdirection = " + same_direction);
                                if (same_direction)
                                {
                                    startdirection[m] = myray.Startdirection;
                                    m++;

                                    double polar_direction_norm = Math.Sqrt(myray.Startdirection.X * myray.Startdirection.X + myray.Startdirection.Y * myray.Startdirection.Y);
                                    // Same |sin(theta) cos(theta)| weight as Example2.
                                    array_irradiance[k + j * ny] += (double)myray.CalculateIrradiance_AB(Parametrisation.DirectionCosines) * Math.Abs(polar_direction_norm * myray.Startdirection.Z);
                                }
                            }
                        }
                    }

                    double delta = (array_pixel[k + j * ny].X * array_pixel[k + j * ny].X) + (array_pixel[k + j * ny].Y * array_pixel[k + j * ny].Y);
                    // Closed-form reference, ≈ 0.388 at the corners and 1 at the centre.
                    array_irradiance_theoretical[k + j * ny] = 1 / ((1 / (2 * R) * delta + R / 2) * (1 / (2 * R) * delta + R / 2));


                    // Build distribution from points / (x,y,I) triplets: Fill points one by one in Point3dContainer
                    // First: Reduce dimensionality by integrating/summing along u <=> below/above plane
                    zy_container.Feed(array_pixel[k + j * ny], array_irradiance[k + j * ny]);  // y , z ,I(x,y) 
                    xy_container.Feed(array_pixel[k + j * ny], array_irradiance_theoretical[k + j * ny]);

                    raytracer.Clear();
                }
            }

            // Calculate Irradiance
            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Point3dContainer contains all data firstly in a vector format. Grid structure is generated afterwards
            xy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));
            zy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));

            // Generate distribution from grid of zy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib = zy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib.Export(plotparams.Scale, "parabolic3.bmp", DistributionOutputFormat.do24bitColor);
            // Output files parabolic3.bmp and parabolic3.din.
            distrib.Export(plotparams.Scale, "parabolic3.din", DistributionOutputFormat.do24bitColor);

            // Generate distribution from grid of xy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib2 = xy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.bmp", DistributionOutputFormat.do24bitColor);
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.din", DistributionOutputFormat.do24bitColor);

            for (int i = 0; i < nx; i++)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    System.Console.WriteLine("Irradiance = " + array_irradiance[j + i * ny]);
                    System.Console.WriteLine("Irradiance_theoretical = " + array_irradiance_theoretical[j + i * ny]);
                }
            }
        }

        /// <summary>
        /// Search in stereographic coordinates (u, v): seeds at u, v ∈ {0, 1}, rebuilt rays use the
        /// inverse projection of Example0000, and accepted hits are weighted by |Startdirection.Z|
        /// (1 + Z)^2 / 4. Runge-Kutta only; results go to parabolic4.bmp and parabolic4.din.
        /// </summary>
        public static void Example4()
        {
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);

            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);

            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            // Seed count is number_of_rays_u * number_of_rays_v = 4, indexed i * number_of_rays_v
            // + j.
            Ray[] array_ray = new Ray[number_of_rays_u * number_of_rays_v];
            int nsteps = 0;
            Difvar accu_pathlength = 0;
            double dx = -2 * x / (nx - 1);
            double dy = -2 * y / (ny - 1);
            // du = (2 - 0) / 2 = 1 and likewise dv = 1, so the seeds are u, v ∈ {0, 1}; u_max and
            // v_max are not reached.
            double du = (u_max - u_0) / number_of_rays_u;
            double dv = (v_max - v_0) / number_of_rays_v;


            Vector[] array_pixel = new Vector[nx * ny];
            double[] array_irradiance = new double[nx * ny];
            double[] array_irradiance_theoretical = new double[nx * ny];

            /* DataStructures for plotting: Point3dContainer and Box */
            Point3dContainer zy_container = new Point3dContainer();      // auxiliary
            Point3dContainer xy_container = new Point3dContainer();      // for XY plane

            Vector target = new Vector();
            Vector a = new Vector();
            Vector ds = new Vector();

            //first define the rays that hit the mirror and are reflected to the detector
            for (int i = 0; i < number_of_rays_u; i++)
            {
                for (int j = 0; j < number_of_rays_v; j++)
                {
                    Difvar.reset();
                    Difvar u = new Difvar(u_0 + i * du, true);
                    Difvar v = new Difvar(v_0 + j * dv, true);
                    Difvar w2 = u * u + v * v;
                    Difvar div = 1 + 0.25 * w2;
                    // For u = 1, v = 0: w2 = 1, div = 1.25 and the direction is (0.8, 0, 0.6); u =
                    // v = 0 gives (0, 0, 1) straight along +z.
                    Difvar dir_x = u / div;
                    Difvar dir_y = v / div;
                    Difvar dir_z = (1 - 0.25 * w2) / div;
                    // Seed from (0, 0, R/2) with flux 1.0 and wavelength 0.55, traced once for all
                    // pixels.
                    array_ray[i * number_of_rays_v + j] = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                    nsteps = 0;
                    accu_pathlength = 0;
                    raytracer.TraceRay(ref array_ray[i * number_of_rays_v + j], ref nsteps, ref accu_pathlength, (int)maxSteps);
                    Print("u " + u);
                    Print("v " + v);
                    Print("On det: position = " + array_ray[i * number_of_rays_v + j].Position.ToString());
                    Print("On det: direction = " + array_ray[i * number_of_rays_v + j].Direction.ToString());
                    Print("On det: startdirection = " + array_ray[i * number_of_rays_v + j].Startdirection.ToString());
                    Print("On det: Jacobian = " + array_ray[i * number_of_rays_v + j].Position.Jacobian_XY);
                }
            }

            for (int j = 0; j < nx; j++)
            {
                for (int k = 0; k < ny; k++)
                {
                    array_pixel[k + j * ny] = new Vector(VectorType.POINT, x + j * dx, y + k * dy, z_det);
                    Print("pixel = " + array_pixel[k + j * ny].ToString());
                    array_irradiance[k + j * ny] = 0;

                    //each pixel on the detector should be hit by the outgoing ray
                    //because multiple incoming rays can end up at the same position on the detector
                    //all outgoing rays that hit the same pixel have to be investigated
                    //an additional loop m is needed therefore
                    //it is initialized with zero to ensure, that only rays which end at the same position are found
                    //by specified variance
                    Vector[] startdirection = new Vector[number_of_rays_u * number_of_rays_v];
                    int m = 0;
                    for (int i = 0; i < number_of_rays_u; i++)
                    {
                        for (int l = 0; l < number_of_rays_v; l++)
                        {
                            Difvar.reset();
                            Difvar u = new Difvar(u_0 + i * du, true);
                            Difvar v = new Difvar(v_0 + l * dv, true);
                            // Stepper start vector is (u, v, 1, 0), so target.X and target.Y
                            // return as the new u and v.
                            RungeKutta rk = new RungeKutta(array_ray[i * number_of_rays_v + l].Position, array_pixel[k + j * ny], rungekutta_steps, new Vector(u.V, v.V, 1, 0));
                            Ray myray = array_ray[i * number_of_rays_v + l];
                            Matrix J = new Matrix();

                            J.M[0, 0] = myray.Position.Y.Dv[1];
                            J.M[0, 1] = -myray.Position.X.Dv[1];
                            J.M[1, 0] = -myray.Position.Y.Dv[0];
                            J.M[1, 1] = myray.Position.X.Dv[0];

                            if (myray.Position.Jacobian_XY != 0)
                                ds = 1 / myray.Position.Jacobian_XY * J * (Vector)(array_pixel[k + j * ny] - (Vector)array_ray[i * number_of_rays_v + l].Position);
                            else
                                Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            // Same exact-plane and DONE guard as the earlier searches.
                            while ((myray.Position.Z.V == array_pixel[k + j * ny].Z) && (rk.Step(ds, ref a, ref target) != RungeKuttaStatus.DONE))
                            {
                                //paraxial approximation was used as start direction
                                //thus, the direction of rays has to be recalculated with new z-component
                                Difvar.reset();
                                // New u and v from target, mapped to a unit direction as for the
                                // seeds; w2, div and dir_* declared here are scoped to this loop
                                // body.
                                u = new Difvar(target.X, true);
                                v = new Difvar(target.Y, true);
                                Difvar w2 = u * u + v * v;
                                Difvar div = 1 + 0.25 * w2;
                                Difvar dir_x = u / div;
                                Difvar dir_y = v / div;
                                Difvar dir_z = (1 - 0.25 * w2) / div;
                                // The rebuilt ray again starts at the fixed origin, not at the
                                // seed's stored start position.
                                myray = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                                nsteps = 0;
                                accu_pathlength = 0;

                                raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                                J.M[0, 0] = myray.Position.Y.Dv[1];
                                J.M[0, 1] = -myray.Position.X.Dv[1];
                                J.M[1, 0] = -myray.Position.Y.Dv[0];
                                J.M[1, 1] = myray.Position.X.Dv[0];
                                if (myray.Position.Jacobian_XY != 0)
                                    ds = 1 / myray.Position.Jacobian_XY * J * (Vector)(array_pixel[k + j * ny] - (Vector)array_ray[i * number_of_rays_v + l].Position);
                                else
                                    Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            }

                            Difvar.reset();
                            u = new Difvar(target.X, true);
                            v = new Difvar(target.Y, true);
                            // Trailing underscores: C# rejects a local in this enclosing block
                            // with the same name as one declared in the nested while body, even
                            // though the nested one has gone out of scope.
                            Difvar w2_ = u * u + v * v;
                            Difvar div_ = 1 + 0.25 * w2_;
                            Difvar dir_x_ = u / div_;
                            Difvar dir_y_ = v / div_;
                            Difvar dir_z_ = (1 - 0.25 * w2_) / div_;
                            // Final retrace from the last target, covering the case where Step
                            // returned DONE after writing it.
                            myray = new Ray(0, 0, 0.5 * R, dir_x_, dir_y_, dir_z_, 1.0, 0.55, true);
                            nsteps = 0;
                            accu_pathlength = 0;
                            raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);


                            Print("On det: position = " + myray.Position.ToString());
                            Print("On det: startdirection = " + myray.Startdirection.ToString());

                            //compare rays whether they end up on same pixel
                            if ((myray.Position.Z.V == z_det) && (((Vector)myray.Position - array_pixel[k + j * ny]).Length < eps2))
                            {
                                // Duplicate check with tolerance eps = 0.1 against this pixel's
                                // accepted start directions.
                                bool same_direction = true;
                                for (int n = 0; n < m; n++)
                                {
                                    if (((Vector)(startdirection[n] - myray.Startdirection)).Length < eps)
                                    {
                                        same_direction = false;
                                        break;
                                    }
                                }
                                Print("newdirection = " + same_direction);
                                if (same_direction)
                                {
                                    startdirection[m] = myray.Startdirection;
                                    m++;
                                    // (1 + Z)^2 / 4 equals 1 / div^2, because Z = (1 - w2/4) / div
                                    // gives 1 + Z = 2 / div. For u = 1, v = 0, Z = 0.6 and both
                                    // sides are 0.64.
                                    double jacobian = (1 + myray.Startdirection.Z) * (1 + myray.Startdirection.Z) / 4;
                                    // Contribution = direction-cosine irradiance × |Z| × 1 /
                                    // div^2, the stereographic counterpart of Example2's angular
                                    // weight.
                                    array_irradiance[k + j * ny] += (double)myray.CalculateIrradiance_AB(Parametrisation.DirectionCosines) * Math.Abs(myray.Startdirection.Z) * jacobian;
                                }
                            }
                        }
                    }

                    double delta = (array_pixel[k + j * ny].X * array_pixel[k + j * ny].X) + (array_pixel[k + j * ny].Y * array_pixel[k + j * ny].Y);
                    // Closed-form reference as in Example1.
                    array_irradiance_theoretical[k + j * ny] = 1 / ((1 / (2 * R) * delta + R / 2) * (1 / (2 * R) * delta + R / 2));


                    // Build distribution from points / (x,y,I) triplets: Fill points one by one in Point3dContainer
                    // First: Reduce dimensionality by integrating/summing along u <=> below/above plane
                    zy_container.Feed(array_pixel[k + j * ny], array_irradiance[k + j * ny]);  // y , z ,I(x,y) 
                    xy_container.Feed(array_pixel[k + j * ny], array_irradiance_theoretical[k + j * ny]);

                    raytracer.Clear();
                }
            }

            // Calculate Irradiance
            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Point3dContainer contains all data firstly in a vector format. Grid structure is generated afterwards
            xy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));
            zy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));

            // Generate distribution from grid of zy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib = zy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib.Export(plotparams.Scale, "parabolic4.bmp", DistributionOutputFormat.do24bitColor);
            // Output files parabolic4.bmp and parabolic4.din.
            distrib.Export(plotparams.Scale, "parabolic4.din", DistributionOutputFormat.do24bitColor);

            // Generate distribution from grid of xy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib2 = xy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.bmp", DistributionOutputFormat.do24bitColor);
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.din", DistributionOutputFormat.do24bitColor);

            for (int i = 0; i < nx; i++)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    System.Console.WriteLine("Irradiance = " + array_irradiance[j + i * ny]);
                    System.Console.WriteLine("Irradiance_theoretical = " + array_irradiance_theoretical[j + i * ny]);
                }
            }
        }

        /// <summary>
        /// Example4's stereographic search followed by a Newton refinement that starts from the (u,
        /// v) left by the Runge-Kutta phase; same weighting, output in parabolic5.bmp and
        /// parabolic5.din.
        /// </summary>
        public static void Example5()
        {
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);

            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);

            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            Ray[] array_ray = new Ray[number_of_rays_u * number_of_rays_v];
            int nsteps = 0;
            Difvar accu_pathlength = 0;
            double dx = -2 * x / (nx - 1);
            double dy = -2 * y / (ny - 1);
            double du = (u_max - u_0) / number_of_rays_u;
            double dv = (v_max - v_0) / number_of_rays_v;


            Vector[] array_pixel = new Vector[nx * ny];
            double[] array_irradiance = new double[nx * ny];
            double[] array_irradiance_theoretical = new double[nx * ny];

            /* DataStructures for plotting: Point3dContainer and Box */
            Point3dContainer zy_container = new Point3dContainer();      // auxiliary
            Point3dContainer xy_container = new Point3dContainer();      // for XY plane

            Vector target = new Vector();
            Vector a = new Vector();
            Vector ds = new Vector();

            //first define the rays that hit the mirror and are reflected to the detector
            for (int i = 0; i < number_of_rays_u; i++)
            {
                for (int j = 0; j < number_of_rays_v; j++)
                {
                    Difvar.reset();
                    Difvar u = new Difvar(u_0 + i * du, true);
                    Difvar v = new Difvar(v_0 + j * dv, true);
                    Difvar w2 = u * u + v * v;
                    Difvar div = 1 + 0.25 * w2;
                    Difvar dir_x = u / div;
                    Difvar dir_y = v / div;
                    Difvar dir_z = (1 - 0.25 * w2) / div;
                    // Seeds built exactly as in Example4.
                    array_ray[i * number_of_rays_v + j] = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                    nsteps = 0;
                    accu_pathlength = 0;
                    raytracer.TraceRay(ref array_ray[i * number_of_rays_v + j], ref nsteps, ref accu_pathlength, (int)maxSteps);
                    Print("u " + u);
                    Print("v " + v);
                    Print("On det: position = " + array_ray[i * number_of_rays_v + j].Position.ToString());
                    Print("On det: direction = " + array_ray[i * number_of_rays_v + j].Direction.ToString());
                    Print("On det: startdirection = " + array_ray[i * number_of_rays_v + j].Startdirection.ToString());
                    Print("On det: Jacobian = " + array_ray[i * number_of_rays_v + j].Position.Jacobian_XY);
                }
            }

            for (int j = 0; j < nx; j++)
            {
                for (int k = 0; k < ny; k++)
                {
                    array_pixel[k + j * ny] = new Vector(VectorType.POINT, x + j * dx, y + k * dy, z_det);
                    Print("pixel = " + array_pixel[k + j * ny].ToString());
                    array_irradiance[k + j * ny] = 0;

                    //each pixel on the detector should be hit by the outgoing ray
                    //because multiple incoming rays can end up at the same position on the detector
                    //all outgoing rays that hit the same pixel have to be investigated
                    //an additional loop m is needed therefore
                    //it is initialized with zero to ensure, that only rays which end at the same position are found
                    //by specified variance
                    Vector[] startdirection = new Vector[number_of_rays_u * number_of_rays_v];
                    int m = 0;
                    for (int i = 0; i < number_of_rays_u; i++)
                    {
                        for (int l = 0; l < number_of_rays_v; l++)
                        {
                            Difvar.reset();
                            Difvar u = new Difvar(u_0 + i * du, true);
                            Difvar v = new Difvar(v_0 + l * dv, true);
                            // Runge-Kutta start vector (u, v, 1, 0) from the seed's coordinates.
                            RungeKutta rk = new RungeKutta(array_ray[i * number_of_rays_v + l].Position, array_pixel[k + j * ny], rungekutta_steps, new Vector(u.V, v.V, 1, 0));
                            Ray myray = array_ray[i * number_of_rays_v + l];
                            Matrix J = new Matrix();

                            J.M[0, 0] = myray.Position.Y.Dv[1];
                            J.M[0, 1] = -myray.Position.X.Dv[1];
                            J.M[1, 0] = -myray.Position.Y.Dv[0];
                            J.M[1, 1] = myray.Position.X.Dv[0];

                            if (myray.Position.Jacobian_XY != 0)
                                ds = 1 / myray.Position.Jacobian_XY * J * (Vector)(array_pixel[k + j * ny] - (Vector)array_ray[i * number_of_rays_v + l].Position);
                            else
                                Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            // Runge-Kutta phase identical to Example4.
                            while ((myray.Position.Z.V == array_pixel[k + j * ny].Z) && (rk.Step(ds, ref a, ref target) != RungeKuttaStatus.DONE))
                            {
                                //paraxial approximation was used as start direction
                                //thus, the direction of rays has to be recalculated with new z-component
                                Difvar.reset();
                                u = new Difvar(target.X, true);
                                v = new Difvar(target.Y, true);
                                Difvar w2 = u * u + v * v;
                                Difvar div = 1 + 0.25 * w2;
                                Difvar dir_x = u / div;
                                Difvar dir_y = v / div;
                                Difvar dir_z = (1 - 0.25 * w2) / div;
                                myray = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                                nsteps = 0;
                                accu_pathlength = 0;

                                raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                                J.M[0, 0] = myray.Position.Y.Dv[1];
                                J.M[0, 1] = -myray.Position.X.Dv[1];
                                J.M[1, 0] = -myray.Position.Y.Dv[0];
                                J.M[1, 1] = myray.Position.X.Dv[0];
                                if (myray.Position.Jacobian_XY != 0)
                                    ds = 1 / myray.Position.Jacobian_XY * J * (Vector)(array_pixel[k + j * ny] - (Vector)array_ray[i * number_of_rays_v + l].Position);
                                else
                                    Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");
                            }

                            Difvar.reset();
                            u = new Difvar(target.X, true);
                            v = new Difvar(target.Y, true);
                            Difvar w2_ = u * u + v * v;
                            Difvar div_ = 1 + 0.25 * w2_;
                            Difvar dir_x_ = u / div_;
                            Difvar dir_y_ = v / div_;
                            Difvar dir_z_ = (1 - 0.25 * w2_) / div_;
                            // Retrace from the Runge-Kutta target so the Newton phase starts from
                            // consistent derivatives.
                            myray = new Ray(0, 0, 0.5 * R, dir_x_, dir_y_, dir_z_, 1.0, 0.55, true);
                            nsteps = 0;
                            accu_pathlength = 0;
                            raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);
                            Print("Before Newton: position = " + myray.Position.ToString());
                            // Newton starts from the (u, v) the Runge-Kutta phase ended with.
                            Newton nt = new Newton(myray.Position, array_pixel[k + j * ny], newton_steps, new Vector(u.V, v.V, 1, 0));
                            
                            J.M[0, 0] = myray.Position.Y.Dv[1];
                            J.M[0, 1] = -myray.Position.X.Dv[1];
                            J.M[1, 0] = -myray.Position.Y.Dv[0];
                            J.M[1, 1] = myray.Position.X.Dv[0];
                            if (myray.Position.Jacobian_XY != 0)
                                ds = 1 / myray.Position.Jacobian_XY * J * nt.Tdelta;
                            else
                                Console.WriteLine("Jacobian is zero - stop Newton Method!");
                            // Newton loop; each pass rebuilds the ray from the new (u, v) target
                            // and recomputes ds from nt.Tdelta.
                            while ((myray.Position.Z.V == array_pixel[k + j * ny].Z) && (nt.Step(ds, ref a, ref target) != NewtonStatus.DONE))
                            {
                                //paraxial approximation was used as start direction
                                //thus, the direction of rays has to be recalculated with new z-component
                                Difvar.reset();
                                u = new Difvar(target.X, true);
                                v = new Difvar(target.Y, true);
                                Difvar w2 = u * u + v * v;
                                Difvar div = 1 + 0.25 * w2;
                                Difvar dir_x = u / div;
                                Difvar dir_y = v / div;
                                Difvar dir_z = (1 - 0.25 * w2) / div;
                                // Same fixed origin, flux and wavelength as every other search
                                // ray.
                                myray = new Ray(0, 0, 0.5 * R, dir_x, dir_y, dir_z, 1.0, 0.55, true);
                                nsteps = 0;
                                accu_pathlength = 0;

                                raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                                J.M[0, 0] = myray.Position.Y.Dv[1];
                                J.M[0, 1] = -myray.Position.X.Dv[1];
                                J.M[1, 0] = -myray.Position.Y.Dv[0];
                                J.M[1, 1] = myray.Position.X.Dv[0];
                                if (myray.Position.Jacobian_XY != 0)
                                    ds = 1 / myray.Position.Jacobian_XY * J * nt.Tdelta;
                                else
                                    Console.WriteLine("Jacobian is zero - stop Newton Method!");
                            }
                            //needed because loop is exited too early sometimes (hacky)
                            Difvar.reset();
                            u = new Difvar(target.X, true);
                            v = new Difvar(target.Y, true);
                            // Double underscores because the single-underscore names are already
                            // declared in this block before the Newton loop.
                            Difvar w2__ = u * u + v * v;
                            Difvar div__ = 1 + 0.25 * w2__;
                            Difvar dir_x__ = u / div__;
                            Difvar dir_y__ = v / div__;
                            Difvar dir_z__ = (1 - 0.25 * w2__) / div__;
                            // Final retrace from the last Newton target; this ray is the one
                            // tested and counted.
                            myray = new Ray(0, 0, 0.5 * R, dir_x__, dir_y__, dir_z__, 1.0, 0.55, true);
                            nsteps = 0;
                            accu_pathlength = 0;
                            raytracer.TraceRay(ref myray, ref nsteps, ref accu_pathlength, (int)maxSteps);


                            Print("On det: startdirection = " + myray.Startdirection.ToString());
                            Print("After Newton: position = " + myray);

                            //compare rays whether they end up on same pixel
                            if ((myray.Position.Z.V == z_det) && (((Vector)myray.Position - array_pixel[k + j * ny]).Length < eps2))
                            {
                                bool same_direction = true;
                                for (int n = 0; n < m; n++)
                                {
                                    if (((Vector)(startdirection[n] - myray.Startdirection)).Length < eps)
                                    {
                                        same_direction = false;
                                        break;
                                    }
                                }
                                Print("newdirection = " + same_direction);
                                if (same_direction)
                                {
                                    startdirection[m] = myray.Startdirection;
                                    m++;
                                    double jacobian = (1 + myray.Startdirection.Z) * (1 + myray.Startdirection.Z) / 4;
                                    // Same (1 + Z)^2 / 4 weighting as Example4.
                                    array_irradiance[k + j * ny] += (double)myray.CalculateIrradiance_AB(Parametrisation.DirectionCosines) * Math.Abs(myray.Startdirection.Z) * jacobian;
                                }
                            }
                        }
                    }

                    double delta = (array_pixel[k + j * ny].X * array_pixel[k + j * ny].X) + (array_pixel[k + j * ny].Y * array_pixel[k + j * ny].Y);
                    // Closed-form reference as in Example1.
                    array_irradiance_theoretical[k + j * ny] = 1 / ((1 / (2 * R) * delta + R / 2) * (1 / (2 * R) * delta + R / 2));


                    // Build distribution from points / (x,y,I) triplets: Fill points one by one in Point3dContainer
                    // First: Reduce dimensionality by integrating/summing along u <=> below/above plane
                    zy_container.Feed(array_pixel[k + j * ny], array_irradiance[k + j * ny]);  // y , z ,I(x,y) 
                    xy_container.Feed(array_pixel[k + j * ny], array_irradiance_theoretical[k + j * ny]);

                    raytracer.Clear();
                }
            }

            // Calculate Irradiance
            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Point3dContainer contains all data firstly in a vector format. Grid structure is generated afterwards
            xy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));
            zy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));

            // Generate distribution from grid of zy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib = zy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib.Export(plotparams.Scale, "parabolic5.bmp", DistributionOutputFormat.do24bitColor);
            // Output files parabolic5.bmp and parabolic5.din.
            distrib.Export(plotparams.Scale, "parabolic5.din", DistributionOutputFormat.do24bitColor);

            // Generate distribution from grid of xy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib2 = xy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.bmp", DistributionOutputFormat.do24bitColor);
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.din", DistributionOutputFormat.do24bitColor);

            for (int i = 0; i < nx; i++)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    System.Console.WriteLine("Irradiance = " + array_irradiance[j + i * ny]);
                    System.Console.WriteLine("Irradiance_theoretical = " + array_irradiance_theoretical[j + i * ny]);
                }
            }
        }

        /// <summary>
        /// Generic form of the search. A library point source supplies the seed rays, and Variation
        /// helpers build the steppers, matrices, steps and rebuilt rays for the chosen
        /// parametrisation, so the irradiance is taken in that parametrisation with no extra
        /// weight. Each pixel and seed goes through Runge-Kutta then Newton, and duplicate start
        /// directions are filtered through ray_is_traced.
        /// </summary>
        public static void Example6()
        {
            RayTracer raytracer = new RayTracer();

            //DEFINE MEDIA AND INTERFACE
            MediaLibrary medialibrary = new MediaLibrary();
            medialibrary.Add(1.51, 0, "glass", "glass");
            raytracer.MediaImport(medialibrary);

            //DEFINE GEOMETRIES
            Conicoid parabola = new Conicoid(R, -1, new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0));
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, aperture, aperture, 0, 0, 0), z_det);

            PhysicalInterface interface_mirror = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface interface_det = new PhysicalInterface(CoatingType.cConstant, medialibrary.Get("air"), medialibrary.Get("air"), 0.0, 0, PropagationMechanism.UNDEFINED);

            //DEFINE PHYSICAL OBJECTS
            raytracer.PhysicalObjectAdd(parabola, interface_mirror, "ParabolicMirror");
            raytracer.PhysicalObjectAdd(det, interface_det, "DET");
            raytracer.DetectorAddFromId(raytracer.PhysicalObjectGetId("DET"));

            double dx = -2 * x / (nx - 1);
            // Same pixel spacing as Examples 1 to 5.
            double dy = -2 * y / (ny - 1);

            //DEFINE RAYSOURCE
            Affine ssystem = new Affine();
            ssystem.Shift(new Vector(0, 0, 0.5 * R, 0));
            // number_of_rays (1) seeds over polar angles theta_0 = 0 to theta_max = pi, isotropic,
            // in the static parametrisation (stereographic).
            LightSourceMonochromaticPoint ray_source = new LightSourceMonochromaticPoint(ssystem, 300, number_of_rays, LightDistributionType.kIsotropic, theta_0, theta_max, true, parametrisation);
            raytracer.LightSourceAdd(ray_source);

            //TRACERAY
            raytracer.TraceAllSources(0);
            // List of traced seeds, read by index k below; number_of_rays is taken as its length.
            List<Ray> rays = raytracer.Rays;
            // A flag is set to false once a ray has been counted as a duplicate direction. It is
            // set back after that pixel's check, so the ray is traced again for later pixels.
            bool[] ray_is_traced = new bool[number_of_rays];
            for (int i = 0; i < number_of_rays; i++)
            {
                ray_is_traced[i] = true;
            }

            //DATASTRUCTURES
            Vector[] array_pixel = new Vector[nx * ny];
            double[] array_irradiance = new double[nx * ny];
            double[] array_irradiance_theoretical = new double[nx * ny];

            /* DataStructures for plotting: Point3dContainer and Box */
            Point3dContainer zy_container = new Point3dContainer();      // auxiliary
            Point3dContainer xy_container = new Point3dContainer();      // for XY plane

            Vector a = new Vector();
            Vector ds = new Vector();
            Vector target = new Vector();
            // J, ds, target, a, nsteps and accu_pathlength are shared by every pixel and seed, and
            // each search overwrites them.
            Matrix J = new Matrix();
            int nsteps = 0;
            Difvar accu_pathlength = 0;

            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < ny; j++)
                {
                    // Pixel centre for column i and row j, stored at j + i * ny.
                    array_pixel[j + i * ny] = new Vector(VectorType.POINT, x + i * dx, y + j * dy, z_det);
                    Print("pixel = " + array_pixel[j + i * ny].ToString());
                    array_irradiance[j + i * ny] = 0;

                    //each pixel on the detector should be hit by the outgoing ray
                    //because multiple incoming rays can end up at the same position on the detector
                    //all outgoing rays that hit the same pixel have to be investigated
                    //an additional loop m is needed therefore
                    //it is initialized with zero to ensure, that only rays which end at the same position are found
                    //by specified variance
                    Vector[] startdirection = new Vector[number_of_rays];
                    // Accepted start directions for this pixel; m is their count.
                    int m = 0;

                    for (int k = 0; k < number_of_rays; k++)
                    {
                        if (ray_is_traced[k])
                        {
                            // ray starts as the stored seed; rays[k] itself is only read, and
                            // every rebuild starts again from it.
                            Ray ray = rays[k];

                            //runge kutta method to expand the direction vector
                            RungeKutta rk = Variation.SetRungeKutta(ray, array_pixel[j + i * ny], rungekutta_steps, parametrisation);
                            // J and ds come from Variation helpers at the point where Examples 1
                            // to 5 build the matrix and step inline; the offset is measured from
                            // rays[k].Position, the seed's arrival point.
                            J = Variation.SetJacobiInv(ray);
                            ds = Variation.CalculateRungeKutta(ray, J, array_pixel[j + i * ny], rays[k].Position);

                            // Adds a third guard: a zero step vector, compared through Vector's !=
                            // operator, ends the loop before Step is called.
                            while ((ray.Position.Z.V == array_pixel[j + i * ny].Z) && (ds != new Vector(0, 0, 0, 0)) && (rk.Step(ds, ref a, ref target) != RungeKuttaStatus.DONE))
                            {
                                //paraxial approximation was used as start direction
                                //thus, the direction of rays has to be recalculated with new z-component
                                Difvar.reset();
                                // The ray is rebuilt from the source ray rays[k] with target as
                                // the new aim. nsteps is reset before every trace.
                                ray = Variation.SetRay(rays[k], target, parametrisation);
                                // nsteps and the path length are cleared before each trace, as
                                // TraceRay takes both by ref.
                                nsteps = 0;
                                accu_pathlength = 0;
                                raytracer.TraceRay(ref ray, ref nsteps, ref accu_pathlength, (int)maxSteps);
                                J = Variation.SetJacobiInv(ray);
                                // The next step is still measured from the seed's arrival point,
                                // as in the earlier examples.
                                ds = Variation.CalculateRungeKutta(ray, J, array_pixel[j + i * ny], rays[k].Position);
                            }

                            //make sure that ray at position is calculated
                            Difvar.reset();
                            // Rebuild from target after the loop, covering the case where Step
                            // returned DONE after writing a new target.
                            ray = Variation.SetRay(rays[k], target, parametrisation);
                            nsteps = 0;
                            accu_pathlength = 0;
                            raytracer.TraceRay(ref ray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                            //improve precision of the found ray with Newton method
                            Newton nt = Variation.SetNewton(ray, array_pixel[j + i * ny], newton_steps, parametrisation);
                            J = Variation.SetJacobiInv(ray);
                            // Newton step from the Variation helper with the fresh J and the
                            // Newton object.
                            ds = Variation.CalculateNewton(ray, J, nt);

                            // Same three guards for the Newton phase, with NewtonStatus.DONE as
                            // the exit value.
                            while ((ray.Position.Z.V == array_pixel[j + i * ny].Z) && (ds != new Vector(0, 0, 0, 0)) && (nt.Step(ds, ref a, ref target) != NewtonStatus.DONE))
                            {
                                //paraxial approximation was used as start direction
                                //thus, the direction of rays has to be recalculated with new z-component
                                Difvar.reset();
                                ray = Variation.SetRay(rays[k], target, parametrisation);
                                nsteps = 0;
                                accu_pathlength = 0;
                                raytracer.TraceRay(ref ray, ref nsteps, ref accu_pathlength, (int)maxSteps);
                                J = Variation.SetJacobiInv(ray);
                                ds = Variation.CalculateNewton(ray, J, nt);
                            }

                            //make sure that ray at position is calculated
                            Difvar.reset();
                            // Final retrace; this ray is tested against the pixel with
                            // PositionIsEqual and tolerance eps2.
                            ray = Variation.SetRay(rays[k], target, parametrisation);
                            nsteps = 0;
                            accu_pathlength = 0;
                            raytracer.TraceRay(ref ray, ref nsteps, ref accu_pathlength, (int)maxSteps);

                            //compare rays whether they end up on same pixel
                            if ((ray.PositionIsEqual(array_pixel[j + i * ny], eps2)))
                            {
                                // Compares against the start directions already accepted for this
                                // pixel with tolerance eps; a match clears the flag and ends the
                                // scan.
                                for (int l = 0; l < m; l++)
                                {
                                    if (ray.StartdirectionIsEqual(startdirection[l], eps))
                                    {
                                        ray_is_traced[k] = false;
                                        break;
                                    }
                                }
                                Print("newdirection = " + ray_is_traced[k]);
                                if (ray_is_traced[k])
                                {
                                    startdirection[m] = ray.Startdirection;
                                    m++;
                                    // Irradiance in the same parametrisation the source used, so
                                    // no weight factor like those of Examples 2 to 5 is applied.
                                    array_irradiance[j + i * ny] += ray.CalculateIrradiance_AB(parametrisation);
                                }
                                ray_is_traced[k] = true;
                            }
                        }
                    }

                    double delta = (array_pixel[j + i * ny].X * array_pixel[j + i * ny].X) + (array_pixel[j + i * ny].Y * array_pixel[j + i * ny].Y);
                    // Closed-form reference, identical to the other search examples.
                    array_irradiance_theoretical[j + i * ny] = 1 / ((1 / (2 * R) * delta + R / 2) * (1 / (2 * R) * delta + R / 2));


                    // Build distribution from points / (x,y,I) triplets: Fill points one by one in Point3dContainer
                    // First: Reduce dimensionality by integrating/summing along u <=> below/above plane
                    zy_container.Feed(array_pixel[j + i * ny], array_irradiance[j + i * ny]);  // y , z ,I(x,y) 
                    xy_container.Feed(array_pixel[j + i * ny], array_irradiance_theoretical[j + i * ny]);

                    raytracer.Clear();
                }
            }

            // Calculate Irradiance
            PlotParams plotparams = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Point3dContainer contains all data firstly in a vector format. Grid structure is generated afterwards
            xy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));
            zy_container.SetWindow(new Box(array_pixel[0].X - 0.5 * dx, array_pixel[nx * ny - 1].X + 0.5 * dx, array_pixel[0].Y - 0.5 * dy, array_pixel[nx * ny - 1].Y + 0.5 * dy, z_det - 0.5, z_det + 0.5));

            // Generate distribution from grid of zy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib = zy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib.Export(plotparams.Scale, "parabolic6.bmp", DistributionOutputFormat.do24bitColor);
            // Output files parabolic6.bmp and parabolic6.din.
            distrib.Export(plotparams.Scale, "parabolic6.din", DistributionOutputFormat.do24bitColor);

            // Generate distribution from grid of xy_container and multiply with factor C (set to unity for the moment)
            Distribution distrib2 = xy_container.GenerateDistribution(plotparams, nx, DistributionFunctionType.dfSum, 0, -0);


            // Export distribution as bmp image and as write to file
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.bmp", DistributionOutputFormat.do24bitColor);
            distrib2.Export(plotparams.Scale, "parabolic_theoretical.din", DistributionOutputFormat.do24bitColor);

            for (int i = 0; i < nx; i++)
            {
                Console.WriteLine("\n");
                for (int j = 0; j < ny; j++)
                {
                    System.Console.WriteLine("Irradiance = " + array_irradiance[j + i * ny]);
                    System.Console.WriteLine("Irradiance_theoretical = " + array_irradiance_theoretical[j + i * ny]);
                }
            }
        }

        /// <summary>
        /// Step limit passed to every TraceRay call; the (int) casts at the call sites leave the
        /// value unchanged.
        /// </summary>
        private static int maxSteps = 3;
        /*minus sign for R, because otherwise the parabola would point in the wrong direction*/
        private static double R = -2.0;
        /// <summary>
        /// Aperture value 41, used in both ellipse arguments of the mirror and the detector and in
        /// z_det.
        /// </summary>
        private static double aperture = 41.0;
        /// <summary>
        /// z_det = 41 * 41 / (2 * -2) = -420.25. Static initialisers run in textual order, so this
        /// line must stay after R and aperture; placed before them it would read both as 0 and give
        /// 0/0 = NaN.
        /// </summary>
        private static double z_det = aperture * aperture / (2 * R);
        /// <summary>
        /// Polar range shared by Example6's source and the step h of Examples 1 to 3; Example00,
        /// Example000, Example0000 and Example01 shadow it with locals.
        /// </summary>
        private static double theta_0 = 0;
        private static double theta_max = Math.PI;
        /// <summary>
        /// Seed count for Example6 and the size of its flag and startdirection arrays.
        /// </summary>
        private static int number_of_rays = 1;
        /// <summary>
        /// Start-direction tolerance: an accepted hit within 0.1 of a recorded direction counts as
        /// a duplicate and adds nothing.
        /// </summary>
        private static double eps = 0.1;
        /// <summary>
        /// 32 by 32 pixel grid; nx also serves as the resolution argument of the exported maps.
        /// </summary>
        private static int nx = 32;
        private static int ny = 32;
        /// <summary>
        /// Grid corner; with negative x and y the steps dx and dy are positive and the grid spans
        /// -1.1 to +1.1 symmetrically.
        /// </summary>
        private static double x = -1.1;
        private static double y = -1.1;
        /// <summary>
        /// Step counts handed to the RungeKutta and Newton constructors.
        /// </summary>
        private static int rungekutta_steps = 6;
        private static int newton_steps = 2;
        /// <summary>
        /// Landing tolerance: a ray counts for a pixel only if its arrival point lies within 0.01
        /// of the pixel centre, and in Examples 1 to 5 only if it also ends exactly on z_det.
        /// </summary>
        private static double eps2 = 0.01;
        /// <summary>
        /// Parametrisation of Example6's source, steppers, rebuilt rays and irradiance.
        /// </summary>
        private static Parametrisation parametrisation = Parametrisation.StereographicCoordinates;
        /// <summary>
        /// Seed counts for Examples 1 to 3 (theta, phi) and 4 and 5 (u, v); each pair gives 4
        /// seeds.
        /// </summary>
        private static int number_of_rays_theta = 2;
        private static int number_of_rays_phi = 2;
        private static int number_of_rays_u = 2;
        private static int number_of_rays_v = 2;
        /// <summary>
        /// Stereographic seed range used by Examples 4 and 5; with two samples per axis only 0 and
        /// 1 are used.
        /// </summary>
        private static double u_0 = 0;
        private static double u_max = 2;
        private static double v_0 = 0;
        private static double v_max = 2;
    }
}
