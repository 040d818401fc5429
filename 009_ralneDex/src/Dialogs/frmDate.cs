/*
 * Modal date picker: OK copies the calendar's first selected day into SelectedDay and closes with
 * DialogResult.OK, Cancel closes with DialogResult.Cancel. SaveSettings and LoadSettings keep the
 * window position in AppSettings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex.Dialogs
{
    public class frmDate : FX64_Controls.FX64_WindowsForm, FX64_IFormWithSettings
    {
        private IContainer components;

        private FX64_Controls.FX64_ButtonMiddle cmdOK;
        private FX64_Controls.FX64_ButtonMiddle cmdCancel;
        public MonthCalendar calSelectDate;

        /// <summary>
        /// Stays DateTime.MinValue unless OK is pressed or a caller sets it.
        /// </summary>
        private DateTime _selectedDay = DateTime.MinValue;
        public DateTime SelectedDay
        {
            get
            {
                return _selectedDay;
            }
            set
            {
                _selectedDay = value;
            }
        }

        public frmDate()
        {
            InitializeComponent();
            Opacity = 0;
            SetStyleToControl();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // MaxSelectionCount is 1, so SelectionStart is the single picked day.
            SelectedDay = this.calSelectDate.SelectionStart;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void frmDate_Shown(object sender, EventArgs e)
        {
            // Sizes the window to the calendar plus 8 pixels in width and 55 in height for the
            // frame and button row.
            Width = calSelectDate.Width + 8;
            Height = calSelectDate.Height + 55;
        }

        public void SaveSettings()
        {
            AppSettings Settings = new AppSettings();
            Settings.Settings.frmDate = Location;
            Settings.Save();
        }

        public void LoadSettings()
        {
            AppSettings Settings = new AppSettings();
            // The stored position goes through ValidateLocation before it is applied.
            Location = AppSettings.ValidateLocation(Settings.Settings.frmDate);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDate));
            this.calSelectDate = new MonthCalendar();
            this.cmdOK = new FX64_Controls.FX64_ButtonMiddle();
            this.cmdCancel = new FX64_Controls.FX64_ButtonMiddle();
            this.SuspendLayout();

            this.calSelectDate.Location = new System.Drawing.Point(18, 18);
            this.calSelectDate.MaxSelectionCount = 1;
            this.calSelectDate.Name = "calSelectDate";
            this.calSelectDate.ShowWeekNumbers = true;
            this.calSelectDate.TabIndex = 0;

            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdOK.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Image = ((System.Drawing.Image)(resources.GetObject("cmdOK.Image")));
            this.cmdOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdOK.Location = new System.Drawing.Point(83, 238);
            this.cmdOK.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Selected = false;
            this.cmdOK.Size = new System.Drawing.Size(80, 24);
            this.cmdOK.SuppressInventorSelectSetChanges = true;
            this.cmdOK.TabIndex = 141;
            this.cmdOK.Text = "OK";
            this.cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);

            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdCancel.Location = new System.Drawing.Point(169, 238);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(80, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Selected = false;
            this.cmdCancel.Size = new System.Drawing.Size(80, 24);
            this.cmdCancel.SuppressInventorSelectSetChanges = true;
            this.cmdCancel.TabIndex = 140;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(261, 266);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.calSelectDate);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.MaximumSize = new System.Drawing.Size(277, 305);
            this.MinimumSize = new System.Drawing.Size(277, 305);
            this.Name = "frmDate";
            this.Opacity = 0.9999999999999999D;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Date";
            this.Shown += new System.EventHandler(this.frmDate_Shown);
            this.ResumeLayout(false);
        }
    }
}
