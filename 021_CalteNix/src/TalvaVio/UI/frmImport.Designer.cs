using CalteNix.Custom_Controls;
using RalmeNo;

namespace TalvaVio.UI
{
    partial class frmImport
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImport));
            this.ctxColumnLanguage = new System.Windows.Forms.ContextMenuStrip();
            this.tspDeleteItems = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radNoOverwrite = new System.Windows.Forms.RadioButton();
            this.radOverwriteEmpty = new System.Windows.Forms.RadioButton();
            this.radOverwrite = new System.Windows.Forms.RadioButton();
            this.cmdOK = new System.Windows.Forms.Button();
            this.chkRemoveEmptyRows = new System.Windows.Forms.CheckBox();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lvwImportPreview = new TORDARIX_ListView();
            this.cmdFile = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radSemicolon = new System.Windows.Forms.RadioButton();
            this.radComma = new System.Windows.Forms.RadioButton();
            this.radTab = new System.Windows.Forms.RadioButton();
            this.ctxColumnLanguage.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctxColumnLanguage
            // 
            this.ctxColumnLanguage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspDeleteItems});
            this.ctxColumnLanguage.Name = "ctxColumnLanguage";
            this.ctxColumnLanguage.Size = new System.Drawing.Size(187, 26);
            this.ctxColumnLanguage.Opening += new System.ComponentModel.CancelEventHandler(this.ctxColumnLanguage_Opening);
            // 
            // tspDeleteItems
            // 
            this.tspDeleteItems.Name = "tspDeleteItems";
            this.tspDeleteItems.Size = new System.Drawing.Size(186, 22);
            this.tspDeleteItems.Text = "Delete Selected Items";
            this.tspDeleteItems.Click += new System.EventHandler(this.tspDeleteItems_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox3.Controls.Add(this.radNoOverwrite);
            this.groupBox3.Controls.Add(this.radOverwriteEmpty);
            this.groupBox3.Controls.Add(this.radOverwrite);
            this.groupBox3.Location = new System.Drawing.Point(12, 460);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(594, 48);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Rules for already existing database items";
            // 
            // radNoOverwrite
            // 
            this.radNoOverwrite.AutoSize = true;
            this.radNoOverwrite.Checked = true;
            this.radNoOverwrite.Location = new System.Drawing.Point(22, 21);
            this.radNoOverwrite.Name = "radNoOverwrite";
            this.radNoOverwrite.Size = new System.Drawing.Size(148, 17);
            this.radNoOverwrite.TabIndex = 2;
            this.radNoOverwrite.TabStop = true;
            this.radNoOverwrite.Text = "Never overwrite database";
            this.radNoOverwrite.UseVisualStyleBackColor = true;
            // 
            // radOverwriteEmpty
            // 
            this.radOverwriteEmpty.AutoSize = true;
            this.radOverwriteEmpty.Location = new System.Drawing.Point(408, 21);
            this.radOverwriteEmpty.Name = "radOverwriteEmpty";
            this.radOverwriteEmpty.Size = new System.Drawing.Size(118, 17);
            this.radOverwriteEmpty.TabIndex = 1;
            this.radOverwriteEmpty.Text = "Only if untranslated";
            this.radOverwriteEmpty.UseVisualStyleBackColor = true;
            // 
            // radOverwrite
            // 
            this.radOverwrite.AutoSize = true;
            this.radOverwrite.Location = new System.Drawing.Point(211, 21);
            this.radOverwrite.Name = "radOverwrite";
            this.radOverwrite.Size = new System.Drawing.Size(153, 17);
            this.radOverwrite.TabIndex = 0;
            this.radOverwrite.Text = "Always overwrite database";
            this.radOverwrite.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.Image = global::TalvaVio.Properties.Resources.Translated;
            this.cmdOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdOK.Location = new System.Drawing.Point(612, 473);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(160, 32);
            this.cmdOK.TabIndex = 5;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // chkRemoveEmptyRows
            // 
            this.chkRemoveEmptyRows.AutoSize = true;
            this.chkRemoveEmptyRows.Checked = true;
            this.chkRemoveEmptyRows.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRemoveEmptyRows.Location = new System.Drawing.Point(408, 21);
            this.chkRemoveEmptyRows.Name = "chkRemoveEmptyRows";
            this.chkRemoveEmptyRows.Size = new System.Drawing.Size(102, 17);
            this.chkRemoveEmptyRows.TabIndex = 4;
            this.chkRemoveEmptyRows.Text = "Skip empty rows";
            this.chkRemoveEmptyRows.UseVisualStyleBackColor = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.Image = global::TalvaVio.Properties.Resources.exit;
            this.cmdCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdCancel.Location = new System.Drawing.Point(612, 517);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(160, 32);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.lvwImportPreview);
            this.groupBox2.Location = new System.Drawing.Point(12, 71);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(760, 383);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Right-click columns to assign languages";
            // 
            // lvwImportPreview
            // 
            this.lvwImportPreview.AllowColumnSorting = true;
            this.lvwImportPreview.AllowReorder = false;
            this.lvwImportPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwImportPreview.ContextMenuStrip = this.ctxColumnLanguage;
            this.lvwImportPreview.FullRowSelect = true;
            this.lvwImportPreview.LineColor = System.Drawing.Color.Orange;
            this.lvwImportPreview.Location = new System.Drawing.Point(19, 22);
            this.lvwImportPreview.Name = "lvwImportPreview";
            this.lvwImportPreview.Size = new System.Drawing.Size(729, 347);
            this.lvwImportPreview.TabIndex = 0;
            this.lvwImportPreview.UseCompatibleStateImageBehavior = false;
            this.lvwImportPreview.View = System.Windows.Forms.View.Details;
            this.lvwImportPreview.SizeChanged += new System.EventHandler(this.lvwImportPreview_SizeChanged);
            this.lvwImportPreview.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvwImportPreview_KeyDown);
            // 
            // cmdFile
            // 
            this.cmdFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdFile.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdFile.Image = global::TalvaVio.Properties.Resources.folder_open_16;
            this.cmdFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdFile.Location = new System.Drawing.Point(612, 25);
            this.cmdFile.Name = "cmdFile";
            this.cmdFile.Size = new System.Drawing.Size(160, 32);
            this.cmdFile.TabIndex = 3;
            this.cmdFile.Text = "Open";
            this.cmdFile.UseVisualStyleBackColor = true;
            this.cmdFile.Click += new System.EventHandler(this.cmdFile_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radSemicolon);
            this.groupBox1.Controls.Add(this.radComma);
            this.groupBox1.Controls.Add(this.radTab);
            this.groupBox1.Controls.Add(this.chkRemoveEmptyRows);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(594, 48);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Input CSV / TXT File Delimiter";
            // 
            // radSemicolon
            // 
            this.radSemicolon.AutoSize = true;
            this.radSemicolon.Location = new System.Drawing.Point(219, 22);
            this.radSemicolon.Name = "radSemicolon";
            this.radSemicolon.Size = new System.Drawing.Size(74, 17);
            this.radSemicolon.TabIndex = 2;
            this.radSemicolon.Text = "Semicolon";
            this.radSemicolon.UseVisualStyleBackColor = true;
            this.radSemicolon.CheckedChanged += new System.EventHandler(this.delimiter_CheckedChanged);
            // 
            // radComma
            // 
            this.radComma.AutoSize = true;
            this.radComma.Location = new System.Drawing.Point(110, 22);
            this.radComma.Name = "radComma";
            this.radComma.Size = new System.Drawing.Size(61, 17);
            this.radComma.TabIndex = 1;
            this.radComma.Text = "Comma";
            this.radComma.UseVisualStyleBackColor = true;
            this.radComma.CheckedChanged += new System.EventHandler(this.delimiter_CheckedChanged);
            // 
            // radTab
            // 
            this.radTab.AutoSize = true;
            this.radTab.Checked = true;
            this.radTab.Location = new System.Drawing.Point(19, 22);
            this.radTab.Name = "radTab";
            this.radTab.Size = new System.Drawing.Size(41, 17);
            this.radTab.TabIndex = 0;
            this.radTab.TabStop = true;
            this.radTab.Text = "Tab";
            this.radTab.UseVisualStyleBackColor = true;
            this.radTab.CheckedChanged += new System.EventHandler(this.delimiter_CheckedChanged);
            // 
            // frmImport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdFile);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(108)))), ((int)(((byte)(152)))));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "frmImport";
            this.Text = "Import";
            this.ctxColumnLanguage.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radSemicolon;
        private System.Windows.Forms.RadioButton radComma;
        private System.Windows.Forms.RadioButton radTab;
        private System.Windows.Forms.Button cmdFile;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private TORDARIX_ListView lvwImportPreview;
        private System.Windows.Forms.CheckBox chkRemoveEmptyRows;
        private System.Windows.Forms.ContextMenuStrip ctxColumnLanguage;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radNoOverwrite;
        private System.Windows.Forms.RadioButton radOverwriteEmpty;
        private System.Windows.Forms.RadioButton radOverwrite;
        internal System.Windows.Forms.ToolStripMenuItem tspDeleteItems;
    }
}
