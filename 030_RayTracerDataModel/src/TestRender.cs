/*
 * Builds three small optical scenes, one per method, and writes image or plot files from them.
 * Test1 places three spheres and a plane with no interfaces into a RayTracer and only renders an
 * XZ cross-section, so it has no source and no trace. Test2 and Test follow a fixed order: import
 * media, add surfaces, register the detector by name, add a grid source, trace, then filter and
 * bin the detector hits into 100-pixel irradiance maps. Each method builds its own RayTracer and
 * shares no state with the others.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
	public static class TestRender
	{
		public static void Test1()
		{		
			Sphere sphere1 = new Sphere(5.0);
			sphere1.Shift(12.0*Vector.X1);

			Sphere sphere2 = new Sphere(1.01);
			// Each Shift call is applied to the geometry in turn, so sphere3 below receives both
			// its Y and its X offset.
			sphere2.Shift(11.0*Vector.Y1);
			
			Sphere sphere3 = new Sphere(3.01);
			sphere3.Shift(10.0*Vector.Y1);
			sphere3.Shift(10.0*Vector.X1);
			
			Plane plane4 = new Plane(new Aperture(ApertureType.RECTANGLE, 1.0, 2.0, 0.5, 0.0, 0.0), 0.0);
			// RotateY takes radians, which is why the 90-degree value goes through MathLib.Radians
			// first.
			plane4.RotateY(MathLib.Radians(90.0));
			plane4.Shift(18.0*Vector.X1);
			
			List<SurfaceGeometry> g = new List<SurfaceGeometry>(4);
			g.Add(sphere1);
			g.Add(sphere2);
			g.Add(sphere3);
			g.Add(plane4);
			
			PhysicalObject render_sphere1 = new PhysicalObject(sphere1, null, "sphere1");			// no interface
			PhysicalObject render_sphere2 = new PhysicalObject(sphere2, null, "sphere2");			// no interface
			PhysicalObject render_sphere3 = new PhysicalObject(sphere3, null, "sphere3");			// no interface
			PhysicalObject render_plane4 = new PhysicalObject(plane4, null, "plane4");				// no interface
			
			RayTracer r = new RayTracer();

			// These objects are added ready-built with null interfaces, unlike Test2, where
			// geometry, interface and name are passed separately.
			r.PhysicalObjectAdd(render_sphere1);
			r.PhysicalObjectAdd(render_sphere2);
			r.PhysicalObjectAdd(render_sphere3);
			r.PhysicalObjectAdd(render_plane4);
			
			PlotParams pp = new PlotParams(Window2D.XZ, 0.0, 0.0, PlotColorScale.ColorScale_CGA);
			// Draws every added object into the XZ window and writes render.ppm; nothing is traced
			// for this picture.
			r.SystemRender2D("render.ppm", pp, 200, 0.0, 0.0, 0);
			
		}

		
		
		public static void Test2()
		{		
			RayTracer r = new RayTracer();

			MediaLibrary media = new MediaLibrary();
			media.Add(1.51, 0.0, "glass", "glass");

			r.MediaImport(media);

			//B.3) Elements
			Conicoid front_lens = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
			front_lens.Shift(new Vector(0.0,0.0,10.0,0.0));

			Conicoid back_lens = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
			back_lens.Shift(new Vector(0.0,0.0,14.0,0.0));

			// The lens edge is given det_interface, so it shares the same air-to-air constant
			// coating as the detector.
			TruncatedCone lens_edge = new TruncatedCone(11.4585, 10.0, 12.5417, 10.0); // Edge of Lens1

			Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 85.0);
	
			// One interface object serves both lens surfaces, with air on one side and glass on
			// the other.
			PhysicalInterface lens_interface = new PhysicalInterface(new Coating(-1.0, 0.0, ""), media.Get("air"), media.Get("glass"), PropagationMechanism.TRANSMISSION);
			PhysicalInterface det_interface = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

			r.PhysicalObjectAdd(front_lens, lens_interface, "L1.Front");
			r.PhysicalObjectAdd(back_lens, lens_interface, "L1.Back");
			r.PhysicalObjectAdd(lens_edge, det_interface, "L1.Edge");
			r.PhysicalObjectAdd(det, det_interface, "DET");
			// The detector is looked up by the name "DET", so this call has to come after that
			// object is added.
			r.DetectorAddFromId(r.PhysicalObjectGetId("DET"));

			//B.4) Source
			// set new collimated source:
			Affine parametrisation0 = new Affine();
			// A 100 by 100 grid over a 10 by 10 rectangle gives 10,000 rays, which RaysPosition
			// then moves to z = -50.
			LightSourceGridRect source0 = new LightSourceGridRect(parametrisation0, 300.0, 100, 100, new Aperture(ApertureType.RECTANGLE, 10.0, 10.0, 0.0, 0.0, 0.0), true);
			source0.RaysPosition(new DifVector(0.0, 0.0, -50.0, 1.0), false, false);
			
			r.LightSourceAdd(source0);

			//C) Trace
			r.TraceAllSources(0);

			//D.1) Detector analysis
			Detector det0 = r.DetectorGet("DET");

			// we trace like the refracted to the front
			det0.SelectOnlyIf(det0.IsXGreater, 0.0); // only rays with positive X coordinate
			PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
			// Only the hits kept by SelectOnlyIf go into the point container, each weighted by its
			// flux.
			Point3dContainer spot1 = det0.GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doFlux, null, Parametrisation.DirectionCosines);
			spot1.SetWindow(det.GetLocalExtents());
			// With dfSum, every pixel of the 100-pixel grid holds the sum of the flux values that
			// land in it.
			Distribution distribution101 = spot1.GenerateDistribution(pp, 100, DistributionFunctionType.dfSum, 0.0, -0.0);
				// at this fine resolution, we are dominated by the number of rays opposed to number of pixels if we want to optimized the dpi we needs pow(N, 2) rays
			distribution101.Export(pp.Scale, "sphere2" + ".ppm", DistributionOutputFormat.do24bitColor);
		 
		 
			//Try some plotting
			Plot plot = new Plot("setup1_1.txt", "Point Source - Irradiance", "x[mm]", "y[mm]", false, true);

			// The plot window is fixed at ±1, so only hits near the axis show, even though the
			// detector aperture is 30 wide.
			double Xmin = -1.0;
			double Ymin = -1.0;
			double Xmax = 1.0;
			double Ymax = 1.0;

			// Both arrays are sized by the source's ray count, and the loop reads r.Rays with the
			// same index, which lines up because this source is the only one added.
			double[] x = new double[source0.NRays ];
			double[] y = new double[source0.NRays ]; 
			  

			for (int i = 0; i < source0.NRays; i++){
				x[i] = r.Rays[i].Position.X.V;
				y[i] = r.Rays[i].Position.Y.V;
			}

			plot.Xmin = Xmin;
			plot.Ymin = Ymin;
			plot.Xmax = Xmax;
			plot.Ymax = Ymax;
			PlotData pd = new PlotData(x, y, Type.SYMBOL, 0, Color.BLACK);
			plot.AttachData(pd);
			plot.CloseFile();
			plot.Show();
			

		}
		
		
		public static void Test()
		{		
			RayTracer r = new RayTracer();

			MediaLibrary media = new MediaLibrary();
			media.Add(1.5168, 0.0, "bk7", "bk7");

			r.MediaImport(media);

			//B.3) Elements
			Conicoid front_lens = new Conicoid(15.0, -1.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
			front_lens.Shift(new Vector(0.0,0.0,10.0,0.0));
			
			Plane back_lens = new Plane(new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0), 12.0);
			
			// The detector sits at z = 35.27 for this bk7 lens, compared with z = 85 for the glass
			// lens in Test2.
			Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 35.27);
	
			PhysicalInterface lens_interface = new PhysicalInterface(new Coating(-1.0, 0.0, ""), media.Get("air"), media.Get("bk7"), PropagationMechanism.TRANSMISSION);
			PhysicalInterface det_interface = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

			r.PhysicalObjectAdd(front_lens, lens_interface, "L1.Front");
			r.PhysicalObjectAdd(back_lens, lens_interface, "L1.Back");
			r.PhysicalObjectAdd(det, det_interface, "DET");
			r.DetectorAddFromId(r.PhysicalObjectGetId("DET"));


			//B.4) Source
			// set new collimated source:
			Affine parametrisation0 = new Affine();
			// 0.02 radians is about 1.15 degrees, so the grid beam reaches the lens slightly
			// tilted about X.
			parametrisation0.RotateX(0.02); // rotating beam about X axis
			LightSourceGridRect source0 = new LightSourceGridRect(parametrisation0, 300.0, 100, 100, new Aperture(ApertureType.RECTANGLE, 10.0, 10.0, 0.0, 0.0, 0.0), true);
			source0.RaysPosition(new DifVector(0.0, 0.0, -50.0, 1.0), false, false);
			r.LightSourceAdd(source0);

			//C) Trace
			r.TraceAllSources(0);

			//D.1) Detector analysis
			Detector det0 = r.DetectorGet("DET");
			// we trace like the refracted to the front
			det0.SelectOnlyIf(det0.IsXGreater, 0.0); // only rays with positive X coordinate
			PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
			// The filter at the line above must run before this call, otherwise rays with negative
			// X would also be binned.
			Point3dContainer spot1 = det0.GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doFlux, null, Parametrisation.DirectionCosines);
			spot1.SetWindow(det.GetLocalExtents());
			Distribution distribution101 = spot1.GenerateDistribution(pp, 100, DistributionFunctionType.dfSum, 0.0, -0.0);
				// at this fine resolution, we are dominated by the number of rays opposed to number of pixels if we want to optimized the dpi we needs pow(N, 2) rays
			distribution101.Export(pp.Scale, "sphere3" + ".ppm", DistributionOutputFormat.do24bitColor);
			
		}
	}
}
