/*
 * Holds optical data: wavelength-keyed refractive index samples with linear interpolation, a
 * transmission coefficient rescaled by thickness, a table of named reference wavelengths, and
 * containers for lenses, their elements and manufacturers. InterpolatedSamples, through an
 * instance or a static method that share one algorithm, turns a list of RefractiveIndex points
 * into an index for any wavelength, clamping to the end values outside the sampled range.
 * Transmission rescales a stored coefficient to another thickness by exponentiation.
 * LensManufacturer holds Lens objects, each Lens holds LensData elements, and apart from ToString
 * these classes only store values through properties.
 */
using System;
using System.Linq;

namespace OpticData
{
    /// <summary>
    /// Marked serializable along with Transmission and RefractiveIndex; the lens classes further
    /// down are not.
    /// </summary>
    [Serializable]
    public class InterpolatedSamples
    {
        /// <summary>
        /// Stays null after the parameterless constructor, so it must be assigned a non-empty list
        /// before GetRefIndex is called.
        /// </summary>
        public System.Collections.Generic.List<RefractiveIndex> samples = null;
        public InterpolatedSamples() { }
        public InterpolatedSamples(System.Collections.Generic.List<RefractiveIndex> samples)
        {
            this.samples = samples;
        }

        /// <summary>
        /// The clamping and the neighbour search treat the samples as sorted by ascending
        /// Wavelength.
        /// </summary>
        public double GetRefIndex(double Wavelength)
        {
            // Exact double equality, so only a sample whose wavelength matches bit for bit returns
            // its index directly.
            if (samples.Any(sample => sample.Wavelength == Wavelength))
            {
                return samples.First(sample => sample.Wavelength == Wavelength).RefIndex;
            }
            else if (samples.First().Wavelength > Wavelength)
            {
                // Below the first sample's wavelength the first index is returned unchanged rather
                // than extrapolated.
                return samples.First().RefIndex;
            }
            else if (samples.Last().Wavelength < Wavelength)
            {
                // Above the last sample's wavelength the last index is likewise held constant.
                return samples.Last().RefIndex;
            }
            else
            {
                RefractiveIndex lower = null;
                RefractiveIndex upper = null;
                // Leaves lower at the last sample below the target and stops at the first sample
                // above it, giving the bracketing pair.
                for (int i = 0; i < samples.Count; i++)
                {
                    if (samples[i].Wavelength < Wavelength)
                        lower = samples[i];

                    if (samples[i].Wavelength > Wavelength)
                    {
                        upper = samples[i];
                        break;
                    }
                }

                double fullLength;
                double currentLength;
                double percentage;
                double difference;

                try
                {
                    // Linear interpolation: with samples (500, 1.5) and (600, 1.6) and a
                    // wavelength of 550, fullLength is 100, currentLength 50, percentage 0.5,
                    // difference 0.1, and the result is 1.55.
                    fullLength = upper.Wavelength - lower.Wavelength;
                    currentLength = Wavelength - lower.Wavelength;
                    percentage = currentLength / fullLength;
                    difference = upper.RefIndex - lower.RefIndex;
                    return lower.RefIndex + (percentage * difference);
                }
                catch
                {
                    // Reached when lower or upper is still null, because dereferencing it throws;
                    // the fallback index is 1.0.
                    return 1.0;
                }
            }
        }

        /// <summary>
        /// Same algorithm as the instance method, but it reads the list passed in, so no
        /// InterpolatedSamples object is needed.
        /// </summary>
        public static double GetRefIndex(System.Collections.Generic.List<RefractiveIndex> samples, double Wavelength)
        {
            if (samples.Any(sample => sample.Wavelength == Wavelength))
            {
                return samples.First(sample => sample.Wavelength == Wavelength).RefIndex;
            }
            else if (samples.First().Wavelength > Wavelength)
            {
                return samples.First().RefIndex;
            }
            else if (samples.Last().Wavelength < Wavelength)
            {
                return samples.Last().RefIndex;
            }
            else
            {
                RefractiveIndex lower = null;
                RefractiveIndex upper = null;
                for (int i = 0; i < samples.Count; i++)
                {
                    if (samples[i].Wavelength < Wavelength)
                        lower = samples[i];

                    if (samples[i].Wavelength > Wavelength)
                    {
                        upper = samples[i];
                        break;
                    }
                }

                double fullLength;
                double currentLength;
                double percentage;
                double difference;

                try
                {
                    fullLength = upper.Wavelength - lower.Wavelength;
                    currentLength = Wavelength - lower.Wavelength;
                    percentage = currentLength / fullLength;
                    difference = upper.RefIndex - lower.RefIndex;
                    return lower.RefIndex + (percentage * difference);
                }
                catch
                {
                    return 1.0;
                }
            }
        }
    }

    /// <summary>
    /// One transmission measurement: the Coefficient measured for a sample of the given Thickness
    /// at WaveLength.
    /// </summary>
    [Serializable]
    public class Transmission
    {
        private double waveLength;
        public double WaveLength
        {
            get { return this.waveLength; }
            set { this.waveLength = value; }
        }

        private double thickness;
        public double Thickness
        {
            get { return this.thickness; }
            set { this.thickness = value; }
        }

        private double coefficient;
        public double Coefficient
        {
            get { return this.coefficient; }
            set { this.coefficient = value; }
        }

        /// <summary>
        /// Every value starts at zero, so GetCoefficient returns 0 until Thickness is set.
        /// </summary>
        public Transmission()
        {
            this.WaveLength = 0;
            this.Thickness = 0;
            this.Coefficient = 0;
        }

        public Transmission(double WaveLength, double Thickness, double Coefficient)
        {
            this.WaveLength = WaveLength;
            this.Thickness = Thickness;
            this.Coefficient = Coefficient;
        }

        /// <summary>
        /// Scales the coefficient to another thickness as Coefficient raised to ThicknessMM /
        /// Thickness; for example 0.9 measured at thickness 10 gives 0.9^2 = 0.81 for 20 and
        /// 0.9^0.5 ≈ 0.949 for 5.
        /// </summary>
        public double GetCoefficient(double ThicknessMM)
        {
            // Guards the division: a zero reference thickness makes the method return 0 instead of
            // a power.
            if (this.Thickness != 0)
            {
                return Math.Pow(Coefficient, (ThicknessMM / this.Thickness));
            }
            else
                return 0;
        }
    }

    /// <summary>
    /// refractive index at a wavelength
    /// </summary>
    [Serializable]
    public class RefractiveIndex
    {
        /// <summary>
        /// Wavelength of reference in nm
        /// </summary>
        public double Wavelength;

        /// <summary>
        /// refractive index
        /// </summary>
        public double RefIndex;

        public RefractiveIndex() { }
        public RefractiveIndex(double Wavelength, double RefIndex)
        {
            this.Wavelength = Wavelength;
            this.RefIndex = RefIndex;
        }

    }

    /// <summary>
    /// contains standard wavelengths
    /// </summary>
    public class Wavelengths
    {
        /// <summary>
        /// Named reference wavelengths, listed from largest to smallest.
        /// </summary>
        public const double t = 1014;
        public const double s = 852.10;
        public const double A_prime = 768.19;
        public const double r = 706.5;
        public const double C = 656.27;
        public const double C_prime = 643.8;
        public const double HeNe = 632.8;
        public const double D = 589.3;
        public const double d = 587.56;
        public const double e = 546.07;
        public const double F = 486.10;
        public const double F_prime = 479.99;
        public const double HeCd = 441.6;
        public const double g = 435.83;
        public const double h = 404.66;
        public const double i = 365.01;

        /// <summary>
        /// Collects all 16 constants in the same descending order as they are declared; the array
        /// is public and can be changed at run time.
        /// </summary>
        public static double[] constants = new double[] { t, s, A_prime, r, C, C_prime, HeNe, D, d, e, F, F_prime, HeCd, g, h, i };
    }

    /// <summary>
    /// a single lens
    /// </summary>
    public class Lens
    {
        /// <summary>
        /// Name of the Lens Model
        /// </summary>
        private string _lensModelName = "";

        /// <summary>
        /// Effective Focal Length
        /// </summary>
        private double _effectiveFocusLength = 0;

        /// <summary>
        /// Effective Pupil Diameter
        /// </summary>
        private double _effectivePupilDiameter = 0;
        /// <summary>
        /// The underlying integers 0, 1 and 2 are set explicitly.
        /// </summary>
        public enum LensType { Convex = 0, Concave = 1, Meniscus = 2 };
        /// <summary>
        /// Starts as an empty list, and the Lenses setter may replace it with another list or null.
        /// </summary>
        private System.Collections.Generic.List<LensData> _lenses = new System.Collections.Generic.List<LensData>();

        public Lens()
        { }

        public System.Collections.Generic.List<LensData> Lenses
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
        /// Joins the name and two values, for example "Model EFL: 50 EPD: 10", with the doubles
        /// formatted by default string conversion.
        /// </summary>
        public override string ToString()
        {
            return _lensModelName + " EFL: " + _effectiveFocusLength + " EPD: " + _effectivePupilDiameter;
        }
    }

    /// <summary>
    /// single lens data
    /// </summary>
    public class LensData
    {
        /// <summary>
        /// A new element is Concave, with empty glass strings and every dimension zero, until its
        /// properties are set.
        /// </summary>
        private Lens.LensType _lensType = Lens.LensType.Concave;
        private string _glassType = "";
        private string _glassManufacturer = "";
        private double _radius1 = 0;
        private double _radius2 = 0;
        private double _thickness = 0;
        private double _diameter = 0;
        private double _xPosition = 0;

        public LensData()
        { }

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
    /// Groups Lens objects under one manufacturer name; ToString returns only the name.
    /// </summary>
    public class LensManufacturer
    {
        private String _manufacturerName = "";
        private System.Collections.Generic.List<Lens> _lenses =
           new System.Collections.Generic.List<Lens>();

        public LensManufacturer()
        { }

        /// <summary>
        /// Assigns through the properties, so the given list object itself becomes Lenses and later
        /// changes to it show up here.
        /// </summary>
        public LensManufacturer(String argManufacturerName,
         System.Collections.Generic.List<Lens> argLenses)
        {
            ManufacturerName = argManufacturerName;
            Lenses = argLenses;
        }

        public System.String ManufacturerName
        {
            get { return _manufacturerName; }
            set { _manufacturerName = value; }
        }

        public System.Collections.Generic.List<Lens> Lenses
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
