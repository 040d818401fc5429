/*
 * Base form that makes its text controls draw with GDI (TextRenderer) instead of GDI+ and adds
 * optional steps to the form's lifecycle. On load, a form that also implements
 * TORDARIX_ILocalizable sets up its language first. base.OnLoad then raises Load, whose handler
 * walks the whole control tree. Forms implementing TORDARIX_IFormWithSettings load their settings
 * when shown and save them when closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace SysaTra
{
    public class TORDARIX_FormWithAntiAlias : Form
    {
        private IContainer components = null;

        public TORDARIX_FormWithAntiAlias()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Walks the tree depth-first: each control of a listed type has compatible rendering
        /// switched off, and then its own children are visited, so controls inside panels and group
        /// boxes are covered too.
        /// </summary>
        private void recurseControls(Control.ControlCollection controlCollection)
        {
            foreach (Control control in controlCollection)
            {
                if (control is Label)
                {
                    ((Label)control).UseCompatibleTextRendering = false;
                }

                if (control is LinkLabel)
                {
                    ((LinkLabel)control).UseCompatibleTextRendering = false;
                }

                if (control is Button)
                {
                    ((Button)control).UseCompatibleTextRendering = false;
                }

                if (control is CheckBox)
                {
                    ((CheckBox)control).UseCompatibleTextRendering = false;
                }
                if (control is GroupBox)
                {
                    ((GroupBox)control).UseCompatibleTextRendering = false;
                }
                if (control is RadioButton)
                {
                    ((RadioButton)control).UseCompatibleTextRendering = false;
                }
                if (control.Controls != null)
                {
                    recurseControls(control.Controls);
                }

            }
        }

        private void TORDARIX_FormWithAntiAlias_Load(object sender, EventArgs e)
        {
            recurseControls(this.Controls);
        }

        protected override void OnShown(EventArgs e)
        {
            if (this is TORDARIX_IFormWithSettings)
            {
                ((TORDARIX_IFormWithSettings)this).LoadSettings();
            }
            base.OnShown(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // This runs before base.OnClosing raises Closing, so settings are saved even when a
            // handler then cancels the close.
            if (this is TORDARIX_IFormWithSettings)
            {
                ((TORDARIX_IFormWithSettings)this).SaveSettings();
            }
            base.OnClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // This is called before base.OnLoad so the language is set before the Load handler
            // walks the controls.
            if (this is TORDARIX_ILocalizable)
            {
                ((TORDARIX_ILocalizable)this).InitializeLanguage();
            }
            base.OnLoad(e);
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
            this.SuspendLayout();
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TORDARIX_FormWithAntiAlias";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.TORDARIX_FormWithAntiAlias_Load);
            this.ResumeLayout(false);

        }
    }
}
