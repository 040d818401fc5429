namespace ImageViewer
{
    partial class frmImageViewer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing) tmr.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImageViewer));
            this.txtFps = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.picViewer = new System.Windows.Forms.PictureBox();
            this.lblCompileAVI = new System.Windows.Forms.Label();
            this.lblOpen = new System.Windows.Forms.Label();
            this.lblPlay = new System.Windows.Forms.Label();
            this.lblNext = new System.Windows.Forms.Label();
            this.lblPrev = new System.Windows.Forms.Label();
            this.lblPause = new System.Windows.Forms.Label();
            this.pnlThumbnails = new System.Windows.Forms.Panel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.cmdAppend = new System.Windows.Forms.Button();
            this.sliFrames = new ralneDex.Controls.Slider.FX64_Slider();
            ((System.ComponentModel.ISupportInitialize)(this.picViewer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtFps
            // 
            this.txtFps.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.txtFps.Location = new System.Drawing.Point(1243, 755);
            this.txtFps.Name = "txtFps";
            this.txtFps.Size = new System.Drawing.Size(40, 20);
            this.txtFps.TabIndex = 8;
            this.txtFps.Text = "30";
            this.txtFps.Visible = false;
            this.txtFps.TextChanged += new System.EventHandler(this.txtFps_TextChanged);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1216, 758);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(21, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "fps";
            this.label1.Visible = false;
            // 
            // picViewer
            // 
            this.picViewer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.picViewer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picViewer.Location = new System.Drawing.Point(3, 3);
            this.picViewer.Name = "picViewer";
            this.picViewer.Size = new System.Drawing.Size(1280, 720);
            this.picViewer.TabIndex = 0;
            this.picViewer.TabStop = false;
            this.picViewer.Resize += new System.EventHandler(this.picViewer_Resize);
            // 
            // lblCompileAVI
            // 
            this.lblCompileAVI.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblCompileAVI.Image = global::ImageViewer.Properties.Resources.Movie;
            this.lblCompileAVI.Location = new System.Drawing.Point(177, 755);
            this.lblCompileAVI.Name = "lblCompileAVI";
            this.lblCompileAVI.Size = new System.Drawing.Size(32, 32);
            this.lblCompileAVI.TabIndex = 10;
            this.lblCompileAVI.Click += new System.EventHandler(this.lblCompileAVI_Click);
            // 
            // lblOpen
            // 
            this.lblOpen.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblOpen.Image = global::ImageViewer.Properties.Resources.Folder2;
            this.lblOpen.Location = new System.Drawing.Point(9, 755);
            this.lblOpen.Name = "lblOpen";
            this.lblOpen.Size = new System.Drawing.Size(32, 32);
            this.lblOpen.TabIndex = 9;
            this.lblOpen.Click += new System.EventHandler(this.lblOpen_Click);
            // 
            // lblPlay
            // 
            this.lblPlay.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblPlay.Image = global::ImageViewer.Properties.Resources.Player_Play;
            this.lblPlay.Location = new System.Drawing.Point(47, 755);
            this.lblPlay.Name = "lblPlay";
            this.lblPlay.Size = new System.Drawing.Size(32, 32);
            this.lblPlay.TabIndex = 5;
            this.lblPlay.Click += new System.EventHandler(this.lblPlay_Click);
            // 
            // lblNext
            // 
            this.lblNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblNext.Image = global::ImageViewer.Properties.Resources.Player_Next;
            this.lblNext.Location = new System.Drawing.Point(123, 755);
            this.lblNext.Name = "lblNext";
            this.lblNext.Size = new System.Drawing.Size(32, 32);
            this.lblNext.TabIndex = 3;
            this.lblNext.Click += new System.EventHandler(this.lblNext_Click);
            // 
            // lblPrev
            // 
            this.lblPrev.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblPrev.Image = global::ImageViewer.Properties.Resources.Player_Previous;
            this.lblPrev.Location = new System.Drawing.Point(85, 755);
            this.lblPrev.Name = "lblPrev";
            this.lblPrev.Size = new System.Drawing.Size(32, 32);
            this.lblPrev.TabIndex = 4;
            this.lblPrev.Click += new System.EventHandler(this.lblPrev_Click);
            // 
            // lblPause
            // 
            this.lblPause.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblPause.Image = global::ImageViewer.Properties.Resources.Player_Pause;
            this.lblPause.Location = new System.Drawing.Point(47, 755);
            this.lblPause.Name = "lblPause";
            this.lblPause.Size = new System.Drawing.Size(32, 32);
            this.lblPause.TabIndex = 6;
            this.lblPause.Click += new System.EventHandler(this.lblPause_Click);
            // 
            // pnlThumbnails
            // 
            this.pnlThumbnails.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlThumbnails.AutoScroll = true;
            this.pnlThumbnails.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlThumbnails.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlThumbnails.Location = new System.Drawing.Point(3, 3);
            this.pnlThumbnails.Name = "pnlThumbnails";
            this.pnlThumbnails.Size = new System.Drawing.Size(1280, 148);
            this.pnlThumbnails.TabIndex = 11;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer.Panel1.BackColor = System.Drawing.Color.Gainsboro;
            this.splitContainer.Panel1.Controls.Add(this.cmdAppend);
            this.splitContainer.Panel1.Controls.Add(this.picViewer);
            this.splitContainer.Panel1.Controls.Add(this.lblNext);
            this.splitContainer.Panel1.Controls.Add(this.lblPause);
            this.splitContainer.Panel1.Controls.Add(this.lblPlay);
            this.splitContainer.Panel1.Controls.Add(this.lblCompileAVI);
            this.splitContainer.Panel1.Controls.Add(this.label1);
            this.splitContainer.Panel1.Controls.Add(this.lblPrev);
            this.splitContainer.Panel1.Controls.Add(this.lblOpen);
            this.splitContainer.Panel1.Controls.Add(this.sliFrames);
            this.splitContainer.Panel1.Controls.Add(this.txtFps);
            this.splitContainer.Panel2.Controls.Add(this.pnlThumbnails);
            this.splitContainer.Panel2MinSize = 0;
            this.splitContainer.Size = new System.Drawing.Size(1286, 956);
            this.splitContainer.SplitterDistance = 798;
            this.splitContainer.TabIndex = 12;
            this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
            // 
            // cmdAppend
            // 
            this.cmdAppend.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cmdAppend.Location = new System.Drawing.Point(228, 758);
            this.cmdAppend.Name = "cmdAppend";
            this.cmdAppend.Size = new System.Drawing.Size(152, 23);
            this.cmdAppend.TabIndex = 11;
            this.cmdAppend.Text = "Append Reverse Images";
            this.cmdAppend.UseVisualStyleBackColor = true;
            this.cmdAppend.Click += new System.EventHandler(this.cmdAppend_Click);
            // 
            // sliFrames
            // 
            this.sliFrames.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.sliFrames.BackColor = System.Drawing.Color.Transparent;
            this.sliFrames.BarInnerColor = System.Drawing.Color.Silver;
            this.sliFrames.BarOuterColor = System.Drawing.Color.FromArgb(53, 57, 58);
            this.sliFrames.BarPenColor = System.Drawing.Color.Transparent;
            this.sliFrames.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.sliFrames.DrawFocusRectangle = false;
            this.sliFrames.DrawSemitransparentThumb = false;
            this.sliFrames.ElapsedOuterColor = System.Drawing.Color.FromArgb(53, 56, 57);
            this.sliFrames.ForeColor = System.Drawing.Color.Transparent;
            this.sliFrames.LargeChange = 5u;
            this.sliFrames.Location = new System.Drawing.Point(3, 729);
            this.sliFrames.MouseEffects = false;
            this.sliFrames.Name = "sliFrames";
            this.sliFrames.Size = new System.Drawing.Size(1280, 23);
            this.sliFrames.SmallChange = 1u;
            this.sliFrames.TabIndex = 2;
            this.sliFrames.Text = "fX64_Slider1";
            this.sliFrames.ThumbRoundRectSize = new System.Drawing.Size(8, 8);
            this.sliFrames.Value = 0;
            this.sliFrames.ValueChanged += new System.EventHandler(this.fX64_Slider1_ValueChanged);
            // 
            // frmImageViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1286, 956);
            this.Controls.Add(this.splitContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmImageViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FX64 Image Viewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmImageViewer_FormClosing);
            this.Load += new System.EventHandler(this.frmImageViewer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picViewer)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox picViewer;
        private ralneDex.Controls.Slider.FX64_Slider sliFrames;
        private System.Windows.Forms.Label lblNext;
        private System.Windows.Forms.Label lblPrev;
        private System.Windows.Forms.Label lblPlay;
        private System.Windows.Forms.Label lblPause;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFps;
        private System.Windows.Forms.Label lblOpen;
        private System.Windows.Forms.Label lblCompileAVI;
        private System.Windows.Forms.Panel pnlThumbnails;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Button cmdAppend;
    }
}
