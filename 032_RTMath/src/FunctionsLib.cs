using RTMath;

namespace RTMath
{
	/// <summary>
	/// This class holds functions to be used by other classes - holds parameters, etc.
	/// </summary>
	/// 
	public static class FunctionsLib
	{
		//Currently they are all from functions.m from Matlab
		public static double PlaneEquation(Vector point, int nParams, double[] parameters)
		{
			// Evaluates a·x + b·y + c·z + d using only the first nParams terms. For example,
			// {0,0,1,-2} gives 0 at z = 2.
			double dResult = 0;
			if (nParams > 0)
				dResult += point.X * parameters[0];
			if (nParams > 1)
				dResult += point.Y * parameters[1];
			if (nParams > 2)
				dResult += point.Z * parameters[2];
			if (nParams > 3)
				dResult += parameters[3];
			return dResult;
		}
	}
}
