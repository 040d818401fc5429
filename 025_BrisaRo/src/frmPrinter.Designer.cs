using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalmeNo;
using System.Drawing.Printing;

namespace BrisaRo
{
    partial class frmPrinter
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrinter));
            this.grpPrinter = new System.Windows.Forms.GroupBox();
            this.cmbPrinter = new System.Windows.Forms.ComboBox();
            this.labPrinterNameCaption = new System.Windows.Forms.Label();
            this.grpPrintFormat = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPrinterFormatHeight = new System.Windows.Forms.TextBox();
            this.txtPrinterFormatWidth = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labDrawingFormatX = new System.Windows.Forms.Label();
            this.labPrinterFormat = new System.Windows.Forms.Label();
            this.labDrawingFormat = new System.Windows.Forms.Label();
            this.txtDrawingFormatHeight = new System.Windows.Forms.TextBox();
            this.txtDrawingFormatWidth = new System.Windows.Forms.TextBox();
            this.labDrawingFormatHeight = new System.Windows.Forms.Label();
            this.labDrawingFormatWidth = new System.Windows.Forms.Label();
            this.lvwDrawingFormats = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.lvwPrinterFormats = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.labInfoMillimeter = new System.Windows.Forms.Label();
            this.grpPaperSource = new System.Windows.Forms.GroupBox();
            this.chkSetByIndex = new System.Windows.Forms.CheckBox();
            this.cmdPapersourceInfo = new System.Windows.Forms.Button();
            this.radCustomPaperSource = new System.Windows.Forms.RadioButton();
            this.radDefaultPaperSource = new System.Windows.Forms.RadioButton();
            this.cmbPaperSource = new System.Windows.Forms.ComboBox();
            this.imageListPrinterConfiguration = new System.Windows.Forms.ImageList(this.components);
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpRotate = new System.Windows.Forms.GroupBox();
            this.lblFileExtension = new System.Windows.Forms.Label();
            this.txtFileExtension = new System.Windows.Forms.TextBox();
            this.chkPrintToFile = new System.Windows.Forms.CheckBox();
            this.chkRemoveLineWeight = new System.Windows.Forms.CheckBox();
            this.chkAllColorsBlack = new System.Windows.Forms.CheckBox();
            this.chkRotate = new System.Windows.Forms.CheckBox();
            this.grpCorrection = new System.Windows.Forms.GroupBox();
            this.chkSwitchWidthAndHeight = new System.Windows.Forms.CheckBox();
            this.grpInvFormat = new System.Windows.Forms.GroupBox();
            this.radPaperFormatCustom = new System.Windows.Forms.RadioButton();
            this.radPaperFormatPredefined = new System.Windows.Forms.RadioButton();
            this.grpScale = new System.Windows.Forms.GroupBox();
            this.txtCustomScaleValue = new System.Windows.Forms.TextBox();
            this.radCustomScale = new System.Windows.Forms.RadioButton();
            this.radBestFit = new System.Windows.Forms.RadioButton();
            this.radModel1to1 = new System.Windows.Forms.RadioButton();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.grpPrinter.SuspendLayout();
            this.grpPrintFormat.SuspendLayout();
            this.grpPaperSource.SuspendLayout();
            this.grpRotate.SuspendLayout();
            this.grpCorrection.SuspendLayout();
            this.grpInvFormat.SuspendLayout();
            this.grpScale.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPrinter
            // 
            this.grpPrinter.BackColor = System.Drawing.Color.Transparent;
            this.grpPrinter.Controls.Add(this.cmbPrinter);
            this.grpPrinter.Controls.Add(this.labPrinterNameCaption);
            this.grpPrinter.Location = new System.Drawing.Point(17, 17);
            this.grpPrinter.Margin = new System.Windows.Forms.Padding(8);
            this.grpPrinter.Name = "grpPrinter";
            this.grpPrinter.Size = new System.Drawing.Size(405, 94);
            this.grpPrinter.TabIndex = 0;
            this.grpPrinter.TabStop = false;
            this.grpPrinter.Text = "Drucker";
            // 
            // cmbPrinter
            // 
            this.cmbPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPrinter.FormattingEnabled = true;
            this.cmbPrinter.Location = new System.Drawing.Point(17, 54);
            this.cmbPrinter.Name = "cmbPrinter";
            this.cmbPrinter.Size = new System.Drawing.Size(365, 23);
            this.cmbPrinter.TabIndex = 5;
            this.cmbPrinter.SelectedIndexChanged += new System.EventHandler(this.cmbPrinters_SelectedIndexChanged);
            // 
            // labPrinterNameCaption
            // 
            this.labPrinterNameCaption.AutoSize = true;
            this.labPrinterNameCaption.Location = new System.Drawing.Point(14, 27);
            this.labPrinterNameCaption.Name = "labPrinterNameCaption";
            this.labPrinterNameCaption.Padding = new System.Windows.Forms.Padding(2);
            this.labPrinterNameCaption.Size = new System.Drawing.Size(46, 19);
            this.labPrinterNameCaption.TabIndex = 0;
            this.labPrinterNameCaption.Text = "Name:";
            // 
            // grpPrintFormat
            // 
            this.grpPrintFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.grpPrintFormat.BackColor = System.Drawing.Color.Transparent;
            this.grpPrintFormat.Controls.Add(this.label4);
            this.grpPrintFormat.Controls.Add(this.label1);
            this.grpPrintFormat.Controls.Add(this.txtPrinterFormatHeight);
            this.grpPrintFormat.Controls.Add(this.txtPrinterFormatWidth);
            this.grpPrintFormat.Controls.Add(this.label2);
            this.grpPrintFormat.Controls.Add(this.label3);
            this.grpPrintFormat.Controls.Add(this.labDrawingFormatX);
            this.grpPrintFormat.Controls.Add(this.labPrinterFormat);
            this.grpPrintFormat.Controls.Add(this.labDrawingFormat);
            this.grpPrintFormat.Controls.Add(this.txtDrawingFormatHeight);
            this.grpPrintFormat.Controls.Add(this.txtDrawingFormatWidth);
            this.grpPrintFormat.Controls.Add(this.labDrawingFormatHeight);
            this.grpPrintFormat.Controls.Add(this.labDrawingFormatWidth);
            this.grpPrintFormat.Controls.Add(this.lvwDrawingFormats);
            this.grpPrintFormat.Controls.Add(this.lvwPrinterFormats);
            this.grpPrintFormat.Location = new System.Drawing.Point(17, 126);
            this.grpPrintFormat.Margin = new System.Windows.Forms.Padding(8);
            this.grpPrintFormat.Name = "grpPrintFormat";
            this.grpPrintFormat.Size = new System.Drawing.Size(405, 420);
            this.grpPrintFormat.TabIndex = 1;
            this.grpPrintFormat.TabStop = false;
            this.grpPrintFormat.Text = "Druck-Formate zuweisen";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(188, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(23, 15);
            this.label4.TabIndex = 22;
            this.label4.Text = ">>";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(290, 376);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(13, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "x";
            // 
            // txtPrinterFormatHeight
            // 
            this.txtPrinterFormatHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtPrinterFormatHeight.BackColor = System.Drawing.Color.White;
            this.txtPrinterFormatHeight.Enabled = false;
            this.txtPrinterFormatHeight.ForeColor = System.Drawing.Color.DimGray;
            this.txtPrinterFormatHeight.Location = new System.Drawing.Point(321, 375);
            this.txtPrinterFormatHeight.MaxLength = 4;
            this.txtPrinterFormatHeight.Name = "txtPrinterFormatHeight";
            this.txtPrinterFormatHeight.Size = new System.Drawing.Size(60, 23);
            this.txtPrinterFormatHeight.TabIndex = 19;
            this.txtPrinterFormatHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPrinterFormatHeight.TextChanged += new System.EventHandler(this.txtPrinterFormatHeight_TextChanged);
            this.txtPrinterFormatHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPrinterFormatHeight_KeyPress);
            // 
            // txtPrinterFormatWidth
            // 
            this.txtPrinterFormatWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtPrinterFormatWidth.BackColor = System.Drawing.Color.White;
            this.txtPrinterFormatWidth.Enabled = false;
            this.txtPrinterFormatWidth.ForeColor = System.Drawing.Color.DimGray;
            this.txtPrinterFormatWidth.Location = new System.Drawing.Point(209, 375);
            this.txtPrinterFormatWidth.MaxLength = 4;
            this.txtPrinterFormatWidth.Name = "txtPrinterFormatWidth";
            this.txtPrinterFormatWidth.Size = new System.Drawing.Size(60, 23);
            this.txtPrinterFormatWidth.TabIndex = 18;
            this.txtPrinterFormatWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPrinterFormatWidth.TextChanged += new System.EventHandler(this.txtPrinterFormatWidth_TextChanged);
            this.txtPrinterFormatWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPrinterFormatWidth_KeyPress);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(334, 355);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(36, 15);
            this.label2.TabIndex = 17;
            this.label2.Text = "Höhe";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(221, 355);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 15);
            this.label3.TabIndex = 16;
            this.label3.Text = "Breite";
            // 
            // labDrawingFormatX
            // 
            this.labDrawingFormatX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labDrawingFormatX.AutoSize = true;
            this.labDrawingFormatX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labDrawingFormatX.Location = new System.Drawing.Point(98, 376);
            this.labDrawingFormatX.Name = "labDrawingFormatX";
            this.labDrawingFormatX.Size = new System.Drawing.Size(13, 13);
            this.labDrawingFormatX.TabIndex = 15;
            this.labDrawingFormatX.Text = "x";
            // 
            // labPrinterFormat
            // 
            this.labPrinterFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labPrinterFormat.Location = new System.Drawing.Point(209, 27);
            this.labPrinterFormat.Name = "labPrinterFormat";
            this.labPrinterFormat.Size = new System.Drawing.Size(172, 13);
            this.labPrinterFormat.TabIndex = 13;
            this.labPrinterFormat.Text = "A4";
            this.labPrinterFormat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labDrawingFormat
            // 
            this.labDrawingFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labDrawingFormat.Location = new System.Drawing.Point(14, 30);
            this.labDrawingFormat.Name = "labDrawingFormat";
            this.labDrawingFormat.Size = new System.Drawing.Size(175, 13);
            this.labDrawingFormat.TabIndex = 12;
            this.labDrawingFormat.Text = "A4";
            this.labDrawingFormat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtDrawingFormatHeight
            // 
            this.txtDrawingFormatHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDrawingFormatHeight.BackColor = System.Drawing.Color.White;
            this.txtDrawingFormatHeight.ForeColor = System.Drawing.Color.DimGray;
            this.txtDrawingFormatHeight.Location = new System.Drawing.Point(130, 375);
            this.txtDrawingFormatHeight.MaxLength = 4;
            this.txtDrawingFormatHeight.Name = "txtDrawingFormatHeight";
            this.txtDrawingFormatHeight.Size = new System.Drawing.Size(60, 23);
            this.txtDrawingFormatHeight.TabIndex = 9;
            this.txtDrawingFormatHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtDrawingFormatWidth
            // 
            this.txtDrawingFormatWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDrawingFormatWidth.BackColor = System.Drawing.Color.White;
            this.txtDrawingFormatWidth.ForeColor = System.Drawing.Color.DimGray;
            this.txtDrawingFormatWidth.Location = new System.Drawing.Point(15, 375);
            this.txtDrawingFormatWidth.MaxLength = 4;
            this.txtDrawingFormatWidth.Name = "txtDrawingFormatWidth";
            this.txtDrawingFormatWidth.Size = new System.Drawing.Size(60, 23);
            this.txtDrawingFormatWidth.TabIndex = 8;
            this.txtDrawingFormatWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labDrawingFormatHeight
            // 
            this.labDrawingFormatHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labDrawingFormatHeight.AutoSize = true;
            this.labDrawingFormatHeight.Location = new System.Drawing.Point(142, 355);
            this.labDrawingFormatHeight.Name = "labDrawingFormatHeight";
            this.labDrawingFormatHeight.Size = new System.Drawing.Size(36, 15);
            this.labDrawingFormatHeight.TabIndex = 7;
            this.labDrawingFormatHeight.Text = "Höhe";
            // 
            // labDrawingFormatWidth
            // 
            this.labDrawingFormatWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labDrawingFormatWidth.AutoSize = true;
            this.labDrawingFormatWidth.Location = new System.Drawing.Point(30, 355);
            this.labDrawingFormatWidth.Name = "labDrawingFormatWidth";
            this.labDrawingFormatWidth.Size = new System.Drawing.Size(37, 15);
            this.labDrawingFormatWidth.TabIndex = 6;
            this.labDrawingFormatWidth.Text = "Breite";
            // 
            // lvwDrawingFormats
            // 
            this.lvwDrawingFormats.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwDrawingFormats.BackColor = System.Drawing.Color.White;
            this.lvwDrawingFormats.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvwDrawingFormats.ForeColor = System.Drawing.Color.DimGray;
            this.lvwDrawingFormats.HideSelection = false;
            this.lvwDrawingFormats.Location = new System.Drawing.Point(18, 50);
            this.lvwDrawingFormats.MultiSelect = false;
            this.lvwDrawingFormats.Name = "lvwDrawingFormats";
            this.lvwDrawingFormats.Size = new System.Drawing.Size(172, 288);
            this.lvwDrawingFormats.TabIndex = 2;
            this.lvwDrawingFormats.UseCompatibleStateImageBehavior = false;
            this.lvwDrawingFormats.View = System.Windows.Forms.View.Details;
            this.lvwDrawingFormats.SelectedIndexChanged += new System.EventHandler(this.lvwDrawingFormats_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Zeichnungsformat";
            this.columnHeader1.Width = 153;
            // 
            // lvwPrinterFormats
            // 
            this.lvwPrinterFormats.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwPrinterFormats.BackColor = System.Drawing.Color.White;
            this.lvwPrinterFormats.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.lvwPrinterFormats.ForeColor = System.Drawing.Color.DimGray;
            this.lvwPrinterFormats.HideSelection = false;
            this.lvwPrinterFormats.Location = new System.Drawing.Point(209, 50);
            this.lvwPrinterFormats.MultiSelect = false;
            this.lvwPrinterFormats.Name = "lvwPrinterFormats";
            this.lvwPrinterFormats.Size = new System.Drawing.Size(172, 288);
            this.lvwPrinterFormats.TabIndex = 1;
            this.lvwPrinterFormats.UseCompatibleStateImageBehavior = false;
            this.lvwPrinterFormats.View = System.Windows.Forms.View.Details;
            this.lvwPrinterFormats.SelectedIndexChanged += new System.EventHandler(this.lvwPrinterFormats_SelectedIndexChanged);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Drucker Format";
            this.columnHeader2.Width = 151;
            // 
            // labInfoMillimeter
            // 
            this.labInfoMillimeter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labInfoMillimeter.AutoSize = true;
            this.labInfoMillimeter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labInfoMillimeter.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labInfoMillimeter.Location = new System.Drawing.Point(14, 570);
            this.labInfoMillimeter.Name = "labInfoMillimeter";
            this.labInfoMillimeter.Size = new System.Drawing.Size(190, 13);
            this.labInfoMillimeter.TabIndex = 21;
            this.labInfoMillimeter.Text = "Alle Maße sind in Millimeter angegeben";
            // 
            // grpPaperSource
            // 
            this.grpPaperSource.BackColor = System.Drawing.Color.Transparent;
            this.grpPaperSource.Controls.Add(this.chkSetByIndex);
            this.grpPaperSource.Controls.Add(this.cmdPapersourceInfo);
            this.grpPaperSource.Controls.Add(this.radCustomPaperSource);
            this.grpPaperSource.Controls.Add(this.radDefaultPaperSource);
            this.grpPaperSource.Controls.Add(this.cmbPaperSource);
            this.grpPaperSource.Location = new System.Drawing.Point(454, 17);
            this.grpPaperSource.Margin = new System.Windows.Forms.Padding(8);
            this.grpPaperSource.Name = "grpPaperSource";
            this.grpPaperSource.Size = new System.Drawing.Size(405, 114);
            this.grpPaperSource.TabIndex = 2;
            this.grpPaperSource.TabStop = false;
            this.grpPaperSource.Text = "Papierzufuhr";
            // 
            // chkSetByIndex
            // 
            this.chkSetByIndex.AutoSize = true;
            this.chkSetByIndex.Enabled = false;
            this.chkSetByIndex.Location = new System.Drawing.Point(151, 87);
            this.chkSetByIndex.Name = "chkSetByIndex";
            this.chkSetByIndex.Size = new System.Drawing.Size(89, 19);
            this.chkSetByIndex.TabIndex = 4;
            this.chkSetByIndex.Text = "Set By Index";
            this.chkSetByIndex.UseVisualStyleBackColor = true;
            // 
            // cmdPapersourceInfo
            // 
            this.cmdPapersourceInfo.Location = new System.Drawing.Point(361, 22);
            this.cmdPapersourceInfo.Name = "cmdPapersourceInfo";
            this.cmdPapersourceInfo.Size = new System.Drawing.Size(25, 23);
            this.cmdPapersourceInfo.TabIndex = 3;
            this.cmdPapersourceInfo.Text = "...";
            this.cmdPapersourceInfo.UseVisualStyleBackColor = true;
            this.cmdPapersourceInfo.Visible = false;
            this.cmdPapersourceInfo.Click += new System.EventHandler(this.cmdPapersourceInfo_Click);
            // 
            // radCustomPaperSource
            // 
            this.radCustomPaperSource.AutoSize = true;
            this.radCustomPaperSource.Location = new System.Drawing.Point(22, 61);
            this.radCustomPaperSource.Name = "radCustomPaperSource";
            this.radCustomPaperSource.Size = new System.Drawing.Size(99, 19);
            this.radCustomPaperSource.TabIndex = 2;
            this.radCustomPaperSource.TabStop = true;
            this.radCustomPaperSource.Text = "Papierschacht";
            this.radCustomPaperSource.UseVisualStyleBackColor = true;
            this.radCustomPaperSource.CheckedChanged += new System.EventHandler(this.radCustomPaperSource_CheckedChanged);
            // 
            // radDefaultPaperSource
            // 
            this.radDefaultPaperSource.AutoSize = true;
            this.radDefaultPaperSource.Checked = true;
            this.radDefaultPaperSource.Location = new System.Drawing.Point(22, 34);
            this.radDefaultPaperSource.Name = "radDefaultPaperSource";
            this.radDefaultPaperSource.Size = new System.Drawing.Size(72, 19);
            this.radDefaultPaperSource.TabIndex = 1;
            this.radDefaultPaperSource.TabStop = true;
            this.radDefaultPaperSource.Text = "Standard";
            this.radDefaultPaperSource.UseVisualStyleBackColor = true;
            this.radDefaultPaperSource.CheckedChanged += new System.EventHandler(this.radCustomPaperSource_CheckedChanged);
            // 
            // cmbPaperSource
            // 
            this.cmbPaperSource.BackColor = System.Drawing.Color.White;
            this.cmbPaperSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPaperSource.Enabled = false;
            this.cmbPaperSource.ForeColor = System.Drawing.Color.DimGray;
            this.cmbPaperSource.FormattingEnabled = true;
            this.cmbPaperSource.Location = new System.Drawing.Point(151, 58);
            this.cmbPaperSource.Name = "cmbPaperSource";
            this.cmbPaperSource.Size = new System.Drawing.Size(235, 23);
            this.cmbPaperSource.TabIndex = 0;
            // 
            // imageListPrinterConfiguration
            // 
            this.imageListPrinterConfiguration.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPrinterConfiguration.ImageStream")));
            this.imageListPrinterConfiguration.TransparentColor = System.Drawing.Color.Magenta;
            this.imageListPrinterConfiguration.Images.SetKeyName(0, "Add.bmp");
            this.imageListPrinterConfiguration.Images.SetKeyName(1, "Dell.bmp");
            this.imageListPrinterConfiguration.Images.SetKeyName(2, "Open.bmp");
            this.imageListPrinterConfiguration.Images.SetKeyName(3, "Save.bmp");
            this.imageListPrinterConfiguration.Images.SetKeyName(4, "Settings.bmp");
            this.imageListPrinterConfiguration.Images.SetKeyName(5, "Refresh.bmp");
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdClose.Location = new System.Drawing.Point(755, 565);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(100, 24);
            this.cmdClose.TabIndex = 7;
            this.cmdClose.Text = "Schließen";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Location = new System.Drawing.Point(650, 565);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(100, 24);
            this.cmdOK.TabIndex = 8;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdApply_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 20000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.OwnerDraw = true;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // grpRotate
            // 
            this.grpRotate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpRotate.BackColor = System.Drawing.Color.Transparent;
            this.grpRotate.Controls.Add(this.lblFileExtension);
            this.grpRotate.Controls.Add(this.txtFileExtension);
            this.grpRotate.Controls.Add(this.chkPrintToFile);
            this.grpRotate.Controls.Add(this.chkRemoveLineWeight);
            this.grpRotate.Controls.Add(this.chkAllColorsBlack);
            this.grpRotate.Controls.Add(this.chkRotate);
            this.grpRotate.Location = new System.Drawing.Point(454, 237);
            this.grpRotate.Margin = new System.Windows.Forms.Padding(8);
            this.grpRotate.Name = "grpRotate";
            this.grpRotate.Size = new System.Drawing.Size(405, 128);
            this.grpRotate.TabIndex = 9;
            this.grpRotate.TabStop = false;
            this.grpRotate.Text = "Sonstiges";
            // 
            // lblFileExtension
            // 
            this.lblFileExtension.AutoSize = true;
            this.lblFileExtension.Enabled = false;
            this.lblFileExtension.Location = new System.Drawing.Point(206, 92);
            this.lblFileExtension.Name = "lblFileExtension";
            this.lblFileExtension.Size = new System.Drawing.Size(78, 15);
            this.lblFileExtension.TabIndex = 13;
            this.lblFileExtension.Text = "Dateiendung:";
            // 
            // txtFileExtension
            // 
            this.txtFileExtension.BackColor = System.Drawing.Color.White;
            this.txtFileExtension.Enabled = false;
            this.txtFileExtension.ForeColor = System.Drawing.Color.DimGray;
            this.txtFileExtension.Location = new System.Drawing.Point(302, 90);
            this.txtFileExtension.Name = "txtFileExtension";
            this.txtFileExtension.Size = new System.Drawing.Size(47, 23);
            this.txtFileExtension.TabIndex = 12;
            this.txtFileExtension.Text = ".ps";
            // 
            // chkPrintToFile
            // 
            this.chkPrintToFile.AutoSize = true;
            this.chkPrintToFile.Location = new System.Drawing.Point(22, 91);
            this.chkPrintToFile.Margin = new System.Windows.Forms.Padding(5);
            this.chkPrintToFile.Name = "chkPrintToFile";
            this.chkPrintToFile.Size = new System.Drawing.Size(112, 19);
            this.chkPrintToFile.TabIndex = 11;
            this.chkPrintToFile.Text = "In Datei drucken";
            this.chkPrintToFile.UseVisualStyleBackColor = true;
            this.chkPrintToFile.CheckedChanged += new System.EventHandler(this.chkPrintToFile_CheckedChanged);
            // 
            // chkRemoveLineWeight
            // 
            this.chkRemoveLineWeight.AutoSize = true;
            this.chkRemoveLineWeight.Location = new System.Drawing.Point(22, 62);
            this.chkRemoveLineWeight.Margin = new System.Windows.Forms.Padding(5);
            this.chkRemoveLineWeight.Name = "chkRemoveLineWeight";
            this.chkRemoveLineWeight.Size = new System.Drawing.Size(175, 19);
            this.chkRemoveLineWeight.TabIndex = 10;
            this.chkRemoveLineWeight.Text = "Objektlinienstärke entfernen";
            this.chkRemoveLineWeight.UseVisualStyleBackColor = true;
            // 
            // chkAllColorsBlack
            // 
            this.chkAllColorsBlack.AutoSize = true;
            this.chkAllColorsBlack.Location = new System.Drawing.Point(210, 34);
            this.chkAllColorsBlack.Margin = new System.Windows.Forms.Padding(5);
            this.chkAllColorsBlack.Name = "chkAllColorsBlack";
            this.chkAllColorsBlack.Size = new System.Drawing.Size(148, 19);
            this.chkAllColorsBlack.TabIndex = 9;
            this.chkAllColorsBlack.Text = "Alle Farben als Schwarz";
            this.chkAllColorsBlack.UseVisualStyleBackColor = true;
            // 
            // chkRotate
            // 
            this.chkRotate.AutoSize = true;
            this.chkRotate.Location = new System.Drawing.Point(22, 34);
            this.chkRotate.Margin = new System.Windows.Forms.Padding(5);
            this.chkRotate.Name = "chkRotate";
            this.chkRotate.Size = new System.Drawing.Size(105, 19);
            this.chkRotate.TabIndex = 6;
            this.chkRotate.Text = "Um 90° drehen";
            this.chkRotate.UseVisualStyleBackColor = true;
            // 
            // grpCorrection
            // 
            this.grpCorrection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpCorrection.Controls.Add(this.chkSwitchWidthAndHeight);
            this.grpCorrection.Location = new System.Drawing.Point(454, 371);
            this.grpCorrection.Margin = new System.Windows.Forms.Padding(8);
            this.grpCorrection.Name = "grpCorrection";
            this.grpCorrection.Size = new System.Drawing.Size(405, 68);
            this.grpCorrection.TabIndex = 12;
            this.grpCorrection.TabStop = false;
            this.grpCorrection.Text = "Korrektur";
            // 
            // chkSwitchWidthAndHeight
            // 
            this.chkSwitchWidthAndHeight.AutoSize = true;
            this.chkSwitchWidthAndHeight.Location = new System.Drawing.Point(22, 34);
            this.chkSwitchWidthAndHeight.Margin = new System.Windows.Forms.Padding(5);
            this.chkSwitchWidthAndHeight.Name = "chkSwitchWidthAndHeight";
            this.chkSwitchWidthAndHeight.Size = new System.Drawing.Size(166, 19);
            this.chkSwitchWidthAndHeight.TabIndex = 12;
            this.chkSwitchWidthAndHeight.Text = "Länge und Breite tauschen";
            this.chkSwitchWidthAndHeight.UseVisualStyleBackColor = true;
            // 
            // grpInvFormat
            // 
            this.grpInvFormat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpInvFormat.Controls.Add(this.radPaperFormatCustom);
            this.grpInvFormat.Controls.Add(this.radPaperFormatPredefined);
            this.grpInvFormat.Location = new System.Drawing.Point(454, 444);
            this.grpInvFormat.Margin = new System.Windows.Forms.Padding(8);
            this.grpInvFormat.Name = "grpInvFormat";
            this.grpInvFormat.Size = new System.Drawing.Size(405, 102);
            this.grpInvFormat.TabIndex = 18;
            this.grpInvFormat.TabStop = false;
            this.grpInvFormat.Text = "Inventor Papierformate";
            // 
            // radPaperFormatCustom
            // 
            this.radPaperFormatCustom.AutoSize = true;
            this.radPaperFormatCustom.Location = new System.Drawing.Point(22, 62);
            this.radPaperFormatCustom.Margin = new System.Windows.Forms.Padding(5);
            this.radPaperFormatCustom.Name = "radPaperFormatCustom";
            this.radPaperFormatCustom.Size = new System.Drawing.Size(281, 19);
            this.radPaperFormatCustom.TabIndex = 27;
            this.radPaperFormatCustom.Text = "Papierformate vom Programm generieren lassen";
            this.radPaperFormatCustom.UseVisualStyleBackColor = true;
            // 
            // radPaperFormatPredefined
            // 
            this.radPaperFormatPredefined.AutoSize = true;
            this.radPaperFormatPredefined.Checked = true;
            this.radPaperFormatPredefined.Location = new System.Drawing.Point(22, 34);
            this.radPaperFormatPredefined.Margin = new System.Windows.Forms.Padding(5);
            this.radPaperFormatPredefined.Name = "radPaperFormatPredefined";
            this.radPaperFormatPredefined.Size = new System.Drawing.Size(216, 19);
            this.radPaperFormatPredefined.TabIndex = 26;
            this.radPaperFormatPredefined.TabStop = true;
            this.radPaperFormatPredefined.Text = "vordefinierte Konstanten verwenden";
            this.radPaperFormatPredefined.UseVisualStyleBackColor = true;
            // 
            // grpScale
            // 
            this.grpScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpScale.BackColor = System.Drawing.Color.Transparent;
            this.grpScale.Controls.Add(this.txtCustomScaleValue);
            this.grpScale.Controls.Add(this.radCustomScale);
            this.grpScale.Controls.Add(this.radBestFit);
            this.grpScale.Controls.Add(this.radModel1to1);
            this.grpScale.Location = new System.Drawing.Point(454, 137);
            this.grpScale.Margin = new System.Windows.Forms.Padding(8);
            this.grpScale.Name = "grpScale";
            this.grpScale.Size = new System.Drawing.Size(405, 94);
            this.grpScale.TabIndex = 10;
            this.grpScale.TabStop = false;
            this.grpScale.Text = "Maßstab";
            // 
            // txtCustomScaleValue
            // 
            this.txtCustomScaleValue.BackColor = System.Drawing.Color.White;
            this.txtCustomScaleValue.Enabled = false;
            this.txtCustomScaleValue.ForeColor = System.Drawing.Color.DimGray;
            this.txtCustomScaleValue.Location = new System.Drawing.Point(339, 33);
            this.txtCustomScaleValue.MaxLength = 5;
            this.txtCustomScaleValue.Name = "txtCustomScaleValue";
            this.txtCustomScaleValue.Size = new System.Drawing.Size(47, 23);
            this.txtCustomScaleValue.TabIndex = 16;
            this.txtCustomScaleValue.Text = "1";
            this.txtCustomScaleValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCustomScaleValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCustomScaleValue_KeyPress);
            // 
            // radCustomScale
            // 
            this.radCustomScale.AutoSize = true;
            this.radCustomScale.Location = new System.Drawing.Point(210, 34);
            this.radCustomScale.Name = "radCustomScale";
            this.radCustomScale.Size = new System.Drawing.Size(115, 19);
            this.radCustomScale.TabIndex = 14;
            this.radCustomScale.Text = "Benutzerdefiniert";
            this.radCustomScale.UseVisualStyleBackColor = true;
            this.radCustomScale.CheckedChanged += new System.EventHandler(this.radCustomScale_CheckedChanged);
            // 
            // radBestFit
            // 
            this.radBestFit.AutoSize = true;
            this.radBestFit.Checked = true;
            this.radBestFit.Location = new System.Drawing.Point(22, 61);
            this.radBestFit.Name = "radBestFit";
            this.radBestFit.Size = new System.Drawing.Size(115, 19);
            this.radBestFit.TabIndex = 13;
            this.radBestFit.TabStop = true;
            this.radBestFit.Text = "Beste Anpassung";
            this.radBestFit.UseVisualStyleBackColor = true;
            // 
            // radModel1to1
            // 
            this.radModel1to1.AutoSize = true;
            this.radModel1to1.Location = new System.Drawing.Point(22, 34);
            this.radModel1to1.Name = "radModel1to1";
            this.radModel1to1.Size = new System.Drawing.Size(80, 19);
            this.radModel1to1.TabIndex = 12;
            this.radModel1to1.Text = "Modell 1:1";
            this.radModel1to1.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // frmPrinter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(875, 602);
            this.Controls.Add(this.grpCorrection);
            this.Controls.Add(this.labInfoMillimeter);
            this.Controls.Add(this.grpInvFormat);
            this.Controls.Add(this.grpScale);
            this.Controls.Add(this.grpRotate);
            this.Controls.Add(this.grpPaperSource);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.grpPrintFormat);
            this.Controls.Add(this.grpPrinter);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPrinter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Drucker hinzufügen";
            this.Load += new System.EventHandler(this.frmPrinter_Load);
            this.grpPrinter.ResumeLayout(false);
            this.grpPrinter.PerformLayout();
            this.grpPrintFormat.ResumeLayout(false);
            this.grpPrintFormat.PerformLayout();
            this.grpPaperSource.ResumeLayout(false);
            this.grpPaperSource.PerformLayout();
            this.grpRotate.ResumeLayout(false);
            this.grpRotate.PerformLayout();
            this.grpCorrection.ResumeLayout(false);
            this.grpCorrection.PerformLayout();
            this.grpInvFormat.ResumeLayout(false);
            this.grpInvFormat.PerformLayout();
            this.grpScale.ResumeLayout(false);
            this.grpScale.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GroupBox grpPrinter;
        private Label labPrinterNameCaption;
        private ComboBox cmbPrinter;
        private GroupBox grpPrintFormat;
        private GroupBox grpPaperSource;
        private ComboBox cmbPaperSource;
        private Button cmdClose;
        private Button cmdOK;
        private RadioButton radCustomPaperSource;
        private RadioButton radDefaultPaperSource;
        private ToolTip toolTip1;
        private GroupBox grpRotate;
        private CheckBox chkRotate;
        private ImageList imageListPrinterConfiguration;
        private CheckBox chkAllColorsBlack;
        private GroupBox grpScale;
        private RadioButton radCustomScale;
        private RadioButton radBestFit;
        private RadioButton radModel1to1;
        private CheckBox chkRemoveLineWeight;
        private TextBox txtCustomScaleValue;
        private ListView lvwPrinterFormats;
        private ColumnHeader columnHeader2;
        private ListView lvwDrawingFormats;
        private ColumnHeader columnHeader1;
        private TextBox txtDrawingFormatHeight;
        private TextBox txtDrawingFormatWidth;
        private Label labDrawingFormatHeight;
        private Label labDrawingFormatWidth;
        private Label labDrawingFormatX;
        private Label labPrinterFormat;
        private Label labDrawingFormat;
        private Label label1;
        private TextBox txtPrinterFormatHeight;
        private TextBox txtPrinterFormatWidth;
        private Label label2;
        private Label label3;
        private Label labInfoMillimeter;
        private FolderBrowserDialog folderBrowserDialog1;
        private System.Drawing.Printing.PrinterSettings oPrinterSettings = new System.Drawing.Printing.PrinterSettings();
        private RalmeNo.Printer _newPrinter = new RalmeNo.Printer();
        private ListViewItem _currentListViewItem = null;
        private CheckBox chkSwitchWidthAndHeight;
        private GroupBox grpCorrection;
        private ImageList imageList1;
        private GroupBox grpInvFormat;
        private RadioButton radPaperFormatCustom;
        private RadioButton radPaperFormatPredefined;
        private Label lblFileExtension;
        private TextBox txtFileExtension;
        private CheckBox chkPrintToFile;
        private Label label4;
        private Button cmdPapersourceInfo;
        private CheckBox chkSetByIndex;
    }
}
