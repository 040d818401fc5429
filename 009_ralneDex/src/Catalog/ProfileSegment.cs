namespace ralneDex.Catalog;

/// <summary>
/// A profile segment: a line from (X0, Y0) to (X1, Y1), or an arc through (Xm, Ym).
/// </summary>

struct ProfileSegment
{
   /// <summary>
   /// Defaults to false, so a new segment is a line.
   /// </summary>
   public bool IsArc;
   public double X0;
   public double Y0;
   public double Xm;
   public double Ym;
   public double X1;
   public double Y1;
}
