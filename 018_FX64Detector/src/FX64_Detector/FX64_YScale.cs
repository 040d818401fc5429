/*
 * A WinForms user control that draws a vertical scale: short tick marks on its right edge and nine
 * labels beside them, running from minus half of Y_Value at the top, through zero in the middle,
 * to plus half at the bottom, over Y_Height pixels centred on the control. DrawControl computes
 * the tick rows, draws the ticks, then rewrites each label's text and position. It runs from the
 * constructor, from every Paint, and whenever Y_Value or Y_Height is set. Resize only recomputes
 * the rows and invalidates, so the redraw happens in the next Paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FX64_Detector
{
    public class FX64_YScale : UserControl,FX64_IDisplayColors
    {
        /// <summary>
        /// The full value span of the scale; the outermost labels show half of it on each side of
        /// zero.
        /// </summary>
        private double y_Value = 100.0;
        public double Y_Value
        {
            get { return y_Value; }
            set { y_Value = value; DrawControl(); }
        }
        /// <summary>
        /// Pixel length of the scale; DrawControl divides it by 2, 4 and 8 with integer division,
        /// so values that are not multiples of 8 truncate.
        /// </summary>
        private Int32 y_height = 512;
        public Int32 Y_Height
        {
            get { return y_height; }
            set { y_height = value; DrawControl(); }
        }
        private Int32 midY, leftY, rightY, midleftY, midrightY;
        private Label labMidRightRight;
        private Label labMidRightMid;
        private Label labMidLeftMid;
        private Label labMidLeftLeft;
        private Label labRight;
        private Label labMidRight;
        private Label labMid;
        private Label labMidLeft;
        private Label labLeft;
        /// <summary>
        /// Decimal places passed to Math.Round; Math.Round only accepts 0 to 15 digits.
        /// </summary>
        private Int32 val_precision = 12;

        public FX64_YScale()
        {
            // This must run before DrawControl, which writes to the labels created here.
            InitializeComponent();
            SetColors(FX64_Colors.ForeColor, FX64_Colors.BackColor);
            DrawControl();
        }
        private void DrawControl()
        {
            // Example: Height 554 and y_height 512 give midY 277, leftY 21, rightY 532, midleftY
            // 149 and midrightY 405.
            midY = this.Height / 2;
            leftY = midY - y_height / 2;
            rightY = midY + y_height / 2 - 1;
            midleftY = midY - y_height / 4;
            midrightY = midY + y_height / 4;
            // This draws outside the Paint event's own Graphics, so the ticks last only until the
            // next repaint, which calls this method again.
            Graphics g = this.CreateGraphics();
            Pen p = new Pen(FX64_Colors.ForeColor);
            g.Clear(FX64_Colors.BackColor);
            // Each tick is a 4-pixel stroke ending at the right edge.
            g.DrawLine(p, new Point(this.Width, midY), new Point(this.Width - 4, midY));
            g.DrawLine(p, new Point(this.Width, leftY), new Point(this.Width - 4, leftY));
            g.DrawLine(p, new Point(this.Width, rightY), new Point(this.Width - 4, rightY));
            g.DrawLine(p, new Point(this.Width, midleftY), new Point(this.Width - 4, midleftY));
            // Eighth ticks sit y_height/8 above and below each quarter row.
            g.DrawLine(p, new Point(this.Width, midleftY - y_height / 8), new Point(this.Width - 4, midleftY - y_height / 8));
            g.DrawLine(p, new Point(this.Width, midleftY + y_height / 8), new Point(this.Width - 4, midleftY + y_height / 8));

            g.DrawLine(p, new Point(this.Width, midrightY), new Point(this.Width - 4, midrightY));
            g.DrawLine(p, new Point(this.Width, midrightY - y_height / 8), new Point(this.Width - 4, midrightY - y_height / 8));
            g.DrawLine(p, new Point(this.Width, midrightY + y_height / 8), new Point(this.Width - 4, midrightY + y_height / 8));
            p.Dispose();
            g.Dispose();

            // Labels above zero show "-" before the rounded magnitude; with Y_Value 100 the top
            // label reads "-50".
            labLeft.Text = "-" + Math.Round(y_Value / 2, val_precision).ToString();
            labMidLeft.Text = "-" + Math.Round((y_Value / 4), val_precision).ToString();
            // This label gets y/8 and sits below midleftY, closer to zero; with 100 it reads
            // "-12.5".
            labMidLeftMid.Text = "-" + Math.Round((y_Value / 4) - (y_Value / 8), val_precision).ToString();
            labMidLeftLeft.Text = "-" + Math.Round((y_Value / 4) + (y_Value / 8), val_precision).ToString();
            labMid.Text = "0";
            labMidRight.Text = Math.Round((y_Value / 4), val_precision).ToString();
            labMidRightMid.Text = Math.Round((y_Value / 4) + (y_Value / 8), val_precision).ToString();
            // The mirror case: y/8 is placed above midrightY, next to zero.
            labMidRightRight.Text = Math.Round((y_Value / 4) - (y_Value / 8), val_precision).ToString();
            labRight.Text = Math.Round(y_Value / 2, val_precision).ToString();

            // The labels are right-aligned 8 pixels left of the edge using their current width,
            // which AutoSize has already updated for the new text.
            labLeft.Left = this.Width - labLeft.Width - 8;
            labMidLeft.Left = this.Width - labMidLeft.Width - 8;
            labMidLeftLeft.Left = this.Width - labMidLeftLeft.Width - 8;
            labMidLeftMid.Left = this.Width - labMidLeftMid.Width - 8;
            labMid.Left = this.Width - labMid.Width - 8;
            labRight.Left = this.Width - labRight.Width - 8;
            labMidRight.Left = this.Width - labMidRight.Width - 8;
            labMidRightRight.Left = this.Width - labMidRightRight.Width - 8;
            labMidRightMid.Left = this.Width - labMidRightMid.Width - 8;
            // The label is centred on its tick row.
            labMid.Top = midY - labMid.Height / 2;
            labLeft.Top = leftY - labLeft.Height / 2;
            labMidLeft.Top = midleftY - labMidLeft.Height / 2;
            labMidRight.Top = midrightY - labMidRight.Height / 2;
            labRight.Top = rightY - labRight.Height / 2;

            labMidRightRight.Top = midrightY - y_height / 8 - labMidRightRight.Height / 2;
            labMidRightMid.Top = midrightY + y_height / 8 - labMidRightMid.Height / 2;
            labMidLeftLeft.Top = midleftY - y_height / 8 - labMidLeftLeft.Height / 2;
            labMidLeftMid.Top = midleftY + y_height / 8 - labMidLeftMid.Height / 2;
        }
        private void FX64_YScale_Paint(object sender, PaintEventArgs e)
        {
            DrawControl();
        }

        /// <summary>
        /// The same row math as DrawControl; Invalidate then triggers a Paint, which calls
        /// DrawControl.
        /// </summary>
        private void FX64_YScale_Resize(object sender, EventArgs e)
        {
            midY = this.Height / 2;
            leftY = midY - y_height / 2;
            rightY = midY + y_height / 2 - 1;
            midleftY = midY - y_height / 4;
            midrightY = midY + y_height / 4;
            this.Invalidate();
        }

        /// <summary>
        /// The colors set here reach the labels, but DrawControl paints the ticks and background
        /// from FX64_Colors.
        /// </summary>
        public void SetColors(Color ForeColor, Color BackColor)
        {
            this.ForeColor = ForeColor;
            this.BackColor = BackColor;
            recursecontrols(this, ForeColor, BackColor);
            this.Invalidate();
        }
        /// <summary>
        /// Depth-first over all descendants; it turns off compatible text rendering on labels,
        /// check boxes and radio buttons and forwards the colors to nested controls that implement
        /// the color interface.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control cc in parentControl.Controls)
            {
                if (cc is Label) (cc as Label).UseCompatibleTextRendering = false;
                if (cc is CheckBox) (cc as CheckBox).UseCompatibleTextRendering = false;
                if (cc is RadioButton) (cc as RadioButton).UseCompatibleTextRendering = false;
                if (cc is FX64_IDisplayColors) (cc as FX64_IDisplayColors).SetColors(foreColor, backColor);
                if (cc.Controls != null) recursecontrols(cc, foreColor, backColor);
            }
        }
        #region "Designer Generated"
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label texts and locations set here are replaced as soon as the constructor calls
        /// DrawControl.
        /// </summary>
        private void InitializeComponent()
        {
            this.labMidRightRight = new System.Windows.Forms.Label();
            this.labMidRightMid = new System.Windows.Forms.Label();
            this.labMidLeftMid = new System.Windows.Forms.Label();
            this.labMidLeftLeft = new System.Windows.Forms.Label();
            this.labRight = new System.Windows.Forms.Label();
            this.labMidRight = new System.Windows.Forms.Label();
            this.labMid = new System.Windows.Forms.Label();
            this.labMidLeft = new System.Windows.Forms.Label();
            this.labLeft = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labMidRightRight
            // 
            this.labMidRightRight.AutoSize = true;
            this.labMidRightRight.Location = new System.Drawing.Point(68, 409);
            this.labMidRightRight.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidRightRight.Name = "labMidRightRight";
            this.labMidRightRight.Size = new System.Drawing.Size(18, 20);
            this.labMidRightRight.TabIndex = 27;
            this.labMidRightRight.Text = "0";
            this.labMidRightRight.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labMidRightMid
            // 
            this.labMidRightMid.AutoSize = true;
            this.labMidRightMid.Location = new System.Drawing.Point(76, 309);
            this.labMidRightMid.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidRightMid.Name = "labMidRightMid";
            this.labMidRightMid.Size = new System.Drawing.Size(18, 20);
            this.labMidRightMid.TabIndex = 26;
            this.labMidRightMid.Text = "0";
            this.labMidRightMid.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labMidLeftMid
            // 
            this.labMidLeftMid.AutoSize = true;
            this.labMidLeftMid.Location = new System.Drawing.Point(81, 203);
            this.labMidLeftMid.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidLeftMid.Name = "labMidLeftMid";
            this.labMidLeftMid.Size = new System.Drawing.Size(18, 20);
            this.labMidLeftMid.TabIndex = 25;
            this.labMidLeftMid.Text = "0";
            this.labMidLeftMid.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labMidLeftLeft
            // 
            this.labMidLeftLeft.AutoSize = true;
            this.labMidLeftLeft.Location = new System.Drawing.Point(68, 69);
            this.labMidLeftLeft.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidLeftLeft.Name = "labMidLeftLeft";
            this.labMidLeftLeft.Size = new System.Drawing.Size(18, 20);
            this.labMidLeftLeft.TabIndex = 24;
            this.labMidLeftLeft.Text = "0";
            this.labMidLeftLeft.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labRight
            // 
            this.labRight.AutoSize = true;
            this.labRight.Location = new System.Drawing.Point(58, 472);
            this.labRight.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labRight.Name = "labRight";
            this.labRight.Size = new System.Drawing.Size(36, 20);
            this.labRight.TabIndex = 23;
            this.labRight.Text = "100";
            this.labRight.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labMidRight
            // 
            this.labMidRight.AutoSize = true;
            this.labMidRight.Location = new System.Drawing.Point(68, 363);
            this.labMidRight.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidRight.Name = "labMidRight";
            this.labMidRight.Size = new System.Drawing.Size(27, 20);
            this.labMidRight.TabIndex = 22;
            this.labMidRight.Text = "50";
            this.labMidRight.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labMid
            // 
            this.labMid.AutoSize = true;
            this.labMid.Location = new System.Drawing.Point(81, 263);
            this.labMid.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMid.Name = "labMid";
            this.labMid.Size = new System.Drawing.Size(18, 20);
            this.labMid.TabIndex = 21;
            this.labMid.Text = "0";
            this.labMid.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labMidLeft
            // 
            this.labMidLeft.AutoSize = true;
            this.labMidLeft.Location = new System.Drawing.Point(68, 138);
            this.labMidLeft.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labMidLeft.Name = "labMidLeft";
            this.labMidLeft.Size = new System.Drawing.Size(32, 20);
            this.labMidLeft.TabIndex = 20;
            this.labMidLeft.Text = "-50";
            this.labMidLeft.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labLeft
            // 
            this.labLeft.AutoSize = true;
            this.labLeft.Location = new System.Drawing.Point(54, 17);
            this.labLeft.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labLeft.Name = "labLeft";
            this.labLeft.Size = new System.Drawing.Size(41, 20);
            this.labLeft.TabIndex = 19;
            this.labLeft.Text = "-100";
            this.labLeft.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FX64_YScale
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labMidRightRight);
            this.Controls.Add(this.labMidRightMid);
            this.Controls.Add(this.labMidLeftMid);
            this.Controls.Add(this.labMidLeftLeft);
            this.Controls.Add(this.labRight);
            this.Controls.Add(this.labMidRight);
            this.Controls.Add(this.labMid);
            this.Controls.Add(this.labMidLeft);
            this.Controls.Add(this.labLeft);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FX64_YScale";
            this.Size = new System.Drawing.Size(123, 554);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FX64_YScale_Paint);
            this.Resize += new System.EventHandler(this.FX64_YScale_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
