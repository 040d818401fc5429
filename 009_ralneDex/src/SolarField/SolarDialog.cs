/*
 * Styling and layout helpers for the Solar Field panels. SolarColors holds the fixed panel colours
 * and maps a quality value onto a red–amber–green ramp. SolarTabs builds tab pages, each holding a
 * two-column table inside a scrolling panel, with widths set at construction. SolarCanvas gives
 * derived controls flicker-free owner drawing in the panel colours.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.SolarField;

// Colours of the Solar Field panels.
internal static class SolarColors
{
   internal static readonly Color Back=Color.FromArgb( 53,56,57 );
   internal static readonly Color Box=Color.FromArgb( 40,43,44 );
   internal static readonly Color Text=Color.Gainsboro;
   internal static readonly Color Dim=Color.FromArgb( 150,150,150 );

   // Energy-yield quality: 0.40 red, 0.55 amber, 0.85 and above green.
   internal static Color Quality( double value )
   {
      // Maps 0.40..0.85 onto u in 0..1 and clamps outside that range; e.g. 0.625 gives u=0.5, the
      // second branch, RGB (225,215,60), and 0.40 gives (225,70,50).
      double u=Math.Max( 0, Math.Min( 1, (value-0.40)/0.45 ) );
      return u<0.5 ? Color.FromArgb( 225, (int)(70+300*u), 50 )
                   : Color.FromArgb( (int)(225-340*(u-0.5)), 215, 60 );
   }
}

// Left-docked tab control whose pages hold scrolling two-column tables of
// labels and boxes.
internal sealed class SolarTabs: TabControl
{
   readonly int _labels;
   readonly int _boxes;

   internal SolarTabs( string name, int labels, int boxes )
   {
      Name=name; _labels=labels; _boxes=boxes; Dock=DockStyle.Left;
      // Fits both absolute columns plus a vertical scroll bar and a fixed margin, so the table
      // needs no horizontal scrolling.
      Width=labels + boxes + SystemInformation.VerticalScrollBarWidth + 14;
      Padding=new Point( 9,5 );
   }

   internal TableLayoutPanel AddPage( string name, string title )
   {
      var page=new TabPage( title ) { Name=name, UseVisualStyleBackColor=false,
         BackColor=SolarColors.Back, ForeColor=SolarColors.Text };
      var scroll=new Panel { Dock=DockStyle.Fill, AutoScroll=true };
      // GrowAndShrink lets the table follow its rows, so the AutoScroll panel around it scrolls
      // once the rows overflow the page.
      var table=new TableLayoutPanel { ColumnCount=2, AutoSize=true,
         AutoSizeMode=AutoSizeMode.GrowAndShrink, Padding=new Padding( 0,4,0,6 ) };
      table.ColumnStyles.Add( new ColumnStyle( SizeType.Absolute, _labels ) );
      table.ColumnStyles.Add( new ColumnStyle( SizeType.Absolute, _boxes ) );
      scroll.Controls.Add( table );
      page.Controls.Add( scroll );
      TabPages.Add( page );
      return table;
   }
}

// Smooth image surface with native double buffering.
internal abstract class SolarCanvas: Control
{
   protected SolarCanvas()
   {
      SetStyle( ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
              | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true );
      BackColor=SolarColors.Box;
      ForeColor=SolarColors.Text;
   }
}
