/*
 * Converts a site, day of year and clock time into sun angles. SunDirections keeps longitude,
 * latitude, day, time and timezone correction as settable state. TimeAfterNoon turns that state
 * into hours from solar noon, and CalculateSunDirection takes that value with a latitude and
 * returns azimuth and inclination in degrees, using the declination of the stored day.
 * SunPositionData is a serializable record of two angles and a caption.
 */
using System;
using System.Windows.Forms;
using System.Xml.XPath;
using RayTracerOpenCL;

using Inventor;



namespace ralneDex
{
    [Serializable]
    public class SunPositionData
    {
        private double _phi = 0;
        private double _theta = 0;
        private string _dateTime = "";

        public SunPositionData()
        { 
        }

        public SunPositionData(double phi, double theta, string ScreenshotText)
        {
            this.Theta = theta;
            this.Phi = phi;
            this.ScreenshotText = ScreenshotText;
        }
        public string ScreenshotText {get { return _dateTime; }set { _dateTime = value; }}
        public double Phi { get { return _phi; } set { _phi = value; } }
        public double Theta { get { return _theta; } set { _theta = value; } }
    }
    
    public class SunDirections
    {
        private double h = -0.01454441043328608;
        private double _longitude = 10;
        private double _latitude = 50;
        private double _day = 1;
        private double _time = 8;
        private double _timezoneCorrection = 2;

        


        public SunDirections()
        {

        }

        public double Longitude { get { return _longitude; } set { _longitude = value; } } 
        public double Latitude { get { return _latitude; } set { _latitude = value; } }
        public double Day { get { return _day; } set { _day = value; } }
        public double Time { get { return _time; } set { _time = value; } }
        public double TimezoneCorrection { get { return _timezoneCorrection; } set { _timezoneCorrection = value; } }
        /// <summary>
        /// Dividing longitude by 15 turns degrees into hours. With the defaults (time 8, longitude
        /// 10, correction 2, day 1) this is 8 + 0.667 - 2 - 12 - 0.062 ≈ -5.40, so negative values
        /// mean before noon.
        /// </summary>
        public double TimeAfterNoon { get { return _time + _longitude / 15 - _timezoneCorrection - 12 + TimeEquation(_day); } }
        /// <summary>
        /// Sunrise and Sunset undo the longitude and timezone shifts of TimeAfterNoon to give clock
        /// time.
        /// </summary>
        public double Sunrise { get { return GetSunrise(_day) - _longitude / 15 + _timezoneCorrection; } }
        public double Sunset { get { return GetSunset(_day) - _longitude / 15 + _timezoneCorrection; } }


        private double Declination(double Day)
        {
            return 0.409526325277017 * Math.Sin(0.0169060504029192 * (Day - 80.0856919827619));
        }

        private double TimeDifference(double Declination)
        {
            // The arccosine times 12 / PI is half the time above h, in hours; when its argument
            // leaves [-1, 1] (the sun never crosses h that day) Math.Acos returns NaN, and so do
            // Sunrise and Sunset.
            return 12 * Math.Acos((Math.Sin(h) - Math.Sin(this._latitude * Math.PI / 180) * Math.Sin(Declination)) / (Math.Cos(this._latitude * Math.PI / 180) * Math.Cos(Declination))) / Math.PI;
            //                   acos(         (Sin(h) - Sin(phi)                                     * Sin(decl))         / (Cos(phi)                                     * Cos(decl)))
        }

        private double TimeEquation(double Time)
        {
            return -0.170869921174742 * Math.Sin(0.0336997028793971 * Time + 0.465419984181394) - 0.129890681040717 * Math.Sin(0.0178674832556871 * Time - 0.167936777524864);
        }

        private double GetSunrise(double Day)
        {
            // Sunrise and sunset lie that half-length before and after noon, both shifted by the
            // same time equation.
            return 12 - TimeDifference(Declination(Day)) - TimeEquation(Day);
        }

        private double GetSunset(double Day)
        {
            return 12 + TimeDifference(Declination(Day)) - TimeEquation(Day);
        }

        public void CalculateSunDirection(double longitude,double latitude, double timeAfterNoon,out double Azimut,out double Inclination)
        {
            DK = Declination(this._day);
            cosdec = Math.Cos(DK);
            sindec = Math.Sin(DK);
            // The hours after noon are turned into an hour angle in radians at 15 degrees per
            // hour.
            lha = timeAfterNoon * 1.000000049212868 * 15 * Math.PI / 180;
            coslha = Math.Cos(lha);
            sinlha = Math.Sin(lha);
            coslat = Math.Cos(latitude * Math.PI / 180);
            sinlat = Math.Sin(latitude * Math.PI / 180);
            N = -cosdec * sinlha;
            D = sindec * coslat - cosdec * coslha * sinlat;
            // Atan2 keeps the quadrant; a negative result is raised by 2 PI so Azimut falls in [0,
            // 360) degrees.
            azimut = Math.Atan2(N, D);
            if (azimut < 0) azimut = azimut + 2 * Math.PI;
            Azimut = azimut / (Math.PI / 180);
            height = Math.Asin(sindec * sinlat + cosdec * coslha * coslat);
            // Refraction takes the height in degrees, and its result is added to the radian
            // height, so Inclination is the corrected angle from the zenith in degrees.
            Inclination = 90 - (height + Refraction(height * (180 / Math.PI))) * (180 / Math.PI);
        }

        /// <summary>
        /// Each call of CalculateSunDirection overwrites these intermediates, so only the last
        /// call's values remain.
        /// </summary>
        private double DK = 0;
        private double cosdec = 0;
        private double sindec = 0;
        private double lha = 0;
        private double coslha = 0;
        private double sinlha = 0;
        private double coslat = 0;
        private double sinlat = 0;
        private double N = 0;
        private double D = 0;
        private double azimut = 0;
        private double height = 0;

        private double P = 1013.25;
        private double T = 15;
        private double R = 0;
        private double Refraction(double inclination)
        {
            // P and T are reset on every call, so the refraction always uses 1013.25 and 15
            // whatever the fields held.
            P = 1013.25;// temp
            T = 15;// temp
            R = 0;

            R = (0.017453292519943295) * P * (0.1594 + 0.0196 * inclination + 0.00002 * Math.Pow(inclination, 2)) / ((273 + T) * (1 + 0.505 * inclination + 0.0845 * Math.Pow(inclination, 2)));
            return R;
        }
    }

    
}
