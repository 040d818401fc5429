/*
 * Modal dialog that asks for a non-empty string containing no character that is invalid in a
 * Windows file name. The OK button, or Return in the text box, validates the input. Valid input is
 * stored in selectedString and the form closes with OK. Invalid input shows a message and puts the
 * focus back in the text box. The Cancel button closes the form with a Cancel result through its
 * DialogResult.
 */
using System;
using System.Windows.Forms;

namespace RalmeNo
{
    /// <summary>
    /// Summary description for frmStringInput.
    /// </summary>
    public class frmStringInput : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stays null unless cmdOK_Click accepts an input.
        /// </summary>
        private string _selectedString;
        private System.Windows.Forms.Label lblString;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.TextBox txtInput;

        public string selectedString {get{return _selectedString;} set{_selectedString = value;}}

        private string msgInvalidString = "";
        private System.ComponentModel.IContainer components = null;
        
        public frmStringInput(string language)
        {
            InitializeComponent();
            InitializeLanguage(language);
        }

        /// <summary>
        /// Only the exact string "Deutsch" gives German texts; anything else gives English.
        /// </summary>
        private void InitializeLanguage(string language)
        {
            try
            {
                if(language == "Deutsch")
                {
                    this.lblString.Text = "Zeichen /-kette:";
                    this.cmdOK.Text = "OK";
                    this.cmdCancel.Text = "Abbruch";
                    this.Text = "Zeichen /-kette definieren";
                    this.msgInvalidString = "Ungültige Zeichenkette eingegeben";
                }
                else
                {
                    this.lblString.Text = "Character / String:";
                    this.cmdOK.Text = "OK";
                    this.cmdCancel.Text = "Cancel";
                    this.Text = "define Character / String";
                    this.msgInvalidString = "Invalid String";
                }
            }
            catch(Exception){}
        }

        /// <summary>
        /// Rejects an empty string and any string containing characters from
        /// Path.GetInvalidFileNameChars. For example, "a:b" is rejected because of ':'. A string of
        /// only spaces is accepted, since nothing else is checked.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            string userInput = this.txtInput.Text;
            bool isInputValid = true;

            if(userInput == "") {isInputValid = false;}
            if(!(userInput.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) == -1)) {isInputValid = false;}

            if(isInputValid)
            {
                this.selectedString = userInput;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(this.msgInvalidString,System.Windows.Forms.Application.ProductName);
                this.txtInput.Focus();
            }
        }

        private void txtInput_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyData includes modifier keys, so only a plain Return matches; Shift+Return does
            // not.
            if (e.KeyData == System.Windows.Forms.Keys.Return)
            {
                this.cmdOK_Click(null, null);
            }
        }

        /// <summary>
        /// Focusing and selecting all the text means typing replaces any existing text.
        /// </summary>
        private void frmStringInput_Shown(object sender, System.EventArgs e)
        {
            this.txtInput.Focus();
            this.txtInput.SelectAll();
        }

        private void frmStringInput_Load(object sender, System.EventArgs e)
        {
            this.Invalidate();
        }
        #region Vom Designer generierter Code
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
            base.Dispose(disposing);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblString = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblString
            // 
            this.lblString.AutoSize = true;
            this.lblString.Location = new System.Drawing.Point(22, 24);
            this.lblString.Name = "lblString";
            this.lblString.Size = new System.Drawing.Size(113, 20);
            this.lblString.TabIndex = 0;
            this.lblString.Text = "Zeichen /-kette:";
            // 
            // cmdOK
            // 
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdOK.Location = new System.Drawing.Point(286, 80);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(120, 32);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCancel.Location = new System.Drawing.Point(422, 80);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(120, 32);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "Abbruch";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // txtInput
            // 
            this.txtInput.Location = new System.Drawing.Point(161, 21);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(381, 27);
            this.txtInput.TabIndex = 1;
            this.txtInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInput_KeyDown);
            // 
            // frmStringInput
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(562, 127);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.lblString);
            this.Controls.Add(this.cmdOK);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmStringInput";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Zeichen /-kette definieren";
            this.Load += new System.EventHandler(this.frmStringInput_Load);
            this.Shown += new System.EventHandler(this.frmStringInput_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
