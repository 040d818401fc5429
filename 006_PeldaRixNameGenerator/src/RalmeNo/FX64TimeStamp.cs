/*
 * Formats the current local time according to a "Part/Divider" spec. The part is Date, Time,
 * DateTime or TimeDate, and the divider is Minus, None, Space or Underscore.
 */
using System;

namespace RalmeNo
{
	[Serializable]
	public static class FX64TimeStamp
	{
		/// <summary>
		/// Returns Formatted Current DateTime
		/// </summary>
		/// <param name="DateTimeFormat">String containing format of the required DateTime. E.g. Date/Underscore, Time/None</param>
		/// <returns>Formatted DateTime</returns>
		public static string getFormattedCurrentDateTime(string DateTimeFormat)
		{
			string tsString = "";
			DateTime timestamp = DateTime.Now;

			string first, second, divider, timeString, dateString;

			// The spec must contain a '/'. Without one, Split returns a single item and reading
			// index 1 throws.
			first = DateTimeFormat.Split('/')[0];
			second = DateTimeFormat.Split('/')[1];
			// An unrecognized divider name keeps "-".
			divider = "-";
			switch (second)
			{
				case "Minus": divider = "-"; break;
				case "None": divider = ""; break;
				case "Space": divider = " "; break;
				case "Underscore": divider = "_"; break;
			}
			// Each field is padded to two digits. At 9:05:07 with "Underscore" the result is
			// "09_05_07".
			timeString = (timestamp.TimeOfDay.Hours.ToString().Length == 1 ? "0" + timestamp.TimeOfDay.Hours.ToString() : timestamp.TimeOfDay.Hours.ToString()) + divider +
						(timestamp.TimeOfDay.Minutes.ToString().Length == 1 ? "0" + timestamp.TimeOfDay.Minutes.ToString() : timestamp.TimeOfDay.Minutes.ToString()) + divider +
						(timestamp.TimeOfDay.Seconds.ToString().Length == 1 ? "0" + timestamp.TimeOfDay.Seconds.ToString() : timestamp.TimeOfDay.Seconds.ToString());

			// The date uses the current culture's short pattern, with '.', '\' and '/' replaced by
			// the divider, so field order depends on the culture.
			dateString = timestamp.Date.ToShortDateString().Replace(".", divider).Replace("\\",divider).Replace("/",divider);

			// An unrecognized first part leaves the result as an empty string.
			switch (first)
			{
				case "Date": tsString = dateString; break;
				case "Time": tsString = timeString; break;
				case "DateTime": tsString = dateString + divider + timeString; break;
				case "TimeDate": tsString = timeString + divider + dateString; break;
			}

			return tsString;
		}
	}
}
