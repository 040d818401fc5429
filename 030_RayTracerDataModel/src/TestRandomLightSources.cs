using System;

namespace RayTracerDataModel
{
	/// <summary>
	/// Traces random point and collimated sources through a lens into a detector and writes
	/// irradiance images.
	/// </summary>
	public static class TestRandomLightSources
	{
		// Common parameters
		private static double z_det = 60.0; // distance of detector center from point source
		private static double theta_0 = 0.0; // we cut the far-field here
		/// <summary>
		/// Far-field cut at 10.295 degrees, given here in radians.
		/// </summary>
		private static double theta_max = MathLib.Radians(10.295); // we cut the far-field here
		/// <summary>
		/// Together with dxdir = -x_0 the collimated grid spans -5 to +5 in x and y.
		/// </summary>
		private static double x_0 = -5.0; // we start with an 10 x 10 square grid
		private static double y_0 = -5.0;
		private static int number_of_rays = 10000;
		/// <summary>
		/// Image side in pixels; with 10000 rays over 101*101 = 10201 pixels there is about one ray
		/// per pixel.
		/// </summary>
		private static int pixels = 101;		// the number of pixels of the detector

		public static void Print(string s)
		{
			Console.WriteLine(s);
		}

		public static void Test1()
		{		
			Parametrisation param = Parametrisation.DirectionCosines;
			
			//B.2) Create the media
			RayTracer r = new RayTracer();

			MediaLibrary media = new MediaLibrary();
			media.Add(1.51, 0.0, "glass", "glass");
	  		r.MediaImport(media);

			//B.3) Elements
			Conicoid front_lens = new Conicoid(35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
			// Front surface vertex at z = 10 and back surface vertex at z = 14, so the lens is 4
			// thick on axis.
			front_lens.Shift(new Vector(0.0,0.0,10.0,0.0));
			Conicoid back_lens = new Conicoid(-35.01122, 0.0, new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0));
			back_lens.Shift(new Vector(0.0,0.0,14.0,0.0));
			Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 2.0, 2.0, 0.0, 0.0, 0.0), z_det);
	
			// Both lens surfaces share one interface air to glass; transmission is forced through
			// the propagation mechanism.
			PhysicalInterface lens_interface = new PhysicalInterface(new Coating(-1.0, 0.0, ""), media.Get("air"), media.Get("glass"), PropagationMechanism.TRANSMISSION);
			PhysicalInterface det_interface = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

			r.PhysicalObjectAdd(front_lens, lens_interface, "L1.Front");
			r.PhysicalObjectAdd(back_lens, lens_interface, "L1.Back");
			r.PhysicalObjectAdd(det, det_interface, "DET");
			r.DetectorAddFromId(r.PhysicalObjectGetId("DET"));

			//B.4) Source
			// set new isotropic point source:
			double omega_max_deg = 180.0;
			double omega_0_deg = 0.0;
			double omega_0 = MathLib.Radians(omega_0_deg);
			double omega_max = MathLib.Radians(omega_max_deg);
			
			Affine parametrisation0 = new Affine();
			// Point source sits at z = -50, i.e. 60 before the detector plane at z_det.
			parametrisation0.Shift(new Vector(0.0, 0.0, -50.0, 0.0));
			LightSourceMonochromaticPoint source0 = new LightSourceMonochromaticPoint(parametrisation0, 300.0, number_of_rays, LightDistributionType.kIsotropic, theta_0, theta_max, true, param);
			r.LightSourceAdd(source0);

			//C) Trace
			r.TraceAllSources(0);

			//D.1) Detector analysis
			PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
			Point3dContainer spot1 = r.CalculateIrradiance_AB("DET", param);
			spot1.SetWindow(det.GetLocalExtents());
			// Passing 0.0 and -0.0 as the last pair of arguments is kept identical in all tests.
			Distribution distribution101 = spot1.GenerateDistribution(pp, pixels, DistributionFunctionType.dfSum, 0.0, -0.0);
			// at this fine resolution, we are dominated by the number of rays opposed to number of pixels if we want to optimized the dpi we needs pow(N, 2) rays
			distribution101.Export(pp.Scale, "random1" + ".bmp", DistributionOutputFormat.do24bitColor);
			// Same distribution is written twice, once as a picture and once in the second format.
			distribution101.Export(pp.Scale, "random1" + ".din", DistributionOutputFormat.do24bitColor);
		}


		public static void Test2()
		{		
			RayTracer r = new RayTracer();

			MediaLibrary media = new MediaLibrary();
			media.Add(1.5168, 0.0, "bk7", "bk7");

			r.MediaImport(media);

			//B.3) Elements
			Conicoid front_lens = new Conicoid(15.0, -1.0, new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0));
			front_lens.Shift(new Vector(0.0,0.0,10.0,0.0));
			Plane back_lens = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 12.0);
			
			Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 2.0, 2.0, 0.0, 0.0, 0.0), 35.0);
	
			PhysicalInterface lens_interface = new PhysicalInterface(new Coating(-1.0, 0.0, ""), media.Get("air"), media.Get("bk7"), PropagationMechanism.TRANSMISSION);
			PhysicalInterface det_interface = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

			r.PhysicalObjectAdd(front_lens, lens_interface, "L1.Front");
			r.PhysicalObjectAdd(back_lens, lens_interface, "L1.Back");
			r.PhysicalObjectAdd(det, det_interface, "DET");
			r.DetectorAddFromId(r.PhysicalObjectGetId("DET"));


			//B.4) Source
			// set new collimated source:
			double dxdir = -x_0;
			double dydir = -y_0;
			
			Affine parametrisation0 = new Affine();
			LightSourceMonochromaticCollimated source0 = new LightSourceMonochromaticCollimated(parametrisation0, 300.0, number_of_rays, x_0, dxdir, y_0, dydir, true);
			
			double direction_deg = 1.0;
			double azimuth_deg = 45.0;
			double azimuth = MathLib.Radians(azimuth_deg);
			double direction = MathLib.Radians(direction_deg);
			
			// Unit direction tilted 1 degree from z toward azimuth 45 degrees: components
			// sin(1°)cos(45°), sin(1°)sin(45°), cos(1°).
			source0.RaysDirection(new DifVector(Math.Sin(direction)*Math.Cos(azimuth), Math.Sin(direction)*Math.Sin(azimuth), Math.Cos(direction), 0.0));
			r.LightSourceAdd(source0);

			//C) Trace
			r.TraceAllSources(0);

			//D.1) Detector analysis
			PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
			// Uses XY irradiance, unlike Test1 which uses the direction-cosine form.
			Point3dContainer spot1 = r.CalculateIrradiance_XY("DET");
			spot1.SetWindow(det.GetLocalExtents());
			Distribution distribution101 = spot1.GenerateDistribution(pp, pixels, DistributionFunctionType.dfSum, 0.0, -0.0);
			// at this fine resolution, we are dominated by the number of rays opposed to number of pixels if we want to optimized the dpi we needs pow(N, 2) rays
			distribution101.Export(pp.Scale, "random2" + ".bmp", DistributionOutputFormat.do24bitColor);
			distribution101.Export(pp.Scale, "random2" + ".din", DistributionOutputFormat.do24bitColor);
		}
	
	
		public static void Test3()
		{		
			RayTracer r = new RayTracer();

			MediaLibrary media = new MediaLibrary();
			media.Add(1.5168, 0.0, "bk7", "bk7");

			r.MediaImport(media);
			//B.3) Elements
			Conicoid front_lens = new Conicoid(15.0, -1.0, new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0));
			front_lens.Shift(new Vector(0.0,0.0,10.0,0.0));
			Plane back_lens = new Plane(new Aperture(ApertureType.ELLIPSE, 30.0, 30.0, 0.0, 0.0, 0.0), 12.0);
			Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 2.0, 2.0, 0.0, 0.0, 0.0), 35.0);
	
			PhysicalInterface lens_interface = new PhysicalInterface(new Coating(-1.0, 0.0, ""), media.Get("air"), media.Get("bk7"), PropagationMechanism.TRANSMISSION);
			PhysicalInterface det_interface = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);

			r.PhysicalObjectAdd(front_lens, lens_interface, "L1.Front");
			r.PhysicalObjectAdd(back_lens, lens_interface, "L1.Back");
			r.PhysicalObjectAdd(det, det_interface, "DET");
			r.DetectorAddFromId(r.PhysicalObjectGetId("DET"));

			//B.4) Source
			// set new collimated source, rotated into the beam direction:
			double dxdir = -x_0;
			double dydir = -y_0;
			
			double direction_deg = 1.0;
			double azimuth_deg = 45.0;
			double azimuth = MathLib.Radians(azimuth_deg);
			double direction = MathLib.Radians(direction_deg);
			
			Affine parametrisation0 = new Affine();
			// Frame is rotated by the same tilt and azimuth as the ray direction, so the source
			// plane stays perpendicular to the beam.
			parametrisation0.RotateY(direction);
			parametrisation0.RotateZ(azimuth);
			LightSourceMonochromaticCollimated source0 = new LightSourceMonochromaticCollimated(parametrisation0, 300.0, number_of_rays, x_0, dxdir, y_0, dydir, true);
			source0.RaysDirection(new DifVector(Math.Sin(direction)*Math.Cos(azimuth), Math.Sin(direction)*Math.Sin(azimuth), Math.Cos(direction), 0.0));
			
			r.LightSourceAdd(source0);

			//C) Trace
			r.TraceAllSources(0);

			//D.1) Detector analysis
			PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
			Point3dContainer spot1 = r.CalculateIrradiance_XY("DET");
			spot1.SetWindow(det.GetLocalExtents());
			Distribution distribution101 = spot1.GenerateDistribution(pp, pixels, DistributionFunctionType.dfSum, 0.0, -0.0);
			// at this fine resolution, we are dominated by the number of rays opposed to number of pixels if we want to optimized the dpi we needs pow(N, 2) rays
			distribution101.Export(pp.Scale, "random3" + ".bmp", DistributionOutputFormat.do24bitColor);
			distribution101.Export(pp.Scale, "random3" + ".din", DistributionOutputFormat.do24bitColor);
		}
	
	
		public static void Test4()
		{		
			RayTracer r = new RayTracer();

			MediaLibrary media = new MediaLibrary();
			// No extra media are added; only the library's default "air" is looked up below.
			r.MediaImport(media);
			//B.3) Elements
			
			Plane det = new Plane(new Aperture(ApertureType.ELLIPSE, 10.0, 10.0, 0.0, 0.0, 0.0), 0.0);
			
			double dxdir = -x_0;
			double dydir = -y_0;
			double direction_deg = 1.0;
			double azimuth_deg = 45.0;
			double azimuth = MathLib.Radians(azimuth_deg);
			double direction = MathLib.Radians(direction_deg);
			
			det.RotateY(direction);
			det.RotateZ(azimuth);
			det.Shift(new Vector(0.0,0.0,35.0,0.0));
			
			PhysicalInterface det_interface = new PhysicalInterface(CoatingType.cConstant, media.Get("air"), media.Get("air"), 0.0, 0.0, PropagationMechanism.UNDEFINED);
			r.PhysicalObjectAdd(det, det_interface, "DET");
			r.DetectorAddFromId(r.PhysicalObjectGetId("DET"));

			//B.4) Source
			// set new collimated source:
			Affine parametrisation0 = new Affine();
			// Source frame uses the same rotations as the detector so the beam meets the detector
			// face-on.
			parametrisation0.RotateY(direction);
			parametrisation0.RotateZ(azimuth);
			
			LightSourceMonochromaticCollimated source0 = new LightSourceMonochromaticCollimated(parametrisation0, 300.0, number_of_rays, x_0, dxdir, y_0, dydir, true);
			source0.RaysDirection(new DifVector(Math.Sin(direction)*Math.Cos(azimuth), Math.Sin(direction)*Math.Sin(azimuth), Math.Cos(direction), 0.0));
			
			r.LightSourceAdd(source0);

			//C) Trace
			r.TraceAllSources(0);

			//D.1) Detector analysis
			PlotParams pp = new PlotParams(Window2D.XY, PlotColorScale.ColorScale_Matlab);
			Point3dContainer spot1 = r.CalculateIrradiance_XY("DET");
			spot1.SetWindow(det.GetLocalExtents());
			Distribution distribution101 = spot1.GenerateDistribution(pp, pixels, DistributionFunctionType.dfSum, 0.0, -0.0);
			// at this fine resolution, we are dominated by the number of rays opposed to number of pixels if we want to optimized the dpi we needs pow(N, 2) rays
			distribution101.Export(pp.Scale, "random4" + ".bmp", DistributionOutputFormat.do24bitColor);
			distribution101.Export(pp.Scale, "random4" + ".din", DistributionOutputFormat.do24bitColor);
		}
		
	}
}
