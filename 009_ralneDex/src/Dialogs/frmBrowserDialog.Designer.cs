using ralneDex.Classes;
using ralneDex.TORDARIX_Controls;

namespace ralneDex.Dialogs
{
	partial class frmBrowserDialog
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBrowserDialog));
			this.ctxRayToPart = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tspRayToPart = new System.Windows.Forms.ToolStripMenuItem();
			this.tspImportAttributes = new System.Windows.Forms.ToolStripMenuItem();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.ctlSimulationSettings = new TORDARIX_SimulationSettings();
			this.cmdShowHide = new System.Windows.Forms.Button();
			this.trvContentList = new TORDARIX_TreeView();
			this.cmdClean = new TORDARIX_ButtonMiddle();
			this.cmdStart = new TORDARIX_ButtonMiddle();
			this.prgSimulation = new TORDARIX_SmoothProgressBar();
			this.lblStatus = new System.Windows.Forms.Label();
			this.cmdSaveRaysAsPart = new TORDARIX_ButtonMiddle();
			this.ctlTooltipProvider = new System.Windows.Forms.ToolTip(this.components);
			this.cmdToggleBrowser = new TORDARIX_ButtonMiddle();
			this.ctxRayToPart.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctxRayToPart
			// 
			this.ctxRayToPart.BackColor = System.Drawing.Color.Transparent;
			this.ctxRayToPart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ctxRayToPart.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctxRayToPart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspRayToPart,
            this.tspImportAttributes});
			this.ctxRayToPart.Name = "ctxCoatingGroupCommands";
			this.ctxRayToPart.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.ctxRayToPart.Size = new System.Drawing.Size(158, 48);
			// 
			// tspRayToPart
			// 
			this.tspRayToPart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tspRayToPart.ForeColor = System.Drawing.SystemColors.Control;
			this.tspRayToPart.Name = "tspRayToPart";
			this.tspRayToPart.Size = new System.Drawing.Size(157, 22);
			this.tspRayToPart.Text = "Rays to Part";
			this.tspRayToPart.Click += new System.EventHandler(this.tspRayToPart_Click);
			// 
			// tspImportAttributes
			// 
			this.tspImportAttributes.Name = "tspImportAttributes";
			this.tspImportAttributes.Size = new System.Drawing.Size(157, 22);
			this.tspImportAttributes.Text = "Import  Attributes";
			this.tspImportAttributes.Click += new System.EventHandler(this.tspImportAttributes_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ctlSimulationSettings
			// 
			this.ctlSimulationSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ctlSimulationSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(68)))), ((int)(((byte)(83)))));
			this.ctlSimulationSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
			this.ctlSimulationSettings.Location = new System.Drawing.Point(16, 424);
			this.ctlSimulationSettings.Name = "ctlSimulationSettings";
			this.ctlSimulationSettings.Size = new System.Drawing.Size(400, 44);
			this.ctlSimulationSettings.TabIndex = 0;
			// 
			// cmdShowHide
			// 
			this.cmdShowHide.FlatAppearance.BorderSize = 0;
			this.cmdShowHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdShowHide.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdShowHide.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.cmdShowHide.Location = new System.Drawing.Point(270, 9);
			this.cmdShowHide.Name = "cmdShowHide";
			this.cmdShowHide.Size = new System.Drawing.Size(25, 25);
			this.cmdShowHide.TabIndex = 196;
			this.cmdShowHide.UseVisualStyleBackColor = true;
			this.cmdShowHide.Visible = false;
			this.cmdShowHide.Click += new System.EventHandler(this.cmdShowHide_Click);
			// 
			// trvContentList
			// 
			this.trvContentList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.trvContentList.AutoScroll = true;
			this.trvContentList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(68)))), ((int)(((byte)(83)))));
			this.trvContentList.ContextMenuStrip = this.ctxRayToPart;
			this.trvContentList.Data = null;
			this.trvContentList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
			this.trvContentList.Location = new System.Drawing.Point(16, 40);
			this.trvContentList.Name = "trvContentList";
			this.trvContentList.Size = new System.Drawing.Size(400, 376);
			this.trvContentList.TabIndex = 0;
			// 
			// cmdClean
			// 
			this.cmdClean.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdClean.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.cmdClean.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdClean.Image = ((System.Drawing.Image)(resources.GetObject("cmdClean.Image")));
			this.cmdClean.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.cmdClean.Location = new System.Drawing.Point(180, 8);
			this.cmdClean.MaximumSize = new System.Drawing.Size(80, 24);
			this.cmdClean.MinimumSize = new System.Drawing.Size(80, 24);
			this.cmdClean.Name = "cmdClean";
			this.cmdClean.Selected = false;
			this.cmdClean.Size = new System.Drawing.Size(80, 24);
			this.cmdClean.SuppressInventorSelectSetChanges = true;
			this.cmdClean.TabIndex = 98;
			this.cmdClean.Text = "Clean";
			this.cmdClean.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ctlTooltipProvider.SetToolTip(this.cmdClean, "Delete the visible rays in the model");
			this.cmdClean.Click += new System.EventHandler(this.cmdClean_Click);
			// 
			// cmdStart
			// 
			this.cmdStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdStart.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.cmdStart.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdStart.Image = ((System.Drawing.Image)(resources.GetObject("cmdStart.Image")));
			this.cmdStart.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.cmdStart.Location = new System.Drawing.Point(94, 8);
			this.cmdStart.MaximumSize = new System.Drawing.Size(80, 24);
			this.cmdStart.MinimumSize = new System.Drawing.Size(80, 24);
			this.cmdStart.Name = "cmdStart";
			this.cmdStart.Selected = false;
			this.cmdStart.Size = new System.Drawing.Size(80, 24);
			this.cmdStart.SuppressInventorSelectSetChanges = true;
			this.cmdStart.TabIndex = 99;
			this.cmdStart.Text = "Start";
			this.cmdStart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ctlTooltipProvider.SetToolTip(this.cmdStart, "Start a new simulation");
			this.cmdStart.Click += new System.EventHandler(this.cmdStart_Click);
			// 
			// prgSimulation
			// 
			this.prgSimulation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.prgSimulation.BackColor = System.Drawing.Color.Black;
			this.prgSimulation.DisplayText = "";
			this.prgSimulation.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.prgSimulation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.prgSimulation.InnerGradientColor = System.Drawing.Color.Silver;
			this.prgSimulation.Location = new System.Drawing.Point(16, 473);
			this.prgSimulation.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.prgSimulation.Maximum = 100;
			this.prgSimulation.Minimum = 0;
			this.prgSimulation.Name = "prgSimulation";
			this.prgSimulation.OuterGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.prgSimulation.ProgressInnerGradientColor = System.Drawing.Color.DarkGray;
			this.prgSimulation.ProgressOuterGradientColor = System.Drawing.Color.LightGray;
			this.prgSimulation.Size = new System.Drawing.Size(400, 16);
			this.prgSimulation.TabIndex = 298;
			this.prgSimulation.Value = 25;
			this.prgSimulation.Visible = false;
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.lblStatus.AutoSize = true;
			this.lblStatus.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.lblStatus.Location = new System.Drawing.Point(13, 473);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(37, 13);
			this.lblStatus.TabIndex = 299;
			this.lblStatus.Text = "Status";
			// 
			// cmdSaveRaysAsPart
			// 
			this.cmdSaveRaysAsPart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdSaveRaysAsPart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdSaveRaysAsPart.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.cmdSaveRaysAsPart.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdSaveRaysAsPart.Image = ((System.Drawing.Image)(resources.GetObject("cmdSaveRaysAsPart.Image")));
			this.cmdSaveRaysAsPart.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.cmdSaveRaysAsPart.Location = new System.Drawing.Point(572, 440);
			this.cmdSaveRaysAsPart.MaximumSize = new System.Drawing.Size(80, 24);
			this.cmdSaveRaysAsPart.MinimumSize = new System.Drawing.Size(80, 24);
			this.cmdSaveRaysAsPart.Name = "cmdSaveRaysAsPart";
			this.cmdSaveRaysAsPart.Selected = false;
			this.cmdSaveRaysAsPart.Size = new System.Drawing.Size(80, 24);
			this.cmdSaveRaysAsPart.SuppressInventorSelectSetChanges = true;
			this.cmdSaveRaysAsPart.TabIndex = 300;
			this.cmdSaveRaysAsPart.Text = "Rays As Part";
			this.cmdSaveRaysAsPart.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cmdSaveRaysAsPart.Visible = false;
			this.cmdSaveRaysAsPart.Click += new System.EventHandler(this.tordaRix_ButtonMiddle1_Click);
			// 
			// cmdToggleBrowser
			// 
			this.cmdToggleBrowser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdToggleBrowser.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.cmdToggleBrowser.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdToggleBrowser.Image = ((System.Drawing.Image)(resources.GetObject("cmdToggleBrowser.Image")));
			this.cmdToggleBrowser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.cmdToggleBrowser.Location = new System.Drawing.Point(8, 8);
			this.cmdToggleBrowser.MaximumSize = new System.Drawing.Size(80, 24);
			this.cmdToggleBrowser.MinimumSize = new System.Drawing.Size(80, 24);
			this.cmdToggleBrowser.Name = "cmdToggleBrowser";
			this.cmdToggleBrowser.Selected = false;
			this.cmdToggleBrowser.Size = new System.Drawing.Size(80, 24);
			this.cmdToggleBrowser.SuppressInventorSelectSetChanges = true;
			this.cmdToggleBrowser.TabIndex = 302;
			this.cmdToggleBrowser.Text = "Compact";
			this.cmdToggleBrowser.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ctlTooltipProvider.SetToolTip(this.cmdToggleBrowser, "Delete the visible rays in the model");
			this.cmdToggleBrowser.Click += new System.EventHandler(this.cmdToggleBrowser_Click);
			// 
			// frmBrowserDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
			this.ClientSize = new System.Drawing.Size(436, 495);
			this.Controls.Add(this.cmdToggleBrowser);
			this.Controls.Add(this.cmdSaveRaysAsPart);
			this.Controls.Add(this.prgSimulation);
			this.Controls.Add(this.ctlSimulationSettings);
			this.Controls.Add(this.cmdShowHide);
			this.Controls.Add(this.trvContentList);
			this.Controls.Add(this.cmdClean);
			this.Controls.Add(this.cmdStart);
			this.Controls.Add(this.lblStatus);
			this.DoubleBuffered = true;
			this.ForeColor = System.Drawing.SystemColors.Control;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MinimumSize = new System.Drawing.Size(452, 534);
			this.Name = "frmBrowserDialog";
			this.Opacity = 0.9999999999999999D;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "LambdaSpect Browser";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMainDialog_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMainDialog_FormClosed);
			this.DoubleClick += new System.EventHandler(this.frmMainDialog_DoubleClick);
			this.ctxRayToPart.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		public TORDARIX_ButtonMiddle cmdClean;
		private TORDARIX_ButtonMiddle cmdStart;
		public TORDARIX_TreeView trvContentList;
		private System.Windows.Forms.ContextMenuStrip ctxRayToPart;
		private System.Windows.Forms.ToolStripMenuItem tspRayToPart;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button cmdShowHide;
		internal TORDARIX_SimulationSettings ctlSimulationSettings;
		internal TORDARIX_SmoothProgressBar prgSimulation;
		internal System.Windows.Forms.Label lblStatus;
		public TORDARIX_ButtonMiddle cmdSaveRaysAsPart;
		private System.Windows.Forms.ToolStripMenuItem tspImportAttributes;
		private System.Windows.Forms.ToolTip ctlTooltipProvider;
		public TORDARIX_ButtonMiddle cmdToggleBrowser;
	}
}
