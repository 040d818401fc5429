/*
 * Traces one ray through a single lens onto a detector plane, then searches for the launch
 * direction that would land the ray a small offset away from that first hit. Each trace visits the
 * surfaces in a fixed order (front, back, detector). For each surface, IntersectWithRay fills
 * testvar, GetSurfaceNormal reads it, and CreateRayTransmitted rewrites the ray through its ref
 * argument. The search drives a RungeKutta stepper with a direction correction built from the
 * derivative parts (Dv) of the hit position. After every step it retraces the ray to refresh that
 * correction, then traces the final direction and prints the hit beside the target point.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RayTracerDataModel
{
    public static class TestRungeKutta
    {

        public static void Print(string s)
        {
            Console.WriteLine(s);
        }

        /// <summary>
        /// Builds the lens geometry, runs the first trace, then runs the direction search and a
        /// final check trace, all written to the console.
        /// </summary>
        public static void Example()
        {

            //Create Medium vaccuum and glass
            Medium m1 = new Medium(0, 1.0, 0.0);
            // Each medium's first constructor argument matches its list position: 0 is the outer
            // medium with index 1.0, 1 is the glass with index 1.51.
            Medium m = new Medium(1, 1.51, 0.0);
            List<Medium> media = new List<Medium>();
            media.Add(m1);
            media.Add(m);

            /// Create a Lens and the image surface
            // By definition, F=35.0 and R = 2F
            //Define the front and back surface of the lens
            Conicoid Front = new Conicoid(+35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));

            // The front vertex moves to z = 10 and the back vertex to z = 14, so the lens is 4
            // units thick on axis; the detector plane is built at 85.
            Front.Shift(new Vector(0.0, 0.0, 10.0, 0.0));

            Conicoid Back = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
            Back.Shift(new Vector(0.0, 0.0, 14.0, 0.0));

            //Define the edge of the lens by a truncated cone
            TruncatedCone Edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);

            //Image plane
            Plane Detector = new Plane(new Aperture(ApertureType.ELLIPSE, 30.00, 30.00, 0.0, 0.0, 0.0), 85.0);

            //Attach the properties to the surfaces
            PhysicalInterface PI1 = new PhysicalInterface(new Coating(-1.0, 0.0, ""), m1, m, PropagationMechanism.TRANSMISSION);
            // PI3 has the outer medium on both sides, so the detector interface does not change
            // the refractive index.
            PhysicalInterface PI3 = new PhysicalInterface(CoatingType.cConstant, m1, m1, 0.0, 0.0, PropagationMechanism.UNDEFINED);

            //Create physical objects from the surfaces
            PhysicalObject physFront = new PhysicalObject(Front, PI1, 0, "L1.Front");
            // Both lens faces share PI1, and each physical object gets its own integer, 0 to 3.
            PhysicalObject physBack = new PhysicalObject(Back, PI1, 1, "L1.Back");
            PhysicalObject physEdge = new PhysicalObject(Edge, PI3, 2, "L1.Edge");
            PhysicalObject physDetector = new PhysicalObject(Detector, PI3, 3, "DET");

            //----------------------------------------------------------
            //Trace a ray
            //---------------------------------------------------------


            Difvar testvar = 0.0;
            // testvar carries the hit value from IntersectWithRay into GetSurfaceNormal and
            // CreateRayTransmitted, so the intersection call must come first for each surface.
            DifVector n = null;
            RayTracerGlobalProperties glb = new RayTracerGlobalProperties();


            double theta = 1.0;
            double phi = 0.0;

            //calculate direction vector
            double costheta = Math.Cos(MathLib.Radians( theta));
            double sintheta = Math.Sin(MathLib.Radians(theta));
            double cosphi = Math.Cos(MathLib.Radians(phi));
            double sinphi = Math.Sin(MathLib.Radians(phi));

           // With theta = 1 degree and phi = 0, the direction components are (sin 1° ≈ 0.017452,
           // 0, 1.0), launched from z = -50 on the axis.
           Ray ray1 = new Ray(0.0, 0.0, -50.0, cosphi * sintheta, sinphi * sintheta, 1.0, 0.55, true, true, false);

            // A nonzero return is a hit. On a miss, only a message is printed, the ray keeps its
            // current state, and the next surface is tried.
            if (physFront.IntersectWithRay(ray1, ref testvar) != 0)
            {
                n = (physFront.GetSurfaceNormal(ray1, testvar));
                //Outside lens material
                RayTracer.CreateRayTransmitted(n, testvar, physFront, media, glb, ref ray1);
            }
            else
                Print("No intersection!");

            if (physBack.IntersectWithRay(ray1, ref testvar) != 0)
            {
                n = (physBack.GetSurfaceNormal(ray1, testvar));
                //lens material
                RayTracer.CreateRayTransmitted(n, testvar, physBack, media, glb, ref ray1);
            }
            else
                Print("No intersection!");


            if (physDetector.IntersectWithRay(ray1, ref testvar) != 0)
            {
                n = (physDetector.GetSurfaceNormal(ray1, testvar));
                //Outside lens material physDetector
                RayTracer.CreateRayTransmitted(n, testvar, physDetector, media, glb, ref ray1);
                // This traced detector hit is the reference point that the target below is offset
                // from.
                Print("On det: position = " + ray1.Position.ToString());
            }
            else
                Print("No intersection!");

            //Modify the trace, the you find out the constraints
            double epsilon0 = 1.0e-3;
            // The target is moved 0.001 in both x and y from the traced hit, with z kept on the
            // detector.
            double dx = epsilon0;
            double dy = epsilon0;



            Vector pt2 = new Vector(VectorType.POINT, ray1.Position.X.V + dx, ray1.Position.Y.V + dy, ray1.Position.Z.V);
            /////////////// RUNGE KUTTA / // 2 Steps
            int nIter = 2; //maximum number of iterations
            // The stepper gets the traced hit, the target, a budget of 2 steps and the ray's start
            // direction.
            RungeKutta rk = new RungeKutta(ray1.Position, pt2, nIter, ray1.Startdirection);
            //Start the iteration process////////////////////////////
            //---------------------------------------------------------------
            Vector modelposition = new Vector();
            Vector calcdirection = new Vector();
            Vector deltadirection = new Vector();
            Ray aflatray;

            //Define the Jacobian Matrix
            Matrix J = new Matrix();
            // J is laid out as the adjugate of the 2x2 matrix [[X.Dv[0], X.Dv[1]], [Y.Dv[0],
            // Y.Dv[1]]]. Scaled by 1/Jacobian_XY and applied to the xy miss, it yields the
            // direction change passed to Step. When Jacobian_XY is zero, deltadirection keeps its
            // current value.
            J.M[0, 0] = ray1.Position.Y.Dv[1];
            J.M[0, 1] = -ray1.Position.X.Dv[1];
            J.M[1, 0] = -ray1.Position.Y.Dv[0];
            J.M[1, 1] = ray1.Position.X.Dv[0];

            //Define the correction for the direction vector

            if (ray1.Position.Jacobian_XY != 0.0)
                deltadirection = (1.0 / ray1.Position.Jacobian_XY) * J * (pt2 - (Vector)ray1.Position);
            else
                Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");

            //Start the Runge Kutta Method
            while (rk.Step(deltadirection, ref modelposition, ref calcdirection) != RungeKuttaStatus.DONE)
            {


                // Step supplies only the x and y components, so z is rebuilt to make the direction
                // unit length. If x² + y² exceeds 1, the square root returns NaN.
                calcdirection.Z = Math.Sqrt((1.0 - (calcdirection.X * calcdirection.X + calcdirection.Y * calcdirection.Y)));

                // Reports the step number, stepper status and candidate direction on every pass
                // that is not DONE.
                Print("It nr : " + rk.Istep + " Status : " + rk.Status + " calc dir = " + calcdirection.ToString());

                //Trace the ray properly
                Difvar.reset();
                // The trial ray keeps the original start position, flux and wavelength, and only
                // its direction changes to the candidate.
                aflatray = new Ray((DifVector)ray1.Startposition, (DifVector)calcdirection, ray1.Startflux, ray1.Wavelength, true, true, false);

                // Same front, back, detector sequence as the first trace, now applied to the trial
                // ray.
                if (physFront.IntersectWithRay(aflatray, ref testvar) != 0)
                {
                    n = (physFront.GetSurfaceNormal(aflatray, testvar));
                    //Outside lens material
                    RayTracer.CreateRayTransmitted(n, testvar, physFront, media, glb, ref aflatray);
                }
                else
                    Print("No intersection!");

                if (physBack.IntersectWithRay(aflatray, ref testvar) != 0)
                {
                    n = (physBack.GetSurfaceNormal(aflatray, testvar));
                    //lens material
                    RayTracer.CreateRayTransmitted(n, testvar, physBack, media, glb, ref aflatray);
                }
                else
                    Print("No intersection!");

                if (physDetector.IntersectWithRay(aflatray, ref testvar) != 0)
                {
                    n = (physDetector.GetSurfaceNormal(aflatray, testvar));
                    //Outside lens material physDetector
                    RayTracer.CreateRayTransmitted(n, testvar, physDetector, media, glb, ref aflatray);
                }
                else
                    Print("No intersection!");

                // J is rebuilt from the trial ray's derivatives so the next Step call uses a
                // correction taken at the current candidate direction.
                J.M[0, 0] = aflatray.Position.Y.Dv[1];
                J.M[0, 1] = -aflatray.Position.X.Dv[1];
                J.M[1, 0] = -aflatray.Position.Y.Dv[0];
                J.M[1, 1] = aflatray.Position.X.Dv[0];

                if (aflatray.Position.Jacobian_XY != 0.0)
                    deltadirection = (1.0 / aflatray.Position.Jacobian_XY) * J * (pt2 - (Vector)ray1.Position);
                else
                    Console.WriteLine("Jacobian is zero - stop Runge Kutta Method!");

            }//End of while loop
            // The direction from the final DONE step is completed to unit length in the same way
            // as inside the loop.
            calcdirection.Z = Math.Sqrt((1.0 - (calcdirection.X * calcdirection.X + calcdirection.Y * calcdirection.Y)));
            Print("It nr : " + rk.Istep + " Status : " + rk.Status + " calc dir = " + calcdirection.ToString());


            //Trace the ray 
            //Create aflat ray using the calcdirection
            //Trace this ray
            Difvar.reset();
            // The last check ray is built from that final direction, again starting from the
            // original start position.
            aflatray = new Ray((DifVector)ray1.Startposition, (DifVector)calcdirection, ray1.Startflux, ray1.Wavelength, true);

            if (physFront.IntersectWithRay(aflatray, ref testvar) != 0)
            {
                n = (physFront.GetSurfaceNormal(aflatray, testvar));
                //Outside lens material
                RayTracer.CreateRayTransmitted(n, testvar, physFront, media, glb, ref aflatray);
            }
            else
                Print("No intersection!");

            if (physBack.IntersectWithRay(aflatray, ref testvar) != 0)
            {
                n = (physBack.GetSurfaceNormal(aflatray, testvar));
                //lens material
                RayTracer.CreateRayTransmitted(n, testvar, physBack, media, glb, ref aflatray);
            }
            else
                Print("No intersection!");


            // The final trace repeats the three surfaces so the resulting detector hit can be
            // compared with the target.
            if (physDetector.IntersectWithRay(aflatray, ref testvar) != 0)
            {
                n = (physDetector.GetSurfaceNormal(aflatray, testvar));
                //Outside lens material physDetector
                RayTracer.CreateRayTransmitted(n, testvar, physDetector, media, glb, ref aflatray);
                Print("On det: position = " + aflatray.Position.ToString());
            }
            else
                Print("No intersection!");
            // Printing the target after the final hit lets the two positions be compared by eye.
            Print("Wanted position = " + pt2.ToString());

        }
    }
}
