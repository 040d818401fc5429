/*
 * A Label drawn as a flat 80 by 24 image button that switches between normal, hover and pressed
 * images and font styles as the mouse moves and clicks. Selected pins the hover image with bold
 * italic text and stops the mouse handlers from overwriting it. SetStyleToControl picks the dark
 * or light image set and refreshes the current look. A click ends a process named
 * CalculationStopper, or closes the parent form if that fails.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace CalculationStopper
{
    public class TORDARIX_AbortButton : Label
    {

        [Category("Data"), Description("if true, the button's OnClick Event will suppress the Inventor SelectSet Event")]
        public bool SuppressInventorSelectSetChanges { get { return _suppressInventorSelectSetChanges; } set { _suppressInventorSelectSetChanges = value; } }

        public bool Selected
        {
            get { return _selected; }

            // The setter always reapplies the image and font, even when the value is unchanged;
            // SetStyleToControl relies on this to show newly chosen images.
            set
            {
                {
                    _selected = value;
                    if (_selected)
                    {
                        this.Image = hover;
                        this.Font = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Bold | FontStyle.Italic);
                    }
                    else
                    {
                        this.Image = normal;
                        this.Font = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Regular);
                    }
                }
            }
        }
        bool _suppressInventorSelectSetChanges = true;
        bool _selected = false;

        /// <summary>
        /// These are the dark images until SetStyleToControl runs. In every set click equals
        /// normal, so pressing the button changes only the font, to italic.
        /// </summary>
        Image normal = Properties.Resources.DarkNormal80x24;
        Image hover = Properties.Resources.DarkOver80x24;
        Image click = Properties.Resources.DarkNormal80x24;
        Color foreColor = Color.White;
        IContainer components = null;

        public TORDARIX_AbortButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each mouse handler leaves the look alone while Selected is true, so the pinned style
        /// stays in place.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            if (!Selected)
            {
                this.Image = hover;
                this.Font = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Regular);
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (!Selected)
            {
                this.Image = normal;
                this.Font = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Regular);
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Selected)
            {
                Image = click;
                this.Font = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Italic);
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// The base handler runs first, then releasing the button restores the hover image with a
        /// regular font.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!Selected)
            {
                Image = hover;
                this.Font = new Font(this.Font.FontFamily, this.Font.Size, FontStyle.Regular);
            }
        }

        /// <summary>
        /// A disabled button shows the click image, which matches normal in every set. Unlike the
        /// mouse handlers, this ignores Selected.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (Enabled)
            {
                Image = normal;
            }
            else
            {
                Image = click;

            }
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// base.OnClick is not called, so handlers attached to Click are not raised.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            try
            {
                // Takes the first process named CalculationStopper that GetProcesses returns and
                // kills it. With no match p is null and Kill throws, as it does when the kill
                // fails; in either case the catch closes the parent form instead.
                Process p = Process.GetProcesses().FirstOrDefault(pr => pr.ProcessName == "CalculationStopper");
                p.Kill();
            }
            catch
            {
                (this.Parent as Form).Close();
            }
        }

        /// <summary>
        /// Fore is applied first. If transparent is set, ForeColor becomes ControlDark, Back
        /// becomes the background and the dark images are used. Otherwise Back is ignored and bDark
        /// picks the dark or light images. An exception while loading resources is swallowed, so
        /// the refresh below still runs.
        /// </summary>
        public void SetStyleToControl(Color Fore, bool bDark, Color Back, bool transparent)
        {
            try
            {
                this.ForeColor = Fore;

                if (transparent)
                {
                    this.ForeColor = SystemColors.ControlDark;
                    this.BackColor = Back;
                    normal = Properties.Resources.DarkNormal80x24;
                    hover = Properties.Resources.DarkOver80x24;
                    click = Properties.Resources.DarkNormal80x24;
                }
                else
                {
                    if (bDark)
                    {
                        normal = Properties.Resources.DarkNormal80x24;
                        hover = Properties.Resources.DarkOver80x24;
                        click = Properties.Resources.DarkNormal80x24;
                    }
                    else
                    {
                        normal = Properties.Resources.LightNormal80x24;
                        hover = Properties.Resources.LightOver80x24;
                        click = Properties.Resources.LightNormal80x24;
                    }
                }
            }
            catch
            {

            }

            foreColor = this.ForeColor;
            // Assigning Selected again reapplies the image for its current state from the set just
            // chosen.
            Selected = _selected;
            Invalidate();
        }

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TORDARIX_AbortButton
            // 
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Image = Properties.Resources.D_Normal;
            this.MaximumSize = new System.Drawing.Size(80, 24);
            this.MinimumSize = new System.Drawing.Size(80, 24);
            this.Size = new System.Drawing.Size(80, 24);
            this.Text = "Middle";
            this.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ResumeLayout(false);

        }

        #endregion

    }

}
