/*
 * Gives a ComboBox the "Explorer" window theme when its window is created, skipping this where
 * uxtheme.dll is absent. It raises the shared IgnoreSelectSetEvents flag while selected-index
 * handlers run. If those handlers leave the active Inventor document's selection empty, it
 * re-selects the first item that was selected before.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    public class FX64_ComboBox : System.Windows.Forms.ComboBox
    {

        #region Windows Form-Designer generated code

        private System.ComponentModel.IContainer components = null;

        private object selectedComponent = null;
        // P/Invoke declaration for SetWindowTheme
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        public static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        // WM_CREATE constant
        public const int WM_CREATE = 1;

        // Override WndProc to handle WM_CREATE
        protected override void WndProc(ref Message m)
        {
            // Applying the theme as the native window is created means the styled look is in place
            // before the control is first drawn.
            if (m.Msg == WM_CREATE)
            {
                // Only DllNotFoundException is swallowed; other failures from SetWindowTheme
                // propagate.
                try { SetWindowTheme(this.Handle, "Explorer", null); } catch (DllNotFoundException) { } // no uxtheme under Mono
            }
            base.WndProc(ref m);
        }

        public FX64_ComboBox()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Adding itself to the container means the container disposes this control along with its
        /// other components.
        /// </summary>
        public FX64_ComboBox(System.ComponentModel.IContainer container)
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            container.Add(this);

            InitializeComponent();
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {

            // With no LambdaSpectApplication, handlers run directly and the selection bookkeeping
            // is skipped entirely.
            if (FX64_Utility.LambdaSpectApplication == null)
            {
                base.OnSelectedIndexChanged(e);
                return;
            }

            // The prior flag value is kept and written back at the end, so nested use does not
            // lower a flag raised by outer code.
            bool previousIgnoreSelectSetEvents = FX64_Utility.IgnoreSelectSetEvents;
            FX64_Utility.IgnoreSelectSetEvents = true;
            selectedComponent = null;
            if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count > 0)
                selectedComponent = ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet[1];

            try
            {
                // Handler exceptions are logged and not rethrown, so the selection restore and the
                // flag restore below still run.
                base.OnSelectedIndexChanged(e);
            }
            catch (System.Exception ex)
            {
                FX64_Utility.LogException(ex);
            }

            // Restores only when the selection is now empty and an item had been remembered. If
            // the handlers selected something else, their selection is kept.
            if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Count == 0 && selectedComponent != null)
            {
                try
                {
                    ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(selectedComponent);
                }
                catch (System.Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }

            FX64_Utility.IgnoreSelectSetEvents = previousIgnoreSelectSetEvents;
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
