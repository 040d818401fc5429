namespace ralneDex.Controls
{
    partial class frmAnimation
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAnimation));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.lblNumberOfFrames = new System.Windows.Forms.Label();
            this.txtSteps = new ralneDex.TORDARIX_Controls.TORDARIX_NumericBox();
            this.sliIncrement = new ralneDex.TORDARIX_Controls.TORDARIX_Slider();
            this.label2 = new System.Windows.Forms.Label();
            this.sliGoTo = new ralneDex.TORDARIX_Controls.TORDARIX_Slider();
            this.txtIncrement = new ralneDex.TORDARIX_Controls.TORDARIX_TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCurrentStep = new ralneDex.TORDARIX_Controls.TORDARIX_TextBox();
            this.grpGeneral = new ralneDex.TORDARIX_Controls.TORDARIX_GroupBox();
            this.lblStopCamera = new System.Windows.Forms.Label();
            this.cmdClose = new System.Windows.Forms.Label();
            this.lblSave = new System.Windows.Forms.Label();
            this.lblStop = new System.Windows.Forms.Label();
            this.lblPlay = new System.Windows.Forms.Label();
            this.lblPause = new System.Windows.Forms.Label();
            this.cmdRefresh = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.label1.ForeColor = System.Drawing.SystemColors.Control;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(200, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(9, 18);
            this.label1.TabIndex = 213;
            this.label1.Text = "x";
            this.label1.UseCompatibleTextRendering = true;
            // 
            // lblNumberOfFrames
            // 
            this.lblNumberOfFrames.AutoSize = true;
            this.lblNumberOfFrames.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.lblNumberOfFrames.ForeColor = System.Drawing.SystemColors.Control;
            this.lblNumberOfFrames.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNumberOfFrames.Location = new System.Drawing.Point(517, 8);
            this.lblNumberOfFrames.Name = "lblNumberOfFrames";
            this.lblNumberOfFrames.Size = new System.Drawing.Size(82, 18);
            this.lblNumberOfFrames.TabIndex = 181;
            this.lblNumberOfFrames.Text = "Number of Steps";
            this.lblNumberOfFrames.UseCompatibleTextRendering = true;
            // 
            // txtSteps
            // 
            this.txtSteps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtSteps.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSteps.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.txtSteps.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.txtSteps.IsInteger = true;
            this.txtSteps.Location = new System.Drawing.Point(641, 6);
            this.txtSteps.MaxValue = 100000000D;
            this.txtSteps.MinValue = 50D;
            this.txtSteps.Name = "txtSteps";
            this.txtSteps.ParameterType = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.ParameterTypeEnum.Other;
            this.txtSteps.Precision = 12;
            this.txtSteps.Size = new System.Drawing.Size(40, 21);
            this.txtSteps.StaticColor = false;
            this.txtSteps.TabIndex = 167;
            this.txtSteps.Text = "50";
            this.txtSteps.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtSteps.UseMinMaxValue = true;
            this.txtSteps.Value = 50D;
            this.txtSteps.ValueRestriction = ralneDex.TORDARIX_Controls.TORDARIX_NumericBox.NumberValidationEnum.PositiveNonZero;
            this.txtSteps.Click += new System.EventHandler(this.txtSteps_Click);
            this.txtSteps.TextChanged += new System.EventHandler(this.txtSteps_TextChanged);
            // 
            // sliIncrement
            // 
            this.sliIncrement.BackColor = System.Drawing.Color.Transparent;
            this.sliIncrement.BarInnerColor = System.Drawing.Color.Silver;
            this.sliIncrement.BarOuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(57)))), ((int)(((byte)(58)))));
            this.sliIncrement.BarPenColor = System.Drawing.Color.Transparent;
            this.sliIncrement.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.sliIncrement.DrawFocusRectangle = false;
            this.sliIncrement.ElapsedInnerColor = System.Drawing.Color.Lime;
            this.sliIncrement.ElapsedOuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.sliIncrement.ForeColor = System.Drawing.Color.Transparent;
            this.sliIncrement.LargeChange = ((uint)(1u));
            this.sliIncrement.Location = new System.Drawing.Point(67, 8);
            this.sliIncrement.Maximum = 50;
            this.sliIncrement.Minimum = -50;
            this.sliIncrement.MouseEffects = false;
            this.sliIncrement.Name = "sliIncrement";
            this.sliIncrement.Size = new System.Drawing.Size(129, 15);
            this.sliIncrement.SmallChange = ((uint)(1u));
            this.sliIncrement.TabIndex = 202;
            this.sliIncrement.Text = "# points";
            this.sliIncrement.ThumbRoundRectSize = new System.Drawing.Size(8, 8);
            this.sliIncrement.Value = 1;
            this.sliIncrement.ValueChanged += new System.EventHandler(this.sliIncrement_ValueChanged);
            this.sliIncrement.DoubleClick += new System.EventHandler(this.sliIncrement_DoubleClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.label2.ForeColor = System.Drawing.SystemColors.Control;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(37, 423);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 18);
            this.label2.TabIndex = 198;
            this.label2.Text = "Steps per Frame";
            this.label2.UseCompatibleTextRendering = true;
            // 
            // sliGoTo
            // 
            this.sliGoTo.BackColor = System.Drawing.Color.Transparent;
            this.sliGoTo.BarInnerColor = System.Drawing.Color.Silver;
            this.sliGoTo.BarOuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(57)))), ((int)(((byte)(58)))));
            this.sliGoTo.BarPenColor = System.Drawing.Color.Transparent;
            this.sliGoTo.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.sliGoTo.DrawFocusRectangle = false;
            this.sliGoTo.DrawSemitransparentThumb = false;
            this.sliGoTo.ElapsedInnerColor = System.Drawing.Color.Lime;
            this.sliGoTo.ElapsedOuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.sliGoTo.ForeColor = System.Drawing.Color.Transparent;
            this.sliGoTo.LargeChange = ((uint)(5u));
            this.sliGoTo.Location = new System.Drawing.Point(252, 8);
            this.sliGoTo.Maximum = 1000;
            this.sliGoTo.MouseEffects = false;
            this.sliGoTo.Name = "sliGoTo";
            this.sliGoTo.Size = new System.Drawing.Size(259, 15);
            this.sliGoTo.SmallChange = ((uint)(1u));
            this.sliGoTo.TabIndex = 205;
            this.sliGoTo.Text = "# points";
            this.sliGoTo.ThumbRoundRectSize = new System.Drawing.Size(8, 8);
            this.sliGoTo.Value = 1;
            this.sliGoTo.ValueChanged += new System.EventHandler(this.sliGoTo_ValueChanged);
            this.sliGoTo.DoubleClick += new System.EventHandler(this.sliGoTo_DoubleClick);
            this.sliGoTo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sliGoTo_MouseDown);
            this.sliGoTo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.sliGoTo_MouseUp);
            // 
            // txtIncrement
            // 
            this.txtIncrement.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtIncrement.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtIncrement.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.txtIncrement.ForeColor = System.Drawing.SystemColors.Control;
            this.txtIncrement.Location = new System.Drawing.Point(210, 9);
            this.txtIncrement.Name = "txtIncrement";
            this.txtIncrement.Size = new System.Drawing.Size(23, 14);
            this.txtIncrement.TabIndex = 197;
            this.txtIncrement.Text = "1";
            this.txtIncrement.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtIncrement.TextChanged += new System.EventHandler(this.Increment_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.label3.ForeColor = System.Drawing.SystemColors.Control;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(45, 391);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 18);
            this.label3.TabIndex = 204;
            this.label3.Text = "GoTo Step";
            this.label3.UseCompatibleTextRendering = true;
            // 
            // txtCurrentStep
            // 
            this.txtCurrentStep.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.txtCurrentStep.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCurrentStep.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.txtCurrentStep.ForeColor = System.Drawing.SystemColors.Control;
            this.txtCurrentStep.Location = new System.Drawing.Point(494, 244);
            this.txtCurrentStep.Name = "txtCurrentStep";
            this.txtCurrentStep.Size = new System.Drawing.Size(30, 21);
            this.txtCurrentStep.TabIndex = 203;
            this.txtCurrentStep.Text = "0";
            this.txtCurrentStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCurrentStep.TextChanged += new System.EventHandler(this.txtCurrentStep_TextChanged);
            // 
            // grpGeneral
            // 
            this.grpGeneral.BackColor = System.Drawing.Color.Transparent;
            this.grpGeneral.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(56)))));
            this.grpGeneral.CaptionForeColor = System.Drawing.SystemColors.Control;
            this.grpGeneral.CaptionText = "General";
            this.grpGeneral.ForeColor = System.Drawing.Color.Gray;
            this.grpGeneral.GroupBorderColor = ralneDex.TORDARIX_Controls.TORDARIX_GroupBox.GroupBorderColorEnum.Gray;
            this.grpGeneral.Location = new System.Drawing.Point(290, 319);
            this.grpGeneral.MinimumSize = new System.Drawing.Size(20, 20);
            this.grpGeneral.Name = "grpGeneral";
            this.grpGeneral.Size = new System.Drawing.Size(172, 78);
            this.grpGeneral.TabIndex = 186;
            // 
            // lblStopCamera
            // 
            this.lblStopCamera.Image = global::ralneDex.Properties.Resources.Movie;
            this.lblStopCamera.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStopCamera.Location = new System.Drawing.Point(706, 0);
            this.lblStopCamera.Name = "lblStopCamera";
            this.lblStopCamera.Size = new System.Drawing.Size(32, 32);
            this.lblStopCamera.TabIndex = 214;
            this.lblStopCamera.Click += new System.EventHandler(this.lblStopCamera_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Image = global::ralneDex.Properties.Resources.Standby;
            this.cmdClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdClose.Location = new System.Drawing.Point(713, 0);
            this.cmdClose.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(32, 32);
            this.cmdClose.TabIndex = 209;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // lblSave
            // 
            this.lblSave.Image = global::ralneDex.Properties.Resources.Video_24px;
            this.lblSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSave.Location = new System.Drawing.Point(685, 0);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(32, 32);
            this.lblSave.TabIndex = 195;
            this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
            // 
            // lblStop
            // 
            this.lblStop.Image = global::ralneDex.Properties.Resources.Player_Stop;
            this.lblStop.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStop.Location = new System.Drawing.Point(138, 215);
            this.lblStop.Name = "lblStop";
            this.lblStop.Size = new System.Drawing.Size(32, 32);
            this.lblStop.TabIndex = 193;
            this.lblStop.Click += new System.EventHandler(this.lblStop_Click);
            // 
            // lblPlay
            // 
            this.lblPlay.Image = global::ralneDex.Properties.Resources.Player_Play;
            this.lblPlay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPlay.Location = new System.Drawing.Point(3, 0);
            this.lblPlay.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
            this.lblPlay.Name = "lblPlay";
            this.lblPlay.Size = new System.Drawing.Size(32, 32);
            this.lblPlay.TabIndex = 192;
            this.lblPlay.Click += new System.EventHandler(this.lblPlay_Click);
            // 
            // lblPause
            // 
            this.lblPause.Image = global::ralneDex.Properties.Resources.Player_Pause;
            this.lblPause.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPause.Location = new System.Drawing.Point(3, 0);
            this.lblPause.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
            this.lblPause.Name = "lblPause";
            this.lblPause.Size = new System.Drawing.Size(32, 32);
            this.lblPause.TabIndex = 194;
            this.lblPause.Click += new System.EventHandler(this.lblPause_Click);
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.Image = ((System.Drawing.Image)(resources.GetObject("cmdRefresh.Image")));
            this.cmdRefresh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdRefresh.Location = new System.Drawing.Point(30, 0);
            this.cmdRefresh.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Size = new System.Drawing.Size(32, 32);
            this.cmdRefresh.TabIndex = 216;
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRefreshClick);
            // 
            // frmAnimation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
            this.ClientSize = new System.Drawing.Size(747, 35);
            this.Controls.Add(this.cmdRefresh);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblNumberOfFrames);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.txtSteps);
            this.Controls.Add(this.sliIncrement);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.sliGoTo);
            this.Controls.Add(this.txtIncrement);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtCurrentStep);
            this.Controls.Add(this.lblSave);
            this.Controls.Add(this.lblStop);
            this.Controls.Add(this.grpGeneral);
            this.Controls.Add(this.lblPlay);
            this.Controls.Add(this.lblPause);
            this.Controls.Add(this.lblStopCamera);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(638, 35);
            this.Name = "frmAnimation";
            this.Opacity = 0.9999999999999999D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
            this.Text = "TORDARIX Animation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAnimation_FormClosing);
            this.Load += new System.EventHandler(this.frmAnimation_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public ralneDex.TORDARIX_Controls.TORDARIX_NumericBox txtSteps;
        private System.Windows.Forms.Label lblNumberOfFrames;
        private ralneDex.TORDARIX_Controls.TORDARIX_GroupBox grpGeneral;
        private System.Windows.Forms.Label lblPlay;
        private System.Windows.Forms.Label lblStop;
        private System.Windows.Forms.Label lblPause;
        private System.Windows.Forms.Label lblSave;
        private System.Windows.Forms.Label label2;
        public ralneDex.TORDARIX_Controls.TORDARIX_TextBox txtIncrement;
        private ralneDex.TORDARIX_Controls.TORDARIX_Slider sliIncrement;
        private System.Windows.Forms.Label label3;
        public ralneDex.TORDARIX_Controls.TORDARIX_TextBox txtCurrentStep;
        internal ralneDex.TORDARIX_Controls.TORDARIX_Slider sliGoTo;
        private System.Windows.Forms.Label cmdClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label lblStopCamera;
        private System.Windows.Forms.Label cmdRefresh;
    }
}
