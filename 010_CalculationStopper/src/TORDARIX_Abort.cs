/*
 * Shows a small always-on-top window with an abort button and up to two progress bars, driven by
 * text lines of the form "max;progress;text". Lines reach ProcessInput through a Windows Forms
 * timer, so they are handled on the UI thread. The first label stays on the primary bar, and any
 * line with a different label goes to the secondary bar, which grows the window. Out-of-range or
 * unparsable lines shrink the window to the button alone.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalculationStopper
{
	public class TORDARIX_Abort: Form
	{
		#region Initialize

		TORDARIX_SmoothProgressBar prgProgressBar;
		TORDARIX_SmoothProgressBar prgSecondaryProgressBar;
		TORDARIX_AbortButton cmdAbort;
		bool bDualBars = false;

		public TORDARIX_Abort( string language, bool dark, int max = -1, int progress = -1)
		{

			InitializeComponent();

			if (dark)
			{
				BackColor = Color.FromArgb(53, 56, 57); ;
				cmdAbort.SetStyleToControl( Color.FromKnownColor(KnownColor.Control), dark, BackColor, false);
                prgProgressBar.BackColor = BackColor;
				prgSecondaryProgressBar.BackColor = BackColor;
                prgProgressBar.ForeColor = Color.FromArgb(40, 40, 40); 
				prgSecondaryProgressBar.ForeColor = Color.FromArgb(40, 40, 40);
                prgProgressBar.InnerGradientColor = Color.FromArgb(210, 210, 210);
				prgSecondaryProgressBar.InnerGradientColor = Color.FromArgb(210, 210, 210);
				prgProgressBar.OuterGradientColor = Color.FromArgb(180, 180, 180);
				prgSecondaryProgressBar.OuterGradientColor = Color.FromArgb(180, 180, 180);
                prgProgressBar.ProgressInnerGradientColor = Color.FromArgb(120, 120, 120);
				prgSecondaryProgressBar.ProgressInnerGradientColor = Color.FromArgb(120, 120, 120);
				prgProgressBar.ProgressOuterGradientColor = Color.FromArgb(150, 150, 150);
				prgSecondaryProgressBar.ProgressOuterGradientColor = Color.FromArgb(150, 150, 150);
			}
			else
			{
				BackColor = Color.FromArgb( 240, 240, 240); 
				cmdAbort.SetStyleToControl(Color.FromKnownColor(KnownColor.ControlText), dark, BackColor, false );
                prgProgressBar.BackColor = BackColor;
				prgSecondaryProgressBar.BackColor = BackColor;
                prgProgressBar.ForeColor = Color.FromArgb( 240, 240, 240);
				prgSecondaryProgressBar.ForeColor = Color.FromArgb(240, 240, 240);
                prgProgressBar.InnerGradientColor = Color.FromArgb(50, 50, 50);
				prgSecondaryProgressBar.InnerGradientColor = Color.FromArgb(50, 50, 50);
				prgProgressBar.OuterGradientColor = Color.FromArgb(100, 100, 100);
				prgSecondaryProgressBar.OuterGradientColor = Color.FromArgb(100, 100, 100);
				prgProgressBar.ProgressInnerGradientColor = Color.FromArgb(130, 130, 130);
				prgSecondaryProgressBar.ProgressInnerGradientColor = Color.FromArgb(130, 130, 130);
				prgProgressBar.ProgressOuterGradientColor = Color.FromArgb(170, 170, 170); 
				prgSecondaryProgressBar.ProgressOuterGradientColor = Color.FromArgb(170, 170, 170);
			}

			// ToUpper makes the check case-insensitive: "de" or "De" gives the German label, and
			// any other code gives English.
			if( language.ToUpper() == "DE" )
			{
				cmdAbort.Text = "Abbrechen";
			}
			else
			{
				cmdAbort.Text = "Abort";
			}

			// Both stay -1 when the form is built as in Program, so the window starts compact at
			// 111 by 66 with only the button showing.
			if (max == -1 && progress == -1)
			{
				Size = new Size(111, 66);
				prgProgressBar.Visible = false;
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// t is a Windows Forms timer, so Tick, and with it ProcessInput, runs on the UI thread
			// and may touch controls directly.
			t = new Timer();
			t.Interval = 1;
			t.Tick += t_Tick;
			t.Start();
			System.Threading.Thread reader = new System.Threading.Thread(ReadInput);
			// A background thread does not keep the process alive, so a ReadLine still waiting for
			// input cannot hold the program open after the form closes.
			reader.IsBackground = true;
			reader.Start();
		}

		/// <summary>
		/// Lines are read on a background thread and queued, so the UI thread never waits for input.
		/// Each tick handles at most one queued line; end of stream simply ends the reader.
		/// </summary>
		void t_Tick(object sender, EventArgs e)
		{
			string input = null;
			if (lines.TryDequeue(out input))
			{
				ProcessInput(input);
			}
		}

		private void ReadInput()
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				lines.Enqueue(line);
			}
		}

		/// <summary>
		/// Unhooking Tick stops queued lines from being processed while the form closes. If the
		/// form closes before OnShown, t is null and the catch absorbs the exception.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			try
			{
				t.Tick -= t_Tick;
				t = null;
			}
			catch { }
		}

		#endregion

		internal void ProcessInput(string s)
		{
			try
			{
				// RemoveEmptyEntries drops empty fields, so "100;40;Build A" yields max 100,
				// progress 40 and text "Build A". In "100;;A" the fields shift and the parse
				// fails. Too few or non-numeric fields jump to the catch, and a label that holds
				// ';' keeps only its first piece.
				string[] input = s.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

				int max = Convert.ToInt32(input[0]);
				int progress = Convert.ToInt32(input[1]);
				string text = input[2];

				// "reset" clears the primary label and leaves dual mode, so this same line skips
				// the secondary branch and becomes the primary bar's new label.
				if (text == "reset")
				{
					prgProgressBar.DisplayText = "";
					bDualBars = false;
				}

				// If the primary label is already set and differs from the incoming one, the line
				// goes to the secondary bar. Example: with "A" at 3 of 10, the line "10;1;B" shows
				// "B" at 1 of 10 below it and returns, leaving "A" unchanged.
				if (prgProgressBar.DisplayText != "" && prgProgressBar.DisplayText != text)
				{
					// second and further builds, show second bar and update text
					bDualBars = true;
					Size = new Size(406, 93);
					prgSecondaryProgressBar.Visible = true;
					prgSecondaryProgressBar.Maximum = max;
					prgSecondaryProgressBar.Value = progress;
					prgSecondaryProgressBar.DisplayText = text;
					prgSecondaryProgressBar.Update();
					prgProgressBar.Update();
					return;
				}
				else
				{
					// First build or next build is done, hide second bar unless dual bars are active
					prgSecondaryProgressBar.Visible = bDualBars;
				}

				// The line is accepted only if max is 0 or more and progress is not above max, so
				// "10;12;A" collapses the window. Maximum is set before Value, so the value is
				// clamped against the new range.
				if (max >= progress && max > -1)
				{
					Size = bDualBars ? new Size(406, 93) : new Size(406, 66);
					prgProgressBar.Visible = true;
					prgProgressBar.Maximum = max;
					prgProgressBar.Value = progress;
					prgProgressBar.DisplayText = text;
					prgProgressBar.Update();
				}
				else
				{
					Size = new Size(111, 66);
					prgProgressBar.Visible = false;
				}
			}
			catch
			{
				Size = new Size(111, 66);
				prgProgressBar.Visible = false;
			}
		}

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
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TORDARIX_Abort));
			this.cmdAbort = new CalculationStopper.TORDARIX_AbortButton();
			this.prgProgressBar = new CalculationStopper.TORDARIX_SmoothProgressBar();
			this.prgSecondaryProgressBar = new CalculationStopper.TORDARIX_SmoothProgressBar();
			this.SuspendLayout();
			// 
			// cmdAbort
			// 
			this.cmdAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdAbort.AutoSize = true;
			this.cmdAbort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdAbort.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.cmdAbort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.cmdAbort.Image = ((System.Drawing.Image)(resources.GetObject("cmdAbort.Image")));
			this.cmdAbort.Location = new System.Drawing.Point(302, 4);
			this.cmdAbort.MaximumSize = new System.Drawing.Size(80, 24);
			this.cmdAbort.MinimumSize = new System.Drawing.Size(80, 24);
			this.cmdAbort.Name = "cmdAbort";
			this.cmdAbort.Selected = false;
			this.cmdAbort.Size = new System.Drawing.Size(80, 24);
			this.cmdAbort.SuppressInventorSelectSetChanges = true;
			this.cmdAbort.TabIndex = 1;
			this.cmdAbort.Text = "Abbrechen";
			this.cmdAbort.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// prgProgressBar
			// 
			this.prgProgressBar.DisplayText = "";
			this.prgProgressBar.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.prgProgressBar.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
			this.prgProgressBar.InnerGradientColor = System.Drawing.Color.Black;
			this.prgProgressBar.Location = new System.Drawing.Point(9, 6);
			this.prgProgressBar.Maximum = 100;
			this.prgProgressBar.Minimum = 0;
			this.prgProgressBar.Name = "prgProgressBar";
			this.prgProgressBar.OuterGradientColor = System.Drawing.Color.Gainsboro;
			this.prgProgressBar.ProgressInnerGradientColor = System.Drawing.Color.Gainsboro;
			this.prgProgressBar.ProgressOuterGradientColor = System.Drawing.Color.Black;
			this.prgProgressBar.Size = new System.Drawing.Size(289, 20);
			this.prgProgressBar.TabIndex = 2;
			this.prgProgressBar.Value = 0;
			// 
			// prgSecondaryProgressBar
			// 
			this.prgSecondaryProgressBar.DisplayText = "";
			this.prgSecondaryProgressBar.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.prgSecondaryProgressBar.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
			this.prgSecondaryProgressBar.InnerGradientColor = System.Drawing.Color.Black;
			this.prgSecondaryProgressBar.Location = new System.Drawing.Point(9, 32);
			this.prgSecondaryProgressBar.Maximum = 100;
			this.prgSecondaryProgressBar.Minimum = 0;
			this.prgSecondaryProgressBar.Name = "prgSecondaryProgressBar";
			this.prgSecondaryProgressBar.OuterGradientColor = System.Drawing.Color.Gainsboro;
			this.prgSecondaryProgressBar.ProgressInnerGradientColor = System.Drawing.Color.Gainsboro;
			this.prgSecondaryProgressBar.ProgressOuterGradientColor = System.Drawing.Color.Black;
			this.prgSecondaryProgressBar.Size = new System.Drawing.Size(289, 20);
			this.prgSecondaryProgressBar.TabIndex = 3;
			this.prgSecondaryProgressBar.Value = 0;
			this.prgSecondaryProgressBar.Visible = false;
			// 
			// TORDARIX_Abort
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(56)))), ((int)(((byte)(57)))));
			this.ClientSize = new System.Drawing.Size(390, 59);
			this.ControlBox = false;
			this.Controls.Add(this.prgSecondaryProgressBar);
			this.Controls.Add(this.prgProgressBar);
			this.Controls.Add(this.cmdAbort);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TORDARIX_Abort";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "LambdaSpect";
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

        IContainer components = null;
        private System.Windows.Forms.Timer t;
        private readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();

	}
}
