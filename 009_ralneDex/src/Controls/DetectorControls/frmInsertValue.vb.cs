/*
 * A dialog that lets the user keep a dynamic value or enter a fixed positive number. It returns
 * the number in NewValue and the choice in UseAutoValue, and the numeric box is enabled only while
 * the fixed option is selected.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using ralneDex.Properties;

namespace ralneDex.Controls.DetectorControls
{
    public partial class frmInsertValue : FX64_WindowsForm, FX64_ILocalizable
    {
        public double NewValue { get; set; }
        public bool UseAutoValue { get; set; }

        public frmInsertValue(string autoValue, string overrideValue, string title, bool bAutoChecked)
            : base()
        {
            InitializeComponent();
            base.Opacity = 0.0;
            this.Text = title;
            this.txtAutoValue.Text = autoValue;
            // Only an empty override falls back to the dynamic value. For example, autoValue "2.5"
            // with an override of "" shows 2.5 in both boxes.
            if (overrideValue == "")
            {
                this.txtNewValue.Text = autoValue;
            }
            else
            {
                this.txtNewValue.Text = overrideValue;
            }
            this.radAuto.Checked = bAutoChecked;
            this.radFixed.Checked = !bAutoChecked;
            this.txtNewValue.Enabled = this.radFixed.Checked;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // An invalid entry just returns, leaving the dialog open with no result set.
            if (!txtNewValue.ValidNumber)
            {
                return;
            }
            // Spaces are removed and commas become dots before an invariant parse, so "1 234,5"
            // becomes 1234.5. The value is read even when the dynamic option is chosen.
            NewValue = Convert.ToDouble(this.txtNewValue.Text.Trim().Replace(" ", "").Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
            UseAutoValue = this.radAuto.Checked;
            base.DialogResult = DialogResult.OK;
            base.Close();
        }


        private void cmdCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void _CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, and only the one that became checked updates
            // the box.
            if ((sender as RadioButton).Checked)
                this.txtNewValue.Enabled = this.radFixed.Checked;
        }

        public void InitializeLanguage()
        {
            // Any other language keeps the designer texts, and the OK caption is never changed.
            if(FX64_Utility.Language == "Deutsch")
            {
                this.Text = "Wert eingeben";
                this.cmdCancel.Text = "Abbruch";
                this.radAuto.Text = "dynamischer Wert:";
                this.radFixed.Text = "fester Wert:";
            }
        }
    }
}
