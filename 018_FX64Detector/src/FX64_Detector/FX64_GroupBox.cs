/*
 * Panel that draws its own frame: a rounded border inset from the edges, with a caption at the
 * top-left painted over a strip of background color so the text breaks the border line. Colors
 * start from FX64_Colors and pass through SetColors, which replaces the background and text
 * brushes, applies the colors to every descendant control and calls SetColors on descendants that
 * implement FX64_IDisplayColors. The caption font is created in the constructor and disposed in
 * the finalizer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FX64_Detector {
  public class FX64_GroupBox : Panel, FX64_IDisplayColors
  {
    private System.Drawing.SolidBrush _backgroundBrush = new SolidBrush(FX64_Colors.BackColor);

    private SolidBrush _textBrush = new SolidBrush(FX64_Colors.ForeColor);

    /// <summary>
    /// The border pen takes FX64_Colors.ForeColor once at construction; SetColors does not replace
    /// it, so the border keeps that color.
    /// </summary>
    private Pen _pen = new Pen(FX64_Colors.ForeColor, 1);

    private string _captionText = "NewGroup";

    // Required designer variable.
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// NoClip lets the caption render beyond its measured layout rectangle instead of being cut
    /// off.
    /// </summary>
    private StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
    private Font f = null;

    public FX64_GroupBox()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      SetColors(FX64_Colors.ForeColor, FX64_Colors.BackColor);
      f = new Font("Calibri", 8.25f, FontStyle.Regular);	
    }

    ~FX64_GroupBox()
    {
      f.Dispose();
    }

    [Localizable(true), Description("Gets or sets the caption text"), Category("Appearance")]
	public string CaptionText
	{
		get	{ return _captionText; }
		set { _captionText = value; }
	}

    private void FX64_GroupBox_Resize(object sender, EventArgs e)
    {
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // The border top sits at y 6, so the caption band that starts at y 0 straddles it; with the
      // default 601 by 345 size the path spans x 2 to 598 and y 6 to 341, with an 8-pixel corner
      // radius.
      using (GraphicsPath path = RoundedRectangle.Create(2, 6, this.Size.Width - 5, this.Size.Height - 10, 8))
      {
        e.Graphics.DrawPath(_pen, path);

        // Fills the measured caption size plus 2 pixels from x 10, erasing the border under the
        // text, which is then drawn from x 12.
        e.Graphics.FillRectangle(_backgroundBrush, new RectangleF(10, 0, e.Graphics.MeasureString(_captionText, f).Width + 2, e.Graphics.MeasureString(_captionText, f).Height));
        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        e.Graphics.DrawString(_captionText, f, _textBrush, new RectangleF(12, 0, e.Graphics.MeasureString(_captionText, f).Width, e.Graphics.MeasureString(_captionText, f).Height), sf);
      }
    }

    public void SetColors(Color ForeColor, Color BackColor)
    {
      this.ForeColor = ForeColor;
      this.BackColor = BackColor;

      try
      {
        _backgroundBrush = new SolidBrush(BackColor);
        _textBrush = new SolidBrush(ForeColor);
      }
      catch
      {

      }

      recursecontrols(this, ForeColor, BackColor);

      this.Invalidate();
    }

    /// <summary>
    /// Walks the whole child tree depth-first; a descendant implementing FX64_IDisplayColors gets
    /// its own SetColors call and is then recursed into here as well, so its children are visited
    /// more than once.
    /// </summary>
    private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
    {
      foreach (Control eachControl in parentControl.Controls)
      {
        // set the backcolor for the control
        eachControl.ForeColor = foreColor;
        eachControl.BackColor = backColor;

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
      this.SuspendLayout();

      this.BackColor = Color.Transparent;
      this.MinimumSize = new System.Drawing.Size(20, 20);

      this.Name = "ralneDex.FX64_Controls.FX64_GroupBox";
      this.Size = new System.Drawing.Size(601, 345);
      this.Resize += new System.EventHandler(this.FX64_GroupBox_Resize);

      this.ResumeLayout(false);
        
    }

    public enum GroupBorderColorEnum {
      Black,
      Blue,
      Gray
    }
  }
}
