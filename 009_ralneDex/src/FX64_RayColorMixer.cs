/*
 * Computes one display colour for a group of rays identified by integer ids. Key groups ray
 * segments by rounding their endpoints into a hashable tuple. Mix feeds each id into a fresh Sum:
 * a single shared colour is returned unchanged, otherwise the XYZ values of the rays' spectra from
 * the beam are summed and converted back to RGB. XYZ values are cached per id and reused across
 * Mix calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ralneDex
{
    /// <summary>
    /// Mixes the colours of rays that share a path. Rays of a single colour keep it,
    /// differing colours are combined through their spectra.
    /// </summary>
    internal sealed class FX64_RayColorMixer
    {
        /// <summary>
        /// Mixed colour channels are snapped to multiples of this step.
        /// </summary>
        private const int ColorStep = 15;

        private readonly IDictionary<int, Color> _colors;
        private readonly FX64_Beam _beam;
        private readonly Dictionary<int, double[]> _xyz = new Dictionary<int, double[]>();

        internal FX64_RayColorMixer(FX64_Beam beam, IDictionary<int, Color> colors)
        {
            _beam = beam;
            _colors = colors;
        }

        /// <summary>
        /// Coordinates are scaled by 100000 and rounded, so nearly equal endpoints share a key:
        /// 1.2345649 becomes 123456.49, then 123456.
        /// </summary>
        internal static (long, long, long, long, long, long) Key(double[] start, double[] end)
        {
            return (Round(start[0]), Round(start[1]), Round(start[2]), Round(end[0]), Round(end[1]), Round(end[2]));
        }

        private static long Round(double value)
        {
            return (long)Math.Round(value * 100000d);
        }

        internal Color Mix(IEnumerable<int> colorIds)
        {
            // A new Sum per call keeps groups independent; only the XYZ cache persists between
            // calls.
            Sum sum = new Sum(this);
            foreach (int colorId in colorIds)
            {
                sum.Add(colorId);
            }
            return sum.Color;
        }

        private double[] Xyz(int id)
        {
            double[] xyz;
            if (!_xyz.TryGetValue(id, out xyz))
            {
                double x = 0d;
                double y = 0d;
                double z = 0d;
                // Ids without a spectrum cache a zero XYZ entry and add nothing to the sum.
                if (_beam.SubRaySpectrums.ContainsKey(id))
                {
                    FX64_SpectralColor.AddXyz(_beam.SubRaySpectrums[id], ref x, ref y, ref z);
                }
                xyz = new double[] { x, y, z };
                _xyz[id] = xyz;
            }
            return xyz;
        }

        internal sealed class Sum
        {
            private readonly FX64_RayColorMixer _mixer;
            private double _x;
            private double _y;
            private double _z;
            private bool _mixed;
            private readonly HashSet<int> _ids = new HashSet<int>();
            private Color _first = Color.White;

            internal Sum(FX64_RayColorMixer mixer)
            {
                _mixer = mixer;
            }

            internal void Add(int id)
            {
                Color color;
                // Ids missing from the colour map are ignored, and so are repeated ids because
                // HashSet.Add returns false. Neither kind changes the first colour or the sum.
                if (!_mixer._colors.TryGetValue(id, out color) || !_ids.Add(id))
                {
                    return;
                }
                if (_ids.Count == 1)
                {
                    _first = color;
                }
                else if (color != _first)
                {
                    _mixed = true;
                }
                double[] xyz = _mixer.Xyz(id);
                _x += xyz[0];
                _y += xyz[1];
                _z += xyz[2];
            }

            internal Color Color
            {
                get
                {
                    // With one distinct colour the stored colour is returned as is; White is
                    // returned when no id was accepted.
                    if (!_mixed)
                    {
                        return _first;
                    }
                    Color mixed = FX64_SpectralColor.GetColorFromXyz(_x, _y, _z);
                    return Color.FromArgb(Snap(mixed.R), Snap(mixed.G), Snap(mixed.B));
                }
            }

            private static int Snap(int channel)
            {
                // Rounds to the nearest multiple of 15: 100 gives 107/15 = 7, so 105; 97 gives
                // 104/15 = 6, so 90.
                return Math.Min(255, (channel + 7) / ColorStep * ColorStep);
            }
        }
    }
}
