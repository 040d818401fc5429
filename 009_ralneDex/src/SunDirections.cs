/*
 * Computes the sun's direction in the sky from location, day number and clock time, as well as
 * sunrise and sunset hours, and provides a serializable record of one direction with a text label.
 * SunDirections keeps its inputs as properties. TimeAfterNoon turns clock time into hours relative
 * to noon, corrected by longitude, time zone and TimeEquation, and that value goes to
 * CalculateSunDirection together with a longitude and a latitude. Intermediate values live in
 * fields that every call overwrites, so only the out parameters carry results.
 */
using System;


namespace ralneDex
{
	[Serializable()]
	public class SunPositionData
	{
		string _dateTime = "";
		public string ScreenshotText { get { return _dateTime; } set { _dateTime = value; } }

		double _phi;
		public double Phi { get { return _phi; } set { _phi = value; } }

		double _theta;
		public double Theta { get { return _theta; } set { _theta = value; } }
		public SunPositionData() { }
		public SunPositionData(double phi, double theta, string ScreenshotText)
		{
			this.Theta = theta;
			this.Phi = phi;
			this.ScreenshotText = ScreenshotText;
		}
	}

	public class SunDirections
	{
		/// <summary>
		/// These are scratch fields for CalculateSunDirection and Refraction, and each call
		/// overwrites them.
		/// </summary>
		double DK, cosdec, sindec, lha, coslha, sinlha, coslat, sinlat, N, D, azimut, height, R;
		double h = -0.01454441043328608;

		private double _longitude = 10;
		public double Longitude { get { return _longitude; } set { _longitude = value; } }

		private double _latitude = 50;
		public double Latitude { get { return _latitude; } set { _latitude = value; } }

		private double _day = 1;
		public double Day { get { return _day; } set { _day = value; } }

		private double _time = 8;
		public double Time { get { return _time; } set { _time = value; } }

		private double _timezoneCorrection = 2;
		public double TimezoneCorrection { get { return _timezoneCorrection; } set { _timezoneCorrection = value; } }

		/// <summary>
		/// With the defaults Time 8, Longitude 10 and TimezoneCorrection 2, the result is 8 + 10/15
		/// - 2 - 12 = -5.33 hours, plus TimeEquation(Day). Negative values lie before noon.
		/// </summary>
		public double TimeAfterNoon => Time + Longitude / 15 - this.TimezoneCorrection - 12 + TimeEquation(Day);

		/// <summary>
		/// GetSunrise and GetSunset work in the noon-relative frame. Subtracting Longitude/15 and
		/// adding TimezoneCorrection undoes the shifts that TimeAfterNoon applies, which gives
		/// clock hours.
		/// </summary>
		public double Sunrise => GetSunrise(Day) - Longitude / 15 + TimezoneCorrection;
		public double Sunset => GetSunset(Day) - Longitude / 15 + TimezoneCorrection;

		public SunDirections()
		{

		}
		double Declination(double Day)
		{

			return 0.409526325277017 * Math.Sin(0.0169060504029192 * (Day - 80.0856919827619));
		}
		double TimeDifference(double Declination)
		{

			// Returns half the span between the crossings of height h, in hours: Acos yields
			// radians, and 12/π converts them, because π radians of hour angle equal 12 hours. The
			// Latitude property is used here. Acos returns NaN when its argument leaves [-1, 1].
			return 12 * Math.Acos((Math.Sin(h) - Math.Sin(_latitude * Math.PI / 180) * Math.Sin(Declination)) / (Math.Cos(_latitude * Math.PI / 180) * Math.Cos(Declination))) / Math.PI;
		}
		double TimeEquation(double Time)
		{
			return (-0.170869921174742 * Math.Sin(0.0336997028793971 * Time + 0.465419984181394)) - (0.129890681040717 * Math.Sin(0.0178674832556871 * Time - 0.167936777524864));
		}
		double GetSunrise(double Day)
		{
			return 12 - TimeDifference(Declination(Day)) - TimeEquation(Day);
		}
		double GetSunset(double Day)
		{
			return 12 + TimeDifference(Declination(Day)) - TimeEquation(Day);
		}

		public void CalculateSunDirection(double longitude, double latitude, double timeAfterNoon, out double Azimut, out double Inclination)
		{
			// Declination comes from the Day property, not from a parameter, while latitude comes
			// from the argument, so Day must be set before this call.
			DK = Declination(_day);
			cosdec = Math.Cos(DK);
			sindec = Math.Sin(DK);
			// Hours are converted to degrees at 15 per hour, and then to radians.
			lha = (timeAfterNoon * 1.000000049212868) * 15 * Math.PI / 180;
			coslha = Math.Cos(lha);
			sinlha = Math.Sin(lha);
			coslat = Math.Cos(latitude * Math.PI / 180);
			sinlat = Math.Sin(latitude * Math.PI / 180);

			N = -cosdec * sinlha;
			D = (sindec * coslat) - (cosdec * coslha * sinlat);

			azimut = Math.Atan2(N, D);
			// Atan2 returns values in (-π, π], and negative results are shifted by 2π so the
			// azimuth lies in [0, 360) degrees; for example, -π/2 becomes 270.
			if (azimut < 0) { azimut = azimut + (2 * Math.PI); }

			Azimut = azimut / (Math.PI / 180);


			height = Math.Asin((sindec * sinlat) + (cosdec * coslha * coslat));

			// Refraction takes the altitude in degrees but returns radians, so its result is added
			// before the conversion to degrees. The result is 90 minus the corrected altitude.
			Inclination = 90 - (height + Refraction(height / (Math.PI / 180))) / (Math.PI / 180);

		}

		double P = 1013.25;
		double T = 15;
		double Refraction(double inclination)
		{
			// P and T are reset to fixed values on every call, so assigning these fields anywhere
			// else has no effect on the result.
			P = 1013.25;
			T = 15;
			R = 0;
			R = ((Math.PI / 180d) * P * (0.1594d + (0.0196d * inclination) + ((0.00002d) * Math.Pow(inclination, 2)))) / ((273 + T) * (1 + (0.505 * inclination) + ((0.0845) * Math.Pow(inclination, 2))));
			return R;
		}

	}
}
