/*
 * Panel that draws its own group frame: a rounded border path with a caption printed across its
 * top edge. The constructor applies the application's colors through SetStyleToControl and then
 * creates the caption font. Both SetStyleToControl overloads rebuild the border pen and the
 * background brush and request a repaint. OnPaint then draws in three steps that depend on their
 * order: the border path, a filled band behind the caption, and the caption text on top.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ralneDex.Controls.Treeview;
using static ralneDex.FX64_Controls.FX64_LambdaSpectApplication;

namespace ralneDex.FX64_Controls;

/// <summary>
/// Summary description for FX64_Controls.FX64_GroupBox.
/// </summary>
public class FX64_GroupBox : Panel, FX64_IPresentationStyle
{
    public FX64_GroupBox()
    {
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();

        // Sets only ForeColor, the text brush, the pen and the background brush, none of which
        // needs the caption font that is assigned on the next line.
        SetStyleToControl();

        f = new Font("Segoe UI", 9, FontStyle.Regular);
    }

    ~FX64_GroupBox()
    {
        f.Dispose();
    }

    #region Fields
    private GroupBorderColorEnum _groupBorderColor;
    /// <summary>
    /// The setters below store values without calling Invalidate, so a changed caption appears only
    /// at the next repaint.
    /// </summary>
    private string _captionText = "NewGroup";
    private Color _captionBackColor = Color.FromArgb(53, 56, 56);
    private Color _captionForeColor = FX64_Utility.ForeColor;
    #endregion Fields

    private SmoothingMode smoothingMode = SmoothingMode.HighQuality;
    private CompositingQuality compositingQuality = CompositingQuality.HighQuality;
    private InterpolationMode interpolationMode = InterpolationMode.HighQualityBicubic;

    /// <summary>
    /// Starting values only; the constructor's SetStyleToControl call replaces both this brush and
    /// the pen.
    /// </summary>
    private SolidBrush _backgroundBrush = new SolidBrush(Color.FromArgb(53, 56, 57));
    private SolidBrush _textBrush = new SolidBrush(Color.White);
    private Pen _pen = new Pen(Color.Black, 1);
    /// <summary>
    /// NoClip lets the caption glyphs draw past the measured layout rectangle instead of being cut
    /// at its edges.
    /// </summary>
    private StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
    private Font f;
    private System.ComponentModel.IContainer components;

    #region Properties
    /// <summary>
    /// The text to display in the caption.
    /// </summary>
    [
    System.ComponentModel.Category("Appearance"),
    System.ComponentModel.Description("Gets or sets the caption text"),
    System.ComponentModel.Localizable(true)
    ]
    public string CaptionText
    {
        get
        {
            return _captionText;
        }
        set
        {
            _captionText = value;
        }
    }

    /// <summary>
    /// The backcolor for the header band
    /// </summary>
    [
    System.ComponentModel.Category("Appearance"),
    System.ComponentModel.Description("Gets or sets the caption back color")
    ]
    public Color CaptionBackColor
    {
        get
        {
            return _captionBackColor;
        }
        set
        {
            _captionBackColor = value;
        }
    }
    /// <summary>
    /// The foreground color for the header band
    /// </summary>
    [
    System.ComponentModel.Category("Appearance"),
    System.ComponentModel.Description("Gets or sets the caption fore color")
    ]
    public Color CaptionForeColor
    {
        get
        {
            return _captionForeColor;
        }
        set
        {
            _captionForeColor = value;
        }
    }

    [
    System.ComponentModel.Category("Appearance"),
    System.ComponentModel.Description("Gets or sets the color for the border")
    ]
    public GroupBorderColorEnum GroupBorderColor
    {
        get
        {
            return _groupBorderColor;
        }
        set
        {
            _groupBorderColor = value;
        }
    }

    public enum GroupBorderColorEnum
    {
        Black = 0,
        Blue = 1,
        Gray = 2,
    }
    #endregion Properties

    private void FX64_GroupBox_Resize(object sender, EventArgs e)
    {
    }

    #region Methods for interface

    /// <summary>
    /// Interface Implementation with the application's colors
    /// </summary>
    public void SetStyleToControl()
    {
        eBackColorStyle backStyle = FX64_Utility.BackColorStyle;
        ForeColor = FX64_Utility.ForeColor;
        _textBrush.Color = FX64_Utility.ForeColor;
        // Both branches build the same mid-gray pen; only the background brush differs, and every
        // style other than DarkBackColor takes the light background.
        if (backStyle == eBackColorStyle.DarkBackColor)
        {
            _pen = new Pen(Color.FromArgb(125, 125, 125), 1);
            _backgroundBrush = new SolidBrush(FX64_Utility.DarkBackground);
        }
        else
        {
            _pen = new Pen(Color.FromArgb(125, 125, 125), 1);
            _backgroundBrush = new SolidBrush(FX64_Utility.LightBackground);
        }
        Invalidate();
    }

    /// <summary>
    /// Interface Implementation
    /// </summary>
    /// <param name="Fore"></param>
    /// <param name="backStyle"></param>
    public void SetStyleToControl(Color Fore, eBackColorStyle backStyle)
    {
        ForeColor = Fore;
        _textBrush.Color = Fore;
        if (backStyle == eBackColorStyle.DarkBackColor)
        {
            _pen = new Pen(Color.FromArgb(125, 125, 125), 1);
            _backgroundBrush = new SolidBrush(FX64_Utility.DarkBackground);
        }
        else
        {
            _pen = new Pen(Color.FromArgb(125, 125, 125), 1);
            _backgroundBrush = new SolidBrush(FX64_Utility.LightBackground);
        }
        Invalidate();
    }
    #endregion Methods for interface

    /// <summary>
    /// Paint method
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(PaintEventArgs e)
    {
        // The path starts 6 pixels down, so the caption drawn from y 0 sits across its top line;
        // subtracting 5 and 10 keeps the path inside the control, e.g. a 601 by 345 control gets a
        // path at (2, 6) sized 596 by 335, with 8 passed as the last argument.
        e.Graphics.DrawPath(_pen, RoundedRectangle.Create(2, 6, Size.Width - 5, Size.Height - 10, 8));
        // The band starts at x 10 and is 2 pixels wider than the measured caption, so it covers
        // the border line behind the text, which starts at x 12; drawing the text first would let
        // this fill hide it.
        e.Graphics.FillRectangle(_backgroundBrush, new RectangleF(10, 0, e.Graphics.MeasureString(_captionText, f).Width + 2,
                                                                         e.Graphics.MeasureString(_captionText, f).Height));
        // Set after the fill and before DrawString, so the hint affects only the caption text.
        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        e.Graphics.DrawString(_captionText, f, Brushes.YellowGreen, new RectangleF(12, 0, e.Graphics.MeasureString(_captionText, f).Width,
                                                                                        e.Graphics.MeasureString(_captionText, f).Height), sf);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing) if (components != null) components.Dispose();
        base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();

        // 
        // FX64_GroupBox
        // 
        this.BackColor = System.Drawing.Color.Transparent;
        this.MinimumSize = new System.Drawing.Size(20, 20);
        this.Name = "ralneDex.FX64_Controls.FX64_GroupBox";
        this.Size = new System.Drawing.Size(601, 345);
        this.Resize += new System.EventHandler(this.FX64_GroupBox_Resize);
        this.ResumeLayout(false);
    }
    #endregion
}
