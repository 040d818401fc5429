/*
 * Raises the shared IgnoreSelectSetEvents flag around its checked-state change. If the change
 * handlers leave the active Inventor document's selection empty, it re-selects the first item that
 * was selected before.
 */
using System;

namespace ralneDex.FX64_Controls
{
    public class FX64_CheckBox : System.Windows.Forms.CheckBox
    {

        #region Windows Form-Designer generated code

        private System.ComponentModel.IContainer components = null;

        private object selectedComponent = null;

        protected override void OnCheckedChanged(System.EventArgs e)
        {
            // The prior flag value is saved so that a change inside code that had already raised
            // the flag does not lower it on exit.
            bool previousIgnoreSelectSetEvents = FX64_Utility.IgnoreSelectSetEvents;
            FX64_Utility.IgnoreSelectSetEvents = true;
            try
            {
                selectedComponent = null;
                if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count > 0)
                    selectedComponent = ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet[1];

                // Exceptions from the handlers are not caught here; they propagate after the
                // finally block restores the flag.
                base.OnCheckedChanged(e);

                if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count == 0 && selectedComponent != null)
                {
                    try
                    {
                        ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(selectedComponent);
                    }
                    catch(Exception ex)
                    {
                        // A failed re-selection is only logged, so the checked change itself still
                        // completes.
                        FX64_Utility.LogException(ex);
                    }
                }
            }
            finally
            {
                // Restored in finally, so the flag returns to its earlier value even when the
                // handlers throw.
                FX64_Utility.IgnoreSelectSetEvents = previousIgnoreSelectSetEvents;
            }
        }

        public FX64_CheckBox()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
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
        #endregion


        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

    }
}
