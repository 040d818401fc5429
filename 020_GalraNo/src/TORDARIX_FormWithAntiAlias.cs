/*
 * A base Windows Forms form for other forms to inherit. On load, it sets up the language if the
 * form implements TORDARIX_ILocalizable. It then switches every nested label, link label, button,
 * check box, group box and radio button to TextRenderer drawing by turning off compatible text
 * rendering. It loads settings when shown and saves them when closing, but only for subclasses
 * implementing TORDARIX_IFormWithSettings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GalraNo
{
    public class TORDARIX_FormWithAntiAlias : Form
    {
        private System.ComponentModel.IContainer components = null;

        public TORDARIX_FormWithAntiAlias()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Walks the control tree depth-first, so controls inside panels or group boxes are reached
        /// too; a LinkLabel also passes the Label check.
        /// </summary>
        private void recurseControls(Control.ControlCollection controlCollection)
        {
            foreach (Control c in controlCollection)
            {
                if (c is Label)
                {
                    ((Label)c).UseCompatibleTextRendering = false;
                }
                if (c is LinkLabel)
                {
                    ((LinkLabel)c).UseCompatibleTextRendering = false;
                }
                if (c is Button)
                {
                    ((Button)c).UseCompatibleTextRendering = false;
                }
                if (c is CheckBox)
                {
                    ((CheckBox)c).UseCompatibleTextRendering = false;
                }
                if (c is GroupBox)
                {
                    ((GroupBox)c).UseCompatibleTextRendering = false;
                }
                if (c is RadioButton)
                {
                    ((RadioButton)c).UseCompatibleTextRendering = false;
                }

                if (c.Controls != null)
                    recurseControls(c.Controls);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            // Settings load before base.OnShown raises Shown, so Shown handlers already see them.
            if (this is TORDARIX_IFormWithSettings)
            {
                (this as TORDARIX_IFormWithSettings).LoadSettings();
            }
            base.OnShown(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Saving happens before base.OnClosing raises Closing, so it runs even if a handler
            // then cancels the close.
            if (this is TORDARIX_IFormWithSettings)
            {
                (this as TORDARIX_IFormWithSettings).SaveSettings();
            }
            base.OnClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Language is applied before the rendering pass and before Load handlers run.
            if (this is TORDARIX_ILocalizable)
            {
                ((TORDARIX_ILocalizable)this).InitializeLanguage();
            }

            recurseControls(this.Controls);

            base.OnLoad(e);
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless a subclass assigns it, since InitializeComponent never
            // creates it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 262);
            this.Name = "TORDARIX_FormWithAntiAlias";
            this.Text = "Form1";
            this.ResumeLayout(false);
        }
    }
}
