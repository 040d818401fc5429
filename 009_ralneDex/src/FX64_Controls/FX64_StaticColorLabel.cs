/*
 * A Label that exposes a StaticColor flag through FX64_IStaticColor. When the flag is true,
 * FX64_UserControl's style pass leaves the label's ForeColor as set in the designer but still sets
 * its BackColor. The label itself never reads the flag.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ralneDex.Classes.Interfaces;

namespace ralneDex.FX64_Controls
{
    public class FX64_StaticColorLabel : Label, FX64_IStaticColor
    {
        #region Private Member

        private System.ComponentModel.IContainer components = null;
        private bool bStaticColor;

        #region Constructor and Destructors

        public FX64_StaticColorLabel()
        {
        }
        #endregion


        [Description("Will keep designer settings - overwriting not allowed"), Category("Data")]
        public bool StaticColor
        {
            get
            {
                return bStaticColor;
            }
            set
            {
                bStaticColor = value;
            }
        }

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
    }
}
