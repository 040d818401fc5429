/*
 * Draws a year as two heat maps, with months across and hours of the day down: mean power on top
 * and shading loss below. Show stores the year and asks PvPictures for the first and last hour to
 * display. OnPaint lays out both bands and records their rectangles in _areas. OnMouseMove maps
 * the pointer back to a month and hour through those rectangles and shows a one-line readout.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ralneDex.SolarField;

namespace ralneDex.SolarPv;

/// <summary>A year at a glance: each hour of the year, one point in time.</summary>
sealed class PvYearView : SolarCanvas
{
    PvYear _year;
    int _first, _last;
    string _readout = "";

    /// <summary>
    /// A null year leaves the previous hour range in place, and the next paint shows only the
    /// computing message.
    /// </summary>
    internal void Show( PvYear year )
    {
        _year = year;
        if( year != null )
            PvPictures.OverviewHours( year, out _first, out _last );
        Invalidate();
    }

    /// <summary>
    /// OnPaint writes these rectangles and OnMouseMove reads them, so no readout appears before the
    /// first paint.
    /// </summary>
    readonly RectangleF[] _areas = new RectangleF[2];

    protected override void OnMouseMove( MouseEventArgs e )
    {
        base.OnMouseMove( e );
        string text = "";
        if( _year != null )
        {
            foreach( var area in _areas )
            {
                if( !area.Contains( e.Location ) )
                    continue;
                // The month is the pointer's fraction of the width times 12, clamped to 0–11. For
                // example, 100 pixels into a 240-pixel area gives 5, which is June.
                int month = Math.Max( 0, Math.Min( 11, (int)( ( e.X - area.X ) / area.Width * 12 ) ) );
                // The hour is mapped the same way over the rows from _first to _last and clamped
                // into that range.
                int hour = Math.Max( _first, Math.Min( _last,
                    _first + (int)( ( e.Y - area.Y ) / area.Height * ( _last - _first + 1 ) ) ) );
                text = new DateTime( 2026, month + 1, 1 ).ToString( "MMM" )
                    + " " + hour.ToString( "00" ) + "–" + ( hour + 1 ).ToString( "00" )
                    + " " + SolarText.T( "Uhr", "h" ) + ": " + PvPictures.Power( _year.MeanPower[month, hour] )
                    + ", " + SolarText.T( "Schatten ", Lang.Tr( "shading " ) )
                    + ( 100 * _year.ShadingLoss[month, hour] ).ToString( "0.0" ) + " %";
            }
        }
        // Repainting happens only when the readout text actually changes, not on every pointer
        // movement.
        if( text != _readout )
        {
            _readout = text;
            Invalidate();
        }
    }

    protected override void OnPaint( PaintEventArgs e )
    {
        var g = e.Graphics;
        g.Clear( BackColor );
        using var ink = new SolidBrush( ForeColor );
        using var dim = new SolidBrush( SolarColors.Dim );
        g.DrawString( SolarText.T( "Jahresübersicht (Monat × Uhrzeit)", Lang.Tr( "Year at a glance (month × time)" ) ),
            Font, ink, 6, 5 );
        if( _year == null )
        {
            g.DrawString( SolarText.T( "wird gerechnet ...", Lang.Tr( "computing ..." ) ), Font, dim, 6, 24 );
            return;
        }
        g.DrawString( _readout, Font, ink, 6, 22 );

        // The top 44 pixels hold the title and readout, and the remaining height is split evenly
        // between the two bands.
        float band = ( Height - 44 ) / 2f;
        for( int n = 0; n < 2; n++ )
        {
            float top = 44 + n * band;
            var area = new RectangleF( 34, top + 18, Width - 42, band - 38 );
            _areas[n] = area;
            if( area.Width < 60 || area.Height < 30 )
                continue;
            // The second band selects shading loss, and each cell's color is its value divided by
            // the band's scale.
            var value = PvPictures.OverviewValue( _year, n == 1, out double scale );
            g.DrawString( n == 0 ? SolarText.T( "Mittlere Leistung, hell = ", Lang.Tr( "Mean power, bright = " ) ) + PvPictures.Power( scale )
                                    : SolarText.T( "Verlust durch Schatten, hell = ", Lang.Tr( "Shading loss, bright = " ) ) + ( 100 * scale ).ToString( "0" ) + " %",
                Font, dim, 6, top + 1 );
            float column = area.Width / 12, row = area.Height / ( _last - _first + 1 );
            for( int m = 0; m < 12; m++ )
            {
                for( int h = _first; h <= _last; h++ )
                    using( var brush = new SolidBrush( SolarPictures.Heat( value( m, h ) / scale ) ) )
                        g.FillRectangle( brush, area.X + m * column, area.Y + ( h - _first ) * row, column - 1, row - 0.5f );
                g.DrawString( new DateTime( 2026, m + 1, 1 ).ToString( "MMM" ).Substring( 0, 1 ), Font,
                    dim, area.X + m * column + column / 2 - 5, area.Bottom + 1 );
            }
            // When rows are shorter than 13 pixels, only every third hour is labelled so the
            // labels do not overlap.
            int step = row < 13 ? 3 : 2;
            for( int h = _first; h <= _last; h += step )
                g.DrawString( h.ToString( "00" ), Font, dim, 8, area.Y + ( h - _first ) * row + row / 2 - 7 );
        }
    }
}
