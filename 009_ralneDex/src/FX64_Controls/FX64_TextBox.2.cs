/*
 * A text box that keeps the active Inventor document's selection intact across text changes.
 * Around each change it raises the shared IgnoreSelectSetEvents flag, remembers the first selected
 * object, runs the normal handlers, re-selects the object if the selection set was emptied, puts
 * focus and caret back if the box had focus, and restores the flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Inventor;

namespace ralneDex.FX64_Controls
{
    public class FX64_TextBox : TextBox
    {
        private object selectedComponent = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region "Constructor"
        public FX64_TextBox()
        {
            // This call is required by the TextBox designer.
            InitializeComponent();
        }
        #endregion

        #region "Select set not IA"
        protected override void OnTextChanged(EventArgs e)
        {
            // The flag's earlier value is kept and written back at the end, so a caller that had
            // already set it keeps its setting.
            bool bIgnoreSelectSetEvents = FX64_Utility.IgnoreSelectSetEvents;
            bool bHadFocus = this.Focused;
            int iSelStart = this.SelectionStart;
            int iSelLength = this.SelectionLength;
            FX64_Utility.IgnoreSelectSetEvents = true;

            selectedComponent = null;
            if (!(FX64_Utility.InvApp == null))
            {
                if (!(FX64_Utility.InvApp.ActiveDocument == null))
                {
                    if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
                    {
                        // Inventor's SelectSet is indexed from 1, so this is the first selected
                        // object.
                        selectedComponent = FX64_Utility.InvApp.ActiveDocument.SelectSet[1];
                    }

                }
            }
            base.OnTextChanged(e);

            if (!(FX64_Utility.InvApp == null))
            {
                if (!(FX64_Utility.InvApp.ActiveDocument == null))
                {
                    if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count == 0 && selectedComponent != null)
                    {
                        try
                        {
                            // A failed re-selection is ignored so that typing carries on.
                            FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(selectedComponent);
                        }
                        catch { }
                    }

                }
            }
            try
            {
                // Putting focus and the caret back where they were lets typing continue after the CAD
                // window may have taken focus during the selection restore.
                if (bHadFocus)
                {
                    this.Focus();
                    this.Select(iSelStart, iSelLength);
                }
            }catch { }

            FX64_Utility.IgnoreSelectSetEvents = bIgnoreSelectSetEvents;
        }
        #endregion

        #region "Cleanup"
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
