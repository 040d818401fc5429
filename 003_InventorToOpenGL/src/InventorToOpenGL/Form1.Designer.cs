namespace InventorToOpenGL
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CustomControls.OpenGLDisplay ctlOpenGL;
        private CustomControls.OpenGLDisplay detectorOpenGL1;
        private System.Windows.Forms.Button cmdGetMesh;
        private System.Windows.Forms.CheckBox chkShaded;
        private System.Windows.Forms.CheckBox chkWire;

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
            this.cmdGetMesh = new System.Windows.Forms.Button();
            this.chkShaded = new System.Windows.Forms.CheckBox();
            this.chkWire = new System.Windows.Forms.CheckBox();
            this.ctlOpenGL = new CustomControls.OpenGLDisplay();
            this.detectorOpenGL1 = new CustomControls.OpenGLDisplay();
            this.SuspendLayout();
            // 
            // cmdGetMesh
            // 
            this.cmdGetMesh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdGetMesh.Location = new System.Drawing.Point(274, 227);
            this.cmdGetMesh.Name = "cmdGetMesh";
            this.cmdGetMesh.Size = new System.Drawing.Size(75, 23);
            this.cmdGetMesh.TabIndex = 1;
            this.cmdGetMesh.Text = "Get Mesh";
            this.cmdGetMesh.UseVisualStyleBackColor = true;
            this.cmdGetMesh.Click += new System.EventHandler(this.cmdGetMesh_Click);
            // 
            // chkShaded
            // 
            this.chkShaded.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShaded.AutoSize = true;
            this.chkShaded.Checked = true;
            this.chkShaded.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShaded.Location = new System.Drawing.Point(12, 231);
            this.chkShaded.Name = "chkShaded";
            this.chkShaded.Size = new System.Drawing.Size(61, 17);
            this.chkShaded.TabIndex = 2;
            this.chkShaded.Text = "shaded";
            this.chkShaded.UseVisualStyleBackColor = true;
            this.chkShaded.CheckedChanged += new System.EventHandler(this.chkStyle_CheckedChanged);
            // 
            // chkWire
            // 
            this.chkWire.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkWire.AutoSize = true;
            this.chkWire.Checked = true;
            this.chkWire.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkWire.Location = new System.Drawing.Point(98, 231);
            this.chkWire.Name = "chkWire";
            this.chkWire.Size = new System.Drawing.Size(71, 17);
            this.chkWire.TabIndex = 3;
            this.chkWire.Text = "wireframe";
            this.chkWire.UseVisualStyleBackColor = true;
            this.chkWire.CheckedChanged += new System.EventHandler(this.chkStyle_CheckedChanged);
            // 
            // ctlOpenGL
            // 
            this.ctlOpenGL.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlOpenGL.BackColor = System.Drawing.Color.Black;
            this.ctlOpenGL.CameraRotX = 45F;
            this.ctlOpenGL.CameraRotY = 45F;
            this.ctlOpenGL.CameraZoom = 4F;
            this.ctlOpenGL.Location = new System.Drawing.Point(12, 12);
            this.ctlOpenGL.Name = "ctlOpenGL";
            this.ctlOpenGL.Size = new System.Drawing.Size(334, 208);
            this.ctlOpenGL.TabIndex = 0;
            this.ctlOpenGL.VSync = false;
            // 
            // detectorOpenGL1
            // 
            this.detectorOpenGL1.BackColor = System.Drawing.Color.Black;
            this.detectorOpenGL1.CameraRotX = 45F;
            this.detectorOpenGL1.CameraRotY = 45F;
            this.detectorOpenGL1.CameraZoom = 4F;
            this.detectorOpenGL1.Location = new System.Drawing.Point(12, 12);
            this.detectorOpenGL1.Name = "detectorOpenGL1";
            this.detectorOpenGL1.Size = new System.Drawing.Size(260, 238);
            this.detectorOpenGL1.TabIndex = 0;
            this.detectorOpenGL1.VSync = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(372, 262);
            this.Controls.Add(this.chkWire);
            this.Controls.Add(this.chkShaded);
            this.Controls.Add(this.cmdGetMesh);
            this.Controls.Add(this.ctlOpenGL);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
