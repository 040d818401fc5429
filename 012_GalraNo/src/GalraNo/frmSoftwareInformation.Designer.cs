namespace GalraNo
{
    partial class frmSoftwareInformation
    {
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSoftwareInformation));
            this.labModuleVal = new System.Windows.Forms.Label();
            this.labLicCreated = new System.Windows.Forms.Label();
            this.labSerialKey = new System.Windows.Forms.Label();
            this.cmsSerialKey = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopySerialKey = new System.Windows.Forms.ToolStripMenuItem();
            this.labBuildVal = new System.Windows.Forms.Label();
            this.labLicVal = new System.Windows.Forms.Label();
            this.labDemoDescription = new System.Windows.Forms.Label();
            this.txtActivationKey = new System.Windows.Forms.TextBox();
            this.txtTrialEmail = new System.Windows.Forms.TextBox();
            this.cmdStartTrial = new System.Windows.Forms.Button();
            this.lblTrialStatus = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList3 = new System.Windows.Forms.ImageList(this.components);
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.grpRestriced = new System.Windows.Forms.GroupBox();
            this.pnlRestrictions = new System.Windows.Forms.Panel();
            this.labRestriction3 = new System.Windows.Forms.Label();
            this.labRestriction2 = new System.Windows.Forms.Label();
            this.labRestriction1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdApplyKey = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmsSerialKey.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.grpRestriced.SuspendLayout();
            this.pnlRestrictions.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labModuleVal
            // 
            this.labModuleVal.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labModuleVal.ForeColor = System.Drawing.Color.DimGray;
            this.labModuleVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labModuleVal.Location = new System.Drawing.Point(12, 280);
            this.labModuleVal.Margin = new System.Windows.Forms.Padding(1);
            this.labModuleVal.Name = "labModuleVal";
            this.labModuleVal.Size = new System.Drawing.Size(262, 22);
            this.labModuleVal.TabIndex = 7;
            this.labModuleVal.Text = "labModuleVal";
            this.labModuleVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labLicCreated
            // 
            this.labLicCreated.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labLicCreated.ForeColor = System.Drawing.Color.DimGray;
            this.labLicCreated.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labLicCreated.Location = new System.Drawing.Point(12, 355);
            this.labLicCreated.Margin = new System.Windows.Forms.Padding(1);
            this.labLicCreated.Name = "labLicCreated";
            this.labLicCreated.Size = new System.Drawing.Size(262, 22);
            this.labLicCreated.TabIndex = 35;
            this.labLicCreated.Text = "labLicCreated";
            this.labLicCreated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labSerialKey
            // 
            this.labSerialKey.ContextMenuStrip = this.cmsSerialKey;
            this.labSerialKey.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labSerialKey.ForeColor = System.Drawing.Color.DimGray;
            this.labSerialKey.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labSerialKey.Location = new System.Drawing.Point(12, 380);
            this.labSerialKey.Margin = new System.Windows.Forms.Padding(1);
            this.labSerialKey.Name = "labSerialKey";
            this.labSerialKey.Size = new System.Drawing.Size(262, 22);
            this.labSerialKey.TabIndex = 36;
            this.labSerialKey.Text = "labSerialKey";
            this.labSerialKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmsSerialKey
            // 
            this.cmsSerialKey.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopySerialKey});
            this.cmsSerialKey.Name = "cmsSerialKey";
            this.cmsSerialKey.Size = new System.Drawing.Size(103, 26);
            // 
            // mnuCopySerialKey
            // 
            this.mnuCopySerialKey.Name = "mnuCopySerialKey";
            this.mnuCopySerialKey.Size = new System.Drawing.Size(102, 22);
            this.mnuCopySerialKey.Text = "Copy";
            this.mnuCopySerialKey.Click += new System.EventHandler(this.mnuCopySerialKey_Click);
            // 
            // labBuildVal
            // 
            this.labBuildVal.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labBuildVal.ForeColor = System.Drawing.Color.DimGray;
            this.labBuildVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labBuildVal.Location = new System.Drawing.Point(12, 305);
            this.labBuildVal.Margin = new System.Windows.Forms.Padding(1);
            this.labBuildVal.Name = "labBuildVal";
            this.labBuildVal.Size = new System.Drawing.Size(262, 22);
            this.labBuildVal.TabIndex = 33;
            this.labBuildVal.Text = "labBuildVal";
            this.labBuildVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labLicVal
            // 
            this.labLicVal.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labLicVal.ForeColor = System.Drawing.Color.DimGray;
            this.labLicVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labLicVal.Location = new System.Drawing.Point(12, 330);
            this.labLicVal.Margin = new System.Windows.Forms.Padding(1);
            this.labLicVal.Name = "labLicVal";
            this.labLicVal.Size = new System.Drawing.Size(262, 22);
            this.labLicVal.TabIndex = 32;
            this.labLicVal.Text = "labLicVal";
            this.labLicVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labDemoDescription
            // 
            this.labDemoDescription.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labDemoDescription.ForeColor = System.Drawing.Color.Gray;
            this.labDemoDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labDemoDescription.Location = new System.Drawing.Point(24, 30);
            this.labDemoDescription.Name = "labDemoDescription";
            this.labDemoDescription.Size = new System.Drawing.Size(451, 22);
            this.labDemoDescription.TabIndex = 30;
            this.labDemoDescription.Text = "The software is currently running in demo mode with restricted functionality:";
            this.labDemoDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtActivationKey
            // 
            this.txtActivationKey.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtActivationKey.ForeColor = System.Drawing.Color.DimGray;
            this.txtActivationKey.HideSelection = false;
            this.txtActivationKey.Location = new System.Drawing.Point(24, 34);
            this.txtActivationKey.Name = "txtActivationKey";
            this.txtActivationKey.Size = new System.Drawing.Size(230, 25);
            this.txtActivationKey.TabIndex = 1;
            this.txtActivationKey.Text = "Paste your key here and apply";
            this.txtActivationKey.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtActivationKey.Click += new System.EventHandler(this.txtActivationKey_Click);
            this.txtActivationKey.Enter += new System.EventHandler(this.txtActivationKey_Enter);
            // 
            // txtTrialEmail
            // 
            this.txtTrialEmail.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTrialEmail.ForeColor = System.Drawing.Color.DimGray;
            this.txtTrialEmail.Location = new System.Drawing.Point(24, 34);
            this.txtTrialEmail.Name = "txtTrialEmail";
            this.txtTrialEmail.Size = new System.Drawing.Size(230, 25);
            this.txtTrialEmail.TabIndex = 37;
            this.txtTrialEmail.Text = "Enter your Email address here";
            this.txtTrialEmail.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTrialEmail.Click += new System.EventHandler(this.txtTrialEmail_Click);
            this.txtTrialEmail.Enter += new System.EventHandler(this.txtTrialEmail_Enter);
            // 
            // cmdStartTrial
            // 
            this.cmdStartTrial.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.cmdStartTrial.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdStartTrial.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdStartTrial.ForeColor = System.Drawing.Color.White;
            this.cmdStartTrial.Location = new System.Drawing.Point(424, 32);
            this.cmdStartTrial.Name = "cmdStartTrial";
            this.cmdStartTrial.Size = new System.Drawing.Size(150, 28);
            this.cmdStartTrial.TabIndex = 38;
            this.cmdStartTrial.Text = "Start Trial";
            this.cmdStartTrial.UseVisualStyleBackColor = false;
            this.cmdStartTrial.Click += new System.EventHandler(this.cmdStartTrial_Click);
            // 
            // lblTrialStatus
            // 
            this.lblTrialStatus.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrialStatus.ForeColor = System.Drawing.Color.Gray;
            this.lblTrialStatus.Location = new System.Drawing.Point(24, 72);
            this.lblTrialStatus.Name = "lblTrialStatus";
            this.lblTrialStatus.Size = new System.Drawing.Size(550, 18);
            this.lblTrialStatus.TabIndex = 39;
            this.lblTrialStatus.Text = "Please enter a valid email address to start the full-functionality 14-day trial.";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Button-Info-icon.png");
            this.imageList1.Images.SetKeyName(1, "License-manager-icon.png");
            this.imageList1.Images.SetKeyName(2, "Lock-Lock-icon.png");
            this.imageList1.Images.SetKeyName(3, "Unlock16.png");
            this.imageList1.Images.SetKeyName(4, "Key-icon16.png");
            this.imageList1.Images.SetKeyName(5, "Key16.png");
            // 
            // imageList3
            // 
            this.imageList3.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList3.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList3.ImageStream")));
            this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList3.Images.SetKeyName(0, "Cry-icon.png");
            this.imageList3.Images.SetKeyName(1, "Emotes-face-smile-big-icon.png");
            // 
            // linkLabel2
            // 
            this.linkLabel2.ActiveLinkColor = System.Drawing.Color.DimGray;
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel2.LinkColor = System.Drawing.Color.Gray;
            this.linkLabel2.Location = new System.Drawing.Point(12, 430);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(83, 17);
            this.linkLabel2.TabIndex = 33;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "www.vendor.example";
            this.linkLabel2.VisitedLinkColor = System.Drawing.Color.Gray;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(256, 276);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 34;
            this.pictureBox2.TabStop = false;
            // 
            // grpRestriced
            // 
            this.grpRestriced.Controls.Add(this.pnlRestrictions);
            this.grpRestriced.Controls.Add(this.labDemoDescription);
            this.grpRestriced.Location = new System.Drawing.Point(278, 12);
            this.grpRestriced.Name = "grpRestriced";
            this.grpRestriced.Size = new System.Drawing.Size(590, 139);
            this.grpRestriced.TabIndex = 40;
            this.grpRestriced.TabStop = false;
            this.grpRestriced.Text = "Restricted functionality trial (unlimited period)";
            // 
            // pnlRestrictions
            // 
            this.pnlRestrictions.Controls.Add(this.labRestriction3);
            this.pnlRestrictions.Controls.Add(this.labRestriction2);
            this.pnlRestrictions.Controls.Add(this.labRestriction1);
            this.pnlRestrictions.Location = new System.Drawing.Point(36, 56);
            this.pnlRestrictions.Name = "pnlRestrictions";
            this.pnlRestrictions.Size = new System.Drawing.Size(522, 73);
            this.pnlRestrictions.TabIndex = 42;
            // 
            // labRestriction3
            // 
            this.labRestriction3.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Italic);
            this.labRestriction3.ForeColor = System.Drawing.Color.Gray;
            this.labRestriction3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labRestriction3.Location = new System.Drawing.Point(5, 47);
            this.labRestriction3.Name = "labRestriction3";
            this.labRestriction3.Size = new System.Drawing.Size(499, 22);
            this.labRestriction3.TabIndex = 33;
            this.labRestriction3.Text = "- Restriction 3";
            this.labRestriction3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labRestriction2
            // 
            this.labRestriction2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Italic);
            this.labRestriction2.ForeColor = System.Drawing.Color.Gray;
            this.labRestriction2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labRestriction2.Location = new System.Drawing.Point(5, 25);
            this.labRestriction2.Name = "labRestriction2";
            this.labRestriction2.Size = new System.Drawing.Size(499, 22);
            this.labRestriction2.TabIndex = 32;
            this.labRestriction2.Text = "- Restriction 2";
            this.labRestriction2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labRestriction1
            // 
            this.labRestriction1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Italic);
            this.labRestriction1.ForeColor = System.Drawing.Color.Gray;
            this.labRestriction1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labRestriction1.Location = new System.Drawing.Point(5, 3);
            this.labRestriction1.Name = "labRestriction1";
            this.labRestriction1.Size = new System.Drawing.Size(499, 22);
            this.labRestriction1.TabIndex = 31;
            this.labRestriction1.Text = "- Restriction 1";
            this.labRestriction1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblTrialStatus);
            this.groupBox1.Controls.Add(this.cmdStartTrial);
            this.groupBox1.Controls.Add(this.txtTrialEmail);
            this.groupBox1.Location = new System.Drawing.Point(278, 171);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(590, 105);
            this.groupBox1.TabIndex = 41;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Start a 14-day full-functionality trial";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdApplyKey);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Controls.Add(this.txtActivationKey);
            this.groupBox2.Location = new System.Drawing.Point(278, 299);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(590, 105);
            this.groupBox2.TabIndex = 42;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Purchase the full license for a certain period of time (6, 12 or 24 months)";
            // 
            // cmdApplyKey
            // 
            this.cmdApplyKey.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.cmdApplyKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdApplyKey.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdApplyKey.ForeColor = System.Drawing.Color.White;
            this.cmdApplyKey.Location = new System.Drawing.Point(264, 32);
            this.cmdApplyKey.Name = "cmdApplyKey";
            this.cmdApplyKey.Size = new System.Drawing.Size(150, 28);
            this.cmdApplyKey.TabIndex = 41;
            this.cmdApplyKey.Text = "Apply Key";
            this.cmdApplyKey.UseVisualStyleBackColor = false;
            this.cmdApplyKey.Click += new System.EventHandler(this.cmdApplyAndActivate_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(24, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(550, 18);
            this.label1.TabIndex = 40;
            this.label1.Text = "By clicking \"Buy now\" you will be forwarded to our online shop in order to buy a license key";
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(424, 32);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(150, 28);
            this.button1.TabIndex = 38;
            this.button1.Text = "Buy now";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.cmdGetKey_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.BackColor = System.Drawing.Color.LightSalmon;
            this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdClose.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdClose.ForeColor = System.Drawing.Color.White;
            this.cmdClose.Location = new System.Drawing.Point(718, 424);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(150, 28);
            this.cmdClose.TabIndex = 42;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = false;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // frmSoftwareInformation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(884, 464);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpRestriced);
            this.Controls.Add(this.labSerialKey);
            this.Controls.Add(this.labLicCreated);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.labBuildVal);
            this.Controls.Add(this.labLicVal);
            this.Controls.Add(this.labModuleVal);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSoftwareInformation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TORDARIX Software Information";
            this.TopMost = true;
            this.cmsSerialKey.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.grpRestriced.ResumeLayout(false);
            this.pnlRestrictions.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labModuleVal;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageList3;
        private System.Windows.Forms.TextBox txtActivationKey;
        private System.Windows.Forms.Label labDemoDescription;
        private System.Windows.Forms.Label labLicVal;
        private System.Windows.Forms.Label labBuildVal;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.Label labLicCreated;
        private System.Windows.Forms.Label labSerialKey;
        private System.Windows.Forms.ContextMenuStrip cmsSerialKey;
        private System.Windows.Forms.ToolStripMenuItem mnuCopySerialKey;
        private System.Windows.Forms.TextBox txtTrialEmail;
        private System.Windows.Forms.Button cmdStartTrial;
        private System.Windows.Forms.Label lblTrialStatus;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.GroupBox grpRestriced;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel pnlRestrictions;
        private System.Windows.Forms.Label labRestriction3;
        private System.Windows.Forms.Label labRestriction2;
        private System.Windows.Forms.Label labRestriction1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button cmdApplyKey;
        private System.Windows.Forms.Button cmdClose;
    }
}
