using System;

namespace RayTracerDataModel
{
    public static class TestBounds
    {
        /// <summary>
        /// Main function for testing the bounds functionality during development.
        /// </summary>
        public static void Test()
        {
            RayTracer rt = new RayTracer();
            // Only Test3 feeds the render, so bounds.ppm shows the or-combined bounds.
            Test3(ref rt);
            PlotParams pp = new PlotParams(Window2D.XY,
                                           Math.PI / 4d, Math.PI / 4d, PlotColorScale.ColorScale_CGA);
            rt.SystemRender2D("bounds.ppm", pp, 200, 0, 0, 0);
            
        }




        /// <summary>
        /// Test function 1, check if sphere is bounded by a single plane.
        /// </summary>
        public static void Test1(ref RayTracer rt)
        {
            Sphere s = new Sphere(5d);
            Plane p = new Plane(new Aperture(ApertureType.NONE), 0);
            p.Shift(1*Vector.Z1);
            PhysicalObject pb = new PhysicalObject(s, null, "sphere1");
            pb.SetBounds(p, -1);
            rt.PhysicalObjectAdd(pb);

        }

        /// <summary>
        /// Test function 2, check if sphere is bounded by two planes combined with a logical and.
        /// </summary>
        public static void Test2(ref RayTracer rt)
        {
            

            Sphere s = new Sphere(5d);
            Plane p = new Plane(new Aperture(ApertureType.NONE), 0);
            p.Shift(1 * Vector.Z1);
            Plane p2 = new Plane(new Aperture(ApertureType.NONE), 0);
            p2.Shift(1.5 * Vector.Z1);
            PhysicalObject pb = new PhysicalObject(s, null, "sphere1");
            pb.SetBounds((a, b) => MathTree<BoundsBase>.LogicalAnd(a, b), new BoundsBase(p, 1), new BoundsBase(p2, -1));
            rt.PhysicalObjectAdd(pb);

        }

        /// <summary>
        /// Test function 3, check if sphere is bounded by two planes combined with a logical or,
        /// then trace a test ray through it.
        /// </summary>
        public static void Test3(ref RayTracer rt)
        {
            

            Sphere s = new Sphere(5d);
            Plane p = new Plane(new Aperture(ApertureType.NONE), 0);
            p.Shift(1 * Vector.Z1);
            Plane p2 = new Plane(new Aperture(ApertureType.NONE), 0);
            p2.Shift(1.5 * Vector.Z1);
            PhysicalObject pb = new PhysicalObject(s, null, "sphere1");
            // The side signs are swapped relative to Test2 (-1 on the z = 1 plane, +1 on the z =
            // 1.5 plane), so the pair is combined with a logical or instead of an and.
            pb.SetBounds((a, b) => MathTree<BoundsBase>.LogicalOr(a, b), new BoundsBase(p, -1), new BoundsBase(p2, 1));
            rt.PhysicalObjectAdd(pb);
            // The ray starts at x = -10, outside the radius-5 sphere, and runs along +X at z =
            // 1.25, which lies between the two planes at z = 1 and z = 1.5.
            Ray r = new Ray(new DifVector(-10, 0, 1.25,1), Vector.X1, 1, 0);
            // The ray is logged before and after tracing so its state can be compared once
            // TraceRay has updated it through the ref argument.
            System.Diagnostics.Debug.WriteLine(r);
            rt.TraceRay(ref r, 0);
            System.Diagnostics.Debug.WriteLine(r);

        }
    }
}
