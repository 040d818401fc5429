/*
 * Holds a set of points, a parameter array and a model function that takes a point, an int and the
 * parameters, as inputs for a least-squares fit.
 */
using System;

namespace RTMath
{
    public class LeastSquaresMinimization
    {
        int nPoints, nParams;
        Vector[] points;
        double[] parameters;
        Func<Vector, int, double[], double> function;

        /// <summary>
        /// The arrays are stored by reference, so later changes the caller makes to them are seen
        /// here.
        /// </summary>
        public LeastSquaresMinimization(int _nPoints, Vector[] _points,
            int _nParams, double[] _parameters,
            Func<Vector, int, double[], double> _function)
        {
            nPoints = _nPoints;
            nParams = _nParams;
            points = _points;
            parameters = _parameters;
            function = _function;
            
        }

        public double Fit()
        {
            double meanX, meanY, meanZ;
            meanX = meanY = meanZ = 0.0;
            // Reads the first nPoints entries, so nPoints must not exceed points.Length.
            for(int i=0;i<nPoints;i++)
            {
                meanX += points[i].X;
                meanY += points[i].Y;
                meanZ += points[i].Z;
            }
            

            return -1.0;
        }
    }
}
