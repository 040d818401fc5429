using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ralneDex.SolarField
{
    // §6.4 The year in one table. Every entry of the sun grid is solved at an
    // irradiance of 1000 watts and kept per watt of direct normal irradiance;
    // any moment is interpolated from the grid, and the power is that number
    // times the irradiance given.
    public sealed class SunTable
    {
        /// <summary>
        /// Below 0.5° of elevation the table gives no power.
        /// </summary>
        public const double LowestSun = 0.5;

        readonly SunGrid _grid;
        readonly double[] _values;

        public int Count { get { return _values.Length; } }

        /// <summary>
        /// Uses the same grid as the constructor, so this equals Count for the same latitude
        /// without solving anything.
        /// </summary>
        public static int Size(FieldDefinition f)
        {
            return new SunGrid(f.Latitude).Count;
        }

        public SunTable(FieldDefinition f, IList<Heliostat> field, double pixelSize, int maxSamples,
            CancellationToken cancel = default, Action step = null)
        {
            _grid = new SunGrid(f.Latitude);
            _values = new double[_grid.Count];

            var solver = new FluxSolver(f);
            // Only X, Y and Ring are copied, so any other member of the given heliostats stays at
            // its default.
            var designed = field.Select(h => new Heliostat { X = h.X, Y = h.Y, Ring = h.Ring }).ToList();
            // step runs once per grid entry, Count times in all.
            for (int i = 0; i < _values.Length; i++)
            {
                // Stored per W/m² of direct normal irradiance. Example: 50 MW at 1000 W/m² is
                // stored as 50,000, so 800 W/m² gives 40 MW.
                _values[i] = solver.Solve(designed, _grid.State(i), 1000, f.DesignTimeUtc(),
                    pixelSize, maxSamples, cancel).Power / 1000;
                if (step != null) step();
            }
        }

        public double Power(SunState sun, double irradiance)
        {
            if (sun.Elevation <= LowestSun || irradiance <= 0) return 0;
            // Interpolation can dip below zero, so the result is clamped at zero.
            return Math.Max(0, _grid.Interpolate(_values, sun)) * irradiance;
        }
    }
}
