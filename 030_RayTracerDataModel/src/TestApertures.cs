/*
 * Prints whether chosen points fall inside elliptical, rectangular and hexagonal Aperture
 * instances. Each shape is tested with points clearly inside, clearly outside and close to its
 * edge. Test runs the three shape checks in turn.
 */
using System;

namespace RayTracerDataModel
{
	internal class TestApertures
	{
		public static void Print(string s)
		{
			Console.WriteLine(s);
		}

		public static void CheckInside(Aperture a, double x, double y)
		{
			bool b;
			b = a.IsInside(x, y);
			Print("x=" + x + " y=" + y + " is inside aperture: " + b);
		}

		public static void TestEllipse()
		{
			Aperture a = new Aperture(ApertureType.ELLIPSE, 1.0, 1.0, 0.0, 0.0, 0.0);

			Print(a.ToString());
			int N = 6;
			double dim = 1;
			double d;
			
			CheckInside(a, 0, 0);
			CheckInside(a, 2.0, 0);
			// These points give x² + y² = 0.999999 and 1.0000001, just below and just above 1, to
			// probe the edge of the 1 by 1 ellipse.
			CheckInside(a, Math.Sqrt(0.499999), Math.Sqrt(0.5));
			CheckInside(a, Math.Sqrt(0.5000001), Math.Sqrt(0.5));
			
			a = new Aperture(ApertureType.ELLIPSE, 2.0, 1.0, 0.5, 0.0, 0.0);
			Print(a.ToString());
			dim = 3.0;
			// With N = 6, d = 3 / 5 = 0.6, so the loop probes x = 0.6, 1.2, ..., 3.0. The next two
			// loops use d = 0.4 to step y and the diagonal up to 2.0.
			d = dim / ((double)N - 1);

			for (int i = 1; i < N; i++)
			{
				CheckInside(a, d * i, 0.0);
			}
			dim = 2.0;
			d = dim / ((double)N - 1);

			for (int i = 1; i < N; i++)
			{
				CheckInside(a, 0,d*i);
			}
			dim = 2.0;
			d = dim / ((double)N - 1);
			for (int i = 1; i < N; i++)
			{
				CheckInside(a, d * i, d*i);
			}
		}

		public static void TestRectangle()
		{
			Aperture a = new Aperture(ApertureType.RECTANGLE, 1.0, 1.0, 0.0, 0.0, 0.0);
			
			Print(a.ToString());
			CheckInside(a, 0, 0);
			CheckInside(a, 2.0, 0);
			CheckInside(a, 0.5,0.5);
			CheckInside(a, 0.7, 1.5);
			
			// This rectangle is 2 by 3 with a nonzero third parameter, and the points after it
			// probe both inside and outside that shape.
			a = new Aperture(ApertureType.RECTANGLE, 2.0, 3.0, 0.5, 0.0, 0.0);
			Print(a.ToString());
			
			CheckInside(a, 0.0, 0.0);
			CheckInside(a, 0.9, 1.1);
			CheckInside(a, 0.9, 1.5);
			
			CheckInside(a, 1.4, 0.0);
			CheckInside(a, 4.9,1.5);
			CheckInside(a, 4.9, 6.5);
			
		}
		
		public static void TestHexagon()
		{
			Aperture a = new Aperture(ApertureType.HEXAGON, 1.0, 1.0, 0.0, 0.0, 0.0);
			Print(a.ToString());
			CheckInside(a, 0, 0);
			CheckInside(a, 2.0, 0);

			// sqrt(0.75) ≈ 0.866; the points at 0.99 and 1.05 times this value sit just inside and
			// just outside it along x.
			double d = Math.Sqrt(0.75);

			CheckInside(a, d * 0.99, 0);
			CheckInside(a, 0.0, d * 0.99);

			CheckInside(a, d * 1.05, 0);
			CheckInside(a, 0.0, 1.0395);


		}

		public static void Test()
		{
			TestEllipse();
			TestRectangle();
			TestHexagon();
		}
	}
}
