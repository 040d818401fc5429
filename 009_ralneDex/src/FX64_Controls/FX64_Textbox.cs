/*
 * A TextBox that, on every text change, protects the host application's current selection and this
 * box's focus and caret while the TextChanged handlers run. Before the base handlers run, it
 * remembers the first selected object of the active Inventor document. Afterwards, if the
 * selection set has become empty, it selects that object again. FX64_Utility.IgnoreSelectSetEvents
 * is set for the whole call and then put back to its earlier value rather than cleared, so an
 * outer caller that had it set keeps it set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    public class FX64_TextBox : TextBox
    {
        /// <summary>
        /// Holds the remembered selection for a single OnTextChanged call; it is reset to null at
        /// the start of each call.
        /// </summary>
        object selectedComponent;

        private System.ComponentModel.IContainer components;

        public FX64_TextBox()
        {
            InitializeComponent();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            bool bIEvent = FX64_Utility.IgnoreSelectSetEvents;
            bool bHadFocus = Focused;
            int iSelStart = SelectionStart;
            int iSelLength = SelectionLength;
            FX64_Utility.IgnoreSelectSetEvents = true;

            selectedComponent = null;

            Inventor.Document oDoc;

            if (FX64_Utility.InvApp != null)
            {
                oDoc = FX64_Utility.InvApp.ActiveDocument as Inventor.Document;
                if (oDoc != null)
                {
                    if (oDoc.SelectSet.Count > 0)
                    {
                        // SelectSet is indexed from 1, so this is the first selected item; only
                        // that one item is restored later.
                        selectedComponent = oDoc.SelectSet[1];
                    }
                }
            }

            base.OnTextChanged(e);

            if (FX64_Utility.InvApp != null)
            {
                oDoc = FX64_Utility.InvApp.ActiveDocument as Inventor.Document;
                if (oDoc != null)
                {
                    // Reselects only when the handlers emptied the selection; a selection that
                    // changed but is not empty is left alone.
                    if (oDoc.SelectSet.Count == 0 &&
                        selectedComponent != null)
                    {
                        try
                        {
                            oDoc.SelectSet.Select(selectedComponent);
                        }
                        catch (Exception ex)
                        {
                            FX64_Utility.LogException(ex);
                        }
                    }
                }
            }

            try
            {
                // Runs after every text change, so focus and the caret stay where they were.
                if (bHadFocus)
                {
                    Focus();
                    // Restores the caret position and selected length captured before
                    // base.OnTextChanged ran.
                    Select(iSelStart, iSelLength);
                }
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }

            FX64_Utility.IgnoreSelectSetEvents = bIEvent;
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

        #region Component Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
