/*
 * A UserControl that paints its own progress bar. It draws a background shaded in two vertical
 * gradients, a fill whose width follows Value within Minimum and Maximum, and a centered label of
 * DisplayText plus the percentage. Minimum, Maximum and Value keep min ≤ val ≤ max by clamping,
 * and each one invalidates the control. The color and text properties only store their values, so
 * changes appear at the next repaint. The abort form therefore sets DisplayText and then calls
 * Update to show it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace CalculationStopper 
{
    public class TORDARIX_SmoothProgressBar : UserControl 
    {
		#region Parameters
		string _text = "";
        int min = 0;
        int max = 100;
        int val = 0;
        Color BarColor = Color.Blue;

        /// <summary>
        /// Painting colors: the inner pair sits at the middle line and the outer pair at the top
        /// and bottom edges, one pair for the background and one for the fill.
        /// </summary>
        Color innerGradientColor = Color.Black;
        Color outerGradientColor = Color.Gainsboro;
        Color progressInnerGradientColor = Color.Black;
        Color progressOuterGradientColor = Color.Gainsboro;
        IContainer components = null;

		#endregion

		public TORDARIX_SmoothProgressBar() 
		{ 
			InitializeComponent();
		}

		#region Parameter Properties

		/// <summary>
		/// The setters only store the color and do not repaint. The abort form sets these in its
		/// constructor, before the first paint.
		/// </summary>
		[Category("Data"), Description("Gradient mix color at the center")]
        public Color InnerGradientColor 
		{
            get 
			{ return innerGradientColor; }
            set 
			{ innerGradientColor = value; }
        }

		[Category("Data"), Description("Gradient mix color at the outside")]
		public Color OuterGradientColor 
		{
			get 
			{ return outerGradientColor; }
			set 
			{ outerGradientColor = value; }
		}

		[Category("Data"), Description("Progress Gradient mix color at the center")]
		public Color ProgressInnerGradientColor 
		{
			get 
			{ return progressInnerGradientColor; }
			set 
			{ progressInnerGradientColor = value; }
		}

		[Category("Data"), Description("Progress Gradient mix color at the outside")]
		public Color ProgressOuterGradientColor 
		{
			get 
			{ return progressOuterGradientColor; }
			set 
			{ progressOuterGradientColor = value; }
		}

		/// <summary>
		/// Assigning the text does not repaint; it shows at the next paint, which Value's
		/// Invalidate or a resize triggers.
		/// </summary>
		[Category("Data"), Description("Display Text")]
		public string DisplayText
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		#endregion

		#region Basics

		protected override void Dispose(bool disposing) 
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Invalidates the whole control so that both gradient halves and the fill are recomputed
        /// for the new size.
        /// </summary>
        protected override void OnResize(EventArgs e) 
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e) 
        {

            Graphics g = e.Graphics;

            // Static Bar
            Rectangle r1 = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height / 2);
            // The top half blends from outer to inner going down and the bottom half from inner to
            // outer, so the inner color meets at the middle. At height 20 each half is 10 pixels.
            LinearGradientMode lgm = LinearGradientMode.Vertical;
            LinearGradientBrush br1 = new LinearGradientBrush(r1, outerGradientColor, innerGradientColor, lgm);
            g.FillRectangle(br1, r1);

            r1 = new Rectangle(r1.Left, r1.Top + r1.Height, r1.Width, r1.Height);
            br1 = new LinearGradientBrush(r1, innerGradientColor, outerGradientColor, lgm);
            g.FillRectangle(br1, r1);

            // Progress Bar
            float ProgressPercent = ((float)(val - min) / (float)(max - min));
            // Nothing is filled up to 1%: value 1 of 100 gives 0.01 and draws no fill. The same
            // happens when Maximum equals Minimum, because 0 divided by 0 is not a number and
            // fails the comparison.
            if (ProgressPercent > 0.01)
            {
                Rectangle r2 = ClientRectangle;
                // The width truncates toward zero: 289 × 0.5 = 144.5 gives 144 pixels.
                r2.Width = (int)(r2.Width * ProgressPercent);
                r2.Height = ClientRectangle.Height / 2;
                lgm = LinearGradientMode.Vertical;
                LinearGradientBrush br2 = new LinearGradientBrush(r2, progressOuterGradientColor, progressInnerGradientColor, lgm);
                g.FillRectangle(br2, r2);

                r2 = new Rectangle(r2.Top, r2.Left + r2.Height, r2.Width, r2.Height);
                br2 = new LinearGradientBrush(r2, progressInnerGradientColor, progressOuterGradientColor, lgm);
                g.FillRectangle(br2, r2);
            }

            // Text
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // The label percentage is clamped to 0..100 and shown with two decimals in the current
            // culture's format. Value 1 of 3 with DisplayText "Build" reads "Build 33.33%".
            ProgressPercent = ProgressPercent = ProgressPercent * 100;
            if (ProgressPercent <= 0) ProgressPercent = 0;
            if (ProgressPercent >= 100) ProgressPercent = 100;
            SolidBrush brush = new SolidBrush(this.ForeColor);
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            g.DrawString(DisplayText + " " + String.Format("{0:0.00}", Math.Round ( ProgressPercent, 2)) + "%", Font, brush, ClientRectangle, sf);

            // Border
            switch (BorderStyle) 
            {
                case BorderStyle.Fixed3D:
                    Draw3DBorder(g);
                    break;
                case BorderStyle.FixedSingle:
                    DrawBorder(g);
                    break;
                case BorderStyle.None:
                    break;
            }

            // Dispose
            brush.Dispose();
        }

        #endregion

        #region Progress Members
        /// <summary>
        /// Negative input becomes 0, and a minimum above max drags max and val up with it. From
        /// 0..100 with val 10, Minimum = 150 gives 150..150 with val 150.
        /// </summary>
        public int Minimum 
        {
            get { return min; }
            set 
            {
                if (value < 0) { min = 0; } else { min = value; } if (min > max) { max = min; }
                if (val < min) { val = min; }
                Invalidate();
            }
        }
        /// <summary>
        /// A value below min pulls min down to it, so Maximum can make the range negative where
        /// Minimum cannot. From 0..100 with val 80, Maximum = 50 leaves 0..50 with val 50.
        /// </summary>
        public int Maximum 
        {
            get 
            { return max; }
            set 
            {
                if (value < min) { min = value; }
                max = value;
                if (val > max) { val = max; }
                Invalidate();
            }
        }
        public int Value 
        {
            get 
            { return val; }
            // Values outside Minimum..Maximum are clamped, not rejected. The whole control is
            // invalidated so the centered text stays current. At width 289, going from 40 to 50
            // of 100 moves the fill edge from x 115 to x 144. A fill under one pixel counts as 1.
            set 
            {
                int oldValue = val;
                if (value < min) 
                { val = min; } 
                else if (value > max) 
                { val = max; } 
                else 
                { val = value; }

                float percent;
                Rectangle r1 = ClientRectangle;
                Rectangle r2 = ClientRectangle;
                // The new and old fill widths use the same truncation toward zero as OnPaint.
                percent = (float)(val - min) / (float)(max - min);
                if ((int)(r1.Width * percent) > 0)
                {
                    r1.Width = (int)(r1.Width * percent);
                }
                else
                {
                    r1.Width = 1;
                }
                percent = (float)(oldValue - min) / (float)(max - min);
                if ((int)(r2.Width * percent) > 0)
                {
                    r2.Width = (int)(r2.Width * percent);
                }
                else
                {
                    r2.Width = 1;
                }

                // updateRect spans the strip between the old and new fill edges at full control
                // height. Shrinking from 200 to 100 pixels gives X 100 and width 100.
                Rectangle updateRect = new Rectangle();
                if (r1.Width > r2.Width)
                {
                    updateRect.X = r2.Size.Width;
                    updateRect.Width = r1.Width - r2.Width;
                }
                else
                {
                    updateRect.X = r1.Size.Width;
                    updateRect.Width = r2.Width - r1.Width;
                }
                updateRect.Height = Height;
                Invalidate();
            }
        }
        #endregion

        #region Border

        /// <summary>
        /// Draws a one-pixel frame in ForeColor. w is 1, the width of Pens.Black, so at width 289
        /// the right edge lands at x 288, inside the client area.
        /// </summary>
        private void DrawBorder(Graphics g) 
        {
            int w = (int)Pens.Black.Width;
            Pen p = new Pen(ForeColor);
            g.DrawLine(p, new Point(ClientRectangle.Left, ClientRectangle.Top), new Point(ClientRectangle.Width - w, ClientRectangle.Top));
            g.DrawLine(p, new Point(ClientRectangle.Left, ClientRectangle.Top), new Point(ClientRectangle.Left, ClientRectangle.Height - w));
            g.DrawLine(p, new Point(ClientRectangle.Left, ClientRectangle.Height - w), new Point(ClientRectangle.Width - w, ClientRectangle.Height - w));
            g.DrawLine(p, new Point(ClientRectangle.Width - w, ClientRectangle.Top), new Point(ClientRectangle.Width - w, ClientRectangle.Height - w));
        }

        /// <summary>
        /// Dark gray top and left edges with white bottom and right edges give the border a sunken
        /// look.
        /// </summary>
        private void Draw3DBorder(Graphics g) 
        {
            int w = (int)Pens.White.Width;
            g.DrawLine(Pens.DarkGray, new Point(ClientRectangle.Left, ClientRectangle.Top), new Point(ClientRectangle.Width - w, ClientRectangle.Top));
            g.DrawLine(Pens.DarkGray, new Point(ClientRectangle.Left, ClientRectangle.Top), new Point(ClientRectangle.Left, ClientRectangle.Height - w));
            g.DrawLine(Pens.White, new Point(ClientRectangle.Left, ClientRectangle.Height - w), new Point(ClientRectangle.Width - w, ClientRectangle.Height - w));
            g.DrawLine(Pens.White, new Point(ClientRectangle.Width - w, ClientRectangle.Top), new Point(ClientRectangle.Width - w, ClientRectangle.Height - w));
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
        {
            this.SuspendLayout();
            // 
            // TORDARIX_SmoothProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TORDARIX_SmoothProgressBar";
            this.ResumeLayout(false);

        }

        #endregion
       
    }


}
