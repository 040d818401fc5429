/*
 * A combo box that takes the Explorer visual style when its window is created and keeps the active
 * Inventor document's selection from being lost when its own selection changes. Around each change
 * it raises the shared IgnoreSelectSetEvents flag, remembers the first selected object, runs the
 * normal handlers, re-selects that object if the selection set ended up empty, and then restores
 * the flag to its earlier value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Inventor;

namespace ralneDex.FX64_Controls
{
    public class FX64_ComboBox : ComboBox
    {
        public const Int32 WM_CREATE = 0x0001;

        [System.Runtime.InteropServices.DllImport("uxtheme.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        protected override void WndProc(ref Message m)
        {
            // WM_CREATE arrives each time the native window is created, so the theme is applied
            // before the control is first drawn.
            if (m.Msg == WM_CREATE)
            {
                SetWindowTheme(this.Handle, "Explorer", null);
            }
            base.WndProc(ref m);
        }

        private object selectedComponent = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region "Constructor"
        public FX64_ComboBox()
        {
            // This call is required by the ComboBox designer.
            InitializeComponent();

        }

        public FX64_ComboBox(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            // This call is required by the ComboBox designer.
            InitializeComponent();
        }
        #endregion

        #region "Select set not IA"
        /// <summary>
        /// The flag's earlier value is saved and put back in the finally block rather than simply
        /// cleared, so a caller that had already set it keeps its setting even if a handler throws.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            bool bIgnoreSelectSetEvents = FX64_Utility.IgnoreSelectSetEvents;
            FX64_Utility.IgnoreSelectSetEvents = true;
            try
            {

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
            base.OnSelectedIndexChanged(e);

            if (!(FX64_Utility.InvApp == null))
            {
                if (!(FX64_Utility.InvApp.ActiveDocument == null))
                {
                    if (FX64_Utility.InvApp.ActiveDocument.SelectSet.Count == 0 && selectedComponent != null)
                    {
                        try
                        {
                            // A failed re-selection is swallowed so that the combo box change
                            // still completes.
                            FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(selectedComponent);
                        }
                        catch { }
                    }

                }
            }


            }
            finally
            {
                FX64_Utility.IgnoreSelectSetEvents = bIgnoreSelectSetEvents;
            }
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
