/*
 * Builds small optical scenes by hand and walks one ray through them a surface at a time, printing
 * the ray's state to the console. Each example creates media, surfaces with apertures and
 * placement, and PhysicalInterface instances, then wraps each surface into a PhysicalObject. It
 * then creates a Ray and, for each surface in beam order, runs the same three calls.
 * IntersectWithRay fills tau by reference, GetSurfaceNormal evaluates at that tau, and
 * RayTracer.CreateRayTransmitted takes the ray by ref, so the next surface is tested against
 * whatever ray that call leaves. Examples 5 to 9 hand their single detector step to
 * TraceToDetector. Example 11 skips surfaces and propagates with a tau solved from the plane
 * equation.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace RayTracerDataModel
{
    // Static test drivers. Each example builds a small system of media, interfaces
    // and objects, creates a ray, traces it surface by surface and prints the ray
    // state (position, direction, Jacobian, flux, irradiance) via Print.
    public static class PositionalDifftraceBB
    {
        // Writes a line to the console.
        public static void Print(string s)
        {
            // Every message in the examples passes through here, so redirecting the output (to a
            // file or a test log) needs a change to this line only.
            Console.WriteLine(s);
        }

        // ------------------------------------------------------------
        // Example 1: two aspheric surfaces of a lens and a detector plane
        // ------------------------------------------------------------
        public static void Example1()
        {
            // MEDIA
            Medium medium0 = new Medium(0, 1.0, 0.0);
            // The first constructor values 0 and 1 match the positions these two media take in
            // lensMedum below; medium0 is shared by every interface in this example.
            Medium medium1 = new Medium(1, 1.51, 0.0);

            // media list (medium0 is outside, medium1 is the lens material)
            List<Medium> lensMedum = new List<Medium>();
            // Insertion order sets the list positions: medium0 at 0, medium1 at 1. The same list
            // goes to every CreateRayTransmitted call of this example, so reordering it also
            // changes what those calls receive.
            lensMedum.Add(medium0);
            lensMedum.Add(medium1);

            // L1 is the first surface of the lens
            Conicoid l1 = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            // The aperture is built inline with two 10.0 values, and Shift then moves the surface
            // +10 along z; the vertex placement of L2 is relative to this.
            l1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));

            // L2 is the second surface of the lens
            Conicoid l2 = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            // The first value is L1's with its sign flipped, and the shift of 14 leaves 4 units
            // along z between the two lens faces, the same spacing added as 30.0 + 4.0 for the
            // detector below.
            l2.Shift(new Vector(0.0, 0.0, 14.0, 0.0));

            // edge of the lens
            TruncatedCone edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);

            // detector, a plane at z=34
            Plane ptest = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 30.0 + 4.0);

            // interface used on both sides of the lens
            PhysicalInterface frontL1 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), medium0, medium1, PropagationMechanism.TRANSMISSION);

            // sink interface
            PhysicalInterface insideSink = new PhysicalInterface(CoatingType.cConstant, medium0, medium0, 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // Each PhysicalObject pairs a surface with an interface, an integer and a label. Both
            // lens faces share the single frontL1 instance, so both carry medium0 and medium1 in
            // the same order and the TRANSMISSION mechanism.
            PhysicalObject po_l1_f = new PhysicalObject(l1, frontL1, 0, "L1.Front");
            PhysicalObject po_l1_b = new PhysicalObject(l2, frontL1, 1, "L1.Back");
            new PhysicalObject(edge, insideSink, 2, "L1.Edge");
            // The detector uses insideSink, whose two media are both medium0 and whose mechanism
            // is UNDEFINED, unlike the TRANSMISSION interface on the lens faces.
            PhysicalObject po_l2_f = new PhysicalObject(ptest, insideSink, 3, "DET");

            // EXAMPLE START - run the ray
            Difvar tau = (Difvar)0.0;
            // This ten-argument ray is the starting ray of examples 1, 2, 3, 5, 6, 7, 8 and 11, so
            // their printed results can be compared directly.
            Ray ray = new Ray(0.0, 1.0, 0.0, 0.0, 0.0, 1.0, 1.0, 0.55, true, true);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());
            // Jacobian_XY, Flux and the no-argument CalculateIrradiance_XY are printed before any
            // surface, giving the baseline for the values printed after the detector.
            double jacobianInit = ray.Position.Jacobian_XY;
            Print("START: Jacobian = " + jacobianInit);
            double fluxInit = ray.Flux;
            Print("START: flux = " + fluxInit);
            double irradiance = ray.CalculateIrradiance_XY();
            Print("START: Irradiance = " + irradiance);

            // Stays null unless an intersection succeeds; it is only dereferenced inside the hit
            // branches.
            DifVector normal = null;
            // Built with its default constructor; the same instance goes to every
            // CreateRayTransmitted call in this example.
            RayTracerGlobalProperties rayTracerGlobalProperties = new RayTracerGlobalProperties();

            // 1) intersection with the first surface
            if (po_l1_f.IntersectWithRay(ray, ref tau, true) != 0)
            {
                Print("On asphere 1: tau =  " + tau.ToString());
                // Taken while ray still holds the state for which tau was found; after
                // CreateRayTransmitted, which may assign a different ray through ref, this ray and
                // tau pairing would no longer hold.
                normal = po_l1_f.GetSurfaceNormal(ray, tau);
                // Receives the hit object and the medium list; any ray it assigns lands in this
                // method's ray variable, which the second surface's IntersectWithRay then uses.
                RayTracer.CreateRayTransmitted(normal, tau, po_l1_f, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("normal 1 = " + normal.ToString());
                Print("On asphere 1: status =  " + ray.Status.ToString());
                Print("On asphere 1: position =  " + ray.Position.ToString());
                Print("On asphere 1: direction =  " + ray.Direction.ToString());
            }
            else
            {
                // On a miss neither ray nor tau is updated, and the trace goes on to the next
                // surface with the unchanged ray.
                Print("No intersection!");
            }
            // Called whether or not the hit succeeded, so after a miss it reports for an object
            // the ray never reached.
            irradiance = ray.CalculateIrradiance_XY(po_l1_f);
            Print("On asphere1: Irradiance = " + irradiance);

            // 2) intersection with the second surface
            if (po_l1_b.IntersectWithRay(ray, ref tau, true) != 0)
            {
                // tau now holds the parameter for this surface; the value from step 1 has been
                // overwritten.
                Print("On asphere 2: tau =  " + tau.ToString());
                normal = po_l1_b.GetSurfaceNormal(ray, tau);
                RayTracer.CreateRayTransmitted(normal, tau, po_l1_b, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("On asphere 2: status =  " + ray.Status.ToString());
                Print("On asphere 2: position =  " + ray.Position.ToString());
                Print("On asphere 2: direction =  " + ray.Direction.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            // Uses the back-face object, matching the surface just processed.
            irradiance = ray.CalculateIrradiance_XY(po_l1_b);
            Print("On asphere2: Irradiance = " + irradiance);

            // 3) intersection with the detector
            if (po_l2_f.IntersectWithRay(ray, ref tau, true) != 0)
            {
                Print("On det : tau =  " + tau.ToString());
                normal = po_l2_f.GetSurfaceNormal(ray, tau);
                // The detector also goes through CreateRayTransmitted, with the sink interface and
                // its UNDEFINED mechanism; the status printed next shows the result of that call.
                RayTracer.CreateRayTransmitted(normal, tau, po_l2_f, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("On det: status =  " + ray.Status.ToString());
                Print("On det: position = " + ray.Position.ToString());
                Print("On det: direction = " + ray.Direction.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            // The locals from the start are reused, so from here on they hold the detector values
            // and the starting ones are no longer available.
            jacobianInit = ray.Position.Jacobian_XY;
            Print("On det: Jacobian = " + jacobianInit);
            fluxInit = ray.Flux;
            Print("On det: flux = " + fluxInit);
            // Both overloads are printed: without an argument and with the detector object, so the
            // two results appear on consecutive lines.
            irradiance = ray.CalculateIrradiance_XY();
            Print("On det: Irradiance = " + irradiance);
            irradiance = ray.CalculateIrradiance_XY(po_l2_f);
            Print("On det: Irradiance = " + irradiance);
        }

        // ------------------------------------------------------------
        // Example 2: single hit on a tilted plane
        // ------------------------------------------------------------
        public static void Example2()
        {
            // One medium only: both interfaces of this example refer to medium0 alone.
            Medium medium0 = new Medium(0, 1.0, 0.0);

            List<Medium> lensMedum = new List<Medium>();
            lensMedum.Add(medium0);

            // Built with 0.0 where Example 1 passed 34, then rotated and shifted afterwards.
            Plane ptest = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 0.0);
            double inclinationAngle = 45.0;
            double thetaX = MathLib.Radians(inclinationAngle);
            // RotateX runs before Shift, so the tilt is applied to the plane as first built, and
            // the shift then carries the already tilted plane +34 along z. Swapping the two calls
            // can place the plane differently if the rotation is about an axis through the origin.
            ptest.RotateX(thetaX);
            ptest.Shift(new Vector(0.0, 0.0, 34.0, 0.0));

            // Same media on both sides and UNDEFINED mechanism, as for the detector in Example 1.
            PhysicalInterface insideSink = new PhysicalInterface(CoatingType.cConstant, medium0, medium0, 0.0, 0.0, PropagationMechanism.UNDEFINED);
            PhysicalObject po_l2_f = new PhysicalObject(ptest, insideSink, 0, "DET");

            Difvar tau = (Difvar)0.0;
            // Same starting ray as Example 1, so the only difference in the trace is the 45 degree
            // tilt of the plane.
            Ray ray = new Ray(0.0, 1.0, 0.0, 0.0, 0.0, 1.0, 1.0, 0.55, true, true);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());
            double jacobianInit = ray.Position.Jacobian_XY;
            Print("START: Jacobian = " + jacobianInit);
            double fluxInit = ray.Flux;
            Print("START: flux = " + fluxInit);
            double irradiance = ray.CalculateIrradiance_XY();
            Print("START: Irradiance = " + irradiance);

            DifVector normal = null;
            RayTracerGlobalProperties rayTracerGlobalProperties = new RayTracerGlobalProperties();

            // Only one surface here, so this is the whole trace; a miss leaves the starting ray in
            // place for the prints below.
            if (po_l2_f.IntersectWithRay(ray, ref tau, true) != 0)
            {
                Print("On det : tau =  " + tau.ToString());
                normal = po_l2_f.GetSurfaceNormal(ray, tau);
                // Printed before CreateRayTransmitted, unlike Example 1, where the normal is
                // printed after it.
                Print("normal = " + normal.ToString());
                RayTracer.CreateRayTransmitted(normal, tau, po_l2_f, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("On det: status =  " + ray.Status.ToString());
                Print("On det: position = " + ray.Position.ToString());
                Print("On det: direction = " + ray.Direction.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            jacobianInit = ray.Position.Jacobian_XY;
            Print("On det: Jacobian = " + jacobianInit);
            fluxInit = ray.Flux;
            Print("On det: flux = " + fluxInit);
            // Only the object overload is printed at the end here; the no-argument one appears
            // only at START.
            irradiance = ray.CalculateIrradiance_XY(po_l2_f);
            Print("On det: Irradiance = " + irradiance);
        }

        // ------------------------------------------------------------
        // Example 3: ray rotated about X, hitting a plane at z=5
        // ------------------------------------------------------------
        public static void Example3()
        {
            Medium medium0 = new Medium(0, 1.0, 0.0);

            List<Medium> lensMedum = new List<Medium>();
            lensMedum.Add(medium0);

            // Here the plane is not rotated; the ray is rotated instead.
            Plane ptest = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 5.0);
            PhysicalInterface insideSink = new PhysicalInterface(CoatingType.cConstant, medium0, medium0, 0.0, 0.0, PropagationMechanism.UNDEFINED);
            PhysicalObject po_l2_f = new PhysicalObject(ptest, insideSink, 0, "DET");

            Difvar tau = (Difvar)0.0;
            Ray ray = new Ray(0.0, 1.0, 0.0, 0.0, 0.0, 1.0, 1.0, 0.55, true, true);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());

            double inclinationAngle = 45.0;
            double thetaX = MathLib.Radians(inclinationAngle);
            // The ray is rotated after the START prints and before any intersection; the START2
            // lines show its position and direction after the rotation.
            ray.RotateX(thetaX);
            Print("START2: position =  " + ray.Position.ToString());
            Print("START2: direction =  " + ray.Direction.ToString());

            // Declared without values; there are no START prints of these in this example, only
            // the ones after the detector.
            double jacobianInit;
            double fluxInit;
            double irradiance;

            DifVector normal = null;
            RayTracerGlobalProperties rayTracerGlobalProperties = new RayTracerGlobalProperties();

            // Intersects the rotated ray with the untilted plane, the counterpart of Example 2's
            // tilted plane and unrotated ray.
            if (po_l2_f.IntersectWithRay(ray, ref tau, true) != 0)
            {
                Print("On det : tau =  " + tau.ToString());
                normal = po_l2_f.GetSurfaceNormal(ray, tau);
                Print("normal = " + normal.ToString());
                RayTracer.CreateRayTransmitted(normal, tau, po_l2_f, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("On det: status =  " + ray.Status.ToString());
                Print("On det: position = " + ray.Position.ToString());
                Print("On det: direction = " + ray.Direction.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            jacobianInit = ray.Position.Jacobian_XY;
            Print("On det: Jacobian = " + jacobianInit);
            fluxInit = ray.Flux;
            Print("On det: flux = " + fluxInit);
            // Printed both without and with the object, as in Example 1.
            irradiance = ray.CalculateIrradiance_XY();
            Print("On det: Irradiance = " + irradiance);
            irradiance = ray.CalculateIrradiance_XY(po_l2_f);
            Print("On det: Irradiance = " + irradiance);
        }

        // ------------------------------------------------------------
        // Example 4: ray created by rotation about the X axis, two detector planes
        // ------------------------------------------------------------
        public static void Example4()
        {
            Medium medium0 = new Medium(0, 1.0, 0.0);

            List<Medium> lensMedum = new List<Medium>();
            lensMedum.Add(medium0);

            Plane plane1 = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 5.0);
            Plane plane2 = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 10.0);
            // Unlike frontL1 in Example 1, this transmission interface has medium0 on both sides,
            // so DET1 is processed with TRANSMISSION but no change of medium.
            PhysicalInterface transmission = new PhysicalInterface(new Coating(-1.0, 0.0, ""), medium0, medium0, PropagationMechanism.TRANSMISSION);
            PhysicalInterface insideSink = new PhysicalInterface(CoatingType.cConstant, medium0, medium0, 0.0, 0.0, PropagationMechanism.UNDEFINED);
            // DET1 carries the transmission interface and DET2 the sink; the two planes are passed
            // 5.0 and 10.0.
            PhysicalObject po_det1 = new PhysicalObject(plane1, transmission, 0, "DET1");
            PhysicalObject po_det2 = new PhysicalObject(plane2, insideSink, 1, "DET2");

            Difvar tau = (Difvar)0.0;
            double inclinationAngle = 45.0;
            double theta = MathLib.Radians(inclinationAngle);
            // Vector.Ex is passed to the eight-argument Ray constructor together with theta, so
            // the tilt is set when the ray is created rather than by rotating it afterwards as in
            // Example 3.
            Vector rotateAbout = Vector.Ex;
            Print("rotateabout = " + rotateAbout.ToString());
            // Besides theta and rotateAbout, the other values 1.0, 0.55, true, true are the same
            // as the trailing values of the ten-argument constructor used elsewhere.
            Ray ray = new Ray(theta, 0.0, 1.0, rotateAbout, 1.0, 0.55, true, true);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());
            double jacobianInit = ray.Position.Jacobian_XY;
            Print("START: Jacobian = " + jacobianInit);
            double fluxInit = ray.Flux;
            Print("START: flux = " + fluxInit);
            double irradiance = ray.CalculateIrradiance_XY();
            Print("START: Irradiance = " + irradiance);

            DifVector normal = null;
            RayTracerGlobalProperties rayTracerGlobalProperties = new RayTracerGlobalProperties();

            // The hit on DET1 must come first; DET2 is then tested with whatever ray this step
            // leaves.
            if (po_det1.IntersectWithRay(ray, ref tau, true) != 0)
            {
                Print("On det1: tau =  " + tau.ToString());
                normal = po_det1.GetSurfaceNormal(ray, tau);
                Print("normal = " + normal.ToString());
                RayTracer.CreateRayTransmitted(normal, tau, po_det1, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("On det1: status =  " + ray.Status.ToString());
                Print("On det1: position = " + ray.Position.ToString());
                Print("On det1: direction = " + ray.Direction.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            // Printed after DET1 whether or not it was hit; on a miss these are the starting
            // values again.
            jacobianInit = ray.Position.Jacobian_XY;
            Print("On det1: Jacobian = " + jacobianInit);
            fluxInit = ray.Flux;
            Print("On det1: flux = " + fluxInit);
            irradiance = ray.CalculateIrradiance_XY();
            Print("On det1: Irradiance = " + irradiance);
            irradiance = ray.CalculateIrradiance_XY(po_det1);
            Print("On det1: Irradiance = " + irradiance);

            // If DET1 was missed, this test uses the starting ray and the tau left from the failed
            // call.
            if (po_det2.IntersectWithRay(ray, ref tau, true) != 0)
            {
                Print("On det2: tau =  " + tau.ToString());
                normal = po_det2.GetSurfaceNormal(ray, tau);
                Print("normal = " + normal.ToString());
                RayTracer.CreateRayTransmitted(normal, tau, po_det2, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("On det2: status =  " + ray.Status.ToString());
                Print("On det2: position = " + ray.Position.ToString());
                Print("On det2: direction = " + ray.Direction.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            // Final values after both planes; with both hits the printed flux can be compared
            // against the one after DET1.
            jacobianInit = ray.Position.Jacobian_XY;
            Print("On det2: Jacobian = " + jacobianInit);
            fluxInit = ray.Flux;
            Print("On det2: flux = " + fluxInit);
            irradiance = ray.CalculateIrradiance_XY();
            Print("On det2: Irradiance = " + irradiance);
            irradiance = ray.CalculateIrradiance_XY(po_det2);
            Print("On det2: Irradiance = " + irradiance);
        }

        // ------------------------------------------------------------
        // Example 5: ray rotated twice about X by 22.5 degrees
        // ------------------------------------------------------------
        public static void Example5()
        {
            Medium medium0 = new Medium(0, 1.0, 0.0);

            List<Medium> lensMedum = new List<Medium>();
            lensMedum.Add(medium0);

            // Same detector setup as Examples 3 and 6 to 9: untilted plane passed 5.0, sink
            // interface.
            Plane ptest = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 5.0);
            PhysicalInterface insideSink = new PhysicalInterface(CoatingType.cConstant, medium0, medium0, 0.0, 0.0, PropagationMechanism.UNDEFINED);
            PhysicalObject po_det = new PhysicalObject(ptest, insideSink, 0, "DET");

            Difvar tau = (Difvar)0.0;
            // Same starting ray as Example 3, so only the way of rotating differs.
            Ray ray = new Ray(0.0, 1.0, 0.0, 0.0, 0.0, 1.0, 1.0, 0.55, true, true);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());

            double inclinationAngle = 22.5;
            // 22.5 degrees is half of the 45 used in Example 3.
            double thetaX = MathLib.Radians(inclinationAngle);
            // First of two equal rotations about X; START2 shows the halfway state.
            ray.RotateX(thetaX);
            Print("START2: position =  " + ray.Position.ToString());
            Print("START2: direction =  " + ray.Direction.ToString());
            // Second rotation about the same axis; START3 can be set against Example 3's START2,
            // where one 45 degree rotation is applied.
            ray.RotateX(thetaX);
            Print("START3: position =  " + ray.Position.ToString());
            Print("START3: direction =  " + ray.Direction.ToString());

            // ray and tau are passed by value; TraceToDetector's updates through ref stay inside
            // it and Example5's own variables are not reassigned.
            TraceToDetector(ray, tau, po_det, lensMedum);
        }

        // ------------------------------------------------------------
        // Example 6: ray rotated about X, then about Z
        // ------------------------------------------------------------
        public static void Example6()
        {
            Medium medium0 = new Medium(0, 1.0, 0.0);

            List<Medium> lensMedum = new List<Medium>();
            lensMedum.Add(medium0);

            Plane ptest = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 5.0);
            PhysicalInterface insideSink = new PhysicalInterface(CoatingType.cConstant, medium0, medium0, 0.0, 0.0, PropagationMechanism.UNDEFINED);
            PhysicalObject po_det = new PhysicalObject(ptest, insideSink, 0, "DET");

            Difvar tau = (Difvar)0.0;
            Ray ray = new Ray(0.0, 1.0, 0.0, 0.0, 0.0, 1.0, 1.0, 0.55, true, true);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());

            // One angle used for both rotations below.
            double inclinationAngle = 45.0;
            double theta = MathLib.Radians(inclinationAngle);
            // X first; the ray after this step matches Example 3's START2.
            ray.RotateX(theta);
            Print("START2: position =  " + ray.Position.ToString());
            Print("START2: direction =  " + ray.Direction.ToString());
            // Rotations about different axes do not commute in general, so applying RotateZ before
            // RotateX can give a different direction and position.
            ray.RotateZ(theta);
            Print("START3: position =  " + ray.Position.ToString());
            Print("START3: direction =  " + ray.Direction.ToString());

            // Same detector step as Example 5; only the rotation sequence differs.
            TraceToDetector(ray, tau, po_det, lensMedum);
        }

        // ------------------------------------------------------------
        // Example 7: ray rotated about X, then about Y
        // ------------------------------------------------------------
        public static void Example7()
        {
            Medium medium0 = new Medium(0, 1.0, 0.0);

            List<Medium> lensMedum = new List<Medium>();
            lensMedum.Add(medium0);

            Plane ptest = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 5.0);
            PhysicalInterface insideSink = new PhysicalInterface(CoatingType.cConstant, medium0, medium0, 0.0, 0.0, PropagationMechanism.UNDEFINED);
            PhysicalObject po_det = new PhysicalObject(ptest, insideSink, 0, "DET");

            Difvar tau = (Difvar)0.0;
            Ray ray = new Ray(0.0, 1.0, 0.0, 0.0, 0.0, 1.0, 1.0, 0.55, true, true);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());

            double inclinationAngle = 45.0;
            double theta = MathLib.Radians(inclinationAngle);
            // Same first step as Example 6.
            ray.RotateX(theta);
            Print("START2: position =  " + ray.Position.ToString());
            Print("START2: direction =  " + ray.Direction.ToString());
            // Y instead of Z as the second axis; the two examples differ only in this call.
            ray.RotateY(theta);
            Print("START3: position =  " + ray.Position.ToString());
            Print("START3: direction =  " + ray.Direction.ToString());

            // The trace part is identical to Examples 5, 6 and 8.
            TraceToDetector(ray, tau, po_det, lensMedum);
        }

        // ------------------------------------------------------------
        // Example 8: ray rotated about X, Y and Z
        // ------------------------------------------------------------
        public static void Example8()
        {
            Medium medium0 = new Medium(0, 1.0, 0.0);

            List<Medium> lensMedum = new List<Medium>();
            lensMedum.Add(medium0);

            Plane ptest = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 5.0);
            PhysicalInterface insideSink = new PhysicalInterface(CoatingType.cConstant, medium0, medium0, 0.0, 0.0, PropagationMechanism.UNDEFINED);
            PhysicalObject po_det = new PhysicalObject(ptest, insideSink, 0, "DET");

            Difvar tau = (Difvar)0.0;
            Ray ray = new Ray(0.0, 1.0, 0.0, 0.0, 0.0, 1.0, 1.0, 0.55, true, true);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());

            double inclinationAngle = 45.0;
            double theta = MathLib.Radians(inclinationAngle);
            // X, then Y, then Z, each by the same theta; every START line shows the ray after one
            // more rotation.
            ray.RotateX(theta);
            Print("START2: position =  " + ray.Position.ToString());
            Print("START2: direction =  " + ray.Direction.ToString());
            ray.RotateY(theta);
            Print("START3: position =  " + ray.Position.ToString());
            Print("START3: direction =  " + ray.Direction.ToString());
            // The last rotation; the START4 state is what TraceToDetector intersects with the
            // plane.
            ray.RotateZ(theta);
            Print("START4: position =  " + ray.Position.ToString());
            Print("START4: direction =  " + ray.Direction.ToString());

            // No irradiance is printed at the start of this example; only TraceToDetector's values
            // after the detector appear.
            TraceToDetector(ray, tau, po_det, lensMedum);
        }

        // ------------------------------------------------------------
        // Example 9: ray created from two angles, hitting a plane at z=5
        // ------------------------------------------------------------
        public static void Example9()
        {
            Medium medium0 = new Medium(0, 1.0, 0.0);

            List<Medium> lensMedum = new List<Medium>();
            lensMedum.Add(medium0);

            Plane ptest = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 5.0);
            PhysicalInterface insideSink = new PhysicalInterface(CoatingType.cConstant, medium0, medium0, 0.0, 0.0, PropagationMechanism.UNDEFINED);
            PhysicalObject po_det = new PhysicalObject(ptest, insideSink, 0, "DET");

            Difvar tau = (Difvar)0.0;
            // Both angles are given in degrees and converted before use.
            double angle1 = 45.0;
            double theta = MathLib.Radians(angle1);
            double angle2 = 45.0;
            double phi = MathLib.Radians(angle2);
            // The eight-argument constructor taking two angles; its second argument is phi here,
            // where Example 4 passes 0.0 and a rotation axis in fourth place.
            Ray ray = new Ray(theta, phi, 1.0, 0.0, 1.0, 0.55, true, true);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());
            double jacobianInit = ray.Position.Jacobian_XY;
            Print("START: Jacobian = " + jacobianInit);
            double fluxInit = ray.Flux;
            Print("START: flux = " + fluxInit);
            // Printed at START, unlike Examples 5 to 8, so the start and detector irradiance of
            // this ray can be compared.
            double irradiance = ray.CalculateIrradiance_XY();
            Print("START: Irradiance = " + irradiance);

            // The same detector step as Examples 5 to 8.
            TraceToDetector(ray, tau, po_det, lensMedum);
        }

        // ------------------------------------------------------------
        // Example 10: two planes and a tilted detector
        // ------------------------------------------------------------
        public static void Example10()
        {
            Medium medium0 = new Medium(0, 1.0, 0.0);

            List<Medium> lensMedum = new List<Medium>();
            lensMedum.Add(medium0);

            Plane plane1 = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 5.0);
            Plane plane2 = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 10.0);
            // Its aperture values are 50.0 where the other two planes use 30.0, and it is passed
            // 0.0 before being moved.
            Plane detector = new Plane(new Aperture(ApertureType.ELLIPSE, 50.0, 50.0, 0.0, 0.0, 0.0), 0.0);
            double inclinationAngle = 45.0;
            double thetaY = MathLib.Radians(inclinationAngle);
            // Rotated about Y while still at its initial position, then shifted +23 along z,
            // beyond the planes passed 5.0 and 10.0.
            detector.RotateY(thetaY);
            detector.Shift(new Vector(0.0, 0.0, 23.0, 0.0));

            PhysicalInterface transmission = new PhysicalInterface(new Coating(-1.0, 0.0, ""), medium0, medium0, PropagationMechanism.TRANSMISSION);
            PhysicalInterface insideSink = new PhysicalInterface(CoatingType.cConstant, medium0, medium0, 0.0, 0.0, PropagationMechanism.UNDEFINED);
            PhysicalObject po_det1 = new PhysicalObject(plane1, transmission, 0, "DET1");
            // Both intermediate planes share the single transmission interface; only DET uses the
            // sink interface.
            PhysicalObject po_det2 = new PhysicalObject(plane2, transmission, 1, "DET2");
            PhysicalObject po_det = new PhysicalObject(detector, insideSink, 2, "DET");

            Difvar tau = (Difvar)0.0;
            // theta is 0 and phi 45, against 45 and 45 in Example 9.
            double angle1 = 0.0;
            double theta = MathLib.Radians(angle1);
            double angle2 = 45.0;
            double phi = MathLib.Radians(angle2);
            Ray ray = new Ray(theta, phi, 1.0, 0.0, 1.0, 0.55, true, true);
            Print("START: position =  " + ray.Position.ToString());
            Print("START: direction =  " + ray.Direction.ToString());
            double jacobianInit = ray.Position.Jacobian_XY;
            Print("START: Jacobian = " + jacobianInit);
            double fluxInit = ray.Flux;
            Print("START: flux = " + fluxInit);
            double irradiance = ray.CalculateIrradiance_XY();
            Print("START: Irradiance = " + irradiance);

            DifVector normal = null;
            RayTracerGlobalProperties rayTracerGlobalProperties = new RayTracerGlobalProperties();

            // Three-stage trace: DET1, DET2 and DET must be tested in this order along the beam.
            if (po_det1.IntersectWithRay(ray, ref tau, true) != 0)
            {
                Print("On det1: tau =  " + tau.ToString());
                normal = po_det1.GetSurfaceNormal(ray, tau);
                Print("normal = " + normal.ToString());
                RayTracer.CreateRayTransmitted(normal, tau, po_det1, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("On det1: status =  " + ray.Status.ToString());
                Print("On det1: position = " + ray.Position.ToString());
                Print("On det1: direction = " + ray.Direction.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            jacobianInit = ray.Position.Jacobian_XY;
            Print("On det1: Jacobian = " + jacobianInit);
            fluxInit = ray.Flux;
            Print("On det1: flux = " + fluxInit);
            irradiance = ray.CalculateIrradiance_XY();
            Print("On det1: Irradiance = " + irradiance);
            irradiance = ray.CalculateIrradiance_XY(po_det1);
            Print("On det1: Irradiance = " + irradiance);

            // Uses the ray left by the DET1 step, or the starting ray if DET1 was missed.
            if (po_det2.IntersectWithRay(ray, ref tau, true) != 0)
            {
                Print("On det2: tau =  " + tau.ToString());
                normal = po_det2.GetSurfaceNormal(ray, tau);
                Print("normal = " + normal.ToString());
                RayTracer.CreateRayTransmitted(normal, tau, po_det2, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("On det2: status =  " + ray.Status.ToString());
                Print("On det2: position = " + ray.Position.ToString());
                Print("On det2: direction = " + ray.Direction.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            jacobianInit = ray.Position.Jacobian_XY;
            Print("On det2: Jacobian = " + jacobianInit);
            fluxInit = ray.Flux;
            Print("On det2: flux = " + fluxInit);
            irradiance = ray.CalculateIrradiance_XY();
            Print("On det2: Irradiance = " + irradiance);
            irradiance = ray.CalculateIrradiance_XY(po_det2);
            Print("On det2: Irradiance = " + irradiance);

            // Intersection with the plane tilted about Y, using the ray after both transmission
            // planes.
            if (po_det.IntersectWithRay(ray, ref tau, true) != 0)
            {
                Print("On det: tau =  " + tau.ToString());
                normal = po_det.GetSurfaceNormal(ray, tau);
                Print("normal = " + normal.ToString());
                RayTracer.CreateRayTransmitted(normal, tau, po_det, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("On det: status =  " + ray.Status.ToString());
                Print("On det: position = " + ray.Position.ToString());
                Print("On det: direction = " + ray.Direction.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            jacobianInit = ray.Position.Jacobian_XY;
            Print("On det: Jacobian = " + jacobianInit);
            fluxInit = ray.Flux;
            Print("On det: flux = " + fluxInit);
            // Only the object overload is printed at DET, where DET1 and DET2 print both
            // overloads.
            irradiance = ray.CalculateIrradiance_XY(po_det);
            Print("On det: Irradiance = " + irradiance);
        }

        // ------------------------------------------------------------
        // Example 11: rotate a ray and propagate it by hand to the plane z=5
        // ------------------------------------------------------------
        public static void Example11()
        {
            // Holds each irradiance value in turn.
            double a = 0.0d;
            Ray ray = new Ray(0.0, 1.0, 0.0, 0.0, 0.0, 1.0, 1.0, 0.55, true, true);
            // Prints the whole ray through ToString, rather than position and direction separately
            // as in the other examples.
            Print("Ray input \n" + ray.ToString());
            a = ray.CalculateIrradiance_XY();
            Print("irradiance = " + a);
            // 60 degrees about X with no surface involved; the irradiance before and after shows
            // the effect of the rotation alone.
            ray.RotateX(MathLib.Radians(60));
            Print("Ray rotated \n" + ray.ToString());
            a = ray.CalculateIrradiance_XY();
            Print("irradiance = " + a);
            // Solves Position.Z + tau * Direction.Z = 5 for the plane z=5. For example, Position.Z
            // 0 and Direction.Z 0.5 give tau 10. A Direction.Z of zero leaves the plane
            // unreachable, and the division has no finite result.
            Difvar tau = (Difvar)((5 - ray.Position.Z) / ray.Direction.Z);
            Print("tau = " + tau.ToString());
            // The returned ray is assigned back to ray, so the prints below read the propagated
            // state.
            ray = ray.Propagate(tau, 0);
            Print("Ray on plane \n" + ray.ToString());
            // The no-argument overload; there is no PhysicalObject in this example to pass to the
            // other overload.
            a = ray.CalculateIrradiance_XY();
            Print("irradiance = " + a);
            // Computed as flux divided by Jacobian_XY and printed after the CalculateIrradiance_XY
            // result above, so the two can be compared. A Jacobian_XY of zero makes this division
            // have no finite result.
            double irr1 = ray.Flux / ray.Position.Jacobian_XY;
            Print("flux  = " + ray.Flux + "Irradiance irr1 = " + irr1);
        }

        // Traces the ray to a single detector object and prints the ray state
        // (shared by examples 5 to 9).
        private static void TraceToDetector(Ray ray, Difvar tau, PhysicalObject po_det, List<Medium> lensMedum)
        {
            // Declared unassigned and filled only after the intersection attempt.
            double jacobian;
            double flux;
            double irradiance;

            // Stays null on a miss; only read inside the hit branch.
            DifVector normal = null;
            // A new instance per call, as each example that traces inline also creates its own.
            RayTracerGlobalProperties rayTracerGlobalProperties = new RayTracerGlobalProperties();

            // tau here is the caller's value passed by copy; the ref update is visible only inside
            // this method.
            if (po_det.IntersectWithRay(ray, ref tau, true) != 0)
            {
                Print("On det : tau =  " + tau.ToString());
                normal = po_det.GetSurfaceNormal(ray, tau);
                Print("normal = " + normal.ToString());
                // Reassigns only the local parameter ray; the calling example keeps its own ray
                // variable.
                RayTracer.CreateRayTransmitted(normal, tau, po_det, lensMedum, rayTracerGlobalProperties, ref ray);
                Print("On det: status =  " + ray.Status.ToString());
                Print("On det: position = " + ray.Position.ToString());
                Print("On det: direction = " + ray.Direction.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            // Read whether or not the intersection hit, so a miss prints the values of the ray as
            // it was passed in.
            jacobian = ray.Position.Jacobian_XY;
            Print("On det: Jacobian = " + jacobian);
            flux = ray.Flux;
            Print("On det: flux = " + flux);
            // Both overloads are printed, matching the detector output of Examples 1, 3 and 4.
            irradiance = ray.CalculateIrradiance_XY();
            Print("On det: Irradiance = " + irradiance);
            irradiance = ray.CalculateIrradiance_XY(po_det);
            Print("On det: Irradiance = " + irradiance);
        }
    }
}
