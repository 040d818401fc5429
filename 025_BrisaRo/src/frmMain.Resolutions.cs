/*
 * Handles events on the main form: double-clicking a row in the printer list opens a modal
 * frmPrinter for that row, and each resolution combo box checks its text on every edit. Invalid
 * text triggers a German or English warning, chosen by RalmeNo.FX64_Utility.Language, and focus
 * goes back to the box. Dispose releases the designer components.
 */
using System;
using System.Windows.Forms;

namespace BrisaRo
{
    public partial class frmMain : Form
    {
        private void lvwPrinters_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // GetItemAt returns null when the click falls on empty space, such as below the last
            // row, so the check below skips that case.
            var selectedListViewItem = lvwPrinters.GetItemAt(e.X, e.Y);

            if (selectedListViewItem != null)
            {
                var editPrinterForm = new frmPrinter(selectedListViewItem);
                // ShowDialog blocks this handler until the dialog closes.
                editPrinterForm.ShowDialog();
            }
        }

        private void cmbPDFResolution_Inventor_TextUpdate(object sender, EventArgs e)
        {
            // Empty text is skipped, so clearing the box gives no warning.
            if (cmbPDFResolution_Inventor.Text != "")
            {
                // An int is required here: "300" passes, while "300.5" or "abc" shows the warning.
                // TryParse reads the text with the current culture.
                if (int.TryParse(cmbPDFResolution_Inventor.Text, out _))
                {
                    // TryParse was successful
                }
                else
                {
                    string sMessage = "";
                    if (RalmeNo.FX64_Utility.Language == "Deutsch")
                        sMessage = "Der eingegebene Wert muss eine Ganzzahl sein!";
                    else
                        sMessage = "The input value must be an integer number!";

                    MessageBox.Show(sMessage, "Inventor PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // The invalid text stays as typed; focus returns so the user can correct it.
                    cmbPDFResolution_Inventor.Focus();
                }
            }
        }

        private void cmbJPGResolution_Inventor_TextUpdate(object sender, EventArgs e)
        {
            if (cmbJPGResolution_Inventor.Text != "")
            {
                // Unlike the PDF box, this box accepts a double, so a fractional DPI such as
                // "150.5" passes when the culture uses a period as the decimal separator.
                if (double.TryParse(cmbJPGResolution_Inventor.Text, out _))
                {
                    // TryParse was successful
                }
                else
                {
                    string sMessage = "";
                    if (RalmeNo.FX64_Utility.Language == "Deutsch")
                        sMessage = "Der eingegebene DPI Wert muss eine Zahl sein!";
                    else
                        sMessage = "The input DPI value must be a number!";

                    MessageBox.Show(sMessage, "JPG", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cmbJPGResolution_Inventor.Focus();
                }
            }
        }

        private void cmbTIFFResolution_Inventor_TextUpdate(object sender, EventArgs e)
        {
            if (cmbTIFFResolution_Inventor.Text != "")
            {
                if (double.TryParse(cmbTIFFResolution_Inventor.Text, out _))
                {
                    // TryParse was successful
                }
                else
                {
                    string sMessage = "";
                    if (RalmeNo.FX64_Utility.Language == "Deutsch")
                        sMessage = "Der eingegebene DPI Wert muss eine Zahl sein!";
                    else
                        sMessage = "The input DPI value must be a number!";

                    MessageBox.Show(sMessage, "TIFF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    cmbTIFFResolution_Inventor.Focus();
                }
            }
        }

        private void chkAutoShutdownServer_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkActiveSheetOnlyPDF_CheckedChanged(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // components is null when the designer added none; managed components are released
            // only when disposing is true.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
