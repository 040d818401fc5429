/*
 * Collects layer names to ignore. The form lists the layers of an Inventor drawing, filtered by
 * two check boxes, and lets the user copy selected names into a multi-line text box, one per line.
 * OnShown fills the text box from the list given to the constructor. If Inventor's active document
 * is a drawing, OnShown also loads its layers at once; the browse button opens another drawing
 * instead. Save turns the text lines into the public ignoreLayers list, which the caller reads
 * after the form closes.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CalteNix
{
    public partial class frmLayerSelection : Custom_Controls.TORDARIX_FormWithAntiAlias, Custom_Controls.TORDARIX_ILocalizable
    {
        /// <summary>
        /// Replaced by the constructor argument and again by cmdSave_Click, so callers must read
        /// this field instead of keeping the list they passed in.
        /// </summary>
        public List<string> ignoreLayers = new List<string>();

        public frmLayerSelection(List<string> ignoreLayers)
        {
            InitializeComponent();

            this.ignoreLayers = ignoreLayers;
        }

        public void InitializeLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                cmdClose.Text = "Schließen";
                grpRelevantProperties.Text = "Layer in der Datei:";
                chkHideLibrary.Text = "Layer aus Style Library nicht anzeigen";
                chkInUse.Text = "Inaktive Layer Definitionen nicht anzeigen";
                groupBox1.Text = "Layer Ignorieren";
                grpGlobalSettingsPath.Text = "Layer Definitionen aus Datei auslesen:";
                cmdSave.Text = "Speichern";
                this.Text = "Layer Auswahl";
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            txtIgnoreLayers.Lines = ignoreLayers.ToArray();

            //wenn eine zeichnung im inv geöffnet ist direkt layer laden - hilft dem User - du lästiges 3. Fenster das ausgefüllt werden muss!
            if (TORDARIX_TMM_Inventor.InvApp.ActiveDocument as DrawingDocument != null)
            {
                // Shows the active drawing's path, so the browse dialog later starts from that
                // file.
                txtLayerTemplate.Text = TORDARIX_TMM_Inventor.InvApp.ActiveDocument.FullFileName;

                LoadLayers(TORDARIX_TMM_Inventor.InvApp.ActiveDocument as DrawingDocument);
            }
        }

        private void cmdLayerTemplate_Click(object sender, EventArgs e)
        {
            var f = new OpenFileDialog();

            f.Title = TORDARIX_Utility.Language == "Deutsch" ? "Inventor Zeichnung als Vorlage auswählen" : "Select Inventor Drawing as template";
            f.Filter = TORDARIX_Utility.Language == "Deutsch" ? "Inventor Zeichnungen (idw/dwg)| *.idw; *.dwg" : "Inventor Drawing Files (idw/dwg)| *.idw; *.dwg";
            f.Multiselect = false;
            if (txtLayerTemplate.Text != "")
                f.FileName = txtLayerTemplate.Text;

            if (f.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    txtLayerTemplate.Text = f.FileName;

                    // The path is shown before opening, so it stays in the box even when opening
                    // fails; a file that opens but is not a drawing gives null, and LoadLayers
                    // then leaves the list as it was.
                    LoadLayers(TORDARIX_TMM_Inventor.InvApp.Documents.Open(f.FileName, true) as DrawingDocument);  // Inventor tut netmehr in Invisible ansetzen
                }
                catch (Exception x)
                {
                    MessageBox.Show((TORDARIX_Utility.Language == "Deutsch" ? "Fehler beim Laden der ausgewählten Datei!" : "Error loading the selected file!") + System.Environment.NewLine + x.ToString(), "TORDARIX TMM",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Returns without change for a null document; otherwise it rebuilds the list box from the
        /// drawing's layer styles, dropping unused layers and library layers when the matching box
        /// is ticked.
        /// </summary>
        private void LoadLayers(DrawingDocument source)
        {
            if (source == null)
                return;

            var layers = source.StylesManager.Layers.OfType<Layer>().ToList();

            if (chkInUse.Checked == true)
            {
                layers = layers.Where(layer => layer.InUse == true).ToList();
            }

            if (chkHideLibrary.Checked == true)
            {
                layers = layers.Where(layer => layer.StyleLocation != StyleLocationEnum.kLibraryStyleLocation).ToList();
            }

            lbxLayers.Items.Clear();
            lbxLayers.Items.AddRange(layers.Select(layer => layer.Name).ToArray());
        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            if (lbxLayers.SelectedIndices.Count > 0)
            {
                foreach (string obj in lbxLayers.SelectedItems)
                {
                    // The match is an exact, case-sensitive line comparison, so a name already
                    // present is not added twice. Text "A" with "A" and "B" selected ends as lines
                    // "A" and "B".
                    if (txtIgnoreLayers.Lines.Contains(obj) == false)
                    {
                        // Blank or whitespace-only text is overwritten instead of appended to,
                        // which avoids a leading empty line.
                        if (txtIgnoreLayers.Text.Trim() == "")
                        {
                            txtIgnoreLayers.Text = obj;
                        }
                        else
                        {
                            txtIgnoreLayers.AppendText(System.Environment.NewLine + obj);
                        }
                    }
                }
            }
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            // Whitespace-only text gives an empty list; otherwise every line is kept as typed,
            // including blank ones, so "A", "", "B" stays three entries.
            if (txtIgnoreLayers.Text.Trim() != "")
            {
                ignoreLayers = txtIgnoreLayers.Lines.ToList();
            }
            else
            {
                ignoreLayers = new List<string>();
            }

            // Schliessen
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Returns OK like Save but leaves ignoreLayers as it was, so edits in the text box are
        /// discarded.
        /// </summary>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            // Schliessen
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void chkHideLibrary_CheckedChanged(object sender, EventArgs e)
        {
            // Reloads from the document active in Inventor, not from the file named in
            // txtLayerTemplate; if that document is not a drawing, the list stays unchanged.
            LoadLayers(TORDARIX_TMM_Inventor.InvApp.ActiveDocument as DrawingDocument);
        }

        private void chkInUse_CheckedChanged(object sender, EventArgs e)
        {
            LoadLayers(TORDARIX_TMM_Inventor.InvApp.ActiveDocument as DrawingDocument);
        }
    }
}
