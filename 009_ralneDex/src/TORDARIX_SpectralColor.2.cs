/*
 * Converts between light spectra and display colors, and weights spectra by a luminosity table. A
 * spectrum's WaveArray is a flat list of pairs, with a wavelength in nm at each even index and its
 * power at the next odd index. GetColorFromSpectrum integrates those pairs against a 5 nm
 * color-matching table to get chromaticity, then maps it to RGB through a color system's primaries
 * and white point. It adds white to lift negative channels and scales the result so the largest
 * channel is 255. GetSpectrumFromColor goes the other way, splitting an RGB color into white plus
 * two basis curves sampled at ten fixed wavelengths. GetLuminousEfficacy weights the pairs by a 1
 * nm luminosity table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace ralneDex
{
	public static class TORDARIX_SpectralColor
    {
        #region Constants and Vectors

        private const double luminosityConstant = 683.002;

        private static Dictionary<double, double> waves;

        /// <summary>
        /// There are 81 rows of X, Y, Z weights. Row i is for 380 + 5i nm, so the rows cover 380 to
        /// 780 nm. spectrumToXyz and wavelengthToXyz index the table by (wavelength - 380) / 5.
        /// </summary>
        private static double[,] cieColorMatch = new double[,]
		{ 
				{0.001368, 0.000039, 0.006450},
				{0.002236, 0.000064, 0.010550},
				{0.004243, 0.000120, 0.020050},
				{0.007650, 0.000217, 0.036210},
				{0.014310, 0.000396, 0.067850},
				{0.023190, 0.000640, 0.110200},
				{0.043510, 0.001210, 0.207400},
				{0.077630, 0.002180, 0.371300},
				{0.134380, 0.004000, 0.645600},
				{0.214770, 0.007300, 1.039050},
				{0.283900, 0.011600, 1.385600},
				{0.328500, 0.016840, 1.622960},
				{0.348280, 0.023000, 1.747060},
				{0.348060, 0.029800, 1.782600},
				{0.336200, 0.038000, 1.772110},
				{0.318700, 0.048000, 1.744100},
				{0.290800, 0.060000, 1.669200},
				{0.251100, 0.073900, 1.528100},
				{0.195360, 0.090980, 1.287640},
				{0.142100, 0.112600, 1.041900},
				{0.095640, 0.139020, 0.812950},
				{0.057950, 0.169300, 0.616200},
				{0.032010, 0.208020, 0.465180},
				{0.014700, 0.258600, 0.353300},
				{0.004900, 0.323000, 0.272000},
				{0.002400, 0.407300, 0.212300},
				{0.009300, 0.503000, 0.158200},
				{0.029100, 0.608200, 0.111700},
				{0.063270, 0.710000, 0.078250},
				{0.109600, 0.793200, 0.057250},
				{0.165500, 0.862000, 0.042160},
				{0.225750, 0.914850, 0.029840},
				{0.290400, 0.954000, 0.020300},
				{0.359700, 0.980300, 0.013400},
				{0.433450, 0.994950, 0.008750},
				{0.512050, 1.000000, 0.005750},
				{0.594500, 0.995000, 0.003900},
				{0.678400, 0.978600, 0.002750},
				{0.762100, 0.952000, 0.002100},
				{0.842500, 0.915400, 0.001800},
				{0.916300, 0.870000, 0.001650},
				{0.978600, 0.816300, 0.001400},
				{1.026300, 0.757000, 0.001100},
				{1.056700, 0.694900, 0.001000},
				{1.062200, 0.631000, 0.000800},
				{1.045600, 0.566800, 0.000600},
				{1.002600, 0.503000, 0.000340},
				{0.938400, 0.441200, 0.000240},
				{0.854450, 0.381000, 0.000190},
				{0.751400, 0.321000, 0.000100},
				{0.642400, 0.265000, 0.000050},
				{0.541900, 0.217000, 0.000030},
				{0.447900, 0.175000, 0.000020},
				{0.360800, 0.138200, 0.000010},
				{0.283500, 0.107000, 0.000000},
				{0.218700, 0.081600, 0.000000},
				{0.164900, 0.061000, 0.000000},
				{0.121200, 0.044580, 0.000000},
				{0.087400, 0.032000, 0.000000},
				{0.063600, 0.023200, 0.000000},
				{0.046770, 0.017000, 0.000000},
				{0.032900, 0.011920, 0.000000},
				{0.022700, 0.008210, 0.000000},
				{0.015840, 0.005723, 0.000000},
				{0.011359, 0.004102, 0.000000},
				{0.008111, 0.002929, 0.000000},
				{0.005790, 0.002091, 0.000000},
				{0.004109, 0.001484, 0.000000},
				{0.002899, 0.001047, 0.000000},
				{0.002049, 0.000740, 0.000000},
				{0.001440, 0.000520, 0.000000},
				{0.001000, 0.000361, 0.000000},
				{0.000690, 0.000249, 0.000000},
				{0.000476, 0.000172, 0.000000},
				{0.000332, 0.000120, 0.000000},
				{0.000235, 0.000085, 0.000000},
				{0.000166, 0.000060, 0.000000},
				{0.000117, 0.000042, 0.000000},
				{0.000083, 0.000030, 0.000000},
				{0.000059, 0.000021, 0.000000},
				{0.000042, 0.000015, 0.000000}
		};

                /// <summary>
                /// These 81 values match the Y column of cieColorMatch, one per 5 nm row.
                /// </summary>
                private static double[] spectralLuminousEfficacyMatch = new double[]{
                0.000039, 0.000064, 0.00012, 0.000217, 0.000396, 0.00064, 0.00121, 0.00218,
                0.004, 0.0073, 0.0116, 0.01684, 0.023, 0.0298, 0.038, 0.048,
                0.06, 0.0739, 0.09098, 0.1126, 0.13902, 0.1693, 0.20802, 0.2586,
                0.323, 0.4073, 0.503, 0.6082, 0.71, 0.7932, 0.862, 0.91485, 0.954, 0.9803, 0.99495,
                1, 0.995, 0.9786, 0.952, 0.9154, 0.87, 0.8163, 0.757, 0.6949, 0.631,
                0.5668, 0.503, 0.4412, 0.381, 0.321, 0.265, 0.217, 0.175, 0.1382, 0.107,
                0.0816, 0.061, 0.04458, 0.032, 0.0232, 0.017, 0.01192, 0.00821, 0.005723,
                0.004102, 0.002929, 0.002091, 0.001484, 0.001047, 0.00074, 0.00052,
                0.000361, 0.000249, 0.000172, 0.00012, 0.000085, 0.00006, 0.000042, 0.00003, 0.000021, 0.000015
                };

        #region Luminosity function

        /// <summary>
        /// There are 401 entries at 1 nm steps. Entry k is for 380 + k nm, and GetLuminousEfficacy
        /// reads it at the rounded value of wavelength - 380.
        /// </summary>
        internal static double[] CIE1988LuminosityFunction = new double[]{
                0.000200, 0.000228, 0.000261, 0.000299, 0.000344, 0.000396, 0.000455, 0.000525, 0.000604, 0.000696, 
                0.000800, 0.000916, 0.001050, 0.001200, 0.001360, 0.001550, 0.001750, 0.001880, 0.002230, 0.002500, 
                0.002800, 0.003120, 0.003460, 0.003830, 0.004230, 0.004660, 0.005120, 0.005620, 0.006170, 0.006760, 
                0.007400, 0.008150, 0.008960, 0.009830, 0.010800, 0.011800, 0.012800, 0.014000, 0.015100, 0.016300, 
                0.017500, 0.018600, 0.019600, 0.020700, 0.021700, 0.022700, 0.023600, 0.024600, 0.025500, 0.026400, 
                0.027300, 0.028300, 0.029400, 0.030400, 0.031500, 0.032600, 0.033700, 0.034700, 0.035800, 0.036900, 
                0.037900, 0.038800, 0.039800, 0.040600, 0.041500, 0.042400, 0.043300, 0.044100, 0.045000, 0.045900, 
                0.046800, 0.047700, 0.048700, 0.049800, 0.050900, 0.052100, 0.053400, 0.054900, 0.056400, 0.058100, 
                0.060000, 0.062600, 0.065300, 0.068000, 0.070900, 0.073900, 0.077000, 0.080300, 0.083700, 0.087200, 
                0.091000, 0.094900, 0.099000, 0.104000, 0.108000, 0.113000, 0.118000, 0.123000, 0.128000, 0.133000, 
                0.139000, 0.145000, 0.150000, 0.156000, 0.163000, 0.169000, 0.176000, 0.184000, 0.191000, 0.199000, 
                0.208000, 0.217000, 0.227000, 0.237000, 0.247000, 0.259000, 0.270000, 0.282290, 0.295050, 0.308570, 
                0.323000, 0.338400, 0.354680, 0.371690, 0.389280, 0.407300, 0.425620, 0.444300, 0.463390, 0.482930, 
                0.503000, 0.523560, 0.544510, 0.565690, 0.586960, 0.608200, 0.629340, 0.650300, 0.670870, 0.690840, 
                0.710000, 0.728180, 0.745460, 0.761960, 0.777830, 0.793200, 0.808110, 0.822490, 0.836300, 0.849490, 
                0.862000, 0.873810, 0.884960, 0.895490, 0.905440, 0.914850, 0.923730, 0.932090, 0.939920, 0.947220, 
                0.954000, 0.960250, 0.966000, 0.971260, 0.976020, 0.980300, 0.984090, 0.987480, 0.990310, 0.992810, 
                0.994950, 0.996710, 0.998090, 0.999110, 0.999740, 1.000000, 0.999850, 0.999300, 0.998320, 0.996890, 
                0.995000, 0.992600, 0.989740, 0.986440, 0.982720, 0.978600, 0.974080, 0.969170, 0.963850, 0.958130, 
                0.952000, 0.945450, 0.938490, 0.931160, 0.923450, 0.915400, 0.907000, 0.898270, 0.889200, 0.879780, 
                0.870000, 0.859860, 0.849390, 0.838620, 0.827580, 0.816300, 0.804790, 0.793080, 0.781190, 0.769150, 
                0.757000, 0.744750, 0.732420, 0.720000, 0.707490, 0.694900, 0.682210, 0.669470, 0.656740, 0.643840, 
                0.631000, 0.618150, 0.605310, 0.592470, 0.579630, 0.566800, 0.553960, 0.541130, 0.528350, 0.515630, 
                0.503000, 0.490460, 0.478030, 0.465670, 0.453400, 0.441200, 0.429080, 0.417030, 0.405030, 0.393030, 
                0.381000, 0.368910, 0.356820, 0.344770, 0.332810, 0.320000, 0.309330, 0.297850, 0.286590, 0.275620, 
                0.265000, 0.254760, 0.244880, 0.235330, 0.226050, 0.217000, 0.208160, 0.199540, 0.191150, 0.182970, 
                0.175000, 0.167220, 0.159640, 0.152270, 0.145120, 0.138200, 0.131500, 0.125020, 0.118770, 0.112760, 
                0.107000, 0.101470, 0.096200, 0.091100, 0.086300, 0.081600, 0.077100, 0.072800, 0.068700, 0.064800, 
                0.061000, 0.057400, 0.054000, 0.050700, 0.047500, 0.044600, 0.041800, 0.039100, 0.036600, 0.034200, 
                0.032000, 0.030000, 0.028100, 0.026300, 0.024700, 0.023200, 0.021800, 0.020500, 0.019300, 0.018100, 
                0.017000, 0.015900, 0.014800, 0.013800, 0.012800, 0.011900, 0.011100, 0.010300, 0.009530, 0.008850, 
                0.008210, 0.007620, 0.007090, 0.006590, 0.006140, 0.005720, 0.005340, 0.005000, 0.004680, 0.004380, 
                0.004100, 0.003840, 0.003590, 0.003350, 0.003130, 0.002930, 0.002740, 0.002560, 0.002390, 0.002240, 
                0.002090, 0.001950, 0.001820, 0.001700, 0.001590, 0.001480, 0.001380, 0.001290, 0.001200, 0.001120, 
                0.001050, 0.000977, 0.000911, 0.000850, 0.000793, 0.000740, 0.000690, 0.000643, 0.000599, 0.000558, 
                0.000520, 0.000484, 0.000450, 0.000418, 0.000389, 0.000361, 0.000335, 0.000311, 0.000289, 0.000268, 
                0.000249, 0.000231, 0.000215, 0.000199, 0.000185, 0.000172, 0.000151, 0.000149, 0.000138, 0.000129, 
                0.000120, 0.000112, 0.000104, 0.0000973, 0.0000908, 0.0000848, 0.0000791, 0.0000739, 0.0000689, 0.0000643, 
                0.0000600, 0.0000560, 0.0000522, 0.0000487, 0.0000454, 0.0000424, 0.0000396, 0.0000369, 0.0000345, 0.0000321, 
                0.0000300, 0.0000280, 0.0000261, 0.0000244, 0.0000227, 0.0000212, 0.0000198, 0.0000185, 0.0000172, 0.0000161, 
                0.000015};

                #endregion

                /// <summary>
                /// These are the ten sample wavelengths in nm that GetSpectrumFromColor pairs with
                /// its ten output powers. Every basis curve below is indexed in step with this
                /// array.
                /// </summary>
                private static double[] wavelengths = new double[] { 380.0, 420.0, 455.0, 495.0, 530.0, 570.0, 605.0, 645.0, 680.0, 720.0 };
		/// <summary>
		/// Each basis curve gives a relative power at the same ten wavelengths.
		/// GetSpectrumFromColor adds white scaled by the smallest channel plus at most two of the
		/// other six curves.
		/// </summary>
		private static double[] white = new double[] { 1.0000, 1.0000, 0.9999, 0.9993, 0.9992, 0.9998, 1.0000, 1.0000, 1.0000, 1.0000 };
		private static double[] red = new double[] { 0.1012, 0.0515, 0, 0, 0, 0, 0.8325, 1.0000, 1.0000, 1.0000 };
		private static double[] green = new double[] { 0, 0, 0.0273, 0.7937, 1.0000, 0.9418, 0.1719, 0, 0, 0.0025 };
		private static double[] blue = new double[] { 1.0000, 1.0000, 0.8916, 0.3323, 0, 0, 0.0003, 0.0369, 0.0483, 0.0496 };
		private static double[] cyan = new double[] { 0.9710, 0.9426, 1.0000, 1.0000, 1.0000, 1.0000, 0.1564, 0, 0, 0 };
		private static double[] magenta = new double[] { 1.0000, 1.0000, 0.9685, 0.2229, 0, 0.0458, 0.8369, 1.0000, 1.0000, 0.9959 };
		private static double[] yellow = new double[] { 0.0001, 0, 0.1088, 0.6651, 1.0000, 1.0000, 0.9996, 0.9586, 0.9685, 0.9840 };

        #endregion

        #region Public methods

        /// <summary>
        /// Uses CIEsystem, whose white point is at x = y = 1/3.
        /// </summary>
        public static Color GetColorFromSpectrum(OpticData.TORDARIX_Spectrum argSpectrum) { return GetColorFromSpectrum(argSpectrum, CIEsystem); }

        public static Color GetColorFromSpectrum(OpticData.TORDARIX_Spectrum argSpectrum, TORDARIX_StandardColorSystem argColorSystem)
        {
            // spectrumToXyz fills x, y and z with chromaticity coordinates that sum to 1, not
            // absolute tristimulus values. The spectrum's overall power therefore does not affect
            // the color.
            double x = 0;
            double y = 0;
            double z = 0;
            double r = 0;
            double g = 0;
            double b = 0;
            //'convert spectral wavelengths to XYZ
            spectrumToXyz(argSpectrum, ref x, ref y, ref z);
            //'convert XYZ to RGB
            xyzToRgb(argColorSystem, x, y, z, ref r, ref g, ref b);
            //'maintain relative chromaticity
            if (!insideGamut(r, g, b))
            {
                // All three channels get the same amount of white, so only the negative channel is
                // lifted to zero while the gaps between channels are kept.
                constrainRgb(ref r, ref g, ref b);
            }

            // After this step, the largest channel is 255 and the others keep their ratios to it.
            NormalizeRGB(ref r, ref g, ref b);

            // If the spectrum has no positive power between 380 and 780 nm, spectrumToXyz divides
            // zero by zero and the channels are NaN. Every comparison is then false, and
            // Color.White is returned. Convert.ToInt32 rounds the in-range values to the nearest
            // integer.
            if (r >= 0x0 && g >= 0x0 && b >= 0x0 && r <= 255 && g <= 255 && b <= 255)
                return Color.FromArgb(Convert.ToInt32(r), Convert.ToInt32(g), Convert.ToInt32(b));
            else
                return Color.White;

        }

        /// <summary>
        /// The smallest channel becomes white. The gap from the smallest to the middle channel is
        /// weighted onto a secondary curve (cyan, magenta or yellow), and the gap from the middle
        /// to the largest onto a primary curve. Example: R=200, G=50, B=100 takes the G-smallest
        /// branch with R &gt; B. That gives 50 × white, plus (100 − 50) × magenta, plus (200 − 100)
        /// × red. At 680 nm all three curves are 1, so the power there is 200. At 530 nm it is 50 ×
        /// 0.9992 = 49.96.
        /// </summary>
        public static OpticData.TORDARIX_Spectrum GetSpectrumFromColor(Color inputColor, bool bNormalize = false)
        {
            //input RGB is between 0 and 255
            double inputR = inputColor.R;
            double inputG = inputColor.G;
            double inputB = inputColor.B;

            // All ten entries start at zero, and each branch accumulates into them with +=. One of
            // the three branch conditions always holds, because some channel is the smallest. On
            // ties the earlier branch wins: gray input takes the first branch, where both gap
            // weights are zero.
            double[] outputPower = new double[10];

            int i;
            if (inputR <= inputG && inputR <= inputB)
            {
                for (i = 0; i < outputPower.Length; i++)
                {
                    outputPower[i] += inputR * white[i];
                }

                if (inputG <= inputB)
                {
                    for (i = 0; i < outputPower.Length; i++)
                    {
                        outputPower[i] += (inputG - inputR) * cyan[i];
                    }
                    for (i = 0; i < outputPower.Length; i++)
                    {
                        outputPower[i] += (inputB - inputG) * blue[i];
                    }
                }
                else
                {
                    for (i = 0; i < outputPower.Length; i++)
                        outputPower[i] += (inputB - inputR) * cyan[i];
                    for (i = 0; i < outputPower.Length; i++)
                        outputPower[i] += (inputG - inputB) * green[i];
                }
            }
            else if (inputG <= inputR && inputG <= inputB)
            {
                for (i = 0; i < outputPower.Length; i++)
                    outputPower[i] += inputG * white[i];
                if (inputR <= inputB)
                {
                    for (i = 0; i < outputPower.Length; i++)
                        outputPower[i] +=  (inputR - inputG) * magenta[i];
                    for (i = 0; i < outputPower.Length; i++)
                        outputPower[i] +=  (inputB - inputR) * blue[i];
                }
                else
                {
                    for (i = 0; i < outputPower.Length; i++)
                        outputPower[i] += (inputB - inputG) * magenta[i];
                    for (i = 0; i < outputPower.Length; i++)
                        outputPower[i] +=  (inputR - inputB) * red[i];
                }

            }
            else if (inputB <= inputR && inputB <= inputG)
            {
                for (i = 0; i < outputPower.Length; i++)
                    outputPower[i] += inputB * white[i];
                if (inputG <= inputR)
                {
                    for (i = 0; i < outputPower.Length; i++)
                        outputPower[i] += (inputG - inputB) * yellow[i];
                    for (i = 0; i < outputPower.Length; i++)
                        outputPower[i] +=  (inputR - inputG) * red[i];
                }
                else
                {
                    for (i = 0; i < outputPower.Length; i++)
                        outputPower[i] += (inputR - inputB) * yellow[i];
                    for (i = 0; i < outputPower.Length; i++)
                        outputPower[i] +=  (inputG - inputR) * green[i];
                }
            }

            // The constructor receives the channels as a space-separated string, for example "200
            // 50 100".
            OpticData.TORDARIX_Spectrum returnValue = new OpticData.TORDARIX_Spectrum(inputColor.R + " " + inputColor.G + " " + inputColor.B);
            // Twenty slots hold ten interleaved wavelength/power pairs.
            double[] waveArray = new double[20];

            // This scales the strongest band to 100. For example, a maximum of 200 gives a factor
            // of 0.5. The Max() > 0 check skips black input, where every power is zero and the
            // factor would be a division by zero.
            if (bNormalize && outputPower.Max() > 0)
            {
                // normalize
                var factor = 100 / outputPower.Max();
                for (i = 0; i < outputPower.Length; i++)
                    outputPower[i] *= factor;
            }

            // iter advances two slots per band, putting the wavelength at 2i and the power at 2i +
            // 1.
            int iter = 0;
            for (i = 0; i < outputPower.Length; i++)
            {
                waveArray[iter] = wavelengths[i];
                iter++;
                waveArray[iter] = outputPower[i];
                iter++;
            }

            returnValue.WaveArray = waveArray;
            return returnValue;
        }

        //Super duper naive replacement
        public static OpticData.TORDARIX_Spectrum GetSpectrumFromColor2(Color inputColor)
        {


            // Makes a three-pair spectrum by placing the blue, green and red channel values
            // directly as powers at 445, 555 and 680 nm, with no basis mixing or normalization.
            OpticData.TORDARIX_Spectrum returnValue = new OpticData.TORDARIX_Spectrum(inputColor.R + " " + inputColor.G + " " + inputColor.B);
            double[] waveArray = new double[6];
            waveArray[0] = 445; waveArray[1] = inputColor.B;
            waveArray[2] = 555; waveArray[3] = inputColor.G;
            waveArray[4] = 680; waveArray[5] = inputColor.R;
            returnValue.WaveArray = waveArray;

            return returnValue;
        }

        /// <summary>
        /// Follows the same pipeline as GetColorFromSpectrum, but for a single wavelength, using
        /// the nearest 5 nm table row and the CIE system.
        /// </summary>
        public static Color GetColorFromSingleWavelength(double wavelength)
        {
            double x = 0;
            double y = 0;
            double z = 0;
            double r = 0;
            double g = 0;
            double b = 0;
            //'convert wavelength to XYZ
            wavelengthToXyz(wavelength, ref x, ref y, ref z);
            //'convert XYZ to RGB
            xyzToRgb(CIEsystem, x, y, z, ref r, ref g, ref b);
            //'maintain relative chromaticity
            if (!insideGamut(r, g, b))
                constrainRgb(ref r, ref g, ref b);

            NormalizeRGB(ref r, ref g, ref b);

            // Outside 380–780 nm, wavelengthToXyz returns zeros. That gives r = g = b = 0, which
            // is inside the gamut and left unscaled by NormalizeRGB, so the result is black, not
            // white.
            if (r >= 0x0 && g >= 0x0 && b >= 0x0 && r <= 255 && g <= 255 && b <= 255)
                return Color.FromArgb(Convert.ToInt32(r), Convert.ToInt32(g), Convert.ToInt32(b));
            else
                return Color.White;

        }

        /// <summary>
        /// A monochromatic spectrum reads one table entry; any other spectrum sums a weighted
        /// contribution from each pair. The gaps between neighboring wavelengths are plain
        /// differences, so the pairs are expected in ascending wavelength order to give positive
        /// weights.
        /// </summary>
        public static double GetLuminousEfficacy(OpticData.TORDARIX_Spectrum Spectrum)
        {
            double luminousEfficacy = 0;
            // cute holds the gap to the previous wavelength and cute2 the gap to the next. Each is
            // zero at the matching end of the array.
            double cute = 0;
            double cute2 = 0;

            if (Spectrum.SpectrumType == OpticData.TORDARIX_Spectrum.eSpectrumType.monochromatic)
            {
                double lambda = Spectrum.GetSingleWaveLength();
                // Inside the range, lambda − 380 rounds to an index from 0 to 400, which matches
                // the table's 401 entries. For example, 555 nm reads index 175, which holds 1.0,
                // so the result is 683.002.
                if (lambda < 380 || lambda > 780) return 0;
                else return (683.002) * CIE1988LuminosityFunction[Convert.ToInt32(lambda - 380)];
            }
            else
            {
                for (int i = 0; i < Spectrum.WaveArray.Length; i = i + 2)
                {
                    if (Spectrum.WaveArray[i] >= (380) && Spectrum.WaveArray[i] <= (780))
                    {
                        if (i == 0) cute = 0;
                        else cute = Spectrum.WaveArray[i] - Spectrum.WaveArray[i - 2];
                        // A neighbor gap counts even when that neighbor's wavelength lies outside
                        // 380–780 and is itself skipped.
                        if (i + 2 >= Spectrum.WaveArray.Length) cute2 = 0;
                        else cute2 = Spectrum.WaveArray[i + 2] - Spectrum.WaveArray[i];
                        // Each in-range sample is weighted by half the sum of its two gaps. For
                        // pairs at 500, 510 and 520 nm, the weights are (0+10)/2 = 5, (10+10)/2 =
                        // 10 and (10+0)/2 = 5. Each weight multiplies the power, 683.002 and the
                        // luminosity value at the rounded wavelength.
                        luminousEfficacy += ((cute + cute2) / 2 * (Spectrum.WaveArray[i + 1] * (683.002) * CIE1988LuminosityFunction[Convert.ToInt32(Spectrum.WaveArray[i] - 380)]));
                    }
                }
                // The weighted sum is divided by the spectrum's RelativePower. In double
                // arithmetic a zero divisor gives infinity or NaN, not an exception.
                return luminousEfficacy / (Spectrum.RelativePower);
            }
        }

        #endregion

        #region Colour transformation methods

        /// <summary>
        /// Converts chromaticity coordinates to linear RGB for the given primaries and white point.
        /// The z of each primary and of the white point is derived as 1 − x − y. The output
        /// channels may be negative or larger than 1; later steps handle both.
        /// </summary>
        private static void xyzToRgb(TORDARIX_StandardColorSystem cs,
                             double xc, double yc, double zc,
                                     ref double r, ref double g, ref double b)
        {
            double xr = cs.xRed;
            double yr = cs.yRed;
            double zr = 1 - (xr + yr);
            double xg = cs.xGreen;
            double yg = cs.yGreen;
            double zg = 1 - (xg + yg);
            double xb = cs.xBlue;
            double yb = cs.yBlue;
            double zb = 1 - (xb + yb);
            double xw = cs.xWhite;
            double yw = cs.yWhite;
            double zw = 1 - (xw + yw);
            //* XYZ to RGB matrix component
            double rx = (yg * zb) - (yb * zg);
            double ry = (xb * zg) - (xg * zb);
            double rz = (xg * yb) - (xb * yg);
            double gx = (yb * zr) - (yr * zb);
            double gy = (xr * zb) - (xb * zr);
            double gz = (xb * yr) - (xr * yb);
            double bx = (yr * zg) - (yg * zr);
            double by = (xg * zr) - (xr * zg);
            double bz = (xr * yg) - (xg * yr);
            //* White scaling component
            double rw = ((rx * xw) + (ry * yw) + (rz * zw)) / yw;
            double gw = ((gx * xw) + (gy * yw) + (gz * zw)) / yw;
            double bw = ((bx * xw) + (by * yw) + (bz * zw)) / yw;
            //* xyz to RGB
            rx = rx / rw;
            ry = ry / rw;
            rz = rz / rw;
            gx = gx / gw;
            gy = gy / gw;
            gz = gz / gw;
            bx = bx / bw;
            by = by / bw;
            bz = bz / bw;

            r = rx * xc + ry * yc + rz * zc;
            g = gx * xc + gy * yc + gz * zc;
            b = bx * xc + by * yc + bz * zc;
        }

        /// <summary>
        /// Only negative channels count as out of gamut. Values above 1 pass, because NormalizeRGB
        /// rescales them afterward.
        /// </summary>
        private static bool insideGamut(double r, double g, double b)
        {
            return (r >= 0 && g >= 0 && b >= 0);
        }

        /// <summary>
        /// Adds w = −min(0, r, g, b) to every channel. For example, r = −0.2, g = 0.5, b = 0.3
        /// becomes 0, 0.7, 0.5, which NormalizeRGB turns into 0, 255 and about 182. Returns 1 when
        /// white was added and 0 when nothing changed.
        /// </summary>
        private static int constrainRgb(ref double r, ref double g, ref double b)
        {
            double w;
            //* Amount of white needed is w = - min(0,r, g ,b)
            w = (0 < r) ? 0 : r;
            w = (w < g) ? w : g;
            w = (w < b) ? w : b;
            w = -w;

            //* Add just enough white to make r, g, b all positive.
            if (w > 0)
            {
                r += w; g += w; b += w;
                return 1;
                //* color modified to fit RGB gamut
            }

            return 0;         //* color within RGB gamut
        }

        /// <summary>
        /// A gamma of zero selects a piecewise curve: a straight line below 0.018 and 1.099·c^0.45
        /// − 0.099 above it. The line's slope, about 4.5, makes both pieces give about 0.081 at
        /// 0.018, so c = 0.01 becomes about 0.045. Any other gamma applies c^(1/g). All six systems
        /// defined below pass 0.0.
        /// </summary>
        private static void gammaCorrect(TORDARIX_StandardColorSystem cs, ref double c)
        {
            double g = cs.gamma;

            if (g == 0)
            {
                double cc = 0.018;

                if (c < cc)
                    c *= ((1.099 * Math.Pow(cc, 0.45)) - 0.099) / cc;
                else
                    c = (1.099 * Math.Pow(c, 0.45)) - 0.099;
            }
            else
                c = Math.Pow(c, (1 / g));
        }

        /// <summary>
        /// Corrects each channel in place with the same color system's curve.
        /// </summary>
        private static void ApplyGammaCorrection(TORDARIX_StandardColorSystem cs, ref double red, ref double green, ref double blue)
        {
            gammaCorrect(cs, ref red);
            gammaCorrect(cs, ref green);
            gammaCorrect(cs, ref blue);
        }

        private static void NormalizeRGB(ref double red, ref double green, ref double blue)
        {
            // factor is the largest of the three channels. When it is zero or negative, for
            // example all channels zero, the values are left unchanged so nothing is divided by
            // zero.
            double factor = (green > blue) ? green : blue;
            factor = (red > factor) ? red : factor;
            if (factor > 0)
            {
                red = red / factor; red = red * 255;
                green = green / factor; green = green * 255;
                blue = blue / factor; blue = blue * 255;
            }
        }

        #endregion

        #region Wavelength color methods

        /// <summary>
        /// Expects WaveArray to hold whole pairs, since every step reads index j + 1. Pairs with
        /// zero or negative power, or with a wavelength outside 380–780 nm, are skipped.
        /// </summary>
        private static void spectrumToXyz(OpticData.TORDARIX_Spectrum spc, ref double x, ref double y, ref double z)
        {
            int i = 0;
            double XPlace = 0;
            double YPlace = 0;
            double ZPlace = 0;
            double xyz;

            for (int j = 0; j < spc.WaveArray.Length; j = j + 2)
            {
                if (spc.WaveArray[j + 1] > 0)
                {
                    if (spc.WaveArray[j] >= 380 && spc.WaveArray[j] <= 780)
                    {
                        // The test (wavelength − 380) % 5 == 0 detects an exact 5 nm grid point,
                        // whose row is read directly. For example, 555 nm reads row 35.
                        if ((spc.WaveArray[j] - 380) % 5 == 0)
                        {
                            i = Convert.ToInt32((spc.WaveArray[j] - 380) / 5);
                            XPlace = XPlace + spc.WaveArray[j + 1] * (cieColorMatch[i, 0]);
                            YPlace = YPlace + spc.WaveArray[j + 1] * (cieColorMatch[i, 1]);
                            ZPlace = ZPlace + spc.WaveArray[j + 1] * (cieColorMatch[i, 2]);
                        }
                        else
                        {
                            // Between grid points, this interpolates linearly between rows i and i
                            // + 1. For 382 nm, i = 0, and the weights are (385 − 382)/5 = 0.6 for
                            // row 0 and (382 − 380)/5 = 0.4 for row 1.
                            i = Convert.ToInt32(Math.Floor((double)((spc.WaveArray[j] - 380) / 5)));
                            XPlace = XPlace + (double)(spc.WaveArray[j + 1] * (cieColorMatch[i,0] * (i * 5 + 385 - spc.WaveArray[j]) +
                                        cieColorMatch[i + 1,0] * (spc.WaveArray[j] - (i * 5 + 380))) / 5);
                            YPlace = YPlace + (double)(spc.WaveArray[j + 1] * (cieColorMatch[i, 1] * (i * 5 + 385 - spc.WaveArray[j]) +
                                        cieColorMatch[i + 1, 1] * (spc.WaveArray[j] - (i * 5 + 380))) / 5);
                            ZPlace = ZPlace + (double)(spc.WaveArray[j + 1] * (cieColorMatch[i, 2] * (i * 5 + 385 - spc.WaveArray[j]) +
                                        cieColorMatch[i + 1, 2] * (spc.WaveArray[j] - (i * 5 + 380))) / 5);
                        }
                    }
                }
            }


            // Dividing by X + Y + Z removes absolute power, so scaling every power by the same
            // amount does not change the color.
            xyz = XPlace + YPlace + ZPlace;
            x = XPlace / xyz;
            y = YPlace / xyz;
            z = ZPlace / xyz;
        }

        private static void wavelengthToXyz(double wavelength, ref double x, ref double y, ref double z)
        {
            // Convert.ToInt32 rounds to the nearest row, with halves going to the even integer.
            // For example, 557 nm gives 35.4 and uses row 35. Indexes outside 0–80 set x, y and z
            // to zero.
            int i = Convert.ToInt32((wavelength - 380) / 5);
            if (i >= 0 && i <= 80)
            {
                double X = cieColorMatch[i, 0];
                double Y = cieColorMatch[i, 1];
                double Z = cieColorMatch[i, 2];
                double xyz = X + Y + Z;
                x = X / xyz;
                y = Y / xyz;
                z = Z / xyz;
            }
            else
                z = y = x = 0;
        }

        /// <summary>
        /// Rounds both bounds to integers and steps by 5 nm, including the maximum when the steps
        /// land on it. For example, 400 to 420 gives five colors, and a minimum above the maximum
        /// gives an empty array.
        /// </summary>
        public static Color[] GetWavelengthGradient(double MinWavelength, double MaxWavelength)
        {
            List<Color> defaultCol = new List<Color>();
            int minWL = Convert.ToInt32(MinWavelength);
            int maxWL = Convert.ToInt32(MaxWavelength);

            for (int i = minWL; i <= maxWL; i = i + 5)
            {
                defaultCol.Add(GetColorFromSingleWavelength(i));
            }

            return defaultCol.ToArray();
        }
        #endregion

        #region Standard colour systems

        /// <summary>
        /// Each system lists the x, y chromaticities of its red, green and blue primaries and of
        /// its white point, followed by gamma. xyzToRgb derives the z values.
        /// </summary>
        public static TORDARIX_StandardColorSystem NTSCsystem = new TORDARIX_StandardColorSystem("NTSC", 0.67, 0.33, 0.21, 0.71, 0.14, 0.08, 0.3101, 0.3162, 0.0);

        public static TORDARIX_StandardColorSystem EBUsystem = new TORDARIX_StandardColorSystem("EBU (PAL/SECAM)", 0.64, 0.33, 0.29, 0.60, 0.15, 0.06, 0.3127, 0.3291, 0.0);

        public static TORDARIX_StandardColorSystem SMPTEsystem = new TORDARIX_StandardColorSystem("SMPTE", 0.63, 0.34, 0.31, 0.595, 0.155, 0.070, 0.3127, 0.3291, 0.0);

        public static TORDARIX_StandardColorSystem HDTVsystem = new TORDARIX_StandardColorSystem("HDTV", 0.67, 0.33, 0.21, 0.71, 0.15, 0.06, 0.3127, 0.3291, 0.0);
        
        public static TORDARIX_StandardColorSystem CIEsystem = new TORDARIX_StandardColorSystem("CIE", 0.7355, 0.2645, 0.2658, 0.7243, 0.1669,
                                              0.0085, 0.33333333, 0.33333333, 0.0);
        public static TORDARIX_StandardColorSystem Rec709system = new TORDARIX_StandardColorSystem("CIE REC 709", 0.6400, 0.3300, 0.3000, 0.6000, 0.1500, 0.0600, 0.3127, 0.3291, 0.0);

        #endregion

        /// <summary>
        /// Holds only x and y for each primary and for white, plus a gamma value, where zero
        /// selects gammaCorrect's piecewise curve. Being a struct, it is copied whenever it is
        /// passed or assigned.
        /// </summary>
        public struct TORDARIX_StandardColorSystem
        {
            public String name;
            public double xRed;
            public double yRed;
            public double xGreen;
            public double yGreen;
            public double xBlue;
            public double yBlue;
            public double xWhite;
            public double yWhite;
            public double gamma;

            public TORDARIX_StandardColorSystem(String name,
                                 double xRed, double yRed,
                                 double xGreen, double yGreen,
                                 double xBlue, double yBlue,
                                 double xWhite, double yWhite,
                                 double gamma)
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
    }
}
