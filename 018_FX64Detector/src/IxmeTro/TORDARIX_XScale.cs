/*
 * A user control drawing a horizontal scale centred in its width. Tick marks are spaced X_Width/8
 * pixels apart across X_Width pixels, and the labels run from -X_Value/2 to +X_Value/2.
 * DrawControl recomputes the tick positions from Width and x_width, draws the ticks straight onto
 * the control, then sets the label texts and positions. It runs from the constructor, from every
 * Paint, and whenever X_Value is set. Resize recomputes positions and invalidates, which leads
 * back to Paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FX64_Detector;
using System.ComponentModel;

namespace IxmeTro
{
    public class TORDARIX_XScale:UserControl, FX64_IDisplayColors
    {

        #region variables

        /// <summary>
        /// The full span shown by the labels. The default of 100 labels the ends -50 and 50.
        /// </summary>
        private double x_Value = 100;
        /// <summary>
        /// Pixel length of the scale. The tick positions below are derived from it and from the
        /// control's width.
        /// </summary>
        private int x_width = 512;
        private int midX;
        private int leftX;
        private int rightX;
        private int midleftX;
        private int midrightX;

        /// <summary>
        /// Digit count for Math.Round when formatting label values.
        /// </summary>
        private int val_precision = 12;

        private System.ComponentModel.IContainer components = null;

        #endregion

        private System.Windows.Forms.Label labMidRightRight;
        private System.Windows.Forms.Label labMidRightMid;
        private System.Windows.Forms.Label labMidLeftMid;
        private System.Windows.Forms.Label labMidLeftLeft;
        private System.Windows.Forms.Label labXDescription;
        private System.Windows.Forms.Label labRight;
        private System.Windows.Forms.Label labMidRight;
        private System.Windows.Forms.Label labMid;
        private System.Windows.Forms.Label labMidLeft;
        private System.Windows.Forms.Label labLeft;

        public TORDARIX_XScale()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            SetColors(FX64_Colors.ForeColor, FX64_Colors.BackColor);
            DrawControl();
        }

        #region properties
        public double X_Value
        {
            // Setting the value redraws at once, so labels and ticks update without waiting for a
            // paint.
            set { x_Value = value; DrawControl(); }
            get { return x_Value; }
        }

        public int X_Width
        {
            set
            {
                    // No redraw here: a new width takes effect at the next DrawControl, e.g. on
                    // the next paint.
                    x_width = value;
            }
            get { return x_width; }
        }

        
        #endregion
        #region methods

        /// <summary>
        /// With Width 1065 and x_width 512: midX is 532, leftX 276, rightX 787, midleftX 404 and
        /// midrightX 660. The extra ticks fall at 340, 468, 596 and 724.
        /// </summary>
        private void DrawControl()
        {
            midX = this.Width / 2;
            leftX = midX - x_width / 2;
            rightX = midX + x_width / 2 -1;
            midleftX = midX - x_width / 4;
            midrightX = midX + x_width / 4;
            // Draws through CreateGraphics instead of the Paint arguments. It clears with
            // FX64_Colors.BackColor and draws 4-pixel ticks along the top edge in
            // FX64_Colors.ForeColor.
            Graphics g = this.CreateGraphics();
            Pen p = new Pen(FX64_Colors.ForeColor);
            g.Clear(FX64_Colors.BackColor);
            g.DrawLine(p, new Point(leftX, 0), new Point(leftX, 4));
            g.DrawLine(p, new Point(midX, 0), new Point(midX, 4));
            g.DrawLine(p, new Point(rightX, 0), new Point(rightX, 4));
            g.DrawLine(p, new Point(midleftX, 0), new Point(midleftX, 4));
            g.DrawLine(p, new Point((midleftX - x_width / 8), 0), new Point((midleftX - x_width / 8), 4));
            g.DrawLine(p, new Point((midleftX + x_width / 8), 0), new Point((midleftX + x_width / 8), 4));
            g.DrawLine(p, new Point(midrightX, 0), new Point(midrightX, 4));
            g.DrawLine(p, new Point((midrightX - x_width / 8), 0), new Point((midrightX - x_width / 8), 4));
            g.DrawLine(p, new Point((midrightX + x_width / 8), 0), new Point((midrightX + x_width / 8), 4));
            p.Dispose();
            g.Dispose();

            // With X_Value 100 the labels read -50, -37.5, -25, -12.5, 0, 12.5, 25, 37.5 and 50
            // from left to right. Left-hand values get a literal "-" prefix.
            labLeft.Text = "-" + Math.Round(x_Value / 2,val_precision).ToString() ;
            labMidLeft.Text = "-" + Math.Round(x_Value / 4,val_precision).ToString();
            labMidLeftMid.Text = "-" + Math.Round(x_Value / 4 - x_Value / 8, val_precision).ToString();
            labMidLeftLeft.Text = "-" + Math.Round(x_Value / 4 + x_Value / 8, val_precision).ToString();
            labMid.Text = "0";
            labMidRight.Text = Math.Round(x_Value / 4,val_precision).ToString();
            labMidRightMid.Text = Math.Round(x_Value / 4 - x_Value / 8, val_precision).ToString();
            labMidRightRight.Text = Math.Round(x_Value / 4 + x_Value / 8, val_precision).ToString();
            labRight.Text = Math.Round(x_Value / 2,val_precision).ToString();

            // Each label is centred on its tick by subtracting half a label width from the tick's
            // x.
            labLeft.Left = leftX - labLeft.Width / 2;
            labMidLeft.Left = midleftX - labMidLeft.Width / 2;
            labMidLeftLeft.Left = (midleftX - (x_width / 8)) - labMidLeft.Width / 2;
            labMidLeftMid.Left = (midleftX + (x_width / 8)) - labMidLeft.Width / 2;
            labMid.Left = midX - labMid.Width / 2;
            labRight.Left = rightX - labRight.Width / 2;
            labMidRight.Left = midrightX - labMidRight.Width / 2;
            labMidRightRight.Left = (midrightX + (x_width / 8)) - labRight.Width / 2;
            labMidRightMid.Left = (midrightX - (x_width / 8)) - labRight.Width / 2;
            labXDescription.Left = midX - (labXDescription.Width / 2);

            // The value labels sit on one row at y 12, below the ticks. The description label sits
            // at y 32.
            labMid.Top = 12;
            labLeft.Top = 12;
            labMidLeft.Top = 12;
            labMid.Top = 12;
            labMidRight.Top = 12;
            labRight.Top = 12;

            labXDescription.Top = 32;
            labMidRightRight.Top = 12;
            labMidRightMid.Top = 12;
            labMidLeftLeft.Top = 12;
            labMidLeftMid.Top = 12;
        } 

        #endregion

        #region events

        private void TORDARIX_XScale_Paint(object sender, PaintEventArgs e)
        {
            // Every repaint recomputes and redraws the whole scale.
            DrawControl();
        }

        private void TORDARIX_XScale_Resize(object sender, EventArgs e)
        {
            // Positions are refreshed for the new width. The Invalidate call then triggers Paint
            // and therefore DrawControl.
            midX = this.Width/2;
            leftX = midX - x_width / 2;
            rightX = midX + x_width / 2 - 1;
            midleftX = midX - x_width / 4;
            midrightX = midX + x_width / 4;
            this.Invalidate();
        } 

        #endregion

        #region colors
        /// <summary>
        /// DrawControl draws the ticks and background with FX64_Colors, not with the colours passed
        /// here. These colours reach the control and its labels.
        /// </summary>
        public void SetColors(Color ForeColor, Color BackColor)
        {
            this.ForeColor = ForeColor;
            this.BackColor = BackColor;

            recursecontrols(this, ForeColor, BackColor);
            this.Invalidate();
        }

        private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control control in parentControl.Controls)
            {
                if (control is System.Windows.Forms.Label)
                {
                    (control as Label).UseCompatibleTextRendering = false;
                }
                if (control is System.Windows.Forms.CheckBox)
                {
                    (control as CheckBox).UseCompatibleTextRendering = false;
                }
                if (control is System.Windows.Forms.RadioButton)
                {
                    (control as RadioButton).UseCompatibleTextRendering = false;
                }
                // Children implementing FX64_IDisplayColors get the same colours, and every child
                // is walked recursively.
                if (control is FX64_IDisplayColors)
                {
                    (control as FX64_IDisplayColors).SetColors(foreColor, backColor);
                }
                if (control.Controls != null)
                {
                    recursecontrols(control, foreColor, backColor);
                }
            }
        }

        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on explicit disposal.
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
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labMidRightRight = new System.Windows.Forms.Label();
            this.labMidRightMid = new System.Windows.Forms.Label();
            this.labMidLeftMid = new System.Windows.Forms.Label();
            this.labMidLeftLeft = new System.Windows.Forms.Label();
            this.labXDescription = new System.Windows.Forms.Label();
            this.labRight = new System.Windows.Forms.Label();
            this.labMidRight = new System.Windows.Forms.Label();
            this.labMid = new System.Windows.Forms.Label();
            this.labMidLeft = new System.Windows.Forms.Label();
            this.labLeft = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labMidRightRight
            // 
            this.labMidRightRight.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labMidRightRight.AutoSize = true;
            this.labMidRightRight.Location = new System.Drawing.Point(615, 35);
            this.labMidRightRight.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidRightRight.Name = "labMidRightRight";
            this.labMidRightRight.Size = new System.Drawing.Size(18, 20);
            this.labMidRightRight.TabIndex = 19;
            this.labMidRightRight.Text = "0";
            this.labMidRightRight.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labMidRightMid
            // 
            this.labMidRightMid.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labMidRightMid.AutoSize = true;
            this.labMidRightMid.Location = new System.Drawing.Point(464, 35);
            this.labMidRightMid.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidRightMid.Name = "labMidRightMid";
            this.labMidRightMid.Size = new System.Drawing.Size(18, 20);
            this.labMidRightMid.TabIndex = 18;
            this.labMidRightMid.Text = "0";
            this.labMidRightMid.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labMidLeftMid
            // 
            this.labMidLeftMid.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labMidLeftMid.AutoSize = true;
            this.labMidLeftMid.Location = new System.Drawing.Point(309, 35);
            this.labMidLeftMid.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidLeftMid.Name = "labMidLeftMid";
            this.labMidLeftMid.Size = new System.Drawing.Size(18, 20);
            this.labMidLeftMid.TabIndex = 17;
            this.labMidLeftMid.Text = "0";
            this.labMidLeftMid.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labMidLeftLeft
            // 
            this.labMidLeftLeft.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labMidLeftLeft.AutoSize = true;
            this.labMidLeftLeft.Location = new System.Drawing.Point(158, 35);
            this.labMidLeftLeft.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidLeftLeft.Name = "labMidLeftLeft";
            this.labMidLeftLeft.Size = new System.Drawing.Size(18, 20);
            this.labMidLeftLeft.TabIndex = 16;
            this.labMidLeftLeft.Text = "0";
            this.labMidLeftLeft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labXDescription
            // 
            this.labXDescription.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labXDescription.AutoSize = true;
            this.labXDescription.Location = new System.Drawing.Point(406, 74);
            this.labXDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labXDescription.Name = "labXDescription";
            this.labXDescription.Size = new System.Drawing.Size(60, 20);
            this.labXDescription.TabIndex = 15;
            this.labXDescription.Text = "X (mm)";
            this.labXDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labRight
            // 
            this.labRight.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labRight.AutoSize = true;
            this.labRight.Location = new System.Drawing.Point(706, 35);
            this.labRight.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labRight.Name = "labRight";
            this.labRight.Size = new System.Drawing.Size(36, 20);
            this.labRight.TabIndex = 14;
            this.labRight.Text = "100";
            this.labRight.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labMidRight
            // 
            this.labMidRight.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labMidRight.AutoSize = true;
            this.labMidRight.Location = new System.Drawing.Point(526, 35);
            this.labMidRight.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidRight.Name = "labMidRight";
            this.labMidRight.Size = new System.Drawing.Size(27, 20);
            this.labMidRight.TabIndex = 13;
            this.labMidRight.Text = "50";
            this.labMidRight.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labMid
            // 
            this.labMid.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labMid.AutoSize = true;
            this.labMid.Location = new System.Drawing.Point(406, 35);
            this.labMid.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMid.Name = "labMid";
            this.labMid.Size = new System.Drawing.Size(18, 20);
            this.labMid.TabIndex = 12;
            this.labMid.Text = "0";
            this.labMid.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labMidLeft
            // 
            this.labMidLeft.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labMidLeft.AutoSize = true;
            this.labMidLeft.Location = new System.Drawing.Point(237, 35);
            this.labMidLeft.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidLeft.Name = "labMidLeft";
            this.labMidLeft.Size = new System.Drawing.Size(32, 20);
            this.labMidLeft.TabIndex = 11;
            this.labMidLeft.Text = "-50";
            this.labMidLeft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labLeft
            // 
            this.labLeft.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labLeft.AutoSize = true;
            this.labLeft.Location = new System.Drawing.Point(62, 35);
            this.labLeft.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labLeft.Name = "labLeft";
            this.labLeft.Size = new System.Drawing.Size(41, 20);
            this.labLeft.TabIndex = 10;
            this.labLeft.Text = "-100";
            this.labLeft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // TORDARIX_XScale
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labMidRightRight);
            this.Controls.Add(this.labMidRightMid);
            this.Controls.Add(this.labMidLeftMid);
            this.Controls.Add(this.labMidLeftLeft);
            this.Controls.Add(this.labXDescription);
            this.Controls.Add(this.labRight);
            this.Controls.Add(this.labMidRight);
            this.Controls.Add(this.labMid);
            this.Controls.Add(this.labMidLeft);
            this.Controls.Add(this.labLeft);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "TORDARIX_XScale";
            this.Size = new System.Drawing.Size(1065, 229);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TORDARIX_XScale_Paint);
            this.Resize += new System.EventHandler(this.TORDARIX_XScale_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion   
    }
}
