using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

namespace ralneDex.FX64_Controls;

/// <summary>
/// Spectrum chart based on ZedGraph.
/// </summary>
public class FX64_Graph : UserControl
{
    /// <summary>
    /// Font family for the chart texts.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal string ChartFont { get; set; } = FX64_Fonts.Family;

    /// <summary>
    /// Required designer variable for the components collection.
    /// </summary>
    private IContainer components = null;

    public FX64_Graph()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    protected internal ZedGraphControl ZedGraph;

    /// <summary>
    /// Draw a ZedGraph
    /// </summary>
    /// <param name="values">An array of 2d values for each curve</param>
    /// <param name="minX"></param>
    /// <param name="maxX"></param>
    /// <param name="majorStepX"></param>
    /// <param name="minY"></param>
    /// <param name="maxY"></param>
    /// <param name="majorStepY"></param>
    /// <param name="textX"></param>
    /// <param name="textY"></param>
    public void DrawChart(IEnumerable<double[]> values,
                          double minX, double maxX, double majorStepX,
                          double minY, double maxY, double majorStepY,
                          string textX, string textY, string Title = "")

    {
        GraphPane myPane = ZedGraph.GraphPane;
        //clean up any curves in the spectrum
        myPane.CurveList.Clear();
        //clean up graphics object areas (warning boxes), that may be drawn by other routines from previous analysis
        myPane.GraphObjList.Clear();

        //pane Title
        myPane.Title.Text = Title;
        myPane.Title.FontSpec.FontColor = FX64_Utility.ForeColor;
        myPane.Title.FontSpec.Family = this.ChartFont;
        myPane.Title.FontSpec.IsAntiAlias = true;
        myPane.Title.FontSpec.Size = 26;

        //XAxis settings
        myPane.XAxis.Title.Text = textX;
        //YAxis settings
        myPane.YAxis.Title.Text = textY;
        myPane.YAxis.Title.FontSpec.Family = this.ChartFont;
        myPane.YAxis.Title.FontSpec.IsAntiAlias = true;
        myPane.YAxis.Title.FontSpec.Size = 22;
        myPane.YAxis.Color = myPane.YAxis.Title.FontSpec.FontColor = FX64_Utility.ForeColor;
        myPane.YAxis.Title.FontSpec.IsBold = false;

        myPane.YAxis.Scale.FontSpec.Family = this.ChartFont;
        myPane.YAxis.Scale.FontSpec.IsAntiAlias = true;
        myPane.YAxis.Scale.FontSpec.Size = 22; //for YAxis
        myPane.YAxis.Scale.FontSpec.FontColor = FX64_Utility.ForeColor;
        myPane.XAxis.Title.FontSpec.Family = this.ChartFont;
        myPane.XAxis.Title.FontSpec.IsAntiAlias = true;
        myPane.XAxis.Title.FontSpec.Size = 22;
        myPane.XAxis.Color =
        myPane.XAxis.Title.FontSpec.FontColor = FX64_Utility.ForeColor;
        myPane.XAxis.Title.FontSpec.IsBold = false;
        myPane.XAxis.Scale.FontSpec.Family = this.ChartFont;
        myPane.XAxis.Scale.FontSpec.IsAntiAlias = true;
        myPane.XAxis.Scale.FontSpec.Size = 22;
        myPane.XAxis.Scale.FontSpec.FontColor = FX64_Utility.ForeColor;

        myPane.Border.Color = FX64_Utility.ForeColor;
        Color tempFontColor = FX64_Utility.ForeColor; //Color of Gridlines
        if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
        {
            myPane.Fill = new Fill(Color.FromArgb(53, 56, 57));
            tempFontColor = Color.LightGray;
        }
        else
        {
            if (FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.Elegant)
            {
                myPane.Fill = new Fill(FX64_Utility.DarkBackground);
                tempFontColor = Color.LightGray;
            }
            else
            {
                myPane.Fill = new Fill(FX64_Utility.LightBackground);
                tempFontColor = FX64_Utility.ForeColor;
            }
        }

        myPane.Chart.Fill.IsVisible = false;

        PointPairList list1 = null;
        if (values != null && values.Count() > 0)
        {
            list1 = new PointPairList();
            foreach (double[] point in values)
            {
                list1.Add((new PointPair(point[0], point[1])));
            }
        }

        //major Grid line in ZedGraph is the dotted line within a scale range
        myPane.XAxis.MajorGrid.IsVisible = true;
        myPane.XAxis.MajorGrid.Color = tempFontColor;
        myPane.XAxis.Scale.Min = minX;
        myPane.XAxis.Scale.Max = maxX;
        myPane.XAxis.Scale.MajorStep = majorStepX;
        myPane.XAxis.Scale.IsReverse = false;


        //major Grid line in ZedGraph is the dotted line within a scale range
        myPane.YAxis.MajorGrid.IsVisible = true;
        myPane.YAxis.MajorGrid.Color = tempFontColor;
        myPane.YAxis.Type = AxisType.Linear;
        myPane.YAxis.Scale.Exponent = 1d;
        myPane.YAxis.Scale.Min = minY;
        myPane.YAxis.Scale.Max = maxY;
        myPane.YAxis.Scale.MajorStep = majorStepY;
        myPane.Legend.IsVisible = false;

        if (list1 != null)
        {
            LineItem tempLine1 = myPane.AddCurve("Spectrum",
                                             list1, Color.White);
            tempLine1.Line.Width = 0.1f;
            tempLine1.Line.IsAntiAlias = true;
            tempLine1.Line.IsVisible = true;
            tempLine1.Line.Color = tempFontColor;
            //gradient filling of a curve
            Color[] colors;
            double minWavelength = values.Min(item => item[0]);
            double maxWavelength = values.Max(item => item[0]);
            colors = FX64_SpectralColor.GetWavelengthGradient(minWavelength, maxWavelength);

            if (colors.Length == 1)
            {
                tempLine1.Line.Fill = new Fill(colors[0]); //Color of Sample spectrum curve
            }
            else
            {
                tempLine1.Line.Fill = new Fill(colors);
            }
            tempLine1.Symbol.IsVisible = false;
        }
        ZedGraph.AxisChange();
        Refresh();
    }

    /// <summary>
    /// Required method for Designer support
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        this.ZedGraph = new ZedGraphControl();
        SuspendLayout();
        // 
        // ZedGraph
        // 
        ZedGraph.Dock = System.Windows.Forms.DockStyle.Fill;
        ZedGraph.EditButtons = System.Windows.Forms.MouseButtons.Left;
        ZedGraph.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        ZedGraph.IsAutoScrollRange = true;
        ZedGraph.IsEnableSelection = true;
        ZedGraph.Location = new System.Drawing.Point(0, 0);
        ZedGraph.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
        ZedGraph.Name = "ZedGraph";
        ZedGraph.PanModifierKeys = System.Windows.Forms.Keys.Shift;
        ZedGraph.ScrollGrace = 0d;
        ZedGraph.ScrollMaxX = 0d;
        ZedGraph.ScrollMaxY = 0d;
        ZedGraph.ScrollMaxY2 = 0d;
        ZedGraph.ScrollMinX = 0d;
        ZedGraph.ScrollMinY = 0d;
        ZedGraph.ScrollMinY2 = 0d;
        ZedGraph.Size = new System.Drawing.Size(390, 195);
        ZedGraph.TabIndex = 9;

        // 
        // FX64_Graph
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(ZedGraph);
        Name = "FX64_Graph";
        Size = new System.Drawing.Size(390, 195);
        ResumeLayout(false);
    }
    #endregion
}
