namespace CalteNix
{
    partial class frmLayerSelection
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpRelevantProperties = new System.Windows.Forms.GroupBox();
            this.lbxLayers = new System.Windows.Forms.ListBox();
            this.chkHideLibrary = new System.Windows.Forms.CheckBox();
            this.chkInUse = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtIgnoreLayers = new System.Windows.Forms.TextBox();
            this.grpGlobalSettingsPath = new System.Windows.Forms.GroupBox();
            this.cmdLayerTemplate = new System.Windows.Forms.Button();
            this.txtLayerTemplate = new System.Windows.Forms.TextBox();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdSave = new System.Windows.Forms.Button();
            this.grpRelevantProperties.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpGlobalSettingsPath.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpRelevantProperties
            // 
            this.grpRelevantProperties.Controls.Add(this.lbxLayers);
            this.grpRelevantProperties.Controls.Add(this.chkHideLibrary);
            this.grpRelevantProperties.Controls.Add(this.chkInUse);
            this.grpRelevantProperties.Location = new System.Drawing.Point(12, 69);
            this.grpRelevantProperties.Name = "grpRelevantProperties";
            this.grpRelevantProperties.Size = new System.Drawing.Size(332, 450);
            this.grpRelevantProperties.TabIndex = 46;
            this.grpRelevantProperties.TabStop = false;
            this.grpRelevantProperties.Text = "Layer Definitions in File";
            // 
            // lbxLayers
            // 
            this.lbxLayers.FormattingEnabled = true;
            this.lbxLayers.Location = new System.Drawing.Point(6, 19);
            this.lbxLayers.Name = "lbxLayers";
            this.lbxLayers.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxLayers.Size = new System.Drawing.Size(320, 368);
            this.lbxLayers.TabIndex = 45;
            // 
            // chkHideLibrary
            // 
            this.chkHideLibrary.AutoSize = true;
            this.chkHideLibrary.Checked = true;
            this.chkHideLibrary.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHideLibrary.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkHideLibrary.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkHideLibrary.Location = new System.Drawing.Point(11, 418);
            this.chkHideLibrary.Name = "chkHideLibrary";
            this.chkHideLibrary.Size = new System.Drawing.Size(165, 17);
            this.chkHideLibrary.TabIndex = 44;
            this.chkHideLibrary.Text = "Hide Layers from Style Library";
            this.chkHideLibrary.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkHideLibrary.UseVisualStyleBackColor = true;
            this.chkHideLibrary.CheckedChanged += new System.EventHandler(this.chkHideLibrary_CheckedChanged);
            // 
            // chkInUse
            // 
            this.chkInUse.AutoSize = true;
            this.chkInUse.Checked = true;
            this.chkInUse.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInUse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkInUse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkInUse.Location = new System.Drawing.Point(11, 395);
            this.chkInUse.Name = "chkInUse";
            this.chkInUse.Size = new System.Drawing.Size(168, 17);
            this.chkInUse.TabIndex = 43;
            this.chkInUse.Text = "Hide Inactive Layer Definitions";
            this.chkInUse.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkInUse.UseVisualStyleBackColor = true;
            this.chkInUse.CheckedChanged += new System.EventHandler(this.chkInUse_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtIgnoreLayers);
            this.groupBox1.Location = new System.Drawing.Point(395, 69);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(324, 402);
            this.groupBox1.TabIndex = 46;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Ignore Layers";
            // 
            // txtIgnoreLayers
            // 
            this.txtIgnoreLayers.Location = new System.Drawing.Point(6, 19);
            this.txtIgnoreLayers.Multiline = true;
            this.txtIgnoreLayers.Name = "txtIgnoreLayers";
            this.txtIgnoreLayers.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtIgnoreLayers.Size = new System.Drawing.Size(312, 370);
            this.txtIgnoreLayers.TabIndex = 1;
            // 
            // grpGlobalSettingsPath
            // 
            this.grpGlobalSettingsPath.Controls.Add(this.cmdLayerTemplate);
            this.grpGlobalSettingsPath.Controls.Add(this.txtLayerTemplate);
            this.grpGlobalSettingsPath.Location = new System.Drawing.Point(12, 6);
            this.grpGlobalSettingsPath.Name = "grpGlobalSettingsPath";
            this.grpGlobalSettingsPath.Size = new System.Drawing.Size(707, 57);
            this.grpGlobalSettingsPath.TabIndex = 56;
            this.grpGlobalSettingsPath.TabStop = false;
            this.grpGlobalSettingsPath.Text = "Get Layer Definitions from File";
            // 
            // cmdLayerTemplate
            // 
            this.cmdLayerTemplate.Location = new System.Drawing.Point(677, 21);
            this.cmdLayerTemplate.Name = "cmdLayerTemplate";
            this.cmdLayerTemplate.Size = new System.Drawing.Size(24, 23);
            this.cmdLayerTemplate.TabIndex = 11;
            this.cmdLayerTemplate.Text = "...";
            this.cmdLayerTemplate.UseVisualStyleBackColor = true;
            this.cmdLayerTemplate.Click += new System.EventHandler(this.cmdLayerTemplate_Click);
            // 
            // txtLayerTemplate
            // 
            this.txtLayerTemplate.Location = new System.Drawing.Point(11, 23);
            this.txtLayerTemplate.Name = "txtLayerTemplate";
            this.txtLayerTemplate.ReadOnly = true;
            this.txtLayerTemplate.Size = new System.Drawing.Size(660, 21);
            this.txtLayerTemplate.TabIndex = 10;
            // 
            // cmdCopy
            // 
            this.cmdCopy.Location = new System.Drawing.Point(350, 260);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.Size = new System.Drawing.Size(39, 23);
            this.cmdCopy.TabIndex = 57;
            this.cmdCopy.Text = ">>";
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(108)))), ((int)(((byte)(152)))));
            this.cmdClose.Image = global::CalteNix.Properties.Resources.exit;
            this.cmdClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdClose.Location = new System.Drawing.Point(559, 481);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(160, 30);
            this.cmdClose.TabIndex = 58;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // cmdSave
            // 
            this.cmdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSave.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdSave.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(108)))), ((int)(((byte)(152)))));
            this.cmdSave.Image = global::CalteNix.Properties.Resources.save;
            this.cmdSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdSave.Location = new System.Drawing.Point(393, 481);
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(160, 30);
            this.cmdSave.TabIndex = 59;
            this.cmdSave.Text = "Save";
            this.cmdSave.UseVisualStyleBackColor = true;
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // frmLayerSelection
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(728, 529);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdSave);
            this.Controls.Add(this.cmdCopy);
            this.Controls.Add(this.grpGlobalSettingsPath);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpRelevantProperties);
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximumSize = new System.Drawing.Size(744, 563);
            this.MinimumSize = new System.Drawing.Size(744, 563);
            this.Name = "frmLayerSelection";
            this.Text = "Layer Selection";
            this.grpRelevantProperties.ResumeLayout(false);
            this.grpRelevantProperties.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpGlobalSettingsPath.ResumeLayout(false);
            this.grpGlobalSettingsPath.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpRelevantProperties;
        private System.Windows.Forms.GroupBox groupBox1;
        internal System.Windows.Forms.TextBox txtIgnoreLayers;
        private System.Windows.Forms.GroupBox grpGlobalSettingsPath;
        private System.Windows.Forms.Button cmdLayerTemplate;
        private System.Windows.Forms.TextBox txtLayerTemplate;
        private System.Windows.Forms.CheckBox chkInUse;
        private System.Windows.Forms.CheckBox chkHideLibrary;
        private System.Windows.Forms.Button cmdCopy;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdSave;
        private System.Windows.Forms.ListBox lbxLayers;
    }
}
