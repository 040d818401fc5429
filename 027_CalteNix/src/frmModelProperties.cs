/*
 * Edits a deep copy of an iPropertySettings: the constructor copies every LanguageProperty of
 * every row into a new definition, so the caller's object is untouched and OK only means the
 * caller can read the edited copy from ModeliPropertyDefinition. Each list row shows one
 * assignment, with one column per language from ContainedLanguages, and keeps its
 * List<LanguageProperty> in Tag. The menu handlers use that Tag to find the row in PropertyTable
 * by reference, change the table and then call FillList, which rebuilds columns and rows.
 * Double-clicking a row runs the same handler as Edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalteNix.Custom_Controls;
using LanguageProperty = iPropertySettings.iPropertySettings.LanguageProperty;

namespace CalteNix
{
    /// <summary>
    /// The model iProperties whose values are translated: one row per property assignment, with the
    /// property name in each language (edited with frmAddEditiProperty). OK hands back the edited
    /// definition; Cancel leaves the caller's one as it was.
    /// </summary>
    public class frmModelProperties : TORDARIX_FormWithAntiAlias, TORDARIX_ILocalizable
    {
        /// <summary>
        /// After construction this is the copy, not the argument; it is valid to read once
        /// ShowDialog has returned OK.
        /// </summary>
        public iPropertySettings.iPropertySettings ModeliPropertyDefinition;

        private ListView lvwProperties;
        private ContextMenuStrip ctxProperties;
        private ToolStripMenuItem tspAdd;
        private ToolStripMenuItem tspEdit;
        private ToolStripMenuItem tspDelete;
        private Button cmdOK;
        private Button cmdCancel;
        private IContainer components = null;

        public frmModelProperties(iPropertySettings.iPropertySettings ModeliPropertyDefinition)
        {
            InitializeComponent();
            this.ModeliPropertyDefinition = new iPropertySettings.iPropertySettings();
            foreach (List<LanguageProperty> row in ModeliPropertyDefinition.PropertyTable)
            {
                // A new LanguageProperty is built for each entry, so edits made here never reach
                // the caller's objects.
                this.ModeliPropertyDefinition.PropertyTable.Add(row.Select(lp => new LanguageProperty(lp.Language, lp.PropertyName, lp.PropertyValue, lp.PropertyExpression)).ToList());
            }
            FillList();
        }

        public void InitializeLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                Text = "Modell iProperties";
                tspAdd.Text = "iProperty hinzufügen";
                tspEdit.Text = "Bearbeiten";
                tspDelete.Text = "Löschen";
                cmdCancel.Text = "Abbruch";
            }
        }

        private void FillList()
        {
            // Columns are rebuilt on every call because the language set is read again from the
            // definition, which an add or edit may have changed.
            string[] languages = ModeliPropertyDefinition.ContainedLanguages;
            lvwProperties.BeginUpdate();
            lvwProperties.Columns.Clear();
            lvwProperties.Items.Clear();
            foreach (string language in languages)
            {
                lvwProperties.Columns.Add(language, 150);
            }
            foreach (List<LanguageProperty> row in ModeliPropertyDefinition.PropertyTable)
            {
                // Each cell holds the PropertyName for its column's language, or "" when the row
                // has no entry for it; with columns [English, Deutsch] and a row holding only
                // English "Title", the cells are ["Title", ""].
                ListViewItem item = new ListViewItem(languages.Select(language => iPropertySettings.iPropertySettings.GetPropertyByLanguage(row, language)?.PropertyName ?? "").ToArray());
                // Tag keeps the same list instance that is stored in PropertyTable, which the
                // IndexOf and Remove calls below rely on, since List equality is by reference.
                item.Tag = row;
                lvwProperties.Items.Add(item);
            }
            lvwProperties.EndUpdate();
        }

        private void tspAdd_Click(object sender, EventArgs e)
        {
            // A new assignment starts with the languages the definition already uses.
            var row = ModeliPropertyDefinition.ContainedLanguages.Select(language => new LanguageProperty(language, "", "", "")).ToList();
            using (frmAddEditiProperty frm = new frmAddEditiProperty(row))
            {
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                // The list the dialog hands back is appended as it is.
                ModeliPropertyDefinition.PropertyTable.Add(frm.PropertyTranslations);
            }
            FillList();
        }

        private void tspEdit_Click(object sender, EventArgs e)
        {
            if (lvwProperties.SelectedItems.Count == 0) return;
            var row = lvwProperties.SelectedItems[0].Tag as List<LanguageProperty>;
            // ToList passes a new list holding the same LanguageProperty objects, so the dialog
            // can add or drop entries without changing the row's list.
            using (frmAddEditiProperty frm = new frmAddEditiProperty(row.ToList()))
            {
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                // The row is replaced at the index found by reference, so the order of
                // PropertyTable is kept.
                ModeliPropertyDefinition.PropertyTable[ModeliPropertyDefinition.PropertyTable.IndexOf(row)] = frm.PropertyTranslations;
            }
            FillList();
        }

        private void tspDelete_Click(object sender, EventArgs e)
        {
            // Every selected row is removed; Remove returns false for a list that is not found
            // instead of throwing.
            foreach (ListViewItem item in lvwProperties.SelectedItems)
            {
                ModeliPropertyDefinition.PropertyTable.Remove(item.Tag as List<LanguageProperty>);
            }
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
        /// OK and Cancel end the dialog only through their DialogResult, and Enter and Escape
        /// trigger them as AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            lvwProperties = new ListView();
            ctxProperties = new ContextMenuStrip(components);
            tspAdd = new ToolStripMenuItem();
            tspEdit = new ToolStripMenuItem();
            tspDelete = new ToolStripMenuItem();
            cmdOK = new Button();
            cmdCancel = new Button();
            ctxProperties.SuspendLayout();
            SuspendLayout();

            ctxProperties.Items.AddRange(new ToolStripItem[] { tspAdd, tspEdit, tspDelete });
            ctxProperties.Name = "ctxProperties";
            tspAdd.Image = Properties.Resources.db_add;
            tspAdd.Name = "tspAdd";
            tspAdd.Text = "Add iProperty";
            tspAdd.Click += new EventHandler(tspAdd_Click);
            tspEdit.Image = Properties.Resources.editpaste;
            tspEdit.Name = "tspEdit";
            tspEdit.Text = "Edit";
            tspEdit.Click += new EventHandler(tspEdit_Click);
            tspDelete.Image = Properties.Resources.NotAvailable;
            tspDelete.Name = "tspDelete";
            tspDelete.Text = "Delete";
            tspDelete.Click += new EventHandler(tspDelete_Click);

            lvwProperties.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvwProperties.ContextMenuStrip = ctxProperties;
            lvwProperties.FullRowSelect = true;
            lvwProperties.HideSelection = false;
            lvwProperties.Location = new Point(10, 10);
            lvwProperties.Name = "lvwProperties";
            lvwProperties.Size = new Size(480, 250);
            lvwProperties.View = View.Details;
            lvwProperties.MouseDoubleClick += new MouseEventHandler((s, e) => tspEdit_Click(s, e));

            cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.DialogResult = DialogResult.OK;
            cmdOK.Image = Properties.Resources.save;
            cmdOK.ImageAlign = ContentAlignment.MiddleLeft;
            cmdOK.Location = new Point(280, 270);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new Size(100, 28);
            cmdOK.Text = "OK";

            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Image = Properties.Resources.exit;
            cmdCancel.ImageAlign = ContentAlignment.MiddleLeft;
            cmdCancel.Location = new Point(390, 270);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new Size(100, 28);
            cmdCancel.Text = "Cancel";

            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(500, 308);
            Controls.Add(lvwProperties);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            Font = new Font("Calibri", 8.25F);
            Name = "frmModelProperties";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Model iProperties";
            ctxProperties.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
