/*
 * Generates a 10 by 10 grid of rays, traces them two steps onto a single plane that also serves as
 * a detector, and then prints the detector's recorded entities. This is done twice, under two
 * selection rules.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
	public static class TestDist
	{
		public static void TestDist1()
		{
			List<Ray> rays = new List<Ray>();
			LightSourceGridRect s = new LightSourceGridRect(new Affine(), 300.0, 
				10,10,new Aperture(ApertureType.RECTANGLE, 3.0, 5.0, 0.5, 0.0, 0.0),true);
			s.GenerateRays(ref rays,0);

			Plane p = new Plane(10.0);
			PhysicalInterface i = new PhysicalInterface();
			PhysicalObject pobj = new PhysicalObject(p, i,0,"plane");
			// The media list is empty, so this scene relies only on the default PhysicalInterface.
			List<Medium> pList = new List<Medium>(0);
			List<PhysicalObject> pobjs = new List<PhysicalObject>(1);
			pobjs.Add(pobj);
			Detector det1 = new Detector(3,ref pobj);
			List<Detector> dets = new List<Detector>(1);
			dets.Add(det1);

			RayTracer tracer = new RayTracer(pobjs,rays,pList,dets);


			tracer.TraceNSteps(2);

			double xlimit = 1.0;
			Console.WriteLine("is x greater than " + xlimit);
			// SelectOnlyIf takes a predicate method of the detector and a numeric argument. The
			// loop prints each entity's emitted ray position with its resulting Selected flag,
			// first for IsXGreater with 1.0 and then for IsEvery with 3.0.
			det1.SelectOnlyIf(det1.IsXGreater, xlimit);
			for (int j = 0; j < det1.DetectorEntities.Count; j++)
				Console.WriteLine(det1.DetectorEntities[j].EmittedRay.Position + " -> " + det1.DetectorEntities[j].Selected);


			Console.WriteLine("is every " + 3);
			det1.SelectOnlyIf(det1.IsEvery, 3.0);
			for (int j = 0; j < det1.DetectorEntities.Count; j++)
				Console.WriteLine(det1.DetectorEntities[j].EmittedRay.Position + " -> " + det1.DetectorEntities[j].Selected);

			
		}
	}
}
