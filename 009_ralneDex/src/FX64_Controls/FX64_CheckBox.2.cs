/*
 * Lets a check box change state without losing the Inventor selection. OnCheckedChanged remembers
 * the first item of the active document's SelectSet, raises the event, and reselects that item if
 * the handlers left the selection empty. The shared FX64_Utility.IgnoreSelectSetEvents flag is
 * held true the whole time.
 */
using ralneDex.FX64_Controls;
using Inventor;
using System;
using System.Windows.Forms;


namespace ralneDex.FX64_Controls
{
    public class FX64_CheckBox : System.Windows.Forms.CheckBox
    {
        object selectedComponent = null;
        private System.ComponentModel.IContainer components = null;

        public FX64_CheckBox()
        {
            InitializeComponent();
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            // The previous value is restored in finally rather than reset to false, so nested
            // calls keep the outer setting and an exception still restores it.
            bool ignoreOld = FX64_Utility.IgnoreSelectSetEvents;
            FX64_Utility.IgnoreSelectSetEvents = true;
            try
            {
            selectedComponent = null;
            // SelectSet is indexed from 1 here; only its first item is kept, so at most one item
            // is restored.
            if (FX64_Utility.InvApp != null)
                if (FX64_Utility.InvApp.ActiveDocument != null)
                    if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
                        selectedComponent = FX64_Utility.InvApp.ActiveDocument.SelectSet[1];
            base.OnCheckedChanged(e);
            // Reselection is skipped when handlers left anything selected, and a failing Select is
            // ignored.
            if (FX64_Utility.InvApp != null)
                if (FX64_Utility.InvApp.ActiveDocument != null)
                    if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count == 0 &&
                        selectedComponent != null)
                        try
                        { FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(selectedComponent); }
                        catch { }
            }
            finally
            {
                FX64_Utility.IgnoreSelectSetEvents = ignoreOld;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
