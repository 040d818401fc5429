/*
 * Shows a dialog where the user picks a timestamp layout (date, time, or both in either order) and
 * a separator, with a live example built from the current clock. The chosen pair is exposed
 * through TSC and TSS. The constructor builds the controls, sets captions by language, then
 * renders a first example. Each of the eight radio buttons raises CheckedChanged into
 * displayExample, which reads the checked buttons and writes both properties, so they reflect the
 * last click. OK and Cancel close the form through their DialogResult values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PeldaRix.NameGenerator
{
    public class frmTimeStamp : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radDateTime;
        private System.Windows.Forms.RadioButton radTimeDate;
        private System.Windows.Forms.RadioButton radDate;
        private System.Windows.Forms.RadioButton radTime;
        private System.Windows.Forms.TextBox txtExample;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.GroupBox grpSeparator;
        private System.Windows.Forms.RadioButton radMinus;
        private System.Windows.Forms.RadioButton radSpace;
        private System.Windows.Forms.RadioButton radUnderscore;
        private System.Windows.Forms.RadioButton radNone;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        /// <summary>
        /// The defaults match the buttons the designer checks first, radDateTime and radMinus, so
        /// the properties agree with the UI before any click.
        /// </summary>
        private TimeStampContent tsc = TimeStampContent.DateTime;
        /// <summary>
        /// Setting this does not change which button is checked, and the next displayExample call
        /// overwrites it from the radio buttons.
        /// </summary>
        public TimeStampContent TSC
        {
            get { return tsc; }
            set { tsc = value; }
        }
        private TimeStampSeparator tss = TimeStampSeparator.Minus;
        public TimeStampSeparator TSS
        {
            get { return tss; }
            set { tss = value; }
        }
        /// <summary>
        /// Holds the last example text; it is only copied into txtExample.
        /// </summary>
        private string _SampleTimeStamp = "";

        /// <summary>
        /// Required designer variable.
        /// </summary>

        private System.ComponentModel.IContainer components = null;

        public frmTimeStamp(string language)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // This must run after InitializeComponent, because it writes captions on controls that
            // exist only once that call has created them.
            InitializeLanguage(language);
            displayExample();
        }

        private void InitializeLanguage(string language)
        {
            // Any exception is swallowed, so captions not yet reached keep the text the designer
            // assigned.
            try
            {
                // Only the exact string "Deutsch" selects German. Any other value, null included,
                // takes the English branch.
                if (language == "Deutsch")
                {
                    groupBox1.Text = "Format";
                    radDateTime.Text = "Datum und Zeit";
                    radTimeDate.Text = "Zeit und Datum";
                    radDate.Text = "Datum";
                    radTime.Text = "Zeit";
                    lblExample.Text = "Beispiel:";
                    grpSeparator.Text = "Trennzeichen";
                    radMinus.Text = "- (Minus)";
                    radSpace.Text = "(Leerzeichen)";
                    radUnderscore.Text = "_ (Unterstrich)";
                    radNone.Text = "keines";
                    cmdCancel.Text = "Abbruch";
                    cmdOK.Text = "OK";
                    this.Text = "TORDARIX TimeStamp";
                }
                else
                {
                    groupBox1.Text = "Format";
                    radDateTime.Text = "Date and Time";
                    radTimeDate.Text = "Time and Date";
                    radDate.Text = "Date";
                    radTime.Text = "Time";
                    lblExample.Text = "Example:";
                    grpSeparator.Text = "Separator";
                    radMinus.Text = "- (Minus)";
                    radSpace.Text = "(Space)";
                    radUnderscore.Text = "_ (Underscore)";
                    radNone.Text = "none";
                    cmdCancel.Text = "Cancel";
                    cmdOK.Text = "OK";
                    this.Text = "TORDARIX TimeStamp";
                }
            }
            catch (Exception) { }
        }
        private void displayExample()
        {
            txtExample.Clear();
            DateTime now = DateTime.Now;
            // The "-" default applies when no separator button is checked, and in that case TSS
            // keeps its previous value.
            string sep = "-";
            if(radMinus.Checked)
            { sep = "-"; TSS = TimeStampSeparator.Minus; }
            else if(radNone.Checked)
            { sep = ""; TSS = TimeStampSeparator.None; }
            else if(radSpace.Checked)
            { sep = " "; TSS = TimeStampSeparator.Space; }
            else if (radUnderscore.Checked)
            { sep = "_"; TSS = TimeStampSeparator.Underscore; }
            // Each part is padded to two digits with a leading zero, so 9:05:07 with "_" gives
            // "09_05_07". Hours come from TimeOfDay, so they run 0 to 23.
            string t = (now.TimeOfDay.Hours.ToString().Length == 1 ? "0" + now.TimeOfDay.Hours.ToString() : now.TimeOfDay.Hours.ToString())
                + sep + (now.TimeOfDay.Minutes.ToString().Length == 1 ? "0" + now.TimeOfDay.Minutes.ToString() : now.TimeOfDay.Minutes.ToString())
                + sep + (now.TimeOfDay.Seconds.ToString().Length == 1 ? "0" + now.TimeOfDay.Seconds.ToString() : now.TimeOfDay.Seconds.ToString());
            // Uses the current culture's short date pattern and swaps its dots, backslashes and
            // slashes for sep, so "dd.MM.yyyy" with a space becomes "dd MM yyyy". Other characters
            // in the pattern stay as they are.
            string d = now.Date.ToShortDateString().Replace(".", sep).Replace("\\", sep).Replace("/", sep);
            // If no format button is checked, the example and TSC keep their previous values.
            if(radDate.Checked)
            { _SampleTimeStamp = d; TSC = TimeStampContent.Date; }
            else if(radTime.Checked)
            { _SampleTimeStamp = t; TSC = TimeStampContent.Time; }
            else if(radDateTime.Checked)
            { _SampleTimeStamp = d + sep + t; TSC = TimeStampContent.DateTime; }
            else if(radTimeDate.Checked)
            { _SampleTimeStamp = t + sep + d; TSC = TimeStampContent.TimeDate; }
            txtExample.Text = _SampleTimeStamp;
        }

        /// <summary>
        /// This is the shared handler for all eight radio buttons, so any click rebuilds the
        /// example and both properties.
        /// </summary>
        private void DateTime_CheckedChanged(object sender, System.EventArgs e)
        {
            displayExample();
        }

        private void frmTimeStamp_Load(object sender, System.EventArgs e)
        {
            // Replaces the designer's Segoe UI font with the shared display font at load, and
            // Invalidate forces a repaint with it.
            this.Font = TORDARIX_Utility.DisplayFont;
            this.Invalidate();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radDateTime = new System.Windows.Forms.RadioButton();
            this.radTimeDate = new System.Windows.Forms.RadioButton();
            this.radDate = new System.Windows.Forms.RadioButton();
            this.radTime = new System.Windows.Forms.RadioButton();
            this.lblExample = new System.Windows.Forms.Label();
            this.txtExample = new System.Windows.Forms.TextBox();
            this.grpSeparator = new System.Windows.Forms.GroupBox();
            this.radMinus = new System.Windows.Forms.RadioButton();
            this.radSpace = new System.Windows.Forms.RadioButton();
            this.radUnderscore = new System.Windows.Forms.RadioButton();
            this.radNone = new System.Windows.Forms.RadioButton();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.grpSeparator.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radDateTime);
            this.groupBox1.Controls.Add(this.radTimeDate);
            this.groupBox1.Controls.Add(this.radDate);
            this.groupBox1.Controls.Add(this.radTime);
            this.groupBox1.Location = new System.Drawing.Point(16, 19);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(200, 220);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Format";
            // 
            // radDateTime
            // 
            this.radDateTime.Appearance = System.Windows.Forms.Appearance.Button;
            this.radDateTime.Checked = true;
            this.radDateTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radDateTime.Location = new System.Drawing.Point(20, 37);
            this.radDateTime.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radDateTime.MinimumSize = new System.Drawing.Size(133, 0);
            this.radDateTime.Name = "radDateTime";
            this.radDateTime.Size = new System.Drawing.Size(160, 32);
            this.radDateTime.TabIndex = 3;
            this.radDateTime.TabStop = true;
            this.radDateTime.Text = "Datum und Zeit";
            this.radDateTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radDateTime.UseVisualStyleBackColor = true;
            this.radDateTime.CheckedChanged += this.DateTime_CheckedChanged;
            // 
            // radTimeDate
            // 
            this.radTimeDate.Appearance = System.Windows.Forms.Appearance.Button;
            this.radTimeDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radTimeDate.Location = new System.Drawing.Point(20, 82);
            this.radTimeDate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radTimeDate.MinimumSize = new System.Drawing.Size(133, 0);
            this.radTimeDate.Name = "radTimeDate";
            this.radTimeDate.Size = new System.Drawing.Size(160, 32);
            this.radTimeDate.TabIndex = 2;
            this.radTimeDate.Text = "Zeit und Datum";
            this.radTimeDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radTimeDate.UseVisualStyleBackColor = true;
            this.radTimeDate.CheckedChanged += this.DateTime_CheckedChanged;
            // 
            // radDate
            // 
            this.radDate.Appearance = System.Windows.Forms.Appearance.Button;
            this.radDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radDate.Location = new System.Drawing.Point(20, 127);
            this.radDate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radDate.MinimumSize = new System.Drawing.Size(133, 0);
            this.radDate.Name = "radDate";
            this.radDate.Size = new System.Drawing.Size(160, 32);
            this.radDate.TabIndex = 1;
            this.radDate.Text = "Datum";
            this.radDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radDate.UseVisualStyleBackColor = true;
            this.radDate.CheckedChanged += this.DateTime_CheckedChanged;
            // 
            // radTime
            // 
            this.radTime.Appearance = System.Windows.Forms.Appearance.Button;
            this.radTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radTime.Location = new System.Drawing.Point(20, 170);
            this.radTime.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radTime.MinimumSize = new System.Drawing.Size(133, 0);
            this.radTime.Name = "radTime";
            this.radTime.Size = new System.Drawing.Size(160, 32);
            this.radTime.TabIndex = 0;
            this.radTime.Text = "Zeit";
            this.radTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radTime.UseVisualStyleBackColor = true;
            this.radTime.CheckedChanged += this.DateTime_CheckedChanged;
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(13, 259);
            this.lblExample.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(64, 20);
            this.lblExample.TabIndex = 1;
            this.lblExample.Text = "Beispiel:";
            // 
            // txtExample
            // 
            this.txtExample.BackColor = System.Drawing.Color.White;
            this.txtExample.ForeColor = System.Drawing.Color.DimGray;
            this.txtExample.Location = new System.Drawing.Point(101, 256);
            this.txtExample.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtExample.Name = "txtExample";
            this.txtExample.ReadOnly = true;
            this.txtExample.Size = new System.Drawing.Size(341, 27);
            this.txtExample.TabIndex = 2;
            // 
            // grpSeparator
            // 
            this.grpSeparator.Controls.Add(this.radMinus);
            this.grpSeparator.Controls.Add(this.radSpace);
            this.grpSeparator.Controls.Add(this.radUnderscore);
            this.grpSeparator.Controls.Add(this.radNone);
            this.grpSeparator.Location = new System.Drawing.Point(242, 19);
            this.grpSeparator.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpSeparator.Name = "grpSeparator";
            this.grpSeparator.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpSeparator.Size = new System.Drawing.Size(200, 220);
            this.grpSeparator.TabIndex = 3;
            this.grpSeparator.TabStop = false;
            this.grpSeparator.Text = "Trennzeichen";
            // 
            // radMinus
            // 
            this.radMinus.Appearance = System.Windows.Forms.Appearance.Button;
            this.radMinus.Checked = true;
            this.radMinus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radMinus.Location = new System.Drawing.Point(21, 37);
            this.radMinus.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radMinus.MinimumSize = new System.Drawing.Size(133, 0);
            this.radMinus.Name = "radMinus";
            this.radMinus.Size = new System.Drawing.Size(160, 32);
            this.radMinus.TabIndex = 3;
            this.radMinus.TabStop = true;
            this.radMinus.Text = "- (Minus)";
            this.radMinus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radMinus.UseVisualStyleBackColor = true;
            this.radMinus.CheckedChanged += this.DateTime_CheckedChanged;
            // 
            // radSpace
            // 
            this.radSpace.Appearance = System.Windows.Forms.Appearance.Button;
            this.radSpace.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radSpace.Location = new System.Drawing.Point(21, 82);
            this.radSpace.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radSpace.MinimumSize = new System.Drawing.Size(133, 0);
            this.radSpace.Name = "radSpace";
            this.radSpace.Size = new System.Drawing.Size(160, 32);
            this.radSpace.TabIndex = 2;
            this.radSpace.Text = "(Leerzeichen)";
            this.radSpace.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radSpace.UseVisualStyleBackColor = true;
            this.radSpace.CheckedChanged += this.DateTime_CheckedChanged;
            // 
            // radUnderscore
            // 
            this.radUnderscore.Appearance = System.Windows.Forms.Appearance.Button;
            this.radUnderscore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radUnderscore.Location = new System.Drawing.Point(21, 127);
            this.radUnderscore.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radUnderscore.MinimumSize = new System.Drawing.Size(133, 0);
            this.radUnderscore.Name = "radUnderscore";
            this.radUnderscore.Size = new System.Drawing.Size(160, 32);
            this.radUnderscore.TabIndex = 1;
            this.radUnderscore.Text = "_ (Unterstrich)";
            this.radUnderscore.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radUnderscore.UseVisualStyleBackColor = true;
            this.radUnderscore.CheckedChanged += this.DateTime_CheckedChanged;
            // 
            // radNone
            // 
            this.radNone.Appearance = System.Windows.Forms.Appearance.Button;
            this.radNone.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radNone.Location = new System.Drawing.Point(21, 170);
            this.radNone.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radNone.MinimumSize = new System.Drawing.Size(133, 0);
            this.radNone.Name = "radNone";
            this.radNone.Size = new System.Drawing.Size(160, 32);
            this.radNone.TabIndex = 0;
            this.radNone.Text = "keines";
            this.radNone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radNone.UseVisualStyleBackColor = true;
            this.radNone.CheckedChanged += this.DateTime_CheckedChanged;
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Location = new System.Drawing.Point(322, 315);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(120, 32);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Location = new System.Drawing.Point(194, 315);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(120, 32);
            this.cmdOK.TabIndex = 5;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            // 
            // frmTimeStamp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(462, 365);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.grpSeparator);
            this.Controls.Add(this.txtExample);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblExample);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTimeStamp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TORDARIX TimeStamp";
            this.Load += this.frmTimeStamp_Load;
            this.groupBox1.ResumeLayout(false);
            this.grpSeparator.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
