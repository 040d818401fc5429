/*
 * Perturbs a surface normal at random. CoordinateSystem.GenerateNormalSystem builds two frame
 * vectors around the normal, GeneratePhi draws a uniform azimuth and GenerateTheta draws a polar
 * angle by inverting the SampledDistribution. The result cosφ·sinθ·n1 + sinφ·sinθ·n2 + cosθ·n3 is
 * then normalized. The DifVector and Vector overloads follow the same steps.
 */
using RTMath;
using System;

namespace RayTracerData
{
	public class DisturbedNormal
	{
		public static void GetDisturbedNormal(DifVector normal_vec, SampledDistribution sampDist, ref DifVector normal_dist, Random random)
		{
			DifVector n = new DifVector();
			DifVector n2 = new DifVector();
			CoordinateSystem.GenerateNormalSystem(normal_vec, ref n, ref n2);
			DisturbedNormal.GenerateDistNormal(n, n2, normal_vec, sampDist, ref normal_dist, random);
			normal_dist = normal_dist.Unit;
		}
		/// <summary>
		/// The ref order of the two generators differs: GeneratePhi fills (sin, cos) and
		/// GenerateTheta fills (sin, cos), named here num, num2 and num3, num4. θ = 0 returns n3
		/// unchanged.
		/// </summary>
		public static void GenerateDistNormal(DifVector n1, DifVector n2, DifVector n3, SampledDistribution sampDist, ref DifVector modNormal, Random random)
		{
			double num = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			double num4 = 0.0;
			DisturbedNormal.GeneratePhi(random, ref num, ref num2);
			DisturbedNormal.GenerateTheta(random, sampDist, ref num3, ref num4);
			modNormal = new DifVector();
			modNormal.X = num2 * num3 * n1.X + num * num3 * n2.X + num4 * n3.X;
			modNormal.Y = num2 * num3 * n1.Y + num * num3 * n2.Y + num4 * n3.Y;
			modNormal.Z = num2 * num3 * n1.Z + num * num3 * n2.Z + num4 * n3.Z;
		}
		public static void GetDisturbedNormal(Vector normal_vec, SampledDistribution sampDist, ref Vector normal_dist, Random random)
		{
			Vector n = new Vector();
			Vector n2 = new Vector();
			CoordinateSystem.GenerateNormalSystem(normal_vec, ref n, ref n2);
			DisturbedNormal.GenerateDistNormal(n, n2, normal_vec, sampDist, ref normal_dist, random);
			normal_dist = normal_dist.Unit;
		}
		public static void GenerateDistNormal(Vector n1, Vector n2, Vector n3, SampledDistribution sampDist, ref Vector normal_dist, Random random)
		{
			double num = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			double num4 = 0.0;
			DisturbedNormal.GeneratePhi(random, ref num, ref num2);
			DisturbedNormal.GenerateTheta(random, sampDist, ref num3, ref num4);
			normal_dist = new Vector();
			normal_dist.X = num2 * num3 * n1.X + num * num3 * n2.X + num4 * n3.X;
			normal_dist.Y = num2 * num3 * n1.Y + num * num3 * n2.Y + num4 * n3.Y;
			normal_dist.Z = num2 * num3 * n1.Z + num * num3 * n2.Z + num4 * n3.Z;
		}
		/// <summary>
		/// A uniform draw u in [0,1) is mapped by the distribution's inverse to cosθ. sinθ is taken
		/// as the non-negative root, and the returned angle lies in [0, π].
		/// </summary>
		public static double GenerateTheta(Random random, SampledDistribution sampDist, ref double sinTheta, ref double cosTheta)
		{
			double num = random.NextDouble();
			cosTheta = sampDist.GetDistributionInverse(num);
			sinTheta = Math.Sqrt(1.0 - cosTheta * cosTheta);
			return Math.Acos(cosTheta);
		}
		/// <summary>
		/// Maps u in [0,1) to an azimuth in [0, 2π).
		/// </summary>
		public static double GeneratePhi(Random random, ref double sinPhi, ref double cosPhi)
		{
			double num = random.NextDouble();
			double num2 = num * 2.0 * 3.1415926535897931;
			cosPhi = Math.Cos(num2);
			sinPhi = Math.Sin(num2);
			return num2;
		}
	}
}
