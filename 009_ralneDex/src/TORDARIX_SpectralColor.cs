/*
 * Turns light spectra into display colours and back, and computes luminous efficacy. A spectrum is
 * a flat array of wavelength and intensity pairs. AddXyz weights each pair by the CIE
 * colour-matching table, which has 5 nm steps from 380 to 780 nm, and spectrumToXyz reduces the
 * sum to chromaticity. xyzToRgb maps that chromaticity through the primaries and white point of a
 * colour system. constrainRgb then adds white to lift any negative channel, and NormalizeRGB
 * scales the largest channel to 255. GetSpectrumFromColor goes the other way, mixing ten-sample
 * basis curves. The methods share only static tables and preset colour systems.
 */
namespace ralneDex
{
    using OpticData;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Drawing;

    public static class TORDARIX_SpectralColor
    {
        // luminosity function
        private const double luminosityConstant = 683.002; //lm/W
        private static Dictionary<double, double> waves;

        /// <summary>
        /// Uses CIEsystem, whose white point is the equal-energy point (1/3, 1/3).
        /// </summary>
        public static Color GetColorFromSpectrum(TORDARIX_Spectrum argSpectrum)
        {
            return GetColorFromSpectrum(argSpectrum, CIEsystem);
        }

        /// <summary>
        /// Runs the full pipeline: spectrum to chromaticity, chromaticity to linear RGB in
        /// argColorSystem, desaturation of out-of-gamut values, then scaling so the brightest
        /// channel is 255. Overall brightness is lost, because the spectrum is reduced to
        /// chromaticity first and the result is rescaled at the end. No gamma correction is applied
        /// on this path.
        /// </summary>
        public static Color GetColorFromSpectrum(TORDARIX_Spectrum argSpectrum, TORDARIX_StandardColorSystem argColorSystem)
        {

            double r, g, b;

            double x = 0, y = 0, z = 0;
            // x, y and z come back as fractions of X+Y+Z, so together they sum to 1.
            spectrumToXyz(argSpectrum, ref x, ref y, ref z);
            r = g = b = 0.0;

            xyzToRgb(argColorSystem, x, y, z, ref r, ref g, ref b);

            // A negative channel means the chromaticity lies outside the triangle of the system's
            // primaries. Adding the same amount to every channel keeps the hue roughly the same
            // while making every channel at least 0.
            if (!insideGamut(r, g, b))
            {
                constrainRgb(ref r, ref g, ref b);
            }

            // After this step the largest channel is exactly 255, unless every channel was at most
            // 0.
            NormalizeRGB(ref r, ref g, ref b);

            // Values that are not finite or still out of range fall back to white rather than
            // letting Color.FromArgb throw. Convert.ToInt32 rounds to the nearest integer, with
            // halves going to the even neighbour.
            if (r >= 0 && r <= 255 && g >= 0 && g <= 255 && b >= 0 && b <= 255)
            {
                return Color.FromArgb(Convert.ToInt32(r), Convert.ToInt32(g), Convert.ToInt32(b));
            }
            else
            {
                return Color.White;
            }
        }

        /// <summary>
        /// Builds a coarse spectrum from an RGB colour by splitting it into three parts. The
        /// smallest channel becomes an amount of the white curve. The gap between the smallest and
        /// the middle channel becomes the secondary colour of the two largest channels. The gap
        /// between the middle and the largest channel becomes the primary colour of the largest.
        /// Intensities are in 0–255 units unless bNormalize is set.
        /// </summary>
        public static TORDARIX_Spectrum GetSpectrumFromColor(Color inputColor, bool bNormalize = false)
        {
            double red = inputColor.R;
            double green = inputColor.G;
            double blue = inputColor.B;

            // There is one slot for each sample wavelength in the wavelengths table, and each
            // basis curve has the same ten entries.
            double[] intensityArray = new double[10];

            // Red is smallest (or tied). For example (10, 40, 200) gives 10×white; then, since
            // green ≤ blue, 30×cyan (40−10) and 160×blue (200−40). On equal channels, every branch
            // after the white step adds zero.
            if ((red <= green) && (red <= blue))
            {
                for (int j = 0; j < intensityArray.Length; j++)
                {
                    intensityArray[j] += red * white[j];
                }

                if (green <= blue)
                {
                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (green - red) * cyan[j];
                    }

                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (blue - green) * TORDARIX_SpectralColor.blue[j];
                    }
                }
                else
                {
                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (blue - red) * cyan[j];
                    }

                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (green - blue) * TORDARIX_SpectralColor.green[j];
                    }
                }
            }
            else if ((green <= red) && (green <= blue))
            {
                // Green is the smallest channel, so the white amount is green. The secondary
                // colour is magenta, because red and blue are the two larger channels.
                for (int j = 0; j < intensityArray.Length; j++)
                {
                    intensityArray[j] += green * white[j];
                }

                // When red ≤ blue, blue is the largest channel. It gets the pure-blue curve on top
                // of the magenta that the two larger channels share.
                if (red <= blue)
                {
                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (red - green) * magenta[j];
                    }

                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (blue - red) * TORDARIX_SpectralColor.blue[j];
                    }
                }
                else
                {
                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (blue - green) * magenta[j];
                    }

                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (red - blue) * TORDARIX_SpectralColor.red[j];
                    }
                }
            }
            else if ((blue <= red) && (blue <= green))
            {
                // Blue is the smallest channel. For (200, 100, 50): 50×white, then, since green ≤
                // red, 50×yellow (100−50) and 100×red (200−100). The first sample is then 50·1 +
                // 50·0.0001 + 100·0.1012 = 60.125.
                for (int j = 0; j < intensityArray.Length; j++)
                {
                    intensityArray[j] += blue * white[j];
                }

                if (green <= red)
                {
                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (green - blue) * yellow[j];
                    }

                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (red - green) * TORDARIX_SpectralColor.red[j];
                    }
                }
                else
                {
                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (red - blue) * yellow[j];
                    }

                    for (int j = 0; j < intensityArray.Length; j++)
                    {
                        intensityArray[j] += (green - red) * TORDARIX_SpectralColor.green[j];
                    }
                }
            }

            // The spectrum is labelled with the source channel values separated by spaces, for
            // example "200 100 50".
            TORDARIX_Spectrum returnSpectrum = new TORDARIX_Spectrum(inputColor.R + " " + inputColor.G + " " + inputColor.B);
            // do normalization here
            double[] waveArray = new double[20]; //10 sensory Curves * Independent +  Intensity

            // Scaling maps the highest sample to 100. Black is skipped because its maximum is 0,
            // which avoids a division by zero.
            if (bNormalize && intensityArray.Max() > 0)
            {
                double scaleF = (double)100 / intensityArray.Max();

                for (int j = 0; j < intensityArray.Length; j++)
                {
                    intensityArray[j] *= scaleF;
                }
            }

            // Interleaves the entries as [380, I0, 420, I1, …, 720, I9], the pair layout that
            // AddXyz and GetLuminousEfficacy read.
            int i = 0;
            for (int j = 0; j < intensityArray.Length; j++)
            {
                waveArray[i] = wavelengths[j];
                i++;
                waveArray[i] = intensityArray[j];
                i++;
            }

            returnSpectrum.WaveArray = waveArray;

            return returnSpectrum;
        }

        /// <summary>
        /// Makes a three-line spectrum whose intensities are the raw 0–255 channel values. It does
        /// no basis mixing and no normalisation.
        /// </summary>
        public static TORDARIX_Spectrum GetSpectrumFromColor2(Color inputColor)
        {
            //Continuous RGB:
            TORDARIX_Spectrum returnSpec = new TORDARIX_Spectrum(inputColor.R + " " + inputColor.G + " " + inputColor.B);
            // Blue, green and red sit at 445, 555 and 680 nm. All three lie inside the 380–780 nm
            // range that AddXyz accepts.
            double[] waveArray = {	445.00, inputColor.B,
											555.00, inputColor.G,
											680.00, inputColor.R};
            returnSpec.WaveArray = waveArray;
            return returnSpec;
        }

        /// <summary>
        /// Gives the colour of monochromatic light through the same gamut and normalisation steps
        /// as GetColorFromSpectrum, always in CIEsystem.
        /// </summary>
        public static Color GetColorFromSingleWavelength(double wavelength)
        {
            double r, g, b;

            double x = 0, y = 0, z = 0;
            // Wavelengths that round outside the table leave x=y=z=0. That gives r=g=b=0, which
            // passes the gamut check and is left unchanged by NormalizeRGB, so the result is
            // black.
            wavelengthToXyz(wavelength, ref x, ref y, ref z);

            r = g = b = 0.0;

            xyzToRgb(CIEsystem, x, y, z, ref r, ref g, ref b);

            if (!insideGamut(r, g, b))
            {
                constrainRgb(ref r, ref g, ref b);
            }

            NormalizeRGB(ref r, ref g, ref b);

            if (r >= 0 && r <= 255 && g >= 0 && g <= 255 && b >= 0 && b <= 255)
            {
                return Color.FromArgb(Convert.ToInt32(r), Convert.ToInt32(g), Convert.ToInt32(b));
            }
            else
            {
                return Color.White;
            }
        }

        /// <summary>
        /// Returns lumens per unit of the spectrum's RelativePower. A monochromatic spectrum is
        /// looked up directly in the 1 nm table. Other spectra are summed over their samples, and
        /// any sample outside 380–780 nm contributes nothing.
        /// </summary>
        public static double GetLuminousEfficacy(TORDARIX_Spectrum Spectrum)
        {
            double luminosity = 0;
            double lumWidth;
            double lumWidth2;

            if (Spectrum.SpectrumType == TORDARIX_Spectrum.eSpectrumType.monochromatic)
            {
                // Index 0 of the luminosity table is 380 nm, one entry per nanometre. A fractional
                // wavelength rounds to the nearest entry, so 555.4 uses index 175.
                double monoWave = Spectrum.GetSingleWaveLength();
                if ((monoWave < 380) || (monoWave > 780))
                {
                    return 0;
                }
                else
                {
                    return luminosityConstant * CIE1988LuminosityFunction[Convert.ToInt32(monoWave - 380)];
                }
            }
            else
            {
                // Each sample is weighted by half the distance to its previous neighbour plus half
                // the distance to its next one. For [500, 2, 510, 4, 520, 2] the widths are 5, 10
                // and 5, so luminosity = 683.002·(5·2·V(500) + 10·4·V(510) + 5·2·V(520)).
                for (int i = 0; i < Spectrum.WaveArray.Length; i = i + 2)
                {
                    if ((Spectrum.WaveArray[i] >= 380) && (Spectrum.WaveArray[i] <= 780))
                    {
                        // The first sample has no left neighbour, so only the right half-width
                        // counts.
                        if (i == 0)
                        {
                            lumWidth = 0;
                        }
                        else
                            lumWidth = Spectrum.WaveArray[i] - Spectrum.WaveArray[i - 2];

                        // The last pair has no right neighbour. The i+2 check also keeps the index
                        // inside the array.
                        if (i + 2 >= Spectrum.WaveArray.Length)
                        {
                            lumWidth2 = 0;
                        }
                        else
                            lumWidth2 = Spectrum.WaveArray[i + 2] - Spectrum.WaveArray[i];

                        // The neighbour distances use the raw wavelengths even when a neighbour
                        // lies outside 380–780 nm. Such a neighbour adds no term of its own but
                        // still widens the interval given to this sample.
                        luminosity += ((lumWidth + lumWidth2) / 2) * (Spectrum.WaveArray[i + 1] * luminosityConstant * CIE1988LuminosityFunction[Convert.ToInt32(Spectrum.WaveArray[i] - 380)]);
                    }
                }

                // The result depends on how RelativePower is set for this spectrum; this method
                // does not compute that value.
                return (luminosity / Spectrum.RelativePower);
            }
        }

        /// <summary>
        /// Converts chromaticity (xc, yc, zc) into linear RGB for colour system cs. It inverts the
        /// matrix of primary chromaticities and then rescales each row so that the white point
        /// gives equal channels.
        /// </summary>
        private static void xyzToRgb(TORDARIX_StandardColorSystem cs, double xc, double yc, double zc, ref double r, ref double g, ref double b)
        {
            double xr, yr, zr, xg, yg, zg, xb, yb, zb;
            double xw, yw, zw;
            double rx, ry, rz, gx, gy, gz, bx, by, bz;
            double rw, gw, bw;

            xr = cs.xRed;
            yr = cs.yRed;
            // Only x and y are stored for each primary. z follows from x + y + z = 1.
            zr = 1 - (xr + yr);
            xg = cs.xGreen;
            yg = cs.yGreen;
            zg = 1 - (xg + yg);
            xb = cs.xBlue;
            yb = cs.yBlue;
            zb = 1 - (xb + yb);
            xw = cs.xWhite;
            yw = cs.yWhite;
            zw = 1 - (xw + yw);

            // Each row is the cross product of the other two primaries, so it is orthogonal to
            // both. A pure green or blue chromaticity therefore yields r = 0, and likewise for the
            // other channels.
            rx = (yg * zb) - (yb * zg);
            ry = (xb * zg) - (xg * zb);
            rz = (xg * yb) - (xb * yg);
            gx = (yb * zr) - (yr * zb);
            gy = (xr * zb) - (xb * zr);
            gz = (xb * yr) - (xr * yb);
            bx = (yr * zg) - (yg * zr);
            by = (xg * zr) - (xr * zg);
            bz = (xr * yg) - (xg * yr);
            // The row's response to the white point is divided by yw. Dividing the row by that
            // value makes white map to r = g = b = yw. For CIEsystem that is 1/3 each, which
            // NormalizeRGB turns into (255, 255, 255).
            rw = ((rx * xw) + (ry * yw) + (rz * zw)) / yw;
            gw = ((gx * xw) + (gy * yw) + (gz * zw)) / yw;
            bw = ((bx * xw) + (by * yw) + (bz * zw)) / yw;
            rx = rx / rw;
            ry = ry / rw;
            rz = rz / rw;
            gx = gx / gw;
            gy = gy / gw;
            gz = gz / gw;
            bx = bx / bw;
            by = by / bw;
            bz = bz / bw;
            r = (rx * xc) + (ry * yc) + (rz * zc);
            g = (gx * xc) + (gy * yc) + (gz * zc);
            b = (bx * xc) + (by * yc) + (bz * zc);
        }

        /// <summary>
        /// Only checks the lower bound. Values above 1 are handled later by NormalizeRGB.
        /// </summary>
        private static bool insideGamut(double r, double g, double b)
        {
            return ((r >= 0) && (g >= 0) && (b >= 0));
        }

        /// <summary>
        /// Desaturates by adding the same amount of white to every channel, enough to raise the
        /// most negative channel to exactly 0. For example (−0.2, 0.5, 0.1) becomes (0, 0.7, 0.3).
        /// Returns 1 if it changed anything and 0 if all channels were already at least 0.
        /// </summary>
        private static int constrainRgb(ref double r, ref double g, ref double b)
        {
            double w;

            // This is the minimum of 0 and r, so w can never start out positive.
            w = 0.0d < r ? 0.0d : r;
            w = w < g ? w : g;
            w = w < b ? w : b;
            w = -w;
            if (w > 0)
            {
                r += w;
                g += w;
                b += w;
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Applies a display transfer curve to one linear channel value in place.
        /// </summary>
        private static void gammaCorrect(TORDARIX_StandardColorSystem cs, ref double c)
        {
            double gamma;

            gamma = cs.gamma;
            // Gamma 0 selects a two-piece curve: a straight line below 0.018, and 1.099·c^0.45 −
            // 0.099 above it. The slope of the line is chosen so that both pieces meet at 0.018.
            // Any other gamma uses c^(1/gamma).
            if (gamma == 0.0)
            {
                double cc = 0.018;

                if (c < cc)
                    c *= (1.099 * Math.Pow(cc, 0.45) - 0.099) / cc;
                else
                    c = 1.099 * Math.Pow(c, 0.45) - 0.099;
            }
            else
                c = Math.Pow(c, (1.0 / gamma));
        }
        /// <summary>
        /// Applies the same curve to each of the three channels in place.
        /// </summary>
        private static void ApplyGammaCorrection(TORDARIX_StandardColorSystem cs, ref double red, ref double green, ref double blue)
        {
            gammaCorrect(cs, ref red);
            gammaCorrect(cs, ref green);
            gammaCorrect(cs, ref blue);
        }

        /// <summary>
        /// Scales all channels by the same factor so the largest becomes 255. For example (0, 0.7,
        /// 0.3) becomes (0, 255, ≈109.3).
        /// </summary>
        private static void NormalizeRGB(ref double red, ref double green, ref double blue)
        {
            double max;

            max = (green > blue) ? green : blue;
            max = (red > max) ? red : max;

            // If the largest channel is at most 0, nothing is scaled, so black stays black and
            // there is no division by zero.
            if (max > 0)
            {
                red /= max;
                red *= 255;
                green /= max;
                green *= 255;
                blue /= max;
                blue *= 255;
            }
        }

        /// <summary>
        /// Sums the spectrum into tristimulus X, Y and Z, then divides each by their total. Only
        /// the chromaticity survives; absolute brightness is dropped.
        /// </summary>
        private static void spectrumToXyz(TORDARIX_Spectrum spc, ref double x, ref double y, ref double z)
        {
            double X = 0;
            double Y = 0;
            double Z = 0;
            double lambda;

            AddXyz(spc, ref X, ref Y, ref Z);

            lambda = X + Y + Z;

            x = X / lambda;
            y = Y / lambda;
            z = Z / lambda;
        }

        /// <summary>
        /// Turns absolute tristimulus values into a display colour in CIEsystem, through the same
        /// steps as GetColorFromSpectrum.
        /// </summary>
        internal static Color GetColorFromXyz(double X, double Y, double Z)
        {
            double lambda = X + Y + Z;
            double red = 0;
            double blue = 0;
            double green = 0;

            // The negated test also catches NaN, so a zero, negative or undefined total returns
            // white instead of dividing by it.
            if (!(lambda > 0))
                return Color.White;


            xyzToRgb(CIEsystem, X / lambda, Y / lambda, Z / lambda, ref red, ref green, ref blue);

            if (!insideGamut(red, green, blue))
            {
                constrainRgb(ref red, ref green, ref blue);
            }

            NormalizeRGB(ref red, ref green, ref blue);

            if (red >= 0 && red <= 255 && green >= 0 && green <= 255 && blue >= 0 && blue <= 255)
                return Color.FromArgb(Convert.ToInt32(red), Convert.ToInt32(green), Convert.ToInt32(blue));
            else
                return Color.White;
        }

        /// <summary>
        /// Adds to the caller's running X, Y and Z, so several spectra can be accumulated by
        /// passing the same variables. Samples with intensity ≤ 0, or outside 380–780 nm, are
        /// skipped. Each remaining sample adds its intensity times the colour-matching values at
        /// its wavelength.
        /// </summary>
        internal static void AddXyz(TORDARIX_Spectrum spc, ref double X, ref double Y, ref double Z)
        {
            double specVal;
            int iArrayIndex = 0;

            for (int j = 0; j < spc.WaveArray.Length; j = j + 2)
            {

                if ((spc.WaveArray[j + 1] > 0) && (spc.WaveArray[j] >= 380) && (spc.WaveArray[j] <= 780))
                {
                    specVal = spc.WaveArray[j + 1];
                    // A wavelength on the 5 nm grid reads its row directly. This branch is also
                    // what lets 780 nm use index 80 without reading a row beyond the end.
                    if ((spc.WaveArray[j] - 380) % 5 == 0)
                    {
                        iArrayIndex = Convert.ToInt32((spc.WaveArray[j] - 380) / 5);
                        X = X + (specVal * cieColorMatch[iArrayIndex, 0]);
                        Y = Y + (specVal * cieColorMatch[iArrayIndex, 1]);
                        Z = Z + (specVal * cieColorMatch[iArrayIndex, 2]);
                    }
                    else
                    {
                        // Off-grid wavelengths interpolate linearly between the two rows around
                        // them. For 532 nm the index is 30 (530 nm), and the weights are
                        // 385+150−532 = 3 and 532−530 = 2. That gives 0.6·row30 + 0.4·row31,
                        // multiplied by the intensity.
                        iArrayIndex = (int)Math.Floor((spc.WaveArray[j] - 380) / 5);
                        X = X + (specVal * ((cieColorMatch[iArrayIndex, 0] * ((iArrayIndex * 5) + 385 - spc.WaveArray[j]) + cieColorMatch[iArrayIndex + 1, 0] * (spc.WaveArray[j] - (iArrayIndex * 5 + 380))) / 5.0));
                        Y = Y + (specVal * ((cieColorMatch[iArrayIndex, 1] * ((iArrayIndex * 5) + 385 - spc.WaveArray[j]) + cieColorMatch[iArrayIndex + 1, 1] * (spc.WaveArray[j] - (iArrayIndex * 5 + 380))) / 5.0));
                        Z = Z + (specVal * ((cieColorMatch[iArrayIndex, 2] * ((iArrayIndex * 5) + 385 - spc.WaveArray[j]) + cieColorMatch[iArrayIndex + 1, 2] * (spc.WaveArray[j] - (iArrayIndex * 5 + 380))) / 5.0));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the chromaticity of a single wavelength from the nearest 5 nm row, with no
        /// interpolation.
        /// </summary>
        private static void wavelengthToXyz(double wavelength, ref double x, ref double y, ref double z)
        {
            double xcol, ycol, zcol;
            double labda;
            int iArrayIndex = 0;

            // Rounds to the nearest row, with halves going to even. For example 532 nm gives 30.4,
            // so row 30 (530 nm) is used. Only results from 0 to 80 index the table.
            iArrayIndex = Convert.ToInt32((wavelength - 380) / 5);

            if ((iArrayIndex >= 0) && (iArrayIndex <= 80))
            {
                xcol = cieColorMatch[iArrayIndex, 0];
                ycol = cieColorMatch[iArrayIndex, 1];
                zcol = cieColorMatch[iArrayIndex, 2];

                labda = xcol + ycol + zcol;

                x = xcol / labda;
                y = ycol / labda;
                z = zcol / labda;
            }
            else
                x = y = z = 0;
        }

        /// <summary>
        /// Samples colours every 5 nm from the rounded minimum up to and including the rounded
        /// maximum, when that lies on the step. For example 400–420 gives 5 colours and 400–418
        /// gives 4. If the minimum exceeds the maximum, the array is empty.
        /// </summary>
        public static Color[] GetWavelengthGradient(double MinWavelength, double MaxWavelength)
        {
            List<Color> colorList = new List<Color>();
            int wlMin = Convert.ToInt32(MinWavelength);
            int wlMax = Convert.ToInt32(MaxWavelength);

            // Each step goes through GetColorFromSingleWavelength, so wavelengths outside the
            // table give black entries.
            for (int wl = wlMin; wl <= wlMax; wl = wl + 5)
            {
                colorList.Add(GetColorFromSingleWavelength(wl));
            }

            return colorList.ToArray();
        }

        /// <summary>
        /// A colour system, described by the CIE xy chromaticities of its red, green and blue
        /// primaries and its white point, plus a gamma for gammaCorrect. A gamma of 0 selects the
        /// two-piece curve.
        /// </summary>
        public struct TORDARIX_StandardColorSystem
        {
            public string name;
            public double xRed;
            public double yRed;
            public double xGreen;
            public double yGreen;
            public double xBlue;
            public double yBlue;
            public double xWhite;
            public double yWhite;
            public double gamma;

            public TORDARIX_StandardColorSystem(string name, double xRed, double yRed, double xGreen, double yGreen, double xBlue, double yBlue, double xWhite, double yWhite, double gamma)
            {
                this.name = name;
                this.xRed = xRed;
                this.yRed = yRed;
                this.xGreen = xGreen;
                this.yGreen = yGreen;
                this.xBlue = xBlue;
                this.yBlue = yBlue;
                this.xWhite = xWhite;
                this.yWhite = yWhite;
                this.gamma = gamma;
            }
        }

        //Conversion definitions for CIE XYZ to RGB
        private static double[,] cieColorMatch = { { 0.001368, 3.9e-005, 0.00645 },
		    { 0.002236, 6.4e-005, 0.01055 },
		    { 0.004243, 0.00012, 0.02005 },
		    { 0.00765, 0.000217, 0.03621 },
		    { 0.01431, 0.000396, 0.06785 },
		    { 0.02319, 0.00064, 0.1102 },
		    { 0.04351, 0.00121, 0.2074 },
		    { 0.07763, 0.00218, 0.3713 },
		    { 0.13438, 0.004, 0.6456 },
		    { 0.21477, 0.0073, 1.03905 },
		    { 0.2839, 0.0116, 1.3856 },
		    { 0.3285, 0.01684, 1.62296 },
		    { 0.34828, 0.023, 1.74706 },
		    { 0.34806, 0.0298, 1.7826 },
		    { 0.3362, 0.038, 1.77211 },
		    { 0.3187, 0.048, 1.7441 },
		    { 0.2908, 0.06, 1.6692 },
		    { 0.2511, 0.0739, 1.5281 },
		    { 0.19536, 0.09098, 1.28764 },
		    { 0.1421, 0.1126, 1.0419 },
		    { 0.09564, 0.13902, 0.81295 },
		    { 0.05795, 0.1693, 0.6162 },
		    { 0.03201, 0.20802, 0.46518 },
		    { 0.0147, 0.2586, 0.3533 },
		    { 0.0049, 0.323, 0.272 },
		    { 0.0024, 0.4073, 0.2123 },
		    { 0.0093, 0.503, 0.1582 },
		    { 0.0291, 0.6082, 0.1117 },
		    { 0.06327, 0.71, 0.07825 },
		    { 0.1096, 0.7932, 0.05725 },
		    { 0.1655, 0.862, 0.04216 },
		    { 0.22575, 0.91485, 0.02984 },
		    { 0.2904, 0.954, 0.0203 },
		    { 0.3597, 0.9803, 0.0134 },
		    { 0.43345, 0.99495, 0.00875 },
		    { 0.51205, 1.0000, 0.00575 },
		    { 0.5945, 0.995, 0.0039 },
		    { 0.6784, 0.9786, 0.00275 },
		    { 0.7621, 0.952, 0.0021 },
		    { 0.8425, 0.9154, 0.0018 },
		    { 0.9163, 0.87, 0.00165 },
		    { 0.9786, 0.8163, 0.0014 },
		    { 1.0263, 0.757, 0.0011 },
		    { 1.0567, 0.6949, 0.0010 },
		    { 1.0622, 0.6310, 0.0008 },
		    { 1.0456, 0.5668, 0.0006 },
		    { 1.0026, 0.5030, 0.00034 },
		    { 0.9384, 0.4412, 0.00024 },
		    { 0.85445, 0.3810, 0.00019 },
		    { 0.7514, 0.3210, 0.00010 },
		    { 0.6424, 0.2650, 0.00005 },
		    { 0.5419, 0.2170, 0.00003 },
		    { 0.4479, 0.1750, 0.00002 },
		    { 0.3608, 0.1382, 0.00001 },
		    { 0.2835, 0.1070, 0.0 },
		    { 0.2187, 0.0816, 0.0 },
		    { 0.1649, 0.0610, 0.0 },
		    { 0.1212, 0.04458, 0.0 },
		    { 0.0874, 0.0320, 0.0 },
		    { 0.0636, 0.0232, 0.0 },
		    { 0.04677, 0.0170, 0.0 },
		    { 0.0329, 0.01192, 0.0 },
		    { 0.0227, 0.00821, 0.0 },
		    { 0.01584, 0.005723, 0.0 },
		    { 0.011359, 0.004102, 0.0 },
		    { 0.008111, 0.002929, 0.0 },
		    { 0.00579, 0.002091, 0.0 },
		    { 0.004109, 0.001484, 0.0 },
		    { 0.002899, 0.001047, 0.0 },
		    { 0.002049, 0.00074, 0.0 },
		    { 0.00144, 0.00052, 0.0 },
		    { 0.0010, 0.000361, 0.0 },
		    { 0.00069, 0.000249, 0.0 },
		    { 0.000476, 0.000172, 0.0 },
		    { 0.000332, 0.00012, 0.0 },
		    { 0.000235, 8.5e-005, 0.0 },
		    { 0.000166, 6.0e-005, 0.0 },
		    { 0.000117, 4.2e-005, 0.0 },
		    { 0.000083, 3.0e-005, 0.0 },
		    { 0.000059, 2.1e-005, 0.0 },
		    { 0.000042, 1.5e-005, 0.0 } };

        /// <summary>
        /// These values repeat the middle (Y) column of cieColorMatch, on the same 5 nm grid
        /// starting at 380 nm.
        /// </summary>
        private static double[] spectralLuminousEfficacyMatch = {
		    0.000039,
		    0.000064,
		    0.000120,
		    0.000217,
		    0.000396,
		    0.000640,
		    0.001210,
		    0.002180,
		    0.004000,
		    0.007300,
		    0.011600,
		    0.016840,
		    0.023000,
		    0.029800,
		    0.038000,
		    0.048000,
		    0.060000,
		    0.073900,
		    0.090980,
		    0.112600,
		    0.139020,
		    0.169300,
		    0.208020,
		    0.258600,
		    0.323000,
		    0.407300,
		    0.503000,
		    0.608200,
		    0.710000,
		    0.793200,
		    0.862000,
		    0.914850,
		    0.954000,
		    0.980300,
		    0.994950,
		    1.000000,
		    0.995000,
		    0.978600,
		    0.952000,
		    0.915400,
		    0.870000,
		    0.816300,
		    0.757000,
		    0.694900,
		    0.631000,
		    0.566800,
		    0.503000,
		    0.441200,
		    0.381000,
		    0.321000,
		    0.265000,
		    0.217000,
		    0.175000,
		    0.138200,
		    0.107000,
		    0.081600,
		    0.061000,
		    0.044580,
		    0.032000,
		    0.023200,
		    0.017000,
		    0.011920,
		    0.008210,
		    0.005723,
		    0.004102,
		    0.002929,
		    0.002091,
		    0.001484,
		    0.001047,
		    0.000740,
		    0.000520,
		    0.000361,
		    0.000249,
		    0.000172,
		    0.000120,
		    0.000085,
		    0.000060,
		    0.000042,
		    0.000030,
		    0.000021,
		    0.000015 };

        /// <summary>
        /// The ten sample wavelengths in nanometres used by GetSpectrumFromColor. Each basis curve
        /// below gives one relative intensity per entry, in the same order.
        /// </summary>
        private static double[] wavelengths = { 380, 420, 455, 495, 530, 570, 605, 645, 680, 720 };
        /// <summary>
        /// Basis curves on a 0–1 scale. GetSpectrumFromColor weights them by channel differences,
        /// so their shapes fix the spectrum produced for every RGB input.
        /// </summary>
        private static double[] white = { 1, 1, 0.9999, 0.9993, 0.9992, 0.9998, 1, 1, 1, 1 };
        private static double[] red = { 0.1012, 0.0515, 0, 0, 0, 0, 0.8325, 1, 1, 1 };
        private static double[] green = { 0, 0, 0.0273, 0.7937, 1, 0.9418, 0.1719, 0, 0, 0.0025 };
        private static double[] blue = { 1, 1, 0.8916, 0.3323, 0, 0, 0.0003, 0.0369, 0.0483, 0.0496 };
        private static double[] cyan = { 0.9710, 0.9426, 1.0000, 1.0000, 1.0000, 1.0000, 0.1564, 0.0000, 0.0000, 0.0000 };
        private static double[] magenta = { 1.0000, 1.0000, 0.9685, 0.2229, 0.0000, 0.0458, 0.8369, 1.0000, 1.0000, 0.9959 };
        private static double[] yellow = { 0.0001, 0.0000, 0.1088, 0.6651, 1.0000, 1.0000, 0.9996, 0.9586, 0.9685, 0.9840 };

        //Sets
        public static TORDARIX_StandardColorSystem NTSCsystem = new TORDARIX_StandardColorSystem("NTSC", 0.67, 0.33, 0.21, 0.71, 0.14, 0.08, 0.3101, 0.3162, 0.0);
        public static TORDARIX_StandardColorSystem EBUsystem = new TORDARIX_StandardColorSystem("EBU (PAL/SECAM)", 0.64, 0.33, 0.29, 0.60, 0.15, 0.06, 0.3127, 0.3291, 0.0);
        public static TORDARIX_StandardColorSystem SMPTEsystem = new TORDARIX_StandardColorSystem("SMPTE", 0.630, 0.340, 0.310, 0.595, 0.155, 0.070, 0.3127, 0.3291, 0.0);
        public static TORDARIX_StandardColorSystem HDTVsystem = new TORDARIX_StandardColorSystem("HDTV", 0.67, 0.33, 0.21, 0.71, 0.15, 0.06, 0.3127, 0.3291, 0.0);
        /// <summary>
        /// The default system for every conversion here that takes no colour system. Its
        /// equal-energy white means a flat spectrum maps close to (255, 255, 255).
        /// </summary>
        public static TORDARIX_StandardColorSystem CIEsystem = new TORDARIX_StandardColorSystem("CIE", 0.7355, 0.2645, 0.2658, 0.7243, 0.1669, 0.0085, 0.33333333, 0.33333333, 0.0);
        public static TORDARIX_StandardColorSystem Rec709system = new TORDARIX_StandardColorSystem("CIE REC 709", 0.64, 0.33, 0.30, 0.60, 0.15, 0.06, 0.3127, 0.3291, 0.0);

        //Luminosity Functions
        internal static double[] CIE1988LuminosityFunction = { 0.0002,
0.000228,
0.000261,
0.000299,
0.000344,
0.000396,
0.000455,
0.000525,
0.000604,
0.000696,
0.0008,
0.000916,
0.00105,
0.0012,
0.00136,
0.00155,
0.00175,
0.00188,
0.00223,
0.0025,
0.0028,
0.00312,
0.00346,
0.00383,
0.00423,
0.00466,
0.00512,
0.00562,
0.00617,
0.00676,
0.0074,
0.00815,
0.00896,
0.00983,
0.0108,
0.0118,
0.0128,
0.014,
0.0151,
0.0163,
0.0175,
0.0186,
0.0196,
0.0207,
0.0217,
0.0227,
0.0236,
0.0246,
0.0255,
0.0264,
0.0273,
0.0283,
0.0294,
0.0304,
0.0315,
0.0326,
0.0337,
0.0347,
0.0358,
0.0369,
0.0379,
0.0388,
0.0398,
0.0406,
0.0415,
0.0424,
0.0433,
0.0441,
0.045,
0.0459,
0.0468,
0.0477,
0.0487,
0.0498,
0.0509,
0.0521,
0.0534,
0.0549,
0.0564,
0.0581,
0.06,
0.0626,
0.0653,
0.068,
0.0709,
0.0739,
0.077,
0.0803,
0.0837,
0.0872,
0.091,
0.0949,
0.099,
0.104,
0.108,
0.113,
0.118,
0.123,
0.128,
0.133,
0.139,
0.145,
0.15,
0.156,
0.163,
0.169,
0.176,
0.184,
0.191,
0.199,
0.208,
0.217,
0.227,
0.237,
0.247,
0.259,
0.27,
0.28229,
0.29505,
0.30857,
0.323,
0.3384,
0.35468,
0.37169,
0.38928,
0.4073,
0.42562,
0.4443,
0.46339,
0.48293,
0.503,
0.52356,
0.54451,
0.56569,
0.58696,
0.6082,
0.62934,
0.6503,
0.67087,
0.69084,
0.71,
0.72818,
0.74546,
0.76196,
0.77783,
0.7932,
0.80811,
0.82249,
0.8363,
0.84949,
0.862,
0.87381,
0.88496,
0.89549,
0.90544,
0.91485,
0.92373,
0.93209,
0.93992,
0.94722,
0.954,
0.96025,
0.966,
0.97126,
0.97602,
0.9803,
0.98409,
0.98748,
0.99031,
0.99281,
0.99495,
0.99671,
0.99809,
0.99911,
0.99974,
1,
0.99985,
0.9993,
0.99832,
0.99689,
0.995,
0.9926,
0.98974,
0.98644,
0.98272,
0.9786,
0.97408,
0.96917,
0.96385,
0.95813,
0.952,
0.94545,
0.93849,
0.93116,
0.92345,
0.9154,
0.907,
0.89827,
0.8892,
0.87978,
0.87,
0.85986,
0.84939,
0.83862,
0.82758,
0.8163,
0.80479,
0.79308,
0.78119,
0.76915,
0.757,
0.74475,
0.73242,
0.72,
0.70749,
0.6949,
0.68221,
0.66947,
0.65674,
0.64384,
0.631,
0.61815,
0.60531,
0.59247,
0.57963,
0.5668,
0.55396,
0.54113,
0.52835,
0.51563,
0.503,
0.49046,
0.47803,
0.46567,
0.4534,
0.4412,
0.42908,
0.41703,
0.40503,
0.39303,
0.381,
0.36891,
0.35682,
0.34477,
0.33281,
0.32,
0.30933,
0.29785,
0.28659,
0.27562,
0.265,
0.25476,
0.24488,
0.23533,
0.22605,
0.217,
0.20816,
0.19954,
0.19115,
0.18297,
0.175,
0.16722,
0.15964,
0.15227,
0.14512,
0.1382,
0.1315,
0.12502,
0.11877,
0.11276,
0.107,
0.10147,
0.0962,
0.0911,
0.0863,
0.0816,
0.0771,
0.0728,
0.0687,
0.0648,
0.061,
0.0574,
0.054,
0.0507,
0.0475,
0.0446,
0.0418,
0.0391,
0.0366,
0.0342,
0.032,
0.03,
0.0281,
0.0263,
0.0247,
0.0232,
0.0218,
0.0205,
0.0193,
0.0181,
0.017,
0.0159,
0.0148,
0.0138,
0.0128,
0.0119,
0.0111,
0.0103,
0.00953,
0.00885,
0.00821,
0.00762,
0.00709,
0.00659,
0.00614,
0.00572,
0.00534,
0.005,
0.00468,
0.00438,
0.0041,
0.00384,
0.00359,
0.00335,
0.00313,
0.00293,
0.00274,
0.00256,
0.00239,
0.00224,
0.00209,
0.00195,
0.00182,
0.0017,
0.00159,
0.00148,
0.00138,
0.00129,
0.0012,
0.00112,
0.00105,
0.000977,
0.000911,
0.00085,
0.000793,
0.00074,
0.00069,
0.000643,
0.000599,
0.000558,
0.00052,
0.000484,
0.00045,
0.000418,
0.000389,
0.000361,
0.000335,
0.000311,
0.000289,
0.000268,
0.000249,
0.000231,
0.000215,
0.000199,
0.000185,
0.000172,
0.000151,
0.000149,
0.000138,
0.000129,
0.00012,
0.000112,
0.000104,
0.0000973,
0.0000908,
0.0000848,
0.0000791,
0.0000739,
0.0000689,
0.0000643,
0.00006,
0.000056,
0.0000522,
0.0000487,
0.0000454,
0.0000424,
0.0000396,
0.0000369,
0.0000345,
0.0000321,
0.00003,
0.000028,
0.0000261,
0.0000244,
0.0000227,
0.0000212,
0.0000198,
0.0000185,
0.0000172,
0.0000161,
0.000015 };
    }
}
