namespace ralneDex.SolarField;

/// <summary>
/// A report line field alignment during PDF export.
/// </summary>

public enum PdfAlign { Left, Center, Right }

/// <summary>
/// The time span of a report series.
/// </summary>

public enum SeriesKind { Day, Year }
