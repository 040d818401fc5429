using System;
using Inventor;

namespace ralneDex.Classes
{
    /// <summary>
    /// The data of one sun light source as the content center inserts it: place, date and time
    /// zone give the direction (CalculateSunAngles), written to the part's Azimuth and Inclination
    /// parameters (radians, as GetCartesianSunVector reads them); the inputs stay as attributes
    /// of the occurrence so that the dialog shows them again.
    /// </summary>
    public partial class FX64_LightSourceSun
    {
        public ComponentOccurrence LightSourceOccurrence { get; set; }
        public double Interval { get; set; } = 60;
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTime Date { get; set; } = DateTime.Today.AddHours(12);
        public TimeZoneInfo TimeZone { get; set; } = TimeZoneInfo.Local;
        public bool LightRendering { get; set; }
        public OpticData.FX64_Spectrum SunSpectrum { get; set; }

        /// <summary>
        /// The unit vector towards the sun (Z up) for an inclination from the zenith and an azimuth
        /// from north, both in degrees as CalculateSunAngles gives them.
        /// </summary>
        public static double[] GetCartesianSunVector(double inclination, double azimuth)
        {
            double i = inclination * Math.PI / 180, a = azimuth * Math.PI / 180;
            return new double[] { Math.Sin(i) * Math.Sin(a), Math.Sin(i) * Math.Cos(a), Math.Cos(i) };
        }

        public void SaveDataToOccurrence()
        {
            ComponentOccurrence occ = LightSourceOccurrence;
            CalculateSunAngles(Date, TimeZone, Latitude, Longitude, out double azimuth, out double inclination);
            Parameters parameters = ((PartComponentDefinition)occ.Definition).Parameters;
            parameters["Azimuth"].Value = azimuth * Math.PI / 180;
            parameters["Inclination"].Value = inclination * Math.PI / 180;
            occ.SetAttribute("FX64_LightSource_Type", "Sun");
            occ.SetAttribute("FX64_Sun_Interval", Interval, ValueTypeEnum.kDoubleType);
            occ.SetAttribute("FX64_Sun_Latitude", Latitude, ValueTypeEnum.kDoubleType);
            occ.SetAttribute("FX64_Sun_Longitude", Longitude, ValueTypeEnum.kDoubleType);
            occ.SetAttribute("FX64_Sun_Date", Date.ToString("o"));
            occ.SetAttribute("FX64_Sun_TimeZone", TimeZone.Id);
            occ.SetAttribute("FX64_Sun_LightRendering", LightRendering.ToString());
            if (SunSpectrum != null) occ.SetAttribute("FX64_LightSource_Spectrum", SunSpectrum.Name);
        }

        public void LoadDataFromOccurrence()
        {
            ComponentOccurrence occ = LightSourceOccurrence;
            Interval = occ.GetAttribute("FX64_Sun_Interval", Interval);
            Latitude = occ.GetAttribute("FX64_Sun_Latitude", Latitude);
            Longitude = occ.GetAttribute("FX64_Sun_Longitude", Longitude);
            DateTime date;
            if (DateTime.TryParse(occ.GetAttribute("FX64_Sun_Date", ""), null, System.Globalization.DateTimeStyles.RoundtripKind, out date)) Date = date;
            try { TimeZone = TimeZoneInfo.FindSystemTimeZoneById(occ.GetAttribute("FX64_Sun_TimeZone", TimeZone.Id)); } catch (Exception) { }
            LightRendering = occ.GetAttribute("FX64_Sun_LightRendering", "False") == "True";
        }
    }
}
