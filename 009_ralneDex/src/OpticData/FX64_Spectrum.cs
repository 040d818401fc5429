using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace OpticData
{
    /// <summary>
    /// A light spectrum (also named TORDARIX_Spectrum): the waves as the spectrum files and the
    /// editor hold them, and WaveArray, the same pairs flat (wavelength at even, intensity at odd
    /// indexes) as the simulation uses them. LuminousEfficacy and RelativePower are worked out
    /// when read while they are -1; the editor sets them to -1 after a change.
    /// </summary>
    [Serializable()]
    public class FX64_Spectrum
    {
        public enum eSpectrumType
        {
            monochromatic,
            polychromatic
        }

        private List<Wave> _waves = new List<Wave>();
        private double[] _waveArray = new double[] { };
        private double _luminousEfficacy = -1;
        private double _relativePower = -1;

        public string Name { get; set; } = "New spectrum";
        public bool IsDeleted { get; set; } = false;
        public bool IsCustomSpectrum { get; set; } = false;
        public bool UseOverrideColor { get; set; } = false;
        public FX64_Color OverrideColor { get; set; } = null;

        public FX64_Spectrum()
        {
        }

        public FX64_Spectrum(string name)
        {
            Name = name;
        }

        /// <summary>
        /// A monochromatic spectrum: one wave of intensity 1.
        /// </summary>
        public FX64_Spectrum(double wavelength, string name)
        {
            Name = name;
            _waves.Add(new Wave(wavelength, 1));
        }

        [XmlArray("Waves"), XmlArrayItem("Wave", typeof(Wave))]
        public List<Wave> Waves
        {
            get { return _waves; }
            set
            {
                _waves = value ?? new List<Wave>();
                _waveArray = new double[] { };
            }
        }

        /// <summary>
        /// The waves as pairs; built from Waves while it is empty.
        /// </summary>
        [XmlIgnore()]
        public double[] WaveArray
        {
            get
            {
                if ((_waveArray == null || _waveArray.Length == 0) && _waves.Count > 0)
                    _waveArray = _waves.OrderBy(w => w.Length).SelectMany(w => new double[] { w.Length, w.Intensity }).ToArray();
                return _waveArray;
            }
            set { _waveArray = value ?? new double[] { }; }
        }

        /// <summary>
        /// Monochromatic when only one wavelength carries light.
        /// </summary>
        [XmlIgnore()]
        public eSpectrumType SpectrumType
        {
            get
            {
                int lit = 0;
                for (int i = 1; i < WaveArray.Length; i += 2)
                    if (WaveArray[i] > 0) lit++;
                return lit <= 1 ? eSpectrumType.monochromatic : eSpectrumType.polychromatic;
            }
        }

        /// <summary>
        /// The wavelength of the first wave that carries light (else of the first wave; 0 when empty).
        /// </summary>
        public double GetSingleWaveLength()
        {
            double[] a = WaveArray;
            for (int i = 0; i + 1 < a.Length; i += 2)
                if (a[i + 1] > 0) return a[i];
            return a.Length > 0 ? a[0] : 0;
        }

        /// <summary>
        /// The radiant power: each intensity weighted by half the gaps to its neighbours, as
        /// GetLuminousEfficacy weights the luminous flux; a single wave counts with its intensity.
        /// </summary>
        public double RelativePower
        {
            get
            {
                if (_relativePower == -1)
                {
                    double[] a = WaveArray;
                    double power = 0;
                    if (SpectrumType == eSpectrumType.monochromatic)
                    {
                        for (int i = 1; i < a.Length; i += 2) power += a[i];
                    }
                    else
                    {
                        for (int i = 0; i + 1 < a.Length; i += 2)
                        {
                            double left = i == 0 ? 0 : a[i] - a[i - 2];
                            double right = i + 2 >= a.Length ? 0 : a[i + 2] - a[i];
                            power += (left + right) / 2 * a[i + 1];
                        }
                    }
                    return power;
                }
                return _relativePower;
            }
            set { _relativePower = value; }
        }

        public double LuminousEfficacy
        {
            get
            {
                if (_luminousEfficacy == -1 && WaveArray.Length > 0)
                    return ralneDex.TORDARIX_SpectralColor.GetLuminousEfficacy(this);
                return _luminousEfficacy;
            }
            set { _luminousEfficacy = value; }
        }

        /// <summary>
        /// The colour the spectrum gives to the eye.
        /// </summary>
        [XmlIgnore()]
        public FX64_Color SpectrumColor
        {
            get { return new FX64_Color(ralneDex.TORDARIX_SpectralColor.GetColorFromSpectrum(this)); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
