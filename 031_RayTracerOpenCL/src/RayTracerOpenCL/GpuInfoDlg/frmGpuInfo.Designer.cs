using System.Windows.Forms;

namespace RayTracerOpenCL.GpuInfoDlg
{
    partial class frmGpuInfo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGpuInfo));
            this.ctlDeviceProperties = new System.Windows.Forms.PropertyGrid();
            this.cmbPlatform = new System.Windows.Forms.ComboBox();
            this.cmbDevice = new System.Windows.Forms.ComboBox();
            this.ctlPlatformProperties = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // ctlDeviceProperties
            // 
            this.ctlDeviceProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlDeviceProperties.Location = new System.Drawing.Point(12, 255);
            this.ctlDeviceProperties.Name = "ctlDeviceProperties";
            this.ctlDeviceProperties.Size = new System.Drawing.Size(360, 295);
            this.ctlDeviceProperties.TabIndex = 0;
            // 
            // cmbPlatform
            // 
            this.cmbPlatform.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbPlatform.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPlatform.FormattingEnabled = true;
            this.cmbPlatform.Location = new System.Drawing.Point(12, 12);
            this.cmbPlatform.Name = "cmbPlatform";
            this.cmbPlatform.Size = new System.Drawing.Size(360, 21);
            this.cmbPlatform.TabIndex = 1;
            this.cmbPlatform.SelectedIndexChanged += new System.EventHandler(this.cmbPlatform_SelectedIndexChanged);
            // 
            // cmbDevice
            // 
            this.cmbDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDevice.FormattingEnabled = true;
            this.cmbDevice.Location = new System.Drawing.Point(12, 228);
            this.cmbDevice.Name = "cmbDevice";
            this.cmbDevice.Size = new System.Drawing.Size(360, 21);
            this.cmbDevice.TabIndex = 2;
            this.cmbDevice.SelectedIndexChanged += new System.EventHandler(this.cmbDevice_SelectedIndexChanged);
            // 
            // ctlPlatformProperties
            // 
            this.ctlPlatformProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlPlatformProperties.Location = new System.Drawing.Point(13, 39);
            this.ctlPlatformProperties.Name = "ctlPlatformProperties";
            this.ctlPlatformProperties.Size = new System.Drawing.Size(360, 183);
            this.ctlPlatformProperties.TabIndex = 3;
            // 
            // frmGpuInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 562);
            this.Controls.Add(this.ctlPlatformProperties);
            this.Controls.Add(this.cmbDevice);
            this.Controls.Add(this.cmbPlatform);
            this.Controls.Add(this.ctlDeviceProperties);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 600);
            this.Name = "frmGpuInfo";
            this.Text = "GPU Info";
            this.ResumeLayout(false);

        }

        #endregion

        private PropertyGrid ctlDeviceProperties;
        private ComboBox cmbPlatform;
        private ComboBox cmbDevice;
        private PropertyGrid ctlPlatformProperties;
    }
}
