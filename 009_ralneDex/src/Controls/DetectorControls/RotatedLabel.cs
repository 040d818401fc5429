/*
 * Label that draws RotatedText turned by RotateAngle degrees. Setting either property invalidates
 * the control. On each paint it measures the text and resizes itself to the rotated text's
 * bounding box. It then shifts the origin by a corner chosen from the angle's quadrant, so that
 * the rotated text lands inside that box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex.Controls.DetectorControls
{
    public class RotatedLabel : Label
    {
        private int m_RotateAngle;
        private string m_RotatedText = string.Empty;
        public RotatedLabel()
        {
            InitializeComponent();
        }
       
        public int RotateAngle
        {
            get
            {
                return m_RotateAngle;
            }

            set
            {
                m_RotateAngle = value;
                Invalidate();
            }
        }
        public string RotatedText
        {
            get { return m_RotatedText; }
            set { m_RotatedText = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            System.Func<double, double> degreesToRadians = (angle) => Math.PI * angle / 180.0;
            Brush brush = new SolidBrush(ForeColor);

            // Parent.Width is the layout width, so longer text wraps before it is measured.
            var size = e.Graphics.MeasureString(RotatedText, Font, Parent.Width);

            // Normalises to 0–359 so negative angles pick the right quadrant. RotateTransform
            // below still uses the raw angle, which gives the same rotation.
            var angle = RotateAngle % 360;
            if (angle < 0) angle += 360;

            double radians = degreesToRadians(angle);
            int HalfXShift = (int)Math.Ceiling(size.Height * Math.Sin(radians));
            int gapx = (int)Math.Ceiling(size.Width * Math.Cos(radians));
            int HalfYShift = (int)Math.Ceiling(size.Width * Math.Sin(radians));
            int gapy = (int)Math.Ceiling(size.Height * Math.Cos(radians));

            // Example: 100×20 text at 30° gives shifts 10 and 87 across and 50 and 18 down, so the
            // box is 97×68. Quadrant 1 then moves the origin 10 pixels right.
            var boundingWidth = Math.Abs(HalfXShift) + Math.Abs(gapx);
            var boundingHeight = Math.Abs(HalfYShift) + Math.Abs(gapy);

            Width = boundingWidth;
            Height = boundingHeight;

            //The order of transformations seem to be reversed => translate and rotate
            int quad = (angle >= 0 && angle < 90) ? 1 : (angle >= 90 && angle < 180) ? 2 : (angle >= 180 && angle < 270) ? 3 : (angle >= 270 && angle < 360) ? 4 : 0;

            int shiftx = 0;
            int shifty = 0;
            if (quad == 1)
            {
                shiftx = Math.Abs(HalfXShift);
            }
            else if (quad == 2)
            {
                shiftx = boundingWidth;
                shifty = Math.Abs(gapy);
            }
            else if (quad == 3)
            {
                shiftx = Math.Abs(gapx);
                shifty = boundingHeight;
            }
            else if (quad == 4)
            {
                shifty = Math.Abs(HalfYShift);
            }

            e.Graphics.TranslateTransform(shiftx, shifty);
            // GDI+ applies the rotation before the earlier translation, so the text is rotated
            // about its own origin and then moved into the box.
            e.Graphics.RotateTransform(RotateAngle);

            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            e.Graphics.DrawString(RotatedText, Font, brush, 0, 0);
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

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
