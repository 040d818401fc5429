/*
 * A UserControl base that re-raises the mouse down and mouse up events of its FX64_NumericBox
 * children as its own UserControlMouseDown and UserControlMouseUp events, passing the child box on
 * as the sender. The children are wired once, when the control loads.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
    public class FX64_UserControlMouseEvents : UserControl
    {
        public delegate void FX64_UserControlMouseUpEventHandler(object sender, MouseEventArgs args);
        public event FX64_UserControlMouseUpEventHandler UserControlMouseUp;

        public delegate void FX64_UserControlMouseDownEventHandler(object sender, MouseEventArgs args);
        public event FX64_UserControlMouseDownEventHandler UserControlMouseDown;

        private System.ComponentModel.IContainer components = null;

        public FX64_UserControlMouseEvents()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Only direct children present at load time are wired. Boxes inside nested containers,
            // or added after load, raise no forwarded events, and a second load would attach
            // duplicate handlers.
            MouseEventHandling();
        }

        private void MouseEventHandling()
        {
            foreach (var c in Controls.OfType<FX64_NumericBox>())
            {
                c.MouseUp += new MouseEventHandler(this.tb_MouseUp);
                c.MouseDown += new MouseEventHandler(this.tb_MouseDown);
            }
        }

        private void tb_MouseDown(object sender, MouseEventArgs e)
        {
            // Without subscribers the event is null and nothing is raised.
            this.UserControlMouseDown?.Invoke(sender, e);
        }

        private void tb_MouseUp(object sender, MouseEventArgs e)
        {
            this.UserControlMouseUp?.Invoke(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
