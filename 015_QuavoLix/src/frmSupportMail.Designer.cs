namespace QuavoLix
{
    partial class frmSupportMail
    {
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
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.lblComment = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.lblFiles = new System.Windows.Forms.Label();
            this.cmdAttachDocument = new System.Windows.Forms.Button();
            this.cmdAttachFolder = new System.Windows.Forms.Button();
            this.lvwFiles = new System.Windows.Forms.ListView();
            this.colFile = new System.Windows.Forms.ColumnHeader();
            this.colModified = new System.Windows.Forms.ColumnHeader();
            this.cmdSend = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblName
            //
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(20, 20);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(100, 20);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Your name:";
            //
            // txtName
            //
            this.txtName.Location = new System.Drawing.Point(160, 17);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(480, 27);
            this.txtName.TabIndex = 1;
            //
            // lblEmail
            //
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new System.Drawing.Point(20, 55);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(100, 20);
            this.lblEmail.TabIndex = 2;
            this.lblEmail.Text = "Your email:";
            //
            // txtEmail
            //
            this.txtEmail.Location = new System.Drawing.Point(160, 52);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(480, 27);
            this.txtEmail.TabIndex = 3;
            //
            // lblComment
            //
            this.lblComment.AutoSize = true;
            this.lblComment.Location = new System.Drawing.Point(20, 92);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(160, 20);
            this.lblComment.TabIndex = 4;
            this.lblComment.Text = "Problem description:";
            //
            // txtComment
            //
            this.txtComment.Location = new System.Drawing.Point(20, 115);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtComment.Size = new System.Drawing.Size(620, 110);
            this.txtComment.TabIndex = 5;
            //
            // lblFiles
            //
            this.lblFiles.AutoSize = true;
            this.lblFiles.Location = new System.Drawing.Point(20, 235);
            this.lblFiles.Name = "lblFiles";
            this.lblFiles.Size = new System.Drawing.Size(140, 20);
            this.lblFiles.TabIndex = 6;
            this.lblFiles.Text = "Attached log files:";
            //
            // cmdAttachDocument
            //
            this.cmdAttachDocument.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAttachDocument.Location = new System.Drawing.Point(190, 229);
            this.cmdAttachDocument.Name = "cmdAttachDocument";
            this.cmdAttachDocument.Size = new System.Drawing.Size(220, 30);
            this.cmdAttachDocument.TabIndex = 7;
            this.cmdAttachDocument.Text = "Attach current document (zip)";
            this.cmdAttachDocument.UseVisualStyleBackColor = true;
            this.cmdAttachDocument.Click += new System.EventHandler(this.cmdAttachDocument_Click);
            //
            // cmdAttachFolder
            //
            this.cmdAttachFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAttachFolder.Location = new System.Drawing.Point(420, 229);
            this.cmdAttachFolder.Name = "cmdAttachFolder";
            this.cmdAttachFolder.Size = new System.Drawing.Size(220, 30);
            this.cmdAttachFolder.TabIndex = 8;
            this.cmdAttachFolder.Text = "Attach folder (zip)...";
            this.cmdAttachFolder.UseVisualStyleBackColor = true;
            this.cmdAttachFolder.Click += new System.EventHandler(this.cmdAttachFolder_Click);
            //
            // lvwFiles
            //
            this.lvwFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFile,
            this.colModified});
            this.lvwFiles.FullRowSelect = true;
            this.lvwFiles.GridLines = true;
            this.lvwFiles.HideSelection = false;
            this.lvwFiles.Location = new System.Drawing.Point(20, 264);
            this.lvwFiles.MultiSelect = false;
            this.lvwFiles.Name = "lvwFiles";
            this.lvwFiles.Size = new System.Drawing.Size(620, 175);
            this.lvwFiles.TabIndex = 9;
            this.lvwFiles.UseCompatibleStateImageBehavior = false;
            this.lvwFiles.View = System.Windows.Forms.View.Details;
            //
            // colFile
            //
            this.colFile.Text = "File";
            this.colFile.Width = 460;
            //
            // colModified
            //
            this.colModified.Text = "Modified";
            this.colModified.Width = 140;
            //
            // cmdSend
            //
            this.cmdSend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSend.Location = new System.Drawing.Point(410, 460);
            this.cmdSend.Name = "cmdSend";
            this.cmdSend.Size = new System.Drawing.Size(110, 32);
            this.cmdSend.TabIndex = 10;
            this.cmdSend.Text = "Send";
            this.cmdSend.UseVisualStyleBackColor = true;
            this.cmdSend.Click += new System.EventHandler(this.cmdSend_Click);
            //
            // cmdCancel
            //
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Location = new System.Drawing.Point(530, 460);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(110, 32);
            this.cmdCancel.TabIndex = 11;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            //
            // frmSupportMail
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(660, 510);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdSend);
            this.Controls.Add(this.lvwFiles);
            this.Controls.Add(this.cmdAttachFolder);
            this.Controls.Add(this.cmdAttachDocument);
            this.Controls.Add(this.lblFiles);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSupportMail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send Support Email";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Label lblFiles;
        private System.Windows.Forms.Button cmdAttachDocument;
        private System.Windows.Forms.Button cmdAttachFolder;
        private System.Windows.Forms.ListView lvwFiles;
        private System.Windows.Forms.ColumnHeader colFile;
        private System.Windows.Forms.ColumnHeader colModified;
        private System.Windows.Forms.Button cmdSend;
        private System.Windows.Forms.Button cmdCancel;
    }
}
