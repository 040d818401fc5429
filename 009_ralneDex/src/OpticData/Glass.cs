/*
 * Models optical glass data and lens catalogue records. A refractive index comes either from a
 * power series held in Laurent or from a list of measured RefractiveIndex samples interpolated
 * linearly. Transmission rescales a coefficient measured at one thickness to another thickness.
 * Wavelengths gathers named spectral line values in one array. Lens, LensData and LensManufacturer
 * are plain property holders: a manufacturer owns a list of Lens objects, and each Lens owns a
 * list of LensData elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace OpticData
{
    /// <summary>
    /// Public fields and a parameterless constructor let it be filled field by field; that
    /// constructor leaves every coefficient at zero, which GetRefIndex treats as no data.
    /// </summary>
    [Serializable]
    public class Laurent
    {
        public double A0;
        public double A1;
        public double A2;
        public double A3;
        public double A4;
        public double A5;
        public double A6;
        public double A7;
        public double A8;

        /// <summary>
        /// Chooses between the two series forms in GetRefIndex and is false unless set.
        /// </summary>
        public bool bHikari;


        public Laurent()
        {


        }

        /// <summary>
        /// A6 to A8 default to zero and matter only when Hikari is true, since the other form reads
        /// A0 to A5 alone.
        /// </summary>
        public Laurent(double A0, double A1, double A2, double A3, double A4, double A5, double A6 = 0, double A7 = 0, double A8 = 0, bool Hikari = false)
        {
            this.A0 = A0;
            this.A1 = A1;
            this.A2 = A2;
            this.A3 = A3;
            this.A4 = A4;
            this.A5 = A5;

            this.A6 = A6;
            this.A7 = A7;
            this.A8 = A8;

            this.bHikari = Hikari;
        }

        public double GetRefIndex(double Wavelength)
        {

            // A zero A0 counts as missing data and yields an index of 1, whatever the other
            // coefficients hold.
            if (A0 != 0)
            {

                // Wavelength is scaled down by 1000 before use, so 587.56 becomes x = 0.58756.
                double x = Wavelength / 1000;

                if (bHikari == true)
                {
                    // Evaluates n^2 = A0 + A1*x^2 + A2*x^4 + A3/x^2 + A4/x^4 + ... + A8/x^12; with
                    // A0 = 2.25 and all else zero it returns 1.5, and a negative sum gives NaN
                    // from Math.Sqrt.
                    return Math.Sqrt(A0 + A1 * (Math.Pow(x, 2)) + A2 * (Math.Pow(x, 4)) + A3 / (Math.Pow(x, 2)) + A4 / (Math.Pow(x, 4)) + A5 / (Math.Pow(x, 6)) + A6 / (Math.Pow(x, 8)) + A7 / (Math.Pow(x, 10)) + A8 / (Math.Pow(x, 12)));
                }
                else
                {

                    // Here n^2 = A0 + A1*x^2 + A2*x^-2 + A3*x^-4 + A4*x^-6 + A5*x^-8, so A2
                    // multiplies a negative power and A6 to A8 are ignored.
                    return Math.Sqrt(A0 + A1 * (Math.Pow(x, 2)) + A2 * (Math.Pow(x, -2)) + A3 * (Math.Pow(x, -4)) + A4 * (Math.Pow(x, -6)) + A5 * (Math.Pow(x, -8)));

                }

            }

            return 1;
        }
    }

    /// <summary>
    /// Samples must be ordered by ascending Wavelength, because the lookup treats the first and
    /// last entries as range ends and the scan stops at the first larger wavelength.
    /// </summary>
    [Serializable]
    public class InterpolatedSamples
    {
        public List<RefractiveIndex> samples;

        public InterpolatedSamples()
        {

        }

        public InterpolatedSamples(List<RefractiveIndex> samples)
        {
            this.samples = samples;
        }

        /// <summary>
        /// An empty list makes First throw InvalidOperationException, and a null list throws from
        /// Any.
        /// </summary>
        public double GetRefIndex(double Wavelength)
        {
            // An exact wavelength match returns that sample's index directly; with duplicates the
            // earliest wins.
            if (samples.Any(sample => sample.Wavelength == Wavelength))
            {
                return samples.First(sample => sample.Wavelength == Wavelength).RefIndex;
            }
            else
            {
                // Outside the sampled range the index is clamped to the nearest end value rather
                // than extrapolated.
                if (samples.First().Wavelength > Wavelength)
                {
                    return samples.First().RefIndex;
                }
                else if (samples.Last().Wavelength < Wavelength)
                {
                    return samples.Last().RefIndex;
                }
                else
                {
                    RefractiveIndex previous = null;
                    RefractiveIndex next = null;
                    // previous ends as the last sample below Wavelength and next as the first
                    // above it; with sorted samples both get set here.
                    for (int w = 0; w < samples.Count; w++)
                    {
                        if (samples[w].Wavelength < Wavelength)
                            previous = samples[w];
                        if (samples[w].Wavelength > Wavelength)
                        {
                            next = samples[w];
                            break;
                        }
                    }

                    // If the scan leaves either neighbour null, the resulting exception is logged
                    // and 1 is returned.
                    try
                    {
                        // Compute the difference between on target wavelength and previous and next wavelength
                        double wl = (next.Wavelength - previous.Wavelength);
                        // Linear interpolation: samples (500, 1.50) and (600, 1.52) at 550 give wl
                        // = 100, wl2 = 0.5, ri = 0.02 and a result of 1.51.
                        double wl2 = (Wavelength - previous.Wavelength) / wl;
                        double ri = next.RefIndex - previous.RefIndex;
                        return previous.RefIndex + wl2 * ri;
                    }
                    catch (Exception ex) { ralneDex.FX64_Utility.LogException(ex); return 1; }
                }
            }
        }


        /// <summary>
        /// Same lookup as the instance method but on a list passed in, so no InterpolatedSamples
        /// object is needed; a change to either body should be made in both.
        /// </summary>
        public static double GetRefIndex(List<RefractiveIndex> samples, double Wavelength)
        {
            if (samples.Any(sample => sample.Wavelength == Wavelength))
            {
                return samples.First(sample => sample.Wavelength == Wavelength).RefIndex;
            }
            else
            {
                if (samples.First().Wavelength > Wavelength)
                {
                    return samples.First().RefIndex;
                }
                else if (samples.Last().Wavelength < Wavelength)
                {
                    return samples.Last().RefIndex;
                }
                else
                {
                    RefractiveIndex previous = null;
                    RefractiveIndex next = null;
                    for (int w = 0; w < samples.Count; w++)
                    {
                        if (samples[w].Wavelength < Wavelength)
                            previous = samples[w];
                        if (samples[w].Wavelength > Wavelength)
                        {
                            next = samples[w];
                            break;
                        }
                    }

                    try
                    {
                        // Compute the difference between on target wavelength and previous and next wavelength
                        double wl = (next.Wavelength - previous.Wavelength);
                        double wl2 = (Wavelength - previous.Wavelength) / wl;
                        double ri = next.RefIndex - previous.RefIndex;
                        return previous.RefIndex + wl2 * ri;
                    }
                    catch (Exception ex) { ralneDex.FX64_Utility.LogException(ex); return 1; }
                }
            }
        }
    }

    /// <summary>
    /// Stores a coefficient measured for one wavelength at a reference Thickness, to be rescaled by
    /// GetCoefficient.
    /// </summary>
    [Serializable]
    public class Transmission
    {
        public double WaveLength
        {
            get;
            set;
        }

        public double Thickness
        {
            get;
            set;
        }

        public double Coefficient
        {
            get;
            set;
        }

        public Transmission()
        {
            WaveLength = 0;
            Thickness = 0;
            Coefficient = 0;
        }

        public Transmission(double WaveLength, double Thickness, double Coefficient)
        {
            this.WaveLength = WaveLength;
            this.Thickness = Thickness;
            this.Coefficient = Coefficient;
        }


        public double GetCoefficient(double ThicknessMM)
        {

            if (Thickness != 0)
            {
                // The coefficient is raised to the thickness ratio, so 0.9 measured at 10 gives
                // 0.9^2 = 0.81 for 20 and about 0.949 for 5.
                return Math.Pow(Coefficient, ThicknessMM / Thickness);
            }
            // A zero reference thickness, as left by the parameterless constructor, gives 0
            // instead of dividing by zero.
            return 0;

        }

    }

    /// <summary>
    /// One measured (Wavelength, RefIndex) pair, the element type that InterpolatedSamples searches
    /// and interpolates between.
    /// </summary>
    [Serializable]
    public class RefractiveIndex
    {

        public double Wavelength;
        public double RefIndex;

        public RefractiveIndex()
        {


        }

        public RefractiveIndex(double Wavelength, double RefIndex)
        {

            this.Wavelength = Wavelength;
            this.RefIndex = RefIndex;
        }

    }


    public class Wavelengths
    {

        /// <summary>
        /// Lists all sixteen named constants below in descending order, from t at 1014 to i at
        /// 365.01; it can be declared before them because const values are fixed at compile time.
        /// </summary>
        public static double[] constants = { Wavelengths.t, Wavelengths.s, Wavelengths.A_prime, Wavelengths.r, Wavelengths.C, Wavelengths.C_prime, Wavelengths.HeNe,
                        Wavelengths.D, Wavelengths.d, Wavelengths.e, Wavelengths.F, Wavelengths.F_prime, Wavelengths.HeCd,
                        Wavelengths.g, Wavelengths.h, Wavelengths.i };

        public const double t = 1014;
        public const double s = 852.1;
        public const double A_prime = 768.19;
        public const double r = 706.5;
        public const double C = 656.27;
        public const double C_prime = 643.8;
        public const double HeNe = 632.8;
        public const double D = 589.3;
        public const double d = 587.56;
        public const double e = 546.07;
        public const double F = 486.1;
        public const double F_prime = 479.99;
        public const double HeCd = 441.6;
        public const double g = 435.83;
        public const double h = 404.66;
        public const double i = 365.01;
    }




    public class Lens
    {
        public enum LensType
        {
            Convex = 0,
            Concave = 1,
            Meniscus = 2
        }

        private string _lensModelName = "";

        private double _effectiveFocusLength;
        private double _effectivePupilDiameter;

        /// <summary>
        /// Starts as an empty list; the setter stores the caller's list reference as is, null
        /// included.
        /// </summary>
        private List<LensData> _lenses = new List<LensData>();

        public List<LensData> Lenses
        {
            get { return _lenses; }
            set { _lenses = value; }
        }

        public double EffectiveFocusLength
        {
            get { return _effectiveFocusLength; }
            set { _effectiveFocusLength = value; }
        }

        public double EffectivePupilDiameter
        {
            get { return _effectivePupilDiameter; }
            set { _effectivePupilDiameter = value; }
        }

        public string LensModelName
        {
            get { return _lensModelName; }
            set { _lensModelName = value; }
        }
        /// <summary>
        /// Gives for example "M EFL: 50 EPD: 25"; the doubles are formatted with the current
        /// culture, so 12.5 may print as 12,5.
        /// </summary>
        public override string ToString()
        {
            return _lensModelName + " EFL: " + _effectiveFocusLength + " EPD: " + _effectivePupilDiameter;
        }
    }



    /// <summary>
    /// Describes one element of a Lens; a new instance is Concave, with empty glass strings and
    /// zero radii, thickness, diameter and position.
    /// </summary>
    public class LensData
    {
         private Lens.LensType _lensType = Lens.LensType.Concave;
         private string _glassType = "";
         private string _glassManufacturer = "";

         private double _radius1;
         private double _radius2;
         private double _thickness;
         private double _diameter;

         private double _xPosition;

         public double XPosition
         {
             get { return _xPosition; }
             set { _xPosition = value; }
         }

         public Lens.LensType LensType
         {
             get { return _lensType; }
             set { _lensType = value; }
         }

         public string GlassType
         {
             get { return _glassType; }
             set { _glassType = value; }
         }

         public string GlassManufacturer
         {
             get { return _glassManufacturer; }
             set { _glassManufacturer = value; }
         }

         public double Radius1
         {
             get { return _radius1; }
             set { _radius1 = value; }
         }

         public double Radius2
         {
             get { return _radius2; }
             set { _radius2 = value; }
         }

         public double Thickness
         {
             get { return _thickness; }
             set { _thickness = value; }
         }

         public double Diameter
         {
             get { return _diameter; }
             set { _diameter = value; }
         }

    }

    /// <summary>
    /// Groups Lens models under a name, and ToString returns only that name.
    /// </summary>
    public class LensManufacturer
    {
        private string _manufacturerName = "";
        private List<Lens> _lenses = new List<Lens>();

        public LensManufacturer() { }

        /// <summary>
        /// Assigns through the properties, so the given list is stored as is, null included.
        /// </summary>
        public LensManufacturer(string argManufacturerName, List<Lens> argLenses)
        {
            this.ManufacturerName = argManufacturerName;
            this.Lenses = argLenses;
        }

        public string ManufacturerName
        {
            get { return _manufacturerName; }
            set { _manufacturerName = value; }
        }

        public List<Lens> Lenses
        {
            get { return _lenses; }
            set { _lenses = value; }
        }
        
        public override string ToString()
        {
            return _manufacturerName;
        }
    }
}
