/*
 * A Windows Forms user control that hosts one docked ZedGraph chart and plots a single filled
 * spectrum curve on it. DrawChart rebuilds the pane on each call: it clears old content, restyles
 * the title and axes in the shared foreground color and Calibri font, picks the background and
 * grid color from the settings, turns each value pair into a point, applies fixed axis ranges,
 * adds a curve filled with a gradient over the X range, and then redraws. The constructor must run
 * InitializeComponent first, because that creates the ZedGraph field that DrawChart uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using ZedGraph;

namespace ralneDex.TORDARIX_Controls
{
    public class TORDARIX_Graph : UserControl
    {
        public TORDARIX_Graph()
        {
            InitializeComponent();
        }
        protected internal ZedGraphControl ZedGraph;

        /// <summary>
        /// Each element of values is read as [x, y]. When values is non-empty it is enumerated four
        /// times (Count, foreach, Min and Max), so a lazy sequence is re-run each time. The axis
        /// limits and steps are applied exactly as given, with no auto-scaling.
        /// </summary>
        public void DrawChart(IEnumerable<double[]> values, double minX, double maxX, double majorStepX, double minY, double maxY, double majorStepY, string textX, string textY, string Title)
        {
            GraphPane p = ZedGraph.GraphPane;
            // Clearing curves and drawn objects first makes each call replace the previous plot
            // instead of adding to it.
            p.CurveList.Clear();
            p.GraphObjList.Clear();
            p.Title.Text = Title;
            p.Title.FontSpec.FontColor = TORDARIX_Utility.ForeColor;
            p.Title.FontSpec.Family = "Calibri";
            p.Title.FontSpec.IsAntiAlias = true;
            p.Title.FontSpec.Size = 26;
            p.XAxis.Title.Text = textX;
            p.YAxis.Title.Text = textY;
            p.YAxis.Title.FontSpec.Family = "Calibri";
            p.YAxis.Title.FontSpec.IsAntiAlias = true;
            p.YAxis.Title.FontSpec.Size = 22;
            p.YAxis.Title.FontSpec.FontColor = p.YAxis.Color = TORDARIX_Utility.ForeColor;
            p.YAxis.Title.FontSpec.IsBold = false;
            p.YAxis.Scale.FontSpec.Family = "Calibri";
            p.YAxis.Scale.FontSpec.IsAntiAlias = true;
            p.YAxis.Scale.FontSpec.Size = 22;
            p.YAxis.Scale.FontSpec.FontColor = TORDARIX_Utility.ForeColor;
            p.XAxis.Title.FontSpec.Family = "Calibri";
            p.XAxis.Title.FontSpec.IsAntiAlias = true;
            p.XAxis.Title.FontSpec.Size = 22;
            p.XAxis.Title.FontSpec.FontColor = p.XAxis.Color = TORDARIX_Utility.ForeColor;
            p.XAxis.Title.FontSpec.IsBold = false;
            p.XAxis.Scale.FontSpec.Family = "Calibri";
            p.XAxis.Scale.FontSpec.IsAntiAlias = true;
            p.XAxis.Scale.FontSpec.Size = 22;
            p.XAxis.Scale.FontSpec.FontColor = TORDARIX_Utility.ForeColor;
            p.Border.Color = TORDARIX_Utility.ForeColor;

            // The grid is light gray on the dark fills, used in transparent mode or the dark
            // style, and takes the foreground color on the light fill.
            Color gridColor = TORDARIX_Utility.ForeColor;
            if (TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
            {
                p.Fill = new Fill(Color.FromArgb(53, 56, 57));
                gridColor = Color.LightGray;
            }
            else
            {
                if (TORDARIX_Utility.BackColorStyle == TORDARIX_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
                {
                    p.Fill = new Fill(TORDARIX_Utility.DarkBackground);
                    gridColor = Color.LightGray;
                }
                else
                {
                    p.Fill = new Fill(TORDARIX_Utility.LightBackground);
                    gridColor = TORDARIX_Utility.ForeColor;
                }
            }
            // With the chart-area fill hidden, the pane fill chosen above shows behind the plot.
            p.Chart.Fill.IsVisible = false;

            // list stays null for null or empty input, so the styling and axes are still applied
            // but no curve is added.
            PointPairList list = null;
            if (values != null && values.Count() > 0)
            {
                list = new PointPairList();
                foreach (var v in values)
                    list.Add(new PointPair(v[0], v[1]));
            }

            p.XAxis.MajorGrid.IsVisible = true;
            p.XAxis.MajorGrid.Color = gridColor;
            p.XAxis.Scale.Min = minX;
            p.XAxis.Scale.Max = maxX;
            p.XAxis.Scale.MajorStep = majorStepX;
            p.XAxis.Scale.IsReverse = false;

            //YAxis
            p.YAxis.MajorGrid.IsVisible = true;
            p.YAxis.MajorGrid.Color = gridColor;
            p.YAxis.Type = AxisType.Linear;
            p.YAxis.Scale.Exponent = 1;
            p.YAxis.Scale.Min = minY;
            p.YAxis.Scale.Max = maxY;
            p.YAxis.Scale.MajorStep = majorStepY;
            p.Legend.IsVisible = false;
            if (list != null)
            {
                // The White passed here is replaced by gridColor a few lines below.
                LineItem myCurve = p.AddCurve("Spectrum",list, Color.White);
                myCurve.Line.Width = .1f;
                myCurve.Line.IsAntiAlias = true;
                myCurve.Line.IsVisible = true;
                myCurve.Line.Color = gridColor;
                // The gradient spans the smallest to largest X value. For example, points at 400
                // and 700 lead to GetWavelengthGradient(400, 700). A one-color result gives a
                // solid fill.
                double min = values.Min(item => item[0]);
                double max = values.Max(item => item[0]);
                var colors = TORDARIX_SpectralColor.GetWavelengthGradient(min, max);
                if (colors.Length == 1)
                    myCurve.Line.Fill = new Fill(colors[0]);
                else
                    myCurve.Line.Fill = new Fill(colors);
                myCurve.Symbol.IsVisible = false;
            }

            // AxisChange recalculates the pane layout after the scale changes, and Refresh then
            // repaints the control.
            ZedGraph.AxisChange();
            this.Refresh();
        }


        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base class
        /// release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Komponenten-Designer generierter Code

        /// <summary>
        /// Creates the ZedGraph control docked to fill the whole control, with Shift as the pan
        /// modifier and the left button for editing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ZedGraph = new global::ZedGraph.ZedGraphControl();
            this.SuspendLayout();
            // 
            // ZedGraph
            // 
            this.ZedGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ZedGraph.EditButtons = System.Windows.Forms.MouseButtons.Left;
            this.ZedGraph.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ZedGraph.IsAutoScrollRange = true;
            this.ZedGraph.IsEnableSelection = true;
            this.ZedGraph.Location = new System.Drawing.Point(0, 0);
            this.ZedGraph.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ZedGraph.Name = "ZedGraph";
            this.ZedGraph.PanModifierKeys = System.Windows.Forms.Keys.Shift;
            this.ZedGraph.ScrollGrace = 0D;
            this.ZedGraph.ScrollMaxX = 0D;
            this.ZedGraph.ScrollMaxY = 0D;
            this.ZedGraph.ScrollMaxY2 = 0D;
            this.ZedGraph.ScrollMinX = 0D;
            this.ZedGraph.ScrollMinY = 0D;
            this.ZedGraph.ScrollMinY2 = 0D;
            this.ZedGraph.Size = new System.Drawing.Size(390, 195);
            this.ZedGraph.TabIndex = 9;
            // 
            // TORDARIX_Graph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ZedGraph);
            this.Name = "TORDARIX_Graph";
            this.Size = new System.Drawing.Size(390, 195);
            this.ResumeLayout(false);

        }
        #endregion


    }
}
