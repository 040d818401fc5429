using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.FX64_Controls;

namespace ralneDex.Controls.DetectorControls
{
    public partial class frmInsertValue
    {
        private IContainer components;
        private FX64_NumericBox txtNewValue;
        private FX64_ButtonMiddle cmdCancel;
        private FX64_ButtonMiddle cmdOK;
        private FX64_TextBox txtAutoValue;
        private FX64_RadioButton radAuto;
        private FX64_RadioButton radFixed;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmInsertValue));
            this.radFixed = new FX64_RadioButton();
            this.radAuto = new FX64_RadioButton();
            this.txtAutoValue = new FX64_TextBox();
            this.cmdCancel = new FX64_ButtonMiddle();
            this.cmdOK = new FX64_ButtonMiddle();
            this.txtNewValue = new FX64_NumericBox();
            this.SuspendLayout();
            // 
            // radFixed
            // 
            this.radFixed.AutoSize = true;
            this.radFixed.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.radFixed.ForeColor = Color.Black;
            this.radFixed.Location = new Point(12, 37);
            this.radFixed.Name = "radFixed";
            this.radFixed.Size = new Size(79, 17);
            this.radFixed.TabIndex = 169;
            this.radFixed.Text = "fixed value:";
            this.radFixed.UseVisualStyleBackColor = true;
            this.radFixed.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // 
            // radAuto
            // 
            this.radAuto.AutoSize = true;
            this.radAuto.Checked = true;
            this.radAuto.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.radAuto.ForeColor = Color.Black;
            this.radAuto.Location = new Point(12, 10);
            this.radAuto.Name = "radAuto";
            this.radAuto.Size = new Size(96, 17);
            this.radAuto.TabIndex = 168;
            this.radAuto.TabStop = true;
            this.radAuto.Text = "dynamic value:";
            this.radAuto.UseVisualStyleBackColor = true;
            this.radAuto.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // 
            // txtAutoValue
            // 
            this.txtAutoValue.BorderStyle = BorderStyle.FixedSingle;
            this.txtAutoValue.Enabled = false;
            this.txtAutoValue.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtAutoValue.Location = new Point(142, 10);
            this.txtAutoValue.Name = "txtAutoValue";
            this.txtAutoValue.ReadOnly = true;
            this.txtAutoValue.Size = new Size(125, 21);
            this.txtAutoValue.TabIndex = 167;
            // 
            // cmdCancel
            // 
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.FlatStyle = FlatStyle.Flat;
            this.cmdCancel.Font = new Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = SystemColors.Control;
            this.cmdCancel.Image = (Image)resources.GetObject("cmdCancel.Image");
            this.cmdCancel.ImeMode = ImeMode.NoControl;
            this.cmdCancel.Location = new Point(187, 67);
            this.cmdCancel.MaximumSize = new Size(80, 24);
            this.cmdCancel.MinimumSize = new Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 166;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.AutoSize = true;
            this.cmdOK.FlatStyle = FlatStyle.Flat;
            this.cmdOK.Font = new Font("Calibri", 8.25F);
            this.cmdOK.ForeColor = SystemColors.Control;
            this.cmdOK.Image = (Image)resources.GetObject("cmdOK.Image");
            this.cmdOK.ImeMode = ImeMode.NoControl;
            this.cmdOK.Location = new Point(101, 67);
            this.cmdOK.MaximumSize = new Size(80, 24);
            this.cmdOK.MinimumSize = new Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 165;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = ContentAlignment.MiddleCenter;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // txtNewValue
            // 
            this.txtNewValue.BorderStyle = BorderStyle.FixedSingle;
            this.txtNewValue.Font = new Font("Calibri", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtNewValue.ForeColor = Color.FromArgb(160, 160, 160);
            this.txtNewValue.IsInteger = false;
            this.txtNewValue.Location = new Point(142, 37);
            this.txtNewValue.MaxValue = 0D;
            this.txtNewValue.MinValue = 0D;
            this.txtNewValue.Name = "txtNewValue";
            this.txtNewValue.ParameterType = FX64_NumericBox.ParameterTypeEnum.Other;
            this.txtNewValue.Precision = 12;
            this.txtNewValue.Size = new Size(124, 21);
            this.txtNewValue.StaticColor = false;
            this.txtNewValue.TabIndex = 0;
            this.txtNewValue.Text = "1";
            this.txtNewValue.TextAlign = HorizontalAlignment.Center;
            this.txtNewValue.UseMinMaxValue = false;
            this.txtNewValue.Value = 1D;
            this.txtNewValue.ValueRestriction = FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
            // 
            // frmInsertValue
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(278, 96);
            this.Controls.Add(this.radFixed);
            this.Controls.Add(this.radAuto);
            this.Controls.Add(this.txtAutoValue);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.txtNewValue);
            this.ForeColor = SystemColors.Control;
            this.Name = "frmInsertValue";
            this.Opacity = 0.9999999999999999D;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Insert Value";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
