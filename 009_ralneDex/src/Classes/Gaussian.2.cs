using System;


namespace ralneDex.Classes
{
    // Http://www.cs.princeton.edu/introcs/21function/Gaussian.java.html Gaussian distribution class for random number generation.
    public class Gaussian
    {
        private System.Random _rng;

        /// <summary>
        /// Uses the given generator so results can be repeated with a seeded Random, else a new
        /// one.
        /// </summary>
        public Gaussian(System.Random rng = null)
        {
            _rng = rng;
            if(_rng == null)_rng = new Random();
        }

        // returns normally distributed double with mean 0.0, standard deviation 1.0
        public double RandomGauss()
        {

            // Polar form of the Box-Muller transformation
            // Refer to http://www.taygeta.com/random/gaussian.html
            double x1, x2, w;
            do
            {
                x1 = 2.0 * _rng.NextDouble() - 1.0;
                x2 = 2.0 * _rng.NextDouble() - 1.0;
                w = x1 * x1 + x2 * x2;
            } while (w >= 1.0 || w == 0.0);

            double y1 = Math.Sqrt(-2.0 * Math.Log(w) / w);
            
            // The second value, x2 * y1, is also normal but is discarded.
            return x1 * y1;
        }

        // returns normally distributed double, given mean and standard deviation
        public double RandomGauss(double mu, double sigma)
        {
            return mu + sigma * RandomGauss();
        }

        public double RandomGauss(double sigma) // assumes mu = 0
        {
            return sigma * RandomGauss();
        }
    }
}
