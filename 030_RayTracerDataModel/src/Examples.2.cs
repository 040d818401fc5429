/*
 * Builds three small optical scenes from media, surface shapes with apertures, interfaces and
 * named physical objects, fills a ray list, and hands them to a RayTracer. The order is the same
 * in each: create media, build geometry, wrap each surface in a PhysicalObject with an interface
 * and an index, collect the objects, create rays, then trace. Example1 steps each ray by hand and
 * prints every intermediate state. Example2 takes its rays from a point light source and traces
 * everything with a detector attached. Example3 times how long it takes to build and trace a
 * million-ray grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RayTracerDataModel
{
	/// <summary>
	/// Some examples to plug in the RayTracer when it is ready
	/// </summary>
	public static class Examples
	{
		public static void Example1()
		{
			Medium m0 = new Medium(0, 1.0,0.0);
			Medium m1 = new Medium(1, 1.51,0.0);

			// The media list goes to the RayTracer alongside the interfaces, which hold their own
			// references to m0 and m1.
			List<Medium> media = new List<Medium>();
			media.Add(m0);
			media.Add(m1);

			Plane plane1 = new Plane(new Aperture(ApertureType.RECTANGLE, 10.0, 10.0,0.0,0.0,0.0), 5.0);
			Plane plane2 = new Plane(new Aperture(ApertureType.RECTANGLE, 10.0, 10.0, 0.0, 0.0, 0.0), 15.0);
			// The last constructor argument gives the three surfaces the values 5, 15 and 20; the
			// detector plane has a 60 by 60 aperture against 10 by 10 for the other two.
			Plane det = new Plane(new Aperture(ApertureType.RECTANGLE, 60.0, 60.0, 0.0, 0.0, 0.0), 20.0);
			
			PhysicalInterface interface0 = new PhysicalInterface(CoatingType.cBare,m0,m1,0.0,0.0,PropagationMechanism.UNDEFINED);
			PhysicalInterface interface1 = new PhysicalInterface(CoatingType.cConstant, m0, m0, 0.0, 0.0, PropagationMechanism.UNDEFINED);

			PhysicalObject POplane1 = new PhysicalObject(plane1, interface0, 0, "Front");
			PhysicalObject POplane2 = new PhysicalObject(plane2, interface0, 1,"Back");
			PhysicalObject POdet = new PhysicalObject(det, interface1, 2, "Det");

			List<PhysicalObject> pobjs = new List<PhysicalObject>();
			pobjs.Add(POplane1);
			pobjs.Add(POplane2);
			pobjs.Add(POdet);

			// Makes 18 directions in the y-z plane at 0, 5, ..., 85 degrees. For example, i = 0
			// gives (0, 0, 1) and i = 9 gives (0, sin 45°, cos 45°) ≈ (0, 0.707, 0.707), so every
			// direction has unit length.
			List<Ray> rays = new List<Ray>();
			int i;
			double x, y;
			for (i = 0; i < 18; i++)
			{
				x = Math.Sin(MathLib.Radians(5.0 * i));
				y = Math.Cos(MathLib.Radians(5.0 * i));
				rays.Add(new Ray(new DifVector(VectorType.POINT, 0.0, 0.0, 0.0),
					new DifVector(VectorType.VECTOR, 0.0, x, y),
					1.0, 700.0, true));
			}
			
			
			// The cast gives the null argument a type, so the call binds to the constructor
			// overload that takes a detector list.
			RayTracer tracer = new RayTracer(pobjs, rays, media, (List<Detector>)null);

			for (int j = 0; j < rays.Count; j++)
			{
				Console.WriteLine("====== Ray " + j + " ======");
				Ray r = rays[j];
				Console.WriteLine(r.Status + "  " + rays[j].Position);
				// The loop ends only when the tracer marks ray j as no longer alive, so each
				// TraceOneRayStep call must eventually end the ray. One status and position line
				// is printed for each step.
				while (rays[j].IsAlive)
				{
					tracer.TraceOneRayStep(j);
					Ray r1 = rays[j];
					Console.WriteLine(r1.Status + "  " + rays[j].Position);
				}
				Console.WriteLine("");
			}
		}
		
		public static void Example2()
		{
			Medium m0 = new Medium(0, 1.0, 0.0);
			Medium m1 = new Medium(1, 1.51, 0.0);

			List<Medium> media = new List<Medium>();
			media.Add(m0);
			media.Add(m1);

			List<Ray> rays = new List<Ray>();
			LightSourceMonochromaticPoint source = 
				new LightSourceMonochromaticPoint(new Affine(), 500.0, 
					1000, LightDistributionType.kIsotropic, MathLib.Radians(20.0), Math.PI/2.0, true
					, Parametrisation.DirectionCosines);

			// The list is passed by ref so that the source can fill it in place; the tracer below
			// then uses that same list.
			source.GenerateRays(ref rays, 100);

			// The two conicoids share the same first parameter with opposite signs and are shifted
			// to z = 10 and z = 14. The truncated cone and the shared interface0 close them into
			// one lens body between them.
			Conicoid interface1 = new Conicoid(35.01122, 0.0,
				new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
			interface1.Shift(new Vector(0.0, 0.0, 10.0, 0.0));
			Conicoid interface2 = new Conicoid(-35.01122, 0.0,
							new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
			interface2.Shift(new Vector(0.0, 0.0, 14.0, 0.0));
			TruncatedCone edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0);
			
			Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 34.0);

			PhysicalInterface interface0 = new PhysicalInterface(CoatingType.cBare, m0, m1, 0.0, 0.0, PropagationMechanism.UNDEFINED);
			PhysicalInterface interface00 = new PhysicalInterface(CoatingType.cConstant, m0, m0, 0.0, 0.0, PropagationMechanism.UNDEFINED);

			PhysicalObject POLens = new PhysicalObject(interface1, interface0, 0, "L1.Front");
			PhysicalObject POLens1 = new PhysicalObject(interface2, interface0,1, "L1.Back");
			PhysicalObject POEdge = new PhysicalObject(edge, interface00,2, "L1.Edge");
			PhysicalObject PODet = new PhysicalObject(det, interface00,3, "DET");
			
			
			List<PhysicalObject> pobjs = new List<PhysicalObject>();
			pobjs.Add(POLens);
			pobjs.Add(POLens1);
			pobjs.Add(POEdge);
			pobjs.Add(PODet);

			
			// The detector takes the detector object by ref and is attached to it with index 0.
			Detector det1 = new Detector(0, ref PODet);
			
			List<Detector> detectors = new List<Detector>();
			detectors.Add(det1);

			RayTracer tracer = new RayTracer(pobjs, rays, media, detectors);
			tracer.Trace();
		}

		public static void Example3()
		{
			Medium m0 = new Medium(0, 1.0, 0.0);
			Medium m1 = new Medium(1, 1.51, 0.0);

			List<Medium> media = new List<Medium>();
			media.Add(m0);
			media.Add(m1);

			Sphere c = new Sphere(5.0);
			c.Shift(new Vector(VectorType.VECTOR, 0.0, 0.0, 5.0));
			Plane det = new Plane(new Aperture(ApertureType.RECTANGLE, 6, 6, 0.0, 0.0, 0.0), 20.0);

			PhysicalInterface interface1 = new PhysicalInterface(CoatingType.cBare, m0, m1, 0.0, 0.0, PropagationMechanism.UNDEFINED);
			PhysicalInterface interface2 = new PhysicalInterface(CoatingType.cConstant, m0, m0, 0.0, 0.0, PropagationMechanism.UNDEFINED);

			PhysicalObject POLens = new PhysicalObject(c, interface1, 0, "Sphere");
			PhysicalObject PODet = new PhysicalObject(det, interface2, 2, "Det");

			Detector det1 = new Detector(0, ref PODet);
			List<Detector> dets = new List<Detector>();
			dets.Add(det1);

			List<PhysicalObject> pobjs = new List<PhysicalObject>();
			pobjs.Add(POLens);
			pobjs.Add(PODet);
			// Lays out a 1000 by 1000 grid of start points, 1,000,000 rays, spaced 5.88 apart in
			// negative x and y. Each ray gets a default-constructed direction.
			List<Ray> Rays = new List<Ray>();
			DateTime t2 = DateTime.Now;
			DateTime t = DateTime.Now;
			int i, j;
			for (i = 0; i < 1000; i++)
			{
				for (j = 0; j < 1000; j++)
				{
					Rays.Add(new Ray(new DifVector(VectorType.POINT, -5.88 * i, -5.88 * j, 0.0),
						new DifVector(VectorType.VECTOR), 1.0, 700.0, true));
				}
			}
			t2 = DateTime.Now;
			// The first box shows how long the ray grid took to build, the second how long Trace
			// took.
			MessageBox.Show(t2.Subtract(t).TotalMilliseconds.ToString());

			RayTracer tracer = new RayTracer(pobjs, Rays, media, dets);
			t = DateTime.Now;
			tracer.Trace();
			t2 = DateTime.Now;
			MessageBox.Show(t2.Subtract(t).TotalMilliseconds.ToString());

			// Nothing runs between these two clock reads, so this box shows only the gap between
			// two consecutive DateTime.Now calls.
			t = DateTime.Now;
			t2 = DateTime.Now;
			MessageBox.Show(t2.Subtract(t).TotalMilliseconds.ToString());
		}
	}
}
