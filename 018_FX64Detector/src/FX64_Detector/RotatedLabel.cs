/*
 * Draws RotatedText turned by RotateAngle degrees and, on each paint, resizes the label to the
 * rotated text's bounding box. Setting either property invalidates the control so OnPaint runs
 * again. SetColors applies a color pair to the label and walks its child controls, passing the
 * pair on to any child that implements FX64_IDisplayColors; the constructor seeds the pair from
 * FX64_Colors.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.ComponentModel;
using System.Drawing;

namespace FX64_Detector
{
    public class RotatedLabel : Label, FX64_IDisplayColors
    {
        private int m_RotateAngle = 0;
        private string m_RotatedText = String.Empty;

        // Component Designer
        private System.ComponentModel.IContainer components;

        public RotatedLabel() : base()
        {
            InitializeComponent();
            SetColors(FX64_Colors.ForeColor, FX64_Colors.BackColor);
        }

        // New Properties Views 
        public int RotateAngle
        {
            get { return this.m_RotateAngle; }
            set { this.m_RotateAngle = value; this.Invalidate(); }
        }

        public string RotatedText
        {
            get { return this.m_RotatedText; }
            set { this.m_RotatedText = value; this.Invalidate(); }
        }

        /// <summary>
        /// Parent must be non-null, because its width caps the measured text width; the text brush
        /// uses FX64_Colors.ForeColor as it is at paint time, not this label's ForeColor.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Func<double, double> angleToRadians = (angle) => (Math.PI * angle) / 180;

            // Brush 
            Brush oBrush = new SolidBrush(FX64_Colors.ForeColor);

            // Measure text size
            SizeF cSz = e.Graphics.MeasureString(RotatedText, this.Font, this.Parent.Width);

            // Fix Rotate Angle ..... 
            int iAngle = ((this.RotateAngle % 360) + 360) % 360;

            // Angle To Radians 
            double fAngle = angleToRadians(iAngle);

            // Texture Width ..... 
            int cx1 = (int)Math.Ceiling(cSz.Height * Math.Sin(fAngle));
            int cx2 = (int)Math.Ceiling(cSz.Width * Math.Cos(fAngle));
            int cx3 = (int)Math.Ceiling(cSz.Width * Math.Sin(fAngle));
            int cx4 = (int)Math.Ceiling(cSz.Height * Math.Cos(fAngle));
            // Bounding box of the rotated text: width is |h·sin|+|w·cos| and height is
            // |w·sin|+|h·cos|, each term rounded up; 50×12 text at 30° gives 6+44 = 50 wide and
            // 25+11 = 36 high.
            int cx = Math.Abs(cx1) + Math.Abs(cx2);
            int cy = Math.Abs(cx3) + Math.Abs(cx4);

            // New Width ..... 
            this.Width = cx; this.Height = cy;

            // Quadrant 
            int iQudrant = ((0 <= iAngle) && (iAngle < 90)) ? 1 :
                           (((90 <= iAngle) && (iAngle < 180)) ? 2 :
                            (((180 <= iAngle) && (iAngle < 270)) ? 3 :
                             (((270 <= iAngle) && (iAngle < 360)) ? 4 : 0)));

            // Translate Transform ..... 
            int cxTrans = 0, cyTrans = 0;

            // iAngle is already normalized to 0–359 (−90 becomes 270), so quadrant 0 never occurs;
            // the shift moves the origin to where the text's start corner must sit so the turned
            // text stays inside the box, e.g. at 30° it moves right by |cx1| = 6 because the
            // text's height edge swings left of its start.
            switch (iQudrant)
            {
                case 1: cxTrans = Math.Abs(cx1); break;
                case 2: cxTrans = cx; cyTrans = Math.Abs(cx4); break;
                case 3: cxTrans = Math.Abs(cx2); cyTrans = cy; break;
                case 4: cyTrans = Math.Abs(cx3); break;
            }

            e.Graphics.TranslateTransform(cxTrans, cyTrans);
            // Translate is called first so that, with GDI+ prepending each transform, text is
            // rotated about the original origin and then shifted; the raw RotateAngle differs from
            // iAngle only by a multiple of 360.
            e.Graphics.RotateTransform(this.RotateAngle);
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Texture ..... 
            e.Graphics.DrawString(RotatedText, this.Font, oBrush, 0, 0);
            base.OnPaint(e);
        }

        /// <summary>
        /// The label's own colors are set before its children are walked, and Invalidate repaints
        /// it with the new pair.
        /// </summary>
        public void SetColors(Color ForeColor, Color BackColor)
        {
            this.ForeColor = ForeColor;
            this.BackColor = BackColor;

            recursecontrols(this, ForeColor, BackColor);

            this.Invalidate();
        }

        /// <summary>
        /// Depth-first over every descendant: switches labels, check boxes and radio buttons to
        /// non-compatible text rendering and forwards the colors to any FX64_IDisplayColors child,
        /// whose own SetColors may walk its subtree again.
        /// </summary>
        void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control c in parentControl.Controls)
            {
                if (c is Label)
                {
                    (c as Label).UseCompatibleTextRendering = false;
                }
                if (c is CheckBox)
                {
                    (c as CheckBox).UseCompatibleTextRendering = false;
                }
                if (c is RadioButton)
                {
                    (c as RadioButton).UseCompatibleTextRendering = false;
                }
                if (c is FX64_IDisplayColors)
                {
                    (c as FX64_IDisplayColors).SetColors(foreColor, backColor);
                }

                if (c.Controls != null)
                {
                    recursecontrols(c, foreColor, backColor);
                }
            }
        }

        /// <summary>
        /// The designer container is released only on an explicit Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
