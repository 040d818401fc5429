using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Catalog
{
    /// <summary>
    /// This class holds data about an light-spectrum. It keeps a list of contained wavelengths and has methods to determine min and max wavelengths.
    /// </summary>
    public class Spectrum
    {
        private string _name = "New spectrum";
        private int _relativePower = 0;
        private List<Wave> _waves = new List<Wave>();

        /// <summary>
        /// This property represents the name of the lightsource.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// This property represents the lightsources's power relative to luminous efficiency function.
        /// </summary>
        public int RelativePower
        {
            get
            {
                return _relativePower;
            }
            set
            {
                _relativePower = value;
            }
        }

        /// <summary>
        /// his property represents a list of all containing wave-properties.
        /// </summary>
        [XmlArray("Waves"), XmlArrayItem("Wave", typeof(Wave))]
        public List<Wave> Waves
        {
            get
            {
                return _waves;
            }
            set
            {
                _waves = value;
            }
        }

        /// <summary>
        /// The method is default-constructor.
        /// </summary>
        public Spectrum()
        {
        }

        /// <summary>
        /// The method is constructor.
        /// </summary>
        public Spectrum(string Name, int RelativePower)
        {
            this.Name = Name;
            this.RelativePower = RelativePower;
        }

        /// <summary>
        /// The method scans the list of waves and determines the lowest wavelength.
        /// </summary>
        public double GetMinWavelength()
        {
            // Each call copies and sorts every length again. Call GetWavelengthRange once when
            // both ends are needed.
            double Min, Max;
            GetWavelengthRange(out Min, out Max);
            return Min;
        }

        /// <summary>
        /// The method scans the list of waves and determines the highest wavelength.
        /// </summary>
        public double GetMaxWavelength()
        {
            double Min, Max;
            GetWavelengthRange(out Min, out Max);
            return Max;
        }

        /// <summary>
        /// The method scans the list of waves and determines the lowest and highest wavelengths.
        /// </summary>
        public void GetWavelengthRange(out double Min, out double Max)
        {
            // The lengths are copied into a separate list before sorting, so the order of Waves
            // itself is left as it is.
            List<double> MyWaveList = new List<double>();

            foreach (Wave MyWave in this.Waves)
            {
                MyWaveList.Add(MyWave.Length);
            }

            MyWaveList.Sort();

            double MyTestValue;

            //Determine min-value.
            if (MyWaveList.Count > 0)
            {
                // Min starts at 0 and is replaced only by the first positive length after sorting.
                // Zero or negative lengths are skipped, and if none is positive Min stays 0.
                Min = 0;
                foreach (double MyValue in MyWaveList)
                {
                    MyTestValue = MyValue;
                    if (MyTestValue > 0)
                    {
                        Min = MyTestValue;
                        break;
                    }
                }

                // Max is the last sorted value and, unlike Min, does not skip non-positive
                // lengths. For example, lengths 0, 450, 380 and 700 give Min 380 and Max 700.
                Max = MyWaveList[MyWaveList.Count - 1];
            }
            else
            {
                // An empty spectrum reports 0 for both ends, the same Min as a spectrum with no
                // positive length.
                Min = 0;
                Max = 0;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        public void OnDeserialization(object s)
        {
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
