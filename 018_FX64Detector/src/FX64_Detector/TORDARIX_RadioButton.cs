/*
 * A radio button that starts in the shared default colour pair from FX64_Colors and can pass a new
 * fore and back colour down to every control nested inside it. SetColors sets the button's own
 * colours and then walks the child tree at any depth. Along the way, labels, check boxes and radio
 * buttons are switched to GDI text rendering, and any child implementing FX64_IDisplayColors gets
 * the same SetColors call. The button repaints last.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace FX64_Detector
{
    public class FX64_RadioButton:RadioButton,FX64_IDisplayColors
    {
        private System.ComponentModel.IContainer components = null;

        public FX64_RadioButton()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // InitializeComponent runs first, so the components container exists before the
            // colours are applied.
            SetColors(FX64_Colors.ForeColor, FX64_Colors.BackColor);
        }

        #region colors
        public void SetColors(Color ForeColor, Color BackColor)
        {
            this.ForeColor = ForeColor;
            this.BackColor = BackColor;

            // Reaches children at every depth. A nested colour-aware control is set here and also
            // walks its own children, so a grandchild can receive the same colours more than once.
            recursecontrols(this, ForeColor, BackColor);
            // Queues a repaint so the new colours appear without waiting for another invalidation.
            this.Invalidate();
        }

        private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control control in parentControl.Controls)
            {
                // Setting UseCompatibleTextRendering to false makes these controls draw text with
                // TextRenderer (GDI) instead of GDI+ Graphics.
                if (control is System.Windows.Forms.Label)
                {
                    (control as Label).UseCompatibleTextRendering = false;
                }
                if (control is System.Windows.Forms.CheckBox)
                {
                    (control as CheckBox).UseCompatibleTextRendering = false;
                }
                if (control is System.Windows.Forms.RadioButton)
                {
                    (control as RadioButton).UseCompatibleTextRendering = false;
                }
                if (control is FX64_IDisplayColors)
                {
                    (control as FX64_IDisplayColors).SetColors(foreColor, backColor);
                }
                if (control.Controls != null)
                {
                    // The recursion happens for every child, whether or not it matched one of the
                    // type checks above.
                    recursecontrols(control, foreColor, backColor);
                }
            }
        }

        #endregion
        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose (disposing true), not on
            // the finaliser path.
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
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion   
    }
}
