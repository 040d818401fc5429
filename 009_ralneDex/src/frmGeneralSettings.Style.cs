using System.Drawing;
using ralneDex.FX64_Controls;
using static ralneDex.FX64_LambdaSpectApplication;

namespace ralneDex
{
    public partial class frmGeneralSettings
    {
        /// <summary>
        /// Gives the dialog and all its controls the colours of the current style (dark or light,
        /// ControlDark text on a transparent background), as the style radio buttons change it.
        /// </summary>
        private void SetStyleToControl()
        {
            eBackColorStyle style = FX64_Utility.BackColorStyle;
            Color back = style == eBackColorStyle.DarkBackColor ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            Color fore = FX64_Utility.LambdaSpectApplication.GeneralSettings.BackgroundTransparent ? SystemColors.ControlDark : FX64_Utility.ForeColor;
            BackColor = back;
            ForeColor = fore;
            recursecontrols(this, fore, back, style);
        }
    }
}
