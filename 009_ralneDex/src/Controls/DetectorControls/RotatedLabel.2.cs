/*
 * A Label that draws RotatedText turned by RotateAngle degrees and resizes itself to fit. Each
 * paint measures the text and normalises the angle to 0–359. It then sizes the control to the
 * bounding box of the rotated text and shifts the drawing origin by an offset that depends on the
 * quadrant, so the rotated string stays inside that box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ralneDex.Controls.DetectorControls
{
    public class RotatedLabel : Label
    {
        /// <summary>
        /// Degrees, any integer; OnPaint reduces it modulo 360, so -30 and 330 draw the same.
        /// </summary>
        private int m_RotateAngle = 0;
        private string m_RotatedText = string.Empty;
        private System.ComponentModel.IContainer components = null;

        public RotatedLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both setters invalidate, so the next paint re-measures the text and resizes the control.
        /// </summary>
        public int RotateAngle
        {
            get { return m_RotateAngle; }
            set { m_RotateAngle = value; this.Invalidate(); }
        }

        public string RotatedText
        {
            get { return m_RotatedText; }
            set { m_RotatedText = value; this.Invalidate(); }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            #region rotate function

            Func<double, double> degreesToRadians = delegate (double angle)
            {
                return Math.PI * angle / 180.0000;
            };

            #endregion

            Brush brush = new SolidBrush(this.ForeColor);

            // The parent's width is the wrap width, so a long string may break over lines before
            // rotation; Parent must be set by the time the control paints.
            SizeF strSize = e.Graphics.MeasureString(this.RotatedText, this.Font, this.Parent.Width);
            // Adding 360 before the second modulo maps negative input into 0–359: -30 % 360 is
            // -30, plus 360 gives 330.
            int rotateAngle = ((this.RotateAngle % 360) + 360) % 360; //get rid of overflow
            double rads = degreesToRadians(rotateAngle);
            // Bounding box of the rotated rectangle: width = |H·sin| + |W·cos|, height = |W·sin| +
            // |H·cos|. For a 100×20 string at 30°, h1 = 10, w1 = 87, w2 = 50 and h2 = 18, so the
            // control becomes 97×68.
            int h1 = (int)(Math.Ceiling(strSize.Height * (Math.Sin(rads))));
            int w1 = (int)(Math.Ceiling(strSize.Width * (Math.Cos(rads))));
            int w2 = (int)(Math.Ceiling(strSize.Width * (Math.Sin(rads))));
            int h2 = (int)(Math.Ceiling(strSize.Height * (Math.Cos(rads))));
            int w = Math.Abs(h1) + Math.Abs(w1);
            int h = Math.Abs(w2) + Math.Abs(h2);

            // The size is set inside OnPaint, so it follows the text rather than any size set in
            // the designer.
            this.Width = w;
            this.Height = h;

            //Ok. you have to determin in which quadrant is the angle             
            int quadrant =
                (rotateAngle >= 0) && (rotateAngle < 90) ? 1 :
                (rotateAngle >= 90) && (rotateAngle < 180) ? 2 :
                (rotateAngle >= 180) && (rotateAngle < 270) ? 3 :
                (rotateAngle >= 270) && (rotateAngle < 360) ? 4 : 0;

            int x = 0;
            int y = 0;

            // The origin is moved by the extent that rotation would push into negative
            // coordinates. In the 30° example x = 10 and y = 0, because the text's lower-left
            // corner swings 10 pixels left of the origin.
            if (quadrant == 1)
            {
                x = Math.Abs(h1);
            }
            else if (quadrant == 2)
            {
                x = w;
                y = Math.Abs(h2);
            }
            else if (quadrant == 3)
            {
                x = Math.Abs(w1);
                y = h;
            }
            else if (quadrant == 4)
            {
                y = Math.Abs(w2);
            }

            e.Graphics.TranslateTransform(x, y);
            // The raw RotateAngle gives the same rotation as the normalised one, since rotations
            // repeat every 360°. base.OnPaint then runs with the translation and rotation still
            // applied.
            e.Graphics.RotateTransform(RotateAngle);
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.DrawString(this.RotatedText, this.Font, brush, 0, 0);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion


    }
}
