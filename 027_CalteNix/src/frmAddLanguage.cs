/*
 * Fills a combo box with the languages of a newly built Trans instance that are not in
 * ExistingLanguages and preselects the first one if any remain. OK stores the trimmed combo text
 * in SelectedLanguage and closes with DialogResult.OK, so callers read that field after ShowDialog
 * returns OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalteNix.Custom_Controls;

namespace CalteNix
{
    /// <summary>
    /// Picks one language of the translation database that the caller does not list yet (or a new
    /// name typed in).
    /// </summary>
    public class frmAddLanguage : TORDARIX_FormWithAntiAlias, TORDARIX_ILocalizable
    {
        /// <summary>
        /// Holds the trimmed text only after OK is pressed with a non-blank entry; until then it
        /// stays "".
        /// </summary>
        public string SelectedLanguage = "";

        private ComboBox cmbLanguage;
        private Button cmdOK;
        private Button cmdCancel;

        public frmAddLanguage(List<string> ExistingLanguages)
        {
            InitializeComponent();
            // List.Contains is case sensitive, so "deutsch" is still offered when "Deutsch" is
            // listed.
            foreach (string sLang in new Trans().Languages.Where(lang => !ExistingLanguages.Contains(lang)))
            {
                cmbLanguage.Items.Add(sLang);
            }
            if (cmbLanguage.Items.Count > 0) cmbLanguage.SelectedIndex = 0;
        }

        public void InitializeLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                Text = "Sprache hinzufügen";
                cmdCancel.Text = "Abbruch";
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            SelectedLanguage = cmbLanguage.Text.Trim();
            // cmdOK has no DialogResult of its own, so a blank or whitespace-only entry leaves the
            // dialog open with no result.
            if (SelectedLanguage == "") return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            cmbLanguage = new ComboBox();
            cmdOK = new Button();
            cmdCancel = new Button();
            SuspendLayout();

            cmbLanguage.Location = new Point(10, 12);
            cmbLanguage.Name = "cmbLanguage";
            cmbLanguage.Size = new Size(250, 23);

            cmdOK.Location = new Point(70, 48);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new Size(90, 28);
            cmdOK.Text = "OK";
            cmdOK.Click += new EventHandler(cmdOK_Click);

            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Location = new Point(170, 48);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new Size(90, 28);
            cmdCancel.Text = "Cancel";

            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(272, 88);
            Controls.Add(cmbLanguage);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            Font = new Font("Calibri", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "frmAddLanguage";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add Language";
            ResumeLayout(false);
        }
    }
}
