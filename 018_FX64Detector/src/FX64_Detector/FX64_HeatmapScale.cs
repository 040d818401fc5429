/*
 * Vertical color legend: a column of cells, one per sampled gradient color, each labeled with a
 * value between MinValue at the bottom and MaxValue at the top. Setting ScaleColors, MinValue or
 * MaxValue redraws at once through DrawValues, and OnPaint calls the same method. The number of
 * cells follows the gradient's DistinctColors, capped at 32, and AdjustOffset splits the control
 * height between them whenever ScaleColors is set or the control is resized. A null gradient falls
 * back to a built-in black-to-white one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace FX64_Detector
{
    public class FX64_HeatmapScale : UserControl, FX64_IDisplayColors
    {
        /// <summary>
        /// When true, each cell is filled with its color and labeled in a contrasting color; when
        /// false, it is outlined and labeled in FX64_Colors.ForeColor. Changing it does not redraw.
        /// </summary>
        private bool _opaqueLabels = false;


        [Category("Data"), Description("Draw label color as opaque Background (true) 1px Border (false)")]
        public bool OpaqueLabels
        {
            get { return _opaqueLabels; }
            set { _opaqueLabels = value; }
        }

        private GradientProperties scaleColors = null;

        // hang onto a greyscale
        GradientProperties greyscale = new GradientProperties("greyscale", new List<Color>() { Color.Black, Color.White }, 16);

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GradientProperties ScaleColors
        {
            get { return this.scaleColors; }
            set
            {
                if (value == null) scaleColors = this.greyscale;
                else scaleColors = value;
                // Cell height must match the new color count before the redraw uses it.
                AdjustOffset();
                this.DrawValues(this.ScaleColors);
            }
        }

        private double minValue = 0;
        internal double MinValue
        {
            get { return this.minValue; }
            set
            {
                minValue = value;
                DrawValues(this.ScaleColors);
            }
        }

        private double maxValue = 100000;
        internal double MaxValue
        {
            get { return this.maxValue; }
            set
            {
                maxValue = value;
                DrawValues(this.ScaleColors);
            }
        }

        // Required designer variable.
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// These are defaults until AdjustOffset recomputes cellHeight; cellWidth stays fixed at 60
        /// pixels.
        /// </summary>
        private float cellWidth = 60;
        private float cellHeight = 17;

        public FX64_HeatmapScale()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            SetColors(FX64_Colors.ForeColor, FX64_Colors.BackColor);

            this.ScaleColors = greyscale;
            this.DrawValues(this.ScaleColors);
        }

        /// <summary>
        /// Draws through DrawValues rather than e.Graphics; base.OnPaint is not called, so Paint
        /// event handlers are not raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            this.DrawValues(this.ScaleColors);
        }

        /// <summary>
        /// Drawing goes through CreateGraphics instead of the paint event's Graphics, so it happens
        /// immediately whenever a property changes, not only during OnPaint. Before the control
        /// has its window (placed on its parent) nothing is drawn: CreateGraphics would make a
        /// parentless window, which Mono never maps.
        /// </summary>
        private void DrawValues(GradientProperties spectrum)
        {
            if (!IsHandleCreated) return;
            Graphics gfx = this.CreateGraphics();
            gfx.Clear(BackColor);
            gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Only exact DPI matches count: 144 picks a 7-point font, 120 a 7.8-point one, and any
            // other DPI keeps the current Font.
            if (gfx.DpiX == 144)
            {
                this.Font =  new Font("Calibri", 7f, FontStyle.Regular);
            }
            else if (gfx.DpiX == 120)
            {
                this.Font = new Font("Calibri", 7.8f, FontStyle.Regular);
            }

            StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;
            double increment = 0;
            int numBins = 0;

            // 32 bins max
            if (spectrum.DistinctColors > 32)
            {
                // Above 32 colors the scale uses 31 intervals, giving 32 cells. Example: MinValue
                // 0, MaxValue 100000 and 16 colors give numBins 15 and an increment of 100000 /
                // 15, about 6666.67, for 16 cells.
                increment = (maxValue - minValue) / (32 - 1);
                numBins = 32 - 1;
            }
            else
            {
                increment = ((maxValue - minValue) / (spectrum.DistinctColors - 1));
                numBins = spectrum.DistinctColors - 1;
            }
            List<Color> displayColors = null;

            GetDisplayColors(ref spectrum, numBins, out displayColors);
            
            // Row i sits at y = i * cellHeight and shows minValue + (numBins - i) * increment, so
            // row 0 at the top carries MaxValue and row numBins at the bottom carries MinValue.
            for (int i = numBins; i >= 0; i--)
            {
                if (OpaqueLabels)
                {
                    gfx.FillRectangle(new SolidBrush(displayColors[i]), 1, i * cellHeight + 0, cellWidth, cellHeight);
                    // The custom format keeps four mantissa digits with an exponent, so 100000
                    // prints as 1000e+2.
                    gfx.DrawString(String.Format("{0:0000e+0}", Math.Round(minValue + (numBins - i) * increment, 4)), this.Font, new SolidBrush(displayColors[i].GetContrastColor(false)), new RectangleF(4, i * cellHeight, cellWidth, cellHeight), sf);
                }
                else
                {
                    gfx.DrawRectangle(new Pen(displayColors[i], 1), 1, i * cellHeight + 0, cellWidth, cellHeight);
                    gfx.DrawString(String.Format("{0:0000e+0}", Math.Round(minValue + (numBins - i) * increment, 4)), this.Font, new SolidBrush(FX64_Colors.ForeColor), new RectangleF(4, i * cellHeight, cellWidth, cellHeight), sf);
                }
            }
            gfx.Dispose();
        }

        /// <summary>
        /// Samples the first row of the gradient bitmap at x = floor(k * 255 / count) and finally
        /// at 255, giving count + 1 colors, so the bitmap must be at least 256 pixels wide.
        /// Example: count 15 gives a slice of 17 and samples 0, 17, ..., 238, then 255, since 255 +
        /// 17 exceeds 256.
        /// </summary>
        private void GetDisplayColors(ref GradientProperties spectrum, int count, out List<Color> displayColors)
        {
            displayColors = new List<Color>();
            Bitmap bmp = spectrum.GetBitmap(true);
            double sliceSize = 255.0 / count;

            for (double i = 0; i < 256; i += sliceSize)
            {
                // calculate the positions along the bitmap
                if (i + sliceSize > 256)
                {
                    // add the max color
                    displayColors.Add(bmp.GetPixel(255, 0));

                    break;
                }

                displayColors.Add(bmp.GetPixel((int)Math.Floor(i), 0));
            }
            // Reversed so index 0 is the right end of the gradient, which is drawn in the top row.
            displayColors.Reverse();
        }

        protected override void OnResize(EventArgs e)
        {
            // There is nothing to size when there are no colors; base.OnResize is not called, so
            // Resize handlers are not raised.
            if (this.ScaleColors == null || this.ScaleColors.DistinctColors == 0) return;
            AdjustOffset();
            this.Invalidate();
        }

        /// <summary>
        /// Height is divided as integers before becoming a float, so 369 pixels with 16 colors
        /// gives cells of 23, leaving one pixel unused at the bottom.
        /// </summary>
        private void AdjustOffset()
        {
            if (this.ScaleColors.DistinctColors > 32)
            {
                this.cellHeight = this.Height / 32;
            }
            else
            {
                this.cellHeight = this.Height / (this.ScaleColors.DistinctColors);
            }
        }

        /// <summary>
        /// Unlike the group box, this only forwards colors to nested FX64_IDisplayColors controls
        /// and switches text rendering; plain child controls keep their own colors.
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
            foreach (Control eachControl in parentControl.Controls)
            {
                if (eachControl is System.Windows.Forms.Label)
                {
                    (eachControl as System.Windows.Forms.Label).UseCompatibleTextRendering = false;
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

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MinimumSize = new System.Drawing.Size(83, 369);
            this.Name = "FX64_HeatmapScale";
            this.Size = new System.Drawing.Size(83, 369);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
