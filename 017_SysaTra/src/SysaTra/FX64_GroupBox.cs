/*
 * Draws a panel with a rounded outline and a caption set into its top edge, and supplies the
 * rounded-rectangle path builder that the outline uses. Colors come from FX64_Colors. SetColors
 * applies them to this panel, rebuilds the brushes that OnPaint uses, and walks every child
 * control. Any child that implements FX64_IDisplayColors gets its own SetColors call. OnPaint
 * first strokes the outline, then fills a background-colored box over it where the caption goes,
 * then draws the caption text inside that box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security.Permissions;

namespace SysaTra
{
	public class FX64_GroupBox : Panel, FX64_IDisplayColors
	{
		public enum GroupBorderColorEnum
		{
			Black,
			Blue,
			Gray
		}

		SolidBrush _backgroundBrush = new SolidBrush(FX64_Colors.BackColor);
        SolidBrush _textBrush = new SolidBrush(FX64_Colors.ForeColor);
        Pen _pen = new Pen(FX64_Colors.ForeColor, 1);
        string _captionText = "NewGroup";

		/// <summary>
		/// NoClip lets glyphs that overhang the measured layout rectangle still be drawn.
		/// </summary>
		StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
        Font f = null;

		private System.ComponentModel.IContainer components = null;

		public FX64_GroupBox()
		{
			InitializeComponent();
            SetColors();
            // --- e.Graphics.DrawString() uses this font...

            f = new Font("Calibri", 8.25f, FontStyle.Regular);

		}

		~FX64_GroupBox()
		{
			f.Dispose();
		}
       
		[Localizable(true),
		Category("Appearance"),
		Description("Gets or sets the caption text")]
		public string CaptionText
		{
			get { return _captionText; }
			set
			{
				_captionText = value;
			}
		}

		private void FX64_GroupBox_Resize(object sender, System.EventArgs e)
		{
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) 
		{
			// The outline starts at y=6, so its top edge runs through the caption band. The -5 and
			// -10 keep the right and bottom edges inside the control. At the designer size
			// 601x345, the path spans (2,6) to (598,341) with corner radius 8.
			e.Graphics.DrawPath(_pen, RoundedRectangle.Create(2, 6, this.Size.Width - 5, this.Size.Height - 10, 8));
			// This box starts at x=10 and is 2 pixels wider than the text drawn at x=12. It covers
			// the outline behind the caption, so the line appears to stop on both sides of the
			// text.
			e.Graphics.FillRectangle(_backgroundBrush, new RectangleF(10, 0, e.Graphics.MeasureString(_captionText, f).Width + 2, e.Graphics.MeasureString(_captionText, f).Height));
			e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			e.Graphics.DrawString(_captionText, f, _textBrush, new RectangleF(12, 0, e.Graphics.MeasureString(_captionText, f).Width, e.Graphics.MeasureString(_captionText, f).Height), sf);
		}

        public void SetColors()
        {
            try
            {
                this.ForeColor = FX64_Colors.ForeColor;
                this.BackColor = FX64_Colors.BackColor;
                // New brushes replace the ones built by the field initializers. OnPaint reads
                // these fields, so the next paint uses the current colors.
                _backgroundBrush = new SolidBrush(FX64_Colors.BackColor);
                _textBrush = new SolidBrush(FX64_Colors.ForeColor);
            }
            catch { }

            recursecontrols(this, FX64_Colors.ForeColor, FX64_Colors.BackColor);

            this.Invalidate();
        }

        /// <summary>
        /// Visits every descendant depth first. The colors it sets are read from FX64_Colors
        /// directly; the foreColor and backColor arguments are only passed down.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control control in parentControl.Controls)
            {
                control.ForeColor = FX64_Colors.ForeColor;
                control.BackColor = FX64_Colors.BackColor;

                // Setting this to false makes these controls render text with GDI instead of GDI+.
                if (control is Label)
                {
                    (control as Label).UseCompatibleTextRendering = false;
                }
                if (control is CheckBox)
                {
                    (control as CheckBox).UseCompatibleTextRendering = false;
                }
                if( control is RadioButton)
                {
                    (control as RadioButton).UseCompatibleTextRendering = false;
                }

                // Nested FX64_IDisplayColors controls also apply their own color rules.
                if (control is FX64_IDisplayColors)
                {
                    (control as FX64_IDisplayColors).SetColors();
                }

                if (control.Controls != null)
                {
                    recursecontrols(control, foreColor, backColor);
                }
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // FX64_GroupBox
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.MinimumSize = new System.Drawing.Size(20, 20);
            this.Name = "ralneDex.FX64_Controls.FX64_GroupBox";
            this.Size = new System.Drawing.Size(601, 345);
            this.Resize += new System.EventHandler(this.FX64_GroupBox_Resize);
            this.ResumeLayout(false);

		}
		#endregion
	}


		/// <summary>
		/// Holds only static path builders. The protected constructor allows subclassing but not
		/// direct creation.
		/// </summary>
		public abstract class RoundedRectangle
	{
		/// <summary>
		/// Flags values can be combined. All is 15, which rounds every corner.
		/// </summary>
		[Flags]
		public enum RectangleCorners
		{
			None = 0,
			TopLeft = 1,
			TopRight = 2,
			BottomLeft = 4,
			BottomRight = 8,
			All = TopLeft | TopRight | BottomLeft | BottomRight,
		}

		protected RoundedRectangle()
		{
		}

		/// <summary>
		/// Builds a closed path clockwise from the top left. Each rounded corner is a quarter arc
		/// in a box of side 2*radius; each square corner is two lines meeting at the corner. The
		/// straight edges join the corner points. Example: x=2, y=6, width=596, radius=8 gives
		/// xw=598 and xwr2=582, so the top-right arc sits in a 16x16 box at (582,6).
		/// </summary>
		public static GraphicsPath Create(Int32 x, Int32 y, Int32 width, Int32 height, Int32 radius, RectangleCorners corners)
		{
			Int32 xw = x + width;
			Int32 yh = y + height;
			Int32 xwr = xw - radius;
			Int32 yhr = yh - radius;
			Int32 xr = x + radius;
			Int32 yr = y + radius;
			Int32 r2 = radius * 2;
			Int32 xwr2 = xw - r2;
			Int32 yhr2 = yh - r2;

			GraphicsPath p = new GraphicsPath();
			p.StartFigure();

			// Top Left Corner
			if ((RectangleCorners.TopLeft & corners) == RectangleCorners.TopLeft)
				p.AddArc(x, y, r2, r2, 180, 90);
			else
			{
				// The square corner ends at (xr,y), where an arc would have ended, so the top edge
				// continues from the same point either way.
				p.AddLine(x, yr, x, y);
				p.AddLine(x, y, xr, y);
			}

			// Top Edge
			p.AddLine(xr, y, xwr, y);

			// Top Right Corner
			if ((RectangleCorners.TopRight & corners) == RectangleCorners.TopRight)
				p.AddArc(xwr2, y, r2, r2, 270, 90);
			else
			{
				p.AddLine(xwr, y, xw, y);
				p.AddLine(xw, y, xw, yr);
			}

			// Right Edge
			p.AddLine(xw, yr, xw, yhr);

			// Bottom Right Corner
			if ((RectangleCorners.BottomRight & corners) == RectangleCorners.BottomRight)
				p.AddArc(xwr2, yhr2, r2, r2, 0, 90);
			else
			{
				p.AddLine(xw, yhr, xw, yh);
				p.AddLine(xw, yh, xwr, yh);
			}

			// Bottom Edge
			p.AddLine(xwr, yh, xr, yh);

			// Bottom Left Corner
			if ((RectangleCorners.BottomLeft & corners) == RectangleCorners.BottomLeft)
				p.AddArc(x, yhr2, r2, r2, 90, 90);
			else
			{
				p.AddLine(xr, yh, x, yh);
				p.AddLine(x, yh, x, yhr);
			}

			// Left Edge
			p.AddLine(x, yhr, x, yr);

			// Joins the end of the left edge back to the start of the figure.
			p.CloseFigure();
			return p;
		}
		public static GraphicsPath Create(Rectangle rect, Int32 radius, RectangleCorners c)
		{
			return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c);
		}
		public static GraphicsPath Create(Int32 x, Int32 y, Int32 width, Int32 height, Int32 radius)
		{
			return Create(x, y, width, height, radius, RectangleCorners.All);
		}
		public static GraphicsPath Create(Rectangle rect, Int32 radius)
		{
			return Create(rect.X, rect.Y, rect.Width, rect.Height, radius);
		}
		public static GraphicsPath Create(Int32 x, Int32 y, Int32 width, Int32 height)
		{
			// With no radius given, the corners use a radius of 5.
			return Create(x, y, width, height, 5);
		}
		public static GraphicsPath Create(Rectangle rect)
		{
			return Create(rect.X, rect.Y, rect.Width, rect.Height);
		}
	}
}
