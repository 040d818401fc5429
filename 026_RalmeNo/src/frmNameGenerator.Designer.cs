namespace RalmeNo
{
    partial class frmNameGenerator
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkIgnoreOrphanStrings = new System.Windows.Forms.CheckBox();
            this.lblScheme = new System.Windows.Forms.Label();
            this.txtSchema = new System.Windows.Forms.TextBox();
            this.cmdClearList = new System.Windows.Forms.Button();
            this.cmdDeleteSelected = new System.Windows.Forms.Button();
            this.lvwElements = new TORDARIX_ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lblExample = new System.Windows.Forms.Label();
            this.txtExample = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdTimeStamp = new System.Windows.Forms.Button();
            this.cmdAddString = new System.Windows.Forms.Button();
            this.cmdSelectIProp = new System.Windows.Forms.Button();
            this.cmdAddFilename = new System.Windows.Forms.Button();
            this.chkFilenameWithExtension = new System.Windows.Forms.CheckBox();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.chkIgnoreOrphanStrings);
            this.groupBox1.Controls.Add(this.lblScheme);
            this.groupBox1.Controls.Add(this.txtSchema);
            this.groupBox1.Controls.Add(this.cmdClearList);
            this.groupBox1.Controls.Add(this.cmdDeleteSelected);
            this.groupBox1.Controls.Add(this.lvwElements);
            this.groupBox1.Controls.Add(this.lblExample);
            this.groupBox1.Controls.Add(this.txtExample);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Location = new System.Drawing.Point(20, 17);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(627, 706);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dateinamen definieren";
            // 
            // chkIgnoreOrphanStrings
            // 
            this.chkIgnoreOrphanStrings.AutoSize = true;
            this.chkIgnoreOrphanStrings.Location = new System.Drawing.Point(18, 275);
            this.chkIgnoreOrphanStrings.Name = "chkIgnoreOrphanStrings";
            this.chkIgnoreOrphanStrings.Size = new System.Drawing.Size(341, 24);
            this.chkIgnoreOrphanStrings.TabIndex = 58;
            this.chkIgnoreOrphanStrings.Text = "Zeichenketten vor leeren iProperties weglassen";
            this.chkIgnoreOrphanStrings.UseVisualStyleBackColor = true;
            // 
            // lblScheme
            // 
            this.lblScheme.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblScheme.AutoSize = true;
            this.lblScheme.Location = new System.Drawing.Point(14, 614);
            this.lblScheme.Name = "lblScheme";
            this.lblScheme.Size = new System.Drawing.Size(64, 20);
            this.lblScheme.TabIndex = 57;
            this.lblScheme.Text = "Schema:";
            // 
            // txtSchema
            // 
            this.txtSchema.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSchema.BackColor = System.Drawing.Color.White;
            this.txtSchema.ForeColor = System.Drawing.Color.DimGray;
            this.txtSchema.Location = new System.Drawing.Point(115, 611);
            this.txtSchema.Name = "txtSchema";
            this.txtSchema.ReadOnly = true;
            this.txtSchema.Size = new System.Drawing.Size(489, 27);
            this.txtSchema.TabIndex = 56;
            // 
            // cmdClearList
            // 
            this.cmdClearList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdClearList.Location = new System.Drawing.Point(198, 561);
            this.cmdClearList.Name = "cmdClearList";
            this.cmdClearList.Size = new System.Drawing.Size(200, 32);
            this.cmdClearList.TabIndex = 55;
            this.cmdClearList.Text = "Liste leeren";
            this.cmdClearList.UseVisualStyleBackColor = true;
            this.cmdClearList.Click += new System.EventHandler(this.cmdClearList_Click);
            // 
            // cmdDeleteSelected
            // 
            this.cmdDeleteSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteSelected.Enabled = false;
            this.cmdDeleteSelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDeleteSelected.Location = new System.Drawing.Point(404, 561);
            this.cmdDeleteSelected.Name = "cmdDeleteSelected";
            this.cmdDeleteSelected.Size = new System.Drawing.Size(200, 32);
            this.cmdDeleteSelected.TabIndex = 54;
            this.cmdDeleteSelected.Text = "Ausgewählten löschen";
            this.cmdDeleteSelected.UseVisualStyleBackColor = true;
            this.cmdDeleteSelected.Click += new System.EventHandler(this.cmdDeleteSelected_Click);
            // 
            // lvwElements
            // 
            this.lvwElements.AllowColumnSorting = false;
            this.lvwElements.AllowDrop = true;
            this.lvwElements.AllowReorder = true;
            this.lvwElements.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwElements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvwElements.FullRowSelect = true;
            this.lvwElements.GridLines = true;
            this.lvwElements.LineColor = System.Drawing.Color.Orange;
            this.lvwElements.Location = new System.Drawing.Point(18, 315);
            this.lvwElements.MultiSelect = false;
            this.lvwElements.Name = "lvwElements";
            this.lvwElements.Size = new System.Drawing.Size(586, 229);
            this.lvwElements.TabIndex = 53;
            this.lvwElements.UseCompatibleStateImageBehavior = false;
            this.lvwElements.View = System.Windows.Forms.View.Details;
            this.lvwElements.SelectedIndexChanged += new System.EventHandler(this.lvwElements_SelectedIndexChanged);
            this.lvwElements.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvwElements_DragDrop);
            this.lvwElements.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvwElements_KeyDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 148;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value/Example";
            this.columnHeader2.Width = 151;
            // 
            // lblExample
            // 
            this.lblExample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(14, 652);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(64, 20);
            this.lblExample.TabIndex = 52;
            this.lblExample.Text = "Beispiel:";
            // 
            // txtExample
            // 
            this.txtExample.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExample.BackColor = System.Drawing.Color.White;
            this.txtExample.ForeColor = System.Drawing.Color.DimGray;
            this.txtExample.Location = new System.Drawing.Point(115, 649);
            this.txtExample.Name = "txtExample";
            this.txtExample.ReadOnly = true;
            this.txtExample.Size = new System.Drawing.Size(489, 27);
            this.txtExample.TabIndex = 51;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.cmdTimeStamp);
            this.groupBox2.Controls.Add(this.cmdAddString);
            this.groupBox2.Controls.Add(this.cmdSelectIProp);
            this.groupBox2.Controls.Add(this.cmdAddFilename);
            this.groupBox2.Controls.Add(this.chkFilenameWithExtension);
            this.groupBox2.Location = new System.Drawing.Point(18, 41);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(586, 217);
            this.groupBox2.TabIndex = 50;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Element hinzufügen";
            // 
            // cmdTimeStamp
            // 
            this.cmdTimeStamp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdTimeStamp.Location = new System.Drawing.Point(22, 154);
            this.cmdTimeStamp.Name = "cmdTimeStamp";
            this.cmdTimeStamp.Size = new System.Drawing.Size(200, 32);
            this.cmdTimeStamp.TabIndex = 54;
            this.cmdTimeStamp.Text = "Zeitstempel";
            this.cmdTimeStamp.UseVisualStyleBackColor = true;
            this.cmdTimeStamp.Click += new System.EventHandler(this.cmdTimeStamp_Click);
            // 
            // cmdAddString
            // 
            this.cmdAddString.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAddString.Location = new System.Drawing.Point(22, 116);
            this.cmdAddString.Name = "cmdAddString";
            this.cmdAddString.Size = new System.Drawing.Size(200, 32);
            this.cmdAddString.TabIndex = 53;
            this.cmdAddString.Text = "Zeichen /-kette";
            this.cmdAddString.UseVisualStyleBackColor = true;
            this.cmdAddString.Click += new System.EventHandler(this.cmdAddString_Click);
            // 
            // cmdSelectIProp
            // 
            this.cmdSelectIProp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSelectIProp.Location = new System.Drawing.Point(22, 78);
            this.cmdSelectIProp.Name = "cmdSelectIProp";
            this.cmdSelectIProp.Size = new System.Drawing.Size(200, 32);
            this.cmdSelectIProp.TabIndex = 52;
            this.cmdSelectIProp.Text = "iProperty\r\n";
            this.cmdSelectIProp.UseVisualStyleBackColor = true;
            this.cmdSelectIProp.Click += new System.EventHandler(this.cmdSelectIProp_Click);
            // 
            // cmdAddFilename
            // 
            this.cmdAddFilename.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAddFilename.Location = new System.Drawing.Point(22, 40);
            this.cmdAddFilename.Name = "cmdAddFilename";
            this.cmdAddFilename.Size = new System.Drawing.Size(200, 32);
            this.cmdAddFilename.TabIndex = 51;
            this.cmdAddFilename.Text = "Dateiname der Zeichnung";
            this.cmdAddFilename.UseVisualStyleBackColor = true;
            this.cmdAddFilename.Click += new System.EventHandler(this.cmdAddFilename_Click);
            // 
            // chkFilenameWithExtension
            // 
            this.chkFilenameWithExtension.AutoSize = true;
            this.chkFilenameWithExtension.Location = new System.Drawing.Point(287, 45);
            this.chkFilenameWithExtension.Name = "chkFilenameWithExtension";
            this.chkFilenameWithExtension.Size = new System.Drawing.Size(222, 24);
            this.chkFilenameWithExtension.TabIndex = 50;
            this.chkFilenameWithExtension.Text = "mit Dateiendung (.idw/.dwg)";
            this.chkFilenameWithExtension.UseVisualStyleBackColor = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Location = new System.Drawing.Point(447, 751);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(200, 32);
            this.cmdCancel.TabIndex = 19;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Location = new System.Drawing.Point(241, 751);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(200, 32);
            this.cmdOK.TabIndex = 20;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // frmNameGenerator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(666, 795);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(684, 842);
            this.Name = "frmNameGenerator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TORDARIX Filename Generator";
            this.Load += new System.EventHandler(this.frmNameGenerator_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdSelectIProp;
        private System.Windows.Forms.Button cmdAddFilename;
        private System.Windows.Forms.CheckBox chkFilenameWithExtension;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.TextBox txtExample;
        private System.Windows.Forms.Button cmdAddString;
        private TORDARIX_ListView lvwElements;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button cmdClearList;
        private System.Windows.Forms.Button cmdDeleteSelected;
        private System.Windows.Forms.Label lblScheme;
        private System.Windows.Forms.TextBox txtSchema;
        private System.Windows.Forms.Button cmdTimeStamp;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.CheckBox chkIgnoreOrphanStrings;
    }
}
