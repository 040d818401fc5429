/*
 * Shows a fixed 24×24 image label that acts as a small button, swapping between a normal and a
 * hover image and changing font style as the mouse enters, leaves, presses and releases, unless
 * Selected holds it on the hover image in bold italic. Four designer properties hold dark and
 * light image variants. SetStyleToControl copies the pair that matches the current background into
 * the normal and hover fields, then re-applies Selected so the visible image follows. A click can
 * be wrapped so that the shared IgnoreSelectSetEvents flag is raised while handlers run. In that
 * case, if the handlers empty the active document's selection, the first item that was selected
 * before is selected again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FX64IPresentationStyle = ralneDex.FX64_IPresentationStyle;

namespace ralneDex.FX64_Controls
{
    public class FX64_ButtonSmall : System.Windows.Forms.Label, FX64IPresentationStyle
    {

        #region  Windows Form-Designer generated code
        private Image normalLight;
        private Image hoverLight;
        private Image normalDark;
        private Image hoverDark;
        /// <summary>
        /// normal and hover are the images actually drawn. The mouse handlers and the Selected
        /// setter read them, and SetStyleToControl overwrites them with the themed images, keeping
        /// the old value where a themed image is null.
        /// </summary>
        private Image normal;
        private Image hover;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Starts true, so every click goes through the selection-preserving path in OnClick unless
        /// the property is turned off.
        /// </summary>
        private bool _suppressInventorSelectSetChanges = true;
        /// <summary>
        /// Backing field for Selected; both SetStyleToControl overloads assign it back through the
        /// setter so the image and font are refreshed after normal and hover change.
        /// </summary>
        private bool _selected;


        /// <summary>
        /// Image used for Standard state on a light Background
        /// </summary>
        [System.ComponentModel.Description("Standard Image for Light Background"), System.ComponentModel.Category("Data")]
        public Image StandardImage_Light
        {
            get { return normalLight; }
            set
            {
                normalLight = value;
            }
        }

        /// <summary>
        /// Image used for Hover state on a light Background
        /// </summary>
        [System.ComponentModel.Description("Hover Image for Light Background"), System.ComponentModel.Category("Data")]
        public Image HoverImage_Light
        {
            get { return hoverLight; }
            set
            {
                hoverLight = value;
            }
        }

        /// <summary>
        /// Image used for Standard state on a dark Background
        /// </summary>
        [System.ComponentModel.Description("Standard Image for Dark Background"), System.ComponentModel.Category("Data")]
        public Image StandardImage_Dark
        {
            get { return normalDark; }
            set
            {
                normalDark = value;
            }
        }

        /// <summary>
        /// Image used for Hover state on a dark Background
        /// </summary>
        [System.ComponentModel.Description("Hover Image for Dark Background"), System.ComponentModel.Category("Data")]
        public Image HoverImage_Dark
        {
            get { return hoverDark; }
            set
            {
                hoverDark = value;
            }
        }

        [System.ComponentModel.Description("if true, the button's OnClick Event will suppress the Inventor SelectSet Event"), System.ComponentModel.Category("Data")]
        public bool SuppressInventorSelectSetChanges
        {
            get { return _suppressInventorSelectSetChanges; }
            set { _suppressInventorSelectSetChanges = value; }
        }

        /// <summary>
        /// While true, the mouse handlers leave the image and font alone, so the selected look
        /// (hover image, bold italic) stays until the property is cleared. Each assignment builds a
        /// new Font from the current family and size.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                if (_selected)
                {
                    base.Image =  hover;
                    this.Font = new System.Drawing.Font(Font.FontFamily, Font.Size, FontStyle.Bold | FontStyle.Italic);  // bold Italic
                }
                else
                {
                    base.Image = normal;
                    this.Font = new System.Drawing.Font(Font.FontFamily, Font.Size, FontStyle.Regular);  // non bold
                }
            }
        }

        /// <summary>
        /// Copied from ForeColor at the end of both SetStyleToControl overloads.
        /// </summary>
        private Color foreColor = Color.White;                 // do not remove
        #endregion

        # region Events
        public FX64_ButtonSmall()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // The four image properties are still null during construction, so
            // InitializeComponent's Image = StandardImage_Dark leaves Image null and the resource
            // image becomes the default.
            if (Image == null)
            {
                Image = Properties.Resources.DarkNormalNew24x24;
            }

            // Both states start with the same image, so hovering shows no change until a themed
            // hover image is set and SetStyleToControl runs.
            normal = Image;
            hover = Image;
            SetStyleToControl();
        }
        #endregion
        #region Button Events

        protected override void OnMouseEnter(System.EventArgs e)
        {
            if (!Selected)
            {
                base.Image = hover;
                this.Font = new System.Drawing.Font(Font.FontFamily, Font.Size, FontStyle.Regular);
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (!Selected)
            {
                base.Image = normal;
                this.Font = new System.Drawing.Font(Font.FontFamily, Font.Size, FontStyle.Regular);
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Pressing shows the normal image in italic as the pressed look; OnMouseUp switches to the
        /// hover image because the pointer is still over the control.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (!Selected)
            {
                base.Image = normal;
                this.Font = new System.Drawing.Font(Font.FontFamily, Font.Size, FontStyle.Italic);        //   Italic
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            // Base handlers run before the restyle here, the reverse of the other mouse overrides.
            base.OnMouseUp(e);
            if (!Selected)
            {
                base.Image = hover;
                this.Font = new System.Drawing.Font(Font.FontFamily, Font.Size, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Holds the first selected item across base.OnClick so it can be put back if the click
        /// handlers clear the selection.
        /// </summary>
        object selectedComponent = null;

        protected override void OnClick(System.EventArgs e)
        {
            try
            {
                if (SuppressInventorSelectSetChanges)
                {
                    // Raised before reading the selection so that selection changes caused by the
                    // click handlers are marked as ignored for any code that checks this flag.
                    FX64_Utility.IgnoreSelectSetEvents = true;
                    selectedComponent = null;

                    // The Count > 0 check guards the read of item 1, the first selected item. With
                    // an empty selection nothing is remembered and nothing is restored.
                    if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count > 0)
                        selectedComponent = ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet[1];
                    base.OnClick(e);
                    // Restores only when the selection is now empty. If the handlers replaced it
                    // with other items, it is left as they set it, and only one item is ever
                    // restored.
                    if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count == 0 && selectedComponent != null)
                    {
                        try
                        {
                            ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(selectedComponent);
                        }
                        catch (System.Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                        }
                    }

                    // Cleared to false rather than set back to its value from before the click.
                    FX64_Utility.IgnoreSelectSetEvents = false;
                }
                else
                {
                    base.OnClick(e);
                }
            }
            catch (Exception ex)
            {
                // On any failure the flag is cleared, the exception is logged and shown in a
                // message box, and base.OnClick is called.
                if (SuppressInventorSelectSetChanges)
                    FX64_Utility.IgnoreSelectSetEvents = false;
                FX64_Utility.LogException(ex);
                MessageBox.Show(ex.ToString());
                base.OnClick(e);
            }
        }
        #endregion

        public void SetStyleToControl()
        {
            try
            {
                ForeColor = FX64_Utility.ForeColor;

                // A transparent background takes precedence: it forces ControlDark text, the
                // DarkBackground colour and the dark images, whatever BackColorStyle says.
                if (FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent == true)
                {
                    this.ForeColor = System.Drawing.SystemColors.ControlDark;
                    this.BackColor = FX64_Utility.DarkBackground;
                    // ?? keeps the current image when no dark variant was assigned. For example,
                    // with HoverImage_Dark null, hover stays the constructor's resource image.
                    normal = StandardImage_Dark ?? normal;
                    hover = HoverImage_Dark ?? hover;
                }
                else
                {
                    // BackColorStyle 0 selects the dark images; any other value selects the light
                    // ones.
                    if ((int)FX64_Utility.BackColorStyle == 0)
                    {
                        normal = StandardImage_Dark ?? normal;
                        hover = HoverImage_Dark ?? hover;
                    }
                    else
                    {
                        normal = StandardImage_Light ?? normal;
                        hover = HoverImage_Light ?? hover;
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures while reading the settings are only logged, so the lines after the
                // catch still copy ForeColor and refresh the image.
                FX64_Utility.LogException(ex);
            }

            foreColor = ForeColor;
            // Assigning the same value re-runs the setter, which puts the newly chosen normal or
            // hover image on screen.
            Selected = _selected;
            Invalidate();
        }

        /// <summary>
        /// The style as the settings dialog hands it down while it is being changed: transparent
        /// forces ControlDark text and the dark images, otherwise Style chooses dark or light.
        /// </summary>
        public void SetStyleToControl(Color Fore, FX64_LambdaSpectApplication.eBackColorStyle Style, Color Back, bool transparent)
        {
            ForeColor = transparent ? SystemColors.ControlDark : Fore;
            // When not transparent, BackColor is left unchanged.
            if (transparent) BackColor = Back;
            // For example, transparent false with Style DarkBackColor gives dark true; transparent
            // false with any other Style gives the light images.
            bool dark = transparent || Style == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor;
            normal = (dark ? StandardImage_Dark : StandardImage_Light) ?? normal;
            hover = (dark ? HoverImage_Dark : HoverImage_Light) ?? hover;
            foreColor = ForeColor;
            Selected = _selected;
            Invalidate();
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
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
        /// <summary>
        /// Min, max and current size are all 24×24, so the control cannot be resized. Image =
        /// StandardImage_Dark runs before any image property is set, so it assigns null here.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // FX64_ButtonSmall
            // 
            FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ForeColor = FX64_Utility.ForeColor;
            Image = StandardImage_Dark;
            MaximumSize = new System.Drawing.Size(24, 24);
            MinimumSize = new System.Drawing.Size(24, 24);
            Size = new System.Drawing.Size(24, 24);
            Text = "";
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            ResumeLayout(false);

        }
    }
}
