/*
 * Dimension marker: a line with a filled arrowhead at each end, laid out horizontally or
 * vertically, plus a RotatedLabel centered along it for the value. Setting Orientation runs
 * InitLabel, which sets the label's rotation and sizing and empties the text property the
 * orientation does not use. The Resize handler recenters the label and runs InitLabel again. The
 * line and arrows are painted in FX64_Colors.ForeColor, read at paint time, not in the control's
 * ForeColor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FX64_Detector
{
    public class FX64_HorizontalDimension : UserControl, FX64_IDisplayColors
    {
        public RotatedLabel labValue;

        DimensionOrientation orientation = DimensionOrientation.HORIZONTAL;

        private System.ComponentModel.IContainer components = null;

        public enum DimensionOrientation
        {
            HORIZONTAL,
            VERTICAL
        }

        public enum DimensionArrowPosition
        {
            LEFT,
            RIGHT,
            TOP,
            BOTTOM
        }

        public DimensionOrientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                InitLabel();
            }
        }

        public FX64_HorizontalDimension()
        {
            InitializeComponent();

            // InitLabel needs labValue, which InitializeComponent creates, so it must come after
            // it.
            InitLabel();

            SetColors(FX64_Colors.ForeColor, FX64_Colors.BackColor);
        }

        private void FX64_HorizontalDimension_Paint(object sender, PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;     
    
            gfx.InterpolationMode = InterpolationMode.HighQualityBilinear;
            Pen pen = new Pen(FX64_Colors.ForeColor, 1);

            if (Orientation == DimensionOrientation.HORIZONTAL)
            {
                // The line runs at offset 7, centered within the arrowheads, which span 3 to 11
                // across it.
                gfx.DrawLine(pen, 1, 7, this.Width, 7);
                DrawArrow(gfx, DimensionArrowPosition.LEFT);
                DrawArrow(gfx, DimensionArrowPosition.RIGHT);
            }
            else
            {
                gfx.DrawLine(pen, 7, 1, 7, this.Height);
                DrawArrow(gfx, DimensionArrowPosition.TOP);
                DrawArrow(gfx, DimensionArrowPosition.BOTTOM);
            }
        }
        /// <summary>
        /// Vertical mode rotates the label by -90 degrees, empties Text and turns AutoSize off;
        /// horizontal mode resets the rotation, empties RotatedText and turns AutoSize on. Because
        /// Resize calls this method, the cleared property is emptied on every resize too.
        /// </summary>
        private void InitLabel ()
        {
            if (orientation == DimensionOrientation.VERTICAL)
            {
                labValue.RotateAngle = -90;
                labValue.Text = "";
                labValue.AutoSize = false;
            }
            else
            {
                labValue.RotateAngle = 0;
                labValue.RotatedText = "";
                labValue.AutoSize = true;
            }
        }

        /// <summary>
        /// Each arrowhead is a triangle with its tip on the control edge and its base 8 pixels
        /// inward; a new brush is taken from FX64_Colors.ForeColor on every call.
        /// </summary>
        private void DrawArrow(Graphics graphics, DimensionArrowPosition arrowPosition)
        {
            SolidBrush sb = new SolidBrush(FX64_Colors.ForeColor);
            Point[] points = null;
            switch (arrowPosition)
            {
                case DimensionArrowPosition.LEFT:
                    points = new Point[3] { new Point(1, 7), new Point(8, 3), new Point(8, 11) };
                    break;
                case DimensionArrowPosition.RIGHT:
                    points = new Point[3] { new Point(this.Width, 7), new Point(this.Width - 8, 3), new Point(this.Width - 8, 11) };
                    break;
                case DimensionArrowPosition.TOP:
                    points = new Point[3] { new Point(7, 1), new Point(3, 8), new Point(11, 8) };
                    break;
                case DimensionArrowPosition.BOTTOM:
                    points = new Point[3] { new Point(7, this.Height), new Point(3, this.Height - 8), new Point(11, this.Height - 8) };
                    break;
            }
            graphics.FillPolygon(sb, points);
        }

        private void FX64_HorizontalDimension_Resize(object sender, EventArgs e)
        {
            if (Orientation == DimensionOrientation.HORIZONTAL)
            {
                labValue.Top = 1;
                // Integer centering: a width of 527 and a label 60 wide give Left = 263 - 30 =
                // 233.
                labValue.Left = this.Width / 2 - labValue.Width / 2;
            }
            else
            {
                labValue.Left = 1;
                labValue.Top = this.Height / 2 - labValue.Height / 2;
            }
            // Reapplied after positioning so AutoSize and text state follow the current
            // orientation.
            InitLabel();
        }

        /// <summary>
        /// Sets this control's colors and forwards them only to nested FX64_IDisplayColors
        /// controls; the painted line ignores the ForeColor set here.
        /// </summary>
        public void SetColors(Color ForeColor, Color BackColor)
        {            
            this.ForeColor = ForeColor;
            this.BackColor = BackColor;

            recursecontrols(this, ForeColor, BackColor);

            this.Invalidate();
        }

        /// <summary>
        /// Depth-first walk over all descendants; FX64_IDisplayColors controls get SetColors and
        /// are then recursed into here as well.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control eachControl in parentControl.Controls)
            {
                if (eachControl is Label)
                {
                    (eachControl as Label).UseCompatibleTextRendering = false;
                }

                if (eachControl is CheckBox)
                {
                    (eachControl as CheckBox).UseCompatibleTextRendering = false;
                }

                if (eachControl is RadioButton)
                {
                    (eachControl as RadioButton).UseCompatibleTextRendering = false;
                }

                if (eachControl is FX64_IDisplayColors)
                {
                    (eachControl as FX64_IDisplayColors).SetColors(foreColor, backColor);
                }

                // recurse through the controls for this control
                if (eachControl.Controls != null)
                {
                    recursecontrols(eachControl, foreColor, backColor);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labValue = new FX64_Detector.RotatedLabel();
            this.SuspendLayout();
            // 
            // labValue
            // 
            this.labValue.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labValue.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.labValue.Location = new System.Drawing.Point(226, 7);
            this.labValue.Name = "labValue";
            this.labValue.RotateAngle = 0;
            this.labValue.RotatedText = "";
            this.labValue.Size = new System.Drawing.Size(0, 0);
            this.labValue.TabIndex = 234;
            this.labValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FX64_HorizontalDimension
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labValue);
            this.Name = "FX64_HorizontalDimension";
            this.Size = new System.Drawing.Size(527, 86);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FX64_HorizontalDimension_Paint);
            this.Resize += new System.EventHandler(this.FX64_HorizontalDimension_Resize);
            this.ResumeLayout(false);
        }
    }
}
