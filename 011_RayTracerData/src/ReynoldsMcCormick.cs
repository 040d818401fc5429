/*
 * Provides a scattering model with exponential path lengths and a phase function in cosθ with
 * parameters alpha and g_value. IntegralFunction is its cumulative form, rising from 0 at x=-1 to
 * 1 at x=1. PhaseFunction is that function's derivative, and IntegralInverse inverts it so that
 * GenerateTheta can turn a uniform draw into cosθ. GetRandomDirection places the drawn angles in a
 * frame around the given vector.
 */
using RTMath;
using System;

namespace RayTracerData
{
	public class ReynoldsMcCormick : ScatterModell
	{
		public double alpha;
		public double g_value;
		public ReynoldsMcCormick(double alpha, double g_value, int maxNumScatterSteps = 100)
		{
			this.alpha = alpha;
			this.g_value = g_value;
			this.maxNumScatterSteps = maxNumScatterSteps;
		}
		/// <summary>
		/// Returns -ln(u) for u in [0,1), an exponential sample with mean 1; u = 0 yields
		/// +Infinity.
		/// </summary>
		public override double GetRandomPathLength(Random random)
		{
			double num = random.NextDouble();
			return -Math.Log(num);
		}
		public override Vector GetRandomDirection(Random random, Vector normal_vec)
		{
			Vector n = new Vector();
			Vector n2 = new Vector();
			double num = 0.0;
			double num2 = 0.0;
			CoordinateSystem.GenerateNormalSystem(normal_vec, ref n, ref n2);
			double a = this.GeneratePhi(random);
			// Unlike DisturbedNormal, GenerateTheta here fills (cos, sin). Both are then
			// recomputed from the returned angle, which gives the same values.
			double a2 = this.GenerateTheta(random, ref num, ref num2);
			num = Math.Cos(a2);
			num2 = Math.Sin(a2);
			double num3 = Math.Cos(a);
			double num4 = Math.Sin(a);
			Vector vector = new Vector();
			vector.X = num3 * num2 * n.X + num4 * num2 * n2.X + num * normal_vec.X;
			vector.Y = num3 * num2 * n.Y + num4 * num2 * n2.Y + num * normal_vec.Y;
			vector.Z = num3 * num2 * n.Z + num4 * num2 * n2.Z + num * normal_vec.Z;
			return vector.Unit;
		}
		/// <summary>
		/// Solves y = K·(w - (1+g)^-2α) for w, with d = 1/K, then x = (1+g² - w^(-1/α))/(2g). y=0
		/// gives -1 and y=1 gives 1. It throws when (1+g)^2α(1-g)^2α is near zero, as at g = ±1; g
		/// = 0 gives 0/0.
		/// </summary>
		public double IntegralInverse(double y)
		{
			double num = 2.0 * this.alpha;
			double num2 = Math.Pow(1.0 + this.g_value, num);
			double num3 = Math.Pow(1.0 - this.g_value, num);
			if (Math.Abs(num2 * num3) < 1E-14)
			{
				throw new Exception("Invalid g_value in Reynonolds McComick function");
			}
			double d = (num2 - num3) / (num2 * num3);
			double d2 = Math.Pow(d * y + 1.0 / num2, -1.0 / this.alpha);
			return (1.0 + this.g_value * this.g_value - d2) / (2.0 * this.g_value);
		}
		public double IntegralFunction(double x)
		{
			double num = 2.0 * this.alpha;
			double num2 = Math.Pow(1.0 + this.g_value, num);
			double num3 = Math.Pow(1.0 - this.g_value, num);
			double num4 = num2 * num3 / (num2 - num3);
			double num5 = Math.Pow(1.0 + this.g_value * this.g_value - 2.0 * this.g_value * x, -this.alpha);
			return num4 * (num5 - 1.0 / num2);
		}
		/// <summary>
		/// Equals the derivative of IntegralFunction: differentiating (1+g²-2gx)^-α brings out the
		/// factor 2αg.
		/// </summary>
		public double PhaseFunction(double x)
		{
			double num = 2.0 * this.alpha;
			double num2 = Math.Pow(1.0 + this.g_value, num);
			double num3 = Math.Pow(1.0 - this.g_value, num);
			double num4 = 2.0 * this.alpha * this.g_value * num2 * num3 / (num2 - num3);
			double num5 = Math.Pow(1.0 + this.g_value * this.g_value - 2.0 * this.g_value * x, -this.alpha - 1.0);
			return num4 * num5;
		}
		public double GeneratePhi(Random random)
		{
			double num = random.NextDouble();
			return num * 2.0 * 3.1415926535897931;
		}
		public double GenerateTheta(Random random, ref double cosTheta, ref double sinTheta)
		{
			double num = random.NextDouble();
			cosTheta = this.IntegralInverse(num);
			sinTheta = Math.Sqrt(1.0 - cosTheta * cosTheta);
			return Math.Acos(cosTheta);
		}
	}
}
