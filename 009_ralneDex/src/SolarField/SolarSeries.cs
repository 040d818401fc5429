using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ralneDex.SolarField;

public enum SeriesKind { Day, Year }

public sealed class SeriesFrame
{
   public DateTime Utc;
   public SolarResult Result;
   public double Energy;     // integrated up to this frame (day series only)
   public double Position;   // hour of day or day of year (abscissa)
}

// Time-sliced flux: frames spread over the daylight hours of a day or
// over the days of a year. Each frame carries the whole solved receiver.
public sealed class SolarSeries
{
   public SeriesKind Kind;
   public double From;       // first and last position on the abscissa
   public double To;
   public double PeakFlux;   // max over all frames
   public double PeakPower;  // max over all frames
   public List<SeriesFrame> Frames=new List<SeriesFrame>();

   // Daylight span of a date in whole hours of local field time; the
   // whole day when the sun does not rise.
   public static void DaylightHours( FieldDefinition f, DateTime date, out double from, out double to )
   {
      // Daylight leaves set at or below rise when the sun never comes up. Otherwise the span is
      // widened to whole hours. Example: 6.25 to 20.5 gives 6 to 21.
      Daylight( f, date, out double rise, out double set );
      if ( set<=rise ) { from=0; to=24; return; }
      from=Math.Floor( rise ); to=Math.Min( 24, Math.Ceiling( set ) );
   }

   // European summer time: the field's legal clock shifts, sun stays.
   public static double ClockOffset( FieldDefinition f, DateTime date )
   {
      return ClockOffset( f.Latitude, f.Longitude, f.UtcOffset, f.Date, date );
   }

   /// <summary>
   /// UtcOffset is taken as the clock offset on the design date. Only the change in summer-time
   /// state is added. Example: design in January with offset 1, date in July, gives 2.
   /// </summary>
   public static double ClockOffset( double latitude, double longitude, double offset, DateTime designDate, DateTime date )
   {
      // Summer time applies only to fields in Europe.
      if ( !(longitude>-25 && longitude<45 && latitude>30 && latitude<72) ) return offset;
      return offset + (EuropeanSummer( date ) ? 1 : 0) - (EuropeanSummer( designDate ) ? 1 : 0);
   }

   static bool EuropeanSummer( DateTime date )
   {
      // Summer time runs from the last Sunday of March, inclusive, to the last Sunday of October,
      // exclusive. Only dates are compared.
      DateTime start=LastSunday( date.Year, 3 ), end=LastSunday( date.Year, 10 );
      return date.Date>=start && date.Date<end;
   }

   static DateTime LastSunday( int year, int month )
   {
      var last=new DateTime( year, month, DateTime.DaysInMonth( year, month ) );
      // Sunday is 0, so a month ending on a Sunday returns that day.
      return last.AddDays( -(int)last.DayOfWeek );
   }

   public static void Daylight( FieldDefinition f, DateTime date, out double rise, out double set )
   {
      // Every minute with the sun up widens the span. A day with no sun keeps rise 24 and set 0.
      rise=24; set=0;
      for ( int m=0; m<=1440; m++ )
      {
         DateTime t=date.Date.AddMinutes( m );
         if ( SunPosition.At( t.AddHours( -ClockOffset( f, date ) ), f.Latitude, f.Longitude ).Up )
         { rise=Math.Min( rise, m/60.0 ); set=Math.Max( set, m/60.0 ); }
      }
   }

   public static SolarSeries Plan( FieldDefinition f, SeriesKind kind, DateTime date, int frames )
   {
      var s=new SolarSeries { Kind=kind };
      if ( kind==SeriesKind.Day )
      {
         Daylight( f, date, out double rise, out double set );
         if ( set<=rise ) throw new ArgumentException( SolarText.T(
            "An diesem Tag geht die Sonne nicht auf.",
            Lang.Tr( "The sun does not rise on this day." ) ) );
         DaylightHours( f, date, out s.From, out s.To );
         // At least two frames, so frames-1 is never zero. Frames span the exact rise and set.
         // Example: 6.25 to 20.5 with 4 frames gives 6.25, 11, 15.75, 20.5.
         frames=Math.Max( 2, frames );
         for ( int i=0; i<frames; i++ )
         {
            double hour=rise+(set-rise)*i/(frames-1);
            s.Frames.Add( new SeriesFrame { Position=hour,
               Utc=date.Date.AddHours( hour-ClockOffset( f, date ) ) } );
         }
      }
      else
      {
         var jan1=new DateTime( date.Year, 1, 1 );
         int days=DateTime.IsLeapYear( date.Year ) ? 366 : 365;
         // Example: 365 days and 5 frames give positions 1, 92, 183, 274, 365.
         frames=Math.Max( 2, Math.Min( days, frames ) );
         s.From=1; s.To=days;
         for ( int i=0; i<frames; i++ )
         {
            int k=(int)Math.Round( (days-1)*i/(double)(frames-1) );
            s.Frames.Add( new SeriesFrame { Position=k+1,
               Utc=SunPosition.SolarNoon( jan1.AddDays( k ), f.Longitude ) } );
         }
      }
      return s;
   }

   public void Compute( FieldDefinition f, Action<int,int> progress=null,
                        CancellationToken cancel=default )
   {
      var solver=new FluxSolver( f );
      var field=f.Heliostats.Select( h => new Heliostat { X=h.X, Y=h.Y, Ring=h.Ring } ).ToList();
      // Peaks restart from zero on every run.
      PeakFlux=PeakPower=0;
      double energy=0;
      for ( int i=0; i<Frames.Count; i++ )
      {
         cancel.ThrowIfCancellationRequested();
         var frame=Frames[ i ];
         frame.Result=solver.Solve( field, frame.Utc, f.PixelSize, 32, cancel );
         // Trapezoid rule, with the first frame at 0. Example: power 10 and 20 over 0.5 h adds
         // 7.5.
         if ( Kind==SeriesKind.Day && i>0 )
            energy+=(frame.Result.Power+Frames[ i-1 ].Result.Power)/2
                    *(frame.Utc-Frames[ i-1 ].Utc).TotalHours;
         frame.Energy=energy;
         PeakFlux=Math.Max( PeakFlux, frame.Result.PeakFlux );
         PeakPower=Math.Max( PeakPower, frame.Result.Power );
         progress?.Invoke( i+1, Frames.Count );
      }
   }

   // Energy of one day at this field, summed from its day profile.
   public static double DayEnergy( FieldDefinition f, DateTime date, double stepHours=0.25,
                                   CancellationToken cancel=default )
   {
      // The XML round trip gives a separate definition, so setting Date leaves f untouched. This
      // sum is a rectangle rule, unlike the trapezoid in Compute.
      var runner=FieldDefinition.FromXml( f.ToXml() );
      runner.Date=date.Date;
      return FieldDesigner.DayProfile( runner, runner.Heliostats, stepHours, cancel )
         .Sum( d => d.Power ) * stepHours;
   }
}
