/*
 * Draws a legend as a vertical colour bar, either of polarization angle or of polarization degree.
 * OnPaint sizes the bar from the control's height, fills it one pixel row at a time from the
 * PolarizationImages colour functions, puts five evenly spaced labelled ticks beside it and writes
 * the hint text below.
 */
using System.Drawing;
using System.Windows.Forms;
using RayTracerOpenCL;

namespace FX64_Detector
{
    /// <summary>
    /// Legend of the polarization tabs: a vertical colour bar under an
    /// "Angle" caption (degrees of the polarization direction) or a "Degree"
    /// caption (percent of polarization), with a hint under the bar that
    /// brightness is the amount of light, and in angle mode that white is
    /// not linear light.
    /// </summary>
    public class FX64_PolarizationScale : Control
    {
        private const int BarLeft = 4;
        private const int BarWidth = 14;
        private const int BarTop = 24;
        /// <summary>
        /// Space kept free under the bar for the hint: a 300 px tall control gets a bar of 300 - 24
        /// - 108 = 168 px.
        /// </summary>
        private const int HintHeight = 108;
        private bool _degree;

        public bool German { get; set; }
        public bool ShowsDegree
        {
            get => _degree;
            // Repaints at once when the mode changes; setting German does not repaint by itself.
            set { _degree = value; Invalidate(); }
        }

        public FX64_PolarizationScale()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            int barHeight = Height - BarTop - HintHeight;
            // Below 20 px the control stays cleared, with no caption and no hint.
            if (barHeight < 20)
                return;
            using SolidBrush brush = new SolidBrush(ForeColor);
            g.DrawString(_degree ? (German ? "Grad" : "Degree") : (German ? "Winkel" : "Angle"),
                Font, brush, 0, 2);
            for (int i = 0; i <= barHeight; i++)
            {
                // share runs from 0 at the top (angle +90 or degree 1) to 1 at the bottom (angle
                // -90 or degree 0).
                double share = (double)i / barHeight;   // top = +90°/100 %
                using SolidBrush line = new SolidBrush(_degree
                    ? PolarizationImages.DegreeColor(1 - share)
                    : PolarizationImages.AngleColor(90 - 180 * share, 1));
                g.FillRectangle(line, BarLeft, BarTop + i, BarWidth, 1);
            }
            string[] ticks = _degree ? new[] { "100 %", "75 %", "50 %", "25 %", "0 %" }
                : new[] { "90°", "45°", "0°", "-45°", "-90°" };
            for (int i = 0; i < ticks.Length; i++)
            {
                // Ticks sit at shares 0, 0.25, 0.5, 0.75 and 1, so each label lines up with its
                // colour: for a 168 px bar they fall at y = 24, 66, 108, 150 and 192.
                float y = BarTop + (float)barHeight * i / (ticks.Length - 1);
                using Pen pen = new Pen(ForeColor);
                g.DrawLine(pen, BarLeft + BarWidth, y, BarLeft + BarWidth + 3, y);
                g.DrawString(ticks[i], Font, brush, BarLeft + BarWidth + 4, y - Font.GetHeight(g) / 2);
            }
            string hint = German ? "Helligkeit\n= Licht-\nmenge" : "Brightness\n= amount\nof light";
            if (!_degree)
                hint += German ? "\n\nWeiß =\nnicht linear" : "\n\nWhite =\nnot linear";
            g.DrawString(hint, Font, brush, 0, BarTop + barHeight + 10);
        }
    }
}
