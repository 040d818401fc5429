using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    /// <summary>
    /// Base form of the add-in's dialogs (also named TORDARIX_WindowsForm), after the suite's
    /// TORDARIX_FormWithAntiAlias: a form that is FX64_ILocalizable gets its texts when it loads,
    /// one that is FX64_IFormWithSettings restores its settings when shown and stores them when
    /// closing. Labels and buttons draw their text with GDI+ off.
    /// </summary>
    public class FX64_WindowsForm : Form
    {
        public FX64_WindowsForm()
        {
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// Where the form opens, whatever place its settings remember (e.g. beside the browser).
        /// </summary>
        public Point? ForcedStartLocation { get; set; }

        private void recurseControls(Control.ControlCollection controlCollection)
        {
            foreach (Control c in controlCollection)
            {
                if (c is Label) ((Label)c).UseCompatibleTextRendering = false;
                if (c is ButtonBase) ((ButtonBase)c).UseCompatibleTextRendering = false;
                if (c is GroupBox) ((GroupBox)c).UseCompatibleTextRendering = false;
                if (c.Controls != null) recurseControls(c.Controls);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (this is FX64_ILocalizable) ((FX64_ILocalizable)this).InitializeLanguage();
            recurseControls(this.Controls);
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            if (this is FX64_IFormWithSettings) ((FX64_IFormWithSettings)this).LoadSettings();
            if (ForcedStartLocation.HasValue) this.Location = ForcedStartLocation.Value;
            base.OnShown(e);
        }

        /// <summary>
        /// Colours the form after the scheme in use (FX64_Utility.BackColorStyle) and restyles the
        /// controls on it that follow the scheme themselves.
        /// </summary>
        public void SetStyleToControl()
        {
            this.ForeColor = FX64_Utility.ForeColor;
            this.BackColor = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            styleControls(this.Controls);
        }

        private void styleControls(Control.ControlCollection controlCollection)
        {
            foreach (Control c in controlCollection)
            {
                if (c is FX64_IPresentationStyle) ((FX64_IPresentationStyle)c).SetStyleToControl();
                else if (c.Controls != null) styleControls(c.Controls);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (this is FX64_IFormWithSettings) ((FX64_IFormWithSettings)this).SaveSettings();
            base.OnClosing(e);
        }
    }

    /// <summary>
    /// The middle-sized button of the dialogs is the FX64_ButtonSmall control.
    /// </summary>
    public class FX64_ButtonMiddle : FX64_ButtonSmall { }
}
