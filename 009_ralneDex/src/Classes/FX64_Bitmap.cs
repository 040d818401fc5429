using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FX64_Detector;
using Inventor;
using Color = System.Drawing.Color;

namespace ralneDex.Classes
{
    /// <summary>
    /// The image of a detector in the detector window: the power of the sub-rays that ended on
    /// the detector face, binned into the pixels of the image by their face parameters (the
    /// face's parameter range fills the image, aspect kept), each hit drawn over a disc of the
    /// point size. Intensity images map power to the gradient; true-colour images add the rays'
    /// colours.
    /// </summary>
    public class FX64_Bitmap
    {
        private readonly Size _size;
        private readonly double[,] _power;
        private readonly double[,,] _color;

        /// <summary>Model coordinates of the image: Start at pixel (0,0), VectorX across the width, VectorY down the height.</summary>
        public FX64_DetectorExtents Extents;

        /// <summary>The power shown at full scale: the given upper bound, or the largest pixel when the bound is not positive.</summary>
        public double Maxvalue;

        public FX64_Bitmap(FX64_DetectorData data, Size size, Form owner, double upperBound)
        {
            _size = new Size(Math.Max(1, size.Width), Math.Max(1, size.Height));
            _power = new double[_size.Width, _size.Height];
            _color = new double[_size.Width, _size.Height, 3];
            Face face = data.DetectorObject.DetectorFace.InventorFaceProxy;
            Box2d range = face.Evaluator.ParamRangeRect;
            double uMin = range.MinPoint.X, vMin = range.MinPoint.Y;
            double scale = Math.Min(_size.Width / (range.MaxPoint.X - uMin), _size.Height / (range.MaxPoint.Y - vMin));
            Extents = ExtentsOf(face, uMin, vMin, uMin + _size.Width / scale, vMin + _size.Height / scale, scale);

            string id = data.DetectorObject.DetectorID;
            var hits = data.DetectedRays.SelectMany(ray => ray.SubRays.Where(sr => sr.DetectorFaceGUID == id)).Distinct().ToArray();
            if (hits.Length > 0)
            {
                double[] points = hits.SelectMany(sr => sr.EndVertex).ToArray();
                double[] parameters = new double[hits.Length * 2];
                double[] guess = new double[0], deviations = new double[0];
                var natures = new SolutionNatureEnum[hits.Length];
                face.Evaluator.GetParamAtPoint(ref points, ref guess, ref deviations, ref parameters, ref natures);
                for (int i = 0; i < hits.Length; i++)
                {
                    int x = (int)((parameters[2 * i] - uMin) * scale), y = (int)((parameters[2 * i + 1] - vMin) * scale);
                    if (x < 0 || y < 0 || x >= _size.Width || y >= _size.Height) continue;
                    FX64_Beam beam = hits[i].ParentRay.Parent;
                    double power = beam.SubRaySpectrums[hits[i].SubRaySpectrumID].RelativePower;
                    Color c = FX64_SpectralColor.GetColorFromSpectrum(beam.SubRaySpectrums[hits[i].SubRayColorID]);
                    _power[x, y] += power;
                    _color[x, y, 0] += c.R * power; _color[x, y, 1] += c.G * power; _color[x, y, 2] += c.B * power;
                }
            }
            Maxvalue = upperBound > 0 ? upperBound : Spread(_power, 0).Cast<double>().DefaultIfEmpty(0).Max();
        }

        private static FX64_DetectorExtents ExtentsOf(Face face, double u0, double v0, double u1, double v1, double scale)
        {
            double[] param = { u0, v0, u1, v0, u0, v1, u1, v1 };
            double[] p = new double[12];
            face.Evaluator.GetPointAtParam(ref param, ref p);
            return new FX64_DetectorExtents
            {
                Start = new DoublePrecsionPoint(p[0], p[1], p[2]),
                End = new DoublePrecsionPoint(p[9], p[10], p[11]),
                VectorX = new DoublePrecsionPoint(p[3] - p[0], p[4] - p[1], p[5] - p[2]),
                VectorY = new DoublePrecsionPoint(p[6] - p[0], p[7] - p[1], p[8] - p[2]),
                scalingFactor = scale
            };
        }

        /// <summary>Draws each pixel at its full value over the disc of the given radius around it, overlapping discs adding
        /// up, so the hottest pixel stays at full scale (radius 0 keeps the pixels).</summary>
        private double[,] Spread(double[,] map, int radius)
        {
            if (radius <= 0) return map;
            var offsets = (from dx in Enumerable.Range(-radius, 2 * radius + 1)
                           from dy in Enumerable.Range(-radius, 2 * radius + 1)
                           where dx * dx + dy * dy <= radius * radius
                           select new[] { dx, dy }).ToArray();
            var result = new double[_size.Width, _size.Height];
            for (int x = 0; x < _size.Width; x++)
                for (int y = 0; y < _size.Height; y++)
                    if (map[x, y] != 0)
                        foreach (int[] o in offsets)
                            if (x + o[0] >= 0 && y + o[1] >= 0 && x + o[0] < _size.Width && y + o[1] < _size.Height)
                                result[x + o[0], y + o[1]] += map[x, y];
            return result;
        }

        /// <summary>Power image through the gradient: its bottom row is no power, its top row (row 0) full scale (the upper bound).</summary>
        public void CreateIntensityBitmap(double pointSize, Bitmap gradient, ref Bitmap output, double sumIntensity)
        {
            double[,] power = Spread(_power, (int)pointSize);
            output = new Bitmap(_size.Width, _size.Height);
            for (int x = 0; x < _size.Width; x++)
                for (int y = 0; y < _size.Height; y++)
                {
                    double level = Maxvalue > 0 ? Math.Min(1, power[x, y] / Maxvalue) : 0;
                    output.SetPixel(x, y, gradient == null
                        ? Color.FromArgb((int)(255 * level), (int)(255 * level), (int)(255 * level))
                        : gradient.GetPixel(0, (int)((1 - level) * (gradient.Height - 1))));
                }
        }

        /// <summary>The rays' colours weighted by their power, brightness by the power against full scale.</summary>
        public void CreateTrueColorBitmap(double pointSize, ref Bitmap output, double sumIntensity)
        {
            double[,] power = Spread(_power, (int)pointSize);
            var channels = new double[3][,];
            for (int k = 0; k < 3; k++)
            {
                var map = new double[_size.Width, _size.Height];
                for (int x = 0; x < _size.Width; x++)
                    for (int y = 0; y < _size.Height; y++)
                        map[x, y] = _color[x, y, k];
                channels[k] = Spread(map, (int)pointSize);
            }
            output = new Bitmap(_size.Width, _size.Height);
            for (int x = 0; x < _size.Width; x++)
                for (int y = 0; y < _size.Height; y++)
                {
                    if (power[x, y] <= 0) { output.SetPixel(x, y, Color.Black); continue; }
                    double level = Maxvalue > 0 ? Math.Min(1, power[x, y] / Maxvalue) : 1;
                    int Channel(int k) => (int)Math.Min(255, channels[k][x, y] / power[x, y] * level);
                    output.SetPixel(x, y, Color.FromArgb(Channel(0), Channel(1), Channel(2)));
                }
        }
    }
}
