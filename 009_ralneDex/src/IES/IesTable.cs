using System;
using System.Collections.Generic;
using System.Linq;

namespace ralneDex.IES
{
	/// <summary>
	/// Rasterises an IES candela grid onto a 361 x 181 table
	/// (column = azimuth, row = theta).
	///
	/// The distribution is curve based: a curve is fitted through each measured plane,
	/// and every output cell evaluates it, so the raster is a resampling of the file
	/// rather than a copy of its grid.
	/// </summary>
	internal static class IesTable
	{
		/// <summary>
		/// Column 360 is the same direction as column 0; rows are theta 0 to 180 in 1-degree steps.
		/// A cell lies at phi + 361 * theta, so phi 10, theta 2 is index 732.
		/// </summary>
		internal const int Columns = 361;
		internal const int Rows = 181;

		private const double Eps = 1e-6;

		internal static double[] Build(FX64_IES data)
		{
			double[] result;

			if (data.Photometric_Type == FX64_IES.PhotometricType.TypeC)
			{
				result = TypeC(data);
			}
			else if (data.Photometric_Type == FX64_IES.PhotometricType.TypeB)
			{
				result = TypeB(data);
			}
			else
			{
				// Photometric types other than C and B give null, not a table.
				return null;
			}

			for (int i = 0; i < result.Length; i++)
			{
				// The multiplier is applied after resampling, so it scales every cell, including
				// clamped ones.
				result[i] *= data.CandelaMultiplicator;
			}

			return result;
		}

		// C-planes completed to the full azimuth range by the symmetry the file's
		// first and last horizontal angle imply (quadrant or bilateral).
		private static double[] TypeC(FX64_IES data)
		{
			var vertical = data.VerticalAngles.ToArray();
			double firstH = data.HorizontalAngles.First();
			double lastH = data.HorizontalAngles.Last();

			var planes = new SortedDictionary<double, double[]>();
			for (int h = 0; h < data.HorizontalAngles.Count && h < data.CandelaValues.Count; h++)
			{
				double azimuth = data.HorizontalAngles[h];
				// Quadrant files (0..90) give four planes, so 30 becomes 30, 150, 210, 330.
				// Bilateral 0..180 turns 30 into 30, 330. Bilateral 90..270 turns 120 into 120,
				// 60.
				double[] symmetric = Near(firstH, 0) && Near(lastH, 90) ? new double[] { azimuth, 180 - azimuth, 180 + azimuth, 360 - azimuth }
					: Near(firstH, 0) && Near(lastH, 180) ? new double[] { azimuth, 360 - azimuth }
					: Near(firstH, 90) && Near(lastH, 270) ? new double[] { azimuth, 180 - azimuth }
					: new double[] { azimuth };
				foreach (double a in symmetric)
				{
					// Rounding folds 360 and tiny remainders onto 0. When keys coincide, the first
					// plane added is kept.
					double key = Math.Round(((a % 360) + 360) % 360, 6) % 360;
					if (!planes.ContainsKey(key)) planes[key] = data.CandelaValues[h].ToArray();
				}
			}

			// The opposite plane supplies the curve beyond 0 and 180 degrees of each one.
			var curves = planes.ToDictionary(p => p.Key, p =>
			{
				double[] opposite = planes.TryGetValue((p.Key + 180) % 360, out var o)
					? o
					: p.Value;   // no opposite plane: the plane's own values are used
				return VerticalCurve(vertical, p.Value, opposite);
			});

			var azimuths = planes.Keys.ToList();
			var rings = new List<(double unwrapped, double azimuth)>();
			int n = azimuths.Count;
			// With keys 0, 90, 180, 270 the ring runs -180, -90, 0 ... 270, 360, 450. Every phi
			// from 0 to 360 therefore has real neighbours, and the slopes at the seam see the
			// wrapped data.
			for (int i = -2; i < n + 2; i++)   // two repeats either side to bridge 0/360
			{
				int index = ((i % n) + n) % n;
				rings.Add((unwrapped: azimuths[index] + 360 * Math.Floor((double)i / n), azimuth: azimuths[index]));
			}

			var result = new double[Columns * Rows];
			for (int theta = 0; theta < Rows; theta++)
			{
				// Rows outside the measured vertical range stay zero.
				if (theta < vertical.First() - Eps || theta > vertical.Last() + Eps) continue;

				if (n == 1)
				{
					// No other plane to interpolate across: the distribution is the same
					// all the way round.
					double value = curves[azimuths[0]].At(theta);
					for (int phi = 0; phi < Columns; phi++) result[phi + Columns * theta] = value;
					continue;
				}

				var along = azimuths.ToDictionary(a => a, a => curves[a].At(theta));
				var ringCurve = new Curve(rings.Select(r => r.unwrapped).ToArray(),
										  rings.Select(r => along[r.azimuth]).ToArray());
				for (int phi = 0; phi < Columns; phi++)
				{
					result[phi + Columns * theta] = Math.Max(0, ringCurve.At(phi));
				}
			}

			return result;
		}

		private static double[] TypeB(FX64_IES data)
		{
			double[] vertical = data.VerticalAngles.ToArray();
			// Non-negative horizontal angles are mirrored to the negative side; non-negative
			// vertical angles are mirrored about the axis.
			bool b = data.HorizontalAngles.First() >= -Eps;
			bool mirrorV = vertical.First() >= -Eps;

			var planes = new SortedDictionary<double, double[]>();
			for (int h = 0; h < data.HorizontalAngles.Count && h < data.CandelaValues.Count; h++)
			{
				double beta = data.HorizontalAngles[h];
				planes[beta] = data.CandelaValues[h].ToArray();
				if (b && !planes.ContainsKey(-beta)) planes[-beta] = data.CandelaValues[h].ToArray();
			}

			var betas = planes.Keys.ToArray();
			var curves = planes.Values.Select(values =>
			{
				if (!mirrorV) return new Curve(vertical, values);

				var mirroredAngles = new List<double>();
				var mirroredValues = new List<double>();
				// With vertical 0, 5, 10 the curve becomes -10, -5, 0, 5, 10. The slope at gamma 0
				// is then symmetric.
				for (int i = Math.Min(2, vertical.Length - 1); i >= 1; i--)
				{
					mirroredAngles.Add(-vertical[i]);
					mirroredValues.Add(values[i]);
				}
				mirroredAngles.AddRange(vertical);
				mirroredValues.AddRange(values.Take(vertical.Length));
				return new Curve(mirroredAngles.ToArray(), mirroredValues.ToArray());
			}).ToArray();

			var result = new double[Columns * Rows];
			var row = new double[curves.Length];
			for (int theta = 0; theta < Rows; theta++)
			{
				double thetaRad = theta * Math.PI / 180.0;
				for (int phi = 0; phi < Columns; phi++)
				{
					double phiRad = (phi % 360) * Math.PI / 180.0;
					// Converts the output direction (theta from the axis, phi round it) to Type B
					// beta and gamma.
					double betaDeg = Math.Asin(Math.Max(-1, Math.Min(1, -Math.Sin(thetaRad) * Math.Sin(phiRad)))) * 180.0 / Math.PI;
					double depsY = -Math.Sin(thetaRad) * Math.Cos(phiRad);
					double zeta = Math.Cos(thetaRad);
					// At theta 90, phi 90 the direction is beta -90, where gamma is undefined; it
					// is taken as 0.
					double gammaDeg = (Math.Abs(depsY) < 1e-12 && Math.Abs(zeta) < 1e-12)
						? 0
						: Math.Atan2(depsY, zeta) * 180.0 / Math.PI;
					double gamma = mirrorV ? Math.Abs(gammaDeg) : gammaDeg;
					// Directions outside the measured gamma or beta range stay zero.
					if (gamma < vertical.First() - Eps || gamma > vertical.Last() + Eps) continue;
					if (betaDeg < betas.First() - Eps || betaDeg > betas.Last() + Eps) continue;

					for (int i = 0; i < curves.Length; i++) row[i] = curves[i].At(gamma);
					result[phi + Columns * theta] = Math.Max(0, curves.Length == 1 ? row[0] : new Curve(betas, row).At(betaDeg));
				}
			}

			return result;
		}

		// The vertical curve of one C-plane. Where the measured angles start at 0 or end
		// at 180 degrees, the curve is continued past them with the opposite plane's
		// values, so the slope there is kept.
		private static Curve VerticalCurve(double[] angles, double[] values, double[] opposite)
		{
			int n = Math.Min(angles.Length, values.Length);

			var gamma = new List<double>();
			var candela = new List<double>();

			if (Near(angles[0], 0))
			{
				// Crossing the axis lands on the opposite plane: angles 0, 5, 10 gain -10 and -5
				// with the opposite plane's candela.
				for (int i = Math.Min(2, n - 1); i >= 1; i--)
				{
					gamma.Add(-angles[i]);
					candela.Add(opposite[i]);
				}
			}

			for (int i = 0; i < n; i++)
			{
				gamma.Add(angles[i]);
				candela.Add(values[i]);
			}

			if (Near(angles[n - 1], 180))
			{
				// Past the pole, gamma 175 on the opposite plane lies at 185 on this one, so 185
				// and 190 are appended.
				for (int i = n - 2; i >= Math.Max(0, n - 3); i--)
				{
					gamma.Add(360 - angles[i]);
					candela.Add(opposite[i]);
				}
			}

			return new Curve(gamma.ToArray(), candela.ToArray());
		}

		private static bool Near(double a, double b) => Math.Abs(a - b) < 1e-3;

		/// <summary>
		/// Monotone cubic Hermite curve (Fritsch-Carlson).
		/// </summary>
		internal sealed class Curve
		{
			private readonly double[] _x;
			private readonly double[] _y;
			private readonly double[] _m;

			internal Curve(double[] x, double[] y)
			{
				var xs = new List<double>();
				var ys = new List<double>();
				for (int i = 0; i < x.Length && i < y.Length; i++)
				{
					// Points must already be ascending. Any x not above the last kept one is
					// dropped, not sorted in.
					if (xs.Count > 0 && x[i] <= xs[xs.Count - 1] + 1e-9) continue;
					xs.Add(x[i]);
					ys.Add(y[i]);
				}

				_x = xs.ToArray();
				_y = ys.ToArray();
				_m = Slopes(_x, _y);
			}

			internal double At(double q)
			{
				int n = _x.Length;
				// Outside the points the end values are held; there is no extrapolation.
				if (q <= _x[0]) return _y[0];
				if (q >= _x[n - 1]) return _y[n - 1];

				int index = Array.BinarySearch(_x, q);
				if (index >= 0) return _y[index];
				// The complement of the insertion point minus one is the left end of the interval
				// containing q.
				index = ~index - 1;

				double h = _x[index + 1] - _x[index];
				double t = (q - _x[index]) / h;
				double t2 = t * t;
				double t3 = t2 * t;

				return (2 * t3 - 3 * t2 + 1) * _y[index]
					 + (t3 - 2 * t2 + t) * h * _m[index]
					 + (-2 * t3 + 3 * t2) * _y[index + 1]
					 + (t3 - t2) * h * _m[index + 1];
			}

			private static double[] Slopes(double[] x, double[] y)
			{
				int n = x.Length;
				var m = new double[n];
				if (n < 2) return m;

				var h = new double[n - 1];
				var d = new double[n - 1];
				for (int i = 0; i < n - 1; i++)
				{
					h[i] = x[i + 1] - x[i];
					d[i] = (y[i + 1] - y[i]) / h[i];
				}

				// Two points give a straight line.
				if (n == 2)
				{
					m[0] = m[1] = d[0];
					return m;
				}

				for (int i = 1; i < n - 1; i++)
				{
					// A slope stays zero where neighbouring secants change sign or one is flat.
					// This stops the curve overshooting at peaks and plateaus.
					if (d[i - 1] * d[i] <= 0) continue;

					double w1 = 2 * h[i] + h[i - 1];
					double w2 = h[i] + 2 * h[i - 1];
					m[i] = (w1 + w2) / (w1 / d[i - 1] + w2 / d[i]);
				}

				// Three or more points are guaranteed here, so h[1] and h[n-3] exist.
				m[0] = End(h[0], h[1], d[0], d[1]);
				m[n - 1] = End(h[n - 2], h[n - 3], d[n - 2], d[n - 3]);
				return m;
			}

			// Three-point endpoint slope, set to zero where its sign differs from the
			// first segment and limited to three times that segment where the data turns.
			private static double End(double h0, double h1, double d0, double d1)
			{
				double m = ((2 * h0 + h1) * d0 - h0 * d1) / (h0 + h1);
				if (m * d0 <= 0) return 0;
				if (d0 * d1 < 0 && Math.Abs(m) > 3 * Math.Abs(d0)) return 3 * d0;
				return m;
			}
		}
	}
}
