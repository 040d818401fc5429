/*
 * Shows a search box whose autocomplete suggestions are each entity's text in the chosen source
 * language, and lets the user copy the typed text to the clipboard or place it as a general note
 * on the active drawing sheet. Load fills the suggestions and the language list from the Trans
 * object given to the constructor. A language change rebuilds the suggestions and writes the
 * choice back to the shared source-language setting. The window starts transparent and becomes
 * visible only after moving to the location saved when it last closed.
 */
using CalteNix.Custom_Controls;
using CalteNix.Properties;
using Inventor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CalteNix.Dialogs {
    public class frmInsertTextbox : TORDARIX_FormWithAntiAlias, TORDARIX_ILocalizable {
        /// <summary>
        /// Source of the language names and entity texts read by Load and the language change
        /// handler.
        /// </summary>
        private Trans TranslationObject;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdCopy;
        private System.Windows.Forms.Button cmdCreateNote;
        private System.Windows.Forms.ComboBox cmbLanguage;
        private System.Windows.Forms.Label labSourceLanguage;
        private Settings mySettings = new Settings();
        private string[] DatabaseItems = null;
        private AutoCompleteStringCollection currentColl = new AutoCompleteStringCollection();
        private System.ComponentModel.IContainer components = null;

        public frmInsertTextbox(Trans TranslationObject) {
            InitializeComponent();
            this.TranslationObject = TranslationObject;
        }

        public void InitializeLanguage() {
            if (TORDARIX_Utility.Language == "Deutsch") {
                Text = "Übersetzten Text finden";
                cmdCancel.Text = "Schließen";
                cmdCopy.Text = "Kopieren";
                cmdCreateNote.Text = "Text einfügen";
                labSourceLanguage.Text = "Herkunftssprache";
            }
        }

        private void frmInsertTextbox_Load(object sender, EventArgs e) {
            // Takes, for each entity, the localization at the source language's index; with
            // Languages [X, Y] and source Y, the index is 1, so each entity gives
            // Localizations[1].Value.
            DatabaseItems = TranslationObject.Entities.Select(ent => ent.Localizations[TranslationObject.GetLanguageIndex(TORDARIX_Utility.SourceLanguage)].Value).ToArray();
            this.currentColl.AddRange(this.DatabaseItems);
            txtSearch.AutoCompleteCustomSource = currentColl;
            foreach (string lang in TranslationObject.Languages) {
                this.cmbLanguage.Items.Add(lang);
            }
            // Moving SelectedIndex away from its initial -1 raises SelectedIndexChanged, which
            // rebuilds the suggestions for the same language.
            this.cmbLanguage.SelectedIndex = TranslationObject.GetLanguageIndex(TORDARIX_Utility.SourceLanguage);
        }

        private void cmdCopy_Click(object sender, EventArgs e) {
            Clipboard.SetData(DataFormats.Text, txtSearch.Text);
        }

        private void cmdCancel_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void cmdCreateNote_Click(object sender, EventArgs e) {
            try {
                // Nothing is created for empty text, with no active document, or when the active
                // document is not a drawing.
                if (txtSearch.Text != "") {
                    if (TORDARIX_TMM_Inventor.InvApp.ActiveDocument != null) {
                        DrawingDocument oDoc = TORDARIX_TMM_Inventor.InvApp.ActiveDocument as DrawingDocument;
                        if (oDoc != null) {
                            // The note fills the rectangle from (2, 2) to (20, 10) on the active
                            // sheet; the document is then updated and the new note selected.
                            GeneralNote oNote = oDoc.ActiveSheet.DrawingNotes.GeneralNotes.AddByRectangle(
                                TORDARIX_TMM_Inventor.InvApp.TransientGeometry.CreatePoint2d(2, 2),
                                TORDARIX_TMM_Inventor.InvApp.TransientGeometry.CreatePoint2d(20, 10), this.txtSearch.Text);
                            oDoc.Update();
                            oDoc.SelectSet.Select(oNote);
                        }
                    }
                }
            } catch (Exception ex) {
                // Failures are only logged, the outer exception first and then each inner one in
                // turn; the dialog stays open.
                TORDARIX_Utility.Log(ex.ToString());
                while (ex.InnerException != null) {
                    ex = ex.InnerException;
                    TORDARIX_Utility.Log(ex.ToString());
                }

            }
        }

        private void frmInsertTextbox_Shown(object sender, EventArgs e) {
            try {
                // A failure while reading the saved location is swallowed and the default position
                // kept, while finally still sets Opacity to 1, since the form starts at Opacity 0.
                this.Location = new System.Drawing.Point(mySettings.frmInsertTextLocation.X, mySettings.frmInsertTextLocation.Y);
            } catch {
            } finally {
                Opacity = 1;
            }
        }

        private void frmInsertTextbox_FormClosing(object sender, FormClosingEventArgs e) {
            // Saved here and read back by the Shown handler the next time the form opens.
            mySettings.frmInsertTextLocation = Location;
            mySettings.Save();
        }

        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e) {
            // Items were added in Languages order, so the selected index maps straight back to a
            // language name.
            TORDARIX_Utility.SourceLanguage = TranslationObject.Languages[cmbLanguage.SelectedIndex];
            DatabaseItems = TranslationObject.Entities.Select(ent => ent.Localizations[TranslationObject.GetLanguageIndex(TORDARIX_Utility.SourceLanguage)].Value).ToArray();
            currentColl = new AutoCompleteStringCollection();
            currentColl.AddRange(DatabaseItems);
            this.txtSearch.AutoCompleteCustomSource = currentColl;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.labSourceLanguage = new System.Windows.Forms.Label();
            this.cmdCreateNote = new System.Windows.Forms.Button();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtSearch
            // 
            this.txtSearch.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txtSearch.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.txtSearch.Location = new System.Drawing.Point(12, 65);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(497, 21);
            this.txtSearch.TabIndex = 0;
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            this.cmbLanguage.Location = new System.Drawing.Point(223, 14);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(286, 21);
            this.cmbLanguage.TabIndex = 28;
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            // 
            // labSourceLanguage
            // 
            this.labSourceLanguage.AutoSize = true;
            this.labSourceLanguage.Location = new System.Drawing.Point(14, 17);
            this.labSourceLanguage.Name = "labSourceLanguage";
            this.labSourceLanguage.Size = new System.Drawing.Size(115, 13);
            this.labSourceLanguage.TabIndex = 29;
            this.labSourceLanguage.Text = "Select source language";
            // 
            // cmdCreateNote
            // 
            this.cmdCreateNote.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCreateNote.ForeColor = System.Drawing.Color.SteelBlue;
            this.cmdCreateNote.Image = Resources.Notes1;
            this.cmdCreateNote.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdCreateNote.Location = new System.Drawing.Point(11, 119);
            this.cmdCreateNote.Name = "cmdCreateNote";
            this.cmdCreateNote.Size = new System.Drawing.Size(206, 35);
            this.cmdCreateNote.TabIndex = 27;
            this.cmdCreateNote.Text = "Create note";
            this.cmdCreateNote.UseVisualStyleBackColor = true;
            this.cmdCreateNote.Click += new System.EventHandler(this.cmdCreateNote_Click);
            // 
            // cmdCopy
            // 
            this.cmdCopy.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = System.Drawing.Color.SteelBlue;
            this.cmdCopy.Image = Resources.editpaste;
            this.cmdCopy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdCopy.Location = new System.Drawing.Point(223, 119);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.Size = new System.Drawing.Size(140, 35);
            this.cmdCopy.TabIndex = 26;
            this.cmdCopy.Text = "Copy";
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.Color.SteelBlue;
            this.cmdCancel.Image = Resources.NotAvailable;
            this.cmdCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdCancel.Location = new System.Drawing.Point(369, 119);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(140, 35);
            this.cmdCancel.TabIndex = 25;
            this.cmdCancel.Text = "Close";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // frmInsertTextbox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(521, 166);
            this.Controls.Add(this.labSourceLanguage);
            this.Controls.Add(this.cmbLanguage);
            this.Controls.Add(this.cmdCreateNote);
            this.Controls.Add(this.cmdCopy);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.txtSearch);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmInsertTextbox";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.Text = "Find Translated Text";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmInsertTextbox_FormClosing);
            this.Load += new System.EventHandler(this.frmInsertTextbox_Load);
            this.Shown += new System.EventHandler(this.frmInsertTextbox_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
