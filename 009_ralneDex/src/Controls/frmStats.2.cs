/*
 * Shows a read-only table with one row for each entry in TORDARIX_LogLightSim.allFunctions, giving
 * its call count, total duration, average milliseconds per call, exception count, start time and
 * memory figure. The rows are filled once, in the constructor. Nothing here refreshes them later,
 * so the table shows the statistics as they stood when the form opened.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ralneDex.Classes;

namespace ralneDex.Controls
{
	/// <summary>
	/// Summary description for frmStats.
	/// </summary>
	public class frmStats : ralneDex.TORDARIX_Controls.TORDARIX_WindowsForm
	{
		private ralneDex.TORDARIX_Controls.TORDARIX_ListView lvwStats;
		private System.Windows.Forms.ColumnHeader clmFunction;
		private System.Windows.Forms.ColumnHeader clmCalls;
		private System.Windows.Forms.ColumnHeader clmDuration;
		private System.Windows.Forms.ColumnHeader clmExceptions;
		private System.Windows.Forms.ColumnHeader clmStart;
		private System.Windows.Forms.ColumnHeader clmMemory;
		private System.Windows.Forms.ColumnHeader clmTimePerCall;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmStats()
		{
			InitializeComponent();
            // This has to run after InitializeComponent, because that call is what creates
            // lvwStats.
            fillList();
		}

        /// <summary>
        /// Each row's sub-items must be added in the same order as the columns set up in
        /// InitializeComponent, or the values land under the wrong headers.
        /// </summary>
        private void fillList()
        {
            lvwStats.BeginUpdate();
            // Clearing the list first means that calling this again rebuilds the table instead of
            // adding duplicate rows.
            lvwStats.Items.Clear();
            ListViewItem item = null;
            foreach(TORDARIX_Func fn in TORDARIX_LogLightSim.allFunctions)
            {
                item = new ListViewItem(fn.Name);
                // The parts of the start time are not zero-padded. For example, 09:05:03.007 is
                // shown as "9:5:3:7".
                item.SubItems.AddRange(new string[]{fn.Count.ToString(), fn.Duration.ToString(),
                                                       fn.AverageTime.TotalMilliseconds.ToString(),
                                                       fn.ExceptionCount.ToString(),
                                                       fn.StartTime.Hour.ToString() + ":" + fn.StartTime.Minute.ToString() + ":" +
                                                           fn.StartTime.Second.ToString() + ":" + fn.StartTime.Millisecond.ToString(),        
                                                       fn.MBytesUsed.ToString()});
                lvwStats.Items.Add(item);
            }
            lvwStats.EndUpdate();
        }
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components are released only when disposing is true. The base dispose still runs in
			// both cases.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            this.lvwStats = new ralneDex.TORDARIX_Controls.TORDARIX_ListView();
            this.clmFunction = new System.Windows.Forms.ColumnHeader();
            this.clmCalls = new System.Windows.Forms.ColumnHeader();
            this.clmDuration = new System.Windows.Forms.ColumnHeader();
            this.clmTimePerCall = new System.Windows.Forms.ColumnHeader();
            this.clmExceptions = new System.Windows.Forms.ColumnHeader();
            this.clmStart = new System.Windows.Forms.ColumnHeader();
            this.clmMemory = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lvwStats
            // 
            this.lvwStats.AllowColumnSorting = true;
            this.lvwStats.AllowReorder = true;
            this.lvwStats.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwStats.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmFunction,
            this.clmCalls,
            this.clmDuration,
            this.clmTimePerCall,
            this.clmExceptions,
            this.clmStart,
            this.clmMemory});
            this.lvwStats.FullRowSelect = true;
            this.lvwStats.LineColor = System.Drawing.Color.Orange;
            this.lvwStats.Location = new System.Drawing.Point(12, 12);
            this.lvwStats.Name = "lvwStats";
            this.lvwStats.Size = new System.Drawing.Size(958, 585);
            this.lvwStats.TabIndex = 0;
            this.lvwStats.UseCompatibleStateImageBehavior = false;
            this.lvwStats.View = System.Windows.Forms.View.Details;
            // 
            // clmFunction
            // 
            this.clmFunction.Text = "Function";
            this.clmFunction.Width = 135;
            // 
            // clmCalls
            // 
            this.clmCalls.Text = "# of calls";
            this.clmCalls.Width = 167;
            // 
            // clmDuration
            // 
            this.clmDuration.Text = "total duration";
            this.clmDuration.Width = 139;
            // 
            // clmTimePerCall
            // 
            this.clmTimePerCall.Text = "Avg. time per call (ms)";
            this.clmTimePerCall.Width = 121;
            // 
            // clmExceptions
            // 
            this.clmExceptions.Text = "total Exceptions";
            this.clmExceptions.Width = 145;
            // 
            // clmStart
            // 
            this.clmStart.Text = "Start Time";
            this.clmStart.Width = 96;
            // 
            // clmMemory
            // 
            this.clmMemory.Text = "total Memory used (MB)";
            this.clmMemory.Width = 141;
            // 
            // frmStats
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(982, 609);
            this.Controls.Add(this.lvwStats);
            this.Name = "frmStats";
            this.Text = "Form1";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
