/*
 * Draws a horizontal progress bar entirely in OnPaint. The paint draws a two-band gradient
 * background, then a two-band gradient fill whose width is the fraction of Value between Minimum
 * and Maximum. It then adds a centred caption made of DisplayText plus the percentage, and a
 * border chosen by BorderStyle. The Minimum, Maximum and Value setters keep min <= val <= max and
 * then invalidate the whole control, so each of those changes ends in a full repaint.
 * FX64_UserControl sets the colour properties and ForeColor when it applies its light or dark
 * style.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    public class FX64_SmoothProgressBar : System.Windows.Forms.UserControl
    {
        #region Private Member
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Range and current value. The setters keep min &lt;= val &lt;= max, and Minimum never
        /// stores a value below 0; the defaults give a 0..100 range with value 0.
        /// </summary>
        private Int32 min;
        private Int32 max = 100;
        private Int32 val;
        /// <summary>
        /// Caption prefix drawn before the percentage. When empty, the caption still starts with
        /// the separating space.
        /// </summary>
        private string _text = "";

        /// <summary>
        /// Background band colours. The top half blends outer to inner and the bottom half inner to
        /// outer, both diagonally, so the inner colour sits near the middle line.
        /// </summary>
        private System.Drawing.Color innerGradientColor = System.Drawing.Color.Black;
        private System.Drawing.Color outerGradientColor = System.Drawing.Color.Gainsboro;

        /// <summary>
        /// The same outer/inner scheme as the background, applied to the filled part of the bar.
        /// </summary>
        private System.Drawing.Color progressInnerGradientColor = System.Drawing.Color.Black;
        private System.Drawing.Color progressOuterGradientColor = System.Drawing.Color.Gainsboro;
        private System.Drawing.Color BarColor = System.Drawing.Color.Blue;
        #endregion


        #region Constructor and Destructors
        /// <summary>
        /// Only sets up the designer font; the range and value come from the field initialisers.
        /// </summary>
        public FX64_SmoothProgressBar()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion

        #region implemented Usercontrol properties

        #region inner gradient color
        /// <summary>
        /// Like the other colour properties and DisplayText, the setter only stores the value and
        /// does not invalidate, so a new colour shows on the next repaint.
        /// </summary>
        [Description("Gradient mix color at the center"), Category("Data")]
        public System.Drawing.Color InnerGradientColor
        {
            set { innerGradientColor = value; }
            get { return innerGradientColor; }
        }
        #endregion

        #region outer gradient color
        [Description("Gradient mix color at the outside"), Category("Data")]
        public System.Drawing.Color OuterGradientColor
        {
            set { outerGradientColor = value; }
            get { return outerGradientColor; }
        }
        #endregion

        #region progress inner gradient color
        [Description("Progress Gradient mix color at the center"), Category("Data")]
        public System.Drawing.Color ProgressInnerGradientColor
        {
            set { progressInnerGradientColor = value; }
            get { return progressInnerGradientColor; }
        }
        #endregion

        #region progress outer gradient color
        [Description("Progress Gradient mix color at the outside"), Category("Data")]
        public System.Drawing.Color ProgressOuterGradientColor
        {
            set { progressOuterGradientColor = value; }
            get { return progressOuterGradientColor; }
        }
        #endregion

        #region display text
        /// <summary>
        /// Gets or sets the text as string.
        /// </summary>
        /// <value>the contained text.</value>
        [Description("Display Text"), Category("Data")]
        public String DisplayText
        {
            set { _text = value; }
            get { return _text; }
        }
        #endregion

        #endregion

        #region Dispose
        /// <summary>
        /// Disposes the component container on Dispose(true), then lets the base class release the
        /// control's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Drawing methods
        /// <summary>
        /// The fill width and the caption centring both depend on ClientRectangle, so any size
        /// change needs a full repaint.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // Invalidate the control to get a repaint.
            Invalidate();
        }

        /// <summary>
        /// valueInPixel is a fraction, not a pixel count: with min 0, max 200 and val 50 it is
        /// 0.25, so a 400-pixel-wide bar fills 100 pixels.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            //get the graphics object
            System.Drawing.Graphics g = e.Graphics;

            //Calculate how much of the bar to draw. we have the next formula : valueinpixel = (value - min) * step
            //where step = (Width/(max-min))
            float valueInPixel = (float)(val - min) / (float)(max - min);


            // Draw the background of the bar.
            Rectangle BarClipRectangle;
            // Integer division splits the height: a height of 21 gives two bands of 10 pixels,
            // covering rows 0 to 19.
            BarClipRectangle = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height / 2);
            var mode = LinearGradientMode.ForwardDiagonal;
            // The top band runs from the outer colour at its top-left to the inner colour at its
            // bottom-right.
            LinearGradientBrush Brush1 = new LinearGradientBrush(BarClipRectangle, outerGradientColor, innerGradientColor, mode);
            g.FillRectangle(Brush1, BarClipRectangle);

            // The second band has the same size and is placed directly under the first.
            BarClipRectangle = new Rectangle(BarClipRectangle.Left,
            BarClipRectangle.Top + BarClipRectangle.Height, BarClipRectangle.Width, BarClipRectangle.Height);

            // The colours are reversed here, so the inner colour of both bands meets along the
            // middle.
            Brush1 = new LinearGradientBrush(BarClipRectangle, innerGradientColor, outerGradientColor, mode);
            g.FillRectangle(Brush1, BarClipRectangle);

            //Draw the bar and the blocks.
            //Calculate my rectangles and draw the bar.
            if (valueInPixel > 0.01)
            {
                // The fill is drawn only above 1% of the range, so a value at or just above
                // Minimum shows the background alone. The width truncates: 0.333 of 100 pixels
                // gives 33.
                BarClipRectangle = ClientRectangle;
                BarClipRectangle.Width = (int)(BarClipRectangle.Width * valueInPixel);
                BarClipRectangle.Height = ClientRectangle.Height / 2;

                mode = LinearGradientMode.ForwardDiagonal;

                // Top half of the fill, using the same diagonal blend as the background.
                Brush1 = new LinearGradientBrush(BarClipRectangle, progressOuterGradientColor, progressInnerGradientColor, mode);
                g.FillRectangle(Brush1, BarClipRectangle);

                // Bottom half of the fill. ClientRectangle starts at 0,0, so this lands right
                // under the top half with the same width.
                BarClipRectangle = new Rectangle(BarClipRectangle.Top,
                BarClipRectangle.Left + BarClipRectangle.Height, BarClipRectangle.Width, BarClipRectangle.Height);

                // The colours are reversed again, so the progress inner colour meets in the
                // middle.
                Brush1 = new LinearGradientBrush(BarClipRectangle, progressInnerGradientColor, progressOuterGradientColor, mode);
                g.FillRectangle(Brush1, BarClipRectangle);
            } // if valueInPixel

            // Centring on both axes inside ClientRectangle puts the caption in the middle of the
            // bar, whatever the fill width.
            StringFormat drawFormat = new StringFormat();

            drawFormat.Alignment = StringAlignment.Center;             // Centers over each character 
            drawFormat.LineAlignment = StringAlignment.Center;         // Centers over each line

            // From here on, valueInPixel holds a percentage for the caption only, clamped to
            // 0..100. The fill has already been drawn from the unclamped fraction.
            valueInPixel *= 100;

            if (valueInPixel <= 0)
                valueInPixel = 0;
            if (valueInPixel >= 100)
                valueInPixel = 100;

            // The caption colour follows ForeColor; FX64_UserControl overrides it per style.
            SolidBrush fontBrush = new SolidBrush(this.ForeColor);

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            // The caption is DisplayText, a space, then the percentage with two decimals: text
            // "Load" at 37.5 gives "Load 37.50%".
            g.DrawString(DisplayText + " " + string.Format("{0:0.00}", Math.Round(valueInPixel, 2)) + "%", this.Font, fontBrush, ClientRectangle, drawFormat);

            // BorderStyle is inherited from UserControl. Fixed3D gets the two-tone border,
            // FixedSingle a ForeColor outline, and None draws nothing.
            switch (base.BorderStyle)
            {
                case BorderStyle.Fixed3D:
                    Draw3DBorder(g); break;
                case BorderStyle.FixedSingle:
                    DrawBorder(g); break;
                case BorderStyle.None: break;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Negative values become 0. A minimum above Maximum raises Maximum to match, and Value is
        /// pulled up if it falls below: with 0..100 and value 20, setting 150 gives min, max and
        /// value all 150.
        /// </summary>
        public int Minimum
        {
            get { return min; }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                if (value > max)
                {
                    max = value;
                }

                min = value;

                if (val < min)
                {
                    val = min;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// A maximum below Minimum moves Minimum down to it, with no floor at 0 on this path. Value
        /// is then pulled down to the new maximum if it exceeds it.
        /// </summary>
        public int Maximum
        {
            get { return max; }
            set
            {
                if (value < min)
                {
                    min = value;
                }

                max = value;

                if (val > max)
                {
                    val = max;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// The value is clamped into min..max. Then the whole control is invalidated, because the
        /// centred percentage text changes with every value.
        /// </summary>
        public int Value
        {
            get { return val; }
            set
            {
                int oldValue = val;

                //Make sure that the value does not stray outside the valid range.
                if (value < min)
                {
                    val = min;
                }
                else if (value > max)
                {
                    val = max;
                }
                else
                {
                    val = value;
                }

                //Calculate the invalidated region and invalidate it.
                float percent;

                Rectangle newValueRect = ClientRectangle;
                Rectangle oldValueRect = ClientRectangle;

                percent = (float)(val - min) / (float)(max - min);
                if ((Int32)(newValueRect.Width * percent) <= 0)
                {
                    newValueRect.Width = 1;
                }
                else
                {
                    newValueRect.Width = (Int32)(newValueRect.Width * percent);
                }

                percent = (float)(oldValue - min) / (float)(max - min);
                if ((Int32)(oldValueRect.Width * percent) <= 0)
                {
                    oldValueRect.Width = 1;
                }
                else
                {
                    oldValueRect.Width = (Int32)(oldValueRect.Width * percent);
                }

                Rectangle InvalidatedRectangle = new Rectangle();
                if (newValueRect.Width > oldValueRect.Width)
                {
                    InvalidatedRectangle.X = oldValueRect.Size.Width;
                    InvalidatedRectangle.Width = newValueRect.Width - oldValueRect.Width;
                }
                else
                {
                    InvalidatedRectangle.X = newValueRect.Size.Width;
                    InvalidatedRectangle.Width = oldValueRect.Width - newValueRect.Width;
                }

                InvalidatedRectangle.Height = this.Height;
                Invalidate();
            }
        }
        #endregion

        #region Border
        /// <summary>
        /// One-pixel outline in ForeColor. borderWidth is the stock pen width of 1, so the right
        /// and bottom lines sit at Width-1 and Height-1, the last visible column and row.
        /// </summary>
        private void DrawBorder(Graphics g)
        {
            int borderWidth = (int)Pens.Black.Width;
            Pen p = new Pen(this.ForeColor);
            // The color of the border of the progress bar
            g.DrawLine(p, new Point(ClientRectangle.Left, ClientRectangle.Top), new Point(ClientRectangle.Width - borderWidth, ClientRectangle.Top));
            // The color of the border of the progress bar 
            g.DrawLine(p, new Point(ClientRectangle.Left, ClientRectangle.Top), new Point(ClientRectangle.Left, ClientRectangle.Height - borderWidth));
            // The color of the border of the progress bar 
            g.DrawLine(p, new Point(ClientRectangle.Left, ClientRectangle.Height - borderWidth), new Point(ClientRectangle.Width - borderWidth, ClientRectangle.Height - borderWidth));
            // The color of the border of the progress bar 
            g.DrawLine(p, new Point(ClientRectangle.Width - borderWidth, ClientRectangle.Top), new Point(ClientRectangle.Width - borderWidth, ClientRectangle.Height - borderWidth));
        }

        /// <summary>
        /// Dark grey top and left edges with white bottom and right edges give a sunken look, with
        /// the same one-pixel inset as DrawBorder.
        /// </summary>
        private void Draw3DBorder(Graphics g)
        {
            int borderWidth = (int)Pens.White.Width;
            g.DrawLine(Pens.DarkGray, new Point(ClientRectangle.Left, ClientRectangle.Top), new Point(ClientRectangle.Width - borderWidth, ClientRectangle.Top));
            g.DrawLine(Pens.DarkGray, new Point(ClientRectangle.Left, ClientRectangle.Top), new Point(ClientRectangle.Left, ClientRectangle.Height - borderWidth));
            g.DrawLine(Pens.White, new Point(ClientRectangle.Left, ClientRectangle.Height - borderWidth), new Point(ClientRectangle.Width - borderWidth, ClientRectangle.Height - borderWidth));
            g.DrawLine(Pens.White, new Point(ClientRectangle.Width - borderWidth, ClientRectangle.Top), new Point(ClientRectangle.Width - borderWidth, ClientRectangle.Height - borderWidth));
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// AutoScaleMode.Font scales the control relative to the Calibri font set here, which is
        /// also the caption font.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FX64_SmoothProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FX64_SmoothProgressBar";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
