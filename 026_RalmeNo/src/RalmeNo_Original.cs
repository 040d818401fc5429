/*
 * A dialog lets the user pick what a timestamp contains (date, time, or both in either order) and
 * which separator joins its parts, and shows a live preview built from the current clock. The
 * constructor builds the controls, sets their captions for the chosen language, then renders the
 * first preview. Every content and separator radio button routes through one handler to
 * displayExample, which rebuilds the preview and stores the choice in TSC and TSS for the caller
 * to read after the dialog closes. Two serializable classes hold lists of original and converted
 * file path pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalmeNo
{
    public partial class frmTimeStamp : Form
    {
        public frmTimeStamp(string language)
        {
            // Must run first, because InitializeLanguage and displayExample both use controls
            // created here.
            this.InitializeComponent();
            this.InitializeLanguage(language);
            // Seeds the preview, TSC and TSS from the radio buttons that the designer marks as
            // checked.
            this.displayExample();
        }
        /// <summary>
        /// Only the exact string "Deutsch" gives German captions; any other value, including null,
        /// falls to English. Any exception is swallowed, so captions may stay as the designer set
        /// them.
        /// </summary>
        private void InitializeLanguage(string language)
        {
            try
            {
                if (language == "Deutsch")
                {
                    this.groupBox1.Text = "Format";
                    this.radDateTime.Text = "Datum und Zeit";
                    this.radTimeDate.Text = "Zeit und Datum";
                    this.radDate.Text = "Datum";
                    this.radTime.Text = "Zeit";
                    this.lblExample.Text = "Beispiel:";
                    this.grpSeparator.Text = "Trennzeichen";
                    this.radMinus.Text = "- (Minus)";
                    this.radSpace.Text = "(Leerzeichen)";
                    this.radUnderscore.Text = "_ (Unterstrich)";
                    this.radNone.Text = "keines";
                    this.cmdCancel.Text = "Abbruch";
                    this.cmdOK.Text = "OK";
                    this.Text = "TORDARIX TimeStamp";
                }
                else
                {
                    this.groupBox1.Text = "Format";
                    this.radDateTime.Text = "Date and Time";
                    this.radTimeDate.Text = "Time and Date";
                    this.radDate.Text = "Date";
                    this.radTime.Text = "Time";
                    this.lblExample.Text = "Example:";
                    this.grpSeparator.Text = "Separator";
                    this.radMinus.Text = "- (Minus)";
                    this.radSpace.Text = "(Space)";
                    this.radUnderscore.Text = "_ (Underscore)";
                    this.radNone.Text = "none";
                    this.cmdCancel.Text = "Cancel";
                    this.cmdOK.Text = "OK";
                    this.Text = "TORDARIX TimeStamp";
                }
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Rebuilds the preview from DateTime.Now and the checked radio buttons, and writes the
        /// matching enum values to TSS and TSC.
        /// </summary>
        private void displayExample()
        {
            // Clear Textbox
             this.txtExample.Clear();

            // Nimm die aktuelle Zeit
            System.DateTime dt = System.DateTime.Now;
            // Stays a minus when no separator button is checked.
            string del = "-";
            if (this.radMinus.Checked)
            {
                del = "-";
                this.TSS = TimeStampSeparator.Minus;
            }
            else if (this.radNone.Checked)
            {
                del = "";
                this.TSS = TimeStampSeparator.None;
            }
            else if (this.radSpace.Checked)
            {
                del = " ";
                this.TSS = TimeStampSeparator.Space;
            }
            else if (this.radUnderscore.Checked)
            {
                del = "_";
                this.TSS = TimeStampSeparator.Underscore;
            }

            // Zeit
            string time = ((dt.TimeOfDay.Hours.ToString().Length == 1) ? "0" + dt.TimeOfDay.Hours.ToString() : dt.TimeOfDay.Hours.ToString()) + del +
                    ((dt.TimeOfDay.Minutes.ToString().Length == 1) ? "0" + dt.TimeOfDay.Minutes.ToString() : dt.TimeOfDay.Minutes.ToString()) + del +
                    ((dt.TimeOfDay.Seconds.ToString().Length == 1) ? "0" + dt.TimeOfDay.Seconds.ToString() : dt.TimeOfDay.Seconds.ToString());

            // Datum
            string date = dt.Date.ToShortDateString().Replace(".", del).Replace("\\", del).Replace("/", del);

            // Prüfe, welche Kombination angegeben wurde
            if (this.radDate.Checked)
            {
                this._SampleTimeStamp = date;
                this.TSC = TimeStampContent.Date;
            }
            else if (this.radTime.Checked)
            {
                this._SampleTimeStamp = time;
                this.TSC = TimeStampContent.Time;
            }
            else if (this.radDateTime.Checked)
            {
                // The separator also joins date and time, so with none chosen the two run together
                // with no gap.
                this._SampleTimeStamp = date + del + time;
                this.TSC =TimeStampContent.DateTime;
            }
            else if (this.radTimeDate.Checked)
            {
                this._SampleTimeStamp = time + del + date;
                this.TSC = TimeStampContent.TimeDate;
            }

            // If no content button is checked, the previous sample text and TSC are shown and kept
            // unchanged.
            this.txtExample.Text = this._SampleTimeStamp;

        }


        /// <summary>
        /// Default matches radDateTime, which the designer checks at start.
        /// </summary>
        private TimeStampContent tsc = TimeStampContent.DateTime;
        public TimeStampContent TSC
        {
            get { return tsc; }
            set { tsc = value; }
        }


        /// <summary>
        /// Default matches radMinus, which the designer checks at start.
        /// </summary>
        private TimeStampSeparator tss = TimeStampSeparator.Minus;
        public TimeStampSeparator TSS
        {
            get { return tss; }
            set { tss = value; }
        }


        /// <summary>
        /// Shared by all eight radio buttons. Switching buttons raises it for the one unchecked and
        /// the one checked, so the preview is rebuilt twice; each run reads the current state, so
        /// the result is the same.
        /// </summary>
        private void DateTime_CheckedChanged(object sender, EventArgs e)
        {
            this.displayExample();
        }

        private string _SampleTimeStamp = "";

        /// <summary>
        /// Invalidate only asks for a repaint of the form.
        /// </summary>
        private void frmTimeStamp_Load(object sender, EventArgs e)
        {
            this.Invalidate();
        }
    }
}


namespace RalmeNo
{
    [Serializable()]
    public class FX64ConvertedPath
    {
        private List<TORDARIX_PathPair> _convertedFiles = new List<TORDARIX_PathPair>();
        /// <summary>
        /// The setter replaces the whole list, so callers holding the old list no longer see
        /// changes made through this property.
        /// </summary>
        public List<TORDARIX_PathPair> ConvertedFiles
        {
            get { return _convertedFiles; }
            set { _convertedFiles = value; }
        }
        public FX64ConvertedPath()
        {
            
        }
    }
    [Serializable()]
    public class TORDARIX_PathPair
    {
        /// <summary>
        /// Fields start as empty strings, so a pair made with the parameterless constructor has no
        /// null paths.
        /// </summary>
        private string _convertedFilePath = "";
        public string ConvertedFilePath
        {
            get { return _convertedFilePath; }
            set { _convertedFilePath = value; }
        }

        private string _originalFilePath = "";
        public string OriginalFilePath
        {
            get { return _originalFilePath; }
            set { _originalFilePath = value; }
        }

        private string _projectProperyValue = "";
        public string ProjectProperyValue
        {
            get { return _projectProperyValue; }
            set { _projectProperyValue = value; }
        }

        public TORDARIX_PathPair()
        { }
        /// <summary>
        /// Leaves ProjectProperyValue empty.
        /// </summary>
        public TORDARIX_PathPair(string argOriginalFilePath, string argConvertedFilePath)
        {
            this._originalFilePath = argOriginalFilePath;
            this._convertedFilePath = argConvertedFilePath;
        }
        public TORDARIX_PathPair(string argOriginalFilePath, string argConvertedFilePath, string argProjectPropertyValue)
        {
            this._originalFilePath = argOriginalFilePath;
            this._convertedFilePath = argConvertedFilePath;
            this._projectProperyValue = argProjectPropertyValue;
        }

        public override string ToString()
        {
            // Gives, for example, "Converted: b.txt - Original: a.txt".
            return "Converted: " + this._convertedFilePath + " - Original: " + this._originalFilePath;
        }
    }

    public partial class frmTimeStamp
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
            // Only managed components are released here, and only when disposing is true.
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
            this.groupBox1.Location = new System.Drawing.Point(16, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(244, 218);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Format";
            // 
            // radDateTime
            // 
            this.radDateTime.Appearance = System.Windows.Forms.Appearance.Button;
            this.radDateTime.Checked = true;
            this.radDateTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radDateTime.Location = new System.Drawing.Point(21, 37);
            this.radDateTime.Margin = new System.Windows.Forms.Padding(6);
            this.radDateTime.MinimumSize = new System.Drawing.Size(100, 0);
            this.radDateTime.Name = "radDateTime";
            this.radDateTime.Size = new System.Drawing.Size(200, 32);
            this.radDateTime.TabIndex = 3;
            this.radDateTime.TabStop = true;
            this.radDateTime.Text = "Datum und Zeit";
            this.radDateTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radDateTime.UseVisualStyleBackColor = true;
            this.radDateTime.CheckedChanged += new System.EventHandler(this.DateTime_CheckedChanged);
            // 
            // radTimeDate
            // 
            this.radTimeDate.Appearance = System.Windows.Forms.Appearance.Button;
            this.radTimeDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radTimeDate.Location = new System.Drawing.Point(21, 81);
            this.radTimeDate.Margin = new System.Windows.Forms.Padding(6);
            this.radTimeDate.MinimumSize = new System.Drawing.Size(100, 0);
            this.radTimeDate.Name = "radTimeDate";
            this.radTimeDate.Size = new System.Drawing.Size(200, 32);
            this.radTimeDate.TabIndex = 2;
            this.radTimeDate.Text = "Zeit und Datum";
            this.radTimeDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radTimeDate.UseVisualStyleBackColor = true;
            this.radTimeDate.CheckedChanged += new System.EventHandler(this.DateTime_CheckedChanged);
            // 
            // radDate
            // 
            this.radDate.Appearance = System.Windows.Forms.Appearance.Button;
            this.radDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radDate.Location = new System.Drawing.Point(21, 125);
            this.radDate.Margin = new System.Windows.Forms.Padding(6);
            this.radDate.MinimumSize = new System.Drawing.Size(100, 0);
            this.radDate.Name = "radDate";
            this.radDate.Size = new System.Drawing.Size(200, 32);
            this.radDate.TabIndex = 1;
            this.radDate.Text = "Datum";
            this.radDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radDate.UseVisualStyleBackColor = true;
            this.radDate.CheckedChanged += new System.EventHandler(this.DateTime_CheckedChanged);
            // 
            // radTime
            // 
            this.radTime.Appearance = System.Windows.Forms.Appearance.Button;
            this.radTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radTime.Location = new System.Drawing.Point(21, 169);
            this.radTime.Margin = new System.Windows.Forms.Padding(6);
            this.radTime.MinimumSize = new System.Drawing.Size(100, 0);
            this.radTime.Name = "radTime";
            this.radTime.Size = new System.Drawing.Size(200, 32);
            this.radTime.TabIndex = 0;
            this.radTime.Text = "Zeit";
            this.radTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radTime.UseVisualStyleBackColor = true;
            this.radTime.CheckedChanged += new System.EventHandler(this.DateTime_CheckedChanged);
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(33, 256);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(64, 20);
            this.lblExample.TabIndex = 1;
            this.lblExample.Text = "Beispiel:";
            // 
            // txtExample
            // 
            this.txtExample.BackColor = System.Drawing.Color.White;
            this.txtExample.ForeColor = System.Drawing.Color.DimGray;
            this.txtExample.Location = new System.Drawing.Point(120, 253);
            this.txtExample.Name = "txtExample";
            this.txtExample.ReadOnly = true;
            this.txtExample.Size = new System.Drawing.Size(406, 27);
            this.txtExample.TabIndex = 2;
            // 
            // grpSeparator
            // 
            this.grpSeparator.Controls.Add(this.radMinus);
            this.grpSeparator.Controls.Add(this.radSpace);
            this.grpSeparator.Controls.Add(this.radUnderscore);
            this.grpSeparator.Controls.Add(this.radNone);
            this.grpSeparator.Location = new System.Drawing.Point(282, 12);
            this.grpSeparator.Name = "grpSeparator";
            this.grpSeparator.Size = new System.Drawing.Size(244, 218);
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
            this.radMinus.Margin = new System.Windows.Forms.Padding(6);
            this.radMinus.MinimumSize = new System.Drawing.Size(100, 0);
            this.radMinus.Name = "radMinus";
            this.radMinus.Size = new System.Drawing.Size(200, 32);
            this.radMinus.TabIndex = 3;
            this.radMinus.TabStop = true;
            this.radMinus.Text = "- (Minus)";
            this.radMinus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radMinus.UseVisualStyleBackColor = true;
            this.radMinus.CheckedChanged += new System.EventHandler(this.DateTime_CheckedChanged);
            // 
            // radSpace
            // 
            this.radSpace.Appearance = System.Windows.Forms.Appearance.Button;
            this.radSpace.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radSpace.Location = new System.Drawing.Point(21, 81);
            this.radSpace.Margin = new System.Windows.Forms.Padding(6);
            this.radSpace.MinimumSize = new System.Drawing.Size(100, 0);
            this.radSpace.Name = "radSpace";
            this.radSpace.Size = new System.Drawing.Size(200, 32);
            this.radSpace.TabIndex = 2;
            this.radSpace.Text = "(Leerzeichen)";
            this.radSpace.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radSpace.UseVisualStyleBackColor = true;
            this.radSpace.CheckedChanged += new System.EventHandler(this.DateTime_CheckedChanged);
            // 
            // radUnderscore
            // 
            this.radUnderscore.Appearance = System.Windows.Forms.Appearance.Button;
            this.radUnderscore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radUnderscore.Location = new System.Drawing.Point(21, 125);
            this.radUnderscore.Margin = new System.Windows.Forms.Padding(6);
            this.radUnderscore.MinimumSize = new System.Drawing.Size(100, 0);
            this.radUnderscore.Name = "radUnderscore";
            this.radUnderscore.Size = new System.Drawing.Size(200, 32);
            this.radUnderscore.TabIndex = 1;
            this.radUnderscore.Text = "_ (Unterstrich)";
            this.radUnderscore.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radUnderscore.UseVisualStyleBackColor = true;
            this.radUnderscore.CheckedChanged += new System.EventHandler(this.DateTime_CheckedChanged);
            // 
            // radNone
            // 
            this.radNone.Appearance = System.Windows.Forms.Appearance.Button;
            this.radNone.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radNone.Location = new System.Drawing.Point(21, 169);
            this.radNone.Margin = new System.Windows.Forms.Padding(6);
            this.radNone.MinimumSize = new System.Drawing.Size(100, 0);
            this.radNone.Name = "radNone";
            this.radNone.Size = new System.Drawing.Size(200, 32);
            this.radNone.TabIndex = 0;
            this.radNone.Text = "keines";
            this.radNone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radNone.UseVisualStyleBackColor = true;
            this.radNone.CheckedChanged += new System.EventHandler(this.DateTime_CheckedChanged);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Location = new System.Drawing.Point(326, 315);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(200, 32);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Location = new System.Drawing.Point(120, 315);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(200, 32);
            this.cmdOK.TabIndex = 5;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            // 
            // frmTimeStamp
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(543, 368);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.grpSeparator);
            this.Controls.Add(this.txtExample);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblExample);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmTimeStamp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TORDARIX TimeStamp";
            this.Load += new System.EventHandler(this.frmTimeStamp_Load);
            this.groupBox1.ResumeLayout(false);
            this.grpSeparator.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Controls created and laid out in InitializeComponent; cmdOK and cmdCancel carry
        /// DialogResult values, so clicking either closes a modal dialog with that result.
        /// </summary>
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
    }
}
