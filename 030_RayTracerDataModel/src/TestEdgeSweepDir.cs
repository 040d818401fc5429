using System;
using System.Windows.Forms;

namespace RayTracerDataModel
{
    public static class TestEdgeSweepDir
    {
        /// <summary>
        /// An EdgeSweepDir geometry is presented that is planar and consists of
        /// four linear edges that form a rectangular shape.
        /// The starting points of the rays are in the middle of the EdgeSweepDir opening, since the starting points
        /// are distributed like a 3x3 grid.
        /// The following points are printed to the console:
        /// Startposition: The starting points of the rays.
        /// Startdirection: The starting directions of the rays.
        /// Position: The calculated intersection points of the rays with the shape of the underlying geometry.
        /// Direction: The calculated ray directions after their leaving the underlying geometry.
        /// </summary>
        public static void Example1()
        {
            //Medium, glass
            RayTracer RTracer = new RayTracer();
            MediaLibrary ML = new MediaLibrary();
            // Only glass is added. "air" is read from the same library below, so it has to be
            // available there already.
            ML.Add(1.51, 0, "glass", "glass");
            RTracer.MediaImport(ML);

            // This interface is not attached to any object here. The edge in this example uses
            // Pair.
            PhysicalInterface Pglass = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            // Air on both sides, so rays cross the edge without a change of index, and the printed
            // exit directions can be checked against the start directions.
            PhysicalInterface Pair = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("air"), 0, 0, PropagationMechanism.UNDEFINED);
            
            //top height
            double heightTop = 0.01;

            // creation of Bezier curves of the 4 current profiles (1 top profile and 2 side profiles)
            //profile on top
            BezierPolynom xpt_1 = new BezierPolynom(new Vector(0, 1.0, 0, 1.0), new Vector(0, 0, 0, 1.0), new Vector(1.0, 0, 0, 1.0), heightTop);
            // Each segment starts where the previous one ended, and the last one ends at (0,1),
            // the start of the first. Breaking this chain shows up in the IsClosed output.
            BezierPolynom xpt_2 = new BezierPolynom(new Vector(1.0, 0, 0, 1.0), new Vector(0, 0, 0, 1.0), new Vector(0, -1.0, 0, 1.0), heightTop);
            BezierPolynom xpt_3 = new BezierPolynom(new Vector(0, -1.0, 0, 1.0), new Vector(0, 0, 0, 1.0), new Vector(-1.0, 0, 0, 1.0), heightTop);
            BezierPolynom xpt_4 = new BezierPolynom(new Vector(-1.0, 0, 0, 1.0), new Vector(0, 0, 0, 1.0), new Vector(0, 1.0, 0, 1.0), heightTop);
            // number of profiles in the SweepDir
            int heightseg_count = 4;

            // The count passed here matches the four AddSegment calls that follow.
            EdgeProfile profile = new EdgeProfile(heightseg_count);
            profile.AddSegment(xpt_1);
            profile.AddSegment(xpt_2);
            profile.AddSegment(xpt_3);
            profile.AddSegment(xpt_4);
            // IsClosed and MaxHits are printed before tracing so the geometry can be checked on
            // its own, apart from the ray output.
            System.Console.WriteLine("IsClosed: " + profile.IsClosed);
            System.Console.WriteLine("MaxHits: " + profile.MaxHits);

            // Bezier curve of the profile is then used in another constructor of SweepDir with further arguments.
            EdgeSweepDir mEdgeSweepDir = new EdgeSweepDir(profile, new Vector(0, 0, 1.0, 0), 1.0, true);
            System.Console.WriteLine("MaxHits: " + mEdgeSweepDir.MaxHits);

            // The edge is registered under the name "Edge". Every interface in this method uses
            // Pair.
            RTracer.PhysicalObjectAdd(mEdgeSweepDir, Pair, "Edge");


            Affine Pos = new Affine();
            // Rotate first and shift second. The shift then places the source at x = -2 on the
            // profile's axis, facing +x toward the opening.
            Pos.RotateY(Math.PI/2);
            Pos.Shift(new Vector(-2, 0, 0, 0));

            // There are 3 x 3 = 9 rays over a 0.1 x 0.1 aperture, so every start point stays
            // within ±0.05 of the axis, well inside the profile, which reaches out to 1.
            LightSourceGridRect LS = new LightSourceGridRect(Pos, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.1, 0.1, 0, 0, 0), true);
            // The small z component of 0.1 tilts the rays toward the sweep direction, so they
            // drift along the extruded walls and do not run parallel to them.
            LS.RaysDirection(new DifVector(1.0, 0, 0.1, 0));
            RTracer.LightSourceAdd(LS);

            RTracer.TraceAllSources(0);

            // Indexing RTracer.Rays by LS.NRays lines up only because LS is the only source added,
            // so its rays occupy the first NRays slots.
            for (int i = 0; i < LS.NRays; i++)
            {
                System.Console.WriteLine("Startposition " + RTracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + RTracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + RTracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + RTracer.Rays[i].Direction.ToString());
            }

            
        }
        /// <summary>
        /// Same as Example1(), except now the depth of the underlying geometry is
        /// unequal to zero and in each of the upper and lower plane (in z-direction)
        /// there is one geometry profile existing.
        /// </summary>
        public static void Example2()
        {
            //Medium, glass
            RayTracer RTracer = new RayTracer();
            MediaLibrary ML = new MediaLibrary();
            ML.Add(1.51, 0, "glass", "glass");
            RTracer.MediaImport(ML);

            PhysicalInterface Pglass = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface Pair = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("air"), 0, 0, PropagationMechanism.UNDEFINED);

            //top height
            double heightTop = 0.01;

            // creation of Bezier curves of the 4 current profiles (1 top profile and 2 side profiles)
            //profile on top
            BezierPolynom xpt_1 = new BezierPolynom(new Vector(0, 1.0, 1.0, 1.0), new Vector(0, 0, 1.0, 1.0), new Vector(1.0, 0, 1.0, 1.0), heightTop);
            // Every control point has z = 1, so this profile lies in the plane z = 1. The light
            // source below is shifted to z = 1 to match.
            BezierPolynom xpt_2 = new BezierPolynom(new Vector(1.0, 0, 1.0, 1.0), new Vector(0, 0, 1.0, 1.0), new Vector(0, -1.0, 1.0, 1.0), heightTop);
            BezierPolynom xpt_3 = new BezierPolynom(new Vector(0, -1.0, 1.0, 1.0), new Vector(0, 0, 1.0, 1.0), new Vector(-1.0, 0, 1.0, 1.0), heightTop);
            BezierPolynom xpt_4 = new BezierPolynom(new Vector(-1.0, 0, 1.0, 1.0), new Vector(0, 0, 1.0, 1.0), new Vector(0, 1.0, 1.0, 1.0), heightTop);
            // number of profiles in the SweepDir
            int heightseg_count = 4;

            EdgeProfile profile = new EdgeProfile(heightseg_count);
            profile.AddSegment(xpt_1);
            profile.AddSegment(xpt_2);
            profile.AddSegment(xpt_3);
            profile.AddSegment(xpt_4);
            System.Console.WriteLine("IsClosed: " + profile.IsClosed);
            System.Console.WriteLine("MaxHits: " + profile.MaxHits);

            // Bezier curve of the profile is then used in another constructor of SweepDir with further arguments.
            EdgeSweepDir mEdgeSweepDir = new EdgeSweepDir(profile, new Vector(0, 0, 1.0, 0), 1.0, true);
            System.Console.WriteLine("MaxHits: " + mEdgeSweepDir.MaxHits);
            RTracer.PhysicalObjectAdd(mEdgeSweepDir, Pair, "Edge");

            Affine Pos = new Affine();
            Pos.RotateY(Math.PI / 2);
            // The z shift of 1 keeps the ray grid level with the profile plane at z = 1. With a
            // shift of 0 the rays would start below the profile.
            Pos.Shift(new Vector(-2, 0, 1, 0));

            LightSourceGridRect LS = new LightSourceGridRect(Pos, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.1, 0.1, 0, 0, 0), true);
            LS.RaysDirection(new DifVector(1.0, 0, 0.1, 0));
            RTracer.LightSourceAdd(LS);

            RTracer.TraceAllSources(0);

            for (int i = 0; i < LS.NRays; i++)
            {
                System.Console.WriteLine("Startposition " + RTracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + RTracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + RTracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + RTracer.Rays[i].Direction.ToString());
            }

        }
        /// <summary>
        /// The EdgeSweepDir underlying geometry that has a linear octagonal shape is presented.
        /// </summary>
        public static void Example3()
        {
            //Medium, glass
            RayTracer RTracer = new RayTracer();
            MediaLibrary ML = new MediaLibrary();
            ML.Add(1.51, 0, "glass", "glass");

            RTracer.MediaImport(ML);

            PhysicalInterface Pglass = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("glass"), 1.0,
                0, PropagationMechanism.UNDEFINED);
            PhysicalInterface Pair = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("air"), 0, 0,
                PropagationMechanism.UNDEFINED);


            // creation of Bezier curves of the 4 current profiles (1 top profile and 2 side profiles)
            //profile on top

            double weightFak = 1 / Math.Sqrt(2);
            // The middle control point sits at the corner (1,1), and the ends lie on the axes. For
            // a rational quadratic Bezier curve, a middle weight of 1/sqrt(2) ≈ 0.7071 gives a
            // quarter of the unit circle between these ends.
            BezierPolynom xpt_1 = new BezierPolynom(new Vector(0, 1.0, 0, 1.0), new Vector(1.0, 1.0, 0, 1.0), new Vector(1.0, 0, 0, 1.0), weightFak);
            BezierPolynom xpt_2 = new BezierPolynom(new Vector(1.0, 0, 0, 1.0), new Vector(1.0, -1.0, 0, 1.0), new Vector(0, -1.0, 0, 1.0), weightFak);
            BezierPolynom xpt_3 = new BezierPolynom(new Vector(0, -1.0, 0, 1.0), new Vector(-1.0, -1.0, 0, 1.0), new Vector(-1.0, 0, 0, 1.0), weightFak);
            BezierPolynom xpt_4 = new BezierPolynom(new Vector(-1.0, 0, 0, 1.0), new Vector(-1.0, 1.0, 0, 1.0), new Vector(0, 1.0, 0, 1.0), weightFak);
            // number of profiles in the SweepDir
            int heightseg_count = 4;

            // There are four segments, one per quadrant, running from (0,1) through (1,0), (0,-1)
            // and (-1,0) back to (0,1).
            EdgeProfile profile = new EdgeProfile(heightseg_count);
            profile.AddSegment(xpt_1);
            profile.AddSegment(xpt_2);
            profile.AddSegment(xpt_3);
            profile.AddSegment(xpt_4);
            System.Console.WriteLine("IsClosed: " + profile.IsClosed);
            System.Console.WriteLine("MaxHits: " + profile.MaxHits);

            // Bezier curve of the profile is then used in another constructor of SweepDir with further arguments.
            EdgeSweepDir mEdgeSweepDir = new EdgeSweepDir(profile, new Vector(0, 0, 1.0, 0), 1.0, true);
            System.Console.WriteLine("MaxHits: " + mEdgeSweepDir.MaxHits);

            RTracer.PhysicalObjectAdd(mEdgeSweepDir, Pair, "Edge");

            Affine Pos = new Affine();
            Pos.RotateY(Math.PI / 2);
            Pos.Shift(new Vector(-2, 0, 0, 0));

            LightSourceGridRect LS = new LightSourceGridRect(Pos, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.1, 0.1, 0, 0, 0), true);
            LS.RaysDirection(new DifVector(1.0, 0, 0.1, 0));
            RTracer.LightSourceAdd(LS);



            RTracer.TraceAllSources(0);


            for (int i = 0; i < LS.NRays; i++)
            {
                System.Console.WriteLine("Startposition " + RTracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + RTracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + RTracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + RTracer.Rays[i].Direction.ToString());
            }

        }
        /// <summary>
        /// An EdgeSweepDir geometry is presented that is planar and consists of
        /// four linear edges that form a rectangular shape.
        /// The starting points of the rays are in the middle of the EdgeSweepDir opening, since the starting points
        /// are distributed like a 3x3 grid.
        /// The following points are printed to the console:
        /// Startposition: The starting points of the rays.
        /// Startdirection: The starting directions of the rays.
        /// Position: The calculated intersection points of the rays with the shape of the underlying geometry.
        /// Direction: The calculated ray directions after their leaving the underlying geometry.
        /// </summary>
        public static void Example4()
        {
            //Medium, glass
            RayTracer RTracer = new RayTracer();
            MediaLibrary ML = new MediaLibrary();

            ML.Add(1.51, 0, "glass", "glass");
            RTracer.MediaImport(ML);

            PhysicalInterface Pglass = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface Pair = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("air"), 0, 0, PropagationMechanism.UNDEFINED);

            // creation of Bezier curves of the 4 current profiles (1 top profile and 2 side profiles)
            //profile on top

            double weightFak = 0;
            // With the middle point at the origin and a weight of 0, each segment depends on its
            // end points only. The end points (0,1), (1,0), (0,-1) and (-1,0) form a square whose
            // corners lie on the axes.
            BezierPolynom xpt_1 = new BezierPolynom(new Vector(0, 1.0, 0, 1.0), new Vector(0, 0, 0, 1.0), new Vector(1.0, 0, 0, 1.0), weightFak);
            BezierPolynom xpt_2 = new BezierPolynom(new Vector(1.0, 0, 0, 1.0), new Vector(0, 0, 0, 1.0), new Vector(0, -1.0, 0, 1.0), weightFak);
            BezierPolynom xpt_3 = new BezierPolynom(new Vector(0, -1.0, 0, 1.0), new Vector(0, 0, 0, 1.0), new Vector(-1.0, 0, 0, 1.0), weightFak);
            BezierPolynom xpt_4 = new BezierPolynom(new Vector(-1.0, 0, 0, 1.0), new Vector(0, 0, 0, 1.0), new Vector(0, 1.0, 0, 1.0), weightFak);
            // number of profiles in the SweepDir
            int heightseg_count = 4;

            EdgeProfile profile = new EdgeProfile(heightseg_count);
            profile.AddSegment(xpt_1);
            profile.AddSegment(xpt_2);
            profile.AddSegment(xpt_3);
            profile.AddSegment(xpt_4);
            System.Console.WriteLine("IsClosed: " + profile.IsClosed);
            System.Console.WriteLine("MaxHits: " + profile.MaxHits);

            // Bezier curve of the profile is then used in another constructor of SweepDir with further arguments.
            EdgeSweepDir mEdgeSweepDir = new EdgeSweepDir(profile, new Vector(2.0, 0, 1.0, 0), 1.0, true);
            System.Console.WriteLine("MaxHits: " + mEdgeSweepDir.MaxHits);

            RTracer.PhysicalObjectAdd(mEdgeSweepDir, Pair, "Edge");


            Affine Pos = new Affine();

            // There is no rotation here. The source stays in the xy plane at z = -1 and emits
            // along +z into the profile from below.
            Pos.Shift(new Vector(0, 0, -1, 0));

            // The 3 x 3 aperture spans ±1.5, wider than the profile's ±1. Some of the 9 rays start
            // outside the outline and are expected to miss the edge.
            LightSourceGridRect LS = new LightSourceGridRect(Pos, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 3, 3, 0, 0, 0), true);
            LS.RaysDirection(new DifVector(0, 0, 1, 0));
            RTracer.LightSourceAdd(LS);

            RTracer.TraceAllSources(0);

            for (int i = 0; i < LS.NRays; i++)
            {
                System.Console.WriteLine("Startposition " + RTracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + RTracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + RTracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + RTracer.Rays[i].Direction.ToString());
            }

        }
        /// <summary>
        /// Same as in Example3, except now also a detecor surface is added.
        /// </summary>
        public static void Example5()
        {
            //Medium, glass
            RayTracer RTracer = new RayTracer();
            MediaLibrary ML = new MediaLibrary();
            ML.Add(1.51, 0, "glass", "glass");
            RTracer.MediaImport(ML);

            // Air to glass with the value 1.0. Unlike the earlier examples, rays reaching the edge
            // meet a change of medium, so their exit directions differ from their start
            // directions.
            PhysicalInterface PglassTopo = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface Pair = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("air"), 0, 0, PropagationMechanism.UNDEFINED);

            ///Create new SweepDir due to an spline polynonms
            // Height field: created by Bezier curves
            // creation of Bezier curves of the 4 current profiles (1 top profile and 2 side profiles)
            //profile on top

            double weightFak = 1 / Math.Sqrt(2);
            BezierPolynom xpt_1 = new BezierPolynom(new Vector(0, 1.0, 0, 1.0), new Vector(1.0, 1.0, 0, 1.0), new Vector(1.0, 0, 0, 1.0), weightFak);
            BezierPolynom xpt_2 = new BezierPolynom(new Vector(1.0, 0, 0, 1.0), new Vector(1.0, -1.0, 0, 1.0), new Vector(0, -1.0, 0, 1.0), weightFak);
            BezierPolynom xpt_3 = new BezierPolynom(new Vector(0, -1.0, 0, 1.0), new Vector(-1.0, -1.0, 0, 1.0), new Vector(-1.0, 0, 0, 1.0), weightFak);
            BezierPolynom xpt_4 = new BezierPolynom(new Vector(-1.0, 0, 0, 1.0), new Vector(-1.0, 1.0, 0, 1.0), new Vector(0, 1.0, 0, 1.0), weightFak);
            // number of profiles in the SweepDir
            int heightseg_count = 4;

            EdgeProfile profile = new EdgeProfile(heightseg_count);
            profile.AddSegment(xpt_1);
            profile.AddSegment(xpt_2);
            profile.AddSegment(xpt_3);
            profile.AddSegment(xpt_4);
            System.Console.WriteLine("IsClosed: " + profile.IsClosed);
            System.Console.WriteLine("MaxHits: " + profile.MaxHits);

            // Bezier curve of the profile is then used in another constructor of SweepDir with further arguments.
            EdgeSweepDir mEdgeSweepDir = new EdgeSweepDir(profile, new Vector(0, 0, 1.0, 0), 1.0, true);
            System.Console.WriteLine("MaxHits: " + mEdgeSweepDir.MaxHits);

            // This is the detector surface, a 1.5 x 1.5 rectangle.
            Plane DP = new Plane(new Aperture(ApertureType.RECTANGLE, 1.5, 1.5, 0, 0, 0), 0);
            // Rotate first, then shift. The plane is turned to face along x and then moved to x =
            // -1.5, z = 2, which is above the profile plane and back on the source's side.
            DP.RotateY(Math.PI / 2);

            DP.Shift(new Vector(-1.5, 0, 2, 0));
            RTracer.PhysicalObjectAdd(mEdgeSweepDir, PglassTopo, "Edge");
            // The detector is added after the edge and uses Pair, so it does not change the
            // medium.
            RTracer.PhysicalObjectAdd(DP, Pair, "Detector");


            Affine Pos = new Affine();
            Pos.RotateY(Math.PI / 2);
            Pos.Shift(new Vector(-2, 0, 0, 0));

            LightSourceGridRect LS = new LightSourceGridRect(Pos, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.1, 0.1, 0, 0, 0), true);
            // The y component of 0.1 and the z component of 0.5 aim the rays off axis in both
            // directions, toward the walls and up toward the detector height at z = 2.
            LS.RaysDirection(new DifVector(1.0, 0.1, 0.5, 0));
            RTracer.LightSourceAdd(LS);

            RTracer.TraceAllSources(0);


            for (int i = 0; i < LS.NRays; i++)
            {
                System.Console.WriteLine("Startposition " + RTracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + RTracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + RTracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + RTracer.Rays[i].Direction.ToString());
            }

        }
        /// <summary>
        /// Same as Example5, except that direction of SweepDir is switched.
        /// </summary>
        public static void Example5mod()
        {
            //Medium, glass
            RayTracer RTracer = new RayTracer();
            MediaLibrary ML = new MediaLibrary();
            ML.Add(1.51, 0, "glass", "glass");
            RTracer.MediaImport(ML);

            PhysicalInterface PglassTopo = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("glass"), 1.0, 0, PropagationMechanism.UNDEFINED);
            PhysicalInterface Pair = new PhysicalInterface(CoatingType.cConstant, ML.Get("air"), ML.Get("air"), 0, 0, PropagationMechanism.UNDEFINED);

            
            ///Create new SweepDir due to an spline polynonms
            // Height field: created by Bezier curves
            // creation of Bezier curves of the 4 current profiles (1 top profile and 2 side profiles)
            //profile on top

            double weightFak = 1 / Math.Sqrt(2);
            // These are the same quarter arcs as in Example5, but traversed the other way round:
            // (0,1) to (-1,0) to (0,-1) to (1,0) and back. Only the orientation of the closed
            // profile changes.
            BezierPolynom xpt_1 = new BezierPolynom(new Vector(0, 1.0, 0, 1.0), new Vector(-1.0, 1.0, 0, 1.0), new Vector(-1.0, 0, 0, 1.0), weightFak);
            BezierPolynom xpt_2 = new BezierPolynom(new Vector(-1.0, 0, 0, 1.0), new Vector(-1.0, -1.0, 0, 1.0), new Vector(0, -1.0, 0, 1.0), weightFak);
            BezierPolynom xpt_3 = new BezierPolynom(new Vector(0, -1.0, 0, 1.0), new Vector(1.0, -1.0, 0, 1.0), new Vector(1.0, 0, 0, 1.0), weightFak);
            BezierPolynom xpt_4 = new BezierPolynom(new Vector(1.0, 0, 0, 1.0), new Vector(1.0, 1.0, 0, 1.0), new Vector(0, 1.0, 0, 1.0), weightFak);
            // number of profiles in the SweepDir
            int heightseg_count = 4;

            EdgeProfile profile = new EdgeProfile(heightseg_count);
            // The segment order follows the reversed traversal. Each end point still equals the
            // next start point, so the profile stays closed.
            profile.AddSegment(xpt_1);
            profile.AddSegment(xpt_2);
            profile.AddSegment(xpt_3);
            profile.AddSegment(xpt_4);
            System.Console.WriteLine("IsClosed: " + profile.IsClosed);
            System.Console.WriteLine("MaxHits: " + profile.MaxHits);

            // Bezier curve of the profile is then used in another constructor of SweepDir with further arguments.
            EdgeSweepDir mEdgeSweepDir = new EdgeSweepDir(profile, new Vector(0, 0, 1.0, 0), 1.0, true);
            System.Console.WriteLine("MaxHits: " + mEdgeSweepDir.MaxHits);

            Plane DP = new Plane(new Aperture(ApertureType.RECTANGLE, 1.5, 1.5, 0, 0, 0), 0);
            DP.RotateY(Math.PI / 2);

            // The detector and the source match Example5 exactly, so any difference in the output
            // comes from the reversed profile orientation alone.
            DP.Shift(new Vector(-1.5, 0, 2, 0));
            RTracer.PhysicalObjectAdd(mEdgeSweepDir, PglassTopo, "Edge");
            RTracer.PhysicalObjectAdd(DP, Pair, "Detector");


            Affine Pos = new Affine();
            Pos.RotateY(Math.PI / 2);
            Pos.Shift(new Vector(-2, 0, 0, 0));

            LightSourceGridRect LS = new LightSourceGridRect(Pos, 300, 3, 3, new Aperture(ApertureType.RECTANGLE, 0.1, 0.1, 0, 0, 0), true);
            LS.RaysDirection(new DifVector(1.0, 0.1, 0.5, 0));
            RTracer.LightSourceAdd(LS);

            RTracer.TraceAllSources(0);


            for (int i = 0; i < LS.NRays; i++)
            {
                System.Console.WriteLine("Startposition " + RTracer.Rays[i].Startposition.ToString());
                System.Console.WriteLine("Startdirection " + RTracer.Rays[i].Startdirection.ToString());
                System.Console.WriteLine("Position " + RTracer.Rays[i].Position.ToString());
                System.Console.WriteLine("Direction " + RTracer.Rays[i].Direction.ToString());
            }

        }
    }
}
