using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Inventor;

namespace ralneDex.Dialogs
{
    /// <summary>
    /// The serial simulation dialog: lists the stored simulation steps of the active assembly; the
    /// chosen step becomes the selected step and is shown by the browser.
    /// </summary>
    public class frmSerialSimulation : FX64_Controls.FX64_WindowsForm, FX64_ILocalizable
    {
        internal System.Windows.Forms.ComboBox cmbStepSelection;
        private System.Windows.Forms.Label lblStep;

        public frmSerialSimulation()
        {
            lblStep = new System.Windows.Forms.Label { Location = new System.Drawing.Point(12, 15), AutoSize = true };
            cmbStepSelection = new System.Windows.Forms.ComboBox { Location = new System.Drawing.Point(12, 35), Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbStepSelection.SelectedIndexChanged += cmbStepSelection_SelectedIndexChanged;
            Controls.Add(lblStep);
            Controls.Add(cmbStepSelection);
            ClientSize = new Size(284, 75);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            BackColor = FX64_Utility.BackColorStyle == FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground;
            ForeColor = FX64_Utility.ForeColor;
            FillStepCombobox();
        }

        public void InitializeLanguage()
        {
            Text = FX64_Utility.Language == "Deutsch" ? "Serielle Simulation" : "Serial Simulation";
            lblStep.Text = FX64_Utility.Language == "Deutsch" ? "Simulationsschritt" : "Simulation step";
        }

        /// <summary>
        /// One entry per stored step of the active assembly; the selected step is chosen again.
        /// </summary>
        public void FillStepCombobox()
        {
            AssemblyDocument asmDoc = FX64_Utility.InvApp.ActiveDocument as AssemblyDocument;
            FX64_LambdaSpectApplication app = FX64_Utility.LambdaSpectApplication;
            app.bIgnoreStepIndexChangedEvent = true;
            cmbStepSelection.Items.Clear();
            if (asmDoc != null && app.SimulationStepData.ContainsKey(asmDoc))
            {
                List<FX64_SimulationResultData> steps = app.SimulationStepData[asmDoc];
                for (int i = 0; i < steps.Count; i++)
                    cmbStepSelection.Items.Add(string.IsNullOrEmpty(steps[i].DisplayText) ? i.ToString() : steps[i].DisplayText);
                cmbStepSelection.SelectedIndex = app.GetSelectedSimulationStepIndex(asmDoc);
            }
            app.bIgnoreStepIndexChangedEvent = false;
        }

        private void cmbStepSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            FX64_LambdaSpectApplication app = FX64_Utility.LambdaSpectApplication;
            if (app.bIgnoreStepIndexChangedEvent || cmbStepSelection.SelectedIndex < 0) return;
            app.SetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument, cmbStepSelection.SelectedIndex);
            if (app.BrowserDialog != null && !app.BrowserDialog.IsDisposed)
                app.BrowserDialog.ShowSimulationStep();
        }
    }
}
