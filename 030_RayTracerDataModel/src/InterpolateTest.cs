/*
 * Samples y = x² at points from MathLib.LinSpace and prints them. It then builds an Interpolator
 * from them and prints its values at 21 query points whose LinSpace arguments, -6 to 4, cover a
 * wider range than the -3 to 2 used for the samples.
 */
using System;

namespace RayTracerDataModel
{
	class InterpolateTest
	{

		public static void Print(string s)
		{
			Console.WriteLine(s);
		}

		/// <summary>
		/// Evaluates the interpolator at one point and prints the result as "f(x) = v".
		/// </summary>
		private static void Ipoltest(Interpolator ipol, double x)
		{
			double v = ipol.GetFunctionValue(x);
			Print("f(" + x + ") = " + v);
		}


		public InterpolateTest()
		{
			double[] x = MathLib.LinSpace(-3.0, 2.0, 6, false);
			double[] y = new double[x.Length];

			int i;
			for (i = 0; i < x.Length; i++)
				y[i] = x[i] * x[i];

			for (i = 0; i < x.Length; i++)
				Print("x[" + i + "]="+x[i]+" y[" + i + "]="+y[i]);

			Interpolator ipol = new Interpolator(x, y);

			Print("");
			double[] xp = MathLib.LinSpace(-6, 4.0, 21, false);
			for (i = 0; i < xp.Length; i++)
				Print("x[" + i + "]=" + xp[i] + " y[" + i + "]=" + ipol.GetFunctionValue(xp[i]));
		}
	}
}
