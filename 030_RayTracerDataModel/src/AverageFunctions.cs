using System;

namespace RayTracerDataModel
{
    /// <summary>
    /// This class represents the averaging function for scattering computations. It allows to create a constant,
    /// a Gaussian or another function for the scattering ray tracing.
    /// </summary>
    public class AverageFunctions
    {
        private double averageParam;
        private Func<double, double, double> function;

        // Si no se define la funcion, la funcion es constante.
        public AverageFunctions(Func<double, double, double> _function = null, double _averageParam = 0.5)
        {
            averageParam = _averageParam;
            // With no function given, Constant is used.
            if(_function != null) function = _function;
            else function = Constant;
        }

        public bool IsAveraged()
        {
            // Delegate equality compares method and target, so only the static Constant and Gauss
            // are recognised. Any other function counts as not averaged.
            if (function == Constant)
            {
                // Averaging only happens when the cutoff distance is below 1.
                return averageParam < 1;
            }
            if (function == Gauss)
            {
                return false; // By convention, for the Gaussian, we don't average.
            }
            return false;
        }

        public double Average(double dist)
        {
            return function(dist, averageParam);
        }

        #region Average functions
        /// <summary>
        /// Constant average function. It gives a constant averaging function between zero and one. The
        /// averaging parameter work like some kind of error. If 0, for example, the result is only 1
        /// in the case that the distance is zero. The distance and the average parameter must have
        /// the same units.
        /// </summary>
        /// <param name="dist">Distance from rays to vertex.</param>
        /// <param name="param">Averaging parameter.</param>
        /// <returns>The average.</returns>
        public static double Constant(double dist, double param)
        {
            if (dist <= param)
                return 1 / (dist + 1);
            return 0;
        }

        /// <summary>
        /// Gaussian filter based on the standard deviation.
        /// </summary>
        /// <param name="dist">Distance from rays to vertex.</param>
        /// <param name="param">Averaging parameter.</param>
        /// <returns>The average.</returns>
        public static double Gauss(double dist, double param)
        {
            // param is the standard deviation and must not be 0. For example, std = 1 and d = 0
            // give about 0.399.
            double std = param, normalizingcte = 1 / (Math.Sqrt(2 * Math.PI) * std);
            return normalizingcte * Math.Exp(-(dist * dist) / (2 * std * std));
        }
        #endregion
    }
}
