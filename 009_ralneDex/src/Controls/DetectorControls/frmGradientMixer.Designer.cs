using ralneDex.FX64_Controls;

namespace ralneDex.Controls.DetectorControls
{
    partial class frmGradientMixer
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGradientMixer));
            this.dlgColor = new System.Windows.Forms.ColorDialog();
            this.lblColor1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblColor2 = new System.Windows.Forms.Label();
            this.pnlImage = new System.Windows.Forms.Panel();
            this.radCustom = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.radHeat = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.pnlHeatmap = new System.Windows.Forms.Panel();
            this.radIntensity = new ralneDex.FX64_Controls.FX64_RadioButton();
            this.pnlIntensity = new System.Windows.Forms.Panel();
            this.numPosition3 = new System.Windows.Forms.NumericUpDown();
            this.lblColor3 = new System.Windows.Forms.Label();
            this.numPosition4 = new System.Windows.Forms.NumericUpDown();
            this.lblColor4 = new System.Windows.Forms.Label();
            this.chkColor3 = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.chkColor4 = new ralneDex.FX64_Controls.FX64_CheckBox();
            this.cmdCancel = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdOK = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.grpPredefGradient = new ralneDex.FX64_Controls.FX64_GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.fX64_GroupBox1 = new ralneDex.FX64_Controls.FX64_GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.numPosition3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPosition4)).BeginInit();
            this.grpPredefGradient.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.fX64_GroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblColor1
            // 
            this.lblColor1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.lblColor1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblColor1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblColor1.Location = new System.Drawing.Point(89, 48);
            this.lblColor1.Name = "lblColor1";
            this.lblColor1.Size = new System.Drawing.Size(20, 20);
            this.lblColor1.TabIndex = 1;
            this.lblColor1.Click += new System.EventHandler(this.lblColor1_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(40, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Color 1:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(456, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Color 4:";
            // 
            // lblColor2
            // 
            this.lblColor2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblColor2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblColor2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblColor2.Location = new System.Drawing.Point(503, 48);
            this.lblColor2.Name = "lblColor2";
            this.lblColor2.Size = new System.Drawing.Size(20, 20);
            this.lblColor2.TabIndex = 5;
            this.lblColor2.Click += new System.EventHandler(this.lblColor2_Click);
            // 
            // pnlImage
            // 
            this.pnlImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlImage.Location = new System.Drawing.Point(42, 19);
            this.pnlImage.Name = "pnlImage";
            this.pnlImage.Size = new System.Drawing.Size(481, 21);
            this.pnlImage.TabIndex = 6;
            this.pnlImage.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlImage_MouseClick);
            // 
            // radCustom
            // 
            this.radCustom.AutoSize = true;
            this.radCustom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radCustom.Location = new System.Drawing.Point(23, 23);
            this.radCustom.Name = "radCustom";
            this.radCustom.Size = new System.Drawing.Size(14, 13);
            this.radCustom.TabIndex = 165;
            this.radCustom.UseVisualStyleBackColor = true;
            this.radCustom.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radHeat
            // 
            this.radHeat.AutoSize = true;
            this.radHeat.Checked = true;
            this.radHeat.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radHeat.Location = new System.Drawing.Point(12, 4);
            this.radHeat.Name = "radHeat";
            this.radHeat.Size = new System.Drawing.Size(14, 13);
            this.radHeat.TabIndex = 167;
            this.radHeat.TabStop = true;
            this.radHeat.UseVisualStyleBackColor = true;
            this.radHeat.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // pnlHeatmap
            // 
            this.pnlHeatmap.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlHeatmap.Location = new System.Drawing.Point(42, 21);
            this.pnlHeatmap.Name = "pnlHeatmap";
            this.pnlHeatmap.Size = new System.Drawing.Size(481, 21);
            this.pnlHeatmap.TabIndex = 166;
            this.pnlHeatmap.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlHeatmap_MouseClick);
            // 
            // radIntensity
            // 
            this.radIntensity.AutoSize = true;
            this.radIntensity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radIntensity.Location = new System.Drawing.Point(12, 4);
            this.radIntensity.Name = "radIntensity";
            this.radIntensity.Size = new System.Drawing.Size(14, 13);
            this.radIntensity.TabIndex = 169;
            this.radIntensity.UseVisualStyleBackColor = true;
            this.radIntensity.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // pnlIntensity
            // 
            this.pnlIntensity.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlIntensity.Location = new System.Drawing.Point(42, 50);
            this.pnlIntensity.Name = "pnlIntensity";
            this.pnlIntensity.Size = new System.Drawing.Size(481, 21);
            this.pnlIntensity.TabIndex = 168;
            this.pnlIntensity.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlIntensity_MouseClick);
            // 
            // numPosition3
            // 
            this.numPosition3.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numPosition3.Location = new System.Drawing.Point(218, 48);
            this.numPosition3.Name = "numPosition3";
            this.numPosition3.Size = new System.Drawing.Size(43, 21);
            this.numPosition3.TabIndex = 174;
            this.numPosition3.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.numPosition3.ValueChanged += new System.EventHandler(this._ValueChanged);
            // 
            // lblColor3
            // 
            this.lblColor3.BackColor = System.Drawing.Color.Red;
            this.lblColor3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblColor3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblColor3.Location = new System.Drawing.Point(192, 48);
            this.lblColor3.Name = "lblColor3";
            this.lblColor3.Size = new System.Drawing.Size(20, 20);
            this.lblColor3.TabIndex = 172;
            this.lblColor3.Click += new System.EventHandler(this.lblColor3_Click);
            // 
            // numPosition4
            // 
            this.numPosition4.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numPosition4.Location = new System.Drawing.Point(377, 48);
            this.numPosition4.Name = "numPosition4";
            this.numPosition4.Size = new System.Drawing.Size(43, 21);
            this.numPosition4.TabIndex = 177;
            this.numPosition4.Value = new decimal(new int[] {
            70,
            0,
            0,
            0});
            this.numPosition4.ValueChanged += new System.EventHandler(this._ValueChanged);
            // 
            // lblColor4
            // 
            this.lblColor4.BackColor = System.Drawing.Color.Blue;
            this.lblColor4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblColor4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblColor4.Location = new System.Drawing.Point(352, 48);
            this.lblColor4.Name = "lblColor4";
            this.lblColor4.Size = new System.Drawing.Size(20, 20);
            this.lblColor4.TabIndex = 175;
            this.lblColor4.Click += new System.EventHandler(this.lblColor4_Click);
            // 
            // chkColor3
            // 
            this.chkColor3.AutoSize = true;
            this.chkColor3.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkColor3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkColor3.Location = new System.Drawing.Point(128, 51);
            this.chkColor3.Name = "chkColor3";
            this.chkColor3.Size = new System.Drawing.Size(62, 17);
            this.chkColor3.TabIndex = 178;
            this.chkColor3.Text = "Color 2:";
            this.chkColor3.UseVisualStyleBackColor = true;
            this.chkColor3.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // 
            // chkColor4
            // 
            this.chkColor4.AutoSize = true;
            this.chkColor4.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkColor4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkColor4.Location = new System.Drawing.Point(288, 51);
            this.chkColor4.Name = "chkColor4";
            this.chkColor4.Size = new System.Drawing.Size(62, 17);
            this.chkColor4.TabIndex = 179;
            this.chkColor4.Text = "Color 3:";
            this.chkColor4.UseVisualStyleBackColor = true;
            this.chkColor4.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // 
            // cmdCancel
            // 
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(479, 198);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 164;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.AutoSize = true;
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdOK.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Image = ((System.Drawing.Image)(resources.GetObject("cmdOK.Image")));
            this.cmdOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdOK.Location = new System.Drawing.Point(393, 198);
            this.cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new System.Drawing.Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 163;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // grpPredefGradient
            // 
            this.grpPredefGradient.BackColor = System.Drawing.Color.Transparent;
            this.grpPredefGradient.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpPredefGradient.CaptionForeColor = System.Drawing.SystemColors.Control;
            this.grpPredefGradient.CaptionText = "Predefined Gradient";
            this.grpPredefGradient.Controls.Add(this.panel2);
            this.grpPredefGradient.Controls.Add(this.panel1);
            this.grpPredefGradient.Controls.Add(this.pnlHeatmap);
            this.grpPredefGradient.Controls.Add(this.pnlIntensity);
            this.grpPredefGradient.ForeColor = System.Drawing.Color.Gray;
            this.grpPredefGradient.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.grpPredefGradient.Location = new System.Drawing.Point(18, 12);
            this.grpPredefGradient.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpPredefGradient.Name = "grpPredefGradient";
            this.grpPredefGradient.Size = new System.Drawing.Size(541, 90);
            this.grpPredefGradient.TabIndex = 180;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radHeat);
            this.panel2.Location = new System.Drawing.Point(11, 21);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(29, 22);
            this.panel2.TabIndex = 171;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radIntensity);
            this.panel1.Location = new System.Drawing.Point(11, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(29, 21);
            this.panel1.TabIndex = 170;
            // 
            // fX64_GroupBox1
            // 
            this.fX64_GroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.fX64_GroupBox1.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.fX64_GroupBox1.CaptionForeColor = System.Drawing.SystemColors.Control;
            this.fX64_GroupBox1.CaptionText = "Custom Gradient";
            this.fX64_GroupBox1.Controls.Add(this.label3);
            this.fX64_GroupBox1.Controls.Add(this.lblColor1);
            this.fX64_GroupBox1.Controls.Add(this.chkColor4);
            this.fX64_GroupBox1.Controls.Add(this.label4);
            this.fX64_GroupBox1.Controls.Add(this.chkColor3);
            this.fX64_GroupBox1.Controls.Add(this.lblColor2);
            this.fX64_GroupBox1.Controls.Add(this.numPosition4);
            this.fX64_GroupBox1.Controls.Add(this.pnlImage);
            this.fX64_GroupBox1.Controls.Add(this.lblColor4);
            this.fX64_GroupBox1.Controls.Add(this.radCustom);
            this.fX64_GroupBox1.Controls.Add(this.numPosition3);
            this.fX64_GroupBox1.Controls.Add(this.lblColor3);
            this.fX64_GroupBox1.ForeColor = System.Drawing.Color.Gray;
            this.fX64_GroupBox1.GroupBorderColor = ralneDex.FX64_Controls.FX64_GroupBox.GroupBorderColorEnum.Gray;
            this.fX64_GroupBox1.Location = new System.Drawing.Point(18, 108);
            this.fX64_GroupBox1.MinimumSize = new System.Drawing.Size(20, 20);
            this.fX64_GroupBox1.Name = "fX64_GroupBox1";
            this.fX64_GroupBox1.Size = new System.Drawing.Size(541, 82);
            this.fX64_GroupBox1.TabIndex = 181;
            // 
            // frmGradientMixer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(577, 240);
            this.Controls.Add(this.fX64_GroupBox1);
            this.Controls.Add(this.grpPredefGradient);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmGradientMixer";
            this.Opacity = 0.9999999999999999;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gradient Mixer";
            this.Load += new System.EventHandler(this.frmGradientMixer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numPosition3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPosition4)).EndInit();
            this.grpPredefGradient.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.fX64_GroupBox1.ResumeLayout(false);
            this.fX64_GroupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ColorDialog dlgColor;
        private System.Windows.Forms.Label lblColor1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblColor2;
        private System.Windows.Forms.Panel pnlImage;
        private FX64_ButtonMiddle cmdOK;
        private FX64_ButtonMiddle cmdCancel;
        private FX64_RadioButton radCustom;
        private FX64_RadioButton radHeat;
        private System.Windows.Forms.Panel pnlHeatmap;
        private FX64_RadioButton radIntensity;
        private System.Windows.Forms.Panel pnlIntensity;
        private System.Windows.Forms.NumericUpDown numPosition3;
        private System.Windows.Forms.Label lblColor3;
        private System.Windows.Forms.NumericUpDown numPosition4;
        private System.Windows.Forms.Label lblColor4;
        private FX64_CheckBox chkColor3;
        private FX64_CheckBox chkColor4;
        private FX64_GroupBox grpPredefGradient;
        private FX64_GroupBox fX64_GroupBox1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
    }
}
