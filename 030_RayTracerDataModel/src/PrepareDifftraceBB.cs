/*
 * Traces one ray by hand through a fixed two-surface lens and a flat detector, and prints each
 * intermediate state to the console. Each ExampleN method rebuilds the same scene from scratch:
 * two media, two shifted conicoid surfaces, a truncated-cone edge and a plane detector, each
 * wrapped in a PhysicalObject with an interface. The examples differ only in how the start
 * position and direction of the ray are chosen. At each surface the steps run in a fixed order:
 * IntersectWithRay writes the distance tau, GetSurfaceNormal reads that tau, and
 * RayTracer.CreateRayTransmitted then updates the ray, which is passed by reference. After the
 * detector step each example prints the Jacobian, flux, start-direction Z and two irradiance
 * values.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    /// <summary>
    /// Has no fields, so the examples share no state and can run in any order or more than once.
    /// </summary>
    public static class PrepareDifftraceBB
    {

        /// <summary>
        /// Every line of output in these examples goes through this one method, so changing it
        /// redirects all the trace output.
        /// </summary>
        public static void Print(string s)
        {
            Console.WriteLine(s);
        }

        #region Pre-defined ray hand-driven examples
        
        /// <summary>
        /// Starts the ray at the origin with theta 10 and phi 0 degrees, so the Y argument of the
        /// direction is zero.
        /// </summary>
        public static void Example1()
        {
            // Create two media for the PR1 system
            Medium m0 = new Medium( 0, 1.0f, 0.0f );  // first (left) media
            // The ids 0 and 1 given to m0 and m1 match the positions the two media take in ml,
            // which is passed to every CreateRayTransmitted call.
            Medium m1 = new Medium( 1, 1.51, 0.0 ); // last (right) media
            List<Medium> ml = new List<Medium>();
            ml.Add(m0);
            ml.Add(m1);

            // Create cylinder nodes L1.Front_cyl and L1.Back_cyl (circular aperture diameter 10 mm )
            // of the first cylinder
            Conicoid L1_Front_cyl = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0, 0));
            // Moves the front surface to Z 10.0. The back surface below goes to 14.0, so a ray
            // travelling in +Z meets the surfaces in the order the trace calls them.
            L1_Front_cyl.Shift(new Vector(0, 0, 10.0, 0.0));

            // Uses the same conicoid arguments as the front surface, except that the sign of the
            // first one is flipped.
            Conicoid L1_Back_cyl = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0, 0));
            L1_Back_cyl.Shift(new Vector(0, 0, 14.0, 0.0));

            TruncatedCone L1_edge = new TruncatedCone(11.4585, 10, 12.5417, 10);

            // Builds a detector plane with a 30 by 30 elliptical aperture and 34.0 as its second
            // argument. A ray that misses it goes to the else branch of the detector step.
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0), 34.0);

            // Transmission physical interfaces
            PhysicalInterface transmission = new PhysicalInterface(
                                               new Coating(-1.0, 0.0, ""),
                                                m0, m1,
                                                PropagationMechanism.TRANSMISSION);

            // Absorbing physical interface
            PhysicalInterface absorbtional = new PhysicalInterface(
                                               CoatingType.cConstant,
                                               m0,
                                               m0, 0.0, 0.0,
                                               PropagationMechanism.UNDEFINED);

            // First physical object: lens 1, front side
            PhysicalObject L1_Front = new PhysicalObject(L1_Front_cyl, transmission, 0, "L1.Front");

            // Second physical object: lens 1, back side
            PhysicalObject L1_Back = new PhysicalObject(L1_Back_cyl, transmission, 1, "L1.Back");

            // Third physical object: edge of first lens
            PhysicalObject Lens1_Edge = new PhysicalObject(L1_edge, absorbtional, 2, "L1.Edge");

            // Fourth physical object: detector
            PhysicalObject Detector = new PhysicalObject(det, absorbtional, 3, "DET");

            // Ray instantiation
            Difvar tau = 0.0f;

            // Start ray:
            double theta = 10.0;
            double phi = 0.0;

            double cost = Math.Cos(MathLib.Radians(theta));
            double sint = Math.Sin(MathLib.Radians(theta));
            double cosp = Math.Cos(MathLib.Radians(phi));
            double sinp = Math.Sin(MathLib.Radians(phi));
 
            // The direction components are cosp*sint and sinp*sint, with Z fixed at 1.0. With sint
            // about 0.1736, cosp 1 and sinp 0, this gives roughly (0.1736, 0, 1.0).
            Ray ray = new Ray(0.0, 0.0, 0.0, cosp * sint, sinp * sint, 1.0, 0.55, true, true, false);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());
           
            // Starts as null and is reassigned at each surface. It is only meaningful for the
            // surface and tau of the most recent step.
            DifVector normal = null;
            // A single default RayTracerGlobalProperties instance is reused for all three
            // transmission calls.
            RayTracerGlobalProperties globalProperties = new RayTracerGlobalProperties();
          
            // Front asphere 1
            L1_Front.IntersectWithRay(ray, ref tau, true);
            // IntersectWithRay writes the hit parameter into tau through ref. Its return value is
            // not checked for the lens surfaces, so tau is printed and used whatever the result
            // was.
            Print("On asphere 1: tau =  " + tau.ToString());
            // Takes the normal at the tau just computed, so this call must come after the
            // intersection and before the transmission step.
            normal = L1_Front.GetSurfaceNormal(ray, tau);
      
            // Because the ray is passed by ref, the method may replace the Ray instance. Every
            // later read goes through the variable, which then holds the ray transmitted at the
            // front surface.
            RayTracer.CreateRayTransmitted(normal, tau, L1_Front, ml, globalProperties, ref ray);
            Print("normal 1 = " + normal.ToString());
            Print("On asphere 1: status =  " + ray.Status);
            Print("On asphere 1: position =  " + ray.Position.ToString());
            Print("On asphere 1: direction =  " + ray.Direction.ToString());

            // Back asphere 2
            L1_Back.IntersectWithRay(ray, ref tau, true);
            // Overwrites tau here, so the front-surface value is no longer available after the
            // intersection call above.
            Print("On asphere 2: tau =  " + tau.ToString());
            normal = L1_Back.GetSurfaceNormal(ray, tau);
            // Both lens objects share the one transmission interface built from m0 and m1,
            // together with the same ml and globalProperties.
            RayTracer.CreateRayTransmitted(normal, tau, L1_Back, ml, globalProperties, ref ray);
            Print("On asphere 2: status =  " + ray.Status);
            Print("On asphere 2: position =  " + ray.Position.ToString());
            Print("On asphere 2: direction =  " + ray.Direction.ToString());

            // Hit detector
            if (Detector.IntersectWithRay(ray, ref tau, true) != IntersectionResult.NONE)
            {
                // This is the only step that checks the intersection result, so the detector
                // update runs only when the result is not NONE.
                Print("On det : tau =  " + tau.ToString());
                normal = Detector.GetSurfaceNormal(ray, tau);
                // The detector carries the absorbtional interface, but it still goes through
                // CreateRayTransmitted, so any change made to Status shows in the next print.
                RayTracer.CreateRayTransmitted(normal, tau, Detector, ml, globalProperties, ref ray);
                Print("On det: status =  " + ray.Status);
                Print("On det: position = " + ray.Position.ToString());
                Print("On det: direction = " + ray.Direction.ToString());

            }
            else
            {
                // On a miss the ray keeps the state it had after the back surface.
                Print("No intersection!");
            }
            // These readouts follow the if/else and run in both cases, on whichever ray the last
            // CreateRayTransmitted call left in the variable.
            double jac = ray.Position.Jacobian_XY;
            Print("On det: Jacobian = " + jac.ToString());
            double flux = ray.Flux;
            Print("On det: flux = " + flux.ToString());
            // Reads Z of Startdirection, not of the current Direction.
            double c0 = ray.Startdirection.Z;
            Print("On det: c0 = " + c0.ToString());

            // Prints two irradiance values under the same label. The first uses only the ray and
            // the direction-cosine parametrisation, and the second also passes the Detector
            // object.
            double irradiance = ray.CalculateIrradiance_AB( Parametrisation.DirectionCosines);
            Print("On det: Irradiance = " + irradiance.ToString());
            irradiance = ray.CalculateIrradiance_AB(Detector, Parametrisation.DirectionCosines );
            Print("On det: Irradiance = " + irradiance.ToString());

        }

        /// <summary>
        /// Rebuilds the whole scene, so nothing from Example1 carries over. Only the start X and
        /// phi differ.
        /// </summary>
        public static void Example2()
        {
            // Create two media for the PR1 system
            Medium m0 = new Medium(0, 1.0f, 0.0f);  // first (left) media
            Medium m1 = new Medium(1, 1.51, 0.0); // last (right) media
            List<Medium> ml = new List<Medium>();
            ml.Add(m0);
            ml.Add(m1);

            // Create cylinder nodes L1.Front_cyl and L1.Back_cyl (circular aperture diameter 10 mm )
            // of the first cylinder
            Conicoid L1_Front_cyl = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0, 0));
            L1_Front_cyl.Shift(new Vector(0, 0, 10.0, 0.0));

            Conicoid L1_Back_cyl = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0, 0));
            L1_Back_cyl.Shift(new Vector(0, 0, 14.0, 0.0));

            TruncatedCone L1_edge = new TruncatedCone(11.4585, 10, 12.5417, 10);

            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0), 34.0);

            // Transmission physical interfaces
            PhysicalInterface transmission = new PhysicalInterface(
                                               new Coating(-1.0, 0.0, ""),
                                                m0, m1,
                                                PropagationMechanism.TRANSMISSION);

            // Absorbing physical interface
            PhysicalInterface absorbtional = new PhysicalInterface(
                                               CoatingType.cConstant,
                                               m0,
                                               m0, 0.0, 0.0,
                                               PropagationMechanism.UNDEFINED);

            // First physical object: lens 1, front side
            PhysicalObject L1_Front = new PhysicalObject(L1_Front_cyl, transmission, 0, "L1.Front");

            // Second physical object: lens 1, back side
            PhysicalObject L1_Back = new PhysicalObject(L1_Back_cyl, transmission, 1, "L1.Back");

            // Third physical object: edge of first lens
            PhysicalObject Lens1_Edge = new PhysicalObject(L1_edge, absorbtional, 2, "L1.Edge");

            // Fourth physical object: detector
            PhysicalObject Detector = new PhysicalObject(det, absorbtional, 3, "DET");

            // Ray instantiation
            Difvar tau = 0.0f;

            // Start ray:
            double theta = 10.0;
            double phi = 30.0;

            double cost = Math.Cos(MathLib.Radians(theta));
            double sint = Math.Sin(MathLib.Radians(theta));
            double cosp = Math.Cos(MathLib.Radians(phi));
            double sinp = Math.Sin(MathLib.Radians(phi));

            // The first argument 1.0 moves the start point off the origin. With theta 10 and phi
            // 30, cosp*sint is about 0.8660 × 0.1736 = 0.1504 and sinp*sint is about 0.5 × 0.1736
            // = 0.0868.
            Ray ray = new Ray(1.0, 0.0, 0.0, cosp * sint, sinp * sint, 1.0, 0.55, true, true, false);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());

            DifVector normal = null;
            RayTracerGlobalProperties globalProperties = new RayTracerGlobalProperties();

            // Front asphere 1
            L1_Front.IntersectWithRay(ray, ref tau, true);
            Print("On asphere 1: tau =  " + tau.ToString());
            // Follows the same intersect, normal, transmit order as Example1. Swapping these calls
            // would take the normal at a stale tau.
            normal = L1_Front.GetSurfaceNormal(ray, tau);

            RayTracer.CreateRayTransmitted(normal, tau, L1_Front, ml, globalProperties, ref ray);
            Print("normal 1 = " + normal.ToString());
            Print("On asphere 1: status =  " + ray.Status);
            Print("On asphere 1: position =  " + ray.Position.ToString());
            Print("On asphere 1: direction =  " + ray.Direction.ToString());

            // Back asphere 2
            L1_Back.IntersectWithRay(ray, ref tau, true);
            Print("On asphere 2: tau =  " + tau.ToString());
            normal = L1_Back.GetSurfaceNormal(ray, tau);
            // The ray entering this step is the one that the front-surface call wrote back through
            // ref.
            RayTracer.CreateRayTransmitted(normal, tau, L1_Back, ml, globalProperties, ref ray);
            Print("On asphere 2: status =  " + ray.Status);
            Print("On asphere 2: position =  " + ray.Position.ToString());
            Print("On asphere 2: direction =  " + ray.Direction.ToString());

            // Hit detector
            if (Detector.IntersectWithRay(ray, ref tau, true) != IntersectionResult.NONE)
            {
                Print("On det : tau =  " + tau.ToString());
                normal = Detector.GetSurfaceNormal(ray, tau);
                // Runs only on a detector hit. The printed position is then the point where the
                // ray meets the plane.
                RayTracer.CreateRayTransmitted(normal, tau, Detector, ml, globalProperties, ref ray);
                Print("On det: status =  " + ray.Status);
                Print("On det: position = " + ray.Position.ToString());
                Print("On det: direction = " + ray.Direction.ToString());

            }
            else
            {
                Print("No intersection!");
            }
            double jac = ray.Position.Jacobian_XY;
            Print("On det: Jacobian = " + jac.ToString());
            double flux = ray.Flux;
            Print("On det: flux = " + flux.ToString());
            double c0 = ray.Startdirection.Z;
            Print("On det: c0 = " + c0.ToString());

            // Both irradiance calls run after the if/else, so they are also evaluated when the
            // detector was missed.
            double irradiance = ray.CalculateIrradiance_AB( Parametrisation.DirectionCosines);
            Print("On det: Irradiance = " + irradiance.ToString());
            irradiance = ray.CalculateIrradiance_AB(Detector, Parametrisation.DirectionCosines );
            Print("On det: Irradiance = " + irradiance.ToString());
        }

        /// <summary>
        /// Starts at the origin with theta 90 and phi 10 degrees, and passes the direction
        /// arguments in a different pattern from Examples 1 and 2.
        /// </summary>
        public static void Example3()
        {
            // Create two media for the PR1 system
            Medium m0 = new Medium(0, 1.0f, 0.0f);  // first (left) media
            Medium m1 = new Medium(1, 1.51, 0.0); // last (right) media
            List<Medium> ml = new List<Medium>();
            ml.Add(m0);
            ml.Add(m1);

            // Create cylinder nodes L1.Front_cyl and L1.Back_cyl (circular aperture diameter 10 mm )
            // of the first cylinder
            Conicoid L1_Front_cyl = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0, 0));
            L1_Front_cyl.Shift(new Vector(0, 0, 10.0, 0.0));

            Conicoid L1_Back_cyl = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0, 0));
            L1_Back_cyl.Shift(new Vector(0, 0, 14.0, 0.0));

            TruncatedCone L1_edge = new TruncatedCone(11.4585, 10, 12.5417, 10);

            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0), 34.0);

            // Transmission physical interfaces
            PhysicalInterface transmission = new PhysicalInterface(
                                               new Coating(-1.0, 0.0, ""),
                                                m0, m1,
                                                PropagationMechanism.TRANSMISSION);

            // Absorbing physical interface
            PhysicalInterface absorbtional = new PhysicalInterface(
                                               CoatingType.cConstant,
                                               m0,
                                               m0, 0.0, 0.0,
                                               PropagationMechanism.UNDEFINED);

            // First physical object: lens 1, front side
            PhysicalObject L1_Front = new PhysicalObject(L1_Front_cyl, transmission, 0, "L1.Front");

            // Second physical object: lens 1, back side
            PhysicalObject L1_Back = new PhysicalObject(L1_Back_cyl, transmission, 1, "L1.Back");

            // Third physical object: edge of first lens
            PhysicalObject Lens1_Edge = new PhysicalObject(L1_edge, absorbtional, 2, "L1.Edge");

            // Fourth physical object: detector
            PhysicalObject Detector = new PhysicalObject(det, absorbtional, 3, "DET");

            // Ray instantiation
            Difvar tau = 0.0f;

            // Start ray:
            double theta = 90.0;
            double phi = 10.0;

            double cost = Math.Cos(MathLib.Radians(theta));
            double sint = Math.Sin(MathLib.Radians(theta));
            double cosp = Math.Cos(MathLib.Radians(phi));
            double sinp = Math.Sin(MathLib.Radians(phi));

            // The second direction argument here is cost rather than sinp*sint. With theta 90,
            // sint is 1 and cost is about 6e-17 in double precision, so the arguments come out
            // near 0.1736, 0 and 1.0.
            Ray ray = new Ray(0.0, 0.0, 0.0, sinp * sint, cost, 1.0, 0.55, true, true, false);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());

            DifVector normal = null;
            RayTracerGlobalProperties globalProperties = new RayTracerGlobalProperties();

            // Front asphere 1
            L1_Front.IntersectWithRay(ray, ref tau, true);
            Print("On asphere 1: tau =  " + tau.ToString());
            normal = L1_Front.GetSurfaceNormal(ray, tau);

            // Uses the same ml and a new globalProperties. The result depends only on this
            // example's own ray and tau.
            RayTracer.CreateRayTransmitted(normal, tau, L1_Front, ml, globalProperties, ref ray);
            Print("normal 1 = " + normal.ToString());
            Print("On asphere 1: status =  " + ray.Status);
            Print("On asphere 1: position =  " + ray.Position.ToString());
            Print("On asphere 1: direction =  " + ray.Direction.ToString());

            // Back asphere 2
            L1_Back.IntersectWithRay(ray, ref tau, true);
            Print("On asphere 2: tau =  " + tau.ToString());
            normal = L1_Back.GetSurfaceNormal(ray, tau);
            RayTracer.CreateRayTransmitted(normal, tau, L1_Back, ml, globalProperties, ref ray);
            Print("On asphere 2: status =  " + ray.Status);
            Print("On asphere 2: position =  " + ray.Position.ToString());
            Print("On asphere 2: direction =  " + ray.Direction.ToString());

            // Hit detector
            if (Detector.IntersectWithRay(ray, ref tau, true) != IntersectionResult.NONE)
            {
                Print("On det : tau =  " + tau.ToString());
                normal = Detector.GetSurfaceNormal(ray, tau);
                // On a hit the detector step overwrites the ray, and the Jacobian and flux below
                // are then read from that ray.
                RayTracer.CreateRayTransmitted(normal, tau, Detector, ml, globalProperties, ref ray);
                Print("On det: status =  " + ray.Status);
                Print("On det: position = " + ray.Position.ToString());
                Print("On det: direction = " + ray.Direction.ToString());

            }
            else
            {
                Print("No intersection!");
            }
            double jac = ray.Position.Jacobian_XY;
            Print("On det: Jacobian = " + jac.ToString());
            double flux = ray.Flux;
            Print("On det: flux = " + flux.ToString());
            double c0 = ray.Startdirection.Z;
            Print("On det: c0 = " + c0.ToString());

            // The first value uses only the ray, and the second also passes the Detector object.
            double irradiance = ray.CalculateIrradiance_AB( Parametrisation.DirectionCosines);
            Print("On det: Irradiance = " + irradiance.ToString());
            irradiance = ray.CalculateIrradiance_AB(Detector, Parametrisation.DirectionCosines );
            Print("On det: Irradiance = " + irradiance.ToString());
        }

        /// <summary>
        /// Builds the start direction from two angles, alpha and beta, converts them to theta and
        /// phi, and then traces from X 1.0 like the other examples.
        /// </summary>
        public static void Example4()
        {
            // Create two media for the PR1 system
            Medium m0 = new Medium(0, 1.0f, 0.0f);  // first (left) media
            Medium m1 = new Medium(1, 1.51, 0.0); // last (right) media
            List<Medium> ml = new List<Medium>();
            ml.Add(m0);
            ml.Add(m1);

            // Create cylinder nodes L1.Front_cyl and L1.Back_cyl (circular aperture diameter 10 mm )
            // of the first cylinder
            Conicoid L1_Front_cyl = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0, 0));
            L1_Front_cyl.Shift(new Vector(0, 0, 10.0, 0.0));

            Conicoid L1_Back_cyl = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10, 10, 0.0, 0, 0));
            L1_Back_cyl.Shift(new Vector(0, 0, 14.0, 0.0));

            TruncatedCone L1_edge = new TruncatedCone(11.4585, 10, 12.5417, 10);

            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30, 30, 0.0, 0.0, 0.0), 34.0);

            // Transmission physical interfaces
            PhysicalInterface transmission = new PhysicalInterface(
                                               new Coating(-1.0, 0.0, ""),
                                                m0, m1,
                                                PropagationMechanism.TRANSMISSION);

            // Absorbing physical interface
            PhysicalInterface absorbtional = new PhysicalInterface(
                                               CoatingType.cConstant,
                                               m0,
                                               m0, 0.0, 0.0,
                                               PropagationMechanism.UNDEFINED);

            // First physical object: lens 1, front side
            PhysicalObject L1_Front = new PhysicalObject(L1_Front_cyl, transmission, 0, "L1.Front");

            // Second physical object: lens 1, back side
            PhysicalObject L1_Back = new PhysicalObject(L1_Back_cyl, transmission, 1, "L1.Back");

            // Third physical object: edge of first lens
            PhysicalObject Lens1_Edge = new PhysicalObject(L1_edge, absorbtional, 2, "L1.Edge");

            // Fourth physical object: detector
            PhysicalObject Detector = new PhysicalObject(det, absorbtional, 3, "DET");

            // Ray instantiation
            Difvar tau = 0.0f;

            // Start
            double alpha = 10.0;
            double beta = 30.0;

            // Holds alpha and beta in radians: for 10 and 30 degrees, f is about 0.1745 and k
            // about 0.5236.
            double f = MathLib.Radians(alpha);
            double k = MathLib.Radians(beta);


            // Theta is chosen so that cost equals sin(k)·sin(f). Here 0.5 × 0.1736 = 0.0868, and
            // acos gives about 85.02 degrees. Acos returns 0 to 180 degrees, so the guard below
            // fails only at exactly those ends.
            double theta = MathLib.Degrees(System.Math.Acos(Math.Sin(k) * Math.Sin(f)));
            double phi = beta;
            // The guard keeps the division by sin(theta) away from zero, which happens only at 0
            // or 180 degrees. In that case phi keeps the value of beta.
            if ((theta > 0.0) && (theta < 180.0))
            {
                // Phi is chosen so that sinp·sint equals cos(k)·sin(f). Here 0.8660 × 0.1736 =
                // 0.1504, divided by sin(85.02°) ≈ 0.9962, gives 0.1510, and asin of that is about
                // 8.68 degrees. Since sin²f ≤ 1, the ratio stays within ±1 up to rounding.
                phi = MathLib.Degrees(System.Math.Asin(Math.Cos(k) * Math.Sin(f) / Math.Sin(MathLib.Radians(theta))));
            }
            Print("START: theta =  " + theta);
            Print("START: phi =  " + phi);
            double cost = System.Math.Cos(MathLib.Radians(theta));
            double sint = System.Math.Sin(MathLib.Radians(theta));
            double cosp = System.Math.Cos(MathLib.Radians(phi));
            double sinp = System.Math.Sin(MathLib.Radians(phi));

            // Passes sinp*sint ≈ 0.1504 and cost ≈ 0.0868 from the same X 1.0 start. This gives
            // the same first two direction arguments as Example2, reached through alpha and beta
            // instead of theta and phi.
            Ray ray = new Ray(1.0, 0.0, 0.0, sinp * sint, cost, 1.0, 0.55, true, true, false);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());

            DifVector normal = null;
            RayTracerGlobalProperties globalProperties = new RayTracerGlobalProperties();

            // Front asphere 1
            L1_Front.IntersectWithRay(ray, ref tau, true);
            Print("On asphere 1: tau =  " + tau.ToString());
            normal = L1_Front.GetSurfaceNormal(ray, tau);

            // Transmission at the front surface uses the tau from the intersection call above and
            // the normal taken at that tau.
            RayTracer.CreateRayTransmitted(normal, tau, L1_Front, ml, globalProperties, ref ray);
            Print("normal 1 = " + normal.ToString());
            Print("On asphere 1: status =  " + ray.Status);
            Print("On asphere 1: position =  " + ray.Position.ToString());
            Print("On asphere 1: direction =  " + ray.Direction.ToString());

            // Back asphere 2
            L1_Back.IntersectWithRay(ray, ref tau, true);
            Print("On asphere 2: tau =  " + tau.ToString());
            normal = L1_Back.GetSurfaceNormal(ray, tau);
            // The back surface is reached only through the state written back into ray by the
            // previous step.
            RayTracer.CreateRayTransmitted(normal, tau, L1_Back, ml, globalProperties, ref ray);
            Print("On asphere 2: status =  " + ray.Status);
            Print("On asphere 2: position =  " + ray.Position.ToString());
            Print("On asphere 2: direction =  " + ray.Direction.ToString());

            // Hit detector
            if (Detector.IntersectWithRay(ray, ref tau, true) != IntersectionResult.NONE)
            {
                Print("On det : tau =  " + tau.ToString());
                normal = Detector.GetSurfaceNormal(ray, tau);
                // This runs only when the detector intersection is not NONE. Otherwise the
                // readouts below use the ray as it left the back surface.
                RayTracer.CreateRayTransmitted(normal, tau, Detector, ml, globalProperties, ref ray);
                Print("On det: status =  " + ray.Status);
                Print("On det: position = " + ray.Position.ToString());
                Print("On det: direction = " + ray.Direction.ToString());

            }
            else
            {
                Print("No intersection!");
            }
            double jac = ray.Position.Jacobian_XY;
            Print("On det: Jacobian = " + jac.ToString());
            double flux = ray.Flux;
            Print("On det: flux = " + flux.ToString());
            double c0 = ray.Startdirection.Z;
            Print("On det: c0 = " + c0.ToString());

            // As in the other examples, the second irradiance call adds the Detector object, and
            // both calls run whether or not the detector was hit.
            double irradiance = ray.CalculateIrradiance_AB( Parametrisation.DirectionCosines);
            Print("On det: Irradiance = " + irradiance.ToString());
            irradiance = ray.CalculateIrradiance_AB(Detector, Parametrisation.DirectionCosines );
            Print("On det: Irradiance = " + irradiance.ToString());
        }

        #endregion
    }
}
