/*
 * Holds one glass material's optical data and, when built through the full constructor, completes
 * it. It adds refractive indices and 10 mm transmission coefficients at a default set of
 * wavelengths, reads n_d and n_e from them, and derives the d/e glass codes and the λ80/λ5 color
 * code wherever none were given. Refractive indices come from a stored sample within tolerance, or
 * else the Sellmeier model, then the Laurent model, then interpolation over the samples.
 * Transmission is clamped at the ends of the stored range and linearly interpolated inside it. The
 * parameterless constructor runs none of this derivation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OpticData
{
    /// <summary>
    /// Glass material.
    /// </summary>
    [Serializable()]
    public class Glass
    {
        //╔═════════════════════════════════════╗
        //║ PUBLIC PROPERTIES                   ║
        //╚═════════════════════════════════════╝

        /// <summary>
        /// Glass-Material Code
        /// </summary>
        private string name = "";
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Abbe number vd
        /// </summary>
        private double abbe_vd = 0;
        public double Abbe_vd
        {
            get { return abbe_vd; }
            set { abbe_vd = value; }
        }

        /// <summary>
        /// Abbe number ve
        /// </summary>
        private double abbe_ve = 0;
        public double Abbe_ve
        {
            get { return abbe_ve; }
            set { abbe_ve = value; }
        }

        /// <summary>
        /// Refractive Index n_d of the glass
        /// </summary>
        private double refIndex_nd = 0;
        /// <summary>
        /// Filled in by the full constructor from the index at 587.56 nm; assigning it later does
        /// not recompute GlassCode_d.
        /// </summary>
        public double RefIndex_nd
        {
            get { return refIndex_nd; }
            set { refIndex_nd = value; }
        }

        /// <summary>
        /// Refractive Index n_e of the glass
        /// </summary>
        private double refIndex_ne = 0;
        public double RefIndex_ne
        {
            get { return refIndex_ne; }
            set { refIndex_ne = value; }
        }

        /// <summary>
        /// Dispersion Sellmeier
        /// </summary>
        private Sellmeier dispersion_Sellmeier = null;
        public Sellmeier Dispersion_Sellmeier
        {
            get { return dispersion_Sellmeier; }
            set { dispersion_Sellmeier = value; }
        }

        /// <summary>
        /// Dispersion Laurent
        /// </summary>
        private Laurent dispersion_Laurent = null;
        public Laurent Dispersion_Laurent
        {
            get { return dispersion_Laurent; }
            set { dispersion_Laurent = value; }
        }

        /// <summary>
        /// Glass Code d
        /// </summary>
        private string glassCode_d = "";
        public string GlassCode_d
        {
            get { return glassCode_d; }
            set { glassCode_d = value; }
        }

        /// <summary>
        /// Glass Code e
        /// </summary>
        private string glassCode_e = "";
        public string GlassCode_e
        {
            get { return glassCode_e; }
            set { glassCode_e = value; }
        }

        /// <summary>
        /// Transmission coefficients list
        /// </summary>
        private List<Transmission> transmissionCoeffs = new List<Transmission>();
        public List<Transmission> TransmissionCoeffs
        {
            get { return transmissionCoeffs; }
            set { transmissionCoeffs = value; }
        }

        /// <summary>
        /// Refractive indices list
        /// </summary>
        private List<RefractiveIndex> refractiveIndices = null;
        /// <summary>
        /// Starts as null, so on an object made with the parameterless constructor it must be
        /// assigned before GetRefractiveIndex is called.
        /// </summary>
        public List<RefractiveIndex> RefractiveIndices
        {
            get { return refractiveIndices; }
            set { refractiveIndices = value; }
        }

        /// <summary>
        /// Color Code Lambda 80/5 (λ80/λ5)
        /// </summary>
        private string colorCode_Lambda80_Lambda5 = "";
        public string ColorCode_Lambda80_Lambda5
        {
            get { return colorCode_Lambda80_Lambda5; }
            set { colorCode_Lambda80_Lambda5 = value; }
        }

        private List<string> chemical_properties = new List<string>();
        public List<string> Chemical_properties
        {
            get { return chemical_properties; }
            set { chemical_properties = value; }
        }

        private List<string> thermal_properties = new List<string>();
        public List<string> Thermal_properties
        {
            get { return thermal_properties; }
            set { thermal_properties = value; }
        }

        private List<string> mechanical_properties = new List<string>();
        public List<string> Mechanical_properties
        {
            get { return mechanical_properties; }
            set { mechanical_properties = value; }
        }

        //╔═════════════════════════════════════╗
        //║ CONSTRUCTORS                        ║
        //╚═════════════════════════════════════╝

        public Glass() { }

        /// <summary>
        /// Both sample lists must be non-null, and transmissionCoeffs must hold at least one entry,
        /// because InitFields reads and adds to them. Items may be added to the caller's own lists
        /// before the fields are replaced by sorted copies.
        /// </summary>
        public Glass(string name, double abbe_vd, double abbe_ve, Sellmeier dispersion_Sellmeier, Laurent dispersion_Laurent, List<Transmission> transmissionCoeffs, List<RefractiveIndex> refractiveIndices, List<string> chemical_properties = null, List<string> thermal_properties = null, List<string> mechanical_properties = null, string ColorCode = "", string GlassCode_d = "", string GlassCode_e = "")
        {
            this.name = name;
            this.abbe_vd = abbe_vd;
            this.abbe_ve = abbe_ve;

            // An empty code is left empty here so InitFields derives it, while a non-empty one is
            // kept as given.
            if (GlassCode_d != "") this.GlassCode_d = GlassCode_d;
            if (GlassCode_e != "") this.GlassCode_e = GlassCode_e;
            // A null model stays null, which makes GetRefractiveIndex fall through to the next
            // source.
            if (dispersion_Sellmeier != null) this.dispersion_Sellmeier = dispersion_Sellmeier;
            if (dispersion_Laurent != null) this.dispersion_Laurent = dispersion_Laurent;

            this.refractiveIndices = refractiveIndices;
            this.transmissionCoeffs = transmissionCoeffs;
            this.chemical_properties = (chemical_properties == null) ? new List<string>() : chemical_properties;
            this.thermal_properties = (thermal_properties == null) ? new List<string>() : thermal_properties;
            this.mechanical_properties = (mechanical_properties == null) ? new List<string>() : mechanical_properties;
            // An empty ColorCode makes InitFields compute one from the transmission data.
            this.ColorCode_Lambda80_Lambda5 = ColorCode;

            InitFields();
        }

        /// <summary>
        /// The order matters. The index list is filled first so later lookups find stored samples.
        /// n_d and n_e are set before the glass codes because those codes read them. The color code
        /// is computed last, from the transmission list filled in the second step.
        /// </summary>
        private void InitFields()
        {
            FillRefractiveIndices();
            FillTransmissionCoeffs();
            GetRefIndex_nd();
            GetRefIndex_ne();
            if (glassCode_d == "") GetGlassCode_d();
            if (glassCode_e == "") GetGlassCode_e();
            if (colorCode_Lambda80_Lambda5 == "") GetColorCode();
        }

        /// <summary>
        /// Gets Refractive Index n_d of the glass.
        /// </summary>
        private void GetRefIndex_nd()
        {
            // 587.56 nm is the wavelength of the d spectral line, so the index at it is n_d.
            refIndex_nd = GetRefractiveIndex(587.56);
        }

        /// <summary>
        /// Gets Refractive Index n_e of the glass.
        /// </summary>
        private void GetRefIndex_ne()
        {
            // 546.07 nm is the wavelength of the e spectral line, so the index at it is n_e.
            refIndex_ne = GetRefractiveIndex(546.07);
        }

        /// <summary>
        /// Fills list of refractive indices with default wavelengths.
        /// </summary>
        private void FillRefractiveIndices()
        {
            // The presence check uses exact equality, not the lookup tolerance. Each missing value
            // is computed by GetRefractiveIndex against the list as it stands, from Sellmeier,
            // Laurent or interpolation.
            for (int i = 0; i < Wavelengths.constants.Length; i++)
                if (!refractiveIndices.Any(ri => ri.Wavelength == Wavelengths.constants[i])) refractiveIndices.Add(new RefractiveIndex(Wavelengths.constants[i], GetRefractiveIndex(Wavelengths.constants[i])));

            // Adds a sample every 5 nm from 380 to 780 nm inclusive, 81 wavelengths, skipping any
            // already present.
            for (int wavelength = 380; wavelength <= 780; wavelength += 5)
                if (!refractiveIndices.Any(ri => ri.Wavelength == wavelength)) refractiveIndices.Add(new RefractiveIndex(wavelength, GetRefractiveIndex(wavelength)));

            // The result is sorted by ascending wavelength and is a new list, so the field no
            // longer refers to the list passed to the constructor.
            refractiveIndices = refractiveIndices.OrderBy(item => item.Wavelength).Distinct().ToList();
        }

        /// <summary>
        /// Fills list of transmission coefficients with default wavelengths.
        /// </summary>
        private void FillTransmissionCoeffs()
        {
            // Each missing 5 nm step gets a coefficient for 10 mm thickness, interpolated from the
            // entries already present. The list is re-sorted after every addition because
            // GetTransmissionCoefficient needs its first and last entries to be the shortest and
            // longest wavelengths.
            for (int wavelength = 380; wavelength <= 780; wavelength += 5)
            {
                if (transmissionCoeffs.Any(item => item.WaveLength == wavelength)) continue;
                transmissionCoeffs.Add(new Transmission(wavelength, 10, GetTransmissionCoefficient(wavelength, 10)));                
                transmissionCoeffs = transmissionCoeffs.OrderBy(item => item.WaveLength).ToList();
            }

            // The constant wavelengths are added after the 5 nm grid, so their values are
            // interpolated from that denser grid.
            for (int i = 0; i < Wavelengths.constants.Length; i++)
            {
                if (transmissionCoeffs.Any(item => item.WaveLength == Wavelengths.constants[i])) continue;
                transmissionCoeffs.Add(new Transmission(Wavelengths.constants[i], 10, GetTransmissionCoefficient(Wavelengths.constants[i], 10)));
                transmissionCoeffs = transmissionCoeffs.OrderBy(item => item.WaveLength).ToList();
            }
        }

        /// <summary>
        /// Builds the code from the first three digits of (n_d − 1)·1000 and of v_d·1000. For
        /// example, n_d 1.5168 and v_d 64.17 give "516" and "641", so "516-641". A number printed
        /// with fewer than three characters makes Substring throw, and the code becomes "-".
        /// </summary>
        private void GetGlassCode_d()
        {
            try
            {
                glassCode_d = (RefIndex_nd * 1000 - 1000).ToString().Substring(0, 3) + "-" + (Abbe_vd * 1000).ToString().Substring(0, 3);
            }
            catch
            {
                glassCode_d = "-";
            }
        }

        /// <summary>
        /// Same scheme as the d code, using n_e and v_e.
        /// </summary>
        private void GetGlassCode_e()
        {
            try
            {
                glassCode_e = (RefIndex_ne * 1000 - 1000).ToString().Substring(0, 3) + "-" + (Abbe_ve * 1000).ToString().Substring(0, 3);
            }
            catch
            {
                glassCode_e = "-";
            }
        }

        /// <summary>
        /// Writes λ80/λ5 as wavelengths divided by 10 and rounded, keeping their first two digits.
        /// λ80 is the shortest wavelength with a coefficient of at least 0.8, and λ5 the shortest
        /// with at least 0.05. For example, 400 nm and 350 nm give "40/35".
        /// </summary>
        private void GetColorCode()
        {
            try
            {
                string minNumber;
                double value;
                // The list is sorted, so the first entry is the shortest wavelength; if it already
                // passes 0.05, that wavelength is used as λ5.
                if (transmissionCoeffs[0].Coefficient > 0.05)
                {
                    minNumber = Math.Round(transmissionCoeffs[0].WaveLength / 10, 0).ToString().Substring(0, 2);
                }
                else
                {
                    // If no coefficient reaches 0.05, Min on the empty sequence throws and the
                    // catch sets the code to "-".
                    value = transmissionCoeffs.Where(c => c.Coefficient >= 0.05).Min(c => c.WaveLength);
                    minNumber = Math.Round(value / 10, 0).ToString().Substring(0, 2); //(λ5)
                }

                string maxNumber;
                // Without any coefficient of 0.8 or more there is no λ80, so the code is "-".
                if (transmissionCoeffs.Any(c => c.Coefficient >= 0.8))
                {
                    value = transmissionCoeffs.Where(c => c.Coefficient >= 0.8).Min(c => c.WaveLength);
                    maxNumber = Math.Round(value / 10, 0).ToString().Substring(0, 2); // (λ80)
                    colorCode_Lambda80_Lambda5 = maxNumber + "/" + minNumber;
                }
                else colorCode_Lambda80_Lambda5 = "-";
            }
            catch
            {
                colorCode_Lambda80_Lambda5 = "-";
            }
        }

        /// <summary>
        /// Gets the transmission coefficient of the glass material interpolated for certain values.
        /// </summary>
        /// <param name="Wavelength">Wavelength</param>
        /// <param name="ThicknessMM">Thickness in mm</param>
        /// <param name="WavelengthTolerance">Tolerance in comparison between wavelength values</param>
        public double GetTransmissionCoefficient(double Wavelength, double ThicknessMM, double WavelengthTolerance = 0.0001)
        {
            // A stored entry within the tolerance wins, with the thickness adjustment left to that
            // entry's GetCoefficient.
            Transmission item = transmissionCoeffs.FirstOrDefault(c => Math.Abs(c.WaveLength - Wavelength) < WavelengthTolerance);
            if (item != null) return item.GetCoefficient(ThicknessMM);

            // Outside the stored range the nearest end value is returned unchanged. This relies on
            // the list being in ascending order and on it not being empty.
            if (Wavelength > transmissionCoeffs.Last().WaveLength)
                return transmissionCoeffs.Last().GetCoefficient(ThicknessMM);
            else if (Wavelength < transmissionCoeffs.First().WaveLength)
                return transmissionCoeffs.First().GetCoefficient(ThicknessMM);

            // These are the nearest stored wavelengths above and below the request.
            Transmission topValue = transmissionCoeffs.First(t => t.WaveLength > Wavelength);
            Transmission bottomValue = transmissionCoeffs.Last(t => t.WaveLength < Wavelength);

            // interpolate values 
            return bottomValue.GetCoefficient(ThicknessMM) + ((topValue.GetCoefficient(ThicknessMM) - bottomValue.GetCoefficient(ThicknessMM)) * (1 - ((topValue.WaveLength - Wavelength) / (topValue.WaveLength - bottomValue.WaveLength))));
        }

        /// <summary>
        /// Gets the interpolated refractive index of the glass material for certain wavelength.
        /// </summary>
        /// <param name="WavelengthTolerance">Tolerance in comparison between wavelength values</param>
        public double GetRefractiveIndex(double Wavelength, double WavelengthTolerance = 0.0001)
        {
            // Values computed during FillRefractiveIndices are stored, so later requests at those
            // wavelengths return the stored value instead of evaluating a model again.
            RefractiveIndex item = refractiveIndices.FirstOrDefault(r => Math.Abs(r.Wavelength - Wavelength) < WavelengthTolerance);
            if (item != null) return item.RefIndex;

            // Sellmeier takes precedence over Laurent when both are set; interpolation over the
            // samples is used only when neither model exists.
            if (Dispersion_Sellmeier != null)
                return Dispersion_Sellmeier.GetRefIndex(Wavelength);
            else if (Dispersion_Laurent != null)
                return Dispersion_Laurent.GetRefIndex(Wavelength);
            else return InterpolatedSamples.GetRefIndex(refractiveIndices, Wavelength);
        }

        /// <summary>
        /// Returns the material name, so a glass turned into text shows as its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
