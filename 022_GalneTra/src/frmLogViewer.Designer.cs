namespace GalneTra
{
    partial class frmLogViewer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLogViewer));
            this.trvDisplay = new System.Windows.Forms.TreeView();
            this.imlDrawing = new System.Windows.Forms.ImageList(this.components);
            this.txtPath = new System.Windows.Forms.TextBox();
            this.cmdLoad = new System.Windows.Forms.Button();
            this.ofdLoadXML = new System.Windows.Forms.OpenFileDialog();
            this.lvwDetails = new RalmeNo.TORDARIX_ListView();
            this.cmdText = new System.Windows.Forms.ColumnHeader();
            this.clmStatus = new System.Windows.Forms.ColumnHeader();
            this.clmObjectType = new System.Windows.Forms.ColumnHeader();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.cmdExpand = new System.Windows.Forms.Button();
            this.chkSuccessful = new System.Windows.Forms.CheckBox();
            this.chkNeutral = new System.Windows.Forms.CheckBox();
            this.chkFailed = new System.Windows.Forms.CheckBox();
            this.chkMissing = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // trvDisplay
            // 
            this.trvDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trvDisplay.ImageIndex = 0;
            this.trvDisplay.ImageList = this.imlDrawing;
            this.trvDisplay.Location = new System.Drawing.Point(3, 47);
            this.trvDisplay.Name = "trvDisplay";
            this.trvDisplay.SelectedImageIndex = 0;
            this.trvDisplay.ShowNodeToolTips = true;
            this.trvDisplay.Size = new System.Drawing.Size(224, 412);
            this.trvDisplay.TabIndex = 0;
            this.trvDisplay.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvDisplay_AfterSelect);
            // 
            // imlDrawing
            // 
            this.imlDrawing.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlDrawing.ImageStream")));
            this.imlDrawing.TransparentColor = System.Drawing.Color.Transparent;
            this.imlDrawing.Images.SetKeyName(0, "Image0.png");
            this.imlDrawing.Images.SetKeyName(1, "Image1.png");
            this.imlDrawing.Images.SetKeyName(2, "Image2.png");
            this.imlDrawing.Images.SetKeyName(3, "Image3.png");
            this.imlDrawing.Images.SetKeyName(4, "Image4.png");
            this.imlDrawing.Images.SetKeyName(5, "Image5.png");
            this.imlDrawing.Images.SetKeyName(6, "Image6.png");
            this.imlDrawing.Images.SetKeyName(7, "Image7.png");
            this.imlDrawing.Images.SetKeyName(8, "Image8.png");
            this.imlDrawing.Images.SetKeyName(9, "Image9.png");
            this.imlDrawing.Images.SetKeyName(10, "Image10.png");
            this.imlDrawing.Images.SetKeyName(11, "Image11.png");
            this.imlDrawing.Images.SetKeyName(12, "Image12.png");
            this.imlDrawing.Images.SetKeyName(13, "Image13.png");
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Location = new System.Drawing.Point(12, 6);
            this.txtPath.Name = "txtPath";
            this.txtPath.ReadOnly = true;
            this.txtPath.Size = new System.Drawing.Size(828, 21);
            this.txtPath.TabIndex = 1;
            // 
            // cmdLoad
            // 
            this.cmdLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdLoad.AutoSize = true;
            this.cmdLoad.Location = new System.Drawing.Point(846, 5);
            this.cmdLoad.Name = "cmdLoad";
            this.cmdLoad.Size = new System.Drawing.Size(45, 23);
            this.cmdLoad.TabIndex = 2;
            this.cmdLoad.Text = "...";
            this.cmdLoad.UseVisualStyleBackColor = true;
            this.cmdLoad.Click += new System.EventHandler(this.cmdLoad_Click);
            // 
            // ofdLoadXML
            // 
            this.ofdLoadXML.Filter = "TMM Log|*.xml";
            this.ofdLoadXML.Title = "Open  TORDARIX TMM Logfile";
            // 
            // lvwDetails
            // 
            this.lvwDetails.AllowColumnSorting = true;
            this.lvwDetails.AllowReorder = true;
            this.lvwDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmdText,
            this.clmStatus,
            this.clmObjectType});
            this.lvwDetails.FullRowSelect = true;
            this.lvwDetails.LineColor = System.Drawing.Color.Orange;
            this.lvwDetails.Location = new System.Drawing.Point(3, 47);
            this.lvwDetails.Name = "lvwDetails";
            this.lvwDetails.Size = new System.Drawing.Size(639, 412);
            this.lvwDetails.SmallImageList = this.imlDrawing;
            this.lvwDetails.TabIndex = 3;
            this.lvwDetails.UseCompatibleStateImageBehavior = false;
            this.lvwDetails.View = System.Windows.Forms.View.Details;
            // 
            // cmdText
            // 
            this.cmdText.Text = "Source Text";
            this.cmdText.Width = 300;
            // 
            // clmStatus
            // 
            this.clmStatus.Text = "Status";
            this.clmStatus.Width = 135;
            // 
            // clmObjectType
            // 
            this.clmObjectType.Text = "Object Type";
            this.clmObjectType.Width = 110;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(12, 38);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.cmdExpand);
            this.splitContainer1.Panel1.Controls.Add(this.trvDisplay);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.chkSuccessful);
            this.splitContainer1.Panel2.Controls.Add(this.chkNeutral);
            this.splitContainer1.Panel2.Controls.Add(this.chkFailed);
            this.splitContainer1.Panel2.Controls.Add(this.lvwDetails);
            this.splitContainer1.Panel2.Controls.Add(this.chkMissing);
            this.splitContainer1.Size = new System.Drawing.Size(879, 462);
            this.splitContainer1.SplitterDistance = 230;
            this.splitContainer1.TabIndex = 4;
            // 
            // cmdExpand
            // 
            this.cmdExpand.Location = new System.Drawing.Point(3, 7);
            this.cmdExpand.Name = "cmdExpand";
            this.cmdExpand.Size = new System.Drawing.Size(224, 30);
            this.cmdExpand.TabIndex = 1;
            this.cmdExpand.Text = "Expand";
            this.cmdExpand.UseVisualStyleBackColor = true;
            this.cmdExpand.Click += new System.EventHandler(this.cmdExpand_Click);
            // 
            // chkSuccessful
            // 
            this.chkSuccessful.BackColor = System.Drawing.Color.Transparent;
            this.chkSuccessful.Checked = true;
            this.chkSuccessful.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSuccessful.ForeColor = System.Drawing.Color.Green;
            this.chkSuccessful.ImageIndex = 8;
            this.chkSuccessful.ImageList = this.imlDrawing;
            this.chkSuccessful.Location = new System.Drawing.Point(5, 2);
            this.chkSuccessful.Name = "chkSuccessful";
            this.chkSuccessful.Size = new System.Drawing.Size(134, 39);
            this.chkSuccessful.TabIndex = 5;
            this.chkSuccessful.Text = "Successful";
            this.chkSuccessful.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkSuccessful.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkSuccessful.UseVisualStyleBackColor = false;
            this.chkSuccessful.CheckedChanged += new System.EventHandler(this.chkSuccessful_CheckedChanged);
            // 
            // chkNeutral
            // 
            this.chkNeutral.BackColor = System.Drawing.Color.Transparent;
            this.chkNeutral.Checked = true;
            this.chkNeutral.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNeutral.ForeColor = System.Drawing.Color.Green;
            this.chkNeutral.ImageIndex = 8;
            this.chkNeutral.ImageList = this.imlDrawing;
            this.chkNeutral.Location = new System.Drawing.Point(145, 9);
            this.chkNeutral.Name = "chkNeutral";
            this.chkNeutral.Size = new System.Drawing.Size(112, 24);
            this.chkNeutral.TabIndex = 6;
            this.chkNeutral.Text = "Neutral";
            this.chkNeutral.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkNeutral.UseVisualStyleBackColor = false;
            this.chkNeutral.CheckedChanged += new System.EventHandler(this.chkSuccessful_CheckedChanged);
            // 
            // chkFailed
            // 
            this.chkFailed.BackColor = System.Drawing.Color.Transparent;
            this.chkFailed.Checked = true;
            this.chkFailed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFailed.ForeColor = System.Drawing.Color.Red;
            this.chkFailed.ImageIndex = 10;
            this.chkFailed.ImageList = this.imlDrawing;
            this.chkFailed.Location = new System.Drawing.Point(464, 11);
            this.chkFailed.Name = "chkFailed";
            this.chkFailed.Size = new System.Drawing.Size(178, 22);
            this.chkFailed.TabIndex = 9;
            this.chkFailed.Text = "Translation Failed";
            this.chkFailed.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkFailed.UseVisualStyleBackColor = false;
            this.chkFailed.CheckedChanged += new System.EventHandler(this.chkSuccessful_CheckedChanged);
            // 
            // chkMissing
            // 
            this.chkMissing.BackColor = System.Drawing.Color.Transparent;
            this.chkMissing.Checked = true;
            this.chkMissing.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMissing.ForeColor = System.Drawing.Color.Red;
            this.chkMissing.ImageIndex = 9;
            this.chkMissing.ImageList = this.imlDrawing;
            this.chkMissing.Location = new System.Drawing.Point(263, 9);
            this.chkMissing.Name = "chkMissing";
            this.chkMissing.Size = new System.Drawing.Size(204, 24);
            this.chkMissing.TabIndex = 8;
            this.chkMissing.Text = "Translation Missing";
            this.chkMissing.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkMissing.UseVisualStyleBackColor = false;
            this.chkMissing.CheckedChanged += new System.EventHandler(this.chkSuccessful_CheckedChanged);
            // 
            // frmLogViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(903, 512);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cmdLoad);
            this.Controls.Add(this.txtPath);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(850, 480);
            this.Name = "frmLogViewer";
            this.Text = "TORDARIX Translation Memory Manager Log Viewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLogViewer_FormClosing);
            this.Load += new System.EventHandler(this.frmLogViewer_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView trvDisplay;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Button cmdLoad;
        private System.Windows.Forms.OpenFileDialog ofdLoadXML;
        private System.Windows.Forms.ColumnHeader cmdText;
        private System.Windows.Forms.ColumnHeader clmStatus;
        private System.Windows.Forms.ColumnHeader clmObjectType;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.CheckBox chkSuccessful;
        private System.Windows.Forms.CheckBox chkNeutral;
        private System.Windows.Forms.CheckBox chkMissing;
        private System.Windows.Forms.CheckBox chkFailed;
        private System.Windows.Forms.Button cmdExpand;
        private RalmeNo.TORDARIX_ListView lvwDetails;
        private System.Windows.Forms.ImageList imlDrawing;
    }
}
