/*
 * Lets the user add or edit one print configuration: pick an installed printer, pair a drawing
 * sheet format with one of that printer's paper sizes, and set paper tray, scale, rotation,
 * colour, line weight, print-to-file and width/height options. The constructors fill the lists in
 * a fixed order: the printer combo is filled first, its selection handler loads that printer's
 * paper sizes and trays, then the fixed drawing formats are added, and when editing,
 * SetPrinterToForm copies the stored printer object into the controls. On OK, SetFormToPrinter
 * writes the controls back into the same printer object held in _newPrinter and, when editing,
 * rewrites the caller's list row. The paper-size text boxes and the list rows' Tag objects are
 * kept in step by the selection and TextChanged handlers, and every size is handled in
 * millimetres.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inventor;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using System.Drawing.Printing;
using System.Globalization;
using RalmeNo;
using Application = Inventor.Application;

namespace BrisaRo
{
    internal partial class frmPrinter : System.Windows.Forms.Form
    {
        /// <summary>
        /// Creates the dialog for a new entry, so _newPrinter keeps the fresh instance from its
        /// field initializer.
        /// </summary>
        internal frmPrinter()
        {
            // Controls must exist before the language texts are set and the lists are filled.
            InitializeComponent();
            InitializeLanguage();
            // Selecting the first printer here raises cmbPrinters_SelectedIndexChanged, which
            // loads that printer's paper sizes and trays before anything reads them.
            GetPrinters();
            GetDrawingFormats();
        }
        /// <summary>
        /// Opens the dialog to edit an existing entry. The Tag of the item must hold a
        /// RalmeNo.Printer, or the cast throws.
        /// </summary>
        internal frmPrinter(ListViewItem argListViewItem)
        {
            // Same order as the other constructor, except _newPrinter must be taken from the row
            // before GetDrawingFormats, which reads its DrawingPaperSize for the User-defined row.
            InitializeComponent();
            InitializeLanguage();
            _currentListViewItem = argListViewItem;
            _newPrinter = (Printer)_currentListViewItem.Tag;
            GetPrinters();
            GetDrawingFormats();
            // Needs both format lists and the tray list already filled, because it matches the
            // stored values against their rows by text.
            SetPrinterToForm();
        }
        private void frmPrinter_Load(System.Object sender, System.EventArgs e)
        {
            // Asks for a repaint once the form is loaded.
            Invalidate();
        }

        /// <summary>
        /// Points oPrinterSettings at the chosen printer so its PaperSizes and PaperSources
        /// describe that printer; both lists are rebuilt on every change of selection.
        /// </summary>
        private void cmbPrinters_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            oPrinterSettings.PrinterName = (cmbPrinter.Text);

            //min. ein Drucker ist vorhanden
            if (oPrinterSettings.PrinterName == "")
                return;

            // GetFormats clears and refills the printer format list, so any selection made there
            // before this point is lost.
            GetFormats();
            GetPaperSource();
        }
        private void cmdClose_Click(System.Object sender, System.EventArgs e)
        {
            // cmdClose also carries DialogResult.Cancel, so a modal caller sees Cancel and nothing
            // is written back to the printer object.
            Close();
        }

        /// <summary>
        /// Shared by both paper-source radio buttons: the tray combo and the index option can only
        /// be used while the custom tray is chosen.
        /// </summary>
        private void radCustomPaperSource_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            chkSetByIndex.Enabled = cmbPaperSource.Enabled = radCustomPaperSource.Checked;
        }
        /// <summary>
        /// Runs before the form closes with DialogResult.OK, so the printer object is already
        /// updated when the caller reads it.
        /// </summary>
        private void cmdApply_Click(System.Object sender, System.EventArgs e)
        {
            SetFormToPrinter();
        }
        private void cmbPaperSize_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// ListView raises this event on deselection too, when no row is selected, hence the early
        /// return.
        /// </summary>
        private void lvwPrinterFormats_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvwPrinterFormats.SelectedItems.Count == 0) return;

            FX64PaperSize PS = null;
            // Each row's Tag holds the FX64PaperSize set by GetFormats or SetPrinterToForm.
            PS = (FX64PaperSize)lvwPrinterFormats.SelectedItems[0].Tag;
            labPrinterFormat.Text = PS.FormatName;
            // Setting these texts raises the TextChanged handlers, which write the same values
            // back into this Tag.
            txtPrinterFormatHeight.Text = PS.DisplayHeight;
            txtPrinterFormatWidth.Text = PS.DisplayWidth;

            //wenn User Defined, Werte überschreibbar
            if (labPrinterFormat.Text.Contains(FX64_Utility.Language == "Deutsch" ? "Benutzerdefiniert" : "User-defined"))
            {
                txtPrinterFormatHeight.Enabled = true;
                txtPrinterFormatWidth.Enabled = true;
            }
            else
            {
                txtPrinterFormatHeight.Enabled = false;
                txtPrinterFormatWidth.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors the printer-format handler for the drawing list; with nothing selected the boxes
        /// keep their last values.
        /// </summary>
        private void lvwDrawingFormats_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvwDrawingFormats.SelectedItems.Count == 0) return;

            FX64PaperSize PS = (FX64PaperSize)lvwDrawingFormats.SelectedItems[0].Tag;
            labDrawingFormat.Text = PS.FormatName;
            txtDrawingFormatHeight.Text = PS.DisplayHeight;
            txtDrawingFormatWidth.Text = PS.DisplayWidth;

            //wenn User Defined, Werte überschreibbar
            if (labDrawingFormat.Text.Contains(FX64_Utility.Language == "Deutsch" ? "Benutzerdefiniert" : "User-defined"))
            {
                txtDrawingFormatHeight.Enabled = true;
                txtDrawingFormatWidth.Enabled = true;
            }
            else
            {
                txtDrawingFormatHeight.Enabled = false;
                txtDrawingFormatWidth.Enabled = false;
            }
        }
        private void txtDrawingFormatWidth_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                //Handled auf true gesetzt, damit nur Ziffern und Backspace möglich sind
                e.Handled = true;
            }
        }
        private void txtDrawingFormatHeight_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                // Handled auf true gesetzt, damit nur Ziffern und Backspace möglich sind
                e.Handled = true;
            }
        }

        /// <summary>
        /// Lets digits and control keys such as Backspace through; any other typed key is swallowed
        /// by setting Handled.
        /// </summary>
        private void txtPrinterFormatWidth_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                // Handled auf true gesetzt, damit nur Ziffern und Backspace möglich sind
                e.Handled = true;
            }
        }
        private void txtPrinterFormatHeight_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                // Handled auf true gesetzt, damit nur Ziffern und Backspace möglich sind
                e.Handled = true;
            }
        }
        /// <summary>
        /// Allows digits, control keys and a single decimal comma; a typed point is turned into a
        /// comma, so "1.5" appears as "1,5" and a second separator is dropped.
        /// </summary>
        private void txtCustomScaleValue_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                // Handled auf true gesetzt, damit nur Ziffern, Backspace und ein Beistrich möglich sind
                //Punkt wird als Beistrich gesetzt
                if (e.KeyChar == ',')
                {
                    if (txtCustomScaleValue.Text.Contains(","))
                        e.Handled = true;
                }
                else if (e.KeyChar == '.')
                {
                    // KeyChar can be replaced in KeyPress, so the box only ever holds commas;
                    // SetFormToPrinter turns them back into points before parsing.
                    e.KeyChar = ',';
                    if (txtCustomScaleValue.Text.Contains(","))
                        e.Handled = true;
                }
                else
                    e.Handled = true;
            }
        }
        private void radCustomScale_CheckedChanged(object sender, EventArgs e)
        {
            // The scale value can only be edited while the custom scale option is on.
            txtCustomScaleValue.Enabled = radCustomScale.Checked;
        }
        /// <summary>
        /// Copies a typed width into the selected printer format row, so the value survives
        /// switching rows and is later taken by SetFormToPrinter.
        /// </summary>
        private void txtPrinterFormatWidth_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Wert der TextBox auf den zugehörigen FX64PaperSize übertragen
                FX64PaperSize PS = (FX64PaperSize)lvwPrinterFormats.SelectedItems[0].Tag;
                PS.Width = System.Convert.ToDouble(txtPrinterFormatWidth.Text);
                // DisplayWidth is rebuilt from the parsed number, so typing "0210" is stored as
                // "210".
                PS.DisplayWidth = PS.Width.ToString();
                lvwPrinterFormats.SelectedItems[0].Tag = PS;
            }
            catch (Exception Ex) { }
        }

        /// <summary>
        /// Height counterpart of the width handler, with the same rules on empty text and no
        /// selection.
        /// </summary>
        private void txtPrinterFormatHeight_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Wert der TextBox auf den zugehörigen FX64PaperSize übertragen
                FX64PaperSize PS = (FX64PaperSize)lvwPrinterFormats.SelectedItems[0].Tag;
                PS.Height = System.Convert.ToDouble(txtPrinterFormatHeight.Text);
                PS.DisplayHeight = PS.Height.ToString();
                lvwPrinterFormats.SelectedItems[0].Tag = PS;
            }
            catch (Exception Ex) { }
        }

        // Initialisierung der Sprachumgebung
        private void InitializeLanguage()
        {
            // Any Language value other than "Deutsch" falls back to the English texts, which
            // replace the designer's German defaults.
            if (FX64_Utility.Language == "Deutsch")
            {
                this.Text = "Drucker konfigurieren";
                grpPrinter.Text = "Drucker";
                labPrinterNameCaption.Text = "Name:";
                grpPrintFormat.Text = "Druck-Formate zuweisen";
                labDrawingFormat.Text = "A4";
                labPrinterFormat.Text = "A4";
                columnHeader1.Text = "Zeichnungsformat";
                columnHeader2.Text = "Drucker Format";
                labDrawingFormatWidth.Text = "Breite";
                labDrawingFormatHeight.Text = "Höhe";
                label3.Text = "Breite";
                label2.Text = "Höhe";
                labInfoMillimeter.Text = "Alle Maße sind in Millimeter angegeben";
                grpPaperSource.Text = "Papierzufuhr";
                radDefaultPaperSource.Text = "Standard";
                radCustomPaperSource.Text = "Papierschacht";
                grpScale.Text = "Maßstab";
                radModel1to1.Text = "Modell 1:1";
                radBestFit.Text = "Beste Anpassung";
                radCustomScale.Text = "Benutzerdefiniert";
                grpRotate.Text = "Sonstiges";
                chkRotate.Text = "Um 90° drehen";
                chkAllColorsBlack.Text = "Alle Farben schwarz";
                chkRemoveLineWeight.Text = "Objektlinienstärke entfernen";
                cmdOK.Text = "OK";
                cmdClose.Text = "Schließen";
                grpCorrection.Text = "Korrektur";
                chkSwitchWidthAndHeight.Text = "Höhe und Breite tauschen";
                grpInvFormat.Text = "Inventor Zeichnungsformat";
                radPaperFormatPredefined.Text = "vordefinierte Konstanten verwenden";
                radPaperFormatCustom.Text = "Formate dynamisch erzeugen";
                chkPrintToFile.Text = "In Datei drucken";
                lblFileExtension.Text = "Datei Endung:";
                chkSetByIndex.Text = "Index verwenden";
            }
            else
            {
                this.Text = "configure Printer";
                grpPrinter.Text = "Printer";
                labPrinterNameCaption.Text = "Name:";
                grpPrintFormat.Text = "Assign print formats";
                labDrawingFormat.Text = "A4";
                labPrinterFormat.Text = "A4";
                columnHeader1.Text = "Drawing sheet format";
                columnHeader2.Text = "Printer sheet format";
                labDrawingFormatWidth.Text = "width";
                labDrawingFormatHeight.Text = "height";
                label3.Text = "width";
                label2.Text = "height";
                labInfoMillimeter.Text = "All dimension are specified in millimeters";
                grpPaperSource.Text = "paper feeder";
                radDefaultPaperSource.Text = "Default";
                radCustomPaperSource.Text = "Paper tray";
                grpScale.Text = "Scale";
                radModel1to1.Text = "Model 1:1";
                radBestFit.Text = "Best Fit";
                radCustomScale.Text = "Custom Scale";
                grpRotate.Text = "Misc";
                chkRotate.Text = "Rotate by 90°";
                chkAllColorsBlack.Text = "All colors black";
                chkRemoveLineWeight.Text = "Remove line weights";
                cmdOK.Text = "OK";
                cmdClose.Text = "Close";
                grpCorrection.Text = "Correction";
                chkSwitchWidthAndHeight.Text = "Switch height and width";
                grpInvFormat.Text = "Inventor Drawing Format";
                radPaperFormatPredefined.Text = "use predefined constants";
                radPaperFormatCustom.Text = "create formats dynamically";
                chkPrintToFile.Text = "Print to file";
                lblFileExtension.Text = "File Extension:";
                chkSetByIndex.Text = "Set By Index";
            }
        }

        //standard RalmeNo DrawingFormats in ListView einfügen
        private void GetDrawingFormats()
        {
            //all formats 
            lvwDrawingFormats.Items.Add((FX64_Utility.Language == "Deutsch" ? "Alle Formate" : "All formats"));
            // The first row stands for every drawing size and carries zero sizes and empty display
            // texts; it is selected by default at the end of this method.
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize((FX64_Utility.Language == "Deutsch" ? "Alle Formate" : "All formats"), (double)0, (double)0, "", "");

            //ANSI formats
            lvwDrawingFormats.Items.Add("ANSI A");
            // Fixed sizes are in millimetres, width then height; ANSI A is 8.5 x 11 inches, that
            // is 215.9 x 279.4 mm.
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("ANSI A", 215.9, 279.4, "215.9", "279.4");
            lvwDrawingFormats.Items.Add("ANSI B");
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("ANSI B", 279.4, 431.8, "279.4", "431.8");
            lvwDrawingFormats.Items.Add("ANSI C");
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("ANSI C", 431.8, 558.8, "431.8", "558.8");
            lvwDrawingFormats.Items.Add("ANSI D");
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("ANSI D", 558.8, 863.6, "558.8", "863.6");
            lvwDrawingFormats.Items.Add("ANSI E");
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("ANSI E", 863.6, 1117.6, "863.6", "1117.6");
            lvwDrawingFormats.Items.Add("ANSI F");
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("ANSI F", 711.2, (double)1016, "711.2", "1016.0");

            //DIN formats
            lvwDrawingFormats.Items.Add("DIN A4");
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("DIN A4", (double)210, (double)297, "210", "297");
            lvwDrawingFormats.Items.Add("DIN A3");
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("DIN A3", (double)297, (double)420, "297", "420");
            lvwDrawingFormats.Items.Add("DIN A2");
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("DIN A2", (double)420, (double)594, "420", "594");
            lvwDrawingFormats.Items.Add("DIN A1");
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("DIN A1", (double)594, (double)841, "594", "841");
            lvwDrawingFormats.Items.Add("DIN A0");
            lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize("DIN A0", (double)841, (double)1189, "841", "1189");
            lvwDrawingFormats.Items.Add(FX64_Utility.Language == "Deutsch" ? "Benutzerdefiniert" : "User-defined");
            // When editing, the User-defined row takes the stored drawing size so its width and
            // height show again; otherwise it starts at zero.
            if (_newPrinter.DrawingPaperSize == null)
            {
                lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = new FX64PaperSize((FX64_Utility.Language == "Deutsch" ? "Benutzerdefiniert" : "User-defined"), (double)0, (double)0, "", "");
            }
            else
            {
                lvwDrawingFormats.Items[lvwDrawingFormats.Items.Count - 1].Tag = _newPrinter.DrawingPaperSize;
            }
            // Row 0 is selected so SetFormToPrinter always finds a drawing format, even if the
            // user never touches the list.
            lvwDrawingFormats.Items[0].Selected = true;
        }

        /// <summary>
        /// Adds every installed printer name in the order the system reports them.
        /// </summary>
        private void GetPrinters()
        {
            //zugehörige Drucker ermitteln
            for (int i = 0; i < System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count; ++i)
            {
                //dem listbox items hinzufügen
                cmbPrinter.Items.Add(System.Drawing.Printing.PrinterSettings.InstalledPrinters[i]);
            }

            //ersten Drucker auswählen
            if (cmbPrinter.Items.Count > 0)
                cmbPrinter.SelectedIndex = 0;
        }

        //Druckerformate und Druckerpapierformate
        private void GetFormats()
        {
            // Clearing first keeps the list from growing each time the printer changes.
            lvwPrinterFormats.Items.Clear();
            FX64PaperSize PS = null;
            // PaperSizes reflects the printer last named in oPrinterSettings.PrinterName.
            foreach (System.Drawing.Printing.PaperSize S in oPrinterSettings.PaperSizes)
            {
                lvwPrinterFormats.Items.Add(S.PaperName);
                PS = new FX64PaperSize();
                PS.FormatName = S.PaperName;
                // Sizes are rounded to whole millimetres, e.g. a height of 1169 hundredths of an
                // inch gives 296.926 mm, shown as 297.
                PS.Height = Math.Round(GetPaperHeight(S), 0);
                PS.Width = Math.Round(GetPaperWidth(S), 0);
                PS.DisplayHeight = PS.Height.ToString();
                PS.DisplayWidth = PS.Width.ToString();
                lvwPrinterFormats.Items[lvwPrinterFormats.Items.Count - 1].Tag = PS;
            }

            // The first driver size is selected before the User-defined row is added, so a printer
            // with no paper sizes leaves nothing selected.
            if (lvwPrinterFormats.Items.Count > 0) lvwPrinterFormats.Items[0].Selected = true;

            //user defined
            lvwPrinterFormats.Items.Add(FX64_Utility.Language == "Deutsch" ? "Benutzerdefiniert" : "User-defined");
            // The User-defined row is always appended last with zero size; its values are typed in
            // the text boxes or restored by SetPrinterToForm.
            PS = new FX64PaperSize();
            PS.FormatName = (FX64_Utility.Language == "Deutsch" ? "Benutzerdefiniert" : "User-defined");
            PS.Height = 0;
            PS.Width = 0;
            PS.DisplayHeight = "0";
            PS.DisplayWidth = "0";
            lvwPrinterFormats.Items[lvwPrinterFormats.Items.Count - 1].Tag = PS;
        }

        //Papierschächte
        private void GetPaperSource()
        {
            // Rebuilt for each printer; each entry reads "SourceName [RawKind: n]", the same text
            // SetPrinterToForm and SetFormToPrinter build to find a tray again.
            cmbPaperSource.Items.Clear();
            for (int i = 0; i < oPrinterSettings.PaperSources.Count; ++i)
            {
                cmbPaperSource.Items.Add($"{oPrinterSettings.PaperSources[i].SourceName} [RawKind: {oPrinterSettings.PaperSources[i].RawKind}]");
            }
            if (cmbPaperSource.Items.Count > 0) cmbPaperSource.SelectedIndex = 0;
        }

        /// <summary>
        /// Converts the driver height from hundredths of an inch to millimetres, e.g. 1169 / 100 *
        /// 25.4 = 296.926; any conversion error yields 0.
        /// </summary>
        private double GetPaperHeight(System.Drawing.Printing.PaperSize oSize)
        {
            try
            {
                //gemessen in 1/100 Inch, 1 Inch = 25,4 mm
                return System.Convert.ToDouble(oSize.Height) / 100 * 25.4;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Same conversion for width, e.g. 827 gives 210.058 mm before GetFormats rounds it.
        /// </summary>
        private double GetPaperWidth(System.Drawing.Printing.PaperSize oSize)
        {
            try
            {
                //gemessen in 1/100 Inch, 1 Inch = 25,4 mm
                return System.Convert.ToDouble(oSize.Width) / 100 * 25.4;
            }
            catch
            {
                return 0;
            }
        }

        //Setzen als FX64 Printer
        private void SetPrinterToForm()
        {

            //--------------------aktuelle Einstellungen übernehmen-------------------

            //Drucker
            int i;
            // Selecting the stored printer raises the combo handler, which refills the format and
            // tray lists, so the searches below see that printer's values.
            for (i = 0; i < cmbPrinter.Items.Count; i++)
            {
                if (cmbPrinter.GetItemText(cmbPrinter.Items[i]) == _newPrinter.PrinterName)
                    cmbPrinter.SelectedIndex = i;
            }

            // Druckerformat auswählen
            ListViewItem lst;
            FX64PaperSize PS;
            foreach (ListViewItem lst_loopVariable in lvwPrinterFormats.Items)
            {
                // Rows are matched by visible text against the stored format name; a name the
                // current printer lacks leaves the first row selected.
                lst = lst_loopVariable;
                //Trifft es auf den gesetzten Wert, dann Textfelder anpassen und nach außen setzen
                if (lst.Text == _newPrinter.PrinterPaperSize.FormatName)
                {
                    //Bestimmter User Defined Wert gesetzt
                    if (lst.Text.Contains(FX64_Utility.Language == "Deutsch" ? "Benutzerdefiniert" : "User-defined"))
                    {
                        // The stored user size is copied into the row's Tag before the row is
                        // selected, because selecting raises the handler that fills the text boxes
                        // from that Tag.
                        PS = (FX64PaperSize)lst.Tag;
                        PS.Height = _newPrinter.PrinterPaperSize.Height;
                        PS.Width = _newPrinter.PrinterPaperSize.Width;
                        PS.DisplayHeight = _newPrinter.PrinterPaperSize.DisplayHeight;
                        PS.DisplayWidth = _newPrinter.PrinterPaperSize.DisplayWidth;
                        lst.Tag = PS;
                    }
                    // The first row, selected by GetFormats, is let go first: before the list is shown
                    // nothing holds it to one selection, and OK would take the first selected row.
                    lvwPrinterFormats.Items[0].Selected = false;
                    lst.Selected = true;
                    //stellt den Eintrag in den sichtbaren Bereich der ListView, falls nicht darstellbar
                    lst.EnsureVisible();
                    break;
                }
            }



            // Zeichnungsgröße auswählen
            foreach (ListViewItem lst_loopVariable in lvwDrawingFormats.Items)
            {
                lst = lst_loopVariable;
                // For a User-defined drawing size, the matching row's Tag is already the stored
                // size, set in GetDrawingFormats.
                if (lst.Text == _newPrinter.DrawingPaperSize.FormatName)
                {
                    // Row 0 was selected by GetDrawingFormats; it is cleared so only the matched
                    // row stays selected.
                    lvwDrawingFormats.Items[0].Selected = false;
                    lst.Selected = true;
                    //stellt den Eintrag in den sichtbaren Bereich der ListView, falls nicht darstellbar
                    lst.EnsureVisible();
                    break;
                }
            }

            // Papiereinzug
            if (_newPrinter.PaperSourceName != null)
            {
                // A non-null tray name marks a custom tray; the combo entry is found by the same
                // "Name [RawKind: n]" text used when filling it.
                cmbPaperSource.Text = $"{_newPrinter.PaperSourceName} [RawKind: {_newPrinter.PaperSourceRawKind}]";
                chkSetByIndex.Checked = _newPrinter.PaperSourceByIndex;
                // Checking the radio raises radCustomPaperSource_CheckedChanged, which enables the
                // tray combo and index checkbox.
                radCustomPaperSource.Checked = true;
            }
            else radDefaultPaperSource.Checked = true;

            //Maßstab
            switch (_newPrinter.ScaleMode)
            {
                //Beste Anpassung
                case PrinterScaleMode.fitpaper:
                    {
                        radBestFit.Checked = true;
                        break;
                    }
                //Benutzerdefiniert
                case PrinterScaleMode.custom:
                    {
                        radCustomScale.Checked = true;
                        // Formatted with the current culture, so a German setting shows 2.5 as
                        // "2,5", matching the comma used when typing.
                        txtCustomScaleValue.Text = _newPrinter.CustomScaleValue.ToString();
                        break;
                    }
                //Modell 1:1
                default:
                    {
                        // Any scale mode other than fitpaper or custom is shown as Model 1:1.
                        radModel1to1.Checked = true;
                        break;
                    }
            }

            //alle anderen Sonstigen Einstellungen
            chkRotate.Checked = _newPrinter.Rotate90;
            chkAllColorsBlack.Checked = _newPrinter.AllColorsBlack;
            chkRemoveLineWeight.Checked = _newPrinter.RemoveLineWeight;
            chkPrintToFile.Checked = _newPrinter.PrintToFile;
            txtFileExtension.Text = _newPrinter.PrintToFileExtension;
            // Called directly because setting Checked to the value it already has raises no
            // CheckedChanged, and the extension box must still follow the checkbox.
            chkPrintToFile_CheckedChanged(null, null);

            // One checkbox shows both swap flags; only SwitchWidth is read back here, while
            // SetFormToPrinter writes the same value to both.
            chkSwitchWidthAndHeight.Checked = _newPrinter.SwitchWidth;


            // The two radios share a group box, so setting both keeps exactly one checked.
            radPaperFormatCustom.Checked = _newPrinter.UseCustomPaperSizes;
            radPaperFormatPredefined.Checked = !radPaperFormatCustom.Checked;
        }

        //nach außen setzen 
        private void SetFormToPrinter()
        {
            //----------Druckername---------------
            _newPrinter.PrinterName = cmbPrinter.Text;

            //--------User Defined Format-----------
            //betrifft Liste Drawingformat
            if (lvwDrawingFormats.SelectedItems[0].Text.Contains(FX64_Utility.Language == "Deutsch" ? "Benutzerdefiniert" : "User-defined"))
            {
                FX64PaperSize PS = new FX64PaperSize();
                PS.Height = string.IsNullOrEmpty(txtDrawingFormatHeight.Text) ? 0 : System.Convert.ToDouble(txtDrawingFormatHeight.Text);
                PS.Width = string.IsNullOrEmpty(txtDrawingFormatWidth.Text) ? 0 : System.Convert.ToDouble(txtDrawingFormatWidth.Text);
                PS.DisplayHeight = txtDrawingFormatHeight.Text;
                PS.DisplayWidth = txtDrawingFormatWidth.Text;
                PS.FormatName = (FX64_Utility.Language == "Deutsch" ? "Benutzerdefiniert" : "User-defined");
                // The new size is put back on the row so the assignment below takes it like any
                // other format.
                lvwDrawingFormats.SelectedItems[0].Tag = PS;
            }
            //--------------Zeichnung und Druckerformat-------
            _newPrinter.DrawingPaperSize = ((FX64PaperSize)lvwDrawingFormats.SelectedItems[0].Tag);
            _newPrinter.PrinterPaperSize = ((FX64PaperSize)lvwPrinterFormats.SelectedItems[0].Tag);

            //---------Papiereinzug----------------------
            if (radCustomPaperSource.Checked)
            {
                // Suchen, ob ein PaperSource diesem Namen entspricht
                string SearchString;
                // The selected tray is found again by rebuilding each entry's text; if none
                // matches, the previous tray values are kept.
                for (int i = 0; i < oPrinterSettings.PaperSources.Count; ++i)
                {
                    SearchString = $"{oPrinterSettings.PaperSources[i].SourceName} [RawKind: {oPrinterSettings.PaperSources[i].RawKind}]";
                    if (cmbPaperSource.Text == SearchString)
                    {
                        _newPrinter.PaperSourceName = oPrinterSettings.PaperSources[i].SourceName;
                        // Both the tray's position and its RawKind are saved, with chkSetByIndex
                        // recording which of them is meant to pick the tray.
                        _newPrinter.PaperSourceIndex = i;
                        _newPrinter.PaperSourceRawKind = oPrinterSettings.PaperSources[i].RawKind;
                        _newPrinter.PaperSourceByIndex = chkSetByIndex.Checked;
                        break;
                    }
                }
            }
            else
            {
                // A null name is what SetPrinterToForm reads as the default tray.
                _newPrinter.PaperSourceName = null;
                _newPrinter.PaperSourceIndex = 0;
                _newPrinter.PaperSourceRawKind = 0;
                _newPrinter.PaperSourceByIndex = false;
            }

            //-------------Maßstab-----------------------
            if (radBestFit.Checked)
                _newPrinter.ScaleMode = PrinterScaleMode.fitpaper;
            // The three scale radios share one group, so only one of these branches assigns.
            if (radModel1to1.Checked)
                _newPrinter.ScaleMode = PrinterScaleMode.none;
            if (radCustomScale.Checked)
            {
                _newPrinter.ScaleMode = PrinterScaleMode.custom;
                double scaleValue;
                // The comma typed in the box is turned back into a point and parsed invariantly,
                // so "2,5" gives 2.5; if parsing fails, the previous CustomScaleValue stays.
                if (double.TryParse(txtCustomScaleValue.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out scaleValue))
                    _newPrinter.CustomScaleValue = scaleValue;
            }

            // sonstiges
            _newPrinter.AllColorsBlack = chkAllColorsBlack.Checked;
            _newPrinter.Rotate90 = chkRotate.Checked;
            _newPrinter.RemoveLineWeight = chkRemoveLineWeight.Checked;
            _newPrinter.PrintToFile = chkPrintToFile.Checked;
            _newPrinter.PrintToFileExtension = txtFileExtension.Text;

            // Korrektur
            _newPrinter.SwitchHeight = chkSwitchWidthAndHeight.Checked;
            // Both swap flags are set from the single checkbox.
            _newPrinter.SwitchWidth = chkSwitchWidthAndHeight.Checked;

            //Paper Format Custom or Predefined
            _newPrinter.UseCustomPaperSizes = radPaperFormatCustom.Checked;

            //Wenn List Item gesetzt, dann diesen nachziehen
            if (_currentListViewItem != null)
            {
                //Alle Inhalte löschen
                _currentListViewItem.SubItems.Clear();

                //neuen Drucker nachziehen
                _currentListViewItem.SubItems[0].Text = _newPrinter.PrinterName;

                //Drucker Format
                if (_newPrinter.PrinterPaperSize.FormatName == "") _currentListViewItem.SubItems.Add((FX64_Utility.Language == "Deutsch" ? "Alle Formate" : "All formats"));
                else _currentListViewItem.SubItems.Add(_newPrinter.PrinterPaperSize.FormatName);

                //Zeichnungsformat
                if (_newPrinter.DrawingPaperSize.FormatName == "") _currentListViewItem.SubItems.Add((FX64_Utility.Language == "Deutsch" ? "Alle Formate" : "All formats"));
                else _currentListViewItem.SubItems.Add(_newPrinter.DrawingPaperSize.FormatName);

                //Maßstab
                switch (_newPrinter.ScaleMode)
                {
                    // Scale column text uses the same wording as the radio buttons.
                    case PrinterScaleMode.fitpaper:
                        _currentListViewItem.SubItems.Add((FX64_Utility.Language == "Deutsch" ? "Beste Anpassung" : "Best Fit"));
                        break;
                    case PrinterScaleMode.custom:
                        _currentListViewItem.SubItems.Add((FX64_Utility.Language == "Deutsch" ? "Benutzerdefiniert" : "User-defined"));
                        break;
                    case PrinterScaleMode.none:
                        _currentListViewItem.SubItems.Add((FX64_Utility.Language == "Deutsch" ? "Modell 1:1" : "Model 1:1"));
                        break;
                }

                //Eigenschaftswerte zu Tag hinsetzen
                _currentListViewItem.Tag = _newPrinter;
            }
        }
        /// <summary>
        /// The printer object the form reads from in SetPrinterToForm and writes to in
        /// SetFormToPrinter.
        /// </summary>
        internal RalmeNo.Printer NewPrinter
        {
            get
            {
                return _newPrinter;
            }
            set
            {
                _newPrinter = value;
            }
        }
        /// <summary>
        /// The row given to the edit constructor, or null for a new entry; when set,
        /// SetFormToPrinter rewrites its columns and Tag.
        /// </summary>
        internal ListViewItem CurrentListViewItem
        {
            get
            {
                return _currentListViewItem;
            }
            set
            {
                _currentListViewItem = value;
            }
        }
        private void chkPrintToFile_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            // The extension box and its label are only usable while printing to a file.
            lblFileExtension.Enabled = txtFileExtension.Enabled = chkPrintToFile.Checked;
        }
        private void cmdPapersourceInfo_Click(object sender, EventArgs e)
        {
            var strResult = "";
            // Lists each tray of the current printer as its name, RawKind and Kind, one tray per
            // line.
            foreach (PaperSource ps in oPrinterSettings.PaperSources)
            {
                strResult += ps.SourceName + " " + ps.RawKind.ToString() + " " + ps.Kind.ToString();
                strResult += Environment.NewLine;
            }
            MessageBox.Show(strResult, "Paper Sources");
        }

    }
}
