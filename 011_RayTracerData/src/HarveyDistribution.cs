/*
 * Defines a roughness model of type HARVEY. It tabulates (1 + (sinθ/lShoulder)²)^(sSlope/2)
 * against cosθ for θ from 0 to π/2 and stores the table as a SampledDistribution, which
 * DisturbedNormal can invert to draw tilt angles.
 */
using RTMath;
using System;

namespace RayTracerData
{
	public class HarveyDistribution : Roughness
	{
		public double sSlope;
		public double lShoulder;
		public SampledDistribution sampDist;
		public SampledDistribution SampDistribution
		{
			get
			{
				return this.sampDist;
			}
		}
		public HarveyDistribution(double s_slope = -2.0, double l_shoulder = 0.15, int numPoints = 500)
		{
			this.id = -1;
			this.roughnessType = RoughnessType.HARVEY;
			this.sSlope = s_slope;
			this.lShoulder = l_shoulder;
			this.SetSampledDistribution(numPoints);
		}
		public void SetSampledDistribution(int numPoints)
		{
			double[] array = new double[numPoints];
			double[] array2 = new double[numPoints];
			for (int i = 0; i < numPoints; i++)
			{
				// i=0 maps to θ=π/2 (cos 0) and the last index to θ=0 (cos 1), so the x values
				// rise. With numPoints=1 the division is 0/0 and gives NaN.
				double d = 1.5707963267948966 * (double)(numPoints - 1 - i) / (double)(numPoints - 1);
				array[i] = Math.Cos(d);
				array2[i] = this.GetHarveyDistribution(d);
			}
			this.sampDist = new SampledDistribution(array, array2);
		}
		/// <summary>
		/// With the defaults s=-2 and l=0.15: θ=0 gives 1, and sinθ=0.15 gives (1+1)^-1 = 0.5.
		/// </summary>
		public double GetHarveyDistribution(double theta)
		{
			double num = 1.0 + Math.Sin(theta) / this.lShoulder * (Math.Sin(theta) / this.lShoulder);
			return Math.Pow(num, this.sSlope / 2.0);
		}
	}
}
