/*
 * Shows the languages of the Trans object passed in and adds or removes them directly on that
 * shared object, so closing the form undoes nothing. After each change FillList rebuilds the list
 * from TranslationObject.Languages, which shows whatever AddLanguage or RemoveLanguage made of the
 * input. Close returns DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalteNix.Custom_Controls;

namespace CalteNix
{
    /// <summary>
    /// The languages of the translation database: a new language is added to every expression as
    /// not translated, a removed one takes its texts with it. Trans saves the database each time.
    /// </summary>
    public class frmLanguages : TORDARIX_FormWithAntiAlias, TORDARIX_ILocalizable
    {
        /// <summary>
        /// The caller's object, changed in place by both buttons.
        /// </summary>
        private Trans TranslationObject;

        private ListBox lstLanguages;
        private TextBox txtNewLanguage;
        private Button cmdAdd;
        private Button cmdRemove;
        private Button cmdClose;
        private IContainer components = null;

        public frmLanguages(Trans TranslationObject)
        {
            InitializeComponent();
            this.TranslationObject = TranslationObject;
            FillList();
        }

        public void InitializeLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                Text = "Sprachen";
                cmdAdd.Text = "Hinzufügen";
                cmdRemove.Text = "Entfernen";
                cmdClose.Text = "Schließen";
            }
        }

        private void FillList()
        {
            // Cleared first so that repeated calls after each change do not list a language twice.
            lstLanguages.Items.Clear();
            foreach (string sLang in TranslationObject.Languages)
            {
                lstLanguages.Items.Add(sLang);
            }
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            // The trimmed text is passed without any check here, so a blank or already listed name
            // is left to AddLanguage; the box is emptied either way.
            TranslationObject.AddLanguage(txtNewLanguage.Text.Trim());
            txtNewLanguage.Text = "";
            FillList();
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            // Without a selected language the button does nothing.
            if (lstLanguages.SelectedItem == null) return;
            string language = lstLanguages.SelectedItem.ToString();
            // The language and its texts are removed only after an explicit Yes; No or closing the
            // box keeps everything.
            if (MessageBox.Show((TORDARIX_Utility.Language == "Deutsch" ? "Sprache und alle ihre Texte löschen: " : "Delete the language and all its texts: ") + language + "?",
                                "TORDARIX TMM", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            TranslationObject.RemoveLanguage(language);
            FillList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton makes Enter run Add, and CancelButton makes Escape run Close, which ends
        /// the dialog with OK.
        /// </summary>
        private void InitializeComponent()
        {
            lstLanguages = new ListBox();
            txtNewLanguage = new TextBox();
            cmdAdd = new Button();
            cmdRemove = new Button();
            cmdClose = new Button();
            SuspendLayout();

            lstLanguages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstLanguages.Location = new Point(10, 10);
            lstLanguages.Name = "lstLanguages";
            lstLanguages.Size = new Size(200, 160);

            txtNewLanguage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtNewLanguage.Location = new Point(10, 180);
            txtNewLanguage.Name = "txtNewLanguage";
            txtNewLanguage.Size = new Size(200, 23);

            cmdAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdAdd.Image = Properties.Resources.db_add;
            cmdAdd.ImageAlign = ContentAlignment.MiddleLeft;
            cmdAdd.Location = new Point(220, 176);
            cmdAdd.Name = "cmdAdd";
            cmdAdd.Size = new Size(110, 28);
            cmdAdd.Text = "Add";
            cmdAdd.Click += new EventHandler(cmdAdd_Click);

            cmdRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdRemove.Image = Properties.Resources.NotAvailable;
            cmdRemove.ImageAlign = ContentAlignment.MiddleLeft;
            cmdRemove.Location = new Point(220, 10);
            cmdRemove.Name = "cmdRemove";
            cmdRemove.Size = new Size(110, 28);
            cmdRemove.Text = "Remove";
            cmdRemove.Click += new EventHandler(cmdRemove_Click);

            cmdClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdClose.DialogResult = DialogResult.OK;
            cmdClose.Image = Properties.Resources.exit;
            cmdClose.ImageAlign = ContentAlignment.MiddleLeft;
            cmdClose.Location = new Point(220, 214);
            cmdClose.Name = "cmdClose";
            cmdClose.Size = new Size(110, 28);
            cmdClose.Text = "Close";

            AcceptButton = cmdAdd;
            CancelButton = cmdClose;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(340, 252);
            Controls.Add(lstLanguages);
            Controls.Add(txtNewLanguage);
            Controls.Add(cmdAdd);
            Controls.Add(cmdRemove);
            Controls.Add(cmdClose);
            Font = new Font("Calibri", 8.25F);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "frmLanguages";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Languages";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
