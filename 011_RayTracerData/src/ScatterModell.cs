/*
 * Abstract base for scatter models supplying random path lengths and directions, plus a step limit
 * field.
 */
using System;
namespace RayTracerData
{
	public abstract class ScatterModell
	{
		public int maxNumScatterSteps;
		public abstract double GetRandomPathLength(Random random);
		public abstract RTMath.Vector GetRandomDirection(Random random, RTMath.Vector n3);
	}
}
