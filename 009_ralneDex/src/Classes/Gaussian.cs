/*
 * Draws normally distributed random numbers from a uniform generator with the polar Box–Muller
 * method; the overloads scale and shift the standard draw.
 */
using System;

namespace ralneDex.Classes
{
    public class Gaussian
    {
        /// <summary>
        /// Generator
        /// </summary>
        private Random _rng;

        public Gaussian(Random rng = null)
        {
            _rng = rng;
            if (_rng == null)
            {
                _rng = new Random();
            }
        }
        public double RandomGauss()
        {
            double x1, x2, w;
            do
            {
                x1 = 2.0 * _rng.NextDouble() - 1.0;
                x2 = 2.0 * _rng.NextDouble() - 1.0;
                // Pairs outside the unit circle or at its centre are drawn again, since the log
                // below needs 0 < w < 1.
                w = x1 * x1 + x2 * x2;
            } while (w >= 1.0 || w == 0);

            double stdnormaldistrand = Math.Sqrt((-2.0 * Math.Log(w)) / w);
            // Only x1 is used; x2 times the same factor would be a second independent draw.
            return x1 * stdnormaldistrand;

        }

        public double RandomGauss(double mu, double sigma)
        {
            double normaldistrand = mu + sigma * RandomGauss();
            return normaldistrand;
        }

        public double RandomGauss(double sigma)
        {
            double normaldistrand = sigma * RandomGauss();
            return normaldistrand;
        }
    }
}
