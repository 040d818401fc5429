/*
 * Builds in code a dialog that offers a drop-down of installed printers as the replacement for a
 * missing one. OK and Cancel close it through their DialogResult, after which the caller reads
 * SelectedName. Texts are German only when language is exactly "Deutsch", English for any other
 * value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrisaRo
{
    /// <summary>
    /// Asks for an installed printer to replace a printer of a loaded configuration that is not
    /// installed on this machine.
    /// </summary>
    internal class frmImportPrinterConfig : Form
    {
        private Label lblMessage;
        private ComboBox cmbPrinters;
        private Button cmdOK;
        private Button cmdCancel;

        internal frmImportPrinterConfig(List<string> installedPrinters, string language, string printerName)
        {
            lblMessage = new Label { Left = 12, Top = 12, Width = 400, Height = 36 };
            // DropDownList forbids typing, so SelectedName returns a listed name, or an empty
            // string when nothing is selected.
            cmbPrinters = new ComboBox { Left = 12, Top = 52, Width = 400, DropDownStyle = ComboBoxStyle.DropDownList };
            cmdOK = new Button { Left = 236, Top = 86, Width = 85, DialogResult = DialogResult.OK };
            cmdCancel = new Button { Left = 327, Top = 86, Width = 85, DialogResult = DialogResult.Cancel };
            cmbPrinters.Items.AddRange(installedPrinters.ToArray());
            if (cmbPrinters.Items.Count > 0) cmbPrinters.SelectedIndex = 0;
            // With no installed printers the list stays empty and OK is disabled, so the dialog
            // cannot end with OK.
            cmdOK.Enabled = cmbPrinters.Items.Count > 0;

            if (language == "Deutsch")
            {
                Text = "Drucker ersetzen";
                lblMessage.Text = "Der Drucker '" + printerName + "' ist nicht installiert. Ersetzen durch:";
                cmdOK.Text = "OK";
                cmdCancel.Text = "Abbruch";
            }
            else
            {
                Text = "Replace printer";
                lblMessage.Text = "The printer '" + printerName + "' is not installed. Replace it by:";
                cmdOK.Text = "OK";
                cmdCancel.Text = "Cancel";
            }

            Controls.AddRange(new Control[] { lblMessage, cmbPrinters, cmdOK, cmdCancel });
            // Enter triggers OK and Escape triggers Cancel, each closing the dialog with that
            // button's DialogResult.
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(424, 122);
        }

        /// <summary>The chosen installed printer.</summary>
        internal string SelectedName
        {
            get { return cmbPrinters.Text; }
        }
    }
}
