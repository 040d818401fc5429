/*
 * A panel that paints its own rounded border with a caption laid over its top edge, group-box
 * style. SetStyleToControl, either reading the shared FX64_Utility settings or taking a colour and
 * back-style from the caller, swaps in a new border pen and background brush, sets the text brush
 * and ForeColor, then calls Invalidate. OnPaint draws three layers in order: the border path, a
 * background strip behind the caption, and the caption text on top. The constructor runs
 * InitializeComponent, then SetStyleToControl, then creates the caption font that OnPaint measures
 * and draws with.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Text;
using ralneDex;
using ralneDex.Controls.Treeview;
using FX64_Detector;
namespace ralneDex.FX64_Controls
{
    public class FX64_GroupBox: System.Windows.Forms.Panel,FX64_IPresentationStyle
	{
        Color _captionBackColor = Color.FromArgb(53, 56, 56);
        Color _captionForeColor = FX64_Utility.ForeColor;
        SmoothingMode smoothingMode = SmoothingMode.HighQuality;
        CompositingQuality compositingQuality = CompositingQuality.HighQuality;
        InterpolationMode interpolationMode = InterpolationMode.HighQualityBicubic;
        /// <summary>
        /// Fills the strip behind the caption so the border line does not show through the text;
        /// SetStyleToControl replaces it with the dark or light background colour.
        /// </summary>
        SolidBrush _backgroundBrush = new SolidBrush(Color.FromArgb(53, 56, 57));
        SolidBrush _textBrush = new SolidBrush(Color.White);
        Pen _pen = new Pen(Color.Black, 1f);
        string _captionText = "NewGroup";
        /// <summary>
        /// NoClip lets glyphs that overhang the measured layout rectangle still be drawn rather
        /// than cut off.
        /// </summary>
        StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
        GroupBorderColorEnum _groupBorderColor = GroupBorderColorEnum.Black;
        Font f = null;
        private System.ComponentModel.IContainer components = null;
		#region Constructor and Destructor
		public FX64_GroupBox()
		{
           
			// This call is required by the designer.
			InitializeComponent();
			// Add any initialization after the InitializeComponent() call
            SetStyleToControl();
            // OnPaint measures and draws with this font, so it must exist before the first paint;
            // the Invalidate inside SetStyleToControl only queues a repaint, which runs after the
            // constructor returns.
            f = new Font("Calibri", 8.25F, FontStyle.Regular);
		}
		~FX64_GroupBox() 
		{
            f.Dispose();
		}
		#endregion

		#region Properties


		  
        /// <summary>
        /// Gets or sets the caption text
        /// </summary>
        [Localizable(true), Category("Appearance"), Description("Gets or sets the caption text")]
        public string CaptionText
        {
            get { return _captionText; }
            set { _captionText = value; }
        }
		
	

        [Category("Appearance"), Description("Gets or sets the caption back color")]
        public Color CaptionBackColor
        {
            get { return _captionBackColor; }
            set { _captionBackColor = value; }
        }

        [Category("Appearance"), Description("Gets or sets the caption fore color")]
        public Color CaptionForeColor
        {
            get { return _captionForeColor; }
            set { _captionForeColor = value; }
        }

        [Category("Appearance"), Description("Gets or sets the color for the border")]
        public GroupBorderColorEnum GroupBorderColor
        {
            get { return _groupBorderColor; }
            set { _groupBorderColor = value; }

        }
		#endregion

        private void FX64_GroupBox_Resize(object sender, EventArgs e)
        {
            
        }

        #region ipp Style
        /// <summary>
        /// Set the style to the current control based on user parameter
        /// </summary>
        public void SetStyleToControl()
        {
            FX64_FenvoZaApplication.eBackColorStyle bcolor =FX64_Utility.BackColorStyle;
            this.ForeColor = FX64_Utility.ForeColor;
            _textBrush.Color = FX64_Utility.ForeColor;
            // Only the background brush differs between the dark and light styles; both branches
            // build the same mid-gray 1-pixel border pen.
            if (bcolor == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
            {
                _pen = new Pen(Color.FromArgb(125, 125, 125), 1);
                _backgroundBrush = new SolidBrush(FX64_Utility.DarkBackground);
                
                
            }
            else
            {
                _pen = new Pen(Color.FromArgb(125, 125, 125), 1);
                _backgroundBrush = new SolidBrush(FX64_Utility.LightBackground);
                
            }

            this.Invalidate();
        }
        /// <summary>
        /// Set the style to the control based on user -define Color and pen-style
        /// </summary>
        /// <param name="Fore">Foreground Color of the control</param>
        /// <param name="backStyle">Background color of the control</param>
        public void SetStyleToControl(Color Fore,FX64_FenvoZaApplication.eBackColorStyle backStyle)
        {
            this.ForeColor =Fore;
            _textBrush.Color =Fore;
            if (backStyle == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
            {
                _pen = new Pen(Color.FromArgb(125, 125, 125), 1);
                _backgroundBrush = new SolidBrush(FX64_Utility.DarkBackground);
            }
            else
            {
                _pen = new Pen(Color.FromArgb(125, 125, 125), 1);
                _backgroundBrush = new SolidBrush(FX64_Utility.LightBackground);

            }
            
            this.Invalidate();
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            // The border is inset from the control edge: at the default 601x345 size the path
            // starts at (2,6) and is 596 wide and 335 tall, with 8 passed as the last argument.
            // Its top edge at y=6 lies inside the caption band, which starts at y=0.
            e.Graphics.DrawPath(_pen,
                                RoundedRectangle.Create(2, 6,
                                                        this.Size.Width - 5, this.Size.Height - 10, 8));
            // Drawn after the border so it covers it: the strip starts at x=10 and is 2 pixels
            // wider than the measured caption, masking the border line where the text sits.
            e.Graphics.FillRectangle(_backgroundBrush,
                new RectangleF(10, 0,
                    e.Graphics.MeasureString(_captionText, f).Width + 2,
                    e.Graphics.MeasureString(_captionText, f).Height));
            // Set just before DrawString so the rendering hint applies to the caption text.
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            // The text starts at x=12, two pixels inside the masking strip, and is painted with
            // the fixed yellow-green brush.
            e.Graphics.DrawString(_captionText, f, Brushes.YellowGreen,
                new RectangleF(12, 0, e.Graphics.MeasureString(_captionText, f).Width,
                    e.Graphics.MeasureString(_captionText, f).Height), sf);
        }
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only on an explicit Dispose, not from the
			// finalizer path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// A transparent back colour lets the parent show through around the painted border; the
		/// minimum size keeps the control at least 20x20.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // FX64_GroupBox
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.MinimumSize = new System.Drawing.Size(20, 20);
            this.Name = "iLLumina.FX64_Controls.FX64_GroupBox";
            this.Size = new System.Drawing.Size(601, 345);
            this.Resize += new System.EventHandler(this.FX64_GroupBox_Resize);
            this.ResumeLayout(false);

		}
		#endregion
        

        /// <summary>
        /// Values stored by the GroupBorderColor property; Black is the default held in
        /// _groupBorderColor.
        /// </summary>
        public enum GroupBorderColorEnum
        {
            /// <summary>
            /// Black color of the border
            /// </summary>
            Black,
            /// <summary>
            /// Blue Color of the border
            /// </summary>
            Blue,
            /// <summary>
            /// Gray color of the border
            /// </summary>
            Gray
        }
	}
}
