/*
 * A label that exposes a StaticColor flag in the designer's Data category through
 * FX64_IStaticColor; the label only stores the flag and changes no colors itself.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    public class FX64_StaticColorLabel : Label, ralneDex.Classes.Interfaces.FX64_IStaticColor
    {
        bool bStaticColor = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FX64_StaticColorLabel() : base()
        {
        }

        [CategoryAttribute("Data"),
        Description("Will keep designer settings - overwriting not allowed")]
        public bool StaticColor
        {
            get { return bStaticColor; }
            set { bStaticColor = value; }
        }

        #region Cleanup

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
