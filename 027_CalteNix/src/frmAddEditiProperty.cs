/*
 * Edits one property definition as pairs of a read-only language and an editable property name,
 * one row per LanguageProperty. The constructor stores the given list and BuildUIList draws a row
 * of two text boxes for each entry. Before any rebuild, and on OK, FillCurrentPropertyList reads
 * the boxes back in screen order into a fresh list. The caller reads PropertyTranslations after
 * DialogResult.OK, because by then the field holds that new list rather than the one passed in.
 */
using iPropertySettings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CalteNix
{
    internal partial class frmAddEditiProperty : Custom_Controls.TORDARIX_FormWithAntiAlias, Custom_Controls.TORDARIX_ILocalizable
    {
        /// <summary>
        /// Holds the entries on screen; every entry this form creates passes empty strings for the
        /// last two constructor arguments.
        /// </summary>
        internal List<iPropertySettings.iPropertySettings.LanguageProperty> PropertyTranslations = null;

        /// <summary>
        /// OnShown shows this only when the list is empty; InitializeLanguage replaces it with
        /// German text, which is used only if that runs before the form is shown.
        /// </summary>
        private string msgText = "To assign property value translation between multiple languages, you must first add the relevant languages to this dialog " +
            "and then specify the property name in each of the languages.\r\n\r\nThe definition in this dialog represents one property assignment; run the 'Add iProperty' command " +
            "multiple times for multiple different properties";

        internal frmAddEditiProperty(List<iPropertySettings.iPropertySettings.LanguageProperty> propertyTranslations)
        {
            InitializeComponent();

            PropertyTranslations = propertyTranslations;
            BuildUIList();
        }

        /// <summary>
        /// The English texts are replaced only when TORDARIX_Utility.Language is exactly "Deutsch";
        /// any other value keeps the designer texts.
        /// </summary>
        public void InitializeLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                cmdCancel.Text = "Schließen";
                msgText = "Um eine neue iProperty Wert Übersetzung zwischen mehreren Sprachen zu definieren fügen Sie zuerst die relevanten Sprachen in den Dialog ein (mit der Funktion 'Sprache hinzufügen')." +
                    "\r\n\r\nDie definition in diesem Dialog steht jeweils für eine iProperty Zuweisung. Wenn Sie mehrere iProperties zuweisen wollen führen Sie den Befehl 'iProperty hinzufügen' im Kontextmenü der Liste mehrmals aus.";
                cmdAddLanguage.Text = "Sprache hinzufügen";
                this.Text = "iProperty Definition hinzufügen/bearbeiten";
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (PropertyTranslations.Count == 0)
            {
                // info message
                MessageBox.Show(msgText, "TORDARIX TMM", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Removes every control in the panel, including the two designer text boxes, then stacks
        /// rows 5 pixels apart starting at y = 10, and sizes the form height to the rows. With two
        /// entries and 23-pixel boxes, xy goes 10, 38, 66 and the form becomes 156 high.
        /// </summary>
        private void BuildUIList()
        {
            pnlDynamicControls.Controls.Clear();

            Font font = new Font(new FontFamily("Calibri"), 8.25f);
            TextBox textBox1, textBox2;
            int xy = 10;

            foreach (iPropertySettings.iPropertySettings.LanguageProperty pT in this.PropertyTranslations)
            {
                textBox1 = new TextBox();
                textBox1.Font = font;
                textBox1.Location = new Point(10, xy);
                textBox1.Size = new Size(137, 23);
                textBox1.ReadOnly = true;
                textBox1.Text = pT.Language;

                textBox2 = new TextBox();
                textBox1.Font = font;
                textBox2.Location = new Point(153, xy);
                textBox2.Size = new Size(283, 23);
                textBox2.ReadOnly = false;
                textBox2.Text = pT.PropertyName;

                // The language box is added before the name box, so name boxes sit at odd indices
                // in the panel's control collection, which cmdOK_Click relies on.
                pnlDynamicControls.Controls.Add(textBox1);
                pnlDynamicControls.Controls.Add(textBox2);

                xy = xy + textBox2.Height + 5;  // abstand + 5
            }

            this.Size = new Size(this.Size.Width, xy + 90);
        }

        private void cmdAddLanguage_Click(object sender, EventArgs e)
        {
            // Captures what the user has typed so the rebuild below does not throw away edited
            // names.
            FillCurrentPropertyList();

            // Hands the languages already present to the language dialog.
            frmAddLanguage newLang = new frmAddLanguage(this.PropertyTranslations.Select(pt => pt.Language).ToList());

            if (newLang.ShowDialog() == DialogResult.OK)
            {
                // The new row starts with an empty name, so OK refuses to close until it is
                // filled.
                this.PropertyTranslations.Add(new iPropertySettings.iPropertySettings.LanguageProperty(newLang.SelectedLanguage, "", "", ""));
                BuildUIList();
            }
        }

        private void FillCurrentPropertyList()
        {
            // Fill current property list
            List<TextBox> TB_LanguageAndPropertyName = pnlDynamicControls.Controls.OfType<TextBox>().OrderBy(tb => tb.Location.Y).ThenBy(tb => tb.Location.X).ToList();
            List<iPropertySettings.iPropertySettings.LanguageProperty> PT = new List<iPropertySettings.iPropertySettings.LanguageProperty>();

            for (int i = 0; i < TB_LanguageAndPropertyName.Count; i += 2)
            {
                PT.Add(new iPropertySettings.iPropertySettings.LanguageProperty(TB_LanguageAndPropertyName[i].Text, TB_LanguageAndPropertyName[i + 1].Text, "", ""));
            }

            // Swaps the reference instead of editing the existing list in place.
            this.PropertyTranslations = PT;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Language boxes are checked as well, so any empty box stops the OK.
            foreach (TextBox tb in pnlDynamicControls.Controls.OfType<TextBox>())
            {
                if (tb.Text == "")
                {
                    MessageBox.Show("Property Name darf nicht leer sein - befüllen Sie alle Felder oder brechen Sie den Vorgang ab!", "TORDARIX TMM iProperty Definition", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Wenn ein Property Name doppelt vorkommt - sonst wird später einfach 1x in die Liste geschrieben (Dictionary)
            List<TextBox> PropNames = pnlDynamicControls.Controls.OfType<TextBox>().Where(tb => pnlDynamicControls.Controls.IndexOf(tb) % 2 == 1).ToList();

            // Names "A", "B", "A" give 3 boxes but only 2 distinct texts, so the dialog stays
            // open; the comparison is case-sensitive, so "A" and "a" count as different.
            if (PropNames.Count > PropNames.Select(tb => tb.Text).Distinct().Count())  // da hinten einmal ins Dictionary gegeben wird, kann einer verloren gehen
            {
                MessageBox.Show("Property Namen müssen unterschiedlich sein! geben Sie für alle Felder unterschiedliche Property Namen ein oder brechen Sie den Vorgang ab!", "TORDARIX TMM iProperty Definition", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Fill current property list
            FillCurrentPropertyList();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
