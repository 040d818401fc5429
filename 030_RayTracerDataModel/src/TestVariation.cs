/*
 * Runs a series of console experiments that trace rays through a simple optical scene and estimate
 * the irradiance on a detector plane. Most of them build the same scene: two conicoid surfaces
 * shifted to z 10 and z 14 that share an air/glass interface, and a detector plane named DET. The
 * early examples trace fixed fans of rays from (0, 0, −50) and print landing positions, Jacobians
 * and irradiance, comparing weightings for angle and stereographic direction parameters. The later
 * examples invert the problem for each detector pixel. Seed rays are traced once; a RungeKutta
 * and/or Newton solver then moves each seed's direction by the inverse of the traced 2×2 position
 * Jacobian until the ray lands within eps2 of the pixel centre. Duplicate directions are dropped,
 * and the summed irradiance is fed to a Point3dContainer and exported as bmp and din files. Every
 * method reads the private static settings below, and no method assigns them.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    /// <summary>
    /// Each example builds its own RayTracer, media library and surfaces, so the examples can run
    /// in any order; the only state they share is the static settings below. Example1 and Example2
    /// hide nx and ny behind local 3 by 3 values.
    /// </summary>
    public static class TestVariation
    {
        /// <summary>
        /// Step limit passed to every TraceRay call in the file. In the lens scenes the path from
        /// the start point to the detector crosses three registered surfaces: L1.Front, L1.Back and
        /// DET.
        /// </summary>
        private static Int32 maxSteps = 3;
        /// <summary>
        /// z of the detector plane for most examples. The same value is used for the pixel centres
        /// and for the exact-equality hit test on a traced ray's Z, so the plane and the targets
        /// must be built from this one number.
        /// </summary>
        private static double z_det = 60.0;
        /// <summary>
        /// Angle passed together with theta_mid1 to the first light source of Example9.
        /// </summary>
        private static double theta_0 = 0.0;
        /// <summary>
        /// 3 degrees passed through MathLib.Radians; it is the second angle argument of Example9's
        /// first source.
        /// </summary>
        private static double theta_mid1 = MathLib.Radians(3.0);
        /// <summary>
        /// 8.875 degrees through MathLib.Radians; it is the first angle argument of Example9's
        /// second source.
        /// </summary>
        private static double theta_mid2 = MathLib.Radians(8.8750);
        /// <summary>
        /// 10.295 degrees through MathLib.Radians; it is paired with theta_mid2 for Example9's
        /// second source.
        /// </summary>
        private static double theta_max = MathLib.Radians(10.295);
        /// <summary>
        /// Ray count of Example9's first source. Its sum with number_of_rays2 (1 + 41 = 42) is how
        /// many entries Example9 reads from the tracer's ray list.
        /// </summary>
        private static Int32 number_of_rays1 = 1;
        /// <summary>
        /// Ray count of Example9's second source; it is part of the 42-entry limit above.
        /// </summary>
        private static Int32 number_of_rays2 = 41;
        /// <summary>
        /// Distance below which two landing directions at the same pixel count as one solution. It
        /// keeps a direction that several seeds converge to from being summed more than once per
        /// pixel.
        /// </summary>
        private static double eps = 0.005;
        /// <summary>
        /// Pixels along x. The pitch is −2x/(nx − 1) = −2·(−1)/40 = 0.05, giving 41 centres from −1
        /// to 1. nx − 1 is an int divided into a double, so nx = 1 gives an infinite pitch instead
        /// of an exception.
        /// </summary>
        private static Int32 nx = 41;
        /// <summary>
        /// Pixels along y, with the same pitch rule as nx; pixel arrays have nx·ny = 1681 entries,
        /// indexed jp + ip·ny.
        /// </summary>
        private static Int32 ny = 41;
        /// <summary>
        /// x of the first pixel centre. Because the pitch is −2x/(nx − 1), the last centre is
        /// always at −x, so the grid is symmetric about the axis.
        /// </summary>
        private static double x = -1.0;
        /// <summary>
        /// y of the first pixel centre, mirrored to −y by the same pitch rule.
        /// </summary>
        private static double y = -1.0;
        /// <summary>
        /// Step count given to every RungeKutta solver from Example3 onward; Example1 and Example2
        /// use a local value of 2.
        /// </summary>
        private static Int32 rungekutta_steps = 6;
        /// <summary>
        /// Step count given to every Newton solver, which appears in Examples 5 to 9.
        /// </summary>
        private static Int32 newton_steps = 2;
        /// <summary>
        /// Largest distance between a traced landing point and the pixel centre for the ray to
        /// count toward that pixel. For example, an offset of 0.006 in both x and y is about 0.0085
        /// and is accepted.
        /// </summary>
        private static double eps2 = 0.01;
        /// <summary>
        /// Parametrisation used only by Example9, for its light sources, the Variation helpers and
        /// its irradiance call.
        /// </summary>
        private static Parametrisation parametrisation = Parametrisation.StereographicCoordinates;
        /// <summary>
        /// Seeds per axis, so the examples build number_of_rays² = 16 seed rays. Example0001 and
        /// Example8 divide by number_of_rays − 1, so values below 2 give an infinite step.
        /// </summary>
        private static Int32 number_of_rays = 4;
        /// <summary>
        /// Lower u of the stereographic seed grid. With the step −2u_0/(number_of_rays − 1) = 0.3/3
        /// = 0.1, the u values are −0.15, −0.05, 0.05 and 0.15.
        /// </summary>
        private static double u_0 = -0.15;
        /// <summary>
        /// Lower v of the same grid, stepped the same way, so the grid is symmetric about v = 0.
        /// </summary>
        private static double v_0 = -0.15;

        /// <summary>
        /// Writes one line to the console; most examples use it for their diagnostic traces.
        /// </summary>
        public static void Print(String s)
        {
            // Console.WriteLine appends a newline, so each Print call produces one output line.
            System.Console.WriteLine(s);
        }

        /// <summary>
        /// Traces a 100 by 100 grid light source onto a flat 8 by 8 detector with no lens. It
        /// prints each ray, then bins the detector's irradiance points into a 100-bin distribution
        /// written to var0.bmp and var0.din.
        /// </summary>
        public static void Example0()
        {
            //Initiera example med nagra grejer 
            RayTracer _rt = new RayTracer();
            // Only "glass" (index 1.51) is added; "air" is looked up below without being added
            // here.
            MediaLibrary _ml = new MediaLibrary();
            // The same glass entry is added in every example before MediaImport, which hands the
            // library to the tracer.
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Detector plate: a rectangular 8 by 8 aperture on a plane whose last argument places
            // it at z 0.
            Plane plate = new Plane(new Aperture(ApertureType.RECTANGLE, 8.0, 8.0, 0.0, 0.0, 0.0), 0);
            Coating _c = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_c, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air on both sides of the plate, with both numeric values 0.0. The plate records
            // where rays arrive rather than acting as a glass surface.
            PhysicalInterface _air_in_air = new PhysicalInterface(CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);
            // The plate must be registered under "DET" before the next line, which finds it by
            // that name; calling them the other way round would look up a name not yet added.
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Marks the DET object as a detector using the id returned for its name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));
            // Identity placement passed to the grid source.
            Affine plate_position_on_z = new Affine();

            // Grid source with 300.0, 100 by 100 samples and the same 8 by 8 rectangle as the
            // plate, with the flag true.
            LightSourceGridRect _l = new LightSourceGridRect(plate_position_on_z, 300.0, 100, 100,
                new Aperture(ApertureType.RECTANGLE, 8.0, 8.0, 0.0, 0.0, 0.0), true);
            // Places the source's rays at the DifVector (0, 0, −50, 1); the two flags are passed
            // as given.
            _l.RaysPosition(new DifVector(0.0, 0.0, -50.0, 1.0), true, false);
            // Adds the source to the tracer; TraceAllSources on the next line covers every source
            // added so far.
            _rt.LightSourceAdd(_l);
            // Traces all sources with argument 0. The printing loop below depends on this call
            // having filled _rt.Rays.
            _rt.TraceAllSources(0);
            //Print out stuff
            int i;
            // Reads _rt.Rays using the source's own NRays. This relies on the only source's rays
            // occupying the first NRays entries of the list.
            for (i = 0; i < _l.NRays; i++)
            {
                // Landing position after tracing.
                Console.WriteLine("Position " + _rt.Rays[i].Position.ToString());
                // Direction after tracing.
                Console.WriteLine("Direction " + _rt.Rays[i].Direction.ToString());
                // Per-ray irradiance computed for direction-cosine parameters, the same
                // parametrisation the container call below uses.
                Console.WriteLine("Irradiance " + _rt.Rays[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
            }

            // XY window with the Matlab colour scale. The same PlotParams supplies the scale for
            // both exports below.
            PlotParams _first_example_params = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            // Collects irradiance points for the object named DET, matching the name given in
            // PhysicalObjectAdd.
            Point3dContainer _3d_point = _rt.CalculateIrradiance_AB("DET", Parametrisation.DirectionCosines);
            // The window equals the plate's local extents, so the distribution spans the 8 by 8
            // plate.
            _3d_point.SetWindow(plate.GetLocalExtents());
            // 100 bins, with values that fall into the same bin summed (dfSum), and 0.0 and −0.0
            // as the last two arguments.
            Distribution _distribution = _3d_point.GenerateDistribution(
                    _first_example_params, 100,
                    DistributionFunctionType.dfSum, 0.0, -0.0);
            // Export stuff
            _distribution.Export(_first_example_params.Scale, "var0.bmp", DistributionOutputFormat.do24bitColor);
            // Exports the same distribution with the same scale and colour format again; only the
            // file extension differs.
            _distribution.Export(_first_example_params.Scale, "var0.din", DistributionOutputFormat.do24bitColor);
        }

        /// <summary>
        /// Traces a 4 by 4 fan of rays from (0, 0, −50) through a two-surface glass lens to the
        /// detector at z_det, one TraceRay at a time. It prints the landing position, Jacobian and
        /// irradiance of each ray together with its angles.
        /// </summary>
        public static void Example00()
        {
            // Fresh tracer, so nothing is carried over from other examples.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            // Glass at index 1.51, looked up by name for the lens interface.
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface: parameters 35.01122 and 0.0 with an elliptical 11.663 by 11.663
            // aperture.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            // Shifts the front surface by 10 along z.
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface: the negated first parameter and the same aperture, so the two surfaces
            // mirror each other in that parameter.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            // Shifted by 14, so the two lens surfaces sit 4 apart along z.
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector: an elliptical 30 by 30 aperture on the plane at z_det (60), wide enough to
            // catch rays the lens spreads out.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
            Coating _c = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_c, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air to glass with constant coating values 0.0 and 1.0; both lens surfaces use this
            // one object.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 
                0.0, 1.0, PropagationMechanism.UNDEFINED);
            
            // Air on both sides, used only for the detector plate.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 
                0.0, PropagationMechanism.UNDEFINED);
            // Both lens surfaces share _interface_on_surface and differ only in geometry and name.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            // The detector is added after the lens surfaces under the name "DET".
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // DET must already be registered for this name lookup to find it.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // One slot per (i, j) pair, stored at i·number_of_rays + j; 16 slots for the default
            // of 4.
            Ray[] _array_of_rays = new Ray[number_of_rays * number_of_rays];
            // Step counter handed to TraceRay by ref, so it is zeroed before each trace.
            Int32 _number_of_steps = 0;
            // Distance accumulator, also passed by ref and zeroed before each trace.
            Difvar _total_distance = 0;
            // i selects the polar ring.
            for (int i = 0; i < number_of_rays; i++)
            {
                // j selects the azimuth within a ring.
                for (int j = 0; j < number_of_rays; j++)
                {
                    // Polar angle in degrees: (i + 1)/n of atan(0.16) ≈ 9.09°. For n = 4 the rings
                    // are about 2.27°, 4.55°, 6.82° and 9.09°; using i + 1 keeps every ray off the
                    // axis.
                    double theta = ((i + 1) / ((double)number_of_rays)) *
                        MathLib.Degrees(Math.Atan(0.16));
                    // Azimuth 45° + j·360/n, giving 45°, 135°, 225° and 315° for n = 4. j·360 is
                    // computed as an int before the division by double, which is exact at these
                    // sizes.
                    double phi = 45.0 + j * 360 / (double)number_of_rays;
                    // Angles are converted to radians only here; theta and phi stay in degrees for
                    // the final print.
                    double _cos_theta = Math.Cos(MathLib.Radians(theta));
                    double _sin_theta = Math.Sin(MathLib.Radians(theta));
                    double _cos_phi = Math.Cos(MathLib.Radians(phi));
                    double _sin_phi = Math.Sin(MathLib.Radians(phi));
                    // Difvar.reset comes immediately before every Ray construction in this file;
                    // new ray-building code should keep that order.
                    Difvar.reset();
                    // The direction is given as cos φ sin θ and sin φ sin θ, the x and y direction
                    // cosines, followed by 1.0, 0.55 and three flags.
                    _array_of_rays[i * number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _cos_phi * _sin_theta,
                        _sin_phi * _sin_theta,
                        1.0, 0.55, true, true, false);

                    // Counters are zeroed per ray because TraceRay writes to them through ref.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Traces the array slot in place through ref, so the prints below read the
                    // traced state from the same slot.
                    _rt.TraceRay(ref _array_of_rays[i * number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, 
                        maxSteps);
                    // Landing position of this ray.
                    Print("On det: position = " 
                        + _array_of_rays[i * number_of_rays + j].Position.ToString());
                    // Jacobian_XY of the landing position, printed beside it for comparison.
                    Print("On det: Jacobian = " 
                        + _array_of_rays[i * number_of_rays + j].Position.Jacobian_XY);
                    // Irradiance for direction-cosine parameters, matching how the direction was
                    // given.
                    Print("On det: Irradiance = "
                        + _array_of_rays[i * number_of_rays + j].CalculateIrradiance_AB(
                            Parametrisation.DirectionCosines));
                    // Angles in degrees, identifying which ring and azimuth produced the three
                    // lines above.
                    Print("theta = " + theta + " and " + "phi = " + phi);
                }
            }


        }

        /// <summary>
        /// Uses the same lens and detector as Example00, lit by a 100-ray isotropic point source
        /// with an angle of atan(0.16). All rays are traced together, printed, and binned into
        /// var01.bmp and var01.din.
        /// </summary>
        public static void Example01()
        {
            // Spoty spot example
            double _theta_max = Math.Atan(0.16);
            // Copy of the maximum angle, passed as the source's second angle argument.
            double _theta_mid1 = _theta_max;
            // Ray count for the single source; the printing loop reads the same count back through
            // NRays.
            int _number_of_rays = 100;

            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            // Glass at 1.51 again; the lens interface looks it up by name.
            _ml.Add(1.51, 0.0, "glass", "glass");


            // Imported before any interface is built from the library.
            _rt.MediaImport(_ml);

            // Same front surface as Example00, moved to z 10 below.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Same mirrored back surface, moved to z 14 below.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det with the 30 by 30 ellipse.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
            Coating _c = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_c, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with values 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 
                0.0, 1.0, PropagationMechanism.UNDEFINED );
            
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 
                0.0, PropagationMechanism.UNDEFINED);
            // Lens front under "L1.Front".
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            // Detector registered before its id is looked up on the next line.
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));


            // Passed as the source's first angle argument, next to _theta_mid1.
            double phi_mid = 0.0;

            // Identity placement, 300.0, 100 rays, isotropic distribution, angle arguments 0 and
            // atan(0.16), flag true, direction-cosine parametrisation.
            LightSourceMonochromaticPoint _spot_1 = new LightSourceMonochromaticPoint(
                new Affine(), 300.0, _number_of_rays,
                LightDistributionType.kIsotropic, phi_mid, _theta_mid1, true,
                Parametrisation.DirectionCosines);

            // The only source in this tracer, so its rays are the ones the loop below reads.
            _rt.LightSourceAdd(_spot_1);
            // Traces every added source with argument 0, filling _rt.Rays.
            _rt.TraceAllSources(0);

            int i;
            // As in Example0, indexes the tracer's rays by the single source's count.
            for (i = 0; i < _spot_1.NRays; i++)
            {
                Console.WriteLine("Position " + _rt.Rays[i].Position.ToString());
                Console.WriteLine("Direction " + _rt.Rays[i].Direction.ToString());
                // Jacobian_XY is printed here in addition to what Example0 prints.
                Console.WriteLine("Jacobian " + _rt.Rays[i].Position.Jacobian_XY);
                // Irradiance for direction cosines, matching the source's parametrisation.
                Console.WriteLine("Irradiance " + _rt.Rays[i].CalculateIrradiance_AB(Parametrisation.DirectionCosines));
            }

            // XY window with the Matlab scale, shared by both exports.
            PlotParams _first_example_params = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
            // Irradiance points gathered from DET.
            Point3dContainer _3d_point = _rt.CalculateIrradiance_AB("DET", Parametrisation.DirectionCosines);
            // Windowed to the detector plane's local extents, the 30 by 30 ellipse's bounds.
            _3d_point.SetWindow(plate.GetLocalExtents());
            // 100 bins with summed values, as in Example0.
            Distribution _distribution = _3d_point.GenerateDistribution(
                _first_example_params, 100,
                DistributionFunctionType.dfSum, 0.0, -0.0);

            // Export stuff
            _distribution.Export(_first_example_params.Scale, "var01.bmp", DistributionOutputFormat.do24bitColor);
            // The same distribution written a second time with the .din extension.
            _distribution.Export(_first_example_params.Scale, "var01.din", DistributionOutputFormat.do24bitColor);
        }

        /// <summary>
        /// Repeats Example00, but seeds θ and φ as Difvar values created with the true flag. It
        /// prints two irradiance estimates that include sin θ, the weight in the solid-angle
        /// element sin θ dθ dφ for these two angles.
        /// </summary>
        public static void Example000()
        {
            // New tracer with the same lens scene as Example00.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
            Coating _coating = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_coating,
                _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0 for both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0,
                PropagationMechanism.UNDEFINED);
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0, 
                PropagationMechanism.UNDEFINED);
            // Same registration order as Example00: lens surfaces, then the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // DET is found by name, so it must be added first.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // 16 rays stored at i·number_of_rays + j.
            Ray[] _array_of_rays = new Ray[number_of_rays * number_of_rays];
            // Reset before each trace because TraceRay updates it by ref.
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // i selects the polar ring and j the azimuth, as in Example00.
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    // reset has to come before the two flagged Difvar values for this ray are
                    // created.
                    Difvar.reset();
                    // θ in radians: Example00's degree value times π/180. For i = 0 and n = 4 this
                    // is 2.27°, about 0.0397.
                    Difvar theta = new Difvar(((i + 1) / ((double)number_of_rays)) *
                        MathLib.Degrees(Math.Atan(0.16)) * Math.PI / 180.0, true);
                    // φ in radians; for j = 0 it is 45°, which is π/4 ≈ 0.785.
                    Difvar phi = new Difvar((45.0 + j * 360 / (double)number_of_rays) * Math.PI / 180, true);
                    // Difvar.Cos and Difvar.Sin return Difvar, so the components below remain
                    // Difvar values derived from θ and φ.
                    Difvar _cos_theta = Difvar.Cos(theta);
                    Difvar _sin_theta = Difvar.Sin(theta);
                    Difvar _cos_phi = Difvar.Cos(phi);
                    Difvar _sin_phi = Difvar.Sin(phi);
                    // Spherical direction cosines. a² + b² + c² = sin²θ(cos²φ + sin²φ) + cos²θ =
                    // 1.
                    Difvar _a = _cos_phi * _sin_theta;
                    // y component, sin φ sin θ.
                    Difvar _b = _sin_phi * _sin_theta;
                    // z component, cos θ.
                    Difvar _c = _cos_theta;
                    // Unlike Example00, this overload receives all three direction components as
                    // Difvar, then 1.0, 0.55 and one flag.
                    _array_of_rays[i * number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _a, _b, _c, 1.0, 0.55, true);

                    // Counters are zeroed per ray before the trace.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Traces the slot in place through ref.
                    _rt.TraceRay(ref _array_of_rays[i * number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);
                    // Landing position of the ray.
                    Print("On det: position = " + _array_of_rays[i * number_of_rays + j].Position.ToString());
                    // Jacobian_XY of the landing position; it is the divisor of the first estimate
                    // below.
                    Print("On det: Jacobian = " + _array_of_rays[i * number_of_rays + j].Position.Jacobian_XY);
                    // First estimate: Flux · |sin θ / Jacobian_XY|. sin θ.V is the plain double
                    // inside the Difvar, about 0.0397 for the innermost ring.
                    Print("On det: Irradiance = " + _array_of_rays[i * number_of_rays + j].Flux *
                        Math.Abs(_sin_theta.V / _array_of_rays[i * number_of_rays + j].Position.Jacobian_XY));
                    // Second estimate: the library's irradiance times |Startdirection.Z · sin θ|,
                    // printed right after the first so the two can be compared line by line.
                    Print("On det: Irradiance = " +
                        (_array_of_rays[i * number_of_rays + j].CalculateIrradiance_AB(Parametrisation.DirectionCosines) *
                            Math.Abs(_array_of_rays[i * number_of_rays + j].Startdirection.Z * _sin_theta.V)));


                }
            }
        }

        /// <summary>
        /// Uses the same θ, φ fan as Example00, but re-expresses each direction in stereographic
        /// coordinates u, v seeded as Difvar values. It maps them back to a unit direction, traces
        /// the ray, and prints irradiance with the stereographic weight 1/div².
        /// </summary>
        public static void Example0000()
        {
            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
            Coating _coating = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_coating, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0,
                PropagationMechanism.UNDEFINED
            );
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0,
                PropagationMechanism.UNDEFINED);
            // Lens surfaces, then the detector, in the same order as the other examples.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by the name registered just above.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // 16 seed slots indexed i·number_of_rays + j.
            Ray[] _array_of_rays = new Ray[number_of_rays * number_of_rays];
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // Same ring and azimuth loops as Example00.
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    // Polar angle in degrees, from 2.27° to 9.09° for n = 4.
                    double theta = ((i + 1) / ((double)number_of_rays)) *
                        MathLib.Degrees(Math.Atan(0.16));
                    // Azimuth in degrees: 45, 135, 225, 315.
                    double phi = (45.0 + j * 360 / (double)number_of_rays);
                    // Plain doubles here; only u and v below become Difvar.
                    double _cos_theta = Math.Cos(MathLib.Radians(theta));
                    double _sin_theta = Math.Sin(MathLib.Radians(theta));
                    double _cos_phi = Math.Cos(MathLib.Radians(phi));
                    double _sin_phi = Math.Sin(MathLib.Radians(phi));
                    // reset comes before the flagged u and v are created.
                    Difvar.reset();
                    // u = 2 cos φ sin θ / (1 + cos θ) = 2 tan(θ/2) cos φ. For θ = 9.09° and φ =
                    // 45°, tan(4.545°) ≈ 0.0795, which gives u ≈ 0.1124.
                    Difvar _u = new Difvar(2.0 * _cos_phi * _sin_theta / (1.0 + _cos_theta), true);
                    // v uses sin φ instead of cos φ; at φ = 45° it equals u.
                    Difvar _v = new Difvar(2.0 * _sin_phi * _sin_theta / (1.0 + _cos_theta), true);
                    // w2 = u² + v², the squared stereographic radius; about 0.0253 for the example
                    // above.
                    Difvar _w2 = _u * _u + _v * _v;
                    // div = 1 + w2/4, which is never below 1; about 1.0063 in that example.
                    Difvar _div = 1.0 + 0.25 * _w2;
                    // Diagnostic prints of the intermediate stereographic values.
                    Print("u = " + _u);
                    Print("v = " + _v);
                    Print("w2 = " + _w2);
                    Print("div = " + _div);
                    // Inverse map: a = u/div, b = v/div, c = (1 − w2/4)/div. It is a unit vector
                    // because u² + v² + (1 − w2/4)² = (1 + w2/4)². For example, u = 0.2, v = 0
                    // gives div 1.01, a ≈ 0.198, c ≈ 0.980.
                    Difvar _a = _u / _div;
                    Difvar _b = _v / _div;
                    // c stays positive while w2 < 4, which holds here because u and v come from
                    // angles below 90°.
                    Difvar _c = (1.0 - 0.25 * _w2) / _div;
                    // The ray takes the three Difvar components, 1.0, 0.55 and one flag.
                    _array_of_rays[i * number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _a, _b, _c, 1.0, 0.55, true);

                    // Counters are zeroed before each trace.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Traces the slot in place through ref.
                    _rt.TraceRay(ref _array_of_rays[i * number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);
                    // Landing position of the ray.
                    Print("On det: position = " + _array_of_rays[i * number_of_rays + j].Position.ToString());
                    // Jacobian_XY, here with respect to the seeded u and v.
                    Print("On det: Jacobian = " + _array_of_rays[i * number_of_rays + j].Position.Jacobian_XY);
                    // Flux / (|Jacobian_XY| · div²). 1/div² is the solid-angle weight of the u, v
                    // parametrisation, playing the role sin θ plays in Example000.
                    Print("On det: Irradiance = " + _array_of_rays[i * number_of_rays + j].Flux /
                        (Math.Abs(_array_of_rays[i * number_of_rays + j].Position.Jacobian_XY) * _div.V * _div.V));
                    // Second estimate: the library's irradiance times |Startdirection.Z| / div²,
                    // printed for comparison with the first.
                    Print("On det: Irradiance = " + (
                        _array_of_rays[i * number_of_rays + j].CalculateIrradiance_AB(Parametrisation.DirectionCosines) *
                        Math.Abs(_array_of_rays[i * number_of_rays + j].Startdirection.Z) / (_div.V * _div.V)));


                }
            }
        }

        /// <summary>
        /// Like Example0000, but the seeds form a uniform 4 by 4 grid in u and v, from u_0, v_0 up
        /// to their negatives, instead of being derived from θ and φ.
        /// </summary>
        public static void Example0001()
        {
            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
            Coating _coating = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_coating, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0,
                PropagationMechanism.UNDEFINED
            );
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0,
                PropagationMechanism.UNDEFINED);
            // Lens surfaces are added before the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // Step −2u_0/(n − 1) = 0.3/3 = 0.1 with the defaults; n = 1 would give an infinite
            // step.
            double hor_step = -2.0 * u_0 / (number_of_rays - 1);
            // Same step rule in v, giving v values −0.15 to 0.15.
            double vert_step = -2.0 * v_0 / (number_of_rays - 1);
            // 16 seeds indexed i·number_of_rays + j.
            Ray[] _array_of_rays = new Ray[number_of_rays * number_of_rays];
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // i runs along u and j along v.
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    // reset comes before the two flagged seeds for this ray are created.
                    Difvar.reset();
                    // u = −0.15 + 0.1·i, so −0.15, −0.05, 0.05, 0.15.
                    Difvar _u = new Difvar(u_0 + i * hor_step, true);
                    // v = −0.15 + 0.1·j, covering the same values as u.
                    Difvar _v = new Difvar(v_0 + j * vert_step, true);
                    // w2 ranges from 0.005 at (±0.05, ±0.05) to 0.045 at the corners.
                    Difvar _w2 = _u * _u + _v * _v;
                    // div stays between about 1.001 and 1.011 on this grid.
                    Difvar _div = 1.0 + 0.25 * _w2;
                    // Diagnostic prints of the stereographic intermediates.
                    Print("u = " + _u);
                    Print("v = " + _v);
                    Print("w2 = " + _w2);
                    Print("div = " + _div);
                    // Same inverse stereographic map as Example0000, giving a unit direction.
                    Difvar _a = _u / _div;
                    Difvar _b = _v / _div;
                    Difvar _c = (1.0 - 0.25 * _w2) / _div;
                    // Prints the x and y direction cosines derived from the grid point.
                    Print("a = " + _a);
                    Print("b = " + _b);
                    // The ray takes the three Difvar components, 1.0, 0.55 and one flag.
                    _array_of_rays[i * number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _a, _b, _c, 1.0, 0.55, true);

                    // Counters are zeroed per trace.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Traces the slot in place through ref.
                    _rt.TraceRay(ref _array_of_rays[i * number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);
                    // Landing position of the ray.
                    Print("On det: position = " + _array_of_rays[i * number_of_rays + j].Position.ToString());
                    // Jacobian_XY with respect to u and v.
                    Print("On det: Jacobian = " + _array_of_rays[i * number_of_rays + j].Position.Jacobian_XY);
                    // Flux / (|Jacobian_XY| · div²), the same weighting as Example0000.
                    Print("On det: Irradiance = " + _array_of_rays[i * number_of_rays + j].Flux /
                        (Math.Abs(_array_of_rays[i * number_of_rays + j].Position.Jacobian_XY) * _div.V * _div.V));
                    // The library's irradiance times |Startdirection.Z| / div², printed beside the
                    // first estimate.
                    Print("On det: Irradiance = " + (
                        _array_of_rays[i * number_of_rays + j].CalculateIrradiance_AB(Parametrisation.DirectionCosines) *
                        Math.Abs(_array_of_rays[i * number_of_rays + j].Startdirection.Z) / (_div.V * _div.V)));


                }
            }
        }

        /// <summary>
        /// First form of the per-target search, on a detector at z 40. For each of 16 seed rays and
        /// each point of a 3 by 3 grid, a RungeKutta loop adjusts the direction until the traced
        /// ray reaches the point, and the final ray is traced once more. Nothing is accumulated or
        /// printed.
        /// </summary>
        public static void Example1()
        {
            // Detector z shared by the plane and the target points, so the exact Z tests in the
            // loops can match.
            double _z = 40.0;


            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector at _z = 40, closer than z_det.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), _z);
            Coating _c = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_c, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0,
                PropagationMechanism.UNDEFINED
            );
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0,
                PropagationMechanism.UNDEFINED);
            // Lens surfaces are added before the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // Local seed count per axis, 16 seeds in total.
            int _number_of_rays2 = 4;

            // Seed slots indexed i·_number_of_rays2 + j.
            Ray[] _array_of_rays = new Ray[_number_of_rays2 * _number_of_rays2];
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // With xmin −1 and the step xmax 1, the target x values are −1 + ip·1 = −1, 0 and 1;
            // the same holds for y.
            double xmin = -1.0;
            double xmax = 1.0;
            double ymin = -1.0;
            double ymax = 1.0;
            // Local 3 by 3 grid that hides the 41 by 41 fields.
            int nx = 3;
            int ny = 3;
            // Initial value only; it is replaced for each target point below.
            Vector _position = new Vector(VectorType.POINT, xmin, ymin, _z);
            // RungeKutta step count for this example.
            int _nstep = 2;

            // Work vectors passed by ref to Step. _new_direction carries the latest direction from
            // one iteration to the next.
            Vector _direction = new Vector();
            Vector _new_direction = new Vector();
            // Direction correction fed to the solver; it starts as the zero vector from new
            // Vector().
            Vector _difdirection = new Vector();

            // Latest traced ray for the current seed and target.
            Ray _old_ray;

            // Reused 2 by 2 matrix; all four entries are rewritten before each use.
            Matrix _jac = new Matrix();
            // Outer loop over seeds; every target point is solved inside it.
            for (int i = 0; i < _number_of_rays2; i++)
            {
                for (int j = 0; j < _number_of_rays2; j++)
                {
                    // Polar angle of 1, 2, 3 or 4 whole degrees, converted with MathLib.Radians
                    // below.
                    double theta = i + 1;
                    // Azimuth 45°, 135°, 225°, 315°.
                    double phi = (45.0 + j * 360 / (double)_number_of_rays2);
                    double _cos_theta = Math.Cos(MathLib.Radians(theta));
                    double _sin_theta = Math.Sin(MathLib.Radians(theta));
                    double _cos_phi = Math.Cos(MathLib.Radians(phi));
                    double _sin_phi = Math.Sin(MathLib.Radians(phi));
                    // reset comes before this seed's Ray is constructed.
                    Difvar.reset();
                    // Seed from (0, 0, −50) with x and y direction cosines, 1.0, 0.55 and three
                    // flags.
                    _array_of_rays[i * _number_of_rays2 + j] = new Ray(0.0, 0.0, -50.0,
                        _cos_phi * _sin_theta,
                        _sin_phi * _sin_theta,
                        1.0, 0.55, true, true, false);

                    // Counters are zeroed before the seed trace.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // The seed's traced landing point is the starting point for every target
                    // below.
                    _rt.TraceRay(ref _array_of_rays[i * _number_of_rays2 + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);

                    // The target loop sits inside the seed loop, so each seed is solved toward all
                    // nine points.
                    for (int ip = 0; ip < nx; ip++)
                    {
                        for (int jp = 0; jp < ny; jp++)
                        {
                            
                            // Target point (−1 + ip, −1 + jp, 40).
                            _position = new Vector(VectorType.POINT, xmin + ip * xmax,
                                ymin + jp * ymax, _z);
                            // The solver runs from the seed's landing point to the target in
                            // _nstep steps, starting from the seed's start direction.
                            RungeKutta _rung = new RungeKutta(
                                (Vector)_array_of_rays[i * _number_of_rays2 + j].Position,
                                _position,
                                _nstep,
                                _array_of_rays[i * _number_of_rays2 + j].Startdirection);

                            // _old_ray begins as the seed and later follows each retraced ray.
                            _old_ray = _array_of_rays[i * _number_of_rays2 + j];
                            // These entries form the adjugate of [[X.Dv[0], X.Dv[1]], [Y.Dv[0],
                            // Y.Dv[1]]]. Divided by Jacobian_XY they give that matrix's inverse
                            // when Jacobian_XY is its determinant. For example, X.Dv = (2, 0) and
                            // Y.Dv = (0, 4) give [[4, 0], [0, 2]]/8.
                            _jac.M[0, 0] = _old_ray.Position.Y.Dv[1];
                            _jac.M[0, 1] = -_old_ray.Position.X.Dv[1];
                            _jac.M[1, 0] = -_old_ray.Position.Y.Dv[0];
                            _jac.M[1, 1] = _old_ray.Position.X.Dv[0];

                            // A zero Jacobian leaves the inverse undefined, so the update is
                            // skipped and _difdirection keeps its earlier value: the zero vector
                            // on the very first pass, otherwise whatever a previous seed or target
                            // left.
                            if (_old_ray.Position.Jacobian_XY != 0.0)
                            {
                                // Direction correction = inverse Jacobian × (target − landing
                                // point). Continuing the example, an offset of (1, 1) gives (0.5,
                                // 0.25).
                                _difdirection = (1 / _old_ray.Position.Jacobian_XY) * _jac * (
                                    _position - (Vector)_array_of_rays[i * _number_of_rays2 + j].Position);
                            }
                            // Steps only while the latest ray lands exactly on the detector plane
                            // and the solver has not reported DONE. Because && short-circuits, a
                            // ray that missed the plane causes no Step call, and _new_direction
                            // keeps its previous contents.
                            while (_old_ray.Position.Z.V == _position.Z &&
                                _rung.Step(_difdirection, ref _direction, ref _new_direction) != RungeKuttaStatus.DONE)
                            {
                                // Rebuilds z so that (x, y, z) is a unit vector. If x² + y²
                                // exceeds 1, Math.Sqrt returns NaN.
                                _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                    _new_direction.Y * _new_direction.Y));
                                // reset comes before the retraced ray is built.
                                Difvar.reset();
                                // The new ray keeps the seed's start position, start flux and
                                // wavelength; only the direction changes.
                                Ray _new_ray = new Ray(_array_of_rays[i * _number_of_rays2 + j].Startposition, _new_direction,
                                    _array_of_rays[i * _number_of_rays2 + j].Startflux,
                                    _array_of_rays[i * _number_of_rays2 + j].Wavelength, true, true, false);

                                // Counters are zeroed before each retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Jacobian at position
                                _rt.TraceRay(ref _new_ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                // The loop's Z test and the next matrix both use this latest ray.
                                _old_ray = _new_ray;

                                // Matrix rebuilt from the new ray's derivative slots, in the same
                                // adjugate layout as above.
                                _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                
                                // The matrix comes from the new ray, but the offset is still
                                // measured from the seed's landing point stored in _array_of_rays.
                                if (_new_ray.Position.Jacobian_XY != 0.0)
                                {
                                    _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * (
                                        _position -
                                            (Vector)_array_of_rays[i * _number_of_rays2 + j].Position);
                                }
                            }
                            // Renormalises the last direction before the final trace; this runs
                            // even if the loop body never executed.
                            _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                _new_direction.Y * _new_direction.Y));
                            // reset comes before the final ray is constructed.
                            Difvar.reset();
                            // Uses the overload with a DifVector cast and a single flag, unlike
                            // the three-flag rays in the loop.
                            Ray _ray = new Ray(_array_of_rays[i * _number_of_rays2 + j].Startposition, (DifVector)_new_direction,
                                _array_of_rays[i * _number_of_rays2 + j].Startflux,
                                _array_of_rays[i * _number_of_rays2 + j].Wavelength, true);

                            // Counters are zeroed before the final trace.
                            _number_of_steps = 0;
                            _total_distance = 0;
                            // The final trace of this seed and target; the result is not kept
                            // after the iteration.
                            _rt.TraceRay(ref _ray,
                                ref _number_of_steps, ref _total_distance, maxSteps);

                        }
                    }

                }
            }
        }

        /// <summary>
        /// Traces all 16 seeds first, then solves every seed toward each point of a 3 by 3 grid at
        /// z 40 with RungeKutta. Hits within eps2 whose direction is new are added to that point's
        /// irradiance, and the nine sums are printed.
        /// </summary>
        public static void Example2()
        {
            // Detector and target z for this example.
            double _z = 40.0;
            // Direction tolerance of 1e-5, much tighter than the eps field used by the later
            // examples.
            double _eps = 0.00001;
            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector at z 40.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), _z);
            Coating _c = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_c, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0,
                PropagationMechanism.UNDEFINED
            );
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0,
                PropagationMechanism.UNDEFINED);
            // Lens surfaces are added before the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // Local seed count per axis, 16 seeds.
            int _number_of_rays = 4;

            // Seed slots indexed i·_number_of_rays + j.
            Ray[] _array_of_rays = new Ray[_number_of_rays * _number_of_rays];
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // First pass: every seed is traced once and kept, so the pixel loop below reuses these
            // landing points.
            for (int i = 0; i < _number_of_rays; i++)
            {
                for (int j = 0; j < _number_of_rays; j++)
                {
                    // Polar angle of 1 to 4 whole degrees.
                    double theta = i + 1;
                    // Azimuth 45°, 135°, 225°, 315°.
                    double phi = (45.0 + j * 360 / (double)_number_of_rays);
                    double _cos_theta = Math.Cos(MathLib.Radians(theta));
                    double _sin_theta = Math.Sin(MathLib.Radians(theta));
                    double _cos_phi = Math.Cos(MathLib.Radians(phi));
                    double _sin_phi = Math.Sin(MathLib.Radians(phi));
                    // reset comes before this seed's Ray is built.
                    Difvar.reset();
                    // Seed from (0, 0, −50) with x and y direction cosines, 1.0, 0.55 and three
                    // flags.
                    _array_of_rays[i * _number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _cos_phi * _sin_theta,
                        _sin_phi * _sin_theta,
                        1.0, 0.55, true, true, false);

                    // Counters are zeroed per seed trace.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Traces the seed in place through ref.
                    _rt.TraceRay(ref _array_of_rays[i * _number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);
                }
            }
            // Target x values −1, 0, 1 (xmin + ip·xmax); y the same.
            double xmin = -1.0;
            double xmax = 1.0;
            double ymin = -1.0;
            double ymax = 1.0;
            // Local 3 by 3 grid, hiding the field sizes.
            int nx = 3;
            int ny = 3;
            // Target points and their irradiance sums, both indexed jp + ip·ny.
            Vector[] _pixel_on_det = new Vector[nx * ny];
            double[] _irr = new double[nx * ny];
            // Solver work vector passed by ref.
            Vector _direction = new Vector();
            Vector _position;
            // RungeKutta step count for this example.
            int _nstep = 2;

            // Latest direction from the solver, carried between iterations.
            Vector _new_direction = new Vector();
            // Direction correction; it starts as the zero vector.
            Vector _difdirection = new Vector();

            // Latest traced ray for the current seed and target.
            Ray _old_ray;

            // 2 by 2 matrix reused for every seed and target.
            Matrix _jac = new Matrix();

            // ip steps along x and jp along y; storage is row-major with ny entries per ip.
            for (int ip = 0; ip < nx; ip++)
            {
                for (int jp = 0; jp < ny; jp++)
                {


                    // Target (−1 + ip, −1 + jp, 40), stored at jp + ip·ny.
                    _pixel_on_det[jp + ip * ny] = new Vector(VectorType.POINT, xmin + ip * xmax,
                        ymin + jp * ymax, _z);
                    _position = _pixel_on_det[jp + ip * ny];
                    // Each point's sum starts at zero.
                    _irr[jp + ip * ny] = 0.0;
                    // Directions already counted for this point. Sixteen slots are enough because
                    // each seed adds at most one.
                    Vector[] calculated_directions = new Vector[_number_of_rays * _number_of_rays];
                    // Number of filled slots in calculated_directions.
                    int limit = 0;
                    // Every seed is tried for every point.
                    for (int i = 0; i < _number_of_rays; i++)
                    {
                        for (int j = 0; j < _number_of_rays; j++)
                        {
                            // The solver starts at the seed's landing point, targets this point,
                            // runs _nstep steps, and begins from the seed's start direction.
                            RungeKutta _rung = new RungeKutta(
                                (Vector)_array_of_rays[i * _number_of_rays + j].Position,
                                _position,
                                _nstep,
                                _array_of_rays[i * _number_of_rays + j].Startdirection);

                            // _old_ray begins as the stored seed.
                            _old_ray = _array_of_rays[i * _number_of_rays + j];
                            // Adjugate of the landing point's 2 by 2 derivative matrix, as in
                            // Example1.
                            _jac.M[0, 0] = _old_ray.Position.Y.Dv[1];
                            _jac.M[0, 1] = -_old_ray.Position.X.Dv[1];
                            _jac.M[1, 0] = -_old_ray.Position.Y.Dv[0];
                            _jac.M[1, 1] = _old_ray.Position.X.Dv[0];

                            // A zero Jacobian skips the update, leaving the previous _difdirection
                            // in place.
                            if (_old_ray.Position.Jacobian_XY != 0.0)
                            {
                                // Inverse Jacobian × (target − seed landing point).
                                _difdirection = (1 / _old_ray.Position.Jacobian_XY) * _jac * (
                                            _position -
                                                (Vector)_array_of_rays[i * _number_of_rays + j].Position);
                            }
                            // Steps while the ray lands exactly on the plane and the solver is not
                            // DONE; if the ray missed, Step is not called.
                            while (_old_ray.Position.Z.V == _position.Z &&
                                _rung.Step(_difdirection, ref _direction, ref _new_direction) != RungeKuttaStatus.DONE)
                            {
                                // Keeps the direction unit length; x² + y² > 1 would produce NaN.
                                _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                    _new_direction.Y * _new_direction.Y));
                                // reset comes before the retraced ray is built.
                                Difvar.reset();
                                // Same start position, flux and wavelength as the seed; only the
                                // direction changes.
                                Ray _new_ray = new Ray(_array_of_rays[i * _number_of_rays + j].Startposition, _new_direction,
                                    _array_of_rays[i * _number_of_rays + j].Startflux,
                                    _array_of_rays[i * _number_of_rays + j].Wavelength, true, true, false);

                                // Counters are zeroed per retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Jacobian at position
                                _rt.TraceRay(ref _new_ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                // The loop's Z test follows the latest ray.
                                _old_ray = _new_ray;

                                // Matrix refreshed from the latest ray.
                                _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                
                                // The offset stays measured from the seed's stored landing point.
                                if (_new_ray.Position.Jacobian_XY != 0.0)
                                {
                                    _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * (
                                        _position -
                                            (Vector)_array_of_rays[i * _number_of_rays + j].Position);
                                }
                            }
                            // Renormalises the final direction before the last trace.
                            _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + _new_direction.Y * _new_direction.Y));
                            // reset comes before the final ray.
                            Difvar.reset();
                            // Final candidate ray with the solved direction.
                            Ray _ray = new Ray(_array_of_rays[i * _number_of_rays + j].Startposition, _new_direction,
                                _array_of_rays[i * _number_of_rays + j].Startflux,
                                _array_of_rays[i * _number_of_rays + j].Wavelength, true, true, false);

                            // Counters are zeroed before the final trace.
                            _number_of_steps = 0;
                            _total_distance = 0;

                            // The final trace determines whether this seed contributes to the
                            // point.
                            _rt.TraceRay(ref _ray,
                                ref _number_of_steps, ref _total_distance, maxSteps);

                            // Exact comparison with the plane's z; a ray that stopped elsewhere is
                            // skipped.
                            if (_ray.Position.Z.V == _z)
                            {
                                // Within eps2 (0.01) of the target point.
                                if (((Vector)_ray.Position - _position).Length < eps2)
                                {
                                    // Linear scan over earlier directions; a match within _eps
                                    // means the solution was already summed for this point.
                                    bool newdirection = true;
                                    for (int ii = 0; ii < limit; ii++)
                                    {
                                        if ((calculated_directions[ii] -
                                            _ray.Direction).Length < _eps)
                                        {
                                            newdirection = false;
                                            break;
                                        }
                                    }

                                    // A new direction is recorded and its irradiance added. A seed
                                    // that converges to a known direction adds nothing.
                                    if (newdirection)
                                    {
                                        // Recorded before limit is incremented, so slots 0 to
                                        // limit − 1 are always filled.
                                        calculated_directions[limit] = _ray.Direction;
                                        ++limit;
                                        // Irradiance of the accepted ray for direction-cosine
                                        // parameters.
                                        _irr[jp + ip * ny] +=
                                            _ray.CalculateIrradiance_AB(Parametrisation.DirectionCosines);
                                    }

                                }
                            }
                        }
                    }
                }
            }
            
            // Prints the sums in the same ip-major order they were stored.
            for (int ii = 0; ii < nx; ii++)
            {
                for (int jj = 0; jj < ny; jj++)
                {
                    Console.WriteLine("Irradiance = " + _irr[jj + ii * ny]);
                }
            }
        }

        /// <summary>
        /// Builds a full 41 by 41 detector map at z_det. Seeds are traced once; for each pixel
        /// every seed is driven toward the pixel centre by RungeKutta, accepted hits are
        /// deduplicated by direction and summed, and the sums are binned into var3.bmp and var3.din
        /// and printed.
        /// </summary>
        public static void Example3()
        {
            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det; the pixel centres below use the same z.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
            Coating _c = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_c, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0,
                PropagationMechanism.UNDEFINED);
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0,
                PropagationMechanism.UNDEFINED);
            // Lens surfaces are added before the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // 16 seeds indexed i·number_of_rays + j.
            Ray[] _array_of_rays = new Ray[number_of_rays * number_of_rays];
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // Seed fan over rings and azimuths.
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    // Polar angle (i + 1)/n of atan(0.16) in degrees, 2.27° to 9.09°.
                    double theta = ((i + 1) / ((double)number_of_rays)) *
                        MathLib.Degrees(Math.Atan(0.16));
                    // Azimuth 45°, 135°, 225°, 315°.
                    double phi = (45.0 + j * 360 / (double)number_of_rays);
                    double _cos_theta = Math.Cos(MathLib.Radians(theta));
                    double _sin_theta = Math.Sin(MathLib.Radians(theta));
                    double _cos_phi = Math.Cos(MathLib.Radians(phi));
                    double _sin_phi = Math.Sin(MathLib.Radians(phi));
                    // reset comes before the seed is built.
                    Difvar.reset();
                    // Seed from (0, 0, −50) with x and y direction cosines, 1.0, 0.55 and three
                    // flags.
                    _array_of_rays[i * number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _cos_phi * _sin_theta,
                        _sin_phi * _sin_theta,
                        1.0, 0.55, true, true, false);

                    // Counters are zeroed per seed trace.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Traces the seed in place through ref.
                    _rt.TraceRay(ref _array_of_rays[i * number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);
                    // Seed landing point, which is the starting point of every pixel solve.
                    Print("On det: position = " + _array_of_rays[i * number_of_rays + j].Position.ToString());
                    // Seed Jacobian_XY; a zero here means that seed's first correction is skipped.
                    Print("On det: Jacobian = " + _array_of_rays[i * number_of_rays + j].Position.Jacobian_XY);
                }
            }
            // −2·(−1)/40 = 0.05 with the defaults.
            double _hor_pitch = -2.0 * x / (nx - 1);
            // Vertical pitch from the same rule.
            double _vert_pitch = -2.0 * y / (ny - 1);
            // Pixel centres and sums, indexed jp + ip·ny, 1681 entries.
            Vector[] _pixel_on_det = new Vector[nx * ny];
            double[] _irr = new double[nx * ny];
            // Receives one point per pixel once that pixel's sum is complete.
            Point3dContainer _3d_point = new Point3dContainer();

            // Solver work vector passed by ref.
            Vector _direction = new Vector();
            Vector _position;

            // Latest solver direction, carried between iterations.
            Vector _new_direction = new Vector();
            // Direction correction, starting as the zero vector.
            Vector _difdirection = new Vector();

            // Latest traced ray for the current seed and pixel.
            Ray _old_ray;

            // 2 by 2 matrix rewritten before each use.
            Matrix _jac = new Matrix();

            // Raster over pixels; every pixel tries all 16 seeds.
            for (int ip = 0; ip < nx; ip++)
            {
                for (int jp = 0; jp < ny; jp++)
                {


                    // Pixel centre (−1 + 0.05·ip, −1 + 0.05·jp, 60).
                    _pixel_on_det[jp + ip * ny] = new Vector(VectorType.POINT, x + ip * _hor_pitch,
                        y + jp * _vert_pitch, z_det);
                    _position = _pixel_on_det[jp + ip * ny];
                    // Logs which pixel the following lines belong to.
                    Print("pixel = " + _position.ToString());
                    // The sum starts at zero for each pixel.
                    _irr[jp + ip * ny] = 0.0;
                    // Per-pixel list of counted directions, at most one per seed.
                    Vector[] calculated_directions = new Vector[number_of_rays * number_of_rays];
                    // Count of filled direction slots.
                    int limit = 0;
                    for (int i = 0; i < number_of_rays; i++)
                    {
                        for (int j = 0; j < number_of_rays; j++)
                        {
                            // Same RungeKutta setup as Example2, but with rungekutta_steps (6).
                            RungeKutta _rung = new RungeKutta(
                                (Vector)_array_of_rays[i * number_of_rays + j].Position,
                                _position,
                                rungekutta_steps,
                                _array_of_rays[i * number_of_rays + j].Startdirection);
                            // _old_ray begins as the stored seed.
                            _old_ray = _array_of_rays[i * number_of_rays + j];
                            // Adjugate of the seed landing point's derivative matrix.
                            _jac.M[0, 0] = _old_ray.Position.Y.Dv[1];
                            _jac.M[0, 1] = -_old_ray.Position.X.Dv[1];
                            _jac.M[1, 0] = -_old_ray.Position.Y.Dv[0];
                            _jac.M[1, 1] = _old_ray.Position.X.Dv[0];

                            // A zero Jacobian skips the update, keeping the previous
                            // _difdirection.
                            if (_old_ray.Position.Jacobian_XY != 0.0)
                            {
                                // Inverse Jacobian × (pixel centre − seed landing point).
                                _difdirection = (1 / _old_ray.Position.Jacobian_XY) * _jac * (
                                      _position -
                                            (Vector)_array_of_rays[i * number_of_rays + j].Position);
                            }

                            // Steps while the latest ray lands exactly on the plane and the solver
                            // has not reported DONE.
                            while (_old_ray.Position.Z.V == _position.Z &&
                                _rung.Step(_difdirection, ref _direction, ref _new_direction) != RungeKuttaStatus.DONE)
                            {
                                // Unit-length direction; NaN if x² + y² > 1.
                                _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                    _new_direction.Y * _new_direction.Y));
                                // reset comes before the retraced ray is built.
                                Difvar.reset();
                                // Seed's start position, flux and wavelength with the new
                                // direction.
                                Ray _new_ray = new Ray(
                                    _array_of_rays[i * number_of_rays + j].Startposition,
                                    _new_direction,
                                    _array_of_rays[i * number_of_rays + j].Startflux,
                                    _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                                // Counters are zeroed per retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Jacobian at position
                                _rt.TraceRay(ref _new_ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);
                                // The loop's Z test follows this ray.
                                _old_ray = _new_ray;

                                // Matrix refreshed from the latest ray.
                                _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                
                                // The offset is still measured from the seed's stored landing
                                // point.
                                if (_new_ray.Position.Jacobian_XY != 0.0)
                                {
                                    _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * (
                                          _position -
                                                (Vector)_array_of_rays[i * number_of_rays + j].Position);
                                }
                            }
                            // Renormalises the final direction before the last trace.
                            _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                _new_direction.Y * _new_direction.Y));
                            // Shows the solver's step index, its status and the direction about to
                            // be traced.
                            Print("It nr : " + _rung.Istep + " Status : " + _rung.Status
                                + " calc dir = " + _new_direction.ToString());
                            // reset comes before the final candidate ray.
                            Difvar.reset();
                            // Final candidate with the seed's start values.
                            Ray _ray = new Ray(
                                    _array_of_rays[i * number_of_rays + j].Startposition,
                                    _new_direction,
                                    _array_of_rays[i * number_of_rays + j].Startflux,
                                    _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                            // Counters are zeroed before the final trace.
                            _number_of_steps = 0;
                            _total_distance = 0;

                            // Final trace, whose landing point decides acceptance.
                            _rt.TraceRay(ref _ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);
                            // Printed for every seed, before the hit and duplicate checks, so
                            // rejected rays appear too.
                            Print("On det: Irradiance = " + 
                                _ray.CalculateIrradiance_AB(Parametrisation.DirectionCosines));
                            // Prints the whole ray through its string conversion.
                            Print("On det: position = " + _ray);
                            // Exact plane test against z_det.
                            if (_ray.Position.Z.V == z_det)
                            {
                                // Landing point within eps2 of the pixel centre.
                                if (((Vector)_ray.Position - _position).Length < eps2)
                                {
                                    // Assumed new until a match within eps is found.
                                    bool newdirection = true;
                                    for (int ii = 0; ii < limit; ii++)
                                    {
                                        if ((calculated_directions[ii] -
                                            _ray.Direction).Length < eps)
                                        {
                                            newdirection = false;
                                            break;
                                        }
                                    }

                                    // Only a new direction adds irradiance.
                                    if (newdirection)
                                    {
                                        // Stored before limit is incremented.
                                        calculated_directions[limit] = _ray.Direction;
                                        ++limit;
                                        // Irradiance for direction-cosine parameters, added to
                                        // this pixel.
                                        _irr[jp + ip * ny] +=
                                            _ray.CalculateIrradiance_AB(Parametrisation.DirectionCosines);
                                    }

                                }
                            }
                        }
                    }
                    // Feeds the pixel centre and its sum. A pixel that no seed reached still gets
                    // a point with value 0.
                    _3d_point.Feed((DifVector)_pixel_on_det[jp + ip * ny],
                        _irr[jp + ip * ny], true);
                    // Clear is called on the tracer once per pixel, after the pixel's point has
                    // been fed.
                    _rt.Clear();
                }
            }
            // XY window with the Matlab colour scale for both exports.
            PlotParams _first_example_params = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // The window extends half a pitch past the outer centres: x and y from −1.025 to 1.025
            // and z from 59.5 to 60.5, so each centre sits in the middle of its cell.
            _3d_point.SetWindow(new Box(_pixel_on_det[0].X - .5 * _hor_pitch,
                _pixel_on_det[nx * ny - 1].X + .5 * _hor_pitch,
                _pixel_on_det[0].Y - .5 * _vert_pitch,
                _pixel_on_det[nx * ny - 1].Y + .5 * _vert_pitch,
                z_det - 0.5,
                z_det + 0.5));

            // nx bins, matching the pixel grid along x, with values summed per bin.
            Distribution _distribution = _3d_point.GenerateDistribution(
                    _first_example_params, nx,
                    DistributionFunctionType.dfSum, 0.0, -0.0);

            // Export stuff
            _distribution.Export(_first_example_params.Scale, "var3.bmp", DistributionOutputFormat.do24bitColor);
            // The same distribution written again with the .din extension.
            _distribution.Export(_first_example_params.Scale, "var3.din", DistributionOutputFormat.do24bitColor);

            // Prints the sums, one blank separator per ip row.
            for (int ii = 0; ii < nx; ii++)
            {
                Console.WriteLine("\n");
                for (int jj = 0; jj < ny; jj++)
                {
                    Console.WriteLine("Irradiance = " + _irr[jj + ii * ny]);
                }
            }
        }

        /// <summary>
        /// Example3 with one change: a seed that lands on an already-counted direction is flagged
        /// in _remaining_rays and skipped for every later pixel, not only the current one. This
        /// removes seeds from the scan as it proceeds.
        /// </summary>
        public static void Example4()
        {
            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
            Coating _c = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_c, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0,
                PropagationMechanism.UNDEFINED);
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0,
                PropagationMechanism.UNDEFINED);
            // Lens surfaces are added before the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // 16 seeds indexed i·number_of_rays + j.
            Ray[] _array_of_rays = new Ray[number_of_rays * number_of_rays];
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // Seed fan, identical to Example3.
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    // Polar angle in degrees, 2.27° to 9.09°.
                    double theta = ((i + 1) / ((double)number_of_rays)) *
                        MathLib.Degrees(Math.Atan(0.16));
                    // Azimuth 45°, 135°, 225°, 315°.
                    double phi = (45.0 + j * 360 / (double)number_of_rays);
                    double _cos_theta = Math.Cos(MathLib.Radians(theta));
                    double _sin_theta = Math.Sin(MathLib.Radians(theta));
                    double _cos_phi = Math.Cos(MathLib.Radians(phi));
                    double _sin_phi = Math.Sin(MathLib.Radians(phi));
                    // reset comes before the seed is built.
                    Difvar.reset();
                    // Seed from (0, 0, −50) with x and y direction cosines.
                    _array_of_rays[i * number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _cos_phi * _sin_theta,
                        _sin_phi * _sin_theta,
                        1.0, 0.55, true, true, false);

                    // Counters are zeroed per seed.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Seed trace in place through ref.
                    _rt.TraceRay(ref _array_of_rays[i * number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);
                    // Seed landing point.
                    Print("On det: position = " + _array_of_rays[i * number_of_rays + j].Position.ToString());
                    // Seed Jacobian_XY.
                    Print("On det: Jacobian = " + _array_of_rays[i * number_of_rays + j].Position.Jacobian_XY);
                }
            }
            // Pitch 0.05 with the defaults.
            double _hor_pitch = -2.0 * x / (nx - 1);
            // Vertical pitch from the same rule.
            double _vert_pitch = -2.0 * y / (ny - 1);
            // Pixel centres and sums indexed jp + ip·ny.
            Vector[] _pixel_on_det = new Vector[nx * ny];
            double[] _irr = new double[nx * ny];
            // One point per pixel.
            Point3dContainer _3d_point = new Point3dContainer();

            // Solver work vector passed by ref.
            Vector _direction = new Vector();
            Vector _position;

            // Latest solver direction.
            Vector _new_direction = new Vector();
            // Direction correction, starting as zero.
            Vector _difdirection = new Vector();

            // Latest traced ray for the current seed and pixel.
            Ray _old_ray;

            // Reused 2 by 2 matrix.
            Matrix _jac = new Matrix();

            // One flag per seed, kept for the whole scan rather than reset for each pixel.
            bool[] _remaining_rays = new bool[number_of_rays * number_of_rays];

            // All seeds start active.
            for (int i = 0; i < number_of_rays * number_of_rays; i++)
            {
                _remaining_rays[i] = true;
            }
               

            // Pixel raster; the active flags carry over from pixel to pixel.
            for (int ip = 0; ip < nx; ip++)
            {
                for (int jp = 0; jp < ny; jp++)
                {


                    // Pixel centre (−1 + 0.05·ip, −1 + 0.05·jp, z_det).
                    _pixel_on_det[jp + ip * ny] = new Vector(VectorType.POINT, x + ip * _hor_pitch,
                        y + jp * _vert_pitch, z_det);
                    _position = _pixel_on_det[jp + ip * ny];
                    // Logs the current pixel.
                    Print("pixel = " + _position.ToString());
                    // The sum starts at zero.
                    _irr[jp + ip * ny] = 0.0;
                    // Per-pixel list of counted directions.
                    Vector[] calculated_directions = new Vector[number_of_rays * number_of_rays];
                    // Count of filled direction slots.
                    int limit = 0;
                    for (int i = 0; i < number_of_rays; i++)
                    {
                        for (int j = 0; j < number_of_rays; j++)
                        {
                            // Seeds cleared at an earlier pixel are not solved again.
                            if (_remaining_rays[i * number_of_rays + j])
                            {
                                // Solver from the seed's landing point to this pixel with
                                // rungekutta_steps.
                                RungeKutta _rung = new RungeKutta(
                                    (Vector)_array_of_rays[i * number_of_rays + j].Position,
                                    _position,
                                    rungekutta_steps,
                                    _array_of_rays[i * number_of_rays + j].Startdirection);
                                // Starts from the stored seed.
                                _old_ray = _array_of_rays[i * number_of_rays + j];
                                // Adjugate of the landing point's derivative matrix.
                                _jac.M[0, 0] = _old_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_old_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_old_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _old_ray.Position.X.Dv[0];

                                // A zero Jacobian skips the update.
                                if (_old_ray.Position.Jacobian_XY != 0.0)
                                {
                                    // Inverse Jacobian × (pixel − seed landing point).
                                    _difdirection = (1 / _old_ray.Position.Jacobian_XY) * _jac * (
                                          _position -
                                                (Vector)_array_of_rays[i * number_of_rays + j].Position);
                                }

                                // Steps while the ray lands exactly on the plane and the solver is
                                // not DONE.
                                while (_old_ray.Position.Z.V == _position.Z &&
                                    _rung.Step(_difdirection, ref _direction, ref _new_direction) !=
                                    RungeKuttaStatus.DONE)
                                {
                                    // Unit-length direction; NaN if x² + y² > 1.
                                    _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                        _new_direction.Y * _new_direction.Y));
                                    // reset comes before the retraced ray.
                                    Difvar.reset();
                                    // Seed's start values with the new direction.
                                    Ray _new_ray = new Ray(
                                        _array_of_rays[i * number_of_rays + j].Startposition,
                                        _new_direction,
                                        _array_of_rays[i * number_of_rays + j].Startflux,
                                        _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                                    // Counters are zeroed per retrace.
                                    _number_of_steps = 0;
                                    _total_distance = 0;

                                    // Jacobian at position
                                    _rt.TraceRay(ref _new_ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                    // Latest ray used by the loop test.
                                    _old_ray = _new_ray;

                                    // Matrix refreshed from the latest ray.
                                    _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                    _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                    _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                    _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                    
                                    // The offset stays relative to the seed's landing point.
                                    if (_new_ray.Position.Jacobian_XY != 0.0)
                                    {
                                        _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * (
                                              _position -
                                                    (Vector)_array_of_rays[i * number_of_rays + j].Position);
                                    }
                                }
                                // Renormalises the final direction.
                                _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                    _new_direction.Y * _new_direction.Y));
                                // Solver step index, status and final direction.
                                Print("It nr : " + _rung.Istep + " Status : " + _rung.Status
                                    + " calc dir = " + _new_direction.ToString());
                                // reset comes before the final ray.
                                Difvar.reset();
                                // Final candidate ray.
                                Ray _ray = new Ray(
                                        _array_of_rays[i * number_of_rays + j].Startposition,
                                        _new_direction,
                                        _array_of_rays[i * number_of_rays + j].Startflux,
                                        _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                                // Counters are zeroed before the final trace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Final trace for the acceptance test.
                                _rt.TraceRay(ref _ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                // Printed for every active seed, accepted or not.
                                Print("On det: Irradiance = " +
                                    _ray.CalculateIrradiance_AB(Parametrisation.DirectionCosines));
                                Print("On det: position = " + _ray);
                                // Exact plane test.
                                if (_ray.Position.Z.V == z_det)
                                {
                                    // Within eps2 of the pixel centre.
                                    if (((Vector)_ray.Position - _position).Length < eps2)
                                    {
                                        // A duplicate clears the seed's flag. That skips the sum
                                        // below and also removes the seed from every remaining
                                        // pixel.
                                        for (int ii = 0; ii < limit; ii++)
                                        {
                                            if ((calculated_directions[ii] -
                                                _ray.Direction).Length < eps)
                                            {
                                                _remaining_rays[i * number_of_rays + j] = false;
                                                break;
                                            }
                                        }

                                        // The flag doubles as the new-direction test: if it is
                                        // still true, no match was found.
                                        if (_remaining_rays[i * number_of_rays + j])
                                        {
                                            // Stored before limit is incremented.
                                            calculated_directions[limit] = _ray.Direction;
                                            ++limit;
                                            // Irradiance for direction cosines, added to this
                                            // pixel.
                                            _irr[jp + ip * ny] +=
                                                _ray.CalculateIrradiance_AB(Parametrisation.DirectionCosines);
                                        }

                                    }
                                }
                            }
                        }
                    }
                    // Feeds the pixel centre and its sum, zero if nothing was accepted.
                    _3d_point.Feed((DifVector)_pixel_on_det[jp + ip * ny],
                        _irr[jp + ip * ny], true);
                    // Clear runs once per pixel, after the feed.
                    _rt.Clear();
                }
            }
            // XY window with the Matlab scale.
            PlotParams _first_example_params = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Window half a pitch past the outer centres: ±1.025 in x and y, 59.5 to 60.5 in z.
            _3d_point.SetWindow(new Box(_pixel_on_det[0].X - .5 * _hor_pitch,
                _pixel_on_det[nx * ny - 1].X + .5 * _hor_pitch,
                _pixel_on_det[0].Y - .5 * _vert_pitch,
                _pixel_on_det[nx * ny - 1].Y + .5 * _vert_pitch,
                z_det - 0.5,
                z_det + 0.5));

            // nx bins with summed values.
            Distribution _distribution = _3d_point.GenerateDistribution(
                    _first_example_params, nx,
                    DistributionFunctionType.dfSum, 0.0, -0.0);

            // Export stuff
            _distribution.Export(_first_example_params.Scale, "var4.bmp", DistributionOutputFormat.do24bitColor);
            // The same distribution with the .din extension.
            _distribution.Export(_first_example_params.Scale, "var4.din", DistributionOutputFormat.do24bitColor);

            // Prints the sums row by row.
            for (int ii = 0; ii < nx; ii++)
            {
                Console.WriteLine("\n");
                for (int jj = 0; jj < ny; jj++)
                {
                    Console.WriteLine("Irradiance = " + _irr[jj + ii * ny]);
                }
            }
        }

        /// <summary>
        /// Example3 plus a Newton refinement. After the RungeKutta loop the ray is traced and a
        /// Newton solver is started from its landing point; the direction is corrected by the
        /// inverse Jacobian times the solver's Tdelta until DONE. The final ray is then checked,
        /// deduplicated per pixel and summed into var5.bmp and var5.din.
        /// </summary>
        public static void Example5()
        {
            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
            Coating _c = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_c, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0,
                PropagationMechanism.UNDEFINED);
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0,
                PropagationMechanism.UNDEFINED);
            // Lens surfaces are added before the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // 16 seeds indexed i·number_of_rays + j.
            Ray[] _array_of_rays = new Ray[number_of_rays * number_of_rays];
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // Seed fan identical to Example3, traced without prints.
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    // Polar angle in degrees, 2.27° to 9.09°.
                    double theta = ((i + 1) / ((double)number_of_rays)) *
                        MathLib.Degrees(Math.Atan(0.16));
                    // Azimuth 45°, 135°, 225°, 315°.
                    double phi = (45.0 + j * 360 / (double)number_of_rays);
                    double _cos_theta = Math.Cos(MathLib.Radians(theta));
                    double _sin_theta = Math.Sin(MathLib.Radians(theta));
                    double _cos_phi = Math.Cos(MathLib.Radians(phi));
                    double _sin_phi = Math.Sin(MathLib.Radians(phi));
                    // reset comes before the seed is built.
                    Difvar.reset();
                    // Seed from (0, 0, −50) with x and y direction cosines.
                    _array_of_rays[i * number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _cos_phi * _sin_theta,
                        _sin_phi * _sin_theta,
                        1.0, 0.55, true, true, false);

                    // Counters are zeroed per seed.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Seed trace in place through ref.
                    _rt.TraceRay(ref _array_of_rays[i * number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);
                }
            }
            // Pitch 0.05 with the defaults.
            double _hor_pitch = -2.0 * x / (nx - 1);
            // Vertical pitch from the same rule.
            double _vert_pitch = -2.0 * y / (ny - 1);
            // Pixel centres and sums indexed jp + ip·ny.
            Vector[] _pixel_on_det = new Vector[nx * ny];
            double[] _irr = new double[nx * ny];
            // One point per pixel.
            Point3dContainer _3d_point = new Point3dContainer();

            // Work vector shared by both solvers through ref.
            Vector _direction = new Vector();
            Vector _position;

            // Latest direction, carried from the RungeKutta stage into the Newton stage.
            Vector _new_direction = new Vector();
            // Direction correction for both solvers.
            Vector _difdirection = new Vector();
            // Latest ray of the RungeKutta stage.
            Ray _old_ray;

            // Reused 2 by 2 matrix.
            Matrix _jac = new Matrix();


            // Pixel raster; unlike Example4, every seed is tried at every pixel.
            for (int ip = 0; ip < nx; ip++)
            {
                for (int jp = 0; jp < ny; jp++)
                {


                    // Pixel centre (−1 + 0.05·ip, −1 + 0.05·jp, z_det).
                    _pixel_on_det[jp + ip * ny] = new Vector(VectorType.POINT, x + ip * _hor_pitch,
                        y + jp * _vert_pitch, z_det);
                    _position = _pixel_on_det[jp + ip * ny];
                    // Logs the current pixel.
                    Print("pixel = " + _position.ToString());
                    // The sum starts at zero.
                    _irr[jp + ip * ny] = 0.0;
                    // Per-pixel list of counted directions.
                    Vector[] calculated_directions = new Vector[number_of_rays * number_of_rays];
                    // Count of filled direction slots.
                    int limit = 0;
                    for (int i = 0; i < number_of_rays; i++)
                    {
                        for (int j = 0; j < number_of_rays; j++)
                        {
                            // RungeKutta stage, set up as in Example3.
                            RungeKutta _rung = new RungeKutta(
                                (Vector)_array_of_rays[i * number_of_rays + j].Position,
                                _position,
                                rungekutta_steps,
                                _array_of_rays[i * number_of_rays + j].Startdirection);

                            // Starts from the stored seed.
                            _old_ray = _array_of_rays[i * number_of_rays + j];
                            // Adjugate of the seed landing point's derivative matrix.
                            _jac.M[0, 0] = _old_ray.Position.Y.Dv[1];
                            _jac.M[0, 1] = -_old_ray.Position.X.Dv[1];
                            _jac.M[1, 0] = -_old_ray.Position.Y.Dv[0];
                            _jac.M[1, 1] = _old_ray.Position.X.Dv[0];

                            // A zero Jacobian skips the update.
                            if (_old_ray.Position.Jacobian_XY != 0.0)
                            {
                                // Inverse Jacobian × (pixel − seed landing point).
                                _difdirection = (1 / _old_ray.Position.Jacobian_XY) * _jac * (
                                      _position -
                                            (Vector)_array_of_rays[i * number_of_rays + j].Position);
                            }

                            // RungeKutta loop with the usual plane and DONE guards.
                            while (_old_ray.Position.Z.V == _position.Z &&
                                _rung.Step(_difdirection, ref _direction, ref _new_direction) != RungeKuttaStatus.DONE)
                            {
                                // Unit-length direction; NaN if x² + y² > 1.
                                _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X +
                                    _new_direction.Y * _new_direction.Y));
                                // reset comes before the retraced ray.
                                Difvar.reset();
                                // Seed's start values with the new direction.
                                Ray _new_ray = new Ray(
                                    _array_of_rays[i * number_of_rays + j].Startposition,
                                    _new_direction,
                                    _array_of_rays[i * number_of_rays + j].Startflux,
                                    _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                                // Counters are zeroed per retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Jacobian at position
                                _rt.TraceRay(ref _new_ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);
                                // Latest ray for the loop test.
                                _old_ray = _new_ray;

                                // Matrix refreshed from the latest ray.
                                _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                
                                // The offset is still taken from the seed's landing point.
                                if (_new_ray.Position.Jacobian_XY != 0.0)
                                {
                                    _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * (
                                          _position -
                                                (Vector)_array_of_rays[i * number_of_rays + j].Position);
                                }
                            }
                            // Renormalised result of the RungeKutta stage.
                            _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                _new_direction.Y * _new_direction.Y));
                            // reset comes before the ray that starts the Newton stage.
                            Difvar.reset();
                            // Ray built from the RungeKutta result.
                            Ray _ray = new Ray(
                                    _array_of_rays[i * number_of_rays + j].Startposition,
                                    _new_direction,
                                    _array_of_rays[i * number_of_rays + j].Startflux,
                                    _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                            // Counters are zeroed before tracing it.
                            _number_of_steps = 0;
                            _total_distance = 0;

                            // Its landing point is where Newton starts.
                            _rt.TraceRay(ref _ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);
                            // Position before refinement, for comparison with the After Newton
                            // line.
                            Print("Before Newton: position = " + _ray.Position.ToString());

                            // Newton starts where the RungeKutta result landed, targets the same
                            // pixel, uses newton_steps (2), and begins from this ray's start
                            // direction.
                            Newton _newton = new Newton((Vector)_ray.Position, _position, newton_steps,
                                _ray.Startdirection);

                            // Matrix rebuilt from the ray after the RungeKutta stage, not from the
                            // seed.
                            _jac.M[0, 0] = _ray.Position.Y.Dv[1];
                            _jac.M[0, 1] = -_ray.Position.X.Dv[1];
                            _jac.M[1, 0] = -_ray.Position.Y.Dv[0];
                            _jac.M[1, 1] = _ray.Position.X.Dv[0];

                            // A zero Jacobian skips the update, so Newton steps with the last
                            // RungeKutta correction.
                            if (_ray.Position.Jacobian_XY != 0.0)
                            {
                                // Correction = inverse Jacobian × Tdelta; the offset is read from
                                // the Newton solver instead of being computed as target minus
                                // landing point.
                                _difdirection = (1 / _ray.Position.Jacobian_XY) * _jac * _newton.Tdelta ;
                                // Diagnostic prints of the pieces of the first Newton correction.
                                Print("ray.Position.Jacobian_XY = " + _ray.Position.Jacobian_XY);
                                Print("newton.Tdelta = " + _newton.Tdelta);
                                Print("difdirection = " + _difdirection);
                            }

                            // Same guards as the RungeKutta loop: stepping stops once the ray
                            // misses the plane or Newton reports DONE.
                            while (_ray.Position.Z.V == _position.Z &&
                                _newton.Step(_difdirection, ref _direction, ref _new_direction) != NewtonStatus.DONE)
                            {
                                // Unit-length direction; NaN if x² + y² > 1.
                                _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                    _new_direction.Y * _new_direction.Y));
                                // reset comes before the retraced ray.
                                Difvar.reset();
                                // Seed's start values with the Newton direction.
                                Ray _new_ray = new Ray(
                                    _array_of_rays[i * number_of_rays + j].Startposition,
                                    _new_direction,
                                    _array_of_rays[i * number_of_rays + j].Startflux,
                                    _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                                // Counters are zeroed per retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Jacobian at position
                                _rt.TraceRay(ref _new_ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);
                                // _ray now holds the latest trace, so both the Z test and the next
                                // matrix use it.
                                _ray = _new_ray;

                                // Matrix refreshed from the latest ray.
                                _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                
                                // Correction recomputed with the solver's current Tdelta.
                                if (_new_ray.Position.Jacobian_XY != 0.0)
                                {
                                    _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * _newton.Tdelta;
                                }
                            }
                            // Renormalises the final Newton direction.
                            _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                _new_direction.Y * _new_direction.Y));
                            // reset comes before the final ray.
                            Difvar.reset();
                            // Final candidate, which replaces _ray.
                            _ray = new Ray(
                                    _array_of_rays[i * number_of_rays + j].Startposition,
                                    _new_direction,
                                    _array_of_rays[i * number_of_rays + j].Startflux,
                                    _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                            // Counters are zeroed before the final trace.
                            _number_of_steps = 0;
                            _total_distance = 0;

                            // Final trace for the acceptance test.
                            _rt.TraceRay(ref _ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);
                            // Printed for every seed, accepted or not.
                            Print("On det: Irradiance = " +
                                    _ray.CalculateIrradiance_AB(Parametrisation.DirectionCosines));
                            // Position after refinement, for comparison with the Before Newton
                            // line.
                            Print("After Newton: position = " + _ray);

                            // Exact plane test.
                            if (_ray.Position.Z.V == z_det)
                            {
                                // Within eps2 of the pixel centre.
                                if (((Vector)_ray.Position - _position).Length < eps2)
                                {
                                    // Duplicate check per pixel, as in Example3.
                                    bool newdirection = true;
                                    for (int ii = 0; ii < limit; ii++)
                                    {
                                        if ((calculated_directions[ii] -
                                            _ray.Direction).Length < eps)
                                        {
                                            newdirection = false;
                                            break;
                                        }
                                    }

                                    // Shows whether the direction was new.
                                    Print("newdirection = " + newdirection);
                                    // Only new directions add irradiance.
                                    if (newdirection)
                                    {
                                        // Stored before limit is incremented.
                                        calculated_directions[limit] = _ray.Direction;
                                        ++limit;
                                        // Irradiance for direction cosines, added to the pixel.
                                        _irr[jp + ip * ny] +=
                                            _ray.CalculateIrradiance_AB(Parametrisation.DirectionCosines);
                                    }

                                }
                            }
                        }
                    }
                    // Feeds the pixel centre and its sum.
                    _3d_point.Feed((DifVector)_pixel_on_det[jp + ip * ny],
                        _irr[jp + ip * ny], true);
                    // Clear runs once per pixel, after the feed.
                    _rt.Clear();
                }
            }
            // XY window with the Matlab scale.
            PlotParams _first_example_params = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Window ±1.025 in x and y and 59.5 to 60.5 in z.
            _3d_point.SetWindow(new Box(_pixel_on_det[0].X - .5 * _hor_pitch,
                _pixel_on_det[nx * ny - 1].X + .5 * _hor_pitch,
                _pixel_on_det[0].Y - .5 * _vert_pitch,
                _pixel_on_det[nx * ny - 1].Y + .5 * _vert_pitch,
                z_det - 0.5,
                z_det + 0.5));

            // nx bins with summed values.
            Distribution _distribution = _3d_point.GenerateDistribution(
                    _first_example_params, nx,
                    DistributionFunctionType.dfSum, 0.0, -0.0);

            // Export stuff
            _distribution.Export(_first_example_params.Scale, "var5.bmp", DistributionOutputFormat.do24bitColor);
            // The same distribution with the .din extension.
            _distribution.Export(_first_example_params.Scale, "var5.din", DistributionOutputFormat.do24bitColor);

            // Prints the sums row by row.
            for (int ii = 0; ii < nx; ii++)
            {
                Console.WriteLine("\n");
                for (int jj = 0; jj < ny; jj++)
                {
                    Console.WriteLine("Irradiance = " + _irr[jj + ii * ny]);
                }
            }
        }

        /// <summary>
        /// Combines Example4's persistent _remaining_rays with Example5's RungeKutta-then-Newton
        /// refinement, writes var6.bmp and var6.din, and prints the sums. It leaves out most of
        /// Example5's per-seed diagnostic prints.
        /// </summary>
        public static void Example6()
        {
            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
            Coating _c = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_c, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0,
                PropagationMechanism.UNDEFINED);
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0,
                PropagationMechanism.UNDEFINED);
            // Lens surfaces are added before the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // 16 seeds indexed i·number_of_rays + j.
            Ray[] _array_of_rays = new Ray[number_of_rays * number_of_rays];
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // Seed fan identical to Example5.
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    // Polar angle in degrees, 2.27° to 9.09°.
                    double theta = ((i + 1) / ((double)number_of_rays)) *
                        MathLib.Degrees(Math.Atan(0.16));
                    // Azimuth 45°, 135°, 225°, 315°.
                    double phi = (45.0 + j * 360 / (double)number_of_rays);
                    double _cos_theta = Math.Cos(MathLib.Radians(theta));
                    double _sin_theta = Math.Sin(MathLib.Radians(theta));
                    double _cos_phi = Math.Cos(MathLib.Radians(phi));
                    double _sin_phi = Math.Sin(MathLib.Radians(phi));
                    // reset comes before the seed is built.
                    Difvar.reset();
                    // Seed from (0, 0, −50) with x and y direction cosines.
                    _array_of_rays[i * number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _cos_phi * _sin_theta,
                        _sin_phi * _sin_theta,
                        1.0, 0.55, true, true, false);

                    // Counters are zeroed per seed.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Seed trace in place through ref.
                    _rt.TraceRay(ref _array_of_rays[i * number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);
                }
            }
            // Pitch 0.05 with the defaults.
            double _hor_pitch = -2.0 * x / (nx - 1);
            // Vertical pitch from the same rule.
            double _vert_pitch = -2.0 * y / (ny - 1);
            // Pixel centres and sums indexed jp + ip·ny.
            Vector[] _pixel_on_det = new Vector[nx * ny];
            double[] _irr = new double[nx * ny];
            // One point per pixel.
            Point3dContainer _3d_point = new Point3dContainer();
            
            // Work vector shared by both solvers.
            Vector _direction = new Vector();
            Vector _position;

            // Latest direction carried from the RungeKutta stage into the Newton stage.
            Vector _new_direction = new Vector();
            // Direction correction for both solvers.
            Vector _difdirection = new Vector();

            // Reused 2 by 2 matrix.
            Matrix _jac = new Matrix();

            // Flags persist over the whole scan, as in Example4.
            bool[] _remaining_rays = new bool[number_of_rays * number_of_rays];

            // All seeds start active.
            for (int i = 0; i < number_of_rays * number_of_rays; i++)
            {
                _remaining_rays[i] = true;
            }


            // Pixel raster with seeds dropping out as duplicates are found.
            for (int ip = 0; ip < nx; ip++)
            {
                for (int jp = 0; jp < ny; jp++)
                {


                    // Pixel centre (−1 + 0.05·ip, −1 + 0.05·jp, z_det).
                    _pixel_on_det[jp + ip * ny] = new Vector(VectorType.POINT, x + ip * _hor_pitch,
                        y + jp * _vert_pitch, z_det);
                    _position = _pixel_on_det[jp + ip * ny];
                    // The sum starts at zero.
                    _irr[jp + ip * ny] = 0.0;
                    // Per-pixel list of counted directions.
                    Vector[] calculated_directions = new Vector[number_of_rays * number_of_rays];
                    // Count of filled direction slots.
                    int limit = 0;
                    for (int i = 0; i < number_of_rays; i++)
                    {
                        for (int j = 0; j < number_of_rays; j++)
                        {
                            // Only seeds still flagged are solved.
                            if (_remaining_rays[i * number_of_rays + j])
                            {
                                // RungeKutta stage from the seed's landing point to the pixel.
                                RungeKutta _rung = new RungeKutta(
                                    (Vector)_array_of_rays[i * number_of_rays + j].Position,
                                    _position,
                                    rungekutta_steps,
                                    _array_of_rays[i * number_of_rays + j].Startdirection);

                                // Declared for each seed here, unlike the method-level _old_ray of
                                // the earlier examples.
                                Ray _old_ray = _array_of_rays[i * number_of_rays + j];
                                // Adjugate of the seed landing point's derivative matrix.
                                _jac.M[0, 0] = _old_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_old_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_old_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _old_ray.Position.X.Dv[0];

                                // A zero Jacobian skips the update.
                                if (_old_ray.Position.Jacobian_XY != 0.0)
                                {
                                    // Inverse Jacobian × (pixel − seed landing point).
                                    _difdirection = (1 / _old_ray.Position.Jacobian_XY) * _jac * (
                                          _position -
                                                (Vector)_array_of_rays[i * number_of_rays + j].Position);
                                }

                                // RungeKutta loop with the plane and DONE guards.
                                while (_old_ray.Position.Z.V == _position.Z &&
                                    _rung.Step(_difdirection, ref _direction, ref _new_direction) !=
                                    RungeKuttaStatus.DONE)
                                {
                                    // Unit-length direction; NaN if x² + y² > 1.
                                    _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                        _new_direction.Y * _new_direction.Y));
                                    // reset comes before the retraced ray.
                                    Difvar.reset();
                                    // Seed's start values with the new direction.
                                    Ray _new_ray = new Ray(
                                        _array_of_rays[i * number_of_rays + j].Startposition,
                                        _new_direction,
                                        _array_of_rays[i * number_of_rays + j].Startflux,
                                        _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                                    // Counters are zeroed per retrace.
                                    _number_of_steps = 0;
                                    _total_distance = 0;

                                    // Jacobian at position
                                    _rt.TraceRay(ref _new_ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                    // Latest ray for the loop test.
                                    _old_ray = _new_ray;

                                    // Matrix refreshed from the latest ray.
                                    _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                    _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                    _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                    _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                    
                                    // The offset stays relative to the seed's landing point.
                                    if (_new_ray.Position.Jacobian_XY != 0.0)
                                    {
                                        _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * (
                                              _position -
                                                    (Vector)_array_of_rays[i * number_of_rays + j].Position);
                                    }
                                }
                                // Renormalised RungeKutta result.
                                _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                    _new_direction.Y * _new_direction.Y));
                                // reset comes before the ray that starts the Newton stage.
                                Difvar.reset();
                                // Ray built from the RungeKutta result.
                                Ray _ray = new Ray(_array_of_rays[i * number_of_rays + j].Startposition,
                                        _new_direction,
                                        _array_of_rays[i * number_of_rays + j].Startflux,
                                        _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                                // Counters are zeroed before tracing it.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Its landing point is where Newton starts.
                                _rt.TraceRay(ref _ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                // Newton from that landing point to the pixel with newton_steps.
                                Newton _newton = new Newton((Vector)_ray.Position, _position, newton_steps,
                                    _ray.Startdirection);

                                // Matrix rebuilt from the post-RungeKutta ray.
                                _jac.M[0, 0] = _ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _ray.Position.X.Dv[0];

                                // A zero Jacobian skips the update.
                                if (_ray.Position.Jacobian_XY != 0.0)
                                {
                                    // Inverse Jacobian × Tdelta.
                                    _difdirection = (1 / _ray.Position.Jacobian_XY) * _jac * _newton.Tdelta;
                                }

                                // Newton loop with the plane and DONE guards.
                                while (_ray.Position.Z.V == _position.Z &&
                                    _newton.Step(_difdirection, ref _direction, ref _new_direction) != NewtonStatus.DONE)
                                {
                                    // Unit-length direction; NaN if x² + y² > 1.
                                    _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                        _new_direction.Y * _new_direction.Y));
                                    // reset comes before the retraced ray.
                                    Difvar.reset();
                                    // Seed's start values with the Newton direction.
                                    Ray _new_ray = new Ray(
                                        _array_of_rays[i * number_of_rays + j].Startposition,
                                        _new_direction,
                                        _array_of_rays[i * number_of_rays + j].Startflux,
                                        _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                                    // Counters are zeroed per retrace.
                                    _number_of_steps = 0;
                                    _total_distance = 0;

                                    // Jacobian at position
                                    _rt.TraceRay(ref _new_ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                    // _ray follows the latest trace for the Z test.
                                    _ray = _new_ray;

                                    // Matrix refreshed from the latest ray.
                                    _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                    _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                    _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                    _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                    
                                    // Correction recomputed with the current Tdelta.
                                    if (_new_ray.Position.Jacobian_XY != 0.0)
                                    {
                                        _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * _newton.Tdelta;
                                    }
                                }
                                // Renormalised final direction.
                                _new_direction.Z = Math.Sqrt(1.0 - (_new_direction.X * _new_direction.X + 
                                    _new_direction.Y * _new_direction.Y));
                                // reset comes before the final ray.
                                Difvar.reset();
                                // Final candidate, which replaces _ray.
                                _ray = new Ray(_array_of_rays[i * number_of_rays + j].Startposition,
                                        _new_direction,
                                        _array_of_rays[i * number_of_rays + j].Startflux,
                                        _array_of_rays[i * number_of_rays + j].Wavelength, true, true, false);

                                // Counters are zeroed before the final trace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Final trace for the acceptance test.
                                _rt.TraceRay(ref _ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);


                                // Exact plane test.
                                if (_ray.Position.Z.V == z_det)
                                {
                                    // Within eps2 of the pixel centre.
                                    if (((Vector)_ray.Position - _position).Length < eps2)
                                    {
                                        // A duplicate clears the seed's flag for the rest of the
                                        // scan.
                                        for (int ii = 0; ii < limit; ii++)
                                        {
                                            if ((calculated_directions[ii] -
                                                _ray.Direction).Length < eps)
                                            {
                                                _remaining_rays[i * number_of_rays + j] = false;
                                                break;
                                            }
                                        }

                                        // A flag that is still true means the direction is new for
                                        // this pixel.
                                        if (_remaining_rays[i * number_of_rays + j])
                                        {
                                            // Stored before limit is incremented.
                                            calculated_directions[limit] = _ray.Direction;
                                            ++limit;
                                            // Irradiance for direction cosines, added to the
                                            // pixel.
                                            _irr[jp + ip * ny] +=
                                                _ray.CalculateIrradiance_AB(Parametrisation.DirectionCosines);
                                        }

                                    }
                                }
                            }
                        }
                    }
                    // Feeds the pixel centre and its sum.
                    _3d_point.Feed((DifVector)_pixel_on_det[jp + ip * ny],
                        _irr[jp + ip * ny], true);
                    // Clear runs once per pixel, after the feed.
                    _rt.Clear();
                }
            }
            // XY window with the Matlab scale.
            PlotParams _first_example_params = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Window ±1.025 in x and y and 59.5 to 60.5 in z.
            _3d_point.SetWindow(new Box(_pixel_on_det[0].X - .5 * _hor_pitch,
                _pixel_on_det[nx * ny - 1].X + .5 * _hor_pitch,
                _pixel_on_det[0].Y - .5 * _vert_pitch,
                _pixel_on_det[nx * ny - 1].Y + .5 * _vert_pitch,
                z_det - 0.5,
                z_det + 0.5));

            // nx bins with summed values.
            Distribution _distribution = _3d_point.GenerateDistribution(
                    _first_example_params, nx,
                    DistributionFunctionType.dfSum, 0.0, -0.0);

            // Export stuff
            _distribution.Export(_first_example_params.Scale, "var6.bmp", DistributionOutputFormat.do24bitColor);
            // The same distribution with the .din extension.
            _distribution.Export(_first_example_params.Scale, "var6.din", DistributionOutputFormat.do24bitColor);

            // Prints the sums row by row.
            for (int ii = 0; ii < nx; ii++)
            {
                Console.WriteLine("\n");
                for (int jj = 0; jj < ny; jj++)
                {
                    Console.WriteLine("Irradiance = " + _irr[jj + ii * ny]);
                }
            }
        }

        /// <summary>
        /// Repeats Example6 with θ and φ seeded as Difvar values and both solvers started from (θ,
        /// φ, 1, 0). Between iterations the solver's x and y outputs go through 1 + w2/4 and Cos to
        /// form new angles and then spherical direction cosines. Each accepted hit is weighted by
        /// |Direction.Z / div| before being summed into var7.bmp and var7.din.
        /// </summary>
        public static void Example7()
        {
            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), z_det);
            Coating _coating = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_coating, _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0, 
                PropagationMechanism.UNDEFINED);
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0, 
                PropagationMechanism.UNDEFINED);
            // Lens surfaces are added before the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // Pitch 0.05 with the defaults, computed before the seeds here.
            double _hor_pitch = -2.0 * x / (nx - 1);
            // Vertical pitch from the same rule.
            double _vert_pitch = -2.0 * y / (ny - 1);


            // 16 seeds indexed i·number_of_rays + j.
            Ray[] _array_of_rays = new Ray[number_of_rays * number_of_rays];
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // Seeds built as in Example000, with Difvar angles.
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    // reset comes before the flagged θ and φ.
                    Difvar.reset();
                    // θ in radians, 0.0397 to 0.1587 for n = 4.
                    Difvar _theta = new Difvar(((i + 1) / ((double)number_of_rays)) *
                        MathLib.Degrees(Math.Atan(0.16)) * Math.PI / 180.0, true);
                    // φ in radians, starting at π/4.
                    Difvar _phi = new Difvar((45.0 + j * 360 / (double)number_of_rays) * Math.PI / 180.0, true);
                    // Difvar trigonometry keeps the components tied to θ and φ.
                    Difvar _cos_theta = Difvar.Cos(_theta);
                    Difvar _sin_theta = Difvar.Sin(_theta);
                    Difvar _cos_phi = Difvar.Cos(_phi);
                    Difvar _sin_phi = Difvar.Sin(_phi);
                    // Spherical direction cosines, a unit vector.
                    Difvar _a = _cos_phi * _sin_theta;
                    Difvar _b = _sin_phi * _sin_theta;
                    Difvar _c = _cos_theta;
                    // Seed from (0, 0, −50) with three Difvar components, 1.0, 0.55 and one flag.
                    _array_of_rays[i * number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _a, _b, _c, 1.0, 0.55, true);

                    // Counters are zeroed per seed.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Seed trace in place through ref.
                    _rt.TraceRay(ref _array_of_rays[i * number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);
                }
            }
            // Pixel centres and sums indexed jp + ip·ny.
            Vector[] _pixel_on_det = new Vector[nx * ny];
            double[] _irr = new double[nx * ny];
            // One point per pixel.
            Point3dContainer _3d_point = new Point3dContainer();

            // Work vector shared by both solvers.
            Vector _direction = new Vector();
            // The initial value is the first pixel centre; it is replaced for each pixel below.
            Vector _position = new Vector(VectorType.POINT, x, y, z_det);

            Vector _old_direction = new Vector();
            // Latest solver output, read as u and v in the loops.
            Vector _new_direction = new Vector();
            // Direction correction for both solvers.
            Vector _difdirection = new Vector();

            // Reused 2 by 2 matrix.
            Matrix _jac = new Matrix();

            // Flags persist over the whole scan.
            bool[] _remaining_rays = new bool[number_of_rays * number_of_rays];

            // All seeds start active.
            for (int i = 0; i < number_of_rays * number_of_rays; i++)
            {
                _remaining_rays[i] = true;
            }

            // Pixel raster.
            for (int ip = 0; ip < nx; ip++)
            {
                for (int jp = 0; jp < ny; jp++)
                {


                    // Pixel centre (−1 + 0.05·ip, −1 + 0.05·jp, z_det).
                    _pixel_on_det[jp + ip * ny] = new Vector(VectorType.POINT, x + ip * _hor_pitch,
                        y + jp * _vert_pitch, z_det);
                    _position = _pixel_on_det[jp + ip * ny];
                    // Logs the current pixel.
                    Print("pixel = " + _position.ToString());
                    // The sum starts at zero.
                    _irr[jp + ip * ny] = 0.0;
                    // Per-pixel list of counted directions.
                    Vector[] calculated_directions = new Vector[number_of_rays * number_of_rays];
                    // Count of filled direction slots.
                    int limit = 0;
                    for (int i = 0; i < number_of_rays; i++)
                    {
                        for (int j = 0; j < number_of_rays; j++)
                        {
                            // Recreates θ and φ for each seed after reset with the seeding
                            // formulas, so the solver starts from the seed's own angles.
                            Difvar.reset();
                            Difvar _theta = new Difvar(((i + 1) / ((double)number_of_rays)) *
                                MathLib.Degrees(Math.Atan(0.16)) * Math.PI / 180.0, true);
                            Difvar _phi = new Difvar((45.0 + j * 360 / (double)number_of_rays) * Math.PI / 180.0, true);
                            // The start vector holds θ, φ, 1 and 0, not the seed's direction
                            // cosines.
                            RungeKutta _rung = new RungeKutta(
                                (Vector)_array_of_rays[i * number_of_rays + j].Position,
                                _position,
                                rungekutta_steps,
                                new Vector(_theta.V,_phi.V,1.0,0.0));

                            // Starts from the stored seed; declared per seed.
                            Ray _old_ray = _array_of_rays[i * number_of_rays + j];
                            // Adjugate of the seed landing point's derivative matrix.
                            _jac.M[0, 0] = _old_ray.Position.Y.Dv[1];
                            _jac.M[0, 1] = -_old_ray.Position.X.Dv[1];
                            _jac.M[1, 0] = -_old_ray.Position.Y.Dv[0];
                            _jac.M[1, 1] = _old_ray.Position.X.Dv[0];

                            // A zero Jacobian skips the update.
                            if (_old_ray.Position.Jacobian_XY != 0.0)
                            {
                                // The offset is wrapped in a new Vector built from the DifVector
                                // difference.
                                _difdirection = (1 / _old_ray.Position.Jacobian_XY) * _jac * (
                                      new Vector(_position -
                                            _array_of_rays[i * number_of_rays + j].Position));
                            }

                            // RungeKutta loop with the plane and DONE guards.
                            while (_old_ray.Position.Z.V == _position.Z &&
                                _rung.Step(_difdirection, ref _direction, ref _new_direction) != 
                                RungeKuttaStatus.DONE)
                            {
                                // reset comes before the flagged u and v.
                                Difvar.reset();

                                // The solver's x output is read as u.
                                Difvar _u = new Difvar(_new_direction.X, true);
                                // The solver's y output is read as v.
                                Difvar _v = new Difvar(_new_direction.Y, true);
                                // w2 = u² + v².
                                Difvar _w2 = _u * _u + _v * _v;
                                // div = 1 + w2/4, never below 1.
                                Difvar _div = 1.0 + 0.25 * _w2;
                                // New θ and φ are Cos(u/div) and Cos(v/div), expanded below into
                                // direction cosines just as in the seeding loop.
                                _theta = Difvar.Cos(_u / _div);
                                _phi = Difvar.Cos(_v / _div);
                                Difvar _cos_theta = Difvar.Cos(_theta);
                                Difvar _sin_theta = Difvar.Sin(_theta);
                                Difvar _cos_phi = Difvar.Cos(_phi);
                                Difvar _sin_phi = Difvar.Sin(_phi);
                                // Spherical direction cosines from the new angles, a unit vector.
                                Difvar _a = _cos_phi * _sin_theta;
                                Difvar _b = _sin_phi * _sin_theta;
                                Difvar _c = _cos_theta;
                                // Rebuilt at (0, 0, −50) with fixed 1.0 and 0.55 instead of the
                                // seed's stored values.
                                Ray _new_ray = new Ray(0.0, 0.0, -50.0,
                                    _a, _b, _c, 1.0, 0.55, true);

                                // Counters are zeroed per retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Jacobian at position
                                _rt.TraceRay(ref _new_ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                // Latest ray for the loop test.
                                _old_ray = _new_ray;

                                // Matrix refreshed from the latest ray.
                                _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                
                                // The offset is still measured from the seed's landing point.
                                if (_new_ray.Position.Jacobian_XY != 0.0)
                                {
                                    _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * (
                                          new Vector(_position -
                                                _array_of_rays[i * number_of_rays + j].Position));
                                }
                            }
                            // reset comes before rebuilding the RungeKutta result.
                            Difvar.reset();
                            // The final solver x and y, read as u and v again.
                            Difvar _u_1 = new Difvar(_new_direction.X, true);
                            Difvar _v_1 = new Difvar(_new_direction.Y, true);
                            Difvar _w2_1 = _u_1 * _u_1 + _v_1 * _v_1;
                            // _div_1 = 1 + w2/4; _w2_1 is used again in the weighting at the end.
                            Difvar _div_1 = 1.0 + 0.25 * _w2_1;
                            // Same Cos mapping into θ and φ as inside the loop.
                            _theta = Difvar.Cos(_u_1 / _div_1);
                            _phi = Difvar.Cos(_v_1 / _div_1);
                            Difvar _cos_theta_1 = Difvar.Cos(_theta);
                            Difvar _sin_theta_1 = Difvar.Sin(_theta);
                            Difvar _cos_phi_1 = Difvar.Cos(_phi);
                            Difvar _sin_phi_1 = Difvar.Sin(_phi);
                            // Direction cosines of the RungeKutta result.
                            Difvar _a_1 = _cos_phi_1 * _sin_theta_1;
                            Difvar _b_1 = _sin_phi_1 * _sin_theta_1;
                            Difvar _c_1 = _cos_theta_1;
                            // Ray that starts the Newton stage.
                            Ray _ray = new Ray(0.0, 0.0, -50.0,
                                    _a_1, _b_1, _c_1, 1.0, 0.55, true);

                            // Counters are zeroed before tracing it.
                            _number_of_steps = 0;
                            _total_distance = 0;

                            // Its landing point is where Newton starts.
                            _rt.TraceRay(ref _ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);
                            // Newton starts from the angles produced by the last RungeKutta
                            // direction.
                            Newton _newton = new Newton((Vector)_ray.Position, _position, newton_steps,
                                new Vector(_theta.V, _phi.V, 1.0, 0.0));

                            // Matrix from the post-RungeKutta ray.
                            _jac.M[0, 0] = _ray.Position.Y.Dv[1];
                            _jac.M[0, 1] = -_ray.Position.X.Dv[1];
                            _jac.M[1, 0] = -_ray.Position.Y.Dv[0];
                            _jac.M[1, 1] = _ray.Position.X.Dv[0];

                            // A zero Jacobian skips the update.
                            if (_ray.Position.Jacobian_XY != 0.0)
                            {
                                // Inverse Jacobian × Tdelta.
                                _difdirection = (1 / _ray.Position.Jacobian_XY) * _jac * _newton.Tdelta;
                            }
                            // Newton loop with the plane and DONE guards.
                            while (_ray.Position.Z.V == _position.Z &&
                                _newton.Step(_difdirection, ref _direction, ref _new_direction) != NewtonStatus.DONE)
                            {
                                // reset comes before the flagged u and v.
                                Difvar.reset();

                                // Newton's x output read as u.
                                Difvar _u = new Difvar(_new_direction.X, true);
                                Difvar _v = new Difvar(_new_direction.Y, true);
                                Difvar _w2 = _u * _u + _v * _v;
                                // div = 1 + w2/4.
                                Difvar _div = 1.0 + 0.25 * _w2;
                                // Same Cos mapping into θ and φ.
                                _theta = Difvar.Cos(_u / _div);
                                _phi = Difvar.Cos(_v / _div);
                                Difvar _cos_theta = Difvar.Cos(_theta);
                                Difvar _sin_theta = Difvar.Sin(_theta);
                                Difvar _cos_phi = Difvar.Cos(_phi);
                                Difvar _sin_phi = Difvar.Sin(_phi);
                                // Direction cosines from the new angles.
                                Difvar _a = _cos_phi * _sin_theta;
                                Difvar _b = _sin_phi * _sin_theta;
                                Difvar _c = _cos_theta;
                                // Retraced ray from (0, 0, −50) with fixed 1.0 and 0.55.
                                Ray _new_ray = new Ray(0.0, 0.0, -50.0,
                                    _a, _b, _c, 1.0, 0.55, true);

                                // Counters are zeroed per retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Jacobian at position
                                _rt.TraceRay(ref _new_ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                // _ray follows the latest trace.
                                _ray = _new_ray;

                                // Matrix refreshed from the latest ray.
                                _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                
                                // Correction recomputed with the current Tdelta.
                                if (_new_ray.Position.Jacobian_XY != 0.0)
                                {
                                    _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * _newton.Tdelta;
                                }
                            }
                            // reset comes before rebuilding the final ray.
                            Difvar.reset();
                            // Final solver x and y read as u and v; the values assigned here are
                            // the ones the weighting reads.
                            _u_1 = new Difvar(_new_direction.X, true);
                            _v_1 = new Difvar(_new_direction.Y, true);
                            _w2_1 = _u_1 * _u_1 + _v_1 * _v_1;
                            // div of the final u, v.
                            _div_1 = 1.0 + 0.25 * _w2_1;
                            // Same Cos mapping into θ and φ.
                            _theta = Difvar.Cos(_u_1 / _div_1);
                            _phi = Difvar.Cos(_v_1 / _div_1);
                            _cos_theta_1 = Difvar.Cos(_theta);
                            _sin_theta_1 = Difvar.Sin(_theta);
                            _cos_phi_1 = Difvar.Cos(_phi);
                            _sin_phi_1 = Difvar.Sin(_phi);
                            // Final direction cosines.
                            _a_1 = _cos_phi_1 * _sin_theta_1;
                            _b_1 = _sin_phi_1 * _sin_theta_1;
                            _c_1 = _cos_theta_1;
                            // Final candidate ray.
                            _ray = new Ray(0.0, 0.0, -50.0,
                                    _a_1, _b_1, _c_1, 1.0, 0.55, true);
                            
                            // Counters are zeroed before the final trace.
                            _number_of_steps = 0;
                            _total_distance = 0;

                            // Final trace for the acceptance test.
                            _rt.TraceRay(ref _ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);

                            // Exact plane test.
                            if (_ray.Position.Z.V == z_det)
                            {
                                // Within eps2 of the pixel centre.
                                if (((Vector)_ray.Position - _position).Length < eps2)
                                {
                                    // Per-pixel duplicate check with a local flag; the persistent
                                    // _remaining_rays flags are not updated in this method.
                                    bool newdirection = true;
                                    for (int ii = 0; ii < limit; ii++)
                                    {
                                        if ((calculated_directions[ii] -
                                            _ray.Direction).Length < eps)
                                        {
                                            newdirection = false;
                                            break;
                                        }
                                    }

                                    // Only a new direction adds irradiance.
                                    if (newdirection)
                                    {
                                        // Stored before limit is incremented.
                                        calculated_directions[limit] = _ray.Direction;
                                        ++limit;
                                        // _w2_1 has not changed since its last assignment, so this
                                        // value equals _div_1; the irradiance is scaled by
                                        // |Direction.Z / div|.
                                        Difvar _div_1_1 = 1.0 + 0.25 * _w2_1;
                                        _irr[jp + ip * ny] +=
                                            _ray.CalculateIrradiance_AB(Parametrisation.DirectionCosines)*Math.Abs(_ray.Direction.Z.V/_div_1_1.V);
                                    }

                                }
                            }
                        }
                    }
                    // Feeds the pixel centre and its sum.
                    _3d_point.Feed((DifVector)_pixel_on_det[jp + ip * ny],
                        _irr[jp + ip * ny], true);
                    // Clear runs once per pixel, after the feed.
                    _rt.Clear();
                }
            }
            // XY window with the Matlab scale.
            PlotParams _first_example_params = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Window ±1.025 in x and y and 59.5 to 60.5 in z.
            _3d_point.SetWindow(new Box(_pixel_on_det[0].X - .5 * _hor_pitch,
                _pixel_on_det[nx * ny - 1].X + .5 * _hor_pitch,
                _pixel_on_det[0].Y - .5 * _vert_pitch,
                _pixel_on_det[nx * ny - 1].Y + .5 * _vert_pitch,
                z_det - 0.5,
                z_det + 0.5));

            // nx bins with summed values.
            Distribution _distribution = _3d_point.GenerateDistribution(
                    _first_example_params, nx,
                    DistributionFunctionType.dfSum, 0.0, -0.0);

            // Export stuff
            _distribution.Export(_first_example_params.Scale, "var7.bmp", DistributionOutputFormat.do24bitColor);
            // The same distribution with the .din extension; this example prints no sums.
            _distribution.Export(_first_example_params.Scale, "var7.din", DistributionOutputFormat.do24bitColor);

        }

        /// <summary>
        /// Follows Example7's flow with stereographic seeds: a uniform 4 by 4 grid of u and v
        /// starting at u_0 and v_0. The solvers start from (u, v, 1, 0), their outputs are read as
        /// u and v and mapped to unit directions, and accepted hits are weighted by
        /// |Startdirection.Z|·(1 + c)²/4. A second container holds the log of each pixel sum and is
        /// exported next to the linear map.
        /// </summary>
        public static void Example8()
        {
            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(
                ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0, 
                new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0,
                0.0, 0.0, 0.0), z_det);
            Coating _coating = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_coating, 
                _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 
                1.0, PropagationMechanism.UNDEFINED);
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0,
                PropagationMechanism.UNDEFINED);
            // Lens surfaces are added before the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // Pixel pitch 0.05 with the defaults.
            double _hor_pitch = -2.0 * x / (nx - 1);
            // Vertical pitch from the same rule.
            double _vert_pitch = -2.0 * y / (ny - 1);
            // u step 0.1 with the defaults, as in Example0001.
            double _u_pitch = -2.0 * u_0 / (number_of_rays - 1);
            // v step 0.1 with the defaults.
            double _v_pitch = -2.0 * v_0 / (number_of_rays - 1);

            // 16 seeds indexed i·number_of_rays + j.
            Ray[] _array_of_rays = new Ray[number_of_rays * number_of_rays];
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;
            // i runs along u and j along v.
            for (int i = 0; i < number_of_rays; i++)
            {
                for (int j = 0; j < number_of_rays; j++)
                {
                    // reset comes before the flagged u and v.
                    Difvar.reset();
                    // u = −0.15 + 0.1·i.
                    Difvar _u = new Difvar(u_0 + i * _u_pitch, true);
                    // v = −0.15 + 0.1·j.
                    Difvar _v = new Difvar(v_0 + j * _v_pitch, true);
                    // w2 = u² + v².
                    Difvar _w2 = _u * _u + _v * _v;
                    // div = 1 + w2/4.
                    Difvar _div = 1.0 + 0.25 * _w2;
                    // Inverse stereographic map to a unit direction, as in Example0000.
                    Difvar _a = _u / _div;
                    Difvar _b = _v / _div;
                    Difvar _c = (1.0 - 0.25 * _w2) / _div;
                    // Seed from (0, 0, −50) with the three Difvar components.
                    _array_of_rays[i * number_of_rays + j] = new Ray(0.0, 0.0, -50.0,
                        _a, _b, _c, 1.0, 0.55, true);

                    // Counters are zeroed per seed.
                    _number_of_steps = 0;
                    _total_distance = 0;
                    // Seed trace in place through ref.
                    _rt.TraceRay(ref _array_of_rays[i * number_of_rays + j],
                        ref _number_of_steps, ref _total_distance, maxSteps);
                }
            }
            // Pixel centres and sums indexed jp + ip·ny.
            Vector[] _pixel_on_det = new Vector[nx * ny];
            double[] _irr = new double[nx * ny];
            // Linear irradiance per pixel.
            Point3dContainer _3d_point = new Point3dContainer();
            // Second container for Math.Log of each pixel sum.
            Point3dContainer _3d_point_log = new Point3dContainer();
            // Work vector shared by both solvers.
            Vector _direction = new Vector();
            Vector _position;

            // Latest solver output, read as u and v.
            Vector _new_direction = new Vector();
            // Direction correction for both solvers.
            Vector _difdirection = new Vector();
            // Latest ray of the RungeKutta stage.
            Ray _old_ray;

            // Reused 2 by 2 matrix.
            Matrix _jac = new Matrix();

            // Flags persist over the whole scan.
            bool[] _remaining_rays = new bool[number_of_rays * number_of_rays];

            // All seeds start active.
            for (int i = 0; i < number_of_rays * number_of_rays; i++)
            {
                _remaining_rays[i] = true;
            }

            // Pixel raster.
            for (int ip = 0; ip < nx; ip++)
            {
                for (int jp = 0; jp < ny; jp++)
                {


                    // Pixel centre (−1 + 0.05·ip, −1 + 0.05·jp, z_det).
                    _pixel_on_det[jp + ip * ny] = new Vector(VectorType.POINT, x + ip * _hor_pitch,
                        y + jp * _vert_pitch, z_det);
                    _position = _pixel_on_det[jp + ip * ny];
                    // Logs the current pixel.
                    Print("pixel = " + _position.ToString());
                    // The sum starts at zero.
                    _irr[jp + ip * ny] = 0.0;
                    // Per-pixel list of counted directions.
                    Vector[] calculated_directions = new Vector[number_of_rays * number_of_rays];
                    // Count of filled direction slots.
                    int limit = 0;
                    for (int i = 0; i < number_of_rays; i++)
                    {
                        for (int j = 0; j < number_of_rays; j++)
                        {
                            // reset comes before recreating this seed's u and v.
                            Difvar.reset();
                            // Same u as the seeding loop for index i.
                            Difvar _u = new Difvar(u_0 + i * _u_pitch, true);
                            Difvar _v = new Difvar(v_0 + j * _v_pitch, true);
                            // The start vector (u, v, 1, 0) matches what the loop later reads back
                            // as u and v.
                            RungeKutta _rung = new RungeKutta(
                                (Vector)_array_of_rays[i * number_of_rays + j].Position,
                                _position,
                                rungekutta_steps,
                                new Vector(_u.V, _v.V, 1.0, 0.0));

                            // Starts from the stored seed.
                            _old_ray = _array_of_rays[i * number_of_rays + j];
                            // Adjugate of the seed landing point's derivative matrix.
                            _jac.M[0, 0] = _old_ray.Position.Y.Dv[1];
                            _jac.M[0, 1] = -_old_ray.Position.X.Dv[1];
                            _jac.M[1, 0] = -_old_ray.Position.Y.Dv[0];
                            _jac.M[1, 1] = _old_ray.Position.X.Dv[0];

                            // A zero Jacobian skips the update.
                            if (_old_ray.Position.Jacobian_XY != 0.0)
                            {
                                // Inverse Jacobian × (pixel − seed landing point).
                                _difdirection = (1 / _old_ray.Position.Jacobian_XY) * _jac * (
                                      _position -
                                            (Vector)_array_of_rays[i * number_of_rays + j].Position);
                            }

                            // RungeKutta loop with the plane and DONE guards.
                            while (_old_ray.Position.Z.V == _position.Z &&
                                _rung.Step(_difdirection, ref _direction, ref _new_direction) !=
                                RungeKuttaStatus.DONE)
                            {
                                // reset comes before the flagged u and v.
                                Difvar.reset();

                                // The solver's x and y are read as u and v.
                                Difvar _u_1 = new Difvar(_new_direction.X, true);
                                Difvar _v_1 = new Difvar(_new_direction.Y, true);
                                // w2 = u² + v².
                                Difvar _w2_1 = _u_1 * _u_1 + _v_1 * _v_1;
                                // div = 1 + w2/4.
                                Difvar _div_1 = 1.0 + 0.25 * _w2_1;
                                // Same inverse stereographic map as the seeding loop, giving a
                                // unit direction without a separate z fix.
                                Difvar _a_1 = _u_1 / _div_1;
                                Difvar _b_1 = _v_1 / _div_1;
                                Difvar _c_1 = (1.0 - 0.25 * _w2_1) / _div_1;
                                // Retraced ray from (0, 0, −50) with fixed 1.0 and 0.55.
                                Ray _new_ray = new Ray(0.0, 0.0, -50.0,
                                    _a_1, _b_1, _c_1, 1.0, 0.55, true);

                                // Counters are zeroed per retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Jacobian at position
                                _rt.TraceRay(ref _new_ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                // Latest ray for the loop test.
                                _old_ray = _new_ray;

                                // Matrix refreshed from the latest ray.
                                _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                
                                // The offset stays relative to the seed's landing point.
                                if (_new_ray.Position.Jacobian_XY != 0.0)
                                {
                                    _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * (
                                          _position -
                                                (Vector)_array_of_rays[i * number_of_rays + j].Position);
                                }
                            }
                            // reset comes before rebuilding the RungeKutta result.
                            Difvar.reset();
                            // Final RungeKutta x and y read as u and v.
                            Difvar _u_11 = new Difvar(_new_direction.X, true);
                            Difvar _v_11 = new Difvar(_new_direction.Y, true);
                            Difvar _w2_11 = _u_11 * _u_11 + _v_11 * _v_11;
                            // div of that result.
                            Difvar _div_11 = 1.0 + 0.25 * _w2_11;
                            // Unit direction of the RungeKutta result.
                            Difvar _a_11 = _u_11 / _div_11;
                            Difvar _b_11 = _v_11 / _div_11;
                            Difvar _c_11 = (1.0 - 0.25 * _w2_11) / _div_11;
                            // Ray that starts the Newton stage.
                            Ray _ray = new Ray(0.0, 0.0, -50.0,
                                    _a_11, _b_11, _c_11, 1.0, 0.55, true);

                            // Counters are zeroed before tracing it.
                            _number_of_steps = 0;
                            _total_distance = 0;

                            // Its landing point is where Newton starts.
                            _rt.TraceRay(ref _ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);
                            // Newton starts from (u, v, 1, 0) of the RungeKutta result.
                            Newton _newton = new Newton((Vector)_ray.Position, _position, newton_steps,
                                new Vector(_u_11.V, _v_11.V, 1.0, 0.0));

                            // Matrix from the post-RungeKutta ray.
                            _jac.M[0, 0] = _ray.Position.Y.Dv[1];
                            _jac.M[0, 1] = -_ray.Position.X.Dv[1];
                            _jac.M[1, 0] = -_ray.Position.Y.Dv[0];
                            _jac.M[1, 1] = _ray.Position.X.Dv[0];

                            // A zero Jacobian skips the update.
                            if (_ray.Position.Jacobian_XY != 0.0)
                            {
                                // Inverse Jacobian × Tdelta.
                                _difdirection = (1 / _ray.Position.Jacobian_XY) * _jac * _newton.Tdelta;
                            }

                            // Newton loop with the plane and DONE guards.
                            while (_ray.Position.Z.V == _position.Z &&
                                _newton.Step(_difdirection, ref _direction, ref _new_direction) != NewtonStatus.DONE)
                            {
                                // reset comes before the flagged u and v.
                                Difvar.reset();

                                // Newton's x output read as u.
                                Difvar _u_1 = new Difvar(_new_direction.X, true);
                                Difvar _v_1 = new Difvar(_new_direction.Y, true);
                                Difvar _w2_1 = _u_1 * _u_1 + _v_1 * _v_1;
                                // div = 1 + w2/4.
                                Difvar _div_1 = 1.0 + 0.25 * _w2_1;
                                // Inverse stereographic map to a unit direction.
                                Difvar _a_1 = _u_1 / _div_1;
                                Difvar _b_1 = _v_1 / _div_1;
                                Difvar _c_1 = (1.0 - 0.25 * _w2_1) / _div_1;
                                // Retraced ray from (0, 0, −50).
                                Ray _new_ray = new Ray(0.0, 0.0, -50.0,
                                    _a_1, _b_1, _c_1, 1.0, 0.55, true);

                                // Counters are zeroed per retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Jacobian at position
                                _rt.TraceRay(ref _new_ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);
                                // _ray follows the latest trace.
                                _ray = _new_ray;

                                // Matrix refreshed from the latest ray.
                                _jac.M[0, 0] = _new_ray.Position.Y.Dv[1];
                                _jac.M[0, 1] = -_new_ray.Position.X.Dv[1];
                                _jac.M[1, 0] = -_new_ray.Position.Y.Dv[0];
                                _jac.M[1, 1] = _new_ray.Position.X.Dv[0];
                                
                                // Correction recomputed with the current Tdelta.
                                if (_new_ray.Position.Jacobian_XY != 0.0)
                                {
                                    _difdirection = (1 / _new_ray.Position.Jacobian_XY) * _jac * _newton.Tdelta;
                                }
                            }
                            // reset comes before the final ray.
                            Difvar.reset();
                            // Final Newton x and y read as u and v.
                            Difvar _u_2 = new Difvar(_new_direction.X, true);
                            Difvar _v_2 = new Difvar(_new_direction.Y, true);
                            Difvar _w2_2 = _u_2 * _u_2 + _v_2 * _v_2;
                            // div of the final u, v.
                            Difvar _div_2 = 1.0 + 0.25 * _w2_2;
                            // Final unit direction.
                            Difvar _a_2 = _u_2 / _div_2;
                            Difvar _b_2 = _v_2 / _div_2;
                            Difvar _c_2 = (1.0 - 0.25 * _w2_2) / _div_2;
                            // Final candidate ray.
                            _ray = new Ray(0.0, 0.0, -50.0,
                                    _a_2, _b_2, _c_2, 1.0, 0.55, true);
                            
                            // Counters are zeroed before the final trace.
                            _number_of_steps = 0;
                            _total_distance = 0;

                            // Final trace for the acceptance test.
                            _rt.TraceRay(ref _ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);
                            // Landing point of every final candidate, accepted or not.
                            Print("On det: position = " + _ray.Position.ToString());

                            // Exact plane test.
                            if (_ray.Position.Z.V == z_det)
                            {
                                // Within eps2 of the pixel centre.
                                if (((Vector)_ray.Position - _position).Length < eps2)
                                {
                                    // Per-pixel duplicate check with a local flag; _remaining_rays
                                    // keeps its initial true values here.
                                    bool newdirection = true;
                                    for (int ii = 0; ii < limit; ii++)
                                    {
                                        if ((calculated_directions[ii] -
                                            _ray.Direction).Length < eps)
                                        {
                                            newdirection = false;
                                            break;
                                        }
                                    }

                                    // Only a new direction adds irradiance.
                                    if (newdirection)
                                    {
                                        // Stored before limit is incremented.
                                        calculated_directions[limit] = _ray.Direction;
                                        ++limit;
                                        // With c = (1 − w2/4)/div, 1 + c = 2/div, so (1 + c)²/4 =
                                        // 1/div², the stereographic solid-angle weight. For
                                        // example, w2 = 0.04 gives c ≈ 0.9802 and a factor of
                                        // 0.9803 = 1/1.0201; this holds when Startdirection.Z is
                                        // the c the ray was built with.
                                        double _div_2_1 = (1.0 + _ray.Startdirection.Z) * (1.0 + _ray.Startdirection.Z)/4.0;
                                        // Irradiance × |Startdirection.Z| × 1/div², added to the
                                        // pixel.
                                        _irr[jp + ip * ny] +=
                                            _ray.CalculateIrradiance_AB(Parametrisation.DirectionCosines) 
                                                    * Math.Abs(_ray.Startdirection.Z) * _div_2_1;
                                    }

                                }
                            }

                        }
                    }
                    // Feeds the linear sum.
                    _3d_point.Feed((DifVector)_pixel_on_det[jp + ip * ny],
                        _irr[jp + ip * ny], true);
                    // Math.Log of a zero sum is negative infinity, so pixels that no seed reached
                    // carry that value in the log map.
                    _3d_point_log.Feed((DifVector)_pixel_on_det[jp + ip * ny],
                        Math.Log(_irr[jp + ip * ny]), true);
                    // Clear runs once per pixel, after both feeds.
                    _rt.Clear();
                }
            }
            // XY window with the Matlab scale, shared by all four exports.
            PlotParams _first_example_params = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);

            // Window ±1.025 in x and y and 59.5 to 60.5 in z.
            _3d_point.SetWindow(new Box(_pixel_on_det[0].X - .5 * _hor_pitch,
                _pixel_on_det[nx * ny - 1].X + .5 * _hor_pitch,
                _pixel_on_det[0].Y - .5 * _vert_pitch,
                _pixel_on_det[nx * ny - 1].Y + .5 * _vert_pitch,
                z_det - 0.5,
                z_det + 0.5));

            // The log container gets the same window, so both maps cover the same cells.
            _3d_point_log.SetWindow(new Box(_pixel_on_det[0].X - .5 * _hor_pitch,
                _pixel_on_det[nx * ny - 1].X + .5 * _hor_pitch,
                _pixel_on_det[0].Y - .5 * _vert_pitch,
                _pixel_on_det[nx * ny - 1].Y + .5 * _vert_pitch,
                z_det - 0.5,
                z_det + 0.5));

            // nx bins with summed values.
            Distribution _distribution = _3d_point.GenerateDistribution(
                    _first_example_params, nx,
                    DistributionFunctionType.dfSum, 0.0, -0.0);

            // Export stuff
            _distribution.Export(_first_example_params.Scale, "var8.bmp", DistributionOutputFormat.do24bitColor);
            // The same linear distribution with the .din extension.
            _distribution.Export(_first_example_params.Scale, "var8.din", DistributionOutputFormat.do24bitColor);

            // The log map uses the same PlotParams and bin count as the linear map.
            Distribution _distribution_log = _3d_point_log.GenerateDistribution(
                    _first_example_params, nx,
                    DistributionFunctionType.dfSum, 0.0, -0.0);

            // Export stuff
            _distribution_log.Export(_first_example_params.Scale, "var_log8.bmp", DistributionOutputFormat.do24bitColor);
            // The log distribution with the .din extension.
            _distribution_log.Export(_first_example_params.Scale, "var_log8.din", DistributionOutputFormat.do24bitColor);

        }

        /// <summary>
        /// Runs the search through the Variation helpers. Two isotropic point sources at (0, 0,
        /// −50) provide 42 seeds, and each seed is driven toward every pixel by RungeKutta then
        /// Newton; ray setup, the inverse Jacobian and each direction correction are delegated to
        /// Variation for the chosen parametrisation. An accepted hit replaces the stored seed,
        /// duplicates drop out for the rest of the scan as in Example4, and linear and log maps are
        /// exported as var9 and var_log9.
        /// </summary>
        public static void Example9()
        {
            // New tracer with the Example00 lens scene.
            RayTracer _rt = new RayTracer();

            MediaLibrary _ml = new MediaLibrary();
            _ml.Add(1.51, 0.0, "glass", "glass");
            _rt.MediaImport(_ml);
            // Front surface, shifted to z 10.
            Conicoid c1 = new Conicoid(35.01122, 0.0, new Aperture(
                ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c1.Shift(new Vector(0, 0, 10.0, 0));
            // Back surface, shifted to z 14.
            Conicoid c2 = new Conicoid(-35.01122, 0.0,
                new Aperture(ApertureType.ELLIPSE, 11.663, 11.663, 0.0, 0.0, 0.0));
            c2.Shift(new Vector(0, 0, 14.0, 0));
            // Detector plane at z_det.
            Plane plate = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0,
                0.0, 0.0, 0.0), z_det);
            Coating _c = new Coating(-1.0, 0.0, "");
            PhysicalInterface _interface = new PhysicalInterface(_c,
                _ml.Get("air"), _ml.Get("glass"),
                PropagationMechanism.TRANSMISSION);

            // Air/glass interface with 0.0 and 1.0, shared by both lens surfaces.
            PhysicalInterface _interface_on_surface = new PhysicalInterface(CoatingType.cConstant, _ml.Get("air"), _ml.Get("glass"), 0.0, 1.0,
                PropagationMechanism.UNDEFINED);
            // Air/air interface for the detector.
            PhysicalInterface _air_in_air = new PhysicalInterface(
                CoatingType.cConstant, _ml.Get("air"), _ml.Get("air"), 0.0, 0.0,
                PropagationMechanism.UNDEFINED);
            // Lens surfaces are added before the detector.
            _rt.PhysicalObjectAdd(c1, _interface_on_surface, "L1.Front");
            _rt.PhysicalObjectAdd(c2, _interface_on_surface, "L1.Back");
            _rt.PhysicalObjectAdd(plate, _air_in_air, "DET");
            // Detector lookup by name.
            _rt.DetectorAddFromId(_rt.PhysicalObjectGetId("DET"));

            // Pixel pitch 0.05 with the defaults.
            double _hor_pitch = -2.0 * x / (nx - 1);
            // Vertical pitch from the same rule.
            double _vert_pitch = -2.0 * y / (ny - 1);

            // Pixel centres and sums indexed jp + ip·ny.
            Vector[] _pixel_on_det = new Vector[nx * ny];
            double[] _irr = new double[nx * ny];
            // Linear irradiance per pixel.
            Point3dContainer _3d_point = new Point3dContainer();
            // Log irradiance per pixel.
            Point3dContainer _3d_point_log = new Point3dContainer();
            // Correction returned by the Variation helpers and passed to Step.
            Vector _direction = new Vector();

            // Work vector passed by ref to both solvers.
            Vector _old_direction = new Vector();
            // Latest solver output, handed to Variation.SetRay.
            Vector _new_direction = new Vector();

            // Counters passed by ref and zeroed before each trace.
            Int32 _number_of_steps = 0;
            Difvar _total_distance = 0;

            // Source placement: the identity shifted by (0, 0, −50), the start point used by the
            // other examples.
            Affine _affine = new Affine();
            _affine.Shift(new Vector(0.0, 0.0, -50.0, 0.0));

            // First source: number_of_rays1 (1) ray with the angle pair theta_0 and theta_mid1,
            // power 300.0, isotropic, in the chosen parametrisation.
            LightSourceMonochromaticPoint _spot_1 = new LightSourceMonochromaticPoint(
                _affine, 300.0, number_of_rays1,
                LightDistributionType.kIsotropic, theta_0, theta_mid1, true,
                parametrisation);

            // Second source: number_of_rays2 (41) rays with theta_mid2 and theta_max; both sources
            // share the same Affine object.
            LightSourceMonochromaticPoint _spot_2 = new LightSourceMonochromaticPoint(
                _affine, 300.0, number_of_rays2,
                LightDistributionType.kIsotropic, theta_mid2, theta_max, true,
                parametrisation);

            // Sources are added in this order, and the index loops below assume their rays follow
            // in the tracer's list.
            _rt.LightSourceAdd(_spot_1);
            _rt.LightSourceAdd(_spot_2);
            // TraceAllSourcesAndSave with 0; the code below then reads _rt.Rays.
            _rt.TraceAllSourcesAndSave(0);
            // 42 = 1 + 41, the number of entries read from _rt.Rays.
            Int32 limiter = number_of_rays1 + number_of_rays2;
            // Prints every seed before the scan.
            for (int i = 0; i < limiter; i++)
            {
                Console.WriteLine("Position " + _rt.Rays[i].Position.ToString());
                Console.WriteLine("Jacobian " + _rt.Rays[i].Position.Jacobian_XY);
                // Irradiance in the same parametrisation as the sources.
                Console.WriteLine("Irradiance " + _rt.Rays[i].CalculateIrradiance_AB(parametrisation));
            }

            // Seeds are read from this list and written back to it on accepted hits.
            List<Ray> _rays = _rt.Rays;
            // One persistent flag per seed.
            bool[] _remaining_rays = new bool[limiter];

            // All seeds start active.
            for (int i = 0; i < limiter; i++)
            {
                _remaining_rays[i] = true;
            }

            // Pixel raster.
            for (int ip = 0; ip < nx; ip++)
            {
                for (int jp = 0; jp < ny; jp++)
                {
                    // Pixel centre (−1 + 0.05·ip, −1 + 0.05·jp, z_det).
                    _pixel_on_det[jp + ip * ny] = new Vector(VectorType.POINT, x + ip * _hor_pitch,
                        y + jp * _vert_pitch, z_det);
                    Print("pixel = " + _pixel_on_det[jp + ip * ny].ToString());
                    // The sum starts at zero.
                    _irr[jp + ip * ny] = 0.0;
                    // Per-pixel list of counted directions, at most one per seed.
                    Vector[] calculated_directions = new Vector[limiter];
                    // Count of filled direction slots.
                    int limit = 0;
                    for (int i = 0; i < limiter; i++)
                    {
                        // Seeds dropped as duplicates at earlier pixels are skipped.
                        if (_remaining_rays[i])
                        {
                            // Working ray; _rays[i] is reassigned only on an accepted hit below.
                            Ray _ray = _rays[i];

                            // The RungeKutta solver is built by Variation from the ray, the pixel
                            // centre, rungekutta_steps and the parametrisation.
                            RungeKutta _rung = Variation.SetRungeKutta(_ray,
                                _pixel_on_det[jp + ip * ny], rungekutta_steps, parametrisation);
                            // Inverse Jacobian prepared by Variation from the ray.
                            Matrix _jac = Variation.SetJacobiInv(_ray);

                            // First correction, from the inverse Jacobian and the stored seed's
                            // landing point relative to the pixel.
                            _direction = Variation.CalculateRungeKutta(_ray, _jac, 
                                _pixel_on_det[jp + ip * ny],
                                (Vector)_rays[i].Position);
                            
                            // Three guards: the ray lands exactly on the plane, the correction
                            // differs from a new Vector, and the solver is not DONE. If an earlier
                            // guard fails, Step is not called and _new_direction keeps its
                            // previous contents.
                            while (_ray.Position.Z.V == _pixel_on_det[jp + ip * ny].Z && _direction != new Vector() &&
                                _rung.Step(_direction, ref _old_direction, ref _new_direction) !=
                                RungeKuttaStatus.DONE)
                            {
                                // reset comes before the ray is rebuilt.
                                Difvar.reset();
                                // Always rebuilt from the stored seed with the solver's latest
                                // direction.
                                _ray = Variation.SetRay(_rays[i], _new_direction, parametrisation);

                                // Counters are zeroed per retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Jacobian at position
                                _rt.TraceRay(ref _ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);

                                // Inverse Jacobian from the new trace.
                                _jac = Variation.SetJacobiInv(_ray);

                                // The correction is still measured against the stored seed's
                                // landing point.
                                _direction = Variation.CalculateRungeKutta(_ray, _jac,
                                    _pixel_on_det[jp + ip * ny],
                                    (Vector)_rays[i].Position);

                            }

                            // reset comes before the ray that starts the Newton stage.
                            Difvar.reset();
                            // Ray from the RungeKutta result.
                            _ray = Variation.SetRay(_rays[i], _new_direction, parametrisation);

                            // Counters are zeroed before tracing it.
                            _number_of_steps = 0;
                            _total_distance = 0;
                            
                            // Its landing point is where Newton starts.
                            _rt.TraceRay(ref _ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);

                            // The Newton solver is built by Variation from this ray, the pixel,
                            // newton_steps and the parametrisation.
                            Newton _newton = Variation.SetNewton(_ray, _pixel_on_det[jp + ip * ny],
                                newton_steps, parametrisation);

                            // Inverse Jacobian from the post-RungeKutta ray.
                            _jac = Variation.SetJacobiInv(_ray);
                            // Newton correction computed by Variation from the ray, the matrix and
                            // the solver.
                            _direction = Variation.CalculateNewton(_ray, _jac, _newton);

                            // Same three guards as the RungeKutta loop.
                            while (_ray.Position.Z.V == _pixel_on_det[jp + ip * ny].Z && 
                                _direction != new Vector() && 
                                _newton.Step(_direction, ref _old_direction, 
                                ref _new_direction) != NewtonStatus.DONE)
                            {

                                // reset comes before the ray is rebuilt.
                                Difvar.reset();
                                // Rebuilt from the stored seed with Newton's latest direction.
                                _ray = Variation.SetRay(_rays[i], _new_direction, parametrisation);

                                // Counters are zeroed per retrace.
                                _number_of_steps = 0;
                                _total_distance = 0;

                                // Retrace whose landing point feeds the next correction.
                                _rt.TraceRay(ref _ray,
                                        ref _number_of_steps, ref _total_distance, maxSteps);


                                // Inverse Jacobian from the latest ray.
                                _jac = Variation.SetJacobiInv(_ray);

                                // Next Newton correction.
                                _direction = Variation.CalculateNewton(_ray, _jac, _newton);
                            }

                            // reset comes before the final ray.
                            Difvar.reset();
                            // Final candidate from the last solver direction.
                            _ray = Variation.SetRay(_rays[i], _new_direction, parametrisation);

                            // Counters are zeroed before the final trace.
                            _number_of_steps = 0;
                            _total_distance = 0;

                            // Final trace for the acceptance test.
                            _rt.TraceRay(ref _ray,
                                    ref _number_of_steps, ref _total_distance, maxSteps);

                            // Hit test: exactly on the plane and within eps2 of the pixel centre.
                            if (_ray.Position.Z.V == z_det && ((Vector)_ray.Position -
                                _pixel_on_det[jp + ip * ny]).Length < eps2)
                            {
                                // Stores the converged ray, so this seed's solve for the next
                                // pixel starts from here. The store happens before the duplicate
                                // check and so also applies to duplicates.
                                _rays[i] = _ray;
                                // Scan over directions already counted for this pixel.
                                for (int ii = 0; ii < limit; ii++)
                                {
                                    if ((calculated_directions[ii] -
                                        _ray.Direction).Length < eps)
                                    {
                                        // A duplicate drops the seed for the rest of the scan.
                                        _remaining_rays[i] = false;
                                        break;
                                    }
                                }

                                // Shows whether the direction was new.
                                Print("newdirection = " + _remaining_rays[i]);
                                // A flag that is still true means the direction is new for this
                                // pixel.
                                if (_remaining_rays[i])
                                {
                                    // Stored before limit is incremented.
                                    calculated_directions[limit] = _ray.Direction;
                                    ++limit;
            
                                    // Irradiance in the same parametrisation as the sources, not
                                    // in direction cosines.
                                    _irr[jp + ip * ny] +=
                                        _ray.CalculateIrradiance_AB(parametrisation);
                                }
                            }
                        }
                    }
                    // Feeds the linear sum.
                    _3d_point.Feed((DifVector)_pixel_on_det[jp + ip * ny],
                        _irr[jp + ip * ny], true);
                    // Log of the sum; negative infinity for a pixel that no seed reached.
                    _3d_point_log.Feed((DifVector)_pixel_on_det[jp + ip * ny],
                        Math.Log(_irr[jp + ip * ny]), true);
                    // Clear runs once per pixel, after both feeds.
                    _rt.Clear();
                }
            }
            // XY window with the Matlab scale, shared by all four exports.
            PlotParams _first_example_params = new PlotParams(Window2D.XY, 
                PlotColorScale.ColorScale_Matlab);
            // Window ±1.025 in x and y and 59.5 to 60.5 in z.
            _3d_point.SetWindow(new Box(_pixel_on_det[0].X - .5 * _hor_pitch,
                _pixel_on_det[nx * ny - 1].X + .5 * _hor_pitch,
                _pixel_on_det[0].Y - .5 * _vert_pitch,
                _pixel_on_det[nx * ny - 1].Y + .5 * _vert_pitch,
                z_det - 0.5,
                z_det + 0.5));

            // Same window for the log container.
            _3d_point_log.SetWindow(new Box(_pixel_on_det[0].X - .5 * _hor_pitch,
                _pixel_on_det[nx * ny - 1].X + .5 * _hor_pitch,
                _pixel_on_det[0].Y - .5 * _vert_pitch,
                _pixel_on_det[nx * ny - 1].Y + .5 * _vert_pitch,
                z_det - 0.5,
                z_det + 0.5));

            // nx bins with summed values.
            Distribution _distribution = _3d_point.GenerateDistribution(
                    _first_example_params, nx,
                    DistributionFunctionType.dfSum, 0.0, -0.0);

            // Export stuff
            _distribution.Export(_first_example_params.Scale, "var9.bmp", 
                DistributionOutputFormat.do24bitColor);
            // The same linear distribution with the .din extension.
            _distribution.Export(_first_example_params.Scale, "var9.din", 
                DistributionOutputFormat.do24bitColor);

            // The log map uses the same PlotParams and bin count.
            Distribution _distribution_log = _3d_point_log.GenerateDistribution(
                    _first_example_params, nx,
                    DistributionFunctionType.dfSum, 0.0, -0.0);

            // Export stuff
            _distribution_log.Export(_first_example_params.Scale, "var_log9.bmp", 
                DistributionOutputFormat.do24bitColor);
            // The log distribution with the .din extension.
            _distribution_log.Export(_first_example_params.Scale, "var_log9.din", 
                DistributionOutputFormat.do24bitColor);
        }
    }
}
