/*
 * Stores the length and angle units as Inventor UnitsTypeEnum values, defaulting to centimeters
 * and degrees. SaveSettings writes the instance through FX64_Serialization.writeXML, and
 * LoadSettings reads one back, copying both units only when the result is not null.
 */
using System;
using Inventor;

namespace ralneDex
{
    [Serializable]
    public class FX64_OpticSettings
    {
        public UnitsTypeEnum LengthUnit
        {
            get { return _lengthUnit; }
            set { _lengthUnit = value; }
        }

        public UnitsTypeEnum AngleUnit
        {
            get { return _angleUnit; }
            set { _angleUnit = value; }
        }

        private UnitsTypeEnum _lengthUnit = UnitsTypeEnum.kCentimeterLengthUnits;
        private UnitsTypeEnum _angleUnit = UnitsTypeEnum.kDegreeAngleUnits;

        public FX64_OpticSettings()
        {
        }

        /// <summary>
        /// Copies through the property setters; a null argSettings throws NullReferenceException.
        /// </summary>
        public FX64_OpticSettings(FX64_OpticSettings argSettings)
        {
            LengthUnit = argSettings.LengthUnit;
            AngleUnit = argSettings.AngleUnit;
        }

        public void SaveSettings(string path)
        {
            FX64_Serialization.writeXML(this, path);
        }

        public void LoadSettings(string path)
        {
            FX64_OpticSettings Settings = FX64_Serialization.readXML<FX64_OpticSettings>(path);

            if (Settings != null)
            {
                LengthUnit = Settings.LengthUnit;
                AngleUnit = Settings.AngleUnit;
            }
        }
        }
    }
