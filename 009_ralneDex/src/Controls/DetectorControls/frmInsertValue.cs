/*
 * A small modal dialog that asks for one positive number, or lets the caller keep a supplied
 * automatic value. The caller passes the automatic text, an optional override and which option
 * starts selected, then reads NewValue and UseAutoValue after the dialog closes with OK. OK
 * commits both values only when the numeric box holds a valid number; otherwise the dialog stays
 * open. The two radio buttons share one handler, which enables the numeric box only while "fixed
 * value" is selected.
 */
using System;
using System.Windows.Forms;
using ralneDex.TORDARIX_Controls;

namespace ralneDex.Controls.DetectorControls
{
    public partial class frmInsertValue : TORDARIX_WindowsForm, TORDARIX_ILocalizable
    {
        private double wj;
        private bool wk;

        /// <summary>
        /// Set only by cmdOK_Click on a valid OK; it keeps its default of 0 after Cancel.
        /// </summary>
        public double NewValue
        {
            get
            {
                return wj;
            }
            set
            {
                wj = value;
            }
        }

        /// <summary>
        /// True when the user confirmed with the dynamic option selected; NewValue is still filled
        /// from the numeric box in that case.
        /// </summary>
        public bool UseAutoValue
        {
            get
            {
                return wk;
            }
            set
            {
                wk = value;
            }
        }

        public frmInsertValue(string autoValue, string overrideValue, string title, bool bAutoChecked)
        {
            InitializeComponent();

            // Wird benötigt, um den Fokus zu erhalten und um transparente Farben anzeigen zu können...
            Opacity = 0;
            Text = title;
            txtAutoValue.Text = autoValue;
            // With no override the editable box starts from the automatic value, so switching to
            // fixed begins from the current dynamic number.
            if (overrideValue == "")
            {
                txtNewValue.Text = autoValue;
            }
            else
            {
                txtNewValue.Text = overrideValue;
            }
            
            radAuto.Checked = bAutoChecked;
            radFixed.Checked = !bAutoChecked;
            // Mirrors _CheckedChanged so the box is already enabled or disabled correctly before
            // any radio event fires.
            txtNewValue.Enabled = radFixed.Checked;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (txtNewValue.ValidNumber)
            {
                // Spaces are dropped and a comma becomes a dot before invariant parsing, so "1
                // 234,5" becomes "1234.5" and yields 1234.5.
                NewValue = Convert.ToDouble(txtNewValue.Text.Trim().Replace(" ", "").Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                UseAutoValue = radAuto.Checked;
            }
            else
            {
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void _CheckedChanged(object sender, EventArgs e)
        {
            RadioButton R = (sender as RadioButton);
            // Switching options raises CheckedChanged twice, once for the button losing its check
            // and once for the one gaining it; only the gaining one updates the box.
            if (R.Checked)
            {
                txtNewValue.Enabled = radFixed.Checked;
            }
        }

        public void InitializeLanguage()
        {
            // Any language other than "Deutsch" keeps the English designer texts; the OK caption
            // is the same in both.
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                Text = "Wert eingeben";
                cmdCancel.Text = "Abbruch";
                radAuto.Text = "dynamischer Wert:";
                radFixed.Text = "fester Wert:";
            }
        }

    }
}
