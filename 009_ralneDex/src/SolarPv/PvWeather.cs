using System;
using System.Globalization;
using System.IO;

namespace ralneDex.SolarPv;

/// <summary>Global, direct and diffuse irradiance over the year of one site. By default it
/// is generated — the Ineichen/Perez model with Linke turbidity. A measured file can be
/// loaded instead; EPW files and the PVGIS TMY files both work.</summary>
public sealed class PvWeather
{
    public List<PvWeatherPoint> Points = new();
    public bool Measured;
    public string Source = "";
    public double Latitude = double.NaN, Longitude = double.NaN;

    /// <summary>The weather this project determines its own way: its file when it has one,
    /// otherwise the generated cloudless year.</summary>
    public static PvWeather For(PvDefinition f)
        => string.IsNullOrEmpty(f.WeatherFile) ? ClearYear(f, f.Date.Year) : Load(f.WeatherFile, f.Date.Year);

    /// <summary>The clear-sky irradiance at one moment.</summary>
    public static PvWeatherPoint Clear(PvDefinition f, DateTime utc, double hours = ClearStep)
    {
        var sun = SolarField.SunPosition.At(utc, f.Latitude, f.Longitude);
        var p = new PvWeatherPoint { Utc = utc, Hours = hours, Temperature = f.AirTemperature, Wind = f.Wind };
        PvClearSky.Irradiance(sun.Elevation, f.Altitude, f.Turbidity, utc.DayOfYear, out p.Ghi, out p.Dni, out p.Dhi);
        return p;
    }

    /// <summary>One cloudless year a half hour at a time — what the simulation reads when
    /// there is no measured file.</summary>
    public const double ClearStep = 0.5;
    public static PvWeather ClearYear(PvDefinition f, int year)
    {
        var weather = new PvWeather { Source = SolarField.SolarText.T("Klarer Himmel (Ineichen/Perez, Linke-Trübung ", Lang.Tr("Clear sky (Ineichen/Perez, Linke turbidity ")) + f.Turbidity.ToString("0.0") + ")" };
        // Local midnight on 1 January, in UTC. With UtcOffset 1, this is 23:00 on 31 December of
        // the year before.
        DateTime start = new DateTime(year, 1, 1).AddHours(-f.UtcOffset);
        // A plain year has 365 × 24 / 0.5 = 17 520 points, and a leap year has 17 568.
        int points = (int)((DateTime.IsLeapYear(year) ? 366 : 365) * 24 / ClearStep);
        for (int i = 0; i < points; i++)
            weather.Points.Add(Clear(f, start.AddHours((i + 0.5) * ClearStep), ClearStep));
        return weather;
    }

    private List<Tuple<double, PvWeatherPoint>>? _sorted;
    private static double TimeOfYear(DateTime t)
    {
        // Any year maps onto 2001, so 29 February clamps to 28 February. The result is hours since
        // 1 January, from 0 up to 8760.
        DateTime n = new(2001, t.Month, Math.Min(t.Day, DateTime.DaysInMonth(2001, t.Month)));
        return ((n.AddHours(t.TimeOfDay.TotalHours)) - new DateTime(2001, 1, 1)).TotalHours;   // 2001 has no 29 February
    }

    /// <summary>The weather at one moment, read by its time of year and interpolated between
    /// the neighbouring points of the file when they lie less than six hours apart.
    /// 29 February reads as 28 February.</summary>
    public PvWeatherPoint At(PvDefinition f, DateTime utc)
    {
        // Generated weather computes the moment directly instead of reading Points.
        if (!Measured) return Clear(f, utc, ClearStep);
        double t = TimeOfYear(utc);
        // The sorted copy is built on the first call only. Points added later are not seen.
        _sorted ??= Points.Select(p => Tuple.Create(TimeOfYear(p.Utc), p)).OrderBy(p => p.Item1).ToList();
        // Binary search leaves lo on the last point at or before t. Before the first point lo is
        // 0, and frac clamps to 0.
        int lo = 0, hi = _sorted.Count - 1;
        while (hi - lo > 1)
        {
            int mid = (lo + hi) / 2;
            if (_sorted[mid].Item1 <= t) lo = mid; else hi = mid;
        }
        var a = _sorted[lo].Item2;
        var b = _sorted[hi].Item2;
        double span = _sorted[hi].Item1 - _sorted[lo].Item1;
        // Points six or more hours apart are not blended; a's values are used. For example, points
        // at 10 h and 11 h with t at 10.25 h give frac 0.25.
        double frac = span > 0 && span < 6 ? Math.Max(0, Math.Min(1, (t - _sorted[lo].Item1) / span)) : 0;
        return new PvWeatherPoint
        {
            Utc = utc, Hours = a.Hours,
            Ghi = a.Ghi + frac * (b.Ghi - a.Ghi), Dni = a.Dni + frac * (b.Dni - a.Dni), Dhi = a.Dhi + frac * (b.Dhi - a.Dhi),
            Temperature = a.Temperature + frac * (b.Temperature - a.Temperature),
            Wind = a.Wind + frac * (b.Wind - a.Wind)
        };
    }

    // ------------------------------------------------------ reading the files

    public static PvWeather Load(string file, int year)
    {
        string[] lines = File.ReadAllLines(file);
        // EPW is recognised by its LOCATION line and at least the eight header lines.
        if (lines.Length > 8 && lines[0].StartsWith("LOCATION,", StringComparison.OrdinalIgnoreCase)) return Epw(lines, file, year);
        if (lines.Any(l => l.StartsWith("time(UTC),", StringComparison.OrdinalIgnoreCase))) return Pvgis(lines, file, year);
        throw new ArgumentException(SolarField.SolarText.T("Unbekanntes Format. Erwartet wird eine PVGIS-TMY-Datei (CSV) oder eine EPW-Datei.", Lang.Tr("Unknown format. Expected a PVGIS TMY file (CSV) or an EPW file.")));
    }

    private static double Number(string text) => double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);

    private static double? Offset(IEnumerable<string> head)
    {
        foreach (string comment in head)
        {
            int i = comment.IndexOf("Irradiance Time Offset (h):", StringComparison.OrdinalIgnoreCase);
            // The value follows the label and is stripped of spaces, commas and quotes.
            if (i >= 0) return Number(comment.Substring(i + "Irradiance Time Offset (h):".Length).Trim(' ', ',', '"'));
        }
        return null;
    }

    /// <summary>An EnergyPlus weather file: eight header lines, then one hour a row, irradiances
    /// in 9999 when unknown. The hour stamp is the end of the hour, already in local standard
    /// time, at the time zone the header gives.</summary>
    private static PvWeather Epw(string[] lines, string file, int year)
    {
        string[] place = lines[0].Split(',');
        var w = new PvWeather { Measured = true, Source = "EPW " + Path.GetFileName(file) + " (" + place[1] + ")",
                                Latitude = Number(place[6]), Longitude = Number(place[7]) };
        // Place[8] is the header's time zone. The default shift turns the local end-of-hour stamp
        // into mid-hour UTC: in zone +1, hour 13 becomes 11.5 UTC. An offset given in the header
        // replaces the whole shift.
        double meridian = Number(place[8]), shift = Offset(lines.Take(8)) ?? (-0.5 - meridian);
        foreach (string line in lines.Skip(8))
        {
            string[] c = line.Split(',');
            if (c.Length < 22) continue;
            // Columns are month, day, and hour 1..24. Hour 24 is valid because it is added as
            // hours.
            int m = int.Parse(c[1]), d = int.Parse(c[2]), h = int.Parse(c[3]);
            // A leap day is dropped when the target year has none.
            if (m == 2 && d == 29 && !DateTime.IsLeapYear(year)) continue;
            double dni = Number(c[14]), dhi = Number(c[15]), ghi = Number(c[13]);
            // A file with missing irradiance is rejected rather than filled in.
            if (ghi >= 9999 || dni >= 9999 || dhi >= 9999)
                throw new ArgumentException(SolarField.SolarText.T("Die EPW-Datei hat Lücken in der Einstrahlung.", Lang.Tr("The EPW file has gaps in the irradiance.")));
            w.Points.Add(new PvWeatherPoint
            {
                Utc = new DateTime(year, m, d).AddHours(h + shift), Hours = 1,
                Ghi = Math.Max(0, ghi), Dni = Math.Max(0, dni), Dhi = Math.Max(0, dhi),
                Temperature = Number(c[6]) >= 99 ? 20 : Number(c[6]), Wind = Number(c[21]) >= 999 ? 1 : Number(c[21])
            });
        }
        return Checked(w);
    }

    /// <summary>A PVGIS TMY file: a metadata block, then "time(UTC),T2m,RH,G(h),Gb(n),Gd(h),IR(h),
    /// WS10m,..." one hour a row, the time in UTC.</summary>
    private static PvWeather Pvgis(string[] lines, string file, int year)
    {
        var w = new PvWeather { Measured = true, Source = "PVGIS-TMY " + Path.GetFileName(file) };
        int header = Array.FindIndex(lines, l => l.StartsWith("time(UTC),", StringComparison.OrdinalIgnoreCase));
        foreach (string line in lines.Take(header))
        {
            int colon = line.IndexOf(':');
            if (colon < 0) continue;
            if (line.StartsWith("Latitude", StringComparison.OrdinalIgnoreCase)) w.Latitude = Number(line.Substring(colon + 1).Trim());
            if (line.StartsWith("Longitude", StringComparison.OrdinalIgnoreCase)) w.Longitude = Number(line.Substring(colon + 1).Trim());
        }
        // Without an offset in the file, the times are taken as UTC.
        double shift = Offset(lines.Take(header)) ?? 0;     // TMY is UTC already
        var columns = lines[header].Split(',').Select(c => c.Trim()).ToList();
        Func<string, int> col = name =>
        {
            int i = columns.FindIndex(c => c.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new ArgumentException(SolarField.SolarText.T("In der PVGIS-Datei fehlt die Spalte ", Lang.Tr("The PVGIS file lacks the column ")) + name + ".");
            return i;
        };
        int iT = col("T2m"), iG = col("G(h)"), iB = col("Gb(n)"), iD = col("Gd(h)"), iW = col("WS10m");
        foreach (string line in lines.Skip(header + 1))
        {
            string[] c = line.Split(',');
            // Only rows stamped like yyyyMMdd:HHmm and as wide as the header are read. Footer and
            // note lines are skipped.
            if (c.Length < columns.Count || c[0].Length != 13 || c[0][8] != ':') continue;
            DateTime t = DateTime.ParseExact(c[0], "yyyyMMdd:HHmm", CultureInfo.InvariantCulture);
            if (t.Month == 2 && t.Day == 29 && !DateTime.IsLeapYear(year)) continue;    // the 8,760-hour year
            w.Points.Add(new PvWeatherPoint
            {
                Utc = new DateTime(year, t.Month, t.Day, t.Hour, t.Minute, 0).AddHours(shift), Hours = 1,
                Ghi = Math.Max(0, Number(c[iG])), Dni = Math.Max(0, Number(c[iB])), Dhi = Math.Max(0, Number(c[iD])),
                Temperature = Number(c[iT]), Wind = Number(c[iW])
            });
        }
        return Checked(w);
    }

    private static PvWeather Checked(PvWeather weather)
    {
        // A full year is 8760 hours. Below 8000, more than about a month is missing.
        if (weather.Points.Count < 8000)
            throw new ArgumentException(SolarField.SolarText.T("Die Wetterdatei enthält nur ", Lang.Tr("The weather file has only ")) + weather.Points.Count + SolarField.SolarText.T(" Stunden; erwartet wird ein ganzes Jahr.", Lang.Tr(" hours; a full year is expected.")));
        return weather;
    }
}
