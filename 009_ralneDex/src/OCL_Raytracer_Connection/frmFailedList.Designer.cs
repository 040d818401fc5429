using ralneDex.FX64_Controls;

namespace ralneDex.OCL_Raytracer_Connection
{
    partial class frmFailedList : ralneDex.FX64_Controls.FX64_WindowsForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFailedList));
            this.faceBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lvwFailed = new ralneDex.FX64_Controls.FX64_ListView();
            this.clmFaceType = new System.Windows.Forms.ColumnHeader();
            this.cmdOK = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.chkHighlight = new System.Windows.Forms.CheckBox();
            this.pgParams = new System.Windows.Forms.PropertyGrid();
            this.lvwBoundaries = new ralneDex.FX64_Controls.FX64_ListView();
            this.clmBoundary = new System.Windows.Forms.ColumnHeader();
            this.pgBoundaryParams = new System.Windows.Forms.PropertyGrid();
            this.splSeparator = new System.Windows.Forms.SplitContainer();
            this.cmdCancel = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            this.ctlTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.cmdIgnore = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
            ((System.ComponentModel.ISupportInitialize)(this.faceBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splSeparator)).BeginInit();
            this.splSeparator.Panel1.SuspendLayout();
            this.splSeparator.Panel2.SuspendLayout();
            this.splSeparator.SuspendLayout();
            this.SuspendLayout();
            // 
            // faceBindingSource
            // 
            this.faceBindingSource.DataSource = typeof(GeometryDefinitions.Face);
            // 
            // lvwFailed
            // 
            this.lvwFailed.AllowColumnSorting = true;
            this.lvwFailed.AllowReorder = true;
            this.lvwFailed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwFailed.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmFaceType});
            this.lvwFailed.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.lvwFailed.FullRowSelect = true;
            this.lvwFailed.HideSelection = false;
            this.lvwFailed.LineColor = System.Drawing.Color.Orange;
            this.lvwFailed.Location = new System.Drawing.Point(3, 3);
            this.lvwFailed.Name = "lvwFailed";
            this.lvwFailed.Size = new System.Drawing.Size(462, 241);
            this.lvwFailed.TabIndex = 2;
            this.lvwFailed.UseCompatibleStateImageBehavior = false;
            this.lvwFailed.View = System.Windows.Forms.View.Details;
            this.lvwFailed.SelectedIndexChanged += new System.EventHandler(this.lvwFailed_SelectedIndexChanged);
            // 
            // clmFaceType
            // 
            this.clmFaceType.Text = "Face Type";
            this.clmFaceType.Width = 332;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Font = new System.Drawing.Font("Calibri", 7.2F);
            this.cmdOK.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Image = ((System.Drawing.Image)(resources.GetObject("cmdOK.Image")));
            this.cmdOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdOK.Location = new System.Drawing.Point(592, 519);
            this.cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new System.Drawing.Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 228;
            this.cmdOK.Text = "Approximate";
            this.cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ctlTooltip.SetToolTip(this.cmdOK, "Calculate a facet model (triangle mesh) based on all unsupported geometries and r" +
        "un the simulation using the polygon approximation instead of the analytic geomet" +
        "ry");
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // chkHighlight
            // 
            this.chkHighlight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkHighlight.AutoSize = true;
            this.chkHighlight.BackColor = System.Drawing.SystemColors.Control;
            this.chkHighlight.Checked = true;
            this.chkHighlight.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHighlight.ForeColor = System.Drawing.Color.Black;
            this.chkHighlight.Location = new System.Drawing.Point(15, 524);
            this.chkHighlight.Name = "chkHighlight";
            this.chkHighlight.Size = new System.Drawing.Size(199, 17);
            this.chkHighlight.TabIndex = 229;
            this.chkHighlight.Text = "Highlight Selected Item(s) in Inventor";
            this.chkHighlight.UseVisualStyleBackColor = false;
            // 
            // pgParams
            // 
            this.pgParams.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgParams.Location = new System.Drawing.Point(471, 3);
            this.pgParams.Name = "pgParams";
            this.pgParams.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.pgParams.Size = new System.Drawing.Size(272, 241);
            this.pgParams.TabIndex = 230;
            // 
            // lvwBoundaries
            // 
            this.lvwBoundaries.AllowColumnSorting = true;
            this.lvwBoundaries.AllowReorder = true;
            this.lvwBoundaries.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwBoundaries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmBoundary});
            this.lvwBoundaries.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.lvwBoundaries.FullRowSelect = true;
            this.lvwBoundaries.HideSelection = false;
            this.lvwBoundaries.LineColor = System.Drawing.Color.Orange;
            this.lvwBoundaries.Location = new System.Drawing.Point(3, 3);
            this.lvwBoundaries.Name = "lvwBoundaries";
            this.lvwBoundaries.Size = new System.Drawing.Size(462, 241);
            this.lvwBoundaries.TabIndex = 231;
            this.lvwBoundaries.UseCompatibleStateImageBehavior = false;
            this.lvwBoundaries.View = System.Windows.Forms.View.Details;
            this.lvwBoundaries.SelectedIndexChanged += new System.EventHandler(this.lvwBoundaries_SelectedIndexChanged);
            // 
            // clmBoundary
            // 
            this.clmBoundary.Text = "Boundary Type";
            this.clmBoundary.Width = 337;
            // 
            // pgBoundaryParams
            // 
            this.pgBoundaryParams.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgBoundaryParams.Location = new System.Drawing.Point(471, 3);
            this.pgBoundaryParams.Name = "pgBoundaryParams";
            this.pgBoundaryParams.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.pgBoundaryParams.Size = new System.Drawing.Size(272, 241);
            this.pgBoundaryParams.TabIndex = 232;
            // 
            // splSeparator
            // 
            this.splSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splSeparator.Location = new System.Drawing.Point(12, 12);
            this.splSeparator.Name = "splSeparator";
            this.splSeparator.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splSeparator.Panel1
            // 
            this.splSeparator.Panel1.Controls.Add(this.lvwFailed);
            this.splSeparator.Panel1.Controls.Add(this.pgParams);
            // 
            // splSeparator.Panel2
            // 
            this.splSeparator.Panel2.Controls.Add(this.lvwBoundaries);
            this.splSeparator.Panel2.Controls.Add(this.pgBoundaryParams);
            this.splSeparator.Size = new System.Drawing.Size(746, 499);
            this.splSeparator.SplitterDistance = 247;
            this.splSeparator.TabIndex = 233;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 7.2F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(678, 519);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 234;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdIgnore
            // 
            this.cmdIgnore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdIgnore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdIgnore.Font = new System.Drawing.Font("Calibri", 7.2F);
            this.cmdIgnore.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdIgnore.Image = ((System.Drawing.Image)(resources.GetObject("cmdIgnore.Image")));
            this.cmdIgnore.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdIgnore.Location = new System.Drawing.Point(506, 519);
            this.cmdIgnore.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdIgnore.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdIgnore.Name = "cmdIgnore";
            this.cmdIgnore.Selected = false;
            this.cmdIgnore.Size = new System.Drawing.Size(80, 24);
            this.cmdIgnore.SuppressInventorSelectSetChanges = true;
            this.cmdIgnore.TabIndex = 235;
            this.cmdIgnore.Text = "Ignore";
            this.cmdIgnore.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ctlTooltip.SetToolTip(this.cmdIgnore, "Ignore the failed/unsupported faces. Should only be used if the faces in the list" +
        " are not relevant for the simulation.");
            this.cmdIgnore.Click += new System.EventHandler(this.cmdIgnore_Click);
            // 
            // frmFailedList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(770, 556);
            this.Controls.Add(this.cmdIgnore);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.splSeparator);
            this.Controls.Add(this.chkHighlight);
            this.Controls.Add(this.cmdOK);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmFailedList";
            this.Opacity = 0.9999999999999999D;
            this.Text = "Invalid Faces";
            ((System.ComponentModel.ISupportInitialize)(this.faceBindingSource)).EndInit();
            this.splSeparator.Panel1.ResumeLayout(false);
            this.splSeparator.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splSeparator)).EndInit();
            this.splSeparator.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.BindingSource faceBindingSource;
        private FX64_ListView lvwFailed;
        private System.Windows.Forms.ColumnHeader clmFaceType;
        private FX64_ButtonMiddle cmdOK;
        private System.Windows.Forms.CheckBox chkHighlight;
        private System.Windows.Forms.PropertyGrid pgParams;
        private FX64_ListView lvwBoundaries;
        private System.Windows.Forms.ColumnHeader clmBoundary;
        private System.Windows.Forms.PropertyGrid pgBoundaryParams;
        private System.Windows.Forms.SplitContainer splSeparator;
        private FX64_ButtonMiddle cmdCancel;
        private System.Windows.Forms.ToolTip ctlTooltip;
        private ralneDex.FX64_Controls.FX64_ButtonMiddle cmdIgnore;
    }
}
