/*
 * Shows a read-only table of per-function statistics, one row per entry of
 * FX64_LogLightSim.allFunctions. The table is filled once, when the form is constructed, so a form
 * that is already open shows the figures from that moment.
 */
using ralneDex.Classes;
using ralneDex.FX64_Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex.Controls;

public class frmStats : FX64_WindowsForm
{
    private System.ComponentModel.IContainer components;
    private FX64_ListView lvwStats;
    private System.Windows.Forms.ColumnHeader clmFunction;
    private System.Windows.Forms.ColumnHeader clmCalls;
    private System.Windows.Forms.ColumnHeader clmDuration;
    private System.Windows.Forms.ColumnHeader clmExceptions;
    private System.Windows.Forms.ColumnHeader clmStart;
    private System.Windows.Forms.ColumnHeader clmMemory;
    private System.Windows.Forms.ColumnHeader clmTimePerCall;

    public frmStats()
    {
        this.InitializeComponent();
        this.fillList();
    }

    private void fillList()
    {
        // Redrawing is suspended while rows are added. The old rows are cleared first, so a second
        // call replaces the rows instead of appending to them.
        this.lvwStats.BeginUpdate();
        this.lvwStats.Items.Clear();
        ListViewItem lvi = null;
        foreach (FX64_Func fct in FX64_LogLightSim.allFunctions)
        {
            lvi = new ListViewItem(fct.Name);
            // The sub-items must follow the column order set in InitializeComponent: calls,
            // duration, average ms, exceptions, start time, memory. Time parts are not
            // zero-padded, so 09:05:03.007 shows as 9:5:3:7.
            lvi.SubItems.AddRange(new string[] { fct.Count.ToString(), fct.Duration.ToString(), fct.AverageTime.TotalMilliseconds.ToString(), fct.ExceptionCount.ToString(), fct.StartTime.Hour.ToString() + ":" + fct.StartTime.Minute.ToString() + ":" + fct.StartTime.Second.ToString() + ":" + fct.StartTime.Millisecond.ToString(), fct.MBytesUsed.ToString() });
            this.lvwStats.Items.Add(lvi);
        }

        this.lvwStats.EndUpdate();
    }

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
        this.lvwStats = new FX64_ListView();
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
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.ClientSize = new System.Drawing.Size(982, 609);
        this.Controls.Add(this.lvwStats);
        this.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
        this.Name = "frmStats";
        this.Opacity = 0.9999999999999999D;
        this.Text = "Form1";
        this.ResumeLayout(false);
    }
}
