namespace ralneDex.Controls.DetectorControls
{
    partial class frmInsertValue
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Windows-Code"

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInsertValue));
            this.radFixed = new ralneDex.TORDARIX_Controls.TORDARIX_RadioButton();
            this.radAuto = new ralneDex.TORDARIX_Controls.TORDARIX_RadioButton();
            this.txtAutoValue = new ralneDex.TORDARIX_Controls.TORDARIX_TextBox();
            this.cmdCancel = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.cmdOK = new ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle();
            this.txtNewValue = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.SuspendLayout();
            // 
            // radFixed
            // 
            this.radFixed.AutoSize = true;
            this.radFixed.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radFixed.ForeColor = System.Drawing.Color.Black;
            this.radFixed.Location = new System.Drawing.Point(12, 37);
            this.radFixed.Name = "radFixed";
            this.radFixed.Size = new System.Drawing.Size(79, 17);
            this.radFixed.TabIndex = 169;
            this.radFixed.Text = "fixed value:";
            this.radFixed.UseVisualStyleBackColor = true;
            this.radFixed.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // 
            // radAuto
            // 
            this.radAuto.AutoSize = true;
            this.radAuto.Checked = true;
            this.radAuto.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radAuto.ForeColor = System.Drawing.Color.Black;
            this.radAuto.Location = new System.Drawing.Point(12, 10);
            this.radAuto.Name = "radAuto";
            this.radAuto.Size = new System.Drawing.Size(96, 17);
            this.radAuto.TabIndex = 168;
            this.radAuto.TabStop = true;
            this.radAuto.Text = "dynamic value:";
            this.radAuto.UseVisualStyleBackColor = true;
            this.radAuto.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // 
            // txtAutoValue
            // 
            this.txtAutoValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAutoValue.Enabled = false;
            this.txtAutoValue.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAutoValue.Location = new System.Drawing.Point(142, 10);
            this.txtAutoValue.Name = "txtAutoValue";
            this.txtAutoValue.ReadOnly = true;
            this.txtAutoValue.Size = new System.Drawing.Size(125, 21);
            this.txtAutoValue.TabIndex = 167;
            // 
            // cmdCancel
            // 
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(187, 67);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 166;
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
            this.cmdOK.Location = new System.Drawing.Point(101, 67);
            this.cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new System.Drawing.Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 165;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // txtNewValue
            // 
            this.txtNewValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNewValue.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNewValue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtNewValue.IsInteger = false;
            this.txtNewValue.Location = new System.Drawing.Point(142, 37);
            this.txtNewValue.MaxValue = 0D;
            this.txtNewValue.MinValue = 0D;
            this.txtNewValue.Name = "txtNewValue";
            this.txtNewValue.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Other;
            this.txtNewValue.Precision = 12;
            this.txtNewValue.Size = new System.Drawing.Size(124, 21);
            this.txtNewValue.StaticColor = false;
            this.txtNewValue.TabIndex = 0;
            this.txtNewValue.Text = "1";
            this.txtNewValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtNewValue.UseMinMaxValue = false;
            this.txtNewValue.Value = 1D;
            this.txtNewValue.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // frmInsertValue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 96);
            this.Controls.Add(this.radFixed);
            this.Controls.Add(this.radAuto);
            this.Controls.Add(this.txtAutoValue);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.txtNewValue);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Name = "frmInsertValue";
            this.Opacity = 0.9999999999999999D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Insert Value";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtNewValue;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdCancel;
        private ralneDex.TORDARIX_Controls.TORDARIX_ButtonMiddle cmdOK;
        private ralneDex.TORDARIX_Controls.TORDARIX_TextBox txtAutoValue;
        private ralneDex.TORDARIX_Controls.TORDARIX_RadioButton radAuto;
        private ralneDex.TORDARIX_Controls.TORDARIX_RadioButton radFixed;
    }
}
