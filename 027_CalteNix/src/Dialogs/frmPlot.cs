/*
 * Shows a message read from the form's resources and reports the user's choice through
 * DialogResult. Find EXE closes with OK. Free Trial hands a web address to Process.Start and then
 * closes with Cancel, so the caller decides what to do from the result alone.
 */
using CalteNix.Custom_Controls;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace CalteNix.Dialogs {
    public class frmPlot : TORDARIX_FormWithAntiAlias {
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.Button cmdFreeTrial;
        private System.Windows.Forms.Button cmdFindEXE;
        private System.ComponentModel.IContainer components = null;

        public frmPlot() {
            InitializeComponent();
        }

        private void cmdFindEXE_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdFreeTrial_Click(object sender, EventArgs e) {
            // The page is requested before the result is set, so a failing Process.Start throws
            // out of this handler and the dialog does not close.
            Process.Start("http://www.vendor.example/products?id=57");
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPlot));
            this.lblText = new System.Windows.Forms.Label();
            this.cmdFreeTrial = new System.Windows.Forms.Button();
            this.cmdFindEXE = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(14, 10);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(563, 96);
            this.lblText.TabIndex = 0;
            this.lblText.Text = resources.GetString("lblText.Text");
            // 
            // cmdFreeTrial
            // 
            this.cmdFreeTrial.Location = new System.Drawing.Point(395, 111);
            this.cmdFreeTrial.Name = "cmdFreeTrial";
            this.cmdFreeTrial.Size = new System.Drawing.Size(87, 27);
            this.cmdFreeTrial.TabIndex = 1;
            this.cmdFreeTrial.Text = "Free Trial";
            this.cmdFreeTrial.UseVisualStyleBackColor = true;
            this.cmdFreeTrial.Click += new System.EventHandler(this.cmdFreeTrial_Click);
            // 
            // cmdFindEXE
            // 
            this.cmdFindEXE.Location = new System.Drawing.Point(490, 111);
            this.cmdFindEXE.Name = "cmdFindEXE";
            this.cmdFindEXE.Size = new System.Drawing.Size(87, 27);
            this.cmdFindEXE.TabIndex = 2;
            this.cmdFindEXE.Text = "Find EXE";
            this.cmdFindEXE.UseVisualStyleBackColor = true;
            this.cmdFindEXE.Click += new System.EventHandler(this.cmdFindEXE_Click);
            // 
            // frmPlot
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(587, 151);
            this.Controls.Add(this.cmdFindEXE);
            this.Controls.Add(this.cmdFreeTrial);
            this.Controls.Add(this.lblText);
            this.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmPlot";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Publish";
            this.ResumeLayout(false);
        }
    }
}
