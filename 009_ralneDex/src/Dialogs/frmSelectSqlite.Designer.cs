namespace ralneDex.Dialogs
{
    partial class frmSelectSqlite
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectSqlite));
            this.lvwResults = new System.Windows.Forms.ListView();
            this.clmFolder = new System.Windows.Forms.ColumnHeader();
            this.clmFilesize = new System.Windows.Forms.ColumnHeader();
            this.clmCreated = new System.Windows.Forms.ColumnHeader();
            this.cmdCancel = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdOK = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdDeleteSelected = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.cmdRefresh = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.SuspendLayout();
            // 
            // lvwResults
            // 
            this.lvwResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwResults.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.lvwResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmFolder,
            this.clmFilesize,
            this.clmCreated});
            this.lvwResults.FullRowSelect = true;
            this.lvwResults.GridLines = true;
            this.lvwResults.HideSelection = false;
            this.lvwResults.Location = new System.Drawing.Point(12, 11);
            this.lvwResults.MultiSelect = false;
            this.lvwResults.Name = "lvwResults";
            this.lvwResults.Size = new System.Drawing.Size(560, 163);
            this.lvwResults.TabIndex = 1;
            this.lvwResults.UseCompatibleStateImageBehavior = false;
            this.lvwResults.View = System.Windows.Forms.View.Details;
            // 
            // clmFolder
            // 
            this.clmFolder.Text = "Folder";
            this.clmFolder.Width = 290;
            // 
            // clmFilesize
            // 
            this.clmFilesize.Text = "File Size";
            this.clmFilesize.Width = 121;
            // 
            // clmCreated
            // 
            this.clmCreated.Text = "Created";
            this.clmCreated.Width = 122;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(492, 178);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 143;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdOK.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Image = ((System.Drawing.Image)(resources.GetObject("cmdOK.Image")));
            this.cmdOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdOK.Location = new System.Drawing.Point(406, 178);
            this.cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new System.Drawing.Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 142;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdDeleteSelected
            // 
            this.cmdDeleteSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdDeleteSelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdDeleteSelected.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdDeleteSelected.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteSelected.Image = ((System.Drawing.Image)(resources.GetObject("cmdDeleteSelected.Image")));
            this.cmdDeleteSelected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdDeleteSelected.Location = new System.Drawing.Point(98, 178);
            this.cmdDeleteSelected.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdDeleteSelected.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdDeleteSelected.Name = "cmdDeleteSelected";
            this.cmdDeleteSelected.Selected = false;
            this.cmdDeleteSelected.Size = new System.Drawing.Size(80, 24);
            this.cmdDeleteSelected.SuppressInventorSelectSetChanges = true;
            this.cmdDeleteSelected.TabIndex = 144;
            this.cmdDeleteSelected.Text = "Delete";
            this.cmdDeleteSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdDeleteSelected.Click += new System.EventHandler(this.cmdDeleteSelected_Click);
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdRefresh.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdRefresh.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmdRefresh.Image")));
            this.cmdRefresh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdRefresh.Location = new System.Drawing.Point(12, 178);
            this.cmdRefresh.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdRefresh.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Selected = false;
            this.cmdRefresh.Size = new System.Drawing.Size(80, 24);
            this.cmdRefresh.SuppressInventorSelectSetChanges = true;
            this.cmdRefresh.TabIndex = 145;
            this.cmdRefresh.Text = "Refresh";
            this.cmdRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // frmSelectSqlite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(584, 211);
            this.Controls.Add(this.cmdRefresh);
            this.Controls.Add(this.cmdDeleteSelected);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lvwResults);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(600, 250);
            this.Name = "frmSelectSqlite";
            this.Opacity = 0.99999999999999989D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FX64 LambdaSpect Select Stored Rays";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvwResults;
        private System.Windows.Forms.ColumnHeader clmFolder;
        private System.Windows.Forms.ColumnHeader clmFilesize;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdCancel;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdOK;
        private System.Windows.Forms.ColumnHeader clmCreated;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdDeleteSelected;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdRefresh;
    }
}
