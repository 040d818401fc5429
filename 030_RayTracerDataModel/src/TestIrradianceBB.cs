/*
 * Compares ray-differential irradiance with finite-difference estimates for a single glass lens in
 * air that has a plane detector behind it. Every example builds the same scene directly from
 * Medium, Conicoid, Plane and PhysicalObject instances and traces by hand. Each ray is intersected
 * with the front face, the back face and then the detector in that fixed order, and each hit
 * replaces the ray with the transmitted one from RayTracer.CreateRayTransmitted. Example1 and
 * Example4 trace a BundleOfRays and print its three irradiance estimates, while Example2 and
 * Example3 trace three rays explicitly and form the Jacobian determinant themselves.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    public static class TestIrradianceBB
    {
        public static void Print(String s)
        {
            Console.WriteLine(s);
        }

        /// <summary>
        /// Traces a BundleOfRays aimed 10° off axis through the lens. It prints the differential,
        /// forward-difference and central-difference irradiance in the AB parametrisation, first
        /// without and then with the detector object passed in.
        /// </summary>
        public static void Example1()
        {
            // The first constructor argument is an id, and the list below is filled in the same
            // order, so Air sits at position 0 and Glass at position 1.
            Medium Air = new Medium(0, 1.0, 0.0);
            Medium Glass = new Medium(1, 1.51, 0.0);

            List<Medium> media = new List<Medium>();
            media.Add(Air);
            media.Add(Glass);


            // The front and back faces share curvature magnitude 35.01122 with opposite signs and
            // elliptical apertures of 10. Their vertices are shifted to z = 10 and z = 14, which
            // puts them 4 units apart.
            Conicoid lens_1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            lens_1.Shift(new Vector(0, 0, 10.0, 0.0));
            Conicoid lens_2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            lens_2.Shift(new Vector(0, 0, 14, 0.0));
            TruncatedCone lens_edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);

            // Detector plane at z = 34, 20 units behind the back vertex, with a 30 by 30
            // elliptical aperture.
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 34);

            // Both lens faces use this air-to-glass transmitting interface; the detector uses the
            // air-to-air FIRST interface below.
            PhysicalInterface GLASS = new PhysicalInterface(new Coating(-1.0, 0.0, ""),
                                                            Air, Glass,
                                                            PropagationMechanism.TRANSMISSION);

            PhysicalInterface FIRST = new PhysicalInterface(PhysicalInterface.CoatingType.cConstant,
                        Air, Air,
                        0.0, 0.0, PropagationMechanism.UNDEFINED);

            // The third argument is an id that runs 0 to 3 in creation order.
            PhysicalObject lens1_first = new PhysicalObject(lens_1, GLASS, 0, "L1.Front");
            PhysicalObject lens1_second = new PhysicalObject(lens_2, GLASS, 1, "L1.Back");
            PhysicalObject lens1_edge = new PhysicalObject(lens_edge, FIRST, 2, "L1.Edge");
            PhysicalObject detector = new PhysicalObject(det, FIRST, 3, "DET");

            // t receives each intersection parameter from IntersectWithRay, and st receives the
            // surface normal at that point; both are overwritten at every surface.
            Difvar t = new Difvar(0.0);
            DifVector st = null;

            double dir = 10.0;
            double tilt = 0.0;
            // dir and tilt are angles in degrees. With dir = 10 and tilt = 0 this gives diry = sin
            // 10° ≈ 0.1736, tiltx = 1 and tilty = 0.
            double dirx = Math.Cos(MathLib.Radians(dir));
            double diry = Math.Sin(MathLib.Radians(dir));
            double tiltx = Math.Cos(MathLib.Radians(tilt));
            double tilty = Math.Sin(MathLib.Radians(tilt));
            double epsilon = 1e-12;

            // The bundle is built from the same angles and a perturbation size epsilon = 1e-12,
            // and its rays are traced in place by index below.
            BundleOfRays Bundle = new BundleOfRays(dir, tilt, epsilon, 1.0, 0.0, true);
            RayTracerGlobalProperties Prop = new RayTracerGlobalProperties();

            // Each ray goes through the front face, the back face and the detector in that order.
            // A missed surface only prints a message and leaves the ray unchanged, so the next
            // surface is tested against that same ray.
            for (int i = 0; i < Bundle.Numberofrays; i++)
            {
                if (lens1_first.IntersectWithRay(Bundle.Ray[i], out t, true) != 0)
                {
                    st = lens1_first.GetSurfaceNormal(Bundle.Ray[i], t);
                    // The out argument overwrites the bundle's own array element with the
                    // transmitted ray, so the next surface sees the refracted ray and the bundle
                    // keeps the final one.
                    RayTracer.CreateRayTransmitted(st, t, lens1_first, media, Prop, out Bundle.Ray[i]);
                }
                else Print("No intersection!");

                if (lens1_second.IntersectWithRay(Bundle.Ray[i], out t, true) != 0)
                {
                    st = lens1_second.GetSurfaceNormal(Bundle.Ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, lens1_second, media, Prop, out Bundle.Ray[i]);
                }
                else Print("No intersection!");


                if (detector.IntersectWithRay(Bundle.Ray[i], out t, true) != 0)
                {
                    st = detector.GetSurfaceNormal(Bundle.Ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, detector, media, Prop, out Bundle.Ray[i]);
                }
                else Print("No intersection!");

            }
            // These put the ray-differential irradiance beside the forward- and central-difference
            // estimates from the same traced bundle so the three can be compared.
            Print("On det: Irradiance = " + Bundle.CalculateDifferentialIrradiance_AB());
            Print("On det: Irradiance = " + Bundle.CalculateNumericalForwardDifferenceIrradiance_AB());
            Print("On det: Irradiance = " + Bundle.CalculateNumericalCentralDifferenceIrradiance_AB()+"\n");
            // The same three estimates again, through the overloads that take the detector object.
            Print("On det: Irradiance = " + Bundle.CalculateDifferentialIrradiance_AB(detector));
            Print("On det: Irradiance = " + Bundle.CalculateNumericalForwardDifferenceIrradiance_AB(detector));
            Print("On det: Irradiance = " + Bundle.CalculateNumericalCentralDifferenceIrradiance_AB(detector)+"\n");
        }

        /// <summary>
        /// Reproduces the finite-difference irradiance by hand. It traces a chief ray and two rays
        /// whose angle-derived arguments are nudged by 1e-12, then builds the detector Jacobian
        /// from their landing positions.
        /// </summary>
        public static void Example2()
        {
            Medium Air = new Medium(0, 1.0, 0.0);
            Medium Glass = new Medium(1, 1.51, 0.0);

            List<Medium> media = new List<Medium>();
            media.Add(Air);
            media.Add(Glass);

            Conicoid lens_1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            lens_1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
            Conicoid lens_2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            lens_2.Shift(new Vector(0, 0, 14.0, 0.0));
            TruncatedCone lens_edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);

            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 34.0);


            PhysicalInterface GLASS = new PhysicalInterface(new Coating(-1.0, 0.0, ""),
                                                            Air, Glass,
                                                            PropagationMechanism.TRANSMISSION);

            PhysicalInterface FIRST = new PhysicalInterface(PhysicalInterface.CoatingType.cConstant,
                        Air, Air,
                        0.0, 0.0, PropagationMechanism.UNDEFINED);

            PhysicalObject lens1_first = new PhysicalObject(lens_1, GLASS, 0, "L1.Front");
            PhysicalObject lens1_second = new PhysicalObject(lens_2, GLASS, 1, "L1.Back");
            PhysicalObject lens1_edge = new PhysicalObject(lens_edge, FIRST, 2, "L1.Edge");
            PhysicalObject detector = new PhysicalObject(det, FIRST, 3, "DET");

            Difvar t = new Difvar(0.0);
            DifVector st = null;

            RayTracerGlobalProperties Prop = new RayTracerGlobalProperties();

            double dir = 10.0;
            double tilt = 0.0;
            double dirx = Math.Cos(MathLib.Radians(dir));
            double diry = Math.Sin(MathLib.Radians(dir));
            double tiltx = Math.Cos(MathLib.Radians(tilt));
            double tilty = Math.Sin(MathLib.Radians(tilt));
            double epsilon = 1e-12;
            // Size of the nudge given to the two angle-derived arguments. The same values are the
            // divisors in the Jacobian below, so the nudge and the divisor must stay equal.
            double dxpos = epsilon;
            double dypos = epsilon;

            Ray[] ray = new Ray[3];
            // All three rays start at the origin. Ray 0 gets (tiltx·diry, tilty·diry) ≈ (0.1736,
            // 0); ray 1 adds dxpos to the first of these and ray 2 adds dypos to the second.
            ray[0] = new Ray(0.0, 0.0, 0.0, tiltx * diry, tilty * diry, 1.0, 0.55, true, true, false);
            // Besides the nudge, rays 1 and 2 differ from ray 0 in the ninth argument, which is
            // false for them.
            ray[1] = new Ray(0.0, 0.0, 0.0, tiltx * diry + dxpos, tilty * diry, 1.0, 0.55, true, false, false);
            ray[2] = new Ray(0.0, 0.0, 0.0, tiltx * diry, tilty * diry + dypos, 1.0, 0.55, true, false, false);

            // trace the rays:
            for (int i = 0; i < 3; i++)
            {

                if (lens1_first.IntersectWithRay(ray[i], out t, true) != 0)
                {
                    st = lens1_first.GetSurfaceNormal(ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, lens1_first, media, Prop, out ray[i]);
                }
                else Print("No intersection!");

                if (lens1_second.IntersectWithRay(ray[i], out t, true) != 0)
                {
                    st = lens1_second.GetSurfaceNormal(ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, lens1_second, media, Prop, out ray[i]);
                }
                else Print("No intersection!");


                if (detector.IntersectWithRay(ray[i], out t, true) != 0)
                {
                    st = detector.GetSurfaceNormal(ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, detector, media, Prop, out ray[i]);
                }
                else Print("No intersection!");

            }

            double Intensity;
            // Finite-difference determinant of landing (X, Y) with respect to the two nudged
            // arguments: (dX/da)(dY/db) − (dY/da)(dX/db), where each derivative is a
            // landing-position difference divided by the 1e-12 step. Landing values of a few units
            // carry rounding near 1e-15, so these differences keep only a few significant digits.
            double jacobian = ((ray[1].Position.X.V - ray[0].Position.X.V) / dxpos) * ((ray[2].Position.Y.V - ray[0].Position.Y.V) / dypos) - ((ray[1].Position.Y.V - ray[0].Position.Y.V) / dxpos) * ((ray[2].Position.X.V - ray[0].Position.X.V) / dypos);
            // The first two prints use the ray's own irradiance method, without and then with the
            // detector object, for comparison with the hand-built value.
            Intensity = ray[0].CalculateIrradiance_AB(Ray.Parametrisation.DirectionCosines);
            Print("On det: Irradiance = " + Intensity);
            Intensity = ray[0].CalculateIrradiance_AB(detector, Ray.Parametrisation.DirectionCosines);
            Print("On det: Irradiance = " + Intensity);
            // Hand-built irradiance: the ray's flux divided by the absolute value of its start
            // direction's Z times the Jacobian. Math.Abs keeps the result positive when the
            // mapping flips orientation.
            Intensity = ray[0].Flux / Math.Abs(ray[0].Startdirection.Z * jacobian);
            Print("On det: Irradinace = " + Intensity + "\n");
        }

        /// <summary>
        /// Same three-ray check as Example2, but each ray is built inside the loop after
        /// Difvar.reset, and all three use the same trailing flags.
        /// </summary>
        public static void Example3()
        {
            Medium Air = new Medium(0, 1.0, 0.0);
            Medium Glass = new Medium(1, 1.51, 0.0);

            List<Medium> media = new List<Medium>();
            media.Add(Air);
            media.Add(Glass);

            Conicoid lens_1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            lens_1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
            Conicoid lens_2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            lens_2.Shift(new Vector(0, 0, 14.0, 0.0));
            TruncatedCone lens_edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);

            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 34.0);

            PhysicalInterface GLASS = new PhysicalInterface(new Coating(-1.0, 0.0, ""),
                                                            Air, Glass,
                                                            PropagationMechanism.TRANSMISSION);

            PhysicalInterface FIRST = new PhysicalInterface(PhysicalInterface.CoatingType.cConstant,
                        Air, Air,
                        0.0, 0.0, PropagationMechanism.UNDEFINED);

            PhysicalObject lens1_first = new PhysicalObject(lens_1, GLASS, 0, "L1.Front");
            PhysicalObject lens1_second = new PhysicalObject(lens_2, GLASS, 1, "L1.Back");
            PhysicalObject lens1_edge = new PhysicalObject(lens_edge, FIRST, 2, "L1.Edge");
            PhysicalObject detector = new PhysicalObject(det, FIRST, 3, "DET");

            Difvar t = new Difvar(0.0);
            DifVector st = null;

            RayTracerGlobalProperties Prop = new RayTracerGlobalProperties();
            double dir = 10.0;
            double tilt = 0.0;
            double dirx = Math.Cos(MathLib.Radians(dir));
            double diry = Math.Sin(MathLib.Radians(dir));
            double tiltx = Math.Cos(MathLib.Radians(tilt));
            double tilty = Math.Sin(MathLib.Radians(tilt));
            double epsilon = 1e-12;
            double dxpos = epsilon;
            double dypos = epsilon;

            Ray[] ray = new Ray[3];

            for (int i = 0; i < 3; i++)
            {
                // Reset before each ray so that every ray is built from the same Difvar state.
                Difvar.reset();
                // The nudges are chosen by index. −i(i−2) gives 0, 1, 0 for i = 0, 1, 2, and with
                // integer division (i/2)(i−1) gives 0, 0, 1. So ray 1 gets +dxpos, ray 2 gets
                // +dypos and ray 0 gets neither.
                ray[i] = new Ray(0.0, 0.0, 0.0, tiltx * diry - (i) * (i - 2) * dxpos, tilty * diry + (i / 2) * (i - 1) * dypos, 1.0, 0.55, true, true, false);

                // trace the rays:
                if (lens1_first.IntersectWithRay(ray[i], out t, true) != 0)
                {
                    st = lens1_first.GetSurfaceNormal(ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, lens1_first, media, Prop, out ray[i]);
                }
                else Print("No intersection!");

                if (lens1_second.IntersectWithRay(ray[i], out t, true) != 0)
                {
                    st = lens1_second.GetSurfaceNormal(ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, lens1_second, media, Prop, out ray[i]);
                }
                else Print("No intersection!");


                if (detector.IntersectWithRay(ray[i], out t, true) != 0)
                {
                    st = detector.GetSurfaceNormal(ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, detector, media, Prop, out ray[i]);
                }
                else Print("No intersection!");
            }

            double Intensity;
            double jacobian = ((ray[1].Position.X.V - ray[0].Position.X.V) / dxpos) * ((ray[2].Position.Y.V - ray[0].Position.Y.V) / dypos) - ((ray[1].Position.Y.V - ray[0].Position.Y.V) / dxpos) * ((ray[2].Position.X.V - ray[0].Position.X.V) / dypos);
            Intensity = ray[0].CalculateIrradiance_AB(Ray.Parametrisation.DirectionCosines);
            Print("On det: Irradiance = " + Intensity);
            Intensity = ray[0].CalculateIrradiance_AB(detector, Ray.Parametrisation.DirectionCosines);
            Print("On det: Irradiance = " + Intensity);
            // Flux over |start-direction Z × Jacobian|, as in Example2, for comparison with the
            // two printed method results.
            Intensity = ray[0].Flux / Math.Abs(ray[0].Startdirection.Z * jacobian);
            Print("On det: Irradinace = " + Intensity + "\n");
        }

        /// <summary>
        /// Like Example1, but the BundleOfRays is built from a 5° direction, a pivot and explicit x
        /// and y steps of 1e-5, and the comparison uses the XY parametrisation.
        /// </summary>
        public static void Example4()
        {
            Medium Air = new Medium(0, 1.0, 0.0);
            Medium Glass = new Medium(1, 1.51, 0.0);

            List<Medium> media = new List<Medium>();
            media.Add(Air);
            media.Add(Glass);

            Conicoid lens_1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            lens_1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
            Conicoid lens_2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            lens_2.Shift(new Vector(0.0, 0.0, 14.0, 0.0));
            TruncatedCone lens_edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);

            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 34.0);


            PhysicalInterface GLASS = new PhysicalInterface(new Coating(-1.0, 0.0, ""),
                                                            Air, Glass,
                                                            PropagationMechanism.TRANSMISSION);

            PhysicalInterface FIRST = new PhysicalInterface(PhysicalInterface.CoatingType.cConstant,
                        Air, Air,
                        0.0, 0.0, PropagationMechanism.UNDEFINED);

            PhysicalObject lens1_first = new PhysicalObject(lens_1, GLASS, 0, "L1.Front");
            PhysicalObject lens1_second = new PhysicalObject(lens_2, GLASS, 1, "L1.Back");
            PhysicalObject lens1_edge = new PhysicalObject(lens_edge, FIRST, 2, "L1.Edge");
            PhysicalObject detector = new PhysicalObject(det, FIRST, 3, "DET");

            Difvar t = new Difvar(0.0);
            DifVector st = null;

            double tilt = 0.0;
            double dir = 5.0;
            // A larger step than the 1e-12 of the other examples; it is used for both dxpos and
            // dypos.
            double epsilon = 1e-5;
            double dxpos = epsilon;
            double dypos = epsilon;
            double pivot = 1.0;

            // This constructor takes pivot = 1.0 and the two steps directly, in place of the
            // single epsilon used in Example1.
            BundleOfRays Bundle = new BundleOfRays(dir, tilt, pivot, 0.0, dxpos, dypos, 1.0, 0.0, true);
            RayTracerGlobalProperties Prop = new RayTracerGlobalProperties();

            // Traced exactly as in Example1: front face, back face, then detector, with each hit
            // replacing the bundle element.
            for (int i = 0; i < Bundle.Numberofrays; i++)
            {
                if (lens1_first.IntersectWithRay(Bundle.Ray[i], out t, true) != 0)
                {
                    st = lens1_first.GetSurfaceNormal(Bundle.Ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, lens1_first, media, Prop, out Bundle.Ray[i]);
                }
                else Print("No intersection!");

                if (lens1_second.IntersectWithRay(Bundle.Ray[i], out t, true) != 0)
                {
                    st = lens1_second.GetSurfaceNormal(Bundle.Ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, lens1_second, media, Prop, out Bundle.Ray[i]);
                }
                else Print("No intersection!");

                if (detector.IntersectWithRay(Bundle.Ray[i], out t, true) != 0)
                {
                    st = detector.GetSurfaceNormal(Bundle.Ray[i], t);
                    RayTracer.CreateRayTransmitted(st, t, detector, media, Prop, out Bundle.Ray[i]);
                }
                else Print("No intersection!");

            }
            // The XY differential, forward-difference and central-difference estimates, followed
            // by the same three through the detector overloads.
            Print("On det: Irradiance = " + Bundle.CalculateDifferentialIrradiance_XY());
            Print("On det: Irradiance = " + Bundle.CalculateNumericalForwardDifferenceIrradiance_XY());
            Print("On det: Irradiance = " + Bundle.CalculateNumericalCentralDifferenceIrradiance_XY()+"\n");

            Print("On det: Irradiance = " + Bundle.CalculateDifferentialIrradiance_XY(detector));
            Print("On det: Irradiance = " + Bundle.CalculateNumericalForwardDifferenceIrradiance_XY(detector));
            Print("On det: Irradiance = " + Bundle.CalculateNumericalCentralDifferenceIrradiance_XY(detector)+"\n");

        }
    }
}
