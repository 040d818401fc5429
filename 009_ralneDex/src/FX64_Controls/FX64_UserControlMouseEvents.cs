/*
 * A UserControl that re-raises the MouseUp and MouseDown events of its FX64_NumericBox children as
 * its own UserControlMouseUp and UserControlMouseDown events. The hooks are attached in OnLoad,
 * after the base Load handlers have run. Only numeric boxes directly in this control's Controls
 * collection are hooked, not ones nested inside panels or group boxes. The forwarded sender is the
 * numeric box itself, not this control.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    public class FX64_UserControlMouseEvents : UserControl 
    {
        #region Private Member

        private System.ComponentModel.IContainer components;
        #endregion

        #region event definition
        public event FX64_UserControlMouseUpEventHandler UserControlMouseUp;
        public event FX64_UserControlMouseDownEventHandler UserControlMouseDown;
        #endregion

        #region event declaration
        public delegate void FX64_UserControlMouseDownEventHandler(object sender, MouseEventArgs args);
        public delegate void FX64_UserControlMouseUpEventHandler(object sender, MouseEventArgs args);
        #endregion

        #region Constructors and Destructors
        public FX64_UserControlMouseEvents()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion

        #region Custom defined methods
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            MouseEventHandling();
        }

        /// <summary>
        /// Runs once per load, so numeric boxes added to Controls afterwards are not hooked.
        /// </summary>
        private void MouseEventHandling()
        {
            foreach (FX64_NumericBox ctl in Controls.OfType<FX64_NumericBox>())
            {
                Control c = ctl as Control;
                c.MouseUp += tb_MouseUp;
                c.MouseDown += tb_MouseDown;
            }
        }

        void tb_MouseDown(object sender, MouseEventArgs e)
        {
            // The null-conditional invoke means the event is simply dropped when nobody has
            // subscribed.
            UserControlMouseDown?.Invoke(sender, e);
        }

        void tb_MouseUp(object sender, MouseEventArgs e)
        {
            UserControlMouseUp?.Invoke(sender, e);
        }
        #endregion

        #region Component Designer generated code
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

    }
}
