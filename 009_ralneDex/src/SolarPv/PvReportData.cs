/*
 * Builds a solar PV report by running one simulator over a copied field definition, giving the
 * design-point instant, a full year, the course of the definition's date, and four seasonal day
 * courses. Progress goes out as a fraction: 0 for the design point, 0.1 to 0.9 during the year
 * run, 0.9 for the day courses, and the cancellation token reaches every simulator call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ralneDex.SolarField;

namespace ralneDex.SolarPv {

public sealed class PvReportData {
    public PvDefinition Field;
    public PvInstant Design;
    public PvYear Year;
    public List<DaySample> Day;
    /// <summary>
    /// Created at construction so Compute can append to it directly; each entry pairs a day with
    /// that day's samples.
    /// </summary>
    public List<Tuple<DateTime, List<DaySample>>> Seasons = new List<Tuple<DateTime, List<DaySample>>>();

    public static PvReportData Compute(PvDefinition f, PvMesh mesh = null,
                                       Action<string, double> progress = null,
                                       CancellationToken cancel = default(CancellationToken)) {
    // Per-run snapshot: callers may share one PvDefinition, so the report
    // works on a private copy of it.
    f = PvDefinition.FromXml(f.ToXml());
    PvReportData r = new PvReportData { Field = f };
    PvSimulator sim = new PvSimulator(f, mesh, null);
    if (progress != null) progress(SolarText.T("Auslegungspunkt", Lang.Tr("Design point")), 0.0);
    r.Design = sim.At(f.DesignTimeUtc(), null, cancel);
    if (progress != null) progress(SolarText.T("Jahresertrag", Lang.Tr("Annual yield")), 0.1);
    // Maps the year run's progress x into the 0.1–0.9 band, so x = 0.5 reports 0.1 + 0.8 × 0.5 =
    // 0.5.
    r.Year = sim.Year(cancel, x => { if (progress != null) progress(SolarText.T("Jahresertrag", Lang.Tr("Annual yield")), 0.1 + 0.8 * x); });
    if (progress != null) progress(SolarText.T("Tagesverläufe", Lang.Tr("Courses of the day")), 0.9);
    r.Day = sim.Day(f.Date, 0.25, cancel);
    // seasonal profiles (equinox/solstice)
    foreach (int m in new[] { 3, 6, 9, 12 }) {
        // Seasonal days take the year of f.Date, so a definition dated in 2030 yields 21 March,
        // June, September and December 2030.
        var d = new DateTime(f.Date.Year, m, 21);
        r.Seasons.Add(Tuple.Create(d, sim.Day(d, 0.25, cancel)));
    }
    return r;
    }
}
}
