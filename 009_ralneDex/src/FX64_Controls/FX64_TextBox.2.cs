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
        /// <summary>
        /// Same select-set keeping as in the combo box, run on every text change.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            bool bIgnoreSelectSetEvents = FX64_Utility.IgnoreSelectSetEvents;
            FX64_Utility.IgnoreSelectSetEvents = true;

            selectedComponent = null;
            if (!(FX64_Utility.InvApp == null))
            {
                if (!(FX64_Utility.InvApp.ActiveDocument == null))
                {
                    if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
                    {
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
                            FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(selectedComponent);
                        }
                        catch { }
                    }

                }
            }
            try
            {
                // Putting focus back and the caret at the end lets typing continue after the CAD
                // window may have taken focus during the selection restore.
                this.Focus();
                this.Select(this.Text.Length, 0);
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
