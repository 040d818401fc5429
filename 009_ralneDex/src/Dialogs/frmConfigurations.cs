/*
 * Lists the stored configurations of the active assembly document as thumbnails, shows the details
 * of the selected one, and lets the user apply, save, update, store a result for, or delete
 * configurations through FX64_Configurations. RefreshList rebuilds the list and the image list
 * from FX64_Configurations.List, restores a selection by name and then calls ShowDetails, which
 * fills the right-hand pane and enables the per-item buttons. Each button action runs its work
 * inside Run, which sets the wait cursor and reports exceptions; on success it writes the status
 * line and calls RefreshList with the name to reselect. The current field keeps the entries from
 * the last listing, and SaveNew checks it for duplicate names. The Activated event reloads the
 * list every time the window gets focus.
 */
using System.Text;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Dialogs
{
    /// <summary>
    /// Auswahl, Speichern und Löschen der Konfigurationen der aktiven Baugruppe
    /// (siehe FX64_Configurations).
    /// </summary>
    public class frmConfigurations : FX64_Controls.FX64_WindowsForm, FX64_IFormWithSettings
    {
        // Die Oberfläche ist zweisprachig: Deutsch, wenn die aktive Sprache Deutsch ist,
        // sonst Englisch.
        private static bool De
        {
            // The comparison is exact and case-sensitive, so any other language string, including
            // null, gives the English text.
            get { return FX64_Utility.Language == "Deutsch"; }
        }
        /// <summary>
        /// T is evaluated at each call, so texts set in the constructor keep the language active at
        /// that moment, while status texts follow the language active when they are written.
        /// </summary>
        private static string T(string de, string en)
        {
            return De ? de : en;
        }

        /// <summary>
        /// Each item carries its ConfigInfo in Tag and uses the ConfigInfo Id as ImageKey into
        /// images.
        /// </summary>
        private readonly ListView lv = new ListView();
        /// <summary>
        /// Holds the thumbnails created by LoadThumbnail; RefreshList disposes them itself before
        /// clearing the list.
        /// </summary>
        private readonly ImageList images = new ImageList();

        private readonly PictureBox pic = new PictureBox();
        private readonly Label lblName = new Label();
        private readonly Label lblInfo = new Label();
        private readonly TextBox txtDesc = new TextBox();

        private readonly Button btnApply = new Button();
        private readonly Button btnSave = new Button();
        private readonly Button btnUpdate = new Button();
        private readonly Button btnStore = new Button();
        private readonly Button btnDelete = new Button();
        private readonly Button btnClose = new Button();
        private readonly Label lblStatus = new Label();
        private readonly Label lblEmpty = new Label();

        /// <summary>
        /// Snapshot of the last listing; it stays empty when the document is missing, unsaved or
        /// the listing failed, and SaveNew's duplicate check is only as fresh as the last
        /// RefreshList.
        /// </summary>
        private List<FX64_Configurations.ConfigInfo> current = new List<FX64_Configurations.ConfigInfo>();

        #region Init

        public frmConfigurations()
        {
            Text = T("LambdaSpect - Konfigurationen", Lang.Tr("LambdaSpect - Configurations"));
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(900, 520);
            MinimumSize = new System.Drawing.Size(760, 440);
            ShowInTaskbar = false;
            Opacity = 0;

            // Matches the 160x90 bitmaps built by LoadThumbnail, so the list shows them at their
            // own size.
            images.ImageSize = new System.Drawing.Size(160, 90);
            images.ColorDepth = ColorDepth.Depth32Bit;
            lv.View = System.Windows.Forms.View.LargeIcon;
            lv.LargeImageList = images;
            lv.MultiSelect = false;
            lv.HideSelection = false;
            lv.BorderStyle = BorderStyle.FixedSingle;
            lv.Location = new System.Drawing.Point(12, 12);
            lv.Size = new System.Drawing.Size(470, 440);
            lv.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;
            // A selection change refreshes the details pane and button states; a double-click does
            // the same as the Apply button.
            lv.SelectedIndexChanged += delegate { ShowDetails(); };
            lv.DoubleClick += delegate { ApplySelected(); };

            pic.Location = new System.Drawing.Point(496, 12);
            pic.Size = new System.Drawing.Size(392, 220);
            pic.SizeMode = PictureBoxSizeMode.Zoom;
            pic.BorderStyle = BorderStyle.FixedSingle;
            pic.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            lblName.Location = new System.Drawing.Point(496, 240);
            lblName.Size = new System.Drawing.Size(392, 22);
            lblName.Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
            lblName.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            txtDesc.Location = new System.Drawing.Point(496, 266);
            txtDesc.Size = new System.Drawing.Size(392, 120);
            txtDesc.Multiline = true;
            txtDesc.ReadOnly = true;
            txtDesc.ScrollBars = ScrollBars.Vertical;
            txtDesc.BorderStyle = BorderStyle.FixedSingle;
            txtDesc.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            lblInfo.Location = new System.Drawing.Point(496, 392);
            lblInfo.Size = new System.Drawing.Size(392, 60);
            lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            // All buttons sit on one row at y=480 and do not overlap: Apply spans 12 to 116, Save
            // 128 to 318, Update 326 to 430, Store 438 to 568, Delete 576 to 680 and Close 788 to
            // 892 with the default width.
            SetupButton(btnApply, T("Anwenden", Lang.Tr("Apply")), 12, delegate { ApplySelected(); }, 104);
            SetupButton(btnSave, T("Aktuellen Zustand speichern...", Lang.Tr("Save current state...")), 128,
                        delegate { SaveNew(); }, 190);
            SetupButton(btnUpdate, T("Aktualisieren", Lang.Tr("Update")), 326, delegate { UpdateSelected(); }, 104);
            SetupButton(btnStore, T("Ergebnis speichern", Lang.Tr("Store result")), 438, delegate { StoreResult(); }, 130);
            SetupButton(btnDelete, T("Löschen", Lang.Tr("Delete")), 576, delegate { DeleteSelected(); }, 104);
            SetupButton(btnClose, T("Schließen", Lang.Tr("Close")), 788, delegate { Close(); });
            // Close is re-anchored to the right so it follows the right edge on resize; the other
            // buttons stay at the left.
            btnClose.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;

            lblStatus.Location = new System.Drawing.Point(12, 458);
            lblStatus.Size = new System.Drawing.Size(876, 20);
            lblStatus.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

            // Liegt in der leeren Liste, verdeckt sie (ZIndex), passt in die Liste und nimmt
            // ihre Anker, damit sie bei einer Größenänderung mitläuft statt auf alter
            // Position zu verharren.
            lblEmpty.Location = new System.Drawing.Point(lv.Left + 24, lv.Top + 24);
            // Insets the label by 24 pixels on every side of the list: with the list at 12,12
            // sized 470x440, the label lands at 36,36 sized 422x392.
            lblEmpty.Size = new System.Drawing.Size(lv.Width - 48, lv.Height - 48);
            lblEmpty.Anchor = lv.Anchor;
            lblEmpty.Text = T(
                "Eine Konfiguration hält einen Zustand der Baugruppe fest: Parameter, Lagen und Sichtbarkeit der Bauteile, dazu ein Vorschaubild und auf Wunsch das Detektorergebnis. So lassen sich Varianten wechseln und vergleichen.\n\n1. Baugruppe einstellen und simulieren.\n2. „Aktuellen Zustand speichern...“ wählen.\n3. „Ergebnis speichern“ hält die Detektorbilder fest.",
                Lang.Tr("A configuration keeps a state of the assembly: parameters, positions and visibility of the parts, a preview picture and, if wanted, the detector result. This way you can switch between variants and compare them.\n\n") +
                Lang.Tr("1. Set up the assembly and simulate it.\n2. Choose \"Save current state...\".\n3. \"Store result\" keeps the detector pictures."));

            // RefreshList shows either lblEmpty or the list, never both.
            Controls.AddRange(new Control[] { lblEmpty, lv, pic, lblName, txtDesc, lblInfo,
                                              btnApply, btnSave, btnUpdate, btnStore, btnDelete, btnClose, lblStatus });

            // Zurück im LambdaSpect-Fenster: Liste neu laden.
            Activated += delegate { RefreshList(null); };
        }

        /// <summary>
        /// Places a button on the bottom row at height 28, flat and anchored bottom-left, and wires
        /// its click handler; width defaults to 104.
        /// </summary>
        private void SetupButton(Button b, string text, int x, EventHandler click, int width = 104)
        {
            b.Text = text;
            b.Location = new System.Drawing.Point(x, 480);
            b.Size = new System.Drawing.Size(width, 28);
            b.FlatStyle = FlatStyle.Flat;
            b.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            b.Click += click;
        }
        #endregion

        #region Settings form interface
        /// <summary>
        /// This form keeps no window position or other settings; both interface methods do nothing.
        /// </summary>
        public void SaveSettings()
        {
        }

        public void LoadSettings()
        {
        }
        #endregion

        #region Daten
        /// <summary>
        /// Yields null when there is no application object, no active document, or the active
        /// document is not an assembly; every action checks for null before it does anything.
        /// </summary>
        private static Inventor.AssemblyDocument Doc
        {
            get { return FX64_Utility.InvApp?.ActiveDocument as Inventor.AssemblyDocument; }
        }

        /// <summary>
        /// Null unless exactly one item is selected; the name is read from the ConfigInfo in Tag,
        /// not from the item text, which may carry the "● " prefix.
        /// </summary>
        private string SelectedName =>
            lv.SelectedItems.Count == 1
                ? ((FX64_Configurations.ConfigInfo)lv.SelectedItems[0].Tag).Name
                : null;

        /// <param name="selectName">Name, der anschließend ausgewählt sein soll;
        /// null = bisherige Auswahl behalten.</param>
        internal void RefreshList(string selectName)
        {
            // The old selection has to be read before Items.Clear removes it.
            if (selectName == null)
                selectName = SelectedName;

            Inventor.AssemblyDocument doc = Doc;

            // Redrawing is suspended while the list is rebuilt, and the finally block resumes it
            // even if a thumbnail or list call throws.
            lv.BeginUpdate();
            try
            {
                lv.Items.Clear();
                // The images are copied with ToList before disposal so the loop does not run over
                // the collection being emptied.
                foreach (System.Drawing.Image old in images.Images.Cast<System.Drawing.Image>().ToList())
                    old.Dispose();
                images.Images.Clear();
                current = new List<FX64_Configurations.ConfigInfo>();

                // Only a document with a file name can hold configurations; otherwise current
                // stays empty and Save is disabled below.
                bool saved = doc != null && !string.IsNullOrEmpty(doc.FullFileName);
                if (saved)
                {
                    // A listing failure goes to the status line and leaves current empty, which
                    // brings up the empty-state label.
                    try { current = FX64_Configurations.List(doc); }
                    catch (Exception ex) { SetStatus(ex.Message); }
                }

                foreach (FX64_Configurations.ConfigInfo c in current)
                {
                    // An entry that matches the present assembly state is shown with a prefix,
                    // e.g. "Variant A" appears as "● Variant A".
                    images.Images.Add(c.Id, LoadThumbnail(c.PreviewPath));
                    var item = new ListViewItem((c.MatchesCurrent ? "● " : "") + c.Name)
                    {
                        ImageKey = c.Id,
                        Tag = c
                    };
                    lv.Items.Add(item);
                }

                // Auswahl wiederherstellen
                foreach (ListViewItem item in lv.Items)
                {
                    // Names are compared exactly and the first hit wins; if none matches, for
                    // example after a delete, nothing is selected.
                    if (((FX64_Configurations.ConfigInfo)item.Tag).Name == selectName)
                    {
                        item.Selected = true;
                        item.EnsureVisible();
                        break;
                    }
                }

                btnSave.Enabled = saved;
                // The status line is only overwritten in these two cases, so a message just
                // written by an action stays visible otherwise.
                if (!saved)
                    SetStatus(doc == null
                                  ? T("Keine Baugruppe aktiv.", Lang.Tr("No active assembly."))
                                  : T("Die Baugruppe muss gespeichert sein.", Lang.Tr("The assembly has to be saved.")));
                else if (current.Count == 0)
                    SetStatus(T("Noch keine Konfiguration. \"Aktuellen Zustand speichern...\" legt die erste an.",
                                Lang.Tr("No configuration yet. \"Save current state...\" creates the first one.")));

                // With no entries the help label replaces the list, and the preview and
                // description boxes are hidden with it.
                lblEmpty.Visible = current.Count == 0;
                lv.Visible = pic.Visible = txtDesc.Visible = current.Count > 0;
            }
            finally
            {
                lv.EndUpdate();
            }

            // Runs after EndUpdate so the pane and buttons reflect the restored selection.
            ShowDetails();
        }

        /// <summary>Vorschaubild als frische 160x90-Bitmap - keine durchsichtigen oder
        /// zu großen Icons für die Liste.</summary>
        private static System.Drawing.Image LoadThumbnail(string path)
        {
            // Always returns a new bitmap that the caller owns; a null path, a missing file or an
            // unreadable image leaves only the plain background, and any source is stretched to
            // 160x90 whatever its aspect ratio.
            var bmp = new System.Drawing.Bitmap(160, 90);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                // Fester heller Grund
                g.Clear(System.Drawing.Color.FromArgb(200, 208, 220));
                try
                {
                    if (path != null && System.IO.File.Exists(path))
                    {
                        // The source bitmap is disposed right after drawing, which releases the
                        // file.
                        using (var src = new System.Drawing.Bitmap(path))
                        {
                            g.InterpolationMode =
                                System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            g.DrawImage(src, new System.Drawing.Rectangle(0, 0, 160, 90));
                        }
                    }
                }
                catch
                {
                }
            }
            return bmp;
        }

        private void ShowDetails()
        {
            bool hasSel = lv.SelectedItems.Count == 1;
            // The four per-item buttons require exactly one selection; Save is enabled by
            // RefreshList instead.
            btnStore.Enabled = btnDelete.Enabled = btnUpdate.Enabled = btnApply.Enabled = hasSel;

            // ShowDetails creates a new preview bitmap on each call, so the previous one is
            // disposed first.
            pic.Image?.Dispose();
            pic.Image = null;

            if (!hasSel)
            {
                lblName.Text = "";
                txtDesc.Text = "";
                lblInfo.Text = "";
                return;
            }

            FX64_Configurations.ConfigInfo c = (FX64_Configurations.ConfigInfo)lv.SelectedItems[0].Tag;
            lblName.Text = c.Name;
            txtDesc.Text = c.Description ?? "";
            try
            {
                // Errors while loading the preview are swallowed and leave the picture box empty.
                if (c.HasPreview)
                {
                    // Kopie, sonst bleibt die Datei auf der Platte gesperrt.
                    using (var src = new System.Drawing.Bitmap(c.PreviewPath))
                        pic.Image = new System.Drawing.Bitmap(src);
                }
            }
            catch { }

            StringBuilder info = new StringBuilder();
            // Updated is preferred over Created, with an empty text when both are null; a 'T'
            // between date and time is turned into a space.
            info.AppendLine(T("Gespeichert: ", Lang.Tr("Saved: ")) + (c.Updated ?? c.Created ?? "").Replace('T', ' '));
            info.AppendLine(c.ResultStored != null
                                ? T("Ergebnis: gespeichert am ", Lang.Tr("Result: stored on ")) + c.ResultStored.Replace('T', ' ')
                                : T("Ergebnis: keines gespeichert", Lang.Tr("Result: none stored")));
            if (c.MatchesCurrent)
                info.AppendLine(T("● Entspricht dem aktuellen Zustand der Baugruppe", Lang.Tr("● Matches the current state of the assembly")));
            lblInfo.Text = info.ToString();
        }

        private void SetStatus(string text)
        {
            // Null is shown as an empty status line.
            lblStatus.Text = text ?? "";
        }
        #endregion

        #region Aktionen

        /// <summary>
        /// Logs the full exception and shows its message as a warning; the cursor is restored in
        /// every case. A failing action skips its status text and its RefreshList call.
        /// </summary>
        private void Run(Action action)
        {
            Cursor saved = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                FX64_Utility.Log("frmConfigurations: " + ex);
                MessageBox.Show(this, ex.Message, "LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor = saved;
            }
        }

        private void ApplySelected()
        {
            string name = SelectedName;
            Inventor.AssemblyDocument doc = Doc;
            // Returns without a message when nothing is selected or no assembly is active.
            if (name == null || doc == null)
                return;

            Run(delegate
            {
                FX64_Configurations.ApplyResult r;
                int detector;
                // r supplies the counts and warnings for the status text, and a positive detector
                // value adds the note that the result is shown.
                FX64_Configurations.ApplyByName(doc, name, true, true,
                                                out r, out detector);
                string txt = string.Format(T("\"{0}\" angewendet: {1} Parameter, {2} Lagen, {3} Sichtbarkeiten, {4} Attribute",
                                             Lang.Tr("\"{0}\" applied: {1} parameters, {2} positions, {3} visibility, {4} attributes")),
                                           name, r.Parameters, r.Transforms, r.Visibility, r.Attributes);
                if (detector > 0)
                    txt += T("; Ergebnis angezeigt", Lang.Tr("; result shown"));
                if (r.Warnings.Count > 0)
                    txt += T(" - Hinweise: ", Lang.Tr(" - notes: ")) + string.Join("; ", r.Warnings);
                SetStatus(txt);
                // Reloading with the same name keeps it selected and updates the "●" markers after
                // the assembly changed.
                RefreshList(name);
            });
        }

        private void SaveNew()
        {
            Inventor.AssemblyDocument doc = Doc;
            if (doc == null)
                return;
            string name, desc;
            // The prompt starts with an empty name and description; cancelling stops before
            // anything is saved.
            if (!Prompt.Ask(this, T("Aktuellen Zustand speichern", Lang.Tr("Save current state")), "", "", nameEditable: true,
                            out name, out desc))
                return;

            Run(delegate
            {
                var warnings = new List<string>();
                // The check ignores case, so "variant a" counts as the existing "Variant A";
                // answering No only leaves the delegate, and nothing is saved.
                bool exists = current.Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
                if (exists && MessageBox.Show(this,
                                              string.Format(T("Die Konfiguration \"{0}\" gibt es schon. Ersetzen?", Lang.Tr("The configuration \"{0}\" already exists. Replace it?")), name),
                                              "LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                // Unlike UpdateSelected, this passes the description the user entered.
                FX64_Configurations.SaveCurrent(doc, name, desc, true,
                                                true, true, warnings);
                SetStatus(string.Format(T("\"{0}\" gespeichert", Lang.Tr("\"{0}\" saved")), name)
                          + (warnings.Count > 0 ? " - " + string.Join("; ", warnings) : ""));
                RefreshList(name);
            });
        }

        private void UpdateSelected()
        {
            string name = SelectedName;
            Inventor.AssemblyDocument doc = Doc;
            if (name == null || doc == null)
                return;
            // Overwriting asks first, and Run is not entered on No.
            if (MessageBox.Show(this,
                                string.Format(T("Die Konfiguration \"{0}\" mit dem aktuellen Zustand der Baugruppe überschreiben?", Lang.Tr("Overwrite the configuration \"{0}\" with the current state of the assembly?")), name),
                                "LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            Run(delegate
            {
                var warnings = new List<string>();
                // Passes null as description, unlike SaveNew.
                FX64_Configurations.SaveCurrent(doc, name, null, true,
                                                true, true, warnings);
                SetStatus(string.Format(T("\"{0}\" aktualisiert", Lang.Tr("\"{0}\" updated")), name)
                          + (warnings.Count > 0 ? " - " + string.Join("; ", warnings) : ""));
                RefreshList(name);
            });
        }

        private void StoreResult()
        {
            string name = SelectedName;
            Inventor.AssemblyDocument doc = Doc;
            if (name == null || doc == null)
                return;
            Run(delegate
            {
                var warnings = new List<string>();
                // Warnings are collected into the list and appended to the status text.
                FX64_Configurations.StoreResultByName(doc, name, false, warnings);
                SetStatus(string.Format(T("Ergebnis der letzten Simulation in \"{0}\" gespeichert", Lang.Tr("Result of the last simulation stored in \"{0}\"")), name)
                          + (warnings.Count > 0 ? " - " + string.Join("; ", warnings) : ""));
                RefreshList(name);
            });
        }

        private void DeleteSelected()
        {
            string name = SelectedName;
            Inventor.AssemblyDocument doc = Doc;
            if (name == null || doc == null)
                return;
            // Deleting asks first, and Run is not entered on No.
            if (MessageBox.Show(this,
                                string.Format(T("Die Konfiguration \"{0}\" löschen?", Lang.Tr("Delete the configuration \"{0}\"?")), name),
                                "LambdaSpect", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            Run(delegate
            {
                FX64_Configurations.DeleteByName(doc, name);
                SetStatus(string.Format(T("\"{0}\" gelöscht", Lang.Tr("\"{0}\" deleted")), name));
                // Null keeps the old selection if it still exists; the deleted entry is gone, so
                // usually nothing ends up selected.
                RefreshList(null);
            });
        }

        /// <summary>Kleiner Eingabedialog (Name + Beschreibung) ohne fremde Abhängigkeiten.</summary>
        private static class Prompt
        {
            /// <summary>
            /// Returns false on cancel with the outputs left at the given values; on OK returns
            /// true with both texts trimmed.
            /// </summary>
            internal static bool Ask(IWin32Window owner, string title, string name, string description,
                                     bool nameEditable, out string outName, out string outDesc)
            {
                outName = name;
                outDesc = description;

                using (Form f = new Form())
                {
                    f.Text = title;
                    f.StartPosition = FormStartPosition.CenterParent;
                    f.FormBorderStyle = FormBorderStyle.FixedDialog;
                    f.MinimizeBox = f.MaximizeBox = false;
                    f.ShowInTaskbar = false;
                    f.ClientSize = new System.Drawing.Size(420, 230);

                    Label l1 = new Label() { Text = T("Name", Lang.Tr("Name")), Location = new System.Drawing.Point(12, 12), AutoSize = true };
                    TextBox tName = new TextBox() { Text = name, Location = new System.Drawing.Point(12, 32), Width = 396, Enabled = nameEditable };
                    Label l2 = new Label() { Text = T("Beschreibung (optional)", Lang.Tr("Description (optional)")), Location = new System.Drawing.Point(12, 64), AutoSize = true };
                    TextBox tDesc = new TextBox() { Text = description, Location = new System.Drawing.Point(12, 84), Size = new System.Drawing.Size(396, 90), Multiline = true, ScrollBars = ScrollBars.Vertical };
                    Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(228, 190), Size = new System.Drawing.Size(88, 28) };
                    Button cancel = new Button() { Text = T("Abbrechen", Lang.Tr("Cancel")), DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(322, 190), Size = new System.Drawing.Size(88, 28) };
                    f.Controls.AddRange(new Control[] { l1, tName, l2, tDesc, ok, cancel });
                    f.AcceptButton = ok;
                    f.CancelButton = cancel;

                    ok.Click += delegate
                    {
                        // A blank name resets DialogResult to None, which keeps the dialog open;
                        // this also holds when the name box is disabled.
                        if (tName.Text.Trim() == "")
                        {
                            MessageBox.Show(f, T("Bitte einen Namen eingeben.", Lang.Tr("Please enter a name.")), "LambdaSpect");
                            f.DialogResult = DialogResult.None;
                        }
                    };

                    FX64_Controls.FX64_Fonts.CrispText(f);
                    // In dark mode the labels and buttons are styled directly, while the window
                    // styling waits for the Load event.
                    if (FX64_Controls.FX64_DarkTheme.IsDark)
                    {
                        f.BackColor = FX64_Utility.DarkBackground;
                        f.ForeColor = FX64_Controls.FX64_DarkTheme.Text;
                        foreach (Control c in new Control[] { l1, l2, ok, cancel })
                            FX64_Controls.FX64_DarkTheme.StyleStates(c);
                        f.Load += delegate { FX64_Controls.FX64_DarkTheme.ApplyWindow(f); };
                    }

                    if (f.ShowDialog(owner) != DialogResult.OK)
                        return false;
                    outName = tName.Text.Trim();
                    outDesc = tDesc.Text.Trim();
                    return true;
                }
            }
        }
        #endregion
    }
}
