/*
 * Three static examples each build the same two-surface lens with a detector plane and trace one
 * ray through it. Each then uses Newton's method to find a new start direction whose detector hit
 * lands 0.001 further in x and y. The path is always the same: trace the front surface, then the
 * back surface, then the detector. Then build a 2x2 matrix from the Dv derivatives of the hit
 * point and correct the direction. Finally, rebuild the ray from its start position and retrace
 * it. Example1 does one correction by hand, while Example3 and Example4 loop on Newton.Step until
 * it reports DONE.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    /// <summary>
    /// Each example is self-contained and rebuilds its own media, surfaces and objects, so running
    /// one leaves nothing behind for another except the static Difvar state it resets.
    /// </summary>
    public static class TestNewton
    {
        public static void Print(string s)
        {
            Console.WriteLine(s);
        }

        /// <summary>
        /// Performs a single hand-written Newton correction and prints the first detector hit, the
        /// corrected start direction, the retraced hit and the target point for comparison.
        /// </summary>
        public static void Example1()
        {
            // define media and sequentialmodel
            Medium a = new Medium(0, 1.0, 0);
            // Both media go into the list handed to every CreateRayTransmitted call; medium b,
            // with 1.51, is the one entered through the transmissionFront interface.
            Medium b = new Medium(1, 1.51, 0);
            List<Medium> media = new List<Medium>();
            media.Add(a);
            media.Add(b);

            // define geometry of system
            Conicoid cone1 = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            // The two conicoids have opposite-signed first arguments and are moved to 10 and 14
            // along the third axis, 4 apart, so they form the front and back of one element.
            cone1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
            Conicoid cone2 = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            cone2.Shift(new Vector(0.0, 0.0, 14.0, 0.0));
            TruncatedCone edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 85.0);

            // define the interfaces
            PhysicalInterface transmissionFront = new PhysicalInterface(new Coating(-1.0, 0.0, ""), a, b, PropagationMechanism.TRANSMISSION);
            // This interface has medium a on both sides; it is shared by the edge and the
            // detector, so passing the detector does not change the medium.
            PhysicalInterface dummyTransmission = new PhysicalInterface(CoatingType.cConstant, a, a, 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // define the physical objects
            PhysicalObject ConeFront = new PhysicalObject(cone1, transmissionFront, 0, "L1.Front");
            PhysicalObject ConeBack = new PhysicalObject(cone2, transmissionFront, 1, "L1.Back");
            PhysicalObject EdgeSurf = new PhysicalObject(edge, dummyTransmission, 2, "L1.Edge");
            PhysicalObject Det = new PhysicalObject(det, dummyTransmission, 3, "DET");

            // Filled in by reference by each IntersectWithRay call and then passed to
            // GetSurfaceNormal and CreateRayTransmitted for that same surface, so it must not be
            // reused across surfaces without a new intersection.
            Difvar currentPathLen = 0.0;
            DifVector direction = null;

            RayTracerGlobalProperties rayTracerGP = new RayTracerGlobalProperties();

            double azimuth = 1.0;
            double phi = 0.0;
            // With azimuth 1 degree and phi 0, z2 = sin(1°) ≈ 0.017452, s1 = 1 and s2 = 0, so the
            // start direction passed below is (0.017452, 0, 1.0).
            double z1 = Math.Cos(MathLib.Radians(azimuth));
            double z2 = Math.Sin(MathLib.Radians(azimuth));
            double s1 = Math.Cos(MathLib.Radians(phi));
            double s2 = Math.Sin(MathLib.Radians(phi));
            // The ray starts at (0, 0, -50), in front of both surfaces, with the direction worked
            // out above; the trailing number and flags are passed the same way in every example.
            Ray r = new Ray(0, 0, -50, s1 * z2, s2 * z2, 1.0, 0.55, true, true, false);

            // A nonzero result means a hit. CreateRayTransmitted then replaces r by reference with
            // the refracted ray at the hit point. On a miss, only a message is printed and the
            // next surface is tried with r unchanged.
            if (ConeFront.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                 direction = ConeFront.GetSurfaceNormal(r, currentPathLen);
                 RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeFront, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }
    
            if (ConeBack.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeBack.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeBack, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }
            
            // Running CreateRayTransmitted at the detector moves r onto the detector plane, which
            // is why r.Position is read afterwards as the detector hit and its Dv derivatives
            // drive the Newton step.
            if (Det.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = Det.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, Det, media, rayTracerGP, ref r);
                Print("On det: position = " + (string)r.Position.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            /////
            double h = 0.001;
            double dx = h;
            double dy = h;
            Vector xpositionwanted = new Vector(VectorType.POINT, r.Position.X.V + dx, r.Position.Y.V + dy, r.Position.Z.V);

            // With X.Dv = (a, b) and Y.Dv = (c, d), m holds [[d, -b], [-c, a]], the adjugate of
            // the 2x2 derivative matrix [[a, b], [c, d]]; dividing it by Jacobian_XY below scales
            // it into the inverse used by Newton's update.
            Matrix m = new Matrix();
            m.M[0, 0] = r.Position.Y.Dv[1];
            m.M[0, 1] = -r.Position.X.Dv[1];
            m.M[1, 0] = -r.Position.Y.Dv[0];
            m.M[1, 1] = r.Position.X.Dv[0];

            Vector startdirectioncalculated = new Vector();
            // A zero Jacobian_XY would divide by zero. In that case, startdirectioncalculated
            // keeps its default-constructed value, and the retrace below still runs with it.
            if (r.Position.Jacobian_XY != 0)
            {
                // Newton's update, direction minus scaled adjugate times (hit minus target); since
                // hit minus target is (-0.001, -0.001, 0), the correction pushes the direction
                // toward the target.
                startdirectioncalculated = r.Startdirection - 1.0 / r.Position.Jacobian_XY * m * (r.Position - xpositionwanted);
                // Only x and y come from the Newton update; z is recomputed for unit length, e.g.
                // x = 0.0180, y = 0.0005 gives z = sqrt(1 - 0.000324 - 0.00000025) ≈ 0.999838. If
                // x² + y² exceeds 1, Math.Sqrt returns NaN.
                startdirectioncalculated.Z = Math.Sqrt(1 - (startdirectioncalculated.X * startdirectioncalculated.X + startdirectioncalculated.Y * startdirectioncalculated.Y));
            }
            else
            {
                Print("Jacobian is zero - stop Newton Method!");
            }
            
            Print("startdirection = " + r.Startdirection.ToString());
            Print("calculated direction = " + startdirectioncalculated.ToString());
            // Difvar.reset is a static call made before every rebuilt ray in all three examples,
            // so the shared Difvar state is reset before the new trace begins.
            Difvar.reset();
            // The new ray keeps the traced ray's start position, flux and wavelength and only
            // swaps in the corrected direction.
            r = new Ray(r.Startposition, startdirectioncalculated, r.Startflux, r.Wavelength, true);

            // This retrace uses the same surface order and the same currentPathLen handoff as the
            // first trace, so its detector hit can be compared against xpositionwanted.
            if (ConeFront.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeFront.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeFront, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }

            if (ConeBack.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeBack.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeBack, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }

            if (Det.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = Det.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, Det, media, rayTracerGP, ref r);
                Print("On det: position = " + (string)r.Position.ToString());
            }
            else
            {
                Print("No intersection!");
            }
           
            // Comparing the printed detector position with this target shows how close one Newton
            // step came.
            Print("Wanted position = " + xpositionwanted.ToString()+"\n");
        }

        /// <summary>
        /// Uses the same setup and first trace as Example1, but repeats the correction through a
        /// Newton object until its Step reports DONE.
        /// </summary>
        public static void Example3()
        {
            // define media and sequentialmodel
            Medium a = new Medium(0, 1.0, 0);
            Medium b = new Medium(1, 1.51, 0);
            List<Medium> media = new List<Medium>();
            media.Add(a);
            media.Add(b);

            // define geometry of system
            Conicoid cone1 = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            cone1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
            Conicoid cone2 = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            cone2.Shift(new Vector(0.0, 0.0, 14.0, 0.0));
            TruncatedCone edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 85.0);

            // define the interfaces
            PhysicalInterface transmissionFront = new PhysicalInterface(new Coating(-1.0, 0.0, ""), a, b, PropagationMechanism.TRANSMISSION);
            PhysicalInterface dummyTransmission = new PhysicalInterface(CoatingType.cConstant, a, a, 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // define the physical objects
            PhysicalObject ConeFront = new PhysicalObject(cone1, transmissionFront, 0, "L1.Front");
            PhysicalObject ConeBack = new PhysicalObject(cone2, transmissionFront, 1, "L1.Back");
            PhysicalObject EdgeSurf = new PhysicalObject(edge, dummyTransmission, 2, "L1.Edge");
            PhysicalObject Det = new PhysicalObject(det, dummyTransmission, 3, "DET");

            Difvar currentPathLen = 0.0;
            DifVector direction = null;

            RayTracerGlobalProperties rayTracerGP = new RayTracerGlobalProperties();

            double azimuth = 1.0;
            double phi = 0.0;
            double z1 = Math.Cos(MathLib.Radians(azimuth));
            double z2 = Math.Sin(MathLib.Radians(azimuth));
            double s1 = Math.Cos(MathLib.Radians(phi));
            double s2 = Math.Sin(MathLib.Radians(phi));
            Ray r = new Ray(0, 0, -50, s1 * z2, s2 * z2, 1.0, 0.55, true, true, false);

            if (ConeFront.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeFront.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeFront, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }

            if (ConeBack.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeBack.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeBack, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }

            if (Det.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = Det.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, Det, media, rayTracerGP, ref r);
                Print("On det: position = " + (string)r.Position.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            /////
            double h = 0.001;
            double dx = h;
            double dy = h;
            Vector xpositionwanted = new Vector(VectorType.POINT, r.Position.X.V + dx, r.Position.Y.V + dy, r.Position.Z.V);

            // The loop below ends only when Step returns DONE, so how many passes run is decided
            // inside Newton, which receives maxStep = 5 together with the first hit, the target
            // and the original start direction.
            int maxStep = 5;
            Newton N = new Newton(r.Position, xpositionwanted, maxStep, r.Startdirection);
            Vector xDelta = new Vector();
            Vector currentDirection = new Vector();

            // The initial adjugate comes from the first trace. It is rebuilt at the end of each
            // loop pass so each Step sees the derivatives of the most recent trace.
            Matrix m = new Matrix();
            m.M[0, 0] = r.Position.Y.Dv[1];
            m.M[0, 1] = -r.Position.X.Dv[1];
            m.M[1, 0] = -r.Position.Y.Dv[0];
            m.M[1, 1] = r.Position.X.Dv[0];

            // Each call passes the current adjugate and the current r.Position.Jacobian_XY and
            // receives xDelta and currentDirection by reference; currentDirection is then used as
            // the next start direction.
            while (N.Step(m, r.Position.Jacobian_XY, ref xDelta, ref currentDirection) != NewtonStatus.DONE)
            {
                // As in Example1, z is recomputed from the x and y that Step produced so the
                // direction has unit length.
                currentDirection.Z = Math.Sqrt(1 - (currentDirection.X * currentDirection.X + currentDirection.Y * currentDirection.Y));
                Print("Iteration number : " + N.Istep + " calculated direction = " + currentDirection.ToString());

                Difvar.reset();
                // The loop builds its ray with the same three trailing flags as the very first
                // ray.
                r = new Ray(r.Startposition, currentDirection, r.Startflux, r.Wavelength, true, true, false);

                // Retracing from the new direction gives a new r.Position whose derivatives feed
                // the next Step.
                if (ConeFront.IntersectWithRay(r, ref currentPathLen, true) != 0)
                {
                    direction = ConeFront.GetSurfaceNormal(r, currentPathLen);
                    RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeFront, media, rayTracerGP, ref r);
                }
                else
                {
                    Print("No intersection!");
                }

                if (ConeBack.IntersectWithRay(r, ref currentPathLen, true) != 0)
                {
                    direction = ConeBack.GetSurfaceNormal(r, currentPathLen);
                    RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeBack, media, rayTracerGP, ref r);
                }
                else
                {
                    Print("No intersection!");
                }

                if (Det.IntersectWithRay(r, ref currentPathLen, true) != 0)
                {
                    direction = Det.GetSurfaceNormal(r, currentPathLen);
                    RayTracer.CreateRayTransmitted(direction, currentPathLen, Det, media, rayTracerGP, ref r);
                }
                else
                {
                    Print("No intersection!");
                }
                // Refreshing m after the retrace keeps it paired with the Jacobian_XY that the
                // next Step call reads from the same r.Position.
                m.M[0, 0] = r.Position.Y.Dv[1];
                m.M[0, 1] = -r.Position.X.Dv[1];
                m.M[1, 0] = -r.Position.Y.Dv[0];
                m.M[1, 1] = r.Position.X.Dv[0];
            }
            // The direction written by the final Step, the one that returned DONE, has not yet
            // been traced, so it is normalized and traced once more here.
            currentDirection.Z = Math.Sqrt(1 - (currentDirection.X * currentDirection.X + currentDirection.Y * currentDirection.Y));
            Print("Iteration number : " + N.Istep + " calculated direction = " + currentDirection.ToString());
            Difvar.reset();
            // This final ray uses the five-argument constructor, like the retrace in Example1.
            r = new Ray(r.Startposition, currentDirection, r.Startflux, r.Wavelength, true);

            if (ConeFront.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeFront.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeFront, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }

            if (ConeBack.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeBack.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeBack, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }

            if (Det.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = Det.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, Det, media, rayTracerGP, ref r);
                Print("On det: position = " + (string)r.Position.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            // The last printed detector position against this target shows the result after all
            // Newton passes.
            Print("Wanted position = " + xpositionwanted.ToString() + "\n");
        }

        /// <summary>
        /// Uses the same setup and first trace as Example3, but hands Step a precomputed correction
        /// vector instead of the adjugate and Jacobian separately.
        /// </summary>
        public static void Example4()
        {
            
            // define media and sequentialmodel
            Medium a = new Medium(0, 1.0, 0);
            Medium b = new Medium(1, 1.51, 0);
            List<Medium> media = new List<Medium>();
            media.Add(a);
            media.Add(b);

            // define geometry of system
            Conicoid cone1 = new Conicoid(35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            cone1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
            Conicoid cone2 = new Conicoid(-35.01122, 0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            cone2.Shift(new Vector(0.0, 0.0, 14.0, 0.0));
            TruncatedCone edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);
            Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 85.0);

            // define the interfaces
            PhysicalInterface transmissionFront = new PhysicalInterface(new Coating(-1.0, 0.0, ""), a, b, PropagationMechanism.TRANSMISSION);
            PhysicalInterface dummyTransmission = new PhysicalInterface(CoatingType.cConstant, a, a, 0.0, 0.0, PropagationMechanism.UNDEFINED);

            // define the physical objects
            PhysicalObject ConeFront = new PhysicalObject(cone1, transmissionFront, 0, "L1.Front");
            PhysicalObject ConeBack = new PhysicalObject(cone2, transmissionFront, 1, "L1.Back");
            PhysicalObject EdgeSurf = new PhysicalObject(edge, dummyTransmission, 2, "L1.Edge");
            PhysicalObject Det = new PhysicalObject(det, dummyTransmission, 3, "DET");

            Difvar currentPathLen = 0.0;
            DifVector direction = null;

            RayTracerGlobalProperties rayTracerGP = new RayTracerGlobalProperties();

            double azimuth = 1.0;
            double phi = 0.0;
            double z1 = Math.Cos(MathLib.Radians(azimuth));
            double z2 = Math.Sin(MathLib.Radians(azimuth));
            double s1 = Math.Cos(MathLib.Radians(phi));
            double s2 = Math.Sin(MathLib.Radians(phi));
            Ray r = new Ray(0, 0, -50, s1 * z2, s2 * z2, 1.0, 0.55, true, true, false);

            if (ConeFront.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeFront.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeFront, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }

            if (ConeBack.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeBack.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeBack, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }

            if (Det.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = Det.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, Det, media, rayTracerGP, ref r);
                Print("On det: position = " + (string)r.Position.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            /////
            double h = 0.001;
            double dx = h;
            double dy = h;
            Vector xpositionwanted = new Vector(VectorType.POINT, r.Position.X.V + dx, r.Position.Y.V + dy, r.Position.Z.V);

            int maxStep = 5;
            // N.Tdelta, read below, is combined with the inverse-scaled adjugate to form the
            // correction passed to each Step.
            Newton N = new Newton(r.Position, xpositionwanted, maxStep, r.Startdirection);

            Vector xDelta = new Vector();
            Vector currentDirection = new Vector();
            // Holds (1 / Jacobian_XY) * m * N.Tdelta, the Newton correction for the current trace;
            // it stays default-constructed if the first Jacobian is zero.
            Vector h2j = new Vector();

            Matrix m = new Matrix();
            m.M[0, 0] = r.Position.Y.Dv[1];
            m.M[0, 1] = -r.Position.X.Dv[1];
            m.M[1, 0] = -r.Position.Y.Dv[0];
            m.M[1, 1] = r.Position.X.Dv[0];

            // On a zero Jacobian_XY only a message is printed; the loop still starts and Step
            // receives whatever h2j already holds.
            if (r.Position.Jacobian_XY != 0)
            {
                h2j = 1.0 / r.Position.Jacobian_XY * m * N.Tdelta;
            }
            else
            {
                Console.WriteLine("Jacobian is zero - stop Newton Method!");
            }
            // Step takes only the ready-made correction h2j and writes xDelta and currentDirection
            // by reference.
            while (N.Step(h2j, ref xDelta, ref currentDirection) != NewtonStatus.DONE)
            {
                // The z component is recomputed from x and y so the next start direction has unit
                // length.
                currentDirection.Z = Math.Sqrt(1 - (currentDirection.X * currentDirection.X + currentDirection.Y * currentDirection.Y));
                Print("Iteration number : " + N.Istep + " calculated direction = " + currentDirection.ToString());
                Difvar.reset();
                // As in Example3, the rebuilt ray keeps the start position, flux and wavelength of
                // the previous one.
                r = new Ray(r.Startposition, currentDirection, r.Startflux, r.Wavelength, true, true, false);

                if (ConeFront.IntersectWithRay(r, ref currentPathLen, true) != 0)
                {
                    direction = ConeFront.GetSurfaceNormal(r, currentPathLen);
                    RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeFront, media, rayTracerGP, ref r);
                }
                else
                {
                    Print("No intersection!");
                }

                if (ConeBack.IntersectWithRay(r, ref currentPathLen, true) != 0)
                {
                    direction = ConeBack.GetSurfaceNormal(r, currentPathLen);
                    RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeBack, media, rayTracerGP, ref r);
                }
                else
                {
                    Print("No intersection!");
                }

                if (Det.IntersectWithRay(r, ref currentPathLen, true) != 0)
                {
                    direction = Det.GetSurfaceNormal(r, currentPathLen);
                    RayTracer.CreateRayTransmitted(direction, currentPathLen, Det, media, rayTracerGP, ref r);
                }
                else
                {
                    Print("No intersection!");
                }
                // The adjugate is rebuilt from the new hit's derivatives before h2j is recomputed,
                // so both come from the same trace.
                m.M[0, 0] = r.Position.Y.Dv[1];
                m.M[0, 1] = -r.Position.X.Dv[1];
                m.M[1, 0] = -r.Position.Y.Dv[0];
                m.M[1, 1] = r.Position.X.Dv[0];

                // h2j is recomputed from the new Jacobian_XY, adjugate and N.Tdelta; because
                // N.Tdelta is read again here, its value after the last Step is the one that
                // enters the next correction.
                if (r.Position.Jacobian_XY != 0)
                {
                    h2j = 1.0 / r.Position.Jacobian_XY * m * N.Tdelta;
                }
                else
                {
                    // When this branch runs, h2j keeps the value from the previous pass, so the
                    // next Step repeats the old correction.
                    Console.WriteLine("Jacobian is zero - stop Newton Method!");
                }
            }
            // The direction returned with DONE still needs z and one last trace before the final
            // positions are printed.
            currentDirection.Z = Math.Sqrt(1 - (currentDirection.X * currentDirection.X + currentDirection.Y * currentDirection.Y));
            Print("Iteration number : " + N.Istep + " calculated direction = " + currentDirection.ToString());
            Difvar.reset();
            r = new Ray(r.Startposition, currentDirection, r.Startflux, r.Wavelength, true);

            if (ConeFront.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeFront.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeFront, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }

            if (ConeBack.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = ConeBack.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, ConeBack, media, rayTracerGP, ref r);
            }
            else
            {
                Print("No intersection!");
            }

            if (Det.IntersectWithRay(r, ref currentPathLen, true) != 0)
            {
                direction = Det.GetSurfaceNormal(r, currentPathLen);
                RayTracer.CreateRayTransmitted(direction, currentPathLen, Det, media, rayTracerGP, ref r);
                Print("On det: position = " + (string)r.Position.ToString());
            }
            else
            {
                Print("No intersection!");
            }
            // The printed detector position next to this target shows how far the iterations got.
            Print("Wanted position = " + xpositionwanted.ToString() + "\n");
        }
    }
}
