/*
 * Lists the expressions of a shared Trans object, one FX64Entity per row, with their text in the
 * source and target languages picked in the tool bar and a status. The picked languages are
 * written to TORDARIX_Utility.SourceLanguage and TargetLanguage, which FillLanguages reads to
 * preselect them the next time. FillList rebuilds every row from TranslationObject.Entities after
 * each filter, language or data change, and each row keeps its entity in Tag so that edit and
 * delete act on the entity objects themselves. Add, edit and import save at once; on closing, a
 * dirty database is saved and the parent window refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalteNix.Custom_Controls;
using RalmeNo;

namespace CalteNix
{
    /// <summary>
    /// The translation database: one row per expression with its source and target language text.
    /// Add and edit go through frmAddString, import through frmImport, the languages through
    /// frmLanguages; the filter box finds expressions. Changes are saved to the database file.
    /// </summary>
    public class frmTranslations : TORDARIX_FormWithAntiAlias, TORDARIX_ILocalizable
    {
        /// <summary>
        /// Shared with the caller and the sub-dialogs, which change it in place.
        /// </summary>
        private Trans TranslationObject;

        /// <summary>The window that opened the database; refreshed when it closes.</summary>
        public TalvaVio.IMain myParent = null;

        private ToolStrip tspMain;
        private ToolStripLabel labSource;
        private ToolStripComboBox cmbSource;
        private ToolStripLabel labTarget;
        private ToolStripComboBox cmbTarget;
        private ToolStripButton tspAdd;
        private ToolStripButton tspEdit;
        private ToolStripButton tspDelete;
        private ToolStripButton tspImport;
        private ToolStripButton tspLanguages;
        private ToolStripButton tspClose;
        private ToolStripLabel labFind;
        private ToolStripTextBox txtFind;
        private TORDARIX_ListView lvwTranslations;
        private ColumnHeader clmSource;
        private ColumnHeader clmTarget;
        private ColumnHeader clmStatus;
        private Label lblCount;
        private IContainer components = null;

        public frmTranslations(Trans TranslationObject, string SearchText)
        {
            InitializeComponent();
            this.TranslationObject = TranslationObject;

            // The languages must be filled first because FillList reads the combo texts; setting
            // txtFind raises TextChanged and so already refills when the text changes, and the
            // explicit call covers an unchanged, empty box.
            FillLanguages();
            txtFind.Text = SearchText;
            FillList();
        }

        public void InitializeLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                Text = "Übersetzungsdatenbank";
                labSource.Text = "Quelle";
                labTarget.Text = "Ziel";
                tspAdd.Text = "Hinzufügen";
                tspEdit.Text = "Bearbeiten";
                tspDelete.Text = "Löschen";
                tspImport.Text = "Importieren";
                tspLanguages.Text = "Sprachen";
                tspClose.Text = "Schließen";
                labFind.Text = "Suchen";
            }
        }

        private void FillLanguages()
        {
            // The handlers are detached while the combos are refilled; otherwise setting the
            // source index would write the still-empty target text into
            // TORDARIX_Utility.TargetLanguage before it is read for the target selection.
            cmbSource.SelectedIndexChanged -= cmbLanguage_SelectedIndexChanged;
            cmbTarget.SelectedIndexChanged -= cmbLanguage_SelectedIndexChanged;
            cmbSource.Items.Clear();
            cmbTarget.Items.Clear();
            foreach (string sLang in TranslationObject.Languages)
            {
                cmbSource.Items.Add(sLang);
                cmbTarget.Items.Add(sLang);
            }
            // IndexOf gives -1 for a stored language that no longer exists, and Max turns that
            // into the first entry; index 0 needs at least one language in the list.
            cmbSource.SelectedIndex = Math.Max(0, cmbSource.Items.IndexOf(TORDARIX_Utility.SourceLanguage));
            cmbTarget.SelectedIndex = Math.Max(0, cmbTarget.Items.IndexOf(TORDARIX_Utility.TargetLanguage));
            cmbSource.SelectedIndexChanged += cmbLanguage_SelectedIndexChanged;
            cmbTarget.SelectedIndexChanged += cmbLanguage_SelectedIndexChanged;
        }

        /// <summary>
        /// One row per expression whose source or target text contains the filter text (any case).
        /// </summary>
        private void FillList()
        {
            // A language index below zero or beyond an entity's Localizations yields an empty cell
            // rather than an exception.
            int iSource = TranslationObject.GetLanguageIndex(cmbSource.Text);
            int iTarget = TranslationObject.GetLanguageIndex(cmbTarget.Text);
            // The filter is lowercased once, and both texts are lowercased before comparing, so
            // "bolt" matches "Hex Bolt" in either column.
            string filter = txtFind.Text.Trim().ToLower();

            lvwTranslations.BeginUpdate();
            lvwTranslations.Items.Clear();
            clmSource.Text = cmbSource.Text;
            clmTarget.Text = cmbTarget.Text;
            foreach (FX64Entity ent in TranslationObject.Entities)
            {
                string source = iSource >= 0 && iSource < ent.Localizations.Count ? ent.Localizations[iSource].Value : "";
                string target = iTarget >= 0 && iTarget < ent.Localizations.Count ? ent.Localizations[iTarget].Value : "";
                if (filter != "" && !source.ToLower().Contains(filter) && !target.ToLower().Contains(filter)) continue;

                // Neutral takes precedence, and Not translated requires the target text to equal
                // Trans.NOT_TRANSLATED exactly.
                ListViewItem item = new ListViewItem(new string[] { source, target, ent.IsNeutral ? "Neutral" : target == Trans.NOT_TRANSLATED ? "Not translated" : "Translated" });
                item.Tag = ent;
                // Neutral rows get a light blue background and untranslated rows a light yellow
                // one; translated rows keep the default.
                if (ent.IsNeutral) item.BackColor = Color.FromArgb(237, 237, 255);
                else if (target == Trans.NOT_TRANSLATED) item.BackColor = Color.FromArgb(255, 255, 237);
                lvwTranslations.Items.Add(item);
            }
            lvwTranslations.EndUpdate();
            // Shows shown rows against all entities, for example "12 / 340" while a filter is set.
            lblCount.Text = lvwTranslations.Items.Count + " / " + TranslationObject.Entities.Count;
        }

        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both languages are stored even when only one combo changed.
            TORDARIX_Utility.SourceLanguage = cmbSource.Text;
            TORDARIX_Utility.TargetLanguage = cmbTarget.Text;
            FillList();
        }

        private void txtFind_TextChanged(object sender, EventArgs e)
        {
            FillList();
        }

        private void tspAdd_Click(object sender, EventArgs e)
        {
            // The dialog starts with the find text as the source text, so a search that found
            // nothing can be turned into a new entry.
            ListViewItem newItem = new ListViewItem(new string[] { txtFind.Text, "" });
            using (frmAddString frm = new frmAddString(newItem))
            {
                // A cancelled dialog or an empty source text adds nothing; the using block still
                // disposes the dialog on return.
                if (frm.ShowDialog(this) != DialogResult.OK || newItem.Text == "") return;
            }
            // An empty target is stored as Trans.NOT_TRANSLATED, so the new row shows as Not
            // translated.
            TranslationObject.SetTranslatedString(newItem.Text, cmbSource.Text, newItem.SubItems[1].Text == "" ? Trans.NOT_TRANSLATED : newItem.SubItems[1].Text, cmbTarget.Text, TORDARIX_Utility.UserName);
            TranslationObject.Save();
            FillList();
        }

        private void tspEdit_Click(object sender, EventArgs e)
        {
            if (lvwTranslations.SelectedItems.Count == 0) return;
            ListViewItem item = lvwTranslations.SelectedItems[0];
            FX64Entity ent = item.Tag as FX64Entity;
            // The dialog gets a copy of the row's texts, so cancelling leaves the visible row
            // unchanged.
            ListViewItem editItem = new ListViewItem(new string[] { item.Text, item.SubItems[1].Text });
            using (frmAddString frm = new frmAddString(editItem))
            {
                if (frm.ShowDialog(this) != DialogResult.OK) return;
            }
            // The source is applied first and then the target; a language that is not found, a
            // missing slot or an unchanged text is skipped, so only changed texts get a new author
            // and time, and when both combos name the same language the target text wins.
            foreach (var change in new[] { new { Lang = cmbSource.Text, Value = editItem.Text }, new { Lang = cmbTarget.Text, Value = editItem.SubItems[1].Text } })
            {
                int index = TranslationObject.GetLanguageIndex(change.Lang);
                if (index < 0 || index >= ent.Localizations.Count || ent.Localizations[index].Value == change.Value) continue;
                // Clearing a text stores the NOT_TRANSLATED marker instead of "".
                ent.Localizations[index].Value = change.Value == "" ? Trans.NOT_TRANSLATED : change.Value;
                ent.Localizations[index].LastModifiedBy = TORDARIX_Utility.UserName;
                ent.Localizations[index].LastModified = DateTime.Now;
            }
            // Saved even when no text changed.
            TranslationObject.Save();
            FillList();
        }

        private void tspDelete_Click(object sender, EventArgs e)
        {
            if (lvwTranslations.SelectedItems.Count == 0) return;
            if (MessageBox.Show(TORDARIX_Utility.Language == "Deutsch" ? "Ausgewählte Einträge löschen?" : "Delete the selected entries?", "TORDARIX TMM",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            // All selected rows are removed in one call; there is no Save here, so within this
            // form the Dirty check on closing is what writes the removal.
            TranslationObject.RemoveEntities(lvwTranslations.SelectedItems.OfType<ListViewItem>().Select(item => item.Tag as FX64Entity).ToList());
            FillList();
        }

        private void tspImport_Click(object sender, EventArgs e)
        {
            // The trial flag comes from the parent window when one is set and otherwise from
            // TORDARIX_Utility.
            using (TalvaVio.UI.frmImport frm = new TalvaVio.UI.frmImport(myParent != null ? myParent.bIsTrial : TORDARIX_Utility.bIsTrial, TranslationObject))
            {
                if (frm.ShowDialog(this) != DialogResult.OK) return;
            }
            TranslationObject.Save();
            // An import can bring in new languages, so the combos are refilled before the list.
            FillLanguages();
            FillList();
        }

        private void tspLanguages_Click(object sender, EventArgs e)
        {
            using (frmLanguages frm = new frmLanguages(TranslationObject))
            {
                // The result is ignored because frmLanguages changes TranslationObject directly,
                // so the combos and list are always refreshed.
                frm.ShowDialog(this);
            }
            FillLanguages();
            FillList();
        }

        private void tspClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Saves only pending changes, then refreshes the parent afterwards so that it sees the
            // saved state.
            if (TranslationObject.Dirty) TranslationObject.Save();
            if (myParent != null) myParent.UpdateUI();
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>The find box keeps its width: Mono sizes a tool strip text box to its text, 0 px while empty.</summary>
        private class FindTextBox : ToolStripTextBox
        {
            public override Size GetPreferredSize(Size constrainingSize)
            {
                // Only the width is fixed at 150 px; the height still comes from the base class.
                return new Size(150, base.GetPreferredSize(constrainingSize).Height);
            }
        }

        private void InitializeComponent()
        {
            components = new Container();
            tspMain = new ToolStrip();
            labSource = new ToolStripLabel();
            cmbSource = new ToolStripComboBox();
            labTarget = new ToolStripLabel();
            cmbTarget = new ToolStripComboBox();
            tspAdd = new ToolStripButton();
            tspEdit = new ToolStripButton();
            tspDelete = new ToolStripButton();
            tspImport = new ToolStripButton();
            tspLanguages = new ToolStripButton();
            tspClose = new ToolStripButton();
            labFind = new ToolStripLabel();
            txtFind = new FindTextBox();
            lvwTranslations = new TORDARIX_ListView();
            clmSource = new ColumnHeader();
            clmTarget = new ColumnHeader();
            clmStatus = new ColumnHeader();
            lblCount = new Label();
            tspMain.SuspendLayout();
            SuspendLayout();

            // tspMain
            tspMain.Items.AddRange(new ToolStripItem[] { labSource, cmbSource, labTarget, cmbTarget, new ToolStripSeparator(),
                tspAdd, tspEdit, tspDelete, tspImport, tspLanguages, new ToolStripSeparator(), labFind, txtFind, new ToolStripSeparator(), tspClose });
            tspMain.Name = "tspMain";
            labSource.Text = "Source";
            cmbSource.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSource.Name = "cmbSource";
            labTarget.Text = "Target";
            cmbTarget.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTarget.Name = "cmbTarget";
            tspAdd.Image = Properties.Resources.db_add;
            tspAdd.Name = "tspAdd";
            tspAdd.Text = "Add";
            tspAdd.Click += new EventHandler(tspAdd_Click);
            tspEdit.Image = Properties.Resources.editpaste;
            tspEdit.Name = "tspEdit";
            tspEdit.Text = "Edit";
            tspEdit.Click += new EventHandler(tspEdit_Click);
            tspDelete.Image = Properties.Resources.NotAvailable;
            tspDelete.Name = "tspDelete";
            tspDelete.Text = "Delete";
            tspDelete.Click += new EventHandler(tspDelete_Click);
            tspImport.Image = Properties.Resources.fileopen;
            tspImport.Name = "tspImport";
            tspImport.Text = "Import";
            tspImport.Click += new EventHandler(tspImport_Click);
            tspLanguages.Image = Properties.Resources.db;
            tspLanguages.Name = "tspLanguages";
            tspLanguages.Text = "Languages";
            tspLanguages.Click += new EventHandler(tspLanguages_Click);
            labFind.Text = "Find";
            txtFind.Name = "txtFind";
            txtFind.Size = new Size(150, 25);
            txtFind.TextChanged += new EventHandler(txtFind_TextChanged);
            tspClose.Image = Properties.Resources.exit;
            tspClose.Name = "tspClose";
            tspClose.Text = "Close";
            tspClose.Click += new EventHandler(tspClose_Click);

            // lvwTranslations
            lvwTranslations.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvwTranslations.Columns.AddRange(new ColumnHeader[] { clmSource, clmTarget, clmStatus });
            lvwTranslations.FullRowSelect = true;
            lvwTranslations.HideSelection = false;
            lvwTranslations.Location = new Point(8, 32);
            lvwTranslations.Name = "lvwTranslations";
            lvwTranslations.Size = new Size(1084, 410);
            lvwTranslations.View = View.Details;
            lvwTranslations.MouseDoubleClick += new MouseEventHandler((s, e) => tspEdit_Click(s, e));
            clmSource.Width = 480;
            clmTarget.Width = 480;
            clmStatus.Text = "Status";
            clmStatus.Width = 90;

            // lblCount
            lblCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblCount.AutoSize = true;
            lblCount.Location = new Point(8, 448);
            lblCount.Name = "lblCount";

            // frmTranslations
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(1100, 470);
            Controls.Add(lblCount);
            Controls.Add(lvwTranslations);
            Controls.Add(tspMain);
            Font = new Font("Calibri", 8.25F);
            MinimumSize = new Size(600, 300);
            Name = "frmTranslations";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Translation Database";
            tspMain.ResumeLayout(false);
            tspMain.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
