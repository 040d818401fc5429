/*
 * Lets the user assemble an ordered list of name elements (drawing filename, iProperty, literal
 * string, timestamp) that define generated PDF file names, and returns them in ReturnName. Each
 * list row keeps its FX64NameElement in Tag, while its two subitems hold the name and a sample
 * value used only for the preview. Every change to the list (add, delete, clear, drop) calls
 * fillResultText to rebuild the schema and example boxes. Only cmdOK_Click writes back: it
 * rebuilds ReturnName from the row Tags in display order and stores the IgnoreOrphanStrings
 * checkbox.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace RalmeNo
{
    public partial class frmNameGenerator : Form
    {
        /// <summary>
        /// Sub-dialogs are created on their first use, and the same instance is reused on later
        /// clicks.
        /// </summary>
        public frmSelectProperty selectProp;
        public frmStringInput selectString;
        public frmTimeStamp timeStamp;

        public FX64ConvertedFileName ReturnName { get => returnName; set => returnName = value; }
        public Inventor.ApprenticeServerComponent Apprentice { get => _apprentice; set => _apprentice = value; }

        /// <summary>
        /// Holds an empty definition unless the second constructor replaces it; cmdOK_Click fills
        /// it.
        /// </summary>
        private FX64ConvertedFileName returnName = new FX64ConvertedFileName();
        /// <summary>
        /// Set by InitializeLanguage and shown when OK is pressed with an empty list.
        /// </summary>
        private string msgOkElements = "";

        private Inventor.ApprenticeServerComponent _apprentice;
        private string _language;

        /// <summary>
        /// Starts from the empty ReturnName, so the list begins empty and the example shows only
        /// ".pdf".
        /// </summary>
        public frmNameGenerator(string language)
        {
            InitializeComponent();
            _language = language;
            InitializeLanguage();

            setClassToList(ReturnName);
        }

        /// <summary>
        /// ReturnName must be assigned before setClassToList so that the list and checkbox show
        /// oldString's elements and flag.
        /// </summary>
        public frmNameGenerator(FX64ConvertedFileName oldString, string language)
        {
            InitializeComponent();
            _language = language;
            InitializeLanguage();

            ReturnName = oldString;

            setClassToList(ReturnName);
        }

        /// <summary>
        /// "Deutsch" selects the German texts; any other value, including null, gives English.
        /// </summary>
        private void InitializeLanguage()
        {
            try
            {
                if (_language == "Deutsch")
                {
                    this.Text = "TORDARIX Filename Generator";
                    groupBox1.Text = "Dateinamen definieren";
                    lblScheme.Text = "Schema:";
                    cmdClearList.Text = "Liste leeren";
                    cmdDeleteSelected.Text = "Ausgewählten löschen";
                    columnHeader1.Text = "Name";
                    columnHeader2.Text = "Wert/Beispiel";
                    lblExample.Text = "Beispiel:";
                    groupBox2.Text = "Element hinzufügen";
                    cmdTimeStamp.Text = "Zeitstempel";
                    cmdAddString.Text = "Zeichen /-kette";
                    cmdSelectIProp.Text = "iProperty";
                    cmdAddFilename.Text = "Dateiname der Zeichnung";
                    chkFilenameWithExtension.Text = "mit Dateiendung (.idw/.dwg)";
                    cmdCancel.Text = "Abbruch";
                    cmdOK.Text = "OK";
                    chkIgnoreOrphanStrings.Text = "Zeichenketten vor leeren iProperties weglassen";

                    msgOkElements = "Es muss mindestens ein Namenselement zur Generierung der Dateinamen ausgewählt werden!";
                }
                else
                {
                    this.Text = "TORDARIX Filename Generator";
                    groupBox1.Text = "Define Filename";
                    lblScheme.Text = "Schema:";
                    cmdClearList.Text = "Clear List";
                    cmdDeleteSelected.Text = "Delete Selected";
                    columnHeader1.Text = "Name";
                    columnHeader2.Text = "Value/Example";
                    lblExample.Text = "Example:";
                    groupBox2.Text = "Add Element";
                    cmdTimeStamp.Text = "Timestamp";
                    cmdAddString.Text = "Character / String";
                    cmdSelectIProp.Text = "iProperty";
                    cmdAddFilename.Text = "Drawing Filename";
                    chkFilenameWithExtension.Text = "with Extension (.idw/.dwg)";
                    cmdCancel.Text = "Cancel";
                    cmdOK.Text = "OK";
                    chkIgnoreOrphanStrings.Text = "omit Strings ahead of empty iProperties";

                    msgOkElements = "You need to select at least one name element to generate the file names";
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one row per element in stored order, keeping the element itself in Tag so OK can
        /// write it back; then syncs the checkbox and preview.
        /// </summary>
        private void setClassToList(FX64ConvertedFileName oldString)
        {
            foreach (FX64NameElement nameEl in oldString.NameElements)
            {
                ListViewItem li = new ListViewItem(new string[] { nameEl.Name, nameEl.Value });
                li.Tag = nameEl;
                lvwElements.Items.Add(li);
            }

            chkIgnoreOrphanStrings.Checked = oldString.IgnoreOrphanStrings;
            fillResultText();
        }

        private void cmdSelectIProp_Click(object sender, EventArgs e)
        {
            FX64iProperty _iprop = null;

            if (selectProp == null)
            {
                selectProp = new frmSelectProperty(Apprentice, _language);
            }

            // The row shows the property name and its current value; the element also keeps the
            // FX64iProperty object.
            if (selectProp.ShowDialog() == DialogResult.OK)
            {
                _iprop = selectProp.selectedProp;
                FX64NameElement iProp = new FX64NameElement(_iprop.PropName, _iprop.PropValue, NameElementType.iProperty,_iprop);
                ListViewItem li = new ListViewItem(new string[] { _iprop.PropName, _iprop.PropValue });
                li.Tag = iProp;
                lvwElements.Items.Add(li);

                fillResultText();
            }


        }

        private void cmdAddString_Click(object sender, EventArgs e)
        {
            string _str = "";

            if (selectString == null)
            {
                selectString = new frmStringInput(_language);
            }

            if (selectString.ShowDialog() == DialogResult.OK)
            {
                _str = selectString.selectedString;

                // Literal strings are named "String" plus a number so that each string row gets a
                // distinct name.
                int lvIndex = getNewStringIndex();

                FX64NameElement str = new FX64NameElement("String" + lvIndex.ToString(), _str, NameElementType.String);
                ListViewItem li = new ListViewItem(new string[] { "String" + lvIndex.ToString(), _str });
                li.Tag = str;
                lvwElements.Items.Add(li);
                fillResultText();

            }
        }

        /// <summary>
        /// Returns one more than the highest number following "String" in row names, or 0 when no
        /// row name contains "String". For example, rows String0 and String2 give 3, so numbers
        /// freed by deletions are not reused.
        /// </summary>
        private int getNewStringIndex()
        {
            int max = -1;
            int parsed = -1;

            foreach (ListViewItem lvi in lvwElements.Items)
            {

                if (lvi.SubItems[0].Text.Contains("String"))
                {
                    parsed = Convert.ToInt32(lvi.SubItems[0].Text.Replace("String", ""));
                    if (parsed > max)
                    {
                        max = parsed;
                    }
                }
            }

            return max + 1;
        }

        /// <summary>
        /// Concatenates all sample values into the example and all names joined by " - " into the
        /// schema, in list order, then appends the extension. For example, rows Filename/Drawing1
        /// and String0/"_" give "Drawing1_.pdf" and "Filename - String0 - ConvertedFileExtension".
        /// </summary>
        private void fillResultText()
        {
            txtExample.Clear();
            txtSchema.Clear();
            StringBuilder sbExample = new StringBuilder();
            StringBuilder sbSchema = new StringBuilder();

            foreach (ListViewItem lvi in lvwElements.Items)
            {
                sbExample.Append(lvi.SubItems[1].Text);

                sbSchema.Append(lvi.SubItems[0].Text);
                sbSchema.Append(" - ");
            }

            sbExample.Append(".pdf");
            sbSchema.Append("ConvertedFileExtension");

            txtExample.Text = sbExample.ToString();
            txtSchema.Text = sbSchema.ToString();
        }

        /// <summary>
        /// Rows can be reordered by dragging, so the preview is rebuilt after a drop to match the
        /// new order.
        /// </summary>
        private void lvwElements_DragDrop(object sender, DragEventArgs e)
        {
            fillResultText();
        }

        private void cmdAddFilename_Click(object sender, EventArgs e)
        {
            FX64NameElement FN = null;
            ListViewItem li = null;


            // The checkbox is read at click time, so it affects only filename rows added
            // afterwards; both variants use a fixed sample value for the preview.
            if (chkFilenameWithExtension.Checked)
            {
                FN = new FX64NameElement("FilenameAndExtension", "Drawing1.idw", NameElementType.Filename);
                li = new ListViewItem(new string[] { "FilenameAndExtension", "Drawing1.idw" });
            }
            else
            {
                FN = new FX64NameElement("Filename", "Drawing1", NameElementType.Filename);
                li = new ListViewItem(new string[] { "Filename", "Drawing1" });
            }

            li.Tag = FN;
            lvwElements.Items.Add(li);

            fillResultText();
        }

        /// <summary>
        /// MultiSelect is off, so at most one row is selected; the delete button is enabled only
        /// while one is.
        /// </summary>
        private void lvwElements_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvwElements.SelectedIndices.Count > 0)
                cmdDeleteSelected.Enabled = true;
            else
                cmdDeleteSelected.Enabled = false;
        }

        private void cmdDeleteSelected_Click(object sender, EventArgs e)
        {
            lvwElements.BeginUpdate();
            // Index 0 is the single selected row; the button is enabled only when a selection
            // exists.
            lvwElements.Items.RemoveAt(lvwElements.SelectedIndices[0]);
            lvwElements.EndUpdate();

            fillResultText();
        }

        private void cmdClearList_Click(object sender, EventArgs e)
        {
            lvwElements.BeginUpdate();
            lvwElements.Items.Clear();
            lvwElements.EndUpdate();

            fillResultText();
        }

        private void cmdTimeStamp_Click(object sender, EventArgs e)
        {
            string _str = "";

            if (timeStamp == null)
            {
                timeStamp = new frmTimeStamp(_language);
            }

            if (timeStamp.ShowDialog() == DialogResult.OK)
            {
                // The element name is the two timestamp settings joined by "/"; the same string is
                // passed to getFormattedCurrentDateTime, so the preview value reflects the time of
                // this click.
                _str = timeStamp.TSC.ToString() + "/" + timeStamp.TSS.ToString();

                FX64NameElement str = new FX64NameElement(_str, FX64TimeStamp.getFormattedCurrentDateTime(_str), NameElementType.Timestamp);
                ListViewItem li = new ListViewItem(new string[] { _str, FX64TimeStamp.getFormattedCurrentDateTime(_str) });
                li.Tag = str;
                lvwElements.Items.Add(li);
                fillResultText();

            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (lvwElements.Items.Count > 0)
            {
                // Existing elements are discarded and rebuilt from the row Tags in display order,
                // so reordering, deletions and additions take effect only here.
                ReturnName.NameElements.Clear();
                foreach (ListViewItem lvi in lvwElements.Items)
                {
                    ReturnName.addElement((lvi.Tag as FX64NameElement));
                }

                ReturnName.IgnoreOrphanStrings = chkIgnoreOrphanStrings.Checked;
                DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // With no rows the dialog stays open and ReturnName is left unchanged.
                MessageBox.Show(msgOkElements, Application.ProductName);
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void lvwElements_KeyDown(object sender, KeyEventArgs e)
        {
            // Removes the selected row the same way as the delete button, but checks the selection
            // itself because no button state guards the key.
            if (e.KeyData == Keys.Delete)
            {
                if (lvwElements.SelectedIndices.Count > 0)
                {
                    lvwElements.BeginUpdate();
                    lvwElements.Items.RemoveAt(lvwElements.SelectedIndices[0]);
                    lvwElements.EndUpdate();

                    fillResultText();
                }
            }
        }

        private void frmNameGenerator_Load(object sender, EventArgs e)
        {
            this.Invalidate();
        }
    }
}
